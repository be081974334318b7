/*
 * Watches code regions for stalls and provides timing, exception and background-job helpers. A
 * ThreadWatchdog thread runs one pass about every second. Each pass copies the regions registered
 * by CheckDeadlock or a deadlock-checking CheckTime, counts them down, and logs a TimeoutException
 * naming the caller when a region stays open too long. Dispose unregisters the region, so these
 * are meant for using blocks. After its first 30 passes, each pass also sends an EventManager ping
 * whose callback decrements a shared counter, so the counter shows how many pings are still
 * undelivered. Debug.Finish stops the watchdog, the memory tracer, Logger and LazyThread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Tizen.Tv.App.FirstScreen.Common.Util; // SystemProperty
using Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Common
{
    internal class ThreadWatchdog
    {
        /// <summary>
        /// Created eagerly with the class, which also starts the watchdog thread.
        /// </summary>
        private static readonly ThreadWatchdog watchdog = new ThreadWatchdog();
        private static readonly Object autolock = new Object();
        private static int GAP_SLOW_TIME = 3000000; // 3sec

        /// <summary>
        /// Guarded by autolock and copied each pass, so the timeout checks run without holding the
        /// lock.
        /// </summary>
        private List<CallObject> m_list = new List<CallObject>();
        private int escape = 0;
        private IWatchdogHandler handler = null;
        /// <summary>
        /// Values of zero or less disable the OnDeadlock callback; -1 keeps it off until
        /// SetWatchdogEvent gives a positive count.
        /// </summary>
        private int watchdogCount = -1;
        /// <summary>
        /// Pings sent minus pings delivered. m_Main raises it under autolock before sending, and
        /// CbMainThread lowers it under the same lock.
        /// </summary>
        private static int count = 0;
        /// <summary>
        /// Signalled by Finish so the loop wakes early; otherwise the 1000 ms wait only paces the
        /// passes.
        /// </summary>
        private Semaphore sem = new Semaphore(0, 50);

        public class CallObject
        {
            public string memberName;
            public string sourceFilePath;
            public int sourceLineNumber;
            public string caller;
            public string name;
            public Thread th;
            /// <summary>
            /// Passes left before the first report. Starting at 25, the check fires when time is 0,
            /// -10, -20 …, so a stuck region is reported after 25 passes and then every 10.
            /// </summary>
            public int time = 25;
            /// <summary>
            /// Set to 1 after the single 15-pass extension has been granted.
            /// </summary>
            public int slow = 0;

            public CallObject(string name, Thread th, string memberName,
                    string sourceFilePath,
                    int sourceLineNumber)
            {
                // Produces text such as "Run/path/file.cs/(42)" for the timeout message.
                this.caller = string.Format("{0}/{1}/({2})", memberName, sourceFilePath, sourceLineNumber);
                this.name = name;
                this.th = th;

                this.memberName = memberName;
                this.sourceFilePath = sourceFilePath;
                this.sourceLineNumber = sourceLineNumber;
            }
        }

        private ThreadWatchdog()
        {
            // A foreground thread that loops until Finish sets escape.
            Thread thread = new Thread((unused) => m_Main());
            thread.Start();
        }

        ~ThreadWatchdog()
        {
            Finish();
        }

        /// <summary>
        /// Releasing the semaphore makes the pending WaitOne return at once, so the loop sees
        /// escape without waiting out the second.
        /// </summary>
        public void Finish()
        {
            Logger.Debug("STEP");
            escape = 1;
            sem.Release();
        }

        public static ThreadWatchdog GetInstance()
        {
            return watchdog;
        }

        public void SetWatchdogEvent(IWatchdogHandler handler, int count)
        {
            this.handler = handler;
            watchdogCount = count;
        }

        /// <summary>
        /// Marks one ping as delivered when EventManager invokes the callback.
        /// </summary>
        private void CbMainThread(EventManager.Object obj)
        {
            lock(autolock)
            {
                Logger.Debug($"PP[Out] {count}");
                count--;
            }
        }

        private void m_Main()
        {
            FSThread.SetName("WatchDog");
            List<CallObject> tList = new List<CallObject>();
            bool startSlow = false;
            // The ping, performance and slow-state section is skipped for the first 30 passes.
            int logging = 30;
            uint logcount = 0;
            while(escape == 0)
            {
                lock(autolock)
                {
                    foreach(CallObject tmp in m_list)
                    {
                        tList.Add(tmp);
                    }
                }
                if(logging > 0)
                {
                    logging--;
                }
                else
                {
                    lock(autolock)
                    {
                        Logger.Debug($"PP[IN] {count}");
                        count++;
                        // In develop mode, logs total process CPU time plus per-thread CPU time. A
                        // thread whose time cannot be read is left out.
                        if(SystemProperty.IsDevelopMode)
                        {
                            using(var checkPerf = new CheckTime("CPU Usage Info"))
                            {
                                string stat = "";
                                try
                                {
                                    var threads = Process.GetCurrentProcess().Threads;
                                    stat = string.Format("PERF[{0}]: [TOTAL {1}:{2}] ",++logcount, Process.GetCurrentProcess().Id, Process.GetCurrentProcess().TotalProcessorTime.TotalMilliseconds);
                                    foreach ( ProcessThread thread in threads)
                                    {
                                        try
                                        {
                                            stat += string.Format("[{0}:{1}] ", thread.Id, thread.TotalProcessorTime.TotalMilliseconds);
                                        }
                                        catch (Exception)
                                        {
                                            /*Nothing*/
                                        }
                                    }
                                    Logger.Error(stat);
                                }
                                catch (Exception ex)
                                {
                                    Logger.Error($"MESSAGE : {ex.Message}");
                                }
                            }
                        }
                    }
                    if( watchdogCount > 0 && handler != null)
                    {
                        // With watchdogCount 5, OnDeadlock fires when the outstanding count
                        // reaches 5, 10, 15 …, in develop mode only.
                        if (count % watchdogCount == 0)
                        {
                            if (SystemProperty.IsDevelopMode)
                            {
                                handler.OnDeadlock();
                            }
                        }

                    }
                    // Enters the slow state when more than 15 pings are pending and LastTime(2) is
                    // older than GAP_SLOW_TIME. It leaves that state once fewer than 3 remain.
                    if (count > 15 && !startSlow)
                    {
                        if (Logger.CurrentTime() - Logger.LastTime(2) > GAP_SLOW_TIME)
                        {
                            startSlow = true;
                        }
                    }
                    if (startSlow && count < 3)
                    {
                        startSlow = false;
                    }
                    EventManager.Send(CbMainThread, new EventManager.Object(this));
                }
                foreach(CallObject obj in tList)
                {
                    // tList holds the same CallObject instances as m_list, so the decrement
                    // carries over into later passes.
                    obj.time--;
                    if (obj.time <= 0 && obj.time % 10 == 0)
                    {
                        int lastinfo = obj.th.ManagedThreadId;
                        // If the watched thread logged within GAP_SLOW_TIME, it is treated as
                        // still moving and gets one 15-pass extension. From 0, time rises to 15
                        // and is checked again 15 passes later with slow set, so that check
                        // reports.
                        if (Logger.CurrentTime() - Logger.LastTime(lastinfo) < GAP_SLOW_TIME && obj.slow == 0)
                        {
                            obj.slow = 1;
                            obj.time += 15;
                        }
                        else
                        {
                            Logger.Exception(new TimeoutException(string.Format("DEADLOCK??? {0} : {1} T:{2}\n", obj.caller, obj.name, obj.th.ManagedThreadId)), obj.memberName, obj.sourceFilePath, obj.sourceLineNumber);
                        }
                    }
                }
                tList.Clear();
                // Waits up to 1000 ms, or less if Finish has released the semaphore.
                sem.WaitOne(1000);
            }
            Logger.Debug("Finish Watchdog thread");
        }

        /// <summary>
        /// The first registration turns on Logger's deadlock checking, and the Unregister that
        /// empties the list turns it off.
        /// </summary>
        internal CallObject Register(string name, Thread th,
                string memberName,
                string sourceFilePath,
                int sourceLineNumber)
        {
            var cObj = new CallObject(name, th, memberName, sourceFilePath, sourceLineNumber);
            lock(autolock)
            {
                if (m_list.Count == 0)
                {
                    Logger.SetCheckDeadlock(true);
                }
                m_list.Add(cObj);
            }
            return cObj;
        }

        internal void Unregister(CallObject handle)
        {
            lock(autolock)
            {
                // Removing a handle that is not in the list changes nothing.
                m_list.Remove(handle);
                if (m_list.Count == 0)
                {
                    Logger.SetCheckDeadlock(false);
                }
            }
        }
    }

    /// <summary>
    /// Watches the enclosing using block on the constructing thread and reports through
    /// ThreadWatchdog if the block stays open for about 25 passes.
    /// </summary>
    public class CheckDeadlock : IDisposable
    {
        private ThreadWatchdog.CallObject handle = null;
        private string checkName = "";

        /// <summary>
        /// The Caller attributes fill in the call site automatically; passing them explicitly
        /// overrides it.
        /// </summary>
        public CheckDeadlock(string name, [CallerMemberName] string memberName = "",
                [CallerFilePath] string sourceFilePath = "",
                [CallerLineNumber] int sourceLineNumber = 0)
        {
            checkName = name;
            Logger.Debug($"CheckDeadlock BEGIN: {name} : {sourceFilePath}:{memberName}({sourceLineNumber})");
            handle = ThreadWatchdog.GetInstance().Register(name, Thread.CurrentThread, memberName, sourceFilePath, sourceLineNumber);
        }

        public static void SetWatchdogEvent(IWatchdogHandler handler, int count)
        {
            Logger.Debug($"SetWatchdogEvent {count}");
            ThreadWatchdog.GetInstance().SetWatchdogEvent(handler, count);
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose skips the unregister, although Dispose() still logs END every time.
            if (!disposedValue)
            {
                if (disposing)
                {
                    ThreadWatchdog.GetInstance().Unregister(handle);
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Logger.Debug($"CheckDeadlock END  :{checkName}");
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }


    /// <summary>
    /// Measures the time from construction to Dispose. It logs that time together with a running
    /// total per call site. The two-argument constructor can also register the region with
    /// ThreadWatchdog.
    /// </summary>
    public class CheckTime : IDisposable
    {
        private Stopwatch watch;
        /// <summary>
        /// Shared by all instances and threads and accessed under lock(total). Keys join path and
        /// line, so "a/b.cs" and 12 give "a/b.cs12".
        /// </summary>
        private static Dictionary<string, long> total = new Dictionary<string, long>();
        string memberName;
        string sourceFilePath;
        int sourceLineNumber;
        private string checkName = "";
        ThreadWatchdog.CallObject handle = null;
        private long prevtime = 0;

        public CheckTime(string name, [CallerMemberName] string memberName = "",
                [CallerFilePath] string sourceFilePath = "",
                [CallerLineNumber] int sourceLineNumber = 0)
        {
            watch = Stopwatch.StartNew();
            Logger.Debug($"CheckTime BEGIN: {name}", memberName, sourceFilePath, sourceLineNumber);

            this.memberName = memberName;
            this.sourceFilePath = sourceFilePath;
            this.sourceLineNumber = sourceLineNumber;

            checkName = name;
        }


        public CheckTime(string name, bool checkdeadlock, [CallerMemberName] string memberName = "",
                [CallerFilePath] string sourceFilePath = "",
                [CallerLineNumber] int sourceLineNumber = 0)
        {
            watch = Stopwatch.StartNew();
            Logger.Debug($"CheckTime BEGIN: {name}", memberName, sourceFilePath, sourceLineNumber);

            this.memberName = memberName;
            this.sourceFilePath = sourceFilePath;
            this.sourceLineNumber = sourceLineNumber;

            checkName = name;

            if (checkdeadlock)
            {
                handle = ThreadWatchdog.GetInstance().Register(name, System.Threading.Thread.CurrentThread, memberName, sourceFilePath, sourceLineNumber);
            }
        }

        public void Check([CallerLineNumber] int sourceLineNumber = 0)
        {
            // Converts ticks to microseconds through whole nanoseconds per tick. At a Frequency of
            // 10,000,000 that is 100 ns per tick, so 25,000 ticks become 2,500 µs.
            long micro = ((1000000000L / Stopwatch.Frequency) * watch.ElapsedTicks) / 1000;
            // Logs elapsed time since construction and the difference from the previous Check.
            Logger.Debug($"CheckTime CHECK: {checkName} TIME:{micro} / {micro - prevtime}", memberName, sourceFilePath, sourceLineNumber);
            prevtime = micro;
        }

        public void Dispose()
        {
            long micro = ((1000000000L / Stopwatch.Frequency) * watch.ElapsedTicks) / 1000;
            // The same key as in total, so repeated runs of one call site add up.
            string key = sourceFilePath + sourceLineNumber;
            long totaltime = 0;

            if(handle != null)
            {
                ThreadWatchdog.GetInstance().Unregister(handle);
            }

            lock (total)
            {
                if (!total.ContainsKey(key))
                {
                    total.Add(key, micro);
                }
                else
                {
                    total[key] += micro;
                }
                totaltime = total[key];
            }
            Logger.Debug($"CheckTime END  : {checkName} TIME:{micro} / {totaltime}", memberName, sourceFilePath, sourceLineNumber);
            GC.SuppressFinalize(this);
        }
    }

    public class Debug
    {
        /// <summary>
        /// Calls are compiled away unless DEBUG is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void ForDevelop()
        {
            Singleton<TraceMemory>.GetInstance();
            GlobalExceptionHandler.Initialize();
        }

        /// <summary>
        /// Stops the background threads and Logger. The watchdog stops first, so no timeout is
        /// reported while the others shut down.
        /// </summary>
        public static void Finish()
        {
            ThreadWatchdog.GetInstance().Finish();
            Singleton<TraceMemory>.GetInstance().Finish();
            Logger.Finish();
            LazyThread.Finish();
        }
    }

    public sealed class GlobalExceptionHandler
    {
        public delegate void ExceptionHandler(object sender, Exception ex);

        private static List<ExceptionHandler> eventList = null;
        /// <summary>
        /// Non-null only after the AppDomain subscription succeeded. Register retries Initialize
        /// while it is still null.
        /// </summary>
        private static Object appdomain = null;
        public static void Initialize()
        {
            using (new CheckTime("Initialize"))
            {
                try
                {
                    AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(Proxy);
                    appdomain = AppDomain.CurrentDomain;
                }
                catch (Exception e)
                {
                    for (Exception ex = e; ex != null; ex = ex.InnerException)
                    {
                        Log.Debug("CSFS", ex.ToString());
                    }
                }
            }
            // Runs even if the subscription above failed.
            Tizen.Applications.TizenSynchronizationContext.Initialize();
        }

        /// <summary>
        /// Handlers run in registration order, and a handler added twice runs twice.
        /// </summary>
        public static void Register(ExceptionHandler handler)
        {
            if(appdomain == null)
            {
                Initialize();
            }
            if(eventList == null)
            {
                eventList = new List<ExceptionHandler>();
            }
            eventList.Add(handler);
            Log.Debug("CSFS", "Register Exception Handler!");
        }

        private static void PrintException(Exception ex)
        {
            // Logs the exception and then each inner exception down the chain.
            for (; ex != null; ex = ex.InnerException)
            {
                Log.Error("CSFS", ex.ToString());
            }
        }

        public static void Proxy(object sender, UnhandledExceptionEventArgs args)
        {
            System.Console.WriteLine("CSFS: UnhandledExceptionHandler Called");
            Logger.Debug("CSFS: UnhandledExceptionHandler Called");
            Log.Error("CSFS", "UnhandledExceptionHandler Called");

            Exception ex = null;
            try
            {
                Type args_type = Type.GetType("System.UnhandledExceptionEventArgs");
                if (args_type == null)
                {
                    args_type = Type.GetType("UnhandledExceptionEventArgs");
                }
                // When neither lookup finds the type, the throw sends control to the catch below,
                // so ex stays null.
                if (args_type == null)
                {
                    Log.Error("CSFS", "ExceptionArgs is null");
                    throw new Exception("Error!!!");
                }

                // ex is null when the thrown object is not an Exception, and handlers then receive
                // null.
                ex = args.ExceptionObject as Exception;
                Log.Error(Logger.TAG, "Exception = " + ex);
                Logger.Exception(ex);
                PrintException(ex);
            }
            catch (Exception e)
            {
                PrintException(e);
            }
            if(eventList != null)
            {
                foreach (ExceptionHandler handler in eventList)
                {
                    if (handler != null)
                    {
                        // Each handler's exception is logged so the remaining handlers still run.
                        try
                        {
                            handler(sender, ex);
                        }
                        catch (Exception e)
                        {
                            PrintException(e);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Runs queued jobs one at a time, in the order they were registered, on a single background
    /// thread.
    /// </summary>
    public class LazyThread
    {
        private static bool flag = false;
        private static bool escape = false;

        private class JobObject
        {
            public DelegateJob job = null;
            public Object obj = null;

            public JobObject(DelegateJob _job, Object _obj)
            {
                job = _job;
                obj = _obj;
            }
        };

        private static List<JobObject> listJob = new List<JobObject>();

        /// <summary>
        /// Each release wakes the worker; one wake drains the whole queue, so extra releases only
        /// cause empty passes.
        /// </summary>
        private static readonly Semaphore sem = new Semaphore(0, 50);

        public static bool Initialize()
        {
            // Only the first call starts the worker; later calls return false.
            if (flag)
            {
                return false;
            }
            flag = true;
            Thread thread = new Thread((unused) => sm_Main());
            thread.Start();
            return true; // success
        }

        public static void Finish()
        {
            escape = true;
            sem.Release();
        }

        private static void sm_Main()
        {
            FSThread.SetName("LazyThread");
            while(true)
            {
                sem.WaitOne();
                // Escape is checked only after a wake and before draining, so jobs still queued at
                // Finish are not run.
                if (escape)
                {
                    return;
                }
                bool workDone = false;
                while(!workDone)
                {
                    JobObject tmp = null;
                    lock(listJob)
                    {
                        if(listJob.Count <= 0)
                        {
                            workDone = true;
                            break;
                        }
                        tmp = listJob[0];
                        listJob.RemoveAt(0);
                    }
                    // Each job is timed under its delegate's method name, and its exception is
                    // logged without stopping the worker.
                    using (new CheckTime(String.Format("Working...{0}", tmp.job.Method.Name)))
                    {
                        try
                        {
                            tmp.job(tmp.obj);
                        }
                        catch (Exception e)
                        {
                            Logger.Exception(e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Jobs queued before Initialize wait until the worker starts.
        /// </summary>
        public static void RegisterJob(DelegateJob job, Object obj = null)
        {
            lock(listJob)
            {
                listJob.Add(new JobObject(job, obj));
            }
            // Release throws once the semaphore count would exceed 50. The job stays queued anyway
            // and runs on the next drain.
            try
            {
                sem.Release();
            }
            catch(Exception e)
            {
                Logger.Error(e);
            }
        }
    }
}
