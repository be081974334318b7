/*
 * A JSON-bound record holding an app name under the "appName" key, which it can log with an indent
 * prefix.
 */
using Newtonsoft.Json;

namespace Tizen.Uix.Bixby
{
    public class App : IData
    {
        [JsonProperty("appName")]
        public string AppName { get; set; }

        public void DescribeContents(string prefix = "")
        {
            Log.Info(Configuration.LogTag, prefix + "- App");
            Log.Info(Configuration.LogTag, prefix + "  . AppName :" + AppName);
        }
    }
}
