// Stands in for the TV platform: a Wi-Fi access point and its network information (device.json "network" "wifi": "rssi", "rssiLevel", "state").
using System;
using System.Text.Json.Nodes;
using Tizen.StandIn;

namespace Tizen.Network.WiFi
{
    public enum WiFiConnectionState
    {
        Failure = -1,
        Disconnected = 0,
        Association = 1,
        Configuration = 2,
        Connected = 3,
    }

    public enum WiFiRssiLevel
    {
        Level0 = 0,
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Level4 = 4,
    }

    public class WiFiAP
    {
        internal WiFiAP(JsonObject node)
        {
            NetworkInformation = new WiFiNetwork(node);
        }

        public WiFiNetwork NetworkInformation { get; }
    }

    public class WiFiNetwork
    {
        readonly JsonObject node;

        internal WiFiNetwork(JsonObject node)
        {
            this.node = node;
        }

        public int Rssi => int.TryParse(Device.GetString(node, "rssi", "0"), out int rssi) ? rssi : 0;

        public WiFiRssiLevel RssiLevel => Enum.TryParse(Device.GetString(node, "rssiLevel", ""), true, out WiFiRssiLevel level) ? level : WiFiRssiLevel.Level0;
    }
}
