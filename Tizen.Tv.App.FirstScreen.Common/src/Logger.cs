/*
 * Static logging hub: the level methods capture caller member, file and line, and Puts stamps time
 * and thread, writes to dlog directly, and either queues the record for a background consumer or,
 * for Error and Exception, processes it on the caller. The consumer, started by SetLogTag, swaps
 * the queue out and hands each record to _Puts, which updates per-thread times, two ring buffers,
 * the AngelLogger, file, HWLogger and registered loggers, and an optional deadlock trace.
 * EXCEPTION records also produce dump files. Sinks built by CbInit stay null, and are skipped,
 * until it runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Common
{
    public class Logger
    {

        /// <summary>
        /// Started when the class is first used; CurrentTime and both ring buffers read its ticks,
        /// so all timestamps share one origin.
        /// </summary>
        private static Stopwatch watch = Stopwatch.StartNew();
        private static AngelLogger angelLogger = null;
        private static DlogLogger dlogLogger = null;
        private static FileLogger fileLogger = null;
        /// <summary>
        /// Unlike the other sinks it is created with the class, so it receives records even before
        /// CbInit has run.
        /// </summary>
        private static HWLogger hwLogger = new HWLogger();

        private static string applicationId = "";

        public static readonly string SSM_PATH = "/home/owner/share/def/";
        /// <summary>
        /// Cap on dump files in SSM_PATH, counting existing Exception* files plus dumps written by
        /// this process; see the check in Exception.
        /// </summary>
        private static readonly int MAX_EXCEPTION = 20;

        /// <summary>
        /// Number of dumps written by this process; also the last field of each dump file name, so
        /// names differ even when all other fields repeat.
        /// </summary>
        private static int exceptionindex = 0;

        private static readonly object autolock = new Object();
        /// <summary>
        /// Lines recorded while deadlock checking is on; guarded by autolock and written into the
        /// next exception dump.
        /// </summary>
        private static List<string> list = new List<string>();

        /// <summary>
        /// Prepended to every message sent to sinks; WriteFile sets it to "EXP : " for the length
        /// of a dump. It is static, so records from any thread logged in that time carry it.
        /// </summary>
        private static string prefix = "";
        private static Boolean checkdeadlock = false;

        public static string TAG = null;
        /// <summary>
        /// Managed id of the thread currently writing a dump, or -1; _Puts uses it together with
        /// prefix to keep that thread's lines out of the deadlock list.
        /// </summary>
        private static int threadId = -1;

        /// <summary>
        /// Runs as the LazyThread job registered by SetLogTag. Until it has run, the ring buffers,
        /// AngelLogger and DlogLogger are null and every path that uses them skips them.
        /// </summary>
        private static void CbInit(object obj)
        {
            loggerdumpTiny = new LoggerDumpTiny("TinyLog", 10000);
            loggerdumpLatest = new LoggerDumpLatest("LatestLog", 2000);

            if (System.IO.File.Exists(AngelLogger.ANGELLOG))
            {
                angelLogger = new AngelLogger();
            }
            dlogLogger = new DlogLogger(TAG);
            infoSystem = new SystemInfo();
            infoPerformance = new PerformanceInfo();
        }

        /// <summary>
        /// Sets TAG, which CbInit hands to DlogLogger, schedules CbInit, and starts the consumer
        /// thread that drains queued records; without this call queued records are never processed.
        /// </summary>
        public static void SetLogTag(string tag)
        {
            LazyThread.Initialize();
            TAG = tag;
            LazyThread.RegisterJob(new DelegateJob(CbInit), null);
            Thread thread = new Thread(delegate (Object unused)
            {
                m_LoggerMain();
            });
            thread.Start();
        }

        /// <summary>
        /// Sets the stop flag and releases the semaphore once, so a consumer blocked in WaitOne
        /// wakes, handles what is queued and then leaves its loop.
        /// </summary>
        internal static void Finish()
        {
            if (infoSystem != null)
                infoSystem.Finish();
            logEscape = true;
            semLog.Release();
        }


        /// <summary>
        /// The file sink is created only when the filelog marker exists; path is only handed on to
        /// FileLogger.
        /// </summary>
        public static void SetLogFile(string path)
        {
            FileInfo file = new FileInfo("/home/owner/share/filelog");
            if (file.Exists)
            {
                fileLogger = new FileLogger(path);
            }
        }

        /// <summary>
        /// Turning checking off empties the recorded list, so a later dump shows only lines from
        /// the most recent enabled period.
        /// </summary>
        internal static void SetCheckDeadlock(Boolean flag)
        {
            if (!flag)
            {
                lock (autolock)
                {
                    list.Clear();
                }
            }
            checkdeadlock = flag;
        }
        internal static Boolean CheckDeadlock()
        {
            return checkdeadlock;
        }

        public static void SetPackageName(string id)
        {
            applicationId = id;
        }

        private static Dictionary<int, long> logTime = new Dictionary<int, long>();

        /// <summary>
        /// Time, in CurrentTime units, of the last record _Puts handled for that thread, or 0 if
        /// none; queued records update it only when the consumer processes them.
        /// </summary>
        public static long LastTime(int threadId)
        {
            lock (autolock)
            {
                if (logTime.ContainsKey(threadId))
                {
                    return logTime[threadId];
                }
            }
            return 0;
        }

        public static long CurrentTime()
        {
            // Nanoseconds per tick by integer division, times elapsed ticks, divided by 1000,
            // which gives microseconds. E.g. Frequency 10,000,000 gives 100 ns per tick; 50,000
            // ticks (5 ms) give 5,000,000 / 1000 = 5000.
            long milliseconds = (1000 * 1000 * 1000) / Stopwatch.Frequency * watch.ElapsedTicks / 1000; // nanosec
            return milliseconds;
        }

        /// <summary>
        /// Registered objects have their DebugInfo appended to every exception dump, in
        /// registration order.
        /// </summary>
        public static void RegisterException(IExceptionLog exp)
        {
            listException.Add(exp);
        }

        public static void UnregisterException(IExceptionLog exp)
        {
            listException.Remove(exp);
        }

        /// <summary>
        /// Registered loggers receive every record in _Puts; the list is locked here and copied
        /// there before printing.
        /// </summary>
        public static void RegisterLogger(ILogger logger)
        {
            lock (listLogger)
            {
                listLogger.Add(logger);
            }
        }

        public static void UnregisterLogger(ILogger logger)
        {
            lock (listLogger)
            {
                listLogger.Remove(logger);
            }
        }

        /// <summary>
        /// Fixed-size ring of MAX strings; index is the next slot to overwrite, so once the ring
        /// has wrapped it is also the oldest entry.
        /// </summary>
        public class LoggerDump
        {

            protected int MAX = 0;

            protected string[] history = null;
            protected int index = 0;

            protected string title = "";
            public LoggerDump(string title, int max)
            {
                this.title = title;
                MAX = max;
                history = new string[MAX];
            }

            public virtual void Puts(int threadId, string s, string memberName, string sourceFilePath, int sourceLineNumber)
            {
            }



            /// <summary>
            /// Walks all MAX slots starting at index, so output runs oldest to newest and empty
            /// slots of a ring that has not wrapped yet are skipped; e.g. MAX 4, index 1 visits 1,
            /// 2, 3, 0. Locking history keeps AddBuffer from writing during the walk.
            /// </summary>
            public void History(System.IO.StreamWriter writer, bool enter = false)
            {
                Logger.Debug($"History:{index}");
                writer.Write($"\nLOG {title} BEGIN\n");
                lock (history)
                {
                    int i = index;
                    int cnt = 0;
                    do
                    {
                        if (!string.IsNullOrEmpty(history[i]))
                        {
                            writer.WriteLine(history[i]);
                        }
                        cnt++;
                        i = (i + 1) % MAX;
                    }
                    while (i != index);
                    
                    Logger.Debug($"##########{i}   {index}  cnt:{cnt}");
                }
                writer.Write($"\nLOG {title} END\n");
            }

            /// <summary>
            /// Overwrites the oldest slot and advances index modulo MAX; e.g. MAX 2000 and index
            /// 1999 wraps to 0.
            /// </summary>
            public void AddBuffer(string temp)
            {
                lock (history)
                {
                    history[index] = temp;
                    index = (index + 1) % MAX;
                }
            }
        }

        /// <summary>
        /// Compact trace for the exception dump: stores no message text, only where logging
        /// happened, and omits fields unchanged since the previous entry.
        /// </summary>
        private class LoggerDumpTiny : LoggerDump
        {
            private class CallerInfo
            {
                public string filepath = "";
                public int threadid = 0;
                public long time = 0;
            };

            private CallerInfo previous = new CallerInfo();
            public LoggerDumpTiny(string title, int max) : base(title, max)
            {

            }

            public override void Puts(int threadId, string s, string memberName, string sourceFilePath, int sourceLineNumber)
            {
                long milliseconds = (1000 * 1000 * 1000) / Stopwatch.Frequency * watch.ElapsedTicks / 1000;  // nanosec
                // The microseconds from the line above divided by 100,000 give 100 ms steps; e.g.
                // 2,345,678 becomes 23.
                milliseconds /= (100 * 1000);

                // E.g. a record from the same thread, step and file as the previous one yields
                // only "L42"; thread 7 switching to Logger.cs at step 23 yields
                // "T7S23FLogger.L42".
                string temp = "";
                if (previous.threadid != threadId)
                {
                    temp += $"T{threadId}";
                    previous.threadid = threadId;
                }

                if (previous.time != milliseconds)
                {
                    temp += $"S{milliseconds}";
                    previous.time = milliseconds;
                }

                if (previous.filepath != sourceFilePath)
                {
                    string filename = sourceFilePath.Split('\\', '/').Last();
                    // Drops the extension but keeps a trailing dot, e.g. Logger.cs becomes
                    // "Logger.".
                    filename = filename.Remove(filename.LastIndexOf('.'))+".";
                    temp += $"F{filename}";
                    previous.filepath = sourceFilePath;
                }
                temp += $"L{sourceLineNumber}";
                AddBuffer(temp);
            }
        }

        /// <summary>
        /// Keeps the full text of the newest records (2000 as built in CbInit), each with time,
        /// thread, file, member and line.
        /// </summary>
        private class LoggerDumpLatest : LoggerDump
        {

            public LoggerDumpLatest(string title, int max) : base(title, max)
            {

            }
            public override void Puts(int threadId, string s, string memberName, string sourceFilePath, int sourceLineNumber)
            {
                long milliseconds = (1000 * 1000 * 1000) / Stopwatch.Frequency * watch.ElapsedTicks / 1000;

                string filename = sourceFilePath.Split('\\', '/').Last();
                AddBuffer($"NS{milliseconds} T{threadId} {filename}:{memberName}({sourceLineNumber}){s}");



            }
        }

        static LoggerDumpTiny loggerdumpTiny = null;

        static LoggerDumpLatest loggerdumpLatest = null;

        static SystemInfo infoSystem = null;

        static PerformanceInfo infoPerformance = null;

        /// <summary>
        /// Builds the dump file name from application id, process name and id, thread name (or
        /// managed id when unnamed), a message hash with line and member, build string, model and
        /// exceptionindex, joined by double underscores.
        /// </summary>
        private static string ExceptionFilename(string contents, string memberfunction, int line)
        {

            string exename = Process.GetCurrentProcess().ProcessName;

            string buildNumber;
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.BuildString, out buildNumber);

            string modelName;
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.SwVersionModel, out modelName);

            string thread = Thread.CurrentThread.Name;
            if (String.IsNullOrEmpty(thread))
            {
                thread = Thread.CurrentThread.ManagedThreadId.ToString();
            }

            long hashindex = 0;
            for (int i = 0; i < contents.Length; i++)
            {
                // Each char times 31, XORed with its distance from the end (^ binds looser than
                // -), summed. E.g. "AB": 65*31^1 = 2014 plus 66*31^0 = 2046 gives 4060, printed as
                // 00000FDC.
                hashindex += contents[i] * 31 ^ contents.Length - 1 - i;
            }

            string log_index = string.Format("{0:X8}", hashindex) + "." + line.ToString() + "." + memberfunction;

            int templen = log_index.Length;
            // Keeps at most 30 chars of hash.line.member, so long member names are cut; e.g.
            // "00000FDC.123.Main" stays whole.
            log_index = log_index.Substring(0, (templen < 30) ? templen : 30);

            string filename = String.Format(@"Exception__{0}__{1}__{2}__{3}__{4}__{5}__{6}__{7}.log", applicationId, exename, Process.GetCurrentProcess().Id, thread,
                log_index,
                buildNumber, modelName,
                exceptionindex);
            return filename;
        }

        /// <summary>
        /// Writes one dump into directory name under a TEMP_ name and then renames it, so a file
        /// with the final name appears only after writing has ended. Each section has its own try,
        /// so one failing source does not stop the rest.
        /// </summary>
        private static void WriteFile(string name, LogLevel level, string s, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            // Marks this thread as dumping: prefix tags every record logged meanwhile, and
            // threadId lets _Puts keep this thread's lines out of the deadlock list; both are
            // reset at the end.
            prefix = "EXP : ";
            threadId = Thread.CurrentThread.ManagedThreadId;

            InternalLog.Error(TAG, $"--- Congratulations. An exception occurred. --------------------------- : {threadId}");
            Debug($"--- Congratulations. An exception occurred. --------------------------- : {threadId}");

            string buildNumber;
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.BuildString, out buildNumber);

            string modelName;
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.SwVersionModel, out modelName);
            string exename = Process.GetCurrentProcess().ProcessName;

            string filename = ExceptionFilename(s, memberName, sourceLineNumber);

            string full_path_temp = $"{name}/TEMP_{filename}";
            string full_path = $"{name}/{filename}";

            Debug($"NAME:{full_path_temp}");

            string errorlogMsg = "";
            try
            {

                // Header: application id, process id, level, message and the current stack trace,
                // followed by the caller location.
                using (Stream stream = File.Open(full_path_temp, FileMode.OpenOrCreate))
                {
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        string log = $"Exception !!! : [{applicationId}] [{Process.GetCurrentProcess().Id}] {level.ToString()} {s}\n\n{Environment.StackTrace}";

                        errorlogMsg = $"{log}\n\nException:{sourceFilePath}/{memberName}({sourceLineNumber})";

                        errorlogMsg += "\nEnd of exception\n";

                        writer.WriteLine(errorlogMsg);
                    }
                }

                Debug("DONE");


                using (Stream stream = File.Open(full_path_temp, FileMode.Append))
                {
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        try
                        {
                            // The C lines record CurrentTime between sections, showing how long
                            // each section took.
                            writer.WriteLine($"C {CurrentTime()}\n");
                        }
                        catch (Exception){}

                        try
                        {
                            // The latest ring buffer comes first, then the compact trace.
                            if (loggerdumpLatest != null)
                            {
                                loggerdumpLatest.History(writer, true);
                            }
                            if (loggerdumpTiny != null)
                            {
                                loggerdumpTiny.History(writer);
                            }
                        }
                        catch (Exception e)
                        {
                            Debug($"Can't write logger history:{e.Message}");
                        }
                        try
                        {
                            writer.WriteLine($"C {CurrentTime()}\n");
                        }
                        catch (Exception) { }
                        try
                        {
                            // The deadlock list is read under autolock, the same lock _Puts takes
                            // to append to it.
                            lock (autolock)
                            {
                                Debug("list: " + ((list != null) ? "notnull" : "null"));
                                if (list != null)
                                {
                                    Debug("list.Count:" + list.Count);
                                    if (list.Count > 0)
                                    {
                                        writer.Write("\nDEADLOCK LOGBEGIN\n");
                                        foreach (string item in list)
                                        {
                                            writer.WriteLine(item);
                                        }
                                        writer.Write("DEADLOCK LOG END\n");
                                    }
                                    Debug("DONE");
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            writer.WriteLine($"C {CurrentTime()}\n");
                        }
                        catch (Exception) { }
                        // Each registered IExceptionLog adds its DebugInfo; a failure is logged
                        // and the next one still runs.
                        foreach (IExceptionLog item in listException)
                        {
                            try
                            {
                                writer.Write(item.DebugInfo());
                                writer.WriteLine($"C {CurrentTime()}\n");
                            }
                            catch (Exception e)
                            {
                                Debug($"ERROR : {item.GetType().Name} / {e.Message}");
                            }
                        }
                    }
                }

                Debug("DONE");
                Thread.Sleep(100);
            }
            catch (Exception e)
            {
                Debug("WRITE Exception : " + e.Message);
                InternalLog.Error(TAG, "WRITE Exception : " + e.Message);
            }

            try
            {
                Debug($"{full_path_temp} -> {full_path}");
                // If the move fails and a file with the final name already exists, the temp file
                // is deleted; otherwise it stays under its TEMP_ name.
                File.Move(full_path_temp, full_path);
            }
            catch (Exception other)
            {
                Debug("MOVE Exception : " + other.Message);
                InternalLog.Error(TAG, "MOVE Exception : " + other.Message);

                if (File.Exists(full_path))
                {
                    File.Delete(full_path_temp);
                }
            }

            prefix = "";
            threadId = -1;
        }

        static private int ExceptionCount()
        {
            int count = 0;
            try
            {

                // Only files named Exception* are counted, so TEMP_ files are not included; if the
                // directory is missing, GetFiles throws and 0 is returned.
                string[] files = System.IO.Directory.GetFiles(SSM_PATH, "Exception*");
                foreach (string file in files)
                {

                FileInfo finfo = new FileInfo(file);
                    if (finfo.Exists)
                        count++;
                }
            }
            catch (Exception e)
            {
                Error($"MESSAGE:{e.Message}");
            }
            return count;

        }

        /// <summary>
        /// Handles one EXCEPTION-level record: in develop mode a dump goes to the first USB mount,
        /// falling back to /opt/media/USBDriveA1 when none is listed; another dump goes to SSM_PATH
        /// while under the cap; a summary line always goes to dlog.
        /// </summary>
        private static void Exception(LogLevel level, string s, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            int count = ExceptionCount();

            string fullpath;

            if (SystemProperty.IsDevelopMode)
            {
                fullpath = "/opt/media/USBDriveA1";
                foreach (USBInfo info in USBInfo.GetUSBs())
                {
                    fullpath = info.MountPath;
                    Debug($"USB MountPath : {fullpath}");
                    break;
                }
                WriteFile(fullpath, level, s, memberName, sourceFilePath, sourceLineNumber);
            }
            // E.g. 15 files on disk and 5 dumps already this run: 20 is not below 20, so nothing
            // is written to SSM_PATH.
            if (exceptionindex + count < MAX_EXCEPTION)
            {
                try
                {
                   
                    DirectoryInfo dirInfo = new DirectoryInfo(SSM_PATH);
                    if (!dirInfo.Exists)
                    {
                        dirInfo.Create();
                    }
                }
                catch (Exception e)
                {
                    Error($"MESSAGE:{e.Message}");
                }
                WriteFile(SSM_PATH, level, s, memberName, sourceFilePath, sourceLineNumber);
            }

            Debug($"Write Seriailog");
            // ExceptionFilename runs before exceptionindex is incremented, so the summary names
            // the same file the dumps just used.
            string logMsg = String.Format("Exception !!! : [{0}] [{1}] [{2}] {3} {4}",
                applicationId, Process.GetCurrentProcess().Id, ExceptionFilename(s, memberName, sourceLineNumber), level.ToString(), s);
            InternalLog.Error(TAG, "-------------------\r\n" + logMsg);
            exceptionindex++;
        }

        static Boolean logEscape = false;
        private static List<IExceptionLog> listException = new List<IExceptionLog>();
        private static List<ILogger> listLogger = new List<ILogger>();
        /// <summary>
        /// Consumer loop started by SetLogTag. Each queued record releases the semaphore once, but
        /// one wakeup swaps out and processes the whole queue, so later wakeups may find it empty.
        /// </summary>
        static void m_LoggerMain()
        {
            while (!logEscape)
            {
                semLog.WaitOne();
                // Swapping lists under the lock lets producers keep appending to the fresh listLog
                // while this thread walks listLog2 without it; listLog2 is only touched in this
                // loop.
                lock (semLog)
                {
                    if (listLog.Count > 0)
                    {
                        List<Obj> temp = listLog;
                        listLog = listLog2;
                        listLog2 = temp;
                    }
                }

                if (listLog2.Count > 0)
                {
                    foreach (Obj item in listLog2)
                    {
                        _Puts(item.time, item.threadId, item.level, item.s, item.memberName, item.sourceFilePath, item.sourceLineNumber);
                    }
                    listLog2.Clear();

                }
            }
        }

        /// <summary>
        /// Snapshot of one record taken at call time, so queued records keep the caller's time and
        /// thread id rather than the consumer's.
        /// </summary>
        private class Obj
        {
            public long time;
            public int threadId;
            public LogLevel level;
            public string s;
            public string memberName;
            public string sourceFilePath;
            public int sourceLineNumber;
            public Obj(long time, int threadId, LogLevel level, string s, string memberName, string path, int line)
            {
                this.time = time;
                this.threadId = threadId;
                this.level = level;
                this.s = s;
                this.memberName = memberName;
                this.sourceFilePath = path;
                this.sourceLineNumber = line;
            }
        }

        static private List<Obj> listLog = new List<Obj>();
        static private List<Obj> listLog2 = new List<Obj>();
        /// <summary>
        /// Initial count 0, maximum 50000; a Release past the maximum throws, which Puts catches
        /// after the record is already queued.
        /// </summary>
        static private Semaphore semLog = new Semaphore(0, 50000);
        /// <summary>
        /// Stamps time and thread on the caller, then either queues the record or, when sync, runs
        /// _Puts at once. dlog is written here, on the caller thread, for both paths, which is why
        /// _Puts never calls it.
        /// </summary>
        static private void Puts(LogLevel level, string s, string memberName, string sourceFilePath, int sourceLineNumber, Boolean sync = false)
        {
            long time = CurrentTime();
            int threadId = Thread.CurrentThread.ManagedThreadId;
            if (!sync)
            {
                lock (semLog)
                {
                    listLog.Add(new Obj(time, threadId, level, s, memberName, sourceFilePath, sourceLineNumber));
                }
                try
                {
                    semLog.Release();
                }
                catch (Exception e)
                {
                    // Error runs synchronously, so logging this failure does not release the
                    // semaphore again.
                    Error(e);
                }
            }
            else
            {
                _Puts(time, threadId, level, s, memberName, sourceFilePath, sourceLineNumber);
            }

            if (dlogLogger != null)
                dlogLogger.Print(level, prefix + s, memberName, sourceFilePath, sourceLineNumber, threadId, time);
        }
        /// <summary>
        /// Sends one record to every sink in a fixed order: time table, ring buffers, AngelLogger,
        /// FileLogger, registered loggers, HWLogger, then the dump and deadlock steps. Runs on the
        /// consumer thread or, for sync records, on the caller.
        /// </summary>
        private static void _Puts(long time, int threadId, LogLevel level, string s, string memberName, string sourceFilePath, int sourceLineNumber)
        {
            lock (autolock)
            {
                logTime[threadId] = time;
            }

            if (loggerdumpTiny != null)
                loggerdumpTiny.Puts(threadId, s, memberName, sourceFilePath, sourceLineNumber);

            if (loggerdumpLatest != null)
                loggerdumpLatest.Puts(threadId, s, memberName, sourceFilePath, sourceLineNumber);

            if (angelLogger != null)
                angelLogger.Print(level, prefix + s, memberName, sourceFilePath, sourceLineNumber, threadId, time);
            if (fileLogger != null)
                fileLogger.Print(level, prefix + s, memberName, sourceFilePath, sourceLineNumber, threadId, time);

            // Copies the registered list under its lock and prints outside it, so no Print runs
            // while listLogger is held and registering during printing does not change the loop.
            List<ILogger> loggers = new List<ILogger>();

            lock (listLogger)
            {
                foreach (ILogger item in listLogger)
                    loggers.Add(item);
            }
            foreach (ILogger item in loggers)
                item.Print(level, prefix + s, memberName, sourceFilePath, sourceLineNumber, threadId, time);

            if (hwLogger != null)
                hwLogger.Print(level, prefix + s, memberName, sourceFilePath, sourceLineNumber, threadId, time);
            // Exception(Exception) logs with sync set, so this dump is written on the thread that
            // reported the exception.
            if (level == LogLevel.EXCEPTION)
            {
                Exception(level, s, memberName, sourceFilePath, sourceLineNumber);
            }

            if (CheckDeadlock())
            {
                string p = sourceFilePath;
                // Keeps the full source path, unlike AngelLogger and the ring buffers, which keep
                // only the file name.
                string m = String.Format("NS{0, 10}, T{1, 10} {2,-30}: {3,-20} ({4,5}) {5} {6}",
                time, threadId, p, memberName, sourceLineNumber, level.ToString(), s);
                if (threadId == Logger.threadId && prefix.Contains("EXP : "))
                {
                    // sleep(100ms) 간 exception처리 중일 수 있으니, 그럴 땐 Record 하지 않도록 한다.
                    return;
                }
                lock (autolock)
                {
                    list.Add(m);
                }
            }
            
        }

        /// <summary>
        /// Logs at INF, the same level as Info, so it reaches dlog as Info rather than Debug; the
        /// record is queued, not handled synchronously.
        /// </summary>
        public static void Debug(string s = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            Puts(LogLevel.INF, s, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// Both Error overloads and Exception pass sync true, so they are handled before the call
        /// returns; Debug, Info, Warning and CheckTime are queued.
        /// </summary>
        public static void Error(string s,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            Puts(LogLevel.ERR, s, memberName, sourceFilePath, sourceLineNumber, true);
        }

        public static void Error(Exception e,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            // Appends the stack at the logging call site, in addition to the one inside the
            // exception's own text.
            Puts(LogLevel.ERR, "ERROR: " + e + "\n" + Environment.StackTrace, memberName, sourceFilePath, sourceLineNumber, true);
        }

        public static void Warning(string s,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            Puts(LogLevel.WRN, s, memberName, sourceFilePath, sourceLineNumber);
        }

        public static void Info(string s = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            Puts(LogLevel.INF, s, memberName, sourceFilePath, sourceLineNumber);
        }

        public static void CheckTime(string s,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            Puts(LogLevel.CKT, s, memberName, sourceFilePath, sourceLineNumber);
        }

        public static void Exception(Exception e,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            // The EXCEPTION level makes _Puts write the dump on this thread before returning.
            Puts(LogLevel.EXCEPTION, "Exception !!!: " + e, memberName, sourceFilePath, sourceLineNumber, true);

        }

        /// <summary>
        /// Throws a plain Exception when the condition fails and otherwise returns true; it never
        /// returns false and logs nothing itself.
        /// </summary>
        public static Boolean Assert(bool condition, string description = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            if (!condition)
            {
                throw new Exception("Assertion failed: " + description);
            }
            return true;
        }
    }
}
