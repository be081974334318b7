/*
 * Chooses the child components of the music-ID layer from the current detection state. It returns
 * true in every case.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
	public sealed class CompMusicIDLayerList : ComponentCache
	{
		public override bool GetItems(out string[] items)
		{
			// Unsupported devices get an empty list, so the layer shows no children.
			if (!MusicIDUtil.IsSupportMusicID())
			{
				items = new string[0];
				Logger.Error("MusicID is not support here.");
				return true;
			}

			Logger.Error("CompMusicIDLayerList GetItems");

			// Example: DetectedNoData still adds the item, so MusicIDItemElement can show its
			// failure or network-error text. Detecting or NotStart gives the icon only.
			if (ShazamDataManager.Instance.DetectState == ShazamDetectState.DetectedWithData
				||ShazamDataManager.Instance.DetectState == ShazamDetectState.DetectedNoData
				||ShazamDataManager.Instance.DetectState == ShazamDetectState.GetLastDetectWithData)
			{
				Logger.Error("detect finish. " + ShazamDataManager.Instance.DetectState.ToString() );
				items = new string[] { Component.ComponentID(CompMusicIDIcon.CLASS_ID, "MUSICID_ICON"), Component.ComponentID(CompMusicIDItem.CLASS_ID, "MUSICID_ITEM") };
			}
			else
			{
				Logger.Error("Shazam not have data.");
				items = new string[] { Component.ComponentID(CompMusicIDIcon.CLASS_ID, "MUSICID_ICON") };
			}


			return true;
		}
	}
}
