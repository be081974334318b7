/*
 * Receives Bixby path-rule callbacks for the contents app and turns each voice state into app
 * events, view navigation or spoken feedback. OnStateReceived stores the incoming state and routes
 * it by StateId and by which UI AppStatus reports as open, in the same priority order
 * OnScreenStateRequested uses to name the current screen. Handlers answer through PathRuleClient
 * with a StateResponseCommand. ProcessNLG builds NLG requests from the stored state, so it only
 * speaks after a state has arrived. A vconf watcher on the TTS-playing key and the shared
 * NlgPlayStop flag together start chooser TTS once the browser-view launch prompt has been spoken.
 */
using System;
using System.Collections.Generic;

using Tizen;
using Tizen.Uix.Bixby;
using Tizen.Uix.VoiceControl;
using Tizen.Uix;
using Tizen.Applications;

using Tizen.TV.System;
using Tizen.TV.Service.Settings;
using Tizen.TV.Service.Seal;
using Tizen.TV.Service.SAF;
using Tizen.TV.Chooser.Common;
using LitJson;
using CSFS.Common;

namespace org.tizen.mycontents
{
	/// <summary>
	/// Implements IPathRuleCallback; the Bixby framework calls its On* methods, and the private
	/// handlers below are reached only through OnStateReceived or the BixbyProcessNLG event.
	/// </summary>
	class PathRuleCallback :IPathRuleCallback
	{
		/// <summary>
		/// Last non-null state received. ProcessNLG reads its StateId and PathRuleId, and the TTS
		/// callback reads its StateId. It stays null until the first state arrives, which makes
		/// both of those return early.
		/// </summary>
		State state = null;
        /// <summary>
        /// Registers ProcessNLG for the BixbyProcessNLG event so other components can request
        /// feedback for the current state, clears NlgPlayStop, then watches the vconf TTS key. A
        /// failure to register the watcher is only logged, and the callback then never fires.
        /// </summary>
        public unsafe PathRuleCallback()
        {
            EventMediator.On("BixbyProcessNLG", new _EventHandler(ProcessNLG));
            // Cleared here so the first browser-view launch prompt can hand TTS over to the
            // chooser.
            Global.GetInstance().NlgPlayStop = false;
            try
            {
                Vconf.NotifyKeyChanged("db/voice-app/playingtts", onEndNlgStartTtsPlaying, new IntPtr());
            }
            catch (Exception e)
            {
                Logger.E("[AppFrameWork]Using SealVconf for set tts playing error: " + e.Message);
            }
        }

