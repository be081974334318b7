/*
 * Declares the native entry points for a blur view control and its signal, each twice with the
 * Cdecl convention and the same exported symbol. The _gl copy comes from libdali-extension-tv.so.0
 * and the _vk copy from libdali-extension-tv-vk.so.0. Wrapper methods without a suffix read
 * Tizen.NUI.Graphics.Backend on each call and forward to the _vk import when it is Vulkan, and to
 * the _gl import otherwise, so callers never name a library. Native objects cross the boundary as
 * IntPtr results and as HandleRef arguments; a HandleRef keeps its owning managed wrapper
 * reachable until the call returns. Nothing here wraps, reference-counts or frees a returned
 * pointer.
 */
using global::System;
using global::System.Runtime.InteropServices;


namespace Tizen
{
    namespace TV
    {
        namespace NUI
        {
            internal static partial class Interop
            {
                internal static partial class BlurView
                {

                    /// <summary>
                    /// Parameterless construction entry point. The result is a raw pointer, and
                    /// this declaration creates no managed object around it.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_new_BlurView_0", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr new_BlurView_0_gl();

                    /// <summary>
                    /// Same symbol as new_BlurView_0_gl, resolved from the -vk library. Binding
                    /// happens at first call, so an absent -vk library raises an error only when
                    /// this branch is actually taken.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_new_BlurView_0", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr new_BlurView_0_vk();

                    /// <summary>
                    /// Takes one existing handle and returns a new pointer; the HandleRef keeps the
                    /// source wrapper alive during the call.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_new_BlurView_1", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr new_BlurView_1_gl(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// Vulkan-library twin of new_BlurView_1_gl with an identical signature. The
                    /// two must stay in step, because new_BlurView_1 forwards the same arguments to
                    /// either.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_new_BlurView_1", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr new_BlurView_1_vk(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// Takes two handles, jarg1 then jarg2, and returns a pointer; BlurView_Assign
                    /// passes that order through unchanged.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_Assign", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_Assign_gl(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

                    /// <summary>
                    /// Same exported symbol, bound in the -vk library. A signature change has to be
                    /// made to both declarations for the dispatcher to keep calling them with one
                    /// argument list.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_Assign", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_Assign_vk(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

                    /// <summary>
                    /// Release entry point taking a HandleRef. It returns nothing, so this
                    /// declaration reports no native-side outcome back to managed code.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_delete_BlurView", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void delete_BlurView_gl(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// The -vk counterpart of the release call. delete_BlurView chooses between the
                    /// two from the backend value at the time of deletion.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_delete_BlurView", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void delete_BlurView_vk(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// Takes a handle and returns a pointer; nothing in this declaration inspects
                    /// or converts the result.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_DownCast", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_DownCast_gl(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// The -vk copy of the same cast entry point, reached through BlurView_DownCast
                    /// when the backend is Vulkan.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_DownCast", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_DownCast_vk(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// Factory with no arguments, distinct from new_BlurView_0 by its exported
                    /// symbol CSharp_DaliExt_BlurView_New_0.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_New_0", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_New_0_gl();

                    /// <summary>
                    /// The -vk copy of the parameterless factory, reached through BlurView_New_0.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_New_0", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_New_0_vk();

                    /// <summary>
                    /// Six-argument factory taking a uint, a float, an int, two floats and a bool.
                    /// The bool carries no MarshalAs, so by default the runtime passes it as a
                    /// 4-byte integer, nonzero for true.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_New_1", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_New_1_gl(uint jarg1, float jarg2, int jarg3, float jarg4, float jarg5, bool jarg6);

                    /// <summary>
                    /// The -vk twin takes the same six parameters in the same order; BlurView_New_1
                    /// forwards all six untouched.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_New_1", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_New_1_vk(uint jarg1, float jarg2, int jarg3, float jarg4, float jarg5, bool jarg6);

                    /// <summary>
                    /// Five-argument factory with the same leading uint, float, int, float and
                    /// float as BlurView_New_1_gl but no trailing bool. It binds a separate symbol,
                    /// CSharp_DaliExt_BlurView_New_2.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_New_2", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_New_2_gl(uint jarg1, float jarg2, int jarg3, float jarg4, float jarg5);

