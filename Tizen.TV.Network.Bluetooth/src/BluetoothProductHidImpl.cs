/*
 * Bridges ten native Bluetooth HID notifications to managed events on one shared instance, using
 * the same path for each. Adding the first handler to an internal event calls the matching
 * Register method. That method wraps a lambda in an interop delegate, stores it in a field and
 * passes it to the native set function. Removing the last handler calls the static Unregister
 * method, which asks the native layer to unset the callback. When native code fires, the lambda
 * wraps the payload in a new EventArgs object and raises the private event with a null sender. Any
 * nonzero native return is logged and turned into a Bluetooth exception.
 */
using System;
using Tizen;

namespace Tizen.TV.Network.Bluetooth
{
    /// <summary>
    /// The constructor is private, so the static Instance is the only object, and the subscription
    /// state and native registrations are shared by every caller.
    /// </summary>
    internal class BluetoothProductHidImpl : IDisposable
    {
        /// <summary>
        /// Created when the class is first used; the getter below returns this same object every
        /// time and never null.
        /// </summary>
        private static readonly BluetoothProductHidImpl _instance = new BluetoothProductHidImpl();
        internal static BluetoothProductHidImpl Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Each delegate field keeps its interop callback reachable while the native layer may
        /// still call it. A delegate held only in a local variable could be collected by the
        /// garbage collector while native code still holds its function pointer. Calling a Register
        /// method again replaces the stored delegate with a new one.
        /// </summary>
        private Interop.Bluetooth.BtHidAudioDataReceiveCb _BtHidAudioDataReceiveCb;
        private Interop.Bluetooth.BtHidSmartRcConnectionCb _BtHidSmartRcConnectionCb;
        private Interop.Bluetooth.BtHidSpecificBondedDevInfoCb _BtHidSpecificBondedDevInfoCb;
        private Interop.Bluetooth.BtHidMobileRcDataReceiveCb _BtHidMobileRcDataReceiveCb;
        private Interop.Bluetooth.BtHidNotifyBatteryStatusReceivedCb _BtHidNotifyBatteryStatusReceivedCb;
        private Interop.Bluetooth.BtHidSmartRcFwUpdateStatusCb _BtHidSmartRcFwUpdateStatusCb;
        private Interop.Bluetooth.BtHidMbrReturnReceiveCb _BtHidMbrReturnReceiveCb;
        private Interop.Bluetooth.BtHidSensorDataReceiveCb _BtHidSensorDataReceiveCb;
        private Interop.Bluetooth.BtHidNotifySmartRcSendCmdStatusCb _BtHidNotifySmartRcSendCmdStatusCb;
        private Interop.Bluetooth.BtHidSmartRcTputModeCb _BtHidSmartRcTputModeCb;

        /// <summary>
        /// Backing delegates for the internal events. A null value means no handler is attached,
        /// and the add and remove accessors use that state to decide when to register or unregister
        /// the native callback.
        /// </summary>
        private event EventHandler<BtHidAudioDataReceiveCbEventArgs> _BtHidAudioDataReceiveCbRequest;
        private event EventHandler<BtHidSmartRcConnectionCbEventArgs> _BtHidSmartRcConnectionCbRequest;
        private event EventHandler<BtHidDeviceSpecificBondedDevInfoEventArgs> _BtHidDeviceSpecificBondedDevInfoCbRequest;
        private event EventHandler<BtHidSetMobileRcDataReceiveEventArgs> _BtHidSetMobileRcDataReceiveRequest;
        private event EventHandler<BtHidNotifyBatteryStatusReceivedEventArgs> _BtHidNotifyBatteryStatusReceivedRequest;
        private event EventHandler<BtHidSmartRcFwUpdateStatusEventArgs> _BtHidSmartRcFwUpdateStatusRequest;
        private event EventHandler<BtHidMbrReturnReceiveEventArgs> _BtHidMbrReturnReceiveRequest;
        private event EventHandler<BtHidSensorDataReceiveEventArgs> _BtHidSensorDataReceiveRequest;
        private event EventHandler<BtHidNotifySmartRcSendCmdStatusEventArgs> _BtHidNotifySmartRcSendCmdStatusRequest;
        private event EventHandler<BtHidSmartRcTputModeEventArgs> _BtHidSmartRcTputModeRequest;

