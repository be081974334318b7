/*
 * Launches other TV applications through Tizen AppControl requests: plain app launches, the web
 * browser, downloadable apps and deep-link previews. Most entry points first run user-facing
 * checks (network, disclaimer, DRM) through Util.Message.Show or the disclaimer singleton, and
 * stop when a check returns true. The preview methods build a payload string for each service and
 * pass it to LaunchPreview. LaunchPreview maps the stored id to an application id through AppDB
 * and sends a DeepLink request, falling back to a direct launch and then to the store detail page.
 * Only LaunchApp asks for a reply, whose callback writes the launched id and reply data into the
 * Vdb singleton.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.Applications.Exceptions;
using Tizen.TV.DownloadableApplications;
using Newtonsoft.Json;

using ConfigAdapter = Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter;

namespace Tizen.Tv.App.FirstScreen.Common
{
    public sealed class AppLauncher
    {
        #region AppLauncher

        /// <summary>
        /// Created once and shared by every LaunchApp request, so every reply is handled by
        /// DelegateAppControlReplyCallback.
        /// </summary>
        private static AppControlReplyCallback replyCallback = new AppControlReplyCallback(DelegateAppControlReplyCallback);

        public static void LaunchApp(string appName, Dictionary<string, string> payLoad = null, bool preloading = false)
        {
            Logger.Debug("LaunchApp: " + appName);
            // The checks run in order and the first one returning true ends the launch. The DRM
            // check applies only when the target is the store application id.
            if (Util.Message.Show(Util.Message.EType.NetworkDisable, appName))
            {
                Logger.Debug("NetworkDisable return");
                return;
            }
            else if (Util.Message.Show(Util.Message.EType.DisclaimerWarning, appName))
            {
                Logger.Debug("DisclaimerWarning return");
                return;
            }
            else if (appName == "com.quavilor.tv.store" && Util.Message.Show(Util.Message.EType.DrmWarning, null))
            {
                Logger.Debug("DrmWarning return");
                return;
            }

            AppControl clickAppControl = new AppControl();
            try
            {
                clickAppControl.ApplicationId = appName;

                // A null payLoad sends the launch with no extra data. Keys are copied in
                // dictionary order, and each pair is also logged.
                if (payLoad != null)
                {
                    foreach (KeyValuePair<string, string> kvp in payLoad)
                    {
                        Logger.Debug("Extra Data key: " + kvp.Key + " data: " + kvp.Value);
                        clickAppControl.ExtraData.Add(kvp.Key, kvp.Value);
                    }
                }
                // Only this launch path passes a reply callback, so only apps started here update
                // the Vdb caller and reply entries.
                AppControl.SendLaunchRequest(clickAppControl, replyCallback);
                Logger.Debug(appName + " launched!");
            }
            catch (LaunchRejectedException e)
            {
                Logger.Info(String.Format("Launch rejected will be launched by AppControl!: {0}", e.Message));
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        public static void LaunchWebBrowser(string url)
        {
            // Only the network check applies here; the disclaimer and DRM checks used by LaunchApp
            // are not run for the browser.
            if (Util.Message.Show(Util.Message.EType.NetworkDisable, "org.tizen.browser"))
            {
                return;
            }

            Logger.Debug("url: " + url);
            try
            {
                AppControl appControl = new AppControl();
                appControl.ApplicationId = "org.tizen.browser";
                // The url is passed as the AppControl Uri rather than as extra data.
                appControl.Uri = url;

                appControl.ExtraData.Add("BookmarkLaunch", "true");
                appControl.ExtraData.Add("SignalUseType", "No");
                appControl.ExtraData.Add("__K_SPLASH_SCREEN", "LA_UI_DEFAULT");
                appControl.ExtraData.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
                AppControl.SendLaunchRequest(appControl);
            }
            catch (LaunchRejectedException e)
            {
                Logger.Info(String.Format("Launch rejected will be launched by AppControl!: {0}", e.Message));
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        public static void LaunchDownloadApps(string storedId)
        {
            // The disclaimer and DRM checks are gated on useMode being 0. Any other value goes
            // straight to the launch.
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.UseMode, out int useMode);
            Logger.Debug(string.Format("useMode :{0}", useMode));

            if (useMode == 0)
            {
                // A true return means the disclaimer flow took over, so the app launch is
                // abandoned.
                if (Util.Singleton<Util.Disclaimer>.GetInstance().Launch(
                        Util.Disclaimer.ELaunchType.SmartHubSetup, null, null, null))
                {
                    return;
                }

                if (Util.Message.Show(Util.Message.EType.DrmWarning, null))
                {
                    return;
                }
            }

            try
            {
                AppDB appDB = new AppDB();

                Logger.Debug(string.Format("storedId [{0}]", storedId));
                string appId = appDB.GetAppId(storedId);
                Logger.Debug("storedId: " + storedId + "/appId: " + appId);

                // Downloadable apps are launched through the AppLaunch helper with the resolved
                // appId, not through AppControl.SendLaunchRequest directly. Lookup or launch
                // errors are only logged and never fall back to the store.
                AppLaunch appLaunch = new AppLaunch();
                AppControl request = new AppControl();
                request.ExtraData.Add("CallerId", DB.PACKAGE_NAME);
                request.ApplicationId = appId;
                appLaunch.SendLaunchRequest(request);
            }
            catch (DownLoadableAppException dae)
            {
                Logger.Error(dae);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        public static void LaunchCommand(string storedId, string actionUrl, string command)
        {
            Logger.Debug("storedId: " + storedId);
            Logger.Debug("actionUrl: " + actionUrl);
            // Double quotes are escaped so the URL can sit inside a JSON string literal. For
            // example, a"b becomes a\"b and the payload becomes {"values":"a\"b"}.
            string m_replacedActionUrl = actionUrl.Replace("\"", "\\\"");
            string payLoad = "{\"values\":\"" + m_replacedActionUrl + "\"}";
            LaunchPreview(storedId, payLoad, command);
        }

        public static void LaunchCommonPreview(string storedId, string actionUrl)
        {
            Logger.Debug("storedId: " + storedId);
            Logger.Debug("actionUrl: " + actionUrl);
            string m_replacedActionUrl = actionUrl.Replace("\"", "\\\"");
            string payLoad = "{\"values\":\"" + m_replacedActionUrl + "\"}";
            LaunchPreview(storedId, payLoad);
        }

        public static void LaunchAmbientPreview(string storedId, string actionUrl)
        {
            Logger.Debug(string.Format("  {0} , {1}", storedId, actionUrl));
            try
            {
                // storedId is used directly as the application id, with no AppDB lookup and no DRM
                // check, and actionUrl travels under the launchstyle key.
                AppControl appControl = new AppControl();
                appControl.ApplicationId = storedId;
                appControl.ExtraData.Add("launchstyle", actionUrl);
                AppControl.SendLaunchRequest(appControl);
            }
            catch (LaunchRejectedException e)
            {
                Logger.Info(String.Format("Launch rejected will be launched by AppControl!: {0}", e.Message));
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        public static void LaunchYoutubePreview(string storedId, string actionUrl)
        {
            Logger.Debug("storedId: " + storedId);
            Logger.Debug("actionUrl: " + actionUrl);
            // The final URL is the configured prefix, then the metadata value read from the
            // installed application, then the video part of actionUrl.
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.YoutubeUrl, out string prefix);
            string suffix = actionUrl;

            ApplicationInfo appInfo = ApplicationManager.GetInstalledApplication("9Ur5IzDKqV");
            // appInfo is null when the app is not installed, and an app without the key has no
            // value, so medatData is null and the string concatenation below treats it as empty.
            string medatData = null;
            appInfo?.Metadata.TryGetValue("http://quavilor.com/tv/metadata/launch_social_v.link", out medatData);
            string[] TempCheckStr = { "v=" };
            // Empty pieces are dropped, so "watch?v=abc" splits into "watch?" and "abc" and
            // check[1] is "abc". An actionUrl starting with "v=abc" yields only "abc", so the
            // whole actionUrl is appended unchanged.
            String[] check = actionUrl.Split(TempCheckStr, StringSplitOptions.RemoveEmptyEntries);
            String testActionUrl;
            if (check.Length >= 2)
            {
                testActionUrl = prefix + medatData + check[1];
            }
            else
            {
                testActionUrl = prefix + medatData + actionUrl;
            }

            Logger.Debug("prefix: " + prefix);
            // suffix is only logged; the URL above is built from actionUrl directly.
            Logger.Debug("suffix: " + suffix);
            Logger.Debug("constant: " + medatData);
            LaunchPreview(storedId, testActionUrl);
        }

        public static void LaunchAmazonePreview(string storedId, string actionUrl)
        {
            Logger.Debug("storedId: " + storedId);
            Logger.Debug("actionUrl: " + actionUrl);
            // The action URL is forwarded unchanged as the payload.
            LaunchPreview(storedId, actionUrl);
        }

        public static void LaunchNetflixPreview(string storedId, string actionUrl)
        {
            Logger.Debug("storedId: " + storedId);
            Logger.Debug("actionUrl: " + actionUrl);
            // For example, an actionUrl of "x" gives the payload "action_play_url&x".
            string payLoad = "action_play_url&" + actionUrl;
            LaunchPreview(storedId, payLoad);
        }

        public static void LaunchContentPreview(string storedId, string contentId)
        {
            Logger.Debug("contentId: " + contentId);
            // contentId is inserted without quotes, so the default payload is JSON only if
            // contentId is itself a JSON value.
            string payLoad = "{ \"values\":" + contentId + "}";

            ApplicationInfo appInfo = null;
            try
            {
                AppDB appDB = new AppDB();
                string appId = appDB.GetAppId(storedId);
                Logger.Debug("storedId: " + storedId + " /appId: " + appId);

                appInfo = ApplicationManager.GetInstalledApplication(appId);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            string medatData = null;
            appInfo?.Metadata.TryGetValue("http://quavilor.com/tv/metadata/launch_social_v.link", out medatData);
            Logger.Debug("medatData: " + medatData);
            // The placeholder in the metadata template is replaced with contentId. For example,
            // "play?id=%% CONTENT_ID %%" with contentId "42" becomes "play?id=42".
            var compareStr = medatData?.Replace("%% CONTENT_ID %%", contentId);
            Logger.Debug("compareStr: " + compareStr);

            /* check contentId existance in medatData
             *  e.g. payLoad = "{ "values":jytv00000010100}"
             */
            if (compareStr != null && compareStr.Contains(contentId))
            {
                payLoad = compareStr;
            }

            LaunchPreview(storedId, payLoad);
        }

        /// <summary>
        /// Lookup failure falls back in two stages. An error after the DRM check first retries a
        /// direct AppControl launch using storedId as the application id. If that launch also
        /// fails, or an exception escapes the whole block, for example from constructing AppDB,
        /// the user is sent to the store page.
        /// </summary>
        private static void LaunchPreview(string storedId, string payLoad, string command = null)
        {
            // A true return from the DRM warning ends the launch before any lookup or fallback
            // runs.
            if (Util.Message.Show(Util.Message.EType.DrmWarning, null))
            {
                return;
            }

            Logger.Error(string.Format(" {0}, {1}", storedId, payLoad));
            try
            {
                AppDB appDB = new AppDB();
                // The value is overwritten by the lookup below. The fallback request uses storedId
                // directly.
                string appId = storedId;
                try
                {
                    appId = appDB.GetAppId(storedId);
                    Logger.Debug("storedId: " + storedId + " /appId: " + appId);

                    // The primary deep-link request goes through the downloadable-apps AppLaunch
                    // helper, using the id resolved by AppDB.
                    AppLaunch appLaunch = new AppLaunch();
                    AppControl request = new AppControl();
                    request.ApplicationId = appId;
                    request.ExtraData.Add("CallerId", DB.PACKAGE_NAME);
                    request.ExtraData.Add("PayLoad", payLoad);
                    request.ExtraData.Add("Operation", "DeepLink");
                    if (!String.IsNullOrEmpty(command))
                    {
                        request.ExtraData.Add("Command", command);
                    }
                    appLaunch.SendLaunchRequest(request);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                    try
                    {
                        // The fallback differs from the primary request by also sending
                        // KeyDeviceType, taken from the remote type. It is sent through AppControl
                        // directly.
                        AppControl request = new AppControl();
                        request.ApplicationId = storedId;
                        request.ExtraData.Add("CallerId", DB.PACKAGE_NAME);
                        request.ExtraData.Add("PayLoad", payLoad);
                        request.ExtraData.Add("Operation", "DeepLink");
                        request.ExtraData.Add("KeyDeviceType", Presentation.BPI.GetInstance().RemoteType().ToString());
                        if (!String.IsNullOrEmpty(command))
                        {
                            request.ExtraData.Add("Command", command);
                        }
                        AppControl.SendLaunchRequest(request);
                    }
                    catch (LaunchRejectedException e1)
                    {
                        Logger.Info(String.Format("Launch rejected will be launched by AppControl!: {0}", e1.Message));
                    }
                    catch (Exception e1)
                    {
                        Logger.Exception(e1);
                        LaunchIntallApp(storedId);
                    }
                }
            }
            catch (DownLoadableAppException dae)
            {
                Logger.Error(dae);
            }
            catch (Exception e)
            {
                Logger.Debug("DownloadableApplications got exception: " + e);
                LaunchIntallApp(storedId);
            }
        }

        private static void LaunchIntallApp(string storedId)
        {
            Logger.Debug("storedId: " + storedId);
            try
            {
                AppControl request = new AppControl();
                request.ApplicationId = "com.quavilor.tv.store";
                // Key_List names the extra-data keys that follow, separated by a space, so the
                // store opens its detail sub-menu for the widget whose id is storedId.
                request.ExtraData.Add("Key_List", "Sub_Menu widget_id");
                request.ExtraData.Add("Sub_Menu", "detail");
                request.ExtraData.Add("widget_id", storedId);
                request.ExtraData.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
                AppControl.SendLaunchRequest(request);
            }
            catch (LaunchRejectedException e)
            {
                Logger.Info(String.Format("Launch rejected will be launched by AppControl!: {0}", e.Message));
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        private static void DelegateAppControlReplyCallback(AppControl launchRequest, AppControl replyRequest, AppControlReplyResult result)
        {
            Logger.Debug(String.Format("Reqest:[{0}] reply result: [{1}]", launchRequest.ApplicationId, result));

            // The caller id is stored before the try block, so it is recorded even when copying
            // the reply data fails. In that case AppControlReplyData keeps whatever value it had
            // before.
            Util.Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.CallerAppId, launchRequest.ApplicationId);
            try
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                // Reply extra data is copied into a plain dictionary so it can be serialized to a
                // flat JSON object of key and string value pairs.
                foreach(var key in replyRequest.ExtraData.GetKeys())
                {
                    replyRequest.ExtraData.TryGet(key, out string value);
                    dictionary.Add(key, value);
                }
                String jsonString = JsonConvert.SerializeObject(dictionary);
                Util.Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.AppControlReplyData, jsonString);
                Logger.Debug(String.Format("ExtraData: [{0}]", jsonString));
            }
            catch (Exception e)
            {
                Logger.Error(String.Format("Exception: {0}", e));
            }
        }
        #endregion AppLauncher
    }
}
