/*
 * Fetches launcher home data from the store endpoint and writes a list of launcher records to
 * FROM_SMARTHUB_TO_FS_PATH. The path runs from RequestMakeYourSmartHub through DoHttpAsync to
 * ParseJson, which sends each "rsp.launcher" entry to ProcessBrowser or ProcessApps and then calls
 * SaveInfo. The listener receives the parse result. App entries also start background icon
 * downloads into a per-app folder under DB.PATH_DATA. Those downloads are not awaited, so the file
 * can be written before the icons exist.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Core
{
    class MakeYourSmarthub : HttpRequestManager
    {
        /// <summary>
        /// Overwritten on every successful parse, so it holds only the latest launcher list.
        /// </summary>
        public static readonly string FROM_SMARTHUB_TO_FS_PATH = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";
        /// <summary>
        /// One downloader and one result handler are shared by every icon download this object
        /// starts.
        /// </summary>
        private FileDownloader downloader = new FileDownloader();
        private IconResult iconResult = new IconResult();

        /// <summary>
        /// One launcher record. Json.NET serializes these public fields under their own names, and
        /// unset fields are written as null.
        /// </summary>
        private class Data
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


        public interface ISmartHubListener
        {
            void OnComplete(bool success);
        }
        private class IconResult : FileDownloader.Result
        {
            /// <summary>
            /// Logs the source URL, target file and result, then leaves the rest of the handling to
            /// the base class.
            /// </summary>
            public override void OnResult(Ret result, DownloadManager.Url url)
            {
                FSLogger.Debug(string.Format("OnResult {0}, {1}, {2}", url.srcUrl, url.fullfilename, result));
                base.OnResult(result, url);
            }
        }

        public void RequestMakeYourSmartHub(ISmartHubListener listener)
        {
            // Only the Eden profile's package makes the request; every other package returns at once
            // without calling the listener.
            if(!Internal.IsEdenProfile){
                FSLogger.Debug("It is not Eden profile, ignore it");
                return;
            }

            try
            {
                FSLogger.Debug("");
                bool ret;
                InputData inputData;

                // When no request data can be built, nothing is sent and the listener is never
                // called.
                ret = GetHttpRequestData("/store/firstscreen/v2/home", "", out inputData);
                FSLogger.Error(string.Format("RequestMakeYourSmartHub:{0}", ret));

                if (ret == true)
                {
                    DoHttpAsync(inputData, listener);
                }
            }
            catch (Exception exception)
            {
                FSLogger.Debug("Exception occur: " + exception);
            }
        }

        /// <summary>
        /// Being async void, this returns to RequestMakeYourSmartHub at the first await, and the
        /// caller does not observe the outcome. The listener is the only completion signal.
        /// </summary>
        private async void DoHttpAsync(InputData inputData, ISmartHubListener listener)
        {
            bool ret = false;
            string jsonData = "";

            FSLogger.Debug("");

            if (string.IsNullOrEmpty(jsonData))
            {
                jsonData = await getHttpWebRequestData(inputData);
            }

            // An empty or null response ends the request silently, without calling the listener.
            if (string.IsNullOrEmpty(jsonData))
                return;

            // The helper reports a 4xx failure as the enum name's text, so that string is compared
            // here. The listener is not called in this case either.
            if (jsonData == CoBAHttpStatusCode.BadRequest.ToString())
            {
                FSLogger.Error("Wrong result value from 400 to 409. return!");
                return;
            }

            FSLogger.Debug("JSON DATA // : " + jsonData);

            // True only when every entry was processed and the file was written.
            ret = ParseJson(jsonData);

            // complete 
            if (listener != null)
            {
                listener.OnComplete(ret);
            }
        }

        private bool ParseJson(string json)
        {
            List<Data> list = new List<Data>();

            try
            {
                FSLogger.Debug("json:" + json);

                if (string.IsNullOrEmpty(json))
                {
                    return false;
                }

                // Expected shape is {"rsp":{"launcher":[...]}}. Anything else returns false before
                // any file is touched.
                JObject mainObj = JObject.Parse(json);

                if (null == mainObj["rsp"] || null == mainObj["rsp"]["launcher"])
                {
                    FSLogger.Debug("The JSON is different.");
                    return false;
                }

                JArray entries = JArray.Parse(mainObj["rsp"]["launcher"].ToString());
                foreach (JObject entry in entries)
                {
                    // An entry without contentId throws here. The general catch turns this into
                    // false, and no file is written.
                    string contentId = entry["contentId"].ToString();

                    FSLogger.Debug("contentId:" + contentId);

                    // A "BROWSER" entry becomes a single fixed record, while any other entry
                    // expands into one record per element of its "apps" array.
                    if (contentId == "BROWSER")
                    {
                        FSLogger.Debug("A");
                        ProcessBrowser(list, contentId, entry.ToString());
                    }
                    else
                    {
                        FSLogger.Debug("B");
                        ProcessApps(list, contentId, entry.ToString());
                    }
                }

                // Reached only after all entries succeed, because the file is opened in SaveInfo
                // alone. A failure part-way leaves the previous file untouched.
                SaveInfo(list);

                return true;
            }
            catch (JsonReaderException jsonException)
            {
                FSLogger.Debug("JsonReaderException : " + jsonException);
            }
            catch (Exception exception)
            {
                FSLogger.Exception(exception);
            }
            return false;

        }

        private void ProcessApps(List<Data> list, string contentId, string json)
        {

            FSLogger.Debug("json:" + json);

            JObject obj = JObject.Parse(json);
            // An entry without "apps" contributes no records.
            if (obj["apps"] == null) {
                FSLogger.Debug("null");
                return;
            }

            JArray rows = JArray.Parse(obj["apps"].ToString());

            foreach (JObject row in rows)
            {
                Data data = new Data();

                // A missing appId yields null through the null-conditional operator.
                data.appId = row["appId"]?.ToString();
                if (!IsValidAppId(data.appId))
                {
                    FSLogger.Debug("Invalid appId: " + data.appId);
                    continue;
                }
                data.contentId = contentId;
                data.icon_r = row["icon_r"]?.ToString();
                data.launcherApp = "true";
                data.launcherAppType = "LAUNCHER";
                data.order = row["order"]?.ToString();
                data.squareIcon = row["squareIcon"]?.ToString();
                data.title = row["title"]?.ToString();
                data.titleLang = row["titleLang"]?.ToString();

                string normalIconUrlTemplate, focusedIconUrlTemplate, acceleratorIconUrlTemplate;

                // icon_r is a URL template with {w} and {h} placeholders. The locals keep the
                // download URLs, and the record's icon fields are overwritten below with local
                // file paths.
                data.normalIcon = normalIconUrlTemplate = data.icon_r;
                data.focusedIcon = focusedIconUrlTemplate = data.icon_r;
                data.acceleratorIcon = acceleratorIconUrlTemplate = data.icon_r;



                // An absent squareIcon is null and takes the non-square sizes.
                if ("true".Equals(data.squareIcon))
                {
                    normalIconUrlTemplate = normalIconUrlTemplate.Replace("{w}", "94");
                    normalIconUrlTemplate = normalIconUrlTemplate.Replace("{h}", "94");


                    focusedIconUrlTemplate = focusedIconUrlTemplate.Replace("{w}", "138");
                    focusedIconUrlTemplate = focusedIconUrlTemplate.Replace("{h}", "138");

                    data.normalIcon = DB.PATH_DATA + "/webapp/" + data.appId + "/94X94.png";
                    data.focusedIcon = DB.PATH_DATA + "webapp/" + data.appId + "/138X138.png";
                }
                else
                {
                    normalIconUrlTemplate = normalIconUrlTemplate.Replace("{w}", "167");
                    normalIconUrlTemplate = normalIconUrlTemplate.Replace("{h}", "94");

                    focusedIconUrlTemplate = focusedIconUrlTemplate.Replace("{w}", "245");
                    focusedIconUrlTemplate = focusedIconUrlTemplate.Replace("{h}", "138");

                    data.normalIcon = DB.PATH_DATA + "/webapp/" + data.appId + "/167X94.png";
                    data.focusedIcon = DB.PATH_DATA + "webapp/" + data.appId + "/245X138.png";
                }

                // The accelerator icon is 250x250 for both shapes.
                acceleratorIconUrlTemplate = acceleratorIconUrlTemplate.Replace("{w}", "250");
                acceleratorIconUrlTemplate = acceleratorIconUrlTemplate.Replace("{h}", "250");
                data.acceleratorIcon = DB.PATH_DATA + "webapp/" + data.appId + "/250X250.png";

                // The per-app folder is created before the downloads start, so each target path
                // already has its directory.
                DirectoryInfo newDir = new DirectoryInfo(DB.PATH_DATA + "webapp/" + data.appId + "/");
                if (!newDir.Exists)
                {
                    newDir.Create();
                }

                DownloadManager.Url url;

                // Package and key are empty, and fullfilename is set so the file lands at the path
                // stored in the record.
                url = new DownloadManager.Url("", "", normalIconUrlTemplate, null, null);
                url.fullfilename = data.normalIcon;
                downloader.DownloadInBackground(url, iconResult);

                url = new DownloadManager.Url("", "", focusedIconUrlTemplate, null, null);
                url.fullfilename = data.focusedIcon;
                downloader.DownloadInBackground(url, iconResult);

                url = new DownloadManager.Url("", "", acceleratorIconUrlTemplate, null, null);
                url.fullfilename = data.acceleratorIcon;
                downloader.DownloadInBackground(url, iconResult);

                // The record is added as soon as its downloads are started, whatever their later
                // result.
                list.Add(data);
            }
        }

        /// <summary>
        /// Accepts an appId only if it is a single path segment: "com.app" passes, while "a/b",
        /// "a\b", "." and ".." fail. Null or empty returns true, so such rows are kept.
        /// </summary>
        private static bool IsValidAppId(string appId)
        {
            if (string.IsNullOrEmpty(appId))
            {
                return true;
            }

            if (appId == "." || appId == "..")
            {
                return false;
            }

            // The backslash is checked explicitly because it is not a separator on every platform.
            if (appId.IndexOf(Path.DirectorySeparatorChar) >= 0 || appId.IndexOf(Path.AltDirectorySeparatorChar) >= 0 || appId.IndexOf('\\') >= 0)
            {
                return false;
            }

            return appId.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        private void ProcessBrowser(List<Data> list, string contentId, string json)
        {
            FSLogger.Debug("json:" + json);

            JObject mainObj = JObject.Parse(json);

            // packageId is required, and a missing one throws into ParseJson's catch.
            string packageId = mainObj["packageId"].ToString();

            string country;

            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CountryCode, out country);
            // if country is CN then ignore browser
            if (country.Equals("CN"))
            {
                FSLogger.Debug("CN do not permit browser");
                return;
            }

            Data data = new Data();
            data.contentId = contentId;
            data.appId = packageId;
            data.launcherApp = "true";
            data.launcherAppType = "LAUNCHER";
            // The browser record is fixed: non-square, titled "Internet", with no accelerator
            // icon. Its icons come from the current resource package, not from the server.
            data.squareIcon = "false";
            data.title = "Internet";
            data.titleLang = "en";
            data.acceleratorIcon = "";
            data.focusedIcon = "";
            data.normalIcon = "";

            string resourcePath = ResourceManager.GetInstance().Path();
            FSLogger.Info("Current resource package: " + resourcePath);

            data.focusedIcon = resourcePath + "/Resource/apps/browser/focused.png";
            data.normalIcon = resourcePath + "/Resource/apps/browser/normal.png";

            list.Add(data);
        }


        private void SaveInfo(List<Data> list)
        {
            FileInfo file = new FileInfo(FROM_SMARTHUB_TO_FS_PATH);

            // FileMode.Create creates or truncates the file, and its directory must already exist.
            // An empty list is written as "[]".
            using (FileStream fs = file.Open(FileMode.Create))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    string serializeJSON = JsonConvert.SerializeObject(list, Formatting.Indented);
                    sw.Write(serializeJSON);
                }
            }
        }
    }

}
