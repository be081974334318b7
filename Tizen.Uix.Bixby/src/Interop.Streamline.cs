/*
 * Declares native entry points that open a colour-tagged annotation on a numbered channel and
 * close it again by channel and tag, both using the Cdecl convention.
 */
using System.Runtime.InteropServices;

internal static partial class Interop
{
    internal static partial class Streamline
    {
        [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_AnnotateChannelColor", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool AnnotateChannelColor(uint channel, AnnotateColor annotateColor, string tag);

        /// <summary>
        /// Takes the same channel number and tag string as AnnotateChannelColor, but no colour.
        /// </summary>
        [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_AnnotateChannelEnd", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void AnnotateChannelEnd(uint channel, string tag);

        /// <summary>
        /// Each value passes unchanged as the uint colour argument of AnnotateChannelColor.
        /// </summary>
        internal enum AnnotateColor : uint
        {
            Red = 0x0000ff1b,
            Blue = 0xffb5001b,
            Green = 0x00ff001b,
            Purple = 0xff00ff1b,
            Yellow = 0x00ffff1b,
            Cyan = 0xffff001b,
            White = 0xffffff1b,
            LightGrey = 0xbbbbbb1b,
            DarkGrey = 0x5555551b,
            Black = 0x0000001b
        }
    }
}
