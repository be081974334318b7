/*
 * Turns notification UI events into KPI log entries and sends them through the platform event
 * logger. SendKPILog takes a category and a key/value map, drops the "title" entry unless the
 * viewing agreement is accepted, and maps the category to an event name and code. It then packs
 * the map into a "{key=value;...}" string and sends it synchronously, catching any failure. The
 * nested Util class supplies values callers put into these maps: current time, elapsed seconds,
 * display location, foreground app id, service names and notification count.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Tizen.TV.Logger;
using Tizen.TV.System;
using Com.Quavilor.TV.NotificationApp.NotificationEventListener;
using Com.Quavilor.TV.NotificationApp.Models;
using Tizen.TV.Device.Terms;

namespace Com.Quavilor.TV.NotificationApp
{

    public static class KPILogger
    {
        /// <summary>
        /// KPI log type 
        /// </summary>
        public enum CategoryType
        {
            /// <summary>
            /// Values 1 to 3 and 100 to 107 are the only ones ParseCategoryType accepts; any other
            /// cast value is rejected and nothing is sent.
            /// </summary>
            NOTI_BANNER = 1,
            NOTI_CENTER = 2,
            NOTI_SETTING = 3,
            NOTI_SHOW = 100,
            BTN_SEL = 101,
            VIEW_ALL_SEL = 102,
            DELETE_SEL = 103,
            SETTING_SEL = 104,
            SELECT_ALL = 105,
            ALLOW_SOUND = 106,
            ON_OFF_SETTING = 107,
        }
        /// <summary>
        /// close type for EVQA_EV100
        /// </summary>
        public enum CloseType
        {
            ClickButton = 0,
            Timeout = 1,
            Return = 2,
            Exit = 3,
            Etc = 4,
        }
        /// <summary>
        /// Time format of the KPI logging
        /// </summary>
        public const string TIME_FORMAT = "yyyy-MM-ddTHH:mm:ssK";

        /// <summary>
        /// SERVICE_NAME is same with extra-attribute of appinfo in manifest
        /// </summary>
        public const string SERVICE_NAME = "19_notiservice";

        /// <summary>
        /// Sends a KPI log to analysis team
        /// </summary>
        public static void SendKPILog(CategoryType categoryType, Dictionary<string, string> collections)
        {
            // A null map is logged and ignored, so nothing is sent for it.
            if (null == collections)
            {
                NotiLogger.Error("param is null");
                return;
            }

            if (collections.ContainsKey("title")) //If removed title content, KPI team can get
            {
                // The title is removed from the caller's own dictionary, so the caller sees it
                // gone after this call.
                if (!KPILogger.Util.GetViewingAgreement())
                {
                    NotiLogger.Info("ViewingAgreement is false. Don't send \"title\"");
                    collections.Remove("title");
                }
            }

            string eventName;
            string category;

            // An unknown category ends the call here, after the title may already have been
            // removed.
            if (!(ParseCategoryType(categoryType, out eventName, out category)))
                return;

            // An empty map gives an empty description, which is still sent.
            String desc = BuildDescription(collections);
            NotiLogger.Info("Category : " + category + " EventName : " + eventName + " Desc : " + desc);
            try
            {
                // Any exception from the platform logger is caught and logged, so a failed send
                // never reaches the caller.
                Logger.AddEventLogSync(SERVICE_NAME, eventName, category, desc);
            }
            catch (Exception e)
            {
                NotiLogger.Error("Failed to send kpi log. eventName : " + eventName +
                    " category : " + category + " desc : " + desc + " exception : " + e.Message);
            }
        }

        /// <summary>
        /// Gets the event name and category of KPI logging
        /// </summary>
        static private bool ParseCategoryType(CategoryType type, out string eventName, out string category)
        {
            // The event name is the enum member's name and the category is a fixed code; for
            // example NOTI_SHOW gives eventName "NOTI_SHOW" and category "EV100".
            switch (type)
            {
                case CategoryType.NOTI_SHOW: //S_EV100
                    eventName = KPILogger.CategoryType.NOTI_SHOW.ToString();
                    category = "EV100";
                    break;
                case CategoryType.BTN_SEL: //S_EV101
                    eventName = KPILogger.CategoryType.BTN_SEL.ToString();
                    category = "EV101";
                    break;
                case CategoryType.VIEW_ALL_SEL: //S_EV102
                    eventName = KPILogger.CategoryType.VIEW_ALL_SEL.ToString();
                    category = "EV102";
                    break;
                case CategoryType.DELETE_SEL: //S_EV103
                    eventName = KPILogger.CategoryType.DELETE_SEL.ToString();
                    category = "EV103";
                    break;
                case CategoryType.SETTING_SEL: //S_EV104
                    eventName = KPILogger.CategoryType.SETTING_SEL.ToString();
                    category = "EV104";
                    break;
                case CategoryType.SELECT_ALL: //S_EV105 
                    eventName = KPILogger.CategoryType.SELECT_ALL.ToString();
                    category = "EV105";
                    break;
                case CategoryType.ALLOW_SOUND: //S_EV106
                    eventName = KPILogger.CategoryType.ALLOW_SOUND.ToString();
                    category = "EV106";
                    break;
                case CategoryType.ON_OFF_SETTING: //S_EV107
                    eventName = KPILogger.CategoryType.ON_OFF_SETTING.ToString();
                    category = "EV107";
                    break;
                case CategoryType.NOTI_BANNER: //S_PG001
                    eventName = KPILogger.CategoryType.NOTI_BANNER.ToString();
                    category = "PG001";
                    break;
                case CategoryType.NOTI_CENTER: //S_PG002 
                    eventName = KPILogger.CategoryType.NOTI_CENTER.ToString();
                    category = "PG002";
                    break;
                case CategoryType.NOTI_SETTING: //S_PG003 
                    eventName = KPILogger.CategoryType.NOTI_SETTING.ToString();
                    category = "PG003";
                    break;
                // Both outputs are set to null so the out parameters are assigned; the false
                // result tells the caller to stop.
                default:
                    NotiLogger.Error("Failed to identify the category");
                    eventName = null;
                    category = null;
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the description of the KPI logging in the form {key=value;key=value}
        /// </summary>
        private static string BuildDescription(Dictionary<string, string> collections)
        {
            // Nothing to pack, so no braces are produced for an empty map.
            if (collections.Count == 0)
            {
                NotiLogger.Error("collection is empty");
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder("{");
            foreach (var param in collections)
            {
                sb.Append(param.Key).Append("=").Append(param.Value).Append(";");
            }

            // Only the trailing separator is turned into the closing brace; for {"a":"1","b":"2"}
            // the builder holds "{a=1;b=2;" and becomes "{a=1;b=2}".
            return sb.Replace(";", "}", sb.Length - 1, 1).ToString();
        }

        /// <summary>
        /// Util class need to help support KPI logging 
        /// </summary>
        public static class Util
        {
            /// <summary>
            /// Get viewing agreement status
            /// </summary>
            public static bool GetViewingAgreement()
            {
                // Stays 0 if the query throws, so any failure counts as not agreed.
                int status = 0;
                try
                {
                    Terms.GetInstance().GetDisclaimerItemAgreement("viewing", ref status);
                }
                catch (Exception e)
                {
                    NotiLogger.Error($"Failed to GetViewingAgreement{e.Message}");
                }
                // Only a status of exactly 1 means agreed; every other value returns false.
                return (status == 1);
            }

            /// <summary>
            /// Get the app id of the current fullscreen app
            /// </summary>
            public static string GetBackgroundSource()
            {
                try
                {
                    // Any exception while reading the key yields an empty string instead of
                    // propagating.
                    string currentAppId = Vconf.GetString("memory/appfw/current_fullscreen_appid");
                    return currentAppId;
                }
                catch (Exception e)
                {
                    NotiLogger.Error($"Failed to GetBackgroundSource.{e.Message}");
                    return string.Empty;
                }
            }

            public static string GetCurrentTime(string format = TIME_FORMAT)
            {
                return DateTime.Now.ToString(format);
            }

            public static int GetDurationSec(long creationTime)
            {
                // creationTime must be in DateTime ticks of 100 nanoseconds taken from local time,
                // matching DateTime.Now here.
                Int64 durationTick = DateTime.Now.Ticks - creationTime;

                // The cast truncates toward zero; 25,000,000 ticks become 2.5 and then 2 seconds.
                return (int)(durationTick / 10000000f /* convert ticks to sec*/);
            }

            public static int GetDurationSec(NotificationView view)
            {
                // -1 marks a missing or destroyed view so callers can tell it from a real duration
                // of 0.
                if (view == null || view.State == InstanceState.Destroyed)
                {
                    return -1;
                }

                return GetDurationSec(view.creationTime);
            }

            /// <summary>
            /// Returns "center" or "banner"
            /// </summary>
            internal static string GetNotificationDisplayLocation()
            {
                // Center and banner states map directly; after a banner click the answer depends
                // on whether the center view exists.
                if (AppStatus.CurrentStatus == AppStatus.CenterState)
                {
                    return "center";
                }
                else if (AppStatus.CurrentStatus == AppStatus.BannerState)
                {
                    return "banner";
                }
                else if (AppStatus.CurrentStatus == AppStatus.BannerClickedState)
                {
                    // With no center view created yet, the clicked state falls through and reports
                    // "banner".
                    if (ViewManager.Instance.NotiCenter != null)
                    {
                        return "center";
                    }
                }

                // Any other app state also reports "banner".
                return "banner";
            }

            internal static string GetDelimitedStringFromList(List<ServiceInfo> serviceList)
            {
                // Null and empty lists both give an empty string, which also keeps the
                // trailing-comma removal below from running on an empty builder.
                if (serviceList == null)
                {
                    return string.Empty;
                }
                if (serviceList.Count == 0)
                {
                    return string.Empty;
                }
                StringBuilder sb = new StringBuilder();

                foreach (ServiceInfo iter in serviceList)
                {
                    sb.Append(iter.service_name).Append(",");
                }

                // The last comma is dropped; names "A" and "B" build "A,B," and return "A,B".
                return sb.Replace(",", "", sb.Length - 1, 1).ToString();
            }

            /// <summary>
            /// To be a valid count, all notification sent to tizen notification service should be fetched. Otherwise return -1
            /// </summary>
            internal static string TryGetNotificationCount()
            {
                // Until the whole list is loaded the count would be partial, so the string "-1" is
                // returned instead.
                if (NotificationDataProvider.listState !=
                       NotificationDataProvider.NotificationListLoadState.Loaded)
                {

                    return "-1";
                }

                return NotificationDataProvider.GetNotificationCount().ToString();
            }
        }
    }
}
