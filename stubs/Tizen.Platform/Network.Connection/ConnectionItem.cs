// Stands in for the TV platform: the current connection, read from device.json "network" ("type", "state"); none when absent.
using System;
using Tizen.StandIn;

namespace Tizen.Network.Connection
{
    public enum ConnectionType
    {
        Disconnected = 0,
        WiFi = 1,
        Cellular = 2,
        Ethernet = 3,
        Bluetooth = 4,
        NetProxy = 5,
    }

    public enum ConnectionState
    {
        Deactivated = 0,
        Disconnected = 1,
        Connected = 2,
    }

    public class ConnectionItem
    {
        internal ConnectionItem()
        {
            var network = Device.Section("network");
            Type = Enum.TryParse(Device.GetString(network, "type", ""), true, out ConnectionType type) ? type : ConnectionType.Disconnected;
            State = Enum.TryParse(Device.GetString(network, "state", ""), true, out ConnectionState state) ? state : ConnectionState.Disconnected;
        }

        public ConnectionType Type { get; }

        public ConnectionState State { get; }
    }
}
