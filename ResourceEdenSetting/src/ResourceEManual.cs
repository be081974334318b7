/*
 * Builds the JSON preview for the e-manual entry: a ResourcePreview with the e-manual subtitle and
 * a 60-frame animated icon from 93_E-manual.json, serialized with Json.NET. It takes no input,
 * sets no title and leaves dim at its default of false.
 */
using Newtonsoft.Json;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourceEManual
    {
        #region public static method
        public static string Data()
        {
            ResourcePreview result = new ResourcePreview();

            result.subtitle = ResourceSettingHelper.Text("COM_TV_SID_E_MANUAL");
            result.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            result.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;
            result.extension.unfocused_icon_index = 0;

            result.extension.focused_icon_animation_count = 60;
            result.extension.focused_icon_animation_start_index = 1;
            result.extension.focused_icon_animation_end_index = 60;

            //default : focused icon
            result.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            result.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            // Both icons point to the same file, which is appended to the base path assigned just
            // above.
            result.focused_icon += "Resource/Eden QuickSetting/93_E-manual.json";
            result.unfocused_icon += "Resource/Eden QuickSetting/93_E-manual.json";

            return JsonConvert.SerializeObject(result);
        }
        #endregion
    }
}
