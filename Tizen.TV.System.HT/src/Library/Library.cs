/*
 * Holds the absolute native library path used by every DllImport in the bridge.
 */
namespace Tizen.TV.System.HT.Library {
    internal class Library {
        public const string HTlib = "/usr/lib/libtvs-ht.so";
    }
}
