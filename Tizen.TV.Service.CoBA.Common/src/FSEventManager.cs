/*
 * Runs callbacks on the synchronization context captured by Initialize, either posted straight
 * away (High priority) or queued and drained in time-limited batches (Low priority). Send wraps
 * each callback in a CheckTime scope labelled with the caller's member, file and line, and logs
 * any exception instead of letting it escape. FSEntryMain uses the low-priority path to tell when
 * its latest posted callback has run. InitTime records the uptime at construction in microseconds
 * when a boot-time marker file exists.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Common
{
    public class FSEventManager
    {
        public class Object
        {
            public object userdata;
            public object[] param;

            public Object(object ud = null, params object[] param)
            {
                this.userdata = ud;
                this.param = param;
            }
            ~Object()

            {
            }
        }

        public delegate void FunctionCallback<in T>(T obj);
        public enum Priority
        {
            High,
            Low,
        }

        /// <summary>
        /// Pending low-priority actions, shared by every thread that calls Send and drained on the
        /// captured context; every access is under a lock on the queue itself.
        /// </summary>
        static Queue<Action> delayedQueue = new Queue<Action>();
        /// <summary>
        /// Spins for a slice of 10000 CurrentTime units, taking one queued action per pass whenever
        /// any is present. If actions remain after the slice, it posts itself again, so other
        /// posted work can run between slices.
        /// </summary>
        static private void CheckDelayedEvents()
        {
            FSLogger.Debug("CheckDelayedEvent");
            long time = FSLogger.CurrentTime();
            int count = 0;
            do
            {
                Action action = null;
                bool check = false;
                lock (delayedQueue)
                {
                    if (delayedQueue.Count > 0)
                    {
                        check = true;
                        count++;
                        action = delayedQueue.Dequeue();
                    }
                }
                // The action runs outside the lock, so other threads can keep enqueuing while a
                // long callback executes.
                if (check)
                    action();
            } while (FSLogger.CurrentTime() - time < 10000); //10ms

            FSLogger.Debug(String.Format("CheckDelayedEvents : {0} : TIME: {1}", count, FSLogger.CurrentTime() - time));
            lock (delayedQueue)
            {
                if (delayedQueue.Count > 0)
                {
                    SendCallback((o) =>
                    {
                        CheckDelayedEvents();
                    });
                }
            }
        }
        static private void SendDelayedEvent(Action action)
        {
            lock (delayedQueue)
            {
                delayedQueue.Enqueue(action);
                // A drain is posted only when the queue goes from empty to one item. While items
                // remain, CheckDelayedEvents re-posts itself, so normally at most one drain is
                // pending.
                if (delayedQueue.Count == 1)
                {
                    SendCallback((o) =>
                    {
                        CheckDelayedEvents();
                    });
                }
            }
        }

        static private SynchronizationContext uiSynchronizationContext = null;
        /// <summary>
        /// Must run on the UI thread before any Send. It installs a Tizen context if the thread has
        /// none, then stores it; SendCallback posts to this stored value.
        /// </summary>
        static public void Initialize()
        {
            if (SynchronizationContext.Current == null)
                TizenSynchronizationContext.Initialize();
            uiSynchronizationContext = SynchronizationContext.Current;
        }
        static private void SendCallback(Action<object> func, object obj = null)
        {
            uiSynchronizationContext.Post((state) =>
            {
                func(state);
            }, obj);
        }
        /// <summary>
        /// A callback sent with no object (it receives null), as the live TV tiles send their reloads.
        /// </summary>
        static public void Send(FunctionCallback<Object> callback)
        {
            // Priority defaults to Low, so this goes through the delayed queue.
            Send<Object>(callback);
        }

        /// <summary>
        /// The Caller* parameters are filled in by the compiler at each call site and only label
        /// the CheckTime measurement. Catching inside each wrapper keeps one throwing callback from
        /// ending a CheckDelayedEvents slice.
        /// </summary>
        static public void Send<T>(FunctionCallback<T> callback, T obj = default, Priority priority = Priority.Low,
                               [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            if (priority == Priority.High)
            {
                SendCallback((o) =>
                {
                    try
                    {
                        using (new CheckTime(
                            string.Format("FSEventManager::Callback::Caller:{0}({1})/{2}", memberName, sourceLineNumber, sourceFilePath),
                            true, memberName, sourceFilePath, sourceLineNumber))
                            callback(obj);
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }
                });
            }
            else
            {
                SendDelayedEvent(() =>
                {
                    try
                    {
                        using (new CheckTime(
                            string.Format("FSEventManager::Callback::Caller:{0}({1})/{2}", memberName, sourceLineNumber, sourceFilePath),
                            true, memberName, sourceFilePath, sourceLineNumber)
                            )
                        {
                            callback(obj);
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }
                });
            }
        }

    }

    /// <summary>
    /// Start may be called repeatedly. IsFinish is true once a callback posted by Start has run
    /// after the most recent Start.
    /// </summary>
    public class FSEntryMain
    {
        private int count = 0;
        private int maincount = 0;

        public void Start()
        {
            count++;
            FSEventManager.Send<FSEventManager.Object>((o) =>
            {
                // This reads count when the callback runs, not when it is posted. After two
                // Starts, the first callback to run already sets maincount to 2.
                maincount = count;
            }, null);
        }
        public bool IsFinish()
        {
            return count == maincount;
        }
    }

    internal class InitTime
    {
        public InitTime()
        {
            // Without the marker file, dloginittime is left as it was.
            if (File.Exists("/home/owner/share/boottime") == false)
                return;

            using (StreamReader reader = new StreamReader("/proc/uptime"))
            {
                try
                {
                    string line = reader.ReadToEnd();
                    string[] tokens = line.Split(' ');
                    // The first token of /proc/uptime is seconds since boot. For example, "12.5"
                    // becomes 12500000 microseconds; a read or parse failure stores 0 instead.
                    float val = float.Parse(tokens[0]);
                    FSLogger.dloginittime = (Int64)(val * 1000f * 1000f);
                }
                catch (Exception)
                {
                    FSLogger.dloginittime = 0;
                }
            }
        }
    }
}
