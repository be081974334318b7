/*
 * Persists a single integer count in a file under DB.PATH_DATA. The constructor loads it once, and
 * UpdateCache changes memory then rewrites the file.
 */
using System;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class VirtualServiceCache : Singleton<VirtualServiceCache>
    {
        private const string VIRTUARL_SERVICE_CACHE = ".virtualCountCache";
        /// <summary>
        /// Stays 0 if the file cannot be read; a failed TryParse also sets it to 0.
        /// </summary>
        private int lastCount = 0;

        private VirtualServiceCache()
        {
            LoadCacheFile();
        }

        private void LoadCacheFile()
        {
            try
            {
                using (FSStreamReader sr = new FSStreamReader(DB.PATH_DATA + VIRTUARL_SERVICE_CACHE))
                {
                    string strLastCount = sr.ReadLine();
                    if (!Int32.TryParse(strLastCount, out lastCount))
                        FSLogger.Error("Cannot parse Count");
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("Can't read CacheFile. " + e.Message);
            }
        }

        public int GetLastCount()
        {
            return lastCount;
        }

        public void UpdateCache(int changedValue)
        {
            FSLogger.Debug(String.Format("lastCount {0}, changedValue {1}",lastCount, changedValue));
            // Memory is updated before the write, so after a failed write the in-memory count is
            // new while the file still holds the old one.
            lastCount = changedValue;
            try
            {
                using (FSStreamWriter sw = new FSStreamWriter(DB.PATH_DATA + VIRTUARL_SERVICE_CACHE))
                {
                    sw.WriteLine(changedValue.ToString());
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("Can't save virtual service count cache. Exception " + e.Message );
            }
        }
    }
}
