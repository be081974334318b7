/*
 * Parses the instance ID into a LiveTVParameter, and on selection sends an RVU key request whose
 * key name is translated from the parsed function. SetID runs from the constructor: it parses the
 * ID into Param and then rebuilds the single FunctionElement around it. Selection passes the
 * ExceptionCase gate first, then launches, then reports a KPI select event. Source, HDMI port and
 * MBR index are parsed and logged, but only the function reaches the RVU request.
 */
using Tizen.Tv.App.FirstScreen.Components.LiveTV;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Manager;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class CompFunctionRvu : Component
    {
        public const string CLASS_ID = "s/livetv.func.rvu";
        public LiveTVParameter Param = null;

        public CompFunctionRvu
            (
            Component parent,
            string instanceId
            ) : base(parent, CLASS_ID, instanceId)
        {
            SetID(InstanceID);
        }

        ~CompFunctionRvu()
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
            // ParseInstanceID reads InstanceID rather than the argument, so the order after
            // base.SetID matters.
            ParseInstanceID();

            // Param is replaced by every parse, so the element list is recreated to point at the
            // new instance.
            Elements = new Presentation.Element[] { new FunctionElement(this, Param) };
            CurrentElement = Elements[0];
        }

        private void ParseInstanceID()
        {
            Param = new LiveTVParameter();

            // Only a two-part ID (one dot, e.g. "a.b") resolves source and function; any other
            // count keeps the defaults of a fresh LiveTVParameter.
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
            Logger.Debug($"    - Source   ({Param.Source}), HdmiPort ({Param.HdmiPort}/{Param.MbrIndex})");
            Logger.Debug($"    - Function [RVU] => {Param.Function}");
        }

        public override void OnSelected(Presentation.Element element)
        {
            base.OnSelected(element);

            // A refused gate skips both the RVU request and the KPI event.
            if (!ExceptionCase.CheckSelectedAction(CLASS_ID, Param))
            {
                return;
            }

            // Only the function is passed on; source and port serve the log and the KPI overrides
            // alone.
            LaunchRvuFunction(Param.Function);
            KPIManager.SendSelect(this);
        }

        private void LaunchRvuFunction(EParamFunction function)
        {
            Logger.Debug($"Launching RVU function >>>>> {function}");

            string functionString;
            // Maps the parsed function to the RVU key name: Home gives "Menu", EPG gives "Guide",
            // Recording gives "DVR", and any other function gives "".
            switch (function)
            {
                case EParamFunction.Home:
                    functionString = "Menu";
                    break;
                case EParamFunction.EPG:
                    functionString = "Guide";
                    break;
                case EParamFunction.Recording:
                    functionString = "DVR";
                    break;
                default:
                    functionString = "";
                    break;
            }

            // The request is sent even when functionString is "" from the default case.
            LiveTVUtil.LaunchRvu("key", functionString);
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

        public static Component Alloc(Component parent, string instanceId)
        {
            // Factory with the common (parent, instanceId) signature; each call returns a new
            // instance.
            return new CompFunctionRvu(parent, instanceId);
        }
    }
}
