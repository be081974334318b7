internal static partial class Interop
{
    public static partial class Libraries
    {
        /// <summary>
        /// An absolute path, so the loader skips its search.
        /// </summary>
        public const string AdAgentApi = "/usr/lib/libad-api.so";
        /// <summary>
        /// A bare name, found by the loader's search.
        /// </summary>
        public const string CommonBridge = "libdotnet-native-bridge.so";
    }
}
