/*
 * Keeps one setup-preview entry per web-app instance id in a lock-guarded dictionary and turns its
 * handler's data into a UI dictionary. WebAppSetupByInstanceID must run first, because it creates
 * the handler, hooks its refresh callback to FSWebAppCommon and caches whether the preview shows.
 * WebAppSetupPreviewData needs that cached flag to be true and fills the entry's UI and action
 * data. WebAppSetupActionData only returns what that step cached.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components.Web;

namespace Tizen.Tv.App.FirstScreen.Components.Web
{
	public class WebAppSetup : Singleton<WebAppSetup>
	{
		public enum WebAppType
		{
			StoreId, AppId
		}

		/// <summary>
		/// Re-queries the handler on each call and stores the answer, so a later
		/// WebAppSetupPreviewData sees the fresh flag. An unknown id gives false and creates no
		/// entry.
		/// </summary>
		public bool NeedToShowSetupPreviewByInstanceId(string instanceId)
		{
			lock (autolock)
			{
				if (info.ContainsKey(instanceId))
				{
					info[instanceId].needToShow = info[instanceId].handler.NeedToShowSetupPreview();
					if (info[instanceId].needToShow)
					{
						Logger.Debug($"instanceId:{instanceId} true");
						return true;
					}
					else
					{
						Logger.Debug($"instanceId:{instanceId} false");
						return false;
					}
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// A null or empty id returns false. An unknown id first gets a new entry, which stays in
		/// the map even when HasSetupPreview is false, so later calls take the known-id branch and
		/// re-query.
		/// </summary>
		public bool WebAppSetupByInstanceID(string instanceId, WebAppType type)
		{
			if (String.IsNullOrEmpty(instanceId)) return false;

			Logger.Debug($"SetupPreviewHandler:{instanceId}");
			lock (autolock)
			{
				if (info.ContainsKey(instanceId))
				{
					Logger.Debug($"contains key");
					if (info[instanceId].handler == null || info[instanceId].handler.HasSetupPreview == false)
					{
						return false;
					}
					else
					{
						info[instanceId].needToShow = info[instanceId].handler.NeedToShowSetupPreview();
						Logger.Debug($"showSetupPreivew:{info[instanceId].needToShow}");
						return info[instanceId].needToShow;
					}
				}
				else
				{
					Logger.Debug($"Add Info");
					info[instanceId] = new WebAppSetupInfo();
					info[instanceId].handler = new SetupPreviewHandler(instanceId, type);
					info[instanceId].handler.SetRefreshCallback(() =>
					{
						Logger.Debug($"Refresh Callback is called!!!! ({instanceId})");
						Singleton<FSWebAppCommon>.GetInstance().OnChangedSetupPreivew(instanceId);
					});
					Logger.Debug($"InstanceID:{instanceId}, HasSetuppreview:{info[instanceId].handler.HasSetupPreview}");
					if (info[instanceId].handler.HasSetupPreview == false) return false;

					info[instanceId].needToShow = info[instanceId].handler.NeedToShowSetupPreview();
					Logger.Debug($"needToShowSetupPreivew:{info[instanceId].needToShow}");
					return info[instanceId].needToShow;
				}
			}
		}

		public Dictionary<string, string> WebAppSetupPreviewData(string instanceId)
		{
			lock (autolock)
			{
				return previewData(instanceId);
			}
		}

		/// <summary>
		/// The caller must hold autolock. It maps TITLE, SUBTITLE, BUTTON_TEXT and ICON_PATH to
		/// title, subtitle, btn_text and bg_icon, and the last two appear only if present. Example:
		/// uiData {TITLE:A, SUBTITLE:B} gives {title:A, subtitle:B}, and no action data is fetched.
		/// </summary>
		private Dictionary<string, string> previewData(string instanceId)
		{
			Logger.Debug($"instanceId:{instanceId}");
			if (String.IsNullOrEmpty(instanceId)) { Logger.Debug($"instanceId is null"); return null; }

			if (info.ContainsKey(instanceId) == false) return null;

			if (info[instanceId].needToShow == false) { Logger.Debug($"needToShow is false"); return null; }

			info[instanceId].handler.UIData(out info[instanceId].uiData);

			if (info[instanceId].uiData.ContainsKey("BUTTON_TEXT") == true)
			{
				info[instanceId].handler.ActionData(out info[instanceId].actionType, out info[instanceId].application, out info[instanceId].payload);
			}

			Dictionary<string, string> data = new Dictionary<string, string>();
			string bgIcon = "";
			string title = "";
			string subTitle = "";
			string btnText = "";

			try
			{
				// A missing TITLE or SUBTITLE key makes the indexer throw KeyNotFoundException,
				// which is caught below, so the whole result is null.
				title = info[instanceId].uiData["TITLE"]?.ToString();
				subTitle = info[instanceId].uiData["SUBTITLE"]?.ToString();

				data.Add("title", title);
				data.Add("subtitle", subTitle);
				Logger.Debug($"title     : {title}");
				Logger.Debug($"subtitle  : {subTitle}");

				if (info[instanceId].uiData.ContainsKey("BUTTON_TEXT"))
				{
					btnText = info[instanceId].uiData["BUTTON_TEXT"]?.ToString();
					data.Add("btn_text", btnText);
					Logger.Debug($"btn_text  :{btnText}");
				}

				if (info[instanceId].uiData.ContainsKey("ICON_PATH"))
				{
					bgIcon = info[instanceId].uiData["ICON_PATH"]?.ToString();
					data.Add("bg_icon", bgIcon);
					Logger.Debug($"bg_icon   :{bgIcon}");
				}

				return data;
			}
			catch (Exception e)
			{
				Logger.Debug($"Exception :{e}");
				return null;
			}
		}

		/// <summary>
		/// The defaults of empty strings and a null payload are returned unchanged for empty or
		/// unknown ids, or when the last UI data had no BUTTON_TEXT. The payload returned is the
		/// same dictionary object held in the entry.
		/// </summary>
		public void WebAppSetupActionData(string instanceId, out string actionType, out string application, out Dictionary<string, string> payload)
		{
			actionType = "";
			application = "";
			payload = null;

			if (String.IsNullOrEmpty(instanceId)) return;
			
			lock (autolock)
			{
				if (info.ContainsKey(instanceId))
				{
					if (info[instanceId].uiData == null || info[instanceId].uiData.ContainsKey("BUTTON_TEXT") == false)
					{
						return;
					}

					actionType = info[instanceId].actionType;
					application = info[instanceId].application;
					payload = info[instanceId].payload;
					Logger.Debug($"actionType:{actionType}, application:{application}, payload:{payload}");
				}
			}
		}

		private readonly object autolock = new object();
		/// <summary>
		/// Maps each instance id to its cached preview state. Every public method touches it only
		/// inside autolock.
		/// </summary>
		private Dictionary<string, WebAppSetupInfo> info = new Dictionary<string, WebAppSetupInfo>();

		private class WebAppSetupInfo
		{
			public bool needToShow = false;
			public Dictionary<string, string> uiData = null;
			public string actionType = null;
			public string application = null;
			public Dictionary<string, string> payload = null;
			public SetupPreviewHandler handler = null;
		}
	}
}
