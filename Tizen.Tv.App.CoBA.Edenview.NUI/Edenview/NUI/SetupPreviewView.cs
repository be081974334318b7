/*
 * Renders a wide setup-preview tile with a background image, a title, a subtitle and an optional
 * action button whose text and two icons come from the element's UiExtension JSON. BindData
 * decides whether the button is shown and stores the result in needShowButton, which OnFocused and
 * OnUnfocused read before animating. Focus swaps the visible button image: the focused image grows
 * from a shrunk scale to 1, while the unfocused image is hidden and preset for the reverse
 * transition. Unfocus mirrors this.
 */
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// SetupPreview
    /// </summary>
    internal class SetupPreviewView : TileView
    {
        /// <summary>
        /// Upper bound passed to UpdateWidthWithLimit for both the title and the subtitle in
        /// BindData.
        /// </summary>
        private static readonly float TitleWidth = 1290.0f;

        /// <summary>
        /// Layout size of the unfocused button image; the label width is derived from it as 295 -
        /// 36 = 259.
        /// </summary>
        private static readonly Size2D ButtonUnfocusedSize = new Size2D(295, 84);

        /// <summary>
        /// Layout size of the focused button image. While idle it is scaled down by the Focused
        /// rates below, so it covers about 369 / 1.0862 ≈ 340 by 135 / 1.125 = 120, and OnFocused
        /// grows it to the full 369 by 135.
        /// </summary>
        private static readonly Size2D ButtonFocusedSize = new Size2D(369, 135);

        /// <summary>
        /// X offsets are measured from the centre-right parent origin, so -235 puts the button
        /// centre 235 units left of the tile's right edge; focusing moves it to -223, 12 units
        /// further right.
        /// </summary>
        private static readonly float ButtonUnfocusedPositionX = -235.0f;

        private static readonly float ButtonFocusedPositionX = -223.0f;

        /// <summary>
        /// Shared Y offset for both button images and the label, matching the background's -22
        /// offset.
        /// </summary>
        private static readonly float ButtonPositionY = -22.0f;

        /// <summary>
        /// Divisors for the focused image's idle scale; OnFocused animates ScaleX and ScaleY back
        /// to 1.
        /// </summary>
        private static readonly float FocusedButtonScaleRateX = 1.0862069f;

        private static readonly float FocusedButtonScaleRateY = 1.125f;

        /// <summary>
        /// Multipliers the unfocused image is set to when focus arrives, so on unfocus it shrinks
        /// to scale 1 from about 295 × 1.0759 ≈ 317 by 84 × 1.0875 ≈ 91.
        /// </summary>
        private static readonly float UnfocusedButtonScaleRateX = 1.075862f;

        private static readonly float UnFocusedButtonScaleRateY = 1.0875f;

        /// <summary>
        /// BindData sets this from the extension data and both focus handlers read it; it stays
        /// true until the first BindData call.
        /// </summary>
        private bool needShowButton = true;

        /// <summary>
        /// Each visual element is wrapped in a ReversableView with EnableAutoReverse on. Position
        /// and pivot are set on the wrapper, while style, size and content go to the wrapped Value.
        /// </summary>
        private ReversableView<EdenImageView> background;

        private ReversableView<TextLabel> title;

        private ReversableView<TextLabel> subtitle;

        /// <summary>
        /// The focus handlers show one of these two images and hide the other.
        /// </summary>
        private ReversableView<EdenImageView> focusedButton;

        private ReversableView<EdenImageView> unfocusedButton;

        private ReversableView<TextLabel> buttonLabel;

        /// <summary>
        /// These are created once in the constructor and reused. Each focus change clears them
        /// before adding new targets, and DisposeItem disposes them.
        /// </summary>
        private AnimationExtension focusedButtonAnimation;

        private AnimationExtension unfocusedButtonAnimation;

        private AnimationExtension buttonTextAnimation;

        /// <summary>
        /// ctor.
        /// </summary>
        public SetupPreviewView()
        {
            #region Init Background
            background = new ReversableView<EdenImageView>(new EdenImageView());
            background.EnableAutoReverse = true;
            background.PositionUsesPivotPoint = true;
            background.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            // Shifted up by the same 22 units as the buttons.
            background.Position2D = new Position2D(0, -22);
            background.Value.WidthResizePolicy = ResizePolicyType.FillToParent;
            background.Value.HeightResizePolicy = ResizePolicyType.FillToParent;
            // Only the wrapped view becomes a child; the wrapper stays in the field for
            // positioning and for DisposeItem.
            Add(background.Value);
            #endregion

            #region Init Title
            title = new ReversableView<TextLabel>(new TextLabel());
            title.EnableAutoReverse = true;
            title.PositionUsesPivotPoint  = true;
            title.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            title.Position = new Position(80, 58, 0);
            title.Value.BindStyle("R_WHITETEXT_TITLE1");
            title.Value.TextColor = Utility.Hex2Color(0xFFFFFF, 0.9f);
            title.Value.ApplyOutstroke();
            Add(title.Value);
            // Each element is added and then raised, so the stacking from bottom to top follows
            // construction order and the button label ends above both button images.
            title.Value.RaiseToTop();
            #endregion

            #region Init Subtitle
            subtitle = new ReversableView<TextLabel>(new TextLabel());
            subtitle.EnableAutoReverse = true;
            subtitle.PositionUsesPivotPoint = true;
            subtitle.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            subtitle.Position = new Position(80, 140, 0);
            subtitle.Value.BindStyle("R_WHITETEXT_BODY3");
            subtitle.Value.TextColor = Utility.Hex2Color(0xFFFFFF, 0.6f);
            // The subtitle wraps onto several lines, whereas the title is scrolled on focus.
            subtitle.Value.MultiLine = true;
            subtitle.Value.ApplyOutstroke();
            Add(subtitle.Value);
            subtitle.Value.RaiseToTop();
            #endregion

            #region Init Focused Button
            focusedButton = new ReversableView<EdenImageView>(new EdenImageView());
            focusedButton.EnableAutoReverse = true;
            focusedButton.PositionUsesPivotPoint = true;
            focusedButton.PivotPoint = Position.PivotPointCenter;
            focusedButton.ParentOrigin = Position.ParentOriginCenterRight;
            focusedButton.PositionX = ButtonUnfocusedPositionX;
            focusedButton.Value.PositionY = ButtonPositionY;
            focusedButton.Value.Size2D = ButtonFocusedSize;
            focusedButton.Value.ScaleX = 1.0f / FocusedButtonScaleRateX;
            focusedButton.Value.ScaleY = 1.0f / FocusedButtonScaleRateY;
            Add(focusedButton.Value);
            focusedButton.Value.RaiseToTop();
            // Starts hidden; only the unfocused button is visible until the tile receives focus.
            focusedButton.Value.Hide();
            #endregion

            #region Init unFocused Button
            unfocusedButton = new ReversableView<EdenImageView>(new EdenImageView());
            unfocusedButton.EnableAutoReverse = true;
            unfocusedButton.PositionUsesPivotPoint = true;
            unfocusedButton.PivotPoint = Position.PivotPointCenter;
            unfocusedButton.ParentOrigin = Position.ParentOriginCenterRight;
            unfocusedButton.PositionX = ButtonUnfocusedPositionX;
            unfocusedButton.Value.PositionY = ButtonPositionY;
            unfocusedButton.Value.Size2D = ButtonUnfocusedSize;
            Add(unfocusedButton.Value);
            unfocusedButton.Value.RaiseToTop();
            #endregion

            #region Init Button Label
            buttonLabel = new ReversableView<TextLabel>(new TextLabel());
            buttonLabel.EnableAutoReverse = true;
            buttonLabel.PositionUsesPivotPoint = true;
            buttonLabel.PivotPoint = PivotPoint.Center;
            buttonLabel.ParentOrigin = ParentOrigin.CenterRight;
            buttonLabel.PositionX = ButtonUnfocusedPositionX;
            // The label is 36 units narrower than the unfocused button, giving 259, so the text
            // sits inside the image; longer text relies on the auto-scroll started in OnFocused.
            buttonLabel.Value.SizeWidth = ButtonUnfocusedSize.Width - 36;
            buttonLabel.Value.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            buttonLabel.Value.PositionY = ButtonPositionY;
            buttonLabel.Value.PointSize = GUIDef.FONT_SIZE_31;
            buttonLabel.Value.FontFamily = "QuavilorOneUI_500";
            buttonLabel.Value.HorizontalAlignment = HorizontalAlignment.Center;
            // TextLabelExtension.OnTextRelayout is attached to every relayout of this label.
            buttonLabel.Value.Relayout += TextLabelExtension.OnTextRelayout;
            Add(buttonLabel.Value);
            buttonLabel.Value.RaiseToTop();
            #endregion

            #region Init Animation
            // Lasts PERIOD_667 to cover the longest of its three property animations. It has no
            // default alpha function because each call in OnFocused passes its own curve and
            // timing.
            focusedButtonAnimation = new AnimationExtension(GUIDef.PERIOD_667);
            // StopFinal keeps the target values when the animation is stopped, so a cleared
            // animation does not snap properties back to their start values.
            focusedButtonAnimation.EndAction = Animation.EndActions.StopFinal;

            // OnUnfocused calls AnimateTo without a curve, so this default basic alpha function
            // applies to all three of its properties.
            unfocusedButtonAnimation = new AnimationExtension(GUIDef.PERIOD_500);
            unfocusedButtonAnimation.EndAction = Animation.EndActions.StopFinal;
            unfocusedButtonAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;

            buttonTextAnimation = new AnimationExtension(GUIDef.PERIOD_500);
            buttonTextAnimation.EndAction = Animation.EndActions.StopFinal;
            buttonTextAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;
            #endregion
        }

        /// <summary>
        /// OnFocused.
        /// </summary>
        /// <param name="tile">focused tile data.</param>
        /// <param name="ttsMode">The mode(watch list/profile/etc).</param>
        /// <param name="groupCount">The tile count of this group. If the count is 0, this parameter will not be read.</param>
        /// <param name="groupTile">The this group. If the groupTile is null, this parameter will not be read.</param>
        /// /// <param name="buttonText">The this button text. If the buttonText is null or empty, this parameter will not be read.</param>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            // focus button
            if (needShowButton)
            {
                // Clearing all three animations first drops any unfinished unfocus transition, so
                // two animations never drive the same property.
                focusedButtonAnimation.Clear();
                unfocusedButtonAnimation.Clear();
                buttonTextAnimation.Clear();

                focusedButton.Value.Show();
                // Scale grows from the idle 1/rate values to 1 with an elastic curve over
                // PERIOD_667, while the X move finishes sooner at PERIOD_500.
                focusedButtonAnimation.AnimationToExtension(focusedButton.Value, "ScaleX", 1, GUIDef.PERIOD_0, GUIDef.PERIOD_667, GUIDef.ALPHAFUNCTION_ELASTIC);
                focusedButtonAnimation.AnimationToExtension(focusedButton.Value, "ScaleY", 1, GUIDef.PERIOD_0, GUIDef.PERIOD_667, GUIDef.ALPHAFUNCTION_ELASTIC);
                focusedButtonAnimation.AnimationToExtension(focusedButton.Value, "PositionX", focusedButton.GetPositionXWithDirection(ButtonFocusedPositionX), GUIDef.PERIOD_0, GUIDef.PERIOD_500, GUIDef.ALPHAFUNCTION_BASIC);
                focusedButtonAnimation.Play();

                // The hidden unfocused image is preset to its enlarged scale and the focused X, so
                // the next OnUnfocused can animate it down from roughly where the focused image
                // ends.
                unfocusedButton.Value.Hide();
                unfocusedButton.Value.ScaleX = UnfocusedButtonScaleRateX;
                unfocusedButton.Value.ScaleY = UnFocusedButtonScaleRateY;
                unfocusedButton.PositionX = ButtonFocusedPositionX;

                buttonTextAnimation.AnimateTo(buttonLabel.Value, "PositionX", buttonLabel.GetPositionXWithDirection(ButtonFocusedPositionX), GUIDef.ALPHAFUNCTION_BASIC);
                buttonTextAnimation.Play();

                // The label text scrolls only while the tile is focused; OnUnfocused stops it.
                buttonLabel.Value.StartAutoScroll();
            }

            title.Value.StartAutoScroll();

            // The TTS mode is always SetupPreview and the group count is always 1, whatever
            // ttsMode and groupCount were passed. The button text is forwarded only when the
            // button is shown.
            base.OnFocused(tile, TtsPlayer.Mode.SetupPreview, 1, groupTile, needShowButton ? buttonLabel.Value.Text : null);
        }

        /// <summary>
        /// OnUnfocused.
        /// </summary>
        /// <param name="tile">unfocused tile data.</param>
        /// <param name="selected">selected.</param>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            if (needShowButton)
            {
                // Mirrors OnFocused: stop every animation, then run the unfocused image from its
                // enlarged preset back to scale 1 at the resting X.
                focusedButtonAnimation.Clear();
                unfocusedButtonAnimation.Clear();
                buttonTextAnimation.Clear();

                unfocusedButton.Value.Show();
                unfocusedButtonAnimation.AnimateTo(unfocusedButton.Value, "ScaleX", 1);
                unfocusedButtonAnimation.AnimateTo(unfocusedButton.Value, "ScaleY", 1);
                unfocusedButtonAnimation.AnimateTo(unfocusedButton.Value, "PositionX", unfocusedButton.GetPositionXWithDirection(ButtonUnfocusedPositionX));
                unfocusedButtonAnimation.Play();

                // While hidden, the focused image returns at once to its shrunk idle scale and
                // resting X, ready for the next elastic grow.
                focusedButton.Value.Hide();
                focusedButton.Value.ScaleX = 1.0f / FocusedButtonScaleRateX;
                focusedButton.Value.ScaleY = 1.0f / FocusedButtonScaleRateY;
                focusedButton.PositionX = ButtonUnfocusedPositionX;

                buttonTextAnimation.AnimateTo(buttonLabel.Value, "PositionX", buttonLabel.GetPositionXWithDirection(ButtonUnfocusedPositionX), GUIDef.ALPHAFUNCTION_BASIC);
                buttonTextAnimation.Play();

                focusedButton.Value.Hide();
                unfocusedButton.Value.Show();

                buttonLabel.Value.StopAutoScroll();
            }

            // Title scrolling stops even when no button is shown, matching the unconditional start
            // in OnFocused.
            title.Value.StopAutoScroll();

            base.OnUnfocused(tile, selected);
        }

        /// <summary>
        /// Binding Data.
        /// </summary>
        /// <param name="data">ViewModel data.</param>
        public override void BindData(TileViewModel data)
        {
            // The base binding runs first; CurrentElement is then read from the same data.
            base.BindData(data);

            var ele = data.CurrentElement;

            // UiExtension is parsed with Newtonsoft's ToObject, which matches JSON keys to the
            // Extension property names. A missing UiExtension yields null and therefore no button.
            var uiExtension = ele.UiExtension?.ToObject<Extension>();
            background.Value.SetImage(ele.UnfocusedBackground, data.Tile);
            title.Value.Text = ele.Title;
            title.Value.UpdateWidthWithLimit(TitleWidth);
            subtitle.Value.Text = ele.Subtitle;
            subtitle.Value.UpdateWidthWithLimit(TitleWidth);
            // The button needs text and both icons. For example, text with an empty
            // btn_focused_icon gives false.
            needShowButton = (uiExtension != null) 
                && !string.IsNullOrEmpty(uiExtension.btn_text)
                && !string.IsNullOrEmpty(uiExtension.btn_focused_icon)
                && !string.IsNullOrEmpty(uiExtension.btn_unfocused_icon);

            if (needShowButton)
            {
                // TileFocusable follows the button, so a preview without a button is marked as not
                // focusable.
                data.CurrentElement.TileFocusable = true;

                buttonLabel.Value.Text = uiExtension.btn_text;
                buttonLabel.Value.Show();
                focusedButton.Value.SetImage(uiExtension.btn_focused_icon, data.Tile);
                unfocusedButton.Value.SetImage(uiExtension.btn_unfocused_icon, data.Tile);
                unfocusedButton.Value.Show();
            }
            else
            {
                data.CurrentElement.TileFocusable = false;

                HideButton();
            }
        }

        /// <summary>
        /// Hide button.
        /// </summary>
        private void HideButton()
        {
            // Hides the label and both images together, so no part of an earlier binding's button
            // remains when the view is rebound with data that has no button.
            buttonLabel.Value.Hide();
            focusedButton.Value.Hide();
            unfocusedButton.Value.Hide();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public override void DisposeItem()
        {
            // Animations are released before the views they target, then the view wrappers, and
            // the base class last.
            DisposeAndEraseAni<AnimationExtension>(ref focusedButtonAnimation);
            DisposeAndEraseAni<AnimationExtension>(ref unfocusedButtonAnimation);
            DisposeAndEraseAni<AnimationExtension>(ref buttonTextAnimation);
            DisposeAndErase<TextLabel>(ref title);
            DisposeAndErase<TextLabel>(ref subtitle);
            DisposeAndErase<TextLabel>(ref buttonLabel);
            DisposeAndErase(ref focusedButton);
            DisposeAndErase(ref unfocusedButton);
            DisposeAndErase(ref background);
            base.DisposeItem();
        }

        /// <summary>
        /// GetUnfocusedSize.
        /// </summary>
        /// <returns>Unfocused size.</returns>
        public static Size2D GetUnfocusedSize()
        {
            // The unfocused and focused sizes are the same, 1840 by 272, so the tile itself does
            // not grow on focus; the visible focus change is the button animation.
            return new Size2D(1840, 272);
        }

        /// <summary>
        /// GetFocusedSize.
        /// </summary>
        /// <returns>Focused size.</returns>
        public static Size2D GetFocusedSize()
        {
            return new Size2D(1840, 272);
        }

        /// <summary>
        /// GetSelectedSize.
        /// </summary>
        /// <returns>Selected size.</returns>
        public static Size2D GetSelectedSize()
        {
            // The selected size equals the focused size.
            return GetFocusedSize();
        }

        /// <summary>
        /// Extension.
        /// </summary>
        private class Extension
        {
            /// <summary>
            /// button text.
            /// </summary>
            public string btn_text { get; set; }

            /// <summary>
            /// The icon uri of unfocused status.
            /// </summary>
            public string btn_unfocused_icon { get; set; }

            /// <summary>
            /// The icon uri of focused status.
            /// </summary>
            public string btn_focused_icon { get; set; }
        }
    }
}
