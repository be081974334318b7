/*
 * Picture modes whose values carry a group number in bits 16 to 23 and a position inside that
 * group in the low 16 bits. Groups start at multiples of 65536 (0x10000), and the named mask below
 * pulls the group out of any value.
 */
namespace Tizen.TV.System.Avoc.LibavocOriginEnum
{
/**
 * @brief Picture modes.
 */
    internal enum avoc_picture_mode_e
    {
        AVOC_PICTURE_MODE_NONE = 0,
        /// <summary>
        /// First group, 0x10000. For example, STANDARD is 65537 = 0x10001: masked, it gives 65536,
        /// and its low part is 1.
        /// </summary>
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
        /// <summary>
        /// Next group starts at 131072 = 0x20000.
        /// </summary>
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
        /// <summary>
        /// 196608 = 0x30000, a group value with a low part of zero.
        /// </summary>
        AVOC_PICTURE_MODE_NON_VOLATILE_ALL = 196608,
        AVOC_PICTURE_MODE_BD_WISE = 262144,
        AVOC_PICTURE_MODE_BD_WISE_WEB = 262145,
        /// <summary>
        /// HP and HP_WEB reuse the BD_WISE values. Because the values repeat, Enum.ToString on
        /// 262144 may return either name, and a switch cannot have case labels for both.
        /// </summary>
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
        /// <summary>
        /// 16711680 = 0xFF0000. ANDing a mode with it keeps only the group, e.g. 393221 &amp; MASK
        /// = 393216.
        /// </summary>
        AVOC_PICTURE_MODE_MASK = 16711680,
        /// <summary>
        /// 0xFFFFFF, with all 24 used bits set, so it is above every other listed value.
        /// </summary>
        AVOC_PICTURE_MODE_MAX = 16777215
    };
}
