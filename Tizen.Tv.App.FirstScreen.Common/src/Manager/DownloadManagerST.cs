/*
 * Keeps a disk cache of images downloaded from HTTP URLs, keyed by source URL, so repeated or
 * concurrent requests for one image share one file and one download. RequestDownloadImage does one
 * of four things: reuses a cached file or one with the same magic key, joins an in-flight
 * download, buffers the request when too many are running, or starts a FileDownloader job.
 * ResultCallback records the result in hashs, persists it, and notifies the global handlers and
 * the waiting listeners. Reference counts from IncReferenceCount and DecReferenceCount decide
 * which files SaveFile may evict once the cache exceeds its byte budget, oldest access sequence
 * first, and which files RemoveUnnecessaryImage may delete. The entry table and the file-number
 * counters are written as JSON under INDEX_PATH through EventManager callbacks, and the
 * constructor loads them back.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Common.Manager
{
    /// <summary>
    /// DownloadManager
    /// DownloadManager로 여러 Activity에 다운받는 이미지가 있을 경우
    /// 동시에 동일한 이미지를 다운로드 하지만, 하나만 다운받는다.
    /// 
    /// 예를 들어, 하나의 Activity에 한 큐레이션 로우 내에 3개 중 모두 같은 이미지를 보여줄 경우
    /// 하나만 다운로드하고, 다른 Activity에서 같은 이미지를 보여줄 경우에도 
    /// 다운로드는 하지 않고 기존의 다운로드랑 같은 이미지를 반환한다.
    /// </summary>
    public class DownloadManagerST : IExceptionLog
    {
        #region notify

        /// <summary>
        /// Global observers, told when RemoveImage or DecReferenceCount drops an image and when
        /// each download result is delivered by CbResult.
        /// </summary>
        private List<IGlobalHandler> listGlobalHandler = new List<IGlobalHandler>();

        /// <summary>
        /// Overload taking IGlobalHandler; the ICheckRemoveHandler overload at the end fills a
        /// separate list. Adding the same handler twice makes it notified twice, since List allows
        /// duplicates.
        /// </summary>
        public void SubscribeHandler(IGlobalHandler handler)
        {
            listGlobalHandler.Add(handler);
        }

        /// <summary>
        /// List.Remove drops only the first matching occurrence.
        /// </summary>
        public void UnsubscribeHandler(IGlobalHandler handler)
        {
            listGlobalHandler.Remove(handler);
        }


        /// <summary>
        /// Called after the entry is already gone from hashs; null entries in the list are skipped.
        /// </summary>
        protected void NotifyRemove(string url)
        {
            foreach (var t in listGlobalHandler)
            {
                t?.OnRemove(url);
            }
        }

        /// <summary>
        /// Runs from CbResult before the requesting listener and the joined listeners are told, so
        /// global handlers see each result first.
        /// </summary>
        protected void NotifyDownloadComplete(DownloadManager.Url url, bool success)
        {
            foreach (var t in listGlobalHandler)
            {
                t.OnDownloadComponet(url, success);
            }
        }
        #endregion


        /// <summary>
        /// Cap on activityCount; a request arriving while that many downloads are in flight goes to
        /// listBuffer instead of starting.
        /// </summary>
        internal static int MAX_DOWNLOADABLE = 16;
        /// <summary>
        /// One downloader shared by all requests; each job gets its own ResultCallback carrying its
        /// listener.
        /// </summary>
        private FileDownloader fileDownloader = new FileDownloader();

        #region i/o
        /// <summary>
        /// Holds the two counters as JSON in the Index shape.
        /// </summary>
        private static string FILE_INDEX { get { return INDEX_PATH + "downloadmanagerindex.txt"; } }
        /// <summary>
        /// Holds the whole hashs table as JSON, written by SaveFile and read by LoadList.
        /// </summary>
        private static string FILE_FILES { get { return INDEX_PATH + "downloadmanagerlist.txt"; } }

        /// <summary>
        /// Byte budget for cached image files; SaveFile compares the summed lengths of the files
        /// hashs points to with this value minus the bytes found under listFolders.
        /// </summary>
        internal static int MAX_SIZE = 52428800;

        /// <summary>
        /// Both persisted JSON files live here, apart from the image files themselves.
        /// </summary>
        internal static string INDEX_PATH = DB.PATH_DATA;
        /// <summary>
        /// Directory for the numbered image files; the constructor and ClearFiles create it when
        /// missing.
        /// </summary>
        internal static string IMAGE_PATH = string.Format("/opt/usr/home/owner/share/{0}/data/image/", DB.PACKAGE_NAME);

        /// <summary>
        /// Shape of FILE_INDEX. Json.NET writes the public fields under their names, so renaming
        /// them would make LoadIndex read an existing file as zeros.
        /// </summary>
        private class Index
        {
            public void Clear()
            {
                index = 0;
                timeIndex = 0;
            }

            public int index = 0;
            public int timeIndex = 0;
        }

        // 숫자 시퀀스
        // 마지막으로 사용했던 시퀀스 번호
        private int index_index = 0;
        // 마지막으로 사용했던 숫자 시퀀스 순번
        private int index_timeindex = 0;

        /// <summary>
        /// Increments and returns the access counter that stamps ImageObject.sequence; a larger
        /// value means more recently used, and SaveFile evicts from the smallest. It schedules no
        /// save itself, so the counter reaches FILE_INDEX only with the next SaveIndex.
        /// </summary>
        private int AllocSequence()
        {
            index_timeindex++;
            return index_timeindex;
        }

        /// <summary>
        /// Coalesces writes: while a request is outstanding, further calls send nothing, and
        /// CbSaveIndex writes whatever the counters hold when it runs.
        /// </summary>
        private void SaveIndex()
        {
            if (!flagIndexDirty)
            {
                flagIndexDirty = true;
                EventManager.Send(CbSaveIndex, new EventManager.Object(this), EventManager.Priority.Low);
            }
        }

        /// <summary>
        /// The flag is cleared before writing, so an AllocIndex that happens after this point
        /// schedules another save rather than relying on this one.
        /// </summary>
        private void CbSaveIndex(EventManager.Object o)
        {
            flagIndexDirty = false;
            using (CSStreamWriter sw = new CSStreamWriter(FILE_INDEX))
            {
                var index = new Index();
                index.index = index_index;
                index.timeIndex = index_timeindex;
                sw.WriteLine(JsonConvert.SerializeObject(index, Formatting.Indented));
            }
        }

        /// <summary>
        /// Next number for a new image file name, e.g. index_index 41 gives 42 and the file
        /// IMAGE_PATH + "42.png". Each call schedules a save so the number is not handed out again
        /// after a restart.
        /// </summary>
        private int AllocIndex()
        {
            index_index++;
            SaveIndex();
            return index_index;
        }

        /// <summary>
        /// Restores both counters from FILE_INDEX. Any failure, including a missing file or JSON
        /// that deserializes to null, leaves them unchanged (zero when called from the constructor)
        /// and calls ClearFiles, so new numbered names cannot land on image files left from before.
        /// </summary>
        protected void LoadIndex()
        {
            Logger.Debug("LoadIndex");
            try
            {
                lock (tsLock)
                {
                    using (CSStreamReader sr = new CSStreamReader(FILE_INDEX))
                    {
                        string line = sr.ReadToEnd();
                        var index = JsonConvert.DeserializeObject<Index>(line);
                        index_index = index.index;
                        index_timeindex = index.timeIndex;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Debug("File is not found : " + e.Message);
                // This also deletes FILE_FILES, so the LoadList that follows in the constructor
                // finds no table and starts empty.
                ClearFiles();
            };
        }

        /// <summary>
        /// Starts true and is cleared only by RemoveUnnecessaryImage; when LoadList sees it false,
        /// it discards the loaded table and wipes the cache.
        /// </summary>
        private bool FilesValidation = true;
        /// <summary>
        /// Static, so it applies to every instance; SaveFile counts folder contents only when this
        /// list is set and non-empty.
        /// </summary>
        private static List<string> listFolders = null;
        public static void SetEssentialStorageSpace(List<string> list)
        {
            listFolders = list;
        }
        /// <summary>
        /// Reports FilesValidation; true until RemoveUnnecessaryImage clears it.
        /// </summary>
        public bool CheckFileValidation() { return FilesValidation; }

        /// <summary>
        /// Cache table keyed by source URL; each value names the local file in uri. Reads and
        /// writes go through tsLock.
        /// </summary>
        private Dictionary<string, ImageObject> hashs = new Dictionary<string, ImageObject>();
        /// <summary>
        /// Its fields are public, so Json.NET writes all of them into FILE_FILES, key and size
        /// included.
        /// </summary>
        public class ImageObject
        {
            /// <summary>
            /// Local file path taken from Url.fullfilename in Save, not the source URL; empty for
            /// placeholders created by IncReferenceCount.
            /// </summary>
            public string uri;
            public string magicKey;
            public bool dirty = true;
            /// <summary>
            /// Reset to zero for each entry LoadList reads, so counts never survive a restart;
            /// SaveFile never evicts entries above zero.
            /// </summary>
            public int referenceCount = 0;
            /// <summary>
            /// Access stamp from AllocSequence; a lower value means older.
            /// </summary>
            public int sequence;
            /// <summary>
            /// Filled by SaveFile with the entry's dictionary key just before sorting, so an entry
            /// chosen from the sorted copy can be removed from hashs.
            /// </summary>
            public string key;
            /// <summary>
            /// Length in bytes measured by SaveFile; stays -1 until that file is found there.
            /// </summary>
            public long size = -1;

            public ImageObject(string _uri, string _magicKey, int refCnt = 0)
            {
                uri = _uri;
                magicKey = _magicKey;
                referenceCount = refCnt;
            }
        }


        /// <summary>
        /// A key present means a download of that URL is in flight. The value stays null until a
        /// second request for the same URL arrives; the list then holds the extra listeners that
        /// CbResult calls once the download ends. Locked on itself, separately from tsLock.
        /// </summary>
        private Dictionary<string, List<IDownloadManagerListener>> downloading =
                  new Dictionary<string, List<IDownloadManagerListener>>();


        /// <summary>
        /// Replaces hashs with the table in FILE_FILES when that file exists and parses to a
        /// non-null table; a missing file leaves hashs as it is. Any exception, or FilesValidation
        /// being false, wipes both files, the image directory, the counters and the table.
        /// </summary>
        protected void LoadList()
        {
            Logger.Debug("LoadList");
            try
            {
                if (CSFile.Exists(FILE_FILES))
                {
                    using (new CheckTime("LoadList"))
                    {
                        Dictionary<string, string> tempList = new Dictionary<string, string>();

                        using (CSStreamReader sr = new CSStreamReader(FILE_FILES))
                        {
                            string line = sr.ReadToEnd();
                            lock (tsLock)
                            {
                                Dictionary<string, ImageObject> tempDictionary = JsonConvert.DeserializeObject<Dictionary<string, ImageObject>>(line);
                                if (tempDictionary != null)
                                {
                                    hashs = tempDictionary;
                                    foreach (KeyValuePair<string, ImageObject> pair in hashs)
                                    {
                                        // Reference counts belong to the running session, so each
                                        // loaded entry starts unreferenced and can be evicted
                                        // until IncReferenceCount is called for it again.
                                        pair.Value.dirty = false;
                                        pair.Value.referenceCount = 0;
                                        if (!tempList.ContainsKey(pair.Value.uri))
                                        {
                                            tempList.Add(pair.Value.uri, "");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (!FilesValidation)
                {
                    ClearIndex();
                    ClearFiles();
                    index_index = 0;
                    index_timeindex = 0;
                    hashs.Clear();
                }
            }
            catch (Exception)
            {
                ClearIndex();
                ClearFiles();
                index_index = 0;
                index_timeindex = 0;
                hashs.Clear();
            }
        }




        /// <summary>
        /// Downloads started and not yet finished: raised in RequestDownloadImage just before
        /// DownloadInBackground and lowered in CbResult, both under tsLock.
        /// </summary>
        protected int activityCount = 0;                           // -- Semaphore
        /// <summary>
        /// Guards hashs, listBuffer and activityCount. C# lock is reentrant, so CbResult can call
        /// RequestDownloadImage while holding it and the nested locks there do not block.
        /// </summary>
        protected readonly object tsLock = new object();
        /// <summary>
        /// DecReferenceCount deletes a released file only while this PowerManager's PowerState is
        /// On.
        /// </summary>
        private PowerManager pm = new PowerManager();
        /// <summary>
        /// True from the moment a FILE_INDEX save is sent until CbSaveIndex starts.
        /// </summary>
        private bool flagIndexDirty = false;
        /// <summary>
        /// Same role for FILE_FILES and CbSaveFile; SaveFile clears it after writing the table.
        /// </summary>
        private bool flagDirty = false;

        /// <summary>
        /// Requests that arrived over MAX_DOWNLOADABLE. New ones are inserted at the front and
        /// CbResult takes from the front, so the most recent buffered request runs first.
        /// </summary>
        public List<DownloadBuffer> listBuffer = new List<DownloadBuffer>();
        /// <summary>
        /// Holds the three arguments of a deferred RequestDownloadImage call, which CbResult
        /// replays unchanged.
        /// </summary>
        public class DownloadBuffer
        {
            public DownloadManager.Url url;
            public IDownloadManagerListener listener;
            public string autofilename;
            public DownloadBuffer(DownloadManager.Url url, IDownloadManagerListener listener, string autofilename)
            {
                this.url = url;
                this.listener = listener;
                this.autofilename = autofilename;
            }
        }

        /// <summary>
        /// Handlers that RemoveUnnecessaryImage asks, between Begin and End, whether an
        /// unreferenced URL may be removed; a single refusal keeps it.
        /// </summary>
        private List<ICheckRemoveHandler> listCheckRemove = new List<ICheckRemoveHandler>();
        #endregion

        /// <summary>
        /// The image directory is made before LoadIndex, whose failure path deletes FILE_FILES;
        /// LoadList runs after it, so a lost index also yields an empty table.
        /// </summary>
        public DownloadManagerST()
        {
            using (new CheckTime("DownloadManagerST:Constructor"))
            {
                DirectoryInfo info = new DirectoryInfo(IMAGE_PATH);
                if (!info.Exists)
                {
                    info.Create();
                }
                LoadIndex();
                LoadList();
                Logger.RegisterException(this);
            }
        }

        /// <summary>
        /// Unregisters from Logger and drops references to the table, the power manager and the
        /// in-flight map.
        /// </summary>
        ~DownloadManagerST()
        {
            Logger.UnregisterException(this);
            Logger.Debug("Destructor");
            hashs = null;
            pm = null;
            downloading = null;
        }




        /// <summary>
        /// Bridges FileDownloader results back into the manager. OnResult updates hashs at once,
        /// and the notification work goes to EventManager as CbResult with this callback, the Ret
        /// and the Url as its parameters.
        /// </summary>
        protected class ResultCallback : FileDownloader.Result
        {
            private DownloadManagerST parent = null;
            private IDownloadManagerListener listener = null;


            public ResultCallback(DownloadManagerST p, IDownloadManagerListener l)
            {
                parent = p;
                listener = l;
            }

            /// <summary>
            /// One joined listener's notification, collected under the downloading lock and
            /// delivered after that lock is released.
            /// </summary>
            private class DownloadingNoti
            {
                public IDownloadManagerListener listener;
                public bool success;
                public DownloadManager.Url url;

                public DownloadingNoti(IDownloadManagerListener listener, bool success, DownloadManager.Url url)
                {
                    this.listener = listener;
                    this.success = success;
                    this.url = url;
                }
            }

            /// <summary>
            /// Frees one download slot and, if listBuffer holds anything, replays its first
            /// request. It then reports success for DownloadComplete or EqualFile and failure
            /// otherwise. The report goes first to the global handlers, then to the listener that
            /// started the download, then to each non-null listener that joined it later through
            /// downloading.
            /// </summary>
            public static void CbResult(EventManager.Object context)
            {
                ResultCallback _this = context.userdata as ResultCallback;
                Ret ret = (Ret)context.param[0];
                DownloadManager.Url url = (DownloadManager.Url)context.param[1];
                using (new CheckTime(string.Format("CbResult:{0}", url.srcUrl)))
                {
                    Logger.Debug(string.Format("ResultCallback::CbResult : {0}, {1}, ret:{2}", url.srcUrl, url.fullfilename, ret));
                    try
                    {
                        lock (_this.parent.tsLock)
                        {
                            _this.parent.activityCount--;
                            // The replayed call runs while tsLock is held, which works because the
                            // lock is reentrant; it lands back in listBuffer if the slots are
                            // still full.
                            if (_this.parent.listBuffer.Count > 0)
                            {
                                Logger.Debug(string.Format("COUNT:{0}", _this.parent.listBuffer.Count));
                                DownloadBuffer buf = _this.parent.listBuffer[0];
                                _this.parent.listBuffer.RemoveAt(0);
                                _this.parent.RequestDownloadImage(buf.url, buf.listener, buf.autofilename);
                            }
                        }
                        bool success = false;
                        switch (ret)
                        {
                            case Ret.DownloadComplete:
                            case Ret.EqualFile:
                                success = true;
                                break;
                            default:
                                success = false;
                                break;
                        }

                        _this.parent.NotifyDownloadComplete(url, success);

                        // This listener was captured when the download started and was never put
                        // into downloading, so it is told here separately.
                        _this.listener?.OnDownloadComplete(success, url);

                        // Listeners are called only after the key has been removed and the lock
                        // released, so one that requests the same URL again starts a new download
                        // instead of joining this finished one.
                        var buffer = new List<DownloadingNoti>();
                        lock (_this.parent.downloading)
                        {
                            if (_this.parent.downloading.ContainsKey(url.srcUrl))
                            {
                                if (_this.parent.downloading[url.srcUrl] != null)
                                {
                                    foreach (var t in _this.parent.downloading[url.srcUrl])
                                    {
                                        if (t != null)
                                        {
                                            buffer.Add(new DownloadingNoti(t, success, url));
                                        }
                                    }
                                    _this.parent.downloading[url.srcUrl] = null;
                                }
                                _this.parent.downloading.Remove(url.srcUrl);
                            }
                        }
                        foreach (var t in buffer)
                        {
                            t.listener.OnDownloadComplete(t.success, t.url);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exception(ex);
                    }
                }
            }

            /// <summary>
            /// Records the result before notifying. A completed download gets a new entry through
            /// Save. An EqualFile result only refreshes the sequence of an existing entry. A
            /// failure leaves hashs unchanged. Any other Ret throws, and CbResult is not sent.
            /// </summary>
            public override void OnResult(Ret ret, DownloadManager.Url url)
            {
                switch (ret)
                {
                    case Ret.DownloadComplete:
                        parent.SaveSequence(url);
                        lock (parent.tsLock)
                        {
                            parent.Save(url);
                        }
                        break;
                    case Ret.DownloadFail:
                        break;
                    case Ret.EqualFile:
                        parent.SaveSequence(url);
                        break;
                    default:
                        throw new Exception(String.Format("don't know {0} type", ret));
                }

                Logger.Debug(String.Format("ResultCallback::OnResult ret:{0} srcurl:{1} desturl{2}", ret, url.srcUrl, url.fullfilename));

                EventManager.Send(CbResult, new EventManager.Object(this, ret, url), EventManager.Priority.Low);
            }
        }


        /// <summary>
        /// Touches an existing entry only; a URL that is not in hashs is ignored.
        /// </summary>
        protected void SaveSequence(DownloadManager.Url url)
        {
            lock (tsLock)
            {
                if (hashs.ContainsKey(url.srcUrl))
                {
                    hashs[url.srcUrl].sequence = AllocSequence();
                }
            }
        }

        /// <summary>
        /// Rebuilds the entry for url.srcUrl from the downloaded file and keeps any reference count
        /// already held, so counts taken through IncReferenceCount before the download finished
        /// survive. The new entry has size -1 until SaveFile measures it, and a FILE_FILES save is
        /// scheduled if none is pending.
        /// </summary>
        protected void Save(DownloadManager.Url url)
        {
            lock (tsLock)
            {
                int referenceCount = 0;
                if (hashs.ContainsKey(url.srcUrl))
                {
                    Logger.Debug("Remove url: " + url.srcUrl);
                    referenceCount = hashs[url.srcUrl].referenceCount;
                    hashs.Remove(url.srcUrl);
                }
                hashs.Add(url.srcUrl, new ImageObject(url.fullfilename, url.magicKey, referenceCount));
                hashs[url.srcUrl].sequence = AllocSequence();

                if (!flagDirty)
                {
                    EventManager.Send(CbSaveFile, new EventManager.Object(this), EventManager.Priority.Low);
                    flagDirty = true;
                }
            }
        }

        /// <summary>
        /// Static handler that gets the manager back from the event object's userdata.
        /// </summary>
        private static void CbSaveFile(EventManager.Object o)
        {
            DownloadManagerST _this = o.userdata as DownloadManagerST;
            _this.SaveFile();
        }

        /// <summary>
        /// Writes FILE_FILES, then enforces the byte budget. It sums the lengths of the files hashs
        /// points to and compares the sum with MAX_SIZE minus the bytes found under listFolders. If
        /// the cache is larger, it evicts unreferenced entries, oldest sequence first, until the
        /// total falls below that budget. Evictions schedule another save, so the written table
        /// catches up on a later call.
        /// </summary>
        private void SaveFile()
        {
            using (new CheckTime("SaveFile"))
            {
                lock (tsLock)
                {
                    using (CSStreamWriter sw = new CSStreamWriter(FILE_FILES))
                    {
                        sw.WriteLine(JsonConvert.SerializeObject(hashs, Formatting.Indented));
                    }
                    flagDirty = false;
                }
            }

            using (new CheckTime("Calculate Size"))
            {
                long totalSize = 0;
                lock (tsLock)
                {
                    foreach (var pair in hashs)
                    {
                        try
                        {
                            // Placeholders from IncReferenceCount have an empty uri and no file,
                            // so they add nothing to the total.
                            if (string.IsNullOrEmpty(pair.Value.uri))
                            {
                                continue;
                            }
                            FileInfo info = new FileInfo(pair.Value.uri);
                            if (info.Exists)
                            {
                                totalSize += info.Length;
                                pair.Value.size = info.Length;
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.Exception(e);
                        }
                    }
                }

                long totalRemainSize = 0;
                try
                {
                    // The walk starts from the subdirectories of each listed folder and goes
                    // breadth-first, so files lying directly in a listed folder are not counted.
                    if (listFolders != null && listFolders.Count > 0)
                    {
                        long curTick = Logger.CurrentTime();
                        // 최대 횟수를 넘지 않도록 확인
                        List<string> list = new List<string>();

                        foreach (var t in listFolders)
                        {
                            // 초기에 기본 폴더 목록 구성
                            var entries = Directory.GetDirectories(t);
                            foreach (var entry in entries)
                            {
                                list.Add(entry);
                            }
                            while (list.Count > 0)
                            {
                                var temp = list[0];
                                var files = Directory.GetFiles(temp, "*");


                                foreach (var file in files)
                                {
                                    FileInfo info = new FileInfo(file);
                                    totalRemainSize += info.Length;
                                }
                                list.RemoveAt(0);
                                var subFolders = Directory.GetDirectories(temp);
                                if (subFolders.Length > 0)
                                {
                                    foreach (var subFolder in subFolders)
                                    {
                                        list.Add(subFolder);
                                    }
                                }
                                // The inner walk stops once the sum passes MAX_SIZE or once
                                // Logger.CurrentTime has advanced more than 10000 since the walk
                                // began.
                                if (totalRemainSize > MAX_SIZE || Logger.CurrentTime() - curTick > 10000)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }

                Logger.Debug(String.Format("TotalSize : {0} / {1}, {2}", totalSize, MAX_SIZE, totalRemainSize));
                // Example: if the cache files sum to 130 and MAX_SIZE - totalRemainSize is 100,
                // eviction starts.
                if (totalSize > MAX_SIZE - totalRemainSize)
                {
                    var tempList = new List<ImageObject>();
                    lock (tsLock)
                    {
                        foreach (var pair in hashs)
                        {
                            pair.Value.key = pair.Key;
                            tempList.Add(pair.Value);
                        }
                    }
                    // Ascending by sequence, so the least recently touched entries come first.
                    tempList.Sort((ImageObject a, ImageObject b) =>
                    {
                        if (a.sequence < b.sequence)
                        {
                            return -1;
                        }
                        else if (a.sequence > b.sequence)
                        {
                            return 1;
                        }
                        return 0;
                    });

                    // Example with a budget of 100 and a total of 130, in sequence order. First,
                    // sequence 2, size 20, unreferenced: deleted, total 110, still not below 100.
                    // Next, sequence 5, size 40, referenced: skipped. Last, sequence 8, size 30,
                    // unreferenced: deleted, total 80, and the loop stops.
                    foreach (var temp in tempList)
                    {
                        Logger.Debug(String.Format(" sequence {0} / {1} / {2}", temp.sequence, temp.uri, temp.referenceCount));
                        // Entries in use are never evicted, even when that leaves the cache over
                        // budget.
                        if (temp.referenceCount > 0)
                        {
                            Logger.Debug(String.Format("  sequence {0}", temp.key));
                            continue;
                        }

                        try
                        {
                            // 4.x 버전에서는 File not found Exception, 6.x 버전에서는 java.lang.IllegalArgumentException 발생
                            // 파일이 없을때 삭제할려고 하면 발생하는 에러이므로 check
                            if (!string.IsNullOrEmpty(temp.uri))
                            {
                                FileInfo info = new FileInfo(temp.uri);
                                info.Delete();
                            }
                            Logger.Debug(String.Format(" Remove file:{0} {1} -> {2} {3}", temp.uri, totalSize, totalSize - temp.size, temp.key));
                            lock (tsLock)
                            {
                                // Entries are removed from hashs by key while the loop walks the
                                // sorted copy, so changing hashs does not disturb this
                                // enumeration.
                                hashs.Remove(temp.key);
                                if (!flagDirty)
                                {
                                    EventManager.Send(CbSaveFile, new EventManager.Object(this), EventManager.Priority.Low);
                                    flagDirty = true;
                                }
                            }
                            // A delete that throws goes to the catch before this line, so its size
                            // is not subtracted and its entry stays in hashs.
                            totalSize -= temp.size;

                            // Stops only when the total is strictly below the budget; reaching it
                            // exactly keeps evicting.
                            if (totalSize < MAX_SIZE - totalRemainSize)
                            {
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("MESSAGE:" + ex.Message + " / " + temp.uri);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Deletes FILE_INDEX only; errors are logged.
        /// </summary>
        private static void ClearIndex()
        {
            try
            {
                CSFile.Remove(FILE_INDEX);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }


        /// <summary>
        /// Deletes FILE_FILES and the whole image directory, then recreates the empty directory.
        /// The second step runs even when the first throws, so IMAGE_PATH exists afterwards unless
        /// creating it fails too.
        /// </summary>
        private static void ClearFiles()
        {
            try
            {
                CSFile.Remove(FILE_FILES);
                Directory.Delete(IMAGE_PATH, true);
            }
            catch (Exception ex)
            {
                Logger.Debug("Can't file path: " + ex.Message);
            }
            try
            {
                DirectoryInfo info = new DirectoryInfo(IMAGE_PATH);
                if (!info.Exists)
                {
                    info.Create();
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Static wipe of both persisted files and all images; it works on disk only.
        /// </summary>
        public static void Clear()
        {
            try
            {
                ClearIndex();
                ClearFiles();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }



        /// <summary>
        /// 일단 이미지 파일이 있는 지 체크하고, 이미지 파일이 없을 경우 error를 전송한다.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="requestNotify"></param>
        /// <returns>URI file path</returns>
        public string GetPath(WebFile file, bool requestNotify)
        {
            // Any URL not starting with "http" returns "" without touching hashs; "https" still
            // passes this test.
            if (!file.url.StartsWith("http"))
            {
                Logger.Debug("This is not HTTP URL : " + file.url);
                return "";
            }

            // A hit stamps a new sequence and returns the file path. On a miss, an entry with the
            // same non-empty magic key is moved under file.url and its file returned; the return
            // right after the removal ends the enumeration of the changed dictionary. Otherwise
            // the result is "".
            lock (tsLock)
            {
                if (!hashs.ContainsKey(file.url))
                {
                    foreach (var pair in hashs)
                    {
                        if (file.magickey != "" && pair.Value.magicKey == file.magickey)
                        {
                            hashs.Remove(pair.Key);
                            hashs[file.url] = pair.Value;
                            hashs[file.url].sequence = AllocSequence();
                            return hashs[file.url].uri;
                        }
                    }
                    Logger.Debug("GetPath    " + file.url + " Managed Image Count:" + hashs.Count);
                    return "";

                }
                Logger.Debug("GetPath    ," + hashs[file.url].uri + ",   URL:" + file.url);
                hashs[file.url].sequence = AllocSequence();
                return hashs[file.url].uri;
            }
        }


        /// <summary>
        /// 이미지를 다운로드 요청. 다운로드를 완료하면 listener의 OnDownloadComplete가 호출된다.
        /// autofilename이 해당하지 않으면 Index 파일의 숫자 증가하여 파일을 만들고 여기에 저장한다.
        /// 
        /// 1. 이미지가 잘못될 것(Server URL 주소가 바뀔 경우 대비)에 대비하여
        /// magic key 인식
        /// 
        /// 즉 ,magic key가 바뀔 경우 Server 쪽 이미지가 교체됬다고 판단하여, 이미지 파일을 교체한다.
        /// 
        /// 2. URL hash를 통해서 이미지 확보
        /// 
        /// 아이템별 이미지 파일의 갯수가 많아 질 경우를 대비하여
        /// URL에 의한 Hash에 의한 중복 체크.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="listener"></param>
        /// <param name="autofilename"></param>
        /// <returns>true : 정상이미지로 판단됨, false : 이미지가 없을 수도 있음.</returns>
        public bool RequestDownloadImage(DownloadManager.Url url, IDownloadManagerListener listener, string autofilename = null)
        {
            // Returns false only when the free-space check fails or throws; buffered, joined and
            // started requests all return true.
            Logger.Debug(string.Format("   RequestDownloadImage {0} /{1}", url.srcUrl, url.magicKey));
            try
            {
                var di = new DriveInfo(IMAGE_PATH);
                // Byte counts are divided as double; e.g. 4 free of 100 total gives 0.04, under
                // 0.05, and the request is refused.
                double availableRatio = di.AvailableFreeSpace / (double)di.TotalSize;
                Logger.Debug(String.Format("Total:{0}, Free:{1}, availableFree:{2} / per:{3}", di.TotalSize, di.TotalFreeSpace, di.AvailableFreeSpace, availableRatio));
                if (availableRatio < 0.05)
                {
                    Logger.Error(String.Format("The storage capacity is not enough. Total:{0}, Free:{1}, availableFree:{2}", di.TotalSize, di.TotalFreeSpace, di.AvailableFreeSpace));
                    return false;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return false;
            }

            lock (tsLock)
            {
                // Over the limit, the request is parked whole before any lookup in hashs; the
                // lookup happens when CbResult replays it.
                if (activityCount >= MAX_DOWNLOADABLE)
                {
                    listBuffer.Insert(0, new DownloadBuffer(url, listener, autofilename));
                    return true;
                }
            }

            Logger.Debug(String.Format("RequestDownloadImage srcUrl:{0}, packageName:{1}", url.srcUrl, url.packageName));

            // Download 요청이 왔을 때, 시그니처를 해서 같은 URL 이미지에 대한 확인 으로 획득
            // 우선 해쉬에 대한 검사만 하기로한다. 
            bool ret = false;
            string fname = null;

            // 만약 동명의 URL이 있을 경우 해당 URL에 해당하는 파일명이 맞는지 체크한다.
            lock (tsLock)
            {
                // For an existing entry, its file is reused when it still exists (ret true). If
                // the file is gone, ret stays false and a new name is chosen below.
                if (hashs.ContainsKey(url.srcUrl))
                {
                    Logger.Debug("Rechecking image");
                    fname = hashs[url.srcUrl].uri;
                    try
                    {
                        if (new FileInfo(fname).Exists)
                        {
                            ret = true;
                        }
                    }
                    catch (Exception)
                    {
                        Logger.Debug(String.Format("file '{0}' is not exist.", fname));
                    }
                }
                else
                {
                    // With no entry for this URL, an entry with the same non-empty magic key is
                    // moved under the new URL and its file reused; break ends the enumeration
                    // right after the removal.
                    if (url.magicKey != "")
                    {
                        foreach (var pair in hashs)
                        {
                            if (pair.Value.magicKey == url.magicKey)
                            {
                                Logger.Debug("magic key is equal. Therefore will be removed.");
                                hashs.Remove(pair.Key);
                                hashs[url.srcUrl] = pair.Value;
                                fname = hashs[url.srcUrl].uri;
                                ret = true;
                                break;
                            }
                        }
                    }
                }
            }

            // The first request for a URL registers it with a null list and goes on to download.
            // Later requests before CbResult only add their listener and return, so a URL has at
            // most one download in flight.
            lock (downloading)
            {
                if (downloading.ContainsKey(url.srcUrl))
                {
                    Logger.Debug("STEP1");
                    if (downloading[url.srcUrl] == null)
                    {
                        downloading[url.srcUrl] = new List<IDownloadManagerListener>();
                        downloading[url.srcUrl].Add(listener);
                        Logger.Debug("RequestDownloadImage same image");
                    }
                    else
                    {
                        downloading[url.srcUrl].Add(listener);
                    }
                    return true;
                }

                downloading.Add(url.srcUrl, null);
            }

            // Even when ret is true the download still runs, into the existing file name; ret only
            // decides whether a new name is needed.
            if (ret == false)
            {
                // 기존 파일이 없으면 새 파일을 만든다.
                if (autofilename == null)
                {
                    fname = IMAGE_PATH + AllocIndex() + ".png";
                }
                else
                {
                    fname = autofilename;
                }
            }

            // Counted only for requests that actually start a download; buffered and joined
            // requests never change it.
            lock (tsLock)
            {
                activityCount++;
            }

            Logger.Debug("RequestDownloadImage srcUrl : " + url.srcUrl + " / " + fname);

            // The job receives its target path in url.fullfilename, which Save later stores as the
            // entry's uri.
            url.fullfilename = fname;
            fileDownloader.DownloadInBackground(url, new ResultCallback(this, listener));
            return true;
        }


        /// <summary>
        /// Remove image from memory/storage
        /// 
        /// </summary>
        /// <param name="srcUrl"></param>
        public void RemoveImage(string srcUrl)
        {
            // Deletes the file and the entry under tsLock. Global handlers are told, and a save is
            // scheduled, after the lock is released and only when the URL was known. A missing
            // file is not an error; the entry is still removed.
            Logger.Debug("RemoveImage   srcUrl: " + srcUrl);
            bool success = false;
            lock (tsLock)
            {
                success = hashs.ContainsKey(srcUrl);
                if (success)
                {
                    ImageObject obj = hashs[srcUrl];
                    Logger.Debug(String.Format("File remove :{0}", obj.uri));
                    try
                    {
                        FileInfo info = new FileInfo(obj.uri);
                        if (info.Exists)
                        {
                            info.Delete();
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error("MESSAGE:" + e.Message);
                    }
                    hashs.Remove(srcUrl);
                }
                else
                {
                    Logger.Debug(String.Format("File not found:{0}", srcUrl));
                }
            }
            if (success)
            {
                NotifyRemove(srcUrl);
                if (!flagDirty)
                {
                    EventManager.Send(CbSaveFile, new EventManager.Object(this), EventManager.Priority.Low);
                    flagDirty = true;
                }
            }
        }



        /// <summary>
        /// reference count를 늘림. 외부에서 loadImage 할 때 사용.
        /// </summary>
        /// <param name="srcUrl"></param>
        /// <returns></returns>
        public bool IncReferenceCount(string srcUrl)
        {
            // An unknown URL gets a placeholder entry with an empty uri and magic key, so the
            // count can be held before the image arrives; Save keeps that count when the download
            // completes. Each call also stamps a fresh sequence, and the result is always true.
            lock (tsLock)
            {
                if (!hashs.ContainsKey(srcUrl))
                {
                    hashs.Add(srcUrl, new ImageObject("", "", 0));
                    Logger.Error(String.Format("There is no image in DownloadManager:{0}", srcUrl));
                }
                var obj = hashs[srcUrl];
                obj.sequence = AllocSequence();
                obj.referenceCount++;
                Logger.Debug(String.Format("REFERENCE++ {0} => {1}  --> EXP", srcUrl, obj.referenceCount));
            }
            return true;
        }

        /// <summary>
        /// reference count를 줄임. 외부에서 loadImage 이후에 필수적으로 해줘야됨.
        /// </summary>
        /// <param name="srcUrl"></param>
        /// <param name="cache"></param>
        /// <returns></returns>
        public bool DecReferenceCount(string srcUrl, bool cache)
        {
            // Returns false for an empty URL or one not in hashs, true otherwise.
            if (string.IsNullOrEmpty(srcUrl))
            {
                Logger.Error("srcUrl is null");
                return false;
            }
            lock (tsLock)
            {
                if (!hashs.ContainsKey(srcUrl))
                {
                    Logger.Error("Can't find " + srcUrl);
                    return false;
                }

                ImageObject obj = hashs[srcUrl];
                obj.referenceCount--;
                Logger.Debug(String.Format("----> EXP {0}  {1}", obj.referenceCount, srcUrl));
                // Extra releases push the count below zero; this is only logged.
                // RemoveUnnecessaryImage then no longer sees a count of exactly zero and keeps the
                // file, while SaveFile treats the entry as unreferenced.
                if (obj.referenceCount < 0)
                {
                    Logger.Debug(String.Format("----> EXP !!! {0}", srcUrl));
                }
                Logger.Debug("REFERENCE-- " + srcUrl + " => " + obj.referenceCount);

                // With cache false, the last release deletes the file and the entry, but only
                // while the power state is On; otherwise the entry stays with its count at or
                // below zero. NotifyRemove is called in both cases, here inside tsLock. With cache
                // true the entry stays for SaveFile or RemoveUnnecessaryImage to handle later.
                if (obj.referenceCount <= 0 && !cache)
                {
                    if (pm.PowerState() == PowerManager.State.On)
                    {
                        Logger.Debug(String.Format("obj.uri:{0}", obj.uri));

                        try
                        {
                            FileInfo info = new FileInfo(obj.uri);
                            if (info.Exists)
                            {
                                info.Delete();
                            }
                            hashs.Remove(srcUrl);
                        }
                        catch (ArgumentException t)
                        {
                            Logger.Error(String.Format("MESSAGE:{0}", t.Message));
                        }
                    }
                    NotifyRemove(srcUrl);
                }
            }
            return true;
        }

        /// <summary>
        /// 이미지 관련 DEBUG 정보 출력
        /// </summary>
        public string DebugInfo()
        {
            // Builds a plain-text dump. It lists each entry with its image size from SizeManager
            // and its reference count, then the files and byte totals of IMAGE_PATH, INDEX_PATH
            // and the shared home folder, a recursive listing below that folder, and the raw
            // FILE_FILES JSON. Failures in the last two parts are swallowed; failures in the
            // earlier parts are not.
            string txt = "# DownloadManager\n";

            SizeManager sm = SizeManager.GetInstance();

            lock (tsLock)
            {
                foreach (var pair in hashs)
                {
                    int w, h;
                    sm.GetSize(pair.Value.uri, out w, out h);
                    txt += string.Format("DM {0}:{1}:{2}X{3} REFCNT:{4}\n", pair.Key, pair.Value.uri, w, h, pair.Value.referenceCount);
                }
            }

            txt += String.Format("--{0}\n", IMAGE_PATH);
            long sum = 0;
            var entris = Directory.GetFiles(IMAGE_PATH, "*");
            foreach (var t in entris)
            {
                FileInfo info = new FileInfo(t);
                txt += String.Format("{0}:{1}\n", t, info.Length);
                sum += info.Length;
            }
            txt += String.Format("SIZE:{0}\n", sum);

            txt += String.Format("--{0}\n", INDEX_PATH);
            sum = 0;
            entris = Directory.GetFiles(INDEX_PATH, "*");
            foreach (var t in entris)
            {
                FileInfo info = new FileInfo(t);
                txt += String.Format("{0}:{1}\n", t, info.Length);
                sum += info.Length;
            }
            txt += String.Format("SIZE:{0}\n", sum);

            txt += "--/home/owner/share-----\n"; // DEVICE 상 파일들 모두 보기
            entris = Directory.GetFiles("/home/owner/share/", "*");
            sum = 0;
            foreach (var t in entris)
            {
                FileInfo info = new FileInfo(t);
                txt += String.Format("{0}:{1}\n", t, info.Length);
                sum += info.Length;
            }
            txt += String.Format("SIZE:{0}\n", sum);

            try
            {
                txt += "--DIR_RECUR------\n"; // 하위 폴더 모두 보기
                List<String> list = new List<String>();
                var entries = Directory.GetDirectories("/home/owner/share/");
                foreach (var t in entries)
                {
                    list.Add(t);
                }
                sum = 0;
                // Breadth-first: folders are taken from the front of list and their subfolders
                // appended to the back.
                while (list.Count > 0)
                {
                    var temp = list[0];
                    txt += String.Format("{0}\n", temp);
                    entris = Directory.GetFiles(temp, "*");
                    foreach (var t in entris)
                    {
                        FileInfo info = new FileInfo(t);
                        txt += String.Format("{0}:{1}\n", t, info.Length);
                        sum += info.Length;
                    }
                    list.RemoveAt(0);
                    var subFolders = Directory.GetDirectories(temp);
                    if (subFolders.Length > 0)
                    {
                        foreach (var t in subFolders)
                        {
                            list.Add(t);
                        }
                    }
                }
                txt += String.Format("SIZE:{0}\n", sum);
                txt += "-----------------\n";
            }
            catch (Exception)
            {
            }
            try
            {
                using (CSStreamReader sr = new CSStreamReader(FILE_FILES))
                {
                    string line = sr.ReadToEnd();
                    txt += line;
                }
            }
            catch (Exception)
            {
            }
            txt += "-----------------\n";
            return txt;
        }

        /// <summary>
        /// SmartClick 또는 큐레이션에서 보관되는 이미지 파일 중, 
        /// reference count가 0인 이미지 파일을 제거하여 압출. 
        /// </summary>
        public void RemoveUnnecessaryImage()
        {
            // Entries with a count of exactly zero are candidates for removal; each must pass
            // every ICheckRemoveHandler and must not be downloading. Files of entries with other
            // counts, and of candidates kept here, go into fileNames so the directory sweep below
            // leaves them alone.
            Logger.Debug("");
            List<string> keys = new List<string>();
            Dictionary<string, string> fileNames = new Dictionary<string, string>();
            try
            {
                lock (tsLock)
                {
                    foreach (var pair in hashs)
                    {
                        Logger.Debug(String.Format(" {0} / {1}", pair.Key, pair.Value.referenceCount));
                        if (pair.Value.referenceCount == 0)
                        {
                            keys.Add(pair.Key);
                        }
                        else
                        {
                            if (!fileNames.ContainsKey(pair.Value.uri))
                            {
                                fileNames.Add(pair.Value.uri, "");
                            }
                        }
                    }
                }
                if (keys.Count > 0)
                {
                    // Begin is called on each handler once before any CheckRemove, and End once
                    // after the last.
                    foreach (var t in listCheckRemove)
                    {
                        t.Begin();
                    }
                    foreach (var t in keys)
                    {
                        bool success = true;
                        // Every handler is asked, even after one has refused.
                        foreach (var t1 in listCheckRemove)
                        {
                            if (!t1.CheckRemove(t))
                            {
                                success = false;
                            }
                        }
                        lock (downloading)
                        {
                            if (downloading.ContainsKey(t))
                            {
                                success = false;
                            }
                        }
                        if (success)
                        {
                            // RemoveImage takes tsLock itself, notifies the global handlers and
                            // schedules the FILE_FILES save.
                            RemoveImage(t);
                        }
                        else
                        {
                            lock (tsLock)
                            {
                                ImageObject obj;
                                if (hashs.TryGetValue(t, out obj) && !fileNames.ContainsKey(obj.uri))
                                {
                                    fileNames.Add(obj.uri, "");
                                }
                            }
                        }
                    }
                    foreach (var t in listCheckRemove)
                    {
                        t.End();
                    }
                }

                // Every file in IMAGE_PATH that is not the file of an entry with a nonzero count,
                // or of one kept above, is deleted here. This includes files that no entry lists.
                var entries = Directory.GetFiles(IMAGE_PATH, "*");
                foreach (var t in entries)
                {
                    if (!fileNames.ContainsKey(t))
                    {
                        FileInfo info = new FileInfo(t);
                        if (info.Exists)
                        {
                            Logger.Debug("Remove file : " + t);
                            info.Delete();
                        }
                    }
                }
                foreach (var t in keys)
                {
                    if (!File.Exists(t))
                    {
                        FilesValidation = false;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Overload for ICheckRemoveHandler that fills listCheckRemove; these removal vetoes are
        /// kept apart from the IGlobalHandler notifications.
        /// </summary>
        public void SubscribeHandler(ICheckRemoveHandler handler)
        {
            listCheckRemove.Add(handler);
        }

        /// <summary>
        /// Removes only the first matching occurrence from listCheckRemove.
        /// </summary>
        public void UnsubscribeHandler(ICheckRemoveHandler handler)
        {
            listCheckRemove.Remove(handler);
        }
    }
}
