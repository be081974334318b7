/*
 * Runs registered per-session send callbacks repeatedly on one background thread. AddHandler and
 * Remove change the session map, and the thread started in the constructor invokes every
 * registered handler about every 10 ms under the same lock. Registration changes therefore wait
 * for the current pass to finish.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using System.Threading;

namespace Tizen.TV.Service.ContentSharing
{
    class SendManager : Singleton<SendManager>
    {
        private static readonly int MONITORING_PERIOD = 10; //msec

        Dictionary<string, SendMessageHandler> handlerList = new Dictionary<string, SendMessageHandler>();
        private bool working = false;
        private Thread thread = null;

        private SendManager()
        {
            working = true;
            thread = new Thread(MonitorMessagePool);
            thread.IsBackground = true;
            thread.Start();
        }

        ~SendManager()
        {
            working = false;

            lock (handlerList)
            {
                handlerList.Clear();
                FSLogger.Debug("RemoveAll");
                handlerList = null;
            }
        }

        /// <summary>
        /// Keeps the first handler registered for a session; a later call with the same ID is
        /// ignored rather than replacing it.
        /// </summary>
        public void AddHandler(string sessionID, SendMessageHandler handler)
        {
            lock (handlerList)
            {
                if (!handlerList.ContainsKey(sessionID))
                {
                    handlerList.Add(sessionID, handler);
                }
            }
        }

        /// <summary>
        /// Removing an unknown ID does nothing, since Dictionary.Remove just returns false.
        /// </summary>
        public void Remove(string sessionID)
        {
            lock (handlerList)
            {
                handlerList.Remove(sessionID);
                FSLogger.Debug("Remove " + sessionID);
            }
        }

        private void MonitorMessagePool()
        {
            while(working)
            {
                Thread.Sleep(MONITORING_PERIOD);

                lock (handlerList)
                {
                    // Handlers run on this thread while the lock is held, so a slow handler delays
                    // the others and blocks AddHandler and Remove.
                    foreach(KeyValuePair<string, SendMessageHandler> entry in handlerList)
                    {
                        entry.Value();
                    }
                }
            }
        }
    }
}
