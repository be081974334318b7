using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
	/// <summary>
	/// Source Control Interface.
	/// </summary>
	public interface ISourceControl
	{
		/// <summary>
		/// Set the source type (B/D, HDMI, Component, etc).
		/// </summary>
		/// <remarks>
		/// <c>The <paramref name="appID" /> is allowed to be not set. <br />
		/// In this case there should be a default value named "HbbTV".</c>
		/// </remarks>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="sourcetype">The source type defined by TVService</param>
		/// <param name="appID">The APP Id</param>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		/// <yacexception cref="ExError.__Faulted__">Internal error.</yacexception>
		/// <yacexception cref="ExUrlDispatcher.__LaunchProgIsNearlyTerminating__">If [All Apps] app is terminating</yacexception>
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
		int SetSource(Source sourcetype, string appID = "");

		/// <summary>
		///Set the source type (B/D, HDMI, Component, etc).
		/// </summary>
		/// <remarks>
		/// <c>The <paramref name="appID" /> is allowed to be not set. <br />
		/// In this case there should be a default value named "HbbTV".</c>
		/// </remarks>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="sourcetype">The source type defined by TVService</param>
		/// <param name="serviceid">The service id</param>
		/// <param name="appID">The APP Id</param>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		/// <yacexception cref="ExError.__Faulted__">Internal error.</yacexception>
		/// <yacexception cref="ExUrlDispatcher.__LaunchProgIsNearlyTerminating__">If [All Apps] app is terminating</yacexception>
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
		int SetSource(Source sourcetype, ulong serviceid, string appID = "");

		/// <summary>
		/// Gets the Current System Source Information.
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="source">The source type defined by TVService</param>
		int GetCurrentSourceInfo(ref Source source);

		/// <summary>
		/// This function obtains the current source state of main, sub1, sub2
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="sourceState">The source state</param>
		int GetSourceState(ref SourceState sourceState);

		/// <summary>
		/// Returns the current TV source status with a list of available sources
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="sources">The list of source that the client wants to get.</param>
		/// <param name="status">
		/// A sorted dictionary with the source type as a key for quick searching and the corresponding SourceStatus as a value.
		/// </param>
		int CheckSourceStatus(List<Source> sources, ref SortedDictionary<Source, SourceStatus> status);
	}
}
