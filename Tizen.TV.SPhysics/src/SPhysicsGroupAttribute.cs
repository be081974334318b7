namespace Tizen.TV.SPhysics
{
    /// <summary>
    /// The group attribute provides the attributes for each child view animation motion.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public struct SPhysicsGroupAttribute
    {
        /// <summary>
        /// The position animation type.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public SPhysicsAnimationType PosType;

        /// <summary>
        /// The X coordinate of the end position for animation.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public float XTo;

        /// <summary>
        /// The Y coordinate of the end position for animation.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public float YTo;

        /// <summary>
        /// The scale animation type.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public SPhysicsAnimationType ScaleType;

        /// <summary>
        /// The relative width value compared to original width for animation.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public float WidthTo;

        /// <summary>
        /// The relative height value compared to original height for animation.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public float HeightTo;

        /// <summary>
        /// The opacity animation type.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public SPhysicsAnimationType OpacityType;

        /// <summary>
        /// The end opacity value for animation.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public float OpacityTo;

        /// <summary>
        /// The delay time (millisecond) to apply the attribute.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public int DelayTime;

        /// <summary>
        /// The duration (millisecond) to apply the attribute.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public int Duration;
    }
}
