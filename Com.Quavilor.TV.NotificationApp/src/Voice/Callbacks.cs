/*
 * Connects the Bixby path-rule voice client to the notification app's views and answers each voice
 * state it receives. BixbyHandler.Init starts PathRuleClient and attaches the two callback classes
 * below. PathRuleCallback.OnStateReceived then handles each incoming state by its id. Some ids
 * trigger app-level actions, such as opening the center, opening the settings popup or exiting,
 * and the rest go to the view that CurrentView resolves. Each state gets a StateResponseCommand
 * reply. RequestNLG sends screen and result parameters back as the spoken feedback for a state.
 */
using System;
using System.Collections.Generic;
using Com.Quavilor.TV.NotificationApp.Common;
using Com.Quavilor.TV.NotificationApp.Models;
using Tizen.Uix.Bixby;
using XBook.Interfaces;

using Tizen.TV.UIControl;

#pragma warning disable 0618

namespace Com.Quavilor.TV.NotificationApp.Voice
{
    public static class BixbyHandler
    {
        /// <summary>
        /// Wraps the given name in an EnterState log command and sends it through the path-rule
        /// client.
        /// </summary>
        public static void SetState(string str)
        {
            PathRuleClient.SendCommand(StateLogCommand.EnterState(str));
        }

        /// <summary>
        /// Starts the client, then attaches one PathRuleCallback and one MultiPathRuleCallback,
        /// which receive the later path-rule events.
        /// </summary>
        public static void Init()
        {
            PathRuleClient.Initialize();
            PathRuleClient.PathRuleCallback = new PathRuleCallback();
            PathRuleClient.MultiPathRuleCallback = new MultiPathRuleCallback();

            NotiLogger.Info("Bixby Initialized");
        }

        /// <summary>
        /// Finds the view that should receive voice input, or null when no view is current. A child
        /// view is replaced by its parent, going up only one level, unless the child is the
        /// settings view. For example, a child of NotiCenterHome resolves to NotiCenterHome, while
        /// NotiCenterSetting shown as a child resolves to itself.
        /// </summary>
        public static NotificationView CurrentView
        {
            get
            {
                var view = ViewManager.Instance.Current;
                if (view == null) return null;

                if (view.Parent != null)
                {
                    NotiLogger.Info($"Current({view.Name}) is child of {view.Parent.Name}");
                    if (view.Name != Constants.NotiCenterSetting)
                    {
                        view = view.Parent;
                    }
                }

                return view;
            }
        }

        /// <summary>
        /// If state is null, logs an error and sends nothing. A non-null stateId replaces
        /// state.StateId in the request, and the path-rule id always comes from state.
        /// </summary>
        public static void RequestNLG(State state, string paramName, string paramAttr, string paramValue, string stateId = null)
        {
            if (state == null)
            {
                NotiLogger.Error("state is null !!");
                return;
            }

            NotiLogger.Info($"paramName : {paramName} , paramAttr : {paramAttr} , paramValue : {paramValue}");
            NotiLogger.Info("stateId : " + stateId);
            NotiLogger.Info("pathRuleId : " + state.PathRuleId);
            NlgRequestInfo nlgRequestInfo = new NlgRequestInfo(stateId ?? state.StateId, state.PathRuleId);
            nlgRequestInfo.AddScreenParameter(paramName, paramAttr, paramValue);
            PathRuleClient.SendCommand(new NlgRequestCommand(nlgRequestInfo, NlgParamMode.Current));
        }

        /// <summary>
        /// Same as the overload above, but adds one result parameter before the screen parameter.
        /// </summary>
        public static void RequestNLG(State state, string paramName, string paramAttr, string paramValue, String resultName, String resultValue, string stateId = null)
        {
            if (state == null)
            {
                NotiLogger.Error("state is null !!");
                return;
            }

            NotiLogger.Info($"paramName : {paramName} , paramAttr : {paramAttr} , paramValue : {paramValue}");
            NotiLogger.Info("stateId : " + stateId);
            NotiLogger.Info("pathRuleId : " + state.PathRuleId);
            NotiLogger.Info("resultName: " + resultName + " resultValue : " + resultValue);
            NlgRequestInfo nlgRequestInfo = new NlgRequestInfo(stateId ?? state.StateId, state.PathRuleId);
            nlgRequestInfo.AddResultParameter(resultName, resultValue);
            nlgRequestInfo.AddScreenParameter(paramName, paramAttr, paramValue);
            PathRuleClient.SendCommand(new NlgRequestCommand(nlgRequestInfo, NlgParamMode.Current));
        }
    }

