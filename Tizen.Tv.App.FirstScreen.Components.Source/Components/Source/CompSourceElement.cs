using Newtonsoft.Json.Linq;
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
	class CompSourceElement : Element
	{
		public string title;

		// constructor
		public CompSourceElement( Entity entity ) : base(entity)
		{
		}

		// This method is for fetching UI information through API.
		public override void Update()
		{
			// The unfocused icon depends on the high contrast setting, so it is re-read on every Update.
			ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.HighContrast, out var curUIType);
			UIJson = Source.ResourceSource.SystemLayer( curUIType );

			ExtractTitle();
		}

		private void ExtractTitle()
		{
			try
			{
				// A parse failure or a missing "title" key (null dereference) both land in the
				// catch below.
				JObject jsonObj = JObject.Parse( UIJson );
				title = jsonObj["title"].ToString();
				Logger.Debug( $"Extracted Tile : {title}" );
			}
			catch(Exception ex)
			{
				Logger.Debug( $"No Title : {ex}" );
				// Keeps the tile labelled when the layout data has no usable title.
				title = "Sources";
			}
		}
	}
}
