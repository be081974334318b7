/*
 * Holds the Bixby callback handlers and the shared constants of the common search service.
 * ChatTextCallback accepts every chat text. MultiPathRuleCallback logs the candidate next states
 * and always picks "EndView". PathRuleCallback is a set of static fields that keep path-rule data,
 * such as the utterance and its JSON parameters, for other code to read. CommonDefine gathers
 * layout sizes, channel and input-source enums, server request paths, vconf keys, category codes,
 * app identifiers, event names and popup message types, so the rest of the service compares
 * against one set of values instead of repeating literals.
 */
using LitJson;
using System.Collections.Generic;


using Tizen.Uix.Bixby;

namespace Tizen.TV.Service.CommonSearch
{	
	/// <summary>
	/// Bixby chat-text handler that keeps no state, so one instance can serve any number of calls.
	/// </summary>
	class ChatTextCallback : IChatTextCallback
	{
		/// <summary>
		/// Ignores both the text and the directSend flag and returns true on every call, including
		/// for null or empty text; nothing is stored, logged or forwarded.
		/// </summary>
		public bool OnChatTextReceived(string chatText, bool directSend)
		{
			return true;
		}
	}

	/// <summary>
	/// Bixby multi-path handler whose answer never depends on its input.
	/// </summary>
	class MultiPathRuleCallback : IMultiPathRuleCallback
	{
		/// <summary>
		/// Writes every candidate id to the log, then returns the fixed state "EndView" whatever
		/// the list holds, so every split resolves the same way. An empty list logs nothing and
		/// still returns "EndView"; a null list throws NullReferenceException at the foreach.
		/// </summary>
		public string OnSplitStateRequested(List<string> nextStateIds)
		{
			foreach (string ids in nextStateIds)
			{
				SearchLogger.Log("Next state candidate : " + ids);
			}

			return "EndView";
		}
	}

	/// <summary>
	/// Has no methods and implements no interface; its static fields are process-wide shared state
	/// that one part of the service writes and others read. Values persist between requests until
	/// overwritten, so a writer that skips a field leaves the previous request's value in place.
	/// </summary>
	class PathRuleCallback
	{	
		public static string utterance = "";
		/// <summary>
		/// Starts as null and stays null until some code assigns parsed JSON, so readers must check
		/// for null before indexing into it.
		/// </summary>
		public static JsonData paramData = null;
		public static string pathruleID = "";
		/// <summary>
		/// Both flags start false and, being static, stay true once set until code clears them.
		/// </summary>
		public static bool isChannelChooserSearch = false;
		public static bool isAddHardCodeTitle = false;
	}

