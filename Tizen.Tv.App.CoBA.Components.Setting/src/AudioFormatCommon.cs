/*
 * Reports whether the audio format menu is enabled and, when it is not, shows the shared disable
 * message.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class AudioFormatCommon
    {
        public static bool FlagAudioFormatEnable()
        {
            // Gives true only when the checker call succeeds and also reports the menu enabled; a
            // failed check counts as disabled.
            if(Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.AUDIO_FORMAT, out bool isEnabled))
            {
                if (isEnabled)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool ShowDisableInfomation()
        {
            if (FlagAudioFormatEnable() == true)
            {
                return false;
            }
            else
            {
                CompSettingCommon.ShowDisableMessage();
                // True means the message was shown and the caller should stop.
                return true;
            }
        }
    }
}
