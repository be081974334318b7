namespace Tizen.TV.NUI
{
    /// <summary>
    /// Enumeration for user interface layout direction.
    /// </summary>
    public enum UIDirection : int
    {
        /// <summary>
        /// Direction inherited from the parent.
        /// </summary>
        Inherit = 0,

        /// <summary>
        /// Left to right.
        /// </summary>
        LTR = 1,

        /// <summary>
        /// Right to left.
        /// </summary>
        RTL = 2,
    }
}
