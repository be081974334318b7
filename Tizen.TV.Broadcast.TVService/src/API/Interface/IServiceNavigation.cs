/// Service Navigation Interface.
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using System;
using System.Collections.Generic;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
	/// <summary>
	/// Represents class for serviceNavigation
	/// </summary>
	public interface IServiceNavigation
	{
		/// <summary>
		/// Gets the TVmode that is updated at least 5 seconds ago
		/// </summary>
		/// <remarks>
		/// <c>Possibliy implemented in the latter or if not needed</c>
		/// </remarks>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="TvMode">TVmode information</param>
    	/// <exception cref="ArgumentException"> a data of the reference type include the value Nothing(null) <br />
    	/// or when the file doesn't exist or permission or deletion is handled incorrectly. </exception>
    	/// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
    	/// <exception cref="ArgumentNullException">If TvMode is null.</exception>
		int GetTvMode(TvMode TvMode);

		/// <summary>
		/// Sets the TVmode
		/// </summary>
		/// <remarks>
		/// <c>The <paramref name="appID" /> is allowed to be not set.<br />
		/// In this case there should be a default value named "HbbTV".</c>
		/// </remarks>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="tvMode">TVmode information</param>
		/// <param name="appID">The Appid of HybridTV application</param>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		/// <yacexception cref="ExError.__Faulted__">Internal error.</yacexception> 
		/// <yacexception cref="ExUrlDispatcher.__LaunchProgIsNearlyTerminating__">If [All Apps] app is terminating </yacexception>
		/// <yacexception cref="ExUrlDispatcher.__LaunchProgIsNotAllowedToTerminate__">If [All Apps] app can not be terminated</yacexception>
		/// <yacexception cref="ExUrlDispatcher.__ReqNotSupported__">If there is no file because of package error or directory is wrong</yacexception>
		/// <yacexception cref="ExUrlDispatcher.__ArgRepositoryInvalid__">If the repository is invalid</yacexception>
		/// <yacexception cref="ExUrlDispatcher.__ArgPkgIdInvalid__">If the package id is invalid</yacexception>
		/// <yacexception cref="ExUrlDispatcher.__ArgPlatformSpecInvalid__">If the platform specification is invalid</yacexception>
		/// <yacexception cref="ExUrlDispatcher.__ArgAppControlMissing__">If the application control is invalid</yacexception>
		/// <yacexception cref="ExUrlDispatcher.__ResSystemBusy__">If system is busy</yacexception>
		/// <yacexception cref="ExUrlDispatcher.__LaunchProgDaemon__">If the AUL launch was failed to connect deamon.</yacexception>
		/// <yacexception cref="ExUrlDispatcher.__LaunchProgGeneric__">If the AUL launch is generic error.</yacexception>
		/// <yacexception cref="ExUrlDispatcher.__LaunchProgProtocolFail__">If the AUL launch is incompatible.</yacexception>
		int SetTvMode(TvMode tvMode, string appID = "");

		/// <summary>
		/// Prepare the service list with the proper TVmode.
		/// </summary>
		/// <remarks>
		/// <c>Same as prepareServiceList. Needed within some condition where the synchronous behavior between APP-SERVICE is not as expect.</c>
		/// </remarks>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="tvMode">TVmode information</param>
		/// <param name="cacheOnly">To prepare the cache of service list, Cache option True, then load only in the DB.</param>
   	    /// <exception cref="ArgumentException">Parameter mode is invalid or out of range </exception>
   	    /// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
   	    /// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		int SetTvModeInfo(TvMode tvMode, bool cacheOnly = false);

		/// <summary>
		/// Gets the current service information according to the searching criteria and TVmode.
		/// </summary>
		/// <remarks>
		/// <c>Service enumerating loves to use the same query.<br />
		/// In this case, query wrapper will be more helpful than whole criteria thing.<br />
		/// Accordingly, all enumerating functions have to provide this type query interface additionally.</c>
		/// </remarks>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="tvMode">TVmode information</param>
		/// <param name="fetchCriteria">Criteria for fetching the service list</param>
		/// <param name="service">Service information</param>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		/// <exception cref="ArgumentException">Parameter mode is invalid or out of range </exception>
		/// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
   	    /// <exception cref="ArgumentNullException">If <paramref name="fetchCriteria"/> is null.</exception>
		int GetCurrentServiceInfo(TvMode tvMode, CriteriaHelper fetchCriteria, ServiceData service);

		/// <summary>
		/// Gets the current service information according to the searching criteria.
		/// </summary>
		/// <remarks>
		/// <c>Service enumerating loves to use the same query.<br />
		/// In this case, query wrapper will be more helpful than whole criteria thing.<br />
		/// Accordingly, all enumerating functions have to provide this type query interface additionally.</c>
		/// </remarks>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="fetchCriteria">Criteria for fetching the service list</param>
		/// <param name="service">Service information</param>
		/// <exception cref="ArgumentException">one of the arguments has an invalid value.</exception>
    	/// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
    	/// <exception cref="ArgumentNullException">when a null reference(<c>Nothing</c> in Visual Basic) is assigned</exception>
		int GetCurrentServiceInfo(CriteriaHelper fetchCriteria, ServiceData service);

		/// <summary>
		/// Gets the service list according to the searching criteria and TVmode.
		/// </summary>
		/// <remarks>
		/// <c>Service enumerating loves to use the same query.<br />
		/// In this case, query wrapper will be more helpful than whole criteria thing.<br />
		/// Accordingly, all enumerating functions have to provide this type query interface additionally.</c>
		/// </remarks>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="criteria">Criteria for fetching the service list</param>
		/// <param name="services">Service List</param>
		/// <param name="tvMode">TVmode information</param>
		/// <param name="serviceListType">serviceList type wanted</param>
		/// <param name="includeDefaultCurrent">Currently exists, if false one of the services removed from list and added manually with the "CRITERIA_STORE_TYPE_ALL".</param>
		/// <exception cref="ArgumentException">one of the arguments has an invalid value.</exception>
		/// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
		/// <exception cref="ArgumentNullException">when a null reference(<c>Nothing</c> in Visual Basic) is assigned</exception>
		int GetServiceList(CriteriaHelper criteria, List<ServiceData> services, TvMode tvMode, ServiceListType serviceListType = ServiceListType.Displayable, bool includeDefaultCurrent = false);

		/// <summary>
		/// Returns sslist of selected TVmode.
		/// </summary>
		/// <remarks>
		/// <c>Service enumerating loves to use the same query.<br />
		/// In this case, query wrapper will be more helpful than whole criteria thing.<br />
		/// Accordingly, all enumerating functions have to provide this type query interface additionally.</c>
		/// </remarks>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="criteria">Criteria for fetching the service list</param>
		/// <param name="services">Service List</param>
		/// <exception cref="ArgumentException">one of the arguments has an invalid value.</exception>
    	/// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
    	/// <exception cref="ArgumentNullException">when a null reference(<c>Nothing</c> in Visual Basic) is assigned</exception>
		int GetServiceList(CriteriaHelper criteria, List<ServiceData> services);

		/// <summary>
		/// Returns count of selected TVmode.
		/// </summary>
		/// <remarks>
		/// <c>Service enumerating loves to use the same query.<br />
		/// In this case, query wrapper will be more helpful than whole criteria thing.<br />
		/// Accordingly, all enumerating functions have to provide this type query interface additionally.</c>
		/// </remarks>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="criteria">Criteria for fetching the service list</param>
		/// <param name="count">Count of the service list</param>
		/// <param name="tvMode">TVmode information</param>
		/// <param name="serviceListType">serviceList type wanted</param>
		/// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		/// <exception cref="ArgumentNullException">when a null reference(<c>Nothing</c> in Visual Basic) is assigned</exception>
		/// <exception cref="ArgumentException">one of the arguments has an invalid value</exception>
		int GetServiceCount(CriteriaHelper criteria, ref int count, TvMode tvMode, ServiceListType serviceListType = ServiceListType.Displayable);

		/// <summary>
		/// Returns count that is preselected with current TVmode.
		/// </summary>
		/// <remarks>
		/// <c>Service enumerating loves to use the same query. <br />
		/// In this case, query wrapper will be more helpful than whole criteria thing. <br />
		/// Accordingly, all enumerating functions have to provide this type query interface additionally.</c>
		/// </remarks>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="criteria">Criteria for fetching the service list</param>
		/// <param name="count">Count of the service list</param>
		/// <exception cref="ArgumentException">one of the arguments has an invalid value</exception>
		/// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
   	    /// <exception cref="ArgumentNullException">when a null reference(<c>Nothing</c> in Visual Basic) is assigned</exception>
		int GetServiceCount(CriteriaHelper criteria, ref int count);

		/// <summary>
		/// Gets the latest service ID received by TV.
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="serviceId">The Service ID</param>
		/// <param name="tvMode">TVmode information</param>
   	    /// <exception cref="ArgumentException">one of the arguments has an invalid value</exception>
   	    /// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
   	    /// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		int GetLatestRFService(ref ulong serviceId, TvMode tvMode);

		/// <summary>
		/// Gets the latest service ID that support TV PLUS function
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="serviceId">The Service ID</param>
		/// <param name="tvMode">TVmode information</param>
		/// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
   	    /// <exception cref="ArgumentException">one of the arguments has an invalid value or when an internal operation is failed.</exception>
		int GetLatestTvPlusService(ref ulong serviceId, TvMode tvMode);
	}
}
