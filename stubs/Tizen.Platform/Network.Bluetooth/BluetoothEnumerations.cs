// Stands in for the TV platform: the Bluetooth types the TV wrappers take from the base Bluetooth API (no member of them is used).
namespace Tizen.Network.Bluetooth
{
    public enum BluetoothMajorDeviceClassType
    {
    }

    public enum BluetoothMinorDeviceClassType
    {
    }

    public enum BluetoothSocketRole
    {
    }

    public struct BtClass
    {
    }
}
