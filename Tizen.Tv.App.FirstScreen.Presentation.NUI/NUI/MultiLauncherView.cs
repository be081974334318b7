/*
 * Lays out a multi-app tile as a horizontal row of app icons, one per tile in the bound
 * MultiTileViewModel. BindData resizes the icon list through ResetChildCount and then points each
 * icon at its tile's unfocused icon. The icon list and the view's children are kept in step, so
 * each icon in the list is also added to this view. The tile sizes are fixed constants that do not
 * depend on the tile passed in.
 */
using System.Collections.Generic;
using System;
using Tizen;
using Tizen.NUI.Components;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Uix.Tts;
using Newtonsoft.Json.Linq;
namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
	internal class MultiLauncherView : TileView
	{
		readonly static private int SingleImageWidth = 100;
		private List<FSEdenImageView> images = new List<FSEdenImageView>();

		public MultiLauncherView() { }

		public override void BindData(TileViewModel data)
		{
			base.BindData(data);
			// Any other view model type is logged and leaves the existing icons untouched, after
			// the base binding has already run.
			MultiTileViewModel multiTileViewModel = data as MultiTileViewModel;
			if (multiTileViewModel == null)
			{
				Logger.Error("MultiTileViewModel is null");
				return;
			}
			List<Tile> tiles = multiTileViewModel.Tiles;
			Logger.Debug($"MultiLauncherView.BindData tiles.Count = {tiles.Count}");
			ResetChildCount(tiles.Count);
			for (int i = 0; i < tiles.Count; i++)
			{
				images[i].SetImage(tiles[i].CurrentElement.UnfocusedIcon, tiles[i]);
			}
		}

		/// <summary>
		/// Reuses existing icons: surplus ones are removed from the end, and missing ones are
		/// appended, so bound icons keep their index.
		/// </summary>
		private void ResetChildCount(int count)
		{
			for (int i = images.Count - 1; i >= count; i--)
			{
				FSEdenImageView image = images[i];
				this.Remove(image);
				DisposeAndErase(ref image);
				images.RemoveAt(i);
			}

			for (int i = images.Count; i < count; i++)
			{
				FSEdenImageView image = new FSEdenImageView();
				// Each icon is 100 wide and as tall as the unfocused tile (94), fitted with its
				// aspect ratio kept.
				image.SizeWidth = SingleImageWidth;
				Size2D unfocusedSize = GetUnfocusedSize(null);
				image.SizeHeight = unfocusedSize.Height;
				unfocusedSize.Dispose();
				unfocusedSize = null;
				image.SizeScalePolicy = SizeScalePolicyType.FitWithAspectRatio;
				images.Add(image);
				this.Add(image);
				image.RaiseToTop();
			}

			// Icons spread evenly so that the last one ends at the tile's right edge. For example,
			// with 3 icons the spacing is (167 - 100) / 2 = 33 by integer division, giving X
			// positions 0, 33 and 66. A single icon sits at 0.
			int spaceBetweenViews = count > 1 ? (GetUnfocusedSize(null).Width - SingleImageWidth) / (count - 1) : 0;
			for (int i = 0; i < count; i++)
			{
				images[i].PositionX = i * spaceBetweenViews;
			}

			Logger.Debug("Images count = " + images.Count);
		}

		public override void DisposeItem()
		{
			foreach (FSEdenImageView image in images)
			{
				// A foreach variable cannot be passed by ref, so it is copied into a local first.
				FSEdenImageView curImage = image;
				DisposeAndErase(ref curImage);
			}
			images.Clear();

			base.DisposeItem();
		}

		public static Size2D GetUnfocusedSize(TileViewModel tile)
		{
			return new Size2D(167, 94);
		}

		public static Size2D GetFocusedSize(TileViewModel tile)
		{
			return new Size2D(245, 138);
		}

		public static Size2D GetSelectedSize(TileViewModel tile)
		{
			return new Size2D(209, 118);
		}
	}
}
