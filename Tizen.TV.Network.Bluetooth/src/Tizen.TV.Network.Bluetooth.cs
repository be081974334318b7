using System;
using Tizen.Network.Bluetooth;

namespace Tizen.TV.Network.Bluetooth
{
    /// <summary>
    /// Enumeration for supported tizen bluetooth service.
    /// </summary>
    public enum ProfileServiceId
    {
        /// <summary>
        /// Bluetooth profile BT_RES_SERVICE_ID.
        /// </summary>
        BT_RES_SERVICE_ID = 0,
        /// <summary>
        /// Service Class UUID for the SPP
        /// </summary>
        BT_SPP_SERVICE_ID = 1,
        /// <summary>
        /// DUN as defined in Dial Up Networking Profile (DUN).
        /// Used for internet gateway
        /// </summary>
        BT_DUN_SERVICE_ID = 2,
        /// <summary>
        /// Sink as defined in Advanced Audio Distribution Profile (A2DP).
        /// Used for audio-sink
        /// </summary>
        BT_A2DP_SRC_SERVICE_ID = 3,
        /// LAN Access using PPP as defined in the LAN Access Profile (LAP)
        BT_LAP_SERVICE_ID = 4,
        /// <summary>
        /// HSP as defined in Headset Profile (HSP). Only HS defined
        /// </summary>
        BT_HSP_SERVICE_ID = 5,
        /// <summary>
        /// HF as defined in Hands-Free Profile (HFP).
        /// </summary>
        BT_HFP_SERVICE_ID = 6,
        /// <summary>
        /// Object Transfer as defined in Object Push Profile (OPP).
        /// </summary>
        BT_OPP_SERVICE_ID = 7,
        /// <summary>
        /// File Transfer (Server) as defined in File Transfer Profile (FTP)
        /// </summary>
        BT_FTP_SERVICE_ID = 8,
        /// <summary>
        /// AVRCP Controller like A2DP Sink
        /// </summary>
        BT_AVRCP_CT_SERVICE_ID = 9,
        /// <summary>
        /// ICP as defined in Intercom Profile (ICP)
        /// </summary>
        BT_ICP_SERVICE_ID = 10,
        /// <summary>
        /// Sync as defined in Synchronization Profile (SYNC) (PMOPb-2301B)
        /// </summary>
        BT_SYNC_SERVICE_ID = 11,
        /// <summary>
        /// BPPS as defined in Basic Printing Profile (BPP)
        /// Basic Printing - Printer (Printer) (PMOPb-2301B)
        /// </summary>
        BT_BPP_SERVICE_ID = 12,
        /// <summary>
        /// Basic Imaging - Printer (Printer) (PMOPb-2301B)
        /// </summary>
        BT_BIP_SERVICE_ID,
        /// <summary>
        /// PANU as defined in Personal Area Networking Profile (PAN).
        /// </summary>
        BT_PANU_SERVICE_ID = 14,
        /// <summary>
        /// NAP as defined in Personal Area Networking Profile (PAN)
        /// NAP Role for hotspot
        /// </summary>
        BT_NAP_SERVICE_ID = 15,
        /// <summary>
        /// Direct Routing as defined in Personal Area Networking Profile GN)
        /// </summary>
        BT_GN_SERVICE_ID = 16,
        /// <summary>
        /// SERVER as defined in SIM Access Profile (SAP)
        /// </summary>
        BT_SAP_SERVICE_ID = 17,
        /// <summary>
        /// Source as defined in Advanced Audio Distribution Profile (A2DP).
        /// Used for audio-source
        /// </summary>
        BT_A2DP_SERVICE_ID = 18,
        /// <summary>
        /// Target as defined in AVRCP v1.0 - Audio Video Remote Control Profile
        /// </summary>
        BT_AVRCP_SERVICE_ID = 19,
        /// <summary>
        /// Bluetooth profile BT_HID_SERVICE_ID.
        /// </summary>
        BT_HID_SERVICE_ID = 20,
        /// <summary>
        /// VDP Sink as defined in Video Distribution Profile (VDP)
        /// </summary>
        BT_VDP_SERVICE_ID = 21,
        /// <summary>
        /// AG as defined in Phone Book Access Profile (PBAP)
        /// </summary>
        BT_PBAP_SERVICE_ID = 22,
        /// <summary>
        /// HS (Audio Terminal Device) as defined in HSP [TS 07.02]
        /// Using Dongle
        /// </summary>
        BT_HSP_HS_SERVICE_ID = 23,
        /// <summary>
        /// HF (Audio Terminal Device) as defined in HFP [TS 07.02]
        /// Using Dongle
        /// </summary>
        BT_HFP_HS_SERVICE_ID = 24,
        /// <summary>
        /// SERVER as defined in Message Access Profile (MAP)
        /// </summary>
        BT_MAP_SERVICE_ID = 25,
        /// <summary>
        /// Client (Server) as defined in Message Notification (MN)
        /// PMOPb-2301B
        /// </summary>
        BT_MN_SERVICE_ID = 26,
        /// <summary>
        /// Source as defined in Health Device Profile (HDP) (PMOPb-2301B)
        /// </summary>
        BT_HDP_SERVICE_ID = 27,
        /// <summary>
        /// Server as defined in Phone book Client Equipment (PCE)
        /// </summary>
        BT_PCE_SERVICE_ID = 28
    }

