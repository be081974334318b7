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
        TextOnly
    }
}
