/*
 * Shows a recommended live-TV tile image with a thin progress bar for how far the entry has run,
 * and, for entries flagged as playable (DVR) content, moves the subtitle text into the title slot.
 * BindData reads the tile's UI extension once per bind, sets the bar and the DVR flag, calls the
 * base bind, and then rewrites title and subtitle for DVR entries. Focus fades the subtitle in,
 * and unfocus restores the DVR resting look. The DVR flag is the state that BindData, OnUnfocused
 * and NeedDealWithTitle share.
 */
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.NUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class LiveTVRecommendedChPreview : AdvancedImageView
    {
        /// <summary>
        /// Created in the constructor and released in DisposeItem; its values run from 0 to 100 as
        /// a percentage.
        /// </summary>
        private ProgressBar progressBar;

        /// <summary>
        /// True only while bound to an entry whose extension has is_playable set to "1".
        /// </summary>
        private bool IsDVRContents = false;

        public LiveTVRecommendedChPreview()
        {
            // The bar is centered on the bottom edge, 12 px above it and 5 px tall. The
            // fixed-offset resize policy adds the negative width factor to the parent width, so
            // the bar is 36 px narrower than the tile.
            progressBar = new ProgressBar("C_ProgressBar_White");
            progressBar.PositionUsesPivotPoint = true;
            progressBar.PivotPoint = Position.PivotPointBottomCenter;
            progressBar.ParentOrigin = Position.ParentOriginBottomCenter;
            progressBar.SizeHeight = 5f;
            progressBar.PositionY = -12f;
            progressBar.SizeModeFactor = new Vector3(-36f, 0f, 0f);
            progressBar.WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
            progressBar.BackgroundColor = new Color(1f, 1f, 1f, 0.3f);
            progressBar.ProgressColor = Color.White;
            progressBar.MinValue = 0u;
            progressBar.MaxValue = 100u;

            // Placed on the focused layer and raised so it draws above the other children there.
            focusedLayer.Add(progressBar);
            progressBar.RaiseToTop();
        }

        public override void DisposeItem()
        {
            DisposeAndErase(ref progressBar);
            base.DisposeItem();
        }

        public override void BindData(TileViewModel tile)
        {
            // Null when the element has no UI extension; every later check uses ?., so such a tile
            // hides the bar and leaves the DVR flag false.
            var ext = tile.CurrentElement.UiExtension?.ToObject<Extension>();
            uint progress = 0;

            if (ext?.is_progress == "1")
            {
                // The three display values must be unsigned integer strings, because uint.Parse
                // throws on anything else. Worked example: from 100, current 130 and until 200
                // give 30 * 1.0 / 100 * 100 = 30 percent; the 1d factor makes the division
                // floating point before the cast truncates.
                uint _from = uint.Parse(ext.display_from);
                uint _current = uint.Parse(ext.display_current);
                uint _until = uint.Parse(ext.display_until);
                progress = (uint)((_current - _from) * 1d / (_until - _from) * 100d);

                // A result outside 0 to 100 hides the bar instead of drawing a clamped value.
                if (progress >= 0 && progress <= 100)
                {
                    progressBar.CurrentValue = progress;
                    progressBar.Show();
                    FSLogger.Debug($"Show progress for from-current-until = {ext.display_from}-{ext.display_current}-{ext.display_until}, {progress}%");
                }
                else
                {
                    progressBar.Hide();
                    FSLogger.Debug($"Hide progress for from-current-until = {ext.display_from}-{ext.display_current}-{ext.display_until}, {progress}%");
                }
            }
            else
            {
                progressBar.Hide();
                FSLogger.Debug($"Hide progress 'is_progress' is NOT TRUE.");
            }

            IsDVRContents = false;
            if (ext?.is_playable == "1")
            {
                // The flag is cleared at the start of every bind, so a view only keeps DVR mode
                // while it is bound to DVR content.
                IsDVRContents = true;
                FSLogger.Debug(tile.Tile.ID + " is DVR Contents.");
            }

            // The base bind runs after the progress and DVR state are settled, and the DVR block
            // below then overrides the title and subtitle text.
            base.BindData(tile);

            if (IsDVRContents)
            {
                // With a blank subtitle the swap is skipped and the title keeps its text; either
                // way the title is shown scrolling and the subtitle is hidden until focus.
                if (!string.IsNullOrWhiteSpace(tile.CurrentElement.Subtitle))
                {
                    FSLogger.Debug(tile.Tile.ID + ": swap title and subtitle for DVR contents.");
                    this.title.Text = tile.CurrentElement.Subtitle;
                    this.subtitle.Text = tile.CurrentElement.Title;
                }

                this.title.Opacity = 1;
                this.title.StartAutoScroll();

                this.subtitle.Opacity = 0;
                this.subtitle.StopAutoScroll();
            }
        }

        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            base.OnFocused(tile, ttsMode, groupCount, groupTile);
            // Clearing first drops any fade queued by OnUnfocused, so on focus the subtitle fades
            // in to full opacity for DVR and non-DVR tiles alike.
            subtitleAni.Clear();
            subtitleAni.AnimateTo(subtitle, "Opacity", 1);
            subtitleAni.Play();
            this.subtitle.StartAutoScroll();
        }

        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            base.OnUnfocused(tile, selected);
            // Only DVR tiles restore their resting look here: title back to full opacity and
            // scrolling, subtitle faded out and stopped, matching the end of BindData.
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

        protected override bool NeedDealWithTitle()
        {
            // False while bound to DVR content, where BindData and OnUnfocused set the title and
            // subtitle themselves.
            return !IsDVRContents;
        }

        protected override bool NeedOutLineShadow()
        {
            return false;
        }

        /// <summary>
        /// Shape of the UI extension JSON. The flags are strings where "1" means on, and the
        /// display_* fields are the from, until and current numbers, in text form, that feed the
        /// progress percentage.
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
