/*
 * Turns an instance ID of the form "source.function" into a LiveTVParameter, exposes it through
 * one FunctionElement, and on selection hands the source, HDMI port, MBR index and function to
 * LiveTVUtil.LaunchMbrRequest. The constructor calls SetID, which parses the ID before it builds
 * the element, so Param is filled in before any other member reads it. A selection that passes
 * ExceptionCase.CheckSelectedAction launches the request and then reports through KPIManager. The
 * Content and Accelerator overrides derive their strings from Param.
 */
using System;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;



namespace Tizen.Tv.App.CoBA.Components.LiveTV {
    public class CompFunctionMbr : TV.Service.CoBA.Core.Component {
        public const string CLASS_ID = "s/livetv.func.mbr";
        /// <summary>
        /// Calling SetID here means Param and the single element exist as soon as the object is
        /// built.
        /// </summary>
        public CompFunctionMbr(TV.Service.CoBA.Core.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId) {
            SetID(InstanceID);
        }

        ~CompFunctionMbr() {
            FSLogger.Debug("CompLiveTV Destructor " +  ID);
        }

        public override void OnExit() {
            base.OnExit();
        }

        /// <summary>
        /// Order matters: ParseInstanceID must run before the FunctionElement is created, because
        /// the element receives Param. Calling SetID again replaces both Param and Elements.
        /// </summary>
        public override void SetID(string instanceID) {
            base.SetID(instanceID);
            ParseInstanceID();

            Elements = new Element[]{
                new FunctionElement(this, Param)
            };
            CurrentElement = Elements[0];
        }

        /// <summary>
        /// Param is always replaced by a new LiveTVParameter. Only an ID that splits into exactly
        /// two dot-separated tokens fills it in. For example, "a.b" fills the fields, while "a.b.c"
        /// (three tokens) or "ab" (one token) leaves the defaults.
        /// </summary>
        private void ParseInstanceID() {
            Param = new LiveTVParameter();

            string[] tokens = InstanceID.Split('.');
            if ((tokens != null) && (tokens.Length == 2)) {
                // Param is passed by ref, so the resolver may set its fields or replace the object
                // itself.
                LiveTVParameter.ResolveSourceValue(tokens[0], ref Param);
                Param.Function = LiveTVParameter.ResolveFunctionValue(tokens[1]);
            }

            DumpLiveTVParameter();
        }

        private void DumpLiveTVParameter() {
            FSLogger.Debug("[LiveTV Parameter: " + ID + "]");
            FSLogger.Debug(String.Format("    - Source   ({0}), HdmiPort ({1}/{2})", Param.Source, Param.HdmiPort, Param.MbrIndex));
            FSLogger.Debug(String.Format("    - Function [MBR] => {0}", Param.Function));
        }

        /// <summary>
        /// The base handler always runs first. If CheckSelectedAction returns false, neither the
        /// launch nor the KPI report happens.
        /// </summary>
        public override void OnSelected(Element element) {
            base.OnSelected(element);

            if (!ExceptionCase.CheckSelectedAction(CLASS_ID, Param))
                return;

            LaunchFunction(Param.Source, Param.HdmiPort, Param.MbrIndex, Param.Function);
            KPIManager.SendSelect(this);
        }

        private void LaunchFunction(ParamSource source, int hdmiPort, int mbrIndex, ParamFunction function) {
            FSLogger.Debug(String.Format("Launching function >>>>> {0}.{1}.{2}", source, hdmiPort, function));
            // The function is passed by its enum name. The MBR index is sent here even though the
            // log line above leaves it out.
            LiveTVUtil.LaunchMbrRequest(source, hdmiPort, mbrIndex, false, function.ToString());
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
            return new CompFunctionMbr(parent, instanceId);
        }

        /// <summary>
        /// Stays null until ParseInstanceID runs from the constructor's SetID call.
        /// </summary>
        public LiveTVParameter Param = null;
    }
}
