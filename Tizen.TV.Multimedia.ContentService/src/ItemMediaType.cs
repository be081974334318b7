namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// ContentService media type.
    /// </summary>
    public enum ItemMediaType
    {
        /// <summary>
        /// None is -1 so that Video can take 0 and the values that follow can run from there.
        /// </summary>
        None = -1,    /*!< None type */
        Video = 0,    /*!< VIDEO type  */
        Photo,        /**< PHOTO type  */
        Music,        /**< MUSIC type  */
        PVR,          /**< PVR type  */
        UV,           /**< LIVE TV type  */
        SCSA,         /**< SCSA type  */
        DlnaVideo,    /**< DLNA TV type  */
        Photo_Full,   /**< Full Photo type */

        /// <summary>
        /// Max equals the count of real types, which is 8, so it can size per-type tables.
        /// </summary>
        Max,          /**< Max type (last index */
    }
}
