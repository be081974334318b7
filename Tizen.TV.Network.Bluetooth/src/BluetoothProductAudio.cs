/*
 * Static entry points for TV Bluetooth audio features. Three public events are forwarded to the
 * shared BluetoothProductAudioImpl instance, and that instance's accessors own the handler lists.
 * Each method first checks BluetoothProductAdapter.IsBluetoothEnabled and throws a NotEnabled
 * Bluetooth exception when it is false. Otherwise it calls the implementation or Interop.Bluetooth
 * directly and turns any non-None result into a logged exception, so callers see exceptions rather
 * than error codes.
 */
using System;
using Tizen.Network.Bluetooth;


namespace Tizen.TV.Network.Bluetooth
{
    static public class BluetoothProductAudio
    {
        /// <summary>
        /// Adding or removing a handler goes straight to the shared implementation's event. This
        /// class keeps no handler list of its own.
        /// </summary>
        static public event EventHandler<AudioDataReceiveEventArgs> AudioData
        {
            add
            {
                BluetoothProductAudioImpl.Instance.AudioData += value;
            }
            remove
            {
                BluetoothProductAudioImpl.Instance.AudioData -= value;
            }

        }

        static public event EventHandler<A2DPSinkAudioStateChangedEventArgs> A2DPSinkAudioState
        {
            add
            {
                BluetoothProductAudioImpl.Instance.A2DPSinkAudioState += value;
            }
            remove
            {
                BluetoothProductAudioImpl.Instance.A2DPSinkAudioState -= value;
            }

        }

        static public event EventHandler<A2DPSinkConnStateChangedEventArgs> A2DPSinkConnState
        {
            add
            {
                BluetoothProductAudioImpl.Instance.A2DPSinkConnState += value;
            }
            remove
            {
                BluetoothProductAudioImpl.Instance.A2DPSinkConnState -= value;
            }

        }

        /// <summary>
        /// The enabled check happens before any native call, so with the adapter off no role change
        /// is attempted and NotEnabled is thrown.
        /// </summary>
        public static void BtAudioSelectRole(BTAudioRoleType eBTAudioRoleType)
        {

            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {

                int ret = BluetoothProductAudioImpl.Instance.BtAudioSelectRole(eBTAudioRoleType);
                if (ret != (int)BluetoothError.None)
                {

                    Log.Error(Globals.LogTag,
                         "Failed to Selects the audio profile for Bluetooth audio devices., Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);

                }

            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }


        /// <summary>
        /// Follows the same check, call, log and throw sequence as role selection, using the stream
        /// type instead.
        /// </summary>
        public static void BtAudioSelectStream(BTAudioStreamType eBTAudioStreamType)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {

                int ret = BluetoothProductAudioImpl.Instance.BtAudioSelectStream(eBTAudioStreamType);
                if (ret != (int)BluetoothError.None)
                {

                    Log.Error(Globals.LogTag,
                         "Failed to Selects the audio stream to be routed to Bluetooth audio devices., Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);

                }

            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Both names are passed to native code as given, with no null or empty check here.
        /// </summary>
        public static void BtAudioSrcProfileInit(string serviceName, string providerName)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {

                int ret = BluetoothProductAudioImpl.Instance.BtAudioSrcProfileInit(serviceName, providerName);
                if (ret != (int)BluetoothError.None)
                {

                    Log.Error(Globals.LogTag,
                         "Failed to  Init the Audio source role, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);

                }

            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// Start and stop are independent calls with no state tracked here. Calling stop without
        /// start just returns whatever native code reports.
        /// </summary>
        public static void BtAudioStartStreaming()
        {

            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {

                int ret = BluetoothProductAudioImpl.Instance.BtAudioStartStreaming();
                if (ret != (int)BluetoothError.None)
                {

                    Log.Error(Globals.LogTag,
                         "Failed to  start audio streaming, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);

                }

            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }


        public static void BtAudioStopStreaming()
        {

            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {

                int ret = BluetoothProductAudioImpl.Instance.BtAudioStopStreaming();
                if (ret != (int)BluetoothError.None)
                {

                    Log.Error(Globals.LogTag,
                         "Failed to  stop audio streaming, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);

                }

            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        public static void BtAudioReadAudioDropCount(ref uint hrtimer, ref uint quota)
        {

            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {

                // Unlike the role and stream methods, this calls Interop.Bluetooth directly rather
                // than going through BluetoothProductAudioImpl. On the disabled path both ref
                // counters keep the caller's values when the exception is thrown.
                int ret = Interop.Bluetooth.BtAudioReadAudioDropCount(ref hrtimer, ref quota);
                if (ret != (int)BluetoothError.None)
                {

                    Log.Error(Globals.LogTag,
                         "Failed to get BtAudioReadAudioDropCount., Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);

                }

            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }
        /// <summary>
        /// audio_info is filled by native code on success. BtA2DPSinkFreeAudioInfo below takes a
        /// pointer of the same kind back to native code.
        /// </summary>
        public static void BtA2DPSinkGetAudioInfo(string remote_address, ref IntPtr audio_info)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {

                int ret = Interop.Bluetooth.BtA2DPSinkGetAudioInfo(remote_address,ref audio_info);
                if (ret != (int)BluetoothError.None)
                {

                    Log.Error(Globals.LogTag,
                         "Failed to BtA2DPSinkGetAudioInfo., Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);


                }

            }
            else
            {
                // The pointer is cleared before throwing so a caller that catches the exception
                // holds no stale value. The native-failure path above leaves audio_info as native
                // code set it.
                audio_info = IntPtr.Zero;
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// This also requires the adapter to be enabled. If the adapter is off when this is called,
        /// NotEnabled is thrown and the pointer is never passed to native code.
        /// </summary>
        public static void BtA2DPSinkFreeAudioInfo(IntPtr audio_info)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {

                int ret = Interop.Bluetooth.BtA2DPSinkFreeAudioInfo(audio_info);
                if (ret != (int)BluetoothError.None)
                {

                    Log.Error(Globals.LogTag,
                         "Failed to BtA2DPSinkFreeAudioInfo., Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);


                }

            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

    }//class
}//nm
