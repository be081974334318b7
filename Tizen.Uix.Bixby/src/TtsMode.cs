namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// An enumeration for values of TTS mode.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public enum TtsMode
    {
        /// <summary>
        /// TTS Brief Message mode.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        CUT,
        /// <summary>
        /// TTS Normal mode.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        WAIT,
    }
}
