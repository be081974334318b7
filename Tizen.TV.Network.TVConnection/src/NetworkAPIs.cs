using System;
using System.Reflection;
using Tizen.Network.Connection;

namespace Tizen.TV.Network.TVConnection
{

    /// <summary>
    /// Provides the properties and static methods for setting/getting network properties.
    /// </summary>
    public static class NetworkAPIs
    {
        /// <summary>
        /// The event called when client registration changed.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public static event EventHandler<ClientRegistrationStateChangedEventArgs> ClientRegistrationStateEventArgs
        {
           // Every public event forwards add and remove to the single shared implementation
           // instance. A handler is therefore registered process-wide, not per caller.
           add {NetworkAPIsImpl.Instance.ClientRegistrationStateEventArgs += value;}
           remove { NetworkAPIsImpl.Instance.ClientRegistrationStateEventArgs -= value;}
        }

        /// <summary>
        /// The event called when Lookup changed.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public static event EventHandler<DNSLookupStateChangedEventArgs> DNSLookupStateEventArgs
        {
           add {NetworkAPIsImpl.Instance.DNSLookupStateEventArgs += value;}
           remove { NetworkAPIsImpl.Instance.DNSLookupStateEventArgs -= value;}
        }

        /// <summary>
        /// The event called when IsOnlineAsync State Changed.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public static event EventHandler<IsOnlineAsyncStateChangedEventArgs> IsOnlineAsyncStateEventArgs
        {
           add {NetworkAPIsImpl.Instance.IsOnlineAsyncStateEventArgs += value;}
           remove { NetworkAPIsImpl.Instance.IsOnlineAsyncStateEventArgs -= value;}
        }

        /// <summary>
        /// The event called when IsNetworkIPV6Async State Changed.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public static event EventHandler<IsOnlineIPV6AsyncStateChangedEventArgs> IsOnlineIPV6AsyncStateEventArgs
        {
           add {NetworkAPIsImpl.Instance.IsOnlineIPV6AsyncStateEventArgs += value;}
           remove { NetworkAPIsImpl.Instance.IsOnlineIPV6AsyncStateEventArgs -= value;}
        }

        /// <summary>
        /// The event called when TcpSyn Changed.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public static event EventHandler<TcpSynStateChangedEventArgs> TcpSynStateEventArgs
        {
           add {NetworkAPIsImpl.Instance.TcpSynStateEventArgs += value;}
           remove { NetworkAPIsImpl.Instance.TcpSynStateEventArgs -= value;}
        }

        /// <summary>
        /// This is function for change DNS.
        /// When Ethernet is being Connected, it changes DNS on EthernetProfile.
        /// When Wifi is being Connected, it changes DNS on WifiProfile.
        /// </summary>
        /// <param name="dNS"> DNS Address </param>
        /// <param name="addressFamily"> IP version of the address. </param>
        /// <remark>  Restore is needed when Ethernet/WiFi is disconnected. </remark>
        /// <exception cref="ConnectionNotEnabledException+EX_NETWORK_NOT_ENABLED"> Network is OFF </exception>
        /// <exception cref="TVConnectionErrorFactory.ThrowConnectionException"> Any other error </exception>
        /// <since_tizen> 3 </since_tizen>

        public static void NetworkChangeDNS(string dNS, int addressFamily)
        {
            // The privilege check comes before the tracker in every method. A denied call throws
            // before any "Entered" line is logged and before the native layer is reached.
            var priviledge = new PriviledgeChecker(true);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // A nonzero return is read as a ConnectionError code. Zero (None) is the only success
            // value.
            var result = NetworkAPIsImpl.Instance.NetworkChangeDNS(dNS,addressFamily);
            if(result != (int) ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to change DNS, Error - " + (ConnectionError) result);
                // The factory turns the code into an exception, so after a failure the method
                // never returns normally.
                TVConnectionErrorFactory.ThrowConnectionException(result);
            }
        }

