using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Tizen.TV.Application.Utility;
using Log = Tizen.Log;

namespace Tizen.TV.DownloadableApplications
{
    /// <summary>
    /// The AppManager class provides assign various property(synchronize, install/uninstall, download complete, etc.) with callback function
    /// Each function will return result using callback function
    /// To operate each function, there is a need to pre-register callback function in AppManger class.
    /// </summary>
    public class AppManager
    {
        /// <summary>
        /// Tag shared by every log line this class writes.
        /// </summary>
        private const string Tag = "DownloadableApplications";
        /// <summary>
        /// Create bridge class instance
        /// </summary>
        private Bridge bridge;
        /// <summary>
        /// Created in the constructor; no method shown here reads it.
        /// </summary>
        private AppDB appDB;

        /// <summary>
        /// Call back actions
        /// </summary>
        public enum CallBackEventType : uint
        {
            /// <summary>
            /// Event for installation start
            /// </summary>
            WAS_EVENT_INSTALL_START = 100,

            /// <summary>
            /// Event for download progress
            /// </summary>
            WAS_EVENT_DOWNLOAD_PROGRESS = 101,

            /// <summary>
            /// download complete callback event api.
            /// </summary>
            WAS_EVENT_DOWNLOAD_SUCCESS = 102,

            /// <summary>
            /// download failed callback event api.
            /// </summary>
            WAS_EVENT_DOWNLOAD_FAILED = 103,

            /// <summary>
            /// download canceled callback event api.
            /// </summary>
            WAS_EVENT_DOWNLOAD_CANCELED = 104,

            /// <summary>
            /// Event for install progress
            /// </summary>
            WAS_EVENT_INSTALL_PROGRESS = 109,

            /// <summary>
            /// app install complete event api.
            /// </summary>
            WAS_EVENT_INSTALL_SUCCESS = 110,

            /// <summary>
            /// app install failed event api.
            /// </summary>
            WAS_EVENT_INSTALL_FALIED = 111,

            /// <summary>
            /// Event for uninstallation start
            /// </summary>
            WAS_EVENT_UNINSTALL_START = 120,

            /// <summary>
            /// Uninstallation progress callback event api
            /// </summary>
            WAS_EVENT_UNINSTALL_PROGRESS = 121,

            /// <summary>
            /// app uninstall complete event
            /// </summary>
            WAS_EVENT_UNINSTALL_SUCCESS = 122,

            /// <summary>
            /// Uninstall failed callback event api
            /// </summary>
            WAS_EVENT_UNINSTALL_FAILED = 123,

            /// <summary>
            /// Event for download cancel success
            /// </summary>
            WAS_EVENT_DOWNLOAD_CANCELED_SUCCESS = 130,

            /// <summary>
            /// Event for download cancel failed
            /// </summary>
            WAS_EVENT_DOWNLOAD_CANCELED_FAILED = 131,

            /// <summary>
            /// Event for multi uninstall start
            /// </summary>
            WAS_EVENT_MULTI_UNINSTALL_START = 140,

            /// <summary>
            /// Event for multi uninstall progress
            /// </summary>
            WAS_EVENT_MULTI_UNINSTALL_PROGRESS = 141,

            /// <summary>
            /// Event for multi uninstall canceled
            /// </summary>
            WAS_EVENT_MULTI_UNINSTALL_CANCELED = 142,

            /// <summary>
            /// Event for multi complete
            /// </summary>
            WAS_EVENT_MULTI_UNINSTALL_COMPLETE = 143,


            /// <summary>
            /// Event for cancel multi uninstall complete
            /// </summary>
            WAS_EVENT_CANCEL_MULTI_UNINSTALL_COMPLETE = 144,

        }

        /// <summary>
        /// Event delegate for Sync Result
        /// </summary>
        public delegate void SyncEventHandler(object sender, SyncResultEventArgs EventArgs);
        /// <summary>
        /// Raised from the bridge's sync result event. Every AppManager instance forwards it, so
        /// the results of one AppSync call reach the subscribers of all instances.
        /// </summary>
        public event SyncEventHandler SyncResultNotify;

        /// <summary>
        /// Event handler for Sync List
        /// </summary>
        public delegate void SyncListEventHandler(object sender, MgrListEventArgs EventArgs);
        /// <summary>
        /// Forwards the sync app list from the bridge. The list arrives separately from the per-app
        /// results in SyncResultNotify.
        /// </summary>
        public event SyncListEventHandler SyncListNotify;


        /// <summary>
        /// event handler for install/uninstall/
        /// </summary>
        /// <param name="storeId"></param>
        /// <param name="type"></param>
        /// <param name="progress"></param>
        /// <param name="errorcode"></param>
        /// <param name="userData"></param>
        public delegate void InstallEventHandler(string storeId,
                                               CallBackEventType type,
                                               int progress, //%
                                               ErrorCodeEnum errorcode,
                                               IntPtr userData);

        /// <summary>
        /// Event delegate for Auto Update Result
        /// </summary>
        public delegate void AutoUpdateEventHandler(object sender, AutoUpdateResultEventArgs EventArgs);
        /// <summary>
        /// Forwards auto-update results once MonitorAppAutoUpdate has registered the bridge
        /// handlers with the native service.
        /// </summary>
        public event AutoUpdateEventHandler AutoUpdateResultNotify;

        /// <summary>
        /// Event handler for Auto Update List
        /// </summary>
        public delegate void AutoUpdateListEventHandler(object sender, MgrListEventArgs EventArgs);
        /// <summary>
        /// Forwards the auto-update app list from the bridge, like SyncListNotify does for sync.
        /// </summary>
        public event AutoUpdateListEventHandler AutoUpdateListNotify;

