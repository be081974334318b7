/*
 * Bridges Bixby voice path-rule callbacks to the common search UI. The Bixby client calls
 * OnPathRuleInfoReceived first, which stores the utterance in shared static PathRuleCallback
 * fields, and then OnStateReceived, which keeps the State and routes by path-rule id: some ids
 * exit or show the view, some forward the State to the chooser through EventMediator, and search
 * ids go through ParseParameterData into the shared paramData before ParseBixbySearch starts a
 * compound search. When the search side later raises PROCESS_BIXBY_NLG, ProcessNLG uses the stored
 * State to send an NLG request and the final SUCCESS response.
 */
using Tizen.Uix.Bixby;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.TV.Service.SAF;
using LitJson;
using Interop;
using System;
namespace Tizen.TV.Service.CommonSearch
{
    /// <summary>
    ///  class of BixbyCallback
    /// </summary>
    ///
    class BixbyCallback : IPathRuleCallback
    {
        /// <summary>
        /// View whose chooser, full-search and entry sub-views are read for screen state and driven
        /// when a search starts.
        /// </summary>
        MainView mainView = null;
        /// <summary>
        /// Most recent State from OnStateReceived; ProcessNLG returns early while this is still
        /// null and builds its NLG request from its ids.
        /// </summary>
        State state = null;
        /// <summary>
        /// Each construction replaces the static PathRuleCallback.paramData with an object holding
        /// an empty "Paramters" array, then subscribes ProcessNLG to PROCESS_BIXBY_NLG.
        /// </summary>
        public BixbyCallback(MainView mainView)
        {
            this.mainView = mainView;
            PathRuleCallback.paramData = new JsonData();
            PathRuleCallback.paramData["Paramters"] = new JsonData();
            // The key must be an array before ParseParameterData calls Count, Clear and Add on it.
            PathRuleCallback.paramData["Paramters"].SetJsonType(JsonType.Array);
            EventMediator.On(CommonDefine.Event.PROCESS_BIXBY_NLG, new _EventHandler(ProcessNLG));
        }

        /// <summary>
        /// Reports the current screen to Bixby by precedence: either chooser-exit flag wins, then
        /// focus on the full search list, otherwise the initial state name.
        /// </summary>
        public ScreenStateInfo OnScreenStateRequested()
        {
            SearchLogger.Log("OnScreenStateRequested");
            string viewName = "";
            if (mainView.chooserViewInstance.isChooserViewEixted || mainView.chooserViewInstance.isLowConfidentChooserExited)
            {
                viewName = "ContentChooser";
            }
            else if (mainView.fullSearchViewInstance.isSearchListFocused)
            {
                viewName = "SearchAllResultPage";
            }
            else
            {
                viewName = "SearchALLIntialState";
            }
            SearchLogger.Log("CurrentView viewName = " + viewName);
            if (viewName != "")
            {
                return new ScreenStateInfo(viewName);
            } else
                return null;
        }

