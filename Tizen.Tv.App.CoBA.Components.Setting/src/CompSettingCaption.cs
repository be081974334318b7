/*
 * Caption on/off accelerator component with two elements, one per state, picked by the stored
 * Caption config value so the current element mirrors the setting. Visibility follows the subtitle
 * mode and is rechecked once per popup show, while the enable state comes from the shared enable
 * checker. While running it listens for subtitle mode, source and enable changes, and after losing
 * focus it also listens for Caption changes until focused again or exited. Selecting toggles the
 * stored Caption value and moves to the matching element.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Newtonsoft.Json;
using System;
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// CompSettingCaption component
    /// </summary>
    public sealed class CompSettingCaption : CompSettingAcceleratorBase, IConfigIntListener, OnBPIListener, IEnableListener
    {
        /// <summary>
        /// Set once visibility has been rechecked for the current popup show, and cleared on
        /// HidePopup so the next ShowPopup or focus rechecks it.
        /// </summary>
        private bool updateVisibleByShowDone;

        /// <summary> 
        /// Fixed Component Id
        /// </summary>
        public static readonly string CLASS_ID = "s/setting.layer.caption";

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="instanceId"></param>
        public CompSettingCaption(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // Visibility is computed before the elements exist, from the subtitle mode alone.
            SetVisible();

            Elements = new Element[2];
            // Array positions match the enum values (Off is 0, On is 1), so
            // Convert.ToInt32(status) indexes the matching element.
            Elements[0] = new CaptionElement(this, ResourceCaption.UIType.Off, settingEnable);
            Elements[1] = new CaptionElement(this, ResourceCaption.UIType.On, settingEnable);

            CaptionOnOff status = CurrentCaptionStatus();
            CurrentElement = Elements[Convert.ToInt32(status)];
        }

        ~CompSettingCaption()
        {
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            // Registers for popup show and hide events; OnExit undoes this and the handlers
            // registered below.
            BPIFactory.GetInstance().RegisterEvent(this);

            RegisterUpdateHandler();
        }

        public override void OnExit()
        {
            base.OnExit();

            BPIFactory.GetInstance().UnregisterEvent(this);

            UnregisterUpdateHandler();
            // Also drops the Caption listener, which OnUnfocused may have left registered.
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.Caption, this);
        }

        public void OnBPIEvent(BPIEvent e)
        {
            FSLogger.Debug($"Event: {e}");
            // HidePopup only re-arms the check, while ShowPopup recomputes visibility at most once
            // until the next hide.
            if (e == BPIEvent.HidePopup)
            {
                updateVisibleByShowDone = false;
            }
            else if(e == BPIEvent.ShowPopup)
            {
                UpdateVisbie();
            }
        }

        private void UpdateVisbie()
        {
            FSLogger.Debug($"updateVisibleByShowDone: {updateVisibleByShowDone}");
            // Skips repeat calls within one show, such as when both ShowPopup and OnFocused fire.
            if(updateVisibleByShowDone == true)
            {
                return;
            }

            updateVisibleByShowDone = true;
            bool previousVisible = Visible;
            SetVisible();
            FSLogger.Debug($"previousVisible: {previousVisible}, Visible: {Visible}");

            // A visible component refreshes its element and enable state, while a hidden one
            // redraws only when it has just become hidden, so an unchanged hidden state does
            // nothing.
            if (Visible == true)
            {
                UpdateCurrentElement();
            }
            else if(previousVisible != Visible)
            {
                UpdateItem();
            }
        }

        public override void OnFocused(Element element)
        {
            base.OnFocused(element);

            // Caption changes are not listened for while focused, because this component's own
            // toggle sets the element directly.
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.Caption, this);

            UpdateVisbie();
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);

            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.Caption, this);
        }

        public override bool WantToMaintainLastFocus()
        {
            string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.Debug("CallerAppId: " + callerAppId);
            // Keeps the last focus only when launched by org.tizen.menu with app control data
            // whose type is accessibility-shortcuts; any other caller, empty data, a missing type
            // key or another type returns false.
            if (callerAppId != "org.tizen.menu")
            {
                return false;
            }

            string appControlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            FSLogger.Debug("AppControlData: " + appControlData);
            if (appControlData == null || appControlData == "")
            {
                return false;
            }

            /*
            * Bundled Appcontrol data
            * { "type" : "accessibility-shortcuts" }
            */
            Dictionary<string, string> bundle = JsonConvert.DeserializeObject<Dictionary<string, string>>(appControlData);
            if(bundle.ContainsKey("type") && bundle["type"] == "accessibility-shortcuts")
            {
                 return true;
            }

            return false;
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // If a disable message was shown, the selection stops here and the Caption value is
            // left unchanged.
            if (CaptionCommon.ShowDisableInfomation())
            {
                return;
            }

            // Writes the flipped value to config, then points at the element for the new state;
            // for example, a stored 0 becomes 1 and Elements[1] (On) becomes current.
            CaptionOnOff status = ToggleCaptionOnOff();
            CurrentElement = Elements[Convert.ToInt32(status)];
            UpdateItem();

            KPIManager.SendSelect(this);
        }

        public override string AcceleratorInfo()
        {
            // Yields CC_Off or CC_On from the enum name.
            return "CC_" + CurrentCaptionStatus().ToString();
        }
        #region Static methods
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingCaption(parent, instanceId);
        }
        #endregion

        #region enum CaptionOnOff
        enum CaptionOnOff
        {
            Off = 0,
            On
        };
        #endregion

        #region Private method
        private void SetVisible()
        {
            //Menu should be visible according to below terms.
            //* Subtitle mode is "Caption" or "All"
            CompSettingVisibleChecker.SubtitleCaption subCaption = CompSettingVisibleChecker.GetInstance().VisibilitySubtitleCaption();
            FSLogger.Debug($"ESubtitleCaption: {subCaption}");
            // Visible only for subtitle modes Caption and All, and hidden for every other value.
            if (subCaption == CompSettingVisibleChecker.SubtitleCaption.Caption ||
                subCaption == CompSettingVisibleChecker.SubtitleCaption.All)
            {
                Visible = true;
            }
            else
            {
                Visible = false;
            }
        }

        private void RegisterUpdateHandler()
        {
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.SubtitleMode, this);
            // The delegate is kept in a field so the same instance can be unregistered later.
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceChanged);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);

            // BEGIN  - 2016.04.10    - Read settings dynamically
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.CAPTION_MENU_ID, this);
            // Reads the enable state right after registering so the component starts with a
            // current value.
            UpdateEnable();
            // END 2016.04.10
        }

        private void UnregisterUpdateHandler()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.SubtitleMode, this);
            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;

            // BEGIN  - 2016.04.10    - Read settings dynamically
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.CAPTION_MENU_ID, this);
            // END 2016.04.10
        }

        /// <summary>
        /// Handles SubtitleMode and Caption changes alike: the key is only logged, and the element
        /// is resynced from the Caption value.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug("OnCommonConfigChanged key : " + key.ToString() + " /changedValue: " + changedValue.ToString());
            UpdateCurrentElement();
        }

        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;
        private void OnCurrentSourceChanged(object sender, CurrentSourceEventArgs e)
        {
            FSLogger.Debug("OnCurrentSourceChanged sourceID: " + e?.sourceID);
            UpdateCurrentElement();
        }

        private void UpdateCurrentElement()
        {
            // In standby the element and enable state are left as they were.
            if (IsStandByMode())
            {
                FSLogger.Debug("Skip update stand by powerstate");
            }
            else
            {
                CaptionOnOff status = CurrentCaptionStatus();
                CurrentElement = Elements[Convert.ToInt32(status)];
                UpdateEnable();
            }
        }

        private CaptionOnOff CurrentCaptionStatus()
        {
            int captionOnOff;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.Caption, out captionOnOff);
            FSLogger.Debug("captionOnOff: " + captionOnOff.ToString());

            // Only a stored 0 maps to Off, and any other value, such as 2, counts as On.
            if (captionOnOff == (int)CaptionOnOff.Off)
            {
                return CaptionOnOff.Off;
            }

            return CaptionOnOff.On;
        }
        #region Public method
        public override string VoiceSelectCommandSid()
        {
            return "SID_CAPTION";
        }
        #endregion

        private CaptionOnOff ToggleCaptionOnOff()
        {
            // Reads the stored value fresh rather than relying on CurrentElement.
            CaptionOnOff status = CurrentCaptionStatus();
            if (status == CaptionOnOff.Off)
            {
                status = CaptionOnOff.On;
            }
            else
            {
                status = CaptionOnOff.Off;
            }
            FSLogger.Debug("Set captionOnOff: " + status.ToString());
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.Caption, Convert.ToInt32(status));

            return status;
        }

        public override void UpdateEnable()
        {
            // Refreshes the checker's cached state first, then reads that cache and applies it.
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.CAPTION_MENU_ID);
              
            bool flagEnable;
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.CAPTION_MENU_ID, out flagEnable);
            SetEnableStatus(flagEnable);
        }
        /// <summary>
        /// Enable-change callback from the checker, which applies the pushed value directly without
        /// re-querying the cache.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.Debug($"key: {key}, changedValue: {changedValue}");
            SetEnableStatus(changedValue);
        }
        #endregion
    }
}
