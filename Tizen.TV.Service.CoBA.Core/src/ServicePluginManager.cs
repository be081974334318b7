/*
 * Loads service plugins for the web apps in the launcher configuration, keeps them by store ID,
 * and loads more as that list grows or as blacklisted plugin packages are updated. The constructor
 * subscribes to launcher-list changes and package install and update progress, creates a check
 * timer, and starts a background thread that does the first load. A counter file records starts
 * that have not reached the timer; from three onward the thread switches to emergency mode and
 * loads plugins one at a time, each kept on the blacklist for a waiting period. If the process
 * ends during that wait, the plugin is never taken off the blacklist.
 */
#define ENABLE_LOG

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tizen.Applications;
using Newtonsoft.Json.Linq;
using System.Diagnostics;
using System.IO;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using ITimer = Tizen.TV.Service.CoBA.BPI.Library.ITimer;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public class ServicePluginManager : Singleton<ServicePluginManager>, IConfigStrListener, ITimer
    {
        /// <summary>
        /// Holds the start counter. It is deleted by ClearServiceLoadCount when the timer fires or
        /// when emergency loading ends.
        /// </summary>
        private static readonly String FN_SERVICE_LOAD_COUNT = "/tmp/csfs_service_load";
        /// <summary>
        /// Passed to GetTimer and also used as the Thread.Sleep length in milliseconds, where
        /// 180000 ms is three minutes.
        /// </summary>
        private static readonly uint TIMER_SERVICE_LOAD_CHECK = 180000;
        /// <summary>
        /// Store ID to loaded helper. It is written under a lock because the init thread, config
        /// callbacks and package events can all call AddServicePlugin.
        /// </summary>
        private Dictionary<string, ServicePluginHelper> pluginDic = new Dictionary<string, ServicePluginHelper>();
        /// <summary>
        /// Stays null until InitializeThread has parsed the list, and OnChange treats null as
        /// "startup not finished".
        /// </summary>
        private List<string> appsInLauncher = null;
        /// <summary>
        /// Set by CheckServiceLoadCount before any plugin loads. It is cleared only after emergency
        /// loading completes.
        /// </summary>
        private bool EmergencyMode = false;
        private CSTimer timer = null;
        private EventHandler<Tizen.Applications.PackageManagerEventArgs> packageEventHandler = null;
        /// <summary>
        /// Registers for events first, then starts the load on a separate thread so construction
        /// does not wait for plugin loading.
        /// </summary>
        private ServicePluginManager()
        {
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.LauncherList, this);

            timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_SERVICE_LOAD_CHECK);
            timer.SetHandler(this);

            // Kept in a field so the finalizer can remove the same delegate instance it added.
            packageEventHandler = new EventHandler<Tizen.Applications.PackageManagerEventArgs>(PackageUpdateEvent);
            PackageManager.UpdateProgressChanged += packageEventHandler;
            PackageManager.InstallProgressChanged += packageEventHandler;

            Thread t = new Thread(new ParameterizedThreadStart((unused) => InitializeThread()));
            t.Start();
        }

        /// <summary>
        /// Unsubscribes the same listener and delegate that the constructor registered.
        /// </summary>
        ~ServicePluginManager()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.LauncherList, this);

            PackageManager.UpdateProgressChanged -= packageEventHandler;
            PackageManager.InstallProgressChanged -= packageEventHandler;
            packageEventHandler = null;
        }

        /// <summary>
        /// Must run CheckServiceLoadCount first, because it decides EmergencyMode before any plugin
        /// is loaded.
        /// </summary>
        private void InitializeThread()
        {
            using (new CheckTime("ServicePluginManager InitializeThread"))
            {
                CheckServiceLoadCount();

                String launcherList;
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.LauncherList, out launcherList);

                FSLogger.Debug("launcherList : " + launcherList);
                appsInLauncher = AppListFromLauncherList(launcherList);
                FSLogger.Error(String.Format("appsInLauncher Count : {0}", appsInLauncher.Count));

                if (EmergencyMode == false)
                {
                    foreach (string storeId in appsInLauncher)
                    {
                        AddServicePlugin(storeId);
                    }

                    // The timer is started only in normal mode; if it expires, OnTimer resets the
                    // counter so the next start counts from zero.
                    timer.Start();
                }
                else // EmergencyMode == true
                {
                    FSLogger.Error("Loading Service Plugins in Emergency Mode !!!");
                    foreach (string storeId in appsInLauncher)
                    {
                        AddServicePlugin(storeId, true);
                    }

                    // Emergency mode ends by resetting the counter, leaving emergency mode, and
                    // then applying any list changes that OnChange ignored meanwhile.
                    ClearServiceLoadCount();
                    EmergencyMode = false;
                    UpdateServicePlugins();
                    FSLogger.Error("Emergency Mode Finished !!!");
                }

                // Runs last so the blacklist reflects any entries added or removed during the load
                // above.
                CheckBlacklistPlugins();
            }
        }

        /// <summary>
        /// Launcher-list callback. It does nothing until InitializeThread has set appsInLauncher,
        /// and nothing during emergency loading.
        /// </summary>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            try
            {
                if (EmergencyMode == true)
                {
                    FSLogger.Error("Ignore in Emergency Mode");
                    return;
                }

                using (new CheckTime(String.Format("OnChange {0}", key)))
                {
                    if (appsInLauncher == null)
                    { //InitializeThread not finished
                        FSLogger.Error("appsInLauncher is null");
                        return;
                    }

                    UpdateServicePlugins();
                }
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }



        /// <summary>
        /// Acts only on TPK packages at progress 100, mapping the package ID to a store ID before
        /// retrying a blacklisted plugin.
        /// </summary>
        private void PackageUpdateEvent(object sender, PackageManagerEventArgs e)
        {
            if (e.PackageType != PackageType.Tpk)
            {
                FSLogger.Debug(String.Format("Non-TPK package : [{0}|{1}|{2}]", e.PackageType, e.PackageId, e.Progress));
                return;
            }

            if (e.Progress == 100)
            {
                FSLogger.Error(e.PackageId + " install completed");

                DownloadableApp app = FSWebApp.GetAppInfoByStoreIdOrAppId(e.PackageId);
                if (app != null)
                {
                    string storeId = app.StoreId;
                    FSLogger.Debug("Store ID of " + e.PackageId + " is " + app.StoreId);

                    if (Singleton<ServicePluginBlacklist>.GetInstance().InBlacklist(storeId))
                    {
                        if (LoadUpdatedServicePlugin(storeId))
                        {
                            Singleton<ServicePluginBlacklist>.GetInstance().RemoveBlacklist(storeId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retries each blacklisted store ID at startup, so a plugin updated while the service was
        /// down can load again.
        /// </summary>
        private void CheckBlacklistPlugins()
        {
            FSLogger.Error("CheckBlacklistPlugins");
            List<string> blackList = Singleton<ServicePluginBlacklist>.GetInstance().BlackList();
            foreach (string storeId in blackList)
            {
                if (LoadUpdatedServicePlugin(storeId))
                {
                    Singleton<ServicePluginBlacklist>.GetInstance().RemoveBlacklist(storeId);
                }
            }
        }

        /// <summary>
        /// Returns true only when the plugin file's current time is newer than the time stored with
        /// its blacklist entry. For example, 200 against 100 removes the entry and loads the
        /// plugin, while 100 against 100 returns false and the entry stays.
        /// </summary>
        private bool LoadUpdatedServicePlugin(string storeId)
        {
            FSLogger.Error(storeId ?? "");
            long fileTime;
            if (ServicePluginHelper.GetPluginFileTime(storeId, out fileTime))
            {
                long blackListFileTime = Singleton<ServicePluginBlacklist>.GetInstance().PluginFileTime(storeId);

                if (fileTime > blackListFileTime)
                {
                    FSLogger.Error(storeId + " plugin updated");
                    // The entry must be removed before AddServicePlugin runs, since that method
                    // refuses blacklisted IDs.
                    Singleton<ServicePluginBlacklist>.GetInstance().RemoveBlacklist(storeId);
                    AddServicePlugin(storeId);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the list again and loads only the IDs that are new. For example, old [a, b] and
        /// new [b, c] gives [c], and plugins for IDs that were dropped stay in pluginDic.
        /// </summary>
        private void UpdateServicePlugins()
        {
            try
            {
                FSLogger.Debug("UpdateServicePlugins");

                String launcherList;
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.LauncherList, out launcherList);

                List<string> appList = AppListFromLauncherList(launcherList);
                List<string> addedAppList = appList.Except(appsInLauncher).ToList();

                foreach (string storeId in addedAppList)
                {
                    FSLogger.Error(storeId + " added");
                    AddServicePlugin(storeId);
                }

                // The stored list is replaced even if some additions failed, so those IDs are not
                // retried on the next change.
                appsInLauncher = appList;
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Creates the helper for the ID and loads it only when the app has a service plugin, the
        /// ID is not blacklisted and no plugin is loaded for it yet.
        /// </summary>
        private void AddServicePlugin(string storeId, bool emergencyMode = false)
        {
            try
            {
                FSLogger.Error("AddServicePlugin " + storeId);

                ServicePluginHelper plugIn = new ServicePluginHelper(storeId);
                if (plugIn.HasServicePlugin)
                {
                    if (Singleton<ServicePluginBlacklist>.GetInstance().InBlacklist(storeId))
                    {
                        FSLogger.Error(storeId + " in black list");
                        return;
                    }

                    lock (pluginDic)
                    {
                        // A duplicate ID is logged and skipped, so a plugin is never loaded twice.
                        if (!(pluginDic.ContainsKey(storeId)))
                        {
                            plugIn.Load();
                            pluginDic.Add(storeId, plugIn);
                        }
                        else
                        {
                            FSLogger.Error("service plugin for " + storeId + " is already loaded");
                        }
                    }

                    // In emergency mode the plugin is blacklisted with its file time, then the
                    // thread waits the full period before removing it. With N plugins, startup
                    // therefore takes about N times three minutes.
                    if (emergencyMode == true)
                    {
                        Singleton<ServicePluginBlacklist>.GetInstance().AddBlacklist(storeId, plugIn.PluginFileTime.ToFileTime());

                        Thread.Sleep((int)TIMER_SERVICE_LOAD_CHECK);

                        Singleton<ServicePluginBlacklist>.GetInstance().RemoveBlacklist(storeId);
                    }
                }
                else
                {
                    plugIn = null;
                }
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Expects JSON of the form {"app_layer":{"list":[{"id":…,"component_id":…}]}} and keeps
        /// only the IDs whose component_id starts with "d/webapp@".
        /// </summary>
        private List<string> AppListFromLauncherList(String launcherList)
        {
            List<string> storeIds = new List<string>();
            FSLogger.Debug("launcherList:" + launcherList);
            try
            {
                // A null or malformed string, a missing "app_layer", or a non-array "list" throws
                // here or on the next line. The catch then returns whatever IDs were collected
                // before the failure, often an empty list.
                JObject root = JObject.Parse(launcherList);
                if (root == null)
                {
                    FSLogger.Error("Failed to parse launcherList (null returned)");
                    return storeIds;
                }

                JArray launcherApps = (JArray)root["app_layer"]["list"];
                if (launcherApps == null)
                {
                    FSLogger.Error("app_layer - list is null");
                    return storeIds;
                }

                foreach (JToken appItem in launcherApps)
                {
                    string storeId = appItem["id"]?.ToString();
                    string compId = appItem["component_id"]?.ToString();
                    FSLogger.Debug("Store ID :[" + storeId + "] / Component ID : [" + compId + "]");

                    if (compId == null || compId.StartsWith("d/webapp@") == false)
                    {
                        FSLogger.Debug("Not WebApp:[" + storeId + "]");
                        continue;
                    }

                    storeIds.Add(storeId);
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex.ToString());
            }

            return storeIds;
        }

        /// <summary>
        /// Reaching this means the service survived the check period, so the counter is cleared and
        /// the timer is released and set to null.
        /// </summary>
        public bool OnTimer()
        {
            FSLogger.Debug("Service Load Check Timer expired !!!");
            ClearServiceLoadCount();
            timer.Stop(true);
            timer.Delete();
            timer = null;

            return false;
        }

        /// <summary>
        /// Reads the counter, where a missing file, an empty line or a read error counts as 0.
        /// Below 3 it writes count+1; for example, reading 2 writes 3. On the next start, reading 3
        /// sets EmergencyMode and leaves the file unchanged.
        /// </summary>
        private void CheckServiceLoadCount()
        {
            int loadCount = 0;

            FileInfo loadCountFile = new FileInfo(FN_SERVICE_LOAD_COUNT);

            if (loadCountFile.Exists)
            {
                try
                {
                    using (FileStream loadCountFs = loadCountFile.Open(FileMode.Open))
                    using (StreamReader sr = new StreamReader(loadCountFs))
                    {
                        loadCount = Convert.ToInt32(sr.ReadLine());
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error("ERROR:" + e.Message);
                }
            }

            FSLogger.Debug(String.Format("Service Load Count : {0}", loadCount));

            if (loadCount < 3)
            {
                try
                {
                    using (FileStream fileStream = loadCountFile.Open(FileMode.Create))
                    using (StreamWriter writer = new StreamWriter(fileStream))
                    {
                        // The pre-increment means the stored value is the new count.
                        // FileMode.Create replaces the old contents.
                        writer.Write(++loadCount);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error("ERROR:" + e.Message);
                }
            }
            else
            {
                EmergencyMode = true;
            }
        }

        /// <summary>
        /// Deleting the file rather than writing 0 has the same effect, since CheckServiceLoadCount
        /// treats a missing file as 0.
        /// </summary>
        private void ClearServiceLoadCount()
        {
            try
            {
                FSLogger.Debug("");
                FileInfo upgradeFileInfo = new FileInfo(FN_SERVICE_LOAD_COUNT);

                if (upgradeFileInfo.Exists)
                {
                    upgradeFileInfo.Delete();
                }
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }
    }
}
