using System;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Four ints in declaration order, 16 bytes, passed to native code by value.
    /// </summary>
    public struct UnipictureZoomRect
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
    }

    /// <summary>
    /// The decode param membber define.
    /// </summary>
    /// <remarks>
    /// <para>Several update for api V4.0 ,the orginal decode param</para>
    /// <para>length is 36, and new len maybe 40 ,to compatible</para>
    /// <para> small leading-edge native lib, so we add new param</para>
    /// <para>to the last pos</para>
    /// </remarks>
    /// <since_tizen> 4 </since_tizen>
    public struct UnipictureDecodeParam
    {
        public UnipicturePictureType picture_type;
        public UnipicturDecodeType decode_type;
        public UnipictureEffectType effect_type;
        public int decode_width;
        public int decode_height;
        public int partial_decode;
        public int need_progressive;
        /// <summary>
        /// priority must stay last so the offsets of the earlier fields do not move.
        /// </summary>
        public int priority;            //the priority is added for upgrade native lib
    }

    public struct UnipictureDisplayParam
    {
        /// <summary>
        /// Field order must match the native struct. raw_data follows six ints and two rects, so
        /// its offset depends on pointer size.
        /// </summary>
        public UnipictureZoomRect crop_area;    // crop picture area
        public UnipictureZoomRect display_area;
        public int zoom_ratio;
        public int rotate_angle;
        public int scale_width;
        public int scale_height;
        /// <summary>
        /// Describes a buffer of src_width by src_height pixels in color_format.
        /// </summary>
        public IntPtr raw_data;                // RGB or YUV 
        public int src_width;
        public int src_height;
        public UnipicturePixelFormat color_format; 
    }
}