        /// <summary>
        /// This is function for restore DNS server on ConnProfile.
        /// For Ethernet, it restores default DNS server on the Ethernet profile; For Wi-Fi, it just closes any active DHCP session.
        /// If any DHCP session is active, then the connection type is stop using DHCP and set to manual
        /// then it resets updated DNS server to the previous DNS lists.
        /// We need to call this after successful call of Tizen.TV.Network.TVConnection.NetworkAPIs.Tizen.TV.Network.TVConnection.NetworkChangeDNS( string16 dNS, IP_version addressFamily ) </summary>
        /// <exception cref="ConnectionNotEnabledException+EX_NETWORK_NOT_ENABLED"> Network is OFF </exception>
        /// <exception cref="TVConnectionErrorFactory.ThrowConnectionException"> Any other error </exception>
        /// <since_tizen> 3 </since_tizen>

        public static void RestoreDNSServer()
        {
            // Uses the set privilege because restoring modifies the profile. The doc comment
            // expects this only after a successful NetworkChangeDNS.
            var priviledge = new PriviledgeChecker(true);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            var result = NetworkAPIsImpl.Instance.RestoreDNSServer();
            if(result != (int)ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to restore DNS Server, Error - " + (ConnectionError) result);
                TVConnectionErrorFactory.ThrowConnectionException(result);
            }
        }

        /// <summary>
        /// This is simple function for checking HTTP communication. It checks whether the device can communicate with HTTP.
        /// </summary>
        /// <param name="url"> URL Address </param>
        /// <param name="keyword"> Keyword </param>
        /// <param name="requestHeader"> Request Header </param>
        /// <param name="result"> result of function. [0-Success][Other Value will be Error cause.]</param>
        /// <exception cref="ConnectionNotEnabledException+EX_NETWORK_NOT_ENABLED"> Network is OFF </exception>
        /// <exception cref="TVConnectionErrorFactory.ThrowConnectionException"> Any other error </exception>
        /// <since_tizen> 3 </since_tizen>

        public static void CheckHTTP(string url, string keyword, string requestHeader, ref int result)
        {
            // A read-only check, so only network.get is required.
            var priviledge = new PriviledgeChecker(false);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // Two separate outcomes are kept apart here. The return value reports whether the
            // check could run at all, and throws if not. The ref result holds the HTTP check
            // outcome, where 0 means success, and is left for the caller to inspect.
            var ret = NetworkAPIsImpl.Instance.CheckHTTP(url, keyword, requestHeader, ref result);
            if(ret != (int)ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to Check HTTP, Error - " + (ConnectionError) ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);

            }
        }

        /// <summary>
        /// This is simple function for setting the ARP interval on gateway.
        /// It checks whether the device can communicate with gateway
        /// by sending ARP request periodically with IP address of the gateway.
        /// </summary>
        /// <param name="arpInterval"> ARP interval. </param>
        /// <exception cref="ConnectionNotEnabledException+EX_NETWORK_NOT_ENABLED"> Network is OFF </exception>
        /// <exception cref="TVConnectionErrorFactory.ThrowConnectionException"> Any other error </exception>
        /// <since_tizen> 3 </since_tizen>

        public static void SetArpIntervalForCheckGateway(int arpInterval)
        {
            var priviledge = new PriviledgeChecker(true);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            var result = NetworkAPIsImpl.Instance.SetArpIntervalForCheckGateway(arpInterval);
            if(result != (int)ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to Set Arp Interval for check gateway, Error - " + (ConnectionError) result);
                TVConnectionErrorFactory.ThrowConnectionException(result);

            }
        }

        /// <summary>
        /// This is simple function for getting the ARP interval on gateway.
        /// It checks whether the device can communicate with gateway
        /// by sending ARP request periodically with IP address of the gateway.
        /// </summary>
        /// <param name="arpInterval"> ARP interval. </param>
        /// <exception cref="ConnectionNotEnabledException+EX_NETWORK_NOT_ENABLED"> Network is OFF </exception>
        /// <exception cref="TVConnectionErrorFactory.ThrowConnectionException"> Any other error </exception>
        /// <since_tizen> 3 </since_tizen>

