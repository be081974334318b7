/*
 * Result codes returned by the native picture functions. Zero means success and each failure stage
 * has its own negative value, e.g. decode is -4; ThrowIfFailed turns any nonzero code into an
 * exception.
 */
namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Enumeration for picture errors.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public enum PictureErrorCode
    {
        PICTURE_ERROR_NONE = 0,
        PICTURE_ERROR_INIT = -1,
        PICTURE_ERROR_CREATE = -2,
        PICTURE_ERROR_PARSE = -3,
        PICTURE_ERROR_DECODE = -4,
        PICTURE_ERROR_RENDER = -5,
        PICTURE_ERROR_SCALE = -6,
        PICTURE_ERROR_ROTATE = -7,
        PICTURE_ERROR_EFFECT = -8,
        PICTURE_ERROR_THUMBNAIL = -9,
        PICTURE_ERROR_DESTROY = -10,
        PICTURE_ERROR_NETWORK = -11,
        PICTURE_ERROR_MIXER = -12
    }
}
