/*
 * Builds KPI event records for the search views and hands them to the TV logger service. Each
 * public SendKpi method clears the shared logDescription buffer and writes its fields as
 * "{name=value;name=value}" with the search keyword URL-encoded. Most events also add a caller
 * tag, then the method passes its event id and action word to Send. The tag comes from
 * GetEntryViewCaller for keyboard-view events and from GetFullSearchViewCaller for result-view
 * events, both reading caller and entry state kept in CommonSearch, TVStatusGetter and MainView.
 * Send strips every "&" and submits the record synchronously, logging and swallowing any
 * exception.
 */
using System;
using System.Text;
using LitJson;
using System.Text.RegularExpressions;
using System.Web;
using TVStatusSource = Tizen.TV.Service.CommonSearch.TVStatusGetter;
using MainViewSource = Tizen.TV.Service.CommonSearch.MainView;
using SearchLoggerSource = Tizen.TV.Service.CommonSearch.SearchLogger;
using LoggerService = Tizen.TV.Logger.Logger;
using LoggerSource = Tizen.TV.Logger.Logger;

namespace Tizen.TV.Service.CommonSearch
{
    public class KpiLogger
    {
        /// <summary>
        /// Shared instance; the constructor is also public, and any other instance would keep its
        /// own inputMethod, imeShowAction and buffer.
        /// </summary>
        private static readonly KpiLogger instance = new KpiLogger();

        /// <summary>
        /// Reported only as the input field of EV007; nothing in this class changes it, so EV007
        /// reports "IME" unless other code assigns this field.
        /// </summary>
        public string inputMethod = "IME";

        /// <summary>
        /// Consulted by GetEntryViewCaller after the store and UB caller checks; while it is NONE
        /// it has no effect on the tag.
        /// </summary>
        public IMEShowAction_e imeShowAction = IMEShowAction_e.NONE;

        /// <summary>
        /// Reused by every SendKpi method, and each one clears it first, so no field from the
        /// previous event carries into the next record.
        /// </summary>
        private StringBuilder logDescription = new StringBuilder();

        /// <summary>
        /// Passed as the first argument of every AddEventLogSync call.
        /// </summary>
        private string serviceName = "18_allsearch";

        public static KpiLogger Instance
        {
            get { return instance; }
        }

        public KpiLogger()
        {
        }

        /// <summary>
        /// Picks the caller tag by a fixed order in which the first match wins: store app caller
        /// "apps", UB app caller "ug", the two IME show actions, launchFromEden "eden", voice entry
        /// "voice", otherwise "rc". For example, a voice entry with imeShowAction FULLSEARCH_DOWN
        /// yields "fullsearch_down", because the show action is checked before enterPoint.
        /// </summary>
        public String GetEntryViewCaller()
        {
            if (CommonSearch.callerID == TVStatusSource.Instance.GetStoreAppName())
            {
                return "apps";
            }
            else if (CommonSearch.callerID == TVStatusSource.Instance.GetUBAppName())
            {
                return "ug";
            }
            else if (imeShowAction == IMEShowAction_e.FULLSEARCH_DOWN)
            {
                return "fullsearch_down";
            }
            else if (imeShowAction == IMEShowAction_e.FULLSEARCH_RETURN)
            {
                return "fullsearch_return";
            }
            else
            {
                if(MainView.mainViewData.launchFromEden == true)
                {
                    return "eden";
                }
                else if (MainViewSource.mainViewData.enterPoint == "voice")
                {
                    return "voice";
                }
                else
                {
                    return "rc";
                }
            }
        }

        /// <summary>
        /// Result-view variant with three outcomes: "apps" for the store app caller, "voice" for a
        /// voice entry, otherwise "ime". Unlike GetEntryViewCaller it ignores the UB caller,
        /// imeShowAction and launchFromEden.
        /// </summary>
        public String GetFullSearchViewCaller()
        {
            if (CommonSearch.callerID == TVStatusSource.Instance.GetStoreAppName())
            {
                return "apps";
            }
            else if (MainViewSource.mainViewData.enterPoint == "voice")
            {
                return "voice";
            }
            else
            {
                return "ime";
            }
        }

        /// <summary>
        /// NONE is -1, so FULLSEARCH_DOWN and FULLSEARCH_RETURN take the values 0 and 1.
        /// </summary>
        public enum IMEShowAction_e
        {
            NONE = -1,
            FULLSEARCH_DOWN,
            FULLSEARCH_RETURN
        };

        /// <summary>
        /// Only the key is URL-encoded; hidereason goes in as given. With key "tv show", hidereason
        /// "back" and an "rc" caller, the description is "{key=tv+show;hidereason=back;caller=rc}".
        /// </summary>
        public void SendKpiEV001(string key, string hidereason)
        {
            var EventId = "EV001";
            var Action = "HIDE";

            logDescription.Clear();
            logDescription.Append("{key=");
            logDescription.Append(GetEncodeKey(key));
            logDescription.Append(";hidereason=");
            logDescription.Append(hidereason);
            logDescription.Append(";caller=");
            logDescription.Append(GetEntryViewCaller());
            logDescription.Append("}");

            Send(EventId, Action, logDescription.ToString());
        }

