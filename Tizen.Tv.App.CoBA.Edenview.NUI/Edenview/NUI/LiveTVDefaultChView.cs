/*
 * Shows a live-TV default channel tile built on the accelerator icon view. It makes both icons
 * 78×78 and lays a centred channel-name label over them. BindData reads the channel name and an
 * optional width from the element's UI extension JSON through LiveTVDefaultChExtension. It sets
 * the normal and focused background images before the base binding runs. On unfocus after a
 * selection, the focused background switches to the selected image. The static size helpers take
 * the width from the same extension, and the focused and selected sizes scale it by
 * FocusScaleRatio.
 */
using Tizen.Applications;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System;
using MultimediaSection = Tizen.Multimedia;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class LiveTVDefaultChView : AcceleratorIconView
    {
        /// <summary>
        /// Default unfocused size, used when the extension gives no positive width.
        /// </summary>
        private static readonly Size2D UnfocusedSize = new Size2D(GUIDef.LIVETV_DEFAULT_CH_WIDTH, UnfocusedHeight);
        private static readonly Size2D IconSize = new Size2D(78, 78);

        /// <summary>
        /// The property names match the JSON keys that ToObject reads, so they must keep their
        /// lowercase spelling.
        /// </summary>
        internal class LiveTVDefaultChExtension
        {
            public string channel_name { get; set; }
            public int width { get; set; }
        }
        protected TextLabel channelName;

        public LiveTVDefaultChView()
        {
            unfocusedIcon.Size2D = IconSize;
            focusedIcon.Size2D = IconSize;

            // The label is 80% of the parent's width and 50 high, centred at IconPosition.
            channelName = new TextLabel()
            {
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.Center,
                ParentOrigin = ParentOrigin.Center,

                SizeModeFactor = new Vector3(0.8f, 1, 1),
                WidthResizePolicy = ResizePolicyType.SizeRelativeToParent,
                SizeHeight = 50,

                Position = IconPosition,
            };
            channelName.TextColor = Color.White;
            channelName.FontFamily = GUIDef.FONT_FAMILY_QUAVILOR_ONE_UI_600;
            channelName.PointSize = GUIDef.FONT_SIZE_20;
            channelName.HorizontalAlignment = HorizontalAlignment.Center;
            channelName.VerticalAlignment = VerticalAlignment.Center;
            Add(channelName);
            channelName.RaiseToTop();
        }

        public override void DisposeItem()
        {
            DisposeAndErase(ref channelName);

            base.DisposeItem();
        }

        public override void BindData(TileViewModel tile)
        {
            // A missing extension or channel_name leaves the label empty, so no stale name from a
            // reused view remains.
            LiveTVDefaultChExtension ext = tile.CurrentElement.UiExtension?.ToObject<LiveTVDefaultChExtension>();
            channelName.Text = ext?.channel_name ?? string.Empty;

            // The background images are set before base.BindData runs.
            unfocusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_N, null);
            focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
            if(Focused)
            {
                focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
            }
            base.BindData(tile);
        }

        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
            base.OnFocused(tile, ttsMode, groupCount, groupTile, buttonText);
        }

        /// <summary>
        /// When the tile is left because it was selected, the focused background switches to the
        /// selected image. Only the tile is passed to the base call.
        /// </summary>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            if(selected)
            {
                focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_S, null);
            }
            base.OnUnfocused(tile);
        }

        /// <summary>
        /// A positive "width" in the extension replaces the default width; for example, 300 gives
        /// 300×UnfocusedHeight. A value of 0, a negative value or no extension falls back to
        /// UnfocusedSize.
        /// </summary>
        public new static Size2D GetUnfocusedSize(TileViewModel tile)
        {
            LiveTVDefaultChExtension ext = tile.CurrentElement.UiExtension?.ToObject<LiveTVDefaultChExtension>();
            int width = ext?.width ?? 0;
            if (width > 0)
                return new Size2D(width, UnfocusedHeight);
            return UnfocusedSize;
        }
        /// <summary>
        /// Each unfocused dimension is multiplied by FocusScaleRatio and truncated toward zero by
        /// the int cast.
        /// </summary>
        public new static Size2D GetFocusedSize(TileViewModel tile)
        {
            Size2D unfocusedSize = GetUnfocusedSize(tile);

            return new Size2D(
                (int)(unfocusedSize.Width * FocusScaleRatio),
                (int)(unfocusedSize.Height * FocusScaleRatio));
        }

        public new static Size2D GetSelectedSize(TileViewModel tile)
        {
            return LiveTVDefaultChView.GetFocusedSize(tile);
        }
    }
}
