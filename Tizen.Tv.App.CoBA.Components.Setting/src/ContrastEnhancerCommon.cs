/*
 * Decides whether a contrast enhancer selection must be blocked. It returns true, after showing
 * the disabled message, only when the checker reports the menu disabled; a failed lookup is logged
 * and returns false, so the selection goes ahead.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ContrastEnhancerCommon
    {
        public static bool ShowDisableInfomation()
        {
            bool enabled;
            if (false == Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.CONTRAST_ENHANCER, out enabled))
            {
                FSLogger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            if (enabled)
                return false;

            CompSettingCommon.ShowDisableMessage();

            return true;
        }
    }
}