        /// <summary>
        /// Logs the path-rule details and keeps the utterance for the search that OnStateReceived
        /// may start afterwards.
        /// </summary>
        public void OnPathRuleInfoReceived(Tizen.Uix.Bixby.PathRuleInfo pathRuleInfo)
        {
            SearchLogger.Log("begin");
            // Marks the session as entered through voice search before any state arrives.
            MainView.mainViewData.enterPoint = "bixby_search";
            if (CommonSearch.performanceText != null)
            {
                CommonSearch.performanceText.Add("[" + TimeMgr.GetCurUtcTimeMillisecond() + "] Bixby callback received");
            }
            SearchLogger.Log("pathRuleInfo.Apps = " + pathRuleInfo.Apps);
            SearchLogger.Log("pathRuleInfo.ExecutionType = " + pathRuleInfo.ExecutionType);
            SearchLogger.Log("pathRuleInfo.Intent ==== " + pathRuleInfo.Intent);

            SearchLogger.Log("pathRuleInfo.IsCalleePathRule = " + pathRuleInfo.IsCalleePathRule.ToString());
            SearchLogger.Log("pathRuleInfo.IsFromSimulator = " + pathRuleInfo.IsFromSimulator.ToString());
            SearchLogger.Log("pathRuleInfo.IsRoot =" + pathRuleInfo.IsRoot.ToString());
            SearchLogger.Log("pathRuleInfo.PathRuleId = " + pathRuleInfo.PathRuleId);
            SearchLogger.Log("pathRuleInfo.PathRuleName = " + pathRuleInfo.PathRuleName);
            SearchLogger.Log("pathRuleInfo.SampleUtterance = " + pathRuleInfo.SampleUtterance);
            SearchLogger.Log("pathRuleInfo.Utterance = " + pathRuleInfo.Utterance);
            SearchLogger.Log("pathRuleInfo.States = " + pathRuleInfo.States);

            // Each app is described inside its own try, so one failing app is logged and the loop
            // goes on to the next.
            foreach (var app in pathRuleInfo.Apps)
            {
                try
                {
                    SearchLogger.Log("pathRuleInfo.Apps  app.AppName = " + app.AppName);
                    app.DescribeContents("");
                }
                catch (Exception e)
                {
                    SearchLogger.Log("Exception " + e);
                    global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                }
            }
            // ParseBixbySearch later reads this as the search text, so it must be set before the
            // matching state is handled.
            PathRuleCallback.utterance = pathRuleInfo.Utterance;
        }
        /// <summary>
        /// Stores the state for ProcessNLG, logs every parameter and criteria handler, then
        /// dispatches on the path-rule id. An id that is null or empty stops here without sending
        /// any response.
        /// </summary>
        public void OnStateReceived(State state)
        {
            SearchLogger.Log("begin");
            // Marks entry to this handler in a Streamline annotation channel, which is opened and
            // closed right away.
            Interop.Streamline.AnnotateChannelColor((uint)1016, Interop.Streamline.AnnotateColor.Green, "enter to the OnStateReceived");
            Interop.Streamline.AnnotateChannelEnd((uint)1016);
            this.state = state;
            MainView.mainViewData.enterPoint = "bixby_search";
            SearchLogger.Log("state.AppName = " + state.AppName);
            SearchLogger.Log("state.IsExecuted = " + state.IsExecuted.ToString());
            SearchLogger.Log("state.IsLandingState = " + state.IsLandingState.ToString());
            SearchLogger.Log("state.IsLastState = " + state.IsLastState.ToString());
            SearchLogger.Log("state.Parameters = " + state.Parameters);
            SearchLogger.Log("state.PathRuleId = " + state.PathRuleId);
            SearchLogger.Log("state.SequenceNumber = " + state.SequenceNumber);
            SearchLogger.Log("state.StateId = " + state.StateId);
            SearchLogger.Log("state.SubIntent = " + state.SubIntent);
            if (state.Parameters != null)
            {
                SearchLogger.Log("state.Parameters != null ");
                // Logging only; the values kept for searching are copied in ParseParameterData.
                foreach (var par in state.Parameters)
                {
                    SearchLogger.Log("====================================");
                    SearchLogger.Log("par.CriteriaHandlers = " + par.CriteriaHandlers);
                    if (par.CriteriaHandlers != null)
                    {
                        foreach (var handle in par.CriteriaHandlers)
                        {
                            SearchLogger.Log("par.CriteriaHandlers handle.Type = " + handle.Type);
                            SearchLogger.Log("par.CriteriaHandlers handle.Value =" + handle.Value);
                            SearchLogger.Log("par.CriteriaHandlers handle.ValueType = " + handle.ValueType);
                            handle.DescribeContents("");
                        }
                    }

                    SearchLogger.Log("par.IsMandatory = " + par.IsMandatory.ToString());
                    SearchLogger.Log("par.ParameterName = " + par.ParameterName);
                    SearchLogger.Log("par.ParameterType =" + par.ParameterType);
                    SearchLogger.Log("par.SlotName =" + par.SlotName);
                    SearchLogger.Log("par.SlotType =" + par.SlotType);
                    SearchLogger.Log("par.SlotValue =" + par.SlotValue);
                    SearchLogger.Log("par.SlotValueType =" + par.SlotValueType);
                    SearchLogger.Log("====================================");
                }
            }
            if (state.PathRuleId != null && state.PathRuleId != "")
            {
                // Stores the raw id first; the grouped cases below overwrite it with their base
                // id, and ParseBixbySearch and ProcessNLG branch on this value.
                PathRuleCallback.pathruleID = state.PathRuleId;
                switch (state.PathRuleId)
                {
                    // Both search ids send no state response here; it is sent by ProcessNLG once
                    // the search side raises the NLG event.
                    case "TVSearchAll_1":
                    case "TVSearchAll_19":
                        SearchLogger.Log("state.PathRuleId = " + state.PathRuleId);
                        // 此处需要解析出参数
                        ParseParameterData(state);
                        ParseBixbySearch();
                        break;
                    // Variants of TVSearchAll_19 are mapped to it so ParseBixbySearch takes the
                    // chooser branch; ProcessNLG still reads the original id from the stored state
                    // to pick its parameter name.
                    case "TVSearchAll_26":
                    case "TVSearchAll_28":
                    case "TVSearchAll_30":
                    case "TVSearchAll_32":
                    case "TVSearchAll_34":
                        SearchLogger.Log("state.PathRuleId = " + state.PathRuleId + ", it is divided form TVSearchAll_19, handled as TVSearchAll_19");
                        PathRuleCallback.pathruleID = "TVSearchAll_19";
                        // 此处需要解析出参数
                        ParseParameterData(state);
                        ParseBixbySearch();
                        break;
                    // Variants of TVSearchAll_1 are mapped to it so ParseBixbySearch takes the
                    // full-search branch.
                    case "TVSearchAll_36":
                    case "TVSearchAll_37":
                    case "TVSearchAll_38":
                    case "TVSearchAll_39":
                    case "TVSearchAll_40":
                        SearchLogger.Log("state.PathRuleId = " + state.PathRuleId + ", it is divided form TVSearchAll_1, handled as TVSearchAll_1");
                        PathRuleCallback.pathruleID = "TVSearchAll_1";
                        // 此处需要解析出参数
                        ParseParameterData(state);
                        ParseBixbySearch();
                        break;
                    // Fires the exit event before reporting SUCCESS to Bixby.
                    case "TVSearchAll_16":
                        SearchLogger.Log("TVSearchAll_16 : exit search");
                        EventMediator.Trigger(CommonDefine.Event.EXIT_COMMON_SEARCH, null);
                        SearchLogger.Log("SendCommand SUCCESS");
                        PathRuleClient.SendCommand(new StateResponseCommand(StateResult.SUCCESS));
                        break;
                    case "TVSearchAll_18":
                        SearchLogger.Log("TVSerachAll_18 : Start search");
                        mainView.ShowView(false);
                        PathRuleClient.SendCommand(new StateResponseCommand(StateResult.SUCCESS));
                        break;
                    // Paging and selection ids are forwarded with the whole State to the chooser,
                    // and no response is sent from this class for them.
                    case "TVSearchAll_20":
                        SearchLogger.Log("TVSerachAll_20 : next page");
                        EventMediator.Trigger(CommonDefine.Event.CHOOSER_BIXBY_COMMOND, state);
                        break;
                    case "TVSearchAll_21":
                        SearchLogger.Log("TVSerachAll_21 : select the first one");
                        EventMediator.Trigger(CommonDefine.Event.CHOOSER_BIXBY_COMMOND, state);
                        break;
                    case "TVSearchAll_22":
                        SearchLogger.Log("TVSerachAll_22 : show me more");
                        EventMediator.Trigger(CommonDefine.Event.CHOOSER_BIXBY_COMMOND, state);
                        break;
                    case "TVSearchAll_24":
                        SearchLogger.Log("TVSerachAll_24 : previous,");
                        EventMediator.Trigger(CommonDefine.Event.CHOOSER_BIXBY_COMMOND, state);
                        break;
                    case "TVSearchAll_25":
                        SearchLogger.Log("TVSerachAll_25 : next");
                        EventMediator.Trigger(CommonDefine.Event.CHOOSER_BIXBY_COMMOND, state);
                        break;
                    // Ids not listed above get an immediate SUCCESS with no other action.
                    default:
                        SearchLogger.Log("default");
                        SearchLogger.Log("SendCommand SUCCESS");
                        PathRuleClient.SendCommand(new StateResponseCommand(StateResult.SUCCESS));
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the shared paramData array from the state's parameters, keeping only entries
        /// whose ParameterName and SlotValue are both non-empty. If a "cast" entry exists and no
        /// "title" entry does, a "title" entry with the cast's SlotValue is appended and
        /// isAddHardCodeTitle is set. Any exception is logged and swallowed, which can leave
        /// paramData partly filled.
        /// </summary>
        private void ParseParameterData(State state)
        {
            bool isHaveTitle = false;
            bool isHaveCast = false;
            int castIndex = -1;
            // Reset first so the flag never carries over from an earlier request, even when this
            // method returns early.
            PathRuleCallback.isAddHardCodeTitle = false;
            SearchLogger.Log("begin");
            try
            {
                // Clearing happens before the empty-input check, so a state without parameters
                // leaves an empty array instead of the previous request's data.
                if ((PathRuleCallback.paramData["Paramters"] != null) && (PathRuleCallback.paramData["Paramters"].Count > 0))
                {
                    SearchLogger.Log("Clear data[Paramters]");
                    PathRuleCallback.paramData["Paramters"].Clear();
                }

                if ((state.Parameters == null) || (!(state.Parameters.Count > 0)))
                {
                    SearchLogger.Log("bixby give empty data, return");
                    return;
                }
                for (int i = 0; i < state.Parameters.Count; i++)
                {
                    JsonData dataItem = new JsonData();

                    if ((!String.IsNullOrEmpty(state.Parameters[i].ParameterName)) && (!String.IsNullOrEmpty(state.Parameters[i].SlotValue)))
                    {
                        // Overwritten for each kept entry, so the final value depends only on the
                        // last kept parameter; when no entry is kept the flag keeps its earlier
                        // value.
                        if (FullSearchCollection.Instance.domainListSlotValue == state.Parameters[i].ParameterName.ToString())
                        {
                            PathRuleCallback.isChannelChooserSearch = true;
                        }
                        else
                        {
                            PathRuleCallback.isChannelChooserSearch = false;
                        }
                        dataItem["ParameterName"] = state.Parameters[i].ParameterName.ToString();
                        dataItem["SlotValue"] = state.Parameters[i].SlotValue.ToString();
                        if (PathRuleCallback.paramData["Paramters"] != null)
                        {
                            PathRuleCallback.paramData["Paramters"].Add(dataItem);
                        }
                        else
                        {
                            SearchLogger.Log("PathRuleCallback.paramData[\"Paramters\"] == null");
                        }
                    }
                }
                SearchLogger.Log("PathRuleCallback.isChannelChooserSearch " + PathRuleCallback.isChannelChooserSearch.ToString());
                if (PathRuleCallback.paramData["Paramters"] != null)
                {
                    SearchLogger.Log("Original Parameters data = " + PathRuleCallback.paramData["Paramters"].ToString());
                }
                if (PathRuleCallback.paramData["Paramters"] != null)
                {
                    // Only the last "cast" entry's index is kept when several appear.
                    for (int i = 0; i < PathRuleCallback.paramData["Paramters"].Count; i++)
                    {
                        if (!String.IsNullOrEmpty(PathRuleCallback.paramData["Paramters"][i]["ParameterName"].ToString()))
                        {
                            //parameterName
                            if (PathRuleCallback.paramData["Paramters"][i]["ParameterName"].ToString() == "title")
                            {
                                isHaveTitle = true;
                            }
                            if (PathRuleCallback.paramData["Paramters"][i]["ParameterName"].ToString() == "cast")
                            {
                                castIndex = i;
                                isHaveCast = true;
                            }
                        }
                    }

                    // Example: [{cast, X}] has no title, so it becomes [{cast, X}, {title, X}] and
                    // isAddHardCodeTitle is true; [{title, Y}, {cast, X}] is left as it is.
                    if (isHaveTitle)
                    {
                        SearchLogger.Log("has \"title\", no need add extra hard code parameter, return");
                        return;
                    }
                    else if (!isHaveTitle && isHaveCast) //no title, but cast, BUG_2017052226359
                    {
                        // add title, paramName as title, value as cast.SlotValue
                        JsonData dataItem = new JsonData();
                        if ((!String.IsNullOrEmpty(PathRuleCallback.paramData["Paramters"][castIndex]["ParameterName"].ToString())) && (!String.IsNullOrEmpty(PathRuleCallback.paramData["Paramters"][castIndex]["SlotValue"].ToString())))
                        {
                            dataItem["ParameterName"] = "title";
                            dataItem["SlotValue"] =  PathRuleCallback.paramData["Paramters"][castIndex]["SlotValue"].ToString();
                            PathRuleCallback.paramData["Paramters"].Add(dataItem);
                            SearchLogger.Log("Hard Code Parameters data = " + PathRuleCallback.paramData["Paramters"].ToString());
                            PathRuleCallback.isAddHardCodeTitle = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SearchLogger.Log("error : " + e);
                global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
            }
        }

        /// <summary>
        /// Starts the search for the mapped id. TVSearchAll_19 clears results and requests a
        /// compound search for the chooser; TVSearchAll_1 first fills the entry view's input field
        /// with the utterance and shows loading. Any other id does nothing.
        /// </summary>
        private void ParseBixbySearch()
        {
            SearchLogger.Log("pathruleID = " + PathRuleCallback.pathruleID);
            if (PathRuleCallback.pathruleID == "TVSearchAll_19")
            {
                SearchLogger.Log("it's chooser view");
                EventMediator.Trigger(CommonDefine.Event.EVENT_CLEAR_RESULT, null);
                // Uses the utterance from OnPathRuleInfoReceived and the array that
                // ParseParameterData just built.
                FullSearchCollection.Instance.RequestCompoundSearch(PathRuleCallback.utterance, PathRuleCallback.paramData);
            }
            else if (PathRuleCallback.pathruleID == "TVSearchAll_1")
            {                
                SearchLogger.Log("it's full search view");
                // If the view chain or its input field is null, no search is requested in this
                // branch at all.
                if (mainView != null && mainView.entryViewInstance != null && mainView.entryViewInstance.Inputfield != null)
                {
                    try
                    {
                        // The property is set only when present on the input field type, and a
                        // failure here is logged without stopping the search.
                        if (FunctionProvider.Instance.ContainProperty(mainView.entryViewInstance.Inputfield, "StateEnabelBlockPlayTts"))
                        {
                            mainView.entryViewInstance.Inputfield.StateEnabelBlockPlayTts = true;
                        }
                    }
                    catch (Exception e)
                    {
                        SearchLogger.Log("Exception: " + e);
                    }                    
                    // Fills the field and marks Done as pressed, so the entry view treats the
                    // voice text as submitted input before the search request goes out.
                    mainView.entryViewInstance.Inputfield.Text = PathRuleCallback.utterance;
                    mainView.entryViewInstance.Inputfield.EnableMetaKeyAtInputPanel(true, Tizen.TV.NUI.InputField.InputPanelMetaKey.Enter);
                    mainView.entryViewInstance.IsDoneKeyPressed = true;
                    EventMediator.Trigger(CommonDefine.Event.EVENT_CLEAR_RESULT, null);
                    EventMediator.Trigger(CommonDefine.Event.EVENT_SHOW_LOADING, null);
                    FullSearchCollection.Instance.RequestCompoundSearch(PathRuleCallback.utterance, PathRuleCallback.paramData);
                }
            }
        }
        /// <summary>
        /// Handler for PROCESS_BIXBY_NLG; the payload must be a JsonData with paramName, paramAttr
        /// and paramAttrValue keys. It builds an NLG request for the stored state, sends it, then
        /// sends the SUCCESS state response that the search cases in OnStateReceived held back.
        /// </summary>
        private void ProcessNLG(object o)
        {
            SearchLogger.Log("ProcessNLG begin ======================================");
            if (state == null)
            {
                SearchLogger.Log("no bixby informations, parameters, return");
                return;
            }
            JsonData data = o as JsonData;
            if (data == null)
            {
                SearchLogger.Log("data == null, return");
                return;
            }

            string paramName = data["paramName"].ToString();
            string paramAttr = data["paramAttr"].ToString();
            string paramAttrValue = data["paramAttrValue"].ToString();
            // Full-search variants replace the payload's parameter name with one chosen by the
            // original id; chooser variants get the same treatment only when the chooser reported
            // no result.
            if (PathRuleCallback.pathruleID == "TVSearchAll_1")
            {
                switch (state.PathRuleId)
                {
                    case "TVSearchAll_36":
                        paramName = "Searchtitle";
                        break;
                    case "TVSearchAll_37":
                        paramName = "Searchchannel";
                        break;
                    case "TVSearchAll_38":
                        paramName = "Searchgenrechannel";
                        break;
                    case "TVSearchAll_39":
                        paramName = "Searchcast";
                        break;
                    case "TVSearchAll_40":
                        paramName = "Searchkeyword";
                        break;
                }
            }
            else if (PathRuleCallback.pathruleID == "TVSearchAll_19" && ChooserView.isSearchNoResult)
            {
                switch (state.PathRuleId)
                {
                    case "TVSearchAll_26":
                        paramName = "Searchtitle";
                        break;
                    case "TVSearchAll_28":
                        paramName = "Searchchannel";
                        break;
                    case "TVSearchAll_30":
                        paramName = "Searchgenrechannel";
                        break;
                    case "TVSearchAll_32":
                        paramName = "Searchcast";
                        break;
                    case "TVSearchAll_34":
                        paramName = "Searchkeyword";
                        break;
                }
            }
            SearchLogger.Log("state.StateId:" + state.StateId + "  state.PathRuleId:" + state.PathRuleId + "  paramName:" + paramName + "  paramAttr:" + paramAttr + "  paramAttrValue:" + paramAttrValue);

            try
            {
                NlgRequestInfo nlgst = new NlgRequestInfo(state.StateId, state.PathRuleId);
                // The parameter is skipped only when all three values are empty. Example: ("", "",
                // "") is skipped, while ("Searchtitle", "", "") or ("", "", "v") is added.
                if (!(string.IsNullOrEmpty(paramName) && string.IsNullOrEmpty(paramAttr)) || !string.IsNullOrEmpty(paramAttrValue))
                {
                    nlgst.AddScreenParameter(paramName, paramAttr, paramAttrValue);
                }


                // The quantity hint is added only for chooser searches with a result list and not
                // for the TVSearchAll_28 original id.
                if (PathRuleCallback.pathruleID == "TVSearchAll_19" && ChooserView.searchDataList != null && state.PathRuleId != "TVSearchAll_28") //不是bestmatch 页面
                {
                    // One result with more results available gives Quantity/One/Yes; one result
                    // without more, or several results, gives No. An empty list adds nothing.
                    if (ChooserView.searchDataList.Count == 1) //bestmatch 只有一个结果
                    {
                        if (ChooserView.otherCount > 0)
                        {
                            SearchLogger.Log("chooser just has one item, and with more result button, should add param, Quantity One Yes");
                            nlgst.AddScreenParameter("Quantity", "One", "Yes");
                        }
                        else
                        {
                            SearchLogger.Log("chooser just has one item ,and without more result button, should add param, Quantity One No");
                            nlgst.AddScreenParameter("Quantity", "One", "No");
                        }
                    }
                    else if (ChooserView.searchDataList.Count > 1) //bestmatch 有多个结果
                    {
                        SearchLogger.Log("chooser has some items, should add param, Quantity One No");
                        nlgst.AddScreenParameter("Quantity", "One", "No");
                    }
                }


                // The NLG request goes out before the state response; an exception from either
                // send is logged and the other may not be sent.
                PathRuleClient.SendCommand(new NlgRequestCommand(nlgst, NlgParamMode.NONE));
                SearchLogger.Log("SendCommand SUCCESS");
                PathRuleClient.SendCommand(new StateResponseCommand(StateResult.SUCCESS));
            }
            catch (Exception e)
            {
                SearchLogger.Log("Exception = " + e);
                global::Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
            }            
            SearchLogger.Log("ProcessNLG end ======================================");
        }

        /// <summary>
        /// Cancellation is only logged, and the stored state and shared parameters are kept.
        /// </summary>
        public void OnRuleCanceled(string ruleId)
        {
            SearchLogger.Log("OnRuleCanceled");
        }
        /// <summary>
        /// Always returns false, without reading the filling data.
        /// </summary>
        public bool OnParameterFillingReceived(ParameterFilling pf)
        {
            SearchLogger.Log("OnParameterFillingReceived");
            return false;
        }
    }
}
