using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Bridges entity-level events into component-level events and fans them out to registered
    /// listeners, remembering the last focused component.
    /// </summary>
    public class ComponentObserver : Singleton<ComponentObserver>, IEntityListenter
    {
        /// <summary>
        /// Listeners are held weakly, so subscribing does not keep a listener alive; collected
        /// entries are skipped on dispatch and purged on unsubscribe.
        /// </summary>
        private List<WeakReference<IComponentListener>> list = new List<WeakReference<IComponentListener>>();
        private Component lastFocusedComponent = null;

        protected ComponentObserver()
        {
            EntityObserver.GetInstance().SubscribeListener(this);
        }

        ~ComponentObserver()
        {
            EntityObserver.GetInstance().UnsubscribeListener(this);
        }

        /// <summary>
        /// This method subscribes IComponentListner to list of listeners 
        /// </summary>
        /// <param name="listener"> It contains functions to capture events at component level</param>
        public void SubscribeListener(IComponentListener listener)
        {
            // Adding the same listener twice gives it two entries, so it receives each event twice
            // until unsubscribed.
            lock (list)
            {
                list.Add(new WeakReference<IComponentListener>(listener));
            }
        }

        /// <summary>
        /// This method eliminates IComponentListener from list of listener
        /// </summary>
        /// <param name="listener"></param>
        public void UnsubscribeListener(IComponentListener listener)
        {
            lock (list)
            {
                list.RemoveAll(item => item.Get() == listener);
                // Also drops entries whose target has been collected, since nothing else prunes
                // the list.
                list.RemoveAll(item => item.Get() == null);
            }
        }

        /// <summary>
        /// This method returns selected list of listeners
        /// </summary> 
        /// <returns>list of listeners</returns>
        private List<IComponentListener> Listener()
        {
            // Returns a snapshot copy so listeners are called outside the lock and may subscribe
            // or unsubscribe during dispatch without changing the iteration.
            List<IComponentListener> ret = new List<IComponentListener>();
            lock (list)
            {
                foreach (WeakReference<IComponentListener> item in list)
                {
                    IComponentListener listenr;
                    item.TryGetTarget(out listenr);
                    if (listenr != null)
                        ret.Add(listenr);
                }
            }
            return ret;
        }

        /// <summary>
        /// This method performs pre condional check based on event type
        /// </summary>
        /// <param name="eventType">event type</param> 
        /// <param name="obj">object respective to the event</param>
        /// <returns>true if the pre condition check passes</returns>
        internal bool CheckPreCondition(CompEventType eventType, object obj)
        {
            // obj must not be null; ToString here throws before any listener is called.
            FSLogger.Debug(string.Format("SetPreCondition {0} ID:{1}", eventType, obj.ToString()));

            if (eventType == CompEventType.Focused)
            {
                // Only a Focused event updates the last focused component; if obj is not an
                // Element or its parent is not a Component, it becomes null.
                lastFocusedComponent = (obj as Element)?.Parent as Component;
                FSLogger.Debug("Last Focused Component : " + lastFocusedComponent?.ID);
            }

            bool ret = false;
            // Every listener is called even after one returns true; the result is true if any
            // listener returns true, and false when there are none.
            Listener().ForEach(s => ret |= s.OnCompPreCondition(eventType, obj));
            FSLogger.Debug(string.Format("SetPreCondition {0} ret => {1}", eventType, ret));
            return ret;
        }

        /// <summary>
        /// This method performs post condional check based on event type
        /// </summary>
        /// <param name="eventType">event type</param>
        /// <param name="obj">object respective to the event</param>
        internal void SetPostCondition(CompEventType eventType, object obj)
        {
            FSLogger.Debug(string.Format("SetPostCondition {0} ID:{1}", eventType, obj.ToString()));
            Listener().ForEach(s => s.OnCompPostCondition(eventType, obj));
        }

        /// <summary>
        /// This method performs notification event for component by checking type
        /// </summary>
        /// <param name="notiType">notification type</param>
        /// <param name="obj">object respective to notification type</param>
        internal void SetNotify(CompNotifyType notiType, object obj)
        {
            FSLogger.Debug(string.Format("SetNotify {0} ID:", notiType) + obj.ToString());
            Listener().ForEach(s => s.OnCompNotify(notiType, obj));
        }

        internal Component LastFocusedComponent()
        {
            return lastFocusedComponent;
        }

        public void OnEntityPostCondition(EntityEventType eventType, object obj)
        {
            FSLogger.Debug($"EntityPostCondition {eventType}");
            SetPostCondition(GetCompEventType(eventType), obj);
        }

        public bool OnEntityPreCondition(EntityEventType eventType, object obj)
        {
            FSLogger.Debug($"EntityPreCondition {eventType}");
            return CheckPreCondition(GetCompEventType(eventType), obj);
        }

        private CompEventType GetCompEventType(EntityEventType entityEventType)
        {
            CompEventType ret;
            // Only four entity events are mapped; any other value throws, which aborts both the
            // pre- and post-condition paths.
            switch(entityEventType)
            {
                case EntityEventType.Focused:
                    ret = CompEventType.Focused;
                    break;
                case EntityEventType.Unfocused:
                    ret = CompEventType.Unfocused;
                    break;
                case EntityEventType.Selected:
                    ret = CompEventType.Selected;
                    break;
                case EntityEventType.MenuSet:
                    ret = CompEventType.MenuSet;
                    break;
                default:
                    throw new Exception($"Unknown EntityEventType:{entityEventType}");
            }
            return ret;
        }
    }
}
