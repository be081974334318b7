/*
 * Holds the app's global UI settings as static members: mode flags, animation curves, resource
 * paths, window sizes, spacings, font sizes and voice-control keys. Most getters compute their
 * value on every read from RES_PREFIX and from flags such as HIGHCONTRAST_ON, THE_WALL_FLAG,
 * STYLE_ONLY_PREVIEW and TIZEN_LITE_FLAG, so changing a flag changes later reads but not values
 * already taken. Platform flags are queried once and cached in nullable backing fields.
 * GetPaddingInfo loads ratios and paddings from a JSON file under RES_PREFIX. RES_PREFIX must be
 * assigned before GetPaddingInfo runs, and GetPaddingInfo must run before the first non-wall read
 * of the launcher or accelerator scale ratio, because that read caches its value.
 */
using System.IO;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.NUI;
using Newtonsoft.Json.Linq;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public class GUIDef
    {
        internal static readonly float EPSINON = 0.00001f;
        /// <summary>
        /// These mode switches are settable at any time, and the getters below read them on each
        /// access.
        /// </summary>
        public static bool HIGHCONTRAST_ON { get; set; } = false;
        public static bool IS_THEME_MODE { get; set; } = false;
        public static bool ADDITEM_SKIP_ON { get; set; } = false;
        public static bool ENLARGE_ON { get; set; } = false;
        /// <summary>
        /// Evaluated once during type initialization: 2 on Tizen Lite and 3 otherwise. It doesn't
        /// follow later flag changes, and because it is a plain field it can be reassigned.
        /// </summary>
        public static int PREVIEW_ITEM_CACHE_SIZE = (TIZEN_LITE_FLAG) ? 2 : 3;
        public static int TIZEN_LITE_ANIMATION_DURATION = 16;
        /// <summary>
        /// Every resource path below appends its suffix to this at read time, and the suffixes
        /// start with "Resource/", so the prefix must end with a path separator. Paths read before
        /// it is assigned contain the initial text.
        /// </summary>
        public static string RES_PREFIX = "<ROOT_NOT_SET>";
        public static Color THEME_COLOR { get; set; } = null;
        /// <summary>
        /// Each curve is a cubic Bezier given by its two control points. A y above 1, as in the
        /// elastic, focus-out and in-out curves, makes the animated value overshoot its target
        /// before settling.
        /// </summary>
        public static readonly AlphaFunction ALPHAFUNCTION_ELASTIC = new AlphaFunction(new Vector2(0.348f, 1.796f), new Vector2(0.013f, 1.0f));
        public static readonly AlphaFunction ALPHAFUNCTION_BASIC = new AlphaFunction(new Vector2(0.3f, 0f), new Vector2(0f, 1f));
        public static readonly AlphaFunction ALPHAFUNCTION_ELASTIC_PRINCIPLE = new AlphaFunction(new Vector2(0.21f, 2f), new Vector2(0.54f, 1f));
        public static readonly AlphaFunction ALPHAFUNCTION_BASIC_PRINCIPLE = new AlphaFunction(new Vector2(0.3f, 0f), new Vector2(0.15f, 1f));
        public static readonly AlphaFunction ALPHAFUNCTION_FOCUS_OUT = new AlphaFunction(new Vector2(0.26f, 0.6f), new Vector2(0f, 1.15f));
        public static readonly AlphaFunction ALPHAFUNCTION_IN_OUT = new AlphaFunction(new Vector2(0.21f, 1.61f), new Vector2(0.55f, 1.17f));
        public static readonly AlphaFunction ALPHAFUNCTION_BREATH_IN = new AlphaFunction(new Vector2(0.5f, 0f), new Vector2(0.7f, 1f));
        public static readonly AlphaFunction ALPHAFUNCTION_OUT = new AlphaFunction(new Vector2(0.19f, 1f), new Vector2(0.22f, 1f));
        public static bool HAMBURGER_ENABLE { get; set; } = true;
        public static bool WINDOW_CONTROL_ENABLE { get; set; } = true;
        public static bool STYLE_ONLY_PREVIEW { get; set; } = false;

        public static bool THE_WALL_FLAG
        {
            get
            {
                // The platform property is read on first access only and cached in the nullable
                // field, so the flag stays fixed from then on.
                if (!the_wall_flag.HasValue) { the_wall_flag = FSSystemProperty.IsTheWall; }
                return the_wall_flag.Value;
            }
        }
        private static bool? the_wall_flag = null;

        public static bool SHOW_IMAGE_SIZE_FLAG
        {
            get
            {
                if (!show_image_size.HasValue)
                {
                    // The file's existence is checked once, so creating or deleting it afterwards
                    // has no effect on this value.
                    show_image_size = File.Exists("/home/owner/share/showimagesize");
                }
                return show_image_size.Value;
            }
        }
        private static bool? show_image_size = null;

        public static bool BRIGHT_BACKGROUND
        {
            get
            {
                // The bright-background setting follows the wall flag exactly.
                if (THE_WALL_FLAG) { return true; }
                else { return false; }
            }
        }

        /// <summary>
        /// Fixed at 1.0, unlike the launcher and accelerator ratios below.
        /// </summary>
        public static float SCALE_RATIO { get => 1.0f; }
        public static float SCALE_RATIO_FOR_LAUNCHER
        {
            get
            {
                // On the wall the ratio comes straight from the loaded launcher_ratio on every
                // read. It is neither cached nor reported, and the setter's value is ignored.
                if (THE_WALL_FLAG) { return LAUNCHER_RATIO; }//the_wall
                else
                {
                    // A negative cache means the ratio hasn't been computed yet. The first read
                    // takes LAUNCHER_RATIO (launcher_ratio 80 gives 0.8), falls back to 1.0 if
                    // that is negative, and records the result as a custom key. A read before
                    // GetPaddingInfo caches 1.0 from the default 100, and JSON values loaded later
                    // are not picked up.
                    if (ratio_launcher < 0)
                    {
                        ratio_launcher = LAUNCHER_RATIO;
                        if (ratio_launcher < 0) { ratio_launcher = 1.0f; }
                        Vdb.GetInstance().SetCustomKey("scale_ratio_launcher", ratio_launcher);
                    }
                    return ratio_launcher;
                }
            }
            set
            {
                // Overrides the cached ratio without reporting it. Setting a negative value makes
                // the next non-wall read recompute the ratio.
                ratio_launcher = value;
            }
        }
        private static float ratio_launcher = -1.0f;

        public static float SCALE_RATIO_FOR_ACCELERATOR
        {
            get
            {
                // On the wall, style-only preview uses preview_only_ratio and other modes use
                // preview_ratio; both are read fresh each time.
                if (THE_WALL_FLAG) { return STYLE_ONLY_PREVIEW ? ACCELERATOR_ONLY_RATIO : ACCELERATOR_RATIO; }//the_wall
                else
                {
                    // Uses the same lazy caching as the launcher ratio, but records the result
                    // under a different key.
                    if (ratio_accelerator < 0)
                    {
                        ratio_accelerator = ACCELERATOR_RATIO;
                        if (ratio_accelerator < 0) { ratio_accelerator = 1.0f; }
                        Vdb.GetInstance().SetCustomKey("scale_ratio", ratio_accelerator);
                    }
                    return ratio_accelerator;
                }
            }
            set
            {
                ratio_accelerator = value;
            }
        }
        private static float ratio_accelerator = -1.0f;

        public static int ROTATION
        {
            get
            {
                // The wall always reports rotation 0, whatever value was set.
                if (THE_WALL_FLAG) { return 0; }//the_wall
                else
                {
                    // The initial -1 means unset, so the first read settles on 0 and reports it.
                    if (rotation < 0)
                    {
                        rotation = 0;
                        Vdb.GetInstance().SetCustomKey("rotation", rotation);
                    }
                    return rotation;
                }
            }
            set
            {
                rotation = value;
                // Values above 3 wrap to 0, so 4 becomes 0. Negative values are stored as given
                // and turn into 0 on the next non-wall read.
                if (rotation > 3) { rotation = 0; }
            }
        }
        private static int rotation = -1;

        /// <summary>
        /// Both app checks compare the current package name on every read.
        /// </summary>
        public static bool AMBIENT_APP { get => (FSLogger.PackageName() == "org.tizen.ambientapp"); }
        public static bool FIRSTSCREEN_APP { get => (FSLogger.PackageName() == "com.quavilor.tv.csfs") || (FSLogger.PackageName() == "com.quavilor.tv.hotel.csfs"); }
        public static string WINDOW_AUX_HINT { get => AMBIENT_APP ? "4" : "1"; }
        public static string WINDOW_VIRTUAL_SCREEN { get => STYLE_ONLY_PREVIEW ? "Bottom_Center_60" : "Eden"; }
        public static string APP_TITLE { get; set; }
        public static string WALL_MODE { get; set; }
        /// <summary>
        /// An odd rotation swaps the axes: rotation 1 or 3 gives 1080×1920, and 0 or 2 gives
        /// 1920×1080.
        /// </summary>
        public static int WINDOW_WIDTH { get { return ROTATION % 2 == 0 ? 1920 : 1080; } }
        public static int WINDOW_HEIGHT { get { return ROTATION % 2 == 0 ? 1080 : 1920; } }
        /// <summary>
        /// Outside style-only preview, the base width (1211 on the wall, the window width
        /// otherwise) is divided by the scale ratio and truncated. For example, 1920 / 0.8 = 2400,
        /// so a ratio below 1 gives a wider logical width.
        /// </summary>
        public static int WINDOW_WIDTH_LAUNCHER { get { return STYLE_ONLY_PREVIEW ? WINDOW_WIDTH : (int)((THE_WALL_FLAG ? 1211 : WINDOW_WIDTH) / SCALE_RATIO_FOR_LAUNCHER); } }//the_wall
        public static int WINDOW_HEIGHT_LAUNCHER { get => 170; }
        /// <summary>
        /// Derived the same way with the accelerator ratio: a wall ratio of 0.9 gives (int)(1211 /
        /// 0.9) = 1345.
        /// </summary>
        public static int WINDOW_WIDTH_ACCELERATOR { get => STYLE_ONLY_PREVIEW ? WINDOW_WIDTH : (int)((THE_WALL_FLAG ? 1211 : WINDOW_WIDTH) / SCALE_RATIO_FOR_ACCELERATOR); } //the_wall
        public static int WINDOW_HEIGHT_ACCELERATOR { get => STYLE_ONLY_PREVIEW ? 348 : 490; }
        public static string IMG_FOLDER { get => RES_PREFIX + "Resource/images/"; }
        public static string IMG_FOLDER_KTX { get => RES_PREFIX + "Resource/Ktx_images/"; }

        /// <summary>
        /// Tizen Lite loads PNG files from the images folder, and other devices load KTX texture
        /// files from the Ktx_images folder.
        /// </summary>
        public static string EDEN_ACCELERATOR_BG { get => TIZEN_LITE_FLAG ? IMG_FOLDER + "eden_common_bg.png" : IMG_FOLDER_KTX + "eden_common_bg.etc_a.ktx"; }
        public static string EDEN_ACCELERATOR_BG_SHADOW { get => TIZEN_LITE_FLAG ? IMG_FOLDER + "eden_bg_shadow.png" : IMG_FOLDER_KTX + "eden_bg_shadow.etc_a.ktx"; }
        public static string EDEN_LAUNCHER_BG { get => TIZEN_LITE_FLAG ? IMG_FOLDER + "eden_launcher_bg.png" : IMG_FOLDER_KTX + "eden_launcher_bg.etc_a.ktx"; }
        public static string EDEN_LAUNCHER_BG_SHADOW { get => TIZEN_LITE_FLAG ? IMG_FOLDER + "eden_bg_shadow_launcher.png" : IMG_FOLDER_KTX + "eden_bg_shadow_launcher.etc_a.ktx"; }
        public static string EDEN_LAUNCHER_BACKGROUND { get => TIZEN_LITE_FLAG ? IMG_FOLDER + "eden_common_launcher_bg.png" : IMG_FOLDER_KTX + "eden_common_launcher_bg.etc_a.ktx"; }

        public static string EDEN_LAUNCHER_SCROLL_SHADOW { get => IMG_FOLDER + "eden_launcher_scrollshadow_n.png"; }

        public static string EDEN_LAUNCHER_SCROLL_SHADOW_HC { get => IMG_FOLDER + "eden_launcher_scrollshadow_n_hc.png"; }

        public static string EDEN_SYSTEM_DIVISION_LINE { get => IMG_FOLDER + "eden_system_division_line.png"; }
        public static string EDEN_SYSTEM_DIVISION_LINE_HC { get => IMG_FOLDER + "eden_system_division_line_hc.png"; }

        public static string EDEN_ACCELERATOR_TITLE_SHADOW { get => IMG_FOLDER + "eden_thumbnail_normal_inline_dim.png"; }

        public static string LAUNCHER_TILE_BG_SYSTEM_F { get => IMG_FOLDER + "eden_launcher_tile_bg_system_f.png"; }

        public static string LAUNCHER_TILE_GRADIENT_F { get => IMG_FOLDER + "eden_launcher_tile_shadow_f.png"; }
        public static string LAUNCHER_TILE_GRADIENT_N { get => IMG_FOLDER + "eden_launcher_tile_shadow_n.png"; }

        /// <summary>
        /// High-contrast variants are picked at read time, so toggling HIGHCONTRAST_ON changes the
        /// returned path on the next read.
        /// </summary>
        public static string LAUNCHER_TILE_SHADOW_F { get => IMG_FOLDER + (HIGHCONTRAST_ON ? "dropshadow_launcher_focused_hc.png" : "dropshadow_launcher_focused.png"); }
        public static string LAUNCHER_TILE_SHADOW_N { get => IMG_FOLDER + "dropshadow_launcher_normal.png"; }

        /// <summary>
        /// The .9.png suffix marks nine-patch images, which NUI stretches according to their border
        /// markers.
        /// </summary>
        public static string LAUNCHER_TILE_SHADOW_F_9 { get => IMG_FOLDER + (HIGHCONTRAST_ON ? "dropshadow_launcher_focused_hc.9.png" : "dropshadow_launcher_focused.9.png"); }
        public static string LAUNCHER_TILE_SHADOW_N_9 { get => IMG_FOLDER + "dropshadow_launcher_normal.9.png"; }


        public static string ACCELERATOR_TILE_LOCK_ICON { get => IMG_FOLDER + "store_icon_lock.png"; }
        /// <summary>
        /// In high contrast these arrows come from an absolute system icon path that doesn't depend
        /// on RES_PREFIX.
        /// </summary>
        public static string LAUNCHER_TILE_INDICATOR_ARROW { get => HIGHCONTRAST_ON ? "/usr/share/resources/image/icon/r_icon_arrow_b/r_icon_xs_arrow_d_b.png" : IMG_FOLDER + "eden_launcher_arrow_down.png"; }
        public static string ACCELERATOR_TILE_INDICATOR_ARROW { get => HIGHCONTRAST_ON ? "/usr/share/resources/image/icon/r_icon_arrow_b/r_icon_xs_arrow_t_b.png" : IMG_FOLDER + "eden_launcher_arrow_up.png"; }
        public static string IMG_GROUP_DIVIDER { get => IMG_FOLDER + "eden_section_division_line.png"; }
        public static string IMG_GROUP_DIVIDER_HC { get => IMG_FOLDER + "eden_section_division_line_hc.png"; }
        public static string IMG_ITEM_DIVIDER { get => IMG_FOLDER + "eden_tile_division_line.png"; }
        public static string IMG_ITEM_DIVIDER_HC { get => IMG_FOLDER + "eden_tile_division_line_hc.png"; }
        public static string IMG_LEFT_ARROW { get => "/usr/share/resources/image/icon/r_icon_arrow/r_icon_xs_arrow_l.png"; }
        public static string IMG_RIGHT_ARROW { get => "/usr/share/resources/image/icon/r_icon_arrow/r_icon_xs_arrow_r.png"; }
        public static string IMG_LEFT_ARROW_HIGHCONTRAST { get => "/usr/share/resources/image/icon/r_icon_arrow_b/r_icon_xs_arrow_l_b.png"; }
        public static string IMG_RIGHT_ARROW_HIGHCONTRAST { get => "/usr/share/resources/image/icon/r_icon_arrow_b/r_icon_xs_arrow_r_b.png"; }

        public static string IMG_ACCELERATOR_COLORPICK { get => IMG_FOLDER + "eden_colorpick_bg.png"; }
        public static string IMG_LAU6 { get => IMG_FOLDER + "lau6.jpg"; }

        public static string IMG_EDEN_BTN_OPTION_N { get => IMG_FOLDER + "eden_btn_option_n.png"; }
        public static string IMG_EDEN_BTN_OPTION_F { get => IMG_FOLDER + "eden_btn_option_f.png"; }
        public static string EDEN_FUNCTION_ICON_BG_N { get => IMG_FOLDER + "eden_funtion_icon_bg_n.png"; }
        public static string EDEN_FUNCTION_ICON_BG_F { get => IMG_FOLDER + "eden_funtion_icon_bg_f.png"; }
        public static string EDEN_FUNCTION_ICON_BG_S { get => IMG_FOLDER + "eden_funtion_icon_bg_s.png"; }

        /// <summary>
        /// High contrast or the wall selects the 9x9 dot images, and every other case uses the
        /// 10x10 ones.
        /// </summary>
        public static string PAGINATION_N { get => RES_PREFIX + "Resource/settings/Pagination/" + ((HIGHCONTRAST_ON || THE_WALL_FLAG) ? "c_paganation_small_dot_normal_9x9.png" : "c_paganation_small_dot_normal_10x10.png"); }
        public static string PAGINATION_F { get => RES_PREFIX + "Resource/settings/Pagination/" + ((HIGHCONTRAST_ON || THE_WALL_FLAG) ? "c_pagination_highcontast_small_dot_focus_9x9.png" : "c_paganation_small_dot_focus_10x10.png"); }
        public static string PAGINATION_OUT { get => RES_PREFIX + "Resource/settings/Pagination/c_paganation_small_dot_normal_out_10x10.png"; }

        public static string LAUNCHER_TILE_LOCK_N { get => IMG_FOLDER + "eden_launcher_cptile_lock_n.png"; }
        public static string LAUNCHER_TILE_LOCK_F { get => IMG_FOLDER + "eden_launcher_cptile_lock_f.png"; }

        public static string NOTI_BADGE_BG_N { get => RES_PREFIX + "Resource/notification/badge/eden_launcher_noti_badge_bg_n.png"; }
        public static string NOTI_BADGE_BG_F { get => RES_PREFIX + "Resource/notification/badge/eden_launcher_noti_badge_bg_f.png"; }
        /// <summary>
        /// A composite format string with a {0} slot. BadgeLabel.SetNumber fills such a template
        /// with one digit, which gives, for example, eden_launcher_noti_badge_7_n.png.
        /// </summary>
        public static string NOTI_BADGE_DIGIT_N { get => RES_PREFIX + "Resource/notification/badge/eden_launcher_noti_badge_{0}_n.png"; }
        public static string NOTI_BADGE_DIGIT_F { get => RES_PREFIX + "Resource/notification/badge/eden_launcher_noti_badge_{0}_f.png"; }
        public static string LAUNCHER_ICON_HAMBURGER { get => IMG_FOLDER + ((HIGHCONTRAST_ON || THE_WALL_FLAG) ? "eden_lt_icon_ham_hc.png" : "eden_lt_icon_ham.png"); }

        public static string IMG_BAD { get => IMG_FOLDER + "bad.png"; }

        public static string IMG_TOOLTIP { get => IMG_FOLDER + "img_ftp_tooltip.png"; }
        public static string IMG_TOOLTIP_REVERSE { get => IMG_FOLDER + "img_ftp_tooltip_reverse.png"; }

        public static string ACCELERATOR_TILE_INFO_ICON { get => IMG_FOLDER + "content_ic_info.png"; }
        public static string ACCELERATOR_TILE_INFO_ICON_ARROW { get => IMG_FOLDER + "content_indi_arrow_up.png"; }
        public static string THEME_MAPPING_JSON { get => RES_PREFIX + "Resource/json/theme_mapping.json"; }

        /// <summary>
        /// Text turns white in high contrast.
        /// </summary>
        public static Color TEXT_COLOR_AD { get => HIGHCONTRAST_ON ? Color.White : Utility.Hex2Color(0x111111, 1); }

        /// <summary>
        /// Reads size_wall.json on the wall and size_normal.json otherwise. If the file is missing
        /// nothing changes, so the ratios stay at 100 and the spacing getters return their
        /// fallbacks. Each call re-reads the file and overwrites all five loaded fields, so
        /// repeated calls don't compound the scaling.
        /// </summary>
        public static void GetPaddingInfo()
        {
            string configFilePath = null;
            if (THE_WALL_FLAG)
            {
                configFilePath = RES_PREFIX + "Resource/json/size_wall.json";
            }
            else
            {
                configFilePath = RES_PREFIX + "Resource/json/size_normal.json";
            }
            if (File.Exists(configFilePath))
            {
                FileInfo info = new FileInfo(configFilePath);
                string json = null;
                using (StreamReader reader = info.OpenText())
                {
                    json = reader.ReadToEnd();
                }
                FSLogger.Debug(json);
                // The three ratio keys and the two padding keys must be present. A padding given
                // as JSON null converts to null, which the checks below allow.
                JObject obj = JObject.Parse(json);
                preview_ratio = obj.GetValue("preview_ratio").ToObject<int>();
                preview_only_ratio = obj.GetValue("preview_only_ratio").ToObject<int>();
                launcher_ratio = obj.GetValue("launcher_ratio").ToObject<int>();

                preview_info = obj.GetValue("preview_padding").ToObject<PreviewPadding>();
                // A ratio below 100 scales each padding up by 100/ratio in integer arithmetic:
                // left_spacing 40 at ratio 80 becomes 40*100/80 = 50, and 10 at ratio 75 becomes
                // 1000/75 = 13 after truncation. A ratio of 100 or more leaves the values as read,
                // and a ratio of 0 makes the division throw DivideByZeroException.
                if (preview_info != null && preview_ratio < 100)
                {
                    preview_info.left_spacing = preview_info.left_spacing * 100 / preview_ratio;
                    preview_info.near_devide = preview_info.near_devide * 100 / preview_ratio;
                    preview_info.normal_spacing = preview_info.normal_spacing * 100 / preview_ratio;
                }
                launcher_info = obj.GetValue("launcher_padding").ToObject<LauncherPadding>();
                // Launcher paddings get the same 100/ratio scaling using launcher_ratio.
                // preview_only_ratio scales nothing and only feeds ACCELERATOR_ONLY_RATIO.
                if (launcher_info != null && launcher_ratio < 100)
                {
                    launcher_info.left_spacing = launcher_info.left_spacing * 100 / launcher_ratio;
                    launcher_info.near_devide_left = launcher_info.near_devide_left * 100 / launcher_ratio;
                    launcher_info.near_devide_right = launcher_info.near_devide_right * 100 / launcher_ratio;
                    launcher_info.near_scrollshadow_left = launcher_info.near_scrollshadow_left * 100 / launcher_ratio;
                    launcher_info.near_scrollshadow_right = launcher_info.near_scrollshadow_right * 100 / launcher_ratio;
                    launcher_info.system_spacing = launcher_info.system_spacing * 100 / launcher_ratio;
                    launcher_info.normal_spacing = launcher_info.normal_spacing * 100 / launcher_ratio;
                    launcher_info.near_focused = launcher_info.near_focused * 100 / launcher_ratio;
                }

            }
        }

        /// <summary>
        /// The property names match the keys inside preview_padding, which is how ToObject binds
        /// them.
        /// </summary>
        internal class PreviewPadding
        {
            public int left_spacing { get; set; }
            public int near_devide { get; set; }
            public int normal_spacing { get; set; }
        }
        /// <summary>
        /// Percentages that default to 100, which gives a ratio of 1.0 until GetPaddingInfo loads a
        /// file.
        /// </summary>
        private static int preview_ratio = 100;
        private static int preview_only_ratio = 100;
        private static int launcher_ratio = 100;
        private static PreviewPadding preview_info = null;
        internal class LauncherPadding
        {
            public int left_spacing { get; set; }
            public int near_devide_left { get; set; }
            public int near_devide_right { get; set; }
            public int near_scrollshadow_left { get; set; }
            public int near_scrollshadow_right { get; set; }
            public int system_spacing { get; set; }
            public int normal_spacing { get; set; }
            public int near_focused { get; set; }
        }
        private static LauncherPadding launcher_info = null;

        /// <summary>
        /// Each spacing returns a fixed default while its padding object hasn't been loaded.
        /// </summary>
        public static int ACCELERATOR_ITEM_SPACING { get => preview_info != null ? preview_info.normal_spacing : 10; }
        public static int ACCELERATOR_LEFT_SPACING { get => preview_info != null ? preview_info.left_spacing : 40; }
        public static int ACCELERATOR_GROUP_SPACING { get => preview_info != null ? preview_info.near_devide : 40; }
        public static int SYSTEM_ITEM_SPACING { get => launcher_info != null ? launcher_info.system_spacing : 10; }
        public static int LAUNCHER_LEFT_SPACING { get => launcher_info != null ? launcher_info.left_spacing : 30; }
        public static int LAUNCHER_ITEM_SPACING { get => launcher_info != null ? launcher_info.normal_spacing : 2; }
        public static float LAUNCHER_FOCUS_SPACING { get => launcher_info != null ? launcher_info.near_focused : 0; }

        /// <summary>
        /// Converts a percentage to a factor, so 80 becomes 0.8.
        /// </summary>
        public static float ACCELERATOR_RATIO { get => preview_ratio / 100f; }
        public static float ACCELERATOR_ONLY_RATIO { get => preview_only_ratio / 100f; }
        public static float LAUNCHER_RATIO { get => launcher_ratio / 100f; }

        /// <summary>
        /// In the moving state the background and items shift 30 units toward negative y.
        /// </summary>
        public static float LAUNCHER_BG_Y_NORMAL(bool moveState) => moveState ? -30 : 0;
        public static float LAUNCHER_BG_Y_UNFOCUSED { get => 48f; }

        public static float LAUNCHER_ITEM_Y_NORMAL(bool moveState) => moveState ? -30 : 0;
        /// <summary>
        /// On the wall outside style-only preview the unfocused item offset is 22; every other case
        /// uses 34.
        /// </summary>
        public static float LAUNCHER_ITEM_Y_UNFOCUSED { get => (THE_WALL_FLAG && !STYLE_ONLY_PREVIEW) ? 22f : 34f; } //the_wall
        public static float LAUNCHER_ITEM_Y_FOCUSED { get => 38f; }
        public static float LAUNCHER_ITEM_Y_SELECTED { get => 26f; }
        /// <summary>
        /// 38 − 26 = 12.
        /// </summary>
        public static float LAUNCHER_ITEM_Y_FOCUS_OFFSET { get => LAUNCHER_ITEM_Y_FOCUSED - LAUNCHER_ITEM_Y_SELECTED; }
        public static float LAUNCHER_ITEM_DIVIDER_Y_SPACING { get => -2f; }
        public static float LINEARVIEW_GROUP_DIVIDER_POSY_NORMAL { get => 0f; }
        // The wall's middle guide line, placed at 637 by the ViewController; it follows the unfocused launcher down.
        public static float WALL_GUIDELINE_POSY_NORMAL { get => 637f; }
        /// <summary>
        /// 637 + 22 = 659 on the wall outside style-only preview, and 637 + 34 = 671 otherwise.
        /// </summary>
        public static float WALL_GUIDELINE_POSY_UNFOCUSED { get => WALL_GUIDELINE_POSY_NORMAL + LAUNCHER_ITEM_Y_UNFOCUSED; }

        public const int PERIOD_0 = 0;
        public const int PERIOD_500 = 500;
        public const int PERIOD_667 = 667;

        public const string FONT_FAMILY_QUAVILOR_ONE_UI_400 = "QuavilorOneUI_400";
        public const string FONT_FAMILY_QUAVILOR_ONE_UI_600 = "QuavilorOneUI_600";

        // The voice app's vconf keys and the actions it writes there.
        public const string VOICE_CONTROL_ACTION = "memory/voice-app/voice_control_action";
        public const string VOICE_CONTROL_NUMBER = "memory/voice-app/voice_control_number";
        public const string VOICE_CONTROL_MOVE_LEFT_BY_N = "move_left_by_n";
        public const string VOICE_CONTROL_MOVE_RIGHT_BY_N = "move_right_by_n";
        public const string VOICE_CONTROL_PREVIOUS = "previous";
        public const string VOICE_CONTROL_NEXT = "next";

        public static int FUNCTION_ICON_WIDTH { get => 238; }
        public static int SETTING_ICON_6_WIDTH { get => 290; }
        public static int SETTING_ICON_7_WIDTH { get => STYLE_ONLY_PREVIEW ? 242 : 252; }
        public static int SETTING_ICON_8_WIDTH { get => STYLE_ONLY_PREVIEW ? 210 : 220; }
        public static int LIVETV_DEFAULT_CH_WIDTH { get => 225; }

        public static float FONT_ENLARGE_RATIO { get => ENLARGE_ON ? 1.2f : 1.0f; }
        /// <summary>
        /// Multiplies by 1.2 when ENLARGE_ON is set and truncates, so 25 gives 30 and 17 gives
        /// (int)20.4 = 20. Each FONT_SIZE_n property below equals FontSize(n).
        /// </summary>
        public static int FontSize(int size) { return ((int)(size * FONT_ENLARGE_RATIO)); }
        public static int FONT_SIZE_16 { get => (int)(16 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_17 { get => (int)(17 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_18 { get => (int)(18 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_20 { get => (int)(20 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_22 { get => (int)(22 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_23 { get => (int)(23 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_24 { get => (int)(24 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_25 { get => (int)(25 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_26 { get => (int)(26 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_27 { get => (int)(27 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_30 { get => (int)(30 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_31 { get => (int)(31 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_32 { get => (int)(32 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_34 { get => (int)(34 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_35 { get => (int)(35 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_36 { get => (int)(36 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_40 { get => (int)(40 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_46 { get => (int)(46 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_52 { get => (int)(52 * FONT_ENLARGE_RATIO); }
        public static int FONT_SIZE_74 { get => (int)(74 * FONT_ENLARGE_RATIO); }

        /// <summary>
        /// Color picking stays off on Tizen Lite and on the wall.
        /// </summary>
        public static bool COLOR_PICK_ENABLE { get { return !TIZEN_LITE_FLAG && !THE_WALL_FLAG; } }//the_wall
        public static bool TIZEN_LITE_FLAG
        {
            get
            {
                // Uses the same read-once caching as THE_WALL_FLAG.
                if (!tizen_lite_flag.HasValue) { tizen_lite_flag = FSSystemProperty.IsTizenLite; }
                return tizen_lite_flag.Value;
            }
        }
        /// <summary>
        /// Static initializers run in textual order, so this null assignment runs after
        /// PREVIEW_ITEM_CACHE_SIZE's initializer has already read TIZEN_LITE_FLAG. The flag is
        /// therefore queried again on its next read.
        /// </summary>
        private static bool? tizen_lite_flag = null;
    }
}
