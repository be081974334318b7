/*
 * Builds the localized strings and the JSON preview descriptor for the sound output quick-setting
 * item. Text maps each TextType to a string looked up by key through ResourceSettingHelper.Text.
 * Data fills a ResourcePreview from an InputData, picks a focused and unfocused icon pair for its
 * UIType, and serializes the result with Json.NET. Data calls Text in the Optical case, so the
 * subtitle the caller passes decides which optical icon pair is shown. Both methods are static and
 * share only the two read-only icon directory paths.
 */
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    using Newtonsoft.Json;
    using Tizen.TV.Application.Utility;
    using Tizen.TV.Service.CoBA.Common;

    /// <summary>
    /// Sound output application old style resource.
    /// </summary>
    public sealed class ResourceSoundOutput
    {
        /// <summary>
        /// Absolute directory of device icons. Data appends a file name to it for the focused icon
        /// of every UIType except VL.
        /// </summary>
        private static readonly string COMMON_UI_RES_PATH = "/usr/share/resources/image/icon/r_icon_device_xl/";
        /// <summary>
        /// Directory of the loading animation images, used only when InputData.flagLoading is true.
        /// </summary>
        private static readonly string LOADING_UI_RES_PATH = "/usr/share/resources/image/component/c_loading/loading_whites/";

        /// <summary>
        /// Resource Text Type.
        /// </summary>
        public enum TextType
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
            AudioOut,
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
        /// Resource UI type.
        /// </summary>
        public enum UIType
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
            VL
        }

        /// <summary>
        /// Input data for editting.
        /// </summary>
        public sealed class InputData
        {
            /// <summary>
            /// Gets or sets subtitle.
            /// </summary>
            public string subtitle { get; set; }

            /// <summary>
            /// Gets or sets UI type.
            /// </summary>
            public UIType uiType { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether loading (loop) image source is shown or not.
            /// </summary>
            public bool flagLoading { get; set; } = false;
        }

        /// <summary>
        /// Get text from different input type.
        /// </summary>
        /// <param name="type">text type.</param>
        /// <returns>result text.</returns>
        public static string Text(TextType type)
        {
            // Most cases return the string for one fixed key. Only BtDeviceList, SetupSurround and
            // PushDirectMessage do more than a single lookup.
            switch (type)
            {
                case TextType.BtDeviceList:
                    // The list string is used as a format pattern, and the localized Bluetooth
                    // name fills its {0} placeholder. If the looked-up pattern contained a higher
                    // index such as {1}, string.Format would throw FormatException.
                    return string.Format(ResourceSettingHelper.Text("TV_SID_SPEAKER_MIX_SPEAKER_LIST"), ResourceSettingHelper.Text("COM_SID_BLUETOOTH_KR_BLUE"));
                case TextType.DisableSurround:
                    return ResourceSettingHelper.Text("COM_SID_DIABLE_SURROUND");
                case TextType.Disconnect:
                    return ResourceSettingHelper.Text("COM_TV_SID_DISCONNECT");
                case TextType.DisconnectContents:
                    return ResourceSettingHelper.Text("COM_TV_SID_MIX_WANT_DISCONNECT");
                case TextType.EditSurround:
                    return ResourceSettingHelper.Text("TV_SID_EDIT_SURROUDN");
                case TextType.SetupSurround:
                    // A fixed character, not a localized string, is inserted into the {0}
                    // placeholder of the setup text.
                    return string.Format(ResourceSettingHelper.Text("TV_SID_SPEAKER_SURROND_SUTUP"), "\uF00A");
                case TextType.TvSpeaker:
                    return ResourceSettingHelper.Text("SID_TV_SPEAKER");
                case TextType.BtAudioDevices:
                    return ResourceSettingHelper.Text("COM_TV_SID_BLUETOOTH_AUDIO_DEVICES_KR_LIST");
                case TextType.Optical:
                    return ResourceSettingHelper.Text("TV_SID_OPTICAL");
                case TextType.OpticalMixWithDeviceName:
                    return ResourceSettingHelper.Text("TV_SID_SOUND_MIX_OPTICAL");
                case TextType.AudioOut:
                    return ResourceSettingHelper.Text("TV_SID_AUDIO_OUT");
                case TextType.AudioOutOptical:
                    return ResourceSettingHelper.Text("TV_SID_AUDIO_OUT_OPTICAL");
                case TextType.GuideToTurnoffSoundMirroring:
                    return ResourceSettingHelper.Text("TV_SID_BULETOOTH_AUDIO_DEVICE_TURN_OFF_SOUND_MIRRORING");
                case TextType.Ok:
                    return ResourceSettingHelper.Text("COM_SID_OK");
                case TextType.Cancel:
                    return ResourceSettingHelper.Text("COM_SID_CANCEL");
                case TextType.DisconnectCompelete:
                    return ResourceSettingHelper.Text("TV_SID_MIX_IS_DISCONNECTED");
                case TextType.Failed:
                    return ResourceSettingHelper.Text("COM_IDWS_MOIP_SKYPE_FAILED");
                case TextType.AutoSetting:
                    return ResourceSettingHelper.Text("SID_AUTO_SETTING");
                case TextType.SetupGuide:
                    return ResourceSettingHelper.Text("COM_SID_SETUP_GUIDE");
                case TextType.PushDirectMessage:
                    // The key depends on the device: when FSSystemProperty.IsTheWall is true the
                    // WALL_ key is used, otherwise the TV_ key. The property is read again on each
                    // call.
                    if (FSSystemProperty.IsTheWall)
                    {
                        return ResourceSettingHelper.Text("WALL_SID_SOUND_WIRELESS_BANDWIDTH_MSG");
                    }
                    else
                    {
                        return ResourceSettingHelper.Text("TV_SID_SOUND_WIRELESS_BANDWIDTH_MSG");
                    }
                // Reached only for values outside the declared members, such as an integer cast to
                // TextType. The value is logged and an empty string is returned instead of
                // throwing.
                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }

        /// <summary>
        /// Get data from different input type.
        /// </summary>
        /// <param name="inputData">resource UI type.</param>
        /// <returns>result data.</returns>
        public static string Data(InputData inputData)
        {
            // A new preview is built on each call. The animation settings and the title are the
            // same for every UIType, so only the subtitle, the loading flag and the icons vary
            // with the input.
            ResourcePreview resource = new ResourcePreview();
            resource.extension.animation_support = false;
            resource.extension.focused_icon_animation_count = 1;
            resource.extension.focused_icon_animation_end_index = 0;
            resource.title = ResourceSettingHelper.Text("COM_BDP_SID_SOUND_MODE_TEXT");

            // inputData must not be null, because a null argument throws NullReferenceException
            // here. The subtitle is copied as given and may itself be null.
            resource.subtitle = inputData.subtitle;

            resource.extension.flag_loading = inputData.flagLoading;
            // Both icons start as the application resource root. Most cases then replace
            // focused_icon with a path under COMMON_UI_RES_PATH, while unfocused_icon gets a
            // relative path appended. As a result the root stays in focused_icon only for VL.
            resource.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            resource.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            // The loading icon is a directory plus the stem loading_whites_, with no index or
            // extension. When flagLoading is false, loading_icon is left unset.
            if (resource.extension.flag_loading)
            {
                resource.extension.loading_icon = LOADING_UI_RES_PATH + "loading_whites_";
            }

            switch (inputData.uiType)
            {
                case UIType.Tv:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_tv.png";
                    resource.unfocused_icon += "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_tv_n.png";
                    break;
                case UIType.BtAudioDevice:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_bluetooth.png";
                    resource.unfocused_icon += "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_btaudiodevice_n.png";
                    break;
                case UIType.BtAudioSpeaker:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_bluetoothspeaker.png";
                    resource.unfocused_icon += "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_btaudio_n.png";
                    break;
                case UIType.Optical:
                    // The optical icon depends on the subtitle text. If the caller passes exactly
                    // the localized Optical string, the opticalaudio1 pair is used. Any other
                    // subtitle, including null or the AudioOutOptical text, selects the
                    // opticalaudio focused icon and the audioout unfocused icon. The == comparison
                    // is ordinal, so the subtitle must match the string Text returns character for
                    // character.
                    if (resource.subtitle == Text(TextType.Optical))
                    {
                        resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_opticalaudio1.png";
                        resource.unfocused_icon += "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_opticalaudio1_n.png";
                    }
                    else
                    {
                        resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_opticalaudio.png";
                        resource.unfocused_icon += "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_audioout_n.png";
                    }

                    break;
                case UIType.Headphone:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_headphone.png";
                    resource.unfocused_icon += "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_headphone_n.png";
                    break;
                case UIType.Receiver:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_reveiver.png";
                    resource.unfocused_icon += "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_receiver_n.png";
                    break;
                case UIType.Ambient360:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_ambient360.png";
                    resource.unfocused_icon += "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_Ambient360_n.png";
                    break;
                case UIType.Radient360:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_radient360.png";
                    resource.unfocused_icon += "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_Radient360_n.png";
                    break;
                case UIType.Surround:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_surround.png";
                    resource.unfocused_icon += "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_surround_n.png";
                    break;
                case UIType.SoundBar:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_tvsoundbar.png";
                    resource.unfocused_icon += "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_soundbar_n.png";
                    break;
                case UIType.SurrondSoundBar:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_soundbar.png";
                    resource.unfocused_icon += "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_Soundbar+Surround_n.png";
                    break;
                case UIType.Speaker:
                    resource.focused_icon = COMMON_UI_RES_PATH + "r_icon_device_xl_speaker.png";
                    resource.unfocused_icon += "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_speaker_n.png";
                    break;
                // Here both icons are relative paths appended to the application resource root, so
                // the focused icon comes from the same folder as the unfocused one rather than
                // from COMMON_UI_RES_PATH.
                case UIType.VL:
                    resource.focused_icon += "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/r_icon_device_xl_vlspeaker.png";
                    resource.unfocused_icon += "Resource/settings/Quick Settings icons/Sound Output/Normal(2D)/soundoutput_vlspeaker_n.png";
                    break;
                // Only values outside the enum reach here. The partly filled resource is
                // discarded, and the caller gets an empty string instead of JSON.
                default:
                    FSLogger.Debug("Wrong type !!! : " + inputData.uiType.ToString());
                    return "";
            }

            // Nothing is cached, so each call rebuilds and re-serializes the preview.
            return JsonConvert.SerializeObject(resource);
        }
    }
}
