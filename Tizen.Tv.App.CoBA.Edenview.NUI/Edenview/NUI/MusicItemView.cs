/*
 * Draws a music item as a white card holding a cover image, a small source icon and a one-line
 * title, sized from an aspect ratio in the item's UI extension. PrepareSizeForRatioIfNeeded writes
 * icon sizes into the view model when they are missing. The static size getters and BindData read
 * those sizes back, so whichever runs first fixes the width for the others. The outline shadow is
 * created on first focus and then shown or hidden with focus.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class MusicItemView : TileView
    {
        /// <summary>
        /// Card height while unfocused; the cover is 190 px tall and the title row sits below it at
        /// 220.
        /// </summary>
        private static readonly int UnfocusedHeight = 250;
        /// <summary>
        /// Adds the source icon URL and a ratio string in width:height form, such as 16:9, to the
        /// web app extension fields.
        /// </summary>
        internal class Extension : WebAppImageView.WebAppExtension
        {
            public string source_icon_url { get; set; }
            public string ratio { get; set; }
        }

        private EdenImageView image = null;
        private EdenImageView sourceIcon = null;
        private TextLabel title = null;
        private EdenImageView itemOutlineShadow = null;

        /// <summary>
        /// The focused card is 28 percent larger than the unfocused one, and the selected card is
        /// 10 percent larger.
        /// </summary>
        protected static readonly float FocusScaleRatio = 1.28f;
        protected static readonly float SelectedScaleRatio = 1.1f;


        public MusicItemView() : base()
        {

            BackgroundColor = Color.White;

            image = new EdenImageView();
            image.Size2D = new Size2D(190, 190);
            Add(image);

            title = new TextLabel();
            title.Position = new Position(60f, 220f, 0f);
            title.FontFamily = "QuavilorOne 400";
            title.SizeWidth = 120;
            title.PointSize = GUIDef.FONT_SIZE_26;
            title.PivotPoint = Position.PivotPointCenterLeft;
            title.PositionUsesPivotPoint = true;
            // FinishLoop lets the current scroll pass complete when OnUnfocused calls
            // StopAutoScroll.
            title.AutoScrollStopMode = AutoScrollStopMode.FinishLoop;
            Add(title);

            sourceIcon = new EdenImageView();
            sourceIcon.Position = new Position(30f, 220f, 0f);
            sourceIcon.Size2D = new Size2D(38, 38);
            sourceIcon.PivotPoint = PivotPoint.Center;
            sourceIcon.PositionUsesPivotPoint = true;
            Add(sourceIcon);
        }

        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            base.OnFocused(tile, ttsMode, groupCount, groupTile);

            // Built lazily on first focus and then reused. The size factor makes it 18 by 40 px
            // larger than the card, and the position shifts it back by half, so it extends 9 px
            // past each side and 20 px past the top and bottom.
            if (itemOutlineShadow == null)
            {
                itemOutlineShadow = new EdenImageView(GUIDef.LAUNCHER_TILE_SHADOW_F);
                itemOutlineShadow.ParentOrigin = Position.PivotPointTopLeft;
                itemOutlineShadow.PivotPoint = Position.PivotPointTopLeft;
                itemOutlineShadow.WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
                itemOutlineShadow.HeightResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
                itemOutlineShadow.SizeModeFactor = new Vector3(18, 40, 0);
                itemOutlineShadow.Position = new Position(-9, -20, 0);
                itemOutlineShadow.Border = new Rectangle(11, 11, 22, 22);
                Add(itemOutlineShadow);
            }
            itemOutlineShadow?.Show();

            title.StartAutoScroll();
        }

        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            base.OnUnfocused(tile, false);
            itemOutlineShadow?.Hide();
            title.StopAutoScroll();
        }

        public override void BindData(TileViewModel data)
        {
            base.BindData(data);
            // Like PrepareSizeForRatioIfNeeded, this yields null if UiExtension is null.
            var ext = data.CurrentElement.UiExtension?.ToObject<Extension>();
            // Ensures UnfocusedIconSize is filled before its width is read below.
            PrepareSizeForRatioIfNeeded(data);

            int width = data.UnfocusedIconSize.Width;

            image.SetImage(data.CurrentElement.UnfocusedIcon, data.Tile);
            image.SizeWidth = width;

            title.Text = data.CurrentElement.Title;
            // Leaves 70 px for the source icon; a 190 px wide cover gives the same 120 px title
            // width the constructor sets.
            title.SizeWidth = width - 70;

            // Entries without a source icon URL get an empty image path.
            sourceIcon.SetImage(ext?.source_icon_url ?? string.Empty, data.Tile);
        }

        public override void UnbindData()
        {
            image.SetImage(string.Empty, null);
            sourceIcon.SetImage(string.Empty, null);
            base.UnbindData();
        }

        public override void DisposeItem()
        {
            DisposeAndErase(ref image);
            DisposeAndErase(ref sourceIcon);
            DisposeAndErase(ref title);
            // The shadow exists only if the view has been focused at least once.
            if (itemOutlineShadow != null)
            {
                DisposeAndErase(ref itemOutlineShadow);
            }
            base.DisposeItem();
        }

        public static Size2D GetUnfocusedSize(TileViewModel data)
        {
            PrepareSizeForRatioIfNeeded(data);

            var size = data.UnfocusedIconSize;

            // The width follows the ratio, but the height is always the fixed card height.
            return new Size2D(size.Width, UnfocusedHeight);
        }

        public static Size2D GetFocusedSize(TileViewModel data)
        {
            PrepareSizeForRatioIfNeeded(data);

            var size = data.FocusedIconSize;

            // Worked example for ratio 16:9: width 337 becomes (int)(337 * 1.28) = 431, and height
            // 250 becomes 320.
            return new Size2D((int)(size.Width * FocusScaleRatio), (int)(UnfocusedHeight * FocusScaleRatio));
        }

        public static Size2D GetSelectedSize(TileViewModel data)
        {
            // Disposes the intermediate size; for ratio 16:9 the result is 370 by 275.
            using (var unfocusedSize = GetUnfocusedSize(data))
            {
                return new Size2D((int)(unfocusedSize.Width * SelectedScaleRatio), (int)(unfocusedSize.Height * SelectedScaleRatio));
            }
        }

        private static void PrepareSizeForRatioIfNeeded(TileViewModel data)
        {
            // Sizes already set on the view model are kept, so while both are set the ratio is not
            // read again.
            if(data.IsFocusedSizeSet() && data.IsUnfocusedSizeSet())
            {
                return;
            }

            var ext = data.CurrentElement.UiExtension?.ToObject<Extension>();
            var (ratioWidth, ratioHeight) = ParseRatio(ext?.ratio);

            var height = 190;
            // Integer math: ratio 16:9 gives 190 * 16 / 9 = 337, and a missing ratio gives a 190
            // by 190 square. Both sizes get the same value, and the focus scaling is done later in
            // GetFocusedSize.
            var width = height * ratioWidth / ratioHeight;

            data.UnfocusedIconSize = new Size2D(width, height);
            data.FocusedIconSize = new Size2D(width, height);
        }

        /// <summary>
        /// Splits on the colon and falls back to 1 for any part that is missing or not an integer,
        /// so "16" alone yields (16, 1) and "wide" yields (1, 1).
        /// </summary>
        private static (int width, int height) ParseRatio(string ratio)
        {
            if (ratio is null)
            {
                return (1, 1);
            }

            var buff = ratio.Split(':');

            if (!int.TryParse(buff.ElementAtOrDefault(0), out var width))
            {
                width = 1;
            }

            if (!int.TryParse(buff.ElementAtOrDefault(1), out var height))
            {
                height = 1;
            }

            return (width, height);
        }
    }
}
