using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
	/// <summary>
	/// ReferenceCount Interface
	/// </summary>
	public interface IReferenceCount
	{
		/// <summary>
		/// Returns the reference count of a service.
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="value">The reference count of the current service </param>
		int GetReferenceCount(ref int value);
	}
}
