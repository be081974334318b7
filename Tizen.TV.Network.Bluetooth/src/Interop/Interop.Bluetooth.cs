using System;
using System.Runtime.InteropServices;
using Tizen.Network.Bluetooth;
using Tizen.TV.Network.Bluetooth;

internal static partial class Interop
{
    /// <summary>
    /// The native Bluetooth calls of the TV wrappers. Every function returns the native error code
    /// (0 on success), which the callers compare with BluetoothError.None.
    /// </summary>
    internal static partial class Bluetooth
    {
        #region Adapter
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void HeadlessDeviceInfoCallback(IntPtr headlessDeviceInfo, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtExtendedDeviceDiscoveryStateChangedCb(int result, int discoveryState, IntPtr discoveryInfo, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtSSPConsentReqCb(int result, byte progress, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtNotifyBtChipFWUpdateStatusCb(int result, byte progress, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtMaxConectionReachedCb(int result, IntPtr remoteAddress, IntPtr userData);

        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_enable")]
        internal static extern int SetAdapterEnable();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_foreach_headless_device_info")]
        internal static extern int SetAdapterForeachHeadlessDeviceInfo(HeadlessDeviceInfoCallback callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_set_extended_discovery_state_changed_cb")]
        internal static extern int BtSetExtendedDiscoveryStateChangedCb(BtExtendedDeviceDiscoveryStateChangedCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_unset_extended_discovery_state_changed_cb")]
        internal static extern int BtUnsetExtendedDiscoveryStateChangedCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_set_ssp_consent_request_cb")]
        internal static extern int BtSetSSPConsentRequestCb(BtSSPConsentReqCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_unset_ssp_consent_request_cb")]
        internal static extern int BtUnsetSSPConsentRequestCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_set_bt_chip_fw_update_status_cb")]
        internal static extern int BtSetBtChipFWUpdateStatusCb(BtNotifyBtChipFWUpdateStatusCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_unset_bt_chip_fw_update_status_cb")]
        internal static extern int BtUnsetBtChipFWUpdateStatusCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_set_max_device_connected_cb")]
        internal static extern int BtSetMaxDeviceConnectedCb(BtMaxConectionReachedCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_unset_max_device_connected_cb")]
        internal static extern int BtUnsetMaxDeviceConnectedCb();

        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_power_off")]
        internal static extern int BTAdapterPowerOff();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_start_discovery_with_device_class")]
        internal static extern int BtAdapterStartDiscoveryWithDeviceClass(BluetoothMajorDeviceClassType major, BluetoothMinorDeviceClassType minor);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_start_discovery_with_duration")]
        internal static extern int BtAdapterStartDiscoveryWithDuration(int duration);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_start_device_discovery_for_3dtv")]
        internal static extern int BtAdapterStartDeviceDiscoveryFor3dtv();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_set_headless_mode")]
        internal static extern int AdapterSetHeadlessMode(bool enable);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_sleep_bluetooth")]
        internal static extern int BTAdapterSleepBluetooth(bool standby);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_set_device_id")]
        internal static extern int AdapterSetDeviceId(ushort vid, ushort pid);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_start_device_discovery_with_address")]
        internal static extern int BtAdapterStartDeviceDiscoveryWithAddress(string remoteAddress);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_register_headless_device")]
        internal static extern int AdapterRegisterHeadlessDevice(string remoteAddress);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_unregister_headless_device")]
        internal static extern int AdapterUnRegisterHeadlessDevice(string remoteAddress);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_set_headless_advertising_data")]
        internal static extern int AdapterSetHeadlessAdvertiseingData(byte[] data, int len);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_set_local_io_capability")]
        internal static extern int BtAdapterSetSocalIOCapability(BTAdapterIOCapability value);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_le_set_background_connection")]
        internal static extern int BtAdapterBLESetBackgroundConn(bool enable);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_is_required_update_firmware")]
        internal static extern int BtAdapterIsRequiredUpdateFirmware(out bool isRequired);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_update_firmware")]
        internal static extern int BtAdapterUpdateFirmware(int chipType);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_get_chip_version")]
        internal static extern int BtAdapterGetChipVersion(ref int version);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_set_app_ready")]
        internal static extern int BtAdapterSetAPPReady(bool ready);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_block_bt_channels_for_using_wifi")]
        internal static extern int BtBlockBtChannelsForUsingWifi(byte firstDisabledChannel, byte lastDisabledChannel);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_start_smartrc_tput_mode")]
        internal static extern int BtAdapterStartSmartrcTputMode();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_get_lpm_mbr_mode")]
        internal static extern int BtAdapterGetLpmMbrMode(out bool enabled);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_set_lpm_mbr_mode")]
        internal static extern int BtAdapterSetLpmMbrMode(bool enable);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_cancel_firmware_update")]
        internal static extern int BtAdapterCancelFirmwareUpdate();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_is_connection_constraints")]
        internal static extern int BtIsConnectionConstraints(out bool isConstraints);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_is_support_hid_power_on")]
        internal static extern int BtIsSupportHidPowerOn(out bool isSupport);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_set_tx_power")]
        internal static extern int BtSetTXPower(bt_adapter_tx_pwr_class txPowerClass);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_ssp_consent_reply")]
        internal static extern int BtAdaptorSSPConsentReply(bool reply);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_set_discovery_duration")]
        internal static extern int BtAdapterSetDuration(int duration);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_is_quavilor_audio_dock_connected")]
        internal static extern int BtAdapterIsQuavilorAudioDockConnected(out bool connected);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_adapter_get_specific_bonded_device_info")]
        internal static extern int BtGetSpecificBondedDeviceInfo(string remoteAddress, ref IntPtr deviceInfo);
        #endregion Adapter

        #region Audio
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void AudioDataReceiveCallback(IntPtr audioData, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void A2DPSinkAudioStateChangedCallback(int audioState, string remoteAddress, IntPtr audioInfo, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void A2DPSinkConnectionStateChangedCallback(int result, bool connected, string remoteAddress, IntPtr userData);

        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_audio_set_audio_data_receive_cb")]
        internal static extern int SetAudioDataReceiveCallback(AudioDataReceiveCallback callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_audio_unset_audio_data_receive_cb")]
        internal static extern int UnsetAudioDataReceiveCallback();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_a2dp_sink_set_audio_state_changed_cb")]
        internal static extern int SetA2DPSinkAudioStateChangedCallback(A2DPSinkAudioStateChangedCallback callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_a2dp_sink_unset_audio_state_changed_cb")]
        internal static extern int UnsetA2DPSinkAudioStateChangedCallback();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_a2dp_sink_set_connection_state_changed_cb")]
        internal static extern int SetA2DPSinkConnectionStateChangedCallback(A2DPSinkConnectionStateChangedCallback callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_a2dp_sink_unset_connection_state_changed_cb")]
        internal static extern int UnsetA2DPSinkConnectionStateChangedCallback();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_audio_select_role")]
        internal static extern int BtAudioSelectRole(BTAudioRoleType role);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_audio_select_stream")]
        internal static extern int BtAudioSelectStream(BTAudioStreamType stream);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_audio_src_profile_init")]
        internal static extern int BtAudioSrcProfileInit(string serviceName, string providerName);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_audio_start_streaming")]
        internal static extern int BtAudioStartStreaming();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_audio_stop_streaming")]
        internal static extern int BtAudioStopStreaming();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_audio_read_audio_drop_count")]
        internal static extern int BtAudioReadAudioDropCount(ref uint hrtimer, ref uint quota);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_a2dp_sink_get_audio_info")]
        internal static extern int BtA2DPSinkGetAudioInfo(string remoteAddress, ref IntPtr audioInfo);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_a2dp_sink_free_audio_info")]
        internal static extern int BtA2DPSinkFreeAudioInfo(IntPtr audioInfo);
        #endregion Audio

        #region Avrcp
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtAvrcpVolumeChangedCallback(ushort volume, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtAvrcpCtTrackChangedCb(BtAvrcpCtTrackInfo trackState, int trackId, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtAvrcpCtPlayPosChangedCb(uint playerPos, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtAvrcpCtPlayStatusChangedCb(bt_avrcp_player_state_e playerStatus, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtAvrcpKeyEventReceivedCallback(ref BtAvrcpKeyEvent keyEvent, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtAvrcpMuteStatusChangedCallback(bool muteStatus, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtAvrcpRemoteFeaturesCallback(BtAvrcpRemoteFeatures remoteFeatures, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtAvrcpCtGetMediaInfoCallback(BtAvrcpCtMediaInfo mediaInfo, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtAvrcpCtVolumeChangedCallback(ushort volume, IntPtr userData);

        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_target_send_cmd")]
        internal static extern int BtAvrcpTargetSendCmd(DeviceSendAvrcpCmd cmd);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_set_name")]
        internal static extern int BtAvrcpSetName(string providerName, string serviceName);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_control_set_absolute_volume")]
        internal static extern int BtAvrcpCtSetAbsVolume(int volume);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_control_set_volume_mute")]
        internal static extern int BtAvrcpCtSetVolumeMute(ushort volume, AvrcpMuteStatus mute);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_control_set_absolute_volume_for_ss")]
        internal static extern int BtAvrcpCtSetAbsVolumeForSS(ushort volume);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_control_set_mute_for_ss")]
        internal static extern int BtAvrcpCtSetMuteForSS(AvrcpMuteStatus mute, ushort volume);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_get_remote_features")]
        internal static extern int BtAvrcpGetRemoteFeatures(string remoteAddress, ref IntPtr remoteFeature);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_free_audio_remote_features")]
        internal static extern int BtAvrcpFreeAudioRemoteFeatures(IntPtr remoteFeature);

        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_control_set_get_media_info_cb")]
        internal static extern int BtAvrcpCtSetGetMediaInfoCallback(BtAvrcpCtGetMediaInfoCallback callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_control_unset_get_media_info_cb")]
        internal static extern int BtAvrcpCtUnsetGetMediaInfoCallback();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_set_remote_features_cb")]
        internal static extern int BtAvrcpSetRemoteFeaturesCallback(BtAvrcpRemoteFeaturesCallback callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_unset_remote_features_cb")]
        internal static extern int BtAvrcpUnsetRemoteFeaturesCallback();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_set_mute_state_changed_cb")]
        internal static extern int BtAvrcpSetMuteStateChangedCallback(BtAvrcpMuteStatusChangedCallback callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_unset_mute_state_changed_cb")]
        internal static extern int BtAvrcpUnsetMuteStateChangedCallback();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_set_key_event_received_cb")]
        internal static extern int BtAvrcpSetKeyEventReceivedCallback(BtAvrcpKeyEventReceivedCallback callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_unset_key_event_received_cb")]
        internal static extern int BtAvrcpUnsetKeyEventReceivedCallback();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_control_set_track_changed_cb")]
        internal static extern int BtAvrcpCtSetTrackChangedCb(BtAvrcpCtTrackChangedCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_control_unset_track_changed_cb")]
        internal static extern int BtAvrcpCtUnsetTrackChangedCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_control_set_position_changed_cb")]
        internal static extern int BtAvrcpCtSetPlayPosChangedCb(BtAvrcpCtPlayPosChangedCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_control_unset_position_changed_cb")]
        internal static extern int BtAvrcpCtUnsetPlayPosChangedCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_control_set_play_status_changed_cb")]
        internal static extern int BtAvrcpCtSetPlayStatusChangedCb(BtAvrcpCtPlayStatusChangedCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_control_unset_play_status_changed_cb")]
        internal static extern int BtAvrcpCtUnsetPlayStatusChangedCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_set_volume_changed_cb")]
        internal static extern int BtAvrcpSetVolumeChangedCb(BtAvrcpVolumeChangedCallback callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_unset_volume_changed_cb")]
        internal static extern int BtAvrcpUnsetVolumeChangedCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_control_set_volume_changed_cb")]
        internal static extern int BtAvrcpCtSetVolumeChangedCb(BtAvrcpCtVolumeChangedCallback callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_avrcp_control_unset_volume_changed_cb")]
        internal static extern int BtAvrcpCtUnsetVolumeChangedCb();
        #endregion Avrcp

        #region Headless
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_headless_open_db")]
        internal static extern int BtHeadlessOpenDB(ref IntPtr db);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_headless_close_db")]
        internal static extern int BtHeadlessCloseDB(ref IntPtr db);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_add_headless_mobile_in_db")]
        internal static extern int BtAddHeadlessMobileInDB(IntPtr db, string remoteAddress);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_add_headless_device_in_db")]
        internal static extern int BtAddHeadlessDeviceInDB(IntPtr db, string remoteAddress, string devType);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_add_headless_device_with_permission_in_db")]
        internal static extern int BtAddHeadlessDeviceWithPermissionInDB(IntPtr db, string remoteAddress, string devType, bool permission);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_update_headless_device_permission_in_db")]
        internal static extern int BtUpdateHeadlessDevicePermissionInDB(IntPtr db, string remoteAddress, string devType, bool permission);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_delete_headless_mobile_in_db")]
        internal static extern int BtDeleteHeadlessMobileInDB(IntPtr db, string remoteAddress);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_get_all_headless_device_in_db_by_address")]
        internal static extern int BtGetAllHeadlessDeviceInDBByAddress(IntPtr db, ref IntPtr addressList);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_get_all_headless_mobile_in_db")]
        internal static extern int BtGetAllHeadlessMobileInDB(IntPtr db, ref IntPtr devList);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_get_all_headless_device_in_db")]
        internal static extern int BtGetAllHeadlessDeviceInDB(IntPtr db, ref IntPtr devList);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_delete_all_headless_mobile_in_db")]
        internal static extern int BtDeleteAllHeadlessMobileInDB(IntPtr db);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_free_headless_device_info")]
        internal static extern int BtFreeHeadlessDeviceInfo(ref bt_adapter_headless_dev_info_s deviceInfo);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_set_headless_scan_control")]
        internal static extern int BtSetHeadlessScanControl(bool llrScan);
        #endregion Headless

        #region Hid
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtHidAudioDataReceiveCb(ref BtHidVoiceDataStruct voiceData, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtHidSmartRcConnectionCb(bool isSmartRcConnected, ref BtDeviceInfo deviceInfo, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtHidSpecificBondedDevInfoCb(IntPtr remoteAddress, ref HidDeviceInfoStruct hidInfo, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtHidMobileRcDataReceiveCb(ref BtHidMobileRcDataStruct mobileRcData, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtHidNotifyBatteryStatusReceivedCb(ref BtHidBatteryStatusInfoStruct batteryStatus, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtHidSmartRcFwUpdateStatusCb(int result, byte progress, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtHidMbrReturnReceiveCb(ref BtHidMbrReturnStruct mbrReturn, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtHidSensorDataReceiveCb(ref SmartRcSensorDataStruct sensorData, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtHidNotifySmartRcSendCmdStatusCb(int result, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtHidSmartRcTputModeCb(ref SmartRcThroughputDataStruct tputData, IntPtr userData);

        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_send_rc_command")]
        internal static extern int BtHidSendRcCommand(string remoteAddress, string data, short length);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_send_device_command")]
        internal static extern int BtHidSendDeviceCommand(string remoteAddress, char deviceType, char deviceCmd);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_get_smart_remote_conn_status")]
        internal static extern int BtHidGetSmartRemoteConnStatus(ref bool isConnected);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_get_smartrc_battery_status")]
        internal static extern int BtHidGetSmartRcBatteryStatus(ref int status);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_set_conn_no_latency")]
        internal static extern int BtHidSetConnNoLatency(string remoteAddress, bool noLatency);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_update_smartrc_fw")]
        internal static extern int BtHidUpdateSmartRcFw(string remoteAddress, string path);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_get_smartrc_fw_version")]
        internal static extern int BtHidGetSmartRcFwVersion(string remoteAddress, ref int version);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_get_smartrc_device_type")]
        internal static extern int BtHidGetSmartRcDeviceType(out HidDeviceTypeEnum deviceType);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_rc_stop_sending_voice")]
        internal static extern int BtHidRcStopSendingVoice(string remoteAddress);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_send_haptic_command")]
        internal static extern int BtHidSendHapticCommand(byte data, bool force, int voltages);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_send_haptic_data")]
        internal static extern int BtHidSendHapticData(string remoteAddress, string data, ushort length);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_send_mbr_command")]
        internal static extern int BtHidSendMbrCommand(string remoteAddress, string data, ushort len);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_send_mbr_data")]
        internal static extern int BtHidSendMbrData(string remoteAddress, string data, ushort len);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_set_calibration_mode")]
        internal static extern int BtHidSetCalibrationMode(bool enable, int mode);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_send_mobile_rc_string_data")]
        internal static extern int BtHidSendMobileRcStringData(string remoteAddress, string data, ushort length);

        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_set_audio_data_receive_cb")]
        internal static extern int BtHidSetAudioDataReceiveCb(BtHidAudioDataReceiveCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_unset_audio_data_receive_cb")]
        internal static extern int BtHidUnsetAudioDataReceiveCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_set_smartrc_connection_cb")]
        internal static extern int BtHidSetSmartRcConnectionCb(BtHidSmartRcConnectionCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_unset_smartrc_connection_cb")]
        internal static extern int BtHidUnsetSmartRcConnectionCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_set_hid_specific_bonded_dev_info_cb")]
        internal static extern int BtHidSetHidSpecificBondedDevInfoCb(BtHidSpecificBondedDevInfoCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_unset_hid_specific_bonded_dev_info_cb")]
        internal static extern int BtHidUnsetHidSepcificBondedDevInfoCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_set_mobile_rc_data_receive_cb")]
        internal static extern int BtHidSetMobileRcDataReceiveCb(BtHidMobileRcDataReceiveCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_unset_mobile_rc_data_receive_cb")]
        internal static extern int BtHidUnsetMobileRcDataReceiveCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_set_battery_status_receive_cb")]
        internal static extern int BtHidSetBatteryStatusReceiveCb(BtHidNotifyBatteryStatusReceivedCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_unset_battery_status_receive_cb")]
        internal static extern int BtHidUnsetBatteryStatusReceiveCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_set_smartrc_fw_update_status_cb")]
        internal static extern int BtHidSetSmartRcFwUpdateStatusCb(BtHidSmartRcFwUpdateStatusCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_unset_smartrc_fw_update_status_cb")]
        internal static extern int BtHidUnsetSmartRcFwUpdateStatusCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_set_mbr_return_receive_cb")]
        internal static extern int BtHidSetMbrReturnReceiveCb(BtHidMbrReturnReceiveCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_unset_mbr_return_receive_cb")]
        internal static extern int BtHidUnsetMbrReturnReceiveCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_set_sensor_data_receive_cb")]
        internal static extern int BtHidSetSensorDataReceiveCb(BtHidSensorDataReceiveCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_unset_sensor_data_receive_cb")]
        internal static extern int BtHidUnsetSensorDataReceiveCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_set_smartrc_send_cmd_status_cb")]
        internal static extern int BtHidSetSmartRcSendCmdStatusCb(BtHidNotifySmartRcSendCmdStatusCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_unset_smartrc_send_cmd_status_cb")]
        internal static extern int BtHidUnsetSmartRcSendCmdStatusCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_set_smartrc_tput_mode_cb")]
        internal static extern int BtHidSetSmartRcTputModeCb(BtHidSmartRcTputModeCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_hid_unset_smartrc_tput_mode_cb")]
        internal static extern int BtHidUnsetSmartRcTputModeCb();
        #endregion Hid

        #region Socket
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_socket_create_secure_rfcomm")]
        internal static extern int BtSocketCreateSecureRfcomm(string serviceUuid, out int socketFd);
        #endregion Socket

        #region Sync3d
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtSync3dAssociationNotifiedCb(IntPtr associatedNotifiedInfo, IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BtSync3dEventCb(IntPtr framePeriodInfo, Sync3dEventType eventType, IntPtr userData);

        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_sync3d_init")]
        internal static extern int BtSync3dInit();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_sync3d_deinit")]
        internal static extern int BtSync3dDeinit();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_sync3d_broadcast_on_off")]
        internal static extern int BtSync3dBroadcastOnOff(bool onOff);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_sync3d_set_duty_for_broadcast")]
        internal static extern int BtSync3dSetDutyForBroadcast(short duty);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_sync3d_set_delay_for_broadcast")]
        internal static extern int BtSync3dSetDelayForBroadcast(short delay);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_sync3d_set_dtv_mode")]
        internal static extern int BtSync3dSetDtvMode(Sync3dDtvMode mode, string masterBdAddress);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_sync3d_set_pairing_mode")]
        internal static extern int BtSync3dSetPairingMode(bool onOff);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_sync3d_set_view_type")]
        internal static extern int BtSync3dSetViewType(Sync3dViewType viewType);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_sync3d_set_dual_audio_mode")]
        internal static extern int BtSync3dSetDualAudioMode(bool onOff);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_sync3d_get_sync_period")]
        internal static extern int BtSync3dGetSyncPeriod(ref IntPtr syncPeriod);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_sync3d_set_rssi_for_proximity_pairing")]
        internal static extern int BtSync3dSetRssiForProximityPairing(short rssi);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_sync3d_set_vsync_detect")]
        internal static extern int BtSync3dSetVsyncDetect(bool onOff);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_sync3d_set_association_notified_cb")]
        internal static extern int BtSync3dSetAssociationNotifiedCb(BtSync3dAssociationNotifiedCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_sync3d_unset_association_notified_cb")]
        internal static extern int BtSync3dUnsetAssociationNotifiedCb();
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_sync3d_set_event_received_cb")]
        internal static extern int BtSync3dSetEventReceivedCb(BtSync3dEventCb callback, IntPtr userData);
        [DllImport(Libraries.Bluetooth, EntryPoint = "bt_sync3d_unset_event_received_cb")]
        internal static extern int BtSync3dUnsetEventReceivedCb();
        #endregion Sync3d
    }
}
