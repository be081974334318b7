/*
 * Routes each vector animation data call from managed code to one of two native DALi extension
 * libraries. The library is picked on every call by the current NUI graphics backend: Vulkan goes
 * to the vk library and every other backend goes to the GL one. Each operation is a pair of
 * DllImport declarations that share one native entry point and differ only by the _gl or _vk
 * suffix, plus a wrapper that holds the backend test. A handle comes from New, is passed as a
 * HandleRef to per-frame calls such as AddLayer, AddPath, MoveTo or Flush, and is released through
 * Delete. The wrappers keep no state and forward their arguments unchanged, so they check no
 * counts, indices or call order themselves.
 */
using System;

using System.Runtime.InteropServices;

namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        /// <summary>
        /// Holds only static members, so it carries no state between calls. The object being built
        /// lives in native memory behind the IntPtr returned by New.
        /// </summary>
        internal static class VectorAnimationData
        {
            /// <summary>
            /// Cdecl tells the marshaller that the caller cleans the stack. The runtime loads the
            /// named library on the first call through this declaration, not when the class loads.
            /// A system lacking the library therefore fails only when a GL-path call actually runs,
            /// with DllNotFoundException.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_New", CallingConvention = CallingConvention.Cdecl)]
            internal static extern global::System.IntPtr New_gl();

            /// <summary>
            /// The native symbol is the same as in New_gl but is resolved in the Vulkan build of
            /// the library. Two C# methods can't share one name and signature, so the suffix tells
            /// them apart while EntryPoint keeps the native symbol identical.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_New", CallingConvention = CallingConvention.Cdecl)]
            internal static extern global::System.IntPtr New_vk();
            /// <summary>
            /// Returns the raw native pointer without wrapping it. The caller owns it and must
            /// later release it with Delete through a HandleRef. A zero result is returned as is,
            /// with no check here.
            /// </summary>
            internal static global::System.IntPtr New() {
                // The comparison is exact: only BackendType.Vulkan picks the vk library, and any
                // other enum member falls through to GL.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    return New_vk();
                else
                    return New_gl();
            }

            //Delete
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_delete_VectorAnimationData", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Delete_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle);

            /// <summary>
            /// Each library created its own object in New. For that reason the backend seen here
            /// must be the same one that was active when the handle was created, so the release
            /// reaches the library that allocated it.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_delete_VectorAnimationData", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Delete_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle);
            /// <summary>
            /// HandleRef keeps its wrapper object reachable until the native call returns. This
            /// stops the garbage collector from finalizing the owner while the pointer is in use.
            /// After this call the pointer must not be passed to any other method in this class.
            /// </summary>
            internal static void Delete(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle) {
                // Backend is read again rather than cached, so every wrapper here acts on the same
                // live value at the moment it is called.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    Delete_vk(vectorAnimationDataHandle);
                else
                    Delete_gl(vectorAnimationDataHandle);
            }

            //Clear
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_Clear", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Clear_gl(global::System.Runtime.InteropServices.HandleRef cPtr);

            /// <summary>
            /// Same entry point as Clear_gl, bound to the Vulkan library; the parameter is named
            /// cPtr in this pair only.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_Clear", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Clear_vk(global::System.Runtime.InteropServices.HandleRef cPtr);
            /// <summary>
            /// Takes the same kind of handle as the other calls. The wrapper adds nothing beyond
            /// the backend choice, so a zero handle reaches native code unchecked.
            /// </summary>
            internal static void Clear(global::System.Runtime.InteropServices.HandleRef cPtr) {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    Clear_vk(cPtr);
                else
                    Clear_gl(cPtr);
            }

            //SetFrameCount
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_SetFrameCount", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetFrameCount_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameCount);

            /// <summary>
            /// frameCount is a 32-bit signed int passed by value.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_SetFrameCount", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetFrameCount_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameCount);
            /// <summary>
            /// A negative or zero count is not rejected here. Any limit on the count is left to
            /// native code.
            /// </summary>
            internal static void SetFrameCount(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameCount) {
                // Like every wrapper here, this forwards both arguments in the same order as the
                // extern declaration. P/Invoke binds arguments by position, not by name.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    SetFrameCount_vk(vectorAnimationDataHandle, frameCount);
                else
                    SetFrameCount_gl(vectorAnimationDataHandle, frameCount);
            }

            //SetFrameRate
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_SetFrameRate", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetFrameRate_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, float frameRate);

            /// <summary>
            /// frameRate crosses as a 32-bit float.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_SetFrameRate", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetFrameRate_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, float frameRate);
            /// <summary>
            /// Precision is that of a single float. For example, 29.97 is held as about 29.9699993
            /// before it is passed on.
            /// </summary>
            internal static void SetFrameRate(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, float frameRate) {
                // No rounding or range check is applied, so a zero or negative rate is forwarded
                // unchanged.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    SetFrameRate_vk(vectorAnimationDataHandle, frameRate);
                else
                    SetFrameRate_gl(vectorAnimationDataHandle, frameRate);
            }

            // SetViewBox
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_SetViewBox", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetViewBox_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float x, float y, float w, float h);

            /// <summary>
            /// The view box is four floats after the frame index, sent in the order x, y, w, h.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_SetViewBox", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetViewBox_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float x, float y, float w, float h);
            /// <summary>
            /// Because binding is positional, swapping w and h here would still compile and run,
            /// but would send the height as the width.
            /// </summary>
            internal static void SetViewBox(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float x, float y, float w, float h) {
                // frameIndex is forwarded as given. Nothing here compares it with the count set
                // through SetFrameCount.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    SetViewBox_vk(vectorAnimationDataHandle, frameIndex, x, y, w, h);
                else
                    SetViewBox_gl(vectorAnimationDataHandle, frameIndex, x, y, w, h);
            }

            // AddLayer
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_AddLayer", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void AddLayer_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, int id, int pid);

            /// <summary>
            /// id and pid are plain ints, passed through in that order.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_AddLayer", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void AddLayer_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, int id, int pid);
            /// <summary>
            /// Nothing here checks that id and pid refer to existing layers, or that they differ
            /// from each other.
            /// </summary>
            internal static void AddLayer(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, int id, int pid) {
                // The handle and the frame index go first, matching the pattern of every per-frame
                // call in this class.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    AddLayer_vk(vectorAnimationDataHandle, frameIndex, id, pid);
                else
                    AddLayer_gl(vectorAnimationDataHandle, frameIndex, id, pid);
            }

            // AddPath
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_AddPath", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void AddPath_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, uint color, byte opacity, int style, int strokeCap, int strokeJoin, float strokeWidth, int fillRule);

            /// <summary>
            /// Nine arguments cross per call: the handle, the frame index, the colour as a uint,
            /// opacity as a byte, four style-related ints and one float width, in the declared
            /// order.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_AddPath", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void AddPath_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, uint color, byte opacity, int style, int strokeCap, int strokeJoin, float strokeWidth, int fillRule);
            /// <summary>
            /// opacity is a byte, so its type limits it to 0–255. A wider value must be narrowed by
            /// the caller; for example, (byte)300 in an unchecked context wraps to 44. style,
            /// strokeCap, strokeJoin and fillRule are plain ints and are not checked against any
            /// set of allowed values.
            /// </summary>
            internal static void AddPath(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, uint color, byte opacity, int style, int strokeCap, int strokeJoin, float strokeWidth, int fillRule) {
                // The colour is passed as a raw uint and is not unpacked or reordered here.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    AddPath_vk(vectorAnimationDataHandle, frameIndex, color, opacity, style, strokeCap, strokeJoin, strokeWidth, fillRule);
                else
                    AddPath_gl(vectorAnimationDataHandle, frameIndex, color, opacity, style, strokeCap, strokeJoin, strokeWidth, fillRule);
            }

            //SetDash
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_SetDash", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetDash_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float[] dashes, int num_dashes, float offset);

            /// <summary>
            /// The float array is marshaled as a pointer to its first element. Its length is not
            /// sent with it.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_SetDash", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetDash_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float[] dashes, int num_dashes, float offset);
            /// <summary>
            /// num_dashes is the only count the native side receives, so it must not exceed
            /// dashes.Length. For example, an array of 4 floats goes with num_dashes 4 or less.
            /// offset is forwarded as a separate float.
            /// </summary>
            internal static void SetDash(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float[] dashes, int num_dashes, float offset) {
                // The same array instance is passed to whichever library is chosen; no copy is
                // made in this wrapper.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    SetDash_vk(vectorAnimationDataHandle, frameIndex, dashes, num_dashes, offset);
                else
                    SetDash_gl(vectorAnimationDataHandle, frameIndex, dashes, num_dashes, offset);
            }

            //SetGradient
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_SetGradient", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetGradient_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, int style, float x1, float y1, float r1, float x2, float y2, float r2, int nStops, float[] positions, uint[] color);

            /// <summary>
            /// positions and color are parallel arrays, each marshaled as a bare pointer without a
            /// length.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_SetGradient", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetGradient_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, int style, float x1, float y1, float r1, float x2, float y2, float r2, int nStops, float[] positions, uint[] color);
            /// <summary>
            /// nStops is the only length that is sent, so both arrays need at least nStops entries;
            /// for example, nStops 3 needs positions and color of length 3 or more. x1, y1, r1 and
            /// then x2, y2, r2 are sent as two triples in that order, after the int style.
            /// </summary>
            internal static void SetGradient(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, int style, float x1, float y1, float r1, float x2, float y2, float r2, int nStops, float[] positions, uint[] color) {
                // All twelve arguments are forwarded unchanged. The caller must keep the arrays
                // consistent with nStops.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    SetGradient_vk(vectorAnimationDataHandle, frameIndex, style, x1, y1, r1, x2, y2, r2, nStops, positions, color);
                else
                    SetGradient_gl(vectorAnimationDataHandle, frameIndex, style, x1, y1, r1, x2, y2, r2, nStops, positions, color);
            }

            //FinishPath
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_FinishPath", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void FinishPath_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex);

            /// <summary>
            /// Vulkan binding of FinishPath, taking only the handle and the frame index.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_FinishPath", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void FinishPath_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex);
            /// <summary>
            /// Carries no path data of its own; it is forwarded with just the handle and
            /// frameIndex.
            /// </summary>
            internal static void FinishPath(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex) {
                // As with every wrapper, the choice between libraries is made at call time rather
                // than stored with the handle.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    FinishPath_vk(vectorAnimationDataHandle, frameIndex);
                else
                    FinishPath_gl(vectorAnimationDataHandle, frameIndex);
            }

            //PathMove2
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_MoveTo", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void MoveTo_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float x, float y);

            /// <summary>
            /// Vulkan binding of MoveTo; the native symbol is named MoveTo, not PathMove2.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_MoveTo", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void MoveTo_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float x, float y);
            /// <summary>
            /// x and y are floats forwarded without any transform, so they reach native code in
            /// whatever coordinate space the caller uses.
            /// </summary>
            internal static void MoveTo(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float x, float y) {
                // Two floats follow the handle and frameIndex, the same shape as LineTo.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    MoveTo_vk(vectorAnimationDataHandle, frameIndex, x, y);
                else
                    MoveTo_gl(vectorAnimationDataHandle, frameIndex, x, y);
            }


            //PathArcTo
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_ArcTo", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void ArcTo_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float xc, float yc, float rx, float ry, float sAngle, float eAngle, int orient);

            /// <summary>
            /// The arc takes a centre (xc, yc), two radii (rx, ry), start and end angles, and an
            /// int orient, in that order.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_ArcTo", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void ArcTo_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float xc, float yc, float rx, float ry, float sAngle, float eAngle, int orient);
            /// <summary>
            /// sAngle and eAngle are passed without unit conversion, and orient is not checked
            /// against any set of values. Whatever the caller supplies reaches native code
            /// unchanged.
            /// </summary>
            internal static void ArcTo(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float xc, float yc, float rx, float ry, float sAngle, float eAngle, int orient) {
                // Both branches pass the same nine arguments in the same order; only the library
                // differs.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    ArcTo_vk(vectorAnimationDataHandle, frameIndex, xc, yc, rx, ry, sAngle, eAngle, orient);
                else
                    ArcTo_gl(vectorAnimationDataHandle, frameIndex, xc, yc, rx, ry, sAngle, eAngle, orient);
            }

            //PathLine
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_LineTo", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void LineTo_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float x, float y);

            /// <summary>
            /// Vulkan binding of LineTo; its signature is identical to MoveTo_vk.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_LineTo", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void LineTo_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float x, float y);
            /// <summary>
            /// Same argument shape as MoveTo. Only the entry point tells the two calls apart, so
            /// swapping them still compiles.
            /// </summary>
            internal static void LineTo(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float x, float y) {
                // Arguments are forwarded unchanged to the chosen library.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    LineTo_vk(vectorAnimationDataHandle, frameIndex, x, y);
                else
                    LineTo_gl(vectorAnimationDataHandle, frameIndex, x, y);
            }

            //PathCubic
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_BezierTo", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void BezierTo_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float cp1X, float cp1Y, float cp2X, float cp2Y, float x, float y);

            /// <summary>
            /// Six floats follow the frame index: first control point, second control point, then
            /// the end point.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_BezierTo", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void BezierTo_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float cp1X, float cp1Y, float cp2X, float cp2Y, float x, float y);
            /// <summary>
            /// The order cp1X, cp1Y, cp2X, cp2Y, x, y must be kept, because positional binding
            /// would silently accept any mix-up.
            /// </summary>
            internal static void BezierTo(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, float cp1X, float cp1Y, float cp2X, float cp2Y, float x, float y) {
                // No points are checked or converted before forwarding.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    BezierTo_vk(vectorAnimationDataHandle, frameIndex, cp1X, cp1Y, cp2X, cp2Y, x, y);
                else
                    BezierTo_gl(vectorAnimationDataHandle, frameIndex, cp1X, cp1Y, cp2X, cp2Y, x, y);
            }

            //PathClose
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_Close", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Close_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex);

            /// <summary>
            /// Vulkan binding of Close, taking only the handle and the frame index.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_Close", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Close_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex);
            /// <summary>
            /// Takes no coordinates; it is forwarded with only the handle and frameIndex.
            /// </summary>
            internal static void Close(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex) {
                // The backend is read here as in every other wrapper, so it must match the backend
                // under which the handle was created.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    Close_vk(vectorAnimationDataHandle, frameIndex);
                else
                    Close_gl(vectorAnimationDataHandle, frameIndex);
            }

            //Matte
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_StartMatteMaskSource", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void StartMatteMaskSource_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex);

            /// <summary>
            /// Vulkan binding of StartMatteMaskSource.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_StartMatteMaskSource", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void StartMatteMaskSource_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex);
            /// <summary>
            /// Takes only the handle and frameIndex, like FinishPath, Close, FinishEffect and
            /// Flush.
            /// </summary>
            internal static void StartMatteMaskSource(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex) {
                // Forwarded unchanged to the library chosen by the backend.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    StartMatteMaskSource_vk(vectorAnimationDataHandle, frameIndex);
                else
                    StartMatteMaskSource_gl(vectorAnimationDataHandle, frameIndex);
            }

            /// <summary>
            /// GL binding of SetXferMode; mode is a plain int.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_SetXferMode", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetXferMode_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, int mode);

            /// <summary>
            /// Vulkan binding of SetXferMode, with the same signature as the GL one.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_SetXferMode", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void SetXferMode_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, int mode);
            /// <summary>
            /// mode is not checked against any set of values before it is passed on.
            /// </summary>
            internal static void SetXferMode(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex, int mode) {
                // Forwarded with the handle and frameIndex first, as in the other per-frame calls.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    SetXferMode_vk(vectorAnimationDataHandle, frameIndex, mode);
                else
                    SetXferMode_gl(vectorAnimationDataHandle, frameIndex, mode);
            }

            /// <summary>
            /// GL binding of FinishEffect.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_FinishEffect", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void FinishEffect_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex);

            /// <summary>
            /// Vulkan binding of FinishEffect.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_FinishEffect", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void FinishEffect_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex);
            /// <summary>
            /// Takes only the handle and frameIndex; no effect data crosses in this call.
            /// </summary>
            internal static void FinishEffect(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex) {
                // The backend choice is the same test used by every method in this class.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    FinishEffect_vk(vectorAnimationDataHandle, frameIndex);
                else
                    FinishEffect_gl(vectorAnimationDataHandle, frameIndex);
            }
            //Flush
            [DllImport("libdali-extension-tv.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_Flush", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Flush_gl(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex);

            /// <summary>
            /// Vulkan binding of Flush, with the same shape as Flush_gl.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "CSharp_DaliExt_VectorAnimationData_Flush", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void Flush_vk(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex);
            /// <summary>
            /// Like the other per-frame calls, this takes only the handle and frameIndex, and it is
            /// forwarded without any check.
            /// </summary>
            internal static void Flush(global::System.Runtime.InteropServices.HandleRef vectorAnimationDataHandle, int frameIndex) {
                // Flush is routed in the same way as every other call, so the handle must still be
                // alive here; it must not be flushed after Delete.
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                    Flush_vk(vectorAnimationDataHandle, frameIndex);
                else
                    Flush_gl(vectorAnimationDataHandle, frameIndex);
            }
        }
    }
}
