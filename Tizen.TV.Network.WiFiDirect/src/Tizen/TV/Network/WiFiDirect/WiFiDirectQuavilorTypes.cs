namespace Tizen.TV.Network.WiFiDirect
{
    /// <summary>
    /// Quavilor WLAN models serial sec type, as the native device information gives it.
    /// </summary>
    public enum WiFiDirectQuavilorDeviceType
    {
    }

    /// <summary>
    /// Quavilor device icon, as the native device information gives it.
    /// </summary>
    public enum WiFiDirectQuavilorDeviceIcon
    {
    }
}
