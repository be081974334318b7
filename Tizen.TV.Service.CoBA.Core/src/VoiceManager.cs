/*
 * Keeps a list of voice command records, each mapping a string id to an action and its data, and
 * publishes their resolved texts to the Tizen voice control client. The register and unregister
 * methods edit the list under autoLock and, when the service is ready, post an event that restarts
 * a 500 ms timer. The timer callback then rebuilds the command list and hands SetCommandList to a
 * lazy worker thread. A separate thread initializes and prepares the client, waiting up to 5 s
 * before each attempt until it succeeds or Finish is called. Recognized phrases are matched by
 * text back to a record and dispatched to selection, focus, menu, layer-index or toast handlers,
 * while BPI Show and Hide events re-register or clear the commands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Threading;
using Tizen.Uix.VoiceControl;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using ITimer = Tizen.TV.Service.CoBA.BPI.Library.ITimer;
using System.Collections.Concurrent;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Singleton that also serves as the handler for its own register timer and as a BPI event
    /// listener, so timer ticks and Show/Hide events arrive through the explicit interface methods
    /// below.
    /// </summary>
    public sealed class VoiceManager : Singleton<VoiceManager>, ITimer, OnBPIListener
    {
        /// <summary>
        /// Debounce timer created in the constructor with REGISTER_DELAY. OnRegisterVCRecord stops
        /// and restarts it, so a burst of registration requests leads to a single ITimer.OnTimer
        /// rebuild.
        /// </summary>
        private CSTimer registerTimer = null;
        /// <summary>
        /// Starts at count 0 and only Finish releases it. The init thread's WaitOne therefore
        /// normally times out after 5 s, and a release wakes it early so it can exit.
        /// </summary>
        private Semaphore sem = new Semaphore(0, 50);
        /// <summary>
        /// Set once by Finish and polled by InitializeThread; it has no effect once initialization
        /// has finished.
        /// </summary>
        private Boolean escape = false;

        // List of Voice command
        private List<VCRecord> listVCRecord = new List<VCRecord>()
        {
            new VCRecord("UID_OPTIONS", VCAction.FocusedCompShowMenu, null),
            new VCRecord("UID_REMOVE", VCAction.FocusedCompSelectMenu, MenuItem.VoiceMenuType.Remove),
            new VCRecord("UID_ADD_TO_HOME", VCAction.FocusedCompSelectMenu, MenuItem.VoiceMenuType.AddToHome)
        };

        /// <summary>
        /// Guards listVCRecord and commandList. The Find helpers lock it again from inside
        /// Unregister's lock, which works because Monitor locks are reentrant.
        /// </summary>
        private readonly object autoLock = new object();
        /// <summary>
        /// Rebuilt on every OnTimer. The lazy job reads this field when it runs, so it sends
        /// whichever list was built most recently.
        /// </summary>
        private VoiceCommandList commandList = null;
        private const int REGISTER_DELAY = 500;
        /// <summary>
        /// Sentinel index for RunLayerSetFocus that means "the last visible component" when no
        /// component sits at that exact position.
        /// </summary>
        private const int LAST_INDEX = 9999;
        /// <summary>
        /// True only while CbVCStateChanged has last seen State.Ready. It decides whether register
        /// and unregister calls schedule a rebuild; records changed while it is false go live on
        /// the next Ready transition.
        /// </summary>
        private Boolean flagVCServiceReady = false;

        /// <summary>
        /// Adds one record unless a record with the same sid already exists. For Comp* actions,
        /// data must be a Component or null, since it is cast and wrapped in a WeakReference. Other
        /// actions store data unchanged, and the dispatcher later casts it to a menu type, int or
        /// string.
        /// </summary>
        public void RegisterVoiceCommand(string sid, VCAction action, object data, bool applyNow = true)
        {
            // On TizenLite nothing is recorded, so voice commands never exist there.
            if (FSSystemProperty.IsTizenLite)
                return;

            // If the sid & action already exits, don't do anything
            if (sid == null)
            {
                FSLogger.Debug($"SID is null. Skip this request.");
                return;
            }

            FSLogger.Debug($"Register {sid}, action {action}, applyNow {applyNow}");
            lock (autoLock)
            {
                // Duplicates are checked by sid only, so the same sid with a different action is
                // rejected and logged.
                if (listVCRecord.Find(x => x.Sid == sid) == null)
                {
                    switch (action)
                    {
                        case VCAction.CompSelect:
                        case VCAction.CompSetFocus:
                        case VCAction.CompCustom:
                            // A weak reference keeps the list from holding the component alive.
                            // Once the component is collected, GetCompReference returns null and
                            // the action is skipped with an error log.
                            data = new WeakReference<Component>((Component)data);
                            break;
                        default:
                            break;
                    }
                    listVCRecord.Add(new VCRecord(sid, action, data));
                }
                else
                {
                    FSLogger.Error($"{sid} is already exist.");
                }
            }
            // Passing applyNow false lets a caller batch several changes; they go live at the next
            // rebuild, which can come from a later apply call, Ready, a language change or Show.
            if (flagVCServiceReady && applyNow)
            {
                // The event only reaches OnRegisterVCRecord, which restarts the delay timer; the
                // actual rebuild happens in OnTimer.
                FSEventManager.Send(OnRegisterVCRecord, new FSEventManager.Object(), FSEventManager.Priority.Low);
            }
        }

        /// <summary>
        /// Takes each component's sid from VoiceName(). Components with a null sid, an existing sid
        /// or an action other than the three Comp* actions are logged and skipped, and the loop
        /// goes on.
        /// </summary>
        public void RegisterVoiceCommandList(List<Component> list, VCAction action, bool applyNow = true)
        {
            if (FSSystemProperty.IsTizenLite)
                return;

            if (list == null)
            {
                FSLogger.Error("List of components is null");
                return;
            }

            FSLogger.Debug($"Register VoiceCommand List: Count {list.Count}, applyNow {applyNow}");
            lock (autoLock)
            {
                foreach (Component comp in list)
                {
                    var sid = comp.VoiceName();
                    // If the sid & action already exits, don't do anything
                    if (sid != null)
                    {
                        FSLogger.Debug($"Register '{sid}, action {action}'");
                        if (listVCRecord.Find(x => x.Sid == sid) == null)
                        {
                            object data = null;
                            switch (action)
                            {
                                case VCAction.CompSelect:
                                case VCAction.CompSetFocus:
                                case VCAction.CompCustom:
                                    data = new WeakReference<Component>(comp);
                                    break;
                                default:
                                    FSLogger.Error($"Not supported voice action {action}");
                                    // This continue skips the Add for this component only; the
                                    // remaining components are still processed.
                                    continue;
                            }
                            listVCRecord.Add(new VCRecord(sid, action, data));
                        }
                        else
                        {
                            FSLogger.Error($"{sid} is already exist.");
                        }
                    }
                    else
                    {
                        FSLogger.Debug($"VoiceName is null. '{comp.ID}'");
                    }
                }
            }
            if (flagVCServiceReady && applyNow)
            {
                FSEventManager.Send(OnRegisterVCRecord, new FSEventManager.Object(), FSEventManager.Priority.Low);
            }
        }

        /// <summary>
        /// Removes the record whose sid matches; action and data are not used for matching.
        /// </summary>
        public void UnregisterVoiceCommand(string sid, VCAction action, object data, bool applyNow = true)
        {
            if (FSSystemProperty.IsTizenLite)
                return;

            if (sid == null)
            {
                FSLogger.Debug($"SID is null. Skip this request.");
                return;
            }

            FSLogger.Debug($"Unregister {sid}, action {action}, applyNow {applyNow}");
            lock (autoLock)
            {
                VCRecord rec = FindVCRecordSID(sid);
                if (rec == null)
                {
                    FSLogger.Error($"Can't find voice command '{sid}'");
                    // Returning here skips the rebuild as well as the removal, so an unknown sid
                    // schedules nothing.
                    return;
                }
                listVCRecord.Remove(rec);
            }
            if (flagVCServiceReady && applyNow)
            {
                FSEventManager.Send(OnRegisterVCRecord, new FSEventManager.Object(), FSEventManager.Priority.Low);
            }
        }

        /// <summary>
        /// Removes records by each component's VoiceName(). Unknown or null sids are logged and
        /// skipped, and one rebuild is scheduled after the loop even if nothing was removed.
        /// </summary>
        public void UnregisterVoiceCommandList(List<Component> list, VCAction action, bool applyNow = true)
        {
            if (FSSystemProperty.IsTizenLite)
                return;

            if (list == null)
            {
                FSLogger.Error("List of components is null");
                return;
            }

            FSLogger.Debug($"Unregister VoiceCommand List: Count {list.Count}, applyNow {applyNow}");
            lock (autoLock)
            {
                foreach (Component comp in list)
                {
                    var sid = comp.VoiceName();
                    if (sid != null)
                    {
                        FSLogger.Debug($"Unregister '{sid}, action {VCAction.CompSelect}'");
                        VCRecord rec = FindVCRecordSID(sid);
                        if (rec == null)
                        {
                            FSLogger.Debug($"Can't find voice command '{sid}'");
                            continue;
                        }
                        listVCRecord.Remove(rec);
                    }
                    else
                    {
                        FSLogger.Debug($"VoiceName is null. '{comp.ID}'");
                    }
                }
            }
            if (flagVCServiceReady && applyNow)
            {
                FSEventManager.Send(OnRegisterVCRecord, new FSEventManager.Object(), FSEventManager.Priority.Low);
            }
        }

        /// <summary>
        /// The timer is created before RegisterEvent because a Show event calls OnRegisterVCRecord,
        /// which uses registerTimer without a null check. The init thread starts last and loops
        /// until it succeeds or Finish is called.
        /// </summary>
        private VoiceManager()
        {
            FSLogger.Debug("Creating VoiceManager");
            registerTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(REGISTER_DELAY);
            registerTimer.SetHandler(this);

            BPIFactory.GetInstance().RegisterEvent(this);

            Thread thApply = new Thread(new ThreadStart(InitializeThread));
            thApply.Start();
        }

        /// <summary>
        /// Detaches from BPI events when the singleton is collected.
        /// </summary>
        ~VoiceManager()
        {
            registerTimer = null;
            BPIFactory.GetInstance().UnregisterEvent(this);
        }

        /// <summary>
        /// Sets escape and releases the semaphore once, so the init thread wakes and exits; later
        /// calls only log. It does not detach client handlers that are already attached.
        /// </summary>
        public void Finish()
        {
            FSLogger.Debug($"Finish {escape}");
            if (!escape)
            {
                escape = true;
                sem.Release();
            }
            FSLogger.Debug("Finish");
        }

        /// <summary>
        /// Each pass waits, calls Initialize once, attaches the handlers and then calls Prepare.
        /// For example, if Prepare throws on the first pass, the next pass 5 s later calls only
        /// Prepare.
        /// </summary>
        private void InitializeThread()
        {
            if (FSSystemProperty.IsTizenLite)
            {
                FSLogger.Info("TizenLite isn't support Voice Command.");
                return;
            }

            FSLogger.Debug("Starting VoiceManager Initialize Thread.");
            bool clientInitialized = false;
            while (!escape)
            {
                // The timeout paces retries, so even the first attempt runs about 5 s after
                // construction unless Finish wakes the thread first.
                sem.WaitOne(5 * 1000);
                // Checked right after waking so that Finish exits the thread without touching the
                // client.
                if (escape) { break; }

                try
                {
                    if (!clientInitialized)
                    {
                        FSLogger.Debug($"VoiceControlClient.Initialize (Current State = {VoiceControlClient.State})");
                        VoiceControlClient.Initialize();
                        clientInitialized = true;

                        // Handlers are attached only after Initialize succeeds. When a later step
                        // throws and the loop retries, Initialize and these handlers are skipped
                        // on the next attempt.
                        VoiceControlClient.StateChanged += CbVCStateChanged;
                        VoiceControlClient.ServiceStateChanged += CbVCServiceStateChanged;
                        VoiceControlClient.RecognitionResult += CbVCRecognitionResult;
                        VoiceControlClient.CurrentLanguageChanged += CbVCCurrentLanguageChanged;
                        VoiceControlClient.ErrorOccured += CbVCErrorOccured;
                    }

                    FSLogger.Debug("VoiceControlClient.Prepare");
                    VoiceControlClient.Prepare();

                    FSLogger.Debug("Initialize done.");
                }
                catch (Exception)
                {
                    FSLogger.Error("FAILED to Initialized VoiceClient. Retry after 5 sec.");
                    continue;
                }
                // Reached only when Prepare returns without throwing; the thread then ends and
                // never re-initializes.
                break;
            }
            FSLogger.Debug("VoiceManager Initialize Thread Terminated");
        }

        private void CbVCServiceStateChanged(object sender, ServiceStateChangedEventArgs e)
        {
            FSLogger.Debug($"VC ServiceState Changed [{e.Current}]");
        }

        private void CbVCErrorOccured(object sender, ErrorOccuredEventArgs e)
        {
            FSLogger.Debug($"VC Error Occured:{e.ErrorValue}");
        }

        /// <summary>
        /// Moving to Ready is what turns on registration: it sets the flag and schedules a rebuild,
        /// which publishes records added while not ready. Recording and every other state clear the
        /// flag so that changes schedule nothing.
        /// </summary>
        private void CbVCStateChanged(object sender, StateChangedEventArgs ev)
        {
            FSLogger.Error($"VC State Changed  [Current {ev.Current}][Previous {ev.Previous}]");
            try
            {
                switch (ev.Current)
                {
                    case State.Ready:
                        flagVCServiceReady = true;
                        FSEventManager.Send(OnRegisterVCRecord, new FSEventManager.Object(), FSEventManager.Priority.Low);
                        break;

                    case State.Recording:
                        flagVCServiceReady = false;
                        break;

                    case State.None:
                    default:
                        flagVCServiceReady = false;
                        break;
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Command texts come from resources per sid, so a language change triggers a rebuild to
        /// resolve them again.
        /// </summary>
        private void CbVCCurrentLanguageChanged(object sender, CurrentLanguageChangedEventArgs e)
        {
            FSLogger.Debug("VC CurrentLanguage Changed [" + e.CurrentLanguage + "]");
            FSEventManager.Send(OnRegisterVCRecord, new FSEventManager.Object(), FSEventManager.Priority.Low);
        }

        /// <summary>
        /// Show calls OnRegisterVCRecord directly to restart the delay. Hide first stops any
        /// pending timer so a scheduled rebuild cannot re-set the commands after they are cleared.
        /// Other events are ignored.
        /// </summary>
        void OnBPIListener.OnBPIEvent(BPIEvent e)
        {
            FSLogger.Debug($"BPIEvent {e}");
            switch (e)
            {
                case BPIEvent.Show:
                    FSLogger.Error($"Register VCRecords because of {e}");
                    OnRegisterVCRecord(null);
                    break;
                case BPIEvent.Hide:
                    FSLogger.Error($"Clear VCRecords because of {e}");
                    registerTimer?.Stop();
                    ClearVoiceCommands();
                    break;
            }
        }

        /// <summary>
        /// Unsets the client's normal command list only when the client is Ready. listVCRecord is
        /// kept, so a later Show can rebuild from it; exceptions are logged.
        /// </summary>
        private void ClearVoiceCommands()
        {
            try
            {
                if (VoiceControlClient.State != State.Ready)
                {
                    FSLogger.Debug($"VoiceControlClient.State is NOT ready. {VoiceControlClient.State}");
                    return;
                }
                FSLogger.Info("Unset Voice Command List.");
                VoiceControlClient.UnsetCommandList(CommandType.NormalCommand);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Under the lock, resolves each record's Text from resources, falling back to the sid when
        /// the text is null or empty, and keeps only the first record for each distinct text. For
        /// example, if two sids both resolve to "Remove", only the first is sent, and
        /// FindVCRecordText also returns that first record. Returns false on every path.
        /// </summary>
        bool ITimer.OnTimer()
        {
            using (new CheckTime("RegisterVC"))
            {
                lock (autoLock)
                {
                    try
                    {
                        // When the client is not Ready nothing is rebuilt; the later transition to
                        // Ready schedules the rebuild again.
                        if (VoiceControlClient.State != State.Ready)
                        {
                            FSLogger.Error($"VoiceControlClient.State is NOT ready. {VoiceControlClient.State}");
                            return false;
                        }

                        commandList = new VoiceCommandList();
                        var listText = new List<string>();
                        CultureInfo ci = Singleton<VoiceLocale>.GetInstance().CurrentCultureInfo();
                        foreach (var rec in listVCRecord)
                        {
                            // Text is stored even on records skipped as duplicates, so recognition
                            // matching always uses the current language.
                            rec.Text = ResourceHelper.Text(rec.Sid);
                            if (rec.Text == null || rec.Text == "")
                                rec.Text = rec.Sid;

                            if (!listText.Contains(rec.Text))
                            {
                                listText.Add(rec.Text);
                                FSLogger.Debug($"[Voice Command] {rec.Action} ({rec.Data}) => {rec.Sid} ({rec.Text})");
                                VoiceCommand cmd = new VoiceCommand();
                                cmd.Command = rec.Text;
                                cmd.Type = CommandType.NormalCommand;
                                commandList.Add(cmd);
                            }
                            else
                            {
                                FSLogger.Error($"[SKIP!!!!!!!!!] {rec.Action} ({rec.Data}) => The same command[{rec.Sid} ({rec.Text})] exists.");
                            }
                        }

                        // The client calls run on the lazy thread outside the lock. State is
                        // checked again because it can change after the list was built, and only
                        // TimeoutException is caught inside the job.
                        FSLazyThread.RegisterJob(new DelegateJob(obj =>
                        {
                            if (VoiceControlClient.State != State.Ready)
                            {
                                FSLogger.Error($"VoiceControlClient.State is NOT ready. {VoiceControlClient.State}");
                                return;
                            }

                            try
                            {
                                VoiceControlClient.SetInvocationName("CSFS");
                                FSLogger.Debug("VoiceControlClient SetInvocationName Done");
                                VoiceControlClient.SetCommandList(commandList, CommandType.NormalCommand);
                                FSLogger.Debug("VoiceControlClient SetCommandList Done");
                            }
                            catch (TimeoutException e)
                            {
                                FSLogger.Error($"TimeoutException [{e.Message}] in {VoiceControlClient.State}");
                            }
                        }), null);
                        // The count includes records skipped as duplicate texts.
                        FSLogger.Debug($"Voice Command has been registered: Count {listVCRecord.Count}");

                    }
                    catch (Exception e)
                    {
                        FSLogger.Error("SWC should fix this exception !!!!!!!!!!!!");
                        FSLogger.Exception(e);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Matches the recognized message against record texts with exact string equality, takes
        /// the first match in list order, and ignores results while a message box is visible or
        /// moving mode is on. Data casts that do not fit the action throw and are caught and logged
        /// below.
        /// </summary>
        private void CbVCRecognitionResult(object sender, RecognitionResultEventArgs e)
        {
            FSLogger.Error("VC RecognitionResult [" + e.Result.ResultMessage + "]");

            if (e.Result.ResultMessage == null)
                return;

            VCRecord found = FindVCRecordText(e.Result.ResultMessage);
            if (found == null)
            {
                FSLogger.Error("Can't find VoiceCommand " + e.Result.ResultMessage);
                return;
            }

            BPIBase bpi = BPIFactory.GetInstance();
            if (bpi.IsMessageBoxVisible() || bpi.IsMovingMode())
            {
                FSLogger.Debug($"IsMessageBoxVisible {bpi.IsMessageBoxVisible()}, IsMovingMode {bpi.IsMovingMode()}. Skip this result.");
                return;
            }

            try
            {
                switch (found.Action)
                {
                    case VCAction.CompSelect:
                        RunCompSelect(found.Data);
                        break;
                    case VCAction.CompSetFocus:
                        RunCompSetFocus(found.Data);
                        break;
                    case VCAction.CompCustom:
                        RunCompCustom(found.Data, found.Sid);
                        break;
                    case VCAction.FocusedCompShowMenu:
                        RunFocusedCompShowMenu();
                        break;
                    case VCAction.FocusedCompSelectMenu:
                        RunFocusedSelectMenu((MenuItem.VoiceMenuType)found.Data);
                        break;
                    case VCAction.LayerSetFocus:
                        RunLayerSetFocus((int)found.Data);
                        break;
                    case VCAction.LayerSelect:
                        RunLayerSelect((int)found.Data);
                        break;
                    case VCAction.ToastException:
                        RunToastException((string)found.Data);
                        break;
                    default:
                        FSLogger.Error("Unknown Voice Command.");
                        break;
                }
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Returns null when data is not a WeakReference&lt;Component&gt; or when its target has
        /// been collected.
        /// </summary>
        private Component GetCompReference(object data)
        {
            Component comp = null;
            (data as WeakReference<Component>)?.TryGetTarget(out comp);
            return comp;
        }

        /// <summary>
        /// Runs the component's selection handler with its current element, then moves focus to its
        /// node.
        /// </summary>
        private void RunCompSelect(object data)
        {
            var comp = GetCompReference(data);
            if (comp != null)
            {
                FSLogger.Debug(comp.ID + " => Select");
                comp.OnSelected(comp.CurrentElement);
                BPIFactory.GetInstance().SetFocus(comp.Node);
            }
            else
            {
                FSLogger.Error("Can't get component reference.");
            }
        }

        private void RunCompSetFocus(object data)
        {
            var comp = GetCompReference(data);
            if (comp != null)
            {
                FSLogger.Debug(comp.ID + " => SetFocus");
                BPIFactory.GetInstance().SetFocus(comp.Node);
            }
            else
            {
                FSLogger.Error("Can't get component reference.");
            }
        }

        /// <summary>
        /// Opens the menu only when the focused entity is a Component whose current element has at
        /// least one menu item.
        /// </summary>
        private void RunFocusedCompShowMenu()
        {
            var comp = BPIFactory.GetInstance().FocusedEntity() as Component;
            if (comp == null)
            {
                FSLogger.Error("Can't find BPI.FocusedEntity.");
                return;
            }

            if (comp.CurrentElement != null &&
                comp.CurrentElement.Menu != null &&
                comp.CurrentElement.Menu.Count > 0)
            {
                FSLogger.Debug(comp.ID + " has menu. => ShowMenu");
                BPIFactory.GetInstance().ShowMenu();
            }
            else
            {
                FSLogger.Debug(comp.ID + " doesn't have menu. => Nothing to do");
            }
        }

        /// <summary>
        /// Selects the first menu item of the focused component's current element whose VoiceType
        /// equals type; if none matches it only logs.
        /// </summary>
        private void RunFocusedSelectMenu(MenuItem.VoiceMenuType type)
        {
            var comp = BPIFactory.GetInstance().FocusedEntity() as Component;
            if (comp == null)
            {
                FSLogger.Error("Can't find BPI.FocusedEntity.");
                return;
            }

            if (comp.CurrentElement != null &&
                comp.CurrentElement.Menu != null)
            {
                foreach (var menu in comp.CurrentElement.Menu)
                {
                    if (menu.VoiceType == type)
                    {
                        FSLogger.Debug($"{comp.ID} have voice menu type [{type}]. => SelectMenu");
                        menu.OnSelected();
                        return;
                    }
                }
            }
            FSLogger.Debug($"{comp.ID} doesn't have voice menu type [{type}]. => Nothing to do");
        }

        /// <summary>
        /// Passes the sid along so that one component can tell apart several custom commands
        /// registered for it.
        /// </summary>
        private void RunCompCustom(object data, string sid)
        {
            var comp = GetCompReference(data);
            if (comp != null)
            {
                FSLogger.Debug(comp.ID + " => RunCompCustom with " + sid);
                comp.OnVoiceCommand(sid);
            }
            else
            {
                FSLogger.Error("Can't get component reference.");
            }
        }

        /// <summary>
        /// Counts from 1 through the visible children of each visible child of the focused
        /// component's grandparent, in order. Example: with visible groups of 3 and 2, index 4
        /// focuses the first item of the second group, 9999 focuses the fifth item, and 7 focuses
        /// nothing. An index of 0 or below never matches.
        /// </summary>
        private void RunLayerSetFocus(int index)
        {
            var parent = GrandParent(BPIFactory.GetInstance().FocusedEntity() as Component);
            if (parent == null)
            {
                FSLogger.Error("Can't find grand parent compoent.");
                return;
            }
            var num = 0;
            Component lastOne = null;
            foreach (var swc in parent.ChildAll())
            {
                if (swc.Visible == false)
                    continue;
                foreach (var comp in swc.ChildAll())
                {
                    if (comp.Visible == false)
                        continue;
                    num++;
                    lastOne = comp;

                    if (num == index)
                    {
                        FSLogger.Debug($"Found {index}th component [{comp.ID}] => SetFocus");
                        BPIFactory.GetInstance().SetFocus(comp.Node);
                        return;
                    }
                }
            }
            if (index == LAST_INDEX && lastOne != null)
            {
                FSLogger.Debug($"Found last component [{lastOne.ID}] => SetFocus");
                BPIFactory.GetInstance().SetFocus(lastOne.Node);
                return;
            }
            FSLogger.Debug($"Can't find {index}th component.");
        }

        /// <summary>
        /// Works like RunLayerSetFocus but also requires IsOnScreen, has no LAST_INDEX fallback,
        /// and selects the component without moving focus.
        /// </summary>
        private void RunLayerSelect(int index)
        {
            var parent = GrandParent(BPIFactory.GetInstance().FocusedEntity() as Component);
            if (parent == null)
            {
                FSLogger.Error("Can't find grand parent compoent.");
                return;
            }
            var num = 0;
            Component lastOne = null;
            var bpi = BPIFactory.GetInstance();
            foreach (var swc in parent.ChildAll())
            {
                if (swc.Visible == false)
                    continue;
                foreach (var comp in swc.ChildAll())
                {
                    if (comp.Visible == false || !bpi.IsOnScreen(comp.Node))
                        continue;
                    FSLogger.Debug(comp.CurrentElement.UIJson??"");
                    num++;
                    lastOne = comp;
                    if (num == index)
                    {
                        FSLogger.Debug($"Found {index}th OnScreen component [{comp.ID}] => Select");
                        comp.OnSelected(comp.CurrentElement);
                        return;
                    }
                }
            }
            FSLogger.Debug($"Can't find {index}th component.");
        }

        /// <summary>
        /// Shows a toast whose text is the resource string looked up by the stored sid.
        /// </summary>
        private void RunToastException(string toastSid)
        {
            string msg = ResourceHelper.Text(toastSid);
            BPIFactory.GetInstance().ShowToastPopup(new ToastPopup(msg));
        }

        /// <summary>
        /// Returns null if comp, its parent or its parent's parent is missing.
        /// </summary>
        private Component GrandParent(Component comp)
        {
            return comp != null && comp.Parent != null && comp.Parent.Parent != null ? comp.Parent.Parent : null;
        }

        /// <summary>
        /// Linear scan that returns the first match. Records added since the last OnTimer still
        /// have a null Text, so they cannot match until the next rebuild.
        /// </summary>
        private VCRecord FindVCRecordText(String text)
        {
            lock (autoLock)
            {
                VCRecord found = null;
                foreach (var rec in listVCRecord)
                {
                    if (rec.Text == text)
                    {
                        found = rec;
                        break;
                    }
                }
                return found;
            }
        }

        /// <summary>
        /// Also called from inside Unregister's lock; the repeated lock on the same thread is
        /// allowed.
        /// </summary>
        private VCRecord FindVCRecordSID(String sid)
        {
            lock (autoLock)
            {
                VCRecord found = null;
                foreach (var rec in listVCRecord)
                {
                    if (rec.Sid == sid)
                    {
                        found = rec;
                        break;
                    }
                }
                return found;
            }
        }

        /// <summary>
        /// Text is filled in by OnTimer. Depending on Action, Data holds a
        /// WeakReference&lt;Component&gt;, a MenuItem.VoiceMenuType, an int index, a toast sid
        /// string, or null.
        /// </summary>
        class VCRecord
        {
            public String Sid = null;
            public VCAction Action = VCAction.None;
            public Object Data = null;
            public String Text = null;

            public VCRecord(string sid, VCAction action, object data)
            {
                Sid = sid;
                Action = action;
                Data = data;
            } 
        }

        /// <summary>
        /// Stopping and restarting pushes the rebuild back by REGISTER_DELAY on every call. For
        /// example, three requests arriving 100 ms apart produce a single OnTimer about 500 ms
        /// after the last one.
        /// </summary>
        private void OnRegisterVCRecord(FSEventManager.Object obj)
        {
            if (FSSystemProperty.IsTizenLite)
            {
                FSLogger.Info("TizenLite isn't support Voice Command.");
                return;
            }

            FSLogger.Info($"VCRegister will be start after {REGISTER_DELAY}ms.");
            registerTimer.Stop();
            registerTimer.Start();
        }
    }
}
