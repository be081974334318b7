/*
 * Builds the focused look of a system tile: a base view fills the tile and holds a shadow,
 * background, icon, gradient and text label, and a badge is added only when a badge number first
 * appears. BindData fills the icon, title and badge from the bound TileViewModel. UpdateTextUI
 * then centers the icon and text as one group within the 265 by 180 focused size, swapping their
 * order for right-to-left layouts. OnFocused and OnUnfocused let the base class handle focus state
 * and speech first, then show or hide the shadow and start or stop text scrolling. DisposeItem
 * releases every child before the base disposes the view itself.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    class SystemItemView : TileView
    {
        /// <summary>
        /// Gap kept on each side of the text; UpdateTextUI subtracts it twice when limiting the
        /// label width.
        /// </summary>
        private static readonly float edgePadding = 20f;
        /// <summary>
        /// Badge count from the last BindData; 0 when the element has no UI extension or no
        /// badge_number.
        /// </summary>
        internal int BadgeNumber { get; private set; }
        /// <summary>
        /// Called with this view each time it gains focus; may be left null.
        /// </summary>
        internal Action<SystemItemView> ItemFocused { get; set; }

        private LauncherListBridge bridge = null;
        private View focusedBase = null;
        private EdenImageView focusedShadow = null;
        private EdenImageView focusedBackground = null;
        private EdenImageView focusedIcon = null;
        private EdenImageView focusedGradient = null;
        private TextLabel systemText = null;
        private BadgeLabel focusedBadge = null;

        public SystemItemView(LauncherListBridge bridge)
        {
            this.bridge = bridge;

            focusedBase = new View(); // to avoid looping Resize + Focus
            focusedBase.PositionUsesPivotPoint = true;
            focusedBase.ParentOrigin = ParentOrigin.CenterLeft;
            focusedBase.PivotPoint = PivotPoint.Center;
            focusedBase.WidthResizePolicy = ResizePolicyType.FillToParent;
            focusedBase.HeightResizePolicy = ResizePolicyType.FillToParent;

            // GetFocusedSize returns a new Size2D on each call, so it is disposed after use; 265 /
            // 2 gives PositionX 132.5, which with the CenterLeft origin and Center pivot puts the
            // base's center in the middle of a 265-wide tile.
            using (var size = GetFocusedSize())
            {
                focusedBase.PositionX = size.Width / 2f;
            }

            Add(focusedBase);

            focusedShadow = new EdenImageView(GUIDef.LAUNCHER_TILE_SHADOW_F);
            focusedShadow.PositionUsesPivotPoint = true;
            focusedShadow.ParentOrigin = ParentOrigin.Center;
            focusedShadow.PivotPoint = PivotPoint.Center;
            focusedShadow.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            focusedShadow.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            focusedShadow.Scale = new Vector3(0.9919028f, 0.9928058f, 1f);
            focusedBase.Add(focusedShadow);
            
            focusedBackground = new EdenImageView(GUIDef.LAUNCHER_TILE_BG_SYSTEM_F);
            focusedBackground.PositionUsesPivotPoint = true;
            focusedBackground.ParentOrigin = ParentOrigin.Center;
            focusedBackground.PivotPoint = PivotPoint.Center;
            focusedBackground.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            focusedBackground.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            focusedBase.Add(focusedBackground);
            // Each child after the shadow is raised once added, so from bottom to top the order is
            // shadow, background, icon, gradient, text.
            focusedBackground.RaiseToTop();

            focusedIcon = new EdenImageView();
            focusedIcon.PositionUsesPivotPoint = true;
            // The icon is anchored by its left-center point, so the X that UpdateTextUI sets is
            // the icon's left edge, measured from the base's left edge.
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

            systemText = new TextLabel();
            systemText.PositionUsesPivotPoint = true;
            systemText.ParentOrigin = ParentOrigin.CenterLeft;
            systemText.PivotPoint = PivotPoint.CenterLeft;
            // Dark text in normal mode, the theme color when theme mode is on.
            systemText.TextColor = !GUIDef.IS_THEME_MODE ? Utility.Hex2Color(0x111111, 1.0f) : GUIDef.THEME_COLOR;
            systemText.FontFamily = "QuavilorOneUI_600";
            systemText.PointSize = (float)GUIDef.FONT_SIZE_36;
            systemText.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            systemText.HorizontalAlignment = HorizontalAlignment.Begin;
            systemText.VerticalAlignment = VerticalAlignment.Center;
            // Long titles are cut with an ellipsis; OnFocused starts auto-scrolling so the whole
            // text can be read.
            systemText.Ellipsis = true;
            focusedBase.Add(systemText);
            systemText.RaiseToTop();

            this.Focusable = true;
            // DisposeItem removes this handler again.
            FocusGained += OnFocusGained;
        }

        private void OnFocusGained(object sender, EventArgs eventArgs)
        {
            FSLogger.Debug($"SystemItemView.OnFocusGained");
            ItemFocused?.Invoke(this);
        }

        /// <summary>
        /// Created lazily from BindData the first time a positive badge number arrives, then
        /// reused; it hangs on the background's top-right corner, shifted 8 px right and 8 px up.
        /// </summary>
        private void CreateFocusedBadge()
        {
            focusedBadge = new BadgeLabel(GUIDef.NOTI_BADGE_BG_F, GUIDef.NOTI_BADGE_DIGIT_F);
            focusedBadge.PivotPoint = Position.PivotPointTopRight;
            focusedBadge.ParentOrigin = Position.ParentOriginTopRight;
            focusedBadge.Position2D = new Position2D(8, -8);
            focusedBadge.PositionUsesPivotPoint = true;
            focusedBadge.RaiseToTop();
            focusedBackground.Add(focusedBadge);
        }

        /// <summary>
        /// Shape that BindData reads out of the element's UiExtension with ToObject; only
        /// badge_number is used here.
        /// </summary>
        internal class Extension
        {
            public int badge_number { get; set; }
            public bool composition_item { get; set; }
        }

        public override void BindData(TileViewModel data)
        {
            // May be null when the model has no tile; DisposeItem then logs "NULL".
            Name = data.Tile?.ID;

            base.BindData(data);

            // UpdateTextUI reads the icon's natural width, so the icon image is set before the
            // text.
            focusedIcon.SetImage(data.CurrentElement?.FocusedIcon, data.Tile);
            UpdateTextUI(data.CurrentElement?.Title ?? string.Empty);

            var ext = data.CurrentElement?.UiExtension?.ToObject<Extension>();
            BadgeNumber = ext?.badge_number ?? 0;

            // For example, badge_number 3 creates the badge once and shows 3; a later bind with 0,
            // or with no extension, hides the existing badge instead of disposing it.
            if (BadgeNumber > 0)
            {
                if (focusedBadge == null)
                {
                    CreateFocusedBadge();
                }
                focusedBadge.SetNumber(BadgeNumber);
                focusedBadge.Show();
            }
            else
            {
                focusedBadge?.Hide();
            }
        }

        private void UpdateTextUI(string text)
        {
            using (var size = GetFocusedSize())
            {
                systemText.Text = text;
                // Width limit is 265 minus 40 of padding, minus the icon width, minus a 2 px gap;
                // with a 50 px icon that leaves 173 px.
                systemText.UpdateWidthWithLimit(size.Width - edgePadding * 2 - focusedIcon.NaturalSize2D.Width - 2);
                // A title with a line break is shown on several lines at the smaller size; any
                // other title stays on one line at the default size.
                if (systemText.Text.Contains("\n"))
                {
                    systemText.MultiLine = true;
                    systemText.PointSize = (float)GUIDef.FONT_SIZE_32;
                }
                else
                {
                    systemText.MultiLine = false;
                    systemText.PointSize = (float)GUIDef.FONT_SIZE_36;
                }

                // Total width of the icon, the 2 px gap and the label as it is now sized.
                float textAreaWidth = focusedIcon.NaturalSize2D.Width + 2 + systemText.SizeWidth;
                float iconX = 0, textX = 0;

                // With a 50 px icon and 150 px of text the group is 202 wide and starts at (265 -
                // 202) / 2 = 31.5; left-to-right puts the icon at 31.5 and the text at 83.5,
                // right-to-left puts the text at 31.5 and the icon at 183.5.
                switch (SystemProperty.Instance.UIDirection)
                {
                    case UIDirection.RTL:
                        textX = (size.Width - textAreaWidth) / 2;
                        iconX = textX + systemText.SizeWidth + 2;
                        break;
                    case UIDirection.LTR:
                    default:
                        iconX = (size.Width - textAreaWidth) / 2;
                        textX = iconX + focusedIcon.NaturalSize2D.Width + 2;
                        break;
                }

                // Y of 0 with CenterLeft origins keeps both vertically centered in the base.
                focusedIcon.Position = new Position(iconX, 0);
                systemText.Position = new Position(textX, 0);
            }
        }

        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            FSLogger.Debug($"SystemItemView.OnFocused {tile?.Tile?.ID}");
            // buttonText is not passed on, so the base always takes its path without button text.
            base.OnFocused(tile, ttsMode, groupCount, groupTile);

            focusedShadow.Show();
            systemText.StartAutoScroll();
        }

        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            FSLogger.Debug($"SystemItemView.OnUnfocused {tile?.Tile?.ID} selected = {selected}");
            // selected is not passed on, so the base sees its default of false.
            base.OnUnfocused(tile);

            focusedShadow.Hide();
            systemText.StopAutoScroll();
        }

        public override void DisposeItem()
        {
            FSLogger.Debug($"SystemItemView.DisposeItem " + (Name ?? "NULL"));

            // The badge exists only if a positive badge number was ever bound.
            if (focusedBadge != null)
            {
                EraseUtil.DisposeAndErase(ref focusedBadge);
            }
            DisposeAndErase(ref systemText);
            DisposeAndErase(ref focusedGradient);
            DisposeAndErase(ref focusedIcon);
            DisposeAndErase(ref focusedBackground);
            DisposeAndErase(ref focusedShadow);
            DisposeAndErase(ref focusedBase);

            // Handler is removed before the base disposes the view.
            FocusGained -= OnFocusGained;

            base.DisposeItem();
        }

        /// <summary>
        /// Each call makes a new Size2D, which the callers in this class dispose with using.
        /// </summary>
        public static Size2D GetFocusedSize()
        {
            return new Size2D(265, 180);
        }

        public static Size2D GetSelectedSize()
        {
            return new Size2D(226, 154);
        }
    }
}
