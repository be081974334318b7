/*
 * Reserved key strings that describe a shared memory region by id, path and size, added to the
 * partial Globals class.
 */
namespace Tizen.TV.Service.ContentSharing
{
    internal static partial class Globals
    {
        public static class SharedMemoryKey
        {
            public static readonly string CSFW_RESERVED_ID = "id";
            public static readonly string CSFW_RESERVED_PATH = "path";
            public static readonly string CSFW_RESERVED_SIZE = "size";
        }
    }
}
