/*
 * Builds the JSON preview descriptor for the store demo quick-setting item. It sets a subtitle
 * looked up by key, fixed animation frame settings, and the same JSON file under the application
 * resource root for both icons. It takes no input and sets no title.
 */
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    using Newtonsoft.Json;
    using Tizen.TV.Application.Utility;
    using Tizen.TV.Service.CoBA.Common;

    /// <summary>
    /// Store demo application resource.
    /// </summary>
    public sealed class ResourceStoreDemo
    {
        /// <summary>
        /// Get data from different input type.
        /// </summary>
        /// <returns>result data.</returns>
        public static string Data()
        {
            ResourcePreview resource = new ResourcePreview();
            resource.subtitle = ResourceSettingHelper.Text("TV_SID_OOBE_RETAIL_MODE");
            resource.extension.unfocused_icon_index = 0;
            // Frames 1 through 60 give a count of 60, that is, end minus start plus one.
            resource.extension.focused_icon_animation_count = 60;
            resource.extension.focused_icon_animation_start_index = 1;
            resource.extension.focused_icon_animation_end_index = 60;

            resource.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            resource.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;
            resource.focused_icon += "Resource/Eden QuickSetting/61_store demo.json";
            resource.unfocused_icon += "Resource/Eden QuickSetting/61_store demo.json";

            return JsonConvert.SerializeObject(resource);
        }
    }
}
