/*
 * Registers itself with FSLogger as an exception-log source. In develop mode it reports a rough
 * CPU speed figure and the CPU times of the process and each of its threads.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Tizen.TV.Service.CoBA.Common
{
	internal class PerformanceInfo : FSLogger.IExceptionLog
	{
		public PerformanceInfo()
		{
			FSLogger.RegisterException(this);
		}
		~PerformanceInfo()
		{
			FSLogger.UnregisterException(this);
		}

		public string DebugInfo(ref StreamWriter writer)
		{
			if (FSSystemProperty.IsDevelopMode == false) return "";

			Stopwatch sw = Stopwatch.StartNew();

			string ret = "";

			// Five samples, each counting empty loop passes during 10000 CurrentTime units. Lower
			// counts mean the CPU was busier or slower at that moment.
			for (int i = 1; i <= 5; i++)
			{
				long cur = FSLogger.CurrentTime();
				long count = 0;
				do
				{
					count++;
				} while (FSLogger.CurrentTime() - cur < 10000);

				ret += String.Format("PERF: count: {0} / 10 ms\n", count);
			}

			try
			{
				ProcessThreadCollection threads = Process.GetCurrentProcess().Threads;
				ret += String.Format("PID:{0}, TotalProcessorTime:{1}, UserProcessorTime:{2}",
										Process.GetCurrentProcess().Id,
										Process.GetCurrentProcess().TotalProcessorTime.TotalMilliseconds,
										Process.GetCurrentProcess().UserProcessorTime.TotalMilliseconds);
				foreach (ProcessThread pt in threads)
				{
					// If one thread cannot be read, for example because it has exited, only that
					// thread is skipped.
					try
					{
						ret += String.Format("TID:{0}, State:{1}, TotalProcessorTime:{2}, UserProcessorTime:{3}\n",
											pt.Id, pt.ThreadState, pt.TotalProcessorTime.TotalMilliseconds, pt.UserProcessorTime.TotalMilliseconds);
					}
					catch (Exception)
					{
					}
				}
			}
			catch (Exception err)
			{
				FSLogger.Error("MESSAGE:" + err.Message);
			}
			return ret;
		}
	}
}
