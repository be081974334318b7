/*
 * Records KPI usage events and per-page dwell times and sends each one through Tizen.TV.Logger's
 * AddEventLogSync. Init must run once before any logging, because it fills the name-to-code table
 * and picks the service name; every public logging method drops a name missing from that table.
 * EnterPage opens a page record in pageKPIInfo with a start time and optional parameters, and
 * first closes the current page when the page changes. LeavePage stamps the end time, computes the
 * duration, turns the stored parameters into a description with BuildDes and sends it. All state
 * is static and shared, and events in the viewing-agreement set send their parameter values only
 * while the device's viewing info is true.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using LitJson;
using Tizen.TV.Logger;


namespace Tizen.TV.UB.Extension
{
    public class UBKPILogger
    {
        //各界面不相同的属性，在EnterPage或者LeavePage方法第二个参数中传递
        private static Dictionary<string, string> eventItems = new Dictionary<string, string>();
        /// <summary>
        /// Names whose description values depend on viewing agreement. Only the keys are consulted,
        /// and they include page names as well as action events.
        /// </summary>
        private static Dictionary<string, string> needViewingAgreeEventItems = new Dictionary<string, string>();
        /// <summary>
        /// JSON object keyed by page name. A null value means the page has no open record;
        /// otherwise it holds "d" (the parameters), "start_time" and "end_time".
        /// </summary>
        private static JsonData pageKPIInfo = new JsonData();
        private static string prePageName = "";
        /// <summary>
        /// Empty until the first EnterPage. LeavePage does nothing while it is empty, and it is
        /// never cleared after that.
        /// </summary>
        private static string curPageName = "";
        /// <summary>
        /// Guards Init so InitEventList runs once; a second run would throw, because Dictionary.Add
        /// rejects duplicate keys.
        /// </summary>
        private static bool isInit = false;
        /// <summary>
        /// Stays empty until Init runs, and is passed as the service argument of every
        /// AddEventLogSync call.
        /// </summary>
        private static string serviceName = "";
        public static bool RegalReview_Flag_EV007 = false;
        /// <summary>
        /// Maps each event name to its category code. Page names (PG codes) also get a null slot in
        /// pageKPIInfo, which EnterPage and LeavePage read, while action events (EV codes) live
        /// only in eventItems and are sent through AddEventLog.
        /// </summary>
        private static void InitEventList()
        {
            //初始化service
            if (DeviceInfo.Instance.ETVType == TVType.TV_19)
            {
                // TV_19 devices log under KPI_SERVICE_NAME5, and every other TV type logs under
                // KPI_SERVICE_NAME4.
                serviceName = UBCommonDefine.KPI_SERVICE_NAME5;
            }
            else
            {
                serviceName = UBCommonDefine.KPI_SERVICE_NAME4;
            }

            eventItems.Add("PANEL_PREVIEW", "PG001");
            // Storing null creates the key, so later reads of this page find an empty slot rather
            // than a missing one.
            pageKPIInfo["PANEL_PREVIEW"] = null;

            eventItems.Add("PANEL_FORYOU", "PG002");
            pageKPIInfo["PANEL_FORYOU"] = null;

            eventItems.Add("PANEL_TVSHOWS", "PG003");
            pageKPIInfo["PANEL_TVSHOWS"] = null;

            eventItems.Add("PANEL_MOVIES", "PG004");
            pageKPIInfo["PANEL_MOVIES"] = null;

            eventItems.Add("PANEL_SPORTS", "PG005");
            pageKPIInfo["PANEL_SPORTS"] = null;

            eventItems.Add("PANEL_MUSIC", "PG006");
            pageKPIInfo["PANEL_MUSIC"] = null;

            eventItems.Add("PANEL_DENSE_GRID", "PG007");
            pageKPIInfo["PANEL_DENSE_GRID"] = null;
            //启动pg008
            eventItems.Add("FIRST_POPUP_FORYOU", "PG008");
            pageKPIInfo["FIRST_POPUP_FORYOU"] = null;
            //启动pg009
            eventItems.Add("FIRST_POPUP_SPORTS", "PG009");
            pageKPIInfo["FIRST_POPUP_SPORTS"] = null;

            //设置菜单-Followed Genres -32
            eventItems.Add("SETTING_FG", "PG010");
            pageKPIInfo["SETTING_FG"] = null;
            //设置菜单-Followed Networks -33
            eventItems.Add("SETTING_FN", "PG011");
            pageKPIInfo["SETTING_FN"] = null;
            //设置菜单-Followed Sports  -34
            eventItems.Add("SETTING_FS", "PG012");
            pageKPIInfo["SETTING_FS"] = null;
            //设置菜单-Followed Teams - 35
            eventItems.Add("SETTING_FT", "PG013");
            pageKPIInfo["SETTING_FT"] = null;
            //设置菜单-Smart Search Notifications
            eventItems.Add("SETTING_SSN", "PG014");
            pageKPIInfo["SETTING_SSN"] = null;
            //设置菜单-Manual Search Notifications
            eventItems.Add("SETTING_MSN", "PG015");
            pageKPIInfo["SETTING_MSN"] = null;

            eventItems.Add("CONFIG_GENRES", "PG016");
            pageKPIInfo["CONFIG_GENRES"] = null;
            eventItems.Add("CONFIG_NETWORKS", "PG017");
            pageKPIInfo["CONFIG_NETWORKS"] = null;
            eventItems.Add("CONFIG_SPORTS", "PG018");
            pageKPIInfo["CONFIG_SPORTS"] = null;
            eventItems.Add("CONFIG_TEAMS", "PG019");
            pageKPIInfo["CONFIG_TEAMS"] = null;
            eventItems.Add("DETAIL_PAGE", "PG020");
            pageKPIInfo["DETAIL_PAGE"] = null;
            eventItems.Add("SOURCE_POPUP", "PG021");
            pageKPIInfo["SOURCE_POPUP"] = null;
            eventItems.Add("REMINDER_POPUP", "PG022");
            pageKPIInfo["REMINDER_POPUP"] = null;

            //TVCNT-2900 Music Featured Page :requirement TVCNT-2541
            eventItems.Add("MUSIC_FEATURED", "PG023");
            pageKPIInfo["MUSIC_FEATURED"] = null;
            eventItems.Add("NETWORK_ERROR", "PG024");
            pageKPIInfo["NETWORK_ERROR"] = null;
            eventItems.Add("NETWORK_NOT_CONNECTED", "PG025");
            pageKPIInfo["NETWORK_NOT_CONNECTED"] = null;

            eventItems.Add("SERVER_ERROR", "PG026");
            pageKPIInfo["SERVER_ERROR"] = null;
            eventItems.Add("EXIT_APP", "PG027");
            // Action events follow; they have no pageKPIInfo slot.
            pageKPIInfo["EXIT_APP"] = null;

            eventItems.Add("UB_PREVIEW_CONTENT", "EV001");
            eventItems.Add("UB_ICON", "EV002");
            eventItems.Add("UB_BROWSE_MORE", "EV003");
            eventItems.Add("SETTING_BTN_CLICK", "EV004");
            eventItems.Add("SEARCH_ICON_CLICK", "EV005");
            eventItems.Add("CONTENT_CLICK", "EV006");
            eventItems.Add("SHOW_ALL_CLICK", "EV007");
            eventItems.Add("DENSE_GRID_CONTENTS", "EV008");
            eventItems.Add("MUSIC_FEATURED_CONTENTS", "EV009");
            eventItems.Add("FIRST_POPUP_FORYOU_OK", "EV010");
            eventItems.Add("FIRST_POPUP_FORYOU_CANCEL", "EV011");
            eventItems.Add("FIRST_POPUP_SPORTS_OK", "EV012");
            eventItems.Add("FIRST_POPUP_SPORTS_CANCEL", "EV013");

            eventItems.Add("MERGE_FG", "EV014");
            eventItems.Add("CLEAR_ALL_FG", "EV015");
            eventItems.Add("CLEAR_ALL_OK_FG", "EV016");

            eventItems.Add("MERGE_FN", "EV017");
            eventItems.Add("CLEAR_ALL_FN", "EV018");
            eventItems.Add("CLEAR_ALL_OK_FN", "EV019");

            eventItems.Add("MERGE_FS", "EV020");
            eventItems.Add("CLEAR_ALL_FS", "EV021");
            eventItems.Add("CLEAR_ALL_OK_FS", "EV022");

            eventItems.Add("MERGE_FT", "EV023");
            eventItems.Add("CLEAR_ALL_FT", "EV024");
            eventItems.Add("CLEAR_ALL_OK_FT", "EV025");
            eventItems.Add("SSN_ON", "EV027");
            eventItems.Add("SSN_OFF", "EV028");

            eventItems.Add("MSN_TIME_SET", "EV029");
            eventItems.Add("MSN_ON", "EV030");
            eventItems.Add("MSN_OFF", "EV031");

            eventItems.Add("DETAIL_WATCH_NOW", "EV032");
            eventItems.Add("DETAIL_DROPDOWN_BTN", "EV033");
            eventItems.Add("DETAIL_CONTENTS", "EV034");
            eventItems.Add("DETAIL_ALL_EPISODES", "EV035");
            eventItems.Add("SELECT_SOURCE", "EV036");
            eventItems.Add("REMINDER_OK", "EV037");
            eventItems.Add("REMINDER_CANCEL", "EV038");
            eventItems.Add("MORE_DETAIL", "EV039");

            eventItems.Add("MUSIC_CLEAR_ALL", "EV040");

            eventItems.Add("EXIT_APP_OK", "EV041");

            //add needviewingagreed define
            needViewingAgreeEventItems.Add("CONTENT_CLICK", "EV006");

            needViewingAgreeEventItems.Add("DENSE_GRID_CONTENTS", "EV008");

            needViewingAgreeEventItems.Add("DETAIL_WATCH_NOW", "EV032");
            needViewingAgreeEventItems.Add("DETAIL_DROPDOWN_BTN", "EV033");
            needViewingAgreeEventItems.Add("DETAIL_CONTENTS", "EV034");
            needViewingAgreeEventItems.Add("DETAIL_ALL_EPISODES", "EV035");
            needViewingAgreeEventItems.Add("SELECT_SOURCE", "EV036");
            needViewingAgreeEventItems.Add("REMINDER_OK", "EV037");
            needViewingAgreeEventItems.Add("MORE_DETAIL", "EV039");
            needViewingAgreeEventItems.Add("MUSIC_CLEAR_ALL", "EV040");

            // Because these are page names, BuildDes also blanks the values sent by LeavePage for
            // these pages when viewing agreement is off.
            needViewingAgreeEventItems.Add("CONFIG_GENRES", "PG016");
            needViewingAgreeEventItems.Add("CONFIG_NETWORKS", "PG017");
            needViewingAgreeEventItems.Add("CONFIG_SPORTS", "PG018");
            needViewingAgreeEventItems.Add("CONFIG_TEAMS", "PG019");
            needViewingAgreeEventItems.Add("DETAIL_PAGE", "PG020");
            needViewingAgreeEventItems.Add("SOURCE_POPUP", "PG021");
            needViewingAgreeEventItems.Add("REMINDER_POPUP", "PG022");

        }

        /// <summary>
        ///需要ViewingAgree的argument true;
        ///满足reviewingagree的条件 if(is object null){return false}; if(compareDefines == true){return true}
        ///反之 return false
        /// </summary>
        /// <param name="eventName"></param>
        /// <returns></returns>
        public static bool isNeedViewingAgreed(string eventName)
        {
            // Checked first because ContainsKey throws ArgumentNullException on a null key.
            if (eventName == null)
            {
                return false;
            }
            //configuration is (genres | networks | sports | teams),detail_page,source_popup,reminder_popup
            if (needViewingAgreeEventItems.ContainsKey(eventName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false for null, or for an event in the agreement set while getViewingInfo() is
        /// false, and true otherwise. BuildDes uses the result to decide whether parameter values
        /// are written.
        /// </summary>
        public static bool IsPossibleToSend(string eventName)
        {
            if (eventName == null)
            {
                return false;
            }

            if (isNeedViewingAgreed(eventName))
            {
                UBFLogger.E(eventName + " is Need to Viewing Agree !!!");
                if (!DeviceInfo.Instance.getViewingInfo())
                {
                    UBFLogger.E("ViewingAgree is False !!!");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Safe to call again: later calls only log an error and leave the tables untouched.
        /// </summary>
        public static void Init()
        {
            UBFLogger.Log("Init start");
            if (!isInit)
            {
                UBFLogger.Log("Init.");
                InitEventList();
                isInit = true;
            }
            else
            {
                UBFLogger.E("UBKPILogger have been inited");
            }
            UBFLogger.Log("Init end");
        }

        /// <summary>
        /// Sends a one-shot action event immediately. For example, AddEventLog("CONTENT_CLICK",
        /// {"contentid":"a b"}) with viewing agreement on sends category EV006 with d
        /// "{contentid=a+b;}". With no options, d is an empty string.
        /// </summary>
        public static void AddEventLog(string eventName, JsonData optionD = null)
        {
            UBFLogger.E("AddEventLog, eventName = " + eventName);
            //如果KPI事件不包含在定义列表中
            if (!eventItems.ContainsKey(eventName))
            {
                UBFLogger.E("AddEventLog, Logger instance is null or don't contain eventname key, Fail!");
                return;
            }

            string des;
            //如果传入的jsonObj为空
            if (optionD == null)
            {
                des = "";
            }
            else
            {
                des = BuildDes(optionD, eventName);
            }
            UBFLogger.E("AddEventLogSync, sevice = " + serviceName + ", eventName = " + eventName
                    + ", category = " + eventItems[eventName] + ", d = " + des);
            // A failure inside the logger is caught and logged, so KPI problems never reach the
            // caller.
            try
            {
                Tizen.TV.Logger.Logger.AddEventLogSync(serviceName, eventName, eventItems[eventName], des);
            }
            catch (Exception ex)
            {
                UBFLogger.E("KPI module exception = " + ex.Message);
            }
        }

        /// <summary>
        /// Makes eventName the current page and starts timing it. If a different page was current,
        /// that page's record is closed and sent first.
        /// </summary>
        public static void EnterPage(string eventName, JsonData optionD = null)
        {
            UBFLogger.E("EnterPage, curPageName = " + curPageName + ", eventName = " + eventName);
            UBFLogger.Log("(DateTime.Now.ToString(s) = " + DateTime.Now.ToString("s"));
            //如果KPI参数列表中没有此界面事件
            if (!eventItems.ContainsKey(eventName))
            {
                UBFLogger.Log("EnterPage, Logger instance is null or don't contain eventname key, Fail!");
                return;
            }
            //首先发送上一个页面的信息
            if (curPageName != eventName)
            {
                // On the very first call curPageName is empty, and LeavePage returns without
                // sending anything.
                LeavePage(curPageName);
            }
            //TV-CNT-2468页面切换，但是上一个页面和此页面相同并且contentid一样时，
            //例如：会出详情页1，再到列表页，切换至详情页2时，但是详情页2和详情页1的contentid相同，则只保存最后进入详情页的点

            else if (optionD!=null && optionD.ContainsKey("contentid")
                && pageKPIInfo[curPageName]!=null && pageKPIInfo[curPageName]["d"] != null
                && pageKPIInfo[curPageName]["d"].ContainsKey("contentid")
                && optionD["contentid"]?.ToString() != pageKPIInfo[curPageName]["d"]["contentid"]?.ToString())
            {
                // Same page re-entered with a different contentid: the old record is closed and
                // sent, so a fresh record with a new start time is created below. The same
                // contentid, or no contentid, falls through to the else branch and keeps the
                // existing record.
                LeavePage(curPageName);
            }
            else
            {
                UBFLogger.E("EnterPage, Same page name, Don't need send KPI event.");
            }


            prePageName = curPageName;
            curPageName = eventName;
            // A record is only created when the slot is empty. When the same page is re-entered
            // and kept open, the original start time and parameters remain and the new optionD is
            // ignored.
            if (pageKPIInfo[eventName] == null)
            {
                pageKPIInfo[eventName] = new JsonData();
                pageKPIInfo[eventName]["d"] = null;
                // The "s" format gives local time to the second, which LeavePage parses back to
                // compute the duration.
                pageKPIInfo[eventName]["start_time"] = DateTime.Now.ToString("s");
                UBFLogger.Log("EnterPage, startTime = " + pageKPIInfo[eventName]["start_time"]);
                pageKPIInfo[eventName]["end_time"] = null;
                // Must come after the record is created, because SetPageOptionD returns when the
                // page slot is null.
                SetPageOptionD(eventName, optionD);
            }

        }

        /// <summary>
        /// Closes a page record and sends it. The default empty name means the current page; a page
        /// without an open record is skipped.
        /// </summary>
        public static void LeavePage(string eventName = "")
        {
            UBFLogger.Log("LeavePage, eventName = " + eventName); //tv-588
            if (string.IsNullOrEmpty(curPageName))
            {
                UBFLogger.Log("current page is null, do nothing. ");
                return;
            }

            if (eventName == "")
            {
                eventName = curPageName;
            }
            //KPI日志列表中没有此界面事件 || pageKPIInfo中没有这个eventName
            if (!eventItems.ContainsKey(eventName) || pageKPIInfo[eventName]==null)
            {
                UBFLogger.Log("LeavePage, Logger instance is null or don't contain eventname key, Fail!");
                return;
            }
            // The end time is written into the record before being copied out, so both times come
            // from the same stored strings.
            pageKPIInfo[eventName]["end_time"] = DateTime.Now.ToString("s");
            UBFLogger.Log("LeavePage, endTime = " + pageKPIInfo[eventName]["end_time"]);

            JsonData jsd = new JsonData();
            jsd["start_time"] = pageKPIInfo[eventName]["start_time"].ToString();
            jsd["end_time"] = pageKPIInfo[eventName]["end_time"].ToString();
            //计算持续时间
            DateTime starttime = DateTime.Parse(pageKPIInfo[eventName]["start_time"].ToString());
            DateTime endtime = DateTime.Parse(pageKPIInfo[eventName]["end_time"].ToString());
            // Both times are converted to UTC ticks and divided by 10,000,000 to get whole
            // seconds, truncated before subtracting. For example, start 10:00:05 and end 10:01:10
            // give 65.
            jsd["duration_time"] = ((DateTime.Parse(pageKPIInfo[eventName]["end_time"].ToString()).ToUniversalTime().Ticks) / 10000000 - (starttime.ToUniversalTime().Ticks) / 10000000).ToString();

            // Merges the three time fields into "d", so BuildDes finds all of them and writes them
            // first.
            SetPageOptionD(eventName, jsd);
            string des;
            if (pageKPIInfo[eventName]["d"] == null)
            {
                des = "";
            }
            else
            {
                des = BuildDes(pageKPIInfo[eventName]["d"], eventName);
            }

            UBFLogger.E("AddEventLogSync, sevice = " + serviceName + ", eventName = " + eventName
                + ", category = " + eventItems[eventName] + ", d = " + des);
            try
            {
                Tizen.TV.Logger.Logger.AddEventLogSync(serviceName, eventName, eventItems[eventName], des);
            }
            catch (Exception ex)
            {
                UBFLogger.Log("KPI module exception = " + ex.Message);
            }

            // Clears the slot so the next EnterPage for this page opens a new record; curPageName
            // is left unchanged.
            pageKPIInfo[eventName] = null;
        }

        /// <summary>
        /// Only logs; no static state is reset, so Init stays done for the rest of the process.
        /// </summary>
        public static void Dispose()
        {
            UBFLogger.Log("Dispose.");
        }

        /// <summary>
        /// Turns a JSON object into the "{key=value;key=value;}" description string. For example,
        /// {start_time:A, end_time:B, duration_time:65, contentid:"x y"} becomes
        /// "{start_time=A;end_time=B;duration_time=65;contentid=x+y;}" when sending is allowed.
        /// </summary>
        private static string BuildDes(JsonData jsonObj, string eventName)
        {
            //如果传入的jsonObj为空，返回空字符串
            if (jsonObj == null)
            {
                return "";
            }
            // When sending is not allowed, each key is still written but with an empty value, as
            // in "contentid=;".
            bool isEncode = IsPossibleToSend(eventName);
            string des = "{";
            //反序化jsonObj到字典pairs
            Dictionary<string, string> pairs = JsonMapper.ToObject<Dictionary<string, string>>(jsonObj.ToString());
            //判断：如果jsonObj中包含这三个属性，则
            if (pairs.ContainsKey("start_time") && pairs.ContainsKey("end_time") && pairs.ContainsKey("duration_time"))
            {
                des += "start_time" + "=" + pairs["start_time"] + ";";
                des += "end_time" + "=" + pairs["end_time"] + ";";
                des += "duration_time" + "=" + pairs["duration_time"] + ";";
            }


            //遍历字典即jsonObj
            foreach (KeyValuePair<string, string> kvp in pairs)
            {
                //如果是上面三个属性直接继续循环
                if (kvp.Key.Equals("start_time") || kvp.Key.Equals("end_time") || kvp.Key.Equals("duration_time"))
                {
                    continue;
                }
                //将属性放入des
                des += kvp.Key;
                des += "=";
                //如果此kpi事件参数是需要被编码的
                if (isEncode)
                {
                    // Values are URL-encoded as UTF-8, which keeps "=" and ";" inside a value from
                    // breaking the key=value;… layout.
                    des += kvp.Value != null ? global::System.Web.HttpUtility.UrlEncode(kvp.Value, global::System.Text.Encoding.UTF8) : kvp.Value;
                }
                des += ";";
            }

            des += "}";
            UBFLogger.Log("BuildDes, des = " + des);
            return des;
        }

        /// <summary>
        /// @brief  Set the Described KPI event optional parameters
        /// @param[in]  pageName    This is the element of EVENTITEMS array such as PANEL_PREVIEW and so on
        /// @param[in]  para    Saving key/value json object pairs that will be added into KPI event. Key present an attribute defined by TV Streaming, 
        ///                         Such as name/description/logo and so on
        /// @ret    none
        /// @eg jsonObj= {"chan_index": "10100","chan_tunerid": "18"};
        /// </summary>
        public static void SetPageOptionD(string pageName, JsonData jsonObj = null)
        {
            //jsonObj是参数传入
            if (jsonObj != null)
            {
                UBFLogger.E("JsonObj = " + jsonObj.ToString());
            }
            else
            {
                UBFLogger.E("JsonObj is not null");
            }

            //eventItems  dictionary
            UBFLogger.E("eventItems.ContainsKey(" + pageName + ") = " + eventItems.ContainsKey(pageName).ToString());
            //如果增加的KPI事件没有再定义列表中，或者此KPI界面事件的参数列表为空
            if (!eventItems.ContainsKey(pageName) || jsonObj == null || pageKPIInfo[pageName] == null)
            {
                return;
            }

            // EnterPage stores "d" as null, so the object is created on the first merge and typed
            // as a JSON object before keys are added.
            if (!pageKPIInfo[pageName].ContainsKey("d") || pageKPIInfo[pageName]["d"] == null)
            {
                pageKPIInfo[pageName]["d"] = new JsonData();
                //设置pageKOIInfo[pagename]["d"]的b类型是object
                pageKPIInfo[pageName]["d"].SetJsonType(JsonType.Object);
            }

            UBFLogger.E("Will set jsonObj into pageKPIInfo.pagename.d");

            // The object is read through its JSON text as a string-to-string dictionary, so each
            // value is stored as a string.
            Dictionary<string, string> pairs = JsonMapper.ToObject<Dictionary<string, string>>(jsonObj.ToString());
            //将jsonObj中的参数添加到pageKPIInfo
            foreach (KeyValuePair<string, string> kvp in pairs)
            {
                UBFLogger.Log("key = " + kvp.Key + ", value = " + kvp.Value);
                pageKPIInfo[pageName]["d"][kvp.Key] = kvp.Value;
            }
        }
    }

}
