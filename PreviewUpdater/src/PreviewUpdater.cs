/*
 * Service application that keeps one UpdatePreviewHandler per package and schedules handlers that
 * have an update preview on a shared Timer. At startup it may exit on low-memory hardware, then
 * writes a start flag, loads the blacklist and creates the Timer. It then subscribes to
 * launcher-list changes and builds handlers for two groups: installed apps marked for forced
 * loading and web apps in the launcher list. Each later launcher-list change is compared with the
 * previous package list, and handlers are added or removed by package id. The handlers dictionary
 * and the two package lists are the state shared between startup and change notifications.
 */
using System;
using System.Collections.Generic;
using System.Runtime;

using System.IO;
using Newtonsoft.Json.Linq;

using Tizen.Applications;
using Tizen.TV.DownloadableApplications;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using System.Threading.Tasks;
using System.Linq;
using Tizen.TV.System;
using Tizen.TV.System.Config;


namespace PreviewUpdater
{
    /// <summary>
    /// Metadata keys and a class name used by the updater. AppListToLoadForce selects installed
    /// apps whose force key has the value "true".
    /// </summary>
    public class Def
    {
        public static readonly string PREVIEW_UPDATER_INTERVAL_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/preview-updater-interval";
        public static readonly string PREVIEW_UPDATER_SUPPORT_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/preview-updater-support";
        public static readonly string PREVIEW_UPDATER_FORCE_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/preview-updater-force";
        public static readonly string UPDATE_PREVIEW_CLASS_NAME = "UpdatePreview";
    }

    /// <summary>
    /// Implements IConfigStrListener so ConfigAdapter can call OnChange with the new launcher list
    /// after OnCreate registers it.
    /// </summary>
    public class Program : ServiceApplication, IConfigStrListener
    {
        private const string PACKAGENAME = "com.quavilor.tv.preview-updater";
        private const string NORMALSTARTFLAG = "/tmp/preview-updater-normal";

        private Timer timer = null;
        /// <summary>
        /// Every package passed to m_AddHandler gets an entry, even when it has no update preview.
        /// This stops later calls from creating a second handler for it.
        /// </summary>
        private Dictionary<String, UpdatePreviewHandler> handlers = new Dictionary<string, UpdatePreviewHandler>();

        /// <summary>
        /// The package ids from the last launcher list parsed; each change is compared against this
        /// list.
        /// </summary>
        private List<String> appsInLauncher;
        /// <summary>
        /// Package ids loaded because of the force metadata. m_UpdateHandlers excludes them from
        /// removal.
        /// </summary>
        private List<String> appsForceLoad;

        /// <summary>
        /// Blocks the calling thread on the asynchronous installed-app query by waiting on
        /// Task.Run(...).Result. If one package holds several matching apps, its id appears more
        /// than once, but m_AddHandler ignores repeats.
        /// </summary>
        private List<String> AppListToLoadForce()
        {
            using (CheckTime sw = new CheckTime("AppListToLoadForce"))
            {
                List<String> ret = new List<string>();


                ApplicationInfoMetadataFilter filter = new ApplicationInfoMetadataFilter();
                filter.Filter.Add(Def.PREVIEW_UPDATER_FORCE_METADATA_KEY, "true");
                var appInfoList = Task.Run(() => ApplicationManager.GetInstalledApplicationsAsync(filter)).Result;

                foreach (ApplicationInfo appInfo 
                    in appInfoList)
                {
                    Logger.Debug("Force load app pkgid : " + appInfo.PackageId);
                    ret.Add(appInfo.PackageId);
                }

                return ret;
            }
        }

