/*
 * Hooks the runtime's AppDomain.UnhandledException event through reflection, so that an exception
 * escaping the application is logged under a configurable tag, and an environment variable can
 * optionally be set first. The parameterless Initialize checks the platform privilege and then
 * calls Initialize(tag, ignoreCoredump). That overload stores both settings in static properties
 * before subscribing Proxy, because Proxy reads them when the event fires. If subscribing fails,
 * the error chain is logged at debug level and no handler is registered.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Tizen.TV.Application.Utility
{
    public sealed class GlobalExceptionHandler
    {
        private const string platformPrivilege = "http://tizen.org/privilege/internal/default/platform";

        /// <summary>
        /// Log tag used by every log call in this class; it is null until Initialize assigns it.
        /// </summary>
        public static string Tag { get; set; }
        /// <summary>
        /// Read by Proxy on each unhandled exception to decide whether to set
        /// DOTNET_IGNORE_COREDUMP before logging.
        /// </summary>
        public static bool IgnoreCoredump { get; set; }

        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        /// <summary>
        /// Current AppDomain instance obtained by reflection; it is the target on which the event's
        /// add accessor is invoked.
        /// </summary>
        private static object appdomain = null;

        public static void Initialize()
        {
            // The parameterless overload is the only one gated by the privilege; it throws
            // UnauthorizedAccessException before any state is set.
            if (!PrivilegeUtil.IsAllowedStatic(platformPrivilege))
            {
                throw new UnauthorizedAccessException("Platform level signing is required");
            }

            Initialize("DOTNET_LAUNCHER", true);
        }

        public static void Initialize(string tag, bool ignoreCoredump)
        {
            Tag = tag;
            IgnoreCoredump = ignoreCoredump;

            try
            {
                // AppDomain is reached by name through reflection. If the type, property or event
                // cannot be found, the null result makes a later call throw, and the catch below
                // logs the failure.
                TypeInfo adTypeInfo = (Type.GetType("System.AppDomain")).GetTypeInfo();
                PropertyInfo adProp = adTypeInfo.GetProperty("CurrentDomain", BindingFlags.Public | BindingFlags.Static);
                EventInfo unhandledException = adTypeInfo.GetDeclaredEvent("UnhandledException");

                appdomain = adProp.GetValue(null,null);
                MethodInfo proxyMethodInfo = typeof(GlobalExceptionHandler).GetTypeInfo().GetDeclaredMethod("Proxy");
                // CreateDelegate binds Proxy's (object, object) signature to the event's handler
                // type, since object parameters can accept the reference-type sender and event
                // args.
                Delegate exceptionEventDelegator = proxyMethodInfo.CreateDelegate(unhandledException.EventHandlerType);

                MethodInfo eventAddMethod = unhandledException.GetAddMethod(true);
                // Invoking the add accessor on appdomain is the reflective form of subscribing
                // Proxy to UnhandledException.
                eventAddMethod.Invoke(appdomain, new Delegate[] { exceptionEventDelegator });
            }
            catch (Exception e)
            {
                // Walks the InnerException chain so that a wrapped reflection error, such as a
                // TargetInvocationException, also logs its cause.
                Exception ie = e;
                while (ie != null)
                {
                    Log.Debug(Tag, ie.ToString());
                    ie = ie.InnerException;
                }
            }
        }

        /// <summary>
        /// Logs ex at error level and then each inner exception in turn; a null argument logs
        /// nothing.
        /// </summary>
        private static void PrintException(Exception ex)
        {
            while (ex != null)
            {
                Log.Error(Tag, ex.ToString());
                ex = ex.InnerException;
            }
        }

        /// <summary>
        /// Receives the event args as object, so the exception is read through reflection on the
        /// ExceptionObject property rather than through a typed parameter.
        /// </summary>
        public static void Proxy(object sender, object args)
        {
            Log.Error(Tag, "UnhandledExceptionHandler Called");
            if (IgnoreCoredump)
            {
                // The overwrite argument of 1 replaces any value the variable already has.
                setenv("DOTNET_IGNORE_COREDUMP", "1", 1);
            }

            Exception exceptionObject = null;

            try
            {
                // Tries the namespace-qualified type name first and then the bare name. If both
                // lookups return null, an exception is thrown so that the catch logs it.
                Type exceptionEvnetArgs = Type.GetType("System.UnhandledExceptionEventArgs");
                if (exceptionEvnetArgs == null)
                {
                    exceptionEvnetArgs = Type.GetType("UnhandledExceptionEventArgs");
                }

                if (exceptionEvnetArgs == null)
                {
                    Log.Error(Tag, "ExceptionArgs is null");
                    throw new Exception("Error!!!");
                }
                TypeInfo exeoceptionEvnetArgsTypeInfo = exceptionEvnetArgs.GetTypeInfo();
                PropertyInfo exceptionObjectProp = exeoceptionEvnetArgsTypeInfo.GetProperty("ExceptionObject");
                // ExceptionObject is declared as object; if the thrown object is not an Exception,
                // this cast throws and the catch logs that cast failure instead.
                exceptionObject = (Exception)exceptionObjectProp.GetValue(args);
                Log.Error(Tag, "Exception = " + exceptionObject);

                PrintException(exceptionObject);
            }
            catch(Exception e)
            {
                // Errors raised while extracting the exception are logged through the same chain
                // walker rather than rethrown from inside the handler.
                PrintException(e);
            }
        }
    }
}
