using System;
using Newtonsoft.Json.Linq;
using Tizen.TV.Broadcast.Hybridcast.Utility;

namespace Tizen.TV.Broadcast.Hybridcast.Types
{
    /// <summary>
    /// A class has an attributes of MSO (Multi-System Operator) configuration
    /// for headend, device status and zip code.
    /// </summary>
    public class LiveMSOConfigAttribute
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LiveMSOConfigAttribute()
        {
            // Sets the enum defaults so a failed FromJson still leaves known Undefined/Unknown
            // values.
            this.SourceType = Source.Undefined;
            this.AntennaMode = AntennaMode.Undefined;
            this.ServiceMode = ServiceMode.Unknown;
        }

        /// <summary>
        /// Headend information of MSO config.
        /// </summary>
        public string Headend { get; set; }

        /// <summary>
        /// Device type of MSO config.
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        /// Zip code of MSO config.
        /// </summary>
        public string ZipCode { get; set; }

        /// <summary>
        /// Source type of MSO config.
        /// </summary>
        public Source SourceType { get; set; }

        /// <summary>
        /// Antenna mode of MSO config.
        /// </summary>
        public AntennaMode AntennaMode { get; set; }

        /// <summary>
        /// Service mode of MSO config.
        /// </summary>
        public ServiceMode ServiceMode { get; set; }

        /// <summary>
        /// Additional information of MSO config with Json format.
        /// </summary>
        public string AdditionalInfoWithJsonFormat { get; set; }

        /// @cond
        internal static bool FromJson(JObject in_json, out LiveMSOConfigAttribute out_config)
        {
            Logger.Debug(in_json.ToString());

            out_config = new LiveMSOConfigAttribute();
            try
            {
                // All fields sit under the "config" object; if it is missing, indexing it throws
                // and the method returns false.
                JToken out_key = in_json["config"];
                out_config.Headend = out_key["strHeadend"].ToString();
                out_config.DeviceType = out_key["strDeviceType"].ToString();
                out_config.ZipCode = out_key["strZipCode"].ToString();
                // The integer is cast without a range check, so unknown codes become unnamed enum
                // values.
                out_config.SourceType = (Source)(int)out_key["source"];
                out_config.AntennaMode = (AntennaMode)(int)out_key["antennaMode"];
                out_config.ServiceMode = (ServiceMode)(int)out_key["serviceMode"];
                out_config.AdditionalInfoWithJsonFormat = out_key["str_additional_info_with_json_format"].ToString();
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Exception : {0}", ex));
                return false;
            }

            return true;
        }

        internal static bool ToJson(LiveMSOConfigAttribute in_config, ref JObject outJObject)
        {
            JObject subJObject = new JObject();
            subJObject["strHeadend"] = in_config.Headend;
            subJObject["strDeviceType"] = in_config.DeviceType;
            subJObject["strZipCode"] = in_config.ZipCode;
            subJObject["source"] = (int)in_config.SourceType;
            subJObject["antennaMode"] = (int)in_config.AntennaMode;
            subJObject["serviceMode"] = (int)in_config.ServiceMode;
            subJObject["str_additional_info_with_json_format"] = in_config.AdditionalInfoWithJsonFormat;
            // Replaces any existing "config" entry on the target object.
            outJObject["config"] = subJObject;

            return true;
        }
        /// @endcond
    }
}
