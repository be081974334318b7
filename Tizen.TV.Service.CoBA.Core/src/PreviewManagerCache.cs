/*
 * Caches preview data as id-keyed JSON entries arranged in a parent–child tree, persists them to a
 * line-based file, and schedules image downloads for them. The constructor loads the file on a
 * background thread while holding autolock, so locked calls made meanwhile wait until loading
 * ends; loading queues one image url per entry, and a timer started afterwards drains that queue
 * in batches. Download completions are counted per root id by CheckDownloadFile and in total by
 * cntRequestDownload, and each count reaching zero is reported through the RequestImageHandler.
 * Mutating calls with save set defer the file write to a posted event, so bursts of changes share
 * one write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using ITimer = Tizen.TV.Service.CoBA.BPI.Library.ITimer;
using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Registers itself as the download listener, the timer handler and an FSLogger exception sink.
    /// </summary>
    internal class PreviewManagerCache : IDownloadManagerListener, ITimer, FSLogger.IExceptionLog
    {
        /// <summary>
        /// The Class Entry for Preview cache data
        /// </summary>
        public class Entry
        {
            /// <summary>
            /// Stored as one line in the save file; a null json is written as an empty line and so
            /// reloads as an empty string.
            /// </summary>
            public string json = null;
            /// <summary>
            /// Child ids in insertion order; RemoveItem and Remove walk this list to delete
            /// descendants.
            /// </summary>
            public List<string> childs = new List<string>();

            public Entry()
            {
            }
        }

        /// <summary>
        /// Guards listItem, m_parent, the download counters and the image queue; C# locks are
        /// reentrant, so locked methods such as Keys can call Parent, and SaveLater can lock a
        /// second time.
        /// </summary>
        public readonly object autolock = new object();
        private CheckDownloadFile checkDownload = null;

        private RequestImageHandler handlerRequestImage = null;

        /// <summary>
        /// Number of image requests accepted by the download manager and not yet completed;
        /// reaching zero makes OnDownloadComplete call the handler with an empty string.
        /// </summary>
        private int cntRequestDownload = 0;

        private DownloadManager downloadManager = new DownloadManager();

        /// <summary>
        /// DTO set for cache
        /// </summary>
        protected Entry dummy = new Entry();

        /// <summary>
        /// List of cache
        /// </summary>
        protected Dictionary<string, Entry> listItem = null;

        /// <summary>
        /// A queued image request waiting for OnTimer; packageName holds the root id from Parent,
        /// which CheckDownloadFile counts completions against.
        /// </summary>
        class DownloadImage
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
        /// First-in, first-out queue filled during loading; OnTimer takes items from the front.
        /// </summary>
        private List<DownloadImage> listDownloadImage = new List<DownloadImage>();
#pragma warning disable CS0649
        /// <summary>
        /// Replaced on each scheduling: first with the TIMER_UPDATE delay after loading, then with
        /// TIMER_GAP between batches.
        /// </summary>
        private CSTimer timer = null;
        /// <summary>
        /// Child id to parent id links, built while loading and by SetChilds; Parent follows them
        /// up to the root.
        /// </summary>
        private Dictionary<string, string> m_parent = new Dictionary<string, string>();
#pragma warning restore CS0649

        /// <summary>
        /// Non-null while a deferred save is pending; the object only marks that state and
        /// SaveLater sets it back to null.
        /// </summary>
        private PreviewManager dirty = null;

        public PreviewManagerCache(RequestImageHandler handler)
        {
            using (CheckTime time = new CheckTime("PreviewManagerCache:Constructor"))
            {
                handlerRequestImage = handler;
                listItem = new Dictionary<string, Entry>();

                // m_Create holds autolock for the whole load, so calls made meanwhile block
                // instead of seeing a partly filled cache.
                Thread thread = new Thread(unused => m_Create());
                thread.Start();
            }
        }

        /// <summary>
        /// Returns false for a null url, for a url naming an existing local file, or when the
        /// download manager refuses the request; otherwise the request is counted and registered
        /// with checkDownload under packageName.
        /// </summary>
        public bool RequestImageDownload(string packageName, string key, string url, bool checksize = true)
        {

            if (url == null)
                return false;
            if (File.Exists(url))
            {
                FSLogger.Debug("This is file. URL:" + url);
                return false;
            }

            lock (autolock)
            {
                // Incremented before the request and undone if it is refused, so a completion
                // reported during RequestDownloadImage already finds the request counted.
                cntRequestDownload += 1;
                DownloadManager.Url downloadUrl = new DownloadManager.Url(packageName, key, url, null, null);
                downloadUrl.checksize = checksize;
                if (!downloadManager.RequestDownloadImage(downloadUrl, this, null))
                {
                    cntRequestDownload -= 1;
                    return false;
                }
                // Registered only after acceptance, so refused urls never enter the per-root
                // counts.
                checkDownload.RequestDownload(packageName, key, url);
            }
            return true;

        }


        /// <summary>
        /// Download Complete Call from DownloadManager
        /// </summary>
        /// <param name="success"></param>
        /// <param name="url"></param>
        public void OnDownloadComplete(bool success, DownloadManager.Url url)
        {
            // Per-root bookkeeping and the total count change together under the lock; root ids
            // are reported from FinishDownload inside it, the overall finish after it.
            lock (autolock)
            {
                checkDownload.FinishDownload(url);
                cntRequestDownload -= 1;
            }

            FSLogger.Debug("OnDownloadComplete success: " + success + " CNT(" + cntRequestDownload + "), URI:" + url.fullfilename);

            // Example: three accepted requests give a count of 3; the third completion brings it
            // to 0 and the handler receives an empty string.
            if (cntRequestDownload == 0)
            {
                if (handlerRequestImage != null)
                    handlerRequestImage("");
            }

        }

        /// <summary>
        /// ADD entry data to cache
        /// </summary>
        /// <param name="parent">parent id</param>
        /// <param name="id">own id</param>
        /// <param name="json">json data</param>
        /// <param name="save">file save or not</param>
        public void AddEntry(string parent, string id, string json, bool save)
        {
            FSLogger.Debug("parent:" + parent + ", id:" + id + ", json:" + json);
            // Replaces the entry for id unless its json is unchanged; a replacement entry starts
            // with an empty child list, and id is appended to parent's children only when parent
            // is already cached.
            lock (autolock)
            {
                if (listItem.ContainsKey(id))
                {
                    FSLogger.Debug("This id already exist in listItem!!!");
                    // Identical json returns early: no save and no change to the parent's child
                    // list.
                    if (string.Compare(listItem[id].json, json) == 0)
                    {
                        FSLogger.Debug("CompareTo is zero");
                        return;
                    }
                    // The old entry and its child list are dropped; its former children stay in
                    // listItem but are no longer reachable through this id.
                    listItem.Remove(id);
                    if (parent != null)
                    {
                        if (listItem.ContainsKey(parent))
                        {
                            listItem[parent].childs.Remove(id);
                        }
                    }
                }

                Entry entry = new Entry();
                entry.json = json;
                listItem.Add(id, entry);
                if (save)
                    Save();
                // m_parent is not updated here, so Parent(id) does not see this link; only loading
                // and SetChilds record parent links.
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
        /// Runs from the event posted at the end of m_Create, whether or not loading succeeded, and
        /// starts the first queue-draining timer with the TIMER_UPDATE delay.
        /// </summary>
        private static void OnLoadDone(FSEventManager.Object obj)
        {
            PreviewManagerCache mgr = (PreviewManagerCache)obj.userdata;
            mgr.timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_UPDATE);
            mgr.timer.SetHandler(mgr);
            mgr.timer.Start();

        }

        /// <summary>
        /// Sends at most five queued images per tick and schedules the next tick TIMER_GAP later;
        /// an empty queue ends the chain. Example: 12 queued images go out as 5, 5 and 2, and the
        /// fourth tick finds none and schedules nothing. Returns false in every case, so
        /// continuation rests on the new timer.
        /// </summary>
        public bool OnTimer()
        {
            FSLogger.Debug("OnTimer : " + listDownloadImage.Count);
            if (listDownloadImage.Count == 0)
            {
                return false;
            }
            int i = 5;
            while (i-- != 0)
            {
                if (listDownloadImage.Count == 0)
                    break;
                DownloadImage item = listDownloadImage[0];
                RequestImageDownload(item.packageName, item.key, item.url, true);
                // An item leaves the queue even when RequestImageDownload returns false, so
                // refused urls are not retried.
                listDownloadImage.RemoveAt(0);
            }
            timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_GAP);
            timer.SetHandler(this);
            timer.Start();

            return false;
        }

        /// <summary>
        /// Queues at most one image per entry, preferring the image value over focused_icon, tagged
        /// with the entry's root id so completions are counted per root.
        /// </summary>
        private void CheckImagedownload(string key, Dictionary<string, string> values)
        {
            lock (autolock)
            {
                string item = null;
                if (values.ContainsKey("image"))
                {
                    item = "image";
                }
                else if (values.ContainsKey("focused_icon"))
                {
                    item = "focused_icon";
                }

                if (item != null)
                {
                    string url = values[item];
                    listDownloadImage.Add(new DownloadImage(Parent(key), key, url));
                }
                else
                {
                    FSLogger.Info("Image : not found");
                }


            }


        }

        /// <summary>
        /// Overwrites any earlier parent of child; it takes no lock itself, so callers hold
        /// autolock.
        /// </summary>
        protected void AddParent(string child, string parent)
        {
            m_parent[child] = parent;
        }

        /// <summary>
        /// Follows parent links until reaching an id with no link, returning key itself when it has
        /// none. Example: with links c→b and b→a, Parent("c") visits b, then a, and returns a.
        /// </summary>
        public string Parent(string key)
        {
            lock (autolock)
            {
                string searchKey = key;

                while (m_parent.ContainsKey(searchKey))
                {
                    searchKey = m_parent[searchKey];
                }
                return searchKey;
            }

        }

        /// <summary>
        /// Collects only top-level properties whose value is a JSON string; nested objects, numbers
        /// and arrays are ignored. Parse failures, including an empty json string, are logged and
        /// queue nothing.
        /// </summary>
        private void m_RequestImageDownload(string key, string json)
        {
            try
            {

                JObject jObject = JObject.Parse(json);
                Dictionary<string, string> values = new Dictionary<string, string>();

                foreach (KeyValuePair<string, JToken> jInstance in jObject)
                {
                    if (jInstance.Value.Type == JTokenType.String)
                    {
                        values.Add(jInstance.Key, jInstance.Value.Value<string>());
                    }
                }
                if (values != null)
                {
                    CheckImagedownload(key, values);
                }


            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// File format: the first line holds the entry count, then for each entry its id, its json,
        /// its child count and that many child ids, one per line; each value must therefore fit on
        /// a single line.
        /// </summary>
        private void m_Create()
        {
            FSThread.SetName("PreviewManagerCachecThread");
            FSLogger.RegisterException(this);
            using (CheckTime time = new CheckTime("m_Create"))
            {
                lock (autolock)
                {
                    try
                    {
                        checkDownload = new CheckDownloadFile(this);

                        // A missing file is first written from the empty cache, giving a file
                        // whose only line is 0, so the reader below has something to open.
                        if (!FSFile.Exists(DB.PATH_DATA + FILENAME))
                        {
                            SaveLater();
                        }
                        using (FSStreamReader reader = new FSStreamReader(DB.PATH_DATA + FILENAME))
                        {
                            int cnt = int.Parse(reader.ReadLine());
                            FSLogger.Debug("PreviewManagerCache count:" + cnt);
                            while (cnt-- != 0)
                            {
                                Entry entry = new Entry();
                                string mainId = reader.ReadLine();
                                entry.json = reader.ReadLine();
                                int cntChild = int.Parse(reader.ReadLine());
                                for (int i = 0; i < cntChild; i++)
                                {
                                    string childId = reader.ReadLine();
                                    entry.childs.Add(childId);

                                    // Parent links are rebuilt from the stored child lists; they
                                    // are not saved separately.
                                    AddParent(childId, mainId);
                                }

                                // Indexer assignment lets a repeated id replace the earlier one
                                // instead of throwing.
                                listItem[mainId] = entry;
                            }

                            // Image requests are only queued here; nothing is downloaded until the
                            // timer started by OnLoadDone runs.
                            foreach (KeyValuePair<string, Entry> dat in listItem)
                            {
                                m_RequestImageDownload(dat.Key, dat.Value.json);
                            }

                        }
                    }
                    catch (Exception e)
                    {
                        // Any read or parse failure discards the partly loaded state and deletes
                        // the file, so the next save starts a fresh one.
                        m_parent = new Dictionary<string, string>();
                        listItem = new Dictionary<string, Entry>();
                        FSLogger.Exception(e);
                        FSFile.Remove(DB.PATH_DATA + FILENAME);
                    }
                }
            }
            // Posted outside the lock and after the catch, so the timer is started even when
            // loading failed.
            FSEventManager.Send(OnLoadDone, new FSEventManager.Object(this), FSEventManager.Priority.High);

        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~PreviewManagerCache()
        {
            // Unregisters from FSLogger and drops the cache dictionary.
            FSLogger.UnregisterException(this);
            lock (autolock)
            {
                listItem = null;
            }
        }

        /// <summary>
        /// static
        /// </summary>
        public static void Clear()
        {
            // Deletes only the save file; no instance's in-memory cache is touched, so a later
            // save writes the data back.
            try
            {
                FSFile.Remove(DB.PATH_DATA + FILENAME);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// API
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        protected Entry Item(string id)
        {
            // Returns the shared dummy entry instead of null for a null, unknown or null-valued
            // id; it takes no lock itself and is called only from the locked Data and Childs.
            if (id == null)
            {
                FSLogger.Debug("id is null");
                return dummy;
            }

            if (!listItem.ContainsKey(id))
            {
                FSLogger.Debug("Can't find the item : " + id);
                return dummy;
            }

            Entry ret = listItem[id];
            if (ret == null)
            {
                FSLogger.Debug("Can't find the key entry class ");
                return dummy;
            }

            return ret;

        }



        /// <summary>
        /// API
        /// </summary>
        /// <param name="id"></param>
        /// <param name="values"></param>
        public void Set(string id, string values, bool save)
        {
            // Replaces the whole json of id, creating the entry when needed; the string is stored
            // as given, so it must be single-line to survive the save format.
            Entry entry = null;
            lock (autolock)
            {
                if (!listItem.ContainsKey(id))
                {
                    entry = new Entry();
                    listItem.Add(id, entry);
                    FSLogger.Debug("Set New:" + id);
                }
                else
                {
                    entry = listItem[id];
                }

                entry.json = values;
                FSLogger.Debug("old entry.json : " + (entry.json == null ? " NULL" : " NOT NULL = " + entry.json));

                if (save)
                    Save();
            }
        }

        /// <summary>
        /// API
        /// </summary>
        /// <param name="id"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public bool Get(string id, string key, ref string value)
        {
            // Returns true and sets value only when key holds a non-empty value; otherwise value
            // keeps what the caller passed. Example: with json {"title":"A"}, Get(id, "title", ref
            // v) sets v to A, while a missing key or an empty value returns false. Invalid stored
            // json makes JObject.Parse throw out of this method.
            FSLogger.Debug("GET id:" + id + ", key:" + key);
            lock (autolock)
            {
                if (!listItem.ContainsKey(id))
                {
                    return false;
                }

                Entry entry = listItem[id];

                JObject jObject;
                if (string.IsNullOrEmpty(entry.json))
                {
                    jObject = new JObject();
                }
                else
                {
                    jObject = JObject.Parse(entry.json);
                }

                string[] keys = new string[] { key };
                foreach (string k in keys)
                {
                    string val = jObject.Value<string>(k);
                    FSLogger.Debug("PARSING: " + k + "  by id:" + id + ", key:" + key + ", data:" + val);
                    if (val != null && val != "")
                    {
                        value = val;
                        return true;
                    }
                }

                return false;
            }
        }

        public void Set(string id, string key, string value, bool save)
        {
            // Sets one top-level string property inside the entry's json, creating the entry and
            // an empty object when needed; the json is rewritten compactly, which keeps it on one
            // line for the save file.
            FSLogger.Debug("API Set  ID:" + id + ", KEY:" + key + ", VALUE:" + value);
            Entry entry = null;
            lock (autolock)
            {

                if (!listItem.ContainsKey(id))
                {
                    entry = new Entry();
                    listItem.Add(id, entry);
                    FSLogger.Debug("Set New:" + id);
                }
                else
                {
                    entry = listItem[id];
                }
                FSLogger.Debug("old entry.json : " + (entry.json == null ? " NULL" : " NOT NULL = " + entry.json));

                JObject jObject;
                if (string.IsNullOrEmpty(entry.json))
                {
                    jObject = new JObject();
                }
                else
                {
                    jObject = JObject.Parse(entry.json);
                }

                if (jObject != null)
                {
                    // ToString on a string token gives its raw text, so an equal value leaves json
                    // untouched; the save still runs if requested.
                    if (jObject[key] == null
                        || jObject[key].ToString() != value)
                    {
                        jObject[key] = value;
                        entry.json = jObject.ToString(Newtonsoft.Json.Formatting.None);
                    }
                }

                FSLogger.Debug("new entry.json : " + (entry.json == null ? " NULL" : " NOT NULL = " + entry.json));

                if (save)
                    Save();
            }
        }


        public bool Check(string id)
        {
            lock (autolock)
            {
                return listItem.ContainsKey(id);
            }
        }

        /// <summary>
        /// API
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string Data(string id)
        {
            // Returns null for an unknown id, since Item falls back to the dummy entry, whose json
            // is normally null.
            lock (autolock)
            {
                Entry entry = Item(id);
                return entry.json;
            }

        }

        /// <summary>
        /// API
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<string> Childs(string id)
        {
            // Returns the live child list, not a copy, so callers see later changes and their own
            // changes alter the cache; an unknown id gets the shared dummy list.
            lock (autolock)
            {
                Entry entry = Item(id);
                return entry.childs;
            }
        }

        /// <summary>
        /// Deletes id and, depth first, all its descendants; each deletion calls Save, which the
        /// dirty marker folds into one pending write. Parent links in m_parent are left in place.
        /// </summary>
        private void RemoveItem(string id, bool save)
        {
            FSLogger.Debug("API RemoveItem id:" + id);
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
                    Save();
            }

        }

        /// <summary>
        /// API
        /// </summary>
        /// <param name="id"></param>
        public void Remove(string id, bool save)
        {
            // Deletes every descendant of id but keeps id itself, now with an empty child list;
            // unknown ids are ignored.
            FSLogger.Debug("API Remove ID:" + id);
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
                entry.childs.Clear();
                if (save)
                    Save();
            }
        }

        /// <summary>
        /// Performs the deferred write requested by Save; SaveLater clears dirty, so the next Save
        /// schedules again.
        /// </summary>
        private static void OnSaveOnMainThread(FSEventManager.Object obj)
        {
            FSLogger.Debug("OnSaveOnMainThread");
            PreviewManagerCache mgr = (PreviewManagerCache)obj.userdata;
            mgr.SaveLater();
        }

        static readonly int CONFIG_IMPROVE_SAVE_PERFORMANCE = 1;

        /// <summary>
        /// With CONFIG_IMPROVE_SAVE_PERFORMANCE at 1, only a call made while dirty is null posts a
        /// save event; later calls before the write add nothing, since the write takes the cache as
        /// it is when it runs. Otherwise the file is written at once.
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
                        FSEventManager.Send(OnSaveOnMainThread, new FSEventManager.Object(this), FSEventManager.Priority.High);
                    }
                }
                else
                {
                    SaveLater();
                }
            }

        }

        static readonly string FILENAME = ".previewCache2";

        /// <summary>
        /// Rewrites the whole file in the format m_Create reads, with a null json as an empty line
        /// and a null child list as a count of 0. Returns true even when writing fails; failures
        /// are only logged.
        /// </summary>
        public bool SaveLater()
        {
            try
            {
                lock (autolock)
                using (FSStreamWriter writer = new FSStreamWriter(DB.PATH_DATA + FILENAME))
                {
                    try
                    {
                        lock (autolock)
                        {
                            FSLogger.Debug("API Save  COUNT:" + listItem.Count);
                            writer.WriteLine(listItem.Count.ToString());
                            foreach (KeyValuePair<string, Entry> dat in listItem)
                            {
                                writer.WriteLine(dat.Key);
                                writer.WriteLine((dat.Value.json != null ? dat.Value.json : ""));
                                if (dat.Value.childs == null)
                                {
                                    writer.WriteLine("0");
                                }
                                else
                                {
                                    List<string> childs = dat.Value.childs;
                                    writer.WriteLine(childs.Count.ToString());
                                    foreach (string child in childs)
                                    {
                                        writer.WriteLine(child);
                                    }
                                }
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }
                    // Reset even when writing the entries failed, so a later Save can schedule
                    // another attempt.
                    dirty = null;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            return true;

        }



        /// <summary>
        /// Takes the caller's list as the child list itself, not a copy. Every child is linked to
        /// this id as its parent, replacing any link the child had before.
        /// </summary>
        public bool SetChilds(string id, List<string> childs, bool save)
        {
            // Creates the entry when missing; former children not in the new list keep their old
            // parent links.
            FSLogger.Debug("API SetChilds id:" + id);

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
                foreach (string child in childs)
                {
                    AddParent(child, id);
                }
                if (save)
                    Save();
            }
            return true;


        }

        /// <summary>
        /// Same effect as Set(id, values, save) but reports true; the json is replaced whole.
        /// </summary>
        public bool SetData(string id, string data, bool save)
        {
            FSLogger.Debug("API SetData ID:" + id + ", DATA:" + data);

            Entry entry = null;
            lock (autolock)
            {
                if (!listItem.ContainsKey(id))
                {
                    FSLogger.Debug("  Can't find " + id);
                    entry = new Entry();
                    listItem.Add(id, entry);
                }
                else
                {
                    entry = listItem[id];
                }
                entry.json = data;

                if (save)
                    Save();
            }
            return true;


        }

        /// <summary>
        /// Lists only root ids, those with no parent link; Parent locks autolock again, which the
        /// reentrant lock allows.
        /// </summary>
        public List<string> Keys()
        {
            List<string> keys = new List<string>();
            lock (autolock)
            {
                foreach (KeyValuePair<string, Entry> item in listItem)
                {
                    if (Parent(item.Key) == item.Key)
                        keys.Add(item.Key);
                }
            }
            return keys;
        }

        /// <summary>
        /// Builds a text dump: each entry with its json and, on an indented line, its children
        /// separated by commas; then the size of each file in the previewdb directory and the
        /// contents of the .1 and .2 variants of the save file when they exist. A missing previewdb
        /// directory makes Directory.GetFiles throw.
        /// </summary>
        public string DebugInfo(ref StreamWriter writer)
        {
            string ret = "# PreviewManagerCache BEGIN \n";

            lock (autolock)
            {
                foreach (KeyValuePair<string, Entry> item in listItem)
                {
                    ret += " " + item.Key + " : " + item.Value.json + "\n";

                    // Marks that the indent has been written, so an entry without children adds no
                    // extra line.
                    bool first = false;
                    foreach (string child in item.Value.childs)
                    {
                        if (!first)
                        {
                            ret += "     ";
                            first = true;
                        }

                        ret += child + ",";
                    }
                    if (first)
                    {
                        ret += "\n";
                    }
                }
            }


            string[] fileEntries = Directory.GetFiles(DB.PATH_DATA + "previewdb", "*");
            foreach (string fileName in fileEntries)
            {
                FileInfo info = new FileInfo(fileName);
                ret += string.Format("{0}:{1}\n", fileName, info.Length);
            }
            ret += "-----------------\n";
            string fn = DB.PATH_DATA + FILENAME + ".1";
            ret += fn + "\n";
            FileInfo finfo = new FileInfo(fn);
            if (finfo.Exists)
            {
                using (StreamReader reader = finfo.OpenText())
                {
                    ret += reader.ReadToEnd() + "\n";
                }
            }
            ret += "-----------------\n";

            fn = DB.PATH_DATA + FILENAME + ".2";
            ret += fn + "\n";
            finfo = new FileInfo(fn);
            if (finfo.Exists)
            {
                using (StreamReader reader = finfo.OpenText())
                {
                    ret += reader.ReadToEnd() + "\n";
                }
            }
            ret += "-----------------\n";

            ret += "# PreviewManagerCache END\n";

            return ret;
        }

        /// <summary>
        /// Delays handed to the platform timer: before the first batch after loading, and between
        /// later batches.
        /// </summary>
        static readonly uint TIMER_UPDATE = 10000;
        static readonly uint TIMER_GAP = 500;


        /// <summary>
        /// Tracks which root ids wait on each url and how many downloads each root still has
        /// outstanding; the owner calls both methods only while holding autolock.
        /// </summary>
        public class CheckDownloadFile
        {
            #region WHO_IS_PARENT
            private PreviewManagerCache parent = null;

            /// <summary>
            /// Url to the root ids that requested it; a url requested twice before completion lists
            /// its root twice, so one completion subtracts twice.
            /// </summary>
            Dictionary<string, List<string>> whoIsParent = new Dictionary<string, List<string>>();

            /// <summary>
            /// Root id to the number of its downloads not yet finished; an entry stays at 0 after
            /// finishing and counts up again on the next request.
            /// </summary>
            Dictionary<string, int> cntChild = new Dictionary<string, int>();

            public CheckDownloadFile(PreviewManagerCache p)
            {
                parent = p;
            }

            /// <summary>
            /// packageName serves as the root id. Example: root pkg requesting u1 and u2 gives
            /// whoIsParent u1→[pkg], u2→[pkg] and cntChild pkg=2.
            /// </summary>
            public void RequestDownload(string packageName, string id, string httpImage)
            {
                string parentID = packageName;
                FSLogger.Debug("RequestDownload whoParent  url:" + httpImage + ",  PARENT_ID:" + parentID + ", ME:" + id);
                if (parentID == null || httpImage == null)
                {
                    return;
                }

                if (whoIsParent.ContainsKey(httpImage))
                {
                    whoIsParent[httpImage].Add(parentID);
                    FSLogger.Debug("       whoIsParent 2 : " + parentID);
                }
                else
                {
                    whoIsParent[httpImage] = new List<string>();
                    whoIsParent[httpImage].Add(parentID);
                    FSLogger.Debug("       whoIsParent 1 : " + parentID);
                }


                if (!cntChild.ContainsKey(parentID))
                {
                    cntChild[parentID] = 0;
                    cntChild[parentID] = 1;
                    FSLogger.Debug("Parent id:" + parentID + "(" + cntChild[parentID] + ")");
                }
                else
                {
                    cntChild[parentID] += 1;
                }
            }

            /// <summary>
            /// Matches by source url, decrements the count of each root listed for it, reports any
            /// root reaching 0 through the owner's handler, then forgets the url. Continuing the
            /// example, finishing u1 leaves pkg at 1, and finishing u2 reaches 0 and calls the
            /// handler with pkg.
            /// </summary>
            public void FinishDownload(DownloadManager.Url url)
            {
                FSLogger.Debug("FinishDownload URL: " + url.srcUrl + " / " + url.fullfilename);
                string fileName = url.srcUrl;
                // A url with no recorded root, such as a second completion for the same url, is
                // only logged.
                if (!whoIsParent.ContainsKey(fileName))
                {
                    FSLogger.Error("");
                    return;
                }

                foreach (string key in whoIsParent[fileName])
                {
                    if (key == null || !cntChild.ContainsKey(key))
                    {
                        FSLogger.Error("");
                        continue;
                    }
                    cntChild[key] = cntChild[key] - 1;
                    FSLogger.Debug("FinishDownload ParentID:" + key + " (" + cntChild[key] + ")");

                    if (cntChild[key] == 0)
                    {
                        FSLogger.Debug("FinishDownload Complete");
                        parent.handlerRequestImage(key);
                    }
                }
                whoIsParent.Remove(fileName);

            }
            #endregion WHO_IS_PARENT
        }

        /// <summary>
        /// Receives a root id when all of that root's downloads have finished, or an empty string
        /// when no accepted request remains.
        /// </summary>
        public delegate void RequestImageHandler(string url);
    }
}
