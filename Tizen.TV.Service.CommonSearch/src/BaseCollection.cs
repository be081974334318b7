/*
 * Builds search REST requests, sends them through SealSearchHelper, and routes every response into
 * a virtual Parse that derived collections override. Each request method follows the same order:
 * it gets a request template by type, fills in the template's paramList, clears the previous
 * request, sets header, params, an optional body and user data, and then calls Send with
 * RestReceive as the callback. Several instance fields carry state from the first-stage requests
 * (best match, compound, auto keywords, apps) into the later sentence and per-domain requests.
 * Those later requests therefore depend on an earlier first-stage call on the same instance. The
 * class also gives indexed access to the items the base class holds.
 */
using System;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using Tizen.TV.NUI;
using Tizen.TV.NUI.Components;
using Tizen.Applications.Common;
using Tizen.Applications;
using LitJson;



namespace Tizen.TV.Service.CommonSearch
{
    /// <summary>
    /// Class for base collection.
    /// </summary>
    internal class BaseCollection : DataCollectionBase
    {

        /// <summary>
        /// Count of collected items, taken from the base class ModelSize; At uses it as its
        /// exclusive upper bound.
        /// </summary>
        public int Length
        {
            get
            {
                return ModelSize;
            }
        }
        /// <summary>
        /// The keyword entered by the user.
        /// </summary>
        public string inputKeyword;
        /// <summary>
        /// Holds "voice" or "text". RequestBestMatch chooses it, and RequestCompoundSearch forces
        /// it to "voice". SendEachDomainRequest copies it into every per-domain request.
        /// RequestAutoKeywords picks its own method without updating this field.
        /// </summary>
        public string paramListMethod;
        /// <summary>
        /// Last retry count accepted by RequestDomainList; it is written only after the count
        /// passes the limit check.
        /// </summary>
        public int domainReqCnt = 0;
        /// <summary>
        /// Unwrapped search body of the last compound search. SendEachDomainRequest checks its
        /// "domain" key to choose POST over GET, and ResetPostBody overwrites that key for each
        /// domain.
        /// </summary>
        public JsonData postBody = new JsonData();
        /// <summary>
        /// Constructor for BaseCollection.
        /// </summary>
        public BaseCollection()
        {
            // Runs on every construction, so each new collection instance initialises the helper
            // again before any request method can use it.
            SealSearchHelper.Init();
        }
        /// <summary>
        /// Return the item at the given index.
        /// </summary>
        /// <returns>The item, or null if the index is out of range.</returns>
        public JsonData At(int index)
        {
            // Bounds check against Length, for example with 5 items index 5 or -1 gives null and
            // index 4 gives the last item.
            if (index < 0 || index >= Length)
                return null;

            // The "as" cast also yields null when the stored element is not a JsonData.
            return GetDataList()[index] as JsonData;
        }
        /// <summary>
        ///Parse the restValue. This function separates the restValue data into multiple collections, and then request the image include in restValue if necessary
        /// </summary>
        /// <param name="restValue">restValue sent back by search api.</param>
        public virtual void Parse(JsonData restValue)
        {
            // Base version only logs. RestReceive calls this for every response, and the override
            // of the runtime type does the real parsing.
            SearchLogger.Log("in base class");
        }
        /// <summary>
        ///Request for all items' data on VURF. This function is called by SearchContentView, and will be processed in SendRequest
        /// </summary>
        /// <param name="keyword">keyword user entered on VURF.</param>
        public void RequestBestMatch(string keyword)
        {
            SearchLogger.Log("");

            inputKeyword = keyword;

            // Removes the entries of any body left by an earlier compound search, because
            // SendEachDomainRequest looks for its "domain" key to decide between POST and GET.
            postBody.Clear();

            JsonData reqList = SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.BEST_MATCH);

            SearchLogger.Log("url: " + reqList["strUrl"].ToString());

