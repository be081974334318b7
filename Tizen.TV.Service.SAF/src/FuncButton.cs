/*
 * Builds a two-layer function button and animates between its resting and focused looks. The
 * constructor loads icon images chosen by ButtonStyle in CreateShowAll or CreateClearAll, then
 * SetLayout sizes and stacks the layers. The normal layer is a background view holding an image
 * and a label, plus a foreground icon. The focus layer sits above it and starts fully transparent
 * and shrunk. FocusIn and FocusOut swap the layers with scale and opacity animations played
 * through AniTool, raising a begin event on OnFocusChange at once and an end event when the
 * background scale animation finishes. Dispose releases the ten animations before the views they
 * drive.
 */
using System;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;

namespace Tizen.TV.Service.SAF
{
    internal class FuncButton : View
    {
        /// <summary>
        /// Begin values are raised synchronously at the start of FocusIn or FocusOut; End values
        /// are raised later from the Finished event of the background scale animation.
        /// </summary>
        public enum FunctionButtonFocusType
        {
            FocusInBegin,
            FocusInEnd,
            FocusOutBegin,
            FocusOutEnd
        };

        public delegate void FocusChanged(FunctionButtonFocusType type);

        /// <summary>
        /// Base directory for the image assets; both Create methods append a /content/ file name to
        /// it.
        /// </summary>
        private string _path = ResourcePath.GetPath();
        #region private attributes
        View _normalBGView;
        View _focusBGView;
        ImageView _normalBG;
        ImageView _focusBG;
        ImageView _normalFG;
        ImageView _focusFG;
        TextLabel _normalText;
        TextLabel _focusText;
        ButtonStyle _style;
        string _text;
        string _ttsText;

        /// <summary>
        /// Each animation drives one property of one layer, so a transition can stop its opposite
        /// without touching unrelated tweens; AniTool stops and clears an animation before reusing
        /// it.
        /// </summary>
        Animation _focusBGOpacityAni = new Animation();
        Animation _focusFGOpacityAni = new Animation();
        Animation _normalBGOpacityAni = new Animation();
        Animation _normalFGOpacityAni = new Animation();

        Animation _focusBGScaleAniIn = new Animation();
        Animation _focusFGScaleAniIn = new Animation();

        Animation _focusBGScaleAniOut = new Animation();
        Animation _focusFGScaleAniOut = new Animation();
        Animation _normalBGScaleAni = new Animation();
        Animation _normalFGScaleAni = new Animation();

        /// <summary>
        /// Public field rather than an event; every call site checks it for null before invoking,
        /// so leaving it unset is allowed.
        /// </summary>
        public FocusChanged OnFocusChange;
        /// <summary>
        /// Read by SetLayout and FocusIn, and written by the constructor and the SetEnlarge and
        /// SetHighContrast methods.
        /// </summary>
        bool _enlarge = false;
        bool _highContrast = false;
        /// <summary>
        /// Outline for both labels in high-contrast mode: a translucent dark colour with width 1,
        /// built once in the constructor and shared by both labels.
        /// </summary>
        PropertyMap _textOutlineMap = null;
        #endregion

        /// <summary>
        /// Only instantiates the layer views; nothing is sized, positioned or added until SetLayout
        /// runs, and SetLayout dereferences every field created here.
        /// </summary>
        protected void CreateShowAll()
        {
            SAFLogger.Log("");
            _normalBG = new ImageView(_path + "/content/icon_bg_normal.png");
            _focusBG = new ImageView(_path + "/content/icon_bg_focus.png");
            _normalFG = new ImageView(_path + "/content/icon_more_normal.png");
            _focusFG = new ImageView(_path + "/content/icon_showall_focus.png");
            _normalText = new TextLabel(this._text);
            _focusText = new TextLabel(this._text);
            _normalBGView = new View();
            _focusBGView = new View();
        }

        /// <summary>
        /// Same structure as CreateShowAll; only the two foreground icon files differ.
        /// </summary>
        protected void CreateClearAll()
        {
            SAFLogger.Log("");
            _normalBG = new ImageView(_path + "/content/icon_bg_normal.png");
            _focusBG = new ImageView(_path + "/content/icon_bg_focus.png");
            _normalFG = new ImageView(_path + "/content/icon_clear_normal.png");
            _focusFG = new ImageView(_path + "/content/icon_clear_focus.png");
            _normalText = new TextLabel(this._text);
            _focusText = new TextLabel(this._text);
            _normalBGView = new View();
            _focusBGView = new View();
        }

