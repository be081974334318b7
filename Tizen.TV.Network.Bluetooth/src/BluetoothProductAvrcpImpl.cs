/*
 * Bridges native Bluetooth AVRCP notifications (media info, remote features, mute state, key
 * events, track, play position, play status and two kinds of volume change) to .NET events on one
 * shared instance. Each public event pairs a private subscriber list with a stored native callback
 * delegate. The add accessor registers the native callback through Interop.Bluetooth when the list
 * goes from empty to one handler, and the remove accessor unregisters it when the list becomes
 * empty again. The native callback wraps the native arguments in an EventArgs object and raises
 * the list with a null sender. Registration failures are logged, and only the two volume
 * registrations also pass the error code to BluetoothErrorFactory.ThrowBluetoothException.
 */
using System;

namespace Tizen.TV.Network.Bluetooth
{
    /// <summary>
    /// Exposed only through Instance, so all subscribers share one set of native registrations, and
    /// each native callback slot is set at most once per empty-to-non-empty transition of its list.
    /// </summary>
    internal class BluetoothProductAvrcpImpl : IDisposable
    {
        /// <summary>
        /// Each event/delegate pair below follows the same pattern. The event field holds the .NET
        /// handlers, and the delegate field keeps a reference to the callback handed to native code
        /// so the garbage collector does not reclaim it while native code may still invoke it.
        /// </summary>
        event EventHandler<BtAvrcpSetVolumeChangedCbEventArgs> _BtAvrcpSetVolumeChangedCbRequest = null;
        Interop.Bluetooth.BtAvrcpVolumeChangedCallback _BtAvrcpVolumeChangedCallback;

        event EventHandler<BtAvrcpCtTrackChangedEventArgs> _BtAvrcpCtTrackChangedEventArgs = null;
        Interop.Bluetooth.BtAvrcpCtTrackChangedCb _BtAvrcpCtTrackChangedCb;

        event EventHandler<BtAvrcpCtPlayPosChangedEventArgs> _BtAvrcpCtPlayPosChangedEventArgs = null;
        Interop.Bluetooth.BtAvrcpCtPlayPosChangedCb _BtAvrcpCtPlayPosChangedCb;

        event EventHandler<BtAvrcpCtPlayStatusChangedEventArgs> _BtAvrcpCtPlayStatusChangedEventArgs = null;
        Interop.Bluetooth.BtAvrcpCtPlayStatusChangedCb _BtAvrcpCtPlayStatusChangedCb;

        event EventHandler<BtAvrcpKeyEventReceivedEventArgs> _BtAvrcpKeyEventReceivedEventArgs = null;
        Interop.Bluetooth.BtAvrcpKeyEventReceivedCallback _BtAvrcpKeyEventReceivedCallback;

        event EventHandler<BtAvrcpMuteStatusChangedEventArgs> _BtAvrcpMuteStatusChangedEventArgs = null;
        Interop.Bluetooth.BtAvrcpMuteStatusChangedCallback _BtAvrcpMuteStatusChangedCallback;

        event EventHandler<BtAvrcpRemoteFeaturesEventArgs> _BtAvrcpRemoteFeaturesEventArgs = null;
        Interop.Bluetooth.BtAvrcpRemoteFeaturesCallback _BtAvrcpRemoteFeaturesCallback;

        event EventHandler<BtAvrcpCtGetMediaInfoEventArgs> _BtAvrcpCtGetMediaInfoEventArgs = null;
        Interop.Bluetooth.BtAvrcpCtGetMediaInfoCallback _BtAvrcpCtGetMediaInfoCallback;

        event EventHandler<BtAvrcpCtVolumeChangedEventArgs> _BtAvrcpCtVolumeChangedEventArgs = null;
        Interop.Bluetooth.BtAvrcpCtVolumeChangedCallback _BtAvrcpCtVolumeChangedCallback;
        /// <summary>
        /// Guards Dispose(bool) so its body runs once; nothing else in the class reads it.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Private so that _instance is the only object ever created.
        /// </summary>
        private BluetoothProductAvrcpImpl()
        {
        }

