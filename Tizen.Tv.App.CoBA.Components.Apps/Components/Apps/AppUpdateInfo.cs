/*
 * Keeps the weakly referenced IAppUpdate listeners for one store id and calls each live one on
 * request. The lock object comes from the owner, so taking a snapshot here is serialized with
 * registering and removing listeners.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    public sealed class AppUpdateInfo
    {

        /// <summary>
        /// The owner passes its own autoLock here when it creates the entry, and the same lock
        /// guards listListener.
        /// </summary>
        private object autoLock;
        public List<WeakReference<IAppUpdate>> listListener = new List<WeakReference<IAppUpdate>>();
        public AppUpdateInfo(object _autoLock)
        {
            autoLock = _autoLock;
        }

        public void InvokeListener()
        {
            FSLogger.Debug("InvokeListener");
            //안에서 지우기 위해서 리스트를 다른 리스트 타입으로 만든다.
            List<IAppUpdate> target = new List<IAppUpdate>();

            lock (autoLock)
            {
                foreach (var item in listListener)
                {
                    IAppUpdate listener = null;
                    item.TryGetTarget(out listener);
                    FSLogger.Debug($"listener:{listener}");
                    if (listener != null)
                    {
                        target.Add(listener);
                    }
                }
            }

            // The listeners are called after the lock is released, so OnUpdateApp may register or
            // unregister listeners without altering listListener during enumeration.
            foreach (var item in target)
            {
                item.OnUpdateApp();
            }
        }
    }
}
