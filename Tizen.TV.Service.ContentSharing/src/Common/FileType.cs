namespace Tizen.TV.Service.ContentSharing.Common
{
    /// <summary>
    /// File(Directory) type.
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// Directory is zero, so a default FileType reads as Directory.
        /// </summary>
        Directory,
        File
    }
}
