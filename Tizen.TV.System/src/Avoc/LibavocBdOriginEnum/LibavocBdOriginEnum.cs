namespace Tizen.TV.System.Avoc.LibavocBdOriginEnum
{
/**
 * @brief Picture Mode for setting video.
 * @since_tizen 4.0
 */
    internal enum avoc_av_video_picture_mode_e
    {
        /// <summary>
        /// The values are implicit, from 0 up, and AvocBd casts the public AvocAvVideoPictureModee
        /// straight to this type. The two enums must keep the same members in the same order.
        /// </summary>
        AVOC_AV_VIDEO_PICTURE_MODE_DYNAMIC, /**< Dynamic Mode*/
        AVOC_AV_VIDEO_PICTURE_MODE_NORMAL, /**< Normal Mode*/
        AVOC_AV_VIDEO_PICTURE_MODE_MOVIE, /**< Movie Mode*/
        AVOC_AV_VIDEO_PICTURE_MODE_USER, /**< User Mode*/
        AVOC_AV_VIDEO_PICTURE_MODE_MAX /**< Max*/
    } ;
/**
 * @brief Audio Digital Output Information.
 * @since_tizen 4.0
 */
    internal enum avoc_av_audio_digital_output_e
    {
        /// <summary>
        /// Numbered 0 to 5 in the same order as AvocAvAudioDigitalOutpute. The setter casts by
        /// number, so adding or reordering a member on one side only would send a different format.
        /// </summary>
        AVOC_AV_AUDIO_DIGITAL_OUTPUT_PCM,/**<Uncompressed PCM */
        AVOC_AV_AUDIO_DIGITAL_OUTPUT_BITSTREAM_PRIMARY_ONLY,/**<Passthrough only primary audio    */
        AVOC_AV_AUDIO_DIGITAL_OUTPUT_BITSTREAM_REENCODE_DTS,/**<Passthrough with reencoding DTS    */
        AVOC_AV_AUDIO_DIGITAL_OUTPUT_BITSTREAM_REENCODE_DOLBY,/**<Passthrough with reencoding Dolby    */
        AVOC_AV_AUDIO_DIGITAL_OUTPUT_AUTO,/**<Automatically output format     */
        AVOC_AV_AUDIO_DIGITAL_OUTPUT_MAX/**<Max    */
    } ;

/**
 * @brief HDMI Audio Output Information.
 * @since_tizen 4.0
 */
    internal enum avoc_av_audio_dual_hdmi_audio_out_e
    {
        /// <summary>
        /// The set call casts from AvocAvAudioDualHdmiAudioOute by value. Both-HDMI is 3 on each
        /// side, even though the names differ.
        /// </summary>
        AVOC_AV_AUDIO_DUAL_HDMI_AUDIO_OUT_AUTO,/**<Automatically output format     */
        AVOC_AV_AUDIO_DUAL_HDMI_AUDIO_OUT_HDMI1,/**<HDMI#1 Audio     */
        AVOC_AV_AUDIO_DUAL_HDMI_AUDIO_OUT_HDMI2,/**<HDMI#2 Audio     */
        AVOC_AV_AUDIO_BOTH_HDMI1_HDMI2_AUDIO_OUT,/**<Both HDMI#1 and HDMI#2 Audio     */
        AVOC_AV_AUDIO_DUAL_HDMI_AUDIO_MAX/**<Max     */
    } ;

/**
 * @brief Definition for HDR Conversion
 * @since_tizen 4.0
 */
    internal enum avoc_av_graphic_hdr_conversion_type_e
    {
        /// <summary>
        /// HW is 0 and SW is 1, the same as the public enum, which sets HW = 0 explicitly. The
        /// conversion-type setter depends on that match.
        /// </summary>
        AVOC_AV_GRAPHIC_HDR_CONVERSION_HW,/**< HDR Conversion is Hardware */
        AVOC_AV_GRAPHIC_HDR_CONVERSION_SW,/**< HDR Conversion is Software */
        AVOC_AV_GRAPHIC_HDR_CONVERSION_MAX /**< Max */
    } ;

/**
 * @brief HDMI OUTPUT TYPE
 * @since_tizen 5.0
 */
    internal enum avoc_av_hdmi_out_port_e {
        /// <summary>
        /// Baseout is 0 and 2ndout is 1. AvocAvVideoGetHdrMode always passes 0 through this type.
        /// </summary>
        AVOC_AV_HDMI_BASEOUT,	/**< BASEOUT*/
        AVOC_AV_HDMI_2NDOUT	/**< 2NDOUT*/
    };
/**
 * @brief Defines HDR mode enumeration.
 * @since_tizen 5.0
 */
    internal enum avoc_av_video_hdr_mode_e {
        AVOC_AV_VIDEO_HDR_OFF,/**< HDR mode off (SDR) */
        AVOC_AV_VIDEO_HDR_ON,/**< HDR mode on (HDR10 or SDR) */
        /// <summary>
        /// This is an alias, not a new value. It shares 1 with HDR_ON, so DOLBY_VISION is 2,
        /// PHILIPS_HDR is 3, DYNAMIC_HDR is 4 and MAX is 5. The public enum repeats the alias so
        /// that the numbers line up.
        /// </summary>
        AVOC_AV_VIDEO_BDMV_HDR = AVOC_AV_VIDEO_HDR_ON, /**< HDR mode on (HDR10 or SDR) */
        AVOC_AV_VIDEO_DOLBY_VISION,/**< BDMV Dolby vision */
        AVOC_AV_VIDEO_PHILIPS_HDR,/**< BDMV Philips HDR */
        AVOC_AV_VIDEO_DYNAMIC_HDR,/**< BDMV Dynamic HDR */
        AVOC_AV_VIDEO_HDR_MAX/**< Max */
    };

/**
 * @brief Defines the HDR OSD overlay state
 * @since_tizen 5.0
 */
    internal enum avoc_av_hdmi_hdr_osd_overlay_e {
        /// <summary>
        /// OFF is 0 and ON is 1, the same as the public overlay enum. The get call writes the
        /// native value straight into the public type.
        /// </summary>
        AVOC_AV_HDR_OSD_OVERLAY_OFF,/**< Disable the HDR OSD overlay*/
        AVOC_AV_HDR_OSD_OVERLAY_ON,/**< Enable the HDR OSD overlay*/
        AVOC_AV_HDR_OSD_OVERLAY_MAX/**< Max Hdr osd overlay*/
    };
}
