/*
 * Enumerations that cross into native code as plain integers, so each member's numeric value must
 * match the native library's. Most members take implicit values counting up from zero in
 * declaration order; UnipictureEffectType starts at -1. Reordering or inserting members shifts
 * every later value.
 */
namespace Tizen.TV.Multimedia
{
    public enum UnipictureGeometryMode
    {
        GEOMETRY_16X9,
        GEOMETRY_4X3,
        GEOMETRY_21X9,
        GEOMETRY_ZOOM,
        GEOMETRY_FIT_SCREEN,
    }

    public enum UnipictureEventResult
    {
        /// <summary>
        /// Values run 0 through 14 in order, e.g. EvResultDecodeOK is 3 and EvResultNetworkError is
        /// 14.
        /// </summary>
        EvResultParseOK,
        EvResultParseError,
        EvResultParseStop,
        EvResultDecodeOK,
        EvResultDecodeError,
        EvResultDecodeStop,
        EvResultThumbnailOK,
        EvResultThumbnailError,
        EvResultEffectOK,
        EvResultEffectError,
        EvResultResourceConflict,
        EvResultResourceRelease,
        EvResultRenderUnsupport3D,
        EvResultDecodeUnsupportResolution,
        EvResultNetworkError,
    }

    //Need to keep in order with unipicturesdk. No change the value.
    public enum UnipictureEventType
    {
        EVENT_PARSE,
        EVENT_DECODE,
        EVENT_THUMBNAIL,
        EVENT_EFFECT,
        EVENT_RESOURCE
    }

    //Need to keep in order with unipicturesdk. No change the value.
    public enum UnipicturePictureType
    {
        BMP_TYPE,
        JPEG_TYPE,
        PNG_TYPE,
        GIF_TYPE,
        MPO_TYPE,
        NONE_TYPE
    }

    public enum UnipictureEffectType
    {
        /// <summary>
        /// INIT is -1, so BLIND is 0 and each later member counts up by one, ending with
        /// EFFECT_NONE at 36.
        /// </summary>
        INIT = -1,
        BLIND,
        SPIRAL,
        CHECKER,
        LINEAR,
        STAIR,
        WIPE,
        RANDOM,
        SW_LFD_FADE,
        SW_LFD_ALPHA,
        SW_LFD_SPIN,
        SW_PUSH_STRIPS,
        SW_CORNER_WIPE,
        SW_OPEN_CURTAIN,
        SW_FADE_LEFT,
        SW_FADE_RIGHT,
        SW_FADE_DOWN,
        SW_FADE_UP,
        SW_SCROLL,
        SW_FADE_STILL,
        FADE1,
        FADE2,
        SW_PUSH,
        SW_PUSH_LEFT,
        SW_PUSH_RIGHT,
        SW_COVER,
        SW_WIPE_CIRCLE,
        SW_WIPE_SECTORS,
        SW_COLLAGE,
        SW_FLASH,
        SW_MORPHING,
        SW_LFD_FLYON,
        SW_LFD_PASSTHRU,
        SW_LFD_PUSH,
        SW_LFD_REVEAL,
        SW_LFD_SPECIAL,
        SW_LFD_ZOOM,
        EFFECT_NONE,
    }

    public enum UnipicturDecodeType
    {
        DecodeHW,
        DecodeSW
    }

    public enum UnipictureScalerType
    {
        ScalerMain,
        ScalerSub,
    }

    public enum UnipictureAvocFlag
    {
        AVOC_NEED_SET,
        AVOC_NO_NEED_SET
    }

    //Need to keep in order with unipicturesdk. No change the value.
    public enum UnipicturePixelFormat
    {
        /// <summary>
        /// RGB is explicitly 0 and the rest follow, so ARGB is 9, BGRA 10, UNKNOWN 11 and DEFAULT
        /// 12.
        /// </summary>
        MD_COLOR_FORMAT_RGB = 0,
        MD_COLOR_FORMAT_YCbCr420,
        MD_COLOR_FORMAT_YCbCr411,
        MD_COLOR_FORMAT_YCbCr422,
        MD_COLOR_FORMAT_YCbCr444,
        MD_COLOR_FORMAT_Y_CbCr444,
        MD_COLOR_FORMAT_Y_CbCr420,
       MD_COLOR_FORMAT_XVYCC,
       MD_COLOR_FORMAT_GRAY,
        MD_COLOR_FORMAT_ARGB,
        MD_COLOR_FORMAT_BGRA,
        MD_COLOR_FORMAT_UNKNOWN,
        MD_COLOR_FORMAT_DEFAULT
    }
}
