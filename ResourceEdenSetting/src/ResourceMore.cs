/*
 * Builds the JSON preview for the More entry: a ResourcePreview with the more subtitle and a
 * 60-frame animated icon, serialized with Json.NET. No title or dim flag is set, so dim keeps its
 * default of false.
 */
using Newtonsoft.Json;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourceMore
    {
        #region public static method
        public static string Data()
        {
            ResourcePreview result = new ResourcePreview();

            result.subtitle = ResourceSettingHelper.Text("COM_TV_SID_MORE_KR_VIEW");
            result.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            result.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;
            result.extension.unfocused_icon_index = 0;

            result.extension.focused_icon_animation_count = 60;
            result.extension.focused_icon_animation_start_index = 1;
            result.extension.focused_icon_animation_end_index = 60;

            //default : focused icon
            result.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            result.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            // The icon file is 92_Settings.json, appended to the base path and used for both the
            // focused and unfocused states.
            result.focused_icon += "Resource/Eden QuickSetting/92_Settings.json";
            result.unfocused_icon += "Resource/Eden QuickSetting/92_Settings.json";

            return JsonConvert.SerializeObject(result);
        }
        #endregion
    }
}
