/*
 * Supplies the quick-settings layer's voice IDs and its JSON header. VoiceId maps each EVoiceId to
 * the string a voice command is matched against, and Data serializes a ResourceCommon of type
 * "Layer" with a separator flag and no icons. The two are independent static lookups with no
 * shared state, so they can be called in any order.
 */
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class ResourceSettingLayer
    {
        /// <summary>
        /// Every member has a case in VoiceId, so its default branch is reached only by integer
        /// values cast to this enum that match no member.
        /// </summary>
        public enum EVoiceId
        {
            Dynamic,
            Standard,
            Movie,
            Natural,
            SeniorMode,
            HdrPlus,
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
            Ack,
            AllSettings,
            AudioLanguage,
            BlockProgram,
            ChannelAdd,
            DidYouMean,
            GameMode,
            Network,
            PictureMode,
            Pip,
            Settings,
            SleepTimer,
            SoundMode,
            SoundOutput,
            StoreDemo,
            Subtitle,
            TimeSetting,
        }

        /// <summary>
        /// Returns a fixed ID string for the first group, the member's own name for the second
        /// group (EVoiceId.Pip yields "Pip"), and otherwise an empty string after an error log, so
        /// callers should treat "" as no match.
        /// </summary>
        public static string VoiceId(EVoiceId voiceId)
        {
            switch (voiceId)
            {
                case EVoiceId.Dynamic:
                    return "COM_SID_DYNAMIC";
                case EVoiceId.Standard:
                    return "UID_STANDARD";
                case EVoiceId.Movie:
                    return "COM_SID_MOVIE";
                case EVoiceId.Natural:
                    return "COM_SID_NATURAL";
                case EVoiceId.SeniorMode:
                    return "COM_SID_MENU_SENIOR_MODE";
                case EVoiceId.HdrPlus:
                    // Unlike its neighbours, this case returns the value read from Text.Resources
                    // rather than a literal ID written here.
                    return Text.Resources.TV_SID_HDR_PLUS;
                case EVoiceId.SoundBarStandard:
                    return "UID_STANDARD_2";
                case EVoiceId.Music:
                    return "COM_TV_SID_MUSIC";
                case EVoiceId.ClearVoice:
                    return "COM_SID_CLEAR_VOICE";
                case EVoiceId.Amplify:
                    return "COM_SID_AMPLIFY";
                case EVoiceId.Optimize:
                    return "TV_SID_SPEAKER_OPTIMIZED_MALEID";
                case EVoiceId.TvSpeaker:
                    return "SID_TV_SPEAKER";
                case EVoiceId.DevicesList:
                    return "COM_TV_SID_BLUETOOTH_AUDIO_DEVICES_KR_LIST";
                case EVoiceId.AudioOutOptical:
                    return "TV_SID_AUDIO_OUT_OPTICAL";
                case EVoiceId.Off:
                    return "SID_OFF_KR_VOICE";
                case EVoiceId.On:
                    return "SID_ON_KR_VOICE";
                case EVoiceId.QuickSetting:
                    return "UID_QUICK_SETTINGS";
                case EVoiceId.ToastMessage:
                    return "TV_SID_FIRST_SCREEN_SET_MENU_NAME_CHANGE_SETTING_PICTURE_MODE";
                // The tree names no voice command of the layer's own for these (the tiles select with theirs): each
                // goes by its own name.
                case EVoiceId.PictureMode:
                case EVoiceId.SoundMode:
                case EVoiceId.SoundOutput:
                case EVoiceId.Subtitle:
                case EVoiceId.AudioLanguage:
                case EVoiceId.Network:
                case EVoiceId.StoreDemo:
                case EVoiceId.SleepTimer:
                case EVoiceId.Pip:
                case EVoiceId.GameMode:
                case EVoiceId.Settings:
                case EVoiceId.AllSettings:
                case EVoiceId.BlockProgram:
                case EVoiceId.TimeSetting:
                case EVoiceId.ChannelAdd:
                case EVoiceId.DidYouMean:
                case EVoiceId.Ack:
                    // ToString on a defined member gives its declared name, so renaming any of
                    // these members changes the string returned.
                    return voiceId.ToString();
                default:
                    Logger.Error("Wrong type !!! : " + voiceId.ToString());
                    return "";
            }
        }

        /// <summary>
        /// Builds the layer header; unlike the tile builders it sets no icons and turns
        /// item_separator on.
        /// </summary>
        public static string Data()
        {
            ResourceCommon resource = new ResourceCommon();
            resource.type = "Layer";
            resource.title = Text.Resources.TV_SID_EDEN_QUICK_SETTINGS;
            resource.item_separator = true;

            return JsonConvert.SerializeObject(resource);
        }
    }
}
