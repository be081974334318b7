using System;
using TVS_Types = Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService
{
	// Delegates
	internal delegate void IPCCallbackFunction(int messageid, IntPtr data);

	/// <summary>
	/// Callback method for signals.
	/// </summary>
	/// <remarks>
	/// Casting the client data(<c>userdata</c>) from the parameter to the class in requestor will be need.
	/// </remarks>
	/// <param name="type">The type of signal.</param>
	/// <param name="profile">The profile that occurs a signal. BackGround means this signal is not toward the profile specific.</param>
	/// <param name="screenid">The id of screen that occurs a signal. SubScreen1 means this signal is not toward the screen specific.</param>
	/// <param name="signaldata">The data received from the signal.</param>
	/// <param name="userdata">The client data.</param>
	/// <returns>1 if it's processed correctly.  else if you want to retry the processing of this callback, return 0</returns>
	/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
	/// <exception cref="InvalidCastException">Thrown when the client data is wrong</exception>
	/// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
	/// <seealso cref="TVService.Clear(int, Types.SignalType, Types.Profile, ushort)"/>
	/// <seealso cref="TVService.Subscribe(Types.SignalType, object, Types.Profile, ushort)"/>
	public delegate int SignalCallbackObject(TVS_Types.SignalType type, TVS_Types.Profile profile, ushort screenid, TVS_Types.SignalData signaldata, object userdata);
}
