/*
 * Runs the home-screen service's lifecycle. OnCreate builds the app list, power, download and
 * image managers, the BPI factory and the context-aware service once, then starts BPI and a timer
 * whose callback queues an image clean-up job. OnAppControlReceived turns the request's key/value
 * pairs into flags, acts on them, and stores the raw request and caller in Vdb. Country-setting
 * changes and locale changes both refresh the app list through alm. OnTerminate tears these parts
 * down and relies on OnCreate having built them.
 */
namespace Tizen.TV.Service.CoBA.Core
{
    using global::System;
    using Tizen.Applications;
    using Tizen.TV.ContextAware;
    using Tizen.TV.Service.CoBA.BPI;
    using Tizen.TV.Service.CoBA.Common;
    using Tizen.TV.Service.CoBA.Core.Manager;
    using Tizen.TV.Service.CoBA.Core.Util;
    using Message = Util.Message;

    internal class CoBAMain : BPIMain, BPI.Library.ITimer, IConfigIntListener
    {
        /// <summary>
        /// Set once by the constructor and handed to AppListManager in OnCreate before the apps are
        /// loaded.
        /// </summary>
        private readonly string initialFocusID = null;
        public string Title { get => "CoreMain"; }

        public CoBAMain(string initialFocusID)
        {
            this.initialFocusID = initialFocusID;
        }

