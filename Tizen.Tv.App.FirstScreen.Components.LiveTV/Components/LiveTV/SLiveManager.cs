/*
 * A singleton keeps a cache of live channels and forwards Hybridcast update events to listeners
 * that it holds only by weak reference. The constructor creates the cache with OnSLiveCacheUpdated
 * as its callback and subscribes to the live and TV+ update-complete events. A live update makes
 * the cache sync, and the cache's callback posts through EventManager. A TV+ update is posted
 * straight away with its first parameter. NotifySLiveUpdate later runs from the posted event: it
 * takes a snapshot of the live listeners under the lock and calls them outside it. Thin wrappers
 * cover TV+ calls, cached channel lookups, logo downloads and MSO configuration queries.
 */
using System;
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.Hybridcast.Live;
using Tizen.TV.Broadcast.Hybridcast.TVPlus;
using Tizen.TV.Broadcast.Hybridcast.Thumbnail;
using Tizen.TV.Broadcast.Hybridcast.Types;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public sealed class SLiveManager : Singleton<SLiveManager>
    {
        /// <summary>
        /// Weak references let a registered listener be garbage collected. Collected entries are
        /// skipped in NotifySLiveUpdate and removed by UnregisterEventHandler.
        /// </summary>
        List<WeakReference<ISLiveEventListener>> listSLiveEventNotify = new List<WeakReference<ISLiveEventListener>>();

        //////////////////////////////////////////////////////////////
        /// Life cycle
        //////////////////////////////////////////////////////////////
        SLiveCacheLive LiveChannelCache = null;
        private SLiveManager()
        {
            // The cache is created before subscribing, so OnHybridcastEvent never sees a null
            // LiveChannelCache once events arrive.
            LiveChannelCache = new SLiveCacheLive(OnSLiveCacheUpdated);

            // Subscribe Hybridcast Event
            IEventSubscriber hybridcastSubscriber = HybridcastAPIFactory.GetEventSubscriber();
            if (hybridcastSubscriber == null)
            {
                Logger.Error("Can't get EventSubscriber API.");
            }
            else
            {
                hybridcastSubscriber.SetEventHandler(OnHybridcastEvent);
                hybridcastSubscriber.SubscribeEvent(HybridcastEvent.LiveUpdateComplete);
                hybridcastSubscriber.SubscribeEvent(HybridcastEvent.TvPlusUpdateComplete);
                Logger.Debug("SLiveManager CREATED");
            }
        }

        /// <summary>
        /// The finalizer unsubscribes both events that the constructor subscribed to.
        /// </summary>
        ~SLiveManager()
        {
            // Unsubscribe Hybridcast Event
            IEventSubscriber hybridcastSubscriber = HybridcastAPIFactory.GetEventSubscriber();
            if (hybridcastSubscriber == null)
            {
                Logger.Error("Can't get EventSubscriber API.");
            }
            else
            {
                hybridcastSubscriber.UnsubscribeEvent(HybridcastEvent.LiveUpdateComplete);
                hybridcastSubscriber.UnsubscribeEvent(HybridcastEvent.TvPlusUpdateComplete);
                Logger.Debug("SLiveManager DESTORYED");
            }
        }
        //////////////////////////////////////////////////////////////
        /// Handle Hybridcast event
        //////////////////////////////////////////////////////////////
        void OnHybridcastEvent(HybridcastEvent eventName, int param1, int param2, int param3)
        {
            Logger.Error(string.Format("Event Received [EVENT] {0}, param1: {1}, param2: {2}, param3: {3}", eventName, param1, param2, param3));
            switch (eventName)
            {
                // LiveEvent is deliberately ignored, and this constructor does not subscribe to
                // it.
                case HybridcastEvent.LiveEvent: break;
                case HybridcastEvent.LiveUpdateComplete:
                    LiveChannelCache.SyncCache();
                    break;
                case HybridcastEvent.TvPlusUpdateComplete:
                    // Handling events for popup UI
                    // If call popup UI directly, ecore event loop is not processed.
                    // because this callback function process in driverAPI dispatch thread.
                    // So We post event through EventManager.
                    EventManager.Send(NotifySLiveUpdate, new EventManager.Object(eventName, param1));
                    break;
            }
        }

        /// <summary>
        /// This is the callback passed to SLiveCacheLive. It posts only the event kind, with no
        /// extra parameter, unlike the TV+ path, which also posts param1.
        /// </summary>
        void OnSLiveCacheUpdated(HybridcastEvent ev) {

            // Post message for update component : post kind of event
            EventManager.Send(NotifySLiveUpdate, new EventManager.Object(ev));
        }

        public void RegisterEventHandler(ISLiveEventListener handler)
        {
            lock (listSLiveEventNotify)
            {
                // Duplicates are not checked, so registering the same listener twice makes it get
                // each event twice.
                listSLiveEventNotify.Add(new WeakReference<ISLiveEventListener>(handler));
                Logger.Debug(string.Format("RegisterEventHandler {0} Total : {1}", handler, listSLiveEventNotify.Count));
            }
        }

        public void UnregisterEventHandler(ISLiveEventListener handler)
        {
            lock (listSLiveEventNotify)
            {
                // Removes every entry for this handler, including duplicates, and also removes any
                // entry whose target has been collected.
                listSLiveEventNotify.RemoveAll(item =>
                {
                    ISLiveEventListener tempHandler;
                    item.TryGetTarget(out tempHandler);
                    return ((tempHandler == null) || (tempHandler == handler));
                });
                Logger.Debug(string.Format("UnregisterEventHandler {0} Total : {1}", handler, listSLiveEventNotify.Count));
            }
        }

        private void NotifySLiveUpdate(EventManager.Object obj)
        {
            // userdata must be a HybridcastEvent, because both posting sites send one. Any other
            // type would make this cast throw.
            Logger.Debug(string.Format("Notifying SLive Event: {0}", (HybridcastEvent) obj.userdata));

            SLiveEventArgs args = new SLiveEventArgs();

            args.EventName = (HybridcastEvent) obj.userdata;
            // param1 is filled only when the posted event carried a parameter, which here is only
            // the TV+ path.
            if (obj.param.Length >= 1)
            {
                args.param1 = (int)obj.param[0];
            }

            // Copy handler list from synchronous block and use it
            List<ISLiveEventListener> tempHandler = new List<ISLiveEventListener>();
            // Copying the live targets under the lock lets listeners register or unregister during
            // their callbacks without changing the list while it is being iterated and without
            // holding the lock.
            lock (listSLiveEventNotify)
            {
                foreach (var item in listSLiveEventNotify)
                {
                    ISLiveEventListener tempItem;
                    item.TryGetTarget(out tempItem);
                    if (tempItem != null)
                    {
                        tempHandler.Add(tempItem);
                    }
                }
            }

            // CheckTime wraps the listener calls. An exception from one listener is not caught
            // here, so it stops the remaining ones.
            using (new CheckTime("Notifying SLive Event"))
            {
                // Notify to registered handlers
                foreach (var item in tempHandler)
                {
                    item.OnSLiveEvent(args);
                }
            }
        }

        //////////////////////////////////////////////////////////////
        /// Interface for TV+
        //////////////////////////////////////////////////////////////
        public void InvokeMyTVPlus()
        {
            // Exceptions are logged and swallowed. A missing API is logged and the method returns.
            // The boolean from SetMyTvplus is only logged.
            try
            {
                Logger.Error("InvokeMyTVPlus");
                ITVPlus api = HybridcastAPIFactory.GetTVPlusAPI();
                if (api == null)
                {
                    Logger.Error("Can't get TVPlus API.");
                    return;
                }
                bool result = api.SetMyTvplus(true);
                Logger.Error(string.Format("SetMyTvplus return: {0}", result));
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Same pattern as InvokeMyTVPlus: the deeplink is passed through unchanged and the result
        /// is only logged.
        /// </summary>
        public void InvokeSetDeeplink(string deeplink)
        {
            try
            {
                Logger.Error(string.Format("InvokeSetDeeplink '{0}'", deeplink));
                ITVPlus api = HybridcastAPIFactory.GetTVPlusAPI();
                if (api == null)
                {
                    Logger.Error("Can't get TVPlus API.");
                    return;
                }
                bool result = api.SetDeepLink(deeplink);
                Logger.Error(string.Format("SetDeepLink return: {0}", result));
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }
        //////////////////////////////////////////////////////////////
        /// Interface for LiveManager
        //////////////////////////////////////////////////////////////
        public List<string> GetMsoChannelList(ESourceType source)
        {
            return LiveChannelCache.GetChannelList(source);
        }

        public SLiveChannelInfo GetMsoChannelInfo(ESourceType source, string chKey)
        {
            return LiveChannelCache.Get(source, chKey);
        }

        /// <summary>
        /// The outputs start as null and -1 and stay that way if the channel is not cached, the API
        /// is unavailable, IconUrl is null or the call throws. The download status is only logged.
        /// An empty path is normalized to null, while the returned download ID is kept, so a caller
        /// can later pass it to GetMsoChannelLogo.
        /// </summary>
        public void RequestMsoChannelLogo(ESourceType source, string chKey, out string logoPath, out int logoDownloadID)
        {
            logoPath = null;
            logoDownloadID = -1;
            SLiveChannelInfo chInfo = LiveChannelCache.Get(source, chKey);
            if (chInfo != null)
            {
                try
                {
                    var api = HybridcastAPIFactory.GetThumbnailAPI();
                    if ((api != null) && (chInfo.IconUrl != null))
                    {
                        DownloadStatus status = api.RequestDownloadItem(chInfo.IconUrl, DownloadLocation.LocationTemp, out logoDownloadID, out logoPath);
                        Logger.Info(string.Format("RequestDownloadItem [{0}] {1}, {2}, {3}", chKey, status, logoDownloadID, logoPath));
                        if (string.IsNullOrEmpty(logoPath))
                            logoPath = null;
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(string.Format("Can't retrieve logo path {0}: {1}", chKey, e.Message));
                }
            }
        }

        public void GetMsoChannelLogo(int downloadID, out string logoPath)
        {
            logoPath = null;
            try
            {
                var api = HybridcastAPIFactory.GetThumbnailAPI();
                if (api == null)
                {
                    Logger.Error("Failed to get Thumbnail API.");
                    logoPath = null;
                    return;
                }

                // As in RequestMsoChannelLogo, the status is only logged and an empty path becomes
                // null, so callers only need to test for null.
                DownloadStatus status = api.GetDownloadedItem(downloadID, out logoPath);
                Logger.Info(string.Format("GetDownloadedItem [{0}] {1}, {2}", downloadID, status, logoPath));
                if (string.IsNullOrEmpty(logoPath))
                    logoPath = null;
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("Can't retrieve logo path {0}: {1}", downloadID, e.Message));
            }
        }

        /// <summary>
        /// MSO counts as set only when the config is obtained and its JSON additional info is
        /// non-null. A config without that info reports false.
        /// </summary>
        public static bool HasMSO()
        {
            bool ret = false;

            LiveMSOConfigAttribute msoAttr = GetMSOConfig();
            if ((msoAttr != null) && (msoAttr.AdditionalInfoWithJsonFormat != null))
            {
                Logger.Debug("MSO is SET in this target.");
                ret = true;
            }
            else
            {
                Logger.Debug("MSO is NOT SET in this target.");
                ret = false;
            }

            return ret;
        }
        /// <summary>
        /// Unlike HasMSO, this only needs a non-null config, not the JSON info. A missing config
        /// gives Undefined.
        /// </summary>
        public static ESourceType GetMSOSource()
        {
            LiveMSOConfigAttribute msoAttr = GetMSOConfig();
            if (msoAttr != null)
            {
                Logger.Debug(string.Format("MSO IS SET to {0}.", msoAttr.SourceType));
                return (ESourceType)msoAttr.SourceType;
            }
            else
            {
                Logger.Debug("MSO is NOT SET in this target.");
                return ESourceType.Undefined;
            }
        }

        /// <summary>
        /// Queries the Live API on every call with no caching. It returns null when the API is
        /// unavailable or the call throws, because the exception is logged rather than rethrown.
        /// </summary>
        static LiveMSOConfigAttribute GetMSOConfig()
        {
            LiveMSOConfigAttribute msoAttr = null;
            try
            {
                ILive api = HybridcastAPIFactory.GetLiveAPI();
                if (api != null)
                {
                    api.GetLiveContentConfig(LiveContentActivity.SlotUnknown, out msoAttr);
                    DumpMSOInfo(msoAttr);
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
            return msoAttr;
        }

        static void DumpMSOInfo(LiveMSOConfigAttribute msoAttr)
        {
            Logger.Debug("------------------ MSO Info --------------------- BEGIN");
            Logger.Debug("[AntennaMode] " + msoAttr.AntennaMode);
            Logger.Debug("[DeviceType] " + msoAttr.DeviceType);
            Logger.Debug("[SourceType] " + msoAttr.SourceType);
            Logger.Debug("[ServiceMode] " + msoAttr.ServiceMode);
            Logger.Debug("[Headend] " + msoAttr.Headend);
            Logger.Debug("[ZipCode] " + msoAttr.ZipCode);
            Logger.Debug("[AdditionalInfoWithJsonFormat] BEGIN");
            if (msoAttr.AdditionalInfoWithJsonFormat != null)
            {
                // Turns literal backslash-n sequences in the JSON into real line breaks, so the
                // log shows it on separate lines.
                string json = msoAttr.AdditionalInfoWithJsonFormat.Replace(@"\n", "\n");
                Logger.Debug(json);
            }
            Logger.Debug("[AdditionalInfoWithJsonFormat] END");
            Logger.Debug("------------------ MSO Info --------------------- END");
        }
    }
}
