/*
 * Checks whether the color space menu is disabled and, if so, shows the disable message.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// ColorSpace common component
    /// </summary>
    public sealed class ColorSpaceCommon
    {
        #region Public method
        public static bool ShowDisableInfomation()
        {
            bool flagEnable;

            // A failed lookup returns false without a message, the same result as an enabled menu;
            // true means only that the message was shown.
            if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.COLOR_SPACE, out flagEnable) == false)
            {
                FSLogger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            if (flagEnable == true)
            {
                return false;
            }

            CompSettingCommon.ShowDisableMessage();

            return true;
        }
        #endregion
    }
}
