/*
 * Runs one HTTP remote-key function for a live TV source, with the source and the function both
 * read from the instance ID. SetID parses the instance ID into a LiveTVParameter, then builds the
 * single FunctionElement around that parameter. When the element is selected, a guard check runs
 * first, and only if it passes is LaunchFunction called and a KPI select sent. LaunchFunction may
 * switch the input, then builds a URL from the IpControl config and the function, fires the
 * request, and pauses through BPIFactory. The KPI getters describe the same Param.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public class CompFunctionHttp : Component
    {
        /// <summary>
        /// Class identifier handed to the base constructor and to
        /// ExceptionCase.CheckSelectedAction, so the guard can apply rules for this component type.
        /// </summary>
        public const string CLASS_ID = "s/livetv.func.http";

        /// <summary>
        /// Replaced with a new object on every SetID call. The element built in SetID holds this
        /// same instance.
        /// </summary>
        public LiveTVParameter Param = null;

        public CompFunctionHttp(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            SetID(InstanceID);
        }

        ~CompFunctionHttp()
        {
            FSLogger.Debug("CompLiveTV Destructor " + ID);
        }

        public override void OnExit()
        {
            base.OnExit();
            return;
        }

        /// <summary>
        /// The order matters: ParseInstanceID must fill Param before the FunctionElement is built,
        /// because the element takes Param when it is created. Calling SetID again rebuilds Param,
        /// Elements and CurrentElement.
        /// </summary>
        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            ParseInstanceID();
            Elements = new Element[] { new FunctionElement(this, Param) };
            CurrentElement = Elements[0];

            return;
        }

        private void ParseInstanceID()
        {
            Param = new LiveTVParameter();

            // Only an ID with exactly one dot is resolved, for example "a.b" gives "a" as the
            // source part and "b" as the function part. "a" or "a.b.c" leaves Param at its
            // defaults, which are still logged.
            string[] sval = InstanceID.Split('.');
            if (sval != null && sval.Length == 2)
            {
                LiveTVParameter.ResolveSourceValue(sval[0], ref Param);
                Param.Function = LiveTVParameter.ResolveFunctionValue(sval[1]);
            }

            DumpLiveTVParameter();
        }

        private void DumpLiveTVParameter()
        {
            FSLogger.Debug("[LiveTV Parameter: " + ID + "]");
            FSLogger.Debug($"    - Source   ({Param.Source}), HdmiPort ({Param.HdmiPort}/{Param.MbrIndex})");
            FSLogger.Debug($"    - Function [HTTP] => {Param.Function}");
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // A failed guard returns before any source change, HTTP request or KPI report.
            if (ExceptionCase.CheckSelectedAction(CLASS_ID, Param) != true)
            {
                return;
            }

            LaunchFunction(Param.Source, Param.HdmiPort, Param.MbrIndex, Param.Function);
            KPIManager.SendSelect(this);
        }

        private void LaunchFunction(ParamSource source, int hdmiPort, int mbrIndex, ParamFunction function)
        {
            FSLogger.Debug(string.Format("Launching function >>>>> {0}.{1}.{2}", source, hdmiPort, function));

            // If the matching input is not already current, it switches to the HDMI port and MBR
            // index from Param. This happens before the config is checked, so an unknown MVPD
            // still leaves the input changed.
            if (Singleton<MbrManager>.GetInstance().CheckCurrentSource(LiveTVUtil.GetSourceType(source, hdmiPort)) != true)
            {
                LiveTVUtil.ChangeSource(ParamSource.HDMI, hdmiPort, mbrIndex, false);
            }

            string url = null;
            string mvpd;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.IpControl, out mvpd);

            // The base URL depends only on the IpControl config string. Any value outside the two
            // known cases logs an error, pauses and sends no request.
            switch (mvpd)
            {
                case "livetv_dish":
                    {
                        url = "http://localhost:4000/api/v1/dish/remotekeycommand/";
                        break;
                    }
                case "livetv_directv":
                    {
                        url = "http://localhost:4000/api/v1/directv/remotekeycommand/";
                        break;
                    }
                default:
                    {
                        FSLogger.Error("Unknown Selected MVPD (" + mvpd + ") for HTTP function !!!! " + ID);
                        BPIFactory.GetInstance().Pause();
                        return;
                    }
            }

            // The function name is appended to the base URL: Home adds "Menu", EPG adds "Guide",
            // Recording adds "DVR". Any other function pauses without a request.
            switch (function)
            {
                case ParamFunction.Home:
                    {
                        url = url + "Menu";
                        break;
                    }
                case ParamFunction.EPG:
                    {
                        url = url + "Guide";
                        break;
                    }
                case ParamFunction.Recording:
                    {
                        url = url + "DVR";
                        break;
                    }
                default:
                    {
                        FSLogger.Error("Unknown HTTP function !!!! " + ID);
                        BPIFactory.GetInstance().Pause();
                        return;
                    }
            }

            // The request is asynchronous, so Pause runs without waiting for it.
            LiveTVUtil.DoHttpRequestAsync(url);
            BPIFactory.GetInstance().Pause();

            return;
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
            return new CompFunctionHttp(parent, instanceId);
        }
    }
}
