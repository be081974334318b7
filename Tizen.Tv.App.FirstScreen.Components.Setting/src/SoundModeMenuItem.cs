/*
 * Sound Mode menu item. Its enabled state comes from the two menu enable flags and is then
 * narrowed by the sound mode config value and the current Avoc sound mode. Selecting it first lets
 * SoundModeCommon show a blocking message. Otherwise, a nonzero config value launches an external
 * app. A zero value relocates to the equalizer when the Avoc mode is user, and otherwise shows an
 * error.
 */
using Tizen.TV.Multimedia;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.TV.System.Avoc;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
   public sealed class SoundModeMenuItem : CompSettingMenuBase
   {
        public SoundModeMenuItem(bool enable)
            : base()
        {
            Enable = enable;
        }

        public void UpdateEnable()
        {
            // Starts as true, so a failed flag read leaves the item enabled. Only when both flags
            // are read and both are off is it disabled.
            Enable = true;
            if (CompSettingEnableChecker.GetInstance().FlagMenuEnable(CompSettingEnableChecker.SOUND_MODE_MENU_ID, out bool flagSoundMode)
                && CompSettingEnableChecker.GetInstance().FlagMenuEnable(CompSettingEnableChecker.EXTERNAL_SOUND_MODE_MENU_ID, out bool flagExternalSoundMode))
            {
                // Sound Mode Menu should be disabled when both SoundMode and ExternalSoundMode are disabled.
                if ((!flagSoundMode) && (!flagExternalSoundMode))
                {
                    Enable = false;
                }
            }

            UpdateEnableBySoundMode();
        }

        private void UpdateEnableBySoundMode()
        {
            // Check Enable flag first.
            if (!Enable)
            {
                // Once the item is disabled, the sound mode query is skipped. This method can only
                // turn Enable off, never on.
                return;
            }

            // Update Enable flag based on SoundMode.
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SoundMode, out int soundMode);
            // Only a config value of 0 leads to the Avoc query. Any other value leaves Enable
            // unchanged.
            if (soundMode == 0)
            {
                using (CheckDeadlock check = new CheckDeadlock("AvocGetSoundMode"))
                {
                    if ((Avocd.AvocGetSoundMode(out LibavocEnum.AvocAudioSoundModee avocSoundMode, LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT) == 0)
                        && (avocSoundMode != LibavocEnum.AvocAudioSoundModee.AVOC_AUDIO_SOUND_MODE_USER))
                    {
                        // The item is disabled only when the query succeeds and the mode is not
                        // user. A failed query leaves the item enabled.
                        Enable = false;
                    }
                }
            }
        }

        public override void Update()
        {
            // Because this call only narrows Enable, an item disabled here stays disabled until
            // UpdateEnable resets it to true.
            UpdateEnableBySoundMode();

            Title = ResourceSoundMode.Text(ResourceSoundMode.ETextType.SoundMode);
        }

        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_EQUALIZER_SETUP";
        }

        public override void OnSelected()
        {
            base.OnSelected();

            // Called without an argument, so the picture-mode check is skipped. A true result
            // means a message was already shown.
            if (SoundModeCommon.ShowDisableInfomation())
            {
                return;
            }

            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SoundMode, out int soundMode);
            if (soundMode != 0)
            {
                // The relocate key carries this package's name for the launched app.
                var data = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "__K_RELOCATE_BELOW", DB.PACKAGE_NAME }
                };

                AppLauncher.LaunchApp("org.tizen.ug-load", data, false);
                return;
            }

            // The current Avoc sound mode is re-read at selection time instead of relying on the
            // cached Enable value.
            using (CheckDeadlock check = new CheckDeadlock("AvocGetSoundMode"))
            {
                var returnCode = Avocd.AvocGetSoundMode(out LibavocEnum.AvocAudioSoundModee avocSoundMode, LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT);
                if ((returnCode == 0)
                    && (avocSoundMode == LibavocEnum.AvocAudioSoundModee.AVOC_AUDIO_SOUND_MODE_USER))
                {
                    // If the Sound Mode is set to "Customizable", Relocate Equalizer menu
                    CompSettingCommon.LaunchSettingApp("equalizer", CompSettingCommon.ERelocateType.Below);
                    return;
                }
            }

            // Reached when the Avoc query fails or the mode is not user.
            SoundModeCommon.ShowErrorInfomation(SoundModeCommon.EMessageType.SoundModeUnavailable);
        }
    }
}
