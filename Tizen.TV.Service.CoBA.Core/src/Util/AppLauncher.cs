/*
 * Builds Tizen AppControl launch requests for named apps, the web browser, downloadable apps and
 * deep-link previews, and sends them. Most public entry points first ask Message.Show, or the
 * Disclaimer for downloadable apps, whether a prompt blocks the launch, and return early when it
 * does. Each request is filled with extra data and, in most paths, passed through
 * AddEntryInformation just before sending. The preview launchers shape a payload string and all
 * funnel into LaunchPreview, which falls back from the AppLaunch path to a plain AppControl
 * request and then to the store detail page. Replies to default LaunchApp requests are stored in
 * Vdb as JSON by the shared reply callback.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.Applications.Exceptions;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    /// <summary>
    /// Every member is static, so callers use the class without creating instances, and the reply
    /// callback is the only shared state.
    /// </summary>
    public sealed class AppLauncher
    {
        /// <summary>
        /// One delegate instance, held in a static field, is shared by every default LaunchApp
        /// call, so it stays referenced for as long as the class is loaded, while replies may still
        /// arrive.
        /// </summary>
        private static AppControlReplyCallback replyCallback = new AppControlReplyCallback(DelegateAppControlReplyCallback);
        /// <summary>
        /// Convenience overload that sends the request with the shared reply callback, so any reply
        /// ends up in Vdb through DelegateAppControlReplyCallback.
        /// </summary>
        public static void LaunchApp(string appName, Dictionary<string, string> payLoad = null, bool preloading = false)
        {
            LaunchApp(appName, payLoad, preloading, replyCallback);
        }

        /// <summary>
        /// Runs three blocking checks in order: network, disclaimer, then DRM only for the store
        /// app. It returns on the first one that Message.Show reports as shown. Launch failures are
        /// logged and swallowed, so callers get no signal that the app did not start.
        /// </summary>
        public static void LaunchApp(string appName, Dictionary<string, string> payLoad, bool preloading, AppControlReplyCallback appControlReplyCallback)
        {
            FSLogger.Debug("LaunchApp: " + appName);

            if (Message.Show(Message.Type.NetworkDisable, appName))
            {
                FSLogger.Debug("NetworkDisable return");
                return;
            }

            if (Message.Show(Message.Type.DisclaimerWarning, appName))
            {
                FSLogger.Debug("DisclaimerWarning return");
                return;
            }

            // Only the store app gets the DRM check here, and this call passes no app name, unlike
            // the two checks above.
            if (appName == "com.quavilor.tv.store")
            {
                if (Message.Show(Message.Type.DrmWarning))
                {
                    FSLogger.Debug("DrmWarning return");
                    return;
                }
            }

            AppControl appLauncher = new AppControl();
            try
            {
                appLauncher.ApplicationId = appName;
                // A null payload is allowed and simply adds no extra data; otherwise each pair is
                // copied as it is enumerated.
                if (payLoad != null)
                {
                    foreach (var extraData in payLoad)
                    {
                        FSLogger.Debug("Extra Data key: " + extraData.Key + " data: " + extraData.Value);
                        appLauncher.ExtraData.Add(extraData.Key, extraData.Value);
                    }
                }

                // Entry information is added after the caller's payload and right before sending.
                AddEntryInformation(ref appLauncher);
                AppControl.SendLaunchRequest(appLauncher, appControlReplyCallback);
                FSLogger.Debug(appName + " launched!");
            }
            catch (Tizen.Applications.Exceptions.LaunchRejectedException e)
            {
                FSLogger.Info("Launch rejected will be launched by AppControl!: " + e.Message);
            }
            catch (Tizen.Applications.Exceptions.PermissionDeniedException e)
            {
                FSLogger.Info("AppControl permission denied: " + e.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Opens the browser at url with fixed extra data, including this package's name under
        /// __K_RELOCATE_BELOW. Only the network check applies, and no reply callback is passed.
        /// </summary>
        public static void LaunchWebBrowser(string url)
        {
            if (Message.Show(Message.Type.NetworkDisable, "org.tizen.browser"))
            {
                return;
            }

            FSLogger.Debug("url: " + url);
            try
            {
                AppControl appLauncher = new AppControl();
                appLauncher.ApplicationId = "org.tizen.browser";
                appLauncher.Uri = url;
                appLauncher.ExtraData.Add("BookmarkLaunch", "true");
                appLauncher.ExtraData.Add("SignalUseType", "No");
                appLauncher.ExtraData.Add("__K_SPLASH_SCREEN", "LA_UI_DEFAULT");
                appLauncher.ExtraData.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
                AddEntryInformation(ref appLauncher);
                AppControl.SendLaunchRequest(appLauncher);
            }
            catch (Tizen.Applications.Exceptions.LaunchRejectedException e)
            {
                FSLogger.Info("Launch rejected will be launched by AppControl!: " + e.Message);
            }
            catch (Tizen.Applications.Exceptions.PermissionDeniedException e)
            {
                FSLogger.Info("AppControl permission denied: " + e.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        public static void LaunchDownloadApps(string storedId)
        {
            int useMode = 0;
            // The UseMode config value decides whether the disclaimer and DRM prompts apply; any
            // value other than 0 skips both.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.UseMode, out useMode);
            FSLogger.Debug(string.Format("useMode :{0}", useMode));
            if(useMode == 0)
            {
                // The disclaimer launch is tried first; if it returns true, the DRM warning is
                // never asked and the app is not started.
                if (Singleton<Disclaimer>.GetInstance().Launch(Disclaimer.LaunchType.SmartHubSetup))
                {
                    return;
                }
                else if (Message.Show(Message.Type.DrmWarning))
                {
                    return;
                }
            }

            try
            {
                // The CheckDeadlock guard wraps the whole lookup and launch and is disposed when
                // the block exits, including when an exception leaves it.
                using (var guard = new CheckDeadlock("LaunchDownloadApps"))
                {
                    AppDB appDb = new AppDB();
                    FSLogger.Debug("storedId [" + storedId + "]");
                    // storedId is mapped to an installed app ID before AppLaunch sends the
                    // request. A DownLoadableAppException from either step sends the user to the
                    // store detail page for storedId.
                    string appId = appDb.GetAppId(storedId);
                    FSLogger.Debug("storedId: " + storedId + "/appId: " + appId);

                    AppLaunch appLauncher = new AppLaunch();
                    AppControl appControl = new AppControl();
                    appControl.ExtraData.Add("CallerId", DB.PACKAGE_NAME);
                    AddEntryInformation(ref appControl);
                    appControl.ApplicationId = appId;
                    appLauncher.SendLaunchRequest(appControl);
                }
            }
            catch (DownLoadableAppException e)
            {
                FSLogger.Error(e);
                LaunchIntallApp(storedId);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Wraps actionUrl into a JSON-like object under "values" with only double quotes escaped:
        /// for a"b the payload is {"values":"a\"b"}. actionUrl must not be null, since Replace is
        /// called on it directly outside any try.
        /// </summary>
        public static void LaunchCommand(string storedId, string actionUrl, string command)
        {
            FSLogger.Debug("storedId: " + storedId);
            FSLogger.Debug("actionUrl: " + actionUrl);
            var escapedValue = actionUrl.Replace("\"", "\\\"");
            var newPayload = "{\"values\":\"" + escapedValue + "\"}";
            LaunchPreview(storedId, newPayload, command);
        }

        /// <summary>
        /// Same payload shape as LaunchCommand but with no command; a null or empty actionUrl is
        /// logged and yields {"values":""} instead of throwing.
        /// </summary>
        public static void LaunchCommonPreview(string storedId, string actionUrl)
        {
            FSLogger.Debug("storedId: " + storedId);
            FSLogger.Debug("actionUrl: " + actionUrl);
            var escapedValue = "";
            if (string.IsNullOrEmpty(actionUrl))
            {
                FSLogger.Error("actionUrl is empty for " + storedId);
            }
            else
            {
                escapedValue = actionUrl.Replace("\"", "\\\"");
            }
            var newPayload = "{\"values\":\"" + escapedValue + "\"}";
            LaunchPreview(storedId, newPayload);
        }

        /// <summary>
        /// Launches storedId directly as the application ID, without the AppDB lookup, the DRM
        /// check or the store fallback, and passes actionUrl as launchstyle.
        /// </summary>
        public static void LaunchAmbientPreview(string storedId, string actionUrl)
        {
            FSLogger.Debug("  " + storedId + " , " + actionUrl);

            try
            {
                AppControl appLauncher = new AppControl();
                appLauncher.ApplicationId = storedId;
                appLauncher.ExtraData.Add("launchstyle", actionUrl);
                AddEntryInformation(ref appLauncher);
                AppControl.SendLaunchRequest(appLauncher);
            }
            catch (Tizen.Applications.Exceptions.LaunchRejectedException e)
            {
                FSLogger.Info("Launch rejected will be launched by AppControl!: " + e.Message);
            }
            catch (Tizen.Applications.Exceptions.PermissionDeniedException e)
            {
                FSLogger.Info("AppControl permission denied: " + e.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Builds the payload as the configured prefix, then a metadata value read from one fixed
        /// installed app, then the video part of actionUrl.
        /// </summary>
        public static void LaunchYoutubePreview(string storedId, string actionUrl)
        {
            FSLogger.Debug("storedId: " + storedId);
            FSLogger.Debug("actionUrl: " + actionUrl);

            string prefixValue;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.YOUTUBE_PREVIEW_META_PREFIX, out prefixValue);
            string suffixValue = actionUrl;
            ApplicationInfo appInfo = ApplicationManager.GetInstalledApplication("9Ur5IzDKqV");
            // When the app is not installed, or has no such key, metaDataValue stays null.
            // String concatenation treats null as empty, so the prefix is then joined directly to
            // the id.
            string metaDataValue = null;
            appInfo?.Metadata.TryGetValue("http://quavilor.com/tv/metadata/launch_social_v.link", out metaDataValue);

            // Splitting on "v=" isolates the text after the first marker: for watch?v=abc the
            // parts are watch? and abc.
            string[] split = suffixValue.Split(new[]
            {
                "v="},
                StringSplitOptions.RemoveEmptyEntries);
            string finalValue;
            // Only the second part is used, so a?v=x&v=y gives x& as the suffix. When "v=" starts
            // the string, as in v=abc, empty entries are removed, one part remains, and the whole
            // actionUrl v=abc is appended instead.
            if (split.Length >= 2)
            {
                finalValue = prefixValue + metaDataValue + split[1];
            }
            else
            {
                finalValue = prefixValue + metaDataValue + actionUrl;
            }

            FSLogger.Debug("prefix: " + prefixValue);
            FSLogger.Debug("suffix: " + suffixValue);
            FSLogger.Debug("constant: " + metaDataValue);
            LaunchPreview(storedId, finalValue);
        }

        /// <summary>
        /// Passes actionUrl through unchanged as the payload.
        /// </summary>
        public static void LaunchAmazonePreview(string storedId, string actionUrl)
        {
            FSLogger.Debug("storedId: " + storedId);
            FSLogger.Debug("actionUrl: " + actionUrl);
            LaunchPreview(storedId, actionUrl);
        }

        /// <summary>
        /// Prefixes actionUrl with action_play_url&amp;, so abc becomes action_play_url&amp;abc.
        /// </summary>
        public static void LaunchNetflixPreview(string storedId, string actionUrl)
        {
            FSLogger.Debug("storedId: " + storedId);
            FSLogger.Debug("actionUrl: " + actionUrl);
            string value = "action_play_url&" + actionUrl;
            LaunchPreview(storedId, value);
        }

        /// <summary>
        /// Starts from {"values":&lt;contentId&gt;} with contentId inserted unquoted, and may
        /// replace it with a template from the target app's metadata.
        /// </summary>
        public static void LaunchContentPreview(string storedId, string contentId)
        {
            FSLogger.Debug("contentId: " + contentId);
            string value = "{ \"values\":" + contentId + "}";
            Tizen.Applications.ApplicationInfo appInfo = null;
            // A lookup failure is only logged; appInfo stays null and the default payload is used.
            try
            {
                AppDB appDb = new AppDB();
        
                string appId = appDb.GetAppId(storedId);
                FSLogger.Debug("storedId: " + storedId + " /appId: " + appId);

                appInfo = Tizen.Applications.ApplicationManager.GetInstalledApplication(appId);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
            string compareStr = null;
            appInfo?.Metadata.TryGetValue("http://quavilor.com/tv/metadata/launch_social_v.link", out compareStr);
            FSLogger.Debug("medatData: " + compareStr);
            // The %% CONTENT_ID %% placeholder is filled in: a template x?id=%% CONTENT_ID %% with
            // contentId 42 becomes x?id=42.
            compareStr = compareStr?.Replace("%% CONTENT_ID %%", contentId);
            FSLogger.Debug("compareStr: " + compareStr);
            // The Contains test drops a template without the placeholder, since Replace leaves it
            // unchanged and it would not hold the ID, unless the ID already appears in it.
            if (compareStr != null && compareStr.Contains(contentId))
            {
                value = compareStr;
            }

            LaunchPreview(storedId, value);
        }

        /// <summary>
        /// Shared deep-link path. First it maps storedId to an app ID and sends through AppLaunch.
        /// On DownLoadableAppException it retries with storedId itself as the application ID,
        /// adding KeyDeviceType. If that retry fails with anything but a rejection or permission
        /// error, the store detail page opens. Other exceptions from the first attempt are only
        /// logged.
        /// </summary>
        private static void LaunchPreview(string storedId, string payLoad, string command = null)
        {
            if (Message.Show(Message.Type.DrmWarning))
            {
                return;
            }

            FSLogger.Error(" " + storedId + ", " + payLoad);

            try
            {
                AppDB appDb = new AppDB();

                string appId = storedId;
                appId = appDb.GetAppId(storedId);
                FSLogger.Debug("storedId: " + storedId + " /appId: " + appId);

                AppLaunch appLauncher = new AppLaunch();
                AppControl appControl = new AppControl();
                appControl.ApplicationId = appId;
                appControl.ExtraData.Add("CallerId", DB.PACKAGE_NAME);
                appControl.ExtraData.Add("PayLoad", payLoad);
                appControl.ExtraData.Add("Operation", "DeepLink");
                // Command is added only when non-null and non-empty, so the target sees the key
                // only for LaunchCommand calls that pass one.
                if (string.IsNullOrEmpty(command) == false)
                {
                    appControl.ExtraData.Add("Command", command);
                }
                AddEntryInformation(ref appControl);
                appLauncher.SendLaunchRequest(appControl);
            }
            catch (DownLoadableAppException e)
            {
                FSLogger.Error(e);
                // Fallback request: same extras as the first attempt, but it is addressed to
                // storedId and sent through AppControl directly.
                try
                {
                    AppControl appControl = new AppControl();
                    appControl.ApplicationId = storedId;
                    appControl.ExtraData.Add("CallerId", DB.PACKAGE_NAME);
                    appControl.ExtraData.Add("PayLoad", payLoad);
                    appControl.ExtraData.Add("Operation", "DeepLink");
                    // Only this fallback request carries KeyDeviceType, taken from the BPI remote
                    // type.
                    appControl.ExtraData.Add("KeyDeviceType", BPIFactory.GetInstance().RemoteType().ToString());
                    if (string.IsNullOrEmpty(command) == false)
                    {
                        appControl.ExtraData.Add("Command", command);
                    }
                    AddEntryInformation(ref appControl);
                    AppControl.SendLaunchRequest(appControl);
                }
                catch (Tizen.Applications.Exceptions.LaunchRejectedException en)
                {
                    FSLogger.Info("Launch rejected will be launched by AppControl!: " + en.Message);
                }
                catch (Tizen.Applications.Exceptions.PermissionDeniedException en)
                {
                    FSLogger.Info("AppControl permission denied: " + en.Message);
                }
                catch (Exception e1)
                {
                    FSLogger.Error(e1);
                    LaunchIntallApp(storedId);
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Opens the store detail page for storedId; Key_List names the two keys that follow,
        /// Sub_Menu and widget_id. No checks run and no Entry information is added, and errors are
        /// only logged.
        /// </summary>
        private static void LaunchIntallApp(string storedId)
        {
            FSLogger.Debug("storedId: " + storedId);
            try
            {
                AppControl appLauncher = new AppControl();
                appLauncher.ApplicationId = "com.quavilor.tv.store";
                appLauncher.ExtraData.Add("Key_List", "Sub_Menu widget_id");
                appLauncher.ExtraData.Add("Sub_Menu", "detail");
                appLauncher.ExtraData.Add("widget_id", storedId);
                appLauncher.ExtraData.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
                AppControl.SendLaunchRequest(appLauncher);
            }
            catch (Tizen.Applications.Exceptions.LaunchRejectedException e)
            {
                FSLogger.Info("Launch rejected will be launched by AppControl!: " + e.Message);
            }
            catch (Tizen.Applications.Exceptions.PermissionDeniedException e)
            {
                FSLogger.Info("AppControl permission denied: " + e.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// The appControlReplyCallback of reply launch request.
        /// </summary>
        /// <param name="launchRequest">The call requested.</param>
        /// <param name="replyRequest">The request from the callee.</param>
        /// <param name="result">The result value.</param>
        private static void DelegateAppControlReplyCallback(AppControl launchRequest, AppControl replyRequest, AppControlReplyResult result)
        {
            // The callee's ID is recorded as CallerAppId before the reply is copied, so it is
            // stored even if the copy fails.
            FSLogger.Debug(string.Format("Reqest:[{0}] reply result: [{1}]", launchRequest.ApplicationId, result));

            Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.CallerAppId, launchRequest.ApplicationId);

            try
            {
                Dictionary<string, string> extraValues = new Dictionary<string, string>();

                // Copies every reply extra into a dictionary and stores it as a JSON object
                // string: extras a=1 and b=2 give {"a":"1","b":"2"}.
                foreach (var key in replyRequest.ExtraData.GetKeys())
                {
                    replyRequest.ExtraData.TryGet(key, out string value);
                    extraValues.Add(key, value);
                }

                var controlReplyValue = Newtonsoft.Json.JsonConvert.SerializeObject(extraValues);
                Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.AppControlReplyData, controlReplyValue);
                FSLogger.Debug("ExtraData: [" + controlReplyValue + "]");
            }
            catch (Exception e)
            {
                FSLogger.Error(string.Format("Exception: {0}", e));
            }
        }

        /// <summary>
        /// Adds the ID of the last focused component's grandparent as "Entry". Nothing is added
        /// when no component has focus or that ID is null or empty. Any failure, such as a missing
        /// parent, is logged and swallowed, so the launch still goes ahead.
        /// </summary>
        private static void AddEntryInformation(ref AppControl appControl)
        {
            try
            {
                FSLogger.Debug("AddEntryInformation");
                Component lastComponent = Singleton<ComponentObserver>.GetInstance().LastFocusedComponent();
                if (lastComponent == null)
                {
                    return;
                }

                string lastEntry = lastComponent.Parent.Parent.ID;
                if (!string.IsNullOrEmpty(lastEntry))
                {
                    FSLogger.Debug("Entry:" + lastEntry);
                    appControl.ExtraData.Add("Entry", lastEntry);
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }
    }
}
