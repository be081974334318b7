/*
 * Declares the contract between an application and a pluggable UI back end. BPIFactory loads a
 * BPIBase implementation from a separate assembly. The application hands its BPIMain, whose
 * methods are lifecycle callbacks, to RegisterApp, and OnBPIListener objects are passed to
 * RegisterEvent for BPIEvent values. The enums and delegates here are the shared vocabulary both
 * sides use for keys, visibility and remote type.
 */
using Tizen.TV.Service.CoBA.BPI.Library;

namespace Tizen.TV.Service.CoBA.BPI
{
    /// <summary>
    /// Values are numbered explicitly, so each event's integer stays fixed even if members are
    /// reordered; keep existing numbers when adding events.
    /// </summary>
    public enum BPIEvent
    {
        Unknown = 0,

        KeyBack = 1,
        KeyHome = 2,
        KeySource = 3,
        KeyExit = 4,

        Show = 5,
        ShowFinished = 6,
        Hide = 7,
        HideTimeOut = 8,

        ShowPopup = 9,
        HidePopup = 10,

        ModifyChannelInfo = 11,
        AdAgentReady = 12
    };

    public enum RemoteType {
        IR,
        Bluetooth
    };

    public enum VisibleType {
        Window,
        View,
        All
    }

    public delegate void BPIEventDelegate(BPIEvent e);
    public interface OnBPIListener
    {
        void OnBPIEvent(BPIEvent e);
    }

    /// <summary>
    /// Returns success as bool and reports the size through the out parameters, which C# requires
    /// to be assigned on every return path, even when false is returned.
    /// </summary>
    public delegate bool GetImageSizeHandler(string url, out int width, out int height);
    public delegate string GetPathHandler(string url, bool requestNotify);
    public delegate bool CheckShowStatusHandler();

    public interface BPIMain
    {
        string Title
        {
            get;
        }
        void OnCreate();

        void OnPause();

        void OnResume();

        void OnShow();

        void OnHide();

        void OnTerminate();

        void OnLowMemory();

        void OnAppControlReceived(AppControlEventArgs e);

        void OnLocaleChanged(string changedLocale);
    }

    public interface BPIBase
    {
        void RegisterEvent(OnBPIListener listener);
        void UnregisterEvent(OnBPIListener listener);
        /// <summary>
        /// Items and positions are passed as plain object, so a caller gets no compile-time check
        /// that a parent, previous or curr value is of the kind the implementation expects.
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

        Tizen.Applications.DirectoryInfo DirInfo();
        Tizen.Applications.ApplicationInfo AppInfo();
        void SetResourceRootDir(string dir);
        void SetGetURLHandler(GetPathHandler handler);
        void SetGetImageSizeHandler(GetImageSizeHandler handler);
        void SetCheckShowStatusHandler(CheckShowStatusHandler handler);
        void NotifyDownloadDone(string url);
        void RegisterApp(BPIMain app);
        void RunApplication(string[] args);
        void SendCallback(global::System.Action<object> func, object obj);

        void ShowMessageBox(MessageBox msgBox);
        void ShowToastPopup(ToastPopup toastPopup);
        void ShowToastDebugPopup(ToastPopup toastPopup);
        void RegisterWidget(ExternalWidget widget);
        void UnregisterWidget(ExternalWidget widget);
        /// <summary>
        /// Only visible is required; ani defaults to true, type to DimType.Gray and keepVisible to
        /// false.
        /// </summary>
        void VisibleChange(bool visible, bool ani = true, DimType type = DimType.Gray, bool keepVisible = false);

        bool IsMenuVisible();
        bool IsMessageBoxVisible();
        bool IsMovingMode();

        bool RegisterViewFactory(object viewFactory);
        bool UnregisterViewFactory(object viewFactory);
        /// <summary>
        /// Returns IDisposable, so a caller can scope it with a using statement, which calls
        /// Dispose when the block is left, even on an exception.
        /// </summary>
        global::System.IDisposable NewBulkOperation();
        RemoteType RemoteType();
        int MainThreadID();
        LibraryBase GetLibrary();
        void Show(VisibleType type);
        void Hide(VisibleType type);
        int WindowID();
    }
}