        /// <summary>
        /// Read-only snapshot of the native debug record. The constructor copies its values once,
        /// and later changes on the device do not show up in an existing instance.
        /// </summary>
        public class DebugInfo
        {
            public string AppsDBStatus { get; internal set; }
            public string NetworkStatus { get; internal set; }
            public string HubsiteStatus { get; internal set; }
            public string SyncStatus { get; internal set; }
            public string ServerType { get; internal set; }
            public string Duid { get; internal set; }
            public string Country { get; internal set; }
            public string ModelId { get; internal set; }
            public string Mac { get; internal set; }
            public string FirmwareVer { get; internal set; }
            public string SefVer { get; internal set; }
            public string WPBaseline { get; internal set; }
            public string LocalTime { get; internal set; }
            public string ProductType { get; internal set; }
            public string CategoryType { get; internal set; }
            public string ChipInfo { get; internal set; }
            public string Lineup { get; internal set; }
            public string LocalSet { get; internal set; }
            public string WebRunTimeDataBase { get; internal set; }
            public string WebAppLaunchFail { get; internal set; }

            /// <summary>
            /// Maps each native field to the property of the matching meaning. Property names are
            /// shortened, such as Lineup for lineup_model and WebRunTimeDataBase for wrt_db.
            /// </summary>
            internal DebugInfo(Interop.WASManagerAPI.was_debug_info_s tinfo)
            {
                AppsDBStatus = tinfo.apps_db_status;
                NetworkStatus = tinfo.networks_status;
                HubsiteStatus = tinfo.hubsite_status;
                SyncStatus = tinfo.sync_status;
                ServerType = tinfo.server_type;
                Duid = tinfo.duid;
                Country = tinfo.country;
                ModelId = tinfo.model_id;
                Mac = tinfo.mac_addr;
                FirmwareVer = tinfo.firmware_version;
                SefVer = tinfo.sef_version;
                WPBaseline = tinfo.wp_baseline;
                LocalTime = tinfo.local_time;
                ProductType = tinfo.product_type;
                CategoryType = tinfo.category_type;
                ChipInfo = tinfo.chip_info;
                Lineup = tinfo.lineup_model;
                LocalSet = tinfo.local_set;
                WebRunTimeDataBase = tinfo.wrt_db;
                WebAppLaunchFail = tinfo.webapp_launchfail;
            }
        }

        /// <summary>
        /// Result enumerate for Single Sync
        /// </summary>
        public enum SyncResult
        {
            /// <summary>
            /// Sync operation was succeed
            /// </summary>
            SyncSuccess,

            /// <summary>
            /// Sync operation receive install started callback
            /// </summary>
            SyncInstallStart,

            /// <summary>
            /// Sync operation receive progress message 
            /// </summary>
            SyncDownloadProgress,

            /// <summary>
            /// Sync operation receive install finished message, not receive intallation complete callback
            /// </summary>
            SyncDownloadSuccess,

            /// <summary>
            /// Sync operation receive fail message, cannot continue operation
            /// </summary>
            SyncDownloadFail,

            /// <summary>
            /// Sync operation receive Canceled message, cannot continue operation
            /// </summary>
            SyncDownloadCancel,

            /// <summary>
            /// Sync operation receive install successful message, cannot continue operation
            /// </summary>
            SyncInstallProgress,

            /// <summary>
            /// Sync operation receive install successful message, cannot continue operation
            /// </summary>
            SyncInstallSuccess,

            /// <summary>
            /// Sync operation receive install successful message, cannot continue operation
            /// </summary>
            SyncInstallFail,

            /// <summary>
            /// Sync operation receive uninstall successful message, cannot continue operation
            /// </summary>
            SyncUnInstallStart,

            /// <summary>
            /// Sync operation receive uninstall successful message, cannot continue operation
            /// </summary>
            SyncUnInstallProgress,

            /// <summary>
            /// Sync operation receive uninstall successful message, cannot continue operation
            /// </summary>
            SyncUnInstallSuccess,

            /// <summary>
            /// Sync operation receive uninstall successful message, cannot continue operation
            /// </summary>
            SyncUnInstallFail,

            /// <summary>
            /// Sync operation receive uninstall successful message, cannot continue operation
            /// </summary>
            SyncUninstallComplete,

            /// <summary>
            /// Sync operation receive installation successful message, cannot continue operation
            /// </summary>
            SyncInstallComplete,

            /// <summary>
            /// Sync operation receive fail message, cannot continue operation
            /// </summary>
            SyncFail
        }

        /// <summary>
        /// Container for event parameters of Sync Result
        /// </summary>
        public class SyncResultEventArgs : EventArgs
        {
            /// <summary>
            /// WGT app store id in AppSync operation
            /// </summary>
            public string StoreId;

            /// <summary>
            /// Progress(%) In AppSync operation
            /// </summary>
            public int Progress;

            /// <summary>
            /// Result of Sync 
            /// </summary>
            public SyncResult Result;

            /// <summary>
            /// The last error code when the sync operation has been completed
            /// </summary>
            public ErrorCodeEnum ErrorCode;

            /// <summary>
            /// WAS client user data
            /// </summary>
            public IntPtr UserData;
        }

        /// <summary>
        /// Result enumerate for Auto Update
        /// </summary>
        public enum AutoUpdateResult
        {
            /// <summary>
            /// Auto Update receive Download started
            /// </summary>
            InstallStart,

            /// <summary>
            /// Auto Update receive progress messge
            /// </summary>
            DownloadProgress,

            /// <summary>
            /// Auto Update receive Download complete messge,not receive intallation complete messge
            /// </summary>
            DownloadSuccess,

            /// <summary>
            /// Auto Update receive fail messge,cann't continue  operation
            /// </summary>
            DownloadFailed,

            /// <summary>
            /// Auto Update receive Download cancled messge
            /// </summary>
            DownloadCanceled,

            /// <summary>
            /// Auto Update receive install progress messge
            /// </summary>
            InstallProgress,

            /// <summary>
            /// Auto Update receive install success messge
            /// </summary>
            InstallSuccess,

            /// <summary>
            /// Auto Update receive install fail messge
            /// </summary>
            InstallFailed,

            /// <summary>
            /// Auto Update receive install complete messge
            /// </summary>
            InstallCompleted,

            /// <summary>
            /// Auto Update with success
            /// </summary>
            Success,

            /// <summary>
            /// Auto Update with Fail
            /// </summary>
            Fail,
        };

        /// <summary>
        /// Container for event parameters of Auto Update Result
        /// </summary>
        public class AutoUpdateResultEventArgs : EventArgs
        {
            /// <summary>
            /// WGT app store id in AppSync operation
            /// </summary>
            public string StoreId;

