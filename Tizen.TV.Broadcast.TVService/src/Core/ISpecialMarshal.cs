using Tizen.TV.Broadcast.TVService.Types;
namespace Tizen.TV.Broadcast.TVService.Core
{
	/// <summary>
	/// Special marshaler for type List or Map
	/// </summary>
	internal interface ISpecialMarshal
	{
		/// <summary>
		/// Implementations must write their own header, reserve the length slot and patch it, as
		/// SerializeRunner does for built-in types.
		/// </summary>
		void Serialize(Serializer serializer, TagAttribute attr);
		/// <summary>
		/// Must read back exactly the layout that Serialize wrote.
		/// </summary>
		void Deserialize(Deserializer deserializer);
	}
}
