using System;

namespace Tizen.TV.Network.Bluetooth
{
    /// <summary>
    /// Product Hid APIs of BT
    /// </summary>
    public class BluetoothProductHid
    {

        /// <summary>
        /// This API registers getting an audio data stream callback from the Smart Remote
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
        /// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception>  
        /// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
        /// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
        public static event EventHandler<BtHidAudioDataReceiveCbEventArgs> _BtHidAudioDataReceiveCbRequest
        {
            // Subscribing forwards to the shared implementation instance. Handlers live there, not
            // on this static class.
            add
            {
                // Every subscriber across the process is added to the same instance event, so all
                // of them receive each audio callback.
                BluetoothProductHidImpl.Instance.BtHidAudioDataReceiveCbEvent += value;
            }
            remove
            {
                // Removal needs the same delegate instance that was added. Removing a handler that
                // was never added has no effect.
                BluetoothProductHidImpl.Instance.BtHidAudioDataReceiveCbEvent -= value;
            }
        }

        /// <summary>
        /// This API registers notifying the allover Smart Remote connection status callback to Mobile
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
        /// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception>  
        /// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
        /// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
        public static event EventHandler<BtHidSmartRcConnectionCbEventArgs> _BtHidSmartRcConnectionCbRequest
        {
            // This forwards to the shared instance in the same way as the other events. The
            // connection status arrives through BtHidSmartRcConnectionCbEventArgs.
            add
            {
                BluetoothProductHidImpl.Instance.BtHidSmartRcConnectionCbEvent += value;
            }
            remove
            {
                BluetoothProductHidImpl.Instance.BtHidSmartRcConnectionCbEvent -= value;
            }
        }

        /// <summary>
        /// This API registers to get the device specific information of all bonded devices.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
        /// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception>  
        /// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
        /// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
        public static event EventHandler<BtHidDeviceSpecificBondedDevInfoEventArgs> _BtHidDeviceSpecificBondedDevInfoCbRequest
        {
            // Bonded-device info is delivered through the shared instance's event. Subscribing
            // here does not check the radio state.
            add
            {
                BluetoothProductHidImpl.Instance.BtHidDeviceSpecificBondedDevInfoCbEvent += value;
            }
            remove
            {
                BluetoothProductHidImpl.Instance.BtHidDeviceSpecificBondedDevInfoCbEvent -= value;
            }
        }

        /// <summary>
        /// This API registers to get the Mobile AppName &amp; status request from SamtRC.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
        /// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception>  
        /// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
        /// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
        public static event EventHandler<BtHidSetMobileRcDataReceiveEventArgs> _BtHidSetMobileRcDataReceiveRequest
        {
            // The MobileRC data event forwards to the shared instance. Its arguments carry a
            // BtHidMobileRcDataStruct.
            add
            {
                BluetoothProductHidImpl.Instance.BtHidSetMobileRcDataReceiveEvent += value;
            }
            remove
            {
                BluetoothProductHidImpl.Instance.BtHidSetMobileRcDataReceiveEvent -= value;
            }
        }

        /// <summary>
        /// This API registers to get Battery Status to mobile from producttv
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
        /// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception>  
        /// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
        /// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
        public static event EventHandler<BtHidNotifyBatteryStatusReceivedEventArgs> _BtHidNotifyBatteryStatusReceivedRequest
        {
            // Battery status events come from the shared instance. Their arguments carry a
            // BtHidBatteryStatusInfoStruct.
            add
            {
                BluetoothProductHidImpl.Instance.BtHidNotifyBatteryStatusReceivedEvent += value;
            }
            remove
            {
                BluetoothProductHidImpl.Instance.BtHidNotifyBatteryStatusReceivedEvent -= value;
            }
        }

        /// <summary>
        /// This API registers to get status Info about Smart Remote Fw update to Mobile through Product TV
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
        /// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception>  
        /// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
        /// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
        public static event EventHandler<BtHidSmartRcFwUpdateStatusEventArgs> _BtHidSmartRcFwUpdateStatusRequest
        {
            // Firmware update progress is reported through this event. Each report carries a
            // result code and a progress byte.
            add
            {
                BluetoothProductHidImpl.Instance.BtHidSmartRcFwUpdateStatusEvent += value;
            }
            remove
            {
                BluetoothProductHidImpl.Instance.BtHidSmartRcFwUpdateStatusEvent -= value;
            }
        }