	#pragma warning disable CA1052
    internal static partial class CommonDefine
    {
		/// <summary>
		/// Layout measures of the search screen; they are static readonly rather than const, so
		/// they are computed once when CommonDefine is first used, in declaration order.
		/// </summary>
		public static readonly int ENTRY_H = 102;
		public static readonly int	IME_H = 532;
		public static readonly int 	detailHight = 670;
		public static readonly int RESULT_LIST_AREA_W = 1920;
		public static readonly int RESULT_LIST_AREA_H = 404;
		public static readonly int RESULT_LIST_AREA_Y = 30;
		public static readonly int RESULT_LIST_PADDING = 81;
		public static readonly int RESULT_LIST_ITEM_SPACE = -4;
		public static readonly int RESULT_LIST_ITEM_APP_W = 202;
		public static readonly int RESULT_LIST_ITEM_W = 356;
		public static readonly int RESULT_LIST_ITEM_H = 294;
		/// <summary>
		/// Focus and select ratios are kept as float; the focus ratio (1.2) is the larger of the
		/// two (1.1).
		/// </summary>
		public static readonly float RESULT_LIST_FOCUS_RATIO = 1.2f;
		public static readonly float RESULT_LIST_SELECT_RATIO = 1.1f;
		public static readonly int RESULT_LIST_SCROLL_BAR_H = 3;
		public static readonly int RESULT_LIST_SCROLL_BAR_X = 78;
		/// <summary>
		/// Derived from the margin on both sides: 1920 - 78 * 2 = 1764. Static readonly fields
		/// initialise in textual order, so RESULT_LIST_SCROLL_BAR_X must stay declared above this
		/// line or it would still read 0 here and give 1920.
		/// </summary>
		public static readonly int RESULT_LIST_SCROLL_BAR_W = 1920 - RESULT_LIST_SCROLL_BAR_X * 2;
		/// <summary>
		/// Placed below the item height: 294 + 105 = 399; RESULT_LIST_ITEM_H must likewise stay
		/// declared above.
		/// </summary>
		public static readonly int RESULT_LIST_SCROLL_BAR_Y = RESULT_LIST_ITEM_H + 105;
		public static readonly int RESULT_LIST_LOGO_W = 80;
		/// <summary>
		/// Five separate codes are used for Chinese keyboard layouts, so a test for any Chinese
		/// layout has to compare against each of them.
		/// </summary>
		public static readonly int KEYBOARD_LANGUAGE_CHINESE = 4;
		public static readonly int KEYBOARD_LANGUAGE_CHINESE_TRADITIONAL = 224;
		public static readonly int KEYBOARD_LANGUAGE_CHINESE_SIMPLIFIED = 225;
		public static readonly int KEYBOARD_LANGUAGE_CHINESE_HONGKONG = 226;
		public static readonly int KEYBOARD_LANGUAGE_CHINESE_SINGAPORE = 227;

