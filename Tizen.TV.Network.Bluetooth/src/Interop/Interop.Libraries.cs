internal static partial class Interop
{
    internal static partial class Libraries
    {
        /// <summary>
        /// The Bluetooth C API of the TV; the product (TV only) functions are exported by the same library.
        /// </summary>
        public const string Bluetooth = "libcapi-network-bluetooth.so.0";
    }
}