        /// <summary>
        /// This API registers to get SmartRC mbr response to Media over products through TV
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
        /// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception>  
        /// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
        /// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
        public static event EventHandler<BtHidMbrReturnReceiveEventArgs> _BtHidMbrReturnReceiveRequest
        {
            // MBR responses from the remote arrive through the shared instance's event.
            add
            {
                BluetoothProductHidImpl.Instance.BtHidMbrReturnReceiveEvent += value;
            }
            remove
            {
                BluetoothProductHidImpl.Instance.BtHidMbrReturnReceiveEvent -= value;
            }
        }

        /// <summary>
        /// This API registers to get SmartRC sensor data info to Mobile
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
        /// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception>  
        /// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
        /// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
        public static event EventHandler<BtHidSensorDataReceiveEventArgs> _BtHidSensorDataReceiveRequest
        {
            // Sensor data from the remote arrives through the shared instance's event.
            add
            {
                BluetoothProductHidImpl.Instance.BtHidSensorDataReceiveEvent += value;
            }
            remove
            {
                BluetoothProductHidImpl.Instance.BtHidSensorDataReceiveEvent -= value;
            }
        }

        /// <summary>
        /// This API registers to get SmartRC command sending status to the Mobile
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
        /// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception>  
        /// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
        /// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
        public static event EventHandler<BtHidNotifySmartRcSendCmdStatusEventArgs> _BtHidNotifySmartRcSendCmdStatusRequest
        {
            // The result of a command send is reported through this event, separately from the
            // synchronous result of the send call.
            add
            {
                BluetoothProductHidImpl.Instance.BtHidNotifySmartRcSendCmdStatusEvent += value;
            }
            remove
            {
                BluetoothProductHidImpl.Instance.BtHidNotifySmartRcSendCmdStatusEvent -= value;
            }
        }

        /// <summary>
        /// This API registers to get throuhput data type command
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
        /// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception>  
        /// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
        /// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
        public static event EventHandler<BtHidSmartRcTputModeEventArgs> _BtHidSmartRcTputModeRequest
        {
            // Throughput-mode data is forwarded through the shared instance's event.
            add
            {
                BluetoothProductHidImpl.Instance.BtHidSmartRcTputModeEvent += value;
            }
            remove
            {
                BluetoothProductHidImpl.Instance.BtHidSmartRcTputModeEvent -= value;
            }
        }

