/*
 * Keeps a TV service cache in step with platform events and answers service queries, some from
 * that cache and some straight from the broadcast service API. The constructor builds and syncs
 * the cache, then registers for config changes, BPI events and power changes, while signal
 * subscription and TV key registration are deferred to a lazy job. Each event handler resyncs the
 * cache under its own condition. Signal callbacks also reset the stored antenna mode and forward
 * the signal to weakly held listeners. Current service, antenna mode, service mode, latest service
 * ID and per-mode counts each open a fresh service navigation object and fall back to a default
 * value when a call throws.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.Tv.App.FirstScreen.Common.Manager;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    /// <summary>
    /// The class is itself the listener for config, TV key, power and BPI notifications,
    /// registering itself in the constructor and in SubscribeEvents and unregistering in the
    /// finalizer.
    /// </summary>
    public sealed class TVServiceManager : Singleton<TVServiceManager>, IConfigBoolListener, IConfigIntListener, ITVKeyStatusListener, PowerManager.IListener, OnBPIListener
    {
        /// <summary>
        /// Created once in the constructor; every list query and every resync in this class goes
        /// through it.
        /// </summary>
        TVServiceCache TVSCache = null;

        /// <summary>
        /// Holds the last ChannelSearchActivate value seen, so the handler can spot a true-to-false
        /// change as the end of a channel search.
        /// </summary>
        bool IsChannelSearchRunning = false;
        /// <summary>
        /// Set by the SERVICE_LIST_SCAN_END signal and cleared by the next ChannelScanFinished BPI
        /// event, which only then resyncs; a resync needs both events, with the signal arriving
        /// first.
        /// </summary>
        bool isChannelSearchDone = false;

        /// <summary>
        /// Stays null until the lazy SubscribeEvents job has run.
        /// </summary>
        ISignalSubscriber tvsSignalSubscriber = null;
        PowerManager pm = null;

        /// <summary>
        /// Weak references keep registration from holding listeners alive; collected targets are
        /// skipped at dispatch and pruned on unregister, and every access takes a lock on this
        /// list.
        /// </summary>
        List<WeakReference<ITvsSignalListener>> listTvsSignalNotify = new List<WeakReference<ITvsSignalListener>>();

        private TVServiceManager()
        {
            using (CheckTime checkTime = new CheckTime("TVServiceManager:Constructor"))
            {
                TVSCache = new TVServiceCache();
                // The first sync runs before any listener is registered, so later events only ever
                // resync a cache that already holds data.
                TVSCache.SyncCache(true);
                checkTime.Check();

                ConfigAdapter.GetInstance().RegisterConfigBoolChanged(ConfigAdapter.EBoolKey.ModifyChannelInfo, this);
                ConfigAdapter.GetInstance().RegisterConfigBoolChanged(ConfigAdapter.EBoolKey.ChannelSearchActivate, this);
                ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.NumOfVirtualService, this);

                Presentation.BPI.GetInstance().RegisterEvent(this);
                
                pm = new PowerManager();
                pm?.SetListener(this);

                // Until this job runs, no TVS signals or TV key status changes reach this class.
                LazyThread.RegisterJob(SubscribeEvents, null);
            }
        }

        /// <summary>
        /// Undoes the registrations made by the constructor and by SubscribeEvents, and drops the
        /// signal subscriber.
        /// </summary>
        ~TVServiceManager()
        {
            Logger.Debug("Destructor");

            ConfigAdapter.GetInstance().UnregisterConfigBoolChanged(ConfigAdapter.EBoolKey.ModifyChannelInfo, this);
            ConfigAdapter.GetInstance().UnregisterConfigBoolChanged(ConfigAdapter.EBoolKey.ChannelSearchActivate, this);
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.NumOfVirtualService, this);

            TVKeyManager.GetInstance().UnregisterEventHandler(this);
            Presentation.BPI.GetInstance().UnregisterEvent(this);
            pm?.RemoveListener(this);
            tvsSignalSubscriber = null;
        }

        void SubscribeEvents(object obj)
        {
            using (new CheckTime("TVServiceManager.SubscribeEvents"))
            {
                // The subscriber routes every subscribed signal type below into
                // OnTvsSignalCallback.
                tvsSignalSubscriber = TVServiceAPI.Instance().CreateSignalSubscriber(OnTvsSignalCallback);

                tvsSignalSubscriber.Subscribe(SignalType.VISIBLE_SERVICE_CHANGED);
                tvsSignalSubscriber.Subscribe(SignalType.ANTENNA_CONFIGURATION_CHANGED);
                tvsSignalSubscriber.Subscribe(SignalType.SERVICE_LIST_SCAN_END);
                tvsSignalSubscriber.Subscribe(SignalType.SERVICE_LIST_UPDATE);
                tvsSignalSubscriber.Subscribe(SignalType.SERVICE_TABLE_VERSION_CHANGED);
                tvsSignalSubscriber.Subscribe(SignalType.SERVICE_PROPERTY_CHANGED);

                tvsSignalSubscriber.Subscribe(SignalType.SOURCE_INFO_CHANGED);

                // Registered in the same deferred job, after the signal subscriptions.
                TVKeyManager.GetInstance().RegisterEventHandler(this);
            }
        }

        /// <summary>
        /// Always returns 0, whether or not any listener exists.
        /// </summary>
        public int OnTvsSignalCallback(SignalType type, Profile profile, ushort screenid, SignalData signaldata, object userdata)
        {
            Logger.Error($"[TVS Signal Received] {type}, {profile}, {screenid}");
            // Any signal, of any type, resets the stored antenna mode to its -1 marker, so the
            // next GetAntennaMode call reads it again.
            currentAntennaMode = (AntennaMode)(-1);

            switch (type)
            {
                // Only sets the flag; the resync waits for the ChannelScanFinished BPI event.
                case SignalType.SERVICE_LIST_SCAN_END:
                    isChannelSearchDone = true;
                    break;

                case SignalType.SERVICE_LIST_UPDATE:
                case SignalType.SOURCE_INFO_CHANGED:
                    Logger.Error("Sync TVService cache because of OnTvsSignalCallback");
                    TVSCache.SyncCache();
                    break;
            }

            // Live listeners are copied under the lock and invoked after it is released, so a
            // listener that registers or unregisters during its callback does not change the list
            // being enumerated.
            List<ITvsSignalListener> listeners = new List<ITvsSignalListener>();

            lock (listTvsSignalNotify)
            {
                foreach (var item in listTvsSignalNotify)
                {
                    // Collected targets are skipped here but left in the list; only
                    // UnregisterTvsSignalHandler prunes them.
                    item.TryGetTarget(out var listener);
                    if (listener != null)
                    {
                        listeners.Add(listener);
                    }
                }
            }

            using (new CheckTime("TVSSignal.Invoke"))
            {
                foreach (var item in listeners)
                {
                    // Listeners are called after the sync call for SERVICE_LIST_UPDATE and
                    // SOURCE_INFO_CHANGED has been made.
                    item.OnTvsSignalReceived(type);
                }
            }

            return 0;
        }

        public void OnBPIEvent(BPIEvent e)
        {
            Logger.Debug($"[Event Received] {e}");

            switch (e)
            {
                case BPIEvent.ChannelScanFinished:
                    // Clearing the flag makes a later ChannelScanFinished, one not preceded by a
                    // new scan end signal, skip the resync.
                    if (isChannelSearchDone)
                    {
                        Logger.Error($"Sync TVService Cache. {e}, isChannelSearchDone {isChannelSearchDone}");
                        isChannelSearchDone = false;
                        TVSCache.SyncCache();
                    }
                    break;
            }
        }

        /// <summary>
        /// The isEnabled value is ignored; every status change resyncs.
        /// </summary>
        public void OnTVKeyStatusChanged(bool isEnabled)
        {
            Logger.Error("Sync TVService cache because of TVKeyStatusChanged");
            TVSCache.SyncCache();
        }

        public void OnPowerChange(PowerManager.State state)
        {
            switch (state)
            {
                // Channel is not loaded yet at view state
                case PowerManager.State.On:
                    ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.NumOfVirtualService, out var channelTypeTVPlus);
                    var channelTypeRF = TVSCache.GetRFChannelCount();
                    var channelTypeMbrStb = MbrManager.GetInstance().MbrSTBCount();

                    Logger.Error($"TVPlus {channelTypeTVPlus}, RF {channelTypeRF}, Mbr STB {channelTypeMbrStb}");

                    // Resyncs only when all three counts are zero; for example TVPlus 0, RF 0 and
                    // STB 0 syncs, while RF 12 skips the sync.
                    if (channelTypeTVPlus == 0 && channelTypeRF == 0 && channelTypeMbrStb == 0)
                    {
                        TVSCache.SyncCache();
                    }

                    break;
            }
        }

        /// <summary>
        /// Service list change listeners are kept by the cache itself, not by the weak-reference
        /// list above.
        /// </summary>
        public void RegisterServiceListChangedHandler(IServiceListChangedListener handler)
        {
            Logger.Debug();

            TVSCache.RegisterEventHandler(handler);
        }

        public void UnregisterServiceListChangedHandler(IServiceListChangedListener handler)
        {
            Logger.Debug();

            TVSCache.UnregisterEventHandler(handler);
        }

        /// <summary>
        /// Duplicates are not checked: registering twice adds two entries and the listener gets
        /// each signal twice, until an unregister removes both.
        /// </summary>
        public void RegisterTvsSignalHandler(ITvsSignalListener handler)
        {
            lock (listTvsSignalNotify)
            {
                listTvsSignalNotify.Add(new WeakReference<ITvsSignalListener>(handler));
                Logger.Debug($"RegisterTvsSignalHandler {handler} Total : {listTvsSignalNotify.Count}");
            }
        }

        public void UnregisterTvsSignalHandler(ITvsSignalListener handler)
        {
            lock (listTvsSignalNotify)
            {
                // Removes every entry for this handler, then prunes all entries whose target has
                // been collected.
                listTvsSignalNotify.RemoveAll(item => item.Get() == handler);
                listTvsSignalNotify.RemoveAll(item => item.Get() == null);
                Logger.Debug($"UnregisterTvsSignalHandler {handler} Total : {listTvsSignalNotify.Count}");
            }
        }

        /// <summary>
        /// This and the next three queries read the cache only and make no platform calls.
        /// </summary>
        public List<ServiceData> GetAllServiceData()
        {
            Logger.Debug();

            return TVSCache.GetAllServiceData();
        }

        public ServiceData GetServiceData(string serviceID)
        {
            Logger.Debug($"GetServiceData {serviceID}");

            return TVSCache.GetServiceData(serviceID);
        }

        public int GetRFChannelCount()
        {
            Logger.Debug();

            return TVSCache.GetRFChannelCount();
        }

        public ulong GetFirstServiceID(bool isSourceRF)
        {
            Logger.Debug($"GetFirstServiceID {isSourceRF}");

            return TVSCache.GetFirstServiceID(isSourceRF);
        }

        /// <summary>
        /// Returns an empty ServiceData rather than null when the platform call throws.
        /// </summary>
        public ServiceData GetCurrentServiceData(Profile profile = Profile.Main)
        {
            ServiceData serviceData = new ServiceData();

            try
            {
                IServiceNavigation contents = TVServiceAPI.Instance().CreateServiceNavigation(profile, 0);

                // Uses the cache's criteria builder with ChannelType.Unknown as the channel type.
                CriteriaHelper criteria = TVServiceCache.CreateTVSCriteria(ChannelType.Unknown);
                contents.GetCurrentServiceInfo(criteria, serviceData);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            return serviceData;
        }

        /// <summary>
        /// The -1 cast marks the mode as not yet read; it is set by the signal callback and by a
        /// failed sync.
        /// </summary>
        private AntennaMode currentAntennaMode = (AntennaMode)(-1);

        public AntennaMode GetAntennaMode()
        {
            // Lazy read: only the first call after a reset calls the platform.
            if (currentAntennaMode == (AntennaMode)(-1))
            {
                SyncAntennaMode();
            }

            return currentAntennaMode;
        }

        public void SyncAntennaMode()
        {
            try
            {
                IServiceNavigation contents;
                // Each platform call sits in its own CheckDeadlock scope.
                using (new CheckDeadlock("CreateServiceNavigation"))
                {
                    contents = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0);
                }
                TvMode tvmode = new TvMode();
                using (new CheckDeadlock("IServiceNavigation::GetTvMode"))
                {
                    contents.GetTvMode(tvmode);
                }
                Logger.Debug($"[Current AntennaMode] {tvmode.antennaMode}");
                currentAntennaMode = tvmode.antennaMode;
            }
            catch (Exception e)
            {
                // A failed read keeps the -1 marker, so the next GetAntennaMode call tries again.
                currentAntennaMode = (AntennaMode)(-1);
                Logger.Exception(e);
            }

            Logger.Error($"Current AntennaMode [{currentAntennaMode}]");
        }

        /// <summary>
        /// Reads the mode on every call, without storing it, and returns ServiceMode.Unknown if the
        /// platform call throws.
        /// </summary>
        public ServiceMode GetServiceMode()
        {
            try
            {
                IServiceNavigation contents = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0);

                TvMode tvMode = new TvMode();

                contents.GetTvMode(tvMode);

                Logger.Debug("[Current ServiceMode] " + tvMode.serviceMode);
                return tvMode.serviceMode;
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            return ServiceMode.Unknown;
        }

        public string GetLatestServiceID(bool isSourceRF)
        {
            try
            {
                IServiceNavigation contents = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0);

                TvMode tvmode = new TvMode();
                ulong serviceId = 0;

                // The current TV mode is read first and passed to the latest-service lookup.
                contents.GetTvMode(tvmode);

                int ret = 0;
                if (isSourceRF)
                {
                    ret = contents.GetLatestRFService(ref serviceId, tvmode);
                }
                else
                {
                    ret = contents.GetLatestTvPlusService(ref serviceId, tvmode);
                }

                Logger.Error($"[Latest ServiceID] ret = {ret}, {(isSourceRF ? "RF" : "TVPlus")} => {serviceId}");

                // Latest ServiceID is not saved.
                if (ret == 0)
                {
                    // Example: when the RF lookup returns 0, the cache's first RF service ID is
                    // returned instead of the value the lookup left.
                    serviceId = GetFirstServiceID(isSourceRF);
                    Logger.Debug($"[First ServiceID] {(isSourceRF ? "RF" : "TVPlus")} => {serviceId}");
                }

                return serviceId.ToString();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            // Null is reached only when an exception was thrown; the fallback path above still
            // returns a string.
            return null;
        }

        /// <summary>
        /// Returns 0 both for an empty list and when a platform call throws, so callers cannot tell
        /// these two cases apart.
        /// </summary>
        public int GetServiceCount(AntennaMode antennaMode, ServiceMode serviceMode)
        {
            int count = 0;

            try
            {
                using (new CheckTime("GetServiceCount"))
                {
                    IServiceNavigation contents = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0);

                    // Counts for the requested antenna and service modes, which need not be the
                    // modes currently active.
                    TvMode requestTvMode = new TvMode();
                    requestTvMode.antennaMode = antennaMode;
                    requestTvMode.serviceMode = serviceMode;

                    CriteriaHelper criteria = new CriteriaHelper();
                    // Only the service ID is fetched, because only the number of entries is used.
                    criteria.Fetch(EServiceProperty.EINCOMING_SERVICE_PROPERTY_SERVICE_ID_LONGINT);

                    // Air selects the DTV and ATV channel modes, Cable selects CDTV and CATV, and
                    // any other antenna mode selects Media.
                    switch (antennaMode)
                    {
                        case AntennaMode.Air:
                            criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_CHANNEL_MODE_ENUM, (int)ChannelType.DTV);
                            criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_CHANNEL_MODE_ENUM, (int)ChannelType.ATV);
                            break;
                        case AntennaMode.Cable:
                            criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_CHANNEL_MODE_ENUM, (int)ChannelType.CDTV);
                            criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_CHANNEL_MODE_ENUM, (int)ChannelType.CATV);
                            break;
                        default:
                            criteria.Where(EServiceProperty.EINCOMING_SERVICE_PROPERTY_CHANNEL_MODE_ENUM, (int)ChannelType.Media);
                            break;
                    }

                    List<ServiceData> serviceList = new List<ServiceData>();
                    contents.GetServiceList(criteria, serviceList, requestTvMode, ServiceListType.All, false);

                    Logger.Info($"[AntennaMode {requestTvMode.antennaMode}, ServieMode {requestTvMode.serviceMode}] Count {serviceList.Count}");
                    count = serviceList.Count;
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
            return count;
        }

        public void OnChange(ConfigAdapter.EBoolKey key, bool changedValue)
        {
            Logger.Info($"OnVConfChangedBool {key} => {changedValue}");

            // Example: false to true only stores true; true to false resyncs and then stores
            // false; false to false does nothing.
            if (key == ConfigAdapter.EBoolKey.ChannelSearchActivate)
            {
                // This case means the ChannelSearchSettings is finished.
                if (IsChannelSearchRunning && changedValue == false)
                {
                    Logger.Error("Sync TVService cache because of ChannelSearchActivate");
                    TVSCache.SyncCache();
                }

                IsChannelSearchRunning = changedValue;
            }

            if (key == ConfigAdapter.EBoolKey.ModifyChannelInfo)
            {
                // Only a change to true triggers a resync; a change to false is logged and nothing
                // else.
                if (changedValue == true)
                {
                    Logger.Error("Sync TVService cache because of ModifyChannelInfo");
                    TVSCache.SyncCache();
                }
            }
        }

        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Info($"OnVConfChangedInt {key} => {changedValue}");

            // Any new value of this key resyncs, whatever the number.
            if (key == ConfigAdapter.EIntKey.NumOfVirtualService)
            {
                Logger.Error("Sync TVService cache because of NumOfVirtualService");
                TVSCache.SyncCache();
            }
        }

        /// <summary>
        /// The locale string is unused; every call resyncs the cache.
        /// </summary>
        public void OnLocaleChanged(string changedLocale)
        {
            Logger.Error("Sync TVService cache because of locale changed.");
            TVSCache.SyncCache();
        }
    }
}
