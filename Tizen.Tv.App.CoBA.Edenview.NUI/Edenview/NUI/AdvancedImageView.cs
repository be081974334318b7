/*
 * Adds a focus-driven overlay to an accelerator image tile: a layer holding a bottom shadow, a
 * title and a subtitle, which fades in when the tile gains focus and out when it loses it.
 * BindData fills the labels from the element and sets their opacities and the title's vertical
 * position. OnFocused and OnUnfocused then run separate fade animations for the layer and for each
 * label. The overridable NeedDealWithTitle, TitleShowAttribute and SubtitleShowAttribute decide
 * each label's behaviour, and a relayout handler switches each label between centered and start
 * alignment.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class AdvancedImageView : AcceleratorImageView
    {
        /// Title vertical position       
        private static readonly float titleMultilineY = 188f;
        /// <summary>
        /// The title sits at 188 when a subtitle is shown beneath it at 218, and drops to 206 when
        /// it is alone.
        /// </summary>
        private static readonly float titleSinglelineY = 206f;       
        private static readonly float subtitleY = 218f;
        /// <summary>
        /// Each label is made 2 × 20 = 40 narrower than its parent and centered, leaving 20 on each
        /// side; a 400-wide tile gives 360-wide labels.
        /// </summary>
        private static readonly float textPadding = 20f;

        /// <summary>
        /// Title, subtitle and shadow are children of this layer, so its opacity caps their
        /// visibility: a label at opacity 1 stays invisible while the layer is at 0.
        /// </summary>
        protected View focusedLayer;    /// focused layer
        protected TextLabel title;      /// title
        protected TextLabel subtitle;   /// slave title
        private EdenImageView titleShadow;      /// title shadow

        private AnimationExtension focusedLayerAni; /// focused layer ani
        protected AnimationExtension titleAni;      /// title ani
        protected AnimationExtension subtitleAni;   /// slave title ani

        public AdvancedImageView() : base()
        {
            using (new CheckTime("CT:AdvancedImageView"))
            {
                FSLogger.Debug("AcceleratorImageView()");
                focusedLayer = new View
                {
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    HeightResizePolicy = ResizePolicyType.FillToParent,
                };
                this.Add(focusedLayer);
                // Starts transparent; BindData and the focus handlers set its opacity afterwards.
                focusedLayer.Opacity = 0f;

                titleShadow = new EdenImageView(GUIDef.EDEN_ACCELERATOR_TITLE_SHADOW)
                {
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    ParentOrigin = Position.ParentOriginBottomCenter,
                    PivotPoint = Position.ParentOriginBottomCenter,
                    PositionUsesPivotPoint = true
                };

                focusedLayer.Add(titleShadow);
                titleShadow.RaiseToTop();

                title = new TextLabel
                {
                    SizeModeFactor = new Vector3(-textPadding * 2, 0, 0),
                    WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent,
                    HeightResizePolicy = ResizePolicyType.UseNaturalSize,
                    PivotPoint = Position.PivotPointCenter,
                    ParentOrigin = Position.ParentOriginTopCenter,
                    PositionUsesPivotPoint = true
                };
                title.BindStyle("R_WHITETEXT_CALLOUT1");

                title.PointSize = GUIDef.FONT_SIZE_27;
                // With this mode, StopAutoScroll in OnUnfocused halts scrolling at once instead of
                // letting the current loop finish.
                title.AutoScrollStopMode = AutoScrollStopMode.Immediate;
                // Whenever the label is laid out again, its alignment is rechecked against its new
                // width.
                title.Relayout += OnTitleRelayout;

                focusedLayer.Add(title);

                subtitle = new TextLabel
                {
                    SizeModeFactor = new Vector3(-textPadding * 2, 0, 0),
                    WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent,
                    HeightResizePolicy = ResizePolicyType.UseNaturalSize,
                    PivotPoint = Position.PivotPointCenter,
                    ParentOrigin = Position.ParentOriginTopCenter,
                    PositionUsesPivotPoint = true,
                    PositionY = subtitleY
                };
                subtitle.BindStyle("R_WHITETEXT_CAPTION");
                // White at 70% alpha, so the subtitle reads dimmer than the title.
                subtitle.TextColor = new Color(1f, 1f, 1f, 0.7f);

                subtitle.AutoScrollStopMode = AutoScrollStopMode.Immediate;
                subtitle.Relayout += OnTitleRelayout;

                focusedLayer.Add(subtitle);

                // All three animations share the 333 duration and alpha function and use
                // StopFinal, so a fade that is stopped early jumps to its target value instead of
                // reverting.
                focusedLayerAni = new AnimationExtension(333);
                focusedLayerAni.EndAction = Animation.EndActions.StopFinal;
                focusedLayerAni.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;

                titleAni = new AnimationExtension(333);
                titleAni.EndAction = Animation.EndActions.StopFinal;
                titleAni.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;

                subtitleAni = new AnimationExtension(333);
                subtitleAni.EndAction = Animation.EndActions.StopFinal;
                subtitleAni.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;
            }
        }
        public override void DisposeItem()
        {
            using (new CheckTime("CT:Dispose:AdvancedImageView"))
            {
                // Disposal of the overlay children and animations is handed to FSEventManager.Send
                // as a callback, and base.DisposeItem is called right after that hand-off.
                FSEventManager.Send<FSEventManager.Object>(o =>
                {
                    using (new CheckTime("DisposeItem(EM)"))
                    {
                        TileView.DisposeAndErase(ref this.focusedLayer);
                        // The Relayout handler is detached before each label is disposed so that
                        // OnTitleRelayout is not invoked for a disposed label.
                        this.title.Relayout -= OnTitleRelayout;
                        TileView.DisposeAndErase(ref this.title);

                        this.subtitle.Relayout -= OnTitleRelayout;
                        TileView.DisposeAndErase(ref this.subtitle);
                        TileView.DisposeAndErase(ref this.titleShadow);

                        TileView.DisposeAndEraseAni(ref focusedLayerAni);
                        TileView.DisposeAndEraseAni(ref titleAni);
                        TileView.DisposeAndEraseAni(ref subtitleAni);
                    }
                });
                base.DisposeItem();
            }
        }
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            base.OnFocused(tile, ttsMode, groupCount, groupTile);
            // Clearing first removes targets left by a previous, possibly unfinished fade, so each
            // animation holds only its new target.
            focusedLayerAni.Clear();
            titleAni.Clear();
            subtitleAni.Clear();
            focusedLayerAni.AnimateTo(focusedLayer, "Opacity", 1);
            focusedLayerAni.Play();
            if (NeedDealWithTitle())
            {
                // An AccessibilityOnly label is never faded in or scrolled; BindData also leaves
                // its text empty.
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
            base.OnUnfocused(tile);
            focusedLayerAni.Clear();
            titleAni.Clear();
            subtitleAni.Clear();
            // The layer stays fully opaque if either label is AlwaysOn, because that label lives
            // inside the layer and would vanish with it; otherwise the layer fades to 0.
            bool keepLayer = NeedDealWithTitle() && (TitleShowAttribute() == "AlwaysOn" || SubtitleShowAttribute() == "AlwaysOn");
            focusedLayerAni.AnimateTo(focusedLayer, "Opacity", keepLayer ? 1 : 0);
            focusedLayerAni.Play();
            if (NeedDealWithTitle())
            {
                // Labels that are not AlwaysOn fade out and stop scrolling; AlwaysOn labels keep
                // their current opacity and scroll state.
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
            FSLogger.Debug("AcceleratorImageView UpdateItem, Enter");
            base.BindData(data);
            var element = data.Tile.CurrentElement;
            Size2D size = AcceleratorImageView.GetUnfocusedSize(data);
            int width = size.Width;
            size.Dispose();
            size = null;
            // A blank or AccessibilityOnly title is emptied and made transparent. Otherwise the
            // text is set and made opaque, and the layer's opacity decides whether it is actually
            // seen.
            if (!String.IsNullOrWhiteSpace(element.Title) && TitleShowAttribute() != "AccessibilityOnly")
            {
                title.Text = element.Title;
                if (NeedDealWithTitle())
                {
                    title.Opacity = 1.0f;
                }
            }
            else
            {
                title.Text = "";
                if (NeedDealWithTitle())
                {
                    title.Opacity = 0.0f;
                }
            }
            // Whether a subtitle is present also sets the title's height: with a subtitle the
            // title moves up to 188, without one it sits at 206.
            if (!String.IsNullOrWhiteSpace(element.Subtitle) && SubtitleShowAttribute() != "AccessibilityOnly")
            {
                subtitle.Text = element.Subtitle;
                title.PositionY = titleMultilineY;
                if (NeedDealWithTitle())
                {
                    subtitle.Opacity = 1.0f;
                }
            }
            else
            {
                subtitle.Text = "";
                title.PositionY = titleSinglelineY;
                if (NeedDealWithTitle())
                {
                    subtitle.Opacity = 0.0f;
                }
            }
            // The layer's opacity is set immediately rather than animated, so a rebound tile
            // matches its current focus state at once.
            if (Focused)
            {
                focusedLayer.Opacity = 1.0f;
            }
            else
            {
                focusedLayer.Opacity = 0.0f;
            }
            // This checks the labels' final text, so a title blanked as AccessibilityOnly counts
            // as empty; the shadow is hidden only when both texts are blank.
            if (String.IsNullOrWhiteSpace(title.Text) && String.IsNullOrWhiteSpace(subtitle.Text))
            {
                titleShadow.Hide();
            }
            else
            {
                titleShadow.Show();
            }
        }
        private void OnTitleRelayout(object sender, EventArgs args)
        {
            CheckTitleHorizontalAlignment(sender as TextLabel);
        }
        /// <summary>
        /// Text wider than its label, for example natural width 500 in a 360-wide label, is aligned
        /// to the start so that auto-scroll begins at its first character; text that fits is
        /// centered.
        /// </summary>
        private void CheckTitleHorizontalAlignment(TextLabel label)
        {
            if (null == label)
            {
                FSLogger.Error("label is null");
                return;
            }
            if (label.NaturalSize2D.Width > label.SizeWidth) {
                label.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Begin;
            }
            else
            {
                label.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center;
            }
        }
        /// <summary>
        /// When a subclass returns false, label opacities, fades and auto-scroll are left untouched
        /// here, and only the layer is still set and animated.
        /// </summary>
        protected virtual bool NeedDealWithTitle()
        {
            return true;
        }
        /// <summary>
        /// Only AlwaysOn and AccessibilityOnly are compared against; any other value, including
        /// this default, shows the label only while the tile is focused.
        /// </summary>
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
