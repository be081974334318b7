/*
 * Parses the instance ID into a LiveTVParameter, and when the user selects the component's single
 * element, asks LiveTVUtil to launch the parsed function as an MBR request. The constructor calls
 * SetID, which parses the ID into Param and then builds one FunctionElement bound to that Param.
 * Selection must pass the ExceptionCase gate before the launch and the KPI select event. The KPI
 * and accelerator overrides read the same Param, so they always reflect the most recently parsed
 * ID.
 */
using Tizen.Tv.App.FirstScreen.Components.LiveTV;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Manager;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class CompFunctionMbr : Component
    {
        public const string CLASS_ID = "s/livetv.func.mbr";
        public LiveTVParameter Param = null;

        public CompFunctionMbr
            (
            Component parent,
            string instanceId
            ) : base(parent, CLASS_ID, instanceId)
        {
            SetID(InstanceID);
        }

        ~CompFunctionMbr()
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
            // ParseInstanceID reads the InstanceID property, not the argument, so it has to run
            // after base.SetID.
            ParseInstanceID();

            // Each parse replaces Param with a new object, so the element is rebuilt here to hold
            // the current Param rather than an earlier one.
            Elements = new Presentation.Element[] { new FunctionElement(this, Param) };
            CurrentElement = Elements[0];
        }

        private void ParseInstanceID()
        {
            Param = new LiveTVParameter();

            // Source and Function are filled only when the ID splits into exactly two parts. For
            // example, "a.b" gives 2 parts, while "a.b.c" (3 parts) or "a" (1 part) leaves Param
            // at its defaults, which are still logged and later used.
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
            Logger.Debug($"    - Function [MBR] => {Param.Function}");
        }

        public override void OnSelected(Presentation.Element element)
        {
            base.OnSelected(element);

            // When the gate refuses, nothing is launched and no KPI select event is sent.
            if (!ExceptionCase.CheckSelectedAction(CLASS_ID, Param))
            {
                return;
            }

            LaunchFunction(Param.Source, Param.HdmiPort, Param.MbrIndex, Param.Function);
            KPIManager.SendSelect(this);
        }

        private void LaunchFunction(EParamSource source, int hdmiPort, int mbrIndex, EParamFunction function)
        {
            Logger.Debug($"Launching function >>>>> {source}.{hdmiPort}.{function}");

            // The function is passed on as its enum member name, produced by ToString.
            LiveTVUtil.LaunchMbrRequest(source, hdmiPort, mbrIndex, false, function.ToString());
        }
        public override string ContentType()
        {
            // All three KPI content values come from the parsed Param; the accelerator overrides
            // below report a fixed "function" type and the function's KPI name.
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
        /// Static factory with the (parent, instanceId) signature; each call returns a new
        /// instance.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompFunctionMbr(parent, instanceId);
        }
    }
}
