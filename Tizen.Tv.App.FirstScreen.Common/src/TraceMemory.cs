using System.IO;
using System.Threading;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Common
{
    /// <summary>
    /// Logs the managed heap size at a fixed interval on its own thread: every second, or as the
    /// file /var/tmp/memory says (first line the interval in ms, at least 10; a nonzero second
    /// line forces a collection before each sample).
    /// </summary>
    internal class TraceMemory : Singleton<TraceMemory>
    {
        private bool escape = false;
        private int gap = 1000;
        private int gcFlag = 0;
        private Semaphore sem = new Semaphore(0, 50);

        protected TraceMemory()
        {
            Thread th = new Thread(new ParameterizedThreadStart((unused) => MonitorMemory()));
            th.Start();
        }

        ~TraceMemory()
        {
            Finish();
        }

        public void Finish()
        {
            escape = true;
            sem.Release();
        }

        private void ReadSetting()
        {
            try
            {
                FileInfo fileinfo = new FileInfo("/var/tmp/memory");
                if (fileinfo.Exists)
                {
                    using (StreamReader sr = new StreamReader(fileinfo.OpenRead()))
                    {
                        int.TryParse(sr.ReadLine(), out gap);
                        if (gap < 10)
                        {
                            gap = 10;
                        }
                        int.TryParse(sr.ReadLine(), out gcFlag);
                    }
                }
            }
            catch (System.Exception e)
            {
                Logger.Debug("Can't read memory file : " + e.Message);
            }
        }

        private void MonitorMemory()
        {
            FSThread.SetName("MonitorMemoryThread");
            ReadSetting();
            while (!escape)
            {
                Logger.Info("[[MEMORY]]" + System.GC.GetTotalMemory(gcFlag != 0));
                sem.WaitOne(gap);
            }
            Logger.Debug("Finish TraceMemory thread");
        }
    }
}
