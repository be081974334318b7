namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// An enumeration for values of response processing results.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public enum ResponseResult
    {
        /// <summary>
        /// A case of response success.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        SUCCESS,
        /// <summary>
        /// A case of response failure.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        FAILURE,
    };

}