    class PathRuleCallback : IPathRuleCallback
    {
        /// <summary>
        /// Reads the service list again on every access and is false when the list is null or
        /// empty.
        /// </summary>
        public bool IsServiceListExist
        {
            get
            {
                var list = Common.NotificationSetting.GetServicesList();
                return !(list == null || list.Count == 0);
            }
        }

        public void OnPathRuleInfoReceived(PathRuleInfo pathRuleInfo)
        {
            NotiLogger.Info("pathruleId: " + pathRuleInfo.PathRuleId);
            NotiLogger.Info("PathRuleName: " + pathRuleInfo.PathRuleName);
            NotiLogger.Info("isRoot : " + pathRuleInfo.IsRoot.ToString());
            NotiLogger.Info("SampleUtterance : " + pathRuleInfo.SampleUtterance);
            NotiLogger.Info("Intent : " + pathRuleInfo.Intent);
            NotiLogger.Info("IsFromSimulator : " + pathRuleInfo.IsFromSimulator.ToString());

            pathRuleInfo.DescribeContents("");
        }

        public void OnStateReceived(State state)
        {
            NotiLogger.Info("OnStateReceived");
            NotiLogger.Info("OnStateReceived:: stateId: " + state.StateId);
            NotiLogger.Info("OnStateReceived:: PathRuleId: " + state.PathRuleId);
            state.DescribeContents("");

            // Stays NoChange unless handling throws, so a branch that stops early with break still
            // reports NoChange.
            var stateResult = StateResult.NoChange;
            try
            {
                switch (state.StateId)
                {
                    case Constants.NotiCenterHome:
                        NotificationApp.Instance.ShowNotificationCenter();
                        break;
                    case Constants.NotiCenterSetting:
                        // Only for these four path-rule ids, the settings popup stays closed when
                        // no services exist, and no NLG reply is sent. Any other path rule opens
                        // the popup anyway.
                        if((state.PathRuleId == "TVNotificationCenterApp_6") || (state.PathRuleId == "TVNotificationCenterApp_7")||
                            (state.PathRuleId == "TVNotificationCenterApp_16") || (state.PathRuleId == "TVNotificationCenterApp_17"))
                        {
                            if (IsServiceListExist == false)
                            {
                                NotiLogger.Warn("no services");
                                break;
                            }
                        }

                        NotificationApp.Instance.ShowSettingPopup(null);
                        break;
                    case Constants.ExitNotiCenter:
                        // Destroys the home view if it exists, then tries to exit the app even
                        // when it does not.
                        var view = ViewManager.Instance.GetView(Constants.NotiCenterHome);
                        view?.Destroy(KPILogger.CloseType.Exit);
                        AppMain.TryExit();
                        break;
                    case Constants.ReleaseAll:
                    case Constants.SelectAll:
                        if (IsServiceListExist == false)
                        {
                            NotiLogger.Warn("no services");
                            // Sends feedback saying the service list does not exist, using
                            // Constants.Root as the state id instead of the incoming one.
                            BixbyHandler.RequestNLG(state, Constants.ServiceList, Constants.Exist, Constants.No, Constants.Root);
                            break;
                        }
                        // If CurrentView is null, reading Name throws a NullReferenceException.
                        // The catch below handles it and reports FAILURE.
                        if (BixbyHandler.CurrentView.Name == Constants.NotiCenterSetting)
                        {
                            BixbyHandler.CurrentView.OnBixbyStateReceived(state);
                        }
                        break;
                    case Constants.SoundOff:
                    case Constants.SoundOn:
                        if (BixbyHandler.CurrentView.Name == Constants.NotiCenterSetting)
                        {
                            BixbyHandler.CurrentView.OnBixbyStateReceived(state);
                        }
                        break;
                    case Constants.NotiCenterServiceSettingResult:
                        if (IsServiceListExist == false)
                        {
                            NotiLogger.Warn("no services");
                            BixbyHandler.RequestNLG(state, Constants.ServiceList, Constants.Exist, Constants.No, "Root");
                            break;
                        }

                        if (BixbyHandler.CurrentView.Name == Constants.NotiCenterSetting)
                        {
                            BixbyHandler.CurrentView.OnBixbyStateReceived(state);
                        }
                        break;
                    case Constants.DeleteAll:
                    case Constants.MoveNextPageList:
                    case Constants.MovePreviousPageList:
                    case Constants.SelectFirstListItem:
                    case Constants.SelectLastListItem:
                    case Constants.NotiCenterHomeNaviResult:
                        // Acts only when settings is not the resolved view. Any child of the home
                        // view is removed first, and the state then goes to whichever view
                        // CurrentView resolves after the removal.
                        if (BixbyHandler.CurrentView.Name != Constants.NotiCenterSetting)
                        {
                            var notiCenterView = ViewManager.Instance.GetView(Constants.NotiCenterHome);
                            if (notiCenterView == null) break;

                            if (notiCenterView.Child != null)
                            {
                                NotiLogger.Info($"NotiCenter has a child {notiCenterView.Child.Name}");
                                notiCenterView.RemoveChild();
                            }
                            BixbyHandler.CurrentView.OnBixbyStateReceived(state);
                        }
                        break;
                    default:
                        NotiLogger.Error("Unknown. pass to currentView");
                        // States with an id not listed above still go to the resolved view, so
                        // each view decides what it supports.
                        BixbyHandler.CurrentView.OnBixbyStateReceived(state);
                        break;
                }
            }
            catch (Exception e)
            {
                NotiLogger.Error(e.Message);
                stateResult = StateResult.FAILURE;
            }
            finally
            {
                // Runs after every path through the switch, including early breaks and exceptions,
                // so the client always gets exactly one response per state.
                PathRuleClient.SendCommand(new StateResponseCommand(stateResult));
            }
        }

