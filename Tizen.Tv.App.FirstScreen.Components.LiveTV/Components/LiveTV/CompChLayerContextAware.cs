/*
 * A channel-layer component that parses its instance ID into a LiveTVParameter. It builds one
 * ChLayerElement and a ComponentControl backed by CacheChLayerContextAware, and subscribes to five
 * singleton managers. When a relevant event arrives for the layer's source, it refreshes its own
 * element and item at once. It then posts a low-priority request that restarts a timer, and the
 * child layers are reloaded when that timer fires. OnExit unsubscribes from the same five
 * managers. The timer exists only after Run, so reload requests made before Run, or after the
 * timer failed to be created, do nothing.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using Tizen.TV.ContextAware;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class CompChLayerContextAware : Component, ITitleUpdate, ITimer, IServiceListChangedListener, IMbrStateChangedListener, IDisclaimerChangedListener, ISLiveEventListener, IContextAwareEventListener
    {
        public const string CLASS_ID = "s/livetv.ch_layer.context_aware";

        /// <summary>
        /// Each reload request restarts the timer with this delay, so a burst of events leads to a
        /// single reload after the last one.
        /// </summary>
        private static readonly uint TIMER_DELAY = 500;

        /// <summary>
        /// Set by ParseInstanceID during SetID; the event handlers read Param.Source without a null
        /// check.
        /// </summary>
        public LiveTVParameter Param = null;

        /// <summary>
        /// Created in Run; stays null if creation throws, and then OnReloadLayers skips the reload.
        /// </summary>
        private CSTimer timer = null;

        public CompChLayerContextAware(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // SetID also registers this component with the event managers, so construction alone
            // subscribes it.
            SetID(instanceId);   // ParseInstanceID, CreateChild
        }

        ~CompChLayerContextAware()
        {
            Logger.Debug($"CompLiveTV Destructor {ID}");
        }

        public override void OnExit()
        {
            base.OnExit();
            // Unregisters from the same five managers that SetID registered with.
            Singleton<SLiveManager>.GetInstance().UnregisterEventHandler(this);
            Singleton<ContextAwareChManager>.GetInstance().UnregisterEventHandler(this);
            Singleton<TVServiceManager>.GetInstance().UnregisterServiceListChangedHandler(this);
            Singleton<MbrManager>.GetInstance().UnregisterEventHandler(this);
            Singleton<Disclaimer>.GetInstance().UnregisterEventHandler(this);
        }

        /// <summary>
        /// Param must be parsed first, because ChLayerElement is built from it. The control is
        /// created last, after CurrentElement is set.
        /// </summary>
        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);

            #region Parse InstanceID
            ParseInstanceID();
            #endregion

            #region Create Child
            m_control = null;
            Elements = new Element[]
            {
            new ChLayerElement(this, Param)
            };
            CurrentElement = Elements[0];
            // The cache supplies the child item IDs that the control turns into child components.
            m_control = new ComponentControl(this, new CacheChLayerContextAware(this));
            #endregion

            Singleton<SLiveManager>.GetInstance().RegisterEventHandler(this);
            Singleton<ContextAwareChManager>.GetInstance().RegisterEventHandler(this);
            Singleton<TVServiceManager>.GetInstance().RegisterServiceListChangedHandler(this);
            Singleton<MbrManager>.GetInstance().RegisterEventHandler(this);
            Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);
        }

        private void ParseInstanceID()
        {
            Param = new LiveTVParameter();
            LiveTVParameter.ResolveSourceValue(InstanceID, ref Param);
            DumpLiveTVParameter();
        }

        private void DumpLiveTVParameter()
        {
            Logger.Debug($"[LiveTV Parameter: {ID}]");
            Logger.Debug($"    - Source ({Param.Source}), HdmiPort ({Param.HdmiPort}/{Param.MbrIndex})");
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            Logger.Debug("Run Start");
            try
            {
                timer = BPI.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
                timer.SetHandler(this);
            }
            catch (Exception e)
            {
                // A failure is only logged, and the component keeps running without timed reloads.
                Logger.Error($"Can't create timer {e.Message}");
            }
        }

        #region IServiceListChangedListener
        public void OnServiceListChanged(ServiceListChangedEventArgs eventArgs)
        {
            Logger.Debug($"[{InstanceID}] ServiceCount: {eventArgs.TotalServiceData}");

            // The guard lets events that arrive before the control exists return early.
            if (m_control == null)
            {
                Logger.Debug($"m_control of {ID} is null");
                return;
            }
            // Only RF layers react to service-list changes; other sources only log.
            if (Param.Source == EParamSource.RF)
            {
                // CompDefaultCh children are refreshed directly here; the full child reload
                // happens later through the timer.
                foreach (Component child in m_control.listComponent)
                {
                    if (child is CompDefaultCh)
                    {
                        child.CurrentElement.Update();
                        child.UpdateItem();
                    }
                }

                CurrentElement.Update();
                UpdateItem();

                // The reload is not run inline: it is queued at low priority and then debounced by
                // the timer.
                EventManager.Send(OnReloadLayers, new EventManager.Object(null), EventManager.Priority.Low);
            }
            else
            {
                Logger.Debug("Nothing to do.");
            }
        }
        #endregion

        #region IMbrStateChangedListener
        public void OnMbrStateChanged(MbrStateChangedEventArgs eventArgs)
        {
            Logger.Debug($"[{InstanceID}] {eventArgs.EventType} {eventArgs.Source} {eventArgs.OldSource}");

            // Only HDMI and RF layers react to MBR state changes.
            if (Param.Source == EParamSource.HDMI || Param.Source == EParamSource.RF)
            {
                CurrentElement.Update();
                UpdateItem();

                EventManager.Send(OnReloadLayers, new EventManager.Object(null), EventManager.Priority.Low);
            }
        }
        #endregion

        #region IDisclaimerChangedListener
        public void OnDisclaimerChanged(object arg)
        {
            Logger.Debug($"Update Layer Title Text: {InstanceID}");
            CurrentElement.Update();
            UpdateItem();
        }
        #endregion

        #region ITitleUpdate
        /// <summary>
        /// The title is null unless some child instance ID contains the MostWatched or Recent type
        /// name. For example, with a Recent child and the disclaimer agreed for viewing, the title
        /// is the OnNow text; without that agreement, it is the Recent text.
        /// </summary>
        public void UpdateTitleText()
        {
            var element = CurrentElement as ChLayerElement;

            if (element == null)
            {
                return;
            }

            var defaultRcu = false;

            var children = ChildAll();
            foreach (var child in children)
            {
                if (child.InstanceID.Contains(EParamDefChType.MostWatched.ToString()) ||
                    child.InstanceID.Contains(EParamDefChType.Recent.ToString()))
                {
                    defaultRcu = true;
                    break;
                }
            }

            if (defaultRcu == false)
            {
                element.TitleText = null;
            }
            else if (Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeViewing())
            {
                element.TitleText = ResourcePreviewLayer.Text(ResourcePreviewLayer.ETextType.OnNow);
            }
            else
            {
                element.TitleText = ResourcePreviewLayer.Text(ResourcePreviewLayer.ETextType.Recent);
            }

            Logger.Debug($"Current Title Text: [{ID}] -> '{element.TitleText}'");
        }
        #endregion

        #region ITimer
        private void OnReloadLayers(EventManager.Object obj)
        {
            if (timer != null)
            {
                // Stopping and then starting the timer restarts the countdown, so three events
                // inside the delay give one reload.
                timer.Stop(true);
                timer.Start();
            }
        }

        public bool OnTimer()
        {
            using (new CheckTime($"Reload child layers:{ID}"))
            {
                // The steps run in order: children are reloaded first, then the elements are
                // updated from them, then the item.
                ReloadChild();
                UpdateElements();
                UpdateItem();
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Factory method that matches the constructor, for callers that create components by class
        /// ID.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompChLayerContextAware(parent, instanceId);
        }

        public void OnContextAwareEvent(ContextAwareEventType eventType)
        {
            Logger.Debug($"[{InstanceID}][Event Received] {eventType}");

            // Context-aware events are handled only for RF and HDMI layers; other sources ignore
            // them.
            switch (Param.Source)
            {
                case EParamSource.RF:
                case EParamSource.HDMI:
                    CurrentElement.Update();
                    UpdateItem();

                    EventManager.Send(OnReloadLayers, new EventManager.Object(null), EventManager.Priority.Low);
                    break;
            }
        }

        public void OnSLiveEvent(SLiveEventArgs eventArgs)
        {
            Logger.Debug($"[{InstanceID}] EventName {eventArgs.EventName}");

            ESourceType currentSourceType;
            SourceManager.GetInstance().GetProviderSourceType(out currentSourceType);

            switch (eventArgs.EventName)
            {
                // Only this event is handled here: CompDefaultCh children get a full UpdateAll,
                // then the layer refreshes itself and queues a reload.
                case Tizen.TV.Broadcast.Hybridcast.HybridcastEvent.CC_AD_OPTION_CHANGED:
                    foreach (Component child in m_control.listComponent)
                    {
                        if (child is CompDefaultCh)
                        {
                            child.UpdateAll();
                        }
                    }

                    CurrentElement.Update();
                    UpdateItem();

                    EventManager.Send(OnReloadLayers, new EventManager.Object(null), EventManager.Priority.Low);
                    break;

                default:
                    break;
            }
        }
    }
}
