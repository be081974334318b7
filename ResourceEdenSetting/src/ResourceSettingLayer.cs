/*
 * Supplies the Setting layer's voice text ids and its JSON description. GetVoiceId maps each
 * VoiceId to a text id string itself, without looking up a translation. Data builds a
 * ResourceCommon of type Layer, fills its title through ResourceSettingHelper.Text unless
 * FSSystemProperty.IsTheWall is true, and serializes it with Json.NET.
 */
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

/// @brief The namespace for Setting
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// @brief Resource helper for Setting Layer
    public sealed class ResourceSettingLayer
    {
        /// @brief The voice id types
        public enum VoiceId
        {
            /// <summary>
            /// Members take implicit values from zero in declared order, so inserting one shifts
            /// the number of every later member; each member has its own case in GetVoiceId.
            /// </summary>
            Dynamic,
            Standard,
            Movie,
            Natural,
            SoundBarStandard,
            Music,
            ClearVoice,
            Amplify,
            Optimize,
            TvSpeaker,
            DevicesList,
            AudioOutOptical,
            Off,
            On,
            QuickSetting,
            ToastMessage,
            // The setting layer's voice help commands: their ids are their names.
            IDS_REC_BODY_CONNECTION,
            IDS_REC_BLUETOOTH,
            IDS_REC_SMARTTHINGS,
            IDS_REC_WIFI,
            IDS_REC_WIRED,
            IDS_REC_TV_SOUND,
            IDS_REC_EXTNERAL_SPEAKER,
            IDS_REC_WIFI_ALT,
            IDS_REC_SMARTVIEW_ALT,
            IDS_REC_WIRETL,
            IDS_REC_EXTERNAL_DEVICE_ALT,
            IDS_REC_PICTURE_ALT,
            IDS_REC_SOUND_ALT,
            IDS_REC_MORE_HELP,
        };

        /// @brief Get string of voiceId
        /// @param[in] voiceId voice id
        /// @return String of voiceId
        public static string GetVoiceId(VoiceId voiceId)
        {
            // Every declared member has a case, so the default branch is reached only by a value
            // cast from an integer outside the enum, which logs an error and yields an empty
            // string.
            switch (voiceId)
            {
                case VoiceId.Dynamic:
                    return "COM_SID_DYNAMIC";
                case VoiceId.Standard:
                    return "COM_SID_STANDARD_KR_PICTURE_MALEID";
                case VoiceId.Movie:
                    return "COM_SID_MOVIE";
                case VoiceId.Natural:
                    return "COM_SID_NATURAL";
                case VoiceId.SoundBarStandard:
                    return "COM_SID_STANDARD_KR_SOUND_MALEID";
                case VoiceId.Music:
                    return "COM_TV_SID_MUSIC";
                case VoiceId.ClearVoice:
                    return "COM_SID_CLEAR_VOICE";
                case VoiceId.Amplify:
                    return "COM_SID_AMPLIFY";
                case VoiceId.Optimize:
                    return "TV_SID_SPEAKER_OPTIMIZED_MALEID";
                case VoiceId.TvSpeaker:
                    return "SID_TV_SPEAKER";
                case VoiceId.DevicesList:
                    return "COM_TV_SID_BLUETOOTH_AUDIO_DEVICES_KR_LIST";
                case VoiceId.AudioOutOptical:
                    return "TV_SID_AUDIO_OUT_OPTICAL";
                case VoiceId.Off:
                    return "SID_OFF_KR_VOICE";
                case VoiceId.On:
                    return "SID_ON_KR_VOICE";
                case VoiceId.QuickSetting:
                    return "TV_SID_EDEN_QUICK_SETTINGS";
                case VoiceId.ToastMessage:
                    return "TV_SID_FIRST_SCREEN_SET_MENU_NAME_CHANGE_SETTING_PICTURE_MODE";
                case VoiceId.IDS_REC_BODY_CONNECTION:
                case VoiceId.IDS_REC_BLUETOOTH:
                case VoiceId.IDS_REC_SMARTTHINGS:
                case VoiceId.IDS_REC_WIFI:
                case VoiceId.IDS_REC_WIRED:
                case VoiceId.IDS_REC_TV_SOUND:
                case VoiceId.IDS_REC_EXTNERAL_SPEAKER:
                case VoiceId.IDS_REC_WIFI_ALT:
                case VoiceId.IDS_REC_SMARTVIEW_ALT:
                case VoiceId.IDS_REC_WIRETL:
                case VoiceId.IDS_REC_EXTERNAL_DEVICE_ALT:
                case VoiceId.IDS_REC_PICTURE_ALT:
                case VoiceId.IDS_REC_SOUND_ALT:
                case VoiceId.IDS_REC_MORE_HELP:
                    // The help command members return their own enum name, for example
                    // IDS_REC_WIFI yields "IDS_REC_WIFI", so renaming one of them changes the id
                    // it returns.
                    return voiceId.ToString();
                default:
                    FSLogger.Error("Wrong type !!! : " + voiceId.ToString());
                    break;
            }
            return "";
        }

        /// @brief Get data of resource
        /// @return The text
        public static string Data()
        {
            ResourceCommon resourceCommon = new ResourceCommon();
            resourceCommon.type = "Layer";
            resourceCommon.item_separator = true;
            // When FSSystemProperty.IsTheWall is true the title stays empty and no lookup is made;
            // otherwise Text throws if the key has no string.
            if (FSSystemProperty.IsTheWall)
            {
                resourceCommon.title = "";
            }
            else
            {
                resourceCommon.title = ResourceSettingHelper.Text("TV_SID_EDEN_QUICK_SETTINGS");
            }

            // The JSON string is the only output and nothing is cached, so each call repeats the
            // title lookup.
            return JsonConvert.SerializeObject(resourceCommon);
        }
    }
}
