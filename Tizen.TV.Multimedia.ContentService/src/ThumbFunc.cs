using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia.ContentService
{
    /// <summary>Completion of a thumbnail request (ThumbRequest.func).</summary>
    /// <param name="response">native thumbnail response</param>
    /// <param name="userData">the request's user_data</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ThumbFunc(System.IntPtr response, System.IntPtr userData);
}
