/*
 * Detects code sections and threads that stall. One watchdog thread, started when FSThreadWatchdog
 * is first used, wakes about once a second. CheckDeadlock and CheckTime register a CallObject for
 * the current thread when created and unregister it on Dispose, and a section still registered
 * when its countdown runs out is reported through FSLogger.Exception. The same loop posts
 * low-priority pings through FSEventManager and counts the ones not yet run, calling the
 * registered IWatchdogHandler when that backlog reaches a multiple of the set count. ChangeLogTag
 * swaps the per-thread log tag for the length of a using block.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;

/**
 * @file FSWatchdog.cs
 *
 * @brief This file is to find watch dog
 *
 *        watch dog will cause exception if specific variable changed or not changed for some period of time
 *
 * usage)
 *    FSThreadWatchdog.GetInstance();
 */
namespace Tizen.TV.Service.CoBA.Common
{
    /**
    * @brief log-related functionaliy,
    * usage)
    * using (new ChangeLogTag("MyTag"))
    * {
    * }
    */
    public class ChangeLogTag : IDisposable
    {
        /// <summary>
        /// Tag this thread had before the constructor ran. Null means it had none, so Dispose
        /// removes the entry instead of restoring one.
        /// </summary>
        private string previousTag = null;
        /// <summary>
        /// Sets the log tag for the calling thread, keyed by managed thread id under
        /// FSLogger.autolock. Nested blocks chain: an inner ChangeLogTag saves the outer tag and
        /// puts it back on Dispose.
        /// </summary>
        public ChangeLogTag(string tag)
        {
            lock (FSLogger.autolock)
            {
                var threadid = Thread.CurrentThread.ManagedThreadId;
                if (FSLogger.logTag.ContainsKey(threadid))
                {
                    previousTag = FSLogger.logTag[threadid];
                }

                FSLogger.logTag[threadid] = tag;
            }
        }

        /// <summary>
        /// Must run on the thread that created the object, because the entry is found by the
        /// current thread's id. Disposing on another thread would change that thread's tag instead.
        /// </summary>
        public void Dispose()
        {
            lock (FSLogger.autolock)
            {
                var threadid = Thread.CurrentThread.ManagedThreadId;

                if (previousTag == null)
                {
                    FSLogger.logTag.Remove(threadid);
                }
                else
                {
                    FSLogger.logTag[threadid] = previousTag;
                }
            }
        }
    }

    /**
    * @brief Find watchdog
    */
    internal class FSThreadWatchdog
    {
        /// <summary>
        /// One watched section: where it was entered, the thread running it, and a countdown that
        /// the watchdog loop lowers by one per pass.
        /// </summary>
        public class CallObject
        {
            public string memberName;
            public string sourceFilePath;
            public int sourceLineNumber;

            public string caller; // memberName, sourceFilePath, sourceLineNumber
            public string name; // notation
            public Thread th;   // thread

            /// <summary>
            /// Starts at inittime (25) passes. The section is reported when this reaches 0 and then
            /// every 10 passes after that.
            /// </summary>
            public int time = inittime;
            /// <summary>
            /// Set to 1 once the section has used its single 15-pass extension.
            /// </summary>
            public int slow = 0;

            //FSLogger
            public List<string> listLog = new List<string>();

            public CallObject(string name, Thread th, string memberName, string sourceFilePath, int sourceLineNumber)
            {
                caller = memberName + "/" + sourceFilePath + "/(" + sourceLineNumber + ")";
                this.name = name;
                this.th = th;

                this.memberName = memberName;
                this.sourceFilePath = sourceFilePath;
                this.sourceLineNumber = sourceLineNumber;
            }
        }

        /// <summary>
        /// Created during type initialization, so the watchdog thread starts the first time this
        /// class is used.
        /// </summary>
        private static readonly FSThreadWatchdog watchdog = new FSThreadWatchdog();
        static readonly object autolock = new object();

