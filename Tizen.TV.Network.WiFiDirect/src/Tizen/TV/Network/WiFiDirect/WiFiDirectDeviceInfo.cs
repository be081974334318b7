using Tizen.Network.WiFiDirect;

namespace Tizen.TV.Network.WiFiDirect
{
    /// <summary>
    /// To get an information about the discovered peer.
    /// </summary>
    public class WiFiDirectDeviceInfo
    {
        /// <summary>
        /// Fields are internal so code in this assembly can fill them after construction; outside
        /// callers see only the read-only properties below.
        /// </summary>
        internal string _peerDeviceName;
        internal string _peerMacAddress;
        internal string _peerInterfaceAddress;
        internal int _peerChannel;
        internal bool _isPeerConnected;
        internal bool _isPeerGroupOwner;
        internal bool _isPeerPersistentGroupOwner;
        internal WiFiDirectPrimaryDeviceType _peerPrimaryType;
        internal WiFiDirectSecondaryDeviceType _peerSecondaryType;
        /// <summary>
        /// A raw integer, not a WiFiDirectConfigMethodType value.
        /// </summary>
        internal int _peerWpsTypes;
        /// <summary>
        /// Only the count is kept; the native service list pointer is not exposed here.
        /// </summary>
        internal uint _peerServiceCount;
        internal bool _isPeerMiracastDevice;
        internal WiFiDirectQuavilorDeviceType _peerQuavilorDeviceType;
        internal WiFiDirectQuavilorDeviceIcon _peerquavilorDeviceIcon;
        /// <summary>
        /// Held as int here, while the native struct carries GO intent as a single byte.
        /// </summary>
        internal int  _peerGoIntent;
        /// <summary>
        /// The native struct holds this as a byte; by its field comment 0 requests a random number
        /// and 1 to 9 are pin values.
        /// </summary>
        internal int _peerOcfStatus;

        /// <summary>
        /// Internal so instances come only from this assembly, here from converting a marshalled
        /// DeviceInfoStruct.
        /// </summary>
        internal WiFiDirectDeviceInfo()
        {

        }

        /// <summary>
        /// Name of the device. It is the friendly device name. If the peer is connected persistent, and NFC connection, this value is the name of device.
        /// </summary>
        public string Name { get { return _peerDeviceName; } }

        /// <summary>
        /// MAC address of the device.
        /// </summary>
        public string MacAddress { get {return _peerMacAddress; } }

        /// <summary>
        /// WiFi Direct Interface Address of the device.
        /// </summary>
        public string InterfaceAddress { get { return _peerInterfaceAddress; } }

        /// <summary>
        /// Channel Number.
        /// </summary>
        public int Channel { get { return _peerChannel; } }

        /// <summary>
        /// To check whether the device is already connected.
        /// </summary>
        public bool IsConnected { get { return _isPeerConnected; } }

        /// <summary>
        /// Check whether the device is group owner.
        /// </summary>
        public bool IsGroupOwner { get { return _isPeerGroupOwner; } }

        /// <summary>
        ///  To know whether the device is persistent group or not.
        /// </summary>
        public bool IsPersistentGroupOwner { get { return _isPeerPersistentGroupOwner; } }

        /// <summary>
        /// Primary Device Category .
        /// </summary>
        public WiFiDirectPrimaryDeviceType PrimaryType { get { return _peerPrimaryType; } }

        /// <summary>
        /// Secondary Device Category.
        /// </summary>
        public WiFiDirectSecondaryDeviceType SecondaryType { get { return _peerSecondaryType; } }

        /// <summary>
        /// WPS configuration Methods.
        /// </summary>
        public int WpsTypes { get { return _peerWpsTypes; } }

        /// <summary>
        /// Max service count to fetch.
        /// </summary>
        public uint ServiceCount { get { return _peerServiceCount; } }


        /// <summary>
        /// Miracast device or not.
        /// </summary>
        public bool IsMiracastDevice { get { return _isPeerMiracastDevice; } }


        /// <summary>
        /// Get the Quavilor WLAN model serial SEC type of connected device.
        /// </summary>
        public WiFiDirectQuavilorDeviceType QuavilorDeviceType { get { return _peerQuavilorDeviceType; } }


        /// <summary>
        /// Quavilor device icon
        /// </summary>
        public WiFiDirectQuavilorDeviceIcon QuavilorDeviceIcon { get { return _peerquavilorDeviceIcon; } }


        /// <summary>
        ///  GO intent.
        /// </summary>
        public int GoIntent { get { return _peerGoIntent; } }


        /// <summary>
        /// OCF pin.
        /// </summary>
        public int OcfStatus { get { return _peerOcfStatus; } }

    }
}
