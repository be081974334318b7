using System;
using System.Runtime.InteropServices;
using Tizen.Network.WiFiDirect;

namespace Tizen.TV.Network.WiFiDirect
{
    /// <summary>
    ///  Struct for wifi_direct_discovered_peer_info_s .
    /// </summary>
    internal struct DeviceInfoStruct
    {
        /// <summary>
        /// Device name.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        internal string _name;
        /// <summary>
        /// MAC address. null-terminated MAC address('XX:XX:XX:XX:XX:XX').
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        internal string _macAddress;
        /// <summary>
        /// Interface address.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        internal string _interfaceAddress;
        /// <summary>
        /// Listen channel. If the device is connected already, this value is the operating channel.
        /// </summary>
        internal int _channel;
        /// <summary>
        /// Whether the device is connected or not.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        internal bool _isConnected;
        /// <summary>
        /// Whether the device is group owner or not.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        internal bool _isGroupOwner;
        /// <summary>
        /// To know whether it's persistent group or not.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        internal bool _isPersistentGroupOwner;
        /// <summary>
        /// Primary Device category.
        /// </summary>
        internal WiFiDirectPrimaryDeviceType _primaryType;
        /// <summary>
        /// Secondary Device category .
        /// </summary>
        internal WiFiDirectSecondaryDeviceType _secondaryType;
        /// <summary>
        /// WPS configuration methods.
        /// </summary>
        internal int _wpsTypes;
        /// <summary>
        /// Max service count to fetch.
        /// </summary>
        internal uint _serviceCount;
        /// <summary>
        /// Fetched service list.
        /// </summary>
        internal IntPtr _serviceList;
        /// <summary>
        /// Miracast device or not.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        internal bool _isMiracast;

        /// <summary>
        /// wifi_direct_display_type_e
        /// </summary>
        internal int _type;
        /// <summary>
        /// wifi_direct_display_availability_e
        /// </summary>
        internal int _availability;
        /// <summary>
        /// wifi_direct_display_hdcp_support_e
        /// </summary>
        internal int _hdcpSupport;
        /// <summary>
        /// Port no.
        /// </summary>
        internal int _ctrlPort;
        /// <summary>
        /// Maximum throughput
        /// </summary>
        internal int _maxTput;
        /// <summary>
        /// Quavilor WLAN models serial sec type
        /// </summary>
        internal WiFiDirectQuavilorDeviceType _quavilorDeviceType;
        /// <summary>
        /// Quavilor device icon
        /// </summary>
        internal WiFiDirectQuavilorDeviceIcon _quavilorDeviceIcon;
        /// <summary>
        /// GO intent.
        /// </summary>
        internal byte goIntent;
        /// <summary>
        /// OCF Pin value between 1 and 9. 0 for random number.
        /// </summary>
        internal byte ocfStatus;

    };
}
