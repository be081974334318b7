namespace Tizen.TV.NUI
{
    /// <summary>
    /// Type of animator.
    /// </summary>
    internal enum AnimatorType
    {
        /// <summary>
        /// NUI animator
        /// </summary>
        NUIAnimator,
        /// <summary>
        /// Physics animator
        /// </summary>
        PhysicsAnimator
    }
}
