/*
 * Bit flags for which images to cache; OriginalImage | ThumbnailImage equals 3.
 */
namespace Tizen.TV.Service.ContentSharing
{
    using System;

    [Flags]
    public enum CacheFlag
    {
        None = 0,
        OriginalImage = 1,
        ThumbnailImage = 1 << 1
    }
}
