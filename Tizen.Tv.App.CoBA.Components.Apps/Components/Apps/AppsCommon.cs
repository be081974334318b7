/*
 * Keeps the config value CurrentSource set to an "app-source" JSON object whenever a config change
 * shows an app has become the active source, and offers shared helpers for the apps components.
 * The single instance subscribes to three string keys and one integer key on FSConfigAdapter. Each
 * change arrives at one of the two OnChange overloads and is routed by key to a private handler.
 * The UseMode handler and IsStoreMode use the same test: UseMode 1 with DefaultDisclaimerAgree 0.
 * AppsAddToHome copies a recent or recommended app's icons, title and store id into PreviewManager
 * under its instance id, then adds a "d/webapp" component for it.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
	public class AppsCommon : Singleton<AppsCommon>, IChangeApp, IConfigStrListener, IConfigIntListener
	{
		/// <summary>
		/// App id passed to CommonApp.IsForeground in OnLastServiceChanged; while it is in the
		/// foreground, a "remoteworkspace" current source is kept.
		/// </summary>
		public static readonly string REMOTE_WORKSPACE = "com.quavilor.tv.remote-workspace";

		public AppsCommon()
		{
			FSEventManager.Send<FSEventManager.Object>((o) => RegisterConfigChange());
		}

		~AppsCommon()
		{
			// Subscriptions are removed only when the finalizer runs; no other code in this class
			// calls UnRegisterConfigChange.
			UnRegisterConfigChange();
		}

		/// <summary>
		/// Applies the LastService rule once to the value already stored before subscribing, so an
		/// "app-source" set earlier still rewrites CurrentSource; later changes go through
		/// OnLastServiceChanged, which adds more checks.
		/// </summary>
		public void RegisterConfigChange()
		{
			FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.LastService, out string lastService);
			FSLogger.Debug("lastService:" + lastService);

			if (lastService.Equals("app-source"))
			{
				JObject jo = new JObject();
				jo.Add("source_type", "app-source");
				FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.CurrentSource, jo.ToString());
			}

			// These keys must match the cases in the two OnChange overloads, since the string
			// overload throws for any key it does not list.
			FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.LastService, this);
			FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.MostRecentFg, this);
			FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.LastServiceAppResume, this);
			FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.UseMode, this);
		}

		public void UnRegisterConfigChange()
		{
			FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.LastService, this);
			FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.MostRecentFg, this);
			FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.LastServiceAppResume, this);
			FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.UseMode, this);
		}

		public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
		{
			// Only UseMode is handled; any other integer key is ignored without error.
			switch (key)
			{
				case FSConfigAdapter.IntKey.UseMode:
					{
						OnChangeUseMode(key, changedValue);
					}
					break;
			}
		}

		public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
		{
			switch (key)
			{
				case FSConfigAdapter.StrKey.LastService:
					{
						OnLastServiceChanged(key, changedValue);
					}
					break;
				case FSConfigAdapter.StrKey.MostRecentFg:
					{
						OnMostRecentFgChanged(key, changedValue);
					}
					break;
				case FSConfigAdapter.StrKey.LastServiceAppResume:
					{
						OnLastServiceAppResumeChanged(key, changedValue);
					}
					break;
				default:
					// Reached only for a string key that RegisterConfigChange never subscribed;
					// the exception goes back to whoever invoked OnChange.
					throw new Exception(string.Format("Unknown key:{0}", key));
			}
		}

		// IIntListener
		private void OnChangeUseMode(FSConfigAdapter.IntKey key, int changedValue)
		{
			FSLogger.Debug(string.Format("key:{0} -> changedValue:{1}", key, changedValue));

			FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DefaultDisclaimerAgree, out int disclaimerAgree);
			// The cache is cleared only for UseMode 1 with the disclaimer not agreed (0), the same
			// test as IsStoreMode; the update notification below is sent on every UseMode change.
			if (changedValue == 1 && disclaimerAgree == 0)
			{
				Singleton<AppsRecentManager>.GetInstance().ClearAllCache();
			}

			Singleton<AppsRecentManager>.GetInstance().NotifiyUpdate(AppsType.AppsLayerUpdate);
		}

		// StrListener
		private void OnLastServiceChanged(FSConfigAdapter.StrKey key, string changedValue)
		{
			FSLogger.Debug("changedValue: " + changedValue);

			// Only a change to exactly "app-source" matters; any other last service leaves
			// CurrentSource untouched.
			if (!changedValue.Equals("app-source"))
			{
				return;
			}

			FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CurrentSource, out string currentSource);
			FSLogger.Debug("currentSource:" + currentSource + " / changedValue:" + changedValue);

			if (string.IsNullOrEmpty(currentSource))
			{
				return;
			}

			// Example: if CurrentSource contains "remoteworkspace" and REMOTE_WORKSPACE is in the
			// foreground, the method returns and keeps that source. If that app is not in the
			// foreground, the substring test below rewrites it.
			if (currentSource.Contains("remoteworkspace"))
			{
				bool isForeground = CommonApp.IsForeground(REMOTE_WORKSPACE);
				FSLogger.Debug(string.Format("isForeground : {0}", isForeground));
				if (isForeground)
				{
					return;
				}
			}

			// The match is a substring test on the raw stored string. For example, a CurrentSource
			// whose text contains "usb" is replaced by the app-source object, and one containing
			// none of these words is kept.
			if (currentSource.Contains("tv-service") ||
				currentSource.Contains("usb") || currentSource.Contains("dlna") ||
				currentSource.Contains("ptp") || currentSource.Contains("widi") || currentSource.Contains("remoteworkspace"))
			{
				JObject jo = new JObject();
				jo.Add("source_type", "app-source");
				FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.CurrentSource, jo.ToString());
			}

		}

		private void OnMostRecentFgChanged(FSConfigAdapter.StrKey key, string storeId)
		{
			FSLogger.Debug("changedValue:" + storeId);

			// 홈->제일 최근에 실행했던 appID를 홈에서 다시 포커스 On하려고 할 때 받는 값.
			if (!string.IsNullOrEmpty(storeId) && !storeId.Equals("none"))
			{
				DownloadableApp appInfo = FSWebApp.GetAppInfoByStoreIdOrAppId(storeId);
				if (appInfo == null)
				{
					return;
				}
				FSLogger.Debug(string.Format("appInfo.IsTicker:{0} / appInfo.IsHidden:{1}", appInfo.IsTicker, appInfo.IsHidden));
				// Ticker and hidden apps are only logged, so CurrentSource keeps its previous
				// value for them.
				if (appInfo.IsTicker || appInfo.IsHidden)
				{
					// 티커 페이지에서 "앱" 클릭 시 앱이 실행되지만 "MOSTRECENT_FG"로 설정되지 않음
					FSLogger.Debug("this is ticker");
				}
				else
				{
					JObject jo = new JObject();
					jo.Add("source_type", "app-source");
					FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.CurrentSource, jo.ToString());
				}
			}
			else
			{
				FSLogger.Debug("empty~");
			}
		}

		private void OnLastServiceAppResumeChanged(FSConfigAdapter.StrKey key, string changedValue)
		{
			FSLogger.Debug("changedValue:" + changedValue);

			// Any non-empty value other than "none" sets app-source; the value is not inspected
			// further.
			if (!string.IsNullOrEmpty(changedValue) && !changedValue.Equals("none"))
			{
				JObject jo = new JObject();
				jo.Add("source_type", "app-source");
				FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.CurrentSource, jo.ToString());
			}
			else
			{
				FSLogger.Debug("empty~");
			}
		}

		//-------------------------------------------------------------------------
		// IChangeApp implementation
		//-------------------------------------------------------------------------
		// AppsLayer Methods
		public void OnAddApp(string id)
		{
			FSLogger.Debug("OnAddApp :" + id);
		}

		public void OnMoveApp(string id)
		{
			FSLogger.Debug("OnMoveApp :" + id);
		}

		public void OnRemoveApp(string id)
		{
			FSLogger.Debug("OnRemoveApp :" + id);
		}

		// Child Methods
		public void AppsAddToHome(string childID)
		{
			// Only recent and recommend child ids resolve to app data. Any other class id leaves
			// appInfo null, so nothing is added. Every failure, including the duplicate case
			// below, is logged and not thrown to the caller.
			try
			{
				FSLogger.Debug("childID:" + childID);
				Component.SeperateComponentID(childID, out string classId, out string instanceId);
				AppsData appInfo = null;
				if (classId == CompAppsRecent.CLASS_ID)
				{
					appInfo = Singleton<AppsRecentManager>.GetInstance().AppsDataById(instanceId);
				}
				else if (classId == CompAppsRecommend.CLASS_ID)
				{
					appInfo = Singleton<AppsRecommendManager>.GetInstance().AppsDataById(instanceId);
				}

				if (appInfo != null)
				{
					AppListManager webAppALM = new AppListManager(null);
					string componentID = Component.ComponentID("d/webapp", instanceId);

					FSLogger.Debug("instanceId:" + instanceId + " /title:" + appInfo.title + " / componentID:" + componentID);

					if (!webAppALM.CheckComponent(componentID))
					{
						// temppackageName:stored id
						PreviewManager previewManager = new PreviewManager();
						// These preview values are keyed by instanceId and are written before the
						// component is added.
						previewManager.Set(instanceId, "focused_icon", appInfo.focusedIcon, false);
						previewManager.Set(instanceId, "unfocused_icon", appInfo.normalIcon, false);
						previewManager.Set(instanceId, "stored_id", appInfo.storeId, false); //주의 store id이다. ( tempPackageName은 instance id처럼 사용된다. )

						bool addResult = false;

						// This one store id skips AddComponent and goes through InsertComponent
						// with a "fixed_position" preview value; addResult becomes true only if
						// InsertComponent returns a component.
						if (appInfo.storeId == "3201710015067") //universalguide storeId
						{ //universal guide는 유저 add가 불가하여 auto insert 한다.
							FSLogger.Debug("this is universal guide -> auto insert component");
							previewManager.Set(instanceId, "title", appInfo.title, false); // set default name
							previewManager.Set(instanceId, "fixed_position", "true", true); //changeApp -> updated 호출
																							// Screen saver, BT language를 뒤에 붙이기 위해 insert 호출
							Component component = webAppALM.InsertComponent(null, componentID);
							if (component != null)
							{
								component.SetFocus(); //이 코드는 필요없을 수 있으나 혹시 모르니 추가해 둔다.
								addResult = true; // assure it is success
							}
						}
						else
						{
							previewManager.Set(instanceId, "title", appInfo.title);
							addResult = webAppALM.AddComponent(componentID);
						}

						FSLogger.Debug(string.Format("addResult:{0}", addResult));
					}
					else
					{
						// An existing component with the same id is not replaced; the exception is
						// only logged, not thrown.
						Exception ex = new Exception("This componentID is exist!!:" + componentID);
						FSLogger.Exception(ex);
					}
				}
			}
			catch (Exception e)
			{
				FSLogger.Exception(e);
			}
		}

		/// <summary>
		/// Collects the ids of launcher components whose class is "d/webapp" or
		/// "org.tizen.browser", in the order Components returns them. The out list is always a new
		/// list, and it stays empty when Components returns null. Example: a browser component with
		/// no instance id adds "org.tizen.browser"; a webapp with instance id X adds X.
		/// </summary>
		public static void LauncherAppListByStoreId(out List<string> appsDataList)
		{
			appsDataList = new List<string>();
			AppListManager alm = new AppListManager(null);
			List<string> ret = alm.Components();

			if (ret == null)
			{
				FSLogger.Debug("LauncherAppList is null");
				return;
			}

			foreach (string appsData in ret)
			{
				Component.SeperateComponentID(appsData, out string classId, out string instanceId);
				FSLogger.Debug("appsData:" + appsData + " / classId:" + classId + " / instanceId:" + instanceId);

				if (classId == "d/webapp" || classId == "org.tizen.browser")
				{
					if (string.IsNullOrEmpty(instanceId))
					{
						appsDataList.Add(classId);
					}
					else
					{
						appsDataList.Add(instanceId); //앱스리스트는 storeid를 저장하며.. 각앱별 스마트허브 앱리스트에서 temppackageName을 instance id로 다룹니다. 그래서 여기서 instanceid 사용
					}
				}
			}
		}

		/// <summary>
		/// Scans the list in order and returns the first entry whose storeId equals the given one,
		/// or null when none matches or the list is empty.
		/// </summary>
		public static AppsData CheckDuplication(List<AppsData> appsDataList, string storeId)
		{
			foreach (AppsData appsData in appsDataList)
			{
				if (storeId == appsData.storeId)
				{
					return appsData;
				}
			}
			return null;
		}

		/// <summary>
		/// Keeps only visible entries and reverses their order; e.g. [A visible, B hidden, C
		/// visible] gives [C, A]. The input list is left as it was, and the entries are the same
		/// objects.
		/// </summary>
		public static void ReverseShowCacheData(out List<AppsData> appsData, List<AppsData> original)
		{
			appsData = new List<AppsData>();

			foreach (AppsData appinfo in original)
			{
				if (appinfo.visible)
					appsData.Add(appinfo);
			}
			appsData.Reverse();
		}

		/// <summary>
		/// Returns true only for UseMode 1 together with DefaultDisclaimerAgree 0; any other pair,
		/// such as UseMode 1 with agreement 1, gives false.
		/// </summary>
		internal bool IsStoreMode()
		{
			FSLogger.Debug("GetIsStoreMode");
			FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DefaultDisclaimerAgree, out int disclaimerAgree);
			FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.UseMode, out int StoreMode);
			FSLogger.Debug(string.Format("disclaimerAgree:{0} StoreMode :{1}", disclaimerAgree, StoreMode));

			if (StoreMode == 1 && disclaimerAgree == 0)
			{
				return true;
			}

			return false;
		}
	}
}