		/// <summary>
		/// Channel data tags with explicit values that do not follow declaration order and leave
		/// gaps (for example, nothing has 58 to 60), so an int cast to this enum is not guaranteed
		/// to be a named member.
		/// </summary>
		public enum Service_Data_Tag_e
		{
			/// <summary>
			/// Bounds of the tag range: every other member lies strictly between -1 and 122, the
			/// largest being RESOLUTION_INFO_FR_DENOM at 121.
			/// </summary>
			SERVICE_DATA_TAG_MIN = -1,
			CHANNEL_TYPE = 1,
			CHANNEL_NUMBER = 2,
			SERVICE_PROFILE = 3,
			FREQUENCY = 4,
			BANDWIDTH = 5,
			MODULATION = 6,
			SYMBOL_RATE = 7,
			POLARISATION = 93,
			LNA = 8,
			DIGITAL = 9,
			GROUP_ID = 10,
			SYNC_SERVICE = 11,
			TUNE_TIME = 85,
			SIGNAL_STRENGTH = 99,
			SIGNAL_QUALITY = 100,
			BIT_ERROR_RATE = 102,
			FIRST_SGNL_LOSS_TIME = 109,
			SERVICE_ID = 12,
			MAJOR = 13,
			MINOR = 14,
			PROGRAM_NUMBER = 15,
			SERVICE_NAME = 16,
			SERVICE_TYPE = 17,
			TRANSPORT_STREAM_ID = 18,
			VIDEO_ENCODE_TYPE = 19,
			VIDEO_PID = 20,
			PROGRAM_CLOCK_REFERENCE_PID = 21,
			LOCKED_MODE = 22,
			REMEMBERED = 23,
			REMEMBERED_BY_SI = 24,
			ELIMINATED = 25,
			HIDE_GUIDE = 26,
			HIDDEN = 27,
			SERVICE_3D = 28,
			SCRAMBLED = 29,
			SCRAMBLED_IN_PMT = 101,
			DEFAULT_SERVICE = 30,
			RESOLUTION_INFO_TYPE = 117,
			RESOLUTION_INFO_WIDTH = 118,
			RESOLUTION_INFO_HEIGHT = 119,
			RESOLUTION_INFO_FR_NUM = 120,
			RESOLUTION_INFO_FR_DENOM = 121,
			MFT_TYPE = 31,
			MFT_FREQUENCY = 32,
			AUTO_COLOR = 33,
			COLOR_SYSTEM = 34,
			SOUND_SYSTEM = 35,
			CROSS_TALK_NR = 36,
			SOURCE_ID = 37,
			SUB_VIDEO_PID_3D = 38,
			SUB_VIDEO_ENCODE_TYPE_3D = 39,
			STREAM_COUNT = 111,
			META_DATA_FORMAT = 112,
			NETWORK_ID = 40,
			ORIGINAL_NETWORK_ID = 41,
			LCN = 42,
			HD_LCN = 43,
			HD_SIMULCAST = 44,
			SERVICE_STATE = 45,
			GUIDANCE = 46,
			BOUQUET_ID = 65,
			PROVIDER_ID = 68,
			PROVIDER_NAME = 69,
			MULTILANG_SERVICE_NAME_LANG = 86,
			MULTILANG_SERVICE_NAME = 87,
			SHORT_SERVICE_NAME = 88,
			DEFAULT_AUTHORITY_ID = 89,
			DEFAULT_AUTHORITY = 90,
			NUMERIC_SELECT = 91,
			DATA_STREAM = 92,
			RUNNING_STATUS = 94,
			EIT_PF_FLAG = 95,
			CAROUSEL_ID = 106,
			HIERARCHY_PRIORITY = 47,
			RCT_PID = 98,
			PLP_ID = 48,
			LOCKED_TIME_START = 49,
			LOCKED_TIME_END = 50,
			FREESAT_ID = 51,
			FREESAT_ADULT_SERVICE = 52,
			FREESAT_REGION = 53,
			DP_SERVICE_ID = 54,
			DP_TRANSPORT_STREAM_ID = 55,
			DP_SERVICE_THEME = 56,
			HD_VIRTUAL_SERVICE_ID = 57,
			NC_SERVICE_LOOKED_BY_SI = 61,
			/// <summary>
			/// SERVICE_FAV and FAVORITE_ID are aliases of 63, so comparing against either matches
			/// the same tag, a switch cannot hold case labels for both, and ToString on 63 yields
			/// only one of the two names.
			/// </summary>
			SERVICE_FAV = 63,
			FAVORITE_ID = 63,
			FAVORITE_ORDER = 64,
			TRANSPONDER_ID = 75,
			SATELLITE_ID = 71,
			LOGO_ID = 103,
			LOGO_VERSION = 104,
			AIRTEL_GENRE = 114,
			ONTV_JSON_META = 110,
			RELATED_ANTENNA_MODE = 115,
			SERVICE_DATA_TAG_MAX = 122,
		};

		/// <summary>
		/// Only the first member is explicit; the rest count up from it, so RF is 0, MBR is 1 and
		/// IP is 2.
		/// </summary>
		public enum Source_Type_e
		{
			CHANNEL_TYPE_UNDEFINED = -1,
			CHANNEL_TYPE_RF,
			CHANNEL_TYPE_MBR,
			CHANNEL_TYPE_IP,
		};

