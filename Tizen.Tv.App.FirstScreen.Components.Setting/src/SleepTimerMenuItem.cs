/*
 * Menu entry for the sleep timer: its title comes from ResourceSleepTimer, and selecting it
 * launches the setting app with the offtimer argument.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class SleepTimerMenuItem : CompSettingMenuBase
    {
        public override void Update()
        {
            Title = ResourceSleepTimer.Text(ResourceSleepTimer.ETextType.SetupSleepTimer);
        }

        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_EDEN_SETUP_OFF_TIMER";
        }

        public override void OnSelected()
        {
            // The base handling runs first, then the setting app is launched with relocate type
            // Below.
            base.OnSelected();
            CompSettingCommon.LaunchSettingApp("offtimer", CompSettingCommon.ERelocateType.Below);
        }
    }
}
