internal static partial class Interop
{
    /// <summary>
    /// The library name for C-API.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    internal static class Libraries
    {
        /// <summary>
        /// The library name for the liblwipc.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public const string Lwipc = "liblwipc.so";
    }
}
