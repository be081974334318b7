/*
 * Wraps lookups and actions on downloadable apps by store id through one static AppDB. The query
 * helpers return a flag, title or app record, and after logging they turn failures into false, an
 * empty string or null, so callers cannot tell a missing app from a lookup error. GetWasIcon
 * builds icon file paths from an app's first-screen icon directory. AddToHome combines those paths
 * with title and type, preferring square icons and falling back to launcher-size icons when the
 * square file is absent. Uninstall starts removal through AppManager with a callback that does
 * nothing.
 */
using System;
using System.IO;
using Tizen.Applications;
using Tizen.Network.Connection;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.SourceList;
using Tizen.TV.System;
using Tizen.TV.System.Framework.Lwipc;
using Tizen.Tv.App.FirstScreen.Common.Wrapper;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public sealed class WebApp
    {

        /// <summary>
        /// Shared by every static method and created once with the class.
        /// </summary>
        private static AppDB appDB = new AppDB();

        /// <summary>
        /// Each value selects a fixed icon file name in GetWasIcon.
        /// </summary>
        public enum EWasIconType
        {
            WasLauncherNormalSize = 0,
            WasLauncherFocusedSize,

            WasAcceleratorNormalSize,

            SquareIconNormalSize,
            SquareIconFocusedSize
        }

        public static bool IsUSBApp(string storedId)
        {
            try
            {
                DownloadableApp downloadableApp = appDB.GetDownloadableApp(storedId);
                Logger.Debug(string.Format("storedId:{0}, IsLocked: {1}", storedId, downloadableApp.IsUSBApp.ToString()));
                return downloadableApp.IsUSBApp;
            }
            catch (DownLoadableAppException e)
            {
                Logger.Debug("MESSAGE:" + e.Message);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            return false;
        }

        public static bool IsLocked(string storedId)
        {
            try
            {
                DownloadableApp downloadableApp = appDB.GetDownloadableApp(storedId);

                Logger.Debug(string.Format("storedId:{0}, IsLocked: {1}", storedId, downloadableApp.IsLocked.ToString()));

                return downloadableApp.IsLocked;
            }
            catch (DownLoadableAppException e)
            {
                Logger.Debug("MESSAGE:" + e.Message);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            return false;
        }

        public static bool IsNeedToUninstall(string storedId)
        {
            try
            {
                DownloadableApp downloadableApp = appDB.GetDownloadableApp(storedId);

                Logger.Debug(string.Format("storedId:{0}, IsNeedUninstall: {1}", storedId, downloadableApp.IsNeedUninstall.ToString()));

                return downloadableApp.IsNeedUninstall;
            }
            catch (DownLoadableAppException e)
            {
                Logger.Debug("MESSAGE:" + e.Message);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            return false;
        }

        public static string Title(string storedId)
        {
            try
            {
                DownloadableApp downloadableApp = appDB.GetDownloadableApp(storedId);

                Logger.Debug(string.Format("storedId:{0}, Title:{1}", storedId, downloadableApp.Title));

                return downloadableApp.Title;
            }
            catch (DownLoadableAppException e)
            {
                Logger.Debug("MESSAGE:" + e.Message);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            // An empty string, not null, signals a failed lookup.
            return "";
        }

        public static void Uninstall(string storedId)
        {
            try
            {
                Logger.Debug("storedId: " + storedId);

                AppManager appManager = new AppManager();
                InstallControl control = new InstallControl(storedId);
                // installNotify ignores every event, so progress and errors from the uninstall are
                // not reported to the caller.
                appManager.Uninstall(control, installNotify);
            }
            catch (DownLoadableAppException e)
            {
                Logger.Debug("MESSAGE:" + e.Message);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        public static bool CheckExistApp(string storedId)
        {
            try
            {

                string appId = appDB.GetAppId(storedId);

                Logger.Debug("storedId: " + storedId + "/appId: " + appId);

                // An app counts as existing only when the store id resolves to a non-empty app id;
                // a null or empty id returns false, just like a lookup error.
                if (string.IsNullOrEmpty(appId))
                {
                    return false;
                }
                return true;
            }
            catch (DownLoadableAppException e)
            {
                Logger.Debug("Exception:" + e.Message);
                return false;
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Matches the AppManager callback signature but does nothing with the store id, event
        /// type, progress or error code.
        /// </summary>
        private static void installNotify(string storeId, AppManager.CallBackEventType type, int progress, AppManager.ErrorCodeEnum errorcode, IntPtr userData)
        {

        }

        /// <summary>
        /// The id is passed unchanged to GetDownloadableApp; a null result means the lookup threw.
        /// </summary>
        public static DownloadableApp GetAppInfoByStoreIdOrAppId(string storeId)
        {
            try
            {
                DownloadableApp downloadableApp = appDB.GetDownloadableApp(storeId);

                Logger.Debug(string.Format("AppId:{0}, storedId:{1}", downloadableApp.AppId, storeId));

                return downloadableApp;
            }
            catch (DownLoadableAppException e)
            {
                Logger.Debug("Exception:" + e.Message);
                return null;
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                return null;
            }
        }

        public static string GetWasIcon(DownloadableApp wasAppInfo, EWasIconType type)
        {
            string path = "";

            Logger.Debug("GetWasIcon 1");

            if (null != wasAppInfo)
            {

                Logger.Debug("GetWasIcon 2");

                // Without an icon directory the result stays empty for every type, including the
                // default branch.
                if (null != wasAppInfo.FirstscreenIconDir && wasAppInfo.FirstscreenIconDir.Length > 0)
                {

                    Logger.Debug(string.Format("GetWasIcon:{0}", type));

                    // The file name is appended directly, so FirstscreenIconDir must already end
                    // with a separator; SquareIconFocusedSize, for instance, gives that directory
                    // followed by 138x138.png.
                    switch (type)
                    {
                        case EWasIconType.WasLauncherNormalSize:
                            path = wasAppInfo.FirstscreenIconDir + "167x94.png";
                            break;

                        case EWasIconType.WasLauncherFocusedSize:
                            path = wasAppInfo.FirstscreenIconDir + "245x138.png";
                            break;

                        case EWasIconType.WasAcceleratorNormalSize:
                            path = wasAppInfo.FirstscreenIconDir + "250x250.png";
                            break;

                        case EWasIconType.SquareIconNormalSize:
                            path = wasAppInfo.FirstscreenIconDir + "94x94.png";
                            break;

                        case EWasIconType.SquareIconFocusedSize:
                            path = wasAppInfo.FirstscreenIconDir + "138x138.png";
                            break;

                        // Reached only for values outside the enum; it falls back to
                        // FirstscreenIconPath, or an empty string when that is null.
                        default:
                            path = (null != wasAppInfo && null != wasAppInfo.FirstscreenIconPath) ? wasAppInfo.FirstscreenIconPath : "";
                            break;

                    }
                }
            }

            Logger.Debug(string.Format("GetWasIcon : Path:{0}", path));

            return path;
        }

        /// <summary>
        /// Every out parameter is assigned on each path; false means the app record could not be
        /// read or an exception occurred, and all outs are then empty strings.
        /// </summary>
        public static bool AddToHome(string storeId, out string title, out string iconPathFocus, out string iconPathUnFocus, out string type)
        {

            try
            {
                DownloadableApp downloadableApp = GetAppInfoByStoreIdOrAppId(storeId);

                Logger.Debug("AddToHome 1");

                if (null == downloadableApp)
                {
                    title = "";
                    iconPathFocus = "";
                    iconPathUnFocus = "";
                    type = "";

                    Logger.Debug("downloadableApp is null! return");
                    return false;
                }

                iconPathUnFocus = GetWasIcon(downloadableApp, EWasIconType.SquareIconNormalSize);

                // The fallback launcher-size path is not checked for existence; when the icon
                // directory is empty, both attempts give an empty string and the method still
                // returns true.
                if (!File.Exists(iconPathUnFocus))
                {
                    Logger.Debug("iconPathUnFocus -> WasLauncherNormalSize");

                    iconPathUnFocus = GetWasIcon(downloadableApp, EWasIconType.WasLauncherNormalSize);
                }

                iconPathFocus = GetWasIcon(downloadableApp, EWasIconType.SquareIconFocusedSize);

                if (!File.Exists(iconPathFocus))
                {

                    Logger.Debug("iconPathFocus -> WasLauncherFocusedSize");

                    iconPathFocus = GetWasIcon(downloadableApp, EWasIconType.WasLauncherFocusedSize);
                }

                title = downloadableApp.Title;
                type = downloadableApp.Type;

            }
            catch (Exception e)
            {
                title = "";
                iconPathFocus = "";
                iconPathUnFocus = "";
                type = "";

                Logger.Debug("MESSAGE:" + e.Message);
                return false;
            }

            Logger.Debug(string.Format("AddToHome {0},{1},{2},{3}", iconPathFocus, iconPathUnFocus, title, type));

            return true;
        }
    }
}
