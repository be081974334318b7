using System;

namespace Tizen.TV.Network.Bluetooth
{
    /// <summary>
    /// Bluetooth Avrcp class provides TV-specific way to play audio by just using with BluetoothProductAvrcp method, TizenBluetooth.h internally.
    /// </summary>

    public static class BluetoothProductAvrcp
    {
        /// <summary>
        /// The event will be triggered when received set volume change cb.
        /// </summary>

        public static event EventHandler<BtAvrcpSetVolumeChangedCbEventArgs> _BtAvrcpSetVolumeChangedCbRequest
        {
            // Every event in this class forwards add and remove to the implementation singleton,
            // so the handler lists live on that instance and not here.
            add { BluetoothProductAvrcpImpl.Instance.BtAvrcpSetVolumeChangedCbEvent += value; }
            remove { BluetoothProductAvrcpImpl.Instance.BtAvrcpSetVolumeChangedCbEvent -= value; }
        }

        /// <summary>
        /// The event will be triggered when received play status changed cb.
        /// </summary>
        /// <privilege>
        /// http://tizen.org/privilege/bluetooth.admin
        /// </privilege>
        /// <precondition>
        /// BluetoothProductAvrcp should be used for events.
        /// </precondition>

        public static event EventHandler<BtAvrcpCtPlayStatusChangedEventArgs> BtAvrcpCtPlayStatusChanged
        {
            add { BluetoothProductAvrcpImpl.Instance.BtAvrcpCtPlayStatusChangedEvent += value; }
            remove { BluetoothProductAvrcpImpl.Instance.BtAvrcpCtPlayStatusChangedEvent -= value; }
        }

        /// <summary>
        /// The event will be triggered when received track changed cb.
        /// </summary>
        /// <privilege>
        /// http://tizen.org/privilege/bluetooth.admin
        /// </privilege>
        /// <precondition>
        /// BluetoothProductAvrcp should be used for events.
        /// </precondition>

        public static event EventHandler<BtAvrcpCtTrackChangedEventArgs> BtAvrcpCtTrackChanged
        {
            add { BluetoothProductAvrcpImpl.Instance.BtAvrcpCtTrackChangedEvent += value; }
            remove { BluetoothProductAvrcpImpl.Instance.BtAvrcpCtTrackChangedEvent -= value; }
        }

        /// <summary>
        /// The event will be triggered when received position changed cb.
        /// </summary>
        /// <privilege>
        /// http://tizen.org/privilege/bluetooth.admin
        /// </privilege>
        /// <precondition>
        /// BluetoothProductAvrcp should be used for events.
        /// </precondition>

        public static event EventHandler<BtAvrcpCtPlayPosChangedEventArgs> BtAvrcpCtPlayPosChanged
        {
            add { BluetoothProductAvrcpImpl.Instance.BtAvrcpCtPlayPosChangedEvent += value; }
            remove { BluetoothProductAvrcpImpl.Instance.BtAvrcpCtPlayPosChangedEvent -= value; }
        }

        /// <summary>
        /// The event will be triggered when received media info for playing now cb.
        /// </summary>
        /// <privilege>
        /// http://tizen.org/privilege/bluetooth.admin
        /// </privilege>
        /// <precondition>
        /// BluetoothProductAvrcp should be used for events.
        /// </precondition>

        public static event EventHandler<BtAvrcpCtGetMediaInfoEventArgs> BtAvrcpCtGetMediaInfo
        {
            add { BluetoothProductAvrcpImpl.Instance.BtAvrcpCtGetMediaInfoEvent += value; }
            remove { BluetoothProductAvrcpImpl.Instance.BtAvrcpCtGetMediaInfoEvent -= value; }
        }

        /// <summary>
        /// The event will be triggered when received remote features cb.
        /// </summary>
        /// <privilege>
        /// http://tizen.org/privilege/bluetooth.admin
        /// </privilege>
        /// <precondition>
        /// BluetoothProduct should be used for events.
        /// </precondition>

