/*
 * Draws an accelerator tile as two overlapping full-size background images, one shown while
 * focused and one while unfocused. It can also show a lock badge, an outline shadow created on
 * first focus and, in develop mode, size labels. BindData reads the element's UI extension to
 * decide on the lock badge and loads both images. It then replays OnFocused or OnUnfocused so the
 * visible background matches the current focus. UnbindData empties the images and drops the badge,
 * and DisposeItem releases every child. The static size helpers turn the model's icon sizes into
 * unfocused, focused and selected sizes, and also set the tile's NoImage flag.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common;
using static Tizen.Tv.App.CoBA.Edenview.NUI.TileView;


namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class AcceleratorImageView : AcceleratorIndicatorView
    {
        /// <summary>
        /// Unfocused tile height in pixels; GetFocusedSize derives the focused height from it as
        /// (int)(250 × 1.28) = 320.
        /// </summary>
        protected static readonly int UnfocusedHeight = 250;

        protected static readonly float SelectedScaleRatio = 1.1f;
        /// <summary>
        /// Selected scale relative to the focused size: 1.1 / 1.28 ≈ 0.86. Applied to a focused
        /// height of 320 it gives about 275, which is 1.1 × 250.
        /// </summary>
        protected static readonly float SelectedScaleRatioBasedOnFocused = AcceleratorImageView.SelectedScaleRatio / AcceleratorIndicatorView.FocusScaleRatio;

        private EdenImageView unfocusedBackground = null;
        private EdenImageView focusedBackground = null;
        /// <summary>
        /// Created on the first focus only when NeedOutLineShadow allows it, then kept and shown or
        /// hidden with focus.
        /// </summary>
        private EdenImageView itemOutlineShadow = null;

        /// <summary>
        /// Exists only while the bound element is marked locked; BindData creates it and UnbindData
        /// disposes it.
        /// </summary>
        private EdenImageView lockIcon = null;

        /// <summary>
        /// Develop-mode labels with image dimensions and file size, created on demand by
        /// ShowImageViewSize.
        /// </summary>
        TextLabel unfocusedImageSizeText = null;
        TextLabel focusedImageSizeText = null;

        /// <summary>
        /// Target type for ToObject on the element's UiExtension JSON; is_lock drives the lock
        /// badge in BindData.
        /// </summary>
        public class AcceleratorImageExtension
        {
            public bool dim { get; set; } = false;
            public bool is_lock { get; set; } = false;
        }

        /// <summary>
        /// Both backgrounds fill the view from its top-left corner and overlap exactly. The focused
        /// one starts hidden, so the unfocused look is the default before any focus event.
        /// </summary>
        public AcceleratorImageView()
        {
            using (new CheckTime("CT:AcceleratorImageView"))
            {
                unfocusedBackground = new EdenImageView();
                unfocusedBackground.PositionUsesPivotPoint = true;
                unfocusedBackground.PivotPoint = PivotPoint.TopLeft;
                unfocusedBackground.WidthResizePolicy = ResizePolicyType.FillToParent;
                unfocusedBackground.HeightResizePolicy = ResizePolicyType.FillToParent;
                this.Add(unfocusedBackground);

                focusedBackground = new EdenImageView();
                focusedBackground.PositionUsesPivotPoint = true;
                focusedBackground.PivotPoint = PivotPoint.TopLeft;
                focusedBackground.WidthResizePolicy = ResizePolicyType.FillToParent;
                focusedBackground.HeightResizePolicy = ResizePolicyType.FillToParent;
                this.Add(focusedBackground);
                focusedBackground.Hide();
            }
        }

        /// <summary>
        /// Children are released before base.DisposeItem; the null checks cover a lock icon or
        /// shadow that was never created.
        /// </summary>
        public override void DisposeItem()
        {
            using (new CheckTime("CT:Dispose"))
            {
                TileView.DisposeAndErase(ref unfocusedBackground);
                TileView.DisposeAndErase(ref focusedBackground);

                TileView.DisposeAndErase(ref focusedImageSizeText);
                TileView.DisposeAndErase(ref unfocusedImageSizeText);

                if (lockIcon != null)
                {
                    TileView.DisposeAndErase(ref lockIcon);
                }

                if (itemOutlineShadow != null)
                {
                    TileView.DisposeAndErase(ref itemOutlineShadow);
                }
                base.DisposeItem();
            }
        }

        /// <summary>
        /// base.BindData runs first, even for a null model, so the base class sees every bind
        /// before this class adds its own parts.
        /// </summary>
        public override void BindData(TileViewModel data)
        {
            FSLogger.Debug("BindDate " + (data?.Tile?.ID));

            base.BindData(data);

            // Without a tile there is nothing to draw; the error is logged rather than thrown, and
            // the previous images stay as they were.
            if (data?.Tile == null)
            {
                FSLogger.Exception(new Exception("Param Value can not be empty!"));
                return;
            }
            // A missing extension counts as not locked.
            var acceleratorExtension = data.CurrentElement.UiExtension?.ToObject<AcceleratorImageExtension>();
            var showIcon = acceleratorExtension != null && acceleratorExtension.is_lock;

            // Three cases keep at most one badge: show and raise the existing one, hide it, or
            // create it on first need. RaiseToTop keeps it above the background images.
            if (this.lockIcon != null && showIcon)
            {
                this.lockIcon.Show();
                this.lockIcon.RaiseToTop();
            }
            else if (this.lockIcon != null && !showIcon)
            {
                this.lockIcon.Hide();
            }
            else if (this.lockIcon == null && showIcon)
            {
                // Anchored at the tile's top-right corner and moved 5 px left and 3 px down.
                this.lockIcon = new EdenImageView(GUIDef.ACCELERATOR_TILE_LOCK_ICON);
                this.lockIcon.ParentOrigin = ParentOrigin.TopRight;
                this.lockIcon.PositionUsesPivotPoint = true;
                this.lockIcon.PivotPoint = PivotPoint.TopRight;
                this.lockIcon.Position2D = new Position2D(-5, 3);
                this.Add(this.lockIcon);
                this.lockIcon.RaiseToTop();
            }

            unfocusedBackground.SetImage(data.CurrentElement.UnfocusedIcon, data.Tile);
            focusedBackground.SetImage(data.CurrentElement.FocusedIcon, data.Tile);

            if (FSSystemProperty.IsDevelopMode && GUIDef.SHOW_IMAGE_SIZE_FLAG)
            {
                ShowImageViewSize(data);
            }

            // Replaying the focus handlers with a null model re-applies which background and
            // shadow are visible for the newly bound data.
            if (Focused)
            {
                FSLogger.Debug("Invoke OnFocused in BindData.");
                OnFocused(null);
            }
            else
            {
                FSLogger.Debug("Invoke OnUnfocused in BindData.");
                OnUnfocused(null);
            }
        }

        /// <summary>
        /// Each label is created once and attached inside its background, so it shows and hides
        /// with that background. The text reads for example "[320X180] 1.5 KB"; a missing icon size
        /// leaves the numbers blank.
        /// </summary>
        private void ShowImageViewSize(TileViewModel data)
        {
            if (focusedImageSizeText == null)
            {
                focusedImageSizeText = new TextLabel("[0X0]");
                focusedImageSizeText.TextColor = Color.Yellow;
                focusedImageSizeText.PixelSize = 20f;
                focusedBackground.Add(focusedImageSizeText);
            }

            if (unfocusedImageSizeText == null)
            {
                unfocusedImageSizeText = new TextLabel("[0X0]");
                unfocusedImageSizeText.TextColor = Color.Yellow;
                unfocusedImageSizeText.PixelSize = 20f;
                unfocusedBackground.Add(unfocusedImageSizeText);
            }

            FileInfo unfocusedIcon = new FileInfo(data.CurrentElement?.UnfocusedIcon);
            FileInfo focusedIcon = new FileInfo(data.CurrentElement?.FocusedIcon);

            focusedImageSizeText.Text = string.Format("[{0}X{1}] {2}", data.FocusedIconSize?.Width, data.FocusedIconSize?.Height, GetFileSize(focusedIcon?.Length ?? 0));
            unfocusedImageSizeText.Text = string.Format("[{0}X{1}] {2}", data.UnfocusedIconSize?.Width, data.UnfocusedIconSize?.Height, GetFileSize(unfocusedIcon?.Length ?? 0));
        }

        /// <summary>
        /// Picks the largest binary unit the count reaches, with at most two decimals. For example,
        /// 1536 gives "1.5 KB", 3 × 1048576 gives "3 MB", and 500 gives "500 Bytes". Zero or a
        /// negative count stays "0 Bytes".
        /// </summary>
        private string GetFileSize(long byteCount)
        {
            String size = "0 Bytes";
            if (byteCount >= 1073741824.0)
                size = String.Format("{0:##.##}", byteCount / 1073741824.0) + " GB";
            else if (byteCount >= 1048576.0)
                size = String.Format("{0:##.##}", byteCount / 1048576.0) + " MB";
            else if (byteCount >= 1024.0)
                size = String.Format("{0:##.##}", byteCount / 1024.0) + " KB";
            else if (byteCount > 0 && byteCount < 1024.0)
                size = byteCount.ToString() + " Bytes";

            return size;
        }

        /// <summary>
        /// The lock badge is destroyed, not just hidden, so the next BindData recreates it only if
        /// needed. The backgrounds are kept and emptied for reuse.
        /// </summary>
        public override void UnbindData()
        {
            if (this.lockIcon != null)
            {
                TileView.DisposeAndErase(ref this.lockIcon);
            }
            unfocusedBackground.SetImage(string.Empty, null);
            focusedBackground.SetImage(string.Empty, null);

            base.UnbindData();
        }

        /// <summary>
        /// Swaps to the focused background. The shadow is built once and sized to the parent plus
        /// 18 px in width and 40 px in height. It is shifted by half of that (-9, -20), so it
        /// extends equally on opposite sides.
        /// </summary>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode = TtsPlayer.Mode.None, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            FSLogger.Debug("AcceleratorImageView OnFocused " + (tile?.Tile?.ID));
            base.OnFocused(tile, ttsMode, groupCount, groupTile);
            focusedBackground.Show();
            unfocusedBackground.Hide();
            if (NeedOutLineShadow() && itemOutlineShadow == null)
            {
                itemOutlineShadow = new EdenImageView(GUIDef.LAUNCHER_TILE_SHADOW_F);
                itemOutlineShadow.ParentOrigin = ParentOrigin.TopLeft;
                itemOutlineShadow.PivotPoint = PivotPoint.TopLeft;
                itemOutlineShadow.WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
                itemOutlineShadow.HeightResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
                itemOutlineShadow.SizeModeFactor = new Vector3(18, 40, 0);
                itemOutlineShadow.Position = new Position(-9, -20, 0);
                itemOutlineShadow.Border = new Rectangle(11, 11, 22, 22);
                this.Add(itemOutlineShadow);
            }
            itemOutlineShadow?.Show();
        }

        /// <summary>
        /// Reverses OnFocused; the shadow is only hidden, so the next focus reuses it.
        /// </summary>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            FSLogger.Debug($"AcceleratorImageView OnUnfocused {tile?.Tile?.ID}, selected = {selected}");
            base.OnUnfocused(tile, selected);
            unfocusedBackground.Show();
            focusedBackground.Hide();
            itemOutlineShadow?.Hide();
        }

        /// <summary>
        /// A subclass that returns false gets focused tiles without the outline shadow.
        /// </summary>
        protected virtual bool NeedOutLineShadow()
        {
            return true;
        }

        /// <summary>
        /// Returns (selected width, focused width). The widths are copied out as ints before the
        /// temporary Size2D objects are disposed. Each helper call can also update
        /// tile.Tile.NoImage and log errors.
        /// </summary>
        public static Tuple<int, int> GetMenuWidth(TileViewModel tile)
        {
            var selectedSize = AcceleratorImageView.GetSelectedSize(tile);
            var focusedSize = AcceleratorImageView.GetFocusedSize(tile);

            var selectedWidth = selectedSize.Width;
            var focusedWidth = focusedSize.Width;

            selectedSize.Dispose();
            selectedSize = null;

            focusedSize.Dispose();
            focusedSize = null;

            return new Tuple<int, int>(selectedWidth, focusedWidth);
        }

        /// <summary>
        /// Requires a non-null tile and tile.Tile. With a known icon size it clears NoImage and
        /// scales the size to height 250. Without one it sets NoImage only when the download
        /// failed, logs the error and returns 0 × 0.
        /// </summary>
        public static Size2D GetUnfocusedSize(TileViewModel tile)
        {
            var size = tile.UnfocusedIconSize;
            if (size != null)
            {
                tile.Tile.NoImage = false;
                return size.ScaleToHeight(AcceleratorImageView.UnfocusedHeight);
            }
            else
            {
                if (tile.CurrentElement?.FailtoDownImage ?? false)
                {
                    tile.Tile.NoImage = true;
                    FSLogger.Error($"Set tile.Tile.NoImage = {tile.Tile.NoImage}");
                }

                FSLogger.Error("Could not get size for " + tile.CurrentElement?.UnfocusedIcon);
                return new Size2D(0, 0);
            }
        }

        /// <summary>
        /// Same rules as GetUnfocusedSize, but scaled to height (int)(250 × 1.28) = 320.
        /// </summary>
        public static Size2D GetFocusedSize(TileViewModel tile)
        {
            var size = tile.FocusedIconSize;
            if (size != null)
            {
                tile.Tile.NoImage = false;
                return size.ScaleToHeight((int)(AcceleratorImageView.UnfocusedHeight * AcceleratorIndicatorView.FocusScaleRatio));
            }
            else
            {
                if (tile.CurrentElement?.FailtoDownImage ?? false)
                {
                    tile.Tile.NoImage = true;
                    FSLogger.Error($"Set tile.Tile.NoImage = {tile.Tile.NoImage}");
                }

                FSLogger.Error("Could not get size for " + tile.CurrentElement?.FocusedIcon);
                return new Size2D(0, 0);
            }
        }

        /// <summary>
        /// Builds on the focused size: a focused height of 320 gives a height of about 275. The
        /// intermediate focused Size2D is disposed by the using block, and a 0 × 0 focused size
        /// stays 0 high.
        /// </summary>
        public static Size2D GetSelectedSize(TileViewModel tile)
        {
            using (var size = AcceleratorImageView.GetFocusedSize(tile))
                // Selected image is 1.1 bigger than Focus image.
                return size.ScaleToHeight((int)(size.Height * AcceleratorImageView.SelectedScaleRatioBasedOnFocused));
        }
    }
}