		/// <summary>
		/// After TV = 0 each member is one more than the previous, giving AV1 = 1, HDMI1 = 13, DVI3
		/// = 22, PLAYBACK = 29 and HYBRID_TV = 31. Inserting or reordering a member shifts every
		/// later value.
		/// </summary>
		public enum Source_e
		{
			SOURCE_TYPE_UNDEFINED = -1,
			SOURCE_TYPE_TV = 0,
			SOURCE_TYPE_AV1,
			SOURCE_TYPE_AV2,
			SOURCE_TYPE_AV3,
			SOURCE_TYPE_SVIDEO1,
			SOURCE_TYPE_SVIDEO2,
			SOURCE_TYPE_SVIDEO3,
			SOURCE_TYPE_COMP1,
			SOURCE_TYPE_COMP2,
			SOURCE_TYPE_COMP3,
			SOURCE_TYPE_PC1,
			SOURCE_TYPE_PC2,
			SOURCE_TYPE_PC3,
			SOURCE_TYPE_HDMI1,
			SOURCE_TYPE_HDMI2,
			SOURCE_TYPE_HDMI3,
			SOURCE_TYPE_HDMI4,
			SOURCE_TYPE_SCART1,
			SOURCE_TYPE_SCART2,
			SOURCE_TYPE_SCART3,
			SOURCE_TYPE_DVI1,
			SOURCE_TYPE_DVI2,
			SOURCE_TYPE_DVI3,
			SOURCE_DUAL_VIEW_DTV,
			SOURCE_DUAL_VIEW_HDMI,
			SOURCE_DUAL_VIEW_AV,
			SOURCE_DUAL_VIEW_SCART,
			SOURCE_DUAL_VIEW_COMP,
			SOURCE_DUAL_VIEW_PC,
			SOURCE_TYPE_PLAYBACK,
			SOURCE_TYPE_ANALYSIS,
			SOURCE_TYPE_HYBRID_TV
		}

		/// <summary>
		/// Domain list positions run 0 through 7 without gaps, while the top best-match list sits
		/// apart at 10, leaving 8 and 9 unused.
		/// </summary>
		public static class ListIndex
		{
			public const int FIRST_DOMAIN_LIST = 0;
			public const int SECOND_DOMAIN_LIST = 1;
			public const int THIRD_DOMAIN_LIST = 2;
			public const int FORTH_DOMAIN_LIST = 3;
			public const int FIFTH_DOMAIN_LIST = 4;
			public const int SIXTH_DOMAIN_LIST = 5;
			public const int SEVENTH_DOMAIN_LIST = 6;
			public const int EIGHTH_DOMAIN_LIST = 7;
			public const int TOP_BEST_MATCH_LIST = 10;

		}

		/// <summary>
		/// Item type keys are lowercase strings, and C# string equality is case-sensitive, so a key
		/// only matches when its case is identical.
		/// </summary>
		public static class ItemType
		{
			public const string ESA_PARSE_UMD_CHANNEL_DATA = "umd_channel";
			public const string ESA_PARSE_MOVIE_DATA = "umd_movie";
			public const string ESA_PARSE_TVSHOW_DATA = "umd_show";
			public const string ESA_PARSE_SPORT_DATA = "umd_sport";
			public const string ESA_PARSE_APP_DATA = "app";
			public const string ESA_PARSE_CHANNEL_DATA = "channel";
			public const string ESA_PARSE_EPG_DATA = "epg";
			public const string ESA_PARSE_VC_DATA = "vc";
			public const string ESA_PARSE_POOQ_DATA = "pooq";
			public const string ESA_PARSE_YOUTUBE_DATA = "youtube";
			public const string ESA_PARSE_VC_TVOD_DATA = "vc_tvod";
			public const string ESA_PARSE_WEB_DATA = "web";
			public const string ESA_PARSE_UMD_EPG_DATA = "umd_epg";
			public const string ESA_PARSE_CNTV_DATA = "cntv";
			public const string ESA_PARSE_PPTV_DATA = "pptv";
			public const string ESA_PARSE_IMGO_DATA = "imgo";
			public const string ESA_PARSE_INTERTV_DATA = "intertv";
			public const string ESA_PARSE_YOUKU_DATA = "youku";			
		}