        #region BtHidAudioDataReceiveCb
        internal event EventHandler<BtHidAudioDataReceiveCbEventArgs> BtHidAudioDataReceiveCbEvent
        {
            add
            {
                // Registration runs before the handler is added. If the native set call fails and
                // the error propagates, the handler is never stored, the field stays null, and the
                // next add retries registration.
                if (_BtHidAudioDataReceiveCbRequest == null)
                {
                    RegisterBtHidAudioDataReceiveCb();
                }
                _BtHidAudioDataReceiveCbRequest += value;
            }
            remove
            {
                // The handler is removed first, so the native unset runs only once the list
                // becomes empty. Removing from an already empty list leaves it null and calls the
                // native unset again.
                _BtHidAudioDataReceiveCbRequest -= value;
                if (_BtHidAudioDataReceiveCbRequest == null)
                {
                    UnregisterBtHidAudioDataReceiveCb();
                }
            }
        }

        public void RegisterBtHidAudioDataReceiveCb()
        {
            // The lambda reads the private event field when it runs, not when it is created, so
            // handlers added after registration are still reached. The user data pointer it
            // receives is ignored.
            _BtHidAudioDataReceiveCb = new Interop.Bluetooth.BtHidAudioDataReceiveCb(
                (ref BtHidVoiceDataStruct callback, IntPtr UserData) =>
                {
                    // If the callback arrives while no managed handler is attached, the payload is
                    // dropped.
                    if (_BtHidAudioDataReceiveCbRequest != null)
                    {
                        _BtHidAudioDataReceiveCbRequest(null, new BtHidAudioDataReceiveCbEventArgs(callback));
                    }
                });
            // IntPtr.Zero is passed as user data because the lambda needs only its captured state.
            // A return of 0 is success. Any other value is logged under the BTCSAPI tag with its
            // BluetoothError name and then handed to
            // BluetoothErrorFactory.ThrowBluetoothException.
            var ret = Interop.Bluetooth.BtHidSetAudioDataReceiveCb(_BtHidAudioDataReceiveCb, IntPtr.Zero);
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to set RegisterBtHidAudioDataReceiveCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }

        /// <summary>
        /// Static because it uses no instance state. It only asks the native layer to drop the
        /// callback and leaves the stored delegate field as it is.
        /// </summary>
        public static void UnregisterBtHidAudioDataReceiveCb()
        {
            var ret = Interop.Bluetooth.BtHidUnsetAudioDataReceiveCb();
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to unset UnregisterBtHidAudioDataReceiveCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }
        #endregion

        #region BtHidSmartRcConnectionCb
        internal event EventHandler<BtHidSmartRcConnectionCbEventArgs> BtHidSmartRcConnectionCbEvent
        {
            add
            {
                if (_BtHidSmartRcConnectionCbRequest == null)
                {
                    // As in every region, the first handler triggers registration and later
                    // handlers are only appended.
                    RegisterBtHidSmartRcConnectionCb();
                }
                _BtHidSmartRcConnectionCbRequest += value;
            }
            remove
            {
                _BtHidSmartRcConnectionCbRequest -= value;
                if (_BtHidSmartRcConnectionCbRequest == null)
                {
                    UnregisterBtHidSmartRcConnectionCb();
                }
            }
        }

        public void RegisterBtHidSmartRcConnectionCb()
        {
            // Connect and disconnect notifications both arrive here and are told apart only by
            // is_smart_rc_connected. The flag and the device info are handed to the event args
            // together.
            _BtHidSmartRcConnectionCb = new Interop.Bluetooth.BtHidSmartRcConnectionCb(
                (bool is_smart_rc_connected, ref BtDeviceInfo device_info, IntPtr user_data) =>
                {
                    if (_BtHidSmartRcConnectionCbRequest != null)
                    {
                        _BtHidSmartRcConnectionCbRequest(null, new BtHidSmartRcConnectionCbEventArgs(is_smart_rc_connected, device_info));
                    }
                });
            var ret = Interop.Bluetooth.BtHidSetSmartRcConnectionCb(_BtHidSmartRcConnectionCb, IntPtr.Zero);
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to set RegisterBtHidSmartRcConnectionCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }

        public static void UnregisterBtHidSmartRcConnectionCb()
        {
            // A failure here is reported after the last handler has already been removed, so the
            // event stays empty even though the native callback may remain set.
            var ret = Interop.Bluetooth.BtHidUnsetSmartRcConnectionCb();
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to unset UnregisterBtHidSmartRcConnectionCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }
        #endregion

        #region BtHidDeviceSpecificBondedDevInfoCb
        internal event EventHandler<BtHidDeviceSpecificBondedDevInfoEventArgs> BtHidDeviceSpecificBondedDevInfoCbEvent
        {
            add
            {
                if (_BtHidDeviceSpecificBondedDevInfoCbRequest == null)
                {
                    RegisterBtHidDeviceSpecificBondedDevInfoCb();
                }
                _BtHidDeviceSpecificBondedDevInfoCbRequest += value;
            }
            remove
            {
                _BtHidDeviceSpecificBondedDevInfoCbRequest -= value;
                if (_BtHidDeviceSpecificBondedDevInfoCbRequest == null)
                {
                    UnregisterBtHidDeviceSpecificBondedDevInfoCb();
                }
            }
        }

        public void RegisterBtHidDeviceSpecificBondedDevInfoCb()
        {
            // remote_address is passed on as the raw native pointer it arrives as. No conversion
            // to a managed string happens in this method.
            _BtHidSpecificBondedDevInfoCb = new Interop.Bluetooth.BtHidSpecificBondedDevInfoCb(
                (IntPtr remote_address, ref HidDeviceInfoStruct hid_info, IntPtr user_data) =>
                {
                    if (_BtHidDeviceSpecificBondedDevInfoCbRequest != null)
                    {
                        _BtHidDeviceSpecificBondedDevInfoCbRequest(null, new BtHidDeviceSpecificBondedDevInfoEventArgs(remote_address, hid_info));
                    }
                });
            var ret = Interop.Bluetooth.BtHidSetHidSpecificBondedDevInfoCb(_BtHidSpecificBondedDevInfoCb, IntPtr.Zero);
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to set RegisterBtHidDeviceSpecificBondedDevInfoCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }

        public static void UnregisterBtHidDeviceSpecificBondedDevInfoCb()
        {
            // The native unset function name is used as it stands. Unlike the other regions, the
            // log text names that native function rather than this method.
            var ret = Interop.Bluetooth.BtHidUnsetHidSepcificBondedDevInfoCb();
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to unset BtHidUnsetHidSepcificBondedDevInfoCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }
        #endregion

        #region BtHidSetMobileRcDataReceiveCb
        internal event EventHandler<BtHidSetMobileRcDataReceiveEventArgs> BtHidSetMobileRcDataReceiveEvent
        {
            add
            {
                // The event name carries Set while the Register and Unregister methods do not, but
                // they form the same pair as in the other regions.
                if (_BtHidSetMobileRcDataReceiveRequest == null)
                {
                    RegisterBtHidMobileRcDataReceiveCb();
                }
                _BtHidSetMobileRcDataReceiveRequest += value;
            }
            remove
            {
                _BtHidSetMobileRcDataReceiveRequest -= value;
                if (_BtHidSetMobileRcDataReceiveRequest == null)
                {
                    UnregisterBtHidMobileRcDataReceiveCb();
                }
            }
        }

        public void RegisterBtHidMobileRcDataReceiveCb()
        {
            // The mobile RC data struct arrives by reference and is given directly to the event
            // args constructor while the callback is still running.
            _BtHidMobileRcDataReceiveCb = new Interop.Bluetooth.BtHidMobileRcDataReceiveCb(
            (ref BtHidMobileRcDataStruct mobile_rc_data, IntPtr UserData) =>
            {
                if (_BtHidSetMobileRcDataReceiveRequest != null)
                {
                    _BtHidSetMobileRcDataReceiveRequest(null, new BtHidSetMobileRcDataReceiveEventArgs(mobile_rc_data));
                }
            });
            var ret = Interop.Bluetooth.BtHidSetMobileRcDataReceiveCb(_BtHidMobileRcDataReceiveCb, IntPtr.Zero);
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to set RegisterBtHidMobileRcDataReceiveCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }

