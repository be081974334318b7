/*
 * Shows a closed-caption setting item and flips it between Off and On. The constructor sets
 * visibility from the subtitle/caption checker and sets the enable state. It then builds two
 * elements indexed by the enum value and selects the one that matches the stored caption config.
 * Run subscribes to BPI show events, high-contrast config changes and current-source changes, and
 * OnExit removes them. Caption config changes are listened to only between OnUnfocused and the
 * next OnFocused or OnExit. Most refresh paths end in UpdateCurrentElement, which re-reads the
 * config before redrawing.
 */
using System;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Resource;
using Tizen.TV.System.Context;
using System.Collections.Generic;
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common.Wrapper;
using Tizen.Tv.App.FirstScreen.Components.C.Setting;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class CompSettingCaption : CompSettingAcceleratorBase, IConfigIntListener, OnBPIListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.caption";
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = default;
        /// <summary>
        /// The values equal the integer stored under the Caption config key and are also used as
        /// indexes into Elements, so Off must stay 0 and On must stay 1.
        /// </summary>
        private enum ECaptionOnOff
        {
            Off = 0,
            On = 1,
        }
        public CompSettingCaption(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            SetVisible();

            UpdateEnableStatus();

            // The order must follow ECaptionOnOff: index 0 is Off and index 1 is On.
            Elements = new Element[]
            {
                new CaptionElement(this, ResourceCaption.EUIType.Off,  settingEnable),
                new CaptionElement(this, ResourceCaption.EUIType.On, settingEnable),
            };
            // For example, a stored value of 0 gives Off and Elements[0], while any nonzero value
            // gives On and Elements[1].
            CurrentElement = Elements[Convert.ToInt32(CurrentCaptionStatus())];
        }

        ~CompSettingCaption()
        {

        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            BPI.GetInstance().RegisterEvent(this);
            RegisterUpdateHandler();

        }

        public override void OnExit()
        {
            base.OnExit();

            BPI.GetInstance().UnregisterEvent(this);
            UnregisterUpdateHandler();
            // This also drops the caption listener that OnUnfocused may have added.
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.Caption, this);
        }

        public void OnBPIEvent(BPIEvent e)
        {
            switch (e)
            {
                case BPIEvent.Show:
                    // When the item becomes or stays visible, the element is refreshed from
                    // config. When it has just become hidden, UpdateItem redraws it. When it stays
                    // hidden, nothing happens.
                    bool previousVisible = Visible;
                    SetVisible();
                    Logger.Debug(string.Format("previousVisible: {0}, Visible: {1}", previousVisible, Visible));
                    if (Visible)
                    {
                        UpdateCurrentElement();
                    }
                    else
                    {
                        if (previousVisible != Visible) UpdateItem();
                    }
                    break;
                default:
                    break;
            }
        }

        public override void OnFocused(Element element)
        {
            base.OnFocused(element);
            // While focused, caption config changes do not reach OnChange, so the item's own
            // toggle is handled only by OnSelected.
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.Caption, this);
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);
            // Listening resumes once focus leaves, so caption changes made elsewhere refresh the
            // item.
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.Caption, this);
        }

        /// <summary>
        /// Returns true only when the caller id is the menu app and the app-control data is JSON
        /// whose "type" is "accessibility-shortcuts". Any other caller, null or empty data, or a
        /// missing key gives false.
        /// </summary>
        public override bool WantToMaintainLastFocus()
        {
            string callerId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            Logger.Debug("CallerAppId: " + callerId);
            if (callerId != "org.tizen.menu")
            {
                return false;
            }

            string callerStateStr = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            Logger.Debug("AppControlData: " + callerStateStr);
            if (callerStateStr == null || callerStateStr == "")
            {
                return false;
            }

            Dictionary<string, string> callerState = JsonConvert.DeserializeObject<Dictionary<string, string>>(callerStateStr);
            if (callerState.ContainsKey("type") && callerState["type"] == "accessibility-shortcuts")
            {
                return true;
            }
            return false;
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // When ShowDisableInfomation returns true, selection stops here: no toggle, no redraw
            // and no KPI report.
            if (CaptionCommon.ShowDisableInfomation()) return;

            // ToggleCaptionOnOff writes the new value to config and returns it, and that value
            // picks the element to show.
            CurrentElement = Elements[Convert.ToInt32(ToggleCaptionOnOff())];
            UpdateItem();

            KPIManager.SendSelect(this);
        }

        public override string AcceleratorInfo()
        {
            // Produces "CC_Off" or "CC_On" from the stored config.
            return "CC_" + CurrentCaptionStatus().ToString();
        }

        public static new Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingCaption(parent, instanceId);
        }

        #region Private Method

        private void SetVisible()
        {
            CompSettingVisibleChecker.ESubtitleCaption eSubtitleCaption = CompSettingVisibleChecker.GetInstance().VisibilitySubtitleCaption();
            Logger.Debug(string.Format("ESubtitleCaption: {0}", eSubtitleCaption));
            // Visible only when the checker reports Caption or All.
            if (eSubtitleCaption == CompSettingVisibleChecker.ESubtitleCaption.Caption || eSubtitleCaption == CompSettingVisibleChecker.ESubtitleCaption.All)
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
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.HighContrast, this);
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceChanged);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
        }

        private void UnregisterUpdateHandler()
        {
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.HighContrast, this);
            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
        }

        /// <summary>
        /// Reached for HighContrast changes while running, and for Caption changes while unfocused.
        /// The key and changedValue are only logged, because UpdateCurrentElement reads the config
        /// again itself.
        /// </summary>
        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug("OnCommonConfigChanged key : " + key.ToString() + " /changedValue: " + changedValue.ToString());
            UpdateCurrentElement();
        }

        private void OnCurrentSourceChanged(object sender, CurrentSourceEventArgs e)
        {
            Logger.Debug("OnCurrentSourceChanged sourceID: " + e?.sourceID);
            UpdateCurrentElement();

        }

        private void UpdateCurrentElement()
        {
            // In standby nothing is refreshed, so CurrentElement may lag the config until a later
            // event.
            if (IsStandByMode())
            {
                Logger.Debug("Skip update stand by powerstate");
                return;
            }
            CurrentElement = Elements[Convert.ToInt32(CurrentCaptionStatus())];

            // When UpdateEnableStatus returns true, only the enable-related refresh runs.
            // Otherwise the whole item is redrawn.
            if (UpdateEnableStatus())
            {
                UpdateEnableItem();
                return;
            }
            UpdateAll();
        }

        private ECaptionOnOff CurrentCaptionStatus()
        {
            int captionOnOff;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.Caption, out captionOnOff);
            Logger.Debug("captionOnOff: " + captionOnOff.ToString());
            // Only 0 counts as Off, so any other value, including negative ones, reads as On.
            if (captionOnOff == (int)ECaptionOnOff.Off)
            {
                return ECaptionOnOff.Off;
            }

            return ECaptionOnOff.On;
        }

        public override string VoiceSelectCommandSid()
        {
            return "SID_CAPTION";
        }

        private ECaptionOnOff ToggleCaptionOnOff()
        {
            // The toggle starts from the stored config, not from CurrentElement. For example, a
            // stored 3 reads as On and is written back as 0.
            ECaptionOnOff eCaptionOnOff = CurrentCaptionStatus();

            if (eCaptionOnOff == ECaptionOnOff.Off)
            {
                eCaptionOnOff = ECaptionOnOff.On;
            }
            else
            {
                eCaptionOnOff = ECaptionOnOff.Off;
            }

            Logger.Debug("Set captionOnOff: " + eCaptionOnOff.ToString());
            ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.Caption, Convert.ToInt32(eCaptionOnOff));

            return eCaptionOnOff;
        }


        /// <summary>
        /// flagByOnShow is ignored. The caption menu id is always passed to the base check.
        /// </summary>
        public override bool UpdateEnableStatus(bool flagByOnShow = false)
        {
            return base.UpdateEnableStatus(CompSettingEnableChecker.CAPTION_MENU_ID);
        }

        #endregion

    }

}
