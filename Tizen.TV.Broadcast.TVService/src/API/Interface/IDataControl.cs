using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
	/// <summary>
	/// Data Control Interface
	/// </summary>
	public interface IDataControl
	{
		/// <summary>
		/// Get the caption data mode. Used by Caption service.
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="mode">The mode of Caption Data</param>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		int GetCaptionDataMode(ref CaptionDataMode mode);

		/// <summary>
		/// Sets the current HybridSBT
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="index">The Index of HybridSBT List.</param>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		/// <exception cref="ArgumentException">Thrown when index is out of range.</exception>
		int SetCurrentHybridSBT(uint index);

		/// <summary>
		/// Gets the current HybridSBT
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="language">Language code</param>
		/// <param name="index">The Index of HybridSBT List</param>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		int GetCurrentHybridSBT(ref LanguageCode language, ref uint index);
	}
}
