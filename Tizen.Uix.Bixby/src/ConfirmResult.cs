using System;

namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// An enumeration for values of ConfirmResult.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public enum ConfirmResult
    {
        /// <summary>
        /// Type of Bixby recognizes user’s voice as &lt;yes&gt;.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        YES,
        /// <summary>
        /// Type of Bixby recognizes user’s voice as &lt;no&gt;.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        NO,
        /// <summary>
        /// Type of Bixby recognizes user’s voice as &lt;cancel&gt;.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        CANCEL,
        /// <summary>
        /// Type of Bixby recognizes user’s voice as &lt;other&gt;.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        OTHER,
        /// <summary>
        /// Exceptional case when Bixby fails to recognize user’s voice.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        UNKNOWN,
    };
}