            /// <summary>
            /// Progress(%) In AppSync operation
            /// </summary>
            public int Progress;

            /// <summary>
            /// Result of Update operation
            /// </summary>
            public AutoUpdateResult Result;

            /// <summary>
            /// The last error code when the Update operation has been completed
            /// </summary>
            public ErrorCodeEnum ErrorCode;

            /// <summary>
            /// WAS client user data
            /// </summary>
            public IntPtr UserData;
        }

        /// <summary>
        /// Container for event parameters of Sync List and Auto Update List
        /// </summary>
        public class MgrListEventArgs : EventArgs
        {
            /// <summary>
            /// WAS client user data
            /// </summary>
            public IntPtr UserData;

            /// <summary>
            /// The head of widget applist for remote manager
            /// </summary>
            public List<MgrAppInfo> AppsList;

            /// <summary>
            /// The app count for remote manager
            /// </summary>
            public uint Count;
        }

        /// <summary>
        ///   check platform app privilege "http://developer.quavilor.com/privilege/was.platform"
        /// </summary>
        private bool AllowUse = false;

        /// <summary>
        /// Api error code
        /// </summary>
        public enum ErrorCodeEnum : uint
        {
            ///None, The API call is success with the following result (WAS_EVENT_INSTALL_START, WAS_EVNET_UNINSTALL_START, WAS_EVENT_DOWNLOAD_PROGRESS, WAS_EVENT_CANCEL_MULTI_UNINSTALL_COMPLETE...)
            ErrNone = 0,

            /// Mount Error(when install app from usb)
            ErrMount = 10,

            /// UMount Error(when install app from usb)
            ErrUMount = 11,

            /// File copy failed
            ErrCopy = 12,

            /// File move failed
            ErrMove = 13,

            /// File remove failed
            ErrRemove = 14,

            /// Api input parameter error, check input parameter
            ErrInputParameter = 15,

            /// Target file is not exist
            ErrFileNotExist = 16,

            /// Target directory is not exist
            ErrDirNotExist = 17,

            /// Can not create directory
            ErrCreateDir = 18,

            /// Can not create the file
            ErrCreateFile = 19,

            /// File io error
            ErrIO = 20,

            /// Request app download info from Smarthub open api failed
            ErrOpenAPIRequestAppDLDInfo = 52,

            /// Request app id from Smarthub open api failed
            ErrOpenAPIReqestAppIDByRuntitle = 53,

            /// Ack Icon Url Empty
            ErrOpenAPIAckIconUrlEmpty = 55,

            /// Ack Package Url Empty
            ErrOpenAPIAckAppUrlEmpty = 56,

            /// Ack License Empty
            ErrOpenAPIAckLicenseEmpty = 57,

            /// Ack Checksum Empty
            ErrOpenAPIAckChecksumEmpty = 58,

            /// Ack Country Not Support
            ErrOpenAPIAckCountryNotSupport = 59,

            /// Ack Format Failed
            ErrOPenAPIAckFormat = 60,

            /// Ack Icon Format failed
            ErrOPenAPIIconFormat = 61,

            /// Download app icon failed
            ErrDownloadPanelIcon = 100,

            /// Download app icon failed
            ErrDownloadFirstscreenIcon = 101,

            /// Download app failed
            ErrDownloadApp = 102,

            /// User cancelled the app
            ErrDownloadCanceled = 103,

            /// App package type not supported
            ErrAppPkgTypeNotSupport = 110,

            /// This app not support usb installation
            ErrAppNotSupportUsbInstall = 111,

            /// Usb install app directory not exist
            ErrInvalidUsbDir = 112,

            /// Check checksum failed
            ErrInvalidChecksum = 113,

            /// This app is installing
            ErrAppIsInstalling = 114,

            /// Disk space not enough to install the app
            ErrDiskSpaceNotEnough = 116,

            /// App version not changed
            ErrAppVersionNotChanged = 117,

            /// Install app failed by pkgmgr
            ErrInstallAppFailedByPkgmgr = 118,

            /// Invalid app package
            ErrInvalidAppPackage = 119,

            /// Failed to save info in app db
            ErrSaveAppInfo = 120,

            /// App is not removable, can not uninstall
            ErrAppNotRemovable = 131,

            /// App is not installed, can not uninstall
            ErrAppIsNotInstalled = 132,

            /// App synchronization network error
            ErrAppSyncNetworkError = 200,

            /// Synchronization failed. Please reset the Smart Hub
            ErrAppSyncSmarthubReset = 201,

            /// Create thread failed
            ErrAppSyncCreateThreadError = 202,

            /// Application synchronization failed. Can not get a token
            ErrAppSyncAtokenError = 203,

            /// Application synchronization failed. Can not request multi information
            ErrAppSyncRequestMultiInfoError = 204,

            /// Check Apps Db Status Error
            ErrAppSyncGetDBStatusError = 205,

            /// Application synchronization failed. Can not make the necessary directory or file
            ErrAppSyncEnvrionmentNotReady = 206,

            /// Auto install all apps failed
            ErrAppSyncAllAppFailedInstall = 207,

            /// Restore Network failed
            ErrRMRestoreNetworkError = 210,

            /// Restore app install failed
            ErrRMRestoreInstallFailed = 211,

            /// Restore is running
            ErrRMRestoreAlreadyDoing = 212,

            /// Restore already done, then next request will occur other error
            ErrRMRestoreOthers = 213,

            /// Temp sync operation error
            ErrRMRestoreSyncEnvironmentIsNotReady = 214,

            /// Creation of the license request failed
            ErrAppDRMGenerateLicenseRequest = 300,

            /// Installation of the license file failed
            ErrAppDRMInstallLicenseFile = 301,

            /// Activation web app failed(the app is already activated)
            ErrActiveWebApp = 314,

            /// Cannot be deactivated because some of packages could not be removed, but the request that unnecessary packages be removed is processed unconditionally
            ErrDeactiveWebApp = 315,

            /// Create new client failed
            ErrPkgmgrNewClient = 330,

            /// Request pkgmgr install app in TV failed
            ErrPkgmgrRequestInstallInTV = 331,

            /// Request pkgmgr install app in TV failed
            ErrPkgmgrRequestInstallInUSB = 332,

