/*
 * Declares the native bindings for the TV source library. They cover reading the source list and
 * USB data, which come back as JSON strings that the wrapper deserializes, and reading or writing
 * per-source edit names and device types. They also connect a source and add or remove a change
 * callback. Each call returns the native result as is; the wrapper turns false results and blank
 * list or USB strings into exceptions.
 */
using System;
using System.Runtime.InteropServices;

internal static class Interop
{
    internal static class Libraries
    {
        /// <summary>
        /// Absolute path shared by every import below, so moving the library means changing only
        /// this value.
        /// </summary>
        public const string SourceAPI = "/usr/lib/libsource-api.so";
    }

    internal static class SourceAPI
    {
        [DllImport(Libraries.SourceAPI, CallingConvention = CallingConvention.Cdecl, EntryPoint = "get_source_list")]
        internal static extern string get_source_list();

        [DllImport(Libraries.SourceAPI, CallingConvention = CallingConvention.Cdecl, EntryPoint = "get_usb_data")]
        internal static extern string get_usb_data(string strUniqueKey);

        [DllImport(Libraries.SourceAPI, CallingConvention = CallingConvention.Cdecl, EntryPoint = "get_edit_name")]
        internal static extern string get_edit_name(int nSourceType, int nMbrActivityIndex);

        [DllImport(Libraries.SourceAPI, CallingConvention = CallingConvention.Cdecl, EntryPoint = "get_device_type")]
        internal static extern int get_device_type(int nSourceType, int nMbrActivityIndex);

        [DllImport(Libraries.SourceAPI, CallingConvention = CallingConvention.Cdecl, EntryPoint = "set_edit_name")]
        internal static extern bool set_edit_name(int nSourceType, string strSourceName, int nMbrActivityIndex);

        [DllImport(Libraries.SourceAPI, CallingConvention = CallingConvention.Cdecl, EntryPoint = "set_device_type")]
        internal static extern bool set_device_type(int nSourceType, int nDeviceType, int nMbrActivityIndex);

        [DllImport(Libraries.SourceAPI, CallingConvention = CallingConvention.Cdecl, EntryPoint = "connect_source")]
        internal static extern bool connect_source(int nSourceType);

        [DllImport(Libraries.SourceAPI, CallingConvention = CallingConvention.Cdecl, EntryPoint = "connect_source_with_uniquekey")]
        internal static extern bool connect_source_with_uniquekey(int nSourceType, string strUniqueKey);

        /// <summary>
        /// The wrapper passes the delegate's own function pointer as userData, and unregistration
        /// takes only that pointer. The pointer therefore acts as the registration key, so the same
        /// delegate instance is needed to remove the callback.
        /// </summary>
        [DllImport(Libraries.SourceAPI, CallingConvention = CallingConvention.Cdecl, EntryPoint = "register_sourcelist_changed_callback")]
        internal static extern void register_sourcelist_changed_callback(Tizen.TV.Service.SourceList.SourceListChanged callback, IntPtr userData);

        [DllImport(Libraries.SourceAPI, CallingConvention = CallingConvention.Cdecl, EntryPoint = "unregister_sourcelist_changed_callback")]
        internal static extern void unregister_sourcelist_changed_callback(IntPtr userData);
    }
}
