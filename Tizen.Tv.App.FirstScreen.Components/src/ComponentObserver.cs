/*
 * Keeps a list of weakly held component listeners and broadcasts focus, unfocus, selection, menu
 * selection, show and hide events to them. Each Set method copies the live listeners under a lock
 * on the shared list, then calls them outside the lock in the order they subscribed. Subscribing
 * and unsubscribing take the same lock, so they can run alongside a broadcast. SetFocused also
 * records the focused component, which LastFocusedComponent returns later.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class ComponentObserver : Singleton<ComponentObserver>
    {
        /// <summary>
        /// Listeners are held weakly, so subscribing does not keep a listener alive. Collected
        /// entries are only pruned during UnsubscribeListener.
        /// </summary>
        private List<WeakReference<IComponentListener>> list = new List<WeakReference<IComponentListener>>();
        /// <summary>
        /// Null until the first SetFocused call, then whatever component was last passed there,
        /// which may itself be null.
        /// </summary>
        private Component lastFocusedComponent = null;


        /// <summary>
        /// Protected, so code outside the class and its subclasses cannot create another instance
        /// with new.
        /// </summary>
        protected ComponentObserver()
        {
        }

        /// <summary>
        /// No duplicate check is made, so a listener added twice gets every event twice until
        /// UnsubscribeListener removes all its entries at once.
        /// </summary>
        public void SubscribeListener(IComponentListener listener)
        {
            lock (list)
            {
                list.Add(new WeakReference<IComponentListener>(listener));
            }
        }
                

        public void UnsubscribeListener(IComponentListener listener)
        {
            lock (list)
            {
                // Any collected entry also matches here when listener is null. The second pass
                // removes the entries that are left dead.
                list.RemoveAll(item => item.Get() == listener);
                list.RemoveAll(item => item.Get() == null);
            }
        }

        public void SetFocused(Component focusedComponent, string id)
        {
            Logger.Debug("SetFocused ID:" + id);
            // The last focused component is stored without a lock and is never cleared by
            // SetUnfocused.
            lastFocusedComponent = focusedComponent;

            // Live listeners are copied under the lock and notified outside it. A callback can
            // then subscribe or unsubscribe without deadlocking or changing the list during
            // iteration.
            List<IComponentListener> list = new List<IComponentListener>();
            lock (this.list)
            {
                foreach (WeakReference<IComponentListener> item in this.list)
                {
                    IComponentListener listener;
                    // TryGetTarget returns false and leaves listener null when the target was
                    // collected, so the null check skips dead entries without removing them from
                    // the shared list.
                    item.TryGetTarget(out listener);
                    if (listener != null)
                        list.Add(listener);
                }
            }

            foreach (IComponentListener listener in list)
            {
                // An exception thrown by one listener ends this loop, so the listeners after it in
                // the snapshot do not receive this event.
                listener.OnFocused(id);
            }
        }

        /// <summary>
        /// The field is read without the lock, so this returns null before any SetFocused call.
        /// </summary>
        public Component LastFocusedComponent()
        {
            return lastFocusedComponent;
        }

        public void SetUnfocused(string id)
        {
            Logger.Debug("SetUnfocused ID:" + id);

            // The snapshot is rebuilt on each call, so listeners subscribed since the last event
            // are included and collected ones drop out.
            List<IComponentListener> list = new List<IComponentListener>();
            lock (this.list)
            {
                foreach (WeakReference<IComponentListener> item in this.list)
                {
                    IComponentListener listener;
                    item.TryGetTarget(out listener);
                    if (listener != null)
                        list.Add(listener);
                }
            }

            foreach (IComponentListener listener in list)
            {
                listener.OnUnfocused(id);
            }
        }

        /// <summary>
        /// Unlike the two focus methods, this logs nothing before notifying.
        /// </summary>
        public void SetSelected(string id)
        {
            List<IComponentListener> list = new List<IComponentListener>();
            lock (this.list)
            {
                foreach (WeakReference<IComponentListener> item in this.list)
                {
                    IComponentListener listener;
                    item.TryGetTarget(out listener);
                    if (listener != null)
                        list.Add(listener);
                }
            }

            foreach (IComponentListener listener in list)
            {
                listener.OnSelected(id);
            }
        }

        /// <summary>
        /// No id is passed, so listeners only learn that a menu item was selected, not which one.
        /// </summary>
        public void SetMenuItemSelected()
        {
            List<IComponentListener> list = new List<IComponentListener>();
            lock (this.list)
            {
                foreach (WeakReference<IComponentListener> item in this.list)
                {
                    IComponentListener listener;
                    item.TryGetTarget(out listener);
                    if (listener != null)
                        list.Add(listener);
                }
            }

            foreach (IComponentListener listener in list)
            {
                listener.OnMenuSelected();
            }
        }

        /// <summary>
        /// No shown or hidden state is kept here, so repeated calls notify the listeners again each
        /// time.
        /// </summary>
        public void SetOnShow()
        {
            List<IComponentListener> list = new List<IComponentListener>();
            lock (this.list)
            {
                foreach (WeakReference<IComponentListener> item in this.list)
                {
                    IComponentListener listener;
                    item.TryGetTarget(out listener);
                    if (listener != null)
                        list.Add(listener);
                }
            }

            foreach (IComponentListener listener in list)
            {
                listener.OnShow();
            }
        }

        /// <summary>
        /// Mirrors SetOnShow; nothing checks that a show came first.
        /// </summary>
        public void SetOnHide()
        {
            List<IComponentListener> list = new List<IComponentListener>();
            lock (this.list)
            {
                foreach (WeakReference<IComponentListener> item in this.list)
                {
                    IComponentListener listener;
                    item.TryGetTarget(out listener);
                    if (listener != null)
                        list.Add(listener);
                }
            }

            foreach (IComponentListener listener in list)
            {
                listener.OnHide();
            }
        }
    }
}
