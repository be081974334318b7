using System;
using Tizen.Network.Bluetooth;

namespace Tizen.TV.Network.Bluetooth
{
    /// <summary>
    /// To Bring BT Stack UP and Provide Basic BT Functionalities
    /// </summary>
    public static class BluetoothProductAdapter
    {
        /// <summary>
        /// Both privileges are checked once, when the type is first touched; a failure throws, and
        /// because it happens in the static constructor every later use of this class fails with a
        /// type initialization error.
        /// </summary>
        static BluetoothProductAdapter()
        {
            if (!BluetoothPrivilege.IsAllowed("http://tizen.org/privilege/internal/default/platform"))
            {
                throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
            }
            if (!BluetoothPrivilege.IsAllowed("http://tizen.org/privilege/bluetooth"))
            {
                throw new MethodAccessException("http://tizen.org/privilege/bluetooth");
            }
        }

        /// <summary>
        /// To get the status of the Bluetooth
        /// </summary>
        public static bool IsBluetoothEnabled
        {
            // Each read asks the implementation singleton afresh and logs the result, so every
            // guarded method below produces one info line before doing any work.
            get
            {
                bool adapterEnabled = BluetoothProductAdapterImpl.Instance.IsBluetoothEnabled;
                Log.Info(Globals.LogTag, "BT enabled : " + adapterEnabled.ToString());
                return adapterEnabled;
            }
        }

        /// <summary>
        /// Function To get the state of the Discovery or headless
        /// </summary>
        public static event EventHandler<AdapterHeadlessDeviceInfoEventArgs> HeadlessDeviceInfo
        {
            // Subscriptions are forwarded straight to the singleton, so adding the same handler
            // twice means it is invoked twice.
            add { BluetoothProductAdapterImpl.Instance.HeadlessDeviceInfo += value; }
            remove { BluetoothProductAdapterImpl.Instance.HeadlessDeviceInfo -= value; }
        }

        /// <summary>
        /// Function to get the state of the extended device discovery
        /// </summary>
        public static event EventHandler<AdaptorExtendedDiscoveryStateEventArgs> ExtendedDiscoveryState
        {
            add
            {
                Log.Info(Globals.LogTag, "START");

                // The value is read only for its logging side effect; registration goes ahead
                // whether or not the adapter is on.
                bool adapterEnabled = IsBluetoothEnabled;

                /* Even when Bluetooth is off, application must be able
                * to register for Bluetooth events */
                BluetoothProductAdapterImpl.Instance.ExtendedDiscoveryState += value;

                Log.Info(Globals.LogTag, "END");
            }
            remove
            {
                Log.Info(Globals.LogTag, "START REMOVE");
                BluetoothProductAdapterImpl.Instance.ExtendedDiscoveryState -= value;
                Log.Info(Globals.LogTag, "END REMOVE");
            }
        }

        /// <summary>
        /// Function to get the SSP consent
        /// </summary>
        public static event EventHandler<SSPConsentRequestArgs> SSPConsentRequest
        {
            add { BluetoothProductAdapterImpl.Instance.SSPConsentRequest += value; }
            remove { BluetoothProductAdapterImpl.Instance.SSPConsentRequest -= value; }
        }

        /// <summary>
        /// Function to get the BT Chip firmware update status
        /// </summary>
        public static event EventHandler<BtChipFWUpdateStatusArgs> BtChipFWUpdateStatus
        {
            add { BluetoothProductAdapterImpl.Instance.BtChipFWUpdateStatus += value; }
            remove { BluetoothProductAdapterImpl.Instance.BtChipFWUpdateStatus -= value; }
        }

        /// <summary>
        /// Function to get the BT device connection event
        /// </summary>
        public static event EventHandler<BtMaxDeviceConnectedArgs> BtMaxDeviceConnected
        {
            add { BluetoothProductAdapterImpl.Instance.BtMaxDeviceConnected += value; }
            remove { BluetoothProductAdapterImpl.Instance.BtMaxDeviceConnected -= value; }
        }

