/*
 * Provides the caption setting's menu label and its JSON preview descriptor. Data sets the title,
 * the dim flag and the animation range, chooses the On or Off subtitle and icon, and serializes
 * the ResourcePreview with Json.NET. Text maps the single TextType member to a localized string.
 */
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourceCaption
    {
        public enum TextType
        {
            CaptionOption = 0
        }

        public enum UIType
        {
            Off = 0,
            On
        }

        public static string Text(ResourceCaption.TextType type)
        {
            switch (type)
            {
                case ResourceCaption.TextType.CaptionOption: return ResourceSettingHelper.Text("UID_ACCESSIBILITY_SHORTCUTS");
                default:
                    FSLogger.Debug("Wrong type !!! : " + type);
                    return "";
            }
        }

        /// <summary>
        /// flagDim is copied into extension.dim unchanged; the On or Off choice affects only the
        /// subtitle and icon.
        /// </summary>
        public static string Data(ResourceCaption.UIType type, bool flagDim)
        {
            ResourcePreview data = new ResourcePreview();
            data.title = ResourceSettingHelper.Text("SID_CAPTION");
            data.extension.dim = flagDim;
            data.extension.unfocused_icon_index = 0;
            data.extension.focused_icon_animation_count = 60;
            data.extension.focused_icon_animation_start_index = 1;
            // Frames 1 through 60 inclusive match the count of 60.
            data.extension.focused_icon_animation_end_index = 60;
            data.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            data.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            switch (type)
            {
                // Off uses the 49 file and On uses the 48 file, and both icon fields get the same
                // path.
                case ResourceCaption.UIType.Off:
                    data.subtitle = ResourceSettingHelper.Text("SID_OFF_KR_VOICE");
                    data.focused_icon += "Resource/Eden QuickSetting/49_caption_Off.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/49_caption_Off.json";
                    break;

                case ResourceCaption.UIType.On:
                    data.subtitle = ResourceSettingHelper.Text("SID_ON_KR_VOICE");
                    data.focused_icon += "Resource/Eden QuickSetting/48_caption_On.json";
                    data.unfocused_icon += "Resource/Eden QuickSetting/48_caption_On.json";
                    break;

                default:
                    // Any value other than 0 or 1, from a cast, is logged and gives an empty
                    // string instead of JSON.
                    FSLogger.Debug("Wrong type !!! : " + type);
                    return "";
            }

            return JsonConvert.SerializeObject(data);
        }
    }
}
