namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// ExtendDev type.
    /// </summary>
    public enum ExtendDevType
    {
        /// <summary>
        /// Zero means no external device. The other members start at 100 and count up implicitly.
        /// </summary>
        None = 0,       /**< None   */
        /// <summary>
        /// Later members take consecutive values from here, so PvrUsb is 100, HDD is 101 and USB is
        /// 102. Inserting or reordering members shifts every later value.
        /// </summary>
        PvrUsb = 100,   /**< PVRUSB */
        HDD,            /**< HDD  */
        USB,            /**< USB  */
        PTP,            /**< PTP  */

        DLNA,           /**< DLNA  */           /* Module manage dlna through Television. (TOR) */
        DlnaSource,     /**< DLNA_SOURCE   */     /* Has it's own DMS(Digital Media Server) service. (AV) */

        SConnect,       /**< S-Contents */

        ODD,            /**< ODD  */
        ODD_CDDA,       /**< CD-DA  */
        ODD_VCD,        /**< VCD  */
        ODD_DVD_VIDEO, /**< DVD-VIDEO  */
        ODD_BDROM,      /**< BLU-RAY  */
        ODD_BDRE,       /**< BLU-RAY  */
        ODD_DATA,       /**< ODD-DATA  */

        IPOD,           /**< IPOD  */
        Picasa,         /**< Picasa */
        FaceBook,       /**< Facebook */
        FamilyStory,    /**< Familystory */
        CloudStorage,   /**< Cloud storage */
        NDrive,         /**< NDrive   */
        /// <summary>
        /// Max is one past the last real type and is not a device kind.
        /// </summary>
        Max,
    }
}
