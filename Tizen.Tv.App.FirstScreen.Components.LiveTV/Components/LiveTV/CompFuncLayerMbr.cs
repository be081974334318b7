/*
 * Component for the MBR function layer. It parses its instance ID into a LiveTVParameter, shows
 * one FuncLayerElement, and attaches a CacheFuncLayerMbr, which asks MbrManager for the functions
 * of the AV, component or HDMI input. Layers whose source is HDMI, LIVE or TVBOX register with
 * MbrManager, but only HDMI layers reload their children when an MBR state change arrives. OnExit
 * unregisters in every case. Param must be parsed in SetID before the element and cache are built.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    using Tizen.Tv.App.FirstScreen.Common;
    using Tizen.Tv.App.FirstScreen.Common.Util;
    using Tizen.Tv.App.FirstScreen.Manager.Source;
    using Tizen.Tv.App.FirstScreen.Presentation;

    public class CompFuncLayerMbr : Component, IMbrStateChangedListener
    {
        public const string CLASS_ID = "s/livetv.func_layer.mbr"; // not to be changed

        /// <summary>
        /// Filled by ParseInstanceID each time SetID runs.
        /// </summary>
        public LiveTVParameter Param = null;


        public CompFuncLayerMbr(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Runs the full setup from the constructor, so Param, the element and the cache exist
            // before first use.
            this.SetID(this.InstanceID);
        }

        ~CompFuncLayerMbr()
        {
            Logger.Debug($"CompLiveTV Destructor {this.ID}");
        }

        public override void OnExit()
        {
            base.OnExit();
            MbrManager.GetInstance().UnregisterEventHandler(this);
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            // The previous control is cleared and then rebuilt after Param and the element are
            // replaced.
            this.m_control = null;
            this.ParseInstanceID();

            // ---------- Element ------------
            this.Elements = new Element[] { new FuncLayerElement(this, this.Param) }; ;
            this.CurrentElement = this.Elements[0];

            // ---------- Component Cache ------------
            this.m_control = new ComponentControl(this, new CacheFuncLayerMbr(this));

            // LIVE and TVBOX layers register even though their events cause no reload. AV and COMP
            // layers do not register, so their children are never reloaded on MBR events.
            switch (this.Param.Source)
            {
                case EParamSource.HDMI:
                case EParamSource.LIVE:
                case EParamSource.TVBOX:
                    MbrManager.GetInstance().RegisterEventHandler(this);
                    break;
            }
        }

        private void ParseInstanceID()
        {
            this.Param = new LiveTVParameter();
            LiveTVParameter.ResolveSourceValue(this.InstanceID, ref this.Param);
            DumpLiveTVParameter();
        }

        private void DumpLiveTVParameter()
        {
            Logger.Debug($"[LiveTV Parameter: {this.ID}]");
            Logger.Debug($"    - Source ({this.Param.Source}), HdmiPort ({this.Param.HdmiPort}/{this.Param.MbrIndex})");
        }

        // Event Handler
        public void OnMbrStateChanged(MbrStateChangedEventArgs eventArgs)
        {
            Logger.Debug($"[{this.InstanceID}] {eventArgs.EventType} {eventArgs.Source} {eventArgs.OldSource}");

            // Only HDMI layers reload; LIVE and TVBOX layers receive the event but do nothing.
            switch (this.Param.Source)
            {
                case EParamSource.HDMI:
                    this.ReloadChild();
                    break;
                default:
                    break;
            }
        }

        // Allocator
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompFuncLayerMbr(parent, instanceId);
        }
    }
}
