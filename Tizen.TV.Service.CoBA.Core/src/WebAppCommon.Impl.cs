/*
 * Maps web-app store IDs to package names, native IDs and application IDs, caches platform
 * application info, and notifies registered listeners when an app's lock, USB or icon state
 * changes. The outer class wraps one shared WebAppCommonST instance, reference-counted by its
 * constructor and finalizer, and most forwarded calls lock on that instance; the inner class's own
 * lock(this) blocks use the same monitor, so nested locking is reentrant and background workers
 * serialize with the wrappers. Lookups check in-memory dictionaries first, then the app database
 * or the platform package and application managers, and record results through UpdateCache.
 * UpdateCache schedules a coalesced rewrite of a line-based cache file, which Load reads back at
 * construction. Listener callbacks are gathered under the lock and then either invoked after it is
 * released or posted through FSEventManager.
 */
namespace Tizen.TV.Service.CoBA.Core
{
    using Tizen.TV.Service.CoBA.Common;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading;
    using global::System.Threading.Tasks;
	using Newtonsoft.Json.Linq;

    public sealed class WebAppCommon : Singleton<WebAppCommon>
    {
        /// <summary>
        /// The single WebAppCommonST shared by all instances; every locking wrapper below uses it
        /// as the monitor, so it also guards the whole cache.
        /// </summary>
        private static WebAppCommonST singleton = null;
        /// <summary>
        /// Counts live WebAppCommon instances: the shared state is created when the count goes from
        /// 0 to 1 and dropped when finalizers bring it back to 0.
        /// </summary>
        private static int refcnt = 0;
        /// <summary>
        /// Guards refcnt and singleton; it is needed because finalizers run on the runtime's
        /// finalizer thread, concurrently with constructors.
        /// </summary>
        private static object autolock = new object();
        private WebAppCommon()
        {
            FSLogger.Debug(".");
            // Creating WebAppCommonST inside this lock keeps two concurrent constructions from
            // each building one; building it loads the cache file and starts the background
            // warm-up thread.
            lock (autolock)
            {
                if (refcnt == 0)
                {
                    singleton = new WebAppCommonST();
                }

                refcnt++;
            }

            
            FSLogger.Debug(".");
        }

        /// <summary>
        /// Pairs with the constructor's increment: with two instances alive, collecting one leaves
        /// refcnt at 1 and the shared state intact.
        /// </summary>
        ~WebAppCommon()
        {
            lock (autolock)
            {
                refcnt--;

                if (refcnt == 0)
                {
                    singleton = null;
                }
            }
        }

        public void RegisterListenerByStoreId(string storedId, IChangedWebAppListener _listener)
        {
            // Locks on the WebAppCommonST instance itself, which is the same monitor its
            // lock(this) blocks take, so this call cannot interleave with the background jobs'
            // updates to infoStore.
            lock (WebAppCommon.singleton)
            {
                singleton.RegisterListener(storedId, _listener);
            }
        }

        public void UnregisterListenerByStoreId(string storedId, IChangedWebAppListener _listener)
        {
            lock (WebAppCommon.singleton)
            {
                singleton.UnregisterListener(storedId, _listener);
            }
        }

        public bool GetStoredId(string packageName, ref string storedId)
        {
            lock (WebAppCommon.singleton)
            {
                return singleton.GetStoredId(packageName, ref storedId);
            }
        }

        public bool GetPackageName2(string storeId, ref string packageName)
        {
            lock (WebAppCommon.singleton)
            {
                return singleton.GetPackageName(storeId, ref packageName);
            }
        }

        public Tizen.Applications.ApplicationInfo GetInstalledApplicationByStoreId(string storeId)
        {
			lock (WebAppCommon.singleton)
			{
				return singleton.GetInstalledApplicationByStoreId(storeId);
			}
        }

        public void OnWASIconUpdated()
        {
			lock (WebAppCommon.singleton)
			{
				singleton.OnWASIconUpdated();
			}
        }

        public bool LockStatus(string storedId)
        {
            lock (WebAppCommon.singleton)
            {
                return singleton.LockStatus(storedId);
            }
        }

        public bool AddToHomeByStoreId(string storeId)
        {
            lock (WebAppCommon.singleton)
            {
                return singleton.AddToHomeByStoreId(storeId);
            }
        }

        internal bool GetNativeId(string storeId, ref string nativeId)
        {
            lock (WebAppCommon.singleton)
            {
                return singleton.GetNativeId(storeId, ref nativeId);
            }
        }

        internal bool GetApplicationId(string storeId, ref string applicationId)
        {
            lock (WebAppCommon.singleton)
            {
                return singleton.GetApplicationId(storeId, ref applicationId);
            }
        }

        internal bool GetNativeIdFromSavefile(string storeId, ref string nativeId)
        {
            lock (WebAppCommon.singleton)
            {
                return singleton.GetNativeIdFromSavefile(storeId, ref nativeId);
            }
        }

        internal bool GetApplicationIdFromSavefile(string storeId, ref string applicationId)
        {
            lock (WebAppCommon.singleton)
            {
                return singleton.GetApplicationIdFromSavefile(storeId, ref applicationId);
            }
        }

        internal bool GetAppId(string storeId, ref string appId)
        {
            lock (WebAppCommon.singleton)
            {
                return singleton.GetAppId(storeId, ref appId);
            }
        }

        internal bool Check(string id, ref string packageName, ref string storedId)
        {
            lock (WebAppCommon.singleton)
            {
                return singleton.Check(id, ref packageName, ref storedId);
            }
        }

        internal Tizen.Applications.ApplicationInfo  GetInstalledApplication(string appId)
        {
            lock(WebAppCommon.singleton)
            {
                return singleton.GetInstalledApp(appId);
            }
        }

