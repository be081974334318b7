using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{	
	/// <summary>
	/// Service Interface.
	/// </summary>
	public interface IService
	{
		/// <summary>
		/// Finds a service according to the criteria.
		/// </summary>
    	/// <remarks>
    	/// <c>Service enumerating loves to use the same query.<br />
    	/// In this case, query wrapper will be more helpful than whole criteria thing.<br />
    	/// Accordingly, all enumerating functions have to provide this type query interface additionally.</c>
    	/// </remarks>
    	/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
    	/// <param name="criteria">provides wrapper of the several criteria</param>
    	/// <param name="service">The service information</param>
    	/// <param name="onlyStored">Search only stored records and differenciate when have to read one more service info</param>
    	/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
    	/// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
    	/// <exception cref="ArgumentException">one of the arguments has an invalid value.</exception>
    	/// <exception cref="ArgumentNullException"> a null reference(<c>Nothing</c> in Visual Basic) is assigned to the <paramref name="criteria"/></exception>
		int FindService(CriteriaHelper criteria, ServiceData service, bool onlyStored = true);

		/// <summary>
		/// Gets the number of services stored in channel map.
		/// </summary>
    	/// <remarks>
    	/// <c>Service enumerating loves to use the same query.<br />
    	/// In this case, query wrapper will be more helpful than whole criteria thing.<br />
    	/// Accordingly, all enumerating functions have to provide this type query interface additionally.</c>
    	/// </remarks>
    	/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
    	/// <param name="criteria">Search criteria. provides wrapper of the several criteria</param>
    	/// <param name="Count">The number of services</param>
    	/// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
    	/// <exception cref="ArgumentNullException"> a null reference(<c>Nothing</c> in Visual Basic) is assigned to the <paramref name="criteria"/></exception>
		int GetServiceCount(CriteriaHelper criteria, ref int Count);

		/// <summary>
		/// Inserts a service list.
		/// </summary>
		/// <remarks>
		/// <c>Possiblly implemented in the latter, depending on the requirement</c>
		/// </remarks>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="services">The ServiceList data inserted by Client</param>
		int InsertServiceList(List<ServiceData> services);

		/// <summary>
		/// Deletes a service list.
		/// </summary>
    	/// <remarks>
    	/// <c>Query type of IService should use same query with details in the datafeed.<br />
    	/// To deliver the exact Criteria Information, these types shouldn't have their own standard. <br />
    	/// </c>
    	/// </remarks>
    	/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
    	/// <param name="criteria">provides wrapper of the several criteria.</param>
    	/// <param name="forceDelete">Forced deletion or not</param>
    	/// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
    	/// <exception cref="ArgumentNullException"> a null reference(<c>Nothing</c> in Visual Basic) is assigned to the <paramref name="criteria"/></exception>
		int DeleteServiceList(CriteriaHelper criteria, bool forceDelete = false);
	}
}
