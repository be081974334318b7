using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>
    /// Specify a delegate to respond internal logic or TC.
    /// </summary>
    /// <param name="user_data">in - if using lambda, send context safehandle in here</param>
    /// <param name="nPos"> DLNA Bookmark Position.</param>
    /// <returns> true to continue with the next iteration of the loop, false to break out of the loop</returns>
    /// <since_tizen> 4 </since_tizen>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool GetDlnaBookmarkCB(System.IntPtr user_data, int nPos);
}
