/*
 * Decides whether the audio language setting is blocked. It asks the enable checker about the DVB
 * and ISDB audio-language menu IDs, and shows the shared disabled message unless both menus are
 * enabled and the caller's dim flag is off.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System.Avoc;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class AudioLangCommon
    {
        public static bool ShowDisableInfomation(bool flagDim)
        {
            bool flagMenuEnableDvb = false;
            bool ret = Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.AUDIO_LANGUAGE_DVB_MENU_ID, out flagMenuEnableDvb);
            // If the checker query fails, the method returns false without showing the message, so
            // the caller goes on as if the menu were usable.
            if (ret == false)
            {
                FSLogger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            bool flagMenuEnableAtsc = false;
            ret = Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.AUDIO_LANGUAGE_ISDB_MENU_ID, out flagMenuEnableAtsc);
            if (ret == false)
            {
                FSLogger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            // For example, both menus enabled with flagDim false returns false; one disabled menu
            // or flagDim true shows the message and returns true.
            if (flagMenuEnableDvb && flagMenuEnableAtsc && !flagDim)
            {
                return false;
            }

            CompSettingCommon.ShowDisableMessage();
            return true;
        }
    }
}
