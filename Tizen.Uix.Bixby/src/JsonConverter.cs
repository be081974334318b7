/*
 * Holds a Json.NET converter that captures a JSON fragment as compact text instead of binding it
 * to a type. The base class makes all three converter members throw NotSupportedException, and the
 * subclass overrides only ReadJson, so it serves only to read a member it is attached to.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tizen.Uix.Bixby
{
    internal class JsonConverter
    {
        /// <summary>
        /// Partial converter to convert value
        /// </summary>
        internal class ReadOnlyConverterBase : Newtonsoft.Json.JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                throw new NotSupportedException();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // The subclass does not override this, so writing a value through ObjectToString
                // throws.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Partial converter to serialize an object into a JSON string
        /// </summary>
        internal class ObjectToString : ReadOnlyConverterBase
        {
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Loading the whole token moves the reader past any nested content; {"a": 1, "b":
                // [2]} comes back as the string {"a":1,"b":[2]}.
                JToken t = JToken.Load(reader);
                return t.ToString(Formatting.None);
            }
        }
    }
}
