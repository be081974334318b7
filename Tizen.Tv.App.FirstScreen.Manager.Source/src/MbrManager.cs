/*
 * Tracks which input sources have MBR-configured devices and sends set-top-box keys through the
 * Mbr API. The constructor creates an MbrCache and hands OnCallback to LazyThread. OnCallback
 * waits for the MBR service readiness event and then registers OnMbrStateChanged. Incoming JSON
 * events rebuild the cache, and activity modifications are posted at low priority to
 * NotifyMbrStateChanged, which fans them out to weakly held listeners. Key-sending methods first
 * compare the target with the CurrentSource config string; on a mismatch they store one deferred
 * job, which OnChange replays once that config value matches.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using Tizen.TV.System.Framework.Lwipc;
using Tizen.TV.System.Mbr;
using Tizen.Tv.App.FirstScreen.Common;
using static Tizen.Tv.App.FirstScreen.Common.EventManager;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.TV.System;
using Newtonsoft.Json.Linq;
using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;
using Tizen.TV.System.Hdmicec;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    /// <summary>
    /// The constructor is private, so the instance comes through the Singleton base.
    /// IConfigStrListener is what lets OnChange receive CurrentSource updates.
    /// </summary>
    public sealed class MbrManager : Singleton<MbrManager>, IConfigStrListener
    {
        /// <summary>
        /// Selects which send method OnChange replays for a deferred job. None is the default, and
        /// OnChange's switch does nothing for it.
        /// </summary>
        enum ESendKeyType { StbFunction, StbChannel, None }

        /// <summary>
        /// One pending key send. For StbFunction, slot 0 of Param holds the function name. For
        /// StbChannel, slots 0 and 1 hold the boxed major and minor channel numbers, which OnChange
        /// unboxes with matching casts.
        /// </summary>
        class DeferredSendKey
        {
            public ESourceType SourceType;
            public ESendKeyType Type = ESendKeyType.None;

            public object[] Param = new object[2];
        }

        /// <summary>
        /// Created in the constructor. All cache-based availability queries read it, and
        /// OnMbrStateChanged rebuilds it on MBR events.
        /// </summary>
        MbrCache cache = null;
        /// <summary>
        /// At most one pending send. A newer deferred send replaces an older one, and a send that
        /// finds the right source already active clears it.
        /// </summary>
        DeferredSendKey deferredJob = null;
        /// <summary>
        /// Kept in a field so the finalizer can unregister the same delegate instance that was
        /// registered. It stays null when registration never happened or threw.
        /// </summary>
        MBREventCallBack cbMbrStateChanged = null;
        /// <summary>
        /// Weak references keep registration from holding listeners alive. Collected entries are
        /// skipped when notifying and pruned on unregister.
        /// </summary>
        List<WeakReference<IMbrStateChangedListener>> listMbrStateChangedNotify =
            new List<WeakReference<IMbrStateChangedListener>>();

        MbrManager()
        {
            using(new CheckTime("MbrManager", ".ctor"))
            {
                try
                {
                    cache = new MbrCache();

                    // OnCallback is passed to LazyThread rather than called here, which keeps its
                    // readiness wait of up to 180000 ms out of the constructor body.
                    LazyThread.RegisterJob(OnCallback, null);
                }
                catch (Exception e)
                {
                    Logger.Exception(e, ".ctor");
                }
                // Sits outside the try block, so the CurrentSource listener is registered even if
                // cache creation or job registration threw.
                ConfigAdapter.GetInstance().RegisterConfigStrChanged(
                    ConfigAdapter.EStrKey.CurrentSource, this);
            }
        }

        /// <summary>
        /// Undoes both registrations made by the constructor and OnCallback. Exceptions are logged
        /// so the final debug message is still written.
        /// </summary>
        ~MbrManager()
        {
            try
            {
                using (new CheckTime("Mbr.UnregisterEventCallback", "Finalize"))
                {
                    if (cbMbrStateChanged != null) Mbr.UnregisterEventCallback(cbMbrStateChanged, IntPtr.Zero);
                }

                ConfigAdapter.GetInstance().UnregisterConfigStrChanged(
                    ConfigAdapter.EStrKey.CurrentSource, this);
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Finalize");
            }

            Logger.Debug("MbrManager has been destroyed.");
        }

        /// <summary>
        /// The obj argument is unused; the constructor passes null. When MBR is unsupported or the
        /// wait times out, no callback is registered, so this class never receives events and never
        /// rebuilds the cache or notifies listeners.
        /// </summary>
        void OnCallback(object obj)
        {
            using (new CheckTime("Mbr.RegisterEventCallback", "OnCallback"))
            {
                try
                {
                    bool isSupported = Mbr.IsSupported();
                    Logger.Debug($"Mbr.IsSupported {isSupported}");
                    if (isSupported)
                    {
                        Logger.Debug("Waiting MBR service is ready.");

                        // A result of 258 is treated as the timeout and ends the job without
                        // registering; any other result goes on to registration.
                        if(Lwipc.WaitEvent("/tmp/mbr_service_ready", 180000) == 258)
                        {
                            Logger.Error("Waiting MBR service - TIME OUT!!!!");
                            return;
                        }

                        Logger.Info("MBR service is READY.");

                        // The field is assigned before registering so the finalizer can find it.
                        // If registration throws, the catch resets it to null and the finalizer
                        // skips unregistering.
                        cbMbrStateChanged = new MBREventCallBack(OnMbrStateChanged);
                        Mbr.RegisterEventCallback(cbMbrStateChanged, IntPtr.Zero, ReceiveType.AppRegisterMBREvent);
                    }
                }
                catch (Exception)
                {
                    Logger.Error("FAILED to register mbr callback.");
                    cbMbrStateChanged = null;
                }
            }
        }

        /// <summary>
        /// Duplicates are not checked, so a handler registered twice is notified twice per event.
        /// The lock matters because NotifyMbrStateChanged reads the list.
        /// </summary>
        public void RegisterEventHandler(IMbrStateChangedListener handler)
        {
            lock (listMbrStateChangedNotify)
            {
                listMbrStateChangedNotify.Add(new WeakReference<IMbrStateChangedListener>(handler));

                Logger.Debug($"RegisterEventHandler {handler} Total : {listMbrStateChangedNotify.Count}");
            }
        }

        public void UnregisterEventHandler(IMbrStateChangedListener handler)
        {
            lock (listMbrStateChangedNotify)
            {
                // Removes every entry for which Ext.Get yields handler, duplicates included. It
                // then drops entries for which it yields null.
                listMbrStateChangedNotify.RemoveAll(item => Ext.Get(item) == handler);
                listMbrStateChangedNotify.RemoveAll(item => Ext.Get(item) == null);

                Logger.Debug($"UnregisterEventHandler {handler} Total : {listMbrStateChangedNotify.Count}");
            }
        }

        /// <summary>
        /// Runs through Send with the param layout [modifyType, sourceType, oldSourceType].
        /// Example: ModifyTypeSourceChange with "5" and "3" gives MODIFY with Source 5 and
        /// OldSource 3. Optical add and delete leave Source and OldSource unset. A modify type
        /// outside the switch, such as -1 from a missing field, leaves EventType at its default and
        /// listeners are still notified.
        /// </summary>
        private void NotifyMbrStateChanged(Common.EventManager.Object obj)
        {
            try
            {
                var mbrStateChangedEvent = new MbrStateChangedEventArgs();

                ActivityModifyType modifyType = (ActivityModifyType)obj.param[0];
                // A null string becomes "-1", so a missing source parses to (ESourceType)(-1)
                // rather than throwing.
                string sourceType = (string)obj.param[1] == null ? "-1" : (string)obj.param[1];
                string oldSourceType = (string)obj.param[2] == null ? "-1" : (string)obj.param[2];

                switch ((ActivityModifyType)obj.param[0])
                {
                    case ActivityModifyType.ModifyTypeAdd:
                        mbrStateChangedEvent.EventType = EMbrStateEvent.ADD;
                        mbrStateChangedEvent.Source = (ESourceType)int.Parse(sourceType);
                        break;

                    case ActivityModifyType.ModifyTypeDelete:
                        mbrStateChangedEvent.EventType = EMbrStateEvent.DELETE;
                        mbrStateChangedEvent.Source = (ESourceType)int.Parse(sourceType);
                        break;

                    case ActivityModifyType.ModifyTypeSourceChange:
                        mbrStateChangedEvent.EventType = EMbrStateEvent.MODIFY;
                        mbrStateChangedEvent.Source = (ESourceType)int.Parse(sourceType);
                        mbrStateChangedEvent.OldSource = (ESourceType)int.Parse(oldSourceType);
                        break;

                    case ActivityModifyType.ModifyTypeOpticalAdd:
                        mbrStateChangedEvent.EventType = EMbrStateEvent.OPTICAL_ADD;
                        break;

                    case ActivityModifyType.ModifyTypeOpticalDelete:
                        mbrStateChangedEvent.EventType = EMbrStateEvent.OPTICAL_DELETE;
                        break;
                }

                // Targets are copied under the lock and called outside it. Listeners can therefore
                // register or unregister from inside OnMbrStateChanged without altering the list
                // being enumerated.
                List<IMbrStateChangedListener> listNotify = new List<IMbrStateChangedListener>();
                lock (listMbrStateChangedNotify)
                {
                    foreach (var item in listMbrStateChangedNotify)
                    {
                        IMbrStateChangedListener handler;
                        item.TryGetTarget(out handler);
                        if (handler != null) listNotify.Add(handler);
                    }
                }

                using (new CheckTime($"Notifying MbrStateChanged Event " +
                    $"[{mbrStateChangedEvent.EventType}, {mbrStateChangedEvent.Source}, {mbrStateChangedEvent.OldSource}]"))
                {
                    foreach (var item in listNotify)
                    {
                        item.OnMbrStateChanged(mbrStateChangedEvent);
                    }
                }
            }
            catch (Exception e)
            {
                // int.Parse failures count as malformed event data. Anything else, including an
                // exception thrown by a listener, goes through Logger.Exception. A throwing
                // listener stops the loop, so later listeners miss that event.
                if (e is ArgumentNullException || e is FormatException || e is OverflowException)
                {
                    Logger.Error($"MBR Event Data Format Error !!!! {e.Message}");
                }
                else
                {
                    Logger.Exception(e, "NotifyMbrStateChanged");
                }
            }
        }

        /// <summary>
        /// The MBR callback, where pThis is the IntPtr.Zero given at registration. The JSON must
        /// contain EventType; a missing EventType dereferences null and is logged as a format
        /// error. ModifyType, SourceType and OldSourceType are optional, and a missing ModifyType
        /// parses as -1. Null or empty data is ignored without logging the payload.
        /// </summary>
        void OnMbrStateChanged(IntPtr pThis, string eventData)
        {
            Logger.Info($"Mbr event has been received from MBR API. !!!!");

            if (eventData != null && eventData != "")
            {
                Logger.Info($"[EventData] {eventData}");

                try
                {
                    var eventObj = JObject.Parse(eventData);

                    string eventType = eventObj["EventType"].ToString();
                    MbrEventMessage nmbrEventType = (MbrEventMessage)int.Parse(eventType);
                    Logger.Debug($"    [MbrEventMessage] {nmbrEventType}");

                    string modifyType = eventObj["ModifyType"]?.ToString();
                    ActivityModifyType nModifyType = (ActivityModifyType)int.Parse(modifyType ?? "-1");
                    Logger.Debug($"    [ActivityModifyType] {nModifyType}");

                    string sourceType = eventObj["SourceType"]?.ToString();
                    Logger.Debug($"    [Source] {sourceType}");

                    string oldSourceType = eventObj["OldSourceType"]?.ToString();
                    Logger.Debug($"    [oldSource (Modfied only)] {oldSourceType}");

                    // Service-ready, info-change-done and activity-modified messages all rebuild
                    // the cache. Only activity-modified messages go on to notify listeners.
                    switch (nmbrEventType)
                    {
                        case MbrEventMessage.MessageServiceReady:
                        case MbrEventMessage.MessageInfoChangeDone:
                        case MbrEventMessage.MessageActivityModified:
                            // Build runs here, before the notification is queued. A listener that
                            // calls IsAvailable while handling the event therefore reads the cache
                            // as rebuilt for that event.
                            cache.Build();
                            break;
                    }

                    if (nmbrEventType == MbrEventMessage.MessageActivityModified)
                    {
                        var objNotify = new Common.EventManager.Object(null, new object[] { nModifyType, sourceType, oldSourceType });
                        // Notification is queued at low priority instead of being called directly,
                        // so listeners run from EventManager's dispatch rather than inside this
                        // callback.
                        Send(NotifyMbrStateChanged, objNotify, Priority.Low);
                    }
                }
                catch (Exception e)
                {
                    Logger.Error($"MBR Event Data Format Error !!!! {e.Message}");
                }
            }
        }

        /// <summary>
        /// Acts only on CurrentSource changes while a job is pending. If the new source still does
        /// not match, the job keeps waiting for the next change.
        /// </summary>
        public void OnChange(ConfigAdapter.EStrKey key, string changedValue)
        {
            Logger.Debug($"[Key changed] {key}");

            if (key == ConfigAdapter.EStrKey.CurrentSource && deferredJob != null)
            {
                // Replaying calls the public send method, which checks the source again and clears
                // deferredJob on success; the assignment below also clears it.
                if (CheckCurrentSource(deferredJob.SourceType))
                {
                    Logger.Info("Send deferred send key action.");

                    switch (deferredJob.Type)
                    {
                        case ESendKeyType.StbFunction:
                            SendSTBFunctionKey(deferredJob.SourceType, (string)deferredJob.Param[0]);
                            break;

                        case ESendKeyType.StbChannel:
                            SendSTBChannelKey(deferredJob.SourceType, (int)deferredJob.Param[0], (int)deferredJob.Param[1]);
                            break;
                    }

                    deferredJob = null;
                }
            }
        }

        /// <summary>
        /// A source counts as available exactly when the cache holds an entry for it.
        /// </summary>
        public bool IsAvailable(ESourceType source)
        {
            MbrCacheEntry entry = cache.Get(source);
            if (entry != null)
            {
                Logger.Debug($"[IsAvailable] {source} is available !!!!");
                return true;
            }
            else
            {
                Logger.Debug($"[IsAvailable] {source} is NOT available !!!!");
                return false;
            }
        }

        public bool IsAvailable(int hdmiPort)
        {
            // Ports are 1-based, so port 1 maps to HDMI1 and port 3 to HDMI1 + 2, which assumes
            // the HDMI sources are consecutive enum values. Ports outside 1–4 are not checked and
            // land on neighbouring enum values.
            return (IsAvailable((ESourceType)((int)ESourceType.HDMI1 + (hdmiPort - 1))));
        }

        public string GetActivityName(ESourceType source)
        {
            MbrCacheEntry entry = cache.Get(source);
            // Null when the source has no cache entry.
            return entry == null ? null : entry.ActivityName;
        }

        public string GetActivityName(int hdmiPort)
        {
            return (GetActivityName((ESourceType)((int)ESourceType.HDMI1 + (hdmiPort - 1))));
        }

        public int GetActivityIndex(ESourceType source)
        {
            MbrCacheEntry entry = cache.Get(source);
            // -1 when the source has no cache entry.
            return entry == null ? -1 : entry.ActivityIndex;
        }

        public int GetActivityIndex(int hdmiPort)
        {
            return (GetActivityIndex((ESourceType)((int)ESourceType.HDMI1 + (hdmiPort - 1))));
        }

        /// <summary>
        /// Maps supported keys to names: STBMenu to "Home", STBGuide to "EPG", STBDVR to
        /// "Recording". SendSTBFunctionKey accepts these same names, ignoring case. An uncached
        /// source yields an empty array; otherwise the names come in that fixed order.
        /// </summary>
        public string[] GetSTBSupportedFunctions(ESourceType source)
        {
            var list = new List<string>();

            MbrCacheEntry entry = cache.Get(source);
            if (entry != null)
            {
                Logger.Debug($"[{source}] MbrKeyIndex.STBMenu => {entry.SupportedKeyMap[(int)MbrKeyIndex.STBMenu]}");
                if (entry.SupportedKeyMap[(int)MbrKeyIndex.STBMenu])
                {
                    list.Add("Home");
                }

                Logger.Debug($"[{source}] MbrKeyIndex.STBGuide => {entry.SupportedKeyMap[(int)MbrKeyIndex.STBGuide]}");
                if (entry.SupportedKeyMap[(int)MbrKeyIndex.STBGuide])
                {
                    list.Add("EPG");
                }

                Logger.Debug($"[{source}] MbrKeyIndex.STBDVR => {entry.SupportedKeyMap[(int)MbrKeyIndex.STBDVR]}");
                if (entry.SupportedKeyMap[(int)MbrKeyIndex.STBDVR])
                {
                    list.Add("Recording");
                }
            }

            return list.ToArray();
        }

        public string[] GetSTBSupportedFunctions(int hdmiPort)
        {
            // Uses enum arithmetic, so port 2 gives HDMI2 under the same consecutive-value
            // assumption.
            return GetSTBSupportedFunctions(ESourceType.HDMI1 + hdmiPort - 1);
        }

        public string GetOpticalSourceName()
        {
            try
            {
                using (new CheckTime("Mbr.GetActivityInfoBySource", "GetOpticalSourceName"))
                {
                    // Queries with the fixed source value 99 and returns that entry's firstBrand.
                    // The result is null when the call throws or yields no info.
                    int nSourceType = 99;
                    Mbr.GetActivityInfoBySource(nSourceType, out ActivityInfoUnit outActivityInfo);

                    Logger.Debug($"Brand Name: {outActivityInfo?.firstBrand}");
                    return outActivityInfo?.firstBrand;
                }
            }
            catch (Exception)
            {
                Logger.Debug($"FAILED to get MBR GetActivityInfoBySource Info");
                return null;
            }
        }

        /// <summary>
        /// Converts the videoSource of the last STB's activity info. Undefined is returned only
        /// when the Mbr call throws.
        /// </summary>
        public ESourceType GetLastConfiguredSTB()
        {
            ActivityInfoUnit lastStb = null;

            try
            {
                using (new CheckTime("Mbr.GetActivityInfoForLastStb", "GetLastConfiguredSTB"))
                {
                    Mbr.GetActivityInfoForLastStb(out lastStb);
                }
            }
            catch (Exception)
            {
                Logger.Debug($"FAILED to get MBR Activity Info => source : Last STB");
                return ESourceType.Undefined;
            }

            return (ESourceType)lastStb.videoSource;
        }

        /// <summary>
        /// Both out values are always assigned. A null result from the Mbr call dereferences inside
        /// the try, so it also ends as Undefined and Invalid.
        /// </summary>
        public void GetLastCOnfiguredSTBInfo(out ESourceType sourceType, out ESourceMbrActivityIndex activityIndex)
        {
            ActivityInfoUnit lastStb = null;

            try
            {
                using (new CheckTime("Mbr.GetActivityInfoForLastStb", "GetLastCOnfiguredSTBInfo"))
                {
                    Mbr.GetActivityInfoForLastStb(out lastStb);
                }

                sourceType = (ESourceType)lastStb.videoSource;
                activityIndex = (ESourceMbrActivityIndex)lastStb.activityIndex;
            }
            catch (Exception)
            {
                Logger.Debug($"FAILED to get MBR Activity Info => source : Last STB");

                sourceType = ESourceType.Undefined;
                activityIndex = ESourceMbrActivityIndex.Invalid;
            }
        }

        /// <summary>
        /// Example: HDMI3 gives 3 - 1 + 1 = 3. Undefined and every non-HDMI source give 0.
        /// </summary>
        public int GetLastConfiguredSTBPort()
        {
            ESourceType source = GetLastConfiguredSTB();
            if ((int)ESourceType.HDMI1 <= (int)source && (int)source <= (int)ESourceType.HDMI4)
            {
                return (int)source - (int)ESourceType.HDMI1 + 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// On a source mismatch the request is stored and replayed by OnChange. Otherwise it looks
        /// up the activity info, maps the function name to a key index and picks the receiving
        /// device.
        /// </summary>
        public void SendSTBFunctionKey(ESourceType source, string functionName)
        {
            if (!CheckCurrentSource(source))
            {
                Logger.Error("Source is changing. Set deferred job to wait for source changed.");

                deferredJob = new DeferredSendKey();
                deferredJob.Type = ESendKeyType.StbFunction;
                deferredJob.SourceType = source;
                deferredJob.Param[0] = functionName;
                return;
            }
            else
            {
                deferredJob = null;

                ActivityInfoUnit mbrActivityInfo = GetMbrActivityInfo(source);
                if(mbrActivityInfo == null)
                {
                    Logger.Error($"[STB send function key] FAILED to get MbrActivityInfo.");
                    return;
                }

                MbrKeyIndex mbrKeyIndex = MbrKeyIndex.STBMenu;
                // Upper-casing makes "home" and "Home" match alike. A null functionName throws
                // here and the exception propagates to the caller.
                switch (functionName.ToUpperInvariant())
                {
                    case "HOME":
                        mbrKeyIndex = MbrKeyIndex.STBMenu;
                        break;
                    case "EPG":
                        mbrKeyIndex = MbrKeyIndex.STBGuide;
                        break;
                    case "RECORDING":
                        mbrKeyIndex = MbrKeyIndex.STBDVR;
                        break;
                    default:
                        Logger.Error($"[STB send function key] FAILED to map from function name to key index.");
                        return;
                }

                using (new CheckTime("Mbr.SendKeyIndex", "SendSTBFunctionKey"))
                {
                    MbrDeviceType deviceType;

                    // In STB activity mode the first device receives the key; any other mode sends
                    // it to the second device.
                    if (mbrActivityInfo.activityMode == MbrActivityMode.ActivityModeSTB)
                    {
                        deviceType = mbrActivityInfo.firstDeviceType;
                    }
                    else
                    {
                        deviceType = mbrActivityInfo.secondDeviceType;
                    }

                    Mbr.SendKeyIndex(mbrKeyIndex, deviceType, false);
                }

                Logger.Error($"[STB send function key] Success ({source}, {functionName})");
            }
        }

        /// <summary>
        /// Unlike function keys, no activity info is fetched; major, minor and the source as an int
        /// go straight to Mbr. A mismatched source is deferred the same way.
        /// </summary>
        public void SendSTBChannelKey(ESourceType source, int channelMajor, int channelMinor = 0)
        {
            if (!CheckCurrentSource(source))
            {
                Logger.Error("Source is changing. set deferred job.");

                deferredJob = new DeferredSendKey();
                deferredJob.Type = ESendKeyType.StbChannel;
                deferredJob.SourceType = source;
                deferredJob.Param[0] = channelMajor;
                deferredJob.Param[1] = channelMinor;
                return;
            }
            else
            {
                deferredJob = null;

                using (new CheckTime("Mbr.GetActivityInfoBySourceForStb", "SendSTBChannelKey"))
                {
                    Mbr.SendChannelNumberWithSourceType(channelMajor, channelMinor, (int)source);
                }

                Logger.Error($"[STB send channel key] Success ({source}, {channelMajor}-{channelMinor})");
            }
        }

        /// <summary>
        /// Matches when the config string contains the enum name, for example "HDMI1" for HDMI1. A
        /// null config value or an exception gives false, which makes the send methods defer.
        /// </summary>
        public bool CheckCurrentSource(ESourceType source)
        {
            try
            {
                ConfigAdapter.GetInstance().GetConfigStr(
                    ConfigAdapter.EStrKey.CurrentSource, out string curSource);

                Logger.Info($"cur. source = {curSource}");

                if (curSource == null)
                {
                    Logger.Info("[Current Source is null Need to change source.");
                    return false;
                }

                if (!curSource.Contains(source.ToString()))
                {
                    Logger.Info("Need to change source.");
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.Error($"Can't check Current Source {e.Message}");
                return false;
            }
        }

        /// <summary>
        /// Counts HDMI1 through HDMI4 that have cache entries, so the result is 0 to 4.
        /// </summary>
        public int MbrSTBCount()
        {
            int cnt = 0;
            for (var s = ESourceType.HDMI1; s <= ESourceType.HDMI4; s++)
            {
                if (IsAvailable(s))
                    ++cnt;
            }
            return cnt;
        }

        /// <summary>
        /// Static helper around the STB-specific lookup. It returns null when the call throws or
        /// yields nothing.
        /// </summary>
        static public ActivityInfoUnit GetMbrActivityInfo(ESourceType source)
        {
            ActivityInfoUnit outActivityInfo = null;

            try
            {
                using (new CheckTime("Mbr.GetActivityInfoBySourceForStb", "GetMbrActivityInfo"))
                {
                    Mbr.GetActivityInfoBySourceForStb((int)source, out outActivityInfo);
                }
            }
            catch (Exception)
            {
                Logger.Debug($"FAILED to get MBR Activity Info => source :" + source);
            }

            return outActivityInfo;
        }

        /// <summary>
        /// Uses the general GetActivityInfoBySource rather than the STB variant. Any exception,
        /// including one from a null result, gives Invalid.
        /// </summary>
        static public ESourceMbrActivityIndex GetActivityIndexBySource(ESourceType source)
        {
            try
            {
                Mbr.GetActivityInfoBySource((int)(source), out var mbr);
                return (ESourceMbrActivityIndex)mbr.activityIndex;
            }
            catch (Exception e)
            {
                Logger.Error($"Exception: {e}");
                return ESourceMbrActivityIndex.Invalid;
            }
        }

        /// <summary>
        /// Passes the raw source value to Mbr. A failure is only logged, so callers cannot tell
        /// whether it succeeded.
        /// </summary>
        static public void Powersync(int sourceType)
        {
            try
            {
                using (new CheckTime("Mbr.Powersync", "Powersync"))
                {
                    Mbr.Powersync(sourceType);
                }
            }
            catch (Exception)
            {
                Logger.Error($"FAILED to Powersync => source :" + sourceType);
            }
        }
    }
}
