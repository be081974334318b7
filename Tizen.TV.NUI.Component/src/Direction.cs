namespace Tizen.TV.NUI
{
    /// <summary>
    /// Enumeration for Direction.
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// Up direction
        /// </summary>
        Up,
        /// <summary>
        /// Down direction
        /// </summary>
        Down,
        /// <summary>
        /// Left direction
        /// </summary>
        Left,
        /// <summary>
        /// Right direction
        /// </summary>
        Right
    }
}
