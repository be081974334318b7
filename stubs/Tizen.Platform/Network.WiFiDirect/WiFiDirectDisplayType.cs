// Stands in for the TV platform: the Wi-Fi Direct display type the TV Wi-Fi Direct wrapper takes from the base API (no member of it is used).
namespace Tizen.Network.WiFiDirect
{
    public enum WiFiDirectDisplayType
    {
    }
}
