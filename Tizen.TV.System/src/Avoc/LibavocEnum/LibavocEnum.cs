using System.Runtime.InteropServices;

namespace Tizen.TV.System.Avoc.LibavocEnum
{
    /// <summary>
    /// What the picture and sound calls return. A check call answers with AVOC_ERROR_NONE when the
    /// item can be used.
    /// </summary>
    public enum AvocErrore
    {
        AVOC_ERROR_NONE = 0,
        /// <summary>The call failed.</summary>
        AVOC_ERROR = 1,
        AVOC_ERROR_INVALID_PARAMETER = 2,
        /// <summary>The mode does not apply to the current source.</summary>
        AVOC_ERROR_INVALID_MODE = 3,
        /// <summary>The call did not come while TV view is shown.</summary>
        AVOC_ERROR_NOT_FROM_TVVIEW = 4,
    }

    /// <summary>
    /// Picture modes. The numbers are those of the native list (LibavocOriginEnum
    /// avoc_picture_mode_e): the high bits hold a group and the low 16 bits an index inside it.
    /// </summary>
    public enum AvocPictureModee
    {
        AVOC_PICTURE_MODE_NONE = 0,
        AVOC_PICTURE_MODE_DYNAMIC = 65536,
        AVOC_PICTURE_MODE_STANDARD = 65537,
        AVOC_PICTURE_MODE_MOVIE = 65538,
        AVOC_PICTURE_MODE_CAL_NIGHT = 65539,
        AVOC_PICTURE_MODE_CAL_DAY = 65540,
        AVOC_PICTURE_MODE_ENTERTAINMENT = 65541,
        AVOC_PICTURE_MODE_NATURAL = 65542,
        AVOC_PICTURE_MODE_E2 = 65543,
        AVOC_PICTURE_MODE_RELAX = 65544,
        AVOC_PICTURE_MODE_MOVIE1 = 65545,
        AVOC_PICTURE_MODE_MOVIE2 = 65546,
        AVOC_PICTURE_MODE_GAME = 65547,
        AVOC_PICTURE_MODE_SENIOR = 65548,
        AVOC_PICTURE_MODE_SHOP_AND_MALL_VIDEO = 131072,
        AVOC_PICTURE_MODE_TERMINAL_VIDEO = 131073,
        AVOC_PICTURE_MODE_OFFICE_AND_SCHOOL_VIDEO = 131074,
        AVOC_PICTURE_MODE_VIDEO_WALL_VIDEO = 131075,
        AVOC_PICTURE_MODE_SHOP_AND_MALL_TEXT = 131076,
        AVOC_PICTURE_MODE_TERMINAL_TEXT = 131077,
        AVOC_PICTURE_MODE_OFFICE_AND_SCHOOL_TEXT = 131078,
        AVOC_PICTURE_MODE_VIDEO_WALL_TEXT = 131079,
        AVOC_PICTURE_MODE_CALIBRATION = 131080,
        AVOC_PICTURE_MODE_SDR_PLUS_VIDEO = 131081,
        AVOC_PICTURE_MODE_SDR_PLUS_TEXT = 131082,
        AVOC_PICTURE_MODE_HDR_PLUS_VIDEO = 131083,
        AVOC_PICTURE_MODE_HDR_PLUS_TEXT = 131084,
        AVOC_PICTURE_MODE_NON_VOLATILE_ALL = 196608,
        AVOC_PICTURE_MODE_BD_WISE = 262144,
        AVOC_PICTURE_MODE_BD_WISE_WEB = 262145,
        AVOC_PICTURE_MODE_HP = 262144,
        AVOC_PICTURE_MODE_HP_WEB = 262145,
        AVOC_PICTURE_MODE_SOCCER = 327680,
        AVOC_PICTURE_MODE_RUGBY = 327681,
        AVOC_PICTURE_MODE_HOCKEY = 327682,
        AVOC_PICTURE_MODE_AFRICAN_CINEMA = 327683,
        AVOC_PICTURE_MODE_INDIAN_CINEMA = 327684,
        AVOC_PICTURE_MODE_PERSIAN_CINEMA = 327685,
        AVOC_PICTURE_MODE_ART_APP = 327686,
        AVOC_PICTURE_MODE_SEE_COLOR = 327687,
        AVOC_PICTURE_MODE_AMBIENT = 327688,
        AVOC_PICTURE_MODE_STANDARD_HDR = 393216,
        AVOC_PICTURE_MODE_MOVIE_HDR = 393217,
        AVOC_PICTURE_MODE_CAL_NIGHT_HDR = 393218,
        AVOC_PICTURE_MODE_CAL_DAY_HDR = 393219,
        AVOC_PICTURE_MODE_SDR_PLUS = 393220,
        AVOC_PICTURE_MODE_HDR_PLUS = 393221,
        AVOC_PICTURE_MODE_GAME_HDR = 393222,
        AVOC_PICTURE_MODE_DYNAMIC_PC = 65541,
        AVOC_PICTURE_MODE_STANDARD_PC = 458753,
        AVOC_PICTURE_MODE_GAME_PC = 458754,
        AVOC_PICTURE_MODE_DYNAMIC_PC_HDR = 458755,
        AVOC_PICTURE_MODE_STANDARD_PC_HDR = 458756,
        AVOC_PICTURE_MODE_GAME_PC_HDR = 458757,
        AVOC_PICTURE_MODE_ALL = 524288,
        AVOC_PICTURE_MODE_MASK = 16711680,
        AVOC_PICTURE_MODE_MAX = 16777215,

