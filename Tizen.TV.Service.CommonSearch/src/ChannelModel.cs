/*
 * Builds a channel or program item from a JSON object, all in the constructor. It resolves the
 * poster image first, from program or else umd_program, then by the type text reads either the
 * umd_program/umd_channel pair or the program/channel pair into title, channel name,
 * channel-number strings and a time range. Speech text is appended to ttsText in a fixed order as
 * each part is read, and voiceTouchText and chooserTTS are composed last from the finished fields.
 * Because jReplaceWord is rewritten between localization calls, each string is formatted before
 * the table changes.
 */
using LitJson;
using System;
using SearchSeparatedDataService;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Naviframe;
using Tizen.TV.NUI;
using Tizen.TV.NUI.GraphicsImpl;
using Tizen.TV.NUI.Constants;
using Tizen.TV.SAF.DocommendApi;
using Tizen.TV.Service.SAF;
using Tizen.TV.System;
using Tizen.TV.Service.Seal;
using Tizen.TV.NUI.BaseComponents;
using Tizen.TV.NUI.Components;
using Tizen.TV.Service;
using Log = Tizen.TV.Service.CommonSearch.SearchLogger;
using Tizen.Uix.Bixby;
using Tizen.TV.Search.Resource.Localization;

using Tizen.NUI.Components;
using SearchTextResources;
namespace Tizen.TV.Service.CommonSearch
{
  class ChannelModel : BaseModel
  {
    public string startTime = "";
    public string endTime = "";
    public string channeNo = "";
    public string channelNum = "";
    public string channleSchedule = "";

