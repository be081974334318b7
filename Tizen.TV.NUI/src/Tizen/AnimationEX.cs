/*
 * Routes animation signal calls to one of two sets of entry points, chosen by the active graphics
 * backend. Each method reads Tizen.NUI.Graphics.Backend on every call and forwards its arguments
 * unchanged. It goes to the _vk counterpart when the backend equals Vulkan, and to the _gl
 * counterpart for any other value. Two signal families are covered, finished and update, each with
 * an empty test, a connection count, connect, disconnect, creation and deletion; the finished
 * family also has an emit. The backend is read per call rather than cached, so a later change to
 * Graphics.Backend redirects every following call.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen
{
    namespace TV
    {
        namespace NUI
        {
            internal static partial class Interop
            {
                internal static partial class AnimationEX
                {
                    /// <summary>
                    /// Returns the backend counterpart's boolean for the finished signal, keyed by
                    /// the animation handle rather than by a signal handle. The HandleRef keeps the
                    /// wrapper that owns the handle from being collected until the call returns.
                    /// </summary>
                    internal static bool FinishedSignal_Empty(global::System.Runtime.InteropServices.HandleRef animation)
                    {
                        // The test is an equality with Vulkan only, so every other backend value,
                        // present or added later, falls through to the _gl path.
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            return FinishedSignal_Empty_vk(animation);
                        }
                        else
                        {
                            return FinishedSignal_Empty_gl(animation);
                        }
                    }

                    /// <summary>
                    /// Returns the counterpart's unsigned count for the finished signal. Like
                    /// FinishedSignal_Empty, it is keyed by the animation handle rather than by a
                    /// separate signal object.
                    /// </summary>
                    internal static uint FinishedSignal_GetConnectionCount(global::System.Runtime.InteropServices.HandleRef animation)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            return FinishedSignal_GetConnectionCount_vk(animation);
                        }
                        else
                        {
                            return FinishedSignal_GetConnectionCount_gl(animation);
                        }
                    }

                    /// <summary>
                    /// Attaches finishSignal to the animation through the selected backend. Both
                    /// arguments are HandleRefs, so both owning wrappers stay alive for the
                    /// duration of the call.
                    /// </summary>
                    internal static void FinishedSignal_Connect(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef finishSignal)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            FinishedSignal_Connect_vk(animation, finishSignal);
                        }
                        else
                        {
                            FinishedSignal_Connect_gl(animation, finishSignal);
                        }
                    }

                    /// <summary>
                    /// Takes the same argument pair as FinishedSignal_Connect, in the same order,
                    /// and forwards it unchanged.
                    /// </summary>
                    internal static void FinishedSignal_Disconnect(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef finishSignal)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            FinishedSignal_Disconnect_vk(animation, finishSignal);
                        }
                        else
                        {
                            FinishedSignal_Disconnect_gl(animation, finishSignal);
                        }
                    }

                    /// <summary>
                    /// Takes a raw IntPtr instead of a HandleRef, so the marshaller ties no managed
                    /// wrapper's lifetime to this call. The pointed-to object has to stay valid
                    /// until it returns.
                    /// </summary>
                    internal static void FinishedSignal_Emit(IntPtr finishSignal)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            FinishedSignal_Emit_vk(finishSignal);
                        }
                        else
                        {
                            FinishedSignal_Emit_gl(finishSignal);
                        }
                    }

                    /// <summary>
                    /// Returns the counterpart's pointer unwrapped; this method neither takes
                    /// ownership of it nor frees it. FinishedSignal_Delete is the release call
                    /// here, and it takes the object back as a HandleRef.
                    /// </summary>
                    internal static IntPtr FinishedSignal_New()
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            return FinishedSignal_New_vk();
                        }
                        else
                        {
                            return FinishedSignal_New_gl();
                        }
                    }

                    /// <summary>
                    /// The branch is chosen again here from the current backend value,
                    /// independently of which branch FinishedSignal_New took.
                    /// </summary>
                    internal static void FinishedSignal_Delete(global::System.Runtime.InteropServices.HandleRef finishSignal)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            FinishedSignal_Delete_vk(finishSignal);
                        }
                        else
                        {
                            FinishedSignal_Delete_gl(finishSignal);
                        }
                    }

                    /// <summary>
                    /// Unlike the finished-signal queries, this one is given the update signal
                    /// handle itself, not an animation handle.
                    /// </summary>
                    internal static bool UpdateSignal_Empty(global::System.Runtime.InteropServices.HandleRef updateSignal)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            return UpdateSignal_Empty_vk(updateSignal);
                        }
                        else
                        {
                            return UpdateSignal_Empty_gl(updateSignal);
                        }
                    }

                    /// <summary>
                    /// Follows the same handle convention as UpdateSignal_Empty: it takes the
                    /// update signal handle and returns the counterpart's uint unchanged.
                    /// </summary>
                    internal static uint UpdateSignal_GetConnectionCount(global::System.Runtime.InteropServices.HandleRef updateSignal)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            return UpdateSignal_GetConnectionCount_vk(updateSignal);
                        }
                        else
                        {
                            return UpdateSignal_GetConnectionCount_gl(updateSignal);
                        }
                    }

                    /// <summary>
                    /// Takes the animation and an update callback handle, in that order, and passes
                    /// both unchanged to the chosen backend.
                    /// </summary>
                    internal static void UpdateSignal_Connect(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef updateCallback)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            UpdateSignal_Connect_vk(animation, updateCallback);
                        }
                        else
                        {
                            UpdateSignal_Connect_gl(animation, updateCallback);
                        }
                    }

                    /// <summary>
                    /// Uses the same argument order as UpdateSignal_Connect; both HandleRefs keep
                    /// their wrappers reachable until the counterpart returns.
                    /// </summary>
                    internal static void UpdateSignal_Disconnect(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef updateCallback)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            UpdateSignal_Disconnect_vk(animation, updateCallback);
                        }
                        else
                        {
                            UpdateSignal_Disconnect_gl(animation, updateCallback);
                        }
                    }

                    /// <summary>
                    /// Returns a raw pointer with no wrapper around it. UpdateSignal_Delete is the
                    /// release call here and takes the object back as a HandleRef.
                    /// </summary>
                    internal static IntPtr UpdateSignal_New()
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            return UpdateSignal_New_vk();
                        }
                        else
                        {
                            return UpdateSignal_New_gl();
                        }
                    }

                    /// <summary>
                    /// Like FinishedSignal_Delete, picks its branch from the backend value at the
                    /// time of this call.
                    /// </summary>
                    internal static void UpdateSignal_Delete(global::System.Runtime.InteropServices.HandleRef updateSignal)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            UpdateSignal_Delete_vk(updateSignal);
                        }
                        else
                        {
                            UpdateSignal_Delete_gl(updateSignal);
                        }
                    }
                }
            }
        }
    }
}
