namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// File system type.
    /// </summary>
    public enum FileSystem
    {
        /// <summary>
        /// Members count up from zero, so VFAT is 1, EXT4 is 2 and NTFS is 3.
        /// </summary>
        Default = 0,    /*!< Default type */
        VFAT,           /**< VFAT type  */
        EXT4,           /**< EXT4 type  */
        NTFS,           /**< NTFS type  */
        Unknown         /**< Unknown type */
    }
}
