namespace Tizen.TV.SPhysics
{
    /// <summary>
    /// The view property.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public struct SPhysicsProperty
    {
        /// <summary>
        /// The X coordinate.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public float X;

        /// <summary>
        /// The Y coordinate.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public float Y;

        /// <summary>
        /// The width.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public float Width;

        /// <summary>
        /// The height.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public float Height;

        /// <summary>
        /// The opacity.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public float Opacity;
    }
}
