using System;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
	/// <summary>
	/// Signal subscriber Interface.
	/// </summary>
	public interface ISignalSubscriber
	{
		/// <summary>
		/// Subscribe to the signal specified by the user as the parameter.
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="type">The type of signal to subscribe</param>
		/// <param name="pUserData">A userdata of client to regist a signal. User could get this data as a parameter when the appropriate signal occurs.</param>
		/// <param name="profileid">The profile whom this signal is to be received.</param>
		/// <param name="screenid">the id of screen whom this signal is to be received.</param>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		/// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
		/// <exception cref="ArgumentException">The signal referred to is out of range.</exception>
		int Subscribe(SignalType type, object pUserData, Profile profileid = Profile.Main, ushort screenid = 0);

		/// <summary>
		/// Subscribe to the Current Service Information Changed signal.
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="type">SignalType.CurServiceInfoChanged</param>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		/// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
		/// <exception cref="ArgumentException">The signal referred to is out of range.</exception>
		int Subscribe(SignalType type);
	}
}
