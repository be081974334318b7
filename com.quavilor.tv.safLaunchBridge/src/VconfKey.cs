/*
 * Names vconf configuration keys as shared string constants, so callers use one spelling of each
 * path. They cover settings such as model, country code, language and accessibility options, and
 * are path strings of the kind SealVconf.GetVconfString takes.
 */
namespace com.quavilor.tv.safLaunchBridge
{
    public static class VconfKey
    {
        public static readonly string DB_COMSS_MODELID = "db/comss/modelid";
        public static readonly string DB_COMSS_COUNTRYCODE = "db/comss/countrycode";
        public static readonly string DB_COMSS_DUID = "db/comss/duid";
        public static readonly string DB_MENU_WIDGET_LANGUAGE = "db/menu_widget/language";
        public static readonly string DB_HOST_URL = "rtc/db/comss/gpmurl/eden";
        public static readonly string DB_LINEUP_ID = "db/mvpd_list/LineupID";
        public static readonly string DB_PSID = "db/adagent/psid";
        public static readonly string DB_COMSS_ATOKEN = "db/comss/atoken";
        public static readonly string DB_MENU_SYSTEM_ACCESSIBILITY_HIGHCONTRAST = "db/menu/system/accessibility/highcontrast";
        public static readonly string DB_MENU_SYSTEM_ACCESSIBILITY_FOCUSZOOM = "db/menu/system/accessibility/focuszoom";
        public static readonly string DB_MVPD_LIST_IS_IPCONTROL = "db/mvpd_list/is_ipcontrol";
        public static readonly string DB_MW_MSO_CONFIG = "db/mw/mso_config";

        /// <summary>
        /// Broadcast lock settings: channel lock and program rating lock, with a separate
        /// rating-lock key for DVB.
        /// </summary>
        public static readonly string DB_MENU_BROADCASTING_CHANNEL_LOCK = "db/menu/broadcasting/channel_lock";
        public static readonly string DB_MENU_BROADCASTING_PROGRAM_RATING_LOCK_DVB = "db/menu/broadcasting/program-rating-lock-dvb";
        public static readonly string DB_MENU_BROADCASTING_PROGRAM_RATING_LOCK = "db/menu/broadcasting/program-rating-lock";
    }
}
