/*
 * Component for the TV-app function layer. It parses its instance ID into a LiveTVParameter, shows
 * a single FuncLayerElement, and gets its children from CacheFuncLayerTvApp. An RF layer listens
 * for source list changes, and a TVPlus layer listens for app install and uninstall config
 * changes. Either event posts OnReloadLayers at low priority through EventManager, which restarts
 * the timer created in Run. When the timer fires, OnTimer reloads children, elements and item.
 * Until Run has created the timer, events cause no reload.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    using System;
    using Tizen.Tv.App.FirstScreen.Common;
    using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
    using Tizen.Tv.App.FirstScreen.Manager.Source;
    using Tizen.Tv.App.FirstScreen.Presentation;
    using Tizen.Tv.App.FirstScreen.Presentation.Library;

    public class CompFuncLayerTvApp : Tizen.Tv.App.FirstScreen.Components.Component, IConfigStrListener, ITimer
    {
        public const string CLASS_ID = "s/livetv.func_layer.tv_app";
        private const string TVPLUS_APP_PACKAGE = "3201608010239";
        /// <summary>
        /// Delay handed to the library timer in Run.
        /// </summary>
        private static readonly uint TIMER_DELAY = 500;

        public LiveTVParameter Param = null;
        private CSTimer timer = null;
        /// <summary>
        /// Held so OnExit can unregister the same delegate instance that SetID registered.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;

        public CompFuncLayerTvApp(Tizen.Tv.App.FirstScreen.Components.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // SetID does all setup: parameters, element, control and event registration.
            SetID(InstanceID);
        }

        ~CompFuncLayerTvApp()
        {
            Logger.Debug(string.Format("CompLiveTV Destructor {0}", ID));
        }

        public override void OnExit()
        {
            // Both kinds of handler are unregistered whichever source registered them.
            base.OnExit();
            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;
            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.AppInstall, this);
            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.AppUnInstall, this);
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            // The control is rebuilt only after Param and Elements exist, since the cache reads
            // Param.Source when it builds items.
            m_control = null;
            ParseInstanceID();
            Elements = new Element[] { new FuncLayerElement(this, Param) };
            CurrentElement = Elements[0];
            m_control = new Components.ComponentControl(this, new CacheFuncLayerTvApp(this));

            // Sources other than RF and TVPlus register no listener and never reload by event.
            switch(Param.Source)
            {
            case EParamSource.RF:
                delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
                SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
                break;
            case EParamSource.TVPlus:
                ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.AppInstall, this);
                ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.AppUnInstall, this);
                break;
            }
        }

        private void ParseInstanceID()
        {
            Param = new LiveTVParameter();
            LiveTVParameter.ResolveSourceValue(InstanceID, ref Param);
            DumpLiveTVParameter();
        }

        private void DumpLiveTVParameter()
        {
            Logger.Debug(string.Format("[LiveTV Parameter: {0}]", ID));
            Logger.Debug(string.Format("    - Source ({0}), HdmiPort ({1}/{2})", Param.Source, Param.HdmiPort, Param.MbrIndex));
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            Logger.Debug("Run Start");
            try
            {
                // If creation throws, timer stays null and OnReloadLayers silently does nothing.
                timer = BPI.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
                timer.SetHandler(this);
            }
            catch (Exception e)
            {
                Logger.Error("Can't create timer " + e.Message);
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            Logger.Debug(string.Format("[{0}][Event Received] {1}", InstanceID, sender));
            // Guards the reload to RF layers even though only RF layers register this handler.
            if(Param.Source == EParamSource.RF)
            {
                EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(OnReloadLayers), new EventManager.Object(null), EventManager.Priority.Low);
            }
        }

        public void OnChange(ConfigAdapter.EStrKey key, string changedValue)
        {
            switch (key)
            {
                case ConfigAdapter.EStrKey.AppInstall:
                case ConfigAdapter.EStrKey.AppUnInstall:
                    // Only a change whose value equals this package ID triggers a reload; other
                    // apps are ignored.
                    if(TVPLUS_APP_PACKAGE == changedValue)
                    {
                        Logger.Info(string.Format("{0} app is installed or uninstalled", TVPLUS_APP_PACKAGE));
                        EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(OnReloadLayers), new EventManager.Object(null), EventManager.Priority.Low);
                    }
                    break;
            }
        }

        private void OnReloadLayers(EventManager.Object obj)
        {
            if (timer != null)
            {
                // Stopping before starting resets any pending countdown, so a burst of events
                // within the delay yields one reload.
                timer.Stop(true);
                timer.Start("OnReloadLayers");
            }
        }

        public bool OnTimer()
        {
            // The reload sequence runs inside a CheckTime scope labelled with this component's ID.
            using (new CheckTime(string.Format("Reload child layers:{0}", ID)))
            {
                ReloadChild();
                UpdateElements();
                UpdateItem();
            }
            return false;
        }

        /// <summary>
        /// Factory matching the component allocation signature.
        /// </summary>
        public static Tizen.Tv.App.FirstScreen.Components.Component Alloc(Tizen.Tv.App.FirstScreen.Components.Component parent, string instanceId)
        {
            return new CompFuncLayerTvApp(parent, instanceId);
        }
    }
}
