namespace Com.Quavilor.TV.NotificationApp.UI
{
    /// <summary>The text looks Style.SetFontStyle sets.</summary>
    public enum FontStyle
    {
        R_BLACKTEXT_BODY1,
        R_BLACKTEXT_BODY2,
        R_BLACKTEXT_BODY2_NORMAL,
        R_BLACKTEXT_BODY3,
        R_BLACKTEXT_CAPTION,
        R_BLACKTEXT_TITLE2,
        R_BLACKTEXT_TITLE2_FOCUSED,
        R_BLACKTEXT_CALLOUT1,
        R_WHITETEXT_CALLOUT1,
    }

    /// <summary>The motion curves Style.GetAlphaFunction gives.</summary>
    public enum AnimationStyle
    {
        Basic,
        Out,
        Elastic,
        BreathIn,
        BreathOut,
    }
}
