/*
 * Keeps a cache of TV channel services in step with the TV service and answers queries about
 * services, antenna mode and service mode. The constructor creates the cache and starts Initialize
 * on the thread pool. Initialize syncs the cache and registers for config, BPI and power events,
 * then queues SubscribeEvents on a lazy thread, which subscribes to TV service signals and TV key
 * status. Each event source resyncs the cache under its own condition, and TV service signals are
 * also passed on to weakly referenced listeners. Query methods either read the cache or create a
 * fresh navigation object for each call, log any exception and return a default instead.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.API.Interface;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    /// <summary>
    /// Config, TV key, power and BPI events arrive through the implemented interfaces. The
    /// constructor does not register these callbacks: Initialize and SubscribeEvents do, on other
    /// threads.
    /// </summary>
    public sealed class TVServiceManager : Singleton<TVServiceManager>, IConfigBoolListener, IConfigIntListener, ITVKeyStatusListener, PowerManager.IListener, OnBPIListener
    {
        /// <summary>
        /// Created in the constructor before the Initialize task starts, so every callback
        /// registered later finds it non-null.
        /// </summary>
        private TVServiceCache TVSCache = null;
        /// <summary>
        /// Set by a ChannelBaseScan signal and cleared by OnBPIEvent when it acts on it, so one
        /// scan allows one BPI-driven sync. It is written from callback threads without a lock.
        /// </summary>
        private bool isChannelSearchDone = false;

        /// <summary>
        /// Stays null until SubscribeEvents has run on the lazy thread.
        /// </summary>
        private ISignalSubscriber tvsSignalSubscriber = null;
        private PowerManager pm = null;
        /// <summary>
        /// Weak references, so registering does not keep a listener alive. The list also serves as
        /// the lock object for adding, removing and taking a snapshot.
        /// </summary>
        private List<WeakReference<ITvsSignalListener>> listTvsSignalNotify = new List<WeakReference<ITvsSignalListener>>();
        /// <summary>
        /// Undefined means "ask the TV service again". GetAntennaMode fills it in, and every TV
        /// service signal resets it.
        /// </summary>
        private AntennaMode currentAntennaMode = AntennaMode.Undefined;

        /// <summary>
        /// TVServiceManager
        /// </summary>
        private TVServiceManager()
        {
            // The constructor returns before Initialize finishes, so an early caller can reach the
            // cache before its first sync and before any event listener is registered.
            using (CheckTime checkTime = new CheckTime("TVServiceManager:Constructor"))
            {
                TVSCache = new TVServiceCache();

                // Running Initialize on the thread pool keeps the first sync and all registrations
                // off the thread that first builds the instance.
                Task.Run(() => Initialize());
            }
        }

        /// <summary>
        /// Undoes the registrations made in Initialize and SubscribeEvents. pm is null-checked
        /// because Initialize may not have reached the point where it is created.
        /// </summary>
        ~TVServiceManager()
        {
            FSLogger.Debug("Destructor");

            FSConfigAdapter.GetInstance().UnregisterConfigBoolChanged(FSConfigAdapter.BoolKey.ModifyChannelInfo, this);
            FSConfigAdapter.GetInstance().UnregisterConfigBoolChanged(FSConfigAdapter.BoolKey.ChannelSearchActivate, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.NumOfVirtualService, this);

            Singleton<TVKeyManager>.GetInstance().UnregisterEventHandler(this);

            BPIFactory.GetInstance().UnregisterEvent(this);
            pm?.RemoveListener(this);
            tvsSignalSubscriber = null;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        private void Initialize()
        {
            using (CheckTime checkTime = new CheckTime("TVServiceManager:Initialize"))
            {
                // The first sync is requested before any change listener is registered, so change
                // callbacks can only trigger later syncs.
                TVSCache.SyncCache(true);

                checkTime.Check();

                // These three keys match the ones removed in the finalizer and handled by the two
                // OnChange methods.
                FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(FSConfigAdapter.BoolKey.ModifyChannelInfo, this);
                FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(FSConfigAdapter.BoolKey.ChannelSearchActivate, this);
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.NumOfVirtualService, this);

                BPIFactory.GetInstance().RegisterEvent(this);

                // Creating the power manager here means OnPowerChange can only fire after the
                // first sync has been requested.
                pm = new PowerManager();
                pm?.SetListener(this);
                // Signal subscription and TV key registration are deferred to the lazy thread.
                // SubscribeEvents receives null and does not read its argument.
                FSLazyThread.RegisterJob(SubscribeEvents, null);
            }
        }

        /// <summary>
        /// OnTvsSignalCallback
        /// </summary>
        /// <param name="type">SignalType</param>
        /// <param name="profile">Profile</param>
        /// <param name="screenid">screenid</param>
        /// <param name="signaldata">signaldata</param>
        /// <param name="userdata">userdata</param>
        private int OnTvsSignalCallback(SignalType type, Profile profile, ushort screenid, SignalData signaldata, object userdata)
        {
            // Called by the signal subscriber for each subscribed signal type. Any signal,
            // whatever its type, clears the stored antenna mode, so the next GetAntennaMode call
            // queries the navigation again.
            FSLogger.Error(string.Format("[TVS Signal Received] {0}, {1}, {2}", type, profile, screenid));
            currentAntennaMode = AntennaMode.Undefined;

            // Only ChannelBaseScan, SyncChannel and ProfileChanged change state here.
            // ChannelBaseScan arms the flag for OnBPIEvent, and the other two resync right away.
            // All remaining subscribed types are only forwarded to listeners.
            switch (type)
            {
                case SignalType.ChannelBaseScan:
                    {
                        isChannelSearchDone = true;
                        break;
                    }
                case SignalType.SyncChannel:
                case SignalType.ProfileChanged:
                    {
                        FSLogger.Error("Sync TVService cache because of OnTvsSignalCallback");
                        TVSCache.SyncCache();
                        break;
                    }
            }

            // Live listeners are copied while the lock is held, then called after it is released.
            // A listener can therefore register or unregister inside its callback without altering
            // the list mid-loop. Entries whose targets are gone are skipped here but not removed.
            List<ITvsSignalListener> notifyList = new List<ITvsSignalListener>();

            lock (listTvsSignalNotify)
            {
                foreach (WeakReference<ITvsSignalListener> item in listTvsSignalNotify)
                {
                    item.TryGetTarget(out var handler);

                    if (handler != null)
                    {
                        notifyList.Add(handler);
                    }
                }
            }

            using (new CheckTime("TVSSignal.Invoke"))
            {
                foreach (ITvsSignalListener listener in notifyList)
                {
                    listener.OnTvsSignalReceived(type);
                }
            }

            // Returns 0 for every signal, whether or not anything was done with it.
            return 0;
        }

        /// <summary>
        /// Creates the subscriber bound to OnTvsSignalCallback, subscribes nine signal types and
        /// only then registers for TV key status, all on the lazy thread queued by Initialize.
        /// </summary>
        private void SubscribeEvents(object obj)
        {
            using (new CheckTime("TVServiceManager.SubscribeEvents"))
            {
                tvsSignalSubscriber = TVServiceAPI.Instance().CreateSignalSubscriber(OnTvsSignalCallback);
                tvsSignalSubscriber.Subscribe(SignalType.NotAllScramble);
                tvsSignalSubscriber.Subscribe(SignalType.AntennaType);
                tvsSignalSubscriber.Subscribe(SignalType.ChannelBaseScan);
                tvsSignalSubscriber.Subscribe(SignalType.SyncChannel);
                tvsSignalSubscriber.Subscribe(SignalType.AntennaConnection);
                tvsSignalSubscriber.Subscribe(SignalType.AntennaControl);
                tvsSignalSubscriber.Subscribe(SignalType.ProfileChanged);
                tvsSignalSubscriber.Subscribe(SignalType.ServiceChanged);
                tvsSignalSubscriber.Subscribe(SignalType.SyncChannelHbbtv);

                Singleton<TVKeyManager>.GetInstance().RegisterEventHandler(this);
            }
        }

        /// <summary>
        /// Resyncs on every TV key status change, whether the key became enabled or disabled.
        /// </summary>
        void ITVKeyStatusListener.OnTVKeyStatusChanged(bool isEnabled)
        {
            FSLogger.Error("Sync TVService cache because of TVKeyStatusChanged");
            TVSCache.SyncCache();
        }

        /// <summary>
        /// Acts only when the new state is Standby, and resyncs only if the TVPlus virtual service
        /// count, RF channel count and Mbr STB count are all zero. For example, counts 0, 0, 0
        /// trigger a sync, while 0, 5, 0 do nothing. Every other power transition is ignored.
        /// </summary>
        void PowerManager.IListener.OnPowerChange(PowerManager.State current, PowerManager.State previous)
        {
            if (current == PowerManager.State.Standby)
            {
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NumOfVirtualService, out var virtualService);
                int rfChannel = TVSCache.GetRFChannelCount();
                int mbrSTB = Singleton<MbrManager>.GetInstance().MbrSTBCount();

                FSLogger.Error(string.Format("TVPlus {0}, RF {1}, Mbr STB {2}", virtualService, rfChannel, mbrSTB));

                if (virtualService == 0 && rfChannel == 0 && mbrSTB == 0)
                {
                    TVSCache.SyncCache();
                }
            }
        }

        void IConfigBoolListener.OnChange(FSConfigAdapter.BoolKey key, bool changedValue)
        {
            FSLogger.Info(string.Format("OnVConfChangedBool {0} => {1}", key, changedValue));

            // Resyncs only on a running-to-stopped change. With IsChannelSearchRunning true and
            // changedValue false, it syncs. With false followed by false, or any change to true,
            // it does not. The new value is stored afterwards either way.
            if (key == FSConfigAdapter.BoolKey.ChannelSearchActivate)
            {
                if (IsChannelSearchRunning && (!changedValue))
                {
                    FSLogger.Error("Sync TVService cache because of ChannelSearchActivate");
                    TVSCache.SyncCache();
                }
                IsChannelSearchRunning = changedValue;
                FSLogger.Error(string.Format("IsChannelSearchRunning: {0}", IsChannelSearchRunning));
            }

            // A ModifyChannelInfo config change resyncs only when the value becomes true; a change
            // to false is ignored.
            if ((key == FSConfigAdapter.BoolKey.ModifyChannelInfo) && (changedValue))
            {
                FSLogger.Error("Sync TVService cache because of ModifyChannelInfo");
                TVSCache.SyncCache();
            }
        }

        void IConfigIntListener.OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Info(string.Format("OnVConfChangedInt {0} => {1}", key, changedValue));

            // Any change to the virtual service count resyncs, whatever the new value, including
            // zero.
            if (key == FSConfigAdapter.IntKey.NumOfVirtualService)
            {
                FSLogger.Error("Sync TVService cache because of NumOfVirtualService");
                TVSCache.SyncCache();
            }
        }

        /// <summary>
        /// OnBPIEvent
        /// </summary>
        /// <param name="e">BPIEvent</param>
        public void OnBPIEvent(BPIEvent e)
        {
            // A BPI ModifyChannelInfo event syncs only after a ChannelBaseScan signal has set the
            // flag. The flag is cleared before the sync, so a second such event with no new scan
            // signal is ignored. Other BPI events are only logged.
            FSLogger.Debug(string.Format("[Event Received] {0}", e));

            if (e == BPIEvent.ModifyChannelInfo && isChannelSearchDone)
            {
                FSLogger.Error(string.Format("Sync TVService Cache. {0}, isChannelSearchDone {1}", e, isChannelSearchDone));
                isChannelSearchDone = false;
                TVSCache.SyncCache(false);
            }
        }

        /// <summary>
        /// RegisterServiceListChangedHandler
        /// </summary>
        /// <param name="handler">handler</param>
        public void RegisterServiceListChangedHandler(IServiceListChangedListener handler)
        {
            // Service list handlers are stored and notified by the cache, not by this class.
            FSLogger.Debug("RegisterServiceListChangedHandler");
            TVSCache.RegisterEventHandler(handler);
        }

        /// <summary>
        /// UnregisterServiceListChangedHandler
        /// </summary>
        /// <param name="handler">handler</param>
        public void UnregisterServiceListChangedHandler(IServiceListChangedListener handler)
        {
            FSLogger.Debug("UnregisterServiceListChangedHandler");
            TVSCache.UnregisterEventHandler(handler);
        }

        /// <summary>
        /// RegisterTvsSignalHandler
        /// </summary>
        /// <param name="handler">handler</param>
        public void RegisterTvsSignalHandler(ITvsSignalListener handler)
        {
            // Each call adds a new entry, so registering the same handler twice means it is
            // notified twice per signal until it is unregistered.
            lock (listTvsSignalNotify)
            {
                listTvsSignalNotify.Add(new WeakReference<ITvsSignalListener>(handler));
                FSLogger.Debug(string.Format("RegisterTvsSignalHandler {0} Total : {1}", handler, listTvsSignalNotify.Count));
            }
        }

        /// <summary>
        /// UnregisterTvsSignalHandler
        /// </summary>
        /// <param name="handler">handler</param>
        public void UnregisterTvsSignalHandler(ITvsSignalListener handler)
        {
            lock (listTvsSignalNotify)
            {
                // The first pass removes every entry for this handler. The second drops entries
                // for which Get returns null, so stale entries are cleaned up only when some
                // handler unregisters.
                listTvsSignalNotify.RemoveAll(item => item.Get() == handler);
                listTvsSignalNotify.RemoveAll(item => item.Get() == null);
                FSLogger.Debug(string.Format("UnregisterTvsSignalHandler {0} Total : {1}", handler, listTvsSignalNotify.Count));
            }
        }

        /// <summary>
        /// GetAllServiceData
        /// </summary>
        public List<ServiceData> GetAllServiceData()
        {
            // Served from the cache; the TV service is not queried here. The same holds for the
            // next three lookups.
            FSLogger.Debug("GetAllServiceData");
            return TVSCache.GetAllServiceData();
        }

        /// <summary>
        /// GetServiceData
        /// </summary>
        /// <param name="serviceID">serviceID</param>
        public ServiceData GetServiceData(string serviceID)
        {
            FSLogger.Debug("GetServiceData " + serviceID);
            return TVSCache.GetServiceData(serviceID);
        }

        /// <summary>
        /// GetRFChannelCount
        /// </summary>
        public int GetRFChannelCount()
        {
            FSLogger.Debug("GetRFChannelCount");
            return TVSCache.GetRFChannelCount();
        }

        /// <summary>
        /// GetFirstServiceID
        /// </summary>
        /// <param name="isSourceRF">isSourceRF</param>
        public ulong GetFirstServiceID(bool isSourceRF)
        {
            FSLogger.Debug(string.Format("GetFirstServiceID {0}", isSourceRF));
            return TVSCache.GetFirstServiceID(isSourceRF);
        }

        /// <summary>
        /// GetCurrentServiceData
        /// </summary>
        /// <param name="profile">Profile</param>
        public ServiceData GetCurrentServiceData(Profile profile = Profile.Main)
        {
            // Created before the try block, so the caller always gets a non-null object even if
            // creating the navigation or the lookup throws. In that case the object holds whatever
            // was filled before the exception.
            ServiceData serviceData = new ServiceData();

            try
            {
                IServiceNavigation navigation = null;
                using (new CheckDeadlock("CreateServiceNavigation"))
                {
                    navigation = TVServiceAPI.Instance().CreateServiceNavigation(profile, 0);
                }

                // Built by the cache's own helper with channel type Unknown and a null second
                // argument.
                CriteriaHelper criteria = TVServiceCache.CreateTVSCriteria(ChannelType.Unknown, null);
                using (new CheckDeadlock("IServiceNavigation::GetCurrentServiceInfo"))
                {
                    navigation.GetCurrentServiceInfo(criteria, serviceData);
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return serviceData;
        }

        /// <summary>
        /// GetAntennaMode
        /// </summary>
        public AntennaMode GetAntennaMode()
        {
            // Lazy cache: the navigation is queried only while the stored mode is Undefined. On an
            // exception it is set back to Undefined, so the next call tries again.
            if (currentAntennaMode == AntennaMode.Undefined)
            {
                try
                {
                    IServiceNavigation navigation = null;
                    using (new CheckDeadlock("CreateServiceNavigation"))
                    {
                        navigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0);
                    }

                    TvMode tvMode = new TvMode();
                    using (new CheckDeadlock("IServiceNavigation::GetTvMode"))
                    {
                        navigation.GetTvMode(tvMode);
                    }

                    FSLogger.Error(string.Format("[Current AntennaMode] {0}", tvMode.antennaMode));
                    currentAntennaMode = tvMode.antennaMode;
                }
                catch (Exception e)
                {
                    currentAntennaMode = AntennaMode.Undefined;
                    FSLogger.Exception(e);
                }
            }

            FSLogger.Error(string.Format("Current AntennaMode [{0}]", currentAntennaMode));
            return currentAntennaMode;
        }

        /// <summary>
        /// GetServiceMode
        /// </summary>
        public ServiceMode GetServiceMode()
        {
            // Unlike the antenna mode, this is not stored; every call creates a navigation and
            // reads the TV mode again. On any exception it returns Unknown.
            try
            {
                IServiceNavigation navigation = null;
                using (new CheckDeadlock("CreateServiceNavigation"))
                {
                    navigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0);
                }

                TvMode tvMode = new TvMode();
                using (new CheckDeadlock("IServiceNavigation::GetTvMode"))
                {
                    navigation.GetTvMode(tvMode);
                }

                FSLogger.Debug("[Current ServiceMode] " + tvMode.serviceMode);
                return tvMode.serviceMode;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return ServiceMode.Unknown;
        }

        /// <summary>
        /// GetLatestServiceID
        /// </summary>
        /// <param name="isSourceRF">isSourceRF</param>
        public string GetLatestServiceID(bool isSourceRF)
        {
            try
            {
                IServiceNavigation navigation = null;
                using (new CheckDeadlock("CreateServiceNavigation"))
                {
                    navigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0);
                }

                TvMode tvMode = new TvMode();
                ulong serviceID = 0;

                using (new CheckDeadlock("IServiceNavigation::GetTvMode"))
                {
                    // The current TV mode is read first and passed to the latest-service lookup
                    // chosen by isSourceRF.
                    navigation.GetTvMode(tvMode);
                }

                int ret = 0;
                if (isSourceRF)
                {
                    using (new CheckDeadlock("IServiceNavigation::GetLatestRFService"))
                    {
                        ret = navigation.GetLatestRFService(ref serviceID, tvMode);
                    }
                }
                else
                {
                    using (new CheckDeadlock("IServiceNavigation::GetLatestTvPlusService"))
                    {
                        ret = navigation.GetLatestTvPlusService(ref serviceID, tvMode);
                    }
                }

                FSLogger.Error("[Latest ServiceID] ret = " + ret + ", " + (isSourceRF ? "RF" : "TVPlus") + " => " + serviceID);

                // A return code of 0 counts as "no latest service", and the first service ID from
                // the cache is used instead. For example, with RF and ret 0, the result is
                // GetFirstServiceID(true) as a decimal string. The method returns null only when
                // an exception is thrown.
                if (ret == 0)
                {
                    serviceID = GetFirstServiceID(isSourceRF);
                    FSLogger.Debug("[First ServiceID] " + (isSourceRF ? "RF" : "TVPlus") + " => " + serviceID);
                }

                return serviceID.ToString();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return null;
        }

        /// <summary>
        /// GetServiceCount
        /// </summary>
        /// <param name="antennaMode">AntennaMode</param>
        /// <param name="serviceMode">ServiceMode</param>
        public int GetServiceCount(AntennaMode antennaMode, ServiceMode serviceMode)
        {
            // Stays 0 if anything below throws.
            int count = 0;

            try
            {
                using (new CheckTime("GetServiceCount"))
                {
                    IServiceNavigation navigation = null;
                    using (new CheckDeadlock("CreateServiceNavigation"))
                    {
                        navigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0);
                    }

                    TvMode tvMode = new TvMode();
                    tvMode.antennaMode = antennaMode;
                    tvMode.serviceMode = serviceMode;

                    CriteriaHelper criteria = new CriteriaHelper();
                    criteria.Fetch(12);

                    // The antenna mode decides which Where conditions are added: two for Air, two
                    // for Cable, one for Satellite. Any other mode, including Undefined, throws
                    // into the catch below, so the method returns 0.
                    switch (antennaMode)
                    {
                        case AntennaMode.Air:
                            criteria.Where(1, 1);
                            criteria.Where(1, 2);
                            break;
                        case AntennaMode.Cable:
                            criteria.Where(1, 3);
                            criteria.Where(1, 4);
                            break;
                        case AntennaMode.Satellite:
                            criteria.Where(1, 7);
                            break;
                        default:
                            throw new Exception("unknown AntennaMode :" + antennaMode);
                    }

                    List<ServiceData> serviceList = new List<ServiceData>();
                    using (new CheckDeadlock("IServiceNavigation::GetServiceList"))
                    {
                        // The count is the length of the fetched list. The full service list is
                        // loaded for each call.
                        navigation.GetServiceList(criteria, serviceList, tvMode, ServiceListType.All, false);
                    }

                    FSLogger.Info(string.Format("[AntennaMode {0}, ServieMode {1}] Count {2}", tvMode.antennaMode, tvMode.serviceMode, serviceList.Count));
                    count = serviceList.Count;
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return count;
        }

        /// <summary>
        /// GetVirtualServiceCount
        /// </summary>
        /// <param name="count">count</param>
        public bool GetVirtualServiceCount(ref int count)
        {
            // count is reset first, so it reads 0 on every path that does not reach a successful
            // count.
            count = 0;

            try
            {
                using (new CheckTime("GetVirtualServiceCount"))
                {
                    IService service = null;
                    using (new CheckDeadlock("CreateServiceNavigation"))
                    {
                        service = TVServiceAPI.Instance().CreateService();
                    }

                    CriteriaHelper criteria = new CriteriaHelper();
                    criteria.Fetch(12);
                    criteria.Where(1, 9);

                    using (new CheckDeadlock("IServiceNavigation::GetServiceList"))
                    {
                        // A negative return code is the failure case: count goes back to 0 and the
                        // method returns false.
                        int ret = service.GetServiceCount(criteria, ref count);
                        if (ret < 0)
                        {
                            count = 0;
                            FSLogger.Error(string.Format("Fail to GetServiceCount: {0}", ret));
                            return false;
                        }

                        FSLogger.Error(string.Format("virtual service count {0}", count));
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            return true;
        }

        /// <summary>
        /// GetServiceCountWithTVMode
        /// </summary>
        /// <param name="tvMode">TvMode</param>
        /// <param name="count">count</param>
        public bool GetServiceCountWithTVMode(TvMode tvMode, ref int count)
        {
            // count is reset first, so it reads 0 on every early return.
            count = 0;

            try
            {
                using (new CheckTime("GetServiceCountWithTVMode"))
                {
                    int ret;
                    IServiceNavigation navigation = null;
                    using (new CheckDeadlock("CreateServiceNavigation"))
                    {
                        // Unlike the other methods, this creates the navigation with 1 as its
                        // second argument.
                        navigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 1);
                    }

                    // The caller's TV mode is applied to this navigation, and any return value
                    // other than exactly 1 ends the method with false before counting.
                    ret = navigation.SetTvModeInfo(tvMode, false);
                    if (ret != 1)
                    {
                        FSLogger.Error(string.Format("Fail to SetTvModeInfo: {0}", ret));
                        return false;
                    }

                    CriteriaHelper criteria = new CriteriaHelper();
                    using (new CheckDeadlock("GetNavigationCriteria"))
                    {
                        NavigationModeHelper.GetNavigationCriteria(NavigationMode.All, ref criteria, NavigationSortMode.Default);
                    }

                    // Fetch is applied after GetNavigationCriteria, because that call takes
                    // criteria by ref and may replace the object.
                    criteria.Fetch(12);

                    using (new CheckDeadlock("IServiceNavigation::GetServiceCount"))
                    {
                        // A negative return code resets count to 0 and returns false. Otherwise
                        // count holds the number of services for the given TV mode.
                        ret = navigation.GetServiceCount(criteria, ref count);
                        if (ret < 0)
                        {
                            count = 0;
                            FSLogger.Error(string.Format("Fail to GetServiceCount: {0}", ret));
                            return false;
                        }

                        FSLogger.Error(string.Format("service count {0}, tvMode [AntennaMode: {1}, ServiceMode: {2}]", count, tvMode.antennaMode, tvMode.serviceMode));
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return true;
        }

        /// <summary>
        /// OnLocaleChanged
        /// </summary>
        /// <param name="changedLocale">changedLocale</param>
        public void OnLocaleChanged(string changedLocale)
        {
            // Resyncs on every locale change, with the same argument as OnBPIEvent and unlike the
            // argumentless syncs.
            FSLogger.Error("Sync TVService cache because of locale changed.");
            TVSCache.SyncCache(false);
        }

        /// <summary>
        /// IsTVSCacheThreadRunning
        /// </summary>
        public bool IsTVSCacheThreadRunning()
        {
            FSLogger.Debug("IsTVSCacheThreadRunning");
            // Asks the cache directly, so the answer reflects the cache's own thread state.
            return TVSCache.IsTVSCacheThreadRunning();
        }

        /// <summary>
        /// Written only by the ChannelSearchActivate config callback. It starts false, so a first
        /// "false" notification after startup does not trigger a sync.
        /// </summary>
        public bool IsChannelSearchRunning { get; private set; } = false;
    }
}
