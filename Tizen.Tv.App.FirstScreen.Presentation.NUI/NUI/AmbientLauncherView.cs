/*
 * Launcher tile that shows only a small icon when unfocused and, on focus, brings in a larger
 * layer with shadow, background and gradient. In the icon-and-text style chosen at construction,
 * that layer also holds an icon and a title. Focus changes move the unfocused icon and the focused
 * layer to new X, opacity and scale values. They animate these changes unless the bridge reports
 * first focus, in which case the values are set directly. The static size methods supply the
 * geometry from which the X positions and text layout are derived. BindData loads images from the
 * tile's current element. DisposeItem frees only the views the chosen style created.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.Uix.Tts;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// AmbientLauncherView.
    /// Launcher tile that shows an unfocused icon and expands to a focused appearance on focus.
    /// </summary>
    internal class AmbientLauncherView : TileView
    {
        /// <summary>
        /// These are computed once from the size methods: unfocused 40 / 2 = 20, focused 265 / 2 =
        /// 132.5. Views use a centre pivot on the left-centre origin, so these X values centre them
        /// within each width.
        /// </summary>
        private static readonly float UnfocusedPositionX = GetUnfocusedSize().Width / 2; // Initial Position X = Item Width / 2 
        private static readonly float FocusedPositionX = GetFocusedSize().Width / 2;     // Initial Position X = Item Width / 2 
        /// <summary>
        /// Both are cubic Bezier curves. The scale curve's control point with Y above 1 makes it
        /// overshoot, giving the elastic grow.
        /// </summary>
        private static readonly AlphaFunction PositionAlpha = new AlphaFunction(new Vector2(0.5f, 0.5f), new Vector2(0.0f, 1.0f));
        private static readonly AlphaFunction ScaleAlpha = new AlphaFunction(new Vector2(0.1f, 1.89f), new Vector2(0.01f, 0.89f));
        /// <summary>
        /// Unfocused, the focused layer is drawn at about 68% size; focused, at full size.
        /// </summary>
        private static readonly Vector3 UnfocusedScaleRate = new Vector3(0.6811989f, 0.6811989f, 1);
        private static readonly Vector3 FocusedScaleRate = new Vector3(1f, 1f, 1);
        /// <summary>
        /// This inset is applied on both sides when limiting the text width.
        /// </summary>
        private static readonly float edgePadding = 20f;
        /// <summary>
        /// Read on every focus change; its FirstFocus flag decides whether to animate.
        /// </summary>
        private LauncherListBridge bridge = null;

        private FSView focusedBase = null;
        private FSEdenImageView focusedShadow = null;
        private FSEdenImageView focusedBackground = null;
        private FSEdenImageView focusedIcon = null;
        private FSEdenImageView focusedGradient = null;
        private FSEdenImageView unfocusedIcon = null;
        private FSTextLabel systemText = null;

        /// <summary>
        /// Set once from useV2. focusedIcon and systemText exist only when it is true, so every use
        /// of them is guarded by it.
        /// </summary>
        private bool iconTextStyle = false;

        private AnimationExtension focusAni = null;
        private AnimationExtension unfocusAni = null;

        /// <summary>
        /// Each call returns a new Size2D; UpdateTextUI disposes the one it gets.
        /// </summary>
        public static Size2D GetUnfocusedSize()
        {
            return new Size2D(40, 94);
        }
        public static Size2D GetFocusedSize()
        {
            return new Size2D(265, 94);
        }
        public static Size2D GetSelectedSize()
        {
            return new Size2D(226, 80);
        }

        /// <summary>
        /// AmbientLauncherView.
        /// </summary>
        public AmbientLauncherView(LauncherListBridge bridge, bool useV2 = false) : base()
        {
            this.bridge = bridge;
            // The 1100 ms length matches the longest track, the scale. Shorter tracks are given
            // their own durations when added.
            focusAni = new AnimationExtension(1100)
            {
                EndAction = Animation.EndActions.StopFinal
            };
            unfocusAni = new AnimationExtension(1100)
            {
                EndAction = Animation.EndActions.StopFinal
            };
            iconTextStyle = useV2;
            // The layer starts invisible, at the unfocused X and scaled down, so the first focus
            // animation grows it out from where the small icon sits.
            focusedBase = new FSView
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.CenterLeft,
                PivotPoint = PivotPoint.Center,
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                PositionX = UnfocusedPositionX,
                Opacity = 0f,
                Scale = UnfocusedScaleRate
            };
            Add(focusedBase);

            focusedShadow = new FSEdenImageView(GUIDef.LAUNCHER_TILE_SHADOW_F);
            focusedShadow.PositionUsesPivotPoint = true;
            focusedShadow.ParentOrigin = ParentOrigin.Center;
            focusedShadow.PivotPoint = PivotPoint.Center;
            focusedShadow.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            focusedShadow.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            focusedShadow.Scale = new Vector3(0.9919028f, 0.9928058f, 1f);
            focusedBase.Add(focusedShadow);

            focusedBackground = new FSEdenImageView(GUIDef.LAUNCHER_TILE_BG_SYSTEM_F);
            focusedBackground.PositionUsesPivotPoint = true;
            focusedBackground.ParentOrigin = ParentOrigin.Center;
            focusedBackground.PivotPoint = PivotPoint.Center;
            focusedBackground.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            focusedBackground.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            focusedBase.Add(focusedBackground);

            // Each child is raised to the top right after it is added, so drawing order follows
            // creation order: shadow, background, icon, gradient, text.
            focusedBackground.RaiseToTop();

            if (iconTextStyle)
            {
                focusedIcon = new FSEdenImageView();
                focusedIcon.PositionUsesPivotPoint = true;
                focusedIcon.ParentOrigin = ParentOrigin.CenterLeft;
                focusedIcon.PivotPoint = PivotPoint.CenterLeft;
                focusedIcon.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                focusedIcon.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                focusedBase.Add(focusedIcon);

                focusedIcon.RaiseToTop();
            }

            focusedGradient = new FSEdenImageView(GUIDef.LAUNCHER_TILE_GRADIENT_F);
            focusedGradient.PositionUsesPivotPoint = true;
            focusedGradient.ParentOrigin = ParentOrigin.Center;
            focusedGradient.PivotPoint = PivotPoint.Center;
            focusedGradient.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            focusedGradient.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            focusedBase.Add(focusedGradient);

            focusedGradient.RaiseToTop();

            /**** for unfocused ****/
            unfocusedIcon = new FSEdenImageView();
            unfocusedIcon.PositionUsesPivotPoint = true;
            unfocusedIcon.ParentOrigin = ParentOrigin.CenterLeft;
            // This icon is a direct child of the tile, not of focusedBase, so it is not scaled or
            // faded with the focused layer.
            unfocusedIcon.PivotPoint = PivotPoint.Center;
            unfocusedIcon.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            unfocusedIcon.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            unfocusedIcon.PositionX = UnfocusedPositionX;
            Add(unfocusedIcon);

            if (iconTextStyle)
            {
                systemText = new FSTextLabel();
                systemText.PositionUsesPivotPoint = true;
                systemText.ParentOrigin = ParentOrigin.CenterLeft;
                systemText.PivotPoint = PivotPoint.CenterLeft;
                systemText.TextColor = Utility.Hex2Color(0x111111, 1);
                systemText.FontFamily = "QuavilorOneUI_600";
                systemText.PointSize = GUIDef.FONT_SIZE_36;
                systemText.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                systemText.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                systemText.HorizontalAlignment = HorizontalAlignment.Begin;
                systemText.VerticalAlignment = VerticalAlignment.Center;
                // The text is ellipsised once it reaches the width limit set in UpdateTextUI.
                systemText.Ellipsis = true;
                focusedBase.Add(systemText);
                systemText.RaiseToTop();
            }
        }
        public override void BindData(TileViewModel data)
        {
            Logger.Debug($"Ambient tile focused icon {data.CurrentElement.FocusedIcon}");

            base.BindData(data);
            // In icon-and-text style, the focused icon is shown only when FocusedIcon is
            // non-empty, and then the text is laid out. Otherwise FocusedIcon replaces the
            // background image, falling back to the default system background.
            if (iconTextStyle)
            {
                if (!string.IsNullOrEmpty(data.CurrentElement.FocusedIcon))
                {
                    focusedIcon.SetImage(data.CurrentElement.FocusedIcon, data.Tile);
                    focusedIcon.Show();
                }
                else
                {
                    focusedIcon.Hide();
                }
                UpdateTextUI(data.CurrentElement.Title);
            }
            else
            {
                focusedBackground.SetImage(string.IsNullOrEmpty(data.CurrentElement.FocusedIcon) ? GUIDef.LAUNCHER_TILE_BG_SYSTEM_F : data.CurrentElement.FocusedIcon, data.Tile);
            }
            // The unfocused icon is set in both styles.
            unfocusedIcon.SetImage(data.CurrentElement.UnfocusedIcon, data.Tile);
        }
        private void UpdateTextUI(string text)
        {
            systemText.Text = text;
            var fSize = GetFocusedSize();
            // The limit is the focused width minus both paddings, the icon width and a 2-pixel
            // gap. With a 40-wide icon, this gives 265 - 40 - 40 - 2 = 183.
            systemText.UpdateWidthWithLimit(fSize.Width - edgePadding * 2f - focusedIcon.NaturalSize2D.Width - 2f);
            // The icon-plus-text block is centred in the focused width. For an icon 40 wide and
            // text 100 wide, totalWidth is 142, so the block starts at (265 - 142) / 2 = 61.5.
            float totalWidth = focusedIcon.NaturalSize2D.Width + 2 + systemText.SizeWidth;
            float iconX = 0;
            float textX = 0;
            switch (TV.NUI.SystemProperty.Instance.UIDirection)
            {
                case UIDirection.RTL:
                    // In right-to-left layout the order is mirrored: the text starts the block at
                    // 61.5, and the icon follows at 61.5 + 100 + 2 = 163.5.
                    textX = (fSize.Width - totalWidth) / 2;
                    // This uses the clamped SizeWidth, the same width the centring used, which
                    // can be narrower than the natural width when the text is ellipsised.
                    iconX = textX + systemText.SizeWidth + 2f;
                    break;
                case UIDirection.LTR:
                default:
                    // In left-to-right layout the icon starts at 61.5, and the text follows at
                    // 61.5 + 40 + 2 = 103.5.
                    iconX = (fSize.Width - totalWidth) / 2;
                    textX = iconX + focusedIcon.NaturalSize2D.Width + 2f;
                    break;
            }
            focusedIcon.Position = new Position(iconX, 0, 0);
            systemText.Position = new Position(textX, 0, 0);
            fSize.Dispose();
            fSize = null;
        }
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
        {
            Logger.Debug($"SystemItemView.OnFocused {tile?.Tile?.ID}");
            base.OnFocused(tile, ttsMode, groupCount, groupTile);
            // On first focus the focused state is applied directly, with no animation.
            bool needAni = !bridge.FirstFocus;
            focusAni.Clear();
            unfocusAni.Clear();
            // The shadow appears at once rather than animating, and OnUnfocused hides it at once.
            focusedShadow.Show();
            if (needAni)
            {
                // The small icon fades out over 167 ms while sliding to the focused X over 333 ms.
                // The focused layer fades in over 250 ms, slides over 333 ms, and grows to full
                // size over 1100 ms on the elastic curve.
                focusAni.AnimationToExtension(unfocusedIcon, "Opacity", 0f, 0, 167, GUIDef.ALPHAFUNCTION_BASIC);
                focusAni.AnimationToExtension(unfocusedIcon, "PositionX", FocusedPositionX, 0, 333, PositionAlpha);

                focusAni.AnimationToExtension(focusedBase, "Opacity", 1f, 0, 250, GUIDef.ALPHAFUNCTION_BASIC);
                focusAni.AnimationToExtension(focusedBase, "PositionX", FocusedPositionX, 0, 333, PositionAlpha);
                focusAni.AnimationToExtension(focusedBase, "Scale", FocusedScaleRate, 0, 1100, GUIDef.ALPHAFUNCTION_ELASTIC_PRICIPLE);
                focusAni.Play();
            }
            else
            {
                focusedBase.Opacity = 1;
                focusedBase.PositionX = FocusedPositionX;
                focusedBase.Scale = FocusedScaleRate;
                unfocusedIcon.Opacity = 0;
                unfocusedIcon.PositionX = FocusedPositionX;
            }
            if (iconTextStyle)
            {
                // Text scrolls only while focused; OnUnfocused stops it.
                systemText.StartAutoScroll();
            }

        }
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            Logger.Debug($"SystemItemView.OnUnfocused {tile?.Tile?.ID} selected = {selected}");
            // The base always receives false, even when selected is true.
            base.OnUnfocused(tile, false);
            focusedShadow.Hide();
            focusAni.Clear();
            unfocusAni.Clear();
            bool needAni = !bridge.FirstFocus;
            // When unfocus comes with selection, the focused look stays in place. Only the shadow
            // is hidden and the scrolling stops.
            if (!selected)
            {
                if (needAni)
                {
                    // These timings mirror focus: the icon fades back in over 250 ms, and the
                    // focused layer fades out over 167 ms.
                    unfocusAni.AnimationToExtension(unfocusedIcon, "Opacity", 1f, 0, 250, GUIDef.ALPHAFUNCTION_BASIC);
                    unfocusAni.AnimationToExtension(unfocusedIcon, "PositionX", UnfocusedPositionX, 0, 333, PositionAlpha);

                    unfocusAni.AnimationToExtension(focusedBase, "Opacity", 0f, 0, 167, GUIDef.ALPHAFUNCTION_BASIC);
                    unfocusAni.AnimationToExtension(focusedBase, "PositionX", UnfocusedPositionX, 0, 333, PositionAlpha);
                    unfocusAni.AnimationToExtension(focusedBase, "Scale", UnfocusedScaleRate, 0, 1100, GUIDef.ALPHAFUNCTION_ELASTIC_PRICIPLE);
                    unfocusAni.Play();
                }
                else
                {
                    focusedBase.Opacity = 0;
                    focusedBase.PositionX = UnfocusedPositionX;
                    focusedBase.Scale = UnfocusedScaleRate;
                    unfocusedIcon.Opacity = 1f;
                    unfocusedIcon.PositionX = UnfocusedPositionX;
                }
            }
            if (iconTextStyle)
            {
                systemText.StopAutoScroll();
            }
        }
        public override void DisposeItem()
        {
            // systemText and focusedIcon exist only in the icon-and-text style, so they are
            // disposed only then.
            if (iconTextStyle)
            {
                TileView.DisposeAndErase(ref systemText);
            }
            TileView.DisposeAndErase(ref unfocusedIcon);
            TileView.DisposeAndErase(ref focusedGradient);
            if (iconTextStyle)
            {
                TileView.DisposeAndErase(ref focusedIcon);
            }
            TileView.DisposeAndErase(ref focusedBackground);
            TileView.DisposeAndErase(ref focusedShadow);
            TileView.DisposeAndErase(ref focusedBase);
            // The animations are disposed after the views, and the base is cleaned up last.
            TileView.DisposeAndEraseAni(ref unfocusAni);
            TileView.DisposeAndEraseAni(ref focusAni);
            base.DisposeItem();
        }

    }
}
