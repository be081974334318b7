/*
 * Draws a launcher item as an icon on a fixed 137×137 background square, with a centred title
 * label near the bottom of the tile. BindData picks the icon size from an optional
 * "icon_downscale" flag in the element's UI extension JSON, then sets the background, the icon and
 * the title. The background doubles as the remind view, and the tile's unfocused, focused and
 * selected sizes are fixed constants that do not depend on the data.
 */
using Newtonsoft.Json.Linq;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class LauncherMovableView : TileView
    {
        private static readonly Size2D backgroundSize = new Size2D(137, 137);
        private static readonly Size2D IconSize = new Size2D(90, 90);
        /// <summary>
        /// Icon size used when the item asks for a downscaled icon.
        /// </summary>
        private static readonly Size2D SmallIconSize = new Size2D(54, 54);
        private static readonly Size2D TitleSize = new Size2D(214, 52);

        private EdenImageView background;
        private EdenImageView icon;
        private TextLabel title;

        public LauncherMovableView()
        {
            // Its centre lies on the tile's top edge, moved up 3.
            background = new EdenImageView()
            {
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.Center,
                ParentOrigin = ParentOrigin.TopCenter,
                PositionY = -3,
                Size2D = backgroundSize,
            };
            Add(background);

            icon = new EdenImageView()
            {
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.Center,
                ParentOrigin = ParentOrigin.Center,
                Size2D = IconSize
            };
            // A child of the background, so it stays centred on the background whatever its size.
            background.Add(icon);
            icon.RaiseToTop();

            // Centred 20 above the tile's bottom edge in a fixed 214×52 box, with text centred
            // both ways.
            title = new TextLabel()
            {
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.Center,
                ParentOrigin = ParentOrigin.BottomCenter,
                PositionY = -20,
                Size2D = TitleSize
            };
            title.BindStyle("R_BLACKTEXT_CALLOUT1", false);
            title.HorizontalAlignment = HorizontalAlignment.Center;
            title.VerticalAlignment = VerticalAlignment.Center;
            Add(title);
        }

        public override void DisposeItem()
        {
            DisposeAndErase<EdenImageView>(ref background);
            DisposeAndErase<EdenImageView>(ref icon);
            DisposeAndErase(ref title);
            base.DisposeItem();
        }

        public override void BindData(TileViewModel data)
        {
            base.BindData(data);

            // With null data the base binding still runs, but nothing here changes.
            if (data == null) return;

            TileElement tile = data.CurrentElement;

            // A null UiExtension makes the flag false, giving the 90-pixel icon.
            bool iconDownscale = tile.UiExtension?.Value<bool>("icon_downscale") ?? false;
            if (iconDownscale)
            {
                icon.Size2D = SmallIconSize;
            }
            else
            {
                icon.Size2D = IconSize;
            }

            // The background always uses the focused function-icon image, whether or not the tile
            // has focus.
            background.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
            icon.SetImage(tile.FocusedIcon, data.Tile);
            // A null title becomes an empty string.
            title.Text = tile.Title ?? string.Empty;
        }

        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            base.OnFocused(tile, ttsMode, groupCount, groupTile, null);
            
            title.StartAutoScroll();
        }

        /// <summary>
        /// The background square is returned as the remind view, in place of the whole tile.
        /// </summary>
        internal override View GetRemindView()
        {
            return background;
        }

        public new static Size2D GetUnfocusedSize()
        {
            return new Size2D(167, 94);
        }

        public new static Size2D GetFocusedSize()
        {
            return new Size2D(245, 138);
        }

        public new static Size2D GetSelectedSize()
        {
            // The selected size is the same as the focused size.
            return new Size2D(245, 138); // same as focused.
        }
    }

}
