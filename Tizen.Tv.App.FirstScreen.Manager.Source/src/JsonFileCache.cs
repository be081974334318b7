/*
 * Keeps one DataType value mirrored in a JSON file under DB.PATH_DATA. The constructor loads the
 * file and passes a non-null result to the notify callback. UpdateCacheAsync runs the build
 * callback on a background thread, then stores, saves and notifies its non-null result. A request
 * made while that thread runs sets a flag, so one more rebuild follows it. Data returns the latest
 * value, and Ext returns a WeakReference target or null.
 */
using Newtonsoft.Json;
using System;
using System.Threading;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    internal static class Ext
    {
        /// <summary>
        /// Returns null once the target has been collected, so callers use a null check instead of
        /// TryGetTarget.
        /// </summary>
        public static T Get<T>(this WeakReference<T> reference) where T : class
        {
            if (reference.TryGetTarget(out T strongRef))
            {
                return strongRef;
            }
            else
            {
                return null;
            }
        }
    }

    public class JsonFileCache<DataType> where DataType : new()
    {
        public delegate DataType BuildFunc();

        public delegate void NotifyFunc(DataType data);

        string path = null;
        DataType data = default;
        BuildFunc fn_Build = null;
        NotifyFunc fn_Notify = null;
        object autoLock = new object();

        Thread cacheUpdateThread = null;
        /// <summary>
        /// Many requests during one rebuild collapse into a single rerun.
        /// </summary>
        bool retryUpdateCache = false;

        public JsonFileCache(string fileName, BuildFunc build, NotifyFunc notify)
        {
            path = DB.PATH_DATA + fileName;
            fn_Build = build;
            fn_Notify = notify;

            Load();
        }

        void Load()
        {
            using CheckTime time = new CheckTime($"Load [{path}]");
            // A missing file or bad JSON is only logged; data keeps its default and no notify is
            // raised.
            try
            {
                string json = null;
                using (CSStreamReader reader = new CSStreamReader(path))
                {
                    json = reader.ReadToEnd();
                }

                var cache = JsonConvert.DeserializeObject<DataType>(json);
                if (cache != null)
                {
                    data = cache;
                    fn_Notify?.Invoke(data);
                }
            }
            catch (Exception e)
            {
                Logger.Error($"Can't load CacheFile. {e.Message}");
            }
        }

        void Save()
        {
            using CheckTime time = new CheckTime($"Save [{path}]");
            try
            {
                using (CSStreamWriter writer = new CSStreamWriter(path))
                {
                    string json = JsonConvert.SerializeObject(data);
                    writer.WriteLine(json);
                }
            }
            catch (Exception e)
            {
                Logger.Error($"Can't save CacheFile. {e.Message}");
            }
        }

        void Sync()
        {
            using CheckTime time = new CheckTime($"Sync [{path}]");
            try
            {
                // Without a build callback an update does nothing.
                if (fn_Build == null)
                {
                    return;
                }

                DataType buildData = fn_Build();
                if (buildData != null)
                {
                    data = buildData;
                    Save();

                    fn_Notify?.Invoke(data);
                }
            }
            catch(Exception e)
            {
                Logger.Error($"Can't save CacheFile. {e.Message}");
            }
        }

        void UpdateCacheFunc()
        {
            Sync();

            lock (autoLock)
            {
                // Clearing the field and testing the flag under one lock means a concurrent
                // request either sets the flag or starts its own thread, so none is lost.
                cacheUpdateThread = null;

                if (retryUpdateCache)
                {
                    Logger.Info($"Restart UpdateCacheThread [{path}]");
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
                // Example: the first request starts thread A; two more while A builds just set the
                // flag; when A ends it starts one thread B covering both.
                if (cacheUpdateThread == null)
                {
                    Logger.Info($"Start UpdateCacheThread [{path}]");
                    retryUpdateCache = false;

                    cacheUpdateThread = new Thread(UpdateCacheFunc);
                    cacheUpdateThread.IsBackground = true;
                    cacheUpdateThread.Start();
                }
                else
                {
                    Logger.Info("UpdateCacheThread is currently running.");
                    retryUpdateCache = true;
                }
            }
        }

        public DataType Data()
        {
            // Read without the lock, so it may return the previous value while a rebuild runs.
            return data;
        }


    }
}
