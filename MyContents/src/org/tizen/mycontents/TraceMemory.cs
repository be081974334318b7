/*
 * Runs, when enabled, a loop on its own thread that wakes every gap milliseconds until SetExit is
 * called. The single instance is created with the class, and its constructor starts
 * InitializeAsync. InitializeAsync reads the settings on a thread-pool task, then starts
 * MonitorMemory when startFlag is set.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace org.tizen.mycontents
{
    public class TraceMemory    
    {
        private static TraceMemory instance = new TraceMemory();
        /// <summary>
        /// Set by SetExit and read by the loop on the other thread.
        /// </summary>
        bool escape = false;
        int gap = 10;
        int gcFlag = 0;  
        bool startFlag = false;
        public void SetExit()
        {
            escape = true;
        }

        protected TraceMemory()
        {
            InitializeAsync();
        }

        private async void InitializeAsync()
        {
            await Task.Run(() => InitializeStartFlag());            
            Logger.E("MEMORY FLAG:" + startFlag);
            if (startFlag)
            {
                Thread aThread = new Thread(new ParameterizedThreadStart(unused => MonitorMemory()));
                aThread.Start();
                aThread = null;
            }
        }

        private void InitializeStartFlag()
        {
            try
            {
                FileInfo f = new FileInfo("/var/tmp/memory");
                if (f.Exists)
                {
                    using (FileStream fs = f.Open(FileMode.Open))
                    {
                        using (StreamReader sr = new StreamReader(fs))
                        {
                            string line = sr.ReadLine();
                            // TryParse leaves 0 when the line is missing or not a number, so the
                            // clamp below makes 10 the least gap: "5" or an empty file gives 10,
                            // and "200" gives 200.
                            Int32.TryParse(line, out gap);
                            if (gap < 10)
                            {
                                gap = 10;
                            }
                            startFlag = true;
                            line = sr.ReadLine();
                            Int32.TryParse(line, out gcFlag);
                        }
                    }
                }
                else
                {
                    // Without the file the loop still starts, waking every 1000 ms.
                    gap = 1000;
                    startFlag = true;
                }
            }
            catch (Exception e)
            {
                // If opening or reading throws before startFlag is set, no loop starts.
                Logger.E("Can't read memory file : " + e.Message);
            }          
        }

        void MonitorMemory()
        {            
            while (!escape)
            {
                // SetExit takes effect at the next wake-up, so the thread ends within about one
                // gap.
                Thread.Sleep(gap);
            }
        }

        public static TraceMemory GetInstance()
        {
            return instance;
        }
    }
}
