/*
 * Draws a TV tile as an icon on a round background with a title and an optional subtitle. When the
 * tile gains or loses focus it swaps between an unfocused pair of views and a larger focused
 * layer. When the bound element has menu data, a small arrow indicator slides in and out. The
 * constructor builds the view tree, and BindData fills it and then replays OnFocused or
 * OnUnfocused so the visuals match the current focus state. Those handlers animate the indicator
 * only when a tile is passed; a null tile applies the end state at once.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class AcceleratorIconView : TileView
    {
        /// <summary>
        /// Returned by GetRemindView. It contains focusedLayer, so moving or hiding it carries all
        /// the focused graphics with it.
        /// </summary>
        protected FSView remindLayer;
        protected FSView focusedLayer;

        protected ToggleTextLabel title;
        protected ToggleTextLabel subtitle;

        protected FSEdenImageView unfocusedIcon;
        protected FSEdenImageView focusedIcon;
        protected FSEdenImageView unfocusedBg;
        protected FSEdenImageView focusedBg;
        /// <summary>
        /// The indicator's resting state is PositionY 40 with opacity 0. Its shown state is
        /// PositionY 0 with opacity 1.
        /// </summary>
        private FSEdenImageView indicator;

        private AnimationExtension indicatorAnimation = null;
        /// <summary>
        /// Set in BindData from the element's MenuData. ShowIndicator and HideIndicator return
        /// immediately while this is false.
        /// </summary>
        private bool menuExists = false;

        protected static readonly int UnfocusedHeight = 250;
        protected static readonly float FocusScaleRatio = 1.35f;
        protected static readonly float SelectedScaleRatio = 1.2f;

        /// <summary>
        /// The focused background (151) is larger than the unfocused one (120), but the focused
        /// icon (96) is slightly smaller than the unfocused icon (100).
        /// </summary>
        private static readonly Size2D IconBGUnfocusedSize = new Size2D(120, 120);
        private static readonly Size2D IconBGFocusedSize = new Size2D(151, 151);
        protected static readonly Size2D IconUnfocusedSize = new Size2D(100, 100);
        protected static readonly Size2D IconFocusedSize = new Size2D(96, 96);
        /// <summary>
        /// Offsets are measured from the tile centre: the icon sits 41 above centre, and the labels
        /// sit below it.
        /// </summary>
        protected static readonly Position IconPosition = new Position(0, -41, 0);
        protected static readonly Position TitlePositionNoSubtitle = new Position(0, 80, 0);
        protected static readonly Position TitlePositionWithSubtitle = new Position(0, 57, 0);
        protected static readonly Position SubtitlePosition = new Position(0, 94, 0);

        public AcceleratorIconView()
        {
            indicator = new FSEdenImageView(GUIDef.ACCELERATOR_TILE_INDICATOR_ARROW);
            indicator.PositionUsesPivotPoint = true;
            indicator.ParentOrigin = ParentOrigin.TopCenter;
            indicator.PivotPoint = PivotPoint.TopCenter;
            indicator.PositionY = 40;
            indicator.Opacity = 0;
            // Created at 1/1.35, about 0.741, the same factor the title and subtitle receive
            // through ScaleRatio.
            indicator.Scale = new Vector3(1 / FocusScaleRatio, 1 / FocusScaleRatio, 1);
            Add(indicator);
            remindLayer = new FSView();
            remindLayer.Size2D = IconBGFocusedSize;
            remindLayer.PositionUsesPivotPoint = true;
            remindLayer.PivotPoint = PivotPoint.Center;
            remindLayer.ParentOrigin = ParentOrigin.Center;
            // Only remindLayer carries the -41 offset. focusedLayer is centred inside it, so the
            // focused graphics inherit that offset.
            remindLayer.Position = IconPosition;
            Add(remindLayer);

            focusedLayer = new FSView();
            focusedLayer.Size2D = IconBGFocusedSize;
            focusedLayer.PositionUsesPivotPoint = true;
            focusedLayer.PivotPoint = PivotPoint.Center;
            focusedLayer.ParentOrigin = ParentOrigin.Center;
            remindLayer.Add(focusedLayer);
            // Focused graphics stay hidden until OnFocused runs.
            focusedLayer.Hide();

            unfocusedBg = new FSEdenImageView();
            unfocusedBg.PositionUsesPivotPoint = true;
            unfocusedBg.PivotPoint = PivotPoint.Center;
            unfocusedBg.ParentOrigin = ParentOrigin.Center;
            unfocusedBg.Position = IconPosition;
            unfocusedBg.Size2D = IconBGUnfocusedSize;
            Add(unfocusedBg);
            // remindLayer was added before unfocusedBg, so it is raised here so that the focused
            // layer draws above the unfocused background.
            remindLayer.RaiseToTop();

            unfocusedIcon = new FSEdenImageView();
            unfocusedIcon.PositionUsesPivotPoint = true;
            unfocusedIcon.PivotPoint = PivotPoint.Center;
            unfocusedIcon.ParentOrigin = ParentOrigin.Center;
            unfocusedIcon.Size2D = IconUnfocusedSize;
            unfocusedBg.Add(unfocusedIcon);
            unfocusedIcon.RaiseToTop();

            focusedBg = new FSEdenImageView();
            focusedIcon = new FSEdenImageView();
            title = new ToggleTextLabel();
            // Must run after focusedLayer exists, because CreateCommonViews adds focusedBg to it.
            CreateCommonViews(focusedIcon, focusedBg, title);

            subtitle = new ToggleTextLabel();
            subtitle.PositionUsesPivotPoint = true;
            subtitle.PivotPoint = PivotPoint.Center;
            subtitle.ParentOrigin = ParentOrigin.Center;
            // With SizeFixedOffsetFromParent, the label width is the parent width minus 36; the
            // height follows the text.
            subtitle.SizeModeFactor = new Vector3(-36, 0, 0);
            subtitle.WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
            subtitle.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            subtitle.Position = SubtitlePosition;
            subtitle.BindStyle("R_BLACKTEXT_CALLOUT2");
            subtitle.UnfocusedPixelSize = GUIDef.FONT_SIZE_23;
            subtitle.FocusedPixelSize = GUIDef.FONT_SIZE_30;
            subtitle.VerticalAlignment = VerticalAlignment.Center;
            subtitle.HorizontalAlignment = HorizontalAlignment.Center;
            subtitle.AutoAlignmentHorizontalForFocuslabel = true;
            subtitle.ScaleRatio = new Vector3(1 / FocusScaleRatio, 1 / FocusScaleRatio, 1);
            Add(subtitle);

            // The 333 ms duration matches the latest end time used in ShowIndicator and
            // HideIndicator.
            indicatorAnimation = new AnimationExtension(333);
            indicatorAnimation.EndAction = Animation.EndActions.Cancel;
        }

        /// <summary>
        /// Wires the focused background, focused icon and title into the tree using the passed
        /// instances. focusedLayer must already be built. The title starts at the with-subtitle
        /// position, and UpdateTitle later moves it if there is no subtitle.
        /// </summary>
        protected void CreateCommonViews(FSEdenImageView focusedIcon, FSEdenImageView focusedBg, ToggleTextLabel title)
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
            title.SizeModeFactor = new Vector3(-36, 0, 0);
            title.WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
            title.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            title.Position = TitlePositionWithSubtitle;
            title.BindStyle("R_BLACKTEXT_CALLOUT1");
            title.UnfocusedPixelSize = GUIDef.FONT_SIZE_27;
            title.FocusedPixelSize = GUIDef.FONT_SIZE_35;
            title.VerticalAlignment = VerticalAlignment.Center;
            title.HorizontalAlignment = HorizontalAlignment.Center;
            title.AutoAlignmentHorizontalForFocuslabel = true;
            title.ScaleRatio = new Vector3(1 / FocusScaleRatio, 1 / FocusScaleRatio, 1);
            Add(title);
        }

        /// <summary>
        /// Stops and releases the indicator animation before disposing the child views, then lets
        /// the base class finish.
        /// </summary>
        public override void DisposeItem()
        {
            Logger.Debug(string.Format("AcceleratorIconView DisposeItem, {0}", title.Text));
            DisposeAndEraseAni(ref indicatorAnimation);
            DisposeAndErase(ref focusedIcon);
            DisposeAndErase(ref focusedBg);
            DisposeAndErase(ref unfocusedIcon);
            DisposeAndErase(ref unfocusedBg);
            DisposeAndErase(ref title);
            DisposeAndErase(ref subtitle);
            DisposeAndErase(ref indicator);
            base.DisposeItem();
        }

        /// <summary>
        /// The base binding runs even for null data. A null model then returns early and leaves the
        /// previous images and text in place.
        /// </summary>
        public override void BindData(TileViewModel data)
        {
            Logger.Debug(string.Format("AcceleratorIconView UpdateItem {0}, Enter", data?.Tile?.ID));
            base.BindData(data);
            if (data == null)
                return;

            var e = data.CurrentElement;
            unfocusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_N, null);
            focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
            focusedIcon.SetImage(e.FocusedIcon, data.Tile);
            unfocusedIcon.SetImage(e.UnfocusedIcon, data.Tile);
            UpdateTitle(e.Title, e.Subtitle);
            // A null or empty MenuData both count as no menu.
            menuExists = e.MenuData != null && e.MenuData.Count > 0;
            // Puts the indicator back at its resting state so the focus replay below starts from a
            // known position.
            CheckMenuVisivility();
            if (Focused)
            {
                Logger.Debug("Invoke OnFocused in BindData.");
                // A null tile makes ShowIndicator or HideIndicator set the final values directly
                // instead of animating.
                OnFocused(null, TtsPlayer.Mode.None);
            }
            else
            {
                Logger.Debug("Invoke OnUnfocused in BindData.");
                OnUnfocused(null);
            }
        }

        /// <summary>
        /// Always resets the indicator to PositionY 40 and opacity 0. Visibility depends only on
        /// menuExists.
        /// </summary>
        private void CheckMenuVisivility()
        {
            indicator.PositionY = 40;
            indicator.Opacity = 0;
            if (menuExists)
            {
                indicator.Show();
            }
            else
            {
                indicator.Hide();
            }
        }

        protected virtual void UpdateTitle(string titleText, string subtitleText)
        {
            Logger.Debug(string.Format("<{0}>, <{1}>", titleText, subtitleText));
            // A title containing a newline turns on multi-line mode. A null title gives false here
            // and empty text below.
            title.MultiLine = titleText?.Contains("\n") ?? false;
            title.Text = titleText ?? string.Empty;
            // An empty or whitespace-only subtitle hides it, and the title moves to
            // GetTitlePositionNoSubtitle (y 80 by default instead of 57).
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
            if(noSubtitle)
            {
                title.Position = GetTitlePositionNoSubtitle();
            }
            else
            {
                title.Position = TitlePositionWithSubtitle;
            }
        }

        /// <summary>
        /// Overridable, so subclasses can place a lone title elsewhere.
        /// </summary>
        protected virtual Position GetTitlePositionNoSubtitle()
        {
            return TitlePositionNoSubtitle;
        }


        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
        {
            Logger.Debug(string.Format("AcceleratorIconView OnFocused {0}", tile?.Tile?.ID));
            // Base handling runs first, then this view swaps the unfocused background and icon for
            // the focused layer.
            base.OnFocused(tile, ttsMode, groupCount, groupTile);
            // Resets the background to the focused image, because OnUnfocused with selected set
            // swaps in the selected image.
            focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
            focusedLayer.Show();
            unfocusedBg.Hide();
            ShowFocusIcon();
            unfocusedIcon.Hide();
            // Only real focus events, which pass a tile, animate. Calls replayed from BindData
            // pass null and apply the state at once.
            ShowIndicator(tile != null);
            title.OnFocused();
            subtitle.OnFocused();
            UpdateTextColor(false);
        }

        protected virtual void ShowFocusIcon() { }
        /// <summary>
        /// Clear drops any half-run hide animation first. The slide from 40 to 0 runs from 0 to 333
        /// ms, while the fade-in starts 83 ms later and also ends at 333 ms.
        /// </summary>
        private void ShowIndicator(bool withAni)
        {
            if (!menuExists)
            {
                return;
            }
            indicatorAnimation.Clear();
            if (withAni)
            {
                indicatorAnimation.AnimationToExtension(indicator, "PositionY", 0f, 0, 333, GUIDef.ALPHAFUNCTION_BASIC);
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
            Logger.Debug(string.Format("AcceleratorIconView OnUnfocused {0}, selected = {1}", tile?.Tile?.ID, selected));
            // The base always receives false; the selected case is handled here.
            base.OnUnfocused(tile, false);
            // A selected tile keeps the focused layer visible but switches its background to the
            // selected image. An unselected tile goes back to the unfocused views.
            if (selected)
            {
                focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_S, null);
            }
            else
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

        protected virtual void HideFocusIcon() { }

        /// <summary>
        /// Mirrors ShowIndicator. The fade-out ends at 217 ms, before the slide back to 40 ends at
        /// 333 ms, so the arrow is gone before it stops moving.
        /// </summary>
        private void HideIndicator(bool withAni)
        {
            if (!menuExists)
            {
                return;
            }
            indicatorAnimation.Clear();
            if (withAni)
            {
                indicatorAnimation.AnimationToExtension(indicator, "PositionY", 40f, 0, 333, GUIDef.ALPHAFUNCTION_BASIC);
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
        /// In high-contrast mode a selected tile gets yellow text. Every other case uses the
        /// colours of the styles bound in the constructor.
        /// </summary>
        private void UpdateTextColor(bool isSelected)
        {
            if (isSelected)
            {
                title.TextColor = GUIDef.HIGHCONTRAST_ON ? Color.Yellow : TextLabelExtension.GetTextColor("R_BLACKTEXT_CALLOUT1");
                subtitle.TextColor = GUIDef.HIGHCONTRAST_ON ? Color.Yellow : TextLabelExtension.GetTextColor("R_BLACKTEXT_CALLOUT2");
            }
            else
            {
                title.TextColor = TextLabelExtension.GetTextColor("R_BLACKTEXT_CALLOUT1");
                subtitle.TextColor = TextLabelExtension.GetTextColor("R_BLACKTEXT_CALLOUT2");
            }
        }

        /// <summary>
        /// Gives callers the layer that holds the focused graphics, rather than the tile itself.
        /// </summary>
        internal override View GetRemindView()
        {
            return remindLayer;
        }
    }
}
