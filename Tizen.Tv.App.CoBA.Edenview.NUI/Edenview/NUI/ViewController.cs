/*
 * Builds and drives the home screen UI: a launcher view and an accelerator view, each placed in
 * its own background container under one scaled root on the window's default layer. Start must run
 * first, because it creates the containers, both views, the hide animations and the timers; Stop
 * disposes them. Showing takes three calls in order, OnPreResume, OnMidResume and OnShow. Hiding
 * runs OnHideBeforeAnimaiton and OnHideAfterAnimation either at once, after a fade with a timer
 * fallback, or after the launcher's parallax motion reports back through ParallaxMotionFinished.
 * Focus is one FocusState that DoFocusTransition replaces and then broadcasts to both views and to
 * this class, and focus requests or message boxes that arrive while hidden are parked until show.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;
using BPI = Tizen.TV.Service.CoBA.BPI;


namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// Its IFocusActor members are EnableUiUpdate, DisableUiUpdate and OnFocusTransition near the
    /// end; DoFocusTransition also calls OnFocusTransition directly, after both views.
    /// </summary>
    internal class ViewController : IFocusActor
    {
        /// <summary>
        /// Passed to acceleratorView.Switch and LoadAccelerator; None is used when the accelerator
        /// is re-synced after move mode or loaded without a launcher move.
        /// </summary>
        public enum FocusMoveDirection
        {
            Left, Right, None
        }

        /// <summary>
        /// ParallaxMotionFinished acts only on Appear and Disappear; Regacy reaches it but triggers
        /// nothing there.
        /// </summary>
        public enum ParallaxMotionFinishedArgs
        {
            // Backward compatibility. It will be removed after platform porting is over.
            Regacy,
            // Called when parallax animation of LauncherHome is appeared.
            Appear,
            // Called when parallax animation of LauncherHome is disappeared.
            Disappear
        }

        /// <summary>
        /// OnHideAfterAnimation applies this to both backgrounds, so on lite they stay fully
        /// transparent after a hide, and elsewhere they return to full opacity as soon as the hide
        /// completes.
        /// </summary>
        private static float HiddenBackgroundOpacity
        {
            // Don't change opacity, because background is vivid.
            get => GUIDef.TIZEN_LITE_FLAG ? 0.0f : 1.0f;
        }

        /// <summary>
        /// Drives SidePreloadCount and GetPageCount: 11 pages on the wall, 3 otherwise.
        /// </summary>
        private static int AcceleratorPageCount
        {
            get
            {
                if (GUIDef.THE_WALL_FLAG)
                {
                    return 11;
                }
                else
                {
                    return GUIDef.TIZEN_LITE_FLAG ? 3 : 3;
                }
            }
        }
        /// <summary>
        /// Follows window focus, and is set true on resume and on app control; the accessibility
        /// handlers turn it off for a moment while they rebuild focus, then restore the previous
        /// value.
        /// </summary>
        internal bool TtsEnabled { get; private set; }

        /// <summary>
        /// Raised from LauncherAppearFinished before the afterShow callback runs.
        /// </summary>
        public event Action ShowFinished;
        /// <summary>
        /// Raised with true when focus enters the popup state and with false when it leaves, from
        /// OnFocusTransition.
        /// </summary>
        internal event Action<bool> PopupVisibilityChanged;

        /// <summary>
        /// Has the same shape as HandlePopupVisibleChange, which Start attaches to the popup views'
        /// VisibleChangeHandler.
        /// </summary>
        public delegate void WidgetVisibleChangeHandler(bool bVisible, bool bAni = true, BPI.DimType dimType = BPI.DimType.COLOR);
        /// <summary>
        /// Evaluated once when the object is built: (11 - 1) / 2 = 5 neighbours on each side of the
        /// selected tile on the wall, (3 - 1) / 2 = 1 elsewhere.
        /// </summary>
        private int SidePreloadCount = ((AcceleratorPageCount - 1) / 2);

        private View root = null;
        private View clippingView = null;
        private View background_accelerator = null;
        private View background_launcher = null;
        /// <summary>
        /// Exists only in wall mode without STYLE_ONLY_PREVIEW; it is hidden at the start of a
        /// parallax hide and shown again when the launcher appear motion ends.
        /// </summary>
        internal TextLabel wallStateTitle = null;
        private View wallGuideLineView = null;
        internal View horizontalGuideLineMiddle = null;
        private LauncherView launcherView = null;
        private AcceleratorView acceleratorView = null;

        /// <summary>
        /// Starts as None, and OnHideAfterAnimation sets it back to None; it is only replaced
        /// through DoFocusTransition.
        /// </summary>
        private FocusState focusedViewType = new FocusState(FocusType.None);

        /// <summary>
        /// Set true once the accelerator has been shown, in OnMidResume or OnShow, and false in
        /// OnHideBeforeAnimaiton; focus requests and message boxes are deferred while it is false.
        /// </summary>
        private bool shown = false;
        /// <summary>
        /// Set from outside through SetColdBoot and cleared at the end of every hide, so only the
        /// first show after it is set counts as a cold boot.
        /// </summary>
        private bool isColdBoot = false;
        /// <summary>
        /// True from a cold-boot OnMidResume until coldbootTimer fires, which is 500 ms after
        /// OnShow starts it.
        /// </summary>
        private bool isColdBooting = false;

        private FSModelBase model = null;

        private Animation hideAnimation_accelerator = null;
        private Animation hideAnimation_launcher = null;
        /// <summary>
        /// One-shot completion callbacks: afterHide for the fade path, afterHideByMotion for the
        /// parallax hide, afterShow for the parallax appear; each is cleared after it is invoked.
        /// </summary>
        private Action afterHide = null;
        private Action afterHideByMotion = null;
        private Action afterShow = null;
        /// <summary>
        /// Fallback that ends the fade hide if the launcher animation's Finished event does not
        /// arrive first.
        /// </summary>
        private Timer hideTimer = null;
        private Timer coldbootTimer = null;
        private TileViewFactory tileViewFactory = null;
        /// <summary>
        /// Single slots: a later deferred focus or message box replaces an earlier one that has not
        /// yet been applied.
        /// </summary>
        private Tile delayedFocus = null;
        private BPI.MessageBox delayedMessageBox = null;
        /// <summary>
        /// Computed in OnPreResume and again in OnMidResume; it decides whether the launcher and
        /// accelerator animate when they appear.
        /// </summary>
        private bool animateOnShow = false;
        /// <summary>
        /// Set through SetLowMemory; it suppresses the show animation for the next OnMidResume
        /// only, which resets it to false.
        /// </summary>
        private bool lowMemory = false;
        /// <summary>
        /// Consumed by the next LauncherFocusChange that preloads neighbours: it selects
        /// SetPreloadTimer(true) once and is then cleared.
        /// </summary>
        private bool resumeFlag = false;
        /// <summary>
        /// External widgets that register here so that they are told to hide whenever popups or the
        /// whole UI are hidden.
        /// </summary>
        private List<BPI.ExternalWidget> listWidget = new List<BPI.ExternalWidget>();

        /// <summary>
        /// Only stores the model; no view is built until Start. The view models are looked up only
        /// when the model is an FSEdenModel.
        /// </summary>
        public ViewController(FSModelBase model)
        {
            this.model = model;
        }

        public bool IsColdBoot()
        {
            return isColdBoot;
        }

        /// <summary>
        /// Each CheckTime.Check marks the end of a timed step in the log. The order matters: the
        /// backgrounds must exist before the views are created inside them, and both views must
        /// exist before the accessibility listeners, which call into them, are registered.
        /// </summary>
        public void Start()
        {
            using (var checkTime = new CheckTime("Start"))
            {
                Window.Instance.Show();
                // Window focus changes are ignored until shown is true; see WindowFocusChanged.
                Window.Instance.FocusChanged += WindowFocusChanged;

                checkTime.Check();
                SetFocusStyle();

                GUIDef.GetPaddingInfo();

                checkTime.Check();
                CreateBackground();

                checkTime.Check();
                // Reads the accessibility flags before the views are created, so the views are
                // built with the current high contrast and enlarge settings.
                UpdateGUIDef();

                checkTime.Check();
                CreateAcceleratorView();

                checkTime.Check();
                CreateLauncherView();

                checkTime.Check();
                // A popup that becomes visible or hidden is turned into a focus transition through
                // HandlePopupVisibleChange.
                MessageBoxView.Instance.VisibleChangeHandler += HandlePopupVisibleChange;
                ToastImagePopupView.Instance.VisibleChangeHandler += HandlePopupVisibleChange;

                // Later changes to these two settings rebuild both views through
                // OnHighContrastChanged and OnEnlargeChanged.
                Vconf.NotifyKeyChanged("db/menu/system/accessibility/highcontrast", OnHighContrastChanged, IntPtr.Zero);
                Vconf.NotifyKeyChanged("db/menu/system/accessibility/focuszoom", OnEnlargeChanged, IntPtr.Zero);

                launcherView.Init();

                checkTime.Check();
                hideAnimation_accelerator = new AnimationExtension(256);
                hideAnimation_accelerator.DefaultAlphaFunction = new AlphaFunction(AlphaFunction.BuiltinFunctions.EaseInOut);

                hideAnimation_launcher = new AnimationExtension(256);
                hideAnimation_launcher.DefaultAlphaFunction = new AlphaFunction(AlphaFunction.BuiltinFunctions.EaseInOut);
                // Only the launcher animation reports completion; both animations are played
                // together in HideWithAnimation.
                hideAnimation_launcher.Finished += HideAnimationFinished;

                checkTime.Check();
                // The fallback timer is 50 ms longer than the launcher hide animation, so normally
                // the Finished event wins and stops it.
                hideTimer = new Timer((uint)(hideAnimation_launcher.Duration + 50));
                hideTimer.Tick += HideTimerTick;

                coldbootTimer = new Timer(500);
                // Returning false stops the timer after this one tick, so isColdBooting is cleared
                // once per start.
                coldbootTimer.Tick += (sender, args) =>
                {
                    isColdBooting = false;
                    return false;
                };
            }
        }

        /// <summary>
        /// Window focus gain restores the UI focus recorded in focusedViewType; window focus loss
        /// leaves any menu or popup state and clears NUI focus. Before the first show, only
        /// TtsEnabled is updated.
        /// </summary>
        private void WindowFocusChanged(object sender, Window.FocusChangedEventArgs focusChangedEventArgs)
        {
            FSLogger.Debug($"FocusGained = {focusChangedEventArgs.FocusGained}, shown = {shown}");
            this.TtsEnabled = focusChangedEventArgs.FocusGained;
            if (!shown)
            {
                return;
            }

            if (focusChangedEventArgs.FocusGained)
            {
                launcherView.OnWindowFocused();
                // FocusTo sends any type other than Launcher, Accelerator or Popup to the
                // launcher.
                FocusTo(focusedViewType.Type);
                return;
            }

            // Menus and popups are temporary, so they are popped back to their underlying launcher
            // or accelerator state before the views are told that the window lost focus.
            if (focusedViewType.Type == FocusType.Popup || focusedViewType.Type == FocusType.LauncherMenu || focusedViewType.Type == FocusType.AcceleratorMenu)
            {
                PopFocus();
            }

            launcherView.OnWindowUnfocused();
            acceleratorView.OnWindowUnfocused();

            // Removes NUI focus so nothing stays highlighted while another window owns input.
            FocusManager.Instance.ClearFocus();
        }

        public bool IsShown()
        {
            return shown;
        }

        public bool IsColdBooting()
        {
            return isColdBooting;
        }

        /// <summary>
        /// A transparent indicator replaces the default focus frame; each view draws its own focus
        /// look.
        /// </summary>
        private void SetFocusStyle()
        {
            var transparentFocusIndicator = new View();
            transparentFocusIndicator.BackgroundColor = Color.Transparent;
            FocusManager.Instance.FocusIndicator = transparentFocusIndicator;
        }

        /// <summary>
        /// Draws a 1-pixel grey horizontal line in root coordinates; it is used only in wall mode
        /// outside style preview.
        /// </summary>
        private void CreateWallGuideLine()
        {
            wallGuideLineView = new View();
            horizontalGuideLineMiddle = new View();
            horizontalGuideLineMiddle.Position2D = new Position2D(705, 637);
            horizontalGuideLineMiddle.Size2D = new Size2D(1215, 1);
            horizontalGuideLineMiddle.BackgroundColor = new Color(0.44f, 0.44f, 0.44f, 1f);
            wallGuideLineView.Add(horizontalGuideLineMiddle);

            root.Add(wallGuideLineView);
        }

        private void CreateWallStateTitle()
        {
            wallStateTitle = new TextLabel();
            wallStateTitle.Size2D = new Size2D(266, 24);
            wallStateTitle.Position2D = new Position2D(746, 320);
            wallStateTitle.Text = GUIDef.WALL_MODE;
            wallStateTitle.TextColor = Color.White;
            wallStateTitle.FontFamily = "QuavilorOneUI_600";
            wallStateTitle.PointSize = GUIDef.FONT_SIZE_18;
            root.Add(wallStateTitle);
        }

        /// <summary>
        /// The root is sized to the logical window, scaled by SCALE_RATIO and centred on the layer.
        /// Each background is placed either in the wall layout or centred horizontally at the
        /// bottom of the window, and then goes into the clipping view or straight into the root.
        /// </summary>
        private void CreateBackground()
        {
            root = new View();
            root.Size2D = new Size2D(GUIDef.WINDOW_WIDTH, GUIDef.WINDOW_HEIGHT);
            root.ScaleX = GUIDef.SCALE_RATIO;
            root.ScaleY = GUIDef.SCALE_RATIO;
            // Only in full wall mode are the guide line, the title and a clipping view created;
            // the clipping view is 1211 wide at x 709 and clips both backgrounds to its box.
            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                CreateWallGuideLine();
                CreateWallStateTitle();
                clippingView = new View();
                clippingView.Size2D = new Size2D(1211, GUIDef.WINDOW_HEIGHT);
                clippingView.Position2D = new Position2D(709, 0);
                clippingView.ClippingMode = ClippingModeType.ClipToBoundingBox;
                root.Add(clippingView);
            }
            else
            {
                root.Position2D = new Position2D(0, 0);
            }

            // With pivot and parent origin both centred and PositionUsesPivotPoint set, a position
            // of (0, 0) keeps the root centred on the layer.
            root.PivotPoint = PivotPoint.Center;
            root.PositionUsesPivotPoint = true;
            root.ParentOrigin = ParentOrigin.Center;

            Window.Instance.GetDefaultLayer().Add(root);

            background_accelerator = new View();
            background_accelerator.Size2D = new Size2D(GUIDef.WINDOW_WIDTH_ACCELERATOR, GUIDef.WINDOW_HEIGHT_ACCELERATOR);
            if (GUIDef.THE_WALL_FLAG)
            {
                // In wall style preview the accelerator hangs from its bottom centre, 348 above
                // the window's bottom edge; in the full wall layout it is anchored by its top-left
                // corner at y 406.
                if (GUIDef.STYLE_ONLY_PREVIEW)
                {
                    background_accelerator.PivotPoint = PivotPoint.BottomCenter;
                    background_accelerator.Position = new Position(0, GUIDef.WINDOW_HEIGHT-348, 0);
                }
                else
                {
                    background_accelerator.PivotPoint = PivotPoint.TopLeft;
                    background_accelerator.Position = new Position(0, 406, 0);
                }
            }
            else
            {
                // X centres the area: WINDOW_WIDTH / 2 - WINDOW_WIDTH_ACCELERATOR / 2. Y places
                // its 490-high box at the bottom, and then corrects for scaling and for the
                // launcher ratio. ScaleY is still at its default of 1 here, because the scale is
                // set below, so the middle term is 0; with a height of 1080 and equal ratios, Y =
                // 590.
                background_accelerator.Position = new Position((GUIDef.WINDOW_WIDTH / 2) - (GUIDef.WINDOW_WIDTH_ACCELERATOR / 2),
                        GUIDef.WINDOW_HEIGHT - 490 + (int)(490 * (1 - background_accelerator.ScaleY) / 2) +
                        (int)(170 * (GUIDef.SCALE_RATIO_FOR_ACCELERATOR - GUIDef.SCALE_RATIO_FOR_LAUNCHER)), 0);
            }

            background_accelerator.ScaleX = GUIDef.SCALE_RATIO_FOR_ACCELERATOR;
            background_accelerator.ScaleY = GUIDef.SCALE_RATIO_FOR_ACCELERATOR;
            background_accelerator.BackgroundColor = Color.Transparent;
            background_accelerator.Opacity = 1f;

            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                // In full wall mode both backgrounds live under clippingView, so they are cut to
                // the wall region; otherwise they sit directly under the root.
                clippingView.Add(background_accelerator);
            }
            else
            {
                root.Add(background_accelerator);
            }


            background_launcher = new View();
            background_launcher.Size2D = new Size2D(GUIDef.WINDOW_WIDTH_LAUNCHER, GUIDef.WINDOW_HEIGHT_LAUNCHER);
            if (GUIDef.THE_WALL_FLAG)
            {
                background_launcher.PivotPoint = PivotPoint.TopLeft;
                background_launcher.Position = new Position(0, 630, 0);
            }
            else
            {
                // Same centring as the accelerator, with a 170-high box at the bottom. Here ScaleY
                // is still 1, so Y = WINDOW_HEIGHT - 170; ApplyRatioToView repeats this after
                // scaling, for example ScaleY 0.8 adds (int)(170 * 0.2 / 2) = 17.
                background_launcher.Position = new Position((GUIDef.WINDOW_WIDTH / 2) - (GUIDef.WINDOW_WIDTH_LAUNCHER / 2),
                       GUIDef.WINDOW_HEIGHT - 170 + (int)(170 * (1 - background_launcher.ScaleY) / 2), 0);
            }

            background_launcher.ScaleX = GUIDef.SCALE_RATIO_FOR_LAUNCHER;
            background_launcher.ScaleY = GUIDef.SCALE_RATIO_FOR_LAUNCHER;
            background_launcher.BackgroundColor = Color.Transparent;
            background_launcher.Opacity = 1f;
            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                clippingView.Add(background_launcher);
            }
            else
            {
                root.Add(background_launcher);
            }
        }

        /// <summary>
        /// Fetches the "Launcher" view model, builds the launcher views inside background_launcher,
        /// and registers the view as an observer so that model changes reach it.
        /// </summary>
        private void CreateLauncherView()
        {
            var _vm = (model as FSEdenModel)?.GetViewModel("Launcher");
            if (_vm == null)
            {
                FSLogger.Exception(new Exception("LauncherVM is NULL"));
            }
            launcherView = new LauncherView(_vm as LauncherViewModel);
            launcherView.CreateViews(background_launcher);
            _vm.AddObserver(launcherView);
        }

        /// <summary>
        /// Same steps as CreateLauncherView, for the "Accelerator" view model and
        /// background_accelerator.
        /// </summary>
        private void CreateAcceleratorView()
        {
            var _vm = (model as FSEdenModel)?.GetViewModel("Accelerator");
            if (_vm == null)
            {
                FSLogger.Exception(new Exception("AcceleratorVM is NULL"));
            }
            acceleratorView = new AcceleratorView(_vm as AcceleratorViewModel);
            acceleratorView.CreateViews(background_accelerator);
            _vm.AddObserver(acceleratorView);
        }

        /// <summary>
        /// Releases what Start created: animations and timers first, with their handlers detached
        /// so nothing fires into disposed objects, then both views, the popup singletons, the
        /// widgets, and finally the view tree.
        /// </summary>
        public void Stop()
        {
            if (hideAnimation_accelerator != null)
            {
                hideAnimation_accelerator.Dispose();
                hideAnimation_accelerator = null;
            }
            if (hideAnimation_launcher != null)
            {
                hideAnimation_launcher.Finished -= HideAnimationFinished;
                hideAnimation_launcher.Dispose();
                hideAnimation_launcher = null;
                // Pending completion callbacks are dropped, because the animations and timer that
                // would have invoked them no longer exist.
                afterHide = null;
            }
            if (afterHideByMotion != null)
            {
                afterHideByMotion = null;
            }
            if (afterShow != null)
            {
                afterShow = null;
            }
            if (hideTimer != null)
            {
                hideTimer.Tick -= HideTimerTick;
                hideTimer.Dispose();
                hideTimer = null;
            }

            coldbootTimer?.Dispose();
            coldbootTimer = null;

            // The views are destroyed before their background containers are disposed below.
            launcherView.Destroy();
            acceleratorView.Destroy();

            MessageBoxView.Instance.VisibleChangeHandler -= HandlePopupVisibleChange;
            MessageBoxView.Instance.Dispose();
            ToastPopupView.Instance.Dispose();
            ToastImagePopupView.Instance.VisibleChangeHandler -= HandlePopupVisibleChange;
            ToastImagePopupView.Instance.Dispose();
            ToastDebugPopupView.Instance.Dispose();

            HideExternalWidget();

            Window.Instance.FocusChanged -= WindowFocusChanged;
            // The root is taken off the layer before it and its children are disposed.
            Window.Instance.GetDefaultLayer().Remove(root);

            background_accelerator.Dispose();
            background_accelerator = null;
            background_launcher.Dispose();
            background_launcher = null;
            // These wall objects exist only in full wall mode, matching the branch in
            // CreateBackground.
            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                wallGuideLineView.Dispose();
                wallGuideLineView = null;
                horizontalGuideLineMiddle.Dispose();
                horizontalGuideLineMiddle = null;
                clippingView.Dispose();
                clippingView = null;
                wallStateTitle.Dispose();
                wallStateTitle = null;
            }
            root.Dispose();
            root = null;
        }

        // This is for popup that is invoked after app control receive, on OSP.
        // We must display tts message after popup window is shown.
        internal void OnAppControlReceived()
        {
            this.TtsEnabled = true;
        }

        /// <summary>
        /// First of the three show steps. It restores background opacity that a fade hide or a
        /// popup with DimType.NONE may have left at 0, and lets the launcher prepare with a first
        /// animateOnShow value.
        /// </summary>
        public void OnPreResume()
        {
            if (background_accelerator != null)
            {
                background_accelerator.Opacity = 1f;
            }
            if (background_launcher != null)
            {
                background_launcher.Opacity = 1f;
            }

            // Animation is skipped on cold boot, on lite, when returning to the accelerator, and
            // on the wall.
            animateOnShow = !isColdBoot && !GUIDef.TIZEN_LITE_FLAG && focusedViewType.Type != FocusType.Accelerator && !GUIDef.THE_WALL_FLAG;

            launcherView?.OnPreResume(animateOnShow);

            this.TtsEnabled = true;
        }

        /// <summary>
        /// Second show step: it shows the launcher, applies any deferred focus and, in some cases,
        /// shows the accelerator at once and marks the UI as shown, leaving OnShow little to do.
        /// </summary>
        public void OnMidResume()
        {
            using (new CheckTime("ViewController.OnPreShow, update reversable views"))
            {
                ReverseController.Instance.Update();
            }

            // The same rule as in OnPreResume, now also skipping animation after a low-memory
            // notice.
            animateOnShow = !isColdBoot && !GUIDef.TIZEN_LITE_FLAG && focusedViewType.Type != FocusType.Accelerator && !lowMemory && !GUIDef.THE_WALL_FLAG;

            if (hideAnimation_accelerator != null)
            {
                // Drops any leftover fade targets so that a previous hide cannot lower opacity
                // after the show starts.
                hideAnimation_accelerator.Clear();
            }
            if (hideAnimation_launcher != null)
            {
                hideAnimation_launcher.Clear();
            }

            // On cold boot the launcher is shown without animation and before focus is applied;
            // otherwise it is shown after focus, below.
            if (isColdBoot)
            {
                using (new CheckTime("ViewController.OnPreShow, show launcher at cold boot"))
                {
                    launcherView?.OnShow(false);
                }
                isColdBooting = true;
            }

            using (new CheckTime("ViewController.OnPreShow, set focus"))
            {
                // Only logged; a bulk operation still active here would keep new SetFocus calls
                // deferred.
                if (BulkOperationTracker.IsActive())
                {
                    FSLogger.Exception(new Exception("Can't start bulk operation before show and finish it after show"));
                }
                // Usually runs with shown false, so SetFocus receives wasShown false and places
                // focus without appearance animation.
                CheckDelayedFocus();
            }

            if (!isColdBoot)
            {
                using (new CheckTime("ViewController.OnPreShow, show launcher"))
                {
                    launcherView?.OnShow(animateOnShow);
                }
            }

            acceleratorView.OnPreShow();

            // In these cases the accelerator appears without animation now and shown becomes true,
            // so OnShow skips its own show block.
            if (GUIDef.TIZEN_LITE_FLAG || isColdBoot || focusedViewType.Type == FocusType.Accelerator)
            {
                acceleratorView.OnShow(false);
                shown = true;
            }

            lowMemory = false;
        }

        /// <summary>
        /// Final show step. If OnMidResume has not already shown the accelerator, it applies
        /// deferred focus and shows the accelerator with animateOnShow. It always shows a deferred
        /// message box and starts the cold-boot timer.
        /// </summary>
        public void OnShow()
        {
            FSLogger.Debug("ViewController.OnShow");

            if (!shown)
            {
                if (BulkOperationTracker.IsActive())
                {
                    FSLogger.Exception(new Exception("Can't start bulk operation before show and finish it after show"));
                }
                CheckDelayedFocus();

                acceleratorView.OnShow(animateOnShow);

                shown = true;
            }

            CheckDelayedMessageBox();

            if (coldbootTimer != null)
                coldbootTimer.Start();

            FSLogger.Debug("ViewController.OnShow done");
        }

        /// <summary>
        /// Applies and clears the single deferred focus request; it is called from OnMidResume,
        /// OnShow and EnableUiUpdate.
        /// </summary>
        private void CheckDelayedFocus()
        {
            if (delayedFocus != null)
            {
                // Passing shown makes SetFocus animate only if the UI is already visible.
                SetFocus(delayedFocus, shown);
                delayedFocus = null;
            }
        }

        private void CheckDelayedMessageBox()
        {
            if (delayedMessageBox != null)
            {
                MessageBoxView.Instance.Show(delayedMessageBox);
                delayedMessageBox = null;
            }
        }

        public void SetColdBoot(bool coldBoot)
        {
            isColdBoot = coldBoot;
        }

        /// <summary>
        /// Runs both hide halves back to back; unlike the animated paths it finishes move mode
        /// instead of cancelling it.
        /// </summary>
        public void HideNoAnimation()
        {
            launcherView?.FinishMoveMode();
            OnHideBeforeAnimaiton();
            OnHideAfterAnimation();
        }

        /// <summary>
        /// Starts the launcher's parallax hide; completion arrives as
        /// ParallaxMotionFinished(Disappear), which runs the second hide half and then
        /// afterHideByMotion.
        /// </summary>
        public void HideWithParallaxMotion(Action afterHideByMotion)
        {
            FSLogger.Debug("HideWithParallaxMotion");
            launcherView?.CancelMoveMode();
            OnHideBeforeAnimaiton();
            this.afterHideByMotion = afterHideByMotion;
            launcherView?.HideWithParallaxMotion();

            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                wallStateTitle.Hide();
            }
        }

        /// <summary>
        /// Fades both backgrounds to opacity 0 together. Completion runs AfterHideAnimation either
        /// from the launcher animation's Finished event or from hideTimer, whichever comes first.
        /// </summary>
        public void HideWithAnimation(Action afterHide)
        {
            launcherView?.CancelMoveMode();

            OnHideBeforeAnimaiton();

            this.afterHide = afterHide;

            // Clear drops targets from any earlier run before the new fade target is added.
            hideAnimation_accelerator.Clear();
            hideAnimation_accelerator.AnimateTo(background_accelerator, "Opacity", 0);
            hideAnimation_accelerator.Play();

            hideAnimation_launcher.Clear();
            hideAnimation_launcher.AnimateTo(background_launcher, "Opacity", 0);
            hideAnimation_launcher.Play();

            hideTimer.Start();
        }

        /// <summary>
        /// Stopping the timer first keeps the fallback from running the after-hide steps a second
        /// time.
        /// </summary>
        private void HideAnimationFinished(object sender, EventArgs eventArgs)
        {
            FSLogger.Debug("Finishing HideAnimation from animation callback");
            hideTimer.Stop();
            AfterHideAnimation();
        }

        /// <summary>
        /// Only stores the callback; LauncherAppearFinished invokes it once the parallax appear
        /// motion is reported.
        /// </summary>
        public void StartWithParallaxMotion(Action afterShow)
        {
            FSLogger.Debug("StartWithParallaxMotion");
            this.afterShow = afterShow;
        }

        /// <summary>
        /// Raises ShowFinished and then afterShow, clearing afterShow so it runs once per appear.
        /// </summary>
        internal void LauncherAppearFinished()
        { 
            ShowFinished?.Invoke();

            afterShow?.Invoke();
            afterShow = null;

            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                wallStateTitle.Show();
            }
        }

        /// <summary>
        /// Forces both fades to their final opacity 0 and clears them before completing the hide.
        /// Returning false makes this a one-shot tick.
        /// </summary>
        private bool HideTimerTick(object source, Timer.TickEventArgs tickEventArgs)
        {
            FSLogger.Debug("Finishing HideAnimation from timer");
            hideAnimation_accelerator.Stop(Animation.EndActions.StopFinal);
            hideAnimation_accelerator.Clear();

            hideAnimation_launcher.Stop(Animation.EndActions.StopFinal);
            hideAnimation_launcher.Clear();

            AfterHideAnimation();

            return false;
        }

        /// <summary>
        /// The second half of a parallax hide, then its one-shot callback.
        /// </summary>
        private void AfterHideParallaxMotion()
        {
            FSLogger.Debug("AfterHideParallaxMotion");
            OnHideAfterAnimation();

            afterHideByMotion?.Invoke();
            afterHideByMotion = null;
        }

        private void AfterHideAnimation()
        {
            FSLogger.Debug("AfterHideAnimation");
            OnHideAfterAnimation();

            afterHide?.Invoke();
            afterHide = null;
        }

        /// <summary>
        /// Menu states belong to the view that owns the menu. None is treated as the launcher, and
        /// a popup state returns null.
        /// </summary>
        public Tile FocusedTile()
        {
            if (focusedViewType.Type == FocusType.None || focusedViewType.Type == FocusType.Launcher || focusedViewType.Type == FocusType.LauncherMenu)
            {
                return launcherView?.GetFocusedTile();
            }
            else if (focusedViewType.Type == FocusType.Accelerator || focusedViewType.Type == FocusType.AcceleratorMenu)
            {
                return acceleratorView?.GetFocusedTile();
            }
            return null;
        }

        /// <summary>
        /// While hidden, only the last message box is kept; OnShow displays it through
        /// CheckDelayedMessageBox.
        /// </summary>
        public void ShowMessageBox(BPI.MessageBox msgBox)
        {
            if (!shown)
            {
                delayedMessageBox = msgBox;
                FSLogger.Debug("View not shown. Delay message box");
            }
            else
            {
                MessageBoxView.Instance.Show(msgBox);
                FSLogger.Debug("Show message box directly");
            }
        }

        public void ShowToastPopup(BPI.ToastPopup toastPopup)
        {
            ToastPopupView.Instance.Show(toastPopup);
        }

        /// <summary>
        /// A toast with no image URL goes to the debug toast view; one with an image goes to the
        /// image toast view.
        /// </summary>
        public void ShowToastDebugPopup(BPI.ToastPopup toastPopup)
        {
            if (toastPopup.ImageUrl() == null)
            {
                ToastDebugPopupView.Instance.Show(toastPopup);
            }
            else
            {
                ToastImagePopupView.Instance.Show(toastPopup);
            }
        }

        /// <summary>
        /// The launcher gets the first try. The accelerator is then rebuilt for the launcher tile
        /// that ended up focused, and if the target was not in the launcher it is looked up in the
        /// accelerator, with a fall back to the launcher when that fails.
        /// </summary>
        private void SetFocus(Tile focusTile, bool wasShown)
        {
            using (new CheckTime("ViewController.SetFocus, check moving mode"))
            {
                // Focus is left alone while tiles are being moved, so a deferred request that
                // arrives in move mode is dropped.
                if (launcherView.IsMovingMode())
                {
                    FSLogger.Error("Don't change focus during moving mode");
                    return;
                }
            }
            bool showAppearance = wasShown;
            bool remainsInLauncher = false;
            using (new CheckTime("ViewController.SetFocus, try set focus to launcher"))
            {
                // True means focusTile was found in the launcher and focus stays there.
                remainsInLauncher = launcherView.TrySetFocus(focusTile, showAppearance);
            }

            using (new CheckTime("ViewController.SetFocus, focus to launcher"))
            {
                if (remainsInLauncher)
                {
                    FocusToLauncher();
                }
            }

            // The accelerator content always follows the launcher's focused tile, so without one
            // there is nothing to initialise.
            Tile launcherTile = launcherView.GetFocusedTile();
            if (launcherTile == null)
            {
                FSLogger.Error("No Launcher Tile Selected");
                return;
            }

            using (new CheckTime("ViewController.SetFocus, init accelerator"))
            {
                acceleratorView.Init(launcherTile, wasShown);
            }

            using (new CheckTime("ViewController.SetFocus, try set focus to accelerator"))
            {
                // Only tried when the launcher did not keep the focus.
                if (!remainsInLauncher && acceleratorView.TrySetFocus(focusTile) == false)
                {
                    FSLogger.Error("Couldn't find focus in accelerator, go back to launcher");
                    FocusToLauncher();
                }
            }
        }

        /// <summary>
        /// Deferred while hidden or during a bulk operation; the request is replayed by
        /// CheckDelayedFocus on show or when UI updates are enabled again.
        /// </summary>
        public void SetFocus(Tile focusTile)
        {
            if (!shown || BulkOperationTracker.IsActive())
            {
                delayedFocus = focusTile;
                return;
            }

            SetFocus(focusTile, true);
        }

        /// <summary>
        /// Called when the launcher selection moves. It preloads the accelerator pages of nearby
        /// launcher tiles and then switches the accelerator to the selected tile.
        /// </summary>
        public void LauncherFocusChange(Tile selected, FocusMoveDirection direction)
        {
            if (launcherView.IsMovingMode())
            {
                FSLogger.Debug("Moving mode is active, don't change accelerator");
                return;
            }

            // Avoids rebuilding the accelerator when the selection has not really changed.
            if (acceleratorView.GetFocusedParentTile() == selected)
            {
                FSLogger.Debug("Same focused launcher tile " + selected?.ID + ", don't change accelerator");
                return;
            }

            using (new CheckTime("CT:Preload Neighbours"))
            {
                // Asks for SidePreloadCount neighbours on each side, for example 1 each way
                // outside the wall.
                List<Tile> neighbours = launcherView.GetNeighbourTiles(selected, SidePreloadCount);
                if (neighbours !=null)
                {
                    // The resume flag gives one preload with SetPreloadTimer(true); every later
                    // preload uses false until SetResumeFlag sets it again.
                    if (resumeFlag)
                    {
                        acceleratorView.SetPreloadTimer(true);
                        resumeFlag = false;
                    }
                    else
                    {
                        acceleratorView.SetPreloadTimer(false);
                    }
                    
                    acceleratorView.Preload(neighbours);
                }
                // The switch happens even when no neighbour list was returned.
                acceleratorView.Switch(selected, direction);
            }
        }

        /// <summary>
        /// The parameter decides whether the accelerator picks its default item. If focusedViewType
        /// has not become Accelerator after the attempt, the launcher is asked to take focus
        /// instead.
        /// </summary>
        public void FocusToAccelerator(bool withDefaultFocus)
        {
            FSLogger.Debug("ViewController.FocusToAccelerator");
            acceleratorView.TrySetFocus(withDefaultFocus);
            if (focusedViewType.Type != FocusType.Accelerator)
            {
                launcherView.TrySetFocus();
            }
        }

        /// <summary>
        /// Does nothing in style-only preview.
        /// </summary>
        public void FocusToLauncher()
        {
            FSLogger.Debug("ViewController.FocusToLauncher");
            if (!GUIDef.STYLE_ONLY_PREVIEW)
            {
                launcherView.TrySetFocus();
            }
        }

        /// <summary>
        /// Maps a focus type back onto a real view. Any type without its own case, such as None or
        /// a menu, goes to the launcher after an error is logged.
        /// </summary>
        public void FocusTo(FocusType focusType)
        {
            FSLogger.Debug($"ViewController.FocusTo current type = {focusedViewType}, new type = {focusType} ");
            switch (focusType)
            {
                case FocusType.Launcher:
                    {
                        FocusToLauncher();
                        break;
                    }
                case FocusType.Accelerator:
                    {
                        FocusToAccelerator(false);
                        break;
                    }
                case FocusType.Popup:
                    {
                        FocusToVisiblePopup();
                        break;
                    }
                default:
                    {
                        FSLogger.Error($"Error focusing to {focusType}, return to launcher");
                        FocusToLauncher();
                        break;
                    }
            }
        }

        /// <summary>
        /// A visible message box takes focus. If none is visible and the state is not already a
        /// popup, focus falls back to the launcher; if the state is a popup with no message box,
        /// nothing changes.
        /// </summary>
        private void FocusToVisiblePopup()
        {
            if (MessageBoxView.Instance.IsVisible())
            {
                MessageBoxView.Instance.FocusToSelf();
            }
            else if (focusedViewType.Type != FocusType.Popup)
            {
                FSLogger.Error("Tried to focus to popup, but no visible popup found");
                FocusToLauncher();
            }
        }

        /// <summary>
        /// The single place where focusedViewType changes. Every view is notified with the old and
        /// the new state and animates only when the UI is shown.
        /// </summary>
        public void DoFocusTransition(FocusState newFocus, bool forceOnSame = false)
        {
            // Don't update bucket focus during focus holding
            if (FocusHolder.IsActive())
            {
                FSLogger.Debug("Focus transition: ignore during focus holder");
                return;
            }

            // Equals decides sameness; forceOnSame re-sends the current state, which the
            // accessibility handlers use so that the views redraw their focus.
            if (!forceOnSame && newFocus.Equals(focusedViewType))
            {
                FSLogger.Debug($"Focus transition: ignore, same focus type {newFocus}");
                return;
            }

            bool animate = shown;
            FSLogger.Debug($"Focus transition: [{focusedViewType}] -> [{newFocus}], animate = {animate}");
            using (new CheckTime("DoFocusTransition"))
            {
                FocusState oldFocus = focusedViewType;
                // The field is updated before the notifications, so a view that reads
                // GetFocusViewType during its callback sees the new state.
                focusedViewType = newFocus;

                launcherView?.OnFocusTransition(oldFocus, newFocus, animate);
                acceleratorView?.OnFocusTransition(oldFocus, newFocus, animate);
                OnFocusTransition(oldFocus, newFocus, animate);
            }
        }

        /// <summary>
        /// Each On...FocusGained method wraps the matching FocusState subtype and hands it to
        /// DoFocusTransition.
        /// </summary>
        public void OnLauncherFocusGained(bool isMovingMode)
        {
            DoFocusTransition(new LauncherState(isMovingMode));
        }

        public void OnAcceleratorFocusGained()
        {
            DoFocusTransition(new FocusState(FocusType.Accelerator));
        }

        public void OnLauncherMenuFocusGained(Tile menuTile)
        {
            DoFocusTransition(new MenuState(FocusType.LauncherMenu, menuTile));
        }

        public void OnAcceleratorMenuFocusGained(Tile menuTile)
        {
            DoFocusTransition(new MenuState(FocusType.AcceleratorMenu, menuTile));
        }

        public void OnPopupFocusGained(BPI.DimType dimType)
        {
            // The popup state records where focus goes back to; GetReturnFocusType reduces menus
            // to their owning view, so closing the popup does not reopen the menu.
            DoFocusTransition(new PopupState(GetReturnFocusType(focusedViewType), dimType));
        }

        /// <summary>
        /// Only temporary states have somewhere to return to; in any other state this does nothing.
        /// </summary>
        public void PopFocus()
        {
            if (focusedViewType is TemporaryState temporaryState)
            {
                FocusTo(temporaryState.ReturnToState);
            }
        }

        public void OnFocusedItemSelected()
        {
            acceleratorView?.OnFocusedItemSelected();
        }

        /// <summary>
        /// Returns true at once if a menu is already open; otherwise the focused view opens its
        /// item menu and reports the result. A popup or None state gives false.
        /// </summary>
        public bool ShowFocusedItemMenu()
        {
            if (IsMenuVisible())
            {
                return true;
            }
            if (focusedViewType.Type == FocusType.Launcher)
            {
                return launcherView.ShowFocusedItemMenu();
            }
            if (focusedViewType.Type == FocusType.Accelerator)
            {
                return acceleratorView.ShowFocusedItemMenu();
            }
            return false;
        }

        // Focus types that change focus to the same view we are currently focused (launcher or accelerator)
        private FocusType GetReturnFocusType(FocusState currentFocus)
        {
            // None, Popup and any other type map to Launcher.
            switch (currentFocus.Type)
            {
                case FocusType.Launcher:
                case FocusType.LauncherMenu:
                    return FocusType.Launcher;
                case FocusType.Accelerator:
                case FocusType.AcceleratorMenu:
                    return FocusType.Accelerator;
                default:
                    return FocusType.Launcher;
            }
        }

        /// <summary>
        /// Visible means entering the popup state with the given dim type; hidden means popping
        /// back to the state stored when the popup took focus.
        /// </summary>
        public void HandlePopupVisibleChange(bool bVisible, bool bAni = true, BPI.DimType dimType = BPI.DimType.COLOR)
        {
            FSLogger.Debug("ViewController.HandlePopupVisibleChange bVisible = " + bVisible);
            if (bVisible)
            {
                OnPopupFocusGained(dimType);
                return;
            }
            PopFocus();
        }

        /// <summary>
        /// Called when the launcher's parallax motion ends, and routes the result to the hide or
        /// show completion.
        /// </summary>
        internal void ParallaxMotionFinished(ParallaxMotionFinishedArgs finishedArgs)
        {
            FSLogger.Debug($"ParallaxMotionFinished Args=[{finishedArgs}]");

            if (ParallaxMotionFinishedArgs.Disappear == finishedArgs)
            {
                AfterHideParallaxMotion();
                return;
            }

            if (ParallaxMotionFinishedArgs.Appear == finishedArgs)
            {
                LauncherAppearFinished();
                return;
            }
        }

        /// <summary>
        /// Called when the launcher's move mode changes. After it ends, the accelerator is switched
        /// to whatever launcher tile is now focused, because LauncherFocusChange ignored moves made
        /// during move mode.
        /// </summary>
        internal void MoveModeUpdated(LauncherView.MoveMode moveMode)
        {
            FSLogger.Debug($"ViewController.MoveModeUpdated {moveMode}");

            if (moveMode == LauncherView.MoveMode.Finish || moveMode == LauncherView.MoveMode.Cancel)
            {
                acceleratorView.Switch(launcherView.GetFocusedTile(), FocusMoveDirection.None);
            }

            // The launcher state carries a moving flag, true only while tiles are in Move mode.
            DoFocusTransition(new LauncherState(moveMode == LauncherView.MoveMode.Move));
        }

        public void RequestMove(Tile tile, bool useTimeout)
        {
            launcherView.RequestMove(tile, useTimeout);
        }

        /// <summary>
        /// Vconf.GetInt returns 0 on success, and only then is the flag updated; any non-zero
        /// setting counts as on.
        /// </summary>
        private void UpdateGUIDef()
        {
            int localVal = -1;
            if (Vconf.GetInt("db/menu/system/accessibility/highcontrast", out localVal) == 0)
            {
                GUIDef.HIGHCONTRAST_ON = localVal == 0 ? false : true;
                FSLogger.Debug($"GUIDef.HIGHCONTRAST_ON: {GUIDef.HIGHCONTRAST_ON}");
            }

            if (Vconf.GetInt("db/menu/system/accessibility/focuszoom", out localVal) == 0)
            {
                GUIDef.ENLARGE_ON = localVal == 0 ? false : true;
                FSLogger.Debug($"GUIDef.ENLARGE_ON: {GUIDef.ENLARGE_ON}");
            }
        }

        /// <summary>
        /// Runs when the high contrast setting changes. It re-reads the value, leaves any menu or
        /// popup, has both views restyle themselves, re-sends the current focus state so its
        /// visuals are redrawn, and finally updates the message box.
        /// </summary>
        private void OnHighContrastChanged(IntPtr node, IntPtr userData)
        {
            if (Vconf.GetInt("db/menu/system/accessibility/highcontrast", out int value) != 0)
            {
                return;
            }

            GUIDef.HIGHCONTRAST_ON = value == 0 ? false : true;

            // TTS is silenced only during the pop and restyle, then put back to its earlier value
            // before focus is re-sent.
            var prevTtsEnabled = this.TtsEnabled;
            this.TtsEnabled = false; // for preventing to speak tts message about "entering menu", because "Enable high contrast" will speak then.

            PopFocus();
            launcherView.OnHighContrastChanged();
            acceleratorView.OnHighContrastChanged();

            this.TtsEnabled = prevTtsEnabled;
            DoFocusTransition(focusedViewType, true);

            MessageBoxView.Instance.OnHighContrastChanged();
        }

        /// <summary>
        /// Same steps as OnHighContrastChanged, for the focus zoom setting and the views' enlarge
        /// handling.
        /// </summary>
        private void OnEnlargeChanged(IntPtr node, IntPtr userData)
        {
            if (Vconf.GetInt("db/menu/system/accessibility/focuszoom", out int value) != 0)
            {
                return;
            }

            GUIDef.ENLARGE_ON = value == 0 ? false : true;

            var prevTtsEnabled = this.TtsEnabled;
            this.TtsEnabled = false; // for preventing to speak tts message about "entering menu", because the enlarge setting will speak then.

            PopFocus();
            launcherView.OnEnlargeChanged();
            acceleratorView.OnEnlargeChanged();

            this.TtsEnabled = prevTtsEnabled;
            DoFocusTransition(focusedViewType, true);

            MessageBoxView.Instance.OnEnlargeChanged();
        }

        internal bool IsMenuVisible()
        {
            return focusedViewType.Type == FocusType.AcceleratorMenu || focusedViewType.Type == FocusType.LauncherMenu;
        }

        internal bool IsMessageBoxVisible()
        {
            return MessageBoxView.Instance.IsVisible();
        }

        internal bool IsMovingMode()
        {
            return launcherView?.IsMovingMode() ?? false;
        }

        internal void ResetLastDownKeyOnLauncher()
        {
            launcherView?.ResetLastDownKey();
        }

        internal bool IsLastDownKeyOnLauncher()
        {
            return launcherView?.IsLastDownKey() ?? false;
        }

        /// <summary>
        /// Reads the ORDERED_CHANNELS config as JSON and returns true only when its "reason" is
        /// "bydown". A parse error, or a missing "state" or "reason" key, which throws on ToString,
        /// is logged and gives false.
        /// </summary>
        internal bool CheckSwitchByDownKey()
        {
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.ORDERED_CHANNELS, out string value);
            try
            {
                Newtonsoft.Json.Linq.JObject jobj = Newtonsoft.Json.Linq.JObject.Parse(value);
                string state = jobj["state"].ToString();
                string reason = jobj["reason"].ToString();

                FSLogger.Debug("state:" + state + " reason:" + reason);
                if (reason == "bydown")
                {
                    return true;
                }
            }
            catch (Exception)
            {
                FSLogger.Error("json parsing error! json value = " + value);
            }
            return false;
        }

        internal bool IsMotionPlaying()
        {
            FSLogger.Debug($"IsMotionPlaying {launcherView?.IsMotionPlaying ?? false}");
            return launcherView?.IsMotionPlaying ?? false;
        }

        /// <summary>
        /// True only when the DefaultDisclaimerAgree config value is exactly 1.
        /// </summary>
        internal bool CheckWizardAgree()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DefaultDisclaimerAgree, out int value);
            FSLogger.Debug($"Disclaimer agree : {value}");
            return value == 1 ? true : false;
        }

        /// <summary>
        /// A tile counts as on screen if either view reports it; with both views absent the result
        /// is false.
        /// </summary>
        internal bool IsOnScreen(Tile tile)
        {
            return (launcherView?.IsOnScreen(tile) ?? false) || (acceleratorView?.IsOnScreen(tile) ?? false);
        }

        internal FocusState GetFocusViewType()
        {
            return focusedViewType;
        }

        internal void SetTileViewFactory(TileViewFactory tileViewFactory)
        {
            this.tileViewFactory = tileViewFactory;
        }

        internal TileViewFactory GetTileViewFactory()
        {
            return tileViewFactory;
        }

        internal bool IsVideoPlaying()
        {
            return acceleratorView?.IsVideoPlaying() ?? false;
        }

        /// <summary>
        /// The first hide half. The guard on the launcher background's Visibility is checked before
        /// anything runs, and then the UI is marked hidden and popups, widgets and both views are
        /// hidden.
        /// </summary>
        private void OnHideBeforeAnimaiton()
        {
            if (background_launcher.Visibility)
            {
                shown = false;
                MessageBoxView.Instance.Hide();
                ToastImagePopupView.Instance.Hide();
                HideExternalWidget();
                launcherView?.OnHide();
                acceleratorView?.OnHide();
            }
        }

        /// <summary>
        /// The second hide half: it sets the background opacity for the hidden state, lets each
        /// visible view finish hiding, resets focus to None, and ends cold-boot mode for the next
        /// show.
        /// </summary>
        private void OnHideAfterAnimation()
        {
            background_accelerator.Opacity = HiddenBackgroundOpacity;
            background_launcher.Opacity = HiddenBackgroundOpacity;

            if (background_accelerator.Visibility)
            {
                acceleratorView.OnHideAfterAnimation();
            }
            if (background_launcher.Visibility)
            {
                launcherView.OnHideAfterAnimation();

                // DoFocusTransition runs after shown was cleared, so the move to None is not
                // animated.
                DoFocusTransition(new FocusState(FocusType.None));
            }

            FocusManager.Instance.ClearFocus();
            isColdBoot = false;
        }

        // IFocusActor implementation:
        public void EnableUiUpdate()
        {
            // While hidden, a deferred focus stays parked for OnMidResume or OnShow.
            if (shown)
            {
                CheckDelayedFocus();
            }
        }

        public void DisableUiUpdate()
        {
        }

        /// <summary>
        /// Reacts to entering or leaving the popup state by setting background opacity and raising
        /// PopupVisibilityChanged; transitions between non-popup states change nothing here.
        /// </summary>
        public void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            // Leaving a popup hides every popup kind and the external widgets; opacity is restored
            // only while shown, so a hide in progress is not undone.
            if (oldFocus.Type == FocusType.Popup && newFocus.Type != FocusType.Popup)
            {
                MessageBoxView.Instance.Hide();
                ToastImagePopupView.Instance.Hide();
                HideExternalWidget();
                PopupVisibilityChanged?.Invoke(false);
                if (shown)
                {
                    background_accelerator.Opacity = 1f;
                    background_launcher.Opacity = 1f;
                }
            }

            // A popup with DimType.NONE clears both backgrounds to opacity 0; COLOR, BLUR and any
            // other value keep them fully opaque.
            if (oldFocus.Type != FocusType.Popup && newFocus.Type == FocusType.Popup)
            {
                PopupVisibilityChanged?.Invoke(true);
                if (newFocus is PopupState popupState)
                {
                    switch (popupState.DimType)
                    {
                        case BPI.DimType.NONE:
                            background_accelerator.Opacity = 0f;
                            background_launcher.Opacity = 0f;
                            break;
                        case BPI.DimType.COLOR:
                            background_accelerator.Opacity = 1f;
                            background_launcher.Opacity = 1f;
                            break;
                        case BPI.DimType.BLUR:
                        default:
                            background_accelerator.Opacity = 1f;
                            background_launcher.Opacity = 1f;
                            break;
                    }
                }
                else
                {
                    background_accelerator.Opacity = 1f;
                    background_launcher.Opacity = 1f;
                }
            }
        }

        internal void SetLowMemory(bool isLowMemory)
        {
            lowMemory = isLowMemory;
        }

        public void SetResumeFlag(bool flag)
        {
            resumeFlag = flag;
        }

        public int GetPageCount()
        {
            return AcceleratorPageCount;
        }

        /// <summary>
        /// Re-applies size, rotation, scale and position after GUIDef values change, using the same
        /// placement rules as CreateBackground with fixed heights of 490 and 170, then has each
        /// view resize its content.
        /// </summary>
        public void ApplyRatioToView()
        {
            this.root.Size2D = new Size2D(GUIDef.WINDOW_WIDTH, GUIDef.WINDOW_HEIGHT);
            // ROTATION counts quarter turns about the Z axis, so a value of 1 gives 90 degrees and
            // 2 gives 180.
            this.root.Orientation = new Rotation(new Radian(new Degree(GUIDef.ROTATION * 90)), Vector3.ZAxis);

            background_accelerator.ScaleX = GUIDef.SCALE_RATIO_FOR_ACCELERATOR;
            background_accelerator.ScaleY = GUIDef.SCALE_RATIO_FOR_ACCELERATOR;
            background_accelerator.Size2D.Dispose();
            background_accelerator.Size2D = new Size2D(GUIDef.WINDOW_WIDTH_ACCELERATOR, 490);
            background_accelerator.Position.Dispose();
            if (GUIDef.THE_WALL_FLAG)
            {
                background_accelerator.PivotPoint = PivotPoint.TopLeft;
                background_accelerator.Position = new Position(0, 406, 0);
            }
            else
            {
                // The scale is already set here, so the correction term counts: with a ScaleY of
                // 0.8 it adds (int)(490 * 0.2 / 2) = 49.
                background_accelerator.Position = new Position((GUIDef.WINDOW_WIDTH / 2) - (GUIDef.WINDOW_WIDTH_ACCELERATOR / 2),
                        GUIDef.WINDOW_HEIGHT - 490 + (int)(490 * (1 - background_accelerator.ScaleY) / 2) +
                        (int)(170 * (GUIDef.SCALE_RATIO_FOR_ACCELERATOR - GUIDef.SCALE_RATIO_FOR_LAUNCHER)), 0);
            }
            acceleratorView?.UpdateSizeOfViews();

            background_launcher.ScaleX = GUIDef.SCALE_RATIO_FOR_LAUNCHER;
            background_launcher.ScaleY = GUIDef.SCALE_RATIO_FOR_LAUNCHER;
            background_launcher.Size2D.Dispose();
            background_launcher.Size2D = new Size2D(GUIDef.WINDOW_WIDTH_LAUNCHER, 170);
            background_launcher.Position.Dispose();

            if (GUIDef.THE_WALL_FLAG)
            {
                background_launcher.PivotPoint = PivotPoint.TopLeft;
                background_launcher.Position = new Position(0, 630, 0);
            }
            else
            {
                background_launcher.Position = new Position((GUIDef.WINDOW_WIDTH / 2) - (GUIDef.WINDOW_WIDTH_LAUNCHER / 2),
                        GUIDef.WINDOW_HEIGHT - 170 + (int)(170 * (1 - background_launcher.ScaleY) / 2), 0);
            }
            launcherView.UpdateSizeOfViews();
        }

        public void ShowRootView()
        {
            this.root.Show();
        }

        /// <summary>
        /// Runs the immediate hide first when shown, so that state, focus and popups are reset
        /// before the root disappears.
        /// </summary>
        public void HideRootView()
        {
            if(shown)
                HideNoAnimation();
            this.root.Hide();
        }

        /// <summary>
        /// The second argument is true when the ViewController resolved from Singleton is not
        /// shown.
        /// </summary>
        public void LoadAccelerator()
        {
            acceleratorView.LoadAccelerator(FocusMoveDirection.None, !Singleton.Resolve<ViewController>().IsShown());
        }

        public void SubscribeViewKeyEvent()
        {
            launcherView.SubscribeKeyEvent();
            acceleratorView.SubscribeKeyEvent();
        }

        public void UnSubscribeViewKeyEvent()
        {
            launcherView.UnSubscribeKeyEvent();
            acceleratorView.UnSubscribeKeyEvent();
        }

        /// <summary>
        /// Registering the same widget twice throws, and so does unregistering one that is not in
        /// the list.
        /// </summary>
        public void RegisterWidget(BPI.ExternalWidget widget)
        {
            if (listWidget.Contains(widget))
            {
                throw new Exception($"Widget({widget}) is already registered in BPI");
            }

            listWidget.Add(widget);
        }

        public void UnregisterWidget(BPI.ExternalWidget widget)
        {
            if (!listWidget.Contains(widget))
            {
                throw new Exception($"Widget({widget}) isn't in BPI");
            }
            listWidget.Remove(widget);
        }

        /// <summary>
        /// Lets external callers drive the same popup focus handling that the popup views trigger.
        /// </summary>
        public void ChangeVisible(bool visible, bool ani, BPI.DimType type)
        {
            HandlePopupVisibleChange(visible, ani, type);
        }

        /// <summary>
        /// Iterates over a copy, so an OnHide handler that registers or unregisters a widget does
        /// not change the list being enumerated, which would make List enumeration throw.
        /// </summary>
        private void HideExternalWidget()
        {
            List<BPI.ExternalWidget> _list = new List<BPI.ExternalWidget>(listWidget);
            _list.ForEach(item => item.OnHide());
        }
    }
}