    #region Function
    public ChannelModel(JsonData model) : base(model)
    {

      this.Type = 3;
      // The poster is taken from program whenever present, whatever the type, and umd_program is
      // used only as the fallback.
      JsonData dSrcPoster = null;
      if (model["program"] != null && model["program"]["poster"] != null)
      {
        ParsePoster(model["program"]["poster"]);
        dSrcPoster = model["program"]["poster"];
      }
      else if(model["umd_program"] != null && model["umd_program"]["poster"] != null)
      {
        ParsePoster(model["umd_program"]["poster"]);
        dSrcPoster = model["umd_program"]["poster"];
      }
      else
      {
        dSrcPoster = null;
      }

      if (dSrcPoster != null && dSrcPoster.ContainsKey("images") && dSrcPoster["images"] != null && dSrcPoster["images"]["url"] != null)
      {
        imagePath = dSrcPoster["images"]["url"].ToString();
      }
      else
      {
        // With no poster URL the default TV show icon is used, so imagePath is never left empty.
        imagePath = ResourceManager.ICON_DEFAULT_TVSHOW;
      }
      if (type == "umd_channel")
      {
        if (model["umd_program"] != null)
        {
          if (model["umd_program"]["title"] != null)
          {
            title = model["umd_program"]["title"].ToString();
          }
          // The title is appended even when missing, giving a leading ", " in the speech text.
          ttsText.Append(title);
          ttsText.Append(", ");
          if(model["umd_program"]["rating"] != null)
          {
            string rating = model["umd_program"]["rating"].ToString();
            // An exact R rating, or a rating containing NC-17 or TVMA, sets the flag.
            if(rating == "R"||rating.Contains("NC-17")|| rating.Contains("TVMA"))
            {
              hasAdultFlag = true;
            }
          }

        }
        if (model["umd_channel"] != null)
        {
          JsonData jCh = model["umd_channel"];
          if (model.ContainsKey("channel_number") && model["channel_number"] != null)
          {
            // Both channel strings are formatted from the same number before the schedule code
            // overwrites key "0" with the start time.
            jReplaceWord["0"] = model["channel_number"].ToString();
            channeNo = FunctionProvider.Instance.TransferMultiLanguage(TextResources.Resources.COM_SID_MIX_CHANNEL, jReplaceWord);
            channelNum = FunctionProvider.Instance.TransferMultiLanguage(TextResources.Resources.COM_TV_SID_MIX_CHANNEL_NUMBER, jReplaceWord);
            ttsText.Append(channelNum);
            ttsText.Append(", ");
          }
          if (jCh.ContainsKey("channel_name") && jCh["channel_name"] != null)
          {
            subTitle = jCh["channel_name"].ToString();
          }
          ttsText.Append(subTitle);
          ttsText.Append(", ");

          if (jCh["schedule"] != null)
          {
            JsonData dSchedule = jCh["schedule"];
            if (dSchedule["end_time"] != null)
            {
              endTime = dSchedule["end_time"].ToString();
            }
            if (dSchedule["start_time"] != null)
            {
              startTime = dSchedule["start_time"].ToString();
            }
            // Start and end times are shown in local 12-hour form, e.g. "08:30 PM"; a missing time
            // leaves its field as the empty string passed to the converter.
            jReplaceWord["0"] = TimeMgr.ConvertUTCTimeToLocalStr(TimeMgr.ConvertStringToUTCTime(startTime), "%I:%M %p");
            jReplaceWord["1"] = TimeMgr.ConvertUTCTimeToLocalStr(TimeMgr.ConvertStringToUTCTime(endTime), "%I:%M %p");
            channleSchedule = FunctionProvider.Instance.TransferMultiLanguage(TextResources.Resources.COM_TV_SID_MIX_A_TO_B, jReplaceWord);
            ttsText.Append(channleSchedule);
            ttsText.Append(". ");

            // Resets the end-time slot so a stale value is not carried into later
            // TransferMultiLanguage calls on this instance.
            jReplaceWord["1"] = "";
          }
        }
      }
      else if(type == "channel" || type=="epg")
      {
        if (model["program"] != null)
        {
          if (model["program"]["title"] != null)
          {
            title = model["program"]["title"].ToString();
          }
          ttsText.Append(title);
          ttsText.Append(", ");
          if (model["program"]["cert_flag"] != null)
          {
            string cert = model["program"]["cert_flag"].ToString();
            // Any cert_flag text without "Yes", such as "No", marks the item as adult.
            if(!cert.Contains("Yes"))
            {
              hasAdultFlag = true;
            }
          }
        }
        if (model["channel"] != null)
        {
          if (model.ContainsKey("channel_number") && model["channel_number"] != null)
          {
            jReplaceWord["0"] = model["channel_number"].ToString();
            channeNo = FunctionProvider.Instance.TransferMultiLanguage(TextResources.Resources.COM_SID_MIX_CHANNEL, jReplaceWord);
            channelNum = FunctionProvider.Instance.TransferMultiLanguage(TextResources.Resources.COM_TV_SID_MIX_CHANNEL_NUMBER, jReplaceWord);
            ttsText.Append(channelNum);
            ttsText.Append(", ");
          }
          if (model["channel"].ContainsKey("channel_name") && model["channel"]["channel_name"] != null)
          {
            subTitle = model["channel"]["channel_name"].ToString();
          }
          ttsText.Append(subTitle);
          ttsText.Append(", ");
          JsonData Channel = model["channel"];
          if (Channel["dtv"] != null)
          {
          }
          if (Channel["schedule"] != null)
          {
            JsonData cSchedule = Channel["schedule"];
            if (cSchedule["start_time"] != null)
            {
              startTime = cSchedule["start_time"].ToString();
            }
            if (cSchedule["end_time"] != null)
            {
              endTime = cSchedule["end_time"].ToString();
            }

            // Current time is taken as a UTC string and parsed back, so both sides of the
            // comparison use the same conversion.
            long curUtcTime = TimeMgr.ConvertStringToUTCTime(TimeMgr.GetCurUtcTimeStr("%Y-%m-%dT%H:%M:%SZ"));
            long startUtcTime = TimeMgr.ConvertStringToUTCTime(startTime);
            // A program not yet started is spoken as the start label plus its local date ("%F",
            // e.g. "2024-05-01"), and channleSchedule stays empty in that case.
            if (curUtcTime < startUtcTime)
            {//before start
              string dateInfo = TimeMgr.ConvertUTCTimeToLocalStr(startUtcTime, "%F");
              ttsText.Append(TextResources.Resources.COM_SID_START);
              ttsText.Append(", ");
              ttsText.Append(dateInfo);
              ttsText.Append(". ");
            }
            else
            {
              jReplaceWord["0"] = TimeMgr.ConvertUTCTimeToLocalStr(TimeMgr.ConvertStringToUTCTime(startTime), "%I:%M %p");
              jReplaceWord["1"] = TimeMgr.ConvertUTCTimeToLocalStr(TimeMgr.ConvertStringToUTCTime(endTime), "%I:%M %p");
              channleSchedule = FunctionProvider.Instance.TransferMultiLanguage(TextResources.Resources.COM_TV_SID_MIX_A_TO_B, jReplaceWord);
              ttsText.Append(channleSchedule);
              ttsText.Append(". ");
            }
            jReplaceWord["1"] = "";
          }

        }
      }

      voiceTouchText = title;
      // Empty parts leave bare separators: with only a title "News" this gives ", , News, ".
      chooserTTS = channelNum + ", " + subTitle + ", " + title + ", " + channleSchedule;
    }
    #endregion
  }


}
