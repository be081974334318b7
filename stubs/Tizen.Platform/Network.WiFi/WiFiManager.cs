// Stands in for the TV platform: the Wi-Fi manager; its one handle holds no native Wi-Fi session here.
using System;
using Tizen.StandIn;

namespace Tizen.Network.WiFi
{
    public static class WiFiManager
    {
        static readonly SafeWiFiManagerHandle handle = new SafeWiFiManagerHandle(IntPtr.Zero);

        public static SafeWiFiManagerHandle GetWiFiHandle()
        {
            return handle;
        }

        /// <summary>The access point of device.json "network" "wifi", or null when Wi-Fi is not connected.</summary>
        public static WiFiAP GetConnectedAP() => Device.Section("network")["wifi"] is System.Text.Json.Nodes.JsonObject ap ? new WiFiAP(ap) : null;

        public static WiFiConnectionState ConnectionState =>
            Enum.TryParse(Device.GetString(Device.Section("network")["wifi"], "state", ""), true, out WiFiConnectionState state) ? state : WiFiConnectionState.Disconnected;

        // The Wi-Fi state here is device.json's and does not change while the program runs: nothing raises these.
        public static event EventHandler ConnectionStateChanged;
        public static event EventHandler DeviceStateChanged;
        public static event EventHandler RssiLevelChanged;
    }
}