                    /// <summary>
                    /// The -vk copy of the five-argument factory, reached through BlurView_New_2.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_New_2", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_New_2_vk(uint jarg1, float jarg2, int jarg3, float jarg4, float jarg5);

                    /// <summary>
                    /// Takes two handles and returns nothing; jarg1 comes first and jarg2 second,
                    /// the same order BlurView_Add uses.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_Add", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurView_Add_gl(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

                    /// <summary>
                    /// The -vk copy of the Add entry point, with the same two-handle order.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_Add", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurView_Add_vk(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

                    /// <summary>
                    /// Has the same two-handle, void shape as BlurView_Add_gl, but is bound to the
                    /// Remove symbol.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_Remove", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurView_Remove_gl(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

                    /// <summary>
                    /// The -vk copy of the Remove entry point.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_Remove", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurView_Remove_vk(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

                    /// <summary>
                    /// Single-handle, void entry point. Activate, ActivateOnce and Deactivate all
                    /// share this shape and differ only in the exported symbol.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_Activate", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurView_Activate_gl(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// The -vk copy of Activate, reached through BlurView_Activate.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_Activate", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurView_Activate_vk(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// Bound to the ActivateOnce symbol; its signature matches Activate exactly.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_ActivateOnce", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurView_ActivateOnce_gl(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// The -vk copy of ActivateOnce.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_ActivateOnce", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurView_ActivateOnce_vk(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// Bound to the Deactivate symbol, with the same single-handle signature as
                    /// Activate.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_Deactivate", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurView_Deactivate_gl(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// The -vk copy of Deactivate.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_Deactivate", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurView_Deactivate_vk(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// Takes a handle, a string and a second handle. With no CharSet given, the
                    /// string goes across as a null-terminated copy in the platform default
                    /// encoding (UTF-8 on Linux), and that copy exists only for the duration of the
                    /// call.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_SetUserImageAndOutputRenderTarget", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurView_SetUserImageAndOutputRenderTarget_gl(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2, global::System.Runtime.InteropServices.HandleRef jarg3);

                    /// <summary>
                    /// The -vk twin applies the same default string marshalling to jarg2.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_SetUserImageAndOutputRenderTarget", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurView_SetUserImageAndOutputRenderTarget_vk(global::System.Runtime.InteropServices.HandleRef jarg1, string jarg2, global::System.Runtime.InteropServices.HandleRef jarg3);

                    /// <summary>
                    /// Returns an int from one handle. Unlike most imports here, the result is a
                    /// plain value rather than a pointer, so there is nothing to release.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_GetBlurStrengthPropertyIndex", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern int BlurView_GetBlurStrengthPropertyIndex_gl(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// The -vk copy of the index query, also returning a plain int.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_GetBlurStrengthPropertyIndex", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern int BlurView_GetBlurStrengthPropertyIndex_vk(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// Returns a pointer for one handle; as elsewhere, the IntPtr is bare and
                    /// carries no ownership information of its own.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_GetBlurredRenderTarget", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_GetBlurredRenderTarget_gl(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// The -vk copy of the render target getter.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_GetBlurredRenderTarget", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_GetBlurredRenderTarget_vk(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// Passes the second argument as a HandleRef rather than by value, so the
                    /// caller supplies a handle to an existing object.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_SetBackgroundColor", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurView_SetBackgroundColor_gl(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

                    /// <summary>
                    /// The -vk copy of the background color setter, with the same two handles.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_SetBackgroundColor", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurView_SetBackgroundColor_vk(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

                    /// <summary>
                    /// Getter paired by name with BlurView_SetBackgroundColor_gl; the value comes
                    /// back as a pointer, not as a struct.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_GetBackgroundColor", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_GetBackgroundColor_gl(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// The -vk copy of the background color getter.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_GetBackgroundColor", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_GetBackgroundColor_vk(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// Returns a bare pointer obtained from one handle; its symbol joins BlurView
                    /// with FinishedSignal.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_FinishedSignal", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_FinishedSignal_gl(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// The -vk copy of the signal getter.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_FinishedSignal", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_FinishedSignal_vk(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// Signal query returning bool. Like the bool parameter of BlurView_New_1_gl,
                    /// it uses the default 4-byte integer marshalling.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurViewSignal_Empty", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern bool BlurViewSignal_Empty_gl(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// The -vk copy of the empty query.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurViewSignal_Empty", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern bool BlurViewSignal_Empty_vk(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// Returns an unsigned count for one signal handle.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurViewSignal_GetConnectionCount", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern uint BlurViewSignal_GetConnectionCount_gl(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// The -vk copy of the connection count query.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurViewSignal_GetConnectionCount", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern uint BlurViewSignal_GetConnectionCount_vk(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// Connect takes the signal handle first and the second handle after it; both
                    /// library variants use that order.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurViewSignal_Connect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurViewSignal_Connect_gl(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