		/// <summary>
		/// Request paths are relative and all share the "searchall/service/v5/" prefix; BEST_MATCH
		/// points at "programs", not at a path named after itself.
		/// </summary>
		public static class ReqType
		{
			public const string BEST_MATCH = "searchall/service/v5/programs";
			public const string SENTENTCES = "searchall/service/v5/sentences";
			public const string DOMAINS = "searchall/service/v5/domains";
			public const string DOMAIN_UMD_CHANNEL = "searchall/service/v5/umdchannels";
			public const string DOMAIN_UMD_SPORT = "searchall/service/v5/umdsports";
			public const string DOMAIN_UMD_SHOW = "searchall/service/v5/umdshows";
			public const string DOMAIN_UMD_MOVIE = "searchall/service/v5/umdmovies";
			public const string DOMAIN_APP = "searchall/service/v5/apps";
			public const string DOMAIN_VC = "searchall/service/v5/vcs";
			public const string DOMAIN_EPG = "searchall/service/v5/epgs";
			public const string DOMAIN_POOQ = "searchall/service/v5/pooqs";
			public const string DOMAIN_YOUTUBE = "searchall/service/v5/youtubes";
			public const string DOMAIN_CHANNEL = "searchall/service/v5/channels";
			public const string DOMAIN_WEB = "searchall/service/v5/webs";
			public const string DOMAIN_VC_TVOD = "searchall/service/v5/vctvods";
			public const string DOMAIN_UMD_EPG = "searchall/service/v5/umdepgs";
			public const string DOMAIN_UMD_CNTV = "searchall/service/v5/cntvs";
			public const string DOMAIN_UMD_IMGO = "searchall/service/v5/imgos";
			public const string DOMAIN_UMD_PPTV = "searchall/service/v5/pptvs";
			public const string DOMAIN_UMD_INTERTV = "searchall/service/v5/intertvs";
			public const string DOMAIN_UMD_YOUKU = "searchall/service/v5/youkus";			
		}

		/// <summary>
		/// Entry point identifiers; RECENT_SEARCH reuses the "firstscreen" text with a suffix, so a
		/// prefix test for "firstscreen" matches both FIRST_SCREEN and RECENT_SEARCH.
		/// </summary>
		public static class EnterPointType
		{
			public const string ALL = "all";
			public const string VOICE = "voice";
			public const string BIXBY_SEARCH = "bixby_search";
			public const string FIRST_SCREEN = "firstscreen";
			public const string RECENT_SEARCH = "firstscreen_recent";
		}

		/// <summary>
		/// Several values repeat ItemType texts ("web", "channel", "youtube", "app"), while
		/// "cpvod", "umd_ub" and "tvplus" have no ItemType counterpart.
		/// </summary>
		public static class RecentSearchType
		{
			public const string WEB = "web";
			public const string CHANNEL = "channel";
			public const string CPVOD = "cpvod";
			public const string YOUTUBE = "youtube";
			public const string APP = "app";
			public const string UMD_UB = "umd_ub";
			public const string TVPLUS = "tvplus";
		}
		
		/// <summary>
		/// Mixed-case source labels; exact comparisons must keep the capitalisation shown.
		/// </summary>
		public static class RecentSearchFrom
		{
			public const string IME = "IME";
			public const string BIXBY = "Bixby";
			public const string SVOICE = "SVoice";
		}

