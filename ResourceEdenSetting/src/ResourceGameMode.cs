/*
 * Supplies the game mode quick setting's texts and its JSON preview. Text maps each TextType to a
 * localized string. Data builds a ResourcePreview whose subtitle and animated icon follow the
 * UIType, with boostOn choosing a different icon for On, then serializes it with Json.NET. Both
 * methods log an unexpected value and return an empty string.
 */
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourceGameMode
    {
        #region text type define
        public enum TextType
        {
            GameMode,
            NotAvailable,
            FunctionIsNotReady,
            GotoGameModeSetting,
            GotoInputDeviceManager,
            Ok,
        };
        #endregion

        #region public enum
        public enum UIType
        {
            Off,
            On,
            Auto,
        };
        #endregion

        #region public static method
        /// <summary>
        /// The switch has no default, and every declared member returns inside it, so only a value
        /// cast from an out-of-range integer reaches the log and the empty result below.
        /// FunctionIsNotReady uses the same key as ResourceMessage.FunctionNotAvailable.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.GameMode:
                    return ResourceSettingHelper.Text("COM_SID_GAME_MODE");
                case TextType.NotAvailable:
                    return ResourceSettingHelper.Text("TV_SID_QUICK_SETTINGS_GAME_MODE_AVAIL_CURRRENT_SOUCE_EXTERNAL");
                case TextType.FunctionIsNotReady:
                    return ResourceSettingHelper.Text("COM_TV_SID_THIS_FUNCTION_ISNT_AVAILABLE");
                case TextType.GotoGameModeSetting:
                    return ResourceSettingHelper.Text("TV_SID_QUICKSETTINGS_GO_TO_GAMEMODE_SETTINGS");
                case TextType.GotoInputDeviceManager:
                    return ResourceSettingHelper.Text("TV_SID_QUICKSETTINGS_GO_INPUT_DEVICE_MANAGER");
                case TextType.Ok:
                    return ResourceSettingHelper.Text("COM_SID_OK");
            }
            FSLogger.Debug("Wrong type !!! : " + type.ToString());
            return "";
        }

        /// <summary>
        /// boostOn defaults to false and matters only when type is On; Off and Auto ignore it. The
        /// title key is the same one Text returns for TextType.GameMode.
        /// </summary>
        public static string Data(UIType type, bool flagDim, bool boostOn = false)
        {
            ResourcePreview result = new ResourcePreview();
            result.title = ResourceSettingHelper.Text("COM_SID_GAME_MODE");
            result.extension.dim = flagDim;
            result.extension.unfocused_icon_index = 0;

            // Frames 1 to 60 override the PreviewExtention defaults of 30 frames numbered 0 to 29.
            result.extension.focused_icon_animation_count = 60;
            result.extension.focused_icon_animation_start_index = 1;
            result.extension.focused_icon_animation_end_index = 60;

            //default : focused icon
            result.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            result.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            switch (type)
            {
                case UIType.Off:
                    result.subtitle = ResourceSettingHelper.Text("TV_SID_EDEN_STATUS_OFF");
                    result.focused_icon += "Resource/Eden QuickSetting/57_gamemode_Off.json";
                    result.unfocused_icon += "Resource/Eden QuickSetting/57_gamemode_Off.json";
                    break;

                case UIType.On:
                    result.subtitle = ResourceSettingHelper.Text("COM_SID_SECURITY_ON_NEUTRALID");
                    // With boostOn true, both icons become RESOURCE_PATH plus the 59_gamemode_game
                    // boost.json path. The subtitle stays the On label either way, so only the
                    // icon shows the boost.
                    if (boostOn)
                    {
                        result.focused_icon += "Resource/Eden QuickSetting/59_gamemode_game boost.json";
                        result.unfocused_icon += "Resource/Eden QuickSetting/59_gamemode_game boost.json";
                    }
                    else
                    {
                        result.focused_icon += "Resource/Eden QuickSetting/56_gamemode_On.json";
                        result.unfocused_icon += "Resource/Eden QuickSetting/56_gamemode_On.json";
                    }
                    break;

                case UIType.Auto:
                    result.subtitle = ResourceSettingHelper.Text("COM_SID_AUTO");
                    result.focused_icon += "Resource/Eden QuickSetting/58_gamemode_Auto.json";
                    result.unfocused_icon += "Resource/Eden QuickSetting/58_gamemode_Auto.json";
                    break;

                // Reached only by a cast value outside Off, On and Auto. Here callers receive an
                // empty string rather than a JSON object.
                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }

            return JsonConvert.SerializeObject(result);
        }
        #endregion
    }
}
