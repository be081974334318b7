/*
 * Binds two cdecl entry points of the native library libdali-extension-tv.so.0 through P/Invoke:
 * one annotates a numbered channel with a colour and a string tag and returns a bool, the other
 * ends annotation on a channel. The library is loaded on first call, so if it is missing the
 * failure appears then as DllNotFoundException.
 */
using System.Runtime.InteropServices;

namespace org.tizen.mycontents
{   
    public static class Interop {
        public static class Streamline {
            /// <summary>
            /// The enum's underlying type is uint, so each value reaches native code as its uint
            /// bits.
            /// </summary>
            public enum AnnotateColor : uint {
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
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_AnnotateChannelColor", CallingConvention = CallingConvention.Cdecl)]
            public static extern bool AnnotateChannelColor(uint channel, AnnotateColor annotateColor, string tag);
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_AnnotateChannelEnd", CallingConvention = CallingConvention.Cdecl)]
            public static extern void AnnotateChannelEnd(uint channel);
        }
    }
}
