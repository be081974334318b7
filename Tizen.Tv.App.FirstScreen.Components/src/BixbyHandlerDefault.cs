/*
 * Runs Bixby path rules against the CSFS launcher. RunBixbyAction takes the path rule id from the
 * event's userdata and the Bixby state from param[0]. BuildBixbyTask turns that id into a
 * BixbyTask, and RunBixbyTask dispatches on the task's action. A focus request made while CSFS is
 * hidden is stored in Vdb under BixbySetFocusCompID, and OnBPIEvent applies it when BPI reports
 * Show. Menu actions look for a MenuItem of the wanted voice type, either on the focused component
 * or across the launcher layer, and select it. When no such item exists, they reply through
 * BixbyResponse.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
    //--------------------------------------------------------------------
    public class BixbyHandlerDefault : Common.Util.Singleton<BixbyHandlerDefault>, OnBPIListener
    {
        /// <summary>
        /// BixbyTask carries data from BuildBixbyTask to RunBixbyTask. Its defaults, NoAction with
        /// a null id and name, mean there is nothing to run, and RunBixbyAction then returns false.
        /// </summary>
        public class BixbyTask
        {
            public EBixbyAction action = EBixbyAction.NoAction;
            public string compID = null;
            public EBixbyCompType compType = EBixbyCompType.Unknown;
            public string compName = null;
        }

        //--------------------------------
        private BixbyHandlerDefault()
        {
            // Registering lets BPI deliver events to OnBPIEvent; the finalizer removes the
            // registration.
            BPI.GetInstance().RegisterEvent(this);
        }

        ~BixbyHandlerDefault()
        {
            BPI.GetInstance().UnregisterEvent(this);
        }

        //--------------------------------
        public void OnBPIEvent(BPIEvent e)
        {
            Logger.Info(string.Format("[Event Received] {0}", e));
            switch (e)
            {
                case BPIEvent.Show:
                {
                    // The id was stored earlier by CompSetFocus while CSFS was not on screen.
                    string focusID = Common.Util.Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.BixbySetFocusCompID);
                    if (!string.IsNullOrEmpty(focusID))
                    {
                        SetFocusOnLauncher(focusID);
                        // The stored id is cleared even when SetFocusOnLauncher fails, so a later
                        // Show does not retry the same id.
                        Common.Util.Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.BixbySetFocusCompID, "");
                    }
                }   break;

                default: break;
            }
        }

        //--------------------------------
        /// <summary>
        /// Find Voice Menu Type of component,
        /// </summary>
        /// <param name="comp"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private MenuItem FindVoiceMenuOnComp(Component comp, MenuItem.VoiceMenuType type)
        {
            // This returns the first item in the current element's menu with the requested voice
            // type. It returns null when there is no current element, no menu, or no matching
            // item.
            if (comp.CurrentElement?.Menu != null)
            {
                foreach (MenuItem item in comp.CurrentElement.Menu)
                {
                    if (item.VoiceType == type)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Find Voice Menu Type in Launcher or Preview 
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private MenuItem FindVoiceMenuOnLauncherOrPreview(MenuItem.VoiceMenuType type)
        {
            // ComponentAppLayer or ComponentSystemLayer
            Component focus = BPI.GetInstance().FocusedEntity() as Component;
            // The grandparent of the focused component is used as the layer. Without it there is
            // nothing to search, so null is returned.
            if (focus?.Parent?.Parent == null)
            {
                Logger.Error("FocusedEntity, parent or grand parent is null.");
                return null;
            }

            // The search runs layer → pages → components in child order, and the first component
            // that has a matching menu item wins.
            Component layer = focus.Parent.Parent;
            foreach (Component page in layer.ChildAll())
            {
                foreach (Component comp in page.ChildAll())
                {
                    Logger.Debug(string.Format("Check Voice Menu on component. {0}", comp.ID));
                    MenuItem item = null;
                    item = FindVoiceMenuOnComp(comp, type);
                    if (item != null)
                    {
                        Logger.Info(string.Format("Found Voice Menu on component. {0}", comp.ID));
                        return item;
                    }
                }
            }

            return null;
        }

        //--------------------------------
        private Component FindLauncherComponent( string id )
        {
            // GetComponents fills lComp with the components found for the id. Only one whose
            // parent is an app layer or a system layer is returned, which is the launcher copy.
            // Other matches are ignored, and the result is null when none qualifies.
            AppListManager alm = new AppListManager(null);
            List<Component> lComp = new List<Component>();
            alm.GetComponents(id, ref lComp);
            foreach (var comp in lComp)
            {
                if (comp.Parent?.ClassID == ComponentAppLayer.CLASS_ID || comp.Parent?.ClassID == ComponentSystemLayer.CLASS_ID)
                {
                    return comp;
                }
            }
            return null;
        }

        /// <summary>
        /// The method returns true once SetFocus has been called and false when no launcher
        /// component has the id. RunCompMove and RunCompRemove use false to report the component as
        /// not found.
        /// </summary>
        public bool SetFocusOnLauncher(string id)
        {
            Component comp = FindLauncherComponent(id);
            if (comp != null)
            {
                Logger.Debug(string.Format("{0} => SetFocus", comp.ID));
                comp.SetFocus();
                return true;
            }
            Logger.Error(string.Format("Component '{0}' was NOT found.", id));
            return false;
        }

        //--------------------------------
        public void SelectMenuOnFocused(MenuItem.VoiceMenuType type, string compName)
        {
            // Any exception is logged and swallowed, so a failed lookup or a failed OnSelected
            // never reaches the Bixby caller.
            try
            {
                Component focus = BPI.GetInstance().FocusedEntity() as Component;
                if(focus == null)
                {
                    Logger.Error("FocusedEntity is null.");
                    return;
                }

                MenuItem item = FindVoiceMenuOnComp(focus, type);
                if (item == null)
                {
                    Logger.Info(string.Format("{0} doesn't have voice menu type [{1}]. => Nothing to do", focus.ID, type));

                    // With no matching menu, the user hears a no-menu response naming the menu
                    // type and the component name.
                    BixbyResponse.NLGNoMenuAction(type, compName);
                }
                else
                {
                    Logger.Info(string.Format("{0} have voice menu type [{1}]. => SelectMenu", focus.ID, type));
                    item.OnSelected();
                }
            }
            catch( Exception e )
            {
                Logger.Error(string.Format("Can't select menuitem. {0}", e.Message));
            }
        }

        /// <summary>
        /// This works like SelectMenuOnFocused, but it searches every component in the focused
        /// component's layer instead of only the focused one.
        /// </summary>
        private void SelectMenuOnScreen(MenuItem.VoiceMenuType type, string compName)
        {
            try
            {
                MenuItem item = FindVoiceMenuOnLauncherOrPreview(type);
                if (item == null)
                {
                    Logger.Info(string.Format("Can't find voice menu type [{0}].", type));

                    BixbyResponse.NLGNoMenuAction(type, compName);
                }
                else
                {
                    Logger.Info(string.Format("voice menu type [{0}] was found. => SelectMenu", type));
                    item.OnSelected();
                }
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("Can't select menuitem. {0}", e.Message));
            }
        }

        //--------------------------------
        public void HideCSFS()
        {
            // CheckTime is disposed when the using block ends, including the early return.
            using (new CheckTime("HideCSFS"))
            {
                if (!BixbyManager.IsCSFSOnScreen())
                {
                    Logger.Error("CSFS is NOT shown.");
                    return;
                }

                Logger.Info("Hide CSFS");
                // CSFS is hidden by pausing BPI. Nothing happens when it is already off screen.
                BPI.GetInstance().Pause();
            }
        }

        public void CompSetFocus(string id)
        {
            using (new CheckTime(string.Format("CompSetFocus {0}", id)))
            {
                // An empty id is only logged, and execution goes on. When stored, an empty id
                // reads as nothing pending in OnBPIEvent, so it clears any earlier request.
                if (string.IsNullOrEmpty(id))
                {
                    Logger.Error("ID is NullOrEmpty.");
                }

                // With the launcher hidden, focus cannot be set yet, so the id is stored and
                // applied by OnBPIEvent on Show.
                if (BixbyManager.IsCSFSOnScreen())
                {
                    SetFocusOnLauncher(id);
                }
                else
                {
                    Common.Util.Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.BixbySetFocusCompID, id);
                }
            }
        }

        /// <summary>
        /// For the This type, the focused component's AddToHome menu is used. Otherwise the
        /// component is added by compID through a new AppListManager.
        /// </summary>
        public void RunCompAddToHome(BixbyTask task)
        {
            if (task.compType == EBixbyCompType.This)
            {
                SelectMenuOnFocused(MenuItem.VoiceMenuType.AddToHome, task.compName);
            }
            else
            {
                AppListManager alm = new AppListManager(null);
                alm.AddComponent(task.compID, true);
            }
        }

        public void RunCompMove(BixbyTask task)
        {
            // For a named component, the component is first focused on the launcher, and then the
            // Move menu is selected on whatever BPI reports as focused. When focusing fails, the
            // user is told the component was not found.
            if (task.compType == EBixbyCompType.This)
            {
                SelectMenuOnFocused(MenuItem.VoiceMenuType.Move, task.compName);
            }
            else if (!SetFocusOnLauncher(task.compID))
            {
                BixbyResponse.NLGCompNotFound(EBixbyAction.CompMove, task.compName);
            }
            else
                SelectMenuOnFocused(MenuItem.VoiceMenuType.Move, task.compName);
        }

        /// <summary>
        /// Same sequence as RunCompMove, using the Remove menu and the CompRemove not-found
        /// response.
        /// </summary>
        public void RunCompRemove(BixbyTask task)
        {
            if (task.compType == EBixbyCompType.This)
            {
                SelectMenuOnFocused(MenuItem.VoiceMenuType.Remove, task.compName);
            }
            else if (!SetFocusOnLauncher(task.compID))
            {
                BixbyResponse.NLGCompNotFound(EBixbyAction.CompRemove, task.compName);
            }
            else
                SelectMenuOnFocused(MenuItem.VoiceMenuType.Remove, task.compName);
        }

        /// <summary>
        /// Common method
        /// </summary>
        public void SetComponentAction(BixbyTask task, Tizen.Uix.Bixby.State state)
        {
            // The action is reset first, so every early return leaves the task with NoAction.
            task.action = EBixbyAction.NoAction;

            if (state.Parameters == null || state.Parameters.Count == 0)
            {
                Logger.Info("No Parameter.");
                return;
            }

            // Only the This type gets an action from the path rule. For a named component the
            // action stays NoAction, so RunBixbyAction reports it as not handled. compID is not
            // set here.
            BixbyManager.GetCompNameFromParam(state.Parameters, out task.compType, out task.compName);
            if (task.compType == EBixbyCompType.This)
            {
                BixbyManager.GetBixbyCompAction(state.PathRuleId, out task.action);
            }
            else
            {
                task.action = EBixbyAction.NoAction;
            }
            Logger.Info(string.Format("Set Action {0} / {1} / '{2}'", task.action, task.compType, task.compID));
        }

        public BixbyTask BuildBixbyTask(string pID, Tizen.Uix.Bixby.State state)
        {
            BixbyTask task = new BixbyTask();

            // Path rule ids not listed here return the default task with NoAction. For example,
            // "TVSmartHub_5" produces a CompSetFocus task with compID "s/setting".
            switch (pID)
            {
                //--------------------------------
                case "TVSmartHub_1":            // My Components
                    task.action = EBixbyAction.CompSetFocus;
                    task.compID = "s/source"; break;

                case "TVSmartHub_5":            // Settings
                    task.action = EBixbyAction.CompSetFocus;
                    task.compID = "s/setting"; break;

                case "TVSmartHub_4":            // Close Smart App
                    task.action = EBixbyAction.HideCSFS; break;

                //--------------------------------
                case "TVSmartHub_14":           // Remove All
                    task.action = EBixbyAction.PreviewRemoveAll; break;

                //--------------------------------
                case "TVSmartHub_7":            // ADD A/V SOURCE
                // All three ids share SetComponentAction, so which action runs depends on the
                // state's path rule id, not on the case.
                case "TVSmartHub_9":            // HIDE A/V SOURCE
                case "TVSmartHub_12":           // DELETE A/V SOURCE
                    SetComponentAction(task, state); break;
            }

            return task;
        }

        //--------------------------------
        public void RunBixbyTask(BixbyTask task)
        {
            // HideCSFS and CompSetFocus use only the action and compID. The menu actions also pass
            // compName, which is used in spoken responses.
            switch (task.action)
            {
                //--------------------------------
                case EBixbyAction.HideCSFS:
                {
                    HideCSFS();
                } break;

                //--------------------------------
                case EBixbyAction.CompSetFocus:
                {
                    CompSetFocus(task.compID);
                } break;

                //--------------------------------
                case EBixbyAction.PreviewRemoveAll:
                {
                    SelectMenuOnScreen(MenuItem.VoiceMenuType.ClearAll, task.compName);
                } break;

                //--------------------------------
                case EBixbyAction.CompAddToHome:
                {
                    // For a named component, the add is refused with a spoken response in two
                    // cases: when no id is known, or when the component already exists on the
                    // launcher.
                    if (task.compType != EBixbyCompType.This)
                    {
                        if (string.IsNullOrEmpty(task.compID))
                        {
                            BixbyResponse.NLGCompNotFound(EBixbyAction.CompAddToHome, task.compName);
                            break;
                        }
                        else if (FindLauncherComponent(task.compID) != null)
                        {
                            BixbyResponse.NLGCompAlreadyExist(task.compName);
                            break;
                        }
                    }
                    // When CSFS is not on screen, the task is not kept anywhere here, so nothing
                    // runs for this request.
                    if (BixbyManager.IsCSFSOnScreen())
                    {
                        RunCompAddToHome(task);
                    }
                    else
                    {
                        // Bixby sends open csfs later.
                    }
                } break;

                //--------------------------------
                case EBixbyAction.CompRemove:
                {
                    RunCompRemove(task);
                } break;

                //--------------------------------
                case EBixbyAction.CompMove:
                {
                    RunCompMove(task);
                } break;

                case EBixbyAction.NoAction:
                default:
                {
                    Logger.Info("No Bixby Action");
                } break;
            }
        }

        public bool RunBixbyAction(Common.EventManager.Object obj)
        {
            // userdata must be a string and param[0] a Bixby State; any other type makes the cast
            // throw.
            string pID = (string)obj.userdata;      // Bixby PathRule Id
            Tizen.Uix.Bixby.State state = (Tizen.Uix.Bixby.State)(obj.param[0]);

            Logger.Info(string.Format("Run bixby pathrule '{0}'", pID));

            BixbyTask task = BuildBixbyTask(pID, state);

            // BuildBixbyTask never returns null, so the NoAction check decides the result. The
            // method returns true only after a task has been run.
            if(task != null && task.action!=EBixbyAction.NoAction )
            {
                RunBixbyTask(task);
                return true;
            }

            return false;
        }
    }
}