        /// <summary>
        /// Shared registry of open sections. Every access locks the list itself, while autolock
        /// guards count.
        /// </summary>
        public static List<CallObject> listCallObject = new List<CallObject>();
        /// <summary>
        /// Compared with the difference of two FSLogger.CurrentTime values, so it is in that
        /// clock's units.
        /// </summary>
        private static Int32 GAP_SLOW_TIME = 3000 * 1000;

        // Constant / Variables
        private const int inittime = 25;  // sec
        private int escape = 0;
        private IWatchdogHandler handler = null;
        /// <summary>
        /// Pings posted to the event queue minus pings the queue has run. It grows while the queue
        /// is blocked.
        /// </summary>
        private static Int32 count = 0;
        /// <summary>
        /// Backlog step that triggers the handler. The -1 default keeps the handler off until
        /// SetWatchdogEvent sets a positive value.
        /// </summary>
        private int watchdogCount = -1;
        private uint perfCount = 0;

        /// <summary>
        /// Number of loop passes between pings.
        /// </summary>
        private ulong watchPeriod = 5;

        /// <summary>
        /// Serves as an interruptible one-second sleep: the loop waits on it with a timeout, and
        /// Finish releases it so that wait ends at once.
        /// </summary>
        private Semaphore sem = new Semaphore(0, 50);

        private FSThreadWatchdog()
        {
            var thread_objWatchdog = new Thread(new ParameterizedThreadStart(unused => m_Main()));
            thread_objWatchdog.Start();
        }

        ~FSThreadWatchdog()
        {
            Finish();
        }

        /// <summary>
        /// Stops the loop. escape is checked at the top of each pass, and the release cuts the
        /// current wait short, so the thread exits without sitting out the rest of the second.
        /// </summary>
        public void Finish()
        {
            FSLogger.Debug("STEP");

            escape = 1;
            sem.Release();
        }

        public static FSThreadWatchdog GetInstance()
        {
            return watchdog;
        }

        public void SetWatchdogEvent(IWatchdogHandler handler, int count)
        {
            this.handler = handler;
            this.watchdogCount = count;
        }

        /// <summary>
        /// Runs when the event queue reaches a ping posted by m_Main. Lowering count here is what
        /// marks that ping as served.
        /// </summary>
        private void CbMainThread(FSEventManager.Object obj)
        {
            using (new ChangeLogTag(FSLogger.TAG + "-PP"))
            {
                lock (autolock)
                {
                    FSLogger.Info($"PP[Out({watchPeriod})] {count}");
                    count--;
                }
            }
        }

