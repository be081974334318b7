/*
 * Exposes the NUI front end through BPIBase and forwards tile, focus, popup and key traffic
 * between callers, the model and a ViewController. The constructor records the main thread and its
 * SynchronizationContext, then registers an FSEdenModel singleton and wires its tile invalidation
 * into the shared TileViewFactory. Start builds the ViewController and routes its events and
 * nuiApp's BpiEvent into InvokeBPIEvent, which reaches every live registered listener. Most entry
 * points run CheckMainThread and then delegate to the model or the gui. The gui is null until
 * Start, so gui-based calls return false or do nothing before then.
 */
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.NUI;
using System;
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using System.IO;
using Tizen;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    public class ImplNUI : BPIBase
    {
        /* Managed thread ID */
        private int mainThreadID = 0;

        /// <summary>
        /// Captured after a Tizen context is installed if none existed, so SendCallback always
        /// posts back to the thread that built this object.
        /// </summary>
        private readonly System.Threading.SynchronizationContext uiSynchronizationContext;

        /// <summary>
        /// Owns the application lifecycle and acts as the event hub: TriggerBpiEvent raises
        /// BpiEvent, which Start subscribes to InvokeBPIEvent.
        /// </summary>
        private NUIApp nuiApp;

        /// <summary>
        /// Holds whatever Singleton resolves for FSModelBase; calls cast with "as FSEdenModel" do
        /// nothing if it is another type.
        /// </summary>
        private FSModelBase model = null;
        /// <summary>
        /// Shared by three users: the model's TileInvalidated event, the ViewController via
        /// SetTileViewFactory, and plugin registration through RegisterViewFactory.
        /// </summary>
        readonly TileViewFactory tileViewFactory = new TileViewFactory();

        // Events
        private List<WeakReference<OnBPIListener>> listEvent = new List<WeakReference<OnBPIListener>>();
        /// <summary>
        /// Listeners are held weakly, so registering does not keep a listener alive; adding the
        /// same listener twice makes it receive each event twice.
        /// </summary>
        public void RegisterEvent(OnBPIListener listener)
        {
            lock (listEvent)
            {
                listEvent.Add(new WeakReference<OnBPIListener>(listener));
            }
        }
        public void UnregisterEvent(OnBPIListener listener)
        {
            lock (listEvent)
            {
                // Removes every entry for this listener, so a double registration goes at once,
                // and also sweeps out entries whose targets were collected.
                listEvent.RemoveAll(item => item.Get() == listener || item.Get() == null);
            }
        }


        /// <summary>
        /// Null until Start assigns it; most methods guard with ?. and return false or skip the
        /// call before then.
        /// </summary>
        ViewController gui = null;


        /// <summary>
        /// Created on first GetLibrary call and reused afterwards.
        /// </summary>
        LibraryImpl library = null;


        public ImplNUI()
        {
            mainThreadID = System.Threading.Thread.CurrentThread.ManagedThreadId;
            Logger.Debug($"MainThread ID: {mainThreadID}");

            if (System.Threading.SynchronizationContext.Current == null)
            {
                Tizen.Applications.TizenSynchronizationContext.Initialize();
            }
            uiSynchronizationContext = System.Threading.SynchronizationContext.Current;

            initPerf = LoggingPerfStopwatch.StartNew("ImplNUI Total initialization", perfStopwatchEnabled);

            var perf = LoggingPerfStopwatch.StartNew("ImplNUI()", perfStopwatchEnabled);

            Logger.Debug("ImplNUI");

            nuiApp = new NUIApp();

            // The model field takes whatever Resolve returns for FSModelBase, which is expected to
            // be the instance just registered.
            Singleton.Register<FSModelBase>(new FSEdenModel());

            model = Singleton.Resolve<FSModelBase>();

            if ( model is FSEdenModel edenModel )
            {
                // Subscribed here, before Start, so invalidations raised by the model reach the
                // factory from the start.
                edenModel.TileInvalidated += tileViewFactory.TileInvalidated;
            }

            perf?.StopAndPrintTotal();
        }

        public int MainThreadID()
        {
            return mainThreadID;
        }
        void WaitForWmReady()
        {
            // Waits in 10000 slices until WaitEvent returns 0, logging after each non-zero result;
            // it has no retry limit and blocks until the window manager signals ready.
            while (Tizen.TV.System.Framework.Lwipc.Lwipc.WaitEvent("/run/.wm_ready", 10000) != 0)
            {
                Logger.Debug("Waiting for wm_ready...");
            }
        }

        /** BPI interface starts here! */
        public void Create()
        {
            LoggingPerfStopwatch perf = LoggingPerfStopwatch.StartNew("ImplNUI.Create", perfStopwatchEnabled);

            Logger.Debug("ImplNUI.Create");

            perf?.StopAndPrintTotal();
        }

        public void Destroy()
        {
            LoggingPerfStopwatch perf = LoggingPerfStopwatch.StartNew("ImplNUI.Destroy", perfStopwatchEnabled);

            Logger.Debug("ImplNUI.Destroy");

            // Dereferences gui directly, so Destroy expects Start to have run.
            gui.Stop();

            perf?.StopAndPrintTotal();
        }

        private void InvokeBPIEvent(BPIEvent e)
        {
            using (new CheckDeadlock($"InvokeBPIEvent:{e}"))
            {
                // Live targets are copied under the lock and invoked after it is released, so a
                // listener that registers or unregisters inside OnBPIEvent does not change
                // listEvent while it is being enumerated.
                List<OnBPIListener> l = new List<OnBPIListener>();

                lock (listEvent)
                {
                    foreach (var item in listEvent)
                    {
                        OnBPIListener listener;
                        item.TryGetTarget(out listener);
                        if (listener != null)
                            l.Add(listener);
                    }
                }

                foreach (var listener in l)
                {
                    // Logs every delivered listener's type name at Error level, once per event per
                    // listener.
                    Logger.Error($" :{listener.GetType().Name}");
                    listener.OnBPIEvent(e);
                }
            }
        }

        public void Start()
        {
            LoggingPerfStopwatch perf = LoggingPerfStopwatch.StartNew("ImplNUI.Start", perfStopwatchEnabled);

            Logger.CheckTime("GUI Start - START");

            // The controller is registered as a singleton and resolved back; SetUiUpdateEnabled
            // later reaches it through Singleton rather than through gui.
            Singleton.Register(new ViewController(model));
            gui = Singleton.Resolve<ViewController>();
            gui.SetTileViewFactory(tileViewFactory);

            // Temporary solution for screensaver appear when fade-in animantion on first page is not completed.
            gui.ShowFinished += () => nuiApp.TriggerBpiEvent(BPIEvent.ShowFinished);
            // Popup visibility becomes ShowPopup for true or HidePopup for false, emitted through
            // nuiApp like ShowFinished.
            gui.PopupVisibilityChanged += (bool visible) => nuiApp.TriggerBpiEvent(visible ? BPIEvent.ShowPopup : BPIEvent.HidePopup);

            Logger.CheckTime("GUI Start - 1");
            // Subscribed before gui.Start and before SYSTEM_INFO_READY is triggered, so those
            // events can reach the registered listeners.
            nuiApp.BpiEvent += InvokeBPIEvent;

            // Assume the presence of SFModel and change it if necessary
            // since there are too many codes that affect SFModel by events.
            (model as FSEdenModel)?.EnableUiUpdate();

            Logger.CheckTime("GUI Start - 2");
            // Runs after the model's UI updates are enabled on the line above.
            gui.Start();
            // The system info is read through the platform from the start; the back end tells its listeners it is
            // ready once the components have run (hotel mode's app row then restores the clone's apps).
            nuiApp.TriggerBpiEvent(BPIEvent.SYSTEM_INFO_READY);

            Logger.CheckTime("GUI Start - 3");
            // The key handler is attached last, after the gui has started.
            Tizen.NUI.Window.Instance.KeyEvent += CbWindowKeyPress;

            Logger.CheckTime("GUI Start - 4");

            perf?.StopAndPrintTotal();

            // This timing change is not actual FS Started, Started is NUIApp.OnAppStarted
            initPerf?.StopAndPrintTotal();

            Logger.CheckTime("GUI Start - END");
        }

        private void CbWindowKeyPress(object source, Tizen.NUI.Window.KeyEventArgs e)
        {
            // Only key-down passes, so each press yields one event and releases are ignored.
            if (e.Key.State != Key.StateType.Down)
                return;
            Logger.Debug("KeyEvent : " + e.Key.KeyPressedName);
            using (new CheckTime("CT:KeyEvent " +  e.Key.KeyPressedName))
            {
                var eventtype = BPIEvent.Unknown;
                // Four key names are mapped, for example "XF86Display" to KeySource; any other key
                // returns without notifying. Key events go straight to InvokeBPIEvent, not through
                // nuiApp.
                switch (e.Key.KeyPressedName)
                {
                    case "XF86Back":
                        eventtype = BPIEvent.KeyBack;
                        break;

                    case "XF86Exit":
                        eventtype = BPIEvent.KeyExit;
                        break;

                    case "XF86Home":
                        eventtype = BPIEvent.KeyHome;
                        break;

                    case "XF86Display":
                        eventtype = BPIEvent.KeySource;
                        break;

                    default:
                        return;
                }
                InvokeBPIEvent(eventtype);
            }
        }

        public void Stop()
        {
            (model as FSEdenModel)?.DisableUiUpdate();
            // Model UI updates are disabled first, then the controller stops if Start created it.
            gui?.Stop();
        }

        private void CheckMainThread()
        {
            var tid = Thread.CurrentThread.ManagedThreadId;
            if (mainThreadID != tid )
            {
                // Reports the wrong thread through the logger without throwing, so the caller's
                // work continues.
                Logger.Exception(new Exception($"ImplNUI has been called by ThreadID[{tid}]  (Main:[{mainThreadID}])"));
            }
        }

        public void Pause()
        {
            CheckMainThread();
            nuiApp.StartHide();
        }

        public void SetWindowVisible(bool visible, bool keepVisible)
        {
            CheckMainThread();
            nuiApp.SetWindowVisible(visible, keepVisible);
        }

        public object AddItem(object parent, Entity entity)
        {
            CheckMainThread();
            // Stopwatches only measure time here; they do not affect the model call or its result.
            uiDisabledPerf?.Start();
            addItemPerf?.Start();
            Logger.Debug($"ImplNUI.AddItem entity={entity?.ID} to parent={(parent as Tile)?.ID ?? "null"}");
            // A parent that is not a Tile reaches the model as null. The returned Tile goes back
            // to callers as an opaque object that they later pass as parent, previous or curr.
            Tile ti = model.AddItem(parent as Tile, entity);
            addItemPerf?.StopAndPrintLast();
            uiDisabledPerf?.Stop();

            return ti;
        }

        public object InsertItem(object parent, object previous, Entity entity)
        {
            CheckMainThread();
            uiDisabledPerf?.Start();
            insertItemPerf?.Start();
            Logger.Debug($"ImplNUI.InsertItem entity={entity?.ID} to parent={(parent as Tile)?.ID ?? "null"}");
            // Both parent and previous are narrowed with "as", so non-Tile values reach the model
            // as null.
            Tile ti = model.InsertItem(parent as Tile, previous as Tile, entity);
            insertItemPerf?.StopAndPrintLast();
            uiDisabledPerf?.Stop();
            return ti;
        }
        public bool UpdateItem(object curr, Entity entity)
        {
            CheckMainThread();
            uiDisabledPerf?.Start();
            updateItemPerf?.Start();
            Logger.Debug($"ImplNUI.UpdateItem curr={(curr as Tile)?.ID} entity={entity?.ID}");
            bool res = model.UpdateItem(curr as Tile, entity);
            updateItemPerf?.StopAndPrintLast();
            uiDisabledPerf?.Stop();
            return res;
        }

        public bool RemoveItem(object curr)
        {
            CheckMainThread();
            uiDisabledPerf?.Start();
            removeItemPerf?.Start();
            Logger.Debug($"ImplNUI.RemoveItem ID={(curr as Tile)?.ID}");
            bool res = model.RemoveItem(curr as Tile);
            removeItemPerf?.StopAndPrintLast();
            uiDisabledPerf?.Stop();
            return res;
        }

        public bool MoveItem(object parent, object previous, object curr)
        {
            CheckMainThread();
            uiDisabledPerf?.Start();
            moveItemPerf?.Start();
            Logger.Debug($"ImplNUI.MoveItem curr={(curr as Tile)?.ID}");
            bool res = model.MoveItem(parent as Tile, previous as Tile, curr as Tile);
            moveItemPerf?.StopAndPrintLast();
            uiDisabledPerf?.Stop();
            return res;
        }

        public bool RequestMove(object obj, bool timeout = false)
        {
            Logger.Debug($"ImplNUI.RequestMove obj={(obj as Tile)?.ID} Timeout:{timeout}");
            CheckMainThread();

            // Moves are refused with an exception while any BulkOperationTracker is active.
            // Otherwise the method returns true whether or not a gui exists.
            if (BulkOperationTracker.IsActive())
            {
                throw new Exception("Don't support RequestMove during bulk operation");
            }
            gui?.RequestMove(obj as Tile, timeout);
            return true;
        }

        public bool SetFocus(object curr)
        {
            Logger.Debug($"ImplNUI.SetFocus ID={(curr as Tile)?.ID}");
            CheckMainThread();
            gui?.SetFocus(curr as Tile);
            return true;
        }

        public bool IsOnScreen(object curr)
        {
            // Unlike most queries, this one skips CheckMainThread and answers false before Start.
            return gui?.IsOnScreen(curr as Tile) ?? false;
        }

        public bool IsVisible(object curr)
        {
            return (curr as Tile)?.IsVisible() ?? false;
        }

        public bool ShowMenu()
        {
            CheckMainThread();
            return gui?.ShowFocusedItemMenu() ?? false;
        }

        public Entity FocusedEntity()
        {
            CheckMainThread();
            var tile = gui?.FocusedTile();
            Logger.Debug($"ImplNUI.FocusedEntity {tile?.ID ?? "NULL"}");

            // Maps the focused tile back to its Entity, giving null when there is no gui or no
            // focused tile.
            return tile != null ? model.MapEntity(tile) : null;
        }

        public void SetGetURLHandler(GetPathHandler handler)
        {
            Logger.Debug("ImplNUI.SetGetURLHandler");
            CheckMainThread();
            (model as FSEdenModel)?.SetGetURLHandler(handler);
        }

        public void SetGetImageSizeHandler(GetImageSizeHandler handler)
        {
            Logger.Debug("ImplNUI.SetGetImageSizeHandler");
            CheckMainThread();
            (model as FSEdenModel)?.SetImageSizeHandler(handler);
        }

        public void SetResourceRootDir(string dir)
        {
            CheckMainThread();
            // Sets a static prefix, which affects every later resource lookup through GUIDef.
            GUIDef.RES_PREFIX = dir;
        }

        public static ImplNUI Alloc()
        {
            Logger.Debug("ImplNUI.Alloc");
            return new ImplNUI();
        }

        public void NotifyDownloadDone(string url)
        {
            Logger.Debug("ImplNUI.NotifyDownloadDone " + url);
            CheckMainThread();
            model.NotifyDownloadDone(url);
        }

        public void RegisterApp(BPIMain app)
        {
            nuiApp.RegisterApp(app);
        }

        public void RunApplication(string[] args)
        {
            // The application does not run until wm_ready has been signalled, and that wait is
            // timed under "CT:WaitForWmReady".
            using (new CheckTime("CT:WaitForWmReady"))
            {
                WaitForWmReady();
            }
            Logger.CheckTime("wm_ready");
            nuiApp.Run(args);
        }

        private static void CbShowToastPopup(EventManager.Object obj)
        {
            // userdata carries the gui captured when Send was called; if that was null, the popup
            // is skipped.
            var vi = (ViewController)obj.userdata;
            var msg = (ToastPopup)obj.param[0];
            vi?.ShowToastPopup(msg);
        }

        public void ShowToastPopup(ToastPopup toastPopup)
        {
            Logger.Debug("ImplNUI.ShowToastPopup");

            CheckMainThread();
            // The popup is handed to EventManager, which calls CbShowToastPopup with the current
            // gui and the popup as its only parameter.
            EventManager.Send(CbShowToastPopup, new EventManager.Object(gui, new object[] { toastPopup }));
        }

        private static void CbShowToastDebugPopup(EventManager.Object obj)
        {
            var vi = (ViewController)obj.userdata;
            var msg = (ToastPopup)obj.param[0];
            vi?.ShowToastDebugPopup(msg);
        }

        public void SendCallback(Action<object> func, object obj)
        {
            // Post is asynchronous: the method returns at once, and func runs later on the UI
            // context with obj as its argument.
            uiSynchronizationContext.Post(new SendOrPostCallback((state) => func.Invoke(state)), obj);
        }

        public void ShowMessageBox(MessageBox msgBox)
        {
            Logger.Debug("ImplNUI.ShowMessageBox");
            CheckMainThread();
            gui?.ShowMessageBox(msgBox);
        }

        public void ShowToastDebugPopup(ToastPopup toastPopup)
        {
            Logger.Debug("ImplNUI.ShowToastDebugPopup");

            CheckMainThread();
            // Debug popups appear only in develop mode; otherwise the message is written to the
            // error log alone.
            if (Common.Util.SystemProperty.IsDevelopMode)
            {
                EventManager.Send(CbShowToastDebugPopup, new EventManager.Object(gui, new object[] { toastPopup }));
            }
            else
            {
                Logger.Debug("It is not develope mode. Do not show error pop up");
                Logger.Error($"Error msg: {toastPopup.Message()}");
            }
        }

        public void ShowUSBDetailInfoWindow(string UIJson)
        {
            Logger.Debug("ImplNUI.ShowUSBDetailInfoWindow");
            CheckMainThread();

            gui?.ShowUSBDetailInfoWindow(UIJson);
        }

        public ERemoteType RemoteType()
        {
            return RemoteUtil.LastInputRemoteType;
        }

        public Library.LibraryBase GetLibrary()
        {
            // Lazy creation takes no lock and does no thread check, so the first caller creates
            // the instance.
            if (library == null)
            {
                library = new LibraryImpl();
            }

            return library;
        }

        /// <summary>
        /// It contains the directory path for the resources that the application can access.
        /// </summary>
        /// <returns>The directory info</returns>
        public Applications.DirectoryInfo DirInfo()
        {
            // Returns nuiApp's DirectoryInfo unchanged and does no thread check.
            return nuiApp.DirectoryInfo;
        }

        /// <summary>
        /// Get curent exe's information
        /// </summary>
        /// <returns>The application information</returns>
        public Applications.ApplicationInfo AppInfo()
        {
            // Returns nuiApp's ApplicationInfo unchanged and does no thread check.
            return nuiApp.ApplicationInfo;
        }

        public bool IsMenuVisible()
        {
            return gui?.IsMenuVisible() ?? false;
        }

        public bool IsMessageBoxVisible()
        {
            return gui?.IsMessageBoxVisible() ?? false;
        }

        public bool IsMovingMode()
        {
            return gui?.IsMovingMode() ?? false;
        }

        /*** new API start ***/

        /** Plugin provider API **/
        public bool RegisterViewFactory(object viewFactory) // FirstScreen.ViewFactory viewFactory
        {
            Logger.Debug($"ImplNUI.RegisterViewType viewFactory = {viewFactory}");
            CheckMainThread();
            // Returns the factory's own success result after the main-thread check.
            return tileViewFactory.RegisterViewFactory(viewFactory);
        }

        public bool UnregisterViewFactory(object viewFactory) // FirstScreen.ViewFactory viewFactory
        {
            Logger.Debug($"ImplNUI.UnregisterViewType viewFactory = {viewFactory}");
            CheckMainThread();
            // Returns the factory's own success result after the main-thread check.
            return tileViewFactory.UnregisterViewFactory(viewFactory);
        }
        /*** new API finish ***/

        public IDisposable NewBulkOperation()
        {
            CheckMainThread();
            // The returned tracker is what BulkOperationTracker.IsActive reports on, which
            // RequestMove checks before moving.
            return new BulkOperationTracker(this);
        }

        /// <summary>
        /// Both branches switch the model first and then the controller resolved from Singleton;
        /// the controller step is skipped if none is registered.
        /// </summary>
        internal void SetUiUpdateEnabled(bool enabled)
        {
            Logger.Debug($"ImplNUI.SetUiUpdateEnabled {enabled}");
            
            if ( enabled )
            {
                uiDisabledPerf?.Start();

                (model as FSEdenModel)?.EnableUiUpdate();
                Singleton.Resolve<ViewController>()?.EnableUiUpdate();

                // Prints the last interval and the total and then resets, so each
                // disable-then-enable cycle is measured on its own.
                uiDisabledPerf?.StopAndPrintLast();
                uiDisabledPerf?.StopAndPrintTotal();
                uiDisabledPerf?.Reset();
            }
            else
            {
                // Reset before Start so a new disabled period does not add to earlier timings.
                uiDisabledPerf?.Reset();
                uiDisabledPerf?.Start();

                (model as FSEdenModel)?.DisableUiUpdate();
                Singleton.Resolve<ViewController>()?.DisableUiUpdate();

                uiDisabledPerf?.Stop();
            }
            Logger.Debug($"ImplNUI.SetUiUpdateEnabled done {enabled}");
        }

        #region CSFS Performance logging
        #region Logging tools
        /// <summary>
        /// A compile-time false, so every StartNew call in this class receives false.
        /// </summary>
        private const bool perfStopwatchEnabled = false;
        private readonly LoggingPerfStopwatch initPerf;
        private readonly LoggingPerfStopwatch addItemPerf;
        private readonly LoggingPerfStopwatch insertItemPerf;
        private readonly LoggingPerfStopwatch updateItemPerf;
        private readonly LoggingPerfStopwatch removeItemPerf;
        private readonly LoggingPerfStopwatch moveItemPerf;
        private readonly LoggingPerfStopwatch uiDisabledPerf;

        #endregion
        #endregion
    }

}
