/*
 * Builds a TV accelerator tile: an icon on a round background, a title, an optional subtitle, and
 * an arrow indicator for elements that have a menu. The unfocused background and icon sit directly
 * on the tile, while the focused background and icon sit inside focusedLayer, which is nested in
 * remindLayer. Focus changes swap which of these is shown. BindData fills images and text from the
 * view model's current element and records whether a menu exists. It then reapplies the focused or
 * unfocused look without animation, while OnFocused and OnUnfocused animate the indicator only
 * when given a tile model. Subclasses can override title placement and the empty focus-icon hooks.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
	using static FSLogger;

	class AcceleratorIconView : TileView
	{
		protected static readonly int UnfocusedHeight = 250;

		/// <summary>
		/// The indicator and both labels are scaled by the inverse of this ratio, 1 / 1.35 ≈ 0.74.
		/// </summary>
		protected static readonly float FocusScaleRatio = 1.35f;
		protected static readonly float SelectedScaleRatio = 1.2f;

		static readonly Size2D IconBGUnfocusedSize = new Size2D(120, 120);
		/// <summary>
		/// Used for remindLayer, focusedLayer and focusedBg alike, so the three stay the same size.
		/// </summary>
		static readonly Size2D IconBGFocusedSize = new Size2D(151, 151);
		protected static readonly Size2D IconUnfocusedSize = new Size2D(100, 100);
		protected static readonly Size2D IconFocusedSize = new Size2D(96, 96);

		/// <summary>
		/// Shared by remindLayer and unfocusedBg, so the focused and unfocused backgrounds stay
		/// centred on the same point, 41 above the tile centre.
		/// </summary>
		protected static readonly Position IconPosition = new Position(0f, -41f, 0f);
		/// <summary>
		/// The title sits at Y 80 when alone, and moves up to 57 when the subtitle takes Y 94 below
		/// it.
		/// </summary>
		protected static readonly Position TitlePositionNoSubtitle = new Position(0, 80f, 0f);
		protected static readonly Position TitlePositionWithSubtitle = new Position(0, 57f, 0f);
		protected static readonly Position SubtitlePosition = new Position(0, 94f, 0f);

		protected View remindLayer = null;
		protected View focusedLayer = null;
		protected ToggleTextLabel title;
		protected ToggleTextLabel subtitle;
		protected EdenImageView unfocusedIcon = null;
		protected EdenImageView focusedIcon = null;
		protected EdenImageView unfocusedBg = null;
		protected EdenImageView focusedBg = null;
		private EdenImageView indicator = null; // arrow when have sub menu
		private AnimationExtension indicatorAnimation = null;

		/// <summary>
		/// Set by BindData; when false, ShowIndicator and HideIndicator return without doing
		/// anything.
		/// </summary>
		private bool menuExists = false;

		public AcceleratorIconView()
		{
			indicator = new EdenImageView(GUIDef.ACCELERATOR_TILE_INDICATOR_ARROW);
			indicator.PositionUsesPivotPoint = true;
			indicator.ParentOrigin = ParentOrigin.TopCenter;
			indicator.PivotPoint = PivotPoint.TopCenter;
			indicator.PositionY = 40f;
			indicator.Opacity = 0f;
			// Starts at its hidden rest pose (Y 40, transparent), the same values HideIndicator
			// returns it to.
			indicator.Scale = new Vector3(1 / FocusScaleRatio, 1 / FocusScaleRatio, 1f);
			Add(indicator);

			// remindLayer is what GetRemindView exposes. The focused layer is its child, so
			// anything applied to remindLayer also carries the focused visuals.
			remindLayer = new View();
			remindLayer.Size2D = IconBGFocusedSize;
			remindLayer.PositionUsesPivotPoint = true;
			remindLayer.PivotPoint = PivotPoint.Center;
			remindLayer.ParentOrigin = ParentOrigin.Center;
			remindLayer.Position = IconPosition;
			Add(remindLayer);
			focusedLayer = new View();
			focusedLayer.Size2D = IconBGFocusedSize;
			focusedLayer.PositionUsesPivotPoint = true;
			focusedLayer.PivotPoint = PivotPoint.Center;
			focusedLayer.ParentOrigin = ParentOrigin.Center;
			remindLayer.Add(focusedLayer);
			focusedLayer.Hide();

			unfocusedBg = new EdenImageView();
			unfocusedBg.PositionUsesPivotPoint = true;
			unfocusedBg.PivotPoint = PivotPoint.Center;
			unfocusedBg.ParentOrigin = ParentOrigin.Center;
			unfocusedBg.Position = IconPosition;
			unfocusedBg.Size2D = IconBGUnfocusedSize;
			Add(unfocusedBg);
			// Raised after unfocusedBg is added, so the focused layer draws above the unfocused
			// background.
			remindLayer.RaiseToTop();

			unfocusedIcon = new EdenImageView();
			unfocusedIcon.PositionUsesPivotPoint = true;
			unfocusedIcon.PivotPoint = PivotPoint.Center;
			unfocusedIcon.ParentOrigin = ParentOrigin.Center;
			unfocusedIcon.Size2D = IconUnfocusedSize;
			unfocusedBg.Add(unfocusedIcon);
			unfocusedIcon.RaiseToTop();

			focusedBg = new EdenImageView();
			focusedIcon = new EdenImageView();
			title = new ToggleTextLabel();
			// Must run after focusedLayer is created, because CreateCommonViews adds focusedBg to
			// it.
			CreateCommonViews(focusedIcon, focusedBg, title);

			subtitle = new ToggleTextLabel();
			subtitle.PositionUsesPivotPoint = true;
			subtitle.PivotPoint = PivotPoint.Center;
			subtitle.ParentOrigin = ParentOrigin.Center;
			// With SizeFixedOffsetFromParent, this makes the label 36 narrower than the tile.
			subtitle.SizeModeFactor = new Vector3(-36f, 0, 0);
			subtitle.WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
			subtitle.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
			subtitle.Position = SubtitlePosition;
			subtitle.BindStyle("R_BLACKTEXT_CALLOUT2");
			subtitle.UnfocusedPixelSize = GUIDef.FONT_SIZE_23;
			subtitle.FocusedPixelSize = GUIDef.FONT_SIZE_30;
			subtitle.VerticalAlignment = VerticalAlignment.Center;
			subtitle.HorizontalAlignment = HorizontalAlignment.Center;
			subtitle.AutoAlignmentHorizontalForFocuslabel = true;
			subtitle.ScaleRatio = new Vector3(1 / FocusScaleRatio, 1 / FocusScaleRatio, 1f);
			Add(subtitle);

			indicatorAnimation = new AnimationExtension(333);
			// 333 ms matches the longest step queued by ShowIndicator and HideIndicator.
			indicatorAnimation.EndAction = Animation.EndActions.Cancel;
		}

		/// <summary>
		/// Sets up the focused background, the focused icon nested inside it, and the title.
		/// focusedLayer must already exist.
		/// </summary>
		protected void CreateCommonViews(EdenImageView focusedIcon, EdenImageView focusedBg, ToggleTextLabel title)
		{
			focusedBg.PositionUsesPivotPoint = true;
			focusedBg.PivotPoint = PivotPoint.Center;
			focusedBg.ParentOrigin = ParentOrigin.Center;
			focusedBg.Size2D = IconBGFocusedSize;
			focusedLayer.Add(focusedBg);

			focusedIcon.PositionUsesPivotPoint = true;
			focusedIcon.PivotPoint = PivotPoint.Center;
			focusedIcon.ParentOrigin = ParentOrigin.Center;
			focusedIcon.Size2D = IconFocusedSize;
			focusedBg.Add(focusedIcon);
			focusedIcon.RaiseToTop();

			title.PositionUsesPivotPoint = true;
			title.PivotPoint = PivotPoint.Center;
			title.ParentOrigin = ParentOrigin.Center;
			title.SizeModeFactor = new Vector3(-36f, 0, 0);
			title.WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
			title.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
			title.Position = TitlePositionWithSubtitle;
			title.BindStyle("R_BLACKTEXT_CALLOUT1");
			title.UnfocusedPixelSize = GUIDef.FONT_SIZE_27;
			title.FocusedPixelSize = GUIDef.FONT_SIZE_35;
			title.VerticalAlignment = VerticalAlignment.Center;
			title.HorizontalAlignment = HorizontalAlignment.Center;
			title.AutoAlignmentHorizontalForFocuslabel = true;
			title.ScaleRatio = new Vector3(1 / FocusScaleRatio, 1 / FocusScaleRatio, 1f);
			Add(title);
		}

		public override void DisposeItem()
		{
			Debug($"AcceleratorIconView DisposeItem, {title.Text}");
			// The indicator animation is released before the views it animates.
			TileView.DisposeAndEraseAni(ref indicatorAnimation);
			TileView.DisposeAndErase(ref focusedIcon);
			TileView.DisposeAndErase(ref focusedBg);
			TileView.DisposeAndErase(ref unfocusedIcon);
			TileView.DisposeAndErase(ref unfocusedBg);
			TileView.DisposeAndErase(ref title);
			TileView.DisposeAndErase(ref subtitle);
			TileView.DisposeAndErase(ref indicator);

			base.DisposeItem();
		}

		public override void BindData(TileViewModel data)
		{
			Debug($"AcceleratorIconView UpdateItem {data?.Tile?.ID}, Enter");
			// The base class receives the model even when it is null. Only the steps below are
			// skipped for null data.
			base.BindData(data);

			if (data == null)
				return;

			var element = data.CurrentElement;
			focusedIcon.SetImage(element.FocusedIcon, data.Tile);
			unfocusedIcon.SetImage(element.UnfocusedIcon, data.Tile);
			UpdateTitle(element.Title, element.Subtitle, data.Tile.ID);

			// A menu counts only when MenuData is non-null and has at least one entry.
			menuExists = element.MenuData != null && element.MenuData.Count > 0;
			CheckMenuVisivility();

			// Rebinding keeps the current focus state but applies it instantly, with no indicator
			// animation. Passing null to the base call is the same convention OnFocused uses for a
			// non-animated change.
			if (Focused == true)
			{
				Debug("Invoke OnFocused in BindData.");
				base.OnFocused(null, TtsPlayer.Mode.None);
				focusedLayer.Show();
				unfocusedBg.Hide();
				unfocusedIcon.Hide();
				ShowIndicator(false);
				title.OnFocused();
				subtitle.OnFocused();
				UpdateTextColor(false);
			}
			else
			{
				Debug("Invoke OnUnfocused in BindData.");
				base.OnUnfocused(null, false);
				unfocusedBg.Show();
				focusedLayer.Hide();
				unfocusedIcon.Show();
				HideIndicator(false);
				title.OnUnfocused();
				subtitle.OnUnfocused();
				UpdateTextColor(false);
			}
		}

		/// <summary>
		/// Puts the indicator back at its hidden pose before showing or hiding it. Its visible
		/// state is set afterwards by ShowIndicator.
		/// </summary>
		private void CheckMenuVisivility()
		{
			indicator.PositionY = 40f;
			indicator.Opacity = 0f;
			if (menuExists)
				indicator.Show();
			else
				indicator.Hide();
		}


		protected virtual void UpdateTitle(string titleText, string subtitleText, string ID)
		{
			Debug($"<{titleText}>, <{subtitleText}>");
			// A null title gives empty text with MultiLine false. Only an embedded newline turns
			// on multi-line layout.
			title.MultiLine = titleText?.Contains("\n") ?? false;
			title.Text = titleText ?? string.Empty;
			// The TTS title is updated only while focus is on the accelerator area and this tile's
			// ID is the one TtsPlayer is reading.
			if (Singleton.Resolve<ViewController>().GetFocusViewType().Type == FocusType.Accelerator && ID == TtsPlayer.ID)
			{
				Debug($"Update Title. (ID[{ID}] == TtsPlayer.ID[{TtsPlayer.ID}], Focus on Accelerator)");
				TtsPlayer.Title = title.Text;
			}

			// A whitespace-only subtitle counts as none. The old subtitle text is left in place
			// but hidden, and the title moves to its no-subtitle position.
			if (string.IsNullOrWhiteSpace(subtitleText))
			{
				subtitle.Hide();
				UpdateTitlePosition(true);
			}
			else
			{
				subtitle.Text = subtitleText;
				subtitle.Show();
				UpdateTitlePosition(false);
			}
		}

		protected virtual void UpdateTitlePosition(bool noSubtitle)
		{
			if (noSubtitle)
				title.Position = GetTitlePositionNoSubtitle();
			else
				title.Position = TitlePositionWithSubtitle;
		}

		/// <summary>
		/// Subclasses can override this to place a lone title differently.
		/// </summary>
		protected virtual Position GetTitlePositionNoSubtitle()
		{
			return TitlePositionNoSubtitle;
		}

		public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
		{
			Debug($"AcceleratorIconView OnFocused {tile?.Tile?.ID}");

			// buttonText is always passed to the base as null, whatever the caller supplied.
			base.OnFocused(tile, ttsMode, groupCount, groupTile, null);

			focusedLayer.Show();
			unfocusedBg.Hide();
			ShowFocusIcon();
			unfocusedIcon.Hide();
			// Animates only when a tile model is given. A null tile snaps the indicator into
			// place.
			ShowIndicator(tile != null);
			title.OnFocused();
			subtitle.OnFocused();
			UpdateTextColor(false);
		}

		/// <summary>
		/// Empty hook that subclasses override to add extra focus visuals.
		/// </summary>
		protected virtual void ShowFocusIcon()
		{
		}

		protected override void ShowIndicator(bool withAni)
		{
			if (!menuExists)
				return;

			// Cleared first so that quick focus changes replace the queued steps instead of adding
			// to them.
			indicatorAnimation.Clear();
			if (withAni)
			{
				indicatorAnimation.AnimationToExtension(indicator, "PositionY", 0f, 0, 333, GUIDef.ALPHAFUNCTION_BASIC);
				// The fade-in starts at 83, after the slide from Y 40 to 0 has begun at 0.
				indicatorAnimation.AnimationToExtension(indicator, "Opacity", 1f, 83, 333, GUIDef.ALPHAFUNCTION_BREATH_IN);
				indicatorAnimation.Play();
			}
			else
			{
				indicator.PositionY = 0f;
				indicator.Opacity = 1f;
			}
		}

		public override void OnUnfocused(TileViewModel tile, bool selected = false)
		{
			Debug($"AcceleratorIconView OnUnfocused {tile?.Tile?.ID}, selected = {selected}");

			// The selected flag is not passed to the base.
			base.OnUnfocused(tile);

			// A selected tile keeps its focused background and icon; only its indicator and text
			// change.
			if (!selected)
			{
				unfocusedBg.Show();
				focusedLayer.Hide();
				unfocusedIcon.Show();
				HideFocusIcon();
			}
			HideIndicator(tile != null);
			title.OnUnfocused();
			subtitle.OnUnfocused();
			UpdateTextColor(selected);
		}

		protected virtual void HideFocusIcon()
		{
		}

		protected override void HideIndicator(bool withAni)
		{
			if (!menuExists)
				return;

			indicatorAnimation.Clear();
			if (withAni)
			{
				indicatorAnimation.AnimationToExtension(indicator, "PositionY", 40f, 0, 333, GUIDef.ALPHAFUNCTION_BASIC);
				// The fade's timing, 0 to 217, is shorter than the slide's 0 to 333, so the arrow
				// disappears before it finishes moving down.
				indicatorAnimation.AnimationToExtension(indicator, "Opacity", 0f, 0, 217, GUIDef.ALPHAFUNCTION_OUT);
				indicatorAnimation.Play();
			}
			else
			{
				indicator.PositionY = 40f;
				indicator.Opacity = 0f;
			}
		}

		/// <summary>
		/// Focused and normal tiles share the style colours. A selected tile turns yellow only when
		/// high contrast is on.
		/// </summary>
		private void UpdateTextColor(bool isSelected)
		{
			if (isSelected) // selected
			{
				title.TextColor = GUIDef.HIGHCONTRAST_ON ? Color.Yellow : TextLabelExtension.GetTextColor("R_BLACKTEXT_CALLOUT1");
				subtitle.TextColor = GUIDef.HIGHCONTRAST_ON ? Color.Yellow : TextLabelExtension.GetTextColor("R_BLACKTEXT_CALLOUT2");
			}
			else // normal & focused
			{
				title.TextColor = TextLabelExtension.GetTextColor("R_BLACKTEXT_CALLOUT1");
				subtitle.TextColor = TextLabelExtension.GetTextColor("R_BLACKTEXT_CALLOUT2");
			}
		}

		/// <summary>
		/// Returns the layer that holds the focused visuals, not the whole tile.
		/// </summary>
		internal override View GetRemindView()
		{
			return remindLayer;
		}
	}
}
