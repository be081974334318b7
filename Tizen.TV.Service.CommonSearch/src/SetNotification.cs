/*
 * Builds a JSON reminder request for a program found by search and hands it to
 * SealNotification.RemindMe under CommonSearch.callerID. SetRemindMe fills in the app id and
 * message port, a display style with channel, title and icon, a time-based schedule built from the
 * program's start and end times, and a TUNE action whose fields depend on the source type Tuning
 * reports at call time. The eagerly created singleton is the only state, and every call builds its
 * request from scratch. The service's reply arrives through RemindMeCB.
 */
using System;

using Tizen;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using Tizen.Tv.App.FirstScreen.Common;

using LitJson;

namespace Tizen.TV.Service.CommonSearch
{
	internal class SetNotification
	{
		private static readonly SetNotification instance = new SetNotification ();
        /// <summary>
        /// The constructor is empty and public, so extra instances can be made besides Instance.
        /// With no fields to hold, they behave exactly like the shared one.
        /// </summary>
        public SetNotification()
		{
			
		}

		public static SetNotification Instance
		{
			get
			{
				return instance;
			}
		}

		// APP Interface
		public void SetRemindMe(ChannelModel itemData)
		{
			SearchLogger.Log ("-*-*-*-*-" );

			JsonData finalData = new JsonData ();
			// The app id is read from TVStatusGetter on each call, not cached.
			finalData["appID"] = TVStatusGetter.Instance.GetSearchAllAppName ();
			finalData["msgPort"] = "searchPort";
			finalData["notification"] = new JsonData();
			finalData["notification"]["service"] = "Search";
			finalData["notification"]["notiType"] = "reminder";
			// Each call draws a new UUID, so every request carries a distinct notification id even
			// for the same program.
			finalData["notification"]["id"] = "search-all-" + FunctionProvider.Instance.GenerateUUID();
			finalData["notification"]["style"] = new JsonData();
			finalData["notification"]["style"]["styleType"] = "default";
			// The channel label shown in the notification is the item's subTitle, not its title.
			finalData["notification"]["style"]["channel"] = itemData.subTitle;

			JsonData videoAndTextList = new JsonData();
			// Setting the type first makes this serialize as a JSON array even before anything is
			// added.
			videoAndTextList.SetJsonType (JsonType.Array);
			JsonData videoAndText0 = new JsonData ();
			videoAndText0["language"] = TVStatusGetter.Instance.GetLanguage();
			videoAndText0["title"] = itemData.title;
			// Both texts are sent empty, so only the title carries wording for the reminder.
			videoAndText0["remindMeText"] = "";
			videoAndText0["notificationText"] = "";

			JsonData videoAndText0VList = new JsonData();
			videoAndText0VList.SetJsonType (JsonType.Array);
			// Starting from "" means imgs always holds exactly one entry: the channel icon if
			// rawData has it, otherwise an empty string.
			string thumbnail0 = "";
			if (itemData.rawData != null && itemData.rawData["chooser_channel_icon"] != null)
			{
				SearchLogger.Log ("-*-*-*-*-chooser_channel_icon : " + itemData.rawData["chooser_channel_icon"].ToString() );
				thumbnail0 = itemData.rawData["chooser_channel_icon"].ToString();
			}
			videoAndText0VList.Add (thumbnail0);
			videoAndText0["imgs"] = videoAndText0VList;

			// The description list gets one entry, for the UI language current at call time.
			videoAndTextList.Add (videoAndText0);

			finalData["notification"]["style"]["description"] = videoAndTextList;

			finalData["notification"]["schedule"] = new JsonData ();
			finalData["notification"]["schedule"]["scheduleType"] = "timeBased";
			// The cue is 300000 ms, which is five minutes.
			finalData["notification"]["schedule"]["cue"] = 300000 ;
			finalData["notification"]["schedule"]["decue"] = 0 ;

			// These timestamps are in milliseconds. A malformed time string gives 0 here, which
			// then formats as the 1970 epoch.
			long startUtcTimestamp = TimeMgr.ConvertStringToUTCTime(itemData.startTime);
			// The end time is converted the same way as the start and later feeds both expiredTime
			// and the repeat end.
			long endUtcTimestamp = TimeMgr.ConvertStringToUTCTime(itemData.endTime);

			// Every time string is sent as local wall-clock time followed by the device's current
			// offset, e.g. "2024-03-05T20:00:00+0900".
			string curTime = TimeMgr.GetCurLocalTimeStr("%Y-%m-%dT%H:%M:%S") + TimeMgr.GetTimeOffset();
			string startTime = TimeMgr.ConvertUTCTimeToLocalStr(startUtcTimestamp, "%Y-%m-%dT%H:%M:%S") + TimeMgr.GetTimeOffset();
			string endTime = TimeMgr.ConvertUTCTimeToLocalStr(endUtcTimestamp, "%Y-%m-%dT%H:%M:%S") + TimeMgr.GetTimeOffset();

			SearchLogger.Log ("-*-*-*-*-curTime : " + curTime);
			SearchLogger.Log ("-*-*-*-*-itemData.startTime : " + startTime);
			SearchLogger.Log ("-*-*-*-*-itemData.endTime : " + endTime);

			// expiredTime and repeat end share the same program end string, and repeat start is
			// the program start.
			finalData["notification"]["schedule"]["expiredTime"] = endTime ;
			finalData["notification"]["schedule"]["stayon"] = 6000 ;
			finalData["notification"]["schedule"]["repeat"] = new JsonData ();
			finalData["notification"]["schedule"]["repeat"]["start"] = startTime ;
			finalData["notification"]["schedule"]["repeat"]["end"] = endTime ;

			JsonData repeatDayJsonList = new JsonData();
			repeatDayJsonList.SetJsonType (JsonType.Array);
			// Because of "%a", the repeat day is the lower-case short weekday of the start, e.g.
			// "tue".
			string unixRepeatDay = TimeMgr.ConvertUTCTimeToLocalStr(startUtcTimestamp, "%a");
			SearchLogger.Log ("-*-*-*-*-repeat day : " + unixRepeatDay );
			// The day list holds a single entry, so the reminder repeats on just the start's
			// weekday.
			repeatDayJsonList.Add (unixRepeatDay);
			finalData["notification"]["schedule"]["repeat"]["day"] = repeatDayJsonList;

			JsonData repeatTimeJsonList = new JsonData();
			repeatTimeJsonList.SetJsonType (JsonType.Array);
			// "%H:%M" gives the local start time of day, e.g. a program starting at 20:00 local
			// gives "20:00".
			string unixRepeatTime = TimeMgr.ConvertUTCTimeToLocalStr(startUtcTimestamp, "%H:%M");
			SearchLogger.Log ("-*-*-*-*-remindTime time : " + unixRepeatTime );
			repeatTimeJsonList.Add (unixRepeatTime);
			finalData["notification"]["schedule"]["repeat"]["time"] = repeatTimeJsonList;

            finalData["notification"]["schedule"]["repeat"]["limit"] = new JsonData();
			// The repeat limit is counted in power-ons, with the count set on the next line.
			finalData["notification"]["schedule"]["repeat"]["limit"]["limitType"] = "powerOn";
			// The limit count is sent as a string, not a number.
			finalData["notification"]["schedule"]["repeat"]["limit"]["limitCount"] = "5";

			// The tune type comes from the source the TV is on now, not from itemData, so the
			// action's shape follows the current input rather than the searched program.
			CommonDefine.Source_Type_e tuneType = Tuning.Instance.GetChannelType ();
			SearchLogger.Log ("-*-*-*-*-tuneType : " + tuneType );
			// Major and minor stay 0 whenever the channel number is missing.
			int majorChannel = 0;
			int minorChannel = 0;

            //ITEM
			finalData["notification"]["action"] = new JsonData ();
			// Every branch below adds to this one TUNE action and writes at least tuneType, major
			// and minor.
			finalData["notification"]["action"]["actionType"] = "TUNE";

            //TUNE
			finalData["notification"]["action"]["tuneActionData"] = new JsonData ();

            // _RF
			if(tuneType == CommonDefine.Source_Type_e.CHANNEL_TYPE_RF)
			{
				// RF is the only branch that also sends id, provider, sourceId and programId.
				finalData["notification"]["action"]["tuneActionData"]["tuneType"] = "RF";

				string sourceID = "";
				string TCServiceID = "";
				// If the source id is missing, both the id and sourceId are sent empty.
				if(itemData.rawData != null && itemData.rawData["channel"] != null && itemData.rawData["channel"]["source_id"] != null)
				{
					sourceID = itemData.rawData["channel"]["source_id"].ToString ();
					// The service id is looked up from the program's source id through Tuning;
					// without a source id the lookup is skipped.
					TCServiceID = Tuning.Instance.GetTCServiceIdByProgramSourceID (sourceID);
				}
				else
				{
					SearchLogger.Log ("-*-*-*-*-error  !!!  itemData.rawData.[\"channel\"]  === null || itemData.rawData[\"channel\"][\"source_id\"] === null " );
				}

				finalData["notification"]["action"]["tuneActionData"]["id"] = TCServiceID;
				// The provider is the current source name from Tuning, read whether or not a
				// source id was found.
				finalData["notification"]["action"]["tuneActionData"]["provider"] = Tuning.Instance.GetSourceName ();

				// As in the other branches, rawData is checked for null first.
				if(itemData.rawData != null && itemData.rawData.ContainsKey("channel_number") && itemData.rawData["channel_number"] != null)
				{
					var channelNumberString = itemData.rawData["channel_number"].ToString ();
					// RF numbers use a dash, e.g. "7-2" gives major 7 and minor 2. Any part that
					// isn't numeric makes int.Parse throw, and nothing in this method catches
					// that.
					string[] channelnumberArray = channelNumberString.Split('-');
					majorChannel = int.Parse (channelnumberArray [0]);
					// A number with no dash, e.g. "7", gives major 7 and minor 0.
					minorChannel = (channelnumberArray.Length > 1) ? int.Parse (channelnumberArray [1]) : 0;
				}
				else
				{
					SearchLogger.Log ("-*-*-*-*-error  !!!  itemData.rawData.ContainsKey(\"channel_number\")  === null || itemData.rawData[\"channel_number\"] === null " );
				}
				// These are written even when parsing was skipped, in which case both are sent as
				// 0.
				finalData["notification"]["action"]["tuneActionData"]["major"] = majorChannel;
				finalData["notification"]["action"]["tuneActionData"]["minor"] = minorChannel;
				finalData["notification"]["action"]["tuneActionData"]["sourceId"] = sourceID;

				string programId = "";
				if(itemData.rawData != null && itemData.rawData["program"] != null && itemData.rawData["program"]["id"] != null)
				{
					// The program id is taken as the string form of rawData's program.id, or stays
					// empty.
					programId = itemData.rawData["program"]["id"].ToString ();
				}
				else
				{
					SearchLogger.Log ("-*-*-*-*-error  !!!  itemData.rawData.[\"program\"]  === null || itemData.rawData[\"program\"][\"id\"] === null " );
				}
				finalData["notification"]["action"]["tuneActionData"]["programId"] = programId;

			}//_MBR
			else if(tuneType == CommonDefine.Source_Type_e.CHANNEL_TYPE_MBR)
			{
				// MBR sends only tuneType, major and minor, with no id, provider or program
				// fields.
				finalData["notification"]["action"]["tuneActionData"]["tuneType"] = "MBR";
				if(itemData.rawData != null && itemData.rawData.ContainsKey("channel_number") && itemData.rawData["channel_number"] != null)
				{
					// MBR numbers are parsed whole, so a value like "7-2" or "7.2" throws.
					majorChannel = int.Parse(itemData.rawData["channel_number"].ToString ());
					// The minor number is always 0 for MBR.
					minorChannel = 0;
				}
				else
				{
					SearchLogger.Log ("-*-*-*-*-error  !!!  itemData.rawData.ContainsKey(\"channel_number\")  === null || itemData.rawData[\"channel_number\"] === null " );
				}
				finalData["notification"]["action"]["tuneActionData"]["major"] = majorChannel;
				finalData["notification"]["action"]["tuneActionData"]["minor"] = minorChannel;


			}//_IP
			else if(tuneType == CommonDefine.Source_Type_e.CHANNEL_TYPE_IP)
			{
				string tuneTypeIP = "";
				// The provider string is compared exactly, so any other spelling or case falls
				// through to an empty tune type.
				string mvpd_type = TVStatusGetter.Instance.GetMvpdType();
				// An RVU source, or any provider not listed, leaves the tune type empty.
				if( mvpd_type == "livetv_rvu")
				{
					SearchLogger.Log ("-*-*-*-*-rvu source");
				}
				else if( mvpd_type == "livetv_directv")
				{
					SearchLogger.Log ("-*-*-*-*-directv");
					tuneTypeIP = "directv";
				}
				else if( mvpd_type == "livetv_dish")
				{
					SearchLogger.Log ("-*-*-*-*-dish");
					tuneTypeIP = "dish";
				}
				else if( mvpd_type == "livetv_twc")
				{
					SearchLogger.Log ("-*-*-*-*-twc");
					tuneTypeIP = "twc";
				}
				// The tune type is written even when empty, so the key is always present for IP.
				finalData["notification"]["action"]["tuneActionData"]["tuneType"] = tuneTypeIP;

				if(itemData.rawData != null && itemData.rawData.ContainsKey("channel_number") && itemData.rawData["channel_number"] != null)
				{
					string channelNumberString = itemData.rawData["channel_number"].ToString ();
					// IP numbers use a dot, e.g. "502.1" gives major 502 and minor 1.
					string[] channelnumberArray = channelNumberString.Split('.');
					majorChannel = int.Parse (channelnumberArray [0]);
					// As with RF, a number with no separator, e.g. "502", gives minor 0.
					minorChannel = (channelnumberArray.Length > 1) ? int.Parse (channelnumberArray [1]) : 0;
				}
				else
				{
					SearchLogger.Log ("-*-*-*-*-error  !!!  itemData.rawData.ContainsKey(\"channel_number\")  === null || itemData.rawData[\"channel_number\"] === null " );
				}
				finalData["notification"]["action"]["tuneActionData"]["major"] = majorChannel;
				finalData["notification"]["action"]["tuneActionData"]["minor"] = minorChannel;
			}
			else
			{
				// Any source type other than RF, MBR or IP lands here and is handled like IP with
				// an empty tune type: channel numbers are split on a dot.
				SearchLogger.Log ("error : abnormal case, please check more");
				SearchLogger.Log ("mvpd type is : " + TVStatusGetter.Instance.GetMvpdType());
				finalData["notification"]["action"]["tuneActionData"]["tuneType"] = "";

				if(itemData.rawData != null && itemData.rawData.ContainsKey("channel_number") && itemData.rawData["channel_number"] != null)
				{
					string channelNumberString = itemData.rawData["channel_number"].ToString ();
					string[] channelnumberArray = channelNumberString.Split('.');
					majorChannel = int.Parse (channelnumberArray [0]);
					// "11.3" gives major 11 and minor 3, and "11" gives minor 0.
					minorChannel = (channelnumberArray.Length > 1) ? int.Parse (channelnumberArray [1]) : 0;
				}
				else
				{
					SearchLogger.Log ("-*-*-*-*-error  !!!  itemData.rawData.ContainsKey(\"channel_number\")  === null || itemData.rawData[\"channel_number\"] === null " );
				}
				finalData["notification"]["action"]["tuneActionData"]["major"] = majorChannel;
				finalData["notification"]["action"]["tuneActionData"]["minor"] = minorChannel;
			}


			// modifiedDate is the local time when this request was assembled, in the same format
			// as the schedule times.
			finalData["notification"]["modifiedDate"] = curTime;
			// The set, unset and seen URLs are all sent empty.
			finalData["notification"]["reminderseturl"] = "";
			finalData["notification"]["reminderunseturl"] = "";
			finalData["notification"]["reminderseenurl"] = "";

			// The request is serialized twice, once for this log line and again for the call
			// below, so both show the same content.
			SearchLogger.Log ("-*-*-*-*-json : " + JsonHelper.Convert2Json(finalData));
			try
			{
				// Only this call is guarded. Any parse error above has already left the method
				// before the reminder is sent.
				SealNotification.RemindMe (JsonHelper.Convert2Json(finalData), CommonSearch.callerID, RemindMeCB);
			}
			catch (Exception e)
			{
				SearchLogger.Log ("-*-*-*-*-RemindMe error: " + e.Message );
				global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception (e);
			}
		}

		/// <summary>
		/// The result is only logged. No success or failure is passed back to whoever called
		/// SetRemindMe.
		/// </summary>
		private void RemindMeCB(JsonData InValue)
		{
			// Whatever the service returns is logged as a string, and nothing else is done with
			// it.
			SearchLogger.Log ("-*-*-*-*-result: " + InValue.ToString ());
		}
	}
}
