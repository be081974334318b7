/*
 * Binds native entry points for a vector animation view that exist in two shared libraries, one
 * for GL and one for Vulkan, and exposes each pair as one internal method. The two extern
 * declarations in a pair share an entry point name and signature and differ only in library. The
 * wrapper after them reads Tizen.NUI.Graphics.Backend on every call: Vulkan goes to the -vk
 * library and any other value goes to the GL one. A native view is created by New, driven through
 * the playback, frame, data and signal calls with its HandleRef, and released by Delete. Because
 * every call repeats the backend check, the backend must read the same value from New to Delete so
 * that a handle goes back to the library that made it.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        /// <summary>
        /// Holds no fields. Every wrapper forwards its arguments unchanged, so this class performs
        /// no range, order or null check; such rules live only on the native side.
        /// </summary>
        internal static class VectorAnimationView
        {
            /// <summary>
            /// The runtime opens a DllImport library on the first call into it. As long as callers
            /// go through the wrappers, only the library for the active backend gets opened.
            /// Calling a _gl or _vk method directly skips that choice.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_New", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr New_gl();
            /// <summary>
            /// This has the same entry point name as the declaration above it. Only the file the
            /// runtime opens differs: libdali-extension-tv-vk.so.0 instead of
            /// libdali-extension-tv.so.0.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_New", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr New_vk();
            /// <summary>
            /// Returns a bare pointer to a new native view, not a HandleRef. Whoever receives it
            /// must later hand a HandleRef for it to Delete through the same backend. Example: with
            /// Backend equal to Vulkan this calls New_vk; with any GL backend it calls New_gl.
            /// </summary>
            internal static IntPtr New()
            {
                // Only the Vulkan value is tested, so every other BackendType value falls into the
                // else branch and reaches the GL library.
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return New_vk();
                }
                else
                {
                    return New_gl();
                }
            }

            /// <summary>
            /// HandleRef keeps the wrapping object reachable until the native call returns. This
            /// keeps the pointer paired with a live owner for the whole release.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_delete_VectorAnimationView", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void Delete_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_delete_VectorAnimationView", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void Delete_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle);
            /// <summary>
            /// After this returns, the pointer inside the handle must not be passed to any other
            /// call in this class. Delete uses the same backend test as New, which is why the
            /// backend has to stay fixed for the handle's lifetime.
            /// </summary>
            internal static void Delete(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Delete_vk(vectorAnimationViewHandle);
                }
                else
                {
                    Delete_gl(vectorAnimationViewHandle);
                }
            }

            /// <summary>
            /// Takes and returns a bare IntPtr with no HandleRef, so nothing here keeps the owning
            /// managed object alive during the call. The caller has to hold that object.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_UpCast", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr UpCast_gl(IntPtr cPtr);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_UpCast", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr UpCast_vk(IntPtr cPtr);
            /// <summary>
            /// The returned pointer carries no owner. The caller decides what wraps it, and that
            /// decision does not create a second native object to delete.
            /// </summary>
            internal static IntPtr UpCast(IntPtr cPtr)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return UpCast_vk(cPtr);
                }
                else
                {
                    return UpCast_gl(cPtr);
                }
            }

            /// <summary>
            /// Like UpCast, this takes a bare IntPtr, so the object that owns the pointer must stay
            /// referenced by the caller until this returns.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_DownCast", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr DownCast_gl(IntPtr cPtr);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_DownCast", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr DownCast_vk(IntPtr cPtr);
            /// <summary>
            /// Chooses the library by the same backend check as New. A pointer made under one
            /// backend is therefore cast by the library that produced it only while Backend is
            /// unchanged.
            /// </summary>
            internal static IntPtr DownCast(IntPtr cPtr)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return DownCast_vk(cPtr);
                }
                else
                {
                    return DownCast_gl(cPtr);
                }
            }

            /// <summary>
            /// Takes only the view handle. The library is chosen again on each call rather than
            /// remembered from New.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_Play", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void Play_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_Play", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void Play_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle);
            internal static void Play(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Play_vk(vectorAnimationViewHandle);
                }
                else
                {
                    Play_gl(vectorAnimationViewHandle);
                }
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_Pause", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void Pause_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_Pause", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void Pause_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle);
            internal static void Pause(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Pause_vk(vectorAnimationViewHandle);
                }
                else
                {
                    Pause_gl(vectorAnimationViewHandle);
                }
            }

            /// <summary>
            /// endAction is a plain int. A caller holding an enum casts it, and only the native
            /// library gives the number a meaning.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_Stop", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void Stop_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int endAction);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_Stop", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void Stop_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int endAction);
            /// <summary>
            /// Forwards both arguments unchanged, so an out-of-range endAction is not caught here.
            /// </summary>
            internal static void Stop(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int endAction)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Stop_vk(vectorAnimationViewHandle, endAction);
                }
                else
                {
                    Stop_gl(vectorAnimationViewHandle, endAction);
                }
            }

            /// <summary>
            /// frameIndex is forwarded without a bounds check. A negative index, or one past the
            /// last frame, reaches native code as given.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_SetFrame", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void SetFrame_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int frameIndex);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_SetFrame", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void SetFrame_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int frameIndex);
            internal static void SetFrame(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int frameIndex)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    SetFrame_vk(vectorAnimationViewHandle, frameIndex);
                }
                else
                {
                    SetFrame_gl(vectorAnimationViewHandle, frameIndex);
                }
            }

            /// <summary>
            /// Both bounds are passed in the order given, and nothing checks that minFrame is no
            /// greater than maxFrame. For example, (10, 5) arrives natively as min 10 and max 5,
            /// and any swapping or clamping happens there.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_SetMinAndMaxFrame", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void SetMinAndMaxFrame_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int minFrame, int maxFrame);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_SetMinAndMaxFrame", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void SetMinAndMaxFrame_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int minFrame, int maxFrame);
            /// <summary>
            /// Keeps argument order: the second parameter is always sent as the minimum and the
            /// third as the maximum to whichever library the backend selects.
            /// </summary>
            internal static void SetMinAndMaxFrame(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int minFrame, int maxFrame)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    SetMinAndMaxFrame_vk(vectorAnimationViewHandle, minFrame, maxFrame);
                }
                else
                {
                    SetMinAndMaxFrame_gl(vectorAnimationViewHandle, minFrame, maxFrame);
                }
            }
            
            /// <summary>
            /// repeatMode is a plain int, like endAction. This wrapper neither validates nor maps
            /// it.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_SetRepeatMode", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void SetRepeatMode_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int repeatMode);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_SetRepeatMode", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void SetRepeatMode_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int repeatMode);
            internal static void SetRepeatMode(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int repeatMode)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    SetRepeatMode_vk(vectorAnimationViewHandle, repeatMode);
                }
                else
                {
                    SetRepeatMode_gl(vectorAnimationViewHandle, repeatMode);
                }
            }

            /// <summary>
            /// The count is forwarded as given. What zero or a negative count means is decided only
            /// by the native library.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_SetRepeatCount", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void SetRepeatCount_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int repeatCount);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_SetRepeatCount", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void SetRepeatCount_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int repeatCount);
            internal static void SetRepeatCount(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int repeatCount)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    SetRepeatCount_vk(vectorAnimationViewHandle, repeatCount);
                }
                else
                {
                    SetRepeatCount_gl(vectorAnimationViewHandle, repeatCount);
                }
            }

            /// <summary>
            /// The EntryPoint string, not the C# method name, selects the native symbol. The
            /// managed name can therefore change without touching the binding.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_FinishFile", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void FinishFIle_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_FinishFile", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void FinishFIle_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle);
            internal static void FinishFIle(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    FinishFIle_vk(vectorAnimationViewHandle);
                }
                else
                {
                    FinishFIle_gl(vectorAnimationViewHandle);
                }
            }

            /// <summary>
            /// The native symbol is SetVGDataHandle, mapped here through EntryPoint. Two HandleRefs
            /// keep both the view's owner and the data's owner reachable until the call returns.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_SetVGDataHandle", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr SetVectorAnimationDataHandle_gl(HandleRef vectorAnimationViewHandle, HandleRef vgDataHandle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_SetVGDataHandle", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr SetVectorAnimationDataHandle_vk(HandleRef vectorAnimationViewHandle, HandleRef vgDataHandle);
            /// <summary>
            /// Returns the selected library's IntPtr result unchanged. It does not interpret or
            /// wrap that result.
            /// </summary>
            internal static IntPtr SetVectorAnimationDataHandle(HandleRef vectorAnimationViewHandle, HandleRef vgDataHandle)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return SetVectorAnimationDataHandle_vk(vectorAnimationViewHandle, vgDataHandle);
                }
                else
                {
                    return SetVectorAnimationDataHandle_gl(vectorAnimationViewHandle, vgDataHandle);
                }
            }

            /// <summary>
            /// Width and height are forwarded as ints with no check for zero or negative values.
            /// The IntPtr result is returned untouched.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_SetOriginalSize", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr SetOriginalSize_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int width, int height);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_SetOriginalSize", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr SetOriginalSize_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int width, int height);
            internal static IntPtr SetOriginalSize(global::System.Runtime.InteropServices.HandleRef vectorAnimationViewHandle, int width, int height)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return SetOriginalSize_vk(vectorAnimationViewHandle, width, height);
                }
                else
                {
                    return SetOriginalSize_gl(vectorAnimationViewHandle, width, height);
                }
            }

            /// <summary>
            /// Returns a pointer to a signal obtained from the view behind vgHandle. The caller
            /// wraps that pointer and passes it as signalHandle to VgCompleteSignalConnect and
            /// VgCompleteSignalDisconnect.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_VgCompleteSignal", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr VgCompleteSignal_gl(HandleRef vgHandle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_VgCompleteSignal", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr VgCompleteSignal_vk(HandleRef vgHandle);
            /// <summary>
            /// The signal pointer comes from the library chosen here. Connecting and disconnecting
            /// it must go through the same backend, which the wrappers below ensure while Backend
            /// stays fixed.
            /// </summary>
            internal static IntPtr VgCompleteSignal(HandleRef vgHandle)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return VgCompleteSignal_vk(vgHandle);
                }
                else
                {
                    return VgCompleteSignal_gl(vgHandle);
                }
            }

            /// <summary>
            /// funcHandle carries the callback pointer. If that pointer comes from
            /// Marshal.GetFunctionPointerForDelegate, the delegate must stay referenced until
            /// disconnect, because a native function pointer does not keep the delegate alive.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_VgCompleteSignal_Connect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void VgCompleteSignalConnect_gl(HandleRef signalHandle, HandleRef funcHandle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_VgCompleteSignal_Connect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void VgCompleteSignalConnect_vk(HandleRef signalHandle, HandleRef funcHandle);
            /// <summary>
            /// Takes only the signal and the callback, not the view. The frame-signal connect below
            /// also takes the view handle.
            /// </summary>
            internal static void VgCompleteSignalConnect(HandleRef signalHandle, HandleRef funcHandle)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    VgCompleteSignalConnect_vk(signalHandle, funcHandle);
                }
                else
                {
                    VgCompleteSignalConnect_gl(signalHandle, funcHandle);
                }
            }

            /// <summary>
            /// Pass the same signal and callback handles used to connect, so the native side can
            /// find and remove that connection.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_VgCompleteSignal_Disconnect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void VgCompleteSignalDisconnect_gl(HandleRef signalHandle, HandleRef funcHandle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_VgCompleteSignal_Disconnect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void VgCompleteSignalDisconnect_vk(HandleRef signalHandle, HandleRef funcHandle);
            internal static void VgCompleteSignalDisconnect(HandleRef signalHandle, HandleRef funcHandle)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    VgCompleteSignalDisconnect_vk(signalHandle, funcHandle);
                }
                else
                {
                    VgCompleteSignalDisconnect_gl(signalHandle, funcHandle);
                }
            }

            /// <summary>
            /// Follows the same pattern as VgCompleteSignal: the returned pointer is the
            /// signalHandle for the frame-signal connect and disconnect calls.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_VgFrameSignal", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr VgFrameSignal_gl(HandleRef vgHandle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_VgFrameSignal", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr VgFrameSignal_vk(HandleRef vgHandle);
            internal static IntPtr VgFrameSignal(HandleRef vgHandle)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return VgFrameSignal_vk(vgHandle);
                }
                else
                {
                    return VgFrameSignal_gl(vgHandle);
                }
            }

            /// <summary>
            /// Takes three handles in a fixed order: the view, the signal obtained from
            /// VgFrameSignal, and the callback. Swapping them still compiles, since all three are
            /// HandleRef.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_VgFrameSignal_Connect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void VgFrameSignalConnect_gl(HandleRef vgHandle, HandleRef signalHandle, HandleRef funcHandle);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_VgFrameSignal_Connect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void VgFrameSignalConnect_vk(HandleRef vgHandle, HandleRef signalHandle, HandleRef funcHandle);
            /// <summary>
            /// All three HandleRefs keep their owners reachable for the call. The callback's
            /// lifetime rule is the same as for the complete signal.
            /// </summary>
            internal static void VgFrameSignalConnect(HandleRef vgHandle, HandleRef signalHandle, HandleRef funcHandle)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    VgFrameSignalConnect_vk(vgHandle, signalHandle, funcHandle);
                }
                else
                {
                    VgFrameSignalConnect_gl(vgHandle, signalHandle, funcHandle);
                }
            }

            /// <summary>
            /// Disconnect takes the same three handles, in the same order, as the matching connect
            /// call.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_VgFrameSignal_Disconnect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void VgFrameSignalDisconnect_gl(HandleRef vgHandle, HandleRef signalHandle, HandleRef funcHandle);            
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationView_VgFrameSignal_Disconnect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void VgFrameSignalDisconnect_vk(HandleRef vgHandle, HandleRef signalHandle, HandleRef funcHandle);
            internal static void VgFrameSignalDisconnect(HandleRef vgHandle, HandleRef signalHandle, HandleRef funcHandle)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    VgFrameSignalDisconnect_vk(vgHandle, signalHandle, funcHandle);
                }
                else
                {
                    VgFrameSignalDisconnect_gl(vgHandle, signalHandle, funcHandle);
                }
            }
        }
    }
}
