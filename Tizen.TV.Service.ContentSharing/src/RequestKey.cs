/*
 * Reserved key strings for request messages, in another part of the partial Globals class:
 * command, no-reply flag, request ID and data payload.
 */
namespace Tizen.TV.Service.ContentSharing
{
    internal static partial class Globals
    {
        public static class RequestKey
        {
            public static readonly string CSFW_RESERVED_COMMAND = "command";
            public static readonly string CSFW_RESERVED_NO_REPLY = "no-reply";
            public static readonly string CSFW_RESERVED_REQUEST_ID = "requestID";
            public static readonly string CSFW_RESERVED_DATA = "data";
        }
    }
}
