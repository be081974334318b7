/*
 * A JSON-bound criteria handler holding a type, value and value type under CH_-prefixed keys, with
 * a method that logs them.
 */
using Newtonsoft.Json;

namespace Tizen.Uix.Bixby
{
    public class CriteriaHandler : IData
    {
        /// <summary>
        /// The JSON keys differ from the property names, so they must be matched exactly when
        /// parsing.
        /// </summary>
        [JsonProperty("CH_Type")]
        public string Type { get; set; }

        [JsonProperty("CH_Value")]
        public string Value { get; set; }

        [JsonProperty("CH_ValueType")]
        public string ValueType { get; set; }

        public void DescribeContents(string prefix = "")
        {
            Log.Info(Configuration.LogTag, prefix + "- CriteriaHandler");
            Log.Info(Configuration.LogTag, prefix + "  . Type      : " + Type);
            Log.Info(Configuration.LogTag, prefix + "  . Value     : " + Value);
            Log.Info(Configuration.LogTag, prefix + "  . ValueType : " + ValueType);
        }
    }
}