        internal void OnChangedSetupPreivew(string storedId)
        {
            lock(WebAppCommon.singleton)
            {
                singleton.OnChangedSetupPreivew(storedId);
            }
        }

		/// <summary>
		/// Static helper called without taking the monitor, because it touches no shared instance
		/// state.
		/// </summary>
		internal string ReconstructExtraData(string data)
		{
			return WebAppCommonST.ReconstructExtraData(data);
		}

		/// <summary>
		/// Also unlocked; the inner method creates its own AppDB and uses none of the cached
		/// dictionaries.
		/// </summary>
		internal List<Tizen.TV.DownloadableApplications.DownloadableApp> InstalledAppList()
		{
			return WebAppCommonST.InstalledAppList();
		}

        private class WebAppCommonST : IConfigIntListener
        {
            /// <summary>
            /// Appended to DB.PATH_DATA; the file holds the persisted table that maps each store ID
            /// to its other IDs.
            /// </summary>
            private static readonly string FILE_CACHE = "/webapps.txt";
            /// <summary>
            /// Shared by all of this class's instance lookups; InstalledAppList creates a separate
            /// instance instead.
            /// </summary>
            private static Tizen.TV.DownloadableApplications.AppDB appDB = new Tizen.TV.DownloadableApplications.AppDB();

            /// <summary>
            /// Runtime state for one store ID: the last known USB and lock flags, plus the
            /// listeners to notify. It is not persisted.
            /// </summary>
            class WebAppInfo
            {
                public bool                                     isUSBApp      = false;
                public bool                                     islocked      = false;
                /// <summary>
                /// Weak references, so registering does not keep a listener alive; dead entries are
                /// skipped when dispatching and pruned by UnregisterListener.
                /// </summary>
                public List<WeakReference<IChangedWebAppListener>> listHandler = new List<WeakReference<IChangedWebAppListener>>();
            }
            /// <summary>
            /// The IDs persisted for one store ID; a field left empty by one lookup can be filled
            /// in by a later one (see UpdateCache).
            /// </summary>
            class OtherIds
            {
                public string packageName;
                public string nativeId;
                public string applicationId;

                public OtherIds()
                {

                }

                public OtherIds(string packageName, string nativeId, string applicationId)
                {
                    this.packageName   = packageName;
                    this.nativeId      = nativeId;
                    this.applicationId = applicationId;
                }
            }

            /// <summary>
            /// Reads the file written by OnSaveOnMainThread: a version line, then four lines per
            /// entry (store ID, package name, native ID, application ID). It then rebuilds both
            /// direction maps from that table. It runs from the constructor after the field
            /// initializers, so the dictionaries already exist. Any failure, such as a missing file
            /// or a repeated store ID that makes Add throw, deletes the file and starts with an
            /// empty table.
            /// </summary>
            protected void Load()
            {
                using (new CheckTime("WebAppCommon:Load"))
                {
                    try
                    {
                        Dictionary<string, OtherIds> webAppInfos = new Dictionary<string, OtherIds>();
                        using (FSStreamReader streamReader = new FSStreamReader(DB.PATH_DATA + FILE_CACHE))
                        {
                            string newClassVersion = streamReader.ReadLine();
                            // The version line is read and matched, but no case changes how the
                            // entries are parsed.
                            switch (newClassVersion)
                            {
                                case "1":
                                    break;
                            }

                            while (!streamReader.EndOfStream())
                            {
                                string storedId     = streamReader.ReadLine();
                                string packageName  = streamReader.ReadLine();
                                string nativeId     = streamReader.ReadLine();
                                string applicationId= streamReader.ReadLine();

                                webAppInfos.Add(storedId, new OtherIds(packageName, nativeId, applicationId));
                            }
                        }
                        if (webAppInfos != null)
                        {
                            fromStoreToOthers = webAppInfos;
                        }
                        else
                        {
                            FSLogger.Error("webAppInfos is null");
                        }

                        foreach (var item in fromStoreToOthers)
                        {
                            string storedId = item.Key;
                            string packageName = item.Value.packageName;

                            // Only the first pairing is kept: if two store IDs list the same
                            // package name, the package maps to whichever store ID is enumerated
                            // first.
                            if (!fromPackageToStore.ContainsKey(packageName))
                            {
                                fromPackageToStore.Add(packageName, storedId);
                            }
                            if (!fromStoreToPackage.ContainsKey(storedId))
                            {
                                fromStoreToPackage.Add(storedId, packageName);
                            }

                            FSLogger.Debug("  PackageName:" + packageName + ", StoredId:" + storedId + ", nativeId:" + item.Value.nativeId);
                        }

                    }
                    catch (Exception e)
                    {
                        // Deleting the file means the next start reads no leftover data, and the
                        // table is rebuilt by later lookups through UpdateCache.
                        FSFile.Remove(DB.PATH_DATA + FILE_CACHE);
                        FSLogger.Error("Message:" + e.Message);
                        fromStoreToOthers = new Dictionary<string, OtherIds>();
                    }
                }
            }

            /// <summary>
            /// Coalesces writes. The first call after a save sets dirty and posts
            /// OnSaveOnMainThread at low priority; calls made before that handler runs return at
            /// once. Their changes are still written, because the handler writes the dictionary as
            /// it stands when it runs.
            /// </summary>
            protected void Save()
            {
                FSLogger.Debug($"dirty:{dirty}");
                if (dirty)
                {
                    return;
                }

                dirty = true;
                FSEventManager.Send(OnSaveOnMainThread, new FSEventManager.Object(this), FSEventManager.Priority.Low);
            }


