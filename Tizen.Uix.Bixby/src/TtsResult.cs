namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// An enumeration for values of TTS result from Bixby.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public enum TtsResult
    {
        /// <summary>
        /// TTS Success.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        COMPLETE,
        /// <summary>
        /// TTS Fail on Error.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        STOP_ON_ERROR,
        /// <summary>
        /// TTS Fail on Cancel.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        STOP_ON_CANCEL,
        /// <summary>
        /// TTS Result on unknow.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        UNKNOWN,
    };
}
