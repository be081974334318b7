/*
 * Wraps the native adinfo library's TIFA and limit-ad-tracking calls. The string overload of
 * GetTIFA calls the pointer overload, copies the native string into a managed string and releases
 * the native buffer through the libc free binding.
 */
using System;
using System.Runtime.InteropServices;

internal static partial class Interop
{
    internal static partial class Adinfo
    {
        [DllImport(Libraries.Adinfo, EntryPoint = "adinfo_get_tifa", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetTIFA(ref IntPtr tifa);
        [DllImport(Libraries.Adinfo, EntryPoint = "adinfo_is_lat_enabled", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsLATEnabled();

        public static int GetTIFA(ref string tifa)
        {
            IntPtr buf = IntPtr.Zero;
            int ret = GetTIFA(ref buf);
            // When the native call leaves the pointer null, tifa keeps its incoming value; the
            // native return code is passed back either way.
            if (buf != IntPtr.Zero)
            {
                tifa = Marshal.PtrToStringAnsi(buf);
                Interop.Libc.Free(buf);
            }
            return ret;
        }
    }
}