        // TEMP
        private void MonitorCPU()
        {
            // Runs only in develop mode. The PERF line gives the process's total CPU time and each
            // thread's CPU time, in milliseconds.
            if (FSSystemProperty.IsDevelopMode)
            {
                using (new CheckTime("CPU Usage Info"))
                {
                    string str = "";

                    try
                    {
                        var total = Process.GetCurrentProcess().Threads;

                        str = String.Format("PERF[{0}]: [TOTAL {1}:{2}] ", ++perfCount, Process.GetCurrentProcess().Id, Process.GetCurrentProcess().TotalProcessorTime.TotalMilliseconds);
                        foreach (ProcessThread thread in total)
                        {
                            // A thread can exit between the enumeration and this read, so a
                            // failure on one thread is skipped and the others are still logged.
                            try
                            {
                                str += String.Format("[{0}:{1}] ", thread.Id, thread.TotalProcessorTime.TotalMilliseconds);
                            }
                            catch (Exception)
                            {
                            }
                        }

                        FSLogger.Error(str);
                    }
                    catch (Exception e)
                    {
                        FSLogger.Error("MESSAGE : " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Called before count is raised. Example with watchdogCount 3 and a queue that never runs
        /// pings: the first three pings see count 0, 1 and 2, and the fourth sees 3, so OnDeadlock
        /// fires; it fires again at 6. It fires only in develop mode.
        /// </summary>
        private void CheckWatchdogHandler()
        {
            FSLogger.Debug($"CheckWatchdogHandler {count} / {watchdogCount} / {handler != null}");
            if (watchdogCount > 0 && handler != null)
            {
                if (count > 0 && count % watchdogCount == 0)
                {
                    if (FSSystemProperty.IsDevelopMode)
                    {
                        handler.OnDeadlock();
                    }
                }
            }
        }

        /// <summary>
        /// Watchdog thread body. Each pass copies the registry, lowers every copied countdown, then
        /// sleeps up to one second, so a countdown step is about one second. Because the loop works
        /// on the copy, sections can register and unregister during a pass without waiting for the
        /// lock.
        /// </summary>
        private void m_Main()
        {
            using (new ChangeLogTag(FSLogger.TAG + "-WD"))
            {
                FSThread.SetName("WatchDog");

                var listLocalCallObject = new List<CallObject>();

                int initdelay = 10;
                ulong counter = 0;

                // Processes with a low id get a 120-pass start delay instead of 10.
                if (Process.GetCurrentProcess().Id < 2000) // for eng mode
                {
                    initdelay = 120; // 2 minutes
                }

                FSLogger.Debug($"FSWatchdog starts after {initdelay} sec");

                while (escape == 0)
                {
                    lock (listCallObject)
                    {
                        foreach (CallObject obj in listCallObject)
                        {
                            listLocalCallObject.Add(obj);
                        }
                    }

                    // The delay only holds back pings. Countdowns keep running during it.
                    if (initdelay > 0)
                    {
                        initdelay--;
                    }
                    else
                    {
                        // counter also advances during the delay, so the first ping comes at the
                        // first multiple of watchPeriod after the delay ends.
                        if (counter % watchPeriod == 0)
                        {
                            lock (autolock)
                            {
                                FSLogger.Info($"PP[IN({watchPeriod})] {count} / {(global::System.GC.GetTotalMemory(false))}");
                                CheckWatchdogHandler();
                                count++;
                                MonitorCPU();
                            }

                            // Posted outside the lock. If the queue is stuck, the matching
                            // decrement in CbMainThread never runs and count keeps rising.
                            FSEventManager.Send<FSEventManager.Object>(this.CbMainThread, new FSEventManager.Object(this, null), FSEventManager.Priority.Low);
                        }
                    }

                    foreach (CallObject obj in listLocalCallObject)
                    {
                        obj.time--;

                        // Trace for a section that stays open: its countdown hits 0 after 25
                        // passes. If its thread logged within GAP_SLOW_TIME and it has no
                        // extension yet, it gets 15 more passes (0 becomes 15). At the next 0 it
                        // is reported, and again at -10, -20 and so on while it stays registered.
                        if ((obj.time <= 0) && ((obj.time % 10) == 0))
                        {
                            int id = obj.th.ManagedThreadId;
                            var lasttime = FSLogger.LastTime(id);
                            if ((FSLogger.CurrentTime() - lasttime < GAP_SLOW_TIME) && obj.slow == 0)
                            {
                                obj.slow = 1;
                                obj.time += 15;
                            }
                            else
                            {
                                // signal
                                Exception err = new TimeoutException($"??? {obj.caller} : {obj.name} /SS T:{obj.th.ManagedThreadId} /SE\n");

                                FSLogger.Exception(err, obj.memberName, obj.sourceFilePath, obj.sourceLineNumber, obj);
                            }
                        }
                    }

                    // Cleared so the next pass copies the registry again and unregistered sections
                    // drop out.
                    listLocalCallObject.Clear();

                    sem.WaitOne(1000);

                    counter++;
                }

                FSLogger.Debug("Finish Watchdog thread");
            }
        }

        /// <summary>
        /// Called by CheckDeadlock and CheckTime on the thread being watched. The returned object
        /// must be passed to Unregister when the section ends; until then its countdown keeps
        /// running toward a report.
        /// </summary>
        internal CallObject Register(string name, Thread th, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            // 이 쓰레드 실행상태를 체크할 오브젝트를 하나 만들어 넘겨주고 오브젝트를 리스트에 등록한다
            // 측정할 쓰레드는 성능 측정이 시작되었다를 알리고,
            // 종료할 때 위에서 등록한 오브젝트를 다시 넘겨줘서 성능측정이 끝났다고 알려주고
            // 스레드는 알려준 오브젝트에 대해서만 체크를 하고 오브젝트의 기간이 지난 경우 다음 행동으로 넘어간다.

            var watcher = new CallObject(name, th, memberName, sourceFilePath, sourceLineNumber);
            lock (listCallObject)
            {
                listCallObject.Add(watcher);
            }

            return watcher;
        }

        /// <summary>
        /// List.Remove does nothing for an object not in the list, so a second Unregister with the
        /// same handle has no effect.
        /// </summary>
        internal void Unregister(CallObject handle)
        {
            lock (listCallObject)
            {
                listCallObject.Remove(handle);
            }
        }
    }

    /**
    * @brief Monitors the change of specific variable
    *
    * Monitors the change of specific variable,
    * And send a event to another thread, if the threshold time exceeded
    * So we can find who are not working.(or working too hard at least)
    *
    * and you must install WatchDog, if you want to use this monitor.
    */
    public class CheckDeadlock : IDisposable
    {
        /// <summary>
        /// This section's registration, held until Dispose unregisters it.
        /// </summary>
        private FSThreadWatchdog.CallObject handle = null;
        private string checkName = "";

        #region IDisposable Support
        private bool disposedValue = false; // 중복 호출을 검색하려면

        /**
        * @brief Check the pending situation of some code-section
        *
        * If you put this function in your code
        * watchdog will find whether this code pending or not
        * every second.
        * And if this code pending longer than threshold time (25sec)
        * watchdog will report this code section
        *
        * @param name Code Section Name
        */
        public CheckDeadlock(string name, [global::System.Runtime.CompilerServices.CallerMemberName] string memberName = "", [global::System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "", [global::System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            checkName = name;
            handle = FSThreadWatchdog.GetInstance().Register(name, global::System.Threading.Thread.CurrentThread, memberName, sourceFilePath, sourceLineNumber);
            FSLogger.Puts(LogLevel.DBG, FSLogger.TAG + "-DD", $"CheckDeadlock BEGIN: {name} : {sourceFilePath}:{memberName}({sourceLineNumber})", memberName, sourceFilePath, sourceLineNumber, false);
        }

        /// <summary>
        /// Sets the backlog handler on the shared watchdog. CheckWatchdogHandler decides when it
        /// fires.
        /// </summary>
        public static void SetWatchdogEvent(IWatchdogHandler handler, int count)
        {
            FSLogger.Debug($"SetWatchdogEvent {count}");
            FSThreadWatchdog.GetInstance().SetWatchdogEvent(handler, count);
        }

        /// <summary>
        /// The disposedValue check means repeated Dispose calls unregister only once, though the
        /// END line in Dispose() is logged on every call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    FSThreadWatchdog.GetInstance().Unregister(handle);
                }

                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            FSLogger.Puts(LogLevel.DBG, FSLogger.TAG + "-DD", "CheckDeadlock END  :" + checkName);

            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    /**
    * @brief to check the consuming time of some code seciont
    *
    * usage)
    * using (CheckTime check = new CheckTime("BACKGROUND"))
    * {
    *    Send();
    * }
    */
    public class CheckTime : IDisposable
    {
        private Stopwatch watch;
        private string memberName;
        private string sourceFilePath;
        private int sourceLineNumber;
        private string checkName = "";
        private FSThreadWatchdog.CallObject handle = null;
        /// <summary>
        /// Shared by all instances and keyed by caller file path plus line number, so time spent in
        /// the same using block adds up across runs. Access is guarded by locking the dictionary.
        /// </summary>
        private static Dictionary<string, Int64> total = new Dictionary<string, Int64>();
        /// <summary>
        /// Elapsed value at the previous Check, used to log the interval since that call.
        /// </summary>
        private Int64 prevtime = 0;

        /**
        * @brief Constructor to start measuring time
        *
        * @param name     Measurement name
        * @param memberName  Caller function name
        * @param sourceFilePath  Caller function source file
        * @param sourceLineNumber  Caller function source line number
        */
        public CheckTime(string name = "",
        [global::System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [global::System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [global::System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            watch = global::System.Diagnostics.Stopwatch.StartNew();
            FSLogger.Debug("CheckTime BEGIN: " + name, memberName, sourceFilePath, sourceLineNumber);
            this.memberName = memberName;
            this.sourceFilePath = sourceFilePath;
            this.sourceLineNumber = sourceLineNumber;

            checkName = name;
        }

        /// <summary>
        /// Works like the name-only constructor, except that hwclock 1 also calls
        /// FSLogger.CheckTime with the name.
        /// </summary>
        public CheckTime(int hwclock, string name,
        [global::System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [global::System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [global::System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            watch = global::System.Diagnostics.Stopwatch.StartNew();

            if (hwclock == 1)
            {
                FSLogger.CheckTime(name);
            }

            FSLogger.Debug("CheckTime BEGIN: " + name, memberName, sourceFilePath, sourceLineNumber);
            this.memberName = memberName;
            this.sourceFilePath = sourceFilePath;
            this.sourceLineNumber = sourceLineNumber;

            checkName = name;
        }

        /// <summary>
        /// With checkdeadlock true, the section is also registered with the watchdog, so it is
        /// reported if it stays open past the countdown. Dispose unregisters it.
        /// </summary>
        public CheckTime(string name, bool checkdeadlock,
        [global::System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [global::System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [global::System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            watch = global::System.Diagnostics.Stopwatch.StartNew();
            FSLogger.Debug("CheckTime BEGIN: " + name, memberName, sourceFilePath, sourceLineNumber);
            this.memberName = memberName;
            this.sourceFilePath = sourceFilePath;
            this.sourceLineNumber = sourceLineNumber;

            checkName = name;


            if (checkdeadlock)
            {
                handle = FSThreadWatchdog.GetInstance().Register(name, global::System.Threading.Thread.CurrentThread, memberName, sourceFilePath, sourceLineNumber);
            }
        }

        public void Check([global::System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
        {
            // Integer nanoseconds per tick times ticks, divided by 1000, gives microseconds
            // despite the name ms. Example: Frequency 10,000,000 gives 100 ns per tick, and 25,000
            // ticks give 2,500,000 ns, logged as 2500.
            var ms = (1000 * 1000 * 1000 / global::System.Diagnostics.Stopwatch.Frequency * watch.ElapsedTicks) / 1000;
            FSLogger.Debug("CheckTime CHECK: " + checkName + " TIME:" + ms + " / " + (ms - prevtime), memberName, sourceFilePath, sourceLineNumber);
            prevtime = ms;
        }

        /// <summary>
        /// Logs this run's elapsed time and the running total for the call site. Example: two runs
        /// of the same block taking 2500 and 1000 log totals of 2500, then 3500.
        /// </summary>
        public void Dispose()
        {
            var ms = (1000 * 1000 * 1000 / global::System.Diagnostics.Stopwatch.Frequency * watch.ElapsedTicks) / 1000;
            var id = sourceFilePath + sourceLineNumber;
            Int64 total_us = 0;
            if (handle != null)
            {
                FSThreadWatchdog.GetInstance().Unregister(handle);
            }

            lock (total)
            {
                if (!total.ContainsKey(id))
                {
                    total.Add(id, ms);
                }
                else
                {
                    total[id] += ms;
                }

                total_us = total[id];
            }


            FSLogger.Debug("CheckTime END  : " + checkName + " TIME:" + ms + " / " + total_us, memberName, sourceFilePath,
                sourceLineNumber);

            GC.SuppressFinalize(this);
        }
    }
}
