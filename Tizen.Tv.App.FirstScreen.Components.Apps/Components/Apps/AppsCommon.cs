/*
 * Keeps the "last input for recents" config value pointing at the app source, adds app tiles from
 * the recent and recommended rows to the home launcher, and stores the two apps caches as JSON.
 * AppsCommon registers for four config keys when it is built and removes them in its finalizer.
 * OnChange sends each change to a handler, and three of those handlers write
 * {"source_type":"app-source"} to HomeGuideLastInputForRecents. AppsAddToHome finds the AppsData
 * for a tile, builds a web app component id from it, and adds that component through
 * AppListManager after writing its preview fields. The static Save/Load pairs write whole
 * collections to fixed files and rebuild them, and saving the recent cache also tells both
 * managers to refresh.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Tizen.TV.DownloadableApplications;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components.Web;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    	public class AppsCommon : Singleton<AppsCommon>, IChangeApp, IConfigStrListener, IConfigIntListener
	{
		/// <summary>
		/// Registration happens in the constructor, so the singleton gets LastService,
		/// MostRecentFg, LastServiceAppResume and UseMode changes as soon as it exists;
		/// UnRegisterConfigChange must name the same four keys so that no listener is left behind.
		/// </summary>
		public AppsCommon()
		{
			RegisterConfigChange();
		}

		~AppsCommon()
		{
			UnRegisterConfigChange();
		}

		public void RegisterConfigChange()
		{
			ConfigAdapter.GetInstance().RegisterConfigStrChanged (ConfigAdapter.EStrKey.LastService, this);
			ConfigAdapter.GetInstance().RegisterConfigStrChanged (ConfigAdapter.EStrKey.MostRecentFg, this);
			ConfigAdapter.GetInstance().RegisterConfigStrChanged (ConfigAdapter.EStrKey.LastServiceAppResume, this);

			ConfigAdapter.GetInstance().RegisterConfigIntChanged (ConfigAdapter.EIntKey.UseMode, this);
		}

		public void UnRegisterConfigChange()
		{

			ConfigAdapter.GetInstance().UnregisterConfigStrChanged (ConfigAdapter.EStrKey.LastService, this);
			ConfigAdapter.GetInstance().UnregisterConfigStrChanged (ConfigAdapter.EStrKey.MostRecentFg, this);
			ConfigAdapter.GetInstance().UnregisterConfigStrChanged (ConfigAdapter.EStrKey.LastServiceAppResume, this);

			ConfigAdapter.GetInstance().UnregisterConfigIntChanged (ConfigAdapter.EIntKey.UseMode, this);
		}

		/// <summary>
		/// Only UseMode is handled. Any other int key is ignored without error, unlike the string
		/// overload below, which throws.
		/// </summary>
		public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
		{
			switch(key)
			{
			case ConfigAdapter.EIntKey.UseMode:
				OnChangeUseMode(key, changedValue);
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// An unregistered string key throws here, and the exception goes back to the ConfigAdapter
		/// code that raised the change.
		/// </summary>
		public void OnChange(ConfigAdapter.EStrKey key, string changedValue)
		{
			switch(key)
			{
			case ConfigAdapter.EStrKey.LastService:
				OnLastServiceChanged(key, changedValue);
				break;

			case ConfigAdapter.EStrKey.MostRecentFg:
				OnMostRecentFgChanged(key, changedValue);
				break;

			case ConfigAdapter.EStrKey.LastServiceAppResume:
				OnLastServiceAppResumeChanged(key, changedValue);
				break;
			default:
				throw new global::System.Exception(string.Format("Unknown key:{0}", key));
			}

		}

		/// <summary>
		/// The value itself is only logged. Any UseMode change makes the recents manager rebuild
		/// its apps layer.
		/// </summary>
		private void OnChangeUseMode(ConfigAdapter.EIntKey key, int changedValue)
		{
			Logger.Debug (string.Format ("key:{0} -> changedValue:{1}", key, changedValue));
            Singleton<AppsRecentManager>.GetInstance().NotifiyUpdate(EAppsType.AppsLayerUpdate);
		}

		/// <summary>
		/// Acts only when the new last service is exactly "app-source". It then reads the stored
		/// last-input JSON and replaces it only when that input was a TV or media type source.
		/// </summary>
		private void OnLastServiceChanged(ConfigAdapter.EStrKey key, string changedValue)
		{
			if(!changedValue.Equals("app-source"))
				return;

			string currentSource;

			ConfigAdapter.GetInstance().GetConfigStr (ConfigAdapter.EStrKey.HomeGuideLastInputForRecents, out currentSource);

			Logger.Debug (string.Format ("currentSource:{0} / changedValue:{1}", currentSource, changedValue));

			string source_type = "";
			try
			{
				// If the stored value is not valid JSON, the exception is logged and source_type
				// stays "", so nothing below matches and the stored value is kept.
				JObject o = JObject.Parse(currentSource);

				// A missing "source_type" property gives null, which the ?? turns into "", so the
				// checks below never see null.
				source_type = o ["source_type"]?.ToString() ?? "";
				Logger.Debug ( "source_type:" + source_type);
			}
			catch (Newtonsoft.Json.JsonReaderException e)
			{
				Logger.Debug ("MESSAGE :" + e);
			}

			// "tv-service" must match exactly, but the others only need to appear somewhere in the
			// value. For example, "usb_storage" contains "usb", so the stored input is replaced
			// with app-source.
			if (source_type.Equals ("tv-service")
				|| source_type.Contains ("usb")
				|| source_type.Contains ("dlna")
				|| source_type.Contains ("ptp")
				|| source_type.Contains ("widi")) 
			{
				// The new object holds only source_type, so any other properties of the earlier
				// stored value are dropped.
				JObject NewCurrentSource = new JObject();
				NewCurrentSource.Add("source_type", "app-source");

				ConfigAdapter.GetInstance().SetConfigStr (ConfigAdapter.EStrKey.HomeGuideLastInputForRecents, NewCurrentSource.ToString());
			}
		}

		/// <summary>
		/// Empty and "none" mean there is no foreground app, so the stored input is left alone.
		/// </summary>
		private void OnMostRecentFgChanged(ConfigAdapter.EStrKey key, string storeId)
		{
			Logger.Debug (string.Format("changedValue:{0}", storeId));

			if(string.IsNullOrEmpty(storeId) || storeId.Equals("none"))
			{
				Logger.Debug ("empty~");
				return;
			}

			DownloadableApp appInfo = WebApp.GetAppInfoByStoreIdOrAppId (storeId);

			// An id that matches no known downloadable app changes nothing.
			if (appInfo == null) {
				return;
			}

			Logger.Debug (string.Format ("appInfo.IsTicker:{0} / appInfo.IsHidden:{1}", appInfo.IsTicker, appInfo.IsHidden));

			// Ticker and hidden apps do not count as a user-facing foreground app, so they never
			// move the recents input to app-source.
			if (appInfo.IsTicker || appInfo.IsHidden) {
				Logger.Debug ("this is ticker");

				return;
			}

			JObject NewCurrentSource = new JObject();
			NewCurrentSource.Add("source_type", "app-source");

			ConfigAdapter.GetInstance().SetConfigStr (ConfigAdapter.EStrKey.HomeGuideLastInputForRecents, NewCurrentSource.ToString());
		}

		/// <summary>
		/// Unlike the foreground handler, this one does no app lookup. Any value that is not empty
		/// and not "none" is enough to set app-source.
		/// </summary>
		private void OnLastServiceAppResumeChanged(ConfigAdapter.EStrKey key, string changedValue)
		{
			Logger.Debug (string.Format("changedValue:{0}", changedValue));

			if(string.IsNullOrEmpty(changedValue) || changedValue.Equals("none"))
			{
				Logger.Debug ("empty~");
				return;
			}

			JObject NewCurrentSource = new JObject();
			NewCurrentSource.Add("source_type", "app-source");

			ConfigAdapter.GetInstance().SetConfigStr (ConfigAdapter.EStrKey.HomeGuideLastInputForRecents, NewCurrentSource.ToString());
		}

		/// <summary>
		/// interface of IChangeApp
		/// </summary>
		/// <param name="id">Identifier.</param>
		public void OnAddApp(string id)
		{
			Logger.Debug ("OnAddApp :" + id);
		}

		/// <summary>
		/// interface of IChangeApp
		/// </summary>
		/// <param name="id">Identifier.</param>
		public void OnMoveApp(string id)
		{
			Logger.Debug ("OnMoveApp :" + id);
		}

		/// <summary>
		/// interface of IChangeApp
		/// </summary>
		/// <param name="id">Identifier.</param>
		public void OnRemoveApp(string id)
		{
			Logger.Debug ("OnRemoveApp :" + id);
		}

		/// <summary>
		/// childID combines a component type with an instance id. The type picks the manager
		/// (recent or recommend), and the instance id is used both to find the AppsData and as the
		/// new web app instance. A type that matches neither leaves appsData null, and nothing is
		/// added.
		/// </summary>
		public void AppsAddToHome(string childID)
		{
			try
			{
				Logger.Debug ("childID:" + childID);

				string compType;
				string compInstance;
				Component.SeperateComponentID(childID, out compType, out compInstance);

				EAppsLayerType appsLayerType = EAppsLayerType.Recommend;
				AppsData appsData = null;

				if (compType == CompAppsRecent.CLASS_ID) 
				{
					appsLayerType = EAppsLayerType.Recent;
					appsData = Singleton<AppsRecentManager>.GetInstance().AppsDataById(compInstance);
				}
				else if (compType == CompAppsRecommend.CLASS_ID) 
				{
					appsData = Singleton<AppsRecommendManager>.GetInstance().AppsDataById(compInstance);
				}

				if (appsData != null) 
				{
					AppListManager appListManager = new AppListManager(null);

					// The home entry gets the same instance id under the web app class, so adding
					// the same app from either row leads to the same componentID and is caught by
					// the check below.
					string componentID = Component.ComponentID(CompWebApp.CLASS_ID, compInstance);

					Logger.Debug (string.Format ("instanceId:{0} /title:{1} / componentID:{2}", compInstance, appsData.title, componentID));

					if(!appListManager.CheckComponent(componentID))
					{
						PreviewManager previewManager = new PreviewManager();
						previewManager.Set(compInstance, "focused_icon", appsData.focusedIcon, false);
						previewManager.Set(compInstance, "unfocused_icon", appsData.normalIcon, false);
						previewManager.Set(compInstance, "stored_id", appsData.storeId, false);

						bool success = false;

						// Exactly one storeId takes this path. Its title and a fixed position are
						// stored, it is put in with InsertComponent instead of AddComponent, and
						// it takes focus when that succeeds.
						if (appsData.storeId == "3201710015067") 
						{
							Logger.Debug ("this is universal guide -> auto insert component");
							previewManager.Set(compInstance, "title", appsData.title, false);
							previewManager.Set(compInstance, "fixed_position", "true", true);

							Component component = appListManager.InsertComponent (null, componentID, false, null);

							if (component != null) {
								component.SetFocus ();
								success = true;
							}
						} 
						else 
						{
							previewManager.Set(compInstance, "title", appsData.title, true);
							success = appListManager.AddComponent (componentID, true, null);
						}

						// The source row is updated only after a successful add. A recent tile is
						// removed from recents by its instance id, and the recommend row is only
						// told to refresh.
						if (success) 
						{
							if (appsLayerType == EAppsLayerType.Recent) 
							{
                                Singleton<AppsRecentManager>.GetInstance().RecentRemoveItemByStoreId (compInstance, false);
							} 
							else if (compType == CompAppsRecommend.CLASS_ID) 
							{
                                Singleton<AppsRecommendManager>.GetInstance().NotifiyUpdate(EAppsType.RecommendDataUpdate);
							}
						}
					}
					else
					{
						// The exception is built only so it can be logged. It is not thrown, and
						// the method returns normally.
						Exception exception = new Exception(string.Format("This componentID is exist!!:{0}", componentID));
						Logger.Exception(exception);
					}
				}
			}
			catch (Exception e)
			{
				Logger.Exception (e);
			}
		}
			
		/// <summary>
		/// Launchers the app list by store identifier.
		/// return List<string> in appsDataList is null or contains string
		/// </summary>
		/// <param name="appsDataList">Apps data list.</param>
		public static void LauncherAppListByStoreId(out List<string> appsDataList)
		{
			appsDataList = new List<string>();

			AppListManager appListManager = new AppListManager(null);
			List<string> components = appListManager.Components ();

			foreach (string appsData in components) 
			{
				string componentType;
				string instanceId;
				Component.SeperateComponentID (appsData, out componentType, out instanceId);

				Logger.Debug (string.Format ("appsData:{0} / classId:{1} / instanceId:{2}", appsData, componentType, instanceId));

				if (componentType == CompWebApp.CLASS_ID || componentType == "org.tizen.browser") 
				{
					if (string.IsNullOrEmpty (instanceId)) {
						appsDataList.Add(componentType);
					} else {
						appsDataList.Add(instanceId);
					}
				}
			}
		}

		public static readonly string EdenRecommendedPath = DB.PATH_DATA + "/csapps/firstscreen_data/edenRecommended/";
		/// <summary>
		/// Saves the apps recommend cache.
		/// </summary>
		/// <param name="appsCache">Apps cache.</param>
		public static void SaveAppsRecommendCache(Dictionary<string, AppsData> appsCache)
		{
			Logger.Debug ("SaveAppsRecommendCache");

			try
			{
				using (CSStreamWriter writer = new CSStreamWriter(APPS_RECOMMEND_DB_PATH))
				{
					Logger.Debug ("appsCache.Count: " + appsCache.Count.ToString());

					if (appsCache.Count != 0)
					{
						string jsonString = JsonConvert.SerializeObject (appsCache);
						writer.WriteLine(jsonString);
					}
				}
			}
			catch (Exception e)
			{
				Logger.Error (e);
			}
		}

		/// <summary>
		/// Loads the apps recommend cache.
		/// </summary>
		/// <param name="appsCache">Apps cache.</param>
		public static void LoadAppsRecommendCache(out Dictionary<string, AppsData> appsCache)
		{
			Logger.Debug ("LoadAppsRecommendCache");

			appsCache = null;

			try
			{
				string jsonStringFromDB = "";
				using (CSStreamReader reader = new CSStreamReader(APPS_RECOMMEND_DB_PATH))
				{
					jsonStringFromDB = reader.ReadToEnd();
					appsCache = JsonConvert.DeserializeObject<Dictionary<string, AppsData>>(jsonStringFromDB);
				}		
			}
			catch (Exception e) 
			{
				Logger.Error ("File is not found : " + e.Message);
			}

			if (appsCache == null)
			{
				Logger.Debug ("appsCache is null!!!!");
				appsCache = new Dictionary<string, AppsData> ();
			}
		}

		/// <summary>
		/// Saves the apps recent cache.
		/// </summary>
		/// <param name="appsCache">Apps cache.</param>
		public static void SaveAppsRecentCache(List<AppsData> appsCache)
		{
			Logger.Debug ("SaveAppsRecommendCache");

			try
			{
				using (CSStreamWriter writer = new CSStreamWriter(APPS_RECENT_DB_PATH))
				{
					Logger.Debug ("appsCache.Count: " + appsCache.Count.ToString());

					if (appsCache.Count != 0)
					{
						string jsonString = JsonConvert.SerializeObject (appsCache);
						writer.WriteLine(jsonString);
					}

                    Singleton<AppsRecentManager>.GetInstance().NotifiyUpdate(EAppsType.RecentDataUpdate);
                    Singleton<AppsRecommendManager>.GetInstance().NotifiyUpdate(EAppsType.RecommendDataUpdate);
				}
            }
			catch (Exception e)
			{
				Logger.Error (e);
			}
		}

		/// <summary>
		/// Loads the apps recent cache.
		/// </summary>
		/// <param name="appsCache">Apps cache.</param>
		public static void LoadAppsRecentCache(out List<AppsData> appsCache)
		{
			Logger.Debug ("LoadAppsRecentCache");

			appsCache = null;

			try
			{
				string jsonStringFromDB = "";
				using (CSStreamReader reader = new CSStreamReader(APPS_RECENT_DB_PATH))
				{
					jsonStringFromDB = reader.ReadToEnd();
					appsCache = JsonConvert.DeserializeObject<List<AppsData>>(jsonStringFromDB);
				}		
			}
			catch (Exception e) 
			{
                Logger.Error ("File is not found : " + e.Message);
			}

			if (appsCache == null)
			{
				Logger.Debug ("appsCache is null!!!!");
				appsCache = new List<AppsData> ();
			}
		}

		#region Global function
		/// <summary>
		/// Finds the item with the same storeId in the list.
		/// </summary>
		/// <returns>The matching item, or null if there is none.</returns>
		/// <param name="appsDataList">Apps data list.</param>
		/// <param name="storeId">Store identifier.</param>
		public static AppsData CheckDuplication(List<AppsData> appsDataList, string storeId)
		{
		    foreach (AppsData appsData in appsDataList)
			{
				if(storeId == appsData.storeId)
				{
					return appsData;
				}
			}

			return null;
		}

		/// <summary>
		/// Builds a new list, so original is not changed. Hidden items are dropped first and the
		/// rest are reversed; for example, [A visible, B hidden, C visible] gives [C, A].
		/// </summary>
		public static void ReverseShowCacheData (out List<AppsData> appsData, List<AppsData> original)
		{
			appsData = new List<AppsData> ();

			foreach (AppsData item in original) 
			{
				if (item.visible)
					appsData.Add (item);
			}

			appsData.Reverse ();
		}
		#endregion Global function

		//For lock
		static object autolock = new object();

		/// <summary>
		/// Apps cache paths
		/// </summary>
		public static readonly string APPS_RECOMMEND_DB_PATH = DB.PATH_DATA + ".appsRecommendCache";
		/// <summary>
		/// Both cache paths add a suffix straight onto DB.PATH_DATA with no "/" in between, unlike
		/// EdenRecommendedPath, which adds a directory.
		/// </summary>
		public static readonly string APPS_RECENT_DB_PATH = DB.PATH_DATA + ".appsRecentCache";
		public static readonly string MAKE_YOUR_SMARTHUB_PATH = "/home/owner/share/voltapps/firstscreen_data/makeYourSmartDataAssist.txt";
	}

	/// <summary>
	/// The public fields are what JsonConvert writes into and reads from the recent and recommend
	/// cache files, so renaming a field makes earlier cache files load without that value.
	/// </summary>
	public class AppsData
	{
        public string packageName2;
        public string storeId;
		public string appType;
		public string icon_r;
		public string launcherApp;
		public string launcherAppType;
		public string order;
		public string title;
		public string titleLang;
		public string url;

		//From network data
		public string normalIconUrl;
		public string focusedIconUrl;
		public string acceleratorIconUrl;

		//Saved path in local
		public string normalIcon;
		public string focusedIcon;
		public string acceleratorIcon;

		public bool visible;
		public EAppsLayerType appsLayerType;
		public int installedSourceType;
		public string squareIcon;

		/// <summary>
		/// MemberwiseClone is a shallow copy, but every field is a string, bool, int or enum, so
		/// the copy shares no mutable state with the original.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone ();
		}
	}

	/// <summary>
	/// A plain holder with public fields and no behaviour; the local icon paths mirror the ones in
	/// AppsData.
	/// </summary>
	public class MakeYourSmarthubData
	{
		public string appId;
		public string icon;
		public string icon_r;
		public string launcherApp;
		public string launcherAppType;
		public string order;
		public string title;
		public string titleLang;
		public string url;

		//Saved path in local
		public string acceleratorIcon;
		public string focusedIcon;
		public string normalIcon;
	}
}