        /// <summary>
        /// Reads the JSON path app_layer.list, keeps entries whose component_id starts with
        /// "d/webapp@", and maps each store id through AppDB to an app id and then to a package id.
        /// A failed lookup is logged and only that entry is skipped. If app_layer is absent, the
        /// list is not an array, or the text does not parse, the outer catch logs the error and
        /// returns the ids collected so far, which is an empty list for a parse failure.
        /// </summary>
        private List<String> AppListFromLauncherList(string launcherList)
        {
            List<String> ret = new List<String>();
            Logger.Debug("launcherList:" + launcherList);

            try
            {
                JObject jo = JObject.Parse(launcherList);
                if (jo == null)
                {
                    Logger.Error("Failed to parse launcherList (null returned)");
                    return ret;
                }

                JArray apps = (JArray)jo["app_layer"]["list"];
                if (apps == null)
                {
                    Logger.Error("app_layer - list is null");
                    return ret;
                }

                AppDB dd = new AppDB();


                foreach (JToken child in apps)
                {
                    // The null-conditional operators turn a missing field into null instead of
                    // throwing, so the check below can skip the entry.
                    string sid = child["id"]?.ToString();
                    string componentid = child["component_id"]?.ToString();

                    Logger.Debug("Store ID :[" + sid + "] / Component ID : [" + componentid + "]");


                    if (componentid == null || !componentid.StartsWith("d/webapp@"))
                    {
                        Logger.Debug("Not WebApp:[" + sid + "]");
                        continue;
                    }
                    else
                    {
                        try
                        {
                            string appid = dd.GetAppId(sid);
                            string pkgid = PackageManager.GetPackageIdByApplicationId(appid);

                            ret.Add(pkgid);
                        }
                        catch (DownLoadableAppException err)
                        {
                            Logger.Error(err.ToString());
                        }
                        catch (Exception err)
                        {
                            Logger.Error(err.ToString());
                        }
                    }
                }
            }

            catch (Exception err)
            {
                Logger.Error(err.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Adding the same package twice does nothing, and this guard also keeps Timer.AddTimer
        /// from throwing on a duplicate key. Only handlers that have an update preview are loaded.
        /// Only those with a positive interval are scheduled. The interval is multiplied by
        /// 1,000,000 to match the Timer's microsecond clock, so 30 becomes 30,000,000. The timer
        /// field must already exist, which is why OnCreate creates it before m_InitHandlers.
        /// </summary>
        private void m_AddHandler(string pkgId)
        {
            using (CheckTime sw = new CheckTime("m_AddHandler " + pkgId))
            {
                if (handlers.ContainsKey(pkgId))
                {
                    Logger.Debug(pkgId + " already have handler");
                    return;
                }

                UpdatePreviewHandler handler = new UpdatePreviewHandler(pkgId);
                handlers.Add(pkgId, handler);
                if (handler.HasUpatePreview)
                {
                    handler.Load();
                    if (handler.UpdateInterval > 0)
                    {
                        Logger.Debug(string.Format("UpdateInterval : {0}", handler.UpdateInterval));
                        timer.AddTimer(pkgId, handler.UpdateInterval * 1000L * 1000L, handler);
                    }

                }
            }
        }

        /// <summary>
        /// Reverses m_AddHandler. It unloads the handler and removes its timer only when the
        /// handler has an update preview; RemoveTimer accepts a key that was never added. It then
        /// drops and disposes the handler. GC.GetTotalMemory(true) forces a full collection so the
        /// memory held by the unloaded handler is reclaimed right away.
        /// </summary>
        private void m_RemoveHandler(string pkgId)
        {
            using (CheckTime sw = new CheckTime("m_RemoveHandler " + pkgId))
            {
                if (!handlers.ContainsKey(pkgId))
                {
                    Logger.Debug("handler not exist for " + pkgId);
                    return;
                }

                UpdatePreviewHandler handler = handlers[pkgId];
                if (handler.HasUpatePreview)
                {
                    handler.Unload();
                    timer.RemoveTimer(pkgId);
                }
                handlers.Remove(pkgId);
                handler.Dispose();
                handler = null;

                Logger.Debug("GC.GetTotalMemory(true)");
                GC.GetTotalMemory(true);

            }
        }

        /// <summary>
        /// Force-loaded apps are added first and launcher apps second. A package in both groups
        /// gets a single handler because m_AddHandler skips known ids. Both lists are stored as the
        /// baseline for later updates.
        /// </summary>
        private void m_InitHandlers()
        {
            using (CheckTime sw = new CheckTime("m_InitHandlers"))
            {
                appsForceLoad = AppListToLoadForce();
                foreach (var app in appsForceLoad)
                {
                    Logger.Debug("Force Package ID: " + app);
                    m_AddHandler(app);
                }


                ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.LauncherList, out string launcherList);

                Logger.Debug("launcherList : " + launcherList);

                appsInLauncher = AppListFromLauncherList(launcherList);

                Logger.Debug(string.Format("appsInLauncher Count : {0}",appsInLauncher.Count));

                foreach (var app in appsInLauncher)
                {
                    Logger.Debug("Launcher Package ID: " + app);
                    m_AddHandler(app);
                }

            }
        }

        /// <summary>
        /// Adds apps new to the launcher, then removes apps that left it. Except is set-based, so
        /// duplicates in either list collapse. Force-loaded apps are never removed. An unparsable
        /// list yields an empty result, which removes every other launcher handler.
        /// </summary>
        private void m_UpdateHandlers(string launcherList)
        {
            using (CheckTime sw = new CheckTime("m_UpdateHandlers"))
            {
                List<String> changed = AppListFromLauncherList(launcherList);

                // A new launcher app that already has a force-loaded handler is passed on, but
                // m_AddHandler skips it.
                List<String> newApps = changed.Except(appsInLauncher).ToList();

                foreach (var newApp in newApps)
                {
                    Logger.Debug(newApp + " added");
                    m_AddHandler(newApp);
                }

                // Example: old list [A,B,C], new list [B,D], force list [C]. D is added, and only
                // A is removed, because C is force-loaded.
                List<String> removed = appsInLauncher.Except(changed).Except(appsForceLoad).ToList();
                foreach (var removedApp in removed)
                {
                    Logger.Debug(removedApp + " removed");
                    m_RemoveHandler(removedApp);
                }

                appsInLauncher = changed;
            }
        }
        /// <summary>
        /// The order of steps matters. The memory check can end startup before any state is set up.
        /// The blacklist is initialized and the timer created before m_InitHandlers, because
        /// m_AddHandler schedules work on the timer.
        /// </summary>
        protected override void OnCreate()
        {
            Logger.Debug("OnCreate");

            { 
                // If this path exists as a regular file, the memory check is skipped;
                // FileInfo.Exists is false for a directory.
                FileInfo fi = new FileInfo(@"/home/owner/share/preview-updater");
                if (!fi.Exists)
                {
                    ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.DdrMemorySize, out int val);
                    SystemInfoDdrE ddrSize = (SystemInfoDdrE)val;
                    Logger.Debug(string.Format("DDR Memory Size : {0}", ddrSize));
                    // Compares enum values by order. Any size ranked below Size2_5Gb makes the
                    // service exit, and the return skips the rest of setup.
                    if (ddrSize < SystemInfoDdrE.Size2_5Gb)
                    {
                        Logger.Debug("preview-updater not running on this model (DDR is less than 2.5G)");
                        Exit();
                        return;
                    }
                }
            }

            // Written only after the memory check passes, replacing any earlier content.
            File.WriteAllText(NORMALSTARTFLAG, "1");

            BlacklistManager.Instance.Initialize();

            timer = new Timer();

            ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.LauncherList, this);
            m_InitHandlers();

            base.OnCreate();
        }

