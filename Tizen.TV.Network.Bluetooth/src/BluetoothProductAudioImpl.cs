/*
 * Keeps one shared object that links managed event subscribers to native Bluetooth audio callbacks
 * for A2DP sink audio state, A2DP sink connection state and received audio data. Each public event
 * keeps its handlers in a private delegate. The native callback is installed when the first
 * handler is added and removed when the last handler leaves, so native code only calls back while
 * someone is listening. Native errors from setting or unsetting a callback are logged and turned
 * into exceptions. The audio role, stream and streaming methods pass their native result codes
 * straight back to the caller.
 */
using System;

namespace Tizen.TV.Network.Bluetooth
{
    internal class BluetoothProductAudioImpl : IDisposable
    {
        /// <summary>
        /// Created once during type initialization, so the private constructor runs a single time
        /// and every caller of Instance shares this object's subscriber lists and native
        /// registrations.
        /// </summary>
        private static readonly BluetoothProductAudioImpl _instance = new BluetoothProductAudioImpl();
        /// <summary>
        /// These fields hold the delegates passed to native code, keeping them reachable for as
        /// long as native code may still call them.
        /// </summary>
        private Interop.Bluetooth.A2DPSinkAudioStateChangedCallback _A2DPAudioStateChnagedCallback;
        private Interop.Bluetooth.A2DPSinkConnectionStateChangedCallback _A2DPConnStateChnagedCallback;
        private Interop.Bluetooth.AudioDataReceiveCallback _AudioDataReceiveCallback;
        /// <summary>
        /// Holds the subscribers. A null value means no handler, which is the signal to install or
        /// remove the native callback.
        /// </summary>
        private event EventHandler<AudioDataReceiveEventArgs> _AudioData;
        internal event EventHandler<AudioDataReceiveEventArgs> AudioData
        {
            add
            {
                // Registration runs before the handler is combined. If it throws, the handler is
                // not added and the event stays null, so the next add tries again.
                if (_AudioData == null)
                {
                    RegisterAudioDataReceiveCBEvent();
                }
                // Example: the first add registers and stores handler A. A second add only
                // combines B, because the event is no longer null.
                _AudioData += value;
            }
            remove
            {
                // The handler is removed before the check. With A and B subscribed, removing A
                // leaves B and the native callback stays. Removing B then makes the event null and
                // unsets it.
                _AudioData -= value;
                if (_AudioData == null)
                {
                    UnregisterAudioDataReceiveCBEvent();
                }
            }
        }
        private void RegisterAudioDataReceiveCBEvent()
        {
            // The lambda captures this instance and raises the event with a null sender. The null
            // check and the ?. guard cover a native call that arrives after the last handler was
            // removed.
            _AudioDataReceiveCallback = (audioData, user_data) =>
            {
                if (_AudioData != null)
                {
                    var _audioData = audioData;
                    _AudioData?.Invoke(null, new AudioDataReceiveEventArgs(_audioData));
                }
            };
            // No user data is passed, so the callback depends only on the captured instance state.
            int error = Interop.Bluetooth.SetAudioDataReceiveCallback(_AudioDataReceiveCallback, IntPtr.Zero);
            if (error != (int)BluetoothError.None)
            {
                Log.Error("BTCSAPI", "Failed to set Audio Data Receive callback, Error - " + (BluetoothError)error);
                BluetoothErrorFactory.ThrowBluetoothException(error);
            }
        }

        private void UnregisterAudioDataReceiveCBEvent()
        {
            // A failed unset still leaves the handler list empty, so a later add will try to
            // register again.
            int error = Interop.Bluetooth.UnsetAudioDataReceiveCallback();
            if (error != (int)BluetoothError.None)
            {
                Log.Error("BTCSAPI", "Failed to unset Audio Data Receive callback, Error - " + (BluetoothError)error);
                BluetoothErrorFactory.ThrowBluetoothException(error);
            }
        }
        private event EventHandler<A2DPSinkAudioStateChangedEventArgs> _A2DPSinkAudioState;
        /// <summary>
        /// Uses the same first-add and last-remove registration pattern as AudioData.
        /// </summary>
        internal event EventHandler<A2DPSinkAudioStateChangedEventArgs> A2DPSinkAudioState
        {
            add
            {
                if (_A2DPSinkAudioState == null)
                {
                    RegisterA2DPAudioStateChangedEvent();
                }
                _A2DPSinkAudioState += value;
            }
            remove
            {
                _A2DPSinkAudioState -= value;
                if (_A2DPSinkAudioState == null)
                {
                    UnregisterA2DPAudioStateChangedEvent();
                }
            }
        }
        private void RegisterA2DPAudioStateChangedEvent()
        {
            _A2DPAudioStateChnagedCallback = (audioState, remoteAddress, audioInfo, user_data) =>
            {
                if (_A2DPSinkAudioState != null)
                {
                    var _audioState = audioState;
                    var _remoteAddress = remoteAddress;
                    var _audioInfo = audioInfo;
                    _A2DPSinkAudioState?.Invoke(null, new A2DPSinkAudioStateChangedEventArgs(_audioState, _remoteAddress, _audioInfo));
                }
            };
            int error = Interop.Bluetooth.SetA2DPSinkAudioStateChangedCallback(_A2DPAudioStateChnagedCallback, IntPtr.Zero);
            if (error != (int)BluetoothError.None)
            {
                Log.Error("BTCSAPI", "Failed to set A2DP Sink Audio State changed callback, Error - " + (BluetoothError)error);
                BluetoothErrorFactory.ThrowBluetoothException(error);
            }
        }

