namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// An enumeration for values of NlgParamMode.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public enum NlgParamMode
    {
        /// <summary>
        /// A named NLG mode.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        NONE,
        /// <summary>
        /// A targeted NLG mode.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        TARGETED,
        /// <summary>
        /// A multiple NLG mode.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        MULTIPLE,
        /// <summary>
        /// A confirm NLG mode.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        CONFIRM,
        /// <summary>
        /// The NLG of the current screen.
        /// </summary>
        Current,
    };
}