                    /// <summary>
                    /// The -vk copy of Connect, with the same argument order.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurViewSignal_Connect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurViewSignal_Connect_vk(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

                    /// <summary>
                    /// Disconnect uses the same two-handle order as BlurViewSignal_Connect_gl.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurViewSignal_Disconnect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurViewSignal_Disconnect_gl(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

                    /// <summary>
                    /// The -vk copy of Disconnect.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurViewSignal_Disconnect", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurViewSignal_Disconnect_vk(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

                    /// <summary>
                    /// Emit takes two handles, unlike AnimationEX.FinishedSignal_Emit, which takes
                    /// a single raw pointer.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurViewSignal_Emit", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurViewSignal_Emit_gl(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

                    /// <summary>
                    /// The -vk copy of Emit.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurViewSignal_Emit", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void BlurViewSignal_Emit_vk(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);

                    /// <summary>
                    /// Creates a signal and returns its raw pointer; the delete_BlurViewSignal
                    /// imports take a HandleRef for release.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_new_BlurViewSignal", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr new_BlurViewSignal_gl();

                    /// <summary>
                    /// The -vk copy of the signal constructor.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_new_BlurViewSignal", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr new_BlurViewSignal_vk();

                    /// <summary>
                    /// Signal release taking a HandleRef, with no return value.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_delete_BlurViewSignal", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void delete_BlurViewSignal_gl(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// The -vk copy of the signal release.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_delete_BlurViewSignal", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern void delete_BlurViewSignal_vk(global::System.Runtime.InteropServices.HandleRef jarg1);

                    /// <summary>
                    /// Takes a raw IntPtr instead of a HandleRef, so the marshaller keeps no
                    /// managed object alive during the call. The pointed-to native object must stay
                    /// valid until it returns.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_BlurView_Upcast", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_Upcast_gl(IntPtr jarg1);

                    /// <summary>
                    /// The -vk copy of Upcast, with the same raw-pointer parameter.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_BlurView_Upcast", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    internal static extern IntPtr BlurView_Upcast_vk(IntPtr jarg1);

                    /// <summary>
                    /// Forwards to new_BlurView_0_vk or new_BlurView_0_gl. Because of the if/else,
                    /// every backend value other than Vulkan takes the library without the -vk
                    /// suffix.
                    /// </summary>
                    internal static IntPtr new_BlurView_0()
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            return new_BlurView_0_vk();
                        }
                        else
                        {
                            return new_BlurView_0_gl();
                        }
                    }

                    /// <summary>
                    /// Passes jarg1 through as the same HandleRef, so the wrapper behind it stays
                    /// reachable across the native call on either branch.
                    /// </summary>
                    internal static IntPtr new_BlurView_1(global::System.Runtime.InteropServices.HandleRef jarg1)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            return new_BlurView_1_vk(jarg1);
                        }
                        else
                        {
                            return new_BlurView_1_gl(jarg1);
                        }
                    }