        private void UnregisterA2DPAudioStateChangedEvent()
        {
            int error = Interop.Bluetooth.UnsetA2DPSinkAudioStateChangedCallback();
            if (error != (int)BluetoothError.None)
            {
                Log.Error("BTCSAPI", "Failed to unset A2DP Sink Audio State changed callback, Error - " + (BluetoothError)error);
                BluetoothErrorFactory.ThrowBluetoothException(error);
            }
        }
        private event EventHandler<A2DPSinkConnStateChangedEventArgs> _A2DPSinkConnState;
        /// <summary>
        /// Uses the same first-add and last-remove registration pattern as AudioData.
        /// </summary>
        internal event EventHandler<A2DPSinkConnStateChangedEventArgs> A2DPSinkConnState
        {
            add
            {
                if (_A2DPSinkConnState == null)
                {
                    RegisterA2DPConnStateChangedEvent();
                }
                _A2DPSinkConnState += value;
            }
            remove
            {
                _A2DPSinkConnState -= value;
                if (_A2DPSinkConnState == null)
                {
                    UnregisterA2DPConnStateChangedEvent();
                }
            }
        }

        private void RegisterA2DPConnStateChangedEvent()
        {
            _A2DPConnStateChnagedCallback = (result, connected, remoteAddress, user_data) =>
            {
                if (_A2DPSinkConnState != null)
                {
                    var _result = result;
                    var _connected = connected;
                    var _remoteAddress = remoteAddress;
                    _A2DPSinkConnState?.Invoke(null, new A2DPSinkConnStateChangedEventArgs(_result, _connected, _remoteAddress));
                }
            };
            int error = Interop.Bluetooth.SetA2DPSinkConnectionStateChangedCallback(_A2DPConnStateChnagedCallback, IntPtr.Zero);
            if (error != (int)BluetoothError.None)
            {
                Log.Error("BTCSAPI", "Failed to set A2DP Sink Connection State changed callback, Error - " + (BluetoothError)error);
                BluetoothErrorFactory.ThrowBluetoothException(error);
            }
        }

        private void UnregisterA2DPConnStateChangedEvent()
        {
            int error = Interop.Bluetooth.UnsetA2DPSinkConnectionStateChangedCallback();
            if (error != (int)BluetoothError.None)
            {
                Log.Error("BTCSAPI", "Failed to unset A2DP Sink Connection State changed callback, Error - " + (BluetoothError)error);
                BluetoothErrorFactory.ThrowBluetoothException(error);
            }
        }

        /// <summary>
        /// Unlike the event registration methods, this method and the other stream methods below do
        /// not check the result or throw. Callers must compare the returned code with
        /// BluetoothError.None themselves.
        /// </summary>
        internal int BtAudioSelectRole(BTAudioRoleType eBTAudioRoleType)
        {
            return Interop.Bluetooth.BtAudioSelectRole(eBTAudioRoleType);
        }

        internal int BtAudioSelectStream(BTAudioStreamType eBTAudioStreamType)
        {
            return Interop.Bluetooth.BtAudioSelectStream(eBTAudioStreamType);
        }

        internal int BtAudioSrcProfileInit(string serviceName, string providerName)
        {
            return Interop.Bluetooth.BtAudioSrcProfileInit(serviceName, providerName);
        }

        internal int BtAudioStartStreaming()
        {
            return Interop.Bluetooth.BtAudioStartStreaming();
        }

        internal int BtAudioStopStreaming()
        {
            return Interop.Bluetooth.BtAudioStopStreaming();
        }

        internal bool IsBluetoothEnabled
        {
            // Returns the shared flag set by the constructor and cleared by the finalizer. It is
            // not a live query of the adapter.
            get { return Globals.IsInitialize; }
        }

        internal static BluetoothProductAudioImpl Instance
        {
            get { return _instance; }
        }

        private bool disposed = false;
        private BluetoothProductAudioImpl()
        {
            // Copies the adapter's enabled state once, at singleton creation.
            Globals.IsInitialize = Tizen.Network.Bluetooth.BluetoothAdapter.IsBluetoothEnabled;
        }
        ~BluetoothProductAudioImpl()
        {
            Dispose(false);
            // Clears the shared flag, but only when the finalizer actually runs.
            Globals.IsInitialize = false;
        }
        public void Dispose()
        {
            Dispose(true);
            // After Dispose, the finalizer is suppressed, so Globals.IsInitialize keeps its value.
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            // A repeated call returns early, so the disposal steps take effect at most once.
            if (disposed)
                return;
            if (disposing)
            {
            }
            disposed = true;
        }
    }
}
