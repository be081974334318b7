/*
 * Draws a setting tile with a row of pagination dots, an optional looping loading spinner and an
 * optional frame-by-frame focused icon. BindData configures all of these from the tile element's
 * UiExtension JSON. Outside lite mode, the focused background, icon and title each exist twice. On
 * select, PreSelected swaps the visible set with the hidden one, and base.OnSelected and
 * PostSelected fill the new set. Two animations then shrink the old set and grow the new one. The
 * static SelectHandler reports false when a selection starts and true when the show animation
 * ends, while a one-shot 325 ms timer rejects repeated selections.
 */
using System;
using Tizen.Applications;
using System.Runtime.InteropServices;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.Accessibility;
using Tizen.NUI.BaseComponents;
using static Tizen.NUI.Window;
using Tizen.Tv.App.FirstScreen.Common;
using View = Tizen.NUI.BaseComponents.View;
using Newtonsoft.Json.Linq; 

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class SettingIconView : AcceleratorIconView
    {
        /// <summary>
        /// Unfocused tile sizes by item count. GetUnfocusedSize hands out these shared instances,
        /// so callers must not dispose what it returns.
        /// </summary>
        private static readonly Size2D UnfocusedSizeOfSix = new Size2D(290, UnfocusedHeight);
        private static readonly Size2D UnfocusedSizeOfSeven = new Size2D(252, UnfocusedHeight);
        private static readonly Size2D UnfocusedSizeOfEight = new Size2D(220, UnfocusedHeight);
        private static readonly float PaginationPositionY = 31f;
        private static readonly Size PaginationNormalSize9 = new Size(9f, 9f, 0f);
        private static readonly Size PaginationNormalSize10 = new Size(10f, 10f, 0f);
        private static readonly Vector3 ScaleRate_0 = new Vector3(0f, 0f, 1f);
        private static readonly Vector3 ScaleRate_05 = new Vector3(0.5f, 0.5f, 1f);
        private static readonly Vector3 ScaleRate_1 = new Vector3(1f, 1f, 1f);
        private static readonly AlphaFunction AlphaFunction_TitleOpacity = new AlphaFunction(new Vector2(0.25f, 0.25f), new Vector2(0f, 1f));
        /// <summary>
        /// Taken from the extension's animation_support; when true, frameAnimation drives
        /// focusedIcon instead of a static image.
        /// </summary>
        private bool supportFocusAnimation;
        private FSEdenImageView loadingBg;
        /// <summary>
        /// Hidden twins of the inherited focused icon, background and title. PreSelected swaps each
        /// pair so old content animates out while new content animates in. They stay null in lite
        /// mode.
        /// </summary>
        private FSEdenImageView focusedIconToHide;
        private FSEdenImageView focusedBgToHide;
        private ToggleTextLabel titleToHide;
        private Tizen.TV.NUI.Pagination pagination;
        /// <summary>
        /// Cleared by PreSelected and UnbindData and set by BindData. PostSelected copies content
        /// from the outgoing views only when no BindData ran in between.
        /// </summary>
        private bool isUpdated = false;
        /// <summary>
        /// A dim tile skips the swap animation, and OnSelected returns true for it.
        /// </summary>
        private bool isDim = false;
        private FrameAnimation loadingAnimation = null;
        private FrameAnimation frameAnimation = null;
        /// <summary>
        /// One-shot guard: its Tick handler returns false, so it stops after its first 325 ms.
        /// OnSelected ignores selections while it runs.
        /// </summary>
        private Tizen.NUI.Timer blockSelectTimer;

        private AnimationExtension hideAnimation;
        private AnimationExtension showAnimation;

        /// <summary>
        /// Static, so it is shared by every instance: raised with false as a selection starts and
        /// with true once the new content has finished animating in.
        /// </summary>
        public static event Action<bool> SelectHandler;

        public SettingIconView()
        {
            CreateAnimatableViews();

            var option = new Pagination.Attributes()
            {
                IndicatorSize = GUIDef.HIGHCONTRAST_ON ? PaginationNormalSize9 : PaginationNormalSize10,
                IndicatorGap = 8f,
                IndicatorNormalBG = GUIDef.PAGINATION_N,
                IndicatorFocusInImages = new string[] { GUIDef.PAGINATION_F },
                IndicatorFocusOutImages = new string[] { GUIDef.PAGINATION_OUT }
            };
            pagination = new Pagination(option)
            {
                PositionY = PaginationPositionY,
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.Center,
                ParentOrigin = ParentOrigin.Center,
            };
            this.Add(pagination);
            
            // Created with no frames; BindFocusAnimationData fills its list, and ShowFocusIcon or
            // OnSelected attach it to focusedIcon.
            frameAnimation = new FrameAnimation();
            frameAnimation.FPS = 30;
            blockSelectTimer = new Tizen.NUI.Timer(325);
            blockSelectTimer.Tick += (object sender, Tizen.NUI.Timer.TickEventArgs args) =>
            {
                return false;
            };
        }

        private void CreateAnimatableViews()
        {
            // Lite mode keeps only the inherited single set of views, so the twins and both
            // animations stay null and are guarded by this flag or by null checks.
            if (GUIDef.TIZEN_LITE_FLAG)
                return;
            focusedIconToHide = new FSEdenImageView();
            focusedBgToHide = new FSEdenImageView();
            titleToHide = new ToggleTextLabel();
            CreateCommonViews(focusedIconToHide, focusedBgToHide, titleToHide);

            // The hidden set starts invisible at scale 0, so the first swap brings in views the
            // show animation can grow from nothing.
            focusedBgToHide.Opacity = 0;
            focusedBgToHide.Scale = ScaleRate_0;
            titleToHide.Scale = ScaleRate_0;

            // Hide runs 417 ms and show 667 ms; StopFinal makes a stopped animation jump to its
            // target values.
            hideAnimation = new AnimationExtension(417)
            {
                DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC,
                EndAction = Animation.EndActions.StopFinal
            };
            showAnimation = new AnimationExtension(667)
            {
                EndAction = Animation.EndActions.StopFinal
            };
            showAnimation.Finished += (object sender, EventArgs args) =>
            {
                SelectHandler?.Invoke(true);
            };
        }

        public override void DisposeItem()
        {
            blockSelectTimer.Stop();
            blockSelectTimer.Dispose();
            blockSelectTimer = null;

            // frameAnimation and pagination are always created by the constructor. The other
            // members are checked because they are null in lite mode or when loading was never
            // flagged.
            TileView.DisposeAndEraseAni(ref frameAnimation);
            if (loadingAnimation != null)
            {
                TileView.DisposeAndEraseAni(ref loadingAnimation);
            }
            if (loadingBg != null)
            {
                TileView.DisposeAndErase(ref loadingBg);
            }
            TileView.DisposeAndErase(ref pagination);
            if (focusedBgToHide != null)
            {
                TileView.DisposeAndErase(ref focusedBgToHide);
            }
            if (focusedIconToHide != null)
            {
                TileView.DisposeAndErase(ref focusedIconToHide);
            }
            if (titleToHide != null)
            {
                TileView.DisposeAndErase(ref titleToHide);
            }
            if (hideAnimation != null)
            {
                TileView.DisposeAndEraseAni(ref hideAnimation);
            }
            if (showAnimation != null)
            {
                TileView.DisposeAndEraseAni(ref showAnimation);
            }
            base.DisposeItem();
        }

        private void PreSelected()
        {
            isUpdated = false; // set flag to true in BindData
            // Stops scrolling on the title that is about to leave; PostSelected restarts it on
            // whichever title is current after the swap.
            title.StopAutoScroll();
            if (!GUIDef.TIZEN_LITE_FLAG)
            {
                // Drops animators added by the previous selection so the calls in OnSelected do
                // not stack on them.
                hideAnimation.Clear();
                showAnimation.Clear();
                // Forcing scale 0 makes the incoming background grow from nothing, not from the
                // 0.5 that the last hide animation left it at.
                focusedBgToHide.Scale = ScaleRate_0;
                // After these swaps the inherited fields hold the previously hidden views, and the
                // ToHide fields hold the ones that were just on screen.
                Swap(ref focusedBg, ref focusedBgToHide);
                Swap(ref focusedIcon, ref focusedIconToHide);
                Swap(ref title, ref titleToHide);
            }
            SelectHandler?.Invoke(false);
        }

        private void PostSelected(Tile tile)
        {
            // Set first; SyncUIData may then replace it with the outgoing background's image.
            focusedBg.SetImage(GUIDef.EDEN_FUNCTION_ICON_BG_F, null);
            title.StartAutoScroll();
            if (GUIDef.TIZEN_LITE_FLAG)
                return;
            // Starts the title transparent so the show animation fades it in from 167 ms.
            title.Opacity = 0f;
            // A false flag means BindData has not run since PreSelected, so the incoming views
            // still hold stale content and copy it from the outgoing set.
            if (!isUpdated)
            {
                SyncUIData(tile);
            }
        }

        private void SyncUIData(Tile tile)
        {
            focusedIcon.SetImage(focusedIconToHide.ResourceUrl, tile);
            focusedBg.SetImage(focusedBgToHide.ResourceUrl, tile);
            title.Text = titleToHide.Text;
        }

        private void Swap<T>(ref T item, ref T itemToHide)
        {
            T temp = itemToHide;
            itemToHide = item;
            item = temp;
        }

        /// <summary>
        /// Returns false when blocked or after an animated selection, and true only for a dim tile
        /// after base handling.
        /// </summary>
        public override bool OnSelected(TileViewModel data)
        {
            if (blockSelectTimer.IsRunning())
            {
                return false;
            }
            // Stops the frame sequence and restores the static focused icon before base selection
            // runs.
            if (supportFocusAnimation && frameAnimation != null)
            {
                frameAnimation.Stop();
                focusedIcon.SetImage(data.CurrentElement.FocusedIcon, data.Tile);
            }
            // Remembered so the title is read aloud only if focus has not moved during the
            // selection steps.
            View focusedView = FocusManager.Instance.GetCurrentFocusView();
            if (!isDim)
            {
                // Started first, so a second select within 325 ms returns at the top of this
                // method.
                blockSelectTimer.Start();
                // Order matters: PreSelected clears isUpdated and swaps the views, and
                // base.OnSelected runs next. PostSelected then checks whether BindData ran in
                // between.
                PreSelected();
                base.OnSelected(data);
                PostSelected(data.Tile);
                if (GUIDef.TIZEN_LITE_FLAG)
                {
                    SelectHandler?.Invoke(true);
                }
                else
                {
                    // Outgoing set: the background fades and shrinks to half, and the title
                    // shrinks to 0 and fades within the first 250 ms on a custom curve, all inside
                    // the 417 ms animation.
                    hideAnimation.AnimationToExtension(focusedBgToHide, "Opacity", 0, 0, 417);
                    hideAnimation.AnimationToExtension(focusedBgToHide, "Scale", ScaleRate_05, 0, 417);
                    hideAnimation.AnimationToExtension(titleToHide, "Scale", ScaleRate_0, 0, 417);
                    hideAnimation.AnimationToExtension(titleToHide, "Opacity", 0, 0, 250, AlphaFunction_TitleOpacity);
                    hideAnimation.Play();
                    // Incoming set starts at 83 ms: the background fades in by 500 ms and grows
                    // elastically until 667 ms. The title grows the same way and fades in between
                    // 167 and 500 ms.
                    showAnimation.AnimationToExtension(focusedBg, "Opacity", 1, 83, 500, GUIDef.ALPHAFUNCTION_BASIC);
                    showAnimation.AnimationToExtension(focusedBg, "Scale", ScaleRate_1, 83, 667, GUIDef.ALPHAFUNCTION_ELASTIC);
                    showAnimation.AnimationToExtension(title, "Scale", ScaleRate_1, 83, 667, GUIDef.ALPHAFUNCTION_ELASTIC);
                    showAnimation.AnimationToExtension(title, "Opacity", 1, 167, 500, GUIDef.ALPHAFUNCTION_BASIC);
                    showAnimation.Play();
                }
                if (supportFocusAnimation && frameAnimation != null)
                {
                    // Clears the static image so only the animation's frames show on the incoming
                    // icon.
                    focusedIcon.SetImage(string.Empty, null);
                    frameAnimation.Attach(focusedIcon);
                    frameAnimation.Play();
                }
                if (FocusManager.Instance.GetCurrentFocusView() == focusedView && !string.IsNullOrWhiteSpace(title.Text))
                {
                    TtsWrapper.GetInstance().Play(title.Text, TtsWrapper.ContentPosition.Total);
                }
                return false;
            }
            else
            {
                // A dim tile gets base handling only: no timer, swap, animation or speech.
                base.OnSelected(data);
                return true;
            }
        }

        public override void BindData(TileViewModel tile)
        {
            Logger.Debug("Enter");
            // A null tile goes to the base unchanged, and pagination, dim and animation state keep
            // their previous values.
            if (tile == null)
            {
                base.BindData(tile);
                return;
            }
            TileElement tileElement = tile.CurrentElement;
            // Item1 is the element's position and Item2 the total; for example, (2, 4) shows four
            // dots with index 2 focused.
            int dotCount = tileElement.IndexInAllElements.Item2;
            int dotIndex = tileElement.IndexInAllElements.Item1;
            Logger.Debug($"Dot count = {dotCount} dot index = {dotIndex}");

            if (GUIDef.HIGHCONTRAST_ON)
            {
                pagination.FocusedIndicatorOpacity = 0.3f;
            }
            else
            {
                pagination.FocusedIndicatorOpacity = 1f;
            }
            // update dot count
            if (dotCount == 1)
            {
                // A single element needs no dots, so the row is hidden.
                pagination.Hide();
            }
            else
            {
                pagination.Show();
                pagination.IndicatorCount = dotCount;
                pagination.FocusedIndicatorIndex = dotIndex;
            }
            // Stopped so a freshly bound tile accepts selection at once.
            blockSelectTimer.Stop();
            base.BindData(tile);
            BindFocusAnimationData(tileElement);
            UpdateTitle(tileElement.Subtitle, tileElement.Title);
            // Set last so PostSelected can tell that new content was bound after PreSelected.
            isUpdated = true;
            Logger.Debug("Exit");
        }

        public override void UnbindData()
        {
            isUpdated = false;
            base.UnbindData();
        }

        protected override void UpdateTitle(string titleText, string subtitleText)
        {
            base.UpdateTitle(titleText, subtitleText);
            // Scrolling starts only while the tile has focus.
            if (Focused)
            {
                title.StartAutoScroll();
                subtitle.StartAutoScroll();
            }
        }

        protected override Position GetTitlePositionNoSubtitle()
        {
            // Gives the title the same position it has when a subtitle is present.
            return TitlePositionWithSubtitle;
        }

        private void BindFocusAnimationData(TileElement tileElement)
        {
            // If UiExtension is missing, the method returns here and dim, loading and frame
            // settings from the previous binding stay as they were.
            SettingExtension settingExtension = tileElement.UiExtension?.ToObject<SettingExtension>();
            if (settingExtension == null)
            {
                Logger.Debug("setting extension is null");
                return;
            }
            Logger.Debug("settingExtension.dim: " + settingExtension.dim);
            isDim = settingExtension.dim;
            // Dim applies 0.2 opacity to every part except the focused icon; otherwise all of them
            // return to 1.
            if (isDim)
            {
                pagination.Opacity = 0.2f;
                focusedBg.Opacity = 0.2f;
                unfocusedBg.Opacity = 0.2f;
                title.Opacity = 0.2f;
                subtitle.Opacity = 0.2f;
            }
            else
            {
                pagination.Opacity = 1f;
                focusedBg.Opacity = 1f;
                unfocusedBg.Opacity = 1f;
                title.Opacity = 1f;
                subtitle.Opacity = 1f;
            }
            Logger.Debug("settingExtension.flag_loading: " + settingExtension.flag_loading);
            if (settingExtension.flag_loading)
            {
                // Created once and reused while loading stays flagged. It is shown here only if
                // the tile already has focus; otherwise ShowFocusIcon shows it later.
                if (loadingBg == null)
                {
                    loadingBg = new FSEdenImageView()
                    {
                        PositionUsesPivotPoint = true,
                        PivotPoint = PivotPoint.Center,
                        ParentOrigin = ParentOrigin.Center,
                        Size2D = new Size2D(146, 146)
                    };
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
                    // Frames are loading_icon plus a two-digit index and .png; a count of 3 with
                    // prefix p gives p00.png, p01.png and p02.png. The list is built once, so a
                    // new count applies only after loading has been cleared.
                    loadingAnimation.ImageArray = new string[settingExtension.loading_icon_animation_count];
                    for (int i = 0; i < settingExtension.loading_icon_animation_count; ++i)
                    {
                        loadingAnimation.ImageArray[i] = settingExtension.loading_icon + i.ToString("D2") + ".png";
                    }
                    loadingAnimation.Attach(loadingBg);
                    loadingAnimation.Play();
                }
            }
            else
            {
                // With loading off, both spinner objects are released, so ShowFocusIcon and
                // HideFocusIcon skip them.
                if (loadingAnimation != null)
                {
                    TileView.DisposeAndEraseAni(ref loadingAnimation);
                }
                if (loadingBg != null)
                {
                    TileView.DisposeAndErase(ref loadingBg);
                }
            }
            Logger.Debug("settingExtension.animation_support: " + settingExtension.animation_support);
            Logger.Debug("settingExtension.focused_icon_animation_count: " + settingExtension.focused_icon_animation_count);
            supportFocusAnimation = settingExtension.animation_support;
            // Without support, frameAnimation keeps any earlier frame list but is never played.
            if (!supportFocusAnimation)
            {
                return;
            }
            // Normalises the URL to frame 0 by replacing everything from its last underscore. The
            // URL must contain an underscore, otherwise Substring(-1) throws.
            var frameUrl = tileElement.FocusedIcon;
            var tail = frameUrl.Substring(frameUrl.LastIndexOf("_", StringComparison.InvariantCulture));
            frameUrl = frameUrl.Replace(tail, "_0.png");
            int count = settingExtension.focused_icon_animation_count;
            if (GUIDef.TIZEN_LITE_FLAG)
            {
                count = 1;
            }
            frameAnimation.ImageArray = new string[count];
            // Frames repeat every end index + 1 images. For a_3.png with count 5 and end index 2,
            // the list is a_0, a_1, a_2, a_0, a_1 (.png); lite mode keeps only a_0.png.
            int frameCycle = settingExtension.focused_icon_animation_end_index + 1;
            for (int i = 0; i < count; ++i)
            {
                var index = i % frameCycle;
                var newTail = index + ".png";
                frameAnimation.ImageArray[i] = frameUrl.Replace("0.png", newTail);
            }
        }

        public static Tuple<int, int> GetMenuWidth(int itemCount)
        {
            // Returns (90% of focused width, focused width), so a focused width of 300 gives (270,
            // 300). The Size2D is disposed because GetFocusedSize builds a new one on each call.
            var sizeOfFocused = GetFocusedSize(itemCount);
            var focusedWidth = sizeOfFocused.Width;
            sizeOfFocused.Dispose();
            sizeOfFocused = null;
            return new Tuple<int, int>((int)(focusedWidth * 0.9f), focusedWidth);
        }

        public static Size2D GetUnfocusedSize(int itemCount)
        {
            // Six or fewer items, including zero or negative counts, get width 290; seven get 252;
            // eight or more get 220.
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

        public static Size2D GetFocusedSize(int itemCount)
        {
            var unfocusedSize = GetUnfocusedSize(itemCount);
            // Scales the shared unfocused size by FocusScaleRatio and truncates each side to int.
            return new Size2D((int)(unfocusedSize.Width * FocusScaleRatio), (int)(unfocusedSize.Height * FocusScaleRatio));
        }

        public static Size2D GetSelectedSize(int itemCount)
        {
            var unfocusedSize = GetUnfocusedSize(itemCount);
            // Same as GetFocusedSize, but scaled by SelectedScaleRatio.
            return new Size2D((int)(unfocusedSize.Width * SelectedScaleRatio), (int)(unfocusedSize.Height * SelectedScaleRatio));
        }

        internal override View GetRemindView()
        {
            return base.GetRemindView();
        }

        protected override void ShowFocusIcon()
        {
            base.ShowFocusIcon();
            // Focus restarts the icon frame sequence and, if loading is active, shows and resumes
            // the spinner.
            if (supportFocusAnimation && frameAnimation != null)
            {
                focusedIcon.SetImage(string.Empty, null);
                frameAnimation.Attach(focusedIcon);
                frameAnimation.Play();
            }
            if (loadingBg != null && loadingAnimation != null)
            {
                loadingBg.Show();
                loadingAnimation.Play();
            }
        }

        protected override void HideFocusIcon()
        {
            // Undoes ShowFocusIcon, drops unfinished select animations and stops the select guard,
            // so the next focus can select at once.
            if (supportFocusAnimation && frameAnimation != null)
            {
                frameAnimation.Stop();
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

        /// <summary>
        /// Target of ToObject on the UiExtension JSON; the property names are the keys it is read
        /// by.
        /// </summary>
        public class SettingExtension
        {
            public bool dim
            {
                get;
                set;
            }

            public bool animation_support
            {
                get;
                set;
            }

            public int focused_icon_animation_count
            {
                get;
                set;
            }

            public int focused_icon_animation_start_index
            {
                get;
                set;
            }

            public int focused_icon_animation_end_index
            {
                get;
                set;
            }

            public bool flag_loading
            {
                get;
                set;
            }

            public string loading_icon
            {
                get;
                set;
            }

            public int loading_icon_animation_count
            {
                get;
                set;
            }

            public SettingExtension()
            {
            }
        }
    }
}
