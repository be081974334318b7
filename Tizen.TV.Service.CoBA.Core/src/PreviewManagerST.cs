/*
 * Keeps a per-package cache of preview sections and tiles in step with the content database and
 * tells registered listeners when an id changes. Update queues package ids, throttled per id by
 * UpdateHandler, and a worker thread (m_ThUpdate) drains the queue through ThUpdate: fetch
 * metadata, parse it into PreviewEntry, drop entries with more than 40 tiles, compare with the
 * cache through Storage, and only on a difference post OnSaveEventForMainThreadSwitching to
 * FSEventManager, which rebuilds the package with SaveEntry and Save under the cache's lock. A
 * second thread writes every fetched metadata string to a file under DB.PATH_DATA. Create must run
 * first because it builds the cache, the database event source and both threads; Finish wakes both
 * threads so they exit.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using ITimer = Tizen.TV.Service.CoBA.BPI.Library.ITimer;
using Tizen.TV.Network.Curl;
using Tizen.TV.Service.ContentService;

namespace Tizen.TV.Service.CoBA.Core
{
        /// <summary>
        /// Implements ITimer so that the listen timer built in OnStartTimer calls OnTimer on this
        /// object. Most public members pass straight through to the cache field, so they assume
        /// Create has already run.
        /// </summary>
        class PreviewManagerST : ITimer
        {
                /// <summary>
                /// Interval handed to GetTimer for the timer that keeps retrying
                /// contentDBEvent.Listen from OnTimer.
                /// </summary>
                static readonly uint TIMER_TRY_LISTEN = 1000;
                DownloadManager dm = new DownloadManager();
                /// <summary>
                /// Null until Create builds it. Create refuses a second build while this is set,
                /// and Destroy sets it back to null.
                /// </summary>
                PreviewManagerCache cache = null;

                /// <summary>
                /// Assigned at the end of Create and read by the static EventReceiveCallback, which
                /// has no instance of its own.
                /// </summary>
                static PreviewManagerST singleton = null;
                /// <summary>
                /// Public switch checked in two places: OnTimer only calls Listen while it is true,
                /// and Destroy only calls StopListening while it is true.
                /// </summary>
                public static bool ContentDBSync = false;

                /// <summary>
                /// Created and subscribed in Create, then disposed and cleared in Destroy.
                /// </summary>
                ContentDBEvent contentDBEvent = null;

                /// <summary>
                /// Kept as a field so the listen timer stays referenced after OnStartTimer returns.
                /// </summary>
                CSTimer timerListen = null;

                /// <summary>
                /// Guards listLog, listUpdateId and updateHandler. It is a separate object from
                /// singletonLock, which guards cache rebuilds.
                /// </summary>
                static readonly Object autolock = new Object();
                /// <summary>
                /// Set in Create to the cache's own autolock object, so the save event locks the
                /// same object the cache exposes.
                /// </summary>
                public Object singletonLock = null; //for OnSaveEventForMainThreadSwitching

                /// <summary>
                /// Counts entries waiting in listLog. PreviewMetadata releases once per added entry
                /// and Finish releases once more to wake the writer. The maximum count is 50; a
                /// release beyond that throws SemaphoreFullException.
                /// </summary>
                Semaphore semLog = new Semaphore(0, 50);

                /// <summary>
                /// FIFO of metadata strings waiting to be written to disk by m_WriteLog. It is only
                /// read or changed while autolock is held.
                /// </summary>
                List<PackageData> listLog = new List<PackageData>();

                /// <summary>
                /// Per-id throttle used by Update. It is only called while autolock is held.
                /// </summary>
                UpdateHandler updateHandler = new UpdateHandler();


                /// <summary>
                /// Json.NET fills these public fields by name when a PreviewEntry is deserialized.
                /// Only some of them end up in the cached tile JSON.
                /// </summary>
                public class Tiles
                {
                        public long _id;
                        public string action_play_url;
                        public string action_type;
                        public string height;
                        public string image_path;
                        public string image_url;
                        public string is_playable;
                        public long section_id;
                        public string subtitle;
                        public string title;
                        public long width;
                        public string source_icon_path;
                        public string source_icon_url;
                        public string extra_app_id;
                        public long is_progress;
                        public long display_from;
                        public long display_until;
                        public string extra;
                        public string public_extra;

                        /// <summary>
                        /// Builds the JSON stored in the cache for this tile. Several fields are
                        /// renamed on the way (image_url becomes focused_icon, extra becomes
                        /// extra_data, _id becomes tile_id), and the section's title and display
                        /// modes are copied in. CompareCache compares this string character by
                        /// character against the cached value, so any change to the mapping makes
                        /// every cached tile count as changed on the next update.
                        /// </summary>
                        public string MakeJson(string storedId, Sections section)
                        {
                                JsonData jsonData = new JsonData();
                                jsonData.stored_id = storedId;
                                jsonData.action_play_url = this.action_play_url;
                                jsonData.action_type = this.action_type;
                                jsonData.title = this.title;
                                jsonData.subtitle = this.subtitle;
                                jsonData.focused_icon = this.image_url;
                                jsonData.tile_id = this._id;
                                jsonData.section_title = section.title;
                                jsonData.extra_app_id = this.extra_app_id;
                                jsonData.extra_data = this.extra;
                                // Fixed type value. Every tile built here carries it, whatever the
                                // source data says.
                                jsonData.type = "ImageTextPreview";  //Preview tile
                                jsonData.extension = new JsonData.Extension();
                                jsonData.extension.is_playable = this.is_playable;
                                jsonData.extension.is_progress = this.is_progress;
                                jsonData.extension.display_from = this.display_from;
                                jsonData.extension.display_until = this.display_until;
                                jsonData.extension.source_icon_url = this.source_icon_url;
                                jsonData.extension.title_display_mode = section.title_display_mode;
                                jsonData.extension.subtitle_display_mode = section.subtitle_display_mode;
                                // public_extra is only parsed when present. Malformed JSON, or a
                                // missing video_url or is_resumable key (the indexer returns null
                                // and ToString then throws), lands in the catch. For example,
                                // {"video_url":"x"} with no is_resumable still serializes the
                                // tile, but with public_extra set to null.
                                if (!string.IsNullOrEmpty(public_extra))
                                {
                                        try
                                        {
                                                var at = JObject.Parse(public_extra);

                                                jsonData.public_extra = new JsonData.PublicExtra();
                                                jsonData.public_extra.video_url = at["video_url"].ToString();
                                                jsonData.public_extra.is_resumable = at["is_resumable"].ToString();
                                        }
                                        catch
                                        {
                                                FSLogger.Error("public_extra is wrong ! : [" + public_extra + "]");
                                                jsonData.public_extra = null;
                                        }
                                }
                                // With Json.NET's default settings, null members are still written
                                // as null properties, so the output always has the same set of
                                // keys for a given shape.
                                return JsonConvert.SerializeObject(jsonData);
                        }

                        /// <summary>
                        /// Writes a subset of the tile fields to the debug log. It has no effect on
                        /// the cache.
                        /// </summary>
                        public void Print()
                        {
                                FSLogger.Debug("         Tile._id             :" + _id);
                                FSLogger.Debug("         Tile.image_url       :" + image_url);
                                FSLogger.Debug("         Tile.title           :" + title);
                                FSLogger.Debug("         Tile.subtitle        :" + subtitle);
                                FSLogger.Debug("         Tile.is_playable     :" + is_playable);
                                FSLogger.Debug("         Tile.action_play_url :" + action_play_url);
                                FSLogger.Debug("         Tile.action_type     :" + action_type);
                                FSLogger.Debug("         Tile.source_icon_url :" + source_icon_url);
                                FSLogger.Debug("         Tile.extra_app_id    :" + extra_app_id);
                                FSLogger.Debug("         Tile.extra           :" + extra);
                                FSLogger.Debug("         Tile.public_extra    :" + public_extra);
                        }
                        /// <summary>
                        /// Shape of the serialized tile. The order of the field declarations sets
                        /// the property order in the JSON, which matters for the string comparison
                        /// in Storage.Compare.
                        /// </summary>
                        private class JsonData
                        {
                                public string stored_id = null;
                                public string action_play_url = null;
                                public string action_type = null;
                                public string title = null;
                                public string subtitle = null;
                                public string focused_icon = null;
                                public long tile_id = 0;
                                public string section_title = null;
                                public string extra_app_id = null;
                                public string type = null;
                                public string extra_data = null;
                                public Extension extension = null;
                                public PublicExtra public_extra = null;

                                public class Extension
                                {
                                        public string is_playable = null;
                                        public long is_progress = 0;
                                        public long display_from = 0;
                                        public long display_until = 0;
                                        public string source_icon_url = null;
                                        public string title_display_mode = null;
                                        public string subtitle_display_mode = null;
                                }

                                public class PublicExtra
                                {
                                        public string video_url = null;
                                        public string is_resumable = null;
                                }
                        }
                }

                /// <summary>
                /// Section as received in the metadata. tiles may be null, for example for sections
                /// that only point to another section through extra.
                /// </summary>
                public class Sections
                {
                        public long _id;
                        public string accelerator_id;
                        public long position;
                        public string title;
                        public string title_display_mode;
                        public string subtitle_display_mode;
                        public Tiles[] tiles;
                        public string extra;

                        /// <summary>
                        /// Serializes only title, position, the two display modes and
                        /// extra.additional_section_id. _id, accelerator_id and tiles are left out,
                        /// and the section id becomes part of the cache key instead. SaveEntry and
                        /// CompareCache test the returned text for the substring
                        /// additional_section_id to pick how the section is stored.
                        /// </summary>
                        public string MakeJson()
                        {
                                JsonData jsonData = new JsonData
                                {
                                        title = this.title,
                                        position = this.position,
                                        title_display_mode = this.title_display_mode,
                                        subtitle_display_mode = this.subtitle_display_mode
                                };
                                if (!string.IsNullOrEmpty(extra))
                                {
                                        try
                                        {
                                                JObject jObject = JObject.Parse(extra);
                                                jsonData.extra = new JsonData.Extra();
                                                // A missing additional_section_id key makes the
                                                // indexer return null, so ToString throws and extra
                                                // ends up null. The JSON then has "extra":null and
                                                // the substring test treats the section as one
                                                // without an additional id.
                                                jsonData.extra.additional_section_id = jObject["additional_section_id"].ToString();
                                        }
                                        catch
                                        {
                                                FSLogger.Error("section->extra is wrong ! : [" + extra + "]");
                                                jsonData.extra = null;
                                        }
                                }
                                return JsonConvert.SerializeObject(jsonData);
                        }

                        private class JsonData
                        {
                                public string title = null;
                                public long position = 0;
                                public string title_display_mode = null;
                                public string subtitle_display_mode = null;
                                public Extra extra = null;

                                public class Extra
                                {
                                        public string additional_section_id = null;
                                }
                        }
                }

                /// <summary>
                /// Top-level object deserialized from the metadata string. ThUpdate, LoadPreviewDB
                /// and CompareCache all use sections, which may be null.
                /// </summary>
                protected class PreviewEntry
                {
                        public long _id;
                        public string app_pkg_name;
                        public long enabled;
                        public Sections[] sections;

                        public PreviewEntry()
                        {
                        }
                }

        #region PackageData
                /// <summary>
                /// One queued log item: the package name and the raw metadata string that
                /// PreviewMetadata fetched for it.
                /// </summary>
                class PackageData
                {
                        public string packageName;
                        public string data;
                        public PackageData(string packageName, string data)
                        {
                                this.packageName = packageName;
                                this.data = data;
                        }
                        /// <summary>
                        /// Writes the metadata to DB.PATH_DATA + "previewdb/" + packageName and
                        /// creates the folder if needed. FileMode.Create overwrites any earlier
                        /// copy. BinaryWriter.Write(string) stores a length prefix followed by the
                        /// string bytes, not plain text. Disposing the writer closes the file
                        /// stream. Null data is skipped, and IO errors are only logged.
                        /// </summary>
                        public void Write()
                        {
                                if (data == null) return;
                                try
                                {
                                        using (new CheckTime("WriteLog:" + packageName + ", " + DB.PATH_DATA + ", " + data.Length))
                                        {
                                                FSLogger.Debug("PackageName:" + DB.PATH_DATA + packageName);
                                                var dir = new DirectoryInfo(DB.PATH_DATA + "previewdb/");
                                                if (!dir.Exists)
                                                {
                                                        dir.Create();
                                                }
                                                Stream strDB = File.Open(DB.PATH_DATA + "previewdb/" + packageName, FileMode.Create);
                                                using (BinaryWriter binary = new BinaryWriter(strDB))
                                                {
                                                        binary.Write(data);
                                                }
                                        }
                                }
                                catch (Exception e)
                                {
                                        FSLogger.Debug("Can't write file : " + e.Message);
                                }
                        }
                }
        #endregion
        #region Compare

                /// <summary>
                /// Snapshot of the cached tree for one package, flattened in the order CompareCache
                /// walks a PreviewEntry: each section id followed by its tile ids. Compare consumes
                /// the snapshot from the front, so order matters as much as content.
                /// </summary>
                private class Storage
                {
                        PreviewManager pm = new PreviewManager();
                        List<Object> list = new List<Object>();
                        public string[] Sections
                        {
                                get;
                                private set;
                        }

                        public bool IsEmpty
                        {
                                get { return list.Count == 0; }
                        }

                        /// <summary>
                        /// Reads through a new PreviewManager, not through this class's cache
                        /// field. When the package has no children, the list stays empty. A section
                        /// whose children list is null adds only its own item.
                        /// </summary>
                        public Storage(string packageName)
                        {
                                Sections = pm.Childs(packageName);
                                if (Sections == null) return;
                                foreach (string sectionID in Sections)
                                {
                                        list.Add(new Object(sectionID, pm.Data(sectionID)));
                                        string[] childs = pm.Childs(sectionID);
                                        if (childs == null)
                                        {
                                                continue;
                                        }
                                        foreach (string tileId in childs)
                                        {
                                                list.Add(new Object(tileId, pm.Data(tileId)));
                                        }
                                }
                        }

                        /// <summary>
                        /// Matches only against the head of the snapshot. On an exact match of both
                        /// key and JSON, the head is removed and the call returns true. Otherwise
                        /// the snapshot is left as it was and the call returns false. step only
                        /// records how far the call got, for the error log.
                        /// </summary>
                        public bool Compare(string id, string json)
                        {
                                int step = 0;
                                try
                                {
                                        step = 1;
                                        if (list == null)
                                        {
                                                return false;
                                        }

                                        step = 2;
                                        if (list.Count == 0) return false;

                                        step = 3;
                                        // Example: the snapshot holds [section@3, tile@7].
                                        // Compare("section@3", same json) removes the head and
                                        // returns true. A following Compare("tile@8", ...) then
                                        // returns false because the head key is tile@7. A null
                                        // cached key or json throws here, which is caught and
                                        // logged as step 3.
                                        if (list[0].key.CompareTo(id) == 0 && list[0].json.CompareTo(json) == 0)
                                        {
                                                step = 4;
                                                list.RemoveAt(0);
                                                step = 5;
                                                return true;
                                        }
                                }
                                catch (Exception e)
                                {
                                        FSLogger.Error("ERROR: STEP:" + step + " : " + e.Message);
                                        return false;
                                }
                                return false;
                        }

                        private class Object
                        {
                                public string key;
                                public string json;
                                public Object(string _key, string _json) { key = _key; json = _json; }
                        }
                }
        #endregion
        #region UpdateHandler

                /// <summary>
                /// Limits how often each id may be queued for a refresh. The first request for an
                /// id is allowed at once. A request within the window after the last recorded time
                /// is deferred through History's timer instead.
                /// </summary>
                private class UpdateHandler
                {
                        Dictionary<string, History> dicHistory = new Dictionary<string, History>();
                        /// <summary>
                        /// An unseen id gets a History stamped with the current time and is
                        /// allowed. A known id is allowed only once its window has passed.
                        /// </summary>
                        public bool IsPossible(string id)
                        {
                                if (!dicHistory.ContainsKey(id))
                                {
                                        dicHistory.Add(id, new History(id));
                                        FSLogger.Debug("IsPossible:" + id + ", true");
                                        return true;
                                }
                                else if (dicHistory[id].IsPossible())
                                {
                                        FSLogger.Debug("IsPossible:" + id + ", true");
                                        return true;
                                }
                                else
                                {
                                        FSLogger.Debug("IsPossible:" + id + ", false");
                                        return false;
                                }
                        }

                        /// <summary>
                        /// Defers a refresh of id: it creates the History if needed and restarts
                        /// that History's timer.
                        /// </summary>
                        public void Request(string id)
                        {
                                FSLogger.Debug("Request:" + id);
                                if (!dicHistory.ContainsKey(id))
                                {
                                        dicHistory.Add(id, new History(id));
                                }
                                dicHistory[id].Request();
                        }

                        /// <summary>
                        /// Stamps id with the current time, which starts a fresh throttle window
                        /// for it.
                        /// </summary>
                        public void Update(string id)
                        {
                                if (!dicHistory.ContainsKey(id))
                                {
                                        dicHistory.Add(id, new History(id));
                                }
                                dicHistory[id].time = FSLogger.CurrentTime();
                                FSLogger.Debug("Update:" + id + "/" + dicHistory[id].time);
                        }

                        /// <summary>
                        /// Throttle state for one id: the last recorded time and a timer that is
                        /// built on first use.
                        /// </summary>
                        private class History : ITimer
                        {

                                public long time;
                                string id;

                                CSTimer timer = null;

                                public History(string id)
                                {
                                        this.id = id;
                                        this.time = FSLogger.CurrentTime();
                                }
                                public bool IsPossible()
                                {
                                        // Example: time is 5,000,000 and CurrentTime() returns
                                        // 5,400,000. The difference of 400,000 is below 1,000,000,
                                        // so the refresh is not yet possible.
                                        if (FSLogger.CurrentTime() - time < 1000000) //1[s] 
                                        {
                                                return false;
                                        }
                                        return true;
                                }

                                /// <summary>
                                /// Stop followed by Start restarts the countdown, so a burst of
                                /// requests for the same id ends in one deferred refresh after the
                                /// last one. Resetting time also pushes the throttle window
                                /// forward.
                                /// </summary>
                                public void Request()
                                {
                                        if (timer == null)
                                        {
                                                timer = BPIFactory.GetInstance().GetLibrary().GetTimer(1000);
                                                timer.SetHandler(this);
                                        }
                                        timer.Stop(true);
                                        timer.Start();

                                        time = FSLogger.CurrentTime();

                                }

                                /// <summary>
                                /// Hands the deferred refresh to a new PreviewManager's Update for
                                /// this id. Returning false matches the value the outer OnTimer
                                /// gives once it has nothing more to do.
                                /// </summary>
                                public bool OnTimer()
                                {
                                        PreviewManager preview = new PreviewManager();
                                        preview.Update(id);
                                        return false;
                                }
                        }
                }
        #endregion
                /// <summary>
                /// Returns false without doing anything when cache is already set. Otherwise it
                /// builds the cache, subscribes to database events and starts the updater and log
                /// threads. Any exception is only logged. singleton is assigned and true returned
                /// whether or not the try block finished.
                /// </summary>
                public bool Create()
                {
                        using (CheckTime ct = new CheckTime("PreviewManagerST:Create"))
                        {
                                if (cache != null)
                                {
                                        return false;
                                }
                                try
                                {
                                        ct.Check();
                                        cache = new PreviewManagerCache(
                                                 new PreviewManagerCache.RequestImageHandler(OnRequestImageHandler)
                                        );
                                        // The save event later locks this object, so a rebuild and
                                        // the cache's own locked work do not run at the same time.
                                        singletonLock = cache.autolock; //for OnSaveEventForMainThreadSwitching

                                        ct.Check();
                                        contentDBEvent = new ContentDBEvent();
                                        // EventReceiveCallback is static and relies on singleton,
                                        // which is assigned after this subscription, at the end of
                                        // Create.
                                        contentDBEvent.EventReceived += EventReceiveCallback;
                                        ct.Check();
                                        {
                                                // The two loops below run until Finish sets escape.
                                                // Destroy does not stop them.
                                                Thread th = new Thread(unused => m_ThUpdate());
                                                th.Start();

                                                th = new Thread(unused => m_WriteLog());
                                                th.Start();
                                        }
                                }
                                catch (Exception e)
                                {
                                        FSLogger.Exception(e);
                                }
                                singleton = this;
                                return true;
                        }
                }

                /// <summary>
                /// Stops listening only when ContentDBSync is set, then disposes the event source
                /// and clears cache. It does not end the worker threads; Finish does that.
                /// </summary>
                public void Destroy()
                {
                        FSLogger.Debug("Destroy");

                        if (ContentDBSync == true)
                        {
                                contentDBEvent.StopListening();
                        }

                        contentDBEvent.Dispose();

                        contentDBEvent = null;
                        cache = null;

                }

        #region Log
                /// <summary>
                /// Log writer loop. Each semaphore release stands for one queued item. The item is
                /// taken out under autolock, but the file is written after the lock is released, so
                /// slow IO does not block PreviewMetadata or Update callers.
                /// </summary>
                void m_WriteLog()
                {
                        FSThread.SetName("WriteLogThread");
                        PackageData data = null;
                        while (!escape)
                        {
                                semLog.WaitOne();
                                // Finish sets escape before it releases, so the wake-up it causes
                                // exits here instead of reading the list.
                                if (escape)
                                {
                                        FSLogger.Debug("WriteLogThread escape");
                                        break;
                                }
                                lock (autolock)
                                {
                                        if (listLog.Count == 0) continue;
                                        data = listLog[0];
                                        listLog.RemoveAt(0);
                                }
                                data.Write();
                        }
                        FSLogger.Debug("WriteLogThread Termiated");
                }

                /// <summary>
                /// Fetches the preview metadata JSON for a package from ContentDBAPI and queues a
                /// copy for the log writer. A null result is still queued; PackageData.Write skips
                /// it. Release happens after the lock is dropped, so the writer never wakes while
                /// the lock is still held here.
                /// </summary>
                protected string PreviewMetadata(string packageName)
                {
                        string data = null;
                        using (new CheckTime("CT:PreviewMetadata:" + packageName))
                        {
                                data = ContentDBAPI.GetPreviewMetadata(packageName);

                                lock (autolock)
                                {
                                        listLog.Add(new PackageData(packageName, data));
                                }
                                semLog.Release();
                        }
                        return data;
                }

        #endregion
        #region LoadPreviewDB
                /// <summary>
                /// Rebuilds one package's subtree in the cache. It removes the package, stores
                /// app_pkg_name, adds section entries under the package and tile entries under
                /// their section, and requests image downloads for each tile. None of these calls
                /// saves; callers run Save afterwards. When no download was requested, listeners of
                /// the package are notified here at once.
                /// </summary>
                protected void SaveEntry(string packageName, PreviewEntry entry)
                {
                        int downloadCount = 0;
                        string storedId = "";
                        // storedId starts as an empty string and is written into every tile JSON
                        // built below.
                        Singleton<WebAppCommon>.GetInstance().GetStoredId(packageName, ref storedId);

                        // Dropping the old subtree first means sections or tiles that vanished
                        // from the metadata do not survive the rebuild.
                        cache.Remove(packageName, false);

                        cache.Set(packageName, "app_pkg_name", entry.app_pkg_name, false); //APP ID

                        if (entry.sections == null)
                        {
                                FSLogger.Debug("entry.sections is null");
                        }
                        else
                        {
                                foreach (Sections sec in entry.sections)
                                {
                                        String sec_json = sec.MakeJson();
                                        // Cases: additional_section_id present and tiles null
                                        // stores the section only. No additional id with tiles
                                        // present stores the section and its tiles. Both present
                                        // stores the section only and ignores its tiles. Neither
                                        // present stores nothing, only the error log below.
                                        // CompareCache uses the same table, so the two must stay
                                        // in step.
                                        bool isAdditionalSection = (sec_json.Contains("additional_section_id") || sec.tiles != null);
                                        bool isRealSection = (!sec_json.Contains("additional_section_id") && sec.tiles != null);

                                        if (sec.tiles == null)
                                        {
                                                FSLogger.Error("tiles is NULL");
                                        }

                                        String tileJson = null;
                                        String section_id = null;
                                        if (isAdditionalSection)
                                        {
                                                //Section with "additional_section_id" doesn't have "tiles".
                                                section_id = "section@" + sec._id;

                                                FSLogger.Debug("     section_id: " + section_id);
                                                cache.AddEntry(packageName, section_id, sec_json, false);
                                        }

                                        // isRealSection implies isAdditionalSection, so section_id
                                        // has always been set by the block above when tiles are
                                        // added under it.
                                        if (isRealSection)
                                        {
                                                foreach (Tiles t in sec.tiles)
                                                {
                                                        String tile_id = "tile@" + t._id;
                                                        tileJson = t.MakeJson(storedId, sec);

                                                        FSLogger.Debug("         Tile.Json     :" + tileJson);

                                                        // Tiles are added under the section id, not under
                                                        // the package, which gives the three-level package,
                                                        // section, tile tree that Storage and PrintEntry
                                                        // walk.
                                                        cache.AddEntry(section_id, tile_id, tileJson, false);

                                                        //Add "image", "source_icon" 
                                                        if (cache.RequestImageDownload(packageName, tile_id, t.image_url, true))
                                                        {
                                                                downloadCount++;
                                                        }

                                                        if (cache.RequestImageDownload(packageName, tile_id, t.source_icon_url, true))
                                                        {
                                                                downloadCount++;
                                                        }
                                                }
                                        }
                                }
                        }
                        FSLogger.Debug("LoadPreviewDB END : " + downloadCount);
                        if (downloadCount == 0)
                        {
                                Notify(packageName);
                        }
                }

                /// <summary>
                /// Synchronous reload used by Set and by InsertAll or Modify database events.
                /// Unlike ThUpdate it skips the 40-tile limit, the throttle and the comparison with
                /// the cache, and always rebuilds. Metadata that is missing, unparseable or has no
                /// sections leaves the cache untouched.
                /// </summary>
                protected void LoadPreviewDB(string packageName, bool save)
                {
                        using (new CheckTime("LoadpreviewDB:" + packageName))
                        {
                                string data = PreviewMetadata(packageName);
                                if (data == null)
                                {
                                        FSLogger.Error("GetPreviewMetadata() is null");
                                        return;
                                }

                                PreviewEntry entry = null;
                                try
                                {
                                        entry = JsonConvert.DeserializeObject<PreviewEntry>(data);
                                }
                                catch (Exception e)
                                {
                                        FSLogger.Error(e);
                                        return;
                                }
                                if (entry == null || entry.sections == null)
                                {
                                        FSLogger.Error("DeserializeObject or entry.section are NULL. packageName:" + (entry != null ? entry.app_pkg_name ?? "null" : "(entry==null)"));
                                        return;
                                }
                                FSLogger.Debug("app_pkg_name:" + entry.app_pkg_name + ", entry.sections:" + entry.sections);

                                SaveEntry(packageName, entry);

                                if (save)
                                {
                                        Save();
                                }
                        }
                }
        #endregion

                /// <summary>
                /// Static and independent of any instance. It delegates to
                /// PreviewManagerCache.Clear.
                /// </summary>
                public static void Clear()
                {
                        PreviewManagerCache.Clear();
                }

                /* Key & Value Handling */
                public void Set(string id, string values, bool save)
                {
                        // An id the cache does not hold is treated as a package name and loaded
                        // synchronously before the values are stored. values is then parsed as
                        // JSON. An empty string gives an empty object, while malformed JSON throws
                        // out of this method after the cache has already been updated.
                        if (!cache.Check(id))
                        {
                                FSLogger.Debug("A", "Set");
                                LoadPreviewDB(id, save);
                        }

                        cache.Set(id, values, save);

                        //Obtain the image data from preview app of "path db"
                        JObject jObj = (string.IsNullOrEmpty(values)) ? new JObject() : JObject.Parse(values);

                        // Either key may name an image URL. Value<string> returns null for an
                        // absent key, so only the keys present start a download, filed under the
                        // id's parent in the cache.
                        string[] getImgKeys = { "image", "focused_icon" };

                        foreach (string key in getImgKeys)
                        {
                                FSLogger.Debug("PARSING: " + key);

                                var imageUrl = jObj.Value<string>(key);
                                if (imageUrl != null)
                                {
                                        cache.RequestImageDownload(cache.Parent(id), id, imageUrl, false);
                                }
                        }
                }

                /// <summary>
                /// Pass-through to the cache. The cache decides what happens for unknown ids and
                /// keys.
                /// </summary>
                public bool Get(string id, string key, ref string value)
                {
                        return cache.Get(id, key, ref value);
                }
                public void Set(string id, string key, string value, bool save)
                {

                        // Unlike the other Set overload, an unknown id here only queues an
                        // asynchronous refresh through Update and does not load it first.
                        FSLogger.Debug("id:" + id + ", key:" + key + ", value:" + value);
                        if (!cache.Check(id))
                        {
                                Update(id);
                        }
                        cache.Set(id, key, value, save);

                        //Obtain the image data from preview app of "query param"
                        if (key.Contains("image") || key.Contains("focused_icon"))
                        {
                                cache.RequestImageDownload(cache.Parent(id), id, value, false);
                        }
                }

                /// <summary>
                /// Persists the cache. SaveEntry and the save = false paths depend on this being
                /// called afterwards.
                /// </summary>
                public void Save()
                {
                        cache.Save();
                }

                public string Data(string id)
                {
                        return cache.Data(id);
                }

                public bool SetChilds(string id, List<String> childs, bool save)
                {
                        return cache.SetChilds(id, childs, save);
                }

                /// <summary>
                /// Turns the cache's list into an array, keeping null as null so callers can tell a
                /// missing id from one with no children.
                /// </summary>
                public string[] Childs(string id)
                {
                        List<string> childs = cache.Childs(id);
                        return childs == null ? null : childs.ToArray();
                }

                /// <summary>
                /// Listeners registered under this exact id are notified after the removal.
                /// </summary>
                public void Remove(string id, bool save)
                {
                        cache.Remove(id, save);
                        Notify(id);
                }


                /// <summary>
                /// Returns true only when the database entry would rebuild exactly the cached
                /// sections and tiles, in the same order. With no sections, it is "unchanged" only
                /// if the package currently has no children in the cache. Leftover cached entries
                /// beyond the last compared item count as a change.
                /// </summary>
                protected bool CompareCache(string packageName, string storedId, PreviewEntry entry)
                {
                        // With no sections, the entry counts as unchanged only when the package
                        // has no children in the cache. For example, a package that still has one
                        // cached section returns false, and the save event then clears it through
                        // SaveEntry.
                        if (entry.sections == null)
                        {
                                bool ret = false;
                                PreviewManager pm = new PreviewManager();
                                string[] Childs = pm.Childs(packageName);
                                if (Childs == null || Childs.Length == 0)
                                {
                                        ret = true;
                                }
                                FSLogger.Debug("PID:" + packageName + ",SID:" + storedId + ",CHILDS:" + (Childs == null ? (int?)null : Childs.Length) + ",ret:" + ret);
                                return ret;
                        }

                        // Each Compare below must match the next item of the snapshot, so the
                        // first difference in content or order ends the walk with false.
                        Storage storage = new Storage(packageName);
                        foreach (Sections sec in entry.sections)
                        {
                                String sec_json = sec.MakeJson();

                                bool isAdditionalSection = (sec_json.Contains("additional_section_id") || sec.tiles != null);
                                bool isRealSection = (!sec_json.Contains("additional_section_id") && sec.tiles != null);
                                if (sec.tiles == null)
                                {
                                        FSLogger.Error("tiles is NULL");
                                }
                                if (isAdditionalSection)
                                {
                                        //Section with "additional_section_id" doesn't have "tiles".
                                        string section_id = "section@" + sec._id;
                                        // Example: the cache holds section@1 and tile@5, and the
                                        // entry has section 1 with tiles 5 and 6. section@1 and
                                        // tile@5 match, then tile@6 finds an empty snapshot and
                                        // returns false.
                                        if (!storage.Compare(section_id, sec_json))
                                        {
                                                FSLogger.Debug("COMPARE : SECTION " + section_id + " => FALSE");
                                                return false;
                                        }
                                }
                                if (isRealSection)
                                {
                                        foreach (Tiles tile in sec.tiles)
                                        {
                                                string tile_id = "tile@" + tile._id;

                                                if (!storage.Compare(tile_id, tile.MakeJson(storedId, sec)))
                                                {
                                                        FSLogger.Debug("COMPARE : TILE   " + tile_id + " => FALSE");
                                                        return false;
                                                }
                                        }
                                }
                        }
                        // Only a snapshot that was fully consumed means the cache holds nothing
                        // beyond the entry. Leftover items mean something was removed.
                        return storage.IsEmpty;
                }

                /// <summary>
                /// Runs when FSEventManager delivers the event that ThUpdate sent. userdata is the
                /// PreviewManagerST, param[0] is the package name and param[1] is the parsed entry.
                /// The rebuild and Save run under singletonLock inside one bulk operation.
                /// </summary>
                private static void OnSaveEventForMainThreadSwitching(FSEventManager.Object context)
                {
                        PreviewManagerST objPreviewManagerSt = (PreviewManagerST)context.userdata;

                        string packageName = (string)context.param[0];
                        PreviewEntry entry = (PreviewEntry)context.param[1];

                        FSLogger.Debug("OnSaveEventForMainThreadSwitching BEGIN packageName:" + packageName);
                        lock (objPreviewManagerSt.singletonLock)
                        {
                                using (BPIFactory.GetInstance().NewBulkOperation())
                                {
                                        FSLogger.Debug("app_pkg_name:" + entry.app_pkg_name + ", entry.sections:" + entry.sections);
                                        if (entry.sections != null) FSLogger.Debug("entry.sections count:" + entry.sections.Length);
                                        objPreviewManagerSt.SaveEntry(packageName, entry);
                                        objPreviewManagerSt.Save();
                                }
                        }

                        long usedMemory = 0;
                        int firstScreenState;
                        // When FirstScreenState is 1, GetTotalMemory(false) only reads the heap
                        // size. Otherwise GetTotalMemory(true) forces a garbage collection first,
                        // which costs time on this thread.
                        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.FirstScreenState, out firstScreenState);

                        if (firstScreenState == 1)
                        {
                                usedMemory = GC.GetTotalMemory(false);
                        }
                        else
                        {
                                usedMemory = GC.GetTotalMemory(true);
                        }

                        FSLogger.Debug(string.Format("OnSaveEventForMainThreadSwitching END : MEMORY:{0}, FirstScreenState:{1}", usedMemory, firstScreenState));
                }

                /// <summary>
                /// Runs on the updater thread for one queued id. It fetches and parses the
                /// metadata, rejects oversized data, and skips unchanged data. The actual rebuild
                /// is posted as an event, so the cache is not written from this thread.
                /// </summary>
                private void ThUpdate(string packageName)
                {
                        using (new CheckTime("ThUpdate:" + packageName))
                        {
                                string data = PreviewMetadata(packageName);
                                if (data == null)
                                {
                                        FSLogger.Error("GetPreviewMetadata() is null");
                                        return;
                                }
                                FSLogger.Debug("Data: [" + data + "]");
                                PreviewEntry entry = null;
                                try
                                {
                                        entry = JsonConvert.DeserializeObject<PreviewEntry>(data);
                                }
                                catch (Exception e)
                                {
                                        FSLogger.Error(e);
                                        FSLogger.Error("DATA:" + data);
                                        return;
                                }
                                if (entry == null)
                                {
                                        FSLogger.Debug("entry is null. data=" + data);
                                        return;
                                }

                                if (entry.sections != null)
                                {
                                        // Tiles are counted across every section with a tiles
                                        // array, including sections that SaveEntry would store
                                        // without their tiles.
                                        int tileCount = 0;
                                        foreach (Sections section in entry.sections)
                                        {
                                                if (section.tiles != null)
                                                {
                                                        tileCount += section.tiles.Length;
                                                }
                                        }
                                        // Example: sections with 25 and 16 tiles give 41, so the
                                        // whole update is dropped and the cache keeps its old
                                        // content. Exactly 40 passes.
                                        if (tileCount > 40)
                                        {
                                                FSLogger.Error(string.Format("The number of t iles is over 40.({0})", tileCount));
                                                return;
                                        }
                                }

                                string storedId = "";
                                Singleton<WebAppCommon>.GetInstance().GetStoredId(packageName, ref storedId);
                                // storedId is read with the same call SaveEntry uses, so the tile
                                // JSON built for the comparison matches what a rebuild would
                                // store.
                                if (CompareCache(packageName, storedId, entry))
                                {
                                        FSLogger.Debug("The data in " + packageName + " is the same as  the data in PreviewManagerCache");
                                        return;
                                }
                                // The send is asynchronous: ThUpdate returns before the rebuild,
                                // and the entry object travels with the event as param[1].
                                FSLogger.Debug("app_pkg_name:" + entry.app_pkg_name + ", entry.sections:" + entry.sections);

                                //Async
                                FSEventManager.Send(OnSaveEventForMainThreadSwitching, new FSEventManager.Object(this, packageName, entry));
                        }
                }

                /// <summary>
                /// Throttled ids are deferred through the handler's timer. An allowed id that is
                /// already waiting in the queue is ignored. Otherwise the id is stamped and queued.
                /// The semaphore is released only when the queue had been empty, because the worker
                /// drains the whole list on each wake. Example: A then B in quick succession makes
                /// the count 1 (release) and then 2 (no release), and one wake handles both.
                /// </summary>
                public void Update(string id)
                {
                        lock (autolock)
                        {
                                if (updateHandler.IsPossible(id))
                                {
                                        if (listUpdateId.Contains(id))
                                        {
                                                FSLogger.Debug("ignore Update for " + id + " : same request in the listUpdateId");
                                        }
                                        else
                                        {
                                                updateHandler.Update(id);
                                                listUpdateId.Add(id);
                                                if (listUpdateId.Count <= 1)
                                                {
                                                        semUpdate.Release();
                                                }
                                                FSLogger.Debug("SEMUPDATE RELEASE : " + id);
                                        }
                                }
                                else
                                {
                                        updateHandler.Request(id); //Delay Update
                                }
                        }
                }

                /// <summary>
                /// Released by Update when the queue goes from empty to one item, and once by
                /// Finish. Like semLog, it allows at most 50 pending releases.
                /// </summary>
                Semaphore semUpdate = new Semaphore(0, 50);
                List<String> listUpdateId = new List<String>();

                /// <summary>
                /// Set once by Finish. Both worker loops check it before waiting and again right
                /// after waking.
                /// </summary>
                bool escape = false;
                /// <summary>
                /// The escape check makes repeated calls harmless. The first call releases each
                /// semaphore once so that a thread blocked in WaitOne wakes, sees escape and leaves
                /// its loop.
                /// </summary>
                public void Finish()
                {
                        FSLogger.Debug("Finish " + escape);
                        if (escape == false)
                        {
                                escape = true;
                                semUpdate.Release();
                                semLog.Release();
                        }
                        FSLogger.Debug("Finish");
                }

                /// <summary>
                /// Reached through FSEventManager from the updater thread. It builds the listen
                /// timer with this object as handler, so each tick calls OnTimer.
                /// </summary>
                void OnStartTimer(FSEventManager.Object obj)
                {
                        using (new CheckTime("OnStartTimer"))
                        {
                                timerListen = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_TRY_LISTEN);
                                timerListen.SetHandler(this);
                                timerListen.Start();
                        }
                }

                static readonly string WM_CONTENTSERVICE_READY = ".contentservice_ready";
                /// <summary>
                /// Updater thread with three phases: wait for the ready marker file, wait for
                /// BPIFactory, then serve the update queue until Finish.
                /// </summary>
                void m_ThUpdate()
                {
                        FSThread.SetName("PreviewManagerUpdaterThread");
                        int counter = 0;
                        int timeToSleep = 1000;

                        //for WAM_CONTENTSERVICE_READY
                        while (true)
                        {
                                FSLogger.Debug(".");
                                // Polls the marker every second. The check runs before counter
                                // grows, so it breaks once counter reaches 31 (31 × 1000 = 31000 >
                                // 30000), after 31 sleeps, or earlier when the file exists.
                                FileInfo fileInfo = new FileInfo("/run/user/5001/" + WM_CONTENTSERVICE_READY);
                                if (fileInfo.Exists || ((counter * timeToSleep) > 30000)) // 30 secs
                                {
                                        break;
                                }
                                counter++;
                                Thread.Sleep(timeToSleep);
                        }

                        /** PreviewManagerST can be executed earlier than BPIFactory is created,
                         * so it waits 50mS repeatedly till the BPIFactory instance is available.
                         */
                        FSLogger.Debug(".");
                        // No time limit here: the thread waits as long as BPIFactory.GetInstance()
                        // returns null.
                        for (; ; )
                        {
                                if (BPIFactory.GetInstance() != null)
                                {
                                        break;
                                }
                                Thread.Sleep(50);
                        }

                        //Async
                        FSEventManager.Send(OnStartTimer, new FSEventManager.Object(null));

                        while (!escape)
                        {
                                semUpdate.WaitOne();
                                FSLogger.Debug("SEMUPDATE WAITONE");
                                if (escape)
                                {
                                        FSLogger.Debug("PreviewManagerUpdaterThread Escape");
                                        break;
                                }
                                string id = null;
                                // Takes ids one at a time under autolock and runs ThUpdate outside
                                // it, so Update callers are not blocked during metadata fetches.
                                // The loop ends when the queue is empty, and the next Release
                                // wakes it again. The 50 ms sleep spaces out consecutive fetches.
                                while (true)
                                {
                                        lock (autolock)
                                        {
                                                if (listUpdateId.Count > 0)
                                                {
                                                        id = listUpdateId[0];
                                                        listUpdateId.RemoveAt(0);
                                                }
                                                else break;
                                        }
                                        if (!string.IsNullOrEmpty(id))
                                        {
                                                FSLogger.Debug(" PreviewManager::Update ID:" + id);
                                                ThUpdate(id);
                                        }
                                        else
                                        {
                                                FSLogger.Debug("ID is null");
                                        }
                                        Thread.Sleep(50);
                                }
                        }
                        FSLogger.Debug("PreviewManagerUpdaterThread Terminated");
                }

                /// <summary>
                /// Listeners keyed by the id they watch: a package name, a cache id, or an image
                /// URL through OnRequestImageHandler. Weak references do not keep listeners alive,
                /// and dead entries are pruned in Unregister and Notify.
                /// </summary>
                Dictionary<string, List<WeakReference<IContentStatusListener>>> listNotify = new Dictionary<string, List<WeakReference<IContentStatusListener>>>();

                /// <summary>
                /// An empty monitor is only logged and still used as a key. Registering a handler
                /// that is already live under the same monitor throws "Double Register". A
                /// different monitor is allowed.
                /// </summary>
                public void RegisterContentStatusListener(IContentStatusListener handler, string monitor)
                {
                        if (string.IsNullOrEmpty(monitor))
                        {
                                FSLogger.Exception(new Exception("monitor is null"));
                        }

                        FSLogger.Debug("API RegisterContentStatusListener " + handler + ", ID:" + monitor);
                        if (!listNotify.ContainsKey(monitor))
                        {
                                listNotify[monitor] = new List<WeakReference<IContentStatusListener>>();
                        }
                        WeakReference<IContentStatusListener> find = listNotify[monitor].Find(item => Ext.Get(item) == handler);
                        if (find != null)
                        {
                                throw new Exception("Double Register");
                        }
                        listNotify[monitor].Add(new WeakReference<IContentStatusListener>(handler));
                        FSLogger.Debug(string.Format("Listener {0} : Count: {1}", monitor, listNotify[monitor].Count));
                }

                /// <summary>
                /// Besides removing the given handler, it also prunes entries for which Ext.Get
                /// returns null.
                /// </summary>
                public void UnregisterContentStatusListener(IContentStatusListener handler, string monitor)
                {
                        if (string.IsNullOrEmpty(monitor))
                        {
                                FSLogger.Error("monitor is null");
                                return;
                        }

                        FSLogger.Debug("API UnregisterContentStatusListener " + handler + ", ID:" + monitor);
                        if (!listNotify.ContainsKey(monitor))
                        {
                                FSLogger.Error("Can't find the " + monitor);
                        }
                        else
                        {
                                listNotify[monitor].RemoveAll(item => Ext.Get(item) == handler);
                                listNotify[monitor].RemoveAll(item => Ext.Get(item) == null);

                                FSLogger.Debug(string.Format("Listener {0} : Count: {1}", monitor, listNotify[monitor].Count));
                        }
                }
                /// <summary>
                /// Calls OnUpdate synchronously on the caller's thread for each live listener of
                /// exactly this id. An exception from one listener ends the loop, and the remaining
                /// listeners are skipped; the exception is caught and logged. Dead references are
                /// skipped during the loop and pruned after it.
                /// </summary>
                public void Notify(string id)
                {
                        try
                        {
                                FSLogger.Debug("Notify : " + id);
                                if (listNotify.ContainsKey(id))
                                {
                                        using (new CheckDeadlock("Notify " + id))
                                        {
                                                FSLogger.Debug("##### " + listNotify[id].Count);
                                                foreach (WeakReference<IContentStatusListener> item in listNotify[id])
                                                {
                                                        IContentStatusListener context = null;
                                                        item.TryGetTarget(out context);
                                                        if (context == null) continue;
                                                        context.OnUpdate(id);
                                                }
                                        }
                                        listNotify[id].RemoveAll(item => Ext.Get(item) == null);
                                }
                        }
                        catch (Exception e)
                        {
                                FSLogger.Exception(e);
                        }
                }

                /// <summary>
                /// Handed to PreviewManagerCache in Create. It notifies listeners registered under
                /// the URL itself, not under the package or tile id.
                /// </summary>
                public void OnRequestImageHandler(string url)
                {
                        FSLogger.Debug("OnRequestImageHandler URL:" + url);
                        Notify(url);
                }


                /// <summary>
                /// Depth-first debug dump: four spaces of indent per level, each entry shown by the
                /// hash of its JSON rather than its content. It stops at an id with no data or no
                /// children.
                /// </summary>
                private void PrintEntry(int depth, int index, string id)
                {
                        try
                        {

                                string space = new string(' ', depth * 4);
                                string json = cache.Data(id);
                                if (json == null)
                                {
                                        return;
                                }
                                FSLogger.Debug("DB       " + space + " <" + index + "> " + id + "   HASHCODE:" + json.GetHashCode());
                                List<string> childs = cache.Childs(id);
                                if (childs == null)
                                {
                                        return;
                                }
                                int count = 0;
                                foreach (string child in childs)
                                {
                                        PrintEntry(depth + 1, count, child);
                                        count++;
                                }
                                return;
                        }
                        catch (Exception e)
                        {
                                FSLogger.Exception(e);
                        }
                }

                /// <summary>
                /// Each component string is split on '@' and its second part is used as a root id.
                /// For example, "x@pkg" dumps the tree under "pkg", while strings without '@' are
                /// skipped and not counted.
                /// </summary>
                public void PrintTree()
                {
                        FSLogger.Debug("DB  ---------------------------------------------------- BEGIN");
                        List<string> Components = AppListManager.GetInstance().Components();
                        if (Components == null)
                        {
                                FSLogger.Debug("AppsLayer Components() is null");
                        }
                        else
                        {
                                int count = 0;
                                FSLogger.Debug("DB          CNT:" + Components.Count);
                                foreach (string cla in Components)
                                {
                                        string[] ids = cla.Split('@');
                                        if (ids.Length > 1)
                                        {
                                                PrintEntry(0, count, ids[1]);
                                                count++;
                                        }
                                }
                        }
                        FSLogger.Debug("DB  ---------------------------------------------------- END");
                        return;
                }

                /// <summary>
                /// Static handler for content database events; it works through singleton.
                /// DeleteAll removes the package and saves. InsertAll and Modify reload it
                /// synchronously on this thread, bypassing the throttle and the comparison. Any
                /// other operation goes through PreviewManager.Update. The whole tree is printed to
                /// the debug log after every event.
                /// </summary>
                private static void EventReceiveCallback(object sender, ContentDBEventArgs e)
                {
                        using (new CheckDeadlock("EventReceiveCallback:" + e.Operation))
                        {
                                FSLogger.Debug("Event Received");
                                FSLogger.Debug("from : " + e.PackageName);   //Target package
                                FSLogger.Debug("  ID:" + e.ID);
                                FSLogger.Debug("  Operation:" + e.Operation);  //package insert/update/remove
                                PreviewManager pm = new PreviewManager();
                                switch (e.Operation)
                                {
                                        case ContentDBOperationType.DeleteAll:
                                                pm.Remove(e.PackageName, true); //REMOVE CACHE and SEND EVENT
                                                break;
                                        case ContentDBOperationType.InsertAll:
                                        case ContentDBOperationType.Modify: //INSERT and UPDATE operation both process is updating DB
                                                singleton.LoadPreviewDB(e.PackageName, true);
                                                break;
                                        default:
                                                pm.Update(e.PackageName);
                                                break;
                                }
                                singleton.PrintTree();
                        }
                }

                /// <summary>
                /// Listen timer callback. It returns false when sync is off or Listen succeeded,
                /// and true when Listen threw, so that it runs again after TIMER_TRY_LISTEN.
                /// </summary>
                public bool OnTimer()
                {
                        if (ContentDBSync == false)
                        {
                                FSLogger.Debug("ContentDBSync is false");
                                return false;
                        }

                        try
                        {
                                contentDBEvent.Listen();
                        }
                        catch (Exception e)
                        {
                                FSLogger.Debug("Can't listen : " + e.Message);
                                return true;
                        }

                        FSLogger.Debug("Success Listen function");
                        return false;
                }

                /// <summary>
                /// Pass-through to the cache's key list.
                /// </summary>
                public List<string> Keys()
                {
                        return cache.Keys();
                }

        }

}
