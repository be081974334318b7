namespace Tizen.TV.NUI
{
    /// <summary>
    /// Enumeration for Orientation.
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// Hortizontal orientation
        /// </summary>
        Hortizontal,
        /// <summary>
        /// Vertical orientation
        /// </summary>
        Vertical
    }
}
