using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Tizen.Applications;

namespace Tizen.Tv.App.FirstScreen.Common
{
    /// <summary>
    /// Hands work to the main loop. High-priority callbacks are posted one by one; low-priority
    /// ones wait in a queue that the main loop drains in time-boxed batches, so other main-loop
    /// work runs between batches.
    /// </summary>
    public class EventManager
    {
        /// <summary>
        /// What a callback receives: the sender (userdata) and any further values (param).
        /// </summary>
        public class Object
        {
            public object userdata;
            public object[] param;

            public Object(object ud = null, params object[] param)
            {
                this.userdata = ud;
                this.param = param;
            }
        }

        public delegate void FunctionCallback<in T>(T obj);

        public enum Priority
        {
            High,
            Low,
        }

        private static Queue<Action> delayedQueue = new Queue<Action>();

        /// <summary>
        /// Runs queued low-priority actions on the main loop for at least 10 ms, then posts itself
        /// again if any are left.
        /// </summary>
        private static void CheckDelayedEvents()
        {
            long time = Logger.CurrentTime();
            int count = 0;
            do
            {
                Action action = null;
                lock (delayedQueue)
                {
                    if (delayedQueue.Count > 0)
                    {
                        count++;
                        action = delayedQueue.Dequeue();
                    }
                }
                // The action runs outside the lock, so it can send more work without a deadlock.
                if (action != null)
                {
                    action();
                }
            } while (Logger.CurrentTime() - time < 10000); // 10 ms

            Logger.Debug(string.Format("CheckDelayedEvents : {0} : TIME: {1}", count, Logger.CurrentTime() - time));
            lock (delayedQueue)
            {
                if (delayedQueue.Count > 0)
                {
                    SendCallback((o) => CheckDelayedEvents());
                }
            }
        }

        private static void SendDelayedEvent(Action action)
        {
            lock (delayedQueue)
            {
                delayedQueue.Enqueue(action);
                // Only the first item of an empty queue posts a drain, so one drain at most is
                // pending.
                if (delayedQueue.Count == 1)
                {
                    SendCallback((o) => CheckDelayedEvents());
                }
            }
        }

        private static SynchronizationContext uiSynchronizationContext = null;

        /// <summary>
        /// Takes the main loop's context from the calling thread; call it on the main thread before
        /// any Send.
        /// </summary>
        public static void Initialize()
        {
            if (SynchronizationContext.Current == null)
            {
                TizenSynchronizationContext.Initialize();
            }
            uiSynchronizationContext = SynchronizationContext.Current;
        }

        private static void SendCallback(Action<object> func, object obj = null)
        {
            uiSynchronizationContext.Post((state) => func(state), obj);
        }

        /// <summary>
        /// Runs callback(obj) later on the main loop. A throwing callback is logged and does not
        /// stop the ones after it.
        /// </summary>
        public static void Send<T>(FunctionCallback<T> callback, T obj, Priority priority = Priority.Low,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            Action action = () =>
            {
                try
                {
                    using (new CheckTime(
                        string.Format("EventManager::Callback::Caller:{0}({1})/{2}", memberName, sourceLineNumber, sourceFilePath),
                        true, memberName, sourceFilePath, sourceLineNumber))
                    {
                        callback(obj);
                    }
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }
            };

            if (priority == Priority.High)
            {
                SendCallback((o) => action());
            }
            else
            {
                SendDelayedEvent(action);
            }
        }
    }
}
