/*
 * Handles the app manager's sync and install callbacks, turning them into per-store-id progress
 * updates for listeners and into a table of install states. Sync result and list callbacks go
 * through m_UpdateAppSync, which creates or updates the AppSyncData entry under the dictionary
 * lock and returns it, and the caller then notifies the listeners. Install callbacks record the
 * latest event for each store id, and IsAvailableToInstallByStoredId reads that record to decide
 * whether a new install request may proceed.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.DownloadableApplications;

namespace Tizen.TV.Service.CoBA.Core
{
    sealed partial class AppSyncManager
    {
        /// <summary>
        /// appSyncState is cleared on every result, so it is true only while the most recent result
        /// was an install completion; GetAppSyncState reports that value. Download progress marks
        /// the icon dimmed, and install start and install progress undim it. A failure changes no
        /// state and notifies nobody.
        /// </summary>
        void CbSyncResult(object sender, AppManager.SyncResultEventArgs eventArgs)
        {
            FSLogger.Debug("Result:" + eventArgs.Result);
            appSyncState = false;
            switch (eventArgs.Result)
            {
                case AppManager.SyncResult.SyncDownloadProgress:
                    FSLogger.Debug("Progress:{0}, StoreId:{1}, Result:{2}".FormatEx(eventArgs.Progress, eventArgs.StoreId, eventArgs.Result));
                    m_UpdateAppSync(eventArgs.StoreId, true, eventArgs.Progress).InvokeListener();  // DIM 처리
                    break;
                case AppManager.SyncResult.SyncInstallProgress:
                    FSLogger.Debug("Progress:{0}, StoreId:{1}, Result:{2}".FormatEx(eventArgs.Progress, eventArgs.StoreId, eventArgs.Result));
                    m_UpdateAppSync(eventArgs.StoreId, false, eventArgs.Progress).InvokeListener();  // Progress Icon 표시
                    break;
                case AppManager.SyncResult.SyncInstallStart:
                    FSLogger.Debug("StoreId:{0}, Result:{1}".FormatEx(eventArgs.StoreId, eventArgs.Result));
                    m_UpdateAppSync(eventArgs.StoreId, false, 0).InvokeListener();  // Appicon에 Progress
                    break;
                case AppManager.SyncResult.SyncInstallComplete:
                    appSyncState = true;
                    // Completion also updates the entry, but listeners get OnInstallcomplete
                    // instead of OnProgress.
                    m_UpdateAppSync(eventArgs.StoreId, false, eventArgs.Progress).InvokeInstallcomplete();
                    break;
                case AppManager.SyncResult.SyncFail:
                        break;
            }
        }

        /// <summary>
        /// Every app in the sync list is marked dimmed at progress 0, so its icon gets the "00"
        /// progress image before any progress arrives.
        /// </summary>
        void CbSyncList(object sender, AppManager.MgrListEventArgs eventArgs)
        {
            foreach (MgrAppInfo appItem in eventArgs.AppsList)
            {
                FSLogger.Debug("StoreId" + appItem.StoreId + " / Title:" + appItem.Title);
                m_UpdateAppSync(appItem.StoreId, true, 0).InvokeListener();
            }
        }

        /// <summary>
        /// Creates the entry the first time a store id is seen; otherwise it overwrites dim,
        /// progress and image in place and keeps the registered listeners. The dictionary is passed
        /// as the new entry's lock, so later notifications use the same lock. Example: progress 42
        /// gives an image path ending in "_42.png". Notifying the listeners is left to the caller,
        /// which does it after this lock is released.
        /// </summary>
        AppSyncData m_UpdateAppSync(string storeId, bool dim = false, int progress = 0)
        {
            FSLogger.Debug("storeId:{0} / progress:{1}".FormatEx(storeId, progress));
            lock (appSyncDic)
            {
                if (appSyncDic.ContainsKey(storeId) == false)
                {
                    FSLogger.Debug("ContainsKey false");
                    string progressImg = "";
                    ProgressImg(progress, out progressImg);
                    appSyncDic.Add(storeId, new AppSyncData(dim, progress, progressImg, appSyncDic));
                }
                else
                {
                    FSLogger.Debug("ContainsKey true");
                    appSyncDic[storeId].dim = dim;
                    appSyncDic[storeId].progress = progress;
                    ProgressImg(progress, out appSyncDic[storeId].progress_img);
                }
                return appSyncDic[storeId];
            }
        }

        /// <summary>
        /// Refuses when the app is already present. Otherwise, if an install event is recorded, a
        /// new install is allowed only when IsFailStatus accepts that event, so the request is
        /// refused while the last event is a start or a progress step. A store id with no record is
        /// allowed.
        /// </summary>
        bool IsAvailableToInstallByStoredId(string storedId)
        {
            if (FSWebApp.CheckExistApp(storedId))
            {
                return false;
            }
            else if (appInstallState.ContainsKey(storedId))
            {
                FSLogger.Debug("appInstallState[storedId]:{0}".FormatEx(appInstallState[storedId]));
                return IsFailStatus(appInstallState[storedId]);
            }

            return true;
        }

        /// <summary>
        /// Lists the events after which a store id may be installed again: a canceled or failed
        /// download, an install success and a failed install.
        /// </summary>
        bool IsFailStatus(AppManager.CallBackEventType callBackEventType)
        {
            switch (callBackEventType)
            {
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_CANCELED:
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_FAILED:
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_SUCCESS:
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_FALIED:
                    return true;
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Keeps only the latest event for each store id. It is written once before an install is
        /// requested and again by every InstallNotify callback.
        /// </summary>
        void SetAppInstallState(string storedID, AppManager.CallBackEventType eventType)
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

        /// <summary>
        /// Install callback that records the event before anything else, so availability checks see
        /// it; the switch only logs.
        /// </summary>
        private void InstallNotify(string storeId, AppManager.CallBackEventType type, int progress, AppManager.ErrorCodeEnum errorcode, IntPtr userData)
        {
            string serviceId = storeId;
            string functionName = "Install";
            AppManager.CallBackEventType eventType = type;
            int eventProgress = progress;
            AppManager.ErrorCodeEnum eventErrorCode = errorcode;
            IntPtr eventUserData = userData;

            SetAppInstallState(storeId, type);

            switch (eventType)
            {
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_START:
                    FSLogger.Debug("Case [" + functionName + "]: " + serviceId + " install start");
                    break;
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_PROGRESS:
                    FSLogger.Debug("Case [" + functionName + "]: " + serviceId + " download progress = " + eventProgress);
                    break;
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_SUCCESS:
                    FSLogger.Debug("Case [" + functionName + "]: " + serviceId + " download success");
                    break;
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_FAILED:
                    FSLogger.Debug("Case [" + functionName + "]: " + serviceId + " download failed, errorcode " + eventErrorCode);
                    break;
                case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_CANCELED:
                    FSLogger.Debug("Case [" + functionName + "]: " + serviceId + " download canceled");
                    break;
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_PROGRESS:
                    FSLogger.Debug("Case [" + functionName + "]: " + serviceId + " install progress = " + eventProgress);
                    break;
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_SUCCESS:
                    FSLogger.Debug("Case [" + functionName + "]: " + serviceId + " install success");
                    break;
                case AppManager.CallBackEventType.WAS_EVENT_INSTALL_FALIED:
                    FSLogger.Debug("Case [" + functionName + "]: " + serviceId + " install failed, errorcode " + eventErrorCode);
                    break;
                default:
                    break;
            }
        }
    }
}
