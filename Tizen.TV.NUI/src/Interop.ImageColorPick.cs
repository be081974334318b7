/*
 * Gives access to a native color-pick operation on an image file, either synchronously or through
 * a callback, and optionally limited to a rectangle. Each entry point is declared twice, once
 * against a Vulkan library and once against the other library. Each public wrapper reads
 * Tizen.NUI.Graphics.Backend on every call to choose which declaration to invoke, and passes its
 * arguments through unchanged.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        internal class ImageColorPick
        {
            /// <summary>
            /// Native code calls this with two raw pointers, the image path and the color value,
            /// which the handler converts itself. The delegate passed to an async call must stay
            /// referenced until native code has called it.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NativeColorPickValueAsyncCallback(IntPtr imagePath, IntPtr colorValue);
            /// <summary>
            /// The _gl and _vk declarations use the same entry point name; only the library
            /// differs. The string path is marshalled as a native char pointer with the default
            /// ANSI setting, which .NET on Unix encodes as UTF-8.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GetColorpickValue", CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetColorPickValueSync_gl(string imagePath);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GetColorpickValue", CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetColorPickValueSync_vk(string imagePath);
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GetColorpickValueAsync", CallingConvention = CallingConvention.Cdecl)]
            public static extern void GetColorPickValueAsync_gl(string imagePath, NativeColorPickValueAsyncCallback colorPickValueCallback);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GetColorpickValueAsync", CallingConvention = CallingConvention.Cdecl)]
            public static extern void GetColorPickValueAsync_vk(string imagePath, NativeColorPickValueAsyncCallback colorPickValueCallback);
            /// <summary>
            /// These overloads take an extra rectHandle and bind to the Rect entry points, so
            /// passing a rectangle selects a different native function rather than an optional
            /// argument of the same one.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GetColorpickValueRectSync", CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetColorPickValueSync_gl(string imagePath, IntPtr rectHandle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GetColorpickValueRectSync", CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetColorPickValueSync_vk(string imagePath, IntPtr rectHandle);
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GetColorpickValueRectAsync", CallingConvention = CallingConvention.Cdecl)]
            public static extern void GetColorPickValueAsync_gl(string imagePath, NativeColorPickValueAsyncCallback colorPickValueCallback, IntPtr rectHandle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GetColorpickValueRectAsync", CallingConvention = CallingConvention.Cdecl)]
            public static extern void GetColorPickValueAsync_vk(string imagePath, NativeColorPickValueAsyncCallback colorPickValueCallback, IntPtr rectHandle);

            /// <summary>
            /// Returns the raw native pointer from the sync call; the caller turns it into a
            /// managed value.
            /// </summary>
            public static IntPtr GetColorPickValueSync(string imagePath)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   return GetColorPickValueSync_vk(imagePath);
                }
                else
                {
                   return GetColorPickValueSync_gl(imagePath);
                }
            }

            public static void GetColorPickValueAsync(string imagePath, NativeColorPickValueAsyncCallback colorPickValueCallback)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   GetColorPickValueAsync_vk(imagePath, colorPickValueCallback);
                }
                else
                {
                   GetColorPickValueAsync_gl(imagePath, colorPickValueCallback);
                }
            }

            public static IntPtr GetColorPickValueSync(string imagePath, IntPtr rectHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   return GetColorPickValueSync_vk(imagePath, rectHandle);
                }
                else
                {
                   return GetColorPickValueSync_gl(imagePath, rectHandle);
                }
            }

            /// <summary>
            /// The callback comes before rectHandle here, matching the order in the native
            /// declarations above.
            /// </summary>
            public static void GetColorPickValueAsync(string imagePath, NativeColorPickValueAsyncCallback colorPickValueCallback, IntPtr rectHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   GetColorPickValueAsync_vk(imagePath, colorPickValueCallback, rectHandle);
                }
                else
                {
                   GetColorPickValueAsync_gl(imagePath, colorPickValueCallback, rectHandle);
                }
            }
        }
    }
}
