/*
 * Shows the accelerator row: a base view holding a background image, a thin shadow strip and one
 * page view per page view model. Page views are created on first use in LoadAccelerator, cached in
 * pageViews and swapped in and out as the view model's current tile changes. Whether the row
 * counts as visible comes from three flags: isResumed (OnShow/OnHide), isHiddenByLauncher
 * (launcher focus changes) and UINotEmpty (whether the current page has data).
 * NotifyVisibilityChange forwards only real changes of that result to the current page. Focus
 * transitions arriving through IFocusActor drive the fade and slide animations, dimming and the
 * popup disabler. CreateViews must run before any member that touches baseView, background or the
 * animations, and Destroy must be the last call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.NUI.Binding;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class AcceleratorView : FSViewBase, IFocusActor
    {
        internal delegate void CreateMenuDelegate(TileViewModel tile, Position2D position, Tuple<int,int> width, System.Action hideAction);
        internal delegate void DestroyMenuDelegate(AcceleratorPageView sender);

        /// <summary>
        /// Shared pool of tile views keyed by accelerator type, handed to every page view through
        /// SetViewRecycler so pages reuse each other's tile views.
        /// </summary>
        private Recycler<AcceleratorBridge.AcceleratorType, TileView> viewRecycler = null;
        /// <summary>
        /// SetPreloadTimer picks one of these two intervals for preloadTimer; the timer is
        /// constructed with the shorter one.
        /// </summary>
        private static readonly uint ResumePreloadTime = 2020;  // resume preload time value
        private static readonly uint NoResumePreloadTime = 200;  // no resume preload time value

        private AcceleratorViewModel acceleratorVM = null;

        private Tizen.NUI.BaseComponents.View parentObj = null;
        private Tizen.NUI.BaseComponents.View baseView = null;
        private EdenImageView background = null;
        private EdenImageView shadowUp = null;

        private AcceleratorMenu menu = null;
        private System.Action menuHideCallback = null;

        /// <summary>
        /// One page view per page view model, created the first time LoadAccelerator meets that
        /// model and kept until Destroy, so switching back to a page reuses its views.
        /// </summary>
        private Dictionary<AcceleratorPageViewModel, AcceleratorPageView> pageViews = new Dictionary<AcceleratorPageViewModel, AcceleratorPageView>();

        private Animation baseViewSwapOutAni = null;
        private AnimationExtension onLauncherMenuShowAni = null;
        private AnimationExtension onLauncherMenuHideAni = null;

        /// <summary>
        /// One-shot timer: its Tick handler returns false, so it preloads the tiles stored by
        /// Preload once per Start.
        /// </summary>
        private Timer preloadTimer = new Timer(NoResumePreloadTime);

        /// <summary>
        /// One-shot timer started by OnPreShow that makes the background opaque, unless OnShow
        /// stops it first and does that itself.
        /// </summary>
        private Timer preShowTimer = new Timer(1);

        /// <summary>
        /// One-shot deferred start of the color pick, used by TryToStartColorPick while the view
        /// controller is not yet shown.
        /// </summary>
        private Timer colorPickTimerDuringfShowing = new Timer(1250);
        private ColorPick previewColorPick = null;

        /// <summary>
        /// Set by Preload and consumed, then cleared, by the preloadTimer tick.
        /// </summary>
        private List<Tile> scheduledPreloadTiles = null;

        /// <summary>
        /// Last result of IsVisible, kept so NotifyVisibilityChange only notifies the page view
        /// when the result flips.
        /// </summary>
        private bool lastVisible = false;
        private bool isResumed = false;
        /// <summary>
        /// True while the current page's data list is non-empty. It is only set true in
        /// LoadAccelerator after currPageView is assigned, so code guarded by it may use
        /// currPageView without a null check.
        /// </summary>
        private bool UINotEmpty = false;
        /// <summary>
        /// True while launcher move mode or the launcher menu holds focus; cleared by
        /// RestoreBasePosition.
        /// </summary>
        private bool isHiddenByLauncher = false;
        /// <summary>
        /// Backing field of IsBackgroundOpacityZero; change it through the property so the
        /// background's opacity follows.
        /// </summary>
        private bool isBackgroundOpacityZero = true;

        /// <summary>
        /// Translucent overlay created lazily by ShowDisabler and disposed by HideDisabler.
        /// </summary>
        private Tizen.NUI.BaseComponents.View disablerView = null;

        /// <summary>
        /// Page currently displayed; stays null until LoadAccelerator runs with a current tile.
        /// </summary>
        AcceleratorPageView currPageView = null;

        public AcceleratorView(AcceleratorViewModel vm)
        {
            acceleratorVM = vm;
            viewRecycler = new Recycler<AcceleratorBridge.AcceleratorType, TileView>(20, 20);
            // Evicted tile views are disposed, and reused ones are shown again when they are
            // handed back out.
            viewRecycler.DestroyValue += (AcceleratorBridge.AcceleratorType type, TileView view) => view.DisposeItem();
            viewRecycler.ResetValue += (TileView view) => view.Show();
            // Returning false from each Tick handler stops the timer after one firing.
            preloadTimer.Tick += (object obj, Timer.TickEventArgs args) =>
            {
                // The list is cleared after use, so a tick without a new Preload call does
                // nothing.
                if (scheduledPreloadTiles != null)
                {
                    PreloadScheduledTiles();
                    scheduledPreloadTiles = null;
                }
                return false;
            };
            preShowTimer.Tick += (object obj, Timer.TickEventArgs args) =>
            {
                // Goes through the property so the background image actually becomes opaque.
                IsBackgroundOpacityZero = false;
                return false;
            };
            colorPickTimerDuringfShowing.Tick += (object obj, Timer.TickEventArgs args) =>
            {
                // StartColorPick checks its own conditions, so firing while the row is hidden or
                // empty does nothing.
                StartColorPick();
                return false;
            };
            // Static event: it is removed again in Destroy, because the handler keeps this
            // instance reachable and calls into currPageView.
            SettingIconView.SelectHandler += SpecialTileViewSelectHandler;
        }

        /// <summary>
        /// Builds the view tree under the given parent. If the parent is not a View it logs and
        /// returns, leaving every view and animation field null.
        /// </summary>
        internal override void CreateViews(object parent)
        {
            parentObj = parent as Tizen.NUI.BaseComponents.View;
            if (null == parentObj)
            {
                FSLogger.Error("parentObj is null");
                return;
            }
            baseView = new Tizen.NUI.BaseComponents.View
            {
                PositionUsesPivotPoint = true,
                PivotPoint = Tizen.NUI.PivotPoint.TopLeft,
                Size2D = new Tizen.NUI.Size2D(GUIDef.WINDOW_WIDTH_ACCELERATOR, GUIDef.WINDOW_HEIGHT_ACCELERATOR),
                Position = new Position(0, 0, 0)
            };
            // The base view starts hidden and fully transparent. OnShow shows it, and ShowBaseView
            // raises its opacity once a page has tiles.
            baseView.Hide();
            parentObj.Add(baseView);
            background = new EdenImageView(GUIDef.EDEN_ACCELERATOR_BG)
            {
                PositionUsesPivotPoint = true,
                PivotPoint = Tizen.NUI.PivotPoint.TopLeft,
                Size2D = new Tizen.NUI.Size2D(GUIDef.WINDOW_WIDTH_ACCELERATOR, GUIDef.WINDOW_HEIGHT_ACCELERATOR),
                Position = new Position(0, 0, 0)
            };
            background.Hide();
            // The background starts transparent; the preShowTimer tick or OnShow makes it opaque.
            IsBackgroundOpacityZero = true;
            // In wall mode the background is created but never attached. It is still used by
            // visibility checks, the color pick and the animations.
            if (!GUIDef.THE_WALL_FLAG)
            {
                baseView.Add(background);
            }
            // Reset so OnHighContrastChanged creates a new ColorPick bound to the background just
            // built.
            previewColorPick = null;
            // pageViews is still empty here, so only the background and color-pick part of these
            // handlers takes effect.
            OnHighContrastChanged();
            OnEnlargeChanged();
            // A strip 20 px tall, placed 20 px above the background's top edge;
            // RestoreBasePosition returns it to that y of -20.
            shadowUp = new EdenImageView(GUIDef.EDEN_ACCELERATOR_BG_SHADOW)
            {
                PositionUsesPivotPoint = true,
                PivotPoint = Tizen.NUI.PivotPoint.TopLeft,
                Size2D = new Tizen.NUI.Size2D(GUIDef.WINDOW_WIDTH_ACCELERATOR, 20),
                Position = new Position(0, -20, 0)
            };
            if (!GUIDef.THE_WALL_FLAG)
            {
                background.Add(shadowUp);
            }
            // Stays at 0 until LoadAccelerator finds a non-empty page and ShowBaseView sets it to
            // 1.
            baseView.Opacity = 0f;
            UINotEmpty = false;

            // Fade used by HideBaseView; when it finishes, the color pick is stopped.
            baseViewSwapOutAni = new AnimationExtension(400);
            baseViewSwapOutAni.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;
            baseViewSwapOutAni.Finished += StopColorPick;

            onLauncherMenuShowAni = new AnimationExtension(750);
            // StopFinal makes a stopped animation leave its properties at their target values.
            onLauncherMenuShowAni.EndAction = Animation.EndActions.StopFinal;
            onLauncherMenuHideAni = new AnimationExtension(500);
            onLauncherMenuHideAni.EndAction = Animation.EndActions.StopFinal;
        }

        /// <summary>
        /// Reapplies the current GUIDef window sizes to the base view, background and shadow, then
        /// lets every cached page view resize itself.
        /// </summary>
        public void UpdateSizeOfViews()
        {
            baseView.Size2D.Dispose();
            baseView.Size2D = new Tizen.NUI.Size2D(GUIDef.WINDOW_WIDTH_ACCELERATOR, GUIDef.WINDOW_HEIGHT_ACCELERATOR);
            background.Size2D.Dispose();
            background.Size2D = new Tizen.NUI.Size2D(GUIDef.WINDOW_WIDTH_ACCELERATOR, GUIDef.WINDOW_HEIGHT_ACCELERATOR);
            shadowUp.Size2D.Dispose();
            shadowUp.Size2D = new Tizen.NUI.Size2D(GUIDef.WINDOW_WIDTH_ACCELERATOR, 20);
            foreach (KeyValuePair<AcceleratorPageViewModel, AcceleratorPageView> kvp in pageViews)
            {
                kvp.Value.UpdateSizeOfViews();
            }
        }

        /// <summary>
        /// Only forwards to the cached page views; the base view itself has no enlarge-dependent
        /// layout here.
        /// </summary>
        public void OnEnlargeChanged()
        {
            foreach (KeyValuePair<AcceleratorPageViewModel, AcceleratorPageView> kvp in pageViews)
            {
                kvp.Value.OnEnlargeChanged();
            }
        }

        /// <summary>
        /// In high contrast the background is hidden, the base view gets a solid color (except in
        /// wall mode) and the color pick stops. Otherwise the background returns, the solid color
        /// is cleared and, if enabled, a ColorPick is created once and a start is attempted.
        /// </summary>
        public void OnHighContrastChanged()
        {
            foreach (KeyValuePair<AcceleratorPageViewModel, AcceleratorPageView> kvp in pageViews)
            {
                kvp.Value.OnHighContrastChanged();
            }
            if (GUIDef.HIGHCONTRAST_ON)
            {
                background.Hide();
                if (!GUIDef.THE_WALL_FLAG)
                {
                    baseView.BackgroundColor = new Color(0.16078432f, 0.16078432f, 0.16078432f, 1f);
                }
                StopColorPick();
            }
            else
            {
                if (!GUIDef.THE_WALL_FLAG)
                {
                    background.Show();
                }
                baseView.ClearBackground();
                if (GUIDef.COLOR_PICK_ENABLE)
                {
                    if (null == previewColorPick)
                    {
                        previewColorPick = new ColorPick(background);
                    }
                    TryToStartColorPick();
                }
            }
        }

        /// <summary>
        /// Optional sender and args let this serve both as a direct call and as the Finished
        /// handler of baseViewSwapOutAni.
        /// </summary>
        private void StopColorPick(object sender = null, EventArgs args = null)
        {
            FSLogger.Debug("Stop colorpick");
            previewColorPick?.StopColorPick();
        }

        private void StartColorPick()
        {
            FSLogger.Debug($"Start colorpick, background.Visibility = {background.Visibility}, !IsBackgroundOpacityZero = {!IsBackgroundOpacityZero}, uiNotEmpty = {UINotEmpty}");
            // All three conditions must hold: background visible, background opaque and the page
            // has tiles. Otherwise the call does nothing, so callers may invoke it freely.
            if (background.Visibility && !IsBackgroundOpacityZero && UINotEmpty)
            {
                FSLogger.Debug("Start colorpick");
                previewColorPick?.StartColorPick(560, 490, 1360, 260);  //  layout & size of tile
            }
        }

        /// <summary>
        /// Starts the pick at once when the controller is shown. Otherwise it starts the deferred
        /// timer, but only if that timer is not already running, so repeated calls keep the first
        /// deadline.
        /// </summary>
        private void TryToStartColorPick()
        {
            FSLogger.Debug($"Try to start colorpick, show state = {Singleton.Resolve<ViewController>().IsShown()}");
            if (Singleton.Resolve<ViewController>().IsShown())
            {
                StartColorPick();
            }
            else if (!colorPickTimerDuringfShowing.IsRunning())
            {
                colorPickTimerDuringfShowing.Start();
            }
            else
            {
                // do nothing
            }
        }

        /// <summary>
        /// Example: OnShow on an empty page sets isResumed, but IsVisible is false before and after
        /// because UINotEmpty is false, so the page view is not told.
        /// </summary>
        private void NotifyVisibilityChange()
        {
            var oldVisible = lastVisible;
            lastVisible = IsVisible();
            if (oldVisible != lastVisible)
            {
                currPageView?.NotifyVisibilityChange();
            }
        }

        /// <summary>
        /// Whichever of the preShowTimer tick or OnShow comes first makes the background opaque;
        /// OnShow stops a pending tick.
        /// </summary>
        internal void OnPreShow()
        {
            FSLogger.Debug("AcceleratorView.OnPreShow");
            preShowTimer.Start();
        }

        /// <summary>
        /// Shows the base view and picks background visibility from the high contrast and wall
        /// flags. It then enables the video area of every cached page, and starts the color pick
        /// and shows the page only when it has tiles. isResumed is set last, so the visibility
        /// change reaches the page after its OnShow.
        /// </summary>
        internal override void OnShow(bool withAni)
        {
            FSLogger.Debug($"AcceleratorView.OnShow, withAni = {withAni}");
            baseView.Show();

            // handle background and it's colorpick
            if (GUIDef.HIGHCONTRAST_ON)
            {
                background.Hide();
            }
            else
            {
                if (!GUIDef.THE_WALL_FLAG)
                {
                    background.Show();
                }
            }
            if (GUIDef.STYLE_ONLY_PREVIEW)
            {
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.HOMESCREEN_ACCELERATOR, "ShowBottomShadowAnimation");
            }
            // startPicking timer started will cover startcolorpick function of function GUIDef.HIGHCONTRAST_ON
            if (preShowTimer.IsRunning())
            {
                preShowTimer.Stop();
                IsBackgroundOpacityZero = false;
            }

            // Every cached page, not only the current one, gets its video area enabled.
            foreach (KeyValuePair<AcceleratorPageViewModel, AcceleratorPageView> kvp in pageViews)
            {
                kvp.Value.UpdateVideoArea(true);
            }

            if (UINotEmpty)
            {
                TryToStartColorPick();
                currPageView.OnShow(withAni);
            }

            isResumed = true;
            NotifyVisibilityChange();
        }

        internal bool IsVideoPlaying()
        {
            if (currPageView != null)
                return currPageView.IsVideoPlaying();
            else
                return false;
        }

        /// <summary>
        /// Stops every pending timer, animation and the color pick, and hides the current page and
        /// releases its video area. The base view itself stays shown until OnHideAfterAnimation.
        /// </summary>
        internal override void OnHide()
        {
            FSLogger.Debug("AcceleratorView.OnHide");
            preShowTimer.Stop();
            preloadTimer.Stop();
            StopAllAnimations();
            colorPickTimerDuringfShowing.Stop();
            StopColorPick();
            if (UINotEmpty)
            {
                currPageView.OnHide();
                currPageView.UpdateVideoArea(false);
            }

            isResumed = false;
            NotifyVisibilityChange();
        }

        internal void OnWindowUnfocused()
        {
        }

        internal void OnHideAfterAnimation()
        {
            FSLogger.Debug("AcceleratorView.OnHideAfterAnimation");
            // The background goes transparent again, so the next OnPreShow or OnShow must restore
            // it.
            IsBackgroundOpacityZero = true;
            // due to stoping colorPickTimerDuringfShowing has been put in button "return" -> "key up", if user not release the button quickly, timeout timer start still exist
            // below 2 functions will stop starting colorpick give better performance
            colorPickTimerDuringfShowing.Stop();
            StopColorPick();

            foreach (KeyValuePair<AcceleratorPageViewModel, AcceleratorPageView> kvp in pageViews)
            {
                kvp.Value.OnHideAfterAnimation();
            }
            // Clearing UINotEmpty makes the next LoadAccelerator take the empty-to-filled branch,
            // which calls ShowBaseView and restores opacity 1.
            UINotEmpty = false;
            baseView.Opacity = 0f;
            baseView.Hide();
            // In wall mode (outside the preview style) the wall title is hidden here. In the
            // preview style, the config string is written instead of hiding the background.
            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                Singleton.Resolve<ViewController>().wallStateTitle.Hide();
            }
            if (!GUIDef.THE_WALL_FLAG)
            {
                background.Hide();
            } else if (GUIDef.STYLE_ONLY_PREVIEW)
            {
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.HOMESCREEN_ACCELERATOR, "HideBottomShadowAnimation");
            }
        }

        /// <summary>
        /// Requires a loaded page; currPageView is dereferenced without a check.
        /// </summary>
        internal override Tile GetFocusedTile()
        {
            return currPageView.GetFocusedTile();
        }

        /// <summary>
        /// Returns the view model's current parent tile, which selects the page, not the tile
        /// focused inside it.
        /// </summary>
        internal Tile GetFocusedParentTile()
        {
            return acceleratorVM.GetCurrentTile();
        }

        /// <summary>
        /// Stops and releases the timers, the menu, every page view together with its model data,
        /// and the animations. It then tears down its own views, removing each child from its
        /// parent before disposing it. preShowTimer and preloadTimer are nulled here, so no show or
        /// hide call may follow.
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
            foreach (KeyValuePair<AcceleratorPageViewModel, AcceleratorPageView> kvp in pageViews)
            {
                kvp.Key.Clear();
                // Detached first so the page view cannot call CreateMenu on this instance while it
                // is being destroyed.
                kvp.Value.CreateMenu = null;
                kvp.Value.Destroy();
            }
            pageViews.Clear();
            if (baseViewSwapOutAni != null)
            {
                baseViewSwapOutAni.Clear();
                // Unsubscribed before disposal so the handler no longer references this instance.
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
        /// After a view model diff, the page is reloaded unless the launcher has hidden the row,
        /// and swap animations are suppressed while the controller is not shown. After a
        /// focusability change, focus moves to the launcher only if it was inside the current page.
        /// </summary>
        public override void OnNotify(FSViewModelEventArgs args)
        {
            FSLogger.Debug("Accelerator Get Notified: " + args.ToString());
            switch (args.Type)
            {
                case FSEventArgs.FSEventType.ViewModelDiffFinished:
                    {
                        if (!isHiddenByLauncher)
                        {
                            LoadAccelerator(ViewController.FocusMoveDirection.None, !Singleton.Resolve<ViewController>().IsShown());
                        }
                    }
                    break;
                case FSEventArgs.FSEventType.ViewModelFocusableChange:
                    // A null page counts as not focused.
                    if (currPageView?.HasFocus() ?? false)
                    {
                        Singleton.Resolve<ViewController>().FocusToLauncher();
                    }
                    else
                    {
                        FSLogger.Error("Current focus is not on Accelerator, no need to focus back to Launcher");
                    }
                    break;
            }
        }

        /// <summary>
        /// Fades the base view out unless it is already transparent; the fade is animated only
        /// while the controller is shown. Then it marks the row as hidden by the launcher.
        /// </summary>
        private void LauncherMoveModeStarted()
        {
            FSLogger.Debug("LauncherMoveModeStarted");
            // EPSINON treats a near-zero opacity as already hidden, so a fade is not restarted on
            // a transparent view.
            if (baseView != null && baseView.Opacity > GUIDef.EPSINON)
            {
                HideBaseView(Singleton.Resolve<ViewController>().IsShown());
            }
            isHiddenByLauncher = true;
            NotifyVisibilityChange();
        }

        /// <summary>
        /// If the row is visible, it fades the base view to 0, moves the background down to y 150
        /// and the shadow to 130, and stops the color pick. Either way the row counts as hidden by
        /// the launcher.
        /// </summary>
        private void FocusedToLauncherMenu()
        {
            FSLogger.Debug("AcceleratorView.FocusedToLauncherMenu");
            if (baseView != null && baseView.Opacity > GUIDef.EPSINON)
            {
                // Both launcher animations are cleared first so a pending restore cannot fight
                // this one.
                onLauncherMenuHideAni.Clear();
                onLauncherMenuShowAni.Clear();
                onLauncherMenuShowAni.AnimationToExtension(baseView, "Opacity", 0, 250, 417, GUIDef.ALPHAFUNCTION_BASIC);
                onLauncherMenuShowAni.AnimationToExtension(background, "PositionY", 150, 250, 750, GUIDef.ALPHAFUNCTION_BASIC);
                onLauncherMenuShowAni.AnimationToExtension(shadowUp, "PositionY", 130, 250, 750, GUIDef.ALPHAFUNCTION_BASIC);
                onLauncherMenuShowAni.Play();
                StopColorPick();
            }
            isHiddenByLauncher = true;
            NotifyVisibilityChange();
        }

        /// <summary>
        /// Reverses FocusedToLauncherMenu. Animated, it fades back to 1 only when the page has
        /// tiles and is not already opaque, slides to y 0 and -20, and retries the color pick.
        /// Otherwise it snaps the positions and calls ShowBaseView if there are tiles. The launcher
        /// flag is cleared even when baseView is null.
        /// </summary>
        private void RestoreBasePosition(bool bAni = true)
        {
            if (null != baseView)
            {
                onLauncherMenuHideAni.Clear();
                onLauncherMenuShowAni.Clear();
                if (bAni)
                {
                    // Example: at opacity 0.5 with tiles, the fade runs. With no tiles, the base
                    // view stays transparent while the background still slides back.
                    if (UINotEmpty && baseView.Opacity < 1.0f - GUIDef.EPSINON)
                    {
                        onLauncherMenuHideAni.AnimationToExtension(baseView, "Opacity", 1, 167, 500, GUIDef.ALPHAFUNCTION_BASIC);
                    }
                    onLauncherMenuHideAni.AnimationToExtension(background, "PositionY", 0, 167, 500, GUIDef.ALPHAFUNCTION_BASIC);
                    onLauncherMenuHideAni.AnimationToExtension(shadowUp, "PositionY", -20, 167, 500, GUIDef.ALPHAFUNCTION_BASIC);
                    onLauncherMenuHideAni.Play();
                    TryToStartColorPick();
                }
                else
                {
                    background.PositionY = 0;
                    shadowUp.PositionY = -20;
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
        /// Sets the parent tile and loads its page. When the row is not shown yet, preventSwap is
        /// true, so the page is prepared without swap animations.
        /// </summary>
        internal void Init(Tile selected, bool isShown)
        {
            using (var traker = new CheckTime("AcceleratorView.Init, set parent tile"))
            {
                acceleratorVM.SetParentTile(selected);
            }
            using (var trakcer = new CheckTime("AcceleratorView.Init, LoadAccelerator"))
            {
                LoadAccelerator(ViewController.FocusMoveDirection.None, !isShown);
            }
        }

        /// <summary>
        /// Returns false when no page is loaded or the page refuses focus; otherwise returns the
        /// page's own result.
        /// </summary>
        internal bool TrySetFocus(Tile focusTile)
        {
            FSLogger.Debug("TrySetFocus(Tile focusTile)");
            if (currPageView == null)
            {
                FSLogger.Debug("Currrnt page view is null!");
                return false;
            }
            else if (!currPageView.IsPageFocusable())
            {
                FSLogger.Debug("Current page view is not focusable");
                return false;
            }
            return currPageView.TrySetFocus(focusTile);
        }

        internal void TrySetFocus(bool withDefaultFocus)
        {
            FSLogger.Debug("TrySetFocus(bool withDefaultFocus)");
            if (currPageView == null)
            {
                FSLogger.Debug("Current page view is null");
            }
            else if (!currPageView.IsPageFocusable())
            {
                FSLogger.Debug("Current page view is not focusable");
            }
            else
                currPageView.TrySetFocus(withDefaultFocus);
        }

        /// <summary>
        /// Called only from the preloadTimer tick after the null check, so the list is present.
        /// </summary>
        private void PreloadScheduledTiles()
        {
            foreach (Tile tile in scheduledPreloadTiles)
            {
                acceleratorVM.PreloadParentTile(tile, false);
            }
        }

        /// <summary>
        /// A second call before the tick replaces the earlier list, so only the latest tiles are
        /// preloaded.
        /// </summary>
        internal void Preload(List<Tile> tiles)
        {
            scheduledPreloadTiles = tiles;
            preloadTimer.Start();
        }

        /// <summary>
        /// A null tile is logged as an exception and ignored. Otherwise it loads the new parent's
        /// page, animating in the given direction while the controller is shown.
        /// </summary>
        internal void Switch(Tile selected, ViewController.FocusMoveDirection direction = ViewController.FocusMoveDirection.None)
        {
            if (null == selected)
            {
                FSLogger.Exception(new Exception("Can't switch accelerator to null parent"));
                return;
            }
            FSLogger.Debug("Select Tile = " + selected.ID);

            acceleratorVM.SetParentTile(selected);
            LoadAccelerator(direction, !Singleton.Resolve<ViewController>().IsShown());
        }

        /// <summary>
        /// Finds or creates the page for the current tile, then acts on how UINotEmpty changes.
        /// Empty to filled shows the base view and swaps in; filled to filled swaps pages; filled
        /// to empty hides the base view and swaps out; empty to empty does nothing. preventSwap
        /// skips only the page swap animations. A missing current tile returns before currPageView
        /// changes.
        /// </summary>
        internal void LoadAccelerator(ViewController.FocusMoveDirection direction, bool preventSwap = false)
        {
            FSLogger.Debug($"LoadAccelerator delayShowPageView = {preventSwap}");
            var oldPage = currPageView;
            Tile currTile = acceleratorVM.GetCurrentTile();
            if (null == currTile)
            {
                FSLogger.Debug("ViewModel is not initialized.");
                return;
            }
            FSLogger.Debug("Switch to " + currTile.CurrentElement?.Title + " id = " + currTile.ID);
            AcceleratorPageViewModel pageVM = acceleratorVM.FindPageViewModel(currTile);
            using (var trakcer = new CheckTime("LoadAccelerator, new page view"))
            {
                // new/create page views
                currPageView = pageViews.GetOrDefault(pageVM);
                if (currPageView == null)
                {
                    currPageView = new AcceleratorPageView(this, pageVM);
                    currPageView.SetViewRecycler(viewRecycler);
                    currPageView.CreateViews(baseView);          //new page create
                    currPageView.CreateMenu = CreateMenu;
                    currPageView.ResetViews(true);               //init a new page's background imageview
                    pageViews.Add(pageVM, currPageView);
                    // The shadow is raised so a newly added page cannot cover it.
                    shadowUp.RaiseToTop();
                }
            }
            // Press feedback is disabled only for the tile with ID "s/setting".
            currPageView.SetPressFeedbackEnable(!currTile.ID.Equals("s/setting"));

            bool isUINotEmptyOld = UINotEmpty;
            // Example: the old page had 3 items and the new one has 0, so isUINotEmptyOld is true
            // and UINotEmpty is false, which selects the hide branch below.
            UINotEmpty = pageVM.GetDataList().Count > 0;
            if (false == isUINotEmptyOld && UINotEmpty)
            {
                FSLogger.Debug("!uiShown && shouldBeShown");
                ShowBaseView();
                if (!preventSwap)
                {
                    currPageView.SwapIn(ViewController.FocusMoveDirection.None, AcceleratorPageView.ShowAnimationMode.Normal);
                }
                else
                {
                    // do nothing
                }
            }
            else if (isUINotEmptyOld && UINotEmpty)
            {
                FSLogger.Debug("uiShown && shouldBeShown");
                // oldPage is non-null here because UINotEmpty was true before, which implies a
                // page was loaded. Pages swap when the page changed, or always when the controller
                // reports a single page.
                if (1 == Singleton.Resolve<ViewController>().GetPageCount() || oldPage != currPageView)
                {
                    if (!preventSwap)
                    {
                        oldPage.SwapOut(direction, AcceleratorPageView.ShowAnimationMode.Normal);           // from accelerator tile to event tile
                        currPageView.SwapIn(direction, AcceleratorPageView.ShowAnimationMode.Normal);       // from all tile to accelerator tile
                    }
                }
                else
                {
                    FSLogger.Debug("Same page, don't animate");
                }
            }
            else if (isUINotEmptyOld && !UINotEmpty)
            {
                FSLogger.Debug("uiShown && !shouldBeShown");
                // Fade out animated only while shown; the old page's video area is released before
                // it swaps out.
                HideBaseView(Singleton.Resolve<ViewController>().IsShown());
                if (!preventSwap)
                {
                    oldPage.UpdateVideoArea(false);
                    oldPage.SwapOut(ViewController.FocusMoveDirection.None, AcceleratorPageView.ShowAnimationMode.Normal);
                }
                else
                {
                    // do nothing
                }
            }
            else
            {
                FSLogger.Debug("Accelerator did not exist before and now");
            }
            NotifyVisibilityChange();
        }

        private void ShowBaseView()
        {
            FSLogger.Debug("ShowBaseView");
            // Pending fades are cleared first so a running fade-out cannot override the opacity
            // set below.
            baseViewSwapOutAni.Clear();
            onLauncherMenuHideAni.Clear();
            onLauncherMenuShowAni.Clear();

            baseView.Opacity = 1f;
            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                Singleton.Resolve<ViewController>().wallStateTitle.Opacity = 1f;
            }
            TryToStartColorPick();
        }

        /// <summary>
        /// With animation, the 400 ms fade also stops the color pick when it finishes. The
        /// immediate path sets opacity 0 without stopping it.
        /// </summary>
        private void HideBaseView(bool withAni = true)
        {
            FSLogger.Debug("HideBaseView");
            baseViewSwapOutAni.Clear();
            onLauncherMenuHideAni.Clear();
            onLauncherMenuShowAni.Clear();
            if (withAni)
            {
                baseViewSwapOutAni.AnimateTo(baseView, "Opacity", 0);
                baseViewSwapOutAni.Play();
            }
            else
            {
                baseView.Opacity = 0f;
            }
        }

        internal bool ShowFocusedItemMenu()
        {
            return currPageView?.ShowFocusedItemMenu() ?? false;
        }

        /// <summary>
        /// Only one menu exists at a time: an earlier one is unparented and disposed first. The
        /// hide callback is stored and runs when the menu reports Destroyed, and returning from the
        /// menu pops the controller's focus. The controller is notified only after the menu has
        /// taken focus and is shown.
        /// </summary>
        internal void CreateMenu(TileViewModel tile, Position2D position, Tuple<int, int> width, Action hideCallback)
        {
            FSLogger.Debug("AcceleratorView CreateMenu, Enter!");
            if (menu != null)
            {
                menu.Unparent();
                menu.Dispose();
                menu = null;
            }
            menuHideCallback = hideCallback;
            menu = new AcceleratorMenu(tile, width);
            menu.Position2D = position;
            menu.MenuReturned = () =>
            {
                Singleton.Resolve<ViewController>().PopFocus();
            };
            menu.Destroyed = MenuOnDestroyed;
            baseView.Add(menu);
            menu.RaiseToTop();
            menu.TrySetFocus();
            menu.ShowMenu();
            Singleton.Resolve<ViewController>().OnAcceleratorMenuFocusGained(tile.Tile);
            FSLogger.Debug("AcceleratorView CreateMenu succeeded!");
        }

        /// <summary>
        /// The callback is cleared after running, so it fires at most once per menu.
        /// </summary>
        private void MenuOnDestroyed()
        {
            menuHideCallback?.Invoke();
            menuHideCallback = null;
        }

        public void OnMessageBoxVisibleChange(bool bVisible)
        {
            if (!bVisible)
            {
                // Requires a loaded page; currPageView is used without a check.
                currPageView.OnFocused(true);//restore background dim
            }
        }

        /// <summary>
        /// The overlay is created once, covering the background in 20% black. Later calls only
        /// raise it above the newest children and show it again.
        /// </summary>
        internal void ShowDisabler()
        {
            if (disablerView == null)
            {
                disablerView = new Tizen.NUI.BaseComponents.View()
                {
                    BackgroundColor = new Color(0, 0, 0, 0.2f),
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    HeightResizePolicy = ResizePolicyType.FillToParent
                };
                background.Add(disablerView);
            }
            disablerView.RaiseToTop();
            disablerView.Show();
        }

        /// <summary>
        /// The overlay is disposed rather than hidden, so the next ShowDisabler builds a new one.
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

        internal bool IsOnScreen(Tile tile)
        {
            // A missing page gives false even when the row is visible.
            var result = IsVisible() && (currPageView?.IsOnScreen(tile) ?? false);
            FSLogger.Debug($"AcceleratorView.IsOnScreen {tile?.ID} = {result}");
            return result;
        }

        /// <summary>
        /// The row is visible only while shown, not hidden by the launcher and holding at least one
        /// item.
        /// </summary>
        internal bool IsVisible()
        {
            return isResumed && !isHiddenByLauncher && UINotEmpty;
        }

        /// <summary>
        /// The setter keeps the background in step: true gives opacity 0, false gives opacity 1.
        /// </summary>
        private bool IsBackgroundOpacityZero
        {
            get
            {
                return isBackgroundOpacityZero;
            }
            set
            {
                isBackgroundOpacityZero = value;
                background.Opacity = value ? 0f : 1f;
            }
        }

        /// <summary>
        /// stop all animations that belong to accelerator
        /// </summary>
        private void StopAllAnimations()
        {
            baseViewSwapOutAni.Clear();
            onLauncherMenuShowAni?.Clear();
            onLauncherMenuHideAni?.Clear();
        }

        /// <summary>
        /// Raised by the static SettingIconView event; requires a loaded page.
        /// </summary>
        private void SpecialTileViewSelectHandler(bool isAfterSelect)
        {
            currPageView.SpecialTileViewSelectHandler(isAfterSelect);
        }

        #region Impl - IFocusActor
        private void FocusedToAcceleratorMenu(Tile focusedTile)
        {
            FSLogger.Debug("AcceleratorView.FocusedToAcceleratorMenu");
            Dim(true, focusedTile);
        }

        private void FocusedFromAcceleratorMenu()
        {
            FSLogger.Debug("AcceleratorView.FocusedFromAcceleratorMenu");
            Dim(false);
        }

        private void FocusedToAccelerator()
        {
            FSLogger.Debug("AcceleratorView.FocusedToAccelerator");
        }

        private void FocusedToPopup(DimType dimType)
        {
            FSLogger.Debug("AcceleratorView.FocusedToPopup");
            // Only full dim adds the disabler; a missing dim type is passed in as full dim.
            if (dimType == DimType.FullDim)//fill dim type should AcceleratorView add disabler
            {
                ShowDisabler();
            }
        }

        private void FocusedFromLauncherMenu(bool ani)
        {
            FSLogger.Debug("AcceleratorView.FocusedFromLauncherMenu");
            RestoreBasePosition(ani);
        }

        private void FocusedFromPopup(bool ani)
        {
            FSLogger.Debug("AcceleratorView.FocusedFromPopup");
            HideDisabler();
            RestoreBasePosition(ani);
        }
        #endregion //Impl

        #region IFocusActor

        /// <summary>
        /// The menu sees every transition first. Launcher menu to popup returns early, leaving the
        /// row as the launcher menu left it. Move mode start and end are handled on their own.
        /// Otherwise the matching "from" handlers run, then one "to" handler. Example: popup to
        /// accelerator removes the disabler, restores position, then logs.
        /// </summary>
        public void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            menu?.OnFocusTransition(oldFocus, newFocus, animate);
            if (oldFocus.Type == FocusType.LauncherMenu && newFocus.Type == FocusType.Popup)
                return;
            if (newFocus.Type == FocusType.Launcher && newFocus is LauncherState hls && hls.IsMoveMode)    //if new focus is launcher move menu, hide homescreen layer
            {
                LauncherMoveModeStarted();
            }
            else if (oldFocus.Type == FocusType.Launcher && oldFocus is LauncherState ols && ols.IsMoveMode)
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
                    FocusedToPopup((newFocus as PopupState)?.DimType ?? DimType.FullDim);//attention: tiles changed, so don't dim the focusedtile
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

        public void OnFocusedItemSelected()
        {
            currPageView?.OnFocusedItemSelected();
        }

        /// <summary>
        /// Only changes the interval; a change affects the next Start.
        /// </summary>
        public void SetPreloadTimer(bool resumeFlag)
        {
            if (resumeFlag)
            {
                // No need to call Reset because Resume has not been called
                preloadTimer.Interval = ResumePreloadTime;
            }
            else
            {
                preloadTimer.Interval = NoResumePreloadTime;
            }
            // Timer will not be started here. Timer starting is handled separated in the case of each UI(HomeScreen, Portal)
        }

        #endregion

        /// <summary>
        /// Only the current page is subscribed, so a page loaded later is not subscribed by this
        /// call.
        /// </summary>
        internal void SubscribeKeyEvent()
        {
            FSLogger.Debug("AcceleratorView SubscribeKeyEvent");
            currPageView?.SubscribeKeyEvent();
        }

        internal void UnSubscribeKeyEvent()
        {
            FSLogger.Debug("AcceleratorView UnSubscribeKeyEvent");
            currPageView?.UnSubscribeKeyEvent();
        }

    }
}