        public static void UnregisterBtHidMobileRcDataReceiveCb()
        {
            var ret = Interop.Bluetooth.BtHidUnsetMobileRcDataReceiveCb();
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to unset UnregisterBtHidMobileRcDataReceiveCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }
        #endregion

        #region BtHidNotifyBatteryStatusReceivedCb
        internal event EventHandler<BtHidNotifyBatteryStatusReceivedEventArgs> BtHidNotifyBatteryStatusReceivedEvent
        {
            add
            {
                if (_BtHidNotifyBatteryStatusReceivedRequest == null)
                {
                    // The Register and Unregister methods for this event carry Set in their names,
                    // but they are driven by the accessors exactly as the others are.
                    RegisterBtHidSetBatteryStatusReceiveCb();
                }
                _BtHidNotifyBatteryStatusReceivedRequest += value;
            }
            remove
            {
                _BtHidNotifyBatteryStatusReceivedRequest -= value;
                if (_BtHidNotifyBatteryStatusReceivedRequest == null)
                {
                    UnregisterBtHidSetBatteryStatusReceiveCb();
                }
            }
        }

        public void RegisterBtHidSetBatteryStatusReceiveCb()
        {
            // The battery status struct arrives by reference and is handed straight to the event
            // args, with nothing read or checked here.
            _BtHidNotifyBatteryStatusReceivedCb = new Interop.Bluetooth.BtHidNotifyBatteryStatusReceivedCb(
            (ref BtHidBatteryStatusInfoStruct battery_status, IntPtr UserData) =>
            {
                if (_BtHidNotifyBatteryStatusReceivedRequest != null)
                {
                    _BtHidNotifyBatteryStatusReceivedRequest(null, new BtHidNotifyBatteryStatusReceivedEventArgs(battery_status));
                }
            });
            var ret = Interop.Bluetooth.BtHidSetBatteryStatusReceiveCb(_BtHidNotifyBatteryStatusReceivedCb, IntPtr.Zero);
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to set RegisterBtHidSetBatteryStatusReceiveCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }

        public static void UnregisterBtHidSetBatteryStatusReceiveCb()
        {
            var ret = Interop.Bluetooth.BtHidUnsetBatteryStatusReceiveCb();
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to unset UnregisterBtHidSetBatteryStatusReceiveCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }
        #endregion

        #region BtHidSmartRcFwUpdateStatusCb
        internal event EventHandler<BtHidSmartRcFwUpdateStatusEventArgs> BtHidSmartRcFwUpdateStatusEvent
        {
            add
            {
                if (_BtHidSmartRcFwUpdateStatusRequest == null)
                {
                    RegisterBtHidSmartRcFwUpdateStatusCb();
                }
                _BtHidSmartRcFwUpdateStatusRequest += value;
            }
            remove
            {
                _BtHidSmartRcFwUpdateStatusRequest -= value;
                if (_BtHidSmartRcFwUpdateStatusRequest == null)
                {
                    UnregisterBtHidSmartRcFwUpdateStatusCb();
                }
            }
        }

        public void RegisterBtHidSmartRcFwUpdateStatusCb()
        {
            // result and progress arrive as plain values. Because progress is a byte, handlers see
            // it only in the range 0 to 255, as passed through unchanged.
            _BtHidSmartRcFwUpdateStatusCb = new Interop.Bluetooth.BtHidSmartRcFwUpdateStatusCb(
            (int result, byte progress, IntPtr user_data) =>
            {
                if (_BtHidSmartRcFwUpdateStatusRequest != null)
                {
                    _BtHidSmartRcFwUpdateStatusRequest(null, new BtHidSmartRcFwUpdateStatusEventArgs(result, progress));
                }
            });
            // Same success rule as the other registrations: only a return of 0 is treated as
            // success.
            var ret = Interop.Bluetooth.BtHidSetSmartRcFwUpdateStatusCb(_BtHidSmartRcFwUpdateStatusCb, IntPtr.Zero);
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to set RegisterBtHidSmartRcFwUpdateStatusCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }

