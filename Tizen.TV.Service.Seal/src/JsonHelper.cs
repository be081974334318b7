using System;
using LitJson;

namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// Internal, so that callers importing this namespace and the SAF one see only SAF's JsonHelper.
    /// </summary>
    internal static class JsonHelper
    {
        /// <summary>
        /// Parses a message of the service; text that is no JSON gives null.
        /// </summary>
        public static JsonData ConvertJsonObject(string jsonStr)
        {
            try
            {
                return JsonMapper.ToObject(jsonStr);
            }
            catch (Exception e)
            {
                SealLogger.E("JsonHelper - ConvertJsonObject error = " + e.Message);
                return null;
            }
        }
    }
}
