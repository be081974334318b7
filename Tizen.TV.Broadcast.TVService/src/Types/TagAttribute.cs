using System;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// Marks a field with the tag it is sent under. The Serializer writes the tag into the node
    /// header and the Deserializer fills a field only from a node with the same tag.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TagAttribute : Attribute
    {
        /// <summary>
        /// Takes any enum member or integer; the header keeps the low 10 bits.
        /// </summary>
        public TagAttribute(object tag)
        {
            Tag = Convert.ToInt16(tag);
        }

        public short Tag { get; }
    }
}
