namespace Tizen.TV.SPhysics
{
    /// <summary>
    /// The group mode.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public enum SPhysicsGroupMode
    {
        /// <summary>
        /// Navigation Mode.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        Navigation,

        /// <summary>
        /// Editable Mode.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        Edit
    }
}
