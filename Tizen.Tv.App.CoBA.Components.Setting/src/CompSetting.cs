/*
 * Implements the quick-settings launcher component, which owns one SettingLauncherElement and a
 * CompSettingList control and, when selected, launches a settings app (a different app when
 * FSSystemProperty.IsTheWall is set). The constructor hands setup to FSEventManager.Send. Setup
 * registers the assistant open/close actions, fills voiceCommandList, subscribes to BPI show/hide
 * events and, if needed, waits for the settings service; OnExit undoes the action, BPI and
 * ready-event registrations. Voice commands come in two independent layers, each guarded by its
 * own flag: a show-level command tied to BPI Show/Hide, and focus-level commands plus a refresh
 * timer tied to OnFocused/OnUnfocused. A focus request that cannot be applied while the screen is
 * hidden is parked in Vdb under SETTING_USER_FOCUS and used on the next Show.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;

using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.System.Framework.Lwipc;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Each implemented interface has one callback here: OnBixbyAction for assistant requests,
    /// OnTimer for the refresh timer, and OnBPIEvent for show/hide notifications.
    /// </summary>
    public class CompSetting : Component, IBixbyHandler, ITimer, OnBPIListener
    {
        /// <summary>
        /// Passed to the base constructor as the class id, matched by substring against the focused
        /// entity's ID in SetEventHandlers, and used as the literal focus target "s/setting" by the
        /// open action.
        /// </summary>
        public readonly static string CLASS_ID = "s/setting";
        /// <summary>
        /// Passed unchanged to GetTimer when updateTimer is first created; later focus cycles reuse
        /// that timer, so changing this value only affects the first creation.
        /// </summary>
        private static readonly uint TIMER_DELAY = 500;

        /// <summary>
        /// The open and close action ids are registered in SetEventHandlers and unregistered in
        /// OnExit, each paired with bixbyItemName; both sides must use the same pair for
        /// unregistration to match.
        /// </summary>
        private string bixbyActionIdOpen  = "tvLauncher.Open";
        private string bixbyActionIdClose = "tvLauncher.Close";

        private string bixbyItemName = "QuickSettings";

        /// <summary>
        /// Maps a voice id to the flag forwarded as the last argument of the register and
        /// unregister calls in SetToastVoiceCommand; only the IDS_REC_MORE_HELP entry carries true.
        /// Dictionary.Add throws on a key that is already present, so the list is filled only once,
        /// from SetEventHandlers.
        /// </summary>
        protected Dictionary<string, bool> voiceCommandList = new Dictionary<string, bool>();
        /// <summary>
        /// Set by RegisterFocusVoiceCommand and cleared by UnregisterFocusVoiceCommand, so repeated
        /// focus or unfocus callbacks register or unregister only once.
        /// </summary>
        private bool flagFocusVocieCommandRegister = false;
        /// <summary>
        /// Set only when RegisterShowVoiceCommand finds a visible child, and cleared by
        /// UnregisterShowVoiceCommand. This keeps the Show and Hide handling idempotent.
        /// </summary>
        private bool flagShowVocieCommandRegister = false;
        /// <summary>
        /// Created lazily on the first focus registration with this component as its ITimer
        /// handler, then started on every focus and stopped on every unfocus.
        /// </summary>
        private CSTimer updateTimer = null;

        public CompSetting(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // The component has exactly one element, so CurrentElement is always that launcher
            // element.
            Elements = new Element[] { new SettingLauncherElement(this) };
            CurrentElement = Elements[0];
            m_control = new ComponentControl(this, new CompSettingList(instanceId));

            // Setup goes through FSEventManager.Send instead of running inline, the same dispatch
            // path that UpdateEnableStatus and its per-item updates use.
            FSEventManager.Send(new FSEventManager.FunctionCallback<FSEventManager.Object>((obj) =>
            {
                SetEventHandlers();
            }));
        }

        ~CompSetting()
        {
        }

        public override void OnExit()
        {
            // Base cleanup runs first, then every registration made in SetEventHandlers is
            // reversed: both action handlers, the BPI listener, and the settings-ready
            // subscription. Removing the event handler is harmless if it was never added.
            base.OnExit();

            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdOpen, bixbyItemName);
            Singleton<BixbyManager>.GetInstance().UnregisterHandler(bixbyActionIdClose, bixbyItemName);

            BPIFactory.GetInstance().UnregisterEvent(this);
            Singleton<CompSettingEnableChecker>.GetInstance().SettingsServiceReadyDoneEvent -= OnSettingsServiceReadyDoneEvent;
        }

        /// <summary>
        /// Factory used to create the component from a parent and instance id; it does nothing
        /// beyond calling the constructor.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSetting(parent, instanceId);
        }

        public override void OnSelected(Element element)
        {
            // After base handling and the KPI select report, the method checks context-manager
            // readiness and then launches the app for the current device type.
            base.OnSelected(element);

            KPIManager.SendSelect(this);

            try
            {
                // A zero timeout makes WaitEvent a non-blocking probe; a nonzero result is treated
                // as the ready event not having fired yet.
                if (Lwipc.WaitEvent("/tmp/context-mgr_ready", 0) != 0)
                {
                    FSLogger.Error("/tmp/context-mgr_ready is not ready");

                    // Pause to block to control TV.
                    BPIFactory.GetInstance().Pause();
                }
                else
                {
                    FSLogger.Debug("/tmp/context-mgr_ready is ready");
                }

                // When IsTheWall is set, a separate quick-setting app is launched without pausing
                // BPI. Otherwise BPI is paused before CompSettingCommon.LaunchSettingApp runs.
                if (FSSystemProperty.IsTheWall)
                {
                    AppLauncher.LaunchApp("com.quavilor.tv.eden-quick-setting");
                }
                else
                {
                    BPIFactory.GetInstance().Pause();
                    CompSettingCommon.LaunchSettingApp();
                }
            }
            catch (Exception e)
            {
                // Any failure in the readiness probe or in launching is logged and swallowed, so
                // OnSelected never throws to its caller.
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Fixed content identifiers reported for this component; they do not depend on the
        /// instance id.
        /// </summary>
        public override string ContentInfo()
        {
            return "org.tizen.menu";
        }

        public override string ContentType()
        {
            return "settings";
        }

        public override string VoiceName()
        {
            return ResourceSettingLauncher.VoiceName();
        }

        /// <summary>
        /// Only Show and Hide are handled; every other BPI event is logged and ignored.
        /// </summary>
        public void OnBPIEvent(BPIEvent e)
        {
            FSLogger.Info(string.Format("[Event Received] {0}", e));

            switch (e)
            {
                case BPIEvent.Show:
                {
                    // The show-level voice command is registered before the enable-status refresh
                    // is queued. Its flag makes repeated Show events harmless.
                    RegisterShowVoiceCommand();

                    // The enable flag is true except when IsTheWall is set; it travels as userdata
                    // to UpdateEnableStatus.
                    bool flagEnableStatus = true;
                    if (FSSystemProperty.IsTheWall)
                    {
                        flagEnableStatus = false;
                    }

                    FSEventManager.Send(new FSEventManager.FunctionCallback<FSEventManager.Object>(UpdateEnableStatus),
                                        new FSEventManager.Object(flagEnableStatus));

                    // check user focus and if exist focus string move focus
                    string id = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.SETTING_USER_FOCUS);
                    // A pending focus target exists only if CompSetFocus ran while the screen was
                    // hidden. Example: an open action while hidden stores "s/setting"; on the next
                    // Show the focus moves there and the key is reset to "", so the request is
                    // used once. The reset happens even when SetFocusOnLauncher finds no
                    // component.
                    if (string.IsNullOrEmpty(id) == false)
                    {
                        SetFocusOnLauncher(id);
                        // clear after focus setting
                        Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.SETTING_USER_FOCUS, "");
                    }
                    break;
                }
                // On Hide only the show-level command is removed; focus-level commands stay until
                // OnUnfocused.
                case BPIEvent.Hide:
                {
                    FSLogger.Debug("GUI Hide");

                    UnregisterShowVoiceCommand();
                    break;
                }
                default:
                    break;
            }
        }

        /// <summary>
        /// Both registered action ids arrive here, and the "action" parameter, not the id, decides
        /// the result. Only item "QuickSettings" with action "open" or "close" does anything; any
        /// other item or action is only logged.
        /// </summary>
        public void OnBixbyAction(BixbyActionRequestEventArgs param)
        {
            string parmItem = param.Parameters.GetItem<string>("item");
            string parmAction = param.Parameters.GetItem<string>("action");

            FSLogger.Debug("item:" + parmItem + " action:" + parmAction);

            switch (parmItem)
            {
                case "QuickSettings":
                    switch (parmAction)
                    {
                        case "open":
                            // Focus is requested before Open. If the screen is hidden,
                            // CompSetFocus parks the id, Open makes the window visible, and the
                            // resulting Show event applies the parked focus.
                            CompSetFocus("s/setting");
                            Open();
                            break;
                        case "close":
                            Hide();
                            break;
                        default:
                            FSLogger.Debug("invalid bixby parameters action:" + parmAction);
                            break;
                    }
                    break;
                default:
                    FSLogger.Debug("invalid bixby parameters item:" + parmItem);
                    break;
            }
        }

        /// <summary>
        /// Moves focus at once when CSFS is on screen; otherwise it stores the id in Vdb so
        /// OnBPIEvent can apply it on the next Show.
        /// </summary>
        private void CompSetFocus(string id)
        {
            using (new CheckTime("CompSetFocus " + id))
            {
                if (String.IsNullOrEmpty(id))
                {
                    FSLogger.Error("ID is NullOrEmpty.");
                }

                // Move focus & register voice command if currently on screen
                // If currently not on screen, save the value so that it can be moved later
                if (IsCSFSOnScreen())
                {
                    SetFocusOnLauncher(id);
                }
                else
                {
                    Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.SETTING_USER_FOCUS, id);
                }
            }
        }

        /// <summary>
        /// Returns true and focuses the component when FindLauncherComponent finds a match; returns
        /// false with an error log when it finds none.
        /// </summary>
        private bool SetFocusOnLauncher(string id)
        {
            Component component = FindLauncherComponent(id);
            if (component != null)
            {
                FSLogger.Debug(component.ID + " => SetFocus");
                component.SetFocus();
                return true;
            }
            else
            {
                FSLogger.Error("Component '" + id + "' was NOT found.");
                return false;
            }
        }

        /// <summary>
        /// Find component in Launcher which contains such component id.
        /// </summary>
        private Component FindLauncherComponent(string id)
        {
            // GetComponents fills this list with every component matching the id, and the loop
            // returns the first whose parent is "s/app.layer" or "s/system.layer". It returns null
            // for an empty list, for no match, or when every match has a null Parent, because the
            // ?. comparison then fails.
            List<Component> components = new List<Component>();
            AppListManager appListManager = new AppListManager(null); // Should use non-singleton class

            appListManager.GetComponents(id, ref components);

            foreach (Component component in components)
            {
                // Check whether component's parent belongs to one of launcher group
                if (component.Parent?.ClassID == "s/app.layer" || component.Parent?.ClassID == "s/system.layer")
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Registration order: assistant handlers and actions, voice list, an immediate focus
        /// check, the BPI listener, then the settings-service wait.
        /// </summary>
        private void SetEventHandlers()
        {
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdOpen, bixbyItemName, this);
            Singleton<BixbyManager>.GetInstance().RegisterHandler(bixbyActionIdClose, bixbyItemName, this);
            Singleton<BixbyManager>.GetInstance().SetAction(bixbyActionIdOpen);
            Singleton<BixbyManager>.GetInstance().SetAction(bixbyActionIdClose);

            InitializeVoiceCommand();
            // If the focused entity's ID contains CLASS_ID at setup time, focus-level commands are
            // registered now instead of waiting for an OnFocused call.
            Component focuse = BPIFactory.GetInstance().FocusedEntity() as Component;
            if (focuse != null && focuse.ID.Contains(CompSetting.CLASS_ID))
            {
                FSLogger.Debug("Current focused compent is setting register voice command: " + focuse.ID);
                RegisterFocusVoiceCommand();
            }

            BPIFactory.GetInstance().RegisterEvent(this);

            // The subscription is made only while the checker is not ready. Once the ready event
            // fires, OnSettingsServiceReadyDoneEvent queues an enable-status refresh.
            if (!Singleton<CompSettingEnableChecker>.GetInstance().IsReady())
            {
                Singleton<CompSettingEnableChecker>.GetInstance().WaitSettingServiceReady();
                Singleton<CompSettingEnableChecker>.GetInstance().SettingsServiceReadyDoneEvent += OnSettingsServiceReadyDoneEvent;
            }
        }

        /// <summary>
        /// Does nothing when the CSFS_VISIBLE config is already nonzero; otherwise it asks BPI to
        /// make the window visible, which leads to the Show handling in OnBPIEvent.
        /// </summary>
        private void Open()
        {
            using (new CheckTime("Open"))
            {
                if (IsCSFSOnScreen())
                {
                    FSLogger.Error("CSFS is aleady shown.");
                    return;
                }

                FSLogger.Info("Open");

                BPIFactory.GetInstance().SetWindowVisible(true, false);
            }
        }

        /// <summary>
        /// Hiding is done by pausing BPI, and only while CSFS_VISIBLE reports the screen as shown.
        /// </summary>
        private void Hide()
        {
            using (new CheckTime("Hide"))
            {
                if (!IsCSFSOnScreen())
                {
                    FSLogger.Error("CSFS is NOT shown.");
                    return;
                }

                FSLogger.Info("Hide");

                BPIFactory.GetInstance().Pause();
            }
        }

        /// <summary>
        /// Reads the CSFS_VISIBLE integer config; any nonzero value counts as on screen, and zero
        /// counts as hidden.
        /// </summary>
        private static bool IsCSFSOnScreen()
        {
            int val;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CSFS_VISIBLE, out val);

            return val != 0;
        }

        /// <summary>
        /// Runs UpdateByOnShow on every setting-layer child that is a CompSettingAcceleratorBase;
        /// other children are logged and skipped. Exceptions are logged. The method returns false
        /// on every path.
        /// </summary>
        public bool OnTimer()
        {
            FSLogger.Debug("OnTimer");
            try
            {
                Component settingLayer = Child(CompSettingLayer.CLASS_ID);
                if (settingLayer == null)
                {
                    FSLogger.Error("settingLayer is null");
                    return false;
                }

                if (settingLayer.ChildAll() == null)
                {
                    FSLogger.Error("settingLayer child is null");
                    return false;
                }

                foreach (Component component in settingLayer.ChildAll())
                {
                    CompSettingAcceleratorBase settingAccelerator = component as CompSettingAcceleratorBase;
                    if (settingAccelerator == null)
                    {
                        FSLogger.Error("settingAccelerator is null");
                        continue;
                    }

                    FSLogger.Debug("ID: " + settingAccelerator.ID);
                    settingAccelerator.UpdateByOnShow();
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            return false;
        }

        /// <summary>
        /// Builds the fixed toast voice list with one entry per voice id; only the more-help id is
        /// added with true. It must run once, because a second Add of the same key throws.
        /// </summary>
        private void InitializeVoiceCommand()
        {
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.IDS_REC_BODY_CONNECTION), false);
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.IDS_REC_BLUETOOTH), false);
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.IDS_REC_SMARTTHINGS), false);
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.IDS_REC_WIFI), false);
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.IDS_REC_WIRED), false);
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.IDS_REC_TV_SOUND), false);
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.IDS_REC_EXTNERAL_SPEAKER), false);
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.IDS_REC_WIFI_ALT), false);
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.IDS_REC_SMARTVIEW_ALT), false);
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.IDS_REC_WIRETL), false);
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.IDS_REC_EXTERNAL_DEVICE_ALT), false);
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.IDS_REC_PICTURE_ALT), false);
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.IDS_REC_SOUND_ALT), false);
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.IDS_REC_MORE_HELP), true);
        }

        /// <summary>
        /// Registers a single QuickSetting custom command on the first visible child only, then
        /// stops. If no child is visible, the flag stays false and the next Show tries again.
        /// </summary>
        private void RegisterShowVoiceCommand()
        {
            if (flagShowVocieCommandRegister == true)
                return;

            FSLogger.Debug("RegisterShowVoiceCommand");

            // Register Command
            foreach (Component comp in ChildAll())
            {
                // check only Enable is true
                if (comp.Visible == false)
                    continue;

                FSLogger.Debug("comp ID: " + comp.ID);
                flagShowVocieCommandRegister = true;
                string voiceId = ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.QuickSetting);
                Singleton<VoiceManager>.GetInstance().RegisterVoiceCommand(voiceId, VCAction.CompCustom, comp, true);
                break;
            }
        }

        /// <summary>
        /// Mirrors RegisterShowVoiceCommand: it unregisters from the first visible child and clears
        /// the flag. If no child is visible now, the flag stays set.
        /// </summary>
        private void UnregisterShowVoiceCommand()
        {
            if (flagShowVocieCommandRegister == false)
                return;

            FSLogger.Debug("UnregisterShowVoiceCommand");

            // Unregister Comamnd
            foreach (Component comp in ChildAll())
            {
                // check only Enable is true
                if (comp.Visible == false)
                    continue;

                FSLogger.Debug("comp ID: " + comp.ID);
                flagShowVocieCommandRegister = false;
                string voiceId = ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.QuickSetting);
                Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommand(voiceId, VCAction.CompCustom, comp, true);
                break;
            }
        }

        /// <summary>
        /// Creates the timer on first use, starts it, sets the flag, then registers the per-item
        /// commands and the toast commands. The timer's OnTimer refreshes each accelerator through
        /// UpdateByOnShow.
        /// </summary>
        private void RegisterFocusVoiceCommand()
        {
            if (flagFocusVocieCommandRegister == true)
                return;

            FSLogger.Debug("RegisterFocusVoiceCommand");

            if (updateTimer == null)
            {
                updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
                updateTimer.SetHandler(this);
            }
            updateTimer.Start();
            flagFocusVocieCommandRegister = true;

            SetCompVoiceCommand(true);
            SetToastVoiceCommand(true);
        }

        /// <summary>
        /// Returns early if focus commands were never registered, so updateTimer is known to exist
        /// by the time Stop is called.
        /// </summary>
        private void UnregisterFocusVoiceCommand()
        {
            if (flagFocusVocieCommandRegister == false)
                return;

            FSLogger.Debug("UnregisterFocusVoiceCommand");

            updateTimer.Stop(true);
            flagFocusVocieCommandRegister = false;

            SetCompVoiceCommand(false);
            SetToastVoiceCommand(false);
        }

        /// <summary>
        /// For each visible setting-layer child, registers or unregisters its select command and
        /// any menu commands. Children that are not CompSettingAcceleratorBase yield a null select
        /// command and no menu list. flagRegister is also passed to VoiceMenuCommandSid, so the
        /// menu list can differ between registering and unregistering.
        /// </summary>
        private void SetCompVoiceCommand(bool flagRegister)
        {
            Component settingLayer = Child(CompSettingLayer.CLASS_ID);
            if (settingLayer == null)
            {
                FSLogger.Error("settingLayer is null");
                return;
            }

            if (settingLayer.ChildAll() == null)
            {
                FSLogger.Error("settingLayer child is null");
                return;
            }

            foreach (Component comp in settingLayer.ChildAll())
            {
                // check only Enable is true
                if (comp.Visible == false)
                    continue;

                string selectCmd         = (comp as CompSettingAcceleratorBase)?.VoiceSelectCommandSid();
                List<string> menuCmdList = (comp as CompSettingAcceleratorBase)?.VoiceMenuCommandSid(flagRegister);

                if (flagRegister == true)
                {
                    Singleton<VoiceManager>.GetInstance().RegisterVoiceCommand(selectCmd, VCAction.CompSelect, comp, false);

                    if (menuCmdList != null)
                    {
                        foreach (string cmd in menuCmdList)
                        {
                            Singleton<VoiceManager>.GetInstance().RegisterVoiceCommand(cmd, VCAction.FocusedCompShowMenu, comp, false);
                        }
                    }
                }
                else
                {
                    Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommand(selectCmd, VCAction.CompSelect, comp, false);

                    if (menuCmdList != null)
                    {
                        foreach (string cmd in menuCmdList)
                        {
                            Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommand(cmd, VCAction.FocusedCompShowMenu, comp, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every voiceCommandList entry is registered or unregistered against the ToastMessage
        /// voice id label, with the entry's bool passed through as the final argument.
        /// </summary>
        private void SetToastVoiceCommand(bool flagRegister)
        {
            string label = ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.ToastMessage);
            foreach (KeyValuePair<string, bool> pair in voiceCommandList)
            {
                if (flagRegister == true)
                {
                    Singleton<VoiceManager>.GetInstance().RegisterVoiceCommand(pair.Key, VCAction.ToastException, label, pair.Value);
                }
                else
                {
                    Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommand(pair.Key, VCAction.CompCustom, label, pair.Value);
                }
            }
        }

        /// <summary>
        /// When the settings service becomes ready, an enable-status refresh is queued with
        /// userdata false.
        /// </summary>
        private void OnSettingsServiceReadyDoneEvent()
        {
            FSEventManager.Send(new FSEventManager.FunctionCallback<FSEventManager.Object>(UpdateEnableStatus),
                                new FSEventManager.Object(false));
        }

        /// <summary>
        /// Queues one FSEventManager callback per setting-layer child to run UpdateEnable. A child
        /// that is not a CompSettingAcceleratorBase gives null, and the ?. calls skip it. The
        /// captured local is declared inside the loop, so each callback sees its own child.
        /// </summary>
        private void UpdateEnableStatus(FSEventManager.Object obj)
        {
            Component settingLayer = Child(CompSettingLayer.CLASS_ID);
            if (settingLayer == null)
            {
                FSLogger.Error("settingLayer is null");
                return;
            }

            List<Component> compList = settingLayer.ChildAll();
            if (compList == null)
            {
                FSLogger.Error("settingLayer child is null");
                return;
            }

            bool flagCheckGrey = (bool)obj.userdata;
            foreach (Component comp in compList)
            {
                CompSettingAcceleratorBase settingAcceleratorBase = comp as CompSettingAcceleratorBase;

                FSEventManager.Send(new FSEventManager.FunctionCallback<FSEventManager.Object>((o) =>
                {
                    FSLogger.Debug("  --> " + settingAcceleratorBase?.ID);
                    settingAcceleratorBase?.UpdateEnable();
                }));
            }
        }

        /// <summary>
        /// Base focus handling runs first; focus-level voice registration then runs inside a
        /// CheckDeadlock scope.
        /// </summary>
        public override void OnFocused(Element element)
        {
            base.OnFocused(element);

            using (new CheckDeadlock("CompSetting::OnFocused"))
            {
                RegisterFocusVoiceCommand();
            }
        }

        /// <summary>
        /// Base handling runs first; then the refresh timer is stopped and the focus-level commands
        /// are removed under CheckDeadlock.
        /// </summary>
        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);

            using (new CheckDeadlock("CompSetting::OnUnfocused"))
            {
                UnregisterFocusVoiceCommand();
            }
        }
    }
}