        /// <summary>
        /// Keys of the Tizen vconf key-value store, passed as full paths when reading or watching a
        /// setting.
        /// </summary>
        public static class Vconf
		{
			public const string DEVICE_PSID = "db/adagent/psid";
			public const string DEVICE_DUID = "db/comss/duid";
			public const string DEVICE_MODEL_ID = "db/comss/modelid";
			public const string DEVICE_INFO_LINK = "db/comss/infolinkversion";
            public const string COUNTRY_CODE = "db/comss/countrycode";
            public const string LANGUAGE = "db/menu_widget/language";
			public const string DB_MENU_ACCESSIBILITY_TTS = "db/setting/accessibility/tts";
			public const string DB_MENU_SYSTEM_ACCESSIBILITY_HIGHCONTRAST = "db/menu/system/accessibility/highcontrast";
			public const string DB_MENU_SYSTEM_ACCESSIBILITY_FOCUSZOOM = "db/menu/system/accessibility/focuszoom";
			public const string SUPPORT_GAME_PANEL = "memory/volt/support_game_panel";
			public const string ZIP_CODE = "db/menu/system/zip_code";
            public const string SMARTHUB_DISCLAIMER_AGREE = "db/menu/smart_hub/homedatacontrol/defaultdisclaimeragree";
            public const string IME_PANEL_AUTOWORD_STATE = "db/onscreenui/ime/ise-default-tv/autoword_candidate_window_state";
			public const string RESET_FACTORY = "db/search-all/reset";
			public const string RESET_SMARTHUB = "db/smarthub/reset/search-all";
			public const string SETUP_PROVIDER = "db/menu/smarthub/setup_provider";
			public const string HOME_DATA_CONTROL = "db/homedatacontrol/disclaimeragrees";
			public const string YOUTUBE_URL = "rtc/memory/WebApp/9Ur5IzDKqV.TizenYouTube_URL";
			public const string CHANNEL_LOCK = "db/menu/broadcasting/channel_lock";
			public const string PROGRAM_LOCK = "db/menu/broadcasting/program-rating-lock";
			public const string PROGRAM_LOCK_DVB = "db/menu/broadcasting/program-rating-lock-dvb";
			public const string TV_NAME = "db/menu/network/devicename/tv_name";
			public const string AP_NAME = "db/menu/network/ap_name";
			public const string NETWORK_TYPE = "db/menu/network/network_type";
			public const string VOICE_CONTROL_ACTION = "memory/voice-app/voice_control_action";
			public const string VOICE_CONTROL_NUMBER = "memory/voice-app/voice_control_number";
			public const string VOICE_CONTROL_CATEGORY = "memory/voice-app/voice_control_category";
			public const string SSO_ACTIVE = "db/sso/activated";
			public const string EDEN_APPNAME = "db/first_screen/type";
			public const string ATOKEN = "db/comss/atoken";
			public const string KEYBOARD_LANGUAGE = "db/menu/system/device_manager/keyboard_settings/keyboard_options/keyboard_language";
			public const string IP_CONTROL = "db/mvpd_list/is_ipcontrol";
			public const string SELETED_MVPD_TYPE = "db/mvpd_list/selected_mvpd";
			public const string NLG_TTS = "db/voice-app/playingtts";
			public const string MODIFY_CHANNEL_INFO = "memory/tv-viewer/modify_channel_info";
			public const string HW_KEYBOARD_INPUT_DETECTED = "memory/isf/hw_keyboard_input_detected";
        }

		/// <summary>
		/// Short category codes; SPORTS is "Sports" rather than an uppercase abbreviation like the
		/// others, which matters for case-sensitive comparison.
		/// </summary>
		public static class CategoryID
		{
			public const string INTERNET = "WEB";
			public const string APPS = "APP";
			public const string CHANNELS = "CH";
			public const string LIVE_TV = "EPG";
			public const string TV_PLUS = "TVP";
			public const string TV_SHOW = "TV";
			public const string YOUTUBE = "YT";
			public const string SPORTS = "Sports";
			public const string MOVIES = "MV";
			public const string CNVOD = "CN";
			public const string TOP_RESULTS = "TR";
		}

		/// <summary>
		/// Uppercase names whose letters match the lowercase ItemType keys (for example "CNTV" and
		/// "cntv"), so matching one against the other needs a case-insensitive comparison.
		/// </summary>
		public static class CategoryName
		{
			public const string CNTV = "CNTV";
			public const string PPTV = "PPTV";
			public const string INTERTV = "INTERTV";
			public const string YOUKU = "YOUKU";
			public const string IMGO = "IMGO";
		}

