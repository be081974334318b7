using System;
using System.Runtime.InteropServices;
using Tizen.TV.System.Avoc.LibavocEnum;
using Tizen.TV.System.Avoc.LibavocOriginEnum;
using Tizen.TV.System.Avoc.LibavocBdOriginEnum;
using AvocBdEnum = Tizen.TV.System.Avoc.LibavocBdEnum;

public static partial class Interop
{
    /// <summary>
    /// The picture and sound settings service. The leading int of the picture calls selects the
    /// window (0 is the main one). Events are registered by signal name and come back with an id.
    /// </summary>
    internal static class Avocd
    {
        [DllImport(Libraries.Avoc)]
        internal static extern long avoc_register_callback_id(string signalName, Tizen.TV.System.Avoc.Avocd.AvocCallback callback, IntPtr userData);

        [DllImport(Libraries.Avoc)]
        internal static extern void avoc_unregister_callback_id(long id);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_check_senior_mode();

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_check_picture_mode(int window);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_check_picture_mode_by_mode(int window, AvocPictureModee mode);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_check_game_mode(int window);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_check_game_boost();

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_check_sound_mode();

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_check_sound_mode_by_mode(avoc_audio_sound_mode_e mode);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_set_welcome_mode(avoc_setting_on_off_e onOff);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_picture_mode(int window, out AvocPictureModee mode, avoc_save_type_e saveType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_set_picture_mode(int window, AvocPictureModee mode, avoc_save_type_e saveType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_game_mode(int window, avoc_save_type_e saveType, out AvocGameModee mode);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_set_game_mode(int window, avoc_save_type_e saveType, avoc_game_mode_e mode);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_set_sound_mode(avoc_audio_sound_mode_e mode, avoc_save_type_e saveType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_sound_mode(out AvocAudioSoundModee mode, avoc_save_type_e saveType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_set_senior_mode(avoc_setting_on_off_e onOff);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_senior_mode(out AvocSettingOnOffe onOff);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_set_game_boost(avoc_setting_on_off_e onOff, avoc_save_type_e saveType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_game_boost(out AvocSettingOnOffe onOff);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_hdr_status(out AvocSettingOnOffe onOff);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_color_sensor_info(out AvocColorSensorInfos colorSensor);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_set_art_mode_condition(int condition, int value);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_color_sensor_data(int info, out int value);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_check_color_tone(int window);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_check_color_tone_mode(int window, AvocColorToneModee mode);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_set_color_tone_mode(int window, AvocColorToneModee mode, avoc_save_type_e saveType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_color_tone_mode(int window, out AvocColorToneModee mode, avoc_save_type_e saveType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_check_auto_motion_plus(int window);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_set_auto_motion_plus(int window, AvocAutoMotionPluse motion, avoc_save_type_e saveType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_auto_motion_plus(int window, out AvocAutoMotionPluse motion, avoc_save_type_e saveType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_check_audio_format(AvocAudioFormate format);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_audio_format(out AvocAudioFormate format);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_set_audio_format(AvocAudioFormate format);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_set_ai_illumination(int onOff, avoc_save_type_e saveType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_ai_illumination(out int onOff);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_check_ai_illumination();

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_set_ai_audio_scene_based(int onOff, avoc_save_type_e saveType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_ai_audio_scene_based(out int onOff);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_check_ai_audio_scene_based();

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_hdr_type(out AvocHDRTypee hdrType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_check_dynamic_contrast(int window);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_set_dynamic_contrast(int window, AvocDynamicContrastTypee value, AvocSaveTypee saveType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_dynamic_contrast(int window, out AvocDynamicContrastTypee value, AvocSaveTypee saveType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_check_color_space(int window);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_set_color_space(int window, AvocColorSpaceTypee value, AvocSaveTypee saveType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_color_space(int window, out AvocColorSpaceTypee value, AvocSaveTypee saveType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_set_auto_volume(AvocAutoVolumeTypee mode, AvocSaveTypee saveType);

        [DllImport(Libraries.Avoc)]
        internal static extern int avoc_get_auto_volume(out AvocAutoVolumeTypee mode, AvocSaveTypee saveType);
    }

    /// <summary>
    /// The BD player's video, audio and HDMI settings. Getters write the native value straight
    /// into the public enum; setters take the native enum.
    /// </summary>
    internal static class AvocBd
    {
        [DllImport(Libraries.AvocBd)]
        internal static extern int avoc_av_video_get_picture_mode(out AvocBdEnum.AvocAvVideoPictureModee type);

        [DllImport(Libraries.AvocBd)]
        internal static extern int avoc_av_video_set_picture_mode(avoc_av_video_picture_mode_e type);

        [DllImport(Libraries.AvocBd)]
        internal static extern int avoc_av_audio_get_digital_output(out AvocBdEnum.AvocAvAudioDigitalOutpute type);

        [DllImport(Libraries.AvocBd)]
        internal static extern int avoc_av_audio_set_digital_output(avoc_av_audio_digital_output_e type);

        [DllImport(Libraries.AvocBd)]
        internal static extern int avoc_av_audio_get_av_sync_delay(out int delay);

        [DllImport(Libraries.AvocBd)]
        internal static extern int avoc_av_audio_set_av_sync_delay(int delay);

        [DllImport(Libraries.AvocBd)]
        internal static extern int avoc_av_audio_get_dual_hdmi_audio_out_mode(out AvocBdEnum.AvocAvAudioDualHdmiAudioOute type);

        [DllImport(Libraries.AvocBd)]
        internal static extern int avoc_av_audio_set_dual_hdmi_audio_out_mode(avoc_av_audio_dual_hdmi_audio_out_e type);

        [DllImport(Libraries.AvocBd)]
        internal static extern int avoc_av_hdmi_convert_graphic_to_hdr([MarshalAs(UnmanagedType.U1)] bool on);

        [DllImport(Libraries.AvocBd)]
        internal static extern int avoc_av_hdmi_get_sink_eden_ui_supported(avoc_av_hdmi_out_port_e port, out int info);

        [DllImport(Libraries.AvocBd)]
        internal static extern int avoc_av_hdmi_current_hdr_mode(avoc_av_hdmi_out_port_e port, out int mode);

        [DllImport(Libraries.AvocBd)]
        internal static extern int avoc_av_video_set_hdr_mode(avoc_av_video_hdr_mode_e mode);

        [DllImport(Libraries.AvocBd)]
        internal static extern int avoc_av_hdmi_get_hdr_osd_overlay(out AvocBdEnum.AvocAvHdmiHdrOsdOverlaye mode);

        [DllImport(Libraries.AvocBd)]
        internal static extern int avoc_av_hdmi_set_hdr_osd_overlay(avoc_av_hdmi_hdr_osd_overlay_e mode);

        [DllImport(Libraries.AvocBd)]
        internal static extern int avoc_av_video_notice_recovering_resolution();

        [DllImport(Libraries.AvocBd)]
        internal static extern int avoc_av_video_set_graphic_hdr_conversion_type(avoc_av_graphic_hdr_conversion_type_e mode);
    }
}
