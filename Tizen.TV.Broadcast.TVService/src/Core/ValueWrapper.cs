using System;

namespace Tizen.TV.Broadcast.TVService.Core
{
    /// <summary>
    /// An out value of a call: the Deserializer copies the bytes of the answer's node straight to
    /// Value, so the pointer must stay valid until MarshalHelperProxy.Run returns.
    /// </summary>
    internal unsafe class ValueWrapper
    {
        public ValueWrapper(void* value, Type type)
        {
            Value = value;
            Type = type;
        }

        public void* Value { get; }

        public Type Type { get; }
    }
}
