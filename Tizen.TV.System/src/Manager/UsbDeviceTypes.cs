using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.System.Manager
{
    /// <summary>USB device classes; the numbers are the native ones.</summary>
    public enum UsbClassE
    {
    }

    /// <summary>File system types of a mass storage device; the numbers are the native ones.</summary>
    public enum FsTypeE
    {
    }

    /// <summary>Disk types of a mass storage device; the numbers are the native ones.</summary>
    public enum DiskTypeE
    {
    }

    /// <summary>Mount states of a mass storage device; the numbers are the native ones.</summary>
    public enum UsbMassStorageStateE
    {
    }

    /// <summary>What the USB device calls return.</summary>
    public enum UsbDeviceError
    {
        None = 0,
        /// <summary>The call is not supported in this state (for example, already initialized).</summary>
        InvalidOperationError = -38,
    }

    /// <summary>A device was connected or removed; action names which.</summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UsbDeviceActionCb(IntPtr usbDevice, IntPtr action, IntPtr userData);

    /// <summary>A device signal with its id.</summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UsbDeviceSignalIdCb(IntPtr usbDevice, int signalId, IntPtr userData);

    /// <summary>The mount path of the device at devPath changed.</summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void StorageMountPathChangedCb(IntPtr devPath, IntPtr mountPath, IntPtr userData);

    /// <summary>The file system type of the device at devPath changed.</summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void StorageFstypeChangedCb(IntPtr devPath, int fsType, IntPtr userData);
}
