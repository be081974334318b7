using System;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
	/// <summary>
	/// Represents class for service guide for EPG API 
	/// </summary>
	public interface IServiceGuide 
	{
		/// <summary>
		/// Gets the present program info.
		/// </summary>
		/// <remarks>
		/// <c>Service enumerating loves to use the same query. <br />
		/// In this case, query wrapper will be more helpful than whole criteria thing.<br />
		/// Accordingly, all enumerating functions have to provide this type query interface additionally. </c>
		/// </remarks>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="serviceId">service ID.</param>
		/// <param name="program">The present Program info</param>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		/// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
		/// <exception cref="ArgumentException">Parameter serviceId is invalid or out of range</exception>
		int GetPresentProgram( ulong serviceId, ProgramData program);
	}
}
