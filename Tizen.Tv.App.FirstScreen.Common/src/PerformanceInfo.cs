using System;
using System.Diagnostics;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Common
{
    /// <summary>
    /// Adds a rough CPU speed figure and the process's thread times to crash reports.
    /// </summary>
    internal class PerformanceInfo : IExceptionLog
    {
        public PerformanceInfo()
        {
            Logger.RegisterException(this);
        }

        ~PerformanceInfo()
        {
            Logger.UnregisterException(this);
        }

        public string DebugInfo()
        {
            if (SystemProperty.IsDevelopMode == false)
            {
                return "";
            }

            string ret = "";
            // Five 10 ms busy loops; a lower count means a slower or busier CPU.
            for (int i = 1; i <= 5; i++)
            {
                long cur = Logger.CurrentTime();
                long count = 0;
                do
                {
                    count++;
                } while (Logger.CurrentTime() - cur < 10000);

                ret += string.Format("PERF: count: {0} / 10 ms\n", count);
            }

            try
            {
                Process process = Process.GetCurrentProcess();
                ret += string.Format("PID:{0}, TotalProcessorTime:{1}, UserProcessorTime:{2}\n",
                    process.Id, process.TotalProcessorTime.TotalMilliseconds, process.UserProcessorTime.TotalMilliseconds);
                foreach (ProcessThread pt in process.Threads)
                {
                    // A thread that ends while the list is read is skipped.
                    try
                    {
                        ret += string.Format("TID:{0}, State:{1}, TotalProcessorTime:{2}, UserProcessorTime:{3}\n",
                            pt.Id, pt.ThreadState, pt.TotalProcessorTime.TotalMilliseconds, pt.UserProcessorTime.TotalMilliseconds);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception err)
            {
                Logger.Error("MESSAGE:" + err.Message);
            }
            return ret;
        }
    }
}
