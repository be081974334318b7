// Stands in for the TV platform: the one main loop of the stand-in host (timers, posted work, commands).
using System;
using System.Collections.Generic;
using System.Threading;

namespace Tizen.StandIn
{
    /// <summary>The single main loop thread: runs posted work and timers in order of due time.</summary>
    public static class MainLoop
    {
        class Item
        {
            public long Due;
            public long Seq;
            public Action Work;
        }

        static readonly object locker = new object();
        static readonly List<Item> items = new List<Item>();
        static long seq;
        static volatile bool quit;
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        public static Thread Thread { get; private set; }

        public static long Now => clock.ElapsedMilliseconds;

        public static bool IsMainThread => Thread != null && Thread.CurrentThread == Thread;

        /// <summary>Queues work to run on the loop after the given delay.</summary>
        public static void Post(Action work, int delayMs = 0)
        {
            lock (locker)
            {
                items.Add(new Item { Due = Now + Math.Max(0, delayMs), Seq = seq++, Work = work });
                Monitor.PulseAll(locker);
            }
        }

        /// <summary>Runs work on the loop and waits for it when called from another thread.</summary>
        public static void Invoke(Action work)
        {
            if (Thread == null || IsMainThread)
            {
                work();
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                Post(() => { try { work(); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
                if (error != null)
                    throw error;
            }
        }

        public static void Quit()
        {
            lock (locker)
            {
                quit = true;
                Monitor.PulseAll(locker);
            }
        }

        /// <summary>Runs the loop on the calling thread until Quit.</summary>
        public static void Run()
        {
            Thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new LoopSynchronizationContext());
            quit = false;
            while (true)
            {
                Item next = null;
                lock (locker)
                {
                    while (!quit)
                    {
                        next = null;
                        foreach (var i in items)
                            if (next == null || i.Due < next.Due || (i.Due == next.Due && i.Seq < next.Seq))
                                next = i;
                        long wait = next == null ? -1 : next.Due - Now;
                        if (next != null && wait <= 0)
                            break;
                        Monitor.Wait(locker, wait < 0 ? Timeout.Infinite : (int)Math.Min(wait, int.MaxValue));
                    }
                    if (quit)
                        return;
                    items.Remove(next);
                }
                try
                {
                    next.Work();
                }
                catch (Exception e)
                {
                    Log.Error("StandIn", "unhandled exception on the main loop: " + e);
                }
            }
        }
    }

    /// <summary>Posts continuations and callbacks to the main loop.</summary>
    public class LoopSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => MainLoop.Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => MainLoop.Invoke(() => d(state));

        public override SynchronizationContext CreateCopy() => this;
    }
}
