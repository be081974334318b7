/*
 * Component for the TV-key function layer. It parses its instance ID into a LiveTVParameter, shows
 * one FuncLayerElement, and gets its children from CacheFuncLayerTvKey. The constructor registers
 * with TVKeyManager, and SetID registers for source list changes regardless of source. Either
 * event calls ReloadChild directly, without the timer or event queue the TV-app layer uses. OnExit
 * removes both registrations.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    using Tizen.Tv.App.FirstScreen.Common;
    using Tizen.Tv.App.FirstScreen.Common.Util;
    using Tizen.Tv.App.FirstScreen.Manager.Source;
    using Tizen.Tv.App.FirstScreen.Presentation;

    public class CompFuncLayerTvKey : Tizen.Tv.App.FirstScreen.Components.Component, ITVKeyStatusListener
    {
        public const string CLASS_ID = "s/livetv.func_layer.tv_key";

        public LiveTVParameter Param = null;
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;

        public CompFuncLayerTvKey(Tizen.Tv.App.FirstScreen.Components.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            SetID(InstanceID);
            // Registered only after SetID, so Param and the control exist before any key status
            // callback can reload children.
            Singleton<TVKeyManager>.GetInstance().RegisterEventHandler(this);
        }

        ~CompFuncLayerTvKey()
        {
            Logger.Debug(string.Format("CompLiveTV Destructor {0}", ID));
        }

        public override void OnExit()
        {
            base.OnExit();
            Singleton<TVKeyManager>.GetInstance().UnregisterEventHandler(this);
            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            // Cleared so a later unregister does not reuse the old delegate.
            delegateSourceListChangedEvent = null;
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            m_control = null;
            ParseInstanceID();
            Elements = new Element[] { new FuncLayerElement(this, Param) };
            CurrentElement = Elements[0];
            m_control = new Components.ComponentControl(this, new CacheFuncLayerTvKey(this));
            // Unlike the TV-app layer, this listens for source list changes for every source.
            delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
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
            Logger.Debug(string.Format("    - Source ({0})", Param.Source));
        }

        public void OnTVKeyStatusChanged(bool isEnabled)
        {
            // A disable event does nothing, so children built while enabled stay until the next
            // reload.
            if (isEnabled)
            {
                Logger.Debug("Reload Child");
                ReloadChild();
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            Logger.Debug(string.Format("[{0}][Event Received] {1}", InstanceID, sender));
            // Every event reloads immediately on the calling thread; bursts are not coalesced.
            ReloadChild();
        }

        public static Tizen.Tv.App.FirstScreen.Components.Component Alloc(Tizen.Tv.App.FirstScreen.Components.Component parent, string instanceId)
        {
            // Factory matching the component allocation signature.
            return new CompFuncLayerTvKey(parent, instanceId);
        }
    }
}
