/*
 * Fetches the launcher list from a store endpoint, turns each entry into a Data record, starts
 * icon downloads and writes the list as indented JSON to FROM_SMARTHUB_TO_FS_PATH.
 * RequestMakeYourSmartHub builds the request through the inherited GetHttpRequestData and hands
 * off to DoHttpAsync. DoHttpAsync awaits the body, runs ParseJson and reports the result to the
 * listener. ParseJson walks rsp.launcher, sending the BROWSER entry to ProcessBrowser and every
 * other entry to ProcessApps, then SaveInfo rewrites the file. The listener learns the parse
 * result only, not the download outcomes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class MakeYourSmarthub : HttpRequestManager
    {
        /// <summary>
        /// SaveInfo opens this file with FileMode.Create, so each successful parse replaces its
        /// earlier contents.
        /// </summary>
        public static readonly string FROM_SMARTHUB_TO_FS_PATH = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";

        /// <summary>
        /// Receives one flag: false when the request could not be built, the body was empty or
        /// parsing failed, and true once the list has been saved.
        /// </summary>
        public interface ISmartHubListener
        {
            void OnComplete(bool success);
        }

        /// <summary>
        /// Logs the source URL, target file and result of each icon download before passing it to
        /// the base handler; one shared instance serves every download.
        /// </summary>
        private class IconResult : FileDownloader.Result
        {
            public override void OnResult(FileDownloader.Result.Ret result, DownloadManager.Url url)
            {
                Logger.Debug(string.Format("OnResult {0}, {1}, {2}", url.srcUrl, url.fullfilename, result));
                base.OnResult(result, url);
            }
        }

        /// <summary>
        /// Returns as soon as the async request is started, and the listener is called later from
        /// DoHttpAsync. If building the request fails, the listener gets false at once. An
        /// exception thrown here is only logged, and the listener is not called.
        /// </summary>
        public void RequestMakeYourSmartHub(ISmartHubListener listener)
        {
            try
            {
                Logger.Debug("");

                bool result;
                HttpRequestManager.InputData inputData;
                result = GetHttpRequestData("/store/firstscreen/v2/home",
                                    "",
                                    out inputData);
                Logger.Error(string.Format("RequestMakeYourSmartHub:{0}", result));

                if (result == true)
                {
                    DoHttpAsync(inputData, listener);
                }
                else
                {
                    listener?.OnComplete(false);
                    return;
                }
            }
            catch (Exception e)
            {
                Logger.Debug("Exception occur: " + e);
            }
        }

        /// <summary>
        /// Awaits the response body, parses it and reports the outcome to the listener; a null
        /// listener is allowed.
        /// </summary>
        private async void DoHttpAsync(
                        HttpRequestManager.InputData inputData,
                        ISmartHubListener listener)
        {
            bool ret = false;
            string jsonData = "";
            Logger.Debug("");

            if (string.IsNullOrEmpty(jsonData))
                jsonData = await HttpRequestManager.getHttpWebRequestData(inputData);

            // A null or empty body skips parsing, so the listener receives false and the file is
            // left untouched.
            if (!string.IsNullOrEmpty(jsonData))
            {
                Logger.Debug("JSON DATA // : " + jsonData);
                ret = ParseJson(jsonData);
            }

            listener?.OnComplete(ret);
        }

        /// <summary>
        /// The field names become the JSON property names in the saved file. Fields that stay unset
        /// are written as null, which is the serializer's default.
        /// </summary>
        class Data
        {
            public string acceleratorIcon;
            public string appId;
            public string contentId;
            public string focusedIcon;
            public string icon_r;
            public string launcherApp;
            public string launcherAppType;
            public string normalIcon;
            public string order;
            public string squareIcon;
            public string title;
            public string titleLang;
            public string url;
        }

        private bool ParseJson(string json)
        {
            List<Data> list = new List<Data>();

            try
            {
                /* Parse Json for making your smarthub */
                Logger.Debug("json:" + json);
                if (string.IsNullOrEmpty(json))
                {
                    return false;
                }

                var jObject = JObject.Parse(json);

                // Requires an rsp.launcher node; any other shape returns false, and nothing is
                // saved.
                if (null == jObject["rsp"] ||
                    null == jObject["rsp"]["launcher"])
                {
                    Logger.Debug("The JSON is different.");
                    return false;
                }

                /* Parse "list" */
                var jArr = JArray.Parse(jObject["rsp"]["launcher"].ToString());
                // Each element must be a JSON object with a contentId. A missing contentId throws
                // on ToString, and the generic catch then fails the whole parse with nothing
                // saved.
                foreach (JObject par in jArr)
                {
                    string contentId = par["contentId"].ToString();
                    Logger.Debug(string.Format("contentId:{0}", contentId));

                    // The BROWSER entry carries a packageId instead of an apps array, so it goes
                    // through its own builder.
                    if (contentId == "BROWSER")
                    {
                        // Browser perceiving data is different.
                        Logger.Debug("A");
                        ProcessBrowser(list, contentId, par.ToString());
                        continue;
                    }
                    else
                    {
                        Logger.Debug("B");
                        ProcessApps(list, contentId, par.ToString());
                    }
                }

                // save info.
                SaveInfo(list);
                // True only after the file is written; an exception inside SaveInfo is caught
                // below and yields false.
                return true;
            }

            catch (JsonReaderException jre)
            {
                Logger.Debug("JsonReaderException : " + jre);
            }

            catch (Exception e)
            {
                Logger.Exception(e);
            }
            return false;
        }

        /// <summary>
        /// One downloader and one result handler are shared by every icon download this instance
        /// starts.
        /// </summary>
        FileDownloader downloader = new FileDownloader();
        IconResult iconResult = new IconResult();

        /// <summary>
        /// Adds one Data record per element of the entry's apps array, each tagged with the parent
        /// contentId. An entry without apps adds nothing.
        /// </summary>
        private void ProcessApps(
                List<Data> list,
                string contentId,
                string json)
        {
            Logger.Debug(string.Format("json:{0}", json));

            /* check "App" */
            var inTokenBase = JObject.Parse(json);
            if (null == inTokenBase["apps"])
            {
                Logger.Debug("null");
                return;
            }
            var inArr = JArray.Parse(inTokenBase["apps"].ToString());

            foreach (JObject par1 in inArr)
            {
                Data tmp = new Data();

                /* parsing Tag apps */
                tmp.appId = par1["appId"]?.ToString();
                tmp.contentId = contentId;
                tmp.icon_r = par1["icon_r"]?.ToString();
                tmp.launcherApp = "true";
                tmp.launcherAppType = "LAUNCHER";
                tmp.order = par1["order"]?.ToString();
                tmp.squareIcon = par1["squareIcon"]?.ToString();
                tmp.title = par1["title"]?.ToString();
                tmp.titleLang = par1["titleLang"]?.ToString();

                // Skips an appId whose folder would resolve outside the webapp directory, such as
                // one containing "../". Such an app gets no folder, no downloads and no list
                // entry.
                if (!IsWebappDirInside(tmp.appId))
                {
                    Logger.Debug(string.Format("invalid appId:{0}", tmp.appId));
                    continue;
                }

                string rep_normalIcon, rep_focusedIcon, rep_acceleratorIcon;
                // All three download URLs start from the icon_r template, with {w} and {h} filled
                // in for each size. A missing icon_r makes the Replace calls throw, and that fails
                // the whole parse.
                rep_normalIcon = rep_focusedIcon = rep_acceleratorIcon = tmp.icon_r;

                tmp.normalIcon = tmp.focusedIcon = tmp.acceleratorIcon = "";

                // Only the exact string "true" selects the square sizes 94x94 and 138x138.
                // Anything else, including null, gives 167x94 and 245x138.
                if ("true".Equals(tmp.squareIcon))
                {
                    rep_normalIcon = rep_normalIcon.Replace("{w}", "94");
                    rep_normalIcon = rep_normalIcon.Replace("{h}", "94");
                    rep_focusedIcon = rep_focusedIcon.Replace("{w}", "138");
                    rep_focusedIcon = rep_focusedIcon.Replace("{h}", "138");
                    tmp.normalIcon = string.Format("{0}/webapp/{1}/94X94.png", DB.PATH_DATA, tmp.appId);
                    tmp.focusedIcon = string.Format("{0}webapp/{1}/138X138.png", DB.PATH_DATA, tmp.appId);
                }
                else
                {
                    rep_normalIcon = rep_normalIcon.Replace("{w}", "167");
                    rep_normalIcon = rep_normalIcon.Replace("{h}", "94");
                    rep_focusedIcon = rep_focusedIcon.Replace("{w}", "245");
                    rep_focusedIcon = rep_focusedIcon.Replace("{h}", "138");
                    tmp.normalIcon = string.Format("{0}/webapp/{1}/167X94.png", DB.PATH_DATA, tmp.appId);
                    tmp.focusedIcon = string.Format("{0}webapp/{1}/245X138.png", DB.PATH_DATA, tmp.appId);
                }
                // The accelerator icon is 250x250 regardless of squareIcon.
                rep_acceleratorIcon = rep_acceleratorIcon.Replace("{w}", "250");
                rep_acceleratorIcon = rep_acceleratorIcon.Replace("{h}", "250");
                tmp.acceleratorIcon = string.Format("{0}webapp/{1}/250X250.png", DB.PATH_DATA, tmp.appId);

                // The per-app folder is created before any download targets a file inside it.
                DirectoryInfo dataDirInfo = new DirectoryInfo(DB.PATH_DATA + string.Format("webapp/{0}/", tmp.appId));
                if (!dataDirInfo.Exists)
                {
                    dataDirInfo.Create();
                }

                // Three downloads start per app, each pairing a sized URL with its local file name
                // through fullfilename.
                DownloadManager.Url url = null;
                url = new DownloadManager.Url("", "", rep_normalIcon);
                url.fullfilename = tmp.normalIcon;
                downloader.DownloadInBackground(url, iconResult);

                url = new DownloadManager.Url("", "", rep_focusedIcon);
                url.fullfilename = tmp.focusedIcon;
                downloader.DownloadInBackground(url, iconResult);

                url = new DownloadManager.Url("", "", rep_acceleratorIcon);
                url.fullfilename = tmp.acceleratorIcon;
                downloader.DownloadInBackground(url, iconResult);

                // The record is added right after its downloads are started; it does not wait for
                // their results.
                list.Add(tmp);
            }
        }

        /// <summary>
        /// Resolves both paths to absolute form and compares them ordinally. Because baseDir ends
        /// in a separator, a sibling folder such as "webappX" cannot match. Any exception during
        /// path resolution returns false.
        /// </summary>
        private static bool IsWebappDirInside(string appId)
        {
            try
            {
                string baseDir = Path.GetFullPath(DB.PATH_DATA + "webapp/");
                string targetDir = Path.GetFullPath(DB.PATH_DATA + string.Format("webapp/{0}/", appId));
                return targetDir.StartsWith(baseDir, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds one fixed "Internet" entry that uses packageId as its appId and takes its icons
        /// from the current resource package, so nothing is downloaded. When the country code is
        /// "CN", no entry is added.
        /// </summary>
        private void ProcessBrowser(
                List<Data> list,
                string contentId,
                string json)
        {
            Logger.Debug(string.Format("json:{0}", json));

            var inTokenBase = JObject.Parse(json);

            string appId = inTokenBase["packageId"].ToString();
            string region;
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.CountryCode, out region);
            if (region.Equals("CN"))
            {
                Logger.Debug("CN do not permit browser");
                return;
            }

            Data tmp = new Data();
            tmp.contentId = contentId;
            tmp.appId = appId;
            tmp.launcherApp = "true";
            tmp.launcherAppType = "LAUNCHER";
            tmp.squareIcon = "false";
            tmp.title = "Internet";
            tmp.titleLang = "en";
            tmp.acceleratorIcon = "";
            tmp.focusedIcon = "";
            tmp.normalIcon = "";

            // The browser icons point into the active resource package and are not copied into the
            // data folder.
            string csfsResPkg = CSFSResourceManager.GetInstance().GetResourcePkgPath();
            Logger.Info(string.Format("Current resource package: {0}", csfsResPkg));

            tmp.focusedIcon = csfsResPkg + "/Resource/apps/browser/focused.png";
            tmp.normalIcon = csfsResPkg + "/Resource/apps/browser/normal.png";

            list.Add(tmp);
        }

        /// <summary>
        /// Creates or truncates the output file and writes the whole list as indented JSON; an
        /// empty list writes "[]".
        /// </summary>
        private void SaveInfo(List<Data> list)
        {
            FileInfo fileInfo = new FileInfo(FROM_SMARTHUB_TO_FS_PATH);
            using (var filestream = fileInfo.Open(FileMode.Create))
            using (var streamWriter = new StreamWriter(filestream))
            {
                var serializedString = JsonConvert.SerializeObject(list,Formatting.Indented);
                streamWriter.Write(serializedString);
            }
        }
    }
}
