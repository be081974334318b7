using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

/// @brief The namespace for Setting
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// @brief Resource helper for Setting Launcher
    public sealed class ResourceSettingLauncher
    {
        /// @brief Get Voice name
        /// @return The text id
        public static string VoiceName()
        {
            return "COM_TV_SID_SETTINGS";
        }

        /// @brief Get data of resource
        /// @param[in] highContrast high contrast status
        /// @return The text
        public static string Data(int highContrast)
        {
            // The unfocused icon depends on high contrast or the Wall, while the focused icon is
            // always the same image.
            ResourceCommon resourceCommon = new ResourceCommon();
            resourceCommon.type = "System";

            // Throws if the text id has no translation, so this method can throw as well as return
            // JSON.
            resourceCommon.title = ResourceSettingHelper.Text("COM_TV_SID_SETTINGS");

            resourceCommon.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            resourceCommon.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            resourceCommon.focused_icon += "Resource/apps/settings/focused.png";

            // Any nonzero highContrast counts as on.
            if (highContrast != 0 || FSSystemProperty.IsTheWall)
            {
                resourceCommon.unfocused_icon += "Resource/apps/settings/white.png";
            }
            else
            {
                resourceCommon.unfocused_icon += "Resource/apps/settings/normal.png";
            }
            return JsonConvert.SerializeObject(resourceCommon);
        }
    }
}
