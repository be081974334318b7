using System;

namespace Tizen.TV.Network.Bluetooth
{
    /// <summary>
    /// Headless device information reported by the adapter.
    /// </summary>
    public class AdapterHeadlessDeviceInfoEventArgs : EventArgs
    {
        internal AdapterHeadlessDeviceInfoEventArgs(IntPtr headless_device_info)
        {
            _headless_device_info = headless_device_info;
        }

        private IntPtr _headless_device_info;
        public IntPtr headless_device_info
        {
            get { return _headless_device_info; }
        }
    }

    /// <summary>
    /// State of the extended device discovery.
    /// </summary>
    public class AdaptorExtendedDiscoveryStateEventArgs : EventArgs
    {
        internal AdaptorExtendedDiscoveryStateEventArgs(int result, int discovery_state, IntPtr discovery_info)
        {
            _result = result;
            _discovery_state = discovery_state;
            _discovery_info = discovery_info;
        }

        private int _result;
        public int result
        {
            get { return _result; }
        }

        private int _discovery_state;
        public int discovery_state
        {
            get { return _discovery_state; }
        }

        private IntPtr _discovery_info;
        public IntPtr discovery_info
        {
            get { return _discovery_info; }
        }
    }

    /// <summary>
    /// A consent request for an on-going SSP with a remote device.
    /// </summary>
    public class SSPConsentRequestArgs : EventArgs
    {
        internal SSPConsentRequestArgs(int result, byte progress)
        {
            _result = result;
            _progress = progress;
        }

        private int _result;
        public int result
        {
            get { return _result; }
        }

        private byte _progress;
        public byte progress
        {
            get { return _progress; }
        }
    }

    /// <summary>
    /// Progress of the BT chip firmware update.
    /// </summary>
    public class BtChipFWUpdateStatusArgs : EventArgs
    {
        internal BtChipFWUpdateStatusArgs(int result, byte progress)
        {
            _result = result;
            _progress = progress;
        }

        private int _result;
        public int result
        {
            get { return _result; }
        }

        private byte _progress;
        public byte progress
        {
            get { return _progress; }
        }
    }

    /// <summary>
    /// The maximum number of connected devices has been reached.
    /// </summary>
    public class BtMaxDeviceConnectedArgs : EventArgs
    {
        internal BtMaxDeviceConnectedArgs(int result, IntPtr remote_address)
        {
            _result = result;
            _remote_address = remote_address;
        }

        private int _result;
        public int result
        {
            get { return _result; }
        }

        private IntPtr _remote_address;
        public IntPtr remote_address
        {
            get { return _remote_address; }
        }
    }

    /// <summary>
    /// Audio data received from a Bluetooth audio device.
    /// </summary>
    public class AudioDataReceiveEventArgs : EventArgs
    {
        internal AudioDataReceiveEventArgs(IntPtr audio_data)
        {
            _audio_data = audio_data;
        }

        private IntPtr _audio_data;
        public IntPtr audio_data
        {
            get { return _audio_data; }
        }
    }

    /// <summary>
    /// Audio state of an A2DP sink.
    /// </summary>
    public class A2DPSinkAudioStateChangedEventArgs : EventArgs
    {
        internal A2DPSinkAudioStateChangedEventArgs(int audio_state, string remote_address, IntPtr audio_info)
        {
            _audio_state = audio_state;
            _remote_address = remote_address;
            _audio_info = audio_info;
        }

        private int _audio_state;
        public int audio_state
        {
            get { return _audio_state; }
        }

        private string _remote_address;
        public string remote_address
        {
            get { return _remote_address; }
        }

        private IntPtr _audio_info;
        public IntPtr audio_info
        {
            get { return _audio_info; }
        }
    }

    /// <summary>
    /// Connection state of an A2DP sink.
    /// </summary>
    public class A2DPSinkConnStateChangedEventArgs : EventArgs
    {
        internal A2DPSinkConnStateChangedEventArgs(int result, bool connected, string remote_address)
        {
            _result = result;
            _connected = connected;
            _remote_address = remote_address;
        }

        private int _result;
        public int result
        {
            get { return _result; }
        }

        private bool _connected;
        public bool connected
        {
            get { return _connected; }
        }

        private string _remote_address;
        public string remote_address
        {
            get { return _remote_address; }
        }
    }

    /// <summary>
    /// Volume changed on the AVRCP target.
    /// </summary>
    public class BtAvrcpSetVolumeChangedCbEventArgs : EventArgs
    {
        internal BtAvrcpSetVolumeChangedCbEventArgs(ushort volume)
        {
            _volume = volume;
        }

        private ushort _volume;
        public ushort volume
        {
            get { return _volume; }
        }
    }

    /// <summary>
    /// Play status of the AVRCP track.
    /// </summary>
    public class BtAvrcpCtPlayStatusChangedEventArgs : EventArgs
    {
        internal BtAvrcpCtPlayStatusChangedEventArgs(bt_avrcp_player_state_e player_status)
        {
            _player_status = player_status;
        }

        private bt_avrcp_player_state_e _player_status;
        public bt_avrcp_player_state_e player_status
        {
            get { return _player_status; }
        }
    }

