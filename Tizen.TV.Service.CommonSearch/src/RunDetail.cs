/*
 * Turns a clicked search result into an action: launching an app or web app, opening the browser,
 * tuning or reminding for a channel, or opening a detail view. LaunchSearchItem is the entry point
 * and switches on the model's type string. It routes to LaunchWidget, LaunchWebApp, LaunchYoutube,
 * LaunchWebBrowser or LaunchStoreDetail, and after a launch attempt most branches record the item
 * through RecentSearch. CommonSearch.callerID is read as shared state and passed on as the caller
 * of each launch. Apps that are not installed are sent to LaunchStoreDetail instead of being
 * launched.
 */
using System;
using Tizen.TV.Service.CommonSearch;

using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using Tizen.Tv.App.FirstScreen.Common;

using LitJson;
using Tizen.TV.Broadcast.TVService;

namespace Tizen.TV.Service.CommonSearch
{
	/// <summary>
	/// Single shared instance; every method works only on its arguments and on static state of
	/// other classes.
	/// </summary>
	internal class RunDetail
	{
        /// <summary>
        /// Created eagerly during type initialization; the Instance getter only returns it.
        /// </summary>
        private static readonly RunDetail instance = new RunDetail();
        public static RunDetail Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Launches an installed app, or falls back to its store detail page when it is not
        /// installed. Nothing is launched until the TV sync check passes. Any exception thrown
        /// inside the try block is logged and swallowed, so callers get no failure signal.
        /// </summary>
        public void LaunchWidget(string itemType, string appID, string payLoad)
        {
            SearchLogger.Log("-----");

            // Read once here so every launch path below passes the same caller.
            string callerID = CommonSearch.callerID;

            // When sync is not complete, this method only logs and returns without launching.
            if (!FunctionProvider.Instance.TvSyncIsComplete())
            {
                SearchLogger.Log("-----app sync not completed, show error popup");
            }
            else
            {
                try
                {
                    if(FunctionProvider.Instance.AppIsInstalled(appID.ToString()))
					{
                        SearchLogger.Log("-----App Is Installed");
                        // Only "youtube" items go through SealWas. Every other itemType, including
                        // "app" from LaunchSearchItem, uses SealLaunchHelper.
                        if (itemType == "youtube")
                        {
                            // A non-empty payload uses ForceLaunchApp; an empty one uses plain
                            // LaunchApp with the same arguments.
                            if(payLoad.Length > 0)
                            {
                                SearchLogger.Log("-----payLoad is not empty, forlaunchapp");
                                SealWas.ForceLaunchApp(appID, payLoad, callerID);
                            }
                            else
                            {
                                SearchLogger.Log("-----payLoad is empty, launchapp");
                                SealWas.LaunchApp(appID, payLoad, callerID);
                            }
                            
                        }
                        else
                        {
                            // A "normal" launch that reports back through LaunchWidgetCB, which
                            // only logs the result.
                            SealLaunchHelper.LaunchApp("normal", appID, callerID, "", "", payLoad, null, LaunchWidgetCB);
                        }
                    }
					else{
                        SearchLogger.Log("-----App Is Not Installed");
                        // The not-installed path opens the store page for the same app ID.
                        LaunchStoreDetail(appID, callerID); 
                    }
                }
                catch (Exception ex)
                {
                    SearchLogger.Log("error : " + ex);
                    global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(ex);
                }
            }
        }

        /// <summary>
        /// Builds a payload from the app's metadata key and the content ID, then launches through
        /// LaunchWidget. The youtubeID argument is used as the app ID there.
        /// </summary>
        public void LaunchYoutube(string contentID, string youtubeID)
        {
            SearchLogger.Log("-----");

            string metaTag = SealWas.GetMetadataKey("http://quavilor.com/tv/metadata/launch_search_v.link", youtubeID);
            SearchLogger.Log("-----metaTag[" + metaTag + "]");
            
            // Metadata tag and content ID are joined with no separator. For example, tag "T" and
            // content "c1" give the payload "Tc1".
            string strPayLoad = "";
            strPayLoad += metaTag;
            strPayLoad += contentID;

            SearchLogger.Log("-----strPayLoad[" + strPayLoad + "]");
           
            // Passing "youtube" as itemType selects the SealWas branch of LaunchWidget.
            LaunchWidget("youtube", youtubeID, strPayLoad);
           
        }

