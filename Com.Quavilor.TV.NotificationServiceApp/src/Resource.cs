/*
 * Collects fixed vconf key names and the notification service's file paths; the shared paths
 * depend on SharedRes being assigned first.
 */
using Tizen.Applications;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    internal static class Resource
    {
        public static class Vconf
        {
            public static string NotiCount { get { return "db/notification/noti_count"; } }
            public static string ResetState { get { return "db/notification-service/reset"; } }
            public static string PushRegId { get { return "db/notification_service/push_reg_id"; } }
            public static string SignUpInfo { get { return "db/iot/thing/signup_info"; } }
        }

        public static class Path
        {
            private static readonly string WhiteList = "/data/whitelist";
            private static string NotiResPath;

            public static string IoTWhiteList { get { return NotiResPath + WhiteList; } }
            public static string DefaultWhiteList { get { return Application.Current.DirectoryInfo.Resource + WhiteList; } }

            public static string AppRes { get; set; }
            /// <summary>
            /// The setter stores value + "/.notification", so setting "/x" makes SharedRes read
            /// "/x/.notification" and IoTWhiteList "/x/.notification/data/whitelist". Before any
            /// set, NotiResPath is null and IoTWhiteList is just "/data/whitelist".
            /// </summary>
            public static string SharedRes { get { return NotiResPath; } set { NotiResPath = value + "/.notification"; } }
        }
    }
}
