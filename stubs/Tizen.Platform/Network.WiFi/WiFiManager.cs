// Stands in for the TV platform: the Wi-Fi manager; its one handle holds no native Wi-Fi session here.
using System;

namespace Tizen.Network.WiFi
{
    public static class WiFiManager
    {
        static readonly SafeWiFiManagerHandle handle = new SafeWiFiManagerHandle(IntPtr.Zero);

        public static SafeWiFiManagerHandle GetWiFiHandle()
        {
            return handle;
        }
    }
}
