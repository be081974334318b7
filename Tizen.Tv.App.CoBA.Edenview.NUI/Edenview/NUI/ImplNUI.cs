/*
 * Bridges a BPI caller to the NUI user interface. The constructor records the calling thread as
 * the main thread, captures its synchronization context and registers the Eden model; Create then
 * builds the ViewController, Start wires its events, key handling and the ad agent, and
 * RunApplication waits for the window manager before running the NUI app. Item calls are checked
 * against the main thread and forwarded to the model, while view and visibility calls go to the
 * ViewController, NUIApp or the window. Events from NUIApp, the view controller and remote keys
 * reach weakly held listeners through InvokeBPIEvent. Create must run before Start and Destroy,
 * which use gui without a null check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Loader;
using System.Threading;
using System.Threading.Tasks;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.TV.System.Framework.Lwipc;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using ToastPopup = Tizen.TV.Service.CoBA.BPI.ToastPopup;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public class ImplNUI : BPIBase
    {
        /// <summary>
        /// Null until Create; most members use ?. on it, so before Create they do nothing or return
        /// false.
        /// </summary>
        private ViewController gui = null;
        private FSModelBase model = null;
        /// <summary>
        /// Managed ID of the constructing thread; CheckMainThread compares every guarded call
        /// against it.
        /// </summary>
        private int mainThreadID = 0;
        /// <summary>
        /// One instance shared by the model's TileInvalidated event, the view controller (given it
        /// in Start) and Register/UnregisterViewFactory.
        /// </summary>
        private readonly TileViewFactory tileViewFactory = new TileViewFactory();

        /// <summary>
        /// SendCallback posts onto this context so callbacks run on the thread that built this
        /// object.
        /// </summary>
        private readonly SynchronizationContext uiSynchronizationContext;

        private NUIApp nuiApp;

        /// <summary>
        /// Only a weak reference is stored, so registering does not keep the listener alive;
        /// duplicates are not checked and a listener added twice is notified twice.
        /// </summary>
        public void RegisterEvent(OnBPIListener listener)
        {
            lock (listEvent)
                listEvent.Add(new WeakReference<OnBPIListener>(listener));
        }

        public void UnregisterEvent(OnBPIListener listener)
        {
            // One pass drops the entries for this listener and any entry whose target is null.
            lock (listEvent)
                listEvent.RemoveAll(item => item.Get() == listener || item.Get() == null);
        }

        /// <summary>
        /// Also serves as the lock object for every access to itself.
        /// </summary>
        private List<WeakReference<OnBPIListener>> listEvent = new List<WeakReference<OnBPIListener>>();
        private LibraryImpl library = null;

        public ImplNUI()
        {
            using (CheckTime check = new CheckTime("CT:ImplNUI()"))
            {
                mainThreadID = Thread.CurrentThread.ManagedThreadId;
                FSLogger.Debug("MainThread ID: " + mainThreadID);

                // Even If Create() is not called in case of the dll file has been unloaded, Some internal code  might call Post and cause a crash.
                // So, it should be initialized before calling Post method and unload the dll file
                // It is a defend code for the Application Lifecycle.
                if (SynchronizationContext.Current == null)
                {
                    TizenSynchronizationContext.Initialize();
                }

                // Read after the possible initialization above, so the captured context belongs to
                // this constructing thread.
                uiSynchronizationContext = SynchronizationContext.Current;

                nuiApp = new NUIApp();
                // The model field holds whatever Singleton resolves for FSModelBase; the as-cast
                // below skips the event hookup if it is not an FSEdenModel.
                Singleton.Register<FSModelBase>(new FSEdenModel());
                model = Singleton.Resolve<FSModelBase>();
                FSEdenModel edenModel = model as FSEdenModel;
                if (edenModel != null)
                {
                    // Tile invalidations from the model go straight to the factory that builds
                    // tile views.
                    edenModel.TileInvalidated += tileViewFactory.TileInvalidated;
                }
            }
        }

        public int MainThreadID()
        {
            return mainThreadID;
        }

        private void WaitForWmReady()
        {
            // If the marker file already exists, no waiting is needed; otherwise the lwIPC event
            // is awaited.
            if (NUIApp.FileExist("/run/.wm_ready"))
            {
                // We don't use lwIPC to know WM ready state in test mode
                return;
            }
            else
            {
                WaitForWmReadyInternal();
            }
        }

        private void WaitForWmReadyInternal()
        {
            // Retries with a 10000 timeout until WaitEvent returns 0; there is no retry limit, so
            // RunApplication blocks until the event arrives.
            while (Lwipc.WaitEvent("/run/.wm_ready", 10000) != 0)
            {
                FSLogger.Debug("Waiting for wm_ready...");
            }
        }

        public void Create()
        {
            FSLogger.Debug("ImplNUI.Create");
            // Registered in Singleton so SetUiUpdateEnabled can resolve the same instance.
            Singleton.Register<ViewController>(new ViewController(model));

            gui = Singleton.Resolve<ViewController>();
        }

        public void Destroy()
        {
            FSLogger.Debug("ImplNUI.Destroy");
            using (CheckTime check = new CheckTime("CT:ImplNUI Destroy"))
            {
                // Dereferences gui directly, so Destroy throws if Create has not run.
                gui.Stop();
            }
        }

        private void InvokeBPIEvent(BPIEvent e)
        {
            using (CheckDeadlock check = new CheckDeadlock($"InvokeBPIEvent:{e}"))
            {
                // Live targets are copied under the lock and notified outside it, so a listener
                // may register or unregister from OnBPIEvent without changing the list mid-loop;
                // collected entries are skipped here, not removed.
                List<OnBPIListener> notifyList = new List<OnBPIListener>();
                lock (listEvent)
                {
                    foreach (WeakReference<OnBPIListener> item in listEvent)
                    {
                        OnBPIListener target;
                        item.TryGetTarget(out target);
                        if (target != null)
                        {
                            notifyList.Add(target);
                        }
                    }
                }

                int idx = 0;
                foreach (OnBPIListener item in notifyList)
                {
                    // One-based position for the log, e.g. the third of five listeners logs
                    // "(3/5)".
                    idx++;
                    using (CheckTime innerCheck = new CheckTime($"InvokeBPIEvent:{e}"))
                    {
                        FSLogger.Error($" :{item.GetType().Name} ({idx}/{notifyList.Count})");
                        item.OnBPIEvent(e);
                    }
                }
            }
        }

        public void Start()
        {
            FSLogger.CheckTime("GUI Start - START");
            gui.SetTileViewFactory(tileViewFactory);
            // View controller events are re-raised through nuiApp, whose BpiEvent is connected to
            // InvokeBPIEvent below.
            gui.ShowFinished += () => nuiApp.TriggerBpiEvent(BPIEvent.ShowFinished);
            gui.PopupVisibilityChanged += (bool visible) => nuiApp.TriggerBpiEvent(visible ? BPIEvent.ShowPopup : BPIEvent.HidePopup);

            FSLogger.CheckTime("GUI Start - 1");
            nuiApp.BpiEvent += new BPIEventDelegate(InvokeBPIEvent);

            // enable model redraw
            (model as FSEdenModel)?.EnableUiUpdate();

            FSLogger.CheckTime("GUI Start - 2");
            // ViewController thread start
            gui.Start();

            FSLogger.CheckTime("GUI Start - 3");

            // Key handling is attached only after the view controller has started.
            Window.Instance.KeyEvent += CbWindowKeyPress;

            // The ad agent takes the program's port once its daemon runs: the plug-ins that wait for it hear it ready.
            if (Tizen.TV.Service.AdAgent.AdAgent.InitialzeAd(Tizen.TV.Service.CoBA.Core.DB.PACKAGE_NAME) == 0)
                nuiApp.TriggerBpiEvent(BPIEvent.AdAgentReady);

            FSLogger.CheckTime("GUI Start - END");
        }

        private void CbWindowKeyPress(object source, Window.KeyEventArgs e)
        {
            // Only key-down is handled, so each press is reported once.
            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.Debug($"KeyEvent : {e.Key.KeyPressedName}");
                using (CheckTime check = new CheckTime($"CT:KeyEvent " + e.Key.KeyPressedName))
                {
                    BPIEvent notify = BPIEvent.Unknown;
                    switch (e.Key.KeyPressedName)
                    {
                        case "XF86Back":
                            notify = BPIEvent.KeyBack;
                            break;
                        case "XF86Exit":
                            notify = BPIEvent.KeyExit;
                            break;
                        case "XF86Home":
                            notify = BPIEvent.KeyHome;
                            break;
                        case "XF86Display":
                            notify = BPIEvent.KeySource;
                            break;
                        // Keys outside the four mapped names return without notifying anyone.
                        default:
                            return;
                    }
                    // Listeners run synchronously inside the window key callback.
                    InvokeBPIEvent(notify);
                }
            }
        }

        public void Stop()
        {
            // disable model redraw
            (model as FSEdenModel)?.DisableUiUpdate();

            // Unlike Destroy, this uses ?. so it does not fail when Create has not run; model
            // redraw is turned off first.
            gui?.Stop();
        }

        private void CheckMainThread()
        {
            int threadID = Thread.CurrentThread.ManagedThreadId;
            // A mismatch is only handed to FSLogger.Exception; nothing is thrown here, so the
            // guarded call still goes ahead.
            if (mainThreadID != threadID)
                FSLogger.Exception(new Exception($"ImplNUI has been called by ThreadID[{threadID}]  (Main:[{mainThreadID}])"));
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
            FSLogger.Debug("ImplNUI.AddItem entity=" + entity?.ID + " to parent=" + ((parent as Tile)?.ID ?? "null"));
            // A parent that is not a Tile reaches the model as null; the returned object is what
            // callers later pass back as parent, previous or curr.
            return model.AddItem(parent as Tile, entity);
        }

        public object InsertItem(object parent, object previous, Entity entity)
        {
            CheckMainThread();
            FSLogger.Debug("ImplNUI.InsertItem entity=" + entity?.ID + " to parent=" + ((parent as Tile)?.ID ?? "null"));
            // previous is cast the same way, so a non-Tile previous reaches the model as null.
            return model.InsertItem(parent as Tile, previous as Tile, entity);
        }

        public bool UpdateItem(object curr, Entity entity)
        {
            CheckMainThread();
            FSLogger.Debug("ImplNUI.UpdateItem curr=" + (curr as Tile)?.ID + " entity=" + entity?.ID);
            return model.UpdateItem(curr as Tile, entity);
        }

        public bool RemoveItem(object curr)
        {
            CheckMainThread();
            FSLogger.Debug("ImplNUI.RemoveItem ID=" + (curr as Tile)?.ID);
            return model.RemoveItem(curr as Tile);
        }

        public bool MoveItem(object parent, object previous, object curr)
        {
            CheckMainThread();
            FSLogger.Debug("ImplNUI.MoveItem curr=" + (curr as Tile)?.ID);
            // All three arguments are cast to Tile; any that is not a Tile becomes null.
            return model.MoveItem(parent as Tile, previous as Tile, curr as Tile);
        }

        public bool RequestMove(object obj, bool timeout = false)
        {
            FSLogger.Debug($"ImplNUI.RequestMove obj={(obj as Tile)?.ID} Timeout:{timeout}");
            CheckMainThread();

            // Forbid calling RequestMove during bulk operation because it might cause UI issue.
            // Main motivation is to block calllee from calling RequestMove as a reacton of model change while adding event.
            if (BulkOperationTracker.IsActive())
            {
                // Throws rather than returning false, so callers must not request a move while a
                // NewBulkOperation scope is open.
                throw new Exception("Don't support RequestMove during bulk operation");
            }
            gui?.RequestMove(obj as Tile, timeout);
            // Returns true even when gui is null and nothing moved.
            return true;
        }

        public bool SetFocus(object curr)
        {
            FSLogger.Debug("ImplNUI.SetFocus ID=" + (curr as Tile)?.ID + " " + (gui == null ? "null" : "not null"));
            CheckMainThread();
            gui?.SetFocus(curr as Tile);
            return true;
        }

        public bool IsOnScreen(object curr)
        {
            // No main-thread check; false when gui is null.
            return gui?.IsOnScreen(curr as Tile) ?? false;
        }

        public bool IsVisible(object curr)
        {
            // Reads the tile itself, so this works without the view controller.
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
            Tile tile = gui?.FocusedTile();
            FSLogger.Debug("ImplNUI.FocusedEntity " + (tile?.ID ?? "NULL"));
            // The focused tile is mapped back to its Entity; null when there is no gui or no
            // focused tile.
            return tile != null ? model.MapEntity(tile) : null;
        }

        public void SetGetURLHandler(GetPathHandler handler)
        {
            FSLogger.Debug("ImplNUI.SetGetURLHandler");
            CheckMainThread();
            (model as FSEdenModel)?.SetGetURLHandler(handler);
        }
        public void SetGetImageSizeHandler(GetImageSizeHandler handler)
        {
            FSLogger.Debug("ImplNUI.SetGetImageSizeHandler");
        }

        public void SetCheckShowStatusHandler(CheckShowStatusHandler handler)
        {
            FSLogger.Debug("ImplNUI.SetCheckShowStatusHandler");
            CheckMainThread();
            // Passed to NUIApp, not the model or the view controller.
            nuiApp?.SetCheckShowStatusHandler(handler);
        }

        public void SetResourceRootDir(string dir)
        {
            CheckMainThread();
            // Static field, so the prefix applies to every user of GUIDef, not only this instance.
            GUIDef.RES_PREFIX = dir;
        }

        public static ImplNUI Alloc()
        {
            FSLogger.Debug("ImplNUI.Alloc");
            // Starts the assembly load on a worker thread and does not wait, so construction and
            // later calls may run before it finishes.
            LoadResources();
            return new ImplNUI();
        }

        /// <summary>
        /// Resource URL download result is delivered
        /// <param name="url">resource URL that has been delivered by iBPIGetURLHandler</param>
        /// </summary> 
        public void NotifyDownloadDone(string url)
        {
            FSLogger.Debug("ImplNUI.NotifyDownloadDone " + url);
            CheckMainThread();
            // The model resolves which tiles used this URL; the URL is the one handed out through
            // the GetURL handler.
            model.NotifyDownloadDone(url);
        }

        public void RegisterApp(BPIMain app)
        {
            nuiApp.RegisterApp(app);
        }

        public void RunApplication(string[] args)
        {
            // Blocks here until the window manager is ready, before the NUI main loop starts.
            WaitForWmReady();
            FSLogger.CheckTime("wm_ready");

            nuiApp.Run(args);
        }

        public void SendCallback(Action<object> func, object obj)
        {
            // Post queues the call and returns at once; func later runs on the captured context
            // with obj as its argument.
            uiSynchronizationContext.Post(state => func(state), obj);
        }

        public void ShowMessageBox(MessageBox msgBox)
        {
            FSLogger.Debug("ImplNUI.ShowMessageBox");
            CheckMainThread();
            gui?.ShowMessageBox(msgBox);
        }


        private static void CbShowToastPopup(FSEventManager.Object obj)
        {
            // gui comes from the event object, where ShowToastPopup stored it, and the toast is
            // param[0].
            ViewController gui = (ViewController)obj.userdata;
            ToastPopup toastPopup = (ToastPopup)obj.param[0];
            gui?.ShowToastPopup(toastPopup);
        }

        public void ShowToastPopup(ToastPopup toastPopup)
        {
            FSLogger.Debug("ImplNUI.ShowToastPopup");
            CheckMainThread();
            // The current gui is captured now; if Create has not run it is null and the callback
            // shows nothing.
            FSEventManager.Send(CbShowToastPopup, new FSEventManager.Object(gui, toastPopup));
        }

        private static void CbShowToastDebugPopup(FSEventManager.Object obj)
        {
            ViewController gui = (ViewController)obj.userdata;
            ToastPopup toastPopup = (ToastPopup)obj.param[0];
            gui?.ShowToastDebugPopup(toastPopup);
        }

        public void ShowToastDebugPopup(ToastPopup toastPopup)
        {
            FSLogger.Debug("ImplNUI.ShowToastDebugPopup");
            CheckMainThread();
            // Outside develop mode the popup is not shown; only its message is logged as an error.
            if (FSSystemProperty.IsDevelopMode)
            {
                FSEventManager.Send(CbShowToastDebugPopup, new FSEventManager.Object(gui, toastPopup));
            }
            else
            {
                FSLogger.Debug($"It is not develope mode. Do not show error pop up");
                FSLogger.Error($"Error msg: {toastPopup.Message()}");
            }
        }

        public RemoteType RemoteType()
        {
            return RemoteUtil.LastInputRemoteType;
        }

        public LibraryBase GetLibrary()
        {
            // Created lazily on first request and reused afterwards; there is no lock around the
            // check.
            if (library == null)
            {
                library = new LibraryImpl();
            }

            return library;
        }

        public Tizen.Applications.DirectoryInfo DirInfo() => nuiApp.DirectoryInfo;

        public ApplicationInfo AppInfo() => nuiApp.ApplicationInfo;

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


        public bool RegisterViewFactory(object viewFactory)
        {
            FSLogger.Debug($"ImplNUI.RegisterViewType viewFactory = {viewFactory}");
            CheckMainThread();
            return tileViewFactory.RegisterViewFactory(viewFactory);
        }

        public bool UnregisterViewFactory(object viewFactory)
        {
            FSLogger.Debug($"ImplNUI.UnregisterViewType viewFactory = {viewFactory}");
            CheckMainThread();
            return tileViewFactory.UnregisterViewFactory(viewFactory);
        }

        public IDisposable NewBulkOperation()
        {
            CheckMainThread();
            return new BulkOperationTracker(this);
        }

        /// <summary>
        /// Both directions switch the model first and then the view controller, which is resolved
        /// from Singleton rather than read from gui.
        /// </summary>
        internal void SetUiUpdateEnabled(bool enabled)
        {
            FSLogger.Debug($"ImplNUI.SetUiUpdateEnabled {enabled}");
            if (enabled)
            {
                (model as FSEdenModel)?.EnableUiUpdate();
                Singleton.Resolve<ViewController>()?.EnableUiUpdate();
            }
            else
            {
                (model as FSEdenModel)?.DisableUiUpdate();
                Singleton.Resolve<ViewController>()?.DisableUiUpdate();
            }
            FSLogger.Debug($"ImplNUI.SetUiUpdateEnabled done {enabled}");
        }

        private static void LoadResources()
        {
            // Runs in the background; any failure in either load is caught and only logged, and a
            // failing first load skips the second.
            Task.Run(() =>
            {
                try
                {
                    FSLogger.Debug("LoadResources");

                    string path = Globals.SHARED_LIB_PATH;
                    // load the resource-logic dll file
                    FSLogger.Debug($"Load dll path : {path} / " + Globals.RESOURCE_LOGIC_DLL);
                    // The path is concatenated directly, so SHARED_LIB_PATH has to end with a
                    // separator.
                    AssemblyLoadContext.Default.LoadFromAssemblyPath(path + Globals.RESOURCE_LOGIC_DLL);

                    // load the text-resource dll file
                    FSLogger.Debug($"Load dll path : {path} / " + Globals.TEXT_RESOURCE_DLL);
                    AssemblyLoadContext.Default.LoadFromAssemblyPath(path + Globals.TEXT_RESOURCE_DLL);
                    FSLogger.Debug("resource load done");
                }
                catch (Exception ex)
                {
                    FSLogger.Error("Exception: " + ex.Message);
                }
            });
        }

        public void Show(VisibleType type)
        {
            FSLogger.Debug($"Show VisibleType {type}");

            // Window only raises the window; View shows the root view and starts NUIApp's show;
            // All raises and shows the root view without StartShow. View and All clear
            // keepHideState.
            switch (type)
            {
                case VisibleType.Window:
                    Window.Instance.Raise();
                    break;
                case VisibleType.View:
                    gui?.ShowRootView();
                    nuiApp.StartShow();
                    nuiApp.keepHideState = false;
                    break;
                case VisibleType.All:
                    Window.Instance.Raise();
                    gui?.ShowRootView();
                    nuiApp.keepHideState = false;
                    break;
                default:
                    // Any other value throws instead of being ignored.
                    throw new Exception("Unknown VisibleType : " + type);
            }
        }

        public void Hide(VisibleType type)
        {
            FSLogger.Debug($"Hide VisibleType {type}");

            // View and All hide the root view, set keepHideState and close the message box and
            // toast image popup singletons; View also starts NUIApp's hide, All lowers the window
            // instead.
            switch (type)
            {
                case VisibleType.Window:
                    Window.Instance.Lower();
                    break;
                case VisibleType.View:
                    nuiApp.StartHide();
                    gui?.HideRootView();
                    nuiApp.keepHideState = true;
                    MessageBoxView.Instance.Hide();
                    ToastImagePopupView.Instance.Hide();
                    break;
                case VisibleType.All:
                    Window.Instance.Lower();
                    gui?.HideRootView();
                    nuiApp.keepHideState = true;
                    MessageBoxView.Instance.Hide();
                    ToastImagePopupView.Instance.Hide();
                    break;
                default:
                    throw new Exception("Unknown VisibleType : " + type);
            }
        }

        public int WindowID()
        {
            return nuiApp.WindowID();
        }

        public void RegisterWidget(ExternalWidget widget)
        {
            FSLogger.Debug("");
            gui?.RegisterWidget(widget);
        }

        public void UnregisterWidget(ExternalWidget widget)
        {
            FSLogger.Debug("");
            gui?.UnregisterWidget(widget);
        }

        public void VisibleChange(bool visible, bool ani = true, DimType type = DimType.DimFocus, bool keepVisible = false)
        {
            // Auto-hide is off only when both flags are true: visible and keepVisible gives false,
            // visible without keepVisible gives true, not visible gives true.
            bool autoHide = !visible || !keepVisible;
            nuiApp.SetAutoHide(autoHide);
            // ani and type are passed through unchanged; only keepVisible is consumed here.
            gui?.ChangeVisible(visible, ani, type);
        }
    }
}
