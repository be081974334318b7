/*
 * Keeps an in-memory map from service ID to ServiceData for the TV tuner's channel list and tells
 * weakly held listeners when it has been refreshed. SyncCache starts one background thread that
 * may first fill the map from a tab-separated file, then waits for the TV service, rebuilds the
 * map from TVServiceAPI queries, writes it back to the file and sends the new count through
 * EventManager. Requests that arrive while a sync runs are merged into one follow-up run. The map
 * is replaced whole rather than edited, so the lookup methods read a stable reference without
 * locking.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    public class TVServiceCache
    {
        /// <summary>
        /// File name appended to DB.PATH_DATA; SaveServiceListCache writes it and
        /// LoadServiceListCache reads it in the same format.
        /// </summary>
        private const string SERVICE_LIST_CACHE = ".tvserviceCache";
        /// <summary>
        /// Listeners are held through weak references, so registering does not keep a listener
        /// alive; dead entries are skipped when notifying and pruned on unregister.
        /// </summary>
        private readonly List<WeakReference<IServiceListChangedListener>> listServiceListChangedNotify = new List<WeakReference<IServiceListChangedListener>>();

        /// <summary>
        /// Replaced whole by LoadServiceListCache and BuildServiceListCache and never changed in
        /// place, so readers copy the reference once and enumerate that snapshot.
        /// </summary>
        Dictionary<ulong, ServiceData> ServiceListCache = null;
        /// <summary>
        /// Non-null only while a sync thread is running; read and written under autolock.
        /// </summary>
        Thread ServiceListCacheThread = null;
        object autolock = new object();

        /// <summary>
        /// Set when SyncCache is called during a run; several such calls still produce only one
        /// follow-up sync.
        /// </summary>
        bool registerSyncAgain = false;
        public TVServiceCache()
        {
            // The cache starts empty, not null, so the getters return an empty list, 0 or null
            // before the first sync finishes.
            ServiceListCache = new Dictionary<ulong, ServiceData>();
        }

        public void RegisterEventHandler(IServiceListChangedListener handler)
        {
            lock (listServiceListChangedNotify)
            {
                listServiceListChangedNotify.Add(new WeakReference<IServiceListChangedListener>(handler));
                Logger.Debug(string.Format("RegisterEventHandler {0} Total : {1}", handler, listServiceListChangedNotify.Count));
            }
        }

        public void UnregisterEventHandler(IServiceListChangedListener handler)
        {
            lock (listServiceListChangedNotify)
            {
                listServiceListChangedNotify.RemoveAll((item) => item.Get() == handler);
                // Also drops entries for which Get() yields null, so the list does not fill up
                // with references to collected listeners.
                listServiceListChangedNotify.RemoveAll((item) => item.Get() == null);
                Logger.Debug(string.Format("UnregisterEventHandler {0} Total : {1}", handler, listServiceListChangedNotify.Count));
            }
        }

        /// <summary>
        /// Reads the service count from obj.param[0], which SyncCacheFunc sets to the cache size
        /// after a rebuild.
        /// </summary>
        private void NotifyServiceListChanged(Tizen.Tv.App.FirstScreen.Common.EventManager.Object obj)
        {
            ServiceListChangedEventArgs e = new ServiceListChangedEventArgs();
            e.TotalServiceData = (int)(obj.param[0]);

            // Live listeners are copied under the lock and called after it is released, so a
            // callback can register or unregister without changing the list being enumerated.
            var temp = new List<IServiceListChangedListener>();
            lock (listServiceListChangedNotify)
            {
                foreach (var weak_ref in listServiceListChangedNotify)
                {
                    // For a collected target TryGetTarget sets listener to null, and that entry is
                    // skipped.
                    weak_ref.TryGetTarget(out IServiceListChangedListener listener);
                    if (listener != null)
                        temp.Add(listener);
                }
            }

            using (new CheckTime(string.Format("Notifying ServiceListChanged Event [TotalServiceData = {0}]", (int)(obj.param[0]))))
            {
                foreach (var listener in temp)
                {
                    listener.OnServiceListChanged(e);
                }

            }
        }

        public List<ServiceData> GetAllServiceData()
        {
            var cache = ServiceListCache;
            var ret = new List<ServiceData>();
            if (cache != null)
            {
                foreach (var data in cache)
                {
                    ret.Add(data.Value);
                }
            }
            return ret;
        }

        public ServiceData GetServiceData(string serviceID)
        {
            var cache = ServiceListCache;
            if (cache != null)
            {
                ulong id;
                // If serviceID is not a valid unsigned number, TryParse leaves id at 0, so the
                // lookup is made for key 0.
                ulong.TryParse(serviceID, out id);
                if (cache.ContainsKey(id))
                {
                    Logger.Debug(string.Format("Service Data was found. {0}", serviceID));
                    return cache[id];
                }
                else
                    Logger.Debug(string.Format("Service Data was NOT found. {0}", serviceID));
            }
            return null;
        }

        public int GetRFChannelCount()
        {
            int count = 0;

            var cache = ServiceListCache;
            if (cache != null)
            {
                foreach (var data in cache)
                {
                    // Counts every entry whose channel type is anything other than Virtual; for
                    // example, three DTV and two Virtual entries give 3.
                    if (data.Value.GetChannelType() != ChannelType.Virtual)
                        count++;
                }
            }
            Logger.Debug(string.Format("channel count : {0}", count));

            return count;
        }

        /// <summary>
        /// Returns the ID of the first entry, in dictionary enumeration order, that is non-Virtual
        /// when isSourceRF is true or Virtual when it is false, and 0 when no entry matches or the
        /// cache is empty.
        /// </summary>
        public ulong GetFirstServiceID(bool isSourceRF)
        {
            ulong serviceId = 0;

            var cache = ServiceListCache;
            if (cache != null)
            {
                foreach (var data in cache.Values)
                {
                    var channelType = data.GetChannelType();

                    if ((isSourceRF == true) && (channelType != ChannelType.Virtual))
                    {
                        serviceId = data.GetServiceId();
                        break;
                    }
                    else if ((isSourceRF == false) && (channelType == ChannelType.Virtual))
                    {
                        serviceId = data.GetServiceId();
                        break;
                    }
                }
            }

            return serviceId;
        }

        public void SyncCache(bool loadFileFirst = false)
        {
            lock (autolock)
            {
                Logger.Info(string.Format("Try to load ServiceListCache: loadFileFirst ({0})", loadFileFirst));

                // A running thread means this request is only recorded; SyncCacheFunc starts the
                // follow-up with loadFileFirst false, so that argument of the merged request is
                // dropped.
                if (ServiceListCacheThread != null)
                {
                    Logger.Warning("ServiceListCacheThread is already running - register sync. request.");
                    registerSyncAgain = true;
                }
                else
                {
                    ServiceListCacheThread = new Thread(SyncCacheFunc);
                    // A background thread does not keep the process alive at shutdown.
                    ServiceListCacheThread.IsBackground = true;
                    ServiceListCacheThread.Start(loadFileFirst);
                }
            }
        }

        private void SyncCacheFunc(object loadFileFirst)
        {
            Logger.Info(string.Format("Starting to sync ServiceListCache (loadFileFirst {0})", (bool)loadFileFirst));

            // Loading the saved file first makes the earlier channel list available to readers
            // while the TV service is still starting.
            if ((bool)loadFileFirst)
                LoadServiceListCache();

            //Wait until tvs_ready file is created.
            Logger.Info("Start to wait for TVService ready.");

            const string isTVService_Ready = "/run/tvs_ready";
            EventManager.Object obj;
            // Polls up to 60 times with a one-second sleep after each miss, so it waits about 60
            // seconds at most; for example, a file that appears on the third check means about 2
            // seconds of waiting. After the loop it goes on to rebuild even if the file never
            // appeared.
            for (int i = 0; i < 60; i++)
            {
                try
                {
                    bool result = File.Exists(isTVService_Ready);
                    Logger.Info(string.Format("isTvsReady {0}", result));
                    if (result == true)
                        break;

                    Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    // After an exception the sleep is skipped, so the next check follows at once.
                    Logger.Error(string.Format("Can't check {0} {1}", isTVService_Ready, ex.Message));
                }
            }

            if ((bool)loadFileFirst)
            {
                Logger.Info("Wait for addtional seconds.");
                // Adds five more seconds after the ready check, but only on the load-file-first
                // path.
                Thread.Sleep(1000 * 5);
            }

            Logger.Info("TVService is ready.");
            BuildServiceListCache();
            Logger.Info("Complete to sync ServiceListCache - Send event callback");

            // The event carries the size of the cache just built, which NotifyServiceListChanged
            // puts into TotalServiceData.
            obj = new EventManager.Object(null, new object[] { ServiceListCache.Count });
            EventManager.Send(NotifyServiceListChanged, obj);

            bool again = false;
            lock (autolock)
            {
                again = registerSyncAgain;
                // The thread reference is cleared under the lock before SyncCache is called below;
                // without that, the follow-up request would only set the flag again.
                ServiceListCacheThread = null;
                registerSyncAgain = false;
            }

            if (again)
            {
                Logger.Info("try to sync tvservices again");
                SyncCache(false);
            }
        }

        void LoadServiceListCache()
        {
            Logger.Debug("Load ServiceList Cache - BEGIN");
            try
            {
                Dictionary<ulong, ServiceData> tempCache = new Dictionary<ulong, ServiceData>();
                tempCache.Clear();
                // Expected format: the first line holds the entry count, then one line per service
                // with ID, major, minor, channel type as an int and name, separated by tabs.
                using (var reader = new CSStreamReader(DB.PATH_DATA + SERVICE_LIST_CACHE))
                {
                    string temp;
                    int nCount;
                    temp = reader.ReadLine();
                    if (int.TryParse(temp, out nCount) == false)
                    {
                        Logger.Debug("Cannot parse DATA Count ---> return!!!");
                        // Returning here, or on any exception caught below, leaves the current
                        // cache as it was.
                        return;
                    }

                    Logger.Debug(string.Format("File cache entries: {0}", nCount));

                    for (int i = 0; i < nCount; i++)
                    {
                        string entry = reader.ReadLine();
                        if (string.IsNullOrEmpty(entry))
                        {
                            Logger.Debug("entry is null or empty");
                            // A blank line still uses up one of the nCount reads.
                            continue;
                        }

                        string[] split = entry.Split('\t');
                        try
                        {
                            var data = new ServiceData();
                            data.SetServiceId(ulong.Parse(split[0]));
                            data.SetMajor(ushort.Parse(split[1]));
                            data.SetMinor(int.Parse(split[2]));
                            data.SetChannelType((ChannelType)int.Parse(split[3]));
                            data.SetServiceName(split[4]);
                            // A non-numeric field, fewer than five fields or a duplicate ID
                            // throws, and only that entry is dropped.
                            tempCache.Add(data.GetServiceId(), data);
                        }
                        catch (Exception)
                        {
                            Logger.Error("Cache entry was corrupted.");
                        }
                    }
                }

                // Applied only after the whole file has been read, so readers never see a partly
                // filled map.
                ServiceListCache = tempCache;
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Exception: {0}", ex));
            }
            Logger.Debug("Load ServiceList Cache - END");
        }

        void BuildServiceListCache()
        {
            Logger.Debug("Build ServiceListCache BEGIN");
            var tempCache = new Dictionary<ulong, ServiceData>();
            tempCache.Clear();
            // The order matters. Dictionary enumeration order is what GetFirstServiceID and the
            // saved file follow, so favorite lists come first. Virtual (non-RF) entries come last.
            var types = new ChannelType[]
            {
                        ChannelType.SDTV,
                        ChannelType.CDTV,
                        ChannelType.DTV,
                        ChannelType.SDTV,
                        ChannelType.ATV,
                        ChannelType.Virtual
            };

            // The TV mode read here is passed to every GetServiceList query below.
            var serviceNavigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0);
            var mode_ = new TvMode();
            serviceNavigation.GetTvMode(mode_);

            Logger.Info(string.Format("[Current TVMode] AntennaMode {0}, ServieMode {1}",
                                       mode_.antennaMode, mode_.serviceMode));

            for (int i = 0; i < types.Length; ++i)
            {
                var criteria = CreateTVSCriteria(types[i]);
                var serviceList = new List<ServiceData>();
                serviceNavigation.GetServiceList(criteria, serviceList, mode_);

                foreach (var data in serviceList)
                {
                    try
                    {
                        // A new utility is created for each service; if GetServiceName returns
                        // false, the name already in the ServiceData is kept.
                        var serviceDataUtility = TVServiceAPI.Instance().CreateServiceDataUtility(Profile.Main, 0);
                        string serviceName = "";
                        if (serviceDataUtility.GetServiceName(data.GetServiceId(), ref serviceName, true))
                        {
                            data.SetServiceName(serviceName);
                        }
                        else
                        {
                            Logger.Error("serviceDataUtility.GetServiceName return false. Use ServiceData.GetServiceName()");
                        }

                        Logger.Info(string.Format("Add ServiceList Cache [{0}, {1}, {2}-{3}, {4}]",
                                     data.GetServiceId(), data.GetChannelType(), data.GetMajor(), data.GetMinor(), data.GetServiceName()));
                        // If the ID is already present, Add throws, and the catch below logs and
                        // skips that entry, so the first one added is kept.
                        tempCache.Add(data.GetServiceId(), data);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(string.Format("Can't add service data to cache. {0}", ex.Message));
                    }
                }
            }

            // The new map is published before it is saved, so readers get the fresh list even if
            // the file write fails.
            ServiceListCache = tempCache;
            SaveServiceListCache();
            Logger.Error(string.Format("Build ServiceListCache END - Service Count {0}", ServiceListCache.Count));

        }

        private void SaveServiceListCache()
        {
            Logger.Debug("Save ServiceList Cache - BEGIN");
            try
            {
                using (var writer = new CSStreamWriter(DB.PATH_DATA + SERVICE_LIST_CACHE))
                {
                    writer.WriteLine(ServiceListCache.Count.ToString());
                    foreach (var data_ in ServiceListCache)
                    {
                        var data = data_.Value;
                        writer.WriteLine(string.Format("{0}\t{1}\t{2}\t{3}\t{4}",
                                                       data.GetServiceId(), data.GetMajor(), data.GetMinor(), (int)data.GetChannelType(), data.GetServiceName().Trim('\0')));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Can't save service list cache. Exception{0}", ex.Message));
            }
            Logger.Debug("Save ServiceList Cache - END");
        }

        /// <summary>
        /// A channelType of -1 means no channel-mode filter. serviceID, when given, must parse as
        /// ulong or ulong.Parse throws.
        /// </summary>
        static public CriteriaHelper CreateTVSCriteria(ChannelType channelType = (ChannelType)(-1), string serviceID = null)
        {
            var cri = new CriteriaHelper();

            // These five fetched properties are the fields that are cached and saved: ID, name,
            // major, minor and channel mode.
            cri.Fetch(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SERVICE_ID_LONGINT);
            cri.Fetch(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SERVICE_NAME);
            cri.Fetch(EServiceProperty.EINCOMING_SERVICE_PROPERTY_MAJOR_CHANNEL_NUM_INTEGER);
            cri.Fetch(EServiceProperty.EINCOMING_SERVICE_PROPERTY_MINOR_CHANNEL_NUM_INTEGER);
            cri.Fetch(EServiceProperty.EINCOMING_SERVICE_PROPERTY_CHANNEL_MODE_ENUM);

            if (channelType != (ChannelType)(-1))
            {
                cri.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_CHANNEL_MODE_ENUM, (int)channelType);
            }

            if (serviceID != null)
            {
                cri.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SERVICE_ID_LONGINT, ulong.Parse(serviceID));
            }

            // Results come back sorted by major channel number within each channel type, and that
            // order carries into the cache's insertion order.
            cri.OrderBy(EServiceProperty.EINCOMING_SERVICE_PROPERTY_MAJOR_CHANNEL_NUM_INTEGER);

            return cri;
        }
    }

    public class ServiceListChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Set from the cache's entry count after a rebuild.
        /// </summary>
        public int TotalServiceData = 0;
    }
}
