using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tizen.TV.DownloadableApplications
{
    /// <summary>
    /// One process-wide bridge between the webappservice module and the managed classes: it holds
    /// the native callbacks given to the launch, sync and auto update calls (so they stay
    /// reachable) and turns each callback into the matching event.
    /// </summary>
    internal class Bridge
    {
        private const string Tag = "DownloadableApplications";
        private static readonly Bridge instance = new Bridge();

        /// <summary>
        /// The shared bridge
        /// </summary>
        public static Bridge Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Launch status of any launch request
        /// </summary>
        public static event AppLaunch.LaunchStatusChangedEventHandler LaunchStatusChanged;

        /// <summary>
        /// Per-app results of AppSync
        /// </summary>
        public event AppManager.SyncEventHandler SyncResultNotify;
        /// <summary>
        /// App list of AppSync
        /// </summary>
        public event AppManager.SyncListEventHandler SyncListNotify;
        /// <summary>
        /// Per-app results of the auto update
        /// </summary>
        public event AppManager.AutoUpdateEventHandler AutoUpdateResultNotify;
        /// <summary>
        /// App list of the auto update
        /// </summary>
        public event AppManager.AutoUpdateListEventHandler AutoUpdateListNotify;

        internal readonly Interop.WASLauncherAPI.LaunchStatusCallback launchandler;
        internal readonly Interop.WASManagerAPI.ListCallback synclisthandler;
        internal readonly Interop.WASManagerAPI.ResultCallback syncResulthandler;
        internal readonly Interop.WASManagerAPI.ListCallback autoupdate_listhandler;
        internal readonly Interop.WASManagerAPI.ResultCallback autoupdate_resulthandler;

        private Bridge()
        {
            launchandler = OnLaunchStatus;
            synclisthandler = OnSyncList;
            syncResulthandler = OnSyncResult;
            autoupdate_listhandler = OnAutoUpdateList;
            autoupdate_resulthandler = OnAutoUpdateResult;
        }

        private void OnLaunchStatus(string storeid, int state, int error, IntPtr userData)
        {
            Log.Debug(Tag, $"launch status {storeid} state {state} error {error}");
            LaunchStatusChanged?.Invoke(new AppLaunch.LaunchStatusChangedEventArgs
            {
                StoreId = storeid,
                State = (AppLaunch.LanchedState)state,
                Errorcode = (AppLaunch.LaunchedErrCode)error,
                UserData = userData
            });
        }

        /// <summary>
        /// Each install, download and uninstall event of one app maps to its sync result; any other
        /// event ends the sync, as success when no error came with it.
        /// </summary>
        internal static AppManager.SyncResult ToSyncResult(AppManager.CallBackEventType type, AppManager.ErrorCodeEnum error)
        {
            switch (type)
            {
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_START: return AppManager.SyncResult.SyncInstallStart;
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_PROGRESS: return AppManager.SyncResult.SyncDownloadProgress;
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_SUCCESS: return AppManager.SyncResult.SyncDownloadSuccess;
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_FAILED: return AppManager.SyncResult.SyncDownloadFail;
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_CANCELED: return AppManager.SyncResult.SyncDownloadCancel;
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_PROGRESS: return AppManager.SyncResult.SyncInstallProgress;
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_SUCCESS: return AppManager.SyncResult.SyncInstallSuccess;
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_FALIED: return AppManager.SyncResult.SyncInstallFail;
                case AppManager.CallBackEventType.WAS_EVENT_UNINSTALL_START: return AppManager.SyncResult.SyncUnInstallStart;
                case AppManager.CallBackEventType.WAS_EVENT_UNINSTALL_PROGRESS: return AppManager.SyncResult.SyncUnInstallProgress;
                case AppManager.CallBackEventType.WAS_EVENT_UNINSTALL_SUCCESS: return AppManager.SyncResult.SyncUnInstallSuccess;
                case AppManager.CallBackEventType.WAS_EVENT_UNINSTALL_FAILED: return AppManager.SyncResult.SyncUnInstallFail;
                default: return error == AppManager.ErrorCodeEnum.ErrNone ? AppManager.SyncResult.SyncSuccess : AppManager.SyncResult.SyncFail;
            }
        }

        /// <summary>
        /// Install and download events of one app map to their auto update result; any other event
        /// ends the update, as success when no error came with it.
        /// </summary>
        internal static AppManager.AutoUpdateResult ToAutoUpdateResult(AppManager.CallBackEventType type, AppManager.ErrorCodeEnum error)
        {
            switch (type)
            {
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_START: return AppManager.AutoUpdateResult.InstallStart;
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_PROGRESS: return AppManager.AutoUpdateResult.DownloadProgress;
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_SUCCESS: return AppManager.AutoUpdateResult.DownloadSuccess;
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_FAILED: return AppManager.AutoUpdateResult.DownloadFailed;
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_CANCELED: return AppManager.AutoUpdateResult.DownloadCanceled;
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_PROGRESS: return AppManager.AutoUpdateResult.InstallProgress;
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_SUCCESS: return AppManager.AutoUpdateResult.InstallSuccess;
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_FALIED: return AppManager.AutoUpdateResult.InstallFailed;
                default: return error == AppManager.ErrorCodeEnum.ErrNone ? AppManager.AutoUpdateResult.Success : AppManager.AutoUpdateResult.Fail;
            }
        }

        /// <summary>
        /// Reads count AppSyncListData records back to back; a null list gives an empty one.
        /// </summary>
        private static List<MgrAppInfo> ToAppList(IntPtr appList, uint count)
        {
            List<MgrAppInfo> apps = new List<MgrAppInfo>();
            int elementSize = Marshal.SizeOf(typeof(Interop.AppSyncListData));

            for (uint i = 0; i < count && appList != IntPtr.Zero; i++)
            {
                apps.Add(new MgrAppInfo(Marshal.PtrToStructure<Interop.AppSyncListData>(appList)));
                appList = IntPtr.Add(appList, elementSize);
            }
            return apps;
        }

        private void OnSyncResult(string storeid, AppManager.CallBackEventType type, int progress, AppManager.ErrorCodeEnum error, IntPtr userData)
        {
            SyncResultNotify?.Invoke(this, new AppManager.SyncResultEventArgs
            {
                StoreId = storeid,
                Progress = progress,
                Result = ToSyncResult(type, error),
                ErrorCode = error,
                UserData = userData
            });
        }

        private void OnSyncList(IntPtr appList, uint count, IntPtr userData)
        {
            SyncListNotify?.Invoke(this, new AppManager.MgrListEventArgs { AppsList = ToAppList(appList, count), Count = count, UserData = userData });
        }

        private void OnAutoUpdateResult(string storeid, AppManager.CallBackEventType type, int progress, AppManager.ErrorCodeEnum error, IntPtr userData)
        {
            AutoUpdateResultNotify?.Invoke(this, new AppManager.AutoUpdateResultEventArgs
            {
                StoreId = storeid,
                Progress = progress,
                Result = ToAutoUpdateResult(type, error),
                ErrorCode = error,
                UserData = userData
            });
        }

        private void OnAutoUpdateList(IntPtr appList, uint count, IntPtr userData)
        {
            AutoUpdateListNotify?.Invoke(this, new AppManager.MgrListEventArgs { AppsList = ToAppList(appList, count), Count = count, UserData = userData });
        }
    }
}
