using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
	/// <summary>
	/// Represents class for util.
	/// </summary>
	public interface IUtil
	{
		/// <summary>
		/// Gets the MasterAudio
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="profileId">The profile id</param>
		/// <param name="screenId">The screen id</param>
		int GetMasterAudio(ref Profile profileId, ref int screenId);
	}
}
