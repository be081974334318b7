/*
 * Keeps a list of voice-command records, each pairing a resource id with an action and optional
 * payload, sends their localized phrases to the platform voice control client, and routes
 * recognized phrases back to UI components. The constructor creates a delay timer, subscribes to
 * BPI events and starts a background thread that retries client Initialize and Prepare every five
 * seconds until both succeed. Registration is debounced: ShowFinished, a language change, the
 * Ready state and register or unregister calls (when ready and applyNow) restart the timer.
 * OnTimer then resolves the phrases under autoLock and queues the client calls on LazyThread.
 * Recognition results are matched by phrase and dispatched by action, while Hide stops the timer
 * and unsets the command list.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Tizen;
using Tizen.Uix.VoiceControl;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using ITimer = Tizen.Tv.App.FirstScreen.Presentation.Library.ITimer;

namespace Tizen.Tv.App.FirstScreen.Components
{
   /// <summary>
   /// VoiceManager works as below.
   /// - Timer is setted when BPIEvent.ShowFinished invoked.
   ///   - OnTimer register VC list.
   /// - When VC recognized, CbVCRecognitionResult invoked. 
   ///   - CbVCRecognitionResult select an appropriate action for VC result.
   /// </summary>
   public sealed class VoiceManager : Singleton<VoiceManager>, ITimer, OnBPIListener
   {
      /// <summary>
      /// Milliseconds the register timer waits; every registration request restarts this countdown,
      /// so a burst of register calls within the window ends in a single SetCommandList.
      /// </summary>
      private readonly int REGISTER_DELAY = 500;
      /// <summary>
      /// Sentinel index for RunLayerSetFocus: when no item sits at this position, the last visible
      /// item found gets focus instead.
      /// </summary>
      private readonly int LAST_INDEX = 9999;

      /// <summary>
      /// Set in the constructor and cleared by the finalizer; Hide reaches it through a
      /// null-conditional call.
      /// </summary>
      private CSTimer registerTimer = null;
      /// <summary>
      /// Seeded with three commands that act on whatever component has focus, so they need no
      /// payload beyond a menu type. Sid doubles as the resource key and the unique key; Text stays
      /// null until OnTimer resolves it.
      /// </summary>
      private List<VCRecord> listVCRecord = new List<VCRecord>()
      {
         new VCRecord("UID_OPTIONS", VCAction.FocusedCompShowMenu, null),
         new VCRecord("UID_REMOVE", VCAction.FocusedCompSelectMenu, Presentation.MenuItem.VoiceMenuType.Remove),
         new VCRecord("UID_ADD_TO_HOME", VCAction.FocusedCompSelectMenu, Presentation.MenuItem.VoiceMenuType.AddToHome),
      };
      /// <summary>
      /// Serializes changes to listVCRecord and commandList between the register and unregister
      /// methods and OnTimer.
      /// </summary>
      private readonly object autoLock = new object();
      /// <summary>
      /// Rebuilt on every OnTimer run and read by the job queued on LazyThread.
      /// </summary>
      private VoiceCommandList commandList = null;
      /// <summary>
      /// Written only by CbVCStateChanged; decides whether register and unregister calls trigger a
      /// re-registration at once.
      /// </summary>
      private Boolean flagVCServiceReady = false;

      /// <summary>
      /// The timer is created and given its handler before RegisterEvent, so a ShowFinished
      /// delivered right away can already restart it. The client thread starts last.
      /// </summary>
      private VoiceManager()
      {
         Logger.Debug("Creating VoiceManager");

         registerTimer = BPI.GetInstance().GetLibrary().GetTimer((uint)REGISTER_DELAY);
         registerTimer.SetHandler(this);

         // Receives ShowFinished and Hide (register and clear) through OnBPIEvent.
         BPI.GetInstance().RegisterEvent(this);

         (new Thread(InitializeThread)).Start();
      }

      /// <summary>
      /// Drops the timer and detaches from BPI events when the singleton is collected.
      /// </summary>
      ~VoiceManager()
      {
         registerTimer = null;
         BPI.GetInstance().UnregisterEvent(this);
      }

      /// <summary>
      /// Loops until both Initialize and Prepare succeed. clientInitialized keeps a retry after a
      /// failed Prepare from calling Initialize again. On Tizen Lite it returns at once, so no
      /// handlers are attached and flagVCServiceReady stays false.
      /// </summary>
      private void InitializeThread()
      {
         if (SystemProperty.IsTizenLite)
         {
            Logger.Info("TizenLite isn't support Voice Command.");
            return;
         }

         Boolean flagInitialized = false;
         Boolean clientInitialized = false;

         Logger.Debug("Starting VoiceManager Initialize Thread.");
         while (flagInitialized == false)
         {
            // The sleep comes before the try, so even the first attempt waits five seconds, and
            // nothing can be registered earlier than that.
            Thread.Sleep(5 * 1000);
            try
            {
               if (!clientInitialized)
               {
                  Logger.Debug($"{nameof(VoiceControlClient)}.{nameof(VoiceControlClient.Initialize)} (Current State = {VoiceControlClient.State})");

                  VoiceControlClient.Initialize();
                  clientInitialized = true;

                  // Handlers are attached only after Initialize succeeds, and once: a retry after
                  // a failed Prepare skips Initialize and these handlers.
                  VoiceControlClient.StateChanged += this.CbVCStateChanged;
                  VoiceControlClient.ServiceStateChanged += this.CbVCServiceStateChanged;
                  VoiceControlClient.RecognitionResult += this.CbVCRecognitionResult;
                  VoiceControlClient.CurrentLanguageChanged += this.CbVCCurrentLanguageChanged;
                  VoiceControlClient.ErrorOccured += this.CbVCErrorOccured;
               }

               Logger.Debug($"{nameof(VoiceControlClient)}.{nameof(VoiceControlClient.Prepare)}");
               // The Ready state does not come from this call but later through CbVCStateChanged,
               // which schedules the first real registration.
               VoiceControlClient.Prepare();

               Logger.Debug("Initialize done.");
               flagInitialized = true;
            }
            catch (Exception)
            {
               // Any exception from Initialize or Prepare ends up here, and the loop runs another
               // attempt.
               Logger.Error("FAILED to Initialized VoiceClient. Retry after 5 sec.");
            }
         }
      }

      private void CbVCServiceStateChanged(object sender, ServiceStateChangedEventArgs e)
      {
         Logger.Debug($"VC ServiceState Changed [{e.Current}]");
      }
        
      private void CbVCErrorOccured(object sender, ErrorOccuredEventArgs e)
      {
         Logger.Debug($"VC Error Occured:{e.ErrorValue}");
      }

      /// <summary>
      /// Readiness tracking: only Ready sets the flag. OnTimer runs triggered before Ready return
      /// early, so this handler re-schedules registration to send the full list once the client can
      /// accept it.
      /// </summary>
      private void CbVCStateChanged(object sender, StateChangedEventArgs ev)
      {
         Logger.Error($"VC State Changed  [Current {ev.Current}][Previous {ev.Previous}]");

         try
         {
            switch (ev.Current)
            {
               case State.Ready:
                  flagVCServiceReady = true;
                  // Every entry into Ready, including one after a later re-prepare, re-sends the
                  // whole list through OnRegisterVCRecord at high priority.
                  EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(OnRegisterVCRecord), new EventManager.Object(null), EventManager.Priority.High);
                  break;

               case State.Initialized:
                  flagVCServiceReady = false;
                  break;

               default:
                  /**
                   * Successful service state changed event should be only between READY & NOT_READY.
                   *   Because request "unprepare" after "prepare" request finished successfully, current state is 'NOT_READY'.
                   *   Sometimes 'READY' -> 'INVALID' or 'READY' -> 'SERVICE_DISABLED' transition accurs when it is bloker to request any actions. 
                   *   In this case, we cannot receive any Voice commands.
                   */
                  flagVCServiceReady = false;
                  break;
            }
         }
         catch (Exception e)
         {
            Logger.Exception(e);
         }
      }

      /// <summary>
      /// Phrases are looked up per culture in OnTimer, so a language change has to rebuild and
      /// re-send the list in the new language.
      /// </summary>
      private void CbVCCurrentLanguageChanged(object sender, CurrentLanguageChangedEventArgs e)
      {
         Logger.Debug($"VC CurrentLanguage Changed [{e.CurrentLanguage}]");
         EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(OnRegisterVCRecord), new EventManager.Object(null), EventManager.Priority.High);
      }

      /// <summary>
      /// ShowFinished restarts the delay timer on the caller's thread. Hide stops the timer before
      /// unsetting, so a pending registration cannot set the list again after it is cleared.
      /// </summary>
      public void OnBPIEvent(BPIEvent e)
    {
         Logger.Debug($"BPIEvent {e}");

         // Don't check FocusedEntity here. OnVoiceCommand order / timing issue !!!!
         switch (e)
         {
            case BPIEvent.ShowFinished:
               Logger.Error($"Register VCRecords because of {e}");
               OnRegisterVCRecord(null);
               break;

            case BPIEvent.Hide:
               Logger.Error($"Clear VCRecords because of {e}");
               registerTimer?.Stop(true);
               ClearVoiceCommands();
               break;

            default:
               break;
         }
      }

      /// <summary>
      /// Unsetting is attempted only in Ready; in any other state it returns after logging, and
      /// errors from the client are logged rather than thrown.
      /// </summary>
      private void ClearVoiceCommands()
      {
         try
         {
            if (VoiceControlClient.State != State.Ready)
            {
               Logger.Debug($"VoiceControlClient.State is NOT ready. {VoiceControlClient.State}");
               return;
            }

            Logger.Info("Unset Voice Command List.");
            VoiceControlClient.UnsetCommandList(CommandType.TV_SEARCH);
         }
         catch(Exception e)
         {
            Logger.Exception(e);
         }
      }

      /// <summary>
      /// Timer callback, and every path returns false. autoLock is held while the list is walked,
      /// so register and unregister calls cannot change listVCRecord mid-iteration. The client
      /// calls themselves run later on LazyThread, outside the lock.
      /// </summary>
      public Boolean OnTimer()
      {
         using (new CheckTime("RegisterVC"))
         {
            lock (autoLock)
            {
               try
               {
                  if (VoiceControlClient.State != State.Ready)
                  {
                     Logger.Error($"VoiceControlClient.State is NOT ready. {VoiceControlClient.State}");
                     return false;
                  }

                  // The job queued below reads this field when it runs, so it sends whichever list
                  // the most recent run has built.
                  commandList = new VoiceCommandList();

                  var registeredCommands = new List<string>();

                  var currentCultureInfo = VoiceLocale.GetInstance().CurrentCultureInfo();
                  foreach (VCRecord vcr in listVCRecord)
                  {
                     // Text is written onto the shared record; FindVCRecordText compares
                     // recognition results against it. A missing or empty resource falls back to
                     // the Sid itself.
                     vcr.Text = Text.Resources.ResourceManager.GetString(vcr.Sid, currentCultureInfo);
                     if (vcr.Text == null || vcr.Text == "")
                     {
                        vcr.Text = vcr.Sid;
                     }

                     // prevent same commands. 
                     // e.g.) "원프로그램"
                     //   - FocusedCompShowMenu
                     //   - SelectMenu(REMOVE)
                     if (!registeredCommands.Contains(vcr.Text))
                     {
                        // The first record in list order wins. For example, if UID_OPTIONS and
                        // UID_REMOVE resolve to the same phrase, only the UID_OPTIONS phrase is
                        // sent, and FindVCRecordText, which also returns the first match, maps
                        // that phrase to UID_OPTIONS.
                        registeredCommands.Add(vcr.Text);

                        Logger.Debug($"[Voice Command] {vcr.Action} ({vcr.Data}) => {vcr.Sid} ({vcr.Text})");
                        var command = new VoiceCommand();
                        command.Command = vcr.Text;
                        command.Type = CommandType.TV_SEARCH;
                        commandList.Add(command);
                     }
                     else
                     {
                        Logger.Error($"[SKIP!!!!!!!!!] {vcr.Action} ({vcr.Data}) => The same command[{vcr.Sid} ({vcr.Text})] exists.");
                     }
                  }

                  // The invocation name is set before the list, and both run outside this try, so
                  // an exception from either is not caught by the handler below.
                  LazyThread.RegisterJob((object obj) =>
                  {
                    VoiceControlClient.SetInvocationName("CSFS");
                    Logger.Debug($"{nameof(VoiceControlClient)} SetInvocationName Done");

                    VoiceControlClient.SetCommandList(commandList, CommandType.TV_SEARCH);
                    Logger.Debug($"{nameof(VoiceControlClient)} SetCommandList Done");
                  }, null);

                  // The count is of all records, including those skipped as duplicates, not of the
                  // commands actually sent.
                  Logger.Debug($"Voice Command has been registered: Count {listVCRecord.Count}");
               }
               catch(Exception e)
               {
                  Logger.Error("SWC should fix this exception !!!!!!!!!!!!");
                  Logger.Exception(e);
               }
            }
         }

      return false;
      }

      /// <summary>
      /// Matches the recognized message by exact equality with a record's resolved Text. A null
      /// message is ignored and an unmatched one is logged. A match is discarded while a message
      /// box is visible or moving mode is on.
      /// </summary>
      private void CbVCRecognitionResult(object sender, RecognitionResultEventArgs e)
      {
         Logger.Error($"VC RecognitionResult [{e.Result.ResultMessage}]");

         if (e.Result.ResultMessage == null)
         {
            return;
         }

         VCRecord vcr = FindVCRecordText(e.Result.ResultMessage);
         if (vcr == null)
         {
            Logger.Error($"Can't find VoiceCommand {e.Result.ResultMessage}");
            return;
         }

         var bpi = BPI.GetInstance();
         if (bpi.IsMessageBoxVisible() || bpi.IsMovingMode())
         {
            Logger.Debug($"IsMessageBoxVisible {bpi.IsMessageBoxVisible()}, IsMovingMode {bpi.IsMovingMode()}. Skip this result.");
            return;
         }

         try
         {
            // The payload type depends on the action: a weak component reference for the Comp
            // actions, a VoiceMenuType for FocusedCompSelectMenu, an int for the Layer actions and
            // a string for ToastException. A wrong type throws on the cast and is logged by the
            // catch below.
            switch (vcr.Action)
            {
               case VCAction.CompSelect:
                  RunCompSelect(vcr.Data);
                  break;

               case VCAction.CompSetFocus:
                  RunCompSetFocus(vcr.Data);
                  break;

               case VCAction.CompCustom:
                  RunCompCustom(vcr.Data, vcr.Sid);
                  break;

               case VCAction.FocusedCompShowMenu:
                  RunFocusedCompShowMenu();
                  break;

               case VCAction.FocusedCompSelectMenu:
                  RunFocusedSelectMenu((Presentation.MenuItem.VoiceMenuType)vcr.Data);
                  break;

               case VCAction.LayerSetFocus:
                  RunLayerSetFocus((int)vcr.Data);
                  break;

               case VCAction.LayerSelect:
                  RunLayerSelect((int)vcr.Data);
                  break;

               case VCAction.ToastException:
                  RunToastException((string)vcr.Data);
                  break;

               default:
                  Logger.Error("Unknown Voice Command.");
                  break;
            }
         }
         catch (Exception ex)
         {
            Logger.Exception(ex);
         }
      }

      /// <summary>
      /// Returns null when data is not a WeakReference&lt;Component&gt; (null included) or when the
      /// component has already been collected; callers then only log.
      /// </summary>
      private Component GetCompReference(Object data)
      {
         if (!(data is WeakReference<Component>)) return null;

         Component comp = null;
         ((WeakReference<Component>)data).TryGetTarget(out comp);

         return comp;
      }

      /// <summary>
      /// Selects the component's current element first, then moves focus to its node.
      /// </summary>
      private void RunCompSelect(Object data)
      {
         Component comp = GetCompReference(data);

         if (comp != null)
         {
            Logger.Debug($"{comp.ID} => Select");
            comp.OnSelected(comp.CurrentElement);
            BPI.GetInstance().SetFocus(comp.Node);
         }
         else
         {
            Logger.Error("Can't get component reference.");
         }
      }

      private void RunCompSetFocus(Object data)
      {
         Component comp = GetCompReference(data);

         if (comp != null)
         {
            Logger.Debug($"{comp.ID} => SetFocus");
            BPI.GetInstance().SetFocus(comp.Node);
         }
         else
         {
            Logger.Error("Can't get component reference.");
         }
      }

      /// <summary>
      /// Opens the menu only when the focused component's current element has at least one menu
      /// item.
      /// </summary>
      private void RunFocusedCompShowMenu()
      {
         Component comp = BPI.GetInstance().FocusedEntity() as Component;

         if (comp == null)
         {
            Logger.Error("Can't find BPI.FocusedEntity.");
            return;
         }

         if (comp.CurrentElement != null && comp.CurrentElement.Menu != null && comp.CurrentElement.Menu.Count > 0)
         {
            Logger.Debug($"{comp.ID} has menu. => ShowMenu");
            BPI.GetInstance().ShowMenu();
         }
         else
         {
            Logger.Debug($"{comp.ID} doesn't have menu. => Nothing to do");
         }
      }

      /// <summary>
      /// Selects the first menu item whose VoiceType matches; if there is none, or no current
      /// element or menu, it only logs.
      /// </summary>
      private void RunFocusedSelectMenu(Presentation.MenuItem.VoiceMenuType type)
      {
         Component comp = BPI.GetInstance().FocusedEntity() as Component;

         if (comp == null)
         {
            Logger.Error("Can't find BPI.FocusedEntity.");
            return;
         }

         if (comp.CurrentElement != null && comp.CurrentElement.Menu != null)
         {
            foreach(var menu in comp.CurrentElement.Menu)
            {
               if (menu.VoiceType == type)
               {
                  Logger.Debug($"{comp.ID} have voice menu type [{type}]. => SelectMenu");
                  menu.OnSelected();
                  return;
               }
            }
         }

         Logger.Debug($"{comp.ID} doesn't have voice menu type [{type}]. => Nothing to do");
      }

      private void RunCompCustom(Object data, String sid)
      {
         Component comp = GetCompReference(data);

         if (comp != null)
         {
            Logger.Debug($"{comp.ID} => RunCompCustom with {sid}");
            comp.OnVoiceCommand(sid);
         }
         else
         {
            Logger.Error("Can't get component reference.");
         }
      }

      /// <summary>
      /// The index is a 1-based position counted over visible grandchildren of the focused
      /// component's grandparent, skipping hidden groups. Example: groups A(a1, a2), hidden B and
      /// C(c1). Index 3 gives c1 (a1=1, a2=2, c1=3). Index 4 finds nothing. LAST_INDEX falls back
      /// to c1 as the last one seen.
      /// </summary>
      private void RunLayerSetFocus(int index)
      {
         Component gp = GrandParent(BPI.GetInstance().FocusedEntity() as Component);

         if (gp == null)
         {
            Logger.Error("Can't find grand parent compoent.");
            return;
         }

         var walkerIndex = 0;
         Component findLast = null;
         foreach (Component child in gp.ChildAll())
         {
            if (!child.Visible) continue;

            foreach (Component cItem in child.ChildAll())
            {
               if (!cItem.Visible) continue;

               walkerIndex++;
               findLast = cItem;

               if (walkerIndex == index)
               {
                  Logger.Debug($"Found {index}th component [{cItem.ID}] => SetFocus");
                  BPI.GetInstance().SetFocus(cItem.Node);
                  return;
               }
            }
         }

         if (index == LAST_INDEX && findLast != null)
         {
            Logger.Debug($"Found last component [{findLast.ID}] => SetFocus");
            BPI.GetInstance().SetFocus(findLast.Node);
         }
         else
         {
            Logger.Debug($"Can't find {index}th component.");
         }
      }

      /// <summary>
      /// Same walk as RunLayerSetFocus, but items must also be on screen. It selects the item
      /// instead of focusing it and has no LAST_INDEX fallback.
      /// </summary>
      private void RunLayerSelect(int index)
      {
         Component gp = GrandParent(BPI.GetInstance().FocusedEntity() as Component);

         if (gp == null)
         {
            Logger.Error("Can't find grand parent compoent.");
            return;
         }

         var walkerIndex = 0;
         Component findLast = null;
         var bpi = BPI.GetInstance();
         foreach (Component child in gp.ChildAll())
         {
            if (!child.Visible) continue;

            foreach (Component cItem in child.ChildAll())
            {
               if (!cItem.Visible || !bpi.IsOnScreen(cItem.Node)) continue;

               Logger.Debug($"{cItem.CurrentElement.UIJson}");
               walkerIndex++;
               findLast = cItem;

               if (walkerIndex == index)
               {
                  Logger.Debug($"Found {index}th OnScreen component [{cItem.ID}] => Select");
                  cItem.OnSelected(cItem.CurrentElement);
                  return;
               }
            }
         }

         Logger.Debug($"Can't find {index}th component.");
      }

      /// <summary>
      /// Looks the text up with Text.Resources.Culture, not with the voice locale used for the
      /// command phrases.
      /// </summary>
      private void RunToastException(String toastSid)
      {
         var text = Text.Resources.ResourceManager.GetString(toastSid, Text.Resources.Culture);

         BPI.GetInstance().ShowToastPopup(new ToastPopup(text));
      }

      /// <summary>
      /// Returns null when the component or either of its two ancestors is missing.
      /// </summary>
      private Component GrandParent(Component comp)
      {
         if (comp == null || comp.Parent == null || comp.Parent.Parent == null) return null;

         return comp.Parent.Parent;
      }

      /// <summary>
      /// One registered voice command. For Comp actions, Data holds a
      /// WeakReference&lt;Component&gt;, so the list does not keep components alive.
      /// </summary>
      private class VCRecord
      {
         public String Sid = null;
         public VCAction Action = VCAction.None;
         public Object Data = null;

         /// <summary>
         /// Null until the first OnTimer run resolves it, so a record added later cannot be
         /// recognized until the next run.
         /// </summary>
         public String Text = null; // Derived data of Sid.

         public VCRecord(String sid, VCAction action, Object data)
         {
            Sid = sid;
            Action = action;
            Data = data;
         }
      }

      /// <summary>
      /// Linear search that returns the first record with an equal Text, or null.
      /// </summary>
      private VCRecord FindVCRecordText(String text)
      {
         VCRecord vcr = null;
         foreach (var item in listVCRecord)
         {
            if (item.Text == text)
            {
               vcr = item;
               break;
            }
         }

         return vcr;
      }

      /// <summary>
      /// Linear search that returns the first record with an equal Sid, or null; the unregister
      /// methods use it.
      /// </summary>
      private VCRecord FindVCRecordSID(String sid)
      {
         VCRecord vcr = null;
         foreach (var item in listVCRecord)
         {
            if (item.Sid == sid)
            {
               vcr = item;
               break;
            }
         }

         return vcr;
      }

      /// <summary>
      /// The EventManager argument is ignored. Stopping then starting the timer restarts the
      /// countdown, so registration happens REGISTER_DELAY ms after the last request.
      /// </summary>
      private void OnRegisterVCRecord(EventManager.Object obj)
      {
         if (SystemProperty.IsTizenLite)
         {
            Logger.Info("TizenLite isn't support Voice Command.");
            return;
         }

         Logger.Info($"VCRegister will be start after {REGISTER_DELAY}ms.");
         registerTimer.Stop(true);   // reset timer even timer isn't running.
         registerTimer.Start();
      }

      /// <summary>
      /// Adds a record only for a new Sid; a duplicate keeps the existing record and its payload.
      /// For Comp actions, data must be a Component (or null) and is wrapped in a weak reference.
      /// Without readiness or applyNow, the change waits for the next trigger such as ShowFinished,
      /// a language change or Ready.
      /// </summary>
      public void RegisterVoiceCommand(String sid, VCAction action, Object data, Boolean applyNow = true)
      {
         if (SystemProperty.IsTizenLite)
         {
            // Don't print log
            return;
         }

         if (sid == null)
         {
            Logger.Debug("SID is null. Skip this request.");
            return;
         }

         Logger.Debug($"Register {sid}, action {action}, applyNow {applyNow}");
         lock (autoLock)
         {
            if (listVCRecord.Find(x => x.Sid == sid) == null)
            {
               var weakData = data;
               switch (action)
               {
                  case VCAction.CompSelect:
                  case VCAction.CompSetFocus:
                  case VCAction.CompCustom:
                     weakData = new WeakReference<Component>((Component)data);
                     break;

                  default:
                     break;
               }
               listVCRecord.Add(new VCRecord(sid, action, weakData));
            }
            else
            {
               Logger.Error($"{sid} is already exist.");
            }
         }

         if (flagVCServiceReady & applyNow)
         {
            EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(OnRegisterVCRecord), new EventManager.Object(null), EventManager.Priority.High);
         }
      }

      /// <summary>
      /// Uses each component's VoiceName as its Sid and skips components that return null. Only the
      /// Comp actions are accepted; any other action is logged and skipped for every component.
      /// Existing Sids are left unchanged.
      /// </summary>
      public void RegisterVoiceCommandList(List<Component> list, VCAction action, Boolean applyNow = true)
      {
         if (SystemProperty.IsTizenLite)
         {
            // Don't print log
            return;
         }

         Logger.Debug($"Register VoiceCommand List: Count {list.Count}, applyNow {applyNow}");
         lock (autoLock)
         {
            foreach (var comp in list)
            {
               var sid = comp.VoiceName();
               if (sid != null)
               {
                  Logger.Debug($"Register '{sid}, action {action}'");
                  if (listVCRecord.Find(x => x.Sid == sid) == null)
                  {
                     Object weakData = null;
                     switch (action)
                     {
                        case VCAction.CompSelect:
                        case VCAction.CompSetFocus:
                        case VCAction.CompCustom:
                           weakData = new WeakReference<Component>(comp);
                           break;

                        default:
                           Logger.Error($"Not supported voice action {action}");
                           continue;
                     }
                     listVCRecord.Add(new VCRecord(sid, action, weakData));
                  }
                  else
                  {
                     Logger.Error($"{sid} is already exist.");
                  }
               }
               else
               {
                  Logger.Debug($"VoiceName is null. '{comp.ID}'");
               }
            }
         }

         if (flagVCServiceReady & applyNow)
         {
            EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(OnRegisterVCRecord), new EventManager.Object(null), EventManager.Priority.High);
         }
      }

      /// <summary>
      /// Matches by Sid alone; action and data play no part in deciding which record is removed.
      /// </summary>
      public void UnregisterVoiceCommand(String sid, VCAction action, Object data, Boolean applyNow = true)
      {
         if (SystemProperty.IsTizenLite)
         {
            // Don't print log
            return;
         }

         if (sid == null)
         {
            Logger.Debug("SID is null. Skip this request.");
            return;
         }
         Logger.Debug($"Unregister {sid}, action {action}, applyNow {applyNow}");
         lock (autoLock)
         {
            var vcr = FindVCRecordSID(sid);
            if (vcr == null)
            {
               Logger.Error($"Can't find voice command '{sid}'");
            }
            else
            {
               listVCRecord.Remove(vcr);
            }
         }

         if (flagVCServiceReady & applyNow)
         {
            EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(OnRegisterVCRecord), new EventManager.Object(null), EventManager.Priority.High);
         }
      }

      /// <summary>
      /// Removes the record whose Sid equals each component's VoiceName, whatever the action
      /// argument; Sids that are not found are only logged.
      /// </summary>
      public void UnregisterVoiceCommandList(List<Component> list, VCAction action, Boolean applyNow = true)
      {
         if (SystemProperty.IsTizenLite)
         {
            // Don't print log
            return;
         }

         Logger.Debug($"Unregister VoiceCommand List: Count {list.Count}, applyNow {applyNow}");
         lock (autoLock)
         {
            foreach (var comp in list)
            {
               var sid = comp.VoiceName();
               if (sid != null)
               {
                  Logger.Debug($"Unregister '{sid}, action {VCAction.CompSelect}'");
                  var vcr = FindVCRecordSID(sid);
                  if (vcr == null)
                  {
                     Logger.Debug($"Can't find voice command '{sid}'");
                  }
                  else
                  {
                     listVCRecord.Remove(vcr);
                  }
               }
               else
               {
                  Logger.Debug($"VoiceName is null. '{comp.ID}'");
               }
            }
         }

         if (flagVCServiceReady & applyNow)
         {
            EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(OnRegisterVCRecord), new EventManager.Object(null), EventManager.Priority.High);
         }
      }
   }
}
