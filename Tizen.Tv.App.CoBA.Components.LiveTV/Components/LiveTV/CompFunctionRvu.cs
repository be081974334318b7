/*
 * Parses an instance ID of the form "source.function" into a LiveTVParameter in the same way as
 * the other function components, and wraps that parameter in one FunctionElement. When the element
 * is selected and ExceptionCase.CheckSelectedAction allows it, the function is mapped to a tab
 * name and passed to LiveTVUtil.LaunchRvu, and then the selection goes to KPIManager. Only
 * Param.Function affects the launch. Source, HdmiPort and MbrIndex feed only the debug log and the
 * KPI content strings. SetID must parse the ID before it creates the element, because the element
 * takes Param.
 */
using System;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.System.Mbr;



namespace Tizen.Tv.App.CoBA.Components.LiveTV {
    public class CompFunctionRvu : TV.Service.CoBA.Core.Component {
        public const string CLASS_ID = "s/livetv.func.rvu";

        /// <summary>
        /// SetID runs here so Param and Elements are ready once construction ends.
        /// </summary>
        public CompFunctionRvu(TV.Service.CoBA.Core.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId) {
            SetID(InstanceID);
        }

        ~CompFunctionRvu() {
            FSLogger.Debug("CompLiveTV Destructor " +  ID);
        }

        public override void OnExit() {
            base.OnExit();
        }

        public override void SetID(string instanceID) {
            base.SetID(instanceID);
            ParseInstanceID();

            Elements = new Element[]{
                new FunctionElement(this, Param)
            };
            CurrentElement = Elements[0];
        }

        /// <summary>
        /// Param is rebuilt on every call. Its fields are resolved only when the ID has exactly two
        /// dot-separated tokens. Otherwise the new LiveTVParameter keeps its defaults.
        /// </summary>
        private void ParseInstanceID() {
            Param = new LiveTVParameter();

            string[] tokens = InstanceID.Split('.');
            if ((tokens != null) && (tokens.Length == 2)) {
                LiveTVParameter.ResolveSourceValue(tokens[0], ref Param);
                Param.Function = LiveTVParameter.ResolveFunctionValue(tokens[1]);
            }

            DumpLiveTVParameter();
        }

        private void DumpLiveTVParameter() {
            FSLogger.Debug("[LiveTV Parameter: " + ID + "]");
            FSLogger.Debug(String.Format("    - Source   ({0}), HdmiPort ({1}/{2})", Param.Source, Param.HdmiPort, Param.MbrIndex));
            FSLogger.Debug(String.Format("    - Function [RVU] => {0}", Param.Function));
        }

        /// <summary>
        /// After the base handler, a false result from CheckSelectedAction skips both the launch
        /// and the KPI report.
        /// </summary>
        public override void OnSelected(Element element) {
            base.OnSelected(element);

            if (!ExceptionCase.CheckSelectedAction(CLASS_ID, Param))
                return;

            // Only the function is passed on. The source fields play no part in an RVU launch.
            LaunchRvuFunction(Param.Function);
            KPIManager.SendSelect(this);
        }

        /// <summary>
        /// Maps the function to a tab: Home gives "Menu", EPG gives "Guide" and Recording gives
        /// "DVR". Any other function leaves tabStr empty, and LaunchRvu is still called with that
        /// empty tab.
        /// </summary>
        private void LaunchRvuFunction(ParamFunction function) {
            FSLogger.Debug(String.Format("Launching RVU function >>>>> {0}", function));

            string tabStr = "";
            switch (function) {
                case ParamFunction.Home:
                    tabStr = "Menu";
                    break;

                case ParamFunction.EPG:
                    tabStr = "Guide";
                    break;

                case ParamFunction.Recording:
                    tabStr = "DVR";
                    break;

                default:
                    tabStr = "";
                    break;
            }

            LiveTVUtil.LaunchRvu("key", tabStr);
        }

        public override string ContentType() {
            return LiveTVKPI.ContentType(Param.Source);
        }

        public override string ContentInfo() {
            return LiveTVKPI.ContentInfo(Param.Source, Param.HdmiPort, Param.MbrIndex);
        }

        public override string AcceleratorSectionInfo() {
            return "";
        }

        public override string AcceleratorType() {
            return "function";
        }

        public override string AcceleratorInfo() {
            return LiveTVKPI.FunctionName(Param.Function);
        }

        public static Component Alloc(TV.Service.CoBA.Core.Component parent, string instanceId) {
            return new CompFunctionRvu(parent, instanceId);
        }

        /// <summary>
        /// Null until the constructor's SetID call reaches ParseInstanceID.
        /// </summary>
        public LiveTVParameter Param = null;
    }
}
