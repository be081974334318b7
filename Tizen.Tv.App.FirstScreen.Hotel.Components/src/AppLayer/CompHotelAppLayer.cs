/*
 * Restores the hotel home app layer after a clone restore, and wipes guest history when no guest
 * is checked in. Alloc first clears history and may copy a backed-up app layer cache into place,
 * then builds the component. When the CloneResult config reads "OTVRestore", the constructor loads
 * the cached component id list and prepares a timer. Run registers for BPI events, and
 * SYSTEM_INFO_READY restarts that timer. Each tick adds pending ids to home, keeps retrying while
 * a web app's package cannot be resolved yet, and finally clears CloneResult.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.ContextAware;
using Tizen.TV.System.Manager;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.Apps;
using Tizen.Tv.App.FirstScreen.Components.Internet;
using Tizen.Tv.App.FirstScreen.Components.Search;
using Tizen.Tv.App.FirstScreen.Components.Web;
using Tizen.Tv.App.FirstScreen.Hotel.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using HotelDEF = Tizen.Tv.App.FirstScreen.Hotel.Common.DEF;

namespace Tizen.Tv.App.FirstScreen.Hotel.Components.AppLayer
{
    sealed class CompHotelAppLayer : ComponentAppLayer, ITimer, OnBPIListener
    {
        private static readonly uint TIMER_DELAY = 1500;

        private CSTimer timer = null;

        /// <summary>
        /// Static, so every instance shares it. It is set when the constructor sees a clone restore
        /// and cleared once the restore list is drained, and it gates BPI registration in Run and
        /// OnExit.
        /// </summary>
        private static bool isFirstBootAfterRestore = false;

        private AppListManager alm = new AppListManager((IChangeApp)null);

        /// <summary>
        /// Component ids loaded from the app layer cache; the list stays empty if the cache file
        /// cannot be loaded.
        /// </summary>
        private List<string> restorelist = new List<string>();
        /// <summary>
        /// Index of the next restorelist entry to add, kept between timer ticks so entries already
        /// added are not added again. Example: with three ids where the second is a web app whose
        /// package is not found yet, the first tick adds index 0, leaves counter at 1 and retries,
        /// and the next tick resumes at index 1.
        /// </summary>
        private int counter = 0;
        /// <summary>
        /// Kept so that the same delegate subscribed in the constructor can be removed from
        /// Deviced.PowerResuming in OnExit.
        /// </summary>
        private EventHandler<WakeUpEventArgs> PowerResuming = null;

        public CompHotelAppLayer(Component parent, string instanceId) : base(parent, instanceId)
        {
            PowerResuming = new EventHandler<WakeUpEventArgs>(OnPowerResuming);
            Deviced.PowerResuming += PowerResuming;
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.CloneResult, out string rebootMessage);
            if(!string.IsNullOrWhiteSpace(rebootMessage) && rebootMessage.Equals("OTVRestore"))
            {
                isFirstBootAfterRestore = true;
                timer = BPI.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
                timer.SetHandler(this);
                // A failed load only logs; restorelist stays empty, so the first timer tick just
                // clears CloneResult and the restore flag.
                if (!HotelCloneManager.LoadAppLayerCache(HotelDEF.CLONE_DIRECTORY + HotelDEF.APP_LAYER_CACHE, ref restorelist))
                {
                    Logger.Debug("No AppLayerCache file");
                }
            }
        }

        ~CompHotelAppLayer()
        {
        }
        public new static Component Alloc(Component parent, string instanceId)
        {
            DeleteUserHistory();
            RestoreAppLayerCacheFile();
            return new CompHotelAppLayer(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            if(isFirstBootAfterRestore)
            {
                BPI.GetInstance().RegisterEvent(this);
            }
        }

        public override void OnExit()
        {
            if(isFirstBootAfterRestore)
            {   
                BPI.GetInstance().UnregisterEvent(this);
            }
            Deviced.PowerResuming -= PowerResuming;
            PowerResuming = null;
            base.OnExit();
        }

        private void OnPowerResuming(object sender, WakeUpEventArgs e)
        {
            Logger.Error(
                string.Format(
                         "CompHotelAppLayer OnPowerResuming  : wakeup reason : [{0}]",
                         e.Reason));
            // Power resume repeats the history wipe without the component being reallocated; the
            // check-in guard inside still applies.
            DeleteUserHistory();
        }
        /// <summary>
        /// Copies the backed-up app layer cache only when every guard passes, in this order:
        /// HotelDataReset is enabled, the clone backup file is present, AutoInitializeDone is not
        /// yet set, and no clone restore is in progress.
        /// </summary>
        private static void RestoreAppLayerCacheFile()
        {
            ConfigAdapter.GetInstance().GetConfigBool(ConfigAdapter.EBoolKey.HotelDataReset, out bool isAutoInitializeEnabled);
            if (!isAutoInitializeEnabled)
            {
                Logger.Info("AutoInitialize Disabled");
                return;
            }

            if(!CSFile.Exists(HotelDEF.CLONE_DIRECTORY + HotelDEF.APP_LAYER_CACHE))
            {
                Logger.Info("No Clone Backup file");
                return;
            }
            ConfigAdapter.GetInstance().GetConfigBool(ConfigAdapter.EBoolKey.AutoInitializeDone, out bool isAutoInitialized);
            if (isAutoInitialized)
            {
                Logger.Info("Already AutoInitializeDone");
                return;
            }

            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.CloneResult, out string rebootMessage);
            // A clone restore in progress is left to the constructor and timer path, which read
            // the same cache file.
            if (!string.IsNullOrWhiteSpace(rebootMessage) && rebootMessage.Equals("OTVRestore"))
            {
                Logger.Info("Clone Restoring");
                return;
            }

            if (!HotelCloneManager.RestoreCopyAppLayerCache(HotelDEF.CLONE_DIRECTORY))
            {
                Logger.Error("AutoInitialize failed");
                return;
            }
            // AutoInitializeDone is set only after a successful copy, so a failed copy is tried
            // again on a later allocation.
            ConfigAdapter.GetInstance().SetConfigBool(ConfigAdapter.EBoolKey.AutoInitializeDone, true);
        }

        public void OnBPIEvent(BPIEvent e)
        {
            if(e == BPIEvent.SYSTEM_INFO_READY && isFirstBootAfterRestore)
            {
                // Stopping before starting restarts the delay from this event, so the first
                // restore attempt comes TIMER_DELAY after system info is ready.
                timer.Stop(true);
                timer.Start();
            }
        }

        static private void DeleteUserHistory()
        {
            // Only a check-in status of 0 triggers the wipe; any other value returns right after
            // logging.
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.CheckInStatus, out int iCheckInStatus);
            Logger.Info($"iCheckInStatus  {iCheckInStatus}");
            if (iCheckInStatus != 0)
                return;

            Logger.Error("Delete user history");

            ContextAwareManager.ResetData();

            SearchManager.GetInstance().RemoveAllSearchData();

            Singleton<AppsRecentManager>.GetInstance().RecentClearAll();

            ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.CFG_S_APPS_RECENT_HISTORY, "");

            InternetRecentManager.Instance.RemoveAllData("");
        }

        public bool OnTimer()
        {
            // Returning true keeps the timer retrying; false ends the restore.
            return AppRestoreChecker();
        }

        private bool AppRestoreChecker()
        {
            // An empty list means there is nothing to restore. CloneResult is cleared so the
            // constructor skips the restore path on later runs, and the timer stops.
            if (restorelist.Count == 0)
            {
                ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.CloneResult, string.Empty);
                isFirstBootAfterRestore = false;
                return false;
            }

            for (int i = counter; i < restorelist.Count; i++)
            {
                string componentId = restorelist[i];
                string packageName = "";
                string realComponentId = "";
                Component.SeperateComponentID(componentId, out string cId, out realComponentId);
                // Ids that are not web apps are added directly. A web app id needs its package
                // name first, and an unresolved one ends this tick without advancing counter.
                if (cId != CompWebApp.CLASS_ID)
                {
                    ComponentAddToHome(componentId);
                    counter++;
                }
                else if (Singleton<WebAppCommon>.GetInstance().GetPackageName2(realComponentId, ref packageName))
                {
                    WebAppAddToHome(packageName, componentId);
                    counter++;
                }
                else
                {
                    //timer retry, because webapp isn't installed yet
                    return true;
                }
            }
            // This is reached only after every entry has been added, so the restore state is
            // cleared the same way as in the empty case.
            ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.CloneResult, string.Empty);
            isFirstBootAfterRestore = false;
            return false;
        }

        private void ComponentAddToHome(string componentId)
        {
            Logger.Error($" {componentId}");

            string packageName = "";
            string realComponentId = "";

            // This id is used as-is for both the package name and the real id, instead of being
            // split by SeperateComponentID.
            if (componentId == "org.tizen.browser")
            {
                realComponentId = packageName = componentId;
            }
            else
            {
                Component.SeperateComponentID(componentId, out string clsId, out realComponentId);
            }

            // The boolean result is not checked, so the preview entries below use packageName as
            // it stands after this call.
            Singleton<WebAppCommon>.GetInstance().GetPackageName2(realComponentId, ref packageName);

            string title = "";
            string focusedPath = "";
            string unfocusedPath = "";
            string preferedColor = "";

            WebApp.AddToHome(realComponentId, out title, out focusedPath, out unfocusedPath, out preferedColor);

            PreviewManager pm = new PreviewManager();
            // Preview entries here are keyed by package name, whereas WebAppAddToHome keys them by
            // the real component id.
            pm.Set(packageName, "focused_icon", focusedPath, true);
            pm.Set(packageName, "unfocused_icon", unfocusedPath, true);
            pm.Set(packageName, "stored_id", realComponentId, true);
            pm.Set(packageName, "title", title, true);
            pm.Save();

            // The id is added to the app list only if it is not already there, so it is never
            // added twice.
            if (alm.CheckComponent(componentId))
                Logger.Info("already have it");
            else
                alm.AddComponent(componentId, false);
        }

        private void WebAppAddToHome(string packageName, string componentId)
        {
            string realComponentId = "";

            Logger.Error($" {componentId}");

            Component.SeperateComponentID(componentId, out string clsId, out realComponentId);

            // Any exception in the add-to-home sequence is logged and swallowed, so one bad entry
            // does not end the timer callback; counter still advances in the caller.
            try
            {
            string title = "";
            string focusedPath = "";
            string unfocusedPath = "";
            string preferedColor = "";
            WebApp.AddToHome(realComponentId, out title, out focusedPath, out unfocusedPath, out preferedColor);

            PreviewManager pm = new PreviewManager();
            pm.Set(realComponentId, "focused_icon", focusedPath, true);
            pm.Set(realComponentId, "unfocused_icon", unfocusedPath, true);
            pm.Set(realComponentId, "stored_id", realComponentId, true);
            pm.Set(realComponentId, "title", title, true);
            pm.Save();

             if (alm.CheckComponent(componentId))
            {
                Logger.Info("already have it");
                return;
            }
            bool bSuccess = alm.AddComponent(componentId, false);

            // After adding, the app's own entry is looked up first in recent data and then in
            // recommended data. A recent hit is removed from recent, a recommended hit triggers a
            // recommend-data update, and no hit ends the method here.
            EAppsLayerType eLayerType = EAppsLayerType.Recommend;
            AppsData data = Singleton<AppsRecentManager>.GetInstance().AppsDataById(realComponentId);
            if (data != null)
            {
                eLayerType = EAppsLayerType.Recent;
            }
            else
            {
                data = Singleton<AppsRecommendManager>.GetInstance().AppsDataById(realComponentId);
            }


            if (data == null)
                return;

            if (eLayerType == EAppsLayerType.Recent)
            {
                Singleton<AppsRecentManager>.GetInstance().RecentRemoveItemByStoreId(realComponentId);

            }
            else if (eLayerType == EAppsLayerType.Recommend)
            {
                Singleton<AppsRecommendManager>.GetInstance().NotifiyUpdate(EAppsType.RecommendDataUpdate);
            }

            } 
            catch(Exception e)
            {
                Logger.Exception(e);
            }           
        }
    }
}
