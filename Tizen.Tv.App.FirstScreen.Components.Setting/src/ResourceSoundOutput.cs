/*
 * Describes the sound-output tile as JSON and supplies the texts used around output devices.
 * Callers fill an InputData with a subtitle, a loading flag and a device type. Data turns it into
 * a non-animated ResourcePreview whose focused icon mostly comes from an absolute system icon
 * folder and whose unfocused icon comes from the app's own Resource folder. Text is a separate
 * lookup from ETextType to localized strings. Both methods are static and share only the two path
 * constants.
 */
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class ResourceSoundOutput
    {
        /// <summary>
        /// Data appends file names to this folder by plain concatenation, so the trailing slash is
        /// required.
        /// </summary>
        private static readonly string COMMON_UI_RES_PATH = "/usr/share/resources/image/icon/r_icon_device_xl/";
        /// <summary>
        /// Folder plus the loading_whites_ prefix is stored as loading_icon only while loading; the
        /// result is a file-name prefix, not a complete file name.
        /// </summary>
        private static readonly string LOADING_UI_RES_PATH = "/usr/share/resources/image/component/c_loading/loading_whites/";

        /// <summary>
        /// Every member has a case in Text, so its default branch only sees out-of-range casts.
        /// </summary>
        public enum ETextType
        {
            BtDeviceList,
            DisableSurround,
            Disconnect,
            DisconnectContents,
            EditSurround,
            SetupSurround,
            TvSpeaker,
            BtAudioDevices,
            Optical,
            OpticalMixWithDeviceName,
            AuidoOut,
            AudioOutOptical,
            GuideToTurnoffSoundMirroring,
            Ok,
            Cancel,
            DisconnectCompelete,
            Failed,
            AutoSetting,
            SetupGuide,
            PushDirectMessage,
        }

        /// <summary>
        /// Data has cases for Tv through VL only; the six Header members fall to its default branch
        /// and yield an empty string.
        /// </summary>
        public enum EUIType
        {
            Tv,
            BtAudioDevice,
            BtAudioSpeaker,
            Optical,
            Headphone,
            Receiver,
            Ambient360,
            Radient360,
            Surround,
            SoundBar,
            SurrondSoundBar,
            Speaker,
            VL,
            HeaderMultiroomOther,
            HeaderMultiroomR,
            HeaderMultiroomSoundBar,
            HeaderMultiroomT,
            HeaderSoundShare,
            HeaderStorePackAppImage,
        }

        /// <summary>
        /// Carries the caller's choices into Data. flagLoading defaults to false, subtitle is
        /// copied as is and may be null, and uiType picks the icons.
        /// </summary>
        public sealed class InputData
        {
            public bool flagLoading { get; set; } = false;
            public string subtitle { get; set; }
            public EUIType uiType { get; set; }
        }

        /// <summary>
        /// Looks up one localized string per member; unknown values log at debug level and return
        /// "".
        /// </summary>
        public static string Text(ETextType type)
        {
            switch (type)
            {
                case ETextType.BtDeviceList:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_SPEAKER_MIX_SPEAKER_LIST;
                case ETextType.DisableSurround:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.COM_SID_DIABLE_SURROUND;
                case ETextType.Disconnect:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.COM_TV_SID_DISCONNECT;
                case ETextType.DisconnectContents:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.COM_TV_SID_MIX_WANT_DISCONNECT;
                case ETextType.EditSurround:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_EDIT_SURROUDN;
                case ETextType.SetupSurround:
                    // The only entry that formats: a fixed character is substituted into the
                    // resource string's placeholder before it is returned.
                    return string.Format(Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_SPEAKER_SURROND_SUTUP, "\xf00a");
                case ETextType.TvSpeaker:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.SID_TV_SPEAKER;
                case ETextType.BtAudioDevices:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.COM_TV_SID_BLUETOOTH_AUDIO_DEVICES_KR_LIST;
                case ETextType.Optical:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_OPTICAL;
                case ETextType.OpticalMixWithDeviceName:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_SOUND_MIX_OPTICAL;
                case ETextType.AuidoOut:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_AUDIO_OUT;
                case ETextType.AudioOutOptical:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_AUDIO_OUT_OPTICAL;
                case ETextType.GuideToTurnoffSoundMirroring:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_BULETOOTH_AUDIO_DEVICE_TURN_OFF_SOUND_MIRRORING;
                case ETextType.Ok:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.UID_OK;
                case ETextType.Cancel:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.UID_CANCEL;
                case ETextType.DisconnectCompelete:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_MIX_IS_DISCONNECTED;
                case ETextType.Failed:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.COM_IDWS_MOIP_SKYPE_FAILED;
                case ETextType.AutoSetting:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.SID_AUTO_SETTING;
                case ETextType.SetupGuide:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.COM_SID_SETUP_GUIDE;
                case ETextType.PushDirectMessage:
                    return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_SOUND_WIRELESS_BANDWIDTH_MSG;
                default:
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }

        /// <summary>
        /// inputData must not be null, since its properties are read without a check. The result is
        /// the serialized preview, or "" when uiType has no icon case; in that case the title,
        /// subtitle and loading fields already filled are thrown away.
        /// </summary>
        public static string Data(InputData inputData)
        {
            ResourcePreview resource = new ResourcePreview();
            // Together these three settings make the tile a single static frame: animation off,
            // one frame, ending at index 0.
            resource.extension.animation_support = false;
            resource.extension.focused_icon_animation_count = 1;
            resource.extension.focused_icon_animation_end_index = 0;
            // The title is the same for every device; only the subtitle, loading fields and icons
            // vary.
            resource.title = Tizen.Tv.App.FirstScreen.Text.Resources.COM_BDP_SID_SOUND_MODE_TEXT;
            resource.subtitle = inputData.subtitle;
            resource.extension.flag_loading = inputData.flagLoading;
            // Without this guard no loading image path is assigned, so a tile that is not loading
            // carries none from this method.
            if (resource.extension.flag_loading == true)
            {
                resource.extension.loading_icon = LOADING_UI_RES_PATH + "loading_whites_";
            }

            // Each case pairs an absolute focused icon built from COMMON_UI_RES_PATH with an
            // app-relative unfocused icon from the Normal(2D) folder.
            switch (inputData.uiType)
            {
                case EUIType.Tv:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_tv.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_tv_n.png";
                    break;
                case EUIType.BtAudioDevice:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_bluetooth.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_btaudiodevice_n.png";
                    break;
                case EUIType.BtAudioSpeaker:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_bluetoothspeaker.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_btaudio_n.png";
                    break;
                case EUIType.Optical:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_opticalaudio.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_audioout_n.png";
                    break;
                case EUIType.Headphone:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_headphone.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_headphone_n.png";
                    break;
                case EUIType.Receiver:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_reveiver.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_receiver_n.png";
                    break;
                case EUIType.Ambient360:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_ambient360.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_Ambient360_n.png";
                    break;
                case EUIType.Radient360:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_radient360.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_Radient360_n.png";
                    break;
                case EUIType.Surround:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_surround.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_surround_n.png";
                    break;
                // SoundBar and SurrondSoundBar use different system icons: tvsoundbar for the
                // plain soundbar and soundbar for the surround combination.
                case EUIType.SoundBar:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_tvsoundbar.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_soundbar_n.png";
                    break;
                case EUIType.SurrondSoundBar:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_soundbar.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_Soundbar+Surround_n.png";
                    break;
                case EUIType.Speaker:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_speaker.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_speaker_n.png";
                    break;
                // VL is the one case whose focused icon is app-relative rather than under
                // COMMON_UI_RES_PATH.
                case EUIType.VL:
                    resource.focused_icon = "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/r_icon_device_xl_vlspeaker.png";
                    resource.unfocused_icon = "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_vlspeaker_n.png";
                    break;
                // Reached by all six Header members as well as by cast values outside the enum;
                // the call logs and returns an empty string.
                default:
                    Logger.Debug("Wrong type !!! : " + inputData.uiType.ToString());
                    return "";
            }

            // Each call builds and serializes a new preview; nothing is cached between calls.
            return JsonConvert.SerializeObject(resource);
        }
    }
}
