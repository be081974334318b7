namespace Tizen.TV.Network.WiFiDirect
{
    internal static class WiFiDirectUtils
    {
        /// <summary>
        /// Copies the native device information into a WiFiDirectDeviceInfo.
        /// </summary>
        internal static WiFiDirectDeviceInfo ConvertStructToDiscoveredPeer(DeviceInfoStruct devInfo)
        {
            WiFiDirectDeviceInfo peer = new WiFiDirectDeviceInfo();
            peer._peerDeviceName = devInfo._name;
            peer._peerMacAddress = devInfo._macAddress;
            peer._peerInterfaceAddress = devInfo._interfaceAddress;
            peer._peerChannel = devInfo._channel;
            peer._isPeerConnected = devInfo._isConnected;
            peer._isPeerGroupOwner = devInfo._isGroupOwner;
            peer._isPeerPersistentGroupOwner = devInfo._isPersistentGroupOwner;
            peer._peerPrimaryType = devInfo._primaryType;
            peer._peerSecondaryType = devInfo._secondaryType;
            peer._peerWpsTypes = devInfo._wpsTypes;
            peer._peerServiceCount = devInfo._serviceCount;
            peer._isPeerMiracastDevice = devInfo._isMiracast;
            peer._peerQuavilorDeviceType = devInfo._quavilorDeviceType;
            peer._peerquavilorDeviceIcon = devInfo._quavilorDeviceIcon;
            peer._peerGoIntent = devInfo.goIntent;
            peer._peerOcfStatus = devInfo.ocfStatus;
            return peer;
        }
    }
}
