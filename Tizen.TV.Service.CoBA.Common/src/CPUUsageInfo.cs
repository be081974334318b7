/*
 * Reads the aggregate first line of /proc/stat and turns its cumulative CPU tick counters into a
 * total tick count and a busy tick count. It returns true only after all seven counters parse;
 * when the file is missing or anything fails, it returns false and both outputs stay zero.
 */
using System;
using System.IO;

namespace Tizen.TV.Service.CoBA.Common
{
    public sealed class CPUUsageInfo
    {

        public static bool GetCpuUsage(out long total, out long use)
        {
            bool result = false;
            total = 0L;
            use = 0L;

            try
            {
                FileInfo fileInf = new FileInfo("/proc/stat");
                if (fileInf.Exists)
                {
                    using (FileStream fStream = fileInf.Open(FileMode.Open, FileAccess.Read))
                    {
                        using (StreamReader reader = new StreamReader(fStream))
                        {
                            // The first line is the aggregate "cpu" line, whose label is followed
                            // by two spaces, so Split(' ') leaves an empty entry at index 1 and
                            // the counters start at index 2.
                            string singleLine = reader.ReadLine();
                            string[] splitLine = singleLine.Split(' ');

                            long user, nice, system, idle, iowait, irq, softirq;
                            user = Convert.ToInt64(splitLine[2]);
                            nice = Convert.ToInt64(splitLine[3]);
                            system = Convert.ToInt64(splitLine[4]);
                            idle = Convert.ToInt64(splitLine[5]);
                            iowait = Convert.ToInt64(splitLine[6]);
                            irq = Convert.ToInt64(splitLine[7]);
                            softirq = Convert.ToInt64(splitLine[8]);

                            // The counters are cumulative since boot, so a load ratio needs the
                            // differences between two calls. Busy time is the total minus idle and
                            // iowait. For example, user 100, nice 0, system 50, idle 800, iowait
                            // 20, irq 5 and softirq 25 give total 1000 and use 180.
                            total = user + nice + system + idle + iowait + irq + softirq;
                            use = user + nice + system + irq + softirq;

                            result = true;
                        }
                    }
                }
            }
            catch (global::System.Exception e)
            {
                // Any exception is logged and swallowed. Because total and use are assigned only
                // after every conversion succeeds, a failure leaves both at zero.
                FSLogger.Error(e, "GetCpuUsage");
            }

            return result;
        }
    }
}
