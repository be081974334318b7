/*
 * Builds and drives the search screen inside a parent view, and routes its launch data to the
 * right kind of search. CookData first fills the static mainViewData. RenderView then creates a
 * full-screen background view and adds the entry, full-search and chooser views in that order.
 * ShowSearchViewByEntryPoint reads the entry point from mainViewData: recent and voice launches
 * prefill the input and start result requests, while other launches focus the input after a timer
 * delay. Active, Deactive, PauseView, ResumeView, HideView and DestoryView handle focus, open
 * popups and the pending timer across the app lifecycle, and all of them need RenderView to have
 * run first. Three EventMediator subscriptions made in the constructor let other code switch the
 * high-contrast background and show or hide the root view.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Common;
using LitJson;
using SearchTextResources;

namespace Tizen.TV.Service.CommonSearch
{
    internal class MainView
    {
        /// <summary>
        /// Static, so one instance is shared by everything that reads MainView.mainViewData; each
        /// new MainView replaces it with an empty MainViewData, which CookData must fill before any
        /// show method reads it.
        /// </summary>
        public static MainViewData mainViewData;
        private View rootView = null;
        private View bgView = null;
        private EntryView entryView = null;
        private FullSearchView fullSearchView = null;
        private ChooserView chooserView = null;
        /// <summary>
        /// When true, Deactive does not send the EV001 KPI event; this class never sets it, so
        /// other code must raise it before deactivation.
        /// </summary>
        public bool isPressExitKey = false;
        /// <summary>
        /// Only stores the parent and subscribes to events; no child views exist until RenderView
        /// runs, so the instance accessors below return null until then.
        /// </summary>
        public MainView(View parentView)
        {
            rootView = parentView;
            mainViewData = new MainViewData();
            EventMediator.On(CommonDefine.Event.EVENT_CHANGE_HIGH_CONTRAST, ChangeHighConstract);
            EventMediator.On(CommonDefine.Event.SHOW_MAIN_ROOT_VIEW, ShowRootView);
            EventMediator.On(CommonDefine.Event.HIDE_MAIN_ROOT_VIEW, HideRootView);
        }
        public View RootView
        {
            get
            {
                return rootView;
            }
        }
        public EntryView entryViewInstance
        {
            get
            {
                return entryView;
            }
        }
        public FullSearchView fullSearchViewInstance
        {
            get
            {
                return fullSearchView;
            }
        }
        public ChooserView chooserViewInstance
        {
            get
            {
                return chooserView;
            }
        }
        /// <summary>
        /// Forwards the launch payload to mainViewData, which supplies enterPoint, launchFromBixby,
        /// strKeyWords and strJson to the show and activation methods below.
        /// </summary>
        public void CookData(object e)
        {
            SearchLogger.Log("");
            mainViewData.CookData(e);
        }
        /// <summary>
        /// The background must be created first because the entry and result views are built on
        /// bgView; raising the entry background afterwards keeps it above the result and chooser
        /// views that were added after it.
        /// </summary>
        public void RenderView()
        {
            SearchLogger.Log("RenderView");
            CreateBg();
            CreateEntryView();
            CreateResultView();
            CreateChooserView();
            entryView.entryBg.RaiseToTop();
        }
        /// <summary>
        /// Needs CookData and RenderView to have run, because it reads mainViewData and uses bgView
        /// and entryView.
        /// </summary>
        public void ShowSearchViewByEntryPoint()
        {
            SearchLogger.Log("mainViewData.launchFromBixby : " + mainViewData.launchFromBixby);
            try
            {
                bgView.Show();
                ShowView(mainViewData.launchFromBixby);
                VoiceGuide();
                // Recent and voice launches hide the on-screen keyboard and load results at once;
                // every other entry point goes on to the input focus logic below.
                if (mainViewData.enterPoint == "firstscreen_recent")
                {
                    SearchLogger.Log("recent search");
                    entryViewInstance.Inputfield.HideInputPanel();
                    ShowRecentResults();
                }
                else if (mainViewData.enterPoint == "voice")
                {
                    SearchLogger.Log("voice search");
                    entryViewInstance.Inputfield.HideInputPanel();
                    ShowVoiceResults();
                }
                else
                {
                    SearchLogger.Log("CommonSearch.callerID = " + CommonSearch.callerID);
                    // For callers other than the search-all app, focus is first parked on bgView
                    // and moved to the input field only after 800 ms by ShowIMETimerTick; when the
                    // search-all app is the caller, no focus is set here and Active sets it
                    // instead.
                    if (CommonSearch.callerID != TVStatusGetter.Instance.GetSearchAllAppName())
                    {
                        SearchLogger.Log("set focus to bg view first");
                        SAFFocusMgr.GetInstance().SetFocus(bgView);
                        SearchLogger.Log("for store and UG, we need ime show later for voice guide issue");
                        showIMETimer = new Timer(800);
                        showIMETimer.Tick += ShowIMETimerTick;
                        showIMETimer.Start();
                    }
                    else
                    {
                        SearchLogger.Log("callerID is com.quavilor.tv.searchall");
                    }
                }
            }
            catch (Exception e)
            {
                SearchLogger.Log("got exception error : " + e.Message);
                global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
            }
        }
        /// <summary>
        /// The search title is spoken only when the caller is not the search-all app; for that
        /// caller the log records that the speech was already read.
        /// </summary>
        private void VoiceGuide()
        {
            if (CommonSearch.callerID == TVStatusGetter.Instance.GetSearchAllAppName())
            {
                SearchLogger.Log("readed search tts before");
            }
            else
            {
                SearchLogger.Log("read search tts now");
                FunctionProvider.Instance.VoiceGuide(SearchTextResources.TextResources.Resources.COM_TV_SID_SEARCH, false);
            }
        }
        /// <summary>
        /// True hides rootView, makes the window transparent and sets the compositor effect hint to
        /// "0"; false shows rootView, makes the window opaque and sets the hint to "1". ResumeView
        /// repeats the false branch.
        /// </summary>
        public void ShowView(bool isBixbySearch)
        {
            if (isBixbySearch)
            {
                rootView.Hide();
                Window.Instance.SetTransparency(true);
                Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.enable", "0");
            }
            else
            {
                SearchLogger.Log("normal search launch or TVSearchAll_18 or chooser view go to full search view");
                rootView.Show();
                Window.Instance.SetTransparency(false);
                Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.enable", "1");
            }
        }
        /// <summary>
        /// Non-null only from the moment the delayed focus is scheduled until it fires, or until
        /// HideView or DestoryView cancels it.
        /// </summary>
        private Timer showIMETimer = null;
        /// <summary>
        /// Moves focus into the entry view, then stops and disposes the timer and clears the field;
        /// returning false also tells the NUI timer not to tick again.
        /// </summary>
        private bool ShowIMETimerTick(object source, EventArgs e)
        {
            SearchLogger.Log("set focus to input field");
            entryView.SetFocus();
            showIMETimer.Stop();
            showIMETimer.Dispose();
            showIMETimer = null;
            return false;
        }

        /// <summary>
        /// Guards Active against running twice in a row; Deactive resets it.
        /// </summary>
        private bool isActive = false;
        /// <summary>
        /// The pending timer is cancelled first so the delayed focus cannot land on a hidden
        /// screen. Only bgView is hidden, and the child views stay alive for a later show.
        /// </summary>
        public void HideView()
        {
            SearchLogger.Log("HideView");
            if (showIMETimer != null)
            {
                showIMETimer.Stop();
                showIMETimer.Tick -= ShowIMETimerTick;
                showIMETimer.Dispose();
                showIMETimer = null;
            }
            if (PopupManager.Instance.isPopupCreated)
            {
                SearchLogger.Log("hide current popup");
                PopupManager.Instance.HideCurrentPopup();
            }
            bgView.Hide();
        }
        /// <summary>
        /// Does what HideView does and also tears down the entry and full-search views; the chooser
        /// view is not destroyed here.
        /// </summary>
        public void DestoryView()
        {
            SearchLogger.Log("HideView");
            if (showIMETimer != null)
            {
                showIMETimer.Stop();
                showIMETimer.Tick -= ShowIMETimerTick;
                showIMETimer.Dispose();
                showIMETimer = null;
            }
            if (PopupManager.Instance.isPopupCreated)
            {
                SearchLogger.Log("hide current popup");
                PopupManager.Instance.HideCurrentPopup();
            }
            bgView.Hide();
            entryView.DestoryView();
            fullSearchView.DestoryView();
        }
        /// <summary>
        /// Only launches with launchFromBixby unset are shown again and made opaque; other launches
        /// stay as ShowView left them.
        /// </summary>
        public void ResumeView()
        {
            SearchLogger.Log("launchFromBixby : " + mainViewData.launchFromBixby);
            if (!mainViewData.launchFromBixby)
            {
                try
                {
                    rootView.Show();
                    Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.enable", "1");
                    Window.Instance.SetTransparency(false);
                }
                catch (Exception e)
                {
                    SearchLogger.Log("got exception error : " + e.Message);
                    global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                }
            }
        }
        /// <summary>
        /// Clears focus only when it is held by the view named "searchInputfield"; focus on any
        /// other view is left alone.
        /// </summary>
        public void PauseView()
        {
            View focus = SAFFocusMgr.GetInstance().GetFocus();
            if (focus != null && focus.Name == "searchInputfield")
            {
                SearchLogger.Log("kill focus for input field");
                SAFFocusMgr.GetInstance().ClearFocus();
            }
        }

        /// <summary>
        /// Returns at once if already active. When a store or UB detail view is shown, their focus
        /// is left untouched. Otherwise focus is set only for a normal launch, or when
        /// launchFromBixby is set and pathruleID is "TVSearchAll_18"; voice and recent launches
        /// keep the focus their results produce.
        /// </summary>
        public void Active()
        {
            SearchLogger.Log("main view active");
            if (isActive)
            {
                SearchLogger.Log("view has actived, do nothing");
                return;
            }
            isActive = true;
            if (StoreDetailView.Instance.isDetailShown || UBDetailView.Instance.isDetailShown)
            {
                SearchLogger.Log("currently it is showing other lib's detail view, do nothing");
            }
            else
            {
                SearchLogger.Log("mainViewData.enterPoint = " + mainViewData.enterPoint);
                SearchLogger.Log("launchFromBixby : " + mainViewData.launchFromBixby);
                if (mainViewData.launchFromBixby)
                {
                    SearchLogger.Log("bixby launch search all");
                    if (PathRuleCallback.pathruleID == "TVSearchAll_18")
                    {
                        SearchLogger.Log("it is TVSearchAll_18, should set focus to entry view");
                        SetFocus();
                    }
                }
                else if (mainViewData.enterPoint == "voice")
                {
                    SearchLogger.Log("svoice launch search all");
                }
                else if (mainViewData.enterPoint == "firstscreen_recent")
                {
                    SearchLogger.Log("recent search launch search all");
                }
                else
                {
                    // set focus to inputfield in normal case
                    SearchLogger.Log("normal launch search case");
                    SetFocus();
                }
            }
        }
        /// <summary>
        /// The KPI event carrying the current input text and "otherapp" is sent only when the input
        /// field holds focus and isPressExitKey is false. Any open popup is closed, and isActive is
        /// cleared so the next Active call runs in full.
        /// </summary>
        public void Deactive()
        {
            SearchLogger.Log("main view deactive");
            View focus = SAFFocusMgr.GetInstance().GetFocus();
            if (focus != null && focus.Name == "searchInputfield" && isPressExitKey == false)
            {
                KpiLogger.Instance.SendKpiEV001(entryViewInstance.Inputfield.Text, "otherapp");
            }
            if (PopupManager.Instance.isPopupCreated)
            {
                SearchLogger.Log("hide current popup");
                PopupManager.Instance.HideCurrentPopup();
            }
            isActive = false;
        }

        /// <summary>
        /// If either chooser-exited flag is set, the chooser is hidden first. Focus then goes to
        /// the entry view when nothing is focused; otherwise the currently focused view is focused
        /// again.
        /// </summary>
        public void SetFocus()
        {
            SearchLogger.Log("");
            if (chooserViewInstance.isChooserViewEixted || chooserViewInstance.isLowConfidentChooserExited)
            {
                SearchLogger.Log("chooserViewInstance.HideChooserView()");
                chooserViewInstance.HideChooserView();
            }
            View focus = SAFFocusMgr.GetInstance().GetFocus();
            if(focus == null)
            {
                SearchLogger.Log("no focus widget, set focus to entry");
                entryView.SetFocus();
            }
            else
            {
                SearchLogger.Log("set focus to pre focus view");
                SearchLogger.Log("cur focus view name : " + focus.Name);
                SAFFocusMgr.GetInstance().SetFocus(focus);
            }
        }


        #region private function
        /// <summary>
        /// bgView is sized to the window and made focusable so it can hold focus and receive the
        /// Back key. Its background is applied before it is added to rootView, and it must exist
        /// before the entry and result views, which are built on it.
        /// </summary>
        private void CreateBg()
        {
            SearchLogger.Log("");
            bgView = new View();
            bgView.Size2D = new Size2D(Window.Instance.Size.Width, Window.Instance.Size.Height);
            bgView.Position = new Position(0, 0, 0);
            bgView.Focusable = true;
            bgView.KeyEvent += KeyEventHandler;
            ChangeHighConstract(TVStatusGetter.Instance.GetHighContrast());
            rootView.Add(bgView);
        }
        private void CreateEntryView()
        {
            SearchLogger.Log("");
            entryView = new EntryView(bgView, this);
            entryView.RenderView();
        }
        private void CreateResultView()
        {
            SearchLogger.Log("");
            fullSearchView = new FullSearchView(bgView, this);
            fullSearchView.RenderView();
        }
        private void CreateChooserView()
        {
            SearchLogger.Log("");
            chooserView = new ChooserView(this);
            chooserView.RenderView();
        }
        /// <summary>
        /// Also runs as the EVENT_CHANGE_HIGH_CONTRAST handler, so it needs bgView to exist.
        /// Example: value 1 clears the background to solid black; value 0 with no SA_BG file and
        /// platformSmartType 2 uses SA_MAIN_BG, while platformSmartType 1 would use
        /// SA_MAIN_BG_LITE.
        /// </summary>
        private void ChangeHighConstract(object o)
        {
            // The event payload is unboxed straight to int, so a payload that is not a boxed int
            // throws InvalidCastException here, outside the try block below.
            int value = (int)o;
            SearchLogger.Log("value = " + value);
            if (value == 1)
            {
                bgView.ClearBackground();
                bgView.BackgroundColor = new Color(0, 0, 0, 1.0f);
            }
            else
            {
                try
                {
                    // The SA_BG image file takes priority whenever it exists; only when it is
                    // missing does the platform type choose between the two built-in images.
                    if (global::System.IO.File.Exists(ResourceManager.SA_BG))
                    {
                        SearchLogger.Log("use bg.png");
                        bgView.BackgroundImage = ResourceManager.SA_BG;
                    }
                    else
                    {
                        SearchLogger.Log("");
                        int platformSmartType = TVStatusGetter.Instance.GetPlatformSmartType();
                        SearchLogger.Log("platformSmartType = " + platformSmartType);
                        if (platformSmartType == 1)
                        {
                            bgView.BackgroundImage = ResourceManager.SA_MAIN_BG_LITE;
                        }
                        else
                        {
                            bgView.BackgroundImage = ResourceManager.SA_MAIN_BG;
                        }
                    }
                }
                catch (Exception e)
                {
                    SearchLogger.Log("error : " + e);
                    global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                }
            }
        }
        /// <summary>
        /// Handles the recent-search entry point. It clears old results, shows loading, destroys
        /// any store or UB detail view, prefills the input, decodes strJson as a Bundle, builds
        /// slot parameters from its post_body, and then requests the results.
        /// </summary>
        private void ShowRecentResults()
        {
            SearchLogger.Log("-----");
            EventMediator.Trigger(CommonDefine.Event.EVENT_CLEAR_RESULT, null);
            EventMediator.Trigger(CommonDefine.Event.EVENT_SHOW_LOADING, null);
            StoreDetailView.Instance.DestoryDetail();
            UBDetailView.Instance.DestoryDetail();
            // The input is prefilled and marked as done only for a non-empty keyword; the search
            // requests below are sent even when the keyword is empty.
            if (mainViewData.strKeyWords.Length > 0 && entryViewInstance != null  && entryViewInstance.Inputfield != null)
            {
                entryViewInstance.SetInputText(mainViewData.strKeyWords);
                entryViewInstance.Inputfield.EnableMetaKeyAtInputPanel(true, Tizen.TV.NUI.InputField.InputPanelMetaKey.Enter);
                entryViewInstance.IsDoneKeyPressed = true;
            }
            // Here strJson holds an encoded Bundle, whereas ShowVoiceResults parses the same field
            // as JSON text.
            Bundle bundle = Bundle.Decode(mainViewData.strJson);
            JsonData jsonData = new JsonData();
            // Each known bundle key is copied as a string only when it is both present and
            // non-null, so jsonData holds only the keys the launcher sent.
            if (bundle.Contains("type_new") && bundle.GetItem("type_new") != null)
            {
                jsonData["type_new"] = bundle.GetItem("type_new").ToString();
            }
            if (bundle.Contains("poster") && bundle.GetItem("poster") != null)
            {
                jsonData["poster"] = bundle.GetItem("poster").ToString();
            }
            if (bundle.Contains("title") && bundle.GetItem("title") != null)
            {
                jsonData["title"] = bundle.GetItem("title").ToString();
            }
            if (bundle.Contains("adult_flag") && bundle.GetItem("adult_flag") != null)
            {
                jsonData["adult_flag"] = bundle.GetItem("adult_flag").ToString();
            }
            if (bundle.Contains("keyword") && bundle.GetItem("keyword") != null)
            {
                jsonData["keyword"] = bundle.GetItem("keyword").ToString();
            }
            if (bundle.Contains("from") && bundle.GetItem("from") != null)
            {
                jsonData["from"] = bundle.GetItem("from").ToString();
            }
            if (bundle.Contains("content") && bundle.GetItem("content") != null)
            {
                jsonData["content"] = bundle.GetItem("content").ToString();
            }
            if (bundle.Contains("appname") && bundle.GetItem("appname") != null)
            {
                jsonData["appname"] = bundle.GetItem("appname").ToString();
            }
            // Starts empty and gains a "Paramters" key only when post_body has a fields array in
            // its first query; that key alone decides between a compound and a best-match request.
            JsonData paramters = new JsonData();
            if (bundle.Contains("post_body") && bundle.GetItem("post_body") != null)
            {
                jsonData["post_body"] = bundle.GetItem("post_body").ToString();
                JsonData post_body = JsonHelper.ParseJson(jsonData["post_body"].ToString());
                SearchLogger.Log("-----post_body : " + post_body.ToString());
                // Example: post_body
                // {"queries":[{"fields":[{"field":"genre","keyword":"comedy"}]}]} produces
                // {"Paramters":[{"ParameterName":"genre","SlotValue":"comedy"}]}.
                if (post_body.ContainsKey("queries") && post_body["queries"] != null && post_body["queries"].IsArray &&
                post_body["queries"][0] != null && post_body["queries"][0]["fields"] != null && post_body["queries"][0]["fields"].IsArray)
                {
                    SearchLogger.Log("-----post_body queries : " + post_body["queries"].ToString());
                    paramters["Paramters"] = new JsonData();
                    paramters["Paramters"].SetJsonType(JsonType.Array);
                    // Only the first query's fields are read, and an entry without both "field"
                    // and "keyword" is skipped.
                    foreach (JsonData tag in post_body["queries"][0]["fields"])
                    {
                        if (tag["field"] != null && tag["keyword"] != null)
                        {
                            JsonData paramter = new JsonData();
                            paramter["ParameterName"] = tag["field"];
                            paramter["SlotValue"] = tag["keyword"];
                            paramters["Paramters"].Add(paramter);
                        }
                    }
                    SearchLogger.Log("-----bixby Paramters : " + paramters.ToString());
                }
            }
            SearchLogger.Log("-----data : " + jsonData.ToString());
            EventMediator.Trigger(CommonDefine.Event.EVENT_SHOW_LOADING, null);
            // A compound search runs whenever "Paramters" exists, even if its array ended up
            // empty; otherwise a best-match search on the keywords runs. Auto keywords are
            // requested in both cases.
            if (paramters != null && paramters.ContainsKey("Paramters"))
            {
                FullSearchCollection.Instance.RequestCompoundSearch(mainViewData.strKeyWords, paramters);
            }
            else
            {
                FullSearchCollection.Instance.RequestBestMatch(mainViewData.strKeyWords);
            }
            AutoKeywordCollection.Instance.RequestAutoKeywords(mainViewData.strKeyWords);
        }
        /// <summary>
        /// Handles the voice entry point. A non-empty strJson is parsed as JSON and passed to
        /// ParseVoiceData; if parsing gives null, nothing happens. With an empty strJson, a
        /// best-match search runs only when keywords exist.
        /// </summary>
        private void ShowVoiceResults()
        {
            SearchLogger.Log("beign");
            if (mainViewData.strJson != "")
            {
                JsonData data = JsonHelper.ParseJson(mainViewData.strJson);
                if (data != null)
                {
                    SearchLogger.Log("ParseVoiceData()");
                    entryViewInstance.SetInputText(mainViewData.strKeyWords);
                    entryViewInstance.Inputfield.EnableMetaKeyAtInputPanel(true, Tizen.TV.NUI.InputField.InputPanelMetaKey.Enter);
                    entryViewInstance.IsDoneKeyPressed = true;
                    EventMediator.Trigger(CommonDefine.Event.EVENT_CLEAR_RESULT, null);
                    EventMediator.Trigger(CommonDefine.Event.EVENT_SHOW_LOADING, null);
                    // The keyword is stored on the collection before ParseVoiceData runs, so the
                    // keyword is already in place when the voice results are parsed.
                    FullSearchCollection.Instance.inputKeyword = mainViewData.strKeyWords;
                    FullSearchCollection.Instance.ParseVoiceData(data);
                    AutoKeywordCollection.Instance.RequestAutoKeywords(mainViewData.strKeyWords);
                }
            }
            else
            {
                if (mainViewData.strKeyWords.Length > 0)
                {
                    SearchLogger.Log("no voice data , request full search " + mainViewData.strJson);
                    entryViewInstance.SetInputText(mainViewData.strKeyWords);
                    entryViewInstance.Inputfield.EnableMetaKeyAtInputPanel(true, Tizen.TV.NUI.InputField.InputPanelMetaKey.Enter);
                    entryViewInstance.IsDoneKeyPressed = true;

                    EventMediator.Trigger(CommonDefine.Event.EVENT_CLEAR_RESULT, null);
                    EventMediator.Trigger(CommonDefine.Event.EVENT_SHOW_LOADING, null);
                    FullSearchCollection.Instance.RequestBestMatch(mainViewData.strKeyWords);
                    AutoKeywordCollection.Instance.RequestAutoKeywords(mainViewData.strKeyWords);
                }
            }
        }

        /// <summary>
        /// Only a key-down of XF86Back is consumed, and it triggers EXIT_COMMON_SEARCH; every other
        /// key and key state returns false so the key is not marked as handled.
        /// </summary>
        private bool KeyEventHandler(object sender, View.KeyEventArgs e)
        {
            SearchLogger.Log("e.Key.State : " + e.Key.State);
            SearchLogger.Log("e.Key.KeyPressedName : " + e.Key.KeyPressedName);
            if (e.Key.State == Key.StateType.Down)
            {
                if (e.Key.KeyPressedName == "XF86Back")
                {
                    EventMediator.Trigger(CommonDefine.Event.EXIT_COMMON_SEARCH, null);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Handler for SHOW_MAIN_ROOT_VIEW; the null check only skips the call, and the window
        /// transparency set by ShowView is left unchanged.
        /// </summary>
        private void ShowRootView(object o)
        {
            if (rootView != null)
            {
                rootView.Show();
            }
        }
        /// <summary>
        /// Handler for HIDE_MAIN_ROOT_VIEW; it hides the whole tree under rootView, including
        /// bgView and its children.
        /// </summary>
        private void HideRootView(object o)
        {
            if (rootView != null)
            {
                rootView.Hide();
            }
        }
        #endregion
    }
}
