using Newtonsoft.Json.Linq;
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Source
{
	/// <summary>
	/// The source entry's element, built from FirstScreen's twin in CoBA's namespace.
	/// </summary>
	class CompSourceElement : Element
	{
		public string title;

		public CompSourceElement( Entity entity ) : base(entity)
		{
		}

		// This method is for fetching UI information through API.
		public override void Update()
		{
			// The unfocused icon depends on the high contrast setting, so it is re-read on every Update.
			FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HighContrast, out var curUIType);
			UIJson = ResourceSource.SystemLayer( curUIType );

			ExtractTitle();
		}

		private void ExtractTitle()
		{
			try
			{
				JObject jsonObj = JObject.Parse( UIJson );
				title = jsonObj["title"].ToString();
				FSLogger.Debug( $"Extracted Tile : {title}" );
			}
			catch(Exception ex)
			{
				FSLogger.Debug( $"No Title : {ex}" );
				// Keeps the tile labelled when the layout data has no usable title.
				title = "Sources";
			}
		}
	}
}
