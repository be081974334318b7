using System;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{	
	/// <summary>
	/// Represents class for service utility
	/// </summary>
	public interface IServiceDataUtility
	{
		/// <summary>
		/// Gets the service name
		/// </summary>
		/// <returns>true on success, otherwise false</returns>
		/// <param name="serviceId">A service id</param>
		/// <param name="serviceName">A service name according to service id</param>
		/// <param name="remembered">The database on only stored service</param>
    	/// <exception cref="ArgumentException">one of the arguments has an invalid value. when an internal operation is failed.</exception>
    	/// <exception cref="ObjectDisposedException">Thrown when Library has been disposed.</exception>
		bool GetServiceName(ulong serviceId, ref string serviceName, bool remembered = true);
	}
}
