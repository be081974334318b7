using System;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
	/// <summary>
	/// AV Control Interface
	/// </summary>
	public interface IAVControl
	{
		/// <summary>
		/// Get the current audio info.
		/// </summary>
		/// <remarks>
		/// <c> The <paramref name="index"/> represents an index of audio stream which is defined by the client service.</c>
		/// </remarks>
		/// <param name="langCode">The language code</param>
		/// <param name="index">The audio index of a certain language</param>
		/// <returns>ErrorNone on success, otherwise a negative error value</returns>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		/// <exception cref="ArgumentException">Thrown when the audio index is out of the range or when there is no SVC1</exception>
		/// <exception cref="ObjectDisposedException">Thrown when an object has been disposed.</exception>
		int GetCurrentAudioInfo(ref LanguageCode langCode, ref int index);

		/// <summary>
		/// Get the current audio info in the preferred audio list.
		/// </summary>
		/// <remarks>
		/// <c> The <paramref name="index"/> represents an index of audio stream which is defined by the client service.</c>
		/// </remarks>
		/// <returns>ErrorNone on success, otherwise a negative error value</returns>
		/// <param name="index">The audio index of a certain language.</param>
		/// <param name="audio">The audio information(Language and audio index), if the preferred audio list has no element, This will return errors.</param>
		int GetPreferredAudio(ref uint index, AudioInformation audio);

		/// <summary>
		/// Get the resolution that a current service supports.
		/// </summary>
		/// <remarks>
		/// <c> Possiblly implemented in the latter, depending on the requirement</c>
		/// </remarks>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="resolution">The resolution</param>
		/// <param name="resolutionInformation">The resolution information. if the current service has no broadcast resolution this will return errors</param>
		int GetResolution( ref Resolution resolution, ResolutionInformation resolutionInformation);

		/// <summary>
		/// Implementation for deprecated API.
		/// </summary>
		/// <remarks>
		/// <c> Should be masked to outside so that this would be not used intentionaly.</c>
		/// </remarks>
		/// <param name="onoff">The video mute state</param>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		int MuteVideo(int onoff);

		/// <summary>
		/// Implementation for deprecated API.
		/// </summary>
		/// <remarks>
		/// <c> Should be masked to outside so that this would be not used intentionaly.</c>
		/// </remarks>
		/// <param name="onoff">the audio mute state</param>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		int MuteAudio(int onoff);

		/// <summary>
		/// Mute video signal
		/// </summary>
		/// <remarks>
		/// <c> Open the video signal or close.</c>
		/// </remarks>
		/// <param name="onoff">Whether video signal for service is turned off</param>
		/// <param name="muteMode">The Mute Mode is provided 2 Modes(Mode1 is For EPG and Mode2 is For Safety)</param>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		int MuteVideo(int onoff, MuteMode muteMode);

		/// <summary>
		/// Mute audio signal.
		/// </summary>
		/// <remarks>
		/// <c> Open the audio signal or close.</c>
		/// </remarks>
		/// <param name="onoff">Whether audio signal for service is turned off</param>
		/// <param name="muteMode">The Mute Mode is provided 2 Modes(Mode1 is For EPG and Mode2 is For Safety)</param>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		int MuteAudio(int onoff, MuteMode muteMode);

		/// <summary>
		/// Set the current audio Index.
		/// </summary>
		/// <remarks>
		/// <c> The <paramref name="index"/> represents an index of audio stream which is defined by the client service.</c>
		/// </remarks>
		/// <param name="index">The audio index of a certain language(Index list stands for AudioIndexList in the SatService)</param>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		/// <exception cref="ArgumentException">Thrown when the audio index is out of the range or when there is no SVC1</exception>
		int SetCurrentAudioByIndex(int index);
	}
}