        /// <summary>
        /// Posted through FSEventManager at the start of OnCreate. It also increments cntOnResume,
        /// so once it has run, OnResume treats every call as a repeat and restores focus. It marks
        /// Vdb as idle.
        /// </summary>
        private void CheckPerformance(FSEventManager.Object obj)
        {
            cntOnResume++;
            FSLogger.CheckTime();
            Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.Idle, 1);
        }
        public void OnCreate()
        {
            FSLogger.Debug();
            using (new CheckTime())
            {
                FSLogger.Debug("A");
                // flagStart is set by StartBPI and again at the end of this method, so a second
                // OnCreate returns here without rebuilding anything.
                if (flagStart)
                {
                    FSLogger.Debug("A");
                    return;
                }
                // If a step here throws, the remaining steps in this block are skipped and the
                // exception is only logged. The block below still runs, so BPI can start with some
                // managers left null.
                try
                {
                    string resPackagePath = Singleton<ResourceManager>.GetInstance().Path();
                    FSLogger.CheckTime($"------------------ OnCreate Start --------------------- BEGIN : resource package: {resPackagePath}");

                    FSEventManager.Send(CheckPerformance, new FSEventManager.Object(0));

                    RegisterConfigChange();

                    // As FirstScreen's main: the live sources (the live TV tile once the TV has channels) join the row on each reset.
                    SourceAppManager.GetInstance();
                    alm = new AppListManager();
                    // The focus ID must be set before LoadApp further down, which loads the list
                    // it applies to.
                    alm.SetInitialFocusID(this.initialFocusID);
                    powerManager = new PowerManager();

                    // The resource root has to be set before Create so the factory finds its
                    // resources.
                    BPIFactory.GetInstance().SetResourceRootDir(resPackagePath);
                    BPIFactory.GetInstance().Create();

                    using (new CheckTime("ContextAwareManager.InitService"))
                    {
                        var ret = ContextAwareManager.InitService();
                        FSLogger.Debug($"ContextAwareManager.InitService {ret}");
                    }

                    downloadManager = new DownloadManager();
                    imageManagerBPI = new BPIImageManager();
                    imageManagerBPI.Create();

                    using (new CheckTime("OnCreate:LoadApp"))
                    {
                        alm.LoadApp();
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                // Runs even when the first block failed, so BPI and the loaders start whatever the
                // outcome of the setup above.
                try
                {
                    FSLogger.Debug("OnCreate End");
                    StartBPI();
                    FSLogger.Debug("OnCreate Done");

                    Singleton<VoiceManager>.GetInstance();
                    // The loaders of the packages that carry a widget, a view extension or a service plug-in.
                    Singleton<WidgetLoader>.GetInstance();
                    Singleton<Extension.ExtensionManager>.GetInstance();
                    Singleton<ServicePluginManager>.GetInstance();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                flagStart = true;
                // The timer gets TIMER_UPDATE and this object as its handler, so OnTimer is called
                // when it fires.
                timerCheckImage = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_UPDATE);
                timerCheckImage.SetHandler(this);
                timerCheckImage.Start();
            }
        }

        public void OnAppControlReceived(AppControlEventArgs e)
        {
            FSLogger.Debug($"OnAppControlReceive: {e.CallerAppId},{e}");

            // The loop only records flags and values. They are acted on after it, so the order of
            // keys in the request does not matter.
            bool NeedIconUpdate = false;
            bool NeedAddFavAppList = false;
            bool NeedNetworkDisable = false;
            string TargetAppId = "";
            string PerfmonPath = "";
            int PerfmonLineNum = 0;

            // A request from the voice client initializes the BixbyManager before anything else is
            // parsed.
            if (e.receivedApp.CallerApplicationId == "org.tizen.voice-client")
            {
                Singleton<Core.Manager.BixbyManager>.GetInstance().Initialize();
            }

            if (e.control != null)
            {
                foreach (var pair in e.control)
                {
                    FSLogger.Debug("OnShow   " + pair.Key + " = " + pair.Value);
                    if (pair.Key == "entry_point")
                    {
                        // Both cold_booting and booting are logged as "booting". Unknown entry
                        // points are ignored.
                        switch (pair.Value)
                        {
                            case "smarthub_key":
                                Singleton<KPILogger>.GetInstance().SetInReference("smarthub_key");
                                break;
                            case "source_key":
                                Singleton<KPILogger>.GetInstance().SetInReference("source_key");
                                break;
                            case "cold_booting":
                            case "booting":
                                Singleton<KPILogger>.GetInstance().SetInReference("booting");
                                break;
                        }
                    }
                    else if (pair.Key == "icon_updated" && pair.Value == "1")
                    {
                        NeedIconUpdate = true;
                    }
                    else if (pair.Key.Contains("appId"))
                    {
                        TargetAppId = pair.Value;
                        NeedAddFavAppList = true;
                    }
                    else if (pair.Key == "tnc_show" && pair.Value == "1")
                    {
                        NeedNetworkDisable = true;
                    }
                    else if (pair.Key == "PERFMON_PATH")
                    {
                        PerfmonPath = pair.Value;
                    }
                    else if (pair.Key == "PERFMON_LINE_NUM")
                    {
                        // int.Parse throws on a non-numeric value, and this method does not catch
                        // it.
                        PerfmonLineNum = int.Parse(pair.Value);
                    }
                }

                if (NeedAddFavAppList == true)
                {
                    Singleton<WebAppCommon>.GetInstance().AddToHomeByStoreId(TargetAppId);
                }
                if (NeedIconUpdate == true)
                {
                    FSEventManager.Send(OnWASIconUpdated, new FSEventManager.Object(null));
                }

                // The network popup is tried first. If it shows, the method returns before the
                // disclaimer check, and neither the control data nor the caller ID is stored.
                if (NeedNetworkDisable == true)
                {
                    if (Message.Show(Message.Type.NetworkDisable, e.CallerAppId, true))
                    {
                        FSLogger.Debug("NetworkDisable return");
                        return;
                    }

                    if (Message.Show(Message.Type.DisclaimerWarning, e.CallerAppId, true))
                    {
                        FSLogger.Debug("DisclaimerWarning return");
                        return;
                    }
                }

                // A log is saved only when the path is non-empty and the line count is positive.
                // For example, "0" or an absent line number skips this. The early return leaves
                // AppControlData and CallerAppId unchanged.
                if (!string.IsNullOrEmpty(PerfmonPath) && PerfmonLineNum > 0)
                {
                    FSLogger.Debug($"Save Perfmon Log : {PerfmonPath}, Line :{PerfmonLineNum}");
                    FSLogger.SaveLatestLog(PerfmonPath, PerfmonLineNum);
                    return;
                }

                // The whole control dictionary is stored as one JSON string, not just the keys
                // handled above.
                string value = Newtonsoft.Json.JsonConvert.SerializeObject(e.control);
                Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.AppControlData, value);

                FSLogger.Debug("OnAppControlReceive    ========= END");
            }
            // Recorded even when the request has no control data, but not after any of the early
            // returns above.
            Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.CallerAppId, e.CallerAppId);
        }

