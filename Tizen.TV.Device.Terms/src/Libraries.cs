/// <summary>
/// Holds the dlog native library path as a constant for interop declarations.
/// </summary>
internal static class Interop
{
    internal static class Libraries
    {
        public const string dloglib = "/usr/lib/libdlog.so.0.0.0";
    }
}
