/*
 * Keeps the recent-apps list on disk as one JSON array and reloads it from there.
 * SaveAppsRecentCache queues the write as a low-priority event and fires the update notifications.
 * The dirty flag makes saves that arrive before the queued write runs return at once, without
 * queuing or notifying. LoadAppsRecentCache always hands back a list, and that list is empty when
 * the file can't be read or parsed.
 */
namespace Tizen.Tv.App.CoBA.Components.Apps
{
	using System;
	using System.Collections.Generic;
	using Tizen.TV.Service.CoBA.Common;
	using Newtonsoft.Json;
	
	public sealed partial class AppsRecentManager : Singleton<AppsRecentManager>, IAppsCache
	{
		/// <summary>
		/// Set when a write is queued and cleared when OnSaveOnMainThread runs. While it is set,
		/// SaveAppsRecentCache does nothing.
		/// </summary>
		private bool dirty = false;

		/// <summary>
		/// Hides every entry but keeps it in the list, then saves. The update flag is passed
		/// through to choose whether listeners are notified.
		/// </summary>
		public void ClearAllCache(bool update = true)
		{
			FSLogger.Debug("ClearAllCache");

			foreach (AppsData data in recentDataDB)
			{
				data.visible = false;
			}
			SaveAppsRecentCache(recentDataDB, update);
		}

		public bool ExistsCacheFile()
		{
            return FSFile.Exists(APPS_RECENT_DB_PATH);
		}
		public void LoadCache(out Dictionary<string, AppsData> appsCache)
		{
			appsCache = null;
		}
		public void SaveCache(Dictionary<string, AppsData> appsCache)
		{
		}

		/// <summary>
		/// Runs the queued write. It clears dirty first, so a save requested after this point can
		/// queue again. An empty list writes nothing into the opened file.
		/// </summary>
		private void OnSaveOnMainThread(FSEventManager.Object obj)
		{
			try
			{
				dirty = false;

				FSLogger.Debug("OnSaveOnMainThread");
                List<AppsData> appsCache = (List<AppsData>)obj.param[0];
				using (FSStreamWriter writer = new FSStreamWriter(APPS_RECENT_DB_PATH))
				{
					FSLogger.Debug("appsCache.Count: " + appsCache.Count);
					if (appsCache.Count != 0)
					{
						string serializedData = JsonConvert.SerializeObject(appsCache);
						writer.WriteLine(serializedData);
					}
				}
			}
			catch (Exception e)
			{
				FSLogger.Exception(e);
			}
		}

		/// <summary>
		/// Notifications for both the recent and recommend listeners go out only when this call
		/// queues a write. When a write is already pending, the call is dropped along with its
		/// notifications.
		/// </summary>
		public void SaveAppsRecentCache(List<AppsData> appsCache, bool update = true)
		{
			FSLogger.Debug("SaveAppsRecommendCache");
			try
			{
				if (!dirty)
				{
					dirty = true;

					FSEventManager.Send(OnSaveOnMainThread, new FSEventManager.Object(this, appsCache), FSEventManager.Priority.Low);
					FSEventManager.Send(OnSaveOnMainThread, new FSEventManager.Object(this, appsCache), FSEventManager.Priority.Low);
					if (update)
					{
						NotifiyUpdate(AppsType.RecentDataUpdate);
						Singleton<AppsRecommendManager>.GetInstance().NotifiyUpdate(AppsType.RecommendDataUpdate);
					}
				}
			}
			catch (Exception e)
			{
				FSLogger.Error(e);
			}
		}

		/// <summary>
		/// A missing file and bad JSON are both logged and ignored, so appsCache is never null on
		/// return.
		/// </summary>
		public void LoadAppsRecentCache(out List<AppsData> appsCache)
		{
			FSLogger.Debug("LoadAppsRecentCache");

			appsCache = null;
			try
			{
				string content = "";
				using (FSStreamReader reader = new FSStreamReader(APPS_RECENT_DB_PATH))
				{
					content = reader.ReadToEnd();
					appsCache = JsonConvert.DeserializeObject<List<AppsData>>(content);
				}
			}
			catch (Exception e)
			{
				FSLogger.Error("File is not found : " + e.Message);
			}

			if (appsCache == null)
			{
				FSLogger.Debug("appsCache is null!!!!");
				appsCache = new List<AppsData>();
			}
		}
	}
}
