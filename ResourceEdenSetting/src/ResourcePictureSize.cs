/*
 * Provides one localized label and the JSON preview tile for the picture size entry of the
 * settings screen. Data starts a ResourcePreview with a fixed title, the dim flag and animation
 * values, and appends the icon file for one of three aspect choices to the base path. It then
 * serializes the result with Newtonsoft.Json, and an undeclared value logs and returns an empty
 * string.
 */
using System;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /** EDEN UI: Settings > Picture Size **/
    public sealed class ResourcePictureSize
    {
        public enum TextType
        {
            GotoPictureSetup,
        }
        /// <summary>
        /// Only GotoPictureSetup has a key; any other cast value is logged and gives an empty
        /// string.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.GotoPictureSetup:
                    return ResourceSettingHelper.Text("TV_SID_GO_TO_PICTURE_SETUP");
            }
            FSLogger.Debug(String.Format("Wrong type !!! : {0}", type));
            return "";
        }

        public enum UIType
        {
            Ratio4to3,
            Ratio16to9,
            Custom
        }
        /// <summary>
        /// flagDim passes straight to extension.dim, and no choice here overrides it, unlike the
        /// game modes of the picture mode tile.
        /// </summary>
        public static string Data(UIType type, bool flagDim)
        {
            var res = new ResourcePreview();
            res.title = ResourceSettingHelper.Text("COM_SID_PICTURE_SIZE");
            res.extension.dim = flagDim;
            res.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            res.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;
            res.extension.unfocused_icon_index = 0;
            res.extension.focused_icon_animation_count = 60;
            res.extension.focused_icon_animation_start_index = 1;
            res.extension.focused_icon_animation_end_index = 60;
            res.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            res.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            // Each ratio appends one file to both icons; for example, Ratio16to9 gives the
            // TV_SID_16_9_STANDARD subtitle and the 71 file. Any cast value past Custom falls to
            // default.
            switch (type)
            {
                case UIType.Ratio4to3:
                    res.subtitle = ResourceSettingHelper.Text("SID_4_COLON_3");
                    res.focused_icon += "Resource/Eden QuickSetting/70_picture size_4;3.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/70_picture size_4;3.json";
                    break;
                case UIType.Ratio16to9:
                    res.subtitle = ResourceSettingHelper.Text("TV_SID_16_9_STANDARD");
                    res.focused_icon += "Resource/Eden QuickSetting/71_picture size_16;9.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/71_picture size_16;9.json";
                    break;
                case UIType.Custom:
                    res.subtitle = ResourceSettingHelper.Text("SID_CUSTOM");
                    res.focused_icon += "Resource/Eden QuickSetting/74_picture size_custome.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/74_picture size_custome.json";
                    break;
                default:
                    FSLogger.Debug(String.Format("Wrong type !!! : {0}", type));
                    return "";
            }
            return JsonConvert.SerializeObject(res);
        }
    }
}
