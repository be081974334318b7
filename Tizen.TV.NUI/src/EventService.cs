using System;
using System.Threading;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Runs handlers later, on the main thread: a handler added to ASyncEvent is called once, after
    /// the work that is running now has returned, and is then removed.
    /// </summary>
    public class EventService
    {
        private static EventService instance;
        private readonly SynchronizationContext context;
        private readonly object locker = new object();
        private EventHandler pending;
        private bool posted = false;

        private EventService()
        {
            // Made on the main thread when the application starts, so its context posts there.
            context = SynchronizationContext.Current;
        }

        /// <summary>
        /// Gets the instance, made on first use.
        /// </summary>
        public static EventService Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EventService();
                }
                return instance;
            }
        }

        /// <summary>
        /// A handler added here runs once, asynchronously on the main thread.
        /// </summary>
        public event EventHandler ASyncEvent
        {
            add
            {
                lock (locker)
                {
                    pending += value;
                    if (posted)
                    {
                        return;
                    }
                    posted = true;
                }
                if (context != null)
                {
                    context.Post(_ => Raise(), null);
                }
                else
                {
                    ThreadPool.QueueUserWorkItem(_ => Raise());
                }
            }
            remove
            {
                lock (locker)
                {
                    pending -= value;
                }
            }
        }

        private void Raise()
        {
            EventHandler handlers;
            lock (locker)
            {
                handlers = pending;
                pending = null;
                posted = false;
            }
            handlers?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when the application terminates: handlers not yet run are dropped.
        /// </summary>
        public void CleanUp()
        {
            lock (locker)
            {
                pending = null;
            }
            instance = null;
        }
    }
}
