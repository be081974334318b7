/*
 * Watches remote key presses for a hidden key sequence and, once it is typed quickly enough, opens
 * a one-button popup that shows the app version. Init must run first, because it fills the
 * sequence list and sets the minimum and maximum lengths that ProcessKey relies on; without it the
 * list is empty and nothing ever matches. Presses build a shared static buffer that is reset after
 * a gap, after a match or once it grows too long.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using TextResources;

namespace MyContents.Common
{
	public static class MagicKey
	{
		private static List<string> magicKeyList = new List<string>();
		private static uint  lastKeyTime  = 0;
		private static string keyBuff = "";
		/// <summary>
		/// Start values are set so that the first sequence added overwrites both bounds; with only
		/// "12321" they both become 5.
		/// </summary>
		private static int nMinLen = 100;
		private static int nMaxLen = 0;

		private enum MagicKeyIndex {
			NONE = -1,
			SHOW_VERSION,
			MAX
		}
		
		public static void Init()
		{
			Logger.E ("MagicKey Init");
			addMagicKeyList ();
		}

		private static void addMagicKeyList()
		{
			magicKeyList.Add ("12321");

			for (int i = 0; i < magicKeyList.Count; i++) {
				if (magicKeyList [i].Length < nMinLen) {
					nMinLen = magicKeyList[i].Length;
				}
				if (magicKeyList [i].Length > nMaxLen) {
					nMaxLen = magicKeyList[i].Length;
				}
			}
		}

		public static bool ProcessKey(string keyName, uint keyTime)
		{
			Logger.E("ProcessKey keyName: " + keyName + " keyTime: " + keyTime + " lastKeyTime: " + lastKeyTime);
			// A gap of more than 1000 time units restarts the buffer with this key. If keyTime is
			// below lastKeyTime, the unsigned subtraction wraps to a large value and also restarts
			// it.
			if (lastKeyTime == 0 || keyTime - lastKeyTime > 1000) {
				lastKeyTime = keyTime;
				keyBuff = keyName;
			} else {
				lastKeyTime = keyTime;
				keyBuff += keyName;
				if (keyBuff.Length < nMinLen) {
					Logger.E("keyBuff.Length :" + keyBuff.Length + " nMinLen: " + nMinLen);
					return false;
				} else {
					Logger.E ("ProcessKey keyBuff = " + keyBuff);
					for (int i = 0; i < magicKeyList.Count; i++) {
						Logger.E ("i = " + i + ", magicKeyList[i] = " + magicKeyList[i]);
						// Matches anywhere in the buffer, so "912321" typed within the time limit
						// still matches when the sixth key arrives.
						if (keyBuff.IndexOf(magicKeyList[i]) != -1) {
							HandleMagicKey(i);
							lastKeyTime = 0;
							keyBuff = "";
							return true;
						}
					}
					// Checked only after a failed match: with a 5-key sequence, a sixth key that
					// completes no match clears the buffer, and the next key starts afresh.
					if (keyBuff.Length > nMaxLen) {
						lastKeyTime = 0;
						keyBuff = "";
					}
				}
			}
			Logger.E ("lastKeyTime = " + lastKeyTime + ", keyBuff = " + keyBuff);
			return false;
		}

		private static void HandleMagicKey(int index)
		{
			Logger.E ("HandleMagicKey index = " + index);
			switch((MagicKeyIndex)index) {
			case MagicKeyIndex.SHOW_VERSION:
				Logger.E ("[MagicKey]HandleMagicKey case 0");
				EventMediator.Trigger("HidePopup", null);
				ViewInfo naviagteParam = new ViewInfo();
				// Uses the name of the focused view as the current view's focus widget id, or
				// "Options" when no view has focus.
				View view = SAFFocusMgr.GetInstance().GetFocus();
				string focusWidgetID = "Options";
				if(view != null) {
					focusWidgetID = view.Name;
				}
				naviagteParam.currentViewInfo.focusWidgetID = focusWidgetID;
				naviagteParam.navigateViewInfo.ParentView =
					Global.GetInstance().MainViewInstance;
				naviagteParam.navigateViewInfo.ViewType = ViewType.POPUPVIEW;
				naviagteParam.navigateViewInfo.IsDestroyView = true;
                SubListInfo versionInfo = new SubListInfo {
					msgStyle = "oneButton",
					msgTitle = TextResources.TextResources.Resources.COM_TEXT_INFORMATION_P,
					msgContentText = "19.04021 - 201904021800",
					msgDescription = "Magic key for showing app version",
					btn1Text = TextResources.TextResources.Resources.COM_SID_OK
				};
				naviagteParam.navigateViewInfo.Parameter = versionInfo;
				Router.GetInstance().Navigate("CommonPopupView", naviagteParam);
				break;
			}
		}
	}
}
