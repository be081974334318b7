/*
 * Enums for native return values; the public enums are cast from these by numeric value.
 */
namespace ServiceEncodingType
{
    internal enum AudioEncoding
    {
        /// <summary>
        /// The value -1 means no encoding; the members after it count up from 0.
        /// </summary>
        ENCODING_NONE = -1,
        MPEG,
        AC3,
        AAV,
        HEAAV
    }

    internal enum SubtitleMode
    {
        Normal = 0,
        HardOfHearing,
        Max
    }
}
