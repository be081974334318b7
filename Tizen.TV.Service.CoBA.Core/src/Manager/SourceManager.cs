/*
 * Tracks which input source the TV is showing and tells registered listeners when it changes.
 * Config changes to the current-source and last-service keys arrive through
 * IConfigStrListener.OnChange and are posted through FSEventManager to
 * OnCurrentSourceEventForMainThreadSwitching. That method resolves a source ID with
 * GetCurrentSourceID and passes it to SendCurrentSourceEvent. Resolution reads the current-source
 * config value, either a plain service name or JSON, maps it to a SourceServiceType, and matches
 * it against previousSourceInfoList, building an ID with GenerateSourceID when no entry matches.
 * Shared state is the singleton's previous source ID, service type and list, plus static handler
 * lists under their own locks and static last-sent values that suppress repeat events. Most public
 * members forward to underscore-prefixed counterparts.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    using Tizen.TV.Service.CoBA.Common;
    using Tizen.TV.System.Mbr;
    using Tizen.TV.System.Framework.Lwipc;
    using Tizen.TV.System.Config;
    using Tizen.TV.System.Hdmicec;
    using Tizen.TV.Service.SourceList;
    using Tizen.TV.Broadcast.TVService;
    using Tizen.TV.Broadcast.TVService.API.Interface;

    public sealed partial class SourceManager : IConfigStrListener, PowerManager.IListener
    {
        /// <summary>
        /// Says what started a current-source update; only Vconf carries a changed config value as
        /// a second event parameter, and the other two resolve from the stored config.
        /// </summary>
        private enum CurrentSourceEventType
        {
            Init,
            Vconf,
            User,
        }

        /// <summary>
        /// Carries the outcome of GetCurrentSourceIDAsync, because an async method cannot have out
        /// parameters; GetCurrentSourceID unpacks it back into outs.
        /// </summary>
        private class CurrentSourceInfoResult
        {
            public bool Result { get; set; } = false;

            public string SourceID { get; set; } = null;

            public string SystemSourceType { get; set; } = null;
        }

        /// <summary>
        /// Last non-empty source ID that GetCurrentSourceIDAsync resolved; callers fall back to it
        /// when the current source is an app or remote workspace and resolves to an empty ID.
        /// </summary>
        private string previousSourceID;
        /// <summary>
        /// Service type seen on the previous resolution; a change from it triggers
        /// _TryToUpdateCurrentSource inside GetCurrentSourceIDAsync.
        /// </summary>
        private SourceServiceType previousSourceType;
        private SourceListChanged sourceListEventCallback;

        /// <summary>
        /// Guards OnCurrentSourceEventForMainThreadSwitching so only one resolution runs at a time;
        /// it is entered with a zero timeout and never waited on.
        /// </summary>
        private static object lockForOnCurrentSourceEvent = new object();
        /// <summary>
        /// Set when an event arrives while another is being processed, so the running handler
        /// repeats the update once it finishes; volatile because a different thread may set it.
        /// </summary>
        private static volatile bool retryOnCurrentSourceEvent = false;
        /// <summary>
        /// Source ID and service type of the last event sent to listeners, used by
        /// SendCurrentSourceEvent to drop an event identical to the previous one.
        /// </summary>
        private static string lastSentCurrentSourceID = null;
        private static string lastSentCurrentSourceServiceType = null;

        public delegate void CurrentSourceEvent(object sender, CurrentSourceEventArgs e);
        public delegate void SourceListChangedEvent(object sender, SourceListChangedEventArgs e);
        private static readonly object lockForSourceListChagnedEvent = new object();
        private static readonly object lockForCurrentSourceEvent = new object();
        /// <summary>
        /// The handler lists hold weak references, so a registered delegate that its owner stops
        /// referencing can be collected and then stops receiving events.
        /// </summary>
        private static readonly List<WeakReference<SourceListChangedEvent>> sourceListChangedSyncEventHandler = new List<WeakReference<SourceListChangedEvent>>();
        private static readonly List<WeakReference<SourceListChangedEvent>> sourceListChangedAsyncEventHandler = new List<WeakReference<SourceListChangedEvent>>();
        private static readonly List<WeakReference<CurrentSourceEvent>> currentSourceEventHandler = new List<WeakReference<CurrentSourceEvent>>();
        private static readonly object lockForInit = new object();
        private static readonly object lockForFlagSetting = new object();

        /// <summary>
        /// Maps each service type to the string stored in the current-source and last-service
        /// config keys; lookups go both ways. The field shares its name with the enum, so the enum
        /// type is written as Manager.SourceServiceType where both are in scope.
        /// </summary>
        internal static readonly Dictionary<SourceServiceType, string> SourceServiceType = new Dictionary<SourceServiceType, string>()
        {
            { Manager.SourceServiceType.Unknown, "unknown" },
            { Manager.SourceServiceType.TvService, "tv-service" },
            { Manager.SourceServiceType.VcService, "vc-service" },
            { Manager.SourceServiceType.Rvu, "rvu" },
            { Manager.SourceServiceType.Dlna, "dlna" },
            { Manager.SourceServiceType.Ptp, "ptp" },
            { Manager.SourceServiceType.Usb, "usb" },
            { Manager.SourceServiceType.Widi, "widi" },
            { Manager.SourceServiceType.AppSource, "app-source" },
            { Manager.SourceServiceType.RemoteWorkspace, "remoteworkspace" },
        };

        /// <summary>
        /// Known sources keyed by source ID; GetCurrentSourceIDAsync searches it to match the live
        /// source, and treats an empty dictionary as having no list to search.
        /// </summary>
        private Dictionary<string, SourceInfo> previousSourceInfoList = new Dictionary<string, SourceInfo>();
        private List<string> latestAddedList = new List<string>();
        private List<string> latestRemovedList = new List<string>();
        private List<string> latestModifiedList = new List<string>();
        private Dictionary<string, string> latestMbrChangedList = new Dictionary<string, string>();
        private List<string> notDetectedRemovedList = new List<string>();
        private ReadyForUse readyForUse = ReadyForUse.Init;
        private bool mbrReady = false;
        private bool sourceServiceReady = false;
        /// <summary>
        /// Eagerly created singleton; every instance field below belongs to this one object.
        /// </summary>
        private static readonly SourceManager instance = new SourceManager();
        private bool myContentsPreloadReady = false;
        private SourceCache sourceCache = null;
        private PowerManager powerManager = null;

        public static SourceManager GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// The sync flag only chooses which of the two lists gets the handler. A handler already
        /// present in that list is logged and ignored, so it is stored at most once per list,
        /// though the same delegate can sit in both.
        /// </summary>
        public void RegisterEventHandler(SourceListChangedEvent eventHandler, bool sync = false)
        {
            FSLogger.Debug("");

            lock (lockForSourceListChagnedEvent)
            {
                if(sync)
                {
                    if (sourceListChangedSyncEventHandler.Any(item => item.Get() == eventHandler))
                    {
                        FSLogger.Error($"Already Registered Sync EventHandler : [{eventHandler}]");
                        return;
                    }

                    sourceListChangedSyncEventHandler.Add(new WeakReference<SourceListChangedEvent>(eventHandler));
                }
                else
                {
                    if (sourceListChangedAsyncEventHandler.Any(item => item.Get() == eventHandler))
                    {
                        FSLogger.Error($"Already Registered Async EventHandler : [{eventHandler}]");
                        return;
                    }

                    sourceListChangedAsyncEventHandler.Add(new WeakReference<SourceListChangedEvent>(eventHandler));
                }

                // Logs every registered handler after each registration; entries whose target has
                // been collected log an empty target.
                foreach (var item in sourceListChangedSyncEventHandler)
                {
                    item.TryGetTarget(out var target);
                    FSLogger.Debug($"Sync item-----[{target}]");
                }

                foreach (var item in sourceListChangedAsyncEventHandler)
                {
                    item.TryGetTarget(out var target);
                    FSLogger.Debug($"Async item-----[{target}]");
                }
            }
        }

        /// <summary>
        /// Removes the handler from both lists and, in the same pass, prunes entries for which Get
        /// returns null, so unregistering also cleans out collected handlers.
        /// </summary>
        public void UnregisterEventHandler(SourceListChangedEvent eventHandler)
        {
            FSLogger.Debug("");

            if (eventHandler == null)
                return;

            lock (lockForSourceListChagnedEvent)
            {
                sourceListChangedSyncEventHandler.RemoveAll(item => item.Get() == eventHandler);
                sourceListChangedSyncEventHandler.RemoveAll(item => item.Get() == null);
                sourceListChangedAsyncEventHandler.RemoveAll(item => item.Get() == eventHandler);
                sourceListChangedAsyncEventHandler.RemoveAll(item => item.Get() == null);
            }
        }

        /// <summary>
        /// Same duplicate rule as the source-list registration: a handler already in the list is
        /// logged and not added again.
        /// </summary>
        public void RegisterEventHandler(CurrentSourceEvent eventHandler)
        {
            FSLogger.Debug("");

            lock (lockForCurrentSourceEvent)
            {
                if (currentSourceEventHandler.Any(item => item.Get() == eventHandler))
                {
                    FSLogger.Error($"Already Registered EventHandler : [{eventHandler}]");
                    return;
                }

                currentSourceEventHandler.Add(new WeakReference<CurrentSourceEvent>(eventHandler));

                foreach (var item in currentSourceEventHandler)
                {
                    item.TryGetTarget(out var target);
                    FSLogger.Debug($"item-----[{target}]");
                }
            }
        }

        /// <summary>
        /// Besides removing the given handler, drops entries for which Get returns null.
        /// </summary>
        public void UnregisterEventHandler(CurrentSourceEvent eventHandler)
        {
            FSLogger.Debug("");

            if (eventHandler == null)
                return;

            lock (lockForCurrentSourceEvent)
            {
                currentSourceEventHandler.RemoveAll(item => item.Get() == eventHandler);
                currentSourceEventHandler.RemoveAll(item => item.Get() == null);
            }
        }

        public void GetSourceInfo(string sourceID, out SourceInfo sourceInfo)
        {
            _GetSourceInfo(sourceID, out sourceInfo);
        }

        public SourceType SourceType(string sourceID)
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
        /// Passing null makes GetCurrentServiceTypeInfo read the current-source config value
        /// itself; the parsed JSON object is discarded.
        /// </summary>
        public SourceServiceType CurrentSourceServiceType()
        {
            GetCurrentServiceTypeInfo(null, out var serviceType, out var obj);
            return serviceType;
        }

        /// <summary>
        /// A cached true flag short-circuits the query; otherwise the readiness check runs on every
        /// call.
        /// </summary>
        public bool IsSourceServiceReady()
        {
            return sourceServiceReady || _IsSourceServiceReady();
        }

        /// <summary>
        /// Returns false whenever MBR is unsupported, even if the mbrReady flag is set.
        /// </summary>
        public bool IsMbrReady()
        {
            if (!_IsMbrSupported())
                return false;

            return mbrReady || _IsMbrReady();
        }

        /// <summary>
        /// Before the source service is ready, the category already stored on sourceInfo is
        /// returned instead of a live value; sourceInfo must not be null on either path.
        /// </summary>
        public SourceCategory SourceCategory(SourceInfo sourceInfo)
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
        /// Same pattern as SourceCategory: the live activity mode only once MBR is ready, otherwise
        /// the value stored on sourceInfo.
        /// </summary>
        public SourceMbrActivityMode MbrActivityMode(SourceInfo sourceInfo)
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

        public void GetBrandNameForSTB(SourceType sourceType, out List<string> brandName)
        {
            _GetBrandNameForSTB(sourceType, out brandName);
        }

        public bool IsHdmiConnected(SourceType sourceType)
        {
            return _IsHdmiConnected(sourceType);
        }

        public bool GetHdmiDetectionState(SourceType sourceType, out string detectionState)
        {
            return _GetHdmiDetectionState(sourceType, out detectionState);
        }

        public bool IsHdmiDetected(SourceType sourceType)
        {
            return _IsHdmiDetected(sourceType);
        }

        public bool GetReceiverConnectionState(SourceType sourceType, out ReceiverConnectionState connectionState)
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

        public bool GetProviderSourceType(out SourceType sourceType)
        {
            return _GetProviderSourceType(out sourceType);
        }


        public bool SetEditInfoToSourceList(Dictionary<string, string> previousEditPayload, string resultJson)
        {
            return _SetEditInfoToSourceList(previousEditPayload, resultJson);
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
            _PrintSourceInfo(sourceInfo);
        }

        public static void PrintSourceInfoList(Dictionary<string, SourceInfo> sourceInfoList)
        {
            _PrintSourceInfoList(sourceInfoList);
        }

        /// <summary>
        /// Reacts to config changes only while power is on; when off, the change is logged and
        /// dropped, so nothing is sent until a later change or an explicit update.
        /// </summary>
        void IConfigStrListener.OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.Debug("DelegateChangeConfigStrHandler : " + key);

            if (!GetInstance().IsPowerOn())
            {
                FSLogger.Error("POWER OFF ==> Cannot update CurrentSource!!!");
                return;
            }

            switch (key)
            {
                // The changed value is passed on so resolution uses it directly instead of
                // rereading the config.
                case FSConfigAdapter.StrKey.CurrentSource:
                    FSLogger.Debug($"[{key}] changed value : {changedValue}");
                    FSEventManager.Send(OnCurrentSourceEventForMainThreadSwitching,
                        new FSEventManager.Object(GetInstance(), CurrentSourceEventType.Vconf, changedValue));
                    break;
                // A last-service change carries no source value; null makes resolution reread the
                // current-source key, which is then checked together with the new last service.
                case FSConfigAdapter.StrKey.LastService:
                    FSLogger.Debug($"[{key}] changed value : {changedValue}");
                    FSEventManager.Send(OnCurrentSourceEventForMainThreadSwitching,
                        new FSEventManager.Object(GetInstance(), CurrentSourceEventType.Vconf, (string)null));
                    break;
            }
        }

        /// <summary>
        /// Runs one current-source resolution and notifies listeners. If another run holds the
        /// lock, this event is skipped and the retry flag is set, so the running call repeats the
        /// update once it is done instead of queuing events.
        /// </summary>
        private static void OnCurrentSourceEventForMainThreadSwitching(FSEventManager.Object context)
        {
            if (Monitor.TryEnter(lockForOnCurrentSourceEvent, TimeSpan.FromMilliseconds(0)))
            {
                try
                {
                    // context.param[0] is the CurrentSourceEventType; for Vconf, param[1] is the
                    // changed config value, and userdata is the SourceManager.
                    using (new CheckTime($"OnCurrentSourceEvent : {context.param[0]}"))
                    {
                        var type = (CurrentSourceEventType)context.param[0];
                        FSLogger.Debug($"ECurrentSourceEvent from : " + type.ToString());

                        var mgr = (SourceManager)context.userdata;

                        CurrentSourceEventArgs csea = null;
                        bool success = false;
                        string sourceID = null;
                        string systemSourceType = null;

                        // All three cases build the same event args; only Vconf passes a config
                        // value. A null resolved ID or type falls back to the previous source ID
                        // and the string of the previous service type.
                        switch (type)
                        {
                            case CurrentSourceEventType.Vconf:
                                var changedValue = (string)context.param[1];
                                success = mgr.GetCurrentSourceID(changedValue, out sourceID, out systemSourceType);
                                csea = new CurrentSourceEventArgs { sourceID = sourceID ?? mgr.previousSourceID, sourceServiceType = systemSourceType ?? SourceServiceType[mgr.previousSourceType] };
                                break;
                            case CurrentSourceEventType.Init:
                                success = mgr.GetCurrentSourceID(null, out sourceID, out systemSourceType);
                                csea = new CurrentSourceEventArgs { sourceID = sourceID ?? mgr.previousSourceID, sourceServiceType = systemSourceType ?? SourceServiceType[mgr.previousSourceType] };
                                break;
                            case CurrentSourceEventType.User:
                                success = mgr.GetCurrentSourceID(null, out sourceID, out systemSourceType);
                                csea = new CurrentSourceEventArgs { sourceID = sourceID ?? mgr.previousSourceID, sourceServiceType = systemSourceType ?? SourceServiceType[mgr.previousSourceType] };
                                break;
                        }

                        // Listeners are told only when resolution reports success; a failed lookup
                        // leaves them on the last sent source.
                        if (success)
                        {
                            mgr.SendCurrentSourceEvent(csea);

                            // For one specific package name, records the selected live-TV input in
                            // config: a TV source always, an HDMI source only when it is a live-TV
                            // cable box.
                            if (DB.PACKAGE_NAME == "com.quavilor.tv.csfs")
                            {
                                mgr.GetSourceInfo(sourceID, out var sourceInfo);

                                if (sourceInfo != null)
                                {
                                    var source = sourceInfo.SourceType;
                                    switch (source)
                                    {
                                        case (Manager.SourceType.TV):
                                            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.FLAG_SELECTED_MULTI_LIVETV, sourceInfo.SourceType.ToString());
                                            break;
                                        case (Manager.SourceType.HDMI1):
                                        case (Manager.SourceType.HDMI2):
                                        case (Manager.SourceType.HDMI3):
                                        case (Manager.SourceType.HDMI4):
                                            if (mgr.IsLiveTVCableBox(sourceInfo))
                                            {
                                                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.FLAG_SELECTED_MULTI_LIVETV, sourceInfo.SourceType.ToString());
                                            }
                                            break;
                                    }
                                }
                            }
                        }

                        // Repeats the update for an event dropped while this one ran; the flag is
                        // cleared only after the retry call returns.
                        if (retryOnCurrentSourceEvent)
                        {
                            mgr._TryToUpdateCurrentSource();
                            retryOnCurrentSourceEvent = false;
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error($"Exception: {e}");
                }
                finally
                {
                    // Released in finally so an exception during resolution cannot leave later
                    // events skipped forever.
                    Monitor.Exit(lockForOnCurrentSourceEvent);
                }
            }
            else
            {
                // The skipped event's own value is not kept; the retry rereads the current state
                // instead.
                FSLogger.Error("Already processing... SKIP");
                retryOnCurrentSourceEvent = true;
            }
        }

        /// <summary>
        /// Throws on a null ID rather than returning false. An ID missing from the known list is
        /// reported through NotifyNonDetectedRemovedSource and counts as not current.
        /// </summary>
        private bool _IsCurrentSource(string sourceID)
        {
            FSLogger.Debug("SourceID: " + sourceID);

            if (sourceID  == null)
            {
                throw new NullReferenceException("sourceID is null");
            }

            // Called before reading previousSourceInfoList.
            WaitForReady(ReadyForUse.Phase1);

            try
            {
                bool isCurrent = false;

                if (!previousSourceInfoList.ContainsKey(sourceID))
                {
                    FSLogger.Error("Cannot find : " + sourceID);
                    NotifyNonDetectedRemovedSource(sourceID);
                    return isCurrent;
                }

                if (!GetCurrentSourceID(null, out var key_sourceID, out _))
                {
                    FSLogger.Error("Cannot Get Current SourceID!!!");
                    return isCurrent;
                }

                // An empty current ID comes from app or remote-workspace sources; then the last
                // real source counts as current. Example: current is an app and previousSourceID
                // is the ID passed in, so the result is true.
                isCurrent = (sourceID == key_sourceID) || (string.IsNullOrEmpty(key_sourceID) && (sourceID == previousSourceID));

                return isCurrent;
            }
            catch (Exception e)
            {
                FSLogger.Error($"Error : {e}");
                return false;
            }
        }

        /// <summary>
        /// Builds the ID from the info and reuses the string overload through the public method,
        /// which also checks the known list and waits again.
        /// </summary>
        private bool _IsCurrentSource(SourceInfo sourceInfo)
        {
            if (sourceInfo == null)
            {
                throw new NullReferenceException("sourceInfo is null");
            }

            WaitForReady(ReadyForUse.Phase1);

            var sourceID = GenerateSourceID(sourceInfo);

            return IsCurrentSource(sourceID);
        }

        /// <summary>
        /// For app-source, the empty resolved ID is replaced with the last real source ID; a
        /// remote-workspace empty ID is returned as is.
        /// </summary>
        private bool _GetCurrentSourceID(out string sourceID)
        {
            WaitForReady(ReadyForUse.Phase1);

            var success = GetCurrentSourceID(null, out sourceID, out var systemSourceType);

            if (string.IsNullOrEmpty(sourceID) && (systemSourceType == "app-source"))
            {
                sourceID = previousSourceID;
            }

            return success;
        }

        /// <summary>
        /// Converts the resolved ID into the names the launcher uses. Any exception, including a
        /// null resolved ID, makes both outs null and the result false.
        /// </summary>
        private bool _GetCurrentSourceIDForLauncher(out string sourceID, out string systemSourceType)
        {
            WaitForReady(ReadyForUse.Phase1);

            try
            {
                var success = GetCurrentSourceID(null, out sourceID, out systemSourceType);

                if (sourceID == null)
                {
                    throw new Exception("sourceID is null");
                }

                // A tuner source on the TV service is reported as RF, or as TVPLUS when the main
                // profile's current channel is virtual; if that check throws, RF is kept.
                if ((sourceID == Manager.SourceType.TV.ToString()) && (systemSourceType == "tv-service"))
                {
                    sourceID = "RF";

                    try
                    {
                        using (var svcData = Singleton<TVServiceManager>.GetInstance().GetCurrentServiceData(Tizen.TV.Broadcast.TVService.Types.Profile.Main))
                        {
                            if (svcData.GetChannelType() == Tizen.TV.Broadcast.TVService.Types.ChannelType.Virtual)
                            {
                                sourceID = "TVPLUS";
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.Error("Can't determine current source is TVPlus / RF. " + e.Message);
                    }
                }
                else if (systemSourceType == "vc-service")
                {
                    sourceID = "TVPLUS";
                }
                else if (!(sourceID.Contains("HDMI")) && systemSourceType == "app-source")
                {
                    sourceID = null;
                }

                FSLogger.Debug($"Converted Current Source ID for Launccher : [{sourceID}]_[{systemSourceType}]");

                return success;
            }
            catch (Exception e)
            {
                sourceID = null;
                systemSourceType = null;
                FSLogger.Error($"Error : {e}");
                return false;
            }
        }

        /// <summary>
        /// Runs the async lookup on a pool thread and blocks on Result, so the caller waits for the
        /// whole resolution, including any _TryToUpdateCurrentSource call made inside it.
        /// </summary>
        private bool GetCurrentSourceID(string key_value, out string sourceID, out string systemSourceType)
        {
            using (new CheckTime($"GetCurrentSourceID"))
            {
                Task<CurrentSourceInfoResult> task = Task.Run(async () => await GetCurrentSourceIDAsync(key_value));
                CurrentSourceInfoResult result = task.Result;

                sourceID = result.SourceID;
                systemSourceType = result.SystemSourceType;
                return result.Result;
            }
        }

        /// <summary>
        /// Returns true unless a step fails; the outcome is collected by the inner lambda into the
        /// captured locals and packed into the result once the task ends.
        /// </summary>
        private async Task<CurrentSourceInfoResult> GetCurrentSourceIDAsync(string key_value)
        {
            bool bRet = true;
            string sourceID = null;
            string systemSourceType = null;
            FSLogger.Debug("key_value : " + key_value);

            using (new CheckTime("GetCurrentSourceIDAsync"))
            {
                await Task.Run(() =>
            {
                bool fromSetting = false;

                // With no known sources there is nothing to match, so each branch below builds an
                // ID straight from a fresh SourceInfo.
                var bNocontents = (previousSourceInfoList.Count == 0);
                if (bNocontents)
                {
                    FSLogger.Debug("no list");
                    fromSetting = true;
                }

                try
                {
                    GetCurrentServiceTypeInfo(key_value, out SourceServiceType serviceType, out JObject obj);
                    var type = serviceType;

                    switch (type)
                    {
                        case Manager.SourceServiceType.TvService: //AIR or Cable
                        {
                            // Starts as -1 cast to the enum so an unfilled value is not a real
                            // source; the real value comes from GetCurrentSourceInfo.
                            Tizen.TV.Broadcast.TVService.Types.Source realSrc = (Tizen.TV.Broadcast.TVService.Types.Source)(-1);
                            int result = (int)VideoCtrlResult.ERROR;

                            using (new CheckDeadlock("TVS: GetCurrentSourceInfo"))
                            {
                                ISourceControl sourceControl = TVServiceAPI.Instance().CreateSourceControl(Tizen.TV.Broadcast.TVService.Types.Profile.Main, (ushort)0);
                                result = sourceControl.GetCurrentSourceInfo(ref realSrc);
                            }

                            if (result != (int)VideoCtrlResult.SUCCESS)
                            {
                                FSLogger.Error($"Cannot get current source type from GetCurrentSourceInfo!!! result : {result}");
                                bRet = false;
                                break;
                            }

                            // The cast keeps the numeric value, mapping the broadcast service's
                            // source enum onto this SourceType by number.
                            SourceType realSourceType = (SourceType)realSrc;
                            FSLogger.Debug($"Source Type : [{realSourceType}]|[{realSrc}]");

                            switch (realSourceType)
                            {
                                case Manager.SourceType.TV:
                                case Manager.SourceType.AV1:
                                case Manager.SourceType.AV2:
                                case Manager.SourceType.AV3:
                                case Manager.SourceType.COMP1:
                                case Manager.SourceType.COMP2:
                                case Manager.SourceType.COMP3:
                                    if(!fromSetting)
                                    {
                                        // FirstOrDefault on a dictionary yields a pair with a null
                                        // Key when nothing matches, which sends control to the
                                        // generate-ID fallback below.
                                        var first = previousSourceInfoList.Where(kvp => kvp.Value.SourceType == realSourceType).FirstOrDefault();
                                        sourceID = first.Key;
                                    }

                                    if(sourceID == null)
                                    {
                                        SourceInfo sourceInfo = new SourceInfo() { SourceType = realSourceType };
                                        sourceID = GenerateSourceID(sourceInfo);
                                    }
                                    break;
                                case Manager.SourceType.HDMI1:
                                case Manager.SourceType.HDMI2:
                                case Manager.SourceType.HDMI3:
                                case Manager.SourceType.HDMI4:
                                    if(!fromSetting)
                                    {
                                        // HDMI entries are told apart by MBR activity index as
                                        // well as port, so the live index from Mbr selects among
                                        // several entries on the same port.
                                        var currentActivityIndex = (SourceMbrActivityIndex)Mbr.GetActivityIndex();
                                        var first = previousSourceInfoList.Where(kvp => kvp.Value.SourceType == realSourceType)
                                                                          .Where(kvp => kvp.Value.MbrActivityIndex == currentActivityIndex)
                                                                          .FirstOrDefault();
                                        sourceID = first.Key;
                                        FSLogger.Debug($"Current Activity Index : [{currentActivityIndex}]");
                                    }

                                    // Fallback: builds an ID from the port's activity index and
                                    // keeps it only if GetSourceInfo knows it; otherwise the ID is
                                    // null and the lookup fails.
                                    if(sourceID == null)
                                    {
                                        SourceMbrActivityIndex activityIndex = MbrManager.GetActivityIndexBySource(realSourceType);
                                        FSLogger.Debug($"Cannot find current sourceID ===> retry to get Current Activity Index : [{activityIndex}]");

                                        SourceInfo sourceInfo = new SourceInfo() { SourceType = realSourceType, MbrActivityIndex = activityIndex };
                                        sourceID = GenerateSourceID(sourceInfo);

                                        GetSourceInfo(sourceID, out var srcInfo);
                                        if (srcInfo == null)
                                        {
                                            FSLogger.Error($"cannot find [{sourceID}] ---> need to check MBR or non-existent source");
                                            sourceID = null;
                                            bRet = false;
                                        }
                                    }
                                    break;
                                // Playback is reported as the TV source ID, so focus goes to live
                                // TV.
                                case Manager.SourceType.PLAYBACK:
                                    FSLogger.Debug("PLAYBACK ---> Set Focus on LiveTV");
                                    sourceID = Manager.SourceType.TV.ToString();
                                    break;
                                // An unlisted real source leaves sourceID null while the result
                                // stays true.
                                default:
                                    FSLogger.Debug($"unknwon source : [{realSrc}]");
                                    break;
                            }
                            break;
                        }
                        case Manager.SourceServiceType.VcService:
                            sourceID = Manager.SourceType.TV.ToString();
                            break;
                        // RVU sources are matched on a key made of the url, the literal "uiid:"
                        // and the uiid field; obj must hold JSON here, or the index throws and the
                        // catch returns false.
                        case Manager.SourceServiceType.Rvu:
                            SourceType RvuSourceType = Manager.SourceType.RVU;
                            string uuid = obj["uuid"].ToString();
                            string url = obj["url"].ToString();
                            string uiid = obj["uiid"].ToString();
                            string RvuUUID = url + "uiid:" + uiid;

                            if (!fromSetting)
                            {
                                var first = previousSourceInfoList.Where(kvp => kvp.Value.SourceType == RvuSourceType)
                                                                  .Where(kvp => kvp.Value.UniqueKey == RvuUUID)
                                                                  .FirstOrDefault();
                                sourceID = first.Key;
                            }

                            if(sourceID == null)
                            {
                                SourceInfo sourceInfo = new SourceInfo() { SourceType = RvuSourceType, UniqueKey = RvuUUID };
                                sourceID = GenerateSourceID(sourceInfo);
                            }
                            break;
                        case Manager.SourceServiceType.Dlna:
                        case Manager.SourceServiceType.Widi:
                            // The port comes from the service-type name in upper case: Dlna gives
                            // DLNA and Widi gives WIDI, so SourceType needs members with those
                            // names.
                            SourceType port = (SourceType)Enum.Parse(typeof(SourceType), type.ToString().ToUpperInvariant());
                            uuid = obj["uuid"].ToString();

                            if (!fromSetting)
                            {
                                var first = previousSourceInfoList.Where(kvp => kvp.Value.SourceType == port)
                                                                  .Where(kvp => kvp.Value.UniqueKey == uuid)
                                                                  .FirstOrDefault();
                                sourceID = first.Key;
                            }

                            if(sourceID == null)
                            {
                                SourceInfo sourceInfo = new SourceInfo() { SourceType = port, UniqueKey = uuid };
                                sourceID = GenerateSourceID(sourceInfo);
                            }
                            break;
                        // Same naming rule gives PTP; the unique key is the address_number field.
                        case Manager.SourceServiceType.Ptp:
                            port = (SourceType)Enum.Parse(typeof(SourceType), type.ToString().ToUpperInvariant());
                            uuid = obj["address_number"].ToString();

                            if (!fromSetting)
                            {
                                var first = previousSourceInfoList.Where(kvp => kvp.Value.SourceType == port)
                                                                  .Where(kvp => kvp.Value.UniqueKey == uuid)
                                                                  .FirstOrDefault();
                                sourceID = first.Key;
                            }

                            if(sourceID == null)
                            {
                                SourceInfo sourceInfo = new SourceInfo() { SourceType = port, UniqueKey = uuid };
                                sourceID = GenerateSourceID(sourceInfo);
                            }
                            break;
                        // USB sources are matched on the device path against the mount_path field;
                        // a generated ID stores the path as the unique key.
                        case Manager.SourceServiceType.Usb:
                            string mountPath = obj["mount_path"].ToString();

                            if (!fromSetting)
                            {
                                var first = previousSourceInfoList.Where(kvp => kvp.Value.SourceType == Manager.SourceType.USB)
                                                                  .Where(kvp => kvp.Value.UsbDevicePath == mountPath)
                                                                  .FirstOrDefault();
                                sourceID = first.Key;
                            }

                            if(sourceID == null)
                            {
                                // Create new SourceInfo and create SourceID from it.
                                SourceInfo sourceInfo = new SourceInfo() { SourceType = Manager.SourceType.USB, UniqueKey = mountPath };
                                sourceID = GenerateSourceID(sourceInfo);
                            }
                            break;
                        case Manager.SourceServiceType.AppSource:
                            // App and remote-workspace sources have no list entry. The empty ID
                            // leaves previousSourceID as it was, the last real source.
                            sourceID = "";
                            break;
                        case Manager.SourceServiceType.RemoteWorkspace:
                            sourceID = "";
                            break;
                        default:
                            FSLogger.Debug("unknwon source!!!");
                            bRet = false;
                            break;
                    }

                    // Every service type has an entry in the map, so this lookup yields the config
                    // string for any type returned.
                    systemSourceType = SourceServiceType[serviceType];

                    // Empty IDs from app and remote-workspace sources are not stored, so
                    // previousSourceID keeps the last real source.
                    if (!string.IsNullOrEmpty(sourceID))
                    {
                        previousSourceID = sourceID;
                    }

                    // Updated before the call so that the update it starts, if it resolves again,
                    // sees no change and does not repeat.
                    if (serviceType != previousSourceType)
                    {
                        FSLogger.Debug($"Source Type changed - Prev[{previousSourceType}] Cur[{serviceType}]");
                        previousSourceType = serviceType;
                        _TryToUpdateCurrentSource();
                    }

                    FSLogger.Info("Current SourceID is : " + sourceID);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    bRet = false;
                }
            });
            }

            return new CurrentSourceInfoResult { Result = bRet, SourceID = sourceID, SystemSourceType = systemSourceType };
        }

        /// <summary>
        /// Works out the current service type from a config string: JSON gives its source_type
        /// field, any other text is taken as the type name. Example: current "tv-service" gives
        /// TvService; an unmatched current value with last service "vc-service" gives VcService.
        /// </summary>
        private void GetCurrentServiceTypeInfo(string json, out SourceServiceType serviceType, out JObject obj)
        {
            try
            {
                // Null means read the current-source key now; if the config also yields null,
                // StartsWith throws and the catch reports Unknown.
                if (json == null)
                {
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CurrentSource, out json);
                }

                string currentSource = null;
                if (json.StartsWith("{"))
                {
                    obj = JObject.Parse(json);
                    currentSource = obj["source_type"].ToString();
                }
                else
                {
                    currentSource = json;
                    obj = null;
                }

                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.LastService, out var lastService);

                FSLogger.Info("CurrentSource : [" + currentSource + "]    LastService: [" + lastService + "]");

                var currentServiceType = Manager.SourceServiceType.Unknown;
                var found = SourceServiceType.Where(kvp => kvp.Value == currentSource).FirstOrDefault();
                // A match always has a non-null Value, so it never equals the default pair;
                // comparing with default tells a miss apart from a found Unknown entry.
                if (!found.Equals(default(KeyValuePair<Manager.SourceServiceType, string>)))
                {
                    currentServiceType = found.Key;
                }

                var lastServiceType = Manager.SourceServiceType.Unknown;
                found = SourceServiceType.Where(kvp => kvp.Value == lastService).FirstOrDefault();
                if (!found.Equals(default(KeyValuePair<Manager.SourceServiceType, string>)))
                {
                    lastServiceType = found.Key;
                }

                FSLogger.Error($"ServiceType -- CurrentSource : [{currentServiceType}]    LastService : [{lastServiceType}]");

                // Only VcService is taken from the last service, and only when the current value
                // names no known service.
                if ((currentServiceType == Manager.SourceServiceType.Unknown) && (lastServiceType == Manager.SourceServiceType.VcService))
                {
                    serviceType = lastServiceType;
                    FSLogger.Debug($"Replace with LastService : [{serviceType}]");
                }
                else
                {
                    serviceType = currentServiceType;
                    FSLogger.Debug($"Keep Current Source Type : [{serviceType}]");
                }
            }
            catch (Exception e)
            {
                FSLogger.Debug($"Exception: {e}");
                serviceType = Manager.SourceServiceType.Unknown;
                obj = null;
            }
        }

        /// <summary>
        /// Sends the event to each live CurrentSourceEvent handler unless it repeats the last sent
        /// source ID and service type.
        /// </summary>
        private void SendCurrentSourceEvent(CurrentSourceEventArgs e)
        {
            if ((e.sourceID == lastSentCurrentSourceID) && (e.sourceServiceType == lastSentCurrentSourceServiceType))
            {
                FSLogger.Error($"Same Source : [{e.sourceID}|{e.sourceServiceType}] ==> Do NOT send Event!!!");
                return;
            }

            using (new CheckDeadlock("SendCurrentSourceEvent"))
            {
                // Handlers are copied out under the lock and called after it is released, so a
                // handler may register or unregister without deadlocking on this lock.
                List<CurrentSourceEvent> eventList = new List<CurrentSourceEvent>();

                lock (lockForCurrentSourceEvent)
                {
                    foreach (var item in currentSourceEventHandler)
                    {
                        item.TryGetTarget(out var target);
                        if (target != null)
                        {
                            eventList.Add(target);
                        }
                    }
                }

                // Send event in main thread.
                foreach (var func in eventList)
                {
                    // Power is checked before each post; on power-off the last-sent values are
                    // cleared so the same source is sent again after power returns, and any
                    // handlers not yet posted are skipped.
                    if(!GetInstance().IsPowerOn())
                    {
                        FSLogger.Error("POWER OFF ==> DO NOT SEND Update Event!!!");

                        lastSentCurrentSourceID = null;
                        lastSentCurrentSourceServiceType = null;

                        return;
                    }

                    // Each handler is posted as its own FSEventManager event, with the handler and
                    // args passed in the context rather than captured.
                    FSEventManager.Send((context) =>
                    {
                        if (context.param[0] is CurrentSourceEvent eventCallback)
                        {
                            eventCallback(context.userdata, context.param[1] as CurrentSourceEventArgs);
                        }
                    }, new FSEventManager.Object(this, func, e));
                }

                // Recorded only after the loop finishes, so an interrupted send does not mark the
                // source as sent.
                lastSentCurrentSourceID = e.sourceID;
                lastSentCurrentSourceServiceType = e.sourceServiceType;

                FSLogger.Error($"Last Sent Source : [{lastSentCurrentSourceID}|{lastSentCurrentSourceServiceType}]");
            }
        }
    }
}
