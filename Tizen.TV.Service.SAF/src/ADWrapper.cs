/*
 * Requests ads from SealAdAgent for one category and placement id, keeps the returned ad list, and
 * reports the outcome through the ADEvent delegate. RequestAD builds a JSON request, and
 * RequestADCallback stores the list, reads video details from the first ad, then raises
 * RequestADSuccess or RequestADFail. The video getters and CloseAD depend on a list stored by an
 * earlier successful reply. Impression, hover, click and close reports go through ExcuteAD, which
 * sends the ad id and click id with a numeric execution type.
 */
using LitJson;
using System;
using Tizen.TV.Service.Seal;

namespace Tizen.TV.Service.SAF
{
    public class ADWrapper
    {
        public enum ADEventType
        {
            NONE = 0,
            RequestADSuccess,
            RequestADFail,
            MAX
        }

        public delegate void ADDelegate(ADEventType type, JsonData data);
        public ADDelegate ADEvent = null;

        private JsonData ADList = null;

        private string name = null;
        private string ID = null;

        private bool isContainVideo = false;
        private string videoUrl = null;
        private string videoImageUrl = null;

        public ADWrapper(string name, string id)
        {
            // ADEvent starts as the empty _onADEvent handler, so RequestADCallback can invoke it
            // before any caller assigns its own handler.
            ADEvent = new ADDelegate(_onADEvent);
            this.name = name;
            ID = id;
        }

        public void _onADEvent(ADEventType type, JsonData data)
        { }

        public void RequestAD()
        {
            SAFLogger.Log("");
            JsonData param = new JsonData();
            param["param_exec_type"] = 0;
            param["param_reqs_cat"] = name;
            // Only the exact category "Apps" uses the apps package id. Any other name, including
            // null, uses the UG package id.
            if (name == "Apps")
            {
                param["param_reqs_appid"] = SAFBannerCommonDefines.AppsPackageName;
            }
            else
            {
                 param["param_reqs_appid"] = SAFBannerCommonDefines.UGPackageName;
            }
            param["param_reqs_pid"] = ID;
            SealAdAgent.AdExecute(param.ToString(), RequestADCallback);
        }

        public void RefreshAD()
        {
            SAFLogger.Log("");
            // A refresh is just a new request. The stored list is replaced only if the new reply
            // succeeds.
            RequestAD();
        }

        private void RequestADCallback(int type, JsonData obj)
        {
            SAFLogger.Log("type = " + type + ", obj = "+ (obj != null? obj.ToString() : null));
            // Success needs type 998, a JSON object, and an ad_list entry with at least one item.
            // Any other reply raises RequestADFail with the raw reply, which may be null, and
            // leaves the previous ADList in place.
            if (type == 998 && obj != null)
            {
                if (obj.IsObject && obj.ContainsKey("ad_list") && obj["ad_list"] != null && obj["ad_list"].Count > 0)
                {
                    ADList = obj["ad_list"];
                    // The video fields are filled before the event is raised, so a handler can
                    // already read IsContainVideo and the URLs.
                    ParseVideoInfo();
                    ADEvent(ADEventType.RequestADSuccess, ADList);
                }
                else
                {
                    ADEvent(ADEventType.RequestADFail, obj);
                }                   
            }
            else
            {
                ADEvent(ADEventType.RequestADFail, obj);
            }        
        }

        /// <summary>
        /// Looks at the first ad only. The video fields are cleared before each parse, so they
        /// reflect the latest list.
        /// </summary>
        private void ParseVideoInfo()
        {
            SAFLogger.Log("");
            isContainVideo = false;
            videoUrl = null;
            videoImageUrl = null;
        if (ADList != null)
            {
                if(ADList[0].ContainsKey("videoinfo") && ADList[0]["videoinfo"].ContainsKey("videourl"))
                {
                    SAFLogger.Log("videourl = "+ ADList[0]["videoinfo"]["videourl"]);
                    isContainVideo = true;
                    videoUrl = ADList[0]["videoinfo"]["videourl"].ToString();
                    videoImageUrl = ADList[0]["imageinfo"]["imageurl"].ToString();
                }
            }
        }

        /// <summary>
        /// These values come from the last successful reply and are reset by each one.
        /// </summary>
        public bool IsContainVideo()
        {
            return isContainVideo;
        }

        public string GetVideoUrl()
        {
            return videoUrl;
        }

        public string GetVideoImageUrl()
        {
            return videoImageUrl;
        }

        /// <summary>
        /// Execution types as sent here: 0 request, 1 click, 2 impression, 3 hover, 4 close.
        /// </summary>
        public void ImpressionAD(string adid, string cid = "")
        {
            SAFLogger.Log("");
            ExcuteAD(2, adid, cid);
        }

        public void HoverAD(string adid, string cid = "")
        {
            SAFLogger.Log("");
            ExcuteAD(3, adid, cid);
        }

        public void ClickAD(string adid, string cid = "")
        {
            SAFLogger.Log("");
            ExcuteAD(1, adid, cid);
        }

        public void CloseAD()
        {
            SAFLogger.Log("");
            if (ADList == null)
            {
                SAFLogger.Log("ADList is null");
                return;
            }

            // A close report is sent for every stored ad. For example, a list of two ads sends two
            // reports. An adid or cid whose value is null becomes an empty string, and ExcuteAD
            // then skips an ad with an empty adid.
            foreach (JsonData item in ADList)
            {
                string adid = item["adid"] != null ? item["adid"].ToString() : "";
                string cid  = item["cid"] != null ? item["cid"].ToString() : "";
                ExcuteAD(4, adid, cid);
            }

            // Clearing the list makes a second CloseAD only log and return until a new request
            // succeeds.
            ADList = null;
        }

        private void ExcuteAD(int type, string adid, string cid = "")
        {
            SAFLogger.Log("type = " + type +", adid = "+adid+ ", cid = "+cid);
            // A null or empty ad id sends nothing.
            if (adid == null || adid .Length <= 0)
            {
                SAFLogger.Log("adid is empty!!!");
                return;
            }

            JsonData param = new JsonData();
            param["param_exec_type"] = type;
            param["param_reqs_adid"] = adid;
            // The click id is sent as an integer, so cid "12" becomes 12, while a null or empty
            // cid becomes 0.
            param["param_click_id"] = cid != null && cid.Length > 0 ? int.Parse(cid) : 0;
            SAFLogger.Log("ExcuteAD param = "+param);
            // Only the agent call sits in the try block. Its exceptions are logged and not passed
            // on.
            try
            {
                SealAdAgent.AdExecute(param.ToString(), ReportADCallback);
            }
            catch (Exception e)
            {
                SAFLogger.Log("ExcuteAD error : " + e.Message);
            }
        }

        private void ReportADCallback(int type, JsonData obj)
        {
            // Replies to reports are only logged and have no effect on state.
            SAFLogger.Log(" type = "+ type);        
        }
    }
}
