// Stands in for the TV platform: the bonded Bluetooth devices of device.json "bluetooth" "bonded"
// ([{ "name": …, "connected": true, "audio": true }]) and their audio profile; a disconnect is logged and kept in memory.
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Tizen.StandIn;

namespace Tizen.Network.Bluetooth
{
    public enum BluetoothAudioProfileType
    {
        All = 0,
    }

    public class BluetoothProfile
    {
    }

    public class BluetoothDevice
    {
        readonly JsonNode node;

        internal BluetoothDevice(JsonNode node)
        {
            this.node = node;
        }

        public bool IsConnected => node?["connected"]?.GetValue<bool>() ?? false;

        public T GetProfile<T>() where T : BluetoothProfile
        {
            if (typeof(T) == typeof(BluetoothAudio) && (node?["audio"]?.GetValue<bool>() ?? false))
                return new BluetoothAudio(node) as T;
            return null;
        }
    }

    public class BluetoothAudio : BluetoothProfile
    {
        readonly JsonNode node;

        internal BluetoothAudio(JsonNode node)
        {
            this.node = node;
        }

        public void Disconnect(BluetoothAudioProfileType type)
        {
            Log.Info("Bluetooth", "disconnect audio " + type + " of " + Device.GetString(node, "name", ""));
            node["connected"] = false;
        }
    }

    public static partial class BluetoothAdapter
    {
        public static IEnumerable<BluetoothDevice> GetBondedDevices()
        {
            var devices = new List<BluetoothDevice>();
            if (Device.Section("bluetooth")["bonded"] is JsonArray bonded)
                foreach (var node in bonded)
                    devices.Add(new BluetoothDevice(node));
            return devices;
        }
    }
}