        /// <summary>
        /// Opens the given URL in the browser app and returns whether the launch call reported
        /// success.
        /// </summary>
        public bool LaunchWebBrowser(string url)
        {
            SearchLogger.Log("-----url[" + url + "]");

            // Stays false if LaunchAppEx throws, because the catch only logs.
            bool isLaunchSuccess = false;
            JsonData param = new JsonData();
            param["__APP_SVC_URI__"] = url;
            param["launcherType"] = "Volt";
            param["AppUserType"] = "Yes";
            param["SignalUseType"] = "No";
            // Filled from TVStatusGetter at call time, not cached.
            param["__K_RELOCATE_BELOW"] = TVStatusGetter.Instance.GetEdenAppName();
            try
            {
                SearchLogger.Log("-----launch webbrowser");
                
                isLaunchSuccess = SealAul.LaunchAppEx("org.tizen.browser", param);
            }
            catch (Exception e)
            {
                SearchLogger.Log("-----error[" + e.Message + "]");
                global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
            }
 
            return isLaunchSuccess;
        }

        /// <summary>
        /// Deep-links into a web app for one content item. Not-installed apps go to the store. Two
        /// app IDs get special handling; all others use the app's "search.format" metadata
        /// template.
        /// </summary>
        public void LaunchWebApp(string appid, string contentid, string type = "")
        {
            SearchLogger.Log("-----appid[" + appid + "], contentid[" + contentid + "], type[" + type + "]");

            bool installed = FunctionProvider.Instance.AppIsInstalled(appid);
            if (!installed)
            {
                SearchLogger.Log("[FunctionProvider.cs@LaunchWebApp] appid " + appid + "has not been installed!");
                LaunchStoreDetail(appid, CommonSearch.callerID);
                return;
            }

            SearchLogger.Log("-----appid[" + appid + "] has been installed!");
            // For this app ID, the content is routed through LaunchYoutube with the app ID as its
            // second argument.
            if ("111299001912" == appid)
            {
                SearchLogger.Log("-----it's youtube cp item, use orginal deeplink method");
                LaunchYoutube(contentid, appid);
                return;
            }
            
            if("3201512006785" == appid)
            {
                SearchLogger.Log("-----this is amazon case");
                // AMAZON, use root=app set
                string typestr = "";
                // Only "umd_movie" and "umd_show" add a prefix. An empty or any other type leaves
                // the content ID as it is. For example, "umd_show" with content "s9" gives
                // "--deepLinkParameter=#season/s9".
                if (type != "")
                {
                    if (type == "umd_movie")
                    {
                        typestr = "--deepLinkParameter=#movie/";
                    }

                    if (type == "umd_show")
                    {
                        typestr = "--deepLinkParameter=#season/";
                    }
                }

                string nativeapp = typestr + contentid;

                SearchLogger.Log("-----amazon case nativeapp[" + nativeapp + "]");

                // Launches a different app, org.tizen.ignition, with the built string as
                // action_play_url, instead of the installed app ID itself.
                JsonData param = new JsonData();
                param["--root"] = "app";
                param["--app-js"] = "amazon";
                param["callerid"] = CommonSearch.callerID;
                param["action_play_url"] = nativeapp;
                try
                {
                    SealAul.LaunchAppEx("org.tizen.ignition", param);
                }
                catch (Exception e)
                {
                    SearchLogger.Log("-----error[" + e.Message + "]");
                    global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                }

                // Returns so the generic metadata launch below is skipped for this app ID.
                return;
                
            }

            string metaTag = SealWas.GetMetadataKey("http://quavilor.com/tv/metadata/search.format", appid);

            SearchLogger.Log("-----runWebApp metaTag[" + metaTag + "]");

            string convertContentId = contentid;
            // Every "%" is removed and the CONTENT_ID placeholder is filled in. For example,
            // template "id=%CONTENT_ID%" with content "42" becomes "id=42".
            metaTag = metaTag.Replace("%", "").Replace("CONTENT_ID", convertContentId);

            // The filled template is wrapped in a JSON object under "values" and passed as a
            // string to the deeplink launch.
            JsonData extraData = new JsonData();
            extraData["values"] = metaTag;

            SealLaunchHelper.LaunchApp("deeplink", appid, CommonSearch.callerID, "", "", extraData.ToString());
        }

