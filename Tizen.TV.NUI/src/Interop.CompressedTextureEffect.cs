/*
 * Asks the native TV extension to build a compressed-texture effect from a file path, routing to
 * the Vulkan or GL library according to the current graphics backend.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        internal static partial class CompressedTextureEffect
        {
            /// <summary>
            /// The path is marshalled by the runtime's default P/Invoke string rules. Nothing on
            /// the managed side checks that the file exists.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_CreateCompressedTextureEffect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static IntPtr CreateCompressedTextureEffect_gl(string path);
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_CreateCompressedTextureEffect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static IntPtr CreateCompressedTextureEffect_vk(string path);
            /// <summary>
            /// Whatever the native side returns, including a zero pointer, reaches the caller
            /// unchanged.
            /// </summary>
            internal static IntPtr CreateCompressedTextureEffect(string path)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return CreateCompressedTextureEffect_vk(path);
                else
                    return CreateCompressedTextureEffect_gl(path);
            }
        }
    }
}
