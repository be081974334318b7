/*
 * Supplies the log tag used by every Log.Error call in WiFiDirectManagerImpl.
 */
namespace Tizen.TV.Network.WiFiDirect
{
    internal static class GlobalsTV
    {
        internal const string LogTag = "Tizen.TV.Network.WiFiDirect";
    }
}