        public static void GetArpIntervalForCheckGateway(ref int arpInterval)
        {
            // On success the interval is written into the caller's variable through ref. On
            // failure an exception is thrown, so the caller must not rely on the variable's value.
            var priviledge = new PriviledgeChecker(false);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            var result = NetworkAPIsImpl.Instance.GetArpIntervalForCheckGateway(ref arpInterval);
            if(result != (int)ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to get Arp Interval for check gateway, Error - " + (ConnectionError) result);
                TVConnectionErrorFactory.ThrowConnectionException(result);

            }
            else
            {
                // The success path is logged at error level, so it appears even where info logging
                // is filtered out.
                Log.Error("Tizen.TV.Network.TVConnection", "Success to get Arp Interval for check gateway,  Value = " + arpInterval);
            }
        }

        /// <summary>
        /// This is function for setting the Vendor name. When the Vendor is "COMMERCIAL" and user makes external change,
        /// network icon appearance is changed as if user changed it from UI. When the Vendor is "TV", network UI behavior
        /// and external network control is not changed.
        /// But user can control network from UI when the vendor is "TV".
        /// </summary>
        /// <since_tizen> 3 </since_tizen>

        public static void SetVendorName( string vendor)
        {
            var priviledge = new PriviledgeChecker(true);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            var error = NetworkAPIsImpl.Instance.SetVendorName(vendor);
            if(error != (int)ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to set vendor name, Error - " + (ConnectionError) error);
                TVConnectionErrorFactory.ThrowConnectionException(error);
            }
            else
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Success to set vendor name");
            }
        }

        /// <summary>
        /// This is function for getting the Vendor name.
        /// </summary>
        /// <returns> Vendor name </returns>
        /// <since_tizen> 3 </since_tizen>

        public static string GetVendorName()
        {
            var priviledge = new PriviledgeChecker(false);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // Start with an empty string so the variable is definitely assigned. The out call
            // overwrites it in any case, and on failure the method throws before returning it.
            string vendor = "";
            int error = NetworkAPIsImpl.Instance.GetVendorName(out vendor);
            if(error != (int)ConnectionError.None)
            {
                // This message says "set" even though it is reporting a failure to get the vendor
                // name.
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to set vendor name, Error - " + (ConnectionError) error);
                TVConnectionErrorFactory.ThrowConnectionException(error);
            }
            else
            {
                // The vendor value goes into the log, so anything stored as the vendor name will
                // show up in the logs.
                Log.Error("Tizen.TV.Network.TVConnection", "Success to get vendor name,: "+ vendor);
            }
            return vendor;
        }


        /// <summary>
        /// This is function for setting the vd Print Debug. This will allow user to print debug log.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="flag"> value of completes flag.</param>

        public static void SetVDPrint(bool flag)
        {
            // Changing debug printing requires the set privilege like any other configuration
            // change.
            var priviledge = new PriviledgeChecker(true);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            var result = NetworkAPIsImpl.Instance.SetVDPrint(flag);
            if(result != (int)ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to set vd print, Error - " + (ConnectionError) result);
                TVConnectionErrorFactory.ThrowConnectionException(result);
            }
        }

        /// <summary>
        /// This is function for setting the STS mode.
        /// </summary>
        /// <param name="mode"> value for Setting STS, PIN or Virtual SSID mode </param>
        /// <since_tizen> 3 </since_tizen>
        /// <remark> After setting WPS STS mode, firstly call WpsStart, WPS_Success for connect </remark>

        public static void UtilSetSTSMode(bool mode)
        {
            var priviledge = new PriviledgeChecker(true);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // Per the remark above, WPS must be started after this call for a connection to
            // follow.
            var result = NetworkAPIsImpl.Instance.UtilSetSTSMode(mode);
            if(result != (int)ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to set STS Mode, Error - " + (ConnectionError) result);
                TVConnectionErrorFactory.ThrowConnectionException(result);
            }
        }

