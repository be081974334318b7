using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Parameter provides a argument of PathRule
    /// </summary>
    /// <remarks>
    /// @htmlonly
    /// <a href="ormlSpecification.htm#parameter">Refer here for the JSON spec of Parameter.</a>
    /// @endhtmlonly
    /// </remarks>
    public class Parameter : IData
    {
        /// <summary>
        /// Gets the CH_Objects if available.
        /// </summary>
        [JsonProperty("CH_Objects")]
        public List<CriteriaHandler> CriteriaHandlers { get; set; } = null;

        /// <summary>
        /// Gets the value indicating whether this parameter is mandatory.
        /// </summary>
        [JsonProperty("isMandatory")]
        public bool IsMandatory { get; set; }

        /// <summary>
        /// Gets the parameter name.
        /// </summary>
        /// <value>
        ///  The parameter names are described under the Template > Templatearguments > Argument element
        ///  in a resource DB file and are case-sensitive (ex. stationRoute, kind_nm, …).
        /// </value>
        [JsonProperty("parameterName")]
        public string ParameterName { get; set; }

        /// <summary>
        /// Gets the parameter type.
        /// </summary>
        /// <value>
        ///  They are declared under the Template > ArgumentDefinitions > Argument element in the Resource DB file.
        /// </value>
        [JsonProperty("parameterType")]
        public string ParameterType { get; set; }

        /// <summary>
        /// Gets the slot name.
        /// </summary>
        /// <value>
        /// The slot name.
        /// Slot names can be defined in the TaskActionSchema.json or TextSchema.json file.
        /// This JSON must be provided by the app developer and are case-sensitive. (Ex. recntTrainRoute, FromStation, TrainClass, View, seatType, bookingId.)
        /// </value>
        [JsonProperty("slotName")]
        public string SlotName { get; set; }

        /// <summary>
        /// Gets the slot type.
        /// </summary>
        /// <value>
        /// The slot type.
        /// The slot types in PathRule can be primitives (includes user defined primitives)
        /// or composites (Concept from reference app > Action XML). They are also defined in the TaskActionSchema.json or TextSchema.json file.
        /// Slot types, similar to slot names, must be provided by the app developer.
        /// </value>
        [JsonProperty("slotType")]
        public string SlotType { get; set; }

        /// <summary>
        /// Gets the slot value.
        /// </summary>
        /// <value>
        /// The slot value.
        /// Whether it is filled depends on whether the rule is triggered by a full or a partial path.
        /// For full path cases, the values taken from the user's utterance are provided.
        /// For partial path cases, some slots may be left unfilled because the user did not state them.
        /// </value>
        [JsonProperty("slotValue")]
        public string SlotValue { get; set; }

        /// <summary>
        /// Gets the slot value type.
        /// </summary>
        [JsonProperty("slotValueType")]
        public string SlotValueType { get; set; }

        /// <summary>
        /// Logs every scalar field, then each criteria handler indented two spaces deeper so
        /// nesting is visible in the log.
        /// </summary>
        public void DescribeContents(string prefix = "")
        {
            Log.Info(Configuration.LogTag, prefix + "- Parameter");
            Log.Info(Configuration.LogTag, prefix + "  . IsMandatory   : " + IsMandatory);
            Log.Info(Configuration.LogTag, prefix + "  . ParameterName : " + ParameterName);
            Log.Info(Configuration.LogTag, prefix + "  . ParameterType : " + ParameterType);
            Log.Info(Configuration.LogTag, prefix + "  . SlotName      : " + SlotName);
            Log.Info(Configuration.LogTag, prefix + "  . SlotValue     : " + SlotValue);
            Log.Info(Configuration.LogTag, prefix + "  . SlotValueType : " + SlotValueType);
            // CriteriaHandlers defaults to null and stays null when the JSON has no CH_Objects
            // key, so this check prevents a NullReferenceException.
            if(CriteriaHandlers != null)
            {
                foreach(var criteriaHandler in CriteriaHandlers)
                {
                    criteriaHandler.DescribeContents(prefix + "  ");
                }
            }
        }
    }
}
