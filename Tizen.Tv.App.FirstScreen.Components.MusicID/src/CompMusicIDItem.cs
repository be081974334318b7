/*
 * Shows the music-ID result item as a component with a single MusicIDItemElement. Run creates a
 * MusicIDItemViewFactory and registers it with BPI, and OnExit unregisters it and clears the
 * field, so Run is expected before OnExit. OnExit also releases the download reference held for
 * the result image URL when that URL is non-empty. Selecting the item launches the music detector
 * app with the current detection result, but only when ShazamDataManager.DetectResult is not the
 * empty string.
 */
using System;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
	public sealed class CompMusicIDItem : Component
	{
		/// <summary>
		/// Class part of this component's ID; CompMusicIDLayerList combines it with "MUSICID_ITEM"
		/// to list this item.
		/// </summary>
		public static readonly string CLASS_ID = "s/musicid.layer.musiciditem";
		/// <summary>
		/// Null until Run creates it, and reset to null in OnExit after it is unregistered.
		/// </summary>
		public MusicIDItemViewFactory viewFactory = null;

		/// <summary>
		/// App ID passed to AppLauncher.LaunchApp when the item is selected.
		/// </summary>
		private string MusicDetectorID = "org.tizen.musicdetector";
		private string FirstScreenID = DB.PACKAGE_NAME;

		public CompMusicIDItem(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
		{
			Logger.Error("[CompDetectionItem]");
			this.Elements = new Element[] { new MusicIDItemElement(this) };
			this.CurrentElement = this.Elements[0];
		}

		~CompMusicIDItem()
		{
		}

		public override void OnExit()
		{
			BPI.GetInstance().UnregisterViewFactory(viewFactory);
			viewFactory = null;

			// Uses the same URL that MusicIDItemElement puts into both icons, and skips a null or
			// empty URL.
			if (ShazamDataManager.Instance.ResultModel.Url != null && ShazamDataManager.Instance.ResultModel.Url != "")
			{
				DownloadManager download = new DownloadManager();
				download.DecReferenceCount(ShazamDataManager.Instance.ResultModel.Url, false);
			}

			base.OnExit();
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			Logger.Error("[CompMusicIDItem::Alloc]");
			return new CompMusicIDItem(parent, instanceId);
		}

		public override void Run(int syncCount = 0)
		{
			Logger.Error("[CompMusicIDItem::Run]");
			base.Run(syncCount);

			viewFactory = new MusicIDItemViewFactory();
			BPI.GetInstance().RegisterViewFactory(viewFactory);

		}


		public override void OnSelected(Element element)
		{
			Logger.Error("[CompMusicIDItem::OnSelected]");
		
			// With no result, base.OnSelected is not called either, so the selection has no effect
			// beyond the log.
			if (ShazamDataManager.Instance.DetectResult != "")
			{
				Logger.Error(String.Format("Has data, now load MusicDetector.[{0}]", ShazamDataManager.Instance.DetectResult));

				base.OnSelected(element);

				// The launched app receives the raw detection result under "data" and this
				// package's name under "caller".
				System.Collections.Generic.Dictionary<string, string> guideDic = new System.Collections.Generic.Dictionary<string, string>();
				guideDic.Add("data", ShazamDataManager.Instance.DetectResult);
				guideDic.Add("caller", FirstScreenID);
				AppLauncher.LaunchApp(MusicDetectorID, guideDic, false);
			}
			else
			{
				Logger.Error("Didn't detect data, not launch MusicDetector");
			}
		}
	}
}
