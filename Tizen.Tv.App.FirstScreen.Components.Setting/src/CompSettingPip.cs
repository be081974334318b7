/*
 * Holds a two-state PIP on/off setting item whose displayed element follows the integer config
 * value PipOnOff. The constructor builds the Off and On elements, selects one from the config and
 * subscribes to picture-mode, GameMode config and current-source changes. Each of those events
 * funnels into UpdateCurrentElement, which re-reads the config and redraws. Selecting the item
 * flips the config value and refreshes. The PipOnOff listener is registered only in OnUnfocused,
 * removed in OnFocused and OnExit, while OnExit also drops the other subscriptions.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.System.Avoc;

using Newtonsoft.Json;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class CompSettingPip : CompSettingAcceleratorBase, IConfigIntListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.pip";

        /// <summary>
        /// Enum values double as indexes into Elements, so Off (0) maps to Elements[0] and On (1)
        /// to Elements[1]; the array order must match.
        /// </summary>
        private enum EPipOnOff
        {
            Off = 0,
            On = 1,
        }
        /// <summary>
        /// Kept so the exact delegate instance that was registered can be passed to
        /// UnregisterEventHandler; cleared afterwards.
        /// </summary>
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;
        public CompSettingPip(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            UpdateEnableStatus();
            Elements = new Element[]
            {
                new PipElement(this, ResourcePip.EUIType.Off, settingEnable),
                new PipElement(this, ResourcePip.EUIType.On, settingEnable)
            };
            EPipOnOff pipStatus = CurrentPipStatus();
            // Convert.ToInt32 turns the enum into 0 or 1, e.g. a stored config value of 5 reads as
            // On and picks Elements[1].
            CurrentElement = Elements[Convert.ToInt32(pipStatus)];
            RegisterUpdateHandler();
        }
        public override void UpdateByOnShow()
        {
            Logger.Debug("UpdateByOnShow");
            base.UpdateByOnShow();
            UpdateCurrentElement ();
        }

        // Finalizer
        ~CompSettingPip()
        {
        }
        public override void OnExit()
        {
            base.OnExit();
            UnregisterUpdateHandler();
            // The PipOnOff listener may still be registered from the last OnUnfocused, so it is
            // removed here alongside the handlers from RegisterUpdateHandler.
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.PipOnOff, this);
        }
        public override void OnFocused(Element element)
        {
            base.OnFocused(element);
            // While focused the item does not listen for PipOnOff changes; OnSelected refreshes
            // CurrentElement itself after toggling.
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.PipOnOff, this);
        }
        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.PipOnOff, this);
        }
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingPip(parent, instanceId);
        }

        /// <summary>
        /// Returns true only when the caller is the menu app and the app-control JSON has "type"
        /// equal to "pip-shortcuts", e.g. {"type":"pip-shortcuts"} gives true, {"type":"x"} or an
        /// empty string gives false.
        /// </summary>
        public override bool WantToMaintainLastFocus()
        {
            string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            Logger.Debug("CallerAppId: " + callerAppId);
            if (callerAppId != "org.tizen.menu")
            {
                return false;
            }

            string appControlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            Logger.Debug("AppControlData: " + appControlData);
            if (appControlData == null || appControlData == "")
            {
                return false;
            }

            // The payload is read as a flat object of string values; null and empty input already
            // returned false above.
            Dictionary<string, string> dictAppControlData = JsonConvert.DeserializeObject<Dictionary<string, string>>(appControlData);

            if (dictAppControlData.ContainsKey("type"))
            {
                if (dictAppControlData["type"] == "pip-shortcuts")
                {
                    return true;
                }
            }
            return false;
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_SID_PIP";
        }
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // When disable information is shown, nothing is toggled, redrawn or reported to
            // KPIManager.
            if (PipCommon.ShowDisableInfomation())
            {
                return;
            }

            TogglePipOnOff();

            // The element is chosen from a fresh config read after the write rather than from the
            // toggled value.
            CurrentElement = Elements[Convert.ToInt32(CurrentPipStatus())];
            UpdateItem();
            KPIManager.SendSelect(this);
        }
        public override String AcceleratorInfo()
        {
            // Builds the tag from the enum name, giving "PP_On" or "PP_Off".
            return "PP_" + CurrentPipStatus().ToString();
        }

        private void RegisterUpdateHandler()
        {
            Avocd.PictureModeChanged += OnAvocPictureModeChanged;
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.GameMode, this);
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceChanged);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
        }
        private void UnregisterUpdateHandler()
        {
            Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.GameMode, this);
            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
        }
        /// <summary>
        /// Serves both the GameMode and PipOnOff keys; the key is only logged and every change
        /// takes the same refresh path.
        /// </summary>
        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug("OnCommonConfigChanged key : " + key + " /changedValue: " + changedValue);
            UpdateCurrentElement();
        }
        private void OnCurrentSourceChanged(object sender, CurrentSourceEventArgs e)
        {
            Logger.Debug("OnCurrentSourceChanged sourceID: " + e?.sourceID);

            UpdateCurrentElement();
        }
        private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
        {
            Logger.Debug("OnAvocPictureModeChanged");

            UpdateCurrentElement();
        }
        private void UpdateCurrentElement()
        {
            // In standby nothing changes, so CurrentElement keeps its previous value until a later
            // event or UpdateByOnShow.
            if (IsStandByMode())
            {
                Logger.Debug("Skip update stand by powerstate");
                return;
            }

            CurrentElement = Elements[Convert.ToInt32(CurrentPipStatus())];
            // A true result redraws only the enable state via UpdateEnableItem; false falls back
            // to a full UpdateAll.
            if (UpdateEnableStatus())
            {
                UpdateEnableItem();
            }
            else
            {
                UpdateAll();
            }
        }
        private EPipOnOff CurrentPipStatus()
        {
            Int32 pipOnOff;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.PipOnOff, out pipOnOff);
            Logger.Debug("pipOnOff: " + pipOnOff);
            // Only exactly 0 means Off; any other value, including negatives, is treated as On.
            if (pipOnOff == 0)
            {
                return EPipOnOff.Off;
            }
            return EPipOnOff.On;
        }
        /// <summary>
        /// Read-then-write: writes 1 when the current value is 0 and writes 0 for any other value.
        /// </summary>
        private void TogglePipOnOff()
        {
            EPipOnOff pipStatus = CurrentPipStatus();
            if (pipStatus == EPipOnOff.Off)
            {
                pipStatus = EPipOnOff.On;
            }
            else
            {
                pipStatus = EPipOnOff.Off;
            }

            Logger.Debug("Set pipOnOff: " + pipStatus);
            ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.PipOnOff, Convert.ToInt32(pipStatus));
        }

        /// <summary>
        /// flagByOnShow is ignored; the check is delegated to the base overload with the PIP menu
        /// id.
        /// </summary>
        override public bool UpdateEnableStatus(bool flagByOnShow = false)
        {
            return UpdateEnableStatus(CompSettingEnableChecker.PIP_MENU_ID);
        }
    }
}
