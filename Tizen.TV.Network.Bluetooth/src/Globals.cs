/*
 * Holds the log tag and an initialization flag shared across this Bluetooth wrapper.
 */
namespace Tizen.TV.Network.Bluetooth
{
    internal static class Globals
    {
        /// <summary>
        /// BluetoothProductAdapter writes its log lines under this tag.
        /// </summary>
        internal const string LogTag = "BTCSAPI";
        internal static bool IsInitialize = false;
    }
}
