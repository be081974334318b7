namespace Tizen.TV.NUI
{
    /// <summary>
    /// Enumeration for grab mode.
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    public enum TVKeyGrabModes
    {
        /// <summary>
        /// No grab mode.
        /// </summary>
        None,

        /// <summary>
        /// Shared grab mode.
        /// </summary>
        Shared,

        /// <summary>
        /// Topmost grab mode.
        /// </summary>
        Topmost,

        /// <summary>
        /// Override exclusive grab mode.
        /// </summary>
        OverrideExclusive,

        /// <summary>
        /// Exclusive grab mode.
        /// </summary>
        Exclusive,

        /// <summary>
        /// Registered grab mode.
        /// </summary>
        Registered
    }
}