            /// <summary>
            /// Rewrites the whole file in the format Load expects, with version "1". dirty is
            /// cleared at the end even when writing fails, so the next Save posts a fresh write.
            /// </summary>
            protected void OnSaveOnMainThread(FSEventManager.Object obj)
            {
                using (new CheckTime("OnSaveOnMainThread"))
                {
                    try
                    {
                        if (fromStoreToOthers == null)
                        {
                            dirty = false;
                            throw new Exception("fromStoreToOthers should not be null.");
                        }

                        using (FSStreamWriter streamWriter = new FSStreamWriter(DB.PATH_DATA + FILE_CACHE))
                        {
                            streamWriter.WriteLine("1");
                            foreach (var item in fromStoreToOthers)
                            {
                                streamWriter.WriteLine(item.Key);
                                streamWriter.WriteLine(item.Value.packageName);
                                streamWriter.WriteLine(item.Value.nativeId);
                                streamWriter.WriteLine(item.Value.applicationId);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.Error("MESSAGE:" + e.Message);
                    }
                }

                dirty = false;
            }

            /// <summary>
            /// Listener and flag state per store ID, filled by RegisterListener and LockStatus; the
            /// notifiers read it.
            /// </summary>
            private Dictionary<string, WebAppInfo> infoStore = new Dictionary<string, WebAppInfo>();
            /// <summary>
            /// The persisted table; it backs the native and application ID caches and is the source
            /// for rebuilding the two maps below on Load.
            /// </summary>
            private Dictionary<string, OtherIds>   fromStoreToOthers = new Dictionary<string, OtherIds>();
            /// <summary>
            /// Kept in sync with fromStoreToPackage by UpdateCache, which replaces the entry for
            /// the given key in each direction.
            /// </summary>
            private Dictionary<string, string>     fromPackageToStore = new Dictionary<string, string>();
            private Dictionary<string, string>     fromStoreToPackage = new Dictionary<string, string>();
            /// <summary>
            /// Store ID to app ID cache filled by GetAppId; it lives in memory only and is never
            /// written to the file.
            /// </summary>
            private Dictionary<string, string>     fromStoreToApp = new Dictionary<string, string>();
            /// <summary>
            /// True while a save is queued but has not run yet; see Save.
            /// </summary>
            private bool                           dirty = false;
            /// <summary>
            /// Platform application info cache. GetInstalledApp keys it by app ID;
            /// LoadInstalledAppAsync keys it by the package names taken from fromPackageToStore.
            /// </summary>
            private Dictionary<string, Tizen.Applications.ApplicationInfo>   dicAppInfo = new Dictionary<string, Tizen.Applications.ApplicationInfo>();

            /// <summary>
            /// Load runs synchronously, so the ID maps are ready before the constructor returns.
            /// The platform-info warm-up runs on its own thread, so construction does not wait for
            /// it. Finally the instance registers for USB_DEVICE config changes, which are handled
            /// by OnChange.
            /// </summary>
            public WebAppCommonST()
            {
                Load();

                Thread thread = new Thread((unused) => LoadInstalledAppAsync());
                thread.Start();
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.USB_DEVICE, this);
            }

            ~WebAppCommonST()
            {
            }

            /// <summary>
            /// Only USB_DEVICE is registered in the constructor; any other key throws.
            /// </summary>
            public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
            {
                switch (key)
                {
                    case FSConfigAdapter.IntKey.USB_DEVICE:
                        // A USB change triggers both checks: USB apps' existence is re-evaluated
                        // synchronously, and lock state is re-queried on a background thread.
                        OnChangedUSBApp(key, changedValue);
                        OnChangedLockApp(key, changedValue);
                        break;
                    default:
                        throw new Exception($"Unknown key:{key}");
                }
            }

            /// <summary>
            /// Listeners are collected under the lock and called only after it is released, so
            /// callbacks do not run while holding the monitor the background workers need. isExist
            /// is computed per store ID, but the callback takes no arguments.
            /// </summary>
            public void OnWASIconUpdated()
            {
                FSLogger.Debug("");
                List<AppObj> listObj = new List<AppObj>();
				lock (this)
				{
					foreach (var item in infoStore)
					{
                        string storeId  = item.Key;
                        bool   isExist  = FSWebApp.CheckExistApp(storeId);

                        FSLogger.Debug($"============> isExist:{isExist}");

                        foreach (var itemHandler in item.Value.listHandler)
                        {
                            IChangedWebAppListener listener = null;
                            itemHandler.TryGetTarget(out listener);
                            if (listener != null)
                            {
                                listObj.Add(new AppObj(listener, storeId, isExist));
                            }
                        }
                    }
                }

                foreach (AppObj item in listObj)
                {
                    item.listener.OnWASIconUpdated();
                }
            }

            internal bool AddToHomeByStoreId(string storeId)
            {
                try
                {
                    FSLogger.Debug("AddToHomeByStoreId :" + storeId);
                    string componentId = "";

                    // The browser uses its own ID as the component ID; every other store ID is
                    // turned into a web-app component ID.
                    if (storeId == "org.tizen.browser")
                    {
                        componentId = storeId;
                    }
                    else
                    {
                        componentId = Component.ComponentID(CompWebApp.CLASS_ID, storeId);
                    }

                    AppListManager manager = new AppListManager(null);

                    // Returns false without touching preview data when the component is already on
                    // the home list, so a second add does nothing.
                    if (manager.CheckComponent(componentId))
                    {
                        return false;
                    }


                    string title, focusedIcon, unfocusedIcon, extraData;
                    // FSWebApp.AddToHome supplies the title and both icons; extraData is not used
                    // further here.
                    FSWebApp.AddToHome(storeId, out title, out focusedIcon, out unfocusedIcon, out extraData);

                    PreviewManager preview = PreviewManager.GetInstance();
                    
                    // In each branch below, only the final preview.Set passes true as its last
                    // argument.
                    preview.Set(storeId, "focused_icon", focusedIcon, false);
                    preview.Set(storeId, "unfocused_icon", unfocusedIcon, false);
                    preview.Set(storeId, "stored_id", storeId, false);

                    // for 202001 universal guide app 
                    if (storeId == "3201710015067")
                    {
                        FSLogger.Debug("this is universal guide -> auto insert component");
                        // For this one store ID, the title is set without the final flag and
                        // fixed_position is set. The component is then inserted and focused
                        // directly instead of being appended through AddComponent.
                        preview.Set(storeId, "title", title ,false);
                        preview.Set(storeId, "fixed_position", "true", true);
                        
                        Component c = manager.InsertComponent(null, componentId);
                        if( c!= null )
                        {
                            c.SetFocus();
                        }
                    }
                    else
                    {
                        preview.Set(storeId, "title", title, true);
                        manager.AddComponent(componentId, true);
                    }

                    return true;
                }
                catch (Exception e)
                {
                    // Any failure in the lookups or home-list calls is logged and reported as
                    // false.
                    FSLogger.Error(e);
                    return false;
                }
            }

            /// <summary>
            /// Unlike the other notifiers, this one calls listeners while the caller still holds
            /// the monitor, because the wrapper has taken the lock. Store IDs with no entry in
            /// infoStore are ignored.
            /// </summary>
            public void OnChangedSetupPreivew(string storeId)
            {
                FSLogger.Debug("storeId:" + storeId);
                if (this.infoStore.ContainsKey(storeId))
                {
                    foreach (var item in infoStore[storeId].listHandler)
                    {
                        IChangedWebAppListener listener = null;
                        item.TryGetTarget(out listener);
                        FSLogger.Debug("change");
                        if (listener != null)
                        {                 
                            listener.OnChangedSetupPreview(storeId);
                        }
                    }
                }
            }

            /// <summary>
            /// Only entries whose cached isUSBApp is true are considered; changedValue is only
            /// logged. Each listener receives whether FSWebApp.CheckExistApp finds the app now,
            /// captured in AppObj.flag, and is called after the lock is released.
            /// </summary>
            private void OnChangedUSBApp(FSConfigAdapter.IntKey key, int changedValue)
            {
                List<AppObj> listObj = new List<AppObj>();
                FSLogger.Debug($"changedValue:{changedValue}");

                lock (this)
                {
                    foreach (var item in this.infoStore)
                    {
                        var storeId = item.Key;
                        var flag    = item.Value.isUSBApp;

                        FSLogger.Debug($"item.Value.isUSBApp:{item.Value.isUSBApp}");
                        if (flag == false)
                        {
                            continue;
                        }

                        bool isExist = FSWebApp.CheckExistApp(storeId);

                        FSLogger.Debug($"============> isExist:{isExist}");

                        foreach (var itemHandler in item.Value.listHandler)
                        {
                            IChangedWebAppListener listener = null;
                            itemHandler.TryGetTarget(out listener);
                            if (listener != null)
                            {
                                listObj.Add(new AppObj(listener, storeId, isExist));
                            }
                        }
                    }
                }

                foreach (AppObj item in listObj)
                {
                    item.listener.OnChangedUSBApp(item.storeId, item.flag);
                }
            }

            /// <summary>
            /// Takes a shallow copy of infoStore under the lock, so the worker can enumerate it
            /// while new store IDs are registered. The WebAppInfo objects are shared, so flag
            /// updates land in the live entries.
            /// </summary>
            private async void OnChangedLockApp(FSConfigAdapter.IntKey key, int changedValue)
            {
                FSLogger.Debug($"changedValue:{changedValue}");
                Dictionary<string, WebAppInfo> dic;
                lock (this)
                {
                    dic = new Dictionary<string, WebAppInfo>(this.infoStore);
                }
                new Thread(() =>
                {
                    foreach (var item in dic)
                    {
                        var storeId = item.Key;
                        var flag = false;
                        // Queried before taking the lock, so the monitor is not held during the
                        // call; the compare and update then happen under the lock.
                        flag = FSWebApp.IsLocked(storeId);
                        List<WeakReference<IChangedWebAppListener>> handlers;
                        lock (this)
                        {
                            FSLogger.Debug($"storeId:{storeId}, flag:{flag} / item.Value.islocked:{item.Value.islocked}");
                            // Only changes are notified: a cached false that is now true sets
                            // islocked and notifies, while a cached true that is still true is
                            // skipped.
                            if (item.Value.islocked == flag)
                            {
                                continue;
                            }
                            item.Value.islocked = flag;
                            // The handler list is copied under the lock and enumerated outside it,
                            // because RegisterListener and UnregisterListener modify the original.
                            handlers = new List<WeakReference<IChangedWebAppListener>>(item.Value.listHandler);
                        }

                        foreach (var i in handlers)
                        {
                            IChangedWebAppListener listener = null;
                            i.TryGetTarget(out listener);

                            if (listener != null)
                            {
                                // Each notification is posted through FSEventManager instead of
                                // being called on this worker thread. storeId and flag are
                                // per-iteration locals, so each posted callback sees its own
                                // values.
                                FSEventManager.Send((FSEventManager.Object o) =>
                                {
                                    listener.OnChangedLockApp(storeId, flag);
                                }, null, FSEventManager.Priority.Low);
                            }
                        }
                    }
                }).Start();
            }

            /// <summary>
            /// Answers from the cached flag when the store ID has an entry. Otherwise it creates an
            /// entry with no listeners and fills the flag from FSWebApp.IsLocked. Because that
            /// entry now exists, a later RegisterListener for this store ID takes the
            /// existing-entry path and starts no background refresh. Null or empty IDs give false;
            /// other failures are logged and rethrown.
            /// </summary>
            public bool LockStatus(string storeId)
            {
                try
                {
                    FSLogger.Debug("storeId:" + storeId);
                    if (string.IsNullOrEmpty(storeId))
                    {
                        FSLogger.Debug("store id is null or empty!");
                        return false;
                    }

                    if (this.infoStore.ContainsKey(storeId))
                    {
                        return this.infoStore[storeId].islocked;
                    }

                    FSLogger.Debug("new key");
                    this.infoStore.Add(storeId, new WebAppInfo());
                    this.infoStore[storeId].islocked = FSWebApp.IsLocked(storeId);
                    return this.infoStore[storeId].islocked;
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    throw e;
                }
            }

            /// <summary>
            /// Registering the same listener twice stores two references, so it is notified twice.
            /// For a new store ID the flags start out false, and a lazy job queries the real lock
            /// and USB state off the caller's thread.
            /// </summary>
            public void RegisterListener(string storeId, IChangedWebAppListener listener)
            {
                if (string.IsNullOrEmpty(storeId))
                {
                    FSLogger.Debug("packageName is null or empty");
                    return;
                }

                FSLogger.Debug($"storeId:{storeId}, listener:{listener}");

                if (this.infoStore.ContainsKey(storeId))
                {
                    FSLogger.Debug("exist");
                    this.infoStore[storeId].listHandler.Add(new WeakReference<IChangedWebAppListener>(listener));
                }
                else
                {
                    FSLogger.Debug("new register");
                    this.infoStore[storeId] = new WebAppInfo();
                    this.infoStore[storeId].islocked    = false;
                    this.infoStore[storeId].isUSBApp    = false;
                    this.infoStore[storeId].listHandler.Add(new WeakReference<IChangedWebAppListener>(listener));

                    var job = new DelegateJob(oo =>
                    {
                        using (var checkTime = new CheckTime("Task.IsLocked"+storeId))
                        {
                            bool flagLocked = false;
                            bool flagUsbApp = false;
                            // Each platform query runs outside the lock, and its result is
                            // compared and stored under the lock, so the comparison is made
                            // against any value OnChangedLockApp wrote in the meantime.
                            var locked  = FSWebApp.IsLocked(storeId);
                            lock (this)
                            {
                                if(this.infoStore[storeId].islocked != locked)
                                {
                                    this.infoStore[storeId].islocked = locked;
                                    flagLocked = true;
                                }
                            }
                            checkTime.Check();
                            
                            var usbapp  = FSWebApp.IsUSBApp(storeId);
                            lock (this)
                            {
                                if(this.infoStore[storeId].isUSBApp != usbapp)
                                {
                                    this.infoStore[storeId].isUSBApp = usbapp;
                                    flagUsbApp = true;
                                }
                            }
                            checkTime.Check();

                            // Only changed flags are reported. For example, locked true and usbapp
                            // false against the false defaults sets only flagLocked, so listeners
                            // get OnChangedLockApp(storeId, true) and no USB call.
                            if (flagLocked || flagUsbApp)
                            {
                                FSEventManager.Send((FSEventManager.Object o) =>
                                {
                                    using (new CheckTime("ProcessLockEvent:" + storeId))
                                    {
                                        List<WeakReference<IChangedWebAppListener>> list = null;
                                        lock (this)
                                        {
                                            if (this.infoStore.ContainsKey(storeId))
                                            {
                                                // The snapshot is taken when the posted event runs,
                                                // so listeners registered between the job and the
                                                // dispatch are notified as well.
                                                list = new List<WeakReference<IChangedWebAppListener>>(this.infoStore[storeId].listHandler);
                                            }
                                        }

                                        foreach (var item in list)
                                        {
                                            IChangedWebAppListener listener = null;
                                            item.TryGetTarget(out listener);

                                            if (listener != null)
                                            {
                                                FSLogger.Debug($"StoreId[{storeId}] = locked:{locked}, usbapp:{usbapp}");
                                                if(flagLocked)
                                                    listener.OnChangedLockApp(storeId, locked);
                                                if(flagUsbApp)
                                                    listener.OnChangedUSBApp(storeId, usbapp);
                                            }
                                        }
                                    }
                                }, null, FSEventManager.Priority.Low);
                            }
                        }
                    });
                    FSLazyThread.RegisterJob(job);
                }
            }

            /// <summary>
            /// Removes references for which Ext.Get yields the given listener, then in a second
            /// pass those for which it yields null. The store ID's entry and its flags stay in
            /// infoStore.
            /// </summary>
            public void UnregisterListener(string storeId, IChangedWebAppListener listener)
            {
                FSLogger.Debug($"storeId:{storeId}, listener:{listener}");

                if (this.infoStore.ContainsKey(storeId))
                {
                    this.infoStore[storeId].listHandler.RemoveAll(item =>
                        Ext.Get(item) == listener);
                    this.infoStore[storeId].listHandler.RemoveAll(item =>
                        Ext.Get(item) == null);
                }
            }

            /// <summary>
            /// Records a package and store ID pair in both direction maps and in the persisted
            /// table, then schedules a save. Empty IDs are rejected, and a package name equal to
            /// its store ID is not stored. An empty nativeId or applicationId leaves the existing
            /// value: an entry with native ID "N" updated with ("p","s","","A") keeps "N" and gains
            /// "A".
            /// </summary>
            private void UpdateCache(string packageName, string storedId, string nativeId = "", string applicationId = "")
            {
                FSLogger.Debug("UpdateCache: packageName:" + packageName + ", storedId:" + storedId + ", nativeId:" + nativeId + ", applicationId:" + applicationId);
                try
                {
                    if (string.IsNullOrEmpty(storedId) || string.IsNullOrEmpty(packageName))
                    {
                        FSLogger.Error("storedId or packageName should not be null");
                        return;
                    }

                    if (packageName.Equals(storedId))
                    {
                        FSLogger.Debug("packageName:" + packageName + " / storedId:" + storedId + " <- same!! return");
                        return;
                    }

                    // Remove followed by Add replaces an existing mapping; Add alone would throw
                    // on the duplicate key.
                    if (fromPackageToStore.ContainsKey(packageName))
                    {
                        fromPackageToStore.Remove(packageName);
                    }
                    fromPackageToStore.Add(packageName, storedId);

                    if (fromStoreToPackage.ContainsKey(storedId))
                    {
                        fromStoreToPackage.Remove(storedId);
                    }
                    fromStoreToPackage.Add(storedId, packageName);

                    //other ids
                    if (fromStoreToOthers.ContainsKey(storedId) == false)
                    {
                        FSLogger.Debug("Add new cache " + storedId);
                        OtherIds otherids = new OtherIds();
                        fromStoreToOthers.Add(storedId, otherids);
                    }

                    fromStoreToOthers[storedId].packageName = packageName;

                    if (string.IsNullOrEmpty(nativeId) == false)
                    {
                        fromStoreToOthers[storedId].nativeId = nativeId;
                    }

                    if (string.IsNullOrEmpty(applicationId) == false)
                    {
                        fromStoreToOthers[storedId].applicationId = applicationId;
                    }

                    Save();

                }
                catch(Exception e)
                {
                    FSLogger.Error(e);
                }
            }

            /// <summary>
            /// Checks the cache first. On a miss it resolves the package to its first UI
            /// application, then to the app database entry, then to the store ID, and caches the
            /// pair. A package that the platform or the database cannot resolve returns false.
            /// </summary>
            public bool GetStoredId(string packageName, ref string storedId)
            {
                using (new CheckTime("GetStoredId"))
                {
                    if (fromPackageToStore.ContainsKey(packageName))
                    {
                        storedId = fromPackageToStore[packageName];
                        FSLogger.Debug("packageId:" + packageName + "->storeId:" + storedId);
                        
                        return true;
                    }

                    try
                    {
                        var app = Tizen.Applications.PackageManager.GetPackage(packageName);
                        // Only the first UI application of the package is considered.
                        var app2 = app?.GetApplications(Tizen.Applications.ApplicationType.Ui)?.FirstOrDefault();
                        var storeapp = appDB.GetDownloadableApp(app2?.ApplicationId);
                        storedId = storeapp?.StoreId;

                        FSLogger.Debug("ApplicationId: " + app2?.ApplicationId + " /storedId: " + storedId);
                        FSLogger.Debug("PackageName:" + app2?.PackageId);

                        UpdateCache(packageName, storedId, "", "");
                    }
                    catch (Tizen.TV.DownloadableApplications.DownLoadableAppException e)
                    {
                        FSLogger.Error(e);
                        return false;
                    }
                    catch(Exception e)
                    {
                        FSLogger.Error("Can't find '" + packageName + "' :" + e.Message);
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// A cached but empty package name is logged and falls through to the database lookup
            /// instead of being returned. The database path maps store ID to app ID to downloadable
            /// app to package name. DownLoadableAppException means the app is not installed yet and
            /// gives false.
            /// </summary>
            public bool GetPackageName(string storedId, ref string packageName)
            {
                if (fromStoreToPackage.ContainsKey(storedId))
                {
                    packageName = fromStoreToPackage[storedId];
                    FSLogger.Debug("storeId:" + storedId + "->packageName:" + packageName);

                    if(string.IsNullOrEmpty(packageName))
                    {
                        FSLogger.Exception(new Exception("packageName should not be null"));
                    }
                    else
                    {
                        return true;
                    }
                }

                try
                {
                    FSLogger.Debug("stored id [" + storedId+ "]");
                    packageName = appDB.GetAppId(storedId);
                    FSLogger.Debug("AppId:" + packageName);

                    var app = appDB.GetDownloadableApp(packageName);
                    packageName = app.PackageName;

                    FSLogger.Debug("PackageName: " + packageName);

                    if(string.IsNullOrEmpty(packageName))
                    {
                        FSLogger.Exception(new Exception("packageName should not be null"));
                        return false;
                    }

                    UpdateCache(packageName, storedId, "",  "");
                    FSLogger.Debug("After UpdateCache");
                }
                catch(Tizen.TV.DownloadableApplications.DownLoadableAppException e)
                {
                    FSLogger.Error("Apps is not installed yet : " + e.Message);
                    return false;
                }
                catch (Exception e)
                {
                    FSLogger.Error("MESSAGE : " + e.Message);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Returns the cached native ID when it is non-empty. Otherwise it resolves the
            /// platform application info for the store ID, reads the native ID from a fixed
            /// metadata key, and caches it together with the package ID. A store ID that resolves
            /// to no installed app gives false.
            /// </summary>
            public bool GetNativeId(string storedId, ref string nativeId)
            {
                if (fromStoreToOthers.ContainsKey(storedId))
                {
                    if (string.IsNullOrEmpty(fromStoreToOthers[storedId].nativeId) == false)
                    {
                        nativeId = fromStoreToOthers[storedId].nativeId;
                        FSLogger.Debug("cache : storeId:" + storedId + "->nativeId:" + nativeId);

                        return true;
                    }
                }

                try
                {
                    FSLogger.Debug("stored id [" + storedId + "]");

                    var applicationInfo = GetInstalledApplicationByStoreId(storedId);
                    if(applicationInfo == null)
                    {
                        FSLogger.Error("stored id " + storedId + "'s GetInstalledApplicationByStoreId is null ");
                        return false;
                    }

                    if (applicationInfo.Metadata.ContainsKey("http://quavilor.com/tv/metadata/nativeID"))
                    {
                        nativeId = applicationInfo.Metadata["http://quavilor.com/tv/metadata/nativeID"];
                        FSLogger.Debug("nativeID:" + nativeId);
                        FSLogger.Debug("PackageId:" + applicationInfo.PackageId);

                        if (string.IsNullOrEmpty(applicationInfo.PackageId))
                        {
                            FSLogger.Exception(new Exception("applicationInfo.PackageId is null"));
                        }
                        UpdateCache(applicationInfo.PackageId, storedId, nativeId, "");
                        FSLogger.Debug("After UpdateCache");
                    }
                }
                catch(Exception e)
                {
                    FSLogger.Error("MESSAGE : " + e.Message);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Follows the same cache-then-lookup pattern as GetNativeId, but the value is the
            /// platform application ID, stored in the applicationId slot of the persisted entry.
            /// </summary>
            public bool GetApplicationId(string storedId, ref string applicationId)
            {
                if (fromStoreToOthers.ContainsKey(storedId))
                {
                    if (string.IsNullOrEmpty(fromStoreToOthers[storedId].applicationId) == false)
                    {
                        applicationId = fromStoreToOthers[storedId].applicationId;
                        FSLogger.Debug("cache : storeId:" + storedId + "->applicationId:" + applicationId);

                        return true;
                    }
                }

                try
                {
                    FSLogger.Debug("stored id [" + storedId + "]");

                    var applicationInfo = GetInstalledApplicationByStoreId(storedId);

                    if (applicationInfo != null)
                    {
                        applicationId = applicationInfo.ApplicationId;
                        FSLogger.Debug("applicationId:" + applicationId);
                        FSLogger.Debug("PackageId:" + applicationInfo.PackageId);

                        if (string.IsNullOrEmpty(applicationInfo.PackageId))
                        {
                            FSLogger.Exception(new Exception("applicationInfo.PackageId is null"));
                        }

                        UpdateCache(applicationInfo.PackageId, storedId, "", applicationId);
                        FSLogger.Debug("After UpdateCache");
                    }
                }
                catch(Exception e)
                {
                    FSLogger.Error("MESSAGE : " + e.Message);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Cache-only variant: it reads just the table loaded from the file and updated during
            /// this session, never the platform or the database, and returns false on a miss or an
            /// empty value.
            /// </summary>
            public bool GetNativeIdFromSavefile(string storedId, ref string nativeId)
            {
                if (fromStoreToOthers.ContainsKey(storedId))
                {
                    if (string.IsNullOrEmpty(fromStoreToOthers[storedId].nativeId) == false)
                    {
                        nativeId = fromStoreToOthers[storedId].nativeId;
                        FSLogger.Debug("cache : storeId:" + storedId + "->nativeId:" + nativeId);

                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Same cache-only rule as GetNativeIdFromSavefile, applied to application IDs.
            /// </summary>
            public bool GetApplicationIdFromSavefile(string storedId, ref string applicationId)
            {
                if (fromStoreToOthers.ContainsKey(storedId))
                {
                    if (string.IsNullOrEmpty(fromStoreToOthers[storedId].applicationId) == false)
                    {
                        applicationId = fromStoreToOthers[storedId].applicationId;
                        FSLogger.Debug("cache : storeId:" + storedId + "->applicationId:" + applicationId);

                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Resolves through the app database only and caches successes in fromStoreToApp for
            /// the life of the process. Failures are not cached, so an app that is not installed
            /// yet is looked up again on the next call.
            /// </summary>
            public bool GetAppId(string storeId, ref string appId)
            {
                if (fromStoreToApp.ContainsKey(storeId))
                {
                    appId = fromStoreToApp[storeId];

                    return true;
                }
                try
                {
                    FSLogger.Debug("store id : " + storeId);
                    appId = appDB.GetAppId(storeId);
                    FSLogger.Debug("AppId:" + appId);
                    fromStoreToApp[storeId] = appId;
                }
                catch (Tizen.TV.DownloadableApplications.DownLoadableAppException e)
                {
                    FSLogger.Debug("Apps is not installed yet : " + e.Message);
                    return false;
                }
                catch (Exception e)
                {
                    FSLogger.Debug("MESSAGE : " + e.Message);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// isNumeric becomes true only when long.Parse throws, for example for "org.app.x", and
            /// such IDs are resolved as package names through GetStoredId. IDs that parse, such as
            /// "123" or "0123", are treated as store IDs and go to GetPackageName.
            /// </summary>
            public bool Check(string id, ref string packageName, ref string storedId)
            {
                bool isNumeric = false;
                try
                {
                    if (long.Parse(id).ToString() == id)
                    {
                        FSLogger.Debug("AAAAA : " + id);
                    }
                }
                catch(Exception)
                {
                    isNumeric = true;
                }

                if (isNumeric)
                {
                    if (GetStoredId(id, ref storedId))
                    {
                        packageName = id;
                        return true;
                    }

                    return false;
                }

                if (GetPackageName(id, ref packageName))
                {
                    storedId = id;
                    return true;
                }

                // When neither lookup succeeds, storedId falls back to id unless the caller
                // already supplied a value, and false is returned.
                if (string.IsNullOrEmpty(storedId))
                {
                    storedId = id;
                }

                FSLogger.Debug($"ID:{id} is not packageName and storedId");

                return false;
            }

            /// <summary>
            /// Gives null when the store ID cannot be resolved to a package or an application ID.
            /// The application ID is then used for the platform lookup.
            /// </summary>
            public Tizen.Applications.ApplicationInfo GetInstalledApplicationByStoreId(string storeId)
            {
                string packageName = "";
                string appId = "";
                // GetPackageName runs first and may fill the package caches as a side effect.
                // GetAppId runs only if it succeeds, and its app ID drives the platform lookup.
                if (GetPackageName(storeId, ref packageName) && GetAppId(storeId, ref appId))
                {
                    return GetInstalledApp(appId);
                }

                return null;
            }

            /// <summary>
            /// Caches each result in dicAppInfo. A lookup that throws is logged, not cached, and
            /// gives null, so it is attempted again on the next call. Entries that
            /// LoadInstalledAppAsync stored under package names are also served when a caller
            /// passes that same string.
            /// </summary>
            public Tizen.Applications.ApplicationInfo GetInstalledApp(string appId)
            {
                Tizen.Applications.ApplicationInfo app = null;
                try
                {
                    if(!dicAppInfo.ContainsKey(appId))
                    {
                        FSLogger.Debug("GetInstalledApplication  " + appId + " ");
                        dicAppInfo[appId] = Tizen.Applications.ApplicationManager.GetInstalledApplication(appId);
                    }
                    
                    app = dicAppInfo[appId];
                    FSLogger.Debug("GetInstalledApplication  " + appId + "  " + app.PackageId);
                }
                catch(Exception e)
                {
                    FSLogger.Error(e);
                    return null;
                }

                return app;
            }

            /// <summary>
            /// Snapshot of one pending notification, built under the lock and dispatched after the
            /// lock is released.
            /// </summary>
            class AppObj
            {
                public IChangedWebAppListener listener;
                public string storeId;
                public bool flag;
                public AppObj(IChangedWebAppListener listener, string storeId ,bool flag)
                {
                    this.listener = listener;
                    this.storeId = storeId;
                    this.flag = flag;
                }
            }

			/// <summary>
			/// If the input's extra_data holds JSON text with a non-empty type, that text is
			/// replaced by the parsed object and type is copied to the top level. For example,
			/// {"extra_data":"{\"type\":\"t\"}"} becomes {"extra_data":{"type":"t"},"type":"t"}. An
			/// extra_data that is already an object also qualifies, because its ToString text
			/// parses the same way.
			/// </summary>
			public static string ReconstructExtraData(string data)
			{
				try
				{
					JObject raw = JObject.Parse(data);
					JToken jsonExtraData;
					if (raw.TryGetValue("extra_data", out jsonExtraData) && !string.IsNullOrEmpty(jsonExtraData?.ToString()))
					{
						JObject extraData = JObject.Parse(jsonExtraData.ToString());
						JToken type;
						if (extraData.TryGetValue("type", out type) && !string.IsNullOrEmpty(type?.ToString()))
						{
							// Remove followed by Add puts extra_data last in the object's property
							// order.
							raw.Remove("extra_data");
							raw.Add("extra_data", extraData);
							raw["type"] = extraData["type"];
							var reconstructed = raw.ToString();
							FSLogger.Debug($"Reconstruced Data: {reconstructed}");
							return reconstructed;
						}
						else
						{
							FSLogger.Error($"No type value: [{extraData.ToString()}]");
						}
					}
					else
					{
						FSLogger.Debug($"No valid extra_data");
					}
				}
				catch (Exception e)
				{
					FSLogger.Error($"Exception: {e}");
				}

				// A parse failure, a missing or empty extra_data, or a missing type returns the
				// input unchanged.
				return data;
			}

			/// <summary>
			/// Uses its own AppDB and returns null when listing fails, so callers must handle null.
			/// </summary>
			public static List<Tizen.TV.DownloadableApplications.DownloadableApp> InstalledAppList()
			{
				try
				{
					using (new CheckTime("GetAppList"))
					{
						Tizen.TV.DownloadableApplications.AppDB manager = new Tizen.TV.DownloadableApplications.AppDB();

						return manager.GetAppList(Tizen.TV.DownloadableApplications.APPFeature.ALL, Tizen.TV.DownloadableApplications.APPViewMode.HOME);
					}
				}
				catch (Tizen.TV.DownloadableApplications.DownLoadableAppException e)
				{
					FSLogger.Error("Failed to GetAppList: " + e.Message);
				}
				catch (Exception e)
				{
					FSLogger.Exception(e);
				}
				
				return null ;
			}

			/// <summary>
			/// Fills dicAppInfo for every package name in fromPackageToStore when the thread
			/// starts; after Load, those are the names from the cache file. Names are copied under
			/// the lock, each platform query runs outside it, and only the store is done under it,
			/// so other threads wait on the monitor only briefly. Names already cached are skipped,
			/// and failures are logged and left uncached.
			/// </summary>
			private void LoadInstalledAppAsync()
			{
                List<string> packageList = new List<string>();

                lock (this)
                {
                    foreach (var item in this.fromPackageToStore)
                    {
                        packageList.Add(item.Key);
                    }
                }

                foreach(var item in packageList)
                {
                    bool needUpdate = false;
                    lock(this)
                    {
                        if(dicAppInfo.ContainsKey(item) == false)
                            needUpdate = true;
                    }
                    if(needUpdate)
                    {
                        Tizen.Applications.ApplicationInfo info = null;
                        try
                        {
                            info = Tizen.Applications.ApplicationManager.GetInstalledApplication(item);
                        }
                        catch(Exception e)
                        {
                            FSLogger.Error(e);
                        }

                        if(info != null)
                        {
                            lock(this)
                            {
                                dicAppInfo[item] = info;
                            }
                        }
                    }
                }
			}
        }
    }
}
