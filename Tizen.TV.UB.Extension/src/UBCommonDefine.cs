/*
 * Holds shared values for the UB extension and has no logic of its own. These are source-type
 * strings, a screen size, and enums for background, dim layer, tab and input source. There are
 * also string constants for package IDs, panel and view names, cache keys and settings-key paths.
 * Members marked const are copied into callers at compile time, so changing one means rebuilding
 * the assemblies that use it. Static readonly fields are read at run time. The few plain static
 * fields can be reassigned by any code.
 */
namespace Tizen.TV.UB.Extension
{
/// <summary>
/// Internal, so these strings are visible only inside this assembly.
/// </summary>
internal class SourceType
{
    public static readonly string CHANNEL_TYPE_RF = "RF";
    public static readonly string CHANNEL_TYPE_MBR = "MBR";
    public static readonly string CHANNEL_TYPE_IP = "IP";
}
/// <summary>
/// Plain static fields, not constants, so any code can overwrite the size that later readers see.
/// </summary>
public static class UBOSDDefine
{
    /// <summary>
    /// Width and height describe a 1920 by 1080 coordinate space.
    /// </summary>
    public static int SCREEN_W = 1920;
    public static int SCREEN_H = 1080;
}
public static class UBCommonDefine
{

/**
    * enum BackGroundType
    */
    public enum BackGroundType
    {
        /// <summary>
        /// With no explicit values these members number 0, 1 and 2 in order.
        /// </summary>
        eBgNone, // 背景（外） 常规
        eBgGray,
        eBgBlack, // 背景（外） 高对比度
    };
public enum DimType
    {
        /// <summary>
        /// Numbering starts at -1 for no dim, so eDimLoading is 0, eDimPopup is 1 and eDimTypeMax
        /// is 2, one past the last real dim type.
        /// </summary>
        eDimTypeNone = -1, ///<黑灰底蒙层
        eDimLoading,
        eDimPopup, ///<全屏弹出Popup发生时，对背景进行的蒙层，非Popup区域
        eDimTypeMax,
    }
    public enum TabType
    {
        /// <summary>
        /// As with DimType, -1 means no tab, and the real tabs run from 0 for ForYou to 4 for
        /// Music.
        /// </summary>
        TabType_None = -1,
        TabType_ForYou = 0,
        TabType_TVShows,
        TabType_Movies,
        TabType_Sports,
        TabType_Music,
    }
public enum Source_e
    {
        /// <summary>
        /// Every member has an explicit value, so reordering the list does not change any number.
        /// The values run without gaps from -1 to 31.
        /// </summary>
        SOURCE_TYPE_UNDEFINED = -1,
        SOURCE_TYPE_TV = 0,
        SOURCE_TYPE_AV1 = 1,
        SOURCE_TYPE_AV2 = 2,
        SOURCE_TYPE_AV3 = 3,
        SOURCE_TYPE_SVIDEO1 = 4,
        SOURCE_TYPE_SVIDEO2 = 5,
        SOURCE_TYPE_SVIDEO3 = 6,
        SOURCE_TYPE_COMP1 = 7,
        SOURCE_TYPE_COMP2 = 8,
        SOURCE_TYPE_COMP3 = 9,
        SOURCE_TYPE_PC1 = 10,
        SOURCE_TYPE_PC2 = 11,
        SOURCE_TYPE_PC3 = 12,
        SOURCE_TYPE_HDMI1 = 13,
        SOURCE_TYPE_HDMI2 = 14,
        SOURCE_TYPE_HDMI3 = 15,
        SOURCE_TYPE_HDMI4 = 16,
        SOURCE_TYPE_SCART1 = 17,
        SOURCE_TYPE_SCART2 = 18,
        SOURCE_TYPE_SCART3 = 19,
        SOURCE_TYPE_DVI1 = 20,
        SOURCE_TYPE_DVI2 = 21,
        SOURCE_TYPE_DVI3 = 22,
        /// <summary>
        /// Values 23 to 28 form a separate dual-view group after the single inputs.
        /// </summary>
        SOURCE_DUAL_VIEW_DTV = 23,
        SOURCE_DUAL_VIEW_HDMI = 24,
        SOURCE_DUAL_VIEW_AV = 25,
        SOURCE_DUAL_VIEW_SCART = 26,
        SOURCE_DUAL_VIEW_COMP = 27,
        SOURCE_DUAL_VIEW_PC = 28,
        SOURCE_TYPE_PLAYBACK = 29,
        SOURCE_TYPE_ANALYSIS = 30,
        SOURCE_TYPE_HYBRID_TV = 31
    }

/// <summary>
/// Compile-time constants, so the package IDs are copied into every assembly that references them.
/// </summary>
public const string PKG_NAME_UBF = "com.quavilor.tv.UniversalBrowse"; // UB frame app package name
public const string PKG_NAME_FORYOU = "com.quavilor.tv.UBForYou"; // UB For You panel app package name
public const string PKG_NAME_TVSHOW = "com.quavilor.tv.UBTVShow"; // UB TVShow panel app package name
public const string PKG_NAME_TVMOVIES = "com.quavilor.tv.UBMovies"; // UB Movie panel app package name
public const string PKG_NAME_MUSIC = "com.quavilor.tv.UBMusic"; // UB music panel app package name
public const string PKG_NAME_SPORTS = "com.quavilor.tv.UBSports"; // UB sports panel app package name
public const string PKG_NAME_UBDETAIL = "com.quavilor.tv.UBDetail"; // UB detail app package name

/// <summary>
/// A mutable static, unlike the const package IDs above, so it can be changed at run time.
/// </summary>
public static string EDEN_PACKAGE_ID = "com.quavilor.tv.csfs";

/// <summary>
/// PANEL_NAME_FORYOU and PANEL_NAME_TVSHOW hold the same strings as NAME_FORYOU and NAME_TVSHOW
/// further down.
/// </summary>
public const string PANEL_NAME_FORYOU = "ForYou";
public const string PANEL_NAME_TVSHOW = "TVShows";
public const string PANEL_NAME_TVMOVIES = "Movies";
public const string PANEL_NAME_MUSIC = "Music";
public const string PANEL_NAME_SPORTS = "Sports";

/// <summary>
/// A compile-time int; the code gives no unit for it.
/// </summary>
public const int MSN_TIME_MAX_VALUE = 1800000;

public static readonly string KEY_CACHE_FORYOU_RSP = "KEY_CACHE_FORYOU_RSP";

/// <summary>
/// Each cache key string equals its own field name.
/// </summary>
public static readonly string KEY_CACHE_FORYOU_CountryCode = "KEY_CACHE_FORYOU_CountryCode";
public static readonly string KEY_CACHE_FORYOU_Language = "KEY_CACHE_FORYOU_Language";
public static readonly string KEY_CACHE_FORYOU_ModelID = "KEY_CACHE_FORYOU_ModelID";
public static readonly string KEY_CACHE_FORYOU_IpControl = "KEY_CACHE_FORYOU_IpControl";
public static readonly string KEY_CACHE_FORYOU_LineupID = "KEY_CACHE_FORYOU_LineupID";
public static readonly string KEY_CACHE_FORYOU_HeadendID = "KEY_CACHE_FORYOU_HeadendID";
public static readonly string KEY_CACHE_FORYOU_DeviceType = "KEY_CACHE_FORYOU_DeviceType";

public static readonly string ERROR_NETWORK = "ERROR_NETWORK";

public static readonly string KPI_SERVICE_NAME4 = "18_universalbrowse";
public static readonly string KPI_SERVICE_NAME5 = "19_universalbrowse";
/// <summary>
/// A namespace-qualified type name kept as a string, outside this extension's namespace.
/// </summary>
public static readonly string UB_DETAILVIEW_CLASSNAME = "Tizen.TV.UB.CommonDetail.UBDetailView";

/// <summary>
/// Names ending in a dot, such as NAME_UBF_HEADER and the Main names, are base names plus a
/// trailing dot. NAME_FORYOU_MAIN_APPLIST is NAME_FORYOU_MAIN followed by "APPLIST", and the Sports
/// list names follow the same shape.
/// </summary>
public const string NAME_UBF = "UBF";
public const string NAME_UBF_HEADER = "UBF.Header.";
public const string NAME_FORYOU = "ForYou";
public const string NAME_FORYOU_MAIN = "ForYou.Main.";
public const string NAME_FORYOU_MAIN_APPLIST = "ForYou.Main.APPLIST";
public const string NAME_TVSHOW = "TVShows";
public const string NAME_TVSHOW_MAIN = "TVShows.Main.";
public const string NAME_MOVIES = "Movies";
public const string NAME_MOVIES_MAIN = "Movies.Main.";
public const string NAME_SPORTS = "Sports";
public const string NAME_SPORTS_MAIN = "Sports.Main.";
public const string NAME_SPORTS_MAIN_ONNOW_LIST = "Sports.Main.OnNow";
public const string NAME_SPORTS_MAIN_UPCOMING_LIST = "Sports.Main.UpComing";
public const string NAME_SPORTS_MAIN_JUSTMISSED_LIST = "Sports.Main.JustMissed";
public const string NAME_SPORTS_MAIN_RELATED_LIST = "Sports.Main.Related";
public const string NAME_SPORTS_MAIN_APP_LIST = "Sports.Main.App";
public const string NAME_MUSIC = "Music";
public const string NAME_MUSIC_MAIN = "Music.Main.";
public const string NAME_SETTINGS = "Settings";

/// <summary>
/// Unlike the other event-like strings, this value equals its own name.
/// </summary>
public const string EVENT_UBF_WINFOCUS_OUT = "EVENT_UBF_WINFOCUS_OUT"; // change status bar to win out channel focus event

/// <summary>
/// Settings-key paths are grouped by leading segment. The first groups begin with "db/", one begins
/// with "rtc/", and the last group begins with "memory/".
/// </summary>
public static readonly string VCONF_DB_COMSS_DUID = "db/comss/duid";

public static readonly string VCONF_DB_COMSS_MODELID = "db/comss/modelid";
public static readonly string VCONF_DB_COMSS_ATOKEN = "db/comss/atoken";
public static readonly string VCONF_DB_COMSS_COUNTRYCODE = "db/comss/countrycode";
/// <summary>
/// This is the only key here whose path starts with "rtc/".
/// </summary>
public static readonly string VCONF_DB_COMSS_HOST_URL = "rtc/db/comss/gpmurl/eden";
public static readonly string VCONF_DB_AD_MONIKER = "db/adagent/ad-moniker";
public static readonly string VCONF_DB_AD_PSID = "db/adagent/psid";
public static readonly string VCONF_DB_MENU_WIDGET_LANGUAGE = "db/menu_widget/language";
public static readonly string VCONF_DB_MENU_FOCUSZOOM = "db/menu/system/accessibility/focuszoom";
/// <summary>
/// The key for the high-contrast accessibility setting, stored as a readonly string rather than a
/// const.
/// </summary>
public static readonly string VCONF_DB_MENU_HIGHCONTRAST = "db/menu/system/accessibility/highcontrast";
public static readonly string VCONF_DB_MENU_CHANNEL_LOCK = "db/menu/broadcasting/channel_lock";

public static readonly string VCONF_DB_MENU_PROGRAM_RATING_LOCK_DVB = "db/menu/broadcasting/program-rating-lock-dvb";
public static readonly string VCONF_DB_MENU_PROGRAM_RATING_LOCK = "db/menu/broadcasting/program-rating-lock";

public static readonly string VCONF_DB_UB_RESET = "db/UB/reset_status";
public static readonly string VCONF_DB_UB_BEFORE_PROGRAM_START = "db/universalbrowse/setting/min_before_program_start";
public static readonly string VCONF_DB_EDEN_TYPE = "db/first_screen/type";
public static readonly string VCONF_DB_MVPD_LINEUP_ID = "db/mvpd_list/LineupID";
public static readonly string VCONF_DB_MVPD_IS_IPCONTROL = "db/mvpd_list/is_ipcontrol";
public static readonly string VCONF_DB_MVPD_SELECTED_MVPD = "db/mvpd_list/selected_mvpd";
public static readonly string VCONF_DB_MW_MSO_CONFIG = "db/mw/mso_config";


/// <summary>
/// The remaining keys share the "memory/" leading segment instead of "db/".
/// </summary>
public static readonly string VCONF_MEMORY_WAS_APP_INSTALL = "memory/was/app_install";
public static readonly string VCONF_MEMORY_WAS_APP_UNINSTALL = "memory/was/app_uninstall";
public static readonly string VCONF_MEMORY_VOICE_CONTROL_ACTION = "memory/voice-app/voice_control_action";
public static readonly string VCONF_MEMORY_VOICE_CONTROL_NUMBER = "memory/voice-app/voice_control_number";
public static readonly string VCONF_MEMORY_TVPLUS_SERVICE_CALLER = "memory/applications/setservice_caller";
}
}