        /// <summary>
        /// Finalizer path: Dispose(false) only sets the disposed flag and releases no native
        /// registrations.
        /// </summary>
        ~BluetoothProductAvrcpImpl()
        {
            Dispose(false);
        }
        /// <summary>
        /// Because of SuppressFinalize, the finalizer does not run again after an explicit Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal static BluetoothProductAvrcpImpl Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Created once by the static initializer before first use of the type; Dispose on it does
        /// not stop later use, since no member checks the disposed flag.
        /// </summary>
        private static readonly BluetoothProductAvrcpImpl _instance = new BluetoothProductAvrcpImpl();

        //Product type AVRCP callback events:
        internal event EventHandler<BtAvrcpCtGetMediaInfoEventArgs> BtAvrcpCtGetMediaInfoEvent
        {
            // Order matters: registering before += means that, for example, the first subscriber
            // triggers RegisterBtAvrcpCtGetMediaInfoEvent while the list is still null, and a
            // second subscriber only appends. If registration fails here it is only logged, the
            // handler is still appended, and later adds do not retry because the list is no longer
            // null.
            add
            {
                if (_BtAvrcpCtGetMediaInfoEventArgs == null)
                {
                    RegisterBtAvrcpCtGetMediaInfoEvent();
                }
                _BtAvrcpCtGetMediaInfoEventArgs += value;
            }

            // Subtract first, then test: removing the last handler leaves null and triggers
            // unregistration. Removing a handler that was never added leaves the list unchanged
            // and unregisters nothing unless it was already empty.
            remove
            {
                _BtAvrcpCtGetMediaInfoEventArgs -= value;
                if (_BtAvrcpCtGetMediaInfoEventArgs == null)
                {
                    UnRegisterBtAvrcpCtGetMediaInfoEvent();
                }
            }
        }

        internal void RegisterBtAvrcpCtGetMediaInfoEvent()
        {
            // A new lambda is created and stored on each registration, replacing any previous
            // delegate reference in the field.
            _BtAvrcpCtGetMediaInfoCallback = (BtAvrcpCtMediaInfo media_info, IntPtr user_data) =>
            {
                // The field is re-read at call time, so a native call arriving after all handlers
                // were removed does nothing instead of invoking null.
                if (_BtAvrcpCtGetMediaInfoEventArgs != null)
                {
                    Tizen.Log.Info("BTCSAPI", "RegisterBtAvrcpCtGetMediaInfoEvent");
                    // Sender is null for every event in this class; subscribers must get all data
                    // from the args.
                    _BtAvrcpCtGetMediaInfoEventArgs(null, new BtAvrcpCtGetMediaInfoEventArgs(media_info));
                }
            };
            // IntPtr.Zero is passed as user data, and none of the callbacks here read user_data.
            int error_code = Interop.Bluetooth.BtAvrcpCtSetGetMediaInfoCallback(_BtAvrcpCtGetMediaInfoCallback, IntPtr.Zero);
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to RegisterBtAvrcpRemoteFeaturesEvent callback, Error - " + (BluetoothError)error_code);
            }
        }

