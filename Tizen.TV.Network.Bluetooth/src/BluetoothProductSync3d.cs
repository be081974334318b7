using System;
using System.Linq;
using Tizen;
using Tizen.Network.Bluetooth;



namespace Tizen.TV.Network.Bluetooth
{
    /// <summary>
    /// BluetoothProductSync3d
    /// </summary>
    public class BluetoothProductSync3d
    {

        /// <summary>
        /// This function intializes the bluetooth 3d sync backend.
        /// </summary>
        /// <remarks>
        /// This function internally connects 3d-sync interface within 
        /// bluetooth backend using the Eina Ecore, and initializes the 3d-sync. <br />
        /// It also connects to the right bluetooth sync daemon after acquiring 
        /// the bluetooth module.
        /// </remarks>
        /// <exception cref = "ArgumentException">InvalidArgument, ServiceNotAvailable</exception>
        /// <exception cref = "InvalidOperationException">NotEnabled, NotInitialized, InvalidContext</exception>
        /// <exception cref = "InternalException">OutOfMemory, Unknown</exception>
        /// <seealso cref = "Tizen.TV.Network.Bluetooth.BluetoothProductSync3d.BtSync3dDeinit" />
        /// <include file="../Documents/BluetoothProductSync3d.xml" path="BluetoothProduct/BtSync3dInit/*"/>   
        public static void BtSync3dInit()
        {
            // Every public call checks the adapter first. When Bluetooth is off, the native layer
            // is not called at all and NotEnabled is raised instead.
            if(BluetoothProductAdapter.IsBluetoothEnabled)
            {
                int ret = Interop.Bluetooth.BtSync3dInit();
                // Any nonzero native result is logged and turned into an exception, so a call that
                // returns normally has succeeded.
                if(BluetoothError.None != (BluetoothError)ret)
                {
                    Log.Error("BTCSAPI", "Failed to BtSync3dInit, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                // NotEnabled is raised here without touching the native 3D sync layer.
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// This function deintializes the bluetooth 3D sync backend.
        /// </summary>
        /// <remarks>
        /// This function internally disconnects 3D-sync interface within bluetooth backend, and deinitializes the 3D-sync.
        /// </remarks>
        /// <exception cref = "ArgumentException">InvalidArgument, ServiceNotAvailable</exception>
        /// <exception cref = "InvalidOperationException">NotEnabled, NotInitialized, InvalidContext</exception>
        /// <exception cref = "InternalException">OutOfMemory, Unknown</exception>
        /// <seealso cref = "Tizen.TV.Network.Bluetooth.BluetoothProductSync3d.BtSync3dInit" />
        /// <include file="../Documents/BluetoothProductSync3d.xml" path="BluetoothProduct/BtSync3dDeinit/*"/>
        public static void BtSync3dDeinit()
        {
            // Deinit also requires the adapter to be enabled. Once Bluetooth is off, this call
            // raises NotEnabled and the native deinit is not reached.
            if(BluetoothProductAdapter.IsBluetoothEnabled)
            {
                int ret = Interop.Bluetooth.BtSync3dDeinit();
                if(BluetoothError.None != (BluetoothError)ret)
                {
                    Log.Error("BTCSAPI","Failed to BtSync3dDeinit, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }
        
        /// <summary>
        /// This function sets on-off of sync data broadcasting
        /// </summary>
        /// <remarks>
        /// This function invokes the set bluetooth 3D sync broadcasting on off function. <br />
        /// Sync data broadcasting controls broadcasting synchronization data between TV and remote.  
        /// </remarks>
        /// <exception cref = "ArgumentException">InvalidArgument, ServiceNotAvailable</exception>
        /// <exception cref = "InvalidOperationException">NotEnabled, NotInitialized, InvalidContext</exception>
        /// <exception cref = "InternalException">OutOfMemory, Unknown</exception>
        /// <param name="on_off">True to boardcasting on, false to broadcasting off</param>
        /// <include file="../Documents/BluetoothProductSync3d.xml" path="BluetoothProduct/BtSync3dBroadcastOnOff/*"/>
        public static void BtSync3dBroadcastOnOff(bool on_off)
        {
            if(BluetoothProductAdapter.IsBluetoothEnabled)
            {
                int ret = Interop.Bluetooth.BtSync3dBroadcastOnOff(on_off);
                if(BluetoothError.None != (BluetoothError)ret)
                {
                    Log.Error("BTCSAPI","Failed to BtSync3dBroadcastOnOff, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }
        

        /// <summary>
        /// Called when a subscriber joined the sync3d service using BtSync3dAccept() function.
        /// </summary>
        /// <remarks>
        /// addr Bluetooth device address of subscriber joined the sync3d service/n
        /// ret Response of bluetooth application (true or false) /n
        /// This event is triggered when some one joined the sync3d service using BtSync3dAccept() function. 
        /// </remarks>
        /// <exception cref = "ArgumentException">InvalidArgument, ServiceNotAvailable</exception>
        /// <exception cref = "InvalidOperationException">NotEnabled, NotInitialized, InvalidContext</exception>
        /// <exception cref = "InternalException">OutOfMemory, Unknown</exception>
        /// <include file="../Documents/BluetoothProductSync3d.xml" path="BluetoothProduct/_BtSync3dAssociationNotifiedCbEvent/*"/>
        public static event EventHandler<BtSync3dAssociationNotifiedCbEventArgs> _BtSync3dAssociationNotifiedCbEvent
        {
            add
            {
                // Subscription is forwarded to the shared instance. It sets the native callback on
                // the first add and unsets it on the last remove, so every subscriber in the
                // process shares one native registration.
                BluetoothProductSync3dImpl.Instance.BtSync3dAssociationNotifiedCbEvent += value;
            }
            remove
            {
                BluetoothProductSync3dImpl.Instance.BtSync3dAssociationNotifiedCbEvent -= value;
            }
        }
        
        /// <summary>
        /// Called when an event is triggered in bluetooth audio
        /// </summary>
        /// <remarks>
        /// frame_period_info Information of sync period event /n
        /// event_type Type of sync period event 
        /// </remarks>
        /// <exception cref = "ArgumentException">InvalidArgument, ServiceNotAvailable</exception>
        /// <exception cref = "InvalidOperationException">NotEnabled, NotInitialized, InvalidContext</exception>
        /// <exception cref = "InternalException">OutOfMemory, Unknown</exception>
        /// <include file="../Documents/BluetoothProductSync3d.xml" path="BluetoothProduct/_BtSync3dEventCbEvent/*"/>
        public static event EventHandler<BtSync3dEventCbEventArgs> _BtSync3dEventCbEvent
        {
            add
            {
                // Subscription is forwarded to the shared instance, which sets the native event
                // callback on the first add and unsets it on the last remove.
                BluetoothProductSync3dImpl.Instance.BtSync3dEventCbEvent += value;
            }
            remove
            {
                BluetoothProductSync3dImpl.Instance.BtSync3dEventCbEvent -= value;
            }
        }
        
        /// <summary>
        /// This function sets duty for sync3d broadcasting
        /// </summary>
        /// <remarks>
        /// This function sets value of duty cycle ratio for broadcasting /n
        /// related to 3D sync basic frame period. /n
        /// Sync3d basic frame rate will be changed from 120Hz to 100Hz /n by invoking SERVICE_GAME in TV sync support service. /n
        /// In that case, duty should be changed corresponding to the frame rate (100Hz) /n
        /// If frame rate is changed to 120Hz by stopping SERVICE_GAME,  /n
        /// Duty will be reset to the default value. /n
        /// Duty needs to be modified depending on the sync3d version. /n 
        /// Please refer to the bluetooth 3d sync protocol specification /n
        /// =================================================== /n
        ///  ON time (ms)              |    OFF time (ms) /n
        ///  3.667 (3DTV broadcasting) |    4.4 (TX PIN on) /n
        ///  =================================================== /n
        ///  ON time                   |    OFF time /n
        ///  3.667 + 2.282 * duty(%)   |    4.4 (TX PIN on) /n
        /// </remarks>
        /// <exception cref = "ArgumentException">InvalidArgument, ServiceNotAvailable</exception>
        /// <exception cref = "InvalidOperationException">NotEnabled, NotInitialized, InvalidContext</exception>
        /// <exception cref = "InternalException">OutOfMemory, Unknown</exception>
        /// <param name="duty">Duty value of broadcasting cycle</param>
        /// <include file="../Documents/BluetoothProductSync3d.xml" path="BluetoothProduct/BtSync3dSetDutyForBroadcast/*"/>
        public static void BtSync3dSetDutyForBroadcast(short duty)
        {
            if(BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // The value goes to native code unchanged. No range is checked on the managed
                // side, so an out-of-range duty can only be rejected by the native result.
                int ret = Interop.Bluetooth.BtSync3dSetDutyForBroadcast(duty);
                if(BluetoothError.None != (BluetoothError)ret)
                {
                    Log.Error("BTCSAPI","Failed to BtSync3dSetDutyForBroadcast, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }
        
        /// <summary>
        /// This function sets start broadcast delay related to vsync for 3d sync
        /// </summary>
        /// <remarks>
        /// This function sets start broadcast delay of offset of starting boardcading /n
        /// It also includes various factor of delay /n
        /// including processing time of OFF callback for pin control /n
        /// TV input source change/n 
        /// TV channel change/n 
        /// etc/n 
        /// delay needs to be modified depending on the sync3d version. /n 
        /// Please refer to the bluetooth 3d sync protocol specification
        /// </remarks>
        /// <exception cref = "ArgumentException">InvalidArgument, ServiceNotAvailable</exception>
        /// <exception cref = "InvalidOperationException">NotEnabled, NotInitialized, InvalidContext</exception>
        /// <exception cref = "InternalException">OutOfMemory, Unknown</exception>
        /// <param name="delay">Delay value for broadcasting delay</param>
        /// <include file="../Documents/BluetoothProductSync3d.xml" path="BluetoothProduct/BtSync3dSetDelayForBroadcast/*"/>
        public static void BtSync3dSetDelayForBroadcast(short delay)
        {
            if(BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // The delay is passed through unchanged, with no range check here.
                int ret = Interop.Bluetooth.BtSync3dSetDelayForBroadcast(delay);
                if(BluetoothError.None != (BluetoothError)ret)
                {
                    Log.Error("BTCSAPI","Failed to BtSync3dSetDelayForBroadcast, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }
        
        /// <summary>
        /// This function sets dtv mode (TV as a hub device or not)
        /// </summary>
        /// <remarks>
        /// This function is used to specify working mode between TV to TV. /n
        /// TV can operate not only in main mode, but also sub mode or relay mode./n
        /// Main mode : it will have only one TV. /n
        /// Sub mode : if has more then one TV and take mode as the sub mode, /n
        /// it will operate as not a hub unit but a subscriber unit. /n
        /// Relay mode : if has more then one TV and take mode as the relay mode, /n
        /// it will operate as a hub unit but also a subscriber unit. /n
        /// If TV works as a sub mode, just only bluetooth audio support can be operated within TV. /n
        /// If TV works as a relay mode, bluetooth audio support can be operated with or without help of TV. /n
        /// </remarks>
        /// <exception cref = "ArgumentException">InvalidArgument, ServiceNotAvailable</exception>
        /// <exception cref = "InvalidOperationException">NotEnabled, NotInitialized, InvalidContext</exception>
        /// <exception cref = "InternalException">OutOfMemory, Unknown</exception>
        /// <param name="mode">Mode of DTV</param>
        /// <param name="master_bd_address">Bluetooth device address of the sink device</param>
        /// <include file="../Documents/BluetoothProductSync3d.xml" path="BluetoothProduct/BtSync3dSetDtvMode/*"/>
        public static void BtSync3dSetDtvMode(Sync3dDtvMode mode, string master_bd_address)
        {
            if(BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // The mode and address go to native code as given. The address is not checked for
                // null or format here.
                int ret = Interop.Bluetooth.BtSync3dSetDtvMode(mode, master_bd_address);
                if(BluetoothError.None != (BluetoothError)ret)
                {
                    Log.Error("BTCSAPI","Failed to BtSync3dSetDtvMode, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }
        
        /// <summary>
        /// This function sets on-off of pairing mode (normal / proximity rssi)
        /// </summary>
        /// <remarks>
        /// Pairing mode should be equal to normal mode or proximity rssi mode /n 
        /// the call back function for pairing mode can control the rssi strength filtering level/n
        /// normal mode : regardless filtering level of remote RSSI strength, all remotes can be paired/n
        /// proximity rssi mode : more than -85dBm of beacon can be filtered/n
        /// </remarks>
        /// <exception cref = "ArgumentException">InvalidArgument, ServiceNotAvailable</exception>
        /// <exception cref = "InvalidOperationException">NotEnabled, NotInitialized, InvalidContext</exception>
        /// <exception cref = "InternalException">OutOfMemory, Unknown</exception>
        /// <param name="on_off">True to on, false to off</param>
        /// <seealso cref = "Tizen.TV.Network.Bluetooth.BluetoothProductSync3d.BtSync3dSetRssiForProximityPairing" />
        /// <include file="../Documents/BluetoothProductSync3d.xml" path="BluetoothProduct/BtSync3dSetPairingMode/*"/>
        public static void BtSync3dSetPairingMode(bool on_off)
        {
            if(BluetoothProductAdapter.IsBluetoothEnabled)
            {
                int ret = Interop.Bluetooth.BtSync3dSetPairingMode(on_off);
                if(BluetoothError.None != (BluetoothError)ret)
                {
                    Log.Error("BTCSAPI","Failed to BtSync3dSetPairingMode, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }
        
        /// <summary>
        /// This function set the view type of TV. (view type includes TV, headset and both)
        /// </summary>
        /// <remarks>
        /// BTSP_3DSYNC_VIEWTYPE_TV : it transfer data to TV only/n
        /// BTSP_3DSYNC_VIEWTYPE_HEADSET : it transfer data to Hedaset only/n
        /// BTSP_3DSYNC_VIEWTYPE_BOTH : it transfer data to both, TV and Hedaset/n
        /// </remarks>
        /// <exception cref = "ArgumentException">InvalidArgument, ServiceNotAvailable</exception>
        /// <exception cref = "InvalidOperationException">NotEnabled, NotInitialized, InvalidContext</exception>
        /// <exception cref = "InternalException">OutOfMemory, Unknown</exception>
        /// <param name="view_type">Type of the view</param>
        /// <include file="../Documents/BluetoothProductSync3d.xml" path="BluetoothProduct/BtSync3dSetViewType/*"/>
        public static void BtSync3dSetViewType(Sync3dViewType view_type)
        {
            if(BluetoothProductAdapter.IsBluetoothEnabled)
            {
                int ret = Interop.Bluetooth.BtSync3dSetViewType(view_type);
                if(BluetoothError.None != (BluetoothError)ret)
                {
                    Log.Error("BTCSAPI","Failed to BtSync3dSetViewType, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }
        
        /// <summary>
        /// This function sets on-off of dual audio mode
        /// </summary>
        /// <remarks>
        /// If this function is set to on mode, /n
        /// this function turns on PIN for 3d dual audio support /n
        /// If this function is set to off mode, /n
        /// this function turns off PIN for 3d dual audio support. /n
        /// </remarks>
        /// <exception cref = "ArgumentException">InvalidArgument, ServiceNotAvailable</exception>
        /// <exception cref = "InvalidOperationException">NotEnabled, NotInitialized, InvalidContext</exception>
        /// <exception cref = "InternalException">OutOfMemory, Unknown</exception>
        /// <param name="on_off">On or off</param>
        /// <include file="../Documents/BluetoothProductSync3d.xml" path="BluetoothProduct/BtSync3dSetDualAudioMode/*"/>
        public static void BtSync3dSetDualAudioMode(bool on_off)
        {
            if(BluetoothProductAdapter.IsBluetoothEnabled)
            {
                int ret = Interop.Bluetooth.BtSync3dSetDualAudioMode(on_off);
                if(BluetoothError.None != (BluetoothError)ret)
                {
                    Log.Error("BTCSAPI","Failed to BtSync3dSetDualAudioMode, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }
        
        /// <summary>
        /// This function returns sync period value
        /// </summary>
        /// <remarks>
        /// This function returns big endian value. /n
        /// Type casting of pointer is required by the application. /n
        /// ex) uint32_t sync_period = *((uint32_t *)period); /n
        /// if it returns on signed 16 bits value /n
        /// pattern of data will be in order of 00, 01, 02, 03 ... 17, 18 /n
        /// </remarks>
        /// <exception cref = "ArgumentException">InvalidArgument, ServiceNotAvailable</exception>
        /// <exception cref = "InvalidOperationException">NotEnabled, NotInitialized, InvalidContext</exception>
        /// <exception cref = "InternalException">OutOfMemory, Unknown</exception>
        /// <param name="sync_period">Sync period</param>
        /// <include file="../Documents/BluetoothProductSync3d.xml" path="BluetoothProduct/BtSync3dGetSyncPeriod/*"/>
        public static void BtSync3dGetSyncPeriod(ref IntPtr sync_period)
        {
            if(BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // Native code writes the pointer through this ref. The caller reads the bytes
                // behind it; this method neither reads nor copies them.
                int ret = Interop.Bluetooth.BtSync3dGetSyncPeriod(ref sync_period);
                if(BluetoothError.None != (BluetoothError)ret)
                {
                    Log.Error("BTCSAPI","Failed to BtSync3dGetSyncPeriod, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }
        
        /// <summary>
        /// This function sets RSSI value for proximity check
        /// </summary>
        /// <remarks>
        /// Some TV models have device specific RSSI level value to check proximity. /n
        /// For example, if TV has a small output strength, distance error of small RSSI level might occur in bluetooth audio. /n
        /// In that case, RSSI value can be modified by this function. /n
        /// Default pairing RSSI value is -85dBm.  /n
        /// </remarks>
        /// <exception cref = "ArgumentException">InvalidArgument, ServiceNotAvailable</exception>
        /// <exception cref = "InvalidOperationException">NotEnabled, NotInitialized, InvalidContext</exception>
        /// <exception cref = "InternalException">OutOfMemory, Unknown</exception>
        /// <param name="rssi">RSSI value for proximety check</param>
        /// <seealso cref = "Tizen.TV.Network.Bluetooth.BluetoothProductSync3d.BtSync3dSetPairingMode" />
        /// <include file="../Documents/BluetoothProductSync3d.xml" path="BluetoothProduct/BtSync3dSetRssiForProximityPairing/*"/>
        public static void BtSync3dSetRssiForProximityPairing(short rssi)
        {
            if(BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // The RSSI value is passed through unchanged, with no range check here.
                int ret = Interop.Bluetooth.BtSync3dSetRssiForProximityPairing(rssi);
                if(BluetoothError.None != (BluetoothError)ret)
                {
                    Log.Error("BTCSAPI","Failed to BtSync3dSetRssiForProximityPairing, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }
        
        /// <summary>
        /// This function sets on-off of vsync catching
        /// </summary>
        /// <remarks>
        /// If it is turned to off, vsync catching will be failed. /n
        /// Vsync catching sets duty to max (99 %) and reset pin_overflow protection function
        /// </remarks>
        /// <exception cref = "ArgumentException">InvalidArgument, ServiceNotAvailable</exception>
        /// <exception cref = "InvalidOperationException">NotEnabled, NotInitialized, InvalidContext</exception>
        /// <exception cref = "InternalException">OutOfMemory, Unknown</exception>
        /// <param name="on_off">True to vsync catching on, false to vsync catching off</param>
        /// <include file="../Documents/BluetoothProductSync3d.xml" path="BluetoothProduct/BtSync3dSetVsyncDetect/*"/>
        public static void BtSync3dSetVsyncDetect(bool on_off)
        {
            if(BluetoothProductAdapter.IsBluetoothEnabled)
            {
                int ret = Interop.Bluetooth.BtSync3dSetVsyncDetect(on_off);
                if(BluetoothError.None != (BluetoothError)ret)
                {
                    Log.Error("BTCSAPI","Failed to BtSync3dSetVsyncDetect, Error - " + (BluetoothError)ret);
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
    /// Provides data for the BtSync3dAssociationNotifiedCbEvent event.
    /// </summary>
    public class BtSync3dAssociationNotifiedCbEventArgs : EventArgs
    {
        /// <summary>
        /// Only the raw pointer is kept. Nothing in this class reads or copies the data it points
        /// to.
        /// </summary>
        IntPtr _associated_notified_info;
        internal BtSync3dAssociationNotifiedCbEventArgs(IntPtr associated_notified_info)
        {
            _associated_notified_info = associated_notified_info;
        }
        ///<summary>
        /// Associated_notified_info of event received from bluettoh remote
        ///</summary>
        public IntPtr associated_notified_info
        {
            get
            {
                return _associated_notified_info;
            }
        }
    }
    /// <summary>
    /// Provides data for the BtSync3dEventCbEvent event.
    /// </summary>
    public class BtSync3dEventCbEventArgs : EventArgs
    {
        /// <summary>
        /// Only the raw pointer and the event type are kept. The data behind the pointer is neither
        /// read nor copied here.
        /// </summary>
        IntPtr _frame_period_info;
        Sync3dEventType _event_type;
        internal BtSync3dEventCbEventArgs(IntPtr frame_period_info, Sync3dEventType event_type)
        {
            _frame_period_info = frame_period_info;
            _event_type = event_type;
        }
        ///<summary>
        /// Determine an event for bluetooth 3D sync period
        ///</summary>
        public IntPtr frame_period_info
        {
            get
            {
                return _frame_period_info;
            }
        }
        ///<summary>
        /// Determine type of event for bluetooth 3D sync period
        ///</summary>
        public Sync3dEventType event_type
        {
            get
            {
                return _event_type;
            }
        }
    }

    internal class BluetoothProductSync3dImpl : IDisposable
    {   
        /// <summary>
        /// These fields keep the delegates handed to native code reachable. Without them the
        /// garbage collector could collect a delegate while native code still holds its function
        /// pointer, and the next native callback would call into a collected delegate.
        /// </summary>
        Interop.Bluetooth.BtSync3dAssociationNotifiedCb _BtSync3dAssociationNotifiedCb;
        Interop.Bluetooth.BtSync3dEventCb _BtSync3dEventCb;
        
        private EventHandler<BtSync3dAssociationNotifiedCbEventArgs> _BtSync3dAssociationNotifiedCbRequest;
        internal event EventHandler<BtSync3dAssociationNotifiedCbEventArgs> BtSync3dAssociationNotifiedCbEvent
          {
            add
            {
                // The native callback is set only when the first managed handler arrives. If
                // registration throws, the handler below is never added, so the list stays null
                // and the next add tries to register again.
                if (_BtSync3dAssociationNotifiedCbRequest == null)
                {
                    RegisterBtSync3dAssociationNotifiedCb();
                }
                _BtSync3dAssociationNotifiedCbRequest += value;
            }
            remove
            {
                _BtSync3dAssociationNotifiedCbRequest -= value;
                // The native callback is unset only when the last managed handler is gone. The
                // handler is taken out before the unset call, so if the unset throws, the handler
                // is already removed while the native callback may still be set.
                if (_BtSync3dAssociationNotifiedCbRequest == null)
                {
                    UnregisterBtSync3dAssociationNotifiedCb();
                }
            }
        
          }
        
        public void RegisterBtSync3dAssociationNotifiedCb()
         {
             // A new delegate is built on each registration and stored in the field before it goes
             // to native code, so it stays alive for as long as the native side may call it.
             _BtSync3dAssociationNotifiedCb = (callback, UserData) =>
             {
                 // The handler list is checked on every callback because native code can still
                 // call in after the last handler was removed, for example when the unset call
                 // failed. With no handlers the event is dropped.
                 if (_BtSync3dAssociationNotifiedCbRequest != null)
                 {
                     // Handlers always get a null sender, since the public events are static. The
                     // pointer from native code is passed on without being read.
                     _BtSync3dAssociationNotifiedCbRequest(null, new BtSync3dAssociationNotifiedCbEventArgs(callback));
                 }
             };
             // IntPtr.Zero is passed as user data. The callback does not use it and reaches the
             // handlers through the instance field it captures.
             int ret = Interop.Bluetooth.BtSync3dSetAssociationNotifiedCb(_BtSync3dAssociationNotifiedCb, IntPtr.Zero);
             if (BluetoothError.None != (BluetoothError)ret)
             {
                 Log.Error("BTCSAPI","Failed to set RegisterBtSync3dAssociationNotifiedCb, Error - " + (BluetoothError)ret);
                 BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
         }
         
         public void UnregisterBtSync3dAssociationNotifiedCb()
         {
            int ret = Interop.Bluetooth.BtSync3dUnsetAssociationNotifiedCb();
            if (BluetoothError.None != (BluetoothError)ret)
            {
                Log.Error("BTCSAPI","Failed to unset UnregisterBtSync3dAssociationNotifiedCb, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
           }
         }
        
        private EventHandler<BtSync3dEventCbEventArgs> _BtSync3dEventCbRequest;
        internal event EventHandler<BtSync3dEventCbEventArgs> BtSync3dEventCbEvent
          {
            add
            {
                // This follows the same scheme as the association event. Native registration
                // happens on the first add, and a failed registration leaves the list null so a
                // later add retries.
                if (_BtSync3dEventCbRequest == null)
                {
                    RegisterBtSync3dEvent();
                }
                _BtSync3dEventCbRequest += value;
            }
            remove
            {
                // The unset happens on the last remove, after the handler has already been taken
                // out of the list.
                _BtSync3dEventCbRequest -= value;
                if (_BtSync3dEventCbRequest == null)
                {
                    UnregisterBtSync3dEvent();
                }
            }
        
          }
        
        public void RegisterBtSync3dEvent()
         {
             _BtSync3dEventCb = (frame_period_info, event_type, UserData) =>
             {
                 // This guards against a callback that arrives while no handler is subscribed,
                 // including one that arrives after a failed unset.
                 if (_BtSync3dEventCbRequest != null)
                 {
                     _BtSync3dEventCbRequest(null, new BtSync3dEventCbEventArgs(frame_period_info, event_type));
                 }
             };
             int ret = Interop.Bluetooth.BtSync3dSetEventReceivedCb(_BtSync3dEventCb, IntPtr.Zero);
             if (BluetoothError.None != (BluetoothError)ret)
             {
                 Log.Error("BTCSAPI","Failed to set RegisterBtSync3dEvent, Error - " + (BluetoothError)ret);
                 BluetoothErrorFactory.ThrowBluetoothException(ret);
            }
         }
         
         public void UnregisterBtSync3dEvent()
         {
            int ret = Interop.Bluetooth.BtSync3dUnsetEventReceivedCb();
            if (BluetoothError.None != (BluetoothError)ret)
            {
                Log.Error("BTCSAPI","Failed to unset UnregisterBtSync3dEvent, Error - " + (BluetoothError)ret);
                BluetoothErrorFactory.ThrowBluetoothException(ret);
           }
         }
        
        /// <summary>
        /// The single instance is created when the type is initialized, so this never returns null.
        /// Every static event on the public class shares the same handler lists through it.
        /// </summary>
        internal static BluetoothProductSync3dImpl Instance
        {
            get { return _instance; }
        }
        
        private static readonly BluetoothProductSync3dImpl _instance = new BluetoothProductSync3dImpl();
        private bool disposed = false;
        
        /// <summary>
        /// The constructor is private so that only the shared instance exists.
        /// </summary>
        private BluetoothProductSync3dImpl()
        {
        
        }
        
        ~BluetoothProductSync3dImpl()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            // Dispose has already run at this point, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the flag is changed. Native callbacks set through this instance are not unset here;
        /// they stay set until the last handler of each event is removed.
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
