/*
 * Exposes the TV extension's cursor and input controls as pairs of native imports, with one
 * dispatching wrapper per pair. Each pair binds the same entry point in two libraries:
 * libdali-extension-tv.so.0 on the GL side and libdali-extension-tv-vk.so.0 on the Vulkan side.
 * The wrapper picks one by reading Tizen.NUI.Graphics.Backend at call time, and any value other
 * than Vulkan selects GL. Most operations report through a bool that is handed back without being
 * checked or turned into an exception. The entry point names suggest that module initialization
 * precedes the other calls and finalization follows them, but nothing here enforces that order.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        internal static partial class Cursor
        {
            /// <summary>
            /// A P/Invoke library is resolved when one of its imports is first called. A process
            /// that only ever takes one branch therefore only ever calls into one of the two
            /// libraries.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_CursorModuleInitialize", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool Initialize_gl();
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_CursorModuleInitialize", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool Initialize_vk();

            /// <summary>
            /// The managed name Deinitialize maps to the native CursorModuleFinalize entry point,
            /// so the two names differ across the boundary.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_CursorModuleFinalize", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static void Deinitialize_gl();
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_CursorModuleFinalize", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static void Deinitialize_vk();

            /// <summary>
            /// No parameters, so the bool result is the only feedback the native side gives.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_EnableMousePointer", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool EnableMousePointer_gl();
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_EnableMousePointer", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool EnableMousePointer_vk();

            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_DisableMousePointer", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool DisableMousePointer_gl();
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_DisableMousePointer", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool DisableMousePointer_vk();

            /// <summary>
            /// The touch pair has the same no-argument, bool-result shape as the mouse pointer
            /// pair.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_EnableTouchEvent", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool EnableTouchEvent_gl();
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_EnableTouchEvent", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool EnableTouchEvent_vk();

            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_DisableTouchEvent", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool DisableTouchEvent_gl();
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_DisableTouchEvent", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool DisableTouchEvent_vk();

            /// <summary>
            /// The managed name drops the Cursor prefix that the entry point carries; the same
            /// holds for SetType, SetPosition, GetPosition, SetConfig, UnSetConfig and SetTheme.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_CursorEnableShowAlways", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool EnableShowAlways_gl();
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_CursorEnableShowAlways", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool EnableShowAlways_vk();

            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_CursorDisableShowAlways", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool DisableShowAlways_gl();
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_CursorDisableShowAlways", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool DisableShowAlways_vk();

            /// <summary>
            /// Returns void, unlike most of its neighbours, so the caller gets no result to check
            /// after setting a cursor name.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_CursorSetType", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static void SetType_gl(string cursorName);
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_CursorSetType", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static void SetType_vk(string cursorName);

            /// <summary>
            /// x and y are plain 32-bit ints. No bounds check is made here, so negative values go
            /// to native code as they are.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_CursorSetPosition", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool SetPosition_gl(int x, int y);
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_CursorSetPosition", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool SetPosition_vk(int x, int y);

            /// <summary>
            /// The out parameters are marshalled as pointers to two ints that the native function
            /// writes. Managed code sees the values after the call returns.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_CursorGetPosition", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static void GetPosition_gl(out int x, out int y);
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_CursorGetPosition", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static void GetPosition_vk(out int x, out int y);

            /// <summary>
            /// data is an untyped pointer passed as an address. Whatever it points to must stay
            /// valid for the whole call.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_CursorSetConfig", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool SetConfig_gl(uint configType, IntPtr data);
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_CursorSetConfig", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool SetConfig_vk(uint configType, IntPtr data);

            /// <summary>
            /// Takes only configType, with no data pointer, unlike SetConfig.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_CursorUnSetConfig", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool UnSetConfig_gl(uint configType);
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_CursorUnSetConfig", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool UnSetConfig_vk(uint configType);

            /// <summary>
            /// The theme name is marshalled as a string in the same way as the cursor name in
            /// SetType.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_CursorSetTheme", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool SetTheme_gl(string cursorThemeName);
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_CursorSetTheme", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal extern static bool SetTheme_vk(string cursorThemeName);

            /// <summary>
            /// Returns the native result unchanged. Nothing here retries or throws on false, so
            /// callers decide what a failed start means.
            /// </summary>
            internal static bool Initialize()
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return Initialize_vk();
                else
                    return Initialize_gl();
            }

            /// <summary>
            /// Returns void, so teardown gives no result. It goes to whichever library the backend
            /// selects now, which should be the one Initialize used.
            /// </summary>
            internal static void Deinitialize()
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    Deinitialize_vk();
                else
                    Deinitialize_gl();
            }
            /// <summary>
            /// Each enable or disable wrapper from here on follows the same pattern. It checks the
            /// backend, calls one import and returns its bool as is.
            /// </summary>
            internal static bool EnableMousePointer()
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return EnableMousePointer_vk();
                else
                    return EnableMousePointer_gl();
            }
            internal static bool DisableMousePointer()
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return DisableMousePointer_vk();
                else
                    return DisableMousePointer_gl();
            }
            internal static bool EnableTouchEvent()
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return EnableTouchEvent_vk();
                else
                    return EnableTouchEvent_gl();
            }
            internal static bool DisableTouchEvent()
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return DisableTouchEvent_vk();
                else
                    return DisableTouchEvent_gl();
            }
            internal static bool EnableShowAlways()
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return EnableShowAlways_vk();
                else
                    return EnableShowAlways_gl();
            }
            internal static bool DisableShowAlways()
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return DisableShowAlways_vk();
                else
                    return DisableShowAlways_gl();
            }
            /// <summary>
            /// The cursor name is dispatched unchanged. A null string is marshalled to native code
            /// as a null pointer.
            /// </summary>
            internal static void SetType(string cursorName)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    SetType_vk(cursorName);
                else
                    SetType_gl(cursorName);
            }
            /// <summary>
            /// Both coordinates reach the selected binding unchanged, and its bool is returned as
            /// is.
            /// </summary>
            internal static bool SetPosition(int x, int y)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return SetPosition_vk(x, y);
                else
                    return SetPosition_gl(x, y);
            }
            /// <summary>
            /// Each branch passes the caller's out variables straight to an import that assigns
            /// them. This is what satisfies the C# rule that out parameters are assigned before
            /// return.
            /// </summary>
            internal static void GetPosition(out int x, out int y)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    GetPosition_vk(out x, out y);
                else
                    GetPosition_gl(out x, out y);
            }
            /// <summary>
            /// configType and data go to the same binding together. The wrapper does not inspect or
            /// copy either of them.
            /// </summary>
            internal static bool SetConfig(uint configType, IntPtr data)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return SetConfig_vk(configType, data);
                else
                    return SetConfig_gl(configType, data);
            }
            /// <summary>
            /// Forwards only the type, to the same backend-selected library that SetConfig would
            /// use.
            /// </summary>
            internal static bool UnSetConfig(uint configType)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return UnSetConfig_vk(configType);
                else
                    return UnSetConfig_gl(configType);
            }
            /// <summary>
            /// Returns the native bool for the theme change unchanged.
            /// </summary>
            internal static bool SetTheme(string cursorThemeName)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return SetTheme_vk(cursorThemeName);
                else
                    return SetTheme_gl(cursorThemeName);
            }
        }
    }
}
