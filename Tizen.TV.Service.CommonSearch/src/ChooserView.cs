/*
 * Picks a short list of voice-search results, shows it through ChooserCommon, and turns the user's
 * choice into a launch, the full search view or an exit. A SHOW_CHOOSER_VIEW event enters
 * ProcessChooser, which branches on country code to SelectKRData or SelectUSData. These take the
 * first non-empty category in a fixed priority order and copy it through AddChooserData into
 * itemData (what ChooserCommon draws) and searchDataList (the models), then call ShowChooserView
 * or fall back to the three-button decision chooser. ChooserCallback and ChooserBixByCMD react to
 * remote and voice input and map a focused position back to searchDataList, ending in DeepLink,
 * ShowFullSearchView or EXIT_COMMON_SEARCH. RenderView must run before any event arrives, and
 * HideChooserView resets the shared flags and lists between searches.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using SearchTextResources;
using Tizen.Uix.Bixby;
using Tizen.TV.Chooser.Common;
using LitJson;

using Tizen.TV.Service.SAF;
using static Tizen.TV.Service.CommonSearch.CommonDefine.Event;
using CommonDefineEvent = Tizen.TV.Service.CommonSearch.CommonDefine.Event;
namespace Tizen.TV.Service.CommonSearch
{
    /// <summary>
    /// State is split between static fields, which other classes can read, and instance fields
    /// holding the views, focus and counters. itemData["items"] and searchDataList are filled
    /// together and cleared together, so drawn position n always belongs to searchDataList[n].
    /// </summary>
    class ChooserView
    {
        //  for Chooser
        public static List<BaseModel> searchDataList;
        /// <summary>
        /// Set when the list chooser is shown and cleared by HideChooserView; ProcessChooser checks
        /// it to tear down a chooser still on screen before building a new one.
        /// </summary>
        public bool isChooserViewEixted = false;
        /// <summary>
        /// Set once the decision chooser is shown; it switches ChooserCallback, ShowNLG and the
        /// voice guides to the button layout instead of searchDataList.
        /// </summary>
        public bool isLowConfidentChooserExited = false;
        /// <summary>
        /// Becomes true after FirstEnterVoiceGuide speaks; ChooserCallback skips focus-change
        /// guidance until then.
        /// </summary>
        public static bool isFirstEnterTtsReaded = false;
        /// <summary>
        /// Set when the country has no chooser and the full search view is opened instead;
        /// HideChooserView clears it.
        /// </summary>
        public static bool isNotSupportChooserSearch = false;
        /// <summary>
        /// True while the list chooser, not the decision chooser, is up.
        /// </summary>
        public static bool isNormalChooserViewShowed = false;
        /// <summary>
        /// Marks the decision chooser without the Search on TV button. It must be set before
        /// ShowLowConfidentChooser runs, which reads it to leave that button out, and it changes
        /// what positions 0 and 1 mean on press and in the voice guides.
        /// </summary>
        public static bool isSearchNoResult = false;
        /// <summary>
        /// Number of results in the categories ranked below the one shown; a non-zero value makes
        /// ShowChooserView add the More Results button.
        /// </summary>
        public static int otherCount = 0;

        /// <summary>
        /// Supplies the search input field and the full search view that ShowFullSearchView
        /// switches to.
        /// </summary>
        private MainView mainView;
        /// <summary>
        /// Full-screen transparent parent for the chooser, the loading spinner and the performance
        /// labels; created by RenderView.
        /// </summary>
        private View chooserBgView;
        /// <summary>
        /// Created on demand by ShowChooserLoading and disposed and nulled by HideChooserLoading,
        /// so null means no spinner is on screen.
        /// </summary>
        private Loading chooserLoading;
        /// <summary>
        /// Labels that ShowPerformanceTime added to chooserBgView, kept so its next call can remove
        /// them.
        /// </summary>
        private List<TextLabel> performanceLabel = new List<TextLabel>();
        /// <summary>
        /// The single group given to ChooserCommon for the list chooser: groupIndex 0, an items
        /// array, and a type key that AddChooserData overwrites per model, so the last model added
        /// decides the group layout.
        /// </summary>
        JsonData itemData;
        /// <summary>
        /// Model chosen by DeepLink; kept across the PIN popup so PinCodeCorrect can launch it
        /// later.
        /// </summary>
        private BaseModel currentModel = null;

        /// <summary>
        /// One-shot flag: set when a chooser is shown, consumed by the first focus-change callback
        /// that calls ShowNLG.
        /// </summary>
        private bool isNeedShowNLG = false;
        /// <summary>
        /// Position last reported by ChooserCallback, or -1 when nothing has been reported since
        /// HideChooserView.
        /// </summary>
        private int focusedIndex = -1;
        /// <summary>
        /// Next value for an item's index key; it keeps counting across AddChooserData calls until
        /// HideChooserView resets it to 0.
        /// </summary>
        private int chooserItemIndex = 0;

        /// <summary>
        /// Ties the five handlers to their events and prepares an empty itemData group whose items
        /// key is typed as a JSON array, so Add, Count and Clear work on it before any item exists.
        /// </summary>
        public ChooserView(MainView mainview)
        {
            EventMediator.On(CommonDefine.Event.SHOW_CHOOSER_VIEW, ProcessChooser);
            EventMediator.On(CommonDefine.Event.CHOOSER_BIXBY_COMMOND, ChooserBixByCMD);
            EventMediator.On(CommonDefine.Event.SHOW_CHOOSER_LOADING, ShowChooserLoading);
            EventMediator.On(CommonDefine.Event.EVENT_CHANGE_NLG_CHOOSER_TTS, FirstEnterVoiceGuide);
            EventMediator.On(CommonDefine.Event.CHOOSER_VIEW_PINS_CORRECT, PinCodeCorrect);
            mainView = mainview;
            // Every construction replaces the shared static list, dropping any models held by an
            // earlier instance.
            searchDataList = new List<BaseModel>();


            itemData = new JsonData();
            itemData["groupIndex"] = 0;
            itemData["items"] = new JsonData();
            itemData["items"].SetJsonType(JsonType.Array);

        }

        /// <summary>
        /// Must run before any chooser event, since every later path uses chooserBgView. It adds a
        /// 1920x1080 layer at the top-left of the default layer and leaves it hidden until a
        /// chooser or spinner needs it.
        /// </summary>
        public void RenderView()
        {
            SearchLogger.Log("begin");
            chooserBgView = new View();
            chooserBgView.Size2D = new Size2D(1920, 1080);
            chooserBgView.Position = new Position(0.0f, 0.0f, 0.0f);
            chooserBgView.ParentOrigin = ParentOrigin.TopLeft;
            chooserBgView.BackgroundColor = new Color(0f, 0.1f, 0.1f, 0f);
            // This assignment overrides the color set just above, so the background ends up fully
            // transparent.
            chooserBgView.BackgroundColor = Tizen.NUI.Color.Transparent;
            Window.Instance.GetDefaultLayer().Add(chooserBgView);
            chooserBgView.Hide();
        }

        /// <summary>
        /// Handles SHOW_CHOOSER_VIEW. The payload is read as a string and only "no result" is
        /// tested; anything else, including a non-string that becomes null, goes to normal
        /// selection. Example: "no result" with country KR shows the decision chooser without the
        /// search button, while "no result" with country FR reaches the last branch and opens the
        /// full search view.
        /// </summary>
        public void ProcessChooser(object o)
        {

            SearchLogger.Log("begin");
            string state = o as string;
            // The spinner started by SHOW_CHOOSER_LOADING is removed before anything else is drawn
            // on the layer.
            HideChooserLoading();

            // Keeps the chooser layer above views added to the default layer after RenderView.
            chooserBgView.RaiseToTop();
            // clear data first to solve low confident chooser when no result return
            if (isChooserViewEixted || isLowConfidentChooserExited)
            {
                SearchLogger.Log("hide befor chooser and clear data");
                // itemData and searchDataList only grow between resets, so without this the
                // previous search's items would be shown again together with the new ones.
                HideChooserView();
            }

            // The country code is the only switch between Korean selection, North American
            // selection and the full search fallback.
            string countryCode = TVStatusGetter.Instance.GetCountrycode();
            SearchLogger.Log("countryCode = " + countryCode);

            if (state == "no result" && (countryCode == "KR" || countryCode == "US" || countryCode == "CA"))
            {
                SearchLogger.Log("TVSearchAll_19, no result, need show low confident chooser with no search button");
                // Has to be set before ShowLowConfidentChooser, which reads it to build the
                // two-button variant.
                isSearchNoResult = true;
                ShowLowConfidentChooser();


            }
            else if (countryCode == "KR")
            {
                SelectKRData();

            }
            else if (countryCode == "US" || countryCode == "CA")
            {
                SelectUSData();

            }
            else
            {
                SearchLogger.Log("not KR, US, CA country,  move to full search view");

                SearchLogger.Log("bixby NLG : TVSerachAll_19 : Here is search results");
                // NLG request telling the voice assistant that the content chooser is not
                // available; the full search view is shown instead.
                JsonData dict = new JsonData
                {
                    ["paramName"] = "ContentChooser",
                    ["paramAttr"] = "Available",
                    ["paramAttrValue"] = "No"
                };
                EventMediator.Trigger(CommonDefine.Event.PROCESS_BIXBY_NLG, dict);

                // Set just before the switch so the flag is already true while the full search
                // view comes up.
                isNotSupportChooserSearch = true;
                ShowFullSearchView();
            }
        }

        /// <summary>
        /// Korean selection. The type array fixes the priority; the loop stops at the first
        /// category with results, and otherCount becomes the total of the categories after it.
        /// Example: channel 0, epg/vc 3, vc_tvod 0, pooq 0, app 2, youtube 0, web 1 picks the epg
        /// items with otherCount 0+0+2+0+1 = 3, so the More Results button appears.
        /// </summary>
        private void SelectKRData()
        {
            SearchLogger.Log("begin");

            // The order here is the priority order. web is never shown as a category but is always
            // counted in otherCount.
            string[] type = { "channel", "epg", "vc", "vc_tvod", "pooq", "app", "youtube" };

            List<BaseModel> channelList = GetListFromType("channel");

            // epg and vc results come as one prepared list from FullSearchCollection rather than
            // through GetListFromType.
            List<BaseModel> epgAndVCList = FullSearchCollection.Instance.epgAndVCList;

            List<BaseModel> vcTvodList = GetListFromType("vc_tvod");

            List<BaseModel> pooqList = GetListFromType("pooq");

            List<BaseModel> appList = GetListFromType("app");

            List<BaseModel> youtubeList = GetListFromType("youtube");

            List<BaseModel> webList = GetListFromType("web");

            SearchLogger.Log("channelCount = " + channelList.Count + "  epgAndVCList = " + epgAndVCList.Count + "  vcTvodList = " + vcTvodList.Count + "  pooqList = " + pooqList.Count + "  appList = " + appList.Count + "  youtubeList = " + youtubeList.Count + "  webList = " + webList.Count);

            // Reset so a count left by an earlier search cannot produce a More button.
            otherCount = 0;
            for (int i = 0; i < type.Length; i++)
            {
                SearchLogger.Log("type = " + type[i]);

                if (type[i] == "channel")
                {
                    // Counted before the channel checks so the single-channel case can tell
                    // whether any other category has results.
                    otherCount = epgAndVCList.Count + vcTvodList.Count + pooqList.Count + appList.Count + youtubeList.Count + webList.Count;

                    SearchLogger.Log("PathRuleCallback.isChannelChooserSearch = " + PathRuleCallback.isChannelChooserSearch.ToString());

                    // For a channel-specific voice request only channels count: two or more are
                    // listed, exactly one is tuned at once, none gives the no-result decision
                    // chooser, and the method returns in all three cases.
                    if (PathRuleCallback.isChannelChooserSearch)
                    {
                        if (channelList.Count > 1)
                        {
                            AddChooserData(type[i], channelList);
                            ShowChooserView();
                        }
                        else if (channelList.Count == 1)
                        {
                            SearchLogger.Log("just one channel item , directly tune");
                            BaseModel model = channelList[0];
                            // Launch, report SUCCESS to the path rule client, then ask Common
                            // Search to exit: the direct-tune sequence, also used below and in
                            // SelectUSData.
                            RunDetail.Instance.LaunchSearchItem(model);
                            SearchLogger.Log("SendCommand SUCCESS");
                            Tizen.Uix.Bixby.PathRuleClient.SendCommand(new Tizen.Uix.Bixby.StateResponseCommand(StateResult.SUCCESS));

                            EventMediator.Trigger(CommonDefineEvent.EXIT_COMMON_SEARCH);
                        }
                        else
                        {
                            isSearchNoResult = true;
                            ShowLowConfidentChooser();
                        }

                        // Returning skips the ShowChooserView call after the loop, which would
                        // otherwise run a second time for the listed case.
                        return;
                    }


                    // A single channel is tuned directly only when no other category has results;
                    // otherwise it is listed so the More button can reach the rest.
                    if (channelList.Count == 1)
                    {
                        if (otherCount == 0)
                        {
                            SearchLogger.Log("just one channel item and other count is 0 , directly tune");
                            BaseModel model = channelList[0];
                            RunDetail.Instance.LaunchSearchItem(model);
                            SearchLogger.Log("SendCommand SUCCESS");
                            Tizen.Uix.Bixby.PathRuleClient.SendCommand(new Tizen.Uix.Bixby.StateResponseCommand(StateResult.SUCCESS));
                            EventMediator.Trigger(CommonDefineEvent.EXIT_COMMON_SEARCH);
                            return;
                        }
                        else
                        {
                            AddChooserData(type[i], channelList);
                        }

                        // Leaving the loop here hands the single listed channel to ShowChooserView
                        // at the end.
                        break;

                    }
                    else if (channelList.Count > 1)
                    {
                        // With two or more channels the list is always shown; otherCount only
                        // decides the More button later in ShowChooserView.
                        if (otherCount == 0)
                        {
                            AddChooserData(type[i], channelList);
                        }
                        else
                        {
                            AddChooserData(type[i], channelList);
                        }

                        break;

                    }


                }
                else if (type[i] == "epg" && epgAndVCList.Count >= 1)
                {
                    otherCount = vcTvodList.Count + pooqList.Count + appList.Count + youtubeList.Count + webList.Count;
                    AddChooserData(type[i], epgAndVCList);
                    break;
                }
                else if (type[i] == "vc_tvod" && vcTvodList.Count >= 1)
                {
                    otherCount = pooqList.Count + appList.Count + youtubeList.Count + webList.Count;
                    AddChooserData(type[i], vcTvodList);
                    break;
                }
                else if (type[i] == "pooq" && pooqList.Count >= 1)
                {
                    otherCount = appList.Count + youtubeList.Count + webList.Count;
                    AddChooserData(type[i], pooqList);
                    break;
                }
                else if (type[i] == "app" && appList.Count >= 1)
                {
                    otherCount = youtubeList.Count + webList.Count;
                    AddChooserData(type[i], appList);
                    break;
                }
                else if (type[i] == "youtube" && youtubeList.Count >= 1)
                {
                    // When 'youtube' is the best remaining category it is not listed; the decision
                    // chooser with the search button appears instead, and returning skips
                    // ShowChooserView.
                    SearchLogger.Log("Youtube count >= 1 ,show low confident chooser with search button");

                    ShowLowConfidentChooser();

                    return;
                }
            }

            // If no category matched, itemData has no items and ShowChooserView falls back to the
            // decision chooser with the search button.
            ShowChooserView();
        }

        /// <summary>
        /// US and Canada selection, built like SelectKRData on the umd categories; shows and movies
        /// come as one combined list under umd_show, and vc is only counted in otherCount. Example:
        /// umd_channel 1, umd_epg 0, umd_sport 2, the rest 0 gives otherCount 0+2+0+0+0 = 2, so the
        /// single channel is listed with a More button instead of being tuned.
        /// </summary>
        private void SelectUSData()
        {
            SearchLogger.Log("begin");

            string[] type = {
                "umd_channel",
                "umd_epg",
                "umd_sport",
                "umd_show",
                "umd_movie",
                "app"
            };

            List<BaseModel> umdChannelList = GetListFromType("umd_channel");
            List<BaseModel> umdEpgList = GetListFromType("umd_epg");
            List<BaseModel> umdSportList = GetListFromType("umd_sport");
            // Show and movie results arrive already merged from FullSearchCollection.
            List<BaseModel> umdShowAndMovieList = FullSearchCollection.Instance.umdShowAndMoiveList;
            List<BaseModel> appList = GetListFromType("app");
            List<BaseModel> vcList = GetListFromType("vc");

            SearchLogger.Log("umdChannelList = " + umdChannelList.Count + "  umdEpgList = " + umdEpgList.Count + "  umdSportList = " + umdSportList.Count + "  umdShowAndMovieList = " + umdShowAndMovieList.Count + "  appList = " + appList.Count + "  vcList = " + vcList.Count);

            otherCount = 0;
            for (int i = 0; i < type.Length; i++)
            {
                SearchLogger.Log("type = " + type[i]);

                if (type[i] == "umd_channel")
                {
                    otherCount = umdEpgList.Count + umdSportList.Count + umdShowAndMovieList.Count + appList.Count + vcList.Count;

                    SearchLogger.Log("PathRuleCallback.isChannelChooserSearch = " + PathRuleCallback.isChannelChooserSearch.ToString());

                    // Same three-way handling of a channel-specific request as in SelectKRData,
                    // returning in every case.
                    if (PathRuleCallback.isChannelChooserSearch)
                    {

                        if (umdChannelList.Count > 1)
                        {
                            AddChooserData(type[i], umdChannelList);

                            ShowChooserView();


                        }
                        else if (umdChannelList.Count == 1)
                        {
                            SearchLogger.Log("just one umdChannelList item , directly tune");
                            BaseModel model = umdChannelList[0];
                            RunDetail.Instance.LaunchSearchItem(model);
                            SearchLogger.Log("SendCommand SUCCESS");
                            Tizen.Uix.Bixby.PathRuleClient.SendCommand(new Tizen.Uix.Bixby.StateResponseCommand(StateResult.SUCCESS));
                            EventMediator.Trigger(CommonDefineEvent.EXIT_COMMON_SEARCH);
                        }
                        else
                        {
                            isSearchNoResult = true;
                            ShowLowConfidentChooser();
                        }

                        // Returning keeps ShowChooserView at the end from running again after the
                        // list case above.
                        return;
                    }

                    // A single channel is tuned directly only when every other list is empty.
                    if (umdChannelList.Count == 1)
                    {
                        if (otherCount == 0)
                        {
                            SearchLogger.Log("just one umd_channel item, and other count is 0, directly tune");
                            BaseModel model = umdChannelList[0];
                            RunDetail.Instance.LaunchSearchItem(model);
                            SearchLogger.Log("SendCommand SUCCESS");
                            Tizen.Uix.Bixby.PathRuleClient.SendCommand(new Tizen.Uix.Bixby.StateResponseCommand(StateResult.SUCCESS));
                            EventMediator.Trigger(CommonDefineEvent.EXIT_COMMON_SEARCH);
                            return;
                        }
                        else
                        {

                            AddChooserData(type[i], umdChannelList);
                        }

                        break;

                    }
                    else if (umdChannelList.Count > 1)
                    {

                        if (otherCount == 0)
                        {
                            AddChooserData(type[i], umdChannelList);
                        }
                        else
                        {
                            AddChooserData(type[i], umdChannelList);
                        }


                        break;
                    }
                }
                else if (umdEpgList.Count >= 1 && type[i] == "umd_epg")
                {
                    otherCount = umdSportList.Count + umdShowAndMovieList.Count + appList.Count + vcList.Count;

                    AddChooserData(type[i], umdEpgList);
                    break;
                }
                else if (umdSportList.Count >= 1 && type[i] == "umd_sport")
                {
                    otherCount = umdShowAndMovieList.Count + appList.Count + vcList.Count;
                    AddChooserData(type[i], umdSportList);
                    break;
                }
                else if (umdShowAndMovieList.Count >= 1 && type[i] == "umd_show")
                {
                    otherCount = appList.Count + vcList.Count;
                    AddChooserData(type[i], umdShowAndMovieList);
                    break;
                }
                else if (appList.Count >= 1 && type[i] == "app")
                {
                    otherCount = vcList.Count;
                    AddChooserData(type[i], appList);
                    break;
                }
            }

            // There is no fallback category here, so with no match this goes through
            // ShowChooserView's empty-list path to the decision chooser.
            ShowChooserView();

        }



        /// <summary>
        /// Finds the collection whose position in domainList matches the type and copies its items
        /// into a new list. An unknown type, a missing collection or an empty one each give an
        /// empty list, never null, so callers read Count directly.
        /// </summary>
        private List<BaseModel> GetListFromType(string type)
        {
            SearchLogger.Log("check item count for : " + type);

            List<BaseModel> dataCollectionTypeList = new List<BaseModel>();

            int instanceType = FullSearchCollection.Instance.domainList.IndexOf(type);

            if (instanceType == -1)
            {
                SearchLogger.Log("no type : " + type);
                return dataCollectionTypeList;
            }

            DataCollectionBase dataCollection = FullSearchCollection.Instance.GetCollectionInstance(instanceType);
            if (dataCollection == null)
            {
                SearchLogger.Log("no data for this domain");
                return dataCollectionTypeList;
            }


            List<object> dataList = dataCollection.GetDataList();
            int cnt = dataList.Count;
            if (cnt <= 0)
            {
                SearchLogger.Log("count == 0");
                return dataCollectionTypeList;
            }

            SearchLogger.Log("count == " + cnt);
            for (int i = 0; i < cnt; i++)
            {
                // An element that is not a BaseModel is added as null.
                BaseModel model = dataList[i] as BaseModel;
                dataCollectionTypeList.Add(model);
            }

            return dataCollectionTypeList;
        }

        /// <summary>
        /// Turns each model into a chooser item and appends it to itemData["items"], adding the
        /// model to searchDataList in the same step so positions line up. The fields written depend
        /// on model.type; a failed cast or a type with no case still adds an item carrying only its
        /// index.
        /// </summary>
        private void AddChooserData(string type, List<BaseModel> itemList)
        {
            SearchLogger.Log("type " + type);

            // Annotation channel 1016 opened here is closed by AnnotateChannelEnd(1016) at the end
            // of the method.
            Interop.Streamline.AnnotateChannelColor(1016, Interop.Streamline.AnnotateColor.Green, "adding chooser data");

            for (int i = 0; i < itemList.Count; i++)
            {
                BaseModel model = itemList[i];

              
                SearchLogger.Log("[" + i + "]add model type = " + model.type);
                
                JsonData item = new JsonData();
                // Because chooserItemIndex runs across calls, items stay numbered 0, 1, 2 in the
                // order they are drawn.
                item["index"] = chooserItemIndex++;
                switch (model.type)
                {
                    case "channel":
                        {
                            ChannelModel channleMode = model as ChannelModel;
                            if (channleMode != null)
                            {
                                // This sets the layout of the whole group, not of this item; the
                                // last model added decides it.
                                itemData["type"] = "channel";

                                item["text1"] = channleMode.title;
                                // channel_number and chooser_channel_icon are optional in rawData;
                                // an empty string is written when either is absent or rawData is
                                // null.
                                if (channleMode.rawData != null && channleMode.rawData["channel_number"] != null)
                                {
                                    item["text2"] = (channleMode.rawData["channel_number"]).ToString();
                                }
                                else
                                {
                                    item["text2"] = "";
                                }
                                item["text3"] = channleMode.subTitle;

                                if (channleMode.rawData != null && channleMode.rawData["chooser_channel_icon"] != null)
                                {
                                    item["icon"] = (channleMode.rawData["chooser_channel_icon"]).ToString();
                                }
                                else
                                {
                                    item["icon"] = "";
                                }

                                // Adds a progress value only when the programme is airing now.
                                ShowChannelInfo(channleMode, item);

                            }
                            else
                            {
                                SearchLogger.Log("channleMode == null");
                            }
                        }
                        break;

                    // umd_channel items use the same channel layout and fields as channel.
                    case "umd_channel":
                        {
                            ChannelModel umdChannelMode = model as ChannelModel;

                            if (umdChannelMode != null)
                            {
                                itemData["type"] = "channel";

                                item["text1"] = umdChannelMode.title;
                                if (umdChannelMode.rawData != null && umdChannelMode.rawData["channel_number"] != null)
                                {
                                    item["text2"] = (umdChannelMode.rawData["channel_number"]).ToString();
                                }
                                else
                                {
                                    item["text2"] = "";
                                }
                                item["text3"] = umdChannelMode.subTitle;

                                if (umdChannelMode.rawData != null && umdChannelMode.rawData["chooser_channel_icon"] != null)
                                {
                                    item["icon"] = (umdChannelMode.rawData["chooser_channel_icon"]).ToString();
                                }
                                else
                                {
                                    item["icon"] = "";
                                }


                                ShowChannelInfo(umdChannelMode, item);
                            }
                            else
                            {
                                SearchLogger.Log("umdChannelMode == null");
                            }

                        }
                        break;

                    // epg models are also ChannelModel and are drawn with the channel layout.
                    case "epg":
                        {
                            ChannelModel epgMode = model as ChannelModel;
                            if (epgMode != null)
                            {
                                itemData["type"] = "channel";

                                item["text1"] = epgMode.title;
                                if (epgMode.rawData != null && epgMode.rawData["channel_number"] != null)
                                {
                                    item["text2"] = (epgMode.rawData["channel_number"]).ToString();
                                }
                                else
                                {
                                    item["text2"] = "";
                                }
                                item["text3"] = epgMode.subTitle;

                                if (epgMode.rawData != null && epgMode.rawData["chooser_channel_icon"] != null)
                                {
                                    item["icon"] = (epgMode.rawData["chooser_channel_icon"]).ToString();
                                }
                                else
                                {
                                    item["icon"] = "";
                                }

                                ShowChannelInfo(epgMode, item);

                            }
                            else
                            {
                                SearchLogger.Log("epgMode == null");
                            }
                        }
                        break;
       
                    // vc items use channelName as the third line, have no icon, and get progress
                    // through ShowVCInfo.
                    case "vc":
                        {
                            VCChannelModel vcModel = model as VCChannelModel;

                            if (vcModel != null)
                            {
                                itemData["type"] = "channel";

                                item["text1"] = vcModel.title;
                                if (vcModel.rawData != null && vcModel.rawData["channel_number"] != null)
                                {
                                    item["text2"] = (vcModel.rawData["channel_number"]).ToString();
                                }
                                else
                                {
                                    item["text2"] = "";
                                }
                                item["text3"] = vcModel.channelName;
                                item["icon"] = "";


                                ShowVCInfo(vcModel, item);

                            }
                            else
                            {
                                SearchLogger.Log("vcModel == null");
                            }
                        }
                        break;

                    // vc_tvod uses the vod layout with the screenshot chosen by GetImageForLock.
                    case "vc_tvod":
                        {
                            VCChannelModel vcTVODModel = model as VCChannelModel;

                            if (vcTVODModel != null)
                            {
                                itemData["type"] = "vod";
                                item["text1"] = vcTVODModel.title;
                                item["text2"] = vcTVODModel.channelName;
                                item["screenshot"] = vcTVODModel.GetImageForLock(vcTVODModel);

                            }
                            else
                            {
                                SearchLogger.Log("vcTVODModel == null");
                            }

                        }
                        break;

                    // umd_show, umd_movie and umd_epg share the vod layout with the fixed
                    // CHOOSER_UG_ICON and a screenshot from GetImageForLock.
                    case "umd_show":
                        {
                            ProgramModel umdShowModel = model as ProgramModel;

                            if (umdShowModel != null)
                            {
                                itemData["type"] = "vod";

                                item["text1"] = umdShowModel.title;
                                item["text2"] = umdShowModel.subTitle;
                                item["icon"] = ResourceManager.CHOOSER_UG_ICON;
                                item["screenshot"] = umdShowModel.GetImageForLock(umdShowModel);
                            }
                            else
                            {
                                SearchLogger.Log("umdShowModel == null");
                            }

                        }
                        break;

                    case "umd_movie":
                        {
                            ProgramModel umdMovieModel = model as ProgramModel;

                            if (umdMovieModel != null)
                            {
                                itemData["type"] = "vod";

                                item["text1"] = umdMovieModel.title;
                                item["text2"] = umdMovieModel.subTitle;
                                item["icon"] = ResourceManager.CHOOSER_UG_ICON;
                                item["screenshot"] = umdMovieModel.GetImageForLock(umdMovieModel);
                            }
                            else
                            {
                                SearchLogger.Log("umdMovieModel == null");
                            }

                        }
                        break;

                    // Sports items take their icon from chooserScreenshot and blank the third and
                    // fourth text lines.
                    case "umd_sport":
                        {
                            SportsModel sportsModel = model as SportsModel;

                            if (sportsModel != null)
                            {
                                itemData["type"] = "vod";
                                item["text1"] = sportsModel.title;
                                item["text2"] = sportsModel.subTitle;
                                item["text3"] = "";
                                item["text4"] = ""; // TVSearchAll_05

                                item["icon"] = sportsModel.chooserScreenshot;
                                item["screenshot"] = sportsModel.GetImageForLock(sportsModel);
                            }
                            else
                            {
                                SearchLogger.Log("sportsModel == null");
                            }
                        }
                        break;

                    case "umd_epg":
                        {
                            ProgramModel umdEpgModel = model as ProgramModel;

                            if (umdEpgModel != null)
                            {
                                itemData["type"] = "vod";

                                item["text1"] = umdEpgModel.title;
                                item["text2"] = umdEpgModel.subTitle;
                                item["icon"] = ResourceManager.CHOOSER_UG_ICON;
                                item["screenshot"] = umdEpgModel.GetImageForLock(umdEpgModel);
                            }
                            else
                            {
                                SearchLogger.Log("umdEpgModel == null");
                            }
                        }
                        break;

                    // pooq items take the screenshot from imagePath and the icon from chooserIcon.
                    case "pooq":
                        {
                            VideoModel videoModel = model as VideoModel;
                            if (videoModel != null)
                            {
                                itemData["type"] = "vod";

                                item["text1"] = videoModel.title;
                                item["text2"] = videoModel.subTitle;
                                item["screenshot"] = model.imagePath;
                                item["icon"] = videoModel.chooserIcon;

                            }
                            else
                            {
                                SearchLogger.Log("videoModel == null");
                            }

                        }
                        break;
                    // App items get the installed label as the second line only when their app ID
                    // is installed.
                    case "app":
                        {
                            AppsModel appModel = model as AppsModel;

                            if (appModel != null)
                            {
                                itemData["type"] = "app";
                                item["text1"] = model.title;
                                if (FunctionProvider.Instance.AppIsInstalled(appModel.appID))
                                {
                                    item["text2"] = TextResources.Resources.COM_TV_SID_INSTALLED;

                                }
                                else
                                {
                                    item["text2"] = "";
                                }
                                item["icon"] = model.imagePath;
                            }
                            else
                            {
                                SearchLogger.Log("appModel == null");
                            }

                        }
                        break;

                    default:
                        break;

                }

                // Both lists grow here on every iteration, even for a skipped case, which keeps
                // item position n matched to searchDataList[n].
                itemData["items"].Add(item);
                searchDataList.Add(model);
            }

            Interop.Streamline.AnnotateChannelEnd(1016);

        }

        /// <summary>
        /// Builds the decision chooser: one group of type decision with Search on TV, Web browser
        /// and Cancel buttons, leaving Search on TV out when isSearchNoResult is set.
        /// ChooserCallback and the voice guides count positions in the drawn list, not index keys.
        /// Example: with no result only Web browser and Cancel remain, at positions 0 and 1, while
        /// their index keys stay 1 and 2.
        /// </summary>
        private void ShowLowConfidentChooser()
        {
            SearchLogger.Log("begin");
            isNeedShowNLG = true;

            JsonData mainItem = new JsonData();
            mainItem["parent"] = TVStatusGetter.Instance.GetSearchAllAppName();
            mainItem["groupCnt"] = 1;
            // An empty moreResult means no More Results button.
            mainItem["moreResult"] = "";

            mainItem["data"] = new JsonData();
            mainItem["data"].SetJsonType(JsonType.Array);


            JsonData data = new JsonData();
            data["groupIndex"] = 0;
            data["items"] = new JsonData();
            data["items"].SetJsonType(JsonType.Array);
            data["type"] = "decision";
            // contentsNum stays 3 even when only two buttons are added.
            data["contentsNum"] = 3;


            if (!isSearchNoResult)
            {
                JsonData item0 = new JsonData();
                item0["index"] = 0;
                item0["text1"] = TextResources.Resources.TV_SID_VUI_SEARCH_ON_TV;

                // Falls back to the generic Search label when the localized Search on TV text is
                // empty.
                if (((item0["text1"]).ToString()) == "")
                {
                    item0["text1"] = TextResources.Resources.COM_TV_SID_SEARCH;
                }
                item0["icon"] = ResourceManager.CHOOSER_SEARCH;
                data["items"].Add(item0);
            }

            JsonData item1 = new JsonData();
            item1["index"] = 1;
            item1["text1"] = TextResources.Resources.TV_SID_WEB_BROWSER;

            item1["icon"] = ResourceManager.CHOOSER_WEB;
            data["items"].Add(item1);

            JsonData item2 = new JsonData();
            item2["index"] = 2;
            item2["text1"] = TextResources.Resources.COM_TV_SID_CANCEL;

            item2["icon"] = ResourceManager.CHOOSER_CANCEL;
            data["items"].Add(item2);

            chooserBgView.Show();
            // Set before ChooserCommon starts, so callbacks from it already take the button layout
            // branch.
            isLowConfidentChooserExited = true;



            mainItem["data"].Add(data);
            SearchLogger.Log("ChooserCommon.Initialize");
            // ChooserCommon is initialized, shown and then given data, in that order, each time a
            // chooser appears; its events come back to ChooserCallback.
            ChooserCommon.Initialize("TVSearchAll", chooserBgView, new ChooserCommonEventHandler(ChooserCallback));

            ChooserCommon.ShowChooser();

            ChooserCommon.SetData(mainItem);
            SearchLogger.Log("ChooserCommon.SetData finish");


            if (CommonSearch.performanceText != null)
            {
                CommonSearch.performanceText.Add("[" + TimeMgr.GetCurUtcTimeMillisecond() + "] Show Low Confident Chooser View");
            }
            // Also empties performanceText, so the entry added just above is shown at most once.
            ShowPerformanceTime();
        }


        /// <summary>
        /// Shows the list chooser from itemData, or the decision chooser with the search button
        /// when AddChooserData added nothing.
        /// </summary>
        private void ShowChooserView()
        {
            SearchLogger.Log("begin");

            // show chooser view 
            if (itemData["items"].Count > 0)
            {
                isNeedShowNLG = true;

                // Annotation channel 1017, closed after the ChooserCommon calls.
                Interop.Streamline.AnnotateChannelColor(1017, Interop.Streamline.AnnotateColor.Blue, "chooser : showChooser & setData");

                SearchLogger.Log("show chooser bg view and hide search all");

                chooserBgView.Show();
                isChooserViewEixted = true;
                isNormalChooserViewShowed = true;

                JsonData mainItem = new JsonData();
                mainItem["parent"] = TVStatusGetter.Instance.GetSearchAllAppName();
                mainItem["groupCnt"] = 1;

                mainItem["data"] = new JsonData();
                mainItem["data"].SetJsonType(JsonType.Array);

                // Example: an epg list with otherCount 3 gets the More Results label; otherCount 0
                // leaves moreResult empty and no button is drawn.
                if (otherCount == 0)
                {
                    SearchLogger.Log("otherCount == 0, not need display more button");
                    mainItem["moreResult"] = "";

                }
                else
                {
                    SearchLogger.Log("otherCount > 0, need display more button");
                    mainItem["moreResult"] = TextResources.Resources.TV_SID_RECOGNITON_MORE_RESULTS;
                }

                // itemData becomes the only group, matching groupCnt 1.
                mainItem["data"].Add(itemData);

                FunctionProvider.Instance.PrintFullLog(mainItem.ToString());

                // Failures inside ChooserCommon are logged and not rethrown, so the flags set
                // above stay true even if nothing was drawn.
                try
                {
                    SearchLogger.Log("ChooserCommon.Initialize");
                    ChooserCommon.Initialize("TVSearchAll", chooserBgView, new ChooserCommonEventHandler(ChooserCallback));
                    ChooserCommon.ShowChooser();
                    ChooserCommon.SetData(mainItem);
                    SearchLogger.Log("ChooserCommon.SetData finish");

                }
                catch (Exception e)
                {
                    SearchLogger.Log("ChooserCommon Exception = " + e);
                    Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                }

                Interop.Streamline.AnnotateChannelEnd(1017);

                if (CommonSearch.performanceText != null)
                {
                    CommonSearch.performanceText.Add("[" + TimeMgr.GetCurUtcTimeMillisecond() + "] Show Chooser View ");
                }
                ShowPerformanceTime();
            }
            else
            {
                SearchLogger.Log("itemData[items].Count = 0, show low confident chooser with search button");
                ShowLowConfidentChooser();
            }
        }


        /// <summary>
        /// Returns the view to its idle state: clears both lists, every chooser flag, the focus and
        /// index counters and otherCount, then hides the layer and exits ChooserCommon. The return,
        /// more, timeout, press and launch paths call it, and ProcessChooser calls it first when a
        /// chooser is still up.
        /// </summary>
        public void HideChooserView()
        {
            SearchLogger.Log("begin");

            if (searchDataList !=null && searchDataList.Count > 0)
            {
                SearchLogger.Log("clear searchDataList");
                searchDataList.Clear();
            }
            if (itemData["items"] != null && itemData["items"].Count > 0)
            {
                SearchLogger.Log("clear data[item]");
                itemData["items"].Clear();
            }

            isLowConfidentChooserExited = false;
            isChooserViewEixted = false;
            isNormalChooserViewShowed = false;
            isSearchNoResult = false;
            isFirstEnterTtsReaded = false;
            isNeedShowNLG = false;
            isNotSupportChooserSearch = false;


            currentModel = null;
            focusedIndex = -1;
            chooserItemIndex = 0;
            otherCount = 0;
            // Focus voice guidance in ChooserCallback stays off until this flag is set true again.
            TVStatusGetter.Instance.isNLGTtsStop = false;

            chooserBgView.Hide();
            ChooserCommon.ExitChooser();
        }


        /// <summary>
        /// Switches from the chooser to the full search result view: detail views are destroyed,
        /// the input field gets the search keyword with Enter enabled, and the main view is shown
        /// with focus on the full search list.
        /// </summary>
        public void ShowFullSearchView()
        {
            SearchLogger.Log("begin");

            StoreDetailView.Instance.DestoryDetail();
            UBDetailView.Instance.DestoryDetail();


            if (mainView != null && mainView.entryViewInstance != null && mainView.entryViewInstance.Inputfield != null)
            {
                try
                {
                    // The property is set only if the input field has it, checked through
                    // ContainProperty; an exception is logged and the remaining steps still run.
                    if (FunctionProvider.Instance.ContainProperty(mainView.entryViewInstance.Inputfield, "StateEnabelBlockPlayTts"))
                    {
                        mainView.entryViewInstance.Inputfield.StateEnabelBlockPlayTts = true; // set Inputfield BlockPlayTts true because  fullsearchview TTS is unneed
                    }
                    
                }
                catch (Exception e)
                {
                    SearchLogger.Log("Exception: " + e);
                }

  
   
                // The keyword from FullSearchCollection goes into the field, which is then marked
                // as submitted through IsDoneKeyPressed.
                mainView.entryViewInstance.Inputfield.Text = FullSearchCollection.Instance.inputKeyword;
                mainView.entryViewInstance.Inputfield.EnableMetaKeyAtInputPanel(true, InputField.InputPanelMetaKey.Enter);
                mainView.entryViewInstance.IsDoneKeyPressed = true;
            }

            // clear full search view append to support  not defined views

            EventMediator.Trigger(CommonDefine.Event.EVENT_CLEAR_FULLSEARCH_VIEW);

            // fix for switch to deeplinkview, no fullreplyutt
            EventMediator.Trigger(CommonDefine.Event.PARSE_SUCCESS_BEST_MATCH_RESULTS);

            // The two events above are raised even when mainView is null; only the view switch
            // below needs it.
            if (mainView == null)
            {
                SearchLogger.Log("mainView == null , return !!! ");
                return;
            }


            // The chooser layer is hidden before the main view is shown so it no longer covers the
            // full search view.
            chooserBgView.Hide();
            mainView.ShowView(false);

            SearchLogger.Log("set focus to full search view");
            mainView.fullSearchViewInstance.SetFocus(); // set focus not need show low confident chhoser video view, so only set focus
        }



        //  ChooserView item focused
        // gourpIndex = -1, itemIndex > -1 , test slection
        // gourpIndex = 0 /1, itemIndex > -1 , focused
        private void ChooserCallback(CommonDefines.ChooerCallbackType type, int gourpIndex = -1, int itemIndex = -1)
        {



            // focusedIndex is replaced by every callback, whatever its type, so a later voice
            // select uses the last position reported.
            focusedIndex = itemIndex;
            SearchLogger.Log(" chooserCallback, type = " + type + ", gourpIndex = " + gourpIndex + ", focusedIndex = " + focusedIndex);

            // Return and Timeout both end Common Search; More Results opens the full search view
            // instead.
            if (type == CommonDefines.ChooerCallbackType.Type_Return)
            {
                HideChooserView();
                EventMediator.Trigger(CommonDefine.Event.EXIT_COMMON_SEARCH);
                return;
            }
            else if (type == CommonDefines.ChooerCallbackType.Type_MorePress)
            {
                HideChooserView();
                ShowFullSearchView();

            }
            else if (type == CommonDefines.ChooerCallbackType.Type_Timeout)
            {
                HideChooserView();

                EventMediator.Trigger(CommonDefine.Event.EXIT_COMMON_SEARCH);
            }

            else if (type == CommonDefines.ChooerCallbackType.Type_Failed_PageLeft || type == CommonDefines.ChooerCallbackType.Type_Failed_PageRight)
            {

                // Paging past the first or last page makes the voice assistant reply that there is
                // no more item.
                SearchLogger.Log("bixby NLG TVSearchAll_20: No more item");
                JsonData dict = new JsonData
                {
                    ["paramName"] = "Direction",
                    ["paramAttr"] = "Valid",
                    ["paramAttrValue"] = "No"
                };

                EventMediator.Trigger(CommonDefine.Event.PROCESS_BIXBY_NLG, dict);

            }
            else if (type == CommonDefines.ChooerCallbackType.Type_Success_PageMove)
            {
                SearchLogger.Log("Move page success, SendCommand SUCCESS");
                Tizen.Uix.Bixby.PathRuleClient.SendCommand(new Tizen.Uix.Bixby.StateResponseCommand(StateResult.SUCCESS));
            }

            else if (type == CommonDefines.ChooerCallbackType.Type_List_FocusChange)
            {
                // The first focus change after a chooser appears also sends the opening NLG, once.
                if (isNeedShowNLG)
                {
                    ShowNLG();
                }

                if (focusedIndex == -1)
                {
                    SearchLogger.Log("focusedIndex error, return");
                    return;
                }

                // Guidance passes three gates in order: a real position, NLG speech stopped, and
                // the first-entry announcement already spoken.
                if (TVStatusGetter.Instance.isNLGTtsStop == false)
                {
                    // TVSearchAll_22 tts is unneed
                    SearchLogger.Log("NLG tts not stop, can not send voice guide, return");
                    return;
                }

                if (isFirstEnterTtsReaded == false)
                {
                    // first enter ChooserView, tts focusedChanged may ahead of TVSearchAll_19 callback, current is normal voice guide callback
                    SearchLogger.Log("first enter tts not read yet, return");
                    return;
                }

                // Group 1 is the More Results button, spoken as a fixed label rather than taken
                // from searchDataList.
                if (gourpIndex == 1) // TVSearchAll_22
                {
                    FunctionProvider.Instance.VoiceGuide(TextResources.Resources.TV_SID_RECOGNITON_MORE_RESULTS + ", " + TextResources.Resources.COM_TV_SID_BUTTON, false);
                }
                else
                {
                    FocusChangeVoiceGuide();
                }
            }
            else if (type == CommonDefines.ChooerCallbackType.Type_ItemPress)
            {
                // Decision chooser positions: with isSearchNoResult, 0 opens the web browser with
                // the utterance and 1 cancels; otherwise 0 opens the full search view, 1 the web
                // browser and 2 cancels. Example: pressing position 0 on the no-result chooser
                // exits Common Search and launches the browser.
                if (isLowConfidentChooserExited)
                {
                    if (focusedIndex == 0)
                    {
                        if (isSearchNoResult)
                        {
                            HideChooserView();
                            EventMediator.Trigger(CommonDefine.Event.EXIT_COMMON_SEARCH);
                            RunDetail.Instance.LaunchWebBrowser(PathRuleCallback.utterance);
                        }
                        else
                        {
                            HideChooserView();
                            ShowFullSearchView();
                        }
                    }
                    else if (focusedIndex == 1)
                    {
                        if (isSearchNoResult)
                        {
                            HideChooserView();
                            EventMediator.Trigger(CommonDefine.Event.EXIT_COMMON_SEARCH);
                        }
                        else
                        {
                            HideChooserView();
                            EventMediator.Trigger(CommonDefine.Event.EXIT_COMMON_SEARCH);
                            RunDetail.Instance.LaunchWebBrowser(PathRuleCallback.utterance);
                        }
                    }
                    else if (focusedIndex == 2) // isSearchNoResult = false
                    {
                        HideChooserView();
                        EventMediator.Trigger(CommonDefine.Event.EXIT_COMMON_SEARCH);
                    }
                }
                else
                {
                    // In the list chooser the pressed position selects the model in
                    // searchDataList.
                    DeepLink(focusedIndex);
                }

            }
            else
            {
                SearchLogger.Log("not match any call back type");

            }


        }

        /// <summary>
        /// Launches the model at a list position after three checks: the position lies inside
        /// searchDataList, the network is up, and the adult lock is off. A locked model opens the
        /// PIN popup and stays in currentModel; PinCodeCorrect finishes the launch when
        /// CHOOSER_VIEW_PINS_CORRECT arrives. An out-of-range position, such as -1 before any
        /// focus, returns without a launch.
        /// </summary>
        private void DeepLink(int focusedIndex)
        {
 
            SearchLogger.Log("begin");

            if (searchDataList.Count > 0 && focusedIndex >= 0 && focusedIndex < searchDataList.Count)
            {
                SearchLogger.Log("searchDataList is ok");
                // Stored in the field, not a local, because the PIN path finishes later in
                // PinCodeCorrect.
                currentModel = searchDataList[focusedIndex];
            }
            else
            {
                SearchLogger.Log("searchDataList <= 0, retuen");
                return;
            }

            if (currentModel == null)
            {
                SearchLogger.Log("itemModel == null return");
                return;
            }


            // On a network failure this returns with the chooser still shown and nothing launched.
            bool networkStatus = FunctionProvider.Instance.CheckNetwork();
            if (networkStatus == false)
            {
                SearchLogger.Log("-----network error!");
                return;
            }

            bool locked = FunctionProvider.Instance.CheckAdultLock(currentModel.hasAdultFlag);
            SearchLogger.Log("isAdultLock = " + locked.ToString());
            if (locked == true)
            {
                SearchLogger.Log("show pip popup");
                // The popup carries the unlock title, the PIN prompt and a Cancel label, with an
                // empty second button text.
                JsonData data = new JsonData
                {
                    ["msgType"] = "pippopup",
                    ["msgTitle"] = TextResources.Resources.COM_SID_UNLOCK_M_UNLOCK,
                    ["msgContent"] = TextResources.Resources.COM_TV_SID_ENTER_PIN_DISPLAY_CONTENT_THUMBNAINLS,
                    ["msgBtn1"] = TextResources.Resources.COM_TV_SID_CANCEL,
                    ["msgBtn2"] = ""
                };
                PopupManager.Instance.CreatePopup(data);
            }
            else
            {
                ChooserRunDetail();
            }
        }

        /// <summary>
        /// Launches currentModel, then tears down the chooser and exits. umd_movie, umd_show and
        /// umd_sport go to the detail application through RunUGDetail; every other type goes
        /// through RunDetail. currentModel has to be set by DeepLink first, as HideChooserView
        /// clears it.
        /// </summary>
        private void ChooserRunDetail()
        {
            SearchLogger.Log("focusedIndex = " + focusedIndex + ", type = " + currentModel.type + ", title = " + currentModel.title);

            if (currentModel.type == "umd_movie" || currentModel.type == "umd_show" || currentModel.type == "umd_sport" )
            {
                RunUGDetail(currentModel);
            }
            else
            {
                RunDetail.Instance.LaunchSearchItem(currentModel);
            }
            // Hidden only after the launch call, so currentModel is still set while it is used.
            HideChooserView();

            EventMediator.Trigger(CommonDefineEvent.EXIT_COMMON_SEARCH);
        }

        /// <summary>
        /// Sends an AppControl launch with DeepLink_Type Detail, the content ID and the caller
        /// name. contentId is null when the model is not of the expected model class. An exception
        /// from the launch or from the recent-search message is logged and not rethrown.
        /// </summary>
        private void RunUGDetail(BaseModel model)
        {
            string contentId = "";

            if (model.type == "umd_movie" || model.type == "umd_show")
            {
                contentId = (model as ProgramModel)?.contentID;
            }
            else if (model.type == "umd_sport")
            {
                contentId = (model as SportsModel)?.contentID;
            }

            try
            {
                SearchLogger.Log("it is chooser launch UB deep link, contentID: " + contentId);
                AppControl appControl = new AppControl();
                appControl.ApplicationId = "com.quavilor.tv.UBDetail"; //目标应用名        
                appControl.ExtraData.Add("DeepLink_Type", "Detail");
                appControl.ExtraData.Add("Value", contentId);
                appControl.ExtraData.Add("callerid", TVStatusGetter.Instance.GetSearchAllAppName());
                AppControl.SendLaunchRequest(appControl);


                // Reached only when the launch request was sent without throwing.
                RecentSearch.Instance.SendMntMsg(model);
            }
            catch (Exception e)
            {
                SearchLogger.Log("Exception " + e);
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
            }
        }


        /// <summary>
        /// Resumes the launch held back by the adult-lock PIN popup, using the currentModel set in
        /// DeepLink.
        /// </summary>
        private void PinCodeCorrect(object o)
        {
            SearchLogger.Log("");
            ChooserRunDetail();
        }

        /// <summary>
        /// Handles voice path rules while a chooser is up; the payload must be a
        /// Tizen.Uix.Bixby.State. Each rule either drives ChooserCommon, selects an item, or asks
        /// for an NLG reply when the request cannot be carried out.
        /// </summary>
        private void ChooserBixByCMD(object o)
        {
            Tizen.Uix.Bixby.State state = o as Tizen.Uix.Bixby.State;
            if (state == null)
            {
                SearchLogger.Log("state == null, return");
                return;
            }

            string pathRuleID = state.PathRuleId;
            SearchLogger.Log("pathRuleID = " + pathRuleID);

            switch (pathRuleID)
            {
                case "TVSearchAll_20":
                    {
                        SearchLogger.Log("TVSerachAll_20 : next page");

                        string page = "";

                        // All parameters are scanned and the last non-empty slot value wins.
                        for (int i = 0; i < state.Parameters.Count; i++)
                        {
                            if (!string.IsNullOrEmpty(state.Parameters[i].SlotValue))
                            {
                                page = state.Parameters[i].SlotValue.ToString();
                            }
                        }

                        SearchLogger.Log("page = " + page);

                        // Only next and previous are accepted; anything else, including no slot at
                        // all, asks the assistant to explain the page commands.
                        if (page == "next")
                        {
                            ChooserCommon.ProcessBixbyCommand(CommonDefines.ChooserBixbyCommand.Move_NextPage);
                        }
                        else if (page == "previous")
                        {
                            ChooserCommon.ProcessBixbyCommand(CommonDefines.ChooserBixbyCommand.Move_PrePage);
                        }
                        else
                        {
                            SearchLogger.Log("bixby NLG : TVSerachAll_20 : To move list, you can say Previous page or Next page");
                            JsonData dict = new JsonData
                            {
                                ["paramName"] = "Direction",
                                ["paramAttr"] = "Exist",
                                ["paramAttrValue"] = "No"
                            };

                            EventMediator.Trigger(CommonDefine.Event.PROCESS_BIXBY_NLG, dict);
                        }

                        break;
                    }

                case "TVSearchAll_21":
                    {
                        SearchLogger.Log("TVSerachAll_21 : select the first one");
                        int nthItem = 1;

                        // Every non-empty slot is treated as a 1-based position and selects an
                        // item. A slot that is not numeric is read as 0 and selects no item. Example: "2"
                        // selects searchDataList[1].
                        for (int i = 0; i < state.Parameters.Count; i++)
                        {
                            if (!string.IsNullOrEmpty(state.Parameters[i].SlotValue))
                            {
                                int.TryParse(state.Parameters[i].SlotValue, out nthItem);
                                SearchLogger.Log("TVSerachAll_21 :nthItem = " + nthItem);
                                int index = nthItem -1;
                                if (index >= 0 && index < searchDataList.Count)
                                {
                                    DeepLink(index);
                                    // SUCCESS is reported after DeepLink returns, whichever of its
                                    // paths ran.
                                    Tizen.Uix.Bixby.PathRuleClient.SendCommand(new Tizen.Uix.Bixby.StateResponseCommand(StateResult.SUCCESS));

                                }
                                else
                                {
                                    SearchLogger.Log("bixby NLG : TVSerachAll_21 : No item.");
                                    JsonData dict = new JsonData
                                    {
                                        ["paramName"] = "SelectOrder",
                                        ["paramAttr"] = "Valid",
                                        ["paramAttrValue"] = "No"
                                    };

                                    EventMediator.Trigger(CommonDefine.Event.PROCESS_BIXBY_NLG, dict);
                                }
                            }
                            else
                            {
                                // An empty slot selects the position last reported by
                                // ChooserCallback.
                                SearchLogger.Log("no SlotValue, go to focsed item, focusedIndex = " + focusedIndex);
                                DeepLink(focusedIndex);
                                Tizen.Uix.Bixby.PathRuleClient.SendCommand(new Tizen.Uix.Bixby.StateResponseCommand(StateResult.SUCCESS));

                            }
                        }

                        break;
                    }

                case "TVSearchAll_22":
                    {
                        // see more
                        SearchLogger.Log("TVSerachAll_22 : show me more");
                        // Same sequence as the More Results button in ChooserCallback.
                        HideChooserView();
                        ShowFullSearchView();
                        SearchLogger.Log("bixby NLG : TVSerachAll_22 :Here is more search results.");

                        JsonData dict = new JsonData
                        {
                            ["paramName"] = "",
                            ["paramAttr"] = "",
                            ["paramAttrValue"] = ""
                        };

                        // All three parameters are empty strings for this NLG reply.
                        EventMediator.Trigger(CommonDefine.Event.PROCESS_BIXBY_NLG, dict);

                        break;
                    }


                case "TVSearchAll_24":
                    {
                        SearchLogger.Log("TVSerachAll_24 : previous");

                        // Moves only when ChooserCommon reports an item to the left; otherwise the
                        // assistant is told this is the first item.
                        if (ChooserCommon.IsAvailableMoveLeft())
                        {
                            ChooserCommon.ProcessBixbyCommand(CommonDefines.ChooserBixbyCommand.Move_PreItem);
                            SearchLogger.Log("SendCommand SUCCESS");
                            Tizen.Uix.Bixby.PathRuleClient.SendCommand(new Tizen.Uix.Bixby.StateResponseCommand(StateResult.SUCCESS));

                        }
                        else
                        {
                            SearchLogger.Log("bixby NLG : TVSerachAll_25 :This is the first.");
                            JsonData dict = new JsonData
                            {
                                ["paramName"] = "PreviousItem",
                                ["paramAttr"] = "Valid",
                                ["paramAttrValue"] = "No"
                            };

                            EventMediator.Trigger(CommonDefine.Event.PROCESS_BIXBY_NLG, dict);
                        }

                        break;
                    }

                case "TVSearchAll_25":
                    {
                        SearchLogger.Log("TVSerachAll_25 : next");

                        // Moves only when an item to the right exists; otherwise the assistant is
                        // told this is the last item.
                        if (ChooserCommon.IsAvailableMoveRight())
                        {
                            ChooserCommon.ProcessBixbyCommand(CommonDefines.ChooserBixbyCommand.Move_NextItem);
                            SearchLogger.Log("SendCommand SUCCESS");
                            Tizen.Uix.Bixby.PathRuleClient.SendCommand(new Tizen.Uix.Bixby.StateResponseCommand(StateResult.SUCCESS));
                        }
                        else
                        {
                            SearchLogger.Log("bixby NLG : TVSerachAll_25 :This is the last.");
                            JsonData dict = new JsonData
                            {
                                ["paramName"] = "NextItem",
                                ["paramAttr"] = "Valid",
                                ["paramAttrValue"] = "No"
                            };

                            EventMediator.Trigger(CommonDefine.Event.PROCESS_BIXBY_NLG, dict);
                        }

                        break;
                    }
              
                default:
                    {
                        // Any other path rule is logged and ignored.
                        SearchLogger.Log("default");
                        break;
                    }
            }
        }



        /// <summary>
        /// Creates the spinner only when none exists and plays it on every call. The chooser layer
        /// is shown so the spinner, 200 pixels below the centre, is visible before any chooser is
        /// drawn.
        /// </summary>
        private void ShowChooserLoading(object o)
        {
            SearchLogger.Log("begin");
            if (chooserLoading == null)
            {
                chooserLoading = new Loading("C_Loading_WhiteLarge")
                {
                    Size2D = new Size2D(100, 100),
                    ParentOrigin = ParentOrigin.Center,
                    Position = new Position(0, 200, 0),
                };
                chooserBgView.Show();
                chooserBgView.Add(chooserLoading);
            }

            if (chooserLoading != null)
            {
                SearchLogger.Log("Play loading");
                chooserLoading.Play();
                chooserLoading.Show();
            }
        }

        /// <summary>
        /// Stops, detaches and disposes the spinner, then nulls it so the next show builds a new
        /// one; does nothing when there is none.
        /// </summary>
        private void HideChooserLoading()
        {
            SearchLogger.Log("begin");
            if (chooserLoading != null)
            {
                chooserLoading.Stop();
                chooserBgView.Remove(chooserLoading);
                chooserLoading.Dispose();
                chooserLoading = null;
            }
        }


        /// <summary>
        /// Writes a progress percentage into the item only for a programme on air now. If either
        /// time string converts to 0 or less, all three times stay 0 and the strict comparison
        /// below fails, so no progress key is written.
        /// </summary>
        private void ShowChannelInfo(ChannelModel channelData, JsonData items)
        {
            SearchLogger.Log("begin");

            long epgEndTime = 0;
            long epgStartTime = 0;
            long epgCurTime = 0;

            if (TimeMgr.ConvertStringToUTCTime(channelData.startTime) > 0 && TimeMgr.ConvertStringToUTCTime(channelData.endTime) > 0)
            {
                epgEndTime = TimeMgr.ConvertStringToUTCTime(channelData.endTime);
                epgStartTime = TimeMgr.ConvertStringToUTCTime(channelData.startTime);
                epgCurTime = TimeMgr.ConvertStringToUTCTime(TimeMgr.GetCurUtcTimeStr("%Y-%m-%dT%H:%M:%SZ"));
            }

            if (epgCurTime > epgStartTime && epgCurTime < epgEndTime)
            {

                // Both spans are turned into whole minutes before dividing, so the percentage is
                // floored twice. Example: a start-to-end span of 90 minutes with 45 minutes
                // elapsed gives 100 * 45 / 90 = 50. Convert.ToUInt32 throws OverflowException when
                // a span is longer than uint.MaxValue. A programme shorter than one minute makes
                // totalMinutes zero, and the division then throws.
                uint totalMinutes = global::System.Convert.ToUInt32(epgEndTime - epgStartTime) / 60000;
                uint elapsedMinutes = global::System.Convert.ToUInt32(epgCurTime - epgStartTime) / 60000;
                string proValue = (100 * elapsedMinutes / totalMinutes).ToString().Split(".")[0];
                SearchLogger.Log("proValue = " + proValue);
                items["progress"] = proValue;
            }
            else
            {
                SearchLogger.Log("Chooser not display upcoming channel");
            }
        }

        /// <summary>
        /// Same progress rule as ShowChannelInfo, for vc models. Example: start 20:00, end 21:00
        /// and now 20:15 give 15 of 60 whole minutes, so progress is 100 * 15 / 60 = 25.
        /// </summary>
        private void ShowVCInfo(VCChannelModel vcChannelData, JsonData items)
        {
            SearchLogger.Log("begin");

            long epgEndTime = 0;
            long epgStartTime = 0;
            long epgCurTime = 0;

            if (TimeMgr.ConvertStringToUTCTime(vcChannelData.startTime) > 0 && TimeMgr.ConvertStringToUTCTime(vcChannelData.endTime) > 0)
            {
                epgEndTime = TimeMgr.ConvertStringToUTCTime(vcChannelData.endTime);
                epgStartTime = TimeMgr.ConvertStringToUTCTime(vcChannelData.startTime);
                epgCurTime = TimeMgr.ConvertStringToUTCTime(TimeMgr.GetCurUtcTimeStr("%Y-%m-%dT%H:%M:%SZ"));
            }

            if (epgCurTime > epgStartTime && epgCurTime < epgEndTime)
            {

                uint totalMinutes = global::System.Convert.ToUInt32(epgEndTime - epgStartTime) / 60000;
                uint elapsedMinutes = global::System.Convert.ToUInt32(epgCurTime - epgStartTime) / 60000;
                string proValue = (100 * elapsedMinutes / totalMinutes).ToString().Split(".")[0];
                SearchLogger.Log("proValue = " + proValue);
                items["progress"] = proValue;
            }
            else
            {
                SearchLogger.Log("Chooser not display upcoming channel");
            }
        }


        /// <summary>
        /// Draws performanceText as a column of cyan labels when performance mode is 1, replacing
        /// labels from the last call, and then always empties performanceText so each entry is
        /// drawn once. Labels are 500 by 50 at x 1420 (1920 - 500); entry i sits at y i*50, so
        /// three entries take y 0, 50 and 100.
        /// </summary>
        public void ShowPerformanceTime()
        {

            // Without the shared list nothing is drawn and nothing is cleared.
            if (CommonSearch.performanceText == null)
            {
                SearchLogger.Log("error");
                return;
            }

            if (TVStatusGetter.Instance.GetPerformanceMode() == 1)
            {
                SearchLogger.Log("CommonSearch.performanceText.Count = " + CommonSearch.performanceText.Count);

                // Old labels are removed first so repeated calls do not stack columns on top of
                // each other.
                if(performanceLabel.Count > 0)
                {
                    for (int i =0; i<performanceLabel.Count; i ++)
                    {
                        chooserBgView.Remove(performanceLabel[i]);
                    }
                    performanceLabel.Clear();
                }

                for (int i = 0; i < CommonSearch.performanceText.Count; i++)
                {
                    SearchLogger.Log("CommonSearch.performanceText[i] = " + CommonSearch.performanceText[i]);
                    TextLabel text = new TextLabel();
                    text.Size2D = new Size2D(500, 50);
                    text.Position2D = new Position2D(1920 - 500, i * 50);
                    text.ParentOrigin = ParentOrigin.TopLeft;
                    text.BackgroundColor = Color.Cyan;
                    text.PointSize = 20;
                    text.FontFamily = "QuavilorOneUI_400";
                    text.VerticalAlignment = VerticalAlignment.Center;
                    text.Text = CommonSearch.performanceText[i];
                    performanceLabel.Add(text);
                    chooserBgView.Add(text);
                }
            }
            else
            {
                SearchLogger.Log("no need to show performance view");
            }

            // Cleared whether or not the labels were drawn.
            if (CommonSearch.performanceText.Count > 0)
            {
                CommonSearch.performanceText.Clear();
            }
        }


        /// <summary>
        /// Sends the opening voice NLG for the chooser now on screen and clears isNeedShowNLG so it
        /// runs once per chooser. The decision chooser sends Searchkeyword invalid for no result,
        /// else ContentChooser invalid; the list chooser sends ContentChooser valid only when
        /// searchDataList has entries.
        /// </summary>
        private void ShowNLG()
        {
            isNeedShowNLG = false;
            if (isLowConfidentChooserExited)
            {
                if (isSearchNoResult) // TVSearchAll_19, have 2 cases
                {
                    SearchLogger.Log("bixby NLG : TVSerachAll_19 : There’s no search result. Do you want to continue?");



                    JsonData dict = new JsonData
                    {
                        ["paramName"] = "Searchkeyword",
                        ["paramAttr"] = "Valid",
                        ["paramAttrValue"] = "No"
                    };

                    EventMediator.Trigger(CommonDefine.Event.PROCESS_BIXBY_NLG, dict);
                }
                else // widhour hardkey back
                {
                    SearchLogger.Log("bixby NLG : TVSerachAll_19 : In which app do you want to search?");

                    JsonData dict = new JsonData
                    {
                        ["paramName"] = "ContentChooser",
                        ["paramAttr"] = "Valid",
                        ["paramAttrValue"] = "No"
                    };
                    EventMediator.Trigger(CommonDefine.Event.PROCESS_BIXBY_NLG, dict);
                }
            }
            else
            {



                if (searchDataList.Count > 0)
                {
                    SearchLogger.Log("bixby NLG TVSearchAll_19: I think you mean on of these, right?");

                    JsonData dict = new JsonData
                    {
                        ["paramName"] = "ContentChooser",
                        ["paramAttr"] = "Valid",
                        ["paramAttrValue"] = "Yes"
                    };
                    EventMediator.Trigger(CommonDefine.Event.PROCESS_BIXBY_NLG, dict);
                }
            }

        }

        /// <summary>
        /// Chooses between button labels and the model's own text for focus-change speech.
        /// </summary>
        public void FocusChangeVoiceGuide()
        {
            // Part of TVSearchAll_19  Only

            if (isLowConfidentChooserExited) // low confident chooser's special voice guide
            {
                SearchLogger.Log("begin low confident chooser voice guide");
                LowConfidentChooserVoiceGuide();
            }
            else
            {
                SearchLogger.Log("begin normal chooser voice guide");
                ChooserVoiceGuide();
            }
        }

        /// <summary>
        /// Speaks the focused button as its label followed by the word for button. Positions follow
        /// the drawn list, so with no result 0 is Web browser and 1 Cancel; an unmatched position
        /// speaks an empty string.
        /// </summary>
        private void LowConfidentChooserVoiceGuide()
        {
            SearchLogger.Log("focused index = " + focusedIndex);

            string tts = "";

            if (isSearchNoResult)
            {
                if (focusedIndex == 0)
                {
                    tts = tts + TextResources.Resources.TV_SID_WEB_BROWSER + ", " + TextResources.Resources.COM_TV_SID_BUTTON;

                }
                else if (focusedIndex == 1)
                {
                    tts = tts  + TextResources.Resources.COM_TV_SID_CANCEL + ", " + TextResources.Resources.COM_TV_SID_BUTTON;
                }
            }
            else
            {
                if (focusedIndex == 0)
                {
                    tts = tts + TextResources.Resources.TV_SID_VUI_SEARCH_ON_TV + ", " + TextResources.Resources.COM_TV_SID_BUTTON;

                }
                else if (focusedIndex == 1)
                {
                    tts = tts + TextResources.Resources.TV_SID_WEB_BROWSER + ", " + TextResources.Resources.COM_TV_SID_BUTTON;

                }
                else if (focusedIndex == 2)
                {
                    tts = tts  + TextResources.Resources.COM_TV_SID_CANCEL + ", " + TextResources.Resources.COM_TV_SID_BUTTON;
                }
            }

            SearchLogger.Log("tts = " + tts);


            FunctionProvider.Instance.VoiceGuide(tts, false);
        }

        /// <summary>
        /// ChooserCallback has already rejected -1 before this runs; the position indexes
        /// searchDataList in drawn order.
        /// </summary>
        private void ChooserVoiceGuide()
        {
            SearchLogger.Log("focused index = " + focusedIndex);

            BaseModel model = searchDataList[focusedIndex];
            string tts = model.chooserTTS.ToString(); // from plugin
            SearchLogger.Log("tts = " + tts);

            FunctionProvider.Instance.VoiceGuide(tts, false);
        }

      
        /// <summary>
        /// Handles EVENT_CHANGE_NLG_CHOOSER_TTS: speaks the first announcement with the number of
        /// choices and the focused one, then sets isFirstEnterTtsReaded so ChooserCallback starts
        /// its own focus guidance. Nothing happens while focusedIndex is -1, its value before any
        /// focus callback.
        /// </summary>
        private void FirstEnterVoiceGuide(object o)
        {
           
            SearchLogger.Log("focused index = " + focusedIndex);

            if (focusedIndex == -1)
            {
                SearchLogger.Log("focusedIndex error, return");
                return;
            }

            string tts = "";
            BaseModel model = null;

            if (isLowConfidentChooserExited)
            {

                if (!isFirstEnterTtsReaded)
                {
                    if (isSearchNoResult)
                    {
                        // The decision chooser count is fixed: 2 buttons when the search button is
                        // left out.
                        JsonData jsonData = new JsonData
                        {
                            ["0"] = "2"
                        };
                        tts = tts + FunctionProvider.Instance.TransferMultiLanguage(TextResources.Resources.COM_SID_POPUP_WIDGET_SHOW_GUIDE, jsonData) + ", ";

                        if (focusedIndex == 0)
                        {
                            tts = tts + TextResources.Resources.TV_SID_WEB_BROWSER;
                        }
                        else if (focusedIndex == 1)
                        {
                            tts = tts + TextResources.Resources.COM_TV_SID_CANCEL;
                        }
                    }
                    else
                    {
                        // 3 buttons when the search button is present.
                        JsonData jsonData = new JsonData
                        {
                            ["0"] = "3"
                        };
                        tts = tts + FunctionProvider.Instance.TransferMultiLanguage(TextResources.Resources.COM_SID_POPUP_WIDGET_SHOW_GUIDE, jsonData) + ", ";

                        if (focusedIndex == 0)
                        {
                            tts = tts + TextResources.Resources.TV_SID_VUI_SEARCH_ON_TV;

                        }
                        else if (focusedIndex == 1)
                        {
                            tts = tts + TextResources.Resources.TV_SID_WEB_BROWSER;
                        }
                        else if (focusedIndex == 2)
                        {
                            tts = tts + TextResources.Resources.COM_TV_SID_CANCEL;
                        }
                    }
                }

                // Once the first announcement is done, a later event speaks an empty string and
                // sets the flag again.
                FunctionProvider.Instance.VoiceGuide(tts, false);
                isFirstEnterTtsReaded = true;
            }
            else
            {
                if (!isFirstEnterTtsReaded)
                {
                    // Example: three results with the first focused gives the results label, the
                    // guide text filled with 3, then the first model's chooserTTS; a single result
                    // uses the one-item string instead.
                    tts = tts + TextResources.Resources.COM_SEARCH_RESULTS + ", ";
                    if (searchDataList.Count > 0)
                    {
                        if (searchDataList.Count == 1)
                        {
                            tts = tts + TextResources.Resources.COM_SID_1_ITEM + ", ";
                        }
                        else
                        {
                            JsonData jsonData = new JsonData
                            {
                                ["0"] = searchDataList.Count.ToString()
                            };
                            tts = tts + FunctionProvider.Instance.TransferMultiLanguage(TextResources.Resources.COM_SID_POPUP_WIDGET_SHOW_GUIDE, jsonData) + ", ";
                        }

                        model = searchDataList[focusedIndex];
                        if (model == null)
                        {
                            SearchLogger.Log("model == null,  return !!!");
                            return;
                        }

                        tts = tts + model.chooserTTS.ToString(); // from plugin


                        // App results get an extra sentence after their own TTS.
                        if (model.type == "app")
                        {
                            tts = tts + ", " + TextResources.Resources.COM_TV_SID_VOICE_GUIDE_NOT_AVAIIL_ALL_APPS;
                        }
                   

                        SearchLogger.Log("tts = " + tts);

                        FunctionProvider.Instance.VoiceGuide(tts, false);
                        // With an empty searchDataList nothing is spoken and the flag stays false,
                        // so a later event can still make the first announcement.
                        isFirstEnterTtsReaded = true;
                    }
                }
            }
        }
    }

}