        public static event EventHandler<BtAvrcpRemoteFeaturesEventArgs> BtAvrcpRemoteFeatures
        {
            add { BluetoothProductAvrcpImpl.Instance.BtAvrcpRemoteFeaturesEvent += value; }
            remove { BluetoothProductAvrcpImpl.Instance.BtAvrcpRemoteFeaturesEvent -= value; }
        }

        /// <summary>
        /// The event will be triggered when received Mute status changed cb.
        /// </summary>
        /// <privilege>
        /// http://tizen.org/privilege/bluetooth.admin
        /// </privilege>
        /// <precondition>
        /// BluetoothProduct should be used for events.
        /// </precondition>

        public static event EventHandler<BtAvrcpMuteStatusChangedEventArgs> BtAvrcpMuteStatusChanged
        {
            add { BluetoothProductAvrcpImpl.Instance.BtAvrcpMuteStatusChangedEvent += value; }
            remove { BluetoothProductAvrcpImpl.Instance.BtAvrcpMuteStatusChangedEvent -= value; }
        }

        /// <summary>
        /// The event will be triggered when received Key event cb.
        /// </summary>
        /// <privilege>
        /// http://tizen.org/privilege/bluetooth.admin
        /// </privilege>
        /// <precondition>
        /// BluetoothProduct should be used for events.
        /// </precondition>

        public static event EventHandler<BtAvrcpKeyEventReceivedEventArgs> BtAvrcpKeyEventReceived
        {
            add { BluetoothProductAvrcpImpl.Instance.BtAvrcpKeyEventReceivedEvent += value; }
            remove { BluetoothProductAvrcpImpl.Instance.BtAvrcpKeyEventReceivedEvent -= value; }
        }

        /// <summary>
        /// The event will be triggered when received set volume change cb.
        /// </summary>

        public static event EventHandler<BtAvrcpCtVolumeChangedEventArgs> BtAvrcpCtVolumeChangedEvent
        {
            // Separate from _BtAvrcpSetVolumeChangedCbRequest above; each forwards to a different
            // event on the implementation.
            add { BluetoothProductAvrcpImpl.Instance.BtAvrcpCtVolumeChangedEvent += value; }
            remove { BluetoothProductAvrcpImpl.Instance.BtAvrcpCtVolumeChangedEvent -= value; }
        }

        /// <summary>
        /// This interface provides TV specific way to send AVRCP Commands such as Volume UP, DOWN, MUTE, etc.
        /// </summary>
        /// <param name="cmd"> AVRCP Command type</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">
        /// <exception cref="NotSupportedException">
        public static void BtAvrcpTargetSendCmd(DeviceSendAvrcpCmd cmd)
        {
            // Each method checks the adapter first. When Bluetooth is off it throws NotEnabled
            // without calling into native code.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                int ret = Interop.Bluetooth.BtAvrcpTargetSendCmd(cmd);
                // Any result other than None is logged under the BTCSAPI tag and turned into an
                // exception by the error factory, so callers see failures only as exceptions,
                // never as return values.
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtAvrcpTargetSendCmd, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }
        /// <summary>
        /// This interface is used by Device to set Provider, Service names. To use features provided by AVRCP profile, Device need to check if AVRCP service registered as a Service and provide its Provider, Service names.
        /// </summary>
        /// <param name="provider_name"> Provider name</param>
        /// <param name="service_name"> Service name</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">
        /// <exception cref="NotSupportedException">

        public static void BtAvrcpSetName(string provider_name, string service_name)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // The names go to the native call as given; this layer does not check them for
                // null or empty.
                int ret = Interop.Bluetooth.BtAvrcpSetName(provider_name, service_name);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtAvrcpSetName, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// This interface is used to send Absolute Volume to AVRCP Target device. After call this api, Coredevice(AVRCP CT) delivers the change event of absolute volume.
        /// </summary>
        /// <param name="volume"> Absolute volume</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">
        /// <exception cref="NotSupportedException">

