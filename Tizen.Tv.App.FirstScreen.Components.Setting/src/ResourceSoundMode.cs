/*
 * Describes the sound-mode tile as JSON and supplies its related messages. Text maps each
 * ETextType to a localized string. Data maps an EUIType to a subtitle and a pair of focused and
 * unfocused icons, folding several soundbar modes onto the TV mode whose artwork they share.
 * Neither method keeps state between calls.
 */
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class ResourceSoundMode
    {
        /// <summary>
        /// Each member has a case in Text; the default branch only catches cast integers outside
        /// the enum.
        /// </summary>
        public enum ETextType
        {
            SetupSoundMode,
            SoundMode,
            SpeakerUnavailable,
            EqualizerUnavailable,
            FunctionUnavailable,
            Ok,
        }

        /// <summary>
        /// TV modes come first and soundbar modes after. Data handles every member, and five
        /// soundbar members share a case with their TV counterpart.
        /// </summary>
        public enum EUIType
        {
            Amplify,
            ClearVoice,
            Movie,
            Music,
            Optimize,
            Senior,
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
        }

        /// <summary>
        /// Unknown values are logged at debug level and return "", so a caller cannot tell them
        /// apart from an empty resource string.
        /// </summary>
        public static string Text(ETextType type)
        {
            switch (type)
            {
                case ETextType.SetupSoundMode:
                    // Despite the member name, this returns the equalizer setup text.
                    return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_EQUALIZER_SETUP;
                case ETextType.SoundMode:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.SID_SOUND_MODE;
                case ETextType.SpeakerUnavailable:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_SOUND_MODE_UNAVAIL_SPEAKER;
                case ETextType.EqualizerUnavailable:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_EDEN_EQUALIZER_AVAIL_SOUND_MODE_STANDARD;
                case ETextType.FunctionUnavailable:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.COM_TV_SID_THIS_FUNCTION_ISNT_AVAILABLE;
                case ETextType.Ok:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.UID_OK;
                default:
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }

        /// <summary>
        /// flagDim goes straight into extension.dim for every mode. No animation count or end index
        /// is set here, and every focused icon path below names frame 0 of its sequence folder.
        /// </summary>
        public static string Data(EUIType type, bool flagDim)
        {
            ResourcePreview resource = new ResourcePreview();
            resource.title = Tizen.Tv.App.FirstScreen.Text.Resources.SID_SOUND_MODE;
            resource.extension.dim = flagDim;

            // Picks a localized subtitle and two icon paths. Focused icons point into the Quick
            // Settings Sequence folders and unfocused icons into the Quick Settings icons folders.
            switch (type)
            {
                case EUIType.Amplify:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.COM_SID_AMPLIFY;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sound Mode/Amplify SOUNDMODE/Amplify_SOUND MODE_0.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Mode/Amplify_SOUND MODE_n.png";
                    break;
                // Senior reuses the Amplify artwork and differs from Amplify only in its subtitle.
                case EUIType.Senior:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.COM_SID_MENU_SENIOR_MODE;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sound Mode/Amplify SOUNDMODE/Amplify_SOUND MODE_0.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Mode/Amplify_SOUND MODE_n.png";
                    break;
                // Stacked case labels show the soundbar speech mode with the TV Clear Voice
                // subtitle and icons. The same pairing applies to Movie, Music, Standard and Game
                // below.
                case EUIType.ClearVoice:
                case EUIType.SoundbarSpeech:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.COM_SID_CLEAR_VOICE;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sound Mode/Clear SOUNDMODE/Clear_SOUND MODE_0.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Mode/Clear_SOUND MODE_n.png";
                    break;
                case EUIType.Movie:
                case EUIType.SoundbarMovie:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.UID_MOVIE_2;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sound Mode/Movie SOUNDMODE/Movie_SOUND MODE_0.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Mode/Movie_SOUND MODE_n.png";
                    break;
                case EUIType.Music:
                case EUIType.SoundbarMusic:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.COM_TV_SID_MUSIC;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sound Mode/Music SOUNDMODE/Music_SOUND MODE_0.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Mode/Music_SOUND MODE_n.png";
                    break;
                // Optimize shares its Smart Audio icons with SoundbarSmart further down but has
                // its own subtitle.
                case EUIType.Optimize:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_SPEAKER_OPTIMIZED_MALEID;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sound Mode/Smart Audio SOUNDMODE/Smart Audio_0.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Mode/SmartAudio_SOUND MODE_n.png";
                    break;
                case EUIType.Standard:
                case EUIType.SoundbarStandard:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.COM_SID_STANDARD_KR_SOUND_MALEID;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sound Mode/Standard SOUNDMODE/Standard_SOUND MODE_0.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Mode/Standard_SOUND MODE_n.png";
                    break;
                case EUIType.Game:
                case EUIType.SoundbarGame:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.COM_SID_GAME;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sound Mode/Game SOUNDMODE/Game_SOUND MODE_0.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Mode/Game_SOUND MODE_n.png";
                    break;
                // The remaining soundbar modes have no TV counterpart and get their own subtitles
                // and icon folders.
                case EUIType.SoundbarSport:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.SID_SPORTS;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sound Mode/Sports SOUNDMODE/Sports SOUNDMODE_0.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Mode/Sports_SOUND MODE_n.png";
                    break;
                case EUIType.SoundbarNight:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.SID_NIGHT;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sound Mode/Night SOUNDMODE/Night_SOUND MODE_0.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Mode/Night_SOUND MODE_n.png";
                    break;
                case EUIType.SoundbarSurround:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.COM_TV_SID_SURROUND_MODE;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sound Mode/Surround SOUNDMODE/Surround_SOUND MODE_0.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Mode/Surround_SOUND MODE_n.png";
                    break;
                case EUIType.SoundbarSmart:
                    resource.subtitle = Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_SPEAKER_SOUND_OPTION_SMART;
                    resource.focused_icon = "Resource/settings/Quick Settings Sequence/Sound Mode/Smart Audio SOUNDMODE/Smart Audio_0.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Mode/SmartAudio_SOUND MODE_n.png";
                    break;
                // Reached only by integers cast to EUIType outside its members. The title and dim
                // flag already set are discarded, and an empty string is returned instead of JSON.
                default:
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }

            return JsonConvert.SerializeObject(resource);
        }
    }
}