        /// <summary>
        /// Function To terminate BT Stack
        /// </summary>
        public static void BTAdapterPowerOff()
        {
            // Every operation below follows the same pattern: when the adapter is off, NotEnabled
            // is thrown without calling the implementation, and any nonzero native code is logged
            // and then rethrown as a mapped exception.
            if (IsBluetoothEnabled)
            {
                var errorCode = BluetoothProductAdapterImpl.Instance.BTAdapterPowerOff();

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to Power OFF adapter, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function To stat Device Discovery for remote DEVICE by Class filter
        /// </summary>
        public static void BtAdapterStartDiscoveryWithDeviceClass(BluetoothMajorDeviceClassType major, BluetoothMinorDeviceClassType minor)
        {
            if (IsBluetoothEnabled)
            {
                // The major and minor classes are passed through unchanged; checking that they go
                // together is left to the native layer.
                var errorCode = BluetoothProductAdapterImpl.Instance.BtAdapterStartDiscoveryWithDeviceClass(major, minor);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to start bt Adaptor Discovery for Device Class, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function To stat device discovery with duation for remote DEVICE
        /// </summary>
        public static void BtAdapterStartDiscoveryWithDuration(int duration)
        {
            if (IsBluetoothEnabled)
            {
                // The duration is passed without a range check, so zero or negative values are
                // accepted or rejected only by the native call.
                var errorCode = BluetoothProductAdapterImpl.Instance.BtAdapterStartDiscoveryWithDuration(duration);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to Start bt adaptor Discovery with given duration, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function To start Device Discovery for remote 3D TV
        /// </summary>
        public static void BtAdapterStartDeviceDiscoveryFor3dtv()
        {
            if (IsBluetoothEnabled)
            {
                var errorCode = BluetoothProductAdapterImpl.Instance.BtAdapterStartDeviceDiscoveryFor3dtv();

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to Start bt adaptor Discovery for 3d TV, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function To set the Headless Mode
        /// </summary>
        /// <param name="enable"> true for headless mode enable and false for headless mode disable</param>
        public static void AdapterSetHeadlessMode(bool enable)
        {
            if (IsBluetoothEnabled)
            {
                // The enable and disable requests share this single path and differ only in the
                // flag passed down.
                var errorCode = BluetoothProductAdapterImpl.Instance.AdapterSetHeadlessMode(enable);

                if ((int)BluetoothError.None != errorCode)
                {
                    Log.Error(Globals.LogTag, "Failed to Set bt adaptor Headless Mode, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// To set Standby for Bluetooth
        /// </summary>
        /// <param name="standby">standby mode</param>
        public static void BTAdapterSleepBluetooth(bool standby)
        {
            if (IsBluetoothEnabled)
            {
                var errorCode = BluetoothProductAdapterImpl.Instance.BTAdapterSleepBluetooth(standby);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to Set standby for bt adaptor, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function to Set Device Id to the Local Adapter
        /// </summary>
        /// <param name="vid">Vendor ID</param>
        /// <param name="pid">Product ID</param>
        public static void AdapterSetDeviceId(ushort vid, ushort pid)
        {
            if (IsBluetoothEnabled)
            {
                // The vendor and product IDs are unsigned 16-bit values, so out-of-range numbers
                // are rejected at compile time rather than here.
                var errorCode = BluetoothProductAdapterImpl.Instance.AdapterSetDeviceId(vid, pid);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to Set bt adaptor Device ID, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function to start device discovery with remote address
        /// </summary>
        /// <param name="remoteAddress">Remote Address of the Device</param>
        public static void BtAdapterStartDeviceDiscoveryWithAddress(string remoteAddress)
        {
            if (IsBluetoothEnabled)
            {
                // A null or malformed address is not checked here; any error comes back from the
                // native call as a nonzero code.
                var errorCode = BluetoothProductAdapterImpl.Instance.BtAdapterStartDeviceDiscoveryWithAddress(remoteAddress);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to Start Adaptor Device Discovery With Remote Address, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function To Register Headless Device
        /// </summary>
        /// <param name="remoteAddress">remote address of the headless device</param> 
        public static void AdapterRegisterHeadlessDevice(string remoteAddress)
        {
            if (IsBluetoothEnabled)
            {
                var errorCode = BluetoothProductAdapterImpl.Instance.AdapterRegisterHeadlessDevice(remoteAddress);

                if ((int)BluetoothError.None != errorCode)
                {
                    Log.Error(Globals.LogTag, "Failed to Function To Register Headless Device, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function To UnRegister Headless Device
        /// </summary>
        /// <param name="remoteAddress">remote address of the headless device</param>
        public static void AdapterUnRegisterHeadlessDevice(string remoteAddress)
        {
            if (IsBluetoothEnabled)
            {
                var errorCode = BluetoothProductAdapterImpl.Instance.AdapterUnRegisterHeadlessDevice(remoteAddress);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to UnRegister Headless Device, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// To Set Headless Advertising Data
        /// </summary>
        /// <param name="data">advertising data</param>
        /// <param name="len">advertising data length</param>
        public static void AdapterSetHeadlessAdvertiseingData(byte[] data, int len)
        {
            if (IsBluetoothEnabled)
            {
                // The data length is passed separately from the array and is not compared with
                // data.Length, so the two must agree when called.
                var errorCode = BluetoothProductAdapterImpl.Instance.AdapterSetHeadlessAdvertiseingData(data, len);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to Set Headless Advertising Data, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// To Set Local IO Capabilities
        /// </summary>
        /// <param name="value">Adapter IO Capability type</param>
        public static void BtAdapterSetSocalIOCapability(BTAdapterIOCapability value)
        {
            if (IsBluetoothEnabled)
            {
                var errorCode = BluetoothProductAdapterImpl.Instance.BtAdapterSetSocalIOCapability(value);

                if ((int)BluetoothError.None != errorCode)
                {
                    Log.Error(Globals.LogTag, "Failed to set local IO Capabilities, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// To Enable or Disable BLE Background Connection
        /// </summary>
        /// <param name="enable">true for enabling, false for disabling</param>
        public static void BtAdapterBLESetBackgroundConn(bool enable)
        {
            if (IsBluetoothEnabled)
            {
                var errorCode = BluetoothProductAdapterImpl.Instance.BtAdapterBLESetBackgroundConn(enable);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to Enable or Disable ble background connection, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// To Check If Chip Firmware Update Is Required
        /// </summary>
        /// <param name="isRequired">out, true if update is required otherwise, false</param>
        public static void BtAdapterIsRequiredUpdateFirmware(out bool isRequired)
        {
            if (IsBluetoothEnabled)
            {
                // The out value comes from the native call and holds only when the error code is
                // None; on failure an exception follows anyway.
                var errorCode = BluetoothProductAdapterImpl.Instance.BtAdapterIsRequiredUpdateFirmware(out isRequired);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to check chip update, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                // The out parameter must be set before throwing to satisfy definite assignment, so
                // false here has no meaning of its own.
                isRequired = false;
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// To Download Bluetooth Data Like(Patch File And Flash Code) From Bluetooth Daemon And Update Chip Firmware, It May Take Several Minutes
        /// </summary>
        /// <param name="chip_type">chip type</param>
        public static void BtAdapterUpdateFirmware(int chip_type)
        {
            if (IsBluetoothEnabled)
            {
                // The summary warns this can take several minutes, and the call gives no timeout,
                // so avoid calling it from a thread that has to stay responsive.
                var errorCode = BluetoothProductAdapterImpl.Instance.BtAdapterUpdateFirmware(chip_type);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to update chip firmware, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function To Set BT app ready
        /// </summary>
        /// <param name="ready">ready or not</param>
        public static void BtAdapterSetAPPReady(bool ready)
        {
            if (IsBluetoothEnabled)
            {
                var errorCode = BluetoothProductAdapterImpl.Instance.BtAdapterSetAPPReady(ready);

                if ((int)BluetoothError.None != errorCode)
                {
                    Log.Error(Globals.LogTag, "Failed to Function To Set BT app ready, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// To Get BT chip version
        /// </summary>
        /// <param name="version">version of the chip</param>
        public static void BtAdapterGetChipVersion(ref int version)
        {
            if (IsBluetoothEnabled)
            {
                // The version is passed by ref, so whatever the caller held before is left in
                // place when the native call does not write it.
                var errorCode = BluetoothProductAdapterImpl.Instance.BtAdapterGetChipVersion(ref version);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to Get BT chip version, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// To set AFH channel classification to block bluetooth channels for using wifi channel.
        /// </summary>
        /// <param name="first_disabled_channel">first disable channel</param>
        /// <param name="last_disabled_channel">last disable channel</param>
        public static void BtBlockBtChannelsForUsingWifi(byte first_disabled_channel, byte last_disabled_channel)
        {
            if (IsBluetoothEnabled)
            {
                // The two bounds are passed in the given order; a first channel above the last is
                // not rejected here.
                var errorCode = BluetoothProductAdapterImpl.Instance.BtBlockBtChannelsForUsingWifi(first_disabled_channel, last_disabled_channel);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to set AFH channel classification to block bluetooth channels for using wifi channel., Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function to start the SmartRC throughput mode.
        /// </summary>
        public static void BtAdapterStartSmartrcTputMode()
        {
            if (IsBluetoothEnabled)
            {
                // Unlike the other operations, this one calls the interop layer directly and
                // bypasses the implementation singleton.
                int errorCode = Interop.Bluetooth.BtAdapterStartSmartrcTputMode();

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Start the SmartRC throughput mode, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function to set whether LPM MBR mode enable or disable at run time.
        /// </summary>
        /// <param name="enabled">Whether LPM MBR mode is enabled or not.</param>
        public static void BtAdapterSetLpmMbrMode(bool enabled)
        {
            if (IsBluetoothEnabled)
            {
                var errorCode = BluetoothProductAdapterImpl.Instance.BtAdapterSetLpmMbrMode(enabled);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to set whether LPM MBR mode enable or disable at run time., Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function To get LPM MBR mode status at run time.
        /// </summary>
        /// <param name="bSuccess">out, Boolean result.</param>
        public static void BtAdapterGetLpmMbrMode(out bool bSuccess)
        {
            if (IsBluetoothEnabled)
            {
                var errorCode = BluetoothProductAdapterImpl.Instance.BtAdapterGetLpmMbrMode(out bSuccess);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to get LPM MBR mode status at run time, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                // Assigned only for definite assignment, since the exception thrown next means the
                // caller never sees it.
                bSuccess = false;
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function to Cancel BT firmware update.
        /// </summary>
        public static void BtAdapterCancelFirmwareUpdate()
        {
            if (IsBluetoothEnabled)
            {
                var errorCode = BluetoothProductAdapterImpl.Instance.BtAdapterCancelFirmwareUpdate();

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to Cancel BT firmware update., Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function to Check Connection Constraints on BT connection
        /// </summary>
        /// <param name="is_constraints">out, true if connection has all the constraints are met else false</param>
        public static void BtIsConnectionConstraints(out bool is_constraints)
        {
            if (IsBluetoothEnabled)
            {
                var errorCode = BluetoothProductAdapterImpl.Instance.BtIsConnectionConstraints(out is_constraints);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to Check Connection Constraints, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                // Set to false for definite assignment before NotEnabled is thrown.
                is_constraints = false;
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function to check BtIsSupportHidPowerOn.
        /// </summary>
        /// <param name="is_support">out, true if is is_support false other.</param>
        public static void BtIsSupportHidPowerOn(out bool is_support)
        {
            if (IsBluetoothEnabled)
            {
                var errorCode = BluetoothProductAdapterImpl.Instance.BtIsSupportHidPowerOn(out is_support);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to check BtIsSupportHidPowerOn., Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                // Set to false for definite assignment before NotEnabled is thrown.
                is_support = false;
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function to Set Vendor Specific Tx Power Data based on given class
        /// </summary>
        /// <param name="tx_power_class">Adapter TX Power level</param>
        public static void BtSetTXPower(bt_adapter_tx_pwr_class tx_power_class)
        {
            if (IsBluetoothEnabled)
            {
                var errorCode = BluetoothProductAdapterImpl.Instance.BtSetTXPower(tx_power_class);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to Set Vendor Specific Tx Power Data based, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function to provide consent for on-going SSP with remote device
        /// </summary>
        /// <param name="reply"> reply from enduser</param>
        public static void BtAdaptorSSPConsentReply(bool reply)
        {
            if (IsBluetoothEnabled)
            {
                // Answers a pending consent request raised by the SSPConsentRequest event; calling
                // this with nothing pending is handled by the native layer.
                var errorCode = BluetoothProductAdapterImpl.Instance.BtAdaptorSSPConsentReply(reply);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to provide consent for on-going SSP with remote device, Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function to Set duration of discovery
        /// </summary>
        /// <param name="duration">duration of discovery of device in seconds</param>
        public static void BtAdapterSetDuration(int duration)
        {
            if (IsBluetoothEnabled)
            {
                var errorCode = BluetoothProductAdapterImpl.Instance.BtAdapterSetDuration(duration);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to Set duration of discovery., Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function to Checks if Quavilor Audio dock device is connected.
        /// </summary>
        /// <param name="connected">out, true if the audio dock device is connected else false</param>
        public static void BtAdapterIsQuavilorAudioDockConnected(out bool connected)
        {
            if (IsBluetoothEnabled)
            {
                var errorCode = BluetoothProductAdapterImpl.Instance.BtAdapterIsQuavilorAudioDockConnected(out connected);

                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to Checks if Quavilor Audio dock device is connected., Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                // Set to false for definite assignment before NotEnabled is thrown.
                connected = false;
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Function to Gets the specific device information of a bonded device.
        /// </summary>
        /// <param name="remote_address">Mac address</param>
        /// <param name="device_info">out,instance of bluetoothDevice info</param>
        public static void BtGetSpecificBondedDeviceInfo(string remote_address, ref IntPtr device_info)
        {
            if (IsBluetoothEnabled)
            {
                // The pointer returned by the native layer is handed back untouched; this class
                // neither reads it nor frees it.
                var errorCode = BluetoothProductAdapterImpl.Instance.BtGetSpecificBondedDeviceInfo(remote_address, ref device_info);
                if (errorCode != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to Gets the specific device information of a bonded device., Error - " + (BluetoothError)errorCode);
                    BluetoothErrorFactory.ThrowBluetoothException(errorCode);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }
    }
}
