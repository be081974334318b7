using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// @brief This interface provnotifyneOnRemove
    /// </summary>
    internal interface IGlobalHandler
    {
        /// <summary>
        /// notify Downloading component's state
        /// </summary>
        /// <param name="url">Component's url to download</param>
        /// <param name="success">whether success or not</param>
        void OnDownloadComponet(DownloadManager.Url url, bool success);

        /// <summary>
        /// notifyne for remove
        /// </summary>
        /// <param name="url">Component's url to remove</param>
        void OnRemove(string url);
    }

    /// <summary>
    /// @brief  This interface defines methods for check remove handler.
    /// </summary>
    internal interface ICheckRemoveHandler
    {
        /// <summary>
        /// This is begin to install or uninstall
        /// </summary>
        void Begin();

        /// <summary>
        /// This is end to install or uninstall
        /// </summary>
        void End();

        /// <summary>
        /// This is check remove
        /// </summary>
        /// <param name="url">Component's url to remove</param>
        /// <returns>remove or not</returns>
        bool CheckRemove(string url);
    }

    /// <summary>
    /// @brief This interface defines methods for download manager observer.
    /// </summary>
    public interface IDownloadManagerListener
    {
        /// <summary>
        /// This is defined a method for obtaining Download Manager State.
        /// </summary>
        /// <param name="success">success or failed. success(true), failed(false)</param>
        /// <param name="url">Component's url to download</param>
        void OnDownloadComplete(bool success, DownloadManager.Url url);
    }

    /// <summary>
    /// @brief This interface defines methods for content's change.
    /// </summary>
    public interface IContentStatusListener
    {
        /// <summary>
        /// This is notify to content status updated
        /// </summary>
        /// <param name="id">component's id</param>
        void OnUpdate(string id);
    }

    /// <summary>
    /// @brief This interface defines methods for add to home change.
    /// </summary>
    internal interface IAddToHome
    {
        /// <summary>
        /// This is notified by the removed component.
        /// </summary>
        /// <param name="context">The service's event args.</param>
        void OnAddToHome(FSEventManager.Object context);

        /// <summary>
        /// This is notified by the removed component.
        /// </summary>
        /// <param name="context">The service's event args.</param>
        void OnRemoveFromHome(FSEventManager.Object context);
    }

    /// <summary>
    /// @brief This interface defines methods for web app list's change.
    /// </summary>
    public interface IChangedWebAppListener
    {
        /// <summary>
        /// This is notify changed USB App
        /// </summary>
        /// <param name="storedId">stored list's id</param>
        /// <param name="isExist">whether app exists</param>
        void OnChangedUSBApp(string storedId, bool isExist);

        /// <summary>
        /// This is notify changed Lock App
        /// </summary>
        /// <param name="storedId">stored list's id</param>
        /// <param name="islocked">whether app is locked or not</param>
        void OnChangedLockApp(string storedId, bool islocked);

        /// <summary>
        /// This is notify changed Setup Preview
        /// </summary>
        /// <param name="storeId">stored list's id</param>
        void OnChangedSetupPreview(string storeId);

        /// <summary>
        /// This is notify web app icon is updated
        /// </summary>
        void OnWASIconUpdated();
    }
}
