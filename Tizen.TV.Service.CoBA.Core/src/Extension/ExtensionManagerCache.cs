/*
 * Persists extension ids with their version and owning package as JSON in extension.cache under
 * DB.PATH_DATA, so a later run can tell whether installed extension versions changed. Load fills
 * dic from the file and falls back to an empty dictionary. Set rebuilds dic from an
 * ExtensionVersionManager and writes it back through Save, and CheckVersion compares a manager's
 * current entries with what was loaded. ExtensionManager calls Load first, then Set or
 * CheckVersion once all assemblies are registered.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Extension
{
    internal class ExtensionManagerCache
    {
        readonly string FILENAME_CACHE = "extension.cache";

        /// <summary>
        /// One cache record; its public field names become the JSON property names written by Save
        /// and read by Load.
        /// </summary>
        public class Object
        {
            public string classId;
            public int version;
            public string packageId;
        }
        /// <summary>
        /// Keyed by class id; it is null only until Load or Set runs.
        /// </summary>
        public Dictionary<string, Object> dic = null;

        internal void Load()
        {
            try
            {
                using (var reader = new FSStreamReader(DB.PATH_DATA + FILENAME_CACHE))
                {
                    var json = reader.ReadToEnd();
                    // An empty file or a JSON null deserializes to null, which is handled below.
                    dic = JsonConvert.DeserializeObject<Dictionary<string, Object>>(json);
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("Can't read the exteionCache, " + DB.PATH_DATA + FILENAME_CACHE + " : " + e.Message);
                dic = null;
            }

            // Guarantees dic is non-null after Load, whether or not reading succeeded.
            if (dic == null)
            {
                dic = new Dictionary<string, Object>();
            }
        }

        /// <summary>
        /// Replaces all cached content rather than merging, so ids that are no longer registered
        /// drop out of the file.
        /// </summary>
        internal void Set(ExtensionVersionManager evm)
        {
            dic = new Dictionary<string, Object>();

            lock (evm.hashs)
            {
                foreach (var entity in evm.hashs)
                {
                    Object o = new Object();
                    o.classId = entity.Key;
                    o.version = entity.Value.version;
                    o.packageId = entity.Value.packageId;

                    dic.Add(o.classId, o);
                }
            }
            // Write failures are only logged, so dic may differ from the file afterwards.
            Save();
        }

        internal void Save()
        {
            try
            {
                using (var writer = new FSStreamWriter(DB.PATH_DATA + FILENAME_CACHE))
                {
                    var json = JsonConvert.SerializeObject(dic);
                    writer.WriteLine(json);
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("Can't write the exteionCache, " + DB.PATH_DATA + FILENAME_CACHE + " : " + e.Message);
            }
        }

        internal bool Exist(string id)
        {
            lock (this)
            {
                return dic.ContainsKey(id);
            }
        }

        /// <summary>
        /// Returns -1 for an id that is not cached.
        /// </summary>
        internal int Version(string id)
        {
            lock (this)
            {
                if (dic.ContainsKey(id) == false)
                {
                    return (-1);
                }
                return (dic[id].version);
            }
        }

        /// <summary>
        /// Returns false at the first entry of evm that is absent from the cache or whose version
        /// differs; cached ids missing from evm do not affect the result. Example: with cache {A:1,
        /// B:2}, evm {A:1} gives true, while evm {A:2} gives false.
        /// </summary>
        internal bool CheckVersion(ExtensionVersionManager evm)
        {
            // Works on a copy of dic.
            Dictionary<string, Object> cachedictionary = new Dictionary<string, Object>(dic);

            lock (evm.hashs)
            {
                foreach (var entity in evm.hashs)
                {
                    if (cachedictionary.ContainsKey(entity.Key))
                    {
                        if (entity.Value.version == cachedictionary[entity.Key].version)
                        {
                            continue;
                        }
                        FSLogger.Error($"VERSION MISMATCH: Cache:{entity.Key}/{entity.Value.version}, Installed Component:{entity.Key}/{cachedictionary[entity.Key].version}");
                    }
                    // Reached both for an id missing from the cache and after a version mismatch.
                    FSLogger.Error($"COMP:{entity.Key}/{entity.Value.version} is not founded in Cache");
                    return false;
                }
            }
            FSLogger.Debug("VERSION MATCH");
            return true;
        }

        internal bool IsEmpty()
        {
            bool ret = (dic == null || dic?.Count == 0);
            FSLogger.Debug($"IsEmpty:{ret}");
            return (ret);
        }

    }
}
