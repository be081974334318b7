/*
 * Wraps a single chooser view behind static calls: Initialize stores the root view, package name
 * and callback, and ShowChooser builds the view when none exists and then reuses it. HideChooser
 * keeps the view, while ExitChooser destroys it and drops the callback. While the chooser is
 * shown, mediator events from the view become handler calls that carry a callback type, a group
 * index and an item index, and two Vconf keys are watched. Every show, hide and exit also sends a
 * status extra to the voice app through an app-control launch request. All state is static and
 * shared.
 */
using System;
using System.Runtime.CompilerServices;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using Tizen.TV.System;
using static Tizen.TV.Chooser.Common.ChooserLogger;

namespace Tizen.TV.Chooser.Common
{
	public class ChooserCommon
	{
		/// <summary>
		/// Receives every translated event. Initialize sets it, and ExitChooser clears it only
		/// after the listeners that call it have been removed.
		/// </summary>
		private static ChooserCommonEventHandler handler = null;
		private static View rootView;
		private static ChooserView chooserView = null;
		private static LitJson.JsonData chooserData = null;

		/// <summary>
		/// Record whether each Vconf registration succeeded, so RemoveEventListener unregisters
		/// only the keys that were actually registered.
		/// </summary>
		private static bool bNotifyVoiceStatusChange = false;
		private static bool bNotifyVoiceRuleChange = false;
		/// <summary>
		/// Package name from Initialize. A Vconf rule string that contains it counts as the parent
		/// app's own rule and keeps the chooser open.
		/// </summary>
		private static string parentName = "";

		public ChooserCommon()
		{
			Log("Chooser Version : 1.801261");
		}

		public static void Initialize(string packageName, View parentView, ChooserCommonEventHandler eventHandler)
		{
			Log("Initialize, packageName = " + packageName);
			rootView = parentView;
			parentName = packageName;
			handler = eventHandler;
		}

		/// <summary>
		/// ShowChooser must have run first, because chooserView is only created there and is
		/// dereferenced here without a null check.
		/// </summary>
		public static void SetData(LitJson.JsonData jData)
		{
			Log("jData = " + jData);
			chooserData = jData;
			chooserView.FetchData(chooserData);
		}

		/// <summary>
		/// The view is rendered into rootView only on the first show or after ExitChooser. Later
		/// calls just show the existing view.
		/// </summary>
		public static void ShowChooser()
		{
			Log();
			if (chooserView == null)
			{
				chooserView = new ChooserView();
				chooserView.RenderView(rootView);
			}
			chooserView.ShowView();

			AddEventListener();

			SendVoiceBundle("externel_cc_status", "shown");
		}

		public static void HideChooser()
		{
			Log();
			RemoveEventListener();
			if (chooserView != null)
			{
				chooserView.HideView();
			}

			SendVoiceBundle("externel_cc_status", "hide");
		}

		public static void ExitChooser()
		{
			Log();
			RemoveEventListener();
			if (chooserView != null)
			{
				chooserView.DestroyView();
				chooserView = null;
			}

			SendVoiceBundle("externel_cc_status", "hide");

			handler = null;
			Log("ExitChooser end.");
		}

		public static void ProcessBixbyCommand(CommonDefines.ChooserBixbyCommand commandType, int nIndex = -1)
		{
			Log("commandType = " + commandType);
			if(chooserView != null)
			{
				chooserView.ProcessBixbyCommand(commandType, nIndex);
			}
		}

		public static bool IsAvailableMoveLeft()
		{
			return chooserView.IsAvailableMoveLeft();
		}

		public static bool IsAvailableMoveRight()
		{
			return chooserView.IsAvailableMoveRight();
		}

		#region Private functions

