using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.Core
{
    /// <summary>
    /// A string argument sent as a UTF-8 leaf node, the way StringUTF8Wrapper is.
    /// </summary>
    internal class MarshalableStringUTF8 : ISpecialMarshal
    {
        private StringUTF8Wrapper wrapper;

        public MarshalableStringUTF8() : this(string.Empty)
        {
        }

        public MarshalableStringUTF8(string str)
        {
            wrapper = new StringUTF8Wrapper(str);
        }

        public string Str => wrapper.Str;

        public void Serialize(Serializer serializer, TagAttribute attr)
        {
            serializer.SerializeRunner(attr, wrapper);
        }

        public void Deserialize(Deserializer deserializer)
        {
            deserializer.DeserializeRunner(wrapper);
        }
    }
}
