/*
 * Draws a music tile as a cover image, with a small source icon and a scrolling title below it.
 * The cover width follows a "w:h" ratio read from the element's UI extension JSON, with the cover
 * height fixed at 190. The static size getters call PrepareSizeForRatioIfNeeded, which writes the
 * computed cover size into the view model, and BindData reads that size back. Focus shows a lazily
 * created outline shadow and starts the title scrolling, and unfocus reverses both.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.NUI.BaseComponents;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Uix.Tts;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
	internal class MusicItemView : TileView
	{
		private FSEdenImageView image = null;
		private FSEdenImageView sourceIcon = null;
		private FSTextLabel title = null;
		private FSEdenImageView itemOutlineShadow = null;

		/// <summary>
		/// The tile is 250 high in total: 190 for the cover and the rest for the title row.
		/// </summary>
		private readonly static int UnfocusedHeight = 250;
		protected readonly static float FocusScaleRatio = 1.28f;
		protected readonly static float SelectedScaleRatio = 1.10f;

		public MusicItemView()
		{
			BackgroundColor = Color.White;

			image = new FSEdenImageView();
			image.Size2D = new Size2D(190, 190);
			this.Add(image);

			title = new FSTextLabel();
			title.Position = new Position(60f, 220f, 0f);
			title.FontFamily = "QuavilorOne 400";
			title.SizeWidth = 120f;
			title.PointSize = GUIDef.FONT_SIZE_26;
			title.PivotPoint = Position.PivotPointCenterLeft;
			title.PositionUsesPivotPoint = true;
			title.AutoScrollStopMode = AutoScrollStopMode.Immediate;
			this.Add(title);

			sourceIcon = new FSEdenImageView();
			sourceIcon.Position = new Position(30f, 220f, 0f);
			sourceIcon.Size2D = new Size2D(38, 38);
			sourceIcon.PivotPoint = PivotPoint.Center;
			sourceIcon.PositionUsesPivotPoint = true;
			this.Add(sourceIcon);
		}

		public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
		{
			base.OnFocused(tile, ttsMode, groupCount, groupTile);

			if (itemOutlineShadow == null)
			{
				// The shadow is created only on the first focus and then reused by toggling Show
				// and Hide.
				itemOutlineShadow = new FSEdenImageView(GUIDef.LAUNCHER_TILE_SHADOW_F);
				itemOutlineShadow.ParentOrigin = Position.PivotPointTopLeft;
				itemOutlineShadow.PivotPoint = Position.PivotPointTopLeft;
				itemOutlineShadow.WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
				itemOutlineShadow.HeightResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
				// The shadow is 18 wider and 40 taller than the tile and shifted by (-9, -20), so
				// it overhangs 9 on each side and 20 above and below.
				itemOutlineShadow.SizeModeFactor = new Vector3(18f, 40f, 0f);
				itemOutlineShadow.Position = new Position(-9f, -20f, 0f);
				itemOutlineShadow.Border = new Rectangle(11, 11, 22, 22);
				this.Add(itemOutlineShadow);
			}
			itemOutlineShadow?.Show();
			title.StartAutoScroll();
		}

		public override void OnUnfocused(TileViewModel tile, bool selected = false)
		{
			base.OnUnfocused(tile, false);

			itemOutlineShadow?.Hide();
			title.StopAutoScroll();
		}

		public override void BindData(TileViewModel data)
		{
			base.BindData(data);

			var musicItemData = data.CurrentElement.UiExtension?.ToObject<Extension>();

			PrepareSizeForRatioIfNeeded(data);

			int imageWidth = data.UnfocusedIconSize.Width;
			image.SetImage(data.CurrentElement.UnfocusedIcon, data.Tile);
			image.SizeWidth = imageWidth;

			title.Text = data.CurrentElement.Title;
			// 70 is reserved on the left for the source icon. A 16:9 cover, for example, is 337
			// wide, which gives a 267-wide title.
			title.SizeWidth = (imageWidth - 70);

			sourceIcon.SetImage(musicItemData?.source_icon_url ?? string.Empty, data.Tile);
		}
		public override void UnbindData()
		{
			// Both images are cleared before the base unbind runs.
			image.SetImage(string.Empty, null);
			sourceIcon.SetImage(string.Empty, null);

			base.UnbindData();
		}
		public override void DisposeItem()
		{
			DisposeAndErase(ref image);
			DisposeAndErase(ref sourceIcon);
			DisposeAndErase(ref title);

			if (itemOutlineShadow != null)
			{
				DisposeAndErase(ref itemOutlineShadow);
			}
			base.DisposeItem();
		}
		/// <summary>
		/// Width comes from the ratio-derived cover width, while height is always 250.
		/// </summary>
		public static Size2D GetUnfocusedSize(TileViewModel data)
		{
			PrepareSizeForRatioIfNeeded(data);
			Size2D originalBmpSize = data.UnfocusedIconSize;
			return new Size2D(originalBmpSize.Width, UnfocusedHeight);
		}

		/// Update size for the ratio if need
		private static void PrepareSizeForRatioIfNeeded(TileViewModel data)
		{
			// The sizes are computed only when either one is still unset, and then both are
			// overwritten with the same cover size.
			if (data.IsFocusedSizeSet() && data.IsUnfocusedSizeSet())
			{
				return;
			}
			var extension = data.CurrentElement.UiExtension?.ToObject<Extension>();
			(int width, int height) = ParseRatio(extension?.ratio);
			int coverHeight = 190;
			// For example, the ratio "16:9" gives 190 * 16 / 9 = 337 under integer division, and a
			// missing ratio gives 190 by 190.
			int coverWidth = coverHeight * width / height;

			data.UnfocusedIconSize = new Size2D(coverWidth, coverHeight);
			data.FocusedIconSize = new Size2D(coverWidth, coverHeight);
		}

		public static Size2D GetFocusedSize(TileViewModel data)
		{
			PrepareSizeForRatioIfNeeded(data);
			Size2D originalBmpSize = data.FocusedIconSize;
			// For a 1:1 cover this gives (int)(190 * 1.28) by (int)(250 * 1.28), which is 243 by
			// 320.
			return new Size2D((int)(originalBmpSize.Width * FocusScaleRatio), (int)(UnfocusedHeight * FocusScaleRatio));
		}

		public static Size2D GetSelectedSize(TileViewModel data)
		{
			using Size2D unfocusedSize = GetUnfocusedSize(data);
			// For a 1:1 cover this gives 190 by 250 scaled by 1.10, which is 209 by 275.
			return new Size2D((int)(unfocusedSize.Width * SelectedScaleRatio), (int)(unfocusedSize.Height * SelectedScaleRatio));
		}

		/// <summary>
		/// A part that is missing or not a number defaults to 1, so "4" gives (4, 1) and "abc"
		/// gives (1, 1).
		/// </summary>
		private static (int width, int height) ParseRatio(string ratio)
		{
			if (ratio == null)
			{
				return (1, 1);
			}
			string[] splited = ratio.Split(':');
			if (!int.TryParse(splited.ElementAtOrDefault(0), out int width))
			{
				width = 1;
			}
			if (!int.TryParse(splited.ElementAtOrDefault(1), out int height))
			{
				height = 1;
			}
			return (width, height);
		}

		/// <summary>
		/// Filled from the UiExtension JSON by Newtonsoft's ToObject, which matches JSON property
		/// names. It adds the source icon address and the cover ratio to the base web app
		/// extension.
		/// </summary>
		internal class Extension : WebAppImageView.WebAppExtension
		{
			public string source_icon_url { get; set; }
			public string ratio { get; set; }
		}
	}
}
