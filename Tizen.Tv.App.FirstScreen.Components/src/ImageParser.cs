/*
 * Pulls one image path out of a JSON object string and returns it as a one-element array. The
 * "image" key is taken when it holds a value, otherwise "focused_icon". Null input, a missing key
 * or a parse failure all give false and a null array. On an exception, the raw input is also
 * appended to a log file under DB.PATH_DATA before the exception is logged.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components
{
    /**
        @class ImageParser
        @brief do parsing image for compulsory
    */

    public class ImageParser
    {
        public static bool GetImage(string str, out string[] lists)
        {
            // Null input is rejected before parsing, so JObject.Parse never sees null.
            if (str == null)
            {
                Logger.Debug("str is null");
                lists = null;
                return false;
            }

            try
            {
                /*For Make your SmartHub*/
                Logger.Debug("GetImage str:" + str);
                var inTokenBase = JObject.Parse(str);
                // Key order decides the winner: {"image":"a.png","focused_icon":"b.png"} yields
                // ["a.png"], and {"focused_icon":"b.png"} yields ["b.png"].
                string[] parseKey = { "image", "focused_icon" };
                foreach (var key in parseKey)
                {
                    Logger.Debug(string.Format("PARSING: {0}", key));
                    var resp = inTokenBase.Value<string>(key);
                    if (resp != null)
                    {
                        lists = new[] { resp };
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                // BinaryWriter.Write(string) writes a length prefix before each entry, so the log
                // file is not plain line-separated text.
                Stream stream = File.Open(DB.PATH_DATA + "log", FileMode.Append);
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(str + "\n");

                }
                Logger.Exception(e);
            }

            lists = null;
            return false;
        }
    }
}
