// Stands in for the TV platform: the LitJson build there has JsonData.GetValue and Add(key, value); these hand on to LitJson 0.19.0.
namespace LitJson
{
    public static class JsonDataExtensions
    {
        /// <summary>
        /// The member named key of a JSON object, or null when the data is no object or has no
        /// such member.
        /// </summary>
        public static JsonData GetValue(this JsonData data, string key)
        {
            if (data == null || !data.IsObject || !data.ContainsKey(key))
            {
                return null;
            }
            return data[key];
        }

        /// <summary>
        /// Sets the member named key of a JSON object to value (a JsonData, a string, a number or a bool).
        /// </summary>
        public static void Add(this JsonData data, string key, object value)
        {
            data[key] = value as JsonData ?? new JsonData(value);
        }
    }
}
