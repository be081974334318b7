/*
 * Keeps an in-memory map of live channels for the current MSO source, loaded from a JSON file and
 * rebuilt from the Hybridcast live API. The constructor starts a thread that loads the saved file,
 * waits two minutes, then calls SyncCache. SyncCache starts a background thread that runs Sync,
 * unless a sync thread is already recorded. Sync builds a complete new cache, swaps the Cache
 * reference in one assignment, invokes the callback with LiveUpdateComplete, then writes the file.
 * GetChannelList and Get copy the reference first, so each call reads a single cache even if a
 * swap happens meanwhile.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Util = Tizen.Tv.App.FirstScreen.Common.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tizen.TV.Broadcast.Hybridcast.Types;
using Tizen.TV.Broadcast.Hybridcast;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class SLiveCacheLive
    {
        public delegate void DelegateSLiveCacheUpdated(HybridcastEvent ev);

        private const string SLIVE_LIVE_CACHE_FILE = ".sliveLiveChannelCache";
        /// <summary>
        /// Delay in milliseconds between loading the file and the first sync: 120000 ms is two
        /// minutes.
        /// </summary>
        private const int CACHE_SYNC_AFTER_COLDBOOT = 120000;   // 2 min.

        /// <summary>
        /// Replaced as a whole by Load and Sync; entries are filled into a separate object before
        /// it is assigned here.
        /// </summary>
        private SLiveChannelCache Cache = null;
        /// <summary>
        /// Non-null while a sync thread is recorded; the thread clears it when Sync returns, so a
        /// later SyncCache can start a new one.
        /// </summary>
        private Thread CacheSyncThread = null;
        private DelegateSLiveCacheUpdated CacheUpdateCallback = null;
        private readonly object SyncLock = new object();

        public SLiveCacheLive(DelegateSLiveCacheUpdated callback)
        {
            CacheUpdateCallback = callback;
            Cache = new SLiveChannelCache();
            // Loading runs off the calling thread, so Cache is the empty object above until Load
            // finishes.
            new Thread(InitCacheThreadFunc).Start();
        }

        public List<string> GetChannelList(ESourceType source)
        {
            // Local copy keeps the source check and the key read on the same cache if Sync swaps
            // Cache mid-call.
            SLiveChannelCache ref_data = Cache;

            // Other sources get null, not an empty list; a matching source with no entries gets an
            // empty list.
            if (source != ref_data.MSOSource) // Returning the MSO channels only.
            {
                return null;
            }

            List<string> list = new List<string>();
            foreach (var key in ref_data.Entry.Keys)
            {
                list.Add(key);
            }

            return list;
        }

        public SLiveChannelInfo Get(ESourceType source, string key)
        {
            SLiveChannelCache ref_data = Cache;

            // A key is found only when the source matches, e.g. Get(source, "7-1") returns the
            // entry for "7-1" only if source equals MSOSource; otherwise it logs and returns null.
            if (source == ref_data.MSOSource && ref_data.Entry.ContainsKey(key))
            {
                return ref_data.Entry[key];
            }

            Logger.Debug($"{source}.{key} is NOT FOUND.");

            return null;
        }

        public void SyncCache()
        {
            lock (SyncLock)
            {
                // The check and the start happen under SyncLock, so two concurrent calls cannot
                // both see null and start two threads.
                if (CacheSyncThread == null)
                {
                    CacheSyncThread = new Thread(SyncCacheThreadFunc);
                    CacheSyncThread.IsBackground = true;    // For Background I/O Mode in ThreadPriority.
                    CacheSyncThread.Start();
                }
                else
                {
                    Logger.Debug($"CacheSyncThread is currently running.");
                }
            }
        }

        private void SyncCacheThreadFunc()
        {
            Logger.Debug($"Starting thread to sync Live Cache.");
            Sync();
            // Cleared outside SyncLock, after Sync has finished or returned early.
            CacheSyncThread = null;
        }

        private void InitCacheThreadFunc()
        {
            Logger.Debug($"Starting thread to initialize Live Cache.");
            Load();

            // The first sync waits until two minutes after the load, so the callback can fire once
            // from Load and again from Sync.
            Thread.Sleep(CACHE_SYNC_AFTER_COLDBOOT);
            SyncCache();
        }

        private void Sync()
        {
            using (new CheckTime("SLiveCacheLive.Sync"))
            {
                try
                {
                    Logger.Debug($"Trying to build Live Channel Cache from SLIVE-PROVIDER.");

                    // Build new Cache
                    SLiveChannelCache new_cache = new SLiveChannelCache();
                    // The service finder is only used when the MSO source is DVB; a null finder
                    // there leaves every key null.
                    var live_api = HybridcastAPIFactory.GetLiveAPI();
                    var service_finder = HybridcastAPIFactory.GetServiceFinderAPI();

                    // Returning here keeps the current Cache and skips both the callback and the
                    // save.
                    if (live_api == null)
                    {
                        Logger.Error($"Error!!! Failed to get Live API.");
                        return;
                    }

                    // The MSO source chooses how keys are built below: service ID for DVB,
                    // "major-minor" for the rest.
                    new_cache.MSOSource = SLiveManager.GetMSOSource();
                    Logger.Info($"Live Channel Cache [Current MSO Source]: {new_cache.MSOSource}");

                    /* APIs
					 * - FeaturedChannel => for MSO Channel List
					 * - TunableChannelList => for DVB Channel List
					 */
                    for (int iteration = 0; iteration < 2; iteration++)
                    {
                        // Pass 0 reads featured channels and pass 1 the tunable list; since the
                        // first entry for a key wins, featured data takes precedence over tunable
                        // data.
                        List<LiveChannelAttribute> channel_list = null;
                        if (iteration == 0)
                            live_api.GetFeaturedChannels(LiveContentActivity.Slot0, out channel_list);
                        else
                            live_api.GetTunableChannelList(LiveContentActivity.Slot0, out channel_list);

                        // A null list only logs an empty count and the pass adds nothing.
                        Logger.Info($"Live Channel Count: Iteration #{iteration}, {channel_list?.Count}");

                        if (channel_list != null)
                        {
                            foreach (var chAttr in channel_list)
                            {
                                int major = chAttr.Major;
                                int minor = chAttr.Minor;
                                string key = null;

                                // For DVB, the channel's service ID is looked up and the service
                                // data supplies major, minor and the key; a missing service or a
                                // thrown lookup leaves key null.
                                if (new_cache.MSOSource == ESourceType.DVB)
                                {
                                    // Only DVB stb, we need using  GetServiceIDByLiveChannel API to access SLive DB.
                                    if (service_finder != null)
                                    {
                                        try
                                        {
                                            ulong serviceId;
                                            service_finder.GetServiceIDByLiveChannel(LiveContentActivity.Slot0, chAttr, out serviceId);
                                            Logger.Info($"GetServiceIDByLiveChannel IN [{chAttr.ChannelName}], out [{serviceId}]");

                                            var serviceParam = Util.Singleton<TVServiceManager>.GetInstance().GetServiceData(serviceId.ToString());
                                            if(serviceParam != null)
											{
												major = serviceParam.GetMajor();
												minor = serviceParam.GetMinor();
												key = serviceParam.GetServiceId().ToString();
											}
											else
											{
                                                Logger.Error($"Invalid serviceID {chAttr.ChannelName}");
											}
                                        }
                                        catch (Exception)
                                        {
                                            Logger.Error($"Can't find serviceID by program source ID {chAttr.ProgramSourceID}");
                                        }
                                    }
                                }
                                else
                                {
                                    // A zero Major falls back to parsing ChannelNumber, e.g. Major
                                    // 0, ChannelNumber "12", Minor 0 gives key "12-0"; a parse
                                    // failure keeps major 0.
                                    if (major == 0)
                                    {
                                        try
                                        {
                                            major = int.Parse(chAttr.ChannelNumber);
                                        }
                                        catch (Exception)
                                        {
                                            Logger.Warning($"Can't find major number attr.Major {chAttr.Major}, attr.ChannelNumber '{chAttr.ChannelNumber}'");
                                        }
                                    }

                                    // Major 0 after the fallback means no key, so the channel is
                                    // skipped below.
                                    if (major != 0)
                                    {
                                        key = $"{major}-{minor}";
                                    }
                                }

                                Logger.Error($"Slive Cache Live Channel Key = {key} / {major}-{minor}");

                                //Debug log
                                DumpMsoChInfo(key, chAttr);

                                // Channels without a key are logged and left out of the cache.
                                if (key == null)
                                {
                                    Logger.Error($"Can't determine channel key.");
                                    continue;
                                }

                                // Duplicate keys keep the first channel seen, from either pass.
                                if (new_cache.Entry.ContainsKey(key) == false)
                                {
                                    SLiveChannelInfo info = new SLiveChannelInfo();
                                    info.ChannelName = chAttr.ChannelName;
                                    info.Major = major;
                                    info.Minor = minor;
                                    // Fills the "%02d" placeholder in the icon URL with the fixed
                                    // text "89"; a null URL stays null.
                                    info.IconUrl = chAttr.IconUrl?.Replace("%02d", "89");
                                    new_cache.Entry.Add(key, info);
                                }
                                else
									Logger.Debug($"channel {key} is already added.");
                            }
                        }
                    }

                    // Update current Cache.
                    Cache = new_cache;
                    // The swap happens before the callback so listeners read the new entries, and
                    // Save runs last, catching its own errors, so a write failure does not undo
                    // the update.
                    Logger.Info($"Live Channel Cache [Entry Count]: {Cache.Entry.Count}");
                    foreach (var entry in Cache.Entry)
                    {
                        DumpSLiveChInfo(entry.Key, entry.Value);
                    }

                    // Let the source manager re-initialize source map.
                    CacheUpdateCallback?.Invoke(HybridcastEvent.LiveUpdateComplete);

                    // Save current Cache
                    Save();
                }
                catch (Exception e)
                {
                    // Do not try to load cache here, load cache automatically at next Sync.
                    Logger.Exception(e);
                }
            }
        }

        private void Load()
        {
            using (new CheckTime("SLiveCacheLive.Load"))
            {
                try
                {

                    SLiveChannelCache new_cache = null;
                    // A missing file or invalid JSON throws here and is caught below, leaving
                    // Cache as it was and firing no callback.
                    using (var cacheFile = new Util.CSStreamReader(DB.PATH_DATA + SLIVE_LIVE_CACHE_FILE))
                    {
                        string cache_string = cacheFile.ReadToEnd();
                        new_cache = LiveTVUtil.DeserializeJson<SLiveChannelCache>(cache_string);
                    }

                    // A null result from the deserializer becomes an empty cache, so Cache is
                    // never set to null.
                    if (new_cache == null)
                    {
                        new_cache = new SLiveChannelCache();
                    }

                    Cache = new_cache;
                    // The callback fires even when the loaded cache is empty.
                    CacheUpdateCallback?.Invoke(HybridcastEvent.LiveUpdateComplete);

                    // Debug Code
                    Logger.Debug($"Live Channel Cache [Current MSO Source]: {Cache?.MSOSource}");
                    Logger.Debug($"Live Channel Cache [Entry Count]: {Cache?.Entry.Count}");
                    foreach (var entry in Cache?.Entry)
                    {
                        DumpSLiveChInfo(entry.Key, entry.Value);
                    }
                }
				catch (Exception e)
				{
                    Logger.Error($"Can't load slive cache file. Exception:{e.Message}");
                }
            }
        }

        private void Save()
        {
            using (new CheckTime("SLiveCacheLive.Save"))
            {
                try
                {
                    using (var cacheFile = new Util.CSStreamWriter(DB.PATH_DATA + SLIVE_LIVE_CACHE_FILE))
                    {
                        // The whole cache, source and entries, is written as one JSON line, which
                        // Load reads back with ReadToEnd.
                        cacheFile.WriteLine(Newtonsoft.Json.JsonConvert.SerializeObject(Cache));
                    }
                }
                catch (Exception e)
                {
                    Logger.Error($"Can't save slive cache file. Exception:{e.Message}");
                }
            }
        }

        private static void DumpMsoChInfo(string key, LiveChannelAttribute chAttr)
        {
            Logger.Debug("[Key] " + key);
            Logger.Debug("  - [ChannelName] " + chAttr.ChannelName);
            Logger.Debug("  - [ChannelNumber] " + chAttr.ChannelNumber);
            Logger.Debug("  - [Alias] " + chAttr.Alias);
            Logger.Debug("  - [DigitalFlag] " + chAttr.DigitalFlag);
            Logger.Debug("  - [DtvSystem] " + chAttr.DtvSystem);
            Logger.Debug("  - [Embed] " + chAttr.Embed);
            Logger.Debug("  - [Frequency] " + chAttr.Frequency);
            Logger.Debug("  - [GenreId] " + chAttr.GenreId);
            Logger.Debug("  - [GenreName] " + chAttr.GenreName);
            Logger.Debug("  - [IconUrl] " + chAttr.IconUrl);
            Logger.Debug("  - [Major] " + chAttr.Major);
            Logger.Debug("  - [Minor] " + chAttr.Minor);
            Logger.Debug("  - [Onid] " + chAttr.Onid);
            Logger.Debug("  - [ProgramSourceID] " + chAttr.ProgramSourceID);
            Logger.Debug("  - [Ptc] " + chAttr.Ptc);
            Logger.Debug("  - [QamFlag] " + chAttr.QamFlag);
            Logger.Debug("  - [Sid] " + chAttr.Sid);
            Logger.Debug("  - [Tsid] " + chAttr.Tsid);
            Logger.Debug("  - [UrlIndex] " + chAttr.UrlIndex);
        }

        private static void DumpSLiveChInfo(string key, SLiveChannelInfo info)
        {
            Logger.Debug($"[Key] {key}   [Ch]   {info.Major}-{info.Minor} / SID:{info.ServiceID}/ {info.ChannelName}");
            Logger.Debug($"  - [IconUrl]     {info.IconUrl}");
		}
    }
}
