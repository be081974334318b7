/*
 * Lazily loads and caches the running app's id, name and version from a JSON array in the app's
 * shared resource directory. Each of the three static getters calls LoadBixbyInfo when its field
 * is still null, so all three fields are filled by one load. If the load fails, or no entry
 * matches the app id, the name and version stay null. Every later read of those two properties
 * then retries the whole load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tizen.Applications;
using Newtonsoft.Json.Linq;

namespace Tizen.Uix.Bixby
{
    internal class BixbyInfo
    {
        /// <summary>
        /// Holds one parsed array entry; a key absent from the entry leaves its property null.
        /// </summary>
        internal class BixbyInfoData
        {
            public string AppId
            {
                get; set;
            }

            public string AppName
            {
                get; set;
            }

            public string AppVersion
            {
                get;set;
            }
        }
        static string appId = null;
        static string appName = null;
        static string appVersion = null;

        internal static string AppId
        {
            get
            {
                if (appId == null)
                {
                    LoadBixbyInfo();
                }
                return appId;
            }
        }

        internal static string AppName
        {
            get
            {
                if (appName == null)
                {
                    LoadBixbyInfo();
                }
                return appName;
            }
        }

        internal static string AppVersion
        {
            get
            {
                if (appVersion == null)
                {
                    LoadBixbyInfo();
                }
                return appVersion;
            }
        }

        /// <summary>
        /// Failures are only logged: any exception from metadata lookup, file reading or parsing is
        /// caught at the bottom, leaving the fields as they were.
        /// </summary>
        static void LoadBixbyInfo()
        {
            try
            {
                Tizen.Applications.ApplicationInfo info = Application.Current.ApplicationInfo;
                // Set before the match loop below reads the AppId property, so that read returns
                // this value instead of triggering another load.
                appId = info.ApplicationId;
                string jsonFileName = info.Metadata["http://developer.quavilor.com/tizen/metadata/support-bixby"];
                // Path.GetFileName drops any directory part of the metadata value, so the file is
                // always looked up directly under the shared resource path.
                string jsonFilePath = info.SharedResourcePath + Path.GetFileName(jsonFileName);

                Log.Info(Configuration.LogTag, "Bixby Info Path : " + jsonFilePath);

                string jsonText = File.ReadAllText(jsonFilePath);
                Log.Info(Configuration.LogTag, "json convert start");

                List<BixbyInfoData> listData = new List<BixbyInfoData>();

                // The file's top level must be a JSON array; an object or malformed text throws
                // here and ends up in the catch block.
                JArray jsonArray = JArray.Parse(jsonText);
                int arraySize = jsonArray.Count;
                Log.Info(Configuration.LogTag, "array size = " +arraySize);
                for ( int i = 0; i < arraySize; i++ )
                {
                    BixbyInfoData newData = new BixbyInfoData();
                    if (jsonArray[i]["appName"] != null)
                    {
                        newData.AppName = jsonArray[i]["appName"].ToString();
                    }
                    if (jsonArray[i]["appID"] != null)
                    {
                        newData.AppId = jsonArray[i]["appID"].ToString();
                    }
                    if (jsonArray[i]["appVersion"] != null)
                    {
                        newData.AppVersion = jsonArray[i]["appVersion"].ToString();
                    }

                    listData.Add(newData);
                }

                Log.Info(Configuration.LogTag, "json convert end");

                if (listData == null)
                {
                    Log.Error(Configuration.LogTag, "Failed to parse bixby info json file : result is null");
                    return;
                }

                // The first entry whose appID equals the running app id wins, and later duplicates
                // are ignored. For example, with entries for ids "x" and "y" running as "y", only
                // the second entry's name and version are kept.
                foreach (BixbyInfoData data in listData)
                {
                    if (data.AppId == AppId)
                    {
                        appName = data.AppName;
                        appVersion = data.AppVersion;

                        Log.Info(Configuration.LogTag, "appName : " + appName);
                        Log.Info(Configuration.LogTag, "appVersion : " + appVersion);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(Configuration.LogTag, "Failed to read bixby info json file : " + e.Message);
            }
        }
    }
}
