/*
 * Builds the focused appearance of a launcher system-row tile and refreshes it from bound tile
 * data. The constructor stacks a shadow, background, icon, gradient and title label inside one
 * base view. BindData sets the icon, lays out the title and shows or hides a count badge.
 * UpdateTextUI centres the icon and title as a pair inside the 265 by 180 focused size, honouring
 * the UI direction. Focus changes show or hide the shadow and start or stop title scrolling.
 * DisposeItem frees the children before the base class disposes the tile itself.
 */
using System;
using Newtonsoft.Json;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.Image;
using Tizen.TV.NUI;
using Container = Tizen.NUI.Container;
using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// View of the tiles in the system row in launcher.
    /// </summary>
    internal class SystemItemView : TileView
    {
        /// <summary>
        /// Target type for the tile's UI extension data; the property name badge_number must match
        /// the data's key for the count to be read.
        /// </summary>
        internal class Extension
        {
            public int badge_number { get; set; }
        }
        /// <summary>
        /// The value of badge number.
        /// </summary>
        internal int BadgeNumber { get; private set; }
        /// <summary>
        /// Half the focused width, 265 / 2 = 132.5, so the base's centre pivot lands at the
        /// horizontal middle of the focused area.
        /// </summary>
        private static readonly float FocusedPositionX = GetFocusedSize().Width / 2;
        private static readonly float edgePadding = 20f;
        private LauncherListBridge bridge = null;
        private FSView focusedBase = null;
        //[focused]
        private FSEdenImageView focusedShadow = null;
        private FSEdenImageView focusedBackground = null;
        private FSEdenImageView focusedIcon = null;
        private FSEdenImageView focusedGradient = null;
        private FSTextLabel systemText = null;
        private BadgeLabel focusedBadge = null;

        /// <summary>
        /// This callback is invoked when the item is focused.
        /// </summary>
        internal Action<SystemItemView> ItemFocused { get; set; }

        public SystemItemView(LauncherListBridge bridge)
        {
            this.bridge = bridge;

            //focused
            focusedBase = new FSView();
            // The base fills the tile and is anchored on the left-centre, then moved right by
            // FocusedPositionX, which centres it horizontally.
            focusedBase.PositionUsesPivotPoint = true;
            focusedBase.ParentOrigin = ParentOrigin.CenterLeft;
            focusedBase.PivotPoint = PivotPoint.Center;
            focusedBase.WidthResizePolicy = ResizePolicyType.FillToParent;
            focusedBase.HeightResizePolicy = ResizePolicyType.FillToParent;
            focusedBase.PositionX = FocusedPositionX;
            Add(focusedBase);

            //[focused]
            {
                //shadow
                focusedShadow = new FSEdenImageView(GUIDef.LAUNCHER_TILE_SHADOW_F);
                focusedShadow.PositionUsesPivotPoint = true;
                focusedShadow.ParentOrigin = ParentOrigin.Center;
                focusedShadow.PivotPoint = PivotPoint.Center;
                focusedShadow.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                focusedShadow.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                // Scales the shadow by 245/247 and 138/139, slightly below its natural image size.
                focusedShadow.Scale = new Vector3(245f / 247f, 138f / 139f, 1);
                focusedBase.Add(focusedShadow);

                //background
                focusedBackground = new FSEdenImageView(GUIDef.LAUNCHER_TILE_BG_SYSTEM_F); //focused
                focusedBackground.PositionUsesPivotPoint = true;
                focusedBackground.ParentOrigin = ParentOrigin.Center;
                focusedBackground.PivotPoint = PivotPoint.Center;
                focusedBackground.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                focusedBackground.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                focusedBase.Add(focusedBackground);
                // Each child is raised after it is added, so the draw order follows insertion:
                // shadow, background, icon, gradient, then the title on top.
                focusedBackground.RaiseToTop();

                //icon
                focusedIcon = new FSEdenImageView();
                focusedIcon.PositionUsesPivotPoint = true;
                focusedIcon.ParentOrigin = ParentOrigin.CenterLeft;
                focusedIcon.PivotPoint = PivotPoint.CenterLeft;
                focusedIcon.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                focusedIcon.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                focusedBase.Add(focusedIcon);
                focusedIcon.RaiseToTop();


                //gradient
                focusedGradient = new FSEdenImageView(GUIDef.LAUNCHER_TILE_GRADIENT_F);
                focusedGradient.PositionUsesPivotPoint = true;
                focusedGradient.ParentOrigin = ParentOrigin.Center;
                focusedGradient.PivotPoint = PivotPoint.Center;
                focusedGradient.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                focusedGradient.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                focusedBase.Add(focusedGradient);
                focusedGradient.RaiseToTop();

                //text
                systemText = new FSTextLabel();
                systemText.PositionUsesPivotPoint = true;
                systemText.ParentOrigin = ParentOrigin.CenterLeft;
                systemText.PivotPoint = PivotPoint.CenterLeft;
                systemText.TextColor = Utility.Hex2Color(0x111111, 1);
                systemText.FontFamily = "QuavilorOneUI_600";
                systemText.PointSize = GUIDef.FONT_SIZE_36;
                systemText.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                systemText.HorizontalAlignment = HorizontalAlignment.Begin;
                systemText.VerticalAlignment = VerticalAlignment.Center;
                // Long titles are cut with an ellipsis at rest; OnFocused starts auto-scroll so
                // the full text can be read while the tile has focus.
                systemText.Ellipsis = true;
                focusedBase.Add(systemText);
                systemText.RaiseToTop();
            }

            // Marks the tile focusable and routes focus-gained events to ItemFocused listeners.
            Focusable = true;
            FocusGained += OnFocusGained;
        }
        private void OnFocusGained(object sender, EventArgs eventArgs)
        {
            Logger.Debug("SystemItemView.OnFocusGained");
            ItemFocused?.Invoke(this);
        }

        private void CreateFocusedBadge()
        {
            focusedBadge = new BadgeLabel(
                GUIDef.NOTI_BADGE_BG_F,
                GUIDef.NOTI_BADGE_DIGIT_F);

            // Pins the badge to the background's top-right corner, offset 8 right and 8 up so it
            // overhangs the edge.
            focusedBadge.PivotPoint = Position.PivotPointTopRight;
            focusedBadge.ParentOrigin = Position.ParentOriginTopRight;
            focusedBadge.Position2D = new Position2D(8, -8);
            focusedBadge.PositionUsesPivotPoint = true;
            focusedBadge.RaiseToTop();

            // The badge is a child of the background, so it must be disposed before the background
            // in DisposeItem.
            focusedBackground.Add(focusedBadge);
        }

        /// <summary>
        /// Bind the tile data to this tile view.
        /// </summary>
        /// <param name="data">Tile data.</param>
        public override void BindData(TileViewModel data)
        {
            // Set before base.BindData so the view's name matches the tile ID; it stays null when
            // there is no tile.
            Name = data.Tile?.ID;
            base.BindData(data);
            focusedIcon.SetImage(data.CurrentElement?.FocusedIcon, data.Tile);

            // A missing element or title shows an empty label, but the icon and title are still
            // re-centred.
            UpdateTextUI(data.CurrentElement?.Title ?? string.Empty);



            // A missing element, missing extension or absent key all produce a badge count of 0.
            var extension = data.CurrentElement?.UiExtension?.ToObject<Extension>();
            BadgeNumber = extension?.badge_number ?? 0;

            // The badge is created once, on the first positive count, and reused afterwards; a
            // count of zero or less only hides it.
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
            //설정 텍스트
            systemText.Text = text;

            var size = GetFocusedSize();

            // Caps the title width at what is left after the edge padding, icon and 2-pixel gap;
            // with a 40-wide icon that is 265 - 40 - 40 - 2 = 183.
            systemText.UpdateWidthWithLimit(size.Width - edgePadding * 2f - focusedIcon.NaturalSize2D.Width - 2);

            // Width of the icon, gap and title together, read back after the label has applied the
            // cap.
            var totalWidth = focusedIcon.NaturalSize2D.Width + 2 + systemText.SizeWidth;

            float iconX = 0;
            float textX = 0;
            // Example with a 40-wide icon and a 100-wide title: total 142, start (265 - 142) / 2 =
            // 61.5. In LTR the icon sits at 61.5 and the title at 103.5; in RTL the title sits at
            // 61.5 and the icon at 163.5.
            switch (SystemProperty.Instance.UIDirection)
            {
                case UIDirection.RTL:
                    textX = (size.Width - totalWidth) / 2;
                    iconX = textX + systemText.SizeWidth + 2;
                    break;
                case UIDirection.LTR:
                default:
                    iconX = (size.Width - totalWidth) / 2;
                    textX = iconX + focusedIcon.NaturalSize2D.Width + 2;
                    break;
            }
            focusedIcon.Position = new Position(iconX, 0, 0);
            systemText.Position = new Position(textX, 0, 0);

            // GetFocusedSize returns a new Size2D each call, so this method disposes its own copy.
            size.Dispose();
            size = null;
        }

        /// <summary>
        /// Change the view upon focusing this item.
        /// </summary>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
        {
            // Focus state and speech are handled by the base before the shadow and scrolling are
            // turned on.
            Logger.Debug($"SystemItemView.OnFocused {tile.Tile.ID}");
            base.OnFocused(tile, ttsMode, groupCount, groupTile);

            focusedShadow.Show();
            systemText.StartAutoScroll();
        }

        /// <summary>
        /// Change the view upon unfocusing this item.
        /// </summary>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            // The tile may be null because TileView.UnbindData calls OnUnfocused(null), so the log
            // uses null-conditional access.
            Logger.Debug($"SystemItemView.OnUnfocused {tile?.Tile?.ID} selected = {selected}");
            base.OnUnfocused(tile, false);

            focusedShadow.Hide();
            systemText.StopAutoScroll();
        }

        /// <summary>
        /// Dispose this tile view's resources and event handlers.
        /// </summary>
        public override void DisposeItem()
        {
            Logger.Debug($"SystemItemView.DisposeItem {Name ?? "NULL"}");

            // Disposes the badge only if it was ever created, then the children from the top of
            // the stack down, and the base view last.
            if (focusedBadge != null)
            {
                DisposeAndErase(ref focusedBadge);
            }

            DisposeAndErase(ref systemText);

            DisposeAndErase(ref focusedGradient);
            DisposeAndErase(ref focusedIcon);
            DisposeAndErase(ref focusedBackground);
            DisposeAndErase(ref focusedShadow);
            DisposeAndErase(ref focusedBase);

            // Detaches the handler added in the constructor before base.DisposeItem disposes the
            // view.
            FocusGained -= OnFocusGained;

            base.DisposeItem();
        }

        /// <summary>
        /// Size of a focused system tile; each call allocates a new Size2D that the caller owns.
        /// </summary>
        public static Size2D GetFocusedSize()
        {
            return new Size2D(265, 180);
        }

        /// <summary>
        /// Smaller selected size, 226 by 154; like GetFocusedSize, each call returns a new
        /// instance.
        /// </summary>
        public static Size2D GetSelectedSize()
        {
            return new Size2D(226, 154);
        }
    }
}
