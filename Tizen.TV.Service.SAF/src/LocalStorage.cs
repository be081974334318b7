/*
 * Keeps string key-value pairs in memory and saves them to one file path. The first Init for a
 * path reads that file into a dictionary and registers it in a static map. Later Inits for the
 * same path reuse that same dictionary object, so every instance bound to one path shares its
 * entries. SetItem, RemoveItem and Clear change the dictionary and then rewrite the whole file,
 * while GetItem reads only memory. Init must run first, because without a path WriteCache skips
 * the write.
 */
using System;
using System.IO;
using System.Collections.Generic;
using LitJson;

namespace Tizen.TV.Service.SAF
{
    public class LocalStorage
    {   
        /// <summary>
        /// Replaced in Init, either by the shared dictionary from fileMemCacheMap or by the parsed
        /// file; if neither happens it stays this empty instance.
        /// </summary>
        private Dictionary<string, string> memoryCache = new Dictionary<string, string>();
        /// <summary>
        /// Static and keyed by file path, so it spans all instances in the process; only ReadCache
        /// adds entries.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> fileMemCacheMap = new Dictionary<string, Dictionary<string, string>>();
        private string cachePath;
        /// <summary>
        /// Marker appended after the JSON on each write; ReadCache accepts the first line only if
        /// it ends with this text.
        /// </summary>
        private string validEnd = "SAFEND"; 

        public void Init(string path)
        {   
            SAFLogger.Log("[LocalStorage]init");
            cachePath = path;
            if (fileMemCacheMap.ContainsKey(path))
            {   
                SAFLogger.Log(path+" has been inited, get the memorycache");
                // Takes the dictionary object itself, so changes made through this instance show
                // in every other instance on the same path.
                fileMemCacheMap.TryGetValue(path, out memoryCache);
            }else{
                SAFLogger.Log(path+" is not init, readcache to init memoryCache");
                ReadCache();
            }
        }

        private void WriteCache()
        {   
            if(String.IsNullOrEmpty(cachePath)){
                SAFLogger.Log(" cachePath is null, return");
                return;
            }

            try{
                FileStream fileStrem = File.Open(cachePath, FileMode.OpenOrCreate);
                StreamWriter sr = new StreamWriter(fileStrem);

                // The whole dictionary is written on every call, as one line of JSON followed by
                // validEnd.
                string content = JsonHelper.Convert2Json(memoryCache);
                content += validEnd;
                
                sr.WriteLine(content);
                sr.Dispose();//flush in closing 
            }catch(IOException e){
                SAFLogger.Log("WriteCache exception = " + e.Message);
            }
        }

        private void ReadCache()
        {   
            if(String.IsNullOrEmpty(cachePath)){
                SAFLogger.Log(" cachePath is null, return");
                return;
            }

            try{
                if(File.Exists(cachePath)){
                    SAFLogger.Log(cachePath+" exists");
                }else{
                    SAFLogger.Log(cachePath+" not exists");
                }

                // OpenOrCreate creates an empty file when none exists, so ReadLine returns null
                // and the Clear branch below runs.
                FileStream fileStrem = File.Open(cachePath, FileMode.OpenOrCreate);
                StreamReader sr = new StreamReader(fileStrem);
                // Only the first line is read, matching the single line that WriteCache writes.
                string localJson = sr.ReadLine();
                
                SAFLogger.Log("localJson 444 : " + localJson);
                if(localJson != null && localJson.Length > 0 && isValidString(localJson))
                {   
                    SAFLogger.Log("LocalJson is valid end, remove the valid end string first, this.validEnd.ToCharArray() = " + this.validEnd.ToCharArray() );
                    localJson = localJson.TrimEnd(this.validEnd.ToCharArray());

                    memoryCache = JsonHelper.ParseJson<Dictionary<string, string>>(localJson);
                        
                    SAFLogger.Log("************** Dictionary read start ************");
                    foreach (KeyValuePair<string, string> keypair in memoryCache){
                        SAFLogger.Log("Key: " + keypair.Key + "; Value: " + keypair.Value);
                    }
                    SAFLogger.Log("************** Dictionary read end **************");
                }
                else
                {   
                    SAFLogger.Log("the content json string is null or is not valid");
                    // An empty file, or content without the marker, leaves the cache empty instead
                    // of failing.
                    memoryCache.Clear();
                }

                sr.Dispose();

                // The path is registered only when the read finishes without an IOException; after
                // such an exception the path stays unregistered and the next Init reads the file
                // again.
                fileMemCacheMap[cachePath] = memoryCache;
            }
            catch(IOException e){
                SAFLogger.Log("ReadCache exception = " + e.Message);
            }
        }

        public void SetItem(string key, string value)
        {   
            if (memoryCache.ContainsKey(key))
            {
                memoryCache[key] = value;
            }
            else
            {
                memoryCache.Add(key, value);
            }

            // Each call rewrites the file, so n calls in a row mean n full writes.
            WriteCache();
        }

        public object GetItem(string key)
        {   
            if (memoryCache.ContainsKey(key))
            {
                return memoryCache[key];
            }else{
                // A missing key returns an empty string, not null, so callers can't tell it apart
                // from a stored empty value.
                return "";
            }
        }

        public void RemoveItem(string key)
        {   
            // Removing a key that isn't present writes nothing to the file.
            if (memoryCache.ContainsKey(key))
            {
                memoryCache.Remove(key);
                WriteCache();
            }
        }

        public void Clear()
        {   
            SAFLogger.Log("[LocalStorage]clear all");

            memoryCache.Clear();

            WriteCache();
        }

        private bool isValidString(string content){
            bool isOK = false;

            isOK = content.EndsWith(this.validEnd);

            SAFLogger.Log("[LocalStorage]is end of '" + this.validEnd + "' = " + isOK.ToString());

            return isOK;
        }
    }
}
