using System.Runtime.InteropServices;

internal static class Interop
{
    internal static class Libraries
    {
        /// <summary>
        /// Absolute path to the native data-channel library loaded by every DllImport below.
        /// </summary>
        public const string LibIoTServerPath = "/usr/lib/libapp-data-channel.so";
    }
    internal static class LibIoTServer
    {
        // note: int instead of enum for returning value.

        /// 0 on success, < 0 on failure.
        /// The registered cloud application name. Must be at least 1 character. It has to contain [a-zA-Z0-9_-]
        ///  character set only.
        /// Invoked when any data from the smartthings cloud arrives to the app on TV via data
        /// channel.
        /// Invoked when the connection state of the cloud connection gets changed.
        /// The user data to be passed to the callback functions.
        [DllImport(Libraries.LibIoTServerPath, EntryPoint = "datachannel_register_app")]
        internal static extern int RegisterApp(string app_name, DataRecieved recieved_cb, CloudConnectionChanged connection_cb, global::System.IntPtr user_data);

        /// 0 on success, < 0 on failure.
        /// The registered cloud application name. Must be at least 1 character. It has to contain [a-zA-Z0-9_-]
        ///  character set only.
        [DllImport(Libraries.LibIoTServerPath, EntryPoint = "datachannel_unregister_app")]
        internal static extern int UnregisterApp(string app_name);

        /// 0 on success, < 0 on failure.
        /// Cloud connection status.
        [DllImport(Libraries.LibIoTServerPath, EntryPoint = "datachannel_get_cloud_connection")]
        internal static extern int GetCloudConnection(out bool is_connected);

        /// 0 on success, < 0 on failure.
        /// The registered cloud application name. Must be at least 1 character. It has to contain [a-zA-Z0-9_-]
        ///  character set only.
        /// The data to be sent to the smartthings cloud.
        [DllImport(Libraries.LibIoTServerPath, EntryPoint = "datachannel_send")]
        internal static extern int Send(string app_name, datachannel_data_s data);

        /// <summary>
        /// Sequential layout keeps the field order identical to the native struct; data is its only
        /// field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct datachannel_data_s
        {
            /// <summary>
            /// Marshalled as a native string; null and empty strings are passed through unchanged.
            /// </summary>
            public string data;
        }

        /// Cloud connection state callback.
        /// Notification that the client connection state has been changed.
        /// Message is good for read only, connection state will not be changed to keep connection.
        /// The connection state of the cloud connection. True means connected.
        /// The user data passed from the datachannel_register_app.
        internal delegate void CloudConnectionChanged(bool connected, global::System.IntPtr user_data);

        /// The message callback function which needs to be bound with a particular registered application.
        /// Message is good for read only, it shall not be released.
        /// If TRUE, deliver continuously; otherwise, stop delivering.
        /// The received message with the particular registered application.
        /// Callback data
        internal delegate bool DataRecieved(string app_name, datachannel_data_s data, global::System.IntPtr user_data);
    }
}
