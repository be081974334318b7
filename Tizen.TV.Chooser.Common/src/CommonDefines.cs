/*
 * Collects the constants shared by the chooser views: package identifiers, the enums for
 * background, callback, chooser, list and voice command types, pixel sizes for each chooser
 * layout, the image resource root, db/ key paths, event names and chooser type names.
 */
using System;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.TV.NUI;
using Tizen.TV.NUI.GraphicsView;
using Tizen.TV.NUI.Components;
using Tizen.TV;


namespace Tizen.TV.Chooser.Common
{
    public static class CommonDefines
    {
        /// <summary>
        /// Values declared const are copied into each assembly that uses them at compile time, so
        /// changing one here means callers must be rebuilt; static readonly fields are read at run
        /// time.
        /// </summary>
        public const string Version = "1.801261";
        public const string PackageName = "org.tizen.chooser";

        /// <summary>
        /// Matches the literal "/1080/" folder used in image paths under ResourcePath.
        /// </summary>
        public static readonly String RESOLUTION = "1080";

        /// <summary>
        /// BackGroundView reads this to choose its high-contrast fill: 0.2 gray for eBgGray and
        /// black for the other values.
        /// </summary>
        public enum BackGroundType
        {
            eBgNone = 0,
            eBgGray = 1,
            eBgBlack = 2,
        }

        public enum ChooerCallbackType
        {
            Type_ItemPress = 0,
            Type_MorePress = 1,
            Type_Return = 2,
            Type_Timeout = 3,
            Type_Failed_PageLeft = 4,
            Type_Failed_PageRight = 5,
            Type_Success_PageMove = 6,
            Type_List_FocusChange = 7,
        }

        public enum ChooserType
        {
            /// <summary>
            /// eChooserNone is -1, and the other members run from 0 to 3 in order.
            /// </summary>
            eChooserNone = -1,
            eChooserChannel = 0,
            eChooserApps,
            eChooserVod,
            eChooserDecision,
        }

        public enum LinearType
        {
            eLinearNone = 0,
            eLinearChannel,
            eLinearApps,
            eLinearVod,
            eLinearDecision,
            eLinearMax,
        }

        public enum ChooserBixbyCommand
        {
            Move_NextPage = 0,
            Move_PrePage,
            Select_NthItem,
            Move_NextItem,
            Move_PreItem,
        }

        /// <summary>
        /// BgWidth and ContentBgHeight set the size of the apps list view, 1920 by 234.
        /// </summary>
        public const int BgWidth = 1920;
        public const int BgHeight = 460;
        public const int ContentBgHeight = 234;

        //chooser channel
        public const int ChannelListItemW = 394;
        public const int ChannelListItemH = 132;
        public const int ChannelListPadding = 64;
        public const int ChannelGap = 25;
        /// <summary>
        /// DivisionW and DivisionH set the size of the group divider image in the apps list.
        /// </summary>
        public const int DivisionW = 2;
        public const int DivisionH = 122;

        //chooser channel
        public const int SearchBtnW = 112;
        public const int SearchBtnH = 112;
        public const int SearchBgW = 260;
        public const int SearchBgH = 208;

        public const int ListTitleH = 44;
        public const int ListTitleGap = 2;

        /// <summary>
        /// Passed to the apps list as GroupSpacing.
        /// </summary>
        public const int ListGroupSpacing = 50;

        //chooser vod
        public const int VodItemW = 352;
        public const int VodItemH = 286;
        public const int VodListPadding = 110;
        public const int VodBgHeight = 600;
        /// <summary>
        /// Derived from the item height: 286 + 74 = 360.
        /// </summary>
        public const int VodContentBgH = (VodItemH + 74);
        public const int VodBottmH = 195;

        //chooser decision
        public const int ConfirmTitlY = 53;
        public const int ConfirmTitleH = 64;
        public const int ConfirmTitleFontSize = 46;

        //chooser decision
        public const int ConfirmBtnY = 138;
        public const int ConfirmBtnW = 232;
        public const int ConfirmBtnH = 64;
        public const int ConfirmBtnGap = 10;
        public const int DecisionListX = 300;

        //chooser general
        public const int DefaultIconW = 80;
        public const int DefaultIconH = 80;
        public const int DefaultTextW = 80;
        public const int DefaultTextH = 80;

        /// <summary>
        /// Evaluated once, the first time CommonDefines is used. It appends "chooser/images" to the
        /// shared resource path without adding a separator, and callers then append paths that
        /// start with "/1080/". An exception from GetPkgSharedResPath would show up as a
        /// TypeInitializationException the first time the class is used.
        /// </summary>
        public static readonly string ResourcePath = CommonFunctions.GetPkgSharedResPath("com.quavilor.tv.safLaunchBridge/") + "chooser/images";

        public static readonly string DB_COMSS_MODELID = "db/comss/modelid";
        public static readonly string DB_COMSS_COUNTRYCODE = "db/comss/countrycode";
        public static readonly string DB_COMSS_DUID = "db/comss/duid";
        public static readonly string DB_COMSS_HWDUID = "db/comss/hwduid";
        public static readonly string DB_MENU_WIDGET_LANGUAGE = "db/menu_widget/language";

        public static readonly string DB_MENU_SYSTEM_ACCESSIBILITY_HIGHCONTRAST = "db/menu/system/accessibility/highcontrast";
        public static readonly string DB_MENU_SYSTEM_ACCESSIBILITY_FOCUSZOOM = "db/menu/system/accessibility/focuszoom";

        public static readonly string DB_VOICEAPP_STATUS = "db/voice-app/voice_app_status";
        public static readonly string DB_VOICEAPP_PATHRULEID = "db/voice-app/pathruleid";

        /// <summary>
        /// EVENT_HIGH_CONTRAST_CHANGE reaches BackGroundView through EventMediator with a bool
        /// payload.
        /// </summary>
        public const string EVENT_HIGH_CONTRAST_CHANGE = "EVENT_HIGH_CONTRAST_CHANGE";
        public const string EVENT_ENLARGE_CHANGE = "EVENT_ENLARGE_CHANGE";
        public const string EVENT_EXIT_CHOOSER = "EVENT_EXIT_CHOOSER";
        public const string EVENT_PRESS_ITEM = "EVENT_PRESS_ITEM";
        public const string EVENT_PRESS_MORE = "EVENT_PRESS_MORE";
        public const string EVENT_TIMEOUT = "EVENT_TIMEOUT";

        public const string EVENT_NLG_PAGETOEND = "EVENT_NLG_PAGETOEND";
        public const string EVENT_SUCCESS_PAGEMOVE = "EVENT_SUCCESS_PAGEMOVE";
        public const string EVENT_LIST_FOCUSCHANGE = "EVENT_LIST_FOCUSCHANGE";

        public const string TYPE_NAME_CHANNEL = "channel";
        /// <summary>
        /// ChooserAppsView assigns TYPE_NAME_APPS to its ViewName.
        /// </summary>
        public const string TYPE_NAME_APPS = "app";
        public const string TYPE_NAME_VOD = "vod";
        public const string TYPE_NAME_DECISION = "decision";
    }

}
