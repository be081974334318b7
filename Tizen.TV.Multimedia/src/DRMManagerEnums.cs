namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Provides enumeration for the DrmManager related errors
    /// </summary>
    /// <since_tizen> 5 </since_tizen>
    public enum DMGRRet
    {
        /// <summary>
        /// Successful
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        DM_ERROR_NONE                   = 0,

        /// <summary>
        /// Unknown error
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        DM_ERROR_UNKNOWN                = -1,

        /// <summary>
        /// No license available
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        DM_ERROR_NO_LICENSE             = -2,

        /// <summary>
        /// No valid license
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        DM_ERROR_LICENSE_INVALID        = -3,

        /// <summary>
        /// License expired
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        DM_ERROR_LICENSE_EXPIRED        = -4,

        /// <summary>
        /// Invalid parameters
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        DM_ERROR_INVALID_PARAM          = -5,

        /// <summary>
        /// Invalid operation
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        DM_ERROR_INVALID_OPERATION      = -6,

        /// <summary>
        /// No buffer space
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        DM_ERROR_NO_BUFFER_SPACE        = -7,

        /// <summary>
        /// Permissions are insufficient to perform the operation
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        DM_ERROR_PERMISSION_DENIED      = -8,
    }

    /// <summary>
    /// Provides enumerations for the types of DRM.
    /// </summary>
    /// <since_tizen> 5 </since_tizen>
    public enum DRMType
    {
        /// <summary>
        /// PlayReady drm type.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        Playready       = Interop.DRMManagerAPI.DRMType.DM_TYPE_PLAYREADY,

        /// <summary>
        /// ClearKey drm type.
        /// </summary>
        ClearKey        = Interop.DRMManagerAPI.DRMType.DM_TYPE_EME,
    }
}
