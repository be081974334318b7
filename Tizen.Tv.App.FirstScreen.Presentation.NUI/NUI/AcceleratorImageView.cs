/*
 * Draws an accelerator tile as an image that swaps between unfocused and focused artwork. It adds
 * an arrow indicator above the image when the tile has a menu, and a lock badge when the bound
 * element's UI extension marks it locked. BindData sets the images, lock state and menu flag, then
 * replays OnFocused or OnUnfocused without a tile, so the indicator snaps into place instead of
 * animating; real focus changes pass a tile and animate it. The lock icon and outline shadow are
 * created lazily and freed on unbind or dispose. Static helpers derive unfocused, focused and
 * selected sizes from the icon sizes at a 250-pixel base height.
 */
using System;
using System.Diagnostics;
using static Tizen.Tv.App.FirstScreen.Common.Logger;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Newtonsoft.Json.Linq;

using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class AcceleratorImageView : TileView
    {
        /// <summary>
        /// Base tile height in pixels; the focused size targets 250 × 1.28 = 320 and the selected
        /// size about 275.
        /// </summary>
        protected static readonly int UnfocusedHeight = 250;
        protected static readonly float FocusScaleRatio = 1.28f;
        protected static readonly float SelectedScaleRatio = 1.1f;
        /// <summary>
        /// Selected scale expressed relative to the focused size, 1.1 / 1.28 ≈ 0.859, because
        /// GetSelectedSize starts from the focused size rather than the unfocused one.
        /// </summary>
        protected static readonly float SelectedScaleRatioBasedOnFocused = SelectedScaleRatio / FocusScaleRatio;

        /// <summary>
        /// Cached result of HasMenuItem from the last BindData; ShowIndicator, HideIndicator and
        /// UpdateMenuVisibility all key off it.
        /// </summary>
        private bool menuExists;

        FSEdenImageView unfocusedBackground = null;
        FSEdenImageView focusedBackground = null;
        FSEdenImageView indicator = null;
        FSEdenImageView itemOutlineShadow = null;
        FSEdenImageView lockIcon = null;

        AnimationExtension indicatorAnimation = null;

        public AcceleratorImageView():base()
        {
            using (new Common.CheckTime("CT:AcceleratorImageView", ".ctor"))
            {
                Logger.Debug("AcceleratorImageView()");

                // The arrow starts in its hidden pose, 40 below its resting Y of 0 and fully
                // transparent; ShowIndicator moves it to Y 0 and opacity 1.
                indicator = new FSEdenImageView(GUIDef.ACCELERATOR_TILE_INDICATOR_ARROW);
                indicator.PositionUsesPivotPoint = true;
                indicator.ParentOrigin = ParentOrigin.TopCenter;
                indicator.PivotPoint = PivotPoint.BottomCenter;
                indicator.PositionY = 40f;
                indicator.Opacity = 0f;
                indicator.Scale = new Vector3(1f / FocusScaleRatio, 1f / FocusScaleRatio, 1f);
                this.Add(indicator);

                unfocusedBackground = new FSEdenImageView();
                unfocusedBackground.PositionUsesPivotPoint = true;
                unfocusedBackground.PivotPoint = PivotPoint.TopLeft;
                unfocusedBackground.WidthResizePolicy = ResizePolicyType.FillToParent;
                unfocusedBackground.HeightResizePolicy = ResizePolicyType.FillToParent;
                this.Add(unfocusedBackground);

                // Focused artwork is stacked above the unfocused one but starts hidden; the focus
                // handlers show exactly one of the two.
                focusedBackground = new FSEdenImageView();
                focusedBackground.PositionUsesPivotPoint = true;
                focusedBackground.PivotPoint = PivotPoint.TopLeft;
                focusedBackground.WidthResizePolicy = ResizePolicyType.FillToParent;
                focusedBackground.HeightResizePolicy = ResizePolicyType.FillToParent;
                this.Add(focusedBackground);
                focusedBackground.Hide();

                // Shared by ShowIndicator and HideIndicator; each clears it before adding targets,
                // so a new show or hide replaces one still running.
                indicatorAnimation = new AnimationExtension(333);
                indicatorAnimation.EndAction = Animation.EndActions.Cancel;
                indicatorAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;
            }
        }
        #region Dispose


        public override void DisposeItem()
        {
            using (new Common.CheckTime("CT:Dispose:AcceleratorImageView", "DisposeItem"))
            {
                DisposeAndEraseAni(ref indicatorAnimation);
                DisposeAndErase(ref unfocusedBackground);
                DisposeAndErase(ref focusedBackground);
                DisposeAndErase(ref indicator);
                // Lock icon and shadow exist only after a locked bind or a focus, so they may
                // still be null here.
                if (lockIcon != null)
                {
                    DisposeAndErase(ref lockIcon);
                }

                if (itemOutlineShadow != null)
                {
                    DisposeAndErase(ref itemOutlineShadow);
                }

                base.DisposeItem();
            }
        }


        #endregion
        public override void BindData(TileViewModel data)
        {
            Logger.Debug($"AcceleratorImageView BindDate {data?.Tile?.ID}");
            base.BindData(data);

            // base.BindData has already run with the same argument; on null data or a null tile
            // nothing below runs, so images, lock state and indicator stay as they were.
            if (!Assert(data?.Tile != null, "Parameter data or its Tile should not be null"))
            {
                return;
            }

            var e = data.CurrentElement.UiExtension?.ToObject<Extension>();
            // True only when the extension object exists and its is_lock flag is set; a missing
            // UiExtension counts as unlocked.
            var is_lock = e?.is_lock == true;

            // Four cases: an existing icon is shown or hidden to match, a missing one is created
            // only when the element is locked, and with neither an icon nor a lock nothing
            // happens. RaiseToTop keeps the badge above both backgrounds.
            if (lockIcon != null && is_lock)
            {
                lockIcon.Show();
                lockIcon.RaiseToTop();
            }
            else if (lockIcon != null && !is_lock)
            {
                lockIcon.Hide();
            }
            else if (lockIcon == null && is_lock)
            {
                lockIcon = new FSEdenImageView(GUIDef.ACCELERATOR_TILE_LOCK_ICON);
                lockIcon.ParentOrigin = Position.ParentOriginTopRight;
                lockIcon.PositionUsesPivotPoint = true;
                lockIcon.PivotPoint = Position.PivotPointTopRight;
                // Anchored by its top-right corner to the tile's top-right corner, then nudged 5
                // left and 3 down.
                lockIcon.Position2D = new Position2D(-5, 3);

                this.Add(lockIcon);
                lockIcon.RaiseToTop();
            }

            unfocusedBackground.SetImage(data.CurrentElement.UnfocusedIcon, data.Tile);
            focusedBackground.SetImage(data.CurrentElement.FocusedIcon, data.Tile);

            // The menu flag must be set before UpdateMenuVisibility and the focus replay, since
            // both read it.
            menuExists = data.HasMenuItem();
            UpdateMenuVisibility();

            // Replays the current focus state with a null tile, so ShowIndicator or HideIndicator
            // gets withAni false and jumps straight to its end pose.
            if (Focused)
            {
                Logger.Debug("Invoke OnFocused in BindData.");
                OnFocused(null, TtsPlayer.Mode.None);
            }
            else
            {
                Logger.Debug("Invoke OnUnfocused in BindData.");
                OnUnfocused(null, false);
            }
        }
        private void UpdateMenuVisibility()
        {
            // Resets the arrow to its hidden pose whatever the focus state; the focus replay in
            // BindData then raises it if the tile is focused.
            indicator.PositionY = 40f;
            indicator.Opacity = 0f;
            if (menuExists)
            {
                indicator.Show();
            }
            else
            {
                indicator.Hide();
            }
        }

        /// <summary>
        /// Shape of the element's UiExtension JSON as BindData reads it.
        /// </summary>
        class Extension
        {
            public bool dim { get; set; } = false;
            public bool is_lock { get; set; } = false;
        }
        public override void UnbindData()
        {
            if (lockIcon != null)
            {
                // The lock icon is disposed rather than hidden, so the next locked bind creates a
                // new one.
                DisposeAndErase(ref lockIcon);
            }
            // An empty path with a null tile clears both backgrounds.
            unfocusedBackground.SetImage(string.Empty, null);
            focusedBackground.SetImage(string.Empty, null);
            base.UnbindData();
        }
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
        {
            Logger.Debug($"AcceleratorImageView OnFocused {tile?.Tile?.ID}");
            base.OnFocused(tile, ttsMode, groupCount, groupTile);
            // Animates only when a real tile is passed; the replay in BindData passes null for an
            // immediate change.
            ShowIndicator(tile != null);
            focusedBackground.Show();
            unfocusedBackground.Hide();

            // The shadow is built on first focus and reused afterwards; a subclass returning false
            // from NeedOutLineShadow never gets one, so the Show below does nothing for it.
            if (NeedOutLineShadow())
            {
                if (itemOutlineShadow == null)
                {
                    itemOutlineShadow = new FSEdenImageView(GUIDef.LAUNCHER_TILE_SHADOW_F);
                    itemOutlineShadow.ParentOrigin = Position.PivotPointTopLeft;
                    itemOutlineShadow.PivotPoint = Position.PivotPointTopLeft;
                    itemOutlineShadow.WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
                    itemOutlineShadow.HeightResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
                    // The shadow is 18 wider and 40 taller than the tile and shifted back by half
                    // of each, (-9, -20), so it overhangs 9 on each side and 20 above and below.
                    itemOutlineShadow.SizeModeFactor = new Vector3(18f, 40f, 0f);
                    itemOutlineShadow.Position = new Position(-9f, -20f, 0f);
                    itemOutlineShadow.Border = new Rectangle(11, 11, 22, 22);

                    this.Add(itemOutlineShadow);
                }
            }

            itemOutlineShadow?.Show();
        }
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            Logger.Debug($"AcceleratorImageView OnUnfocused {tile?.Tile?.ID}, selected = {selected}");
            base.OnUnfocused(tile, selected);
            HideIndicator(tile != null);
            unfocusedBackground.Show();
            focusedBackground.Hide();
            itemOutlineShadow?.Hide();
        }
        /// <summary>
        /// Override point for subclasses that should not draw the focus shadow.
        /// </summary>
        protected virtual bool NeedOutLineShadow()
        {
            return true;
        }
        private void ShowIndicator(bool withAni)
        {
            // Without a menu the indicator is hidden, so there is nothing to move.
            if (!menuExists)
            {
                return;
            }

            // Clearing drops a running hide before the new targets are added.
            indicatorAnimation.Clear();
            if (withAni)
            {
                // The arrow rises from Y 40 to 0 while fading in.
                indicatorAnimation.AnimationToExtension(
                    indicator,
                    nameof(indicator.PositionY),
                    0f);
                indicatorAnimation.AnimationToExtension(
                    indicator,
                    nameof(indicator.Opacity),
                    1f);
                indicatorAnimation.Play();
            }
            else
            {
                indicator.PositionY = 0f;
                indicator.Opacity = 1f;
            }
        }

        private void HideIndicator(bool withAni)
        {
            if (!menuExists)
            {
                return;
            }

            indicatorAnimation.Clear();
            if (withAni)
            {
                // Reverse of ShowIndicator: back to Y 40 and transparent.
                indicatorAnimation.AnimationToExtension(
                    indicator,
                    nameof(indicator.PositionY),
                    40f);
                indicatorAnimation.AnimationToExtension(
                    indicator,
                    nameof(indicator.Opacity),
                    0f);
                indicatorAnimation.Play();
            }
            else
            {
                indicator.PositionY = 40f;
                indicator.Opacity = 0f;
            }
        }

        /// <summary>
        /// Returns (selected width, focused width) as plain ints, disposing both Size2D objects
        /// once their widths are copied.
        /// </summary>
        public static System.Tuple<int, int> GetMenuWidth(TileViewModel tile)
        {
            var selectedSize = GetSelectedSize(tile);
            var focusedSize = GetFocusedSize(tile);
            var selectedWidth = selectedSize.Width;
            var focusedWidth = focusedSize.Width;
            selectedSize.Dispose();
            selectedSize = null;
            focusedSize.Dispose();
            focusedSize = null;

            return new System.Tuple<int, int>(selectedWidth, focusedWidth);
        }

        public static Size2D GetUnfocusedSize(TileViewModel tile)
        {
            // The icon's own size is scaled to a height of 250; a missing size logs an error and
            // yields 0 × 0.
            var size = tile.UnfocusedIconSize;
            if (size != null)
            {
                return size.ScaleToHeight(UnfocusedHeight);
            }
            else
            {
                Error($"Could not get size for {tile.CurrentElement?.UnfocusedIcon}");
                return new Size2D(0, 0);
            }
        }

        public static Size2D GetFocusedSize(TileViewModel tile)
        {
            var size = tile.FocusedIconSize;
            if (size != null)
            {
                // Target height is (int)(250 × 1.28) = 320; a missing size logs an error and
                // yields 0 × 0.
                return size.ScaleToHeight((int)(UnfocusedHeight * FocusScaleRatio));
            }
            else
            {
                Error($"Could not get size for {tile.CurrentElement?.FocusedIcon}");
                return new Size2D(0, 0);
            }

        }
        public static Size2D GetSelectedSize(TileViewModel tile)
        {
            // The focused size is disposed once its height is read; for a 320-high focused size
            // the target height is 320 × 0.859 ≈ 275.
            using (var size = GetFocusedSize(tile))
            {
                return size.ScaleToHeight((int)(size.Height * SelectedScaleRatioBasedOnFocused));
            }
        }

    }
}
