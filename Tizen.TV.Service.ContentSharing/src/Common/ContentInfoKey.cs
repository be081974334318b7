/*
 * Keys naming the fields of a content item; the path keys come in full and local forms for both
 * the item and its thumbnail.
 */
namespace Tizen.TV.Service.ContentSharing.Common
{
    /// <summary>
    /// Represent the keys of ContentInfo
    /// </summary>
    public enum ContentInfoKey
    {
        ID,
        FileType,
        Filename,
        FullPath,
        LocalFullPath,
        Date,
        Length,
        Title,
        ContentType,
        BasePath,
        FullPathThumb,
        LocalFullPathThumb
    }
}
