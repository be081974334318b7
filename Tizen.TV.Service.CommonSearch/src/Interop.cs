/*
 * Declares native entry points in a TV extension library that mark a numbered channel with a color
 * and a text tag, and that end the mark on that channel. The enum gives the color values passed to
 * the first call.
 */
using System.Runtime.InteropServices;

namespace Tizen.TV.Service.CommonSearch
{
    internal static class Interop
    {
        internal static class Streamline
        {
            /// <summary>
            /// Returns the native library's bool result, and the enum is passed as its underlying
            /// uint. The tag string is marshalled with the default string marshalling.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_AnnotateChannelColor")]
            internal static extern bool AnnotateChannelColor(uint channel, Interop.Streamline.AnnotateColor annotateColor, string tag);

            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_AnnotateChannelEnd")]
            internal static extern void AnnotateChannelEnd(uint channel);

            internal enum AnnotateColor : uint
            {
                Red = 0x0000FF1B,
                Blue = 0xFFB5001B,
                Green = 0x00FF001B,
                Purple = 0xFF00FF1B,
                Yellow = 0x00FFFF1B,
                Cyan = 0xFFFF001B,
                White = 0xFFFFFF1B,
                LightGrey = 0xBBBBBB1B,
                DarkGrey = 0x5555551B,
                Black = 0x0000001B
            };
        }
    }
}
