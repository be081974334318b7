namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// Key frame data structure.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public struct KeyFrame
    {
        /// <summary>
        /// The buffer holds buffer_size bytes in the format given by encode_type.
        /// </summary>
        public System.IntPtr buffer;               /*!< encoded frame buffer */
        public int buffer_size;                    /*!< encoded frame buffer size */
        public EncodingType encode_type;           /*!< encoding type */
        /// <summary>
        /// These record the frame's original dimensions, which the encoded data may not keep.
        /// </summary>
        public int origin_width;                   /*!< original width */
        public int origin_height;                  /*!< original height */
    }
}