    /// <summary>
    /// Enumerations of the repeat modes of the player.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public enum RepeatMode
    {
        /// <summary>
        /// Repeat None mode
        /// </summary>
        Off,
        /// <summary>
        /// Repeat Single mode
        /// </summary>
        SingleTrack,
        /// <summary>
        /// Repeat All mode
        /// </summary>
        AllTrack,
        /// <summary>
        /// Repeat Group mode
        /// </summary>
        Group
    }

    /// <summary>
    /// Enumerations of the scan modes.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public enum ScanMode
    {
        /// <summary>
        /// Scan None mode
        /// </summary>
        Off,
        /// <summary>
        /// Scan all tracks sequential mode
        /// </summary>
        AllTrack,
        /// <summary>
        /// Scan group
        /// </summary>
        Group
    }

    /// <summary>
    /// Enumerations of the visibility modes.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public enum VisibilityMode
    {
        /// <summary>
        /// Non Discoverable Mode Discoverable mode Time-limited Discoverable mode
        /// </summary>
        NonDiscoverable,
        /// <summary>
        /// Visible Discoverable mode Time-limited Discoverable mode
        /// </summary>
        Discoverable,
        /// <summary>
        /// Time-limited Discoverable mode
        /// </summary>
        TimeLimitedDiscoverable
    }

    /// <summary>
    /// Enumerations of the shuffle modes.
    /// </summary>
    public enum ShuffleMode
    {
        /// <summary>
        /// Shuffle mode off
        /// </summary>
        Off,
        /// <summary>
        /// Scan all tracks and shuffle mode
        /// </summary>
        AllTrack,
        /// <summary>
        /// Shuffle group mode
        /// </summary>
        Group
    }

    /// <summary>
    /// SmartRemote SensorReport(Bluetooth Aldrin and Aircraft Pointing) data structure
    /// </summary>
    public struct SmartRcSensorDataStruct
    {
        /// <summary>
        /// Private fields with no accessors: this struct is only a fixed layout, so the field order
        /// here is the layout and reordering or retyping any field changes it.
        /// </summary>
        private byte sampling_time;
        /// <summary>
        /// Kept at one byte; widening it would move every field after it in the report.
        /// </summary>
        private byte sensor_type;
        /// <summary>
        /// touch_mode and sensor_type are single bytes, so each can hold only 0 to 255; any code or
        /// flag that needs more room would need a wider field and a new layout.
        /// </summary>
        private byte touch_mode;
        /// <summary>
        /// x, y and z each carry one accelerometer and one gyro sample as a SensorInfoStruct, so
        /// one report holds six shorts after the three header bytes.
        /// </summary>
        private SensorInfoStruct x;
        private SensorInfoStruct y;
        /// <summary>
        /// z is the last field; three axes of two shorts add 12 bytes after the three one-byte
        /// header fields.
        /// </summary>
        private SensorInfoStruct z;
    }

