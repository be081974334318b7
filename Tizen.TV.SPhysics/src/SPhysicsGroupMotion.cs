namespace Tizen.TV.SPhysics
{
    /// <summary>
    /// The group motion type.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public enum SPhysicsGroupMotion
    {
        /// <summary>
        /// Moving motion.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        Move,

        /// <summary>
        /// Appearing motion.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        Appear,

        /// <summary>
        /// Disappearing motion.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        Disappear,

        /// <summary>
        /// Focusing in motion.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        FocusIn,

        /// <summary>
        /// Focusing out motion.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        FocusOut,

        /// <summary>
        /// Selection motion.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        Selected,

        /// <summary>
        /// Bouncing back motion.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        Bounceback,

        /// <summary>
        /// Removing motion.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        Remove,

        /// <summary>
        /// Adding motion.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        Add,

        /// <summary>
        /// Item reminding motion.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        ItemRemind,

        /// <summary>
        /// Feedback-on-Pressing.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        PressFeedback,
    }
}
