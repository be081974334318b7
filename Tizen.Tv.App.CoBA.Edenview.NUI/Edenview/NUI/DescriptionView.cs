/*
 * Shows a tile with an icon, a title, and either a multi-line subtitle or a two-state button, all
 * placed to the right of the icon over a background whose width follows the text. BindData reads
 * the tile's current element and uses the UI extension's btn_text to choose between the button and
 * the subtitle. It then calls SetPositionSize, which measures the text and places every part.
 * OnFocused and OnUnfocused swap the focused and unfocused button images with short scale-and-move
 * animations. AttachToBridge must store an AcceleratorBridge before UnbindData runs, because
 * UnbindData unsubscribes from it; while attached, visibility changes set the spoken description.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
	/// <summary>
	/// Only the subtitle is created and destroyed per binding; every other child is built once in
	/// the constructor and reused.
	/// </summary>
	internal class DescriptionView : TileView
	{

		/// <summary>
		/// Set by AttachToBridge, cleared by UnbindData and read by UpdateViewVisibility.
		/// </summary>
		AcceleratorBridge bridge;

		/// <summary>
		/// Used both as the background height and as the height returned by the static size
		/// helpers.
		/// </summary>
		readonly static int UnfocusedHeight = 250;
		readonly static Position IconPosition = new Position(0, 0, 0);

		/// <summary>
		/// The title width is kept between 362 and 638; both bounds also feed GetUnfocusedSize.
		/// </summary>
		readonly static Size2D TitleMinSize = new Size2D(362, 66);
		readonly static Size2D TitleMaxSize = new Size2D(638, 66);

		/// <summary>
		/// Its width of 550 also sets the minimum tile width in GetUnfocusedSize whenever a
		/// subtitle exists.
		/// </summary>
		readonly static Size2D SubtitleSize = new Size2D(550, 160);
		/// <summary>
		/// Static, so it is shared by all instances: once any subtitle drops it to 18, every
		/// subtitle created later starts at 18, and nothing sets it back to 24.
		/// </summary>
		static int subtitlePointSize = GUIDef.FONT_SIZE_24;

		readonly static Size2D ButtonUnfocusedSize = new Size2D(362, 60);
		readonly static Size2D ButtonFocusedSize = new Size2D(426, 104);
		/// <summary>
		/// Instance fields, not readonly, because SetPositionSize overwrites their X from the icon
		/// width and the focus animations read them back as targets.
		/// </summary>
		Position ButtonUnfocusedPosition = new Position(206, 88, 0);
		Position ButtonFocusedPosition = new Position(174, 66, 0);

		/// <summary>
		/// Focused starting scale: 426 × 0.9765 ≈ 416 and 104 × 0.923 ≈ 96, so the focused image
		/// grows from about 416×96 to 426×104 when its animation runs.
		/// </summary>
		readonly static Vector3 FocusedButtonScaleRate = new Vector3(0.97652584f, 0.9230769f, 1f);
		/// <summary>
		/// Unfocused starting scale: 362 × 1.0276 ≈ 372 and 60 × 1.0667 ≈ 64, so the unfocused
		/// image shrinks from about 372×64 to 362×60.
		/// </summary>
		readonly static Vector3 UnfocusedButtonScaleRate = new Vector3(1.0276244f, 1.0666667f, 1f);

		ReversableView<View> background;
		ReversableView<TextLabel> title;
		ReversableView<TextLabel> subtitle = null;
        ReversableView<EdenImageView> icon;
        ReversableView<EdenImageView> focusedButton;
        ReversableView<EdenImageView> unfocusedButton;
        ReversableView<TextLabel> buttonLabel;

        /// <summary>
        /// Set only in BindData and read by layout, focus handling and the TTS update, so those
        /// behave as the last binding decided.
        /// </summary>
        bool existButton = false;

        /// <summary>
        /// Both animations are cleared together before either one plays, so an unfinished
        /// transition never runs against the new one.
        /// </summary>
        AnimationExtension focusedButtonAnimation;
        AnimationExtension unfocusedButtonAnimation;


        public DescriptionView()
        {

            background = new ReversableView<View>(new View());
            background.EnableAutoReverse = true;
            background.PositionUsesPivotPoint = true;
            background.PivotPoint = PivotPoint.TopLeft;
            background.Position = IconPosition;
            background.Value.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            // The height is fixed; the width is replaced by SetPositionSize after each binding.
            background.Value.Size2D.Height = UnfocusedHeight;
            this.Add(background.Value);


            // create EdenImageView
            icon = new ReversableView<EdenImageView>(new EdenImageView() { });
            icon.EnableAutoReverse = true;
            icon.PositionUsesPivotPoint = true;
            icon.PivotPoint = PivotPoint.TopLeft;
            icon.Position = IconPosition;
            this.Add(icon.Value);

            // create TextLabel title
            title = new ReversableView<TextLabel>(new TextLabel());
            title.EnableAutoReverse = true;
            title.PositionUsesPivotPoint = true;
            title.PivotPoint = PivotPoint.TopLeft;
            title.Value.FontFamily = "QuavilorOneUI_300";
            // High-contrast and wall modes use white text; all other modes use black.
            if (GUIDef.HIGHCONTRAST_ON || GUIDef.THE_WALL_FLAG)
            {
                title.Value.TextColor = Utility.Hex2Color(0xFFFFFF, 0.9f);
            }
            else
            {
                title.Value.TextColor = Utility.Hex2Color(0x000000, 0.9f);
            }
            title.Value.ApplyOutstroke();
            this.Add(title.Value);

            // create button background
            focusedButton = new ReversableView<EdenImageView>(new EdenImageView() { });
            focusedButton.EnableAutoReverse = true;
            focusedButton.PositionUsesPivotPoint = true;
            focusedButton.PivotPoint = Position.ParentOriginTopLeft;
            focusedButton.Value.Size2D = ButtonFocusedSize;
            // Starting at the reduced scale means the first focus animation grows the image to
            // full size.
            focusedButton.Value.Scale = FocusedButtonScaleRate;
            focusedButton.Position = ButtonFocusedPosition;
            this.Add(focusedButton.Value);
            // Raised after the icon and title were added, and the label is raised last, so the
            // label draws above both button images.
            focusedButton.Value.RaiseToTop();
            focusedButton.Value.Hide();

            unfocusedButton = new ReversableView<EdenImageView>(new EdenImageView() { });
            unfocusedButton.EnableAutoReverse = true;
            unfocusedButton.PositionUsesPivotPoint = true;
            unfocusedButton.PivotPoint = Position.ParentOriginTopLeft;
            unfocusedButton.Value.Size2D = ButtonUnfocusedSize;
            unfocusedButton.Position = ButtonUnfocusedPosition;
            this.Add(unfocusedButton.Value);
            unfocusedButton.Value.RaiseToTop();

            buttonLabel = new ReversableView<TextLabel>(new TextLabel() { });
            buttonLabel.EnableAutoReverse = true;
            buttonLabel.PositionUsesPivotPoint = true;
            buttonLabel.PivotPoint = Position.ParentOriginTopLeft;

            // 362 − 20 = 342, leaving 10 on each side inside the unfocused button.
            buttonLabel.Value.SizeWidth = ButtonUnfocusedSize.Width - 20;
            buttonLabel.Value.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            buttonLabel.Value.PointSize = GUIDef.FONT_SIZE_30;
            buttonLabel.Value.FontFamily = "QuavilorOneUI_600";
            buttonLabel.Value.HorizontalAlignment = HorizontalAlignment.Center;
            buttonLabel.Value.Relayout += TextLabelExtension.OnTextRelayout;
            buttonLabel.Value.Ellipsis = true;
            this.Add(buttonLabel.Value);
            buttonLabel.Value.RaiseToTop();

            focusedButtonAnimation = new AnimationExtension(667);
            focusedButtonAnimation.EndAction = Animation.EndActions.StopFinal;
            focusedButtonAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;

            unfocusedButtonAnimation = new AnimationExtension(500);
            unfocusedButtonAnimation.EndAction = Animation.EndActions.StopFinal;
            unfocusedButtonAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;

        }

        /// <summary>
        /// Animations are disposed before the views they target, and base.DisposeItem runs last.
        /// </summary>
        public override void DisposeItem()
        {
            FSLogger.Debug($"DisposeItem, {title}");

            DisposeAndEraseAni(ref focusedButtonAnimation);
            DisposeAndEraseAni(ref unfocusedButtonAnimation);

            DisposeAndErase(ref title);
            DisposeAndErase(ref subtitle);
            DisposeAndErase(ref buttonLabel);
            DisposeAndErase(ref focusedButton);
            DisposeAndErase(ref unfocusedButton);
            DisposeAndErase(ref background);

            base.DisposeItem();
        }

        /// <summary>
        /// Target shape for the element's UiExtension JSON; only btn_text is read.
        /// </summary>
        class Extension
        {
            public string btn_text { get; set; }
        }

        /// <summary>
        /// Must run after the texts are set, because it reads the labels' natural sizes.
        /// </summary>
        void SetPositionSize(TileViewModel data)
        {
            icon.Value.Size2D = data.FocusedIconSize;
            // With a button the title moves down 10 to leave room for the button row below it.
            title.Position = new Position(icon.Value.SizeWidth + 30, (existButton? 10:0), 0);
            title.Value.Size2D = TitleMinSize;

            title.Value.PointSize = GUIDef.FONT_SIZE_40;
            // The title tries 40 pt first and falls back to 24 pt only when its natural width at
            // 40 pt would exceed 638.
            if (title.Value.NaturalSize2D.Width > TitleMaxSize.Width)
            {
                title.Value.PointSize = GUIDef.FONT_SIZE_24;
            }
            title.Value.UpdateWidthWithLimit(TitleMaxSize.Width);
            // A short title is widened back to 362 so the tile never narrows below that.
            if (title.Value.NaturalSize2D.Width < TitleMinSize.Width)
            {
                title.Value.Size2D = TitleMinSize;
            }

            int width = 0;
            if (subtitle != null)
            {
                subtitle.Position = new Position(icon.Value.SizeWidth + 30, 80, 0);
                width = (int)subtitle.Value.SizeWidth;
            }
            if (existButton)
            {
                // The chained assignment moves the view and also updates the field that the focus
                // animations use as their target. Focused X is the icon width − 6 and unfocused X
                // is the icon width + 26; the gap of 32 is (426 − 362) / 2, just as the Y gap 88 −
                // 66 = 22 is (104 − 60) / 2, so the two images share a centre.
                focusedButton.Position.X = ButtonFocusedPosition.X = icon.Value.SizeWidth - 6;
                unfocusedButton.Position.X = ButtonUnfocusedPosition.X = icon.Value.SizeWidth + 26;
                // Icon width + 36 is the unfocused X + 10, and Y 98 is 88 + 10, which puts the
                // label inside the unfocused button.
                buttonLabel.PositionX = icon.Value.SizeWidth + 36;
                buttonLabel.Value.PositionY = 98;
            }

            // Example: icon 200, title 400, subtitle 550 gives 200 + 30 + 550 + 14 = 794.
            background.Value.SizeWidth = icon.Value.Size2D.Width + 30 + Math.Max((int)title.Value.SizeWidth, width) + 14;

        }


        public override void BindData(TileViewModel data)
        {
            FSLogger.Debug(data?.Tile?.ID + ", Enter");

            ReverseController.Instance.Update();

            base.BindData(data);

            // With null data, base.BindData still runs but the views keep what the previous
            // binding set.
            if (data == null)
            {
                return;
            }

            TileElement element = data.CurrentElement;

            icon.Value.SetImage(element.FocusedIcon, data.Tile);
            title.Value.Text = element.Title ?? string.Empty;

            Extension extension = element.UiExtension?.ToObject<Extension>();
            // A button appears only when btn_text is present and not empty; any other extension
            // content is ignored.
            existButton = extension != null && !string.IsNullOrEmpty(extension.btn_text);
            if (!existButton)
            {
                buttonLabel?.Value?.Hide();
                focusedButton?.Value?.Hide();
                unfocusedButton?.Value?.Hide();

                // A whitespace-only subtitle counts as none, and any existing subtitle label is
                // destroyed.
                if (string.IsNullOrWhiteSpace(element.Subtitle))
                {
                    // no subtitle
                    if (subtitle != null)
                    {
                        subtitle.Value.Hide();
                        DisposeAndErase(ref subtitle);

                    }
                }
                else
                {
                    // subtitle
                    CreateSubtitle();
                    subtitle.Value.Text = element.Subtitle;

                    // LineCount is read after the text is set. Because the check also requires the
                    // shared size to still be 24, it can shrink the font at most once across all
                    // instances.
                    if (subtitle.Value.LineCount > 4 && subtitlePointSize == GUIDef.FONT_SIZE_24)
                    {
                        subtitle.Value.PointSize = subtitlePointSize = GUIDef.FONT_SIZE_18;
                    }
                    subtitle.Value.Show();
                }
            }
            else
            {
                // exist button
                buttonLabel.Value.Text = extension.btn_text;
                buttonLabel.Value.Show();
                focusedButton.Value.SetImage(GUIDef.IMG_EDEN_BTN_OPTION_F, data.Tile);
                unfocusedButton.Value.SetImage(GUIDef.IMG_EDEN_BTN_OPTION_N, data.Tile);
                unfocusedButton.Value.Show();

                // The subtitle is only hidden here, not destroyed.
                subtitle?.Value?.Hide();
            }

            SetPositionSize(data);

        }


        public override void UnbindData()
        {
            bridge.AcceleratorPageVisibilityChanged -= UpdateViewVisibility;
            bridge = null;
            base.UnbindData();
        }

        /// <summary>
        /// Any previous subtitle is disposed first, so each binding that has a subtitle gets a new
        /// label built from the current shared point size.
        /// </summary>
        void CreateSubtitle()
        {
            DisposeAndErase(ref subtitle);

            if (subtitle == null)
            {
                subtitle = new ReversableView<TextLabel>(new TextLabel());
                subtitle.EnableAutoReverse = true;
                subtitle.PositionUsesPivotPoint = true;
                subtitle.PivotPoint = PivotPoint.TopLeft;
                subtitle.Value.Size2D = SubtitleSize;
                subtitle.Value.FontFamily = "QuavilorOneUI_600";
                if (GUIDef.HIGHCONTRAST_ON || GUIDef.THE_WALL_FLAG)
                {
                    subtitle.Value.TextColor = Utility.Hex2Color(0xFFFFFF, 1.0f);
                }
                else
                {
                    subtitle.Value.TextColor = Utility.Hex2Color(0x000000, 1.0f);
                }
                subtitle.Value.PointSize = subtitlePointSize;
                subtitle.Value.MultiLine = true;
                this.Add(subtitle.Value);
            }
        }


        /// <summary>
        /// The ttsMode argument is not used; the base call always receives SetupPreview with a
        /// group count of 1, plus the button text when a button is shown.
        /// </summary>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {

            if (existButton)
            {
                focusedButtonAnimation.Clear();
                unfocusedButtonAnimation.Clear();
                focusedButton.Value.Show();

                // Animates from the reduced starting scale and offset to full size at the stored
                // focused position, with X adjusted for direction by the wrapper.
                focusedButtonAnimation.AnimateTo(focusedButton.Value, "Scale", new Vector3(1f, 1f, 1f));
                focusedButtonAnimation.AnimateTo(focusedButton.Value, "PositionX", focusedButton.GetPositionXWithDirection(ButtonFocusedPosition.X));
                focusedButtonAnimation.AnimateTo(focusedButton.Value, "PositionY", ButtonFocusedPosition.Y);
                focusedButtonAnimation.Play();

                unfocusedButton.Value.Hide();
                // Pre-sets the hidden unfocused image to its starting pose, shifted by 5 and 2 to
                // match the extra 10 and 4 from scaling, so the next unfocus animation settles it
                // at rest.
                unfocusedButton.Value.Scale = UnfocusedButtonScaleRate;
                unfocusedButton.PositionX = ButtonUnfocusedPosition.X - 5;
                unfocusedButton.Value.PositionY = ButtonUnfocusedPosition.Y - 2;

                buttonLabel.Value.StartAutoScroll();
            }

            title.Value.StartAutoScroll();
            
            base.OnFocused(tile, TtsPlayer.Mode.SetupPreview, 1, groupTile, existButton?buttonLabel.Value.Text:null);

        }

        /// <summary>
        /// Mirrors OnFocused. The focused image is reset to its reduced pose, offset by 5 and 4
        /// (half of 426 − 416 and 104 − 96), ready for the next focus.
        /// </summary>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {

            if (existButton)
            {
                focusedButtonAnimation.Clear();
                unfocusedButtonAnimation.Clear();
                unfocusedButton.Value.Show();

                unfocusedButtonAnimation.AnimateTo(unfocusedButton.Value, "Scale", new Vector3(1f, 1f, 1f));
                unfocusedButtonAnimation.AnimateTo(unfocusedButton.Value, "PositionX", unfocusedButton.GetPositionXWithDirection(ButtonUnfocusedPosition.X));
                unfocusedButtonAnimation.AnimateTo(unfocusedButton.Value, "PositionY", ButtonUnfocusedPosition.Y);
                unfocusedButtonAnimation.Play();

                focusedButton.Value.Hide();
                focusedButton.Value.Scale = FocusedButtonScaleRate;
                focusedButton.PositionX = ButtonFocusedPosition.X + 5;
                focusedButton.Value.PositionY = ButtonFocusedPosition.Y + 4;

                buttonLabel.Value.StopAutoScroll();
            }

            title.Value.StopAutoScroll();

            base.OnUnfocused(tile, selected);

        }

        /// <summary>
        /// Any bridge other than AcceleratorBridge throws, so this view can only live on an
        /// accelerator page.
        /// </summary>
        public override void AttachToBridge(LinearBridge linearBridge)
        {

            if (linearBridge is AcceleratorBridge accBridge)
            {
                bridge = accBridge;
                accBridge.AcceleratorPageVisibilityChanged += UpdateViewVisibility;
            }
            else
            {
                throw new Exception("Can't use DescriptionView not in accelerator bridge");
            }

        }
        /// <summary>
        /// Runs on each accelerator visibility change but updates TTS only while the accelerator is
        /// visible and no button is shown. A missing subtitle leaves the title followed by a
        /// trailing space.
        /// </summary>
        void UpdateViewVisibility()
        {

            if (bridge?.IsAcceleratorVisible() == true)
            {
                if (!existButton)
                {
                    TtsPlayer.Description = title.Value.Text + " " + subtitle?.Value?.Text;
                }
            }
        }

        /// <summary>
        /// Measures a temporary label the same way SetPositionSize measures the title, then
        /// disposes it. Example: icon 200, title natural width 300 with a subtitle gives max(300,
        /// 362) = 362, raised to 550, so the size is 200 + 30 + 550 + 14 = 794 by 250.
        /// </summary>
        public static Size2D GetUnfocusedSize(TileViewModel tile)
        {
            var textLabel = new TextLabel(tile.CurrentElement.Title);
            textLabel.Size2D = TitleMinSize;
            textLabel.PointSize = GUIDef.FONT_SIZE_40;
            if (textLabel.NaturalSize2D.Width > TitleMaxSize.Width)
            {
                textLabel.PointSize = GUIDef.FONT_SIZE_24;
            }
            textLabel.UpdateWidthWithLimit(TitleMaxSize.Width);
            float maxWidth = Math.Max(textLabel.NaturalSize2D.Width, TitleMinSize.Width);

            if (!string.IsNullOrWhiteSpace(tile.CurrentElement.Subtitle))
            {
                maxWidth = Math.Max(maxWidth, SubtitleSize.Width);
            }
            textLabel.Dispose();

            return new Size2D(tile.FocusedIconSize.Width + 30 + (int)maxWidth + 14, UnfocusedHeight);
        }
        /// <summary>
        /// The tile keeps one size whether it is unfocused, focused or selected.
        /// </summary>
        public static Size2D GetFocusedSize(TileViewModel tile) => GetUnfocusedSize(tile);                                         
        public static Size2D GetSelectedSize(TileViewModel tile) => GetUnfocusedSize(tile);
	}


}
