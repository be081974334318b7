internal static partial class Interop
{
    /// <summary>
    /// Absolute paths of the native libraries that the DllImport declarations in Interop load.
    /// </summary>
    internal static class Libraries
    {
        public const string Adinfo = "/usr/lib/libadinfo.so";
        public const string Logger = "/usr/lib/libCLogger.so";
        public const string Libc = "/usr/lib/libc.so.6";
    }
}
