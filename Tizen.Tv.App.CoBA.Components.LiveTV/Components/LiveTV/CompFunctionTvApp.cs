/*
 * Parses "source.function" instance IDs into a LiveTVParameter, exposes them through one
 * FunctionElement, and on selection starts an asynchronous launch. The launch may switch the input
 * source first and then either sends a virtual remote key or launches the app package that
 * AppPackageName.FunctionList maps to the function. OnSelected does not wait for that launch. When
 * LaunchFunction reaches its await on a source change, OnSelected goes straight on to write the TV
 * Plus launch tag and send the KPI report before the target app starts. The VirtualKey is created
 * during parsing only for DataServiceList, and OnExit disposes it.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Application.Window;

namespace Tizen.Tv.App.CoBA.Components.LiveTV {
    public class CompFunctionTvApp : TV.Service.CoBA.Core.Component {
        public const string CLASS_ID = "s/livetv.func.tv_app";

        public CompFunctionTvApp(TV.Service.CoBA.Core.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId) {
            SetID(InstanceID);
        }

        ~CompFunctionTvApp() {
            FSLogger.Debug("CompLiveTV Destructor " +  ID);
        }

        /// <summary>
        /// Nulling the field after Dispose means a second OnExit does nothing. It also means
        /// SendDataServiceListKey then sends no key.
        /// </summary>
        public override void OnExit() {
            base.OnExit();
            if (virtualKey != null) {
                virtualKey.Dispose();
                virtualKey = null;
            }
        }

        /// <summary>
        /// ParseInstanceID runs before the element is built, because FunctionElement takes Param
        /// and parsing may also create virtualKey.
        /// </summary>
        public override void SetID(string instanceID) {
            base.SetID(instanceID);
            ParseInstanceID();

            Elements = new Element[]{
                new FunctionElement(this, Param)
            };
            CurrentElement = Elements[0];
        }

        private void ParseInstanceID() {
            Param = new LiveTVParameter();

            string[] tokens = InstanceID.Split('.');
            if ((tokens != null) && (tokens.Length == 2)) {
                LiveTVParameter.ResolveSourceValue(tokens[0], ref Param);
                Param.Function = LiveTVParameter.ResolveFunctionValue(tokens[1]);
            }


            // The key is created for any source whose function is DataServiceList, but
            // LaunchFunction sends it only for RF. The null check keeps an existing key when SetID
            // runs again.
            if (Param.Function == ParamFunction.DataServiceList && virtualKey == null) {
                virtualKey = new VirtualKey("AUTO_MODE_DEVICE");
            }

            DumpLiveTVParameter();
        }

        private void DumpLiveTVParameter() {
            FSLogger.Debug("[LiveTV Parameter: " + ID + "]");
            FSLogger.Debug(String.Format("    - Source   ({0}), HdmiPort ({1}/{2})", Param.Source, Param.HdmiPort, Param.MbrIndex));
            FSLogger.Debug(String.Format("    - Function [TV_APP] => {0}", Param.Function));
        }

        public override void OnSelected(Element element) {
            base.OnSelected(element);

            if (!ExceptionCase.CheckSelectedAction(CLASS_ID, Param))
                return;

            // This call returns at its first await. When no source change is needed, it runs to
            // completion before the lines below.
            LaunchFunction(Param.Source, Param.HdmiPort, Param.MbrIndex, Param.Function);

            // Only TV Plus EPG, ChannelList and MyTVPlus write a launch tag. Every other source or
            // function leaves the stored tag unchanged.
            if (Param.Source == ParamSource.TVPlus) {
                switch (Param.Function) {
                    case ParamFunction.EPG:
                        FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.AppLaunchTagKey, "eden-epg");
                        break;
                    case ParamFunction.ChannelList:
                        FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.AppLaunchTagKey, "eden-chlist");
                        break;
                    case ParamFunction.MyTVPlus:
                        FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.AppLaunchTagKey, "eden-mytvplus");
                        break;
                }
            }
            KPIManager.SendSelect(this);
        }

        /// <summary>
        /// async void: callers cannot await this. The source change and wait below are the only
        /// asynchronous step.
        /// </summary>
        private async void LaunchFunction(ParamSource source, int hdmiPort, int mbrIndex, ParamFunction function) {
            FSLogger.Debug(String.Format("Launching function >>>>> {0}.{1}.{2}", source, hdmiPort, function));

            string curSourceId, systemSourceType;
            // The current source is read before the comparison with the target. Equal IDs mean no
            // source change is needed.
            SourceManager.GetInstance().GetCurrentSourceIDForLauncher(out curSourceId, out systemSourceType);

            string targetSourceID = LiveTVUtil.GetSourceIDForSourceManager(source, hdmiPort, mbrIndex);

            FSLogger.Error(String.Format("CurrentSourceID:{0}, targetSourceID:{1}, function {2}", curSourceId, targetSourceID, function));

            // My TV Plus on TV Plus is handled entirely here. It pauses the BPI factory and skips
            // the source change and the app launch.
            if (source == ParamSource.TVPlus && function == ParamFunction.MyTVPlus) {
                FSLogger.Info("Launch My TV Plus.");
                SLiveManager.GetInstance().InvokeMyTVPlus();

                BPIFactory.GetInstance().Pause();
                return;
            }

            // For ChannelList, a service ID is fetched only when the source will change, with the
            // flag saying whether the source is RF. If LaunchViaEPG returns true, the rest of the
            // launch is skipped. If the sources match, null is passed.
            if (function == ParamFunction.ChannelList) {
                String latestServiceID = null;
                if (curSourceId != targetSourceID) {
                    latestServiceID = TVServiceManager.GetInstance().GetLatestServiceID(Param.Source == ParamSource.RF);
                    FSLogger.Info("current and target source is different. Add svcid " + latestServiceID);
                }

                if (ExceptionCase.LaunchViaEPG(Param.Source, "launch_chlist", latestServiceID))
                    return;
            }

            if (curSourceId != targetSourceID) {
                // Recording and SchedManager open on the current source, so the source is never
                // changed for them.
                if (Param.Function == ParamFunction.Recording || Param.Function == ParamFunction.SchedManager) {
                    FSLogger.Error(String.Format("Skip source change because of {0}", function));
                } else {
                    bool noChannelBannerOption = false;
                    FSLogger.Error("Change source to '" + targetSourceID + "'");
                    // Home and ChannelList change the source with the channel banner suppressed.
                    if (Param.Function == ParamFunction.Home || Param.Function == ParamFunction.ChannelList) {
                        noChannelBannerOption = true;
                    }
                    LiveTVUtil.ChangeSource(source, hdmiPort, mbrIndex, noChannelBannerOption);

                    // Waiting here makes the app launch below happen only after the new source is
                    // active.
                    await LiveTVUtil.WaitForSourceChanged(source, hdmiPort, mbrIndex);
                }
            } else {
                String tvviewerStatus;
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.TvviewerStatus, out tvviewerStatus);
                FSLogger.Info("Current tvviewerStatus " + tvviewerStatus);

                // On the same source, Home and ChannelList relaunch the TV viewer only when its
                // stored status is "pause". Other statuses or functions do nothing here.
                if (tvviewerStatus == "pause" &&
                    (Param.Function == ParamFunction.Home || Param.Function == ParamFunction.ChannelList)) {
                    FSLogger.Info(String.Format("Launch TVViewer becase of tvviewerStatus {0}, function {1}", tvviewerStatus, Param.Function));
                    AppLauncher.LaunchApp("org.tizen.tv-viewer", null, false);
                }
            }

            // RF with DataServiceList sends the key. Any other RF or TV Plus function launches a
            // mapped package, for example RF EPG launches FunctionList[EPG] if that entry exists.
            // Other sources only log, even after a source change above.
            if (source == ParamSource.RF && function == ParamFunction.DataServiceList) {
                FSLogger.Info("Send virtual remote key ('D' key) for Data Serivice List.");
                try {
                    SendDataServiceListKey();
                } catch (Exception e) {
                    FSLogger.Error("Can't send virtual key " + e.Message);
                }
            } else if (source == ParamSource.RF || source == ParamSource.TVPlus) {
                String appPkgName = GetAppPkgNameForFunction(source, function);

                if (appPkgName == null) {
                    FSLogger.Error(String.Format("FAILED to launch function >>>>>> {0}.{1}", source, function));
                    return;
                }

                LiveTVUtil.LaunchApp(appPkgName);
            } else {
                FSLogger.Error(String.Format("Unknown function >>>>> {0}.{1}.{2}", source, hdmiPort, function));
            }
        }

        /// <summary>
        /// Sends a quick tap of KeyApps. If virtualKey is null, for example after OnExit, nothing
        /// is sent, but the log line still runs and reports false.
        /// </summary>
        private void SendDataServiceListKey() {
            try {
                virtualKey?.Send(KeyCode.KeyApps, Tizen.TV.Application.Window.ActionType.ActionTypeQuickTap);
                FSLogger.Error(String.Format("SendDataServiceListKey Done, virtualKey {0}", virtualKey != null));
            } catch (Exception e) {
                FSLogger.Error("Can't send virtual key " + e.Message);
            }
        }

        /// <summary>
        /// Returns null when the source is neither RF nor TV Plus, or when FunctionList has no
        /// entry for the function. The caller then logs and stops.
        /// </summary>
        private String GetAppPkgNameForFunction(ParamSource source, ParamFunction function) {
            if ((source == ParamSource.RF || source == ParamSource.TVPlus) && AppPackageName.FunctionList.ContainsKey(function))
                return AppPackageName.FunctionList[function];

            return null;
        }

        public override string ContentType() {
            return LiveTVKPI.ContentType(Param.Source);
        }

        public override string ContentInfo() {
            return LiveTVKPI.ContentInfo(Param.Source, Param.HdmiPort, Param.MbrIndex);
        }

        public override string AcceleratorSectionInfo() {
            return "";
        }

        public override string AcceleratorType() {
            return "function";
        }

        public override string AcceleratorInfo() {
            return LiveTVKPI.FunctionName(Param.Function);
        }

        public static Component Alloc(TV.Service.CoBA.Core.Component parent, string instanceId) {
            return new CompFunctionTvApp(parent, instanceId);
        }

        public LiveTVParameter Param = null;

        /// <summary>
        /// Owned by this component: created in ParseInstanceID and disposed in OnExit.
        /// </summary>
        private VirtualKey virtualKey = null;
    }
}