        public static void UnregisterBtHidSmartRcFwUpdateStatusCb()
        {
            var ret = Interop.Bluetooth.BtHidUnsetSmartRcFwUpdateStatusCb();
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to unset UnregisterBtHidSmartRcFwUpdateStatusCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }
        #endregion

        #region BtHidMbrReturnReceiveCb
        internal event EventHandler<BtHidMbrReturnReceiveEventArgs> BtHidMbrReturnReceiveEvent
        {
            add
            {
                if (_BtHidMbrReturnReceiveRequest == null)
                {
                    RegisterBtHidMbrReturnReceiveCb();
                }
                _BtHidMbrReturnReceiveRequest += value;
            }
            remove
            {
                _BtHidMbrReturnReceiveRequest -= value;
                if (_BtHidMbrReturnReceiveRequest == null)
                {
                    UnregisterBtHidMbrReturnReceiveCb();
                }
            }
        }

        public void RegisterBtHidMbrReturnReceiveCb()
        {
            // The struct named mbr_return is forwarded to the event args as received.
            _BtHidMbrReturnReceiveCb = new Interop.Bluetooth.BtHidMbrReturnReceiveCb(
            (ref BtHidMbrReturnStruct mbr_return, IntPtr user_data) =>
            {
                if (_BtHidMbrReturnReceiveRequest != null)
                {
                    _BtHidMbrReturnReceiveRequest(null, new BtHidMbrReturnReceiveEventArgs(mbr_return));
                }
            });
            var ret = Interop.Bluetooth.BtHidSetMbrReturnReceiveCb(_BtHidMbrReturnReceiveCb, IntPtr.Zero);
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to set RegisterBtHidMbrReturnReceiveCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }

        public static void UnregisterBtHidMbrReturnReceiveCb()
        {
            var ret = Interop.Bluetooth.BtHidUnsetMbrReturnReceiveCb();
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to unset UnregisterBtHidMbrReturnReceiveCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }
        #endregion

        #region BtHidSensorDataReceiveCb
        internal event EventHandler<BtHidSensorDataReceiveEventArgs> BtHidSensorDataReceiveEvent
        {
            add
            {
                if (_BtHidSensorDataReceiveRequest == null)
                {
                    RegisterBtHidSensorDataReceiveCb();
                }
                _BtHidSensorDataReceiveRequest += value;
            }
            remove
            {
                _BtHidSensorDataReceiveRequest -= value;
                if (_BtHidSensorDataReceiveRequest == null)
                {
                    UnregisterBtHidSensorDataReceiveCb();
                }
            }
        }

        public void RegisterBtHidSensorDataReceiveCb()
        {
            // Sensor data is forwarded per native call, and one EventArgs object is allocated for
            // each notification that has a handler attached.
            _BtHidSensorDataReceiveCb = new Interop.Bluetooth.BtHidSensorDataReceiveCb(
            (ref SmartRcSensorDataStruct sensor_data, IntPtr user_data) =>
            {
                if (_BtHidSensorDataReceiveRequest != null)
                {
                    _BtHidSensorDataReceiveRequest(null, new BtHidSensorDataReceiveEventArgs(sensor_data));
                }
            });
            var ret = Interop.Bluetooth.BtHidSetSensorDataReceiveCb(_BtHidSensorDataReceiveCb, IntPtr.Zero);
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to set RegisterBtHidSensorDataReceiveCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }

        public static void UnregisterBtHidSensorDataReceiveCb()
        {
            var ret = Interop.Bluetooth.BtHidUnsetSensorDataReceiveCb();
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to unset UnregisterBtHidSensorDataReceiveCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }
        #endregion

