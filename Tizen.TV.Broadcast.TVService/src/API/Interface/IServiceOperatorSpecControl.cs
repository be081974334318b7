using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{	
	/// <summary>
	/// Service Operator Spec Control Interface.
	/// </summary>
	public interface IServiceOperatorSpecControl
	{
		/// <summary>
		/// Returns Broadcast company name.
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="tvMode">TVmode of the service</param>
		/// <param name="broadcaster">Broadcast company name</param>
		int GetBroadcaster(TvMode tvMode, ref BroadCaster broadcaster);
	}
}
