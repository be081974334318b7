/*
 * Keeps an in-memory tree of entries keyed by id, each holding a JSON string and a list of child
 * ids, and persists it to a binary file under DB.PATH_DATA. The constructor starts a worker thread
 * that loads the file and queues one image download for each entry whose JSON has an "image" or
 * "focused_icon" string. It then posts OnLoadDone, which starts a timer that feeds the queue to
 * DownloadManager in batches. Completed downloads are counted per top-level id through
 * CheckDownloadFile, and the handler is told when each id's images are done. Mutators take a save
 * flag, and Save folds bursts of changes into one deferred SaveLater.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using ITimer = Tizen.Tv.App.FirstScreen.Presentation.Library.ITimer;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class PreviewManagerCache : IDownloadManagerListener, ITimer, IExceptionLog
    {
        /// <summary>
        /// Selects the deferred save path in Save; with 1, writes are queued through EventManager
        /// instead of being done on the calling thread.
        /// </summary>
        private static readonly int CONFIG_IMPROVE_SAVE_PERFORMANCE = 1; // whether this config is executed reduce save performance

        private static readonly string FILENAME = ".previewCache";
        /// <summary>
        /// Delay of the first timer started after loading; TIMER_GAP is the delay between later
        /// batches in OnTimer.
        /// </summary>
        private static readonly uint TIMER_UPDATE = 10000;
        private static readonly uint TIMER_GAP = 500;

        /// <summary>
        /// Guards listItem, m_parent, the download queue filled by CheckImagedownload, the request
        /// counter and the CheckDownloadFile state; lock is reentrant, so nested locking in
        /// SaveLater and Item is allowed.
        /// </summary>
        public readonly object autolock = new object();
        /// <summary>
        /// Assigned only in m_Create on the worker thread; RequestImageDownload and
        /// OnDownloadComplete dereference it.
        /// </summary>
        private CheckDownloadFile checkDownload = null;
        public delegate void RequestImageHandler(string url);
        /// <summary>
        /// Called with a top-level id when all of that id's queued images have finished, and with
        /// "" when no accepted request is outstanding.
        /// </summary>
        private RequestImageHandler handlerRequestImage = null;
        /// <summary>
        /// Number of downloads accepted by DownloadManager and not yet reported through
        /// OnDownloadComplete.
        /// </summary>
        private int cntRequestDownload = 0;

        private DownloadManager downloadManager = new DownloadManager();

        /// <summary>
        /// Returned by Item for unknown ids, so Data yields null and Childs yields this one list,
        /// shared by reference between such callers.
        /// </summary>
        protected Entry dummy = new Entry();
        protected Dictionary<string, Entry> listItem = null;
        private List<DownloadImage> listDownloadImage = new List<DownloadImage>();
        private CSTimer timer = null;
        /// <summary>
        /// Maps a child id to its parent id; filled by SetChilds and by loading, and walked by
        /// Parent to find a top-level id.
        /// </summary>
        private Dictionary<string, string> m_parent = new Dictionary<string, string>();

        /// <summary>
        /// Returns before loading finishes; reads made before m_Create has taken autolock may see
        /// an empty listItem.
        /// </summary>
        public PreviewManagerCache(RequestImageHandler handler)
        {
            using (var tracker = new CheckTime("PreviewManagerCache:Constructor"))
            {
                handlerRequestImage = handler;
                listItem = new Dictionary<string, Entry>();

                // wait for quiting the constructor
                Thread thread = new Thread(unused => m_Create());
                // The worker registers with Logger, loads the file under autolock and finally
                // posts OnLoadDone.
                thread.Start();
            }
        }

        /// <summary>
        /// Returns false for a null url or for a path that already exists as a local file;
        /// otherwise hands the request to DownloadManager and reports whether it was accepted.
        /// </summary>
        public bool RequestImageDownload(string packageName, string key, string url, bool checksize = true)
        {
            if (url == null)
            {
                return false;
            }
            if (File.Exists(url))
            {
                Logger.Debug("This is file. URL:" + url);
                return false;
            }
            lock (autolock)
            {
                // Counted before the request so a synchronous completion callback cannot drive the
                // counter below zero; undone when DownloadManager rejects the url.
                cntRequestDownload++;
                DownloadManager.Url xyz = new DownloadManager.Url(packageName, key, url);
                xyz.checksize = checksize;
                if (!downloadManager.RequestDownloadImage(xyz, this))
                {
                    cntRequestDownload--;
                    return false;
                }
                // Only accepted requests are registered, so each one is matched by one
                // FinishDownload in OnDownloadComplete.
                checkDownload.RequestDownload(packageName, key, url);
            }
            return true;
        }

        ~PreviewManagerCache()
        {
            // Undoes the registration made in m_Create.
            Logger.UnregisterException(this);

            this.listItem = null;
        }

        /// <summary>
        /// Deletes the cache file without touching any instance; failures are logged and swallowed,
        /// so the next load starts from an empty file.
        /// </summary>
        public static void Clear()
        { // callable when tvLauncher is not running.
            try
            {
                CSFile.Remove(DB.PATH_DATA + FILENAME);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Falls back to the shared dummy entry for a null id, an unknown id or a null stored
        /// value, so callers never get null.
        /// </summary>
        protected Entry Item(string id)
        {
            lock (autolock)
            {
                if (string.ReferenceEquals(id, null))
                {
                    Logger.Debug("id is null");
                    return dummy;
                }

                if (!listItem.ContainsKey(id))
                {
                    Logger.Debug("Can't find the item : " + id);
                    return dummy;
                }

                Entry entry = listItem[id];
                if (entry == null)
                {
                    Logger.Debug("Can't find the key entry class ");
                    return dummy;
                }

                return entry;
            }
        }

        /// <summary>
        /// Replaces the whole JSON string of the entry, creating the entry if needed; unlike the
        /// key-based overload it does no parsing.
        /// </summary>
        public void Set(string id, string values, bool save)
        {
            Entry entry = null;

            lock (autolock)
            {
                if (!listItem.ContainsKey(id))
                {
                    entry = new Entry();
                    listItem.Add(id, entry);
                    Logger.Debug("Set New:" + id);
                }
                else
                {
                    entry = listItem[id];
                }

                entry.json = values;
                Logger.Debug("old entry.json : " + (entry.json == null ? " NULL" : " NOT NULL = " + entry.json));

                if (save)
                {
                    Save();
                }
            }
        }

        /// <summary>
        /// Parses the entry's JSON on every call and returns true only when the key holds a
        /// non-empty string, writing it into value; an unknown id, a missing key or an empty string
        /// leaves value untouched. Malformed JSON makes JObject.Parse throw out of this method.
        /// </summary>
        public bool Get(string id, string key, ref string value)
        {

            Logger.Debug($"GET id:{id}, key:{key}");

            lock (autolock)
            {
                if (!listItem.ContainsKey(id))
                {
                    return false;
                }

                Entry entry = listItem[id];


                JObject json;

                // An entry loaded from file stores "" instead of null, so both cases mean an empty
                // object here.
                if (string.IsNullOrEmpty(entry.json))
                {
                    json = new JObject();
                }
                else
                {
                    json = JObject.Parse(entry.json);
                }

                // Holds only the one key, so the loop below runs once.
                string[] prefixes = new string[] { key };

                foreach (string keys in prefixes)
                {
                    string data = json.Value<string>(keys);

                    Logger.Debug($"PARSING: {keys}  by id:{id}, key:{key}, data:{data}");

                    if (!string.ReferenceEquals(data, null) && data != "")
                    {
                        value = data;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Read-modify-write of one property: for stored {"a":"1"}, Set(id, "b", "2", ...) stores
        /// {"a":"1","b":"2"}; an existing key is overwritten. Malformed stored JSON makes
        /// JObject.Parse throw.
        /// </summary>
        public void Set(string id, string key, string value, bool save)
        {
            Logger.Debug("API Set  ID:" + id + ", KEY:" + key + ", VALUE:" + value);

            Entry entry = null;

            lock (autolock)
            {
                if (!listItem.ContainsKey(id))
                {
                    entry = new Entry();
                    listItem.Add(id, entry);
                    Logger.Debug("Set New:" + id);
                }
                else
                {
                    entry = listItem[id];
                }

                Logger.Debug("old entry.json : " + (entry.json == null ? " NULL" : " NOT NULL = " + entry.json));

                JObject json = string.IsNullOrEmpty(entry.json) ? new JObject() : JObject.Parse(entry.json);

                json[key] = value;

                // Formatting.None keeps the stored string compact, which is also what SaveLater
                // writes to the file.
                entry.json = json.ToString(Newtonsoft.Json.Formatting.None);

                Logger.Debug("new entry.json : " + (entry.json == null ? " NULL" : " NOT NULL = " + entry.json));

                if (save)
                {
                    Save();
                }
            }
        }

        /// <summary>
        /// True for any id present, including entries holding only children or null JSON.
        /// </summary>
        public bool Check(string id)
        {
            lock (autolock)
            {
                return listItem.ContainsKey(id);
            }
        }

        public string Data(string id)
        {
            lock (autolock)
            {
                Entry entry = Item(id);

                return entry.json;
            }
        }

        public List<string> Childs(string id)
        {
            lock (autolock)
            {
                Entry entry = Item(id);

                return entry.childs;
            }
        }

        /// <summary>
        /// Removes the entry and, depth first, all of its descendants; every level asks for a save,
        /// and Save merges those into one write.
        /// </summary>
        private void RemoveItem(string id, bool save)
        {
            Logger.Debug("API RemoveItem id:" + id);
            lock (autolock)
            {
                if (!listItem.ContainsKey(id))
                {
                    return;
                }

                Entry entry = listItem[id];

                List<string> childs = entry.childs;
                foreach (string child in childs)
                {
                    RemoveItem(child, save);
                }

                listItem.Remove(id);

                if (save)
                {
                    Save();
                }
            }
        }

        /// <summary>
        /// Removes every descendant but keeps the entry itself and its JSON, leaving it with an
        /// empty child list.
        /// </summary>
        public void Remove(string id, bool save)
        {
            Logger.Debug("API Remove ID:" + id);

            lock (autolock)
            {
                if (!listItem.ContainsKey(id))
                {
                    return;
                }

                Entry entry = listItem[id];
                List<string> childs = entry.childs;
                foreach (string child in childs)
                {
                    RemoveItem(child, save);
                }

                // Cleared after the loop, since removing from childs while enumerating it would
                // throw.
                entry.childs.Clear();

                if (save)
                {
                    Save();
                }
            }
        }

        /// <summary>
        /// Runs from the EventManager queue that Save posts to, performing the actual file write
        /// there.
        /// </summary>
        private static void OnSaveOnMainThread(EventManager.Object obj)
        {
            Logger.Debug("OnSaveOnMainThread");

            PreviewManagerCache cache = (PreviewManagerCache)obj.userdata;
            cache.SaveLater();
        }

        /// <summary>
        /// Non-null means a save has been posted and not yet written; only whether it is null
        /// matters here.
        /// </summary>
        private PreviewManager dirty = null;

        /// <summary>
        /// With the deferred path, only the first call after a write posts OnSaveOnMainThread;
        /// later calls find dirty set and return, so ten Set calls with save=true before the event
        /// runs cause one write.
        /// </summary>
        public void Save()
        {
            lock (autolock)
            {
                if (CONFIG_IMPROVE_SAVE_PERFORMANCE == 1)
                {
                    if (dirty == null)
                    {
                        dirty = new PreviewManager();

                        EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(OnSaveOnMainThread), new EventManager.Object(this), EventManager.Priority.Low);
                    }
                }
                else
                {
                    SaveLater();
                }
            }
        }

        /// <summary>
        /// Writes the format m_Create reads: an Int32 count, then per entry the key, the JSON (""
        /// for null), an Int32 child count and each child id. Errors are logged and the method
        /// still returns true.
        /// </summary>
        public bool SaveLater()
        {
            try
            {
                lock (autolock)
                using (CSBinaryWriter writer = new CSBinaryWriter(DB.PATH_DATA + FILENAME))
                {
                    lock (autolock)
                    {
                        Logger.Debug("API Save  COUNT:" + listItem.Count);

                        writer.Write(listItem.Count);

                        foreach (KeyValuePair<string, Entry> item in listItem)
                        {
                            writer.Write(item.Key);
                            writer.Write(item.Value.json == null ? "" : item.Value.json);

                            if (item.Value.childs == null)
                            {
                                writer.Write(0);
                            }
                            else
                            {
                                List<string> childs = item.Value.childs;
                                writer.Write(childs.Count);

                                foreach (string child in childs)
                                {
                                    writer.Write(child);
                                }
                            }
                        }
                    }

                    // Cleared only after a successful write; if writing throws, dirty stays set
                    // and later Save calls post nothing.
                    this.dirty = null;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return true;
        }

        /// <summary>
        /// Stores the given list itself, not a copy, so later changes to it by the caller show up
        /// in the cache; each child is also recorded in m_parent.
        /// </summary>
        public bool SetChilds(string id, List<string> childs, bool save)
        {
            Logger.Debug("API SetChilds id:" + id);
            Entry entry = null;

            lock (autolock)
            {
                if (!listItem.ContainsKey(id))
                {
                    entry = new Entry();
                    listItem.Add(id, entry);
                }
                else
                {
                    entry = listItem[id];
                }

                entry.childs = childs;

                foreach (var child in childs)
                {
                    AddParent(child, id);
                }

                if (save)
                {
                    Save();
                }
            }

            return true;
        }

        /// <summary>
        /// Inserts or replaces an entry and links it under parent when that parent exists. A repeat
        /// with identical JSON returns early with no save and no parent change.
        /// </summary>
        public void AddEntry(string parent, string id, string json, bool save)
        {
            Logger.Debug("parent:" + parent + ", id:" + id + ", json:" + json);

            lock (autolock)
            {
                if (listItem.ContainsKey(id))
                {
                    Logger.Debug("This id already exist in listItem!!!");

                    if (string.Compare(listItem[id].json, json) == 0)
                    {
                        Logger.Debug("CompareTo is zero");
                        // I don't need to resend the signal.
                        return;
                    }

                    // Replacing creates a fresh Entry, so the old child list of this id is dropped
                    // from the entry, although their m_parent links stay.
                    listItem.Remove(id);

                    //There is Data(update)
                    if (parent != null)
                    {
                        if (listItem.ContainsKey(parent))
                        {
                            // Unlinked here and appended again below, so an updated id moves to
                            // the end of its parent's child list.
                            listItem[parent].childs.Remove(id);
                        }
                    }
                }

                Entry entry = new Entry();

                entry.json = json;
                listItem.Add(id, entry);

                if (save)
                {
                    Save();
                }

                if (parent != null)
                {
                    if (listItem.ContainsKey(parent))
                    {
                        listItem[parent].childs.Add(id);
                    }
                }
            }
        }

        /// <summary>
        /// Same effect as Set(id, values, save) but returns true, always.
        /// </summary>
        public bool SetData(string id, string data, bool save)
        {
            Logger.Debug("API SetData ID:" + id + ", DATA:" + data);
            Entry entry = null;

            lock (autolock)
            {
                if (!listItem.ContainsKey(id))
                {
                    Logger.Debug("  Can't find " + id);
                    entry = new Entry();
                    listItem.Add(id, entry);
                }
                else
                {
                    entry = listItem[id];
                }

                entry.json = data;

                if (save)
                {
                    Save();
                }
            }

            return true;
        }

        /// <summary>
        /// Returns only top-level ids, meaning ids with no recorded parent. Like the other
        /// methods, this reads listItem under autolock.
        /// </summary>
        public List<string> Keys()
        {
            List<string> ws = new List<string>();

            lock (autolock)
            {
                // Parent(key) equals key only when the key has no m_parent record; with m_parent
                // {b:a, c:b}, only "a" (and keys outside the map) are listed.
                foreach (KeyValuePair<String, Entry> item in listItem)
                {
                    if (Parent(item.Key) == item.Key)
                    {
                        ws.Add(item.Key);
                    }
                }
            }
            return ws;
        }


        public class Entry
        {
            public string json = null;
            /// <summary>
            /// Never null for entries built here, but SetChilds can replace it with whatever list
            /// is passed.
            /// </summary>
            public List<string> childs = new List<string>();
        }

        /// <summary>
        /// Tracks which top-level ids wait on which image urls; all calls arrive under the owner's
        /// autolock.
        /// </summary>
        public class CheckDownloadFile
        {
            private PreviewManagerCache parent = null;
            /// <summary>
            /// Url to the top-level ids that requested it, one list item per request, so duplicates
            /// are kept.
            /// </summary>
            private Dictionary<string, List<string>> whoIsParent = new Dictionary<string, List<string>>();
            /// <summary>
            /// Top-level id to the number of its requests still pending.
            /// </summary>
            private Dictionary<string, int> cntChild = new Dictionary<string, int>();
            public CheckDownloadFile(PreviewManagerCache p)
            {
                parent = p;
            }

            /// <summary>
            /// Here packageName is the top-level id chosen by CheckImagedownload, and id is only
            /// logged. A null packageName or url is not counted.
            /// </summary>
            public void RequestDownload(string packageName, string id, string httpImage)
            {
                string WHOAMI = packageName;

                Logger.Debug("RequestDownload whoParent  url:" + httpImage + ",  PARENT_ID:" + WHOAMI + ", ME:" + id);

                if (WHOAMI == null || httpImage == null)
                {
                    return;
                }

                if (whoIsParent.ContainsKey(httpImage))
                {
                    whoIsParent[httpImage].Add(WHOAMI);
                    Logger.Debug("       whoIsParent 2 : " + WHOAMI);
                }
                else
                {
                    whoIsParent[httpImage] = new List<string>();
                    whoIsParent[httpImage].Add(WHOAMI);
                    Logger.Debug("       whoIsParent 1 : " + WHOAMI);
                }

                // Example: id "A" requesting url1 and url2 gives cntChild[A] = 2 and
                // whoIsParent[url1] = [A], whoIsParent[url2] = [A].
                if (!cntChild.ContainsKey(WHOAMI))
                {
                    cntChild[WHOAMI] = 0;
                    cntChild[WHOAMI] = 1;
                    Logger.Debug("Parent id:" + WHOAMI + "(" + cntChild[WHOAMI] + ")");
                }
                else
                {
                    cntChild[WHOAMI] += 1;
                }
            }

            /// <summary>
            /// Decrements once per waiting id listed for the url and calls the handler for each id
            /// that reaches 0, then forgets the url. Continuing the example, finishing url1 leaves
            /// A at 1 and finishing url2 reaches 0 and calls the handler with "A". If A requested
            /// url1 twice, the list [A, A] takes A from 2 to 0 in one call.
            /// </summary>
            public void FinishDownload(DownloadManager.Url url)
            {
                Logger.Debug($"FinishDownload URL: {url.srcUrl} / {url.fullfilename}");
                string httpImage = url.srcUrl;

                if (!whoIsParent.ContainsKey(httpImage))
                {
                    Logger.Error("");
                    return;
                }
                foreach (string packageName in whoIsParent[httpImage])
                {
                    if (packageName == null || !cntChild.ContainsKey(packageName))
                    {
                        Logger.Error("");
                        continue;
                    }

                    cntChild[packageName]--;
                    Logger.Debug("FinishDownload ParentID:" + packageName + " (" + cntChild[packageName] + ")");
                    // The count stays in the map at 0, so a later request for the same id counts
                    // up from 0 again.
                    if (cntChild[packageName] == 0)
                    {
                        Logger.Debug("FinishDownload Complete");
                        parent.handlerRequestImage(packageName);
                    }
                }
                whoIsParent.Remove(httpImage);
            }
        }

        /// <summary>
        /// Failed downloads are counted the same as successful ones, so the per-id and total
        /// notifications still fire.
        /// </summary>
        public void OnDownloadComplete(bool success, DownloadManager.Url url)
        {
            lock (autolock)
            {
                checkDownload.FinishDownload(url);
                cntRequestDownload--;
            }

            Logger.Debug("OnDownloadComplete success: " + success + " CNT(" + cntRequestDownload + "), URI:" + url.fullfilename);

            if (cntRequestDownload == 0)
            {
                // An empty string tells the handler that every accepted request has completed.
                handlerRequestImage?.Invoke("");
            }
        }

        /// <summary>
        /// Runs from the EventManager queue after loading, starting the first timer with this cache
        /// as its handler.
        /// </summary>
        private static void OnLoadDone(EventManager.Object obj)
        {
            PreviewManagerCache cache = (PreviewManagerCache)obj.userdata;

            cache.timer = BPI.GetInstance().GetLibrary().GetTimer(TIMER_UPDATE);
            cache.timer.SetHandler(cache);
            cache.timer.Start();
        }

        private class DownloadImage
        {
            public string packageName;
            public string key;
            public string url;

            public DownloadImage(string _packageName, string _key, string _url)
            {
                packageName = _packageName;
                key = _key;
                url = _url;
            }
        }

        /// <summary>
        /// Sends up to five queued requests per tick, oldest first, and starts a new TIMER_GAP
        /// timer while anything was queued. With 12 queued, the ticks send 5, 5 and 2, and the next
        /// tick finds the queue empty and starts no timer.
        /// </summary>
        public bool OnTimer()
        {
            Logger.Debug("OnTimer : " + listDownloadImage.Count);

            if (listDownloadImage.Count == 0)
            {
                return false;
            }

            int max = 5;
            while (max-- != 0)
            {
                if (listDownloadImage.Count == 0)
                {
                    break;
                }
                DownloadImage image = listDownloadImage[0];
                // The return value is ignored; the item is dequeued even when the request is
                // refused.
                RequestImageDownload(image.packageName, image.key, image.url);
                listDownloadImage.RemoveAt(0);
            }

            timer = BPI.GetInstance().GetLibrary().GetTimer(TIMER_GAP);
            timer.SetHandler(this);
            timer.Start();

            return false;
        }

        /// <summary>
        /// Queues one download per entry, preferring "image" over "focused_icon"; the queued
        /// package name is the entry's top-level id, so completions are grouped per root.
        /// </summary>
        private void CheckImagedownload(string key, Dictionary<string, string> values)
        {
            lock (autolock)
            {
                string target = null;

                if (values.ContainsKey("image"))
                {
                    target = "image";
                }
                else if (values.ContainsKey("focused_icon"))
                {
                    target = "focused_icon";
                }

                if (target != null)
                {
                    string httpImage = values[target];
                    listDownloadImage.Add(new DownloadImage(Parent(key), key, httpImage));
                }
                else
                {
                    Logger.Info("Image : not found");
                }
            }
        }

        protected void AddParent(string child, string parent)
        {
            m_parent[child] = parent;
        }

        /// <summary>
        /// Follows m_parent links upward until an id with no recorded parent; for m_parent {c:b,
        /// b:a}, Parent("c") gives "a".
        /// </summary>
        public string Parent(string key)
        {
            lock (autolock)
            {
                string prev = key;

                while (m_parent.ContainsKey(prev))
                {
                    prev = m_parent[prev];
                }

                return prev;
            }
        }

        /// <summary>
        /// Collects only the string-valued top-level properties of the JSON; nested objects, arrays
        /// and numbers are skipped. Empty or malformed JSON throws in Parse and is logged, so that
        /// entry queues nothing.
        /// </summary>
        private void m_RequestImageDownload(string key, string json)
        {
            try
            {
                JObject id = JObject.Parse(json);

                Dictionary<string, string> dict = new Dictionary<string, string>();

                foreach (KeyValuePair<string, JToken> item in id)
                {
                    if (item.Value.Type == JTokenType.String)
                    {
                        dict.Add(item.Key, item.Value.Value<string>());
                    }
                }
                if (dict != null)
                {
                    this.CheckImagedownload(key, dict);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Must finish before checkDownload is used. Runs once per instance on the worker thread.
        /// </summary>
        private void m_Create()
        {
            FSThread.SetName("PreviewManagerCachecThread");
            Logger.RegisterException(this);

            Logger.Debug("BEGIN");

            lock (autolock)
            {
                try
                {
                    checkDownload = new CheckDownloadFile(this);
                    // A missing file is first created holding the current, normally empty,
                    // listItem so the reader below always finds one.
                    if (!CSFile.Exists(DB.PATH_DATA + FILENAME))
                    {
                        SaveLater();
                    }

                    using (CSBinaryReader reader = new CSBinaryReader(DB.PATH_DATA + FILENAME))
                    {
                        int cnt = reader.ReadInt32();
                        Logger.Debug("PreviewManagerCache count:" + cnt);

                        // Each child read is also recorded in m_parent so Parent and Keys work
                        // after a restart.
                        while (cnt-- != 0)
                        {
                            Entry entry = new Entry();
                            string key = reader.ReadString();
                            entry.json = reader.ReadString();

                            int childcnt = reader.ReadInt32();
                            for (int i = 0; i < childcnt; i++)
                            {
                                string value = reader.ReadString();
                                entry.childs.Add(value);
                                AddParent(value, key);
                            }
                            // Indexer assignment lets a repeated key in the file overwrite the
                            // earlier entry instead of throwing.
                            listItem[key] = entry;
                        }
                        // Runs after all entries are read, so Parent already resolves roots when
                        // downloads are queued.
                        foreach (KeyValuePair<string, Entry> item in listItem)
                        {
                            this.m_RequestImageDownload(item.Key, item.Value.json);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }

            Logger.Debug("END");
            // Posted even when loading threw, so the timer still starts with whatever was queued.
            EventManager.Send(new EventManager.FunctionCallback<EventManager.Object>(OnLoadDone), new EventManager.Object(this), EventManager.Priority.Low);
        }

        /// <summary>
        /// Lists every entry with its JSON and children under autolock, then the files under the
        /// previewdb directory of DB.PATH_DATA with their sizes.
        /// </summary>
        public string DebugInfo()
        {
            string dbg = "# PreviewManagerCache BEGIN \n";
            lock (autolock)
            {
                foreach (KeyValuePair<string, Entry> item in listItem)
                {
                    dbg += $" {item.Key} : {item.Value.json}\n";

                    // Marks whether the indent for this entry's child line has been written, so
                    // entries without children add no extra line.
                    bool first = false;
                    foreach (string child in item.Value.childs)
                    {
                        if (first == false)
                        {
                            dbg += $"     ";
                            first = true;
                        }
                        dbg += $"{child},";
                    }
                    if (first == true)
                    {
                        dbg += "\n";
                    }
                }
            }

            string[] files = Directory.GetFiles(DB.PATH_DATA + "previewdb", "*");
            foreach (var item in files)
            {
                FileInfo fileInfo = new FileInfo(item);
                dbg += $"{item}:{fileInfo.Length}\n";
            }
            dbg += "-----------------\n";
            dbg += "# PreviewManagerCache END\n";

            return dbg;
        }
    }
}
