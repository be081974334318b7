/*
 * Starts and stops process-wide diagnostics: DEBUG-only memory tracing and a global handler for
 * unhandled exceptions, plus a fixed shutdown sequence. GlobalExceptionHandler hooks the current
 * AppDomain's UnhandledException event, logs the exception with its inner chain, and passes it to
 * each handler added through Register. FSDebug also binds native functions from
 * libdotnet_plugin.so that are used to look up a thread by its managed ID.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Tizen.Applications;

namespace Tizen.TV.Service.CoBA.Common
{
    public class FSDebug
    {

        [DllImport("libdotnet_plugin.so")]
        private static extern int lldb_sos_get_thread_list(int[] outNativeTids, int[] outManagedTids, int count);

        [DllImport("/usr/lib/libdotnet_plugin.so")]
        private static extern void lldb_sos_dump_manage_threads_by_tid(string dumpFileName, int[] ids, int count);

        /// <summary>
        /// Because of the Conditional attribute, calls to Initialize are dropped from callers
        /// compiled without DEBUG. Register still installs the global handler on its own.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Initialize()
        {
            Singleton<TraceMemory>.GetInstance();
            GlobalExceptionHandler.Initialize();
        }

        /// <summary>
        /// Stops the thread watchdog, then the memory tracer, then the logger, and finally
        /// FSLazyThread.
        /// </summary>
        public static void Finish()
        {
            FSThreadWatchdog.GetInstance().Finish();
            Singleton<TraceMemory>.GetInstance().Finish();
            FSLogger.Finish();
            FSLazyThread.Finish();
        }

        public static string CallstackByManagedTid(int managedTid, bool full = false)
        {
            try
            {
                FSLogger.Error($"CallstackByManagedTid start managedTid: {managedTid}, full: {full}", "CallstackByManagedTid");

                // Both arrays hold 100 slots, and that length is passed to the native call as the
                // capacity.
                int[] outNativeThread = new int[100];
                int[] outManagedThread = new int[100];

                int count = lldb_sos_get_thread_list(outNativeThread, outManagedThread, outManagedThread.Length);

                int index = 0;
                // Scans the parallel arrays and stops at the first slot whose managed ID matches,
                // passing the native ID from the same slot to Callstack.
                foreach (var buff in outNativeThread)
                {
                    if (managedTid == outManagedThread[index])
                    {
                        return Callstack(outNativeThread[index], full);
                    }
                    index++;
                }
                FSLogger.Error($"CallstackByManagedTid end managedTid: {managedTid}, full: {full}", "CallstackByManagedTid");
            }
            catch (Exception)
            {
            }

            // Any exception, such as a failure to load the native library, is swallowed and ends
            // at this message, the same as when no slot matches.
            return $"Can't find managedTid {managedTid}";
        }

        /// <summary>
        /// Returns an empty string for any tid and flag, so a matching thread in
        /// CallstackByManagedTid yields "".
        /// </summary>
        public static string Callstack(int tid, bool full = false)
        {
            return "";
        }
    }

    public sealed class GlobalExceptionHandler
    {
        /// <summary>
        /// eventList is created lazily by Register. appdomain is non-null only after Initialize has
        /// subscribed successfully.
        /// </summary>
        static List<ExceptionHandler> eventList = null;
        static object appdomain = null;

        public delegate void ExceptionHandler(object sender, Exception ex);

        public static void Initialize()
        {
            using (new CheckTime("Initialize"))
            {
                try
                {
                    // If subscribing throws, each exception in the inner chain is logged and
                    // appdomain stays null, so a later Register tries Initialize again.
                    // TizenSynchronizationContext is initialized either way.
                    AppDomain.CurrentDomain.UnhandledException += Proxy;
                    appdomain = AppDomain.CurrentDomain;
                }
                catch (Exception e)
                {
                    for (Exception exex = e; exex != null; exex = exex.InnerException)
                    {
                        Log.Debug("CSFS", exex.ToString());
                    }
                }
            }

            TizenSynchronizationContext.Initialize();
        }

        /// <summary>
        /// Handlers are appended in call order and run in that order, and adding the same delegate
        /// twice makes it run twice.
        /// </summary>
        public static void Register(ExceptionHandler handler)
        {
            if (appdomain == null)
            {
                Initialize();
            }

            if (eventList == null)
            {
                eventList = new List<ExceptionHandler>();
            }

            eventList.Add(handler);
            Log.Debug("CSFS", "Register Exception Handler!");
        }

        private static void PrintException(Exception ex)
        {
            while (ex != null)
            {
                Log.Error("CSFS", ex.ToString());
                ex = ex.InnerException;
            }
        }

        /// <summary>
        /// Logs the event to the console, FSLogger and the Tizen log, extracts the exception, and
        /// passes it to each non-null registered handler.
        /// </summary>
        static void Proxy(object sender, UnhandledExceptionEventArgs args)
        {
            global::System.Console.WriteLine("CSFS: UnhandledExceptionHandler Called");
            FSLogger.Debug("CSFS: UnhandledExceptionHandler Called");
            Log.Error("CSFS", "UnhandledExceptionHandler Called");

            Exception exe = null;
            try
            {
                // If both type lookups fail, the thrown exception is caught below and exe stays
                // null, but the handlers are still called.
                Type argtype = Type.GetType("System.UnhandledExceptionEventArgs");
                if (argtype == null)
                {
                    argtype = Type.GetType(nameof(UnhandledExceptionEventArgs));
                }

                if (argtype == null)
                {
                    Log.Error("CSFS", "ExceptionArgs is null");
                    throw new Exception("Error!!!");
                }
                // ExceptionObject need not be an Exception; in that case exe is null and the
                // handlers receive null.
                exe = args.ExceptionObject as Exception;
                Log.Error(FSLogger.TAG, "Exception = " + exe);
                FSLogger.Exception(exe);
                PrintException(exe);
            }
            catch (Exception e)
            {
                PrintException(e);
            }

            if (eventList != null)
            {
                foreach (var handler in eventList)
                {
                    if (handler != null)
                    {
                        // Each handler runs in its own try, so a throwing handler is logged and
                        // the remaining ones still run.
                        try
                        {
                            handler(sender, exe);
                        }
                        catch (Exception e)
                        {
                            PrintException(e);
                        }
                    }
                }
            }
        }
    }
}