        /// <summary>
        /// Clear after Stop drops the animated properties, so the next AnimateTo on this animation
        /// starts from an empty list.
        /// </summary>
        private void StopAni(Animation ani) // it just stop
        {
            ani.Stop();
            ani.Clear();
        }

        /// <summary>
        /// Focusing snaps opacity instead of fading it: the normal layer is hidden and the focus
        /// layer shown at once, and only the scale is animated.
        /// </summary>
        public void FocusIn()
        {
            SAFLogger.Log("Side button focus in.");
            if (OnFocusChange != null)
            {
                OnFocusChange(FunctionButtonFocusType.FocusInBegin);
            }

            // Every outgoing animation is halted first so a FocusOut still running cannot keep
            // shrinking or fading the focus layer while it grows back.
            StopAni(_focusBGScaleAniOut);
            StopAni(_focusFGScaleAniOut);

            StopAni(_focusBGOpacityAni);
            StopAni(_focusFGOpacityAni);

            StopAni(_normalBGScaleAni);
            StopAni(_normalFGScaleAni);

            StopAni(_normalBGOpacityAni);
            StopAni(_normalFGOpacityAni);
            this._normalFG.Opacity = 0;
            this._normalBGView.Opacity = 0;

            this._focusFG.Opacity = 1;
            this._focusBGView.Opacity = 1;

            // Marquee only when the text is wider than its box, e.g. a natural width of 230
            // against the 174 box; enlarged or high-contrast text is left static.
            if (this._focusText != null && this._focusText.NaturalSize2D.Width > this._focusText.Size2D.Width)
            {
                if (!_enlarge && !_highContrast)
                {
                    this._focusText.EnableAutoScroll = true;
                }
            }
            TtsWrapper.GetInstance().Play(this._ttsText, false);

            // Removing before adding keeps exactly one subscription even when FocusIn runs again
            // before the previous scale finished, so FocusInEnd is raised once per finish.
            _focusBGScaleAniIn.Finished -= FocusBGScaleAniInFinished;
            _focusBGScaleAniIn.Finished += FocusBGScaleAniInFinished;
            // Grows both from their current scale (0.73 and 0.8 after SetLayout) to 1 over 667 ms
            // with the elastic curve, whose first control point has a y of 2.
            AniTool.PlayScaleAni(_focusBGView, _focusBGScaleAniIn, 1, 0, 667, AniTool.Elastic);
            AniTool.PlayScaleAni(_focusFG, _focusFGScaleAniIn, 1, 0, 667, AniTool.Elastic);
        }

        /// <summary>
        /// Unsubscribes itself so a later reuse of this animation raises FocusInEnd only if FocusIn
        /// subscribes again.
        /// </summary>
        void FocusBGScaleAniInFinished(object sender, EventArgs e)
        {
            _focusBGScaleAniIn.Finished -= FocusBGScaleAniInFinished;
            if (OnFocusChange != null)
            {
                OnFocusChange(FunctionButtonFocusType.FocusInEnd);
            }
        }

