/*
 * Wraps native, product-specific Bluetooth adapter calls in a single shared object for managed
 * callers. Five native notifications are exposed as managed events. Their accessors register the
 * native callback when the first handler is attached and, for four of them, unset it when the last
 * handler is removed. Each native callback copies its arguments into a new event-args object and
 * raises the event with a null sender. The other internal methods pass their arguments straight to
 * native functions and return the raw error code. The constructor and IsBluetoothEnabled try to
 * enable the adapter and cache the outcome in Globals.IsInitialize.
 */
using System;
using Tizen;
using Tizen.Network.Bluetooth;

namespace Tizen.TV.Network.Bluetooth
{
    internal class BluetoothProductAdapterImpl : IDisposable
    {

        #region Callback delegate
        /// <summary>
        /// Each native callback delegate is kept in an instance field so it stays reachable while
        /// native code may call the function pointer marshalled from it. A delegate held only by a
        /// local could be collected while still registered.
        /// </summary>
        Interop.Bluetooth.HeadlessDeviceInfoCallback _HeadlessDevInfoChangedCallback;
        Interop.Bluetooth.BtExtendedDeviceDiscoveryStateChangedCb _BtExtendedDeviceDiscoveryStateChangedCb;
        Interop.Bluetooth.BtSSPConsentReqCb _BtSSPConsentReqCb;
        Interop.Bluetooth.BtNotifyBtChipFWUpdateStatusCb _BtNotifyBtChipFWUpdateStatusCb;
        Interop.Bluetooth.BtMaxConectionReachedCb _BtMaxConectionReachedCb;
        #endregion Callback delegate

        #region Events
        /// <summary>
        /// Private backing events. A null value means no managed handler is attached, and the
        /// accessors use that to decide when to register or unset the native callback.
        /// </summary>
        private event EventHandler<AdapterHeadlessDeviceInfoEventArgs> _HeadlessDeviceInfo;
        private event EventHandler<AdaptorExtendedDiscoveryStateEventArgs> _ExtendedDiscoveryState;
        private event EventHandler<SSPConsentRequestArgs> _SSPConsentRequest;
        private event EventHandler<BtChipFWUpdateStatusArgs> _BtChipFWUpdateStatus;
        private event EventHandler<BtMaxDeviceConnectedArgs> _BtMaxDeviceConnected;
        #endregion Events

        #region HeadlessDeviceInfo

        internal event EventHandler<AdapterHeadlessDeviceInfoEventArgs> HeadlessDeviceInfo
        {
            add
            {
                // Registration runs before the handler is added. If the native call fails and
                // throws, the handler is not attached and the backing event stays null, so the
                // next add tries to register again.
                if (_HeadlessDeviceInfo == null)
                {
                    RegisterHeadlessDeviceInfoEvent();
                }
                _HeadlessDeviceInfo += value;
            }
            remove
            {
                // No native unset call is made here, so the native callback stays registered after
                // the last handler goes. The lambda's null check then ignores later notifications.
                _HeadlessDeviceInfo -= value;
                if (_HeadlessDeviceInfo == null)
                {
                }
            }
        }

        private void RegisterHeadlessDeviceInfoEvent()
        {
            // The lambda re-reads the backing event on every call because handlers can be removed
            // after registration. The native info pointer goes into the event args without being
            // read here.
            _HeadlessDevInfoChangedCallback = (IntPtr HeadlessDeviceInfo, IntPtr user_data) =>
            {
                if (_HeadlessDeviceInfo != null)
                {
                    IntPtr _HeadlessDeviceInfo = HeadlessDeviceInfo;
                    this._HeadlessDeviceInfo(null, new AdapterHeadlessDeviceInfoEventArgs(_HeadlessDeviceInfo));
                }
            };
            // A non-zero result is logged with its BluetoothError name and turned into an
            // exception by BluetoothErrorFactory, which ends the add accessor before the handler
            // is attached.
            int ret = Interop.Bluetooth.SetAdapterForeachHeadlessDeviceInfo(_HeadlessDevInfoChangedCallback, IntPtr.Zero);
            if (ret != (int)BluetoothError.None)
            {
                Log.Error(Globals.LogTag, "Failed to set Adapter Headless Device Info callback, Error - " + (BluetoothError)ret);

                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }

        }
        #endregion HeadlessDeviceInfo

