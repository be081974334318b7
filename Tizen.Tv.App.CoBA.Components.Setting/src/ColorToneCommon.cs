using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Provides the feature for itemToggle to Setting component's each element.
    /// </summary>
    public sealed class ColorToneCommon
    {
        /// <summary>
        /// Show the popup about the reason when the item is not enabled. 
        /// </summary>
        /// <returns>Result value</returns>
        public static bool ShowDisableInfomation()
        {
            // The checker key here is COLOR_TONE, not COLOR_SPACE.
            if (!CompSettingEnableChecker.GetInstance().FlagMenuEnable(CompSettingEnableChecker.COLOR_TONE, out bool enable))
            {
                // When the flag cannot be read, false is returned, so callers go on as if the item
                // were enabled.
                FSLogger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            if (enable)
            {
                return false;
            }

            // A true return tells the caller the popup was shown and the action should stop.
            CompSettingCommon.ShowDisableMessage();
            return true;
        }
    }
}
