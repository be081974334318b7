/*
 * Shows the accelerator strip for the current parent tile, keeping one AcceleratorPageView per
 * page view model in a cache and building each one the first time LoadAccelerator switches to it.
 * LoadAccelerator asks the view model for the current tile and compares "had items before" with
 * "has items now" to decide whether to fade the base view in or out and whether to swap pages.
 * Visibility comes from three flags (resumed, hidden by launcher, not empty), and only real
 * changes are passed on to the current page. Focus transitions drive the launcher-menu slide
 * animations, dimming and a disabler overlay. Colour picking on the background is started through
 * timers and guards. CreateViews must run before the show, hide and focus methods, because they
 * use the views it builds.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Tv.App.FirstScreen.Common;
using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;


namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    class AcceleratorView : FSViewBase, IFocusActor
    {
        /// <summary>
        /// Shared with every page view through SetViewRecycler. Views it destroys are disposed with
        /// DisposeItem, and views handed out again are made visible through ResetValue.
        /// </summary>
        private Recycler<AcceleratorBridge.AcceleratorType, TileView> viewRecycler;

        private AcceleratorViewModel acceleratorVM;
        private View parentObj;
        private View baseView;
        private EdenImageView background;
        private EdenImageView shadowUp;

        private AcceleratorMenu menu;
        private Action menuHideCallback;

        /// <summary>
        /// Page views stay cached for their view model until Destroy, so switching back to an
        /// earlier parent reuses the same page view instead of rebuilding it.
        /// </summary>
        private Dictionary<AcceleratorPageViewModel, AcceleratorPageView> pageViews = new Dictionary<AcceleratorPageViewModel, AcceleratorPageView>();

        private Animation baseViewSwapOutAni;
        private AnimationExtension onLauncherMenuShowAni;
        private AnimationExtension onLauncherMenuHideAni;

        private ColorPick previewColorPick;

        /// <summary>
        /// The three timers fire once, because each Tick handler returns false. The intervals are
        /// in milliseconds: preload waits a second, pre-show runs on the next tick, and the
        /// colour-pick retry waits 1250 ms.
        /// </summary>
        private Timer preloadTimer = new Timer(1000);
        private Timer preShowTimer = new Timer(1);
        private Timer colorPickTimerDuringfShowing = new Timer(1250);
        /// <summary>
        /// Holds the list from the latest Preload call. A later call made before the tick replaces
        /// it, and the tick sets it back to null.
        /// </summary>
        private List<Tile> scheduledPreloadTiles = null;

        private bool lastVisible = false;
        private bool isResumed = false;
        /// <summary>
        /// True only while the current page view model has at least one item. LoadAccelerator sets
        /// it, and OnHideAfterAnimation resets it.
        /// </summary>
        private bool UINotEmpty = false;
        /// <summary>
        /// Set while the launcher is in move mode or its menu has focus. It also stops model diffs
        /// from reloading the strip.
        /// </summary>
        private bool isHiddenByLauncher = false;

        private bool isBackgroundOpacityZero = true;
        /// <summary>
        /// Setting this writes the background image opacity as 0 or 1, so the background must
        /// already exist. StartColorPick will not run while it is true.
        /// </summary>
        private bool IsBackgroundOpacityZero
        {
            get { return isBackgroundOpacityZero; }
            set
            {
                isBackgroundOpacityZero = value;
                background.Opacity = value ? 0 : 1;
            }
        }

        /// <summary>
        /// A dimming overlay. It is created on demand and disposed again when hidden.
        /// </summary>
        private View disablerView = null;

        /// <summary>
        /// Null until the first LoadAccelerator finds a parent tile. Code that runs only while
        /// UINotEmpty is true can rely on it being set.
        /// </summary>
        private AcceleratorPageView currPageView;

        /// <summary>
        /// Only wires callbacks here. No views exist until CreateViews, and the static
        /// SettingIconView handler added here is removed again in Destroy.
        /// </summary>
        public AcceleratorView(AcceleratorViewModel vm)
        {
            acceleratorVM = vm;

            viewRecycler = new Recycler<AcceleratorBridge.AcceleratorType, TileView>(
                maxTotal: 20,
                maxByKey: 5);

            viewRecycler.DestroyValue += (AcceleratorBridge.AcceleratorType type, TileView view) => view.DisposeItem();
            viewRecycler.ResetValue += (TileView view) => view.Show();

            // Preloads only if a list is still pending, then drops the list so a stray tick does
            // nothing.
            preloadTimer.Tick += (obj, args) =>
            {
                if (scheduledPreloadTiles != null)
                {
                    PreloadScheduledTiles();
                    scheduledPreloadTiles = null;
                }
                return false;
            };
            // Makes the background opaque shortly after OnPreShow, unless OnShow stops this timer
            // first and applies the change itself.
            preShowTimer.Tick += (obj, args) =>
            {
                IsBackgroundOpacityZero = false;
                return false;
            };
            // Retries colour picking after a delay when TryToStartColorPick found the controller
            // not yet shown. StartColorPick rechecks its own conditions.
            colorPickTimerDuringfShowing.Tick += (obj, args) =>
            {
                StartColorPick();
                return false;
            };

            SettingIconView.SelectHandler += SpecialTileViewSelectHandler;
        }

        /// <summary>
        /// Builds the hierarchy: baseView (window width by 490), with the background image inside
        /// it and a 20 px shadow strip placed just above the background's top edge. If the parent
        /// is not a View, the method logs and returns, leaving every view null.
        /// </summary>
        internal override void CreateViews(object parent)
        {
            parentObj = parent as View;
            if (parentObj == null)
            {
                Logger.Error("parentObj is null");
                return;
            }

            baseView = new View
            {
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.TopLeft,
                Size2D = new Size2D(GUIDef.WINDOW_WIDTH, 490),
                Position = new Position(0f, 0f, 0f),
            };
            baseView.Hide();

            parentObj.Add(baseView);

            background = new EdenImageView(GUIDef.IMG_ACCELERATOR_BG)
            {
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.TopLeft,
                Size2D = new Size2D(GUIDef.WINDOW_WIDTH, 490),
                Position = new Position(0f, 0, 0),
            };

            background.Hide();
            // The background stays transparent until the pre-show timer or OnShow makes it opaque.
            IsBackgroundOpacityZero = true;
            baseView.Add(background);

            previewColorPick = null;
            // No page views exist yet, so these calls only apply the high-contrast or colour-pick
            // background setting.
            OnHighContrastChanged();
            OnEnlargeChanged();

            shadowUp = new EdenImageView(GUIDef.EDEN_BG_SHADOW)
            {
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.TopLeft,
                Size2D = new Size2D(GUIDef.WINDOW_WIDTH, 20),
                Position = new Position(0, -20f, 0),
            };
            background.Add(shadowUp);

            // The base view starts fully transparent. ShowBaseView raises it to 1 once
            // LoadAccelerator finds items.
            baseView.Opacity = 0;
            UINotEmpty = false;

            // Fades baseView out in HideBaseView. When it finishes, colour picking stops, so
            // picking does not outlive the hidden strip.
            baseViewSwapOutAni = new AnimationExtension(400);
            baseViewSwapOutAni.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;
            baseViewSwapOutAni.Finished += StopColorPick;

            // StopFinal makes a cleared or stopped animation jump to its end values, so an
            // interrupted slide still leaves the target positions in place.
            onLauncherMenuShowAni = new AnimationExtension(750);
            onLauncherMenuShowAni.EndAction = Animation.EndActions.StopFinal;
            onLauncherMenuHideAni = new AnimationExtension(500);
            onLauncherMenuHideAni.EndAction = Animation.EndActions.StopFinal;
        }

        /// <summary>
        /// Forwards the change to every cached page, not only the current one, so pages reused
        /// later already have the setting.
        /// </summary>
        public void OnEnlargeChanged()
        {
            foreach (var pageView in pageViews)
                pageView.Value.OnEnlargeChanged();
        }
        /// <summary>
        /// With high contrast on, the image is replaced by a solid dark grey and colour picking
        /// stops. Otherwise the image returns, the solid colour is cleared and, if enabled, one
        /// ColorPick is created lazily and started.
        /// </summary>
        public void OnHighContrastChanged()
        {
            foreach (var pageView in pageViews)
                pageView.Value.OnHighContrastChanged();

            if (GUIDef.HIGHCONTRAST_ON)
            {
                background.Hide();
                baseView.BackgroundColor = new Color(0.16078432f, 0.16078432f, 0.16078432f, 1f);
                StopColorPick(null, null);
            }
            else
            {
                background.Show();
                baseView.ClearBackground();

                if (GUIDef.COLOR_PICK_ENABLE)
                {
                    if (previewColorPick == null)
                    {
                        previewColorPick = new ColorPick(background);
                    }

                    TryToStartColorPick();
                }
            }
        }

        /// <summary>
        /// The optional sender and args let this method also serve as the Animation.Finished
        /// handler.
        /// </summary>
        private void StopColorPick(object sender = null, EventArgs args = null)
        {
            Logger.Debug("Stop colorpick");
            previewColorPick?.StopColorPick();
        }

        /// <summary>
        /// Starts picking only when the background is visible, opaque and the strip has items. The
        /// sampled rectangle is fixed.
        /// </summary>
        private void StartColorPick()
        {
            Logger.Debug($"Start colorpick, background.Visibility = {background.Visibility}, !IsBackgroundOpacityZero = {!IsBackgroundOpacityZero}, uiNotEmpty = {UINotEmpty}");
            if (background.Visibility && !IsBackgroundOpacityZero && UINotEmpty)
            {
                Logger.Debug("Start colorpick");
                previewColorPick?.StartColorPick(
                        x: 560,
                        y: 490,
                        width: 1360,
                        height: 260);
            }
        }

        /// <summary>
        /// Picks immediately when the controller reports it is shown. Otherwise it arms the
        /// one-shot retry timer, but only if that timer is not already running, so repeated calls
        /// do not restart the delay.
        /// </summary>
        private void TryToStartColorPick()
        {
            Logger.Debug($"Try to start colorpick, show state = {Singleton.Resolve<ViewController>().IsShown()}");
            if (Singleton.Resolve<ViewController>().IsShown())
            {
                StartColorPick();
            }
            else if(!colorPickTimerDuringfShowing.IsRunning())
            {
                colorPickTimerDuringfShowing.Start();
            }
            else { }
        }

        /// <summary>
        /// Notifies the current page only when IsVisible actually flips, so callers can invoke this
        /// after every flag change.
        /// </summary>
        private void NotifyVisibilityChange()
        {
            bool lastVisibleCache = lastVisible;
            lastVisible = IsVisible();

            if (lastVisibleCache != lastVisible)
            {
                currPageView?.NotifyVisibilityChange();
            }
        }

        /// <summary>
        /// Starts the one-shot timer that makes the background opaque on its next tick.
        /// </summary>
        internal void OnPreShow()
        {
            Logger.Debug("AcceleratorView.OnPreShow");

            preShowTimer.Start();
        }

        /// <summary>
        /// Shows baseView and chooses the background by high-contrast state. A pending pre-show
        /// timer is cancelled and its effect applied at once, so the background is opaque by the
        /// time the page shows.
        /// </summary>
        internal override void OnShow(bool withAni)
        {
            Logger.Debug($"AcceleratorView.OnShow, withAni = {withAni}");

            baseView.Show();

            if (GUIDef.HIGHCONTRAST_ON)
            {
                background.Hide();
            }
            else
            {
                background.Show();
            }

            if (preShowTimer.IsRunning())
            {
                preShowTimer.Stop();
                IsBackgroundOpacityZero = false;
            }
            else { }

            // UINotEmpty is set only after currPageView is assigned, so the page is non-null here.
            if (UINotEmpty)
            {
                TryToStartColorPick();
                currPageView.OnShow(withAni);
            }

            // isResumed is set after the page shows, and NotifyVisibilityChange then reports the
            // new visibility.
            isResumed = true;
            NotifyVisibilityChange();
        }

        internal bool IsVideoPlaying()
        {
            return currPageView?.IsVideoPlaying() ?? false;
        }

        /// <summary>
        /// Stops every timer, animation and colour pick and hides the page, but leaves the views in
        /// place. OnHideAfterAnimation hides and resets them later.
        /// </summary>
        internal override void OnHide()
        {
            Logger.Debug("AcceleratorView.OnHide");

            preShowTimer.Stop();
            preloadTimer.Stop();
            StopAllAnimations();

            colorPickTimerDuringfShowing.Stop();
            StopColorPick(null, null);

            if (UINotEmpty)
            {
                currPageView.OnHide();
            }

            isResumed = false;
            NotifyVisibilityChange();
        }

        internal void OnWindowUnfocused()
        {
        }

        /// <summary>
        /// Returns the view to the state CreateViews left. Because UINotEmpty becomes false, the
        /// next LoadAccelerator with items takes the "was empty" branch and calls ShowBaseView
        /// again.
        /// </summary>
        internal void OnHideAfterAnimation()
        {
            Logger.Debug("AcceleratorView.OnHideAfterAnimation");

            IsBackgroundOpacityZero = true;
            colorPickTimerDuringfShowing.Stop();
            StopColorPick(null, null);

            foreach (var pageView in pageViews)
                pageView.Value.OnHideAfterAnimation();

            UINotEmpty = false;

            baseView.Opacity = 0;
            baseView.Hide();
            background.Hide();
        }

        /// <summary>
        /// Dereferences currPageView without a check, so it needs a page to be loaded first.
        /// </summary>
        internal override Tile GetFocusedTile()
        {
            return currPageView.GetFocusedTile();
        }

        internal Tile GetFocusedParentTile()
        {
            // Returns the parent tile held by the view model, not a tile inside the page.
            return acceleratorVM.GetCurrentTile();
        }

        /// <summary>
        /// Tears down in dependency order: timers, the static handler, the menu, and the cached
        /// pages (their view models cleared and menu hooks detached). It then releases the
        /// animations and removes each child from its parent before disposing it, from shadow up to
        /// baseView.
        /// </summary>
        public void Destroy()
        {
            preShowTimer.Stop();
            preShowTimer.Dispose();
            preShowTimer = null;

            preloadTimer.Stop();
            preloadTimer.Dispose();
            preloadTimer = null;

            SettingIconView.SelectHandler -= SpecialTileViewSelectHandler;

            menu?.Unparent();
            menu?.Dispose();
            menu = null;

            currPageView = null;
            foreach (var pair in pageViews)
            {
                pair.Key.Clear();
                pair.Value.CreateMenu = null;
                pair.Value.Destroy();
            }
            pageViews.Clear();

            if (baseViewSwapOutAni != null)
            {
                baseViewSwapOutAni.Clear();
                baseViewSwapOutAni.Finished -= StopColorPick;
                baseViewSwapOutAni.Dispose();
            }
            if (onLauncherMenuShowAni != null)
            {
                onLauncherMenuShowAni.Clear();
                onLauncherMenuShowAni.Dispose();
            }
            if (onLauncherMenuHideAni != null)
            {
                onLauncherMenuHideAni.Clear();
                onLauncherMenuHideAni.Dispose();
            }

            background.Remove(shadowUp);
            shadowUp.Dispose();

            baseView.Remove(background);
            background.Dispose();

            parentObj.Remove(baseView);
            baseView.Dispose();
        }

        /// <summary>
        /// A finished model diff reloads the current parent unless the launcher has hidden the
        /// strip. Swap animations are suppressed while the controller is not shown. When
        /// focusability changes while a page holds focus, focus moves back to the launcher.
        /// </summary>
        public override void OnNotify(FSViewModelEventArgs args)
        {
            Logger.Debug("Accelerator Get Notified: " + args.ToString());
            switch (args.Type)
            {
                case FSEventArgs.FSEventType.ViewModelDiffFinished:
                    if (!isHiddenByLauncher)
                    {
                        LoadAccelerator(ViewController.FocusMoveDirection.None, !Singleton.Resolve<ViewController>().IsShown());
                    }
                    break;
                case FSEventArgs.FSEventType.ViewModelFocusableChange:
                    if (currPageView?.HasFocus() ?? false)
                    {
                        Singleton.Resolve<ViewController>().FocusToLauncher();
                    }
                    else
                    {
                        Logger.Error("Current focus is not on Accelerator, no need to focus back to Launcher");
                    }
                    break;
            }
        }
        /// <summary>
        /// Hides the base view only if it is noticeably opaque. The fade is animated only when the
        /// controller is shown.
        /// </summary>
        private void LauncherMoveModeStarted()
        {
            Logger.Debug("LauncherMoveModeStarted");

            if (baseView != null && baseView.Opacity > GUIDef.EPSINON)
            {
                HideBaseView(Singleton.Resolve<ViewController>().IsShown());
            }

            isHiddenByLauncher = true;
            NotifyVisibilityChange();
        }

        /// <summary>
        /// Both launcher-menu animations are cleared first, so a restore still running cannot fight
        /// this slide. The view then fades baseView out and moves the background and shadow down.
        /// The shadow's PositionY is relative to the background, because it is its child.
        /// </summary>
        private void FocusedToLauncherMenu()
        {
            Logger.Debug("AcceleratorView.FocusedToLauncherMenu");

            if (baseView != null && baseView.Opacity > GUIDef.EPSINON)
            {
                onLauncherMenuHideAni.Clear();
                onLauncherMenuShowAni.Clear();

                onLauncherMenuShowAni.AnimationToExtension(baseView, "Opacity", 0,
                    250, 417, GUIDef.ALPHAFUNCTION_BASIC);

                onLauncherMenuShowAni.AnimationToExtension(background, "PositionY",
                    150,
                    250, 750, GUIDef.ALPHAFUNCTION_BASIC);
                onLauncherMenuShowAni.AnimationToExtension(shadowUp, "PositionY",
                    130,
                    250, 750, GUIDef.ALPHAFUNCTION_BASIC);

                onLauncherMenuShowAni.Play();

                StopColorPick();
            }

            isHiddenByLauncher = true;
            NotifyVisibilityChange();
        }

        /// <summary>
        /// Undoes FocusedToLauncherMenu and LauncherMoveModeStarted. With animation, it fades
        /// baseView back in only when there are items and it is not already opaque, returns the
        /// background to 0 and the shadow to -20, and retries colour picking. Without animation, it
        /// sets the positions directly and shows the base view if there are items.
        /// </summary>
        private void RestoreBasePosition(bool bAni = true)
        {
            if (baseView != null)
            {
                onLauncherMenuHideAni.Clear();
                onLauncherMenuShowAni.Clear();

                if (bAni)
                {
                    if (UINotEmpty && baseView.Opacity < 1f - GUIDef.EPSINON)
                    {
                        onLauncherMenuHideAni.AnimationToExtension(baseView, "Opacity", 1, 167, 500, GUIDef.ALPHAFUNCTION_BASIC);
                    }

                    onLauncherMenuHideAni.AnimationToExtension(background, "PositionY", 0,
                            167, 500, GUIDef.ALPHAFUNCTION_BASIC);
                    onLauncherMenuHideAni.AnimationToExtension(shadowUp, "PositionY", -20,
                            167, 500, GUIDef.ALPHAFUNCTION_BASIC);

                    onLauncherMenuHideAni.Play();

                    TryToStartColorPick();
                }
                else
                {
                    background.PositionY = 0f;
                    shadowUp.PositionY = -20f;

                    if (UINotEmpty)
                    {
                        ShowBaseView();
                    }
                }
            }

            isHiddenByLauncher = false;
            NotifyVisibilityChange();
        }

        /// <summary>
        /// Sets the parent, then loads it, suppressing the swap animation when the view is not
        /// shown.
        /// </summary>
        internal void Init(Tile selected, bool isShown)
        {
            using (new CheckTime("AcceleratorView.Init, set parent tile"))
            {
                acceleratorVM.SetParentTile(selected);
            }

            using (new CheckTime("AcceleratorView.Init, LoadAccelerator"))
            {
                LoadAccelerator(ViewController.FocusMoveDirection.None, !isShown);
            }
        }

        /// <summary>
        /// Returns false when no page is loaded or the page is not focusable. Otherwise the page
        /// decides.
        /// </summary>
        internal bool TrySetFocus(Tile focusTile)
        {
            Logger.Debug("TrySetFocus(Tile focusTile)");

            if (currPageView == null)
            {
                Logger.Debug("Currrnt page view is null!");
                return false;
            }
            if (!currPageView.IsFocusable())
            {
                Logger.Debug("Current page view is not focusable");
                return false;
            }

            return currPageView.TrySetFocus(focusTile);
        }

        /// <summary>
        /// Same guards as the tile overload, but failure is only logged, because nothing is
        /// returned.
        /// </summary>
        internal void TrySetFocus(bool withDefaultFocus)
        {
            Logger.Debug("TrySetFocus(bool withDefaultFocus)");

            if (currPageView == null)
            {
                Logger.Debug("Current page view is null");
                return;
            }
            if (!currPageView.IsFocusable())
            {
                Logger.Debug("Current page view is not focusable");
                return;
            }
            currPageView.TrySetFocus(withDefaultFocus);
        }

        /// <summary>
        /// Runs only from the preload tick, which checks that the list is non-null first.
        /// </summary>
        private void PreloadScheduledTiles()
        {
            foreach (var tile in scheduledPreloadTiles)
            {
                acceleratorVM.PreloadParentTile(tile, true);
            }
        }


        /// <summary>
        /// Defers preloading by the preload timer's interval instead of doing it during the call.
        /// </summary>
        internal void Preload(List<Tile> tiles)
        {
            scheduledPreloadTiles = tiles;
            preloadTimer.Start();
        }

        /// <summary>
        /// Uses selected.ID right after the assert, so a null tile is not expected here.
        /// </summary>
        internal void Switch(Tile selected, ViewController.FocusMoveDirection direction = ViewController.FocusMoveDirection.None)
        {
            Logger.Assert(selected != null, "Can't switch accelerator to null parent");
            Logger.Debug($"Select Tile = {selected.ID}");

            acceleratorVM.SetParentTile(selected);
            LoadAccelerator(direction, !Singleton.Resolve<ViewController>().IsShown());
        }

        /// <summary>
        /// Finds the page view model for the current parent and reuses or builds its page view. A
        /// new page shares the recycler, is added under baseView and gets the menu hook. The method
        /// then picks one of four transitions from the old and new UINotEmpty values. preventSwap
        /// skips only the SwapIn and SwapOut calls; base-view show and hide still happen.
        /// </summary>
        private void LoadAccelerator(ViewController.FocusMoveDirection direction, bool preventSwap = false)
        {
            Logger.Debug($"LoadAccelerator delayShowPageView = {preventSwap}");

            var lastPageView = currPageView;

            Tile newParent = acceleratorVM.GetCurrentTile();

            // Before any parent is set there is nothing to show, and currPageView stays unchanged.
            if (newParent == null)
            {
                Logger.Debug("ViewModel is not initialized.");
                return;
            }

            Logger.Debug("Switch to " + newParent.CurrentElement?.Title + " id = " + newParent.ID);

            var targetVM = acceleratorVM.FindPageViewModel(newParent);
            using (new CheckTime("LoadAccelerator, new page view"))
            {
                currPageView = pageViews.GetOrDefault(targetVM, null);
                if (currPageView == null)
                {
                    currPageView = new AcceleratorPageView(this, targetVM);

                    currPageView.SetViewRecycler(viewRecycler);
                    currPageView.CreateViews(baseView);
                    currPageView.CreateMenu = CreateMenu;

                    currPageView.ResetViews(true, null);

                    pageViews.Add(targetVM, currPageView);

                    // Raises the shadow within its parent, the background.
                    shadowUp.RaiseToTop();
                }
            }
            // Press feedback is turned off only for the parent whose ID is "s/setting".
            currPageView.SetPressFeedbackEnable(!newParent.ID.Equals("s/setting"));

            // Example: going from a parent with 3 items to one with 0 gives uiShownCache true and
            // UINotEmpty false, so the third branch fades the base out and swaps the old page out.
            // When uiShownCache is true, an earlier load has set currPageView, so lastPageView is
            // non-null in the second and third branches.
            bool uiShownCache = UINotEmpty;
            UINotEmpty = targetVM.GetDataList().Count > 0;

            if (!uiShownCache && UINotEmpty)
            {
                Logger.Debug("!uiShown && shouldBeShown");

                ShowBaseView();
                if (!preventSwap)
                {
                    currPageView.SwapIn(ViewController.FocusMoveDirection.None, AcceleratorPageView.ShowAnimationMode.Normal);
                }
                else
                {
                }
            }
            else if (uiShownCache && UINotEmpty)
            {
                Logger.Debug("uiShown && shouldBeShown");

                // Swap animations run only when the target page differs from the previous one.
                if (lastPageView != currPageView)
                {
                    if (!preventSwap)
                    {
                        lastPageView.SwapOut(direction, AcceleratorPageView.ShowAnimationMode.Normal);
                        currPageView.SwapIn(direction, AcceleratorPageView.ShowAnimationMode.Normal);
                    }
                    else
                    {
                    }
                }
                else
                {
                    Logger.Debug("Same page, don't animate");
                }
            }
            else if (uiShownCache && !UINotEmpty)
            {
                Logger.Debug("uiShown && !shouldBeShown");

                // Animated only while the controller is shown, matching LauncherMoveModeStarted.
                HideBaseView(Singleton.Resolve<ViewController>().IsShown());
                if (!preventSwap)
                {
                    lastPageView.SwapOut(ViewController.FocusMoveDirection.None, AcceleratorPageView.ShowAnimationMode.Normal);
                }
                else
                {
                }
            }
            else
            {
                Logger.Debug("Accelerator did not exist before and now");
            }

            NotifyVisibilityChange();
        }

        /// <summary>
        /// Clears all three opacity and position animations so an in-flight fade-out cannot
        /// override the opacity set right after.
        /// </summary>
        private void ShowBaseView()
        {
            Logger.Debug("ShowBaseView");

            baseViewSwapOutAni.Clear();
            onLauncherMenuHideAni.Clear();
            onLauncherMenuShowAni.Clear();

            baseView.Opacity = 1;

            TryToStartColorPick();
        }
        /// <summary>
        /// The animated path uses baseViewSwapOutAni, whose Finished handler stops colour picking.
        /// The immediate path only sets opacity to 0.
        /// </summary>
        private void HideBaseView(bool withAni = true)
        {
            Logger.Debug("HideBaseView");

            baseViewSwapOutAni.Clear();
            onLauncherMenuHideAni.Clear();
            onLauncherMenuShowAni.Clear();

            if (withAni)
            {
                baseViewSwapOutAni.AnimateTo(baseView, "Opacity", 0, null);
                baseViewSwapOutAni.Play();
            }
            else
            {
                baseView.Opacity = 0;
            }
        }

        internal bool ShowFocusedItemMenu()
        {
            return currPageView?.ShowFocusedItemMenu() ?? false;
        }

        /// <summary>
        /// Page views are given CreateMenu through a member of this delegate type, with the same
        /// parameters.
        /// </summary>
        internal delegate void CreateMenuDelegate(TileViewModel tile, Position2D position,
            Tuple<int, int> width, Action hideAction);
        internal delegate void DestroyMenuDelegate(AcceleratorPageView sender);

        /// <summary>
        /// Keeps at most one menu: any existing one is unparented and disposed first. The new menu
        /// is added to baseView on top, focused and shown, its return action pops controller focus,
        /// and the controller is told last that the menu gained focus.
        /// </summary>
        internal void CreateMenu(TileViewModel tile,
            Position2D position, Tuple<int, int> width, Action hideCallback)
        {
            Logger.Debug("AcceleratorView CreateMenu, Enter!");

            if (menu != null)
            {
                // delete current menu 
                menu.Unparent();
                menu.Dispose();
                menu = null;
            }
            // Stored so MenuOnDestroyed can run it once the menu is destroyed.
            menuHideCallback = hideCallback;

            menu = new AcceleratorMenu(tile, width)
            {
                Position2D = position,
                MenuReturned = () => { Singleton.Resolve<ViewController>().PopFocus(); },
                Destroyed = MenuOnDestroyed,
            };

            baseView.Add(menu);
            menu.RaiseToTop();
            menu.TrySetFocus();
            menu.ShowMenu();

            Singleton.Resolve<ViewController>().OnAcceleratorMenuFocusGained(tile.Tile);

            Logger.Debug("AcceleratorView CreateMenu succeeded!");
        }

        /// <summary>
        /// Invokes the page's hide callback at most once, then clears it.
        /// </summary>
        private void MenuOnDestroyed()
        {
            menuHideCallback?.Invoke();
            menuHideCallback = null;
        }

        /// <summary>
        /// Only the closing transition matters. It refocuses the current page, which must exist.
        /// </summary>
        public void OnMessageBoxVisibleChange(bool bVisible)
        {
            if (bVisible == false)
            {
                currPageView.OnFocused(true);
            }
        }

        /// <summary>
        /// Creates a 20% black overlay filling the background the first time, then only raises and
        /// shows it.
        /// </summary>
        internal void ShowDisabler()
        {
            if (disablerView == null)
            {
                disablerView = new View();
                disablerView.BackgroundColor = new Color(0, 0, 0, 0.2f);
                disablerView.WidthResizePolicy = ResizePolicyType.FillToParent;
                disablerView.HeightResizePolicy = ResizePolicyType.FillToParent;
                background.Add(disablerView);
            }
            disablerView.RaiseToTop();
            disablerView.Show();
        }

        /// <summary>
        /// Disposes the overlay instead of hiding it, so the next ShowDisabler creates a fresh one.
        /// </summary>
        internal void HideDisabler()
        {
            if (disablerView != null)
            {
                background.Remove(disablerView);
                disablerView.Dispose();
                disablerView = null;
            }
        }

        internal void Dim(bool bDim, Tile focusedTile = null)
        {
            currPageView?.Dim(bDim, focusedTile);
        }

        /// <summary>
        /// True only when the strip is visible and the current page reports the tile on screen.
        /// With no page, it is false.
        /// </summary>
        internal bool IsOnScreen(Tile tile)
        {
            bool b = IsVisible() && currPageView?.IsOnScreen(tile) == true;
            Logger.Debug($"AcceleratorView.IsOnScreen {tile?.ID} = {b}");
            return b;
        }

        /// <summary>
        /// All three conditions must hold. For example, a resumed strip with items still counts as
        /// not visible while the launcher menu has focus.
        /// </summary>
        internal bool IsVisible()
        {
            return isResumed && !isHiddenByLauncher && UINotEmpty;
        }

        /// <summary>
        /// baseViewSwapOutAni is used without a null check, so this must run after CreateViews.
        /// </summary>
        private void StopAllAnimations()
        {
            baseViewSwapOutAni.Clear();
            onLauncherMenuShowAni?.Clear();
            onLauncherMenuHideAni?.Clear();
        }

        /// <summary>
        /// Raised through the static SettingIconView event and forwarded to whichever page is
        /// current.
        /// </summary>
        private void SpecialTileViewSelectHandler(bool isAfterSelect)
        {
            currPageView.SpecialTileViewSelectHandler(isAfterSelect);
        }
        /// <summary>
        /// Dims the page around the tile that owns the accelerator menu.
        /// </summary>
        private void FocusedToAcceleratorMenu(Tile focusedTile)
        {
            Logger.Debug("AcceleratorView.FocusedToAcceleratorMenu");

            Dim(true, focusedTile);
        }
        private void FocusedFromAcceleratorMenu()
        {
            Logger.Debug("AcceleratorView.FocusedFromAcceleratorMenu");

            Dim(false);
        }
        private void FocusedToAccelerator()
        {
            Logger.Debug("AcceleratorView.FocusedToAccelerator");
        }
        /// <summary>
        /// Only the Dim type adds the overlay. OnFocusTransition treats a popup state without a dim
        /// type as Dim.
        /// </summary>
        private void FocusedToPopup(Presentation.MessageBox.DimType dimType)
        {
            Logger.Debug("AcceleratorView.FocusedToPopup");

            if (dimType == Presentation.MessageBox.DimType.Dim)
            {
                ShowDisabler();
            }
        }

        private void FocusedFromLauncherMenu(bool ani)
        {
            Logger.Debug("AcceleratorView.FocusedFromLauncherMenu");

            RestoreBasePosition(ani);
        }

        /// <summary>
        /// Removes the overlay before moving the strip back to its normal position.
        /// </summary>
        private void FocusedFromPopup(bool ani)
        {
            Logger.Debug("AcceleratorView.FocusedFromPopup");

            HideDisabler();
            RestoreBasePosition(ani);
        }

        /// <summary>
        /// Forwards the change to an open menu first. A move from the launcher menu to a popup is
        /// ignored, so the strip keeps its launcher-menu position. Entering or leaving launcher
        /// move mode takes precedence. Otherwise the "from" handler runs before the "to" handler.
        /// Example: popup to launcher menu removes the overlay, starts the restore, then
        /// FocusedToLauncherMenu clears it and slides out again.
        /// </summary>
        public void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            menu?.OnFocusTransition(oldFocus, newFocus, animate);

            if (oldFocus.Type == FocusType.LauncherMenu && newFocus.Type == FocusType.Popup)
            {
                return;
            }

            if (newFocus.Type == FocusType.Launcher && (newFocus as LauncherState)?.IsMoveMode == true)
            {
                LauncherMoveModeStarted();
            }
            else if (oldFocus.Type == FocusType.Launcher && (oldFocus as LauncherState)?.IsMoveMode == true)
            {
                RestoreBasePosition();
            }
            else
            {

                if (oldFocus.Type == FocusType.Popup)
                {
                    FocusedFromPopup(animate);
                }
                if (oldFocus.Type == FocusType.LauncherMenu)
                {
                    FocusedFromLauncherMenu(animate);
                }
                if (oldFocus.Type == FocusType.AcceleratorMenu)
                {
                    FocusedFromAcceleratorMenu();
                }

                if (newFocus.Type == FocusType.Popup)
                {
                    FocusedToPopup((newFocus as PopupState)?.DimType ?? Presentation.MessageBox.DimType.Dim);
                }
                else if (newFocus.Type == FocusType.LauncherMenu)
                {
                    FocusedToLauncherMenu();
                }
                else if (newFocus.Type == FocusType.Accelerator)
                {
                    FocusedToAccelerator();
                }
                else if (newFocus.Type == FocusType.AcceleratorMenu)
                {
                    FocusedToAcceleratorMenu((newFocus as MenuState)?.Tile);
                }
            }
        }


        /// <summary>
        /// Does nothing when no page is loaded.
        /// </summary>
        public void OnFocusedItemSelected()
        {
            currPageView?.OnFocusedItemSelected();
        }

    }

}