		/// <summary>
		/// Only logs and dumps the rule info; no response command is sent from here.
		/// </summary>
		public void OnPathRuleInfoReceived(PathRuleInfo pathRuleInfo)
		{
			Logger.E("OnPathRuleInfoReceived&&&&&&&");
			pathRuleInfo.DescribeContents("");
		}
		public void OnStateReceived(State state)
		{
            // A null state returns before the field is overwritten, so the previous state stays
            // available to ProcessNLG.
            if (state == null)
            {
                Logger.E("OnStateReceived no bixby information return");
                return;
            }
            Logger.E("CX_state.StateId&&&&&&&&& = " + state.StateId);
            // Stored before dispatch because the handlers below call ProcessNLG, which reads this
            // field rather than its argument.
            this.state = state;

            state.DescribeContents("");
            // The launch state is matched first by id, whatever UI is open; other states dispatch
            // on AppStatus in the order chooser, music player, browser. For example, with both the
            // chooser and the browser open, a Refresh state goes to chooserBixbyCmd, whose switch
            // has no Refresh case. When no flag is set nothing is dispatched and no response is
            // sent.
            if (state.StateId == "MyContentBrowserView")
            {
                bixbyLaunchMycontent(state);
            }
            else if (AppStatus.GetInstance().IsChooserUIExist)
            {
                chooserBixbyCmd(state);
            }
            else if (AppStatus.GetInstance().IsContentMusicPlayerExit || AppStatus.GetInstance().IsMusicPlayerAppExist || AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                musicPlayerBixbyCmd(state);
            }
            else if (AppStatus.GetInstance().IsContentBrowserExist)
            {
                browserBixbyCmd(state);
            }
        }
        /// <summary>
        /// Collects slots from the launch state, maps the filter slot to a view name and publishes
        /// devicetype, viewtype and when as JSON on BixbyLaunchView for the launching code to act
        /// on.
        /// </summary>
        private void bixbyLaunchMycontent(State state)
        {
            string viewType = "";
            string deviceType = "";
            string filterType = "";
            string when = "";
            // A later slot with the same name overwrites an earlier one; a When slot whose
            // CriteriaHandlers is null falls to the invalid-parameter log.
            foreach (Parameter param in state.Parameters)
            {
                if (param.SlotName == "DeviceType")
                {
                    deviceType = param.SlotValue; 
                }
                else if (param.SlotName == "FilterByOption")
                {
                    filterType = param.SlotValue; 
                }
                else if (param.SlotName == "When" && param.CriteriaHandlers != null)
                {
                    // Only the start_time criterion is kept; if several appear, the last one wins.
                    foreach (CriteriaHandler handler in param.CriteriaHandlers)
                    {
                        if (handler.Type == "start_time")
                        {
                            when = handler.Value;
                        }
                    }
                }
                else
                {
                    Logger.E("MyContentLaunchView param not valid!");
                }
            }

            Logger.E("MyContentLaunchView Param  devicetype: " + deviceType + " filterBy: " + filterType + " when: " + when);
            // An empty filter defaults to the all-contents view; any filter not matched below goes
            // to FilterByView.
            if (string.IsNullOrEmpty(filterType))
            {
                Logger.E("MyContentLaunchView filter option is null!");              
                viewType = "AllContentView";
            }
            else
            {
                if (filterType.Equals("Photo"))
                { 
                    viewType = "PhotoContentView";
                }
                else if (filterType.Equals("Music"))
                {
                    viewType = "MusicContentView";
                }
                else if (filterType.Equals("Video"))
                {
                    viewType = "VideoContentView";
                }
                else if (filterType.Equals("Recordings") && Utility.GetInstance().GetRecordSupportFlag() && (deviceType == "USB"|| deviceType== "HDD"))
                {
                    // Recordings needs the record support flag and a USB or HDD device type; for
                    // example, filter Recordings with an empty device type ends in FilterByView,
                    // not RecordContentView.
                    viewType = "RecordContentView";
                }
                else if (filterType.Equals("All"))
                {
                    viewType = "AllContentView";
                }
                else
                {
                    Logger.E("MyContentLaunchView filter option not valid!");
                    viewType = "FilterByView";
                }
            }
            
            // Any of the three values may be an empty string, for example when no start_time
            // criterion was given.
            JsonData param_data = new JsonData
            {
                ["devicetype"] = deviceType,
                ["viewtype"] = viewType,
                ["when"] = when
            };
            EventMediator.Trigger("BixbyLaunchView", param_data);
        }
        /// <summary>
        /// Handles SetFilterSortOption in the browser, reading the filter from the first parameter
        /// and the sort from the second by position, not by slot name. It stores FilterByLastIndex
        /// and SortByLastIndex on the main view's foot view, then either re-sorts in place or
        /// navigates to the filtered view, and sends the state result itself.
        /// </summary>
        void setFilterSortOptionCmd(State state)
        {
            Logger.E("SetFilterSortOption state.Parameters count:" + state.Parameters.Count);
            // Fewer than two parameters would make the positional reads below go out of range, so
            // the state is answered Failed.
            if (state.Parameters.Count < 2)
            {
                PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Failed));
                return;
            }
            // For DeviceType 7 no filter or sort is applied; the user hears that Filter_by is not
            // valid and the state still completes.
            if (LaunchParamters.GetInstance().DeviceType == 7)
            {
                Logger.E("SetFilterSortOption device type is PTP, don't have filterby and sortby");                
                JsonData data = new JsonData
                {
                    ["paramName"] = "Filter_by",
                    ["paramAttr"] = "Valid",
                    ["paramAttrValue"] = "No"
                };
                // Spoken feedback is requested before the Completed response on every rejection
                // path in this method.
                ProcessNLG(data);
                PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
                return;
            }
            string filterBy = state.Parameters[0].SlotValue;
            Logger.E("Param filterBy: " + filterBy);
            string sortBy = state.Parameters[1].SlotValue;
            Logger.E("Param sortBy: " + sortBy);           
            // With no filter, only the sort can change and the current view is kept; this path
            // never navigates.
            if (string.IsNullOrEmpty(filterBy))
            {
                Logger.E("SetFilterSortOption filterBy is null, keep previous filterby value");
                if (string.IsNullOrEmpty(sortBy))
                {
                    Logger.E("SetFilterSortOption SortBy is null, keep previous sortby value");
                    PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
                    return;
                }
                else
                {                   
                    // Sorting is handled only for device types 1 and 2; types 4 to 6 get the
                    // Device_type IsNetwork NLG, and any other type gets the invalid-sort NLG.
                    if (LaunchParamters.GetInstance().DeviceType == 1 || LaunchParamters.GetInstance().DeviceType == 2)
                    {
                        if (sortBy.Equals("Title"))
                        {
                            // Index mapping for SortByLastIndex: Title 0, Date 1, Channel 2.
                            Global.GetInstance().MainViewInstance.GetFootView().SortByLastIndex = 0;
                        }
                        else if (sortBy.Equals("Date"))
                        {
                            Global.GetInstance().MainViewInstance.GetFootView().SortByLastIndex = 1;
                        }
                        else if (sortBy.Equals("Channel") && Utility.GetInstance().GetRecordSupportFlag())
                        {
                            // filterBy is empty on this path, so the stored filter index tells
                            // whether the recordings view is shown.
                            if (Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex == 4)
                            {
                                Global.GetInstance().MainViewInstance.GetFootView().SortByLastIndex = 2;
                            }
                            else
                            {
                                Logger.E("SetFilterSortOption SortBy is Channel, filter by not Recordings");
                                ViewInfo info = new ViewInfo();
                                info.currentViewInfo.focusWidgetID = "SortBy";
                                info.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                                info.navigateViewInfo.ViewType = ViewType.Root;
                                info.navigateViewInfo.IsDestroyView = true;
                                SubListInfo subInfo = new SubListInfo
                                {
                                    msgStyle = "oneButton",
                                    msgTitle = TextResources.TextResources.Resources.COM_TEXT_INFORMATION_P,
                                    msgContentText = TextResources.TextResources.Resources.TV_SID_SORT_BY_CH_NAME_FILTER_CAHNGE_FILTER_,
                                    msgDescription = "filteyBy is not Record, sortBy with channel event",
                                    btn1Text = TextResources.TextResources.Resources.COM_SID_OK
                                };
                                info.navigateViewInfo.Parameter = subInfo;
                                // Shows a one-button information popup focused on the SortBy
                                // widget instead of applying Channel, and still reports Completed.
                                Router.GetInstance().Navigate("CommonPopupView", info);
                                PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
                                return ;
                            }
                        }
                        else
                        {
                            // Reached for unknown sort names and for Channel when record support
                            // is off.
                            JsonData data = new JsonData
                            {
                                ["paramName"] = "Sort_by",
                                ["paramAttr"] = "Valid",
                                ["paramAttrValue"] = "No"
                            };
                            ProcessNLG(data);                            
                            PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
                            return;
                        }
                        // Reached only after a valid sort index was stored; SortChange carries
                        // that index to the listeners.
                        EventMediator.Trigger("SortChange", Global.GetInstance().MainViewInstance.GetFootView().SortByLastIndex);                       
                        PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
                        return;
                    }
                    else if(LaunchParamters.GetInstance().DeviceType == 4 || LaunchParamters. GetInstance().DeviceType == 5 || LaunchParamters.GetInstance().DeviceType == 6)
                    {
                        Logger.E("SetFilterSortOption dlna device not provide sort option!");                      
                        JsonData data = new JsonData
                        {
                            ["paramName"] = "Device_type",
                            ["paramAttr"] = "IsNetwork",
                            ["paramAttrValue"] = "Yes"
                        };
                        ProcessNLG(data);
                        PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
                        return;
                    }
                    else
                    {
                        Logger.E("SetFilterSortOption did not use valid sort option!");                       
                        JsonData data = new JsonData
                        {
                            ["paramName"] = "Sort_by",
                            ["paramAttr"] = "Valid",
                            ["paramAttrValue"] = "No"
                        };
                        ProcessNLG(data);                       
                        PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
                        return;
                    }
                }
            }
            string viewName = "";
            // Index mapping for FilterByLastIndex: All 0, Video 1, Photo 2, Music 3, Recordings 4.
            // The index is stored before the sort is checked, so a rejected sort below returns
            // with the new filter index already set but without navigating.
            if (filterBy.Equals("Photo"))
            {                
                viewName = "PhotoContentView";
                Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex = 2;
            }
            else if (filterBy.Equals("Music"))
            {
                
                viewName = "MusicContentView";
                Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex = 3;
            }
            else if (filterBy.Equals("Video"))
            {                
                viewName = "VideoContentView";
                Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex = 1;
            }
            else if (filterBy.Equals("Recordings") && Utility.GetInstance().GetRecordSupportFlag())
            {               
                // Recordings without the record support flag falls to the invalid-filter NLG
                // below.
                viewName = "RecordContentView";
                Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex = 4;
            }
            else if (filterBy.Equals("All"))
            {               
                viewName = "AllContentView";
                Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex = 0;
            }
            else
            {
                JsonData data = new JsonData
                {
                    ["paramName"] = "Filter_by",
                    ["paramAttr"] = "Valid",
                    ["paramAttrValue"] = "No"
                };
                
                ProcessNLG(data);               
                PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
                return;
            }

