/*
 * Component for the RVU function layer. It parses its instance ID into a LiveTVParameter, shows
 * one FuncLayerElement, and attaches a CacheFuncLayerRvu whose three children are fixed. Unlike
 * the HTTP and MBR layers, it does not listen to MbrManager, so nothing reloads its children on
 * MBR events, and OnExit only does the base work. Param is parsed before the element and cache are
 * built.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    using Tizen.Tv.App.FirstScreen.Common;
    using Tizen.Tv.App.FirstScreen.Common.Util;
    using Tizen.Tv.App.FirstScreen.Presentation;

    public class CompFuncLayerRvu : Component
    {
        public const string CLASS_ID = "s/livetv.func_layer.rvu"; // not to be changed

        public LiveTVParameter Param = null;


        public CompFuncLayerRvu(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // The whole setup runs during construction.
            this.SetID(this.InstanceID);
        }

        ~CompFuncLayerRvu()
        {
            Logger.Debug($"CompLiveTV Destructor {this.ID}");
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            // The old control is cleared first and replaced once Param and the element are
            // rebuilt.
            this.m_control = null;
            this.ParseInstanceID();

            // ---------- Element ------------
            this.Elements = new Element[] { new FuncLayerElement(this, this.Param) }; ;
            this.CurrentElement = this.Elements[0];

            // ---------- Component Cache ------------
            this.m_control = new ComponentControl(this, new CacheFuncLayerRvu(this));
        }

        private void ParseInstanceID()
        {
            this.Param = new LiveTVParameter();
            // The whole instance ID is taken as the source value, with no function part.
            LiveTVParameter.ResolveSourceValue(this.InstanceID, ref this.Param);
            DumpLiveTVParameter();
        }

        private void DumpLiveTVParameter()
        {
            Logger.Debug($"[LiveTV Parameter: {this.ID}]");
            Logger.Debug($"    - Source ({this.Param.Source}), HdmiPort ({this.Param.HdmiPort}/{this.Param.MbrIndex})");
        }

        // Allocator
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompFuncLayerRvu(parent, instanceId);
        }

    }
}
