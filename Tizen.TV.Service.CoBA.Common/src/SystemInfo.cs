/*
 * A background thread started by the constructor waits, collects TEMP_* files under SSM_PATH, then
 * subscribes to application-termination events, and later deletes the collected files. The
 * semaphore waits act as timeouts that Finish can cut short. In develop mode, DebugInfo reports
 * the recorded terminations plus selected /proc files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Tizen.Applications;

namespace Tizen.TV.Service.CoBA.Common
{
	internal class SystemInfo : FSLogger.IExceptionLog
	{
		private List<string> listTerminatedApp = new List<string>();
		/// <summary>
		/// Starts with no permits, so each WaitOne in m_Main blocks for its full timeout unless
		/// Finish releases it.
		/// </summary>
		private Semaphore sem = new Semaphore(0, 50);

		private void m_Main()
		{
			// The WaitOne timeouts are in milliseconds: 10 s before collecting, 20 s before
			// subscribing, and 60 s before deleting.
			sem.WaitOne(10000);

			try
			{
				string[] files = Directory.GetFiles(FSLogger.SSM_PATH, "TEMP_*");
				foreach (string file in files)
				{
					FileInfo fi = new FileInfo(file);
					if (fi.Exists)
					{
						listDelFiles.Add(file);
					}
				}
			}
			catch (Exception err)
			{
				FSLogger.Error("MESSAGE:" + err.Message);
			}
			sem.WaitOne(20000);

			ApplicationManager.ApplicationTerminated += new EventHandler<ApplicationTerminatedEventArgs>(TerminateHandler);

			sem.WaitOne(60000);
			try
			{
				// Only files gathered about 30 s earlier are deleted. TEMP_* files created after
				// the collection step are left alone.
				foreach (string file in listDelFiles)
				{
					FileInfo fi = new FileInfo(file);
					if (fi.Exists)
					{
						FSLogger.Debug("Remove file : " + file);
						fi.Delete();
					}
				}
			}
			catch (Exception err)
			{
				FSLogger.Error("MESSAGE:" + err.Message);
			}
		}

		private List<string> listDelFiles = new List<string>();
		public SystemInfo()
		{
			FSLogger.RegisterException(this);

			Thread th = new Thread(new ParameterizedThreadStart((unused) => { m_Main(); }));
			th.Start();
		}
		~SystemInfo()
		{
			Finish();
		}

		/// <summary>
		/// Three releases, one for each WaitOne in m_Main, so a waiting thread runs through its
		/// remaining steps without the full delays.
		/// </summary>
		public void Finish()
		{
			sem.Release();
			sem.Release();
			sem.Release();

			ApplicationManager.ApplicationTerminated -= new EventHandler<ApplicationTerminatedEventArgs>(TerminateHandler);
			FSLogger.UnregisterException(this);
		}

		void TerminateHandler(object sender, Tizen.Applications.ApplicationTerminatedEventArgs arg)
		{
			string msg = String.Format("Terminate:{0}:AppId:{1}, pid:{2}, {3}", FSLogger.CurrentTime(), arg.ApplicationRunningContext.ApplicationId,
																arg.ApplicationRunningContext.ProcessId, arg.ApplicationRunningContext.State);
			listTerminatedApp.Add(msg);
			// Keeps only the 50 most recent terminations, dropping the oldest first.
			if (listTerminatedApp.Count > 50)
			{
				listTerminatedApp.RemoveAt(0);
			}
		}

		public string DebugInfo(ref StreamWriter writer)
		{

			if (FSSystemProperty.IsDevelopMode == false) return "";

			string ret = "";
			foreach (string err in listTerminatedApp)
			{
				ret += err + "\n";
			}

			string[] list = Directory.GetFiles("/proc/", "*");
			foreach (string file in list)
			{
				// Checked first because "vd_meminfo" also contains "meminfo", which the filter
				// below would otherwise accept.
				if (file.Contains("vd_meminfo"))
				{
					continue;
				}
				if (!(file.Contains("uptime") || file.Contains("cpuinfo") ||
					file.Contains("meminfo") || file.Contains("mem_usage") || file.Contains("coredump_in_progress")))
				{
					continue;
				}
				// An unreadable /proc entry is skipped and leaves no trace in the output.
				try
				{
					using (StreamReader reader = new StreamReader(file))
					{
						string line = reader.ReadToEnd();
						ret += "[" + file + "]\n" + line;
					}
				}
				catch (Exception)
				{
				}
			}
			return ret;
		}
	}
}
