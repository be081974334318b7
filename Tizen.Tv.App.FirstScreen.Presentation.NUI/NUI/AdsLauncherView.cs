/*
 * Shows an ad launcher tile on top of ContentItemView, with both base gradients hidden and a
 * right-aligned ad caption added to remindView. The caption text comes from displayText in the
 * element's UiExtension JSON. It is hidden while the tile is focused and comes back on unfocus
 * unless the tile is being selected.
 */
using static Tizen.Tv.App.FirstScreen.Common.Logger;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Constants;
using Newtonsoft.Json.Linq;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    using Tizen.Tv.App.FirstScreen.Common;

    internal class AdsLauncherView : ContentItemView
    {
        FSTextLabel title = null;
        public AdsLauncherView(LauncherView launcherView) : base(launcherView)
        {
            focusedGradient.Hide();
            unfocusedGradient.Hide();

            title = new FSTextLabel();
            title.PositionUsesPivotPoint = true;
            title.WidthResizePolicy = ResizePolicyType.FillToParent;
            title.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            // The label's top-right corner is pinned to remindView's bottom-right corner, so the
            // caption hangs just below it, aligned to its right edge.
            title.ParentOrigin = ParentOrigin.BottomRight;
            title.PivotPoint = PivotPoint.TopRight;
            title.Position = new Position(0f, 0f, 0f);
            title.HorizontalAlignment = HorizontalAlignment.End;
            title.VerticalAlignment = VerticalAlignment.Center;
            title.TextColor = GUIDef.TEXT_COLOR_AD;
            title.FontFamily = "QuavilorOneUI_600";
            title.PointSize = GUIDef.FONT_SIZE_16;
            remindView.Add(title);
        }

        public override void DisposeItem()
        {
            DisposeAndErase(ref title);

            base.DisposeItem();
        }

        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
        {
            base.OnFocused(tile, ttsMode, groupCount, groupTile);

            title.Hide();
        }

        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            base.OnUnfocused(tile, selected);

            // A selected tile keeps the caption hidden after losing focus.
            if (!selected)
            {
                title.Show();
            }
        }

        public override void BindData(TileViewModel data)
        {
            base.BindData(data);

            var element = data.CurrentElement;
            var ad = element.UiExtension?.ToObject<AdsLauncherExtension>();
            // A missing extension or missing displayText leaves the caption empty.
            title.Text = ad?.displayText ?? string.Empty;
        }

        internal class AdsLauncherExtension
        {
            public string displayText { get; set; }
        }
    }
}
