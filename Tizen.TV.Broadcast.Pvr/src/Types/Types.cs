using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Broadcast.Pvr.Types
{
    /// <summary>
    /// Forward play speed passed to ControlAPI.PlayForward. The values are the native service's.
    /// </summary>
    public enum PsPlayForwardType
    {
    }

    /// <summary>
    /// Rewind speed passed to ControlAPI.PlayRewind. The values are the native service's.
    /// </summary>
    public enum PsPlayRewindType
    {
    }

    /// <summary>
    /// Skip kind passed to ControlAPI.PlaySkip. The values are the native service's.
    /// </summary>
    public enum PsPlaySkipType
    {
    }

    /// <summary>
    /// Recording kind (recording or timeshift) passed to RecordStart and IsRecordingAvailable.
    /// </summary>
    public enum PsRecordType
    {
    }

    /// <summary>
    /// Switch kind passed to ControlAPI.SwitchToRecord. The values are the native service's.
    /// </summary>
    public enum PsSwitchType
    {
    }

    /// <summary>
    /// Outcome the native service writes for progress, precheck and performance test queries.
    /// </summary>
    public enum PsResult
    {
    }

    /// <summary>
    /// Availability of the recording device, as DeviceAPI.IsAvailableDevice casts it from the
    /// native value.
    /// </summary>
    public enum DeviceStatus : uint
    {
    }

    /// <summary>
    /// Information on a recording device, filled by the native service.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PsDeviceInfo
    {
    }

    /// <summary>
    /// Information on a recorded file, filled by the native service.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PvrFileInfo
    {
    }

    /// <summary>
    /// Native signal callback registered through RegisterAPI.RegisterSignalCb.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void PvrServiceSignalCb(int signal, IntPtr data, IntPtr userData);

    /// <summary>
    /// Native result callback registered through RegisterAPI.RegisterPvrResultCb; method tells
    /// which operation the result is for.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void PvrServiceResultCb(int method, IntPtr data, IntPtr userData);
}
