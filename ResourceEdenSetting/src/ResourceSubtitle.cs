namespace Tizen.Tv.App.CoBA.Components.Setting
{
    using Newtonsoft.Json;
    using Tizen.TV.Application.Utility;
    using Tizen.TV.Service.CoBA.Common;

    /// <summary>
    /// Subtitle application old style resource.
    /// </summary>
    public sealed class ResourceSubtitle
    {
        /// <summary>
        /// Resource Text Type.
        /// </summary>
        public enum TextType
        {
            SubtitleSetup,
        }

        /// <summary>
        /// Resource UI type.
        /// </summary>
        public enum UIType
        {
            Off,
            MultiLanguage,
        }

        /// <summary>
        /// Eden resource input data of subtitle menu item
        /// </summary>
        public class InputData
        {
            /// <summary>
            /// Gets or sets the name of the current subtitle language.
            /// </summary>
            public string subtitleName { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether the current setting of subtitle HoH is turn on or off.
            /// </summary>
            public bool subtitleHohMode { get; set; }
        }

        /// <summary>
        /// Get text from different input type.
        /// </summary>
        /// <param name="type">text type.</param>
        /// <returns>result text.</returns>
        public static string Text(TextType type)
        {
            // An unknown text type is logged and returns an empty string.
            switch (type)
            {
                case TextType.SubtitleSetup:
                    return ResourceSettingHelper.Text("UID_ACCESSIBILITY_SHORTCUTS"); // Accessibility shortcuts
                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }

        /// <summary>
        /// Get data from different input type and turn on or off dim effect.
        /// </summary>
        /// <param name="type">resource UI type.</param>
        /// <param name="flagDim">flag for dim effect.</param>
        /// <returns>result data.</returns>
        public static string Data(UIType type, bool flagDim)
        {
            // This overload handles only UIType.Off. MultiLanguage falls into the default branch
            // and returns "", so it must go through the InputData overload.
            ResourcePreview resource = new ResourcePreview();
            resource.title = ResourceSettingHelper.Text("COM_SID_SUBTITLE");
            // The dim flag is passed through unchanged, so the item can be shown greyed out while
            // keeping its normal content.
            resource.extension.dim = flagDim;
            resource.extension.unfocused_icon_index = 0;
            // Frames 1 to 60 play when focused and frame 0 is shown unfocused, the same scheme as
            // the other Eden quick setting items.
            resource.extension.focused_icon_animation_count = 60;
            resource.extension.focused_icon_animation_start_index = 1;
            resource.extension.focused_icon_animation_end_index = 60;

            resource.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            resource.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            switch (type)
            {
                case UIType.Off:
                    resource.subtitle = ResourceSettingHelper.Text("TV_SID_EDEN_STATUS_OFF"); // Off
                    resource.focused_icon += "Resource/Eden QuickSetting/49_caption_Off.json";
                    resource.unfocused_icon += "Resource/Eden QuickSetting/49_caption_Off.json";
                    break;
                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }

            return JsonConvert.SerializeObject(resource);
        }

        /// <summary>
        /// Get data from different input type.
        /// </summary>
        /// <param name="type">resource UI type.</param>
        /// <param name="inputData">The input data to control focus image and subtitle name</param>
        /// <param name="flagDim">flag for dim effect.</param>
        /// <returns>result data.</returns>
        public static string Data(UIType type, InputData inputData, bool flagDim)
        {
            // This overload only routes MultiLanguage. Off is rejected here with "" even though
            // the other overload handles it.
            switch (type)
            {
                case UIType.MultiLanguage:
                    return MultiLanguageData(inputData, flagDim);

                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }

        /// <summary>
        /// Gets data from the input data for multi language subtitle UI type.
        /// </summary>
        /// <param name="inputData">The input data to control focus image and subtitle name</param>
        /// <param name="flagDim">flag for dim effect.</param>
        /// <returns>result data.</returns>
        private static string MultiLanguageData(InputData inputData, bool flagDim)
        {
            // inputData is dereferenced without a check, so a null argument throws a
            // NullReferenceException.
            ResourcePreview resource = new ResourcePreview();
            resource.title = ResourceSettingHelper.Text("COM_SID_SUBTITLE");
            resource.subtitle = inputData.subtitleName;
            resource.extension.dim = flagDim;
            resource.extension.unfocused_icon_index = 0;
            resource.extension.focused_icon_animation_count = 60;
            resource.extension.focused_icon_animation_start_index = 1;
            resource.extension.focused_icon_animation_end_index = 60;

            resource.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            resource.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            // Hearing-impaired mode changes both the animation file and the subtitle text. Both
            // icon fields always get the same file.
            if (inputData.subtitleHohMode)
            {
                resource.focused_icon += "Resource/Eden QuickSetting/01_subtitle_Hearing Impaired.json";
                resource.unfocused_icon += "Resource/Eden QuickSetting/01_subtitle_Hearing Impaired.json";

                // The localized label is appended in parentheses with no space; for example,
                // "English" becomes "English(Hearing impaired)". A null subtitleName concatenates
                // as empty, leaving only the parenthesized label.
                resource.subtitle = resource.subtitle + "(" + ResourceSettingHelper.Text("COM_SID_HEARING_IMPAIRED") + ")";
            }
            else
            {
                resource.focused_icon += "Resource/Eden QuickSetting/48_caption_On.json";
                resource.unfocused_icon += "Resource/Eden QuickSetting/48_caption_On.json";
            }

            return JsonConvert.SerializeObject(resource);
        }
    }
}
