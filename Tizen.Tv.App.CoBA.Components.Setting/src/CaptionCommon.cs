/*
 * Shows the shared disabled message and returns true only when the enable checker answers and
 * reports the caption service off.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CaptionCommon
    {
        public static bool ShowDisableInfomation()
        {
            // A failed lookup returns false without any message.
            if (!Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.CAPTION_MENU_ID, out bool isServiceEnable))
            {
                FSLogger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            if (isServiceEnable == true)
                return false;

            CompSettingCommon.ShowDisableMessage();
            return true;
        }
    }
}
