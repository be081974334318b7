namespace Tizen.TV.SPhysics
{
    /// <summary>
    /// The properties to create a group layout.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public struct SPhysicsGroupLayout
    {
        /// <summary>
        /// Check whether the layout is vertical or not.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public bool IsVertical;

        /// <summary>
        /// The offset value of a child item
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public int Offset;

        /// <summary>
        /// The offset value of a focused child item.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public int FocusedOffset;

        /// <summary>
        /// The offset value of a child item in the edit mode.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public int EditMoveOffset;

        /// <summary>
        /// The number of child item in the group.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public int Number;

        /// <summary>
        /// The child item property.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public SPhysicsProperty TileProperty;

        /// <summary>
        /// The scroll list property.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public SPhysicsProperty ListProperty;

        /// <summary>
        /// The layout type.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public SPhysicsLayoutType LayoutType;
    }
}
