/*
 * Sets up a debug-only hook that routes the process's unhandled exceptions to logging and to
 * handlers registered at run time. Initialize finds AppDomain.CurrentDomain and its
 * UnhandledException event by reflection and subscribes Proxy to it. Proxy then extracts the
 * exception from the event args, logs it with every inner exception, and passes it to each handler
 * added through Register. The static appdomain and eventList fields carry this state between the
 * three.
 */
using System.Diagnostics;
using System.Reflection;

namespace org.tizen.mycontents
{
    public class Debug
    {
        /// <summary>
        /// Because of Conditional, calls to ForDevelop are removed from callers compiled without
        /// the DEBUG symbol, so memory tracing and the global handler are only set up in debug
        /// builds.
        /// </summary>
        [Conditional("DEBUG")]
        public static void ForDevelop()
        {
            TraceMemory.GetInstance();
            GlobalExceptionHandler.Initialize();
        }
    }

    public sealed class GlobalExceptionHandler
    {
        public delegate void ExceptionHandler(object sender, System.Exception ex);
        /// <summary>
        /// Created lazily by Register and null until the first registration; Proxy checks for that.
        /// </summary>
        static System.Collections.Generic.List<ExceptionHandler> eventList = null;
        /// <summary>
        /// Register treats null here as "Initialize has not run yet". It is set as soon as
        /// CurrentDomain is read, even if the subscription later fails.
        /// </summary>
        static object appdomain = null;

        public static void Initialize()
        {
            try
            {
                // If any reflection lookup yields null, the next member access throws, the catch
                // below logs it, and no handler is attached.
                System.Reflection.TypeInfo appDomainInfo = System.Type.GetType("System.AppDomain").GetTypeInfo();
                System.Reflection.PropertyInfo currentDomainInfo = appDomainInfo.GetProperty("CurrentDomain", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                System.Reflection.EventInfo unhandledException = appDomainInfo.GetDeclaredEvent("UnhandledException");

                appdomain = currentDomainInfo.GetValue(null, null);

                System.Reflection.MethodInfo handlerInfo = typeof(GlobalExceptionHandler).GetTypeInfo().GetDeclaredMethod("Proxy");
                if (handlerInfo == null || unhandledException == null)
                {
                    throw new System.Exception("handlerInfo or unhandledException is null");
                }
                // Binds the static Proxy(object, object) to the event's delegate type. This works
                // because the event's sender and args parameters are reference types and can be
                // passed as object.
                System.Delegate handler = handlerInfo.CreateDelegate(unhandledException.EventHandlerType);
                System.Reflection.MethodInfo addHandler = unhandledException.GetAddMethod(true);
                // Calling the add accessor directly has the same effect as +=. The true argument
                // lets GetAddMethod also return a non-public accessor.
                addHandler.Invoke(appdomain, new object[] { handler });
            }
            catch (System.Exception e)
            {
                // Logs the whole inner-exception chain at debug level and does not rethrow, so a
                // failed hook-up never stops startup.
                for (System.Exception exp = e; exp != null; exp = exp.InnerException)
                {
                    Tizen.Log.Debug("MyContents", exp.ToString());
                }
            }

            // Runs whether or not the hook-up succeeded.
            Tizen.Applications.TizenSynchronizationContext.Initialize();
        }

        public static void Register(ExceptionHandler handler)
        {
            if (appdomain == null)
            {
                // If ForDevelop never ran, for example in a non-DEBUG build, registering a handler
                // hooks the event on first use.
                Initialize();
            }
            if (eventList == null)
            {
                eventList = new System.Collections.Generic.List<ExceptionHandler>();
            }
            // Duplicates are not filtered: a handler added twice is called twice per exception.
            eventList.Add(handler);
            Tizen.Log.Debug("MyContents", "Register Exception Handler!");
        }

        private static void PrintException(System.Exception ex)
        {
            for (System.Exception exp = ex; exp != null; exp = exp.InnerException)
            {
                Tizen.Log.Error("MyContents", exp.ToString());
            }
        }

        public static void Proxy(object sender, object args)
        {
            System.Console.WriteLine("MyContents: UnhandledExceptionHandler Called");
            Logger.E("MyContents: UnhandledExceptionHandler Called");
            Tizen.Log.Error("MyContents", "UnhandledExceptionHandler Called");

            System.Exception exception = null;
            try
            {
                // The args arrive typed as object, so ExceptionObject is read by reflection. The
                // type name is tried namespace-qualified first, then bare.
                System.Type exceptionType = System.Type.GetType("System.UnhandledExceptionEventArgs");
                if (exceptionType == null)
                {
                    exceptionType = System.Type.GetType("UnhandledExceptionEventArgs");
                }
                if (exceptionType == null)
                {
                    Tizen.Log.Error("MyContents", "ExceptionArgs is null");
                    throw new System.Exception("Error!!!");
                }

                System.Reflection.TypeInfo exceptionInfo = exceptionType.GetTypeInfo();
                System.Reflection.PropertyInfo exceptionObject = exceptionInfo.GetProperty("ExceptionObject");
                // The cast throws if ExceptionObject is not an Exception. The catch then logs that
                // error, and exception stays null.
                exception = (System.Exception)exceptionObject.GetValue(args);
                Tizen.Log.Error("MyContents", "Exception = " + exception);
                PrintException(exception);
            }
            catch (System.Exception e)
            {
                PrintException(e);
            }

            // Handlers still run when extraction failed, and then receive a null exception. A
            // handler that throws is logged and does not stop the remaining ones.
            if (eventList != null)
            {
                foreach (ExceptionHandler handler in eventList)
                {
                    if (handler != null)
                    {
                        try
                        {
                            handler(sender, exception);
                        }
                        catch (System.Exception e)
                        {
                            PrintException(e);
                        }
                    }
                }
            }
        }
    }
}
