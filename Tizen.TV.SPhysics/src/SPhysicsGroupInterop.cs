/*
 * Declares the P/Invoke bindings from managed code into libSPMotion.so for the tile-group API.
 * Every function uses the Cdecl convention and takes, as an IntPtr, the group or animation handle
 * returned by CreateGroup or CreateAnimation. Several managed names differ from the exported
 * symbols, and EntryPoint maps them; for instance, PlayMoveListTo maps to PlayMoveContainerTo.
 * SPhysicsGroup is the caller that checks handles before use, and nothing here validates
 * arguments.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.SPhysics
{
    public class SPhysicsGroupInterop
    {
        /// <summary>
        /// Library name shared by every declaration; the runtime loads it at the first call to any
        /// of them.
        /// </summary>
        private const string name = "libSPMotion.so";

        /// <summary>
        /// Parameterless callback type handed to native code; the attribute fixes the calling
        /// convention of the function pointer marshalled from it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void StopEvent();

        /// <summary>
        /// A zero return signals failure, which SPhysicsGroup.CreateGroup turns into an
        /// ArgumentException.
        /// </summary>
        [DllImport(name, CallingConvention = CallingConvention.Cdecl)]
        extern public static IntPtr CreateGroup(SPhysicsGroupLayout attribute);

        [DllImport(name, CallingConvention = CallingConvention.Cdecl)]
        extern public static IntPtr CreateAnimation(SPhysicsGroupMode type);

        [DllImport(name, CallingConvention = CallingConvention.Cdecl)]
        extern public static void DisposeGroup(IntPtr group);

        [DllImport(name, CallingConvention = CallingConvention.Cdecl)]
        extern public static void DisposeAnimation(IntPtr animation);

        [DllImport(name, CallingConvention = CallingConvention.Cdecl)]
        extern public static void AddAnimation(IntPtr group, SPhysicsGroupMode type, IntPtr animation);

        [DllImport(name, CallingConvention = CallingConvention.Cdecl)]
        extern public static void AddMotionAttribute(IntPtr animation, SPhysicsGroupMotion motion, SPhysicsGroupAttribute attribute);

        [DllImport(name, CallingConvention = CallingConvention.Cdecl)]
        extern public static void ActivateGroupMode(IntPtr group, SPhysicsGroupMode type);

        /// <summary>
        /// The delegate is marshalled as a raw function pointer, and that pointer stays valid only
        /// while the delegate object is reachable from managed code.
        /// </summary>
        [DllImport(name, CallingConvention = CallingConvention.Cdecl)]
        extern public static void RegisterCallback(IntPtr group, [MarshalAs(UnmanagedType.FunctionPtr)]StopEvent stopEvent);

        /// <summary>
        /// Has the same managed name as the previous overload but binds to
        /// RegisterCallbackToSingleTile and adds the idx argument.
        /// </summary>
        [DllImport(name, EntryPoint = "RegisterCallbackToSingleTile", CallingConvention = CallingConvention.Cdecl)]
        extern public static void RegisterCallback(IntPtr group, [MarshalAs(UnmanagedType.FunctionPtr)]StopEvent stopEvent, int idx);

        /// <summary>
        /// bool follows the default P/Invoke marshalling for bool, which is a 4-byte value.
        /// </summary>
        [DllImport(name, CallingConvention = CallingConvention.Cdecl)]
        extern public static void EnableJump(IntPtr group, bool flag);

        [DllImport(name, CallingConvention = CallingConvention.Cdecl)]
        extern public static void SetFocus(IntPtr group, int focus);

        [DllImport(name, CallingConvention = CallingConvention.Cdecl)]
        extern public static void RemoveTile(IntPtr group);

        [DllImport(name, CallingConvention = CallingConvention.Cdecl)]
        extern public static void AddTile(IntPtr group);

        [DllImport(name, CallingConvention = CallingConvention.Cdecl)]
        extern public static void AddTileWithProperty(IntPtr group, SPhysicsProperty property);

        /// <summary>
        /// Without EntryPoint the marshaller looks up the managed method name, so each renamed
        /// method below depends on its EntryPoint matching the exported symbol.
        /// </summary>
        [DllImport(name, EntryPoint = "PlayAppear", CallingConvention = CallingConvention.Cdecl)]
        extern public static void PlayAppearMotion(IntPtr group, int delayTime);

        [DllImport(name, EntryPoint = "PlayDisappear", CallingConvention = CallingConvention.Cdecl)]
        extern public static void PlayDisappearMotion(IntPtr group, int delayTime);

        [DllImport(name, EntryPoint = "PlaySelected", CallingConvention = CallingConvention.Cdecl)]
        extern public static void PlaySelectedMotion(IntPtr group);

        [DllImport(name, EntryPoint = "PlayFocusMove", CallingConvention = CallingConvention.Cdecl)]
        extern public static void PlayFocusMove(IntPtr group);

        [DllImport(name, EntryPoint = "PlayAddTile", CallingConvention = CallingConvention.Cdecl)]
        extern public static void PlayAddTile(IntPtr group);

        [DllImport(name, EntryPoint = "PlayRemoveTile", CallingConvention = CallingConvention.Cdecl)]
        extern public static void PlayRemoveTile(IntPtr group);

        [DllImport(name, EntryPoint = "PlayBounceBackForward", CallingConvention = CallingConvention.Cdecl)]
        extern public static void PlayBounceBackForward(IntPtr group, int delayTime);

        [DllImport(name, EntryPoint = "PlayBounceBackBackward", CallingConvention = CallingConvention.Cdecl)]
        extern public static void PlayBounceBackBackward(IntPtr group, int delayTime);

        [DllImport(name, EntryPoint = "PlayReturn", CallingConvention = CallingConvention.Cdecl)]
        extern public static void PlayReturnMotion(IntPtr group);

        [DllImport(name, EntryPoint = "PlayMoveContainerTo", CallingConvention = CallingConvention.Cdecl)]
        extern public static void PlayMoveListTo(IntPtr group, int x, int y);

        [DllImport(name, EntryPoint = "PlayResizeContainer", CallingConvention = CallingConvention.Cdecl)]
        extern public static void PlayResizeList(IntPtr group, int width, int height);

        /// <summary>
        /// dt arrives already scaled, because SPhysicsGroup.Update multiplies its integer argument
        /// by 0.001.
        /// </summary>
        [DllImport(name, CallingConvention = CallingConvention.Cdecl)]
        extern public static void Update(IntPtr group, float dt);

        [DllImport(name, CallingConvention = CallingConvention.Cdecl)]
        extern public static SPhysicsProperty GetTileProperty(IntPtr group, int index);

        /// <summary>
        /// Exported as GetContainerProperty; the managed API says List where the native symbol says
        /// Container.
        /// </summary>
        [DllImport(name, EntryPoint = "GetContainerProperty", CallingConvention = CallingConvention.Cdecl)]
        extern public static SPhysicsProperty GetListProperty(IntPtr group);
    }
}
