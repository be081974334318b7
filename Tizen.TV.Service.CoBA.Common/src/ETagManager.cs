/*
 * Caches, per API path, the last successful JSON response body with its ETag, so a request can
 * send If-None-Match and reuse the stored body on a 304 reply. The whole map is persisted as one
 * JSON file under the data path given to Initialize. It is reloaded when an ETag is asked for an
 * API not in memory, and rewritten whenever an entry is added or its ETag changes. All map access
 * is serialized on one lock object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Common
{
    internal class ETagManager : Singleton<ETagManager>
    {
        private const string FILE_NAME = ".httpResponseList";

        /// <summary>
        /// Plain concatenation with no separator, so Initialize("data/") gives
        /// "data/.httpResponseList" and the path passed in must end with one; before Initialize the
        /// file name alone is used.
        /// </summary>
        private string HTTP_RESPONSE_LIST_PATH { get { return DATA_PATH + FILE_NAME; } }

        public void Initialize(string dataPath)
        {
            DATA_PATH = dataPath;
        }

        private string DATA_PATH = "";

        public string GetETag(string api)
        {
            lock (lockForCache)
            {
                if (responseList.ContainsKey(api) == false)
                {
                    // A miss reloads from disk, which replaces the whole in-memory map with the
                    // file's contents when it parses; a read failure is only logged.
                    LoadResponseList(ref responseList);
                }

                if (responseList.ContainsKey(api))
                {
                    string eTag = responseList[api].eTag;
                    FSLogger.Debug("eTag:" + eTag);

                    return eTag;
                }
            }

            return null;
        }

        public string GetResponseBody(string api)
        {
            FSLogger.Debug("GetResponseBody");
            lock (lockForCache)
            {
                // There is no disk reload here, so the body is found only if GetETag or
                // SetResponseInfo already put this API in memory, as the request path does by
                // asking for the ETag before sending.
                if (responseList.ContainsKey(api))
                {
                    return responseList[api].body.ToString();
                }
            }

            return null;
        }

        public void SetResponseInfo(string api, string eTag, string result)
        {
            FSLogger.Debug("SetResponseInfo");

            lock (lockForCache)
            {
                bool isSaveNeeded = false;

                if (!responseList.ContainsKey(api))
                {
                    isSaveNeeded = true;

                    ResponseInfo newResponseInfo = new ResponseInfo();
                    newResponseInfo.eTag = eTag;
                    // JObject.Parse throws when the body is not a JSON object, so the entry is not
                    // added and the exception reaches the caller.
                    newResponseInfo.body = JObject.Parse(result);
                    responseList.Add(api, newResponseInfo);
                }
                else
                {
                    // An unchanged ETag keeps the stored body and skips the file write; a changed
                    // one replaces both fields.
                    if (responseList[api].eTag != eTag)
                    {
                        isSaveNeeded = true;

                        responseList[api].eTag = eTag;
                        responseList[api].body = JObject.Parse(result);
                    }
                }
                if (isSaveNeeded)
                {
                    FSLogger.Debug("Save api: " + api + ", eTag: " + responseList[api].eTag);
                    SaveResponseList(responseList);
                }
            }
        }

        private class ResponseInfo
        {
            public string eTag;
            public JObject body;
        }

        private readonly object lockForCache = new object();

        private Dictionary<string, ResponseInfo> responseList = new Dictionary<string, ResponseInfo>();

        private void SaveResponseList(Dictionary<string, ResponseInfo> list)
        {
            FSLogger.Debug("SaveResponseList");

            // Each save serializes the whole map and writes it as one line; an empty map writes
            // nothing.
            using (FSStreamWriter writer = new FSStreamWriter(HTTP_RESPONSE_LIST_PATH))
            {
                if (list.Count != 0)
                {
                    string json = JsonConvert.SerializeObject(list);
                    writer.WriteLine(json);
                }
            }
        }

        private void LoadResponseList(ref Dictionary<string, ResponseInfo> list)
        {
            FSLogger.Debug("LoadResponseList");

            try
            {
                string json = "";

                using (FSStreamReader reader = new FSStreamReader(HTTP_RESPONSE_LIST_PATH))
                {
                    json = reader.ReadToEnd();
                    // A file that deserializes to null keeps the map as it was.
                    list = JsonConvert.DeserializeObject<Dictionary<string, ResponseInfo>>(json) ?? list;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("File is not found : " + e.Message);
            }
        }
    }
}