		/// <summary>
		/// Removing first keeps repeated ShowChooser calls from registering each mediator handler
		/// and Vconf callback twice.
		/// </summary>
		private static void AddEventListener()
		{
			Log();
			RemoveEventListener();
			EventMediator.On("EVENT_EXIT_CHOOSER", OnExit);
			EventMediator.On("EVENT_PRESS_ITEM", OnItemPress);
			EventMediator.On("EVENT_PRESS_MORE", OnMorePress);
			EventMediator.On("EVENT_TIMEOUT", OnTimeOut);
			EventMediator.On("EVENT_NLG_PAGETOEND", OnPageToEnd);
			EventMediator.On("EVENT_SUCCESS_PAGEMOVE", OnPageMoveSuccess);
			EventMediator.On("EVENT_LIST_FOCUSCHANGE", OnListFocusChange);
			// A nonzero return means registration failed, so the flag stays false and the matching
			// IgnoreKeyChanged is skipped later.
			if (Vconf.NotifyKeyChanged(CommonDefines.DB_VOICEAPP_STATUS, OnVoiceAppStatusChangeCB, IntPtr.Zero) != 0)
			{
				Log("NotifyKeyChanged failed.");
				bNotifyVoiceStatusChange = false;
			}
			else
			{
				Log("NotifyKeyChanged success.");
				bNotifyVoiceStatusChange = true;
			}

			if (Vconf.NotifyKeyChanged(CommonDefines.DB_VOICEAPP_PATHRULEID, OnVoiceAppRuleChangeCB, IntPtr.Zero) != 0)
			{
				Log("NotifyKeyChanged failed.");
				bNotifyVoiceRuleChange = false;
			}
			else
			{
				Log("NotifyKeyChanged success.");
				bNotifyVoiceRuleChange = true;
			}
		}

		private static void RemoveEventListener()
		{
			Log();

			EventMediator.Remove("EVENT_EXIT_CHOOSER", OnExit);
			EventMediator.Remove("EVENT_PRESS_ITEM", OnItemPress);
			EventMediator.Remove("EVENT_PRESS_MORE", OnMorePress);
			EventMediator.Remove("EVENT_TIMEOUT", OnTimeOut);
			EventMediator.Remove("EVENT_NLG_PAGETOEND", OnPageToEnd);
			EventMediator.Remove("EVENT_SUCCESS_PAGEMOVE", OnPageMoveSuccess);
			EventMediator.Remove("EVENT_LIST_FOCUSCHANGE", OnListFocusChange);

			if (bNotifyVoiceStatusChange == true)
			{
				Vconf.IgnoreKeyChanged(CommonDefines.DB_VOICEAPP_STATUS, OnVoiceAppStatusChangeCB);
				bNotifyVoiceStatusChange = false;
			}
			if(bNotifyVoiceRuleChange == true)
			{
				Vconf.IgnoreKeyChanged(CommonDefines.DB_VOICEAPP_PATHRULEID, OnVoiceAppRuleChangeCB);
				bNotifyVoiceRuleChange = false;
			}
		}

		private static void OnExit(object obj)
		{
			Log();
			handler(CommonDefines.ChooerCallbackType.Type_Return, 0, -1);
		}

		/// <summary>
		/// Without a JsonData payload, the defaults of group 0 and item -1 are sent. With {"group":
		/// 2, "item": 5}, ToString and Int32.Parse give handler(Type_ItemPress, 2, 5). A value that
		/// is not an integer string makes Parse throw.
		/// </summary>
		private static void OnItemPress(object obj)
		{
			Log();
			LitJson.JsonData jData = obj as LitJson.JsonData;
			int nGroupIndex = 0;
			int nItemIndex = -1;
			if (jData != null)
			{
				nGroupIndex = Int32.Parse(jData["group"].ToString());
				nItemIndex = Int32.Parse(jData["item"].ToString());
			}
			Log("groupIndex = " + nGroupIndex + ", itemIndex = " + nItemIndex);
			handler(CommonDefines.ChooerCallbackType.Type_ItemPress, nGroupIndex, nItemIndex);
		}

		private static void OnMorePress(object obj)
		{
			Log();
			handler(CommonDefines.ChooerCallbackType.Type_MorePress, 0, -1);
		}