    /// <summary>
    /// Nested by value inside SmartRcSensorDataStruct; changing its two fields changes the size and
    /// offsets of every sensor report that embeds it.
    /// </summary>
    internal struct SensorInfoStruct
    {
        /// <summary>
        /// Kept as short (16 bits) per axis; widening it would shift the y and z entries that
        /// follow in the enclosing struct.
        /// </summary>
        private short accel_data;
        /// <summary>
        /// Gyro data follows accel data for each axis, so each axis entry is accel then gyro and
        /// the entries go x, y, then z.
        /// </summary>
        private short gyro_data;
    }

    /// <summary>
    /// SmartRemote ThroughputReport(Bluetooth Aldrin) data structure
    /// </summary>
    public struct SmartRcThroughputDataStruct
    {
        /// Total data size
        private long total_bytes;
        /// elapsed time form the start of data transfer
        private long total_msecs;
        /// speed of the data transfer
        private long throughput;
    }

    /// <summary>
    /// One record per socket connection; SocketFd and ServerFd are kept as separate fields so a
    /// connection can be matched both to its own socket and to the listening socket.
    /// </summary>
    internal struct SocketConnectionStruct
    {
        /// <summary>
        /// Descriptor values are plain ints; nothing here marks an unused or closed descriptor, so
        /// callers must track validity themselves.
        /// </summary>
        internal int SocketFd;
        internal int ServerFd;
        /// <summary>
        /// LocalRole tells whether this side of the connection acted as server or client, which
        /// decides whether ServerFd is meaningful for the record.
        /// </summary>
        internal BluetoothSocketRole LocalRole;
        /// <summary>
        /// Address and ServiceUuid are held as managed strings, so this record differs from the
        /// IntPtr-based discovery struct below and is not a direct copy of it.
        /// </summary>
        internal string Address;
        /// <summary>
        /// ServiceUuid is kept as text, not as a parsed Guid, so comparisons between UUIDs are
        /// string comparisons and depend on matching case and format.
        /// </summary>
        internal string ServiceUuid;
    }

    /// <summary>
    /// DataSize is the number of bytes at Data; readers must use it and not scan Data for a
    /// terminator.
    /// </summary>
    internal struct SocketDataStruct
    {
        /// <summary>
        /// SocketFd ties the received bytes back to a SocketConnectionStruct with the same
        /// SocketFd.
        /// </summary>
        internal int SocketFd;
        /// <summary>
        /// Declared as int, so a single record describes at most int.MaxValue bytes, and a negative
        /// value is not rejected here.
        /// </summary>
        internal int DataSize;
        /// <summary>
        /// Data is a raw pointer with no ownership recorded here; the record does not keep the
        /// buffer alive, so the bytes must be copied out before that buffer can be released.
        /// </summary>
        internal IntPtr Data;
    }

    /// <summary>
    /// The play status of AVRCP track
    /// </summary>
    public enum bt_avrcp_player_state_e {
        /// <summary>
        /// Stopped state.
        /// </summary>
        BT_AVRCP_PLAYER_STATE_STOPPED = 0,
        /// <summary>
        /// Playing state.
        /// </summary>
        BT_AVRCP_PLAYER_STATE_PLAYING = 1,
        /// <summary>
        /// Paused state.
        /// </summary>
        BT_AVRCP_PLAYER_STATE_PAUSED = 2,
        /// <summary>
        /// Forward seek(skip) state.
        /// </summary>
        BT_AVRCP_PLAYER_STATE_FORWARD_SEEK = 3,
        /// <summary>
        /// Rewind seek(skip) state.
        /// </summary>
        BT_AVRCP_PLAYER_STATE_REWIND_SEEK = 4
    }