        public static void BtAvrcpCtSetAbsVolume(int volume)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // This method takes an int while the other volume calls take a ushort. No range
                // check is applied here, so negative or large values reach the native call
                // unchanged.
                int ret = Interop.Bluetooth.BtAvrcpCtSetAbsVolume(volume);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtAvrcpCtSetAbsVolume, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// This interface is used to send Volume and Mute status to AVRCP Target device.
        /// </summary>
        /// <param name="volume"> Absolute volume</param>
        /// <param name="mute"> Mute status</param>
        /// <returns></returns>
        public static void BtAvrcpCtSetVolumeMute(ushort volume, AvrcpMuteStatus mute)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // Volume and mute go out in a single native call. The volume is not range checked
                // in this layer.
                int ret = Interop.Bluetooth.BtAvrcpCtSetVolumeMute(volume, mute);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtAvrcpCtSetVolumeMute, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// This interface is used to send Absolute Volume to AVRCP Target device in order to change System Sound's volume.
        /// </summary>
        /// <param name="volume"> Absolute volume</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">
        /// <exception cref="NotSupportedException">
        public static void BtAvrcpCtSetAbsVolumeForSS(ushort volume)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // Unlike BtAvrcpCtSetAbsVolume, this takes a ushort, so a negative volume cannot
                // be passed.
                int ret = Interop.Bluetooth.BtAvrcpCtSetAbsVolumeForSS(volume);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtAvrcpCtSetAbsVolumeForSS, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// This interface is used to send Mute status to AVRCP Target device in order to change System Sound's mute.
        /// </summary>
        /// <param name="mute"> Mute status</param>
        /// <param name="volume"> Absolute volume</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">
        /// <exception cref="NotSupportedException">
        public static void BtAvrcpCtSetMuteForSS(AvrcpMuteStatus mute, ushort volume)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // Mute comes before volume here, the reverse of the order in
                // BtAvrcpCtSetVolumeMute.
                int ret = Interop.Bluetooth.BtAvrcpCtSetMuteForSS(mute, volume);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtAvrcpCtSetMuteForSS, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// This interface is used to get AVRCP remote device features.
        /// </summary>
        /// <param name="remote_address"> Remote device address</param>
        /// <param name="avrcp_remote_feature">Heap allocated remote features type</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">
        /// <exception cref="NotSupportedException">
        public static void BtAvrcpGetRemoteFeatures(string remote_address, ref IntPtr avrcp_remote_feature)
        {
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                // On success the native call writes a pointer into avrcp_remote_feature, and the
                // caller then owns it and must later pass it to BtAvrcpFreeAudioRemoteFeatures. On
                // failure this throws, so the pointer should not be used.
                int ret = Interop.Bluetooth.BtAvrcpGetRemoteFeatures(remote_address, ref avrcp_remote_feature);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtAvrcpGetRemoteFeatures, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }

        /// <summary>
        /// This interface is used to free Bluetooth AVRCP remote device feature.
        /// </summary>
        /// <param name="avrcp_remote_feature"> Heap allocated remote features</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">
        /// <exception cref="NotSupportedException">

        public static void BtAvrcpFreeAudioRemoteFeatures(IntPtr avrcp_remote_feature)
        {
            // Freeing is also gated on Bluetooth being enabled. If the adapter is off, this throws
            // NotEnabled and the native free is never called, so the memory stays allocated.
            if (BluetoothProductAdapter.IsBluetoothEnabled)
            {
                int ret = Interop.Bluetooth.BtAvrcpFreeAudioRemoteFeatures(avrcp_remote_feature);
                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtAvrcpFreeAudioRemoteFeatures, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                BluetoothErrorFactory.ThrowBluetoothException((int)BluetoothError.NotEnabled);
            }
        }
    }
}
