/*
 * A settings-page tile view built on the accelerator icon view. It adds pagination dots, dimming,
 * a looping loading animation, and a focus-icon animation that is either a numbered PNG frame
 * sequence or a JSON vector animation. BindData reads the element's UI extension through
 * BindFocusAnimationData, which sets the shared playback fields (isDim, supportJsonAnimation,
 * startPlayIndex, endPlayIndex, repeatCount, remainFrame, frameCounts); ShowFocusIcon,
 * HideFocusIcon and OnSelected later read those fields. On selection, outside lite mode, the
 * visible background, icon and title are swapped with hidden twins, so the old set shrinks away
 * while the new set springs in. A 325 ms timer rejects repeated selects, and static helpers derive
 * tile sizes from the item count.
 */
namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    using Tizen.NUI;
    using Tizen.NUI.BaseComponents;
    using Tizen.NUI.Constants;
    using Tizen.TV.NUI;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Tizen.TV.Service.CoBA.BPI;
    using Tizen.TV.Service.CoBA.Common;
	using System;

    /// <summary>
    /// What to render on setting page.
    /// </summary>
    internal class SettingIconView : AcceleratorIconView
    {
        /// <summary>
        /// Unfocused tile sizes that share the base UnfocusedHeight; GetUnfocusedSize picks one of
        /// these by item count.
        /// </summary>
        private static readonly Size2D UnfocusedSizeOfSix = new Size2D(GUIDef.SETTING_ICON_6_WIDTH, UnfocusedHeight);
        private static readonly Size2D UnfocusedSizeOfSeven = new Size2D(GUIDef.SETTING_ICON_7_WIDTH, UnfocusedHeight);
        private static readonly Size2D UnfocusedSizeOfEight = new Size2D(GUIDef.SETTING_ICON_8_WIDTH, UnfocusedHeight);

        /// <summary>
        /// Vertical offset of the pagination dots from the view centre, since the pagination is
        /// centred on both pivot and parent origin.
        /// </summary>
        private static readonly float PaginationPositionY = 31;
        /// <summary>
        /// Indicator dot sizes: 9x9 is used in high contrast, 10x10 otherwise.
        /// </summary>
        private static readonly Size PaginationNormalSize9 = new Size(9, 9, 0);
        private static readonly Size PaginationNormalSize10 = new Size(10, 10, 0);

        /// <summary>
        /// Scale targets for the select animations: 0 collapses a view, 0.5 is the shrink target of
        /// the outgoing background, and 1 is full size for the incoming set.
        /// </summary>
        private static readonly Vector3 ScaleRate_0 = new Vector3(0f, 0f, 1f);
        private static readonly Vector3 ScaleRate_05 = new Vector3(0.5f, 0.5f, 1f);
        private static readonly Vector3 ScaleRate_1 = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// Easing used only for fading the outgoing title in the hide animation.
        /// </summary>
        private static readonly AlphaFunction AlphaFunction_TitleOpacity = new AlphaFunction(new Vector2(0.25f, 0.25f), new Vector2(0f, 1f));

        /// <summary>
        /// Opacity of a dimmed tile: 0.4 on a bright background and 0.2 otherwise. It is also the
        /// fade-in target of the show animation when the tile is dim.
        /// </summary>
        private static readonly float DimValue = GUIDef.BRIGHT_BACKGROUND ? 0.4f : 0.2f;

        /// <summary>
        /// Set true at the end of BindData and reset by PreSelected and UnbindData. If it is still
        /// false when PostSelected runs, no BindData ran during the selection, and SyncUIData
        /// copies content from the outgoing twins instead.
        /// </summary>
        private bool isUpdated = false;
        /// <summary>
        /// Taken from the extension's dim flag. It drives the opacities, suppresses
        /// SelectHandler(false) and TTS, and is the value OnSelected returns.
        /// </summary>
        private bool isDim = false;
		
        /// <summary>
        /// supportFocusAnimation mirrors animation_support. supportJsonAnimation becomes true only
        /// when the focused icon path contains ".json".
        /// </summary>
        private bool supportFocusAnimation = false;
        private bool supportJsonAnimation = false;
        private FrameAnimation loadingAnimation = null;
        private FrameAnimation frameAnimation = null;
        private VectorAnimationView vectorAnimationview = null;
        private EdenImageView loadingBg;
        /// <summary>
        /// Vector playback state: the segment startPlayIndex..endPlayIndex plays repeatCount times,
        /// then remainFrame extra frames play from startPlayIndex. unfocusedCurrentFrame is the
        /// still frame shown while the tile is unfocused.
        /// </summary>
        private int unfocusedCurrentFrame = 0;
        private int frameCounts = 0;
        private int endPlayIndex = 0;
        private int startPlayIndex = 0;
        private int repeatCount = 0;
        private int remainFrame = 0;
        /// <summary>
        /// True only while PreSelected runs, including any SelectHandler(false) listeners. A
        /// BindData reached from there leaves animation start to OnSelected.
        /// </summary>
        private bool bindDataFromOnSelected = false;
        /// <summary>
        /// Hidden twins of the base focusedIcon, focusedBg and title, exchanged with them on each
        /// selection. They stay null in lite mode.
        /// </summary>
        private EdenImageView focusedIconToHide;
        private EdenImageView focusedBgToHide;
        private ToggleTextLabel titleToHide;
        private Pagination pagination;
        private Timer blockSelectTimer;
        /// <summary>
        /// hideAnimation animates the outgoing twins and showAnimation animates the incoming views;
        /// both are null in lite mode.
        /// </summary>
        private AnimationExtension hideAnimation;
        private AnimationExtension showAnimation;

        public SettingIconView()
        {
            CreateAnimatableViews();

            var attributes = new Pagination.Attributes
            {
                IndicatorSize = GUIDef.HIGHCONTRAST_ON ? PaginationNormalSize9 : PaginationNormalSize10,
                IndicatorGap = 8,
                IndicatorNormalBG = GUIDef.PAGINATION_N,
                IndicatorFocusInImages = new string[] { GUIDef.PAGINATION_F },
                IndicatorFocusOutImages = new string[] { GUIDef.PAGINATION_OUT }
            };
            pagination = new Pagination(attributes);
            pagination.PositionY = PaginationPositionY;
            pagination.PositionUsesPivotPoint = true;
            pagination.PivotPoint = PivotPoint.Center;
            pagination.ParentOrigin = ParentOrigin.Center;
            Add(pagination);

            // Frame-sequence player for PNG focus animations, run at 30 frames per second;
            // BindFocusAnimationData fills its ImageArray.
            frameAnimation = new FrameAnimation();
            frameAnimation.FPS = 30;

            // Created once but not parented here. VectorAnimationPlay and
            // UnFocusedVectorAnimationPlay move it into focusedIcon or unfocusedIcon.
            vectorAnimationview = new VectorAnimationView();
            vectorAnimationview.ParentOrigin = PivotPoint.Center;
            vectorAnimationview.PositionUsesPivotPoint = true;
            vectorAnimationview.PivotPoint = ParentOrigin.Center;
            // The Tick handler returns false, so the timer stops after its first tick. This gives
            // a single 325 ms window in which OnSelected returns false at once.
            blockSelectTimer = new Timer(325);
            blockSelectTimer.Tick += (object sender, Timer.TickEventArgs args) =>
            {
                return false;
            };
        }

        /// <summary>
        /// It occurs when user selects an item by pressing the enter key.
        /// </summary>
        public static event Action<bool> SelectHandler;

        /// <summary>
        /// In lite mode this returns early, leaving the twins and both animations null. Code
        /// elsewhere checks the same flag or uses null-conditional calls before touching them.
        /// </summary>
        private void CreateAnimatableViews()
        {
            if (GUIDef.TIZEN_LITE_FLAG)
            {
                return;
            }

            focusedIconToHide = new EdenImageView();
            focusedBgToHide = new EdenImageView();
            titleToHide = new ToggleTextLabel();
            CreateCommonViews(focusedIconToHide, focusedBgToHide, titleToHide);
            // The hidden background starts transparent and collapsed, and the hidden title starts
            // collapsed. Once a swap makes them the visible set, the show animation grows them.
            focusedBgToHide.Opacity = 0f;
            focusedBgToHide.Scale = ScaleRate_0;
            titleToHide.Scale = ScaleRate_0;

            // These durations match the times passed in OnSelected: 417 for every hide track and
            // 667 as the latest show end time.
            hideAnimation = new AnimationExtension(417);
            hideAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;
            hideAnimation.EndAction = Animation.EndActions.StopFinal;

            showAnimation = new AnimationExtension(667);
            showAnimation.EndAction = Animation.EndActions.StopFinal;
            // Completing the show animation raises SelectHandler(true), pairing with the
            // SelectHandler(false) that PreSelected raises for a non-dim tile.
            showAnimation.Finished += (object sender, EventArgs args) =>
            {
                SelectHandler?.Invoke(true);
            };
        }

        /// <summary>
        /// The timer is stopped before disposal so no tick is pending, and Finished is detached
        /// before the vector view is disposed. Each field is nulled through its ref helper, and
        /// base cleanup runs last.
        /// </summary>
        public override void DisposeItem()
        {
            blockSelectTimer.Stop();
            blockSelectTimer.Dispose();
            blockSelectTimer = null;
            if(vectorAnimationview != null)
            {
                vectorAnimationview.Finished -= VectorAnimationViewFinished;
            }
            DisposeAndErase(ref vectorAnimationview);
            DisposeAndEraseAni(ref frameAnimation);
            DisposeAndEraseAni(ref loadingAnimation);
            DisposeAndErase(ref loadingBg);
            DisposeAndErase(ref pagination);
            DisposeAndErase(ref focusedBgToHide);
            DisposeAndErase(ref focusedIconToHide);
            DisposeAndErase(ref titleToHide);
            DisposeAndEraseAni(ref hideAnimation);
            DisposeAndEraseAni(ref showAnimation);
            base.DisposeItem();
        }

        /// <summary>
        /// The parameter shadows the isDim field. Both animations are cleared so an interrupted
        /// selection does not keep driving views that are about to change roles. The twin
        /// background is reset to scale 0 because, after the swap, it becomes focusedBg and must
        /// grow from nothing.
        /// </summary>
        private void PreSelected(bool isDim)
        {
            isUpdated = false;
            title.StopAutoScroll();

            if (!GUIDef.TIZEN_LITE_FLAG)
            {
                hideAnimation.Clear();
                showAnimation.Clear();
                focusedBgToHide.Scale = ScaleRate_0;
                // After these swaps the previously visible views sit in the ToHide fields and are
                // animated out. The former hidden views become the ones base.OnSelected binds.
                Swap(ref focusedBg, ref focusedBgToHide);
                Swap(ref focusedIcon, ref focusedIconToHide);
                Swap(ref title, ref titleToHide);
            }

            if (!isDim)
            {
                SelectHandler?.Invoke(false);
            }
        }

        /// <summary>
        /// On a bright background the focused background image is cleared rather than set.
        /// </summary>
        private void PostSelected(Tile tile)
        {
            focusedBg.SetImage(GUIDef.BRIGHT_BACKGROUND ? string.Empty : GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
            title.StartAutoScroll();

            if (!GUIDef.TIZEN_LITE_FLAG)
            {
                // The title starts transparent so the show animation can fade it in from 167.
                title.Opacity = 0f;

                // Settings for animation
                if (!isUpdated)
                {
                    SyncUIData(tile);
                }
            }
        }

        /// <summary>
        /// In JSON mode the icon is not copied, because the vector view is reparented rather than
        /// loaded as an image; only its frame is rewound.
        /// </summary>
        private void SyncUIData(Tile tile)
        {
            if (!supportJsonAnimation)
            {
                focusedIcon.SetImage(focusedIconToHide.ResourceUrl, tile);
            }
            else
            {
                vectorAnimationview.CurrentFrame = startPlayIndex;
            }
            
            focusedBg.SetImage(focusedBgToHide.ResourceUrl, tile);
            title.Text = titleToHide.Text;
        }

        private void Swap<T>(ref T item, ref T itemToHide)
        {
            var tmp = itemToHide;
            itemToHide = item;
            item = tmp;
        }
        /// <summary>
        /// Detaches itself, so it runs once per play. After the repeated segment ends, it plays the
        /// leftover frames once. For example, with startPlayIndex 10 and remainFrame 5 it plays
        /// frames 10 to 14.
        /// </summary>
        private void VectorAnimationViewFinished(object sender, EventArgs args)
        {
            VectorAnimationView view = sender as VectorAnimationView;
            view.Finished -= VectorAnimationViewFinished;
            if(remainFrame > 0)
            {
                FSLogger.Debug(string.Format("Finished callback(remainFrame : {0})", remainFrame));
                view.SetMinAndMaxFrame(startPlayIndex, startPlayIndex + remainFrame - 1);
                view.RepeatCount = 0;
                view.Play();
            }
        }
        /// <summary>
        /// The stored repeatCount counts full passes. It is reduced by one here, and a count of 0
        /// maps to 0. Finished is removed before it is added so repeated calls never subscribe
        /// twice. Without focus animation, only the still frame at startPlayIndex is shown, which
        /// BindFocusAnimationData has already moved to the final frame.
        /// </summary>
        private void VectorAnimationPlay()
        {
            if (vectorAnimationview != null)
            {
                if (supportFocusAnimation)
                {
                    vectorAnimationview.SetMinAndMaxFrame(startPlayIndex, endPlayIndex);
                    if (repeatCount > 0)
                    {
                        vectorAnimationview.RepeatCount = repeatCount - 1;
                    }
                    else
                    {
                        vectorAnimationview.RepeatCount = 0;
                    }
                    if (remainFrame > 0)
                    {
                        vectorAnimationview.Finished -= VectorAnimationViewFinished;
                        vectorAnimationview.Finished += VectorAnimationViewFinished;
                    }
                    focusedIcon.Add(vectorAnimationview);
                    vectorAnimationview.Play();
                }
                else
                {
                    vectorAnimationview.CurrentFrame = startPlayIndex;
                    focusedIcon.Add(vectorAnimationview);
                }
            }
        }

        /// <summary>
        /// Detaches the vector view from wherever it is and shows the unfocused still frame inside
        /// unfocusedIcon.
        /// </summary>
        private void UnFocusedVectorAnimationPlay()
        {
            if (vectorAnimationview != null)
            {
                vectorAnimationview.Unparent();
                vectorAnimationview.CurrentFrame = unfocusedCurrentFrame;
                unfocusedIcon.Add(vectorAnimationview);
            }
        }

        /// <summary>
        /// Returns false while the select timer runs; otherwise it returns isDim. The running focus
        /// animation is stopped first so it does not play on views about to be swapped out. In
        /// frame mode the static focused icon is restored so the outgoing icon keeps a still image.
        /// </summary>
        public override bool OnSelected(TileViewModel data)
        {
            if (blockSelectTimer.IsRunning())
            {
                return false;
            }

            if (supportJsonAnimation)
            {
                if(vectorAnimationview != null)
                {
                    if (supportFocusAnimation)
                    {
                        vectorAnimationview.Finished -= VectorAnimationViewFinished;
                        vectorAnimationview.Stop(VectorAnimationView.EndActions.StopFinal);
                        vectorAnimationview.Unparent();
                    }
                }
            }
            else
            {
                if (supportFocusAnimation && (frameAnimation != null))
                {
                    frameAnimation.Stop();
                    focusedIcon.SetImage(data.CurrentElement.FocusedIcon, data.Tile);
                }
            }

            // The focus view is captured before the selection work, so the title is spoken only if
            // focus has not moved by the end.
            var view = FocusManager.Instance.GetCurrentFocusView();

            blockSelectTimer.Start();

            // The flag brackets only PreSelected, so BindData triggered by SelectHandler(false)
            // does not start the focus animations. OnSelected starts them itself below.
            bindDataFromOnSelected = true;
            PreSelected(isDim);
            bindDataFromOnSelected = false;
            base.OnSelected(data);
            PostSelected(data.Tile);

            if (GUIDef.TIZEN_LITE_FLAG)
            {
                SelectHandler?.Invoke(true);
            }
            else
            {
                // Outgoing set over 0 to 417: the background fades and shrinks to half, and the
                // title collapses while its opacity drops by 250 with its own easing.
                hideAnimation.AnimationToExtension(focusedBgToHide, "Opacity", 0, 0, 417);
                hideAnimation.AnimationToExtension(focusedBgToHide, "Scale", ScaleRate_05, 0, 417);
                hideAnimation.AnimationToExtension(titleToHide, "Scale", ScaleRate_0, 0, 417);
                hideAnimation.AnimationToExtension(titleToHide, "Opacity", 0, 0, 250, AlphaFunction_TitleOpacity);
                hideAnimation.Play();

                // Incoming set: the background fades in from 83 and the title from 167, both to
                // DimValue when the tile is dim. Both scale elastically to full size by 667.
                showAnimation.AnimationToExtension(focusedBg, "Opacity", isDim ? DimValue : 1, 83, 500, GUIDef.ALPHAFUNCTION_BASIC);
                showAnimation.AnimationToExtension(focusedBg, "Scale", ScaleRate_1, 83, 667, GUIDef.ALPHAFUNCTION_ELASTIC);
                showAnimation.AnimationToExtension(title, "Scale", ScaleRate_1, 83, 667, GUIDef.ALPHAFUNCTION_ELASTIC);
                showAnimation.AnimationToExtension(title, "Opacity", isDim ? DimValue : 1, 167, 500, GUIDef.ALPHAFUNCTION_BASIC);
                showAnimation.Play();
            }

            // The twins have just been swapped, so the focus animation is restarted on the new
            // focusedIcon. Focus decides whether the animated or the unfocused still frame is
            // shown.
            if (supportJsonAnimation)
            {
                if (Focused)
                {
                    FSLogger.Debug("Play FoucsedVectorAnimation");
                    VectorAnimationPlay();
                }
                else
                {
                    FSLogger.Debug("Play UnFoucsedVectorAnimation");
                    UnFocusedVectorAnimationPlay();
                }
            }
            else
            {
                if (supportFocusAnimation && (frameAnimation != null))
                {
                    focusedIcon.SetImage(string.Empty, null);
                    frameAnimation.Attach(focusedIcon);
                    frameAnimation.Play();
                }
            }

            if (view == FocusManager.Instance.GetCurrentFocusView() &&
                !string.IsNullOrWhiteSpace(title.Text) &&
                !isDim)
            {
                TtsWrapper.GetInstance().Play(title.Text);
            }

            return isDim;
        }

        /// <summary>
        /// A null tile is passed straight to base with no pagination or animation setup.
        /// </summary>
        public override void BindData(TileViewModel tile)
        {
            FSLogger.Debug("Enter");
            if (tile == null)
            {
                base.BindData(tile);
                return;
            }

            var ele = tile.CurrentElement;
            // IndexInAllElements carries the dot index in Item1 and the dot count in Item2. A
            // count of 1 hides the dots; a count of 4 shows four dots with the Item1 dot focused.
            int dotCount = ele.IndexInAllElements.Item2;
            int dotIndex = ele.IndexInAllElements.Item1;
            FSLogger.Debug($"Dot count = {dotCount} dot index = {dotIndex}");
            if(GUIDef.HIGHCONTRAST_ON)
            {
                pagination.FocusedIndicatorOpacity = 0.3f;
            }
            else
            {
                pagination.FocusedIndicatorOpacity = 1.0f;
            }
            if (dotCount == 1)
            {
                pagination.Hide();
            }
            else
            {
                pagination.Show();
                pagination.IndicatorCount = dotCount;
                pagination.FocusedIndicatorIndex = dotIndex;
            }

            // Binding new data ends any select block, so the new content can be selected at once.
            blockSelectTimer.Stop();
            unfocusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_N, null);
            focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);

            if (Focused)
            {
                // In BindData callback called at first launch,
                // setting the focus view to true but focused bg is loss.
                // Add this code to fix focus view patch only 4 function pages
                focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
            }

            // BindFocusAnimationData runs after base.BindData, so its opacities and images are the
            // ones left in place. isUpdated is set last, marking the view as freshly bound.
            base.BindData(tile);
            BindFocusAnimationData(ele);
            UpdateTitle(ele.Subtitle, ele.Title, tile.Tile.ID);
            isUpdated = true;
            FSLogger.Debug("Exit");
        }

        public override void UnbindData()
        {
            isUpdated = false;
            base.UnbindData();
        }

        /// <summary>
        /// Restores the normal focused background, which OnUnfocused may have replaced with the
        /// selected variant.
        /// </summary>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
            base.OnFocused(tile, ttsMode, groupCount, groupTile, buttonText);
        }

        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            // When focus leaves because of a selection, the focused background switches to the
            // selected image.
            if (selected)
            {
                focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_S, null);
            }
            base.OnUnfocused(tile);
        }

        /// <summary>
        /// When the tile already has focus, the new title and subtitle start scrolling at once
        /// instead of waiting for a focus change.
        /// </summary>
        protected override void UpdateTitle(string titleText, string subtitleText, string ID)
        {
            base.UpdateTitle(titleText, subtitleText, ID);
            if (Focused)
            {
                title.StartAutoScroll();
                subtitle.StartAutoScroll();
            }
        }

        /// <summary>
        /// Returns the with-subtitle position, so the title sits in the same place whether or not a
        /// subtitle is present.
        /// </summary>
        protected override Position GetTitlePositionNoSubtitle()
        {
            return TitlePositionWithSubtitle;
        }
        /// <summary>
        /// Json extension data for focused animation setting.
        /// </summary>
        public class SettingExtension
        {
            /// <summary>
            /// Gets or sets dim.
            /// </summary>
            public bool dim { get; set; }

            /// <summary>
            /// Gets or sets animation_support.
            /// </summary>
            public bool animation_support { get; set; }

            /// <summary>
            /// Gets or sets focused_icon_animation_count.
            /// </summary>
            public int focused_icon_animation_count { get; set; }

            /// <summary>
            /// Gets or sets focused_icon_animation_start_index.
            /// </summary>
            public int focused_icon_animation_start_index { get; set; }

            /// <summary>
            /// Gets or sets focused_icon_animation_end_index.
            /// </summary>
            public int focused_icon_animation_end_index { get; set; }

            /// <summary>
            /// Gets or sets flag_loading.
            /// </summary>
            public bool flag_loading { get; set; }

            /// <summary>
            /// Gets or sets loading_icon.
            /// </summary>
            public string loading_icon { get; set; }

            /// <summary>
            /// Gets or sets loading_icon_animation_count.
            /// </summary>
            public int  loading_icon_animation_count { get; set; }

            /// <summary>
            /// Gets or sets unfocused_icon_index.
            /// </summary>
            public int  unfocused_icon_index { get; set; }
        }

        /// <summary>
        /// Converts the element's UiExtension JSON into SettingExtension with Json.NET. If there is
        /// no extension, it returns early and leaves the state from the previous binding in place.
        /// The same method sets dimming, the loading animation and the focus animation mode in
        /// turn.
        /// </summary>
        private void BindFocusAnimationData(TileElement tileElement)
        {
            var settingExtension = ((JToken)tileElement.UiExtension)?.ToObject<SettingExtension>();

            if (settingExtension == null)
            {
                FSLogger.Debug("setting extension is null");
                return;
            }
            FSLogger.Debug("settingExtension.dim: " + settingExtension.dim);
            isDim = settingExtension.dim;
            if (isDim)
            {
                pagination.Opacity = DimValue;
                focusedBg.Opacity = DimValue;
                unfocusedBg.Opacity = DimValue;
                title.Opacity = DimValue;
                subtitle.Opacity = DimValue;
            }
            else
            {
                pagination.Opacity = 1;
                focusedBg.Opacity = 1;
                unfocusedBg.Opacity = 1;
                title.Opacity = 1;
                subtitle.Opacity = 1;
            }

            // On a bright background, all background images are cleared, including the twin that a
            // later selection will swap in.
            if (GUIDef.BRIGHT_BACKGROUND)
            {
                unfocusedBg.SetImage(string.Empty, null);
                focusedBg.SetImage(string.Empty, null);
                if (!GUIDef.TIZEN_LITE_FLAG)
                {
                    focusedBgToHide.SetImage(string.Empty, null);
                }
            }

            FSLogger.Debug("settingExtension.flag_loading: " + settingExtension.flag_loading);
            // The loading view and its animation are built only when absent. They keep the frames
            // of the binding that created them until a binding without flag_loading disposes them.
            // Frame names are loading_icon plus a two-digit index plus ".png"; a count of 3 gives
            // prefix00.png, prefix01.png and prefix02.png.
            if (settingExtension.flag_loading)
            {
                if (loadingBg == null)
                {
                    loadingBg = new EdenImageView();
                    loadingBg.PositionUsesPivotPoint = true;
                    loadingBg.PivotPoint = PivotPoint.Center;
                    loadingBg.ParentOrigin = ParentOrigin.Center;
                    loadingBg.Size2D = new Size2D(146,146);
                    loadingBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
                    focusedLayer.Add(loadingBg);
                    if (Focused)
                    {
                        loadingBg.Show();
                    }
                }
                if (loadingAnimation == null)
                {
                    loadingAnimation = new FrameAnimation();
                    loadingAnimation.FPS = 30;
                    loadingAnimation.Looping = true;
                    loadingAnimation.ImageArray = new string[settingExtension.loading_icon_animation_count];
                    for(int i = 0; i < settingExtension.loading_icon_animation_count;++i)
                    {
                        loadingAnimation.ImageArray[i] = settingExtension.loading_icon + i.ToString("D2") + ".png";
                    }
                    loadingAnimation.Attach(loadingBg);
                    loadingAnimation.Play();
                }
            }
            else
            {
                if(loadingAnimation != null)
                {
                    DisposeAndEraseAni(ref loadingAnimation);
                }
                if (loadingBg != null)
                {
                    DisposeAndErase(ref loadingBg);
                }
            }

            FSLogger.Debug("settingExtension.animation_support: " + settingExtension.animation_support);
            FSLogger.Debug("settingExtension.focused_icon_animation_count: " + settingExtension.focused_icon_animation_count);
            var startAniImagePath = tileElement.FocusedIcon;
            var endAniImagePath = tileElement.UnfocusedIcon;
            supportFocusAnimation = settingExtension.animation_support;
            frameCounts = settingExtension.focused_icon_animation_count;
            // Reset on every binding, so the mode always follows the current focused icon path.
            supportJsonAnimation = false;

            // JSON mode: the image icons are blanked because the vector view draws the icon
            // instead.
            if(startAniImagePath.Contains(".json"))
            {
                focusedIcon.SetImage(string.Empty, null);
                unfocusedIcon.SetImage(string.Empty, null);
                if (!GUIDef.TIZEN_LITE_FLAG)
                {
                    focusedIconToHide.SetImage(string.Empty, null);
                }
                supportJsonAnimation = true;
                startPlayIndex = settingExtension.focused_icon_animation_start_index;
                unfocusedCurrentFrame = settingExtension.unfocused_icon_index;
                vectorAnimationview.ResourceURL = startAniImagePath;

                var endIndex = settingExtension.focused_icon_animation_end_index;
                // Example: frameCounts 25, start 10, end 19 gives a segment of 10 frames,
                // repeatCount 2, endPlayIndex 19 and remainFrame 5. That plays 10 to 19 twice,
                // then 10 to 14. With frameCounts 6, repeatCount is 0 and the segment becomes 10
                // to 15.
                repeatCount = frameCounts / (endIndex - startPlayIndex + 1);
                if(repeatCount > 0)
                {
                    endPlayIndex = endIndex;
                    remainFrame = frameCounts % (endPlayIndex - startPlayIndex + 1);
                }
                else
                {
                    endPlayIndex = startPlayIndex + frameCounts - 1;
                    remainFrame = 0;
                }
                // Without focus animation, playback collapses to one still frame, the frame on
                // which the full animation would have ended. In the 25-frame example this is frame
                // 14.
                if (!supportFocusAnimation)
                {
                    if(remainFrame > 0)
                    {
                        endPlayIndex = startPlayIndex + remainFrame - 1;
                    }
                    startPlayIndex = endPlayIndex;
                    remainFrame = 0;
                    repeatCount = 0;
                }
                FSLogger.Debug("startAniImagePath : " + startAniImagePath);
                FSLogger.Debug($"startPlayIndex: {startPlayIndex}, endPlayIndex : {endPlayIndex}, frameCounts : {frameCounts},  unfocusedCurrentFrame : {unfocusedCurrentFrame}");
                
                // Animations start only outside the selection flow. A focused view already playing
                // is left alone so its animation does not restart.
                if (!bindDataFromOnSelected && Focused)
                {
                    if (!vectorAnimationview.AnimationState.Equals(VectorAnimationView.AnimationStates.Playing))
                    {
                        FSLogger.Debug("Play FocusedVectorAnimation in BindData");
                        VectorAnimationPlay();
                    }                
                }
                else if (!bindDataFromOnSelected && !Focused)
                {
                    FSLogger.Debug("Play UnfocusedVectorAnimation in BindData ");
                    UnFocusedVectorAnimationPlay();
                }
            }
            else
            {
                // Frame mode detaches the vector view. Without focus animation it returns, keeping
                // the static icon that base binding set.
                vectorAnimationview.Unparent();
                if (!supportFocusAnimation)
                {
                    return;
                }
                // The text from the last underscore on is replaced with "_0.png", so "icon_3.png"
                // becomes "icon_0.png". A path with no underscore (the missing-image marker) has
                // no frame number and is kept.
                var subStringIndex = startAniImagePath.LastIndexOf("_", StringComparison.InvariantCulture); 
                if (subStringIndex >= 0)
                {
                    var subString = startAniImagePath.Substring(subStringIndex);
                    startAniImagePath = startAniImagePath.Replace(subString, "_0.png");
                }
                if(GUIDef.TIZEN_LITE_FLAG)
                {
                    frameCounts = 1;
                }
                // Frame i uses number i % (focused_icon_animation_end_index + 1), so frames always
                // count from 0. For example, end 9 and 25 frames give 0 to 9, 0 to 9, 0 to 4. Each
                // path is built by turning "icon_0.png" into "icon_7.png". Lite mode keeps a
                // single frame.
                frameAnimation.ImageArray = new string[frameCounts];
                int frameCycle = settingExtension.focused_icon_animation_end_index + 1;
                for(int i= 0; i<frameCounts; ++i)
                {
                    int remain = i % frameCycle;
                    string frameName = remain.ToString() + ".png";
                    frameAnimation.ImageArray[i] = startAniImagePath.Replace("0.png", frameName);
                    
                }

                // Outside the selection flow, a focused tile starts the new sequence at once, with
                // the static icon cleared so only the frames show.
                if (!bindDataFromOnSelected && Focused)
                {
                    FSLogger.Debug("Play by bindDataFromOnSelected");
                    focusedIcon.SetImage(string.Empty, null);
                    frameAnimation.Attach(focusedIcon);
                    frameAnimation.Play();
                }

            }                          
        }

        /// <summary>
        /// Returns 90% of the focused width and the focused width itself; for example, 300 gives
        /// (270, 300). The temporary Size2D is disposed once its width has been read.
        /// </summary>
        public static Tuple<int, int> GetMenuWidth(int itemCount)
        {
            var focusSize = GetFocusedSize(itemCount);
            var focusedWidth = focusSize.Width;
            focusSize.Dispose();
            focusSize = null;
            return Tuple.Create(
                (int)(focusedWidth * 0.9f),
                focusedWidth);
        }

        /// <summary>
        /// With the wall flag, 6 or fewer items use the six size, 7 uses the seven size, and more
        /// use the eight size. Without the flag, every count uses the eight size.
        /// </summary>
        public static Size2D GetUnfocusedSize(int itemCount)
        {
            if (GUIDef.THE_WALL_FLAG)
            {
                if (itemCount <= 6)
                {
                    return UnfocusedSizeOfSix;
                }
                else if (itemCount == 7)
                {
                    return UnfocusedSizeOfSeven;
                }
                else
                {
                    return UnfocusedSizeOfEight;
                }
            }
            else
            {
                return UnfocusedSizeOfEight;
            }
        }

        /// <summary>
        /// Scales the unfocused size by the base FocusScaleRatio, with each result truncated to an
        /// int.
        /// </summary>
        public static Size2D GetFocusedSize(int itemCount)
        {
            var unfocusedSize = GetUnfocusedSize(itemCount);
            return new Size2D(
                (int)(unfocusedSize.Width * FocusScaleRatio),
                (int)(unfocusedSize.Height * FocusScaleRatio));
        }

        /// <summary>
        /// Same as GetFocusedSize, but scaled by SelectedScaleRatio.
        /// </summary>
        public static Size2D GetSelectedSize(int itemCount)
        {
            var unfocusedSize = GetUnfocusedSize(itemCount);
            return new Size2D(
                (int)(unfocusedSize.Width * SelectedScaleRatio),
                (int)(unfocusedSize.Height * SelectedScaleRatio));
        }

        internal override View GetRemindView()
        {
            return base.GetRemindView();
        }

        /// <summary>
        /// Base runs first, then the bright-background rule clears the focused background. The
        /// focus animation restarts from its start frame, and the loading view reappears if one
        /// exists.
        /// </summary>
        protected override void ShowFocusIcon()
        {
            base.ShowFocusIcon();
            if (GUIDef.BRIGHT_BACKGROUND)
            {
                focusedBg.SetImage(string.Empty, null);
            }
            if (supportJsonAnimation)
            {
                FSLogger.Debug("Play FoucsedVectorAnimation");
                VectorAnimationPlay();
            }
            else
            {
                if (supportFocusAnimation && (frameAnimation != null))
                {
                    focusedIcon.SetImage(string.Empty, null);
                    frameAnimation.Attach(focusedIcon);
                    frameAnimation.Play();
                }
            }
            if (loadingBg != null && loadingAnimation != null)
            {
                loadingBg.Show();
                loadingAnimation.Play();
            }
        }

        /// <summary>
        /// In JSON mode, the vector view moves to the unfocused still frame even when focus
        /// animation is off. Pending select animations and the select block are cancelled so a
        /// half-run selection does not continue after focus leaves.
        /// </summary>
        protected override void HideFocusIcon()
        {
            if (supportJsonAnimation)
            {
                if (vectorAnimationview != null)
                {
                    if (supportFocusAnimation)
                    {
                        vectorAnimationview.Finished -= VectorAnimationViewFinished;
                        vectorAnimationview.Stop(VectorAnimationView.EndActions.StopFinal);
                    }
                    FSLogger.Debug("Play UnFoucsedVectorAnimation");
                    UnFocusedVectorAnimationPlay();
                }
            }
            else
            {
                if (supportFocusAnimation && (frameAnimation != null))
                {
                    frameAnimation.Stop();
                }
            }
            if (loadingBg != null)
            {
                loadingBg.Hide();
            }
            if (loadingAnimation != null)
            {
                loadingAnimation.Stop();
            }
            hideAnimation?.Clear();
            showAnimation?.Clear();
            blockSelectTimer.Stop();
        }
    }
}
