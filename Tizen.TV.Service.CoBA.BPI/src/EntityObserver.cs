/*
 * Lets listeners watch entity events and veto them. Listeners are held by weak reference, so
 * subscribing does not keep them alive. A caller first asks CheckPreCondition, which may block the
 * event, and after carrying it out reports it through SetPostCondition; Element's Menu setter
 * follows this order.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.BPI
{
    public enum EntityEventType
    {
        Focused = 0,
        Unfocused,
        Selected,
        MenuSet
    }

    public interface IEntityListenter
    {
        bool OnEntityPreCondition(EntityEventType eventType, object obj);
        void OnEntityPostCondition(EntityEventType eventType, object obj);
    }

    public class EntityObserver : Singleton<EntityObserver>
    {
        /// <summary>
        /// Guarded by locking the list itself; entries whose target was collected stay until
        /// UnsubscribeListener prunes them.
        /// </summary>
        private List<WeakReference<IEntityListenter>> list = new List<WeakReference<IEntityListenter>>();

        public void SubscribeListener(IEntityListenter listener)
        {
            lock (list)
            {
                list.Add(new WeakReference<IEntityListenter>(listener));
            }
        }

        public void UnsubscribeListener(IEntityListenter listener)
        {
            lock (list)
            {
                // Removes every entry for this listener, so duplicates from repeated subscriptions
                // all go, and also drops entries whose target is gone.
                list.RemoveAll(item => item.Get<IEntityListenter>() == listener);
                list.RemoveAll(item => item.Get<IEntityListenter>() == null);
            }
        }

        /// <summary>
        /// Returns a snapshot of live listeners taken under the lock, so callbacks run outside it
        /// and may subscribe or unsubscribe without changing the list being iterated.
        /// </summary>
        private List<IEntityListenter> Listener()
        {
            List<IEntityListenter> ret = new List<IEntityListenter>();
            lock (list)
            {
                foreach (WeakReference<IEntityListenter> obj in list)
                {
                    obj.TryGetTarget(out IEntityListenter item);
                    if (item != null)
                    {
                        ret.Add(item);
                    }
                }
            }
            return ret;
        }

        //return this value for block
        public Boolean CheckPreCondition(EntityEventType eventType, object obj)
        {
            // obj must not be null, since it is logged through ToString.
            FSLogger.Debug(String.Format("CheckPreCondition {0} ID: {1}", eventType, obj.ToString()));
            Boolean ret = false;
            // The non-short-circuit |= asks every listener even after one blocks; the result is
            // true if any listener returns true, and false when there are no listeners.
            Listener().ForEach(s =>
                ret |= s.OnEntityPreCondition(eventType, obj)
            );
            FSLogger.Debug(String.Format("CheckPreCondition {0} ret => {1}", eventType, ret));
            return ret;
        }

        public void SetPostCondition(EntityEventType eventType, object obj)
        {
            FSLogger.Debug(String.Format("SetPostCondition {0} ID: {1}", eventType, obj.ToString()));
            Listener().ForEach(s =>
                s.OnEntityPostCondition(eventType, obj)
            );
        }
    }
}
