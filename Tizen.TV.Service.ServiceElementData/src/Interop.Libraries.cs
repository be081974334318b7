internal static partial class Interop
{
    internal static class Libraries
    {
        /// <summary>
        /// An absolute path, so the loader opens this file and does not search for it.
        /// </summary>
        public const string CapiCoreAppAPI = "/usr/lib/libcoreapp-api.so";
    }
}
