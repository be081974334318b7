/*
 * Declares the native Wi-Fi Direct entry points that WiFiDirectManagerImpl calls. Each returns an
 * int status, which the manager compares against WiFiDirectError.None. Results come back through
 * out parameters. Peer records arrive as an IntPtr that the manager reads into a DeviceInfoStruct
 * and then frees with Marshal.FreeHGlobal.
 */
using System;
using System.Runtime.InteropServices;

internal static partial class Interop
{
    internal static partial class WiFiDirectExt
    {
        /// <summary>
        /// The manager rejects a negative frequency before calling this; listenOnly and duration
        /// are passed through unchanged.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_start_discovery_specific_frequency")]
        public static extern int wifi_direct_start_discovery_specific_frequency(bool listen_only, int duration, int frequency);

        /// <summary>
        /// The DHCPEnabled getter returns false on any non-zero status, so a failed query reads the
        /// same as disabled.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_is_dhcp_enabled")]
        public static extern int wifi_direct_is_dhcp_enabled(out bool isDhcpEnabled);

        /// <summary>
        /// The DHCPEnabled setter discards this status, so a failure here raises no exception.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_set_dhcp_enabled")]
        public static extern int wifi_direct_set_dhcp_enabled(bool enabled);

        /// <summary>
        /// type is a WiFiDirectDisplayType cast to int.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_set_go_intent_per_type")]
        public static extern int wifi_direct_set_go_intent_per_type(int type, int intent);

        /// <summary>
        /// The manager copies intent into its ref parameter after checking the status.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_get_go_intent_per_type")]
        public static extern int wifi_direct_get_go_intent_per_type(int type, out int intent);

        /// <summary>
        /// The returned pointer is read as a DeviceInfoStruct and then released with
        /// Marshal.FreeHGlobal.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_get_connecting_peer_info")]
        public static extern int wifi_direct_get_connecting_peer_info(out IntPtr peerInfo);

		///<summary>
		/// Wi-Fi Direct Privileged APIs
		///</summary>
		[DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_is_device_enabled")]
        public static extern int wifi_direct_is_device_enabled(out bool isDeviceEnabled);

        /// <summary>
        /// ap_channel is forwarded from SetListenChannel with no range check on the managed side.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_set_listen_channel")]
        public static extern int wifi_direct_set_listen_channel(int ap_channel);

        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_listen_on_apchannel")]
        public static extern int wifi_direct_listen_on_apchannel();

        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_set_smart_view_vsie_info")]
        public static extern int wifi_direct_set_smart_view_vsie_info(byte smart_view);


        /// <summary>
        /// The SmartViewVsieInfo getter returns 0 on failure, which looks the same as a stored 0.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_get_smart_view_vsie_info")]
        public static extern int wifi_direct_get_smart_view_vsie_info(out byte smart_view);

        /// <summary>
        /// length travels separately from vsieInfo, so callers must keep the two consistent; the
        /// managed side does not compare them.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_set_snap_neighbor_info")]
        public static extern int wifi_direct_set_snap_neighbor_info(int length,byte[] vsieInfo);

        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_unset_snap_neighbor_info")]
        public static extern int wifi_direct_unset_snap_neighbor_info();



        /// <summary>
        /// state is a WiFiDirectAPState cast to int: 0 not connected, 1 for 2.4 GHz, 2 for 5 GHz.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_set_ap_connected_state")]
        public static extern int wifi_direct_set_ap_connected_state(int state);


        /// <summary>
        /// The PreferFrequency setter ignores this status.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_set_prefer_frequency")]
        public static extern int wifi_direct_set_prefer_frequency(int frequency);


        /// <summary>
        /// The OperatingFrequency setter ignores this status.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_set_operating_frequency")]
        public static extern int wifi_direct_set_operating_frequency(int frequency);


        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_set_persistent_enabled")]
        public static extern int wifi_direct_set_persistent_enabled(string address, bool enabled);


        /// <summary>
        /// The ConnectingPeerIntent getter returns 0 when this call fails.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_get_connecting_peer_intent")]
        public static extern int wifi_direct_get_connecting_peer_intent(out int intent);


        /// <summary>
        /// The int values line up with WiFiDirectConfigMethodType: 0, 1, 2 or 4.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_set_wps_config_method")]
        public static extern int wifi_direct_set_wps_config_method(int type);


        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_get_wps_config_method")]
        public static extern int wifi_direct_get_wps_config_method(out int type);

        /// <summary>
        /// As with the snap neighbor call, ad_length is passed apart from additional_data and must
        /// match it.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_set_ocf_status_info")]
        public static extern int wifi_direct_set_ocf_status_info(byte ocf_status, int ad_length,byte[] additional_data);

        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_remove_persistent_device")]
        public static extern int wifi_direct_remove_persistent_device(string mac_address);


        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_remove_all_persistent_device")]
        public static extern int wifi_direct_remove_all_persistent_device();


        /// <summary>
        /// Handled like the connecting peer info: the result is marshalled into DeviceInfoStruct,
        /// converted, then freed.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_get_device_info")]
        public static extern int wifi_direct_get_device_info(string mac_address, out IntPtr peerInfo);

        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_reject_connection")]
        public static extern int wifi_direct_reject_connection(string address);

        /// <summary>
        /// address identifies the peer whose pending request is accepted; RejectConnection passes
        /// it the same way.
        /// </summary>
        [DllImport(Interop.Libraries.wfdFilePath, EntryPoint = "wifi_direct_accept_connection")]
        public static extern int wifi_direct_accept_connection(string address);

    }

}
