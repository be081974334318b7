/*
 * A singleton that, once first created, starts a background thread which logs the managed heap
 * size (GC.GetTotalMemory) under a "[[MEMORY]]" tag at a fixed interval. The interval and the
 * force-GC flag come from /var/tmp/memory if that file exists, otherwise a 1000 ms interval is
 * used. Finish sets escape and releases the semaphore so the sleeping thread wakes at once.
 * SetExit only sets the flag, so the loop ends after its current wait.
 */
using NativeThread = System.Threading.Thread;
using NativeParameterizedThreadStart = System.Threading.ParameterizedThreadStart;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// The class for monitoring memory.
    /// </summary>
    internal class TraceMemory : Singleton<TraceMemory>
    {
        private bool escape = false;
        /// <summary>
        /// Logging interval in ms, never below 10 once read from the file.
        /// </summary>
        private int gap = 10;           // msec
        /// <summary>
        /// Any nonzero value makes each sample force a collection before measuring.
        /// </summary>
        private int gcFlag = 0;
        private bool startFlag = false;
        /// <summary>
        /// Starts at count 0 and serves only as an interruptible sleep for the monitor loop.
        /// </summary>
        private global::System.Threading.Semaphore sem = new global::System.Threading.Semaphore(0, 50);

        protected TraceMemory()
        {
            // The thread starts during construction, which Singleton performs on the first
            // GetInstance call.
            InitializeAsync();
        }

        ~TraceMemory()
        {
            Finish();
        }

        /// <summary>
        /// Unlatch semaphore counter to 0 and finish thread.
        /// </summary>
        public void Finish()
        {
            FSLogger.Debug("STEP");
            escape = true;
            // Wakes the WaitOne in MonitorMemory early so the loop sees escape without waiting out
            // the gap.
            sem.Release();
            FSLogger.Debug("STEP");
        }

        /// <summary>
        /// Set escape value to true.
        /// </summary>
        public void SetExit()
        {
            escape = true;
        }

        /// <summary>
        /// This async method create MonitorMemory thread and start.
        /// </summary>
        private async void InitializeAsync()
        {
            FSLazyThread.Initialize();
            var th = new NativeThread(new NativeParameterizedThreadStart((unused) => MonitorMemory()));
            th.Start();
        }

        // "/var/tmp/memory" file search
        // if find this file, read Gap and GC flag
        // Gap = Time, unit : milliseconds
        private void InitializeStartFlag()
        {
            try
            {
                var fileinfo = new global::System.IO.FileInfo("/var/tmp/memory");
                if (fileinfo.Exists)
                {
                    using (var stream = fileinfo.Open(global::System.IO.FileMode.Open))
                    {
                        using (global::System.IO.StreamReader sr = new global::System.IO.StreamReader(stream))
                        {
                            string line = sr.ReadLine();
                            // TryParse sets gap to 0 when it fails, e.g. on an empty file or text
                            // such as "abc", and the clamp below then raises it to 10.
                            int.TryParse(line, out gap);
                            if (gap < 10)
                            {
                                gap = 10;
                            }
                            startFlag = true;
                            line = sr.ReadLine();
                            // A missing or unparsable second line leaves gcFlag at 0, so no forced
                            // collection.
                            int.TryParse(line, out gcFlag);
                        }
                    }
                }
                else
                {
                    // Without the file, monitoring still runs, once a second.
                    gap = 1000;
                    startFlag = true;
                }
            }
            catch (global::System.Exception e)
            {
                FSLogger.Debug("Can't read memory file : " + e.Message);
            }
        }

        private void MonitorMemory()
        {
            using (new ChangeLogTag(FSLogger.TAG + "-MM"))
            {
                {
                    FSThread.SetName("MonitorMemoryThread");
                    InitializeStartFlag();
                    FSLogger.Debug("MEMORY FLAG:" + startFlag.ToString());
                    // startFlag stays false only if reading the file threw before it was set, and
                    // in that case the thread ends without logging.
                    if (!startFlag)
                    {
                        FSLogger.Debug("Finish TraceMemory thread");
                        return;
                    }
                    while (!escape)
                    {
                        string memory = "[[MEMORY]]";
                        int gcFlag_ = (gcFlag == 0) ? 0 : 1;
                        FSLogger.Info(memory + global::System.GC.GetTotalMemory(gcFlag_ != 0) + "            ");
                        // Returns after gap ms, or sooner when Finish releases the semaphore.
                        sem.WaitOne(gap);
                    }
                }

                FSLogger.Debug("Finish TraceMemory thread");
            }
        }
    }
}
