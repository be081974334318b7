/*
 * Keeps the recent-apps list and feeds it from configuration-change events for install, uninstall,
 * app launch and disclaimer agreement. Each event builds an AppsData from the web-app store info,
 * then adds, hides or removes an entry in recentDataDB. Every change is persisted through
 * SaveAppsRecentCache, which also notifies the per-type handlers held in notifier. Readers such as
 * GetAppsRecentID and AppsDataById load the list from disk when it is empty. They expose only
 * visible entries that are not already on the launcher.
 */
namespace Tizen.Tv.App.CoBA.Components.Apps
{
	using System;
	using System.Collections.Generic;
	using System.Runtime;
	using Tizen.TV.Service.CoBA.Common;
	using Tizen.TV.Service.CoBA.Core;

	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;

	using Tizen.TV.DownloadableApplications;
	


    public sealed partial class AppsRecentManager : IConfigStrListener, IConfigIntListener
    {

		/// <summary>
		/// Upper bound on visible entries. Hidden entries stay in the list and don't count.
		/// </summary>
		private static readonly int RECENT_MAX = 3;

		public static readonly string APPS_RECENT_DB_PATH = DB.PATH_DATA + ".appsRecentCache";

		public static readonly string RECENT_DB_PATH = DB.PATH_DATA + ".appsRecentCache";

		public delegate void ChangRecentDataHandler();

		/// <summary>
		/// One multicast handler per AppsType. The constructor pre-fills every key.
		/// </summary>
		private Dictionary<AppsType, ChangRecentDataHandler> notifier = new Dictionary<AppsType, ChangRecentDataHandler>();

		private List<AppsData> recentDataDB = new List<AppsData>();


        /// <summary>
        /// Adding a null handler for every AppsType value means the indexers in
        /// RegisterEventHandler, UnRegisterEventHandler and NotifiyUpdate never meet a missing key.
        /// </summary>
        AppsRecentManager()
        {
			FSLogger.Debug("constructor");

			RegisterConfigChange();

			foreach (AppsType key in Enum.GetValues(typeof(AppsType)))
			{
				notifier.Add(key, null);
			}
		}

		~AppsRecentManager()
		{
			FSLogger.Debug("destructor");

			UnRegisterConfigChange();
		}

		public void RegisterEventHandler(AppsType type, ChangRecentDataHandler handler)
		{
			notifier[type] += handler;
		}

		/// <summary>
		/// The event handler delete function
		/// </summary>
		public void UnRegisterEventHandler(AppsType type, ChangRecentDataHandler handler)
		{
			notifier[type] -= handler;
		}

		/// <summary>
		/// Invokes every handler registered for the type. Nothing happens when none is registered.
		/// </summary>
		public void NotifiyUpdate(AppsType type)
		{
			ChangRecentDataHandler h = notifier[type];
			if (h != null)
			{
				h();
			}
		}

