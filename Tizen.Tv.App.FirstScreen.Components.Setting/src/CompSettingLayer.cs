/*
 * Manages the setting layer and its child setting components. The children come from
 * CompSettingLayerList through ComponentControl, and the layer ties voice command registration to
 * show, hide and focus. Run subscribes to focus and BPI events, fills the toast voice map, and
 * registers focus commands at once if a setting component already has focus. ShowFinished
 * registers the all-settings command and refreshes each child's enable status with true, while
 * Hide unregisters that command. Focus on an ID containing "s/setting" registers the select, menu
 * and toast commands and starts the timer whose tick refreshes every child; focus elsewhere undoes
 * this, and OnExit drops the subscriptions made in Run.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using static Tizen.Tv.App.FirstScreen.Common.EventManager;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public class CompSettingLayer : Component, IComponentListener, OnBPIListener, ITimer
    {
        /// <summary>
        /// This ID contains "s/setting", so focus on the layer itself also passes the checks in Run
        /// and OnFocused.
        /// </summary>
        public static readonly string CLASS_ID = "s/setting.layer";
        /// <summary>
        /// Maps each toast voice ID to the flag that SetToastVoiceCommand passes as its last
        /// argument; InitializeVoiceCommand fills it.
        /// </summary>
        protected Dictionary<string, bool> voiceCommandList = new Dictionary<string, bool>();
        private static readonly uint TIMER_DELAY = 500;
        /// <summary>
        /// These two flags make each register/unregister pair a no-op when repeated, so focus or
        /// show events arriving twice do not register commands twice.
        /// </summary>
        private bool flagFocusVocieCommandRegister = false;
        private bool flagShowVocieCommandRegister = false;
        private CSTimer updateTimer = null;

        public CompSettingLayer(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            Logger.Debug("Constructor");
            // The layer has one element, which also starts as the current one.
            this.Elements = new Element[] { new SettingLayerElement(this) };
            this.CurrentElement = this.Elements[0];

            // CompSettingLayerList supplies the child class IDs; OnTimer and UpdateEnableStatus
            // later walk m_control.listComponent.
            m_control = new ComponentControl(this, new CompSettingLayerList());
            
            // The timer calls OnTimer through SetHandler(this); only RegisterFocusVoiceCommand
            // starts it and only UnregisterFocusVoiceCommand stops it.
            updateTimer = BPI.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
            updateTimer.SetHandler(this);
        }

        /// <summary>
        /// Calls UpdateByOnShow on each child that is a CompSettingAcceleratorBase and logs the
        /// others. An exception is logged rather than rethrown, and it ends the loop for the
        /// children after the one that threw. The result is false on every path.
        /// </summary>
        public bool OnTimer()
        {
            Logger.Debug("OnTimer");
            try
            {
                if (m_control == null || m_control.listComponent == null)
                {
                    Logger.Error("m_control == null || m_control.listComponent == null");
                    return false;
                }

                foreach (Component ac in m_control.listComponent)
                {
                    CompSettingAcceleratorBase settingAccelerator = ac as CompSettingAcceleratorBase;
                    if (settingAccelerator == null)
                    {
                        Logger.Error("settingAccelerator is null");
                    }
                    else
                    {
                        Logger.Debug("ID: " + settingAccelerator.ID);
                        settingAccelerator.UpdateByOnShow();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return false;
        }

        /// <summary>
        /// Runs when the enable checker reports the settings service ready, and only if Run
        /// subscribed because the checker was not ready then; it refreshes children with false as
        /// flagByOnShow.
        /// </summary>
        private void OnSettingsServiceReadyDoneEvent()
        {
            EventManager.Send(UpdateEnableStatus, new EventManager.Object(false));
        }

        /// <summary>
        /// userdata is cast straight to bool, so every sender must put a bool there. Each child is
        /// passed on, and a child that is not an accelerator arrives as null, which UpdateItemAsync
        /// logs and skips.
        /// </summary>
        private void UpdateEnableStatus(EventManager.Object obj)
        {
            if (m_control?.listComponent == null) return;

            bool flag = (bool)obj.userdata;
            foreach (Component ac in m_control.listComponent)
            {
                CompSettingAcceleratorBase settingAccelerator = ac as CompSettingAcceleratorBase;
                UpdateItemAsync(settingAccelerator, flag);
            }
        }

        /// <summary>
        /// async void, so callers continue without waiting. UpdateEnableStatus runs on the thread
        /// pool through Task.Run. Its result is written to needToUpdate inside the lambda and read
        /// only after the await, once the task has finished. UpdateEnableItem is called only when
        /// that result is true.
        /// </summary>
        private async void UpdateItemAsync(CompSettingAcceleratorBase settingAcceleratorBase, bool flagByOnShow)
        {
            if (settingAcceleratorBase == null)
            {
                Logger.Error("settingAcceleratorBase is null");
                return;
            }

            Logger.Debug("UpdateItemAsync ID: " + settingAcceleratorBase.ID);
            bool needToUpdate = false;
            await System.Threading.Tasks.Task.Run(() => { 
                needToUpdate =  settingAcceleratorBase.UpdateEnableStatus(flagByOnShow); 
            });
            
            Logger.Debug("UpdateItemAsync ID: " + settingAcceleratorBase.ID + ", needToUpdate: "+needToUpdate);
            if (needToUpdate == true)
            {
                settingAcceleratorBase.UpdateEnableItem();
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingLayer(parent, instanceId);
        }

        /// <summary>
        /// On ShowFinished the all-settings command is registered before the enable refresh is sent
        /// with true. On Hide only that command is unregistered, and other events are ignored.
        /// </summary>
        public void OnBPIEvent(BPIEvent e)
        {
            if (e == BPIEvent.ShowFinished)
            {
                Logger.Debug("GUI ShowFinished");
                RegisterShowVoiceCommand();
                EventManager.Send(UpdateEnableStatus, new EventManager.Object(true));
            }
            else if (e == BPIEvent.Hide)
            {
                Logger.Debug("GUI Hide");
                UnregisterShowVoiceCommand();
            }
        }

        /// <summary>
        /// base.Run comes first. InitializeVoiceCommand fills the map with Dictionary.Add, which
        /// throws on a key already present, so this relies on Run executing once per instance.
        /// </summary>
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            // When the checker is already ready, nothing is subscribed and no refresh with false
            // happens here.
            if (CompSettingEnableChecker.GetInstance().IsReady() == false)
            {
                CompSettingEnableChecker.GetInstance().WaitSettingServiceReady();
                CompSettingEnableChecker.GetInstance().SettingsServiceReadyDoneEvent += OnSettingsServiceReadyDoneEvent;
            }

            InitializeVoiceCommand();

            // This covers focus already on a setting component when the layer runs. An entity that
            // is not a Component casts to null, and then nothing is registered.
            Component focusedComp = BPI.GetInstance().FocusedEntity() as Component;
            if (focusedComp != null && focusedComp.ID.Contains("s/setting"))
            {
                Logger.Debug("Current focused compent is setting register voice command: " + focusedComp.ID);
                RegisterFocusVoiceCommand();
            }

            // These two subscriptions feed OnFocused and OnBPIEvent, and OnExit removes them
            // together with the ready-event handler.
            Singleton<ComponentObserver>.GetInstance().SubscribeListener(this);
            BPI.GetInstance().RegisterEvent(this);
        }

        ~CompSettingLayer()
        {
            Logger.Debug("Destructor");
        }

        public override void OnExit()
        {
            base.OnExit();

            Logger.Debug("Destructor : Prepare");
            Singleton<ComponentObserver>.GetInstance().UnsubscribeListener(this);
            BPI.GetInstance().UnregisterEvent(this);
            CompSettingEnableChecker.GetInstance().SettingsServiceReadyDoneEvent -= OnSettingsServiceReadyDoneEvent;
        }
        /// <summary>
        /// Any ID containing "s/setting" registers the focus commands, and any other ID unregisters
        /// them. For example, "s/setting.layer" registers them and an ID without that text
        /// unregisters them. The flag guard makes repeats cheap, and the using block disposes
        /// CheckTime when the work ends.
        /// </summary>
        public void OnFocused(string id) {
            using (CheckTime ct = new CheckTime("CT:CompSettingLayer::OnFocused:" + id))
            {
                Logger.Debug("id: " + id);
                if (id.Contains("s/setting"))
                {
                    RegisterFocusVoiceCommand();
                }
                else
                {
                    UnregisterFocusVoiceCommand();
                }
            }
        }
        public void OnUnfocused(string id) {}
        public new void OnSelected(string id) {}
        public new void OnMenuSelected() {}

        /// <summary>
        /// Holds sixteen entries, all with false except DidYouMean. SetToastVoiceCommand registers
        /// every entry in one pass.
        /// </summary>
        private void InitializeVoiceCommand()
        {
            voiceCommandList.Add(ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.PictureMode), false);
            voiceCommandList.Add(ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.SoundMode), false);
            voiceCommandList.Add(ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.SoundOutput), false);
            voiceCommandList.Add(ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.Subtitle), false);
            voiceCommandList.Add(ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.AudioLanguage), false);
            voiceCommandList.Add(ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.Network), false);
            voiceCommandList.Add(ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.StoreDemo), false);
            voiceCommandList.Add(ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.SleepTimer), false);
            voiceCommandList.Add(ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.Pip), false);
            voiceCommandList.Add(ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.GameMode), false);
            voiceCommandList.Add(ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.SeniorMode), false);
            voiceCommandList.Add(ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.BlockProgram), false);
            voiceCommandList.Add(ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.TimeSetting), false);
            voiceCommandList.Add(ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.ChannelAdd), false);
            voiceCommandList.Add(ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.Settings), false);
            voiceCommandList.Add(ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.DidYouMean), true);
        }

        /// <summary>
        /// Registers AllSettings against the first visible child only. The flag is set only when
        /// such a child exists, so with no visible children nothing happens and a later
        /// ShowFinished tries again.
        /// </summary>
        private void RegisterShowVoiceCommand()
        {
            if (this.flagShowVocieCommandRegister) return;

            Logger.Debug("RegisterShowVoiceCommand");
            foreach (Component comp in this.ChildAll())
            {
                if (comp.Visible == false) continue;

                Logger.Debug("comp ID: " + comp.ID);
                flagShowVocieCommandRegister = true;
                string vid = ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.AllSettings);
                Singleton<VoiceManager>.GetInstance().RegisterVoiceCommand(vid, VCAction.CompCustom, comp, true);
                break;
            }
        }

        /// <summary>
        /// Uses the first visible child at the time of the call. With no visible child, the flag
        /// stays true and nothing is unregistered.
        /// </summary>
        private void UnregisterShowVoiceCommand()
        {
            if (this.flagShowVocieCommandRegister == false) return;

            Logger.Debug("UnregisterShowVoiceCommand");
            foreach (Component comp in this.ChildAll())
            {
                if (comp.Visible == false) continue;

                Logger.Debug("comp ID: " + comp.ID);
                flagShowVocieCommandRegister = false;
                string vid = ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.AllSettings);
                Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommand(vid, VCAction.CompCustom, comp, true);
                break;
            }
        }

        /// <summary>
        /// The order is: start the refresh timer, set the guard, register per-child commands, then
        /// register the toast commands.
        /// </summary>
        private void RegisterFocusVoiceCommand()
        {
            if (this.flagFocusVocieCommandRegister) return;

            Logger.Debug("RegisterFocusVoiceCommand");
            updateTimer.Start();            

            flagFocusVocieCommandRegister = true;
            SetCompVoiceCommand(true);
            SetToastVoiceCommand(true);
        }

        private void UnregisterFocusVoiceCommand()
        {
            if (this.flagFocusVocieCommandRegister == false) return;

            Logger.Debug("UnregisterFocusVoiceCommand");
            updateTimer.Stop(true);

            flagFocusVocieCommandRegister = false;
            SetCompVoiceCommand(false);
            SetToastVoiceCommand(false);
        }

        /// <summary>
        /// For each visible child, it takes the select ID and menu IDs from
        /// CompSettingAcceleratorBase; a child of another type yields null for both. A null menu
        /// list skips the menu loop, and the register flag is passed to VoiceMenuCommandSid, so the
        /// returned list may depend on it.
        /// </summary>
        private void SetCompVoiceCommand(bool flagRegister)
        {
            foreach (Component comp in this.ChildAll())
            {
                if (comp.Visible == false) continue;

                string vidSelect = (comp as CompSettingAcceleratorBase)?.VoiceSelectCommandSid();
                List<string> lstVidMenu = (comp as CompSettingAcceleratorBase)?.VoiceMenuCommandSid(flagRegister);

                if (flagRegister == true)
                {
                    Singleton<VoiceManager>.GetInstance().RegisterVoiceCommand(vidSelect, VCAction.CompSelect, comp);
                    if (lstVidMenu != null)
                    {
                        foreach (string vidMenu in lstVidMenu)
                        {
                            Singleton<VoiceManager>.GetInstance().RegisterVoiceCommand(vidMenu, VCAction.FocusedCompShowMenu, comp);
                        }
                    }
                }
                else
                {
                    Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommand(vidSelect, VCAction.CompSelect, comp);
                    if (lstVidMenu != null)
                    {
                        foreach (string vidMenu in lstVidMenu)
                        {
                            Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommand(vidMenu, VCAction.FocusedCompShowMenu, comp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every map entry is registered or unregistered with ToastException, the Ack voice ID as
        /// its target and the entry's own bool.
        /// </summary>
        private void SetToastVoiceCommand(bool flagRegister)
        {
            string ack = ResourceSettingLayer.VoiceId(ResourceSettingLayer.EVoiceId.Ack);
            foreach (KeyValuePair<string, bool> e in voiceCommandList)
            {
                if (flagRegister)
                {
                    Singleton<VoiceManager>.GetInstance().RegisterVoiceCommand(e.Key, VCAction.ToastException, ack, e.Value);
                }
                else
                {
                    Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommand(e.Key, VCAction.ToastException, ack, e.Value);
                }
            }
        }

    }
}
