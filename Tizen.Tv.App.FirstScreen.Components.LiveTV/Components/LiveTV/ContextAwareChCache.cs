/*
 * Keeps a per-source list of channels reported by the TV's ContextAware service, saved as JSON in
 * a hidden file under PATH_DATA so the last saved list survives a failed query.
 * ContextAwareChCache loads its file, then asks the service for the channel list, keeps only
 * channels whose Source text maps to the extended source type derived from its ESourceType, and
 * saves the result. ContextAwareChManager, a singleton, creates one cache per source on first
 * request. It refreshes all existing caches when the service raises ChannelChanged or the TV
 * service signals an RTC update. Afterwards it gathers weakly held listeners that are still alive
 * and notifies them through a queued Send call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Tizen.TV.ContextAware;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using static Tizen.Tv.App.FirstScreen.Common.EventManager;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using static Tizen.Tv.App.FirstScreen.Common.DB;
using static Tizen.Tv.App.FirstScreen.Manager.Source.SourceManager;
using static Tizen.Tv.App.FirstScreen.Components.LiveTV.LiveTVUtil;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    /// <summary>
    /// Shape of one channel entry in the service's JSON reply and in the cache file;
    /// Newtonsoft.Json maps these public fields by name in both directions.
    /// </summary>
    public class ContextAwareChannel
    {
        public int ChMajor = 0;
        public int ChMinor = 0;
        public string ChName = null;
        public int ChType = 0;
        public int IsDigital = 0;
        public string ServiceID = null;
        public string Source = null;
        public string SrcType = null;
    }

    /// <summary>
    /// Top-level reply from ContextAwareManager.GetChannelList; a null ChList or a Status of
    /// "Error" makes the query yield an empty list.
    /// </summary>
    public class ContextAwareResult
    {
        public List<ContextAwareChannel> ChList = null;
        public string Model = null;
        public string Status = null;
    }

    public class ContextAwareChCache
    {
        /// <summary>
        /// The ESourceType name is appended, e.g. source TV gives ".contextAwareCache.TV", giving
        /// one file per source.
        /// </summary>
        private const string CACHE_FILE_PREFIX = ".contextAwareCache.";

        private ESourceType Source = ESourceType.Undefined;
        private string CacheFileName = null;
        /// <summary>
        /// Replaced as a whole by Load and Sync, never edited in place, so a list handed out
        /// earlier keeps its old contents.
        /// </summary>
        private List<ContextAwareChannel> Cache = null;

        public ContextAwareChCache(ESourceType source)
        {
            Cache = new List<ContextAwareChannel>();

            Source = source;
            CacheFileName = CACHE_FILE_PREFIX + source;

            // Disk contents come first, then the live query; if the query fails the loaded list
            // stays in use, and if reading the file throws the empty list above remains.
            Load();
            Sync();
        }

        /// <summary>
        /// Returns the current list reference, not a copy, so callers share it with the cache until
        /// the next Sync replaces it.
        /// </summary>
        public List<ContextAwareChannel> GetChannelList()
        {
            return Cache;
        }

        public void Sync()
        {
            Logger.Debug($"Sync ContextAware cache {Source} - BEGIN");

            ContextAwareSrcType caSrcType;
            ContextAwareSrcExtType caExtSrcType;
            GetContextAwareSourceType(Source, out caSrcType, out caExtSrcType);

            List<ContextAwareChannel> changedList = GetContextAwareChannels(caSrcType, caExtSrcType, ContextAwareModelType.ModelProvider);
            // Null means the query threw; an empty list is a valid answer that still replaces
            // Cache and overwrites the saved file.
            if (changedList == null)
            {
                Logger.Debug($"Sync ContextAware cache {Source} - FAILED");
                return;
            }

            Cache = changedList;
            Save();
            Dump();

            Logger.Debug($"Sync ContextAware cache {Source} - DONE");
        }

        private void Load()
        {
            try
            {
                Logger.Debug($"ContextAwareCache.Load - Begin ({Source})");

                List<ContextAwareChannel> list = null;

                using (CSStreamReader reader = new CSStreamReader(PATH_DATA + CacheFileName))
                {
                    string json = reader.ReadToEnd();
                    list = DeserializeJson<List<ContextAwareChannel>>(json);
                }

                // A null result from DeserializeJson becomes an empty list, so Load never sets
                // Cache to null.
                if (list == null)
                {
                    list = new List<ContextAwareChannel>();
                }

                Cache = list;

                Dump();
            }
            catch (Exception e)
            {
                Logger.Error($"Can't read context aware ch cache file. Exception:{e.Message}");
            }
        }

        private void Save()
        {
            try
            {
                Logger.Debug($"ContextAwareCache.Save - Begin ({Source})");

                // Overwrites this source's file with the whole list as one JSON line; any failure
                // is only logged, and the in-memory Cache is kept.
                using (CSStreamWriter writer = new CSStreamWriter(PATH_DATA + CacheFileName))
                {
                    writer.WriteLine(JsonConvert.SerializeObject(Cache));
                }

                Logger.Debug($"ContextAwareCache.Save - Done");
            }
            catch (Exception e)
            {
                Logger.Error($"Can't save context aware chcache file. Exception{e.Message}");
            }
        }

        private void Dump()
        {
            if (Cache == null)
            {
                Logger.Debug($"Cache is null");
                return;
            }

            Logger.Info($"ContextAware Cache ({Source}) : Entries ({Cache.Count})");
            foreach (ContextAwareChannel entry in Cache)
            {
                Logger.Info($"-     [{entry.ChMajor}-{entry.ChMinor}] {entry.ChName}" +
                    $" (Type : {entry.ChType}, IsDigital : {entry.IsDigital}, ServiceID : {entry.ServiceID}" +
                    $", Source : {entry.Source}, SrcType : {entry.SrcType})");
            }
        }

        /// <summary>
        /// Returns only channels whose Source maps to extSrcType, an empty list for a null reply or
        /// an "Error" status, and null when any step throws, which Sync treats as failure.
        /// </summary>
        private List<ContextAwareChannel> GetContextAwareChannels(ContextAwareSrcType srcType, ContextAwareSrcExtType extSrcType, ContextAwareModelType modelType)
        {
            Logger.Info($"Try to get Channel List [{srcType} - {extSrcType} - {modelType})");

            List<ContextAwareChannel> result = new List<ContextAwareChannel>();
            try
            {
                Int32 ChannelCount = 0;
                string OutputBuffer = null;

                // Source and model are set before the list is read; ChannelCount is passed by ref
                // and is only logged, while the JSON text drives the result.
                ContextAwareManager.SetSourceAndModel(srcType, modelType);
                ContextAwareManager.GetChannelList(out OutputBuffer, ref ChannelCount);
                Logger.Info(OutputBuffer);

                Logger.Debug("- [Channel Count] : " + ChannelCount);

                ContextAwareResult caResult = JsonConvert.DeserializeObject<ContextAwareResult>(OutputBuffer);
                if (caResult == null)
                {
                    return result;
                }
                Logger.Debug("- [Model] : " + caResult.Model);
                Logger.Debug("- [Status] : " + caResult.Status);
                if (caResult.ChList != null && !caResult.Status.Equals("Error"))
                {
                    foreach (ContextAwareChannel channel in caResult.ChList)
                    {
                        // Each channel's Source text is mapped back to an extended type and kept
                        // only on an exact match; e.g. with extSrcType Cable, a channel with
                        // Source "cable" is kept and one with "Air" is dropped.
                        ContextAwareSrcExtType ext = GetSourceExtType(channel.Source);
                        Logger.Debug($"[{channel.ServiceID} / {channel.Source}] {ext} == {extSrcType} ? {ext == extSrcType}");
                        if (ext == extSrcType)
                        {
                            result.Add(channel);
                        }
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                // An InvalidOperationException gets a short failure log, while any other exception
                // is logged in full; both cases return null.
                if (e is InvalidOperationException)
                {
                    Logger.Debug($"FAILED to get Channel List.");
                }
                else
                {
                    Logger.Exception(e);
                }
                return null;
            }
        }

        /// <summary>
        /// Translates a first-screen source into the pair the ContextAware service takes: media
        /// sources become Media with an HDMI-range extended type, TV becomes RF with the antenna
        /// mode, and anything else becomes STB with Cable.
        /// </summary>
        public static void GetContextAwareSourceType(ESourceType source, out ContextAwareSrcType caSrcType, out ContextAwareSrcExtType caExtSrcType)
        {
            AntennaMode antennaType;

            switch (source)
            {
                case ESourceType.STORAGE:
                case ESourceType.IMAGES:
                case ESourceType.AUDIO:
                case ESourceType.VIDEOS:
                    caSrcType = ContextAwareSrcType.SrcTypeMedia;
                    // The source's distance from STORAGE is added to Hdmi1, so STORAGE maps to
                    // Hdmi1 and each later media member maps to the member the same distance after
                    // Hdmi1; this depends on the declaration order of both enums.
                    caExtSrcType = ContextAwareSrcExtType.SrcExtTypeHdmi1 + (source - ESourceType.STORAGE);
                    break;
                case ESourceType.TV:
                    caSrcType = ContextAwareSrcType.SrcTypeRF;
                    // The antenna mode is read on every call, so the result follows the TV
                    // service's current setting.
                    antennaType = Singleton<TVServiceManager>.GetInstance().GetAntennaMode();
                    switch (antennaType)
                    {
                        case AntennaMode.Air:
                            caExtSrcType = ContextAwareSrcExtType.SrcExtTypeAir;
                            break;
                        case AntennaMode.Cable:
                            caExtSrcType = ContextAwareSrcExtType.SrcExtTypeCable;
                            break;
                        case AntennaMode.Satellite:
                            caExtSrcType = ContextAwareSrcExtType.SrcExtTypeSatellite;
                            break;
                        default:
                            // There is no information about ExtSourceType NONE.
                            caExtSrcType = ContextAwareSrcExtType.SrcExtTypeCable;
                            break;
                    }
                    break;
                default:
                    caSrcType = ContextAwareSrcType.SrcTypeSTB;
                    caExtSrcType = ContextAwareSrcExtType.SrcExtTypeCable;
                    break;
            }
        }

        /// <summary>
        /// Matching ignores case, e.g. "Cable" and "CABLE" both give Cable; any unrecognised text
        /// falls back to Air.
        /// </summary>
        public static ContextAwareSrcExtType GetSourceExtType(string sourceExt)
        {
            switch (sourceExt.ToUpperInvariant())
            {
                case "AIR":
                    return ContextAwareSrcExtType.SrcExtTypeAir;
                case "CABLE":
                    return ContextAwareSrcExtType.SrcExtTypeCable;
                case "SATELLITE":
                    return ContextAwareSrcExtType.SrcExtTypeSatellite;
                case "HDMI1":
                    return ContextAwareSrcExtType.SrcExtTypeHdmi1;
                case "HDMI2":
                    return ContextAwareSrcExtType.SrcExtTypeHdmi2;
                case "HDMI3":
                    return ContextAwareSrcExtType.SrcExtTypeHdmi3;
                case "HDMI4":
                    return ContextAwareSrcExtType.SrcExtTypeHdmi4;
                default:
                    return ContextAwareSrcExtType.SrcExtTypeAir;
            }
        }
    }

    /// <summary>
    /// Also receives TV service signals through ITvsSignalListener, registered in the constructor.
    /// </summary>
    public sealed class ContextAwareChManager : Singleton<ContextAwareChManager>, ITvsSignalListener
    {
        /// <summary>
        /// Static lock guarding Caches and the listener list; cache construction and every Sync run
        /// while it is held.
        /// </summary>
        private static readonly object AutoLock = new object();

        /// <summary>
        /// Weak references let listeners be collected without unregistering; dead entries are
        /// skipped on notify and pruned on unregister.
        /// </summary>
        private List<WeakReference<IContextAwareEventListener>> listContextAwareEventNotify
            = new List<WeakReference<IContextAwareEventListener>>();
        private Dictionary<ESourceType, ContextAwareChCache> Caches
            = new Dictionary<ESourceType, ContextAwareChCache>();

        private ContextAwareChManager()
        {
            ContextAwareManager.ChannelChanged += OnContextAwareChanged;

            // For checking UTC Time is valid or not
            Singleton<TVServiceManager>.GetInstance().RegisterTvsSignalHandler(this);
        }

        /// <summary>
        /// Detaches from both event sources when the singleton is finalized.
        /// </summary>
        ~ContextAwareChManager()
        {
            Singleton<TVServiceManager>.GetInstance().UnregisterTvsSignalHandler(this);
            ContextAwareManager.ChannelChanged -= OnContextAwareChanged;
        }

        public List<ContextAwareChannel> GetContextAwareChannelList(ESourceType source)
        {
            List<ContextAwareChannel> channelList = null;

            lock (AutoLock)
            {
                // Builds the cache on the first request for a source; construction reads the file
                // and queries the service while AutoLock is held, so other callers wait meanwhile.
                if (!Caches.ContainsKey(source))
                {
                    Caches.Add(source, new ContextAwareChCache(source));
                }
                channelList = Caches[source].GetChannelList();
            }

            return channelList;
        }

        public void RequestToRemoveChannel(ContextAwareSrcExtType extSrcType, int major, int minor)
        {
            lock (AutoLock)
            {
                try
                {
                    Logger.Debug($"RemoveChannelFromList({major}, {minor}, {extSrcType})");
                    // Only asks the service to remove the channel; local caches are not touched
                    // here, and exceptions are logged and swallowed.
                    ContextAwareManager.RemoveChannelFromList(major, minor, extSrcType);
                    return;
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }
            }
        }

        public void RegisterEventHandler(IContextAwareEventListener handler)
        {
            lock (AutoLock)
            {
                listContextAwareEventNotify.Add(new WeakReference<IContextAwareEventListener>(handler));
                Logger.Debug($"RegisterEventHandler {handler} Total : {listContextAwareEventNotify.Count}");
            }
        }

        public void UnregisterEventHandler(IContextAwareEventListener handler)
        {
            lock (AutoLock)
            {
                // Removes every entry for this handler, so a handler registered twice is fully
                // dropped, and also prunes entries whose target was collected.
                listContextAwareEventNotify.RemoveAll(item =>
                {
                    IContextAwareEventListener tvsEventHandler;
                    item.TryGetTarget(out tvsEventHandler);
                    if (tvsEventHandler == null || tvsEventHandler == handler)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                });
                Logger.Debug($"UnregisterEventHandler {handler} Total : {listContextAwareEventNotify.Count}");
            }
        }

        public ContextAwareSrcExtType GetSourceExtType(string sourceExt)
        {
            return ContextAwareChCache.GetSourceExtType(sourceExt);
        }

        private void NotifyContextAwareChanged(EventManager.Object obj)
        {
            // Live targets are copied under the lock and called after it is released, so handlers
            // run without holding AutoLock.
            List<IContextAwareEventListener> handlerList = new List<IContextAwareEventListener>();
            lock (AutoLock)
            {
                foreach (WeakReference<IContextAwareEventListener> handler in listContextAwareEventNotify)
                {
                    IContextAwareEventListener tvsEventHandler;
                    handler.TryGetTarget(out tvsEventHandler);
                    if (tvsEventHandler != null)
                    {
                        handlerList.Add(tvsEventHandler);
                    }
                }
            }

            using (new CheckTime("Notifying Context Aware Changed Event"))
            {
                foreach (IContextAwareEventListener handler in handlerList)
                {
                    // userdata is cast back to the event type that UpdateContextAwareCaches placed
                    // in the EventManager.Object.
                    handler.OnContextAwareEvent((ContextAwareEventType)obj.userdata);
                }
            }
        }

        /// <summary>
        /// Refreshes every cache that exists so far, then posts listener notification through Send
        /// at normal priority. The dictionary is walked under AutoLock.
        /// </summary>
        private void UpdateContextAwareCaches(ContextAwareEventType eventType)
        {
            Logger.Info("UpdateContextAwareCaches");

            lock (AutoLock)
            {
                foreach (KeyValuePair<ESourceType, ContextAwareChCache> cache in Caches)
                {
                    cache.Value.Sync();
                }
            }

            // Notification is handed to EventManager.Send with Priority.Low once the lock is
            // released, and only after every existing cache has synced.
            Send(new FunctionCallback<EventManager.Object>(NotifyContextAwareChanged),
                    new EventManager.Object(eventType), Priority.Low);
        }

        private void OnContextAwareChanged(object sender, ChannelChangedEventArgs eventArg)
        {
            Logger.Info("------------------ OnContextAwareChanged --------------------- BEGIN");

            Logger.Info("[EventType] " + eventArg.EventType);
            Logger.Info("[EventSize] " + eventArg.EventSize);
            Logger.Info("[EventData] " + eventArg.EventData);

            ContextAwareEventType ev = eventArg.EventType;
            // Only event types ordered at or before AddChnDone in ContextAwareEventType trigger a
            // refresh and notification; later ones are only logged.
            if (ev <= ContextAwareEventType.AddChnDone)
            {
                UpdateContextAwareCaches(eventArg.EventType);
            }

            Logger.Debug("------------------ OnContextAwareChanged --------------------- END");
        }

        public void OnTvsSignalReceived(SignalType type)
        {
            Logger.Debug($"[TVS Signal Received] {type}");
            switch (type)
            {
                // An RTC update refreshes every cache and notifies listeners with event type None.
                case SignalType.RTC_UPDATED:
                    UpdateContextAwareCaches(ContextAwareEventType.None);
                    break;
                default :
                    break;
            }
        }
    }
}