    /// <summary>
    /// An Extended Bluetooth remote device information structure
    /// </summary>
    public struct bt_adapter_device_discovery_info_extended_s {
        /// remote_address is the remote Bluetooth adapter address of remote device.
        public IntPtr remote_address;
        /// remote_name is the remote device name.
        public IntPtr remote_name;
        /// bt_class is Bluetooth class structure of remote device.
        public BtClass bt_class;
        /// rssi is the received signal strength of the remote device.
        public int rssi;
        /// is_bonded is flag to determine whether remote device is bonded or not.
        public bool is_bonded;
        /// service_uuid is a Bluetooth service UUID of remote device.
        public IntPtr service_uuid;
        /// service_count is count of Bluetooth service of remote device.
        public int service_count;
        /// is_authorized is flag to determine whether remote device is authorized or not.
        public bool is_authorized;
        /// appearance is field containing GAP appearance
        public int appearance;
        /// manufacturer_data_len is length os the manufacturer_data field
        public int manufacturer_data_len;
        /// manufacturer_data is manufacturer data field
        public IntPtr manufacturer_data;
        /// vid is Vendor ID
        public Int16 vid;
        /// pid is Product ID
        public Int16 pid;
    }

    /// <summary>
    /// An Bluetooth headless remote device information structure.
    /// </summary>
    public struct bt_adapter_headless_dev_info_s {
        /// remote_address is the remote Bluetooth adapter address of remote device.
        private string remote_address;
        /// hexclass is the device class of the remote device in hex form.
        private string hexclass;
        /// null_pin_code is the status whether PIN is set or not.
        private byte null_pin_code ;
    }

    /// <summary>
    /// Enumeration for the Bluetooth Tx Power Class
    /// </summary>
    public enum bt_adapter_tx_pwr_class {
        /// <summary> Bluetooth Tx Power Class 1: 20 dBm (100 mW) </summary>
        BT_TX_PWR_CLASS_1_5 = 0x01,   /**< Tx Power Class 1.5 (upto 20 dBm) */
        /// <summary> Bluetooth Tx Power Class 2: 4 dBm (2.5 mW) </summary>
        BT_TX_PWR_CLASS_2 = 0x02     /**< Tx Power Class 2 (upto 4 dBm)*/
    }

    /// <summary>
    /// Enumerations for 3D SYNC modes.
    /// </summary>
    public enum Sync3dDtvMode {
        /// no state
        BT_SYNC3D_DTV_MODE_IDLE = 0,
        /// master state
        BT_SYNC3D_DTV_MODE_MASTER = 1,
        /// slave state
        BT_SYNC3D_DTV_MODE_SLAVE = 2,
        /// standalone state
        BT_SYNC3D_DTV_MODE_STANDALONE = 3
    }

    /// <summary>
    /// Enumerations for the available view format by the 3D SYNC specification.
    /// </summary>
    public enum Sync3dViewType {
        /// 3D full resolution mode ,1920x1080@60Hz (LR)
        BT_SYNC3D_VIEW_TYPE_3D = 0,
        /// 2D+2D 960x1080@120Hz (L/R - not synchronized with 3D-TV)
        BT_SYNC3D_VIEW_TYPE_2D2D_120 = 1,
        /// 2D+2D 1920x1080@240Hz
        BT_SYNC3D_VIEW_TYPE_2D2D_240 = 2,
        /// 2D+3D 1920x1080@120Hz
        BT_SYNC3D_VIEW_TYPE_2D3D = 3,
        /// 2D+2D 1920x1080@120Hz
        BT_SYNC3D_VIEW_TYPE_3D2D = 4,
        /// 3D+3D 1920x1080@120Hz
        BT_SYNC3D_VIEW_TYPE_3D3D = 5,
        /// quadview mode
        BT_SYNC3D_VIEW_TYPE_QUADVIEW = 6,
        /// MPEG view data is only supported for not shuttering mode.
        BT_SYNC3D_VIEW_TYPE_NO_SHUTTERING = 7
    }

    /// <summary>
    /// Enumerations for 3D SYNC events.
    /// </summary>
    public enum Sync3dEventType {
        /// 3D code change event
        SYNC3D_CODE_CHANGE_EVENT = 0,
        /// 3D frame period change event
        SYNC3D_FRAME_PERIOD_CHANGE_EVENT = 1
    }

}
