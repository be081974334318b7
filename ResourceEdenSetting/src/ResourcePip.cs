/*
 * Supplies localized labels and the JSON preview tile for the picture-in-picture entry of the
 * settings screen. Text maps each of four TextType members to a resource key. Data builds a
 * ResourcePreview with a fixed title and animation values, chooses the subtitle and icon from Off
 * or On, and serializes it with Newtonsoft.Json.
 */
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /** EDEN UI: Settings > Pip **/
    public sealed class ResourcePip
    {
        public enum TextType
        {
            PipSetup,
            Pip,
            PipIsNotAvaliable,
            Ok
        }
        /// <summary>
        /// Values without a case are logged and return an empty string instead of null.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.PipSetup:
                    return ResourceSettingHelper.Text("TV_SID_PIP_SETUP");
                case TextType.Pip:
                    return ResourceSettingHelper.Text("COM_SID_PIP");
                case TextType.PipIsNotAvaliable:
                    return ResourceSettingHelper.Text("TV_SID_PIP_IS_NOT_AVAILABLE");
                case TextType.Ok:
                    return ResourceSettingHelper.Text("COM_SID_OK");
            }
            FSLogger.Debug("Wrong type !!! : " + type.ToString());
            return "";
        }


        public enum UIType
        {
            Off,
            On,
        }
        /// <summary>
        /// Returns JSON for the tile, or an empty string for a cast value other than Off or On.
        /// flagDim is kept as given, and both icons get the same appended file, for example
        /// 50_pip_On for On.
        /// </summary>
        public static string Data(UIType type, bool flagDim)
        {
            var res = new ResourcePreview();
            // Frames 1 through 60 counted inclusively make 60, the value given as the animation
            // count below.
            res.title = ResourceSettingHelper.Text("COM_SID_PIP");
            res.extension.dim = flagDim;
            res.extension.unfocused_icon_index = 0;
            res.extension.focused_icon_animation_count = 60;
            res.extension.focused_icon_animation_start_index = 1;
            res.extension.focused_icon_animation_end_index = 60;
            res.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            res.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            switch (type)
            {
                case UIType.Off:
                    res.subtitle = ResourceSettingHelper.Text("TV_SID_EDEN_STATUS_OFF");
                    res.focused_icon += "Resource/Eden QuickSetting/51_pip_Off.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/51_pip_Off.json";
                    break;
                case UIType.On:
                    res.subtitle = ResourceSettingHelper.Text("COM_SID_SECURITY_ON_NEUTRALID");
                    res.focused_icon += "Resource/Eden QuickSetting/50_pip_On.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/50_pip_On.json";
                    break;
                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
            return JsonConvert.SerializeObject(res);
        }
    }
}
