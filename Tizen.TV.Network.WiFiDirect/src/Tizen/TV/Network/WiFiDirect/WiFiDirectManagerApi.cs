using System;
using Tizen.Network.WiFiDirect;
using static Tizen.TV.Network.WiFiDirect.WiFiDirectPrivilege;

namespace Tizen.TV.Network.WiFiDirect
{
    /// <summary>
    /// The TV Wi-Fi Direct APIs. Every call checks the caller's privileges first and then goes to
    /// WiFiDirectManagerImpl.
    /// </summary>
    public static class WiFiDirectManager
    {
        private const string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";
        private const string WiFiDirectPrivilegeName = "http://tizen.org/privilege/wifidirect";

        /// <summary>
        /// Throws MethodAccessException naming the first privilege the caller lacks.
        /// </summary>
        private static void CheckPrivileges()
        {
            if (!IsAllowed(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            if (!IsAllowed(WiFiDirectPrivilegeName))
            {
                throw new MethodAccessException(WiFiDirectPrivilegeName);
            }
        }

        /// <summary>
        /// To enable/disable DHCP service.
        /// </summary>
        public static bool DHCPEnabled
        {
            get
            {
                CheckPrivileges();
                return WiFiDirectManagerImpl.Instance.DHCPEnabled;
            }
            set
            {
                CheckPrivileges();
                WiFiDirectManagerImpl.Instance.DHCPEnabled = value;
            }
        }

        /// <summary>
        /// To check whether the device is up or not.
        /// </summary>
        public static bool DeviceEnabled
        {
            get
            {
                CheckPrivileges();
                return WiFiDirectManagerImpl.Instance.DeviceEnabled;
            }
        }

        /// <summary>
        /// To set Smart View VSIE Info
        /// </summary>
        public static byte SmartViewVsieInfo
        {
            get
            {
                CheckPrivileges();
                return WiFiDirectManagerImpl.Instance.SmartViewVsieInfo;
            }
            set
            {
                CheckPrivileges();
                WiFiDirectManagerImpl.Instance.SmartViewVsieInfo = value;
            }
        }

        /// <summary>
        /// To set application connection state
        /// </summary>
        public static WiFiDirectAPState ApConnectedState
        {
            set
            {
                CheckPrivileges();
                WiFiDirectManagerImpl.Instance.ApConnectedState = value;
            }
        }

        /// <summary>
        /// To set preferred frequency scan for discovery and connection.
        /// </summary>
        public static int PreferFrequency
        {
            set
            {
                CheckPrivileges();
                WiFiDirectManagerImpl.Instance.PreferFrequency = value;
            }
        }

        /// <summary>
        /// The operating channel in the device besides the listen channel.
        /// </summary>
        public static int OperatingFrequency
        {
            set
            {
                CheckPrivileges();
                WiFiDirectManagerImpl.Instance.OperatingFrequency = value;
            }
        }

        /// <summary>
        /// To get the connection peer intent value.
        /// </summary>
        public static int ConnectingPeerIntent
        {
            get
            {
                CheckPrivileges();
                return WiFiDirectManagerImpl.Instance.ConnectingPeerIntent;
            }
        }

        /// <summary>
        /// To set WPS config method type.
        /// </summary>
        public static int WpsConfigMethod
        {
            get
            {
                CheckPrivileges();
                return WiFiDirectManagerImpl.Instance.WpsConfigMethod;
            }
            set
            {
                CheckPrivileges();
                WiFiDirectManagerImpl.Instance.WpsConfigMethod = value;
            }
        }

        /// <summary>
        /// To start a WiFi Direct Discovery in a specific frequency.
        /// </summary>
        public static void StartDiscoverySpecificFrequency(bool listenOnly, int duration, int frequency)
        {
            CheckPrivileges();
            WiFiDirectManagerImpl.Instance.StartDiscoverySpecificFrequency(listenOnly, duration, frequency);
        }

        /// <summary>
        /// Set the group owner intent per type.
        /// </summary>
        public static void SetGOIntentPerType(WiFiDirectDisplayType type, int intent)
        {
            CheckPrivileges();
            WiFiDirectManagerImpl.Instance.SetGOIntentPerType(type, intent);
        }

        /// <summary>
        /// Get the group owner intent per type.
        /// </summary>
        public static void GetGOIntentPerType(WiFiDirectDisplayType type, ref int intent)
        {
            CheckPrivileges();
            WiFiDirectManagerImpl.Instance.GetGOIntentPerType(type, ref intent);
        }

        /// <summary>
        /// To get connecting peer information.
        /// </summary>
        public static void GetConnectingPeerInfo(out WiFiDirectDeviceInfo resultPeer)
        {
            CheckPrivileges();
            WiFiDirectManagerImpl.Instance.GetConnectingPeerInfo(out resultPeer);
        }

        /// <summary>
        /// To set the Wi-Fi Direct listen channel.
        /// </summary>
        public static void SetListenChannel(int apChannel)
        {
            CheckPrivileges();
            WiFiDirectManagerImpl.Instance.SetListenChannel(apChannel);
        }

        /// <summary>
        /// Listen on the associated AP channel.
        /// </summary>
        public static void ListenOnApChannel()
        {
            CheckPrivileges();
            WiFiDirectManagerImpl.Instance.ListenOnApChannel();
        }

        /// <summary>
        /// To set Snap Neigbor Info
        /// </summary>
        public static void SetSnapVsieInfo(int length, byte[] vsieInfo)
        {
            CheckPrivileges();
            WiFiDirectManagerImpl.Instance.SetSnapVsieInfo(length, vsieInfo);
        }

        /// <summary>
        /// To unset Snap Neighbor Info.
        /// </summary>
        public static void UnsetSnapVsieInfo()
        {
            CheckPrivileges();
            WiFiDirectManagerImpl.Instance.UnsetSnapVsieInfo();
        }

        /// <summary>
        /// Enable/Disable the persistent group. It will overwrite the persistent group.
        /// </summary>
        public static void SetPersistentEnabled(string address, bool status)
        {
            CheckPrivileges();
            WiFiDirectManagerImpl.Instance.SetPersistentEnabled(address, status);
        }

        /// <summary>
        /// To set OCF pin value.
        /// </summary>
        public static void SetOcfStatusInfo(byte ocfStatus, int adLength, byte[] associatedData)
        {
            CheckPrivileges();
            WiFiDirectManagerImpl.Instance.SetOcfStatusInfo(ocfStatus, adLength, associatedData);
        }

        /// <summary>
        /// Remove the interested peer from the persistent device list.
        /// </summary>
        public static void RemovePersistentDevice(string address)
        {
            CheckPrivileges();
            WiFiDirectManagerImpl.Instance.RemovePersistentDevice(address);
        }

        /// <summary>
        /// Remove all the peers from the persistent device list.
        /// </summary>
        public static void RemoveAllPersistentDevice()
        {
            CheckPrivileges();
            WiFiDirectManagerImpl.Instance.RemoveAllPersistentDevice();
        }

        /// <summary>
        /// To get the device information of specified address.
        /// </summary>
        public static void GetDeviceInfo(string address, out WiFiDirectDeviceInfo resultPeer)
        {
            CheckPrivileges();
            WiFiDirectManagerImpl.Instance.GetDeviceInfo(address, out resultPeer);
        }

        /// <summary>
        /// To accept received connection request.
        /// </summary>
        public static void AcceptConnection(string address)
        {
            CheckPrivileges();
            WiFiDirectManagerImpl.Instance.AcceptConnection(address);
        }

        /// <summary>
        /// To reject received connection request.
        /// </summary>
        public static void RejectConnection(string address)
        {
            CheckPrivileges();
            WiFiDirectManagerImpl.Instance.RejectConnection(address);
        }
    }
}