            /// Request pkgmgr uninstall app failed
            ErrPkgmgrRequestUninstall = 333,
        }


        /// <summary>
        /// GetAppAutoUpdateStatus casts the native status straight to this enum. Member order
        /// therefore has to follow the native values: Init = 0, Start = 1, and so on.
        /// </summary>
        public enum AutoUpdateStatus
        {
            /// auto update function is not running
            Init,
            /// start auto update
            Start,
            /// complete auto updated
            Complete,
            /// fail to auto update
            Fail_Other,
            /// fail to auto update(memory full)
            Fail_Memory_Full
        }
        /// <summary>
        /// Cast directly to the native operation type in GetDeviceNeedMemoryForOperation. Ordinals
        /// must stay aligned with it: AppSync = 0, AppAutoUpdate = 1, ..., GameManualUpdate = 4.
        /// </summary>
        public enum NeedMemoryType : uint
        {
            /// <summary>
            /// Value 0 on the native side.
            /// </summary>
            AppSync,
            AppAutoUpdate,
            AppManualUpdate,
            GameAutoUpdate,
            /// <summary>
            /// Value 4; a new member has to be added in the same position as its native
            /// counterpart.
            /// </summary>
            GameManualUpdate,
        }

        /// <summary>
        /// constructor
        /// </summary>
        public AppManager()
        {
            // Marks constructor entry in the log.
            Log.Debug(Tag, "1");
            // The bridge is a shared instance, so every AppManager attaches its own forwarding
            // handlers to the same source events.
            bridge = Bridge.Instance;
            appDB = new AppDB();
            // Checked once per instance. A privilege granted later does not take effect until a
            // new AppManager is created, and every public operation throws while this is false.
            AllowUse = PrivilegeUtil.IsAllowedStatic("http://developer.quavilor.com/privilege/was.platform");

            // Handlers are attached and never detached, so the bridge keeps this AppManager alive
            // as long as the bridge itself lives.
            bridge.SyncResultNotify += (object obj, SyncResultEventArgs eventArgs) =>
            {
                var e = eventArgs;
                Log.Debug(Tag, String.Format("Result = {0}", e.Result));
                // The null-conditional invoke lets results arrive with no subscriber without
                // throwing.
                SyncResultNotify?.Invoke(obj, eventArgs);
            };

            bridge.SyncListNotify += (object obj, MgrListEventArgs eventArgs) =>
            {
                var e = eventArgs;
                Log.Debug(Tag, String.Format("SyncListNotify Count {0}", e.Count));
                SyncListNotify?.Invoke(obj, eventArgs);
            };

            bridge.AutoUpdateResultNotify += (object obj, AutoUpdateResultEventArgs eventArgs) =>
            {
                var e = eventArgs;
                Log.Debug(Tag, String.Format("Result = {0}", e.Result));
                AutoUpdateResultNotify?.Invoke(obj, eventArgs);
            };

            bridge.AutoUpdateListNotify += (object obj, MgrListEventArgs eventArgs) =>
            {
                var e = eventArgs;
                Log.Debug(Tag, String.Format("AutoUpdateListNotify Count {0}", e.Count));
                AutoUpdateListNotify?.Invoke(obj, eventArgs);
            };

        }

        /// <summary>
        /// app_sync tell that Checksum file changed by AtoZ. At this time, Get region and model from Checksum.
        /// If Contents group is different from previous sync result, hub should delete apps that are not included in new sync list
        /// Check app_dbstatus db, If all, leaf, downonly, uponly, hub should be totally sync! Every wgt apps should be deleted and sync all wgt apps again.
        /// Install every app with filter of parental rate, If app need uninstall parental PIN, should return parental rate error.
        /// If all apps should be installed. ( display/force/auto) Sync complete! Call syncfinish_cb to transfer complete state.
        /// </summary>
        public void AppSync(IntPtr usedata)
        {
            //Allow usage only for platform level app
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Debug(Tag, "AppSync in");

            // Passes the bridge's shared handlers instead of a per-call delegate, so sync results
            // come back only through SyncResultNotify and SyncListNotify.
            var res = Interop.WASManagerAPI.WASAppSync_0(
                            bridge.synclisthandler,
                            bridge.syncResulthandler,
                            usedata);

            // A zero result only means the service accepted the request. Success or failure of the
            // sync itself arrives later through the events.
            if (res != 0)
            {
                Log.Debug(Tag, String.Format("Call appSync fail, res {0}", res));
                throw new DownLoadableAppException("send appsync request to webappservice module fail, res = " + res);
            }
            else
            {
                Log.Debug(Tag, "Call appSync ok");
            }
        }

