/*
 * Builds a TV menu icon with three visual states, normal, focused and selected, and keeps its text
 * in step with the platform's focus-zoom and high-contrast settings. The constructor reads both
 * settings, builds the image and label tree, and registers for changes, which arrive through
 * OnChange. BindData fills images and titles from resource data, then BindExtension loads the
 * frame animation once and decides whether the animated selected state stays visible. OnFocused,
 * OnUnfocused and OnSelected switch the state by showing and hiding layers, and DisposeItem
 * releases the children and the animation.
 */
using System.Diagnostics;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace  Tizen.Tv.App.FirstScreen.Components.MusicID
{
    public class MusicIDIconView : View, IConfigIntListener
    {
        static readonly float SelectedScaleRatio = 1.1f;
        static readonly float FocusScaleRatio = 1.38f;
        static bool _doAnimation = false;

        ImageView _animationBg;
        ImageView _focusedBg;
        ImageView _focusedFg;
        ImageView _normalBg;
        ImageView _normalFg;
        TextLabel _normalTitle;
        TextLabel _selectedTitle;
        bool _enlarge;
        bool _highContrast;
        FrameAnimation frameAnimation = null;
        bool frameAnimationInited = false;

        public MusicIDIconView()
        {
            Logger.Error("[MusicID] MusicIDIconView construct.");
            // Must run before the labels are built, because their point size and colour below read
            // _enlarge and _highContrast.
            InitAccessibility();
            _focusedBg = new ImageView();
            _focusedBg.Size2D = new Size2D(149, 149);
            // Centred horizontally in the icon; the 80x80 foreground at 34,34 sits roughly in the
            // middle of this 149 box, since (149 - 80) / 2 = 34.5.
            _focusedBg.Position2D = new Position2D((MusicIDUtil.IconWidth - 149) / 2, 19);

            _focusedFg = new ImageView();
            _focusedFg.Size2D = new Size2D(80, 80);
            _focusedFg.Position2D = new Position2D(34, 34);

            _focusedBg.Add(_focusedFg);
            Add(_focusedBg);
            _focusedBg.Hide();

            _normalBg = new ImageView();
            _normalBg.Size2D = new Size2D(120, 120);
            // Smaller than the focused background; the foreground offset of 20 centres it exactly,
            // since (120 - 80) / 2 = 20.
            _normalBg.Position2D = new Position2D((MusicIDUtil.IconWidth - 120) / 2, 28);

            _normalFg = new ImageView();
            _normalFg.Size2D = new Size2D(80, 80);
            _normalFg.Position2D = new Position2D(20, 20);
            _normalBg.Add(_normalFg);
            Add(_normalBg);

            // Full-icon layer that the frame animation draws into and that also holds
            // _selectedTitle, so hiding it hides the selected title too.
            _animationBg = new ImageView();
            _animationBg.Size2D = new Size2D(MusicIDUtil.IconWidth, MusicIDUtil.IconHeight);
            _animationBg.Position2D = new Position2D(0, 0);
            Add(_animationBg);
            _animationBg.Hide();

            _normalTitle = new TextLabel();
            Logger.Error("MusicIDUtil.IconNormalTextY = " + MusicIDUtil.IconNormalTextY);
            _normalTitle.Position2D = new Position2D(MusicIDUtil.IconNormalTextSideGap, MusicIDUtil.IconNormalTextY);
            _normalTitle.FontFamily = "QuavilorOne 600";
            _normalTitle.SizeWidth = MusicIDUtil.IconNormalTextW;
            if (_enlarge)
            {
                _normalTitle.PointSize = 32f;
            }
            else
            {
                _normalTitle.PointSize = 26f;
            }
            if (_highContrast)
            {
                _normalTitle.TextColor = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                _normalTitle.TextColor = new Color(0.149f, 0.149f, 0.149f, 1f);
            }
            // Combined with PositionUsesPivotPoint, the Y position gives the label's vertical
            // centre rather than its top.
            _normalTitle.PivotPoint = Position.PivotPointCenterLeft;
            _normalTitle.PositionUsesPivotPoint = true;
            _normalTitle.AutoScrollStopMode = AutoScrollStopMode.Immediate;
            _normalTitle.HorizontalAlignment = HorizontalAlignment.Center;
            Add(_normalTitle);

            _selectedTitle = new TextLabel();
            _selectedTitle.Position = new Position(MusicIDUtil.IconSelectedTextSideGap,
                MusicIDUtil.IconSelectedTextY, 0);

            _selectedTitle.FontFamily = "QuavilorOne 600";
            _selectedTitle.TextColor = new Color(1f, 1f, 1f, 1f);
            _selectedTitle.SizeWidth = MusicIDUtil.IconNormalTextW;
            if (_enlarge)
            {
                _selectedTitle.PointSize = 32f;
            }
            else
            {
                _selectedTitle.PointSize = 26f;
            }
            _selectedTitle.PivotPoint = Position.PivotPointCenterLeft;
            _selectedTitle.HorizontalAlignment = HorizontalAlignment.Center;
            _selectedTitle.PositionUsesPivotPoint = true;
            // Parented to the animation layer, so this title only shows while the selected state
            // is shown.
            _animationBg.Add(_selectedTitle);
            _selectedTitle.Hide();

            frameAnimation = new FrameAnimation();
            frameAnimation.FPS = 180;

            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.FocusZoom, this);
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.HighContrast, this);
        }

        void InitAccessibility()
        {
            int highContrastvalue = -1;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.HighContrast, out highContrastvalue);
            // Any nonzero value turns the setting on, not just 1; EnlargeChangeCB and
            // HighContrastChangeCB use the same rule.
            _highContrast = (highContrastvalue == 0 ? false : true);

            int enlargeValue = 0;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.FocusZoom, out enlargeValue);
            _enlarge = (enlargeValue == 0 ? false : true);
        }

        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            if (key == ConfigAdapter.EIntKey.FocusZoom)
            {
                EnlargeChangeCB(changedValue);
            }
            else if (key == ConfigAdapter.EIntKey.HighContrast)
            {
                HighContrastChangeCB(changedValue);
            }
            else
            {
                Logger.Error("[MusicID] MusicIDIconView, onChange, else");
            }
        }

        /// <summary>
        /// Only the normal title changes colour: white when on, dark grey when off. The selected
        /// title stays white in both modes. The null checks skip labels that are no longer set.
        /// </summary>
        void HighContrastChangeCB(int value)
        {
            if (value == 0)
            {
                _highContrast = false;
                if (_normalTitle != null)
                {
                    _normalTitle.TextColor = new Color(0.149f, 0.149f, 0.149f, 1f);
                }
            }
            else
            {
                _highContrast = true;
                if (_normalTitle != null)
                {
                    _normalTitle.TextColor = new Color(1f, 1f, 1f, 1f);
                }
            }
        }

        /// <summary>
        /// Switches both titles between 26 and 32 points, matching the sizes the constructor picks.
        /// </summary>
        void EnlargeChangeCB(int value)
        {
            if (value == 0)
            {
                _enlarge = false;
                if (_normalTitle != null)
                {
                    _normalTitle.PointSize = 26f;
                }
                if (_selectedTitle != null)
                {
                    _selectedTitle.PointSize = 26f;
                }
            }
            else
            {
                _enlarge = true;
                if (_normalTitle != null)
                {
                    _normalTitle.PointSize = 32f;
                }
                if (_selectedTitle != null)
                {
                    _selectedTitle.PointSize = 32f;
                }
            }
        }

        public void DisposeItem()
        {
            Logger.Error("[MusicID]  DisposeItem");
            MusicIDUtil.DisposeAndErase(ref _focusedBg);
            MusicIDUtil.DisposeAndErase(ref _focusedFg);
            MusicIDUtil.DisposeAndErase(ref _normalBg);
            MusicIDUtil.DisposeAndErase(ref _normalFg);
            MusicIDUtil.DisposeAndErase(ref _normalTitle);
            MusicIDUtil.DisposeAndErase(ref _selectedTitle);
            MusicIDUtil.DisposeAndEraseAni(ref frameAnimation);
        }

        /// <summary>
        /// Auto-scroll starts only when the text is wider than the label. For example, a 400 px
        /// title in a 300 px label scrolls, while a 250 px one stays still.
        /// </summary>
        public void OnFocused()
        {
            Logger.Error("[MusicID] OnFocused.");
            if (_normalTitle != null &&
                _normalTitle.NaturalSize2D.Width > _normalTitle.SizeWidth)
            {
                _normalTitle.EnableAutoScroll = true;
            }
            _focusedBg.Show();
            _normalBg.Hide();
        }

        public void OnUnfocused()
        {
            Logger.Error("[MusicID]  OnUnfocused");
            if (null != _normalTitle)
            {
                _normalTitle.EnableAutoScroll = false;
            }
            _normalBg.Show();
            _focusedBg.Hide();
        }

        /// <summary>
        /// Replaces every other layer with the animation layer and its white title. The animation
        /// loops until OnStopAnimation or BindExtension stops it.
        /// </summary>
        public void OnSelected()
        {
            Logger.Error("[MusicID] iconView, onSelected");
            _selectedTitle.Show();
            if (frameAnimation != null)
            {
                _animationBg.Show();
                frameAnimation.Looping = true;
                frameAnimation.Attach(_animationBg);
                frameAnimation.Play();
            }
            _focusedBg.Hide();
            _normalBg.Hide();
            _normalTitle.Hide();
        }

        /// <summary>
        /// Only stops the frames; the animation layer and selected title stay shown until a later
        /// bind or state change hides them.
        /// </summary>
        public void OnStopAnimation()
        {
            Logger.Error("[MusicID] iconView, OnStopAnimation");
            if (frameAnimation != null)
            {
                frameAnimation.Stop();
            }
        }

        /// <summary>
        /// Returns this view so the factory can hand it straight back, or null when there is no
        /// data. Titles are set on both labels so switching state never shows stale text.
        /// </summary>
        public MusicIDIconView BindData(ResourceMusicIDIconData data)
        {
            Logger.Error("[MusicID] DetectIconView BindData.");
            if (data == null) {
                Logger.Error("[MusicID] DetectIconView data is null.");
                return null;
            }
            _focusedBg.SetImage(data.focused_bg_icon);
            _focusedFg.SetImage(data.focused_icon);
            _normalBg.SetImage(data.unfocused_bg_icon);
            _normalFg.SetImage(data.unfocused_icon);
            _normalTitle.Text = data.title;
            _selectedTitle.Text = data.title;
            BindExtension(data);
            return this;
        }

        /// <summary>
        /// Both helpers show _normalTitle again, undoing OnSelected, which hides it.
        /// </summary>
        void ShowFocusItem()
        {
            _focusedBg?.Show();
            _normalBg?.Hide();
            _normalTitle?.Show();
        }

        void ShowNormalItem()
        {
            _focusedBg?.Hide();
            _normalBg?.Show();
            _normalTitle?.Show();
        }

        public void BindExtension(ResourceMusicIDIconData data)
        {
            Logger.Error("[MusicID] BindFocusAnimationData");
            var extension = data.extension;
            if (extension == null)
            {
                Logger.Debug("detect extension is null");
            }
            else
            {
                // The image list is taken from the first extension only; later binds with
                // different images keep the first set.
                if (!frameAnimationInited) {
                    frameAnimationInited = true;
                    frameAnimation.ImageArray = extension.animation_images;
                }
                // When the data turns the animation off, the selected state is removed and the
                // view falls back to whichever of focused or normal matches its current focus.
                // When the flag is on, nothing here changes.
                if (!extension.flag_animation)
                {
                    frameAnimation.Stop();
                    _animationBg.Hide();
                    if (HasFocus())
                    {
                        ShowFocusItem();
                    }
                    else
                    {
                        ShowNormalItem();
                    }
                }
            }
        }
    }
}
