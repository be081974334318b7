/*
 * Keeps a string-keyed dictionary of SourceInfo and mirrors it to a JSON file at DB.PATH_DATA +
 * ".sourceCache". The constructor reads the file, and each assignment to SourceInfoList rewrites
 * the whole file. The getter returns the live dictionary, so changes made through it are not saved
 * until the next assignment. A file that cannot be accessed or written is deleted, so a later load
 * starts empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Timers;
using Newtonsoft.Json;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    /// <summary>
    /// Source Info List Cache
    /// </summary>
    class SourceCache
    {
        /// <summary>
        /// Stays empty when the file is missing, empty, unreadable or holds the JSON literal null.
        /// </summary>
        private Dictionary<string, SourceInfo> sourceInfoList = new Dictionary<string, SourceInfo>();
        public Dictionary<string, SourceInfo> SourceInfoList
        {
            set {
                sourceInfoList = value;

                // Saves on every assignment, even when the same dictionary is assigned again.
                Save();
            }
            get {
                FSLogger.Debug("SourceInfoList");
                return sourceInfoList;
            }
        }

        /// <summary>
        /// Fixed once at type initialization from DB.PATH_DATA.
        /// </summary>
        static readonly string SOURCE_DB_PATH = DB.PATH_DATA + ".sourceCache";


        /// <summary>
        /// constructor
        /// </summary>
        public SourceCache()
        {
            //loading
            Load();
        }

        /// <summary>
        /// Load cahce file
        /// </summary>
        private void Load()
        {
            FSLogger.Debug("Load Begin");
            // Cleared first, so a failure below leaves an empty cache rather than stale entries.
            sourceInfoList.Clear();

            //1. convert the file data to string
            try
            {

                string jsonData = null;
                FileInfo fileInfo = new FileInfo(SOURCE_DB_PATH);
                using (FileStream fs = fileInfo.Open(FileMode.Open))
                {
                    using (StreamReader reader = new StreamReader(fs))
                    {
                        jsonData = reader.ReadToEnd();
                    }
                }

                //2. deserialize the data. it set the sourceInfoList
                if (jsonData?.Length > 0)
                {
                    FSLogger.Debug("Cache Data : " + jsonData);
                    // This local shadows the field. The field is replaced only when the result is
                    // not null, which happens when the file holds the literal null.
                    var sourceInfoList = JsonConvert.DeserializeObject<Dictionary<string, SourceInfo>>(jsonData);
                    if (sourceInfoList != null)
                    {
                        this.sourceInfoList = sourceInfoList;
                        PrintSourceInfoList();
                    }
                }
            }
            catch (SecurityException ex)
            {
                FSLogger.Exception(ex);
                // On access errors the file is deleted so the next load does not fail the same
                // way. A missing file just leaves the cache empty, and other errors such as bad
                // JSON are logged with the file kept.
                TryToDelete(SOURCE_DB_PATH);
            }
            catch(UnauthorizedAccessException ex)
            {
                FSLogger.Exception(ex);
                TryToDelete(SOURCE_DB_PATH);
            }
            catch(FileNotFoundException ex)
            {
                FSLogger.Debug("MESSAGE:" + ex.Message);
                //no file
            }
            catch (Exception ex)
            {
                FSLogger.Error(string.Format("Exception : {0}", ex));
            }
            FSLogger.Debug("Load End");
        }

        /// <summary>
        /// Save to the cache file
        /// </summary>
        private void Save()
        {
            FSLogger.Debug("Save");
            try
            {
                //1. serialize the data
                FileInfo fileInfo = new FileInfo(SOURCE_DB_PATH);
                // FileMode.Create truncates an existing file, so after a successful write the file
                // holds exactly the current dictionary.
                using (FileStream fs = fileInfo.Open(FileMode.Create))
                {
                    using (StreamWriter writer = new StreamWriter(fs))
                    {
                        string json = JsonConvert.SerializeObject(sourceInfoList);
                        writer.Write(json);
                        PrintSourceInfoList();
                    }
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(string.Format("Exception: {0}", ex));
                // A failed write may leave a truncated file; deleting it makes the next Load find
                // no file instead of broken JSON.
                TryToDelete(SOURCE_DB_PATH);
            }
        }

        //for debug
        private void PrintSourceInfoList()
        {
            try
            {
                // Logs only the empty case; a non-empty list produces no output.
                if (sourceInfoList.Count == 0)
                {
                    FSLogger.Debug("No Cache Data");
                    return;
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(string.Format("Exception : {0}", ex));
            }
        }

        /// <summary>
        /// delete the file. try if the file is destoried
        /// </summary>
        /// <param name="filepath"></param>
        private void TryToDelete(string filepath)
        {
            try
            {
                FSLogger.Debug("Try to Delete : [" + filepath + "]");
                FileInfo fileInfo = new FileInfo(filepath);
                // FileInfo.Delete does nothing when the file does not exist; any other error is
                // logged and swallowed.
                fileInfo.Delete();
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }
    }
}