		#region IConfigListener
		public void RegisterConfigChange()
		{
			FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.AppInstall, this);
			FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.AppUnInstall, this);
			FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.StartApk, this);

			FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.DefaultDisclaimerAgree, this);
			
		}

		/// <summary>
		/// Only the three string keys registered in RegisterConfigChange are handled. Any other key
		/// throws.
		/// </summary>
		public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
		{
			switch (key)
			{
				case FSConfigAdapter.StrKey.AppInstall:
					OnAppInstallChange(key, changedValue);
					break;
				case FSConfigAdapter.StrKey.AppUnInstall:
					OnAppUnInstallChange(key, changedValue);
					break;
				case FSConfigAdapter.StrKey.StartApk:
					OnAppRecentChanged(key, changedValue);
					break;
				default:
					throw new Exception(string.Format("Unknown key:{0}", key));
			}
		}
		public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
		{
			switch (key)
			{
				case FSConfigAdapter.IntKey.DefaultDisclaimerAgree:
					OnDisclaimerAgree(key, changedValue);
					break;
				default:
					throw new Exception(string.Format("Unknown key:{0}", key));
			}
		}

		public void UnRegisterConfigChange()
		{
			FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.AppInstall, this);
			FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.AppUnInstall, this);
			FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.StartApk, this);

			FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.DefaultDisclaimerAgree, this);
		}
		#endregion

		/// <summary>
		/// Any change to the disclaimer value, whatever its number, hides every recent entry and
		/// notifies listeners.
		/// </summary>
		public void OnDisclaimerAgree(FSConfigAdapter.IntKey key, int changedValue)
		{
			FSLogger.Debug(string.Format("changeValue:{0}",changedValue));
			ClearAllCache();
		}

		/// <summary>
		/// Ignored during the setup wizards and for empty values. Otherwise the value is parsed as
		/// JSON, and its app_id is resolved to a store id before the entry is added. Malformed JSON
		/// is logged and dropped.
		/// </summary>
		public void OnAppRecentChanged(FSConfigAdapter.StrKey key, string changedValue)
		{
			string wizardMode;
			FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.WizardMode, out wizardMode);

			FSLogger.Debug("wizardMode:" + wizardMode + " / chagneValue:" + changedValue);

			if (wizardMode.Equals("SMARTHUB_SETUP") || wizardMode.Equals("PNP_SETUP"))
			{
				return;
			}

			if (string.IsNullOrEmpty(changedValue))
			{
				return;	
			}

			try
			{
				JObject obj = JObject.Parse(changedValue);
				string applicationId = obj["app_id"]?.ToString();

				if (!string.IsNullOrEmpty(applicationId))
				{
					FSLogger.Debug("obj[applicationId]:" + applicationId);
					DownloadableApp wasAppInfo = FSWebApp.GetAppInfoByStoreIdOrAppId(applicationId);
					// Apps the store lookup can't resolve to a store id are not recorded.
					if (string.IsNullOrEmpty(wasAppInfo?.StoreId))
					{
						FSLogger.Debug("wasAppInfo.storedId : null or empty");
						return;
					}

					FSLogger.Debug("wasAppInfo.storedId : " + wasAppInfo.StoreId);
					bool downloadInfoResult;
					AppsData appsData;
					bool isRecommendApp;
					downloadInfoResult = GetDownloadAppInfoByStoreId(wasAppInfo.StoreId, out appsData, out isRecommendApp);
					if (downloadInfoResult)
					{
						RecentAddItem(appsData);	
					}
				}

			}
			catch (JsonReaderException je)
			{
				FSLogger.Debug("Exception :" + je.Message);
				return;
			}
			catch (Exception e)
			{
				FSLogger.Exception(e);
			}
		}

		/// <summary>
		/// Recommended apps are skipped entirely. USB installs go to the recommend manager and
		/// every other install goes to the recent list.
		/// </summary>
		public void OnAppInstallChange(FSConfigAdapter.StrKey key, string storeId)
		{
			string wizardMode;
			FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.WizardMode, out wizardMode);

			FSLogger.Debug("wizardMode:" + wizardMode);

			if (wizardMode.Equals("SMARTHUB_SETUP") || wizardMode.Equals("PNP_SETUP"))
			{
				return;
			}

			FSLogger.Debug("changedValue:" + storeId);

			bool downloadInfoResult;
			AppsData appsData;
			bool isRecommendApp;
			downloadInfoResult = GetDownloadAppInfoByStoreId(storeId, out appsData, out isRecommendApp);
			if(!downloadInfoResult)
			{
				return;
			}

			if(isRecommendApp)
			{
				FSLogger.Debug("This is Recommend App! Return.");
				return;
			}
			else if(appsData.installedSourceType == (int)AppsSourceType.USB)
			{
				FSLogger.Debug("Add to Recommend");
				Singleton<AppsRecommendManager>.GetInstance().RecommendAddItem(appsData);
			}
			else
			{
				FSLogger.Debug("Add to Recent");
				RecentAddItem(appsData);	
			}
		}

		/// <summary>
		/// A matching entry is saved even when its visibility already equals the requested value.
		/// An unknown storeId does nothing.
		/// </summary>
		internal void ChangeVisibility(string storeId, bool visibility)
		{
			FSLogger.Debug(string.Format("ChangeVisibility {0} => {1}", storeId, visibility));

			AppsData foundItem = recentDataDB.Find(x => x.storeId == storeId);

			if(foundItem == null)
			{
				return;
			}
			else
			{
				if(foundItem.visible != visibility)
				{
					foundItem.visible = visibility;
				}
				SaveAppsRecentCache(recentDataDB);
			}
		}

		/// <summary>
		/// Skipped while DefaultDisclaimerAgree is 0. It is also skipped when sync is unfinished,
		/// partner release is off and SdkEmulator is nonzero. Otherwise the entry is deleted
		/// outright, not hidden, and the "d/webapp" launcher component for the store id is removed.
		/// </summary>
		public void OnAppUnInstallChange(FSConfigAdapter.StrKey key, string storeId)
		{
			FSLogger.Debug("changedValue:" + storeId);

			if (string.IsNullOrEmpty(storeId))
			{
				return;
			}

			int useMode;
			FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DefaultDisclaimerAgree, out useMode);
			if (useMode == 0)
			{
				FSLogger.Debug("This is setup page, return!");
				return;
			}
			bool appsSyncState = AppSyncManager.CheckAppsSyncState();
			int isEmul;
			FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SdkEmulator, out isEmul);
			bool enableCP;
			FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.PartnerRelease, out enableCP);
			FSLogger.Debug(string.Format("appsSyncState:{0} / isEmul:{1} / isForCP:{2}", appsSyncState, isEmul, enableCP));
			if (!appsSyncState && !enableCP && isEmul != 0)
			{
				FSLogger.Debug("AppsSync ~ing, uninstall return!");
				return;
			}

			// The launcher component is removed on the next line whether or not a recent entry was
			// found.
			bool unInstallResult = RecentRemoveItemByStoreId(storeId, true);
			FSLogger.Debug(string.Format("storeId:{0} recent preview unInstallResult:{1}", storeId, unInstallResult));

            AppListManager appListManager = new AppListManager(null);
			appListManager.RemoveComponent(Component.ComponentID("d/webapp", storeId));			
		}

		/// <summary>
		/// Returns the live list, not a copy, so callers changing it change the cache.
		/// </summary>
		public List<AppsData> GetItems()
		{
			return recentDataDB;
		}

		/// <summary>
		/// When type is true the entry is removed, and when false it is only hidden. Both paths
		/// save. The return value tells whether the store id was found.
		/// </summary>
		public bool RecentRemoveItemByStoreId(string storeId, bool type = false)
		{
			FSLogger.Debug(string.Format("instanceId: {0}, type :{1}", storeId, type));

			AppsData foundItem = recentDataDB.Find(x => x.storeId == storeId);

			if(foundItem == null)
			{
				return false;
			}
			else
			{
				if(type)
				{
					recentDataDB.Remove(foundItem);
				}
				else
				{
					foundItem.visible = false;
				}
				SaveAppsRecentCache(recentDataDB);
				return true;
			}
		}

		/// <summary>
		/// A duplicate store id is removed and the new entry appended, so the end of the list holds
		/// the latest addition. For example, with A, B and C visible, adding D gives four visible,
		/// and the loop below hides A, the first visible entry. At most one entry is hidden per
		/// call.
		/// </summary>
		public void RecentAddItem(AppsData addData)
		{
			if (addData.storeId == null || addData.storeId == "")
			{
				return;
			}

			// The result of Clone is stored, so setting appsLayerType to Recent applies to the
			// stored entry, not to addData.
			AppsData appsItem = (AppsData)addData.Clone();
			AppsData duplicationData = AppsCommon.CheckDuplication(recentDataDB, appsItem.storeId);
			appsItem.appsLayerType = AppsLayerType.Recent;
			FSLogger.Debug("appId:" + appsItem.storeId + "  " + string.Format("visible:{0} title:{1} appsLayerType:{2}", appsItem.visible, appsItem.title, appsItem.appsLayerType));

			if (duplicationData != null)
			{
				FSLogger.Debug("duplicationData.storeId:" + duplicationData.storeId);
				recentDataDB.Remove(duplicationData);
				recentDataDB.Add(appsItem);
			}
			else
			{
				recentDataDB.Add(appsItem);
			}

			int visibleCount = 0;
			foreach (AppsData data in recentDataDB)
			{
				FSLogger.Debug(string.Format("data.visible:{0} / storeId: {1} / title:{2}", data.visible, data.storeId, data.title));
				if (data.visible)
				{
					++visibleCount;
				}
			}

			// Only one entry is hidden here, so the cap holds only if at most RECENT_MAX entries
			// were visible before this add.
			if (visibleCount > RECENT_MAX)
			{
				foreach (AppsData data in recentDataDB)
				{
					if (data.visible)
					{
						FSLogger.Debug("title:" + data.title + " is hide");
						data.visible = false;
						break;
					}
				}
			}

			SaveAppsRecentCache(recentDataDB);
		}

		/// <summary>
		/// Loads from disk when the in-memory list is empty. It returns null when nothing is
		/// loaded, when no visible entry remains after dropping those already on the launcher, or
		/// when an exception is caught. Each id is built from CompAppsRecent.CLASS_ID and the store
		/// id, in the order ReverseShowCacheData returns.
		/// </summary>
		public string[] GetAppsRecentID()
		{
			try
			{
				FSLogger.Debug("[Apps] recentDataDB.count:" + recentDataDB.Count);
				if (recentDataDB.Count == 0)
				{
					LoadAppsRecentCache(out recentDataDB);
					if (recentDataDB.Count == 0)
					{
						FSLogger.Debug("[Apps] recent Data null~! return!");
						return null;
					}
				}
				
				List<AppsData> cachedAppsList = null;
				AppsCommon.ReverseShowCacheData(out cachedAppsList, recentDataDB);

				List<string> launcherList = null;
				AppsCommon.LauncherAppListByStoreId(out launcherList);

				List<string> AppsRecentIdList = new List<string>();
				foreach (AppsData data in cachedAppsList)
				{
					if (!data.visible)
					{
						continue;
					}
					bool duplication = false;
					foreach (string pg in launcherList)
					{
						FSLogger.Debug("pg:" + pg);
						if (data.storeId == pg)
						{
							duplication = true;
							break;
						}
					}
					if (!duplication)
					{
						AppsRecentIdList.Add(Component.ComponentID(CompAppsRecent.CLASS_ID, data.storeId));
					}
				}
				FSLogger.Debug("AppsRecentIdList.Count:" + AppsRecentIdList.Count);
				if (AppsRecentIdList.Count == 0)
				{
					return null;
				}
				string[] items = new string[AppsRecentIdList.Count];

				int i = 0;
				foreach (string id in AppsRecentIdList)
				{
					FSLogger.Debug("[Apps] GetAppsRecentID:" + id);
					items[i++] = id;
				}
				return items;
			}
			catch (Exception e)
			{
				FSLogger.Exception(e);
				return null;
			}
		}
		
		/// <summary>
		/// Matches hidden entries too and returns the first hit. packageName stays empty when
		/// nothing matches.
		/// </summary>
		public bool PackageNameByStoreId(string storeId, out string packageName)
		{
			packageName = "";
			if ((string.IsNullOrEmpty(storeId) || recentDataDB == null) || recentDataDB.Count == 0)
			{
				return false;
			}

			foreach (AppsData Data in recentDataDB)
			{
				if (Data.storeId == storeId)
				{
					FSLogger.Debug("Find it :" + Data);
					packageName = Data.packageName2;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Unlike PackageNameByStoreId, only visible entries can match here. The list is reloaded
		/// from disk when empty.
		/// </summary>
		public AppsData AppsDataById(string instanceId)
		{
			try
			{
				FSLogger.Debug("AppsDataById Start instanceId:" + instanceId);
				if (recentDataDB == null || recentDataDB.Count == 0)
				{
					FSLogger.Debug("AppsDataById Data Update");
					LoadAppsRecentCache(out recentDataDB);
				}

				foreach (AppsData Data in recentDataDB)
				{
					if (!Data.visible)
					{
						continue;
					}
					else if (Data.storeId == instanceId)
					{
						FSLogger.Debug("Find it :" + Data);
						return Data;
					}
				}
				return null;
			}
			catch (Exception e)
			{
				FSLogger.Exception(e);
				return null;
			}
		}

		/// <summary>
		/// Returns false for an empty store id, an unknown app, a hidden app, an app already on the
		/// launcher, or any exception. isRecommendedApp is set before the hidden check, so it can
		/// be true even when false is returned. On success the entry is visible and carries the
		/// three launcher and accelerator icons.
		/// </summary>
		bool GetDownloadAppInfoByStoreId(string storeId, out AppsData appsData, out bool isRecommendedApp)
		{
			appsData = null;
			isRecommendedApp = false;
            if(string.IsNullOrEmpty(storeId))
            {
                return false;
            }


			int useMode;
			FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.UseMode, out useMode);
			FSLogger.Debug(string.Format("useMode :{0}", useMode));
			int defaultDisclaimerAgree;
			FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DefaultDisclaimerAgree, out defaultDisclaimerAgree);
			FSLogger.Debug(string.Format("DefaultDisclaimerAgree:{0}", defaultDisclaimerAgree));
			try
			{
				if(!AppSyncManager.CheckAppsSyncState())
				{
					FSLogger.Debug("App Sync -ing... !");
				}

				DownloadableApp wasAppInfo = FSWebApp.GetAppInfoByStoreIdOrAppId(storeId);
				if (wasAppInfo != null)
				{
					FSLogger.Debug("wasAppInfo.AppId:" + wasAppInfo.AppId + " / storedId:" + storeId);
					FSLogger.Debug("IsHidden:" + wasAppInfo.IsHidden.ToString());
					FSLogger.Debug("IsPremiumGame:" + wasAppInfo.IsPremiumGame);
					FSLogger.Debug("Title:" + wasAppInfo.Title);
					FSLogger.Debug("Type:" + wasAppInfo.Type);
					FSLogger.Debug("FirstscreenIconDir:" + wasAppInfo.FirstscreenIconDir);
					FSLogger.Debug("FirstscreenIconPath:" + wasAppInfo.FirstscreenIconPath);
					FSLogger.Debug(string.Format("AppsPreminumGame:{0}", wasAppInfo.IsPremiumGame));
					FSLogger.Debug(string.Format("InstalledSourceType:{0}", wasAppInfo.InstalledSourceType));
					FSLogger.Debug(string.Format("AppsFeature:{0}", wasAppInfo.Featured));
					FSLogger.Debug(string.Format("IsHidden:{0}", wasAppInfo.IsHidden));
					FSLogger.Debug("IsLocked:" + wasAppInfo.IsLocked.ToString());
					if (wasAppInfo.Featured == DownloadableApp.AppsFeature.RECOMMENDED)
					{
						isRecommendedApp = true;
					}

					if (wasAppInfo.IsHidden == true)
					{
						FSLogger.Debug("hidden app, Return!");
						return false;
					}
					if(wasAppInfo.InstalledSourceType == (int)AppsSourceType.USB)
					{
						FSLogger.Debug("apps installed source type local from usb");
					}
					string packageName = "";
					bool nameResult = Singleton<WebAppCommon>.GetInstance().GetPackageName2(storeId, ref packageName);
					FSLogger.Debug("packageName:" + packageName);
					// The launcher duplicate check runs only when a package name was found.
					// Without one, the app is still accepted.
					if (nameResult)
					{
						if (CheckLauncherDuplicate(storeId))
						{
							FSLogger.Debug("CheckDuplicate:true");
							return false;
						}
					}

					appsData = new AppsData();
					appsData.packageName2 = packageName;
					appsData.storeId = storeId;
					appsData.title = wasAppInfo.Title;
					appsData.normalIcon = FSWebApp.GetWasIcon(wasAppInfo, FSWebApp.WasIconType.WasLauncherNormalSize);
					appsData.focusedIcon = FSWebApp.GetWasIcon(wasAppInfo, FSWebApp.WasIconType.WasLauncherFocusedSize);
					appsData.acceleratorIcon = FSWebApp.GetWasIcon(wasAppInfo, FSWebApp.WasIconType.WasAcceleratorNormalSize);
					appsData.installedSourceType = wasAppInfo.InstalledSourceType;
					appsData.visible = true;

				}
				else
				{
					return false;
				}
			}
			catch (Exception e)
			{
				FSLogger.Exception(e);
				appsData = null;
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Exact string match of storeId against the launcher's store ids.
		/// </summary>
		bool CheckLauncherDuplicate(string storeId)
		{
			List<string> launcherIdList = null;
			AppsCommon.LauncherAppListByStoreId(out launcherIdList);

			foreach (string id in launcherIdList)
			{
				if (id == storeId)
				{
					return true;
				}
			}
			return false;
		}
    }
}
