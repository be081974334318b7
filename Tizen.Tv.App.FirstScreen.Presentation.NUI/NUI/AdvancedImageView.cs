/*
 * Image tile that adds a focus overlay holding a title, an optional subtitle and a shadow strip
 * behind them. BindData fills the labels from the tile's current element, places the title higher
 * when a subtitle is present, and sets opacities to match the current focus state. OnFocused and
 * OnUnfocused fade the overlay. They also fade the labels and start or stop their auto-scroll,
 * depending on show-attribute strings that subclasses can override. Both labels share one relayout
 * handler that left-aligns text wider than its label and centres the rest. DisposeItem unhooks
 * that handler before disposing the views and animations.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.TV.NUI;
using Tizen.Uix.Tts;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// AdvancedImageView
    /// </summary>
    internal class AdvancedImageView : AcceleratorImageView
    {
        /// <summary>
        /// Y values are measured from the overlay's top edge to each label's centre. With a
        /// subtitle, the title sits at 188 and the subtitle at 218; without one, the title sits
        /// alone at 206.
        /// </summary>
        private static readonly float titleMultilineY = 188f;
        private static readonly float titleSinglelineY = 206f;
        private static readonly float subtitleY = 218f;
        private static readonly float textPadding = 20f;

        /// <summary>
        /// Fills the tile and holds the shadow and both labels, so fading this one view shows or
        /// hides all of them together.
        /// </summary>
        protected FSView focusedLayer;
        protected FSTextLabel title;
        protected FSTextLabel subtitle;
        private FSEdenImageView titleShadow;

        /// <summary>
        /// Each target has its own animation, and each is cleared before reuse, so the overlay fade
        /// and the label fades can run at once.
        /// </summary>
        private AnimationExtension focusedLayerAni;
        protected AnimationExtension titleAni;
        protected AnimationExtension subtitleAni;

        /// <summary>
        /// AdvancedImageView Constructor
        /// </summary>
        public AdvancedImageView()
            : base()
        {
            using (new CheckTime("CT:AdvancedImageView"))
            {
                Logger.Debug($"AcceleratorImageView()");
                focusedLayer = new FSView()
                {
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    HeightResizePolicy = ResizePolicyType.FillToParent
                };
                Add(focusedLayer);
                // Starts hidden; BindData and the focus handlers set the visible state later.
                focusedLayer.Opacity = 0f;

                // The shadow spans the full width and is anchored to the bottom edge, behind where
                // the labels sit.
                titleShadow = new FSEdenImageView(GUIDef.EDEN_ACCELERATOR_TITLE_SHADOW)
                {
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    ParentOrigin = ParentOrigin.BottomCenter,
                    PivotPoint = ParentOrigin.BottomCenter,
                    PositionUsesPivotPoint = true
                };
                focusedLayer.Add(titleShadow);

                titleShadow.RaiseToTop();

                // With SizeFixedOffsetFromParent, a width factor of -40 makes the label 40
                // narrower than the overlay, leaving 20 on each side. For example, a 300-wide tile
                // gives a 260-wide label.
                title = new FSTextLabel()
                {
                    SizeModeFactor = new Tizen.NUI.Vector3(-textPadding * 2f, 0, 0),
                    WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent,
                    HeightResizePolicy = ResizePolicyType.UseNaturalSize,
                    PivotPoint = PivotPoint.Center,
                    ParentOrigin = ParentOrigin.TopCenter,
                    PositionUsesPivotPoint = true
                };
                title.BindStyle("R_WHITETEXT_CALLOUT1");
                title.PointSize = GUIDef.FONT_SIZE_27;
                // Immediate stop mode makes StopAutoScroll on unfocus halt the scrolling at once
                // instead of finishing the loop.
                title.AutoScrollStopMode = AutoScrollStopMode.Immediate;

                // The alignment is rechecked on every relayout, for example after new text changes
                // the natural width.
                title.Relayout += OnTitleRelayout;
                focusedLayer.Add(title);

                subtitle = new FSTextLabel();
                subtitle.BindStyle("R_WHITETEXT_CAPTION");
                // White at 70% alpha, dimmer than the title.
                subtitle.TextColor = new Color(1, 1, 1, 0.7f);
                subtitle.SizeModeFactor = new Tizen.NUI.Vector3(-textPadding * 2f, 0, 0);
                subtitle.WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent;
                subtitle.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                subtitle.PivotPoint = PivotPoint.Center;
                subtitle.ParentOrigin = ParentOrigin.TopCenter;
                subtitle.PositionUsesPivotPoint = true;
                subtitle.PositionY = subtitleY;
                subtitle.AutoScrollStopMode = AutoScrollStopMode.Immediate;
                subtitle.Relayout += OnTitleRelayout;

                focusedLayer.Add(subtitle);


                // Each fade lasts 333 ms; StopFinal leaves the property at its target value if the
                // animation is stopped.
                focusedLayerAni = new AnimationExtension(333)
                {
                    EndAction = Animation.EndActions.StopFinal,
                    DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC
                };
                titleAni = new AnimationExtension(333)
                {
                    EndAction = Animation.EndActions.StopFinal,
                    DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC
                };
                subtitleAni = new AnimationExtension(333)
                {
                    EndAction = Animation.EndActions.StopFinal,
                    DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC
                };
            }
        }
        public override void DisposeItem()
        {
            using (var ct = new CheckTime("CT:Dispose:AdvancedImageView"))
            {
                TileView.DisposeAndErase(ref focusedLayer);

                // The relayout handler is removed before each label is disposed, so it is not
                // attached to a disposed label.
                title.Relayout -= OnTitleRelayout;
                TileView.DisposeAndErase(ref title);

                subtitle.Relayout -= OnTitleRelayout;
                TileView.DisposeAndErase(ref subtitle);

                TileView.DisposeAndErase(ref titleShadow);

                TileView.DisposeAndEraseAni(ref focusedLayerAni);
                TileView.DisposeAndEraseAni(ref titleAni);
                TileView.DisposeAndEraseAni(ref subtitleAni);

                // The base is cleaned up last, after this class's own views and animations.
                base.DisposeItem();
            }
        }
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
        {
            base.OnFocused(tile, ttsMode, groupCount, groupTile);
            // Clearing all three first means a fade queued by the previous focus change is not
            // replayed alongside the new one.
            focusedLayerAni.Clear();
            titleAni.Clear();
            subtitleAni.Clear();
            focusedLayerAni.AnimateTo(focusedLayer, "Opacity", 1);
            focusedLayerAni.Play();
            if (NeedDealWithTitle())
            {
                // Labels marked "AccessibilityOnly" are never faded in. Any other setting fades
                // them to full opacity and starts auto-scroll.
                if (TitleShowAttribute() != "AccessibilityOnly")
                {
                    titleAni.AnimateTo(title, "Opacity", 1);
                    titleAni.Play();
                    title.StartAutoScroll();
                }
                if (SubtitleShowAttribute() != "AccessibilityOnly")
                {
                    subtitleAni.AnimateTo(subtitle, "Opacity", 1);
                    subtitleAni.Play();
                    subtitle.StartAutoScroll();
                }
            }
        }
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            // The base always receives false, whatever selected value is passed in.
            base.OnUnfocused(tile, false);
            focusedLayerAni.Clear();
            titleAni.Clear();
            subtitleAni.Clear();
            focusedLayerAni.AnimateTo(focusedLayer, "Opacity", 0);
            focusedLayerAni.Play();
            if (NeedDealWithTitle())
            {
                // "AlwaysOn" labels stay visible when the tile loses focus; any other setting
                // fades them out and stops their scrolling.
                if (TitleShowAttribute() != "AlwaysOn")
                {
                    titleAni.AnimateTo(title, "Opacity", 0);
                    titleAni.Play();
                    title.StopAutoScroll();
                }
                if (SubtitleShowAttribute() != "AlwaysOn")
                {
                    subtitleAni.AnimateTo(subtitle, "Opacity", 0);
                    subtitleAni.Play();
                    subtitle.StopAutoScroll();
                }
            }
        }
        public override void BindData(TileViewModel data)
        {
            Logger.Debug("AcceleratorImageView UpdateItem, Enter");
            base.BindData(data);
            TileElement currentElement = data.Tile.CurrentElement;
            var size = GetUnfocusedSize(data);
            int imageSize = size.Width;
            size.Dispose();
            size = null;
            // The title is shown only when it is non-blank and not accessibility-only. Otherwise
            // it is emptied and, when labels are managed here, made transparent.
            if (!String.IsNullOrWhiteSpace(currentElement.Title) && TitleShowAttribute() != "AccessibilityOnly")
            {
                title.Text = currentElement.Title;
                if (NeedDealWithTitle())
                {
                    title.Opacity = 1;
                }
            }
            else
            {
                title.Text = "";
                if (NeedDealWithTitle())
                {
                    title.Opacity = 0;
                }
            }

            // Whether a subtitle is shown decides the title's height. With a subtitle, the title
            // moves up to 188; without one, it stays at 206.
            if (!String.IsNullOrWhiteSpace(currentElement.Subtitle) && SubtitleShowAttribute() != "AccessibilityOnly")
            {
                subtitle.Text = currentElement.Subtitle;
                title.PositionY = titleMultilineY;
                if (NeedDealWithTitle())
                {
                    subtitle.Opacity = 1;
                }
            }
            else
            {
                subtitle.Text = "";
                title.PositionY = titleSinglelineY;
                if (NeedDealWithTitle())
                {
                    subtitle.Opacity = 0;
                }
            }

            // The overlay snaps to the current focus state without animation, because a rebound
            // tile may already be focused.
            if (Focused)
            {
                focusedLayer.Opacity = 1;
            }
            else
            {
                focusedLayer.Opacity = 0;
            }

            // This reads the label texts set above, so it must stay after them. The shadow shows
            // when either label has text.
            if (!string.IsNullOrWhiteSpace(title.Text) || !string.IsNullOrWhiteSpace(subtitle.Text))
            {
                titleShadow.Show();
            }
            else
            {
                titleShadow.Hide();
            }
        }
        /// <summary>
        /// Shared by the title and subtitle; the sender tells which label changed size.
        /// </summary>
        private void OnTitleRelayout(object sender, EventArgs args)
        {
            CheckTitleHorizontalAlignment(sender as FSTextLabel);
        }
        private void CheckTitleHorizontalAlignment(FSTextLabel label)
        {
            if (label == null)
            {
                Logger.Error($"label is null");
                return;
            }

            // Text wider than its label is aligned to the start so that scrolling begins from the
            // first character. For example, natural width 300 against label width 260 gives Begin,
            // while 200 gives Center.
            if (label.NaturalSize2D.Width > label.SizeWidth)
            {
                label.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            else
            {
                label.HorizontalAlignment = HorizontalAlignment.Center;
            }
        }
        /// <summary>
        /// Overridable hooks. With these defaults, both labels are managed by this class and are
        /// visible only while the tile is highlighted.
        /// </summary>
        protected virtual bool NeedDealWithTitle()
        {
            return true;
        }
        protected virtual string TitleShowAttribute()
        {
            return "HighlightedOnly";
        }
        protected virtual string SubtitleShowAttribute()
        {
            return "HighlightedOnly";
        }
    }
}
