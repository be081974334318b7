/*
 * Draws a fixed-size tile: a square background image with an icon centered on it, and a centered
 * title near the bottom. BindData loads the background from a fixed resource and the icon from the
 * element's focused icon. It shrinks the icon when the element's UI extension asks for
 * downscaling, unless the icon is one of two excluded resources. GetRemindView exposes the
 * background, and the static size methods hide the base ones with fixed sizes.
 */
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// A button view to present a preview image associated with an app
    /// </summary>
    internal class LauncherMovableView : TileView
    {
        /// <summary>
        /// The background is 137 square, the icon 90 square or 54 when downscaled, and the title
        /// box 214 by 52.
        /// </summary>
        private static readonly Size2D backgroundSize = new Size2D(137, 137);
        private static readonly Size2D IconSize = new Size2D(90, 90);
        private static readonly Size2D SmallIconSize = new Size2D(54, 54);
        private static readonly Size2D TitleSize = new Size2D(214, 52);
        private FSEdenImageView background;
        private FSEdenImageView icon;
        private FSTextLabel title;

        public LauncherMovableView() : base()
        {
            // The background is anchored at its center to the top center of the tile and raised 3
            // above that point.
            background = new FSEdenImageView
            {
                PositionUsesPivotPoint = true,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                ParentOrigin = Position.ParentOriginTopCenter,
                PositionY = -3,
                Size2D = backgroundSize,
            };
            Add(background);

            icon = new FSEdenImageView
            {
                PositionUsesPivotPoint = true,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                Size2D = IconSize,
            };
            background.Add(icon);
            icon.RaiseToTop();

            // The title's center sits 20 above the tile's bottom center.
            title = new FSTextLabel
            {
                PositionUsesPivotPoint = true,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                ParentOrigin = Position.ParentOriginBottomCenter,
                PositionY = -20,
                Size2D = TitleSize,
            };
            // The style is bound first, and the alignments set after it apply on top of the style.
            title.BindStyle("R_BLACKTEXT_CALLOUT1");
            title.HorizontalAlignment = HorizontalAlignment.Center;
            title.VerticalAlignment = VerticalAlignment.Center;
            Add(title);
        }

        /// <inheritdoc/>
        public override void DisposeItem()
        {
            TileView.DisposeAndErase(ref background);
            TileView.DisposeAndErase(ref icon);
            TileView.DisposeAndErase(ref title);
            base.DisposeItem();
        }

        /// <inheritdoc/>
        public override void BindData(TileViewModel data)
        {
            base.BindData(data);
            // With null data the method returns after the base bind, so the icon and title keep
            // their previous content.
            if (data == null)
            {
                return;
            }
            var element = data.CurrentElement;
            // A null UiExtension makes the comparison null, which is not == true, so downscale is
            // false.
            var downscale = element.UiExtension?.Value<bool>("icon_downscale") == true;
            if (downscale && element.FocusedIcon != GUIDef.R_ICON_CONVERGENCE_L_ACCESSORY
                && element.FocusedIcon != GUIDef.R_ICON_DEVICE_L_RVU)
            {
                // The size is set in both branches on every bind, so a size from an earlier
                // binding never carries over.
                icon.Size2D = SmallIconSize;
            }
            else
            {
                icon.Size2D = IconSize;
            }
            background.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
            icon.SetImage(element.FocusedIcon, data.Tile);
            // A null title is shown as empty text.
            title.Text = element.Title ?? string.Empty;
        }

        /// <inheritdoc/>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
        {
            base.OnFocused(tile, ttsMode, groupCount, groupTile);
            // Scrolling starts on focus; no unfocus override in this class stops it.
            title.StartAutoScroll();
        }

        /// <inheritdoc/>
        internal override View GetRemindView()
        {
            return background;
        }

        /// <summary>
        /// Get the view's unfocused size
        /// </summary>
        /// <returns></returns>
        public new static Size2D GetUnfocusedSize()
        {
            // The unfocused size is 167x94; the focused and selected sizes are both 245x138.
            return new Size2D(167, 94);
        }

        /// <summary>
        /// Get the view's focused size
        /// </summary>
        /// <returns></returns>
        public new static Size2D GetFocusedSize()
        {
            return new Size2D(245, 138);
        }

        /// <summary>
        /// Get the view's selected size
        /// </summary>
        /// <returns></returns>
        public new static Size2D GetSelectedSize()
        {
            return new Size2D(245, 138);
        }
    }
}
