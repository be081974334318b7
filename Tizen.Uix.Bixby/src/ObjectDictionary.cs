using System.Collections.Generic;

namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Dictionary that used as internally.
    /// The dictionary is used to pass parameters and the comminucation data between components of internal.
    /// </summary>
    internal class ObjectDictionary : Dictionary<string, object>, IData
    {
        /// <summary>
        /// method to print the content of ObjectDictionary in log
        /// </summary>
        /// <param name="prefix">prefix used in printing log</param>
        public void DescribeContents(string prefix = "")
        {
            // Each pair is logged as prefix + "  . key : value". Values print through ToString, so
            // JToken values from ContentParser show as JSON text.
            foreach (KeyValuePair<string, object> pair in this)
            {
                Log.Info(Configuration.LogTag, prefix + "  . " + pair.Key + " : " + pair.Value);
            }
        }
    }
}
