/*
 * Binds one live-TV source, such as broadcast RF, TV Plus, HDMI, AV, component or RVU, to a
 * launcher component. It works out which function and channel service back that source, and which
 * preview DB key, if any, it listens to. The instance ID is parsed into Param in SetID.
 * DetectBindService uses Param and current config to choose the services and to swap the preview
 * listener. Source, service-list, signal, MBR, config, disclaimer and TV-key events all go through
 * OnReloadLayers. That method restarts one timer, so a burst of events ends in a single OnTimer
 * that detects the binding again and reloads child layers, elements and item.
 */
using System;

using System.Diagnostics;
using System.Linq;

using Tizen;
using Tizen.TV;

using Tizen.Applications;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;

using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public class CompLiveTV : Component,
        IContentStatusListener, ITimer, IConfigStrListener, ITVKeyStatusListener,
        IServiceListChangedListener, ITvsSignalListener, IMbrStateChangedListener, IDisclaimerChangedListener
    {
        /// <summary>
        /// Delay handed to the BPI timer in OnReloadLayers; each new reload request restarts the
        /// count from this value.
        /// </summary>
        private static readonly uint TIMER_DELAY = 500;

        public const string CLASS_ID = "s/livetv";

        /// <summary>
        /// Created lazily by the first OnReloadLayers and reused afterwards; OnExit drops the
        /// reference.
        /// </summary>
        CSTimer timer = null;
        /// <summary>
        /// Built by ParseInstanceID from InstanceID during SetID. The constructor calls SetID
        /// before building the element, so Param is set before anything else reads it.
        /// </summary>
        public LiveTVParameter Param = null;
        /// <summary>
        /// Created first in the constructor because SetID, called next, may register listeners on
        /// it. OnExit clears it, and the later calls use ?. so they do nothing after exit.
        /// </summary>
        PreviewManager PreviewManagerInstance = null;
        /// <summary>
        /// Result fields of DetectBindService: each run resets both to Unknown and then sets them
        /// per source, so they describe only the latest config.
        /// </summary>
        public FuncService FuncService = FuncService.Unknown;
        public ChannelService ChannelService = ChannelService.Unknown;
        /// <summary>
        /// Filled through out parameters only in the RF branch of DetectBindService; the non-TV-key
        /// RF path sets the name back to null.
        /// </summary>
        public string TVKeyOperatorName = null;
        public string TVKeyOperatorLogo = null;
        public string TVKeyOperatorSourceLogo = null;
        /// <summary>
        /// Preview DB key this component listens to; null or empty means no key-specific listener
        /// is registered. DetectBindService compares the old and new value to decide whether to
        /// swap registrations.
        /// </summary>
        public string PreviewDBAppID = null;
        /// <summary>
        /// Kept so UnsetEventHandlers can pass the same delegate instance that was registered.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;

        public CompLiveTV(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.Debug("CompLiveTV v2.0 Constructor " + CLASS_ID + "/" + instanceId);
            PreviewManagerInstance = new PreviewManager();
            // Parses the instance ID into Param, may register the TV Plus listener, and runs the
            // first DetectBindService. All of this happens before the element below receives
            // Param.
            SetID(InstanceID);

            Elements = new Element[]
            {
                new CompLiveTVElement(this, Param)
            };
            CurrentElement = Elements[0];

            m_control = new ComponentControl(this, new CompCacheLiveTV(this));

            // Handler registration is posted as an event rather than done inline, so subscriptions
            // start only when the event manager runs it.
            FSEventManager.Send(
                (FSEventManager.Object o) =>
                {
                    SetEventHandlers();
                }
            );
        }

        ~CompLiveTV()
        {
            FSLogger.Debug("CompLiveTV Destructor " + ID);
        }

        public override
        void OnExit()
        {
            base.OnExit();
            // Handlers are removed with the same Param.Source checks used when they were added, so
            // the RF and TV Plus registrations are paired.
            UnsetEventHandlers();
            if (PreviewDBAppID != null)
            {
                PreviewManagerInstance?.UnregisterContentStatusListener(this, PreviewDBAppID);
            }
            // TV Plus components also hold a fixed "tvplus" registration from SetID, besides any
            // key-specific one.
            if (Param.Source == ParamSource.TVPlus)
            {
                PreviewManagerInstance?.UnregisterContentStatusListener(this, "tvplus");
            }

            timer = null;
            PreviewManagerInstance = null;
        }

        public override
        void SetID(string instanceID)
        {
            base.SetID(instanceID);
            // The old "tvplus" registration is removed before Param is replaced, because the new
            // instance ID may name a different source. On the first call Param is still null, so
            // nothing is removed.
            if (Param != null && Param.Source == ParamSource.TVPlus)
            {
                PreviewManagerInstance?.UnregisterContentStatusListener(this, "tvplus");
            }
            ParseInstanceID();
            if (Param.Source == ParamSource.TVPlus)
            {
                PreviewManagerInstance?.RegisterContentStatusListener(this, "tvplus");
                // Asks for a preview DB refresh of the fixed TV Plus key through the event queue;
                // RequestPreviewDBUpdate performs it.
                FSEventManager.Send(RequestPreviewDBUpdate, new FSEventManager.Object("tvplus"));
            }
            // Run on every ID change so the service binding and preview listener follow the newly
            // parsed source.
            DetectBindService();
        }

        private
        void SetEventHandlers()
        {
            delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent);
            Singleton<TVServiceManager>.GetInstance().RegisterServiceListChangedHandler(this);
            Singleton<TVServiceManager>.GetInstance().RegisterTvsSignalHandler(this);
            Singleton<MbrManager>.GetInstance().RegisterEventHandler(this);

            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.SelectedMvpd, this);
            Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);
            // The TV-key listener only matters for RF, the only branch of DetectBindService that
            // queries TV-key operator info.
            if (Param.Source == ParamSource.RF)
            {
                Singleton<TVKeyManager>.GetInstance().RegisterEventHandler(this);
            }

            // App install and uninstall events only matter for TV Plus. OnChange reloads for them
            // when the value matches the store ID looked up in DetectBindService.
            if (Param.Source == ParamSource.TVPlus)
            {
                FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.AppInstall, this);
                FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.AppUnInstall, this);
            }
        }

        public override
        void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            FSLogger.Debug("CompLiveTV Run Start");
        }

        private
        void UnsetEventHandlers()
        {
            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;

            Singleton<TVServiceManager>.GetInstance().UnregisterServiceListChangedHandler(this);
            Singleton<TVServiceManager>.GetInstance().UnregisterTvsSignalHandler(this);
            Singleton<MbrManager>.GetInstance().UnregisterEventHandler(this);

            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.SelectedMvpd, this);
            Singleton<Disclaimer>.GetInstance().UnregisterEventHandler(this);
            if (Param.Source == ParamSource.RF)
            {
                Singleton<TVKeyManager>.GetInstance().UnregisterEventHandler(this);
            }

            if (Param.Source == ParamSource.TVPlus)
            {
                FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.AppInstall, this);
                FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.AppUnInstall, this);
            }
        }

        /* ----- Get Information ----- */

        void ParseInstanceID()
        {
            // A fresh parameter object is filled from InstanceID each time, so nothing from a
            // previous ID remains.
            Param = new LiveTVParameter();
            LiveTVParameter.ResolveSourceValue(InstanceID, ref Param);
            DumpLiveTVParameter();
        }

        void DumpLiveTVParameter()
        {
            FSLogger.Debug("[LiveTV Parameter: " + ID + "]");
            FSLogger.Debug(String.Format("    - Source ({0}), HdmiPort ({1}/{2})", Param.Source, Param.HdmiPort, Param.MbrIndex));
        }

        /// <summary>
        /// Chooses FuncService, ChannelService and PreviewDBAppID from Param.Source, the provider
        /// source type, the IP-control and selected-MVPD config strings, and the default-disclaimer
        /// flag. If the key changes, it moves the content-status listener and requests a preview DB
        /// update.
        /// </summary>
        void DetectBindService()
        {
            // Saved before the reset below so the change check at the end can compare old and new
            // keys.
            string PreviousPreviewDBAppID = PreviewDBAppID;

            SourceManager.GetInstance().GetProviderSourceType(out var sourceType);
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.IpControl, out var ipControlSetting);
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.SelectedMvpd, out var mvpdSetting);
            bool defaultDisclaimer = Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault();

            FSLogger.Info(String.Format("<<<< Detecting Binded Service to {0}.{1} >>>> [MSO Source] {2}, [selected_mvpd] {3} [ipControl] {4} [defaultDisclaimer] {5}", Param.Source, Param.HdmiPort, sourceType, mvpdSetting, ipControlSetting, defaultDisclaimer));

            FuncService = FuncService.Unknown;
            ChannelService = ChannelService.Unknown;
            PreviewDBAppID = null;
            switch (Param.Source)
            {
                case ParamSource.RF:
                    // With TV-key operator info available, the channel service is context aware.
                    // It becomes the live-TV preview DB only when the selected MVPD is the TV-key
                    // one.
                    if (Singleton<TVKeyManager>.GetInstance()
                        .GetTVKeyOperatorInfo(out TVKeyOperatorName, out TVKeyOperatorLogo, out TVKeyOperatorSourceLogo))
                    {
                        FSLogger.Info("TVKey operator is enabled.");
                        FuncService = FuncService.TvKey;
                        ChannelService = ChannelService.ContextAware;
                        if (mvpdSetting == "livetv_tvkey")
                        {
                            PreviewDBAppID = "livetv_tvkey";
                            ChannelService = ChannelService.PdbLiveTV;
                        }
                    }
                    else
                    {
                        TVKeyOperatorName = null;
                        FuncService = FuncService.TvApp;
                        // Plain RF uses the live-TV preview DB only if all four hold: provider
                        // source is TV, disclaimer agreement is default, IP control is "RF" and
                        // the MVPD is the antenna key. Any other combination is context aware.
                        if (sourceType == SourceType.TV && defaultDisclaimer == true
                            && ipControlSetting == "RF" && mvpdSetting == "livetv_antenna")
                        {
                            ChannelService = ChannelService.PdbLiveTV;
                            PreviewDBAppID = mvpdSetting;
                        }
                        else
                        {
                            ChannelService = ChannelService.ContextAware;
                        }
                    }
                    break;
                case ParamSource.TVPlus:
                    FuncService = FuncService.TvApp;
                    ChannelService = ChannelService.PdbTVPlus;
                    // Outside the US-coded country, TV Plus keeps PdbTVPlus with no key, so it
                    // relies only on the fixed "tvplus" listener. Inside it, the key becomes the
                    // installed app's package ID when the store lookup finds the app.
                    if (LiveTVUtil.GetDigitalCountryCode() == (int)Tizen.TV.System.Config.SystemInfoCountryE.Us) 
                    {
                        // This temporary value is always replaced in one of the two branches
                        // below.
                        PreviewDBAppID = "";
                        ApplicationInfo instApp = Singleton<WebAppCommon>.GetInstance().GetInstalledApplicationByStoreId("3201608010239");
                        if (instApp != null)
                        {
                            PreviewDBAppID = instApp.PackageId;
                            ChannelService = ChannelService.WebAppAndPdbTVPlus;
                        }
                        else
                        {
                            ChannelService = ChannelService.PdbTVPlus;
                            PreviewDBAppID = null;
                        }
                    }
                    FSLogger.Info(string.Format("TVPlus Channel Layer {0} / {1}", ChannelService, PreviewDBAppID));
                    break;

                case ParamSource.HDMI:
                case ParamSource.AV:
                case ParamSource.COMP:
                    // The MVPD special cases apply only when the provider source type matches this
                    // component's own source type.
                    if (sourceType == Param.SourceType)
                    {
                        switch (mvpdSetting)
                        {
                            // Exceptional case for MVPD(TWC)
                            case "livetv_twc":
                                FSLogger.Info(String.Format("Exceptional Case [TWC] force to set function & channel service"));
                                // When the IP-control condition fails, FuncService stays Unknown
                                // and the generic MBR logic below runs instead.
                                if (ipControlSetting == "MBR")
                                {
                                    FuncService = FuncService.Mbr;
                                    ChannelService = ChannelService.PdbLiveTV;
                                    PreviewDBAppID = mvpdSetting;
                                }
                                break;

                            case "livetv_dish":
                            case "livetv_directv":
                                FSLogger.Info("Exceptional Case [Dish or DirecTV] force to set function & channel service");
                                if (ipControlSetting == "IP")
                                {
                                    FuncService = FuncService.Http;
                                    ChannelService = ChannelService.PdbLiveTV;
                                    PreviewDBAppID = mvpdSetting;
                                }
                                break;

                            default:
                                break;
                        }
                    }

                    // Reached for HDMI, AV and component when no special case matched. For
                    // example, HdmiPort 2, matching source type, default disclaimer, IP control
                    // "MBR" and MVPD "livetv_mbr_2" give Mbr, PdbLiveTV and key "livetv_mbr_2".
                    // Any other combination gives ContextAware.
                    if (FuncService == FuncService.Unknown)
                    {
                        FuncService = FuncService.Mbr;
                        if (sourceType == Param.SourceType && defaultDisclaimer == true
                            && ipControlSetting == "MBR" && mvpdSetting == "livetv_mbr_" + Param.HdmiPort)
                        {
                            ChannelService = ChannelService.PdbLiveTV;
                            PreviewDBAppID = mvpdSetting;
                        }
                        else
                        {
                            ChannelService = ChannelService.ContextAware;
                        }
                    }
                    break;
                case ParamSource.RVU:
                    FuncService = FuncService.Rvu;
                    // If the MVPD is not the RVU key, ChannelService stays Unknown and no key is
                    // set.
                    if (mvpdSetting == "livetv_rvu")
                    {
                        ChannelService = ChannelService.PdbLiveTV;
                        PreviewDBAppID = mvpdSetting;
                    }
                    break;
            }

            FSLogger.Info(String.Format("<<<< '{0}': [Function] {1}, [Channel] {2}, [PDBKey] '{3}' >>>>", ID, FuncService, ChannelService, PreviewDBAppID));

            // Plain string comparison, so null to null or the same key again does nothing. Empty
            // and null keys are neither registered nor unregistered.
            if (PreviousPreviewDBAppID != PreviewDBAppID)
            {
                if (!string.IsNullOrEmpty(PreviousPreviewDBAppID))
                {
                    PreviewManagerInstance?.UnregisterContentStatusListener(this, PreviousPreviewDBAppID);
                }

                if (!string.IsNullOrEmpty(PreviewDBAppID))
                {
                    PreviewManagerInstance?.RegisterContentStatusListener(this, PreviewDBAppID);
                }

                /* PreviewDB update Request */
                FSEventManager.Send(RequestPreviewDBUpdate, new FSEventManager.Object(PreviewDBAppID));
            }
        }

        private void RequestPreviewDBUpdate(FSEventManager.Object obj)
        {
            // The key travels as userdata in the event object; a null or empty key means there is
            // nothing to update.
            var pdbid = (string)obj.userdata;
            if (!string.IsNullOrEmpty(pdbid))
            {
                PreviewManagerInstance?.Update(pdbid);
            }
        }

        /* ------ Component ------- */

        public override
        void OnSelected(Element element)
        {
            base.OnSelected(element);
            // A false result from the exception check stops selection before any source lookup or
            // change.
            if (ExceptionCase.CheckSelectedAction(CLASS_ID, Param) == false)
                return;

            SourceManager.GetInstance().GetCurrentSourceIDForLauncher(out var currentSourceID, out var currentSystemSourceType);
            var targetSourceID = LiveTVUtil.GetSourceIDForSourceManager(Param.Source, Param.HdmiPort, Param.MbrIndex);

            string svcid = null;
            // A latest service ID is only looked up when switching away from another source; the
            // boolean asks for the RF one when this is an RF component.
            if (currentSourceID != targetSourceID)
            {
                svcid = Singleton<TVServiceManager>.GetInstance().GetLatestServiceID(Param.Source == ParamSource.RF);
                FSLogger.Info("current and target source is different. Add svcid " + svcid);
            }

            FSLogger.Error("CurrentSourceID:"+currentSourceID+", targetSourceID:"+targetSourceID+", latest ServiceID for EPG: " + svcid);

            // When the EPG launch handles the request, the direct source change, launch tag and
            // KPI report below are skipped.
            if(ExceptionCase.LaunchViaEPG(Param.Source, "launch_livetv", svcid))
            {
                return;
            }
               

            LiveTVUtil.ChangeSource(Param.Source, Param.HdmiPort, Param.MbrIndex, false);
            if (Param.Source == ParamSource.TVPlus)
            {
                // TV Plus gets a launch tag written to config after the source change is
                // requested.
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.AppLaunchTagKey, "eden-launcher");
            }
            KPIManager.SendSelect(this);
        }

        public override
        bool WantToFocus(ref int priority)
        {
            SourceManager.GetInstance().GetCurrentSourceIDForLauncher(out var currentSourceID, out var currentSystemSourceType);
            FSLogger.Debug("GetCurrentSourceID:"+currentSourceID+", SystemSourceType:"+currentSystemSourceType);
            // Substring match: the current launcher source ID only has to contain InstanceID. On a
            // match this component claims focus with priority 2 without asking the base class.
            if (currentSourceID != null && currentSourceID.Contains(InstanceID))
            {
                priority = 2;
                return true;
            }

            return base.WantToFocus(ref priority);
        }

        /* For IContentStatusListener */
        /// <summary>
        /// Called by PreviewManager
        /// </summary>
        /// <param name="id">Registered KeyID</param>
        public
        void OnUpdate(string id)
        {
            FSLogger.Debug("PreviewDB has been updated : PdbID " + id + ", InstanceID: " + InstanceID);

            // Reloads for the component's own key, and for the fixed "tvplus" key only when this
            // is a TV Plus component; other keys are logged and ignored.
            if (id == PreviewDBAppID)
            {
                FSEventManager.Send(OnReloadLayers);
            }
            else if (Param.Source == ParamSource.TVPlus && id == "tvplus")
            {
                FSEventManager.Send(OnReloadLayers);
            }
        }

        public
        void OnServiceListChanged(ServiceListChangedEventArgs eventArgs)
        {
            FSLogger.Debug(string.Format("[{0}] ServiceCount: {1}", InstanceID, eventArgs.TotalServiceData));

            // An event reporting zero services does not trigger a reload.
            if (eventArgs.TotalServiceData != 0)
            {
                FSEventManager.Send(OnReloadLayers);
            }
        }

        public
        void OnTvsSignalReceived(Tizen.TV.Broadcast.TVService.Types.SignalType type)
        {
            FSLogger.Info(string.Format("[TVS Signal Received] {0}", type));
            // Only the end of a simple background scan triggers a reload; every other signal type
            // is only logged.
            if(type == Tizen.TV.Broadcast.TVService.Types.SignalType.SIGNAL_TYPE_SIMPLE_BACKGROUND_SCAN_FINISH)
            {
                FSEventManager.Send(OnReloadLayers);
            }
        }

        public
        void OnMbrStateChanged(MbrStateChangedEventArgs eventArgs)
        {
            FSLogger.Debug(string.Format("[{0}] {1} {2} {3}", InstanceID, eventArgs.EventType, eventArgs.Source, eventArgs.OldSource));

            // Only MBR add and delete events reload; other event types are logged only.
            if (eventArgs.EventType == MbrStateEvent.ADD || eventArgs.EventType == MbrStateEvent.DELETE)
            {
                FSEventManager.Send(OnReloadLayers);
            }
        }

        private
        void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            FSLogger.Debug(string.Format("[{0}][Event Received] {1}", InstanceID, sender));
            // An MBR rename affecting this instance moves its history entry to the component ID
            // built from the new source name. The layer reload is then scheduled through the
            // debounce timer.
            if (e.mbrChangedList.Keys.Contains(InstanceID) == true)
            {
                string NewMbrSrcName = e.mbrChangedList[InstanceID];
                FSLogger.Debug("Mbr Changed Source - Old:[" + InstanceID + "] -> New:[" + NewMbrSrcName + "]");

                /* Rename history */
                new AppListManager(null).RenameComponent(ID, Component.ComponentID(CLASS_ID, NewMbrSrcName));
                FSEventManager.Send(OnReloadLayers);
            }
            else
            {
                // The condition is true exactly for AV, COMP and HDMI. For example, RF gives false
                // || false, so RF and TV Plus ignore source-list changes that do not rename them.
                if (!(Param.Source != ParamSource.AV && Param.Source != ParamSource.COMP) || Param.Source == ParamSource.HDMI)
                {
                    UpdateElements();
                    UpdateItem();
                }
            }
        }

        public
        void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.Debug("OnChange : " + changedValue);
            switch (key)
            {
                // A change of selected MVPD can change the binding, so it reloads. The reload's
                // OnTimer calls DetectBindService again.
                case FSConfigAdapter.StrKey.SelectedMvpd:
                    FSEventManager.Send(OnReloadLayers);
                    break;
                case FSConfigAdapter.StrKey.AppInstall:
                case FSConfigAdapter.StrKey.AppUnInstall:
                    if(changedValue == "3201608010239")
                    {
                        FSLogger.Info(string.Format("Reload layers by {0} / {1}", key, changedValue));
                        FSEventManager.Send(OnReloadLayers);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Any disclaimer change schedules a reload, since the default-disclaimer flag feeds
        /// DetectBindService.
        /// </summary>
        public
        void OnDisclaimerChanged(object arg)
        {
            FSLogger.Debug("Disclaimer Changed. register to reload children.");
            FSEventManager.Send(OnReloadLayers);
        }

        public
        void OnTVKeyStatusChanged(bool isEnabled)
        {
            FSLogger.Debug(string.Format("OnTVKeyStatusChanged {0}", isEnabled));
            FSEventManager.Send(OnReloadLayers);
        }


        /// <summary>
        /// Debounce for every event handler above: the first call creates the timer, and later
        /// calls stop and restart it. Several events inside the delay therefore produce one
        /// OnTimer.
        /// </summary>
        private
        void OnReloadLayers(FSEventManager.Object obj)
        {
            try
            {
                if (timer == null)
                {
                    timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
                    timer.SetHandler(this);
                }
                else
                {
                    timer.Stop(true);
                }
                timer.Start();
            }
            catch (Exception e)
            {
                // When the timer cannot be created or started, the error is logged and the reload
                // for this event is dropped.
                FSLogger.Error("Can't create timer " + e.Message);
            }
        }

        /* Context Info */
        public override string ContentType()
        {
            // The KPI content type, content info and voice name are all derived from the parsed
            // Param values.
            return LiveTVKPI.ContentType(Param.Source);
        }

        public override string ContentInfo()
        {
            return LiveTVKPI.ContentInfo(Param.Source, Param.HdmiPort, Param.MbrIndex);
        }

        public override string VoiceName()
        {
            return LiveTVUtil.GetVoiceName(Param.Source, Param.HdmiPort, Param.MbrIndex);
        }

        /// <summary>
        /// Factory with the constructor's signature, used to create instances of this component
        /// type.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompLiveTV(parent, instanceId);
        }



        /* ----- ITimer ----- */
        public
        bool OnTimer()
        {
            // The using block disposes CheckTime at the end. Each Check call marks a step in the
            // timed reload.
            using (var checkTime = new CheckTime("Reload child layers:" + this.ID))
            {
                // The binding is detected again first, so the child reload and element updates
                // below use the current services and preview key.
                DetectBindService();
                checkTime.Check();
                base.ReloadChild();
                checkTime.Check();

                base.UpdateElements();
                checkTime.Check();
                base.UpdateItem();
                checkTime.Check();
            }
            return false;
        }

    }
}
