/*
 * Static UI settings: a screen scale ratio loaded lazily from a data file and the window size
 * derived from it, image resource paths, font sizes, a text color and bezier alpha functions. Most
 * getters rebuild their value on each read from RES_PREFIX and the high-contrast, enlarge and lite
 * flags, so changing the prefix or a flag affects later reads without any refresh call. Lite
 * devices get PNG backgrounds; others get .ktx files, which EdenImageView sends to the compressed
 * loader. Values set by static initializers are fixed at type initialization.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.NUI;
using Tizen.Tv.App.FirstScreen.Common;
using Color = Tizen.NUI.Color;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    public class GUIDef
    {
        internal static readonly float EPSINON = 0.00001f;

        /// <summary>
        /// Loaded lazily from DB.PATH_DATA + "ratio"; later reads return the cached ratio field.
        /// </summary>
        public static float SCALE_RATIO
        {
            get
            {
                if (ratio < 0)
                {
                    try
                    {
                        using (System.IO.Stream input = System.IO.File.Open(DB.PATH_DATA + "ratio", System.IO.FileMode.Open))
                        {
                            using (var reader = new System.IO.BinaryReader(input))
                            {
                                // BinaryReader reads 8 bytes as a little-endian double, which is
                                // narrowed to float.
                                ratio = (float)reader.ReadDouble();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // A missing, unreadable or too-short file falls back to 1.0, meaning no
                        // scaling.
                        ratio = 1.0f;
                    }
                }
                // A negative stored value is replaced by 1.0 as well, which also stops the file
                // from being read again.
                if (ratio < 0)
                {
                    ratio = 1.0f;
                }
                return ratio;
            }
        }
        /// <summary>
        /// -1 marks the ratio as not loaded; any non-negative value counts as loaded.
        /// </summary>
        private static float ratio = -1;
        /// <summary>
        /// Read on every access by the path and color getters below, so a change takes effect on
        /// the next read.
        /// </summary>
        public static bool HIGHCONTRAST_ON { get; set; } = false;
        public static bool ENLARGE_ON { get; set; } = false;

        /// <summary>
        /// The logical window shrinks as the ratio grows: ratio 1.5 gives (int)(1920 / 1.5) = 1280
        /// by 720, and ratio 2 gives 960 by 540.
        /// </summary>
        public static int WINDOW_WIDTH { get { return (int)(1920 / SCALE_RATIO); } }
        public static int WINDOW_HEIGHT { get { return (int)(1080 / SCALE_RATIO); } }

        /// <summary>
        /// Prepended to every path built under IMG_FOLDER or Resource/, and by EdenImageView.FixUrl
        /// to any URL not starting with "/". Each getter reads it again, so paths read before it is
        /// assigned contain its initial text.
        /// </summary>
        public static string RES_PREFIX = "<ROOT_NOT_SET>";

        public static int SYSTEM_ITEM_PADDING_LEFT = 40;
        public static int SYSTEM_ITEM_SPACING = 10;
        public static int SYSTEM_ITEM_WIDTH_N = 40;
        public static int SYSTEM_ITEM_HEIGHT_N = 40;
        public static int SYSTEM_ITEM_WIDTH_F = 265;
        public static int SYSTEM_ITEM_HEIGHT_F = 180;

        public static string IMG_FOLDER { get { return RES_PREFIX + "Resource/images/"; } }
        public static string IMG_FOLDER_KTX { get { return RES_PREFIX + "Resource/Ktx_images/"; } }
        /// <summary>
        /// Always the .ktx file, with no lite fallback, unlike the launcher backgrounds below.
        /// </summary>
        public static string EDEN_BG_SHADOW { get { return IMG_FOLDER_KTX + "eden_bg_shadow.etc_a.ktx"; } }
        public static string EDEN_LAUNCHER_BACKGROUND
        {
            get
            {
                // Lite devices get a PNG under IMG_FOLDER. Others get a .ktx file under
                // IMG_FOLDER_KTX, which EdenImageView routes to the compressed loader because the
                // path ends in "ktx".
                if (TIZEN_LITE_FLAG)
                {
                    return IMG_FOLDER + "eden_common_launcher_bg.png";
                }else
                {
                    return IMG_FOLDER_KTX + "eden_common_launcher_bg.etc_a.ktx";
                }
            }
        }
        public static string EDEN_LAUNCHER_BG
        {
            get
            {
                if (TIZEN_LITE_FLAG)
                {
                    return IMG_FOLDER + "eden_launcher_bg.png";
                }
                else
                {
                    return IMG_FOLDER_KTX + "eden_launcher_bg.etc_a.ktx";
                }
            }
        }
        public static string EDEN_BG_SHADOW_LAUNCHER { get { return IMG_FOLDER + "eden_bg_shadow_launcher.png"; } }
        public static string EDEN_LAUNCHER_SCROLL_SHADOW { get { return IMG_FOLDER + "eden_launcher_scrollshadow_n.png"; } }
        public static string EDEN_LAUNCHER_SCROLL_SHADOW_HC { get { return IMG_FOLDER + "eden_launcher_scrollshadow_n_hc.png"; } }
        public static string EDEN_SYSTEM_DIVISION_LINE { get { return IMG_FOLDER + "eden_system_division_line.png"; } }
        public static string EDEN_SYSTEM_DIVISION_LINE_HC { get { return IMG_FOLDER + "eden_system_division_line_hc.png"; } }
        public static string EDEN_ACCELERATOR_TITLE_SHADOW { get { return IMG_FOLDER + "eden_thumbnail_normal_inline_dim.png"; } }

        public static string LAUNCHER_TILE_BG_SYSTEM_F { get { return IMG_FOLDER + "eden_launcher_tile_bg_system_f.png"; } }
        public static string LAUNCHER_TILE_GRADIENT_F { get { return IMG_FOLDER + "eden_launcher_tile_shadow_f.png"; } }
        public static string LAUNCHER_TILE_GRADIENT_N { get { return IMG_FOLDER + "eden_launcher_tile_shadow_n.png"; } }
        /// <summary>
        /// HIGHCONTRAST_ON swaps in an _hc image for the focused shadow only; the normal shadow has
        /// no high-contrast variant.
        /// </summary>
        public static string LAUNCHER_TILE_SHADOW_F { get { return IMG_FOLDER + ( HIGHCONTRAST_ON ? "dropshadow_launcher_focused_hc.png" : "dropshadow_launcher_focused.png"); } }
        public static string LAUNCHER_TILE_SHADOW_N { get { return IMG_FOLDER + "dropshadow_launcher_normal.png"; } }
        /// <summary>
        /// The same choice applies to the .9.png files, which NUI loads as nine-patch images that
        /// stretch without distorting their borders.
        /// </summary>
        public static string LAUNCHER_TILE_SHADOW_F_9 { get { return IMG_FOLDER + (HIGHCONTRAST_ON ? "dropshadow_launcher_focused_hc.9.png" : "dropshadow_launcher_focused.9.png"); } }
        public static string LAUNCHER_TILE_SHADOW_N_9 { get { return IMG_FOLDER + "dropshadow_launcher_normal.9.png"; } }

        public static string ACCELERATOR_TILE_LOCK_ICON { get { return IMG_FOLDER + "store_icon_lock.png"; } }

        /// <summary>
        /// In high contrast both arrow getters return absolute system paths, which FixUrl keeps
        /// unchanged because they start with "/". Otherwise the arrows resolve under IMG_FOLDER.
        /// </summary>
        public static string LAUNCHER_TILE_INDICATOR_ARROW { get { return HIGHCONTRAST_ON ? "/usr/share/resources/image/icon/r_icon_arrow_b/r_icon_xs_arrow_d_b.png" : IMG_FOLDER+"eden_launcher_arrow_down.png"; } }
        public static string ACCELERATOR_TILE_INDICATOR_ARROW { get { return HIGHCONTRAST_ON ? "/usr/share/resources/image/icon/r_icon_arrow_b/r_icon_xs_arrow_t_b.png" : IMG_FOLDER+"eden_launcher_arrow_up.png"; } }

        public static string IMG_GROUP_DIVIDER { get { return IMG_FOLDER + "eden_section_division_line.png"; } }
        public static string IMG_GROUP_DIVIDER_HC { get { return IMG_FOLDER + "eden_section_division_line_hc.png"; } }
        public static string IMG_ITEM_DIVIDER { get { return IMG_FOLDER + "eden_tile_division_line.png"; } }
        public static string IMG_ITEM_DIVIDER_HC { get { return IMG_FOLDER + "eden_tile_division_line_hc.png"; } }

        /// <summary>
        /// Absolute system icon paths that do not depend on RES_PREFIX; callers choose the
        /// _HIGHCONTRAST pair themselves.
        /// </summary>
        public static string IMG_LEFT_ARROW { get { return "/usr/share/resources/image/icon/r_icon_arrow/r_icon_xs_arrow_l.png"; } }
        public static string IMG_RIGHT_ARROW { get { return "/usr/share/resources/image/icon/r_icon_arrow/r_icon_xs_arrow_r.png"; } }
        public static string IMG_LEFT_ARROW_HIGHCONTRAST { get { return "/usr/share/resources/image/icon/r_icon_arrow_b/r_icon_xs_arrow_l_b.png"; } }
        public static string IMG_RIGHT_ARROW_HIGHCONTRAST { get { return "/usr/share/resources/image/icon/r_icon_arrow_b/r_icon_xs_arrow_r_b.png"; } }

        //ACCELERATOR
        public static string IMG_ACCELERATOR_BG
        { 
            get
            {
                // The same lite PNG versus .ktx choice as the launcher backgrounds.
                if (TIZEN_LITE_FLAG)
                {
                    return IMG_FOLDER + "eden_common_bg.png";
                }
                else
                {
                    return IMG_FOLDER_KTX + "eden_common_bg.etc_a.ktx";
                }
            }
        }
        public static string IMG_ACCELERATOR_COLORPICK { get { return IMG_FOLDER + "eden_colorpick_bg.png"; } }
        public static string IMG_LAU6 { get { return IMG_FOLDER + "lau6.jpg"; } }

        public static string IMG_EDEN_BTN_OPTION_N { get { return IMG_FOLDER + "eden_btn_option_n.png"; } }

        /// <summary>
        /// Built from RES_PREFIX directly, which yields the same folder as IMG_FOLDER.
        /// </summary>
        public static string EDEN_FUNCTION_ICON_BG_N { get { return RES_PREFIX + "Resource/images/eden_funtion_icon_bg_n.png"; } }
        public static string EDEN_FUNCTION_ICON_BG_F { get { return RES_PREFIX + "Resource/images/eden_funtion_icon_bg_f.png"; } }
        public static string EDEN_FUNCTION_ICON_BG_S { get { return RES_PREFIX + "Resource/images/eden_funtion_icon_bg_s.png"; } }

        public static string IMG_EDEN_BTN_OPTION_F { get { return IMG_FOLDER + "eden_btn_option_f.png"; } }

        /// <summary>
        /// High contrast uses 9x9 dot images instead of 10x10 for both the normal and focused dots;
        /// the out dot uses one image in both modes.
        /// </summary>
        public static string PAGINATION_N { get { return RES_PREFIX + "Resource/settings/Pagination/" + ( HIGHCONTRAST_ON ? "c_paganation_small_dot_normal_9x9.png" : "c_paganation_small_dot_normal_10x10.png"); } }
        public static string PAGINATION_F { get { return RES_PREFIX + "Resource/settings/Pagination/" + (HIGHCONTRAST_ON ? "c_pagination_highcontast_small_dot_focus_9x9.png" : "c_paganation_small_dot_focus_10x10.png"); } }
        public static string PAGINATION_OUT { get { return RES_PREFIX + "Resource/settings/Pagination/c_paganation_small_dot_normal_out_10x10.png"; } }

        public static string LAUNCHER_TILE_LOCK_N { get { return IMG_FOLDER + "eden_launcher_cptile_lock_n.png"; } }
        public static string LAUNCHER_TILE_LOCK_F { get { return IMG_FOLDER + "eden_launcher_cptile_lock_f.png"; } }

        public static string R_ICON_CONVERGENCE_L_ACCESSORY { get { return RES_PREFIX + "Resource/source/accelerator/default/r_icon_convergence_l_accessory.png"; } }
        public static string R_ICON_DEVICE_L_RVU { get { return RES_PREFIX + "Resource/source/accelerator/default/r_icon_device_l_rvu.png"; } }

        //% {0} = digit
        public static string NOTI_BADGE_BG_N { get { return RES_PREFIX + "Resource/notification/badge/eden_launcher_noti_badge_bg_n.png"; } }
        public static string NOTI_BADGE_BG_F { get { return RES_PREFIX + "Resource/notification/badge/eden_launcher_noti_badge_bg_f.png"; } }
        /// <summary>
        /// BadgeLabel fills the slot through string.Format with a single digit, so digit 7 gives
        /// eden_launcher_noti_badge_7_n.png.
        /// </summary>
        public static string NOTI_BADGE_DIGIT_N { get { return RES_PREFIX + "Resource/notification/badge/eden_launcher_noti_badge_{0}_n.png"; } }
        public static string NOTI_BADGE_DIGIT_F { get { return RES_PREFIX + "Resource/notification/badge/eden_launcher_noti_badge_{0}_f.png"; } }

        public static string LAUNCHER_ICON_HAMBURGER { get { return IMG_FOLDER + (HIGHCONTRAST_ON ? "eden_lt_icon_ham_hc.png" : "eden_lt_icon_ham.png"); } }

        /// <summary>
        /// EdenImageView.FixUrl returns this in place of a missing file when a tile is given.
        /// </summary>
        public static string IMG_BAD { get { return IMG_FOLDER + "bad.png"; } }

        /// <summary>
        /// White in high contrast; otherwise the opaque color 0x111111 converted by Hex2Color.
        /// </summary>
        public static Color TEXT_COLOR_AD { get { return HIGHCONTRAST_ON ? Color.White : Tizen.TV.NUI.Utility.Hex2Color(0x111111, 1f); } }
        /// <summary>
        /// 1.2 when ENLARGE_ON is set, else 1. Each FONT_SIZE getter multiplies by it and
        /// truncates, so when enlarged 17 becomes (int)20.4 = 20 and 23 becomes 27.
        /// </summary>
        public static float FONT_ENLARGE_RATIO { get { return ENLARGE_ON ? 1.2f : 1f; } }
        public static int FONT_SIZE_16 { get { return (int)(16 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_17 { get { return (int)(17 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_20 { get { return (int)(20 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_22 { get { return (int)(22 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_23 { get { return (int)(23 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_24 { get { return (int)(24 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_25 { get { return (int)(25 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_26 { get { return (int)(26 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_27 { get { return (int)(27 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_30 { get { return (int)(30 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_31 { get { return (int)(31 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_32 { get { return (int)(32 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_34 { get { return (int)(34 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_35 { get { return (int)(35 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_36 { get { return (int)(36 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_46 { get { return (int)(46 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_52 { get { return (int)(52 * FONT_ENLARGE_RATIO); } }
        public static int FONT_SIZE_74 { get { return (int)(74 * FONT_ENLARGE_RATIO); } }


        public static bool COLOR_PICK_ENABLE {
            get
            {
                // Color picking is enabled only on devices that are not lite.
                return !TIZEN_LITE_FLAG;
            }
        }
        /// <summary>
        /// Null until TIZEN_LITE_FLAG is first read; it then holds the cached system answer.
        /// </summary>
        private static bool? tizen_lite_flag = null;
        public static bool TIZEN_LITE_FLAG
        {
            get
            {
                // SystemProperty.IsTizenLite is queried only once; later reads return the cached
                // value.
                if (!tizen_lite_flag.HasValue)
                {
                    tizen_lite_flag = SystemProperty.IsTizenLite;
                }
                return tizen_lite_flag.Value;
            }
        }

        /// <summary>
        /// Evaluated once during type initialization, which reads TIZEN_LITE_FLAG at that point: 2
        /// on lite devices, 3 otherwise. tizen_lite_flag is declared above, so its null initializer
        /// runs first and cannot wipe the value cached here.
        /// </summary>
        public static int PREVIEW_ITEM_CACHE_SIZE = TIZEN_LITE_FLAG ? 2 : 3;
        /// <summary>
        /// Millisecond duration that FSPhysicsAnimation gives its plain Animation on lite devices,
        /// read each time one is constructed.
        /// </summary>
        public static int TIZEN_LITE_ANIMATION_DURATION = 16;

        /// <summary>
        /// Each pair holds the cubic bezier control points (x1, y1) and (x2, y2) between fixed
        /// endpoints (0,0) and (1,1); each function is created once and shared. Control y values
        /// above 1, as in ELASTIC, ELASTIC_PRICIPLE, FOCUS_OUT and IN_OUT, push progress past 1, so
        /// the animated value overshoots and settles back.
        /// </summary>
        public static readonly AlphaFunction ALPHAFUNCTION_ELASTIC = new AlphaFunction(new Vector2(0.348f, 1.796f), new Vector2(0.013f, 1f));//bezier
        public static readonly AlphaFunction ALPHAFUNCTION_BASIC = new AlphaFunction(new Vector2(0.3f, 0f), new Vector2(0f, 1f));//bezier
        public static readonly AlphaFunction ALPHAFUNCTION_ELASTIC_PRICIPLE = new AlphaFunction(new Vector2(0.21f, 2f), new Vector2(0.14f, 1f));//bezier
        public static readonly AlphaFunction ALPHAFUNCTION_FOCUS_OUT = new AlphaFunction(new Vector2(0.26f, 0.6f), new Vector2(0f, 1.15f));//bezier
        public static readonly AlphaFunction ALPHAFUNCTION_IN_OUT = new AlphaFunction(new Vector2(0.21f, 1.61f), new Vector2(0.55f, 1.17f));//bezier
        /// <summary>
        /// BREATH_IN, OUT and BASIC keep their control y values within 0 to 1, so they ease without
        /// overshooting.
        /// </summary>
        public static readonly AlphaFunction ALPHAFUNCTION_BREATH_IN = new AlphaFunction(new Vector2(0.5f,0f), new Vector2( 0.7f,1f));//bezier
        public static readonly AlphaFunction ALPHAFUNCTION_OUT = new AlphaFunction(new Vector2(0.19f, 1f), new Vector2(0.22f, 1f));//bezier
    }
}