        #region BtHidNotifySmartRcSendCmdStatusCb
        internal event EventHandler<BtHidNotifySmartRcSendCmdStatusEventArgs> BtHidNotifySmartRcSendCmdStatusEvent
        {
            add
            {
                if (_BtHidNotifySmartRcSendCmdStatusRequest == null)
                {
                    RegisterBtHidNotifySmartRcSendCmdStatusCb();
                }
                _BtHidNotifySmartRcSendCmdStatusRequest += value;
            }
            remove
            {
                _BtHidNotifySmartRcSendCmdStatusRequest -= value;
                if (_BtHidNotifySmartRcSendCmdStatusRequest == null)
                {
                    UnregisterBtHidNotifySmartRcSendCmdStatusCb();
                }
            }
        }

        public void RegisterBtHidNotifySmartRcSendCmdStatusCb()
        {
            // This notification carries only an int result and no payload struct, so the event
            // args are built from that single value.
            _BtHidNotifySmartRcSendCmdStatusCb = new Interop.Bluetooth.BtHidNotifySmartRcSendCmdStatusCb(
            (int result, IntPtr user_data) =>
            {
                if (_BtHidNotifySmartRcSendCmdStatusRequest != null)
                {
                    _BtHidNotifySmartRcSendCmdStatusRequest(null, new BtHidNotifySmartRcSendCmdStatusEventArgs(result));
                }
            });
            var ret = Interop.Bluetooth.BtHidSetSmartRcSendCmdStatusCb(_BtHidNotifySmartRcSendCmdStatusCb, IntPtr.Zero);
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to set RegisterBtHidNotifySmartRcSendCmdStatusCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }

        public static void UnregisterBtHidNotifySmartRcSendCmdStatusCb()
        {
            var ret = Interop.Bluetooth.BtHidUnsetSmartRcSendCmdStatusCb();
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to unset UnregisterBtHidNotifySmartRcSendCmdStatusCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }
        #endregion

        #region BtHidSmartRcTputModeCb
        internal event EventHandler<BtHidSmartRcTputModeEventArgs> BtHidSmartRcTputModeEvent
        {
            add
            {
                if (_BtHidSmartRcTputModeRequest == null)
                {
                    // The accessors call methods named with RequestCb, which pair with this event
                    // in the same first-add and last-remove way.
                    RegisterBtHidSmartRcTputModeRequestCb();
                }
                _BtHidSmartRcTputModeRequest += value;
            }
            remove
            {
                _BtHidSmartRcTputModeRequest -= value;
                if (_BtHidSmartRcTputModeRequest == null)
                {
                    UnregisterBtHidSmartRcTputModeRequestCb();
                }
            }
        }

        public void RegisterBtHidSmartRcTputModeRequestCb()
        {
            // The throughput data struct is forwarded by reference into the event args as
            // received.
            _BtHidSmartRcTputModeCb = new Interop.Bluetooth.BtHidSmartRcTputModeCb(
            (ref SmartRcThroughputDataStruct tput_data, IntPtr user_data) =>
            {
                if (_BtHidSmartRcTputModeRequest != null)
                {
                    _BtHidSmartRcTputModeRequest(null, new BtHidSmartRcTputModeEventArgs(tput_data));
                }
            });
            var ret = Interop.Bluetooth.BtHidSetSmartRcTputModeCb(_BtHidSmartRcTputModeCb, IntPtr.Zero);
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to set RegisterBtHidSmartRcTputModeRequestCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }

        public static void UnregisterBtHidSmartRcTputModeRequestCb()
        {
            var ret = Interop.Bluetooth.BtHidUnsetSmartRcTputModeCb();
            if (ret != 0)
            {
                Log.Error("BTCSAPI", "Failed to unset UnregisterBtHidSmartRcTputModeRequestCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Set once by Dispose(bool); every later call returns early without doing anything.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Empty because nothing is registered at construction; native callbacks are set lazily
        /// from the event add accessors.
        /// </summary>
        private BluetoothProductHidImpl()
        {

        }

        /// <summary>
        /// Runs only when Dispose was never called, since Dispose suppresses finalization. It
        /// passes false so that no managed objects are touched during finalization.
        /// </summary>
        ~BluetoothProductHidImpl()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Prevents the finalizer from running Dispose(false) again after an explicit disposal.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            // This branch is empty, so in both paths disposal only marks the instance disposed.
            if (disposing)
            {
            }

            disposed = true;
        }
        #endregion Dispose
    }
}
