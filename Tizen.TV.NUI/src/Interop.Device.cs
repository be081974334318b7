/*
 * Queries the native TV extension for an input device's type by name, using the Vulkan or GL
 * library as the current graphics backend decides.
 */
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        internal static partial class Device
        {
            /// <summary>
            /// The int result is returned raw. What each value means is defined on the native side,
            /// not here.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_InputDeviceGetType", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static int GetType_gl(string deviceName);
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_InputDeviceGetType", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static int GetType_vk(string deviceName);
            /// <summary>
            /// Passes the device name through and returns the chosen binding's int unchanged. No
            /// mapping or caching is done between calls.
            /// </summary>
            internal static int GetType(string deviceName)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return GetType_vk(deviceName);
                else
                    return GetType_gl(deviceName);
            }
        }
    }
}
