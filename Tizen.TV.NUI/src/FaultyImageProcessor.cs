namespace Tizen.TV.NUI
{
    /// <summary>
    /// Enumeration for image rotation type.
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    public enum RotationType : uint
    {
        /// <summary>
        /// No rotation - default.
        /// </summary>
        Rotate0,

        /// <summary>
        /// Rotate 90 degrees clockwise
        /// </summary>
        Rotate90,

        /// <summary>
        /// Rotate 180 degrees clockwise
        /// </summary>
        Rotate180,

        /// <summary>
        /// Rotate 270 degrees clockwise
        /// </summary>
        Rotate270,

        /// <summary>
        /// The screen turned to portrait one way (the notification app turns its views 270 degrees)
        /// </summary>
        L8,

        /// <summary>
        /// The screen turned to portrait the other way (the notification app turns its views 90 degrees)
        /// </summary>
        L12,
    };

    /// <summary>
    /// Enumeration for image interpolation type.
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    public enum Interpolation : uint
    {
        /// <summary>
        /// The most basic buffer sampling method.
        /// </summary>
        Nearest,

        /// <summary>
        /// Choose the best nearest buffer among three buffers sampled on different scales.
        /// </summary>
        Tiles,

        /// <summary>
        /// Linear interpolation reads 4 pixel in pattern of ||.
        /// </summary>
        BiLinear,

        /// <summary>
        /// Cubic interpolation reads 16 pixels in 4 rows and then filters them.
        /// </summary>
        Hyper,
    };
}
