/*
 * Holds the working state behind FSPackageInstaller: an AppManager that installs downloadable
 * apps, an AppDB that is queried for installed apps, and a list of listeners. Install hands a
 * store id to AppManager with InstallNotify as the callback. Each callback is translated from
 * AppManager's event type into the public EventType and passed, with its progress and store id, to
 * every registered listener in registration order. IsInstalled only queries the database and
 * raises no events.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.DownloadableApplications;

namespace Tizen.TV.Service.CoBA.Common
{
    public sealed partial class FSPackageInstaller
    {
        /// <summary>
        /// One instance is shared through a static field by all FSPackageInstaller objects.
        /// Listeners added through any of them therefore receive events for installs started
        /// through any other.
        /// </summary>
        protected internal class FSPackageInstallerST
        {
            /// <summary>
            /// Duplicates are allowed: a listener added twice receives each event twice, and
            /// RemoveListener removes only one entry.
            /// </summary>
            private List<FSPackageInstaller.IListener> listListener = new List<FSPackageInstaller.IListener>();
            private AppManager appManager = null;
            private AppDB appDB = null;

            /// <summary>
            /// constructor
            /// </summary>
            /// <returns></returns>
            public FSPackageInstallerST()
            {
                appManager = new AppManager();
                appDB = new AppDB();
            }

            /// <summary>
            /// destructor
            /// </summary>
            /// <returns></returns>
            ~FSPackageInstallerST()
            {
                appManager = null;
                appDB = null;
                listListener.Clear();
            }

            /// <summary>
            /// Add Listner
            /// </summary>
            /// <param name="listener">IListener</param>
            /// <returns></returns>
            public void AddListener(IListener listener)
            {
                FSLogger.Debug("AddListener");
                listListener.Add(listener);
            }

            /// <summary>
            /// Remove Listner
            /// </summary>
            /// <param name="listener">IListener</param>
            /// <returns></returns>
            public void RemoveListener(IListener listener)
            {
                FSLogger.Debug("RemoveListener");
                listListener.Remove(listener);
            }

            /// <summary>
            /// call IsInstalled(string)
            /// </summary>
            /// <param name="storeId">storeId from video info</param>
            /// <returns>True if installed</returns>
            public bool IsInstalled(string storeId)
            {
                try
                {
                    // A null result means the store id has no installed app, so the method returns
                    // false.
                    var app = appDB.GetDownloadableApp(storeId);
                    FSLogger.Debug("AppId:" + app?.AppId + ", storedId:" + storeId);
                    return (app != null);
                }
                catch (DownLoadableAppException e)
                {
                    // DownLoadableAppException is logged at debug level only, while other
                    // exceptions are logged in full; both fall through to false.
                    FSLogger.Debug("Exception:" + e.Message);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                return false;
            }

            /// <summary>
            /// Call Install
            /// </summary>
            /// <param name="storeId">storeId from video info</param>
            public void Install(string storeId)
            {
                FSLogger.Debug("Install: " + storeId);
                var installControl = new InstallControl(storeId);
                // Returns without waiting for the install. Results arrive later through
                // InstallNotify, possibly many times for one store id as progress is reported.
                appManager.Install(installControl, InstallNotify);
            }

            /// <summary>
            /// Maps download progress to Downloading, install progress to InProgress, success to
            /// Success, and both failure events to Failed; progress is forwarded unchanged.
            /// </summary>
            private void InstallNotify(string storeId, AppManager.CallBackEventType type, int progress, AppManager.ErrorCodeEnum errorcode, IntPtr userData)
            {
                FSLogger.Debug(string.Format("{0} / {1} / {2} / {3}", storeId, type, progress, errorcode));
                EventType et = EventType.Failed;
                switch (type)
                {
                    case AppManager.CallBackEventType.WAS_EVENT_INSTALL_SUCCESS:
                        et = EventType.Success;
                        break;
                    case AppManager.CallBackEventType.WAS_EVENT_INSTALL_PROGRESS:
                        et = EventType.InProgress;
                        break;
                    case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_FAILED:
                    case AppManager.CallBackEventType.WAS_EVENT_INSTALL_FALIED:
                        et = EventType.Failed;
                        break;
                    case AppManager.CallBackEventType.WAS_EVENT_DOWNLOAD_PROGRESS:
                        et = EventType.Downloading;
                        break;                        
                    // Any other event type is logged and dropped without notifying listeners.
                    default:
                        FSLogger.Debug(string.Format("Unhanded Event : {0}", type));
                        return;
                }

                // Listeners are called synchronously. An exception from one leaves the loop, so
                // the remaining listeners are not called for that event.
                foreach (var l in listListener)
                {
                    FSLogger.Error("listener:BEGIN:" + l.GetType().Name);
                    l.OnInstallEvent(et, progress, storeId);
                    FSLogger.Error("listener:END:" + l.GetType().Name);
                }              
            }
        }
    }
}
