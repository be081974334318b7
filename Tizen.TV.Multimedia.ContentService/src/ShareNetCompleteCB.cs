using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>Progress and end of a batch process (share).</summary>
    /// <param name="pUserData">user data set with SetShareUserDataUdata</param>
    /// <param name="share">share handle</param>
    /// <param name="eventtype">event type</param>
    /// <param name="szData">event data as a string</param>
    /// <returns>true to go on receiving, false to stop</returns>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool ShareNetCompleteCB(System.IntPtr pUserData, ShareHandle share, EventType eventtype, string szData);
}
