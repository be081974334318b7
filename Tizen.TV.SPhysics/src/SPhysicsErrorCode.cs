namespace Tizen.TV.SPhysics
{
    /// <summary>
    /// SPhysics error code.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public enum SPhysicsErrorCode
    {
        /// <summary>
        /// There was no error.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        NoError = 0x00,

        /// <summary>
        /// The argument was invalid.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        InvalidArgument = 0x01,
    }
}
