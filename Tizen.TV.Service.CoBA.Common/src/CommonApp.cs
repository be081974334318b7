/*
 * Answers whether an application is in the foreground, running or installed by querying the Tizen
 * application manager; each query turns exceptions into false after logging them. Foreground
 * checks share static state: a cached recent-applications list and the last app confirmed in the
 * foreground. Both are refreshed once the time since checkTime exceeds 100000 units of
 * FSLogger.CurrentTime. IsForeground is the entry point, and it restarts that window only after
 * _IsForeground has run against the old checkTime.
 */
using System.Collections.Generic;
using System.Linq;

// Application
using Tizen.Applications;

namespace Tizen.TV.Service.CoBA.Common
{
    public sealed class CommonApp
    {

        /// <summary>
        /// check if the application is in foreground.
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>

        private static string foregroundApp = "";
        /// <summary>
        /// It starts at zero, so the first call refreshes as soon as the clock value exceeds
        /// 100000.
        /// </summary>
        private static long checkTime = 0;
        /// <summary>
        /// The lock on autolock is held both when this list is replaced and when it is searched.
        /// </summary>
        private static IEnumerable<RecentApplicationInfo> recentApplicationsInfo = null;
        private static object autolock = new object();

        /// <summary>
        /// The cache window restarts only when the recent-app list has been fetched again, so
        /// regular polling still lets the list and foregroundApp be refreshed.
        /// </summary>
        public static bool IsForeground(string appId)
        {
            // refresh is computed before _IsForeground runs, and checkTime moves only afterwards.
            // Inside that call the old timestamp still marks the window as expired, so the cached
            // foregroundApp is cleared. checkTime moves whenever refresh is true, even if the
            // fetch returned null or threw.
            bool refresh = FSLogger.CurrentTime() - checkTime > 100000;
            bool ret = _IsForeground(appId);
            if (refresh)
            {
                checkTime = FSLogger.CurrentTime();
            }
            return ret;
        }
        private static bool _IsForeground(string appId)
        {
            // On expiry the recent list is fetched again. A null list ends the call with false,
            // while an exception is only logged and the previous list stays in use.
            if (FSLogger.CurrentTime() - checkTime > 100000)
            {
                using (CheckTime nCheckTime = new CheckTime("GetRecentApplication"))
                {
                    lock (autolock)
                    {
                        try
                        {
                            recentApplicationsInfo = ApplicationManager.GetRecentApplications();
                            if (recentApplicationsInfo == null)
                            {
                                FSLogger.Debug("GetRecentApplications is null", "_IsForeground");
                                return false;
                            }
                            foreach (var data in recentApplicationsInfo)
                            {
                                FSLogger.Debug("   Check Foreground : " + data.ApplicationId, "_IsForeground");
                            }
                        }
                        catch (global::System.Exception ex)
                        {
                            FSLogger.Error(ex, "_IsForeground");
                        }
                    }
                }
            }

            // Example: with checkTime 250000 and now 300000, the difference is 50000, so a cached
            // foregroundApp answers by plain comparison. At a difference of exactly 100000,
            // neither the refresh nor this branch applies, and foregroundApp is cleared.
            if (FSLogger.CurrentTime() - checkTime < 100000)
            {
                if (!string.IsNullOrEmpty(foregroundApp))
                {
                    bool ret = (foregroundApp == appId);
                    FSLogger.Debug($" IsForeground App:{foregroundApp}, currentApp:{appId}, ret:{ret}", "_IsForeground");
                    return ret;
                }
            }
            else
            {
                foregroundApp = "";
            }

            lock (autolock)
            {
                // An app that is absent from the recent list is reported as not in the foreground,
                // and no running context is created for it.
                ApplicationInfo appInfo = recentApplicationsInfo?.FirstOrDefault(data => data.ApplicationId.Equals(appId));
                if (appInfo == null)
                {
                    FSLogger.Debug(" App /" + appId + "/ is not found in RecentApp", "_IsForeground");
                    return false;
                }
            }

            try
            {
                using (CheckTime nCheckTime = new CheckTime("IsForeground", true))
                {
                    // Only a confirmed Foreground state is cached in foregroundApp. Any other
                    // state, or an exception while creating or reading the context, gives false
                    // and leaves the cache unchanged.
                    using (ApplicationRunningContext appContext = new ApplicationRunningContext(appId))
                    {
                        FSLogger.Debug($"##IsForeground : {appId} {appContext.State}", "_IsForeground");
                        if (appContext.State == ApplicationRunningContext.AppState.Foreground)
                        {
                            foregroundApp = appId;
                            return true;
                        }
                    }
                }
            }
            catch (global::System.Exception e)
            {
                FSLogger.Debug("##IsForeground : " + appId + " is not running : " + e.Message, "_IsForeground");
            }

            return false;
        }

        /// <summary>
        /// check if the application is running.
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public static bool IsRunning(string appId)
        {
            // Exceptions are caught, so a bad or unknown appId yields false instead of
            // propagating. ArgumentException is logged at debug level, and anything else goes
            // through FSLogger.Exception.
            try
            {
                using (CheckDeadlock checkdl = new CheckDeadlock("IsRunning"))
                {
                    FSLogger.Debug("appId: " + appId, "IsRunning");
                    if (ApplicationManager.IsRunning(appId))
                    {
                        FSLogger.Debug("[" + appId + "] is already running!", "IsRunning");
                        return true;
                    }
                }
            }
            catch (global::System.ArgumentException e)
            {
                FSLogger.Debug($"ArgumentException: {e}", "IsRunning");
            }
            catch (global::System.Exception e)
            {
                FSLogger.Exception(e, "IsRunning");
            }

            return false;
        }

        /// <summary>
        /// check if the application is installed.
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public static bool IsInstalled(string appId)
        {
            bool installed = false;

            try
            {
                using (CheckDeadlock checkdl = new CheckDeadlock("IsInstalled"))
                {
                    // A null result or any exception counts as not installed, and the outcome is
                    // logged at info level in every case.
                    ApplicationInfo info = ApplicationManager.GetInstalledApplication(appId);
                    if (info != null)
                    {
                        installed = true;
                    }
                }
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error($"Exception: {e}", "IsInstalled");
            }

            FSLogger.Info($"  [{appId}] - Installed:{installed}", "IsInstalled");
            return installed;
        }
    }
}
