/*
 * Builds a video search result from content_info. It takes a content id (id before content_id),
 * the link target, a poster or the default video icon, the title, and a duration formatted as
 * HH:MM:SS. It then fills provider-specific fields chosen by the inherited type value: "youtube"
 * gets a publisher subtitle and next-page token, a second type gets a genre subtitle and chooser
 * icon, and any other type picks a logo by vendor. Without content_info, only Type is set.
 */
using System;
using LitJson;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.Service.CommonSearch
{
    internal class VideoModel : BaseModel
    {
        public string logoIcon = "";
        public string contentID = "";
        public string targetLink = "";
        public string duration = "";
        public string nextPageToken = "";
        public string chooserIcon = "";

        public VideoModel (JsonData model) : base (model)
        {
            Type = (int)ModelUtil.Domain.VIDEO;

            if (model["content_info"] != null)
            {
                // id wins whenever it is present; content_id is read only when id is absent, and
                // contentID stays "" when both are missing.
                if (model ["content_info"] ["id"] != null)
                {
                    contentID = model ["content_info"] ["id"].ToString ();
                }
                else if (model ["content_info"] ["content_id"] != null)
                {
                    contentID = model ["content_info"] ["content_id"].ToString ();
                }

                //target Link
                if (model ["content_info"] ["link_target"] != null)
                {
                    targetLink = model ["content_info"] ["link_target"].ToString ();
                }

                if (model ["content_info"] ["poster"] != null && model ["content_info"] ["poster"] ["images"] != null
                    && model ["content_info"] ["poster"] ["images"] ["url"] != null)
                {
                    imagePath = model ["content_info"] ["poster"] ["images"] ["url"].ToString ();
                }
                else
                {
                    imagePath = ResourceManager.ICON_DEFAULT_VIDEO;
                }

                // voiceTouchText and chooserTTS are assigned only here, so a result without a
                // title keeps their inherited values.
                if (model ["content_info"] ["title"] != null)
                {
                    title = model ["content_info"] ["title"].ToString ();
                    voiceTouchText = title;
                    chooserTTS = title + ", ";

                    ttsText.Append (title);
                    ttsText.Append (", ");
                }

                // The type value is spoken even when there is no title.
                ttsText.Append (type);
                ttsText.Append (", ");

                if (model ["content_info"] ["duration"] != null)
                {
                    // A value that is not an integer throws FormatException out of the
                    // constructor. For 3725 seconds, 3725 / 3600 = 1 gives "01", (3725 % 3600) /
                    // 60 = 2 gives "02" and 3725 % 60 = 5 gives "05", so the result is "01:02:05".
                    // Hours of 100 or more print three digits, for example 360000 gives
                    // "100:00:00".
                    int lDuration =  Convert.ToInt32 (model["content_info"]["duration"].ToString());

                    int lHour = lDuration / 3600;
                    // A zero is added before any part below 10, so each part has at least two
                    // digits.
                    if (lHour < 10)
                    {
                        sDu.Append ("0");
                    }
                    sDu.Append (lHour.ToString());
                    sDu.Append (":");

                    int lMin = (lDuration % 3600) / 60;
                    if (lMin < 10)
                    {
                        sDu.Append ("0");
                    }
                    sDu.Append (lMin.ToString());
                    sDu.Append (":");

                    int lSec = lDuration % 60;
                    if (lSec < 10)
                    {
                        sDu.Append ("0");
                    }
                    sDu.Append (lSec.ToString());

                    duration = sDu.ToString();
                }
                else
                {
                    SearchLogger.Log("server did not give us duration data for : " + type);
                }

                // type is matched exactly and with case, so a value in other capitals falls
                // through to the vendor branch.
                if (type == "youtube")
                {
                    logoIcon = ResourceManager.ICON_YOUTUBE;
                    if (model ["content_info"] ["publisher"] != null)
                    {
                        jReplaceWord ["0"] = model ["content_info"] ["publisher"].ToString ();
                        // The publisher name fills slot "0" of the localized subtitle; the spoken
                        // text gets a publisher label and the raw name instead.
                        subTitle = FunctionProvider.Instance.TransferMultiLanguage (SearchTextResources.TextResources.Resources.TV_SID_SEARCH_BY_MIX_YOUTUBE, jReplaceWord);
                        ttsText.Append (SearchTextResources.TextResources.Resources.COM_TV_PUBLISHER);
                        ttsText.Append (", ");
                        ttsText.Append (model ["content_info"] ["publisher"].ToString ());
                        ttsText.Append (". ");
                    }

                    if (model ["content_info"] ["nextPageToken"] != null)
                    {
                        nextPageToken = model ["content_info"] ["nextPageToken"].ToString ();
                    }
                }
                else if (type == "pooq")
                {
                    if (model ["content_info"] ["genre"] != null)
                    {
                        subTitle = model ["content_info"] ["genre"].ToString ();
                        ttsText.Append (subTitle);
                        ttsText.Append (". ");
                        chooserTTS = chooserTTS + subTitle;
                    }

                    logoIcon = ResourceManager.ICON_POOQ;
                    // chooserIcon comes from link_poster and is left "" if any link in that chain
                    // is missing.
                    if (model ["content_info"] ["link_poster"] != null && model ["content_info"] ["link_poster"] ["images"] != null
                        && model ["content_info"]["link_poster"] ["images"] ["url"] != null)
                    {
                        chooserIcon = model ["content_info"] ["link_poster"] ["images"] ["url"].ToString ();
                    }
                }
                else // chn vod
                {
                    // With no vendor, logoIcon stays "" and nothing is logged.
                    if (model ["content_info"] ["vendor"] != null)
                    {
                        var vendor = model ["content_info"] ["vendor"].ToString ();
                        SearchLogger.I ("vendor : " + vendor);

                        if (vendor == "imgo")
                        {
                            logoIcon = ResourceManager.ICON_IMGO;
                        }
                        else if (vendor == "cntv")
                        {
                            logoIcon = ResourceManager.ICON_CNTV;
                        }
                        else if (vendor == "youku")
                        {
                            logoIcon = ResourceManager.ICON_CIBN;
                        }
                        else if (vendor == "pptv")
                        {
                            logoIcon = ResourceManager.ICON_CIBN_PPTV;
                        }
                        else if (vendor == "pptv_intertv")
                        {
                            logoIcon = ResourceManager.ICON_CIBN_INTERTV;
                        }
                        else
                        {
                            // An unknown vendor leaves logoIcon as "", and this log line is the
                            // only trace of it.
                            SearchLogger.Log("server give us un-except");
                        }
                    }
                }
            }
        }
    }
}
