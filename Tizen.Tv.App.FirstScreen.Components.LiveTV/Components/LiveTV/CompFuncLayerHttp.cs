/*
 * Component for the HTTP function layer. It parses its instance ID into a LiveTVParameter, shows
 * one FuncLayerElement, and attaches a CacheFuncLayerHttp, which supplies children only for HDMI
 * sources. HDMI layers also listen to MbrManager and reload their children on any MBR state
 * change. OnExit removes that listener. SetID runs from the constructor and must parse Param
 * before it builds the element and cache, because both read Param.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    using Tizen.Tv.App.FirstScreen.Common;
    using Tizen.Tv.App.FirstScreen.Common.Util;
    using Tizen.Tv.App.FirstScreen.Manager.Source;
    using Tizen.Tv.App.FirstScreen.Presentation;

    public class CompFuncLayerHttp : Component, IMbrStateChangedListener
    {
        public const string CLASS_ID = "s/livetv.func_layer.http"; // not to be changed

        /// <summary>
        /// Set by ParseInstanceID during SetID and replaced on each SetID call.
        /// </summary>
        public LiveTVParameter Param = null;
        public CompFuncLayerHttp(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Parses the ID and builds the element and cache at once, so the component is usable
            // as soon as the constructor returns.
            this.SetID(this.InstanceID);
        }

        ~CompFuncLayerHttp()
        {
            Logger.Debug($"CompLiveTV Destructor {this.ID}");
        }

        public override void OnExit()
        {
            base.OnExit();
            // Runs for every source, not only the HDMI ones that registered.
            MbrManager.GetInstance().UnregisterEventHandler(this);
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            // The old control is dropped before the new Param is parsed. A fresh control is
            // created only after the element exists.
            this.m_control = null;
            this.ParseInstanceID();

            // ---------- Element ------------
            this.Elements = new Element[] { new FuncLayerElement(this, this.Param) }; ;
            this.CurrentElement = this.Elements[0];

            // ---------- Component Cache ------------
            this.m_control = new ComponentControl(this, new CacheFuncLayerHttp(this));

            // Only HDMI layers listen for MBR changes, which matches the cache, since it only
            // yields children for HDMI.
            switch (this.Param.Source)
            {
                case EParamSource.HDMI:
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

            // Any MBR event reloads the children of an HDMI layer, whatever its type or source;
            // other layers ignore it.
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
            return new CompFuncLayerHttp(parent, instanceId);
        }

    }
}