    /// <summary>
    /// Track changed on the AVRCP controller.
    /// </summary>
    public class BtAvrcpCtTrackChangedEventArgs : EventArgs
    {
        internal BtAvrcpCtTrackChangedEventArgs(BtAvrcpCtTrackInfo track_state, int track_id)
        {
            _track_state = track_state;
            _track_id = track_id;
        }

        private BtAvrcpCtTrackInfo _track_state;
        public BtAvrcpCtTrackInfo track_state
        {
            get { return _track_state; }
        }

        private int _track_id;
        public int track_id
        {
            get { return _track_id; }
        }
    }

    /// <summary>
    /// Play position changed on the AVRCP controller.
    /// </summary>
    public class BtAvrcpCtPlayPosChangedEventArgs : EventArgs
    {
        internal BtAvrcpCtPlayPosChangedEventArgs(uint player_pos)
        {
            _player_pos = player_pos;
        }

        private uint _player_pos;
        public uint player_pos
        {
            get { return _player_pos; }
        }
    }

    /// <summary>
    /// Media information of the AVRCP controller.
    /// </summary>
    public class BtAvrcpCtGetMediaInfoEventArgs : EventArgs
    {
        internal BtAvrcpCtGetMediaInfoEventArgs(BtAvrcpCtMediaInfo media_info)
        {
            _media_info = media_info;
        }

        private BtAvrcpCtMediaInfo _media_info;
        public BtAvrcpCtMediaInfo media_info
        {
            get { return _media_info; }
        }
    }

    /// <summary>
    /// AVRCP features of the remote device.
    /// </summary>
    public class BtAvrcpRemoteFeaturesEventArgs : EventArgs
    {
        internal BtAvrcpRemoteFeaturesEventArgs(BtAvrcpRemoteFeatures avrcp_remote_features)
        {
            _avrcp_remote_features = avrcp_remote_features;
        }

        private BtAvrcpRemoteFeatures _avrcp_remote_features;
        public BtAvrcpRemoteFeatures avrcp_remote_features
        {
            get { return _avrcp_remote_features; }
        }
    }

    /// <summary>
    /// Mute status changed on the AVRCP target.
    /// </summary>
    public class BtAvrcpMuteStatusChangedEventArgs : EventArgs
    {
        internal BtAvrcpMuteStatusChangedEventArgs(bool mute_status)
        {
            _mute_status = mute_status;
        }

        private bool _mute_status;
        public bool mute_status
        {
            get { return _mute_status; }
        }
    }

    /// <summary>
    /// Key event received from the AVRCP target.
    /// </summary>
    public class BtAvrcpKeyEventReceivedEventArgs : EventArgs
    {
        internal BtAvrcpKeyEventReceivedEventArgs(BtAvrcpKeyEvent key_event)
        {
            _key_event = key_event;
        }

        private BtAvrcpKeyEvent _key_event;
        public BtAvrcpKeyEvent key_event
        {
            get { return _key_event; }
        }
    }

    /// <summary>
    /// Volume changed on the AVRCP controller.
    /// </summary>
    public class BtAvrcpCtVolumeChangedEventArgs : EventArgs
    {
        internal BtAvrcpCtVolumeChangedEventArgs(ushort volume)
        {
            _volume = volume;
        }

        private ushort _volume;
        public ushort volume
        {
            get { return _volume; }
        }
    }

    /// <summary>
    /// Voice data received from the smart remote.
    /// </summary>
    public class BtHidAudioDataReceiveCbEventArgs : EventArgs
    {
        internal BtHidAudioDataReceiveCbEventArgs(BtHidVoiceDataStruct voice_data)
        {
            _voice_data = voice_data;
        }

        private BtHidVoiceDataStruct _voice_data;
        public BtHidVoiceDataStruct voice_data
        {
            get { return _voice_data; }
        }
    }

    /// <summary>
    /// Connection status of the smart remote.
    /// </summary>
    public class BtHidSmartRcConnectionCbEventArgs : EventArgs
    {
        internal BtHidSmartRcConnectionCbEventArgs(bool is_smart_rc_connected, BtDeviceInfo device_info)
        {
            _is_smart_rc_connected = is_smart_rc_connected;
            _device_info = device_info;
        }

        private bool _is_smart_rc_connected;
        public bool is_smart_rc_connected
        {
            get { return _is_smart_rc_connected; }
        }

        private BtDeviceInfo _device_info;
        public BtDeviceInfo device_info
        {
            get { return _device_info; }
        }
    }

    /// <summary>
    /// HID information of a bonded device.
    /// </summary>
    public class BtHidDeviceSpecificBondedDevInfoEventArgs : EventArgs
    {
        internal BtHidDeviceSpecificBondedDevInfoEventArgs(IntPtr remote_address, HidDeviceInfoStruct hid_info)
        {
            _remote_address = remote_address;
            _hid_info = hid_info;
        }

        private IntPtr _remote_address;
        public IntPtr remote_address
        {
            get { return _remote_address; }
        }

        private HidDeviceInfoStruct _hid_info;
        public HidDeviceInfoStruct hid_info
        {
            get { return _hid_info; }
        }
    }
}
