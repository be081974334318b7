/*
 * Converts request arguments into JObject fields and reads reply fields back, for the JSON
 * messages exchanged through RemoteCall. Writers use JObject.Add, which throws if the key is
 * already present, so each key may be written only once per object; BoolToJson and IntToJson share
 * the key ret and cannot both be applied to one request. Most readers catch failures, log them and
 * leave a fallback value, but JsonToBool, JsonToUrl and VCJsonToServiceId have no try block and
 * let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Tizen.TV.Broadcast.Hybridcast.Live;
using Tizen.TV.Broadcast.Hybridcast.TVPlus;
using Tizen.TV.Broadcast.Hybridcast.Types;
using Tizen.TV.Broadcast.Hybridcast.Thumbnail;

namespace Tizen.TV.Broadcast.Hybridcast.Utility
{
    class FCMarshal
    {
		//ITVPlus
        internal static void VCServiceIdToJson(ulong serviceId, ref JObject outJObject)
        {
            // The id is sent as decimal text, so values beyond the long range, such as
            // ulong.MaxValue, keep all their digits.
            outJObject.Add("TCServiceId", serviceId.ToString());
        }

        internal static void LogoSizeToJson(ChannelLogoSize logoSize, ref JObject outJObject)
        {
            outJObject.Add("logoSize", (int)logoSize);
        }

        internal static void JsonToChannelLogo(JObject inJObject, out string channelLogo)
        {
            try
            {
                // A missing channelLogo key makes GetValue return null, and the resulting
                // exception leaves the path empty.
                channelLogo = inJObject.GetValue("channelLogo").ToString();
            }
            catch (Exception ex)
            {
                channelLogo = "";
                Logger.Error(string.Format("Exception : {0}", ex));
            }
        }

        internal static void VCJsonToServiceId(JObject inJObject, out ulong serviceId)
        {
            var strServiceId = inJObject.GetValue("TCServiceId").ToString();

            // Text that is not an unsigned integer, such as "-1", yields 0; a missing key throws
            // before this point.
            if (!ulong.TryParse(strServiceId, out serviceId))
                serviceId = 0;
        }

        internal static void activityIDToJson(LiveContentActivity in_activityID, ref JObject outJObject)
        {
            outJObject.Add("activityID", (int)in_activityID);
        }

        internal static void JsonToFCRemoteChannel(JObject inJObject, out LiveChannelAttribute out_channel)
        {
            LiveChannelAttribute.FromJson(inJObject, out out_channel);
        }

        internal static void FCRemoteChannelToJson(LiveChannelAttribute in_channel, ref JObject outJObject)
        {
            LiveChannelAttribute.ToJson(in_channel, ref outJObject);
        }

        internal static void JsonToChannelList(JObject inJObject, out List<LiveChannelAttribute> out_channel_array)
        {
            out_channel_array = new List<LiveChannelAttribute>();
            try {
                // If channel_array is absent or an element is not an object, the exception is
                // logged and the list keeps the entries read so far. The FromJson result is not
                // checked, so an entry whose parsing stopped part-way is still added with the
                // fields set before the stop.
                foreach (JObject channel in inJObject["channel_array"])
                {
                    LiveChannelAttribute temp;
                    LiveChannelAttribute.FromJson(channel, out temp);
                    out_channel_array.Add(temp);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Exception : {0}", ex));
            }
        }

        internal static void JsonToFCRemoteMSOConfig(JObject inJObject, out LiveMSOConfigAttribute out_config)
        {
            LiveMSOConfigAttribute.FromJson(inJObject, out out_config);
        }

        internal static void BoolToJson(bool ret, ref JObject outJObject)
        {
            outJObject.Add("ret", ret);
        }

        internal static void JsonToBool(JObject inJObject, out bool ret)
        {
            ret = (bool)inJObject["ret"];
        }

        internal static void UrlToJson(string url, ref JObject outJObject)
        {
            outJObject.Add("url", url);
        }

        internal static void JsonToUrl(JObject inJObject, out string url)
        {
            url = inJObject.GetValue("url").ToString();
        }

        internal static void EDownloadLocationToJson(DownloadLocation in_downloadLocation, ref JObject outJObject)
        {
            outJObject.Add("location", (int)in_downloadLocation);
        }

        internal static void JsonToEDownloadLocation(JObject inJObject, out DownloadLocation location)
        {
            location = DownloadLocation.LocationUndef;
            try
            {
                var strVal = inJObject["location"].ToString();

                // The parsed number is cast without a range check, so an integer with no matching
                // DownloadLocation member still passes through.
                if (strVal != "")
                    location = (DownloadLocation)int.Parse(strVal);
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Exception : {0}", ex));
            }
        }

        internal static void IdToJson(int id, ref JObject outJObject)
        {
            outJObject.Add("id", id);
        }

        internal static void JsonToId(JObject inJObject, out int id)
        {
            // -1 stays the result when id is missing, empty or not an integer.
            id = -1;
            try
            {
                var strVal = inJObject["id"].ToString();

                if (strVal != "")
                    id = int.Parse(strVal);
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Exception : {0}", ex));
            }
        }

        internal static void FileToJson(string file, ref JObject outJObject)
        {
            outJObject.Add("file", file);
        }

        internal static void JsonToFile(JObject inJObject, out string file)
        {
            // The empty string is assigned first so the out parameter has a value even when
            // GetValue fails.
            file = "";
            try
            {
                file = inJObject.GetValue("file").ToString();
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Exception : {0}", ex));
            }
        }

        internal static void IntToJson(int ret, ref JObject outJObject)
        {
            outJObject.Add("ret", ret);
        }

        internal static void JsonToInt(JObject inJObject, out int ret)
        {
            // -1 is the fallback for a missing, empty or unparsable ret; RequestDownloadItem
            // treats any negative value as a failed download.
            ret = -1;
            try
            {
                var strVal = inJObject["ret"].ToString();

                if (strVal != "")
                    ret = int.Parse(strVal);
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Exception : {0}", ex));
            }
        }

        internal static void ProgramSourceIDToJson(string in_program_source_id, ref JObject outJObject)
        {
            // The key is spelled with spaces, so a reader must match "program source id" exactly.
            outJObject.Add("program source id", in_program_source_id);
        }
    }
}
