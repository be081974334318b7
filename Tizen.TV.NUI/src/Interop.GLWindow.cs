/*
 * Declares the native window calls, each bound twice to the same entry point: once in the GL
 * library and once in the Vulkan library. Plain-named methods cover creation, callback
 * registration, title, size, orientation, native handle, focus, visibility and the hint count.
 * Each one reads Tizen.NUI.Graphics.Backend on every call and forwards to the _vk import for
 * Vulkan and to the _gl import otherwise. From the supported-hint lookup onward, only the paired
 * imports are declared, so the caller makes the same backend check itself. New returns the window
 * as a raw pointer, and every other call takes it as a SafeHandle.
 */
using System;
using System.Runtime.InteropServices;
using global::System.Reflection;

namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        internal static partial class GLWindow
        {
            /// <summary>
            /// Size and position go in as a pointer to native memory, not as a managed value. The
            /// sample count and transparency flag pass straight through, and the new window comes
            /// back as a bare IntPtr.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_New", CallingConvention = CallingConvention.Cdecl)]
            internal static extern global::System.IntPtr New_gl(global::System.IntPtr windowSizePosition, string windowTitle, string windowClassName, int sample, bool transparent);

            /// <summary>
            /// Same entry point name as the GL import above; only the library file differs, and
            /// this pattern holds for every pair below.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_New", CallingConvention = CallingConvention.Cdecl)]
            internal static extern global::System.IntPtr New_vk(global::System.IntPtr windowSizePosition, string windowTitle, string windowClassName, int sample, bool transparent);
            /// <summary>
            /// Only the Vulkan backend selects the -vk library; any other backend value falls
            /// through to the GL library. P/Invoke binds an import on its first call, so a
            /// dispatcher never loads the library of the backend it does not select.
            /// </summary>
            internal static global::System.IntPtr New(global::System.IntPtr windowSizePosition, string windowTitle, string windowClassName, int sample, bool transparent)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return New_vk(windowSizePosition, windowTitle, windowClassName, sample, transparent);
                else
                    return New_gl(windowSizePosition, windowTitle, windowClassName, sample, transparent);
            }

            /// <summary>
            /// No CallingConvention is set on this pair, so the platform default convention applies
            /// to the call.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetGLWindowResizeCallback")]
            internal static extern void RegisterResizeCallback_gl(SafeHandle glWindowHandle, ResizeCallback resizeCallback);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetGLWindowResizeCallback")]
            internal static extern void RegisterResizeCallback_vk(SafeHandle glWindowHandle, ResizeCallback resizeCallback);
            /// <summary>
            /// The delegate is marshaled to a native function pointer that stays valid only while
            /// the managed delegate is reachable. The caller must keep a reference to it for as
            /// long as the window can report resizes.
            /// </summary>
            internal static void RegisterResizeCallback(SafeHandle glWindowHandle, ResizeCallback resizeCallback)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    RegisterResizeCallback_vk(glWindowHandle, resizeCallback);
                else
                    RegisterResizeCallback_gl(glWindowHandle, resizeCallback);
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetGLWindowFocusCallback")]
            internal static extern void RegisterFocusCallback_gl(SafeHandle glWindowHandle, FocusCallback focusCallback);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetGLWindowFocusCallback")]
            internal static extern void RegisterFocusCallback_vk(SafeHandle glWindowHandle, FocusCallback focusCallback);
            /// <summary>
            /// Same lifetime rule as the resize callback: keep the FocusCallback delegate
            /// referenced while native code can still call it. Like the resize pair, these imports
            /// use the default calling convention.
            /// </summary>
            internal static void RegisterFocusCallback(SafeHandle glWindowHandle, FocusCallback focusCallback)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    RegisterFocusCallback_vk(glWindowHandle, focusCallback);
                else
                    RegisterFocusCallback_gl(glWindowHandle, focusCallback);
            }

            /// <summary>
            /// No CharSet is set, so both strings are marshaled with the default character set and
            /// copied to native memory for the duration of the call.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetWindowTitleAndClass", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetWindowTitleAndClass_gl(SafeHandle glWindowHandle, string windowTitle, string windowClassName);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetWindowTitleAndClass", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetWindowTitleAndClass_vk(SafeHandle glWindowHandle, string windowTitle, string windowClassName);
            /// <summary>
            /// The SafeHandle is reference-counted by the marshaler during the call, so the window
            /// handle cannot be released while native code is still using it.
            /// </summary>
            internal static void SetWindowTitleAndClass(SafeHandle glWindowHandle, string windowTitle, string windowClassName)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    SetWindowTitleAndClass_vk(glWindowHandle, windowTitle, windowClassName);
                else
                    SetWindowTitleAndClass_gl(glWindowHandle, windowTitle, windowClassName);
            }

            /// <summary>
            /// Size goes in as a pointer to native memory. The object behind it must stay alive
            /// until the call returns.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetSize", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetSize_gl(SafeHandle glWindowHandle, global::System.IntPtr size);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetSize", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetSize_vk(SafeHandle glWindowHandle, global::System.IntPtr size);
            internal static void SetSize(SafeHandle glWindowHandle, global::System.IntPtr size)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    SetSize_vk(glWindowHandle, size);
                else
                    SetSize_gl(glWindowHandle, size);
            }

            /// <summary>
            /// Returns a native pointer rather than a size value; the caller interprets the pointer
            /// itself.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetSize", CallingConvention = CallingConvention.Cdecl)]
            internal static extern global::System.IntPtr GetSize_gl(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetSize", CallingConvention = CallingConvention.Cdecl)]
            internal static extern global::System.IntPtr GetSize_vk(SafeHandle glWindowHandle);
            /// <summary>
            /// Both imports return the pointer unchanged, so which library produced it depends on
            /// the backend at the moment of the call.
            /// </summary>
            internal static global::System.IntPtr GetSize(SafeHandle glWindowHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return GetSize_vk(glWindowHandle);
                else
                    return GetSize_gl(glWindowHandle);
            }

            /// <summary>
            /// WindowOrientation is passed as its underlying integer, so its member values must
            /// match the numbers the native side uses.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetPreferredOrientation", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetPreferredOrientation_gl(SafeHandle glWindowHandle, WindowOrientation orientation);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetPreferredOrientation", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetPreferredOrientation_vk(SafeHandle glWindowHandle, WindowOrientation orientation);
            internal static void SetPreferredOrientation(SafeHandle glWindowHandle, WindowOrientation orientation)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    SetPreferredOrientation_vk(glWindowHandle, orientation);
                else
                    SetPreferredOrientation_gl(glWindowHandle, orientation);
            }

            /// <summary>
            /// The returned integer is cast to WindowOrientation as is; a native value with no
            /// named member still comes back as that number.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetPreferredOrientation", CallingConvention = CallingConvention.Cdecl)]
            internal static extern WindowOrientation GetPreferredOrientation_gl(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetPreferredOrientation", CallingConvention = CallingConvention.Cdecl)]
            internal static extern WindowOrientation GetPreferredOrientation_vk(SafeHandle glWindowHandle);
            internal static WindowOrientation GetPreferredOrientation(SafeHandle glWindowHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return GetPreferredOrientation_vk(glWindowHandle);
                else
                    return GetPreferredOrientation_gl(glWindowHandle);
            }

            /// <summary>
            /// Yields the underlying native window handle as a bare IntPtr, with no SafeHandle
            /// wrapped around it.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetNativeHandle", CallingConvention = CallingConvention.Cdecl)]
            internal static extern global::System.IntPtr GetNativeHandle_gl(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetNativeHandle", CallingConvention = CallingConvention.Cdecl)]
            internal static extern global::System.IntPtr GetNativeHandle_vk(SafeHandle glWindowHandle);
            /// <summary>
            /// The pointer is returned unchanged from whichever library the current backend
            /// selects.
            /// </summary>
            internal static global::System.IntPtr GetNativeHandle(SafeHandle glWindowHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return GetNativeHandle_vk(glWindowHandle);
                else
                    return GetNativeHandle_gl(glWindowHandle);
            }

            /// <summary>
            /// The bool argument uses default bool marshaling, which is a four-byte integer on the
            /// native side.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetAcceptFocus", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetAcceptFocus_gl(SafeHandle glWindowHandle, bool accept);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetAcceptFocus", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetAcceptFocus_vk(SafeHandle glWindowHandle, bool accept);
            internal static void SetAcceptFocus(SafeHandle glWindowHandle, bool accept)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    SetAcceptFocus_vk(glWindowHandle, accept);
                else
                    SetAcceptFocus_gl(glWindowHandle, accept);
            }

            /// <summary>
            /// This is the read counterpart of SetAcceptFocus and is dispatched the same way. The
            /// bool return uses the same four-byte marshaling.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_IsFocusAcceptable", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool IsFocusAcceptable_gl(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_IsFocusAcceptable", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool IsFocusAcceptable_vk(SafeHandle glWindowHandle);
            internal static bool IsFocusAcceptable(SafeHandle glWindowHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return IsFocusAcceptable_vk(glWindowHandle);
                else
                    return IsFocusAcceptable_gl(glWindowHandle);
            }

            /// <summary>
            /// Show, Hide and IsVisible each take only the window handle and dispatch by backend
            /// like the calls above.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_Show", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Show_gl(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_Show", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Show_vk(SafeHandle glWindowHandle);
            internal static void Show(SafeHandle glWindowHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    Show_vk(glWindowHandle);
                else
                    Show_gl(glWindowHandle);
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_Hide", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Hide_gl(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_Hide", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Hide_vk(SafeHandle glWindowHandle);
            internal static void Hide(SafeHandle glWindowHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    Hide_vk(glWindowHandle);
                else
                    Hide_gl(glWindowHandle);
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_IsVisible", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool IsVisible_gl(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_IsVisible", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool IsVisible_vk(SafeHandle glWindowHandle);
            /// <summary>
            /// IsVisible returns the native result as a bool with no caching on the managed side,
            /// so each call asks the selected library again.
            /// </summary>
            internal static bool IsVisible(SafeHandle glWindowHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return IsVisible_vk(glWindowHandle);
                else
                    return IsVisible_gl(glWindowHandle);
            }

            /// <summary>
            /// The hint count is an unsigned native value passed back unchanged.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetSupportedAuxiliaryHintCount", CallingConvention = CallingConvention.Cdecl)]
            internal static extern uint GetSupportedAuxiliaryHintCount_gl(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetSupportedAuxiliaryHintCount", CallingConvention = CallingConvention.Cdecl)]
            internal static extern uint GetSupportedAuxiliaryHintCount_vk(SafeHandle glWindowHandle);
            /// <summary>
            /// This is the last dispatcher in the class; every import after it is called through
            /// its _gl or _vk variant directly.
            /// </summary>
            internal static uint GetSupportedAuxiliaryHintCount(SafeHandle glWindowHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return GetSupportedAuxiliaryHintCount_vk(glWindowHandle);
                else
                    return GetSupportedAuxiliaryHintCount_gl(glWindowHandle);
            }

            /// <summary>
            /// The entry point is named ...PropertyValue and returns an IntPtr rather than a
            /// string, so the caller converts the native result.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetSupportedAuxiliaryHintPropertyValue", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr GetSupportedAuxiliaryHint_gl(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetSupportedAuxiliaryHintPropertyValue", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr GetSupportedAuxiliaryHint_vk(SafeHandle glWindowHandle);

            /// <summary>
            /// The result is a uint, the same type as the id taken by the value setter and getter
            /// below.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_AddAuxiliaryHint", CallingConvention = CallingConvention.Cdecl)]
            internal static extern uint AddAuxiliaryHint_gl(SafeHandle glWindowHandle, string hint, string value);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_AddAuxiliaryHint", CallingConvention = CallingConvention.Cdecl)]
            internal static extern uint AddAuxiliaryHint_vk(SafeHandle glWindowHandle, string hint, string value);

            /// <summary>
            /// Removal is keyed by both the hint and value strings, and success comes back as a
            /// bool.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_RemoveAuxiliaryHint", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool RemoveAuxiliaryHint_gl(SafeHandle glWindowHandle, string hint, string value);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_RemoveAuxiliaryHint", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool RemoveAuxiliaryHint_vk(SafeHandle glWindowHandle, string hint, string value);

            /// <summary>
            /// This takes a uint id rather than the hint string, and returns success as a bool.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetAuxiliaryHintValue", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool SetAuxiliaryHintValue_gl(SafeHandle glWindowHandle, uint id, string value);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetAuxiliaryHintValue", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool SetAuxiliaryHintValue_vk(SafeHandle glWindowHandle, uint id, string value);

            /// <summary>
            /// Returns an IntPtr rather than a string, so the caller converts the result for the
            /// given id.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetAuxiliaryHintValuePropertyValue", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr GetAuxiliaryHintValue_gl(SafeHandle glWindowHandle, uint id);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetAuxiliaryHintValuePropertyValue", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr GetAuxiliaryHintValue_vk(SafeHandle glWindowHandle, uint id);

            /// <summary>
            /// Maps a hint string to a uint, the id type used by the value setter and getter.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetAuxiliaryHintId", CallingConvention = CallingConvention.Cdecl)]
            internal static extern uint GetAuxiliaryHintId_gl(SafeHandle glWindowHandle, string hint);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetAuxiliaryHintId", CallingConvention = CallingConvention.Cdecl)]
            internal static extern uint GetAuxiliaryHintId_vk(SafeHandle glWindowHandle, string hint);

            /// <summary>
            /// The region goes in as a pointer to native memory that must stay valid until the call
            /// returns.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetInputRegion", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetInputRegion_gl(SafeHandle glWindowHandle, global::System.IntPtr rect);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetInputRegion", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetInputRegion_vk(SafeHandle glWindowHandle, global::System.IntPtr rect);

            /// <summary>
            /// Brightness is a plain int, and no range is checked on the managed side. Success
            /// comes back as a bool.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetBrightness", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool SetBrightness_gl(SafeHandle glWindowHandle, int brightness);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetBrightness", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool SetBrightness_vk(SafeHandle glWindowHandle, int brightness);

            /// <summary>
            /// The read counterpart returns the brightness as an int straight from the selected
            /// library.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetBrightness", CallingConvention = CallingConvention.Cdecl)]
            internal static extern int GetBrightness_gl(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetBrightness", CallingConvention = CallingConvention.Cdecl)]
            internal static extern int GetBrightness_vk(SafeHandle glWindowHandle);

            /// <summary>
            /// Position is passed as a pointer to native memory, like size.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetPosition", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetPosition_gl(SafeHandle glWindowHandle, global::System.IntPtr position);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetPosition", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetPosition_vk(SafeHandle glWindowHandle, global::System.IntPtr position);

            /// <summary>
            /// Position comes back as a native pointer, not a managed value, so the caller
            /// interprets it.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetPosition", CallingConvention = CallingConvention.Cdecl)]
            internal static extern global::System.IntPtr GetPosition_gl(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_GetPosition", CallingConvention = CallingConvention.Cdecl)]
            internal static extern global::System.IntPtr GetPosition_vk(SafeHandle glWindowHandle);

            /// <summary>
            /// Transparency can be changed after creation; New separately takes an initial
            /// transparent flag.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetTransparency", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetTransparency_gl(SafeHandle glWindowHandle, bool transparent);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_SetTransparency", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetTransparency_vk(SafeHandle glWindowHandle, bool transparent);

            /// <summary>
            /// Reports transparency as a bool with default four-byte marshaling.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_IsTransparent", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool IsTransparent_gl(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_IsTransparent", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool IsTransparent_vk(SafeHandle glWindowHandle);

            /// <summary>
            /// Raise, Lower and Activate each take only the window handle and return nothing.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_Raise", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Raise_gl(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_Raise", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Raise_vk(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_Lower", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Lower_gl(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_Lower", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Lower_vk(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_Activate", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Activate_gl(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_Activate", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Activate_vk(SafeHandle glWindowHandle);

            /// <summary>
            /// Delete takes the window as a SafeHandle like the other calls, so the marshaler keeps
            /// the handle referenced while the native delete runs.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_Delete", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Delete_gl(SafeHandle glWindowHandle);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_DaliExt_GLWindow_Delete", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Delete_vk(SafeHandle glWindowHandle);
        }
    }
}