            // When the template has no paramList, none of the fields below are added, but the
            // request is still sent with whatever the template holds.
            if (reqList["paramList"] != null)
            {
                reqList["paramList"]["sentence"] = keyword;
                reqList["paramList"]["caller"] = CommonSearch.callerID;
                // Voice only when all three hold: no strJson, enterPoint "voice" and callapi
                // "search". For example, enterPoint "voice" with a non-empty strJson gives "text".
                // The result is kept in paramListMethod for later per-domain requests.
                if (MainView.mainViewData.strJson.Length <= 0 && MainView.mainViewData.enterPoint == ("voice") && MainView.mainViewData.callapi == ("search"))
                {
                    SearchLogger.Log(" MainView.mainViewData.enterPoint == org.tizen.voice-app, set method == voice");
                    paramListMethod = "voice";
                }
                else
                {
                    SearchLogger.Log(" MainView.mainViewData.enterPoint != org.tizen.voice-app, set method == text");
                    paramListMethod = "text";
                }
                reqList["paramList"]["method"] = paramListMethod;
                // UTC time carries a Z suffix while local time has no offset. The offset is sent
                // separately as vctimezone.
                reqList["paramList"]["timestamp"] = TimeMgr.GetCurUtcTimeStr("%Y-%m-%dT%H:%M:%SZ");
                reqList["paramList"]["localtime"] = TimeMgr.GetCurLocalTimeStr("%Y-%m-%dT%H:%M:%S");
                reqList["paramList"]["vctimezone"] = TimeMgr.GetTimeOffset();
                reqList["paramList"]["vclineid"] = TVStatusGetter.Instance.GetVClineid();

                SearchLogger.Log("paramList: " + reqList["paramList"].ToString());
            }
            else
            {
                SearchLogger.Log("paramList is null ");
            }

            // Every request method calls this before its setters, so header, params, body and user
            // data are always set after it and just before Send.
            SealSearchHelper.ClearPreReq();
            SealSearchHelper.SetHeader(reqList["headerList"]);
            SealSearchHelper.SetParam(reqList["paramList"]);
            JsonData jsonData = new JsonData();
            jsonData["sentence"] = keyword;
            // User data holds only the sentence, and it goes with the request alongside the
            // params.
            SealSearchHelper.SetUserData(jsonData);
            // Sent as GET. The response text arrives in RestReceive, which hands the parsed result
            // to Parse.
            string restID = SealSearchHelper.Send(reqList["strUrl"].ToString(), "GET", RestReceive);

            SearchLogger.Log("restID: " + restID);
            // The returned id is registered with RequestMgr. RequestDomainList is the only request
            // method here that skips this step.
            RequestMgr.Instance.Add(restID);
        }


        /// <summary>
        /// Sends a compound search as POST. The JSON body is built from the slot parameters the
        /// caller passes in, and the same keyword and time parameters as a best-match request go in
        /// the query string.
        /// </summary>
        public void RequestCompoundSearch(string keyword, JsonData bixbyParamters)
        {
            SearchLogger.Log("begin");
            // Timing notes are recorded only when the performance list exists.
            if (CommonSearch.performanceText != null)
            {
                CommonSearch.performanceText.Add("[" + TimeMgr.GetCurUtcTimeMillisecond() + "] Request POST API");
            }
            Interop.Streamline.AnnotateChannelColor(1017u, Interop.Streamline.AnnotateColor.Blue, "beagin to request compound search");
            Interop.Streamline.AnnotateChannelEnd(1017u);
            JsonData body = new JsonData();
            body["condition"] = "AND";

            SearchLogger.Log("PathRuleCallback.isChannelChooserSearch = " + PathRuleCallback.isChannelChooserSearch.ToString());
            SearchLogger.Log("PathRuleCallback.pathruleID = " + PathRuleCallback.pathruleID);
            // The domain is narrowed only when both the channel-chooser flag is set and the path
            // rule ID matches exactly. In that case KR gives "channel", US or CA gives
            // "umd_channel", and any other country gives "all". For example, the flag set with ID
            // TVSearchAll_19 and country CA yields "umd_channel", while any other ID yields "all".
            if (PathRuleCallback.isChannelChooserSearch && PathRuleCallback.pathruleID == "TVSearchAll_19")
            {
                string countryCode = TVStatusGetter.Instance.GetCountrycode();
                SearchLogger.Log("countryCode = " + countryCode);

                if (countryCode == "KR")
                {
                    body["domain"] = "channel";
                }
                else if (countryCode == "US" || countryCode == "CA")
                {
                    body["domain"] = "umd_channel";
                }
                else
                {
                    body["domain"] = "all";
                }
            }
            else
            {
                body["domain"] = "all";
            }

            body["intent"] = "search_general";
            JsonData queries = new JsonData();
            // Only the inner query condition switches to OR when the hard-coded title flag is set.
            // The outer body condition stays "AND" in every case.
            if (PathRuleCallback.isAddHardCodeTitle == true)
            {
                queries["condition"] = "OR";
            }
            else
            {
                queries["condition"] = "AND";
            }

            // The queries array always holds exactly one query object.
            JsonData queriesAll = new JsonData();
            queriesAll.SetJsonType(JsonType.Array);
            queriesAll.Add(queries);

            body["queries"] = queriesAll;
            queries["fields"] = new JsonData();
            queries["fields"].SetJsonType(JsonType.Array);

            // Each entry of the caller's "Paramters" array becomes one field object, with
            // ParameterName as "field" and SlotValue as "keyword". Two entries give two fields,
            // and an empty array leaves "fields" empty. The key spelling must match the caller's
            // JSON.
            for (int i = 0; i < bixbyParamters["Paramters"].Count; i++)
            {
                SearchLogger.Log("i = " + i);
                JsonData item = new JsonData();
                item["field"] = bixbyParamters["Paramters"][i]["ParameterName"];
                item["keyword"] = bixbyParamters["Paramters"][i]["SlotValue"];
                queries["fields"].Add(item);
            }
            // The sent body is wrapped under "search". postBody keeps the unwrapped body so
            // ResetPostBody can later change its domain and wrap it again.
            JsonData objBody = new JsonData();
            objBody["search"] = body;
            // From here on postBody has a "domain" key, so per-domain requests that follow go out
            // as POST.
            postBody = body;
            string bodyStr = objBody.ToString();
            SearchLogger.Log("bodyStr.ToString() = "+ bodyStr.ToString());
            inputKeyword = keyword;

            // Uses the same BEST_MATCH template as RequestBestMatch, but this request is sent as
            // POST with the body attached.
            JsonData reqList = SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.BEST_MATCH);

