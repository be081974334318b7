using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        /// <summary>
        /// The flatten view's native calls, each in the GL and the Vulkan library, with a wrapper
        /// that picks the library of the active graphics backend.
        /// </summary>
        internal static class FlattenView
        {
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_SWIGUpcast", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr Upcast_gl(IntPtr flattenView);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_SWIGUpcast", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr Upcast_vk(IntPtr flattenView);

            internal static IntPtr Upcast(IntPtr flattenView)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return Upcast_vk(flattenView);
                }
                else
                {
                    return Upcast_gl(flattenView);
                }
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_New", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr New_gl();

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_New", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr New_vk();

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

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_delete_FlattenView", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Delete_gl(HandleRef flattenView);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_delete_FlattenView", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Delete_vk(HandleRef flattenView);

            internal static void Delete(HandleRef flattenView)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Delete_vk(flattenView);
                }
                else
                {
                    Delete_gl(flattenView);
                }
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_Activate", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Activate_gl(HandleRef flattenView);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_Activate", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Activate_vk(HandleRef flattenView);

            internal static void Activate(HandleRef flattenView)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Activate_vk(flattenView);
                }
                else
                {
                    Activate_gl(flattenView);
                }
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_Deactivate", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Deactivate_gl(HandleRef flattenView);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_Deactivate", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Deactivate_vk(HandleRef flattenView);

            internal static void Deactivate(HandleRef flattenView)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Deactivate_vk(flattenView);
                }
                else
                {
                    Deactivate_gl(flattenView);
                }
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_AddRenderer", CallingConvention = CallingConvention.Cdecl)]
            internal static extern uint AddRenderer_gl(HandleRef flattenView, HandleRef renderer);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_AddRenderer", CallingConvention = CallingConvention.Cdecl)]
            internal static extern uint AddRenderer_vk(HandleRef flattenView, HandleRef renderer);

            internal static uint AddRenderer(HandleRef flattenView, HandleRef renderer)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return AddRenderer_vk(flattenView, renderer);
                }
                else
                {
                    return AddRenderer_gl(flattenView, renderer);
                }
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_GetRendererCount", CallingConvention = CallingConvention.Cdecl)]
            internal static extern uint GetRendererCount_gl(HandleRef flattenView);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_GetRendererCount", CallingConvention = CallingConvention.Cdecl)]
            internal static extern uint GetRendererCount_vk(HandleRef flattenView);

            internal static uint GetRendererCount(HandleRef flattenView)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return GetRendererCount_vk(flattenView);
                }
                else
                {
                    return GetRendererCount_gl(flattenView);
                }
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_GetRendererAt", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr GetRendererAt_gl(HandleRef flattenView, uint index);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_GetRendererAt", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr GetRendererAt_vk(HandleRef flattenView, uint index);

            internal static IntPtr GetRendererAt(HandleRef flattenView, uint index)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return GetRendererAt_vk(flattenView, index);
                }
                else
                {
                    return GetRendererAt_gl(flattenView, index);
                }
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_RemoveRenderer__SWIG_1", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RemoveRenderer_gl(HandleRef flattenView, uint index);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_RemoveRenderer__SWIG_1", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RemoveRenderer_vk(HandleRef flattenView, uint index);

            internal static void RemoveRenderer(HandleRef flattenView, uint index)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    RemoveRenderer_vk(flattenView, index);
                }
                else
                {
                    RemoveRenderer_gl(flattenView, index);
                }
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_RemoveRenderer__SWIG_0", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RemoveRenderer_gl(HandleRef flattenView, HandleRef renderer);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_RemoveRenderer__SWIG_0", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RemoveRenderer_vk(HandleRef flattenView, HandleRef renderer);

            internal static void RemoveRenderer(HandleRef flattenView, HandleRef renderer)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    RemoveRenderer_vk(flattenView, renderer);
                }
                else
                {
                    RemoveRenderer_gl(flattenView, renderer);
                }
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_RenderCompleteSignal", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr FlattenViewRenderCompleteSignal_gl(HandleRef flattenView);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_FlattenView_RenderCompleteSignal", CallingConvention = CallingConvention.Cdecl)]
            internal static extern IntPtr FlattenViewRenderCompleteSignal_vk(HandleRef flattenView);

            internal static IntPtr FlattenViewRenderCompleteSignal(HandleRef flattenView)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return FlattenViewRenderCompleteSignal_vk(flattenView);
                }
                else
                {
                    return FlattenViewRenderCompleteSignal_gl(flattenView);
                }
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_delete_FlattenViewRenderCompleteSignal", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Delete_RenderCompleteSignal_gl(HandleRef signal);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_delete_FlattenViewRenderCompleteSignal", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Delete_RenderCompleteSignal_vk(HandleRef signal);

            internal static void Delete_RenderCompleteSignal(HandleRef signal)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Delete_RenderCompleteSignal_vk(signal);
                }
                else
                {
                    Delete_RenderCompleteSignal_gl(signal);
                }
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_FlattenViewRenderCompleteSignal_Connect", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RenderCompleteSignalConnect_gl(HandleRef signal, HandleRef callback);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_FlattenViewRenderCompleteSignal_Connect", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RenderCompleteSignalConnect_vk(HandleRef signal, HandleRef callback);

            internal static void RenderCompleteSignalConnect(HandleRef signal, HandleRef callback)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    RenderCompleteSignalConnect_vk(signal, callback);
                }
                else
                {
                    RenderCompleteSignalConnect_gl(signal, callback);
                }
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_FlattenViewRenderCompleteSignal_Disconnect", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RenderCompleteSignalDisconnect_gl(HandleRef signal, HandleRef callback);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_FlattenViewRenderCompleteSignal_Disconnect", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void RenderCompleteSignalDisconnect_vk(HandleRef signal, HandleRef callback);

            internal static void RenderCompleteSignalDisconnect(HandleRef signal, HandleRef callback)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    RenderCompleteSignalDisconnect_vk(signal, callback);
                }
                else
                {
                    RenderCompleteSignalDisconnect_gl(signal, callback);
                }
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_FlattenViewRenderCompleteSignal_Empty", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool IsRenderCompleteSignalEmpty_gl(HandleRef signal);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_FlattenViewRenderCompleteSignal_Empty", CallingConvention = CallingConvention.Cdecl)]
            internal static extern bool IsRenderCompleteSignalEmpty_vk(HandleRef signal);

            internal static bool IsRenderCompleteSignalEmpty(HandleRef signal)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return IsRenderCompleteSignalEmpty_vk(signal);
                }
                else
                {
                    return IsRenderCompleteSignalEmpty_gl(signal);
                }
            }

            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_FlattenViewRenderCompleteSignal_GetConnectionCount", CallingConvention = CallingConvention.Cdecl)]
            internal static extern uint RenderCompleteSignalConnectionCount_gl(HandleRef signal);

            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_FlattenViewRenderCompleteSignal_GetConnectionCount", CallingConvention = CallingConvention.Cdecl)]
            internal static extern uint RenderCompleteSignalConnectionCount_vk(HandleRef signal);

            internal static uint RenderCompleteSignalConnectionCount(HandleRef signal)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return RenderCompleteSignalConnectionCount_vk(signal);
                }
                else
                {
                    return RenderCompleteSignalConnectionCount_gl(signal);
                }
            }
        }
    }
}