        /// <summary>
        /// hkey is encoded the same way as key; pn is appended raw.
        /// </summary>
        public void SendKpiEV002(string hkey, string pn)
        {
            var EventId = "EV002";
            var Action = "HISTORY";

            logDescription.Clear();
            logDescription.Append("{hkey=");
            logDescription.Append(GetEncodeKey(hkey));
            logDescription.Append(";pn=");
            logDescription.Append(pn);
            logDescription.Append(";caller=");
            logDescription.Append(GetEntryViewCaller());
            logDescription.Append("}");

            Send(EventId, Action, logDescription.ToString());
        }
        /// <summary>
        /// Carries only the encoded key and no caller tag.
        /// </summary>
        public void SendKpiEV003(string key)
        {
            var EventId = "EV003";
            var Action = "DICTATION";

            logDescription.Clear();
            logDescription.Append("{key=");
            logDescription.Append(GetEncodeKey(key));
            logDescription.Append("}");

            Send(EventId, Action, logDescription.ToString());
        }
        public void SendKpiEV004(string key)
        {
            var EventId = "EV004";
            var Action = "UP";

            logDescription.Clear();
            logDescription.Append("{key=");
            logDescription.Append(GetEncodeKey(key));
            logDescription.Append(";caller=");
            logDescription.Append(GetEntryViewCaller());
            logDescription.Append("}");
            
            Send(EventId, Action, logDescription.ToString());
        }
        /// <summary>
        /// Only key is encoded; akey and pn are appended raw, so Send later removes any "&amp;"
        /// they contain.
        /// </summary>
        public void SendKpiEV005(string key, string akey, string pn)
        {
            var EventId = "EV005";
            var Action = "AUTO";

            logDescription.Clear();
            logDescription.Append("{key=");
            logDescription.Append(GetEncodeKey(key));
            logDescription.Append(";akey=");
            logDescription.Append(akey);
            logDescription.Append(";pn=");
            logDescription.Append(pn);
            logDescription.Append(";caller=");
            logDescription.Append(GetEntryViewCaller());
            logDescription.Append("}");

            Send(EventId, Action, logDescription.ToString());
        }
        public void SendKpiEV006(string key)
        {
            var EventId = "EV006";
            var Action = "DONE";

            logDescription.Clear();
            logDescription.Append("{key=");
            logDescription.Append(GetEncodeKey(key));
            logDescription.Append(";caller=");
            logDescription.Append(GetEntryViewCaller());
            logDescription.Append("}");
        
            Send(EventId, Action, logDescription.ToString());
        }

        /// <summary>
        /// Page event whose description is just the entry-view caller tag.
        /// </summary>
        public void SendKpiPG001()
        {
            var EventId = "PG001";
            var Action = "P_IME";
            logDescription.Clear();
            logDescription.Append("{caller=");
            logDescription.Append(GetEntryViewCaller());
            logDescription.Append("}");
            
            Send(EventId, Action, logDescription.ToString());
        }
        /// <summary>
        /// Reports inputMethod in place of a caller tag.
        /// </summary>
        public void SendKpiEV007(string key)
        {
            var EventId = "EV007";
            var Action = "NORESULT";

            logDescription.Clear();
            logDescription.Append("{key=");
            logDescription.Append(GetEncodeKey(key));
            logDescription.Append(";input=");
            logDescription.Append(inputMethod);
            logDescription.Append("}");
            
            Send(EventId, Action, logDescription.ToString());
        }

        /// <summary>
        /// The title is written only while GetViewingHistoryPrivacy returns true, and it is
        /// URL-encoded like the key. Otherwise the record goes straight from pn to resid.
        /// </summary>
        public void SendKpiEV008(string key, string pn, string f1F2, string resid)
        {
            var EventId = "EV008";
            var Action = "SELECTITEM";

            logDescription.Clear();
            logDescription.Append("{key=");
            logDescription.Append(GetEncodeKey(key));
            logDescription.Append(";pn=");
            logDescription.Append(pn);
            if(TVStatusGetter.Instance.GetViewingHistoryPrivacy() == true)
            {
                logDescription.Append(";title=");
                logDescription.Append(GetEncodeKey(f1F2));
            }
            logDescription.Append(";resid=");
            logDescription.Append(resid);
            logDescription.Append(";caller=");
            logDescription.Append(GetFullSearchViewCaller());
            logDescription.Append("}");
            
            Send(EventId, Action, logDescription.ToString());
        }

