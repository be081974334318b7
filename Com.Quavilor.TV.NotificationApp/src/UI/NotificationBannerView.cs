/*
 * Builds and runs one notification banner, shown either as a floating pop-up or as an item in a
 * list (IsListItem). The constructor and ReloadView use the same draw sequence: icon, title,
 * description (plus a timestamp for list items), type-specific components, buttons, then default
 * attributes. Each step reads positions and heights set by the steps before it, so the order
 * matters. Floating banners play sound and scale/opacity animations, may add a separate "view all"
 * button below themselves once an async count of notifications exceeds one, and release themselves
 * when the disappear animation ends. List items use FakeButton instances whose focus is tracked by
 * an index rather than by the focus manager, and every button click sends an event, may launch an
 * app control, logs a KPI record and raises ButtonClick.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.System.Manager;
using Tizen.TV.System.Notifications;
using Com.Quavilor.TV.NotificationApp.Common;
using Com.Quavilor.TV.NotificationApp.UI;
using Com.Quavilor.TV.NotificationApp.UI.Components;
using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.Voice;

namespace Com.Quavilor.TV.NotificationApp.UI
{
    /// <summary>
    /// Notification View
    /// </summary>
    /// <remarks>
    /// It has basic layout <br/>
    /// ItemView
    /// <list type="bullet">
    /// <item>icon view</item>
    /// <item>title view</item>
    /// <item>description view</item>
    /// <item>time stamp view</item>
    /// <item>button view</item>
    /// </list>
    /// <br/>
    /// And it also supports progress banner layout with progress bar.<br/>
    /// ProgressFullView
    /// <list type="bullet">
    /// <item>icon view</item>
    /// <item>title view</item>
    /// <item>description view</item>
    /// <item>progress bar view</item>
    /// <item>text view under the progress bar</item>
    /// <item>button view</item>
    /// </list>
    /// <br/>
    /// </remarks>
    internal sealed class NotificationBannerView : View
    {
        /// <summary>
        /// Container for the buttons. Its position and height feed CalculateViewHeight, so it is
        /// placed below the description and margin before the banner's height is computed.
        /// </summary>
        private View buttonArea;
        /// <summary>
        /// Token source for the count query in InitViewAllButton. A new query cancels it, Dispose
        /// cancels it, and the query's finally block sets it back to null.
        /// </summary>
        private CancellationTokenSource cts;
        /// <summary>
        /// Notification data that every Draw method reads. It must be set before any drawing
        /// starts.
        /// </summary>
        public NotificationInfo info = null;
        private View bgView = null;
        private BannerIcon iconImage = null;
        private TextLabel titleText = null;
        private TextLabel descriptionText = null;
        /// <summary>
        /// Stays null when the notification has no buttons. Otherwise an item's position in the
        /// list is the button index passed to GetButtonText, SendEvent and GetBtnAction.
        /// </summary>
        private List<Button> buttons = null;
        private ImageView divLine = null;
        private ImageView bg = null;
        /// <summary>
        /// Added to the app's root view rather than to this banner. It is therefore positioned by
        /// hand below the banner and released separately.
        /// </summary>
        internal ViewAllButton viewAllButton = null;
        private ProgressBar progressBar = null;
        private TextLabel progressValueText = null;
        private Loading loadingBar = null;
        private RichArea richArea = null;

        /// <summary>
        /// Both animations are built on first use in Appear or Disappear and reused afterwards with
        /// the same keyframes.
        /// </summary>
        private Animation appearAni = null;
        private Animation disappearAni = null;

        /// <summary>
        /// Reset to true by OnBannerViewFocusLost. On a list item, the first button focus speaks
        /// the whole banner and clears this flag; later focus changes speak only the button text.
        /// </summary>
        public bool isFirstEntered = true; //To Prevent Second Entrance

        private TextLabel timeStampText = null;
        /// <summary>
        /// Index of the FakeButton that currently shows focus on a list item. Real focus stays
        /// elsewhere.
        /// </summary>
        private int fakebuttonFocusIndex = 0;

        /// <summary>
        /// Static, so it is shared by every banner instance. While it is set, SetFakeFocus on any
        /// list item picks the last button instead of the first.
        /// </summary>
        private static bool flagFocus = false;

        /// <summary>
        /// Set as soon as the count exceeds one, so IsViewAllButtonShown already reports true while
        /// the button is being created. It is cleared only when the button is released.
        /// </summary>
        private bool flagCreatingViewAllButton = false;

        public bool IsListItem { get; set; } = false;


        /// <summary>
        /// With null info the constructor logs and returns, leaving a view with nothing drawn and
        /// no default attributes.
        /// </summary>
        public NotificationBannerView(NotificationInfo info, bool isListItem = false)
        {
            if (info == null)
            {
                NotiLogger.Error("Iteminfo is null");
                return;
            }

            IsListItem = isListItem;

            this.info = info;

            // Description is placed from the title's position and height, and components and
            // buttons are placed from the description, so these calls must run in this order.
            DrawIcon();
            DrawTitle();
            DrawDescription();
            DrawComponents();

            DrawButton();
            SetDefaultAttributes();
        }

        /// <summary>
        /// BannerButton delegate.
        /// </summary>
        /// <param name="notiInfo">clicked noti Information</param>
        /// <param name="isVoiceTouch">If true, Call button event</param>
        public delegate void BannerButtonClickCallback(NotificationInfo notiInfo, bool isVoiceTouch = false);

        /// <summary>
        /// BannerButton event
        /// Invoked NotificationBannerView Button clicked
        /// </summary>
        public event BannerButtonClickCallback ButtonClick = null;

        /// <summary>
        /// Cancels any pending count query and detaches handlers before releasing the children.
        /// Clearing AfterHide first means no hide callback can be invoked from here.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            this.AfterHide = null;

            this.cts?.Cancel();
            this.UnsubscribeEvents();

            this.DestroyUnmanagedObject();

            this.info = null;

            base.Dispose(type);
        }

        /// <summary>
        /// flag that create last button at center list
        /// </summary>
        public static bool FlagSetFocusToLastButton
        {
            get
            {
                return flagFocus;
            }
            set
            {
                NotiLogger.Info(value.ToString());
                flagFocus = value;
            }
        }

        /// <summary>
        /// checker having buttons
        /// </summary>
        public bool HasButton => this.buttons != null || this.info.ButtonNum > 0;

        /// <summary>
        /// return first button
        /// </summary>
        public Button FirstButton
        {
            // Any exception while indexing, such as buttons not yet created while info reports
            // some, is turned into a null result.
            get
            {
                try
                {
                    if (HasButton)
                    {
                        return buttons[0];
                    }
                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// return last button
        /// </summary>
        public Button LastButton
        {
            // The index comes from info.ButtonNum - 1; for example, three buttons give index 2.
            // Indexing failures return null.
            get
            {
                try
                {
                    if (HasButton)
                    {
                        return this.buttons[this.info.ButtonNum - 1];
                    }
                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// fake button focus index for touch mode.
        /// set increased index
        /// </summary>
        public int FocusedButtonIndex
        {
            // List items report the fake-focus index. Otherwise it scans for the button holding
            // real focus and returns -1 if none does, for example 1 when the second of three has
            // focus. With null info the lifted comparison is false and the result is -1.
            get
            {
                if (IsListItem)
                {
                    return FakeFocusedButtonIndex;
                }

                for (int i = 0; i < info?.ButtonNum; i++)
                {
                    if (this.buttons[i].HasFocus())
                    {
                        return i;
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// button view all shown
        /// </summary>
        public bool IsViewAllButtonShown
        {
            get => this.viewAllButton != null || this.flagCreatingViewAllButton;
        }

        internal int FakeFocusedButtonIndex
        {
            get => this.fakebuttonFocusIndex;
            // Out-of-range values are ignored. Setting the current index again while that button
            // still shows focus is a no-op. Otherwise the old FakeButton loses fake focus and the
            // new one gains it, and the button focus handler runs so raise-to-top and TTS behave
            // as they do for real focus; for example, moving from 0 to 1 kills focus on buttons[0]
            // and sets it on buttons[1].
            set
            {
                if (HasButton && IsValidIndex(value, this.buttons.Count))
                {
                    if (value.Equals(this.fakebuttonFocusIndex) && IsButtonFocused(value))
                    {
                        NotiLogger.Info($"keep this focus. this button already has focus ({value})");
                        return;
                    }
                    else
                    {
                        NotiLogger.Info($"buttonIndex has been changed to {value} from {fakebuttonFocusIndex}");
                        FakeButton previousFakeButton = null;
                        FakeButton fakeButton = null;

                        if (IsValidIndex(fakebuttonFocusIndex, buttons.Count))
                        {
                            previousFakeButton = this.buttons[fakebuttonFocusIndex] as FakeButton;
                        }

                        fakebuttonFocusIndex = value;
                        fakeButton = this.buttons[value] as FakeButton;

                        previousFakeButton?.KillFakeFocus();

                        if (fakeButton != null)
                        {
                            fakeButton.SetFakeFocus();
                            OnBannerButtonFocusGained(fakeButton, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Action of view all button clicked
        /// </summary>
        public Action OnViewAllButtonClicked { get; internal set; }

        /// <summary>
        /// return focused button if has or first button
        /// </summary>
        public Button FocusedOrDefaultButton
        {
            // Falls back to the first button when no button is focused. FocusedButtonIndex is
            // evaluated twice here.
            get
            {
                if (!HasButton)
                {
                    return null;
                }
                else if (FocusedButtonIndex == -1)
                {
                    return this.buttons[0];
                }
                return this.buttons[FocusedButtonIndex];
            }
        }

        /// <summary>
        /// return title text in info
        /// </summary>
        public string TitleText
        {
            get => this.info?.TitleText;
        }

        /// <summary>
        /// return description text in info
        /// </summary>
        public string DescriptionText
        {
            get => this.info?.DescriptionText;
        }

        public int CurrentProgressValue
        {
            // Unlike TitleText and DescriptionText, this reads info without a null check.
            get => info.CurrentProgressValue;
        }

        internal bool IsDisappearAniPlaying
        {
            get => this.disappearAni?.State == Animation.States.Playing;
        }

        private int ButtonAreaSize
        {
            // Each button is 44 high with a 5 gap between neighbours; for example, three buttons
            // give 3*44 + 5*2 = 142.
            get
            {
                if (this.HasButton)
                {
                    return this.info.ButtonNum * 44 + 5 * (this.info.ButtonNum - 1);
                }
                return 0;
            }
        }

        private float TitleHeight
        {
            // Height the title needs at its fixed 345 width, or 0 before the title exists.
            get
            {
                if (titleText != null)
                {
                    return titleText.GetHeightForWidth(345);
                }
                return 0;
            }
        }

        private float DescriptionHeight
        {
            // Includes the timestamp's height when a timestamp is shown, so anything placed below
            // the description also clears the timestamp.
            get
            {
                if (descriptionText != null)
                {
                    return descriptionText.GetHeightForWidth(345)
                        + (this.timeStampText == null ? 0 : this.timeStampText.GetHeightForWidth(345));
                }
                return 0;
            }
        }

        private int ComponentsHeight
        {
            get
            {
                // With the 3-high bar and the 30-high text set in DrawComponents, the progress
                // case gives 3 + 30 + 31 = 64. The rich case is a fixed 208.
                switch (info.BannerType)
                {
                    case BannerViewType.Basic:
                        return 0;
                    case BannerViewType.Progress:
                        //(progressBackgroundImage.SizeHeight + gap) + progressValueText.SizeHeight + complementarySpace + imageBelowalign + customalign
                        return this.progressBar.Size2D.Height + this.progressValueText.Size2D.Height + 15 + 6 + 10;
                    case BannerViewType.Rich:
                        return 208;
                    default:
                        return 0;
                }

            }
        }

        /// <summary>
        /// Action after hide animation finished
        /// </summary>
        public Action AfterHide { get; set; }

        /// <summary>
        /// To update views with new notification value
        /// </summary>
        /// <param name="info">NotificationInfo</param>
        public void UpdateInfo(NotificationInfo info)
        {
            // Keeps the existing views and only swaps text, re-lays them out, redraws the
            // components and resizes. The icon and buttons are not rebuilt.
            this.info = info;

            //update title
            this.titleText.Text = info.TitleText;

            //update description
            this.descriptionText.Text = info.DescriptionText;

            // Must run before DrawComponents, because the progress bar is placed from the
            // description's new position and height.
            RelayoutPosition();

            DrawComponents();

            this.Size2D = new Size2D(585, this.CalculateViewHeight());

            //update bg
            if (bgView != null)
            {
                // Width 625 is the banner's 585 plus 40. The extra 40 height matches the
                // background's -20 offset on each side.
                this.bgView.Size2D = new Size2D(625, (int)this.SizeHeight + 40);
            }

        }

        public void ReloadView(NotificationInfo info)
        {
            // Tears down every child and animation, then redraws from scratch. info.Update runs
            // first so the draw calls read refreshed values.
            this.DestroyUnmanagedObject();

            this.info = info;
            info.Update();

            DrawIcon();
            DrawTitle();
            DrawDescription();
            DrawComponents();

            DrawButton();
            this.SetDefaultAttributes();
        }

        /// <summary>
        /// Play Noti Banner Sound
        /// </summary>
        internal static void PlayNotiSound()
        {
            // Static, and only plays when the notification setting allows sound.
            if (NotificationSetting.AllowSound)
            {
                NotiLogger.Info("Play Sound");
                Feedback.FeedbackPlay(Feedback.PatternType.MessagePopup);
            }
        }

        /// <summary>
        /// Play Noti Banner Sound and Start Appear Animation
        /// </summary>
        public void Appear()
        {
            // Sound plays even in lite mode; only the animation and the opacity change are skipped
            // there.
            PlayNotiSound();

            if (SystemConfig.IsLiteMode)
            {
                return;
            }

            // Starts half transparent and fades to 1 over 700 ms. Meanwhile the scale rises to
            // 1.02 over the first 400 ms and settles back to 1 by 700 ms.
            this.Opacity = 0.5f;

            // A running disappear animation is stopped so the two do not fight over Opacity and
            // Scale.
            if (this.disappearAni != null && this.disappearAni.State == Animation.States.Playing)
            {
                this.disappearAni.Clear();
                this.disappearAni.Stop();
            }
            if (this.appearAni == null)
            {
                this.appearAni = new Animation();

                this.appearAni.DefaultAlphaFunction = Style.GetAlphaFunction(AnimationStyle.Basic);
                this.appearAni.AnimateTo(this, "Scale", new Size(1.02f, 1.02f, 1.02f), 0, 400);
                this.appearAni.AnimateTo(this, "Scale", new Size(1f, 1f, 1f), 400, 700, Style.GetAlphaFunction(AnimationStyle.Basic));
                this.appearAni.AnimateTo(this, "Opacity", 1f, 0, 700);
            }

            this.appearAni.Play();
        }

        /// <summary>
        /// Play Noti Disppear Animation
        /// </summary>
        public void Disappear()
        {
            // List items never animate out. The list that owns them handles their removal.
            if (IsListItem)
            {
                return;
            }

            // Video content and the icon are released before the fade starts rather than after it.
            if (this.richArea?.Content is RichVideo video)
            {
                NotiLogger.Error("stop video player before animation");
                this.richArea.ReleaseObject();
                this.richArea = null;
            }

            this.iconImage?.ReleaseObject();
            this.iconImage = null;

            if (this.appearAni != null && this.appearAni.State == Animation.States.Playing)
            {
                this.appearAni.Stop();
            }

            // A 200 ms fade to 0 opacity and 0.99 scale. The view-all button is animated with the
            // banner only if it existed when this animation was first built.
            if (this.disappearAni == null)
            {
                this.disappearAni = new Animation();
                int animationTime = 200;
                this.disappearAni.DefaultAlphaFunction = Style.GetAlphaFunction(AnimationStyle.Basic);
                this.disappearAni.AnimateTo(this, "Opacity", 0f, 0, animationTime);
                this.disappearAni.AnimateTo(this, "Scale", new Size(0.99f, 0.99f, 0.99f), 0, animationTime);

                this.disappearAni.Finished += OnDisappearAniFinished;

                if (this.viewAllButton != null)
                {
                    this.disappearAni.AnimateTo(this.viewAllButton, "Opacity", 0f, 0, animationTime);
                    this.disappearAni.AnimateTo(this.viewAllButton, "Scale", new Size(0.99f, 0.99f, 0.99f), 0, animationTime);
                }
            }

            // Focus is cleared before fading so no key reaches the vanishing banner.
            // OnDisappearAniFinished then releases the view.
            FocusManager.Instance.ClearFocus();
            this.disappearAni.Play();
        }

        /// <summary>
        /// init view all button
        /// </summary>
        public async void InitViewAllButton()
        {
            // Only floating banners get a view-all button.
            if (IsListItem)
            {
                return;
            }

            NotiLogger.Info("Start ViewAllbutton");

            int count = 0;
            try
            {
                // A newer call cancels the older query, whose await then throws
                // OperationCanceledException and returns early. The using block disposes the
                // source once the await completes.
                if (this.cts != null)
                {
                    this.cts.Cancel();
                }

                using (var cts = this.cts = new CancellationTokenSource())
                {
                    count = await NotificationDataController.Instance.GetNotificationCountAsync(this.cts.Token);
                }

                if (this == null)
                {
                    NotiLogger.Error("view has been destroyed");
                    return;
                }
            }
            catch (InvalidOperationException ioe)
            {
                // An invalid-operation failure is only logged; count stays 0, so the code below
                // takes the removal path.
                NotiLogger.Error(ioe.Message);
            }
            catch (OperationCanceledException oce)
            {
                NotiLogger.Error("Cancelled");
                return;
            }
            finally
            {
                this.cts = null;
            }

            NotiLogger.Info("notification count : " + count);

            // The count is fetched even when the app does not support the button; the result is
            // then only logged.
            if (!NotificationApp.Instance.SupportViewAllButton)
            {
                NotiLogger.Error("ViewAllButton is not available");
                return;
            }

            try
            {
                // A count of 2 or more creates the button once and afterwards only updates its
                // count and position. A count of 0 or 1 removes it.
                if (count > 1)
                {
                    this.flagCreatingViewAllButton = true;

                    if (this.viewAllButton == null)
                    {
                        this.viewAllButton = new ViewAllButton()
                        {
                            Size2D = new Size2D(554, 46),
                            Focusable = true,
                            VoiceTexts = new[] { TextResources.Resources.TV_SID_NOTIFICATION_MIX_VIEW_ALL.Replace("({0})", "") },
                        };

                        this.viewAllButton.OnClicked += OnViewAllButtonClickedEvent;
                        this.viewAllButton.KeyEvent += OnViewAllButtonKeyEvent;
                        this.viewAllButton.FocusGained += OnViewAlluttonFocusGained;
                        NotificationApp.Instance.RootView.Add(this.viewAllButton);
                        this.viewAllButton.Appear();
                    }
                    this.viewAllButton.NotificationCount = count;
                    // Centered under the banner with a 12 gap; for example, x = X + (585 - 554) /
                    // 2 = X + 15.5 and y = Y + height + 12.
                    this.viewAllButton.Position = new Position(
                        this.Position.X + (this.SizeWidth - viewAllButton.SizeWidth) / 2,
                        this.Position.Y + this.SizeHeight + 12,
                        0);

                    // If the banner itself holds focus, focus moves to the new button.
                    if (this.HasFocus())
                    {
                        FocusManager.Instance.SetCurrentFocusView(this.viewAllButton);
                    }
                }
                else
                {
                    if (this.viewAllButton != null)
                    {
                        // Checked before the release so that focus can be returned to the banner
                        // if it was on the removed button.
                        bool viewAllButtonFocused = FocusManager.Instance.GetCurrentFocusView() == this.viewAllButton;

                        this.viewAllButton.ReleaseObject();
                        this.viewAllButton = null;
                        this.flagCreatingViewAllButton = false;

                        // focus to other
                        if (viewAllButtonFocused)
                        {
                            FocusManager.Instance.SetCurrentFocusView(this);
                        }
                    }
                }

                NotiLogger.Info("End ViewAllButton");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the button's own CurrentState rather than asking the focus manager.
        /// </summary>
        internal bool IsButtonFocused(int index)
        {
            if (this.buttons != null)
            {
                if (IsValidIndex(index, this.buttons.Count))
                {
                    Button button = this.buttons[index];
                    return button?.CurrentState == Button.States.Focused;
                }
            }
            return false;
        }

        /// <summary>
        /// Only for list items. It picks the last button when the shared static flag is set,
        /// otherwise the first.
        /// </summary>
        internal void SetFakeFocus()
        {
            if (!IsListItem)
            {
                return;
            }

            if (HasButton)
            {
                FakeFocusedButtonIndex = FlagSetFocusToLastButton ? this.buttons.Count - 1 : 0;
            }

            NotiLogger.Info($"Desc{this.info.DescriptionText} FakeFocus to {FakeFocusedButtonIndex}");
        }

        /// <summary>
        /// Only for list items. Calling the focus-lost handler resets isFirstEntered, so the next
        /// focus speaks the whole banner again.
        /// </summary>
        internal void ReleaseFakeFocus()
        {
            if (!IsListItem)
            {
                return;
            }

            NotiLogger.Info($"Release fake button focus of {FakeFocusedButtonIndex}");
            FakeButton focusedButton;
            if (this.buttons != null && IsValidIndex(FakeFocusedButtonIndex, this.buttons.Count)
                && (focusedButton = this.buttons[FakeFocusedButtonIndex] as FakeButton) != null)
            {
                focusedButton.KillFakeFocus();
            }
            OnBannerViewFocusLost(this, null);
        }

        /// <summary>
        /// send fake click
        /// </summary>
        internal void FakeClick()
        {
            // The FakeButton shows its click first, then the click handler runs with null args, so
            // isVoiceTouch ends up false.
            if (this.buttons != null && IsValidIndex(FakeFocusedButtonIndex, this.buttons.Count))
            {
                if (this.buttons[FakeFocusedButtonIndex] != null)
                {
                    (this.buttons[FakeFocusedButtonIndex] as FakeButton)?.FakeClick();
                    OnBannerButtonClickedEvent(this.buttons[FakeFocusedButtonIndex], null);
                }
            }
        }

        /// <summary>
        /// For list items only, routes to the focus-gained handler or to ReleaseFakeFocus depending
        /// on flagFocused.
        /// </summary>
        internal void FocusChange(int focusChange, View view, bool flagFocused)
        {
            if (!IsListItem)
            {
                return;
            }

            if (flagFocused)
            {
                OnBannerViewFocusGained(this, null);
            }
            else
            {
                ReleaseFakeFocus();
            }
        }

        /// <summary>
        /// Detaches the handlers this class attached to itself, to the disappear animation, to the
        /// view-all button and to the buttons' click events.
        /// </summary>
        private void UnsubscribeEvents()
        {
            NotiLogger.Info("UnsubscribeEvents");
            this.FocusGained -= OnBannerViewFocusGained;
            this.FocusLost -= OnBannerViewFocusLost;
            this.KeyEvent -= this.DefaultKeyEvent;

            if (this.disappearAni != null)
            {
                this.disappearAni.Finished -= OnDisappearAniFinished;
            }

            if (viewAllButton != null)
            {
                viewAllButton.OnClicked -= OnViewAllButtonClickedEvent;
                viewAllButton.KeyEvent -= OnViewAllButtonKeyEvent;
                viewAllButton.FocusGained -= OnViewAlluttonFocusGained;
            }

            if (this.buttons != null)
            {
                foreach (Button button in this.buttons)
                {
                    button.ClickedEvent -= this.OnBannerButtonClickedEvent;
                }
            }
        }

        /// <summary>
        /// replace components by current value in info
        /// for update scenario
        /// </summary>
        private void RelayoutPosition()
        {
            // Uses the same per-type title offsets as DrawTitle: 20, 12 and 228. The 206 x offset
            // is mirrored to -206 in RTL. The rich y of 228 clears the 196-high rich area placed
            // at y 20.
            switch (info.BannerType)
            {
                case BannerViewType.Basic:
                    //title, description 
                    this.titleText.Position = new Position((float)(SystemConfig.IsRTL ? -206 : 206)
                        , 20, 0);
                    this.descriptionText.Position = new Position((float)(SystemConfig.IsRTL ? -206 : 206)
                        , this.titleText.Position.Y + TitleHeight, 0);
                    break;
                case BannerViewType.Progress:
                    this.titleText.Position = new Position((float)(SystemConfig.IsRTL ? -206 : 206)
                        , 12, 0);
                    this.descriptionText.Position = new Position((float)(SystemConfig.IsRTL ? -206 : 206)
                        , this.titleText.Position.Y + TitleHeight, 0);
                    break;
                case BannerViewType.Rich:
                    this.titleText.Position = new Position((float)(SystemConfig.IsRTL ? -206 : 206)
                        , 228, 0);
                    this.descriptionText.Position = new Position((float)(SystemConfig.IsRTL ? -206 : 206)
                        , this.titleText.Position.Y + TitleHeight, 0);

                    break;
            }

            // Heights are recomputed for the new text before the timestamp and buttons are placed
            // from them.
            titleText.SizeHeight = titleText.GetHeightForWidth(345);
            descriptionText.SizeHeight = descriptionText.GetHeightForWidth(345);

            if (this.timeStampText != null)
            {
                this.timeStampText.Position = new Position((float)(SystemConfig.IsRTL ? -206 : 206)
                    , this.descriptionText.PositionY + this.descriptionText.GetHeightForWidth(345), 0);
            }

            int margin = this.GetButtonAndDescriptionMargin();

            if (this.buttonArea != null)
            {
                // The buttons sit below the description and timestamp plus the type-dependent
                // margin.
                this.buttonArea.Position = new Position(this.titleText.PositionX, this.descriptionText.PositionY + DescriptionHeight + margin, 0);
            }
        }

        private void OnViewAlluttonFocusGained(object sender, EventArgs e)
        {
            // Speaks the button's text followed by the "button" word only when TTS is on.
            if (!SystemConfig.IsTTSON)
            {
                return;
            }

            TtsHelper.Instance.PlayVoiceGuide(viewAllButton.Text + ", " + TextResources.Resources.TV_SID_BUTTON);
        }

        /// <summary>
        /// Disapper Animation Finish Event Handler
        /// </summary>
        private void OnDisappearAniFinished(object sender, EventArgs e)
        {
            // Without a hide callback, the app is moved to waiting state 3. Either way the banner
            // then releases itself.
            if (AfterHide == null)
            {
                NotiLogger.Info("##### HideAction is null. Going to background");
                AppStatus.SetWaitingState(3);
            }
            else
            {
                NotiLogger.Info("##### Invoke HideAction");
                AfterHide();
                this.AfterHide = null;
            }
            this.ReleaseObject();
        }

        /// <summary>
        /// Destory UnmanagedObjet - span objects
        /// </summary>
        private void DestroyUnmanagedObject()
        {
            // Releases every child and both animations, setting each field to null so that the
            // next Draw calls create fresh objects. Used by Dispose and by ReloadView.
            NotiLogger.Debug("BannerView Dispose");
            this.richArea.ReleaseObject();
            this.richArea = null;
            this.iconImage.ReleaseObject();
            this.iconImage = null;

            viewAllButton.ReleaseObject();
            viewAllButton = null;

            this.titleText.ReleaseObject();
            this.titleText = null;

            this.descriptionText.ReleaseObject();
            this.descriptionText = null;

            this.timeStampText?.ReleaseObject();
            this.timeStampText = null;

            DestroyButtons();

            divLine.ReleaseObject();
            divLine = null;

            bg.ReleaseObject();
            bg = null;

            this.progressBar.ReleaseObject();
            this.progressBar = null;

            this.progressValueText.ReleaseObject();
            this.progressValueText = null;

            this.loadingBar.ReleaseObject();
            this.loadingBar = null;

            this.buttonArea.ReleaseObject();
            this.buttonArea = null;

            this.appearAni?.Dispose();
            this.appearAni = null;

            this.disappearAni?.Dispose();
            this.disappearAni = null;

            this.bgView?.Dispose();
            this.bgView = null;
        }

        private void DrawBG()
        {
            // List items get a divider instead of a background.
            if (IsListItem)
            {
                return;
            }

            // High contrast uses a solid black background in place of the image.
            if (SystemConfig.IsHighContrast)
            {
                if (bg != null)
                {
                    this.bg.ReleaseObject();
                }
                this.BackgroundColor = Tizen.NUI.Color.Black;
            }
            else
            {
                this.BackgroundColor = Tizen.NUI.Color.Transparent;

                // The frame is 40 larger than the banner and offset by -20, so it overhangs 20 on
                // each side. LowerToBottom keeps it behind the content. Later calls only adjust
                // its height.
                if (this.bgView == null)
                {
                    this.bgView = new View();
                    this.bgView.Size2D = new Size2D((int)this.SizeWidth + 40, (int)this.SizeHeight + 40);
                    this.bgView.Position = new Position(-20, -20, 0);
                    this.Add(this.bgView);
                    this.bgView.LowerToBottom();
                }
                else
                {
                    this.bgView.SizeHeight = this.SizeHeight + 40;
                }

                if (this.bg == null)
                {
                    // Nine-patch border so the image stretches to the frame's height without
                    // distorting the corners.
                    this.bg = new ImageView(Resource.Banner.BgBanner)
                    {
                        SizeWidth = 625,
                        HeightResizePolicy = ResizePolicyType.FillToParent,
                        Border = new Rectangle(20, 20, 22, 22)
                    };
                    bgView.Add(this.bg);
                }
            }
        }

        private void DestroyButtons()
        {
            // The container is released before the buttons it holds.
            buttonArea.ReleaseObject();
            buttonArea = null;

            if (this.buttons != null)
            {
                foreach (Button btn in this.buttons)
                {
                    btn.ReleaseObject();
                }
                this.buttons.Clear();
                this.buttons = null;
            }
        }

        private void DrawIcon()
        {
            // Skips rebuilding when the URL is unchanged. Otherwise the old icon is released and
            // replaced.
            if (this.iconImage != null)
            {
                if (info.IconPath == this.iconImage.ResourceUrl)
                {
                    return;
                }
                this.iconImage.ReleaseObject();
            }

            this.iconImage = new BannerIcon();
            this.Add(this.iconImage);

            // fix the size to 163*136 (same as spec)
            this.iconImage.Size2D = new Size2D(163, 136);
            // The x offset of 23 is mirrored to -23 in RTL. The 136 height also sets the 176
            // minimum in CalculateViewHeight.
            this.iconImage.Position = new Position((float)(SystemConfig.IsRTL ? -23 : 23), 20, 0);
            this.iconImage.ResourceUrl = info.IconPath;
            Style.SetUIDirection(this.iconImage);
        }

        private void DrawTitle()
        {
            if (this.titleText != null)
            {
                this.titleText.ReleaseObject();
            }

            this.titleText = new TextLabel();
            this.titleText.Text = info.TitleText;

            Style.SetFontStyle(this.titleText, FontStyle.R_BLACKTEXT_BODY3);
            this.titleText.Name = "Title";
            this.titleText.SizeWidth = 345;
            this.titleText.MultiLine = true;
            this.titleText.LineSpacing = 0;
            // Whether markup is parsed depends on the sending app. The description copies this
            // setting.
            this.titleText.EnableMarkup = IsMarkupText();
            this.titleText.MatchSystemLanguageDirection = true;
            this.Add(this.titleText);

            // The vertical offset depends on the banner type; a rich banner's title starts below
            // its image or video area.
            switch (info.BannerType)
            {
                case BannerViewType.Basic:
                    this.titleText.Position = new Position((float)(SystemConfig.IsRTL ? -206 : 206), 20, 0);
                    break;
                case BannerViewType.Progress:
                    this.titleText.Position = new Position((float)(SystemConfig.IsRTL ? -206 : 206), 12, 0);
                    break;
                case BannerViewType.Rich:
                    this.titleText.Position = new Position((float)(SystemConfig.IsRTL ? -206 : 206), 228, 0);
                    break;
            }
        }

        private void DrawDescription()
        {
            if (this.descriptionText != null)
            {
                this.descriptionText.ReleaseObject();
            }

            this.descriptionText = new TextLabel();
            this.descriptionText.Text = info.DescriptionText;
            // Requires DrawTitle to have run, since the description is placed directly below the
            // title's measured height.
            this.descriptionText.Position = new Position((float)(SystemConfig.IsRTL ? -206 : 206),
                this.titleText.Position.Y + TitleHeight, 0);
            Style.SetFontStyle(this.descriptionText, FontStyle.R_BLACKTEXT_BODY2);
            this.descriptionText.Name = "description";
            this.descriptionText.SizeWidth = 345;
            this.descriptionText.LineSpacing = 0;
            this.descriptionText.MultiLine = true;
            this.descriptionText.EnableMarkup = this.titleText.EnableMarkup;
            this.descriptionText.MatchSystemLanguageDirection = true;
            this.Add(this.descriptionText);

            // The timestamp is drawn here so it can be placed from the description's final
            // position.
            DrawTimestamp();
        }

        private bool IsMarkupText()
        {
            // One specific app ID gets plain text, so its title and description are shown
            // literally. Every other app's text is parsed as markup.
            switch (info.AppID)
            {
                case "com.quavilor.calendar-account-manager.alert":
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// draw timestamp
        /// draw if band type can acceot
        /// </summary>
        private void DrawTimestamp()
        {
            // Only list items show a timestamp. An empty string from the formatter means no label
            // is added.
            if (!IsListItem)
            {
                return;
            }

            string text = Style.GetTimestampString(this.info.CreateTime);
            if (text == string.Empty)
            {
                return;
            }

            this.timeStampText?.ReleaseObject();

            this.timeStampText = new TextLabel()
            {
                Text = text,
                SizeWidth = 345,
                LineSpacing = 0,
                MultiLine = false,
                EnableMarkup = true,
            };
            Style.SetFontStyle(this.timeStampText, FontStyle.R_BLACKTEXT_BODY2);
            this.timeStampText.TextColor = Utility.Hex2Color(0x25A3BA, 0.75f);
            this.timeStampText.MatchSystemLanguageDirection = true;
            this.Add(this.timeStampText);

            // Placed directly below the description's measured height. DescriptionHeight then
            // includes this label.
            this.timeStampText.Position = new Position((float)(SystemConfig.IsRTL ? -206 : 206),
                    this.descriptionText.PositionY + this.descriptionText.GetHeightForWidth(345), 0);
        }

        /// <summary>
        /// Create Buttons
        /// </summary>
        private void DrawButton()
        {
            // With no buttons, the button list stays null and HasButton depends only on ButtonNum.
            if (info.ButtonNum == 0)
            {
                return;
            }

            if (buttons == null)
            {
                buttons = new List<Button>();
            }

            NotiLogger.Debug("info.ButtonNum = " + info.ButtonNum);

            int margin = GetButtonAndDescriptionMargin();

            buttonArea = new View()
            {
                Position = new Position((float)(SystemConfig.IsRTL ? -206 : 206),
                this.descriptionText.PositionY + DescriptionHeight + margin, 0),
                Size2D = new Size2D(345, this.ButtonAreaSize),
                PositionUsesPivotPoint = true,
            };

            this.Add(buttonArea);
            Style.SetUIDirection(buttonArea);

            // The first button sits at y 0. Each later one sits 49 below the previous one, and
            // up/down focus links are set both ways; for example, three buttons sit at 0, 49 and
            // 98 in a 142-high area. With one button, both the loop and the last-button block are
            // skipped.
            Button First = CreateButton(0, 0);
            buttons.Add(First);
            buttonArea.Add(buttons[0]);

            for (int i = 1; i < info.ButtonNum - 1; i++)
            {
                buttons.Add(CreateButton(this.buttons[i - 1].PositionY + 44 + 5, i));
                this.buttons[i - 1].DownFocusableView = this.buttons[i];
                this.buttons[i].UpFocusableView = this.buttons[i - 1];

                buttonArea.Add(buttons[i]);
            }

            if (info.ButtonNum > 1)
            {
                // The last button is built outside the loop, so the loop covers only the middle
                // buttons.
                Button last = CreateButton(this.buttons[info.ButtonNum - 2].PositionY + 44 + 5, info.ButtonNum - 1);
                buttons.Add(last);
                this.buttons[info.ButtonNum - 1].PositionY = this.buttons[info.ButtonNum - 2].PositionY + 44 + 5;
                this.buttons[info.ButtonNum - 1].UpFocusableView = this.buttons[info.ButtonNum - 2];
                this.buttons[info.ButtonNum - 2].DownFocusableView = this.buttons[info.ButtonNum - 1];

                buttonArea.Add(buttons[info.ButtonNum - 1]);
            }
        }

        private Button CreateButton(float posY, int idx)
        {
            Button btn = null;
            if (IsListItem)
            {
                // List items use FakeButton so focus can be shown without moving real focus.
                btn = new FakeButton("C_ButtonBasic_WhiteText_Expand");
            }
            else
            {
                btn = new Button("C_ButtonBasic_WhiteText_Expand");
            }

            btn.Name = "BannerButton " + idx;
            btn.Text = info.GetButtonText(idx);
            btn.Size2D = new Size2D(345, 44);
            btn.Focusable = true;
            btn.PositionX = 0;
            btn.PositionY = posY;
            // Each button shares one click handler, which finds the button's index through the
            // list.
            btn.ClickedEvent += OnBannerButtonClickedEvent;
            btn.FocusGained += OnBannerButtonFocusGained;

            return btn;
        }

        /// <summary>
        /// Get Margin between button and description on BannerType
        /// </summary>
        /// <returns>Margin</returns>
        private int GetButtonAndDescriptionMargin()
        {
            // Basic and rich banners use 24 when title and description take two lines in total and
            // no timestamp is shown, otherwise 10. Progress needs progressValueText from
            // DrawComponents: with its 30 height the margin is 24 + 30 + 10 = 64, leaving room for
            // the bar and text.
            switch (info.BannerType)
            {
                case BannerViewType.Basic:
                case BannerViewType.Rich:
                    if (this.titleText.LineCount + this.descriptionText.LineCount == 2)  // if title + description is 2 lines
                    {
                        if (this.timeStampText == null)
                        {
                            return 24;  //to fit timestamp is not shown
                        }
                    }
                    break;
                case BannerViewType.Progress:
                    return (int)(24 + progressValueText.SizeHeight + 10);
            }
            return 10;
        }

        /// <summary>
        /// Draw components on BannerType
        /// </summary>
        private void DrawComponents()
        {
            NotiLogger.Info(string.Format("BanerViewType : {0}", info.BannerType));
            
            switch (info.BannerType)
            {
                case BannerViewType.Basic: //do nothing
                    break;
                case BannerViewType.Progress:
                    // The bar and its text are created once and reused on update. Only values,
                    // text and positions change.
                    if (this.progressBar == null)
                    {
                        this.progressBar = new ProgressBar(GetProgressType())
                        {
                            Size2D = new Size2D(345, 3),
                            BufferValue = 0,   // not in use
                            MinValue = 0,
                        };
                        this.Add(this.progressBar);
                    }
                    // Values are cast to uint for the progress bar.
                    this.progressBar.MaxValue = (uint)info.MaxProgressValue;
                    this.progressBar.CurrentValue = (uint)info.CurrentProgressValue;

                    // The bar sits 15 below the description and timestamp, and the text 6 below
                    // the bar. The text is end-aligned in LTR and begin-aligned in RTL.
                    this.progressBar.Position = new Position((float)(this.titleText.PositionX), this.descriptionText.PositionY + this.DescriptionHeight + 15, 0);

                    if (this.progressValueText == null)
                    {
                        this.progressValueText = new TextLabel();
                        Style.SetFontStyle(this.progressValueText, FontStyle.R_BLACKTEXT_CAPTION);
                        this.progressValueText.Name = "progressValueText";
                        this.progressValueText.SizeWidth = 345;
                        this.progressValueText.SizeHeight = 30;
                        this.progressValueText.TextColor = new Tizen.NUI.Color(0.33f, 0.33f, 0.33f, 0.8f);
                        this.progressValueText.HorizontalAlignment = SystemConfig.IsRTL ? HorizontalAlignment.Begin : HorizontalAlignment.End;
                        this.Add(this.progressValueText);
                    }

                    this.progressValueText.Text = GetProgressSubText();
                    this.progressValueText.Position = new Position(progressBar.Position.X, this.progressBar.Position.Y + progressBar.SizeHeight + 6, 0);

                    Style.SetUIDirection(this.progressBar);

                    break;
                case BannerViewType.Rich:
                    // The rich area is recreated on every call, replacing any previous content.
                    this.CreateRichArea();
                    this.richArea.Content = this.GetRichComponent();
                    break;
            }
        }

        private RichComponent GetRichComponent()
        {
            NotiLogger.Info("thumbnail : " + info.ThumbnailPath);

            RichComponent richComponent;
            if (info.IsVideoNotification)
            {
                // List items get no video info; only floating banners pass it to the video
                // component.
                richComponent = new RichVideo(IsListItem ? null : info.VideoInfo)
                {
                    ThumbnailUrl = info.ThumbnailPath,
                };
            }
            else
            {
                richComponent = new RichImage(info.ThumbnailPath);
            }

            return richComponent;
        }

        private void CreateRichArea()
        {
            if (this.richArea != null)
            {
                this.richArea?.ReleaseObject();
            }

            // 345 by 196 at the title's x and y 20, above the title's rich-type y of 228.
            this.richArea = new RichArea()
            {
                Size2D = new Size2D(345, 196), // changed 400x166 to 345x196 (same as spec)
                PositionUsesPivotPoint = true,
                Position = new Position(this.titleText.PositionX, 20, 0),
            };
            this.Add(this.richArea);
            Style.SetUIDirection(this.richArea);
        }

        /// <summary>
        /// Get style type for progress bar
        /// </summary>
        private string GetProgressType()
        {
            // The pending-bar type uses the buffering style; every other type uses the recording
            // style.
            switch (info.ItemValueType)
            {
                case NotificationInfo.ItemValueTypeEnum.PendingBar:
                    return "C_ProgressBar_WhiteBuffering";
                default:
                    NotiLogger.Info("C_ProgressBar_WhiteRecording");
                    return "C_ProgressBar_WhiteRecording";
            }

        }

        /// <summary>
        /// Get Progress Sub text
        /// </summary>
        /// <returns>sub text</returns>
        private string GetProgressSubText()
        {
            // An explicit SubText wins. Otherwise it shows current over max, for example "40 /
            // 100". The Time type gets a single space, and types not listed give null.
            if (info.SubText != null)
            {
                return info.SubText;
            }

            string text = null;

            switch (info.ItemValueType)
            {
                case NotificationInfo.ItemValueTypeEnum.Percent:
                case NotificationInfo.ItemValueTypeEnum.PendingBar:
                case NotificationInfo.ItemValueTypeEnum.None:
                    text = string.Format("{0} / {1}", CurrentProgressValue, info.MaxProgressValue);
                    break;
                case NotificationInfo.ItemValueTypeEnum.Time://could be changed after UX specified time form
                    text = " ";
                    break;
            }
            return text;
        }

        /// <summary>
        /// Set the default attributes
        /// </summary>
        private void SetDefaultAttributes()
        {
            this.Name = "NotiBanner";
            // The height can only be computed here, after the buttons exist, because it reads the
            // button area's position.
            this.Size2D = new Size2D(585, CalculateViewHeight());
            this.Position = new Position(20, 20, 0);

            // Removing before adding keeps handlers from stacking when ReloadView calls this
            // again.
            this.FocusGained -= OnBannerViewFocusGained;
            this.FocusGained += OnBannerViewFocusGained;

            this.FocusLost -= OnBannerViewFocusLost;
            this.FocusLost += OnBannerViewFocusLost;

            if (IsListItem)
            {
                DrawListLine();
            }
            else
            {
                // DrawBG runs after the size is set, so the background frame uses the final
                // height.
                DrawBG();

                this.KeyEvent -= this.DefaultKeyEvent;
                this.KeyEvent += this.DefaultKeyEvent;
            }

            this.Focusable = true;
        }

        /// <summary>
        /// On BanneView Focus Lost
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event argument</param>
        private void OnBannerViewFocusLost(object sender, EventArgs e)
        {
            isFirstEntered = true;
        }

        /// <summary>
        /// Calculate View Height
        /// </summary>
        /// <returns>View H</returns>
        private int CalculateViewHeight()
        {
            // With buttons, the height is the button area's bottom plus 20. A rich banner without
            // buttons is the description's bottom plus 20. Otherwise text under 136 gives 176; for
            // example, 40 + 60 = 100 gives 176, and 150 gives 190.
            if (HasButton)
            {
                return (int)(this.buttonArea.Position.Y + this.buttonArea.SizeHeight + 20);
            }
            else
            {
                if (info.BannerType == BannerViewType.Rich)
                {
                    return (int)(this.descriptionText.Position.Y + DescriptionHeight + 20);
                }

                if ((int)(TitleHeight + DescriptionHeight) < 136)
                {
                    return 176;
                }
                else
                {
                    return (int)(TitleHeight + DescriptionHeight) + 40;
                }
            }

        }

        private void DrawListLine()
        {
            if (divLine == null)
            {
                // A 2-high divider pinned to the bottom-left that fills the banner's width.
                divLine = new ImageView(Resource.Banner.BgDivLine)
                {
                    Size2D = new Size2D(585, 2),
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    HeightResizePolicy = ResizePolicyType.Fixed,
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.BottomLeft,
                    PivotPoint = PivotPoint.BottomLeft,
                    Name = "ItemDivider"
                };
                this.Add(this.divLine);
            }
        }

        /// <summary>
        /// View All button keyevent
        /// </summary>
        private bool OnViewAllButtonKeyEvent(object source, View.KeyEventArgs e)
        {
            // Up pressed on the view-all button moves focus to the last banner button and consumes
            // the key.
            if (e.Key.State == Key.StateType.Down && e.Key.KeyPressedName == "Up")
            {
                if (this.HasButton)
                {
                    FocusManager.Instance.SetCurrentFocusView(this.LastButton);
                    return true;
                }
            }
            return false;
        }

        private bool DefaultKeyEvent(object source, View.KeyEventArgs e)
        {
            // Only a floating banner that has both a view-all button and a last button reacts.
            // Otherwise the key passes through.
            if (IsListItem || this.viewAllButton == null || this.LastButton == null)
            {
                return false;
            }

            if (e.Key.State == Key.StateType.Down && e.Key.KeyPressedName == "Down")
            {
                if (this.LastButton.HasFocus())
                {
                    FocusManager.Instance.SetCurrentFocusView(this.viewAllButton);
                }
            }

            // Returns false even after moving focus, so the key continues to other handlers.
            return false;
        }

        private void OnBannerViewFocusGained(object sender, EventArgs e)
        {
            if (IsListItem)
            {
                return;
            }

            // A floating banner hands focus straight to its first button, or to the view-all
            // button when it has no buttons.
            if (!HasButton && viewAllButton != null)
            {
                FocusManager.Instance.SetCurrentFocusView(this.viewAllButton);
            }
            else
            {
                FocusManager.Instance.SetCurrentFocusView(this.FirstButton);
            }
        }

        /// <summary>
        /// event view all button is clicked
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arg</param>
        private void OnViewAllButtonClickedEvent(object sender, Button.ClickEventArgs e)
        {
            OnViewAllButtonClicked?.Invoke();
        }

        /// <summary>
        /// Clicked event with Button
        /// </summary>
        /// <param name="sender">clicked button</param>
        private void OnBannerButtonClickedEvent(object sender, Button.ClickEventArgs e)
        {
            NotiLogger.Debug("Cliked Banner Button");

            // Order: KPI log, then the button's action, then the ButtonClick callback.
            Button button = sender as Button;
            if (button == null)
            {
                return;
            }

            SendKPIOnButtonSel(button);
            PerformButtonAction(button);

            // Only list items with non-null args report a voice touch; FakeClick passes null,
            // which gives false.
            bool isVoiceTouch = IsListItem && e != null;
            ButtonClick?.Invoke(this.info, isVoiceTouch);
        }

        private void PerformButtonAction(Button button)
        {
            int buttonIdx = this.buttons.IndexOf(button);
            NotiLogger.Info("ClikedButtonIdx : " + buttonIdx);
            NotiLogger.Debug("SendEvent");
            // The button's index in the list is cast directly to the event type, so the position
            // of a button in the list decides the event sent.
            NotificationDataController.Instance.SendEvent(info, (Tizen.Applications.NotificationEventListener.UserEventType)buttonIdx);

            // Banners with a default button stop after the event and launch nothing.
            if (info.HasDefaultButton)
            {
                return;
            }

            Tizen.Applications.AppControl appControl = info.GetBtnAction(buttonIdx);
            if (appControl != null)
            {
                NotiLogger.Debug("SendEventLaunchRequest");
                try
                {
                    // Launch failures are logged and do not interrupt the click handling.
                    Tizen.Applications.AppControl.SendLaunchRequest(appControl);
                }
                catch (Exception e)
                {
                    NotiLogger.Warn($"SendLaunchRequest Failed {e}");
                }
            }
        }

        private void SendKPIOnButtonSel(Button button)
        {
            // The record includes the message SID as empty, a fixed SID for default buttons, and
            // "center" for list items versus "banner" for floating ones.
            var param = new Dictionary<string, string>
            {
                { "caller", info.AppID },
                { "svc_id", info.Details?.serviceid },
                { "account", info.Details?.ssoId },
                { "title", info.TitleText },
                { "msg", info.DescriptionText },
                { "msg_sid", string.Empty },
                { "btn_cnt" , info.ButtonNum.ToString() },
                { "layout" , info.BannerType.ToString() },
                { "noti_cnt" , KPILogger.Util.TryGetNotificationCount() },
                { "et" , KPILogger.Util.GetCurrentTime("yyyy-MM-ddTHH:mm:ssK") },
                { "du" , KPILogger.Util.GetDurationSec(info.CreateTime).ToString() },
                { "btn_txt" , button.Text },
                { "btn_sid" , info.HasDefaultButton ? "COM_SID_OK" : string.Empty },
                { "bg" , KPILogger.Util.GetBackgroundSource() },
                { "sl" , IsListItem ? "center" : "banner" },
            };

            KPILogger.SendKPILog(KPILogger.CategoryType.BTN_SEL, param);
        }

        private void OnBannerButtonFocusGained(object sender, EventArgs e)
        {
            Button focusedButton = sender as Button;

            //Raise Focused Button to Top
            focusedButton.RaiseToTop();

            // first entered
            if (isFirstEntered)
            {
                // On a floating banner, while the flag is true, it returns right after the raise
                // without speaking or clearing the flag.
                if (!IsListItem)
                {
                    return;
                }

                if (SystemConfig.IsTTSON)
                {
                    // Speaks the whole banner with the view-all count, or 0 when there is no
                    // view-all button.
                    TtsHelper.Instance.PlayVoiceGuide(this, viewAllButton == null ? 0 : viewAllButton.NotificationCount);
                }

                isFirstEntered = false;
            }
            // other case
            else
            {
                if (SystemConfig.IsTTSON)
                {
                    TtsHelper.Instance.PlayVoiceGuide(focusedButton.Text + "," + TextResources.Resources.TV_SID_BUTTON);
                }
            }
        }

        private static bool IsValidIndex(int index, int count)
        {
            // Valid indices run from 0 to count - 1; for example, count 3 allows 0, 1 and 2.
            return index >= 0 && index < count;
        }
    }
}