                    /// <summary>
                    /// Forwards both handles in their given order and returns the chosen import's
                    /// pointer unchanged.
                    /// </summary>
                    internal static IntPtr BlurView_Assign(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            return BlurView_Assign_vk(jarg1, jarg2);
                        }
                        else
                        {
                            return BlurView_Assign_gl(jarg1, jarg2);
                        }
                    }

                    /// <summary>
                    /// Reads the backend at deletion time, so this branch is decided independently
                    /// of the branch that produced the object.
                    /// </summary>
                    internal static void delete_BlurView(global::System.Runtime.InteropServices.HandleRef jarg1)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            delete_BlurView_vk(jarg1);
                        }
                        else
                        {
                            delete_BlurView_gl(jarg1);
                        }
                    }

                    /// <summary>
                    /// Returns whatever pointer the chosen import gives, without checking or
                    /// wrapping it.
                    /// </summary>
                    internal static IntPtr BlurView_DownCast(global::System.Runtime.InteropServices.HandleRef jarg1)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            return BlurView_DownCast_vk(jarg1);
                        }
                        else
                        {
                            return BlurView_DownCast_gl(jarg1);
                        }
                    }

                    /// <summary>
                    /// Parameterless factory dispatcher, like new_BlurView_0 but bound to the
                    /// BlurView_New_0 symbol.
                    /// </summary>
                    internal static IntPtr BlurView_New_0()
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            return BlurView_New_0_vk();
                        }
                        else
                        {
                            return BlurView_New_0_gl();
                        }
                    }

                    /// <summary>
                    /// Forwards all six arguments in order. For example, with the Vulkan backend,
                    /// BlurView_New_1(a, b, c, d, e, true) becomes BlurView_New_1_vk(a, b, c, d, e,
                    /// true).
                    /// </summary>
                    internal static IntPtr BlurView_New_1(uint jarg1, float jarg2, int jarg3, float jarg4, float jarg5, bool jarg6)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            return BlurView_New_1_vk(jarg1, jarg2, jarg3, jarg4, jarg5, jarg6);
                        }
                        else
                        {
                            return BlurView_New_1_gl(jarg1, jarg2, jarg3, jarg4, jarg5, jarg6);
                        }
                    }

                    /// <summary>
                    /// Five-argument form that reaches its own exported symbol, BlurView_New_2. It
                    /// does not call BlurView_New_1 with a default sixth argument.
                    /// </summary>
                    internal static IntPtr BlurView_New_2(uint jarg1, float jarg2, int jarg3, float jarg4, float jarg5)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            return BlurView_New_2_vk(jarg1, jarg2, jarg3, jarg4, jarg5);
                        }
                        else
                        {
                            return BlurView_New_2_gl(jarg1, jarg2, jarg3, jarg4, jarg5);
                        }
                    }

                    /// <summary>
                    /// Returns nothing, so a caller gets no indication here of whether the add took
                    /// effect natively.
                    /// </summary>
                    internal static void BlurView_Add(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            BlurView_Add_vk(jarg1, jarg2);
                        }
                        else
                        {
                            BlurView_Add_gl(jarg1, jarg2);
                        }
                    }

                    /// <summary>
                    /// Uses the same dispatch and argument order as BlurView_Add, but reaches the
                    /// Remove symbol.
                    /// </summary>
                    internal static void BlurView_Remove(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            BlurView_Remove_vk(jarg1, jarg2);
                        }
                        else
                        {
                            BlurView_Remove_gl(jarg1, jarg2);
                        }
                    }

                    /// <summary>
                    /// Activate, ActivateOnce and Deactivate dispatch the same way with one handle;
                    /// they differ only in the exported symbol they reach.
                    /// </summary>
                    internal static void BlurView_Activate(global::System.Runtime.InteropServices.HandleRef jarg1)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            BlurView_Activate_vk(jarg1);
                        }
                        else
                        {
                            BlurView_Activate_gl(jarg1);
                        }
                    }

                    /// <summary>
                    /// One-handle dispatch to the ActivateOnce symbol of the chosen library.
                    /// </summary>
                    internal static void BlurView_ActivateOnce(global::System.Runtime.InteropServices.HandleRef jarg1)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            BlurView_ActivateOnce_vk(jarg1);
                        }
                        else
                        {
                            BlurView_ActivateOnce_gl(jarg1);
                        }
                    }

                    /// <summary>
                    /// One-handle dispatch to the Deactivate symbol; as in every wrapper, the
                    /// backend is read again at this call.
                    /// </summary>
                    internal static void BlurView_Deactivate(global::System.Runtime.InteropServices.HandleRef jarg1)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            BlurView_Deactivate_vk(jarg1);
                        }
                        else
                        {
                            BlurView_Deactivate_gl(jarg1);
                        }
                    }
                }
            }
        }
    }
}
