/*
 * Binds a native animation object exported by two builds of a TV extension library, one for the GL
 * graphics backend and one for Vulkan, and routes calls to the matching build. Each native export
 * is declared twice, with the same entry point name and different library files, and the pair is
 * suffixed _gl and _vk. The plain-named static methods at the end read the NUI graphics backend on
 * every call. They forward to the _vk variant when it is Vulkan and to the _gl variant otherwise.
 * No managed state is kept here; handles cross the boundary as HandleRef or raw IntPtr, so
 * lifetime and ownership rest with the callers.
 */
using System;
using System.Runtime.InteropServices;
using global::Tizen.NUI.BaseComponents;
using global::Tizen.NUI.Binding;
using Interop = global::Tizen.TV.NUI.Interop;
using Tizen.TV.NUI;
namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        internal static partial class AnimationEX
        {
            /// <summary>
            /// Calls the New export of the GL library with the duration and delay and returns the
            /// resulting native address unchanged. The runtime resolves both the library file and
            /// the exported symbol on the first call, not when the type loads. A wrong file name or
            /// entry point therefore surfaces as DllNotFoundException or
            /// EntryPointNotFoundException only at that first call.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_New")]
            internal static extern global::System.IntPtr New_gl(float duration, float delay) ;
            /// <summary>
            /// Vulkan twin of the creation binding, with the identical signature and entry point;
            /// only the library file differs. Libraries are loaded lazily, so a process whose
            /// wrappers always take the GL branch never loads this file at all.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_New")]
            internal static extern global::System.IntPtr New_vk(float duration, float delay) ;

            /// <summary>
            /// HandleRef keeps the managed object that holds the pointer reachable until the native
            /// call returns, so the garbage collector cannot finalize it in the middle of the
            /// delete. The pointer should reach the same library file that produced it.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_delete_AnimationEX")]
            internal static extern void Delete_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            /// <summary>
            /// Vulkan-library delete; pair it only with pointers that came from New_vk.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_delete_AnimationEX")]
            internal static extern void Delete_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// The float is marshalled by value with no range check on the managed side, so any
            /// limits on the duration are whatever the native export applies.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_SetDuration")]
            internal static extern void SetDuration_gl(global::System.Runtime.InteropServices.HandleRef animation, float duration) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_SetDuration")]
            internal static extern void SetDuration_vk(global::System.Runtime.InteropServices.HandleRef animation, float duration) ;

            /// <summary>
            /// Nothing is cached in managed code, so each read of the duration is a fresh native
            /// call.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetDuration")]
            internal static extern float GetDuration_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetDuration")]
            internal static extern float GetDuration_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// The second parameter is named duration, but it is forwarded by position to the
            /// SetDelay export. Only position and type matter to marshalling, so the name has no
            /// effect on which value the native side receives.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_SetDelay")]
            internal static extern void SetDelay_gl(global::System.Runtime.InteropServices.HandleRef animation, float duration) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_SetDelay")]
            internal static extern void SetDelay_vk(global::System.Runtime.InteropServices.HandleRef animation, float duration) ;

            /// <summary>
            /// Reads the delay back through its own GetDelay export, separate from the duration
            /// getter.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetDelay")]
            internal static extern float GetDelay_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetDelay")]
            internal static extern float GetDelay_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// This bool uses default P/Invoke marshalling, a four-byte integer where zero means
            /// false and any nonzero value means true. The native export must accept a type of that
            /// size.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_SetLooping")]
            internal static extern void SetLooping_gl(global::System.Runtime.InteropServices.HandleRef animation, bool loop) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_SetLooping")]
            internal static extern void SetLooping_vk(global::System.Runtime.InteropServices.HandleRef animation, bool loop) ;

            /// <summary>
            /// The count crosses as a 32-bit signed int. Zero or negative values are forwarded
            /// unchanged, and any meaning they have is decided natively.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_SetLoopCount")]
            internal static extern void SetLoopCount_gl(global::System.Runtime.InteropServices.HandleRef animation, int count) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_SetLoopCount")]
            internal static extern void SetLoopCount_vk(global::System.Runtime.InteropServices.HandleRef animation, int count) ;

            /// <summary>
            /// GetLoopCount and GetCurrentLoopCount below are bound to separate exports. Neither
            /// value is derived from the other in managed code.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetLoopCount")]
            internal static extern int GetLoopCount_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetLoopCount")]
            internal static extern int GetLoopCount_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetCurrentLoopCount")]
            internal static extern int GetCurrentLoopCount_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetCurrentLoopCount")]
            internal static extern int GetCurrentLoopCount_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// The return value uses the same four-byte boolean marshalling as the SetLooping
            /// parameter, so the native function's result is read as an int-sized value.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_IsLooping")]
            internal static extern bool IsLooping_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_IsLooping")]
            internal static extern bool IsLooping_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// The alpha function travels by native address inside a HandleRef. Its managed wrapper
            /// is only guaranteed reachable for the length of this call; keeping it alive
            /// afterwards is up to the caller.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_SetDefaultAlphaFunction")]
            internal static extern void SetDefaultAlphaFunction_gl(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef alphaFunction) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_SetDefaultAlphaFunction")]
            internal static extern void SetDefaultAlphaFunction_vk(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef alphaFunction) ;

            /// <summary>
            /// Returns a raw pointer rather than a wrapper. Nothing here records who owns it, so
            /// the caller decides how to wrap it and when it is released.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetDefaultAlphaFunction")]
            internal static extern global::System.IntPtr GetDefaultAlphaFunction_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetDefaultAlphaFunction")]
            internal static extern global::System.IntPtr GetDefaultAlphaFunction_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// Progress is forwarded as a plain float, with no clamping or validation in managed
            /// code.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_SetCurrentProgress")]
            internal static extern  void SetCurrentProgress_gl(global::System.Runtime.InteropServices.HandleRef animation, float progress) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_SetCurrentProgress")]
            internal static extern  void SetCurrentProgress_vk(global::System.Runtime.InteropServices.HandleRef animation, float progress) ;

            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetCurrentProgress")]
            internal static extern float GetCurrentProgress_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetCurrentProgress")]
            internal static extern float GetCurrentProgress_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// The speed factor crosses unchanged, including zero or negative values; any
            /// interpretation is left to the native side.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_SetSpeedFactor")]
            internal static extern  void SetSpeedFactor_gl(global::System.Runtime.InteropServices.HandleRef animation, float factor) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_SetSpeedFactor")]
            internal static extern  void SetSpeedFactor_vk(global::System.Runtime.InteropServices.HandleRef animation, float factor) ;

            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetSpeedFactor")]
            internal static extern float GetSpeedFactor_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetSpeedFactor")]
            internal static extern float GetSpeedFactor_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// The play range is passed as a handle to a native object, not as separate floats. The
            /// caller must have built that native range object beforehand.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_SetPlayRange")]
            internal static extern  void SetPlayRange_gl(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef range) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_SetPlayRange")]
            internal static extern  void SetPlayRange_vk(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef range) ;

            /// <summary>
            /// Returns the native address of the range. As with the alpha function getter, the
            /// pointer is not interpreted or wrapped here.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetPlayRange")]
            internal static extern global::System.IntPtr GetPlayRange_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetPlayRange")]
            internal static extern global::System.IntPtr GetPlayRange_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// The time comes back as a float directly from the native export, with no unit
            /// conversion in this file.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetTime")]
            internal static extern float GetTime_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetTime")]
            internal static extern float GetTime_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// Play, Pause and Stop take only the handle and return void. Any failure inside native
            /// code is therefore not reported back through these signatures.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_Play")]
            internal static extern void Play_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_Play")]
            internal static extern void Play_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_Pause")]
            internal static extern void Pause_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_Pause")]
            internal static extern void Pause_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_Stop")]
            internal static extern void Stop_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_Stop")]
            internal static extern void Stop_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// The state arrives as a raw int and is not converted in this file; callers interpret
            /// the number.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetState")]
            internal static extern int GetState_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_GetState")]
            internal static extern int GetState_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// Clear takes only the handle, so what it resets is determined entirely by the native
            /// export.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_Clear")]
            internal static extern void Clear_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_Clear")]
            internal static extern void Clear_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// Returns the native address of the finished signal for the given object. As an IntPtr
            /// it carries no lifetime tracking, so it stays usable only while the object behind it
            /// exists.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_FinishedSignal")]
            internal static extern  global::System.IntPtr FinishedSignal_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_FinishedSignal")]
            internal static extern  global::System.IntPtr FinishedSignal_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// Same shape as the finished-signal getter, for the update signal of the same object.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_UpdateSignal")]
            internal static extern  global::System.IntPtr UpdateSignal_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_UpdateSignal")]
            internal static extern  global::System.IntPtr UpdateSignal_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// Takes the animation handle rather than a signal pointer, so the finished signal is
            /// reached through the object itself.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_FinishedSignal_Empty")]
            internal static extern bool FinishedSignal_Empty_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_FinishedSignal_Empty")]
            internal static extern bool FinishedSignal_Empty_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// The connection count is an unsigned 32-bit value, so it can never be negative on the
            /// managed side.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEXSignal_FinishedSignal_GetConnectionCount")]
            internal static extern uint FinishedSignal_GetConnectionCount_gl(global::System.Runtime.InteropServices.HandleRef animation) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEXSignal_FinishedSignal_GetConnectionCount")]
            internal static extern uint FinishedSignal_GetConnectionCount_vk(global::System.Runtime.InteropServices.HandleRef animation) ;

            /// <summary>
            /// Passes two HandleRefs: the first is the animation object, the second the signal-side
            /// object being attached. HandleRef protects the managed owner of each pointer only
            /// during the call. Whatever keeps the attached object alive while it stays connected
            /// has to live outside this call.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEXSignal_FinishedSignal_Connect")]
            internal static extern  void FinishedSignal_Connect_gl(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef finishSignal) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEXSignal_FinishedSignal_Connect")]
            internal static extern  void FinishedSignal_Connect_vk(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef finishSignal) ;

            /// <summary>
            /// Mirror of Connect with the same two-handle layout. Pass the same second handle that
            /// was used to connect.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEXSignal_FinishedSignal_Disconnect")]
            internal static extern  void FinishedSignal_Disconnect_gl(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef finishSignal) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEXSignal_FinishedSignal_Disconnect")]
            internal static extern  void FinishedSignal_Disconnect_vk(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef finishSignal) ;

            /// <summary>
            /// Emit takes a raw IntPtr instead of a HandleRef, so nothing here keeps a managed
            /// owner reachable during the call. The caller has to hold a live reference to the
            /// signal object itself.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEXSignal_FinishedSignal_Emit")]
            internal static extern  void FinishedSignal_Emit_gl(global::System.IntPtr finishSignal) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEXSignal_FinishedSignal_Emit")]
            internal static extern  void FinishedSignal_Emit_vk(global::System.IntPtr finishSignal) ;

            /// <summary>
            /// These creation exports use the CSharp_Dali_new_ prefix rather than CSharp_DaliExt_.
            /// The EntryPoint string must match the exported symbol exactly, so the prefix cannot
            /// be changed without changing the native library.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_Dali_new_AnimationEX_FinishedSignal")]
            internal static extern global::System.IntPtr FinishedSignal_New_gl() ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_Dali_new_AnimationEX_FinishedSignal")]
            internal static extern global::System.IntPtr FinishedSignal_New_vk() ;

            /// <summary>
            /// Deletes a signal object made by the matching creation call. It should reach the same
            /// library file that created that object.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_delete_AnimationEX_FinishedSignal")]
            internal static extern void FinishedSignal_Delete_gl(global::System.Runtime.InteropServices.HandleRef finishSignal) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_delete_AnimationEX_FinishedSignal")]
            internal static extern void FinishedSignal_Delete_vk(global::System.Runtime.InteropServices.HandleRef finishSignal) ;

            /// <summary>
            /// The parameter is named updateSignal but is forwarded exactly as given; which object
            /// the native side expects is fixed by the export, not by the name.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_UpdateSignal_Empty")]
            internal static extern bool UpdateSignal_Empty_gl(global::System.Runtime.InteropServices.HandleRef updateSignal) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEX_UpdateSignal_Empty")]
            internal static extern bool UpdateSignal_Empty_vk(global::System.Runtime.InteropServices.HandleRef updateSignal) ;

            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEXSignal_UpdateSignal_GetConnectionCount")]
            internal static extern uint UpdateSignal_GetConnectionCount_gl(global::System.Runtime.InteropServices.HandleRef updateSignal) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEXSignal_UpdateSignal_GetConnectionCount")]
            internal static extern uint UpdateSignal_GetConnectionCount_vk(global::System.Runtime.InteropServices.HandleRef updateSignal) ;

            /// <summary>
            /// Attaches an update callback object. The same lifetime rule as the finished-signal
            /// Connect applies to the second HandleRef.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEXSignal_UpdateSignal_Connect")]
            internal static extern  void UpdateSignal_Connect_gl(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef updateCallback) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEXSignal_UpdateSignal_Connect")]
            internal static extern  void UpdateSignal_Connect_vk(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef updateCallback) ;

            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_AnimationEXSignal_UpdateSignal_Disconnect")]
            internal static extern  void UpdateSignal_Disconnect_gl(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef updateCallback) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_AnimationEXSignal_UpdateSignal_Disconnect")]
            internal static extern  void UpdateSignal_Disconnect_vk(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef updateCallback) ;

            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_Dali_new_AnimationEX_UpdateSignal")]
            internal static extern global::System.IntPtr UpdateSignal_New_gl() ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_Dali_new_AnimationEX_UpdateSignal")]
            internal static extern global::System.IntPtr UpdateSignal_New_vk() ;


            /// <summary>
            /// Releases an update signal object. Pair it only with a pointer from the same
            /// library's UpdateSignal_New.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_delete_AnimationEX_UpdateSignal")]
            internal static extern void UpdateSignal_Delete_gl(global::System.Runtime.InteropServices.HandleRef updateSignal) ;
            [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_delete_AnimationEX_UpdateSignal")]
            internal static extern void UpdateSignal_Delete_vk(global::System.Runtime.InteropServices.HandleRef updateSignal) ;

            /// <summary>
            /// Each wrapper compares Tizen.NUI.Graphics.Backend with Vulkan at call time, and any
            /// other value falls to the _gl binding. Example: with the backend set to Vulkan,
            /// New(0.5f, 0.2f) calls New_vk. That reaches CSharp_DaliExt_AnimationEX_New in
            /// libdali-extension-tv-vk.so.0 and returns that library's pointer unchanged.
            /// </summary>
            internal static global::System.IntPtr New(float duration, float delay) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { return New_vk(duration, delay); } else {return New_gl(duration, delay);}}
            /// <summary>
            /// The backend is read again here rather than remembered from New. A pointer created
            /// under one backend is sent to the matching library only as long as the backend value
            /// has not changed in between.
            /// </summary>
            internal static void Delete(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { Delete_vk(animation); } else {Delete_gl(animation);}}
            /// <summary>
            /// Setters pass their arguments through untouched. Backend selection is the only logic
            /// each wrapper adds.
            /// </summary>
            internal static void SetDuration(global::System.Runtime.InteropServices.HandleRef animation, float duration) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { SetDuration_vk(animation, duration); } else {SetDuration_gl(animation, duration);}}
            internal static float GetDuration(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { return GetDuration_vk(animation); } else {return GetDuration_gl(animation);}}
            internal static void SetDelay(global::System.Runtime.InteropServices.HandleRef animation, float duration) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { SetDelay_vk(animation, duration); } else {SetDelay_gl(animation, duration);}}
            internal static float GetDelay(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { return GetDelay_vk(animation); } else {return GetDelay_gl(animation);}}
            /// <summary>
            /// The bool goes to whichever branch runs and is marshalled as described on the extern
            /// declarations.
            /// </summary>
            internal static void SetLooping(global::System.Runtime.InteropServices.HandleRef animation, bool loop) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { SetLooping_vk(animation, loop); } else {SetLooping_gl(animation, loop);}}
            internal static void SetLoopCount(global::System.Runtime.InteropServices.HandleRef animation, int count) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { SetLoopCount_vk(animation, count); } else {SetLoopCount_gl(animation, count);}}
            internal static int GetLoopCount(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { return GetLoopCount_vk(animation); } else {return GetLoopCount_gl(animation);}}
            internal static int GetCurrentLoopCount(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { return GetCurrentLoopCount_vk(animation); } else {return GetCurrentLoopCount_gl(animation);}}
            internal static bool IsLooping(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { return IsLooping_vk(animation); } else {return IsLooping_gl(animation);}}
            /// <summary>
            /// Both handles go to the same library branch, chosen by the backend read at this
            /// moment.
            /// </summary>
            internal static void SetDefaultAlphaFunction(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef alphaFunction) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { SetDefaultAlphaFunction_vk(animation, alphaFunction); } else {SetDefaultAlphaFunction_gl(animation, alphaFunction);}}
            /// <summary>
            /// Returns the IntPtr from the selected branch as-is. If the native side returns null,
            /// this is IntPtr.Zero, and no check is made here.
            /// </summary>
            internal static global::System.IntPtr GetDefaultAlphaFunction(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { return GetDefaultAlphaFunction_vk(animation); } else {return GetDefaultAlphaFunction_gl(animation);}}
            internal static void SetCurrentProgress(global::System.Runtime.InteropServices.HandleRef animation, float progress) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { SetCurrentProgress_vk(animation, progress); } else {SetCurrentProgress_gl(animation, progress);}}
            internal static float GetCurrentProgress(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { return GetCurrentProgress_vk(animation); } else {return GetCurrentProgress_gl(animation);}}
            internal static void SetSpeedFactor(global::System.Runtime.InteropServices.HandleRef animation, float factor) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { SetSpeedFactor_vk(animation, factor); } else {SetSpeedFactor_gl(animation, factor);}}
            internal static float GetSpeedFactor(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { return GetSpeedFactor_vk(animation); } else {return GetSpeedFactor_gl(animation);}}
            /// <summary>
            /// The range handle is forwarded to whichever library the backend selects, with no
            /// conversion.
            /// </summary>
            internal static void SetPlayRange(global::System.Runtime.InteropServices.HandleRef animation, global::System.Runtime.InteropServices.HandleRef range) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { SetPlayRange_vk(animation, range); } else {SetPlayRange_gl(animation, range);}}
            internal static global::System.IntPtr GetPlayRange(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { return GetPlayRange_vk(animation); } else {return GetPlayRange_gl(animation);}}
            internal static float GetTime(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { return GetTime_vk(animation); } else {return GetTime_gl(animation);}}
            /// <summary>
            /// Play, Pause and Stop wrappers add nothing beyond backend selection, so the order of
            /// these calls is not enforced in managed code.
            /// </summary>
            internal static void Play(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { Play_vk(animation); } else {Play_gl(animation);}}
            internal static void Pause(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { Pause_vk(animation); } else {Pause_gl(animation);}}
            internal static void Stop(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { Stop_vk(animation); } else {Stop_gl(animation);}}
            /// <summary>
            /// The int from the chosen branch is returned unchanged, with no mapping to named
            /// states.
            /// </summary>
            internal static int GetState(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { return GetState_vk(animation); } else {return GetState_gl(animation);}}
            /// <summary>
            /// Forwards to the selected library's Clear; the handle must refer to an object made by
            /// that same library.
            /// </summary>
            internal static void Clear(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { Clear_vk(animation); } else {Clear_gl(animation);}}
            /// <summary>
            /// Hands back the signal address from whichever library the backend selects. Later
            /// calls on that address should go through the same backend.
            /// </summary>
            internal static global::System.IntPtr FinishedSignal(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { return FinishedSignal_vk(animation); } else {return FinishedSignal_gl(animation);}}
            /// <summary>
            /// Same dispatch as the finished-signal wrapper; the returned update signal address is
            /// passed back unwrapped.
            /// </summary>
            internal static global::System.IntPtr UpdateSignal(global::System.Runtime.InteropServices.HandleRef animation) { if (global::Tizen.NUI.Graphics.Backend == global::Tizen.NUI.Graphics.BackendType.Vulkan) { return UpdateSignal_vk(animation); } else {return UpdateSignal_gl(animation);}}

            }

    }
}
