using Newtonsoft.Json;

namespace Tizen.TV.Service.ContentSharing
{
    /// <summary>
    /// The text form of what goes to and comes from the framework: JSON.
    /// </summary>
    internal static class Serializer
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T Deserialize<T>(string text)
        {
            return JsonConvert.DeserializeObject<T>(text);
        }
    }
}
