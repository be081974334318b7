/*
 * Chooses between two native bindings for a window handle on every call. Each internal static
 * method reads Tizen.NUI.Graphics.Backend and forwards its arguments unchanged to the method of
 * the same name ending in _vk when the backend is Vulkan, or ending in _gl for any other backend
 * value. Nothing is cached, so the branch follows whatever backend is set at the moment of the
 * call. The methods cover auxiliary hints, input region, brightness, position, transparency,
 * stacking, activation and deletion. Apart from that backend value, they depend only on the handle
 * and arguments the caller passes in.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        internal static partial class GLWindow
        {
            /// <summary>
            /// Marshalled with the Cdecl convention so native code can call it as a plain C
            /// function pointer. The delegate instance handed to native code has to stay referenced
            /// on the managed side for as long as native code may invoke it, or the garbage
            /// collector can reclaim it.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate void FocusCallback(bool focus);
            /// <summary>
            /// Receives the size as a raw pointer rather than a managed value, so the handler has
            /// to read or wrap it itself.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate void ResizeCallback(IntPtr size);

            /// <summary>
            /// Backed by uint with explicit values, so casting a member gives 0, 90, 180 or 270,
            /// not its position 0 to 3; landscapeinverse, for example, casts to 270.
            /// </summary>
            internal enum WindowOrientation : uint
            {
                portrait = 0,
                landscape = 90,
                portraitinverse = 180,
                landscapeinverse = 270
            }

            /// <summary>
            /// Returns the native pointer as is; turning it into a managed value is left to the
            /// caller.
            /// </summary>
            internal static IntPtr GetSupportedAuxiliaryHint(global::System.Runtime.InteropServices.SafeHandle glWindowHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                   return GetSupportedAuxiliaryHint_vk(glWindowHandle);
                }
                else
                {
                   return GetSupportedAuxiliaryHint_gl(glWindowHandle);
                }
            }
            /// <summary>
            /// Returns a uint id, the same type that SetAuxiliaryHintValue and
            /// GetAuxiliaryHintValue take to address a hint.
            /// </summary>
            internal static uint AddAuxiliaryHint(global::System.Runtime.InteropServices.SafeHandle glWindowHandle, string hint, string value)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return AddAuxiliaryHint_vk(glWindowHandle, hint, value);
                }
                else
                {
                    return AddAuxiliaryHint_gl(glWindowHandle, hint, value);
                }
            }
            internal static bool RemoveAuxiliaryHint(global::System.Runtime.InteropServices.SafeHandle glWindowHandle, string hint, string value)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return RemoveAuxiliaryHint_vk(glWindowHandle, hint, value);
                }
                else
                {
                    return RemoveAuxiliaryHint_gl(glWindowHandle, hint, value);
                }
            }
            /// <summary>
            /// Addresses the hint by id rather than by name; the bool result from the native call
            /// is passed back unchanged.
            /// </summary>
            internal static bool SetAuxiliaryHintValue(global::System.Runtime.InteropServices.SafeHandle glWindowHandle, uint id, string value)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return SetAuxiliaryHintValue_vk(glWindowHandle, id, value);
                }
                else
                {
                    return SetAuxiliaryHintValue_gl(glWindowHandle, id, value);
                }
            }
            /// <summary>
            /// Like GetSupportedAuxiliaryHint, returns a raw native pointer that the caller
            /// converts.
            /// </summary>
            internal static IntPtr GetAuxiliaryHintValue(global::System.Runtime.InteropServices.SafeHandle glWindowHandle, uint id)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return GetAuxiliaryHintValue_vk(glWindowHandle, id);
                }
                else
                {
                    return GetAuxiliaryHintValue_gl(glWindowHandle, id);
                }
            }
            internal static uint GetAuxiliaryHintId(global::System.Runtime.InteropServices.SafeHandle glWindowHandle, string hint)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return GetAuxiliaryHintId_vk(glWindowHandle, hint);

                }
                else
                {
                    return GetAuxiliaryHintId_gl(glWindowHandle, hint);
                }
            }
            /// <summary>
            /// The rectangle arrives as a pointer, so the caller must supply a native rectangle
            /// object, not a managed one.
            /// </summary>
            internal static void SetInputRegion(global::System.Runtime.InteropServices.SafeHandle glWindowHandle, IntPtr rect)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    SetInputRegion_vk(glWindowHandle, rect);

                }
                else
                {
                    SetInputRegion_gl(glWindowHandle, rect);
                }
            }
            /// <summary>
            /// The int brightness and the bool result pass through with no range check on the
            /// managed side, so any limits are not enforced here.
            /// </summary>
            internal static bool SetBrightness(global::System.Runtime.InteropServices.SafeHandle glWindowHandle, int brightness)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return SetBrightness_vk(glWindowHandle, brightness);
                }
                else
                {
                    return SetBrightness_gl(glWindowHandle, brightness);
                }
            }
            internal static int GetBrightness(global::System.Runtime.InteropServices.SafeHandle glWindowHandle) {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return GetBrightness_vk(glWindowHandle);
                }
                else
                {
                    return GetBrightness_gl(glWindowHandle);
                }
            }
            /// <summary>
            /// Position goes in as a pointer and GetPosition returns one, so both directions deal
            /// in native position objects rather than managed values.
            /// </summary>
            internal static void SetPosition(global::System.Runtime.InteropServices.SafeHandle glWindowHandle, IntPtr position)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    SetPosition_vk(glWindowHandle, position);
                }
                else
                {
                    SetPosition_gl(glWindowHandle, position);
                }

            }
            internal static IntPtr GetPosition(global::System.Runtime.InteropServices.SafeHandle glWindowHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return GetPosition_vk(glWindowHandle);
                }
                else
                {
                    return GetPosition_gl(glWindowHandle);
                }
            }

            internal static void SetTransparency(global::System.Runtime.InteropServices.SafeHandle glWindowHandle, bool transparent)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    SetTransparency_vk(glWindowHandle, transparent);
                }
                else
                {
                    SetTransparency_gl(glWindowHandle, transparent);
                }
            }

            internal static bool IsTransparent(global::System.Runtime.InteropServices.SafeHandle glWindowHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return IsTransparent_vk(glWindowHandle);
                }
                else
                {
                    return IsTransparent_gl(glWindowHandle);
                }
            }

            /// <summary>
            /// Raise, Lower and Activate each take only the handle and report no result, so the
            /// caller cannot tell from the return whether the request took effect.
            /// </summary>
            internal static void Raise(global::System.Runtime.InteropServices.SafeHandle glWindowHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Raise_vk(glWindowHandle);
                }
                else
                {
                    Raise_gl(glWindowHandle);
                }
            }
            internal static void Lower(global::System.Runtime.InteropServices.SafeHandle glWindowHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Lower_vk(glWindowHandle);
                }
                else
                {
                    Lower_gl(glWindowHandle);
                }
            }
            internal static void Activate(global::System.Runtime.InteropServices.SafeHandle glWindowHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Activate_vk(glWindowHandle);
                }
                else
                {
                    Activate_gl(glWindowHandle);
                }
            }

            /// <summary>
            /// Because the backend is read at call time, the delete goes to the library matching
            /// the current backend. If Graphics.Backend changed after the window was created, this
            /// call would reach a different library from the one that made the handle.
            /// </summary>
            internal static void Delete(global::System.Runtime.InteropServices.SafeHandle glWindowHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Delete_vk(glWindowHandle);
                }
                else
                {
                    Delete_gl(glWindowHandle);
                }
            }
        }
    }
}
