internal static partial class Interop
{
    internal static partial class Libraries
    {
        /// <summary>
        /// Path of the native library that every DllImport in Interop.Mbr binds to.
        /// </summary>
        public const string Mbr = "/usr/lib/libmbr.so.0";
    }
}
