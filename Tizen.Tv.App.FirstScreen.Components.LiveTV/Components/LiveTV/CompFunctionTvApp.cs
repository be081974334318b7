/*
 * Parses the instance ID into a LiveTVParameter, and on selection runs an asynchronous launch that
 * may switch the TV source before opening the app mapped to the function. The launch compares the
 * current source ID from SourceManager with the target ID built from Param. Depending on the
 * function, it may end early through My TV Plus, the EPG channel-list path or a virtual key event.
 * Otherwise it changes source and awaits the change, or relaunches the viewer when the source is
 * unchanged, and finally looks up an app package for RF or TV Plus. The virtualKey field is
 * created lazily during a launch and released in OnExit.
 */
using Tizen.Tv.App.FirstScreen.Components.LiveTV;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Manager;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.TV.Application.Window;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class CompFunctionTvApp : Component
    {
        public const string CLASS_ID = "s/livetv.func.tv_app";
        public LiveTVParameter Param = null;
        /// <summary>
        /// Created on the first RF Data Service List launch and reused afterwards; OnExit disposes
        /// it and sets it to null, so a later launch creates a new one.
        /// </summary>
        private VirtualKey virtualKey = null;

        public CompFunctionTvApp
            (
            Component parent,
            string instanceId
            ) : base(parent, CLASS_ID, instanceId)
        {
            SetID(InstanceID);
        }

        ~CompFunctionTvApp()
        {
            Logger.Debug($"CompLiveTV Destructor {ID}");
        }

        public override void OnExit()
        {
            base.OnExit();

            // Disposing here also means a key event that was posted but not yet handled finds null
            // and sends nothing.
            if (virtualKey != null)
            {
                virtualKey.Dispose();
                virtualKey = null;
            }
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            // ParseInstanceID reads InstanceID, so it follows base.SetID; the element is then
            // rebuilt because Param is a new object.
            ParseInstanceID();

            Elements = new Presentation.Element[] { new FunctionElement(this, Param) };
            CurrentElement = Elements[0];
        }

        private void ParseInstanceID()
        {
            Param = new LiveTVParameter();

            // Only an ID with exactly two dot-separated parts sets Source and Function; otherwise
            // Param keeps its defaults.
            string[] instanceSplit = InstanceID.Split('.');
            if (instanceSplit != null && instanceSplit.Length == 2)
            {
                LiveTVParameter.ResolveSourceValue(instanceSplit[0], ref Param);
                Param.Function = LiveTVParameter.ResolveFunctionValue(instanceSplit[1]);
            }

            DumpLiveTVParameter();
        }

        private void DumpLiveTVParameter()
        {
            Logger.Debug($"[LiveTV Parameter: {ID}]");
            Logger.Debug($"    - Source   ({Param.Source}), HdmiPort ({Param.HdmiPort}/{Param.MbrIndex})");
            Logger.Debug($"    - Function [TV_APP] => {Param.Function}");
        }

        public override void OnSelected(Presentation.Element element)
        {
            base.OnSelected(element);

            if (!ExceptionCase.CheckSelectedAction(CLASS_ID, Param))
            {
                return;
            }

            // LaunchFunction is async void, so it returns at its first await. As a result, the KPI
            // event can be sent before a source change completes, and exceptions thrown after that
            // point never reach this method.
            LaunchFunction(Param.Source, Param.HdmiPort, Param.MbrIndex, Param.Function);
            KPIManager.SendSelect(this);
        }

        private async void LaunchFunction(EParamSource source, int hdmiPort, int mbrIndex, EParamFunction function)
        {
            Logger.Debug($"Launching function >>>>> {source}.{hdmiPort}.{function}");

            string curSourceId;
            string systemSourceType;
            // The two IDs decide whether a source change is needed; they are compared as plain
            // strings below.
            SourceManager.GetInstance().GetCurrentSourceIDForLauncher(out curSourceId, out systemSourceType);
            string targetSourceID = LiveTVUtil.GetSourceIDForSourceManager(source, hdmiPort, mbrIndex);
            Logger.Error($"CurrentSourceID:{curSourceId}, targetSourceID:{targetSourceID}, function {function}");

            // My TV Plus on TV Plus skips every source check: it invokes the live manager, pauses
            // BPI and returns.
            if (source == EParamSource.TVPlus && function == EParamFunction.MyTVPlus)
            {
                Logger.Info("Launch My TV Plus.");
                Singleton<SLiveManager>.GetInstance().InvokeMyTVPlus();

                BPI.GetInstance().Pause();
                return;
            }

            if (function == EParamFunction.ChannelList)
            {
                string latestServiceID = null;

                // A latest service ID is looked up only when the sources differ, with true passed
                // for an RF source; on the same source, null goes to LaunchViaEPG.
                if(curSourceId != targetSourceID)
                {
                    latestServiceID = Singleton<TVServiceManager>.GetInstance().GetLatestServiceID(Param.Source == EParamSource.RF);
                    Logger.Info($"current and target source is different. Add svcid {latestServiceID}");
                }

                // If the EPG path handles the channel list, the launch ends here; otherwise the
                // channel list continues through the normal source and app flow below.
                if (ExceptionCase.LaunchViaEPG(Param.Source, "launch_chlist", latestServiceID))
                {
                    return;
                }
            }

            if (curSourceId != targetSourceID)
            {
                // Recording and schedule-manager functions open without leaving the current
                // source. Every other function changes source and awaits the change, so the app
                // opens on the target source.
                if (Param.Function == EParamFunction.Recording || Param.Function == EParamFunction.SchedManager)
                {
                    Logger.Error($"Skip source change because of {function}");
                }
                else
                {
                    Logger.Error($"Change source to '{targetSourceID}'");
                    LiveTVUtil.ChangeSource(source, hdmiPort, mbrIndex);
                    await LiveTVUtil.WaitForSourceChanged(source, hdmiPort, mbrIndex);
                }
            }
            else
            {
                string tvviewerStatus;
                ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.TvviewerStatus, out tvviewerStatus);
                Logger.Info($"Current tvviewerStatus {tvviewerStatus}");

                // On an unchanged source, the viewer is relaunched only for Home or ChannelList
                // while the viewer status reads "pause". Execution then continues to the app
                // launch below.
                if (tvviewerStatus == "pause" && (function == EParamFunction.Home ||
                    function == EParamFunction.ChannelList))
                {
                    Logger.Info($"Launch TVViewer becase of tvviewerStatus {tvviewerStatus}, function {Param.Function}");
                    AppLauncher.LaunchApp("org.tizen.tv-viewer");
                }
            }

            // RF Data Service List ends here with a key event instead of an app launch, whether or
            // not sending succeeds.
            if (source == EParamSource.RF && function == EParamFunction.DataServiceList)
            {
                Logger.Info("Send virtual remote key ('D' key) for Data Serivice List.");
                try
                {
                    if(virtualKey == null)
                    {
                        virtualKey = new VirtualKey("AUTO_MODE_DEVICE");
                    }
                    // The key itself is sent later by SendDataServiceListKey at high priority;
                    // this try covers only creating the VirtualKey and posting the event.
                    Common.EventManager.Send(SendDataServiceListKey, new Common.EventManager.Object(null), Common.EventManager.Priority.High);
                }
                catch (System.Exception e)
                {
                    Logger.Error($"Can't send virtual key {e.Message}");
                }
                return;
            }

            string appPkgName;
            // Only RF and TV Plus look up a package; any other source is logged as unknown, and
            // nothing is launched.
            switch (source)
            {
                case EParamSource.RF:
                case EParamSource.TVPlus:
                    appPkgName = GetAppPkgNameForFunction(source, function);
                    if (appPkgName == null)
                    {
                        Logger.Error($"FAILED to launch function >>>>>> {source}.{function}");
                        return;
                    }
                    LiveTVUtil.LaunchApp(appPkgName);
                    break;

                default:
                    Logger.Error($"Unknown function >>>>> {source}.{hdmiPort}.{function}");
                    break;
            }
        }

        void SendDataServiceListKey(Common.EventManager.Object obj)
        {
            try
            {
                // Sends KeyApps as a quick tap; the null-conditional call does nothing if OnExit
                // has already cleared the key.
                virtualKey?.Send(KeyCode.KeyApps, ActionType.ActionTypeQuickTap);
            }
            catch (System.Exception e)
            {
                Logger.Error($"Can't send virtual key {e.Message}");
            }
        }

        private string GetAppPkgNameForFunction(EParamSource source, EParamFunction function)
        {
            // Returns null when the source is not RF or TV Plus, or when FunctionList has no entry
            // for the function; the caller treats null as a failed launch.
            if ((source == EParamSource.RF ||
                source == EParamSource.TVPlus) &&
                AppPackageName.FunctionList.ContainsKey(function))
            {
                return AppPackageName.FunctionList[function];
            }
            return null;
        }

        public override string ContentType()
        {
            return LiveTVKPI.ContentType(Param.Source);
        }
        public override string ContentInfo()
        {
            return LiveTVKPI.ContentInfo(Param.Source, Param.HdmiPort, Param.MbrIndex);
        }
        public override string AcceleratorSectionInfo()
        {
            return "";
        }
        public override string AcceleratorType()
        {
            return "function";
        }
        public override string AcceleratorInfo()
        {
            return LiveTVKPI.FunctionName(Param.Function);
        }

        /// <summary>
        /// Factory with the (parent, instanceId) signature; each call returns a new instance.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompFunctionTvApp(parent, instanceId);
        }
    }
}
