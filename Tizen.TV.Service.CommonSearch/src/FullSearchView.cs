/*
 * Builds and drives the full-search results screen: a background view holding a top-results list
 * followed by one horizontal list per search category, stacked vertically and each bound to a data
 * list of the view model. RenderView subscribes the handlers on EventMediator and creates the
 * lists. Later events show the top results, reveal the category lists through a short timer,
 * append further pages, show a loading spinner or a no-result message, and clear everything. Key
 * handling moves focus between lists in focusableListIndex order or back to the entry view, and
 * drives voice-guide speech and KPI logging. DestoryView unsubscribes the same handlers and
 * disposes the views and timers.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using Tizen.TV.System;

using LitJson;
using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;

using SearchTextResources.TextResources;



namespace Tizen.TV.Service.CommonSearch
{
    class FullSearchView
    {
        /// <summary>
        /// Set once the first-entry speech for a voice-assistant search has been spoken.
        /// NLGVoiceGuide stays silent until it is true, and ClearSearchResultView resets it for
        /// every new search. Being public and static, it is a single value shared by all instances.
        /// </summary>
        public static bool isFirstEnterTTsReaded;

        private MainView mainView;
        private FullSearchViewModel fullSearchViewModel;
        private DelegateCommand clickedCmd;
        private BaseModel currentModel;

        private View parentView;
        /// <summary>
        /// Container for every result list and for the no-result text. Changing its PositionY,
        /// directly or through ResultListsUpDownAnimation, scrolls all lists vertically at once.
        /// </summary>
        private View resultsBg;
        private SAFTextLabel noResultText;
        /// <summary>
        /// Vertical scroll bar. UpdateScrollBar creates it lazily, and only when more than two
        /// lists are focusable. It is added to parentView rather than resultsBg, so it stays in
        /// place while the lists scroll.
        /// </summary>
        private ScrollBar scV;
        private Loading bestMatchLoading;
        /// <summary>
        /// One-shot 60-second timeout, started together with the loading spinner. If no results
        /// have arrived when it fires, the no-result view is shown.
        /// </summary>
        private Timer bestMatchLoadingTimer;
        /// <summary>
        /// One-shot 100 ms delay between the first focus on the top-results list and the reveal of
        /// the category lists.
        /// </summary>
        private Timer showEachDomainTimer;

        /// <summary>
        /// Position 0 holds the top-results list and position i+1 holds the list for domainList[i].
        /// Each list's Name holds its list type, which is the domain index for category lists, so a
        /// category list's Name and its position differ by one.
        /// </summary>
        private List<SAFLinearView> resultsList = new List<SAFLinearView>(); //added for full search lists
        /// <summary>
        /// Category titles in creation order. Each title is also a child of its list. The indexes
        /// here match resultsList positions only when the top-results list received a title.
        /// </summary>
        private List<SAFTextLabel> titleList = new List<SAFTextLabel>(); //added for full search lists order list
        /// <summary>
        /// resultsList positions of the lists that can take focus, in on-screen order from the top.
        /// A position in this list is the focus order used by key handling; for example, [0,1,3]
        /// results when the list for domain 1 was empty.
        /// </summary>
        private List<int> focusableListIndex = new List<int>();
        /// <summary>
        /// Result counts for the KPI logs, one per ID in kpiResid, with top results first.
        /// GetResCountStr joins them with '|'.
        /// </summary>
        private List<int> kpiResCount = new List<int>();

        /// <summary>
        /// resultsList position of the list that holds focus, or last held it. 0 is the top-results
        /// list.
        /// </summary>
        private int curListIndex = 0;

        /// <summary>
        /// Index of the last item that gained focus in the current list, or -1 before any has. It
        /// drives paging, the PIN refresh, voice-control moves and the select KPI.
        /// </summary>
        private int itemToIndex;
        /// <summary>
        /// Local time string recorded when results are presented. SendPageOutKPI measures time
        /// spent from it and sends nothing while it is empty.
        /// </summary>
        private string kpiEnterTime;
        /// <summary>
        /// Category IDs of the presented lists joined with '|', starting with 'TR' for top results,
        /// for example 'TR|CH|YT'.
        /// </summary>
        private string kpiResid;

        /// <summary>
        /// True until the first item speech of a search. That first speech adds the search summary
        /// in front of the item text.
        /// </summary>
        private bool isFirstFocusInResultList;
        /// <summary>
        /// Set just before focus moves to another list, so the next item speech begins with that
        /// list's title. It is cleared once that speech is sent.
        /// </summary>
        private bool isFocusedListChanged;
        /// <summary>
        /// Guards the one-time reveal of the category lists per search. Clearing resets it so the
        /// next search can reveal them again.
        /// </summary>
        private bool isEachDomainShown;
        private bool isReversedOSD;
        /// <summary>
        /// Set once top results are on screen. SetFocus and ShowDomainLists refuse to proceed
        /// without it.
        /// </summary>
        private bool isBestMatchShown;

        public bool isSearchListFocused = false;

        private bool isNoResult = false;

        /// <summary>
        /// Only builds state; no view exists until RenderView. itemToIndex starts at -1, meaning no
        /// item has focus yet. The OSD direction is read once here and refreshed later by
        /// ReversedOSDCB.
        /// </summary>
        public FullSearchView(View parent, MainView mainview)
        {
            fullSearchViewModel = new FullSearchViewModel();
            parentView = parent;
            mainView = mainview; //parentview 로만 받을대는 mainview 의 element 들을 사용할수 없어 mainview 를 받아 사용
            itemToIndex = -1;
            isFirstFocusInResultList = true;
            isFocusedListChanged = false;
            isEachDomainShown = false;
            isBestMatchShown = false;

            clickedCmd = new DelegateCommand(ExeClickedCmd);
            isReversedOSD = FunctionProvider.Instance.IsOSDReversed();
        }

        /// <summary>
        /// Must run before the view is used. It subscribes the event handlers that DestoryView
        /// later removes one for one. The background is created before the lists because CreateList
        /// adds each list to resultsBg.
        /// </summary>
        public void RenderView()
        {
            EventMediator.On(CommonDefine.Event.SHOW_BEST_MATCH_RESULTS, ShowBestMatchResults);
            EventMediator.On(CommonDefine.Event.EVENT_CLEAR_RESULT, ClearSearchResult);
            EventMediator.On(CommonDefine.Event.EVENT_CLEAR_FULLSEARCH_VIEW, ClearSearchResultView);
            EventMediator.On(CommonDefine.Event.EVENT_SHOW_LOADING, ShowBestMatchLoading);
            EventMediator.On(CommonDefine.Event.EVENT_HIDE_LOADING, HideBestMatchLoading);
            EventMediator.On(CommonDefine.Event.SHOW_NO_RESULTS, ShowNoResult);
            EventMediator.On(CommonDefine.Event.SHOW_SERVER_ERROR_POPUP, ShowErrorPopup);
            EventMediator.On(CommonDefine.Event.PINS_CORRECT, PipCorrect);
            EventMediator.On(CommonDefine.Event.UPDATE_DOMAIN_LISTS, UpdateDomainLists);
            EventMediator.On(CommonDefine.Event.EVENT_OSD_REVERSE, ReversedOSDCB);
            EventMediator.On(CommonDefine.Event.EVENT_CHANGE_HIGH_CONTRAST, ChangeHighConstract);
            EventMediator.On(CommonDefine.Event.EVENT_CHANGE_LANGUAGE, LangChange);
            EventMediator.On(CommonDefine.Event.EVENT_CHANGE_NLG_FULLSEARCHVIEW_TTS, NLGFirstEnterVoiceGuide);
            CreateBGView();
            CreateAllLists();
        }

        /// <summary>
        /// ShowView and HideView only toggle the background container. Before RenderView or after
        /// DestoryView, resultsBg is null and both calls do nothing.
        /// </summary>
        public void ShowView()
        {
            SearchLogger.Log("----- ShowView");

            if (resultsBg != null)
            {
                SearchLogger.Log("----- resultsBg.Show()");
                resultsBg.Show();
            }
        }

        public void HideView()
        {
            SearchLogger.Log("----- HideView");

            if (resultsBg != null)
            {
                SearchLogger.Log("----- resultsBg.Hide()");
                resultsBg.Hide();
            }
        }

        /// <summary>
        /// Tears down in an order that keeps parents alive while their children are removed.
        /// Handlers go first so that no event reaches half-freed views. Next come the timers, then
        /// the scroll bar and spinner on parentView, then the no-result text and the lists, which
        /// are children of resultsBg, and resultsBg last. List and title entries are nulled in
        /// place, so both lists keep their length.
        /// </summary>
        public void DestoryView()
        {
            SearchLogger.Log("-----DestoryView start");

            EventMediator.Remove(CommonDefine.Event.SHOW_BEST_MATCH_RESULTS, ShowBestMatchResults);
            EventMediator.Remove(CommonDefine.Event.EVENT_CLEAR_RESULT, ClearSearchResult);
            EventMediator.Remove(CommonDefine.Event.EVENT_CLEAR_FULLSEARCH_VIEW, ClearSearchResultView);
            EventMediator.Remove(CommonDefine.Event.EVENT_SHOW_LOADING, ShowBestMatchLoading);
            EventMediator.Remove(CommonDefine.Event.EVENT_HIDE_LOADING, HideBestMatchLoading);
            EventMediator.Remove(CommonDefine.Event.SHOW_NO_RESULTS, ShowNoResult);
            EventMediator.Remove(CommonDefine.Event.SHOW_SERVER_ERROR_POPUP, ShowErrorPopup);
            EventMediator.Remove(CommonDefine.Event.PINS_CORRECT, PipCorrect);
            EventMediator.Remove(CommonDefine.Event.UPDATE_DOMAIN_LISTS, UpdateDomainLists);
            EventMediator.Remove(CommonDefine.Event.EVENT_OSD_REVERSE, ReversedOSDCB);
            EventMediator.Remove(CommonDefine.Event.EVENT_CHANGE_HIGH_CONTRAST, ChangeHighConstract);
            EventMediator.Remove(CommonDefine.Event.EVENT_CHANGE_LANGUAGE, LangChange);
            EventMediator.Remove(CommonDefine.Event.EVENT_CHANGE_NLG_FULLSEARCHVIEW_TTS, NLGFirstEnterVoiceGuide);

            if (bestMatchLoadingTimer != null)
            {
                bestMatchLoadingTimer.Stop();
                bestMatchLoadingTimer.Tick -= BestMatchLoadingTimer_Tick;
                bestMatchLoadingTimer.Dispose();
                bestMatchLoadingTimer = null;
            }

            if (showEachDomainTimer != null)
            {
                showEachDomainTimer.Stop();
                showEachDomainTimer.Tick -= ShowEachDomainTimer_Tick;
                showEachDomainTimer.Dispose();
                showEachDomainTimer = null;
            }

            if (scV != null)
            {
                parentView.Remove(scV);
                scV.Dispose();
                scV = null;
            }

            if (noResultText != null)
            {
                resultsBg.Remove(noResultText);
                noResultText.Dispose();
                noResultText = null;
            }

            if (bestMatchLoading != null)
            {
                bestMatchLoading.Stop();
                parentView.Remove(bestMatchLoading);
                bestMatchLoading.Dispose();
                bestMatchLoading = null;
            }

            curListIndex = 0;

            focusableListIndex.Clear();
            int count = resultsList.Count;
            // Walks from the last list to the first. The i < titleList.Count check covers the case
            // where there are fewer titles than lists, as when the top-results list has no title.
            for (int i = count - 1; i >= 0; i--)
            {
                if (i < titleList.Count && titleList[i] != null)
                {
                    titleList[i].Unparent();
                    titleList[i].Dispose();
                    titleList[i] = null;
                }

                if (resultsList[i] != null)
                {
                    // Detaches the list from the view model's data list before it is removed from
                    // resultsBg and disposed.
                    resultsList[i].UnBindProperty(SAFLinearView.BindPropertyType.DATA_LIST);
                    resultsBg.Remove(resultsList[i]);
                    resultsList[i].Dispose();
                    resultsList[i] = null;
                }
            }

            if (resultsBg != null)
            {
                parentView.Remove(resultsBg);
                resultsBg.Dispose();
                resultsBg = null;
            }

            SearchLogger.Log("-----DestoryView end");
        }

        /// <summary>
        /// Moves focus from the entry view into the results, or back to the entry view when no top
        /// results are on screen. On the first call of a search, unless the caller is the store
        /// app, it also starts the 100 ms timer that reveals the category lists. Exceptions here
        /// are logged and swallowed.
        /// </summary>
        public void SetFocus()
        {
            SearchLogger.Log("-----");

            if (resultsList[curListIndex] != null && isBestMatchShown)
            {
                try
                {
                    SearchLogger.Log("SetFocus to full search view -------");
                    SAFFocusMgr.GetInstance().SetFocus(resultsList[curListIndex]);

                    // Only a category list needs its rows repositioned. The top-results list stays
                    // at the resting offset set by clearing.
                    if (curListIndex != 0)
                    {
                        UpdateListPositionY();
                    }

                    UpdateListTitlePos(true);

                    SearchLogger.Log("isEachDomainShown : " + isEachDomainShown);
                    SearchLogger.Log("FullSearchCollection.Instance.domainList.Count : " + FullSearchCollection.Instance.domainList.Count);
                    if (CommonSearch.callerID != TVStatusGetter.Instance.GetStoreAppName() && !isEachDomainShown && FullSearchCollection.Instance.domainList.Count > 0)
                    {
                        isEachDomainShown = true;
                        if (showEachDomainTimer == null)
                        {
                            showEachDomainTimer = new Timer(100);
                            showEachDomainTimer.Tick += ShowEachDomainTimer_Tick;
                        }
                        showEachDomainTimer.Stop();
                        showEachDomainTimer.Start();
                    }

                    // The PG002 page KPI is sent here for the store caller. It is also sent when
                    // kpiResid is longer than two characters, meaning ShowDomainLists has already
                    // appended category IDs after 'TR'.
                    if (CommonSearch.callerID == TVStatusGetter.Instance.GetStoreAppName() || (isEachDomainShown && !string.IsNullOrEmpty(kpiResid) && kpiResid.Length > 2))
                    {
                        kpiEnterTime = TimeMgr.GetCurLocalTimeStr("%Y-%m-%dT%H:%M:%SZ");
                        KpiLogger.Instance.SendKpiPG002(mainView.entryViewInstance.GetInputText(), kpiResid, GetResCountStr());
                    }
                }
                catch (Exception e)
                {
                    SearchLogger.Log("-----error[" + e.Message + "]");
                    global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                }

            }
            else
            {
                SearchLogger.Log("-----error resultsList[curListIndex] == null || best match did not shown");
                mainView.entryViewInstance.SetFocus();
            }
                
        }
       
        /// <summary>
        /// Creates the container once. Its width follows the window, and its height and Y come from
        /// the result-area constants; ClearSearchResultView later returns it to that same Y.
        /// </summary>
        private void CreateBGView()
        {
            if (resultsBg == null)
            {
                resultsBg = new View
                {
                    Size2D = new Size2D(Window.Instance.Size.Width, CommonDefine.RESULT_LIST_AREA_H),
                    Position = new Position(0, CommonDefine.RESULT_LIST_AREA_Y, 0)
                };

                parentView.Add(resultsBg);
            }
        }

        /// <summary>
        /// Creates the top-results list at position 0, then eight category lists at positions 1 to
        /// 8, each with a title. The Count check skips any position that already exists. The
        /// top-results title is added only when the caller is not the store app; without it,
        /// titleList starts with the first category title.
        /// </summary>
        private void CreateAllLists() // added for full search
        {
            SearchLogger.Log("create all lists start");
            CreateList(CommonDefine.ListIndex.TOP_BEST_MATCH_LIST); //best match

            if (CommonSearch.callerID != TVStatusGetter.Instance.GetStoreAppName())
            {
                AddGroupTitle(resultsList[0]); //best match
                titleList[0].Text = TextResources.Resources.TV_SID_SEARCH_TOP_RESULTS;
                SetCategoryTitleHorizontalAlignment(titleList[0]);
            }

            for (int i = 0; i < 8; i++)
            {
                if (resultsList.Count <= i + 1)
                {
                    CreateList(i);
                    AddGroupTitle(resultsList[i + 1]);
                }
            }

            SearchLogger.Log("create all lists end");
        }

        /// <summary>
        /// Created once on first use. It is centred on parentView and raised 360 px above the
        /// centre, then reused by every later loading phase.
        /// </summary>
        private void CreateBestMatchLoading()
        {
            if (bestMatchLoading == null)
            {
                bestMatchLoading = new Loading("C_Loading_WhiteLarge")
                {
                    ParentOrigin = ParentOrigin.Center,
                    Size2D = new Size2D(100, 100),
                    Position = new Position(0, -360, 0)
                };
                parentView.Add(bestMatchLoading);
            }
        }

        /// <summary>
        /// Created lazily on the first no-result. Its text comes from the view model's NoResultText
        /// property through the binding. Colours are set through ChangeHighConstract before the
        /// label is added. The label sits 126 px down and is half of the remaining result-area
        /// height tall.
        /// </summary>
        private void CreateNoResultText()
        {
            if (noResultText == null)
            {
                noResultText = new SAFTextLabel
                {
                    ParentOrigin = ParentOrigin.TopLeft,
                    Size2D = new Size2D(1108, (CommonDefine.RESULT_LIST_AREA_H - 126) / 2),
                    Position = new Position(406, 126, 0),
                    PointSize = 30f,
                    FontFamily = "QuavilorOneUI_400",
                    MultiLine = true,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                };

                ChangeHighConstract(TVStatusGetter.Instance.GetHighContrast());

                resultsBg.Add(noResultText);

                noResultText.BindProperty(SAFTextLabel.BindPropertyType.TEXT, fullSearchViewModel, "NoResultText");
            }
        }

        /// <summary>
        /// Builds one horizontal list: a DataBridge with no initial data, a horizontal scroll bar,
        /// the shared click command, and a binding of its items to the view-model property chosen
        /// by GetDataList. Name stores listType as text; OnLinearEvent, ExeClickedCmd, PipCorrect
        /// and the Down key parse it back to find the domain collection.
        /// </summary>
        private void CreateList(int listType) // added for full search
        {
            SearchLogger.I("----- start");

            LinearBridge mainbridge = new DataBridge(null);

            LinearView.Attributes attrs = new LinearView.Attributes
            {
                ListLeftPadding = CommonDefine.RESULT_LIST_PADDING,
                ListRightPadding = CommonDefine.RESULT_LIST_PADDING,
                ItemSpacing = CommonDefine.RESULT_LIST_ITEM_SPACE,
                GroupSpacing = 0,
                ItemTopPad = 77,
                PreloadBackItemSize = 3,
                PreloadFrontItemSize = 3,
                FocusOffset = 10

            };

            SAFLinearView resultsListView = new SAFLinearView(attrs)
            {
                Size2D = new Size2D(CommonDefine.RESULT_LIST_AREA_W, CommonDefine.RESULT_LIST_AREA_H + 10),
                Position = new Position(0, 0, 0),
                Name = listType.ToString(),
                StateBounceBackEnable = true,
                Focusable = true
            };
            resultsListView.SetBridge(mainbridge);
            // Clipping is disabled so items are not cut at the list's bounds.
            resultsListView.ClippingMode = ClippingModeType.Disabled;

            resultsBg.Add(resultsListView);

            ScrollBar scrollBar = new ScrollBar("C_ScrollBar_WhiteH")
            {
                Size2D = new Size2D(CommonDefine.RESULT_LIST_SCROLL_BAR_W, CommonDefine.RESULT_LIST_SCROLL_BAR_H),
                Position = new Position(CommonDefine.RESULT_LIST_SCROLL_BAR_X, CommonDefine.RESULT_LIST_SCROLL_BAR_Y, 0),
                ThumbSize = new Tizen.NUI.Size(100.0f, 3.0f, 0.0f)
            };
            resultsListView.AttachScrollBar(scrollBar);

            resultsListView.BindCommand(clickedCmd);

            resultsListView.BindProperty(SAFLinearView.BindPropertyType.DATA_LIST, fullSearchViewModel, GetDataList(listType));
            resultsListView.KeyEvent += KeyEventHandler;
            resultsListView.LinearViewEvent += OnLinearEvent;
            resultsListView.FocusGained += OnFocusGain;
            resultsListView.FocusLost += OnFocusLost;

            // Starts invisible so ListOpacityAnimation can fade it in when it is shown.
            resultsListView.Opacity = 0;

            resultsList.Add(resultsListView);
            SearchLogger.I("----- end");
        }

        /// <summary>
        /// Maps a list type to a view-model property name. Values 0 to 7 give the eight per-domain
        /// data lists; any other value, including the top-results type, gives BestMatchDataList.
        /// </summary>
        private string GetDataList(int listName)
        {
            switch (listName)
            {
                case 0: return "FirstDataList";
                case 1: return "SecondDataList";
                case 2: return "ThirdDataList";
                case 3: return "ForthDataList";
                case 4: return "FifthDataList";
                case 5: return "SixthDataList";
                case 6: return "SeventhDataList";
                case 7: return "EighthDataList";
                default: return "BestMatchDataList";
            }
        }

        /// <summary>
        /// Adds the title as a child of the list, so the title moves and hides together with its
        /// list. It is also appended to titleList. Title colours follow the current high-contrast
        /// setting, using the same rule as ChangeHighConstract. A null list is only logged.
        /// </summary>
        private void AddGroupTitle(SAFLinearView list) // added for full search lists
        {
            if (list == null)
            {
                SearchLogger.Log("-----list == null");
                return;
            }

            SAFTextLabel title = new SAFTextLabel
            {
                ParentOrigin = ParentOrigin.TopLeft,
                Position = new Position(CommonDefine.RESULT_LIST_PADDING, CommonDefine.RESULT_LIST_AREA_Y, 0),
                Size2D = new Size2D(Window.Instance.Size.Width - CommonDefine.RESULT_LIST_PADDING * 2, 44),
                PointSize = 30f,
                FontFamily = "QuavilorOneUI_600",
                VerticalAlignment = VerticalAlignment.Center,
            };

            if (TVStatusGetter.Instance.GetHighContrast() == 1)
            {
                title.TextColor = Color.White;
                title.SetOutLine(SAFUtility.Hex2Color(0x223036, 0.4f), -1);
            }
            else
            {
                title.TextColor = Tizen.NUI.Color.Black;
                title.OutLineDisable();
            }

            list.Add(title);
            titleList.Add(title);
        }

        /// <summary>
        /// Clears the flag that tells other code whether any result list holds focus.
        /// </summary>
        private void OnFocusLost(object sender, EventArgs e)
        {
            isSearchListFocused = false;
            SearchLogger.Log("----- " + (sender as View)?.Name + " list lost focus");
        }

        /// <summary>
        /// When the list named '10' gains focus, the category reveal is scheduled. This is the same
        /// one-time step SetFocus performs, so reaching that list in other ways still reveals the
        /// categories.
        /// </summary>
        private void OnFocusGain(object sender, EventArgs e)
        {
            isSearchListFocused = true;
            string tmpName = (sender as View)?.Name;
            SearchLogger.Log("----- [" + tmpName + "] list focus in");

            if (tmpName == 10.ToString()) // bestmatch on focus
            {
                SearchLogger.Log("isEachDomainShown : " + isEachDomainShown);
                SearchLogger.Log("FullSearchCollection.Instance.domainList.Count : " + FullSearchCollection.Instance.domainList.Count);
                if (CommonSearch.callerID != TVStatusGetter.Instance.GetStoreAppName() && !isEachDomainShown && FullSearchCollection.Instance.domainList.Count > 0)
                {
                    isEachDomainShown = true;
                    if (showEachDomainTimer == null)
                    {
                        showEachDomainTimer = new Timer(100);
                        showEachDomainTimer.Tick += ShowEachDomainTimer_Tick;
                    }
                    showEachDomainTimer.Stop();
                    showEachDomainTimer.Start();
                }

            }
        }

        /// <summary>
        /// o is expected to be the error message string. It fills the '0' placeholder of the
        /// localized server-error text through TransferMultiLanguage. A non-string o leaves that
        /// slot null. The popup has a single OK button.
        /// </summary>
        private void ShowErrorPopup(object o)
        {
            SearchLogger.Log("-----");

            string errMsg = o as string;

            JsonData popupContent = new JsonData();
            popupContent["msgType"] = "server_return_error";
            popupContent["msgTitle"] = TextResources.Resources.COM_SID_ERROR_KR_ERROR;
            JsonData tmp = new JsonData
            {
                ["0"] = ""
            };
            tmp["0"] = errMsg;
            popupContent["msgContent"] = FunctionProvider.Instance.TransferMultiLanguage(TextResources.Resources.TV_SID_IOTTHINGS_MIX_UNABLE_CONNECT_QUAVILOR_SERVER_CHECK, tmp);
            popupContent["msgBtn1"] = TextResources.Resources.COM_SID_OK;
            popupContent["msgBtn2"] = "";

            PopupManager.Instance.CreatePopup(popupContent);
        }

        /// <summary>
        /// Among the list events, only ItemFocusInStart does any work. It records the focused item,
        /// speaks it, and requests another page for a category list when the item reaches the
        /// paging point.
        /// </summary>
        private void OnLinearEvent(object sender, LinearView.ListEventArgs e)
        {
            switch (e.EventType)
            {
                case LinearView.ListEventType.ItemPreloaded:
                    break;

                case LinearView.ListEventType.ItemRealized:
                    break;

                case LinearView.ListEventType.ItemRangeCountReached:
                    break;

                case LinearView.ListEventType.ItemFocusInStart:
                    SearchLogger.Log("-----ItemFocusInStart GroupIndex[" + e.param[0] + "], ItemIndex[" + e.param[1] + "]");

                    // e.param[1] is the item index within group e.param[0]. It is kept in
                    // itemToIndex for later clicks, the PIN refresh and voice moves.
                    itemToIndex = e.param[1];

                    string tmp = (sender as View)?.Name.ToString();
                    // The sender's Name is its list type. For category lists this is the domain
                    // index used both for the collection lookup and for domainList.
                    int listIndex = int.Parse(tmp);

                    DataCollectionBase currCollection = FullSearchCollection.Instance.GetCollectionInstance(listIndex);
                    if (currCollection == null)
                    {
                        SearchLogger.Log("no data for this domain");
                        break;
                    }

                    BaseModel itemModel = currCollection.GetDataList()[itemToIndex] as BaseModel;
                    currentModel = itemModel;
                    SendVoiceGuide(itemModel);

                    // Paging applies only to category lists. A new page is requested when the
                    // domain has more pages and the focused index equals curIndexForReq, which
                    // UpdateDomainLists sets to the item count before its last append. For
                    // channel, epg and umd_channel that match is enough; other domains also need
                    // focus exactly 20 items from the end, for example 40 items with focus on
                    // index 20.
                    if (listIndex != CommonDefine.ListIndex.TOP_BEST_MATCH_LIST)
                    {
                        string category = FullSearchCollection.Instance.domainList[listIndex];
                        int strCount = resultsList[curListIndex].GetItemCount(0);
                        if (!FullSearchCollection.Instance.domainReqInfos[category].isLastPage)
                        {
                            if ((category == "channel" || category == "epg" || category == "umd_channel") || ((category != "channel" && category != "epg") && (strCount - itemToIndex == 20)))
                            {
                                if ((FullSearchCollection.Instance.domainReqInfos[category].isLastPage == false && FullSearchCollection.Instance.domainReqInfos[category].curIndexForReq == itemToIndex))
                                {
                                    SearchLogger.Log("-----RequestEachDomainResults : ");
                                    string tmpStr = "";
                                    // YouTube pages by a token carried on the focused item. Every
                                    // other domain pages by incrementing curPageForReq, so '3'
                                    // becomes '4'.
                                    if (category == "youtube")
                                    {
                                        tmpStr = (itemModel as VideoModel)?.nextPageToken;
                                    }
                                    else
                                    {
                                        tmpStr = (int.Parse(FullSearchCollection.Instance.domainReqInfos[category].curPageForReq) + 1).ToString(); //pooQ 0부터 시작
                                    }
                                    FullSearchCollection.Instance.RequestEachDomainResults(category, tmpStr);
                                }
                            }
                        }
                    }

                    break;

                case LinearView.ListEventType.ItemFocusOut:
                    SearchLogger.Log("-----ListFocusOut");
                    break;

            }
        }

        /// <summary>
        /// Speaks only for items with non-empty ttsText. Voice-assistant entries with path rule
        /// TVSearchAll_1 or TVSearchAll_22, or without chooser search support, use the NLG path;
        /// everything else uses the normal path.
        /// </summary>
        private void SendVoiceGuide(BaseModel model)
        {
            SearchLogger.Log("-----");

            if (model != null && model.ttsText != null && model.ttsText.Length > 0)
            {
                SearchLogger.Log("MainView.mainViewData.enterPoint = " + MainView.mainViewData.enterPoint);
                SearchLogger.Log("PathRuleCallback.pathruleID = " + PathRuleCallback.pathruleID);
                if (MainView.mainViewData.enterPoint == "bixby_search" && (PathRuleCallback.pathruleID == "TVSearchAll_1" || PathRuleCallback.pathruleID == "TVSearchAll_22" || ChooserView.isNotSupportChooserSearch))
                {
                    NLGVoiceGuide();
                }
                else
                {
                    NormalVoiceGuide();
                }
            }
        }

        /// <summary>
        /// Chooses one of three speeches. The first focus of a search gets the search summary,
        /// keyword and top-results title before the item. The first item after a list change gets
        /// that list's title and the category label. Any other focus gets the item text alone.
        /// </summary>
        private void NormalVoiceGuide()
        {
            SearchLogger.Log("-----curListIndex : " + curListIndex);
            if (!isFirstFocusInResultList)
            {
                if (!isFocusedListChanged)
                {
                    FunctionProvider.Instance.VoiceGuide(currentModel.ttsText.ToString(), false);
                }
                else
                {
                    StringBuilder ttsStr = new StringBuilder();
                    ttsStr.Clear();
                    SearchLogger.Log("-----curListIndex : " + curListIndex);
                    // The title is prefixed only if one exists at curListIndex. The same item is
                    // then spoken with its list context, and the list-change flag is cleared so
                    // later items in this list are spoken plainly.
                    if (titleList.Count > 0 && titleList[curListIndex] != null)
                    {
                        ttsStr.Append(titleList[curListIndex].Text.ToString());
                        ttsStr.Append(", ");
                        ttsStr.Append(TextResources.Resources.COM_SID_CATEGORY);
                        ttsStr.Append(", ");
                    }
                    ttsStr.Append(currentModel.ttsText.ToString());
                    FunctionProvider.Instance.VoiceGuide(ttsStr.ToString(), false);
                    isFocusedListChanged = false;
                }
            }
            else
            {
                StringBuilder ttsStr = new StringBuilder();
                ttsStr.Clear();
                ttsStr.Append(TextResources.Resources.COM_SEARCH_RESULTS);
                ttsStr.Append(", ");
                ttsStr.Append(TextResources.Resources.COM_TV_SEARCH_KEYWORD);
                ttsStr.Append(", ");
                ttsStr.Append(FullSearchCollection.Instance.inputKeyword);
                ttsStr.Append(", ");
                ttsStr.Append(TextResources.Resources.COM_TV_SID_VOICE_GUIDE_NOT_AVAIIL_ALL_APPS);
                ttsStr.Append(" ");
                if (titleList.Count > 0 && titleList[curListIndex] != null)
                {
                    ttsStr.Append(TextResources.Resources.TV_SID_SEARCH_TOP_RESULTS);
                    ttsStr.Append(", ");
                    ttsStr.Append(TextResources.Resources.COM_SID_CATEGORY);
                    ttsStr.Append(", ");
                }
                ttsStr.Append(currentModel.ttsText.ToString());
                FunctionProvider.Instance.VoiceGuide(ttsStr.ToString(), false);
                // Marks the summary as spoken, so focus changes in the same search skip it.
                isFirstFocusInResultList = false;
            }
        }

        /// <summary>
        /// Stays silent while the assistant's own speech is still running, that is while
        /// isNLGTtsStop is false. It also stays silent until NLGFirstEnterVoiceGuide has spoken the
        /// first-entry summary, so item speech does not cut in on it.
        /// </summary>
        private void NLGVoiceGuide()
        {
            SearchLogger.Log("-----curListIndex : " + curListIndex);
            if (!TVStatusGetter.Instance.isNLGTtsStop)
            {
                SearchLogger.Log("NLG tts not stop, can not send tts, return");
                return;
            }

            if (!isFirstEnterTTsReaded)
            {
                SearchLogger.Log("first enter voice guide not read yet, return");
                return;
            }

            if (!isFocusedListChanged)
            {
                FunctionProvider.Instance.VoiceGuide(currentModel.ttsText.ToString(), false);
            }
            else
            {
                StringBuilder ttsStr = new StringBuilder();
                ttsStr.Clear();
                if (titleList.Count > 0 && titleList[curListIndex] != null)
                {
                    ttsStr.Append(titleList[curListIndex].Text.ToString());
                    ttsStr.Append(", ");
                    ttsStr.Append(TextResources.Resources.COM_SID_CATEGORY);
                    ttsStr.Append(", ");
                }
                ttsStr.Append(currentModel.ttsText.ToString());
                FunctionProvider.Instance.VoiceGuide(ttsStr.ToString(), false);
                isFocusedListChanged = false;
            }
        }

        /// <summary>
        /// Handles the assistant's cue to speak the first-entry summary. With no results it reads
        /// the no-result text. Otherwise it speaks the summary with the current item once per
        /// search and sets both first-entry flags, so neither NLGVoiceGuide nor NormalVoiceGuide
        /// repeats it.
        /// </summary>
        private void NLGFirstEnterVoiceGuide(object o)
        {
            SearchLogger.Log("");

            if (isNoResult)
            {
                FunctionProvider.Instance.VoiceGuide(noResultText.Text, false);
                isFirstEnterTTsReaded = true;
            }
            else if (!isFirstEnterTTsReaded)
            {
                StringBuilder ttsStr = new StringBuilder();
                ttsStr.Clear();
                ttsStr.Append(TextResources.Resources.COM_SEARCH_RESULTS);
                ttsStr.Append(", ");
                ttsStr.Append(TextResources.Resources.COM_TV_SEARCH_KEYWORD);
                ttsStr.Append(", ");
                ttsStr.Append(FullSearchCollection.Instance.inputKeyword);
                ttsStr.Append(", ");
                ttsStr.Append(TextResources.Resources.COM_TV_SID_VOICE_GUIDE_NOT_AVAIIL_ALL_APPS);
                ttsStr.Append(" ");
                if (titleList.Count > 0 && titleList[curListIndex] != null)
                {
                    ttsStr.Append(TextResources.Resources.TV_SID_SEARCH_TOP_RESULTS);
                    ttsStr.Append(", ");
                    ttsStr.Append(TextResources.Resources.COM_SID_CATEGORY);
                    ttsStr.Append(", ");
                }
                ttsStr.Append(currentModel.ttsText.ToString());
                FunctionProvider.Instance.VoiceGuide(ttsStr.ToString(), false);
                isFirstEnterTTsReaded = true;
                isFirstFocusInResultList = false;
            }
        }

        /// <summary>
        /// Handles key-down only; key-up returns false so the key propagates. curFocusListIndex is
        /// the focus-order position of curListIndex, or 0 if that list is not in focus order. Up
        /// and Down move between lists, Back falls out of the switch to the reset at the end, Exit
        /// logs a page-out KPI and passes on, and other keys go to QuickKeyController.
        /// </summary>
        private bool KeyEventHandler(object source, View.KeyEventArgs e)
        {
            SearchLogger.Log("e.Key.State : " + e.Key.State);
            SearchLogger.Log("e.Key.KeyPressedName : " + e.Key.KeyPressedName);

            if (e.Key.State == Key.StateType.Down)
            {
                int curFocusListIndex = focusableListIndex.IndexOf(curListIndex); // real index
                SearchLogger.I("----- curListIndex : " + curListIndex + ", curFocusListIndex : " + curFocusListIndex);
                if (curFocusListIndex == -1) // added for full search
                {
                    curFocusListIndex = 0;
                }

                switch (e.Key.KeyPressedName)
                {
                    case "XF86Back":
                        break;

                    // At the last focusable list, or when the next list's collection is empty,
                    // focus returns to the entry view. resultsBg is animated so the current list
                    // lands at the resting Y, its title is lowered and the scroll bar is reset. A
                    // null collection consumes the key without moving focus.
                    case "Down":
                        if (curFocusListIndex < focusableListIndex.Count - 1)
                        {
                            int listIndex = int.Parse(((View)resultsList[focusableListIndex[curFocusListIndex + 1]]).Name.ToString());
                            DataCollectionBase currCollection = FullSearchCollection.Instance.GetCollectionInstance(listIndex);
                            if (currCollection == null)
                            {
                                SearchLogger.Log("no data for this domain");
                                return true;
                            }

                            if (currCollection.ModelSize > 0)
                            {
                                isFocusedListChanged = true;
                                SetFocusToNthList(curFocusListIndex + 1);
                            }
                            else
                            {
                                ViewAnimation.Instance.ResultListsUpDownAnimation(resultsBg, CommonDefine.RESULT_LIST_AREA_Y - resultsList[curListIndex].PositionY);
                                UpdateListTitlePos();

                                KpiLogger.Instance.SendKpiEV009(mainView.entryViewInstance.GetInputText(), "down");

                                mainView.entryViewInstance.SetFocus();

                                if (scV != null)
                                {
                                    scV.SetCurrentValue(0, true);
                                }
                            }
                        }
                        else
                        {
                            ViewAnimation.Instance.ResultListsUpDownAnimation(resultsBg, CommonDefine.RESULT_LIST_AREA_Y - resultsList[curListIndex].PositionY);
                            UpdateListTitlePos();

                            KpiLogger.Instance.imeShowAction = KpiLogger.IMEShowAction_e.FULLSEARCH_DOWN;
                            KpiLogger.Instance.SendKpiEV009(mainView.entryViewInstance.GetInputText(), "down");

                            mainView.entryViewInstance.SetFocus();

                            if (scV != null)
                            {
                                scV.SetCurrentValue(0, true);
                            }
                        }
                        return true;

                    // Moves up one step in focus order. At the top-results list it scrolls
                    // resultsBg back to its resting Y and gives focus to the entry view.
                    case "Up":
                        if (curListIndex > 0)
                        {
                            isFocusedListChanged = true;
                            SetFocusToNthList(curFocusListIndex - 1);
                        }
                        else
                        {
                            ViewAnimation.Instance.ResultListsUpDownAnimation(resultsBg, CommonDefine.RESULT_LIST_AREA_Y);
                            UpdateListTitlePos();
                            curListIndex = 0;

                            KpiLogger.Instance.SendKpiEV009(mainView.entryViewInstance.GetInputText(), "up");

                            mainView.entryViewInstance.SetFocus();

                            if (scV != null)
                            {
                                scV.SetCurrentValue(0, true);
                            }
                        }
                        return true;

                    case "XF86Exit":
                        SendPageOutKPI("exit");
                        return false;

                    // Reads the requested action and step count from vconf. LEFT and RIGHT shift
                    // the item index within the current list, for example from item 5 with step 2
                    // to item 3 or 7. MOVE_NTH jumps to item 'step'. UP and DOWN move 'step' lists
                    // in focus order when in range. A negative item index is ignored, and false is
                    // returned.
                    case "XF86VoiceControl":
                        SAFLinearView tmpView = resultsList[curListIndex];
                        int step = 0;
                        int newIndex = -1;
                        string action = Vconf.GetString("memory/voice-app/voice_control_action");
                        Vconf.GetInt("memory/voice-app/voice_control_number", out step);

                        SearchLogger.Log("action=" + action + ", step=" + step);
                        switch (action)
                        {
                            case "MOVE_LEFT_BY_N":
                                {
                                    newIndex = itemToIndex - step;
                                    break;
                                }

                            case "MOVE_RIGHT_BY_N":
                                {
                                    newIndex = itemToIndex + step;
                                    break;
                                }

                            case "MOVE_DOWN_BY_N":
                                {
                                    if (focusableListIndex.Count > curFocusListIndex + step)
                                    {
                                        SetFocusToNthList(curFocusListIndex + step);
                                    }
                                    else
                                    {
                                        SearchLogger.Log("----- error~ curFocusListIndex + step out of range !!!");
                                    }
                                    break;
                                }

                            case "MOVE_UP_BY_N":
                                {
                                    if (curFocusListIndex - step >= 0)
                                    {
                                        SetFocusToNthList(curFocusListIndex - step);
                                    }
                                    else
                                    {
                                        SearchLogger.Log("----- error~ curFocusListIndex - step out of range !!!");
                                    }
                                    break;
                                }

                            case "MOVE_NTH":
                                {
                                    newIndex = step;
                                    break;
                                }

                            default:
                                break;
                        }

                        if (newIndex >= 0)
                        {
                            tmpView.SetFocusTo(0, newIndex, true);
                        }

                        return false;

                    default:
                        {
                            // Any other key is offered to QuickKeyController, whose answer decides
                            // whether the key counts as handled.
                            bool eventProccessed = QuickKeyController.Instance.ProcessKey(e.Key.KeyPressedName, e.Key.Time);
                            return eventProccessed; // handle by QuickKeyController
                        }
                }

                // Reached only from XF86Back. It lowers the title, sends the page-out KPI with
                // reason 'return', resets the scroll bar, empties the search text, focuses the
                // entry view, and clears both the collections and the lists.
                UpdateListTitlePos();
                KpiLogger.Instance.imeShowAction = KpiLogger.IMEShowAction_e.FULLSEARCH_RETURN;
                SendPageOutKPI("return");

                if (scV != null)
                {
                    scV.SetCurrentValue(0, true);
                }

                mainView.entryViewInstance.SetInputText("");
                mainView.entryViewInstance.SetFocus();
                ClearSearchResult(null);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Starts a fresh presentation. Old view state is cleared first, so focusableListIndex
        /// begins with the top-results list at 0. With data, that list fades in and the KPI is
        /// seeded with 'TR' and its count; with none, ShowNoResult takes over. Focus moves in only
        /// after Done was pressed and no chooser or popup is up.
        /// </summary>
        private void ShowBestMatchResults(object o)
        {
            SearchLogger.Log("-----");

            ClearSearchResultView(null);

            SearchLogger.Log("-----BestMatchCollection.Instance.ModelSize:" + FullSearchCollection.Instance.ModelSize);
            SearchLogger.Log("MainView.mainViewData.enterPoint " + MainView.mainViewData.enterPoint);
            if (FullSearchCollection.Instance.DataList.Count > 0)
            {
                isBestMatchShown = true;

                HideNoResultText();

                // The lists normally come from RenderView. The top-results list is recreated here
                // only when resultsList is empty.
                if (resultsList.Count == 0)
                {
                    CreateList(CommonDefine.ListIndex.TOP_BEST_MATCH_LIST);
                    if (CommonSearch.callerID != TVStatusGetter.Instance.GetStoreAppName())
                    {
                        AddGroupTitle(resultsList[0]); //bestmatch
                        titleList[0].Text = TextResources.Resources.TV_SID_SEARCH_TOP_RESULTS;
                        SetCategoryTitleHorizontalAlignment(titleList[0]);
                    }
                }

                // Hiding and then showing with opacity 0 restarts the fade-in from fully
                // invisible, even if the list was already visible.
                resultsList[0].Hide();
                resultsList[0].Show();
                resultsList[0].Opacity = 0;
                focusableListIndex.Add(0);

                for (int i = 0; i < focusableListIndex.Count; i++)
                {
                    SearchLogger.Log("-----focusable_List_Index[" + i + "]=" + focusableListIndex[i]);
                }

                ViewAnimation.Instance.ListOpacityAnimation(resultsList[0]);

                kpiResid = "TR";
                kpiResCount.Clear();
                kpiResCount.Add(FullSearchCollection.Instance.DataList.Count); //bestmatch res count

                if (mainView.chooserViewInstance.isChooserViewEixted || mainView.chooserViewInstance.isLowConfidentChooserExited)
                {
                    SearchLogger.Log("chooser view showed, no need set focus");
                }
                else if (PopupManager.Instance.isPopupCreated)
                {
                    SearchLogger.Log("has popup view , no need set focus");
                }
                else if (mainView.entryViewInstance.IsDoneKeyPressed)
                {
                    SearchLogger.Log("set focus to full search view");
                    SetFocus();
                }
            }
            else
            {
                SearchLogger.Log("FullSearchCollection.Instance.DataList.Count == 0");
                ShowNoResult(null);
            }
        }

        /// <summary>
        /// For each domain, makes sure a list exists at position i+1 and titles it with the name
        /// from nameList, falling back to GetCategoryName. It then places the list at row i+1, with
        /// Y = RESULT_LIST_AREA_H * (i+1), adds it to focus order and keeps it hidden.
        /// ShowDomainLists later drops the empty lists and shows the rest.
        /// </summary>
        private void ResetDomainLists()
        {
            SearchLogger.Log("-----");

            for (int i = 0; i < FullSearchCollection.Instance.domainList.Count; i++)
            {
                if (resultsList.Count <= i + 1)
                {
                    CreateList(i);
                    AddGroupTitle(resultsList[i + 1]);
                }

                string ttlStr = ""; // VC naming
                // A non-empty entry in nameList at the same index takes priority over the built-in
                // category name.
                if (FullSearchCollection.Instance.nameList != null && FullSearchCollection.Instance.nameList.Count > i && FullSearchCollection.Instance.nameList[i].Length > 0)
                {
                    ttlStr = FullSearchCollection.Instance.nameList[i];
                    SearchLogger.Log("----- categoryN : " + ttlStr);
                }

                if (ttlStr.Length == 0)
                {
                    ttlStr = GetCategoryName(FullSearchCollection.Instance.domainList[i]);
                    SearchLogger.Log("----- categoryN : " + ttlStr);
                }

                titleList[i + 1].Text = ttlStr;
                SetCategoryTitleHorizontalAlignment(titleList[i + 1]);
                resultsList[i + 1].PositionY = CommonDefine.RESULT_LIST_AREA_H * (i + 1);
                focusableListIndex.Add(i + 1);
                resultsList[i + 1].Hide();
            }

            for (int i = 0; i < focusableListIndex.Count; i++)
            {
                SearchLogger.Log("-----focusable_List_Index[" + i + "]=" + focusableListIndex[i]);
            }
        }

        /// <summary>
        /// Resets per-search state and hides every list without disposing it, so the lists and
        /// titles are reused by the next search. Collections are left untouched; ClearSearchResult
        /// clears those too. Stopping showEachDomainTimer keeps a pending reveal from showing the
        /// previous search's categories.
        /// </summary>
        private void ClearSearchResultView(object o)
        {
            SearchLogger.Log("-----");
            isFirstFocusInResultList = true;
            isEachDomainShown = false;
            isBestMatchShown = false;
            isFirstEnterTTsReaded = false;
            isNoResult = false;
            curListIndex = 0;
            focusableListIndex.Clear();
            HideBestMatchLoading(null);
            HideNoResultText();

            for (int i = 0; i < resultsList.Count; i++)
            {
                resultsList[i].Hide();
            }

            resultsBg.PositionY = CommonDefine.RESULT_LIST_AREA_Y;
            if (showEachDomainTimer != null)
            {
                showEachDomainTimer.Stop();
            }
        }

        private void ClearSearchResult(object o)
        {
            FullSearchCollection.Instance.ClearAllCollection();
            ClearSearchResultView(null);
        }

        /// <summary>
        /// Runs when an item is selected. It returns early when the current list is empty, the
        /// network is down, or the argument or model is missing. The item's screen Y and raw data
        /// as JSON go to RequestSentences before the adult-lock check. A locked item then opens the
        /// PIN popup instead of launching; otherwise the select KPI is logged and the item
        /// launched. Exceptions are logged.
        /// </summary>
        private void ExeClickedCmd(object sender, CommandEventArgs e) // added for full search
        {
            SearchLogger.Log("-----");

            if (resultsList[curListIndex].GetItemCount(0) < 1)
            {
                SearchLogger.Log("-----error! not receive data yet");
                return;
            }

            if (!FunctionProvider.Instance.CheckNetwork())
            {
                SearchLogger.Log("-----network error!");
                return;
            }

            LinearViewCmdArgs tmpArg = e.Parameter as LinearViewCmdArgs;
            if (tmpArg == null)
            {
                SearchLogger.Log("-----click argument null!");
                return;
            }

            int focusItemIndex = 0;
            string tmpName = "";
            int listIndex = 0;
            BaseModel itemModel = null;

            try
            {
                focusItemIndex = tmpArg.FocusItemIndex;
                tmpName = (sender as View)?.Name.ToString();
                listIndex = int.Parse(tmpName);
                DataCollectionBase currCollection = FullSearchCollection.Instance.GetCollectionInstance(listIndex);
                if (currCollection == null)
                {
                    SearchLogger.Log("no data for this domain");
                    return;
                }

                // focusItemIndex comes from the click arguments, and the model is read from the
                // collection that belongs to the clicked list.
                itemModel = currCollection.GetDataList()[focusItemIndex] as BaseModel;
                if (itemModel == null)
                {
                    SearchLogger.Log("-----itemModel == null, return !!! ");
                    return;
                }

                SearchLogger.I("-----focusItemIndex[" + focusItemIndex + "], actor.name[" + tmpName + "], type[" + itemModel.type + "], ***** title[" + itemModel.title + "]");

                int itemPosInScreen = resultsList[curListIndex].GetItemScreenPosition(0, focusItemIndex).Y;
                string rawDataStr = JsonHelper.Convert2Json(itemModel.rawData);
                SearchLogger.I("position: " + itemPosInScreen + ", param: " + rawDataStr);

                FullSearchCollection.Instance.RequestSentences(itemPosInScreen, rawDataStr);

                if (IsAdultLock(itemModel))
                {
                    return;
                }
                SearchLogger.Log("-----focusItemIndex[" + focusItemIndex + "], actor.name[" + tmpName + "], type[" + itemModel.type + "], ***** title[" + itemModel.title + "]");
                SendSelectEntKPI(itemModel, listIndex);
                RunDetail.Instance.LaunchSearchItem(itemModel);
            }
            catch (Exception ex)
            {
                SearchLogger.Log("error: " + ex.Message);
                global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(ex);
                return;
            }                      
        }

        /// <summary>
        /// When FunctionProvider reports the item's adult flag as locked, a PIN popup with a single
        /// Cancel button is opened and true is returned, so the caller stops before launching.
        /// </summary>
        private bool IsAdultLock(BaseModel itemModel)
        {
            if (FunctionProvider.Instance.CheckAdultLock(itemModel.hasAdultFlag))
            {
                SearchLogger.Log("show pip popup");

                JsonData popupContent = new JsonData
                {
                    ["msgType"] = "pippopup",
                    ["msgTitle"] = TextResources.Resources.COM_SID_UNLOCK_M_UNLOCK,
                    ["msgContent"] = TextResources.Resources.COM_TV_SID_ENTER_PIN_DISPLAY_CONTENT_THUMBNAINLS,
                    ["msgBtn1"] = TextResources.Resources.COM_TV_SID_CANCEL,
                    ["msgBtn2"] = ""
                };
                PopupManager.Instance.CreatePopup(popupContent);
                
                return true;
            }

            return false;
        }

        // PIP200PIN_CORRECT, -> yourpin is correct
        private void PipCorrect(object o) // added for full search
        {
            // Runs after the PIN popup reports a correct PIN. It records that on FunctionProvider
            // and, when the last focused item still resolves, redraws every list so items can
            // render according to the updated PIN flag. It does not launch the item.
            SearchLogger.Log("-----");
            FunctionProvider.Instance.isFullSearchViewPincodeRight = true;
            string tmpName = (resultsList[curListIndex] as View)?.Name.ToString();
            int listIndex = int.Parse(tmpName);
            DataCollectionBase currCollection = FullSearchCollection.Instance.GetCollectionInstance(listIndex);
            if (currCollection == null)
            {
                SearchLogger.Log("no data for this domain");
                return;
            }

            BaseModel itemModel = currCollection.GetDataList()[itemToIndex] as BaseModel;
            if (itemModel == null)
            {
                SearchLogger.Log("-----itemModel == null return");
                return;
            }
            else
            {
                for (int i = 0; i < resultsList.Count; i++)
                {
                    resultsList[i].UpdateAllItems();
                }
            }
        }

        /// <summary>
        /// Does nothing when any results exist. Otherwise it stops the spinner and shows the
        /// no-result text; the text is also spoken and the EV007 KPI sent unless the search came
        /// from the assistant with path rule TVSearchAll_19 or TVSearchAll_1. Focus goes to the
        /// entry view only when no chooser, popup or TVSearchAll_19 applies and Done was pressed,
        /// the entry point is 'voice', or the path rule is TVSearchAll_1.
        /// </summary>
        private void ShowNoResult(object o)
        {
            SearchLogger.Log("-----");

            if (FullSearchCollection.Instance.ModelSize > 0)
            {
                SearchLogger.Log("----- error ----- FullSearchCollection.Instance.ModelSize > 0, not show no result text !!! ");
                return;
            }

            HideBestMatchLoading(null);

            CreateNoResultText();

            if (noResultText != null)
            {
                isNoResult = true;
                if (MainView.mainViewData.enterPoint == "bixby_search" && (PathRuleCallback.pathruleID == "TVSearchAll_19" ||
                    PathRuleCallback.pathruleID == "TVSearchAll_1"))
                {
                    noResultText.Show();
                }
                else
                {
                    FunctionProvider.Instance.VoiceGuide(noResultText.Text, false);
                    noResultText.Show();

                    KpiLogger.Instance.SendKpiEV007(mainView.entryViewInstance.GetInputText());
                }
            }

            if (mainView.chooserViewInstance.isChooserViewEixted || mainView.chooserViewInstance.isLowConfidentChooserExited)
            {
                SearchLogger.Log("chooser view showed, no need set focus");
            }
            else if (PopupManager.Instance.isPopupCreated)
            {
                SearchLogger.Log("has popup view , no need set focus");
            }
            else if (MainView.mainViewData.enterPoint == "bixby_search" && PathRuleCallback.pathruleID == "TVSearchAll_19")
            {
                SearchLogger.Log("TVSearchAll_19 , no need set focus");
            }
            else if (mainView.entryViewInstance.IsDoneKeyPressed || MainView.mainViewData.enterPoint == "voice" || 
                (MainView.mainViewData.enterPoint == "bixby_search" && PathRuleCallback.pathruleID == "TVSearchAll_1"))
            {
                SearchLogger.Log("set foucu to entry view");
                mainView.entryViewInstance.SetFocus();
            }
        }

        private void HideNoResultText()
        {
            if (noResultText != null)
            {
                noResultText.Hide();
            }
        }

        /// <summary>
        /// Hides the no-result text, plays the spinner and restarts the 60 s timeout. Stop followed
        /// by Start makes every call restart the full period instead of keeping an earlier
        /// deadline.
        /// </summary>
        private void ShowBestMatchLoading(object o)
        {
            SearchLogger.Log("");

            HideNoResultText();

            CreateBestMatchLoading();
            if (bestMatchLoading != null)
            {
                bestMatchLoading.Play();
                bestMatchLoading.Show();
            }

            if (bestMatchLoadingTimer == null)
            {
                bestMatchLoadingTimer = new Timer(60000);//<20s will no response, wait for 1min
                bestMatchLoadingTimer.Tick += BestMatchLoadingTimer_Tick;
            }

            bestMatchLoadingTimer.Stop();
            bestMatchLoadingTimer.Start();
        }

        /// <summary>
        /// Stops and hides the spinner and cancels the pending timeout. It is safe to call before
        /// either one has been created.
        /// </summary>
        private void HideBestMatchLoading(object o)
        {
            if (bestMatchLoading != null)
            {
                bestMatchLoading.Stop();
                bestMatchLoading.Hide();
            }

            if (bestMatchLoadingTimer != null)
            {
                bestMatchLoadingTimer.Stop();
            }
        }

        /// <summary>
        /// Fires once, because returning false stops the timer. If results still have not arrived,
        /// it clears the collections and the view state much like ClearSearchResult, then shows the
        /// no-result message. If results exist, it does nothing.
        /// </summary>
        private bool BestMatchLoadingTimer_Tick(object source, Timer.TickEventArgs e)
        {
            SearchLogger.Log("-----");
            if (FullSearchCollection.Instance.ModelSize <= 0)
            {
                FullSearchCollection.Instance.ClearAllCollection();
                isFirstFocusInResultList = true;
                isEachDomainShown = false;
                isBestMatchShown = false;
                curListIndex = 0;
                focusableListIndex.Clear();
                for (int i = 0; i < resultsList.Count; i++)
                {
                    resultsList[i].Hide();
                }
                resultsBg.PositionY = CommonDefine.RESULT_LIST_AREA_Y;
                ShowNoResult(null);
                if (showEachDomainTimer != null)
                {
                    showEachDomainTimer.Stop();
                }
            }
            return false;
        }

        /// <summary>
        /// Scrolls resultsBg so the focused list sits at the right height. With more than two
        /// focusable lists, the scroll bar is updated; the first list goes to the resting Y, the
        /// last to the window height minus its Y, RESULT_LIST_AREA_H, RESULT_LIST_AREA_Y and
        /// ENTRY_H, and a middle list to 287 minus its Y. With two or fewer, only focus on the
        /// second list scrolls, back to the resting Y.
        /// </summary>
        private void UpdateListPositionY()
        {
            int focusIndex = focusableListIndex.IndexOf(curListIndex);
            SearchLogger.Log("-----focusIndex[" + focusIndex + "], curListIndex: " + curListIndex);
            if (focusableListIndex.Count > 2)
            {
                UpdateScrollBar();
                object pos = null;
                if (focusIndex == 0)
                {
                    pos = CommonDefine.RESULT_LIST_AREA_Y;
                }
                else if (focusIndex == focusableListIndex.Count - 1)
                {
                    pos = Tizen.NUI.Window.Instance.Size.Height - resultsList[curListIndex].PositionY - CommonDefine.RESULT_LIST_AREA_H - CommonDefine.RESULT_LIST_AREA_Y - CommonDefine.ENTRY_H;
                }
                else
                {
                    pos = 287f - resultsList[curListIndex].PositionY;
                }

                ViewAnimation.Instance.ResultListsUpDownAnimation(resultsBg, pos);
            }
            else
            {
                if (focusIndex == 1)
                {
                    ViewAnimation.Instance.ResultListsUpDownAnimation(resultsBg, CommonDefine.RESULT_LIST_AREA_Y);
                }
            }
        }

        /// <summary>
        /// Created once, sized to the window height minus the entry area. Its value is the focused
        /// list's focus-order position scaled to 0 to 100, using integer division: position 2 of 4
        /// lists gives 2*100/3 = 66. Callers ensure there are more than two lists, so the divisor
        /// is at least 2. HideScrollBarAnimation then fades it out.
        /// </summary>
        private void UpdateScrollBar()
        {
            if (scV == null)
            {
                scV = new ScrollBar("C_ScrollBar_WhiteV")
                {
                    Size2D = new Size2D(3, Window.Instance.Size.Height - 2 - CommonDefine.ENTRY_H),
                    Position = new Position(1907, 1, 0),
                    ThumbSize = new Size(3, 580, 0),
                    MaxValue = 100,
                    CurrentValue = 0,
                    MinValue = 0,
                    Duration = 500,
                };

                // Placed at the left edge (x 10) when the OSD is reversed and at the right edge (x
                // 1907) otherwise. ReversedOSDCB applies the same rule when the direction changes.
                if (isReversedOSD)
                {
                    scV.Position = new Position(10, 1, 0);
                }
                else
                {
                    scV.Position = new Position(1907, 1, 0);
                }

                parentView.Add(scV);
                scV.RaiseToTop();
            }

            scV.Opacity = 1;
            scV.SetCurrentValue(((uint)focusableListIndex.IndexOf(curListIndex) * 100 / (uint)(focusableListIndex.Count - 1)), true);

            ViewAnimation.Instance.HideScrollBarAnimation(scV);
        }

        /// <summary>
        /// Raises the focused list's title when isListFocused is true and lowers it otherwise.
        /// SetFocusToNthList lowers the old title before changing curListIndex and raises the new
        /// one afterwards. Returns without effect when no title exists at curListIndex.
        /// </summary>
        private void UpdateListTitlePos(bool isListFocused = false) //added for full search
        {
            if (titleList.Count <= 0 || titleList[curListIndex] == null)
            {
                SearchLogger.Log("title view is NULL");
                return;
            }

            SAFTextLabel currTitle = titleList[curListIndex];
            if (isListFocused)
            {
                ViewAnimation.Instance.CategoryTitleUpAnimation(currTitle);
            }
            else
            {
                ViewAnimation.Instance.CategoryTitleDownAnimation(currTitle);
            }
        }

        /// <summary>
        /// Reveals the category lists, but only after top results are shown; otherwise it resets
        /// isEachDomainShown so a later focus can retry. It rebuilds the domain lists, removes
        /// empty ones from focus order, then fills, positions and fades in the rest, while
        /// extending the KPI IDs and counts and sending PG002.
        /// </summary>
        private void ShowDomainLists()
        {
            SearchLogger.Log("----- start");
            if (isBestMatchShown == false)
            {
                // BEST MATCH 안보이는 경우가 발생하면, app slow 로 이어 지므로, eachdomain 은 best match 가 보여진 상태에서만 보여 지도록 함.
                SearchLogger.Log("top result list has not shown, it maybe has some issue");
                isEachDomainShown = false;
            }
            else
            {
                ResetDomainLists();
                // Checks positions 1 to domainList.Count. Each empty list is hidden and dropped
                // from focus order.
                for (int i = 1; i < FullSearchCollection.Instance.domainList.Count + 1; i++)
                {
                    if (resultsList[i].GetItemCount(0) == 0)
                    {
                        SearchLogger.Log("EMPTY domain list name : " + FullSearchCollection.Instance.domainList[i - 1]);
                        resultsList[i].Hide();
                        focusableListIndex.Remove(i);
                    }
                }
                for (int i = 0; i < focusableListIndex.Count; i++)
                {
                    SearchLogger.Log("-----focusable_List_Index[" + i + "]=" + focusableListIndex[i]);
                }

                // i is the focus order, so each shown list gets row i and any gaps close: focus
                // order [0,1,3] puts list 3 on row 2. Items from index 1 onward are appended to
                // each list's bridge. A null collection ends the method early, skipping the
                // remaining lists and the PG002 KPI.
                for (int i = 1; i < focusableListIndex.Count; i++)
                {
                    DataCollectionBase currCollection = FullSearchCollection.Instance.GetCollectionInstance(focusableListIndex[i] - 1);
                    if (currCollection == null)
                    {
                        SearchLogger.Log("no data for this domain");
                        return;
                    }
                    int sizeOfModels = currCollection.ModelSize;
                    for (int j = 1; j < sizeOfModels; j++)
                    {
                        resultsList[focusableListIndex[i]].GetBridge().Add(currCollection.GetDataList()[j], 0, true);
                    }
                    resultsList[focusableListIndex[i]].PositionY = CommonDefine.RESULT_LIST_AREA_H * i;
                    resultsList[focusableListIndex[i]].Show();

                    resultsList[focusableListIndex[i]].Opacity = 0;
                    ViewAnimation.Instance.ListOpacityAnimation(resultsList[focusableListIndex[i]]);

                    if (titleList.Count > 1 && titleList[focusableListIndex[i]] != null)
                    {
                        // Only lists at position 1 and beyond are added to the KPI ids and counts.
                        // The top-results entry is seeded separately as "TR".
                        if (FullSearchCollection.Instance.domainList.Count > 0 && focusableListIndex[i] > 0 && !string.IsNullOrEmpty(FullSearchCollection.Instance.domainList[focusableListIndex[i] - 1])) //exclude best match
                        {
                            try
                            {
                                kpiResid = kpiResid + "|" + GetCategoryID(FullSearchCollection.Instance.domainList[focusableListIndex[i] - 1]);
                                kpiResCount.Add(resultsList[focusableListIndex[i]].GetItemCount(0));
                            }
                            catch (Exception ex)
                            {
                                SearchLogger.Log("----- error : " + ex.Message);
                                global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(ex);
                            }
                        }
                    }
                }

                // The enter time is taken here so the page-out KPI measures from the moment the
                // categories appear.
                kpiEnterTime = TimeMgr.GetCurLocalTimeStr("%Y-%m-%dT%H:%M:%SZ");
                KpiLogger.Instance.SendKpiPG002(mainView.entryViewInstance.GetInputText(), kpiResid, GetResCountStr());
                SearchLogger.Log("----- end");
            }

        }

        /// <summary>
        /// Re-reads the OSD direction, realigns every title, moves the scroll bar to the matching
        /// edge and redraws all items so their layout follows the new direction.
        /// </summary>
        private void ReversedOSDCB(object o)
        {
            SearchLogger.Log("-----");

            isReversedOSD = FunctionProvider.Instance.IsOSDReversed();

            if (titleList != null && titleList.Count > 0)
            {
                for (int i = 0; i < titleList.Count; i++)
                {
                    SetCategoryTitleHorizontalAlignment(titleList[i]);
                }
            }

            if (scV != null)
            {
                if (isReversedOSD)
                {
                    scV.Position = new Position(10, 1, 0);
                }
                else
                {
                    scV.Position = new Position(1907, 1, 0);
                }
            }

            if (resultsList.Count > 0)
            {
                for (int i = 0; i < resultsList.Count; i++)
                {
                    resultsList[i].UpdateAllItems();
                }
            }
        }

        /// <summary>
        /// o is the index of the domain whose collection received a new page. Only items beyond
        /// those the bridge already holds are appended: 40 models with 20 shown adds indices 20 to
        /// 39. curIndexForReq is set to the old count, 20 here, so OnLinearEvent requests the next
        /// page when focus reaches that item.
        /// </summary>
        private void UpdateDomainLists(object o)
        {
            if (o == null)
            {
                SearchLogger.Log("-----o == null !!!");
                return;
            }

            int toBeUpdatedDomainIndex = int.Parse(o.ToString());

            SearchLogger.Log("-----toBeUpdatedDomainIndex : " + toBeUpdatedDomainIndex);

            DataCollectionBase currCollection = FullSearchCollection.Instance.GetCollectionInstance(toBeUpdatedDomainIndex);
            if (currCollection == null)
            {
                SearchLogger.Log("no data for this domain");
                return;
            }
            int sizeOfModels = currCollection.ModelSize;

            int curSize = resultsList[toBeUpdatedDomainIndex + 1].GetBridge().GetItemCount(0);
            int toBeAddedDataLength = sizeOfModels - curSize;

            SearchLogger.Log("-----toBeAddedDataLength : " + toBeAddedDataLength);

            string curDomain = FullSearchCollection.Instance.domainList[toBeUpdatedDomainIndex];
            DomainReqInfo tmpInfo = FullSearchCollection.Instance.domainReqInfos[curDomain];

            tmpInfo.curIndexForReq = curSize;
            // The modified copy is written back to the dictionary, so the change is stored even if
            // DomainReqInfo is a value type.
            FullSearchCollection.Instance.domainReqInfos[curDomain] = tmpInfo;

            SearchLogger.I("-----tmpInfo.isLastPage : " + FullSearchCollection.Instance.domainReqInfos[curDomain].isLastPage);
            SearchLogger.I("-----tmpInfo.requestedPageNum : " + FullSearchCollection.Instance.domainReqInfos[curDomain].requestedPageNum);
            SearchLogger.I("-----tmpInfo.curIndexForReq : " + FullSearchCollection.Instance.domainReqInfos[curDomain].curIndexForReq);
            SearchLogger.I("-----tmpInfo.curPageForReq : " + FullSearchCollection.Instance.domainReqInfos[curDomain].curPageForReq);

            SearchLogger.Log("-----before update : " + resultsList[toBeUpdatedDomainIndex + 1].GetBridge().GetItemCount(0));
            for (int i = 0; i < toBeAddedDataLength; i++)
            {
                resultsList[toBeUpdatedDomainIndex + 1].GetBridge().Add(currCollection.GetDataList()[curSize + i], 0, true);
            }

            // The KPI count for this list is updated at its focus-order position, the order in
            // which kpiResCount was filled.
            kpiResCount[focusableListIndex.IndexOf(toBeUpdatedDomainIndex + 1)] = resultsList[toBeUpdatedDomainIndex + 1].GetItemCount(0);
            SearchLogger.Log("-----after update : " + resultsList[toBeUpdatedDomainIndex + 1].GetBridge().GetItemCount(0));
        }

        /// <summary>
        /// Runs the category reveal once, because returning false stops the timer.
        /// </summary>
        private bool ShowEachDomainTimer_Tick(object source, Timer.TickEventArgs e)
        {
            SearchLogger.Log("-----");
            ShowDomainLists();
            return false;
        }

        /// <summary>
        /// Maps a domain key to its title text, localized where a resource exists. An unknown
        /// domain returns an empty string, which leaves that list's title blank.
        /// </summary>
        private string GetCategoryName(string domain)
        {
            switch (domain)
            {
                case "web":                 return TextResources.Resources.COM_TV_SID_WEB_BROWSER_TRANSLATABLE;
                case "app":                 return TextResources.Resources.TV_SID_SEARCH_APPS;
                case "epg":
                case "umd_epg":             return TextResources.Resources.UID_HELP_LIVE_TV;     
                case "channel":
                case "umd_channel":         return TextResources.Resources.COM_SID_CHANNELS_KR_CH;
                case "vc":                  return TextResources.Resources.TV_SID_SEARCH_TV_PLUS_CHANNELS;
                case "vc_tvod":             return TextResources.Resources.TV_SID_SEARCH_TV_PLUS_VOD;
                case "pooq":
                case "umd_show":            return TextResources.Resources.COM_SID_VOICE_TV_SHOWS_KR_TV;
                case "youtube":             return TextResources.Resources.SID_YOUTUBE_TITLE;
                case "umd_sport":           return TextResources.Resources.COM_SID_SPORTS;
                case "umd_movie":           return TextResources.Resources.COM_TV_SID_MOVIES;
                case "cntv":                return "CNTV";
                case "pptv":                return "PPTV";
                case "intertv":             return "INTERTV";
                case "youku":               return "YOUKU";
                case "imgo":                return "IMGO";
            }

            return "";
        }

        /// <summary>
        /// Maps a domain key to its KPI category ID. Keys with no case fall through to 'TR'.
        /// </summary>
        private string GetCategoryID(string categoryName)
        {
            switch (categoryName)
            {
                case "web":                 return "WEB";
                case "app":                 return "APP";
                case "channel":
                case "umd_channel":         return "CH";
                case "epg":
                case "umd_epg":             return "EPG";
                case "vc":
                case "vc_tvod":             return "TVP";
                case "pooq":
                case "umd_show":            return "TV";
                case "youtube":             return "YT";
                case "umd_sport":           return "Sports";
                case "CNTV":
                case "PPTV":
                case "INTERTV":
                case "YOUKU":
                case "IMGO":                return "CN";
                case "umd_movie":           return "MV";
            }

            return "TR";
        }

        /// <summary>
        /// Joins the KPI counts with '|', so [5,12,3] gives '5|12|3'. An empty list gives an empty
        /// string.
        /// </summary>
        private string GetResCountStr()
        {
            string str = "";
            if (kpiResCount.Count > 0)
            {
                str = kpiResCount[0].ToString();
                if (kpiResCount.Count > 1)
                {
                    for (int i = 1; i < kpiResCount.Count; i++)
                    {
                        str += "|";
                        str += kpiResCount[i].ToString();
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// o must be a boxed int, or the cast throws. A value of 1 selects white text, plus an
        /// outline on titles; any other value selects dark text with the outline removed.
        /// </summary>
        private void ChangeHighConstract(object o)
        {
            int value = (int)o;
            SearchLogger.Log("value = " + value);
            if (noResultText != null)
            {
                if (value == 1)
                {
                    noResultText.TextColor = new Color(1, 1, 1, 1);
                }
                else
                {
                    noResultText.TextColor = new Color(0.1f, 0.1f, 0.1f, 1);
                }
            }

            if (titleList != null && titleList.Count > 0)
            {
                for (int i = 0; i < titleList.Count; i++)
                {
                    if (titleList[i] != null)
                    {
                        if (value == 1)
                        {
                            titleList[i].TextColor = Tizen.NUI.Color.White;
                            titleList[i].SetOutLine(SAFUtility.Hex2Color(0x223036, 0.4f), -1);
                        }
                        else
                        {
                            titleList[i].TextColor = Tizen.NUI.Color.Black;
                            titleList[i].OutLineDisable();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-applies localized titles after a language change. The top-results title is reset, and
        /// the titles of lists now in focus order are renamed. nameList is indexed by focus order
        /// minus one, and domainList by list position minus one.
        /// </summary>
        private void LangChange(object o)
        {
            SearchLogger.Log("-----");

            if (titleList[0] != null)
            {
                titleList[0].Text = TextResources.Resources.TV_SID_SEARCH_TOP_RESULTS;
                SetCategoryTitleHorizontalAlignment(titleList[0]);
            }

            for (int i = 1; i < focusableListIndex.Count; i++)
            {
                if (titleList[focusableListIndex[i]] != null)
                {
                    string ttlStr = ""; // VC naming
                    if (FullSearchCollection.Instance.nameList != null && FullSearchCollection.Instance.nameList.Count > i - 1 && FullSearchCollection.Instance.nameList[i - 1].Length > 0)
                    {
                        ttlStr = FullSearchCollection.Instance.nameList[i - 1];
                        SearchLogger.Log("----- categoryN : " + ttlStr);
                    }

                    if (ttlStr.Length == 0)
                    {
                        ttlStr = GetCategoryName(FullSearchCollection.Instance.domainList[focusableListIndex[i] - 1]);
                        SearchLogger.Log("----- categoryN : " + ttlStr);
                    }

                    titleList[focusableListIndex[i]].Text = ttlStr;
                    SetCategoryTitleHorizontalAlignment(titleList[focusableListIndex[i]]);
                }
            }
        }

        /// <summary>
        /// Builds the EV008 detail field from the item, depending on the category ID. For example
        /// 'TR' gives 'TR|title', 'YT' gives 'title|duration', and unknown IDs give the title
        /// alone.
        /// </summary>
        private string GetF1F2(BaseModel itemModel, string categoryID)
        {
            StringBuilder kpiF1 = new StringBuilder();
            kpiF1.Clear();
            switch (categoryID)
            {
                case "TR":                  kpiF1.Append(categoryID); kpiF1.Append("|"); kpiF1.Append(itemModel.title); break;

                case "EPG":
                case "CH":
                case "TV":
                case "MV":                  kpiF1.Append(itemModel.title); kpiF1.Append("|"); kpiF1.Append(itemModel.subTitle); break;
                    
                case "TVP":                 kpiF1.Append(itemModel.title); kpiF1.Append("|"); kpiF1.Append((itemModel as VCChannelModel)?.channelName); break;
                case "YT":                  kpiF1.Append(itemModel.title); kpiF1.Append("|"); kpiF1.Append((itemModel as VideoModel)?.duration); break;
                case "CN":                  kpiF1.Append(itemModel.type); kpiF1.Append("|"); kpiF1.Append(itemModel.title); break;
                default:                    kpiF1.Append(itemModel.title); break;
            }

            return kpiF1.ToString();
        }

        /// <summary>
        /// Skips sending when no enter time was recorded. Time spent is the difference of the two
        /// converted timestamps divided by 1000. In the PG003 times, 'Z' is replaced by the local
        /// time offset.
        /// </summary>
        private void SendPageOutKPI (string hidereason)
        {
            if (String.IsNullOrEmpty(kpiEnterTime) || kpiEnterTime.Length <= 0)
            {
                SearchLogger.Log("-----error!!! String.IsNullOrEmpty(kpiEnterTime) || kpiEnterTime.Length <= 0");
                return;
            }

            string keyword = mainView.entryViewInstance.GetInputText();
            string exitStr = TimeMgr.GetCurLocalTimeStr("%Y-%m-%dT%H:%M:%SZ");
            long tmpSpent = (TimeMgr.ConvertStringToUTCTime(exitStr) - TimeMgr.ConvertStringToUTCTime(kpiEnterTime)) / 1000;
            KpiLogger.Instance.SendKpiEV010(keyword, kpiResid, GetResCountStr(), hidereason);
            KpiLogger.Instance.SendKpiPG003(keyword, kpiResid, GetResCountStr(), kpiEnterTime.Replace("Z", TimeMgr.GetTimeOffset()),
                exitStr.Replace("Z", TimeMgr.GetTimeOffset()), tmpSpent.ToString(), hidereason);
        }

        /// <summary>
        /// focus_location is the 1-based last focused item and the list's item count, so item index
        /// 2 of 15 gives '3_15'. The top-results list is reported as 'TR'; others use the domain's
        /// category ID.
        /// </summary>
        private void SendSelectEntKPI(BaseModel itemModel, int domainIndex)
        {
            string keyword = mainView.entryViewInstance.GetInputText();
            string focus_location = (itemToIndex + 1).ToString() + "_" + resultsList[curListIndex].GetItemCount(0);

            string categoryID = "";
            if (domainIndex == CommonDefine.ListIndex.TOP_BEST_MATCH_LIST) //best matched item
            {
                categoryID = "TR";
            }
            else
            {
                categoryID = GetCategoryID(FullSearchCollection.Instance.domainList[domainIndex]);
            }

            KpiLogger.Instance.SendKpiEV008(keyword, focus_location, GetF1F2(itemModel, categoryID), categoryID);
        }

        /// <summary>
        /// nth is a focus-order position, not a list position: nth 2 with focus order [0,1,3]
        /// focuses resultsList[3]. The old title is lowered before curListIndex changes; focus, the
        /// title raise and the scroll then apply to the new list. nth must lie within
        /// focusableListIndex.
        /// </summary>
        private void SetFocusToNthList(int nth)
        {
            for (int i = 0; i < focusableListIndex.Count; i++)
            {
                SearchLogger.Log("-----focusable_List_Index[" + i + "]=" + focusableListIndex[i]);
            }
            UpdateListTitlePos();
            curListIndex = focusableListIndex[nth];
            SearchLogger.Log("-----set focus to " + nth + " list, real list index=" + curListIndex);
            SAFFocusMgr.GetInstance().SetFocus(resultsList[curListIndex]);
            UpdateListTitlePos(true);
            UpdateListPositionY();
        }

        /// <summary>
        /// A left-to-right title on a reversed OSD is aligned to End; every other case is aligned
        /// to Begin.
        /// </summary>
        private void SetCategoryTitleHorizontalAlignment(SAFTextLabel categoryTitle)
        {
            SearchLogger.Log("START-----TextDirection : " + categoryTitle.TextDirection + ", categoryTitle : " + categoryTitle.Text);
            if (isReversedOSD && categoryTitle.TextDirection == TextDirection.LeftToRight)
            {
                categoryTitle.HorizontalAlignment = HorizontalAlignment.End;
            }
            else
            {
                categoryTitle.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            SearchLogger.Log("END-----TextDirection : " + categoryTitle.TextDirection + ", categoryTitle : " + categoryTitle.Text);

        }
    }
}
