namespace Tizen.TV.NUI
{
    /// <summary>
    /// Enumeration for pixel buffer flipping type.
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    public enum FlipType : uint
    {
        /// <summary>
        /// Not flipping, default value.
        /// </summary>
        None,

        /// <summary>
        /// Vertical flipping.
        /// </summary>
        Vertical,

        /// <summary>
        /// Horizontal flipping.
        /// </summary>
        Horizontal,
    };
}