		/// <summary>
		/// This API sends RC Command data to a remote device which is been connected.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature> 
		public static  void BtHidSendRcCommand(string remote_address,string data,short length)
        {
            // Commands are sent only while the radio is on. Otherwise NotEnabled is thrown and
            // nothing is sent.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // length is passed alongside data and is not compared with it here. The caller has
                // to keep the two consistent, and a short limits the value to 32767.
                int ret = Interop.Bluetooth.BtHidSendRcCommand(remote_address, data,length);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtHidSendRcCommand, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// Send Device connection/disconnection command to a remote device which is already connected.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtHidSendDeviceCommand(string remote_address,char device_type,char device_cmd)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // Both chars are passed through unchanged. The native code interprets the device
                // type and command.
                int ret = Interop.Bluetooth.BtHidSendDeviceCommand(remote_address, device_type, device_cmd);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtHidSendDeviceCommand, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This API gets HID remote control HFP connection status information.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtHidGetSmartRemoteConnStatus(ref bool is_connected)
        {
            // A successful return means is_connected was written by the native code. After an
            // exception its value should not be trusted.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // is_connected goes by ref and is overwritten by the native side only. Its
                // starting value is ignored.
                int ret = Interop.Bluetooth.BtHidGetSmartRemoteConnStatus(ref is_connected);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtHidGetSmartRemoteConnStatus, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This API gets HID remote control battery status information.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtHidGetSmartRcBatteryStatus(ref int status)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // The battery status comes back as a raw int. Its scale is defined by the native
                // layer.
                int ret = Interop.Bluetooth.BtHidGetSmartRcBatteryStatus(ref status);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtHidGetSmartRcBatteryStatus, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This API sets connection events no latency.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtHidSetConnNoLatency(string remote_address, bool no_latency)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // This switches no-latency mode for one connection, identified by its remote
                // address.
                int ret = Interop.Bluetooth.BtHidSetConnNoLatency(remote_address, no_latency);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtHidSetConnNoLatency, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This API updates the Smart Remote firmware from the given path.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtHidUpdateSmartRcFw(string remote_address,string path)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // The firmware path is passed as given, without any file check here. A successful
                // return only means the native call accepted the request. Progress is reported
                // through the firmware update status event.
                int ret = Interop.Bluetooth.BtHidUpdateSmartRcFw(remote_address, path);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtHidUpdateSmartRcFw, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This API gets Smart rc fw firmware and hardware versions.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtHidGetSmartRcFwVersion(string remote_address, ref int version)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // The version comes back as one int written by the native code.
                int ret = Interop.Bluetooth.BtHidGetSmartRcFwVersion(remote_address, ref version);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtHidGetSmartRcFwVersion, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This API gets Smart Remote device type.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtHidGetSmartRcDeviceType(out HidDeviceTypeEnum device_type)
        {
            // The device type is an out parameter, so it must be assigned on every path, including
            // the branch where the radio is off.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // On the enabled path the native call always assigns device_type, even when it
                // then reports an error.
                int ret = Interop.Bluetooth.BtHidGetSmartRcDeviceType(out device_type);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtHidGetSmartRcDeviceType, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                // The factory is handed NotEnabled here, as in every other method.
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
                // C# requires the out parameter to be assigned on this path too. The invalid
                // device type is what a caller would see if the call above returned.
                device_type = HidDeviceTypeEnum.BT_HID_INVALID_DEVICE_TYPE;
            }
        }

		/// <summary>
		/// This API stops sending Remote(INTERNET FEATURE / ASR Feature).
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtHidRcStopSendingVoice(string remote_address)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // This stops voice sending for the given remote only.
                int ret = Interop.Bluetooth.BtHidRcStopSendingVoice(remote_address);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtHidRcStopSendingVoice, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This API sends Haptic command byte to smart TV.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtHidSendHapticCommand(byte data, bool force, int voltages)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // The haptic command byte, the force flag and the voltage value are passed through
                // without range checks.
                int ret = Interop.Bluetooth.BtHidSendHapticCommand(data, force, voltages);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtHidSendHapticCommand, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This API sends Haptic data to a connected remote device.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtHidSendHapticData(string remote_address, string data, ushort length)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // The ushort length is passed beside data, so the largest value it can carry is
                // 65535. Nothing here checks that it matches the string.
                int ret = Interop.Bluetooth.BtHidSendHapticData(remote_address, data, length);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtHidSendHapticData, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This API sends MBR data to a remote device which is connected.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtHidSendMbrCommand(string remote_address, string data, ushort len)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // This has the same shape as BtHidSendMbrData but calls a separate native
                // function, so the two are not interchangeable.
                int ret = Interop.Bluetooth.BtHidSendMbrCommand(remote_address, data, len);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtHidSendMbrCommand, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// This API sends MBR data to a remote device which is connected.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
        /// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
        /// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
        /// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
        public static  void BtHidSendMbrData(string remote_address, string data, ushort len)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // This sends MBR data rather than an MBR command. The length follows the same
                // ushort rule as the other send calls.
                int ret = Interop.Bluetooth.BtHidSendMbrData(remote_address, data, len);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtHidSendMbrData, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

		/// <summary>
		/// This API Sets the voltage calibration mode.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		/// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
		/// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
		/// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
		/// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
		public static  void BtHidSetCalibrationMode(bool enable, int mode)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // mode is only meaningful with enable. Both are passed through, so any check on
                // the pair happens in the native code.
                int ret = Interop.Bluetooth.BtHidSetCalibrationMode(enable, mode);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtHidSetCalibrationMode, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// This API sends MobileRC data to connected Smart TV
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown when one or more of the arguments is invalid.</exception> 
        /// <exception cref="InvalidOperationException">Thrown when one or more of the required arguments are Invalid.</exception> 
        /// <exception cref="PlatformException"> An exception caused by operating system errors.</exception>
        /// <feature>http://tizen.org/feature/network.bluetooth.headless</feature>
        public static  void BtHidSendMobileRcStringData(string remote_address, string data, ushort length)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // This is a string payload with a separate ushort length, like the other send
                // calls. It is not checked here.
                int ret = Interop.Bluetooth.BtHidSendMobileRcStringData(remote_address, data, length);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtHidSendMobileRcStringData, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

    }

    /// <summary>
    /// Event arguments for HidSetMobileRcDataReceiveCb event.
    /// </summary>
    public class BtHidSetMobileRcDataReceiveEventArgs : EventArgs
    {
		/// <summary>
		/// The struct is stored as given, so the handler sees the value copied at the time the
		/// event was raised.
		/// </summary>
		internal BtHidSetMobileRcDataReceiveEventArgs(BtHidMobileRcDataStruct mobile_rc_data)
        {
            _mobile_rc_data = mobile_rc_data;
        }

