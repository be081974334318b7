/*
 * Shows the sleep timer as a setting accelerator with one element per preset (off, 30, 60, 120,
 * 180 minutes). It keeps that element in step with two stored config values: an int with the
 * chosen preset's index and a string with the remaining minutes. Run refreshes the display and
 * subscribes to the remaining-minutes string, while focus changes drop and restore a subscription
 * to the stored index. Selecting the accelerator switches a running timer off or steps to the next
 * preset, then writes both values back.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingSleepTimer : CompSettingAcceleratorBase, IConfigIntListener, IConfigStrListener
    {
        /// <summary>
        /// Values 0 to 4 double as indexes into Elements, so their order must match the array built
        /// in the constructor; TimerMax is the count 5 used as the modulus when cycling.
        /// </summary>
        enum SleepTimerType
        {
            TimerOff,
            Timer30Min,
            Timer60Min,
            Timer120Min,
            Timer180Min,
            TimerMax
        };

        public static readonly string CLASS_ID = "s/setting.layer.sleeptimer";
        /// <summary>
        /// Last preset read from or written to config; CurrentSleepTimerType overwrites it as a
        /// side effect, and AcceleratorInfo reports it.
        /// </summary>
        SleepTimerType sleepTimerType;

        /// <summary>
        /// Minutes left as last read from the remaining-time string, or the preset's full minutes
        /// when no countdown label is shown.
        /// </summary>
        private int remainSleepTime = 0;
        /// <summary>
        /// Full minutes of the stored preset; a remaining-time update equal to it shows the preset
        /// label, and any other nonzero value shows the countdown.
        /// </summary>
        private int sleepTime = 0;
        /// <summary>
        /// Maps each preset to its minutes; CurrentSleepTimerType indexes it directly, so a stored
        /// index outside 0 to 4 throws there.
        /// </summary>
        private Dictionary<SleepTimerType, int> sleepTimeData = new Dictionary<SleepTimerType, int>();

        public CompSettingSleepTimer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            InitializeSleepTimeData();

            // Array position equals the SleepTimerType value, so Elements[(int)type] picks the
            // element for a preset.
            Elements = new[]
            {
                new SleepTimerElement(this, ResourceSleepTimer.UIType.TimerOff),
                new SleepTimerElement(this, ResourceSleepTimer.UIType.Timer30),
                new SleepTimerElement(this, ResourceSleepTimer.UIType.Timer60),
                new SleepTimerElement(this, ResourceSleepTimer.UIType.Timer120),
                new SleepTimerElement(this, ResourceSleepTimer.UIType.Timer180)
            };

            sleepTimerType = CurrentSleepTimerType();
            CurrentElement = Elements[Convert.ToInt32(sleepTimerType)];
        }

        ~CompSettingSleepTimer()
        { }

        public override void OnExit()
        {
            base.OnExit();

            // Removes the string-key listener and the int-key listener that unfocus registers.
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

            UpdateCurrentItemInformation();

            RegisterUpdateHandler();
        }

        public override void UpdateByOnShow()
        {
            FSLogger.Debug("UpdateByOnShow");

            base.UpdateByOnShow();

            UpdateSubMenu();

            UpdateCurrentItemInformation();
        }

        private void UpdateSubMenu()
        {
            foreach (var element in Elements)
            {
                if (element.Menu == null)
                {
                    continue;
                }
                foreach (var menu in element.Menu)
                {
                    menu.Update();
                }                
            }
        }

        /// <summary>
        /// Keeps the last focus only when the caller app id matches the one checked below and the
        /// app-control JSON has a "type" entry equal to "offtimer"; a null or empty payload, or one
        /// without that key, returns false.
        /// </summary>
        public override bool WantToMaintainLastFocus()
        {
            var CallerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.Debug("CallerAppId: " + CallerAppId);
            if (CallerAppId != "org.tizen.menu")
            {
                return false;
            }

            var AppControlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            FSLogger.Debug("AppControlData: " + AppControlData);
            if (AppControlData == null || AppControlData == "" || false == JsonConvert.DeserializeObject<Dictionary<string, string>>(AppControlData).ContainsKey("type") || JsonConvert.DeserializeObject<Dictionary<string, string>>(AppControlData)["type"] != "offtimer")
            {
                return false;
            }

            return true;
        }

        public override string VoiceSelectCommandSid()
        {
            return "SID_SLEEP_TIMER";
        }

        /// <summary>
        /// Skips the refresh in standby; otherwise re-reads the stored preset and remaining minutes
        /// so the current element shows either its preset label or the live countdown.
        /// </summary>
        private void UpdateCurrentItemInformation()
        {
            if (IsStandByMode())
            {
                FSLogger.Debug("Skip update stand by powerstate");
                return;
            }

            InitializeSleepRemainTime(CurrentSleepTimerType());
            UpdateItem();
        }

        /// <summary>
        /// The stored-index listener is off while an element has focus and comes back in
        /// OnUnfocused, so index changes made during focus do not move CurrentElement until focus
        /// leaves.
        /// </summary>
        public override void OnFocused(Element element)
        {
            base.OnFocused(element);
            UnregisterUpdateHandler(true);
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);
            RegisterUpdateHandler(true);
        }

        /// <summary>
        /// A running timer, one whose remaining minutes differ from its preset, is switched off;
        /// otherwise the preset steps forward and wraps. Example: Timer60Min with 45 left goes to
        /// TimerOff; Timer60Min with 60 left goes to Timer120Min; Timer180Min (4) wraps to (4+1)%5
        /// = 0, TimerOff.
        /// </summary>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            sleepTimerType = CurrentSleepTimerType();
            FSLogger.Debug(string.Format("remainSleepTime: {0} /sleepTimerType: {1}", remainSleepTime, sleepTimerType));

            if (sleepTimeData.ContainsKey(sleepTimerType) && sleepTimeData[sleepTimerType] != remainSleepTime)
            {
                sleepTimerType = ToggleSleepTimerType(true);
            }
            else
            {
                sleepTimerType = ToggleSleepTimerType(false);
            }

            // The toggle has just written the new preset with its full minutes, so the element
            // gets its default label, not a countdown.
            CurrentElement = Elements[Convert.ToInt32(sleepTimerType)];
            (CurrentElement as SleepTimerElement).SetDefaultData();
            UpdateItem();

            KPIManager.SendSelect(this);
        }

        /// <summary>
        /// Reports the cached preset as a short code; any value outside the five presets logs an
        /// error and yields "n".
        /// </summary>
        public override string AcceleratorInfo()
        {
            switch (sleepTimerType)
            {
                case SleepTimerType.TimerOff:
                    return "ST_Off";
                case SleepTimerType.Timer30Min:
                    return "ST_30";
                case SleepTimerType.Timer60Min:
                    return "ST_60";
                case SleepTimerType.Timer120Min:
                    return "ST_120";
                case SleepTimerType.Timer180Min:
                    return "ST_180";
                default:
                    FSLogger.Error("Wrong Type: " + sleepTimerType.ToString());
                    break;
            }

            return "n";
        }

        private void InitializeSleepTimeData()
        {
            sleepTimeData.Add(SleepTimerType.TimerOff, 0);
            sleepTimeData.Add(SleepTimerType.Timer30Min, 30);
            sleepTimeData.Add(SleepTimerType.Timer60Min, 60);
            sleepTimeData.Add(SleepTimerType.Timer120Min, 120);
            sleepTimeData.Add(SleepTimerType.Timer180Min, 180);
        }

        /// <summary>
        /// A non-off preset whose minutes differ from the stored string gets a countdown label,
        /// e.g. Timer60Min with "42" shows 42. Otherwise the preset label is used and
        /// remainSleepTime resets to the preset's minutes. For TimerOff the &amp;&amp;
        /// short-circuits before int.Parse, so the string is parsed only for other presets and must
        /// then hold an integer.
        /// </summary>
        private void InitializeSleepRemainTime(SleepTimerType sleepTimerType)
        {
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.KEY_AUTOPOWEROFFSTATUS, out string remainTime);
            FSLogger.Debug(string.Format("remainTime: {0}, sleepTimerType: {1}", remainTime, sleepTimerType));

            if (sleepTimerType != SleepTimerType.TimerOff && sleepTimeData.ContainsKey(sleepTimerType) && sleepTimeData[sleepTimerType] != int.Parse(remainTime))
            {
                remainSleepTime = int.Parse(remainTime);
                FSLogger.Debug(string.Format("SetCustomData: {0}", remainSleepTime));
                CurrentElement = Elements[Convert.ToInt32(sleepTimerType)];
                (CurrentElement as SleepTimerElement).SetCustomData(remainSleepTime);
            }
            else
            {
                CurrentElement = Elements[Convert.ToInt32(sleepTimerType)];
                sleepTimeData.TryGetValue(sleepTimerType, out remainSleepTime);
                (CurrentElement as SleepTimerElement).SetDefaultData();
            }
        }

        /// <summary>
        /// Reads the stored int, casts it to a preset, caches it in sleepTimerType and sets
        /// sleepTime to that preset's minutes.
        /// </summary>
        private SleepTimerType CurrentSleepTimerType()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SleepTimerSaveTime, out int sleepTypeValue);
            
            sleepTimerType = (SleepTimerType)sleepTypeValue;
            FSLogger.Debug("KEY_SLEEPTIMER_SAVETIME: " + sleepTypeValue.ToString() + " /sleepTimerType: " + sleepTimerType.ToString());

            sleepTime = sleepTimeData[sleepTimerType];
            FSLogger.Debug("sleepTime: " + sleepTime.ToString());
            return sleepTimerType;
        }

        /// <summary>
        /// The next index is 0 when toggleToOff is set, otherwise the stored index plus one modulo
        /// 5. That index and its full minutes are written to config, e.g. from Timer120Min (3) it
        /// writes 4 and "180". These writes reach OnChange through whichever listeners are
        /// registered at the time.
        /// </summary>
        private SleepTimerType ToggleSleepTimerType(bool toggleToOff)
        {
            int sleepTimerTypeValue = 0;
            remainSleepTime = 0;

            if (!toggleToOff)
            {
                sleepTimerType = CurrentSleepTimerType();
                sleepTimerTypeValue = (Convert.ToInt32(sleepTimerType) + 1) % Convert.ToInt32(SleepTimerType.TimerMax);
            }

            if (sleepTimeData.ContainsKey((SleepTimerType)sleepTimerTypeValue))
            {
                remainSleepTime = sleepTimeData[(SleepTimerType)sleepTimerTypeValue];
                FSLogger.Debug("remainSleepTime: " + remainSleepTime.ToString());
            }

            sleepTime = remainSleepTime;

            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.SleepTimerSaveTime, sleepTimerTypeValue);
            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.KEY_AUTOPOWEROFFSTATUS, remainSleepTime.ToString());

            FSLogger.Debug(string.Format("toggleToOff: {0} /Set sleep timer: {1}", toggleToOff, sleepTimerTypeValue));
            return (SleepTimerType)sleepTimerTypeValue;
        }

        /// <summary>
        /// With the flag set it subscribes to the stored index, otherwise to the remaining-minutes
        /// string; UnregisterUpdateHandler takes the same flag the same way.
        /// </summary>
        private void RegisterUpdateHandler(bool unfocusRegister = false)
        {
            if (unfocusRegister)
            {
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.SleepTimerSaveTime, this);
            }
            else
            {
                FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.KEY_AUTOPOWEROFFSTATUS, this);
            }
        }

        private void UnregisterUpdateHandler(bool unfocusRegister = false)
        {
            if (unfocusRegister)
            {
                FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.SleepTimerSaveTime, this);
            }
            else
            {
                FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.KEY_AUTOPOWEROFFSTATUS, this);
            }
        }

        /// <summary>
        /// Only the stored-index key is handled; any other key throws.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.IntKey.SleepTimerSaveTime:
                    OnSleepSaveTimeChanged(key, changedValue);
                    break;
                default:
                    throw new Exception(string.Format("Unknown key:{0}", key));
            }
        }

        /// <summary>
        /// Only the remaining-minutes key is handled; any other key throws.
        /// </summary>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.StrKey.KEY_AUTOPOWEROFFSTATUS:
                    OnSleepRemainTimeChanged(key, changedValue);
                    break;
                default:
                    throw new Exception(string.Format("Unknown key:{0}", key));
            }
        }

        /// <summary>
        /// Re-reads the preset, points CurrentElement at it, rebuilds its label from the stored
        /// remaining time, and refreshes the whole component with UpdateAll instead of just the
        /// item.
        /// </summary>
        private void OnSleepSaveTimeChanged(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug("OnSleepSaveTimeChanged key : " + key.ToString() + " /changedValue: " + changedValue.ToString());
            sleepTimerType = CurrentSleepTimerType();
            CurrentElement = Elements[Convert.ToInt32(sleepTimerType)];
            InitializeSleepRemainTime(sleepTimerType);
            UpdateAll();
        }

        /// <summary>
        /// A value of 0 resets the display to the off element. A value equal to sleepTime shows the
        /// preset label, and anything else shows the remaining minutes, e.g. sleepTime 120 with
        /// "87" shows 87. The string must parse as an integer.
        /// </summary>
        private void OnSleepRemainTimeChanged(FSConfigAdapter.StrKey key, string changedValue)
        {
            remainSleepTime = int.Parse(changedValue);

            FSLogger.Debug("remainSleepTime: " + remainSleepTime.ToString() + " /sleepTime: " + sleepTime.ToString());

            if (remainSleepTime == 0)
            {
                InitializeSleepRemainTime(SleepTimerType.TimerOff);
                UpdateItem();
                return;
            }

            if (remainSleepTime == sleepTime)
            {
                (CurrentElement as SleepTimerElement).SetDefaultData();
            }
            else
            {
                FSLogger.Debug(string.Format("SetCustomData: {0}", remainSleepTime));
                (CurrentElement as SleepTimerElement).SetCustomData(remainSleepTime);
            }

            UpdateItem();
        }
    }
}
