/*
 * Builds a channel search result from three parts of one JSON result: vc_channel (channel poster,
 * name, schedule), vc_program (program poster, title, certification flag) and the top-level
 * channel_number. Both posters go to the inherited ParsePoster, but imagePath comes only from the
 * vc_program poster. ttsText is built in the order title, channel number, channel name, schedule.
 * chooserTTS is put together at the end from those same parts.
 */
using System;
using Tizen.TV.Service.SAF;
using LitJson;

namespace Tizen.TV.Service.CommonSearch
{
    internal class VCChannelModel : BaseModel
    {
        public string startTime = "";
        public string endTime = "";

        public string channeNo = "";
        public string channelName = "";
        public string channelNum = "";
        public string channleSchedule = "";

        public VCChannelModel (JsonData model) : base (model)
        {
            Type = (int)ModelUtil.Domain.VC;

            if (model ["vc_channel"] != null && model ["vc_channel"]["poster"] != null)
            {
                ParsePoster (model ["vc_channel"]["poster"]);
            }

            // poster stays null unless vc_program has a poster, which makes the default TV-show
            // icon the fallback.
            JsonData poster = null;
            JsonData rawPoster = model.ContainsKey ("vc_program") ? model ["vc_program"] : null;
            if (rawPoster != null && rawPoster ["poster"] != null)
            {
                ParsePoster (rawPoster ["poster"]);
                poster = rawPoster ["poster"];
            }

            if (poster != null && poster.ContainsKey ("images") && poster ["images"] != null
                && poster ["images"] ["url"] != null)
            {
                imagePath = poster ["images"] ["url"].ToString ();
            }
            else
            {
                imagePath = ResourceManager.ICON_DEFAULT_TVSHOW;
            }

            //title
            if (rawPoster != null)
            {
                if (rawPoster ["title"] != null)
                {
                    title = rawPoster ["title"].ToString ();
                }

                voiceTouchText = title;
                ttsText.Append (title);
                ttsText.Append (", ");

                if (rawPoster ["cert_flag"] != null)
                {
                    var cert = rawPoster ["cert_flag"].ToString ();
                    // The flag is set whenever cert_flag lacks the letter Y; for example "N" sets
                    // it and "Y" leaves it unset.
                    if (!cert.Contains ("Y"))
                    {
                        hasAdultFlag = true;
                    }
                }
            }

            if (model.ContainsKey ("channel_number") && model ["channel_number"] != null)
            {
                // The same number fills two texts: channeNo from COM_SID_MIX_CHANNEL and
                // channelNum from COM_TV_SID_MIX_CHANNEL_NUMBER; only channelNum is spoken.
                jReplaceWord ["0"] = model ["channel_number"].ToString ();
                channeNo = FunctionProvider.Instance.TransferMultiLanguage (SearchTextResources.TextResources.Resources.COM_SID_MIX_CHANNEL, jReplaceWord);
                channelNum = FunctionProvider.Instance.TransferMultiLanguage (SearchTextResources.TextResources.Resources.COM_TV_SID_MIX_CHANNEL_NUMBER, jReplaceWord);
                ttsText.Append (channelNum);
                ttsText.Append (", ");
            }

            if (model ["vc_channel"] != null )
            {
                if (model ["vc_channel"].ContainsKey("name") && model ["vc_channel"]["name"] != null )
                {
                    channelName = model ["vc_channel"]["name"].ToString ();
                    ttsText.Append (channelName);
                    ttsText.Append (", ");
                }

                JsonData schedule = model ["vc_channel"].ContainsKey ("schedule") ? model ["vc_channel"]["schedule"] : null;
                if (schedule != null)
                {
                    if (schedule ["start_time"] != null)
                    {
                        startTime = schedule ["start_time"].ToString ();
                    }

                    if (schedule ["end_time"] != null)
                    {
                        endTime = schedule ["end_time"].ToString ();
                    }

                    // The format gives 12-hour clock times with an AM/PM marker, for example
                    // "07:30 PM". Slot "0" holds the start time and slot "1" the end time for the
                    // A-to-B text.
                    jReplaceWord ["0"] = TimeMgr.ConvertUTCTimeToLocalStr (TimeMgr.ConvertStringToUTCTime (startTime), "%I:%M %p");
                    jReplaceWord ["1"] = TimeMgr.ConvertUTCTimeToLocalStr (TimeMgr.ConvertStringToUTCTime (endTime), "%I:%M %p");
                    channleSchedule = FunctionProvider.Instance.TransferMultiLanguage (SearchTextResources.TextResources.Resources.COM_TV_SID_MIX_A_TO_B, jReplaceWord);
                    ttsText.Append (channleSchedule);
                    ttsText.Append (". ");
                    // Clears slot "1" after the A-to-B text is built, so the shared replacement
                    // map keeps no leftover end time.
                    jReplaceWord ["1"] = "";
                }
            }

            // Joined with fixed separators even when a part is empty; with no channel name, the
            // result has two commas in a row between the number and the title.
            chooserTTS = channelNum + ", " + channelName + ", " + title + ", " + channleSchedule;
        }
    }
}
