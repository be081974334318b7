namespace Tizen.TV.NUI
{
    /// <summary>
    /// Enumeration for Dock direction.
    /// </summary>
    public enum Dock
    {
        /// <summary>
        /// Left
        /// </summary>
        Left,
        /// <summary>
        /// Top
        /// </summary>
        Top,
        /// <summary>
        /// Right
        /// </summary>
        Right,
        /// <summary>
        /// Bottom
        /// </summary>
        Bottom
    }
}