        #region ExtendedDiscoveryState
        internal event EventHandler<AdaptorExtendedDiscoveryStateEventArgs> ExtendedDiscoveryState
        {
            add
            {
                if (_ExtendedDiscoveryState == null)
                {
                    Log.Info(Globals.LogTag, "START");
                    RegisterExtendedDiscoveryStateChangedCb();
                    Log.Info(Globals.LogTag, "END");
                }
                _ExtendedDiscoveryState += value;
            }
            remove
            {
                _ExtendedDiscoveryState -= value;
                // When the last handler is removed, the native callback is unset. If that fails,
                // the exception leaves remove after the handler has already been taken off.
                if (_ExtendedDiscoveryState == null)
                {
                    UnregisterExtendedDiscoveryStateChangedCb();
                }
            }
        }

        private void RegisterExtendedDiscoveryStateChangedCb()
        {
            // Result code, discovery state and the native info pointer are forwarded unchanged
            // into AdaptorExtendedDiscoveryStateEventArgs, raised with a null sender.
            _BtExtendedDeviceDiscoveryStateChangedCb = (int result, int discoveryState, IntPtr discoveryInfo, IntPtr user_data) =>
            {
                if (_ExtendedDiscoveryState != null)
                {
                   int result1 = result;
                   int discoveryState1 = discoveryState;
                   IntPtr discoveryInfo1 = discoveryInfo;
                    _ExtendedDiscoveryState(null, new AdaptorExtendedDiscoveryStateEventArgs(result, discoveryState, discoveryInfo));
                }
            };
            Log.Info(Globals.LogTag, "START");

            int ret = Interop.Bluetooth.BtSetExtendedDiscoveryStateChangedCb(_BtExtendedDeviceDiscoveryStateChangedCb, IntPtr.Zero);
            if (ret != (int)BluetoothError.None)
            {
                Log.Error(Globals.LogTag, "Failed to set Extended Device Discovery State Changed callback, Error - " + (BluetoothError)ret);

                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }

            Log.Info(Globals.LogTag, "END");
        }

