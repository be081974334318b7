using System;
using System.Collections.Generic;
using Tizen;
using Tizen.Network;
using Tizen.Network.WiFiDirect;
using System.Runtime.InteropServices;
using static Tizen.TV.Network.WiFiDirect.WiFiDirectErrorFactory;
using static Tizen.TV.Network.WiFiDirect.WiFiDirectPrivilege;

namespace Tizen.TV.Network.WiFiDirect
{
    /// <summary>
    /// An Enum Type , GO Config Type for Wi-Fi Direct.
    /// </summary>
    public enum WiFiDirectConfigMethodType
    {
        /// <summary>
        /// Default config method for Wi-Fi Direct.
        /// </summary>
        ConfigMethodDefault = 0,

        /// <summary>
        /// WPS PBC config method for Wi-Fi Direct.
        /// </summary>
        ConfigMethodPBC = 1,

        /// <summary>
        /// WPS PIN display config method for Wi-Fi Direct.
        /// </summary>
        ConfigMethodPINDisplay = 2,

        /// <summary>
        /// WPS PIN Keypad config method for Wi-Fi Direct.
        /// </summary>
        ConfigMethodPINKeypad = 4

    }
    /// <summary>
    /// An Enum Type, WIfi-Direct AP state.
    /// </summary>
    public enum WiFiDirectAPState
    {
        /// <summary>
        /// Not connected to an AP.
        /// </summary>
        NotConnected = 0,

        /// <summary>
        /// Connected to an AP on the 2.4 GHz band.
        /// </summary>
        Connected2G = 1,

        /// <summary>
        /// Connected to an AP on the 5 GHz band.
        /// </summary>
        Connected5G = 2
    }


    /// <summary>
    /// Internal singleton over the TV-only native calls. Methods log and throw on a failed result,
    /// while getters log and return false or 0, so a zero reading can also mean the native call
    /// failed.
    /// </summary>
    internal class WiFiDirectManagerImpl : IDisposable
    {
        #region Singleton
        private static WiFiDirectManagerImpl _instance;

        internal static WiFiDirectManagerImpl Instance
        {
            get
            {
                // Created lazily on first access; every later access returns the same instance.
                if (_instance == null)
                {
                    _instance = new WiFiDirectManagerImpl();
                }
                return _instance;
            }
        }

        #endregion


        private bool _disposed = false;