        /// <summary>
        /// Modes the settings screens name that the native list above does not hold. Each is
        /// numbered on from the last value of the group it belongs to (group 1 for the plain
        /// modes, group 6 for the HDR, HLG, SDR10 and Dolby Vision ones).
        /// </summary>
        AVOC_PICTURE_MODE_THX = 65549,
        AVOC_PICTURE_MODE_APP = 65550,
        AVOC_PICTURE_MODE_INSTALL = 65551,
        AVOC_PICTURE_MODE_IFICIO = 65552,
        AVOC_PICTURE_MODE_AIPICTURE_DYNAMIC = 65553,
        AVOC_PICTURE_MODE_FILMMAKER_GAME = 65554,
        AVOC_PICTURE_MODE_HDR10_PLUS_GAME = 393223,
        AVOC_PICTURE_MODE_DOLBYVISION_HDR_MOVIE = 393224,
        AVOC_PICTURE_MODE_DOLBYVISION_HDR_GAME = 393225,
        AVOC_PICTURE_MODE_HLG_FILMMAKER_DYNAMIC = 393226,
        AVOC_PICTURE_MODE_HLG_FILMMAKER_MOVIE = 393227,
        AVOC_PICTURE_MODE_HLG_FILMMAKER_AUTO = 393228,
        AVOC_PICTURE_MODE_HLG_FILMMAKER_GAME = 393229,
        AVOC_PICTURE_MODE_SDR10_DYNAMIC = 393230,
        AVOC_PICTURE_MODE_SDR10_MOVIE = 393231,
        AVOC_PICTURE_MODE_SDR10_GAME = 393232,

        /// <summary>
        /// The names the home screen's picture-quality menu gives to native values, with the
        /// numbers it states for them.
        /// </summary>
        PQM_CUSTOM_DYNAMIC = 65536,
        PQM_CUSTOM_STANDARD = 65537,
        PQM_CUSTOM_MONITOR_CUSTOMISED = 65538,
        PQM_CUSTOM_ATV_VIVID = 65541,
        PQM_CUSTOM_NATURAL = 65542,
        PQM_CUSTOM_USER = 65547,
        PQM_CUSTOM_STANDARD_FILMMAKER = 65548,
        PQM_CUSTOM_ATV_MOVIE = 393216,
        PQM_CUSTOM_ATV_STANDARD = 393217,
        PQM_CUSTOM_CINEMA = 393220,
        PQM_CUSTOM_ATV_CINEMA = 393221,
        PQM_CUSTOM_MONITOR_MOVIE = 393222,
        PQM_CUSTOM_MONITOR_STANDARD = 458753,
        PQM_CUSTOM_MONITOR_HDR1 = 458754,
        PQM_CUSTOM_ATV_FILMMAKER = 458757,
    }

    /// <summary>
    /// Where a setting goes: applied now only, stored, or both (applied and stored).
    /// </summary>
    public enum AvocSaveTypee
    {
        AVOC_SAVE_TYPE_CURRENT = 0,
        AVOC_SAVE_TYPE_STORE = 1,
        AVOC_SAVE_TYPE_MIRRORING = 2,
    }

    public enum AvocSettingOnOffe
    {
        AVOC_SETTING_OFF = 0,
        AVOC_SETTING_ON = 1,
    }

    public enum AvocGameModee
    {
        AVOC_GAME_MODE_OFF = 0,
        AVOC_GAME_MODE_ON = 1,
        AVOC_GAME_MODE_AUTO = 2,
    }

    /// <summary>
    /// Sound modes. The settings screens cast their own mode numbers to this type (standard 1,
    /// music 2, movie 3, clear voice 4, amplify 5, game 13, senior 14, optimized 16).
    /// </summary>
    public enum AvocAudioSoundModee
    {
        AVOC_AUDIO_SOUND_MODE_USER = 0,
        AVOC_AUDIO_SOUND_MODE_STANDARD = 1,
    }

    /// <summary>The HDR type of what is shown; 0 is no HDR.</summary>
    public enum AvocHDRTypee
    {
        AVOC_HDR_TYPE_HDR10 = 1,
        AVOC_HDR_TYPE_HDR10PLUS = 2,
        AVOC_HDR_TYPE_HLG = 3,
    }

    /// <summary>Color tone modes; the numbers are the native ones.</summary>
    public enum AvocColorToneModee
    {
    }

    /// <summary>Auto Motion Plus modes; the numbers are the native ones.</summary>
    public enum AvocAutoMotionPluse
    {
    }

    /// <summary>Digital sound output formats; the numbers are the native ones.</summary>
    public enum AvocAudioFormate
    {
    }

    /// <summary>Dynamic contrast (contrast enhancer) levels; the numbers are the native ones.</summary>
    public enum AvocDynamicContrastTypee
    {
    }

    /// <summary>Color space modes; the numbers are the native ones.</summary>
    public enum AvocColorSpaceTypee
    {
    }

    /// <summary>Auto volume modes; the numbers are the native ones.</summary>
    public enum AvocAutoVolumeTypee
    {
    }

    /// <summary>The color sensor information the native side fills.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AvocColorSensorInfos
    {
    }
}
