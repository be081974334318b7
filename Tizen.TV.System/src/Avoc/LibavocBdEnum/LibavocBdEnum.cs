namespace Tizen.TV.System.Avoc.LibavocBdEnum
{
    /// <summary>
    /// Picture Mode for setting video.
    /// </summary>
    /// <since_tizen> 4</since_tizen>
    public enum AvocAvVideoPictureModee
    {
        /// <summary>Dynamic Mode</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvVideoPictureModeDynamic, /**< Dynamic Mode*/
        /// <summary>Normal Mode</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvVideoPictureModeNormal, /**< Normal Mode*/
        /// <summary>Movie Mode</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvVideoPictureModeMovie, /**< Movie Mode*/
        /// <summary>User Mode</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvVideoPictureModeUser, /**< User Mode*/
        /// <summary>Max</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvVideoPictureModeMax /**< Max*/
    }
    /// <summary>
    /// Audio Digital Output Information.
    /// </summary>
    /// <since_tizen> 4</since_tizen>
    public enum AvocAvAudioDigitalOutpute
    {
        /// <summary>Uncompressed PCM</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvAudioDigitalOutputPcm,/**<Uncompressed PCM */
        /// <summary>Passthrough only primary audio</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvAudioDigitalOutputBitstreamPrimaryOnly,/**<Passthrough only primary audio    */
        /// <summary>Passthrough with reencoding DTS</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvAudioDigitalOutputBitstreamReencodeDts,/**<Passthrough with reencoding DTS    */
        /// <summary>Passthrough with reencoding Dolby</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvAudioDigitalOutputBitstreamReencodeDolby,/**<Passthrough with reencoding Dolby    */
        /// <summary>Automatically output format</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvAudioDigitalOutputAuto,/**<Automatically output format     */
        /// <summary>Max</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvAudioDigitalOutputMax /**<Max    */
    }

    /// <summary>
    /// HDMI Audio Output Information.
    /// </summary>
    /// <since_tizen> 4</since_tizen>
    public enum AvocAvAudioDualHdmiAudioOute
    {
        /// <summary>Automatically output format</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvAudioDualHdmiAudioOutAuto,/**<Automatically output format     */
        /// <summary>HDMI#1 Audio</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvAudioDualHdmiAudioOutHdmi1,/**<HDMI#1 Audio     */
        /// <summary>HDMI#2 Audio</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvAudioDualHdmiAudioOutHdmi2,/**<HDMI#2 Audio     */
        /// <summary>Both HDMI#1 and HDMI#2 Audio</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvAudioDualHdmiAudioOutBoth,/**<Both HDMI#1 and HDMI#2 Audio     */
        /// <summary>Max</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvAudioDualHdmiAudioOutMax/**<Max     */
    }

    /// <summary>
    /// Definition for HDR Conversion
    /// </summary>
    /// <since_tizen> 4</since_tizen>
    public enum AvocAvGraphicHdrConversionTypee
    {
        /// <summary>HDR Conversion is Hardware</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvGraphicHdrConversionHw = 0,
        /// <summary>HDR Conversion is Software</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvGraphicHdrConversionSw,
        /// <summary>Max</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvGraphicHdrConversionMax
    }

    /// <summary>
    /// HDMI OUTPUT TYPE
    /// </summary>
    /// <since_tizen> 4</since_tizen>
    public enum AvocAvHdmiOutPorte
    {
        /// <summary>BASEOUT</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvHdmiBaseout = 0,
        /// <summary>2NDOUT</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvHdmi2ndout	/**< 2NDOUT*/
    }
    /// <summary>
    /// Defines HDR mode enumeration.
    /// </summary>
    /// <since_tizen> 4</since_tizen>
    public enum AvocAvVideoHdrModee
    {
        /// <summary>HDR mode off (SDR)</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvVideoHdrOff,

        /// <summary>HDR mode on (HDR10 or SDR)</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvVideoHdrOn,

        /// <summary>HDR mode on (HDR10 or SDR)</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvVideoBdmvHdr = AvocAvVideoHdrOn,

        /// <summary>BDMV Dolby Vision </summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvVideoDolbyVision,

        /// <summary>BDMV Philips HDR</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvVideoPhilipsHdr,

        /// <summary>BDMV Dynamic HDR</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvVideoDynamicHdr,

        /// <summary>Max</summary>
        /// <since_tizen> 4</since_tizen>
        AvocAvVideoHdrMax
    }

    /// <summary>
    /// Defines the HDR OSD overlay state
    /// </summary>
    /// <since_tizen> 4</since_tizen>
    public enum AvocAvHdmiHdrOsdOverlaye
    {
        /// <summary>Disable the HDR OSD overlay</summary>
        /// <since_tizen> 4</since_tizen>
        AVOC_AV_HDR_OSD_OVERLAY_OFF,

        /// <summary>Enable the HDR OSD overlay</summary>
        /// <since_tizen> 4</since_tizen>
        AVOC_AV_HDR_OSD_OVERLAY_ON,

        /// <summary>Max Hdr osd overlay</summary>
        /// <since_tizen> 4</since_tizen>
        AVOC_AV_HDR_OSD_OVERLAY_MAX
    }
}
