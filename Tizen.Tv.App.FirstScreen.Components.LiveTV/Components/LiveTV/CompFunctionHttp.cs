/*
 * Selecting this component moves the TV to the HDMI input named in its instance ID if needed, then
 * sends an asynchronous HTTP remote-key request built from the IpControl config value and the
 * parsed function. SetID runs from the constructor and parses the instance ID into Param. It then
 * builds the single FunctionElement around that Param. OnSelected, LaunchFunction and the KPI
 * overrides all read that same Param.
 */
using System;

using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Manager.Source;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class CompFunctionHttp : Component
    {
        public const string CLASS_ID = "s/livetv.func.http";

        public LiveTVParameter Param = null;
        public CompFunctionHttp(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Runs the parse and builds the element during construction, so Param and Elements are
            // ready before any selection or KPI call.
            SetID(base.InstanceID);
        }

        ~CompFunctionHttp()
        {
            Logger.Debug(string.Format("CompLiveTV Destructor {0}", ID));
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID); // this can change 'instanceID' so instanceID should be handled under here
            ParseInstanceID();
            // This must follow ParseInstanceID, because FunctionElement is handed the Param object
            // that the parse just created.
            Elements = new Element[] { new FunctionElement(this, Param) };
            CurrentElement = Elements[0]; // set default focus
        }

        void ParseInstanceID()
        {
            // A new Param is made on every parse, so no earlier values carry over. If the ID does
            // not split into exactly two parts, Param keeps its default values.
            Param = new LiveTVParameter();

            string[] matches = base.InstanceID.Split('.');
            // For example, "a.b" splits into two parts and both get resolved. "a.b.c" or an ID
            // with no dot is skipped.
            if (2 == matches.Length)
            {
                LiveTVParameter.ResolveSourceValue(matches[0], ref Param);
                Param.Function = LiveTVParameter.ResolveFunctionValue(matches[1]);
            }

            DumpLiveTVParameter();
        }

        void DumpLiveTVParameter()
        {
            Logger.Debug(string.Format("[LiveTV Parameter: {0}]", ID));
            Logger.Debug(string.Format("    - Source   ({0}), HdmiPort ({1}/{2})", Param.Source, Param.HdmiPort, Param.MbrIndex));
            Logger.Debug(string.Format("    - Function [HTTP] => {0}", Param.Function));
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // The function is launched and the KPI select is sent only when CheckSelectedAction
            // returns true. Otherwise nothing happens beyond base.OnSelected.
            if (!ExceptionCase.CheckSelectedAction(CLASS_ID, Param))
            {
            }
            else
            {
                LaunchFunction(Param.Source, Param.HdmiPort, Param.MbrIndex, Param.Function);
                KPIManager.SendSelect(this);
            }
        }

        void LaunchFunction(EParamSource source, int hdmiPort, int mbrIndex, EParamFunction function)
        {
            Logger.Debug(string.Format("Launching function >>>>> {0}.{1}.{2}", source, hdmiPort, function));

            // The source is changed only when the current source differs from the one derived from
            // Param.Source and the port. ChangeSource is always asked for HDMI with the parsed
            // port and MBR index.
            if (!MbrManager.GetInstance().CheckCurrentSource(LiveTVUtil.GetSourceType(source, hdmiPort)))
            {
                LiveTVUtil.ChangeSource(EParamSource.HDMI, hdmiPort, mbrIndex);
            }

            string hostUrl = null;

            /* Enhanced Pay TV MVPD KPI */
            string mvpdValue;
            // The boolean result is not checked, and the switch acts only on mvpdValue. Any value
            // other than the two recognized ones logs an error, pauses BPI and returns without
            // sending a request.
            bool rst = ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.IpControl, out mvpdValue);
            switch (mvpdValue)
            {
                case "livetv_dish":
                    hostUrl = "http://localhost:4000/api/v1/dish/remotekeycommand/";
                    break;
                case "livetv_directv":
                    hostUrl = "http://localhost:4000/api/v1/directv/remotekeycommand/";
                    break;
                default:
                    Logger.Error(string.Format("Unknown Selected MVPD ({0}) for HTTP function !!!! {1}", mvpdValue, ID));
                    BPI.GetInstance().Pause();
                    return;
            }

            // Appends the key name to the base URL. For example, EPG with a recognized config
            // value gives that value's base URL followed by "Guide". Any function other than Home,
            // EPG or Recording pauses BPI and returns with nothing sent.
            switch (function)
            {
                case EParamFunction.Home:
                    hostUrl += "Menu";
                    break;
                case EParamFunction.EPG:
                    hostUrl += "Guide";
                    break;
                case EParamFunction.Recording:
                    hostUrl += "DVR";
                    break;
                default:
                    Logger.Error(string.Format("Unknown HTTP function !!!! {0}", ID));
                    BPI.GetInstance().Pause();
                    return;
            }

            // The request is not awaited, so Pause runs right after it is started. Every exit
            // after the source check pauses BPI.
            LiveTVUtil.DoHttpRequestAsync(hostUrl);
            BPI.GetInstance().Pause();
        }

        #region ========================== KPI ============================

        /// <summary>
        /// The KPI overrides report values derived from the parsed Param. The section info is
        /// always empty and the type is always "function".
        /// </summary>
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

        #endregion

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompFunctionHttp(parent, instanceId);
        }
    }
}
