using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>End of DLNA service initialisation or finalisation.</summary>
    /// <param name="pUserData">user data given with the callback</param>
    /// <returns>true to go on receiving, false to stop</returns>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool DlnaInitCB(System.IntPtr pUserData);
}
