/*
 * Declares the contract that every backend loaded through BPI fulfils. It covers the app lifecycle
 * and window visibility, placing, updating, moving and removing Entity items under parent handles,
 * and focus and visibility queries. It also covers message boxes and toasts, callbacks for
 * resolving resource paths and image sizes, and access to timers through LibraryBase.
 */
using System;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Presentation.Library;

namespace Tizen.Tv.App.FirstScreen.Presentation
{
    public interface BPIBase
    {
        void RegisterEvent(OnBPIListener listener);
        void UnregisterEvent(OnBPIListener listener);

        /// <summary>
        /// Returns an implementation-defined handle for the new item; callers pass that handle back
        /// as parent, previous or curr in the other item methods.
        /// </summary>
        object AddItem(object parent, Entity entity);
        object InsertItem(object parent, object previous, Entity entity);
        bool UpdateItem(object curr, Entity entity);
        bool RemoveItem(object curr);
        bool MoveItem(object parentObj, object previous, object curr);
        bool RequestMove(object obj, bool timeout = false);

        bool SetFocus(object curr);

        bool IsOnScreen(object curr);
        bool IsVisible(object curr);
        bool ShowMenu();

        Entity FocusedEntity();

        void Create();
        void Destroy();
        void Start();
        void Stop();
        void Pause();
        void SetWindowVisible(bool visible, bool keepVisible);

        DirectoryInfo DirInfo();
        ApplicationInfo AppInfo();

        void SetResourceRootDir(string dir);
        void SetGetURLHandler(GetPathHandler handler);
        void SetGetImageSizeHandler(GetImageSizeHandler handler);
        void NotifyDownloadDone(string url);


        void RegisterApp(BPIMain app);
        void RunApplication(string[] args);
        void SendCallback(Action<object> func, object obj);
        void ShowMessageBox(MessageBox msgBox);
        void ShowToastPopup(ToastPopup toastPopup);
        void ShowToastDebugPopup(ToastPopup toastPopup);
        void ShowUSBDetailInfoWindow(string UIJson);
        bool IsMenuVisible();

        bool IsMessageBoxVisible();
        bool IsMovingMode();
        bool RegisterViewFactory(object viewFactory);

        bool UnregisterViewFactory(object viewFactory);
        /// <summary>
        /// The result is IDisposable, so a batch of changes can be scoped with a using block that
        /// ends it on Dispose.
        /// </summary>
        IDisposable NewBulkOperation();
        ERemoteType RemoteType();
        int MainThreadID();
        LibraryBase GetLibrary();
    }
}
