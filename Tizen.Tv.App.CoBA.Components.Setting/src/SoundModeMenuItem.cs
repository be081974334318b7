/*
 * Menu item that opens equalizer setup, or shows a message explaining why it cannot. UpdateEnable
 * can only clear Enable, never set it. It clears Enable from the enable checker for the external
 * or TV equalizer, chosen by the external speaker handshaking config, and in the TV case also when
 * the current sound mode is not standard. OnSelected runs the shared SoundModeCommon check first.
 * It then launches an app for the external path, or launches the equalizer setting app on the TV
 * path when the mode is standard, and otherwise shows a message.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.System.Avoc;
using LibavocEnum = Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class SoundModeMenuItem : CompSettingMenuBase
    {
        /// <summary>
        /// Captured once at construction and never refreshed here.
        /// </summary>
        private bool aiStatus;
        private Element parent;

        public SoundModeMenuItem(Element parent, bool aiStatus)
        {
            FSLogger.Debug(string.Format("aiStatus: {0}", aiStatus));

            ID = "SoundModeSetting";
            this.parent = parent;
            this.aiStatus = aiStatus;
            Enable = true;
        }

        /// <summary>
        /// Enable is never set true here, so once it is false it stays false until other code
        /// resets it. The method returns true only if this call changed Enable. Example: Enable is
        /// true, handshaking is 0, the TV equalizer is enabled and the mode is not standard, so
        /// Enable becomes false and the method returns true.
        /// </summary>
        public bool UpdateEnable()
        {
            bool previousEnable = Enable;

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.ExtSpkHandShaking, out int extSpeakerHandshaking);
            FSLogger.Debug(string.Format("extSpeakerHandshaking: {0}", extSpeakerHandshaking));

            // A nonzero handshaking value selects the external equalizer menu ID, and zero selects
            // the TV one. If the checker lookup fails, Enable is left as it is.
            if (extSpeakerHandshaking != 0)
            {
                if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.EXTENAL_EQUALIZER, out bool enabled))
                {
                    if (enabled == false)
                    {
                        Enable = false;
                    }
                }
            }
            else
            {
                if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.TV_EQUALIZER, out bool enabled))
                {
                    if (enabled == false)
                    {
                        Enable = false;
                    }
                }
            }

            UpdateEnableBySoundMode();

            FSLogger.Debug(string.Format("previousEnable: {0}, currentEnable: {1}", previousEnable, Enable));
            if (Enable == previousEnable)
            {
                return false;
            }

            return true;
        }

        private void UpdateEnableBySoundMode()
        {
            // An item that is already disabled has nothing more to clear, so the daemon query is
            // skipped.
            if (Enable == false)
            {
                return;
            }

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.ExtSpkHandShaking, out int extSpeakerHandshaking);
            if (extSpeakerHandshaking == 0)
            {
                LibavocEnum.AvocErrore ret;
                LibavocEnum.AvocAudioSoundModee avocSoundMode;

                using (new CheckDeadlock("AvocGetSoundMode"))
                {
                    ret = (LibavocEnum.AvocErrore)Avocd.AvocGetSoundMode(out avocSoundMode, LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT);
                }

                // A failed query leaves Enable unchanged; only a mode that was read successfully
                // and is not standard disables the item.
                if (ret == LibavocEnum.AvocErrore.AVOC_ERROR_NONE
                    && avocSoundMode != LibavocEnum.AvocAudioSoundModee.AVOC_AUDIO_SOUND_MODE_STANDARD)
                {
                    Enable = false;
                    return;
                }
            }
        }

        public override void Update()
        {
            Title = ResourceSoundMode.Text(ResourceSoundMode.TextType.SetupSoundMode);
        }

        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_EQUALIZER_SETUP";
        }

        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, this.parent);
            // Called with the default argument, so the game picture mode check is skipped. If a
            // popup was shown, selection ends here.
            if (SoundModeCommon.ShowDisableInfomation())
            {
                return;
            }

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.ExtSpkHandShaking, out int extSpeakerHandshaking);
            // On the handshaking path, a disabled item shows the function-unavailable message.
            // Otherwise it launches org.tizen.ug-load with a relocate argument naming this
            // package.
            if (extSpeakerHandshaking != 0)
            {
                if (!Enable)
                {
                    SoundModeCommon.ShowErrorInfomation(SoundModeCommon.MessageType.FunctionUnavailable);
                    return;
                }

                Dictionary<string, string> launchArgs = new Dictionary<string, string>();
                launchArgs.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
                AppLauncher.LaunchApp("org.tizen.ug-load", launchArgs);
                return;
            }

            // When AI was on at construction and the item is disabled, the message is shown
            // without querying the sound mode.
            if (aiStatus && !Enable)
            {
                SoundModeCommon.ShowErrorInfomation(SoundModeCommon.MessageType.FunctionUnavailable);
                return;
            }

            LibavocEnum.AvocErrore ret;
            LibavocEnum.AvocAudioSoundModee avocSoundMode;
            using (new CheckDeadlock("AvocGetSoundMode"))
            {
                ret = (LibavocEnum.AvocErrore)Avocd.AvocGetSoundMode(out avocSoundMode, LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT);
            }

            // Only a standard mode that was read successfully can reach the equalizer launch, and
            // only if the item is enabled. A failed query or any other mode falls through to the
            // SoundModeUnavailable popup, which shows the equalizer-unavailable text.
            if (ret == LibavocEnum.AvocErrore.AVOC_ERROR_NONE
                && avocSoundMode == LibavocEnum.AvocAudioSoundModee.AVOC_AUDIO_SOUND_MODE_STANDARD)
            {
                if (!Enable)
                {
                    SoundModeCommon.ShowErrorInfomation(SoundModeCommon.MessageType.FunctionUnavailable);
                    return;
                }

                CompSettingCommon.LaunchSettingApp("equalizer", CompSettingCommon.RelocateType.Below);
                return;
            }

            SoundModeCommon.ShowErrorInfomation(SoundModeCommon.MessageType.SoundModeUnavailable);
            return;
        }
    }
}
