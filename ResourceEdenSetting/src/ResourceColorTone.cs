/*
 * Builds the JSON preview descriptor for the color tone picture setting; unlike the neighbouring
 * classes, it has no TextType or Text method. Data sets the title, the dim flag and a 60-frame
 * animation range, and resets both icon fields to the resource root. It then appends the icon for
 * the chosen tone, sets that tone's subtitle and serializes the ResourcePreview with Json.NET.
 */
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourceColorTone
    {
        public enum UIType
        {
            /// <summary>
            /// Values 0 through 4 in order, and the switch below has a case for each.
            /// </summary>
            Off = 0,
            Cool,
            Standard,
            Warm1,
            Warm2
        }

        public static string Data(ResourceColorTone.UIType type, bool flagDim)
        {
            ResourcePreview data = new ResourcePreview();
            data.title = ResourceSettingHelper.Text("SID_COLOR_TONE_KR_KR");
            data.extension.dim = flagDim;
            data.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            data.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            data.extension.unfocused_icon_index = 0;
            data.extension.focused_icon_animation_count = 60;
            data.extension.focused_icon_animation_start_index = 1;
            // Frames 1 through 60 inclusive give the 60 frames set as the count.
            data.extension.focused_icon_animation_end_index = 60;
            // Both paths are set to the resource root again here, so the appended file name always
            // follows the root.
            data.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            data.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            switch (type)
            {
                case ResourceColorTone.UIType.Off:
                    data.focused_icon += "Resource/Eden QuickSetting/94_color tone_off.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/94_color tone_off.json";
                    data.subtitle = ResourceSettingHelper.Text("COM_SID_SECURITY_OFF");
                    break;

                case ResourceColorTone.UIType.Cool:
                    data.focused_icon += "Resource/Eden QuickSetting/62_color tone_cool.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/62_color tone_cool.json";
                    data.subtitle = ResourceSettingHelper.Text("SID_COOL");
                    break;

                case ResourceColorTone.UIType.Standard:
                    data.focused_icon += "Resource/Eden QuickSetting/63_color tone_standard.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/63_color tone_standard.json";
                    data.subtitle = ResourceSettingHelper.Text("SID_STANDARD_MALEID");
                    break;

                case ResourceColorTone.UIType.Warm1:
                    data.focused_icon += "Resource/Eden QuickSetting/64_color tone_warm.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/64_color tone_warm.json";
                    data.subtitle = ResourceSettingHelper.Text("SID_WARM1");
                    break;

                // Warm2 reuses the Warm1 icon file, so only the subtitle tells the two apart.
                case ResourceColorTone.UIType.Warm2:
                    data.focused_icon += "Resource/Eden QuickSetting/64_color tone_warm.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/64_color tone_warm.json";
                    data.subtitle = ResourceSettingHelper.Text("SID_WARM2");
                    break;

                default:
                    // Only casts outside 0 to 4 land here; they are logged and give an empty
                    // string instead of JSON.
                    FSLogger.Debug(string.Format("Wrong type !!! : {0}", type));
                    return "";
            }

            return JsonConvert.SerializeObject(data);
        }
    }
}
