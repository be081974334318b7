using System;
using System.Runtime.InteropServices;
using Tizen.TV.DownloadableApplications;

internal static partial class Interop
{
    /// <summary>
    /// One app record of the web app database, as the native side fills it. Flags are ints
    /// (0 or 1), strings are UTF-8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct AppInfoData
    {
        public string app_id;
        public string tizen_app_id;
        public string app_title;
        public string app_version;
        public int is_locked;
        public string installed_path;
        public string app_icon;
        public string panel_icon;
        public string install_date;
        public string package_name;
        public string widget_category;
        public string runtitle;
        public string type;
        public string icon_colorpick;
        public string font_colorpick;
        public string firstscreen_icon;
        public int gamepad;
        public string firstscreen_icon_dir;
        public int app_size;
        public int use_count;
        public int app_index;
        public int app_featured;
        public int app_type;
        public int install_state;
        public int is_hidden;
        public int is_support_voice;
        public int is_support_gesture;
        public int is_network;
        public int is_removable;
        public int display;
        public int is_multiscreen;
        public int rating;
        public int is_premium_game;
        public int is_need_login;
        public int is_need_update;
        public int installed_source_type;
        public int is_updated;
        public int is_ticker;
        public int is_multiscreen2;
        public int is_multitasking;
        public int is_usb_app;
        public int is_age_auth;
        public int age_limit;
        public int is_need_uninstall;
        public int ambient_screen_support;
        public int is_icon_multilang_support;
        public string ambient_icon;
        public int launch_type;
        public int hbbtv;
        public string native_id;
        public int waiting_screen_type;
        public string launch_user_data;
        public int is_transparent_support;
        public int is_partial_overlay_support;
        public int is_websdi_support;
        public int is_disk_cache;
        public int is_force_launch_support;
        public string content_id;
    }

    /// <summary>
    /// One app of a sync or auto-update list.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct AppSyncListData
    {
        public string app_id;
        public string app_icon;
        public string panel_icon;
        public string firstscreen_icon;
        public string app_title;
        public string app_version;
        public string updated_date;
        public int app_size;
        public int app_featured;
        public int app_state;
        public string icon_colorpick;
        public string font_colorpick;
        public int display;
        public string firstscreen_icon_dir;
    }

    internal static class WASDBAPI
    {
        internal enum was_tv_sync_status_e
        {
            WAS_TV_SYNC_STATUS_UNKNOWN = 0,
            WAS_TV_SYNC_STATUS_FINISHED = 1,
        }

        internal enum was_app_viewmode_e
        {
            WAS_APP_VIEWMODE_HOME = 0,
            WAS_APP_VIEWMODE_BADGE = 1,
            WAS_APP_VIEWMODE_INSTALLED_ONLY = 2,
            WAS_APP_VIEWMODE_CUSTOM = 3,
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct was_app_filter_s
        {
            public int app_featured;
            public int is_premium_game;
            public int app_type;
        }

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetTVSyncStatus(out was_tv_sync_status_e status);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppRating(string storeid, out int apprating);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASSetAppRating(string storeid, int apprating);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetEmanualID(out string storeid);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppList(was_app_filter_s filter, was_app_viewmode_e viewmode, int offset, int limit, out IntPtr app_list, out int count);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppInfo(string storeid, out AppInfoData info);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppidByRuntitle(string runtitle, out string storeid);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASSetAppLock(string storeid, int islock);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASIsISPApp(string storeid);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASIsHybridApp(string storeid);
    }

    internal static class WASLauncherAPI
    {
        /// <summary>
        /// Launch status callback: state is an AppLaunch.LanchedState, error a LaunchedErrCode.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void LaunchStatusCallback(string storeid, int state, int error, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASLaunchWebApp(string storeid, string payload, string callerid, LaunchStatusCallback cb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASLaunchWebAppByRuntitle(string runtitle, string payload, string callerid, LaunchStatusCallback cb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASForceLaunchWebApp(string storeid, string payload, string callerid, LaunchStatusCallback cb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASLaunchWebAppForDeepLink(string storeid, string payload, string callerid, LaunchStatusCallback cb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASLaunchWebAppForPreload(string storeid, string payload, string callerid, LaunchStatusCallback cb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASBackGroundLaunchWebApp(string storeid, string payload, string callerid, LaunchStatusCallback cb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASBgDeeplinkLaunchWebApp(string storeid, string payload, string callerid, LaunchStatusCallback cb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASTerminateApp(string storeid);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASTerminateAppWithPreload(string storeid);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASTerminateAppByRuntitle(string runtitle);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppStatus(string storeid, out AppLaunch.AppRunningStatus status);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetCurrentShowingApp(out string storeid);
    }

