/*
 * Extracts one image URL from a JSON object string and returns it as a one-element array. Null
 * input, or input with neither key, returns false with a null list. A parse failure appends the
 * raw string to a log file under DB.PATH_DATA, logs the exception and returns false.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ImageParser
    {
        public static bool GetImage(string str, out string[] lists)
        {
            if (null == str)
            {
                FSLogger.Debug("str is null");
                lists = null;
                return false;
            }

            try
            {
                FSLogger.Debug("GetImage str:"+str);
                JObject jobj = JObject.Parse(str);

                // Key order decides which URL wins. For {"image":"a","focused_icon":"b"}, the
                // result is ["a"].
                string[] keys = new string[] { "image", "focused_icon"};
                foreach (string key in keys)
                {
                    FSLogger.Debug("PARSING: " + key);
                    // Value<string> gives null for a missing key, and the loop then tries the next
                    // key.
                    string val = jobj.Value<string>(key);
                    if (!(null == val))
                    {
                        lists = new string[]{ val };
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                var fileStream = File.Open(DB.PATH_DATA + "log", FileMode.Append);
                using (var binaryWriter = new BinaryWriter(fileStream))
                {
                    binaryWriter.Write(str + "\n");
                }

                FSLogger.Exception(e);
            }

            lists = null;
            return false;
        }
    }
}
