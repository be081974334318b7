/*
 * Keeps a cache of image width and height keyed by file path, saved as one line under DB.PATH_DATA
 * and reached through a single lazily created instance. Entries carry a group number from 0 to 15
 * that advances every 100 insertions; at 1600 entries the group next in the ring is evicted to
 * make room. GetImageSize falls back to AnalyzeImageSize, which reads the file header through
 * ImageInfo and stores either the size or a negative marker. Each SetSize restarts a 60-second
 * timer whose tick writes the whole cache back, so saves happen after updates pause.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    using Tizen.NUI;
    using Tizen.TV.System;
    using Tizen.TV.Service.CoBA.Core;

    internal class SizeManager
    {
        private static readonly string filename = ".imageSize";

        /// <summary>
        /// 100 entries per group and 16 groups give a capacity of 1600 entries.
        /// </summary>
        private const int maxItemIndex = 100;
        private const int maxGruopIndex = 16;
        private const int totalCount = maxItemIndex * maxGruopIndex;

        /// <summary>
        /// Stopped at the start of each SetSize and started again at its end, so the save is
        /// deferred while updates keep arriving.
        /// </summary>
        private Timer saveTimer = null;

        private static SizeManager instance = null;
        /// <summary>
        /// Group stamped on newly added entries; saved as the first two characters of the data
        /// file.
        /// </summary>
        private int currentGroup = 0;
        private Dictionary<string, Size> dictionary = new Dictionary<string, Size>();

        public class Size
        {
            public int width;
            public int height;
            /// <summary>
            /// Group current when the entry was first added; updates keep it.
            /// </summary>
            public int group;

            public Size(int w, int h, int g)
            {
                group = g;
                width = w;
                height = h;
            }
        }

        /// <summary>
        /// Reads the first line as a two-digit group followed by the JSON dictionary, the format
        /// SaveData writes.
        /// </summary>
        protected void LoadData()
        {
            FSLogger.Debug("LoadData");
            FileInfo fileInfo = new FileInfo(DB.PATH_DATA + filename);
            try
            {
                using (FileStream fs = fileInfo.Open(FileMode.Open))
                {
                    using (StreamReader r = new StreamReader(fs))
                    {
                        string json = r.ReadLine();
                        string gruopString = json.Substring(0, 2);
                        currentGroup = Int32.Parse(gruopString);
                        string dictioanryString = json.Substring(2);
                        dictionary = JsonConvert.DeserializeObject<Dictionary<string, Size>>(dictioanryString);
                        FSLogger.Debug(string.Format("CurrentGroup : {0}w, dictionary.count : {1}", currentGroup, dictionary.Count));
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a missing file or bad content, resets only the group; the
                // dictionary keeps what it held, which is empty when called from the constructor.
                currentGroup = 0;
                FSLogger.Debug("File not found : " + e.Message);
            }
        }

        protected void SaveData()
        {
            FileInfo fileInfo = new FileInfo(DB.PATH_DATA + filename);
            // Deleting first means the rewritten file holds no tail left from an older, longer
            // save, since OpenOrCreate does not truncate.
            fileInfo.Delete();
            using (FileStream fs = fileInfo.Open(FileMode.OpenOrCreate))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    // D2 pads the group to two digits, e.g. 3 becomes "03", matching the fixed
                    // Substring(0, 2) in LoadData; groups stay below 16, so two digits suffice.
                    string json = currentGroup.ToString("D2") + JsonConvert.SerializeObject(dictionary);
                    FSLogger.Debug(string.Format("currentGroup.ToString() : {0}, dictionary.count {1}", currentGroup.ToString("D2"), dictionary.Count));
                    sw.WriteLine(json);
                }
            }
        }

        /// <summary>
        /// Cache-only lookup that never reads the file; an absent path gives false with -1, while
        /// stored failure markers (-1 or -2) come back with true.
        /// </summary>
        public bool GetSize(string url, out int width, out int height)
        {
            if (!dictionary.ContainsKey(url))
            {
                width = -1;
                height = -1;
                return false;
            }

            Size size = dictionary[url];
            width = size.width;
            height = size.height;

            return true;
        }

        public void SetSize(string url, int width, int height)
        {
            if (this.saveTimer != null)
            {
                if (this.saveTimer.IsRunning())
                {
                    this.saveTimer.Stop();
                }
            }

            if (!dictionary.ContainsKey(url))
            {
                int count = dictionary.Count;
                // A new group starts each time the count reaches a multiple of 100; adding the
                // 201st entry moves group 1 to 2 and stamps the entry 2.
                if (count % maxItemIndex == 0 && count != 0)
                {
                    currentGroup = (currentGroup + 1) % maxGruopIndex;

                    // At full capacity the group just advanced to is reused: with 1600 entries and
                    // group 15 moving to 0, up to 100 entries stamped 0 are removed before the new
                    // one is added.
                    if (count == totalCount)
                    {
                        int cont = 0;
                        // Keys are collected first and removed afterwards because a Dictionary
                        // cannot change while it is enumerated.
                        List<string> urlList = new List<string>();
                        foreach (KeyValuePair<string, Size> pair in dictionary)
                        {
                            if (pair.Value.group == currentGroup)
                            {
                                urlList.Add(pair.Key);
                                cont++;
                                if (cont == maxItemIndex)
                                {
                                    break;
                                }
                            }
                        }
                        if (urlList.Count > 0)
                        {
                            foreach (var key in urlList)
                            {
                                dictionary.Remove(key);
                            }
                        }
                        FSLogger.Debug(string.Format("Remove (Gruop({0}), Item({1}))", currentGroup, cont));
                    }
                }

                // Reached when eviction removed nothing, for example when no entry carries the
                // reused group; the whole cache is cleared and grouping restarts at 0.
                if (dictionary.Count >= totalCount)
                {
                    FSLogger.Debug(string.Format("Dictionary OverFlow !!!"));
                    dictionary.Clear();
                    currentGroup = 0;
                }

                Size size = new Size(width, height, currentGroup);
                dictionary[url] = size;
                FSLogger.Debug(string.Format("Add (group : {0}){1}", currentGroup, url));
            }
            else
            {
                // Existing entries are updated in place and keep their original group.
                dictionary[url].width = width;
                dictionary[url].height = height;
                FSLogger.Debug(string.Format("Update (group : {0}){1}", currentGroup, url));
            }

            if (this.saveTimer != null)
            {
                this.saveTimer.Start();
            }
        }

        /// <summary>
        /// Probes the file at url and records the outcome: the real size on success, -2 for an
        /// unrecognised format, -1 for a missing file or directory. Returns true only for a real
        /// size.
        /// </summary>
        public bool AnalyzeImageSize(String url)
        {
            int w = 0;
            int h = 0;

            try
            {
                if (ImageInfo.GetImageSize(url, out w, out h))
                {
                    SetSize(url, w, h);
                    return true;
                }

                SetSize(url, -2, -2);
                FSLogger.Error("Failed to analyze image size for " + url);
                return false;
            }
            catch (DirectoryNotFoundException e)
            {
                SetSize(url, -1, -1);
                FSLogger.Error("Failed to analyze image size for " + url + ": " + e);
            }
            catch (FileNotFoundException e)
            {
                SetSize(url, -1, -1);
                FSLogger.Error("Failed to analyze image size for " + url + ": " + e);
            }
            catch (Exception e)
            {
                // Nothing is cached on this path, so a later GetImageSize analyzes the file again.
                FSLogger.Exception(e);
            }

            return false;
        }

        /// <summary>
        /// Returns true whenever an entry exists after the optional analysis, so negative sizes
        /// must be read as failure markers; false with 0 only when analysis stored nothing.
        /// </summary>
        public bool GetImageSize(String url, out int width, out int height)
        {
            if (!dictionary.ContainsKey(url))
            {
                AnalyzeImageSize(url);
            }

            if (dictionary.ContainsKey(url))
            {
                width = dictionary[url].width;
                height = dictionary[url].height;
                FSLogger.Debug(string.Format("GetImageSize {0} : {1}X{2}", url, width, height));
                return true;
            }

            width = height = 0;
            return false;
        }

        /// <summary>
        /// Runs once the timer elapses without a further SetSize; returning false keeps the tick
        /// from repeating until SetSize starts the timer again.
        /// </summary>
        private bool SaveTimerTick(object source, Timer.TickEventArgs e)
        {
            FSLogger.Debug("saveData");
            SaveData();

            return false;
        }

        /// <summary>
        /// Creates the instance on first call, which loads the saved cache.
        /// </summary>
        public static SizeManager GetInstance()
        {
            if (instance == null)
            {
                instance = new SizeManager();
            }

            return instance;
        }

        protected SizeManager()
        {
            LoadData();

            if (this.saveTimer == null)
            {
                // Interval is 60000 milliseconds; the timer is not started here, only by SetSize.
                this.saveTimer = new Timer(60000);
                this.saveTimer.Tick += SaveTimerTick;
            }
        }

        /// <summary>
        /// On finalization the timer is released and the cache written one last time.
        /// </summary>
        ~SizeManager()
        {
            if (this.saveTimer != null)
            {
                this.saveTimer.Stop();
                this.saveTimer.Tick -= SaveTimerTick;
                this.saveTimer.Dispose();
            }

            SaveData();
        }
    }

    internal static class Ext
    {
        /// <summary>
        /// Returns the referenced object, or null once it has been collected.
        /// </summary>
        public static T Get<T>(this WeakReference<T> reference) where T : class
        {
            T target = default(T);
            if (reference.TryGetTarget(out target))
            {
                return target;
            }

            return default(T);
        }
    }
}
