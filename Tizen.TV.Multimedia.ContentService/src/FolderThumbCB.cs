using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>Specifies a delegate to respond internal logic or TC</summary>
    /// <param name="pUserData">in - if using lambda, send context safehandle in here</param>
    /// <param name="agent">agent handle in TC</param>
    /// <param name="szData">string converted from (void *) to (char *) if user data is string.</param>
    /// <returns> true to continue with the next iteration of the loop, false to break out of the loop</returns>
    /// <since_tizen> 4 </since_tizen>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool FolderThumbCB(System.IntPtr pUserData, FolderThumbHandle agent, string szData);
}