    internal static class WASManagerAPI
    {
        /// <summary>
        /// Per-app result of a sync or an auto update.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ResultCallback(string storeid, AppManager.CallBackEventType type, int progress, AppManager.ErrorCodeEnum error, IntPtr userData);

        /// <summary>
        /// The app list of a sync or an auto update: count AppSyncListData records back to back.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ListCallback(IntPtr appList, uint count, IntPtr userData);

        internal enum was_app_id_type_e
        {
            WAS_APP_ID = 0,
            WAS_APP_RUNTITLE = 1,
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct was_app_id_s
        {
            public string id;
            public was_app_id_type_e type;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct was_installing_app_s
        {
            public string app_id;
            public string app_title;
        }

        internal enum was_apps_operation_type_e : uint
        {
            WAS_APPS_OPERATION_APP_SYNC = 0,
            WAS_APPS_OPERATION_APP_AUTO_UPDATE = 1,
            WAS_APPS_OPERATION_APP_MANUAL_UPDATE = 2,
            WAS_APPS_OPERATION_GAME_AUTO_UPDATE = 3,
            WAS_APPS_OPERATION_GAME_MANUAL_UPDATE = 4,
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct was_device_need_memory_s
        {
            public string device_path;
            public string need_memory;
        }

        internal enum was_auto_update_status_e
        {
            WAS_AUTO_UPDATE_STATUS_INIT = 0,
            WAS_AUTO_UPDATE_STATUS_START = 1,
            WAS_AUTO_UPDATE_STATUS_COMPLETE = 2,
            WAS_AUTO_UPDATE_STATUS_FAIL_OTHER = 3,
            WAS_AUTO_UPDATE_STATUS_FAIL_MEMORY_FULL = 4,
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct was_debug_info_s
        {
            public string apps_db_status;
            public string networks_status;
            public string hubsite_status;
            public string sync_status;
            public string server_type;
            public string duid;
            public string country;
            public string model_id;
            public string mac_addr;
            public string firmware_version;
            public string sef_version;
            public string wp_baseline;
            public string local_time;
            public string product_type;
            public string category_type;
            public string chip_info;
            public string lineup_model;
            public string local_set;
            public string wrt_db;
            public string webapp_launchfail;
        }

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASAppSync_0(ListCallback listCb, ResultCallback resultCb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASInstallWebApp_0(was_app_id_s appid, string pkgPath, string installPath, IntPtr progressCb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASCancelInstallWebApp_0(was_app_id_s appid, IntPtr progressCb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASUninstallWebApp_0(was_app_id_s appid, IntPtr progressCb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASForceUninstallWebApp_0(was_app_id_s appid, IntPtr progressCb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASUpdateWebApp_0(was_app_id_s appid, IntPtr progressCb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASMultiUninstallWebApp_0(string[] storeIds, int count, IntPtr progressCb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASCancelMultiUninstallWebApp_0(IntPtr progressCb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASMonitorWebAppInstallStatus_0(was_app_id_s appid, IntPtr progressCb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASUnmonitorWebAppInstallStatus_0(was_app_id_s appid);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetInstallingApps_0(out IntPtr appList, out int count);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetDeviceNeedMemoryForOperation_0(was_apps_operation_type_e type, out was_device_need_memory_s memory, out int size);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppAutoUpdateStatus_0(out was_auto_update_status_e status);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASMonitorAppAutoUpdate_0(ListCallback listCb, ResultCallback resultCb, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASAppAutoUpdate_0();

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASSCTGuideMessageString_0(out string message);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASSCTDiagnoseString_0(out string message, out int result);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetDebugInfo_0(out was_debug_info_s info);
    }

    internal static class WASUtil
    {
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetUsedMemory(out string usedMemory);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetNetWorkSpeed(out string netWorkSpeed);
    }
}