		/// <summary>
		/// View type numbers run consecutively from 0 to 6, one per thumbnail layout.
		/// </summary>
		public static class ItemViewType
		{
			public const int THUMB_WEB_VIEW = 0;
			public const int THUMB_APPS_VIEW = 1;
			public const int THUMB_PROGRAM_VIEW = 2;
			public const int THUMB_CHANNEL_VIEW = 3;
			public const int THUMB_VIDEO_VIEW = 4;
			public const int THUMB_VC_CHANNEL_VIEW = 5;
			public const int THUMB_SPORTS_VIEW = 6;
		}

		/// <summary>
		/// App identifiers are kept as strings and compared as text; CONNECTION_GUIDE is a
		/// package-style name rather than a digit string like the rest.
		/// </summary>
		public static class WidgetID
		{
			public const string FITNESS_APP_ID = "111199000560";
			public const string YOUTOBE_APP_ID = "111299001912";
			public const string STOCK_APP_ID = "11101100002";
			public const string KBO_APP_ID = "111477000235";
			public const string WEB_APP_ID = "20141000001";
			public const string NETFLIX_APP_ID = "11101200001";
			public const string AMAZON_APP_ID = "3201512006785";
			public const string CONNECTION_GUIDE = "org.tizen.connection-guide-app";
			public const string POOQ_APP_ID = "111399000128";
        }

		/// <summary>
		/// Each event string equals its field name. Because the fields are static readonly and not
		/// const, they cannot be used as case labels in a switch and must be compared with equality
		/// instead.
		/// </summary>
		public static class Event
		{
			public static readonly string PARSE_SUCCESS_BEST_MATCH_RESULTS = "PARSE_SUCCESS_BEST_MATCH_RESULTS";
			public static readonly string SHOW_BEST_MATCH_RESULTS = "SHOW_BEST_MATCH_RESULTS";
			public static readonly string SHOW_AUTO_KEYWORDS = "SHOW_AUTO_KEYWORDS";
			public static readonly string SHOW_BROWSER_RESULTS = "SHOW_BROWSER_RESULTS";
			public static readonly string SHOW_META_DATA_RESULTS = "SHOW_META_DATA_RESULTS";
			public static readonly string SHOW_MVPD_DATA_RESULTS = "SHOW_MVPD_DATA_RESULTS";
			
			public static readonly string EVENT_CLEAR_RESULT = "EVENT_CLEAR_RESULT";
			public static readonly string EVENT_CLEAR_FULLSEARCH_VIEW = "EVENT_CLEAR_FULLSEARCH_VIEW";
			public static readonly string EVENT_SHOW_LOADING = "EVENT_SHOW_LOADING";
			public static readonly string EVENT_HIDE_LOADING = "EVENT_HIDE_LOADING";
			public static readonly string SHOW_NO_RESULTS = "SHOW_NO_RESULTS";
			public static readonly string SHOW_SERVER_ERROR_POPUP = "SHOW_SERVER_ERROR_POPUP";
			
			public static readonly string HIDE_DETAIL_VIWE_LOADING = "HIDE_DETAIL_VIWE_LOADING";
			public static readonly string SHOW_DETAIL_VIWE_LOADING = "SHOW_DETAIL_VIWE_LOADING";
			public static readonly string HIDE_DETAIL_VIWE_ITEM_ANIMATION = "HIDE_DETAIL_VIWE_ITEM_ANIMATION";
			public static readonly string SHOW_DETAIL_VIWE_ITEM_ANIMATION = "SHOW_DETAIL_VIWE_ITEM_ANIMATION";

			public static readonly string SHOW_INFO_PROGRAM_VIEW_APP_LIST = "SHOW_INFO_PROGRAM_VIEW_APP_LIST";
			public static readonly string SHOW_INFO_PROGRAM_VIEW_MVPD_LIST = "SHOW_INFO_PROGRAM_VIEW_MVPD_LIST";
			
			public static readonly string EXIT_COMMON_SEARCH = "EXIT_COMMON_SEARCH";
			public static readonly string PINS_CORRECT = "PINS_CORRECT";

