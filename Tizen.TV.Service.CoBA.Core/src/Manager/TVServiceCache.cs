/*
 * Keeps an in-memory map from service ID to ServiceData for the TV, built from the TV service on a
 * background thread and mirrored to a tab-separated file so a later start can reuse it before the
 * TV service is ready. SyncCache starts one worker thread; extra requests made while it runs are
 * merged into a single rerun. The worker waits for the ready marker file, rebuilds the map, saves
 * it, then tells weakly held listeners the new total. Readers never lock; they copy the map
 * reference once, and the worker replaces the whole map rather than editing it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService;
using System.IO;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    // CoBA caching for TV.
    internal class TVServiceCache
    {
        /// <summary>
        /// File name joined to DB.PATH_DATA; LoadServiceListCache and SaveServiceListCache must
        /// share it and the same line layout.
        /// </summary>
        private const string SERVICE_LIST_CACHE = ".tvserviceCache";

        /// <summary>
        /// Listeners are held weakly, so registering does not keep a listener alive; dead entries
        /// stay until UnregisterEventHandler prunes them or notification skips them.
        /// </summary>
        private List<WeakReference<IServiceListChangedListener>> listServiceListChangedNotify = new List<WeakReference<IServiceListChangedListener>>();

        /// <summary>
        /// Swapped as a whole by LoadServiceListCache and BuildServiceListCache and never changed
        /// in place, so readers that copy the reference see one consistent dictionary.
        /// </summary>
        private Dictionary<ulong, ServiceData> ServiceListCache = null;
        /// <summary>
        /// Non-null from SyncCache starting a worker until that worker clears it under autolock;
        /// this is the "running" flag.
        /// </summary>
        private Thread ServiceListCacheThread = null;

        private Object autolock = new Object();
        /// <summary>
        /// Set when SyncCache is called during a running sync; read and cleared by the worker under
        /// autolock, so any number of such calls cause at most one rerun.
        /// </summary>
        private bool registerSyncAgain = false;

        public TVServiceCache() : base()
        {
            ServiceListCache = new Dictionary<ulong, ServiceData>();
        }

        #region Event Handler
        public void RegisterEventHandler(IServiceListChangedListener handler)
        {
            lock (listServiceListChangedNotify)
            {
                listServiceListChangedNotify.Add(new WeakReference<IServiceListChangedListener>(handler));
                FSLogger.Debug(string.Format("RegisterEventHandler {0} Total : {1}", handler, listServiceListChangedNotify.Count));
            }
        }

        /// <summary>
        /// Removes every entry for this handler, including duplicates from repeated registration,
        /// and also drops entries whose target has been collected.
        /// </summary>
        public void UnregisterEventHandler(IServiceListChangedListener handler)
        {
            lock (listServiceListChangedNotify)
            {
                listServiceListChangedNotify.RemoveAll(item => item.Get<IServiceListChangedListener>() == handler);
                listServiceListChangedNotify.RemoveAll(item => item.Get<IServiceListChangedListener>() == null);

                FSLogger.Debug(string.Format("UnregisterEventHandler {0} Total : {1}", handler, listServiceListChangedNotify.Count));
            }
        }

        /// <summary>
        /// Expects obj.param[0] to hold the boxed int count sent by SyncCacheFunc. Strong
        /// references are gathered under the lock, and the callbacks run after it is released, so a
        /// listener may register or unregister from inside OnServiceListChanged without deadlock.
        /// </summary>
        private void NotifyServiceListChanged(FSEventManager.Object obj)
        {
            ServiceListChangedEventArgs args = new ServiceListChangedEventArgs();
            args.TotalServiceData = (int)obj.param[0];

            List<IServiceListChangedListener> listeners = new List<IServiceListChangedListener>();
            lock (listServiceListChangedNotify)
            {
                foreach (var weakRef in listServiceListChangedNotify)
                {
                    IServiceListChangedListener listener;
                    weakRef.TryGetTarget(out listener);
                    if (listener != null)
                    {
                        listeners.Add(listener);
                    }
                }
            }

            // Run event in non-lock
            using (new CheckTime(string.Format("Notifying ServiceListChanged Event [TotalServiceData = {0}]", (int)obj.param[0])))
            {
                foreach (var listener in listeners)
                {
                    listener.OnServiceListChanged(args);
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns a new list, so callers may change it without touching the cache; an empty list
        /// is returned when nothing is cached.
        /// </summary>
        public List<ServiceData> GetAllServiceData()
        {
            Dictionary<ulong, ServiceData> cache = ServiceListCache;
            List<ServiceData> serviceDataList = new List<ServiceData>();
            if (cache != null)
            {
                foreach (KeyValuePair<ulong, ServiceData> item in cache)
                {
                    serviceDataList.Add(item.Value);
                }
            }

            return serviceDataList;
        }

        /// <summary>
        /// An ID that does not parse as ulong becomes 0, so it is looked up as key 0 rather than
        /// rejected; null is returned when not found.
        /// </summary>
        public ServiceData GetServiceData(string serviceID)
        {
            Dictionary<ulong, ServiceData> cache = ServiceListCache;
            if (cache != null)
            {
                ulong serviceId;
                ulong.TryParse(serviceID, out serviceId);
                if (cache.ContainsKey(serviceId))
                {
                    FSLogger.Debug("Service Data was found. " + serviceID);
                    return cache[serviceId];
                }
                else
                {
                    FSLogger.Debug("Service Data was NOT found. " + serviceID);
                }
            }

            return null;
        }

        /// <summary>
        /// Counts every cached entry whose type is not Virtual; for example two DTV entries and one
        /// Virtual entry give 2.
        /// </summary>
        public int GetRFChannelCount()
        {
            int count = 0;
            Dictionary<ulong, ServiceData> cache = ServiceListCache;
            if (cache != null)
            {
                foreach (var item in cache)
                {
                    if (item.Value.GetChannelType() != ChannelType.Virtual)
                    {
                        count++;
                    }
                }
            }

            FSLogger.Debug(string.Format("channel count : {0}", count));
            return count;
        }

        /// <summary>
        /// Returns the ID of the first entry met in dictionary enumeration whose type matches the
        /// source: any non-Virtual type when isSourceRF is true, Virtual otherwise. Returns 0 when
        /// the cache is empty or nothing matches.
        /// </summary>
        public ulong GetFirstServiceID(bool isSourceRF)
        {
            ulong serviceID = 0;
            Dictionary<ulong, ServiceData> cache = ServiceListCache;
            if (cache != null)
            {
                // Find major channel at first.
                foreach (ServiceData serviceData in cache.Values)
                {
                    ChannelType channelType = serviceData.GetChannelType();
                    if (isSourceRF && (channelType != ChannelType.Virtual))
                    {
                        serviceID = serviceData.GetServiceId();
                        break;
                    }
                    else if (!isSourceRF && (channelType == ChannelType.Virtual))
                    {
                        serviceID = serviceData.GetServiceId();
                        break;
                    }
                }
            }

            return serviceID;
        }

        // Thread-safe
        public void SyncCache(bool loadFileFirst = false)
        {
            // The check of ServiceListCacheThread and its assignment share autolock with the
            // worker's clean-up, so two workers never run at once and a request is not lost
            // between the worker finishing and the field being cleared.
            lock (autolock)
            {
                FSLogger.Info(string.Format("Try to load ServiceListCache: loadFileFirst ({0})", loadFileFirst));

                if (ServiceListCacheThread != null)
                {
                    FSLogger.Warning("ServiceListCacheThread is already running - register sync. request.");
                    registerSyncAgain = true;
                    return;
                }

                // A background thread, so it does not keep the process alive on exit;
                // loadFileFirst is passed boxed and unboxed in SyncCacheFunc.
                ServiceListCacheThread = new global::System.Threading.Thread(new global::System.Threading.ParameterizedThreadStart(SyncCacheFunc));
                ServiceListCacheThread.IsBackground = true;
                ServiceListCacheThread.Start(loadFileFirst);
            }
        }

        private void SyncCacheFunc(object loadFileFirst)
        {
            FSLogger.Info(string.Format("Starting to sync ServiceListCache (loadFileFirst {0})", (bool)loadFileFirst));

            // Loading the saved file first lets readers get the previous list while the slower
            // wait and rebuild run.
            if ((bool)loadFileFirst == true)
            {
                // Load cache at first to sync~ ServiceListCache
                LoadServiceListCache();
            }

            FSLogger.Info("Start to wait for TVService ready.");            

            string path = "/run/tvs_ready";
            // Checks the marker file up to 60 times with a 1 second sleep after each miss, about
            // 60 seconds at most. An exception skips that iteration's sleep, and the rebuild runs
            // after the loop whether or not the file ever appeared.
            for(int i = 0; i < 60; i++)
            {
                try
                {
                    bool isTvsReady = File.Exists(path);
                    FSLogger.Info(string.Format("isTvsReady {0}", isTvsReady));

                    if (isTvsReady == true)
                    {
                        // TVService is ready.
                        break;
                    }
                    else
                    {
                        // Wait for 1 sec. to check: /run/tvs_ready
                        Thread.Sleep(1000);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error("Can't check " + path + " " + e.Message);
                }
            }

            // Only the first, file-loading sync adds this extra delay; reruns requested through
            // registerSyncAgain pass false and skip it.
            if ((bool)loadFileFirst == true)
            {            
                FSLogger.Info("Wait for addtional seconds.");

                // Wait for 5 more seconds for the DB to be ready.
                // If not, GetServiceList is returning -536870896 "invalid state"
                Thread.Sleep(5000);
            }

            // Build ServiceListCache

            FSLogger.Info("TVService is ready.");            
            BuildServiceListCache();
            
            bool refresh = false;
            // The flag is read and the thread field cleared in one locked step, so a SyncCache
            // call arriving after this starts a new worker instead of setting a flag nobody reads.
            lock (autolock)
            {
                refresh = registerSyncAgain;

                // Done.
                ServiceListCacheThread = null;
                registerSyncAgain = false;
            }

            // Send event callback
            FSLogger.Info("Complete to sync ServiceListCache - Send event callback");
            // The count is taken after the lock is released, from whichever dictionary
            // ServiceListCache holds at that moment.
            FSEventManager.Object obj = new FSEventManager.Object(null, new object[] { ServiceListCache.Count });
            FSEventManager.Send<FSEventManager.Object>(NotifyServiceListChanged, obj);

            // The rerun starts from this worker after it has cleared its own field, so SyncCache
            // starts a fresh thread rather than setting the flag again.
            if (refresh == true)
            {
                FSLogger.Info("try to sync tvservices again");
                SyncCache(false);
            }
        }

        /// <summary>
        /// Expected file layout: first line is the entry count, then one tab-separated line per
        /// entry as written by SaveServiceListCache. The cache is replaced only after the whole
        /// file is read; a missing file, an unreadable count or any other exception leaves the
        /// current cache unchanged.
        /// </summary>
        private void LoadServiceListCache()
        {
            FSLogger.Debug("Load ServiceList Cache - BEGIN");

            try
            {
                Dictionary<ulong, ServiceData> list = new Dictionary<ulong, ServiceData>();
                list.Clear();

                using (FSStreamReader reader = new FSStreamReader(DB.PATH_DATA + SERVICE_LIST_CACHE))
                {
                    string sLine = reader.ReadLine();
                    int cnt;
                    // Returning here exits before the cache is replaced and before the END log
                    // line.
                    if (Int32.TryParse(sLine, out cnt) == false)
                    {
                        FSLogger.Debug("Cannot parse DATA Count ---> return!!!");
                        return;
                    }

                    FSLogger.Debug(string.Format("File cache entries: {0}", cnt));
                    for (Int32 i = 0; i < cnt; i++)
                    {
                        sLine = reader.ReadLine();

                        // A null line, such as the file ending before cnt entries, is skipped like
                        // an empty one, so a short file yields fewer entries.
                        if (string.IsNullOrEmpty(sLine) == true)
                        {
                            FSLogger.Debug("entry is null or empty");
                            continue;
                        }

                        // Line: ServiceID, Major, Minor, ChannelType, ServiceName
                        string[] splitItems = sLine.Split('\t');

                        // A line with too few fields, a number that fails to parse or a duplicate
                        // service ID throws here, and only that entry is dropped.
                        try
                        {
                            ServiceData serviceData = new ServiceData();
                            serviceData.SetServiceId(UInt64.Parse(splitItems[0]));
                            serviceData.SetMajor(UInt16.Parse(splitItems[1]));
                            serviceData.SetMinor(int.Parse(splitItems[2]));
                            serviceData.SetChannelType((ChannelType)int.Parse(splitItems[3]));
                            serviceData.SetServiceName(splitItems[4]);

                            list.Add(serviceData.GetServiceId(), serviceData);
                        }
                        catch(Exception)
                        {
                            FSLogger.Error("Cache entry was corrupted.");
                            continue;
                        }
                    }
                }

                ServiceListCache = list;
            }
            catch (Exception e)
            {
                FSLogger.Error(string.Format("Exception: {0}", e));
            }

            FSLogger.Debug("Load ServiceList Cache - END");
        }

        /// <summary>
        /// Queries the TV service once per channel type in the array order, using the current TV
        /// mode, and adds each returned service keyed by its ID. A service ID already added throws
        /// on Add, is caught, and keeps its first entry. The new map replaces the cache before it
        /// is saved.
        /// </summary>
        private void BuildServiceListCache()
        {
            FSLogger.Debug("Build ServiceListCache BEGIN");

            // Build service cache
            Dictionary<ulong, ServiceData> list = new Dictionary<ulong, ServiceData>();
            list.Clear();

            // Get RF channel first for Quick Launch
            ChannelType[] channelTypeArray = new ChannelType[] 
                {
                    ChannelType.CDTV, ChannelType.SDTV, ChannelType.DTV, ChannelType.DTV, ChannelType.ATV, ChannelType.Virtual
                };

            IServiceNavigation serviceNavigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0);
            TvMode mode = new TvMode();
            serviceNavigation.GetTvMode(mode);

            FSLogger.Info(string.Format("[Current TVMode] AntennaMode {0}, ServieMode {1}", mode.antennaMode, mode.serviceMode));

            foreach (ChannelType type in channelTypeArray)
            {
                CriteriaHelper criteria = CreateTVSCriteria(type);
                List<ServiceData> serviceDataList = new List<ServiceData>();
                serviceNavigation.GetServiceList(criteria, serviceDataList, mode, ServiceListType.All, false);

                // If tuner is 0, getServiceList returns all channels?!
                if (FSSystemProperty.NumberOfTuner == 0 && serviceDataList.Count != 0)
                {
                    FSLogger.Exception(new Exception(string.Format("The number of tuner is 0. But serviceDataList is not 0 but {0}", serviceDataList.Count)));
                }
                else
                {
                    foreach (ServiceData serviceData in serviceDataList)
                    {
                        try
                        {
                            // A new utility is created for each service; if the name lookup
                            // returns false, the name already in the ServiceData is kept.
                            IServiceDataUtility util = TVServiceAPI.Instance().CreateServiceDataUtility(Profile.Main, 0);
                            string serviceName = "";
                            if (util.GetServiceName(serviceData.GetServiceId(), ref serviceName, true) == true)
                            {
                                serviceData.SetServiceName(serviceName);
                            }
                            else
                            {
                                FSLogger.Error("serviceDataUtility.GetServiceName return false. Use ServiceData.GetServiceName()");
                            }

                            FSLogger.Info(string.Format("Add ServiceList Cache [{0}, {1}, {2}-{3}, {4}]",
                                serviceData.GetServiceId(), serviceData.GetChannelType(), serviceData.GetMajor(), serviceData.GetMinor(), serviceData.GetServiceName()));
                            list.Add(serviceData.GetServiceId(), serviceData);
                        }
                        catch (Exception e)
                        {
                            FSLogger.Error("Can't add service data to cache. " + e.Message);
                            continue;
                        }
                    }
                }
            }

            ServiceListCache = list;

            // A failed save is only logged; the in-memory cache has already been replaced and
            // stays in use.
            SaveServiceListCache();

            FSLogger.Error(string.Format("Build ServiceListCache END - Service Count {0}", ServiceListCache.Count));
        }

        private void SaveServiceListCache()
        {
            FSLogger.Debug("Save ServiceList Cache - BEGIN");

            try
            {
                using (FSStreamWriter writer = new FSStreamWriter(DB.PATH_DATA + SERVICE_LIST_CACHE))
                {
                    // The count line written here is the one LoadServiceListCache parses first, so
                    // it must stay the first line.
                    writer.WriteLine(ServiceListCache.Count.ToString());

                    foreach (KeyValuePair<ulong, ServiceData> item in ServiceListCache)
                    {
                        ServiceData serviceData = item.Value;
                        // Field order and the int cast of the channel type must match the parsing
                        // in LoadServiceListCache; NUL characters are trimmed from both ends of
                        // the name before writing.
                        writer.WriteLine(
                            $"{serviceData.GetServiceId()}\t" +
                            $"{serviceData.GetMajor()}\t" +
                            $"{serviceData.GetMinor()}\t" +
                            $"{(int)serviceData.GetChannelType()}\t" +
                            $"{serviceData.GetServiceName().Trim('\0')}"
                            );
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("Can't save service list cache. Exception" + e.Message);
            }

            FSLogger.Debug("Save ServiceList Cache - END");
        }

        /// <summary>
        /// Static, so it can build a query without a cache instance. It always fetches service ID,
        /// minor, major, channel number and channel mode, and orders by major number. Unknown adds
        /// no channel-mode filter and null adds no ID filter; a non-null serviceID that is not a
        /// ulong makes UInt64.Parse throw.
        /// </summary>
        public static CriteriaHelper CreateTVSCriteria(ChannelType channelType = ChannelType.Unknown, string serviceID = null)
        {
            CriteriaHelper helper = new CriteriaHelper();

            // fetch
            helper.Fetch(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SERVICE_ID_LONGINT);
            helper.Fetch(EServiceProperty.EINCOMING_SERVICE_PROPERTY_MINOR_CHANNEL_NUM_INTEGER);
            helper.Fetch(EServiceProperty.EINCOMING_SERVICE_PROPERTY_MAJOR_CHANNEL_NUM_INTEGER);
            helper.Fetch(EServiceProperty.EINCOMING_SERVICE_PROPERTY_CHANNEL_NUM_INTEGER);
            helper.Fetch(EServiceProperty.EINCOMING_SERVICE_PROPERTY_CHANNEL_MODE_ENUM);

            // where
            if (channelType != ChannelType.Unknown)
            {
                helper.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_CHANNEL_MODE_ENUM, (int)channelType);
            }

            if (serviceID != null)
            {
                helper.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SERVICE_ID_LONGINT, UInt64.Parse(serviceID));
            }

            // order_by
            helper.OrderBy(EServiceProperty.EINCOMING_SERVICE_PROPERTY_MAJOR_CHANNEL_NUM_INTEGER);

            return helper;
        }

        /// <summary>
        /// Reads the field without autolock; it turns false once the worker clears it, which
        /// happens before listeners are notified.
        /// </summary>
        public bool IsTVSCacheThreadRunning()
        {
            return ServiceListCacheThread != null;
        }
    }
    #region Event Handler
    /// <summary>
    /// Passed to each listener by NotifyServiceListChanged.
    /// </summary>
    public class ServiceListChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Number of entries in the cache when the sync that sent this event finished.
        /// </summary>
        public int TotalServiceData = 0;
    }
    #endregion
}