        /// <summary>
        /// This is function for setting the Wake-On Mobile Mode.
        /// </summary>
        /// <param name="mode"> value for Setting Wake-On Mobile mode </param>
        /// <remark> this mode is valid when wifi mode is client. And TV will be automatically woken up by NetworkMonitor when client type device is sleeping.</remark>
        /// <since_tizen> 3 </since_tizen>

        public static void UtilSetWakeOnMobileMode(bool mode)
        {
            var priviledge = new PriviledgeChecker(true);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // Per the remark above, the mode takes effect only while Wi-Fi is in client mode.
            var result = NetworkAPIsImpl.Instance.UtilSetWakeOnMobileMode(mode);
            if(result != (int)ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to set Wake On Mobile Mode, Error - " + (ConnectionError) result);
                TVConnectionErrorFactory.ThrowConnectionException(result);
            }
        }

        /// <summary>
        /// This is function for setting the NTP Time server.
        /// </summary>
        /// <param name="address">Address value of time server pool</param>
        /// <since_tizen> 3 </since_tizen>

        public static void UtilSetNTPTimeServer(string address)
        {
            var priviledge = new PriviledgeChecker(true);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // The address is passed to the native layer unchecked here. Any validation of an empty
            // or malformed value happens there.
            var result = NetworkAPIsImpl.Instance.UtilSetNTPTimeServer(address);
            if(result != (int)ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to set NTP Time Server, Error - " + (ConnectionError) result);
                TVConnectionErrorFactory.ThrowConnectionException(result);
            }
        }

        /// <summary>
        /// This is function for setting the Use NTP.
        /// </summary>
        /// <param name="use">Whether NTP is used</param>
        /// <since_tizen> 3 </since_tizen>

        public static void UtilSetUseNTP(bool use)
        {
            var priviledge = new PriviledgeChecker(true);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            var result = NetworkAPIsImpl.Instance.UtilSetUseNTP(use);
            if(result != (int)ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to set Use NTP, Error - " + (ConnectionError) result);
                TVConnectionErrorFactory.ThrowConnectionException(result);
            }
        }
        /// <summary>
        /// This is function for getting the Wake-On Mobile Mode status.
        /// </summary>
        /// <param name="mode">value of current mode</param>
        /// <remark> this mode is valid when wifi mode is client. And TV will be automatically woken up by NetworkMonitor when client type device is sleeping.</remark>
        /// <exception cref="ConnectionNotEnabledException+EX_NETWORK_NOT_ENABLED"> Network is OFF </exception>
        /// <exception cref="TVConnectionErrorFactory.ThrowConnectionException"> Any other error </exception>
        /// <since_tizen> 3 </since_tizen>

        public static void UtilGetWakeOnMobileMode(ref int mode)
        {
            var priviledge = new PriviledgeChecker(false);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // Reported as an int, not a bool, even though the setter takes a bool, so callers
            // should compare the value rather than cast it.
            var result = NetworkAPIsImpl.Instance.UtilGetWakeOnMobileMode(ref mode);
            if(result != (int)ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to get WakeUp On Mobile Mode, Error - " + (ConnectionError) result);
                TVConnectionErrorFactory.ThrowConnectionException(result);
            }
        }

        /// <summary>
        /// This is function for signaling the EU Wireless Regulation Test Mode. Using this test mode, user can test the single channel scan to make sure UNII LOW band PASSIVE RX interface is functioned well. All passive channel scan is blocked except this test mode.
        /// </summary>
        /// <param name="options">JSON Format TestMode Setting data , {"run" : data[1-Start, 0-Stop], "country":data[EU,UA,US etc]}</param>
        /// <exception cref="ConnectionNotEnabledException+EX_NETWORK_NOT_ENABLED"> Network is OFF </exception>
        /// <exception cref="TVConnectionErrorFactory.ThrowConnectionException"> Any other error </exception>
        /// <since_tizen> 3 </since_tizen>

