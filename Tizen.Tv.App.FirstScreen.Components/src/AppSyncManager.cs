/*
 * Tracks app-sync progress per store id, passes it to weakly held IAppSync listeners, and starts
 * single-app installs. SyncStart runs an AppManager sync on a worker task. Its CbSyncResult and
 * CbSyncList callbacks go through m_UpdateAppSync, which creates or updates the AppSyncData record
 * in appSyncDic under that dictionary's lock, then call InvokeListener or InvokeInstallcomplete on
 * the returned record. Views join through RegisterAppSyncListener and UnregisterAppSyncListener,
 * and a change to the AppInstall config string fires install-complete for the store id it carries.
 * AppInstallByStoredId keeps the last install event per store id in appInstallState and only
 * starts an install when that state allows it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.TV.DownloadableApplications;
using static Tizen.TV.DownloadableApplications.AppManager;
using static Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter;
using Tizen.Tv.App.FirstScreen.Common.Manager;

namespace Tizen.Tv.App.FirstScreen.Components
{
    /// <summary>
    /// Per-store-id progress record plus the listeners waiting on it; the manager mutates the
    /// public fields and then calls one of the Invoke methods.
    /// </summary>
    public sealed class AppSyncData
    {
        public bool dim = false;
        public int progress = 0;
        public string progress_img = "";
        /// <summary>
        /// The lock object handed in by the manager, which is the appSyncDic dictionary itself, so
        /// listener-list access and dictionary edits share one monitor.
        /// </summary>
        private readonly object sync;
        /// <summary>
        /// Listeners are held weakly, so a view that is collected drops out without unregistering;
        /// dead entries are skipped when notifying.
        /// </summary>
        public List<WeakReference<IAppSync>> listListener = new List<WeakReference<IAppSync>>();


        public AppSyncData(bool dim, int progress, string progress_img, object sync)
        {
            this.dim = dim;
            this.progress = progress;
            this.progress_img = progress_img;
            this.sync = sync;
        }

        public void InvokeListener()
        {
            Logger.Debug("");

            // Live targets are copied out under the lock and called after it is released, so a
            // callback that registers or unregisters (changing listListener) never runs while the
            // list is being enumerated.
            List<IAppSync> tmp = new List<IAppSync>();
            lock (sync)
            {
                foreach (var listener in listListener)
                {
                    IAppSync i = null;
                    listener.TryGetTarget(out i);

                    Logger.Debug($"listener:{i}");
                    if (i != null)
                    {
                        tmp.Add(i);
                    }
                }

            }
            foreach (IAppSync i in tmp)
            {
                // Sends the current dim, progress and image values; these are read at call time,
                // not from the moment of the snapshot.
                i.OnProgress(dim, progress, progress_img);
            }
        }

        public void InvokeInstallcomplete()
        {
            Logger.Error("");

            // Same snapshot-then-call pattern as InvokeListener, so a listener may unregister from
            // inside OnInstallcomplete.
            List<IAppSync> tmp = new List<IAppSync>();
            lock (sync)
            {
                foreach (var listener in listListener)
                {
                    IAppSync i = null;
                    listener.TryGetTarget(out i);

                    Logger.Debug($"listener:{i}");
                    if (i != null)
                    {
                        tmp.Add(i);
                    }
                }

            }

            foreach (IAppSync i in tmp)
            {
                i.OnInstallcomplete();
            }
        }
    }

    public sealed class AppSyncManager : Singleton<AppSyncManager>, IConfigStrListener
    {
        /** IConfigStrListener */
        public void OnChange(EStrKey key, string changedValue)
        {
            switch (key)
            {
                case ConfigAdapter.EStrKey.AppInstall:
                    OnAppInstallChange(key, changedValue);
                    break;
            }
        }
        /** IConfigStrListener */

        public void OnAppInstallChange(EStrKey key, string storeId)
        {
            Logger.Debug($"OnAppInstallChange : {storeId}");

            // The changed config value is used as the store id; with no record (nobody registered
            // and no sync event for it) nothing is notified.
            if (appSyncDic.ContainsKey(storeId) == true)
            {
                appSyncDic[storeId].InvokeInstallcomplete();
            }
        }

        public AppSyncManager()
        {
            // Registration ties the singleton to AppInstall config changes for its lifetime; the
            // finalizer below undoes it.
            ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.AppInstall, this);
        }

        ~AppSyncManager()
        {
            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.AppInstall, this);
        }

        public bool GetAppSyncState()
        {
            Logger.Debug($"appSyncState:{appSyncState}");
            return appSyncState;
        }

        /// <summary>
        /// Returns immediately: the sync itself runs on a thread-pool task, and results arrive
        /// later through CbSyncResult and CbSyncList.
        /// </summary>
        public void SyncStart()
        {
            using (new CheckTime("AppSyncManager:SyncStart"))
            {
                Logger.Debug("AppSync");

                Task.Run(() =>
                {
                    // Reset before each sync and set true only by an SyncSuccess result, so
                    // GetAppSyncState reports false while a sync is in flight.
                    appSyncState = false;
                    // new IntPtr() is IntPtr.Zero, so AppSync receives no user data.
                    IntPtr ptr = new IntPtr();
                    // Each call builds a fresh AppManager and subscribes both callbacks to it; the
                    // field keeps only the newest instance.
                    appManager = new AppManager();
                    appManager.SyncResultNotify += CbSyncResult;
                    appManager.SyncListNotify += CbSyncList;
                    appManager.AppSync(ptr);
                });
            }
        }

        private void CbSyncResult(object sender, AppManager.SyncResultEventArgs eventArgs)
        {
            Logger.Debug($"Result:{eventArgs.Result}");
            // Every result first clears the flag, so only a SyncSuccess event, the last one
            // received, leaves GetAppSyncState returning true.
            appSyncState = false;

            switch (eventArgs.Result)
            {
                case AppManager.SyncResult.SyncDownloadProgress:
                    Logger.Debug($"Progress:{eventArgs.Progress}, StoreId:{eventArgs.StoreId}, Result:{eventArgs.Result}");
                    // Download progress is shown dimmed (dim true), install progress undimmed;
                    // e.g. progress 37 gives image circle_progress_07.png.
                    m_UpdateAppSync(eventArgs.StoreId, true, eventArgs.Progress).InvokeListener();
                    break;
                case AppManager.SyncResult.SyncInstallProgress:
                    Logger.Debug($"Progress:{eventArgs.Progress}, StoreId:{eventArgs.StoreId}, Result:{eventArgs.Result}");
                    m_UpdateAppSync(eventArgs.StoreId, false, eventArgs.Progress).InvokeListener();
                    break;
                case AppManager.SyncResult.SyncSuccess:
                    appSyncState = true;
                    // Success stores the reported progress, then tells listeners the install
                    // finished rather than sending a progress update.
                    m_UpdateAppSync(eventArgs.StoreId, false, eventArgs.Progress).InvokeInstallcomplete();
                    break;
            }
        }

        private void CbSyncList(object sender, AppManager.MgrListEventArgs eventArgs)
        {
            foreach (var MgrAppInfo in eventArgs.AppsList)
            {
                Logger.Debug($"StoreId{MgrAppInfo.StoreId} / Title:{MgrAppInfo.Title}");

                // Each listed app gets dim false and progress 0, i.e. image
                // circle_progress_00.png, so listeners show an empty, undimmed ring for apps about
                // to sync.
                m_UpdateAppSync(MgrAppInfo.StoreId).InvokeListener();
            }
        }


        /// <summary>
        /// Creates or updates the record for a store id and returns it, so the caller can notify at
        /// once. These writes are done under the dictionary lock.
        /// </summary>
        private AppSyncData m_UpdateAppSync(string storeId, bool dim = false, int progress = 0)
        {
            Logger.Debug($"storeId:{storeId} / progress:{progress}");

            lock (appSyncDic)
            {
                if (appSyncDic.ContainsKey(storeId) == false)
                {
                    Logger.Debug("ContainsKey false");
                    string progress_img = "";
                    ProgressImg(progress, out progress_img);
                    // The dictionary is passed as the record's lock object so AppSyncData's Invoke
                    // methods lock the same monitor as this method.
                    appSyncDic.Add(storeId, new AppSyncData(dim, progress, progress_img, appSyncDic));
                }
                else
                {
                    Logger.Debug("ContainsKey true");
                    appSyncDic[storeId].dim = dim;
                    appSyncDic[storeId].progress = progress;
                    // The image is recomputed straight into the record's field via out; e.g.
                    // progress 100 gives circle_progress_20.png.
                    ProgressImg(progress, out appSyncDic[storeId].progress_img);
                }

                return appSyncDic[storeId];
            }
        }

        public void ProgressImg(int progress, out string progressImg)
        {
            progressImg = "";
            // Maps progress to one of the 5%-step ring images: floor(progress / 5), so 0–4 give 0,
            // 37 gives 7 and 100 gives 20.
            decimal progressImgCount = Math.Floor((decimal)progress / 5);
            // Counts below 10 get a leading zero so names are always two digits, e.g. 7 becomes
            // circle_progress_07.png and 12 becomes circle_progress_12.png.
            if (progressImgCount < 10)
            {
                progressImg = ("Resource/progressBar/circle_progress_0" + progressImgCount + ".png");
            }
            else
            {
                progressImg = ("Resource/progressBar/circle_progress_" + progressImgCount + ".png");
            }
            Logger.Debug($"progressImg:{progressImg}");
        }

        public void RegisterAppSyncListener(string storeId, IAppSync listener)
        {
            Logger.Debug("");

            lock (appSyncDic)
            {
                if (appSyncDic.ContainsKey(storeId) == false)
                {
                    Logger.Debug($"storeId:{storeId} / listener:{listener}");
                    // A placeholder record (undimmed, 0 progress, empty image) lets a listener
                    // register before any sync event exists for the store id.
                    appSyncDic.Add(storeId, new AppSyncData(false, 0, "", appSyncDic));
                }

                // No duplicate check: registering the same listener twice adds two weak references
                // and it is notified twice.
                appSyncDic[storeId].listListener.Add(new WeakReference<IAppSync>(listener));
            }
        }

        public void UnregisterAppSyncListener(string storeId, IAppSync listener)
        {
            Logger.Debug("");

            lock (appSyncDic)
            {
                if (appSyncDic.ContainsKey(storeId) == false)
                {
                    return;
                }

                Logger.Debug($"InstanceID:{storeId} / listener:{listener}");

                // Removes entries whose Get() result is the listener, then prunes entries whose
                // target is gone.
                appSyncDic[storeId].listListener.RemoveAll(item => item.Get() == listener);
                appSyncDic[storeId].listListener.RemoveAll(item => item.Get() == null);
                // The record is dropped once no listeners remain, so its progress state is lost
                // and a later sync event starts a fresh record.
                if (appSyncDic[storeId].listListener.Count == 0)
                {
                    appSyncDic.Remove(storeId);
                }
            }
        }

        /// <summary>
        /// Static check against the shared AppDB: true only when the database sync status is
        /// SYNC_FINISHED, false for every other state.
        /// </summary>
        public static bool CheckAppsSyncState()
        {
            WASDBSyncState syncState;
            appDB.GetDBSyncStatus(out syncState);
            Logger.Debug($"syncState:{syncState}");

            if (syncState == WASDBSyncState.SYNC_FINISHED)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //storedId is WebAppPackage, it's same with appPackage in Common
        public void AppInstallByStoredId(string storedId)
        {
            using (new CheckTime("AppSyncManager:AppInstall"))
            {
                Logger.Debug("AppInstall");
                Task.Run(() =>
                {
                    // Runs on a thread-pool task; a refused request returns silently with no
                    // callback or log of the reason.
                    if (IsAvailableToInstallByStoredId(storedId) == false)
                    {
                        return;
                    }
                    // State is set to INSTALL_START before Install is called, so a second request
                    // for the same id arriving meanwhile is refused by
                    // IsAvailableToInstallByStoredId.
                    SetAppInstallState(storedId, AppManager.CallBackEventType.WAS_EVENT_INSTALL_START);

                    Logger.Debug($"AppInstall! storedId:{storedId}");
                    var cb = new AppManager.InstallEventHandler(InstallNotify);
                    var installControl = new InstallControl(storedId);
                    Logger.Debug($"=> installControl.Id:{installControl.Id}");
                    var appManager = new AppManager();
                    // Progress arrives through InstallNotify, which only records and logs the
                    // events; no AppSyncData listener is notified from this path.
                    appManager.Install(installControl, cb);
                });
            }
        }

        private bool IsAvailableToInstallByStoredId(string storedId)
        {
            // An app already present according to WebApp.CheckExistApp is never installed; with no
            // recorded state the install is allowed.
            if (WebApp.CheckExistApp(storedId))
            {
                return false;
            }
            else if (appInstallState.ContainsKey(storedId))
            {
                Logger.Debug($"appInstallState[storedId]:{appInstallState[storedId]}");
                return IsFailStatus(appInstallState[storedId]);
            }

            return true;
        }

        /// <summary>
        /// Lists the terminal event types after which a new install of the same id is allowed; any
        /// in-progress event type returns false.
        /// </summary>
        private bool IsFailStatus(AppManager.CallBackEventType callBackEventType)
        {
            switch (callBackEventType)
            {
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_FAILED:
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_CANCELED:
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_SUCCESS:
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_FALIED:
                    return true;
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Upsert: keeps only the latest event type per store id.
        /// </summary>
        private void SetAppInstallState(string storedID, AppManager.CallBackEventType eventType)
        {
            if (appInstallState.ContainsKey(storedID))
            {
                appInstallState[storedID] = eventType;
            }
            else
            {
                appInstallState.Add(storedID, eventType);
            }
        }

        private void InstallNotify(string storeId, CallBackEventType type, int progress, ErrorCodeEnum errorcode, IntPtr userData)
        {
            string category = storeId;
            string subCategory = "Install";
            // Each callback event overwrites the stored state first, which is what
            // IsAvailableToInstallByStoredId later checks.
            SetAppInstallState(storeId, type);

            switch (type)
            {
                case CallBackEventType.WAS_EVENT_INSTALL_START:
                    Logger.Debug($"Case [{subCategory}]: {category} install start");
                    break;

                case CallBackEventType.WAS_EVENT_DOWNLOAD_PROGRESS:
                    Logger.Debug($"Case [{subCategory}]: {category} download progress = {progress}");
                    break;

                case CallBackEventType.WAS_EVENT_DOWNLOAD_SUCCESS:
                    Logger.Debug($"Case [{subCategory}]: {category} download success");
                    break;

                case CallBackEventType.WAS_EVENT_DOWNLOAD_FAILED:
                    Logger.Debug($"Case [{subCategory}]: {category} download failed, errorcode {errorcode}");
                    break;

                case CallBackEventType.WAS_EVENT_DOWNLOAD_CANCELED:
                    Logger.Debug($"Case [{subCategory}]: {category} download canceled");
                    break;

                case CallBackEventType.WAS_EVENT_INSTALL_PROGRESS:
                    Logger.Debug($"Case [{subCategory}]: {category} install progress = {progress}");
                    break;

                case CallBackEventType.WAS_EVENT_INSTALL_SUCCESS:
                    Logger.Debug($"Case [{subCategory}]: {category} install success");
                    break;

                case CallBackEventType.WAS_EVENT_INSTALL_FALIED:
                    Logger.Debug($"Case [{subCategory}]: {category} install failed, errorcode {errorcode}");
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Keyed by store id; also serves as the lock object for itself and every AppSyncData
        /// listener list.
        /// </summary>
        private Dictionary<string, AppSyncData> appSyncDic = new Dictionary<string, AppSyncData>();
        private bool appSyncState = false;
        /// <summary>
        /// Static and shared by CheckAppsSyncState, which needs no singleton instance.
        /// </summary>
        private static AppDB appDB = new AppDB();
        private AppManager appManager = null;
        /// <summary>
        /// Last install callback event per store id, filled by SetAppInstallState.
        /// </summary>
        private Dictionary<string, CallBackEventType> appInstallState = new Dictionary<string, AppManager.CallBackEventType>();
    }
}
