/*
 * Builds the music-ID icon's UI JSON: the detecting type while a detection runs, the none type
 * otherwise. The first Update on each instance also asks ShazamDataManager for the latest
 * detection.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using Newtonsoft.Json;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
	internal sealed class MusicIDIconElement : Element
	{
		/// <summary>
		/// Per instance, so a newly created icon element requests the latest detection again.
		/// </summary>
		private bool LastMusicGot = false;

		public MusicIDIconElement(Component parent) : base(parent)
		{
			Logger.Debug("Create DetectionIcon Element");
		}

		public override void Update()
		{
			this.UIJson = UIData();

			// first get music data.
			if (!LastMusicGot)
			{
				// Set before the call, so later Updates never repeat the request.
				LastMusicGot = true;
				ShazamDataManager.Instance.GetLatestDetect();
			}
		}

		private String UIData()
		{
			Logger.Debug("Detection Instance ID UIData");
			ResourceMusicIDIconData iconData = null;
			if (ShazamDataManager.Instance.DetectState == ShazamDetectState.Detecting)
			{
				iconData = new ResourceMusicIDIconData(ResourceMusicIDIconData.MUSICID_ICON_TYPE_DETECTING);
			}
			else
			{
				iconData = new ResourceMusicIDIconData(ResourceMusicIDIconData.MUSICID_ICON_TYPE_NONE);
			}
			return JsonConvert.SerializeObject(iconData);
		}
	}
}
