/*
 * Keeps per-store-id state for web apps and caches the mappings between store ids, package names,
 * native ids, application ids and app ids, with the store-keyed part saved as JSON under
 * DB.PATH_DATA. The public class is a reference-counted front: the first instance builds the
 * single nested WebAppCommonST, later instances share it, and each instance method takes a lock on
 * that shared object and forwards to it. The nested object loads the file cache when built and
 * registers for WebAppChanged config notifications. It hands those notifications to weakly held
 * listeners grouped by store id. Lookups check the in-memory dictionaries first, then fall back to
 * AppDB, the package manager or the application manager, and write what they find back through
 * UpdateCache, which queues a save onto the main thread.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tizen.Applications;
using Tizen.TV.DownloadableApplications;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    /// <summary>
    /// Every FSWebAppCommon instance works on the same WebAppCommonST, so state such as registered
    /// listeners and cached ids is seen by all holders of any instance.
    /// </summary>
    public class FSWebAppCommon : Singleton<FSWebAppCommon>
    {
        /// <summary>
        /// Shared by all instances. It is non-null only while refcnt is above zero, so the
        /// forwarding methods below depend on at least one live instance.
        /// </summary>
        static WebAppCommonST singleton = null;
        static int refcnt = 0;
        /// <summary>
        /// Guards only refcnt and the reassignment of singleton; the forwarding methods serialize
        /// their calls by locking the singleton object itself instead.
        /// </summary>
        static object autolock = new object();
        /// <summary>
        /// The first construction builds WebAppCommonST, which reads the cache file and subscribes
        /// to config changes; later constructions only bump the count. Example: three instances
        /// created in a row give one WebAppCommonST and refcnt 3.
        /// </summary>
        public FSWebAppCommon()
        {
            lock (autolock)
            {
                if (refcnt == 0)
                {
                    singleton = new WebAppCommonST();
                }
                refcnt++;
            }
        }
        /// <summary>
        /// Runs on the finalizer thread when an instance is collected, not at a fixed point. When
        /// the last one goes, the shared object is released, and the next construction builds a
        /// fresh one that reloads from the cache file.
        /// </summary>
        ~FSWebAppCommon()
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
        /// <summary>
        /// Forwarding under lock(singleton) uses the same monitor as the nested class's own
        /// lock(this), because they are the same object, so registration cannot interleave with a
        /// notification pass.
        /// </summary>
        public void RegisterListenerByStoreId(string storedId, IChangedWebAppListener _listener)
        {
            lock (singleton)
            {
                singleton.RegisterListener(storedId, _listener);
            }
        }
        public void UnregisterListenerByStoreId(string storedId, IChangedWebAppListener _listener)
        {
            lock (singleton)
            {
                singleton.UnregisterListener(storedId, _listener);
            }
        }
        /// <summary>
        /// On success storedId gets the store id. On a false return it may be left unchanged or
        /// already set to null by the database path.
        /// </summary>
        public bool GetStoredId(string packageName, ref string storedId)
        {
            lock (singleton)
            {
                return singleton.GetStoredId(packageName, ref storedId);
            }
        }

        public bool GetPackageName2(string storeId, ref string packageName)
        {
            lock (singleton)
            {
                return singleton.GetPackageName(storeId, ref packageName);
            }
        }

        public bool GetNativeId(string storeId, ref string nativeId)
        {
            lock (singleton)
            {
                return singleton.GetNativeId(storeId, ref nativeId);
            }
        }

        public bool GetApplicationId(string storeId, ref string applicationId)
        {
            lock (singleton)
            {
                return singleton.GetApplicationId(storeId, ref applicationId);
            }
        }

        public bool GetNativeIdFromSavefile(string storeId, ref string nativeId)
        {
            lock (singleton)
            {
                return singleton.GetNativeIdFromSavefile(storeId, ref nativeId);
            }
        }

        public bool GetApplicationIdFromSavefile(string storeId, ref string applicationId)
        {
            lock (singleton)
            {
                return singleton.GetApplicationIdFromSavefile(storeId, ref applicationId);
            }
        }

        public bool GetAppId(string storeId, ref string appId)
        {
            lock (singleton)
            {
                return singleton.GetAppId(storeId, ref appId);
            }
        }
        /// <summary>
        /// Sorts id into a package name or a store id by whether it parses as a long; see the
        /// nested Check for the cases.
        /// </summary>
        public bool Check(string id, ref string packageName, ref string storedId)
        {
            lock (singleton)
            {
                return singleton.Check(id, ref packageName, ref storedId);
            }
        }
        public ApplicationInfo GetInstalledApplicationByStoreId(string storeId)
        {
            lock (singleton)
            {
                return singleton.GetInstalledApplicationByStoreId(storeId);
            }
        }
        public ApplicationInfo GetInstalledApplication(string appId)
        {
            lock (singleton)
            {
                return singleton.GetInstalledApplication(appId);
            }
        }
        public bool LockStatus(string storedId)
        {
            lock (singleton)
            {
                return singleton.LockStatus(storedId);
            }
        }
        public void OnChangedSetupPreivew(string storedId)
        {
            lock (singleton)
            {
                singleton.OnChangedSetupPreivew(storedId);
            }
        }
        public void OnWASIconUpdated()
        {
            lock (singleton)
            {
                singleton.OnWASIconUpdated();
            }
        }
        /// <summary>
        /// Static and stateless, so it runs without taking the shared lock.
        /// </summary>
        public string ReconstructExtraData(string data)
        {
            return WebAppCommonST.ReconstructExtraData(data);
        }
        /// <summary>
        /// Returns null when the app list cannot be read, so callers must allow for null.
        /// </summary>
        public List<DownloadableApp> InstalledAppList()
        {
            return WebAppCommonST.InstalledAppList();
        }
        /// <summary>
        /// Implements IConfigIntListener so ConfigAdapter can call OnChange when the WebAppChanged
        /// value changes.
        /// </summary>
        private class WebAppCommonST : IConfigIntListener
        {
            /// <summary>
            /// Joined onto DB.PATH_DATA to give the cache file that Load reads and
            /// OnSaveOnMainThread writes.
            /// </summary>
            private static readonly string FILE_CACHE = "/webapps.txt";
            /// <summary>
            /// Static, so every WebAppCommonST shares one AppDB for its id lookups;
            /// InstalledAppList builds its own instead.
            /// </summary>
            private static AppDB appDB = new AppDB();
            /// <summary>
            /// Per-store-id state. isUSBApp is read only when the entry is created, islocked holds
            /// the last known lock state so OnChangedLockApp can spot changes, and weak references
            /// let a registered listener still be collected.
            /// </summary>
            private class WebAppInfo
            {
                public bool isUSBApp = false;
                public bool islocked = false;
                public List<WeakReference<IChangedWebAppListener>> listHandler = new List<WeakReference<IChangedWebAppListener>>();
            }
            /// <summary>
            /// The value type written to the cache file, keyed by store id. Its fields are public
            /// so Json.NET serializes and restores them by name.
            /// </summary>
            private class OtherIds
            {
                public string packageName;
                public string nativeId;
                public string applicationId;
            }
            /// <summary>
            /// Snapshot of one pending callback. Notification passes collect these under the lock
            /// and invoke them after releasing it, so callbacks never run while infoStore is being
            /// enumerated.
            /// </summary>
            private class AppObj
            {
                public IChangedWebAppListener listener;
                public string storeId;
                public bool flag;
                public AppObj(IChangedWebAppListener listener, string storeId, bool flag)
                {
                    this.listener = listener;
                    this.storeId = storeId;
                    this.flag = flag;
                }
            }
            /// <summary>
            /// Entries are added by RegisterListener or LockStatus and never removed here;
            /// UnregisterListener only trims the listener lists.
            /// </summary>
            Dictionary<string, WebAppInfo> infoStore = new Dictionary<string, WebAppInfo>();
            /// <summary>
            /// The only dictionary saved to disk. Load rebuilds fromPackageToStore and
            /// fromStoreToPackage from it.
            /// </summary>
            Dictionary<string, OtherIds> fromStoreToOthers = new Dictionary<string, OtherIds>();
            /// <summary>
            /// Kept in step with fromStoreToPackage by UpdateCache and Load.
            /// </summary>
            Dictionary<string, string> fromPackageToStore = new Dictionary<string, string>();
            Dictionary<string, string> fromStoreToPackage = new Dictionary<string, string>();
            /// <summary>
            /// Memory-only cache filled by GetAppId. It is not saved, so it starts empty after
            /// every load.
            /// </summary>
            Dictionary<string, string> fromStoreToApp = new Dictionary<string, string>();
            /// <summary>
            /// True from the moment a save is queued until it finishes, so a burst of UpdateCache
            /// calls leads to a single file write.
            /// </summary>
            bool dirty = false;

            /// <summary>
            /// A missing file, unreadable text or bad JSON all land in the catch, which deletes the
            /// cache file and leaves the maps empty or only partly filled. A file holding JSON null
            /// gives an empty dictionary through the ?? fallback.
            /// </summary>
            protected void Load()
            {
                using (new CheckTime("WebAppCommon:Load"))
                {
                    FileInfo info = new FileInfo(DB.PATH_DATA + FILE_CACHE);
                    try
                    {
                        string json = "";
                        using (CSStreamReader sr = new CSStreamReader(DB.PATH_DATA + FILE_CACHE))
                        {
                            json = sr.ReadToEnd();
                            fromStoreToOthers = JsonConvert.DeserializeObject<Dictionary<string, OtherIds>>(json) ?? new Dictionary<string, OtherIds>();
                        }
                        foreach (var item in fromStoreToOthers)
                        {
                            string storedId = item.Key;
                            string packageName = item.Value.packageName;
                            Logger.Debug(string.Format("PI:{0},SID:{1}.", packageName, storedId));
                            // The first store id seen for a package wins. Later duplicates are
                            // skipped instead of making Add throw.
                            if (fromPackageToStore.ContainsKey(packageName) == false)
                            {
                                fromPackageToStore.Add(packageName, storedId);
                            }
                            if (fromStoreToPackage.ContainsKey(storedId) == false)
                            {
                                fromStoreToPackage.Add(storedId, packageName);
                            }
                            Logger.Debug(string.Format("  PackageName:{0}, StoredId:{1}, nativeId:{2}", packageName, storedId, item.Value.nativeId));
                        }
                    }
                    catch (Exception e)
                    {
                        info.Delete();
                        Logger.Error("Message:" + e.Message);
                    }
                }
            }
            /// <summary>
            /// Posts at most one OnSaveOnMainThread while dirty is set. Example: three UpdateCache
            /// calls before the main thread runs give one write that contains all three changes.
            /// </summary>
            protected void Save()
            {
                if (dirty == false)
                {
                    dirty = true;
                    EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(OnSaveOnMainThread), new EventManager.Object(this));
                }
            }
            /// <summary>
            /// Serializes under lock(this) to get a consistent snapshot, then writes outside the
            /// lock. dirty is cleared even after a failed write, so the next Save can queue another
            /// attempt.
            /// </summary>
            protected void OnSaveOnMainThread(EventManager.Object obj)
            {
                using (new CheckTime("OnSaveOnMainThread"))
                {
                    try
                    {
                        using (CSStreamWriter sw = new CSStreamWriter(DB.PATH_DATA + FILE_CACHE))
                        {
                            string json;
                            lock (this)
                            {
                                json = JsonConvert.SerializeObject(fromStoreToOthers);
                            }
                            sw.WriteLine(json);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error("MESSAGE:" + e.Message);
                    }
                }
                dirty = false;
            }
            ~WebAppCommonST()
            {
            }

            /// <summary>
            /// Loads the cache first, then subscribes, so the maps are filled before any config
            /// callback can arrive.
            /// </summary>
            public WebAppCommonST()
            {
                Load();
                ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.WebAppChanged, this);
            }

            /// <summary>
            /// Memoizes ApplicationManager lookups by app id. Entries are never cleared, so an
            /// application looked up once keeps its first ApplicationInfo for the life of this
            /// object.
            /// </summary>
            Dictionary<string, ApplicationInfo> dicAppInfo = new Dictionary<string, ApplicationInfo>(); //application_id, application_info pair

            /// <summary>
            /// One WebAppChanged notification runs the USB pass and then the lock pass. Any other
            /// key throws, because only WebAppChanged is registered in the constructor.
            /// </summary>
            public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
            {
                switch (key)
                {
                    case ConfigAdapter.EIntKey.WebAppChanged:
                        OnChangedUSBApp(key, changedValue);
                        OnChangedLockApp(key, changedValue);
                        break;
                    default:
                        throw new Exception(string.Format("Unknown key:{0}", key));
                }
            }

            /// <summary>
            /// Tells every live listener of every known store id, without regard to USB or lock
            /// state. Callbacks run after the lock is released, from the snapshot in sendObj.
            /// </summary>
            public void OnWASIconUpdated()
            {
                Logger.Debug("");
                List<AppObj> sendObj = new List<AppObj>();

                lock (this)
                {
                    foreach (var item in infoStore)
                    {
                        string storeId = item.Key;
                        bool isExist = WebApp.CheckExistApp(storeId);
                        Logger.Debug(string.Format("============> isExist:{0}", isExist));

                        // Listeners whose targets have been collected are skipped but left in the
                        // list; only UnregisterListener removes them.
                        foreach (WeakReference<IChangedWebAppListener> weak in item.Value.listHandler)
                        {
                            IChangedWebAppListener listener = null;
                            weak.TryGetTarget(out listener);
                            if (listener != null)
                            {
                                sendObj.Add(new AppObj(listener, storeId, isExist));
                            }
                        }
                    }
                }

                foreach (var obj in sendObj)
                {
                    obj.listener.OnWASIconUpdated();
                }
            }

            /// <summary>
            /// Unlike the other notification passes, this one calls listeners while it enumerates
            /// listHandler. A listener that registers or unregisters for the same store id from
            /// inside OnChangedSetupPreview would change the list during enumeration. Unknown store
            /// ids are ignored.
            /// </summary>
            public void OnChangedSetupPreivew(string storeId)
            {
                Logger.Debug(string.Format("storeId:{0}", storeId));
                if (infoStore.ContainsKey(storeId))
                {
                    foreach (WeakReference<IChangedWebAppListener> weak in infoStore[storeId].listHandler)
                    {
                        IChangedWebAppListener listener = null;
                        weak.TryGetTarget(out listener);
                        Logger.Debug("change");
                        if (listener == null)
                            continue;
                        listener.OnChangedSetupPreview(storeId);
                    }
                }
            }

            /// <summary>
            /// Only entries flagged isUSBApp when first registered are considered. Each
            /// notification re-sends every such listener the current result of
            /// WebApp.CheckExistApp, whether or not it changed; changedValue is only logged.
            /// </summary>
            private void OnChangedUSBApp(ConfigAdapter.EIntKey key, int changedValue)
            {
                List<AppObj> sendObj = new List<AppObj>();
                Logger.Debug(string.Format("changedValue:{0}", changedValue));

                lock (this)
                {
                    foreach (var item in infoStore)
                    {
                        string storeId = item.Key;
                        bool flag = item.Value.isUSBApp;
                        Logger.Debug(string.Format("item.Value.isUSBApp:{0}", item.Value.isUSBApp));

                        if (flag == false)
                            continue;

                        bool isExist = WebApp.CheckExistApp(storeId);
                        Logger.Debug(string.Format("============> isExist:{0}", isExist));
                        foreach (WeakReference<IChangedWebAppListener> weak in item.Value.listHandler)
                        {
                            IChangedWebAppListener listener = null;
                            weak.TryGetTarget(out listener);
                            if (listener != null)
                            {
                                sendObj.Add(new AppObj(listener, storeId, isExist));
                            }
                        }
                    }
                }

                foreach (var obj in sendObj)
                {
                    obj.listener.OnChangedUSBApp(obj.storeId, obj.flag);
                }
            }

            /// <summary>
            /// Compares a fresh WebApp.IsLocked result with the cached islocked and notifies only
            /// when they differ. Example: cached false, IsLocked returns true, so islocked becomes
            /// true and listeners get (storeId, true); a later notification while still locked is
            /// skipped.
            /// </summary>
            private void OnChangedLockApp(ConfigAdapter.EIntKey key, int changedValue)
            {
                List<AppObj> sendObj = new List<AppObj>();

                Logger.Debug(string.Format("changedValue:{0}", changedValue));

                lock (this)
                {
                    foreach (var item in infoStore)
                    {
                        string storeId = item.Key;
                        bool flag = WebApp.IsLocked(storeId);

                        Logger.Debug(string.Format("storeId:{0}, flag:{1} / item.Value.islocked:{2}", storeId, flag, item.Value.islocked));
                        if (item.Value.islocked == flag)
                            continue;

                        // Stored before the callbacks run, so a listener that calls LockStatus
                        // from its callback already sees the new value.
                        item.Value.islocked = flag;

                        foreach (WeakReference<IChangedWebAppListener> weak in item.Value.listHandler)
                        {
                            IChangedWebAppListener listener = null;
                            weak.TryGetTarget(out listener);
                            if (listener != null)
                            {
                                sendObj.Add(new AppObj(listener, storeId, flag));
                            }
                        }
                    }
                }

                foreach (var obj in sendObj)
                {
                    obj.listener.OnChangedLockApp(obj.storeId, obj.flag);
                }
            }
            /// <summary>
            /// A null or empty id returns false without creating an entry. For an unknown id it
            /// queries WebApp.IsLocked once and caches the result, and later OnChangedLockApp
            /// passes keep it current.
            /// </summary>
            public bool LockStatus(string storeId)
            {
                try
                {
                    Logger.Debug("storeId:" + storeId);

                    if (string.IsNullOrEmpty(storeId))
                    {
                        Logger.Debug("store id is null or empty!");
                        return false;
                    }

                    if (infoStore.ContainsKey(storeId))
                    {
                        return infoStore[storeId].islocked;
                    }

                    Logger.Debug("new key");
                    // An entry created here has isUSBApp false and no listeners. A later
                    // RegisterListener for this id takes the existing-entry branch, so IsUSBApp is
                    // not queried for it.
                    infoStore.Add(storeId, new WebAppInfo());
                    infoStore[storeId].islocked = WebApp.IsLocked(storeId);

                    return infoStore[storeId].islocked;
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                    // Logs the exception and rethrows, so the caller still sees the failure.
                    throw e;
                }
            }
            /// <summary>
            /// Null or empty store ids are ignored. Registering the same listener twice adds two
            /// weak references, so it gets each notification twice until it unregisters.
            /// </summary>
            public void RegisterListener(string storeId, IChangedWebAppListener listener)
            {
                if (string.IsNullOrEmpty(storeId))
                {
                    Logger.Debug("packageName is null or empty");
                    return;
                }
                Logger.Debug(string.Format("storeId:{0}, listener:{1}", storeId, listener));

                if (infoStore.ContainsKey(storeId))
                {
                    Logger.Debug("exist");
                    infoStore[storeId].listHandler.Add(new WeakReference<IChangedWebAppListener>(listener));
                }
                else
                {
                    Logger.Debug("new register");
                    // A new entry captures the lock and USB state at this moment. isUSBApp is
                    // never refreshed afterwards.
                    infoStore[storeId] = new WebAppInfo();
                    infoStore[storeId].islocked = WebApp.IsLocked(storeId);
                    infoStore[storeId].isUSBApp = WebApp.IsUSBApp(storeId);
                    infoStore[storeId].listHandler.Add(new WeakReference<IChangedWebAppListener>(listener));
                }
            }
            /// <summary>
            /// Drops every reference whose Get() equals listener, then every reference whose Get()
            /// is null, so one call undoes all duplicate registrations and trims collected
            /// listeners. Unknown store ids do nothing.
            /// </summary>
            public void UnregisterListener(string storeId, IChangedWebAppListener listener)
            {
                Logger.Debug(string.Format("storeId:{0}, listener:{1}", storeId, listener));
                if (infoStore.ContainsKey(storeId))
                {
                    infoStore[storeId].listHandler.RemoveAll(item => item.Get() == listener);
                    infoStore[storeId].listHandler.RemoveAll(item => item.Get() == null);
                }
            }
            /// <summary>
            /// Returns early, without saving, when the two ids are equal, including when both are
            /// empty. Otherwise a non-empty pair replaces both directions of the package map, and
            /// the store-keyed OtherIds record is merged so that empty arguments never overwrite
            /// stored values.
            /// </summary>
            private void UpdateCache(string packageName, string storedId, string nativeId = "", string applicationId = "")
            {
                Logger.Debug(string.Format("UpdateCache: packageName:{0}, storedId:{1}, nativeId:{2}, applicationId:{3}", packageName, storedId, nativeId, applicationId));
                if (packageName == storedId)
                {
                    Logger.Debug(string.Format("packageName:{0} / storedId:{1} <- same!! return", packageName, storedId));
                    return;
                }
                if (string.IsNullOrEmpty(storedId) == false && string.IsNullOrEmpty(packageName) == false)
                {
                    // Remove before Add replaces an existing mapping. Example: package p mapped to
                    // s1, then UpdateCache(p, s2) leaves p to s2 and s2 to p, while the old entry
                    // from s1 to p stays in fromStoreToPackage.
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
                }

                Logger.Debug(string.Format("UpdateCache:{0}", storedId));
                if (string.IsNullOrEmpty(storedId) == false)
                {
                    if (fromStoreToOthers.ContainsKey(storedId))
                    {
                        if (string.IsNullOrEmpty(packageName) == false)
                        {
                            fromStoreToOthers[storedId].packageName = packageName;
                        }
                        if (string.IsNullOrEmpty(nativeId) == false)
                        {
                            fromStoreToOthers[storedId].nativeId = nativeId;
                        }
                        if (string.IsNullOrEmpty(applicationId) == false)
                        {
                            fromStoreToOthers[storedId].applicationId = applicationId;
                        }
                    }
                    else
                    {
                        OtherIds otherIds = new OtherIds();
                        if (string.IsNullOrEmpty(packageName) == false)
                        {
                            otherIds.packageName = packageName;
                        }
                        if (string.IsNullOrEmpty(nativeId) == false)
                        {
                            otherIds.nativeId = nativeId;
                        }
                        if (string.IsNullOrEmpty(applicationId) == false)
                        {
                            otherIds.applicationId = applicationId;
                        }
                        fromStoreToOthers.Add(storedId, otherIds);
                    }
                }

                // Reached whenever the ids differ, even if storedId is empty and nothing changed,
                // but Save queues at most one write at a time.
                Save();
            }
            /// <summary>
            /// Tries the cache first. Otherwise it takes the first UI application of the package,
            /// finds its downloadable record in AppDB, and uses that record's StoreId. A null
            /// packageName makes the ContainsKey lookup throw before the try block, so that
            /// exception reaches the caller.
            /// </summary>
            public bool GetStoredId(string packageName, ref string storedId)
            {
                using (new CheckTime("GetStoredId"))
                {
                    if (fromPackageToStore.ContainsKey(packageName))
                    {
                        storedId = fromPackageToStore[packageName];
                        Logger.Debug(string.Format("packageId:{0}->storeId:{1}", packageName, storedId));
                        return true;
                    }
                    try
                    {
                        Tizen.Applications.Package package = Tizen.Applications.PackageManager.GetPackage(packageName);
                        {
                            var llist = package?.GetApplications(ApplicationType.Ui);
                            // A missing package or one with no UI application leaves info null, so
                            // the AppDB lookup runs with a null application id.
                            ApplicationInfo info = llist != null && llist.Count() > 0 ? llist.First() : null;

                            var downloadable = appDB.GetDownloadableApp(info?.ApplicationId);
                            storedId = downloadable?.StoreId;

                            Logger.Debug("ApplicationId: " + info?.ApplicationId + " /storedId: " + storedId);
                            Logger.Debug("PackageName:" + info?.PackageId);

                            // storedId may be null here when the package has no UI app or is not
                            // downloadable. Nothing is then cached and the method returns false.
                            if (string.IsNullOrEmpty(storedId))
                                return false;
                            // Caches both directions and saves, so the next call for this package
                            // is answered from memory.
                            UpdateCache(packageName, storedId);
                        }
                    }
                    catch (DownLoadableAppException e)
                    {
                        Logger.Error(e);
                        return false;
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Can't find '" + packageName + "' :" + e.Message);
                        return false;
                    }
                }
                return true;
            }
            /// <summary>
            /// A cache hit with an empty package name is logged and falls through to the database.
            /// The database path goes from store id to app id through AppDB.GetAppId, then to that
            /// app's downloadable record for PackageName.
            /// </summary>
            public bool GetPackageName(string storedId, ref string packageName)
            {
                if (fromStoreToPackage.ContainsKey(storedId))
                {
                    packageName = fromStoreToPackage[storedId];
                    Logger.Debug(string.Format("storeId:{0}->packageName:{1}", storedId, packageName));
                    if (string.IsNullOrEmpty(packageName))
                    {
                        Logger.Exception(new Exception("packageName should not be null"));
                    }
                    else
                    {
                        return true;
                    }
                }
                try
                {
                    Logger.Debug(string.Format("stored id [{0}]", storedId));
                    // The ref output holds the app id for a moment. On a failure after this line
                    // the caller may be left with the app id or null instead of a package name.
                    packageName = appDB.GetAppId(storedId);
                    Logger.Debug("AppId:" + packageName);
                    var downloadable = appDB.GetDownloadableApp(packageName);
                    // If no downloadable record comes back, this throws and the general catch
                    // returns false.
                    packageName = downloadable.PackageName;
                    Logger.Debug("PackageName: " + packageName);
                    if (string.IsNullOrEmpty(packageName))
                    {
                        Logger.Exception(new Exception("packageName should not be null"));
                        return false;
                    }
                    UpdateCache(packageName, storedId);
                    Logger.Debug("After UpdateCache");
                }
                catch (DownLoadableAppException e)
                {
                    Logger.Error("Apps is not installed yet : " + e.Message);
                    return false;
                }
                catch (Exception e)
                {
                    Logger.Error("MESSAGE : " + e.Message);
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Served from the saved cache when a non-empty native id is there. Otherwise it reads
            /// the nativeID metadata entry of the installed application. If no application is
            /// found, the null info throws and false is returned. If the metadata key is missing,
            /// it returns true with nativeId unchanged.
            /// </summary>
            public bool GetNativeId(string storedId, ref string nativeId)
            {
                if (fromStoreToOthers.ContainsKey(storedId))
                {
                    if (string.IsNullOrEmpty(fromStoreToOthers[storedId].nativeId) == false)
                    {
                        nativeId = fromStoreToOthers[storedId].nativeId;
                        Logger.Debug(string.Format("cache : storeId:{0}->nativeId:{1}", storedId, nativeId));
                        return true;
                    }
                }

                try
                {
                    Logger.Debug(string.Format("stored id [{0}]", storedId));

                    ApplicationInfo info = GetInstalledApplicationByStoreId(storedId);

                    if (info.Metadata.ContainsKey("http://quavilor.com/tv/metadata/nativeID"))
                    {
                        nativeId = info.Metadata["http://quavilor.com/tv/metadata/nativeID"];
                        Logger.Debug(string.Format("nativeID:{0}", nativeId));
                        Logger.Debug(string.Format("PackageId:{0}", info.PackageId));
                        if (string.IsNullOrEmpty(info.PackageId))
                        {
                            Logger.Exception(new Exception("applicationInfo.PackageId is null"));
                        }
                        // Passes the native id so it is saved for the store id and later served by
                        // GetNativeIdFromSavefile.
                        UpdateCache(info.PackageId, storedId, nativeId);
                        Logger.Debug("After UpdateCache");
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("MESSAGE : " + e.Message);
                    return false;
                }
                return true;
            }
            /// <summary>
            /// Same cache-then-platform order as GetNativeId. When no installed application is
            /// found, info is null and the method still returns true with applicationId unchanged.
            /// </summary>
            public bool GetApplicationId(string storedId, ref string applicationId)
            {
                if (fromStoreToOthers.ContainsKey(storedId))
                {
                    if (string.IsNullOrEmpty(fromStoreToOthers[storedId].applicationId) == false)
                    {
                        applicationId = fromStoreToOthers[storedId].applicationId;
                        Logger.Debug(string.Format("cache : storeId:{0}->applicationId:{1}", storedId, applicationId));
                        return true;
                    }
                }
                try
                {
                    Logger.Debug(string.Format("stored id [{0}]", storedId));

                    ApplicationInfo info = GetInstalledApplicationByStoreId(storedId);

                    if (info != null)
                    {
                        applicationId = info.ApplicationId;
                        Logger.Debug(string.Format("applicationId:{0}", applicationId));
                        Logger.Debug(string.Format("PackageId:{0}", info.PackageId));
                        if (string.IsNullOrEmpty(info.PackageId))
                        {
                            Logger.Exception(new Exception("applicationInfo.PackageId is null"));
                        }
                        // An empty nativeId is passed so the merge in UpdateCache keeps any native
                        // id already stored.
                        UpdateCache(info.PackageId, storedId, "", applicationId);
                        Logger.Debug("After UpdateCache");
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("MESSAGE : " + e.Message);
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Reads only the store-keyed cache, which was loaded from the file and updated since,
            /// and never asks the platform. Entries with an empty native id count as missing.
            /// </summary>
            public bool GetNativeIdFromSavefile(string storedId, ref string nativeId)
            {
                if (fromStoreToOthers.ContainsKey(storedId))
                {
                    if (string.IsNullOrEmpty(fromStoreToOthers[storedId].nativeId) == false)
                    {
                        nativeId = fromStoreToOthers[storedId].nativeId;
                        Logger.Debug(string.Format("cache : storeId:{0}->nativeId:{1}", storedId, nativeId));
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Cache-only counterpart of GetApplicationId. It returns false rather than looking the
            /// application up.
            /// </summary>
            public bool GetApplicationIdFromSavefile(string storedId, ref string applicationId)
            {
                if (fromStoreToOthers.ContainsKey(storedId))
                {
                    if (string.IsNullOrEmpty(fromStoreToOthers[storedId].applicationId) == false)
                    {
                        applicationId = fromStoreToOthers[storedId].applicationId;
                        Logger.Debug(string.Format("cache : storeId:{0}->applicationId:{1}", storedId, applicationId));
                        return true;
                    }
                }
                return false;
            }



            /// <summary>
            /// Results are cached only in memory. The DownLoadableAppException path covers store
            /// ids whose app is not installed yet, and any failure returns false without caching.
            /// </summary>
            public bool GetAppId(string storeId, ref string appId)
            {
                if (fromStoreToApp.ContainsKey(storeId))
                {
                    appId = fromStoreToApp[storeId];
                    return true;
                }
                else
                {
                    try
                    {
                        Logger.Debug(string.Format("store id : {0}", storeId));
                        appId = appDB.GetAppId(storeId);
                        Logger.Debug("AppId:" + appId);
                        fromStoreToApp[storeId] = appId;
                    }
                    catch (DownLoadableAppException e)
                    {
                        Logger.Debug("Apps is not installed yet : " + e.Message);
                        return false;
                    }
                    catch (Exception e)
                    {
                        Logger.Debug("MESSAGE : " + e.Message);
                        return false;
                    }
                    return true;
                }
            }
            /// <summary>
            /// An id that long.Parse rejects sets isStoreId and is then looked up as a package name
            /// through GetStoredId. An id it accepts goes through GetPackageName as a store id.
            /// Example: "com.sample.app" throws and takes the package path, "12345" takes the store
            /// path, "0123" parses without throwing and also takes the store path, and a number too
            /// large for long throws OverflowException and takes the package path.
            /// </summary>
            public bool Check(string id, ref string packageName, ref string storedId)
            {
                bool isStoreId = false;
                try
                {
                    if (long.Parse(id).ToString() == id)
                    {
                        Logger.Debug("AAAAA : " + id);
                    }
                }
                catch (Exception)
                {
                    isStoreId = true;
                }

                if (isStoreId)
                {
                    // packageName is set to id only after the store id lookup succeeds.
                    if (GetStoredId(id, ref storedId) == false)
                        return false;
                    packageName = id;
                    return true;
                }
                else
                {
                    if (GetPackageName(id, ref packageName) == false)
                    {
                        // On failure the numeric id is still offered as storedId, but only if the
                        // caller had not already filled it.
                        if (string.IsNullOrEmpty(storedId))
                        {
                            storedId = id;
                        }
                        Logger.Debug("ID:{id} is not packageName and storedId");
                        return false;
                    }
                    storedId = id;
                    return true;
                }
            }
            /// <summary>
            /// Returns null when no package name or application id can be resolved for the store
            /// id, without trying the package manager.
            /// </summary>
            public ApplicationInfo GetInstalledApplicationByStoreId(string storeId)
            {
                // Both lookups must succeed. GetAppId is skipped when GetPackageName fails, and
                // the package name only acts as a gate: the application is fetched by app id.
                string packageName = "";
                string appId = "";
                if (GetPackageName(storeId, ref packageName) && GetAppId(storeId, ref appId))
                {
                    return GetInstalledApplication(appId);
                }
                else
                    return null;
            }
            /// <summary>
            /// Memoizes the ApplicationManager result per app id. If the manager throws, nothing is
            /// cached and null is returned. A null appId makes ContainsKey throw inside the try, so
            /// it also yields null.
            /// </summary>
            public ApplicationInfo GetInstalledApplication(string appId)
            {
                ApplicationInfo info = null;
                try
                {
                    if (!dicAppInfo.ContainsKey(appId))
                    {
                        Logger.Debug(string.Format("GetInstalledApplication  {0} ", appId));
                        dicAppInfo[appId] = ApplicationManager.GetInstalledApplication(appId);
                    }

                    info = dicAppInfo[appId];

                    Logger.Debug(string.Format("GetInstalledApplication  {0}  {1}", appId, info.PackageId));
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                    return null;
                }

                return info;
            }
            /// <summary>
            /// Turns a string-valued extra_data into a nested JSON object and copies its type to
            /// the top level. Example: {"extra_data":"{\"type\":\"a\",\"x\":1}"} becomes
            /// {"extra_data":{"type":"a","x":1},"type":"a"}. Input that does not parse, or that has
            /// no non-empty extra_data or type, is returned as it came in.
            /// </summary>
            public static string ReconstructExtraData(string data)
            {
                try
                {
                    JObject jsonData = JObject.Parse(data);
                    if (jsonData.TryGetValue("extra_data", out var extra) && string.IsNullOrEmpty(extra?.ToString()) == false)
                    {
                        JObject jsonExtra = JObject.Parse(extra.ToString());
                        if (jsonExtra.TryGetValue("type", out var type) && string.IsNullOrEmpty(type?.ToString()) == false)
                        {
                            // Removing and re-adding moves extra_data to the end of the property
                            // order in the output. Setting type overwrites any existing top-level
                            // type.
                            jsonData.Remove("extra_data");
                            jsonData.Add("extra_data", jsonExtra);
                            jsonData["type"] = jsonExtra["type"];
                            string reconstructed = jsonData.ToString();
                            Logger.Debug(string.Format("Reconstruced Data: {0}", reconstructed));
                            return reconstructed;
                        }
                        else
                        {
                            Logger.Error(string.Format("No type value: [{0}]", jsonExtra.ToString()));
                        }
                    }
                    else
                        Logger.Debug("No valid extra_data");
                }
                catch (Exception e)
                {
                    Logger.Error(string.Format("Exception: {0}", e));
                }
                return data;
            }
            /// <summary>
            /// Builds its own AppDB for each call instead of using the shared appDB. It asks for
            /// all features in badge view mode and returns null on any failure.
            /// </summary>
            public static List<DownloadableApp> InstalledAppList()
            {
                try
                {
                    using (new CheckTime("GetAppList"))
                    {
                        AppDB db = new AppDB();
                        return db.GetAppList(APPFeature.ALL, APPViewMode.BADGE);
                    }
                }
                catch (DownLoadableAppException e)
                {
                    Logger.Error(string.Format("Failed to GetAppList: {0}", e.Message));
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }
                return null;
            }
        }
    }
}
