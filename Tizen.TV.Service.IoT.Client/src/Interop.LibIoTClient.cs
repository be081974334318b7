using System;
using System.Runtime.InteropServices;

namespace Interop
{
    internal static class Libraries
    {
        /// <summary>
        /// The native IoT client library that every DllImport below loads.
        /// </summary>
        public const string LibIoTClientPath = "/usr/lib/libiot-client.so";
    }

    /// <summary>
    /// Native IoT client calls; every call returns true on success. Requests and answers are JSON
    /// strings.
    /// </summary>
    internal static class LibIoTClient
    {
        /// <summary>
        /// Receives every native event as one JSON object keyed by its event type.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void EventCallback(string eventDetails, IntPtr userData);

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_init")]
        internal static extern bool InitClient();

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_deinit")]
        internal static extern bool DeinitClient();

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_get_client_info")]
        internal static extern bool GetClientInfo(out string client_info);

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_get_connection_status")]
        internal static extern bool GetConnectionStatus(out bool is_connected);

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_get_client_status")]
        internal static extern bool GetClientStatus(out int status);

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_get_value")]
        internal static extern bool GetValue(string properties, out string value);

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_request_value")]
        internal static extern bool RequestValue(string properties);

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_set_value")]
        internal static extern bool SetValue(string properties);

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_get_ui_meta")]
        internal static extern bool GetUiMeta(string mnmn, string vid, out string ui_meta);

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_request_accessory_list")]
        internal static extern bool RequestAccessoryList();

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_get_connected_sso_uid")]
        internal static extern bool GetConnectedSsoUid(out string uid);

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_set_app_launch_condition")]
        internal static extern bool SetAppLaunchCondition(string applaunchdata);

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_subscribe_client_event")]
        internal static extern bool SubscribeClientEvent(EventCallback cb, IntPtr user_data);

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_unsubscribe_client_event")]
        internal static extern bool UnsubscribeClientEvent(EventCallback cb);

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_subscribe")]
        internal static extern bool Subscribe(string subscribe_info);

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_unsubscribe")]
        internal static extern bool Unsubscribe(string subscribe_info);

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_register_app_for_notification")]
        internal static extern bool RegisterAppForNotification(string noti_param);

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_unregister_app_for_notification")]
        internal static extern bool UnregisterAppForNotification(string noti_param);

        [DllImport(Libraries.LibIoTClientPath, EntryPoint = "iot_client_is_notification_registered")]
        internal static extern bool IsNotificationRegistered(string noti_param, out bool is_registered);
    }
}
