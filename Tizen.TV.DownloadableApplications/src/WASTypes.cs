namespace Tizen.TV.DownloadableApplications
{
    /// <summary>
    /// Result code of the web app database calls.
    /// </summary>
    public enum WASRes
    {
        /// <summary>
        /// The call succeeded
        /// </summary>
        WAS_RES_OK = 0,
    }

    /// <summary>
    /// Setup mode of TV DB; cast straight from the native sync status, so the values follow it.
    /// </summary>
    public enum WASDBSyncState
    {
        /// <summary>
        /// The sync state is not known
        /// </summary>
        SETUP_UNKNOWN = 0,
        /// <summary>
        /// The app sync is finished
        /// </summary>
        SYNC_FINISHED = 1,
    }

    /// <summary>
    /// Featured filter of the app list, passed as the filter's app_featured.
    /// </summary>
    public enum APPFeature
    {
        /// <summary>
        /// Apps whose featured is greater than 0 (1, 2)
        /// </summary>
        FEATURED_ALL = 3,
        /// <summary>
        /// Every app; 65535 is the filter's "any" value, as for is_premium_game and app_type
        /// </summary>
        ALL = 65535,
    }

    /// <summary>
    /// View mode of the app list; cast straight to the native view mode, so the values follow it.
    /// </summary>
    public enum APPViewMode
    {
        /// <summary>
        /// Apps shown on home
        /// </summary>
        HOME = 0,
        /// <summary>
        /// Apps shown with a badge
        /// </summary>
        BADGE = 1,
        /// <summary>
        /// Installed apps only
        /// </summary>
        INSTALLED_ONLY = 2,
        /// <summary>
        /// Custom view
        /// </summary>
        CUSTOM = 3,
    }

    /// <summary>
    /// Lock status of an application, passed to the native layer as its integer.
    /// </summary>
    public enum AppLock
    {
        /// <summary>
        /// Not locked
        /// </summary>
        UNLOCK = 0,
        /// <summary>
        /// Locked
        /// </summary>
        LOCK = 1,
    }
}
