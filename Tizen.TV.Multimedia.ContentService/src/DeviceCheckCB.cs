using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>Result of a device check started with CheckDevice.</summary>
    /// <param name="pUserData">user data given to CheckDevice</param>
    /// <param name="handle">device check handle</param>
    /// <param name="szData">check result as a string</param>
    /// <returns>true to go on receiving, false to stop</returns>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool DeviceCheckCB(System.IntPtr pUserData, DeviceCheckHandle handle, string szData);
}
