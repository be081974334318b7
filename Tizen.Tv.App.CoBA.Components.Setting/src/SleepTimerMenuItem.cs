/*
 * Provides the menu entry under a sleep-timer element. Update reads the off-timer enable flag and
 * sets the title text. Selection reports the choice together with the parent element, then either
 * opens the settings app on its off-timer page or shows the disabled message.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class SleepTimerMenuItem : CompSettingMenuBase
    {
        /// <summary>
        /// Used here only to pass the owning element to the select report.
        /// </summary>
        private Element parent;

        public SleepTimerMenuItem(Element parent)
        {
            this.parent = parent;
            ID = "TimerSetting";
        }

        public override void Update()
        {
            bool isEnable;
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.OFF_TIMER, out isEnable);
            Enable = isEnable;
            FSLogger.Debug(string.Format("Enable: {0}", Enable));

            Title = ResourceSleepTimer.Text(ResourceSleepTimer.TextType.SetupSleepTimer);
        }

        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_EDEN_SETUP_OFF_TIMER";
        }

        public override void OnSelected()
        {
            base.OnSelected();

            KPIManager.SendMenuSelect(this, parent);

            // Enable holds the flag from the last Update call, so the check reflects the state at
            // that refresh.
            if (Enable)
            {
                CompSettingCommon.LaunchSettingApp("offtimer", CompSettingCommon.RelocateType.Below);
            }
            else
            {
                CompSettingCommon.ShowDisableMessage();
            }
        }
    }
}