            // An empty sort keeps the current SortByLastIndex and goes straight to navigation.
            if (!string.IsNullOrEmpty(sortBy))
            {
                if (LaunchParamters.GetInstance().DeviceType == 1 || LaunchParamters.GetInstance().DeviceType == 2)
                {
                    if (sortBy.Equals("Title"))
                    {
                        Global.GetInstance().MainViewInstance.GetFootView().SortByLastIndex = 0;
                    }
                    else if (sortBy.Equals("Date"))
                    {
                        Global.GetInstance().MainViewInstance.GetFootView().SortByLastIndex = 1;
                    }
                    else if (sortBy.Equals("Channel") && Utility.GetInstance().GetRecordSupportFlag())
                    {
                        // Channel is checked against the filterBy value from this call rather than
                        // the stored index; for example, filter Recordings with sort Channel
                        // stores indexes 4 and 2 and navigates to RecordContentView.
                        if (filterBy.Equals("Recordings"))
                        {
                            Global.GetInstance().MainViewInstance.GetFootView().SortByLastIndex = 2;
                        }
                        else
                        {
                            Logger.E("SetFilterSortOption SortBy is Channel, filter by not Recordings");
                            ViewInfo info = new ViewInfo();
                            info.currentViewInfo.focusWidgetID = "SortBy";
                            info.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                            info.navigateViewInfo.ViewType = ViewType.Root;
                            info.navigateViewInfo.IsDestroyView = true;
                            SubListInfo subInfo = new SubListInfo
                            {
                                msgStyle = "oneButton",
                                msgTitle = TextResources.TextResources.Resources.COM_TEXT_INFORMATION_P,
                                msgContentText = TextResources.TextResources.Resources.TV_SID_SORT_BY_CH_NAME_FILTER_CAHNGE_FILTER_,
                                msgDescription = "filteyBy is not Record, sortBy with channel event",
                                btn1Text = TextResources.TextResources.Resources.COM_SID_OK
                            };
                            info.navigateViewInfo.Parameter = subInfo;
                            Router.GetInstance().Navigate("CommonPopupView", info);
                            PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
                            return;
                        }
                    }
                    else
                    {
                        Logger.E("SetFilterSortOption SortBy not valid!");
                        JsonData data = new JsonData
                        {
                            ["paramName"] = "Sort_by",
                            ["paramAttr"] = "Valid",
                            ["paramAttrValue"] = "No"
                        };
                        ProcessNLG(data);                        
                        PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
                        return;
                    }
                }
                else if (LaunchParamters.GetInstance().DeviceType == 4 || LaunchParamters.GetInstance().DeviceType == 5 || LaunchParamters.GetInstance().DeviceType == 6)
                {
                    // Same Device_type IsNetwork feedback as the filter-less path.
                    Logger.E("SetFilterSortOption dlna device not provide sort option!");                    
                    JsonData data = new JsonData
                    {
                        ["paramName"] = "Device_type",
                        ["paramAttr"] = "IsNetwork",
                        ["paramAttrValue"] = "Yes"
                    };
                    ProcessNLG(data);                    
                    PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));                    
                }
                else
                {
                    Logger.E("SetFilterSortOption SortBy is not valid!");                    
                    JsonData data = new JsonData
                    {
                        ["paramName"] = "Sort_by",
                        ["paramAttr"] = "Valid",
                        ["paramAttrValue"] = "No"
                    };
                    ProcessNLG(data);                    
                    PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
                    return;
                }
            }
            else
            {
                Logger.E("SetFilterSortOption SortBy is null, keep previous sortby value");
            }

            // Closes popups and edit mode and refreshes the foot-view button text from the indexes
            // stored above before navigating.
            EventMediator.Trigger("HidePopup");
            EventMediator.Trigger("ExitEdit");
            Global.GetInstance().MainViewInstance.GetFootView().BixbyUpdateBtnText();
            ViewInfo v_info = new ViewInfo();
            v_info.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
            // The filtered view is opened as a root view that replaces the history entry, with its
            // parent set to the main view.
            v_info.navigateViewInfo.IsReplaceHistory = true;
            v_info.navigateViewInfo.ViewType = ViewType.Root;
            v_info.navigateViewInfo.IsDestroyView = true;
            Router.GetInstance().Navigate(viewName, v_info);
            PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));            
        }
        /// <summary>
        /// Forwards the StateId itself as the play-mode value on BixbyUpdatePlaymode; only a null
        /// StateId is answered Failed.
        /// </summary>
        void musicPlayerBixbyCmd(State state)
		{
			if (null != state.StateId)
			{
				EventMediator.Trigger("BixbyUpdatePlaymode", state.StateId);
				PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
			}
			else
			{
				PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Failed));
			}
		}

        /// <summary>
        /// Maps browser state ids to app events; unknown ids fall to the default case and are still
        /// answered Completed after the switch.
        /// </summary>
        void browserBixbyCmd(State state)
        {
            if (null != state.StateId)
            {
                switch (state.StateId)
                {
                    case "SetFilterSortOption":
                        setFilterSortOptionCmd(state);
                        break;
                    case "TerminateBrowser":
                        Logger.E("BixbyMgr Exit ");
                        EventMediator.Trigger("ExitMycontentsProcess");
                        break;
                    case "Refresh":
                        Logger.E("BixbyMgr Refresh ");
                        EventMediator.Trigger("HidePopup");
                        EventMediator.Trigger("Refresh");
                        // An empty paramName makes ProcessNLG send a plain NLG request with no
                        // screen parameter.
                        JsonData data = new JsonData
                        {
                            ["paramName"] = "",
                            ["paramAttr"] = "",
                            ["paramAttrValue"] = ""
                        };                       
                        ProcessNLG(data);
                        break;
                    case "UpperFolder":                       
                        Logger.E("BixbyMgr Please move to upper folder ");                       
                        EventMediator.Trigger("HidePopup");
                        EventMediator.Trigger("BixbyBackFolder");
                        break;
                    case "NextPage":
                        Logger.E("BixbyMgr Please move to next page ");
                        EventMediator.Trigger("HidePopup");
                        EventMediator.Trigger("BixbyNextPage");
                        break;
                    case "PreviousPage":
                        Logger.E("BixbyMgr Please move to previous page ");
                        EventMediator.Trigger("HidePopup");
                        EventMediator.Trigger("BixbyPreviousPage");
                        break;
                    default:
                        break;
                }
                PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
            }
            else
            {
                PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Failed));
            }
        }

        /// <summary>
        /// Handles states while the chooser UI is open, passing navigation to ChooserCommon and
        /// speaking a not-valid message when a move is impossible.
        /// </summary>
        void chooserBixbyCmd(State state)
		{
			if (null != state.StateId)
			{
				switch (state.StateId)
				{
					case "MoveToPreviousFocus":
						Logger.E("BixbyMgr Please move to previous item!");
						// Focus moves only when ChooserCommon reports room to the left; otherwise
						// PreviousItem is reported not valid. Completed is sent either way.
						if (ChooserCommon.IsAvailableMoveLeft())
						{
							ChooserCommon.ProcessBixbyCommand(CommonDefines.ChooserBixbyCommand.PreviousItem);
						}
						else
						{

                            JsonData data = new JsonData
                            {
                                ["paramName"] = "PreviousItem",
                                ["paramAttr"] = "Valid",
                                ["paramAttrValue"] = "No"
                            };

                            ProcessNLG(data);						
						}
						PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
						break;
					case "MoveToNextFocus":
						Logger.E("BixbyMgr Please move to next item!");
						// Mirrors the previous-item case using the right-hand check and the
						// NextItem parameter name.
						if (ChooserCommon.IsAvailableMoveRight())
						{
							ChooserCommon.ProcessBixbyCommand(CommonDefines.ChooserBixbyCommand.NextItem);
						}
						else
						{
                            JsonData data = new JsonData
                            {
                                ["paramName"] = "NextItem",
                                ["paramAttr"] = "Valid",
                                ["paramAttrValue"] = "No"
                            };
                            ProcessNLG(data);
                        }
						PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
						break;
					case "MovePage":
						string param = "";
						// Takes the last non-empty slot value; for example, slots "" and "next"
						// give "next", and no slots leave param empty, which reaches the
						// invalid-direction branch.
						for (int i = 0; i < state.Parameters.Count; i++)
						{
							if (!string.IsNullOrEmpty(state.Parameters[i].SlotValue))
							{
								param = state.Parameters[i].SlotValue;
							}
						}
						Logger.E("BixbyMgr move MovePage to : " + param);
						if (param == "previous")
						{
							Logger.I("BixbyMgr PrePage ");
							ChooserCommon.ProcessBixbyCommand(CommonDefines.ChooserBixbyCommand.PreviousPage);
							PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
						}
						else if (param == "next")
						{
							Logger.I("BixbyMgr NextPage ");
							ChooserCommon.ProcessBixbyCommand(CommonDefines.ChooserBixbyCommand.NextPage);
							PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
						}
						else
						{
							Logger.E("BixbyMgr direction is not right!");
                            JsonData data = new JsonData
                            {
                                ["paramName"] = "FocusDirection",
                                ["paramAttr"] = "Exist",
                                ["paramAttrValue"] = "No"
                            };
                            ProcessNLG(data);
							// The invalid path also reports Completed after its spoken feedback.
							PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
						}
						break;
					case "SelectNthItem":
						// A missing or non-numeric slot is treated as an invalid position.
						int nth;
						if (state.Parameters.Count < 1 || !int.TryParse(state.Parameters[0].SlotValue, out nth))
						{
							nth = -1;
						}
						Logger.E("BixbyMgr Please move nth item : " + nth);
						// The upper bound for the position is the USB device count from
						// DeviceProvider, or 0 when the list is null.
						List<object> deviceList = DeviceProvider.GetInstance().GetUsbDeviceList();
						int deviceListCount = 0;
						if (deviceList != null)
						{
							Logger.E("BixbyMgr deviceList is not null");
							deviceListCount = deviceList.Count;
						}						
						Logger.E("BixbyMgr deviceListCount: " + deviceListCount);
						// Accepted positions run from 0 through deviceListCount inclusive; for
						// example, with 3 devices, 3 passes, while 4 or -1 gets the
						// SelectedItemNum not-valid NLG.
						if (nth < 0 || nth > deviceListCount)
						{
							Logger.E("BixbyMgr nth item is not valid!");                            
                            JsonData data = new JsonData
                            {
                                ["paramName"] = "SelectedItemNum",
                                ["paramAttr"] = "Valid",
                                ["paramAttrValue"] = "No"
                            };
                            ProcessNLG(data);                            
                        }
						else
						{
							// nth is passed unchanged to ChooserCommon as the focus position.
							ChooserCommon.ProcessBixbyCommand(CommonDefines.ChooserBixbyCommand.FocusNth, nth);
						}
						PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Completed));
						break;
					default:
						break;
				}

			}
			else
			{
				PathRuleClient.SendCommand(new StateResponseCommand(StateResult.Failed));
			}
		}

		/// <summary>
		/// vconf change callback for the TTS-playing key. When the key reads 0 and the last state
		/// was the browser-view launch, it triggers FirstPlayTTSInChoose and sets NlgPlayStop, so
		/// later key changes are ignored while the flag stays true.
		/// </summary>
		void onEndNlgStartTtsPlaying(IntPtr node, IntPtr userData)
		{
			Logger.E("[BixbyMgr] onEndNlgStartTtsPlaying");
			int value = 0;
			// The key is read again here; the node and userData arguments are not used.
			Vconf.GetInt("db/voice-app/playingtts", out value);
			Logger.E("[BixbyMgr] onEndNlgStartTtsPlaying value : " + value);
			if (value == 0)
			{
				if (null == state)
				{
					Logger.E("[BixbyMgr] onEndNlgStartTtsPlaying state is null, return");
					return;
				}

				if (Global.GetInstance().NlgPlayStop)
				{
					Logger.E("[BixbyMgr] onEndNlgStartTtsPlaying NlgPlayStop is true, return");
					return;
				}
				// Only the browser-view launch state hands TTS to the chooser; any other stored
				// state leaves the flag untouched.
				if (state.StateId == "MyContentBrowserView")
				{
					Logger.E("[BixbyMgr] onEndNlgStartTtsPlaying in mycontents browser view, to play first tts in chooser");
                    Global.GetInstance().NlgPlayStop = true;
                    EventMediator.Trigger("FirstPlayTTSInChoose");
                }
            }
		}

		/// <summary>
		/// Only logs; cancelling a rule clears nothing, so the stored state stays in place.
		/// </summary>
		public void OnRuleCanceled(string ruleId)
		{
			Logger.E("OnRuleCanceled&&&&&&&&&&");
		}

		/// <summary>
		/// Reports the screen name Bixby should use, checked in the same order OnStateReceived
		/// dispatches: chooser, then music player, then browser, else Root.
		/// </summary>
		public ScreenStateInfo OnScreenStateRequested()
		{
            Logger.E("OnScreenStateRequested&&&&&&&&&& start");
            string CurrentView = "Root";
            if (AppStatus.GetInstance().IsChooserUIExist)
            {
                CurrentView = "ContentChooser";
            }
            else if (AppStatus.GetInstance().IsContentMusicPlayerExit || AppStatus.GetInstance().IsMusicPlayerAppExist || AppStatus.GetInstance().IsDMRMusicPlayerExist)
            {
                CurrentView = "MusicPlayerView";
            }
            else if (AppStatus.GetInstance().IsContentBrowserExist)
            {
                CurrentView = "MyContentBrowserView";
            }
            else
            {
                Logger.E("CurrentView is default ");
            }
            Logger.E("CurrentView ViewName = " + CurrentView);
            if (!string.IsNullOrEmpty(CurrentView))
            {
                ScreenStateInfo currentScreenState = new ScreenStateInfo(CurrentView);
                Logger.E("OnScreenStateRequested end");
                return currentScreenState;
            }
            return null;
        }
        /// <summary>
        /// Builds and sends an NLG request tied to the stored state's StateId and PathRuleId. The
        /// argument is read as JsonData with paramName, paramAttr and paramAttrValue keys; it is
        /// called directly by the handlers here and through the BixbyProcessNLG event.
        /// </summary>
        private void ProcessNLG(object o)
        {
            Logger.E("ProcessNLG ======================================");
            // Without a stored state there is no rule to attach the feedback to, so the request is
            // dropped.
            if (null == state)
            {
                Logger.E("no bixby informations, parameters");
                return;
            }

            JsonData data = o as JsonData;
            // These key lookups sit outside the try; only building and sending the request is
            // covered by the catch below.
            string paramName = ((JsonData)data["paramName"]).ToString();
            string paramAttr = ((JsonData)data["paramAttr"]).ToString();
            string paramAttrValue = ((JsonData)data["paramAttrValue"]).ToString();

            Logger.E("ProcessNLG  state.PathRuleId:" + state.PathRuleId + " state.StateId: " + state.StateId + "  parameter Data:" + data.ToString());
            try
            {
                NlgRequestInfo info = new NlgRequestInfo(state.StateId, state.PathRuleId);
                // With an empty paramName no screen parameter is added and only the state's own
                // NLG is requested.
                if (!string.IsNullOrEmpty(paramName))
                {
                    info.AddScreenParameter(paramName, paramAttr, paramAttrValue);
                }
                PathRuleClient.SendCommand(new NlgRequestCommand(info, NlgParamMode.AddAndNlg));
            }
            catch (Exception e)
            {
                Logger.E("Exception = " + e);
            }
            Logger.E("end");
        }

        /// <summary>
        /// Logs and returns false for every parameter-filling request.
        /// </summary>
        public bool OnParameterFillingReceived(ParameterFilling pf)
        {
            Logger.E("OnParameterFillingReceived&&&&&&&&&&");           
            return false;
           
        }
    }
}
