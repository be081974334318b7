// Stands in for the TV platform: the Bluetooth adapter state, read from device.json "bluetooth" { "enabled": … } (off when absent).
using Tizen.StandIn;

namespace Tizen.Network.Bluetooth
{
    public static partial class BluetoothAdapter
    {
        public static bool IsBluetoothEnabled
        {
            get
            {
                return Device.Section("bluetooth")["enabled"]?.GetValue<bool>() ?? false;
            }
        }
    }
}
