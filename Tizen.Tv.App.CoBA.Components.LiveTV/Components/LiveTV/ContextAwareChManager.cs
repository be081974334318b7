/*
 * Singleton that holds one ContextAwareChCache per SourceType, created the first time that source
 * is requested, and passes change events on to registered listeners. Its constructor subscribes to
 * the context-aware service's ChannelChanged event and to TV service signals. A channel-list
 * change, a channel removal or the live-TV channel-type-update signal resyncs every existing cache
 * and then posts a high-priority FSEventManager event that calls each listener still alive.
 * Listeners are held by weak reference, and the caches and listener list are guarded by the one
 * static AutoLock.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.ContextAware;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public sealed class ContextAwareChManager : Singleton<ContextAwareChManager>, ITvsSignalListener
    {
        /// <summary>
        /// Weak references, so registering does not keep a listener alive. Dead entries are pruned
        /// only in UnregisterEventHandler and skipped when notifying.
        /// </summary>
        List<WeakReference<IContextAwareEventListener>> listContextAwareEventNotify = new List<WeakReference<IContextAwareEventListener>>();
        /// <summary>
        /// Entries are added on first request and never removed, so every source ever requested is
        /// resynced on each change.
        /// </summary>
        Dictionary<SourceType, ContextAwareChCache> Caches = new Dictionary<SourceType, ContextAwareChCache>();

        private static readonly object AutoLock = new object();

        /// <summary>
        /// Both subscriptions made here stay in place until the finalizer removes them.
        /// </summary>
        private ContextAwareChManager()
        {
            ContextAwareManager.ChannelChanged += OnContextAwareChanged;
            TVServiceManager.GetInstance().RegisterTvsSignalHandler(this);
        }

        ~ContextAwareChManager()
        {
            TVServiceManager.GetInstance().UnregisterTvsSignalHandler(this);
            ContextAwareManager.ChannelChanged -= OnContextAwareChanged;
        }

        /// <summary>
        /// The first call for a source builds its cache, which reads the file and queries the
        /// service while AutoLock is held, so other callers wait. The returned list is the cache's
        /// live list.
        /// </summary>
        public List<ContextAwareChannel> GetContextAwareChannelList(SourceType source)
        {
            List<ContextAwareChannel> ch_list = null;

            lock (AutoLock)
            {
                if (!Caches.ContainsKey(source))
                {
                    Caches.Add(source, new ContextAwareChCache(source));
                }

                ch_list = Caches[source].GetChannelList();
            }

            return ch_list;
        }

        /// <summary>
        /// Only forwards the removal to the service. Local caches refresh if the service then
        /// raises ChannelRemoved.
        /// </summary>
        public void RequestToRemoveChannel(ContextAwareSrcExtType extSrcType, int major, int minor, string serviceID)
        {
            lock (AutoLock)
            {
                try
                {
                    FSLogger.Debug(string.Format("RemoveChannelFromListWithServiceID({0}, {1}, {2}, {3})", major, minor, serviceID, extSrcType));
                    ContextAwareManager.RemoveChannelFromListWithServiceID(major, minor, serviceID, extSrcType);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        /// <summary>
        /// Duplicates are not checked, so registering a handler twice makes it be called twice per
        /// event.
        /// </summary>
        public void RegisterEventHandler(IContextAwareEventListener handler)
        {
            lock (AutoLock)
            {
                listContextAwareEventNotify.Add(new WeakReference<IContextAwareEventListener>(handler));
                FSLogger.Debug(string.Format("RegisterEventHandler {0} Total : {1}", handler, listContextAwareEventNotify.Count));
            }
        }

        public void UnregisterEventHandler(IContextAwareEventListener handler)
        {
            lock (AutoLock)
            {
                // garbage collect target null objects
                listContextAwareEventNotify.RemoveAll(item =>
                {
                    IContextAwareEventListener target;

                    item.TryGetTarget(out target);

                    if (target == null || target == handler) {
                        return true;
                    }

                    return false;
                });

                FSLogger.Debug(string.Format("UnregisterEventHandler {0} Total : {1}", handler, listContextAwareEventNotify.Count));
            }
        }

        public ContextAwareSrcExtType GetSourceExtType(string sourceExt)
        {
            return ContextAwareChCache.GetSourceExtType(sourceExt);
        }

        /// <summary>
        /// Copies the live targets under the lock, then calls them outside it, so a slow listener
        /// does not hold AutoLock. obj.userdata carries the event type passed in by
        /// UpdateContextAwareCaches.
        /// </summary>
        private void NotifyContextAwareChanged(FSEventManager.Object obj)
        {
            List<IContextAwareEventListener> copiedListeners = new List<IContextAwareEventListener>();

            lock( AutoLock ){
                foreach (var i in listContextAwareEventNotify) {
                    IContextAwareEventListener target;
                    i.TryGetTarget(out target);
                    if(target != null){
                      copiedListeners.Add(target);
                    }
                }
            }

            using (new CheckTime("Notifying Context Aware Changed Event"))
            {
                foreach (var listener in copiedListeners)
                {
                    listener.OnContextAwareEvent((ContextAwareEventType) obj.userdata);
                }
            }
        }

        /// <summary>
        /// Syncs every cache before posting the event, so listeners that read channel lists see the
        /// refreshed data.
        /// </summary>
        private void UpdateContextAwareCaches(ContextAwareEventType eventType)
        {
            FSLogger.Info("UpdateContextAwareCaches");

            // Iterates Caches under AutoLock, so a cache added concurrently by
            // GetContextAwareChannelList cannot disturb this enumeration.
            lock (AutoLock)
            {
                foreach (var cache in Caches)
                {
                    cache.Value.Sync();
                }
            }

            FSEventManager.Send(NotifyContextAwareChanged,
                                new FSEventManager.Object(eventType),
                                FSEventManager.Priority.High);
        }

        /// <summary>
        /// WE shouldn't block working thread on this function.
        /// If we need programe list, we should use FSEventManager or TaskQueue class.
        /// </summary>
        private void OnContextAwareChanged(object sender, ChannelChangedEventArgs eventArg)
        {
            FSLogger.Info("------------------ OnContextAwareChanged --------------------- BEGIN");
            FSLogger.Info("[EventType] " + eventArg.EventType);
            FSLogger.Info("[EventSize] " + eventArg.EventSize);
            FSLogger.Info("[EventData] " + eventArg.EventData);

            // Other event types are only logged.
            switch (eventArg.EventType)
            {
                case ContextAwareEventType.ChannelListChanged:
                case ContextAwareEventType.ChannelRemoved:
                    UpdateContextAwareCaches(eventArg.EventType);
                    break;
                default:
                    break;
            }

            FSLogger.Debug("------------------ OnContextAwareChanged --------------------- END");
        }

        /// <summary>
        /// Only the live-TV channel-type-update signal triggers a resync, and it is reported to
        /// listeners as ChannelListChanged.
        /// </summary>
        public void OnTvsSignalReceived(SignalType type)
        {
            FSLogger.Debug(string.Format("[TVS Signal Received] {0}", type));

            if(type == SignalType.TBD_SIGNAL_LIVETV_CHANNEL_TYPE_UPDATE)
                UpdateContextAwareCaches(ContextAwareEventType.ChannelListChanged);
        }
    }
}