            SearchLogger.Log("url: " + reqList["strUrl"].ToString());

            if (reqList["paramList"] != null)
            {

                reqList["paramList"]["sentence"] = keyword;
                reqList["paramList"]["caller"] = CommonSearch.callerID;
                // Method is always "voice" here, whatever the entry point, and later per-domain
                // requests inherit it through the field.
                paramListMethod = "voice";
                reqList["paramList"]["method"] = paramListMethod;
                reqList["paramList"]["timestamp"] = TimeMgr.GetCurUtcTimeStr("%Y-%m-%dT%H:%M:%SZ");
                reqList["paramList"]["localtime"] = TimeMgr.GetCurLocalTimeStr("%Y-%m-%dT%H:%M:%S");
                reqList["paramList"]["vctimezone"] = TimeMgr.GetTimeOffset();
                reqList["paramList"]["vclineid"] = TVStatusGetter.Instance.GetVClineid();

                SearchLogger.Log("paramList: " + reqList["paramList"].ToString());
            }
            else
            {
                SearchLogger.Log("paramList is null ");
            }

            SealSearchHelper.ClearPreReq();
            SealSearchHelper.SetHeader(reqList["headerList"]);
            // The header is logged here as well as the params, which RequestBestMatch does not do.
            SearchLogger.Log("headerList: " + reqList["headerList"].ToString());

            SealSearchHelper.SetParam(reqList["paramList"]);
            // The body is set after ClearPreReq and before Send, following the same order as the
            // other setters.
            SealSearchHelper.SetBody(bodyStr);
            JsonData jsonData = new JsonData();
            jsonData["sentence"] = keyword;
            SealSearchHelper.SetUserData(jsonData);
            string restID = SealSearchHelper.Send(reqList["strUrl"].ToString(), "POST", RestReceive);

