/*
 * Keeps a shared, in-memory table of recommended "accelerator" apps, keyed by store id, filled
 * either from a server JSON response or from a saved cache. UpdateAppsConfiguration starts a
 * fetch, and DoHttpAsync hands the response to ParseJson, which rebuilds the table, fills in icon
 * paths and saves and announces the result. For an app with no locally installed icon, ParseJson
 * downloads the server icons, and IconResult redraws the matching tiles when each file lands.
 * Whenever the fetch or the parse fails, the table is reloaded from the cache.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.TV.DownloadableApplications;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
	public sealed class AppsHttpRequestManager : HttpRequestManager
	{
		/// <summary>
		/// Static, so every instance and the nested IconResult read and change the same table.
		/// </summary>
		static Dictionary<string, AppsData> appsAcceleratorList = new Dictionary<string, AppsData>();
		/// <summary>
		/// Three per accelerator entry: a response with 4 entries sets it to 12.
		/// </summary>
		static int recommend_max = 0;

		/// <summary>
		/// Holds the last non-empty response, so a failed later fetch can still parse this one
		/// again.
		/// </summary>
		string jsonData = "";
		FileDownloader downloader = new FileDownloader();
		IconResult iconResult = new IconResult();

		/// <summary>
		/// Callback shared by all icon downloads that ParseJson starts.
		/// </summary>
		private class IconResult : FileDownloader.Result
		{
			public override void OnResult(FileDownloader.Result.Ret result, DownloadManager.Url url)
			{
				Logger.Debug(string.Format("OnResult {0}, {1}, {2}", url.srcUrl, url.fullfilename, result));
                base.OnResult(result, url);
                // For Webapp icon
                Singleton<AppsRecommendManager>.GetInstance().NotifiyUpdate(EAppsType.RecommendDataUpdate);
                // The reload keeps the tiles it has, so the tile of the app whose icon arrived is
                // redrawn with it, on the main loop after the reload.
                EventManager.Send<string>(file =>
                {
                    // The downloaded file path is matched against all three icon paths of each
                    // entry, so any one of them can trigger the update for that app.
                    foreach (AppsData data in appsAcceleratorList.Values)
                        if (file == data.acceleratorIcon || file == data.focusedIcon || file == data.normalIcon)
                            Singleton<AppsRecommendManager>.GetInstance().UpdateAppInfo(data.storeId);
                }, url.fullfilename, EventManager.Priority.High);
			}
		}

		/// <summary>
		/// Returns the live static dictionary itself, so a caller sees later Clear and Add calls,
		/// but not the new dictionary that a cache reload assigns to the field.
		/// </summary>
		public Dictionary<string, AppsData> GetAppsAcceleratorList()
		{
			Logger.Debug(string.Format("count :{0}", appsAcceleratorList.Count));
			return appsAcceleratorList;
		}

		public void UpdateAppsConfiguration()
		{
			try
			{
				Logger.Debug("");

				bool ret;
				InputData inputData;
				// A false result means no request could be built, and the cache is used instead.
				ret = GetHttpRequestData("/store/firstscreen/v2/accelerator/", "APPS", out inputData);
				Logger.Debug(string.Format("getResult:{0}", ret));

				// DoHttpAsync is async void and is not awaited, so this try only catches
				// exceptions thrown before its first await.
				if (ret == true)
					DoHttpAsync(inputData);
				else
				{
					// from file
					AppsCommon.LoadAppsRecommendCache(out appsAcceleratorList);
					Logger.Debug(string.Format("==> (restore from file) count :{0}", appsAcceleratorList.Count));
				}
			}
			catch (Exception e)
			{
				Logger.Debug("Exception occur: " + e);
				// from file
				AppsCommon.LoadAppsRecommendCache(out appsAcceleratorList);
				Logger.Debug(string.Format("==> (restore from file) count :{0}", appsAcceleratorList.Count));
			}

		}

		public async void DoHttpAsync(InputData inputData)
		{
			Logger.Debug("");

			// Every call fetches anew; a failed fetch keeps the last good jsonData, which is
			// parsed again.
			string fetched = await getHttpWebRequestData(inputData);
			// An empty or null fetch leaves jsonData as it was: on the first call it is still
			// empty, so nothing is parsed and the table stays as it is.
			if (!string.IsNullOrEmpty(fetched))
			{
				jsonData = fetched;
			}

			if (!string.IsNullOrEmpty(jsonData))
			{
				Logger.Debug("JSON DATA // : " + jsonData);
				bool ret = ParseJson(jsonData);
				Logger.Debug(string.Format("ret:{0}", ret));

				// ParseJson clears the table before it parses, so the cache reload here replaces a
				// table that may now be empty or partly filled.
				if (!ret)
				{
					// from file
					AppsCommon.LoadAppsRecommendCache(out appsAcceleratorList);
					Logger.Debug(string.Format("==> (restore from file) count :{0}", appsAcceleratorList.Count));
				}
			}
		}

		/// <summary>
		/// Returns true only if at least one entry was added. An empty accelerator array still
		/// saves and notifies, but it returns false.
		/// </summary>
		bool ParseJson(string json)
		{
			bool ret = false;
			try
			{
				Logger.Debug("json:" + json);
				if (string.IsNullOrEmpty(json))
				{
					Logger.Debug("The JSON is empty. return!");
					return ret;
				}

				// The table is emptied before the response is checked, so a response with the
				// wrong shape also leaves it empty.
				if (appsAcceleratorList.Count != 0)
				{
					appsAcceleratorList.Clear();
				}
				
				JObject obj = JObject.Parse(json);
				if (obj["rsp"] == null || obj["rsp"]["accelerator"] == null)
				{
					Logger.Debug("The JSON is different. return!");
					return ret;
				}

				// Re-parsing the token's text gives a JArray, and any other JSON type throws and
				// is caught below.
				JArray array = JArray.Parse(obj["rsp"]["accelerator"].ToString());

				recommend_max = array.Count * 3;
				foreach (JToken token in array)
				{
					JObject item = (JObject)token;
					AppsData data = new AppsData();
					data.storeId = item["appId"]?.ToString();
                    // To support multiple appId for one accelerator
                    data.packageName2 = "";
                    // Called with ref so that the lookup can fill in the entry's second package
                    // name.
                    Singleton<FSWebAppCommon>.GetInstance().GetPackageName2(data.storeId, ref data.packageName2);
                    
					data.titleLang = item["titleLang"]?.ToString();
					data.title = item["title"]?.ToString();
					data.icon_r = item["icon_r"]?.ToString();
					data.order = item["order"]?.ToString();
                    
					// to support folder accelerator
					data.launcherApp = item["launcherApp"]?.ToString();
					data.launcherAppType = item["launcherAppType"]?.ToString();
					data.squareIcon = item["squareIcon"]?.ToString();
					Logger.Debug(string.Format("AppsHttpIcon:{0}, {1}", item["appId"]?.ToString() , item["icon_r"]?.ToString() ));
					Logger.Debug(string.Format("AppsData.squareIcon: {0}", data.squareIcon));

					// 推薦アプリのstore idからWASアプリのIDを取得して、アイコンの情報は自端末から取ってくる。
					DownloadableApp wasInfo = null;
					wasInfo = WebApp.GetAppInfoByStoreIdOrAppId(data.storeId);

					// The flag is compared as the exact string "true", so "True" or a missing
					// value takes the launcher-size branch.
					if (data.squareIcon == "true")
					{
						// ランチャーの仕様上195x104のアイコンを表示するが、WASで定義されているリソースの仕様はnormalが94x94focusedが138x138となるようにする。
						// これは98x52と140x78の2倍で表示させることを想定して決められたものである。そのため以下のリソースの取得をしている。
						// iconNormal_normal_98_52
						// iconSelect_normal_140_78
						data.normalIcon = WebApp.GetWasIcon(wasInfo, WebApp.EWasIconType.SquareIconNormalSize);
						data.focusedIcon = WebApp.GetWasIcon(wasInfo, WebApp.EWasIconType.SquareIconFocusedSize);
					}
					else
					{
						data.normalIcon = WebApp.GetWasIcon(wasInfo, WebApp.EWasIconType.WasLauncherNormalSize);
						data.focusedIcon = WebApp.GetWasIcon(wasInfo, WebApp.EWasIconType.WasLauncherFocusedSize);
					}

                    // To support accelerator's app per language
                    data.acceleratorIcon = WebApp.GetWasIcon(wasInfo, WebApp.EWasIconType.WasAcceleratorNormalSize);

					// AppsDataの値がNull、空白の場合以下の処理をする。
					// ① WASアプリのTizen.tv.xmlの<fs:service><fs:acceleratorIcon></>で指定されているアイコンを取ってくる。
					//   ここで<service:acceleratorIcon></>のに指定していないアイコンはどちらも取得しない。
					// ② ①も取れなかった場合はAPIR応答のdataを取ってくる。
					if (string.IsNullOrEmpty(data.normalIcon))
					{
						Logger.Debug("IsNullOrEmpty");
						// APIで取ってきている写真の命名規則が指定サイズ以外でも取得をできるようになっている。
						// そのためfocused,normalのサイズに従って取得をする。
						// サーバ間のパフォーマンスをよくするために、硬く書いています。変更するときはパス変更に注意！
						
						// Accelerator 			→ 250x250　を指定する。

						string normalUrl = data.icon_r;
						string focusedUrl = data.icon_r;
						string acceleratorUrl = data.icon_r;

						// The server icon is used only when no installed icon was found. The {w}
						// and {h} placeholders in icon_r are filled per size, so a template
						// "img_{w}_{h}.png" becomes "img_167_94.png" for normal and
						// "img_245_138.png" for focused, and it uses 94/138 squares when the icon
						// is square.
						data.normalIcon = data.icon_r;
						data.focusedIcon = data.icon_r;
						data.acceleratorIcon = data.icon_r;
						if (data.squareIcon == "true")
						{
							normalUrl = normalUrl.Replace("{w}", "94");
							normalUrl = normalUrl.Replace("{h}", "94");
							focusedUrl = focusedUrl.Replace("{w}", "138");
							focusedUrl = focusedUrl.Replace("{h}", "138");

							data.normalIcon = string.Format("{0}/webapp/{1}/94X94.png", DB.PATH_DATA, data.storeId);
							data.focusedIcon = string.Format("{0}webapp/{1}/138X138.png", DB.PATH_DATA, data.storeId);
						}
						else
						{
							normalUrl = normalUrl.Replace("{w}", "167");
							normalUrl = normalUrl.Replace("{h}", "94");
							focusedUrl = focusedUrl.Replace("{w}", "245");
							focusedUrl = focusedUrl.Replace("{h}", "138");

							data.normalIcon = string.Format("{0}webapp/{1}/167X94.png", DB.PATH_DATA, data.storeId);
							data.focusedIcon = string.Format("{0}webapp/{1}/245X138.png", DB.PATH_DATA, data.storeId);
						}
						acceleratorUrl = acceleratorUrl.Replace("{w}", "250");
						acceleratorUrl = acceleratorUrl.Replace("{h}", "250");
						// The accelerator icon is always 250x250, whatever the tile shape.
						data.acceleratorIcon = string.Format("{0}webapp/{1}/250X250.png", DB.PATH_DATA, data.storeId);

						DirectoryInfo di = new DirectoryInfo(DB.PATH_DATA + string.Format("webapp/{0}/", data.storeId));
						// storeId comes from the response and goes into a directory path, so this
						// check must come before the folder is created and the downloads are
						// written there.
						if (IsUnderWebAppFolder(di.FullName))
						{
							if (!di.Exists)
							{
								di.Create();
							}

							DownloadManager.Url url = null;

							// Three downloads run in the background. Each one ends in
							// IconResult.OnResult, which redraws the tile once its file exists.
							url = new DownloadManager.Url("", "", normalUrl, null, null);
							url.fullfilename = data.normalIcon;
							downloader.DownloadInBackground(url,iconResult);

							url = new DownloadManager.Url("", "", focusedUrl, null, null);
							url.fullfilename = data.focusedIcon;
							downloader.DownloadInBackground(url, iconResult);

							url = new DownloadManager.Url("", "", acceleratorUrl, null, null);
							url.fullfilename = data.acceleratorIcon;
							downloader.DownloadInBackground(url, iconResult);
						}
						else
						{
							Logger.Debug(string.Format("Invalid storeId for icon folder: {0}", data.storeId));
						}
					}

					// Add throws on a duplicate or null storeId. The general catch below then
					// takes it, which skips the save and the final notify for the whole response.
					appsAcceleratorList.Add(data.storeId, data);
					
					Logger.Debug(string.Format("title: {0} / storeId: {1}",data.title, data.storeId));
					Logger.Debug(string.Format("AppsData.normalIcon      : {0}", data.normalIcon));
					Logger.Debug(string.Format("AppsData.focusedIcon     : {0}", data.focusedIcon));
					Logger.Debug(string.Format("AppsData.acceleratorIcon : {0}", data.acceleratorIcon));

					// Update per app
					Singleton<AppsRecommendManager>.GetInstance().UpdateAppInfo(data.storeId);
					// Set per item, so a later failure still returns true if an earlier item was
					// added.
					ret = true;
				}

				// The cache is written only after the whole array has been processed.
				SaveAppsRecommendInfo();

				Singleton<AppsRecommendManager>.GetInstance().NotifiyUpdate(EAppsType.RecommendDataUpdate);
			}
			catch (JsonReaderException e)
			{
				Logger.Debug("JsonReaderException : " + e.Message);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
			}

			// Both catch blocks leave ret as it was, so the caller reloads the cache if no item
			// was added.
			return ret;
		}

		/// <summary>
		/// Replaces the icon paths of an app that is already in the table with its installed icons,
		/// then saves. Store ids that are not in the table are ignored.
		/// </summary>
		public void UpdateWasAppIconPath(string storeId)
		{
			Logger.Debug("");

			// UI thread
			// do not need thread
			DownloadableApp wasInfo = WebApp.GetAppInfoByStoreIdOrAppId(storeId);

			// check Did it have icon info from server ?
			if (appsAcceleratorList.ContainsKey(storeId) == true)
			{
				// The launcher sizes are used here whatever the entry's squareIcon value is.
				appsAcceleratorList[storeId].normalIcon = WebApp.GetWasIcon(wasInfo, WebApp.EWasIconType.WasLauncherNormalSize);
				appsAcceleratorList[storeId].focusedIcon = WebApp.GetWasIcon(wasInfo, WebApp.EWasIconType.WasLauncherFocusedSize);
                appsAcceleratorList[storeId].acceleratorIcon = WebApp.GetWasIcon(wasInfo, WebApp.EWasIconType.WasAcceleratorNormalSize);

				// For icon download after installation, it need UI thread due to FileDownloader
				Singleton<AppsRecommendManager>.GetInstance().UpdateAppInfo(storeId);

				SaveAppsRecommendInfo();
			}
		}

		/// <summary>
		/// Resolves both paths and requires dirPath to sit strictly inside the webapp folder. If
		/// the data path is "/opt/data/", then store id "abc" gives "/opt/data/webapp/abc/" and
		/// passes, while "../abc" resolves to "/opt/data/abc/" and fails.
		/// </summary>
		private static bool IsUnderWebAppFolder(string dirPath)
		{
			// The single trailing separator stops a sibling folder such as "webapp2" from matching
			// the prefix.
			string basePath = Path.GetFullPath(Path.Combine(DB.PATH_DATA, "webapp")).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(dirPath);
			// The length test rejects the webapp folder itself.
			return fullPath.StartsWith(basePath, StringComparison.Ordinal) && fullPath.Length > basePath.Length;
		}

		void SaveAppsRecommendInfo()
		{
			Logger.Debug("");
			AppsCommon.SaveAppsRecommendCache(appsAcceleratorList);
		}


		/// <summary>
		/// A store id that is already in the table is ignored, with no save and no notify. A new
		/// one is added, saved and announced at once.
		/// </summary>
		public void RecommendAddItem(AppsData data)
		{
			Logger.Debug("");
			if (appsAcceleratorList.ContainsKey(data.storeId) == false)
			{
				appsAcceleratorList.Add(data.storeId, data);
				SaveAppsRecommendInfo();
				Singleton<AppsRecommendManager>.GetInstance().NotifiyUpdate(EAppsType.RecommendDataUpdate);
			}
		}
	}
}
