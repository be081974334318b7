/*
 * Renders a wide setup tile with a background image, a title, a subtitle and an optional button
 * drawn as two stacked images (focused and unfocused) with a text label on top. BindData turns the
 * element's UI extension JSON into an Extension, fills in the texts and images, and sets
 * needShowButton. OnFocused and OnUnfocused use that flag to decide whether to cross-swap the two
 * button images, animate their scale and X offset, and move the label. The three button animations
 * are cleared at the start of every focus change, so each transition starts over from the values
 * already set. DisposeItem releases the animations and then every child view before the base
 * class.
 */
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.TV.NUI;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// Setup preview tile view.
    /// </summary>
    internal class SetupPreviewView : TileView
    {
        /// <summary>
        /// SetupPreviewView extension
        /// </summary>
        private class Extension
        {
            /// <summary>
            /// Filled by name from the JSON extension through ToObject; the button is shown only
            /// when all three are non-empty.
            /// </summary>
            public string btn_text { get; set; }
            public string btn_unfocused_icon { get; set; }
            public string btn_focused_icon { get; set; }
        }

        /// <summary>
        /// Width limit passed to UpdateWidthWithLimit for both the title and the subtitle.
        /// </summary>
        private static readonly float TitleWidth = 1290f;
        /// <summary>
        /// The focused image is larger (369x135) than the unfocused one (295x84); it is scaled down
        /// to roughly the unfocused size while at rest.
        /// </summary>
        private static readonly Size2D ButtonUnfocusedSize = new Size2D(295, 84);
        private static readonly Size2D ButtonFocusedSize = new Size2D(369, 135);
        /// <summary>
        /// X offsets measured from the parent's center-right origin, so negative values move left;
        /// the focused offset is 12 px to the right of the unfocused one.
        /// </summary>
        private static readonly float ButtonUnfocusedPositionX = -235;
        private static readonly float ButtonFocusedPositionX = -223;

        private static readonly float ButtonPositionY = -22;
        /// <summary>
        /// At rest the focused image uses the inverse of these ratios, for example 1/1.0862069 ≈
        /// 0.921 and 96/108 ≈ 0.889, and it grows to 1 on focus.
        /// </summary>
        private static readonly float FocusedButtonScaleRateX = 1.0862069f;
        private static readonly float FocusedButtonScaleRateY = 108f / 96f;
        /// <summary>
        /// The hidden unfocused image is preset to these ratios on focus (1.075862 and 87/80 =
        /// 1.0875), so on unfocus it shrinks back to 1.
        /// </summary>
        private static readonly float UnfocusedButtonScaleRateX = 1.075862f;
        private static readonly float UnFocusedButtonScaleRateY = 87f / 80f;

        // UI property
        private ReversableView<FSEdenImageView> background;

        private ReversableView<FSTextLabel> title;
        private ReversableView<FSTextLabel> subtitle;

        /// <summary>
        /// Only one of the two button images is visible at a time; they share a center pivot so
        /// their scale animations stay centred.
        /// </summary>
        private ReversableView<FSEdenImageView> focusedButton;
        private ReversableView<FSEdenImageView> unfocusedButton;
        private ReversableView<FSTextLabel> buttonLabel;

        /// <summary>
        /// Each animation is cleared and rebuilt inside the focus handlers, so the per-property
        /// targets added there never pile up.
        /// </summary>
        private AnimationExtension focusedButtonAnimation;
        private AnimationExtension unfocusedButtonAnimation;
        private AnimationExtension buttonTextAnimation;

        // Internal flag
        private bool needShowButton = true;

        /// <summary>
        /// Construct a setup preview item.
        /// </summary>
        public SetupPreviewView() : base()
        {
            // The background is shifted up by 22 px, the same vertical offset the button uses, and
            // later stretched to fill the tile.
            background = new ReversableView<FSEdenImageView>(new FSEdenImageView() { })
            {
                EnableAutoReverse = true,
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.TopLeft,
                Position2D = new Position2D(0, -22),
            };
            background.Value.WidthResizePolicy = ResizePolicyType.FillToParent;
            background.Value.HeightResizePolicy = ResizePolicyType.FillToParent;
            Add(background.Value);

            title = new ReversableView<FSTextLabel>(new FSTextLabel() { })
            {
                EnableAutoReverse = true,
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.TopLeft,
                Position = new Position(80f, 58f, 0f),
            };
            // Each text view is added and then raised to the top, so views added later draw above
            // earlier ones and the button label ends up above both button images.
            title.Value.BindStyle("R_WHITETEXT_TITLE1");
            title.Value.TextColor = Utility.Hex2Color(0xFFFFFF, 0.9f);
            title.Value.ApplyOutstroke();
            Add(title.Value);
            title.Value.RaiseToTop();

            subtitle = new ReversableView<FSTextLabel>(new FSTextLabel() { })
            {
                EnableAutoReverse = true,
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.TopLeft,
                Position = new Position(80f, 140f, 0f),
            };
            subtitle.Value.BindStyle("R_WHITETEXT_BODY3");
            subtitle.Value.TextColor = Utility.Hex2Color(0xFFFFFF, 0.6f);
            subtitle.Value.MultiLine = true;
            subtitle.Value.ApplyOutstroke();
            Add(subtitle.Value);
            subtitle.Value.RaiseToTop();

            // Starts at the unfocused X and shrunk by the focused scale ratios; OnFocused then
            // animates it to full size and to the focused X.
            focusedButton = new ReversableView<FSEdenImageView>(new FSEdenImageView() { })
            {
                EnableAutoReverse = true,
                PositionUsesPivotPoint = true,
                PivotPoint = Position.PivotPointCenter,
                ParentOrigin = Position.ParentOriginCenterRight,
                PositionX = ButtonUnfocusedPositionX,
            };
            focusedButton.Value.PositionY = ButtonPositionY;
            focusedButton.Value.Size2D = ButtonFocusedSize;
            focusedButton.Value.ScaleX = 1f / FocusedButtonScaleRateX;
            focusedButton.Value.ScaleY = 1f / FocusedButtonScaleRateY;
            Add(focusedButton.Value);
            focusedButton.Value.RaiseToTop();
            // Hidden at first because a new tile starts unfocused, with only the unfocused image
            // showing.
            focusedButton.Value.Hide();

            unfocusedButton = new ReversableView<FSEdenImageView>(new FSEdenImageView() { })
            {
                EnableAutoReverse = true,
                PositionUsesPivotPoint = true,
                PivotPoint = Position.PivotPointCenter,
                ParentOrigin = Position.ParentOriginCenterRight,
                PositionX = ButtonUnfocusedPositionX,
            };
            unfocusedButton.Value.PositionY = ButtonPositionY;
            unfocusedButton.Value.Size2D = ButtonUnfocusedSize;
            Add(unfocusedButton.Value);
            unfocusedButton.Value.RaiseToTop();

            buttonLabel = new ReversableView<FSTextLabel>(new FSTextLabel() { })
            {
                EnableAutoReverse = true,
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.Center,
                ParentOrigin = ParentOrigin.CenterRight,
                PositionX = ButtonUnfocusedPositionX,
            };
            // 295 − 36 = 259 px, which leaves an 18 px margin on each side of the unfocused
            // button.
            buttonLabel.Value.SizeWidth = ButtonUnfocusedSize.Width - 36;
            buttonLabel.Value.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            buttonLabel.Value.PositionY = ButtonPositionY;
            buttonLabel.Value.PointSize = GUIDef.FONT_SIZE_31;
            buttonLabel.Value.FontFamily = "QuavilorOneUI_500";
            buttonLabel.Value.HorizontalAlignment = HorizontalAlignment.Center;
            buttonLabel.Value.Relayout += TextLabelExtension.OnTextRelayout;
            Add(buttonLabel.Value);
            buttonLabel.Value.RaiseToTop();

            // The focused animation gets 667 ms, the longest per-property time that OnFocused
            // uses. The other two take 500 ms with the basic alpha function, which the AnimateTo
            // calls inherit because they pass none.
            focusedButtonAnimation = new AnimationExtension(667);
            focusedButtonAnimation.EndAction = Animation.EndActions.StopFinal;
            unfocusedButtonAnimation = new AnimationExtension(500);
            unfocusedButtonAnimation.EndAction = Animation.EndActions.StopFinal;
            unfocusedButtonAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;
            buttonTextAnimation = new AnimationExtension(500);
            buttonTextAnimation.EndAction = Animation.EndActions.StopFinal;
            buttonTextAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;
        }

        /// <summary>
        /// OnFocused event
        /// </summary>
        /// <param name="tile"></param>
        /// <param name="ttsMode"></param>
        /// <param name="groupCount"></param>
        /// <param name="groupTile"></param>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
        {
            // Tiles with no button skip all button work and only scroll the title.
            if (needShowButton)
            {
                // Clears any unfocus transition still running so it can't fight the new targets.
                focusedButtonAnimation.Clear();
                unfocusedButtonAnimation.Clear();
                buttonTextAnimation.Clear();

                focusedButton.Value.Show();
                focusedButtonAnimation.AnimationToExtension(focusedButton.Value, "ScaleX", 1, 0, 667, GUIDef.ALPHAFUNCTION_ELASTIC);
                focusedButtonAnimation.AnimationToExtension(focusedButton.Value, "ScaleY", 1, 0, 667, GUIDef.ALPHAFUNCTION_ELASTIC);
                // The target X comes from the wrapper's direction-aware getter, not straight from
                // the constant.
                focusedButtonAnimation.AnimationToExtension(focusedButton.Value, "PositionX", focusedButton.GetPositionXWithDirection(ButtonFocusedPositionX), 0, 500, GUIDef.ALPHAFUNCTION_BASIC);
                focusedButtonAnimation.Play();

                // The unfocused image is hidden at once and preset to its enlarged scale and the
                // focused X (-223). OnUnfocused then only needs to animate it back to scale 1 and
                // X -235.
                unfocusedButton.Value.Hide();
                unfocusedButton.Value.ScaleX = UnfocusedButtonScaleRateX;
                unfocusedButton.Value.ScaleY = UnFocusedButtonScaleRateY;
                unfocusedButton.PositionX = ButtonFocusedPositionX;

                buttonTextAnimation.AnimateTo(buttonLabel.Value, "PositionX", buttonLabel.GetPositionXWithDirection(ButtonFocusedPositionX), GUIDef.ALPHAFUNCTION_BASIC);
                buttonTextAnimation.Play();

                buttonLabel.Value.StartAutoScroll();
            }

            title.Value.StartAutoScroll();

            // The TTS mode is always SetupPreview, whatever ttsMode holds. groupCount is not
            // passed on; the button text, or null when there is no button, goes to the base
            // overload in its place.
            base.OnFocused(tile, TtsPlayer.Mode.SetupPreview, needShowButton ? buttonLabel.Value.Text : null, groupTile);
        }

        /// <summary>
        /// OnUnfocused event
        /// </summary>
        /// <param name="tile"></param>
        /// <param name="selected"></param>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            // Mirrors OnFocused: the unfocused image animates in and the focused image is reset to
            // its shrunk rest state.
            if (needShowButton)
            {
                focusedButtonAnimation.Clear();
                unfocusedButtonAnimation.Clear();
                buttonTextAnimation.Clear();

                unfocusedButton.Value.Show();
                // No alpha function is given, so these targets use the animation's default basic
                // function and its 500 ms duration.
                unfocusedButtonAnimation.AnimateTo(unfocusedButton.Value, "ScaleX", 1);
                unfocusedButtonAnimation.AnimateTo(unfocusedButton.Value, "ScaleY", 1);
                unfocusedButtonAnimation.AnimateTo(unfocusedButton.Value, "PositionX", unfocusedButton.GetPositionXWithDirection(ButtonUnfocusedPositionX));
                unfocusedButtonAnimation.Play();

                focusedButton.Value.Hide();
                // Restores the shrunk scale and the unfocused X so that the next OnFocused replays
                // the full grow animation.
                focusedButton.Value.ScaleX = 1f / FocusedButtonScaleRateX;
                focusedButton.Value.ScaleY = 1f / FocusedButtonScaleRateY;
                focusedButton.PositionX = ButtonUnfocusedPositionX;

                buttonTextAnimation.AnimateTo(buttonLabel.Value, "PositionX", buttonLabel.GetPositionXWithDirection(ButtonUnfocusedPositionX), GUIDef.ALPHAFUNCTION_BASIC);
                buttonTextAnimation.Play();

                focusedButton.Value.Hide();
                unfocusedButton.Value.Show();

                // Stops the label scrolling that OnFocused started, along with the title scrolling
                // below.
                buttonLabel.Value.StopAutoScroll();
            }

            title.Value.StopAutoScroll();

            base.OnUnfocused(tile, selected);
        }

        /// <summary>
        /// BindData event
        /// </summary>
        /// <param name="data"></param>
        public override void BindData(TileViewModel data)
        {
            // The base bind runs first; the rest reads data.CurrentElement.
            base.BindData(data);

            var element = data.CurrentElement;
            // A missing extension gives a null Extension through the null-conditional, which makes
            // needShowButton false.
            var extension = ((JToken)element.UiExtension)?.ToObject<Extension>();

            background.Value.SetImage(element.UnfocusedBackground, data.Tile);

            title.Value.Text = element.Title;
            title.Value.UpdateWidthWithLimit(TitleWidth);

            subtitle.Value.Text = element.Subtitle;
            subtitle.Value.UpdateWidthWithLimit(TitleWidth);

            // For example, a btn_text with an empty btn_focused_icon sets the flag to false and
            // hides every button part.
            needShowButton = (extension != null && !string.IsNullOrEmpty(extension.btn_text) && !string.IsNullOrEmpty(extension.btn_focused_icon) && !string.IsNullOrEmpty(extension.btn_unfocused_icon));
            if (needShowButton)
            {
                buttonLabel.Value.Text = extension.btn_text;
                // The label and unfocused image are shown again here because an earlier BindData
                // may have hidden them through HideButton. The focused image stays hidden until
                // OnFocused.
                buttonLabel.Value.Show();

                focusedButton.Value.SetImage(extension.btn_focused_icon, data.Tile);
                unfocusedButton.Value.SetImage(extension.btn_unfocused_icon, data.Tile);
                unfocusedButton.Value.Show();
            }
            else
            {
                // With needShowButton false, the focus handlers never show these views again, so
                // they stay hidden until a later bind finds a complete extension.
                HideButton();
            }
        }

        /// <summary>
        /// HideButton
        /// </summary>
        private void HideButton()
        {
            buttonLabel.Value.Hide();
            focusedButton.Value.Hide();
            unfocusedButton.Value.Hide();
        }

        /// <summary>
        /// DisposeItem
        /// </summary>
        public override void DisposeItem()
        {
            // Disposes the animations before the views they target, and all children before the
            // base class.
            TileView.DisposeAndEraseAni<AnimationExtension>(ref focusedButtonAnimation);
            TileView.DisposeAndEraseAni<AnimationExtension>(ref unfocusedButtonAnimation);
            TileView.DisposeAndEraseAni<AnimationExtension>(ref buttonTextAnimation);
            TileView.DisposeAndErase<FSTextLabel>(ref title);
            TileView.DisposeAndErase<FSTextLabel>(ref subtitle);
            TileView.DisposeAndErase<FSTextLabel>(ref buttonLabel);

            TileView.DisposeAndErase<FSEdenImageView>(ref focusedButton);
            TileView.DisposeAndErase<FSEdenImageView>(ref unfocusedButton);
            TileView.DisposeAndErase<FSEdenImageView>(ref background);

            base.DisposeItem();
        }

        /// <summary>
        /// Get the unfocused item's size of SetupPreviewView.
        /// </summary>
        public static Size2D GetUnfocusedSize()
        {
            // The focused and unfocused sizes are the same 1840x272, so this tile does not grow on
            // focus; GetSelectedSize returns the focused size as well.
            return new Size2D(1840, 272);
        }

        /// <summary>
        /// Get the focused item's size of SetupPreviewView.
        /// </summary>
        public static Size2D GetFocusedSize()
        {
            return new Size2D(1840, 272);
        }

        /// <summary>
        /// Get the selected item's size of SetupPreviewView.
        /// </summary>
        public static Size2D GetSelectedSize()
        {
            return GetFocusedSize();
        }
    }
}
