/*
 * Decides whether a network menu action should be stopped. ShowDisableInfomation shows the disable
 * message and returns true only when the checker's FlagMenuEnable call returns true and reports no
 * error; otherwise it returns false and callers proceed.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class NetworkCommon
    {
        public static bool ShowDisableInfomation()
        {
            bool flagError = false;
            if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(
                    CompSettingEnableChecker.NETWORK_MENU_ID, out flagError) == false)
            {
                FSLogger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            if (flagError)
            {
                return false;
            }

            CompSettingCommon.ShowDisableMessage();
            return true;
        }
    }
}
