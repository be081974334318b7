/*
 * Binds the native Bixby IPC library so managed code can initialize and deinitialize the channel,
 * register a delegate for incoming commands, and send outgoing command strings.
 */
using System;
using System.Runtime.InteropServices;

internal static partial class Interop
{
    internal static partial class Bixby
    {
        /// <summary>
        /// set logging
        /// </summary>
        internal static string LogTag = "Tizen.Uix.Bixby";

        [DllImport(Libraries.Bixby, EntryPoint = "bixby_ipc_initialize")]
        internal static extern bool BixbyIpcInitialize();

        [DllImport(Libraries.Bixby, EntryPoint = "bixby_ipc_deinitialize")]
        internal static extern void BixbyIpcDeinitialize();

        /// <summary>
        /// callback from bixby for incomming request
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int IncomingCommandCallback(string version, string command, string requestId, string content, IntPtr userData);

        /// <summary>
        /// The native side keeps the delegate, so the caller must hold a reference to it while
        /// registered, or garbage collection may free it.
        /// </summary>
        [DllImport(Libraries.Bixby, EntryPoint = "bixby_ipc_set_incoming_command_cb")]
        internal static extern void BixbyIpcSetIncomingCommandCallback(IncomingCommandCallback callback, IntPtr userData);



        [DllImport(Libraries.Bixby, EntryPoint = "bixby_ipc_send_outgoing_command")]
        internal static extern bool BixbyIpcSendOutgoingCommand(string response);

    }
}