		private static void OnTimeOut(object obj)
		{
			Log();
			handler(CommonDefines.ChooerCallbackType.Type_Timeout, 0, -1);
		}

		/// <summary>
		/// The payload must be a boxed int, or the cast throws. A value of -1 reports a failed move
		/// left, 1 reports a failed move right, and any other value is only logged.
		/// </summary>
		private static void OnPageToEnd(object obj)
		{
			int i = (int)obj;
			Log("i = " + i);
			if (i == -1)
			{
				handler(CommonDefines.ChooerCallbackType.Type_Failed_PageLeft, 0, -1);
			}
			else if (i == 1)
			{
				handler(CommonDefines.ChooerCallbackType.Type_Failed_PageRight, 0, -1);
			}
		}

		private static void OnPageMoveSuccess(object obj)
		{
			Log();
			handler(CommonDefines.ChooerCallbackType.Type_Success_PageMove, 0, -1);
		}

		/// <summary>
		/// Parses the payload the same way as OnItemPress and reports the newly focused group and
		/// item.
		/// </summary>
		private static void OnListFocusChange(object obj)
		{
			Log();
			LitJson.JsonData jData = obj as LitJson.JsonData;
			int nGroupIndex = 0;
			int nItemIndex = -1;
			if (jData != null)
			{
				nGroupIndex = Int32.Parse(jData["group"].ToString());
				nItemIndex = Int32.Parse(jData["item"].ToString());
			}
			Log("groupIndex = " + nGroupIndex + ", itemIndex = " + nItemIndex);
			handler(CommonDefines.ChooerCallbackType.Type_List_FocusChange, nGroupIndex, nItemIndex);
		}

		/// <summary>
		/// Each call builds a fresh AppControl for the voice app with one extra-data pair, for
		/// example externel_cc_status = shown.
		/// </summary>
		private static void SendVoiceBundle(string key, string strStatus)
		{
			Log("strStatus = " + strStatus);
			AppControl appControl = new AppControl();
			appControl.ApplicationId = "org.tizen.voice-app";
			appControl.ExtraData.Add(key, strStatus);
			AppControl.SendLaunchRequest(appControl);
		}

		/// <summary>
		/// Reads the status key when it changes. A failed read or a status of 0 leads only to a log
		/// line here.
		/// </summary>
		private static void OnVoiceAppStatusChangeCB(IntPtr node, IntPtr userData)
		{
			int voiceAppStatus = 1;
			int ret = Vconf.GetInt(CommonDefines.DB_VOICEAPP_STATUS, out voiceAppStatus);
			Log("ret = " + ret + ", voiceAppStatus = " + voiceAppStatus);
			if (ret != 0 || voiceAppStatus == 0)
			{
				Log("Voice app status changed to hide. Exit Chooser!");
			}
		}

		/// <summary>
		/// A rule string that equals one of the listed literals, or contains parentName, leaves the
		/// chooser open. Any other rule triggers EVENT_EXIT_CHOOSER, which OnExit turns into a
		/// Type_Return callback to the handler.
		/// </summary>
		private static void OnVoiceAppRuleChangeCB(IntPtr node, IntPtr userData)
		{
			String str = Vconf.GetString(CommonDefines.DB_VOICEAPP_PATHRULEID);
			Log("VoiceApp is now processing : < " + str + " >");

			if ((str == "VoiceApp_7")
				|| (str == "VoiceApp_9")
				|| (str == "VoiceApp_10")
				|| (str == "VoiceApp_11")
				|| (str == "VoiceApp_12")
				|| (str.IndexOf(parentName) != -1))
			{
				Log("It is VoiceApp_BasicfocusingPathrule or Parent App's Rule");
			}
			else
			{
				Log("VoiceApp got a new rule, but it is not ours");
				EventMediator.Trigger("EVENT_EXIT_CHOOSER", null);
			}
		}
		#endregion
	}
}
