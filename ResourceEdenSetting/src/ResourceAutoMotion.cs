/*
 * Supplies the settings-menu label and the JSON preview descriptor for the Auto Motion Plus
 * picture setting. Text has a single mapped value. Data sets a fixed title, the dim flag and a
 * 60-frame animation range, then picks an icon and subtitle for Off, Auto or Custom and serializes
 * the ResourcePreview with Json.NET. Neither method keeps state.
 */
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourceAutoMotion
    {
        public enum TextType
        {
            AutoMotionSetting = 0
        }

        public enum UIType
        {
            Off = 0,
            Auto,
            Custom
        }

        public static string Text(ResourceAutoMotion.TextType type)
        {
            switch (type)
            {
                case ResourceAutoMotion.TextType.AutoMotionSetting: return ResourceSettingHelper.Text("TV_SID_PICTURE_AUTO_MOTION_PLUS_SETTINGS");
                default:
                    FSLogger.Debug(string.Format("Wrong type !!! : {0}", type));
                    // TextType has one member, so any value reaching here comes from a cast, for
                    // example (TextType)1.
                    return "";
            }
        }

        public static string Data(ResourceAutoMotion.UIType type, bool flagDim)
        {
            ResourcePreview data = new ResourcePreview();
            // The tile title uses a different resource key from the label that Text returns.
            data.title = ResourceSettingHelper.Text("SID_AUTO_MOTION_PLUS_KR_17");
            data.extension.dim = flagDim;
            data.extension.unfocused_icon_index = 0;
            data.extension.focused_icon_animation_count = 60;
            data.extension.focused_icon_animation_start_index = 1;
            data.extension.focused_icon_animation_end_index = 60;
            // Both icon fields start at the resource root, and each case appends one file name,
            // the same file for focused and unfocused.
            data.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            data.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            switch (type)
            {
                case ResourceAutoMotion.UIType.Off:
                    data.focused_icon += "Resource/Eden QuickSetting/68_auto motion plus_off.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/68_auto motion plus_off.json";
                    data.subtitle = ResourceSettingHelper.Text("COM_SID_SECURITY_OFF");
                    break;

                case ResourceAutoMotion.UIType.Auto:
                    data.focused_icon += "Resource/Eden QuickSetting/67_auto motion plus_on(auto).json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/67_auto motion plus_on(auto).json";
                    data.subtitle = ResourceSettingHelper.Text("SID_AUTO");
                    break;

                case ResourceAutoMotion.UIType.Custom:
                    data.focused_icon += "Resource/Eden QuickSetting/69_auto motion plus_custom.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/69_auto motion plus_custom.json";
                    data.subtitle = ResourceSettingHelper.Text("SID_CUSTOM");
                    break;

                // Only casts outside 0 to 2 reach here; they log and return an empty string
                // instead of JSON.
                default:
                    FSLogger.Debug(string.Format("Wrong type !!! : {0}", type));
                    return "";
            }

            return JsonConvert.SerializeObject(data);
        }
    }
}
