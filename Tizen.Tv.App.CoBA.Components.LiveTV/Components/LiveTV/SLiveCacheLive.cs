/*
 * Keeps an in-memory map of live channels for the current MSO source, filled first from a JSON
 * file and later rebuilt from the Hybridcast Live API. The constructor starts a thread that loads
 * the file, waits two minutes, then calls SyncCache. SyncCache starts at most one background sync
 * thread at a time, guarded by SyncLock. Sync builds a fresh SLiveChannelCache from featured and
 * then tunable channels, swaps it into Cache with one reference assignment, notifies the callback
 * and saves the cache to the file. Readers copy the Cache reference once, so each call reads a
 * single cache object even if a swap happens meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.Hybridcast.Live;
using Tizen.TV.Broadcast.Hybridcast.Types;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// SLiveCacheLive
    /// </summary>
    public class SLiveCacheLive
    {
        /// <summary>
        /// Signature of the update callback; it receives LiveUpdateComplete after Load and after a
        /// successful Sync, on the worker thread that did the work.
        /// </summary>
        public delegate void DelegateSLiveCacheUpdated(HybridcastEvent ev);

        /// <summary>
        /// File name appended to DB.PATH_DATA; Load and Save use the same path.
        /// </summary>
        private const string SLIVE_LIVE_CACHE_FILE = ".sliveLiveChannelCache";
        /// <summary>
        /// Delay in milliseconds between loading the file and the first sync: 120000 ms is two
        /// minutes.
        /// </summary>
        private const int CACHE_SYNC_AFTER_COLDBOOT = 120000;

        /// <summary>
        /// Replaced as a whole by Load and Sync and not edited in place afterwards, which is why
        /// readers take a local copy of the reference.
        /// </summary>
        private SLiveChannelCache Cache = null;
        /// <summary>
        /// Non-null while a sync thread runs; set under SyncLock in SyncCache and reset by the sync
        /// thread itself when Sync returns.
        /// </summary>
        private Thread CacheSyncThread = null;
        private readonly object SyncLock = new object();
        /// <summary>
        /// May be null; every invocation goes through the null-conditional operator.
        /// </summary>
        private DelegateSLiveCacheUpdated CacheUpdateCallback = null;

        public SLiveCacheLive(DelegateSLiveCacheUpdated callback)
        {
            // The callback is stored before the init thread starts, so the first notification from
            // Load can reach it.
            CacheUpdateCallback = callback;
            // Readers get this empty cache object until Load or Sync replaces it.
            Cache = new SLiveChannelCache();

            // Init cache: Load cache from file, then sync cache from SLIVE-provider
            new Thread(InitCacheThreadFunc).Start();
        }

        /// <summary>
        /// GetChannelList
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public List<string> GetChannelList(SourceType source)
        {
            // Local copy so a concurrent swap cannot mix two caches within this call.
            SLiveChannelCache cache = this.Cache;
            // Only the source the cache was built for is answered; any other source gets null, not
            // an empty list.
            if (source != cache.MSOSource)
            {
                return null;
            }

            // Keys are copied into a new list, so the caller never holds a live view of the
            // dictionary.
            List<string> keyList = new List<string>();
            foreach (var key in cache.Entry.Keys)
            {
                keyList.Add(key);
            }

            return keyList;
        }

        /// <summary>
        /// Get
        /// </summary>
        /// <param name="source"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public SLiveChannelInfo Get(SourceType source, string key)
        {
            SLiveChannelCache cache = this.Cache;
            // Returns the stored SLiveChannelInfo object itself; keys look like a service id
            // string for TV or "12-3" for other sources, as built in Sync.
            if (source == cache.MSOSource && cache.Entry.ContainsKey(key))
            {
                return cache.Entry[key];
            }

            FSLogger.Debug(string.Format("{0}.{1} is NOT FOUND.", source, key));
            return null;
        }

        public void SyncCache()
        {
            lock (SyncLock)
            {
                // A call made while a sync is running is only logged; no second sync is queued.
                if (CacheSyncThread == null)
                {
                    CacheSyncThread = new Thread(SyncCacheThreadFunc);
                    // Marked background so a running sync does not keep the process alive.
                    CacheSyncThread.IsBackground = true;
                    CacheSyncThread.Start();
                }
                else
                {
                    FSLogger.Debug("CacheSyncThread is currently running.");
                }
            }
        }

        private void SyncCacheThreadFunc()
        {
            FSLogger.Debug("Starting thread to sync Live Cache.");

            Sync();
            // Sync catches its own exceptions, so this reset also runs after its early return or a
            // failure, letting the next SyncCache start a new thread.
            CacheSyncThread = null;
        }

        private void InitCacheThreadFunc()
        {
            FSLogger.Debug("Starting thread to initialize Live Cache.");

            // Loading first makes the saved channels available right away; the fresher data from
            // the provider follows after the delay.
            Load();

            Thread.Sleep(CACHE_SYNC_AFTER_COLDBOOT);
            SyncCache();
        }

        private void Sync()
        {
            using (CheckTime op = new CheckTime("SLiveCacheLive.Sync"))
            {
                try
                {
                    FSLogger.Debug("Trying to build Live Channel Cache from SLIVE-PROVIDER.");
                    // Built apart from Cache, so readers keep seeing the old cache until the
                    // assignment below.
                    SLiveChannelCache newCache = new SLiveChannelCache();

                    ILive liveSrvApi = HybridcastAPIFactory.GetLiveAPI();
                    IServiceFinder serviceFinderApi = HybridcastAPIFactory.GetServiceFinderAPI();

                    // Only the Live API is required; without the service finder, TV channels
                    // simply get no key. On this return Cache is unchanged, no callback fires and
                    // nothing is saved.
                    if (liveSrvApi == null)
                    {
                        FSLogger.Error("Error!!! Failed to get Live API.");
                        return;
                    }

                    newCache.MSOSource = SLiveManager.GetMSOSource();
                    FSLogger.Info(string.Format("Live Channel Cache [Current MSO Source]: {0}", newCache.MSOSource));

                    // Pass 0 reads featured channels and pass 1 tunable ones; since duplicate keys
                    // are skipped, a featured entry wins over a tunable one with the same key.
                    for (int iter = 0; iter < 2; iter++)
                    {
                        List<LiveChannelAttribute> lstChAttr = null; ;

                        if (iter == 0)
                        {
                            liveSrvApi.GetFeaturedChannels(LiveContentActivity.Slot0, out lstChAttr);
                        }
                        else if (iter == 1)
                        {
                            liveSrvApi.GetTunableChannelList(LiveContentActivity.Slot0, out lstChAttr);
                        }

                        // The null-conditional Count logs an empty value when the API left the
                        // list null.
                        FSLogger.Info(string.Format("Live Channel Count: Iteration #{0}, {1}", iter, lstChAttr?.Count));
                        if (lstChAttr != null)
                        {
                            foreach (LiveChannelAttribute chAttr in lstChAttr)
                            {
                                int major = chAttr.Major;
                                int minor = chAttr.Minor;

                                string chKey = null;
                                // For TV the key is the service id from TVServiceManager and
                                // major/minor come from its service data; if the lookup returns
                                // null or throws, chKey stays null and the channel is dropped.
                                if (newCache.MSOSource == SourceType.TV)
                                {
                                    if (serviceFinderApi != null)
                                    {
                                        try
                                        {
                                            ulong svcId = 0;
                                            serviceFinderApi.GetServiceIDByLiveChannel(LiveContentActivity.Slot0, chAttr, out svcId);

                                            FSLogger.Info(string.Format("GetServiceIDByLiveChannel IN [{0}], out [{1}]", chAttr.ChannelName, svcId));

                                            ServiceData svcData = Singleton<TVServiceManager>.GetInstance().GetServiceData(svcId.ToString());
                                            if (svcData != null)
                                            {
                                                major = svcData.GetMajor();
                                                minor = svcData.GetMinor();
                                                // Key is the service id as a decimal string, for
                                                // example "1024".
                                                chKey = svcData.GetServiceId().ToString();
                                            }
                                            else
                                            {
                                                FSLogger.Error("Invalid serviceID " + chAttr.ChannelName);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            FSLogger.Error("Can't find serviceID by program source ID " + chAttr.ProgramSourceID);
                                        }
                                    }
                                }
                                else
                                {
                                    // For other sources a major of 0 counts as missing and
                                    // ChannelNumber is parsed instead: Major 0 with ChannelNumber
                                    // "12" gives major 12. A non-numeric or null ChannelNumber
                                    // throws, is logged, and major stays 0.
                                    if (major == 0)
                                    {
                                        try
                                        {
                                            major = int.Parse(chAttr.ChannelNumber);
                                        }
                                        catch (Exception)
                                        {
                                            FSLogger.Warning(string.Format("Can't find major number attr.Major {0}, attr.ChannelNumber '{1}'",
                                                chAttr.Major, chAttr.ChannelNumber));
                                        }
                                    }

                                    // Key is "major-minor", so major 12 and minor 3 give "12-3"; a
                                    // major still 0 leaves chKey null and the channel is skipped.
                                    if (major != 0)
                                    {
                                        chKey = string.Format("{0}-{1}", major, minor);
                                    }
                                }

                                FSLogger.Error(string.Format("Slive Cache Live Channel Key = {0} / {1}-{2}", chKey, major, minor));
                                DumpMsoChInfo(chKey, chAttr);

                                if (chKey == null)
                                {
                                    FSLogger.Error("Can't determine channel key.");
                                }
                                else if (!newCache.Entry.ContainsKey(chKey))
                                {
                                    SLiveChannelInfo newInfo = new SLiveChannelInfo();
                                    newInfo.ChannelName = chAttr.ChannelName;
                                    newInfo.Major = major;
                                    newInfo.Minor = minor;
                                    // Every "%02d" placeholder in the icon URL is replaced by the
                                    // text "89"; a null URL stays null.
                                    newInfo.IconUrl = chAttr.IconUrl?.Replace("%02d", "89");
                                    newCache.Entry.Add(chKey, newInfo);
                                }
                                else
                                {
                                    FSLogger.Debug("channel " + chKey + " is already added.");
                                }
                            }
                        }
                    }

                    // The single reference assignment publishes the complete new cache to readers.
                    Cache = newCache;
                    FSLogger.Info(string.Format("Live Channel Cache [Entry Count]: {0}", Cache.Entry.Count));
                    foreach (KeyValuePair<string, SLiveChannelInfo> kvPair in Cache.Entry)
                    {
                        DumpSLiveChInfo(kvPair.Key, kvPair.Value);
                    }

                    // The callback runs before Save, so a failed save still leaves listeners
                    // notified; Save only logs its errors.
                    CacheUpdateCallback?.Invoke(HybridcastEvent.LiveUpdateComplete);
                    Save();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        private void Load()
        {
            using (CheckTime op = new CheckTime("SLiveCacheLive.Load"))
            {
                try
                {
                    SLiveChannelCache newCache = null;
                    // Any exception from opening, reading or deserializing is caught below and
                    // leaves Cache as it was, with no callback.
                    using (FSStreamReader sr = new FSStreamReader(DB.PATH_DATA + SLIVE_LIVE_CACHE_FILE))
                    {
                        string json = sr.ReadToEnd();
                        newCache = LiveTVUtil.DeserializeJson<SLiveChannelCache>(json);
                    }

                    // A null result is replaced by an empty cache so Cache is never set to null
                    // here.
                    if (newCache == null)
                    {
                        newCache = new SLiveChannelCache();
                    }

                    Cache = newCache;

                    // Listeners are notified even when the loaded cache has no entries.
                    CacheUpdateCallback?.Invoke(HybridcastEvent.LiveUpdateComplete);

                    FSLogger.Debug(string.Format("Live Channel Cache [Current MSO Source]: {0}", Cache?.MSOSource));
                    FSLogger.Debug(string.Format("Live Channel Cache [Entry Count]: {0}", Cache?.Entry.Count));

                    foreach (KeyValuePair<string, SLiveChannelInfo> kvPair in Cache?.Entry)
                    {
                        DumpSLiveChInfo(kvPair.Key, kvPair.Value);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error("Can't load slive cache file. Exception:" + e.Message);
                }
            }
        }

        private void Save()
        {
            using (CheckTime op = new CheckTime("SLiveCacheLive.Save"))
            {
                try
                {
                    using (FSStreamWriter sw = new FSStreamWriter(DB.PATH_DATA + SLIVE_LIVE_CACHE_FILE))
                    {
                        // Serializes whatever Cache points to at this moment as one JSON line,
                        // which Load reads back whole with ReadToEnd.
                        sw.WriteLine(JsonConvert.SerializeObject(Cache));
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error("Can't save slive cache file. Exception:" + e.Message);
                }
            }
        }

        /// <summary>
        /// Debug dump of every raw attribute of a provider channel, called for each channel
        /// including those left without a key.
        /// </summary>
        private static void DumpMsoChInfo(string key, LiveChannelAttribute chAttr)
        {
            FSLogger.Debug("[Key] " + key);
            FSLogger.Debug("  - [ChannelName] " + chAttr.ChannelName);
            FSLogger.Debug("  - [ChannelNumber] " + chAttr.ChannelNumber);
            FSLogger.Debug("  - [Alias] " + chAttr.Alias);
            FSLogger.Debug("  - [DigitalFlag] " + chAttr.DigitalFlag);
            FSLogger.Debug("  - [DtvSystem] " + chAttr.DtvSystem);
            FSLogger.Debug("  - [Embed] " + chAttr.Embed);
            FSLogger.Debug("  - [Frequency] " + chAttr.Frequency);
            FSLogger.Debug("  - [GenreId] " + chAttr.GenreId);
            FSLogger.Debug("  - [GenreName] " + chAttr.GenreName);
            FSLogger.Debug("  - [IconUrl] " + chAttr.IconUrl);
            FSLogger.Debug("  - [Major] " + chAttr.Major);
            FSLogger.Debug("  - [Minor] " + chAttr.Minor);
            FSLogger.Debug("  - [Onid] " + chAttr.Onid);
            FSLogger.Debug("  - [ProgramSourceID] " + chAttr.ProgramSourceID);
            FSLogger.Debug("  - [Ptc] " + chAttr.Ptc);
            FSLogger.Debug("  - [QamFlag] " + chAttr.QamFlag);
            FSLogger.Debug("  - [Sid] " + chAttr.Sid);
            FSLogger.Debug("  - [Tsid] " + chAttr.Tsid);
            FSLogger.Debug("  - [UrlIndex] " + chAttr.UrlIndex);
        }

        /// <summary>
        /// One-line summary of a cached entry plus its icon URL, used after both Load and Sync.
        /// </summary>
        private static void DumpSLiveChInfo(string key, SLiveChannelInfo info)
        {
            FSLogger.Debug(string.Format("[Key] {0}   [Ch]   {1}-{2} / SID:{3}/ {4}",
                key, info.Major, info.Minor, info.ServiceID, info.ChannelName));
            FSLogger.Debug("  - [IconUrl]     " + info.IconUrl);
        }
    }

    /// <summary>
    /// Event arguments pairing a HybridcastEvent with an integer param1 that defaults to -1.
    /// </summary>
    public class SLiveEventArgs : EventArgs
    {
        public HybridcastEvent EventName;
        public int param1 = -1;

        public SLiveEventArgs()
        {
        }
    }
}
