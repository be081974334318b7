/*
 * Drives a sleep-timer quick setting that cycles through off, 30, 60, 120 and 180 minutes. Two
 * config values back it: an int key holds the chosen preset's index and a string key holds the
 * minutes remaining. Selecting the item either turns a running timer off or moves to the next
 * preset, and it writes both keys. Config change callbacks refresh the shown element: the string
 * listener is held from Run to OnExit, and the int listener is held only while the component is
 * unfocused. The enum ordinals double as indexes into Elements, so the two must stay in the same
 * order.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Tizen.TV.System.Framework;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class CompSettingSleepTimer :
        CompSettingAcceleratorBase,
        IConfigIntListener,
        IConfigStrListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.sleeptimer";

        /// <summary>
        /// Values 0–4 are stored in the int config key and used directly as indexes into Elements.
        /// TimerMax is only the modulus for cycling and has no element or minutes entry.
        /// </summary>
        enum ESleepTimerType
        {
            TimerOff = 0,
            Timer30Min = 1,
            Timer60Min = 2,
            Timer120Min = 3,
            Timer180Min = 4,
            TimerMax = 5,
        }

        /// <summary>
        /// Last preset read from or written to config. CurrentSleepTimerType also overwrites this
        /// field as a side effect.
        /// </summary>
        ESleepTimerType sleepTimerType;
        /// <summary>
        /// Minutes left as last seen. It equals the preset's minutes when the timer has not yet
        /// counted down.
        /// </summary>
        int remainSleepTime = 0;
        /// <summary>
        /// Preset minutes of the current type. OnSleepRemainTimeChanged uses it to tell an
        /// untouched preset from a countdown.
        /// </summary>
        int sleepTime = 0;
        /// <summary>
        /// Maps each preset to its minutes. The constructor fills it once, before any lookup.
        /// </summary>
        Dictionary<ESleepTimerType, int> sleepTimeData = new Dictionary<ESleepTimerType, int>();

        /*************************************************************************
         * Public Method
         *************************************************************************/

        public CompSettingSleepTimer(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // Must run first, because CurrentSleepTimerType below indexes this dictionary.
            InitializeSleepTimeData();
            this.Elements = new Element[]
            {
                new SleepTimerElement(this, ResourceSleepTimer.EUIType.TimerOff),
                new SleepTimerElement(this, ResourceSleepTimer.EUIType.Timer30),
                new SleepTimerElement(this, ResourceSleepTimer.EUIType.Timer60),
                new SleepTimerElement(this, ResourceSleepTimer.EUIType.Timer120),
                new SleepTimerElement(this, ResourceSleepTimer.EUIType.Timer180)
            };
            sleepTimerType = CurrentSleepTimerType();
            // Relies on element order matching the enum ordinals, e.g. Timer60Min (2) picks the
            // Timer60 element.
            CurrentElement = Elements[Convert.ToInt32(sleepTimerType)];
        }

        ~CompSettingSleepTimer()
        {
            // Do nothing
        }

        /*************************************************************************
         * Override Method : CompSettingAcceleratorBase
         *************************************************************************/

        public override void OnExit()
        {
            // Both listeners are removed because either may be registered at this point: the
            // string one since Run, and the int one after any unfocus.
            base.OnExit();
            UnregisterUpdateHandler();
            UnregisterUpdateHandler(true);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingSleepTimer(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // Refreshes from config before listening to the remaining-time key. The preset key is
            // not listened to until the first unfocus.
            UpdateCurrentItemInformation();
            RegisterUpdateHandler();
        }

        public override void UpdateByOnShow()
        {
            Logger.Debug("UpdateByOnShow");
            base.UpdateByOnShow();
            UpdateCurrentItemInformation();
        }

        public override bool WantToMaintainLastFocus()
        {
            // Focus is kept only when the menu app launched this component with app-control JSON
            // whose "type" is "offtimer". For example, {"type":"offtimer"} returns true, while
            // {"type":"x"} or empty data returns false.
            String call_app_id = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            Logger.Debug("CallerAppId: " + call_app_id);
            if (call_app_id != "org.tizen.menu") return false;
            String app_control_data = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            Logger.Debug("AppControlData: " + app_control_data);
            if ((app_control_data == null) || app_control_data == "") return false;

            Dictionary<String, String> array = JsonConvert.DeserializeObject<Dictionary<String, String>>(app_control_data);
            if (array.ContainsKey("type") && array["type"] == "offtimer")
            {
                return true;
            }
            return false;
        }

        public override String VoiceSelectCommandSid()
        {
            return "SID_SLEEP_TIMER";
        }

        private void UpdateCurrentItemInformation()
        {
            // Config is not read in standby, so the shown element stays as it was.
            if (IsStandByMode())
            {
                Logger.Debug("Skip update stand by powerstate");
            }
            else
            {
                InitializeSleepRemainTime(CurrentSleepTimerType());
                UpdateItem();
            }
        }

        public override void OnFocused(Element element)
        {
            base.OnFocused(element);
            // While focused, the preset listener is removed, so this component's own writes from
            // OnSelected are not handled again through OnChange. OnSelected updates the element
            // itself.
            UnregisterUpdateHandler(true);
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);
            // Once unfocused, preset changes made elsewhere are followed again.
            RegisterUpdateHandler(true);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            sleepTimerType = CurrentSleepTimerType();
            Logger.Debug("remainSleepTime: " + remainSleepTime + " /sleepTimerType: " + sleepTimerType);
            // remainSleepTime is the value cached at the last refresh or callback. If it differs
            // from the preset's minutes, the timer is counting down and selecting turns it off;
            // otherwise selection advances. Example: Timer60Min with 42 left goes to TimerOff,
            // while with 60 left it goes to Timer120Min.
            if (sleepTimeData.ContainsKey(sleepTimerType) && sleepTimeData[sleepTimerType] != remainSleepTime)
            {
                sleepTimerType = ToggleSleepTimerType(true);
            }
            else
            {
                sleepTimerType = ToggleSleepTimerType(false);
            }
            // The newly saved preset always gets its default data, since its remaining time was
            // just set to the preset minutes.
            CurrentElement = Elements[Convert.ToInt32(sleepTimerType)];
            (CurrentElement as SleepTimerElement).SetDefaultData();
            UpdateItem();
            KPIManager.SendSelect(this);
        }

        /*************************************************************************
         * Override Method : CompSettingAcceleratorBase
         *************************************************************************/

        public override String AcceleratorInfo()
        {
            switch (sleepTimerType)
            {
                case ESleepTimerType.TimerOff: return
                    "ST_Off";
                case ESleepTimerType.Timer30Min: return
                    "ST_30";
                case ESleepTimerType.Timer60Min: return
                    "ST_60";
                case ESleepTimerType.Timer120Min: return
                    "ST_120";
                case ESleepTimerType.Timer180Min: return
                    "ST_180";
                // Reached only if sleepTimerType holds a value outside 0–4.
                default:
                    Logger.Error("Wrong Type: " + sleepTimerType.ToString());
                    return "n";
            }
        }

        /*************************************************************************
         * Private Method
         *************************************************************************/
        private void InitializeSleepTimeData()
        {
            // Minutes per preset, with 0 for off.
            sleepTimeData.Add(ESleepTimerType.TimerOff, 0);
            sleepTimeData.Add(ESleepTimerType.Timer30Min, 30);
            sleepTimeData.Add(ESleepTimerType.Timer60Min, 60);
            sleepTimeData.Add(ESleepTimerType.Timer120Min, 120);
            sleepTimeData.Add(ESleepTimerType.Timer180Min, 180);
        }

        private void InitializeSleepRemainTime(ESleepTimerType sleepTimerType)
        {
            String value;
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.SleepTimerTime, out value);
            Logger.Debug("remainTime: " + value);
            // Custom data is shown only when a timer is set and the stored remaining minutes
            // differ from its preset, e.g. Timer120Min with "75" shows 75. Short-circuiting skips
            // parsing for TimerOff, but any other type needs a numeric string or Int32.Parse
            // throws.
            if (sleepTimerType != ESleepTimerType.TimerOff && sleepTimeData.ContainsKey(sleepTimerType) && sleepTimeData[sleepTimerType] != Int32.Parse(value))
            {
                remainSleepTime = Int32.Parse(value);
                CurrentElement = Elements[Convert.ToInt32(sleepTimerType)];
                (CurrentElement as SleepTimerElement).SetCustomData(remainSleepTime);
            }
            else
            {
                // For an untouched preset or off, remainSleepTime is reset to the preset minutes
                // (0 for off) and the default label is shown.
                CurrentElement = Elements[Convert.ToInt32(sleepTimerType)];
                sleepTimeData.TryGetValue(sleepTimerType, out remainSleepTime);
                (CurrentElement as SleepTimerElement).SetDefaultData();
            }
        }

        private ESleepTimerType CurrentSleepTimerType()
        {
            int value;

            // The stored index is cast without a range check. A value outside 0–4 has no
            // dictionary entry, so the lookup below throws KeyNotFoundException.
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SleepTimerSaveTime, out value);
            sleepTimerType = (ESleepTimerType)value;
            Logger.Debug("KEY_SLEEPTIMER_SAVETIME: " + value.ToString() + " /sleepTimerType: " + sleepTimerType.ToString());

            sleepTime = sleepTimeData[sleepTimerType];
            Logger.Debug("sleepTime: " + sleepTime.ToString());
            return sleepTimerType;
        }

        private ESleepTimerType ToggleSleepTimerType(bool toggleToOff)
        {
            // Writes the next preset to both config keys and returns it. The index is 0 when
            // turning off; otherwise it is the saved index plus one, modulo 5. So Timer180Min (4)
            // wraps to TimerOff, and Timer60Min (2) moves to Timer120Min with 120 minutes
            // remaining.
            int value = 0;
            remainSleepTime = 0;
            if (!toggleToOff)
            {
                sleepTimerType = CurrentSleepTimerType();
                value = (Convert.ToInt32(sleepTimerType) + 1) % Convert.ToInt32(ESleepTimerType.TimerMax);
            }
            if (sleepTimeData.ContainsKey((ESleepTimerType)value))
            {
                remainSleepTime = sleepTimeData[(ESleepTimerType)value];
                Logger.Debug("remainSleepTime: " + remainSleepTime.ToString());
            }

            ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.SleepTimerSaveTime, value);
            Logger.Debug("toggleToOff: " + toggleToOff.ToString()+ " /Set sleep timer: " + (ESleepTimerType)value);
            ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.SleepTimerTime, remainSleepTime.ToString());

            // Keeps sleepTime in step with the new preset, so a later remaining-time callback
            // equal to it is ignored.
            sleepTime = sleepTimeData[(ESleepTimerType)value];
            return (ESleepTimerType)value;
        }

        private void RegisterUpdateHandler(bool unfocusRegister = false)
        {
            // The flag picks the key: true for the preset index and false for the remaining-time
            // string. This matches the calls in OnFocused, OnUnfocused, Run and OnExit.
            if (unfocusRegister)
            {
                ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.SleepTimerSaveTime, this);
            }
            else
            {
                ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.SleepTimerTime, this);
            }
        }

        private void UnregisterUpdateHandler(bool unfocusRegister = false)
        {
            if (unfocusRegister)
            {
                ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.SleepTimerSaveTime, this);
            }
            else
            {
                ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.SleepTimerTime, this);
            }
        }

        /*************************************************************************
         * Override Method : IConfigListener for SleepTimer
         *************************************************************************/

        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            // Only the preset key is expected here; any other key throws.
            switch (key)
            {
                case ConfigAdapter.EIntKey.SleepTimerSaveTime:
                    OnSleepSaveTimeChanged(key, changedValue);
                    return;
            }
            throw new Exception(string.Format("Unknown key:{0}", key));
        }

        public void OnChange(ConfigAdapter.EStrKey key, String changedValue)
        {
            switch (key)
            {
                case ConfigAdapter.EStrKey.SleepTimerTime:
                    OnSleepRemainTimeChanged(key, changedValue);
                    return;
            }
            throw new Exception(string.Format("Unknown key:{0}", key));
        }

        private void OnSleepSaveTimeChanged(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug("OnSleepSaveTimeChanged key : " + key.ToString() + " /changedValue: " + changedValue.ToString());
            // Re-reads the preset from config instead of using changedValue. It then refreshes the
            // remaining-time display for that preset and redraws all elements.
            sleepTimerType = CurrentSleepTimerType();
            CurrentElement = Elements[Convert.ToInt32(sleepTimerType)];

            InitializeSleepRemainTime(sleepTimerType);
            UpdateAll();
        }

        private void OnSleepRemainTimeChanged(ConfigAdapter.EStrKey key, String changedValue)
        {
            // The string must be numeric, or Int32.Parse throws.
            remainSleepTime = Int32.Parse(changedValue);
            Logger.Debug("remainSleepTime: " + remainSleepTime.ToString() + " /sleepTime: " + sleepTime.ToString());
            // Zero shows Off. A value equal to the preset minutes is left alone, since the default
            // label already applies. Any other value is shown as a countdown, e.g. preset 30 with
            // "12" shows 12.
            if (remainSleepTime == 0)
            {
                InitializeSleepRemainTime(ESleepTimerType.TimerOff);
                UpdateItem();
            }
            else if (remainSleepTime == sleepTime)
            {
                return;
            }
            else
            {
                (CurrentElement as SleepTimerElement).SetCustomData(remainSleepTime);
                UpdateItem();
            }
        }
    }
}
