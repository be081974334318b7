/*
 * Reserved key strings for messages, kept in nested classes of the partial Globals class, which
 * RequestKey and SharedMemoryKey also extend.
 */
namespace Tizen.TV.Service.ContentSharing
{
    internal static partial class Globals
    {
        /// <summary>
        /// The fields are static readonly rather than const, so callers read the values at run time
        /// instead of copying them in.
        /// </summary>
        public static class MessageKey
        {
            public static readonly string CSFW_RESERVED_MESSAGETYPE = "messagetype";
            /// <summary>
            /// The message body key is "done-args", not "message".
            /// </summary>
            public static readonly string CSFW_RESERVED_MESSAGE = "done-args";
            public static readonly string CSFW_RESERVED_EVENTTYPE = "eventtype";
            public static readonly string CSFW_RESERVED_VERSION = "version";
            public static readonly string CSFW_RESERVED_UNIQUEID = "uniqueid";
            public static readonly string CSFW_RESERVED_TOTAL_PACKET_NUMBER = "totalnumber";
            public static readonly string CSFW_RESERVED_ORDER = "order";
        }
    }
}
