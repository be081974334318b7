/*
 * Declares the native bindings that the TV extension of NUI calls into, grouped by area: video
 * canvas and image views, video color picking, window utilities, a GL application, a GL widget
 * application, the library names, and libc environment access. Most video and window wrappers
 * exist twice, once per library, and a small dispatcher reads Tizen.NUI.Graphics.Backend on every
 * call to choose the Vulkan import when the backend is Vulkan and the GL import otherwise.
 * GLApplication and GLWidgetApplication import from the GL library only and have no dispatcher.
 * Delegates passed to native registration calls are marshalled as function pointers, so the caller
 * must keep each delegate referenced for as long as native code may invoke it. Enum values here
 * cross the boundary as raw integers and must stay numerically identical to the native side.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        internal static partial class VideoCanvasView
        {
            /// <summary>
            /// Connects a handler to the display-area signal through the import for the active
            /// backend; jarg1 and jarg2 go through unchanged. HandleRef keeps the managed wrapper
            /// alive until the native call returns, so the wrapper cannot be collected mid-call.
            /// </summary>
            internal static void VideoCanvasViewUpdateDisplayAreaSignalConnect(HandleRef jarg1, HandleRef jarg2)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    VideoCanvasViewUpdateDisplayAreaSignalConnect_vk(jarg1, jarg2);
                }
                else
                {
                    VideoCanvasViewUpdateDisplayAreaSignalConnect_gl(jarg1, jarg2);
                }
            }

            /// <summary>
            /// Deletes a native signal object through the library that matches the active backend.
            /// The backend is read again here rather than remembered from creation, so it must
            /// match the backend that was active when the signal was obtained, or the delete
            /// reaches a library that never allocated it.
            /// </summary>
            internal static void VideoCanvasViewSignalTypeDelete(HandleRef jarg)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    VideoCanvasViewSignalTypeDelete_vk(jarg);
                }
                else
                {
                    VideoCanvasViewSignalTypeDelete_gl(jarg);
                }
            }

            /// <summary>
            /// Mirrors the connect call above; disconnect through the same backend and with the
            /// same pair of handles that were used to connect.
            /// </summary>
            internal static void VideoCanvasViewUpdateDisplayAreaSignalDisconnect(HandleRef jarg1, HandleRef jarg2)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    VideoCanvasViewUpdateDisplayAreaSignalDisconnect_vk(jarg1, jarg2);
                }
                else
                {
                    VideoCanvasViewUpdateDisplayAreaSignalDisconnect_gl(jarg1, jarg2);
                }
            }

            /// <summary>
            /// Takes and returns a raw IntPtr rather than a HandleRef, so nothing keeps a managed
            /// owner alive during the call; the caller must hold the owning wrapper until the
            /// result has been used.
            /// </summary>
            internal static IntPtr VideoCanvasViewUpcast(IntPtr jarg)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return VideoCanvasViewUpcast_vk(jarg);
                }
                else
                {
                    return VideoCanvasViewUpcast_gl(jarg);
                }
            }

            /// <summary>
            /// Returns the native pointer to the view's display-area signal, which is what the
            /// connect and disconnect wrappers above take as their first or second handle once
            /// wrapped.
            /// </summary>
            internal static IntPtr VideoCanvasViewUpdateDisplayAreaSignal(HandleRef jarg1)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return VideoCanvasViewUpdateDisplayAreaSignal_vk(jarg1);
                }
                else
                {
                    return VideoCanvasViewUpdateDisplayAreaSignal_gl(jarg1);
                }
            }
        }

        /// <summary>
        /// Color-pick bindings name their library directly instead of going through Libraries, and
        /// they have no GL or Vulkan split, so they resolve the same library under either backend.
        /// </summary>
        internal class VideoColorPick
        {
            /// <summary>
            /// Takes the subscription info as an untyped pointer, so the memory it points to must
            /// be laid out exactly as the native function reads it and must stay valid for the
            /// duration of the call; the int result is passed back to the caller as is.
            /// </summary>
            [DllImport("uifw_misc.so.0", EntryPoint = "ua_videocolorpick_subscribe", CallingConvention = CallingConvention.Cdecl)]
            public static extern int native_videocolorpick_subscribe(IntPtr info);

            /// <summary>
            /// Unsubscribes by integer id rather than by the info pointer that was passed to
            /// subscribe.
            /// </summary>
            [DllImport("uifw_misc.so.0", EntryPoint = "ua_videocolorpick_unsubscribe", CallingConvention = CallingConvention.Cdecl)]
            public static extern int native_videocolorpick_unsubscribe(int id);
        }

        /// <summary>
        /// Wraps the native video image view with a pair of imports per operation and one
        /// dispatcher each; New, SetPlayerHandle, Upcast and Delete all choose their library by the
        /// backend at the moment of the call.
        /// </summary>
        internal static class VideoImageView
        {
            [DllImport(Libraries.DaliExtension, EntryPoint = "CSharp_DaliExt_VideoImageView_New", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr New_gl();
            [DllImport(Libraries.DaliExtensionVK, EntryPoint = "CSharp_DaliExt_VideoImageView_New", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr New_vk();
            /// <summary>
            /// Creates the native view in the library of the current backend. The returned pointer
            /// belongs to that library, so the later Delete for it must run while the same backend
            /// is active.
            /// </summary>
            internal static IntPtr New()
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return New_vk();
                }
                else
                {
                    return New_gl();
                }
            }

            [DllImport(Libraries.DaliExtension, EntryPoint = "CSharp_DaliExt_delete_VideoImageView", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Delete_gl(HandleRef nativeHandle);
            [DllImport(Libraries.DaliExtensionVK, EntryPoint = "CSharp_DaliExt_delete_VideoImageView", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Delete_vk(HandleRef nativeHandle);
            /// <summary>
            /// Destroys a view created by New; calling it twice with the same handle would hand an
            /// already-freed object back to native code, so the owning wrapper must call it only
            /// once.
            /// </summary>
            internal static void Delete(HandleRef nativeHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Delete_vk(nativeHandle);
                }
                else
                {
                    Delete_gl(nativeHandle);
                }
            }

            [DllImport(Libraries.DaliExtension, EntryPoint = "CSharp_DaliExt_VideoImageView_SetPlayerHandle", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetPlayerHandle_gl(HandleRef nativeHandle, string type, IntPtr player);
            [DllImport(Libraries.DaliExtensionVK, EntryPoint = "CSharp_DaliExt_VideoImageView_SetPlayerHandle", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetPlayerHandle_vk(HandleRef nativeHandle, string type, IntPtr player);
            /// <summary>
            /// Attaches a player to the view. The type string is marshalled as a null-terminated
            /// native string for the duration of the call, and the player pointer is forwarded
            /// untouched.
            /// </summary>
            internal static void SetPlayerHandle(HandleRef nativeHandle, string type, IntPtr player)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    SetPlayerHandle_vk(nativeHandle, type, player);
                }
                else
                {
                    SetPlayerHandle_gl(nativeHandle, type, player);
                }
            }

            [DllImport(Libraries.DaliExtension, EntryPoint = "CSharp_DaliExt_VideoImageView_SWIGUpcast", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr Upcast_gl(IntPtr nativeHandle);
            [DllImport(Libraries.DaliExtensionVK, EntryPoint = "CSharp_DaliExt_VideoImageView_SWIGUpcast", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr Upcast_vk(IntPtr nativeHandle);
            /// <summary>
            /// Converts the view pointer into one for its base native type, as the SWIGUpcast entry
            /// point name indicates, so a base-class wrapper can be built over the same object.
            /// </summary>
            internal static IntPtr Upcast(IntPtr nativeHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return Upcast_vk(nativeHandle);
                }
                else
                {
                    return Upcast_gl(nativeHandle);
                }
            }
        }

        /// <summary>
        /// Window utilities take either a DALi window pointer or an Ecore window pointer and return
        /// plain ints rather than ErrorType, so callers cast the result when comparing it with
        /// ErrorType.
        /// </summary>
        internal static class WindowUtil
        {
            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_DaliExt_InitializeDaliWindowUtility", CallingConvention = CallingConvention.Cdecl)]
            internal static extern int InitializeDaliWindow_gl(IntPtr daliWindow);
            [DllImport(Libraries.DaliExtensionVK, EntryPoint = "Csharp_DaliExt_InitializeDaliWindowUtility", CallingConvention = CallingConvention.Cdecl)]
            internal static extern int InitializeDaliWindow_vk(IntPtr daliWindow);
            internal static int InitializeDaliWindow(IntPtr daliWindow)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return InitializeDaliWindow_vk(daliWindow);
                }
                else
                {
                    return InitializeDaliWindow_gl(daliWindow);
                }
            }

            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_DaliExt_InitializeEcoreWindowUtility", CallingConvention = CallingConvention.Cdecl)]
            internal static extern int InitializeEcoreWindow_gl(IntPtr ecoreWindow);
            [DllImport(Libraries.DaliExtensionVK, EntryPoint = "Csharp_DaliExt_InitializeEcoreWindowUtility", CallingConvention = CallingConvention.Cdecl)]
            internal static extern int InitializeEcoreWindow_vk(IntPtr ecoreWindow);
            internal static int InitializeEcoreWindow(IntPtr ecoreWindow)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return InitializeEcoreWindow_vk(ecoreWindow);
                }
                else
                {
                    return InitializeEcoreWindow_gl(ecoreWindow);
                }
            }

            /// <summary>
            /// The managed name GetResourceId binds to the native entry point that reads the
            /// Wayland window surface id, and it takes an Ecore window pointer.
            /// </summary>
            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_DaliExt_GetWlWindowSurfaceID", CallingConvention = CallingConvention.Cdecl)]
            internal static extern int GetResourceId_gl(IntPtr ecoreWindow);
            [DllImport(Libraries.DaliExtensionVK, EntryPoint = "Csharp_DaliExt_GetWlWindowSurfaceID", CallingConvention = CallingConvention.Cdecl)]
            internal static extern int GetResourceId_vk(IntPtr ecoreWindow);
            internal static int GetResourceId(IntPtr ecoreWindow)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return GetResourceId_vk(ecoreWindow);
                }
                else
                {
                    return GetResourceId_gl(ecoreWindow);
                }
            }

            /// <summary>
            /// Names the integer codes of the window utility, with Success at 0 and the failures
            /// numbered upward in the order the members are listed; the numbers are part of the
            /// native contract and must not be renumbered.
            /// </summary>
            internal enum ErrorType
            {
                Success = 0,
                InvalidWindow = 1,
                ConnectWaylandDisplay = 2,
                WaylandDisplay = 3,
                WaylandSurface = 4,
                WaylandRegistry = 5,
                WaylandInput = 6,
                WaylandSeat = 7,
            }
        }

        /// <summary>
        /// Bindings for the plain GL application. New returns the application pointer, while most
        /// other calls take a SafeHandle, so the caller wraps that pointer in a SafeHandle before
        /// using the rest.
        /// </summary>
        internal static class GLApplication
        {
            /// <summary>
            /// Passed by value to RegisterEventCallback. A C# struct defaults to sequential layout,
            /// so the field order keyEvent, touchEvent, hoverEvent is the order in which native
            /// code sees the three function pointers; reordering the fields swaps the handlers.
            /// </summary>
            internal struct EventCallback
            {
                public GLEvent keyEvent;
                public GLEvent touchEvent;
                public GLEvent hoverEvent;
            }

            /// <summary>
            /// One delegate type serves key, touch and hover events; the IntPtr is the native event
            /// data and is only valid during the callback.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GLEvent(IntPtr key);

            /// <summary>
            /// The bool return uses the default interop marshalling, a 4-byte integer, so the
            /// native caller must read an int-sized value.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate bool UpdateCallback();

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void UpdateCallbackWithArgs(IntPtr eglDisplay, IntPtr eglSurface);

            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_GL_CreateApplication")]
            public static extern IntPtr New();

            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_GL_AppInit")]
            public static extern void CreateAppInit(global::System.Runtime.InteropServices.SafeHandle jarg1, global::System.Runtime.InteropServices.SafeHandle jarg2);

            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_GL_CreateWindow")]
            public static extern void CreateWindow(global::System.Runtime.InteropServices.SafeHandle jarg1, IntPtr jarg2, int width, int height,
                                                    int nSample, bool isTransparent);

            /// <summary>
            /// Unlike CreateWindow, this returns the created window pointer, which is the kind of
            /// window value that SetAcceptFocus and AddAuxiliaryHint take.
            /// </summary>
            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_GL_CreateEcoreWindow")]
            public static extern IntPtr CreateEcoreWindow(global::System.Runtime.InteropServices.SafeHandle jarg1, string windowTitle, string windowClass, int width, int height,
                                                    int nSample, bool isTransparent);

            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_GL_EcoreWindow_SetAcceptFocus")]
            public static extern void SetAcceptFocus(IntPtr window, bool isFocus);

            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_GL_EcoreWindow_AddAuxiliaryHint")]
            public static extern void AddAuxiliaryHint(IntPtr window, int id, string hint, string val);

            /// <summary>
            /// Registers two update delegates at once: one with no arguments that returns a bool,
            /// and one that receives the EGL display and surface. Both must stay referenced on the
            /// managed side while the application runs.
            /// </summary>
            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_GL_AddUpdateEventHandler")]
            public static extern void RegisterUpdateCallback(global::System.Runtime.InteropServices.SafeHandle jarg1, UpdateCallback callback, UpdateCallbackWithArgs callback_with_args);

            /// <summary>
            /// The struct is copied to native code, but the delegates inside it are marshalled to
            /// function pointers, so the delegate instances themselves must still be kept alive by
            /// the caller.
            /// </summary>
            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_GL_AddEcoreEventHandler")]
            public static extern void RegisterEventCallback(global::System.Runtime.InteropServices.SafeHandle jarg1,  EventCallback callback_with_args);

            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_GL_Application_OnPause")]
            public static extern void OnPause(global::System.Runtime.InteropServices.SafeHandle jarg1);

            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_GL_Application_OnResume")]
            public static extern void OnResume(global::System.Runtime.InteropServices.SafeHandle jarg1);
        }

        /// <summary>
        /// Bindings for the GL widget application. Every call returns ErrorCode, where None (0)
        /// means success, and all imports come from the GL library without backend dispatch.
        /// </summary>
        internal static class GLWidgetApplication
        {
            /// <summary>
            /// argc should equal argv.Length; the array is marshalled as an array of native string
            /// pointers, and native code reads argc entries from it.
            /// </summary>
            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_DaliExt_GLWidgetAppRun")]
            internal static extern ErrorCode Run(int argc, string[] argv);

            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_DaliExt_GLWidgetAppExit")]
            internal static extern ErrorCode Exit();

            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_DaliExt_SetGLWidgetAppWindowProperties")]
            internal static extern ErrorCode SetWindowProperty(int sample, bool isTransparent);

            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_DaliExt_RegisterGLWidgetAppInitCallback")]
            internal static extern ErrorCode RegisterInitCallback(AppInitCallback callback);
            /// <summary>
            /// A single delegate type covers pause, resume and terminate; the type argument says
            /// which of these events the delegate is registered for.
            /// </summary>
            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_DaliExt_RegisterGLWidgetAppNormalCallback")]
            internal static extern ErrorCode RegisterNormalCallback(AppNormalCallback callback, GLWidgetAppCallbackType type);
            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_DaliExt_RegisterGLWidgetAppLowBatteryCallback")]
            internal static extern ErrorCode RegisterLowBatteryCallback(AppLowBatteryCallback callback);
            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_DaliExt_RegisterGLWidgetAppLangChangedCallback")]
            internal static extern ErrorCode RegisterLanguageChangedCallback(AppLanguageChangedCallback callback);
            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_DaliExt_RegisterGLWidgetAppRegionChangedCallback")]
            internal static extern ErrorCode RegisterRegionChangedCallback(AppRegionChangedCallback callback);
            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_DaliExt_RegisterGLWidgetAppLowMemoryCallback")]
            internal static extern ErrorCode RegisterLowMemoryCallback(AppLowMemoryCallback callback);
            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_DaliExt_RegisterGLWidgetAppResizeCallback")]
            internal static extern ErrorCode RegisterResizeCallback(InstanceResizeCallback callback);
            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_DaliExt_RegisterGLWidgetInstanceUpdateCallback")]
            internal static extern ErrorCode RegisterInstanceUpdateCallback(InstanceUpdateCallback callback);

            /// <summary>
            /// Registers the GL init, update and update-with-EGL-arguments callbacks together;
            /// GLInitCallback receives the surface width and height.
            /// </summary>
            [DllImport(Libraries.DaliExtension, EntryPoint = "Csharp_DaliExt_RegisterGLAppCallbacks")]
            internal static extern ErrorCode RegisterGLCallback(GLInitCallback initCallback, GLUpdateCallback updateCallback, GLUpdateCallbackWithArgs updateWithargsCallbacks);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AppInitCallback(IntPtr content, int w, int h);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AppNormalCallback();

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AppLanguageChangedCallback(IntPtr language);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AppLowBatteryCallback(LowBatteryStatus status);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AppLowMemoryCallback(LowMemoryStatus status);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AppRegionChangedCallback(IntPtr region);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void InstanceResizeCallback(int width, int height);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void InstanceUpdateCallback(IntPtr content, bool force);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GLInitCallback(int width, int height);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate bool GLUpdateCallback();

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GLUpdateCallbackWithArgs(IntPtr eglDisplay, IntPtr eglSurface);

            /// <summary>
            /// Returned directly by the imports above, so each numeric value must match the native
            /// return code exactly; the very large negative members sit far outside the small ones
            /// and must not be renumbered.
            /// </summary>
            internal enum ErrorCode : int
            {
                None = 0,
                InvalidParameter = -22,
                OutOfMemory = -12,
                ResourceBusy = -16,
                PermissionDenied = -13,
                Canceled = -125,
                IoError = -5,
                TimedOut = -1073741823,
                NotSupported = -1073741822,
                FileNoSpaceOnDevice = -28,
                Fault = -49545215,
                AlreadyExist = -49545214,
                AlreadyStarted = -49545212,
                NotExist = -49545208,
                Disabled = -49545200,
                MaxExceeded = -49545199,
            }

            internal enum LowBatteryStatus : uint
            {
                None = 0,
                PowerOff = 1,
                CriticalLow = 2,
            }

            /// <summary>
            /// Values run 0, 1, 2, 4 rather than consecutively, so a status is compared against
            /// these exact numbers and cannot be derived from its position in the list.
            /// </summary>
            internal enum LowMemoryStatus : uint
            {
                Invalid = 0,
                Normal = 1,
                SoftWarning = 2,
                HardWarning = 4,
            }

            /// <summary>
            /// Not used by any import in this class; it names two integer destroy modes, 0 and 1.
            /// </summary>
            internal enum GLWidgetAppDestroyType : int
            {
                Permanent = 0,
                Temporary = 1
            }

            internal enum GLWidgetAppCallbackType : uint
            {
                Pause = 0,
                Resume = 1,
                Terminate = 2,
            }
        };

        /// <summary>
        /// File names of the GL and Vulkan builds of the extension library. The DllImports use
        /// these constants, so renaming a library means editing only this class.
        /// </summary>
        internal static class Libraries
        {
            public const string DaliExtension = "libdali-extension-tv.so.0";
            public const string DaliExtensionVK = "libdali-extension-tv-vk.so.0";
        }

        /// <summary>
        /// Thin bindings to libc setenv and getenv, acting on the environment of the current
        /// process.
        /// </summary>
        internal static class SystemConfigUtil
        {
            /// <summary>
            /// A nonzero overwrite replaces an existing value, while 0 leaves an existing value in
            /// place; libc returns 0 on success and -1 on failure.
            /// </summary>
            [DllImport("libc", EntryPoint = "setenv")]
            internal extern static int SetEnv(string name, string val, int overwrite);

            /// <summary>
            /// Returns a pointer into process-owned environment storage, or IntPtr.Zero when the
            /// name is not set; the caller converts it to a string and must not free it.
            /// </summary>
            [DllImport("libc", EntryPoint = "getenv")]
            internal extern static IntPtr GetEnv(string name);
        }
    }
}
