using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Asks Bixby to say something about a state (natural language generation).
    /// </summary>
    public class NlgRequestCommand : CommandBase
    {
        protected NlgRequestCommand()
        {
            Command = "esem_request_nlg";
        }

        public NlgRequestCommand(NlgRequestInfo nlgRequestInfo, NlgParamMode nlgParamMode) : this()
        {
            if (nlgRequestInfo == null)
            {
                throw new ArgumentNullException("NlgReuqestInfo cannot be null");
            }

            nlgRequestInfo.RequestedAppName = BixbyInfo.AppName;
            nlgRequestInfo.CurrentStateIds = GetCurrentStateIds();
            nlgRequestInfo.NlgParamMode = Converter.NlgParamModeToString(nlgParamMode);

            Content = nlgRequestInfo;
        }

        /// <summary>
        /// The state ids of the app's current screen, as its OnScreenStateRequested gives them;
        /// empty without a callback.
        /// </summary>
        internal List<string> GetCurrentStateIds()
        {
            IPathRuleCallback callback = PathRuleClientImpl.Instance.PathRuleCallback;
            ScreenStateInfo screenStateInfo = callback?.OnScreenStateRequested();
            if (screenStateInfo == null || screenStateInfo.StateIds == null)
            {
                return new List<string>();
            }
            return screenStateInfo.StateIds;
        }
    }

    /// <summary>
    /// What an NLG request is about: the state, its rule, and the screen and result parameters to
    /// say.
    /// </summary>
    public class NlgRequestInfo : IData
    {
        [JsonProperty("requestedAppName")]
        internal string RequestedAppName { get; set; }

        [JsonProperty("stateId")]
        internal string StateId { get; set; }

        [JsonProperty("ruleId")]
        internal string PathRuleId { get; set; }

        [JsonProperty("currentStateIds")]
        internal List<string> CurrentStateIds { get; set; }

        [JsonProperty("nlgParamMode")]
        internal string NlgParamMode { get; set; }

        [JsonProperty("confirmMode", NullValueHandling = NullValueHandling.Ignore)]
        internal string ConfirmMode { get; set; }

        [JsonProperty("screenParameters")]
        internal List<NlgScreenParameter> ScreenParameters { get; set; } = new List<NlgScreenParameter>();

        [JsonProperty("resultParameters")]
        internal List<NlgResultParameter> ResultParameters { get; set; } = new List<NlgResultParameter>();

        public NlgRequestInfo(string stateId, string pathRuleId)
        {
            StateId = stateId;
            PathRuleId = pathRuleId;
        }

        /// <summary>
        /// A request for a state alone, with no path rule.
        /// </summary>
        public NlgRequestInfo(string stateId) : this(stateId, null)
        {
        }

        public void AddScreenParameter(string parameterName, string attributeName, string attributeValue)
        {
            ScreenParameters.Add(new NlgScreenParameter()
            {
                ParameterName = parameterName,
                AttributeName = attributeName,
                AttributeValue = attributeValue
            });
        }

        public void AddResultParameter(string name, string value)
        {
            ResultParameters.Add(new NlgResultParameter()
            {
                Name = name,
                Value = value
            });
        }

        public void DescribeContents(string prefix = "")
        {
            Log.Info(Configuration.LogTag, prefix + "- NlgRequestInfo");
            Log.Info(Configuration.LogTag, prefix + "  . RequestedAppName : " + RequestedAppName);
            Log.Info(Configuration.LogTag, prefix + "  . StateId          : " + StateId);
            Log.Info(Configuration.LogTag, prefix + "  . PathRuleId       : " + PathRuleId);
            Log.Info(Configuration.LogTag, prefix + "  . NlgParamMode     : " + NlgParamMode);
            Log.Info(Configuration.LogTag, prefix + "  . ConfirmMode      : " + ConfirmMode);
            foreach (NlgScreenParameter screenParameter in ScreenParameters)
            {
                screenParameter.DescribeContents(prefix + "  ");
            }
            foreach (NlgResultParameter resultParameter in ResultParameters)
            {
                resultParameter.DescribeContents(prefix + "  ");
            }
        }
    }
}
