/*
 * Receives Bixby path-rule states and BPI events for the first screen and routes each state to a
 * handler. The constructor registers the singleton with BPI and as the path-rule callback, and the
 * finalizer undoes both. OnStateReceived first rejects two rule IDs while ambient mode is on, then
 * offers the state to the default handler, then asks every live registered handler to add entries
 * to the shared chooserList. Entries run at once only when the first-screen state config is
 * nonzero; otherwise they wait until a BixbyChooserRequest event arrives, and a hide or destroy
 * event discards them. States nobody handles end with a not-found NLG reply and a SUCCESS state
 * response.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.TV.System.Manager;
using Tizen.Uix.Bixby;

namespace Tizen.Tv.App.FirstScreen.Components
{
    /// <summary>
    /// The Bixby Manager class.
    /// </summary>
    public sealed class BixbyManager : Singleton<BixbyManager>, IPathRuleCallback, OnBPIListener
    {
        /// <summary>
        /// Handlers are held by weak reference, so registering one does not keep it alive;
        /// collected entries are pruned in UnregisterHandler and skipped in OnStateReceived.
        /// </summary>
        List<System.WeakReference<IBixbyHandler>> listHandler = new List<System.WeakReference<IBixbyHandler>>();
        /// <summary>
        /// Entries gathered for the latest state and not yet run; null means nothing is pending,
        /// and RunBixbyChooser then does nothing.
        /// </summary>
        List<BixbyChooserEntity> chooserList = null;
        /// <summary>
        /// Chooser object that ClearBixbyChooser destroys and resets; nothing shown here assigns
        /// it.
        /// </summary>
        BCIBase bciCurChooser = null;

        /// <summary>
        /// Private constructor, reached through the Singleton base.
        /// </summary>
        BixbyManager()
        {
            using (new CheckTime("PathRuleClient.Initialize", ".ctor"))
            {
                // Failures are logged and swallowed, so the instance is still built but may never
                // receive events or callbacks.
                try
                {
                    BPI.GetInstance().RegisterEvent(this);
                    PathRuleClient.Initialize();
                    PathRuleClient.PathRuleCallback = this;
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }
            }
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the instance; errors are logged, not
        /// thrown.
        /// </summary>
        ~BixbyManager()
        {
            try
            {
                BPI.GetInstance().UnregisterEvent(this);
                PathRuleClient.Deinitialize();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Register Bixby Handler
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterHandler(IBixbyHandler handler)
        {
            // Duplicates are not checked: a handler registered twice gets two entries and is asked
            // twice for each state.
            listHandler.Add(new System.WeakReference<IBixbyHandler>(handler));
            Logger.Debug(string.Format("RegisterHandler {0} Total : {1}", handler, listHandler.Count));
        }

        /// <summary>
        /// Unregister Bixby Handler
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterHandler(IBixbyHandler handler)
        {
            // First removes entries that resolve to this handler by reference, then drops entries
            // whose target was collected.
            listHandler.RemoveAll(item => Ext.Get<IBixbyHandler>(item) == handler);
            listHandler.RemoveAll(item => Ext.Get<IBixbyHandler>(item) == null);
            Logger.Debug(string.Format("UnregisterHandler {0} Total : {1}", handler, listHandler.Count));
        }

        /// <summary>
        /// OnBPIEvent
        /// </summary>
        /// <param name="e"></param>
        public void OnBPIEvent(BPIEvent e)
        {
            Logger.Info(string.Format("[Event Received] {0}", e));

            var titleHandler = Singleton<BixbyHandlerSource>.GetInstance();
            var appHandler = Singleton<BixbyHandlerApps>.GetInstance();

            // Events other than these three are only logged.
            switch (e)
            {
                case BPIEvent.BixbyChooserRequest:
                    RunBixbyChooser();
                    break;

                case BPIEvent.BixbyChooserHide:
                case BPIEvent.BixbyChooserDestroy:
                    ClearBixbyChooser();
                    break;
            }
        }

        /// <summary>
        /// With a null list it returns without any state response. Otherwise it runs only the first
        /// entry, nulls the list so that entry cannot run twice, and sends SUCCESS; an empty list
        /// sends SUCCESS without running anything. Example: three entries means only entry 0 runs.
        /// </summary>
        private void RunBixbyChooser()
        {
            if (chooserList == null)
            {
                return;
            }

            if (chooserList.Count == 1)
            {
                Logger.Error("Run Bixby action immediately.");
                chooserList[0].OnSelected();
                chooserList = null;
            }
            else if (chooserList.Count > 0)
            {
                chooserList[0].OnSelected();
                chooserList = null;
            }

            PathRuleClient.SendCommand(new StateResponseCommand(StateResult.SUCCESS));
        }

        /// <summary>
        /// Destroys a shown chooser if there is one and drops pending entries, so a later
        /// BixbyChooserRequest runs nothing.
        /// </summary>
        private void ClearBixbyChooser()
        {
            if (bciCurChooser != null)
            {
                if (bciCurChooser.IsChooserShown())
                {
                    bciCurChooser.DestoryChooser();
                }
                bciCurChooser = null;
            }

            chooserList = null;
        }

        /// <summary>
        /// Any nonzero FirstScreenState value counts as on screen; zero means not on screen.
        /// </summary>
        public static bool IsCSFSOnScreen()
        {
            int currentScreen = 0;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.FirstScreenState, out currentScreen);

            return (currentScreen != 0);
        }

        /// <summary>
        /// Takes type and name from the first parameter that has a non-empty slot value and a known
        /// name. A null or empty list gives Unknown and an empty name; a list with no usable
        /// parameter gives This and an empty name. Example: [AppName/"", Foo/"x",
        /// SourceName/"HDMI"] skips the empty slot, logs and skips Foo, and yields Source/"HDMI".
        /// </summary>
        public static void GetCompNameFromParam(List<Parameter> parameterList, out EBixbyCompType compType, out string compName)
        {
            compType = EBixbyCompType.Unknown;
            compName = "";
            if (parameterList == null || parameterList.Count == 0) { return; }

            compType = EBixbyCompType.This;

            foreach (var param in parameterList)
            {
                if (string.IsNullOrEmpty(param.SlotValue)) { continue; }

                Logger.Info(string.Format("Found Parameter {0} / {1}", param.ParameterName, param.SlotValue));

                switch(param.ParameterName)
                {
                    case "Anaphora": { compType = EBixbyCompType.This; break; }
                    case "AppName": { compType = EBixbyCompType.App; break; }
                    case "SourceName": { compType = EBixbyCompType.Source; break; }
                    case "DeviceName": { compType = EBixbyCompType.Device; break; }

                    default:
                    {
                        Logger.Error(string.Format("Parameter Error {0} / {1}", param.ParameterName, param.SlotValue));
                        // continue inside the switch continues the foreach, so an unknown name
                        // does not end the search.
                        continue; // invalid parameters
                    }
                }

                compName = param.SlotValue;
                // This slot value keeps it as compName but forces the type back to This.
                if (param.SlotValue == "이거") // KOR BIXBY
                {
                    compType = EBixbyCompType.This;
                }

                // Stops at the first parameter that matched a known name.
                break;
            }
        }

        /// <summary>
        /// Only these three rule IDs map to actions; any other ID, including null, leaves NoAction.
        /// </summary>
        public static void GetBixbyCompAction(string ruleID, out EBixbyAction action)
        {
            action = EBixbyAction.NoAction;
            switch (ruleID)
            {
                case "TVSmartHub_7": { action = EBixbyAction.CompRemove; break; }
                case "TVSmartHub_9": { action = EBixbyAction.CompAddToHome; break; }
                case "TVSmartHub_12": { action = EBixbyAction.CompMove; break; }
            }
        }

        /// <summary>
        /// IPathRuleCallback
        /// </summary>
        /// <param name="pathRuleInfo"></param>
        public void OnPathRuleInfoReceived(PathRuleInfo pathRuleInfo)
        {
            using (new CheckTime("OnPathRuleInfoReceived"))
            {
                pathRuleInfo.DescribeContents("");
            }
        }

        /// <summary>
        /// IPathRuleCallback
        /// </summary>
        /// <param name="state"></param>
        public void OnStateReceived(State state)
        {
            // Logs the state, then tries the ambient check, the default handler and the registered
            // handlers in that order; each step that handles the state returns early.
            using (new CheckTime("OnStateReceived"))
            {
                Logger.Error(string.Format("Bixby State Received {0} / {1}", state.PathRuleId, state.SubIntent));
                Logger.Info(string.Format("  - AppName      {0}", state.AppName));
                Logger.Info(string.Format("  - PathRuleId   {0}", state.PathRuleId));
                Logger.Info(string.Format("  - SubIntent    {0}", state.SubIntent));
                Logger.Info(string.Format("  - StateId      {0}", state.StateId));
                Logger.Info(string.Format("  - SequenceNumber {0}", state.SequenceNumber));
                Logger.Info(string.Format("  - IsExecuted     {0}", state.IsExecuted));
                Logger.Info(string.Format("  - IsLandingState {0}", state.IsLandingState));
                Logger.Info(string.Format("  - IsLastState    {0}", state.IsLastState));

                if (state.Parameters != null)
                {
                    Logger.Info(string.Format("  - Parameters   {0}", state.Parameters.Count));
                    foreach (var param in state.Parameters)
                    {
                        Logger.Error(string.Format("    - {0} : {1}", param.ParameterName, param.SlotValue));
                    }
                }

                state.DescribeContents("");

                var ambient = Deviced.GetAmbientMode();
                Logger.Error(string.Format("AmbientMode = {0}, PathruleID = {1}", ambient, state.PathRuleId));
                // In any ambient mode other than Off, rules TVSmartHub_5 and TVSmartHub_9 get an
                // ambient precondition NLG plus SUCCESS and never reach a handler.
                if (ambient != AmbientMode.Off)
                {
                    switch(state.PathRuleId)
                    {
                        case "TVSmartHub_5":
                        case "TVSmartHub_9":
                        {
                            Logger.Error(string.Format("Skip Pathrule. because of ambient mode = {0}", ambient));
                            var nlgInfo = BixbyResponse.CreateNLGReqeustInfo("NLG_PRECONDITION", "TVSmartHub", "CurrentScreen", "Ambient");
                            PathRuleClient.SendCommand(new NlgRequestCommand(nlgInfo, NlgParamMode.NONE));
                            PathRuleClient.SendCommand(new StateResponseCommand(StateResult.SUCCESS));
                            return;
                        }

                        default:
                        {
                            break;
                        }
                    }
                }

                // Step.1 Check DEFAULT handler first (event)
                if (Singleton<BixbyHandlerDefault>.GetInstance().RunBixbyAction(new Common.EventManager.Object(state.PathRuleId, state)) == true)
                {
                    // When the default handler takes the state, this method sends no state
                    // response itself.
                    Logger.Error("Pathrule was handled by DEFAULT handler.");
                    return;
                }

                Logger.Info(string.Format("Current Bixby handler count {0}", listHandler.Count));

                // Step.2 Check external handlers
                chooserList = new List<BixbyChooserEntity>();
                // The list is replaced for every state that gets past the default handler,
                // discarding entries pending from an earlier state.
                foreach (var item in listHandler)
                {
                    if (item.TryGetTarget(out IBixbyHandler handler) == true)
                    {
                        handler.AddBixbyChooser(state, chooserList);
                    }
                }

                Logger.Info(string.Format("Bixby Action Count [{0}]", chooserList.Count));
                // Step.3 Run action (if exist, clean after run action)
                if (chooserList.Count > 0)
                {
                    Logger.Error("Pathrule was handled by EXTERNAL handler.");

                    // When the first screen is not shown, entries stay pending and no state
                    // response is sent here.
                    if (IsCSFSOnScreen() == true)
                    {
                        RunBixbyChooser();
                    }
                    // NO {IsCSFSOnScreen == false} => BPI will request it when app on screen
                    return;
                }

                Logger.Error("Can't find out Bixby Handler.");

                // The not-found NLG is sent only when parameters exist; SUCCESS is sent in both
                // cases.
                if (state.Parameters != null && state.Parameters.Count > 0)
                {
                    GetCompNameFromParam(state.Parameters, out EBixbyCompType type, out string compName);
                    // Rule IDs outside the three mapped give NoAction, which NLGCompNotFound turns
                    // into an empty attribute for system components.
                    GetBixbyCompAction(state.PathRuleId, out EBixbyAction action);
                    BixbyResponse.NLGCompNotFound(action, compName);
                }

                PathRuleClient.SendCommand(new StateResponseCommand(StateResult.SUCCESS));
            }
        }

        public void OnRuleCanceled(string ruleId)
        {
            // Cancellation is only timed; pending entries in chooserList are left in place.
            using (new CheckTime($"OnRuleCanceled '{ruleId}'"))
            {
            }
        }

        public ScreenStateInfo OnScreenStateRequested()
        {
            using (new CheckTime("OnScreenStateRequested"))
            {
                // Always reports the same screen ID, which is also the requested-state ID used in
                // BixbyResponse requests.
                return new ScreenStateInfo("EdenHome");
            }
        }

        public bool OnParameterFillingReceived(ParameterFilling pf)
        {
            using (new CheckTime($"OnParameterFillingReceived '{pf}'"))
            {
                // Always declines parameter filling, whatever pf holds.
                return false;
            }
        }
    }
}
