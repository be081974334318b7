/*
 * Declares the P/Invoke entry points into the native MBR library: activity index get/set, activity
 * info queries, channel and key sending, key support checks, event callback registration and power
 * sync. The wrappers in Tizen.TV.System.Mbr.Mbr call these only after a privilege check. Enum
 * parameters and returns cross the boundary as their underlying int values, and a bool uses the
 * default four-byte marshalling.
 */
using System;
using System.Runtime.InteropServices;

internal static partial class Interop
{
    internal static partial class Mbr
    {
        [DllImport(Libraries.Mbr, EntryPoint = "mbr_get_activity_index")]
        internal static extern Tizen.TV.System.Mbr.MbrActivityIndex mbr_get_activity_index();

        [DllImport(Libraries.Mbr, EntryPoint = "mbr_send_channel_number")]
        internal static extern bool mbr_send_channel_number(int major, int minor);

        [DllImport(Libraries.Mbr, EntryPoint = "mbr_is_supported")]
        internal static extern bool mbr_is_supported();

        [DllImport(Libraries.Mbr, EntryPoint = "mbr_send_channel_number_with_source_type")]
        internal static extern bool mbr_send_channel_number_with_source_type(int major, int minor, int sourceType);

        [DllImport(Libraries.Mbr, EntryPoint = "mbr_send_key_index")]
        internal static extern bool mbr_send_key_index(Tizen.TV.System.Mbr.MbrKeyIndex keyIndex, Tizen.TV.System.Mbr.MbrDeviceType deviceType, bool fromIR);

        [DllImport(Libraries.Mbr, EntryPoint = "mbr_set_activity_index")]
        internal static extern bool mbr_set_activity_index(Tizen.TV.System.Mbr.MbrActivityIndex index);

        /// <summary>
        /// Returns a pointer to ANSI JSON text, or IntPtr.Zero when no data is available; the
        /// managed wrapper throws on zero, parses the text and releases it with
        /// Marshal.FreeHGlobal.
        /// </summary>
        [DllImport(Libraries.Mbr, EntryPoint = "CS_mbr_get_activity_info")]
        internal static extern IntPtr CS_mbr_get_activity_info();

        [DllImport(Libraries.Mbr, EntryPoint = "CS_mbr_get_activity_number")]
        internal static extern int CS_mbr_get_activity_number();

        [DllImport(Libraries.Mbr, EntryPoint = "CS_mbr_get_current_activity_info")]
        internal static extern IntPtr CS_mbr_get_current_activity_info();

        [DllImport(Libraries.Mbr, EntryPoint = "CS_mbr_get_activity_info_by_source")]
        internal static extern IntPtr CS_mbr_get_activity_info_by_source(int sourceType);

        [DllImport(Libraries.Mbr, EntryPoint = "CS_mbr_get_activity_info_by_source_for_stb")]
        internal static extern IntPtr CS_mbr_get_activity_info_by_source_for_stb(int sourceType);

        [DllImport(Libraries.Mbr, EntryPoint = "CS_mbr_get_activity_info_for_last_stb")]
        internal static extern IntPtr CS_mbr_get_activity_info_for_last_stb();

        [DllImport(Libraries.Mbr, EntryPoint = "mbr_is_supported_keycode")]
        internal static extern bool mbr_is_supported_keycode(int keyCode);

        /// <summary>
        /// The delegate is marshalled to a Cdecl function pointer; the managed side keeps it in
        /// registeredCallbacks so it stays reachable until it is unregistered.
        /// </summary>
        [DllImport(Libraries.Mbr, EntryPoint = "CS_mbr_register_event_callback")]
        internal static extern bool CS_mbr_register_event_callback(Tizen.TV.System.Mbr.MBREventCallBack callBack, IntPtr userData, Tizen.TV.System.Mbr.ReceiveType receiveType);

        [DllImport(Libraries.Mbr, EntryPoint = "CS_mbr_unregister_event_callback")]
        internal static extern bool CS_mbr_unregister_event_callback(Tizen.TV.System.Mbr.MBREventCallBack callBack, IntPtr userData);

        /// <summary>
        /// Returns nothing, so a native failure cannot be reported back to the caller.
        /// </summary>
        [DllImport(Libraries.Mbr, EntryPoint = "mbr_powersync")]
        internal static extern void mbr_powersync(int nSourceType);

        [DllImport(Libraries.Mbr, EntryPoint = "CS_mbr_unit_test_init")]
        internal static extern void CS_mbr_unit_test_init(Tizen.TV.System.Mbr.MbrDeviceType deviceType, int sourceType);
    }
}
