/*
 * Keeps the TV's list of input sources up to date and tells registered handlers what changed.
 * Sources include HDMI, AV, component, USB, PTP and DLNA. On construction, a startup thread
 * replays a stored cache, registers native source-list and config callbacks, and advances
 * readyForUse from Init through Phase1 and Phase2 to Done. The query methods spin in WaitForReady
 * until the phase they need is reached. Every refresh goes through
 * OnSourceChangeEventForMainThreadSwitching, which takes a static lock and builds a fresh map with
 * GetLatestSourceInfoList. It then diffs that map against previousSourceInfoList in
 * MakeSourceListChangedEventArgs, and may send the diff, update the current source, save the cache
 * and start MyContents preloading. Power state, checked through IsPowerOn, decides whether
 * refreshes and sends happen at all.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    using Tizen.TV.Service.CoBA.Common;
    using Tizen.TV.Service.CoBA.Core.Util;
    using Tizen.TV.System.Config;
    using Tizen.TV.System.Mbr;
    using Tizen.TV.System.Hdmicec;
    using Tizen.TV.Service.SourceList;
    using Tizen.TV.Broadcast.TVService;
    using Tizen.TV.System.Framework.Lwipc;

    public sealed partial class SourceManager : IConfigStrListener, PowerManager.IListener
    {
        /// <summary>
        /// Static lock that serialises every run of OnSourceChangeEventForMainThreadSwitching.
        /// Callers include the native callback thread, the startup thread and FSEventManager posts,
        /// so two refreshes never diff against previousSourceInfoList at the same time.
        /// </summary>
        private static object lockForOnSourceChangeEvent = new object();
        /// <summary>
        /// Set by a refresh that could not get the lock within 500 ms. The refresh holding the lock
        /// clears it and posts one more SourceList refresh, so several skipped requests collapse
        /// into a single retry. It is volatile so a write from one thread is seen by the lock
        /// holder without extra locking.
        /// </summary>
        private static volatile bool retryOnSourceChangeEvent = false;

        /// <summary>
        /// Matched by substring against added source IDs to decide whether to preload MyContents.
        /// </summary>
        private string[] sourceTypesForMyContentsPreloading = new string[]
        {
            Manager.SourceType.USB.ToString(),
            Manager.SourceType.PTP.ToString(),
            Manager.SourceType.DLNA.ToString(),
        };

        /// <summary>
        /// Private, so the single instance is reached through GetInstance. The constructor returns
        /// as soon as both startup threads are started, before any source data exists, which is why
        /// every query method waits on readyForUse.
        /// </summary>
        private SourceManager()
        {
            using (new CheckTime($"SourceManager:Constructor"))
            {
                // Set before the threads start, so a query made straight after construction blocks
                // in WaitForReady instead of reading uninitialised lists.
                readyForUse = ReadyForUse.Init;
                StartThread();
            }
        }

        /// <summary>
        /// Detaches from power, config and source-list callbacks. The instance is a static
        /// singleton, so this runs at process end at the earliest.
        /// </summary>
        ~SourceManager()
        {
            if(powerManager!=null)
            {
                // Detaching first means no OnPowerChange callback can reach an instance whose
                // listeners are being torn down.
                powerManager.RemoveListener(this);
                powerManager = null;
            }

            // Both deinit calls unregister with the same objects used at registration: this
            // instance for config keys and the stored delegate for the source list.
            DeinitVconf();
            DeinitSourceList();
            sourceCache = null;
        }

        private void StartThread()
        {
            // Both threads start at once and run in parallel. The 60-second preload timer
            // therefore counts from construction, not from when startup reaches Done.
            new Thread(InitializingThread).Start();
            // Preloading is held off for 60 seconds after start.
            new Thread(() => FlagSettingThread(Delay.Delay60Sec)).Start();
        }

        /// <summary>
        /// Delay1SecInMsec is a per-second multiplier; the other values are counts of seconds. For
        /// example, Delay5Sec gives 1000 × 5 = 5000 ms.
        /// </summary>
        private enum Delay
        {
            Delay1SecInMsec = 1000,
            /// <summary>
            /// Delay60Sec is used for the startup wait and Delay5Sec for the wait after each
            /// power-on. Both go through FlagSettingThread.
            /// </summary>
            Delay60Sec = 60,
            Delay5Sec = 5,
        }
        /// <summary>
        /// Startup order matters. The cache is published first (Phase1), then the live list
        /// (Phase2), then config listeners and the first current-source event (Done). Readers gated
        /// on Phase1 can therefore see cached data before the live list arrives.
        /// </summary>
        private void InitializingThread()
        {
            // check is kept in a variable so that check.Check() can log the time taken up to the
            // cache load, separately from the whole block.
            using (var check = new CheckTime($"SourceManager.InitializingThread"))
            {
                // The power manager is created here, off the constructor's thread. Until Done,
                // IsPowerOn reports on regardless of this object.
                powerManager = new PowerManager();
                powerManager?.SetListener(this);

                if (Singleton<ServiceManager>.GetInstance().IsServiceReady("no_delete_on_smarthub_reset"))
                {
                    // Asks the platform service to keep the cache file across a Smart Hub reset,
                    // but only when that service is ready.
                    Singleton<ServiceManager>.GetInstance().InvokeService("no_delete_on_smarthub_reset", new Dictionary<string, string> { { "0", ".sourceCache" } }, null);
                }

                // All three startup phases run under lockForInit, so any other code that takes
                // this lock waits until the config listeners are registered.
                lock (lockForInit)
                {
                    // After this, sourceCache is non-null. SaveSourceCache depends on that and
                    // does nothing while it is null.
                    LoadSourceCache();

                    check.Check();

                    // The cache replay is called directly on this thread, not posted.
                    // previousSourceInfoList is therefore filled from the cache before Phase1 lets
                    // readers in. Its diff is not sent to handlers, because send stays false for
                    // Cache.
                    if (sourceCache.SourceInfoList?.Count > 0)
                        OnSourceChangeEventForMainThreadSwitching(new FSEventManager.Object(this, SourceChangeEventType.Cache, sourceCache.SourceInfoList));

                    // Phase1 releases the getters (_GetSourceInfo, _SourceType and the list
                    // getters), which now answer from the cache-derived data.
                    readyForUse = ReadyForUse.Phase1;

                    // From here the native layer can call DelegateSourceListChanged on its own
                    // thread. The static refresh lock serialises that with the refresh posted on
                    // the next line.
                    InitSourceList();
                    // Posts the first live refresh through FSEventManager. It replaces the
                    // cache-based map with the platform list and sends the resulting diff to
                    // handlers.
                    FSEventManager.Send(OnSourceChangeEventForMainThreadSwitching, new FSEventManager.Object(this, SourceChangeEventType.SourceList));

                    // Phase2 is published once the live refresh has been posted. Methods that
                    // compare against Done still answer from stored fields at this point.
                    readyForUse = ReadyForUse.Phase2;

                    // Config listeners are registered only after the source list exists. The Init
                    // current-source event is then posted, so the first current-source handling
                    // can look up entries by ID.
                    InitVconf();
                    FSEventManager.Send(OnCurrentSourceEventForMainThreadSwitching, new FSEventManager.Object(this, CurrentSourceEventType.Init, null as object));
                }

                // Set outside lockForInit. From here, _SourceCategory, _MbrActivityMode and
                // _IsCableBox query the platform instead of stored fields, and IsPowerOn consults
                // the real power state.
                readyForUse = ReadyForUse.Done;
            }
        }

        /// <summary>
        /// Sets the preload flag after the delay. When another delay is already running, this
        /// request is dropped instead of queued.
        /// </summary>
        private void FlagSettingThread(Delay value)
        {
            // The lock is held for the whole sleep. A 5-second request made during the 60-second
            // startup wait therefore fails TryEnter and is dropped, and the flag becomes true only
            // when the 60 seconds end.
            if (Monitor.TryEnter(lockForFlagSetting))
            {
                try
                {
                    // Converting the enum gives its underlying number, so the product is in
                    // milliseconds. Delay60Sec sleeps 1000 × 60 = 60000 ms.
                    Thread.Sleep(Convert.ToInt32(Delay.Delay1SecInMsec) * Convert.ToInt32(value));

                    FSLogger.Info($"Ready to preload MyContents! Timeout:[{value}]");

                    // Read by TryToPreloadMyContents before any preload, and cleared by
                    // OnPowerChange for any state other than On.
                    myContentsPreloadReady = true;
                }
                finally
                {
                    Monitor.Exit(lockForFlagSetting);
                }
            }
            else
            {
                FSLogger.Error($"Already working : Timeout:[{value}]");
            }
        }

        /// <summary>
        /// Spin-waits in 10 ms steps with no timeout. Calling it from a thread that startup depends
        /// on would hang.
        /// </summary>
        private void WaitForReady(ReadyForUse checkFlag = ReadyForUse.Done)
        {
            // log records whether any waiting happened, so the caller's stack trace is printed
            // only for calls that actually had to wait.
            var log = false;

            // Relies on the declared order Init < Phase1 < Phase2 < Done. readyForUse is re-read
            // on every pass without a lock, so the loop ends once the startup thread publishes the
            // needed phase.
            while (readyForUse < checkFlag)
            {
                log = true;
                FSLogger.Debug($"..w4r.. {readyForUse}|{checkFlag}");
                Thread.Sleep(10);
            }

            if(log)
            {
                // The stack trace logged next identifies which caller had to wait for startup.
                FSLogger.Info($"End of ..w4r.. : Check Caller -- {readyForUse}|{checkFlag}");
                FSLogger.Info(FSLogger.StackTrace);
            }
        }

        private void LoadSourceCache()
        {
            // A new SourceCache is created on each load. Its SourceInfoList is what
            // InitializingThread replays as a Cache event.
            sourceCache = new SourceCache();

            // A null list and an empty list are both treated as having no cache.
            if (!(sourceCache.SourceInfoList?.Count > 0))
            {
                FSLogger.Debug("No Cache Data");
            }
        }

        /// <summary>
        /// Only a live SourceList refresh is written to the cache, so cache replays and USB test
        /// events never overwrite it.
        /// </summary>
        private void SaveSourceCache(SourceChangeEventType from)
        {
            // sourceCache is null before LoadSourceCache runs and after the finalizer, so this
            // guard covers both ends of the object's life.
            if(sourceCache == null)
            {
                FSLogger.Debug("sourceCache is not created!!!");
                return;
            }
            else if (from != SourceChangeEventType.SourceList)
            {
                FSLogger.Debug("No SourceList event - from [" + from.ToString() + "]");
                return;
            }

            FSLogger.Debug("request from SourceList ---> Process CACHE!!!");
            // Runs after MakeSourceListChangedEventArgs has replaced previousSourceInfoList, so
            // the cache receives the newly built map, not the one it replaced.
            sourceCache.SourceInfoList = previousSourceInfoList;
        }

        private void InitSourceList()
        {
            using (new CheckTime($"CT::SourceManager::InitSourceList"))
            {
                // Kept in a field so the native layer holds a live delegate, and so it can be
                // unregistered with the same instance.
                sourceListEventCallback = DelegateSourceListChanged;
                SourceList.NotifySourceListChanged(sourceListEventCallback);
            }
        }

        private void InitVconf()
        {
            // This instance is passed as the IConfigStrListener, so changes to the current source
            // and last service arrive through that interface's callback.
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.CurrentSource, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.LastService, this);
        }

        private void DeinitSourceList()
        {
            // Unregisters with the same delegate instance that was registered. The field is then
            // cleared so it is not used again.
            SourceList.IgnoreSourceListChanged(sourceListEventCallback);
            sourceListEventCallback = null;
        }

        private void DeinitVconf()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.CurrentSource, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.LastService, this);
        }

        private void _GetSourceInfo(string sourceID, out SourceInfo sourceInfo)
        {
            // A null ID throws before any waiting, so the error reaches the caller even during
            // startup.
            if (sourceID == null)
            {
                throw new NullReferenceException("sourceID is null");
            }

            // Phase1 is enough: during startup the answer may come from cached entries before the
            // live list arrives.
            WaitForReady(ReadyForUse.Phase1);

            // An unknown ID gives a null sourceInfo instead of an exception.
            if (previousSourceInfoList.ContainsKey(sourceID))
            {
                sourceInfo = previousSourceInfoList[sourceID];
            }
            else
            {
                sourceInfo = null;
            }
        }

        private SourceType _SourceType(string sourceID)
        {
            if (sourceID == null)
            {
                throw new NullReferenceException("sourceID is null");
            }

            WaitForReady(ReadyForUse.Phase1);

            // An unknown ID gives Undefined instead of throwing.
            if (previousSourceInfoList.ContainsKey(sourceID))
            {
                return previousSourceInfoList[sourceID].SourceType;
            }

            return Manager.SourceType.Undefined;
        }

        private void _GetCurrentList(out List<string> currentList)
        {
            using (new CheckTime($"SourceManager.GetCurrentList"))
            {
                WaitForReady(ReadyForUse.Phase1);
                // ToList copies the keys, so the returned list does not change when a later
                // refresh replaces previousSourceInfoList.
                currentList = previousSourceInfoList.Keys.ToList();
            }
        }

        /// <summary>
        /// Returns the stored list itself, not a copy.
        /// </summary>
        private void _GetAddedList(out List<string> addedList)
        {
            WaitForReady(ReadyForUse.Phase1);
            // Each diff assigns a new list object. A list obtained here therefore keeps the
            // contents of the diff it came from, and it is the same object handed to handlers in
            // that diff's event args.
            addedList = latestAddedList;
        }

        private void _GetRemovedList(out List<string> removedList)
        {
            WaitForReady(ReadyForUse.Phase1);
            // Also includes IDs queued through NotifyNonDetectedRemovedSource that no other list
            // of that diff mentioned.
            removedList = latestRemovedList;
        }

        private void _GetModifiedList(out List<string> modifiedList)
        {
            WaitForReady(ReadyForUse.Phase1);
            // Also includes the new IDs of entries whose MBR index moved, as well as entries whose
            // content changed.
            modifiedList = latestModifiedList;
        }

        private void _GetMbrChangedList(out Dictionary<string, string> mbrChangedList)
        {
            WaitForReady(ReadyForUse.Phase1);
            // Keys are the old source IDs and values the new IDs that replaced them. For example,
            // HDMI1/0 maps to HDMI1/1 after a move.
            mbrChangedList = latestMbrChangedList;
        }

        /// <summary>
        /// Only a return of 0 counts as ready. Any other return value gives false and leaves
        /// sourceServiceReady as it was.
        /// </summary>
        private bool _IsSourceServiceReady()
        {
            // Zero timeout: this polls the readiness event once and does not block.
            var ret = Lwipc.WaitEvent("/tmp/source_service_ready", 0);
            if (ret == 0)
            {
                FSLogger.Debug("Ready to use SourceList");
                // This method sets sourceServiceReady but never clears it.
                sourceServiceReady = true;
            }
            else
            {
                FSLogger.Debug("SourceList is not ready yet!!!");
            }

            return (ret == 0);
        }

        private bool _IsMbrReady()
        {
            // Works like _IsSourceServiceReady, but polls the MBR service event and sets mbrReady.
            var ret = Lwipc.WaitEvent("/tmp/mbr_service_ready", 0);
            if (ret == 0)
            {
                FSLogger.Debug("Ready to use Mbr");
                mbrReady = true;
            }
            else
            {
                FSLogger.Debug("Mbr is not ready yet!!!");
            }

            return (ret == 0);
        }

        /// <summary>
        /// Maps the platform device type to a category. Before startup is Done, the stored category
        /// is returned; a query failure gives Invalid; unlisted device types give None.
        /// </summary>
        private SourceCategory _SourceCategory(SourceInfo sourceInfo)
        {
            if (sourceInfo == null)
            {
                throw new NullReferenceException("sourceInfo is null");
            }

            // Before Done the stored category is returned unchanged. For entries built by
            // GetLatestSourceInfoList, that is the default of a new SourceInfo.
            if (readyForUse < ReadyForUse.Done)
            {
                FSLogger.Error($"{readyForUse} ===> use previous data [{sourceInfo.SourceCategory}]");
                return sourceInfo.SourceCategory;
            }

            int deviceType;

            try
            {
                using (new CheckDeadlock("SourceList.GetSourceDeviceType"))
                {
                    // The query is keyed by source type and MBR activity index, so two devices
                    // behind one HDMI port can report different device types.
                    SourceList.GetSourceDeviceType((int)sourceInfo.SourceType, out deviceType, (int)sourceInfo.MbrActivityIndex);
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return Manager.SourceCategory.Invalid;
            }

            FSLogger.Info($"{sourceInfo.SourceType} - SourceDeviceType : {deviceType}");
            // Enum.Parse throws for a device type with no enum name. That exception is not caught
            // here.
            FSLogger.Info($"{sourceInfo.SourceType} - SourceDeviceType : {(DeviceType)Enum.Parse(typeof(DeviceType), deviceType.ToString())}");

            // None is the result for any device type not named in a case. For example, a
            // deviceType that casts to Game gives GAME_CONSOLE, and one that casts to TV gives
            // None.
            var _SourceCategory = Manager.SourceCategory.None;

            try
            {
                switch ((DeviceType)deviceType)
                {
                    case DeviceType.STB:
                    case DeviceType.CableSTB:
                    case DeviceType.SatiSTB:
                    case DeviceType.PVRSTB:
                        _SourceCategory = Manager.SourceCategory.CABLE_BOX;
                        break;
                    case DeviceType.Game:
                        _SourceCategory = Manager.SourceCategory.GAME_CONSOLE;
                        break;
                    case DeviceType.PC:
                    case DeviceType.DVIPC:
                        _SourceCategory = Manager.SourceCategory.PC;
                        break;
                    case DeviceType.BDDVR:
                    case DeviceType.DVD:
                    case DeviceType.VCR:
                    case DeviceType.HDDVD:
                    case DeviceType.BluRay:
                        _SourceCategory = Manager.SourceCategory.DISC_PLAYER;
                        break;
                    case DeviceType.HTS:
                        _SourceCategory = Manager.SourceCategory.HOME_THEATER;
                        break;
                    case DeviceType.OTT:
                        _SourceCategory = Manager.SourceCategory.OTT;
                        break;
                    case DeviceType.AVRCV:
                    case DeviceType.DVI:
                    case DeviceType.DVIDevices:
                    case DeviceType.Cam:
                    case DeviceType.TV:
                    case DeviceType.IPTV:
                        // These listed device types reach break without assignment and keep None,
                        // the same result as unlisted types.
                        break;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception : {e}");
                _SourceCategory = Manager.SourceCategory.Invalid;
            }

            return _SourceCategory;
        }

        private bool _IsMbrSupported()
        {
            // The config is read on every call; nothing is cached between calls.
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.MbrSupport, out var support);
            FSLogger.Debug("MBR Support : " + support.ToString());
            return support;
        }

        /// <summary>
        /// Finds the MBR activity whose index matches the source and returns its mode, or None when
        /// nothing matches or the query fails. Before Done, the stored mode is used.
        /// </summary>
        private SourceMbrActivityMode _MbrActivityMode(SourceInfo sourceInfo)
        {
            if (sourceInfo == null)
            {
                throw new NullReferenceException("sourceInfo is null");
            }

            if (readyForUse < ReadyForUse.Done)
            {
                FSLogger.Error($"{readyForUse} ===> use previous data [{sourceInfo.MbrActivityMode}]");
                return sourceInfo.MbrActivityMode;
            }

            try
            {
                // The activity table is fetched on each call. The loop is bounded by
                // activityNumber, not by the length of activityInfoUnit.
                Mbr.GetActivityInfo(out var activityInfo);

                for (int i = 0; i < activityInfo.activityNumber; i++)
                {
                    // Both sides are converted to int, so the raw activity index and the enum
                    // index compare by number.
                    if (Convert.ToInt32(activityInfo.activityInfoUnit[i].activityIndex) == Convert.ToInt32(sourceInfo.MbrActivityIndex))
                    {
                        // The raw mode number is cast straight to the enum, so a number with no
                        // enum name is returned as an unnamed value.
                        var _SourceMbrActivityMode = (SourceMbrActivityMode)Convert.ToInt32(activityInfo.activityInfoUnit[i].activityMode);
                        FSLogger.Info("MbrActivityMode : " + _SourceMbrActivityMode.ToString() + "   " + Convert.ToInt32(_SourceMbrActivityMode));
                        // This device-type query only feeds the log; it does not change the
                        // returned mode.
                        SourceList.GetSourceDeviceType((int)sourceInfo.SourceType, out var SourceDeviceType, (int)sourceInfo.MbrActivityIndex);
                        FSLogger.Info("SourceDeviceType : " + SourceDeviceType.ToString());
                        return _SourceMbrActivityMode;
                    }
                }
            }
            catch (NullReferenceException e)
            {
                // A NullReferenceException here is logged as missing activity info. Like other
                // exceptions, it falls through to the None return below.
                FSLogger.Error($"[{sourceInfo.SourceType}] GetActivityInfo does not exist: {e.Message}");
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            // Reached when no activity index matches or any exception was caught.
            return SourceMbrActivityMode.None;
        }

        /// <summary>
        /// Returns a two-slot list, 1st and 2nd device, in which a slot is filled only for HTS or
        /// STB devices. Returns null when MBR has no data.
        /// </summary>
        private void _GetBrandNameForSTB(SourceType sourceType, out List<string> brandName)
        {
            ActivityInfoUnit brandNameRsult = null;

            try
            {
                // Looked up by source type alone, with no MBR index. An exception of any kind
                // leaves the result null, and brandName then becomes null.
                Mbr.GetActivityInfoBySourceForStb((int)sourceType, out brandNameRsult);
            }
            catch (NullReferenceException e)
            {
                FSLogger.Debug("Mbr return null: " + e);
                brandNameRsult = null;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                brandNameRsult = null;
            }

            if (brandNameRsult == null)
            {
                FSLogger.Info($"{sourceType} : No Brand Name");
                brandName = null;
            }
            else
            {
                // Slot 0 is the first device and slot 1 the second. For example, a first device of
                // type DeviceHTS and a second of another type gives [first brand text, null].
                brandName = new List<string>() { null, null };

                if ((brandNameRsult != null && brandNameRsult.firstDeviceType == MbrDeviceType.DeviceHTS)
                    || (brandNameRsult != null && brandNameRsult.firstDeviceType == MbrDeviceType.DeviceSTBCable))
                {
                    brandName[0] = brandNameRsult.firstBrand.ToString();
                    FSLogger.Info("1st Brand: " + brandName[0]);
                }

                if ((brandNameRsult != null && brandNameRsult.secondDeviceType == MbrDeviceType.DeviceHTS)
                    || (brandNameRsult != null && brandNameRsult.secondDeviceType == MbrDeviceType.DeviceSTBCable))
                {
                    brandName[1] = brandNameRsult.secondBrand.ToString();
                    FSLogger.Info("2nd Brand: " + brandName[1]);
                }
            }
        }

        private bool _IsHdmiConnected(SourceType sourceType)
        {
            // Starts at 0, so the method returns false if a config read leaves it unchanged.
            int isConnected = 0;

            switch (sourceType)
            {
                case Manager.SourceType.HDMI1:
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.Hdmi1, out isConnected);
                    break;
                case Manager.SourceType.HDMI2:
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.Hdmi2, out isConnected);
                    break;
                case Manager.SourceType.HDMI3:
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.Hdmi3, out isConnected);
                    break;
                case Manager.SourceType.HDMI4:
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.Hdmi4, out isConnected);
                    break;
                default:
                    return false;
            }

            // Only the value 1 counts as connected. For example, a config value of 0 or 2 for
            // Hdmi2 gives false, and non-HDMI types return false without reading any config.
            return isConnected == 1;
        }

        private bool _GetHdmiDetectionState(SourceType sourceType, out string detectionState)
        {
            FSConfigAdapter.StrKey key;

            // Set to null first, so every false return leaves detectionState null.
            detectionState = null;

            switch (sourceType)
            {
                case Manager.SourceType.HDMI1:
                    key = FSConfigAdapter.StrKey.MINICTRL_HDMI1;
                    break;
                case Manager.SourceType.HDMI2:
                    key = FSConfigAdapter.StrKey.MINICTRL_HDMI2;
                    break;
                case Manager.SourceType.HDMI3:
                    key = FSConfigAdapter.StrKey.MINICTRL_HDMI3;
                    break;
                case Manager.SourceType.HDMI4:
                    key = FSConfigAdapter.StrKey.MINICTRL_HDMI4;
                    break;
                default:
                    return false;
            }

            // A failed config read is logged with its key and reported as false.
            if (!FSConfigAdapter.GetInstance().GetConfigStr(key, out var state))
            {
                FSLogger.Error($"GetConfigStr error - key: {key}");
                return false;
            }

            try
            {
                // The state is the first comma field of the config value, for example "detected,x"
                // gives "detected".
                var splitedVal = state?.Split(',');
                // A value with no comma yields the whole string. An empty config value yields an
                // empty state, which is not null, so the method still returns true.
                detectionState = splitedVal != null ? splitedVal[0] : null;
                FSLogger.Debug("HDMI Detection State : " + detectionState);
                return detectionState != null;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return false;
        }

        private bool _IsHdmiDetected(SourceType sourceType)
        {
            // A failure to read the state and an unknown source type both count as not detected.
            if (!GetHdmiDetectionState(sourceType, out var state))
            {
                return false;
            }

            // The match is exact and case-sensitive. "Detected" or "detected " would give false.
            return state == "detected";
        }

        private bool _GetReceiverConnectionState(SourceType sourceType, out ReceiverConnectionState connectionState)
        {
            try
            {
                // Converts an HDMI source to a 1-based port, for example HDMI3 gives 3. Other
                // types give numbers outside 1 to 4.
                int port = Convert.ToInt32(sourceType) - Convert.ToInt32(Manager.SourceType.HDMI1) + 1;
                // Starts at -1, a value that is replaced once the CEC call returns.
                int val = -1;

                using (new CheckDeadlock("HdmiCec.CecIsOnlyReceiverConnected"))
                {
                    // Port numbering follows the enum order from HDMI1. For example, HDMI1 queries
                    // port 1 and HDMI4 port 4.
                    val = HdmiCec.CecIsOnlyReceiverConnected(port);
                }

                // Enum.ToObject accepts any int, so an undefined return value becomes an unnamed
                // enum value. Only an exception leads to Unknown and false.
                connectionState = (ReceiverConnectionState)Enum.ToObject(typeof(ReceiverConnectionState), val);

                FSLogger.Debug("Receiver Connection State : [" + connectionState.ToString() + "]");

                return true;
            }
            catch (Exception e)
            {
                connectionState = ReceiverConnectionState.Unknown;
                FSLogger.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// A cable box is a cable-box category, or a home theater in MBR activity mode STBHTS.
        /// Before Done, only the stored fields are used.
        /// </summary>
        private bool _IsCableBox(SourceInfo sourceInfo)
        {
            if (sourceInfo == null)
            {
                FSLogger.Error("SourceInfo is NULL");
                return false;
            }

            // For example, a stored HOME_THEATER entry with MbrActivityIndex 0 and mode STBHTS
            // counts as a cable box. The same entry with a negative index does not.
            if (readyForUse < ReadyForUse.Done)
            {
                FSLogger.Error($"{readyForUse} ===> use previous data [{sourceInfo.SourceCategory}|{sourceInfo.MbrActivityIndex}|{sourceInfo.MbrActivityMode}]");

                return (sourceInfo.SourceCategory == Manager.SourceCategory.CABLE_BOX)
                        || ((sourceInfo.SourceCategory == Manager.SourceCategory.HOME_THEATER)
                        && (sourceInfo.MbrActivityIndex >= 0)
                        && (sourceInfo.MbrActivityMode == SourceMbrActivityMode.STBHTS));
            }

            try
            {
                SourceCategory sc = _SourceCategory(sourceInfo);

                if (sc == Manager.SourceCategory.CABLE_BOX)
                {
                    return true;
                }

                FSLogger.Error($"Invalid Source: [{sc}] [ORG:{sourceInfo.SourceCategory}]");

                // A negative MBR index skips the mode query, so such a home theater is not a cable
                // box.
                if ((sc == Manager.SourceCategory.HOME_THEATER) && (sourceInfo.MbrActivityIndex >= 0))
                {
                    SourceMbrActivityMode mode = _MbrActivityMode(sourceInfo);

                    if (mode == SourceMbrActivityMode.STBHTS)
                    {
                        FSLogger.Error($"  But, MBR Activity Mode is [{mode}]");
                        return true;
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                FSLogger.Error("Exception: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Beyond the cable-box test, requires MBR to be available on the port or the port to be
        /// the provider's configured source.
        /// </summary>
        private bool _IsLiveTVCableBox(SourceInfo sourceInfo)
        {
            if (sourceInfo == null)
            {
                FSLogger.Error("SourceInfo is NULL");
                return false;
            }

            try
            {
                // Unlike _IsCableBox, there is no readyForUse branch here. Before Done,
                // _SourceCategory still returns the stored category, but MbrManager and the
                // provider config are queried in every case.
                SourceCategory sc = _SourceCategory(sourceInfo);

                if (sc != Manager.SourceCategory.CABLE_BOX)
                {
                    FSLogger.Error($"Invalid Source: [{sc}] [ORG:{sourceInfo.SourceCategory}]");

                    // A home theater in STBHTS mode returns true here without the MBR or provider
                    // check that a CABLE_BOX category must pass below.
                    if ((sc == Manager.SourceCategory.HOME_THEATER) && (sourceInfo.MbrActivityIndex >= 0))
                    {
                        SourceMbrActivityMode mode = _MbrActivityMode(sourceInfo);

                        if (mode == SourceMbrActivityMode.STBHTS)
                        {
                            FSLogger.Error($"  But, MBR Activity Mode is [{mode}]");
                            return true;
                        }
                    }

                    return false;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("Cannot get SourceCategory: " + e.Message);
                return false;
            }

            // A cable box on a port where MbrManager reports MBR available qualifies without
            // reading the provider config.
            if (Singleton<MbrManager>.GetInstance().IsAvailable(sourceInfo.SourceType))
            {
                FSLogger.Error($"MBR Available [{sourceInfo.SourceType}][SC:{sourceInfo.SourceCategory}]");
                return true;
            }
            else
            {
                // The return value is not checked. On failure, mso is Undefined.
                _GetProviderSourceType(out var mso);

                if (sourceInfo.SourceType == mso)
                {
                    FSLogger.Error($"MSO Provider Available [{sourceInfo.SourceType}][SC:{sourceInfo.SourceCategory}]");
                    return true;
                }
                else
                {
                    FSLogger.Error($"Non-MBR or Non-MSO [{sourceInfo.SourceType}][SC:{sourceInfo.SourceCategory}]");
                }

                return false;
            }
        }

        private bool _IsHdmiEdited(SourceType sourceType, List<SourceType> currentHdmiSourceTypeList)
        {
            return false;
        }

        private bool _GetEditState(SourceType sourceType, out string editState)
        {
            editState = null;

            return false;
        }

        /// <summary>
        /// Applies a user edit. An empty device type maps to None; choosing the original name, or
        /// index -1 with no detected name, stores an empty edit name. The device type is written
        /// only when a previous type existed or index is above 0. Missing payload keys fall back to
        /// defaults; malformed JSON or numbers return false.
        /// </summary>
        private bool _SetEditInfoToSourceList(Dictionary<string, string> previousEditPayload, string resultJson)
        {
            if (previousEditPayload == null)
            {
                throw new NullReferenceException("previousEditPayload is null");
            }

            // The sourceId lookup sits outside the try, so a payload without that key throws
            // KeyNotFoundException to the caller instead of returning false.
            var sourceID = previousEditPayload["sourceId"].ToString();
            if (!previousSourceInfoList.ContainsKey(sourceID))
            {
                FSLogger.Error("SourceID:[" + sourceID + "] does not exist!!!");
                return false;
            }

            try
            {
                // JObject.Parse throws on malformed JSON. The catch at the end turns that into
                // false.
                JObject jsonObject = JObject.Parse(resultJson);

                string sourceName = jsonObject["sourceName"]?.ToString();
                string deviceType = jsonObject["deviceType"]?.ToString();
                // index is required: a missing key gives null, ToString on it throws, and the edit
                // returns false.
                int index = Convert.ToInt32(jsonObject["index"].ToString());

                // sourceNumber and mbrIndex must be present and numeric. Otherwise the dictionary
                // lookup or Convert throws inside the try and the edit returns false.
                var sourceNo = Convert.ToInt32(previousEditPayload["sourceNumber"].ToString());
                var mbrIndex = Convert.ToInt32(previousEditPayload["mbrIndex"].ToString());

                FSLogger.Debug($"EDIT INFO - SourceName[{sourceName}] DeviceType[{deviceType}] Index[{index}] SourceType[{sourceNo}] MbrActivityIndex[{mbrIndex}]");

                // tmpDeviceType keeps the raw value before defaulting. It is used for the
                // original-name test and is what gets stored as EditDeviceType.
                var tmpDeviceType = deviceType;

                if (string.IsNullOrEmpty(deviceType))
                {
                    // An empty or missing device type becomes the text of SourceCategory.None.
                    // ConvertSourceCategoryToDeviceType then maps that to DeviceType.Undefined.
                    deviceType = Manager.SourceCategory.None.ToString();
                }

                if (string.IsNullOrEmpty(sourceName))
                {
                    sourceName = "";
                }

                // Case-insensitive parse; an unknown name throws and the edit fails.
                SourceCategory category = (SourceCategory)Enum.Parse(typeof(SourceCategory), deviceType, true);
                DeviceType newDeviceType = ConvertSourceCategoryToDeviceType(category);

                string prevDeviceType;
                string prevSourceTypeName;

                try
                {
                    // The indexer throws KeyNotFoundException for a missing key, which the catch
                    // turns into "none". A missing previous device type together with an index of
                    // 0 or less skips SetSourceDeviceType.
                    prevDeviceType = previousEditPayload["deviceType"];
                }
                catch (Exception e)
                {
                    FSLogger.Debug("No previous deviceType!!! : " + e.Message);
                    prevDeviceType = "none";
                }

                try
                {
                    prevSourceTypeName = previousEditPayload["sourceTypeName"];
                }
                catch (Exception e)
                {
                    FSLogger.Debug("No previous sourceTypeName!!! : " + e.Message);
                    prevSourceTypeName = "";
                }

                // The key was checked at the top, so sourceInfo comes from previousSourceInfoList.
                GetSourceInfo(sourceID, out var sourceInfo);

                // && binds tighter than ||. The test is therefore (device type omitted and name
                // equal to the previous type name) or (index -1 and no detected name). For
                // example, with sourceTypeName "HDMI1" and a result without deviceType whose
                // sourceName is "HDMI1", the edit name is cleared.
                if ((tmpDeviceType == null) && (sourceName == prevSourceTypeName) || ((index == -1) && string.IsNullOrEmpty(sourceInfo.DetectedName)))
                {
                    FSLogger.Info("Original Source was selected:[" + sourceName + "] => Do NOT Set EditName");
                    sourceName = "";
                }

                FSLogger.Debug("Set Source Device Type - prev:[" + prevDeviceType + "]   new:[" + deviceType + "]");

                // The "none" comparison is case-sensitive. For example, previous "none" with index
                // 0 skips the write, while previous "none" with index 2, or any other previous
                // value, writes it.
                if (!(prevDeviceType.Equals("none")) || (index > 0))
                {
                    FSLogger.Debug("SetSourceDeviceType");
                    SourceList.SetSourceDeviceType(sourceNo, (int)newDeviceType, mbrIndex);
                }

                string prevSourceName;

                try
                {
                    prevSourceName = previousEditPayload["sourceName"];
                }
                catch (Exception e)
                {
                    FSLogger.Debug("No previous sourceName!!! : " + e.Message);
                    prevSourceName = "NONE";
                }

                FSLogger.Debug("Set Source Edit Name - prev:[" + prevSourceName + "]   new:[" + sourceName + "]");

                // The edit name is written on every path that reaches here, including an empty
                // name.
                SourceList.SetSourceEditName(sourceNo, sourceName, mbrIndex);

                // Stores the raw value, null when the device type was omitted, so the next list
                // rebuild carries it forward.
                previousSourceInfoList[sourceID].EditDeviceType = tmpDeviceType;
                return true;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return false;
            }
        }

        private bool _HasProviderSetting()
        {
            // A null value passes this check, but JObject.Parse then fails and the catch returns
            // false.
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.PRO_SETTING, out var proSetting);
            FSLogger.Info("ontv support setting : " + proSetting);

            if ((proSetting == "No") || (proSetting == ""))
            {
                return false;
            }

            try
            {
                FSLogger.Info("ontv support ");
                JObject jsonObject = JObject.Parse(proSetting);
                // Only the exact string "Yes" enables the setting. A missing strProSetting key
                // throws on ToString and returns false.
                string strProSetting = jsonObject["strProSetting"].ToString();
                if (strProSetting != "Yes")
                {
                    return false;
                }

                FSLogger.Info("ontv support ");
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return false;
            }

            FSLogger.Info("ontv support setting end");

            return true;
        }

        private bool _GetProviderSourceType(out SourceType sourceType)
        {
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MSO, out var mso);

            if ((mso == null) || (mso.Length == 0))
            {
                FSLogger.Error("mso config is unset!!!");
                sourceType = Manager.SourceType.Undefined;
                return false;
            }

            FSLogger.Info("mso config : " + mso);

            try
            {
                // For example,
                // {"config":{"str_additional_info_with_json_format":"{\"strMsoId\":\"a\",\"strTvSource\":\"HDMI2\"}"}}
                // gives HDMI2. A missing "config" or inner key throws and returns false with
                // Undefined.
                JObject msoConfig = JObject.Parse(mso);
                // The config holds JSON nested as a string, so it is parsed twice.
                JObject additionalInfoObj = JObject.Parse(msoConfig["config"]["str_additional_info_with_json_format"].ToString());

                if (additionalInfoObj == null)
                {
                    throw new Exception("Invalid additionalInfoObj");
                }

                // A missing strMsoId throws on ToString, and an empty one throws explicitly. Both
                // return false.
                string id = additionalInfoObj["strMsoId"].ToString();

                if (string.IsNullOrEmpty(id))
                {
                    throw new Exception("Invalid strMsoId");
                }

                string msoSrc = additionalInfoObj["strTvSource"].ToString();

                FSLogger.Info("Provider Source:[" + msoSrc + "]");

                // An unrecognised source name gives Undefined but still returns true. "AV" and
                // "COMP" map to the first input of each kind.
                switch (msoSrc)
                {
                    case "TV":
                        sourceType = Manager.SourceType.TV;
                        break;
                    case "HDMI1":
                        sourceType = Manager.SourceType.HDMI1;
                        break;
                    case "HDMI2":
                        sourceType = Manager.SourceType.HDMI2;
                        break;
                    case "HDMI3":
                        sourceType = Manager.SourceType.HDMI3;
                        break;
                    case "HDMI4":
                        sourceType = Manager.SourceType.HDMI4;
                        break;
                    case "AV":
                        sourceType = Manager.SourceType.AV1;
                        break;
                    case "COMP":
                        sourceType = Manager.SourceType.COMP1;
                        break;
                    default:
                        sourceType = Manager.SourceType.Undefined;
                        break;
                }

                return true;
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                sourceType = Manager.SourceType.Undefined;
                return false;
            }
        }

        /// <summary>
        /// On power on, refreshes the list and current source and re-arms preloading after 5
        /// seconds. Any other state disables preloading.
        /// </summary>
        void PowerManager.IListener.OnPowerChange(PowerManager.State current, PowerManager.State previous)
        {
            if (current == PowerManager.State.On)
            {
                FSLogger.Info($"Power State changed to ON");
                // Both refreshes are posted through FSEventManager, not run here, so this callback
                // returns without waiting for the refresh lock.
                _TryToUpdateSourceList();
                _TryToUpdateCurrentSource();

                // Goes through FlagSettingThread. If the 60-second startup timer still holds its
                // lock, this 5-second request is dropped.
                new Thread(() => FlagSettingThread(Delay.Delay5Sec)).Start();
            }
            else
            {
                myContentsPreloadReady = false;
            }
        }

        /// <summary>
        /// Reports on during startup so that startup events are not dropped. A missing power
        /// manager also counts as on.
        /// </summary>
        private bool IsPowerOn()
        {
            if (readyForUse != ReadyForUse.Done)
            {
                FSLogger.Error($"SourceManager State: [{readyForUse}] ==> Skip IsPowerOn()");
                return true;
            }

            // After Done, a null powerManager counts as on, as does the On state. Every other
            // state counts as off.
            return (powerManager == null) || (powerManager.PowerState() == PowerManager.State.On);
        }

        /// <summary>
        /// The ID is the type name plus a suffix: "/UniqueKey" for network and USB types, "/index"
        /// for AV, COMP and HDMI when the MBR index is 0 or more. For example "USB//mnt/a" or
        /// "HDMI1/2". Returns null on error.
        /// </summary>
        private string _GenerateSourceID(SourceInfo sourceInfo)
        {
            if (sourceInfo == null)
            {
                throw new NullReferenceException("sourceInfo is null");
            }

            try
            {
                // Starts from the enum name, for example "HDMI1" or "DLNA".
                string sourceID = sourceInfo.SourceType.ToString();

                switch (sourceInfo.SourceType)
                {
                    case Manager.SourceType.USB:
                    case Manager.SourceType.PTP:
                    case Manager.SourceType.DLNA:
                    case Manager.SourceType.RVU:
                    case Manager.SourceType.WIDI:
                        // String concatenation treats a null UniqueKey as empty, so a USB entry
                        // without a key gets the ID "USB/".
                        sourceID += ("/" + sourceInfo.UniqueKey);
                        break;
                    case Manager.SourceType.AV1:
                    case Manager.SourceType.AV2:
                    case Manager.SourceType.AV3:
                    case Manager.SourceType.COMP1:
                    case Manager.SourceType.COMP2:
                    case Manager.SourceType.COMP3:
                    case Manager.SourceType.HDMI1:
                    case Manager.SourceType.HDMI2:
                    case Manager.SourceType.HDMI3:
                    case Manager.SourceType.HDMI4:
                        // A negative index leaves the bare type name, for example "HDMI1". Two
                        // such entries of one type share an ID, and GetLatestSourceInfoList keeps
                        // the first.
                        if (sourceInfo.MbrActivityIndex >= 0)
                        {
                            // Convert.ToInt32 writes the index as a number, not its enum name.
                            sourceID += ("/" + Convert.ToInt32(sourceInfo.MbrActivityIndex));
                        }
                        break;
                    default:
                        break;
                }

                FSLogger.Debug("SourceID : " + sourceID);

                return sourceID;
            }
            catch (Exception e)
            {
                FSLogger.Error($"Error : {e}");
                return null;
            }
        }

        private void _TryToUpdateCurrentSource()
        {
            FSLogger.Debug($"_TryToUpdateCurrentSource");

            // The current-source event is tagged User and carries no extra data.
            FSEventManager.Send(OnCurrentSourceEventForMainThreadSwitching,
                new FSEventManager.Object(GetInstance(), CurrentSourceEventType.User, null as object));
        }

        private void _TryToUpdateSourceList()
        {
            FSLogger.Debug($"_TryToUpdateSourceList");

            // Posted, not run inline. It is used by the retry path, OnPowerChange and
            // NotifyNonDetectedRemovedSource.
            FSEventManager.Send(OnSourceChangeEventForMainThreadSwitching, new FSEventManager.Object(this, SourceChangeEventType.SourceList));
        }

        private void _ChangeSource(string sourceID, Tuple<string, string> resourceInfo = null)
        {
            FSLogger.Debug("ChangeSource called!!!");

            if (sourceID == null)
            {
                throw new NullReferenceException("sourceID is null");
            }

            // Needs Done, the last phase, unlike the getters that wait for Phase1. A source change
            // requested during startup blocks until the config listeners are registered.
            WaitForReady();

            try
            {
                // Unused; kept only as a local.
                string oldSourceID = lastSentCurrentSourceID;
                // An unknown ID throws KeyNotFoundException here. The catch only logs it, so the
                // caller gets no error and no change happens.
                string key_type = previousSourceInfoList[sourceID].SourceType.ToString();

                SourceChangeContext.ChangeSource(previousSourceInfoList[sourceID], resourceInfo);

                // Source IDs of the same type share a prefix, for example "HDMI1/0" and "HDMI1/1",
                // so the service type may not change. This forces a current-source update for that
                // case.
                if ((lastSentCurrentSourceID != sourceID) && sourceID.Contains(key_type))
                {
                    FSLogger.Error($"SourceID changed ({lastSentCurrentSourceID} -> {sourceID}) but Source Type is same ---> _TryToUpdateCurrentSource");
                    _TryToUpdateCurrentSource();
                }
            }
            catch (Exception e)
            {
                FSLogger.Error($"[{sourceID}] - Source Change Error : {e.Message} ");
            }
        }

        /// <summary>
        /// Category values not listed map to Undefined.
        /// </summary>
        private DeviceType ConvertSourceCategoryToDeviceType(SourceCategory sourceCategory)
        {
            // Starts as Undefined, so None, Invalid, OTT and any other unlisted category return
            // Undefined.
            var deviceType = DeviceType.Undefined;

            switch (sourceCategory)
            {
                case Manager.SourceCategory.CABLE_BOX:
                    deviceType = DeviceType.CableSTB;
                    break;
                case Manager.SourceCategory.GAME_CONSOLE:
                    deviceType = DeviceType.Game;
                    break;
                case Manager.SourceCategory.PC:
                    deviceType = DeviceType.PC;
                    break;
                case Manager.SourceCategory.DISC_PLAYER:
                    // Several device types fold into DISC_PLAYER, so the round trip loses detail.
                    // For example, BluRay gives DISC_PLAYER, which gives DVD.
                    deviceType = DeviceType.DVD;
                    break;
                case Manager.SourceCategory.HOME_THEATER:
                    deviceType = DeviceType.HTS;
                    break;
            }

            FSLogger.Debug($"SourceCategory:[{sourceCategory}] ----> DeviceType:[{deviceType}]");

            return deviceType;
        }

        /// <summary>
        /// Builds one fixed USB test entry per path and posts it as added or removed, bypassing the
        /// source-list diff.
        /// </summary>
        private void UsbListChanged(bool connected, List<string> usbList)
        {
            FSLogger.Debug("UsbListChanged called!!!");

            // Each path posts its own USBTest event carrying a single entry.
            foreach (var path in usbList)
            {
                FSLogger.Debug((connected == true) ? "Connected" :
                        "Disconnected[" + usbList.IndexOf(path).ToString() + "] mount path: " + path);

                SourceListChangedEventArgs args = new SourceListChangedEventArgs();
                SourceInfo info = new SourceInfo();

                info.SourceType = Manager.SourceType.USB;
                info.EditName = "Mass Storage Device";
                info.DetectedName = "";
                info.IconPath = "";
                info.LauncherFocusedIconPath = "";
                info.LauncherUnfocusedIconPath = "";
                // Every path gets the same UniqueKey and source ID; only UsbDevicePath differs
                // between the posted events.
                info.UniqueKey = "/opt/media/USBDriveAMass Storage Device";
                info.ConnectionState = false;
                info.PowerState = SourcePowerState.Unknown;
                info.MbrActivityIndex = SourceMbrActivityIndex.Invalid;
                info.UsbCalledApp = "Source";
                info.UsbDeviceType = "USB";
                info.UsbDeviceName = "Mass Storage Device";
                info.UsbVendorName = "USB";
                info.UsbDevicePath = path;

                // The ID equals what _GenerateSourceID would build for this entry: "USB" + "/" +
                // UniqueKey.
                args.sourceInfoList.Add("USB//opt/media/USBDriveAMass Storage Device", info);

                if (connected)
                {
                    args.addedList.Add("USB//opt/media/USBDriveAMass Storage Device");
                }
                else
                {
                    args.removedList.Add("USB//opt/media/USBDriveAMass Storage Device");
                }

                // USBTest skips the diff, so previousSourceInfoList and the latest lists stay as
                // they are. The handler sends these args, while cache saving and preloading ignore
                // this event type.
                FSEventManager.Send(OnSourceChangeEventForMainThreadSwitching, new FSEventManager.Object(this, SourceChangeEventType.USBTest, args));
            }
        }

        private static void _PrintSourceInfo(SourceInfo sourceInfo, bool internalCall = false)
        {
            if (sourceInfo == null)
            {
                throw new NullReferenceException("sourceInfo is null");
            }

            // The USB detail fields are printed only for USB entries; other types print an empty
            // line.
            var depth = sourceInfo.SourceType == Manager.SourceType.USB ?
                                "usb => [" + sourceInfo.UsbCalledApp + " | D:" + sourceInfo.UsbDeviceType + " | D:" + sourceInfo.UsbDeviceName + " | V:" + sourceInfo.UsbVendorName + " | M:" + sourceInfo.UsbDevicePath + "]"
                                :
                                "";

            // Shows "-" when there is no edit name or no icon is stored for it. Otherwise it shows
            // the icon kept for the current edit name.
            var edtn = (string.IsNullOrEmpty(sourceInfo.EditName) || !sourceInfo.EditIconPath.ContainsKey(sourceInfo.EditName)) ?
                                "-" : sourceInfo.EditIconPath[sourceInfo.EditName];

            FSLogger.Debug($"PSI - Internal:[{internalCall}]\n" +
                          $"PSI  [S:{sourceInfo.SourceType} | I:{sourceInfo.MbrActivityIndex}], [E:{sourceInfo.EditName} | D:{sourceInfo.DetectedName}],\n" +
                          "PSI      [CI:" + sourceInfo.IconPath + " | OI:" + sourceInfo.OrgIconPath + "],\n" +
                          "PSI        [EI:" + edtn + "],\n" +
                          "PSI      [LFI:" + sourceInfo.LauncherFocusedIconPath + " | LUFI:" + sourceInfo.LauncherUnfocusedIconPath + "],\n" +
                          $"PSI      [U:{sourceInfo.UniqueKey}], [C:{sourceInfo.ConnectionState} | P:{sourceInfo.PowerState}], [{sourceInfo.Conditions.ToString()}], [SC:{sourceInfo.SourceCategory}], [EDT:{sourceInfo.EditDeviceType}], [AM:{sourceInfo.MbrActivityMode}]\n" +
                          "PSI      " + depth);
        }

        private static void _PrintSourceInfoList(Dictionary<string, SourceInfo> sourceInfoList, bool internalCall = false)
        {
            if (sourceInfoList == null)
            {
                throw new NullReferenceException("sourceInfoList is null");
            }

            FSLogger.Debug("SourceInfoList Count : " + sourceInfoList.Count);

            foreach (KeyValuePair<string, SourceInfo> kvp in sourceInfoList)
            {
                FSLogger.Debug("SourceID : " + kvp.Key);

                _PrintSourceInfo(kvp.Value, internalCall);
            }
        }

        private void PrintSourceListChangedEventArgs(SourceListChangedEventArgs args)
        {
            FSLogger.Debug("PrintSourceListChangedEventArgs");

            _PrintSourceInfoList(args.sourceInfoList, true);

            FSLogger.Debug("  AddedList : " + args.addedList.Count);
            foreach (var item in args.addedList)
            {
                FSLogger.Debug("    SourceID : " + item);
            }

            FSLogger.Debug("  RemovedList : " + args.removedList.Count);
            foreach (var item in args.removedList)
            {
                FSLogger.Debug("    SourceID : " + item);
            }

            FSLogger.Debug("  ModifiedList : " + args.modifiedList.Count);
            foreach (var item in args.modifiedList)
            {
                FSLogger.Debug("    SourceID : " + item);
            }
        }

        /// <summary>
        /// Native callback. Handles the refresh on the calling thread instead of posting it;
        /// Unknown events and events while power is off are ignored.
        /// </summary>
        private static void DelegateSourceListChanged(SourceChangedEventType eventType, IntPtr userData)
        {
            FSLogger.Debug("SourceChangedEventType : " + eventType.ToString());

            // Invalid events return before the power check and before any lock is taken.
            if (eventType == SourceChangedEventType.invalid)
                return;

            // Before Done, IsPowerOn reports on, so native events during startup are handled.
            if (!GetInstance().IsPowerOn())
            {
                FSLogger.Error("POWER OFF ==> Cannot update SourceList!!!");
                return;
            }

            // Runs on the native thread. It can wait up to 500 ms for the refresh lock and, on
            // timeout, returns after setting the retry flag.
            OnSourceChangeEventForMainThreadSwitching(new FSEventManager.Object(GetInstance(), SourceChangeEventType.SourceList));
        }

        /// <summary>
        /// Serialises list refreshes with a 500 ms wait. On timeout it flags a retry, which the
        /// running refresh queues before it exits.
        /// </summary>
        private static void OnSourceChangeEventForMainThreadSwitching(FSEventManager.Object context)
        {
            // Checked before the lock, so refreshes while power is off are dropped, not retried.
            // OnPowerChange posts a new refresh when power returns on.
            if (!GetInstance().IsPowerOn())
            {
                FSLogger.Error("POWER OFF ==> Cannot update SourceList!!!");
                return;
            }

            // A caller that waits longer than 500 ms gives up and sets the retry flag instead of
            // blocking.
            if (Monitor.TryEnter(lockForOnSourceChangeEvent, TimeSpan.FromMilliseconds(500)))
            {
                try
                {
                    using (new CheckTime($"OnSourceChangeEventForMainThreadSwitching"))
                    {
                        FSLogger.Debug("OnSourceChangeEvent");

                        // param[0] is always the event type. param[1] carries the cached map for
                        // Cache and prebuilt args for USBTest. SourceList events carry nothing,
                        // and the list is fetched here.
                        var type = (SourceChangeEventType)context.param[0];
                        FSLogger.Debug("ESourceChangeEvent from : " + type.ToString());
                        // userdata is the SourceManager instance passed by the sender; the handler
                        // is static and works through it.
                        var mgr = (SourceManager)context.userdata;

                        SourceListChangedEventArgs slcea = null;
                        bool send = false;
                        bool update = false;

                        switch (type)
                        {
                            case SourceChangeEventType.Cache:
                                var cachedList = (Dictionary<string, SourceInfo>)context.param[1];

                                foreach (var item in cachedList)
                                {
                                    // For workaround of DLNA icon disappearance issue.
                                    if (item.Value.SourceType == Manager.SourceType.DLNA)
                                        item.Value.IconPath = null;
                                }

                                // The cache diff leaves send and update false, so it only replaces
                                // previousSourceInfoList and the latest lists.
                                mgr.MakeSourceListChangedEventArgs(cachedList, out slcea);
                                break;
                            case SourceChangeEventType.SourceList:
                                mgr.GetLatestSourceInfoList(out var latestSourceInfoList);

                                // A null list means the service was not ready or the query failed.
                                // slcea stays null, nothing is sent, and previousSourceInfoList
                                // keeps its entries.
                                if (latestSourceInfoList == null)
                                {
                                    break;
                                }
                                else
                                {
                                    mgr.MakeSourceListChangedEventArgs(latestSourceInfoList, out slcea);
                                    // Only a live list refresh updates the current source; a cache
                                    // replay does not send to listeners.
                                    send = true;
                                    update = true;
                                }

                                break;
                            case SourceChangeEventType.USBTest:
                                // USB args arrive prebuilt. update stays false, so no
                                // current-source update follows.
                                slcea = (SourceListChangedEventArgs)context.param[1];
                                send = true;
                                break;
                        }

                        var hasData = false;
                        if (slcea != null)
                        {
                            mgr.PrintSourceListChangedEventArgs(slcea);
                            // A diff with nothing added, removed, modified or MBR-changed sends
                            // nothing and skips saving and preloading.
                            hasData = (slcea.addedList.Count > 0) || (slcea.removedList.Count > 0) || (slcea.modifiedList.Count > 0) || (slcea.mbrChangedList.Count > 0);
                        }

                        if (hasData)
                        {
                            FSLogger.Error($"Need to Send [A:{slcea.addedList.Count}|R:{slcea.removedList.Count}|M:{slcea.modifiedList.Count}|MC:{slcea.mbrChangedList.Count}]");

                            if (send)
                            {
                                mgr.SendSourceListChangedEvent(slcea);
                            }

                            if (update)
                            {
                                mgr.TryToUpdateCurrentSource();
                            }

                            // SaveSourceCache and TryToPreloadMyContents run only when hasData is
                            // true, and both ignore types other than SourceList.
                            mgr.SaveSourceCache(type);

                            mgr.TryToPreloadMyContents(type);
                        }
                        else
                        {
                            FSLogger.Error($"No Change - Do NOT Send");
                        }

                        // Checked only while holding the lock, after this refresh's own work. A
                        // request that timed out during this run is replayed as one posted
                        // SourceList refresh.
                        if (retryOnSourceChangeEvent)
                        {
                            mgr._TryToUpdateSourceList();
                            retryOnSourceChangeEvent = false;
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(lockForOnSourceChangeEvent);
                }
            }
            else
            {
                FSLogger.Error("Already processing... SKIP");
                retryOnSourceChangeEvent = true;
            }
        }

        /// <summary>
        /// The order of these values matters: WaitForReady and every readiness check compare with
        /// &lt; against them.
        /// </summary>
        private enum ReadyForUse
        {
            Init = 0,
            Phase1,
            Phase2,
            Done,
        }

        /// <summary>
        /// Decides what a refresh does. Cache diffs only; SourceList sends, updates the current
        /// source, saves and may preload; USBTest only sends.
        /// </summary>
        private enum SourceChangeEventType
        {
            Cache,
            SourceList,
            USBTest,
        }

        /// <summary>
        /// Builds a fresh source map from the platform list, skipping disconnected entries. For
        /// HDMI it links a new entry to a previous ID whose MBR index changed. Returns null when
        /// the service is not ready or the query fails.
        /// </summary>
        private void GetLatestSourceInfoList(out Dictionary<string, SourceInfo> sourceInfoList)
        {
            Dictionary<string, SourceInfo> newSourceInfoList = new Dictionary<string, SourceInfo>();
            List<SourceItem> sourceList;
            // Old HDMI IDs already linked to a new entry in this pass. It keeps each old ID from
            // being claimed twice.
            List<string> mbrChangedSourceIDs = new List<string>();

            try
            {
                // A service that is not ready is treated like a failed query, and the out list is
                // null.
                if (!IsSourceServiceReady())
                {
                    throw new Exception("Source Serivce is not ready yet!!! ===> ABNORMAL OPERATION!!!");
                }

                using (new CheckDeadlock("SourceList.GetSourceList"))
                {
                    SourceList.GetSourceList(out sourceList);

                    if (sourceList == null)
                    {
                        throw new InvalidOperationException("GetSourceList returns NULL");
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                sourceInfoList = null;
                return;
            }

            FSLogger.Error($"SourceList: [{sourceList.Count}]");

            // Counts entries per HDMI port. More than one means a device behind another device on
            // the same port.
            var hdmis = new Dictionary<SourceType, int>()
            {
                { Manager.SourceType.HDMI1, 0 },
                { Manager.SourceType.HDMI2, 0 },
                { Manager.SourceType.HDMI3, 0 },
                { Manager.SourceType.HDMI4, 0 },
            };

            foreach (var si in sourceList)
            {
                // CONNECTED STATE  DETECT_NAME  EDIT_NAME ICON_IMAGE  LAUNCHER_FOCUSED_ICON  LAUNCHER_UNFOCUSED_ICON  MBR INDEX  POWER_STATE  SOURCE UNIQUE KEY
                FSLogger.Error($"SLI  [CS:{si.connectionState}|DN:{si.detectedName}|EN:{si.editName}|IP:{si.iconPath}|LIP:{si.launcherFocusedIconPath}|LUIP:{si.launcherUnfocusedIconPath}|MAI:{si.mbrActivityIndex}|PS:{si.powerState}|ST:{si.sourceType}|UK:{si.uniqueKey}]");

                var type = (SourceType)(si.sourceType);

                switch (type)
                {
                    case Manager.SourceType.HDMI1:
                    case Manager.SourceType.HDMI2:
                    case Manager.SourceType.HDMI3:
                    case Manager.SourceType.HDMI4:
                        // Disconnected entries are counted too, because this loop runs before the
                        // connection filter below.
                        hdmis[type]++;
                        break;
                }
            }

            foreach (var dev in hdmis)
            {
                if (dev.Value > 1)
                {
                    FSLogger.Error($"{dev.Key} is 2nd depth device");
                }
            }

            foreach (var item in sourceList)
            {
                SourceInfo sourceInfo;

                // Null items are skipped.
                if(item == null)
                {
                    continue;
                }

                // Disconnected entries are left out of the new map. A device that reports
                // disconnected therefore appears as removed in the next diff.
                if (item.connectionState == false)
                {
                    FSLogger.Error($"SKIP -- [CS:{item.connectionState}|DN:{item.detectedName}|EN:{item.editName}|IP:{item.iconPath}|LIP:{item.launcherFocusedIconPath}|LUIP:{item.launcherUnfocusedIconPath}|MAI:{item.mbrActivityIndex}|PS:{item.powerState}|ST:{item.sourceType}|UK:{item.uniqueKey}]");
                    continue;
                }

                // SetupSourceInfo
                sourceInfo = new SourceInfo();
                sourceInfo.SourceType = (SourceType)item.sourceType;
                // Empty strings become null, so later tests such as EditName?.Length > 0 and
                // DetectedName != null treat an empty value and a missing one alike.
                sourceInfo.EditName = (item.editName?.Length > 0) ? item.editName : null;
                sourceInfo.DetectedName = (item.detectedName?.Length > 0) ? item.detectedName : null;
                sourceInfo.IconPath = (item.iconPath?.Length > 0) ? item.iconPath : null;
                sourceInfo.LauncherFocusedIconPath = (item.launcherFocusedIconPath?.Length > 0) ? item.launcherFocusedIconPath : null;
                sourceInfo.LauncherUnfocusedIconPath = (item.launcherUnfocusedIconPath?.Length > 0) ? item.launcherUnfocusedIconPath : null;
                sourceInfo.UniqueKey = (item.uniqueKey?.Length > 0) ? item.uniqueKey : null;
                sourceInfo.ConnectionState = item.connectionState;
                sourceInfo.PowerState = (SourcePowerState)item.powerState;
                sourceInfo.MbrActivityIndex = (SourceMbrActivityIndex)item.mbrActivityIndex;

                switch (sourceInfo.SourceType)
                {
                    case Manager.SourceType.AV1:
                    case Manager.SourceType.AV2:
                    case Manager.SourceType.AV3:
                    case Manager.SourceType.COMP1:
                    case Manager.SourceType.COMP2:
                    case Manager.SourceType.COMP3:
                        if (sourceInfo.MbrActivityIndex != SourceMbrActivityIndex.Invalid)
                        {
                            sourceInfo.Conditions |= SourceCondition.Mbr;
                        }

                        // For example, detected "X" with edit name "Y" is Edited. An edit name
                        // equal to the detected name is not Edited but qualifies for BrandLogo
                        // below.
                        if ((sourceInfo.EditName?.Length > 0) && (sourceInfo.EditName != sourceInfo.DetectedName))
                        {
                            FSLogger.Info($"  {sourceInfo.SourceType} has been edited! - {sourceInfo.EditName}");
                            sourceInfo.Conditions |= SourceCondition.Edited;
                        }

                        // BrandLogo needs a detected name plus either an edit name equal to it or
                        // both launcher icons set.
                        if ((sourceInfo.DetectedName != null ) &&
                        ((sourceInfo.DetectedName == sourceInfo.EditName) ||
                        (!string.IsNullOrEmpty(sourceInfo.LauncherFocusedIconPath) && !string.IsNullOrEmpty(sourceInfo.LauncherUnfocusedIconPath))))
                        {
                            sourceInfo.Conditions |= SourceCondition.BrandLogo;
                        }

                        // Before Done, both calls return the fields of this new SourceInfo, which
                        // are still its initial values, not the previous entry's values.
                        sourceInfo.SourceCategory = _SourceCategory(sourceInfo);
                        sourceInfo.MbrActivityMode = _MbrActivityMode(sourceInfo);
                        break;
                    case Manager.SourceType.HDMI1:
                    case Manager.SourceType.HDMI2:
                    case Manager.SourceType.HDMI3:
                    case Manager.SourceType.HDMI4:

                        // Only an exact match with Globals.ULTRA_HD_BD_WITH_FUNCTIONS sets
                        // UltraHD.
                        if (sourceInfo.DetectedName == Globals.ULTRA_HD_BD_WITH_FUNCTIONS)
                        {
                            sourceInfo.Conditions |= SourceCondition.UltraHD;
                        }

                        if (sourceInfo.MbrActivityIndex!= SourceMbrActivityIndex.Invalid)
                        {
                            sourceInfo.Conditions |= SourceCondition.Mbr;
                        }

                        if ((sourceInfo.EditName != null) && (sourceInfo.EditName.Length > 0) && (sourceInfo.EditName != sourceInfo.DetectedName))
                        {
                            sourceInfo.Conditions |= SourceCondition.Edited;
                        }

                        if ((sourceInfo.DetectedName != null) &&
                        ((sourceInfo.DetectedName == sourceInfo.EditName) ||
                        (!string.IsNullOrEmpty(sourceInfo.LauncherFocusedIconPath) && !string.IsNullOrEmpty(sourceInfo.LauncherUnfocusedIconPath))))
                        {
                            sourceInfo.Conditions |= SourceCondition.BrandLogo;
                        }

                        // Looks for the previous HDMI entry this one replaces. Entries already
                        // matched or already rebuilt are skipped, so each old ID maps to one new
                        // ID at most.
                        foreach (var kvp in previousSourceInfoList.Where(kvp => kvp.Key.Contains("HDMI")))
                        {
                            // The search follows previousSourceInfoList's enumeration order. It
                            // stops at the first old entry that Globals reports as MBR-changed or
                            // the same.
                            if (mbrChangedSourceIDs.Contains(kvp.Key))
                            {
                                FSLogger.Info("[" + kvp.Key + "] exists in mbrChangedSourceIDs");
                                continue;
                            }

                            // An old ID already rebuilt in this pass still exists under that ID,
                            // so it is not treated as moved.
                            if (newSourceInfoList.ContainsKey(kvp.Key))
                            {
                                FSLogger.Info("[" + kvp.Key + "] exists in newSourceInfoList");
                                continue;
                            }

                            // A second-depth device without an MBR index is never linked to an old
                            // entry.
                            if ((hdmis[sourceInfo.SourceType] > 1) && (sourceInfo.MbrActivityIndex == SourceMbrActivityIndex.Invalid))
                            {
                                FSLogger.Info($"Second Depth Device : [{sourceInfo.SourceType}|{sourceInfo.MbrActivityIndex}] ==> SKIP");
                                break;
                            }

                            // The new entry records the old ID in ExtraPreSourceID and gets
                            // MbrChanged. MakeSourceListChangedEventArgs reads both to report the
                            // move.
                            if (Globals.IsMbrChanged(kvp.Value, sourceInfo))
                            {
                                sourceInfo.ExtraPreSourceID = kvp.Key;
                                sourceInfo.Conditions |= SourceCondition.MbrChanged;
                                FSLogger.Debug($"FOUND - [{sourceInfo.SourceType}|{Convert.ToInt32(kvp.Value.MbrActivityIndex)}|{sourceInfo.EditName}|{sourceInfo.DetectedName}] ==>> [-|{Convert.ToInt32(sourceInfo.MbrActivityIndex)}|-|-]");
                                mbrChangedSourceIDs.Add(kvp.Key);
                                break;
                            }

                            // A matching old entry ends the search without linking, so the new
                            // entry keeps its own ID history.
                            if (Globals.IsSameMbr(kvp.Value, sourceInfo))
                            {
                                FSLogger.Info("[" + kvp.Key + "] is same");
                                break;
                            }
                        }

                        sourceInfo.SourceCategory = _SourceCategory(sourceInfo);
                        sourceInfo.MbrActivityMode = _MbrActivityMode(sourceInfo);
                        break;
                    case Manager.SourceType.USB:
                        USBData usbData;
                        using (new CheckDeadlock("SourceList.GetUsbData"))
                        {
                            try
                            {
                                // Looked up by the platform's raw unique key, before empty strings
                                // are normalised.
                                SourceList.GetUsbData(item.uniqueKey, out usbData);
                            }
                            catch (Exception e)
                            {
                                FSLogger.Error("Error: SourceList.GetUsbData [" + e.Message + "]");
                                // On failure the USB fields stay unset, but the entry is still
                                // added.
                                break;
                            }
                        }

                        sourceInfo.UsbCalledApp = (usbData.calledApp?.Length > 0) ? usbData.calledApp : null;
                        sourceInfo.UsbDeviceType = (usbData.deviceType?.Length > 0) ? usbData.deviceType : null;
                        sourceInfo.UsbDeviceName = (usbData.deviceName?.Length > 0) ? usbData.deviceName : null;
                        sourceInfo.UsbVendorName = (usbData.vendorName?.Length > 0) ? usbData.vendorName : null;
                        sourceInfo.UsbDevicePath = (usbData.devicePath?.Length > 0) ? usbData.devicePath : null;

                        FSLogger.Error("SLI    [DN:" + sourceInfo.UsbDeviceName + "|VN:" + sourceInfo.UsbVendorName + "|DP:" + sourceInfo.UsbDevicePath + "]");
                        break;
                    case Manager.SourceType.DLNA:

                        // Workaround - DLNA does not have a Icon
                        if (!string.IsNullOrEmpty(sourceInfo.IconPath))
                        {
                            try
                            {
                                FileInfo fi = new FileInfo(sourceInfo.IconPath);

                                // An icon path to a missing or empty file is cleared so that the
                                // default icon is used.
                                if (!fi.Exists || !(fi.Length > 0))
                                {
                                    throw new FileNotFoundException("Cannot find " + sourceInfo.IconPath);
                                }
                            }
                            catch (Exception e)
                            {
                                sourceInfo.IconPath = null;
                                FSLogger.Error("Use Default Icon --> Exception: " + e.Message);
                            }
                        }
                        break;
                    default:
                        break;
                }

                string generatedSourceID = null;

                try
                {
                    // A null or empty ID, or an exception, drops this entry from the new map.
                    generatedSourceID = GenerateSourceID(sourceInfo);
                    if (String.IsNullOrEmpty(generatedSourceID))
                    {
                        FSLogger.Error("Cannot get SourceID");
                        continue;
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error("Cannot get SourceID : " + e.Message);
                    continue;
                }

                // Whether the same ID existed before. This decides whether edit icons and the edit
                // device type are carried forward.
                bool existOldSource = previousSourceInfoList.ContainsKey(generatedSourceID);

                // EditIcon
                if ((sourceInfo.Conditions & SourceCondition.Edited) == SourceCondition.Edited && existOldSource)
                {
                    // Keeps the icon from before the first edit as OrgIconPath. For example, on
                    // the first rename to "Y", EditIconPath gets {"Y": current IconPath}, and
                    // later refreshes reuse that stored path.
                    sourceInfo.OrgIconPath = previousSourceInfoList[generatedSourceID].OrgIconPath;

                    if (previousSourceInfoList[generatedSourceID].EditIconPath.ContainsKey(sourceInfo.EditName))
                    {
                        sourceInfo.EditIconPath.Add(sourceInfo.EditName, previousSourceInfoList[generatedSourceID].EditIconPath[sourceInfo.EditName]);
                    }
                    else
                    {
                        sourceInfo.EditIconPath.Add(sourceInfo.EditName, sourceInfo.IconPath);
                    }
                }
                else
                {
                    // A new or unedited entry takes its current icon as the original and keeps no
                    // edit icons.
                    sourceInfo.OrgIconPath = sourceInfo.IconPath;
                    sourceInfo.EditIconPath.Clear();
                }

                // EditDeviceType
                if (existOldSource)
                {
                    // Carries forward the device type stored by _SetEditInfoToSourceList, which is
                    // otherwise not kept between refreshes.
                    sourceInfo.EditDeviceType = previousSourceInfoList[generatedSourceID].EditDeviceType;
                }

                foreach (var item2 in sourceInfo.EditIconPath)
                {
                    FSLogger.Debug("EDT NEW----- [" + item2.Key + "|" + item2.Value + "]");
                }

                if (existOldSource)
                {
                    foreach (var item2 in previousSourceInfoList[generatedSourceID].EditIconPath)
                    {
                        FSLogger.Debug("EDT OLD----- [" + item2.Key + "|" + item2.Value + "]");
                    }
                }

                // Adding a duplicate ID throws; the catch keeps the first entry.
                try
                {
                    newSourceInfoList.Add(generatedSourceID, sourceInfo);
                }
                catch (Exception e)
                {
                    FSLogger.Debug($"Exception: {e}");
                }
            }

            sourceInfoList = newSourceInfoList;
        }

        // Diff two source list.
        private void MakeSourceListChangedEventArgs(Dictionary<string, SourceInfo> latestSourceInfoList, out SourceListChangedEventArgs args)
        {
            // Keys are copied into lists. Except, used below, gives set differences in the order
            // of its first list.
            var latestList = new List<string>(latestSourceInfoList.Keys);
            foreach (var item in latestList)
                FSLogger.Debug("Latest SourceID : " + item);

            var prevList = new List<string>(previousSourceInfoList.Keys);
            foreach (var item in prevList)
                FSLogger.Debug("Previous SourceID : " + item);

            // Removed
            var removedList = prevList.Except(latestList).ToList();

            FSLogger.Debug("RemovedList : " + removedList.Count);

            foreach (var item in removedList)
                FSLogger.Debug("  Removed SourceID : " + item);

            // Added
            var addedList = latestList.Except(prevList).ToList();

            FSLogger.Debug("AddedList : " + addedList.Count);

            foreach (var item in addedList)
                FSLogger.Debug("  Added SourceID : " + item);

            // Modified

            var modifiedList = new List<string>();

            // rest holds the IDs present both before and now. Only these are compared for content
            // changes.
            var rest = latestList.Except(addedList).ToList();

            FSLogger.Debug("Legacy List : " + rest.Count);

            foreach (var item in rest)
            {
                // Relies on SourceInfo.Equals comparing content; reference equality would mark
                // every entry as modified.
                if (latestSourceInfoList[item].Equals(previousSourceInfoList[item]))
                {
                    FSLogger.Debug("  No Change - SourceID : " + item);
                    continue;
                }

                FSLogger.Debug("  Modified - SourceID : " + item);
                modifiedList.Add(item);
            }

            // Check MBR change
            var mbrChangedList = new Dictionary<string, string>();

            try
            {
                // Picks the new entries that GetLatestSourceInfoList linked to an old ID.
                var mbrChangedIDs = latestSourceInfoList.Where(kvp => (kvp.Value.Conditions & SourceCondition.MbrChanged) == SourceCondition.MbrChanged).Select(kvp => kvp.Key).ToList();

                if (mbrChangedIDs.Count > 0)
                {
                    FSLogger.Debug($"MbrChanged List exists --- Count:[{mbrChangedIDs.Count}]");

                    var tmpList = new List<string>();

                    foreach (var id in mbrChangedIDs)
                    {
                        // ExtraPreSourceID is the old ID this new entry replaced.
                        var changed = latestSourceInfoList[id].ExtraPreSourceID;

                        tmpList.Add(changed);

                        FSLogger.Debug("  Old:[" + changed + "] --->>> New:[" + id + "]");

                        // Throws if two new entries claim the same old ID; the catch then leaves
                        // the MBR lists partly built.
                        mbrChangedList.Add(changed, id);
                    }

                    foreach (var id in mbrChangedIDs)
                    {
                        if (previousSourceInfoList.ContainsKey(id) && !mbrChangedList.ContainsKey(id))
                        {
                            FSLogger.Info("[" + id + "] should be removed!");
                            removedList.Add(id);
                            modifiedList.Remove(id);
                        }
                    }

                    // Old IDs of moves are not reported as removed.
                    removedList = removedList.Except(tmpList).ToList();

                    foreach (var item in removedList)
                    {
                        FSLogger.Debug("  -- Removed SourceID : " + item);
                    }

                    // New IDs of moves are not reported as added either.
                    addedList = addedList.Except(mbrChangedIDs).ToList();

                    foreach (var item in addedList)
                    {
                        FSLogger.Debug("  ++ Added SourceID : " + item);
                    }

                    // Instead, moves are reported as modified, and Distinct drops repeats. For
                    // example, previous {HDMI1/0} and new {HDMI1/1 linked from HDMI1/0} give
                    // removed [], added [], modified [HDMI1/1] and mbrChanged {HDMI1/0: HDMI1/1}.
                    modifiedList.AddRange(mbrChangedIDs);

                    foreach (var item in modifiedList)
                    {
                        FSLogger.Debug("  ** Modified SourceID : " + item);
                    }

                    modifiedList = modifiedList.Distinct().ToList();

                    foreach (var item in modifiedList)
                    {
                        FSLogger.Debug("  **** Modified SourceID : " + item);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Debug($"Exception: {e}");
            }

            // Reset info
            previousSourceInfoList = latestSourceInfoList;

            // IDs queried but missing are reported as removed once, then forgotten.
            if (notDetectedRemovedList.Count > 0)
            {
                // Empty IDs in the queue are skipped.
                foreach(var id in notDetectedRemovedList)
                {
                    if(string.IsNullOrEmpty(id))
                    {
                        continue;
                    }

                    // An ID already present in any list of this diff is not added again, so it is
                    // never reported twice.
                    if (addedList.Contains(id) || removedList.Contains(id) || modifiedList.Contains(id) || mbrChangedList.ContainsKey(id) || mbrChangedList.ContainsValue(id))
                    {
                        continue;
                    }

                    FSLogger.Error("Cannot find [" + id + "] from all lists ==> remove");
                    removedList.Add(id);
                }

                // The queue is emptied after every diff that had entries, whether or not any were
                // reported.
                notDetectedRemovedList.Clear();
            }

            // The getters return these objects, the same ones placed in the args below.
            latestAddedList = addedList;
            latestRemovedList = removedList;
            latestModifiedList = modifiedList;
            latestMbrChangedList = mbrChangedList;

            // sourceInfoList in the args is the new map, which is now also previousSourceInfoList.
            args = new SourceListChangedEventArgs() { sourceInfoList = latestSourceInfoList, addedList = addedList, removedList = removedList, modifiedList = modifiedList, mbrChangedList = mbrChangedList };
        }

        /// <summary>
        /// Preloads only after live refreshes that add a USB, PTP or DLNA source, and only once the
        /// delay has passed.
        /// </summary>
        private void TryToPreloadMyContents(SourceChangeEventType from)
        {
            // The flag is false until the startup delay ends and after any power state other than
            // On.
            if (!myContentsPreloadReady)
            {
                FSLogger.Info("Not ready to preload MyContents.");
                return;
            }

            FSLogger.Debug($"TryToPreloadMyContents - from:[{from}]");

            if (from == SourceChangeEventType.SourceList)
            {
                // A substring test on the ID. For example, an added "DLNA/x" or "USB//mnt/a"
                // starts a preload, while "HDMI1/0" does not.
                if (latestAddedList.Any(id => sourceTypesForMyContentsPreloading.Any(source => id.Contains(source))))
                {
                    FSLogger.Debug($"Start OnPreloadMyContents");

                    // Runs on its own thread, so the memory check and app launch happen outside
                    // the refresh lock.
                    new Thread(OnPreloadMyContents).Start();
                }
            }
        }

        private static void OnPreloadMyContents()
        {
            FSLogger.Debug("OnPreloadMyContents Thread");

            // The memory size comes from config as a raw int and is cast to SystemInfoDdrE for the
            // comparison below.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DdrMemorySize, out var SystemInfodDdrEIntVal);

            var SystemInfodDdrEVal = (SystemInfoDdrE)SystemInfodDdrEIntVal;

            // Devices under 1 GB of memory never preload.
            if (SystemInfodDdrEVal < SystemInfoDdrE.Size1Gb)
            {
                FSLogger.Debug($"Do not preload ddrMemorySize: {SystemInfodDdrEIntVal}|{SystemInfodDdrEVal.ToString()}");
                return;
            }

            // Launches only when the app is not already running, passing preloading=true.
            bool IsRunning = CommonApp.IsRunning("com.quavilor.tv.mycontents");
            if (!IsRunning)
            {
                FSLogger.Debug("Preloading...");

                var extra = new Dictionary<string, string>
                {
                    { "preloading", "true" },
                };

                AppLauncher.LaunchApp("com.quavilor.tv.mycontents", extra, false);
            }
        }

        /// <summary>
        /// Queues async handlers first, then calls sync handlers inline. A power-off check between
        /// handlers can stop delivery part way through.
        /// </summary>
        private void SendSourceListChangedEvent(SourceListChangedEventArgs e)
        {
            // Checked before collecting handlers, and again before each delivery below.
            if (!GetInstance().IsPowerOn())
            {
                FSLogger.Error("POWER OFF ==> DO NOT SEND Update Event!!!");
                return;
            }

            using (new CheckDeadlock("SendSourceListChangedEvent"))
            {
                // asyncEventHandlerList is to keep objects from being discarded.
                List<SourceListChangedEvent> asyncEventHandlerList = new List<SourceListChangedEvent>();
                List<SourceListChangedEvent> syncEventHandlerList = new List<SourceListChangedEvent>();

                // Handlers are collected under the lock and called after it is released, so the
                // lock is not held while handlers run.
                lock (lockForSourceListChagnedEvent)
                {
                    foreach(var item in sourceListChangedSyncEventHandler)
                    {
                        // A handler whose target has been collected yields null and is skipped.
                        item.TryGetTarget(out var target);
                        if (target != null)
                        {
                            syncEventHandlerList.Add(target);
                        }
                    }

                    foreach (var item in sourceListChangedAsyncEventHandler)
                    {
                        item.TryGetTarget(out var target);
                        if (target != null)
                        {
                            asyncEventHandlerList.Add(target);
                        }
                    }
                }

                // Async handlers are posted before any sync handler runs.
                foreach (var syncFunc in asyncEventHandlerList)
                {
                    if (!GetInstance().IsPowerOn())
                    {
                        FSLogger.Error("POWER OFF ==> DO NOT SEND Update Event!!!");
                        return;
                    }

                    // Each post carries the handler in param[0] and the args in param[1]. The
                    // lambda checks the type before calling it with this instance as sender.
                    FSEventManager.Send((context) =>
                    {
                        if (context.param[0] is SourceListChangedEvent eventCallback)
                        {
                            eventCallback(context.userdata, context.param[1] as SourceListChangedEventArgs);
                        }
                    }, new FSEventManager.Object(this, syncFunc, e));
                }

                using (new CheckTime("Sync:SendSourceListChangedEvent"))
                {
                    foreach (var func in syncEventHandlerList)
                    {
                        if (!GetInstance().IsPowerOn())
                        {
                            FSLogger.Error("POWER OFF ==> DO NOT SEND Update Event!!!");
                            return;
                        }

                        // Sync handlers run on the refresh thread while the static refresh lock is
                        // held. A slow handler makes other refreshes time out after 500 ms and set
                        // the retry flag.
                        func(this, e);
                    }
                }
            }
        }

        /// <summary>
        /// Records an unknown ID once and triggers a list refresh that will report it as removed.
        /// </summary>
        private void NotifyNonDetectedRemovedSource(string sourceID)
        {
            if(string.IsNullOrEmpty(sourceID))
            {
                return;
            }

            // A duplicate ID returns without triggering another refresh.
            if(notDetectedRemovedList.Contains(sourceID))
            {
                return;
            }

            FSLogger.Error("Add [" + sourceID + "] to notDetectedRemovedList");
            // The next MakeSourceListChangedEventArgs reads and clears this queue.
            notDetectedRemovedList.Add(sourceID);

            // The posted refresh produces the diff that reports the queued ID as removed, unless
            // that diff already lists it.
            _TryToUpdateSourceList();
        }
    }
}
