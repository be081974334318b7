/*
 * Declares P/Invoke bindings to a native DALi extension library that marks coloured, tagged
 * annotation channels. Main uses them to mark the start of the process. Both functions use the
 * Cdecl calling convention.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Tizen.TV.Service.SearchAll
{
    internal static class Interop
    {
        internal static class Streamline
        {
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_AnnotateChannelColor", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool AnnotateChannelColor(uint channel, AnnotateColor annotateColor, string tag);

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_AnnotateChannelEnd", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void AnnotateChannelEnd(uint channel);

            /// <summary>
            /// These values are passed unchanged to the native function as a uint colour argument.
            /// </summary>
            internal enum AnnotateColor : uint
            {
                Red = 65307,
                Blue = 4290052123,
                Green = 16711707,
                Purple = 4278255387,
                Yellow = 16776987,
                Cyan = 4294901787,
                White = 4294967067,
                LightGrey = 3149642523,
                DarkGrey = 1431655707,
                Black = 27
            }
        }
    }
}
