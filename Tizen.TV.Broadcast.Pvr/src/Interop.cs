internal static partial class Interop
{
    internal static class Libraries
    {
        /// <summary>
        /// The native PVR service client library that exports the svc_pvr_* functions.
        /// </summary>
        public const string PvrService = "libpvr-service.so";
    }

    /// <summary>
    /// The log of the PVR API, written through the platform log under the PVR_SERVICE tag.
    /// </summary>
    internal static class Logger
    {
        private const string Tag = "PVR_SERVICE";

        public static void Fatal(string message)
        {
            global::Tizen.Log.Fatal(Tag, message);
        }
    }
}