        public void OnWASIconUpdated(FSEventManager.Object obj)
        {
            using (new CheckTime("OnWASIconUpdated -> FSWebApp"))
            {
                Singleton<WebAppCommon>.GetInstance().OnWASIconUpdated();
            }
        }

        /// <summary>
        /// Sets flagStart, starts the factory and then audio feedback. StopBPI undoes these steps
        /// in reverse order.
        /// </summary>
        private void StartBPI()
        {
            FSLogger.Debug();
            flagStart = true;
            BPIFactory.GetInstance().Start();
            Singleton<AudioFeedback>.GetInstance().Start();
        }

        private void StopBPI()
        {
            FSLogger.Debug();
            flagStart = false;
            Singleton<AudioFeedback>.GetInstance().Stop();
            BPIFactory.GetInstance().Stop();
        }

        private void RegisterConfigChange()
        {
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.CountrySetting, this);
        }

        private void UnRegisterConfigChange()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.CountrySetting, this);
        }

        /// <summary>
        /// Only CountrySetting is registered in RegisterConfigChange, so any other key reaching
        /// here throws.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.IntKey.CountrySetting:
                    alm?.UpdateAll();
                    break;

                default:
                    throw new Exception($"Unknown key:{key}");
            }
        }

        private static readonly uint TIMER_UPDATE = 30000U;
        /// <summary>
        /// Because this method is static, it builds its own DownloadManager instead of using the
        /// instance field.
        /// </summary>
        private static void RemoveUnnecessaryImage(object obj)
        {
            using (new CheckTime())
            {
                var downloadManager = new DownloadManager();
                downloadManager.RemoveUnnecessaryImage();
            }
        }

        /// <summary>
        /// The clean-up is queued on FSLazyThread rather than run inside the timer callback.
        /// </summary>
        public bool OnTimer()
        {
            FSLazyThread.RegisterJob(new DelegateJob(RemoveUnnecessaryImage));
            return false;
        }
        bool flagStart = false;
        AppListManager alm = null;
        DownloadManager downloadManager = null;
        PowerManager powerManager = null;
        BPIImageManager imageManagerBPI = null;
        BPI.Library.CSTimer timerCheckImage = null;
        int cntOnResume = 0;

        /// <summary>
        /// Lets Vdb clear its per-show state every time the screen is hidden.
        /// </summary>
        public void OnHide()
        {
            FSLogger.Debug();
            Singleton<Vdb>.GetInstance().ResetOnHide();
        }

        public void OnLocaleChanged(string changedLocale)
        {
            FSLogger.Debug();
            alm?.UpdateAll();
        }

        public void OnLowMemory()
        {
            FSLogger.Debug();
        }

        public void OnPause()
        {
            FSLogger.Debug();
        }

        /// <summary>
        /// The first resume after start, with the count still 0, skips SetFocusOnShow and raises
        /// the count to 1. Every later resume restores focus.
        /// </summary>
        public void OnResume()
        {
            FSLogger.Debug($"OnResume : {cntOnResume}");
            FSLogger.CheckTime($"alm:{alm}");
            Singleton<KPILogger>.GetInstance().SetInReference("resume");

            if (cntOnResume != 0)
            {
                alm?.SetFocusOnShow();
            }
            cntOnResume++;
        }

        /// <summary>
        /// Plays the opening sound and resets FocusMove in Vdb to 0.
        /// </summary>
        public void OnShow()
        {
            FSLogger.Debug();
            Singleton<AudioFeedback>.GetInstance().Play(AudioFeedback.Pattern.Home_Open);
            Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.FocusMove, 0);
        }

        /// <summary>
        /// The context-aware service and the config listener are released first. powerManager is
        /// null-checked, but imageManagerBPI and alm are not, so this expects OnCreate to have
        /// created them. Both are nulled after use.
        /// </summary>
        public void OnTerminate()
        {
            FSLogger.Debug();
            ContextAwareManager.FiniService();
            UnRegisterConfigChange();

            powerManager?.SetPowerState(PowerManager.State.Off);
            imageManagerBPI.Destroy();
            imageManagerBPI = null;
            alm.Finish();
            alm = null;

            KPILogger.ReleaseInstance();
        }

    }
}
