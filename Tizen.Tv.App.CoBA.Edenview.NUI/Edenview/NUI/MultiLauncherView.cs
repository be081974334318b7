/*
 * Draws one focused tile that stands for a group of tiles: a background sized to the group, a
 * caption with the tile count, and one overlapping icon per tile, each on a square backdrop.
 * BindData sizes the background through GetFocusedSize, rebuilds the icon views through
 * ResetChildCount to match the count, then places and fills them. The icons and iconBackgrounds
 * lists run in parallel, with index i of one sitting inside index i of the other, and DisposeList
 * empties both together.
 */
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class MultiLauncherView : TileView
    {
        /// <summary>
        /// Parallel to iconBackgrounds, because icons[i] is a child of iconBackgrounds[i]; both
        /// lists are rebuilt on each group bind.
        /// </summary>
        private List<EdenImageView> icons = new List<EdenImageView>();
        private List<EdenImageView> iconBackgrounds = new List<EdenImageView>();
        private EdenImageView background = null;
        private TextLabel title = null;
        /// <summary>
        /// Backdrop squares are 138 px wide, and each one starts 79 px right of the previous one,
        /// so neighbors overlap by 59 px.
        /// </summary>
        private static readonly Size2D iconBackGroundSize = new Size2D(138, 138);
        private static readonly Size2D iconSize = new Size2D(90, 90);
        private static readonly Size2D titleSize = new Size2D(214, 52);
        private static readonly int overlapImageSize = 79;

        public MultiLauncherView() : base()
        {
            // The background's center sits 3 px above the tile's top edge, and the caption's
            // center sits 20 px above the bottom edge.
            background = new EdenImageView();
            background.PivotPoint = PivotPoint.Center;
            background.ParentOrigin = ParentOrigin.TopCenter;
            background.PositionY = -3.0f;
            background.PositionUsesPivotPoint = true;
            Add(background);
            title = new TextLabel();
            title.PositionUsesPivotPoint = true;
            title.PivotPoint = PivotPoint.Center;
            title.ParentOrigin = ParentOrigin.BottomCenter;
            title.PositionY = -20f;
            title.Size2D = titleSize;
            title.BindStyle("R_BLACKTEXT_CALLOUT1");
            title.HorizontalAlignment = HorizontalAlignment.Center;
            title.VerticalAlignment = VerticalAlignment.Center;
            Add(title);
        }

        public override void BindData(TileViewModel data)
        {
            base.BindData(data);
            var multiTileView = data as MultiTileViewModel;
            // Data that is not a group returns before the icons and caption are rebuilt, so their
            // previous content stays.
            if (multiTileView == null)
            {
                FSLogger.Error($"MultiTileViewModel is null");
                return;
            }

            var tiles = multiTileView.Tiles;

            Size2D focusedSize = GetFocusedSize(data);
            background.SizeHeight = focusedSize.Height;
            background.SizeWidth = focusedSize.Width;

            // The localized format string receives the number of tiles in the group.
            var dynamicDescription = string.Format(ResourceTts.Text(ResourceTts.TextType.Multiview_NofselectedCnt_135), tiles.Count);
            title.Text = dynamicDescription;

            ResetChildCount(tiles.Count);
            // Offset that centers the icon row in the background. Worked example with 3 tiles:
            // background width 138 + 2 * 99 = 336, row width 138 + 2 * 79 = 296, so left = 20.
            var left = (focusedSize.Width - (iconBackGroundSize.Width + (tiles.Count - 1) * overlapImageSize)) / 2;
            for (int i = 0; i < tiles.Count; i++)
            {
                iconBackgrounds[i].SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
                icons[i].SetImage(tiles[i].CurrentElement.FocusedIcon, tiles[i]);
                // Later icons are more opaque: with 3 tiles the opacity runs 0.6, 0.8, 1.0, so the
                // last icon is fully visible.
                iconBackgrounds[i].Opacity = 1.0f - ((tiles.Count - i - 1) * 0.2f);
                // Each backdrop's pivot is its center and its origin is the background's left
                // edge, so half its width is added; with 3 tiles the centers land at 89, 168 and
                // 247.
                iconBackgrounds[i].PositionX = (iconBackgrounds[i].SizeWidth / 2) + (i * overlapImageSize) + left;
                background.Add(iconBackgrounds[i]);
                FSLogger.Debug($"MultiLauncherView.BindData FocusedIcon = {tiles[i].CurrentElement.FocusedIcon}, Opacity = {iconBackgrounds[i].Opacity}, PositionX = {iconBackgrounds[i].PositionX}");
            }

            // Each GetFocusedSize call returns a new Size2D, which this method owns and disposes
            // once the layout is done.
            focusedSize.Dispose();
            focusedSize = null;

            FSLogger.Debug($"MultiLauncherView.BindData tiles.Count = {tiles.Count}, title.Text = {dynamicDescription}");
        }

        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            base.OnFocused(tile, ttsMode, groupCount, groupTile);
            title.StartAutoScroll();
        }


        /// <summary>
        /// Detaches and disposes every icon and backdrop, then empties both lists. The locals are
        /// needed because DisposeAndErase takes a ref and a foreach variable cannot be passed by
        /// ref.
        /// </summary>
        private void DisposeList()
        {
            foreach (var imageView in icons)
            {
                EdenImageView iconView = imageView;
                iconView.Unparent();
                DisposeAndErase(ref iconView);
            }

            icons.Clear();

            foreach (var imageView in iconBackgrounds)
            {
                EdenImageView iconBackGround = imageView;
                iconBackGround.Unparent();
                DisposeAndErase(ref iconBackGround);
            }

            iconBackgrounds.Clear();
        }

        /// <summary>
        /// Builds count fresh backdrop and icon pairs that are not yet attached to the tile;
        /// BindData adds each backdrop to the background. A count of zero leaves both lists empty.
        /// </summary>
        private void ResetChildCount(int count)
        {
            DisposeList();

            for (int i = 0; i < count; i++)
            {
                // This local shadows the background field; it is one backdrop, not the tile
                // background.
                EdenImageView background = new EdenImageView();
                background.Size2D = iconBackGroundSize;
                background.ParentOrigin = ParentOrigin.CenterLeft;
                background.PivotPoint = ParentOrigin.Center;
                background.PositionUsesPivotPoint = true;
                iconBackgrounds.Add(background);

                EdenImageView loadingImage = new EdenImageView();
                loadingImage.Size2D = iconSize;
                loadingImage.PositionUsesPivotPoint = true;
                loadingImage.PivotPoint = PivotPoint.Center;
                loadingImage.ParentOrigin = ParentOrigin.Center;
                icons.Add(loadingImage);

                background.Add(loadingImage);
            }
        }

        public override void DisposeItem()
        {
            DisposeList();
            DisposeAndErase(ref background);
            DisposeAndErase(ref title);
            base.DisposeItem();
        }

        public static Size2D GetUnfocusedSize(TileViewModel tile)
        {
            return new Size2D(167, 94);
        }

        /// <summary>
        /// Width grows 99 px per extra tile, the 79 px step plus 20 px, which leaves 10 px per
        /// extra tile on each side of the icon row. Data that is not a group gets a fixed 245 by
        /// 138.
        /// </summary>
        public static Size2D GetFocusedSize(TileViewModel tile)
        {
            var multiTileView = tile as MultiTileViewModel;
            if (multiTileView == null)
            {
                FSLogger.Error($"MultiTileViewModel is null");
                return new Size2D(245, 138);
            }

            var tiles = multiTileView.Tiles;

            return new Size2D(iconBackGroundSize.Width + ((tiles.Count - 1) * (overlapImageSize + 20)), iconBackGroundSize.Height);
        }

        public static Size2D GetSelectedSize(TileViewModel tile)
        {
            return new Size2D(209, 118);
        }

        internal override View GetRemindView()
        {
            return background;
        }
    }
}
