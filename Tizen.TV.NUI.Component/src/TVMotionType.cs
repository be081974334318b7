namespace Tizen.TV.NUI
{
    /// <summary>
    /// Type of TV Motion.
    /// </summary>
    internal enum TVMotionType
    {
        /// <summary>
        /// Focus In
        /// </summary>
        FocusIn,
        /// <summary>
        /// Focus Out
        /// </summary>
        FocusOut,
        /// <summary>
        /// Select In
        /// </summary>
        SelectIn,
        /// <summary>
        /// Select Out
        /// </summary>
        SelectOut,
        /// <summary>
        /// Dim In
        /// </summary>
        DimIn,
        /// <summary>
        /// Dim Out
        /// </summary>
        DimOut,
        /// <summary>
        /// Press Feedback
        /// </summary>
        PressFeedback,
        /// <summary>
        /// Appear
        /// </summary>
        Appear,
        /// <summary>
        /// Disappear
        /// </summary>
        Disappear,
        /// <summary>
        /// Show
        /// </summary>
        Show,
        /// <summary>
        /// Hide
        /// </summary>
        Hide,
        /// <summary>
        /// Scroll
        /// </summary>
        Scroll,
        /// <summary>
        /// User defined
        /// </summary>
        UserDefine
    };
}
