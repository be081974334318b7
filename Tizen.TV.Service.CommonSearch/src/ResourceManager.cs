/*
 * Builds the full file paths of the image resources that the search UI uses. RESOURCE_PATH is
 * computed once from the path that FunctionProvider returns plus a fixed "shared/res/images/"
 * suffix, and every other field appends one file name to it. All fields are static readonly, so
 * each path is fixed the first time the class is touched.
 */
using Tizen.TV.Service.CommonSearch;

namespace Tizen.TV.Service.CommonSearch
{
    /// <summary>
    /// No access modifier, so the class is internal; it only holds path constants and has no
    /// behavior.
    /// </summary>
    class ResourceManager
    {
        /// <summary>
        /// Static field initializers run in textual order, so this must stay above every field that
        /// uses it. If it came later, it would still be null there and each path would collapse to
        /// a bare file name. The base path is used as-is: for a base of "/base/", this gives
        /// "/base/shared/res/images/" and SE_ARROW becomes "/base/shared/res/images/se_arrow.png".
        /// </summary>
        public static readonly string RESOURCE_PATH = FunctionProvider.Instance.GetCommonSearchPath() + "shared/res/images/";
        public static readonly string SE_ARROW = RESOURCE_PATH + "se_arrow.png";
        /// <summary>
        /// Lives in the "accessibility" subfolder under the image root.
        /// </summary>
        public static readonly string SE_ARROW_ACCESSIBILITY = RESOURCE_PATH + "accessibility/se_arrow_top_acc.png";
        public static readonly string SA_BG = RESOURCE_PATH + "bg.png";
        public static readonly string SA_MAIN_BG = RESOURCE_PATH + "se_full_bg.png";
        public static readonly string SA_MAIN_BG_LITE = RESOURCE_PATH + "se_full_bg_lite.png";
        public static readonly string SE_SEARCH_BG = RESOURCE_PATH + "se_search_shadow.png";
        /// <summary>
        /// Lives in the "input" subfolder under the image root.
        /// </summary>
        public static readonly string SE_INPUT_BG = RESOURCE_PATH + "input/ime_bg_input.png";
        public static readonly string WEB_THUMBNAIL = RESOURCE_PATH + "internet_search.png";
        public static readonly string ICON_YOUTUBE = RESOURCE_PATH + "se_cp_logo_youtube.png";
        public static readonly string ICON_TVPLUS = RESOURCE_PATH + "se_cp_logo_tvplus.png";
        public static readonly string ICON_SPORTS = RESOURCE_PATH + "se_cp_logo_sports.png";
        public static readonly string ICON_IMGO = RESOURCE_PATH + "se_cp_logo_imgo.png";
        public static readonly string ICON_CNTV = RESOURCE_PATH + "se_cp_logo_cntv.png";
        public static readonly string ICON_CIBN = RESOURCE_PATH + "se_cp_logo_cibn.png";
        public static readonly string ICON_CIBN_PPTV = RESOURCE_PATH + "se_cp_logo_cibn_pptv.png";
        public static readonly string ICON_CIBN_INTERTV = RESOURCE_PATH + "se_cp_logo_cibn_interTV.png";
        public static readonly string ICON_POOQ = RESOURCE_PATH + "se_cp_logo_pooq.png";
        public static readonly string ICON_INSTALL = RESOURCE_PATH + "se_icon_install.png";
        
       
        /// <summary>
        /// Each default image comes in a pair: the "2" field names the "_app" file variant of the
        /// same base image.
        /// </summary>
        public static readonly string ICONLOCK = RESOURCE_PATH + "search_default_lock.png";
        public static readonly string ICONLOCK2 = RESOURCE_PATH + "search_default_lock_app.png";
        public static readonly string ICON_DEFAULT_VIDEO = RESOURCE_PATH + "search_default_video.png";
        public static readonly string ICON_DEFAULT_VIDEO2 = RESOURCE_PATH + "search_default_video_app.png";
        public static readonly string ICON_DEFAULT_TVSHOW = RESOURCE_PATH + "search_default_tv.png";
        public static readonly string ICON_DEFAULT_TVSHOW2 = RESOURCE_PATH + "search_default_tv_app.png";
        public static readonly string NETWORK_SETTINGS = RESOURCE_PATH + "i_network_settings.png";
        public static readonly string MNT_METACRITIC = RESOURCE_PATH + "se_metacritic.png";

        /// <summary>
        /// Icons for the chooser tiles: search, web and cancel.
        /// </summary>
        public static readonly string CHOOSER_SEARCH = RESOURCE_PATH + "vi_tile_icon_Search_f.png";
        public static readonly string CHOOSER_WEB = RESOURCE_PATH + "vi_tile_icon_webbrowser_f.png";
        public static readonly string CHOOSER_CANCEL = RESOURCE_PATH + "vi_tile_icon_cancel_f.png";

        public static readonly string SE_CONTENTS_SHADOW = RESOURCE_PATH + "se_contents_shadow.png";
        public static readonly string CHOOSER_UG_ICON = RESOURCE_PATH + "ug_lcon_66.png";

       
    }
}
