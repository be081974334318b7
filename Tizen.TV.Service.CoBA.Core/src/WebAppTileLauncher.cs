/*
 * Launches a tile described by a WebAppTileLaunchData. Launch first lets Disclaimer run a
 * SmartHubSetup launch, unless action_play_url carries force_launch set to "1". It then dispatches
 * on action_type to a private launcher, each of which passes stored_id or extra_app_id and
 * action_play_url to AppLauncher. Netflix and Amazon tiles use a preview launcher when
 * WebAppCommon.LockStatus is true, and otherwise start an app directly with a parameter bundle.
 * APP_CONTROL resolves the app id through the downloadable-app database, and LaunchCommand
 * forwards a command for extra_app_id without any of this.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class WebAppTileLauncher
    {
        /// <summary>
        /// Set by the constructor. Launch and GetForceLaunch use null-conditional access on it, but
        /// the private launchers and LaunchCommand dereference it directly.
        /// </summary>
        private WebAppTileLaunchData launchData = null;
        public WebAppTileLauncher(WebAppTileLaunchData data)
        {
            launchData = data;
        }

        ~WebAppTileLauncher()
        {
            launchData = null;
        }

        public bool LaunchCommand(string command)
        {
            FSLogger.Debug("Extra App Id: " + launchData.extra_app_id);
            // Returns true without looking at any result from AppLauncher.LaunchCommand.
            AppLauncher.LaunchCommand(launchData.extra_app_id, launchData.action_play_url, command);
            return true;
        }

        ///<summary>
        ///Launches the tile according to its launch type from DB
        /// return true is launching was successful
        /// return false is launching was NOT successful
        /// </summary>
        public bool Launch()
        {
            FSLogger.Debug("Launch Type: " + launchData?.action_type);

            // When the Disclaimer launch reports true, the tile itself is not launched and Launch
            // still returns true. Forced tiles skip this check entirely.
            if (!GetForceLaunch() && Singleton<Disclaimer>.GetInstance().Launch(Disclaimer.LaunchType.SmartHubSetup, null, null, null))
            {
                FSLogger.Debug("Launch Disclaimer");
                return true;
            }

            // A null launchData, or an action_type not listed here, reaches the default and Launch
            // returns false. WAS_LAUNCH and APP_LAUNCH share one path.
            switch (launchData?.action_type)
            {
                case "NETFLIX_LAUNCH":
                    return LaunchNetflix();
                case "AMAZON_LAUNCH":
                    return LaunchAmazon();
                case "WAS_LAUNCH":
                case "APP_LAUNCH":
                    return LaunchApps();
                case "EXTRA_APP_LAUNCH":
                    return LaunchExtraApps();
                case "EXTRA_APP_CONTENTID":
                    return LaunchContent();
                case "APP_CONTROL":
                    return LaunchAppViaAppControl();
                default:
                    break;
            }

            return false;
        }

        private bool GetForceLaunch()
        {
            try
            {
                FSLogger.Debug("action_play_url : " + launchData?.action_play_url);
                string action_play_url = launchData?.action_play_url;
                if (string.IsNullOrEmpty(action_play_url))
                {
                    return false;
                }
                // action_play_url is parsed as a JSON object; a string that does not parse makes
                // Parse throw, which is logged and treated as not forced.
                JObject playData = JObject.Parse(action_play_url);
                // The value is compared as text, so both {"force_launch":"1"} and
                // {"force_launch":1} give true, while a missing key, "0" or "true" give false.
                if (playData["force_launch"]?.ToString() == "1")
                {
                    return true;
                }
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e);
            }
            return false;
        }

        private bool LaunchNetflix()
        {
            // When LockStatus is true the tile opens through the Netflix preview launcher;
            // otherwise the app starts directly with the bundle below.
            if (Singleton<WebAppCommon>.GetInstance().LockStatus(launchData.stored_id))
            {
                AppLauncher.LaunchNetflixPreview(launchData.stored_id, launchData.action_play_url);
            }
            else
            {
                // Fixed launch arguments plus the tile's action_play_url. callerid and
                // __K_RELOCATE_BELOW both name this package through DB.PACKAGE_NAME.
                var bundle = new Dictionary<string, string>();
                bundle.Add("--root", "app");
                bundle.Add("--app-js", "netflix");
                bundle.Add("callerid", DB.PACKAGE_NAME);
                bundle.Add("action_play_url", launchData.action_play_url);
                bundle.Add("__K_SPLASH_SCREEN", "LA_UI_DEFAULT");
                bundle.Add("__LEGACY_LAUNCH__", "true");
                bundle.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
                AppLauncher.LaunchApp("org.tizen.netflix-app", bundle, false);
            }
            return true;
        }

        private bool LaunchAmazon()
        {
            if (Singleton<WebAppCommon>.GetInstance().LockStatus(launchData.stored_id))
            {
                AppLauncher.LaunchAmazonePreview(launchData.stored_id, launchData.action_play_url);
            }
            else
            {
                var bundle = new Dictionary<string, string>();
                bundle.Add("--root", "app");
                bundle.Add("--app-js", "amazon");
                bundle.Add("callerid", DB.PACKAGE_NAME);
                bundle.Add("action_play_url", launchData.action_play_url);
                bundle.Add("__K_SPLASH_SCREEN", "LA_UI_DEFAULT");
                bundle.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);

                string appId = "";
                // The app id comes from WebAppCommon first; only if that leaves it null or empty
                // is the downloadable-app database asked for the id of stored_id.
                Singleton<WebAppCommon>.GetInstance().GetApplicationId(launchData.stored_id, ref appId);
                if (string.IsNullOrEmpty(appId))
                {
                    DownloadableApplications.AppDB appdb = new DownloadableApplications.AppDB();
                    appId = appdb.GetAppId(launchData.stored_id);
                }

                AppLauncher.LaunchApp(appId, bundle, false);
            }
            return true;
        }

        private bool LaunchApps()
        {
            FSLogger.Debug("storedId:" + launchData.stored_id);

            // Two specific stored ids get dedicated preview launchers, and any other id goes
            // through LaunchCommonPreview. This path returns true in every case.
            if (launchData.stored_id == "111299001912")
            {
                AppLauncher.LaunchYoutubePreview(launchData.stored_id, launchData.action_play_url);
            }
            else if (launchData.stored_id == "org.tizen.ambientapp")
            {
                AppLauncher.LaunchAmbientPreview(launchData.stored_id, launchData.action_play_url);
            }
            else
            {
                AppLauncher.LaunchCommonPreview(launchData.stored_id, launchData.action_play_url);
            }

            return true;
        }

        private bool LaunchExtraApps()
        {
            FSLogger.Debug("Extra App Id: " + launchData.extra_app_id);
            // Unlike LaunchApps, this uses extra_app_id rather than stored_id as the app to
            // preview.
            AppLauncher.LaunchCommonPreview(launchData.extra_app_id, launchData.action_play_url);
            return true;
        }

        private bool LaunchContent()
        {
            // Passes extra_app_id with the play URL to the content preview launcher; the result
            // does not depend on that call.
            AppLauncher.LaunchContentPreview(launchData.extra_app_id, launchData.action_play_url);
            return true;
        }

        private bool LaunchAppViaAppControl()
        {
            try
            {
                DownloadableApplications.AppDB appdb = new DownloadableApplications.AppDB();
                DownloadableApplications.WASDBSyncState sync_state;

                FSLogger.Debug("storedId [" + launchData.stored_id + "]");
                // The sync state is only logged and does not affect the lookup below.
                appdb.GetDBSyncStatus(out sync_state);
                FSLogger.Debug($"AppDB.WASDBSyncState [{sync_state}]");

                string applicationId = appdb.GetAppId(launchData.stored_id);
                // A stored id that resolves to no app id ends the launch with false, before any
                // launch call.
                if (string.IsNullOrEmpty(applicationId))
                {
                    FSLogger.Error("[" + launchData.stored_id + " is NULL");
                    return false;
                }

                // Sets __NO_LOADING_LAUNCH, where the Netflix and Amazon bundles carry
                // splash-screen and relocation keys instead.
                var bundle = new Dictionary<string, string>()
                {
                    { "callerid", DB.PACKAGE_NAME },
                    { "action_play_url", launchData.action_play_url },
                    { "__NO_LOADING_LAUNCH", "enable" }
                };

                AppLauncher.LaunchApp(applicationId, bundle, false);

                return true;
            }
            catch (global::System.Exception e)
            {
                // Any exception from the database or the launch call is logged and reported as a
                // failed launch.
                FSLogger.Error("DownloadableApplications got exception: " + e);
                return false;
            }
        }
    }
}
