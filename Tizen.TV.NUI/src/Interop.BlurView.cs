/*
 * Routes each blur-view native call to one of two bindings, chosen by the active graphics backend.
 * Every wrapper reads Tizen.NUI.Graphics.Backend at call time rather than caching it. It calls the
 * _vk variant when the value is Vulkan and the _gl variant for any other value. Arguments and
 * results pass through unchanged, with no null checks, conversion or error handling added here.
 * Returned pointers and native results therefore reach the caller exactly as the selected binding
 * produced them.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        internal static partial class BlurView
        {
            /// <summary>
            /// Passes the string and both handles straight through. The HandleRef arguments keep
            /// their managed owners from being collected until the native call returns.
            /// </summary>
            internal static void BlurView_SetUserImageAndOutputRenderTarget(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2, global::System.Runtime.InteropServices.HandleRef jarg3)
            {
                // Only an exact Vulkan match takes the first branch, so every other backend value
                // ends up on the GL binding.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    BlurView_SetUserImageAndOutputRenderTarget_vk(jarg1, jarg2, jarg3);
                else
                    BlurView_SetUserImageAndOutputRenderTarget_gl(jarg1, jarg2, jarg3);
            }
            /// <summary>
            /// Returns the int the selected binding produces, with no range check on the managed
            /// side.
            /// </summary>
            internal static int BlurView_GetBlurStrengthPropertyIndex(global::System.Runtime.InteropServices.HandleRef jarg1)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return BlurView_GetBlurStrengthPropertyIndex_vk(jarg1);
                else
                    return BlurView_GetBlurStrengthPropertyIndex_gl(jarg1);
            }
            /// <summary>
            /// Returns a raw IntPtr. This method neither wraps it nor releases it, so both are left
            /// to the caller.
            /// </summary>
            internal static IntPtr BlurView_GetBlurredRenderTarget(global::System.Runtime.InteropServices.HandleRef jarg1)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return BlurView_GetBlurredRenderTarget_vk(jarg1);
                else
                    return BlurView_GetBlurredRenderTarget_gl(jarg1);
            }
            /// <summary>
            /// The second handle is forwarded as is. HandleRef keeps the object it wraps alive only
            /// for the duration of this call.
            /// </summary>
            internal static void BlurView_SetBackgroundColor(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    BlurView_SetBackgroundColor_vk(jarg1, jarg2);
                else
                    BlurView_SetBackgroundColor_gl(jarg1, jarg2);
            }
            /// <summary>
            /// Gives back a native pointer rather than a managed value, so the caller must wrap it
            /// to read anything.
            /// </summary>
            internal static IntPtr BlurView_GetBackgroundColor(global::System.Runtime.InteropServices.HandleRef jarg1)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return BlurView_GetBackgroundColor_vk(jarg1);
                else
                    return BlurView_GetBackgroundColor_gl(jarg1);
            }
            /// <summary>
            /// The signal pointer comes back unchanged, and a zero pointer is not checked here.
            /// </summary>
            internal static IntPtr BlurView_FinishedSignal(global::System.Runtime.InteropServices.HandleRef jarg1)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return BlurView_FinishedSignal_vk(jarg1);
                else
                    return BlurView_FinishedSignal_gl(jarg1);
            }
            /// <summary>
            /// The result comes straight from the selected binding and is not cached, so repeated
            /// calls reflect whatever the native side reports at that moment.
            /// </summary>
            internal static bool BlurViewSignal_Empty(global::System.Runtime.InteropServices.HandleRef jarg1)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return BlurViewSignal_Empty_vk(jarg1);
                else
                    return BlurViewSignal_Empty_gl(jarg1);
            }
            /// <summary>
            /// The count is a uint, so it cannot be negative, and it is returned without
            /// conversion.
            /// </summary>
            internal static uint BlurViewSignal_GetConnectionCount(global::System.Runtime.InteropServices.HandleRef jarg1)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return BlurViewSignal_GetConnectionCount_vk(jarg1);
                else
                    return BlurViewSignal_GetConnectionCount_gl(jarg1);
            }
            /// <summary>
            /// Both handles go to the same backend variant. Nothing here checks which backend was
            /// active when either handle was created.
            /// </summary>
            internal static void BlurViewSignal_Connect(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    BlurViewSignal_Connect_vk(jarg1, jarg2);
                else
                    BlurViewSignal_Connect_gl(jarg1, jarg2);
            }
            /// <summary>
            /// Same shape as Connect, with the same backend choice. It returns nothing, so the
            /// caller learns no result from the native side.
            /// </summary>
            internal static void BlurViewSignal_Disconnect(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    BlurViewSignal_Disconnect_vk(jarg1, jarg2);
                else
                    BlurViewSignal_Disconnect_gl(jarg1, jarg2);
            }
            /// <summary>
            /// Emits through the selected binding and returns nothing.
            /// </summary>
            internal static void BlurViewSignal_Emit(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    BlurViewSignal_Emit_vk(jarg1, jarg2);
                else
                    BlurViewSignal_Emit_gl(jarg1, jarg2);
            }
            /// <summary>
            /// Takes no arguments, so the backend value is the only input to the choice. The
            /// returned IntPtr is not wrapped here.
            /// </summary>
            internal static IntPtr new_BlurViewSignal()
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return new_BlurViewSignal_vk();
                else
                    return new_BlurViewSignal_gl();
            }
            /// <summary>
            /// The handle goes to the binding of the current backend, so deletion should happen
            /// while the same backend is active as when the object was obtained.
            /// </summary>
            internal static void delete_BlurViewSignal(global::System.Runtime.InteropServices.HandleRef jarg1)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    delete_BlurViewSignal_vk(jarg1);
                else
                    delete_BlurViewSignal_gl(jarg1);
            }
            /// <summary>
            /// Takes a raw IntPtr rather than a HandleRef, so nothing in this call keeps a managed
            /// owner of that pointer alive; the caller must hold it.
            /// </summary>
            internal static IntPtr BlurView_Upcast(IntPtr jarg1)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return BlurView_Upcast_vk(jarg1);
                else
                    return BlurView_Upcast_gl(jarg1);
            }
        }
    }
}
