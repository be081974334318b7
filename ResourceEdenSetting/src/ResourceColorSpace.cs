/*
 * Builds the JSON preview descriptor and menu label for the color space picture setting. Data sets
 * the title and dim flag, resets both icon fields to the resource root and fills a 60-frame
 * animation range. It then appends an Auto, Native or Custom icon with its subtitle and serializes
 * the ResourcePreview with Json.NET. Text maps its one TextType member to a localized string.
 */
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourceColorSpace
    {
        public enum TextType
        {
            /// <summary>
            /// No explicit value, so the only member is 0.
            /// </summary>
            ColorSpaceSetting
        }

        public enum UIType
        {
            /// <summary>
            /// Implicit values 0, 1 and 2; casts of any other number fall into the default
            /// branches.
            /// </summary>
            Auto,
            Native,
            Custom
        }

        public static string Text(ResourceColorSpace.TextType type)
        {
            switch (type)
            {
                case ResourceColorSpace.TextType.ColorSpaceSetting: return ResourceSettingHelper.Text("TV_SID_PICTURE_COLOR_SPACE_SETTINGS");
                default:
                    FSLogger.Debug(string.Format("Wrong type !!! : {0}", type));
                    return "";
            }
        }

        public static string Data(ResourceColorSpace.UIType type, bool flagDim)
        {
            ResourcePreview data = new ResourcePreview();
            data.title = ResourceSettingHelper.Text("SID_COLOR_SPACE");
            data.extension.dim = flagDim;
            data.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            data.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            data.extension.unfocused_icon_index = 0;
            data.extension.focused_icon_animation_count = 60;
            data.extension.focused_icon_animation_start_index = 1;
            data.extension.focused_icon_animation_end_index = 60;
            // This reset sets both fields to the resource root right before the switch, so the
            // appends below always start from the root.
            data.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            data.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            switch (type)
            {
                case ResourceColorSpace.UIType.Auto:
                    data.focused_icon += "Resource/Eden QuickSetting/76_color space_auto.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/76_color space_auto.json";
                    data.subtitle = ResourceSettingHelper.Text("SID_AUTO_MALEID");
                    break;

                case ResourceColorSpace.UIType.Native:
                    data.focused_icon += "Resource/Eden QuickSetting/78_color space_native.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/78_color space_native.json";
                    data.subtitle = ResourceSettingHelper.Text("SID_NATIVE");
                    break;

                case ResourceColorSpace.UIType.Custom:
                    data.focused_icon += "Resource/Eden QuickSetting/77_color space_custome.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/77_color space_custome.json";
                    data.subtitle = ResourceSettingHelper.Text("SID_CUSTOM");
                    break;

                default:
                    FSLogger.Debug(string.Format("Wrong type !!! : {0}", type));
                    // Out-of-range values are logged and return an empty string, which is not
                    // JSON.
                    return "";
            }

            return JsonConvert.SerializeObject(data);
        }
    }
}