			public static readonly string EVENT_CHANGE_HIGH_CONTRAST = "EVENT_CHANGE_HIGH_CONTRAST";
			public static readonly string EVENT_CHANGE_ENLARGE = "EVENT_CHANGE_ENLARGE";
			public static readonly string EVENT_CHANGE_LANGUAGE = "EVENT_CHANGE_LANGUAGE";
			public static readonly string EVENT_OSD_REVERSE = "EVENT_OSD_REVERSE";
			
			public static readonly string SHOW_RECENT_SEARCH = "SHOW_RECENT_SEARCH";
			public static readonly string UPDATE_DOMAIN_LISTS = "UPDATE_DOMAIN_LISTS";
			public static readonly string SHOW_CHOOSER_VIEW = "SHOW_CHOOSER_VIEW";
			public static readonly string CHOOSER_BIXBY_COMMOND = "CHOOSER_BIXBY_COMMOND";
			public static readonly string SHOW_CHOOSER_LOADING = "SHOW_CHOOSER_LOADING";
			public static readonly string PROCESS_BIXBY_NLG = "PROCESS_BIXBY_NLG";
			public static readonly string CLEAR_HISTORY_KEYWORDS = "CLEAR_HISTORY_KEYWORDS";
			
			public static readonly string SHOW_MAIN_ROOT_VIEW = "SHOW_MAIN_ROOT_VIEW";
			public static readonly string HIDE_MAIN_ROOT_VIEW = "HIDE_MAIN_ROOT_VIEW";
			public static readonly string EVENT_CHANGE_NLG_CHOOSER_TTS = "EVENT_CHANGE_NLG_CHOOSER_TTS";
			public static readonly string EVENT_CHANGE_NLG_FULLSEARCHVIEW_TTS = "EVENT_CHANGE_NLG_FULLSEARCHVIEW_TTS";
			public static readonly string EVENT_CHANGE_CHANNEL_INFO = "EVENT_CHANGE_CHANNEL_INFO";
			public static readonly string CHOOSER_VIEW_PINS_CORRECT = "CHOOSER_VIEW_PINS_CORRECT";
		}

		/// <summary>
		/// Popup message type values often differ from their field names (ASK_CHECK_PNP_SETTING is
		/// "check_pnp_setting"), so code must use these constants rather than deriving text from
		/// the names.
		/// </summary>
		public static class MessageType
		{
			public const string ASK_CHECK_NETWORK_SETTING = "ask_check_network_setting";
			public const string ASK_CHECK_PNP_SETTING = "check_pnp_setting";
			public const string ASK_CHECK_SSO_LOGIN = "check_sso_login";
			public const string ASK_MULTI_SCREEN = "check_multi_screen";
			public const string APP_SYNC_NOT_COMPLETED = "app_sync_not_completed";
			public const string SERVER_RETURN_ERR = "server_return_error";
			public const string SHOW_VERSION = "show_version";
			public const string NEED_USB_GAMEPAD_CONNECTION = "need_usb_gamepad_connection";
			public const string NEED_LOGIN = "need_login";
			public const string NEED_GAME_TNC = "need_game_tnc";
			public const string NEED_DUALSHOCK_CONNECTION = "need_dualshock_connection";
			public const string UPDATE_VERSION_EXIST = "update_version_exist";
			public const string NEEDED_AGE_VERIFIED = "need_age_verified";
			public const string UNADMITTED_AGE_VERIFIED = "unadmitted_age_verified";
			public const string X_Y_Z = "launchhelper_x_y_x";
			public const string YES_NO = "launchhelper_yes_no";
			public const string NOTI = "launchhelper_noti";
			public const string FULL_DESCRIPTION = "full_description";
			public const string PIP_POPUP = "pippopup";
			public const string BIXBY_PARAMS_POPUP = "bix_params_popup";
			public const string SEARCH_VERSION_POPUP = "search_version_popup";
		}
    }
	#pragma warning restore CA1052
}
