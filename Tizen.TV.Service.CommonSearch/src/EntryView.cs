/*
 * Builds and drives the search entry bar: a full-width strip at the bottom of the window that
 * holds an input field and slides with the on-screen input panel. RenderView subscribes to
 * mediator events and builds the views, and DestoryView must later remove those same subscriptions
 * and release the field and timer. Text changes pass through a 100 ms timer whose tick clears
 * results and requests search results and auto keywords for the current text. The panel is fed
 * either history or auto keywords as a field-encoded data string. Done commands, a panel command
 * and the Up key end in ProcessDone, which records the keyword in history and moves focus to the
 * results view when it has items.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using System;
using System.Collections.Generic;
using System.Text;
using Tizen.TV.NUI;
using System.Text.RegularExpressions;
using Tizen.TV.Service.SAF;
using Tizen.TV.System;
using SearchTextResources;

namespace Tizen.TV.Service.CommonSearch
{
    class EntryView
    {
        /// <summary>
        /// Outer container, taller than the visible bar by IME_H; ShowView, HideView and the
        /// panel-layout slide act on it.
        /// </summary>
        public View entryBg;
        private Tizen.TV.NUI.InputField inputfield;
        private MainView mainView;
        private Tizen.NUI.BaseComponents.View parentView;
        private Tizen.NUI.BaseComponents.View entryBoxView;
        /// <summary>
        /// Upper bound on auto keywords passed to the panel in SetImeKeywords; with 10 fetched
        /// keywords only the first 7 are sent.
        /// </summary>
        readonly int AUTO_KEYWORDS_MAX = 7;
        /// <summary>
        /// Mirrors the panel visibility reported to InputPanelVisibleEvent; SetImeKeywords does
        /// nothing while it is false, and the Back key uses it to choose between exiting and
        /// reopening the panel.
        /// </summary>
        private bool isIMEShow = false;
        /// <summary>
        /// Set by ProcessDone once a search is committed and cleared each time the panel becomes
        /// visible.
        /// </summary>
        private bool isDoneKeyPressed = false;
        /// <summary>
        /// Records whether SetImeKeywords last chose auto keywords (non-empty text) or history
        /// keywords (empty text).
        /// </summary>
        private bool isAutoKeywordsShown = false;
        /// <summary>
        /// Created on the first text change; its single tick starts the search requests.
        /// </summary>
        private Timer textChangedTimer;
        /// <summary>
        /// Last trimmed text seen by TextChangedEvent, used to ignore changes that differ only in
        /// surrounding whitespace.
        /// </summary>
        private string preText = "";
        /// <summary>
        /// Text captured just before a "Clear_current_str" command empties the field; when
        /// non-empty, the IME_F30 handler reports against the auto keyword list instead of the
        /// history list.
        /// </summary>
        private string keywordsBeforeClear = "";
        /// <summary>
        /// Time of the last handled key that reached the end of KeyEventHandler, in the key event's
        /// own units, used for the 300 Up-key window.
        /// </summary>
        private uint lastKeyTime = 0;
        public InputField Inputfield
        {
            get { return inputfield; }
        }
        public bool IsImeShow
        {
            get { return isIMEShow; }
        }

        /// <summary>
        /// This class sets the flag in ProcessDone and clears it when the panel reappears; other
        /// classes may read or write it.
        /// </summary>
        public bool IsDoneKeyPressed
        {
            set { isDoneKeyPressed = value; }
            get { return isDoneKeyPressed; }
        }
        public EntryView(View parent, MainView mainview)
        {
            parentView = parent;
            mainView = mainview;
        }
        /// <summary>
        /// Subscribes the same four handlers that DestoryView removes, then builds the views, so
        /// the mediator events reach this bar only after this call.
        /// </summary>
        public void RenderView()
        {
            SearchLogger.Log("RenderView");
            EventMediator.On(CommonDefine.Event.SHOW_AUTO_KEYWORDS, ShowAutoKeywords);
            EventMediator.On(CommonDefine.Event.EVENT_CHANGE_HIGH_CONTRAST, ChangeHighConstract);
            EventMediator.On(CommonDefine.Event.EVENT_CHANGE_LANGUAGE, LangChange);
            EventMediator.On(CommonDefine.Event.CLEAR_HISTORY_KEYWORDS, ClearHistoryKeywords);
            CreateEntryView();
        }

        public void ShowView()
        {
            SearchLogger.Log("ShowView");
            if (entryBg != null)
            {
                entryBg.Show();
            }
        }

        public void HideView()
        {
            SearchLogger.Log("HideView");
            if (entryBg != null)
            {
                SearchLogger.Log(" entryBg.Hide()");
                entryBg.Hide();
            }
        }
        /// <summary>
        /// Unsubscribes first so no mediator event reaches a handler once the field is disposed;
        /// the panel is hidden before the field is released, and the timer is stopped and unhooked
        /// so no pending tick fires.
        /// </summary>
        public void DestoryView()
        {
            SearchLogger.Log("DestoryView");
            EventMediator.Remove(CommonDefine.Event.SHOW_AUTO_KEYWORDS, ShowAutoKeywords);
            EventMediator.Remove(CommonDefine.Event.EVENT_CHANGE_HIGH_CONTRAST, ChangeHighConstract);
            EventMediator.Remove(CommonDefine.Event.EVENT_CHANGE_LANGUAGE, LangChange);
            EventMediator.Remove(CommonDefine.Event.CLEAR_HISTORY_KEYWORDS, ClearHistoryKeywords);
            if (inputfield)
            {
                inputfield.HideInputPanel();
                inputfield.Dispose();
                inputfield = null;
            }
            if (textChangedTimer != null)
            {
                textChangedTimer.Stop();
                textChangedTimer.Tick -= TextChangedTimer_Tick;
                textChangedTimer.Dispose();
                textChangedTimer = null;
            }
        }

        /// <summary>
        /// Requires CreateEntryView to have run, since inputfield is null before that.
        /// </summary>
        public void SetFocus()
        {
            SearchLogger.Log("set focus to entry view");
            SAFFocusMgr.GetInstance().SetFocus(inputfield);
        }
        public string GetInputText()
        {
            return inputfield.Text;
        }

        public void SetInputText(string keyword)
        {
            inputfield.Text = keyword;
        }

        private void CreateEntryView()
        {
            // The container is ENTRY_H + IME_H tall but placed at window height minus ENTRY_H, so
            // only the ENTRY_H strip is on screen until the panel layout event slides it up.
            entryBg = new View();
            entryBg.Size2D = new Size2D(Window.Instance.Size.Width, CommonDefine.ENTRY_H + CommonDefine.IME_H);
            entryBg.Position = new Position(0, Window.Instance.Size.Height - CommonDefine.ENTRY_H, 0);
            parentView.Add(entryBg);
            // The 13-pixel shadow image sits at y = -13, just above the container's top edge.
            var shadow = new View();
            shadow.BackgroundImage = ResourceManager.SE_SEARCH_BG;
            shadow.Size2D = new Size2D(Window.Instance.Size.Width, 13);
            shadow.Position2D = new Position2D(0, 0 - 13);
            entryBg.Add(shadow);

            entryBoxView = new View();

            entryBoxView.Size2D = new Size2D(Window.Instance.Size.Width, CommonDefine.ENTRY_H);

            // Must follow the creation of entryBoxView, because the handler sets its background;
            // later contrast changes arrive through EVENT_CHANGE_HIGH_CONTRAST.
            ChangeHighConstract(TVStatusGetter.Instance.GetHighContrast());
            entryBg.Add(entryBoxView);

            // The 1244 by 64 field is centered in the strip: on a 1920-wide window x = (1920 -
            // 1244) / 2 = 338, and y = (ENTRY_H - 64) / 2.
            inputfield = new Tizen.TV.NUI.InputField("C_InputField_White")
            {
                Position2D = new Position2D((Window.Instance.Size.Width - 1244) / 2, (CommonDefine.ENTRY_H - 64) / 2),
                Size2D = new Size2D(1244, 64),
                HintText = GetHintText(),
                HintTextColor = new Color(0, 0, 0, 0.5f),
                Focusable = true
            };
            inputfield.Name = "searchInputfield";
            inputfield.AutoCapitalType = (InputField.AutoCapitalTypes.None);
            entryBoxView.Add(inputfield);
            // Cancel and LanguageChanged meta keys start disabled; TextChangedTimer_Tick enables
            // them when a search runs, and the empty-text path in TextChangedEvent disables them
            // again.
            inputfield.EnableMetaKeyAtInputPanel(false, (InputField.InputPanelMetaKey.Cancel | InputField.InputPanelMetaKey.LanguageChanged));

            inputfield.StateChangedEvent += StateChangedEvent;
            inputfield.TextChangedEvent += TextChangedEvent;
            inputfield.InputPanelInputEvent += InputPanelInputEvent;
            inputfield.InputPanelVisibleEvent += InputPanelVisibleEvent;
            inputfield.MaximumLengthOfTextReachedEvent += MaximumLengthOfTextReachedEvent;
            inputfield.KeyEvent += KeyEventHandler;
            inputfield.InputPanelSpecificCommandEvent += InputPanelSpecificCommandEvent;
            inputfield.InputPanelLayoutChangedEvent += InputPanelLayoutChangedEvent;
            inputfield.FocusGained += OnFocusGain;
            inputfield.FocusLost += OnFocusLost;
        }
        /// <summary>
        /// Handler for EVENT_CHANGE_LANGUAGE; the argument is ignored and the hint is recomputed
        /// from the current country and language.
        /// </summary>
        public void LangChange(object o)
        {
            SearchLogger.Log("language changed for entry view");
            inputfield.HintText = GetHintText();
        }
        /// <summary>
        /// Picks the hint resource by locale: country "US" with one of the listed English codes
        /// gives COM_SID_ENTER_PROGRAM_MOVIE_SARECH_TV_CH_APP, any other country with Korean or a
        /// listed English code gives COM_SID_ENTER_TITLE_APP_GAME_VIDEO_URL, and all remaining
        /// cases give COM_TV_SID_ENTER_SEARCH_KEYWORD.
        /// </summary>
        private string GetHintText()
        {
            SearchLogger.Log("Resources.Culture.DisplayName = " + TextResources.Resources.Culture.DisplayName
                + ", Resources.Culture.englishName = " + TextResources.Resources.Culture.EnglishName);
            string hintText = TextResources.Resources.COM_SID_ENTER_PROGRAM_MOVIE_SARECH_TV_CH_APP;
            string country = TVStatusGetter.Instance.GetCountrycode();
            string language = TVStatusGetter.Instance.GetLanguage();
            if (country == "US")
            {
                if (language == "en_US" || language == "en_GB" || language == "en-AU")
                {
                    hintText = TextResources.Resources.COM_SID_ENTER_PROGRAM_MOVIE_SARECH_TV_CH_APP;
                }
                else
                {
                    hintText = TextResources.Resources.COM_TV_SID_ENTER_SEARCH_KEYWORD;
                }
            }
            else
            {
                if (language == "ko_KR" || language == "en_US" || language == "en_GB" || language == "en-AU")
                {
                    hintText = TextResources.Resources.COM_SID_ENTER_TITLE_APP_GAME_VIDEO_URL;
                }
                else
                {
                    hintText = TextResources.Resources.COM_TV_SID_ENTER_SEARCH_KEYWORD;
                }
            }

            // Checked last, so when the store app is the caller it overrides every locale choice
            // above.
            if (CommonSearch.callerID == TVStatusGetter.Instance.GetStoreAppName())
            {
                hintText = TextResources.Resources.COM_TV_SID_ENTER_SEARCH_KEYWORD;
            }
            SearchLogger.Log("hint text : " + hintText);
            return hintText;
        }
        private void OnFocusLost(object sender, EventArgs e)
        {
            SearchLogger.Log("input box lost focus");
        }

        private void OnFocusGain(object sender, EventArgs e)
        {
            SearchLogger.Log("input box focus in");
        }

        /// <summary>
        /// Keeps the bar directly above the panel: the slide target is the panel's top Y minus
        /// ENTRY_H, so for instance a panel top at 700 with ENTRY_H of 100 moves the bar to 600.
        /// </summary>
        private void InputPanelLayoutChangedEvent(object sender, InputField.InputPanelLayoutChangedEventArgs e)
        {
            SearchLogger.Log("e.NewLayout.Height: " + e.NewLayout.Height);
            SearchLogger.Log("e.NewLayout.Y: " + e.NewLayout.Y);
            ViewAnimation.Instance.EntryViewSlide(entryBg, e.NewLayout.Y - CommonDefine.ENTRY_H);
        }
        /// <summary>
        /// Only real transitions act: entering Selected sends highlight data and opens the panel,
        /// entering Disabled closes it, and other states are only logged.
        /// </summary>
        private void StateChangedEvent(object sender, InputField.StateChangedEventArgs e)
        {
            InputField inputField = sender as InputField;
            if (inputField == null)
            {
                SearchLogger.Log("inputField == null, return");
                return;
            }
            SearchLogger.Log("PreviousState: " + e.PreviousState);
            SearchLogger.Log("CurrentState: " + e.CurrentState);
            if (e.PreviousState == e.CurrentState)
            {
                SearchLogger.Log("state did not change, do nothing, return");
                return;
            }

            if (e.CurrentState == InputField.States.Selected)
            {
                int autokeywordsCount = AutoKeywordCollection.Instance.Length;
                SearchLogger.Log("inputfield.Text.Length : " + inputfield.Text.Length);
                SearchLogger.Log("autokeywords count : " + autokeywordsCount);
                SearchLogger.Log("is chinese input : " + TVStatusGetter.Instance.IsChineseKeyboard().ToString());
                string specificDataStr;
                // The "IMEHighlight=4" variant is chosen only when the field has text, auto
                // keywords are loaded and the keyboard is not Chinese; every other case sends
                // "IMEHighlight=2".
                if (inputfield.Text.Length > 0 && autokeywordsCount > 0
                    && !TVStatusGetter.Instance.IsChineseKeyboard())
                {
                    specificDataStr = "IMEHighlight=4" +
                        "&" + "ignorecaller=1";
                }
                else
                {
                    specificDataStr = "IMEHighlight=2" +
                    "&" + "ignorecaller=1";
                }
                SearchLogger.Log("send specificDataStr to ime data : " + specificDataStr);
                inputfield.SendSpecificDataToInputPanel(specificDataStr);
                inputField.ShowInputPanel();
            }
            else if (e.CurrentState == InputField.States.Disabled)
            {
                inputfield.HideInputPanel();
            }
        }

        /// <summary>
        /// Acts only when the reported visibility differs from isIMEShow, so repeated shown or
        /// hidden reports are logged and ignored.
        /// </summary>
        private void InputPanelVisibleEvent(object sender, InputField.InputPanelVisibleEventArgs e)
        {
            SearchLogger.Log("ime panel visible state: " + e.IsInputPanelVisible);
            if (e.IsInputPanelVisible)
            {
                Interop.Streamline.AnnotateChannelColor(1015u, Interop.Streamline.AnnotateColor.Blue, "ime panel shown");
                Interop.Streamline.AnnotateChannelEnd(1015u);
                isDoneKeyPressed = false;
                if (isIMEShow)
                {
                    SearchLogger.Log("ime panel has in visible statue");
                }
                else
                {
                    SearchLogger.Log("re-set flags");
                    // The flag must be set before SetImeKeywords, which returns early while it is
                    // false. Resetting enterPoint to "all" stops TextChangedEvent from skipping
                    // later typing as voice, Bixby or recent input.
                    isIMEShow = true;
                    MainView.mainViewData.enterPoint = "all";
                    ResetIME();
                    SetImeKeywords();
                    // PG001 goes out on each hidden-to-shown transition unless the store app is
                    // the caller.
                    if (CommonSearch.callerID != TVStatusGetter.Instance.GetStoreAppName())
                    {
                        KpiLogger.Instance.SendKpiPG001();
                    }
                }
            }
            else
            {
                if (isIMEShow)
                {
                    SearchLogger.Log("re-set flags");
                    isIMEShow = false;
                }
                else
                {
                    SearchLogger.Log("ime panel is not in visible statue,return");
                }
            }
        }

        /// <summary>
        /// Debounces typing: every change stops the timer, and only a change that passes the checks
        /// below restarts it, so the search requests fire 100 ms after the last accepted change.
        /// </summary>
        private void TextChangedEvent(object sender, InputField.TextChangedEventArgs e)
        {
            Interop.Streamline.AnnotateChannelColor(1015u, Interop.Streamline.AnnotateColor.Green, "inputed keyword");
            Interop.Streamline.AnnotateChannelEnd(1015u);
            if (textChangedTimer == null)
            {
                // Create the Timer with 100 millisecond interval
                textChangedTimer = new Timer(100);
                textChangedTimer.Tick += TextChangedTimer_Tick;
            }
            // Because Stop runs before the early returns below, any of them also cancels a tick
            // still pending from an earlier change.
            textChangedTimer.Stop(); // Stop any existing timer 
            SearchLogger.Log("inputed keyword");
            InputField inputField = sender as InputField;
            string curText = inputfield.Text.Trim();
            SearchLogger.Log("current text: [" + curText + "]");
            // Compares trimmed text, so "abc" followed by "abc " counts as no change.
            if (preText == curText)
            {
                SearchLogger.Log("preText is same to current text");
                return;
            }
            else
            {
                preText = curText;
            }
            SearchLogger.Log("MainView.mainViewData.enterPoint = " + MainView.mainViewData.enterPoint);
            // Text that arrives with the Bixby, voice or recent enter point is not searched here;
            // voice text is still reported through EV003.
            if (MainView.mainViewData.enterPoint == "bixby_search")
            {
                SearchLogger.Log("it is Bixby search, return");
                return;
            }
            else if (MainView.mainViewData.enterPoint == "voice")
            {
                SearchLogger.Log("it is voice search, return");
                KpiLogger.Instance.SendKpiEV003(inputfield.Text);
                return;
            }
            else if (MainView.mainViewData.enterPoint == "firstscreen_recent")
            {
                SearchLogger.Log("it is recent search, return");
                return;
            }


            if (!FunctionProvider.Instance.CheckNetwork() || !FunctionProvider.Instance.CheckSmartHub())
            {
                SearchLogger.Log("-----network or smarthub error!!!");
                return;
            }

            // Old auto keywords and path rule parameters are cleared before either branch below,
            // so a later panel refresh does not carry suggestions for the previous text.
            AutoKeywordCollection.Instance.ClearAll();
            AutoKeywordCollection.Instance.inputKeyword = "";
            if (PathRuleCallback.paramData != null && PathRuleCallback.paramData["Paramters"] != null)
            {
                PathRuleCallback.paramData["Paramters"].Clear();
            }
            GC.Collect();
            // For an emptied field the meta keys are disabled again, results are cleared and the
            // panel switches back to history keywords without starting a search.
            if (curText == "")
            {
                SearchLogger.Log("-----curText is empty!!!");
                inputfield.EnableMetaKeyAtInputPanel(false, (InputField.InputPanelMetaKey.Cancel | InputField.InputPanelMetaKey.LanguageChanged));
                EventMediator.Trigger(CommonDefine.Event.EVENT_CLEAR_RESULT);
                SetImeKeywords();
                return;
            }

            textChangedTimer.Start();
        }

        /// <summary>
        /// Only logs the current and maximum lengths.
        /// </summary>
        private void MaximumLengthOfTextReachedEvent(object sender, InputField.MaximumLengthTextReachedEventArgs e)
        {
            InputField inputField = sender as InputField;
            SearchLogger.Log("Text Length[" + inputfield.Text.Length + "] Max Text Length [" + inputfield.MaximumLengthOfText + "]");
            SearchLogger.Log("Exceed the maxmimum text length");
        }
        /// <summary>
        /// Handles private commands from the panel; IME_F29 and IME_F31 are ignored, and commands
        /// not listed here have no effect.
        /// </summary>
        private void InputPanelSpecificCommandEvent(object sender, InputField.InputPanelSpecificCommandEventArgs e)
        {
            SearchLogger.Log("Private Command is " + e.Command);
            if (e.Command == "IME_F29")
            {
                return;
            }
            else if (e.Command == "IME_F30")
            {
                string position = "";
                // Position is the 1-based index of the committed text in the chosen list, then the
                // list size: text at index 2 of 5 keywords gives "3_5", and text not in the list
                // gives IndexOf -1 and so "0_5".
                if (keywordsBeforeClear != "")
                {
                    var keywords = AutoKeywordCollection.Instance.preAutokeywords;
                    int index = keywords.IndexOf(inputfield.Text) + 1;
                    position = index + "_" + keywords.Count;
                    KpiLogger.Instance.SendKpiEV005(keywordsBeforeClear, inputfield.Text, position);

                }
                else
                {
                    var keywords = HistoryKeywordCollection.Instance.GetHistoryKeywords();
                    int index = keywords.IndexOf(inputfield.Text) + 1;
                    position = index + "_" + keywords.Count;
                    KpiLogger.Instance.SendKpiEV002(inputfield.Text, position);
                }

                /*
                 * Using Private command is causing crash since ISF calls back async for Done event.
                 * Instead of using Private command, Catching ASyncEvent from ISF by using C# code.
                 */
                Tizen.TV.NUI.EventService.Instance.ASyncEvent +=
                    (object s, EventArgs o) =>
                    {
                        ProcessDone();
                    };
            }
            else if (e.Command == "IME_F31")
            {
                return;
            }
            else if (e.Command == "IME_F34")
            {
                // Clears history and auto keywords together, then resends the panel list so it
                // reflects the cleared collections.
                HistoryKeywordCollection.Instance.ClearAllHistoryKeyword();
                AutoKeywordCollection.Instance.ClearAll();
                SetImeKeywords();
            }
            else if (e.Command == "Clear_current_str")
            {
                // The pre-clear text is kept for the IME_F30 report before the field is emptied.
                keywordsBeforeClear = inputfield.Text;
                SetInputText("");
            }
        }
        /// <summary>
        /// Handler for CLEAR_HISTORY_KEYWORDS; the panel list is resent only when the field is
        /// empty, since only then does SetImeKeywords send history.
        /// </summary>
        private void ClearHistoryKeywords(object o)
        {
            HistoryKeywordCollection.Instance.ClearAllHistoryKeyword();
            if (inputfield.Text == "")
            {
                SetImeKeywords();
            }
        }
        /// <summary>
        /// Done commits the search through ProcessDone and Cancel leaves common search; both first
        /// send a KPI with the current text, and LanguageChanged is only logged.
        /// </summary>
        private void InputPanelInputEvent(object sender, InputField.InputPanelInputEventArgs e)
        {
            SearchLogger.Log("e.MetaKey : " + e.MetaKey);
            switch (e.MetaKey)
            {
                case InputField.InputPanelMetaKey.Done:
                    SearchLogger.Log("InputPanel Done metaKey is pressed");
                    KpiLogger.Instance.SendKpiEV006(inputfield.Text);
                    ProcessDone();
                    break;
                case InputField.InputPanelMetaKey.Cancel:
                    SearchLogger.Log("InputPanel Cancel metaKey is pressed");
                    KpiLogger.Instance.SendKpiEV001(inputfield.Text, "cancel_return");
                    EventMediator.Trigger(CommonDefine.Event.EXIT_COMMON_SEARCH);
                    break;
                case InputField.InputPanelMetaKey.LanguageChanged:
                    SearchLogger.Log("InputPanel LanguageChanged metaKey is pressed");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Returning true consumes the key, and only key-down events are handled. An Up press
        /// within 300 of the stored time is swallowed, e.g. times 800 then 1000 differ by 200 so
        /// the second is blocked; a slower Up leaves the switch, stores its time and commits
        /// through ProcessDone when results exist.
        /// </summary>
        private bool KeyEventHandler(object sender, View.KeyEventArgs e)
        {
            SearchLogger.Log("e.Key.State : " + e.Key.State);
            SearchLogger.Log("e.Key.KeyPressedName : " + e.Key.KeyPressedName);
            View view = sender as View;
            if (e.Key.State == Key.StateType.Down)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "Up":
                        if (e.Key.Time - lastKeyTime < 300)
                        {
                            SearchLogger.Log("----- Block ----- continue ----- pressed ----- UP ----- key ----- " + (e.Key.Time - lastKeyTime));
                            lastKeyTime = e.Key.Time;
                            return true;
                        }
                        break;
                    case "Down":
                        SearchLogger.Log("press down key");
                        EventMediator.Trigger(CommonDefine.Event.EVENT_CLEAR_RESULT);
                        // Clears the hardware keyboard flag, empties the field and reopens the
                        // panel; Return below does the same.
                        Vconf.SetBool("memory/isf/hw_keyboard_input_detected", false);
                        SetInputText("");
                        inputfield.ShowInputPanel();
                        return true;
                    case "XF86Back":
                        EventMediator.Trigger(CommonDefine.Event.EVENT_CLEAR_RESULT);
                        // With the panel open, Back exits common search; with it closed, Back
                        // clears the text and reopens the panel the same way as Down.
                        if (isIMEShow)
                        {
                            KpiLogger.Instance.SendKpiEV001(inputfield.Text, "cancel_return");
                            EventMediator.Trigger(CommonDefine.Event.EXIT_COMMON_SEARCH);
                        }
                        else
                        {
                            Vconf.SetBool("memory/isf/hw_keyboard_input_detected", false);
                            SetInputText("");
                            inputfield.ShowInputPanel();
                        }
                        return true;
                    case "Return":
                        EventMediator.Trigger(CommonDefine.Event.EVENT_CLEAR_RESULT);
                        Vconf.SetBool("memory/isf/hw_keyboard_input_detected", false);
                        SetInputText("");
                        inputfield.ShowInputPanel();
                        return true;
                    case "XF86Search":
                        // Closes common search only when the search-all app is the caller, but the
                        // key is consumed either way.
                        if (CommonSearch.callerID == TVStatusGetter.Instance.GetSearchAllAppName())
                        {
                            EventMediator.Trigger(CommonDefine.Event.EXIT_COMMON_SEARCH);
                        }
                        return true;
                    case "XF86Exit":
                        // Returns false so the Exit key goes on to other handlers after the flag
                        // and KPI are set.
                        mainView.isPressExitKey = true;
                        KpiLogger.Instance.SendKpiEV001(inputfield.Text, "exit");
                        return false;
                    default:
                        return false;
                }
                lastKeyTime = e.Key.Time;
                if (FullSearchCollection.Instance.ModelSize > 0)
                {
                    KpiLogger.Instance.SendKpiEV004(inputfield.Text);
                    ProcessDone();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Commits the current text: without network or Smart Hub it stops, otherwise it closes the
        /// panel, adds the text to history and moves focus to the full search view when that holds
        /// results. Reached from the Done meta key, the IME_F30 async event and an unblocked Up
        /// key.
        /// </summary>
        private void ProcessDone()
        {
            SearchLogger.Log("begain");
            if (!FunctionProvider.Instance.CheckNetwork() || !FunctionProvider.Instance.CheckSmartHub())
            {
                SearchLogger.Log("-----network or smarthub error!!!");
                return;
            }
            isDoneKeyPressed = true;
            inputfield.HideInputPanel();
            HistoryKeywordCollection.Instance.AddHistoryKeyword(inputfield.Text);
            if (FullSearchCollection.Instance.ModelSize > 0)
            {
                mainView.fullSearchViewInstance.SetFocus();
            }
            else
            {
                SearchLogger.Log("search results is empty now");
            }
        }

        private void ResetIME()
        {
            // Sent each time the panel goes from hidden to shown, before the keyword list, with
            // the search-all app name as caller.
            string specificDataStr = "layouttype=1" + "&" + "entrylimit=255&action=clearall_for_voice_commit&caller=" +
                    TVStatusGetter.Instance.GetSearchAllAppName();
            SearchLogger.Log("send specificDataStr to ime data : " + specificDataStr);
            inputfield.SendSpecificDataToInputPanel(specificDataStr);
        }
        /// <summary>
        /// Byte count under Encoding.Default, used to keep the panel data string within 255 bytes.
        /// </summary>
        private int GetByteLength(string input)
        {
            return Encoding.Default.GetByteCount(input);
        }

        /// <summary>
        /// Sends history keywords when the field is empty and up to AUTO_KEYWORDS_MAX auto keywords
        /// otherwise, with no auto keywords for the Chinese keyboard. Does nothing while the panel
        /// is flagged hidden.
        /// </summary>
        private void SetImeKeywords()
        {
            if (!IsImeShow)
            {
                SearchLogger.Log("ime panel hide , do not show keywords");
                return;
            }
            SearchLogger.Log("inputfield.Text : " + inputfield.Text);
            int max_limit = 255;
            List<string> keywords = new List<string>();
            if (inputfield.Text == "")
            {
                SearchLogger.Log("keywords is empty, need show history keywords");
                isAutoKeywordsShown = false;
                keywords = HistoryKeywordCollection.Instance.GetHistoryKeywords();
                for (int i = 0; i < keywords.Count; i++)
                {
                    SearchLogger.Log("his keyword[" + i + "] " + keywords[i].ToString());
                }
            }
            else
            {
                SearchLogger.Log("keywords is not empty, need show auto keywords");
                isAutoKeywordsShown = true;
                if (TVStatusGetter.Instance.IsChineseKeyboard())
                {
                    SearchLogger.Log("it is chinese keyboard , do not send auto keyword to ime panel");
                }
                else
                {
                    List<object> mList1 = AutoKeywordCollection.Instance.GetDataList();
                    int size = mList1.Count > AUTO_KEYWORDS_MAX ? AUTO_KEYWORDS_MAX : mList1.Count;
                    for (int i = 0; i < size; i++)
                    {
                        SearchLogger.Log("auto keyword[" + i + "] " + mList1[i].ToString());
                        keywords.Add(mList1[i].ToString());
                    }
                }
            }
            string specificDataStr = "ignorecaller=1&autoword=";
            // Two-character separator placed between keywords; each of its characters counts one
            // byte in the length check.
            string seperateKey = (Convert.ToChar(7).ToString() + Convert.ToChar(6).ToString());
            for (int i = 0; i < keywords.Count; ++i)
            {
                string key = keywords[i].ToString();
                key = Regex.Replace(key, "&quot;", "\"");
                // '&' separates fields in the data string sent to the panel, so it becomes a space
                // and a keyword cannot open a new field. The &quot; replacement runs first so its
                // '&' is not turned into a space.
                key = Regex.Replace(key, "&", " ");
                // The first keyword is appended without a length check, so a single long keyword
                // can push the string past max_limit. Later ones are checked: the prefix is 24
                // bytes, a 200-byte first keyword makes 224, and a 30-byte second keyword gives
                // 224 + 2 + 30 = 256 > 255, so it and every keyword after it are dropped.
                if (i == 0)
                {
                    specificDataStr = specificDataStr + key;
                }
                else
                {
                    if (GetByteLength(specificDataStr) + GetByteLength(seperateKey) + GetByteLength(key) > max_limit)
                    {
                        SearchLogger.Log("send specificDataStr's length can not over : " + max_limit);
                        break;
                    }
                    specificDataStr = specificDataStr + seperateKey + key;
                }
            }
            SearchLogger.Log("send specificDataStr to ime data : " + specificDataStr);
            SearchLogger.Log("send specificDataStr to ime data length : " + GetByteLength(specificDataStr));
            // A failure to send is logged and swallowed, so callers never see it.
            try
            {
                inputfield.SendSpecificDataToInputPanel(specificDataStr);
            }
            catch (Exception e)
            {
                SearchLogger.Log("got exception error : " + e.Message);
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                return;
            }
        }

        /// <summary>
        /// Handler for SHOW_AUTO_KEYWORDS; the argument is ignored.
        /// </summary>
        private void ShowAutoKeywords(object o)
        {
            SetImeKeywords();
        }

        /// <summary>
        /// Expects a boxed int, since the unboxing cast throws for anything else; 1 gives an opaque
        /// black background and any other value the SE_INPUT_BG image.
        /// </summary>
        private void ChangeHighConstract(object o)
        {
            int value = (int)o;
            SearchLogger.Log("value = " + value);
            if (value == 1)
            {
                entryBoxView.ClearBackground();
                entryBoxView.BackgroundColor = new Color(0, 0, 0, 1);
            }
            else
            {
                entryBoxView.BackgroundImage = ResourceManager.SE_INPUT_BG;
            }
        }

        /// <summary>
        /// Returning false ends the timer after this one tick, and the next accepted text change
        /// starts it again. Clears the TTS block flag where the field has that property, re-enables
        /// the meta keys, then clears results, shows loading and requests results and auto keywords
        /// for the current text.
        /// </summary>
        private bool TextChangedTimer_Tick(object source, Timer.TickEventArgs e)
        {
            SearchLogger.Log("start ~~~~~~~~~");
            if (inputfield == null)
            {
                SearchLogger.Log("inputfield == null , return");
                return false;
            }
            try
            {
                if (FunctionProvider.Instance.ContainProperty(mainView.entryViewInstance.Inputfield, "StateEnabelBlockPlayTts"))
                {
                    mainView.entryViewInstance.Inputfield.StateEnabelBlockPlayTts = false;
                }
            }
            catch (Exception err)
            {
                SearchLogger.Log("Exception: " + err);
            }
            inputfield.EnableMetaKeyAtInputPanel(true, (InputField.InputPanelMetaKey.Cancel | InputField.InputPanelMetaKey.LanguageChanged));
            EventMediator.Trigger(CommonDefine.Event.EVENT_CLEAR_RESULT);
            EventMediator.Trigger(CommonDefine.Event.EVENT_SHOW_LOADING);
            // When the store app is the caller, app data is requested; every other caller gets a
            // best-match request.
            if (CommonSearch.callerID != TVStatusGetter.Instance.GetStoreAppName())
            {
                FullSearchCollection.Instance.RequestBestMatch(inputfield.Text);
            }
            else
            {
                FullSearchCollection.Instance.RequestAppsData(inputfield.Text);
            }
            AutoKeywordCollection.Instance.RequestAutoKeywords(inputfield.Text);
            return false;
        }

    }
}