        private WiFiDirectManagerImpl() { }
        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~WiFiDirectManagerImpl()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Keeps the finalizer from running Dispose(false) again after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Repeat calls return here, so teardown runs at most once.
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                //Free Managed code. For ex : List
            }
                _disposed = true;
        }

        /// <summary>
        /// To start a WiFi Direct Discovery in a specific frequency.
        /// </summary>
        /// <param name="listenOnly"> Listen only option for Wi-Fi Direct Discovery.</param>
        /// <param name="duration">Timeout duration for Discovery request.</param>
        /// <param name="frequency">Frequency to be scanned.</param>
        /// <exception cref="ArgumentException">In case of any invalid argument.</exception>
        /// <exception cref="Exception">In case of any exception.</exception>
        /// <pre> WIFI_DIRECT is activated state.</pre>
        /// <post>DeviceDiscovered event will notified to deliver the peer device information.</post>
        /// <feature>http://tizen.org/feature/network.wifi.direct</feature>
        internal void StartDiscoverySpecificFrequency(bool listenOnly, int duration, int frequency)
        {
            // Only negative frequencies are rejected here; zero, any positive value and any
            // duration go to the native side unchecked.
            if (frequency < 0)
            {
                Log.Error(GlobalsTV.LogTag, "Invalid parameter");
                // Reported as InvalidParameter through the error factory; when it throws, the
                // native call is never made.
                ThrowWiFiDirectException((int)WiFiDirectError.InvalidParameter);
            }
            int ret = Interop.WiFiDirectExt.wifi_direct_start_discovery_specific_frequency(listenOnly,
                duration, frequency);
            // Native failures keep their own code, so callers see the specific native error rather
            // than a generic one.
            if (ret != (int)WiFiDirectError.None)
            {
                Log.Error(GlobalsTV.LogTag, "Failed to start discovery, Error - " + (WiFiDirectError)ret);
                ThrowWiFiDirectException(ret);
            }
        }

        /// <summary>
        /// To enable/disable DHCP service.
        /// </summary>
        /// <feature>http://tizen.org/feature/network.wifi.direct</feature>
        internal bool DHCPEnabled
        {
            get
            {
                // On failure the getter logs and returns false, which reads the same as DHCP being
                // off.
                int ret = Interop.WiFiDirectExt.wifi_direct_is_dhcp_enabled(out bool isDhcpEnabled);
                if (ret != (int)WiFiDirectError.None)
                {
                    Log.Error(GlobalsTV.LogTag, "Failed to wifi_direct_is_dhcp_enabled, Error - " + (WiFiDirectError)ret);
                    return false;
                }
                return isDhcpEnabled;
            }
            set
            {
                Interop.WiFiDirectExt.wifi_direct_set_dhcp_enabled(value);
            }
        }



        /// <summary>
        /// Set the group owner intent per type.
        /// </summary>
        /// <param name="type"> Display type to get group owner intent.</param>
        /// <param name="intent">Intent value to set.</param>
        /// <feature>http://tizen.org/feature/network.wifi.direct</feature>
        internal void SetGOIntentPerType(WiFiDirectDisplayType type, int intent)
        {
            // The enum is passed by its numeric value, so its members must match the native
            // display type numbering.
            int ret = Interop.WiFiDirectExt.wifi_direct_set_go_intent_per_type((int)type,intent);
            if (ret != (int)WiFiDirectError.None)
            {
                Log.Error(GlobalsTV.LogTag, "Failed to SetGOIntentPerType, Error - " + (WiFiDirectError)ret);
                ThrowWiFiDirectException(ret);
            }
        }


        /// <summary>
        /// Get the group owner intent per type.
        /// </summary>
        /// <param name="type"> Display type to get group owner intent.</param>
        /// <param name="intent">Group owner intent value.</param>
        /// <exception cref="ArgumentException">In case of any invalid argument.</exception>
        /// <exception cref="Exception">In case of any exception.</exception>
        /// <feature>http://tizen.org/feature/network.wifi.direct</feature>
        internal void GetGOIntentPerType(WiFiDirectDisplayType type, ref int intent)
        {
            // The result goes to a local first and intent is written only after the error check,
            // so if the factory throws, the caller's value is left untouched.
            int intentRef = 0;
            int ret = Interop.WiFiDirectExt.wifi_direct_get_go_intent_per_type((int)type,out intentRef);
            if (ret != (int)WiFiDirectError.None)
            {
                Log.Error(GlobalsTV.LogTag, "Failed to GetGOIntentPerType, Error - " + (WiFiDirectError)ret);
                ThrowWiFiDirectException(ret);
            }
            intent = intentRef;
        }
        /// <summary>
        /// To get connecting peer information.
        /// </summary>
        /// <param name="resultPeer">Peer device information instance.</param>
        /// <exception cref="ArgumentException">In case of any invalid argument.</exception>
        /// <exception cref="Exception">In case of any exception.</exception>
        /// <pre>WiFiDirect should be activated.</pre>
        /// <feature>http://tizen.org/feature/network.wifi.direct</feature>
        internal void GetConnectingPeerInfo(out WiFiDirectDeviceInfo resultPeer)
        {
            IntPtr peerInfo;
            int ret = Interop.WiFiDirectExt.wifi_direct_get_connecting_peer_info(out peerInfo);
            if (ret != (int)WiFiDirectError.None)
            {
                Log.Error(GlobalsTV.LogTag, "Failed to GetGOIntentPerType, Error - " + (WiFiDirectError)ret);
                ThrowWiFiDirectException(ret);
            }

            // The struct, including its strings, is copied into managed memory before the native
            // block is freed; putting the free first would read released memory.
            DeviceInfoStruct devInfo = (DeviceInfoStruct)Marshal.PtrToStructure(peerInfo, typeof(DeviceInfoStruct));
            resultPeer = WiFiDirectUtils.ConvertStructToDiscoveredPeer(devInfo);
            // resultPeer holds only managed copies, so it stays valid after this free.
            Marshal.FreeHGlobal(peerInfo);
        }

        ///<summary>
        /// Wi-Fi Direct Privileged APIs 
        ///</summary>
        /// <summary>
        /// To check whether the device is up or not.
        /// </summary>
        internal bool DeviceEnabled
        {
            get
            {
                // Same convention as DHCPEnabled: a failed query reports false, not an exception.
                int ret = Interop.WiFiDirectExt.wifi_direct_is_device_enabled(out bool isDeviceEnabled);
                if (ret != (int)WiFiDirectError.None)
                {
                    Log.Error(GlobalsTV.LogTag, "Failed to wifi_direct_is_device_enabled, Error - " + (WiFiDirectError)ret);
                    return false;
                }
                return isDeviceEnabled;
            }
        }

        /// <summary>
        ///  To set the Wi-Fi Direct listen channel.
        /// </summary>
        /// <param name="apChannel">Wi-Fi AP channel.</param>
        /// <exception cref="Exception">In case of any exception.</exception>
        /// <feature>http://tizen.org/feature/network.wifi.direct</feature>
        internal void SetListenChannel(int apChannel)
        {
            // No range check is made here; apChannel goes to the native call as given.
            int ret = Interop.WiFiDirectExt.wifi_direct_set_listen_channel(apChannel);
            if (ret != (int)WiFiDirectError.None)
            {
                Log.Error(GlobalsTV.LogTag, "Failed to SetListenChannel, Error - " + (WiFiDirectError)ret);
                ThrowWiFiDirectException(ret);
            }
        }

        /// <summary>
        /// Listen on the associated AP channel.
        /// </summary>
        /// <exception cref="Exception">In case of any exception.</exception>
        /// <feature>http://tizen.org/feature/network.wifi.direct</feature>
        internal void ListenOnApChannel()
        {
            int ret = Interop.WiFiDirectExt.wifi_direct_listen_on_apchannel();
            if (ret != (int)WiFiDirectError.None)
            {
                Log.Error(GlobalsTV.LogTag, "Failed to ListenOnApChannel, Error - " + (WiFiDirectError)ret);
                ThrowWiFiDirectException(ret);
            }
        }

        /// <summary>
        /// To set Smart View VSIE Info
        /// </summary>
        /// <feature>http://tizen.org/feature/network.wifi.direct</feature>
        internal byte SmartViewVsieInfo
        {
            get
            {
                // A failed read returns 0, the same as a stored value of 0.
                int ret = Interop.WiFiDirectExt.wifi_direct_get_smart_view_vsie_info(out byte smart_view);
                if (ret != (int)WiFiDirectError.None)
                {
                    Log.Error(GlobalsTV.LogTag, "Failed to wifi_direct_is_dhcp_enabled, Error - " + (WiFiDirectError)ret);
                    return 0;
                }
                return smart_view;
            }
            set
            {
                Interop.WiFiDirectExt.wifi_direct_set_smart_view_vsie_info(value);
            }
        }

        /// <summary>
        /// To set Snap Neigbor Info
        /// </summary>
        /// <param name="length">Lenth of vsie.</param>
        /// <param name="vsieInfo">Vsie Information list of bytes.</param>
        /// <exception cref="Exception">In case of any exception.</exception>
        /// <feature> http://tizen.org/feature/network.wifi.direct </feature>
        internal void SetSnapVsieInfo(int length, byte[] vsieInfo)
        {
            // length is forwarded as given rather than taken from vsieInfo, so callers must pass a
            // value no larger than vsieInfo.Length; a null array is not checked here.
            int ret = Interop.WiFiDirectExt.wifi_direct_set_snap_neighbor_info(length,vsieInfo);
            if (ret != (int)WiFiDirectError.None)
            {
                Log.Error(GlobalsTV.LogTag, "Failed to SetSnapVsieInfo, Error - " + (WiFiDirectError)ret);
                ThrowWiFiDirectException(ret);
            }
        }

        /// <summary>
        /// To unset Snap Neighbor Info.
        /// </summary>
        /// <exception cref="Exception">In case of any exception.</exception>
        /// <feature> http://tizen.org/feature/network.wifi.direct </feature>
        internal void UnsetSnapVsieInfo()
        {
            int ret = Interop.WiFiDirectExt.wifi_direct_unset_snap_neighbor_info();
            if (ret != (int)WiFiDirectError.None)
            {
                Log.Error(GlobalsTV.LogTag, "Failed to UnsetSnapVsieInfo, Error - " + (WiFiDirectError)ret);
                ThrowWiFiDirectException(ret);
            }
        }

        /// <summary>
        /// To set application connection state
        /// </summary>
        /// <first> WiFiDirect should be activated </first>
        /// <feature>http://tizen.org/feature/network.wifi.direct</feature>
        internal WiFiDirectAPState ApConnectedState
        {
            set
            {
                // Sent as the enum's number: 0 for not connected, 1 for 2.4 GHz, 2 for 5 GHz.
                Interop.WiFiDirectExt.wifi_direct_set_ap_connected_state((int)value);
            }
        }

        /// <summary>
        /// To set preferred frequency scan for discovery and connection.
        /// </summary>
        /// <first>WiFiDirect should be activated</first>
        /// <feature>http://tizen.org/feature/network.wifi.direct</feature>
        internal int PreferFrequency
        {
            set
            {
                // The value goes to the native call unchecked; there is no getter, so the setting
                // cannot be read back here.
                Interop.WiFiDirectExt.wifi_direct_set_prefer_frequency(value);
            }
        }

        ///<summary>
        /// This is the operating channel in the device besides the listen channel. It is useful in Topology Manager.
        ///</summary>
        ///<first>WiFiDirect should be activated</first>
        ///<feature> http://tizen.org/feature/network.wifi.direct</feature>
        internal int OperatingFrequency
        {
            set
            {
                // Same as PreferFrequency: write-only and unchecked here.
                Interop.WiFiDirectExt.wifi_direct_set_operating_frequency(value);
            }
        }

        /// <summary>
        /// Enable/Disable the persistent group. It will overwrite the persistent group.
        /// </summary>
        /// <param name="address">The address of the Wi-Fi Direct peer device.</param>
        /// <param name="status">true -> Enable, false -> disable.</param>
        /// <exception cref="Exception">In case of any exception.</exception>
        /// <feature>http://tizen.org/feature/network.wifi.direct</feature>
        internal void SetPersistentEnabled(string address, bool status)
        {
            // A null or malformed address is not checked here; it goes to the native call as
            // given.
            int ret = Interop.WiFiDirectExt.wifi_direct_set_persistent_enabled(address,status);
            if (ret != (int)WiFiDirectError.None)
            {
                Log.Error(GlobalsTV.LogTag, "Failed to SetSnapVsieInfo, Error - " + (WiFiDirectError)ret);
                ThrowWiFiDirectException(ret);
            }
        }

        /// <summary>
        /// To get the connection peer intent value. If not exists connecting peer, then error will be return.
        /// This API is supported when the connecting peer frames go intent IE on connection request frame.
        /// </summary>
        /// <first>  WiFiDirect should be activated </first>
        /// <feature> http://tizen.org/feature/network.wifi.direct </feature>
        internal int ConnectingPeerIntent
        {
            get
            {
                // Per the summary the native call fails when no peer is connecting, so that case
                // also yields 0.
                int ret = Interop.WiFiDirectExt.wifi_direct_get_connecting_peer_intent(out int intent);
                if (ret != (int)WiFiDirectError.None)
                {
                    Log.Error(GlobalsTV.LogTag, "Failed to wifi_direct_get_connecting_peer_intent, Error - " + (WiFiDirectError)ret);
                    return 0;
                }

                return intent;
            }
        }

        /// <summary>
        /// To set WPS config method type.
        /// </summary>
        /// <feature> http://tizen.org/feature/network.wifi.direct </feature>
        /// <exception cref="Exception">In case of any exception.</exception>
        internal int WpsConfigMethod
        {
            set
            {
                // Takes a raw int; WiFiDirectConfigMethodType values 0, 1, 2 and 4 can be cast in,
                // for example (int)ConfigMethodPBC sends 1.
                Interop.WiFiDirectExt.wifi_direct_set_wps_config_method(value);
            }

            get
            {
                // A failed read returns 0, which equals ConfigMethodDefault.
                int ret = Interop.WiFiDirectExt.wifi_direct_get_wps_config_method(out int type);
                if (ret != (int)WiFiDirectError.None)
                {
                    Log.Error(GlobalsTV.LogTag, "Failed to wifi_direct_is_dhcp_enabled, Error - " + (WiFiDirectError)ret);
                    return 0;
                }
                return type;
            }

        }

        /// <summary>
        /// To set OCF pin value.
        /// </summary>
        /// <param name="ocfStatus">HD Call,FileShre, general,1byte 0- random, 1-9- pin</param>
        /// <param name="adLength">Length of additional Data.</param>
        /// <param name="associatedData">Associated Data.</param>
        /// <exception cref="Exception">In case of any exception.</exception>
        /// <feature> http://tizen.org/feature/network.wifi.direct </feature>
        internal void SetOcfStatusInfo(byte ocfStatus, int adLength, byte[] associatedData)
        {
            // Neither the ocfStatus range nor adLength against associatedData.Length is checked
            // here; adLength must not exceed the array length.
            int ret = Interop.WiFiDirectExt.wifi_direct_set_ocf_status_info(ocfStatus,adLength,associatedData);
            if (ret != (int)WiFiDirectError.None)
            {
                Log.Error(GlobalsTV.LogTag, "Failed to AcceptConnection, Error - " + (WiFiDirectError)ret);
                ThrowWiFiDirectException(ret);
            }
        }

        /// <summary>
        /// Remove the interested peer from the persistent device list.
        /// </summary>
        /// <param name="address">The address from remove.</param>
        /// <exception cref="Exception">In case of any exception.</exception>
        /// <feature> http://tizen.org/feature/network.wifi.direct </feature>
        internal void RemovePersistentDevice(string address)
        {
            // Only the given address is removed; RemoveAllPersistentDevice clears every entry.
            int ret = Interop.WiFiDirectExt.wifi_direct_remove_persistent_device(address);
            if (ret != (int)WiFiDirectError.None)
            {
                Log.Error(GlobalsTV.LogTag, "Failed to AcceptConnection, Error - " + (WiFiDirectError)ret);
                ThrowWiFiDirectException(ret);
            }
        }

        /// <summary>
        /// Remove all the peers from the persistent device list.
        /// </summary>
        /// <exception cref="Exception">In case of any exception.</exception>
        /// <feature> http://tizen.org/feature/network.wifi.direct </feature>
        internal void RemoveAllPersistentDevice()
        {
            int ret = Interop.WiFiDirectExt.wifi_direct_remove_all_persistent_device();
            if (ret != (int)WiFiDirectError.None)
            {
                Log.Error(GlobalsTV.LogTag, "Failed to AcceptConnection, Error - " + (WiFiDirectError)ret);
                ThrowWiFiDirectException(ret);
            }
        }

        /// <summary>
        /// To get the device information of specified address.
        /// </summary>
        /// <param name="address">Address to get device information.</param>
        /// <param name="resultPeer">WiFiDirectDeviceInfo instance.</param>
        /// <exception cref="Exception">In case of any exception.</exception>
        /// <feature> http://tizen.org/feature/network.wifi.direct </feature>
        internal void GetDeviceInfo(string address, out WiFiDirectDeviceInfo resultPeer)
        {
            // peerInfo is read only after the error check; on success the same copy-then-free
            // order as GetConnectingPeerInfo applies.
            int ret = Interop.WiFiDirectExt.wifi_direct_get_device_info(address, out IntPtr peerInfo);
            if (ret != (int)WiFiDirectError.None)
            {
                Log.Error(GlobalsTV.LogTag, "Failed to GetDeviceInfo, Error - " + (WiFiDirectError)ret);
                ThrowWiFiDirectException(ret);
            }

            DeviceInfoStruct devInfo = (DeviceInfoStruct)Marshal.PtrToStructure(peerInfo, typeof(DeviceInfoStruct));
            resultPeer = WiFiDirectUtils.ConvertStructToDiscoveredPeer(devInfo);
            Marshal.FreeHGlobal(peerInfo);
        }

        /// <summary>
        /// To accept received connection request.
        /// </summary>
        /// <param name="address">Address of the peer.</param>
        /// <exception cref="Exception">In case of any exception.</exception>
        /// <feature> http://tizen.org/feature/network.wifi.direct </feature>
        internal void AcceptConnection(string address)
        {
            // The peer is identified only by its address string, the same form RejectConnection
            // takes.
            int ret = Interop.WiFiDirectExt.wifi_direct_accept_connection(address);
            if (ret != (int)WiFiDirectError.None)
            {
                Log.Error(GlobalsTV.LogTag, "Failed to AcceptConnection, Error - " + (WiFiDirectError)ret);
                ThrowWiFiDirectException(ret);
            }
        }

        /// <summary>
        /// To reject received connection request.
        /// </summary>
        /// <param name="address">Address of the peer.</param>
        /// <exception cref="Exception">In case of any exception.</exception>
        /// <feature> http://tizen.org/feature/network.wifi.direct </feature>
        internal void RejectConnection(string address)
        {
            int ret = Interop.WiFiDirectExt.wifi_direct_reject_connection(address);
            if (ret != (int)WiFiDirectError.None)
            {
                Log.Error(GlobalsTV.LogTag, "Failed to RejectConnection, Error - " + (WiFiDirectError)ret);
                ThrowWiFiDirectException(ret);
            }
        }
    }
}
