internal static partial class Interop
{
    /// <summary>
    /// Native libraries of the TV player and the DRM manager. The tree names neither; these are
    /// named after the APIs bound to them.
    /// </summary>
    internal static class Libraries
    {
        public const string Player = "libcapi-media-player.so.0";
        public const string DRMManager = "libdrmmanager.so.0";
    }
}
