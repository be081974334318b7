/*
 * Holds the display state of one app's sync (a dim flag, a progress value and a progress image
 * path) along with weakly held listeners, and pushes that state to them. Both notify methods copy
 * the listeners that are still alive while holding the shared lock object, then call them after
 * releasing it. The creator supplies the lock object; AppSyncManager passes its own dictionary, so
 * the listener lists and the dictionary share one lock.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    sealed class AppSyncData
    {
        internal bool dim = false;
        internal int progress = 0;
        internal string progress_img = ""; 
        /// <summary>
        /// Weak references let a listener be collected even if it never unregisters; dead entries
        /// are skipped when notifying.
        /// </summary>
        internal List<WeakReference<IAppSync>> listListener = new List<WeakReference<IAppSync>>();
        object sync;

        internal AppSyncData(bool dim, int progress, string progress_img, object sync)
        {
            this.dim = dim;
            this.progress = progress;
            this.progress_img = progress_img;
            this.sync = sync;
        }

        internal void InvokeListener()
        {
            FSLogger.Debug("");

            // This snapshot of live listeners lets the callbacks run without holding the lock, so
            // other threads can register or unregister meanwhile.
            List<IAppSync> listNotify = new List<IAppSync>();
            lock (sync)
            {
                foreach (WeakReference<IAppSync> weak in listListener)
                {
                    IAppSync listener = null;
                    weak.TryGetTarget(out listener);
                    FSLogger.Debug("listener:{0}".FormatEx(listener));
                    if (listener != null)
                    {
                        listNotify.Add(listener);
                    }
                }
            }
            foreach (IAppSync listener in listNotify)
            {
                FSLogger.Debug("dim:{0} progress:{1}".FormatEx(dim, progress));
                listener.OnProgress(dim, progress, progress_img);
            }
        }

        internal void InvokeInstallcomplete()
        {
            FSLogger.Error("");

            List<IAppSync> listNotify = new List<IAppSync>();
            lock (sync)
            {
                foreach (WeakReference<IAppSync> weak in listListener)
                {
                    IAppSync listener = null;
                    weak.TryGetTarget(out listener);
                    FSLogger.Debug("listener:{0}".FormatEx(listener));
                    if (listener != null)
                    {
                        listNotify.Add(listener);
                    }
                }
            }
            foreach (IAppSync listener in listNotify)
            {
                listener.OnInstallcomplete();
            }
        }
    }
}
