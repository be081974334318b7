/*
 * Defines the HTTP function preview layer component and its single element. Construction passes
 * the instance ID to SetID, which parses it into Param, builds the element, and attaches a
 * ComponentControl backed by CacheFuncLayerHttp, whose GetItems reads that Param. For HDMI sources
 * the component listens to MbrManager state changes and reloads its children on each change. It
 * stops listening in OnExit.
 */
namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    using Tizen.TV.Service.CoBA.BPI;
    using Tizen.TV.Service.CoBA.Common;
    using Tizen.TV.Service.CoBA.Core;
    using Tizen.TV.Service.CoBA.Core.Manager;

    public class CompFuncLayerHttp : Component, IMbrStateChangedListener
    {
        public const string CLASS_ID = "s/livetv.func_layer.http";
        public LiveTVParameter Param = null;

        public CompFuncLayerHttp(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            SetID(InstanceID);
        }

        ~CompFuncLayerHttp()
        {
            FSLogger.Debug("CompLiveTV Destructor " + ID);
        }

        public override void OnExit()
        {
            base.OnExit();
            Singleton<MbrManager>.GetInstance().UnregisterEventHandler(this);
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            m_control = null;

            // Order matters here: Param must be parsed before the cache is created, because
            // CacheFuncLayerHttp reads component.Param when listing children.
            ParseInstanceID();

            Elements = new Element[] { new FuncLayerElement(this, Param) };
            CurrentElement = Elements[0];
            m_control = new ComponentControl(this, new CacheFuncLayerHttp(this));

            // Only HDMI registers for MBR events, which matches the cache returning no items for
            // any other source.
            switch (Param.Source)
            {
                case ParamSource.HDMI:
                    Singleton<MbrManager>.GetInstance().RegisterEventHandler(this);
                    break;
            }
        }

        //Access Point component Format: <Tab>.<Function> = <Function>/<iHDMI-Port>.<MbrIndex>
        //ex: HDMI1 = 6/12
        void ParseInstanceID()
        {
            Param = new LiveTVParameter();
            // The whole InstanceID is resolved as a source value, with no function part split off.
            LiveTVParameter.ResolveSourceValue(InstanceID, ref Param);

            DumpLiveTVParameter();
        }

        void DumpLiveTVParameter()
        {
            FSLogger.Debug("[LiveTV Parameter: " + ID + "]");
            FSLogger.Debug(string.Format("    - Source ({0}), HdmiPort ({1}/{2})", Param.Source, Param.HdmiPort, Param.MbrIndex));
        }

        //---------------------------------------------------------
        // MbrManager Event Handling
        //---------------------------------------------------------
        public void OnMbrStateChanged(MbrStateChangedEventArgs eventArgs)
        {
            FSLogger.Debug(string.Format("[{0}] {1} {2} {3}", InstanceID, eventArgs.EventType, eventArgs.Source, eventArgs.OldSource));
            // ReloadChild lets the child list follow changes in the STB key map that the cache
            // filters against.
            if (Param.Source == ParamSource.HDMI)
            {
                ReloadChild();
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompFuncLayerHttp(parent, instanceId);
        }
    }

    class FuncLayerElement : Element
    {
        public LiveTVParameter Param = null;

        public FuncLayerElement(Entity parent, LiveTVParameter param) : base(parent, null)
        {
            Param = param;
        }

        public override void Update()
        {
            // The preview JSON is produced from a fresh UIDataPreviewLayer on every update; Param
            // is not read here.
            UIJson = ResourcePreviewLayer.GeneratePreviewLayer(new UIDataPreviewLayer());
        }
    }
}
