namespace Tizen.TV.SPhysics
{
    /// <summary>
    /// The list layout type.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public enum SPhysicsLayoutType
    {
        /// <summary>
        /// The regular list.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        RegularList,

        /// <summary>
        /// The irregular list.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        IrregularList,

        /// <summary>
        ///  The editable list.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        EditableList,

        /// <summary>
        /// The regular grid.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        RegularGrid,

        /// <summary>
        /// The reserved for the eden launcher CP.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        EdenLauncherCP,

        /// <summary>
        /// The reserved for the eden launcher System.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        EdenLauncherSystem,
    }
}