        /// <summary>
        /// Only logs the cancellation and does not change any view state.
        /// </summary>
        public void OnRuleCanceled(string ruleId)
        {
            NotiLogger.Info("*** Rule Cancel");
        }

        /// <summary>
        /// Reports the resolved view's name as the screen state, or null when no view is current.
        /// Each query also resets the view manager's hide timer.
        /// </summary>
        public ScreenStateInfo OnScreenStateRequested()
        {
            NotiLogger.Info("*** OnScreenStateRequested");

            var view = BixbyHandler.CurrentView;
            if (view == null) return null;

            NotiLogger.Info($"Current State is = {view.Name}");
            ViewManager.Instance.ResetHideTimer();
            return new ScreenStateInfo(view.Name);
        }

        public bool OnParameterFillingReceived(ParameterFilling pf)
        {
            NotiLogger.Info("Parameter Filling Receive");
            // Returns false when no view is current or the resolved view is named "banner".
            // Because && short-circuits, the banner view's OnParamFillingReceived is never called.
            // Otherwise the view's own result is returned.
            return BixbyHandler.CurrentView != null && BixbyHandler.CurrentView.Name != "banner" && BixbyHandler.CurrentView.OnParamFillingReceived(pf);
        }

    }

    /// <summary>
    /// Answers split-state requests from the multi-path-rule client.
    /// </summary>
    public class MultiPathRuleCallback : IMultiPathRuleCallback
    {
        /// <summary>
        /// Logs the candidate ids but does not use them to choose. It returns the resolved view's
        /// name, or null when no view is current.
        /// </summary>
        public string OnSplitStateRequested(List<string> nextStateIds)
        {
            foreach (var stateId in nextStateIds)
            {
                NotiLogger.Info("Next state candidate : " + stateId);
            }

            return BixbyHandler.CurrentView?.Name;
        }
    }

}
