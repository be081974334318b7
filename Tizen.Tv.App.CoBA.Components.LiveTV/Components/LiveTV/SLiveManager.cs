/*
 * Serves as the single gateway to the Hybridcast live and TV Plus APIs for MSO channel data, and
 * forwards their update events to registered listeners. The private constructor creates the live
 * channel cache and subscribes to two update events. A LiveUpdateComplete event first resyncs the
 * cache, which reports back through its callback. A TvPlusUpdateComplete event is posted straight
 * away. Both paths post through FSEventManager at high priority to NotifySLiveUpdate, which fans
 * out to the listeners, which are held only weakly. The other public methods are thin wrappers
 * over the cache, the TV Plus API, the thumbnail downloader and the live content config.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.Hybridcast.Live;
using Tizen.TV.Broadcast.Hybridcast.Thumbnail;
using Tizen.TV.Broadcast.Hybridcast.TVPlus;
using Tizen.TV.Broadcast.Hybridcast.Types;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public sealed class SLiveManager : Singleton<SLiveManager>
    {
        /// <summary>
        /// Weak references let a listener be collected even if it never unregisters. Every access
        /// takes a lock on this list.
        /// </summary>
        private List<WeakReference<ISLiveEventListener>> listSLiveEventNotify = new List<WeakReference<ISLiveEventListener>>();

        /// <summary>
        /// Its update callback is OnSLiveCacheUpdated, so cache changes reach listeners along the
        /// same path as TV Plus events.
        /// </summary>
        private SLiveCacheLive LiveChannelCache = null;

        private SLiveManager()
        {
            // The cache is created before the subscriber lookup, so the channel queries still have
            // a cache when the event API is missing and the constructor returns early.
            LiveChannelCache = new SLiveCacheLive(OnSLiveCacheUpdated);

            var evnetSubscriber = HybridcastAPIFactory.GetEventSubscriber();
            if (evnetSubscriber == null)
            {
                FSLogger.Error("Can't get EventSubscriber API.");
                return;
            }

            evnetSubscriber.SetEventHandler(OnHybridcastEvent);
            evnetSubscriber.SubscribeEvent(HybridcastEvent.LiveUpdateComplete);
            evnetSubscriber.SubscribeEvent(HybridcastEvent.TvPlusUpdateComplete);
            FSLogger.Debug("SLiveManager CREATED");
        }

        ~SLiveManager()
        {
            var evnetSubscriber = HybridcastAPIFactory.GetEventSubscriber();
            if (evnetSubscriber == null)
            {
                FSLogger.Error("Can't get EventSubscriber API.");
                return;
            }

            evnetSubscriber.UnsubscribeEvent(HybridcastEvent.LiveUpdateComplete);
            evnetSubscriber.UnsubscribeEvent(HybridcastEvent.TvPlusUpdateComplete);
            FSLogger.Debug("SLiveManager DESTORYED");
        }

        private void OnHybridcastEvent(HybridcastEvent eventName, int param1, int param2, int param3)
        {
            FSLogger.Error($"Event Received [EVENT] {eventName}, param1: {param1}, param2: {param2}, param3: {param3}");

            // Only the two subscribed events do anything. LiveEvent and any other value are logged
            // above and then ignored.
            switch (eventName)
            {
                case HybridcastEvent.LiveEvent:
                    {
                        break;
                    }
                case HybridcastEvent.LiveUpdateComplete:
                    {
                        LiveChannelCache.SyncCache();
                        break;
                    }
                case HybridcastEvent.TvPlusUpdateComplete:
                    {
                        // param1 is posted with the event, so listeners of a TV Plus update
                        // receive it in SLiveEventArgs.param1.
                        FSEventManager.Send<FSEventManager.Object>(NotifySLiveUpdate, new FSEventManager.Object(eventName, param1), FSEventManager.Priority.High);
                        break;
                    }
            }
        }

        /// <summary>
        /// Cache updates are posted with only the event name, not called directly. Delivery then
        /// takes the same queued, high-priority path as the TV Plus events.
        /// </summary>
        private void OnSLiveCacheUpdated(HybridcastEvent ev)
        {
            FSEventManager.Send<FSEventManager.Object>(NotifySLiveUpdate, new FSEventManager.Object(ev), FSEventManager.Priority.High);
        }

        public void RegisterEventHandler(ISLiveEventListener handler)
        {
            lock (listSLiveEventNotify)
            {
                listSLiveEventNotify.Add(new WeakReference<ISLiveEventListener>(handler));
                FSLogger.Debug($"RegisterEventHandler {handler} Total : {listSLiveEventNotify.Count}");
            }
        }

        public void UnregisterEventHandler(ISLiveEventListener handler)
        {
            lock (listSLiveEventNotify)
            {
                // Besides the given handler, every entry whose target has already been collected
                // is also removed, so unregistering also prunes the list.
                listSLiveEventNotify.RemoveAll(item =>
                {
                    item.TryGetTarget(out var target);
                    if (target == null || target == handler)
                    {
                        return true;
                    }
                    return false;
                });
                FSLogger.Debug($"UnregisterEventHandler {handler} Total : {listSLiveEventNotify.Count}");
            }
        }

        private void NotifySLiveUpdate(FSEventManager.Object obj)
        {
            FSLogger.Debug($"Notifying SLive Event: {(HybridcastEvent)obj.userdata}");

            SLiveEventArgs ev = new SLiveEventArgs();
            ev.EventName = (HybridcastEvent)obj.userdata;

            // param1 is filled only when the posted object has at least one parameter. Otherwise
            // it keeps the default from SLiveEventArgs.
            if (obj.param.Length >= 1)
            {
                ev.param1 = (int)obj.param[0];
            }

            // Live targets are copied into a local list under the lock, and the callbacks are then
            // made outside it. A listener can therefore register or unregister from inside
            // OnSLiveEvent without being blocked on the list lock. Collected targets are skipped
            // but stay in the list.
            List<ISLiveEventListener> list = new List<ISLiveEventListener>();
            lock (listSLiveEventNotify)
            {
                foreach (WeakReference<ISLiveEventListener> weakListener in listSLiveEventNotify)
                {
                    ISLiveEventListener target;
                    weakListener.TryGetTarget(out target);
                    if (target != null)
                    {
                        list.Add(target);
                    }
                }
            }

            // The timing scope covers all listener callbacks together, not each one.
            using (new CheckTime("Notifying SLive Event"))
            {
                foreach (ISLiveEventListener listener in list)
                {
                    listener.OnSLiveEvent(ev);
                }
            }
        }

        /// <summary>
        /// The return value of SetMyTvplus is only logged. A missing API or an exception ends the
        /// call silently, so the caller gets no result.
        /// </summary>
        public void InvokeMyTVPlus()
        {
            try
            {
                FSLogger.Error("InvokeMyTVPlus");

                var itvplus = HybridcastAPIFactory.GetTVPlusAPI();
                if (itvplus == null)
                {
                    FSLogger.Error("Can't get TVPlus API.");
                    return;
                }

                bool boolRet = itvplus.SetMyTvplus(true);
                FSLogger.Error($"SetMyTvplus return: {boolRet}");
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        public void InvokeSetDeeplink(string deeplink)
        {
            try
            {
                FSLogger.Error($"InvokeSetDeeplink '{deeplink}'");

                var itvplus = HybridcastAPIFactory.GetTVPlusAPI();
                if (itvplus == null)
                {
                    FSLogger.Error("Can't get TVPlus API.");
                    return;
                }

                bool boolRet = itvplus.SetDeepLink(deeplink);
                FSLogger.Error($"SetDeepLink return: {boolRet}");
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        public List<string> GetMsoChannelList(SourceType source)
        {
            return LiveChannelCache.GetChannelList(source);
        }

        public SLiveChannelInfo GetMsoChannelInfo(SourceType source, string chKey)
        {
            return LiveChannelCache.Get(source, chKey);
        }

        /// <summary>
        /// The outputs start as null and -1, and they stay that way when the channel is not cached,
        /// the thumbnail API is missing or the icon URL is null. An empty path becomes null. The
        /// returned download ID can be passed to GetMsoChannelLogo later to collect the file. If an
        /// exception is thrown, the outputs keep what the download call had set.
        /// </summary>
        public void RequestMsoChannelLogo(SourceType source, string chKey, out string logoPath, out int logoDownloadID)
        {
            logoPath = null;
            logoDownloadID = -1;

            SLiveChannelInfo chInfo = LiveChannelCache.Get(source, chKey);
            if (chInfo != null)
            {
                try
                {
                    IThumbnail thumb_api = HybridcastAPIFactory.GetThumbnailAPI();
                    if (thumb_api != null && chInfo.IconUrl != null)
                    {
                        DownloadStatus ret = thumb_api.RequestDownloadItem(chInfo.IconUrl, DownloadLocation.LocationTemp, out logoDownloadID, out logoPath);
                        FSLogger.Info($"RequestDownloadItem [{chKey}] {ret}, {logoDownloadID}, {logoPath}");

                        if (string.IsNullOrEmpty(logoPath))
                        {
                            logoPath = null;
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error("Can't retrieve logo path " + chKey + ": " + e.Message);
                }
            }

            return;
        }

        /// <summary>
        /// Returns the path of an earlier download through logoPath. A missing API, an empty path
        /// or an exception leaves it null.
        /// </summary>
        public void GetMsoChannelLogo(int downloadID, out string logoPath)
        {
            logoPath = null;

            try
            {
                IThumbnail thumb_api = HybridcastAPIFactory.GetThumbnailAPI();
                if (thumb_api == null)
                {
                    FSLogger.Error("Failed to get Thumbnail API.");
                    logoPath = null;
                    return;
                }

                {
                    DownloadStatus ret = thumb_api.GetDownloadedItem(downloadID, out logoPath);
                    FSLogger.Info($"GetDownloadedItem [{downloadID}] {ret}, {logoPath}");

                    if (string.IsNullOrEmpty(logoPath))
                    {
                        logoPath = null;
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error($"Can't retrieve logo path {downloadID}: {e.Message}");
            }
        }

        /// <summary>
        /// MSO counts as set only when the config can be read and its JSON additional info is
        /// non-null. Other fields are not checked.
        /// </summary>
        public static bool HasMSO()
        {
            LiveMSOConfigAttribute msoAttr = GetMSOConfig();
            if (msoAttr != null && msoAttr.AdditionalInfoWithJsonFormat != null)
            {
                FSLogger.Debug("MSO is SET in this target.");
                return true;
            }

            FSLogger.Debug("MSO is NOT SET in this target.");
            return false;
        }

        /// <summary>
        /// When no config is available, the result is a SourceType value of -1, which callers can
        /// test as the not-set case.
        /// </summary>
        public static SourceType GetMSOSource()
        {
            LiveMSOConfigAttribute msoAttr = GetMSOConfig();
            if (msoAttr != null)
            {
                FSLogger.Debug($"MSO IS SET to {msoAttr.SourceType}.");
                return (SourceType)msoAttr.SourceType;
            }

            FSLogger.Debug("MSO is NOT SET in this target.");
            return (SourceType)(-1);
        }

        /// <summary>
        /// Returns null when the live API is unavailable or any exception is thrown, including one
        /// from DumpMSOInfo. Each call queries the API again, with no caching.
        /// </summary>
        private static LiveMSOConfigAttribute GetMSOConfig()
        {
            LiveMSOConfigAttribute msoAttr = null;

            try
            {
                ILive api = HybridcastAPIFactory.GetLiveAPI();
                if(api != null)
                {
                    api.GetLiveContentConfig(LiveContentActivity.SlotUnknown, out msoAttr);
                    DumpMSOInfo(msoAttr);
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return msoAttr;
        }

        private static void DumpMSOInfo(LiveMSOConfigAttribute msoAttr)
        {
            FSLogger.Debug("------------------ MSO Info --------------------- BEGIN");

            FSLogger.Debug("[AntennaMode] " + msoAttr.AntennaMode);
            FSLogger.Debug("[DeviceType] " + msoAttr.DeviceType);
            FSLogger.Debug("[SourceType] " + msoAttr.SourceType);
            FSLogger.Debug("[ServiceMode] " + msoAttr.ServiceMode);
            FSLogger.Debug("[Headend] " + msoAttr.Headend);
            FSLogger.Debug("[ZipCode] " + msoAttr.ZipCode);
            FSLogger.Debug("[AdditionalInfoWithJsonFormat] BEGIN");

            if (msoAttr.AdditionalInfoWithJsonFormat != null)
            {
                // The two-character sequence backslash-n is turned into real newlines, so the JSON
                // prints over several lines.
                string str = msoAttr.AdditionalInfoWithJsonFormat.Replace("\\n", "\n");
                FSLogger.Debug(str);
            }

            FSLogger.Debug("[AdditionalInfoWithJsonFormat] END");

            FSLogger.Debug("------------------ MSO Info --------------------- END");
        }
    }
}