        /// <summary>
        ///   Install app with store id
        /// </summary>
        /// <param name="installControl"> The packagePath if not empty, auto install from package.The controlType is the type of app, TypeId = app id, TypeRuntitle = runtitle.</param>
        /// <param name="InstallEventNotify"> Register a callback funciton for install. Callback will be executed when a specific event occurs.(WAS_EVENT_INSTALL_START, PROGRESS, FAIL, SUCCESS) </param>
        public void Install(InstallControl installControl, InstallEventHandler InstallEventNotify)
        {
            //Allow usage only for platform level app
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Debug(Tag, "Install in");

            // The id is sent either as an app id or as a runtitle. Any type other than TypeId is
            // treated as a runtitle.
            Interop.WASManagerAPI.was_app_id_s appid;
            appid = new Interop.WASManagerAPI.was_app_id_s();
            appid.id = installControl.Id;

            if (installControl.type == InstallControl.TypeEnum.TypeId)
            {
                appid.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_ID;
            }
            else
            {
                appid.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_RUNTITLE;
            }

            Log.Info(Tag, String.Format("StoreId = {0} ", appid.id));

            // The delegate is stored in the static table before its function pointer goes to
            // native code. That keeps it reachable, so the garbage collector cannot collect it
            // while the service may still call back.
            lock (_locker)
            {
                try
                {
                    // Assigning through the indexer overwrites any entry with an equal delegate
                    // (same target and method). Repeated calls with the same callback therefore
                    // keep a single entry, and entries are never removed.
                    registerCallbacks[InstallEventNotify] = InstallEventNotify;
                }
                catch (ArgumentException)
                {
                    Tizen.Log.Debug(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            // The pointer is valid only while the delegate stays reachable; the registration above
            // provides that.
            IntPtr progress_cbPtr = Marshal.GetFunctionPointerForDelegate(InstallEventNotify);

            int res = 0;
            // An empty PkgPath means a store download; a non-empty one installs from that package.
            // Progress and the final result arrive on the callback, not through the return value.
            res = Interop.WASManagerAPI.WASInstallWebApp_0(appid,
                                                               installControl.PkgPath,
                                                               installControl.InstallPath,
                                                               progress_cbPtr,
                                                               installControl.UserData);
            // Non-zero means the request was rejected before any callback. The caller gets an
            // exception carrying the id, both paths and the code.
            if (res != 0)
            {
                Log.Debug(Tag, String.Format("id = {0}, PkgPath {1}, InstallPath {2} call install api fail, res {3}",
                       appid.id, installControl.PkgPath, installControl.InstallPath, res));
                throw new DownLoadableAppException("send install " + appid.id + " request to webappservice module fail, install path = " + installControl.InstallPath + ", pkg path = " + installControl.PkgPath + ", res = " + res);
            }
            else
            {
                Log.Debug(Tag, String.Format("id = {0}, PkgPath {1}, InstallPath {2}, call install api OK",
                       appid.id, installControl.PkgPath, installControl.InstallPath));
            }
        }

        /// <summary>
        ///  Cancel install process
        /// </summary>
        /// <param name="installControl"> cancel downlading app by id.The controlType is the type of app, TypeId = app id, TypeRuntitle = runtitle.</param>
        /// <param name="InstallEventNotify"> Register a callback funciton for cancel download. Callback will be executed when a specific event occurs.(WAS_EVENT_DOWNLOAD_CANCELED_SUCCESS, WAS_EVENT_DOWNLOAD_CANCELED_FAILED) </param>
        public void CancelDownload(InstallControl installControl, InstallEventHandler InstallEventNotify)
        {
            //Allow usage only for platform level app

            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Interop.WASManagerAPI.was_app_id_s appid;
            appid = new Interop.WASManagerAPI.was_app_id_s();
            appid.id = installControl.Id;

            if (installControl.type == InstallControl.TypeEnum.TypeId)
            {
                appid.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_ID;
            }
            else
            {
                appid.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_RUNTITLE;
            }

            // Same rooting as in Install: the callback must stay reachable until the cancel
            // outcome events arrive.
            lock (_locker)
            {
                try
                {
                    registerCallbacks[InstallEventNotify] = InstallEventNotify;
                }
                catch (ArgumentException)
                {
                    Tizen.Log.Debug(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            IntPtr progress_cbPtr = Marshal.GetFunctionPointerForDelegate(InstallEventNotify);

            int res = 0;
            // Reports WAS_EVENT_DOWNLOAD_CANCELED_SUCCESS or _FAILED on the callback. A zero
            // return only means the request was sent.
            res = Interop.WASManagerAPI.WASCancelInstallWebApp_0(appid, progress_cbPtr, installControl.UserData);
            if (res != 0)
            {
                Log.Debug(Tag, String.Format("id = {0} call cancel download api fail, res = {1}", appid.id, res));
                throw new DownLoadableAppException("Send cancel download " + appid.id + " request to webappservice module fail, res = " + res);
            }
            else
            {
                Log.Debug(Tag, String.Format("id = {0} call cancel download api ok", appid.id));
            }
        }

        /// <summary>
        /// Uninstall app with app store id
        /// </summary>
        /// <param name="installControl">uninstall  app by id.The controlType is the type of app, TypeId = app id, TypeRuntitle = runtitle.</param>
        /// <param name="InstallEventNotify">Register a callback funciton for uninstall or force uninstall. Callback will be executed when a specific event occurs.(WAS_EVENT_UNINSTALL_START, WAS_EVENT_UNINSTALL_SUCCESS, WAS_EVENT_UNINSTALL_FAILED, etc)</param> 
        public void Uninstall(InstallControl installControl, InstallEventHandler InstallEventNotify)
        {
            //Allow usage only for platform level app

            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Interop.WASManagerAPI.was_app_id_s appid;
            appid = new Interop.WASManagerAPI.was_app_id_s();
            appid.id = installControl.Id;

            if (installControl.type == InstallControl.TypeEnum.TypeId)
            {
                appid.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_ID;
            }
            else
            {
                appid.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_RUNTITLE;
            }

            lock (_locker)
            {
                try
                {
                    registerCallbacks[InstallEventNotify] = InstallEventNotify;
                }
                catch (ArgumentException)
                {
                    Tizen.Log.Debug(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            IntPtr progress_cbPtr = Marshal.GetFunctionPointerForDelegate(InstallEventNotify);

            int res = 0;
            // IsForced selects the native entry point. Both report through the same callback
            // events.
            if (installControl.IsForced)
            {
                res = Interop.WASManagerAPI.WASForceUninstallWebApp_0(appid, progress_cbPtr, installControl.UserData);
                if (res != 0)
                {
                    Log.Debug(Tag, String.Format("id = {0} call force uninstall api fail, res = {1}", appid.id, res));
                    throw new DownLoadableAppException("Send force uninstall " + appid.id + " request to webappservice module fail, res = " + res);
                }
                else
                {
                    Log.Debug(Tag, String.Format("id = {0} call force uninstall api ok", appid.id));
                }
            }
            else
            {
                res = Interop.WASManagerAPI.WASUninstallWebApp_0(appid, progress_cbPtr, installControl.UserData);
                if (res != 0)
                {
                    Log.Debug(Tag, String.Format("id = {0} call uninstall api fail, res = {1}", appid.id, res));
                    throw new DownLoadableAppException("Send uninstall" + appid.id + " request to webappservice module fail, res = " + res);
                }
                else
                {
                    Log.Debug(Tag, String.Format("id = {0} call uninstall api ok", appid.id));
                }
            }
        }

        /// <summary>
        /// Update app with store id
        /// </summary>
        /// <param name="installControl">Update app by id.The controlType is the type of app, TypeId = app id, TypeRuntitle = runtitle.</param>
        /// <param name="InstallEventNotify">Register a callback funciton for update. Callback will be executed when a specific event occurs.(WAS_EVENT_UNINSTALL_START, WAS_EVENT_UNINSTALL_SUCCESS, WAS_EVENT_UNINSTALL_FAILED, etc)</param> 
        public void Update(InstallControl installControl, InstallEventHandler InstallEventNotify)
        {
            //Allow usage only for platform level app
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Interop.WASManagerAPI.was_app_id_s appid;
            appid = new Interop.WASManagerAPI.was_app_id_s();
            appid.id = installControl.Id;

            if (installControl.type == InstallControl.TypeEnum.TypeId)
            {
                appid.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_ID;
            }
            else
            {
                appid.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_RUNTITLE;
            }
            
            lock (_locker)
            {
                try
                {
                    registerCallbacks[InstallEventNotify] = InstallEventNotify;
                }
                catch (ArgumentException)
                {
                    Tizen.Log.Debug(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            IntPtr progress_cbPtr = Marshal.GetFunctionPointerForDelegate(InstallEventNotify);

            int res = 0;
            // Results come back through the callback passed here, in the same way as for Install.
            res = Interop.WASManagerAPI.WASUpdateWebApp_0(appid, progress_cbPtr, installControl.UserData);

            if (res != 0)
            {
                Log.Debug(Tag, String.Format("id = {0} call update api fail, res = {1}", appid.id, res));
                throw new DownLoadableAppException("Send update " + appid.id + " request to webappservice module fail, res = " + res);
            }
            else
            {
                Log.Debug(Tag, String.Format("id = {0} call update api ok", appid.id));
            }
        }

        /// <summary>
        /// Multi uninstall with mutil store ids
        /// </summary>
        /// <param name="storeIds">The store ids need to uninstall.</param> 
        /// <param name="count">The count number of uninstall app.</param>
        /// <param name="InstallEventNotify">Register a callback funciton for MultiUninstall. Callback will be executed when a specific event occurs.(WAS_EVENT_MULTI_UNINSTALL_START, etc)</param> 
        /// <param name="UserData">UserData</param> 
        public void MultiUninstall(String[] storeIds, int count, InstallEventHandler InstallEventNotify, IntPtr UserData)
        {
            //Allow usage only for platform level app
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // Rooting is the same as for single operations. One delegate can serve several
            // operations because the table holds each delegate only once.
            lock (_locker)
            {
                try
                {
                    registerCallbacks[InstallEventNotify] = InstallEventNotify;
                }
                catch (ArgumentException)
                {
                    Tizen.Log.Debug(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            IntPtr progress_cbPtr = Marshal.GetFunctionPointerForDelegate(InstallEventNotify);

            int res = 0;
            // count is passed as given and is not checked against storeIds.Length, so the caller
            // has to keep them consistent.
            res = Interop.WASManagerAPI.WASMultiUninstallWebApp_0(storeIds, count, progress_cbPtr, UserData);
            if (res != 0)
            {
                // Formatting the array writes its type name, not the ids.
                Log.Debug(Tag, String.Format("Call multi uninstall api fail, storeids = {0}, res = {1}", storeIds, res));
                throw new DownLoadableAppException("Send multi uninstall " + storeIds + " request to webappservice module fail, res = " + res);
            }
            else
            {
                Log.Debug(Tag, String.Format("Call multi uninstall api ok"));
            }
        }

        /// <summary>
        /// Cancel multi uninstall with mutil store ids
        /// </summary>
        /// <param name="InstallEventNotify">Register a callback funciton for CancelMultiUninstall. Callback will be executed when a specific event occurs.(WAS_EVENT_CANCEL_MULTI_UNINSTALL_COMPLETE, etc)</param> 
        /// <param name="UserData">UserData</param> 
        public void CancelMultiUninstall(InstallEventHandler InstallEventNotify, IntPtr UserData)
        {
            //Allow usage only for platform level app
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            lock (_locker)
            {
                try
                {
                    registerCallbacks[InstallEventNotify] = InstallEventNotify;
                }
                catch (ArgumentException)
                {
                    Tizen.Log.Debug(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            IntPtr progress_cbPtr = Marshal.GetFunctionPointerForDelegate(InstallEventNotify);

            int res = 0;
            // Needs no id, since it targets the multi-uninstall in progress. Completion is
            // reported as WAS_EVENT_CANCEL_MULTI_UNINSTALL_COMPLETE.
            res = Interop.WASManagerAPI.WASCancelMultiUninstallWebApp_0(progress_cbPtr, UserData);
            if (res != 0)
            {
                Log.Debug(Tag, String.Format("Call cancel multi uninstall api fail, res {0}", res));
                throw new DownLoadableAppException("Send cancel multi uninstall request to webappservice module fail, res = " + res);
            }
            else
            {
                Log.Debug(Tag, String.Format("Call cancel multi uninstall api ok"));
            }
        }
        /// <summary>
        /// Monitor install an id
        /// </summary>
        /// <param name="installControl">Monitor install with id.The controlType is the type of app, TypeId = app id, TypeRuntitle = runtitle.</param>
        /// <param name="InstallEventNotify">Register a callback funciton for monitor install. If call monitor api, should using this callback funciton in all install action. Callback will be executed when a specific event occurs. (WAS_EVENT_INSTALL_START, WAS_EVENT_DOWNLOAD_PROGRESS, WAS_EVENT_DOWNLOAD_SUCCESS, WAS_EVENT_UNINSTALL_START, WAS_EVENT_UNINSTALL_SUCCESS , etc)</param> 
        public void MonitorInstall(InstallControl installControl, InstallEventHandler InstallEventNotify)
        {
            //Allow usage only for platform level app
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Interop.WASManagerAPI.was_app_id_s appid;
            appid = new Interop.WASManagerAPI.was_app_id_s();
            appid.id = installControl.Id;

            if (installControl.type == InstallControl.TypeEnum.TypeId)
            {
                appid.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_ID;
            }
            else
            {
                appid.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_RUNTITLE;
            }
                          

            // The monitor callback can fire for any later install action on this app, so keeping
            // it rooted here matters for as long as monitoring lasts.
            lock (_locker)
            {
                try
                {
                    registerCallbacks[InstallEventNotify] = InstallEventNotify;
                }
                catch (ArgumentException)
                {
                    Tizen.Log.Debug(Tag, string.Format("callback was already registered with same callback"));
                }
            }

            IntPtr progress_cbPtr = Marshal.GetFunctionPointerForDelegate(InstallEventNotify);

            int res = 0;
            // Registers the callback for status changes of an install that is already running or
            // about to start, without starting one.
            res = Interop.WASManagerAPI.WASMonitorWebAppInstallStatus_0(appid, progress_cbPtr, installControl.UserData);
            if (res != 0)
            {
                Log.Debug(Tag, String.Format("id {0} call monitor install api fail, res {1}", appid.id, res));
                throw new DownLoadableAppException("Send monitor install " + appid.id + " request to webappservice module fail, res = " + res);
            }
            else
            {
                Log.Debug(Tag, String.Format("id {0} call monitor install api ok", appid.id));
            }
        }

        /// <summary>
        /// Cancel monitor install an app by id.
        /// </summary>             
        /// <param name="installControl">Cancel monitor an install with id.The controlType is the type of app, TypeId = app id, TypeRuntitle = runtitle.</param>
        public void CancelMonitorInstall(InstallControl installControl)
        {
            //Allow usage only for platform level app
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Interop.WASManagerAPI.was_app_id_s appid;
            appid = new Interop.WASManagerAPI.was_app_id_s();

            int res = 0;
            appid.id = installControl.Id;

            if (installControl.type == InstallControl.TypeEnum.TypeId)
            {
                appid.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_ID;
            }
            else
            {
                appid.type = Interop.WASManagerAPI.was_app_id_type_e.WAS_APP_RUNTITLE;
            }

            // Takes no callback. The delegate registered by MonitorInstall stays in the static
            // table after unmonitoring.
            res = Interop.WASManagerAPI.WASUnmonitorWebAppInstallStatus_0(appid);
            if (res != 0)
            {
                Log.Debug(Tag, String.Format("id {0} call cancel monitor install api fail, res {1}", appid.id, res));
                throw new DownLoadableAppException("Send cancel monitor install " + appid.id + " request to webappservice module fail, res = " + res);
            }
            else
            {
                Log.Debug(Tag, String.Format("id {0} call cancel monitor install api ok", appid.id));
            }
        }

        /// <summary>
        /// Get the list of installing app
        /// </summary>  
        /// <returns>The list of apps that are installing. Please refer to InstallingApp class.</returns>
        public List<InstallingApp> GetInstallingApps()
        {
            // The list starts empty, so a zero count or a null array returns an empty list rather
            // than null.
            List<InstallingApp> installingAppList = new List<InstallingApp>();

            //Allow usage only for platform level app
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            int appscount = 0;
            IntPtr ApplistPtr = default(IntPtr);

            // Stride used to walk the native array. With a structSize of 16 and a count of 3,
            // items are read at offsets 0, 16 and 32.
            int structSize = Marshal.SizeOf(typeof(Interop.WASManagerAPI.was_installing_app_s));
            int res = 0;
            res = Interop.WASManagerAPI.WASGetInstallingApps_0(out ApplistPtr, out appscount);

            if (res != 0)
            {
                // The exception below leaves the method, so no partial list is returned on
                // failure.
                appscount = 0;
                Log.Debug(Tag, String.Format("Call get installing api fail, res {0}", res));
                throw new DownLoadableAppException("Send get installing app request to webappservice module fail, res = " + res);
            }

            Log.Debug(Tag, String.Format("Call get installing api ok, struct size {0}, installing app count {1}",
                structSize, appscount));

            for (int i = 0; i < appscount; i++)
            {
                // A null array with a non-zero count stops the loop. The list returned then holds
                // only the items read so far.
                if (IntPtr.Zero != ApplistPtr)
                {
                    // Convert marshal struct to C# struct
                    Interop.WASManagerAPI.was_installing_app_s appInfo = Marshal.PtrToStructure<Interop.WASManagerAPI.was_installing_app_s>(ApplistPtr);

                    InstallingApp iApp = new InstallingApp();
                    // Only the id and title are copied; each item is read from native memory at
                    // the current offset.
                    iApp.Id = appInfo.app_id;
                    iApp.Runtitle = appInfo.app_title;
                    installingAppList.Add(iApp);

                    // Go to next item in array
                    ApplistPtr = new IntPtr(ApplistPtr.ToInt64() + structSize);
                }
                else
                {
                    Log.Error(Tag, "installing applist is NULL, count " + appscount);
                    break;
                }
            }

            Log.Info(Tag, String.Format("Call get installing api out, out count from was module {0}, installing apps list count {1}",
                appscount, installingAppList.Count));

            return installingAppList;
        }

        /// <summary>
        /// Get device need memory for an app operation (install/update/restoreapps..)
        /// </summary> 
        /// <param name="type">The memory type needed to perform those actions</param>
        /// <param name="size">Get memory quantity needed, default unit is MB.</param>
        public void GetDeviceNeedMemoryForOperation(NeedMemoryType type, out int size)
        {
            //Allow usage only for platform level app
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            // Converted by ordinal value; see the order rule on NeedMemoryType.
            Interop.WASManagerAPI.was_apps_operation_type_e operation_type = (Interop.WASManagerAPI.was_apps_operation_type_e)type;
            Interop.WASManagerAPI.was_device_need_memory_s memory;
            // Set before the call. The device path and string amount are not passed back to the
            // caller; only size is.
            memory.device_path = String.Empty;
            memory.need_memory = String.Empty;

            int res = 0;

            Log.Info(Tag, String.Format("GetDeviceNeedMemoryForOperation in"));

            // size is reported in MB. Its value is only meaningful when res is 0, because a
            // non-zero res throws.
            res = Interop.WASManagerAPI.WASGetDeviceNeedMemoryForOperation_0(operation_type, out memory, out size);
            if (res != 0)
            {
                Log.Debug(Tag, String.Format("Call get device need memory api fail, type {0}, res {1}", operation_type, res));
                throw new DownLoadableAppException("Send get device need memory request to webappservice module fail, type = " + operation_type + " res = " + res);
            }
            else
            {
                Log.Debug(Tag, String.Format("Call get device need memory api ok"));
            }
            Log.Info(Tag, String.Format("NeedMemory {0}", size));
        }

        /// <summary>
        /// Reads the current auto-update state synchronously. For progress, use
        /// MonitorAppAutoUpdate and its events.
        /// </summary>
        public void GetAppAutoUpdateStatus(out AutoUpdateStatus Status)
        {
            //Allow usage only for platform level app
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }
            Log.Info(Tag, String.Format("GetAppAutoUpdateStatus in"));

            Interop.WASManagerAPI.was_auto_update_status_e status;

            int res = 0;
            res = Interop.WASManagerAPI.WASGetAppAutoUpdateStatus_0(out status);

            if (res != 0)
            {
                Log.Debug(Tag, String.Format("Call get update status  api fail, res = {0}", res));
                throw new DownLoadableAppException("Send get update status request to webappservice module fail, res = " + res);
            }
            else
            {
                Log.Debug(Tag, String.Format("Call get update status api ok"));
            }

            // Direct cast; a native value outside the enum range gives an unnamed AutoUpdateStatus
            // value instead of an error.
            Status = (AutoUpdateStatus)status;
            Log.Info(Tag, String.Format("Update status {0}", Status));
        }

        /// <summary>
        /// Monitor install status.
        /// </summary>
        /// <param name="usedata">register a User callback funciton, when receive signal in process.</param> 
        public void MonitorAppAutoUpdate(IntPtr usedata)
        {
            //Allow usage only for platform level app
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Debug(Tag, "MonitorAppAutoUpdate in");

            int res = 0;
            // Uses the bridge's shared handlers, so results surface through AutoUpdateResultNotify
            // and AutoUpdateListNotify.
            res = Interop.WASManagerAPI.WASMonitorAppAutoUpdate_0(
                                bridge.autoupdate_listhandler,
                                bridge.autoupdate_resulthandler,
                                usedata);

            if (res != 0)
            {
                Log.Debug(Tag, String.Format("Call monitor auto update api fail, res = {0}", res));
                throw new DownLoadableAppException("Send monitor auto update rquest to Webappservice module fail, res = " + res);
            }
            else
            {
                Log.Debug(Tag, String.Format("Call monitor auto update api ok"));
            }
        }


        /// <summary>
        /// Doing auto update when user allowed.
        /// </summary>
        public void AppAutoUpdate()
        {
            //Allow usage only for platform level app
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Debug(Tag, "AppAutoUpdate in");

            int res = 0;
            // Starts the update only. Subscribers see its progress only if monitoring was
            // registered through MonitorAppAutoUpdate.
            res = Interop.WASManagerAPI.WASAppAutoUpdate_0();

            if (res != 0)
            {
                Log.Debug(Tag, String.Format("Call auto update api fail, res = {0}", res));
                throw new DownLoadableAppException("Send auto update rquest to Webappservice module fail, res = " + res);
            }
            else
            {
                Log.Debug(Tag, String.Format("Call auto update api ok"));
            }
        }

        /// <summary>
        /// Get SCT guide Message.
        /// </summary>
        /// <param name="message">Get message when get sct guide info include some contrary.</param>
        public void GetSCTGuideMessage(out string message)
        {
            //Allow usage only for platform level app
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Debug(Tag, "GetSCTGuideMessage in");

            int res = 0;
            // message comes from native code; on a non-zero res the method throws before the
            // caller can use it.
            res = Interop.WASManagerAPI.WASSCTGuideMessageString_0(out message);

            if (res != 0)
            {
                Log.Debug(Tag, String.Format("Call get sct guide message api fail, res {0} ", res));
                throw new DownLoadableAppException("Send sct guide message rquest to Webappservice module fail, res = " + res);
            }
            else
            {
                Log.Debug(Tag, String.Format("Call get sct guide message api ok message {0}", message));
            }
        }

        /// <summary>
        /// Get SCT diagnose Message.
        /// </summary>
        /// <param name="message">Get message when get sct diagnose.</param>
        public void GetSCTDiagnoseMessage(out string message, out int result)
        {
            //Allow usage only for platform level app
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Debug(Tag, "GetSCTDiagnoseMessage in");

            int res = 0;
            // result is a separate diagnose value from res. Only res decides whether this method
            // throws.
            res = Interop.WASManagerAPI.WASSCTDiagnoseString_0(out message, out result);

            if (res != 0)
            {
                Log.Debug(Tag, String.Format("Call get sct diagnose message api fail, res = {0} ", res));
                throw new DownLoadableAppException("Send sct diagnose message rquest to Webappservice module fail, res = " + res);
            }
            else
            {
                Log.Debug(Tag, String.Format("Call get sct diagnose message api ok message {0} result {1}", message, result));
            }
        }

        /// <summary>
        /// Get the widget app device debug message.
        /// </summary>
        public DebugInfo GetDebugInfo()
        {
            //Allow usage only for platform level app
            if (!AllowUse)
            {
                throw new DownLoadableAppException("Only allowed for platform level privileged app");
            }

            Log.Debug(Tag, "WASGetDebugInfo_0 in");

            Interop.WASManagerAPI.was_debug_info_s tinfo;
            int res = 0;
            // The record is converted to DebugInfo only after a zero result.
            res = Interop.WASManagerAPI.WASGetDebugInfo_0(out tinfo);

            if (res != 0)
            {
                Log.Debug(Tag, String.Format("Call get debug info api fail, res {0}", res));
                throw new DownLoadableAppException("Send debug info rquest to Webappservice module fail, res = " + res);
            }
            else
            {
                Log.Debug(Tag, String.Format("Call get debug info api ok "));
            }

            // Copies all fields into a managed object, so the caller does not hold any native
            // data.
            return new DebugInfo(tinfo);
        }

        /// <summary> private data
        /// this class is used to operation synchronization
        /// </summary> 
        private static readonly object _locker = new object();
        /// <summary>
        /// Static, so callbacks stay reachable across every AppManager instance for the life of the
        /// process. Access is guarded by _locker because operations may register from different
        /// threads.
        /// </summary>
        private static Dictionary<InstallEventHandler, InstallEventHandler> registerCallbacks = new Dictionary<InstallEventHandler, InstallEventHandler>();
    }
}
