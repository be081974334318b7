using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Common
{
    /// <summary>
    /// Adds the apps that ended lately and the device's /proc figures to crash reports, and removes
    /// report files left half written (TEMP_*) by an earlier run.
    /// </summary>
    internal class SystemInfo : IExceptionLog
    {
        private List<string> listTerminatedApp = new List<string>();
        private List<string> listDelFiles = new List<string>();
        private Semaphore sem = new Semaphore(0, 50);

        public SystemInfo()
        {
            Logger.RegisterException(this);

            Thread th = new Thread(new ParameterizedThreadStart((unused) => { m_Main(); }));
            th.Start();
        }

        ~SystemInfo()
        {
            Finish();
        }

        /// <summary>
        /// Wakes the three waits of the worker at once and stops listening.
        /// </summary>
        public void Finish()
        {
            sem.Release();
            sem.Release();
            sem.Release();

            ApplicationManager.ApplicationTerminated -= TerminateHandler;
            Logger.UnregisterException(this);
        }

        private void m_Main()
        {
            FSThread.SetName("SystemInfoThread");
            sem.WaitOne(10000);
            try
            {
                // Files are only noted here and deleted a minute later, which leaves time for
                // anything still writing them.
                foreach (string file in Directory.GetFiles(Logger.SSM_PATH, "TEMP_*"))
                {
                    listDelFiles.Add(file);
                }
            }
            catch (Exception err)
            {
                Logger.Error("MESSAGE:" + err.Message);
            }
            sem.WaitOne(20000);

            ApplicationManager.ApplicationTerminated += TerminateHandler;

            sem.WaitOne(60000);
            try
            {
                foreach (string file in listDelFiles)
                {
                    FileInfo fi = new FileInfo(file);
                    if (fi.Exists)
                    {
                        Logger.Debug("Remove file : " + file);
                        fi.Delete();
                    }
                }
            }
            catch (Exception err)
            {
                Logger.Error("MESSAGE:" + err.Message);
            }
        }

        private void TerminateHandler(object sender, ApplicationEventArgs arg)
        {
            // Keeps the 50 newest records.
            listTerminatedApp.Add(string.Format("Terminate:{0}:AppId:{1}", Logger.CurrentTime(), arg.ApplicationId));
            if (listTerminatedApp.Count > 50)
            {
                listTerminatedApp.RemoveAt(0);
            }
        }

        public string DebugInfo()
        {
            if (SystemProperty.IsDevelopMode == false)
            {
                return "";
            }

            string ret = "";
            foreach (string item in listTerminatedApp)
            {
                ret += item + "\n";
            }

            foreach (string file in new string[] { "/proc/uptime", "/proc/cpuinfo", "/proc/meminfo" })
            {
                try
                {
                    ret += "[" + file + "]\n" + File.ReadAllText(file);
                }
                catch (Exception)
                {
                }
            }
            return ret;
        }
    }
}
