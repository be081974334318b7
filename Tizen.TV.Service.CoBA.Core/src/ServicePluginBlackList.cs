/*
 * Persists a set of store IDs, each paired with a plugin file time, in a text file under
 * DB.PATH_DATA. The constructor loads the file once. AddBlacklist and RemoveBlacklist change the
 * dictionary and rewrite the whole file only when something actually changed. Every public method
 * locks the dictionary, and the nested InBlacklist calls take the same lock again, which works
 * because Monitor locks are re-entrant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ServicePluginBlacklist : Singleton<ServicePluginBlacklist>
    {
        private static readonly string  BLACK_LIST_FILE = ".servicePluginBlacklist";
        /// <summary>
        /// Store ID to file time; PluginFileTime returns 0 for absent IDs, so a stored 0 reads the
        /// same as absence.
        /// </summary>
        private Dictionary<string, long> blacklist      = new Dictionary<string, long>();

        // private constructor
        private ServicePluginBlacklist()
        {
            LoadBlacklist();
        }


        // public interfaces
        public List<string> BlackList()
        {
            lock (blacklist)
            {
                return blacklist.Keys.ToList();
            }
        }

        public bool InBlacklist(string storeId)
        {
            lock (blacklist)
            {
                return blacklist.ContainsKey(storeId);
            }
        }

        /// <returns>
        ///     0: storeId not in blacklist <para/>
        ///     other : XPK file time
        /// </returns> 
        public long PluginFileTime(string storeId)
        {
            lock (blacklist)
            {
                if (InBlacklist(storeId))
                {
                    return blacklist[storeId];
                }
                return 0;
            }
        }

        /// <summary>
        /// An existing entry is kept unchanged even if filetime differs, and nothing is saved.
        /// </summary>
        public void AddBlacklist(string storeId, long filetime)
        {
            lock (blacklist)
            {
                FSLogger.Debug($"Add Blacklist {storeId} / {filetime}");
                if (!InBlacklist(storeId))
                {
                    blacklist.Add(storeId, filetime);
                    SaveBlacklist();
                }
                else
                {
                    FSLogger.Debug($"{storeId} already in Blacklist");
                }
            }
        }

        public void RemoveBlacklist(string storeId)
        {
            lock (blacklist)
            {
                FSLogger.Debug($"Remove Blacklist {storeId}");
                if (InBlacklist(storeId))
                {
                    blacklist.Remove(storeId);
                    SaveBlacklist();
                }
                else
                {
                    FSLogger.Debug($"{storeId} not exist in Blacklist");
                }
            }
        }


        // inner methods
        private void LoadBlacklist()
        {
            try
            {
                using (var ct = new CheckTime("LoadBlacklist"))
                {
                    // A missing file or unparsable first line leaves the list empty; an exception
                    // partway keeps the entries read before it.
                    blacklist.Clear();

                    var filePath = DB.PATH_DATA + BLACK_LIST_FILE;
                    if (!FSFile.Exists(filePath))
                    {
                        FSLogger.Debug("nothing to load");
                        return;
                    }

                    using (FSStreamReader sr = new FSStreamReader(filePath))
                    {
                        // The first line holds the entry count, then one line per entry as
                        // storeId, a tab and the time, e.g. "2" followed by "a<TAB>5" and
                        // "b<TAB>7" loads two entries.
                        var countLine = sr.ReadLine();
                        int dataCount = 0;
                        if (!int.TryParse(countLine, out dataCount))
                        {
                            FSLogger.Debug("Cannot parse DATA Count ---> return!!!");
                            return;
                        }

                        FSLogger.Debug($"Blacklist entries: {dataCount}");
                        for (int i = 0; i < dataCount; i++)
                        {
                            var line = sr.ReadLine();
                            // A blank line still uses up one counted entry, so fewer than
                            // dataCount entries may load.
                            if (string.IsNullOrEmpty(line))
                            {
                                FSLogger.Debug("entry is null or empty");
                                continue;
                            }

                            var splitData = line.Split('\t');
                            // A line without a tab, a non-numeric time or a repeated storeId
                            // throws, ending the load in the catch below.
                            blacklist.Add(splitData[0], Convert.ToInt64(splitData[1]));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
            }
        }

        /// <summary>
        /// Rewrites the file from scratch in the count-then-lines layout LoadBlacklist reads; a
        /// write failure is logged and the in-memory change stays.
        /// </summary>
        private void SaveBlacklist()
        {
            try
            {
                FSLogger.Debug($"Blacklist count : {blacklist.Count}");
                using (var ct = new CheckTime("SaveBlacklist"))
                {
                    using (FSStreamWriter sw = new FSStreamWriter(DB.PATH_DATA + BLACK_LIST_FILE))
                    {
                        sw.WriteLine(blacklist.Count.ToString());
                        foreach (var info in blacklist)
                        {
                            sw.WriteLine(info.Key + "\t" + info.Value.ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("Exception : " + e.Message);
            }
        }
    }
}
