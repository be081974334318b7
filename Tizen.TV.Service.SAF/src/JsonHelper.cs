/*
 * Thin static wrappers around LitJson's JsonMapper. Two of them serialise any value to a JSON
 * string, and two parse a string either into a given type or into a generic JsonData tree.
 */
using LitJson;

namespace Tizen.TV.Service.SAF
{
    public static class JsonHelper
    {
        public static string Convert2Json<T>(T t)
        {
            string res = string.Empty;
            res = JsonMapper.ToJson(t);
            return res;
        }

        public static string Convert2Json(object t)
        {
            string res = string.Empty;
            res = JsonMapper.ToJson(t);

            return res;
        }
        public static T ParseJson<T>(string jsonStr)
        {
            T t = JsonMapper.ToObject<T>(jsonStr);
            return t;
        }
        
        public static JsonData ParseJson(string jsonStr)
        {
            JsonData t = JsonMapper.ToObject(jsonStr);
            return t;
        }
    }
}
