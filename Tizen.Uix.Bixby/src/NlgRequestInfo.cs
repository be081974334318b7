/*
 * Two internal data holders that Newtonsoft.Json maps to the keys in their JsonProperty
 * attributes. One carries a parameter name with an attribute name and value; the other carries a
 * name/value pair. Each implements IData by writing its fields to the log under
 * Configuration.LogTag, one Info line per field.
 */
using Newtonsoft.Json;

namespace Tizen.Uix.Bixby
{
    internal class NlgScreenParameter : IData
    {
        [JsonProperty("parameterName")]
        internal string ParameterName { get; set; }

        [JsonProperty("attributeName")]
        internal string AttributeName { get; set; }

        [JsonProperty("attributeValue")]
        internal string AttributeValue { get; set; }

        /// <summary>
        /// The prefix goes in front of every line, so a parent object can pass a longer prefix to
        /// indent nested output.
        /// </summary>
        public void DescribeContents(string prefix = "")
        {
            Log.Info(Configuration.LogTag, prefix + "- NlgScreenParameter");
            Log.Info(Configuration.LogTag, prefix + "  . ParameterName  : " + ParameterName);
            Log.Info(Configuration.LogTag, prefix + "  . AttributeName  : " + AttributeName);
            Log.Info(Configuration.LogTag, prefix + "  . AttributeValue : " + AttributeValue);
        }
    }

    internal class NlgResultParameter : IData
    {
        [JsonProperty("name")]
        internal string Name { get; set; }

        [JsonProperty("value")]
        internal string Value { get; set; }

        public void DescribeContents(string prefix = "")
        {
            Log.Info(Configuration.LogTag, "- NlgResultParameter");
            Log.Info(Configuration.LogTag, "  . Name  : " + Name);
            Log.Info(Configuration.LogTag, "  . Value : " + Value);
        }
    }
}
