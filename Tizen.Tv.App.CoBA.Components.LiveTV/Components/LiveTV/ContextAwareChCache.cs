/*
 * Keeps a per-source list of context-aware channels, stored as JSON in a hidden file under the
 * data path and refreshed from the context-aware service. Constructing a cache first loads the
 * saved file and then syncs at once. A sync asks the service for the channel list and keeps only
 * entries whose source string maps to the same extended source type as this cache. On success it
 * replaces the in-memory list, writes it back to disk and logs it; a failed service call leaves
 * the previously loaded list in place. The static helpers translate between SourceType, the
 * service's source types and channel source strings.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.ContextAware;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// One channel entry, in the shape used both by the service's JSON result and by the cache
    /// file; the public fields are what the JSON serializers read and write. An entry whose ChMajor
    /// is 0 is dropped when the service result is filtered.
    /// </summary>
    [Serializable]
    public class ContextAwareChannel
    {
        public int ChMajor = 0;
        public int ChMinor = 0;
        public string ChName = null;
        public int IsDigital = 0;
        public string ServiceID = null;
        public string Source = null;
        public string SrcType = null;
    }

    /// <summary>
    /// Top-level shape of the service's JSON reply. A null Status yields an empty list, and a
    /// Status of exactly "Error" makes ChList be ignored.
    /// </summary>
    [Serializable]
    public class ContextAwareResult
    {
        public List<ContextAwareChannel> ChList = null;
        public string Model = null;
        public string Status = null;
    }

    public class ContextAwareChCache
    {
        /// <summary>
        /// The file name is this prefix plus the SourceType value as text, so a cache for
        /// SourceType.TV reads and writes ".contextAwareCache.TV" under DB.PATH_DATA.
        /// </summary>
        private const string CACHE_FILE_PREFIX = ".contextAwareCache.";

        private SourceType Source = SourceType.Undefined;
        private string CacheFileName = null;

        /// <summary>
        /// Replaced as a whole by Load and Sync, never edited in place, so a list obtained from
        /// GetChannelList earlier keeps its old contents after a later sync.
        /// </summary>
        private List<ContextAwareChannel> Cache = null;

        /// <summary>
        /// Cache starts as an empty list so it stays non-null when the file is missing and Load
        /// fails. Load runs before Sync so the disk copy is served if the service call then fails.
        /// </summary>
        public ContextAwareChCache(SourceType source)
        {
            Cache = new List<ContextAwareChannel>();

            Source = source;
            CacheFileName = CACHE_FILE_PREFIX + source;

            Load();

            Sync();
        }

        /// <summary>
        /// Returns the live list itself, not a copy.
        /// </summary>
        public List<ContextAwareChannel> GetChannelList()
        {
            return Cache;
        }

        /// <summary>
        /// Only a null result, which comes from an exception in the service call, keeps the old
        /// list. An empty list is a valid result and overwrites both the in-memory list and the
        /// file.
        /// </summary>
        public void Sync()
        {
            FSLogger.Debug(string.Format("Sync ContextAware cache {0} - BEGIN", Source));

            ContextAwareSrcType srcType;
            ContextAwareSrcExtType extSrcType;
            GetContextAwareSourceType(Source, out srcType, out extSrcType);

            var result = GetContextAwareChannels(srcType, extSrcType,
                                                 ContextAwareModelType.ModelProvider);
            if( result == null ){
                FSLogger.Debug(string.Format("Sync ContextAware cache {0} - FAILED", Source));
                return;
            }

            Cache = result;

            Save();
            Dump();

            FSLogger.Debug(string.Format("Sync ContextAware cache {0} - DONE", Source));
        }

        private void Load()
        {
            try
            {
                FSLogger.Debug(string.Format("ContextAwareCache.Load - Begin ({0})", Source));

                List<ContextAwareChannel> cache = null;

                // A missing or unreadable file throws here and ends in the catch below, leaving
                // Cache as it was.
                using (FSStreamReader sr = new FSStreamReader(DB.PATH_DATA + CacheFileName))
                {
                    string json = sr.ReadToEnd();
                    cache = LiveTVUtil.DeserializeJson<List<ContextAwareChannel>>(json);
                }

                // If deserialization yields null, an empty list is used instead, so Load never
                // sets Cache to null.
                if(cache == null){
                  cache = new List<ContextAwareChannel>();
                }

                Cache = cache;
                Dump();
            }
            catch (Exception e)
            {
                // might not exist
                FSLogger.Error("Can't read context aware ch cache file. Exception:" + e.Message);
            }
        }

        /// <summary>
        /// Overwrites the cache file with the current list as JSON. A write error is only logged,
        /// and the in-memory list is kept.
        /// </summary>
        private void Save()
        {
            try
            {
                FSLogger.Debug(string.Format("ContextAwareCache.Save - Begin ({0})", Source));

                using (FSStreamWriter sw = new FSStreamWriter(DB.PATH_DATA + CacheFileName))
                {
                    sw.WriteLine(Newtonsoft.Json.JsonConvert.SerializeObject(Cache));
                }

                FSLogger.Debug("ContextAwareCache.Save - Done");
            }
            catch (Exception e)
            {
                FSLogger.Error("Can't save context aware chcache file. Exception" + e.Message);
            }
        }

        /// <summary>
        /// Writes the entry count and one line per channel to the log; it changes nothing.
        /// </summary>
        private void Dump()
        {
            if (Cache == null)
            {
                FSLogger.Debug("Cache is null");
                return;
            }

            FSLogger.Info(string.Format("ContextAware Cache ({0}) : Entries ({1})",
                          Source, Cache.Count));
            foreach (var ch in Cache)
            {
                FSLogger.Info(string.Format("-     [{0}-{1}] {2}", ch.ChMajor, ch.ChMinor, ch.ChName)
                              + string.Format(" (IsDigital : {0}, ServiceID : {1}", ch.IsDigital, ch.ServiceID)
                              + ", Source : " + ch.Source + ", SrcType : " + ch.SrcType + ")");
            }
        }

        /// <summary>
        /// Returns an empty, non-null list when the reply has no usable data, and null only when an
        /// exception is thrown. The service is not given extSrcType, so matching on it happens
        /// here, channel by channel.
        /// </summary>
        private List<ContextAwareChannel> GetContextAwareChannels(ContextAwareSrcType srcType,
                                                                  ContextAwareSrcExtType extSrcType,
                                                                  ContextAwareModelType modelType)
        {
            FSLogger.Info(string.Format("Try to get Channel List [{0} - {1} - {2})",
                                        srcType, extSrcType, modelType));

            List<ContextAwareChannel> contextAwareChList = new List<ContextAwareChannel>();
            try
            {
                int errCode = 0;
                string resultJson = null;

                // Sets the service's source and model before the request, so the returned list
                // reflects that selection.
                ContextAwareManager.SetSourceAndModel(srcType, modelType);
                // errCode is only logged, under the label channel count, and is never checked
                // here.
                ContextAwareManager.GetChannelList(out resultJson, ref errCode);

                FSLogger.Info(resultJson);
                FSLogger.Debug("- [Channel Count] : " + errCode);

                var settings = new Newtonsoft.Json.JsonSerializerSettings();
                // With Ignore, a JSON null leaves the field at its default. For example, a null
                // number leaves ChMajor at 0, so that channel is then dropped by the check below.
                settings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;

                var contextAwareResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ContextAwareResult>(resultJson, settings);
                if(contextAwareResult == null){
                    return contextAwareChList;
                }

                if(contextAwareResult.Status == null){
                    FSLogger.Error("contextAwareResult.Status is null");
                    return contextAwareChList;
                }

                FSLogger.Debug("- [Model] : " + contextAwareResult.Model);
                FSLogger.Debug("- [Status] : " + contextAwareResult.Status);

                // The "Error" match is exact and case-sensitive; any other status with a ChList is
                // accepted.
                if (contextAwareResult.ChList != null
                    && !contextAwareResult.Status.Equals("Error"))
                {
                    foreach (var ch in contextAwareResult.ChList)
                    {
                        if( ch.ChMajor == 0 ){
                            FSLogger.Info("Invalid Major! " + Newtonsoft.Json.JsonConvert.SerializeObject(ch));
                            continue;
                        }

                        // Unknown source strings map to Air, so with an Air antenna such channels
                        // are kept. A null Source throws in ToUpperInvariant, goes to the catch
                        // below and makes the whole call return null.
                        ContextAwareSrcExtType ch_extSrcType = GetSourceExtType(ch.Source);

                        FSLogger.Debug(string.Format("[{0} / {1}] {2} == {3} ? {4}",
                            ch.ServiceID, ch.Source,
                            ch_extSrcType, extSrcType,
                            ch_extSrcType == extSrcType));

                        if (ch_extSrcType == extSrcType)
                        {
                            contextAwareChList.Add(ch);
                        }
                    }
                }

                return contextAwareChList;
            }
            catch (Exception e)
            {
                // Both branches return null; InvalidOperationException is logged at debug level
                // only, and anything else is logged in full.
                if (e is InvalidOperationException)
                {
                    FSLogger.Debug("FAILED to get Channel List.");
                }
                else
                {
                    FSLogger.Exception(e);
                }
            }

            return null;
        }

        /// <summary>
        /// Maps an input source to the service's source and extended source types. TV becomes RF,
        /// with the extended type taken from the current antenna mode. HDMI1 to HDMI4 become STB
        /// with an HDMI extended type, and any other source becomes Media with Cable.
        /// </summary>
        public static void GetContextAwareSourceType(
            SourceType source,
            out ContextAwareSrcType caSrcType,
            out ContextAwareSrcExtType caExtSrcType)
        {
            switch (source)
            {
                case SourceType.TV:
                    caSrcType = ContextAwareSrcType.SrcTypeRF;

                    // The antenna mode is compared as an int, and any mode other than Air, Cable
                    // or Satellite falls back to Cable.
                    switch ((int)TVServiceManager.GetInstance().GetAntennaMode())
                    {
                        case (int)AntennaMode.Air:
                            caExtSrcType = ContextAwareSrcExtType.SrcExtTypeAir;
                            break;
                        case (int)AntennaMode.Cable:
                            caExtSrcType = ContextAwareSrcExtType.SrcExtTypeCable;
                            break;
                        case (int)AntennaMode.Satellite:
                            caExtSrcType = ContextAwareSrcExtType.SrcExtTypeSatellite;
                            break;
                        default:
                            caExtSrcType = ContextAwareSrcExtType.SrcExtTypeCable;
                            break;
                    }
                    return;

                case SourceType.HDMI1:
                case SourceType.HDMI2:
                case SourceType.HDMI3:
                case SourceType.HDMI4:
                    caSrcType = ContextAwareSrcType.SrcTypeSTB;
                    // Relies on HDMI1 to HDMI4 being consecutive in both enums: HDMI3 gives
                    // SrcExtTypeHdmi1 + (HDMI3 - HDMI1) = SrcExtTypeHdmi1 + 2.
                    caExtSrcType = ContextAwareSrcExtType.SrcExtTypeHdmi1 + ((int)source - (int)SourceType.HDMI1);
                    return;

                default:
                    // for other channels such as DVD, STB, ...
                    caSrcType = ContextAwareSrcType.SrcTypeMedia;
                    // Cable is also the fallback for an unknown antenna mode above.
                    caExtSrcType = ContextAwareSrcExtType.SrcExtTypeCable;
                    return;
            }
        }

        /// <summary>
        /// Matching ignores case, so "hdmi2" gives SrcExtTypeHdmi1 + 1, the same value
        /// GetContextAwareSourceType gives for SourceType.HDMI2, and the two compare equal in the
        /// filter. Any unmatched string, including an empty one, gives Air.
        /// </summary>
        public static ContextAwareSrcExtType GetSourceExtType(string sourceExt)
        {
            switch( sourceExt.ToUpperInvariant() ){
                case "AIR":
                    return ContextAwareSrcExtType.SrcExtTypeAir;
                case "CABLE":
                    return ContextAwareSrcExtType.SrcExtTypeCable;
                case "SATELLITE":
                    return ContextAwareSrcExtType.SrcExtTypeSatellite;

                case "HDMI1":
                    return ContextAwareSrcExtType.SrcExtTypeHdmi1;
                case "HDMI2":
                    return ContextAwareSrcExtType.SrcExtTypeHdmi1 + (2-1);
                case "HDMI3":
                    return ContextAwareSrcExtType.SrcExtTypeHdmi1 + (3-1);
                case "HDMI4":
                    return ContextAwareSrcExtType.SrcExtTypeHdmi1 + (4-1);

                default:
                    return ContextAwareSrcExtType.SrcExtTypeAir;
            }
        }
    }
}
