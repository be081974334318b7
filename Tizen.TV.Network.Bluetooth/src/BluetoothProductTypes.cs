using System.Runtime.InteropServices;

namespace Tizen.TV.Network.Bluetooth
{
    // The types below are handed between the native layer and the callers as they are; nothing
    // in this part reads their values, so only the members it uses are declared.

    /// <summary>
    /// Audio role selected for Bluetooth audio devices.
    /// </summary>
    public enum BTAudioRoleType
    {
    }

    /// <summary>
    /// Audio stream routed to Bluetooth audio devices.
    /// </summary>
    public enum BTAudioStreamType
    {
    }

    /// <summary>
    /// Local IO capability of the adapter.
    /// </summary>
    public enum BTAdapterIOCapability
    {
    }

    /// <summary>
    /// Mute status sent to the AVRCP target.
    /// </summary>
    public enum AvrcpMuteStatus
    {
    }

    /// <summary>
    /// Command sent by the AVRCP target.
    /// </summary>
    public enum DeviceSendAvrcpCmd
    {
    }

    /// <summary>
    /// Type of the connected smart remote.
    /// </summary>
    public enum HidDeviceTypeEnum
    {
        /// <summary>
        /// No valid device type.
        /// </summary>
        BT_HID_INVALID_DEVICE_TYPE = -1
    }

    /// <summary>
    /// Voice data of the smart remote.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BtHidVoiceDataStruct
    {
    }

    /// <summary>
    /// Connected smart remote information.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BtDeviceInfo
    {
    }

    /// <summary>
    /// HID information of a bonded device.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct HidDeviceInfoStruct
    {
    }

    /// <summary>
    /// MobileRC data.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BtHidMobileRcDataStruct
    {
    }

    /// <summary>
    /// Battery status of the smart remote.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BtHidBatteryStatusInfoStruct
    {
    }

    /// <summary>
    /// MBR response of the remote.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BtHidMbrReturnStruct
    {
    }

    /// <summary>
    /// AVRCP controller media information.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BtAvrcpCtMediaInfo
    {
    }

    /// <summary>
    /// AVRCP features of the remote device.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BtAvrcpRemoteFeatures
    {
    }

    /// <summary>
    /// AVRCP key event.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BtAvrcpKeyEvent
    {
    }

    /// <summary>
    /// AVRCP controller track information.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BtAvrcpCtTrackInfo
    {
    }
}
