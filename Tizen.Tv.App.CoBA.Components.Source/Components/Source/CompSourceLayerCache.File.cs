/*
 * Saves the source layer's item map, component ID to ordering value, as a JSON file and reads it
 * back. Load replaces the in-memory map with the file's contents. Save overwrites the file with
 * the whole map. An access failure on read, or any failure on write, deletes the file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    partial class CompSourceLayerCache
    {
        private void Load()
        {
            FSLogger.Debug("Load");

            // Cleared first, so every failure below, including a missing file or bad JSON, leaves
            // an empty map rather than old entries.
            itemList.Clear();

            try
            {
                string fileContents = null;
                using (new CheckTime("CP-B-FILEIO CompSourceLayerCache.Load"))
                {
                    FileInfo fi = new FileInfo(SORTED_ITEM_LIST_CACHE_PATH);
                    using (FileStream fs = fi.Open(FileMode.Open))
                    using (StreamReader reader = new StreamReader(fs))
                    {
                        fileContents = reader.ReadToEnd();
                    }
                }
                // An empty file, or JSON that is the literal null, leaves the map empty.
                if (fileContents?.Length > 0)
                {
                    FSLogger.Debug("Cache Data : " + fileContents);
                    var resultItemList = JsonConvert.DeserializeObject<Dictionary<string, string>>(fileContents);

                    if (resultItemList != null)
                    {
                        itemList = resultItemList;
                        PrintItemList();
                    }
                }
            }
            catch (System.Security.SecurityException e)
            {
                FSLogger.Exception(e);
                TryToDelete(SORTED_ITEM_LIST_CACHE_PATH);
            }
            catch (UnauthorizedAccessException e)
            {
                FSLogger.Exception(e);
                TryToDelete(SORTED_ITEM_LIST_CACHE_PATH);
            }
            catch (FileNotFoundException e)
            {
                // A missing file is not treated as an error. It is only logged at debug level,
                // nothing is deleted and the map stays empty.
                FSLogger.Debug($"MESSAGE:{e.Message}");
            }
            catch (Exception e)
            {
                FSLogger.Error("Exception : " + e.Message);
            }
        }

        private void Save()
        {
            FSLogger.Debug("Save");

            try
            {
                FileInfo fi = new FileInfo(SORTED_ITEM_LIST_CACHE_PATH);
                // FileMode.Create truncates an existing file, so the file holds only the current
                // map.
                using (FileStream fs = fi.Open(FileMode.Create))
                using (StreamWriter writer = new StreamWriter(fs))
                {
                    string fileContents = JsonConvert.SerializeObject(itemList);
                    writer.Write(fileContents);
                    PrintItemList();
                }
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                // Deleting after a failed write keeps the next Load from reading a partly written
                // file.
                TryToDelete(SORTED_ITEM_LIST_CACHE_PATH);
            }
        }

        /// <summary>
        /// CallerMemberName supplies the calling method's name, so the log shows which of Load,
        /// Save or another caller printed the map.
        /// </summary>
        private void PrintItemList([CallerMemberName] string memberName = "")
        {
            FSLogger.Info("Caller : " + memberName);
            foreach (var kvp in itemList)
            {
                FSLogger.Info("  [" + kvp.Key + "] [" + kvp.Value + "]");
            }
        }

        /// <summary>
        /// Any deletion failure is logged and swallowed, because this runs inside catch blocks and
        /// must not throw from them.
        /// </summary>
        private void TryToDelete(string filepath)
        {
            try
            {
                FSLogger.Debug("Try to Delete : [" + filepath + "]");
                FileInfo fi = new FileInfo(filepath);
                fi.Delete();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
    }
}