        /// <summary>
        /// Reverses FocusIn over 333 ms: the focus layer shrinks and fades to 0 while the normal
        /// layer, set larger first, shrinks back to scale 1 and fades in.
        /// </summary>
        public void FocusOut()
        {
            SAFLogger.Log("item focus out.");
            if (OnFocusChange != null)
            {
                OnFocusChange(FunctionButtonFocusType.FocusOutBegin);
            }

            // Stops the elastic grow so it does not fight the shrink started below.
            StopAni(_focusBGScaleAniIn);
            StopAni(_focusFGScaleAniIn);
            // One EaseInOut curve is shared by all four scale animations so the layers move in
            // step.
            AlphaFunction _scaleF = new AlphaFunction(AlphaFunction.BuiltinFunctions.EaseInOut);

            AniTool.PlayScaleAni(_focusBGView, _focusBGScaleAniOut, 0.73f, 0, 333, _scaleF);
            AniTool.PlayScaleAni(_focusFG, _focusFGScaleAniOut, 0.78f, 0, 333, _scaleF);
            AniTool.PlayOpacityAni(_focusBGView, _focusBGOpacityAni, 0, 0, 333);
            AniTool.PlayOpacityAni(_focusFG, _focusFGOpacityAni, 0, 0, 333);

            // The normal layer jumps to 1.36 and 1.25 before animating to 1, so it appears to
            // settle inward as the focus layer recedes; each pivot sets the point that stays fixed
            // while scaling.
            this._normalBGView.Scale = new Vector3(1.36f, 1.36f, 1);
            this._normalBGView.PivotPoint = new Position(0.5f, 0.24f, 0.5f);
            this._normalFG.Scale = new Vector3(1.25f, 1.25f, 1);
            this._normalFG.PivotPoint = PivotPoint.Center;

            // Same remove-then-add pattern as FocusIn, so FocusOutEnd is raised once per finish.
            _normalBGScaleAni.Finished -= NormalBGScaleAniFinished;
            _normalBGScaleAni.Finished += NormalBGScaleAniFinished;
            AniTool.PlayScaleAni(_normalBGView, _normalBGScaleAni, 1, 0, 333, _scaleF);
            AniTool.PlayScaleAni(_normalFG, _normalFGScaleAni, 1, 0, 333, _scaleF);
            AniTool.PlayOpacityAni(_normalBGView, _normalBGOpacityAni, 1, 0, 333);
            AniTool.PlayOpacityAni(_normalFG, _normalFGOpacityAni, 1, 0, 333);

            // Ends any marquee started by FocusIn; the Immediate stop mode set in SetLayout halts
            // it at once rather than after the current loop.
            if (this._focusText != null)
            {
                this._focusText.EnableAutoScroll = false;
            }
        }

        void NormalBGScaleAniFinished(object sender, EventArgs e)
        {
            _normalBGScaleAni.Finished -= NormalBGScaleAniFinished;
            if (OnFocusChange != null)
            {
                OnFocusChange(FunctionButtonFocusType.FocusOutEnd);
            }
        }