        /// <summary>
        /// The key is not checked because the only registration made is for LauncherList.
        /// </summary>
        public void OnChange(ConfigAdapter.EStrKey key, string changedValue)
        {
            Logger.Debug("OnChange");
            m_UpdateHandlers(changedValue);

        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            Logger.Debug("OnAppControlReceived");

            base.OnAppControlReceived(e);
        }

        protected override void OnTerminate()
        {
            Logger.Debug("OnTerminate");

            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.LauncherList, this);
            base.OnTerminate();
        }

        protected override void OnLowMemory(LowMemoryEventArgs e)
        {
            base.OnLowMemory(e);
        }

        protected override void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            base.OnLocaleChanged(e);
        }

        /// <summary>
        /// A failure in LazyThread or Debug setup is logged and does not stop startup. Logging is
        /// configured before DB initialization, and output goes to a log file only when the filelog
        /// marker file exists. Run blocks until the service ends, then the program is disposed. An
        /// exception from Run is logged with its message only.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                LazyThread.Initialize();
                Debug.ForDevelop();
            }
            catch (Exception err)
            {
                Logger.Exception(err);
            }

            EventManager.Initialize();

            Logger.SetPackageName(PACKAGENAME);
            Logger.SetLogTag("PreviewUpdater");
            DB.Initialize(PACKAGENAME);

            FileInfo fi = new FileInfo(@"/home/owner/share/filelog");
            Logger.Debug("PATH:" + fi.DirectoryName);

            if (fi.Exists)
                Logger.SetLogFile("/run/user/5001/PreviewUpdater.log");

            Logger.Debug("");

            try
            {
                Program program = new Program();
                program.Run(args);
                program.Dispose();
                Debug.Finish();

            }
            catch (Exception err)
            {
                Logger.Error("Fail to Run : " + err.Message);
            }
        }
    }
}