        public static void UtilRunEUWirelessRegulationTestMode(string options)
        {
            var priviledge = new PriviledgeChecker(true);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // The options must be a JSON string with "run" set to 1 to start or 0 to stop, plus a
            // "country" code. The native layer parses it.
            var result = NetworkAPIsImpl.Instance.UtilRunEUWirelessRegulationTestMode(options);
            if(result != (int)ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to run EU Wireless Regulation Test Mode, Error - " + (ConnectionError) result);
                TVConnectionErrorFactory.ThrowConnectionException(result);
            }
        }

        /// <summary>
        /// This is function for resetting all wifi, network settings to default setting.
        /// </summary>
        /// <exception cref="ConnectionNotEnabledException+EX_NETWORK_NOT_ENABLED"> Network is OFF </exception>
        /// <exception cref="TVConnectionErrorFactory.ThrowConnectionException"> Any other error </exception>
        /// <since_tizen> 3 </since_tizen>

        public static void UtilResetNetworkSettingInfo()
        {
            var priviledge = new PriviledgeChecker(true);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // A reset of all Wi-Fi and network settings. It reuses the EU test mode log text, so
            // failures here can look like test-mode errors in the log.
            var result = NetworkAPIsImpl.Instance.UtilResetNetworkSettingInfo();
            if(result != (int)ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to run EU Wireless Regulation Test Mode, Error - " + (ConnectionError) result);
                TVConnectionErrorFactory.ThrowConnectionException(result);
            }
        }
        /// <summary>
        /// This is function for setting the Wake-On Wireless source ip.
        /// </summary>
        /// <param name="ip">source IP address</param>
        /// <remark> this mode is valid when wifi mode is client. And TV will be automatically woken up by NetworkMonitor when client type device is sleeping.</remark>
        /// <exception cref="ConnectionNotEnabledException+EX_NETWORK_NOT_ENABLED"> Network is OFF </exception>
        /// <exception cref="TVConnectionErrorFactory.ThrowConnectionException"> Any other error </exception>
        /// <since_tizen> 3 </since_tizen>

        public static void UtilSetWowFilterSourceIP(string ip)
        {
            var priviledge = new PriviledgeChecker(true);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // The same reused log text appears here, so a failed source IP setting is logged as an
            // EU test mode failure.
            var result = NetworkAPIsImpl.Instance.UtilSetWowFilterSourceIP(ip);
            if(result != (int)ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to run EU Wireless Regulation Test Mode, Error - " + (ConnectionError) result);
                TVConnectionErrorFactory.ThrowConnectionException(result);
            }
        }

        /// <summary>
        /// This is function for saving current network configuration.
        /// The configuration will be saved in the profile and restored after reboot.
        /// </summary>
        /// <exception cref="ConnectionNotEnabledException+EX_NETWORK_NOT_ENABLED"> Network is OFF </exception>
        /// <exception cref="TVConnectionErrorFactory.ThrowConnectionException"> Any other error </exception>
        /// <since_tizen> 3 </since_tizen>

        public static void SaveNetworkInfo()
        {
            var priviledge = new PriviledgeChecker(true);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // Per the summary, the saved profile configuration is the one restored after a reboot.
            var result = NetworkAPIsImpl.Instance.SaveNetworkInfo();
            if(result != (int)ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to SaveNetworkInfo, Error - " + (ConnectionError) result);
                TVConnectionErrorFactory.ThrowConnectionException(result);
            }
        }

        /// <summary>
        /// This is function for restoring network configuration.
        /// </summary>
        /// <exception cref="ConnectionNotEnabledException+EX_NETWORK_NOT_ENABLED"> Network is OFF </exception>
        /// <exception cref="TVConnectionErrorFactory.ThrowConnectionException"> Any other error </exception>
        /// <since_tizen> 3 </since_tizen>

        public static void RestoreNetworkInfo()
        {
            var priviledge = new PriviledgeChecker(true);
            var tracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // Restoring needs the set privilege because it rewrites the current configuration.
            var result = NetworkAPIsImpl.Instance.RestoreNetworkInfo();
            if(result != (int)ConnectionError.None)
            {
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to RestoreNetworkInfo, Error - " + (ConnectionError) result);
                TVConnectionErrorFactory.ThrowConnectionException(result);
            }
        }
      }
}