        /// <summary>
        /// Geometry for a 174 x 250 button: the focus background fills the full 174 width, while
        /// the 120-wide normal background is centred with an offset of 27, (174 - 120) / 2.
        /// </summary>
        private void SetLayout()
        {
            SAFLogger.Log("");
            this.Size2D = new Size2D(174, 250);

            this._normalBG.Size2D = new Size2D(120, 120);
            this._normalBG.Position = new Position(0, 0, 0);
            this._normalFG.Size2D = new Size2D(80, 80);
            // 47 = 27 + (120 - 80) / 2 centres the 80 icon on the normal background image.
            this._normalFG.Position = new Position(47, 47, 0);
            this._normalText.PivotPoint = PivotPoint.Center;
            this._normalText.WidthResizePolicy = ResizePolicyType.FillToParent;
            this._normalText.HeightResizePolicy = ResizePolicyType.FillToParent;
            // Places the label 22 below the 120 background image inside the normal background
            // view.
            this._normalText.Position = new Position(0, 142, 0);
            // The flags are read here because the constructor stores them before calling
            // SetLayout.
            if (_highContrast)
            {
                this._normalText.TextColor = SAFContentRowOSD.R_WHITETEXT_TITLE2_COLOR;
                this._normalText.Outline = this._textOutlineMap;
            }
            else
            {
                this._normalText.TextColor = SAFContentRowOSD.R_BLACKTEXT_TITLE2_COLOR;
            }
            if (_enlarge)
            {
                this._normalText.PointSize = 32.0f;
            }else
            {
                this._normalText.PointSize = 26.0f;
            }
            this._normalText.FontFamily = "QuavilorOneUI_600";
            this._normalText.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center;
            this._normalText.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
            this._normalText.AutoScrollSpeed = 50;
            this._normalText.AutoScrollLoopDelay = 1f;
            this._normalText.AutoScrollStopMode = AutoScrollStopMode.Immediate;
            this._normalText.AutoScrollGap = 50;
            this._normalText.AutoScrollLoopCount = 0;

            this._normalBGView.Size2D = new Size2D(120, 175);
            this._normalBGView.Position2D = new Position2D(27, 27);
            this._normalBGView.Add(_normalBG);
            this._normalBGView.Add(_normalText);
            // Height comes from the natural size once font and text are set, while the width stays
            // at the 120 background width.
            this._normalText.Size2D = new Size2D(120, this._normalText.NaturalSize2D.Height);
            this._normalBGView.Opacity = 1;
            this._normalFG.Opacity = 1;

            this.Add(_normalBGView);
            this.Add(_normalFG);

            this._focusBG.Size2D = new Size2D(174, 174);
            this._focusBG.Position = new Position(0, 0, 0);

            this._focusFG.Size2D = new Size2D(100, 100);
            // 37 = (174 - 100) / 2 centres the focus icon; it starts at 0.8 so FocusIn can grow it
            // to 1.
            this._focusFG.Position = new Position(37, 37, 0);
            this._focusFG.Scale = new Vector3(0.8f, 0.8f, 1);
            this._focusFG.PivotPoint = PivotPoint.Center;

            this._focusText.PivotPoint = PivotPoint.Center;
            this._focusText.WidthResizePolicy = ResizePolicyType.FillToParent;
            this._focusText.HeightResizePolicy = ResizePolicyType.FillToParent;
            // Places the focus label 33 below the 174 focus image.
            this._focusText.Position = new Position(0, 207, 0);
            if (_highContrast)
            {
                this._focusText.TextColor = SAFContentRowOSD.R_WHITETEXT_TITLE2_COLOR;
                this._focusText.Outline = this._textOutlineMap;
            }
            else
            {
                this._focusText.TextColor = SAFContentRowOSD.R_BLACKTEXT_TITLE2_COLOR;
            }
            // The focused label is 36 regardless of _enlarge; only the normal label switches
            // between 26 and 32.
            this._focusText.PointSize = 36.0f;

            this._focusText.FontFamily = "QuavilorOneUI_600";

            this._focusText.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center;
            this._focusText.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
            this._focusText.AutoScrollSpeed = 50;
            this._focusText.AutoScrollLoopDelay = 1f;
            this._focusText.AutoScrollStopMode = AutoScrollStopMode.Immediate;
            this._focusText.AutoScrollGap = 50;
            this._focusText.AutoScrollLoopCount = 0;

            // Pivot y of 0.348 on the 250 height is 87, the centre of the 174 focus image, so
            // scaling between 0.73 and 1 stays centred on that image.
            this._focusBGView.PivotPoint = new Position(0.5f, 0.348f, 0);
            this._focusBGView.PositionUsesPivotPoint = false;
            this._focusBGView.Position2D = new Position2D(-27, -27);
            this._focusBGView.Scale = new Vector3(0.73f, 0.73f, 1);
            this._focusBGView.Size2D = new Size2D(174, 250);
            this._focusBGView.Position2D = new Position2D(0, 0);
            this._focusBGView.Add(_focusBG);
            this._focusBGView.Add(_focusText);
            this._focusText.Size2D = new Size2D(174, this._focusText.NaturalSize2D.Height);
            // The focus layer starts invisible and shrunk until FocusIn reveals it.
            this._focusBGView.Opacity = 0;
            this._focusFG.Opacity = 0;

            this.Add(_focusBGView);
            this.Add(_focusFG);
        }
        #region constructor and destructor
        /// <summary>
        /// Flags and text are stored before the switch because the Create methods read _text and
        /// SetLayout reads both flags; an unlisted style logs and throws instead of returning a
        /// half-built button.
        /// </summary>
        public FuncButton(ButtonStyle style, bool highContrast, bool enlarge, string text, string ttsText)
        {
            SAFLogger.Log("style is " + style);
            _textOutlineMap = new PropertyMap();
            _textOutlineMap.Add("color", new PropertyValue(new Color(0.13f, 0.19f, 0.21f, 0.25f)));
            _textOutlineMap.Add("width", new PropertyValue(1));

            _highContrast = highContrast;
            _enlarge = enlarge;
            _style = style;
            _text = text;
            _ttsText = ttsText;
            switch (_style)
            {
                // Show-all and show-more share assets and layout, as do the two clear styles
                // below.
                case ButtonStyle.ShowAllButton:
                case ButtonStyle.ShowMoreButton:
                    {
                        SAFLogger.Log("");
                        this.CreateShowAll();
                        this.SetLayout();
                        break;
                    }
                case ButtonStyle.ClearAllButton:
                case ButtonStyle.ClearHistoryButton:
                    {
                        SAFLogger.Log("");
                        this.CreateClearAll();
                        this.SetLayout();
                        break;
                    }
                default:
                    SAFLogger.Log("style is " + style);
                    throw new Exception("unknown button style.");
            }
        }
        #endregion
        /// <summary>
        /// Updates the live labels without relayout; only colour and outline change, so label
        /// heights are kept.
        /// </summary>
        public void SetHighContrastOn()
        {
            _highContrast = true;

            this._normalText.TextColor = SAFContentRowOSD.R_WHITETEXT_TITLE2_COLOR;
            this._normalText.Outline = this._textOutlineMap;

            this._focusText.TextColor = SAFContentRowOSD.R_WHITETEXT_TITLE2_COLOR;
            this._focusText.Outline = this._textOutlineMap;
        }

