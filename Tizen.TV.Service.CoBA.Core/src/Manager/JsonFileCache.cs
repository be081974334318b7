/*
 * Keeps one value of type DataType mirrored in a JSON file under DB.PATH_DATA. It loads the value
 * when constructed and replaces it whenever the caller-supplied build function returns a non-null
 * result. UpdateCacheAsync runs that rebuild on a background thread. A request that arrives while
 * a rebuild is running only sets a flag, so any burst of requests leads to at most one further
 * rebuild. After each successful load or rebuild, the notify callback receives the new value.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json;
using System.Threading;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
	internal class JsonFileCache<DataType> where DataType : new()
	{
		private string path = null;
		/// <summary>
		/// Stays default(DataType) until a load or rebuild succeeds; Data() returns it without
		/// taking autoLock.
		/// </summary>
		private DataType data = default(DataType);

		public delegate DataType BuildFunc();
		public delegate void NotifyFunc(DataType data);

		private BuildFunc fn_Build = null;
		private NotifyFunc fn_Notify = null;

		private readonly object autoLock = new object();

		public JsonFileCache(string fileName,
			BuildFunc build,
			NotifyFunc notify)
		{
			path = DB.PATH_DATA + fileName;
			fn_Build = build;
			fn_Notify = notify;

			// Load runs inside the constructor, so notify can fire before construction returns; a
			// missing or unparsable file is only logged and leaves data at its default.
			Load();
		}

		private void Load()
		{
			using (new CheckTime(string.Format("Load [{0}]", path)))
			{
				try
				{
					string dataFromFile = null;
					using (var sr = new FSStreamReader(path))
					{
						dataFromFile = sr.ReadToEnd();
					}

					DataType loadedData = JsonConvert.DeserializeObject<DataType>(dataFromFile);
					// A null result, as from a file holding the JSON literal null, keeps the
					// current value and skips notify.
					if (loadedData != null)
					{
						data = loadedData;
						fn_Notify?.Invoke(data);
					}
				}
				catch (Exception e)
				{
					FSLogger.Error("Can't load CacheFile. " + e.Message);
				}
			}
		}

		private void Save()
		{
			using (new CheckTime(string.Format("Save [{0}]", path)))
			{
				try
				{
					using (var sw = new FSStreamWriter(path))
					{
						string JSON = JsonConvert.SerializeObject(data);
						sw.WriteLine(JSON);
					}
				}
				catch (Exception e)
				{
					FSLogger.Error("Can't save CacheFile. " + e.Message);
				}
			}
		}

		private void Sync()
		{
			using (new CheckTime(string.Format("Sync [{0}]", path)))
			{
				try
				{
					if (fn_Build == null)
						return;

					var data = fn_Build();
					// The value is stored, then persisted, then announced; Save logs its own
					// failures, so notify still runs when the write fails.
					if (data != null)
					{
						this.data = data;
						Save();
						fn_Notify?.Invoke(data);
					}
				}
				catch (Exception e)
				{
					FSLogger.Error("Can't save CacheFile. " + e.Message);
				}
			}
		}

		private Thread cacheUpdateThread = null;
		private bool retryUpdateCache = false;

		private void UpdateCacheFunc()
		{
			Sync();
			// cacheUpdateThread is cleared and the retry flag checked under the same lock
			// UpdateCacheAsync uses. A request made during Sync therefore either sees the running
			// thread and sets the flag, or sees null and starts its own thread.
			lock(autoLock)
			{
				cacheUpdateThread = null;
				if (retryUpdateCache)
				{
					FSLogger.Info(string.Format("Restart UpdateCacheThread [{0}]", path));
					retryUpdateCache = false;

					cacheUpdateThread = new Thread(UpdateCacheFunc);
					cacheUpdateThread.IsBackground = true;
					cacheUpdateThread.Start();
				}
			}
		}

		public void UpdateCacheAsync()
		{
			lock (autoLock)
			{
				if (cacheUpdateThread == null)
				{
					FSLogger.Info(string.Format("Start UpdateCacheThread [{0}]", path));
					retryUpdateCache = false;

					cacheUpdateThread = new Thread(UpdateCacheFunc);
					cacheUpdateThread.IsBackground = true;
					cacheUpdateThread.Start();
				}
				else
				{
					FSLogger.Info("UpdateCacheThread is currently running.");
					// Several calls during one run set the same flag and produce a single extra
					// rebuild.
					retryUpdateCache = true;
				}
			}
		}

		public DataType Data()
		{
			return data;
		}
	}
}
