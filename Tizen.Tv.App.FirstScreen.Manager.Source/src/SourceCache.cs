/*
 * Keeps a map of source entries keyed by string and stores it as JSON in a file under the data
 * path. The constructor loads the file once. Assigning SourceInfoList replaces the whole map and
 * rewrites the file at once, while changes made through the returned dictionary stay in memory
 * until the next assignment. Read and write failures are logged, and some of them also delete the
 * file.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    public class SourceCache
    {
        /// <summary>
        /// The path is DB.PATH_DATA with ".sourceCache" appended directly; no separator is added
        /// here.
        /// </summary>
        private static readonly string SOURCE_DB_PATH = DB.PATH_DATA + ".sourceCache";

        public Dictionary<string, SourceInfo> SourceInfoList
        {
            get
            {
                Logger.Debug("SourceInfoList");
                return sourceInfoList;
            }
            // Each assignment triggers a full rewrite of the file through Save.
            set
            {
                sourceInfoList = value;
                Save();
            }
        }
        private Dictionary<string, SourceInfo> sourceInfoList = new Dictionary<string, SourceInfo>();

        public SourceCache()
        {
            Load();
        }

        private void Load()
        {
            Logger.Debug("Load Begin");
            // Clearing first means every failure path below leaves the map empty.
            sourceInfoList.Clear();
            try
            {
                string cacheData = null;
                FileInfo fileInfo = new FileInfo(SOURCE_DB_PATH);
                // FileMode.Open throws FileNotFoundException when no cache file exists yet, which
                // is handled below with only a debug log.
                using (FileStream fs = fileInfo.Open(FileMode.Open))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        cacheData = sr.ReadToEnd();
                    }
                }

                // A null or empty read skips parsing, so the map stays empty.
                if (cacheData?.Length > 0)
                {
                    Logger.Debug("Cache Data : " + cacheData);
                    Dictionary<string, SourceInfo> tmpSourceInfoList = JsonConvert.DeserializeObject<Dictionary<string, SourceInfo>>(cacheData);

                    // The JSON text "null" deserializes to null, and the empty map is kept in that
                    // case.
                    if (tmpSourceInfoList != null)
                    {
                        sourceInfoList = tmpSourceInfoList;
                        PrintSourceInfoList();
                    }
                }
            }
            catch (System.Security.SecurityException e)
            {
                Logger.Exception(e);
                // Deletion is only attempted; if it fails too, TryToDelete logs the error and Load
                // carries on.
                TryToDelete(SOURCE_DB_PATH);
            }
            catch (System.UnauthorizedAccessException e)
            {
                Logger.Exception(e);
                TryToDelete(SOURCE_DB_PATH);
            }
            catch (FileNotFoundException e)
            {
                Logger.Debug($"MESSAGE:{e.Message}");
            }
            catch (System.Exception e)
            {
                // Other errors, including malformed JSON, are only logged; the file is left in
                // place and the map stays empty.
                Logger.Error($"Exception : {e}");
            }
            finally
            {
                Logger.Debug("Load End");
            }
        }

        private void Save()
        {
            Logger.Debug("Save");
            try
            {
                FileInfo fileInfo = new FileInfo(SOURCE_DB_PATH);
                // FileMode.Create truncates an existing file or creates a new one, so the file
                // holds only the latest map rather than appended text.
                using (FileStream fs = fileInfo.Open(FileMode.Create))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        string sourceInfoListString = JsonConvert.SerializeObject(sourceInfoList);
                        sw.Write(sourceInfoListString);

                        PrintSourceInfoList();
                    }
                }
            }
            catch (System.Exception e)
            {
                Logger.Error($"Exception: {e}");
                // After a failed write the file is deleted, so the next Load finds no file instead
                // of partial JSON.
                TryToDelete(SOURCE_DB_PATH);
            }
        }

        /// <summary>
        /// Logs only when the map is empty; a non-empty map produces no output.
        /// </summary>
        private void PrintSourceInfoList()
        {
            try
            {
                if (sourceInfoList.Count == 0)
                {
                    Logger.Debug("No Cache Data");
                    return;
                }
            }
            catch (System.Exception e)
            {
                Logger.Error($"Exception : {e}");
            }
        }

        /// <summary>
        /// FileInfo.Delete does nothing when the file is absent, and any exception is logged, not
        /// rethrown.
        /// </summary>
        private void TryToDelete(string filepath)
        {
            try
            {
                Logger.Debug(string.Format($"Try to Delete : [{filepath}]"));
                FileInfo fileInfo = new FileInfo(filepath);
                fileInfo.Delete();
            }
            catch (System.Exception e)
            {
                Logger.Exception(e);
            }
        }
    }
}
