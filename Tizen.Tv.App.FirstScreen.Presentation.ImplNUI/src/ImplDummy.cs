/*
 * Runs a BPIMain inside a transparent-window TV NUI application, and answers the rest of the
 * BPIBase contract with fixed values. The private constructor, reached through Alloc, records the
 * calling thread's ID. RegisterApp stores the BPIMain, and RunApplication then wraps it in a
 * DummyApp and runs it. DummyApp forwards lifecycle, locale and app-control callbacks to that
 * BPIMain, so RegisterApp must be called before RunApplication or those callbacks dereference
 * null. GetLibrary supplies timers whose Start fires their handler at once instead of after a
 * delay.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.TV.NUI;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using ITimer = Tizen.Tv.App.FirstScreen.Presentation.Library.ITimer;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.ImplNUI
{
    /// <summary>
    /// Application shell that relays framework lifecycle events to the wrapped BPIMain.
    /// </summary>
    class DummyApp : TVUIApplication
    {
        BPIMain app;

        /// <summary>
        /// The transparent window mode lets content beneath show through wherever the UI draws
        /// nothing.
        /// </summary>
        public DummyApp(BPIMain app)
            : base(Tizen.NUI.NUIApplication.WindowMode.Transparent)
        {
            this.app = app;
        }

        protected override void OnCreate()
        {
            base.OnCreate();

            Logger.Debug("DummyApp.OnCreate");
            // The window is lowered during creation and raised only from the callback handed to
            // EventManager.Send, not directly in this method.
            Window.Lower();
            EventManager.Send(o => Window.Raise(), new EventManager.Object(null));
            app.OnCreate();
        }

        protected override void OnTerminate()
        {
            Logger.Debug("DummyApp.OnTerminate");
            // BPIMain is notified before the base class on the way down (terminate, pause) and
            // after it on the way up (resume).
            app.OnTerminate();
            base.OnTerminate();
        }

        protected override void OnResume()
        {
            Logger.Debug("DummyApp.OnResume");
            base.OnResume();
            app.OnResume();
            // The window is raised again on every resume, after BPIMain has handled the event.
            Window.Raise();
        }

        protected override void OnPause()
        {
            Logger.Debug("DummyApp.OnPause");
            app.OnPause();
            base.OnPause();
        }

        protected override void OnLowMemory(LowMemoryEventArgs e)
        {
            // Only logs; neither the base class nor BPIMain is told about low memory.
            Logger.Debug("DummyApp.OnLowMemory");
        }

        protected override void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            Logger.Debug("DummyApp.OnLocaleChanged");
            base.OnLocaleChanged(e);
            // If no locale is present, BPIMain receives null rather than a string.
            app.OnLocaleChanged(e.Locale?.ToString());
        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            Logger.Debug("DummyApp.OnAppControlReceived");
            base.OnAppControlReceived(e);

            AppControlEventArgs aev = new AppControlEventArgs();
            try
            {
                // Prefers the previous-app ID stored in the extra data; when that key is absent,
                // the catch below falls back to the framework's caller ID. Exceptions other than
                // KeyNotFoundException propagate out of this method.
                aev.CallerAppId = e.ReceivedAppControl.ExtraData.Get<string>("__TVCONTEXT_PREV_APP__");
            }
            catch (KeyNotFoundException)
            {
                aev.CallerAppId = e.ReceivedAppControl.CallerApplicationId;
            }
            app.OnAppControlReceived(aev);
        }
    }

    /// <summary>
    /// Handed out by NewBulkOperation so callers can wrap work in a using block; disposing it has
    /// no effect.
    /// </summary>
    class DummyBulkOperation : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class ImplDummy : BPIBase
    {
        public class LibraryImpl : LibraryBase
        {
            /// <summary>
            /// Each call returns a new timer, and the interval argument is not kept.
            /// </summary>
            public override CSTimer GetTimer(uint ms) { return new CSTimerImpl(ms); }
        }

        public class CSTimerImpl : CSTimer
        {
            ITimer timer = null;
            public CSTimerImpl(uint ms)
            {

            }
            public override void Delete() { Logger.Debug("throw new NotImplementedException()"); }
            public override void SetHandler(ITimer timer) { this.timer = timer;  Logger.Debug("throw new NotImplementedException()"); }
            /// <summary>
            /// Calls the stored handler's OnTimer synchronously on the caller's thread, with no
            /// delay, if SetHandler has supplied one; otherwise it only logs. The
            /// caller-information parameters are not used.
            /// </summary>
            public override void Start(string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0) { Logger.Debug("throw new NotImplementedException()"); timer?.OnTimer(); }
            public override void Stop(bool sync) { Logger.Debug("throw new NotImplementedException()"); }
        }

        public event BPIEventDelegate Event;

        /// <summary>
        /// The only way to create an instance, since the constructor is private.
        /// </summary>
        public static ImplDummy Alloc()
        {
            Logger.Debug("ImplDummy.Alloc");
            return new ImplDummy();
        }

        int mainThreadID = 0;

        LibraryImpl library = null;
        DummyApp dummyApp = null;
        BPIMain baseApp = null;

        private ImplDummy()
        {
            // Records whichever thread calls Alloc, which MainThreadID then reports.
            mainThreadID = Thread.CurrentThread.ManagedThreadId;

            Logger.Debug(string.Format("MainThread ID: {0}", mainThreadID));
        }

        public int MainThreadID()
        {
            return mainThreadID;
        }

        public IDisposable NewBulkOperation()
        {
            return new DummyBulkOperation();
        }

        public object AddItem(object parent, Entity entity)
        {
            return null;
        }

        public void Create() { }

        public void Destroy() { }

        public Entity FocusedEntity()
        {
            return null;
        }

        public LibraryBase GetLibrary()
        {
            // Created on first request, after which the same instance is returned on every later
            // call.
            if (library == null)
            {
                library = new LibraryImpl();
            }
            return library;
        }

        public object InsertItem(object parent, object previous, Entity entity)
        {
            return null;
        }

        public bool MoveItem(object parentObj, object previous, object curr)
        {
            return false;
        }

        public void NotifyDownloadDone(string url)
        {
        }

        public bool RemoveItem(object curr)
        {
            return false;
        }

        public bool RequestMove(object obj, bool timeout = false)
        {
            return false;
        }

        public void RegisterApp(BPIMain app)
        {
            this.baseApp = app;
        }

        public void RunApplication(string[] args)
        {
            // Uses whatever BPIMain RegisterApp stored, which may be null if RegisterApp was not
            // called first.
            dummyApp = new DummyApp(baseApp);

            dummyApp.Run(args);
        }

        public void SendCallback(Action<object> func, object obj) { }

        public bool SetFocus(object curr)
        {
            return false;
        }

        public bool IsOnScreen(object curr)
        {
            // Reports every object as on screen, whatever is passed in.
            return true;
        }

        public bool IsVisible(object curr)
        {
            // Likewise reports every object as visible.
            return true;
        }

        public bool ShowMenu()
        {
            return false;
        }

        public void SetGetImageSizeHandler(GetImageSizeHandler handler) { }
        public void SetGetURLHandler(GetPathHandler handler) { }

        public void SetResourceRootDir(string dir) { }

        public void ShowMessageBox(MessageBox msgBox) { }

        public void ShowToastPopup(ToastPopup toastPopup) { }

        public void ShowToastDebugPopup(ToastPopup toastPopup) { }

        public void Start() { }

        public void Stop() { }
        public void Pause() { }

        public void SetWindowVisible(bool visible, bool keepVisible) { }

        public bool UpdateItem(object curr, Entity entity)
        {
            return false;
        }

        public DirectoryInfo DirInfo()
        {
            return null;
        }

        public ApplicationInfo AppInfo()
        {
            return null;
        }
        public bool RegisterViewFactory(object viewFactory)
        {
            return false;
        }

        public bool UnregisterViewFactory(object viewFactory)
        {
            return false;
        }

        public ERemoteType RemoteType()
        {
            // No remote type is ever reported.
            return ERemoteType.NONE;
        }

        public void ShowUSBDetailInfoWindow(string UIJson)
        {
        }

        public bool IsMenuVisible()
        {
            return false;
        }

        public bool IsMessageBoxVisible()
        {
            return false;
        }

        public bool IsMovingMode()
        {
            return false;
        }

        public void RegisterEvent(OnBPIListener listener)
        {
        }

        public void UnregisterEvent(OnBPIListener listener)
        {
        }
    }
}
