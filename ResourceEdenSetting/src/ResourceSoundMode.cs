/*
 * Builds the sound mode tile's JSON preview and the texts for its setup and unavailable-mode
 * messages. Data starts every preview from the same frame settings and dim flag, and then its
 * switch picks a subtitle text id and an animation file for the mode. TV modes and their soundbar
 * counterparts often share one case, and flagAiSoundStatus changes the icon only for the Amplify
 * and Standard cases. Text maps each message type to one text id through
 * ResourceSettingHelper.Text.
 */
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

/// @brief The namespace for Setting
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// @brief Resource helper for Sound Mode
    public sealed class ResourceSoundMode
    {
        /// @brief The ui type
        public enum UIType
        {
            /// <summary>
            /// Values are implicit from zero in declared order, so inserting a member renumbers
            /// every later one.
            /// </summary>
            Amplify,
            ClearVoice,
            Movie,
            Music,
            Optimize,
            Standard,
            Game,
            SoundbarStandard,
            SoundbarMusic,
            SoundbarSpeech,
            SoundbarSport,
            SoundbarMovie,
            SoundbarNight,
            SoundbarSurround,
            SoundbarSmart,
            SoundbarGame,
            SoundbarAdaptive
        };

        /// @brief The text types
        public enum TextType
        {
            SetupSoundMode,
            SoundMode,
            SpeakerUnavailable,
            EqualizerUnavailable,
            FunctionUnavailable,
            Ok,
        };

        /// @brief Get the Text type
        public static string Text(TextType type)
        {
            // Each of the six members returns a localized string, which ResourceSettingHelper.Text
            // returns non-empty or else throws; an empty string comes only from an out-of-range
            // cast through the default.
            switch (type)
            {
                case TextType.SetupSoundMode:
                    return ResourceSettingHelper.Text("TV_SID_EQUALIZER_SETUP");
                case TextType.SoundMode:
                    // The same id serves as the preview title in Data.
                    return ResourceSettingHelper.Text("SID_SOUND_MODE");
                case TextType.SpeakerUnavailable:
                    return ResourceSettingHelper.Text("TV_SID_SOUND_MODE_UNAVAIL_SPEAKER");
                case TextType.EqualizerUnavailable:
                    return ResourceSettingHelper.Text("TV_SID_EDEN_EQUALIZER_AVAIL_SOUND_MODE_STANDARD");
                case TextType.FunctionUnavailable:
                    return ResourceSettingHelper.Text("COM_TV_SID_THIS_FUNCTION_ISNT_AVAILABLE");
                case TextType.Ok:
                    return ResourceSettingHelper.Text("COM_SID_OK");
                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    break;
            }
            return "";
        }

        /// @brief Get the Data for UIType
        /// @param[in] type UIType
        /// @param[in] flagDim flag for dim
        /// @param[in] flagAiSoundStatus flag for ai sound status
        /// @return The data
        public static string Data(UIType type, bool flagDim, bool flagAiSoundStatus)
        {
            ResourcePreview resourcePreview = new ResourcePreview();
            // Title and dim flag are set before the switch, so the title lookup runs, and can
            // throw, even for a type the switch rejects.
            resourcePreview.title = ResourceSettingHelper.Text("SID_SOUND_MODE");
            resourcePreview.extension.dim = flagDim;

            // Both icon paths start as the resource package folder; each case appends a file name
            // under Resource/Eden QuickSetting/.
            resourcePreview.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            resourcePreview.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            // Every mode shares these frame settings, unfocused frame 0 and a 60-frame focused
            // animation from frame 1 to 60, and no case below changes them.
            resourcePreview.extension.unfocused_icon_index = 0;
            resourcePreview.extension.focused_icon_animation_count = 60;
            resourcePreview.extension.focused_icon_animation_start_index = 1;
            resourcePreview.extension.focused_icon_animation_end_index = 60;

            FSLogger.Debug($"UIType: {type}, flagDim: {flagDim}, flagAiSoundStatus: {flagAiSoundStatus}");
            switch (type)
            {
                case UIType.Amplify:
                    resourcePreview.subtitle = ResourceSettingHelper.Text("COM_SID_AMPLIFY");
                    // When flagAiSoundStatus is true the Amplify tile uses the 89_AI amplify file,
                    // otherwise the 27 Amplify file; the subtitle is the same either way.
                    if (flagAiSoundStatus)
                    {
                        resourcePreview.focused_icon += "Resource/Eden QuickSetting/89_AI_sound mode_amplify.json";
                        resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/89_AI_sound mode_amplify.json";
                    }
                    else
                    {
                        resourcePreview.focused_icon += "Resource/Eden QuickSetting/27_soundmode_Amplify.json";
                        resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/27_soundmode_Amplify.json";
                    }
                    break;
                // Stacked cases give a soundbar mode the same subtitle and file as its TV
                // counterpart, for example SoundbarSpeech shows the clear voice text and
                // 22_soundmode_Clear.json.
                case UIType.ClearVoice:
                case UIType.SoundbarSpeech:
                    resourcePreview.subtitle = ResourceSettingHelper.Text("COM_SID_CLEAR_VOICE");
                    resourcePreview.focused_icon += "Resource/Eden QuickSetting/22_soundmode_Clear.json";
                    resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/22_soundmode_Clear.json";
                    break;
                case UIType.Movie:
                case UIType.SoundbarMovie:
                    // Movie uses a sound-specific movie text id, not the COM_SID_MOVIE id that
                    // ResourceSettingLayer returns for its Movie voice id.
                    resourcePreview.subtitle = ResourceSettingHelper.Text("COM_SID_MOVIE_KR_SOUND");
                    resourcePreview.focused_icon += "Resource/Eden QuickSetting/24_soundmode_Movie.json";
                    resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/24_soundmode_Movie.json";
                    break;
                case UIType.Music:
                case UIType.SoundbarMusic:
                    // This music text id is the same one ResourceSettingLayer returns for its
                    // Music voice id.
                    resourcePreview.subtitle = ResourceSettingHelper.Text("COM_TV_SID_MUSIC");
                    resourcePreview.focused_icon += "Resource/Eden QuickSetting/25_soundmode_Music.json";
                    resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/25_soundmode_Music.json";
                    break;
                // Optimize shares its animation file with SoundbarSmart but uses a different
                // subtitle id.
                case UIType.Optimize:
                    resourcePreview.subtitle = ResourceSettingHelper.Text("TV_SID_SPEAKER_OPTIMIZED_MALEID");
                    resourcePreview.focused_icon += "Resource/Eden QuickSetting/30_soundmode_Smart Audio.json";
                    resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/30_soundmode_Smart Audio.json";
                    break;
                case UIType.Standard:
                case UIType.SoundbarStandard:
                    resourcePreview.subtitle = ResourceSettingHelper.Text("COM_SID_STANDARD_KR_SOUND_MALEID");
                    // The flag applies to both Standard and SoundbarStandard because they share
                    // this case.
                    if (flagAiSoundStatus)
                    {
                        resourcePreview.focused_icon += "Resource/Eden QuickSetting/87_AI_sound mode_standard.json";
                        resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/87_AI_sound mode_standard.json";
                    }
                    else
                    {
                        resourcePreview.focused_icon += "Resource/Eden QuickSetting/21_soundmode_Standard.json";
                        resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/21_soundmode_Standard.json";
                    }
                    break;
                case UIType.Game:
                case UIType.SoundbarGame:
                    resourcePreview.subtitle = ResourceSettingHelper.Text("COM_SID_GAME");
                    resourcePreview.focused_icon += "Resource/Eden QuickSetting/23_soundmode_Game.json";
                    resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/23_soundmode_Game.json";
                    break;
                // The soundbar-only modes from here on ignore flagAiSoundStatus.
                case UIType.SoundbarSport:
                    resourcePreview.subtitle = ResourceSettingHelper.Text("SID_SPORTS");
                    resourcePreview.focused_icon += "Resource/Eden QuickSetting/26_soundmode_Sports.json";
                    resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/26_soundmode_Sports.json";
                    break;
                case UIType.SoundbarNight:
                    resourcePreview.subtitle = ResourceSettingHelper.Text("SID_NIGHT");
                    resourcePreview.focused_icon += "Resource/Eden QuickSetting/29_soundmode_Night.json";
                    resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/29_soundmode_Night.json";
                    break;
                case UIType.SoundbarSurround:
                    resourcePreview.subtitle = ResourceSettingHelper.Text("COM_TV_SID_SURROUND_MODE");
                    resourcePreview.focused_icon += "Resource/Eden QuickSetting/28_soundmode_Surround.json";
                    resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/28_soundmode_Surround.json";
                    break;
                case UIType.SoundbarSmart:
                    resourcePreview.subtitle = ResourceSettingHelper.Text("TV_SID_SPEAKER_SOUND_OPTION_SMART");
                    resourcePreview.focused_icon += "Resource/Eden QuickSetting/30_soundmode_Smart Audio.json";
                    resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/30_soundmode_Smart Audio.json";
                    break;
                // Adaptive always uses its 109_AI file, whatever flagAiSoundStatus says.
                case UIType.SoundbarAdaptive:
                    resourcePreview.subtitle = ResourceSettingHelper.Text("TV_SID_AITECH_ADAPTIVE_SOUND_KR_SETTINGS");
                    resourcePreview.focused_icon += "Resource/Eden QuickSetting/109_AI_soundmode_defalut.json";
                    resourcePreview.unfocused_icon += "Resource/Eden QuickSetting/109_AI_soundmode_defalut.json";
                    break;
                // All seventeen members have a case, so only a value cast outside the enum lands
                // here; it logs and returns an empty string instead of JSON.
                default:
                    FSLogger.Debug($"Wrong type !!! : {type}");
                    return "";
            }
            // Dim flag, frame settings, subtitle and both icon paths go into one serialized
            // ResourcePreview; the focused and unfocused paths name the same file in every case.
            return JsonConvert.SerializeObject(resourcePreview);
        }
    }
}
