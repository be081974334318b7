/*
 * Parses a "source.function" instance ID into a LiveTVParameter, wraps it in one FunctionElement,
 * and on selection asks TVKeyManager to launch the TV Key application that matches the function.
 * As in the other function components, the constructor's SetID call parses the ID before it builds
 * the element, so Param is set before anything reads it. After ExceptionCase.CheckSelectedAction
 * allows the selection, the BPI factory is paused and the selection is reported to KPIManager,
 * whether or not the function matched. The Content and Accelerator overrides build their strings
 * from Param.
 */
using System;


using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.LiveTV {
    public class CompFunctionTvKey : Component {
        public const string CLASS_ID = "s/livetv.func.tv_key";

        /// <summary>
        /// SetID here makes Param and the single element available right after construction.
        /// </summary>
        public CompFunctionTvKey(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId) {
            SetID(InstanceID);
        }

        ~CompFunctionTvKey() {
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
        /// A fresh LiveTVParameter is always created. Its fields are set only when the ID has
        /// exactly two dot-separated tokens, so "a.b" resolves while "a" or "a.b.c" keeps the
        /// defaults.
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

        /// <summary>
        /// Logs only Source and Function, although ContentInfo also reads HdmiPort and MbrIndex.
        /// </summary>
        private void DumpLiveTVParameter() {
            FSLogger.Debug("[LiveTV Parameter: " + ID + "]");
            FSLogger.Debug(String.Format("    - Source   ({0})", Param.Source));
            FSLogger.Debug(String.Format("    - Function [TV_KEY] => {0}", Param.Function));
        }

        public override void OnSelected(Element element) {
            base.OnSelected(element);

            // A false result from CheckSelectedAction returns before the launch, the pause and the
            // KPI report.
            if (!ExceptionCase.CheckSelectedAction(CLASS_ID, Param))
                return;

            // Home opens the Home app, EPG opens Guide and ChannelList opens ChannelList. Any
            // other function only logs an error.
            switch (Param.Function) {
                case ParamFunction.Home:
                    TVKeyManager.GetInstance().LaunchTVKeyApplication(TVKeyManager.TVKeyApp.Home);
                    break;

                case ParamFunction.EPG:
                    TVKeyManager.GetInstance().LaunchTVKeyApplication(TVKeyManager.TVKeyApp.Guide);
                    break;

                case ParamFunction.ChannelList:
                    TVKeyManager.GetInstance().LaunchTVKeyApplication(TVKeyManager.TVKeyApp.ChannelList);
                    break;

                default:
                    FSLogger.Error("Unknown TVKey function name.");
                    break;
            }

            // Runs for every selection that passed the check, including the default branch that
            // launched nothing.
            BPIFactory.GetInstance().Pause();
            KPIManager.SendSelect(this);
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
            return new CompFunctionTvKey(parent, instanceId);
        }

        /// <summary>
        /// Null until ParseInstanceID runs through the constructor's SetID call.
        /// </summary>
        public LiveTVParameter Param = null;
    }
}
