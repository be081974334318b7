/*
 * Declares the native calls that the managed CA code makes into a shared library, plus the structs
 * those calls exchange. Every import uses the cdecl convention and the library path in Library.
 * Calls that hand back native pointers have matching release calls that take the same pointer
 * types and counts. Signal subscriptions use a handle from ca_sig_sub_create; subscribe,
 * unsubscribe and release all take that handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Security.CA.Interop
{
    internal static class Library
    {
        /// <summary>
        /// An absolute path, so the loader does not search for the library; every import below
        /// refers to this constant.
        /// </summary>
        internal const string CAClient = "/usr/lib/libca-api.so";
    }

    internal static class Internal
    {
        /// <summary>
        /// A bool return is marshalled by default as a 4-byte Win32 BOOL, so the native side must
        /// return an int-sized value.
        /// </summary>
        [DllImport(Interop.Library.CAClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool ca_general_send_ask_release();

        [DllImport(Interop.Library.CAClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe bool ca_op_profile_get_logo(int type, out char* path_buff, out char* name_buff);

        [DllImport(Interop.Library.CAClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe void ca_op_profile_release_logo_mem(char* path_buff, char* name_buff);

        [DllImport(Interop.Library.CAClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe bool ca_op_profile_select_next_source(out char* path_buff, out char* name_buff);

        [DllImport(Interop.Library.CAClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe void ca_op_profile_release_next_source_mem(char* path_buff, char* name_buff);

        [DllImport(Interop.Library.CAClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe bool ca_op_profile_get_installed_operator_profiles_v2(out operator_profile_data* op_data, out int number_of_profiles);

        [DllImport(Interop.Library.CAClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe void ca_op_profile_release_installed_operator_profiles_mem_v2(operator_profile_data* op_data, int number_of_profiles);

        [DllImport(Interop.Library.CAClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ca_op_app_try_launch(int type);

        [DllImport(Interop.Library.CAClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ca_op_app_get_info(int type, out OperatorApplicationsInfo info);

        /// <summary>
        /// Takes the struct by value, so a copy holding the same applicationURL pointer is passed
        /// to the native side.
        /// </summary>
        [DllImport(Interop.Library.CAClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ca_op_app_release_info_mem(OperatorApplicationsInfo info);

        [DllImport(Interop.Library.CAClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr ca_sig_sub_create(IntPtr cb);

        [DllImport(Interop.Library.CAClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ca_sig_sub_release(IntPtr handle);

        [DllImport(Interop.Library.CAClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool ca_sig_subscribe(IntPtr handle, int type, IntPtr prvdata, int profileId, ushort screenId);

        [DllImport(Interop.Library.CAClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool ca_sig_unsubscribe(IntPtr handle, int type, int profileId, ushort screenId);
    }

    /// <summary>
    /// C# structs default to sequential layout, so the field order and types here must match the
    /// native struct.
    /// </summary>
    public struct tv_mode_data
    {
        public uint antennaMode;
        public uint serviceMode;
    }

    public struct operator_profile_data
    {
        public byte profileId;
        public uint profileType;
        /// <summary>
        /// Read together with name_length; likewise, supportedAntennaModes is read with
        /// numberOfSupportedAntennaModes.
        /// </summary>
        public unsafe ushort* name;
        public int name_length;
        public unsafe uint* supportedAntennaModes;
        public int numberOfSupportedAntennaModes;
        public uint antennaMode;
        public uint serviceMode;
        public byte slotId;
        public tv_mode_data tvMode;
    }

    public struct OperatorApplicationsInfo
    {
        public unsafe char* applicationURL;
        /// <summary>
        /// In a struct, bool is marshalled by default as a 4-byte BOOL.
        /// </summary>
        public bool mustBeConnected;
    }

} // namespace Tizen.TV.Security.CA.Interop
