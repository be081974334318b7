/*
 * Draws a launcher tile with two looks: a narrow unfocused icon, and a wider focused layer
 * (focusedBase) that fades, slides and scales in when the tile takes focus. The constructor builds
 * the view tree once, and useV2 picks the layout. The icon-text style stacks a shadow, a
 * background, the focused icon, a gradient and a title label. The other style shows the focused
 * image through focusedBackground alone. BindData loads images, takes sizes and sets positions.
 * OnFocused and OnUnfocused switch between the two looks with two 600 ms animations, and the
 * static helpers report the tile sizes for layout.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// This Class draws the AmbientLauncher Item.
    /// </summary>
    internal class AmbientLauncherView : TileView
    {
        private LauncherListBridge bridge = null;
        private View focusedBase = null;
        private EdenImageView focusedShadow = null;
        private EdenImageView focusedBackground = null;
        private EdenImageView focusedIcon = null;
        private EdenImageView focusedGradient = null;
        private EdenImageView unfocusedIcon = null;
        private TextLabel systemText = null;
        private bool iconTextStyle = false;
        private AnimationExtension focusAni = null;
        private AnimationExtension unfocusAni = null;
        /// <summary>
        /// Default sizes; BindData replaces both only in the non-icon-text style, so the icon-text
        /// style always lays out against 265 x 94 and 40 x 94.
        /// </summary>
        private Size2D focusedSize = new Size2D(265, 94);
        private Size2D unfocusedSize = new Size2D(40, 94);

        private static readonly AlphaFunction PositionAlpha = new AlphaFunction(new Vector2(0.5f, 0.5f), new Vector2(0.0f, 1.0f));
        private static readonly AlphaFunction ScaleAlpha = new AlphaFunction(new Vector2(0.1f, 1.89f), new Vector2(0.01f, 0.89f));
        /// <summary>
        /// focusedBase rests at this reduced scale while hidden, and the focus animation grows it
        /// back to FocusedScaleRate.
        /// </summary>
        private static readonly Vector3 UnfocusedScaleRate = new Vector3(0.6811989f, 0.6811989f, 1.0f);
        private static readonly Vector3 FocusedScaleRate = new Vector3(1.0f, 1.0f, 1.0f);

        /// <summary>
        /// Applied on both sides when capping the title width in UpdateTextUI.
        /// </summary>
        private static readonly float edgePadding = 20.0f;

        public AmbientLauncherView(LauncherListBridge bridge, bool useV2 = false)
        {
            this.bridge = bridge;
            // Each animation lasts 600 ms, matching the longest property track (Scale). With
            // StopFinal, a stopped animation keeps its end values rather than reverting.
            focusAni = new AnimationExtension(600);
            focusAni.EndAction = Animation.EndActions.StopFinal;
            unfocusAni = new AnimationExtension(600);
            unfocusAni.EndAction = Animation.EndActions.StopFinal;
            iconTextStyle = useV2;
            focusedBase = new View();
            // focusedBase has a CenterLeft origin and a Center pivot, so setting PositionX to half
            // its width puts its left edge on the tile's left edge. For example, a width of 265
            // gives PositionX 132.5.
            focusedBase.PositionUsesPivotPoint = true;
            focusedBase.ParentOrigin = ParentOrigin.CenterLeft;
            focusedBase.PivotPoint = PivotPoint.Center;
            focusedBase.WidthResizePolicy = iconTextStyle ? ResizePolicyType.FillToParent : ResizePolicyType.SizeRelativeToParent;
            focusedBase.HeightResizePolicy = iconTextStyle ? ResizePolicyType.FillToParent : ResizePolicyType.SizeRelativeToParent;
            focusedBase.Opacity = 0.0f;
            focusedBase.Scale = UnfocusedScaleRate;

            // focusedBase is added before its children, so the RaiseToTop calls below order
            // siblings inside it.
            Add(focusedBase);

            if (iconTextStyle)
            {
                focusedShadow = new EdenImageView(GUIDef.LAUNCHER_TILE_SHADOW_F);
                focusedShadow.PositionUsesPivotPoint = true;
                focusedShadow.ParentOrigin = ParentOrigin.Center;
                focusedShadow.PivotPoint = PivotPoint.Center;
                focusedShadow.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                focusedShadow.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                focusedShadow.Scale = new Vector3(0.9919028f, 0.9928058f, 1.0f);

                focusedBase.Add(focusedShadow);
            }

            if (iconTextStyle)
            {
                focusedBackground = new EdenImageView(GUIDef.LAUNCHER_TILE_BG_SYSTEM_F);
            }
            else
            {
                focusedBackground = new EdenImageView();
            }
            focusedBackground.PositionUsesPivotPoint = true;
            focusedBackground.ParentOrigin = ParentOrigin.Center;
            focusedBackground.PivotPoint = PivotPoint.Center;
            focusedBackground.WidthResizePolicy = iconTextStyle ? ResizePolicyType.UseNaturalSize : ResizePolicyType.FillToParent;
            focusedBackground.HeightResizePolicy = iconTextStyle ? ResizePolicyType.UseNaturalSize : ResizePolicyType.FillToParent;
            focusedBase.Add(focusedBackground);
            // Each later child is raised in turn, giving the stacking shadow < background <
            // focused icon < gradient < title.
            focusedBackground.RaiseToTop();

            if (iconTextStyle)
            {
                focusedIcon = new EdenImageView();
                focusedIcon.PositionUsesPivotPoint = true;
                focusedIcon.ParentOrigin = ParentOrigin.CenterLeft;
                focusedIcon.PivotPoint = PivotPoint.CenterLeft;
                focusedIcon.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                focusedIcon.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                focusedBase.Add(focusedIcon);
                focusedIcon.RaiseToTop();

                focusedGradient = new EdenImageView(GUIDef.LAUNCHER_TILE_GRADIENT_F);
                focusedGradient.PositionUsesPivotPoint = true;
                focusedGradient.ParentOrigin = ParentOrigin.Center;
                focusedGradient.PivotPoint = PivotPoint.Center;
                focusedGradient.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                focusedGradient.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                focusedBase.Add(focusedGradient);
                focusedGradient.RaiseToTop();
            }

            // The unfocused icon is a child of the tile itself, not of focusedBase. It therefore
            // stays visible while focusedBase is transparent, and the two can fade in opposite
            // directions.
            unfocusedIcon = new EdenImageView();
            unfocusedIcon.PositionUsesPivotPoint = true;
            unfocusedIcon.ParentOrigin = ParentOrigin.CenterLeft;
            unfocusedIcon.PivotPoint = PivotPoint.Center;
            unfocusedIcon.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            unfocusedIcon.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            Add(unfocusedIcon);

            if (iconTextStyle)
            {
                systemText = new TextLabel();
                systemText.PositionUsesPivotPoint = true;
                systemText.ParentOrigin = ParentOrigin.CenterLeft;
                systemText.PivotPoint = PivotPoint.CenterLeft;
                systemText.TextColor = Utility.Hex2Color(0x111111, 1f);
                systemText.FontFamily = "QuavilorOneUI_600";
                systemText.PointSize = (float)GUIDef.FONT_SIZE_36;
                systemText.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                systemText.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                systemText.HorizontalAlignment = HorizontalAlignment.Begin;
                systemText.VerticalAlignment = VerticalAlignment.Center;
                systemText.Ellipsis = true;
                focusedBase.Add(systemText);
                systemText.RaiseToTop();
            }
        }


#region Override
        /// <summary>
        /// Loads the element's images into the parts that exist for the current style. It then
        /// places both layers for the current focus state without animating, so rebinding a focused
        /// tile does not snap it to the unfocused layout.
        /// </summary>
        public override void BindData(TileViewModel data)
        {
            FSLogger.Debug("Ambient tile focused icon " + data.CurrentElement.FocusedIcon);
            base.BindData(data);
            if (iconTextStyle)
            {
                // If the element has no focused icon, the icon view is hidden but the title is
                // still laid out.
                if (!string.IsNullOrEmpty(data.CurrentElement.FocusedIcon))
                {
                    this.focusedIcon.SetImage(data.CurrentElement.FocusedIcon, data.Tile);
                    focusedIcon.Show();
                }
                else
                {
                    focusedIcon.Hide();
                }

                // Runs after the focused icon image is set, because UpdateTextUI measures the
                // icon's natural width.
                UpdateTextUI(data.CurrentElement.Title);
            }
            else
            {
                // In this style the focused image fills focusedBackground. The sizes from the
                // model then drive every later PositionX.
                this.focusedBackground.SetImage(data.CurrentElement.FocusedIcon, data.Tile);
                focusedSize = data.FocusedIconSize;
                FSLogger.Debug(string.Format("focusedSize = {0}, {1}", focusedSize.Width, focusedSize.Height));
                unfocusedSize = data.UnfocusedIconSize;
            }

            unfocusedIcon.SetImage(data.CurrentElement.UnfocusedIcon, data.Tile);

            if (Focused)
            {
                focusedBase.PositionX = focusedSize.Width / 2f;
                unfocusedIcon.PositionX = focusedSize.Width / 2f;
            }
            else
            {
                focusedBase.PositionX = unfocusedSize.Width / 2f;
                unfocusedIcon.PositionX = unfocusedSize.Width / 2f;
            }
        }
        private void UpdateTextUI(string text)
        {
            systemText.Text = text;
            // The cap leaves edgePadding on each side plus a 2-pixel gap after the icon. With a
            // 48-pixel icon the cap is 265 - 40 - 48 - 2 = 175.
            systemText.UpdateWidthWithLimit(this.focusedSize.Width - edgePadding * 2.0f - this.focusedIcon.NaturalSize2D.Width - 2);
            // Width of the icon, gap and title as one block, used to centre the block in
            // focusedSize.Width. Both pivots are CenterLeft, so the computed positions are left
            // edges.
            float totalContentWidth = this.focusedIcon.NaturalSize2D.Width + 2 + this.systemText.SizeWidth;

            float textPositionX = 0.0f;
            float iconPositionX = 0.0f;

            switch (SystemProperty.Instance.UIDirection)
            {
                case UIDirection.RTL:
                    // RTL puts the title first and the icon after it, mirroring the LTR order.
                    textPositionX = (focusedSize.Width - totalContentWidth) / 2.0f;
                    // Offsets by the text's capped SizeWidth, so a title longer than the cap
                    // keeps the icon inside the centred block.
                    iconPositionX = textPositionX + systemText.SizeWidth + 2.0f;
                    break;
                case UIDirection.LTR:
                default:
                    // Example: icon 48, title 100, so the block is 150 wide. Then iconX = (265 -
                    // 150) / 2 = 57.5 and textX = 57.5 + 48 + 2 = 107.5.
                    iconPositionX = (focusedSize.Width - totalContentWidth) / 2.0f;
                    textPositionX = iconPositionX + this.focusedIcon.NaturalSize2D.Width + 2.0f;
                    break;
            }

            this.focusedIcon.Position = new Position(iconPositionX, 0f, 0f);
            this.systemText.Position = new Position(textPositionX, 0f, 0f);
        }

        /// <summary>
        /// Moves the tile to its focused look. It animates unless the bridge reports the first
        /// focus, in which case every property is set at once.
        /// </summary>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            FSLogger.Debug("SystemItemView.OnFocused " + tile?.Tile?.ID);
            base.OnFocused(tile, ttsMode, groupCount, groupTile);
            bool needAni = !bridge.FirstFocus;
            // Both animations are cleared first, so an unfocus transition that is still running
            // cannot fight the new one.
            focusAni.Clear();
            unfocusAni.Clear();

            if (iconTextStyle)
            {
                focusedShadow.Show();
            }

            if (needAni)
            {
                // Timing: the unfocused icon fades out in 167 ms while the focused layer fades in
                // over 250 ms. Both slide in 333 ms, and the scale settles over the full 600 ms
                // with an elastic curve.
                focusAni.AnimationToExtension(unfocusedIcon, "Opacity", 0f, 0, 167, GUIDef.ALPHAFUNCTION_BASIC);
                focusAni.AnimationToExtension(unfocusedIcon, "PositionX", focusedSize.Width / 2f, 0, 333, PositionAlpha);
                focusAni.AnimationToExtension(focusedBase, "Opacity", 1.0f, 0, 250, GUIDef.ALPHAFUNCTION_BASIC);
                focusAni.AnimationToExtension(focusedBase, "PositionX", focusedSize.Width / 2f, 0, 333, PositionAlpha);
                focusAni.AnimationToExtension(focusedBase, "Scale", FocusedScaleRate, 0, 600, GUIDef.ALPHAFUNCTION_ELASTIC_PRINCIPLE);
                focusAni.Play();
            }
            else
            {
                focusedBase.Opacity = 1.0f;
                focusedBase.PositionX = focusedSize.Width / 2f;
                focusedBase.Scale = FocusedScaleRate;
                unfocusedIcon.Opacity = 0;
                unfocusedIcon.PositionX = focusedSize.Width / 2f;
            }

            if (iconTextStyle)
            {
                // The title scrolls only while the tile is focused, and OnUnfocused stops it.
                systemText.StartAutoScroll();
            }
        }

        /// <summary>
        /// Reverses OnFocused. When selected is true, the focused layer stays as it is; only the
        /// shadow hides, the animations clear and the title stops scrolling.
        /// </summary>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            FSLogger.Debug($"SystemItemView.OnUnfocused {tile?.Tile?.ID} selected = {selected}");
            base.OnUnfocused(tile);

            if (iconTextStyle)
            {
                focusedShadow.Hide();
            }

            focusAni.Clear();
            unfocusAni.Clear();

            if (!selected)
            {
                if (!bridge.FirstFocus)
                {
                    // Mirror of the focus timings: the unfocused icon fades in over 250 ms and the
                    // focused layer fades out in 167 ms.
                    unfocusAni.AnimationToExtension(unfocusedIcon, "Opacity", 1f, 0, 250, GUIDef.ALPHAFUNCTION_BASIC);
                    unfocusAni.AnimationToExtension(unfocusedIcon, "PositionX", unfocusedSize.Width / 2, 0, 333, PositionAlpha);
                    unfocusAni.AnimationToExtension(focusedBase, "Opacity", 0f, 0, 167, GUIDef.ALPHAFUNCTION_BASIC);
                    unfocusAni.AnimationToExtension(focusedBase, "PositionX", unfocusedSize.Width / 2, 0, 333, PositionAlpha);
                    unfocusAni.AnimationToExtension(focusedBase, "Scale", UnfocusedScaleRate, 0, 600, GUIDef.ALPHAFUNCTION_ELASTIC_PRINCIPLE);
                    unfocusAni.Play();
                }
                else
                {
                    // First-focus path: the unfocused look is applied at once with no animation.
                    focusedBase.Opacity = 0f;
                    focusedBase.PositionX = unfocusedSize.Width / 2;
                    focusedBase.Scale = UnfocusedScaleRate;
                    unfocusedIcon.Opacity = 1.0f;
                    unfocusedIcon.PositionX = unfocusedSize.Width / 2;
                }
            }

            if (iconTextStyle)
            {
                systemText.StopAutoScroll();
            }
        }

        /// <summary>
        /// Releases child views before their parent focusedBase, then both animations, and the base
        /// class last. The views created only in the icon-text style are released only in that
        /// style.
        /// </summary>
        public override void DisposeItem()
        {
            if (iconTextStyle)
            {
                DisposeAndErase(ref systemText);
            }
            DisposeAndErase(ref unfocusedIcon);
            if (iconTextStyle)
            {
                DisposeAndErase(ref focusedGradient);
                DisposeAndErase(ref focusedIcon);
            }
            DisposeAndErase(ref focusedBackground);
            if (iconTextStyle)
            {
                DisposeAndErase(ref focusedShadow);
            }
            DisposeAndErase(ref focusedBase);
            DisposeAndEraseAni(ref unfocusAni);
            DisposeAndEraseAni(ref focusAni);
            base.DisposeItem();
        }
#endregion


        /// <summary>
        /// Width comes from the model's unfocused icon size; the height is fixed at 94.
        /// </summary>
        public static Size2D GetUnfocusedSize(TileViewModel tile, bool v2 = false)
        {
            return new Size2D(tile.UnfocusedIconSize.Width, 94);
        }

        public static Size2D GetFocusedSize(TileViewModel tile, bool v2 = false)
        {
            // The v2 layout uses a fixed 265 x 180. Otherwise the width comes from the model's
            // focused icon size, with a height of 138.
            return v2 ? new Size2D(265, 180) : new Size2D(tile.FocusedIconSize.Width, 138);
        }

        public static Size2D GetSelectedSize(TileViewModel tile, bool v2 = false)
        {
            if (v2)
            {
                return new Size2D(226, 154);
            }
            else
            {
                // The non-v2 selected size is derived from the focused size through ScaleToHeight,
                // with a target height of 118.
                return GetFocusedSize(tile, v2).ScaleToHeight(118);
            }
        }
    }
}