        public void SetHighContrastOff()
        {
            _highContrast = false;
            this._normalText.TextColor = SAFContentRowOSD.R_BLACKTEXT_TITLE2_COLOR;
            // An empty PropertyMap removes the outline set in high-contrast mode.
            this._normalText.Outline = new PropertyMap();

            this._focusText.TextColor = SAFContentRowOSD.R_BLACKTEXT_TITLE2_COLOR;
            this._focusText.Outline = new PropertyMap();
        }

        /// <summary>
        /// Changing the point size changes the natural height, so each label is resized to it while
        /// keeping its fixed width.
        /// </summary>
        public void SetEnlargeOn()
        {
            _enlarge = true;
            this._normalText.PointSize = 32.0f;
            this._normalText.Size2D = new Size2D(120, this._normalText.NaturalSize2D.Height);

            this._focusText.PointSize = 36.0f;
            this._focusText.Size2D = new Size2D(174, this._focusText.NaturalSize2D.Height);
        }

        public void SetEnlargeOff()
        {
            _enlarge = false;
            this._normalText.PointSize = 26.0f;
            this._normalText.Size2D = new Size2D(120, this._normalText.NaturalSize2D.Height);

            // The focused size stays 36 here as well, matching SetLayout.
            this._focusText.PointSize = 36.0f;
            this._focusText.Size2D = new Size2D(174, this._focusText.NaturalSize2D.Height);
        }
        /// <summary>
        /// Stores the TTS text used by the next FocusIn and refits only label heights; a null label
        /// is skipped.
        /// </summary>
        public void SetText(string text, string ttsText)
        {
            _text = text;
            _ttsText = ttsText;
            if (this._normalText != null)
            {
                this._normalText.Text = text;
                this._normalText.SizeHeight = this._normalText.NaturalSize2D.Height;
            }

            if (this._focusText != null)
            {
                this._focusText.Text = text;
                this._focusText.SizeHeight = this._focusText.NaturalSize2D.Height;
            }
        }

        #region dispose
        /// <summary>
        /// Animations are released before the views they target, labels and images before the
        /// container views holding them, and the base View last.
        /// </summary>
        public void Dispose()
        {
            SAFContentRowUtil.DisposeAndEraseAni(ref _focusBGOpacityAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _focusFGOpacityAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _normalBGOpacityAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _normalFGOpacityAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _focusBGScaleAniIn);
            SAFContentRowUtil.DisposeAndEraseAni(ref _focusFGScaleAniIn);
            SAFContentRowUtil.DisposeAndEraseAni(ref _focusBGScaleAniOut);
            SAFContentRowUtil.DisposeAndEraseAni(ref _focusFGScaleAniOut);
            SAFContentRowUtil.DisposeAndEraseAni(ref _normalBGScaleAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _normalFGScaleAni);

            SAFContentRowUtil.DisposeAndErase(ref _focusText);
            SAFContentRowUtil.DisposeAndErase(ref _normalText);
            SAFContentRowUtil.DisposeAndErase(ref _focusFG);
            SAFContentRowUtil.DisposeAndErase(ref _normalFG);
            SAFContentRowUtil.DisposeAndErase(ref _focusBG);
            SAFContentRowUtil.DisposeAndErase(ref _normalBG);

            SAFContentRowUtil.DisposeAndErase(ref _focusBGView);
            SAFContentRowUtil.DisposeAndErase(ref _normalBGView);
            base.Dispose();
        }
        #endregion
    } //class FuncButton : View
}
