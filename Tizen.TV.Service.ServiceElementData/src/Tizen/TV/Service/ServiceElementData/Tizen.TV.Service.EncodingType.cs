using static ServiceEncodingType.AudioEncoding;
using static ServiceEncodingType.SubtitleMode;

namespace Tizen.TV.Service.ServiceElementData
{
    /// <summary>
    /// Enumeration for the supported audio encoding types.
    /// AudioEncodingType represents the audio encoding service and description for apps
    /// </summary>
    public enum AudioEncodingType
    {
        /// <summary>
        /// Undefined Audio Encoding.
        /// </summary>
        ENCODING_NONE = -1,
        /// <summary>
        /// MPEG Audio Encoding.
        /// </summary>
        MPEG,
        /// <summary>
        ///  AC3 Audio Encoding.
        /// </summary>
        AC3,
        /// <summary>
        /// AAV Audio Encoding.
        /// </summary>
        AAV,
        /// <summary>
        /// HEAAV Audio Encoding.
        /// </summary>
        HEAAV,
        PCM,
        BSS_MPEG,
        BSS_AAC,
        /// <summary>
        /// Dolby Digital Plus Audio Encoding (CoBA's audio-language tile names it).
        /// </summary>
        DDPLUS,
    }

    /// <summary>
    /// Enumeration for the subtitle modes.
    /// SubtitleMode represents the subtitle mode type and description for apps
    /// </summary>
    public enum SubtitleMode
    {
        /// <summary>
        /// Normal Mode
        /// </summary>
        Normal = 0,
        /// <summary>
        /// HardOfHearing Mode
        /// </summary>
        HardOfHearing,
        /// <summary>
        /// Number Max Mode
        /// </summary>
        Max
    }
}
