using System;
using System.Runtime.InteropServices;

public static partial class Interop
{
    /// <summary>What the rotator calls return.</summary>
    internal enum DisplayRotatorError
    {
        None = 0,
    }

    /// <summary>
    /// The rotator's state as the native side lays it out: status, orientation and the angle
    /// around the z axis from the initial position.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DisplayRotatorStatusStruct
    {
        public int status;
        public int orientation;
        public float angle;
    }

    /// <summary>Copies the native state a status pointer points at.</summary>
    internal static DisplayRotatorStatusStruct IntPtrToEventStruct(IntPtr ptr)
    {
        return Marshal.PtrToStructure<DisplayRotatorStatusStruct>(ptr);
    }

    internal static class DisplayRotator
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void DisplayRotatorEventCallback(IntPtr status, IntPtr data);

        [DllImport(Libraries.Rotator, EntryPoint = "rotator_is_supported")]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IsSupported();

        [DllImport(Libraries.Rotator, EntryPoint = "rotator_register_callback")]
        internal static extern int RegisterCallback(uint type, DisplayRotatorEventCallback callback, IntPtr data);

        [DllImport(Libraries.Rotator, EntryPoint = "rotator_unregister_callback")]
        internal static extern int UnRegisterCallback();

        [DllImport(Libraries.Rotator, EntryPoint = "rotator_get_status")]
        internal static extern int GetStatus(IntPtr status);

        [DllImport(Libraries.Rotator, EntryPoint = "rotator_set_orientation")]
        internal static extern int SetOrientation(int orientation);
    }
}
