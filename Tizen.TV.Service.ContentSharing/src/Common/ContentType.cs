namespace Tizen.TV.Service.ContentSharing.Common
{
    /// <summary>
    /// Represent content provider type<see cref="ContentInfo.ContentType"/>
    /// </summary>
    public enum ContentType
    {
        /// <summary>
        /// None is the default value for content that has no specific media kind; the other members
        /// keep their order after it, so adding a member before any of them changes their numbers.
        /// </summary>
        None,
        /// <summary>
        /// Represents video type contents.
        /// </summary>
        Video,
        /// <summary>
        /// Represents photo type contents.
        /// </summary>
        Photo,
        /// <summary>
        /// Represents music type contents.
        /// </summary>
        Music,
        /// <summary>
        /// Represents recorded type contents.
        /// <remarks>It is used to record a music file by android to do not scan by MTP.</remarks>
        /// </summary>
        Recorded
    }
}
