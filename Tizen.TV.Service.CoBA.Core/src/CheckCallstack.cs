/*
 * Debug helper that, at construction, registers as an FSLogger logger, as an exception log and as
 * a deadlock watchdog handler. Its finalizer unregisters the two logger roles. When asked for
 * debug info, it gets up to 100 managed thread ids from a native plugin and joins each thread's
 * call stack between "stack BEGIN" and "stack END" markers. In develop mode, exception-level log
 * entries are formatted with the current stack trace and sent through the event manager to appear
 * as a BPI toast popup.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using System.Runtime.InteropServices;
using System.IO;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class CheckCallstack :  FSLogger.ILogger, FSLogger.IExceptionLog,  IWatchdogHandler
    {
        /// <summary>
        /// Native entry points in the plugin library, called with ANSI strings and the cdecl
        /// convention.
        /// </summary>
        [DllImport("/usr/lib/libdotnet_plugin.so", EntryPoint = "lldb_sos_dump_manage_threads", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void lldb_sos_dump_manage_threads(String fileName);
        [DllImport("/usr/lib/libdotnet_plugin.so", EntryPoint = "lldb_sos_dump_manage_threads_by_tid", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void lldb_sos_dump_manage_threads_by_tid(string dumpFileName, int[] ids, int count);
        [DllImport("/usr/lib/libdotnet_plugin.so", EntryPoint = "lldb_sos_get_managed_thread_list", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void lldb_sos_get_managed_thread_list(int[] outDatas, int maxCount);

        public CheckCallstack()
        {
            FSLogger.RegisterLogger(this);
            FSLogger.RegisterException(this);

            CheckDeadlock.SetWatchdogEvent(this, 4);
        }
        ~CheckCallstack() {
            FSLogger.UnregisterException(this);
            FSLogger.UnregisterLogger(this);
        }

        /// <summary>
        /// Zero entries in the 100-slot buffer count as empty and are skipped. The firstIteration
        /// flag is true only for the first non-zero id. Once more than 10,000,000 CurrentTime units
        /// have passed, the loop appends "Timeout" and stops. An exception is logged, and the
        /// markers are still returned with whatever text was collected.
        /// </summary>
        private string Callstack()
        {
            string ret = "stack BEGIN\n";
            try
            {
                int[] threads = new int[100];
                lldb_sos_get_managed_thread_list(threads, 100);
                long stime = FSLogger.CurrentTime();


                bool firstIteration = true;
                foreach (int id in threads)
                {
                    
                    if (FSLogger.CurrentTime() - stime > 10 * 1000 * 1000)
                    {
                        ret += "\nTimeout\n";
                        break;
                    }
                        

                    if (id == 0)
                        continue;
                    FSLogger.Debug(String.Format("ID: {0}", id));
                    ret += FSDebug.Callstack(id, firstIteration);
                    firstIteration = false;
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error("MESSAGE:" + ex.Message);
            }
            ret += "\nstack END\n";
            return ret;
        }

        /// <summary>
        /// Returns the same text as Callstack, including its begin and end markers.
        /// </summary>
        public string DebugInfo(ref StreamWriter writer)
        {
            return Callstack();
        }
        public void OnDeadlock()
        {
            using (CheckTime c = new CheckTime("OnDeadlock"))
            {
                if(FSSystemProperty.IsDevelopMode) {
                }
            }
        }
        /// <summary>
        /// Forwards only EXCEPTION-level entries, and only in develop mode. All other levels return
        /// at once.
        /// </summary>
        public void Print(LogLevel level, string tag, string message, string member, string file, int line, int threadId, long time)
        {
            if (level != LogLevel.EXCEPTION)
                return;
            if (!FSSystemProperty.IsDevelopMode)
                return;

            // Time and thread id are right-aligned in 10-character fields. For example, time 1234
            // becomes "NS      1234".
            string str = String.Format("NS{0, 10}, T{1, 10} {2} {3} {4}", time, threadId, level.ToString(), message, FSLogger.StackTrace);
            // The string is passed through FSEventManager.Send to a handler that builds the toast
            // popup and shows it through BPI.
            FSEventManager.Send<string>((a) => BPIFactory.GetInstance().ShowToastDebugPopup(new ToastPopup(a)), str);
        }
    }
}
