namespace Tizen.TV.NUI
{
    /// <summary>
    /// Type for Enlargement.
    /// </summary>
    public enum EnlargeType
    {
        /// <summary>
        /// to enlarge the size of letters and images
        /// </summary>
        All,
        /// <summary>
        /// to enlarge the size of letters only
        /// </summary>
        TextOnly,
        /// <summary>
        /// to enlarge by growing vertically (a popup's height)
        /// </summary>
        Vertically,
        /// <summary>
        /// not to enlarge
        /// </summary>
        NoEnlarge
    }
}
