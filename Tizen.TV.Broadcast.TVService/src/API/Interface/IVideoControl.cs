using System;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
	/// <summary>
	/// Video Control Interface.
	/// </summary>
	public interface IVideoControl
	{
		/// <summary>
		/// Gets the picture size type.
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="pictureSize">The picture size type.</param>
		int GetPictureSize(ref PictureSizeType pictureSize);

		/// <summary>
		/// Check whether it consists of pipeline w/ TV.
		/// </summary>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="pictureSize">picture size</param>
		/// <param name="result">check whether it consists of pipeline w/ TV</param>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		/// <exception cref="InvalidCastException">Exception that is thrown when there is an error converting a value from the remote system to a value of a destination type</exception>
		int CheckPictureSize(PictureSizeType pictureSize, ref bool result);

		/// <summary>
		/// Set the picture size via pipeline with TV.
		/// </summary>
		/// <remarks>
		/// <c>Client should use the item on the list from IVideoControl.CheckPictureSize API.<br/>
		/// Save field is deprecated</c>
		/// </remarks>
		/// <returns>ErrorNone on success, otherwise a negative error value.</returns>
		/// <param name="pictureSize">picture size</param>
		/// <param name="save">
		/// <list type="number">
		/// <item>1 - not supported anymore.</item>
		/// <item>0 - not supported anymore.</item>
		/// </list>
		/// </param>
		/// <exception cref="InvalidOperationException">Thrown when an internal operation is failed.</exception>
		int SetPictureSize(PictureSizeType pictureSize, bool save = true);
	}
}