        /// <summary>
        /// Dispatches one clicked result by model.type. The model is cast to the subclass each case
        /// expects with "as". If the cast fails, a "?." chain yields null, and a lifted comparison
        /// such as null &gt; 0 is false, so the guarded branches are skipped. Unknown types do
        /// nothing.
        /// </summary>
        public void LaunchSearchItem(BaseModel model)
        {
            SearchLogger.Log("-----CLICKED ITEM TYPE[" + model.type + "]");

            switch (model.type)
            {
                case "app":
                    // Launches only when the model is an AppsModel with a non-empty appID; the
                    // recent-search message is sent only after that launch.
                    if((model as AppsModel)?.appID.Length > 0)
                    {
                        SearchLogger.Log("-----start launch apps");
                        LaunchWidget(model.type, (model as AppsModel)?.appID,"");

                        RecentSearch.Instance.SendAppMsg(model);
                    }
                    else
                    {
                        SearchLogger.Log("-----appID is null");
                    }
                    break;
                case "pooq":
                    // Both content_info and its program_id must be present. The program_id, not
                    // contentID, is used as the content to open.
                    if((model as VideoModel)?.targetLink.Length > 0 && model.rawData["content_info"] != null
                        && model.rawData["content_info"]["program_id"] != null)
                    {
                        SearchLogger.Log("-----start launch pooq");
                        var content_info = model.rawData["content_info"];
                        LaunchWebApp((model as VideoModel)?.targetLink, content_info["program_id"].ToString(), "");

                        RecentSearch.Instance.SendPooqMsg(model);
                    }
                    else
                    {
                        SearchLogger.Log("-----error targetLink or program_id is null !!! ");
                    }
                    break;
                case "cntv":
                case "pptv":
                case "imgo":
                case "intertv":
                case "youku":
                    // These five provider types share one path: deep-link through LaunchWebApp
                    // with targetLink as the app ID. When the check fails, nothing is logged or
                    // launched.
                    if((model as VideoModel)?.contentID.Length > 0 && model as VideoModel is VideoModel && (model as VideoModel)?.targetLink.Length > 0)
                    {
                        SearchLogger.Log("-----start launch cnvod");
                        LaunchWebApp((model as VideoModel)?.targetLink, (model as VideoModel)?.contentID, "");

                        RecentSearch.Instance.SendCnvodMsg(model);
                    }
                    break;
                case "youtube":
                    if((model as VideoModel)?.contentID.Length > 0 && model as VideoModel is VideoModel && (model as VideoModel)?.targetLink.Length > 0)
                    {
                        SearchLogger.Log("-----start launch youtube");
                        // targetLink becomes the youtubeID argument, which LaunchYoutube uses as
                        // the app ID.
                        LaunchYoutube((model as VideoModel)?.contentID, (model as VideoModel)?.targetLink);

                        RecentSearch.Instance.SendYoutubeMsg(model);
                    }
                    else
                    {
                        SearchLogger.Log("-----contentID or targetLink is null");
                    }
                    break;
                case "channel":
                case "epg":
                case "umd_channel":
                    SearchLogger.I("-----time now : " + TimeMgr.GetCurUtcTimestamp());
                    SearchLogger.I("-----time sta : " + TimeMgr.ConvertStringToUTCTime((model as ChannelModel)?.startTime));
                    SearchLogger.I("-----time end : " + TimeMgr.ConvertStringToUTCTime((model as ChannelModel)?.endTime));
                    // A program whose start time is still in the future gets a reminder. Otherwise
                    // the channel is tuned, including when the program has already ended, because
                    // only the start time is checked.
                    if (TimeMgr.GetCurUtcTimestamp() < TimeMgr.ConvertStringToUTCTime((model as ChannelModel)?.startTime))
                    {
                        
                        SearchLogger.Log("time now : " + TimeMgr.GetCurLocalTimeStr("%Y-%m-%dT%H:%M:%SZ"));
                        SearchLogger.Log("time start : " + (model as ChannelModel)?.startTime);
                        SetNotification.Instance.SetRemindMe(model as ChannelModel);
                    }
                    else
                    {
                        SearchLogger.Log("-----on air channel -> tune");
                        Tuning.Instance.TuneChannel(model.rawData);
                    }

                    // Sent for both the reminder and the tune outcome.
                    RecentSearch.Instance.SendChannelMsg(model);
                    break;
                case "vc":
                    JsonData vc_channel = new JsonData();
                    // Reads TCServiceId without a presence check and opens the viewer app on that
                    // service ID.
                    vc_channel["svcid"] = model.rawData["TCServiceId"].ToString();
                    SearchLogger.Log("TCService id : " + vc_channel["svcid"]);

                    bool vcTuningRet = SealAul.LaunchApp("org.tizen.tv-viewer", vc_channel);
                    SearchLogger.Log("vc tuning result: " + vcTuningRet.ToString());

                    RecentSearch.Instance.SendVcMsg(model);
                    break;
                case "vc_tvod":
                    // Tunes the viewer first, then sends a detail deep link. Any exception in this
                    // block is logged and stops the remaining steps, including the recent-search
                    // message and the exit event.
                    try
                    {
                        JsonData tvod_channel = new JsonData();
                        string vcSvcId = "";
                        // A missing TCServiceId leaves an empty service ID, and the viewer is
                        // still launched with it.
                        if (model.rawData["TCServiceId"] != null)
                        {
                            vcSvcId = model.rawData["TCServiceId"].ToString();
                        }
                        tvod_channel["svcid"] = vcSvcId;
                        SearchLogger.Log("TCService id : " + tvod_channel["svcid"]);

                        bool vctvod_vcTuningRet = SealAul.LaunchApp("org.tizen.tv-viewer", tvod_channel);
                        SearchLogger.Log("vc_tvod tuning result: " + vctvod_vcTuningRet.ToString());

                        string service_id = "";
                        string provider_id = "";
                        // service_id and provider_id default to empty strings when vc_channel or
                        // the field is absent.
                        if (model.rawData["vc_channel"] != null && model.rawData["vc_channel"]["service_id"] != null)
                        {
                            service_id = model.rawData["vc_channel"]["service_id"].ToString();
                        }
                        if (model.rawData["vc_channel"] != null && model.rawData["vc_channel"]["provider_id"] != null)
                        {
                            provider_id = model.rawData["vc_channel"]["provider_id"].ToString();
                        }
                        JsonData tvod_tvod = new JsonData();
                        tvod_tvod["TCServiceId"] = vcSvcId;
                        // cert_flag falls back to an empty string; vc_program's id is read without
                        // a check.
                        tvod_tvod["cert_flag"] = model.rawData["vc_program"]["cert_flag"] != null ? model.rawData["vc_program"]["cert_flag"].ToString() : "";
                        tvod_tvod["link_type"] = "detail";
                        tvod_tvod["program_id"] = model.rawData["vc_program"]["id"].ToString();
                        tvod_tvod["provider_id"] = provider_id;
                        tvod_tvod["service_id"] = service_id;
                        tvod_tvod["title"] = model.title;
                        SearchLogger.Log("SealOntv.SetDeepLink tvodParam: " + tvod_tvod.ToString());

                        // The result is compared as a string; only "success" closes the search UI.
                        string result = SealOntv.SetDeepLink(JsonHelper.Convert2Json(tvod_tvod));
                        SearchLogger.Log("SealOntv.SetDeepLink result: " + result);

                        // Recorded before the result is checked, so it is sent even when the deep
                        // link fails.
                        RecentSearch.Instance.SendVcTvodMsg(model, tvod_tvod);

                        // Only then is the exit event raised; any other result leaves the search
                        // UI open.
                        if (result == "success")
                        {
                            EventMediator.Trigger(CommonDefine.Event.EXIT_COMMON_SEARCH);
                        }
                    }
                    catch (Exception e)
                    {
                        SearchLogger.Log("error : " + e);
                        global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                    }
                    break;
                case "umd_movie":
                case "umd_show":
                case "umd_sport":
                    string contentID = "";
                    // Movie and show items read contentID from ProgramModel, and sport items from
                    // SportsModel. A failed cast leaves it null.
                    if(model.type == "umd_movie" || model.type == "umd_show")
                    {
                        contentID = (model as ProgramModel)?.contentID;
                    }
                    else if(model.type == "umd_sport")
                    {
                        contentID = (model as SportsModel)?.contentID;
                    }

                    SearchLogger.Log("----- contentID : " + contentID);
                    // Opens the detail view for the content ID; the returned flag is only logged.
                    bool launchRet = UBDetailView.Instance.Launch(contentID);
                    SearchLogger.Log("launch ub detail result:" + launchRet.ToString());

                    RecentSearch.Instance.SendMntMsg(model);
                    break;
                case "web":
                    SearchLogger.Log("-----start launch webBrowser");
                    string url = "";

                    // The URL is the WebModel title when it is non-empty, otherwise rawData
                    // "sentence" if present, otherwise an empty string.
                    if((model as WebModel)?.title.Length > 0)
                    {
                        url = (model as WebModel)?.title;
                    }
                    else if(model.rawData["sentence"] != null)
                    {
                        url = model.rawData["sentence"].ToString();
                    }

                    // The browser is launched and the recent-search message sent even when the URL
                    // ended up empty.
                    bool launchRes = LaunchWebBrowser(url);

                    SearchLogger.Log("launch web browser result: " + launchRes.ToString());

                    // Receives the resolved URL, not the raw title.
                    RecentSearch.Instance.SendWebMsg(model, url);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows the store page for an app in one of two ways. When the store itself is the caller,
        /// or the entry is the bixby search with path rule "TVSearchAll_19", it launches the store
        /// app with a detail sub-menu. Otherwise it shows the in-process StoreDetailView.
        /// </summary>
        public void LaunchStoreDetail(string appID, string callerID)
        {
            SearchLogger.Log("-----appID: " + appID + ", callerID:" + callerID);

            if(CommonSearch.callerID == TVStatusGetter.Instance.GetStoreAppName() || (MainView.mainViewData.enterPoint == "bixby_search" && PathRuleCallback.pathruleID == "TVSearchAll_19"))
            {
                SearchLogger.Log("----- deeplink store detail ~~~");
                JsonData extraData = new JsonData();
                extraData["Sub_Menu"] = "detail";
                extraData["widget_id"] = appID;
                extraData["caller_id"] = callerID;
                extraData["__K_RELOCATE_BELOW"] = TVStatusGetter.Instance.GetEdenAppName();

                SealAul.LaunchAppEx(TVStatusGetter.Instance.GetStoreAppName(), extraData);
            }
            else
            {
                SearchLogger.Log("----- load store detail dll ~");
                
                // The main root view is hidden before the detail view is shown.
                EventMediator.Trigger(CommonDefine.Event.HIDE_MAIN_ROOT_VIEW);
                StoreDetailView.Instance.ShowDetail(appID);
            }
        }

        /// <summary>
        /// Completion callback for SealLaunchHelper.LaunchApp; it logs appId, desc and result when
        /// present and has no other effect.
        /// </summary>
        private void LaunchWidgetCB(JsonData InValue)
        {
            SearchLogger.Log("begain");
            if (InValue != null)
            {
                SearchLogger.Log("-----InValue[" + InValue.ToString() + "]");
                if (InValue["appId"] != null)
                {
                    SearchLogger.Log("-----InValue.appId[" + InValue["appId"].ToString() + "]");
                }
                if (InValue["desc"] != null)
                {
                    SearchLogger.Log("-----InValue.desc[" + InValue["desc"].ToString() + "]");
                }
                if (InValue["result"] != null)
                {
                    SearchLogger.Log("-----InValue.result[" + InValue["result"].ToString() + "]");
                }
            }
        }
    }
}
