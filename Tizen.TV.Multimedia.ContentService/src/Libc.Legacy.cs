/*
 * Binds the C library free, so native buffers returned by the string getters can be released from
 * managed code once their text is copied.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia.ContentService
{
    internal static partial class Interop
    {
        internal static class Libc
        {
            [DllImport("libc.so.6", EntryPoint = "free", CallingConvention = CallingConvention.Cdecl)]
            internal static extern int Free(IntPtr ptr);
        }
    }
}
