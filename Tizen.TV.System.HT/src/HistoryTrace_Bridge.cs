/*
 * Declares the cdecl entry points of the native trace library: a single scope event, and a
 * begin/end pair that brackets a call. String arguments are pointers to ANSI text that the C#
 * caller allocates and frees.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.System.HT {
    static internal class HistoryTrace_Bridge {
       [DllImport(Library.Library.HTlib, CallingConvention = CallingConvention.Cdecl)]
       internal static extern int hscope_bridge(uint id,
            bool newId, IntPtr file, int line,
            IntPtr func, IntPtr args);

       [DllImport(Library.Library.HTlib, CallingConvention = CallingConvention.Cdecl)]
       internal static extern int htrace_bridge_begin(uint id,
            bool newId, IntPtr file, int line, IntPtr func,
            int outArguments, IntPtr args);

       [DllImport(Library.Library.HTlib, CallingConvention = CallingConvention.Cdecl)]
       internal static extern int htrace_bridge_end(IntPtr args);
    }
}
