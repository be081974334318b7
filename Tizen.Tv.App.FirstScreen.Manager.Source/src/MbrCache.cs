/*
 * Caches, per input source, an MBR activity index, name and supported key map, and persists the
 * dictionary as JSON in .mbrCache under DB.PATH_DATA. The constructor starts a thread that, only
 * when Mbr reports support, loads the file, rebuilding when reading or parsing fails, and then
 * rebuilds from MbrManager if the /tmp/mbr_service_ready event is already signalled. Get looks up
 * one source; Update replaces or removes one entry and Build queries six fixed sources, both
 * rewriting the file afterwards. All access to the dictionary takes autolock, which the nested
 * calls re-enter on the same thread.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.TV.System.Framework.Lwipc;
using Tizen.TV.System.Mbr;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    public class MbrCacheEntry
    {
        public int ActivityIndex;
        public string ActivityName;
        /// <summary>
        /// Copied from the first key map for STB activity mode, otherwise from the second.
        /// </summary>
        public bool[] SupportedKeyMap;
    }

    public class MbrCache
    {
        private const string MBR_CACHE_FILE = ".mbrCache";

        /// <summary>
        /// Guarded by autolock; replaced as a whole by load and build.
        /// </summary>
        Dictionary<ESourceType, MbrCacheEntry> cache = new Dictionary<ESourceType, MbrCacheEntry>();
        private readonly object autolock = new object() ;

        /// <summary>
        /// A file whose JSON lacks the data field deserializes with data null, which sm_Load treats
        /// as invalid.
        /// </summary>
        private class MbrCacheFile
        {
            public Dictionary<ESourceType, MbrCacheEntry> data = null;
        }

        public MbrCache()
        {
            // Init runs off the constructing thread, so Get returns null for every source until
            // load or build fills the cache.
            Thread thread = new Thread(m_Init);
            thread.Start();
        }

        public MbrCacheEntry Get(ESourceType source)
        {
            lock (autolock)
            {
                // Stays null when the source has no entry, for example when it had no activity at
                // the last build.
                MbrCacheEntry entry = null;

                using CheckTime time = new CheckTime("MbrCache.Get");
                try
                {
                    // cache에 존재하는 지 확인.
                    if (cache.ContainsKey(source))
                    {
                        entry = cache[source];
                    }
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }

                return entry;
            }
        }

        public void Update(ESourceType source, ActivityInfoUnit infoUnit)
        {
            lock (autolock)
            {
                using CheckTime time = new CheckTime("MbrCache.Update");
                try
                {
                    // A null info unit drops the source's entry; removing an absent key does
                    // nothing.
                    if (infoUnit == null)
                    {
                        cache.Remove(source);
                    }
                    else
                    {
                        var entry = new MbrCacheEntry();
                        {
                            entry.ActivityIndex = (int)infoUnit.activityIndex;
                            entry.ActivityName = infoUnit.activityName;
                            entry.SupportedKeyMap = infoUnit.activityMode == MbrActivityMode.ActivityModeSTB ? infoUnit.supportedKeyMapForFirst : infoUnit.supportedKeyMapForSecond;
                        }
                        cache[source] = entry;
                    }

                    // Every update rewrites the whole file, so it matches memory after each
                    // change.
                    Save();
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }
            }
        }

        private void m_Init()
        {
            FSThread.SetName("MbrCacheInitThread");
            var isSupported = Mbr.IsSupported();
            Logger.Debug($"Mbr.IsSupported {isSupported}");
            // Without MBR support this thread neither loads nor builds, so the cache stays empty.
            if (!isSupported)
            {
                return;
            }

            Logger.Debug("Init.Load");
            sm_Load();

            // A zero return is taken as the service being ready; otherwise the loaded data stays
            // in use until Build is called.
            if (Lwipc.WaitEvent("/tmp/mbr_service_ready", 0) == 0)
            {
                Logger.Debug("Init.Build");
                m_Build();
            }
            else
            {
                Logger.Debug("MBR Service isn't ready. Cache will be updated by MessageServiceReady event later.");
            }

            Logger.Debug("Init.Done");
        }

        public void Build()
        {
            // m_Build takes the same lock again; C# locks are re-entrant on one thread, so this
            // only nests.
            lock (autolock)
            {
                m_Build();
            }
        }

        private void m_Build()
        {
            lock (autolock)
            {
                using CheckTime time = new CheckTime("MbrCache.Build");
                try
                {
                    // Filled separately and swapped in at the end, so an exception midway leaves
                    // the previous cache in place.
                    Dictionary<ESourceType, MbrCacheEntry> cacheList = new Dictionary<ESourceType, MbrCacheEntry>();

                    // Only these six sources are queried; entries for any other source in a loaded
                    // file are dropped by the swap.
                    List<ESourceType> stbSourceList = new List<ESourceType>
                    {
                        ESourceType.AV1,
                        ESourceType.COMP1,
                        ESourceType.HDMI1,
                        ESourceType.HDMI2,
                        ESourceType.HDMI3,
                        ESourceType.HDMI4,
                    };

                    foreach (var source in stbSourceList)
                    {
                        var entry = MbrManager.GetMbrActivityInfo(source);
                        // A source with no activity gets no entry, so Get returns null for it.
                        if (entry != null)
                        {
                            MbrCacheEntry cacheEntry = new MbrCacheEntry();

                            Logger.Info($"Add MBR STB Activity: {source}");
                            Logger.Info($"  - {entry.activityName} / {entry.activityIndex} / {entry.activityMode}");
                            Logger.Info($"  - {entry.firstDeviceType} / {entry.firstBrand}, {entry.secondDeviceType} / {entry.secondBrand}");

                            cacheEntry.ActivityIndex = (int)entry.activityIndex;
                            cacheEntry.ActivityName = entry.activityName;

                            // Same key-map choice as Update, so built and updated entries agree.
                            if (entry.activityMode == MbrActivityMode.ActivityModeSTB)
                            {
                                Logger.Info($"Use supportedKeyMapForFirst");
                                cacheEntry.SupportedKeyMap = entry.supportedKeyMapForFirst;
                            }
                            else
                            {
                                Logger.Info($"Use supportedKeyMapForSecond");
                                cacheEntry.SupportedKeyMap = entry.supportedKeyMapForSecond;
                            }

                            cacheList.Add(source, cacheEntry);

                            Logger.Error($"Add MBR Activity: {source}/{entry.activityIndex} - {entry.activityMode} - {cacheEntry.ActivityName} => {entry.firstDeviceType}, {entry.secondDeviceType}");
                        }
                    }

                    cache = cacheList;

                    Save();
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }
            }
        }

        private void sm_Load()
        {
            using CheckTime time = new CheckTime("MbrCache.Load");
            // Set on an invalid or unreadable file; the rebuild runs after the reader is disposed.
            bool needRebuild = false;
            lock (autolock)
            {
                try
                {
                    string json;
                    using (CSStreamReader reader = new CSStreamReader(DB.PATH_DATA + MBR_CACHE_FILE))
                    {
                        json = reader.ReadToEnd();
                        var cacheFile = JsonConvert.DeserializeObject<MbrCacheFile>(json);
                        // A null result or a missing data field counts as invalid.
                        if (cacheFile == null || cacheFile.data == null)
                        {
                            Logger.Error("Invalid cache data. => rebuild cache.");
                            needRebuild = true;
                        }
                        else
                        {
                            foreach (var item in cacheFile.data)
                            {
                                Logger.Debug($"Loaded Entry : {item.Key}");
                            }

                            cache = cacheFile.data;
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Error($"Can't read mbr cache file. Exception:{e.Message}");
                    needRebuild = true;
                }

                if (needRebuild)
                {
                    // m_Build re-enters the held lock and saves, replacing the bad file; when the
                    // ready event is already signalled, m_Init then builds a second time.
                    m_Build();
                }
            }
        }

        public void Save()
        {
            using CheckTime time = new CheckTime("MbrCache.Save");
            // Serializing under the lock keeps Build or Update from swapping the dictionary
            // mid-write.
            lock (autolock) 
            {
                try
                {
                    using (CSStreamWriter writer = new CSStreamWriter(DB.PATH_DATA + MBR_CACHE_FILE))
                    {
                        MbrCacheFile cacheFile = new MbrCacheFile();
                        cacheFile.data = cache;
                        writer.WriteLine(JsonConvert.SerializeObject(cacheFile));
                    }
                }
                catch (Exception e)
                {
                    Logger.Error($"Can't Save mbr cache file. Exception:{e.Message}");
                }
            }
        }
    }
}