        private BtHidMobileRcDataStruct _mobile_rc_data;
		/// <summary>
		/// Gets the mobile_rc_data.
		/// </summary>
		public BtHidMobileRcDataStruct mobile_rc_data
        {
            get { return _mobile_rc_data; }
        }
    }
    /// <summary>
    /// Event arguments for HidNotifyBatteryStatusReceived event.
    /// </summary>
    public class BtHidNotifyBatteryStatusReceivedEventArgs : EventArgs
    {
		/// <summary>
		/// The battery struct is held as received from the implementation. It is exposed through a
		/// getter only.
		/// </summary>
		internal BtHidNotifyBatteryStatusReceivedEventArgs(BtHidBatteryStatusInfoStruct battery_status)
        {
            _battery_status = battery_status;
        }

        private BtHidBatteryStatusInfoStruct _battery_status;
		/// <summary>
		/// Gets the battery_status.
		/// </summary>
		public BtHidBatteryStatusInfoStruct battery_status
        {
            get { return _battery_status; }
        }
    }
    /// <summary>
    /// Event arguments for HidSmartRcFwUpdateStatus event.
    /// </summary>
    public class BtHidSmartRcFwUpdateStatusEventArgs : EventArgs
    {
		/// <summary>
		/// progress comes in as a byte, so it always lies between 0 and 255.
		/// </summary>
		internal BtHidSmartRcFwUpdateStatusEventArgs(int result,byte progress)
        {
            _result = result;
            _progress = progress;
        }

        private int _result;
		/// <summary>
		/// Gets the result.
		/// </summary>
		public int result
        {
            get { return _result; }
        }

        /// <summary>
        /// The progress is stored as a byte but exposed below as an int.
        /// </summary>
        private byte _progress;
		/// <summary>
		/// Gets the progress.
		/// </summary>
		public int progress
        {
            // The byte widens to int without loss. For example, a stored 200 reads back as 200,
            // and the value is never negative.
            get { return _progress; }
        }
    }
    /// <summary>
    /// Event arguments for HidMbrReturnReceive event.
    /// </summary>
    public class BtHidMbrReturnReceiveEventArgs : EventArgs
    {
		/// <summary>
		/// This holds the MBR response struct as delivered by the implementation.
		/// </summary>
		internal BtHidMbrReturnReceiveEventArgs(BtHidMbrReturnStruct mbr_return)
        {
            _mbr_return = mbr_return;
        }

        private BtHidMbrReturnStruct _mbr_return;
		/// <summary>
		/// Gets the mbr_return.
		/// </summary>
		public BtHidMbrReturnStruct mbr_return
        {
            get { return _mbr_return; }
        }
    }
    /// <summary>
    /// Event arguments for HidSensorDataReceive event.
    /// </summary>
    public class BtHidSensorDataReceiveEventArgs : EventArgs
    {
		/// <summary>
		/// This holds the sensor struct. The only access to it is the read-only property.
		/// </summary>
		internal BtHidSensorDataReceiveEventArgs(SmartRcSensorDataStruct sensor_data)
        {
            _sensor_data = sensor_data;
        }

        private SmartRcSensorDataStruct _sensor_data;
		/// <summary>
		/// Gets the sensor_data.
		/// </summary>
		public SmartRcSensorDataStruct sensor_data
        {
            get { return _sensor_data; }
        }
    }
    /// <summary>
    /// Event arguments for HidNotifySmartRcSendCmdStatus event.
    /// </summary>
    public class BtHidNotifySmartRcSendCmdStatusEventArgs : EventArgs
    {
		/// <summary>
		/// result here is the asynchronous outcome of a command send. It is separate from the
		/// exception a send call may throw.
		/// </summary>
		internal BtHidNotifySmartRcSendCmdStatusEventArgs(int result)
        {
            _result = result;
        }

        private int _result;
		/// <summary>
		/// Gets the result.
		/// </summary>
		public int result
        {
            get { return _result; }
        }
    }
    /// <summary>
    /// Event arguments for HidSmartRcTputMode event.
    /// </summary>
    public class BtHidSmartRcTputModeEventArgs : EventArgs
    {
		/// <summary>
		/// This holds the throughput data struct as delivered with the event.
		/// </summary>
		internal BtHidSmartRcTputModeEventArgs(SmartRcThroughputDataStruct tput_data)
        {
            _tput_data = tput_data;
        }

        private SmartRcThroughputDataStruct _tput_data;
		/// <summary>
		/// Gets the tput_data.
		/// </summary>
		public SmartRcThroughputDataStruct tput_data
        {
            get { return _tput_data; }
        }
    }
}
