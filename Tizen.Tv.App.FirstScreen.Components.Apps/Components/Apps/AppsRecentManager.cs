/*
 * Keeps the list of recently installed or launched downloadable apps for the first screen,
 * together with a count of how many entries are visible, and saves the list through AppsCommon
 * after each change. Config callbacks drive it. Install and recent-launch events look up the app
 * through WebApp, build an AppsData and append it, except that USB installs go to the recommend
 * manager. Uninstall events remove the entry and its web app component. A change of the disclaimer
 * value hides every entry. GetAppsRecentID loads the cache when the in-memory list is empty and
 * returns component IDs for the visible entries, after which recentCount is reset to that number.
 * Listeners per EAppsType are kept in notifier and run by NotifiyUpdate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.TV.DownloadableApplications;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.Web;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    /// <summary>
    /// Singleton that is also the config listener: its constructor registers itself for three
    /// string keys and one int key, and the two OnChange overloads receive those callbacks.
    /// </summary>
    public class AppsRecentManager : Singleton<AppsRecentManager>,
        IConfigStrListener, IConfigIntListener
    {
        /// <summary>
        /// Cache file that RecentExists checks for presence and non-zero length.
        /// </summary>
        public static readonly string RECENT_DB_PATH = DB.PATH_DATA + ".appsRecentCache";

        /// <summary>
        /// Cap on visible entries; RecentAddItem hides the oldest visible entry once recentCount
        /// goes above it.
        /// </summary>
        private static readonly int RECENT_MAX = 3;

        /// <summary>
        /// InstalledSourceType value treated as a USB install; OnAppInstallChange sends such apps
        /// to the recommend list instead of the recent list.
        /// </summary>
        private static readonly int INSTALLED_SOURCE_TYPE_USB = 3;

        private readonly object autolock = new object();

        /// <summary>
        /// One multicast delegate slot per EAppsType, pre-seeded with null by the constructor.
        /// </summary>
        private Dictionary<EAppsType, ChangRecentDataHandler> notifier = new Dictionary<EAppsType, ChangRecentDataHandler>();

        // Apps Recent data
        private List<AppsData> recentDataDB = new List<AppsData>();

        // Recent Count only View
        private int recentCount = 0;

        // For Web App Common Lib
        private FSWebAppCommon webAppCommon = new FSWebAppCommon();

        /// <summary>
        /// Registers for config changes first, then seeds notifier with every EAppsType value.
        /// </summary>
        private AppsRecentManager()
        {
            Logger.Debug("constructor");
            RegisterConfigChange();
            foreach (EAppsType type in Enum.GetValues(typeof(EAppsType)))
            {
                // Seeding is required because the dictionary indexer throws KeyNotFoundException
                // on a missing key; with a null entry present, += simply yields the handler.
                notifier.Add(type, null);
            }
        }

        /// <summary>
        /// Finalizer undoes the registrations made in the constructor.
        /// </summary>
        ~AppsRecentManager()
        {
            Logger.Debug("destructor");
            UnRegisterConfigChange();
        }

        public delegate void ChangRecentDataHandler();

        /// <summary>
        /// Handlers accumulate; registering the same handler twice makes it run twice per
        /// notification.
        /// </summary>
        public void RegisterEventHandler(EAppsType type, ChangRecentDataHandler handler)
        {
            notifier[type] += handler;
        }

        public void UnRegisterEventHandler(EAppsType type, ChangRecentDataHandler handler)
        {
            // Removing the last handler leaves null in the slot, which NotifiyUpdate's
            // null-conditional call tolerates.
            notifier[type] -= handler;
        }

        public void NotifiyUpdate(EAppsType type)
        {
            // Runs every handler for that type synchronously on the caller's thread; does nothing
            // when none are registered.
            notifier[type]?.Invoke();
        }

        /// <summary>
        /// Each registration here has a matching call in UnRegisterConfigChange; keep the two lists
        /// in step when adding keys.
        /// </summary>
        public void RegisterConfigChange()
        {
            ConfigAdapter.GetInstance().RegisterConfigStrChanged(
                ConfigAdapter.EStrKey.AppInstall,
                this);
            ConfigAdapter.GetInstance().RegisterConfigStrChanged(
                ConfigAdapter.EStrKey.AppUnInstall,
                this);
            ConfigAdapter.GetInstance().RegisterConfigStrChanged(
                ConfigAdapter.EStrKey.AppRecentChanged,
                this);
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(
                ConfigAdapter.EIntKey.DefaultDisclaimerAgree,
                this);
        }

        /// <summary>
        /// Dispatches only the three registered string keys; any other key throws.
        /// </summary>
        public void OnChange(ConfigAdapter.EStrKey key, string changedValue)
        {
            switch (key)
            {
                case ConfigAdapter.EStrKey.AppInstall:
                    OnAppInstallChange(key, changedValue);
                    break;
                case ConfigAdapter.EStrKey.AppUnInstall:
                    OnAppUnInstallChange(key, changedValue);
                    break;
                case ConfigAdapter.EStrKey.AppRecentChanged:
                    OnAppRecentChanged(key, changedValue);
                    break;
                default:
                    throw new Exception(string.Format("Unknown key:{0}", key));
            }
        }

        /// <summary>
        /// Only DefaultDisclaimerAgree is handled; any other int key throws.
        /// </summary>
        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            switch (key)
            {
                case ConfigAdapter.EIntKey.DefaultDisclaimerAgree:
                    OnDisclaimerAgree(key, changedValue);
                    break;
                default:
                    throw new Exception(string.Format("Unknown key:{0}", key));
            }
        }

        public void UnRegisterConfigChange()
        {
            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(
                ConfigAdapter.EStrKey.AppInstall,
                this);
            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(
                ConfigAdapter.EStrKey.AppUnInstall,
                this);
            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(
                ConfigAdapter.EStrKey.AppRecentChanged,
                this);
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(
                ConfigAdapter.EIntKey.DefaultDisclaimerAgree,
                this);
        }

        /// <summary>
        /// The new value is ignored, so any change of the disclaimer setting, in either direction,
        /// hides all recent entries.
        /// </summary>
        public void OnDisclaimerAgree(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug(string.Format("changeValue:{0}", changedValue));
            RecentClearAll();
        }

        /// <summary>
        /// Expects changedValue to be a JSON object with an app_id field; the ID is resolved to a
        /// store ID through WebApp and only then turned into an AppsData.
        /// </summary>
        public void OnAppRecentChanged(ConfigAdapter.EStrKey key, string changedValue)
        {
            Logger.Debug(string.Format("chagneValue:{0}", changedValue));

            if (string.IsNullOrEmpty(changedValue))
            {
                return;
            }

            try
            {
                // DeSerialize
                JObject obj = JObject.Parse(changedValue);
                // A missing app_id yields null through ?. and the method returns without adding
                // anything.
                string applicationId = obj["app_id"]?.ToString();

                if (string.IsNullOrEmpty(applicationId))
                {
                    return;
                }

                Logger.Debug(string.Format("obj[applicationId]:{0}", applicationId));

                // Get StoreId by given app id
                DownloadableApp wasAppInfo = WebApp.GetAppInfoByStoreIdOrAppId(applicationId);

                // Covers both a null lookup result and a result without a store ID.
                if (string.IsNullOrEmpty(wasAppInfo?.StoreId))
                {
                    Logger.Debug("wasAppInfo.storedId : null or empty");
                    return;
                }
                Logger.Debug(string.Format("wasAppInfo.storedId : {0}", wasAppInfo.StoreId));

                // The helper refuses hidden apps and apps already in the launcher list, so a false
                // result adds nothing.
                bool getAppInfoResult = GetDownloadAppInfoByStoreId(
                    wasAppInfo.StoreId, out var appsData);

                if (getAppInfoResult)
                {
                    RecentAddItem(appsData);
                }
            }
            catch (JsonReaderException ex)
            {
                // Malformed JSON is logged at debug level only; other failures go to
                // Logger.Exception, and neither is rethrown.
                Logger.Debug("Exception :" + ex.Message);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Handles an install event whose value is the store ID of the new app.
        /// </summary>
        public void OnAppInstallChange(ConfigAdapter.EStrKey key, string storeId)
        {
            ConfigAdapter.GetInstance().GetConfigStr(
                ConfigAdapter.EStrKey.WizardMode,
                out string wizardMode);
            Logger.Debug(string.Format("wizardMode:{0}", wizardMode));

            // Installs that happen while either setup wizard mode is active are not recorded.
            if (wizardMode.Equals("SMARTHUB_SETUP") || wizardMode.Equals("PNP_SETUP"))
            {
                return;
            }

            // Apps already known to the recommend manager are not added to recent.
            bool isRecommend = Singleton<AppsRecommendManager>.GetInstance()
                .RecommendDataByStoredId(storeId, out var recoData);

            if (isRecommend == true)
            {
                Logger.Debug(
                    string.Format("changedValue:{0}(title:{1}) is recommended item. return~",
                        storeId, recoData.title));
                return; // must not be here normally.
            }

            Logger.Debug("changedValue:" + storeId);
            bool getAppInfoResult = GetDownloadAppInfoByStoreId(storeId, out var appsData);

            if (!getAppInfoResult)
            {
                return;
            }

            // Splits by install source: USB installs go to the recommend list and all others to
            // recent.
            if (appsData.installedSourceType == INSTALLED_SOURCE_TYPE_USB)
            {
                Logger.Debug("Add to Recommend");
                Singleton<AppsRecommendManager>.GetInstance().RecommendAddItem(appsData);
            }
            else
            {
                Logger.Debug("Add to Recent");
                RecentAddItem(appsData);
            }
        }

        /// <summary>
        /// Handles an uninstall event whose value is the store ID of the removed app.
        /// </summary>
        public void OnAppUnInstallChange(ConfigAdapter.EStrKey key, string storeId)
        {
            Logger.Debug("changedValue:" + storeId);

            if (string.IsNullOrEmpty(storeId))
            {
                return;
            }

            ConfigAdapter.GetInstance().GetConfigInt(
                ConfigAdapter.EIntKey.DefaultDisclaimerAgree,
                out int defaultDisclaimerAgree);

            // A disclaimer value of 0 is treated as the setup stage, and the event is ignored.
            if (defaultDisclaimerAgree == 0)
            {
                Logger.Debug("This is setup page, return!");
                return;
            }

            bool appsSyncState = AppSyncManager.CheckAppsSyncState();
            ConfigAdapter.GetInstance().GetConfigInt(
                ConfigAdapter.EIntKey.SdkEmulator,
                out int isEmul);
            ConfigAdapter.GetInstance().GetConfigBool(
                ConfigAdapter.EBoolKey.PartnerRelease,
                out bool isForCP);
            Logger.Debug(string.Format("appsSyncState:{0} / isEmul:{1} / isForCP:{2}",
                appsSyncState, isEmul, isForCP));
            // Skips only when all three hold: sync not finished, not a partner release, and
            // SdkEmulator non-zero. For example, sync false, partner false, emulator 1 returns
            // early; with emulator 0 the removal proceeds.
            if (!appsSyncState && !isForCP && (isEmul != 0))
            {
                Logger.Debug("AppsSync ~ing, uninstall return!");
                return;
            }

            // Passing true deletes the entry from the list instead of only hiding it.
            bool unInstallResult = this.RecentRemoveItemByStoreId(storeId, true);
            Logger.Debug(string.Format("storeId:{0} recent preview unInstallResult:{1}", storeId, unInstallResult));

            // A temporary AppListManager removes the web app component built from
            // CompWebApp.CLASS_ID and the store ID; this runs whether or not a recent entry was
            // found.
            AppListManager tempManager = new AppListManager(null);
            tempManager.RemoveComponent(
                Component.ComponentID(CompWebApp.CLASS_ID, storeId));
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes by callers go into the next cache save.
        /// </summary>
        public List<AppsData> GetItems()
        {
            return this.recentDataDB;
        }

        /// <summary>
        /// Hides entries instead of removing them, so they stay in the saved cache with visible
        /// false while recentCount drops to 0.
        /// </summary>
        public void RecentClearAll()
        {
            Logger.Debug(string.Format("recentCount:{0}", recentCount));
            Logger.Debug("");
            foreach (var itemData in this.recentDataDB)
            {
                itemData.visible = false;
            }
            this.recentCount = 0;

            AppsCommon.SaveAppsRecentCache(this.recentDataDB);
        }

        /// <summary>
        /// With type false the entry is only hidden; with true it is removed. Only the first
        /// matching store ID is affected.
        /// </summary>
        public bool RecentRemoveItemByStoreId(string storeId, bool type = false)
        {
            Logger.Debug($"instanceId:{storeId}");

            bool result = false;
            // Tracks the index of the current element so RemoveAt can target it.
            int count = 0;

            foreach (var data in recentDataDB)
            {
                if (data.storeId == storeId)
                {
                    Logger.Debug("Remove Done");
                    if (type)
                    {
                        // Safe only because of the break below: continuing a foreach over a List
                        // after RemoveAt would throw on the next step.
                        this.recentDataDB.RemoveAt(count);
                    }
                    else
                    {
                        data.visible = false;
                    }
                    // Must be `--`
                    this.recentCount--;

                    result = true;
                    break;
                }
                count++;
            }

            // The cache is saved even when nothing matched.
            AppsCommon.SaveAppsRecentCache(this.recentDataDB);
            return result;
        }

        /// <summary>
        /// Ignores data without a store ID and stores the result of Clone rather than the caller's
        /// object.
        /// </summary>
        public void RecentAddItem(AppsData addData)
        {
            if (addData.storeId == null || addData.storeId == "")
            {
                return;
            }

            var temp = (AppsData)addData.Clone();
            // Any existing entry with the same store ID is removed and the new one is appended, so
            // a re-added app moves to the end of the list, the newest position.
            var duplicationData = AppsCommon.CheckDuplication(this.recentDataDB, temp.storeId);
            temp.appsLayerType = EAppsLayerType.Recent;

            Logger.Debug(string.Format("appId:{0}  ", temp.storeId)
                + string.Format("visible:{0} title:{1} appsLayerType:{2}",
                    temp.visible, temp.title, temp.appsLayerType));

            if (duplicationData != null)
            {
                Logger.Debug(string.Format("duplicationData.storeId:{0}", duplicationData.storeId));

                // remove stored item
                this.recentDataDB.Remove(duplicationData);
                this.recentDataDB.Add(temp);
            }
            else
            {
                this.recentDataDB.Add(temp);
            }

            foreach (var data in recentDataDB)
            {
                Logger.Debug(
                    string.Format("data.visible:{0} / storeId: {1} / title:{2}",
                        data.visible, data.storeId, data.title));
            }

            // A visible duplicate was already counted, so only a new or hidden entry adds one.
            if (duplicationData == null || !duplicationData.visible)
            {
                // Example: A, B and C are visible with a count of 3; re-adding visible B leaves
                // the count at 3, while adding D raises it to 4.
                this.recentCount++;
            }
            Logger.Debug("recentCount:" + recentCount);

            // need adjustment
            if (recentCount > RECENT_MAX)
            {
                foreach (var data in recentDataDB)
                {
                    if (data.visible)
                    {
                        Logger.Debug(
                            string.Format("title:{0} is hide", data.title));
                        data.visible = false;
                        this.recentCount--;
                        break;
                    }
                }
            }

            // Every add is saved at once, including the entry hidden by the cap.
            AppsCommon.SaveAppsRecentCache(recentDataDB);
        }

        /// <summary>
        /// Builds component IDs for the recent row; an empty array is returned for no data or on
        /// any exception.
        /// </summary>
        public string[] GetAppsRecentID()
        {
            try
            {
                Logger.Debug("[Apps] recentDataDB.count:" + this.recentDataDB.Count);

                // Loads the cache only when the in-memory list is empty; the out argument replaces
                // the field itself.
                if (this.recentDataDB.Count == 0)
                {
                    AppsCommon.LoadAppsRecentCache(out this.recentDataDB);
                    if (recentDataDB.Count == 0)
                    {
                        Logger.Debug("[Apps] recent Data null~! return!");
                        return new string[0];
                    }
                }

                // reverse list
                List<AppsData> revList = null;
                // Later loops walk revList, so the returned IDs follow its order rather than
                // recentDataDB's.
                AppsCommon.ReverseShowCacheData(
                    out revList,
                    recentDataDB);

                // Installed App List get!
                List<string> systemAppList = null;
                // Apps found in the launcher list are left out so they are not shown twice.
                AppsCommon.LauncherAppListByStoreId(out systemAppList);

                List<string> tempRecentList = new List<string>();

                // duplication check
                foreach (var recentData in revList)
                {
                    if (!recentData.visible)
                    {
                        // apps is uninstalled
                        continue;
                    }

                    bool dupFlag = false;

                    // Linear scan of the launcher list for each visible recent entry.
                    foreach (var systemPg in systemAppList)
                    {
                        Logger.Debug(string.Format("pg:{0}", systemPg));
                        if (recentData.storeId == systemPg)
                        {
                            dupFlag = true;
                            break;
                        }
                    }

                    if (!dupFlag)
                    {
                        tempRecentList.Add(
                            Component.ComponentID(CompAppsRecent.CLASS_ID, recentData.storeId));
                    }
                }

                Logger.Debug("AppsRecentIdList.Count:" + tempRecentList.Count);

                if (tempRecentList.Count == 0)
                {
                    return new string[0];
                }

                string[] result = new string[tempRecentList.Count];
                int count = 0;

                foreach (string pkg in tempRecentList)
                {
                    Logger.Debug("[Apps] GetAppsRecentID:" + pkg);
                    result[count++] = pkg;
                }
                // Resets the count to what is actually returned. For example, three visible
                // entries with one also in the launcher list give two IDs and a count of 2.
                this.recentCount = count;

                return result;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return new string[0];
            }
        }

        /// <summary>
        /// Searches hidden entries too and yields packageName2; otherwise it returns false with an
        /// empty string.
        /// </summary>
        public bool PackageNameByStoreId(string storeId, out string packageName)
        {
            packageName = "";
            if (string.IsNullOrEmpty(storeId)
                || recentDataDB == null || recentDataDB.Count == 0)
            {
                return false;
            }

            foreach (var data in recentDataDB)
            {
                if (data.storeId == storeId)
                {
                    Logger.Debug("Find it :" + data);
                    packageName = data.packageName2;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike PackageNameByStoreId, this skips hidden entries. It loads the cache when the list
        /// is null or empty and returns null on no match or on an exception.
        /// </summary>
        public AppsData AppsDataById(string instanceId)
        {
            try
            {
                Logger.Debug("AppsDataById Start instanceId:" + instanceId);

                if ((recentDataDB == null) || (recentDataDB.Count == 0))
                {
                    Logger.Debug("AppsDataById Data Update");
                    AppsCommon.LoadAppsRecentCache(out recentDataDB);
                }

                foreach (var data in recentDataDB)
                {
                    if (!data.visible)
                    {
                        continue;
                    }

                    if (data.storeId == instanceId)
                    {
                        Logger.Debug("Find it :" + data);
                        return data;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// Checks only that the file exists and is not empty; it does not read or parse it.
        /// </summary>
        public void RecentExists(out bool recentExists)
        {
            recentExists = false;
            FileInfo fileInfo = new FileInfo(RECENT_DB_PATH);
            if (fileInfo.Exists && fileInfo.Length > 0)
            {
                recentExists = true;
            }
        }

        /// <summary>
        /// Builds an AppsData from WebApp info. It returns false for an empty ID, an unknown app, a
        /// hidden app, a launcher duplicate or an exception.
        /// </summary>
        private bool GetDownloadAppInfoByStoreId(string storeId, out AppsData appsData)
        {
            appsData = null;
            if (string.IsNullOrEmpty(storeId))
            {
                return false;
            }

            // useMode and the disclaimer value are only logged here and do not affect the result.
            ConfigAdapter.GetInstance().GetConfigInt(
                ConfigAdapter.EIntKey.UseMode,
                out int useMode);
            Logger.Debug(string.Format("useMode :{0}", useMode));

            ConfigAdapter.GetInstance().GetConfigInt(
                ConfigAdapter.EIntKey.DefaultDisclaimerAgree,
                out int DefaultDisclaimerAgree);
            Logger.Debug(string.Format("DefaultDisclaimerAgree:{0}", DefaultDisclaimerAgree));

            try
            {
                // The sync state is only logged; lookup continues while sync is in progress.
                if (!AppSyncManager.CheckAppsSyncState())
                {
                    Logger.Debug("App Sync -ing... !");
                }

                // Get WasInfo by storeId
                DownloadableApp wasAppInfo = WebApp.GetAppInfoByStoreIdOrAppId(storeId);
                if (wasAppInfo != null)
                {
                    Logger.Debug(string.Format("wasAppInfo.AppId:{0} / storedId:{1}",
                        wasAppInfo.AppId, storeId));
                    Logger.Debug("IsHidden:" + wasAppInfo.IsHidden);
                    Logger.Debug("IsPremiumGame:" + wasAppInfo.IsPremiumGame);
                    Logger.Debug("Title:" + wasAppInfo.Title);
                    Logger.Debug("Type:" + wasAppInfo.Type);
                    Logger.Debug("FirstscreenIconDir:" + wasAppInfo.FirstscreenIconDir);
                    Logger.Debug("FirstscreenIconPath:" + wasAppInfo.FirstscreenIconPath);
                    Logger.Debug(
                        string.Format("AppsPreminumGame:{0}", wasAppInfo.IsPremiumGame));
                    Logger.Debug(string.Format("InstalledSourceType:{0}",
                        wasAppInfo.InstalledSourceType));
                    Logger.Debug(string.Format("IsHidden:{0}", wasAppInfo.IsHidden));
                    Logger.Debug("IsLocked:" + wasAppInfo.IsLocked);

                    if (wasAppInfo.IsHidden)
                    {
                        Logger.Debug("hidden app, Return!");
                        return false;
                    }

                    if (wasAppInfo.InstalledSourceType
                        == INSTALLED_SOURCE_TYPE_USB)
                    {
                        Logger.Debug("apps installed source type local from usb");
                    }

                    string packageName = "";
                    bool getPackageName = webAppCommon.GetPackageName2(
                        storeId, ref packageName);
                    Logger.Debug(string.Format("packageName:{0}", packageName));

                    // Duplication
                    if (getPackageName && CheckLauncherDuplicate(storeId) == true)
                    {
                        Logger.Debug("CheckDuplicate:true");
                        return false;
                    }

                    // Marked visible so RecentAddItem counts it toward the cap.
                    appsData = new AppsData();
                    appsData.packageName2 = packageName;
                    appsData.storeId = storeId;
                    appsData.title = wasAppInfo.Title;
                    appsData.normalIcon = WebApp.GetWasIcon(
                        wasAppInfo,
                        WebApp.EWasIconType.WasLauncherNormalSize);
                    appsData.focusedIcon = WebApp.GetWasIcon(
                        wasAppInfo,
                        WebApp.EWasIconType.WasLauncherFocusedSize);
                    appsData.acceleratorIcon = WebApp.GetWasIcon(
                        wasAppInfo,
                        WebApp.EWasIconType.WasAcceleratorNormalSize);
                    appsData.installedSourceType = wasAppInfo.InstalledSourceType;
                    appsData.visible = true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                // Clears any partly built data so callers never see it alongside a false result.
                appsData = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when the store ID equals any entry of the launcher list from AppsCommon.
        /// </summary>
        private bool CheckLauncherDuplicate(string storeId)
        {
            List<string> systemAppList = null;
            AppsCommon.LauncherAppListByStoreId(out systemAppList);

            foreach (string systemPg in systemAppList)
            {
                if (systemPg == storeId)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
