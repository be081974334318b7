/*
 * Parses the instance ID into a LiveTVParameter, and on selection asks TVKeyManager to open the TV
 * key application that matches the parsed function. The constructor runs SetID, which parses the
 * ID and binds a single FunctionElement to the resulting Param. After the ExceptionCase gate, the
 * component launches by function, pauses BPI and reports a KPI select event. The KPI and
 * accelerator overrides read the same Param.
 */
using Tizen.Tv.App.FirstScreen.Components.LiveTV;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Manager;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class CompFunctionTvKey : Component
    {
        public const string CLASS_ID = "s/livetv.func.tv_key";
        public LiveTVParameter Param = null;

        public CompFunctionTvKey
            (
            Component parent,
            string instanceId
            ) : base(parent, CLASS_ID, instanceId)
        {
            SetID(InstanceID);
        }

        ~CompFunctionTvKey()
        {
            Logger.Debug($"CompLiveTV Destructor {ID}");
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            // ParseInstanceID uses the InstanceID property, so it must follow base.SetID.
            ParseInstanceID();

            // Rebuilt on each SetID because Param is a new object after every parse.
            Elements = new Presentation.Element[] { new FunctionElement(this, Param) };
            CurrentElement = Elements[0];
        }

        private void ParseInstanceID()
        {
            Param = new LiveTVParameter();

            // Exactly two dot-separated parts are required; for example, "a.b" sets source and
            // function, while "a.b.c" leaves a default Param.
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
            // Only the source is logged, because HDMI port and MBR index play no part in this
            // launch.
            Logger.Debug($"    - Source   ({Param.Source})");
            Logger.Debug($"    - Function [TV_KEY] => {Param.Function}");
        }

        public override void OnSelected(Presentation.Element element)
        {
            base.OnSelected(element);

            // A refused gate skips the launch, the BPI pause and the KPI event.
            if (!ExceptionCase.CheckSelectedAction(CLASS_ID, Param))
            {
                return;
            }

            // Home opens the Home key application and EPG opens ContentInfo; any other function is
            // only logged.
            switch (Param.Function)
            {
                case EParamFunction.Home:
                    Singleton<TVKeyManager>.GetInstance().LaunchTVKeyApplication(TVKeyManager.ETVKeyApp.Home);
                    break;
                case EParamFunction.EPG:
                    Singleton<TVKeyManager>.GetInstance().LaunchTVKeyApplication(TVKeyManager.ETVKeyApp.ContentInfo);
                    break;
                default:
                    Logger.Error("Unknown TVKey function name.");
                    break;
            }

            // The pause and the KPI event run for every function that passed the gate, including
            // an unknown one that launched nothing.
            BPI.GetInstance().Pause();
            KPIManager.SendSelect(this);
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
        /// Factory with the common (parent, instanceId) signature; each call returns a new
        /// instance.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompFunctionTvKey(parent, instanceId);
        }
    }
}
