using System;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{	
	/// <summary>
	/// Service Data Auxiliary Interface.
	/// </summary>
	public interface IServiceDataAux
	{
		/// <summary>
		/// Gets the size of audio.
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="serviceId">A service ID.</param>
		/// <param name="size">Size of the audio.</param>
		int SizeOfAudio( ulong serviceId, ref uint size);

		/// <summary>
		/// Get part of audio in list after size check.
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="serviceId">A service ID.</param>
		/// <param name="index">Index of audio languageCode.</param>
		/// <param name="audio">Gets the audio.</param>
		int GetAudio( ulong serviceId, uint index, AudioInformation audio);

		/// <summary>
		/// Gets the size of HybridSBT List.
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="serviceId">A service ID.</param>
		/// <param name="size">Size of the Hybrid SBT.</param>
		int SizeOfHybridSBT(ulong serviceId, ref uint size);

		/// <summary>
		/// Gets the HybridSBT List of the current service.
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="serviceId">A service ID.</param>
		/// <param name="index">The Index of HybridSBT List.</param>
		/// <param name="language">The language code.</param>
		/// <param name="hybridSbt">The Hybrid SBT.</param>
		int GetHybridSBT( ulong serviceId, uint index, ref LanguageCode language, HybridSBT hybridSbt);
	}
}
