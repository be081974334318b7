/*
 * Runs one background thread that checks a dictionary of keyed periodic entries and calls
 * OnHandler.OnTimer on each entry whose period has passed. Times are in microseconds, measured
 * from one shared Stopwatch. AddTimer and RemoveTimer change the dictionary under autolock and
 * release semWakeup, so the thread recomputes its sleep at once instead of finishing the old
 * timeout. The thread sleeps until the nearest due entry, for at most one second, and runs the
 * callbacks after leaving the lock.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;

using Tizen.Tv.App.FirstScreen.Common;

namespace PreviewUpdater
{
    public class Timer
    {
        public interface OnHandler
        {
            void OnTimer();
        }

        /// <summary>
        /// One scheduled entry. starttime and ms are both in CurrentTime's microsecond unit, and
        /// the next fire time is starttime plus ms.
        /// </summary>
        public class Item
        {
            public long starttime;
            public long ms;

            public OnHandler handler;

            public Item(long ms, OnHandler handler)
            {
                this.starttime = Timer.CurrentTime();
                this.ms = ms;
                this.handler = handler;
            }

            public long End()
            {
                return starttime + ms;
            }

            public long RemainedTime()
            {
                return starttime + ms - CurrentTime();
            }

            /// <summary>
            /// Advances by exactly one period instead of moving to the current time, so a late
            /// check does not shift the schedule. Missed periods fire on the following passes.
            /// </summary>
            public void SetNextTime()
            {
                starttime += ms;
            }

        }
        /// <summary>
        /// A single clock shared by all Timer instances, started when the type is first used.
        /// </summary>
        static private Stopwatch watch = Stopwatch.StartNew();
        /// <summary>
        /// Converts ticks to microseconds: nanoseconds per tick, times elapsed ticks, divided by
        /// 1000. For example, at a Frequency of 1,000,000,000 and 5,000,000,000 ticks, the result
        /// is 5,000,000.
        /// </summary>
        static private long CurrentTime()
        {
            long ret =
                1000000000 / System.Diagnostics.Stopwatch.Frequency
                * watch.ElapsedTicks
                / 1000;

            return ret;
        }

        private Dictionary<String, Item> dictionary = new Dictionary<String, Item>();

        public readonly object autolock = new object();

        private bool escape = false;

        /// <summary>
        /// Each Add or Remove releases one count to wake the thread early. At most 50 counts can be
        /// pending; Release beyond that throws SemaphoreFullException.
        /// </summary>
        Semaphore semWakeup = new Semaphore(0, 50);

        public Timer()
        {
            Thread t = new Thread((unused) => m_Main());
            t.Start();
        }

        private void RecalculateTimer()
        {
        }

        private void m_Main()
        {
            int nextTimeout = 1000; // ms
            while (!escape)
            {
                // Returns early when a Release arrives, otherwise after nextTimeout milliseconds.
                semWakeup.WaitOne(nextTimeout);
                if (escape)
                    return;

                RecalculateTimer();

                List<Item> handleList = new List<Item>();

                lock (autolock)
                {
                    long tickInterval = (long)1000000; // 1 sec for initial value
                    foreach (var element in dictionary)
                    {
                        long remainedTime = element.Value.RemainedTime();
                        // An entry fires only once its remaining time is negative. At exactly
                        // zero, the next sleep is zero and it fires on the following pass.
                        // Example: period 1,000,000, start 0, checked at 2,500,000: the entry
                        // fires, its start moves to 1,000,000, its remaining time clamps to 0, and
                        // it fires again on the next pass.
                        if (remainedTime < 0)
                        {
                            handleList.Add(element.Value);
                            element.Value.SetNextTime();
                            long nextRemained = Math.Max(0, element.Value.RemainedTime());
                            if (nextRemained < tickInterval)
                                tickInterval = nextRemained;
                        }
                        else
                        {
                            if (remainedTime < tickInterval)
                                tickInterval = remainedTime;
                        }
                    }

                    // Converts microseconds to milliseconds for WaitOne; for example, 250,000
                    // remaining gives a 250 ms sleep.
                    nextTimeout = (int)(tickInterval / 1000);
                }

                // Callbacks run outside the lock so a slow OnTimer does not block AddTimer or
                // RemoveTimer on other threads. An entry collected here may still fire once after
                // being removed.
                foreach (var handler in handleList)
                {
                    handler.handler.OnTimer();
                }
            }
        }

        /// <summary>
        /// The first call comes one full period after this call, since Item starts counting from
        /// now. A key that is already present throws InvalidOperationException.
        /// </summary>
        public void AddTimer(string key, long ms, OnHandler handler)
        {
            Logger.Debug(string.Format("AddTimer {0} {1}", key, ms));
            lock (autolock)
            {
                if (!dictionary.ContainsKey(key))
                {
                    dictionary.Add(key, new Item(ms, handler));
                }
                else
                {
                    throw new System.InvalidOperationException(key + " is already existed in Timer");
                }

                semWakeup.Release();
            }
        }

        /// <summary>
        /// A missing key is ignored, but the thread is still woken so it recomputes its sleep.
        /// </summary>
        public void RemoveTimer(string key)
        {
            lock(autolock)
            {
                if(dictionary.ContainsKey(key))
                {
                    Item item = dictionary[key];
                    item = null;
                    dictionary.Remove(key);
                }

                semWakeup.Release();
            }
        }


    }
}
