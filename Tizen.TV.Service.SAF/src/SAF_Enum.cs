namespace Tizen.TV.Service.SAF
{
    public enum ViewType
    {
        DEFAULT = 0,
        SUBVIEW,
        POPUPVIEW,
        MAX
    };
    public enum PopupConfType
    {
        /// <summary>
        /// Shares the value 161 with PopupType.MSGBOX, so the two enums must not be compared as
        /// plain ints.
        /// </summary>
        BTN_TTSTEXT = 161

    };
    public enum PopupType
    {
        NONE = 0,
        /// <summary>
        /// Numbering starts at 161, so PINPOPUP is 162 and TOAST is 163.
        /// </summary>
        MSGBOX = 161,
        PINPOPUP,
        TOAST,
    };
    public enum ActionType
    {
        /// <summary>
        /// Numbering starts at 176, so TIMEOUT is 177 up to BTNCLICK at 181; 182 is skipped before
        /// PSWDACCPT.
        /// </summary>
        NONE = 176,
        TIMEOUT,
        RETURN,
        WINFOCUSOUT,
        NEWPOPUP,
        BTNCLICK,
        PSWDACCPT = 183,
        PSWDFAILED,
    }
    public enum AppConfigType
    {
        NONE = 0,
        /// <summary>
        /// WINDOW_EVT follows as 161.
        /// </summary>
        DISABLE_MENU = 160,
        WINDOW_EVT
    }
    /// <summary>
    /// Style to defined all combind dialog screen defined by TSAF.
    /// </summary>
    enum ButtonStyle
    {
        LeftShowAll,
        RightShowAll,
        LeftClearAll,
        RightClearAll,
        LeftBoth,
        RightBoth,
        ShowAllButton,
        ShowMoreButton,
        ClearAllButton,
        ClearHistoryButton
    }
    /// <summary>
    /// FocusType to defined focused widget in Room of Button, DividerV2, Content, CtiticalContent.
    /// </summary>
    public enum FocusType
    {
        NoFocus = 0,
        ShowAll,
        ClearAll,
        Content
    }

   


    /// <summary>
    /// MIN and MAX are range bounds, not styles; the usable styles lie strictly between them, 1 to
    /// 22.
    /// </summary>
    public enum FontStyleName
    {
        MIN = 0,
        R_BLACKTEXT_DISPLAY,//Headline, 80/Black/Regular
        R_BLACKTEXT_HEADLINE1,//Headline, 38/Black/Regular
        R_BLACKTEXT_HEADLINE2,//Headline, 36/Black/Regular
        R_BLACKTEXT_TITLE1,//Title,34/Black/Regular
        R_BLACKTEXT_TITLE2,//Title, 32/Black/Regular
        R_BLACKTEXT_BODY1,//Body, 30/Black/Regular
        R_BLACKTEXT_BODY2,//Body, 28/Black/Regular
        R_BLACKTEXT_BODY3,//Body. 26/Black/Regular     
        R_BLACKTEXT_CALLOUT1,//Callout, 25/Black/Regular
        R_BLACKTEXT_CALLOUT2,//Callout, 24/Black/Regular
        R_BLACKTEXT_CAPTION,//Caption, 22/Black/Regular
        R_WHITETEXT_DISPLAY,//Headline, 80/White/Regular
        R_WHITETEXT_HEADLINE1,//Headline, 38/White/Regular
        R_WHITETEXT_HEADLINE2,//Headline, 36/White/Regular
        R_WHITETEXT_TITLE1,//Title,34/White/Regular
        R_WHITETEXT_TITLE2,//Title, 32/White/Regular
        R_WHITETEXT_BODY1,//Body, 30/White/Regular
        R_WHITETEXT_BODY2,//Body, 28/White/Regular
        R_WHITETEXT_BODY3,//Body. 26/White/Regular     
        R_WHITETEXT_CALLOUT1,//Callout, 25/White/Regular
        R_WHITETEXT_CALLOUT2,//Callout, 24/White/Regular
        R_WHITETEXT_CAPTION,//Caption, 22/White/Regular
        MAX
    };

    public enum DivideLineType
    {
        /// <summary>
        /// MIN at -1 puts TEXT_LINE at 0, so valid types run from 0 up to MAX minus one.
        /// </summary>
        MIN = -1,
        TEXT_LINE,
        IMAGE_ARROW,
        MAX
    };
}
