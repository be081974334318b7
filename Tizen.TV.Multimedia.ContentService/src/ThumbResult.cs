namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// Result of a PVR thumbnail: created, created with partial retention, or invalid.
    /// </summary>
    public enum ThumbResult
    {
        Ok = 0,                 /**< Thumbnail is created */
        PartialRetention = 1,   /**< Thumbnail with partial retention is created */
        Invalid = 2,            /**< Thumbnail is invalid */
    }
}
