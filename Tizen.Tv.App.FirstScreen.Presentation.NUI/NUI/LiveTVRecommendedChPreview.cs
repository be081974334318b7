/*
 * Adds a progress bar and DVR-specific title handling to the base advanced image tile, driven by
 * string flags in the element's UI extension. BindData computes a percentage from the from,
 * current and until values when is_progress is "1", and treats is_playable "1" as DVR content. For
 * DVR content, the title and subtitle texts are swapped when a subtitle exists, and the title
 * stays visible while the subtitle is hidden until focus. NeedDealWithTitle reports the inverse of
 * the DVR flag to the base.
 */
using Newtonsoft.Json;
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
    internal class LiveTVRecommendedChPreview : AdvancedImageView
    {
        private FSProgressBar progressBar;
        private bool IsDVRContents = false;

        public LiveTVRecommendedChPreview() : base()
        {
            // The bar is 5 high, its bottom center is 12 above the tile's bottom, it is 36
            // narrower than its parent, and its range is 0 to 100. It lives in the base's
            // focusedLayer.
            progressBar = new FSProgressBar("C_ProgressBar_White")
            {
                PositionUsesPivotPoint = true,
                PivotPoint = Position.PivotPointBottomCenter,
                ParentOrigin = Position.ParentOriginBottomCenter,
                SizeHeight = 5,
                PositionY = -12,
                SizeModeFactor = new Vector3(-36, 0, 0),
                WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent,
                BackgroundColor = new Color(1, 1, 1, 0.3f),
                ProgressColor = Color.White,
                MinValue = 0,
                MaxValue = 100,
            };
            focusedLayer.Add(progressBar);
            progressBar.RaiseToTop();
        }

        /// <inheritdoc/>
        public override void DisposeItem()
        {
            TileView.DisposeAndErase(ref progressBar);
            base.DisposeItem();
        }

        /// <inheritdoc/>
        public override void BindData(TileViewModel tile)
        {
            var extension = tile.CurrentElement.UiExtension?.ToObject<Extension>();
            uint progress = 0;
            if (extension?.is_progress == "1")
            {
                // All three values are parsed as unsigned integers from their string fields.
                var from = uint.Parse(extension.display_from);
                var current = uint.Parse(extension.display_current);
                var until = uint.Parse(extension.display_until);
                // from 100, current 130 and until 200 give (30*1.0)/100*100 = 30; the cast
                // truncates any fraction.
                progress = (uint)(((current - from) * 1.0) / (until - from) * 100);

                // An in-range value sets and shows the bar; any other value hides it.
                if (progress >= 0 && progress <= 100)
                {
                    progressBar.CurrentValue = progress;
                    progressBar.Show();
                    Common.Logger.Debug($"Show progress for from-current-until = {extension.display_from}-{extension.display_current}-{extension.display_until}, {progress}%");
                }
                else
                {
                    progressBar.Hide();
                    Common.Logger.Debug($"Hide progress for from-current-until = {extension.display_from}-{extension.display_current}-{extension.display_until}, {progress}%");
                }
            }
            else
            {
                progressBar.Hide();
                Common.Logger.Debug("Hide progress \'is_progress\' is NOT TRUE.");
            }

            // Reset on every bind so the flag reflects only the current element.
            IsDVRContents = false;
            if (extension?.is_playable == "1")
            {
                IsDVRContents = true;
                Common.Logger.Debug($"{tile.Tile.ID} is DVR Contents.");
            }

            // The DVR adjustments come after the base bind so they override the texts and opacity
            // it sets.
            base.BindData(tile);

            if (IsDVRContents)
            {
                // A whitespace-only subtitle keeps the original order.
                if (!string.IsNullOrWhiteSpace(tile.CurrentElement.Subtitle))
                {
                    Common.Logger.Debug($"{tile.Tile.ID}: swap title and subtitle for DVR contents.");
                    title.Text = tile.CurrentElement.Subtitle;
                    subtitle.Text = tile.CurrentElement.Title;
                }
                title.Opacity = 1;
                title.StartAutoScroll();
                subtitle.Opacity = 0;
                subtitle.StopAutoScroll();
            }
        }

        /// <inheritdoc/>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
        {
            base.OnFocused(tile, ttsMode, groupCount, groupTile);

            // For any content, focus fades the subtitle to full opacity and starts it scrolling.
            subtitleAni.Clear();
            subtitleAni.AnimateTo(subtitle, "Opacity", 1);
            subtitleAni.Play();
            subtitle.StartAutoScroll();
        }

        /// <inheritdoc/>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            base.OnUnfocused(tile, selected);

            // For DVR content, unfocus restores the bind-time state: the title is opaque and
            // scrolling, and the subtitle is faded out and stopped.
            if (IsDVRContents)
            {
                titleAni.Clear();
                titleAni.AnimateTo(title, "Opacity", 1);
                titleAni.Play();
                title.StartAutoScroll();

                subtitleAni.Clear();
                subtitleAni.AnimateTo(subtitle, "Opacity", 0);
                subtitleAni.Play();
                subtitle.StopAutoScroll();
            }
        }

        /// <inheritdoc/>
        protected override bool NeedDealWithTitle()
        {
            return !IsDVRContents;
        }

        /// <inheritdoc/>
        protected override bool NeedOutLineShadow()
        {
            // The outline shadow is turned off for this tile.
            return false;
        }

        /// <summary>
        /// Properties are named after the JSON keys; all are strings, and the flags are compared
        /// against "1".
        /// </summary>
        private class Extension
        {
            public string is_playable { get; set; }
            public string is_progress { get; set; }
            public string display_from { get; set; }
            public string display_until { get; set; }
            public string display_current { get; set; }
        }
    }
}
