/*
 * Shows a function icon tile on top of AcceleratorIconView. Outside theme mode it sets its own
 * background images for the normal, focused and selected states before handing control to the base
 * class. It also pins a title that has no subtitle at a fixed position. The static size helpers
 * take the width from the element's UI extension when that width is positive, and otherwise use a
 * default width; the focused size is that size scaled by the base focus ratio.
 */
using Newtonsoft.Json.Linq;
using Tizen.NUI;

using Tizen.TV.NUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class FunctionIconView : AcceleratorIconView
    {

        /// <summary>
        /// UnfocusedHeight is inherited from the base icon view.
        /// </summary>
        readonly static Size2D UnfocusedSize = new Size2D(GUIDef.FUNCTION_ICON_WIDTH, UnfocusedHeight);

        readonly static Position TitleSinglelinePosition = new Position(0, 73, 0);

        /// <summary>
        /// Target shape for the element's UiExtension JSON; only width is read.
        /// </summary>
        internal class FunctionIconExtension
        {
            public int width { get; set; }
        }
 
        public FunctionIconView()
        {
        }

        public override void BindData(TileViewModel tile)
        {

            // In theme mode the base class's backgrounds are left untouched.
            if (!GUIDef.IS_THEME_MODE)
            {
                unfocusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_N, null);
                focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
                if (Focused)
                {
                    focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
                }
            }


            base.BindData(tile);
        }

        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {

            if (!GUIDef.IS_THEME_MODE)
            {
                focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
            }

            base.OnFocused(tile, ttsMode, groupCount, groupTile, buttonText);
        }
       
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            // Being selected switches the focused background to the selected image, but base
            // always receives false for selected.
            if (selected)
            {
                if (!GUIDef.IS_THEME_MODE)
                {
                    focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_S, null);
                }
            }

            base.OnUnfocused(tile, false);
        }

        /// <summary>
        /// Only the single-line case is repositioned; the base is not called, so a title with a
        /// subtitle keeps its current position.
        /// </summary>
        protected override void UpdateTitlePosition(bool noSubtitle)
        {
            if (noSubtitle)
            {
                title.Position = TitleSinglelinePosition;
            }
        }

        /// <summary>
        /// Example: an extension width of 300 gives 300 by UnfocusedHeight; a missing, zero or
        /// negative width gives the default size.
        /// </summary>
        public static Size2D GetUnfocusedSize(TileViewModel tile)
        {
            var extension = tile.CurrentElement.UiExtension?.ToObject<FunctionIconExtension>();
            int width = extension?.width ?? 0;
            if (width > 0)
            {
                return new Size2D(width, UnfocusedHeight);
            }
            else
            {
                return UnfocusedSize;
            }
        }
        public static Size2D GetFocusedSize(TileViewModel tile)
        {
            Size2D unfocusedSize = GetUnfocusedSize(tile);
            // The int casts truncate, so fractional pixels from the scale ratio are dropped.
            return new Size2D((int)(unfocusedSize.Width * AcceleratorIconView.FocusScaleRatio),
                              (int)(unfocusedSize.Height * AcceleratorIconView.FocusScaleRatio));
        }
        public static Size2D GetSelectedSize(TileViewModel tile) => GetFocusedSize(tile);

    }
}
