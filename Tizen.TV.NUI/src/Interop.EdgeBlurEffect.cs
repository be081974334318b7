/*
 * Creates an edge blur effect through the native TV extension, choosing the Vulkan or GL build of
 * the library from the current graphics backend.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        /// <summary>
        /// Unlike its neighbouring Interop classes, this one is not declared partial, so its
        /// members cannot be spread across other declarations.
        /// </summary>
        internal static class EdgeBlurEffect
        {
            /// <summary>
            /// Both imports share one entry point name. Only the library name separates the GL
            /// binding from the Vulkan one.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_Dali_CreateEdgeBlurEffect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static IntPtr CreateEdgeBlurEffect_gl(global::System.Runtime.InteropServices.HandleRef jarg1);
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_Dali_CreateEdgeBlurEffect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static IntPtr CreateEdgeBlurEffect_vk(global::System.Runtime.InteropServices.HandleRef jarg1);

            /// <summary>
            /// The HandleRef keeps the owner of jarg1 alive for the duration of the call. The
            /// resulting pointer is returned without a zero check.
            /// </summary>
            internal static IntPtr CreateEdgeBlurEffect(global::System.Runtime.InteropServices.HandleRef jarg1)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return CreateEdgeBlurEffect_vk(jarg1);
                else
                    return CreateEdgeBlurEffect_gl(jarg1);
            }
        }
    }
}
