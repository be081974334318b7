/*
 * Creates a colour blend effect through the native TV extension, picking the Vulkan or GL build of
 * that library from the active graphics backend.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        internal static partial class ColorBlendEffect
        {
            /// <summary>
            /// Both imports use the same entry point and differ only in the library, so the backend
            /// check decides which library is called.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_Dali_CreateColorBlendEffect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static IntPtr CreateColorBlendEffect_gl(global::System.Runtime.InteropServices.HandleRef jarg1);
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_Dali_CreateColorBlendEffect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static IntPtr CreateColorBlendEffect_vk(global::System.Runtime.InteropServices.HandleRef jarg1);

            /// <summary>
            /// Reads the backend on each call. The IntPtr is returned as is, with no zero check.
            /// </summary>
            internal static IntPtr CreateColorBlendEffect(global::System.Runtime.InteropServices.HandleRef jarg1)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return CreateColorBlendEffect_vk(jarg1);
                else
                    return CreateColorBlendEffect_gl(jarg1);
            }
        }
    }
}