        /// <summary>
        /// Called only from the remove accessor once no handlers remain. A native failure is logged
        /// and thrown.
        /// </summary>
        private void UnregisterExtendedDiscoveryStateChangedCb()
        {
            int ret = Interop.Bluetooth.BtUnsetExtendedDiscoveryStateChangedCb();
            if (ret != (int)BluetoothError.None)
            {
                Log.Error(Globals.LogTag, "Failed to unset  Extended Device Discovery State Changed callback, Error - " + (BluetoothError)ret);

                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }
        #endregion ExtendedDiscoveryState

        #region SSPConsentRequest
        internal event EventHandler<SSPConsentRequestArgs> SSPConsentRequest
        {
            add
            {
                if (_SSPConsentRequest == null)
                {
                    RegisterSSPConsentRequestCb();
                }
                _SSPConsentRequest += value;
            }
            remove
            {
                _SSPConsentRequest -= value;
                if (_SSPConsentRequest == null)
                {
                    UnregisterSSPConsentRequestCb();
                }
            }
        }

        private void RegisterSSPConsentRequestCb()
        {
            // Maps the native result and byte progress value into SSPConsentRequestArgs. The event
            // is raised only while at least one handler is attached.
            _BtSSPConsentReqCb = (int result, byte progress, IntPtr user_data) =>
            {
                if (_SSPConsentRequest != null)
                {
                    int _result = result;
                    byte _progress = progress;
                    _SSPConsentRequest(null, new SSPConsentRequestArgs(_result, _progress));
                }
            };
            int ret = Interop.Bluetooth.BtSetSSPConsentRequestCb(_BtSSPConsentReqCb, IntPtr.Zero);
            if (ret != (int)BluetoothError.None)
            {
                Log.Error(Globals.LogTag, "Failed to set Extended Device Discovery State Changed callback, Error - " + (BluetoothError)ret);

                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }

        /// <summary>
        /// Called only from the SSPConsentRequest remove accessor when the last handler is gone.
        /// </summary>
        private void UnregisterSSPConsentRequestCb()
        {
            int ret = Interop.Bluetooth.BtUnsetSSPConsentRequestCb();
            if (ret != (int)BluetoothError.None)
            {
                Log.Error(Globals.LogTag, "Failed to unset  Extended Device Discovery State Changed callback, Error - " + (BluetoothError)ret);

                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }
        #endregion SSPConsentRequest

        #region BtChipFWUpdateStatus
        internal event EventHandler<BtChipFWUpdateStatusArgs> BtChipFWUpdateStatus
        {
            add
            {
                if (_BtChipFWUpdateStatus == null)
                {
                    RegisterBtChipFWUpdateStatusCb();
                }
                _BtChipFWUpdateStatus += value;
            }
            remove
            {
                _BtChipFWUpdateStatus -= value;
                if (_BtChipFWUpdateStatus == null)
                {
                    UnregisterBtChipFWUpdateStatusCb();
                }
            }
        }

        private void RegisterBtChipFWUpdateStatusCb()
        {
            // The progress arrives as a byte, so subscribers get values from 0 to 255 alongside
            // the native result code.
            _BtNotifyBtChipFWUpdateStatusCb = (int result, byte progress, IntPtr user_data) =>
            {
                if (_BtChipFWUpdateStatus != null)
                {
                    int _result = result;
                    byte _progress = progress;
                    _BtChipFWUpdateStatus(null, new BtChipFWUpdateStatusArgs(_result, _progress));
                }
            };
            int ret = Interop.Bluetooth.BtSetBtChipFWUpdateStatusCb(_BtNotifyBtChipFWUpdateStatusCb, IntPtr.Zero);
            if (ret != (int)BluetoothError.None)
            {
                Log.Error(Globals.LogTag, "Failed to set bt chip fw update status callback, Error - " + (BluetoothError)ret);

                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }

        /// <summary>
        /// Called only when the last firmware-status handler is removed. A failure throws out of
        /// the remove accessor.
        /// </summary>
        private void UnregisterBtChipFWUpdateStatusCb()
        {
            int ret = Interop.Bluetooth.BtUnsetBtChipFWUpdateStatusCb();
            if (ret != (int)BluetoothError.None)
            {
                Log.Error(Globals.LogTag, "Failed to unset  bt chip fw update status callback, Error - " + (BluetoothError)ret);

                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }
        #endregion BtChipFWUpdateStatus

        #region BtMaxDeviceConnected
        internal event EventHandler<BtMaxDeviceConnectedArgs> BtMaxDeviceConnected
        {
            add
            {
                if (_BtMaxDeviceConnected == null)
                {
                    RegisterBtMaxDeviceConnectedCb();
                }
                _BtMaxDeviceConnected += value;
            }
            remove
            {
                _BtMaxDeviceConnected -= value;
                if (_BtMaxDeviceConnected == null)
                {
                    UnregisterBtMaxDeviceConnectedCb();
                }
            }
        }

        private void RegisterBtMaxDeviceConnectedCb()
        {
            // remote_address is a native pointer that is passed into BtMaxDeviceConnectedArgs
            // without being converted to a string here.
            _BtMaxConectionReachedCb = (int result, IntPtr remote_address,IntPtr user_data) =>
            {
                if (_BtMaxDeviceConnected != null)
                {
                    int _result = result;
                    IntPtr _remote_address = remote_address;
                    _BtMaxDeviceConnected(null, new BtMaxDeviceConnectedArgs(_result, _remote_address));
                }
            };
            int ret = Interop.Bluetooth.BtSetMaxDeviceConnectedCb(_BtMaxConectionReachedCb, IntPtr.Zero);
            if (ret != (int)BluetoothError.None)
            {
                Log.Error(Globals.LogTag, "Failed to set bt max device connected callback, Error - " + (BluetoothError)ret);

                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }

        /// <summary>
        /// Unsets the max-connection callback after the last handler is removed. A failure is
        /// logged and thrown.
        /// </summary>
        private void UnregisterBtMaxDeviceConnectedCb()
        {
            int ret = Interop.Bluetooth.BtUnsetMaxDeviceConnectedCb();
            if (ret != (int)BluetoothError.None)
            {
                Log.Error(Globals.LogTag, "Failed to unset  btbt max device connected callback, Error - " + (BluetoothError)ret);

                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }
        #endregion BtMaxDeviceConnected

        #region BluetoothProductAdapterPublicAPI
        /// <summary>
        /// This group of methods passes straight through to native code. Each returns the native
        /// error code unchanged, with BluetoothError.None meaning success, and none of them logs or
        /// throws, so callers must check the result.
        /// </summary>
        internal int BTAdapterPowerOff()
        {

            return Interop.Bluetooth.BTAdapterPowerOff();
        }

        internal int BtAdapterStartDiscoveryWithDeviceClass(BluetoothMajorDeviceClassType major, BluetoothMinorDeviceClassType minor)
        {
            return Interop.Bluetooth.BtAdapterStartDiscoveryWithDeviceClass(major, minor);
        }

        internal int BtAdapterStartDiscoveryWithDuration(int duration)
        {
            return Interop.Bluetooth.BtAdapterStartDiscoveryWithDuration(duration);
        }

        internal int BtAdapterStartDeviceDiscoveryFor3dtv()
        {
            return Interop.Bluetooth.BtAdapterStartDeviceDiscoveryFor3dtv();
        }

        internal int AdapterSetHeadlessMode(bool enable)
        {
            return Interop.Bluetooth.AdapterSetHeadlessMode(enable);
        }

        internal int BTAdapterSleepBluetooth(bool standby)
        {
            return Interop.Bluetooth.BTAdapterSleepBluetooth(standby);
        }

        internal int AdapterSetDeviceId(ushort vid, ushort pid)
        {
            return Interop.Bluetooth.AdapterSetDeviceId(vid, pid);
        }

        internal int BtAdapterStartDeviceDiscoveryWithAddress(string remoteAddress)
        {
            return Interop.Bluetooth.BtAdapterStartDeviceDiscoveryWithAddress(remoteAddress);
        }

        internal int AdapterRegisterHeadlessDevice(string remoteAddress)
        {
            return Interop.Bluetooth.AdapterRegisterHeadlessDevice(remoteAddress);
        }

        internal int AdapterUnRegisterHeadlessDevice(string remoteAddress)
        {
            return Interop.Bluetooth.AdapterUnRegisterHeadlessDevice(remoteAddress);
        }

        /// <summary>
        /// len is passed to native code separately from data and is not compared with data.Length
        /// here.
        /// </summary>
        internal int AdapterSetHeadlessAdvertiseingData(byte[] data, int len)
        {
            return Interop.Bluetooth.AdapterSetHeadlessAdvertiseingData(data, len);
        }

        internal int BtAdapterSetSocalIOCapability(BTAdapterIOCapability value)
        {
            return Interop.Bluetooth.BtAdapterSetSocalIOCapability(value);
        }

        internal int BtAdapterBLESetBackgroundConn(bool enable)
        {
            return Interop.Bluetooth.BtAdapterBLESetBackgroundConn(enable);
        }

        /// <summary>
        /// The out flag is written by the native call. Its meaning holds only when the returned
        /// code is None.
        /// </summary>
        internal int BtAdapterIsRequiredUpdateFirmware(out bool isRequired)
        {
            return Interop.Bluetooth.BtAdapterIsRequiredUpdateFirmware(out isRequired);
        }

        internal int BtAdapterUpdateFirmware(int chip_type)
        {
            return Interop.Bluetooth.BtAdapterUpdateFirmware(chip_type);
        }

        internal int BtAdapterGetChipVersion(ref int version)
        {
            return Interop.Bluetooth.BtAdapterGetChipVersion(ref version);
        }

        internal int BtAdapterSetAPPReady(bool ready)
        {
            return Interop.Bluetooth.BtAdapterSetAPPReady(ready);
        }

        internal int BtBlockBtChannelsForUsingWifi(byte first_disabled_channel, byte last_disabled_channel)
        {
            return Interop.Bluetooth.BtBlockBtChannelsForUsingWifi(first_disabled_channel, last_disabled_channel);
        }

        internal int BtAdapterGetLpmMbrMode(out bool bSuccess)
        {
            return Interop.Bluetooth.BtAdapterGetLpmMbrMode(out bSuccess);
        }

        internal int BtAdapterSetLpmMbrMode(bool enable)
        {
            return Interop.Bluetooth.BtAdapterSetLpmMbrMode(enable);
        }

        internal int BtAdapterCancelFirmwareUpdate()
        {
            return Interop.Bluetooth.BtAdapterCancelFirmwareUpdate();
        }

        internal int BtIsConnectionConstraints(out bool is_constraints)
        {
            return Interop.Bluetooth.BtIsConnectionConstraints(out is_constraints);
        }

        internal int BtIsSupportHidPowerOn(out bool is_support)
        {
            return Interop.Bluetooth.BtIsSupportHidPowerOn(out is_support);
        }

        internal int BtSetTXPower(bt_adapter_tx_pwr_class tx_power_class)
        {
            return Interop.Bluetooth.BtSetTXPower(tx_power_class);
        }

        internal int BtAdaptorSSPConsentReply(bool reply)
        {
            return Interop.Bluetooth.BtAdaptorSSPConsentReply(reply);

        }

        internal int BtAdapterSetDuration(int duration)
        {
            return Interop.Bluetooth.BtAdapterSetDuration(duration);
        }

        internal int BtAdapterIsQuavilorAudioDockConnected(out bool connected)
        {
            return Interop.Bluetooth.BtAdapterIsQuavilorAudioDockConnected(out connected);
        }

        /// <summary>
        /// device_info receives a native pointer. This method does not release it.
        /// </summary>
        internal int BtGetSpecificBondedDeviceInfo(string remote_address, ref IntPtr device_info)
        {
            return Interop.Bluetooth.BtGetSpecificBondedDeviceInfo(remote_address, ref device_info);
        }

        #endregion BluetoothProductAdapterPublicAPI

        /// <summary>
        /// Reports whether the adapter is usable and tries to enable it when the cached flag is
        /// false. For example, if the flag is false and SetAdapterEnable fails, the error is logged
        /// and false is returned. If enabling succeeds, the flag is refreshed from
        /// BluetoothAdapter.IsBluetoothEnabled, which may still read false. Once the flag is true,
        /// it is returned without asking the adapter again.
        /// </summary>
        internal bool IsBluetoothEnabled
        {
            get
            {
                if (!Globals.IsInitialize)
                {
                    int ret = Interop.Bluetooth.SetAdapterEnable();

                    if (ret != (int)BluetoothError.None)
                    {
                        Log.Error(Globals.LogTag, "Failed to enable BT adapter, Error - " + (BluetoothError)ret);

                        // This branch is reached only when the flag was false, so it returns
                        // false.
                        return Globals.IsInitialize;
                    }

                    Globals.IsInitialize = Tizen.Network.Bluetooth.BluetoothAdapter.IsBluetoothEnabled;
                }
                return Globals.IsInitialize;
            }
        }
        /// <summary>
        /// Static readonly field, so the single instance is built during type initialization before
        /// Instance first returns, and the constructor's enable attempt runs at that point.
        /// </summary>
        static readonly BluetoothProductAdapterImpl _instance = new BluetoothProductAdapterImpl();

        internal static BluetoothProductAdapterImpl Instance
        {
            get { return _instance; }
        }
        bool disposed = false;

        /// <summary>
        /// Private constructor. It seeds Globals.IsInitialize from the current adapter state and,
        /// if the adapter is off, asks native code to enable it. A failure is only logged and
        /// leaves the flag false, so IsBluetoothEnabled tries again later.
        /// </summary>
        BluetoothProductAdapterImpl()
        {
            Globals.IsInitialize = Tizen.Network.Bluetooth.BluetoothAdapter.IsBluetoothEnabled;

            if (!Globals.IsInitialize)
            {
                int ret = Interop.Bluetooth.SetAdapterEnable();
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error(Globals.LogTag, "Failed to enable BT adapter, Error - " + (BluetoothError)ret);
                    return;
                }
                else
                {
                    Globals.IsInitialize = Tizen.Network.Bluetooth.BluetoothAdapter.IsBluetoothEnabled;
                }
            }
        }
        /// <summary>
        /// The finalizer clears the shared Globals.IsInitialize flag, so the next
        /// IsBluetoothEnabled read tries to enable the adapter again.
        /// </summary>
        ~BluetoothProductAdapterImpl()
        {
            Dispose(false);
            Globals.IsInitialize = false;
        }
        /// <summary>
        /// Suppressing finalization means an explicit Dispose does not later reset
        /// Globals.IsInitialize through the finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The disposed flag turns repeated calls into no-ops. It is the only state this method
        /// changes on either path.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
            }
            disposed = true;
        }
    }
}