        internal void UnRegisterBtAvrcpCtGetMediaInfoEvent()
        {
            // Unregistration does not clear the stored delegate field; a later registration
            // overwrites it.
            int error_code = Interop.Bluetooth.BtAvrcpCtUnsetGetMediaInfoCallback();
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to UnRegisterBtAvrcpCtGetMediaInfoEvent callback, Error - " + (BluetoothError)error_code);
            }
        }

        internal event EventHandler<BtAvrcpRemoteFeaturesEventArgs> BtAvrcpRemoteFeaturesEvent
        {
            // Same first-subscriber registration and last-subscriber unregistration pattern as the
            // media info event.
            add
            {
                if (_BtAvrcpRemoteFeaturesEventArgs == null)
                {
                    RegisterBtAvrcpRemoteFeaturesEvent();
                }
                _BtAvrcpRemoteFeaturesEventArgs += value;
            }

            remove
            {
                _BtAvrcpRemoteFeaturesEventArgs -= value;
                if (_BtAvrcpRemoteFeaturesEventArgs == null)
                {
                    UnRegisterBtAvrcpRemoteFeaturesEvent();
                }
            }
        }

        internal void RegisterBtAvrcpRemoteFeaturesEvent()
        {
            // The native remote features value is passed straight into
            // BtAvrcpRemoteFeaturesEventArgs.
            _BtAvrcpRemoteFeaturesCallback = (BtAvrcpRemoteFeatures avrcp_remote_features, IntPtr user_data) =>
            {
                if (_BtAvrcpRemoteFeaturesEventArgs != null)
                {
                    Tizen.Log.Info("BTCSAPI", "RegisterBtAvrcpRemoteFeaturesEvent");
                    _BtAvrcpRemoteFeaturesEventArgs(null, new BtAvrcpRemoteFeaturesEventArgs(avrcp_remote_features));
                }
            };
            // Failure is only logged; the add accessor still appends the handler.
            int error_code = Interop.Bluetooth.BtAvrcpSetRemoteFeaturesCallback(_BtAvrcpRemoteFeaturesCallback, IntPtr.Zero);
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to RegisterBtAvrcpRemoteFeaturesEvent callback, Error - " + (BluetoothError)error_code);
            }
        }

        internal void UnRegisterBtAvrcpRemoteFeaturesEvent()
        {
            int error_code = Interop.Bluetooth.BtAvrcpUnsetRemoteFeaturesCallback();
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to BtAvrcpUnsetRemoteFeaturesCallback callback, Error - " + (BluetoothError)error_code);
            }
        }

        internal event EventHandler<BtAvrcpMuteStatusChangedEventArgs> BtAvrcpMuteStatusChangedEvent
        {
            // Registers the native mute-state callback on the first subscriber only.
            add
            {
                if (_BtAvrcpMuteStatusChangedEventArgs == null)
                {
                    RegisterBtAvrcpMuteStatusChangedEvent();
                }
                _BtAvrcpMuteStatusChangedEventArgs += value;
            }

            remove
            {
                _BtAvrcpMuteStatusChangedEventArgs -= value;
                if (_BtAvrcpMuteStatusChangedEventArgs == null)
                {
                    UnRegisterBtAvrcpMuteStatusChangedEvent();
                }
            }
        }

        internal void RegisterBtAvrcpMuteStatusChangedEvent()
        {
            // The native mute state arrives as a bool and is passed through unchanged.
            _BtAvrcpMuteStatusChangedCallback = (bool mute_status, IntPtr user_data) =>
            {
                if (_BtAvrcpMuteStatusChangedEventArgs != null)
                {
                    Tizen.Log.Info("BTCSAPI", "RegisterBtAvrcpMuteStatusChangedEvent");
                    _BtAvrcpMuteStatusChangedEventArgs(null, new BtAvrcpMuteStatusChangedEventArgs(mute_status));
                }
            };
            int error_code = Interop.Bluetooth.BtAvrcpSetMuteStateChangedCallback(_BtAvrcpMuteStatusChangedCallback, IntPtr.Zero);
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to RegisterBtAvrcpMuteStatusChangedEvent callback, Error - " + (BluetoothError)error_code);
            }
        }

        internal void UnRegisterBtAvrcpMuteStatusChangedEvent()
        {
            int error_code = Interop.Bluetooth.BtAvrcpUnsetMuteStateChangedCallback();
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to UnRegisterBtAvrcpMuteStatusChangedEvent callback, Error - " + (BluetoothError)error_code);
            }
        }

        internal event EventHandler<BtAvrcpKeyEventReceivedEventArgs> BtAvrcpKeyEventReceivedEvent
        {
            // Registration happens before the handler is appended, so the native callback exists
            // by the time the list is non-null.
            add
            {
                if (_BtAvrcpKeyEventReceivedEventArgs == null)
                {
                    RegisterBtAvrcpKeyEventReceivedEvent();
                }
                _BtAvrcpKeyEventReceivedEventArgs += value;
            }

            remove
            {
                _BtAvrcpKeyEventReceivedEventArgs -= value;
                if (_BtAvrcpKeyEventReceivedEventArgs == null)
                {
                    UnRegisterBtAvrcpKeyEventReceivedEvent();
                }    
            }
        }

        internal void RegisterBtAvrcpKeyEventReceivedEvent()
        {
            // The key event is received by ref, as the interop delegate signature requires, and is
            // handed to the args constructor inside the callback.
            _BtAvrcpKeyEventReceivedCallback = (ref BtAvrcpKeyEvent key_event, IntPtr user_data) =>
            {
                if (_BtAvrcpKeyEventReceivedEventArgs != null)
                {
                    Tizen.Log.Info("BTCSAPI", "RegisterBtAvrcpKeyEventReceivedEvent");
                    _BtAvrcpKeyEventReceivedEventArgs(null, new BtAvrcpKeyEventReceivedEventArgs(key_event));
                }
            };
            // Failure is only logged, so subscribing continues even if the key-event callback
            // could not be set.
            int error_code = Interop.Bluetooth.BtAvrcpSetKeyEventReceivedCallback(_BtAvrcpKeyEventReceivedCallback, IntPtr.Zero);
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to set bt avrcp set track changed callback, Error - " + (BluetoothError)error_code);
            }
        }

        internal void UnRegisterBtAvrcpKeyEventReceivedEvent()
        {
            int error_code = Interop.Bluetooth.BtAvrcpUnsetKeyEventReceivedCallback();
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to unset bt avrcp unset track changed callback, Error - " + (BluetoothError)error_code);
            }
        }

        internal event EventHandler<BtAvrcpCtTrackChangedEventArgs> BtAvrcpCtTrackChangedEvent
        {
            // Uses RegisterBtAvrcpSetTrackChangedEvent / UnRegisterBtAvrcpSetTrackChangedEvent
            // under the same empty-list rule.
            add
            {
                if (_BtAvrcpCtTrackChangedEventArgs == null)
                {
                    RegisterBtAvrcpSetTrackChangedEvent();
                }
                _BtAvrcpCtTrackChangedEventArgs += value;
            }

            remove
            {
                _BtAvrcpCtTrackChangedEventArgs -= value;
                if (_BtAvrcpCtTrackChangedEventArgs == null)
                {
                    UnRegisterBtAvrcpSetTrackChangedEvent();
                }
            }
        }

        internal void RegisterBtAvrcpSetTrackChangedEvent()
        {
            // Both the track info and the integer track id from native code go into one args
            // object.
            _BtAvrcpCtTrackChangedCb = (BtAvrcpCtTrackInfo track_state, int track_id, IntPtr user_data) =>
            {
                if (_BtAvrcpCtTrackChangedEventArgs != null)
                {
                    Tizen.Log.Info("BTCSAPI", "Setting bt avrcp set track changed callback");
                    BtAvrcpCtTrackChangedEventArgs args = new BtAvrcpCtTrackChangedEventArgs(track_state, track_id);
                    _BtAvrcpCtTrackChangedEventArgs(null, args);
                }
            };
            int error_code = Interop.Bluetooth.BtAvrcpCtSetTrackChangedCb(_BtAvrcpCtTrackChangedCb, IntPtr.Zero);
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to set bt avrcp set track changed callback, Error - " + (BluetoothError)error_code);
            }
        }

        internal void UnRegisterBtAvrcpSetTrackChangedEvent()
        {
            int error_code = Interop.Bluetooth.BtAvrcpCtUnsetTrackChangedCb();
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to unset bt avrcp unset track changed callback, Error - " + (BluetoothError)error_code);
            }
        }

        internal event EventHandler<BtAvrcpCtPlayPosChangedEventArgs> BtAvrcpCtPlayPosChangedEvent
        {
            // The play-position native callback is set only while at least one handler is
            // subscribed.
            add
            {
                if (_BtAvrcpCtPlayPosChangedEventArgs == null)
                {
                    RegisterBtAvrcpSetPlayPosChangedEvent();
                }
                _BtAvrcpCtPlayPosChangedEventArgs += value;
            }

            remove
            {
                _BtAvrcpCtPlayPosChangedEventArgs -= value;
                if (_BtAvrcpCtPlayPosChangedEventArgs == null)
                {
                    UnRegisterBtAvrcpSetPlayPosChangedEvent();
                }
            }
        }

        internal void RegisterBtAvrcpSetPlayPosChangedEvent()
        {
            // The position arrives as a uint and is forwarded as is in
            // BtAvrcpCtPlayPosChangedEventArgs.
            _BtAvrcpCtPlayPosChangedCb = (uint player_pos, IntPtr user_data) =>
            {
                if (_BtAvrcpCtPlayPosChangedEventArgs != null)
                {
                    Tizen.Log.Info("BTCSAPI", "Setting bt avrcp set play position changed callback");
                    BtAvrcpCtPlayPosChangedEventArgs args = new BtAvrcpCtPlayPosChangedEventArgs(player_pos);
                    _BtAvrcpCtPlayPosChangedEventArgs(null, args);
                }
            };
            int error_code = Interop.Bluetooth.BtAvrcpCtSetPlayPosChangedCb(_BtAvrcpCtPlayPosChangedCb, IntPtr.Zero);
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to set bt avrcp set play position changed callback, Error - " + (BluetoothError)error_code);
            }
        }

        internal void UnRegisterBtAvrcpSetPlayPosChangedEvent()
        {
            int error_code = Interop.Bluetooth.BtAvrcpCtUnsetPlayPosChangedCb();
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to unset bt avrcp unset play position changed callback, Error - " + (BluetoothError)error_code);
            }
        }

        internal event EventHandler<BtAvrcpCtPlayStatusChangedEventArgs> BtAvrcpCtPlayStatusChangedEvent
        {
            // Same registration rule for play status changes.
            add
            {
                if (_BtAvrcpCtPlayStatusChangedEventArgs == null)
                {
                    RegisterBtAvrcpSetPlayStatusChangedEvent();
                }
                _BtAvrcpCtPlayStatusChangedEventArgs += value;
            }

            remove
            {
                _BtAvrcpCtPlayStatusChangedEventArgs -= value;
                if (_BtAvrcpCtPlayStatusChangedEventArgs == null)
                {
                    UnRegisterBtAvrcpSetPlayStatusChangedEvent();
                }
            }
        }

        internal void RegisterBtAvrcpSetPlayStatusChangedEvent()
        {
            // The player state arrives as the bt_avrcp_player_state_e enum and is forwarded
            // without conversion.
            _BtAvrcpCtPlayStatusChangedCb = (bt_avrcp_player_state_e player_status, IntPtr user_data) =>
            {
                if (_BtAvrcpCtPlayStatusChangedEventArgs != null)
                {
                    Tizen.Log.Info("BTCSAPI", "Setting bt avrcp set play status changed callback");
                    BtAvrcpCtPlayStatusChangedEventArgs args = new BtAvrcpCtPlayStatusChangedEventArgs(player_status);
                    _BtAvrcpCtPlayStatusChangedEventArgs(null, args);
                }
            };
            int error_code = Interop.Bluetooth.BtAvrcpCtSetPlayStatusChangedCb(_BtAvrcpCtPlayStatusChangedCb, IntPtr.Zero);
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to set bt avrcp set play status changed callback, Error - " + (BluetoothError)error_code);
            }
        }

        internal void UnRegisterBtAvrcpSetPlayStatusChangedEvent()
        {
            int error_code = Interop.Bluetooth.BtAvrcpCtUnsetPlayStatusChangedCb();
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to unset bt avrcp unset play status changed callback, Error - " + (BluetoothError)error_code);
            }
        }

        internal event EventHandler<BtAvrcpSetVolumeChangedCbEventArgs> BtAvrcpSetVolumeChangedCbEvent
        {
            add
            {
                // Unlike the events above, registration here can end in ThrowBluetoothException.
                // If that throws, the += below never runs, so the list stays null and the next add
                // attempts registration again.
                if (_BtAvrcpSetVolumeChangedCbRequest == null)
                {
                    RegisterBtAvrcpSetVolumeChangedCb();
                }                     
                _BtAvrcpSetVolumeChangedCbRequest += value;
            }

            remove
            {
                _BtAvrcpSetVolumeChangedCbRequest -= value;
                if (_BtAvrcpSetVolumeChangedCbRequest == null)
                {                 
                    UnregisterBtAvrcpSetVolumeChangedCb();
                }                 
            }
        }

        /// <summary>
        /// Public, unlike the other register methods. It sets the native volume-changed callback,
        /// and on a non-zero error code it logs and hands the code to
        /// BluetoothErrorFactory.ThrowBluetoothException.
        /// </summary>
        public void RegisterBtAvrcpSetVolumeChangedCb()
        {
            // Unlike the other callbacks, this one raises the event without an info log.
            _BtAvrcpVolumeChangedCallback = (ushort volume, IntPtr user_data) =>
            {
                if (_BtAvrcpSetVolumeChangedCbRequest != null)
                {
                    _BtAvrcpSetVolumeChangedCbRequest(null, new BtAvrcpSetVolumeChangedCbEventArgs(volume));
                }
            };

            int error_code = Interop.Bluetooth.BtAvrcpSetVolumeChangedCb(_BtAvrcpVolumeChangedCallback, IntPtr.Zero);
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to set RegisterBtAvrcpSetVolumeChangedCb, Error - " + (BluetoothError)error_code);
                // When this throws, the delegate field has already been assigned even though
                // native registration failed.
                BluetoothErrorFactory.ThrowBluetoothException(error_code);
            }
        }

        /// <summary>
        /// Static because it touches no instance state. It only logs failure and never throws, so
        /// removing the last handler always completes.
        /// </summary>
        public static void UnregisterBtAvrcpSetVolumeChangedCb()
        {
            int error_code = Interop.Bluetooth.BtAvrcpUnsetVolumeChangedCb();
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to unset UnregisterBtAvrcpSetVolumeChangedCb, Error - " + (BluetoothError)error_code);
            }
        }

        internal event EventHandler<BtAvrcpCtVolumeChangedEventArgs> BtAvrcpCtVolumeChangedEvent
        {
            // Controller-side volume event, which follows the same throwing registration rule as
            // BtAvrcpSetVolumeChangedCbEvent.
            add
            {
                if (_BtAvrcpCtVolumeChangedEventArgs == null)
                {
                    RegisterBtAvrcpCtVolumeChangedCb();
                }
                _BtAvrcpCtVolumeChangedEventArgs += value;
            }

            remove
            {
                _BtAvrcpCtVolumeChangedEventArgs -= value;
                if (_BtAvrcpCtVolumeChangedEventArgs == null)
                {
                    UnregisterBtAvrcpCtVolumeChangedCb();
                }
            }
        }

        /// <summary>
        /// Same structure as RegisterBtAvrcpSetVolumeChangedCb but uses the controller interop
        /// calls; the ushort volume is forwarded unchanged.
        /// </summary>
        public void RegisterBtAvrcpCtVolumeChangedCb()
        {
            _BtAvrcpCtVolumeChangedCallback = (ushort volume, IntPtr user_data) =>
            {
                if (_BtAvrcpCtVolumeChangedEventArgs != null)
                {
                    _BtAvrcpCtVolumeChangedEventArgs(null, new BtAvrcpCtVolumeChangedEventArgs(volume));
                }
            };

            int error_code = Interop.Bluetooth.BtAvrcpCtSetVolumeChangedCb(_BtAvrcpCtVolumeChangedCallback, IntPtr.Zero);
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to set RegisterBtAvrcpCtVolumeChangedCb, Error - " + (BluetoothError)error_code);
                // An exception here propagates out of the add accessor before the handler is
                // appended.
                BluetoothErrorFactory.ThrowBluetoothException(error_code);
            }
        }

        /// <summary>
        /// Logs failure only; the stored delegate field is left in place.
        /// </summary>
        public static void UnregisterBtAvrcpCtVolumeChangedCb()
        {
            int error_code = Interop.Bluetooth.BtAvrcpCtUnsetVolumeChangedCb();
            if (error_code != (int)BluetoothError.None)
            {
                Tizen.Log.Error("BTCSAPI", "Failed to unset UnregisterBtAvrcpCtVolumeChangedCb, Error - " + (BluetoothError)error_code);
            }
        }

        /// <summary>
        /// Neither branch releases anything. Native callbacks stay registered and event lists keep
        /// their handlers after disposal.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // A second call, such as the finalizer after an unsuppressed path, returns here
            // without effect.
            if (disposed)
                return;

            if (disposing)
            {
            }
            disposed = true;
        }
    }
}
