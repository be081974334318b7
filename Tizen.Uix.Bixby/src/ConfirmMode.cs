namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// An enumeration for values of ConfirmMode.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public enum ConfirmMode
    {
        /// <summary>
        /// The declarative sentence of sending.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        SEND,
        /// <summary>
        /// The declarative sentence of deleting.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        DELETE,
        /// <summary>
        /// The declarative sentence of turning on.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        TURN_ON,
        /// <summary>
        /// The declarative sentence of applying.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        APPLY,
        /// <summary>
        /// The declarative sentence of forwarding.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        FORWARD,
        /// <summary>
        /// The declarative sentence of merging.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        MERGE,
        /// <summary>
        /// The declarative sentence of discarding.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        DISCARD,
        /// <summary>
        /// The declarative sentence of resetting.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        RESET,
        /// <summary>
        /// The declarative sentence of updating.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        UPDATE,
        /// <summary>
        /// The declarative sentence of executing.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        EXECUTE,
        /// <summary>
        /// The declarative sentence of inquiring.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        INQUIRE,
        /// <summary>
        /// The declarative sentence of saving.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        SAVE,
        /// <summary>
        /// The declarative sentence of replying.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        REPLY,
        /// <summary>
        /// An common type.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        COMMON,
    };
}
