/*
 * Static logging hub: each message goes through Puts, which stamps a microsecond time and thread
 * id, prints straight to the dlog and HW loggers, and hands the rest of the work to _Puts.
 * Ordinary messages are queued in a double-buffered list and drained by one writer thread
 * (m_LoggerMain), with the semLog semaphore counting them. Error and Exception are synchronous:
 * they wait until that thread has flushed everything queued before them, then run _Puts on the
 * caller's thread. _Puts feeds the in-memory ring buffers, the optional angel and file loggers,
 * any registered ILogger and the watchdog call-object logs; at the EXCEPTION level it also writes
 * a dump file under SSM_PATH. Initialize must come first, since it starts the writer thread and
 * schedules CbInit, which creates the dlog logger and ring buffer; Finish wakes the writer thread
 * so it can exit.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Linq;

namespace Tizen.TV.Service.CoBA.Common
{
    public class FSLogger
    {
        /// <summary>
        /// Directory that receives exception dump files; ExceptionCount counts the "Exception*"
        /// files here against MAX_EXCEPTION.
        /// </summary>
        internal static readonly String SSM_PATH = "/home/owner/share/def/";
        /// <summary>
        /// Upper bound on dumps: a new dump is written only while the files already in SSM_PATH
        /// plus the dumps made by this process stay below 20.
        /// </summary>
        static private readonly int MAX_EXCEPTION = 20;

        /// <summary>
        /// Starts during type initialization; CurrentTime and both ring buffers derive their time
        /// stamps from its ticks.
        /// </summary>
        static private Stopwatch watch = Stopwatch.StartNew();

        static private InitTime inittime = new InitTime();

        static private AngelLogger angelLogger = null;

        static private DlogLogger dlogLogger = null;

        static private FileLogger fileLogger = null;

        /// <summary>
        /// Created during type initialization, unlike the other loggers, so Puts can print to it
        /// even before Initialize or CbInit.
        /// </summary>
        static private HWLogger hwLogger = new HWLogger();

        static private String applicationId = "";

        static private String ownerEmail = "";

        /// <summary>
        /// Counts calls to the private Exception method in this process; it is part of every dump
        /// file name, so repeated dumps of the same failure get distinct names.
        /// </summary>
        static int exceptionindex = 0;

        /// <summary>
        /// Guards logTime, logTag and the listLog of each watchdog call object.
        /// </summary>
        internal static readonly object autolock = new object();

        /// <summary>
        /// Prepended to every printed message; WriteFile sets it to "EXP : " for the length of a
        /// dump and clears it afterwards.
        /// </summary>
        static String prefix = "";

        static bool checkdeadlock = false;

        internal static String TAG = null;

        /// <summary>
        /// Id of the thread currently writing a dump, or -1; together with prefix it lets _Puts
        /// keep the dump's own messages out of the watchdog logs.
        /// </summary>
        static int threadId = -1;

        /// <summary>
        /// Offset added to CurrentTime in Puts; the ring buffers make their own stamps and do not
        /// add it.
        /// </summary>
        internal static long dloginittime;

        /// <summary>
        /// With no access modifier the constructor is private, so the class is used only through
        /// its static members.
        /// </summary>
        FSLogger()
        {
        }

        /// <summary>
        /// Runs later as a job on FSLazyThread, not on the thread that called Initialize. Until it
        /// completes, dlogLogger and loggerdumpLatest are null and Puts and _Puts skip them.
        /// dlogLogger receives TAG, which m_SetLogTag sets before queuing this job. The angel
        /// logger is created only if its marker file exists at that moment.
        /// </summary>
        private static void CbInit(Object obj)
        {
            loggerdumpLatest = new LoggerDumpLatest("LatestLog", 2000);

            if (File.Exists(AngelLogger.ANGELLOG))
            {
                angelLogger = new AngelLogger();
            }
            dlogLogger = new DlogLogger(TAG);

            infoSystem = new SystemInfo();

            infoPerformance = new PerformanceInfo();
        }

        /// <summary>
        /// logEscape is set before semLog is released, so the woken writer thread sees the flag at
        /// the end of its current pass and leaves its loop.
        /// </summary>
        internal static void Finish()
        {
            if (infoSystem != null)
            {
                infoSystem.Finish();
            }
            logEscape = true;
            semLog.Release();
        }

        private static void m_SetPackageName(String id)
        {
            applicationId = id;
        }

        /// <summary>
        /// Before Initialize the id is empty; the call then goes through the full exception path,
        /// which can write a dump file, and still returns the empty string.
        /// </summary>
        public static String PackageName()
        {
            if (string.IsNullOrEmpty(applicationId))
            {
                Exception(new Exception("Please call FSLogger.Initialize function first"));
            }

            return applicationId;
        }

        /// <summary>
        /// Only the first call takes effect; later ones log an error and return. The order matters
        /// because m_SetLogTag sets TAG, and m_SetLogFile uses TAG to decide whether file logging
        /// is on.
        /// </summary>
        public static void Initialize(String packageName, String logTag, String logFile = null, String ownerEmail = "")
        {
            if (init == true)
            {
                Error("FSLogger.initialize was already invoked.");
                return;
            }
            init = true;
            m_SetPackageName(packageName);

            m_SetLogTag(logTag);

            m_SetLogFile(logFile);

            m_SetOwnerEmail(ownerEmail);
        }

        /// <summary>
        /// Starts the lazy-job thread, queues CbInit, and starts the single writer thread running
        /// m_LoggerMain; a non-null loggerThread is what makes synchronous Puts wait for that
        /// thread.
        /// </summary>
        private static void m_SetLogTag(String tag)
        {
            FSLazyThread.Initialize();
            TAG = tag;

            FSLazyThread.RegisterJob(new DelegateJob(CbInit), null);

            Thread th = new Thread(unused => m_LoggerMain());
            loggerThread = th;
            th.Start();
        }

        /// <summary>
        /// File logging turns on only when a path is given and the first line of
        /// /home/owner/share/filelog, split on '|', has TAG as one of its parts; for example
        /// "net|ui" enables the tags "net" and "ui". Any failure while reading is reported through
        /// Error and leaves fileLogger null.
        /// </summary>
        private static void m_SetLogFile(String path)
        {
            if (path == null)
                return;
            try
            {
                FileInfo fileinfo = new FileInfo("/home/owner/share/filelog");
                if (fileinfo.Exists)
                {
                    using (FileStream fs = fileinfo.Open(FileMode.Open))
                    {
                        String ss = "";
                        using (StreamReader sr = new StreamReader(fs))
                        {
                            ss = sr.ReadLine();
                        }
                        String[] ss2 = ss.Split('|');
                        if (ss2.Length == 0)
                        {
                            return;
                        }
                        else if (!ss2.Contains(TAG))
                        {
                            return;
                        }
                        fileLogger = new FileLogger(path);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(String.Format("Exception: {0}", e));
            }
        }

        private static void m_SetOwnerEmail(String ownerEmail)
        {
            FSLogger.ownerEmail = ownerEmail;
        }

        public static String OwnerEmail()
        {
            return ownerEmail;
        }

        /// <summary>
        /// Returns the stamp of the latest message that _Puts handled for that thread, or 0 if
        /// there is none. For queued messages the stamp is recorded only when the writer thread
        /// reaches them.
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
            // Nanoseconds per tick (integer division), times elapsed ticks, divided by 1000 gives
            // microseconds since type initialization. With a 10 MHz counter the factor is 100, so
            // 12,345 ticks give 1,234,500 / 1000 = 1234.
            long now = 1000000000 / Stopwatch.Frequency * watch.ElapsedTicks / 1000;
            return now;
        }

        public static int CurrentUTC()
        {
            // Whole seconds since the Unix epoch in UTC, narrowed to int.
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Each registered object is asked for extra text while a dump file is written.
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
        /// Registered loggers receive every message handled by _Puts, which copies this list under
        /// the same lock before printing.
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
        /// Builds the dump file name. The first hash covers the message with every span between
        /// "/SS" and "/SE" left out, so text marked that way can vary without changing the name.
        /// The second hash covers the first line after "Exception !!!: ". These are followed by the
        /// line and member, or replaced by a cleaned watchdog object name.
        /// </summary>
        static string ExceptionFilename(String contents, string memberfunction, int line, Object obj)
        {
            string processname = Process.GetCurrentProcess().ProcessName;

            string buildtemp = "";
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.BuildString, out buildtemp);
            string buildstring = buildtemp;

            string modemtemp = "";
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.SwVersionModel, out modemtemp);
            string model = modemtemp;

            String threadname = Thread.CurrentThread.Name;
            if (String.IsNullOrEmpty(threadname))
            {
                threadname = Thread.CurrentThread.ManagedThreadId.ToString();
            }

            // First pass: searchable_pos becomes the number of marker characters plus the
            // characters inside markers. For "ab/SSxy/SEc" it is 3+2+3 = 8, leaving 3 characters
            // to hash.
            int searchable_pos = 0;
            bool enableSS = false;
            for (int i = 0; i < contents.Length; i++)
            {
                if (i + 3 <= contents.Length)
                {
                    if (contents.Substring(i, 3) == "/SS")
                    {
                        searchable_pos = searchable_pos + 3;
                        // These two increments plus the loop's own step move past the whole
                        // three-character marker.
                        i++;
                        i++;
                        enableSS = true;
                        continue;
                    }
                    else if (contents.Substring(i, 3) == "/SE")
                    {
                        searchable_pos = searchable_pos + 3;
                        i++;
                        i++;
                        enableSS = false;
                        continue;
                    }
                }
                if (enableSS == true)
                {
                    searchable_pos = searchable_pos + 1;
                }

            }

            // Second pass: each kept character adds (c*31) XOR its position, counted down so the
            // last kept character has position 0. For "ab/SSxy/SEc": 'a' gives 3007^2=3005, 'b'
            // gives 3038^1=3039 and 'c' gives 3069^0=3069. The total 9113 prints as "002399".
            long hashinfo = 0;
            int leht = contents.Length - searchable_pos;
            enableSS = false;
            int temppoint = 0;
            for (int i = 0; i < contents.Length; i++)
            {
                if (i + 3 <= contents.Length)
                {
                    if (contents.Substring(i, 3) == "/SS")
                    {
                        enableSS = true;
                        i++;
                        i++;
                        continue;
                    }
                    else if (contents.Substring(i, 3) == "/SE")
                    {
                        enableSS = false;
                        i++;
                        i++;
                        continue;
                    }
                }
                if (enableSS == true)
                {
                    continue;
                }

                hashinfo += (contents[i] * 31) ^ (contents.Length - searchable_pos - temppoint - 1);
                temppoint++;
            }

            long hashinfo2 = 0;
            using (StringReader reader = new StringReader(contents))
            {
                String exceptcontents = "Exception !!!: ";
                String first_line = reader.ReadLine();
                // Starts after the "Exception !!!: " text that Exception(Exception) puts in front
                // of the message, so only the exception's own first line is hashed.
                String exlastline = first_line.Substring(first_line.IndexOf(exceptcontents) + exceptcontents.Length);
                int temppos = 0;
                for (int i = 0; i < exlastline.Length; i++)
                {
                    hashinfo2 += (exlastline[i] * 31) ^ (exlastline.Length - temppos - 1);
                    temppos++;
                }
                // Modulo 4093 keeps the value below 0x1000, so "{0:X3}" yields three hex digits.
                hashinfo2 = hashinfo2 % 4093;

            }

            string tempfilename = "";
            tempfilename = String.Format("{0:X6}", hashinfo) + "." + String.Format("{0:X3}", hashinfo2) + "." + line.ToString() + memberfunction;

            // A watchdog call object with a name replaces the hash part with that name; separators
            // and path characters in it are turned into dots.
            if (obj != null)
            {
                FSThreadWatchdog.CallObject cobj = obj as FSThreadWatchdog.CallObject;
                if (cobj != null)
                {
                    if (cobj.name != null)
                    {
                        String temp = cobj.name;
                        temp = temp.Replace("_", ".");
                        temp = temp.Replace(" ", ".");
                        temp = temp.Replace(";", ".");
                        temp = temp.Replace(":", ".");
                        temp = temp.Replace("(", ".");
                        temp = temp.Replace(")", ".");
                        temp = temp.Replace("/", ".");
                        temp = temp.Replace("\\", ".");
                        tempfilename = temp + "." + memberfunction;
                    }
                }
            }

            // Caps this variable part at 30 characters; the other fields of the name are not
            // shortened.
            int tempsize = tempfilename.Length;
            tempfilename = tempfilename.Substring(0, tempsize < 30 ? tempsize : 30);

            string filename = String.Format("Exception__{0}__{1}__{2}__{3}__{4}__{5}__{6}__{7}.log"
                 , applicationId, processname, global::System.Diagnostics.Process.GetCurrentProcess().Id, threadname, tempfilename, buildstring, model, exceptionindex);

            return filename;
        }

        /// <summary>
        /// Writes one dump: a report with the stack trace, then the ring-buffer history, the
        /// watchdog log and each IExceptionLog's text. Everything goes to a TEMP_ file first, which
        /// is copied to name2 when given and then renamed to the final name. The final path is
        /// returned even when a step failed. The "C" lines record CurrentTime between sections.
        /// </summary>
        static string WriteFile(String name, String name2, LogLevel level, String s,
                 string memberName, string sourceFilePath, int sourceLineNumber, Object obj = null)
        {
            // While these two are set, messages from this thread carry "EXP : " and stay out of
            // the watchdog logs; both are reset at the end.
            prefix = "EXP : ";
            threadId = Thread.CurrentThread.ManagedThreadId;
            InternalLog.Error(TAG, "--- Congratulations. An exception occurred. --------------------------- : " + threadId);
            FSLogger.Debug("--- Congratulations. An exception occurred. --------------------------- : " + threadId);

            string buildtemp = "";
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.BuildString, out buildtemp);
            string buildstring = buildtemp;

            string modemtemp = "";
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.SwVersionModel, out modemtemp);
            string model = modemtemp;

            string processname = global::System.Diagnostics.Process.GetCurrentProcess().ProcessName;

            string libraryname = ExceptionFilename(s, memberName, sourceLineNumber, obj);
            // The temporary name starts with "TEMP_", so ExceptionCount, which matches
            // "Exception*", does not count this file until it is moved.
            string temp = name + "TEMP_" + libraryname;
            string libraryname2 = name + libraryname;

            FSLogger.Debug("NAME:" + temp);

            String body = "";

            try
            {
                using (Stream stream = File.Open(temp, FileMode.OpenOrCreate))
                {
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        String temp2 = String.Format("Exception !!! : [{0}] [{1}] {2} {3}\n\n{4}", applicationId,
                            global::System.Diagnostics.Process.GetCurrentProcess().Id, level.ToString(), s, Environment.StackTrace);

                        body = temp2 + "\n\nException:" + sourceFilePath + "/" + memberName + "(" + sourceLineNumber + ")";
                        body += "\nEnd of exception\n";

                        writer.WriteLine(body);
                        FSLogger.Error(Environment.StackTrace);
                    }
                }
                FSLogger.Debug("DONE");

                // Reopened in Append mode so the sections follow the report. Each section has its
                // own catch, so one that fails does not stop the next, and the writer is disposed
                // explicitly afterwards.
                using (Stream stream = File.Open(temp, FileMode.Append))
                {
                    StreamWriter writer = new StreamWriter(stream);
                    try
                    {
                        try
                        {
                            writer.WriteLine("C " + CurrentTime() + "\n");
                            if (loggerdumpLatest != null)
                                loggerdumpLatest.History(writer, true);
                            if (loggerdumpTiny != null)
                                loggerdumpTiny.History(writer);
                            writer.WriteLine("C " + CurrentTime() + "\n");
                        }
                        catch (Exception e)
                        {
                            FSLogger.Debug("Can't write logger history:" + e.Message);
                        }

                        try
                        {
                            if (obj != null)
                            {
                                FSThreadWatchdog.CallObject cobj = obj as FSThreadWatchdog.CallObject;
                                if (cobj != null)
                                {
                                    // _Puts holds the same lock while adding to listLog, so the
                                    // list cannot change while it is being written out.
                                    lock (autolock)
                                    {
                                        FSLogger.Debug("list.Count:" + cobj.listLog.Count);
                                        if (cobj.listLog.Count > 0)
                                        {
                                            writer.Write("\nDEADLOCK-LOG BEGIN\n");
                                            foreach (string s2 in cobj.listLog)
                                            {
                                                writer.WriteLine(s2);
                                            }
                                            writer.Write("DEADLOCK-LOG END\n");
                                        }
                                        FSLogger.Debug("DONE");
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        try
                        {
                            writer.WriteLine("C " + CurrentTime() + "\n");
                        }
                        catch (Exception)
                        {
                        }


                        // DebugInfo gets the writer by ref and may write to it directly as well as
                        // return text. If one handler fails, the error is logged and the next
                        // handler still runs.
                        foreach (IExceptionLog eut in listException)
                        {
                            try
                            {
                                FSLogger.Debug("START Exception : " + eut.GetType().Name);
                                string debuginfo = eut.DebugInfo(ref writer);
                                if (!string.IsNullOrEmpty(debuginfo))
                                {
                                    writer.Write(debuginfo);
                                }
                                writer.WriteLine("C " + CurrentTime() + "\n");
                            }
                            catch (Exception e)
                            {
                                FSLogger.Debug("ERROR : " + eut.GetType().Name + " / " + e.Message);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    writer.Dispose();
                }

                FSLogger.Debug("DONE");

                Thread.Sleep(100);
            }
            catch (Exception e)
            {
                FSLogger.Debug("WRITE Exception : " + e.Message);
                InternalLog.Error(TAG, "WRITE Exception : " + e.Message);
            }

            // name2, which is a USB mount path in develop mode, gets a full copy of the temporary
            // file under the same file name.
            if (!String.IsNullOrEmpty(name2))
            {
                try
                {
                    using (StreamReader reader = new StreamReader(temp))
                    {
                        String mem = reader.ReadToEnd();
                        using (StreamWriter writer = new StreamWriter(name2 + libraryname))
                        {
                            writer.Write(mem);
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Debug("COPY Exception : " + e.Message);
                    InternalLog.Error(TAG, "COPY Exception : " + e.Message);
                }
            }

            try
            {
                FSLogger.Debug(temp + " -> " + libraryname2);
                // If the move fails but a file with the final name already exists, the temporary
                // file is deleted instead.
                File.Move(temp, libraryname2);
            }
            catch (Exception e)
            {
                FSLogger.Debug("MOVE Exception : " + e.Message);
                InternalLog.Error(TAG, "MOVE Exception : " + e.Message);
                if (File.Exists(libraryname2))
                {
                    File.Delete(temp);
                }
            }

            prefix = "";
            threadId = -1;
            return libraryname2;
        }

        /// <summary>
        /// Counts the files matching "Exception*" in SSM_PATH; a missing directory or any other
        /// error is logged and yields 0.
        /// </summary>
        static int ExceptionCount()
        {
            int count = 0;
            try
            {
                String[] filelist = Directory.GetFiles(SSM_PATH, "Exception*");

                foreach (String fn in filelist)
                {
                    FileInfo fi = new FileInfo(fn);
                    if (fi.Exists == true)
                    {
                        count = count + 1;
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Debug("MESSAGE : " + e.Message);
            }
            return count;
        }

        /// <summary>
        /// Handles an EXCEPTION-level message. It writes a dump to SSM_PATH while under the limit
        /// and, in develop mode, falls back to a USB path. It then logs a one-line summary through
        /// InternalLog and advances exceptionindex in every case.
        /// </summary>
        static void Exception(LogLevel level, String s,
           string memberName, string sourceFilePath, int sourceLineNumber, Object obj = null)
        {
            int exceptioncount = ExceptionCount();

            String path = "";

            string mpath = "";

            if (FSSystemProperty.IsDevelopMode)
            {
                // Only the first USB device in the list is used.
                foreach (USBInfo info in USBInfo.GetUSBs())
                {

                    mpath = info.MountPath + "/";
                    FSLogger.Debug("USB MountPath : " + mpath);
                    break;

                }
            }

            // Example: with 18 dumps already in SSM_PATH and exceptionindex 1, 19 < 20, so a dump
            // is written; the next call finds at least 20 and writes none.
            if ((exceptionindex + exceptioncount) < MAX_EXCEPTION)
            {
                try
                {
                    DirectoryInfo dnsblock = new DirectoryInfo(SSM_PATH);
                    if (dnsblock.Exists == false)
                    {
                        dnsblock.Create();
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error("MESSAGE:" + e.Message);
                }

                path = WriteFile(SSM_PATH, mpath, level, s, memberName, sourceFilePath, sourceLineNumber, obj);
            }
            if (FSSystemProperty.IsDevelopMode)
            {
                String tmpath = "";

                foreach (USBInfo info in USBInfo.GetUSBs())
                {

                    tmpath = info.MountPath + "/";
                    FSLogger.Debug("USB MountPath : " + tmpath);
                    break;

                }


                FSLogger.Debug("Filename:" + path + " , " + string.IsNullOrEmpty(path) + ", USB Mount: " + !string.IsNullOrEmpty(tmpath));

                // A dump goes straight to the USB path, with no second copy, only when nothing was
                // written to SSM_PATH, for example because the limit was reached.
                if (string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(tmpath))
                {
                    WriteFile(tmpath, "", level, s, memberName, sourceFilePath, sourceLineNumber, obj);
                }
            }

            FSLogger.Debug("Write Seriailog");

            // The file name is computed again for the summary; exceptionindex has not advanced
            // yet, so it matches the name WriteFile used.
            string errorstring = String.Format("Exception !!! : [{0}] [{1}] [{2}] {3} {4}", applicationId,
                global::System.Diagnostics.Process.GetCurrentProcess().Id, ExceptionFilename(s, memberName, sourceLineNumber, obj), level.ToString(), s);

            InternalLog.Error(TAG, "-------------------\r\n" + errorstring);

            exceptionindex = exceptionindex + 1;
        }

        /// <summary>
        /// Runs on the writer thread until logEscape is set. Each Puts releases semLog once. After
        /// one wait, the thread swaps listGlobalLog with its private listLocalLog under the lock,
        /// then takes back up to Count-1 further releases so the semaphore count stays close to the
        /// queue length. The taken events are then handled outside the lock, in queue order.
        /// </summary>
        static void m_LoggerMain()
        {
            while (!logEscape)
            {
                semLog.WaitOne();

                int n = 0;
                lock (semLog)
                {
                    n = listGlobalLog.Count - 1;
                    if (listGlobalLog.Count > 0)
                    {
                        // Swapping instead of copying lets producers keep adding to the other list
                        // while this thread works through the one it took; only this thread
                        // touches listLocalLog.
                        List<LogEvent> temp = listGlobalLog;
                        listGlobalLog = listLocalLog;
                        listLocalLog = temp;
                    }
                }

                // Each drained event had its own release; the 1 ms timeout ends the loop early
                // when fewer releases are pending.
                while (n > 0)
                {
                    if (!semLog.WaitOne(1))
                    {
                        break;
                    }
                    n--;
                }
                if (listLocalLog.Count > 0)
                {
                    foreach (LogEvent n2 in listLocalLog)
                    {
                        switch (n2.type)
                        {
                            case LogEvent.Type.Normal:
                                FSLogger._Puts(n2.time, n2.threadId, n2.level, n2.s, n2.memberName, n2.sourceFilePath, n2.sourceLineNumber);
                                break;
                            // Wakes the thread waiting in Puts. By the time this marker is
                            // reached, every event queued before it has already gone through
                            // _Puts.
                            case LogEvent.Type.Sync:
                                (n2.obj as Semaphore).Release();
                                break;
                        }
                    }
                    listLocalLog.Clear();
                }
            }
        }

        /// <summary>
        /// Non-sync messages are queued for the writer thread. Sync messages queue a marker, wait
        /// until the writer thread reaches it, then run _Puts on the caller's thread with obj.
        /// Either way, the dlog and HW loggers are printed from the calling thread. A per-thread
        /// tag in logTag replaces the tag argument.
        /// </summary>
        internal static void Puts(LogLevel level, String tag, String s,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0, bool sync = false, Object obj = null)
        {
            // Taken on entry, so queued messages keep the time they were logged, not the time the
            // writer thread handles them.
            long currentTime = CurrentTime() + dloginittime;

            int threadId = Thread.CurrentThread.ManagedThreadId;

            if (!sync)
            {
                LogEvent log = new LogEvent(currentTime, threadId, level, s, memberName, sourceFilePath, sourceLineNumber);
                lock (semLog)
                {
                    listGlobalLog.Add(log);
                }

                try
                {
                    // Semaphore.Release throws SemaphoreFullException when the count would pass
                    // its maximum of 50000; that is reported through Error, and the event stays in
                    // the queue.
                    semLog.Release();
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
            else
            {
                // A new semaphore for each call; the writer thread releases it when it reaches
                // this marker.
                Semaphore synclock = new Semaphore(0, 50);
                lock (semLog)
                {
                    listGlobalLog.Add(new LogEvent(LogEvent.Type.Sync, synclock));
                }
                semLog.Release();
                // Polls in 100 ms steps so that Finish (logEscape) ends the wait even if the
                // writer thread has already exited. Without a writer thread there is no wait.
                while (!logEscape && loggerThread != null)
                {
                    if (synclock.WaitOne(100))
                    {
                        break;
                    };
                }
                _Puts(currentTime, threadId, level, s, memberName, sourceFilePath, sourceLineNumber, obj);
            }

            lock (autolock)
            {
                if (logTag.ContainsKey(threadId))
                {
                    tag = logTag[threadId];
                }
            }

            if (dlogLogger != null)
            {
                dlogLogger.Print(level, tag, prefix + s, memberName, sourceFilePath, sourceLineNumber, threadId, currentTime);
            }

            if (hwLogger != null)
            {
                // The HW line also has ",<line>,NS<time>" appended to the message.
                hwLogger.Print(level, tag, prefix + s +
                    String.Format(",{0},NS{1}", sourceLineNumber, currentTime), memberName, sourceFilePath, sourceLineNumber, threadId, currentTime);
            }
        }

        /// <summary>
        /// Runs on the writer thread for queued messages and on the caller's thread for sync ones.
        /// It records the thread's last time and adds the message to the ring buffers. It prints to
        /// the angel, file and registered loggers, triggers a dump at EXCEPTION level, and copies
        /// the line into every watchdog call object's log.
        /// </summary>
        static void _Puts(long time, int threadId, LogLevel level, String s,
            string memberName, string sourceFilePath, int sourceLineNumber, Object obj = null)
        {
            String tag = TAG;
            lock (autolock)
            {
                // Read back by LastTime.
                logTime[threadId] = time;
                if (logTag.ContainsKey(threadId))
                {
                    tag = logTag[threadId];
                }
            }

            if (loggerdumpTiny != null)
                loggerdumpTiny.Puts(threadId, tag, s, memberName, sourceFilePath, sourceLineNumber);
            if (loggerdumpLatest != null)
                loggerdumpLatest.Puts(threadId, tag, s, memberName, sourceFilePath, sourceLineNumber);

            if (angelLogger != null) angelLogger.Print(level, tag, prefix + s, memberName, sourceFilePath, sourceLineNumber, threadId, time);
            if (fileLogger != null) fileLogger.Print(level, tag, prefix + s, memberName, sourceFilePath, sourceLineNumber, threadId, time);

            List<ILogger> temp = new List<ILogger>();
            lock (listLogger)
            {
                foreach (ILogger p in listLogger)
                {
                    temp.Add(p);
                }
            }

            // printing log out of logger's lock
            foreach (ILogger p in temp)
            {
                p.Print(level, tag, prefix + s, memberName, sourceFilePath, sourceLineNumber, threadId, time);
            }


            // Exception(Exception) logs at this level synchronously, so the dump is written on the
            // thread that reported the exception.
            if (level == LogLevel.EXCEPTION)
            {
                FSLogger.Exception(level, s, memberName, sourceFilePath, sourceLineNumber, obj);
            }

            // Locks are taken in this order: listCallObject first, then autolock.
            lock (FSThreadWatchdog.listCallObject)
            {
                if (FSThreadWatchdog.listCallObject.Count != 0)
                {
                    string slice = sourceFilePath.Split('\\', '/').Last();
                    String log = String.Format("NS{0} T{1} {2}:{3}({4}){5} {6}", time, threadId, slice, memberName, sourceLineNumber, level.ToString(), s);
                    // Lines from the thread that is writing a dump, while "EXP : " is set, are not
                    // added, so the dump's own messages do not enter the logs it writes out.
                    if ((threadId == FSLogger.threadId) && prefix.Contains("EXP : "))
                    {
                    }
                    else
                    {
                        lock (autolock)
                        {
                            foreach (FSThreadWatchdog.CallObject cobj in FSThreadWatchdog.listCallObject)
                            {
                                cobj.listLog.Add(log);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same level as Info; the message is queued, so the call returns without waiting for the
        /// writer thread.
        /// </summary>
        public static void Debug(String message = "", [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            Puts(LogLevel.INF, TAG, message, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// Synchronous: returns only after earlier queued messages have been handled and this one
        /// has passed through _Puts.
        /// </summary>
        public static void Error(String message = "", [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            Puts(LogLevel.ERR, TAG, message, memberName, sourceFilePath, sourceLineNumber, true);
        }

        public static void Error(Exception e, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            // Appends the current stack trace after the exception text.
            Puts(LogLevel.ERR, TAG, "ERROR: " + e + "\n" + Environment.StackTrace, memberName, sourceFilePath, sourceLineNumber, true);
        }

        public static void Warning(String message, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            Puts(LogLevel.WRN, TAG, message, memberName, sourceFilePath, sourceLineNumber);
        }

        public static void Info(String message = "", [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            Puts(LogLevel.INF, TAG, message, memberName, sourceFilePath, sourceLineNumber);
        }

        public static void CheckTime(String message = "", [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            Puts(LogLevel.CKT, TAG, message, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// Synchronous EXCEPTION-level message. ExceptionFilename looks for the "Exception !!!: "
        /// prefix. When obj is a watchdog call object, it names the dump and adds its collected
        /// log.
        /// </summary>
        public static void Exception(Exception e, [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0, Object obj = null)
        {
        Puts(LogLevel.EXCEPTION, TAG, "Exception !!!: " + e, memberName, sourceFilePath, sourceLineNumber, true, obj);
        }

        public static String StackTrace
        {
            get
            {
                return Environment.StackTrace;
            }
        }

        /// <summary>
        /// Throws a plain Exception carrying the description when the condition is false; nothing
        /// is logged here.
        /// </summary>
        public static bool Assert(bool condition, String description = "",
           [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            if (!condition)
            {
                var exc = new Exception("Assertion failed: "
                    + description);
                throw exc;

            }

            return true;
        }

        /// <summary>
        /// FileMode.Create truncates. The writer is disposed once the history is written.
        /// </summary>
        public static void SaveLatestLog(String filePath, int logCount)
        {
            // If CbInit has not yet created the buffer, the file is left empty.
            using (Stream stream = File.Open(filePath, FileMode.Create))
            {
                StreamWriter writer = new StreamWriter(stream);
                try
                {
                    if (loggerdumpLatest != null)
                        loggerdumpLatest.History(writer, true, logCount);
                }
                catch (Exception e)
                {
                    FSLogger.Debug("Can't write logger history:" + e.Message);
                }

                writer.Dispose();
            }
        }

        /// <summary>
        /// Fixed-size ring buffer of text lines. index is the next slot to overwrite, so once the
        /// buffer has wrapped the oldest entry sits at index. AddBuffer and History both lock the
        /// array.
        /// </summary>
        private class LoggerDump
        {
            protected int MAX = 0;

            protected String[] history = null;

            protected int index = 0;

            protected string title = "";

            public LoggerDump(string title, int max)
            {
                this.title = title;
                this.MAX = max;
                history = new String[MAX];
            }

            public virtual void Puts(int threadId, String tag, String s,
            string memberName, string sourceFilePath, int sourceLineNumber)
            { }

            /// <summary>
            /// Writes the last requestCount slots, oldest first, between BEGIN and END lines,
            /// skipping empty slots. With MAX 2000, index 5 and requestCount 10, pt starts at 1995
            /// and the loop writes 1995..1999, then 0..4.
            /// </summary>
            public void History(StreamWriter writer, bool enter = false, int requestCount = 0)
            {
                writer.Write("\nLOG " + title + " BEGIN\n");
                lock (history)
                {
                    // full history
                    if (requestCount == 0 || requestCount > MAX)
                    {
                        requestCount = MAX;
                    }
                    FSLogger.Debug(String.Format("History:{0} {1}", index, requestCount));
                    // When requestCount equals MAX, pt starts at index, and the do-while still
                    // makes a full lap before pt returns to index.
                    int pt = (index + (MAX - requestCount)) % MAX;
                    int count = 0;
                    do
                    {
                        if (!String.IsNullOrEmpty(history[pt]))
                        {
                            writer.WriteLine(history[pt]);
                        }
                        count += 1;
                        pt = (pt + 1) % MAX;
                    }
                    while (pt != index);
                    FSLogger.Debug(String.Format("##########{0}   {1}  cnt:{2}", pt, index, count));
                }
                writer.Write("\nLOG " + title + " END\n");
            }

            public void AddBuffer(string temp)
            {
                lock (history)
                {
                    history[index] = temp;
                    index = (index + 1) % MAX;
                }
            }
        }

        private class LoggerDumpTiny : LoggerDump
        {
            class CallerInfo
            {
                public String filepath = "";
                public int threadid = 0;
                public long time = 0;
            }
            CallerInfo previous = new CallerInfo();
            public LoggerDumpTiny(string title, int max) : base(title, max)
            {
            }

            public override void Puts(int threadId, String tag, String s,
            string memberName, string sourceFilePath, int sourceLineNumber
            )
            {
                long now = 1000000000 / Stopwatch.Frequency * watch.ElapsedTicks / 1000;
                // Microseconds divided by 100000 gives tenths of a second.
                now = now / 100000;
                String log = "";

                if (previous.threadid != threadId)
                {
                    log = log + String.Format("T{0}", threadId);
                    previous.threadid = threadId;
                }

                if (previous.time != now)
                {
                    log = log + String.Format("S{0}", now);
                    previous.time = now;
                }

                if (previous.filepath != sourceFilePath)
                {
                    String slice = sourceFilePath.Split('\\', '/').Last();
                    // Drops the extension but keeps the dot, so "Foo.cs" becomes "Foo.".
                    slice = slice.Remove(slice.LastIndexOf('.')) + ".";
                    log = log + "F" + slice;
                    previous.filepath = sourceFilePath;
                }
                log = log + String.Format("L{0}", sourceLineNumber);

                AddBuffer(log);
            }
        }

        private class LoggerDumpLatest : LoggerDump
        {
            public LoggerDumpLatest(string title, int max) : base(title, max)
            {
            }

            /// <summary>
            /// Uses its own clock reading, taken when the line is buffered and without
            /// dloginittime, so for queued messages it can differ from the time the other loggers
            /// receive.
            /// </summary>
            public override void Puts(int threadId, String tag, String s,
            string memberName, string sourceFilePath, int sourceLineNumber)
            {
                long now = 1000000000 / Stopwatch.Frequency * watch.ElapsedTicks / 1000;
                String slice = sourceFilePath.Split('\\', '/').Last();
                String log = String.Format("NS{0} T{1} {2}:{3}({4}){5}", now, threadId, slice, memberName, sourceLineNumber, s);

                AddBuffer(log);
            }
        }



        public interface ILogger
        {
            void Print(LogLevel level, string tag, String s,
            string memberName, string sourceFilePath, int sourceLineNumber, int threadId, long time);
        }

        /// <summary>
        /// Either a queued message (Normal) or a Sync marker whose obj is the semaphore to release;
        /// Normal events do not carry obj.
        /// </summary>
        private class LogEvent
        {
            public enum Type
            {
                Normal,
                Sync
            }
            public Type type;

            public long time;
            public int threadId;
            public LogLevel level;
            public String s;
            public string memberName, sourceFilePath;
            public int sourceLineNumber;
            public Object obj = null;

            public LogEvent(Type type, Object obj)
            {
                this.type = type;
                this.obj = obj;
            }

            public LogEvent(long time, int threadId, LogLevel level, String s,
            string memberName, string path, int line)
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

        static private List<IExceptionLog> listException = new List<IExceptionLog>();

        static private List<ILogger> listLogger = new List<ILogger>();

        /// <summary>
        /// Producer side of the queue, guarded by lock(semLog); m_LoggerMain swaps it with
        /// listLocalLog.
        /// </summary>
        static private List<LogEvent> listGlobalLog = new List<LogEvent>();

        static private List<LogEvent> listLocalLog = new List<LogEvent>();

        /// <summary>
        /// Counts queued events: one release per Puts and one from Finish, consumed by
        /// m_LoggerMain.
        /// </summary>
        static private Semaphore semLog = new Semaphore(0, 50000);

        static private Dictionary<int, long> logTime = new Dictionary<int, long>();
        /// <summary>
        /// Per-thread tag overrides read by Puts and _Puts; guarded by autolock.
        /// </summary>
        static internal Dictionary<int, String> logTag = new Dictionary<int, String>();

        static private LoggerDumpTiny loggerdumpTiny = null;
        static private LoggerDumpLatest loggerdumpLatest = null;

        static private SystemInfo infoSystem = null;
        static private PerformanceInfo infoPerformance = null;

        /// <summary>
        /// Set by Finish; ends the writer loop and the sync waits in Puts.
        /// </summary>
        static bool logEscape = false;

        static private Thread loggerThread = null;

        static bool init = false;
        /// <summary>
        /// Implementations add text to dump files, called from WriteFile while the temporary file
        /// is open.
        /// </summary>
        public interface IExceptionLog
        {
            string DebugInfo(ref StreamWriter writer);
        }
    }
}
