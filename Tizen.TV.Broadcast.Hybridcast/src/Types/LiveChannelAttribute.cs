using System;
using Newtonsoft.Json.Linq;
using Tizen.TV.Broadcast.Hybridcast.Utility;

namespace Tizen.TV.Broadcast.Hybridcast.Types
{
    /// <summary>
    /// A class has an attributes of LiveChannel.
    /// </summary>
    public class LiveChannelAttribute
    {
        /// <summary>
        /// ActivityID
        /// </summary>
        public LiveContentActivity ActivityID { get; private set; }

        /// <summary>
        /// Program source id of the channel
        /// </summary>
        public string ProgramSourceID { get; private set; }

        /// <summary>
        /// Name of the channel
        /// </summary>
        public string ChannelName { get; private set; }

        /// <summary>
        /// Channel number of the channel
        /// </summary>
        public string ChannelNumber { get; private set; }

        /// <summary>
        /// Alias of the channel
        /// </summary>
        public string Alias { get; private set; }

        /// <summary>
        /// Major number of the channel
        /// </summary>
        public int Major { get; private set; }

        /// <summary>
        /// Minor number of the channel
        /// </summary>
        public int Minor { get; private set; }
        
        /// <summary>
        /// Original network identifier of the channel
        /// </summary>
        public string Onid { get; private set; }

        /// <summary>
        /// Transport stream identifier of the channel
        /// </summary>
        public string Tsid { get; private set; }

        /// <summary>
        /// Service identifier of the channel
        /// </summary>
        public string Sid { get; private set; }

        /// <summary>
        /// Frequency of the channel
        /// </summary>
        public string Frequency { get; private set; }

        /// <summary>
        /// Ptc(physical transport channel) value of the channel
        /// </summary>
        public string Ptc { get; private set; }

        /// <summary>
        /// Icon url of the channel
        /// </summary>
        public string IconUrl { get; private set; }

        /// <summary>
        /// Index of the Url inside the channel
        /// </summary>
        public string UrlIndex { get; private set; }

        /// <summary>
        /// DTV system of the channel
        /// </summary>
        public string DtvSystem { get; private set; }

        /// <summary>
        /// Embed status of the channel
        /// </summary>
        public int Embed { get; private set; }

        /// <summary>
        /// Digital flag of the channel
        /// </summary>
        public string DigitalFlag { get; private set; }

        /// <summary>
        /// QAM flag of the channel
        /// </summary>
        public string QamFlag { get; private set; }
        
        /// <summary>
        /// Genre id of the channel
        /// </summary>
        public string GenreId { get; private set; }

        /// <summary>
        /// Genre name of the channel
        /// </summary>
        public string GenreName { get; private set; }

        /// @cond
        internal static bool FromJson(JObject inJObject, out LiveChannelAttribute out_remote_channel)
        {
            // Logs the whole incoming channel JSON at debug level.
            Logger.Debug(inJObject.ToString());

            out_remote_channel = new LiveChannelAttribute();
            try
            {
                // Integer fields arrive as strings; an empty string leaves the property at 0.
                var strVal = inJObject["str_major"].ToString();
                if (strVal != "")
                    out_remote_channel.Major = int.Parse(strVal);

                strVal = inJObject["str_minor"].ToString();
                if (strVal != "")
                    out_remote_channel.Minor = int.Parse(strVal);

                strVal = inJObject["embed"].ToString();
                if (strVal != "")
                    out_remote_channel.Embed = int.Parse(strVal);

                // A missing "activityID" throws here, and every field after it is left null.
                out_remote_channel.ActivityID = (LiveContentActivity)(int)inJObject["activityID"];
                out_remote_channel.ProgramSourceID = inJObject["str_program_source_id"].ToString();
                out_remote_channel.ChannelName = inJObject["str_channel_name"].ToString();
                out_remote_channel.ChannelNumber = inJObject["str_channel_number"].ToString();
                out_remote_channel.Alias = inJObject["str_alias"].ToString();
                out_remote_channel.Onid = inJObject["str_onid"].ToString();
                out_remote_channel.Tsid = inJObject["str_tsid"].ToString();
                out_remote_channel.Sid = inJObject["str_sid"].ToString();
                out_remote_channel.Frequency = inJObject["str_frequency"].ToString();
                out_remote_channel.Ptc = inJObject["str_ptc"].ToString();
                out_remote_channel.IconUrl = inJObject["str_icon_url"].ToString();
                out_remote_channel.UrlIndex = inJObject["str_url_index"].ToString();
                out_remote_channel.DtvSystem = inJObject["str_dtv"].ToString();
                out_remote_channel.DigitalFlag = inJObject["str_digital_flag"].ToString();
                out_remote_channel.QamFlag = inJObject["str_qam_flag"].ToString();
                // These key names, spaces and spelling included, must match ToJson and the daemon
                // exactly.
                out_remote_channel.GenreId = inJObject["genre id"].ToString();
                out_remote_channel.GenreName = inJObject["gere name"].ToString();
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Exception : {0}", ex));
                // Fields read before the failure stay set on the returned object even though the
                // result is false.
                return false;
            }

            return true;
        }

        internal static bool ToJson(LiveChannelAttribute in_remote_channel, ref JObject out_json_value)
        {
            out_json_value["activityID"] = (int)in_remote_channel.ActivityID;
            out_json_value["str_program_source_id"] = in_remote_channel.ProgramSourceID;
            out_json_value["str_channel_name"] = in_remote_channel.ChannelName;
            out_json_value["str_channel_number"] = in_remote_channel.ChannelNumber;
            out_json_value["str_alias"] = in_remote_channel.Alias;
            // Written as JSON numbers while FromJson reads them with ToString, so 5 is read back
            // as "5" and parsed again.
            out_json_value["str_major"] = in_remote_channel.Major;
            out_json_value["str_minor"] = in_remote_channel.Minor;
            out_json_value["str_onid"] = in_remote_channel.Onid;
            out_json_value["str_tsid"] = in_remote_channel.Tsid;
            out_json_value["str_sid"] = in_remote_channel.Sid;
            out_json_value["str_frequency"] = in_remote_channel.Frequency;
            out_json_value["str_ptc"] = in_remote_channel.Ptc;
            out_json_value["str_icon_url"] = in_remote_channel.IconUrl;
            out_json_value["str_url_index"] = in_remote_channel.UrlIndex;
            out_json_value["str_dtv"] = in_remote_channel.DtvSystem;
            out_json_value["embed"] = in_remote_channel.Embed;
            out_json_value["str_digital_flag"] = in_remote_channel.DigitalFlag;
            out_json_value["str_qam_flag"] = in_remote_channel.QamFlag;
            out_json_value["genre id"] = in_remote_channel.GenreId;
            // Same key as the one FromJson reads; changing only one side breaks the round trip.
            out_json_value["gere name"] = in_remote_channel.GenreName;

            return true;
        }
        /// @endcond
    }
}
