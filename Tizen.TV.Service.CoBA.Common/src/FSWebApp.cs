/*
 * Static helpers that answer questions about a downloadable web app by looking up its record in
 * one shared AppDB, keyed by the store id the caller passes in. Each query reads a single
 * DownloadableApp property and turns any exception into a logged default result (false, "" or
 * null), so callers never see a throw. AddToHome combines GetAppInfoByStoreIdOrAppId with
 * GetWasIcon, preferring square icons and falling back to launcher icons when the square file is
 * absent on disk. Uninstall passes the store id to a new AppManager, with installNotify as a
 * callback that discards every notification.
 */
using Tizen.TV.DownloadableApplications;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Wrapper class for AppInstallator.
    /// </summary>
    public sealed class FSWebApp
    {
        /// <summary>
        /// A single AppDB is created when the type is initialized and is shared by every static
        /// method here, so all lookups go through this one instance.
        /// </summary>
        private static AppDB appDB = new AppDB();

        /// <summary>
        /// Check if the application is installed in USB.
        /// </summary>
        /// <param name="storedId">Widget's store id</param>
        /// <returns>bool</returns>
        public static bool IsUSBApp(string storedId)
        {
            // The CheckTime scope is labelled with the store id and is disposed however the block
            // exits, including the returns inside the try.
            using (var mon = new CheckTime($"IsUSBApp[{storedId}]"))
            {
                try
                {
                    DownloadableApp downloadAbleApp = appDB.GetDownloadableApp(storedId);
                    FSLogger.Debug("storedId:" + storedId + ", IsUSBApp: " + downloadAbleApp.IsUSBApp);
                    return downloadAbleApp.IsUSBApp;
                }
                catch (DownLoadableAppException e)
                {
                    // A DownLoadableAppException is logged at debug level only and reported as
                    // false, so the app is treated as not on USB. A null record would instead
                    // throw NullReferenceException, which the general catch below handles.
                    FSLogger.Debug("MESSAGE:" + e.Message);
                    return false;
                }
                catch (global::System.Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
            // Reached only after the general catch has logged the exception.
            return false;
        }

        /// <summary>
        /// Check if the application is being installed.
        /// </summary>
        /// <param name="storedId">Widget's store id</param>
        /// <returns>bool</returns>
        public static bool IsLocked(string storedId)
        {
            using (var mon = new CheckTime($"IsLocked[{storedId}]"))
            {
                try
                {
                    DownloadableApp downloadAbleApp = appDB.GetDownloadableApp(storedId);
                    FSLogger.Debug("storedId:" + storedId + ", IsLocked: " + downloadAbleApp.IsLocked);
                    return downloadAbleApp.IsLocked;
                }
                catch (DownLoadableAppException e)
                {
                    FSLogger.Debug("MESSAGE:" + e.Message);
                    // As in IsUSBApp, a lookup failure reads as "not being installed".
                    return false;
                }
                catch (global::System.Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
            return false;
        }

        /// <summary>
        /// Check if the application can be uninstalled.
        /// </summary>
        /// <param name="storedId">Widget's store id</param>
        /// <returns>bool</returns>
        public static bool IsNeedToUninstall(string storedId)
        {
            // Unlike the two checks above, this one has no CheckTime scope. Both catches fall
            // through to the final return false.
            try
            {
                DownloadableApp downloadAbleApp = appDB.GetDownloadableApp(storedId);
                FSLogger.Debug("storedId:" + storedId + ", IsNeedUninstall: " + downloadAbleApp.IsNeedUninstall);
                return downloadAbleApp.IsNeedUninstall;
            }
            catch (DownLoadableAppException e)
            {
                FSLogger.Debug("MESSAGE:" + e.Message);
            }
            catch (global::System.Exception e)
            {
                FSLogger.Exception(e);
            }

            return false;
        }

        /// <summary>
        /// Get title of the application.
        /// </summary>
        /// <param name="storedId">Widget's store id</param>
        /// <returns>string</returns>
        public static string Title(string storedId)
        {
            try
            {
                DownloadableApp downloadAbleApp = appDB.GetDownloadableApp(storedId);
                FSLogger.Debug("storedId:" + storedId + ", Title:" + downloadAbleApp.Title);
                return downloadAbleApp.Title;
            }
            catch (DownLoadableAppException e)
            {
                FSLogger.Debug("MESSAGE:" + e.Message);
            }
            catch (global::System.Exception e)
            {
                FSLogger.Exception(e);
            }

            // Failure yields an empty string rather than null, so callers cannot tell a failed
            // lookup from an empty title.
            return "";
        }

        /// <summary>
        /// Uninstall application.
        /// </summary>
        /// <param name="storedId">Widget's store id</param>
        public static void Uninstall(string storedId)
        {
            try
            {
                FSLogger.Debug("storedId: " + storedId);
                // A new AppManager and InstallControl are built on each call. Nothing about the
                // outcome is returned to the caller.
                AppManager appManager = new AppManager();
                InstallControl installInfo = new InstallControl(storedId);
                // installNotify has an empty body, so progress and error codes from the uninstall
                // are dropped.
                appManager.Uninstall(installInfo, installNotify);
            }
            catch (DownLoadableAppException e)
            {
                FSLogger.Debug("MESSAGE:" + e.Message);
            }
            catch (global::System.Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Check if the application exists.
        /// </summary>
        /// <param name="storedId">Widget's store id</param>
        /// <returns>bool</returns>
        public static bool CheckExistApp(string storedId)
        {
            try
            {
                string appId = appDB.GetAppId(storedId);
                FSLogger.Debug("storedId: " + storedId + "/appId: " + appId);
                // A null or empty app id is taken to mean the store id has no installed app.
                if (string.IsNullOrEmpty(appId))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (DownLoadableAppException e)
            {
                FSLogger.Debug("Exception:" + e.Message);
                return false;
            }
            catch (global::System.Exception e)
            {
                FSLogger.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Callback matching AppManager's notification signature; it ignores all of its arguments.
        /// </summary>
        private static void installNotify(
            string storeId,
            AppManager.CallBackEventType type,
            int progress,
            AppManager.ErrorCodeEnum errorcode,
            global::System.IntPtr userData)
        {
        }

        /// <summary>
        /// WasIconType is a enum class.
        /// [WasLauncherNormalSize]
        /// [WasLauncherFocusedSize]
        /// [WasAcceleratorNormalSize]
        /// [SquareIconNormalSize]
        /// [SquareIconFocusedSize]
        /// </summary>
        public enum WasIconType
        {
            /// <summary>
            /// Each member selects a fixed file name in GetWasIcon, e.g. WasLauncherNormalSize
            /// becomes "167x94.png".
            /// </summary>
            WasLauncherNormalSize,
            WasLauncherFocusedSize,
            WasAcceleratorNormalSize,
            SquareIconNormalSize,
            SquareIconFocusedSize,
        }

        /// <summary>
        /// Get application information by store ID or app ID.
        /// </summary>
        /// <param name="storeId">Widget's store id</param>
        /// <returns>DownloadableApp</returns>
        public static DownloadableApp GetAppInfoByStoreIdOrAppId(string storeId)
        {
            try
            {
                // The argument is passed unchanged to GetDownloadableApp. The method returns null
                // on any failure, and AddToHome depends on that.
                var downloadableApp = appDB.GetDownloadableApp(storeId);
                FSLogger.Debug("AppId:" + downloadableApp.AppId + ", storedId:" + storeId);
                return downloadableApp;
            }
            catch (DownLoadableAppException e)
            {
                FSLogger.Debug("Exception:" + e.Message);
            }
            catch (global::System.Exception e)
            {
                FSLogger.Exception(e);
            }

            return null;
        }

        /// <summary>
        /// Get icon path per icon type.
        /// </summary>
        /// <param name="wasAppInfo">Application information</param>
        /// <param name="type">Widget's IconType</param>
        /// <returns>string</returns>
        // wasAppInfo에서 iconType에 맞는 아이콘 경로를 리턴한다.
        public static string GetWasIcon(DownloadableApp wasAppInfo, WasIconType type)
        {
            // The path stays "" when wasAppInfo is null or FirstscreenIconDir is null or empty.
            string path = "";

            FSLogger.Debug("GetWasIcon 1");
            if (wasAppInfo != null)
            {
                FSLogger.Debug("GetWasIcon 2");
                if (wasAppInfo.FirstscreenIconDir != null && wasAppInfo.FirstscreenIconDir.Length > 0)
                {
                    FSLogger.Debug(string.Format("GetWasIcon:{0}", type));
                    switch (type)
                    {
                        case WasIconType.WasLauncherNormalSize:
                            // No separator is inserted, so a directory "/a/icons/" gives
                            // "/a/icons/167x94.png", while a directory without a trailing '/'
                            // gives "/a/icons167x94.png".
                            path = wasAppInfo.FirstscreenIconDir + "167x94.png";
                            break;
                        case WasIconType.WasLauncherFocusedSize:
                            path = wasAppInfo.FirstscreenIconDir + "245x138.png";
                            break;
                        case WasIconType.WasAcceleratorNormalSize:
                            path = wasAppInfo.FirstscreenIconDir + "250x250.png";
                            break;
                        case WasIconType.SquareIconNormalSize:
                            path = wasAppInfo.FirstscreenIconDir + "94x94.png";
                            break;
                        case WasIconType.SquareIconFocusedSize:
                            path = wasAppInfo.FirstscreenIconDir + "138x138.png";
                            break;
                        default:
                            // Reached only for a WasIconType value outside the five named members,
                            // such as a cast integer. It falls back to FirstscreenIconPath.
                            path = (wasAppInfo != null && wasAppInfo.FirstscreenIconPath != null) ? wasAppInfo.FirstscreenIconPath : "";
                            break;
                    }
                }
            }

            FSLogger.Debug("GetWasIcon : Path:" + path);
            return path;
        }

        /// <summary>
        /// Every return path assigns all four out parameters. True means a record was found; it
        /// does not mean the icon files exist.
        /// </summary>
        public static bool AddToHome(string storeId, out string title, out string iconPathFocus, out string iconPathUnFocus, out string type)
        {
            try
            {
                var downloadableApp = GetAppInfoByStoreIdOrAppId(storeId);
                FSLogger.Debug("AddToHome 1");
                // A null here means the lookup failed and its exception was already logged inside
                // GetAppInfoByStoreIdOrAppId.
                if (downloadableApp == null)
                {
                    title = "";
                    iconPathFocus = "";
                    iconPathUnFocus = "";
                    type = "";
                    FSLogger.Debug("downloadableApp is null! return");
                    return false;
                }

                // The 94x94 square icon is preferred; if that file is missing, the 167x94 launcher
                // icon is used. File.Exists("") is false, so an empty path also triggers the
                // fallback, which then returns "" too.
                iconPathUnFocus = GetWasIcon(downloadableApp, WasIconType.SquareIconNormalSize);
                if (!global::System.IO.File.Exists(iconPathUnFocus))
                {
                    FSLogger.Debug("iconPathUnFocus -> WasLauncherNormalSize");
                    iconPathUnFocus = GetWasIcon(downloadableApp, WasIconType.WasLauncherNormalSize);
                }

                // Same fallback for the focused icon: 138x138 square first, then 245x138 launcher.
                // The fallback path itself is not checked on disk.
                iconPathFocus = GetWasIcon(downloadableApp, WasIconType.SquareIconFocusedSize);
                if (!global::System.IO.File.Exists(iconPathFocus))
                {
                    FSLogger.Debug("iconPathFocus -> WasLauncherFocusedSize");
                    iconPathFocus = GetWasIcon(downloadableApp, WasIconType.WasLauncherFocusedSize);
                }

                title = downloadableApp.Title;
                type = downloadableApp.Type;
            }
            catch (global::System.Exception e)
            {
                // All outputs are reset here, so a failure partway through never hands back a mix
                // of real and empty values.
                title = "";
                iconPathFocus = "";
                iconPathUnFocus = "";
                type = "";
                FSLogger.Debug("MESSAGE:" + e.Message);
                return false;
            }

            FSLogger.Debug("AddToHome " + iconPathFocus + "," + iconPathUnFocus + "," + title + "," + type);
            return true;
        }
    }
}