            SearchLogger.Log("restID: " + restID);
            RequestMgr.Instance.Add(restID);
        }
        /// <summary>
        /// Request for all items' datas which is not reauested on BestMatch.
        /// </summary>
        /// <param name="keyword">keyword user entered on VURF.</param>
        public void RequestAutoKeywords(string keyword)
        {
            // Unlike RequestBestMatch, this method leaves postBody untouched, so a body from an
            // earlier compound search still steers per-domain requests to POST.
            SearchLogger.Log("");

            inputKeyword = keyword;

            JsonData reqList = SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.AUTO_KEYWORD);

            SearchLogger.Log("url: " + reqList["strUrl"].ToString());

            if (reqList["paramList"] != null)
            {
                reqList["paramList"]["sentence"] = keyword;

                // Voice if either the same three-part voice condition holds or enterPoint is
                // "bixby_search". Anything else is text. The choice goes only into this request
                // and is not stored in paramListMethod.
                if ((MainView.mainViewData.strJson.Length <= 0 && MainView.mainViewData.enterPoint == "voice"
                    && MainView.mainViewData.callapi == "search") || MainView.mainViewData.enterPoint == "bixby_search")
                {
                    SearchLogger.Log("----- s-voice || bixby search, set method == voice");
                    reqList["paramList"]["method"] = "voice";
                }
                else
                {
                    SearchLogger.Log("----- IME search, set method == text");
                    reqList["paramList"]["method"] = "text";
                }
                reqList["paramList"]["timestamp"] = TimeMgr.GetCurUtcTimeStr("%Y-%m-%dT%H:%M:%SZ");
                reqList["paramList"]["localtime"] = TimeMgr.GetCurLocalTimeStr("%Y-%m-%dT%H:%M:%S");
                reqList["paramList"]["vctimezone"] = TimeMgr.GetTimeOffset();
                reqList["paramList"]["vclineid"] = TVStatusGetter.Instance.GetVClineid();

                // The "app" domain is added only when the caller ID equals the store app name.
                // Otherwise the template's own domain, if any, is kept.
                if (CommonSearch.callerID == TVStatusGetter.Instance.GetStoreAppName())
                {
                    reqList["paramList"]["domain"] = "app";
                }


                SearchLogger.Log("paramList: " + reqList["paramList"].ToString());
            }
            else
            {
                SearchLogger.Log("paramList is null ");
            }

            SealSearchHelper.ClearPreReq();
            SealSearchHelper.SetHeader(reqList["headerList"]);
            SealSearchHelper.SetParam(reqList["paramList"]);
            JsonData jsonData = new JsonData();
            jsonData["sentence"] = keyword;
            SealSearchHelper.SetUserData(jsonData);
            string restID = SealSearchHelper.Send(reqList["strUrl"].ToString(), "GET", RestReceive);

            SearchLogger.Log("restID: " + restID);
            RequestMgr.Instance.Add(restID);
        }
        /// <summary>
        /// Posts strBody as the request body. The query uses the stored inputKeyword plus the given
        /// position, so a first-stage request must have set the keyword before this call. No user
        /// data is attached here.
        /// </summary>
        public void RequestSentences(int position, string strBody)
        {
            SearchLogger.Log("");
            JsonData reqList = SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.REC_SENTENCES);

            SearchLogger.Log("url: " + reqList["strUrl"].ToString());

            if (reqList["paramList"] != null)
            {
                // Uses the field rather than a parameter, so it is null if no earlier request
                // stored a keyword.
                reqList["paramList"]["sentence"] = inputKeyword;
                reqList["paramList"]["position"] = position;
                SearchLogger.Log("paramList: " + reqList["paramList"].ToString());
            }
            else
            {
                SearchLogger.Log("paramList is null ");
            }

            SealSearchHelper.ClearPreReq();
            SealSearchHelper.SetHeader(reqList["headerList"]);
            SealSearchHelper.SetParam(reqList["paramList"]);
            SealSearchHelper.SetBody(strBody);
            string restID = SealSearchHelper.Send(reqList["strUrl"].ToString(), "POST", RestReceive);

            SearchLogger.Log("restID: " + restID);
            RequestMgr.Instance.Add(restID);
        }

        /// <summary>
        ///Send a GET request to server to get domain list for single search
        /// </summary>
        public void RequestDomainList(int reqCnt)
        {

            SearchLogger.Log("----- reqCnt : " + reqCnt);

            // Counts up to 3 are sent. For example, reqCnt 3 sends the request, while reqCnt 4
            // returns without sending and leaves domainReqCnt unchanged.
            if (reqCnt > 3)
            {
                SearchLogger.Log("----- error, we have requested 3 times for domain list, not request any more");
                return;
            }
            domainReqCnt = reqCnt;

            JsonData reqList = SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.DOMAIN_LIST);

            SearchLogger.Log("-----url: " + reqList["strUrl"].ToString());

            SealSearchHelper.ClearPreReq();
            SealSearchHelper.SetHeader(reqList["headerList"]);
            SealSearchHelper.SetParam(reqList["paramList"]);

            // No user data is set, and the id is only logged rather than registered with
            // RequestMgr.
            string restID = SealSearchHelper.Send(reqList["strUrl"].ToString(), "GET", RestReceive);

            SearchLogger.Log("-----restID: " + restID);
        }
        /// <summary>
        ///Send a REQUEST to server get final results for each domain when single search
        /// </summary>
        /// <param name="domainName"> domain name</param>
        /// <param name="pageNumber"> Number of pages</param>
        public void RequestEachDomainResults(string domainName, string pageNumber)
        {
            SearchLogger.Log("-----domainName : " + domainName + ", pageNumber : " + pageNumber);

            JsonData req = new JsonData();
            // The new JsonData is replaced at once. For a domain name with no template the result
            // is null, so nothing is sent and the page bookkeeping below is skipped.
            req = RequestEachDomainParam(domainName);

            if (req != null)
            {
                // Reads the domain's entry, sets requestedPageNum and writes the entry back into
                // domainReqInfos before sending, so the stored entry holds the requested page when
                // the response arrives.
                DomainReqInfo domainInfo = FullSearchCollection.Instance.domainReqInfos[domainName];
                domainInfo.requestedPageNum = pageNumber;
                FullSearchCollection.Instance.domainReqInfos[domainName] = domainInfo;
                SendEachDomainRequest(req, pageNumber, domainName);
            }
        }
        /// <summary>
        ///Request app datas according to the searchword entered by the user
        /// </summary>
        /// <param name="keyword">The keyword entered by the user.</param>
        public void RequestAppsData(string keyword)
        {
            SearchLogger.Log("-----");

            inputKeyword = keyword;

            // Uses the FINAL_APP template with only sentence and caller. No method or time
            // parameters are added, unlike the best-match path.
            JsonData reqList = SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_APP);

            SearchLogger.Log("-----url: " + reqList["strUrl"].ToString());

            if (reqList["paramList"] != null)
            {
                reqList["paramList"]["sentence"] = keyword;
                reqList["paramList"]["caller"] = CommonSearch.callerID;

                SearchLogger.Log("-----paramList: " + reqList["paramList"].ToString());
            }
            else
            {
                SearchLogger.Log("-----paramList is null ");
            }

            SealSearchHelper.ClearPreReq();
            SealSearchHelper.SetHeader(reqList["headerList"]);
            SealSearchHelper.SetParam(reqList["paramList"]);
            JsonData jsonData = new JsonData();
            jsonData["sentence"] = keyword;
            SealSearchHelper.SetUserData(jsonData);
            string restID = SealSearchHelper.Send(reqList["strUrl"].ToString(), "GET", RestReceive);

            SearchLogger.Log("-----restID: " + restID);
            RequestMgr.Instance.Add(restID);
        }
        /// <summary>
        ///When receive rest values, call this function.
        /// </summary>
        private void RestReceive(string response)
        {
            Interop.Streamline.AnnotateChannelColor(1017u, Interop.Streamline.AnnotateColor.Blue, "begain to RestReceive");
            // Logs the runtime type name, which shows which derived collection is handling the
            // response.
            string strTypeName = GetType().ToString();
            SearchLogger.Log("class type : " + strTypeName);

            SearchLogger.Log("restValue : " + response);

            JsonData restValue = JsonHelper.ParseJson(response);

            SearchLogger.Log("restValue uri : " + restValue.GetValue("uri").ToString());
            // A timing note is recorded only for responses whose "uri" contains "programs", and
            // only when the performance list exists.
            if (restValue.GetValue("uri").ToString().Contains("programs"))
            {
                if (CommonSearch.performanceText != null)
                {
                    CommonSearch.performanceText.Add("[" + TimeMgr.GetCurUtcTimeMillisecond() + "] Respose Data Received");
                }
            }
            SearchLogger.Log("restValue status : " + restValue.GetValue("status").ToString());

            Interop.Streamline.AnnotateChannelEnd(1017u);

            // Dispatches to the runtime type's Parse override with the parsed response.
            Parse(restValue);
        }

        /// <summary>
        /// Fills a per-domain template with the stored keyword, caller, method and page
        /// information. It then sends the request as POST with the shared body, or as GET,
        /// depending on whether postBody has a domain.
        /// </summary>
        private void SendEachDomainRequest(JsonData reqData, string pageNumber, string domainName)
        {
            SearchLogger.Log("-----url: " + reqData["strUrl"].ToString());

            if (reqData["paramList"] != null)
            {
                reqData["paramList"]["sentence"] = inputKeyword;
                reqData["paramList"]["caller"] = CommonSearch.callerID;
                // Page size is fixed at 20 and sent as a string.
                reqData["paramList"]["pagesize"] = "20";
                reqData["paramList"]["method"] = paramListMethod;
                // Params below are needed for VC Search.
                if (domainName == "vc" || domainName == "vc_tvod")
                {
                    reqData["paramList"]["timestamp"] = TimeMgr.GetCurUtcTimeStr("%Y-%m-%dT%H:%M:%SZ");
                    reqData["paramList"]["localtime"] = TimeMgr.GetCurLocalTimeStr("%Y-%m-%dT%H:%M:%S");
                    reqData["paramList"]["vctimezone"] = TimeMgr.GetTimeOffset();
                    reqData["paramList"]["vclineid"] = TVStatusGetter.Instance.GetVClineid();
                }
                // YouTube use pageToken
                if (domainName == "youtube")
                {
                    // For this domain pageNumber is passed through as a page token, so callers
                    // give the token string here instead of a page number.
                    reqData["paramList"]["pageToken"] = pageNumber;
                }
                else
                {
                    reqData["paramList"]["pagenum"] = pageNumber;
                }
                SearchLogger.Log("-----paramList: " + reqData["paramList"].ToString());
            }

            SealSearchHelper.ClearPreReq();
            SealSearchHelper.SetHeader(reqData["headerList"]);
            SealSearchHelper.SetParam(reqData["paramList"]);
            JsonData jsonData = new JsonData();
            jsonData["sentence"] = inputKeyword;
            SealSearchHelper.SetUserData(jsonData);

            string restID = "";
            // POST happens only when postBody has a "domain" key, which RequestCompoundSearch
            // leaves behind and RequestBestMatch clears. Every other case sends GET with no body.
            if (postBody != null && postBody.GetValue("domain") != null)
            {
                SearchLogger.Log("send POST request for each domain");
                // Called after ClearPreReq and the other setters, so the body it sets is the one
                // sent with this request.
                ResetPostBody(domainName);
                restID = SealSearchHelper.Send(reqData["strUrl"].ToString(), "POST", RestReceive);
            }
            else
            {
                SearchLogger.Log("send GET request for each domain");
                restID = SealSearchHelper.Send(reqData["strUrl"].ToString(), "GET", RestReceive);
            }

            SearchLogger.Log("-----restID: " + restID);
            RequestMgr.Instance.Add(restID);
        }

        private JsonData RequestEachDomainParam(string doName)
        {
            SearchLogger.Log("-----doName: " + doName);

            // Maps 18 domain names to their FINAL_ request templates. Any other name returns null,
            // which RequestEachDomainResults treats as "send nothing".
            switch (doName)
            {
                case "umd_channel":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_UMD_CHANNEL);
                case "umd_show":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_UMD_SHOW);
                case "umd_movie":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_UMD_MOVIE);
                case "umd_sport":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_UMD_SPORT);
                case "app":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_APP);
                case "channel":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_CHANNEL);
                case "epg":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_EPG);
                case "vc":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_VC);
                case "pooq":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_POOQ);
                case "youtube":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_YOUTUBE);
                case "web":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_WEB);
                case "vc_tvod":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_VC_TVOD);
                case "umd_epg":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_UMD_EPG);
                case "cntv":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_CNTV);
                case "pptv":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_PPTV);
                case "imgo":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_IMGO);
                case "intertv":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_INTERTV);
                case "youku":
                    return SealSearchHelper.GetReqSetup(SealSearchHelper.reqType_e.FINAL_YOUKU);
                default:
                    return null;
            }
        }
        private void ResetPostBody(string domainName)
        {
            // Overwrites the domain in the shared postBody. After each per-domain request,
            // postBody names the last domain sent, and the next call replaces it again.
            postBody["domain"] = domainName;
            SearchLogger.Log("-----postBody : " + postBody.ToString());
            JsonData body = new JsonData();
            // Wraps the body under "search" the same way RequestCompoundSearch does, so the server
            // sees the same body shape with only the domain changed.
            body["search"] = postBody;
            SealSearchHelper.SetBody(body.ToString());

        }

    }
}
