namespace Com.Quavilor.TV.NotificationApp.UI
{
    /// <summary>
    /// Chosen by BannerViewTypeFactory. Basic is zero and the fallback.
    /// </summary>
    public enum BannerViewType
    {
        /// <summary>
        /// not chosen yet (NotificationInfo's cache)
        /// </summary>
        Undefined = -1,
        /// <summary>
        /// basic text noti
        /// </summary>
        Basic = 0,
        /// <summary>
        /// progress bar noti
        /// </summary>
        Progress,
        /// <summary>
        /// thumbnail , video noti
        /// </summary>
        Rich,
    }
}