        /// <summary>
        /// move is appended raw after the result-view caller tag.
        /// </summary>
        public void SendKpiEV009(string key, string move)
        {
            var EventId = "EV009";
            var Action = "UP_RESULTVIEW";

            logDescription.Clear();
            logDescription.Append("{key=");
            logDescription.Append(GetEncodeKey(key));
            logDescription.Append(";caller=");
            logDescription.Append(GetFullSearchViewCaller());
            logDescription.Append(";move=");
            logDescription.Append(move);
            logDescription.Append("}");
            
            Send(EventId, Action, logDescription.ToString());
        }

        /// <summary>
        /// Only key is encoded; resid, rescount and hidereason are appended as given.
        /// </summary>
        public void SendKpiEV010(string key, string resid, string rescount, string hidereason)
        {
            var EventId = "EV010";
            var Action = "RETURN";

            logDescription.Clear();
            logDescription.Append("{key=");
            logDescription.Append(GetEncodeKey(key));
            logDescription.Append(";resid=");
            logDescription.Append(resid);
            logDescription.Append(";rescount=");
            logDescription.Append(rescount);
            logDescription.Append(";caller=");
            logDescription.Append(GetFullSearchViewCaller());
            logDescription.Append(";hidereason=");
            logDescription.Append(hidereason);
            logDescription.Append("}");

            Send(EventId, Action, logDescription.ToString());
        }

        /// <summary>
        /// Same fields as EV010 without hidereason.
        /// </summary>
        public void SendKpiPG002(string key, string resid, string rescount)
        {
            var EventId = "PG002";
            var Action = "P_RESULTS";

            logDescription.Clear();
            logDescription.Append("{key=");
            logDescription.Append(GetEncodeKey(key));
            logDescription.Append(";resid=");
            logDescription.Append(resid);
            logDescription.Append(";rescount=");
            logDescription.Append(rescount);
            logDescription.Append(";caller=");
            logDescription.Append(GetFullSearchViewCaller());
            logDescription.Append("}");
            
            Send(EventId, Action, logDescription.ToString());
        }

        /// <summary>
        /// st, et and du are passed through unchanged; this method does not derive du from st and
        /// et.
        /// </summary>
        public void SendKpiPG003(string key, string resid, string rescount,
                                  string st, string et, string du, string hidereason)
        {
            var EventId = "PG003";
            var Action = "P_OUT";
            logDescription.Clear();
            logDescription.Append("{key=");
            logDescription.Append(GetEncodeKey(key));
            logDescription.Append(";resid=");
            logDescription.Append(resid);
            logDescription.Append(";rescount=");
            logDescription.Append(rescount);
            logDescription.Append(";caller=");
            logDescription.Append(GetFullSearchViewCaller());
            logDescription.Append(";st=");
            logDescription.Append(st);
            logDescription.Append(";et=");
            logDescription.Append(et);
            logDescription.Append(";du=");
            logDescription.Append(du);
            logDescription.Append(";hidereason=");
            logDescription.Append(hidereason);
            logDescription.Append("}");
            
            Send(EventId, Action, logDescription.ToString());
        }
        
        /// <summary>
        /// Releases nothing; it only writes a log line.
        /// </summary>
        public void Dispose()
        {
            SearchLoggerSource.Log("-----");
        }

        /// <summary>
        /// The parameter order differs from the call sites: each SendKpi method passes its event id
        /// as category and its action word as eventName, and AddEventLogSync receives serviceName,
        /// eventName, then category. Every "&amp;" is then deleted from the whole description, so a
        /// raw pn of "1&amp;2" becomes "12", while an encoded key keeps its ampersand as "%26". Any
        /// exception is logged and swallowed, so a failed send never reaches the SendKpi caller.
        /// </summary>
        private void Send(String category, String eventName, String description)
        {
            SearchLogger.Log("----send kpi logger event name---: " + eventName);
            SearchLogger.Log("----send kpi logger category-----: " + category);
            SearchLogger.Log("----send kpi logger description--: " + description);

            description = Regex.Replace(description, "&", "");

            try
            {
                SearchLoggerSource.I("-------------------- send kpi to server --------------------------");
                LoggerService.AddEventLogSync(this.serviceName, eventName, category, description);
            }
            catch (Exception e)
            {
                SearchLogger.Log("----error : " + e.Message);
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
            }
        }

        /// <summary>
        /// HttpUtility.UrlEncode with UTF-8 turns spaces into "+" and reserved or non-ASCII
        /// characters into %XX escapes. This includes "=" and ";", so an encoded value cannot alter
        /// the description's field layout.
        /// </summary>
        private String GetEncodeKey(String key)
        {
            SearchLoggerSource.I("-----before encode Key : " + key);

            String encodeKey = HttpUtility.UrlEncode(key, Encoding.UTF8);

            SearchLoggerSource.I("-----after  encode Key : " + encodeKey);

            return encodeKey;
        }
    }
}
