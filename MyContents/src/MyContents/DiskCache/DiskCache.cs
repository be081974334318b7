/*
 * Keeps a size-bounded cache of files on disk, tracked by two dictionaries keyed by TKey: one maps
 * a key to its file path, the other to the tick count of its last add or visit. storeCache saves
 * both maps after changes and restoreData reloads them at construction. Sizes are in kilobytes,
 * and the limit MaxSize is a percentage of the cache's own usage plus free space on /opt. Add
 * first evicts the least recently visited entries through HandleIfFull, and Get refreshes a key's
 * visit time, so eviction order follows access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace MyContents.DiskCache
{
    public class DiskCache<TKey>
    {
        private ulong MaxSize = 0;
        /// <summary>
        /// Sum in KB of the files in _filesMap, measured by FileHelper.GetFileLenth when each entry
        /// was added or restored.
        /// </summary>
        private ulong totalFileSize = 0;
        private ulong percent = 0;
        private string fileMapPath;
        private string frequencyMapPath;
        private string cacheDirPath;
        private IDictionary<TKey, string> _filesMap;
        private IDictionary<TKey, long> _freqMap;
        private DriveInfo drive;
        /// <summary>
        /// Called with key.ToString() whenever Remove drops an entry, before the file is deleted.
        /// </summary>
        public CacheRemoveCallback FileRemoveEvent;

        public DiskCache(string cachePath,ulong percent)
        {
            cacheDirPath = cachePath;
            fileMapPath = cacheDirPath+"/files.map";
            frequencyMapPath = cacheDirPath + "/frequency.map";
            totalFileSize = 0;
            // restoreData runs before percent and drive are set; it only needs the map paths, and
            // the sizes it sums into totalFileSize feed updateMaxSize below.
            restoreData();
            this.percent = percent;
            //最大占用磁盘空间计算
            drive = new DriveInfo("/opt");
            // Example: 900000 KB free on /opt, 100000 KB already cached and percent 10 give
            // MaxSize (900000 + 100000) * 10 / 100 = 100000 KB.
            updateMaxSize();
        }

        /// <summary>
        /// Empties both maps and deletes the saved map files, but leaves the cached files on disk
        /// and raises no FileRemoveEvent; returns true once no entry remains in both maps.
        /// </summary>
        public bool Clear()
        {
            foreach (TKey key in _filesMap.Keys.ToArray())//转化为数组避免错误：Collection was modified
            {
                _filesMap.Remove(key);
                _freqMap.Remove(key);
            }

            totalFileSize = 0;
            try
            {
                FileHelper.DeleteFile(fileMapPath);
                FileHelper.DeleteFile(frequencyMapPath);
            }
            catch (Exception e)
            {
                CacheLog.E("Clear cache file e:" + e.Message);
            }
            return !ContainsAny();
        }



        public bool IsExist(TKey key)
        {
            return Contains(key);
        }

        /// <summary>
        /// Free space on /opt in KB plus the KB the cache already holds, the same base
        /// updateMaxSize takes its percentage of; 900000 KB free and 100000 KB cached return
        /// 1000000.
        /// </summary>
        public ulong GetMyContentsAvailableSpace()
        {
            ulong availableMemory = 0;
            availableMemory = (ulong)(drive.AvailableFreeSpace);
            ulong availableMemoryKB = availableMemory / 1024;
            return totalFileSize + availableMemoryKB;
        }

        /// <summary>
        /// Eviction runs before the duplicate check, so adding an existing key can still evict
        /// entries; an existing key then returns true with its path and visit time unchanged. The
        /// new file's size is added after eviction, so usage can pass MaxSize by up to that file's
        /// size until the next Add.
        /// </summary>
        public bool Add(TKey key, string filePath)
        {
            ulong filesize = 0;
            HandleIfFull();

            if (Contains(key))
            {
                return true;
            }

            filesize = (ulong)FileHelper.GetFileLenth(filePath);

            _filesMap.Add(key, filePath);
            DateTime time = DateTime.Now;
            _freqMap.Add(key, time.Ticks);

            totalFileSize += filesize;

            CacheLog.E("Add totalFileSize: " + totalFileSize + "KB");
            // If the maps cannot be saved, the new entry is rolled back in memory so memory and
            // disk agree, and the final Contains(key) returns false.
            bool isok = storeCache();
            if (!isok)
            {
                _filesMap.Remove(key);
                _freqMap.Remove(key);
                totalFileSize -= filesize;
            }
            updateMaxSize();

            return Contains(key);
        }

        /// <summary>
        /// Returns an empty string for an unknown key; a hit stamps the key with the current ticks
        /// and saves both maps, moving it to the back of the eviction order.
        /// </summary>
        public string Get(TKey key)
        {
            CacheLog.E("Get  key:" + key.ToString());
            if (!Contains(key))
            {
                CacheLog.E("Get  key:" + key.ToString() + " is not exist");
                return "";
            }

            string filePath = _filesMap[key];
            DateTime time = DateTime.Now;
            CacheLog.E("Get visit time is :" + time.Ticks);
            _freqMap[key] = time.Ticks;

            storeCache();

            return filePath;
        }

        private bool Contains(TKey key)
        {
            return _filesMap.ContainsKey(key) && _freqMap.ContainsKey(key);
        }

        public int Count => _filesMap.Count;

        private void updateMaxSize()
        {
            ulong availableMemory = 0;
            availableMemory = (ulong)(drive.AvailableFreeSpace);
            ulong availableMemoryKB = availableMemory / 1024;
            CacheLog.E("updateMaxSize AvailableMemory: " + availableMemoryKB + "KB");
            ulong availableMemoryKB2 = availableMemoryKB + totalFileSize;
            MaxSize = availableMemoryKB2 * percent / 100;
            CacheLog.E(" updateMaxSize MaxSize: " + MaxSize + "KB");
        }

        private bool Remove(TKey key)
        {
            CacheLog.E("Remove :" + key.ToString());
            if (!_filesMap.ContainsKey(key))
            {
                CacheLog.E("Remove key is not exist " + key);
                return false;
            }

            string filename = _filesMap[key];

            _filesMap.Remove(key);
            _freqMap.Remove(key);

            // The size is read before the file is deleted; a file already missing measures 0 KB
            // and leaves totalFileSize unchanged.
            totalFileSize -= (ulong)FileHelper.GetFileLenth(filename);
            if(FileRemoveEvent!=null)
            {
                FileRemoveEvent(key.ToString());
            }
            CacheLog.E("Remove File :" + filename);
            FileHelper.DeleteFile(filename);
            return Contains(key);
        }

        /// <summary>
        /// The smallest tick value is the least recently added or visited entry; on an empty map
        /// FirstOrDefault gives a default pair, which is why HandleIfFull checks the count first.
        /// </summary>
        private KeyValuePair<TKey, long> GetOldVisitItem()
        {
            return _freqMap.OrderBy(x => x.Value).FirstOrDefault();
        }

        private KeyValuePair<TKey, long> GetNewVisitItem()
        {
            return _freqMap.OrderByDescending(x => x.Value).FirstOrDefault();
        }

        /// <summary>
        /// Rewrites both map files in full and returns false on any exception, which Add uses to
        /// roll back.
        /// </summary>
        private bool storeCache()
        {
            try
            {
                CacheLog.E("WriteBinaryFile cacheMapFilePath/frequencyMapFilePath start");
                SerializationHelper.WriteBinaryFile(fileMapPath, _filesMap);
                SerializationHelper.WriteBinaryFile(frequencyMapPath, _freqMap);
                CacheLog.E("WriteBinaryFile cacheMapFilePath/frequencyMapFilePath end");
            }
            catch (Exception e)
            {
                CacheLog.E("storeCache exception: " + e.Message);
                return false;
            }
            return true;
        }
        private void restoreData()
        {
            bool somefileDel = false;
            CacheLog.E("RestoreData start task");
            CacheLog.E("RestoreData  stake run");

            // Both map files must exist to restore anything; otherwise the cache starts with empty
            // maps.
            if (FileHelper.FileExists(fileMapPath) && FileHelper.FileExists(frequencyMapPath))
            {
                // An empty map file is treated as unusable, so both files are deleted and the
                // cache starts empty, the same as when deserializing fails below.
                if (new FileInfo(fileMapPath).Length == 0 || new FileInfo(frequencyMapPath).Length == 0)
                {
                    CacheLog.E("ReadBinaryFile cacheMapFilePath/frequencyMapFilePath is 0kb");
                    FileHelper.DeleteFile(fileMapPath);
                    FileHelper.DeleteFile(frequencyMapPath);
                    _filesMap = new Dictionary<TKey, string>();
                    _freqMap = new Dictionary<TKey, long>();
                }
                else
                {
                    CacheLog.E("ReadBinaryFile cacheMapFilePath/frequencyMapFilePath start");
                    try
                    {
                        _filesMap = SerializationHelper.ReadBinaryFile<Dictionary<TKey, string>>(fileMapPath);
                        _freqMap = SerializationHelper.ReadBinaryFile<Dictionary<TKey, long>>(frequencyMapPath);
                    }
                    catch (Exception e)
                    {
                        CacheLog.E("restoreData exception: " + e.Message);
                        FileHelper.DeleteFile(fileMapPath);
                        FileHelper.DeleteFile(frequencyMapPath);
                        _filesMap = new Dictionary<TKey, string>();
                        _freqMap = new Dictionary<TKey, long>();
                    }
                    CacheLog.E("ReadBinaryFile cacheMapFilePath/frequencyMapFilePath end");

                    //如果有文件不存在，需要重新Store
                    TKey[] filesKyes = _filesMap.Keys.ToArray();//转化为数组避免错误：Collection was modified
                    foreach (TKey key in filesKyes)
                    {
                        string filePath = _filesMap[key];
                        if (!FileHelper.FileExists(filePath))
                        {
                            CacheLog.E("File not exist:" + filePath);
                            somefileDel = true;
                            _filesMap.Remove(key);
                            _freqMap.Remove(key);
                        }
                        else
                        {
                            totalFileSize += (ulong)FileHelper.GetFileLenth(filePath);
                        }
                    }
                    CacheLog.E("RestoreData totalFileSize:" + totalFileSize);
                    if (somefileDel)
                    {
                        storeCache();
                    }
                }
            }
            else
            { 
                _filesMap = new Dictionary<TKey, string>();
                _freqMap = new Dictionary<TKey, long>();
            }
        }

        private bool ContainsAny()
        {
            return _filesMap.Any() && _freqMap.Any();
        }

        private void HandleIfFull()
        {
            CacheLog.E("HandleIfFull");
            bool operated = false;
            // Evicts the least recently visited entry until usage falls below MaxSize or the maps
            // are empty; with MaxSize 100000 and totalFileSize 100500, removing one 800 KB file
            // leaves 99700 and ends the loop.
            while (totalFileSize >= MaxSize && _freqMap.Count > 0)
            {
                KeyValuePair<TKey, long> oldToRemove = GetOldVisitItem();
                Remove(oldToRemove.Key);
                operated = true;
            }
            if (operated)
            {
                // Remove does not save, so this single save covers all evictions.
                storeCache();
            }
        }
    }
}
