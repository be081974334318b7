/*
 * Launches the target behind a web-app tile from a WebAppTileLaunchData record. Launch lets the
 * Disclaimer singleton take over unless the play url carries a force_launch flag, then dispatches
 * on action_type to a helper that calls AppLauncher. Each helper returns true once its launch call
 * is made, except the app-control path, which can return false. A null or unmatched action type
 * also returns false.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Tizen.TV.DownloadableApplications;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components.Web
{
	/// <summary>
	/// Field data for one tile launch. action_play_url is also parsed as a JSON string that may
	/// hold force_launch.
	/// </summary>
	public class WebAppTileLaunchData
	{
		public string stored_id { get; set; }
		public string action_play_url { get; set; }
		public string action_type { get; set; }
		public string extra_app_id { get; set; }
		public long tile_id { get; set; }
		public string section_title { get; set; }
}

	public class WebAppTileLauncher
	{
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
			Logger.Debug("Extra App Id: " + launchData.extra_app_id);
			AppLauncher.LaunchCommand(launchData.extra_app_id, launchData.action_play_url, command);
			return true;
		}

		public bool Launch()
		{
			Logger.Debug($"Launch Type: {launchData?.action_type}");
			// If the Disclaimer launch for SmartHubSetup returns true, the tile's own launch is
			// skipped and Launch still reports true.
			if (GetForceLaunch() == false)
			{
				if (Singleton<Disclaimer>.GetInstance().Launch(Disclaimer.ELaunchType.SmartHubSetup) == true)
				{
					Logger.Debug($"Launch Disclaimer");
					return true;
				}
			}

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
			}

			return false;
		}

		/// <summary>
		/// Returns true only when the play url parses as JSON whose force_launch renders as "1".
		/// Both {"force_launch":1} and {"force_launch":"1"} pass, while {"force_launch":true}
		/// renders "True" and fails. An empty or non-JSON url is logged and gives false.
		/// </summary>
		private bool GetForceLaunch()
		{
			try
			{
				Logger.Debug($"action_play_url : {launchData?.action_play_url}");
				if (String.IsNullOrEmpty(launchData?.action_play_url)) return false;

				JObject json = JObject.Parse(launchData.action_play_url);
				if (json["force_launch"]?.ToString() == "1") return true;
			}
			catch (Exception e)
			{
				Logger.Error(e);
			}
			return false;
		}

		/// <summary>
		/// If LockStatus is true for the store id, the preview launcher is used. Otherwise the app
		/// is launched directly with a payload carrying the caller package, the play url, and
		/// splash and relocation keys.
		/// </summary>
		private bool LaunchNetflix()
		{
			if (Singleton<FSWebAppCommon>.GetInstance().LockStatus(launchData.stored_id))
			{
				AppLauncher.LaunchNetflixPreview(launchData.stored_id, launchData.action_play_url);
			}
			else
			{
				Dictionary<string, string> payload = new Dictionary<string, string>();
				payload.Add("--root", "app");
				payload.Add("--app-js", "netflix");
				payload.Add("callerid", DB.PACKAGE_NAME);
				payload.Add("action_play_url", launchData.action_play_url);
				payload.Add("__K_SPLASH_SCREEN", "LA_UI_DEFAULT");
				payload.Add("__LEGACY_LAUNCH__", "true");
				payload.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
				AppLauncher.LaunchApp("org.tizen.netflix-app", payload);
			}
			return true;
		}

		/// <summary>
		/// Same split as LaunchNetflix, but the direct launch payload lacks the legacy-launch key.
		/// </summary>
		private bool LaunchAmazon()
		{
			if (Singleton<FSWebAppCommon>.GetInstance().LockStatus(launchData.stored_id))
			{
				AppLauncher.LaunchAmazonePreview(launchData.stored_id, launchData.action_play_url);
			}
			else
			{
				Dictionary<string, string> payload = new Dictionary<string, string>();
				payload.Add("--root", "app");
				payload.Add("--app-js", "amazon");
				payload.Add("callerid", DB.PACKAGE_NAME);
				payload.Add("action_play_url", launchData.action_play_url);
				payload.Add("__K_SPLASH_SCREEN", "LA_UI_DEFAULT");
				payload.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
				AppLauncher.LaunchApp(CompWebApp.APP_AMAZON_ON1, payload);
			}
			return true;
		}

		/// <summary>
		/// Two fixed store ids get their own preview launchers, and every other store id goes to
		/// the common preview.
		/// </summary>
		private bool LaunchApps()
		{
			Logger.Debug($"storedId:{launchData.stored_id}");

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
			Logger.Debug("Extra App Id: " + launchData.extra_app_id);
			AppLauncher.LaunchCommonPreview(launchData.extra_app_id, launchData.action_play_url);
			return true;
		}

		/// <summary>
		/// Targets extra_app_id, not stored_id, for the content preview.
		/// </summary>
		private bool LaunchContent()
		{
			AppLauncher.LaunchContentPreview(launchData.extra_app_id, launchData.action_play_url);
			return true;
		}

		/// <summary>
		/// Resolves the store id to an app id through AppDB, and the sync state is only logged. An
		/// empty app id or any exception returns false; otherwise the app launches with only the
		/// caller id and play url.
		/// </summary>
		private bool LaunchAppViaAppControl()
		{
			try
			{
				AppDB appDB = new AppDB();
				Logger.Debug($"storedId [{launchData.stored_id}]");

				appDB.GetDBSyncStatus(out WASDBSyncState sync);
				Logger.Debug($"AppDB.WASDBSyncState [{sync}]");

				string appId = appDB.GetAppId(launchData.stored_id);
				if (string.IsNullOrEmpty(appId))
				{
					Logger.Error($"[{launchData.stored_id} is NULL");
					return false;
				}
				Dictionary<string, string> payload = new Dictionary<string, string> {
					{ "callerid",  DB.PACKAGE_NAME },
					{ "action_play_url",  launchData.action_play_url}
				 };

				AppLauncher.LaunchApp(appId, payload);
				return true;
			}
			catch (Exception e)
			{
				Logger.Error($"DownloadableApplications got exception: {e}");
				return false;
			}
		}
	}
}
