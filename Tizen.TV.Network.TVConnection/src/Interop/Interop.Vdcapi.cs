using System;
using System.Runtime.InteropServices;
using Tizen.Network.Connection;
using Tizen.Network.WiFi;
using Tizen.TV.Network.TVConnection;

namespace Interop
{
    internal static class Libraries
    {
        /// <summary>
        /// The TV connection C API; every Vdcapi entry point binds to this one library.
        /// </summary>
        public const string VDCapiNetwork = "libvd-capi-network.so.0";
    }

    /// <summary>
    /// The native TV connection calls. Every function returns a ConnectionError code (0 on success).
    /// </summary>
    internal static class Vdcapi
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ClientRegistrationStateChangedCallback(int result, IntPtr eventData, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void DNSLookupStateChangedCallback(int error, int result, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void IsOnlineAsyncStateChangedCallback(int result, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void IsOnlineIPV6AsyncStateChangedCallback(int result, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void TcpSynStateChangedCallback(int result, TcpSynUserData userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void WifiIsOnlineAsyncStateChangedCallback(int result, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void WifiIsOnlineIPV6AsyncStateChangedCallback(int result, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void WifiScanFinishedStateChangedCallback(int error, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void WifiAPGatewayAsyncStateChangedCallback(int error, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void WifiAPGateway6AsyncStateChangedCallback(int error, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void WifiSingleChannelScanStateChangedCallback(int error, int userData);

        // Connection
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_set_client_registration_state_changed_cb")]
        internal static extern int SetClientRegistrationStateChangedCallback(SafeConnectionHandle handle, ClientRegistrationStateChangedCallback callback, IntPtr userData);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_unset_client_registration_state_changed_cb")]
        internal static extern int UnsetClientRegistrationStateChangedCallback(SafeConnectionHandle handle);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_set_dns_lookup_state_changed_cb")]
        internal static extern int SetDNSLookupStateChangedCallback(SafeConnectionHandle handle, DNSLookupStateChangedCallback callback, IntPtr userData);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_unset_dns_lookup_state_changed_cb")]
        internal static extern int UnsetDNSLookupStateChangedCallback(SafeConnectionHandle handle);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_get_is_online_async")]
        internal static extern int SetIsOnlineAsyncStateChangedCallback(SafeConnectionHandle handle, IsOnlineAsyncStateChangedCallback callback, IntPtr userData);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_unset_async_cb")]
        internal static extern int UnsetIsOnlineAsyncStateChangedCallback(SafeConnectionHandle handle);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_get_is_online_ipv6_async")]
        internal static extern int SetIsOnlineIPV6AsyncStateChangedCallback(SafeConnectionHandle handle, IsOnlineIPV6AsyncStateChangedCallback callback, IntPtr userData);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_unset_ipv6_async_cb")]
        internal static extern int UnsetIsOnlineIPV6AsyncStateChangedCallback(SafeConnectionHandle handle);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_check_tcp_syn_async")]
        internal static extern int SetTcpSynStateChangedCallback(SafeConnectionHandle handle, string target, int timeout, int port, TcpSynStateChangedCallback callback, IntPtr userData);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_unset_tcp_syn_cb")]
        internal static extern int UnsetTcpSynStateChangedCallback(SafeConnectionHandle handle);

        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_change_dns")]
        internal static extern int NetworkChangeDNS(SafeConnectionHandle handle, int addressFamily, string dns);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_restore_dns_server")]
        internal static extern int RestoreDNSServer(SafeConnectionHandle handle);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_check_http")]
        internal static extern int CheckHTTP(SafeConnectionHandle handle, string url, string keyword, string requestHeader, ref int result);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_set_arp_interval_for_check_gateway")]
        internal static extern int SetArpIntervalForCheckGateway(SafeConnectionHandle handle, int arpInterval);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_get_arp_interval_for_check_gateway")]
        internal static extern int GetArpIntervalForCheckGateway(SafeConnectionHandle handle, ref int arpInterval);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_set_vendor_name")]
        internal static extern int SetVendorName(SafeConnectionHandle handle, string vendor);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_get_vendor_name")]
        internal static extern int GetVendorName(SafeConnectionHandle handle, out string vendor, bool fromCache);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_set_vd_print")]
        internal static extern int SetVDPrint(bool flag);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_util_set_sts_mode")]
        internal static extern int UtilSetSTSMode(bool mode);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_util_set_wake_on_mobile_mode")]
        internal static extern int UtilSetWakeOnMobileMode(bool mode);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_util_set_ntp_time_server")]
        internal static extern int UtilSetNTPTimeServer(string address);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_util_set_use_ntp")]
        internal static extern int UtilSetUseNTP(bool use);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_util_get_wake_on_mobile_mode")]
        internal static extern int UtilGetWakeOnMobileMode(ref int mode);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_util_run_eu_wireless_regulation_test_mode")]
        internal static extern int UtilRunEUWirelessRegulationTestMode(string options);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_util_reset_network_setting_info")]
        internal static extern int UtilResetNetworkSettingInfo();
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_util_set_wow_filter_source_ip")]
        internal static extern int UtilSetWowFilterSourceIP(string ip);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_save_network_info")]
        internal static extern int SaveNetworkInfo();
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "connection_restore_network_info")]
        internal static extern int RestoreNetworkInfo();

        // Wi-Fi
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_get_is_online_async")]
        internal static extern int SetWifiIsOnlineAsyncStateChangedCallback(SafeConnectionHandle handle, WifiIsOnlineAsyncStateChangedCallback callback, IntPtr userData);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_unset_is_online_async_cb")]
        internal static extern int UnsetWifiIsOnlineAsyncStateChangedCallback(SafeConnectionHandle handle);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_get_is_online_ipv6_async")]
        internal static extern int SetWifiIsOnlineIPV6AsyncStateChangedCallback(SafeConnectionHandle handle, WifiIsOnlineIPV6AsyncStateChangedCallback callback, IntPtr userData);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_unset_is_online_ipv6_async_cb")]
        internal static extern int UnsetWifiIsOnlineIPV6AsyncStateChangedCallback(SafeConnectionHandle handle);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_set_scan_finished_cb")]
        internal static extern int SetWifiScanFinishedStateChangedCallback(WifiScanFinishedStateChangedCallback callback, IntPtr userData);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_unset_scan_finished_cb")]
        internal static extern int UnsetWifiScanFinishedStateChangedCallback(SafeConnectionHandle handle);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_ap_check_gateway_async")]
        internal static extern int SetWifiAPGatewayAsyncStateChangedCallback(SafeWiFiManagerHandle wifi, WifiAPGatewayAsyncStateChangedCallback callback, IntPtr userData);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_ap_unset_check_gateway_cb")]
        internal static extern int UnsetWifiAPGatewayAsyncStateChangedCallback(SafeConnectionHandle handle);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_ap_check_gateway6_async")]
        internal static extern int SetWifiAPGateway6AsyncStateChangedCallback(SafeWiFiManagerHandle wifi, WifiAPGateway6AsyncStateChangedCallback callback, IntPtr userData);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_ap_unset_check_gateway6_cb")]
        internal static extern int UnsetWifiAPGateway6AsyncStateChangedCallback(SafeConnectionHandle handle);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_single_channel_scan")]
        internal static extern int SetWifiSingleChannelScanStateChangedCallback(int channel, WifiSingleChannelScanStateChangedCallback callback, IntPtr userData);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_unset_single_channel_scan_cb")]
        internal static extern int UnsetWifiSingleChannelScanStateChangedCallback(SafeConnectionHandle handle);

        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_set_module_high")]
        internal static extern int WifiSetModuleHigh();
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_set_module_low")]
        internal static extern int WifiSetModuleLow();
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_is_module_high")]
        internal static extern int WifiIsModuleHigh(ref int isHigh);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_ap_get_protocol")]
        internal static extern int WifiAPGetProtocol(SafeWiFiManagerHandle wifi, out string protocol);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_ap_get_bandwidth")]
        internal static extern int WifiAPGetBandwidth(SafeWiFiManagerHandle wifi, ref int bandwidth);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_check_tdls_p2p_handover_feature")]
        internal static extern int WifiCheckTDLSP2PHandoverFeature(ref int featureSupported);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_get_ap_passphrase")]
        internal static extern int WifiGetAPPassphrase(out string passphrase);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_set_bssid")]
        internal static extern int WifiSetBSSID(string bssid);
        [DllImport(Libraries.VDCapiNetwork, EntryPoint = "wifi_flush_bss")]
        internal static extern int WifiFlushBss();
    }
}
