// Stands in for the TV platform: the Bluetooth major device class the TV wrappers take from the base Bluetooth API (no member of it is used).
namespace Tizen.Network.Bluetooth
{
    public enum BluetoothMajorDeviceClassType
    {
    }
}
