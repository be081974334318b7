/*
 * Registers itself with Logger as logger and exception log, shows error log messages as debug
 * toast popups in develop mode, and builds a stack text from a file written by a native library
 * call.
 */
using System.Runtime.InteropServices;
using System.IO;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen
{
    public class CalculateCPU : ILogger, IExceptionLog
    {
		/// <summary>
		/// Native entry point; DebugInfo passes it the file path that it reads back afterwards.
		/// </summary>
		[DllImport("/usr/lib/libdotnet_plugin.so", EntryPoint = "lldb_sos_dump_manage_threads")]
		extern private static void lldb_sos_dump_manage_threads(string fileName);
        public CalculateCPU()
        {
            Logger.RegisterLogger(this);
            Logger.RegisterException(this);
        }

        /// <summary>
        /// Undoes the two registrations made by the constructor, in reverse order.
        /// </summary>
        ~CalculateCPU()
        {
            Logger.UnregisterException(this);
            Logger.UnregisterLogger(this);
        }

        public string DebugInfo()
        {
            // The text read back from the file is wrapped between "stack BEGIN" and "stack END"
            // lines.
            string ret = "stack BEGIN" + "\n";
            using (StreamWriter str = new StreamWriter("/run/user/5001/1"))
            {
                str.WriteLine("1");
            }
            // The native call must finish writing this file before the StreamReader below opens
            // it.
            lldb_sos_dump_manage_threads("/run/user/5001/stack");
            using (StreamReader stack = new StreamReader("/run/user/5001/stack"))
            {
                ret = ret + stack.ReadToEnd();
            }
            ret = ret + "\n" + "stack END" + "\n";
            return ret;
        }
        public void Print(LogLevel level, string message, string member, string file, int line, int threadId, long time)
        {
            // Only ERR messages in develop mode are shown; everything else returns silently.
            if (level != LogLevel.ERR)
                return;
            if (!SystemProperty.IsDevelopMode)
                return;
            // Time and thread id are right-aligned in 10-character fields, and the current managed
            // stack trace is appended.
            string debugMessage = string.Format("NS{0, 10}, T{1, 10} {2} {3} {4}",
                                                time, threadId, level.ToString(), message, global::System.Environment.StackTrace);

            // The popup is raised through EventManager with the message as its data, rather than
            // shown directly from this call.
            EventManager.Send<string>(delegate (string data)
            {
                BPI.GetInstance().ShowToastDebugPopup(new ToastPopup(data));
            }, debugMessage);
        }
    }
}
