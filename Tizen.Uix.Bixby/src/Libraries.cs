internal static partial class Interop
{
    internal static partial class Libraries
    {
        /// <summary>
        /// Absolute library path that every DllImport in Interop.Bixby loads.
        /// </summary>
        public const string Bixby = "/usr/lib/libbixby-ipc.so.0";
    }
}
