/*
 * Singleton that coordinates app sync and on-demand installs for the TV service. Each SyncStart
 * restarts a five-second timer. When the timer fires, OnTimer waits for the ready marker file and
 * then starts a sync through a new AppManager, whose callbacks update per-app progress. UI code
 * registers listeners per store id in appSyncDic. A change to the HgeServiceResults config string
 * is treated as a store id and triggers install-complete notifications. Install requests run on a
 * background task after an availability check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Tizen.Applications;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI.Library;

namespace Tizen.TV.Service.CoBA.Core
{
    public sealed partial class AppSyncManager : Common.Singleton<AppSyncManager>, Common.IConfigStrListener, ITimer
    {
        private static readonly uint TIMER_DELAY = 5000;
        private static readonly string WAS_READY = "/run/was_ready";
        /// <summary>
        /// Prefix of the progress circle images; ProgressImg appends a two-digit step or "100",
        /// followed by ".png".
        /// </summary>
        private static readonly string LOADING_UI_COMMON_RES_PATH = "/usr/share/resources/image/component/c_progresscircle/circle_progress_black_s/circle_progress_blacks_";
        private static AppDB appDB = new AppDB();
        private CSTimer timer = null;
        /// <summary>
        /// Keyed by store id; it also serves as the lock for itself and for each entry's listener
        /// list.
        /// </summary>
        private Dictionary<string, AppSyncData> appSyncDic = new Dictionary<string, AppSyncData>();
        private bool appSyncState = false;
        private AppManager appManager = null;
        private Dictionary<string, AppManager.CallBackEventType> appInstallState = new Dictionary<string, AppManager.CallBackEventType>();

        /// <summary>
        /// Registers for HgeServiceResults changes, which arrive through OnChange, and creates the
        /// timer with this instance as its handler; the timer does not start until SyncStart.
        /// </summary>
        private AppSyncManager()
        {
            Common.FSConfigAdapter.GetInstance().RegisterConfigStrChanged(Common.FSConfigAdapter.StrKey.HgeServiceResults, this);

            timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
            timer.SetHandler(this);  
        }

        ~AppSyncManager()
        {
            Common.FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(Common.FSConfigAdapter.StrKey.HgeServiceResults, this);
        }

        /// <summary>
        /// Static method that reads the database through the shared AppDB; it returns true only
        /// when the status is SYNC_FINISHED.
        /// </summary>
        public static bool CheckAppsSyncState()
        {
            WASDBSyncState wasSyncState;
            appDB.GetDBSyncStatus(out wasSyncState);
            FSLogger.Debug("syncState:" + wasSyncState);
            if (wasSyncState == WASDBSyncState.SYNC_FINISHED)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The changed config value is used as the store id; ids with no registered entry are
        /// ignored.
        /// </summary>
        internal void OnAppInstallChange(Common.FSConfigAdapter.StrKey key, string storeId)
        {
            FSLogger.Debug("OnAppInstallChange : " + storeId);
            if (appSyncDic.ContainsKey(storeId))
            {
                appSyncDic[storeId].InvokeInstallcomplete();
            }
        }

        internal bool GetAppSyncState()
        {
            FSLogger.Debug("appSyncState:" + appSyncState);
            return appSyncState;
        }

        internal void SyncStart()
        {
            FSLogger.Debug("SyncStart");
            // The restart is posted to the event manager at high priority instead of running on
            // the caller's thread.
            FSEventManager.Send<FSEventManager.Object>(o =>
            {
                // wasd가 빈번하게 dbus로 보내서 loading_service가 죽지 않게 하기 위해서 
                // OnTimer 호출 이후 5초 지나기 전에 wasd에서 보낼때 처음 것은 무시하고 나중 것을 쓰게 해주기 위해서
                timer.Stop(true);
                timer.Start();
            }, null, FSEventManager.Priority.High);
        }

        /// <summary>
        /// Returns true without acting while the ready marker file is missing. Once the file
        /// exists, it clears appSyncState, subscribes the callbacks to a new AppManager, starts the
        /// sync and returns false. Each run replaces the previous AppManager reference.
        /// </summary>
        public bool OnTimer()
        {
            bool sysAppFileExists = File.Exists(WAS_READY);
            FSLogger.Debug(" {0} file : {1}".FormatEx(WAS_READY, sysAppFileExists));
            if (sysAppFileExists == false)
            {
                return true;
            }

            appSyncState = false;
            appManager = new AppManager();
            appManager.SyncResultNotify += CbSyncResult;
            appManager.SyncListNotify += CbSyncList;
            appManager.AppSync(IntPtr.Zero);

            return false;
        }

        /// <summary>
        /// Maps progress to an image path: 7 gives "..._07.png", 99 gives "..._99.png", and 100 or
        /// more gives "..._100.png". Negative values are logged as errors but still formatted.
        /// </summary>
        internal void ProgressImg(int progress, out string progressImg)
        {
            FSLogger.Debug("progress: {0}".FormatEx(progress));
            if (progress < 0)
            {
                FSLogger.Error("Wrong progress value: {0}".FormatEx(progress));
            }

            progressImg = "";
            if (progress < 100)
            {
                progressImg = LOADING_UI_COMMON_RES_PATH + progress.ToString("D2") + ".png";
            }
            else
            {
                progressImg = LOADING_UI_COMMON_RES_PATH + "100.png";
            }

            FSLogger.Debug("progressImg:" + progressImg);
        }

        /// <summary>
        /// Creates a blank entry if needed (not dimmed, progress 0, no image) and adds a weak
        /// reference. Registering the same listener twice adds two references.
        /// </summary>
        internal void RegisterAppSyncListener(string storeId, IAppSync listener)
        {
            FSLogger.Debug("");

            lock (appSyncDic)
            {
                if (!appSyncDic.ContainsKey(storeId))
                {
                    FSLogger.Debug("storeId:{0} / listener:{1}".FormatEx(storeId, listener));
                    appSyncDic.Add(storeId, new AppSyncData(false, 0, "", appSyncDic));
                }

                appSyncDic[storeId].listListener.Add(new WeakReference<IAppSync>(listener));
            }
        }

        /// <summary>
        /// Drops the references that match the listener, together with those that report null. Once
        /// no listeners remain, the entry is removed and its progress state discarded; a later
        /// update recreates it.
        /// </summary>
        internal void UnregisterAppSyncListener(string storeId, IAppSync listener)
        {
            FSLogger.Debug("");

            lock (appSyncDic)
            {
                if (!appSyncDic.ContainsKey(storeId))
                {
                    return;
                }

                FSLogger.Debug("InstanceID:{0} / listener:{1}".FormatEx(storeId, listener));
                appSyncDic[storeId].listListener.RemoveAll(item => item.Get() == listener);
                appSyncDic[storeId].listListener.RemoveAll(item => item.Get() == null);
                if (appSyncDic[storeId].listListener.Count == 0)
                {
                    appSyncDic.Remove(storeId);
                }
            }
        }

        /// <summary>
        /// The timing scope covers only the scheduling; the check and the install run on a
        /// background task. The state is set to install start before Install is called, so a
        /// repeated request for the same id is refused until a callback records a final event.
        /// </summary>
        internal void AppInstallByStoredId(string storedId)
        {
            using (new Common.CheckTime("AppSyncManager:AppInstall"))
            {
                FSLogger.Debug("AppInstall");
                Task.Run(() =>
                {
                    if (IsAvailableToInstallByStoredId(storedId))
                    {
                        SetAppInstallState(storedId, AppManager.CallBackEventType.WAS_EVENT_INSTALL_START);
                        FSLogger.Debug("AppInstall! storedId:" + storedId);
                        AppManager.InstallEventHandler installEvent = new AppManager.InstallEventHandler(InstallNotify);
                        InstallControl installControl = new InstallControl(storedId);
                        FSLogger.Debug("=> installControl.Id:" + installControl.Id);
                        AppManager appManager = new AppManager();
                        appManager.Install(installControl, installEvent);     // Install 함수만 쓰면 wasd 메인 프로세스에서 알아서 뛰우고 죽이고 함
                    }
                });
            }
        }

        /// <summary>
        /// Only HgeServiceResults is acted on; other keys are ignored.
        /// </summary>
        void Common.IConfigStrListener.OnChange(Common.FSConfigAdapter.StrKey key, string changedValue)
        {
            switch(key)
            {
                case Common.FSConfigAdapter.StrKey.HgeServiceResults:
                    OnAppInstallChange(key, changedValue);
                    break;
                default:
                    break;
            }
        }
    }
}
