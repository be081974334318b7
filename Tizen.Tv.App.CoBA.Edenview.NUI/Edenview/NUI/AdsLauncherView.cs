/*
 * Renders an advertisement tile that shows a right-aligned caption beneath the reminder area while
 * the tile is not focused. The constructor raises the static TtsPlayer.isAds flag and DisposeItem
 * lowers it, so the flag follows the view's lifetime. BindData reads the caption from the
 * element's UiExtension JSON, and the focus handlers hide or show it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class AdsLauncherView : ContentItemView
    {
        private TextLabel title = null;

        public AdsLauncherView(LauncherView launcherView) : base(launcherView)
        {
            TtsPlayer.isAds = true;
            // Ad tiles draw neither gradient overlay, whatever their focus state.
            focusedGradient.Hide();
            unfocusedGradient.Hide();

            // A bottom-right origin with a top-right pivot hangs the label just below the right
            // edge of remindView.
            title = new TextLabel()
            {
                PositionUsesPivotPoint = true,
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.UseNaturalSize,
                ParentOrigin = Tizen.NUI.ParentOrigin.BottomRight,
                PivotPoint = Tizen.NUI.PivotPoint.TopRight,
                Position = new Tizen.NUI.Position(0, 0, 0)
            };
            title.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.End;
            title.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
            title.TextColor = GUIDef.TEXT_COLOR_AD;
            title.FontFamily = "QuavilorOneUI_600";
            title.PointSize = GUIDef.FONT_SIZE_16;
            remindView.Add(title);
        }

        public override void DisposeItem()
        {
            TtsPlayer.isAds = false;
            TileView.DisposeAndErase(ref title);
            base.DisposeItem();
        }

        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            base.OnFocused(tile, ttsMode, groupCount, groupTile);
            // The caption is hidden for as long as the tile holds focus.
            title.Hide();
        }

        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            base.OnUnfocused(tile, selected);
            // A tile that loses focus because it was selected keeps its caption hidden.
            if (!selected) {
                title.Show();
            }
        }

        public override void BindData(TileViewModel data)
        {
            base.BindData(data);
            var element = data.CurrentElement;
            // A null UiExtension stays null through the cast and the null-conditional call, which
            // leaves the caption empty. A JSON object without displayText also ends as empty text
            // through the null-coalescing fallback.
            var extension = (JToken)element.UiExtension;
            AdsLauncherExtension ext = extension?.ToObject<AdsLauncherExtension>();
            title.Text = ext?.displayText ?? string.Empty;
        }
        internal class AdsLauncherExtension
        {
            public string displayText { get; set; }
        }
    }
}
