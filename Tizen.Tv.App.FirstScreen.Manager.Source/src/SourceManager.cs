/*
 * Singleton that keeps the TV's list of input sources and tells subscribers about list and
 * current-source changes. Construction starts InitializingThread, which loads the cached list,
 * registers for SourceList and config notifications, and advances readyForUse through Init,
 * Phase1, Phase2 and Done; most getters call WaitForReady to block until the phase they need. List
 * changes flow from DelegateSourceListChanged or update requests into
 * OnSourceChangeEventForMainThreadSwitching. That handler builds a fresh dictionary with
 * GetLatestSourceInfoList, diffs it against previousSourceInfoList in
 * MakeSourceListChangedEventArgs, and publishes the added, removed, modified and MBR-changed IDs
 * to weakly held sync and async handlers. Power state gates publishing, and a delayed flag gates
 * preloading an app when USB, PTP or DLNA sources appear.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Threading;

using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.API;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Service.SourceList;
using Tizen.TV.System;
using Tizen.TV.System.Mbr;
using Tizen.TV.System.Hdmicec;
using Tizen.TV.System.Framework;
using Tizen.TV.System.Framework.Lwipc;

using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;
using Config = Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter;
using Util = Tizen.Tv.App.FirstScreen.Common.Util;
using EventManager = Tizen.Tv.App.FirstScreen.Common.EventManager;
using AppLauncher = Tizen.Tv.App.FirstScreen.Common.AppLauncher;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
  public sealed partial class SourceManager : Common.Wrapper.Config.IConfigStrListener, Common.Manager.PowerManager.IListener
  {
    /// <summary>
    /// Used in both directions: from enum to config string when reporting, and by value lookup in
    /// GetCurrentServiceTypeInfo. The strings must stay unique for that reverse lookup to return a
    /// single type.
    /// </summary>
    public static readonly Dictionary<ESourceServiceType, string> SourceServiceType = new Dictionary<ESourceServiceType, string>
    {
      { ESourceServiceType.Unknown, "unknown" },
      { ESourceServiceType.TvService, "tv-service" },
      { ESourceServiceType.VcService, "vc-service" },
      { ESourceServiceType.Rvu, "rvu" },
      { ESourceServiceType.Dlna, "dlna" },
      { ESourceServiceType.Ptp, "ptp" },
      { ESourceServiceType.Usb, "usb" },
      { ESourceServiceType.Widi, "widi" },
      { ESourceServiceType.AppSource, "app-source" }
    };
    /// <summary>
    /// An HDMI source whose detected name equals this string gets the UltraHD condition in
    /// GetLatestSourceInfoList.
    /// </summary>
    public static readonly string ULTRA_HD_BD_WITH_FUNCTIONS = "Ultra HD Blu-ray";
    public delegate void SourceListChangedEvent(object sender, SourceListChangedEventArgs e);
    public delegate void CurrentSourceEvent(object sender, CurrentSourceEventArgs e);
    /// <summary>
    /// Zero-timeout gate for current-source processing, used together with
    /// retryOnCurrentSourceEvent.
    /// </summary>
    private static object lockForOnCurrentSourceEvent = new object();
    /// <summary>
    /// Set when a current-source event is skipped because another is running. The running handler
    /// then posts one follow-up and clears the flag. It is written and read on different threads,
    /// hence volatile.
    /// </summary>
    private static volatile bool retryOnCurrentSourceEvent = false;
    /// <summary>
    /// ID of the last published current-source event. It is static, so deduplication spans all
    /// calls, and it is reset to null if power goes off while sending. _ChangeSource also reads it.
    /// </summary>
    private static string lastSentCurrentSourceID = null;
    private static readonly object lockForSourceListChagnedEvent = new object();
    private static readonly object lockForCurrentSourceEvent = new object();
    /// <summary>
    /// Handlers are held weakly, so registering does not keep a subscriber alive. Dead entries are
    /// skipped when sending and pruned on unregister.
    /// </summary>
    private static readonly List<WeakReference<SourceListChangedEvent>> sourceListChangedSyncEventHandler = new List<WeakReference<SourceListChangedEvent>>();
    private static readonly List<WeakReference<SourceListChangedEvent>> sourceListChangedAsyncEventHandler = new List<WeakReference<SourceListChangedEvent>>();
    private static readonly List<WeakReference<CurrentSourceEvent>> currentSourceEventHandler = new List<WeakReference<CurrentSourceEvent>>();
    private static readonly object lockForInit = new object();
    private static readonly object lockForFlagSetting = new object();
    /// <summary>
    /// Created by the static initializer, so the constructor and its threads start when the class
    /// is first used.
    /// </summary>
    private static readonly SourceManager instance = new SourceManager();
    /// <summary>
    /// Last diffed list, keyed by source ID. MakeSourceListChangedEventArgs replaces it as a whole
    /// rather than editing it key by key. Most getters read it after WaitForReady(Phase1).
    /// </summary>
    private Dictionary<string, SourceInfo> previousSourceInfoList = new Dictionary<string, SourceInfo>();
    /// <summary>
    /// Results of the most recent diff. The getters hand out these list objects by reference, and
    /// each diff assigns new ones.
    /// </summary>
    private List<string> latestAddedList = new List<string>();
    private List<string> latestRemovedList = new List<string>();
    private List<string> latestModifiedList = new List<string>();
    private Dictionary<string, string> latestMbrChangedList = new Dictionary<string, string>();
    /// <summary>
    /// IDs that _IsCurrentSource asked about but could not find. The next diff adds each one to
    /// removedList unless some change list already contains it, then empties this list.
    /// </summary>
    private List<string> notDetectedRemovedList = new List<string>();
    /// <summary>
    /// Initialization phase. _WaitForReady polls it, and _SourceCategory, _MbrActivityMode and
    /// _IsCableBox compare it with Done to choose between stored fields and live queries.
    /// </summary>
    private EReadyForUse readyForUse = EReadyForUse.Init;

    /// <summary>
    /// Cached readiness flags. Once set, the Lwipc check is skipped.
    /// </summary>
    private bool mbrReady = false;
    private bool sourceServiceReady = false;
    /// <summary>
    /// Set after the delay in FlagSettingThread and cleared on power off; TryToPreloadMyContents
    /// does nothing while it is false.
    /// </summary>
    private bool myContentsPreloadReady = false;

    private SourceCache sourceCache = null;
    private Common.Manager.PowerManager powerManager = null;
    private SourceListChanged sourceListEventCallback;
    /// <summary>
    /// Substrings looked for in added IDs to decide on preloading; for example "USB/x" contains
    /// "USB".
    /// </summary>
    private readonly string[] sourceTypesForMyContentsPreloading = new string[]
    {
      ESourceType.USB.ToString(),
      ESourceType.PTP.ToString(),
      ESourceType.DLNA.ToString()
    };

    public enum ESourceEventType
    {
      SourceChange,
      CurrentSource
    }

    public static SourceManager GetInstance()
    {
      return instance;
    }

    /// <summary>
    /// Adds a weak handler to the sync or async list under the list lock. A handler already in that
    /// list (compared through Ext.Get) is refused with a log, but one handler can sit in both lists
    /// if registered once with each flag. Sync handlers are invoked inline by
    /// SendSourceListChangedEvent; async ones are posted through EventManager.
    /// </summary>
    public void RegisterEventHandler(SourceListChangedEvent eventHandler, bool sync = false)
    {
      Logger.Debug("");

      lock (lockForSourceListChagnedEvent)
      {
        if (sync)
        {
          if (sourceListChangedSyncEventHandler.Any(item => Ext.Get(item) == eventHandler))
          {
            Logger.Error($"Already Registered Sync EventHandler : [{eventHandler}]");
            return;
          }

          sourceListChangedSyncEventHandler.Add(new WeakReference<SourceListChangedEvent>(eventHandler));
        }
        else
        {
          if (sourceListChangedAsyncEventHandler.Any(item => Ext.Get(item) == eventHandler))
          {
            Logger.Error($"Already Registered Async EventHandler : [{eventHandler}]");
            return;
          }

          sourceListChangedAsyncEventHandler.Add(new WeakReference<SourceListChangedEvent>(eventHandler));
        }

        foreach (var item in sourceListChangedSyncEventHandler)
        {
          SourceListChangedEvent to;
          item.TryGetTarget(out to);
          Logger.Debug($"Sync item-----[{to}]");
        }

        foreach (var item in sourceListChangedAsyncEventHandler)
        {
          SourceListChangedEvent to;
          item.TryGetTarget(out to);
          Logger.Debug($"Async item-----[{to}]");
        }
      }
    }

    /// <summary>
    /// Removes the handler from both lists, then prunes entries whose target is gone. A null
    /// argument returns without pruning.
    /// </summary>
    public void UnregisterEventHandler(SourceListChangedEvent eventHandler)
    {
      Logger.Debug("");

      if (eventHandler == null)
      {
        return;
      }

      lock (lockForSourceListChagnedEvent)
      {
        sourceListChangedSyncEventHandler.RemoveAll(item => Ext.Get(item) == eventHandler);
        sourceListChangedSyncEventHandler.RemoveAll(item => Ext.Get(item) == null);
        sourceListChangedAsyncEventHandler.RemoveAll(item => Ext.Get(item) == eventHandler);
        sourceListChangedAsyncEventHandler.RemoveAll(item => Ext.Get(item) == null);
      }
    }

    /// <summary>
    /// Same duplicate check and weak storage as the list-change overload, for current-source
    /// handlers.
    /// </summary>
    public void RegisterEventHandler(CurrentSourceEvent eventHandler)
    {
      Logger.Debug("");

      lock (lockForCurrentSourceEvent)
      {
        if (currentSourceEventHandler.Any(item => Ext.Get(item) == eventHandler))
        {
          Logger.Error($"Already Registered EventHandler : [{eventHandler}]");
          return;
        }

        currentSourceEventHandler.Add(new WeakReference<CurrentSourceEvent>(eventHandler));

        foreach (var item in currentSourceEventHandler)
        {
          CurrentSourceEvent to;
          item.TryGetTarget(out to);
          Logger.Debug($"item-----[{to}]");
        }
      }
    }

    /// <summary>
    /// Removes the handler and prunes collected entries. A null argument returns without touching
    /// the list.
    /// </summary>
    public void UnregisterEventHandler(CurrentSourceEvent eventHandler)
    {
      Logger.Debug("");

      if (eventHandler == null)
      {
        return;
      }

      lock (lockForCurrentSourceEvent)
      {
        currentSourceEventHandler.RemoveAll(item => Ext.Get(item) == eventHandler);
        currentSourceEventHandler.RemoveAll(item => Ext.Get(item) == null);
      }
    }

    /// <summary>
    /// Gives the stored entry for sourceID, or null when the ID is absent. A null ID throws, and
    /// the call waits for Phase1 first.
    /// </summary>
    public void GetSourceInfo(string sourceID, out SourceInfo sourceInfo)
    {
      _GetSourceInfo(sourceID, out sourceInfo);
    }

    /// <summary>
    /// Undefined when the ID is not in the list. A null ID throws.
    /// </summary>
    public ESourceType SourceType(string sourceID)
    {
      return _SourceType(sourceID);
    }

    public void GetCurrentList(out List<string> currentList)
    {
      _GetCurrentList(out currentList);
    }

    public void GetAddedList(out List<string> addedList)
    {
      _GetAddedList(out addedList);
    }

    public void GetRemovedList(out List<string> removedList)
    {
      _GetRemovedList(out removedList);
    }

    public void GetModifiedList(out List<string> modifiedList)
    {
      _GetModifiedList(out modifiedList);
    }

    public void GetMbrChangedList(out Dictionary<string, string> mbrChangedList)
    {
      _GetMbrChangedList(out mbrChangedList);
    }

    public bool IsCurrentSource(string sourceID)
    {
      return _IsCurrentSource(sourceID);
    }

    public bool IsCurrentSource(SourceInfo sourceInfo)
    {
      return _IsCurrentSource(sourceInfo);
    }

    public bool GetCurrentSourceID(out string sourceID)
    {
      return _GetCurrentSourceID(out sourceID);
    }

    public bool GetCurrentSourceIDForLauncher(out string sourceID, out string systemSourceType)
    {
      return _GetCurrentSourceIDForLauncher(out sourceID, out systemSourceType);
    }

    /// <summary>
    /// Uses only the service type from the config parsing; a parse failure gives Unknown.
    /// </summary>
    public ESourceServiceType CurrentSourceServiceType()
    {
      ESourceServiceType serviceType;
      JObject obj;
      GetCurrentServiceTypeInfo(null, out serviceType, out obj);
      return serviceType;
    }

    /// <summary>
    /// Returns the cached flag if set; otherwise checks the readiness event once and caches a
    /// success.
    /// </summary>
    public bool IsSourceServiceReady()
    {
      return sourceServiceReady || _IsSourceServiceReady();
    }

    /// <summary>
    /// The config MBR support flag is checked first, so an unsupported setup gives false even after
    /// MBR has signalled ready.
    /// </summary>
    public bool IsMbrReady()
    {
      if (!_IsMbrSupported())
      {
        return false;
      }

      return mbrReady || _IsMbrReady();
    }

    /// <summary>
    /// Before the source service is ready, the stored category is returned. After that,
    /// _SourceCategory decides, and it also falls back to the stored value until Done.
    /// </summary>
    public ESourceCategory SourceCategory(SourceInfo sourceInfo)
    {
      if (IsSourceServiceReady())
      {
        return _SourceCategory(sourceInfo);
      }
      else
      {
        return sourceInfo.SourceCategory;
      }
    }

    public bool IsMbrSupported()
    {
      return _IsMbrSupported();
    }

    /// <summary>
    /// Same fallback pattern as SourceCategory, keyed on MBR readiness instead.
    /// </summary>
    public ESourceMbrActivityMode MbrActivityMode(SourceInfo sourceInfo)
    {
      if (IsMbrReady())
      {
        return _MbrActivityMode(sourceInfo);
      }
      else
      {
        return sourceInfo.MbrActivityMode;
      }
    }

    public void GetBrandNameForSTB(ESourceType sourceType, out List<string> brandName)
    {
      _GetBrandNameForSTB(sourceType, out brandName);
    }

    public bool IsHdmiConnected(ESourceType sourceType)
    {
      return _IsHdmiConnected(sourceType);
    }

    public bool GetHdmiDetectionState(ESourceType sourceType, out string detectionState)
    {
      return _GetHdmiDetectionState(sourceType, out detectionState);
    }

    public bool IsHdmiDetected(ESourceType sourceType)
    {
      return _IsHdmiDetected(sourceType);
    }

    public bool GetReceiverConnectionState(ESourceType sourceType, out EReceiverConnectionState connectionState)
    {
      return _GetReceiverConnectionState(sourceType, out connectionState);
    }

    public bool IsCableBox(SourceInfo sourceInfo)
    {
      return _IsCableBox(sourceInfo);
    }

    public bool IsLiveTVCableBox(SourceInfo sourceInfo)
    {
      return _IsLiveTVCableBox(sourceInfo);
    }

    public bool HasProviderSetting()
    {
      return _HasProviderSetting();
    }

    public bool GetProviderSourceType(out ESourceType sourceType)
    {
      return _GetProviderSourceType(out sourceType);
    }

    [Obsolete("Deprecated API, Please do not use IsHdmiEdited", true)]
    private bool IsHdmiEdited(ESourceType sourceType, List<ESourceType> currentHdmiSourceTypeList)
    {
      return _IsHdmiEdited(sourceType, currentHdmiSourceTypeList);
    }

    [Obsolete("Deprecated API, Please do not use GetEditState", true)]
    public bool GetEditState(ESourceType sourceType, out string editState)
    {
      return _GetEditState(sourceType, out editState);
    }

    public bool SetEditInfoToSourceList(string sourceID, Dictionary<string, string> previousEditPayload, JObject json)
    {
      return _SetEditInfoToSourceList(sourceID, previousEditPayload, json);
    }

    public string GenerateSourceID(SourceInfo sourceInfo)
    {
      return _GenerateSourceID(sourceInfo);
    }

    public void TryToUpdateCurrentSource()
    {
      _TryToUpdateCurrentSource();
    }

    public void TryToUpdateSourceList()
    {
      _TryToUpdateSourceList();
    }

    public void ChangeSource(string sourceID, Tuple<string, string> resourceInfo = null)
    {
      _ChangeSource(sourceID, resourceInfo);
    }

    public static void PrintSourceInfo(SourceInfo sourceInfo)
    {
      _PrintSourceInfo(sourceInfo, false);
    }

    public static void PrintSourceInfoList(Dictionary<string, SourceInfo> sourceInfoList)
    {
      _PrintSourceInfoList(sourceInfoList, false);
    }

    /// <summary>
    /// The private constructor enforces the singleton. It starts the worker threads and returns
    /// without waiting for them.
    /// </summary>
    private SourceManager()
    {
      using (new Common.CheckTime("SourceManager:Constructor"))
      {
        readyForUse = EReadyForUse.Init;
        StartThread();
      }
    }

    /// <summary>
    /// Finalizer that detaches the power listener and the config and source list registrations.
    /// </summary>
    ~SourceManager()
    {
      if (powerManager != null)
      {
        powerManager.RemoveListener(this);
        powerManager = null;
      }

      DeinitVconf();
      DeinitSourceList();
      sourceCache = null;
    }

    /// <summary>
    /// Starts two threads: one for initialization, and one that enables preloading after 60
    /// seconds.
    /// </summary>
    private void StartThread()
    {
      Thread thr1 = new Thread(InitializingThread);
      thr1.Start();

      Thread thr2 = new Thread(() => FlagSettingThread(EDelay.Delay60Sec));
      thr2.Start();
    }

    /// <summary>
    /// Delay1SecInMsec is the millisecond multiplier; the other members are counts of seconds.
    /// Example: Delay5Sec gives 1000 × 5 = 5000 ms.
    /// </summary>
    private enum EDelay
    {
      Delay1SecInMsec = 1000,
      Delay60Sec = 60,
      Delay5Sec = 5
    }

    /// <summary>
    /// Runs in this order. First the cache is loaded and replayed, so Phase1 callers see the cached
    /// list. Then SourceList registration and a posted full refresh, then Phase2. Then config
    /// listeners and a posted current-source resolution, then Done. Posted events run later through
    /// EventManager, so Done can be set before they finish. The power listener is attached before
    /// the lock is taken.
    /// </summary>
    private void InitializingThread()
    {
      using (Common.CheckTime ins = new Common.CheckTime("SourceManager.InitializingThread"))
      {
        powerManager = new Common.Manager.PowerManager();
        powerManager?.SetListener(this);

        lock (lockForInit)
        {
          LoadSourceCache();

          ins.Check();

          // The cache replay runs inline on this thread rather than being posted, so
          // previousSourceInfoList holds the cached data before Phase1 is announced.
          if (sourceCache.SourceInfoList?.Count > 0)
          {
            OnSourceChangeEventForMainThreadSwitching(new EventManager.Object(this, ESourceChangeEvent.Cache, sourceCache.SourceInfoList));
          }

          readyForUse = EReadyForUse.Phase1;

          InitSourceList();

          EventManager.Send(OnSourceChangeEventForMainThreadSwitching, new EventManager.Object(this, ESourceChangeEvent.SourceList), EventManager.Priority.High);

          readyForUse = EReadyForUse.Phase2;

          InitVconf();

          EventManager.Send(OnCurrentSourceEventForMainThreadSwitching, new EventManager.Object(this, ECurrentSourceEvent.Init, null), EventManager.Priority.High);
        }

        readyForUse = EReadyForUse.Done;
      }
    }

    /// <summary>
    /// Only one delay timer runs at a time: a request that finds the lock held is logged and
    /// dropped. For example, a 5 s power-on request during the initial 60 s wait starts no second
    /// timer. The sleep happens while the monitor is held.
    /// </summary>
    private void FlagSettingThread(EDelay value)
    {
      if (Monitor.TryEnter(lockForFlagSetting))
      {
        try
        {
          Thread.Sleep(Convert.ToInt32(EDelay.Delay1SecInMsec) * Convert.ToInt32(value));

          Logger.Info($"Ready to preload MyContents! Timeout:[{value}]");

          myContentsPreloadReady = true;
        }
        finally
        {
          Monitor.Exit(lockForFlagSetting);
        }
      }
      else
      {
        Logger.Error($"Already working : Timeout:[{value}]");
      }
    }

    public enum EReadyForUse
    {
      Init,
      Phase1,
      Phase2,
      Done
    }

    public void WaitForReady(EReadyForUse checkFlag = EReadyForUse.Done)
    {
      _WaitForReady(checkFlag);
    }

    /// <summary>
    /// Blocks the caller, polling every 10 ms, until readyForUse reaches checkFlag, using the enum
    /// order Init &lt; Phase1 &lt; Phase2 &lt; Done. There is no timeout. If it had to wait, it
    /// logs the caller's stack trace.
    /// </summary>
    private void _WaitForReady(EReadyForUse checkFlag = EReadyForUse.Done)
    {
      bool print = false;
      while (readyForUse < checkFlag)
      {
        print = true;
        Logger.Debug($"..w4r.. {readyForUse}|{checkFlag}");
        Thread.Sleep(10);
      }

      if (print)
      {
        Logger.Info($"End of ..w4r.. : Check Caller -- {readyForUse}|{checkFlag}");
        Logger.Info(Environment.StackTrace);
      }
    }

    /// <summary>
    /// The cached list comes from the SourceCache constructor and may be null or empty;
    /// InitializingThread checks its count before replaying it.
    /// </summary>
    private void LoadSourceCache()
    {
      sourceCache = new SourceCache();

      if (!(sourceCache.SourceInfoList?.Count > 0))
      {
        Logger.Debug("No Cache Data");
      }

      return;
    }

    /// <summary>
    /// Only results that came from SourceList are cached; cache replays and USBTest events are not
    /// saved. The current dictionary is assigned by reference.
    /// </summary>
    private void SaveSourceCache(ESourceChangeEvent from)
    {
      if (sourceCache == null)
      {
        Logger.Debug("sourceCache is not created!!!");
        return;
      }

      if (from != ESourceChangeEvent.SourceList)
      {
        Logger.Debug($"No SourceList event - from [{from.ToString()}]");
        return;
      }

      Logger.Debug("request from SourceList ---> Process CACHE!!!");

      sourceCache.SourceInfoList = previousSourceInfoList;
    }

    /// <summary>
    /// The delegate is kept in a field so the same instance can be passed to
    /// IgnoreSourceListChanged in DeinitSourceList.
    /// </summary>
    private void InitSourceList()
    {
      using (new Common.CheckTime("CT::SourceManager::InitSourceList"))
      {
        sourceListEventCallback = new SourceListChanged(DelegateSourceListChanged);
        SourceList.NotifySourceListChanged(sourceListEventCallback);
      }
    }

    /// <summary>
    /// Changes to either key arrive in OnChange.
    /// </summary>
    private void InitVconf()
    {
      Config.GetInstance().RegisterConfigStrChanged(Config.EStrKey.CurrentSource, this);
      Config.GetInstance().RegisterConfigStrChanged(Config.EStrKey.LastService, this);
    }

    private void DeinitSourceList()
    {
      SourceList.IgnoreSourceListChanged(sourceListEventCallback);
      sourceListEventCallback = null;
    }

    private void DeinitVconf()
    {
      Config.GetInstance().UnregisterConfigStrChanged(Config.EStrKey.CurrentSource, this);
      Config.GetInstance().UnregisterConfigStrChanged(Config.EStrKey.LastService, this);
    }

    private void _GetSourceInfo(string sourceID, out SourceInfo sourceInfo)
    {
      if (sourceID == null) throw new NullReferenceException("sourceID is null");

      WaitForReady(EReadyForUse.Phase1);

      if (previousSourceInfoList.ContainsKey(sourceID))
      {
        sourceInfo = previousSourceInfoList[sourceID];
      }
      else
      {
        sourceInfo = null;
      }
    }

    private ESourceType _SourceType(string sourceID)
    {
      if (sourceID == null) throw new NullReferenceException("sourceID is null");

      WaitForReady(EReadyForUse.Phase1);

      if (previousSourceInfoList.ContainsKey(sourceID))
      {
        return previousSourceInfoList[sourceID].SourceType;
      }
      else
      {
        return ESourceType.Undefined;
      }
    }

    private void _GetCurrentList(out List<string> currentList)
    {
      using (new Common.CheckTime("SourceManager.GetCurrentList"))
      {
        WaitForReady(EReadyForUse.Phase1);

        currentList = previousSourceInfoList.Keys.ToList();
      }
    }

    private void _GetAddedList(out List<string> addedList)
    {
      WaitForReady(EReadyForUse.Phase1);

      // Returns the list object from the last diff, not a copy; later diffs assign new lists
      // rather than editing this one. The other result getters below behave the same way.
      addedList = latestAddedList;
    }

    private void _GetRemovedList(out List<string> removedList)
    {
      WaitForReady(EReadyForUse.Phase1);

      removedList = latestRemovedList;
    }

    private void _GetModifiedList(out List<string> modifiedList)
    {
      WaitForReady(EReadyForUse.Phase1);

      modifiedList = latestModifiedList;
    }

    private void _GetMbrChangedList(out Dictionary<string, string> mbrChangedList)
    {
      WaitForReady(EReadyForUse.Phase1);

      mbrChangedList = latestMbrChangedList;
    }

    /// <summary>
    /// Calls Lwipc.WaitEvent with 0 as the second argument and treats a 0 result as ready. Success
    /// is cached in sourceServiceReady, so later calls through IsSourceServiceReady skip the check.
    /// </summary>
    private bool _IsSourceServiceReady()
    {
      if (Lwipc.WaitEvent("/tmp/source_service_ready", 0) == 0)
      {
        Logger.Debug($"Ready to use SourceList");

        sourceServiceReady = true;
        return true;
      }
      else
      {
        Logger.Debug($"SourceList is not ready yet!!!");
      }

      return false;
    }

    /// <summary>
    /// Same check as _IsSourceServiceReady, for the MBR readiness event, cached in mbrReady.
    /// </summary>
    private bool _IsMbrReady()
    {
      if (Lwipc.WaitEvent("/tmp/mbr_service_ready", 0) == 0)
      {
        Logger.Debug($"Ready to use Mbr");

        mbrReady = true;
        return true;
      }
      else
      {
        Logger.Debug($"Mbr is not ready yet!!!");
      }

      return false;
    }

    /// <summary>
    /// Asks SourceList for the device type of this source type and MBR index, then groups it into a
    /// category. Before Done the stored category is returned. A lookup exception gives Invalid, and
    /// any device type not listed stays None. Example: PVRSTB gives CABLE_BOX and BDDVR gives
    /// DISC_PLAYER. A null argument throws.
    /// </summary>
    private ESourceCategory _SourceCategory(SourceInfo sourceInfo)
    {
      if (sourceInfo == null) throw new NullReferenceException("sourceInfo is null");

      if (readyForUse < EReadyForUse.Done)
      {
        Logger.Error($"{readyForUse} ===> use previous data [{sourceInfo.SourceCategory}]");
        return sourceInfo.SourceCategory;
      }

      int deviceType;
      try
      {
        using (new Common.CheckDeadlock("SourceList.GetSourceDeviceType"))
        {
          SourceList.GetSourceDeviceType(Convert.ToInt32(sourceInfo.SourceType), out deviceType, Convert.ToInt32(sourceInfo.MbrActivityIndex));
        }
      }
      catch (Exception ex)
      {
        Logger.Exception(ex);
        return ESourceCategory.Invalid;
      }

      Logger.Info($"{sourceInfo.SourceType} - SourceDeviceType : {deviceType}");
      Logger.Info($"{sourceInfo.SourceType} - SourceDeviceType : {(EDeviceType)Enum.Parse(typeof(EDeviceType), deviceType.ToString())}");

      ESourceCategory category = ESourceCategory.None;
      try
      {
        switch ((EDeviceType)deviceType)
        {
          case EDeviceType.CableSTB:
          case EDeviceType.SatiSTB:
          case EDeviceType.PVRSTB:
          case EDeviceType.STB:
            category = ESourceCategory.CABLE_BOX;
            break;
          case EDeviceType.Game:
            category = ESourceCategory.GAME_CONSOLE;
            break;
          case EDeviceType.PC:
          case EDeviceType.DVIPC:
            category = ESourceCategory.PC;
            break;
          case EDeviceType.VCR:
          case EDeviceType.DVD:
          case EDeviceType.BluRay:
          case EDeviceType.HDDVD:
          case EDeviceType.BDDVR:
            category = ESourceCategory.DISC_PLAYER;
            break;
          case EDeviceType.HTS:
            category = ESourceCategory.HOME_THEATER;
            break;
          case EDeviceType.OTT:
            category = ESourceCategory.OTT;
            break;
        }
      }
      catch (Exception ex)
      {
        Logger.Error($"Exception : {ex}");
        category = ESourceCategory.Invalid;
      }

      return category;
    }

    /// <summary>
    /// Read from config on every call and not cached.
    /// </summary>
    private bool _IsMbrSupported()
    {
      bool ret;
      Config.GetInstance().GetConfigBool(Config.EBoolKey.MbrSupport, out ret);
      Logger.Debug($"MBR Support : {ret.ToString()}");
      return ret;
    }

    /// <summary>
    /// Reads all MBR activities and returns the mode of the first one whose index equals the
    /// source's MbrActivityIndex. No match, or any exception, gives None. Before Done the stored
    /// mode is returned. The device type lookup inside the loop is only logged.
    /// </summary>
    private ESourceMbrActivityMode _MbrActivityMode(SourceInfo sourceInfo)
    {
      if (sourceInfo == null) throw new NullReferenceException("sourceInfo is null");

      if (readyForUse < EReadyForUse.Done)
      {
        Logger.Error($"{readyForUse} ===> use previous data [{sourceInfo.MbrActivityMode}]");
        return sourceInfo.MbrActivityMode;
      }

      try
      {
        ActivityInfo activityInfo;
        Mbr.GetActivityInfo(out activityInfo);

        for (int i = 0; i < activityInfo.activityNumber; i++)
        {
          if (Convert.ToInt32(activityInfo.activityInfoUnit[i].activityIndex) == Convert.ToInt32(sourceInfo.MbrActivityIndex))
          {
            ESourceMbrActivityMode mode = (ESourceMbrActivityMode)(Convert.ToInt32(activityInfo.activityInfoUnit[i].activityMode));
            Logger.Info("MbrActivityMode : " + mode.ToString() + "   " + Convert.ToInt32(mode));

            int deviceType;
            SourceList.GetSourceDeviceType(Convert.ToInt32(sourceInfo.SourceType), out deviceType, Convert.ToInt32(sourceInfo.MbrActivityIndex));
            Logger.Info("SourceDeviceType : " + deviceType.ToString());

            return mode;
          }
        }
      }
      catch (NullReferenceException ex)
      {
        Logger.Error($"[{sourceInfo.SourceType}] GetActivityInfo does not exist: {ex.Message}");
      }
      catch (Exception ex)
      {
        Logger.Exception(ex);
      }

      return ESourceMbrActivityMode.None;
    }

    /// <summary>
    /// Returns null when Mbr has no STB activity info for the type or the call throws. Otherwise it
    /// returns a two-slot list holding the first and second device brands; each slot is filled
    /// under its own device-type check and otherwise stays null.
    /// </summary>
    private void _GetBrandNameForSTB(ESourceType sourceType, out List<string> brandName)
    {
      ActivityInfoUnit info = null;

      try
      {
        Mbr.GetActivityInfoBySourceForStb(Convert.ToInt32(sourceType), out info);
      }
      catch (NullReferenceException ex)
      {
        Logger.Debug($"Mbr return null: {ex}");
        info = null;
      }
      catch (Exception ex)
      {
        Logger.Exception(ex);
        info = null;
      }

      if (info == null)
      {
        Logger.Info($"{sourceType} : No Brand Name");
        brandName = null;
      }
      else
      {
        brandName = new List<string> { null, null };

        if (info != null && info.firstDeviceType != MbrDeviceType.DeviceNone || (info != null && info.firstDeviceType == MbrDeviceType.DeviceTV))
        {
          brandName[0] = info.firstBrand.ToString();
          Logger.Info($"1st Brand: {brandName[0]}");
        }

        if (info != null && info.secondDeviceType != MbrDeviceType.DeviceNone || (info != null && info.secondDeviceType == MbrDeviceType.DeviceTV))
        {
          brandName[1] = info.secondBrand.ToString();
          Logger.Info($"2nd Brand: {brandName[1]}");
        }
      }
    }

    /// <summary>
    /// Reads the port's cable flag from config; only the value 1 counts as connected, and non-HDMI
    /// types give false.
    /// </summary>
    private bool _IsHdmiConnected(ESourceType sourceType)
    {
      int cableState;

      switch (sourceType)
      {
        case ESourceType.HDMI1:
          Config.GetInstance().GetConfigInt(Config.EIntKey.Hdmi1, out cableState);
          break;
        case ESourceType.HDMI2:
          Config.GetInstance().GetConfigInt(Config.EIntKey.Hdmi2, out cableState);
          break;
        case ESourceType.HDMI3:
          Config.GetInstance().GetConfigInt(Config.EIntKey.Hdmi3, out cableState);
          break;
        case ESourceType.HDMI4:
          Config.GetInstance().GetConfigInt(Config.EIntKey.Hdmi4, out cableState);
          break;
        default:
          return false;
      }

      return cableState == 1;
    }

    /// <summary>
    /// Reads the port's detection string from config and returns its first comma-separated field;
    /// for example "detected,x" gives "detected". Non-HDMI types or a failed config read give false
    /// with a null state.
    /// </summary>
    private bool _GetHdmiDetectionState(ESourceType sourceType, out string detectionState)
    {
      detectionState = null;
      Config.EStrKey key;

      switch (sourceType)
      {
        case ESourceType.HDMI1:
          key = Config.EStrKey.Hdmi1DetectState;
          break;
        case ESourceType.HDMI2:
          key = Config.EStrKey.Hdmi2DetectState;
          break;
        case ESourceType.HDMI3:
          key = Config.EStrKey.Hdmi3DetectState;
          break;
        case ESourceType.HDMI4:
          key = Config.EStrKey.Hdmi4DetectState;
          break;
        default:
          return false;
      }

      string format;
      if (!Config.GetInstance().GetConfigStr(key, out format))
      {
        Logger.Error($"GetConfigStr error - key: {key}");
        return false;
      }

      try
      {
        detectionState = format?.Split(',')?[0];
        Logger.Debug($"HDMI Detection State : {detectionState}");

        return detectionState != null;
      }
      catch (Exception ex)
      {
        Logger.Exception(ex);
      }

      return false;
    }

    /// <summary>
    /// True only when the first field is exactly "detected".
    /// </summary>
    private bool _IsHdmiDetected(ESourceType sourceType)
    {
      string state;

      if (!GetHdmiDetectionState(sourceType, out state))
      {
        return false;
      }

      return state == "detected";
    }

    /// <summary>
    /// The CEC port number is type − HDMI1 + 1, so HDMI1 gives 1. The CEC result is converted to
    /// EReceiverConnectionState, and any exception gives Unknown and false.
    /// </summary>
    private bool _GetReceiverConnectionState(ESourceType sourceType, out EReceiverConnectionState connectionState)
    {
      try
      {
        int sourceID = Convert.ToInt32(sourceType) - Convert.ToInt32(ESourceType.HDMI1) + 1;
        int state = -1;

        using (new Common.CheckDeadlock("HdmiCec.CecIsOnlyReceiverConnected"))
        {
          state = HdmiCec.CecIsOnlyReceiverConnected(sourceID);
        }

        connectionState = (EReceiverConnectionState)Enum.ToObject(typeof(EReceiverConnectionState), state);
        Logger.Debug($"Receiver Connection State : [{connectionState.ToString()}]");
        return true;
      }
      catch (Exception ex)
      {
        connectionState = EReceiverConnectionState.Unknown;
        Logger.Exception(ex);
      }

      return false;
    }

    /// <summary>
    /// A cable box is either category CABLE_BOX, or HOME_THEATER on an MBR activity at or above
    /// First whose activity mode is STBHTS. After Done, both the category and the mode are queried
    /// live. A null argument or any exception gives false.
    /// </summary>
    public bool _IsCableBox(SourceInfo sourceInfo)
    {
      if (sourceInfo == null)
      {
        Logger.Error("SourceInfo is NULL");
        return false;
      }

      if (readyForUse < EReadyForUse.Done)
      {
        Logger.Error($"{readyForUse} ===> use previous data [{sourceInfo.SourceCategory}|{sourceInfo.MbrActivityIndex}|{sourceInfo.MbrActivityMode}]");
        // Before Done, only the stored fields are used: a cable box, or a home theater on an MBR
        // activity at or above First in STBHTS mode.
        return (sourceInfo.SourceCategory == ESourceCategory.CABLE_BOX ||
          (sourceInfo.SourceCategory == ESourceCategory.HOME_THEATER &&
           sourceInfo.MbrActivityIndex >= ESourceMbrActivityIndex.First &&
           sourceInfo.MbrActivityMode == ESourceMbrActivityMode.STBHTS));
      }

      try
      {
        ESourceCategory category = _SourceCategory(sourceInfo);

        if (category == ESourceCategory.CABLE_BOX)
        {
          return true;
        }

        Logger.Error($"Invalid Source: [{category}] [ORG:{sourceInfo.SourceCategory}]");

        if (category == ESourceCategory.HOME_THEATER && sourceInfo.MbrActivityIndex >= ESourceMbrActivityIndex.First)
        {
          ESourceMbrActivityMode mode = _MbrActivityMode(sourceInfo);

          if (mode == ESourceMbrActivityMode.STBHTS)
          {
            Logger.Error($"  But, MBR Activity Mode is [{mode}]");
            return true;
          }
        }

        return false;
      }
      catch (Exception ex)
      {
        Logger.Error($"Exception: {ex.Message}");
        return false;
      }
    }

    /// <summary>
    /// Stricter than _IsCableBox. The home-theater STBHTS case returns true directly, but a
    /// CABLE_BOX category must also be available in MbrManager or be the provider's configured
    /// source type. There is no pre-Done branch here, though _SourceCategory itself returns stored
    /// data before Done.
    /// </summary>
    private bool _IsLiveTVCableBox(SourceInfo sourceInfo)
    {
      if (sourceInfo == null)
      {
        Logger.Error("SourceInfo is NULL");
        return false;
      }

      try
      {
        ESourceCategory category = _SourceCategory(sourceInfo);

        if (category != ESourceCategory.CABLE_BOX)
        {
          Logger.Error($"Invalid Source: [{category}] [ORG:{sourceInfo.SourceCategory}]");

          if (category == ESourceCategory.HOME_THEATER && sourceInfo.MbrActivityIndex >= ESourceMbrActivityIndex.First)
          {
            ESourceMbrActivityMode mode = _MbrActivityMode(sourceInfo);

            if (mode == ESourceMbrActivityMode.STBHTS)
            {
              Logger.Error($"  But, MBR Activity Mode is [{mode}]");
              return true;
            }
          }

          return false;
        }
      }
      catch (Exception ex)
      {
        Logger.Error($"Cannot get SourceCategory: {ex.Message}");
        return false;
      }

      if (Util.Singleton<MbrManager>.GetInstance().IsAvailable(sourceInfo.SourceType))
      {
        Logger.Error($"MBR Available [{sourceInfo.SourceType}][SC:{sourceInfo.SourceCategory}]");
        return true;
      }

      ESourceType sourceType;
      // On failure sourceType is Undefined, so the comparison below holds only for a source whose
      // own type is Undefined.
      _GetProviderSourceType(out sourceType);

      if (sourceInfo.SourceType == sourceType)
      {
        Logger.Error($"MSO Provider Available [{sourceInfo.SourceType}][SC:{sourceInfo.SourceCategory}]");
        return true;
      }

      Logger.Error($"Non-MBR or Non-MSO [{sourceInfo.SourceType}][SC:{sourceInfo.SourceCategory}]");
      return false;
    }

    private bool _IsHdmiEdited(ESourceType sourceType, List<ESourceType> currentHdmiSourceTypeList)
    {
      return false;
    }

    private bool _GetEditState(ESourceType sourceType, out string editState)
    {
      editState = null;
      return false;
    }

    /// <summary>
    /// Applies an edit to SourceList, but only for an ID already in the list, a calledApp equal to
    /// the edit-mode app ID, and bChanged equal to "true". The device type name is parsed
    /// case-insensitively into a category and then a device type; a missing one becomes None and
    /// then Undefined. Device type and edit name are written through SourceList, keyed by
    /// sourceNumber and mbrIndex, and the requested device type (possibly null) is stored on the
    /// list entry. A missing required JSON field throws into the catch and gives false.
    /// </summary>
    private bool _SetEditInfoToSourceList(string sourceID, Dictionary<string, string> previousEditPayload, JObject json)
    {
      if (previousEditPayload == null) throw new NullReferenceException("previousEditPayload is null");

      if (!previousSourceInfoList.ContainsKey(sourceID))
      {
        Logger.Error($"SourceID:[{sourceID}] does not exist!!!");
        return false;
      }

      try
      {
        string calledApp = json["calledApp"].ToString();
        if (calledApp != "org.volt.edit-mode")
        {
          Logger.Debug($"Not from Edit Menu --- from {calledApp}");
          return false;
        }

        string sourceName = json["sourceName"]?.ToString();
        string deviceType = json["deviceType"]?.ToString();
        bool changed = json["bChanged"].ToString() == "true";
        if (!changed)
        {
          Logger.Debug($"not changed --- [{sourceName}] | [{deviceType}]");
          return false;
        }

        int sourceNumber = Convert.ToInt32(json["sourceNumber"].ToString());
        int mbrIndex = Convert.ToInt32(json["mbrIndex"].ToString());
        Logger.Debug($"EDIT INFO - SourceName[{sourceName}] DeviceType[{deviceType}] SourceType[{sourceNumber}] MbrActivityIndex[{mbrIndex}]");

        string editDeviceType = deviceType;
        if (deviceType == null)
        {
          deviceType = ESourceCategory.None.ToString();
        }
        if (string.IsNullOrEmpty(sourceName))
        {
          sourceName = "";
        }

        ESourceCategory category = (ESourceCategory)Enum.Parse(typeof(ESourceCategory), deviceType, true);
        EDeviceType newDeviceType = ConvertSourceCategoryToDeviceType(category);

        string prevDeviceType;
        string prevSourceTypeName;
        try
        {
          // The dictionary indexer throws on a missing key, so each catch here supplies a default
          // instead.
          prevDeviceType = previousEditPayload["deviceType"];
        }
        catch (Exception ex)
        {
          Logger.Debug($"No previous deviceType!!! : {ex.Message}");
          prevDeviceType = "NONE";
        }

        try
        {
          prevSourceTypeName = previousEditPayload["sourceTypeName"];
        }
        catch (Exception ex)
        {
          Logger.Debug($"No previous sourceTypeName!!! : {ex.Message}");
          prevSourceTypeName = "";
        }

        // With no device type chosen and a name equal to the previous source type name, an empty
        // name is sent; for example name "HDMI" with previous sourceTypeName "HDMI" sends "".
        if (editDeviceType == null && prevSourceTypeName == sourceName)
        {
          Logger.Info($"Original Source was selected:[{sourceName}] => Do NOT Set EditName");
          sourceName = "";
        }

        Logger.Debug($"Set Source Device Type - prev:[{prevDeviceType}]   new:[{deviceType}]");
        SourceList.SetSourceDeviceType(sourceNumber, (int)newDeviceType, mbrIndex);

        string prevSourceName;
        try
        {
          prevSourceName = previousEditPayload["sourceName"];
        }
        catch (Exception ex)
        {
          Logger.Debug($"No previous sourceName!!! : {ex.Message}");
          prevSourceName = "NONE";
        }

        Logger.Debug($"Set Source Edit Name - prev:[{prevSourceName}]   new:[{sourceName}]");
        SourceList.SetSourceEditName(sourceNumber, sourceName, mbrIndex);

        previousSourceInfoList[sourceID].EditDeviceType = editDeviceType;
        return true;
      }
      catch (Exception ex)
      {
        Logger.Exception(ex);
        return false;
      }
    }

    /// <summary>
    /// True only when the OnTvSupport config is JSON whose strProSetting is "Yes". "No", an empty
    /// value or an unparsable value gives false.
    /// </summary>
    private bool _HasProviderSetting()
    {
      string mso;
      Config.GetInstance().GetConfigStr(Config.EStrKey.OnTvSupport, out mso);

      Logger.Info("ontv support setting : " + mso);

      if (mso == "No" || mso == "")
      {
        return false;
      }

      try
      {
        Logger.Info("ontv support ");

        JObject joText = JObject.Parse(mso);
        string caSupport = joText["strProSetting"].ToString();
        if (caSupport != "Yes")
        {
          return false;
        }

        Logger.Info("ontv support ");
      }
      catch (Exception ex)
      {
        Logger.Exception(ex);
        return false;
      }

      Logger.Info("ontv support setting end");
      return true;
    }

    /// <summary>
    /// Reads the MsoConfig JSON, parses the nested JSON string at
    /// config.str_additional_info_with_json_format, requires a non-empty strMsoId, and maps
    /// strTvSource to a source type. "AV" and "COMP" map to the first port of each kind. An unknown
    /// name gives Undefined but still returns true; an unset config or any exception gives false.
    /// </summary>
    private bool _GetProviderSourceType(out ESourceType sourceType)
    {
      string info;
      Config.GetInstance().GetConfigStr(Config.EStrKey.MsoConfig, out info);

      if (info == null || info.Length == 0)
      {
        Logger.Error("mso config is unset!!!");
        sourceType = ESourceType.Undefined;
        return false;
      }

      Logger.Info("mso config : " + info);

      try
      {
        JObject joText = JObject.Parse(info);
        JObject joAdditional = JObject.Parse(joText["config"]["str_additional_info_with_json_format"].ToString());

        string msoId = joAdditional["strMsoId"].ToString();
        if (string.IsNullOrEmpty(msoId)) throw new Exception("Invalid strMsoId");

        string nodeName = joAdditional["strTvSource"].ToString();
        Logger.Info($"Provider Source:[{nodeName}]");

        switch (nodeName)
        {
          case "TV":
            sourceType = ESourceType.TV;
            break;
          case "HDMI1":
            sourceType = ESourceType.HDMI1;
            break;
          case "HDMI2":
            sourceType = ESourceType.HDMI2;
            break;
          case "HDMI3":
            sourceType = ESourceType.HDMI3;
            break;
          case "HDMI4":
            sourceType = ESourceType.HDMI4;
            break;
          case "AV":
            sourceType = ESourceType.AV1;
            break;
          case "COMP":
            sourceType = ESourceType.COMP1;
            break;
          default:
            sourceType = ESourceType.Undefined;
            break;
        }
        return true;
      }
      catch (Exception ex)
      {
        Logger.Error($"Exception: {ex}");
        sourceType = ESourceType.Undefined;
        return false;
      }
    }

    /// <summary>
    /// On power on: refresh the list, resolve the current source, and arm the 5 s preload delay,
    /// which is dropped if a delay is already running. Power off only disables preloading;
    /// publishing is blocked elsewhere through IsPowerOn.
    /// </summary>
    public void OnPowerChange(Common.Manager.PowerManager.State state)
    {
      if (state == Common.Manager.PowerManager.State.On)
      {
        Logger.Info("Power State changed to ON");
        _TryToUpdateSourceList();
        _TryToUpdateCurrentSource();

        Thread thr = new Thread(() => FlagSettingThread(EDelay.Delay5Sec));
        thr.Start();
      }
      else
      {
        myContentsPreloadReady = false;
      }
    }

    /// <summary>
    /// Counts as on until InitializingThread has created the power manager.
    /// </summary>
    private bool IsPowerOn()
    {
      return (powerManager == null || powerManager.PowerState() == Common.Manager.PowerManager.State.On);
    }

    /// <summary>
    /// ID is the type name plus a discriminator. Network and USB types append UniqueKey, for
    /// example "USB/key". Analog and HDMI types append the MBR index only when it is at or above
    /// First, for example "HDMI1/3". Every other type is the bare name, such as "TV".
    /// </summary>
    private string _GenerateSourceID(SourceInfo sourceInfo)
    {
      if (sourceInfo == null) throw new NullReferenceException("sourceInfo is null");

      try
      {
        string sourceID = sourceInfo.SourceType.ToString();

        switch (sourceInfo.SourceType)
        {
          case ESourceType.DLNA:
          case ESourceType.PTP:
          case ESourceType.USB:
          case ESourceType.RVU:
          case ESourceType.WIDI:
            sourceID = sourceID + "/" + sourceInfo.UniqueKey;
            break;
          case ESourceType.AV1:
          case ESourceType.AV2:
          case ESourceType.AV3:
          case ESourceType.COMP1:
          case ESourceType.COMP2:
          case ESourceType.COMP3:
          case ESourceType.HDMI1:
          case ESourceType.HDMI2:
          case ESourceType.HDMI3:
          case ESourceType.HDMI4:
            if (sourceInfo.MbrActivityIndex >= ESourceMbrActivityIndex.First)
            {
              sourceID = sourceID + "/" + Convert.ToInt32(sourceInfo.MbrActivityIndex);
            }
            break;
        }

        Logger.Debug("SourceID : " + sourceID);
        return sourceID;
      }
      catch (Exception ex)
      {
        Logger.Error($"Error : {ex}");
        return null;
      }
    }

    /// <summary>
    /// Posts rather than runs, so resolution happens on the EventManager side and goes through the
    /// zero-timeout gate.
    /// </summary>
    private void _TryToUpdateCurrentSource()
    {
      Logger.Debug($"_TryToUpdateCurrentSource");

      EventManager.Send(OnCurrentSourceEventForMainThreadSwitching, new EventManager.Object(SourceManager.GetInstance(), ECurrentSourceEvent.User, null), EventManager.Priority.High);
    }

    /// <summary>
    /// Posts a full list refresh through the same handler that the SourceList callback uses.
    /// </summary>
    private void _TryToUpdateSourceList()
    {
      Logger.Debug($"_TryToUpdateSourceList");

      EventManager.Send(OnSourceChangeEventForMainThreadSwitching, new EventManager.Object(this, ESourceChangeEvent.SourceList), EventManager.Priority.High);
    }

    /// <summary>
    /// Waits for Done, then switches using the stored SourceInfo. An unknown ID throws from the
    /// dictionary indexer into the catch and is only logged. When the requested ID differs from the
    /// last published one and contains its own type name (for example "HDMI1/3" contains "HDMI1"),
    /// a current-source update is also requested.
    /// </summary>
    private void _ChangeSource(string sourceID, Tuple<string, string> resourceInfo = null)
    {
      Logger.Debug($"ChangeSource called!!!");

      if (sourceID == null) throw new NullReferenceException("sourceID is null");

      WaitForReady(EReadyForUse.Done);

      try
      {
        string prevSourceID = lastSentCurrentSourceID;
        string sourceType = previousSourceInfoList[sourceID].SourceType.ToString();

        SourceChangeContext.ChangeSource(previousSourceInfoList[sourceID], resourceInfo);

        if (lastSentCurrentSourceID != sourceID)
        {
          if (sourceID.Contains(sourceType))
          {
            Logger.Error($"SourceID changed ({lastSentCurrentSourceID} -> {sourceID}) but Source Type is same ---> _TryToUpdateCurrentSource");

            _TryToUpdateCurrentSource();
          }
        }
      }
      catch (Exception ex)
      {
        Logger.Error($"[{sourceID}] - Source Change Error : {ex.Message} ");
      }
    }

    /// <summary>
    /// Reverse of _SourceCategory's grouping, choosing one device type per category; for example
    /// DISC_PLAYER gives DVD. Any category without a case, including OTT, gives Undefined.
    /// </summary>
    private EDeviceType ConvertSourceCategoryToDeviceType(ESourceCategory sourceCategory)
    {
      EDeviceType deviceType;

      switch (sourceCategory)
      {
        case ESourceCategory.CABLE_BOX:
          deviceType = EDeviceType.CableSTB;
          break;
        case ESourceCategory.GAME_CONSOLE:
          deviceType = EDeviceType.Game;
          break;
        case ESourceCategory.PC:
          deviceType = EDeviceType.PC;
          break;
        case ESourceCategory.DISC_PLAYER:
          deviceType = EDeviceType.DVD;
          break;
        case ESourceCategory.HOME_THEATER:
          deviceType = EDeviceType.HTS;
          break;
        case ESourceCategory.None:
        default:
          deviceType = EDeviceType.Undefined;
          break;
      }

      Logger.Debug($"SourceCategory:[{sourceCategory}] ----> DeviceType:[{deviceType}]");

      return deviceType;
    }

    /// <summary>
    /// Builds one synthetic USB change per mount path and posts it as a USBTest event. Such events
    /// are published but are not cached and do not trigger preloading or a forced current-source
    /// update. The ID key is a fixed literal; only UsbDevicePath varies from path to path.
    /// </summary>
    private void UsbListChanged(bool connected, List<string> usbList)
    {
      Logger.Debug($"UsbListChanged called!!!");

      foreach (string mountPath in usbList)
      {
        Logger.Debug((connected ? "Connected" : "Disconnected[" + usbList.IndexOf(mountPath) + "] mount path: " + mountPath));

        SourceListChangedEventArgs args = new SourceListChangedEventArgs();
        SourceInfo sourceInfo = new SourceInfo
        {
          SourceType = ESourceType.USB,
          EditName = "Mass Storage Device",
          DetectedName = "",
          IconPath = "",
          UniqueKey = "/opt/media/USBDriveAMass Storage Device",
          ConnectionState = false,
          PowerState = ESourcePowerState.Unknown,
          MbrActivityIndex = ESourceMbrActivityIndex.Invalid,
          UsbCalledApp = "Source",
          UsbDeviceType = "USB",
          UsbDeviceName = "Mass Storage Device",
          UsbVendorName = "USB",
          UsbDevicePath = mountPath
        };

        args.sourceInfoList.Add("USB//opt/media/USBDriveAMass Storage Device", sourceInfo);

        if (connected)
        {
          args.addedList.Add("USB//opt/media/USBDriveAMass Storage Device");
        }
        else
        {
          args.removedList.Add("USB//opt/media/USBDriveAMass Storage Device");
        }

        EventManager.Send(OnSourceChangeEventForMainThreadSwitching, new EventManager.Object(this, ESourceChangeEvent.USBTest, args), EventManager.Priority.High);
      }
    }

    /// <summary>
    /// Logs one entry. The edit icon is printed only when the edit name has an entry in
    /// EditIconPath; otherwise "-" is shown. A null argument throws.
    /// </summary>
    private static void _PrintSourceInfo(SourceInfo sourceInfo, bool internalCall = false)
    {
      if (sourceInfo == null) throw new NullReferenceException("sourceInfo is null");

      string usbInfo = (sourceInfo.SourceType == ESourceType.USB ? $"usb => [{sourceInfo.UsbCalledApp} | D:{sourceInfo.UsbDeviceType} | D:{sourceInfo.UsbDeviceName} | V:{sourceInfo.UsbVendorName} | M:{sourceInfo.UsbDevicePath}]" : "");
      string editIconPath = !(string.IsNullOrEmpty(sourceInfo.EditName) || !sourceInfo.EditIconPath.ContainsKey(sourceInfo.EditName)) ? sourceInfo.EditIconPath[sourceInfo.EditName] : "-";

      Logger.Debug($"PSI - Internal:[{internalCall}]\n" +
                $"PSI  [S:{sourceInfo.SourceType} | I:{sourceInfo.MbrActivityIndex}], [E:{sourceInfo.EditName} | D:{sourceInfo.DetectedName}],\n" +
                $"PSI      [CI:{sourceInfo.IconPath} | OI:{sourceInfo.OrgIconPath}],\n" +
                $"PSI        [EI:{editIconPath}],\n" +
                $"PSI      [U:{sourceInfo.UniqueKey}], [C:{sourceInfo.ConnectionState} | P:{sourceInfo.PowerState}], [{sourceInfo.Conditions.ToString()}], [SC:{sourceInfo.SourceCategory}], [EDT:{sourceInfo.EditDeviceType}], [AM:{sourceInfo.MbrActivityMode}]\n" +
                $"PSI      {usbInfo}");
    }

    private static void _PrintSourceInfoList(Dictionary<string, SourceInfo> sourceInfoList, bool internalCall = false)
    {
      if (sourceInfoList == null) throw new NullReferenceException("sourceInfoList is null");

      Logger.Debug("SourceInfoList Count : " + sourceInfoList.Count);

      foreach (KeyValuePair<string, SourceInfo> info in sourceInfoList)
      {
        Logger.Debug("SourceID : " + info.Key);

        _PrintSourceInfo(info.Value, internalCall);
      }
    }

    private void PrintSourceListChangedEventArgs(SourceListChangedEventArgs args)
    {
      Logger.Debug($"PrintSourceListChangedEventArgs");

      _PrintSourceInfoList(args.sourceInfoList, true);

      Logger.Debug("  AddedList : " + args.addedList.Count);
      foreach (string sourceID in args.addedList)
      {
        Logger.Debug("    SourceID : " + sourceID);
      }
      Logger.Debug("  RemovedList : " + args.removedList.Count);
      foreach (string sourceID in args.removedList)
      {
        Logger.Debug("    SourceID : " + sourceID);
      }
      Logger.Debug("  ModifiedList : " + args.modifiedList.Count);
      foreach (string sourceID in args.modifiedList)
      {
        Logger.Debug("    SourceID : " + sourceID);
      }
    }

    /// <summary>
    /// SourceList callback. Invalid events, and any event while power is off, are dropped;
    /// otherwise processing runs inline on the callback thread instead of being posted.
    /// </summary>
    private static void DelegateSourceListChanged(SourceChangedEventType eventType, IntPtr userData)
    {
      Logger.Debug("SourceChangedEventType : " + eventType.ToString());
      if (eventType == SourceChangedEventType.invalid)
      {
        return;
      }

      if (!GetInstance().IsPowerOn())
      {
        Logger.Error("POWER OFF ==> Cannot update SourceList!!!");
        return;
      }

      OnSourceChangeEventForMainThreadSwitching(new EventManager.Object(GetInstance(), ESourceChangeEvent.SourceList));
    }

    private enum ESourceChangeEvent
    {
      Cache,
      SourceList,
      USBTest
    }
    /// <summary>
    /// Gate for list processing, paired with the retry flag below.
    /// </summary>
    private static object lockForOnSourceChangeEvent = new object();
    /// <summary>
    /// Set when a list event gives up waiting for the gate. The running pass then posts one more
    /// refresh and clears the flag.
    /// </summary>
    private static volatile bool retryOnSourceChangeEvent = false;

    /// <summary>
    /// Unlike the current-source gate, this waits up to 500 ms for a running pass before setting
    /// the retry flag. Cache replays a cached dictionary with DLNA icons cleared and only diffs it.
    /// SourceList fetches and diffs the live list, publishes it, and forces a current-source
    /// update. USBTest publishes prebuilt args. Publishing, caching and preloading happen only when
    /// some change list is non-empty.
    /// </summary>
    private static void OnSourceChangeEventForMainThreadSwitching(EventManager.Object context)
    {
      if (!GetInstance().IsPowerOn())
      {
        Logger.Error("POWER OFF ==> Cannot update SourceList!!!");
        return;
      }

      if (Monitor.TryEnter(lockForOnSourceChangeEvent, TimeSpan.FromMilliseconds(500)))
      {
        try
        {
          using (new Common.CheckTime("OnSourceChangeEventForMainThreadSwitching"))
          {
            Logger.Debug("OnSourceChangeEvent");
            ESourceChangeEvent from = (ESourceChangeEvent)context.param[0];
            Logger.Debug("ESourceChangeEvent from : " + from.ToString());

            SourceManager instance = (SourceManager)context.userdata;
            SourceListChangedEventArgs listChangedEventArgs = null;
            bool changed = false;
            bool updateCurrentSourceForcibly = false;

            switch (from)
            {
              case ESourceChangeEvent.Cache:
                // process last source info list
                Dictionary<string, SourceInfo> previousSourceInfoList = (Dictionary<string, SourceInfo>)context.param[1];
                foreach (var item in previousSourceInfoList)
                {
                  if (item.Value.SourceType == ESourceType.DLNA)
                  {
                    // Cached DLNA icon paths are cleared here; GetLatestSourceInfoList checks live
                    // DLNA icons on disk.
                    item.Value.IconPath = null;     // NULL-ICON
                  }
                }
                instance.MakeSourceListChangedEventArgs(previousSourceInfoList, out listChangedEventArgs);
                instance.PrintSourceListChangedEventArgs(listChangedEventArgs);
                break;

              case ESourceChangeEvent.SourceList:
                // process latest source info list
                Dictionary<string, SourceInfo> latestSourceInfoList;
                instance.GetLatestSourceInfoList(out latestSourceInfoList);
                // A null list, whether from a service that is not ready, a fetch error or no
                // connected sources, leaves previousSourceInfoList untouched and publishes
                // nothing.
                if (latestSourceInfoList == null)
                {
                  break;
                }

                instance.MakeSourceListChangedEventArgs(latestSourceInfoList, out listChangedEventArgs);
                instance.PrintSourceListChangedEventArgs(listChangedEventArgs);

                changed = true;
                updateCurrentSourceForcibly = true;
                break;

              case ESourceChangeEvent.USBTest:
                // process latest source info list
                listChangedEventArgs = (SourceListChangedEventArgs)context.param[1];
                instance.PrintSourceListChangedEventArgs(listChangedEventArgs);

                changed = true;
                break;
            }

            if (listChangedEventArgs != null && (listChangedEventArgs.addedList.Count > 0 || listChangedEventArgs.removedList.Count > 0 || listChangedEventArgs.modifiedList.Count > 0 || listChangedEventArgs.mbrChangedList.Count > 0))
            {
              Logger.Error($"Need to Send [A:{listChangedEventArgs.addedList.Count}|R:{listChangedEventArgs.removedList.Count}|M:{listChangedEventArgs.modifiedList.Count}|MC:{listChangedEventArgs.mbrChangedList.Count}]");

              if (changed)
              {
                instance.SendSourceListChangedEvent(listChangedEventArgs);
              }

              // The forced update goes through the public wrapper, which posts another
              // current-source event.
              if (updateCurrentSourceForcibly)
              {
                instance.TryToUpdateCurrentSource();
              }

              // For the Cache origin SaveSourceCache returns early, and preloading reacts only to
              // SourceList.
              instance.SaveSourceCache(from);
              instance.TryToPreloadMyContents(from);
            }
            else
            {
              Logger.Error("No Change - Do NOT Send");
            }

            if (retryOnSourceChangeEvent)
            {
              instance._TryToUpdateSourceList();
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
        Logger.Error("Already processing... SKIP");
        retryOnSourceChangeEvent = true;
      }
    }

    /// <summary>
    /// Builds a fresh ID-to-SourceInfo map from the live SourceList, skipping null and disconnected
    /// items. Analog and HDMI entries get condition flags, category and MBR mode. HDMI entries are
    /// also compared with previous HDMI entries to spot moves between MBR activities. USB entries
    /// get USB details, and DLNA icons must exist on disk with non-zero size. Edited entries keep
    /// the original icon and per-name edit icons from the previous entry. Returns null if the
    /// service is not ready, the fetch fails, or nothing is connected.
    /// </summary>
    private void GetLatestSourceInfoList(out Dictionary<string, SourceInfo> sourceInfoList)
    {
      Dictionary<string, SourceInfo> newSourceInfoList = new Dictionary<string, SourceInfo>();
      List<SourceItem> sourceItemInfoList;
      List<string> mbrChangedSourceIDs = new List<string>();

      try
      {
        if (!IsSourceServiceReady())
        {
          throw new Exception("Source Serivce is not ready yet!!! ===> ABNORMAL OPERATION!!!");
        }

        using (new Common.CheckDeadlock("SourceList.GetSourceList"))
        {
          SourceList.GetSourceList(out sourceItemInfoList);
          if (sourceItemInfoList == null)
          {
            throw new InvalidOperationException("GetSourceList returns NULL");
          }
        }
      }
      catch (Exception ex)
      {
        Logger.Error($"Exception: {ex}");
        sourceInfoList = null;
        return;
      }

      Logger.Error($"SourceList: [{sourceItemInfoList.Count}]");

      // Counts items per HDMI port, including disconnected ones. A count above 1 marks a second
      // depth device on that port.
      Dictionary<ESourceType, int> hdmiCheck = new Dictionary<ESourceType, int> { { ESourceType.HDMI1, 0 }, { ESourceType.HDMI2, 0 }, { ESourceType.HDMI3, 0 }, { ESourceType.HDMI4, 0 } };
      foreach (var item in sourceItemInfoList)
      {
        Logger.Error($"SLI  [CS:{item.connectionState}|DN:{item.detectedName}|EN:{item.editName}|IP:{item.iconPath}|MAI:{item.mbrActivityIndex}|PS:{item.powerState}|ST:{item.sourceType}|UK:{item.uniqueKey}]");

        switch ((ESourceType)item.sourceType)
        {
          case ESourceType.HDMI1:
          case ESourceType.HDMI2:
          case ESourceType.HDMI3:
          case ESourceType.HDMI4:
            hdmiCheck[(ESourceType)item.sourceType]++;
            break;
        }
      }

      foreach (var kvp in hdmiCheck)
      {
        if (kvp.Value > 1)
        {
          Logger.Error($"{kvp.Key} is 2nd depth device");
        }
      }

      foreach (SourceItem sourceItem in sourceItemInfoList)
      {
        if (sourceItem == null)
        {
          continue;
        }

        if (!sourceItem.connectionState)
        {
          Logger.Error($"SKIP -- [CS:{sourceItem.connectionState}|DN:{sourceItem.detectedName}|EN:{sourceItem.editName}|IP:{sourceItem.iconPath}|MAI:{sourceItem.mbrActivityIndex}|PS:{sourceItem.powerState}|ST:{sourceItem.sourceType}|UK:{sourceItem.uniqueKey}]");
          continue;
        }

        SourceInfo info = new SourceInfo
        {
          SourceType = (ESourceType)sourceItem.sourceType,
          EditName = (sourceItem.editName?.Length > 0) ? sourceItem.editName : null,
          DetectedName = (sourceItem.detectedName?.Length > 0) ? sourceItem.detectedName : null,
          IconPath = (sourceItem.iconPath?.Length > 0) ? sourceItem.iconPath : null,
          UniqueKey = (sourceItem.uniqueKey?.Length > 0) ? sourceItem.uniqueKey : null,
          ConnectionState = sourceItem.connectionState,
          PowerState = (ESourcePowerState)sourceItem.powerState,
          MbrActivityIndex = (ESourceMbrActivityIndex)sourceItem.mbrActivityIndex
        };

        switch (info.SourceType)
        {
          case ESourceType.AV1:
          case ESourceType.AV2:
          case ESourceType.AV3:
          case ESourceType.COMP1:
          case ESourceType.COMP2:
          case ESourceType.COMP3:
            if (info.MbrActivityIndex != ESourceMbrActivityIndex.Invalid)
            {
              info.Conditions |= ESourceCondition.Mbr;
            }
            if (info.EditName?.Length > 0 && info.EditName != info.DetectedName)
            {
              Logger.Info($"  {info.SourceType} has been edited! - {info.EditName}");
              info.Conditions |= ESourceCondition.Edited;
            }
            // BrandLogo is set when the detected name equals the edit name or has a known source
            // logo.
            if (info.DetectedName != null && (info.DetectedName == info.EditName || BrandLogo.GetInstance().HasBrandLogo(BrandLogo.EBrandLogoType.Source, info.DetectedName)))
            {
              info.Conditions |= ESourceCondition.BrandLogo;
            }

            info.SourceCategory = _SourceCategory(info);
            info.MbrActivityMode = _MbrActivityMode(info);

            break;
          case ESourceType.HDMI1:
          case ESourceType.HDMI2:
          case ESourceType.HDMI3:
          case ESourceType.HDMI4:
            if (info.DetectedName == ULTRA_HD_BD_WITH_FUNCTIONS)
            {
              info.Conditions |= ESourceCondition.UltraHD;
            }
            if (info.MbrActivityIndex != ESourceMbrActivityIndex.Invalid)
            {
              info.Conditions |= ESourceCondition.Mbr;
            }
            if (info.EditName?.Length > 0 && info.EditName != info.DetectedName)
            {
              info.Conditions |= ESourceCondition.Edited;
            }
            if (info.DetectedName != null && (info.DetectedName == info.EditName || BrandLogo.GetInstance().HasBrandLogo(BrandLogo.EBrandLogoType.Source, info.DetectedName)))
            {
              info.Conditions |= ESourceCondition.BrandLogo;
            }

            // Scans previous HDMI IDs not already claimed by an MBR move or already added in this
            // pass, stopping at the first decisive hit. A second depth item with an Invalid index
            // ends the scan. IsMbrChanged marks this item as the moved form of that old ID,
            // records it in ExtraPreSourceID and claims it. IsSameMbr ends the scan without
            // marking anything.
            foreach (var kvp in previousSourceInfoList.Where(kvp => kvp.Key.Contains("HDMI")))
            {
              if (mbrChangedSourceIDs.Contains(kvp.Key))
              {
                Logger.Info($"[{kvp.Key}] exists in mbrChangedSourceIDs");
              }
              else if (newSourceInfoList.ContainsKey(kvp.Key))
              {
                Logger.Info($"[{kvp.Key}] exists in newSourceInfoList");
              }
              else
              {
                // Example: two HDMI2 items give a count of 2, so an HDMI2 item with an Invalid
                // index is never checked for an MBR move.
                if (hdmiCheck[info.SourceType] > 1 && info.MbrActivityIndex == ESourceMbrActivityIndex.Invalid)
                {
                  Logger.Info($"Second Depth Device : [{info.SourceType}|{info.MbrActivityIndex}] ==> SKIP");
                  break;
                }

                if (kvp.Value.IsMbrChanged(info))
                {
                  info.ExtraPreSourceID = kvp.Key;
                  info.Conditions |= ESourceCondition.MbrChanged;
                  Logger.Debug($"FOUND - [{info.SourceType}|{Convert.ToInt32(kvp.Value.MbrActivityIndex)}|{info.EditName}|{info.DetectedName}] ==>> [-|{Convert.ToInt32(info.MbrActivityIndex)}|-|-]");
                  mbrChangedSourceIDs.Add(kvp.Key);
                  break;
                }

                if (kvp.Value.IsSameMbr(info))
                {
                  Logger.Info($"[{kvp.Key}] is same");
                  break;
                }
              }
            }

            info.SourceCategory = _SourceCategory(info);
            info.MbrActivityMode = _MbrActivityMode(info);

            break;
          case ESourceType.USB:
            USBData usbData;

            using (new Common.CheckDeadlock("SourceList.GetUsbData"))
            {
              try
              {
                SourceList.GetUsbData(sourceItem.uniqueKey, out usbData);
              }
              catch (Exception ex)
              {
                Logger.Error($"Error: SourceList.GetUsbData [{ex.Message}]");
                // This break leaves the type switch with no USB fields set, but the item is still
                // added below.
                break;
              }
            }

            info.UsbCalledApp = (usbData.calledApp?.Length > 0) ? usbData.calledApp : null;
            info.UsbDeviceType = (usbData.deviceType?.Length > 0) ? usbData.deviceType : null;
            info.UsbDeviceName = (usbData.deviceName?.Length > 0) ? usbData.deviceName : null;
            info.UsbVendorName = (usbData.vendorName?.Length > 0) ? usbData.vendorName : null;
            info.UsbDevicePath = (usbData.devicePath?.Length > 0) ? usbData.devicePath : null;
            Logger.Error($"SLI    [DN:{info.UsbDeviceName}|VN:{info.UsbVendorName}|DP:{info.UsbDevicePath}]");

            break;
          case ESourceType.DLNA:
            if (!string.IsNullOrEmpty(info.IconPath))
            {
              try
              {
                System.IO.FileInfo fi = new System.IO.FileInfo(info.IconPath);
                // A missing or zero-length icon file falls back to a null icon.
                if (!fi.Exists || !(fi.Length > 0))
                {
                  throw new System.IO.FileNotFoundException($"Cannot find {info.IconPath}");
                }
              }
              catch (Exception ex)
              {
                info.IconPath = null;
                Logger.Error($"Use Default Icon --> Exception: {ex.Message}");
              }
            }

            break;
        }

        string sourceID = null;
        try
        {
          sourceID = GenerateSourceID(info);
        }
        catch (Exception ex)
        {
          Logger.Error($"Cannot get SourceID : {ex.Message}");
          continue;
        }

        bool it = previousSourceInfoList.ContainsKey(sourceID);
        // A known, edited entry keeps its pre-edit icon in OrgIconPath and reuses the previous
        // icon for the same edit name, or else takes the current icon for that name. Any other
        // entry resets OrgIconPath to the live icon and clears its edit icons.
        if ((info.Conditions & ESourceCondition.Edited) == ESourceCondition.Edited && it)
        {
          info.OrgIconPath = previousSourceInfoList[sourceID].OrgIconPath;
          if (previousSourceInfoList[sourceID].EditIconPath.ContainsKey(info.EditName))
          {
            info.EditIconPath.Add(info.EditName, previousSourceInfoList[sourceID].EditIconPath[info.EditName]);
          }
          else
          {
            info.EditIconPath.Add(info.EditName, info.IconPath);
          }
        }
        else
        {
          info.OrgIconPath = info.IconPath;
          info.EditIconPath.Clear();
        }

        if (it)
        {
          // This is how an EditDeviceType set by _SetEditInfoToSourceList survives list refreshes.
          info.EditDeviceType = previousSourceInfoList[sourceID].EditDeviceType;
        }

        foreach (var kvp in info.EditIconPath)
        {
          Logger.Debug($"EDT NEW----- [{kvp.Key}|{kvp.Value}]");
        }
        if (it)
        {
          foreach (var kvp in previousSourceInfoList[sourceID].EditIconPath)
          {
            Logger.Debug($"EDT OLD----- [{kvp.Key}|{kvp.Value}]");
          }
        }

        try
        {
          // A second item that produces the same ID throws on Add and is dropped after logging, so
          // the first one wins.
          newSourceInfoList.Add(sourceID, info);
        }
        catch (Exception ex)
        {
          Logger.Debug($"Exception: {ex}");
        }
      }

      // An empty result becomes null, which the caller treats as nothing to update.
      sourceInfoList = (newSourceInfoList.Count > 0) ? newSourceInfoList : null;
      return;
    }

    /// <summary>
    /// Diffs the latest list against previousSourceInfoList using set differences: removed is old
    /// minus new, added is new minus old, and modified is the common IDs whose SourceInfo.Equals is
    /// false. It then adjusts for MBR moves, replaces previousSourceInfoList, folds in not-detected
    /// IDs, and stores the results in the latest* fields. Example: old {TV, HDMI1} and new {TV,
    /// HDMI2} with equal TV give removed [HDMI1], added [HDMI2], modified [].
    /// </summary>
    private void MakeSourceListChangedEventArgs(Dictionary<string, SourceInfo> latestSourceInfoList, out SourceListChangedEventArgs args)
    {
      List<string> latestKeys = new List<string>(latestSourceInfoList.Keys);
      foreach (string sourceID in latestKeys)
      {
        Logger.Debug("Latest SourceID : " + sourceID);
      }

      List<string> previousKeys = new List<string>(previousSourceInfoList.Keys);
      foreach (string sourceID in previousKeys)
      {
        Logger.Debug("Previous SourceID : " + sourceID);
      }

      // removed list
      List<string> removedList = previousKeys.Except(latestKeys).ToList();
      Logger.Debug("RemovedList : " + removedList.Count);
      foreach (string sourceID in removedList)
      {
        Logger.Debug("  Removed SourceID : " + sourceID);
      }

      // added list
      List<string> addedList = latestKeys.Except(previousKeys).ToList();
      Logger.Debug("AddedList : " + addedList.Count);
      foreach (string sourceID in addedList)
      {
        Logger.Debug("  Added SourceID : " + sourceID);
      }

      // modified list
      List<string> modifiedList = new List<string>();

      // Not the new and the removed item
      List<string> sameKeys = latestKeys.Except(addedList).ToList();
      // IDs present in both lists; only these are compared for modification.
      Logger.Debug("Legacy List : " + sameKeys.Count);
      foreach (string sourceID in sameKeys)
      {
        if (latestSourceInfoList[sourceID].Equals(previousSourceInfoList[sourceID]))
        {
          Logger.Debug("  No Change - SourceID : " + sourceID);
        }
        else
        {
          Logger.Debug("  Modified - SourceID : " + sourceID);
          modifiedList.Add(sourceID);
        }
      }

      // mbr changed list
      Dictionary<string, string> mbrChangedList = new Dictionary<string, string>();
      try
      {
        // Each moved entry adds old ID → new ID to mbrChangedList. Example: "HDMI1/3" moving to a
        // new "HDMI1/4" gives {"HDMI1/3": "HDMI1/4"}; "HDMI1/3" then leaves removedList, "HDMI1/4"
        // leaves addedList and joins modifiedList. A duplicate old ID makes Add throw, and the
        // catch skips the remaining adjustments.
        List<string> mbrChangedKeyList = latestSourceInfoList.Where(kvp => (kvp.Value.Conditions & ESourceCondition.MbrChanged) == ESourceCondition.MbrChanged).Select(kvp => kvp.Key).ToList();

        if (mbrChangedKeyList.Count > 0)
        {
          Logger.Debug($"MbrChanged List exists --- Count:[{mbrChangedKeyList.Count}]");
          List<string> oldIdForMbrChangedKeyList = new List<string>();

          foreach (string key in mbrChangedKeyList)
          {
            string oldID = latestSourceInfoList[key].ExtraPreSourceID;
            oldIdForMbrChangedKeyList.Add(oldID);

            Logger.Debug($"  Old:[{oldID}] --->>> New:[{key}]");

            mbrChangedList.Add(oldID, key);
          }

          foreach (string key in mbrChangedKeyList)
          {
            // A new ID that was already present, and is not itself a moved-from ID, goes into
            // removedList and is taken out of modifiedList at this step.
            if (previousSourceInfoList.ContainsKey(key) && !mbrChangedList.ContainsKey(key))
            {
              Logger.Info($"[{key}] should be removed!");
              removedList.Add(key);
              modifiedList.Remove(key);
            }
          }

          removedList = removedList.Except(oldIdForMbrChangedKeyList).ToList();
          foreach (string sourceID in removedList)
          {
            Logger.Debug("  -- Removed SourceID : " + sourceID);
          }

          addedList = addedList.Except(mbrChangedKeyList).ToList();
          foreach (string sourceID in addedList)
          {
            Logger.Debug("  ++ Added SourceID : " + sourceID);
          }

          modifiedList.AddRange(mbrChangedKeyList);
          foreach (string sourceID in modifiedList)
          {
            Logger.Debug("  ** Modified SourceID : " + sourceID);
          }

          modifiedList = modifiedList.Distinct().ToList();
          foreach (string sourceID in modifiedList)
          {
            Logger.Debug("  **** Modified SourceID : " + sourceID);
          }
        }
      }
      catch (Exception ex)
      {
        Logger.Debug($"Exception: {ex}");
      }

      // From here on previousSourceInfoList is the new list, so other lookups see it before any
      // handler is notified.
      previousSourceInfoList = latestSourceInfoList;

      if (notDetectedRemovedList.Count > 0)
      {
        foreach (string notDetectedRemoved in notDetectedRemovedList)
        {
          if (string.IsNullOrEmpty(notDetectedRemoved))
          {
            continue;
          }
          // An ID that some change list already accounts for is skipped.
          if (addedList.Contains(notDetectedRemoved) ||
              removedList.Contains(notDetectedRemoved) ||
              modifiedList.Contains(notDetectedRemoved) ||
              mbrChangedList.ContainsKey(notDetectedRemoved) ||
              mbrChangedList.ContainsValue(notDetectedRemoved))
          {
            continue;
          }

          Logger.Error($"Cannot find [{notDetectedRemoved}] from all lists ==> remove");
          removedList.Add(notDetectedRemoved);
        }

        // Emptied after every diff in which it had entries, including entries that were skipped.
        notDetectedRemovedList.Clear();
      }

      args = new SourceListChangedEventArgs()
      {
        sourceInfoList = latestSourceInfoList,
        addedList = latestAddedList = addedList,
        removedList = latestRemovedList = removedList,
        modifiedList = latestModifiedList = modifiedList,
        mbrChangedList = latestMbrChangedList = mbrChangedList
      };
    }

    /// <summary>
    /// Only SourceList diffs that added an ID containing USB, PTP or DLNA start the preload thread,
    /// and only after the delay flag is set. For example, an added "DLNA/abc" contains "DLNA".
    /// </summary>
    private void TryToPreloadMyContents(ESourceChangeEvent from)
    {
      if (!myContentsPreloadReady)
      {
        Logger.Info("Not ready to preload MyContents.");
        return;
      }

      Logger.Debug($"TryToPreloadMyContents - from:[{from}]");

      if (from == ESourceChangeEvent.SourceList)
      {
        if (latestAddedList.Any(id => sourceTypesForMyContentsPreloading.Any(source => id.Contains(source))))
        {
          Logger.Debug("Start OnPreloadMyContents");
          new Thread(OnPreloadMyContents).Start();
        }
      }
    }

    /// <summary>
    /// Runs on its own thread. Skips when the configured DDR size is at or below the enum default,
    /// or when the target app is already running; otherwise it launches the app with preloading set
    /// to "true".
    /// </summary>
    private static void OnPreloadMyContents()
    {
      Logger.Debug("OnPreloadMyContents Thread");

      int memorySize;
      Config.GetInstance().GetConfigInt(Config.EIntKey.DdrMemorySize, out memorySize);
      Tizen.TV.System.Config.SystemInfoDdrE ddrMemorySize = (Tizen.TV.System.Config.SystemInfoDdrE)memorySize;

      if (ddrMemorySize <= default(Tizen.TV.System.Config.SystemInfoDdrE))
      {
        Logger.Debug($"Do not preload ddrMemorySize: {memorySize}|{ddrMemorySize.ToString()}");
        return;
      }

      bool running = Util.CommonApp.IsRunning("com.quavilor.tv.mycontents");
      if (!running)
      {
        Logger.Debug("Preloading...");

        Dictionary<string, string> param = new Dictionary<string, string>
        {
          { "preloading", "true" }
        };

        AppLauncher.LaunchApp("com.quavilor.tv.mycontents", param, false);
      }
    }

    /// <summary>
    /// Takes a snapshot of live handlers under the lock. Async handlers are posted first through
    /// EventManager, then sync handlers are called inline on this thread, each group in
    /// registration order. Power is checked before each send, and power off abandons the remaining
    /// ones.
    /// </summary>
    private void SendSourceListChangedEvent(SourceListChangedEventArgs e)
    {
      if (!GetInstance().IsPowerOn())
      {
        Logger.Error("POWER OFF ==> DO NOT SEND Update Event!!!");
        return;
      }

      using (new Common.CheckDeadlock("SendSourceListChangedEvent"))
      {
        List<SourceListChangedEvent> syncItemList = new List<SourceListChangedEvent>();
        List<SourceListChangedEvent> asyncItemList = new List<SourceListChangedEvent>();

        lock (lockForSourceListChagnedEvent)
        {
          foreach (var item in sourceListChangedSyncEventHandler)
          {
            SourceListChangedEvent to;
            item.TryGetTarget(out to);

            if (to != null)
            {
              syncItemList.Add(to);
            }
          }

          foreach (var item in sourceListChangedAsyncEventHandler)
          {
            SourceListChangedEvent to;
            item.TryGetTarget(out to);

            if (to != null)
            {
              asyncItemList.Add(to);
            }
          }
        }

        foreach (var item in asyncItemList)
        {
          if (!GetInstance().IsPowerOn())
          {
            Logger.Error("POWER OFF ==> DO NOT SEND Update Event!!!");
            return;
          }
          EventManager.Send(
            context =>
            {
              SourceListChangedEvent asyncItem;
              if ((asyncItem = context.param[0] as SourceListChangedEvent) != null)
              {
                asyncItem.Invoke(context.userdata, context.param[1] as SourceListChangedEventArgs);
              }
            },
            new EventManager.Object(this, item, e), EventManager.Priority.High);
        }

        using (new Common.CheckTime("Sync:SendSourceListChangedEvent"))
        {
          foreach (var item in syncItemList)
          {
            if (!GetInstance().IsPowerOn())
            {
              Logger.Error("POWER OFF ==> DO NOT SEND Update Event!!!");
              return;
            }
            item.Invoke(this, e);
          }
        }
      }
    }

    /// <summary>
    /// Queues an unknown ID once, ignoring empty or already-queued IDs, and requests a list refresh
    /// so the next diff can report it as removed.
    /// </summary>
    private void NotifyNonDetectedRemovedSource(string sourceID)
    {
      if (!string.IsNullOrEmpty(sourceID) && !notDetectedRemovedList.Contains(sourceID))
      {
        Logger.Error($"Add [{sourceID}] to notDetectedRemovedList");
        notDetectedRemovedList.Add(sourceID);
        _TryToUpdateSourceList();
      }
    }
  }
}
