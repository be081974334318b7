/*
 * Answers three questions about another application by id: whether it is in the foreground,
 * running, or installed. Each check wraps a Tizen application API call and logs the outcome. Any
 * exception becomes a false result instead of propagating to the caller.
 */
using System;
using System.Timers;
using Tizen.Applications;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public sealed class CommonApp
    {
        public static bool IsForeground(string appId)
        {
            try
            {
                // If building the context or reading its state throws, the catch below logs the
                // app as not running and false is returned.
                ApplicationRunningContext context = new ApplicationRunningContext(appId);
                Logger.Debug(string.Format("##IsForeground : {0} {1}", appId, context.State));
                if (context.State == ApplicationRunningContext.AppState.Foreground)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Debug(string.Format("##IsForeground : {0} is not running : {1}", appId, ex.Message));
            }

            return false;
        }

        public static bool IsRunning(string appId)
        {
            try
            {
                Logger.Debug("appId: " + appId);
                if (ApplicationManager.IsRunning(appId))
                {
                    Logger.Debug(string.Format("[{0}] is already running!", appId));
                    return true;
                }
            }
            catch (ArgumentException ae)
            {
                // An ArgumentException is logged only at debug level, unlike other exceptions, and
                // the method still returns false.
                Logger.Debug("ArgumentException: " + ae);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            return false;
        }

        public static bool IsInstalled(string appId)
        {
            bool flag = false;
            try
            {
                var applicationInfo = ApplicationManager.GetInstalledApplication(appId);
                // A non-null info marks the app installed. A lookup that throws leaves flag false,
                // and the result is logged either way.
                if (applicationInfo != null)
                {
                    flag = true;
                }
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("Exception: {0}", e));
            }
            Logger.Info(string.Format("  [{0}] - Installed:{1}", appId, flag));
            return flag;
        }
    };
}
