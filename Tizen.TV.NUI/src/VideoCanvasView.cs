/*
 * Declares native entry points for a video canvas view and its signal type. Each is declared
 * twice, once in the GL library and once in the -vk library, under the same entry point name. Only
 * creation, deletion and signal-type creation have wrappers that choose the library by
 * Tizen.NUI.Graphics.Backend. The connect, signal-type delete, disconnect, upcast and
 * display-area-signal pairs are bare, so callers choose the _gl or _vk variant themselves with the
 * same check. The class is partial, so other members of VideoCanvasView can be declared in other
 * files.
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
            /// Returns a bare pointer to a new native canvas view. The pointer has no owner until
            /// the caller wraps it.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VideoCanvasView_New", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr VideoCanvasViewNew_gl();
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VideoCanvasView_New", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr VideoCanvasViewNew_vk();
            /// <summary>
            /// If Backend equals Vulkan, this calls the -vk library; any other value calls the GL
            /// library.
            /// </summary>
            internal static IntPtr VideoCanvasViewNew()
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return VideoCanvasViewNew_vk();
                }
                else
                {
                    return VideoCanvasViewNew_gl();
                }
            }

            /// <summary>
            /// The HandleRef keeps its owner reachable during the release. The backend must read
            /// the same as at creation so the delete reaches the library that made the object.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_delete_VideoCanvasView", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void VideoCanvasViewDelete_gl(HandleRef jarg);     
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_delete_VideoCanvasView", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void VideoCanvasViewDelete_vk(HandleRef jarg);     
            internal static void VideoCanvasViewDelete(HandleRef jarg)
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    VideoCanvasViewDelete_vk(jarg);
                }
                else
                {
                    VideoCanvasViewDelete_gl(jarg);
                }
            }

            /// <summary>
            /// This entry point begins with CSharp_Dali_ rather than CSharp_DaliExt_, and the
            /// runtime matches that exact string in each library.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_Dali_new_VideoCanvasViewSignalType", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr VideoCanvasViewSignalTypeNew_gl();
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_Dali_new_VideoCanvasViewSignalType", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr VideoCanvasViewSignalTypeNew_vk();
            internal static IntPtr VideoCanvasViewSignalTypeNew()
            {
                if(Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    return VideoCanvasViewSignalTypeNew_vk();
                }
                else
                {
                    return VideoCanvasViewSignalTypeNew_gl();
                }
            }


            /// <summary>
            /// No wrapper chooses between these two declarations. Callers pick the one whose
            /// library matches Backend, as the other wrappers do.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VideoCanvasView_UpdateDisplayAreaSignal_Connect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void VideoCanvasViewUpdateDisplayAreaSignalConnect_gl(HandleRef jarg1, HandleRef jarg2);  
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VideoCanvasView_UpdateDisplayAreaSignal_Connect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void VideoCanvasViewUpdateDisplayAreaSignalConnect_vk(HandleRef jarg1, HandleRef jarg2);  

            /// <summary>
            /// Releases a signal-type object made by VideoCanvasViewSignalTypeNew. Call the
            /// declaration from the same library that created it.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_delete_VideoCanvasViewSignalType", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void VideoCanvasViewSignalTypeDelete_gl(HandleRef jarg);     
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_delete_VideoCanvasViewSignalType", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void VideoCanvasViewSignalTypeDelete_vk(HandleRef jarg);     

            /// <summary>
            /// The runtime looks up this exact EntryPoint text. Callers pair it with the connect
            /// call of the same backend.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VideoCanvasView_UpdateDisplayAreaSignal__Disconnect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]            
            internal static extern void VideoCanvasViewUpdateDisplayAreaSignalDisconnect_gl(HandleRef jarg1, HandleRef jarg2);   
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VideoCanvasView_UpdateDisplayAreaSignal__Disconnect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]            
            internal static extern void VideoCanvasViewUpdateDisplayAreaSignalDisconnect_vk(HandleRef jarg1, HandleRef jarg2);   

            /// <summary>
            /// Takes and returns a bare IntPtr with no HandleRef, so the caller keeps the owning
            /// object alive during the call.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VideoCanvasView_SWIGUpcast", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr VideoCanvasViewUpcast_gl(IntPtr jarg);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VideoCanvasView_SWIGUpcast", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr VideoCanvasViewUpcast_vk(IntPtr jarg);

            /// <summary>
            /// Returns a signal pointer for the view in jarg1. The caller picks the backend
            /// variant, as with the connect and disconnect pairs.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VideoCanvasView_UpdateDisplayAreaSignal", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr VideoCanvasViewUpdateDisplayAreaSignal_gl(HandleRef jarg1);
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VideoCanvasView_UpdateDisplayAreaSignal", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr VideoCanvasViewUpdateDisplayAreaSignal_vk(HandleRef jarg1);
        }

    }
}
