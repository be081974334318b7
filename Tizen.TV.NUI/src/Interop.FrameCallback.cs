/*
 * Lets managed code read and bake a color by id through a native frame-callback handle. Both
 * libraries export the same entry points, and the library is chosen on each call: the Vulkan one
 * when Tizen.NUI.Graphics.Backend reports Vulkan, the other one in every other case.
 */
using System;
using System.Runtime.InteropServices;
using global::System.Reflection;

namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        internal static partial class FrameCallback
        {									
	        /// <summary>
	        /// Delegate shape for native code to call with elapsed seconds as a float. Cdecl
	        /// matches the imports, and the delegate must stay reachable while native code may call
	        /// it.
	        /// </summary>
	        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	        internal delegate void NativeFrameCallback(float elapsedSeconds);

            /// <summary>
            /// HandleRef keeps its wrapper object reachable until the native call returns, so the
            /// object behind jarg1 is not collected mid-call.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_FrameCallback_GetColor", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool GetColor_gl(global::System.IntPtr nativeHandle, uint id, global::System.Runtime.InteropServices.HandleRef jarg1);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_FrameCallback_GetColor", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool GetColor_vk(global::System.IntPtr nativeHandle, uint id, global::System.Runtime.InteropServices.HandleRef jarg1);
            /// <summary>
            /// The backend is read on every call, so a change of backend takes effect on the next
            /// call. The bool result is passed back unchanged.
            /// </summary>
            internal static bool GetColor(global::System.IntPtr nativeHandle, uint id, global::System.Runtime.InteropServices.HandleRef jarg1)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return GetColor_vk(nativeHandle, id, jarg1);
                else
                    return GetColor_gl(nativeHandle, id, jarg1);
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_FrameCallback_BakeColor", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool BakeColor_gl(global::System.IntPtr nativeHandle, uint id, global::System.Runtime.InteropServices.HandleRef jarg1);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_FrameCallback_BakeColor", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool BakeColor_vk(global::System.IntPtr nativeHandle, uint id, global::System.Runtime.InteropServices.HandleRef jarg1);
            internal static bool BakeColor(global::System.IntPtr nativeHandle, uint id, global::System.Runtime.InteropServices.HandleRef jarg1)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return BakeColor_vk(nativeHandle, id, jarg1);
                else
                    return BakeColor_gl(nativeHandle, id, jarg1);
            }
        }
    }
}
