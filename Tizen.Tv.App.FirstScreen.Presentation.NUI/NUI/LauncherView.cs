/*
 * Runs the launcher's horizontal tile strip at the bottom of the main window. It builds a
 * background strip and an FSLinearView, then feeds the list through a LauncherListBridge built
 * from the LauncherViewModel's group and item lists. The view model's insert, remove, update and
 * group notifications are applied to that bridge. Key presses on the focused list become focus
 * moves, sub-item steps inside composite tiles, menu opening, item activation, or tile reordering
 * while a move is active. Focus changes are reported to the ViewController with a left or right
 * direction, and OnFocusTransition shifts, dims or animates the strip as focus passes between
 * launcher, accelerator, menus and popups. CreateViews must run before Init, and both must run
 * before the other members, because those members use the list, background and bridge these two
 * create.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Common;
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// IFocusActor supplies OnFocusTransition, through which this view repositions and dims itself
    /// whenever the overall focus target changes.
    /// </summary>
    internal class LauncherView : FSViewBase, IFocusActor
    {
        /// <summary>
        /// Outcome handed to the view model and the ViewController about a tile move.
        /// FinishMoveMode reports Finish, CancelMoveMode reports Cancel, and StartMoveMode reports
        /// Move when a move begins.
        /// </summary>
        internal enum MoveMode
        {
            Move,
            Finish,
            Cancel,
        }

        /// <summary>
        /// Opacity the background is reset to when it is hidden, and the value it starts from when
        /// OnPreResume fades it in.
        /// </summary>
        private static readonly float backgroundMinOpacity = 0.05f;
        /// <summary>
        /// Interval of appearAnimationTimer when OnShow plays the list appear animation. When it
        /// elapses, ViewController.LauncherAppearFinished is called.
        /// </summary>
        private static readonly uint AppearAnimationLength = 1500;
        /// <summary>
        /// Shorter interval used when OnShow runs without animation or while a move is in progress,
        /// so the appear-finished callback still arrives, only sooner.
        /// </summary>
        private static readonly uint AppearNoAnimationLength = 100;
        /// <summary>
        /// Must be a View. CreateViews logs an error and builds nothing when the passed object is
        /// not one.
        /// </summary>
        private View parentObj; // mainwindow
        private LauncherViewModel launcherVM = null;
        private LauncherListBridge dataBridge;
        private FSLinearView listView = null;
        private AnimationExtension showMenuAnimation = null;
        private AnimationExtension hideMenuAnimation = null;
        private AnimationExtension bgOpacityAnimation = null;
        private ListVisibilityTracker listVisibilityTracker;
        private View background;
        private View disablerView = null;
        /// <summary>
        /// Both timers fire once: their Tick handlers return false, which tells the NUI timer not
        /// to tick again until it is started anew.
        /// </summary>
        private Timer appearAnimationTimer = new Timer(AppearAnimationLength);
        /// <summary>
        /// Ends move mode through FinishMoveMode 3000 ms after it is last started. It is started
        /// only when the move was requested with useTimeout set.
        /// </summary>
        private Timer moveFinishTimer = new Timer(3000);
        /// <summary>
        /// Set when OnShow plays the appear animation and cleared only by the list's
        /// ResetScrollPosition event. While it is set, Left and Right keys stop the appear
        /// animation first, and OnRemoveItem treats the list as not visibly idle.
        /// </summary>
        private bool isAppearAnimationPlaying = false;
        /// <summary>
        /// Remembers the useTimeout argument of RequestMove. OnMoveModeFinished clears it, so a
        /// later move without a timeout never arms the timer.
        /// </summary>
        private bool useMoveTimeout = false;
        private EdenImageView bg;
        private EdenImageView bgShadow;
        private LauncherMenu menu;
        /// <summary>
        /// Created with a 240 ms length in CreateViews. It moves the background, list and dividers
        /// vertically when focus switches between launcher and accelerator.
        /// </summary>
        private AnimationExtension changeFocusViewAnimation;

        /// <summary>
        /// Group, item and sub-item of the last focus reported to the ViewController, with -1 as
        /// the sub-item for plain tiles. It starts at (-1, -1, -1), so the first reported focus
        /// always counts as a move to the right.
        /// </summary>
        private (int, int, int) lastFocus = (-1, -1, -1);

        public LauncherView(LauncherViewModel vm)
        {
            launcherVM = vm;

            // The appear timer only forwards to AppearFinished. Returning false makes each Start
            // produce a single callback.
            appearAnimationTimer.Tick += (source, args) =>
            {
                AppearFinished();
                return false;
            };

            // When the move timeout expires, the move is ended as finished rather than cancelled,
            // keeping the tile wherever it was moved.
            moveFinishTimer.Tick += (source, args) =>
            {
                Logger.Debug("Tick in moveFinishTimer");
                FinishMoveMode();
                return false;
            };
        }

        /// <summary>
        /// Builds the background strip, its image and shadow, and the tile list under the parent
        /// view. The list stays without a bridge, and so without data, until Init is called.
        /// </summary>
        internal override void CreateViews(object parentObject)
        {
            parentObj = parentObject as View;

            if (parentObj == null)
            {
                Logger.Error("parentObj is null");
                return;
            }

            // Non-looping and stopped at its final values. AnimateTo calls are added to it per
            // transition and cleared by StopAllAnimations before reuse.
            changeFocusViewAnimation = new AnimationExtension(240);
            changeFocusViewAnimation.Looping = false;
            changeFocusViewAnimation.EndAction = Animation.EndActions.StopFinal;
            changeFocusViewAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;

            // Anchored to the parent's bottom-left corner, full window width and 170 high, the
            // same box as the list. It starts hidden at minimum opacity until OnPreResume shows
            // it.
            background = new View();
            background.PositionUsesPivotPoint = true;
            background.ParentOrigin = ParentOrigin.BottomLeft;
            background.PivotPoint = PivotPoint.BottomLeft;
            background.Position = new Position(0, 0);
            background.Size2D = new Size2D(GUIDef.WINDOW_WIDTH, 170);
            background.Hide();
            background.Opacity = backgroundMinOpacity;
            parentObj.Add(background);

            // Fades the background in on resume. OnHideAfterAnimation cancels it if it is still
            // playing, so a hide always ends at minimum opacity.
            bgOpacityAnimation = new AnimationExtension(667);
            bgOpacityAnimation.EndAction = Animation.EndActions.StopFinal;

            bg = new EdenImageView(GUIDef.EDEN_LAUNCHER_BG);
            bg.PositionUsesPivotPoint = true;
            bg.PivotPoint = PivotPoint.TopLeft;
            bg.Position = new Position(0 , 0);
            bg.Size2D = new Size2D(GUIDef.WINDOW_WIDTH, 170);
            background.Add(bg);

            bgShadow = new EdenImageView(GUIDef.EDEN_BG_SHADOW_LAUNCHER);
            bgShadow.PositionUsesPivotPoint = true;
            bgShadow.PivotPoint = PivotPoint.BottomLeft;
            bgShadow.Position = new Position(0, 0);
            bgShadow.Size2D = new Size2D(GUIDef.WINDOW_WIDTH, 30);
            background.Add(bgShadow);

            // Both run before CreateLauncherList while listView is still null, so neither calls
            // ResetViews here. OnHighContrastChanged only picks the black or image background, and
            // OnEnlargeChanged does nothing.
            OnHighContrastChanged();
            OnEnlargeChanged();

            CreateLauncherList();
        }

        /// <summary>
        /// Hands the tile to the view model as the moving tile first, so StartMoveMode can read its
        /// position. When the app is not shown, move mode is not started here; OnShow starts it
        /// later because the view model then reports moving mode.
        /// </summary>
        internal void RequestMove(Tile tile, bool useTimeout)
        {
            Logger.Debug($"RequestMove tile = {tile?.ID}");
            useMoveTimeout = useTimeout;
            launcherVM.AddMoveTile(tile);
            if (Singleton.Resolve<ViewController>().IsShown())
            {
                StartMoveMode();
            }
            else
            {
                Logger.Debug("App is not shown, don't start move mode now");
            }
        }

        /// <summary>
        /// Only acts while the list is in move state. The list's move flag is cleared before
        /// OnMoveModeFinished runs, so SetFocus there is not blocked by the Moving state. If every
        /// moving tile was removed meanwhile, the currently focused list position is used as the
        /// final spot.
        /// </summary>
        internal void FinishMoveMode()
        {
            Logger.Debug("FinishMoveMode StateMoveEnable = " + listView.StateMoveEnable);
            if (listView.StateMoveEnable)
            {
                listView.StateMoveEnable = false;
                var movingPos = launcherVM.GetMovingPosition();
                if (movingPos == null)
                {
                    Logger.Debug("Moving tiles are all removed!");
                    listView.GetFocusItemIndex(out int fi, out int fii);
                    movingPos = new ListViewModel.Position(fi, fii);
                }
                OnMoveModeFinished(movingPos.Group, movingPos.Item, MoveMode.Finish);
            }
        }

        /// <summary>
        /// Lets the list undo its own move first, then reports the list's resulting focus position
        /// with MoveMode.Cancel, so the view model can put the tile back.
        /// </summary>
        internal void CancelMoveMode()
        {
            Logger.Debug("CancelMoveMode StateMoveEnable = " + listView.StateMoveEnable);
            if (listView.StateMoveEnable)
            {
                listView.CancelMoveMode();
                listView.GetFocusItemIndex(out var fi, out var fii);

                OnMoveModeFinished(fi, fii, MoveMode.Cancel);
            }
        }

        /// <summary>
        /// The view model decides the tile's final position. The view is then checked against the
        /// model (with a full reset if counts differ), undimmed, and focused there with animation.
        /// After that the tile view leaves its move look, the controller is told, and the timeout
        /// is stopped and disarmed.
        /// </summary>
        private void OnMoveModeFinished(int groupIndex, int itemIndex, MoveMode moveMode)
        {
            Logger.Debug($"LauncherView.OnMoveModeFinished group={groupIndex} item={itemIndex} mode={moveMode}");
            var pos = launcherVM.FinishMoving(groupIndex, itemIndex, moveMode);
            VerifyViews();
            LinearViewExtension.UndimListOnHideMenu(listView);
            SetFocus(pos.Group, pos.Item, -1, true);
            // The item view is only present when it is loaded, so FinishMove is skipped for tiles
            // outside the preloaded range.
            ContentItemView view = listView.GetLoadedItemView(pos.Group, pos.Item) as ContentItemView;
            view?.FinishMove();

            Singleton.Resolve<ViewController>().MoveModeUpdated(moveMode);
            moveFinishTimer.Stop();
            useMoveTimeout = false;
        }

        /// <summary>
        /// Ends move mode as finished, then re-applies the focus position read just before the
        /// reset, so launcher and detail view are remapped after a tile deletion.
        /// </summary>
        internal void OnCancelRequestMove()
        {
            Logger.Debug("LauncherView.OnCancelRequestMove");
            FinishMoveMode();
            listView.GetFocusItemIndex(out var fi, out var fii);
            // ReMapping launcher and detail view after deleting tile
            listView.SetCurFocusIndex(0, 0); // important!
            listView.SetFocusTo(fi, fii);
        }

        /// <summary>
        /// Does nothing when the view model has no moving tile, for example when RequestMove was
        /// given a tile it could not place.
        /// </summary>
        private void StartMoveMode()
        {
            var pos = launcherVM.GetMovingPosition();
            if (pos == null)
            {
                Logger.Debug("Can't start move mode, moving item is empty");
                return;
            }

            Logger.Debug($"StartMoveMode at groupIndex={pos.Group} itemIndex={pos.Item}");
            Singleton.Resolve<ViewController>().MoveModeUpdated(MoveMode.Move);
            // Focus is moved to the moving tile before StateMoveEnable is set. SetFocus does
            // nothing while the list is already in the Moving state.
            SetFocus(pos.Group, pos.Item, -1, false);
            // Gives the list key focus so its FocusGained handler subscribes OnListKeyEvent and
            // move keys reach LauncherNavigation.
            listView.FocusToSelf();
            listView.StateMoveEnable = true;
            ContentItemView view = listView.GetLoadedItemView(pos.Group, pos.Item) as ContentItemView;
            if (view != null)
            {
                view.StartMove();
            }
            // Arms the 3000 ms timeout only when RequestMove asked for it.
            RestartMoveFinishTimerIfNeeded();
        }

        /// <summary>
        /// Called when a move starts and on every focus move, so the timeout counts from the most
        /// recent navigation rather than from the start of the move.
        /// </summary>
        private void RestartMoveFinishTimerIfNeeded()
        {
            if (IsMovingMode() && useMoveTimeout)
            {
                Logger.Debug("Starting moveFinishTimer");
                moveFinishTimer.Start();
            }
        }

        internal bool IsMovingMode()
        {
            return launcherVM.IsMovingMode();
        }

        /// <summary>
        /// Creates the bridge from the view model's current data list and the ViewController's tile
        /// view factory, and attaches it to the list. It must follow CreateViews, which creates
        /// listView, and precede anything that reads dataBridge.
        /// </summary>
        internal void Init()
        {
            dataBridge = new LauncherListBridge(
                this,
                Singleton.Resolve<ViewController>().GetTileViewFactory(),
                launcherVM.GetDataList());
            listView.SetBridge(dataBridge);
            Logger.Debug("LauncherView OnFinishInitData, SetBridge returned!");
        }

        internal List<Tile> GetNeighbourTiles(Tile tile, int sideCount)
        {
            return launcherVM.GetNeighbourTiles(tile, sideCount);
        }

        /// <summary>
        /// Returns true only when the tile itself has a launcher position; focus then moves there
        /// without animation, including the composite sub-item if there is one. A tile found only
        /// through a parent position can still move focus, yet the method returns false.
        /// </summary>
        internal bool TrySetFocus(Tile focusTile, bool animate)
        {
            ListViewModel.Position pos = launcherVM.GetPosition(focusTile);
            bool foundTile = false;
            if (pos != null)
            {
                Logger.Debug($"Group #{pos.Group}, Item #{pos.Item}");
                SetFocus(pos.Group, pos.Item, (pos as LauncherViewModel.CompositePosition)?.SubItem ?? -1, false);
                foundTile = true;
            }
            else
            {
                Logger.Debug("Focus may be in Accelerator, tile ID: " + focusTile.ID);
                // Looks up the launcher position of the item that contains the tile, for a tile
                // that is not placed in the launcher directly.
                pos = launcherVM.FindParentPosition(focusTile);

                if (pos != null)
                {
                    listView.GetFocusItemIndex(out var currentFocusedGroup, out var currentFocusedItem);
                    // Focus needs updating when the parent sits at another group or item, or, for
                    // a focused composite view, when the sub-item differs or the parent position
                    // has no sub-item. Example: the parent is at (0, 2) with sub-item 1, and the
                    // focused composite at (0, 2) shows sub-item 0, so an update is needed.
                    bool needUpdateFocus = pos.Group != currentFocusedGroup || pos.Item != currentFocusedItem;
                    if (listView.GetLoadedItemView(currentFocusedGroup, currentFocusedItem) is CompositeTileView cv)
                    {
                        if (pos is LauncherViewModel.CompositePosition cp)
                        {
                            needUpdateFocus |= cp.SubItem != cv.FocusedSubItem;
                        }
                        else
                        {
                            needUpdateFocus = true;
                        }
                    }
                    // When accelerator pops up and focuses to the tile in the parent stack because the
                    // focused tile was replaced, for example after opening GameLauncher, the accelerator handles the focus
                    // event and leaves the launcher in weird state. We stop this by checking if the launcher already
                    // had selectable stated and in such case we force it to become selectable again. Otherwise, if it
                    // needs focus update, we update it.
                    if (needUpdateFocus || !listView.StateSelectEnable)
                    {
                        if (listView.HasFocus())
                        {
                            SetFocus(pos.Group, pos.Item, (pos as LauncherViewModel.CompositePosition)?.SubItem ?? -1, animate);
                            listView.StateSelectEnable = true;
                        }
                        else
                        {
                            // Using the FocusHolder ensures that if launcher doesn't have focus, the focus
                            // is not moved into it, but stays where it is now. If the launcher already
                            // has focus, then the focus won't be changed at all.
                            using (new FocusHolder())
                            {
                                SetFocus(pos.Group, pos.Item, (pos as LauncherViewModel.CompositePosition)?.SubItem ?? -1, animate);
                                listView.StateSelectEnable = true;
                            }
                        }
                    }
                }
            }

            return foundTile;
        }

        /// <summary>
        /// Left and Right inside a composite tile first step through its sub-items and only hand
        /// the key to the list at either end. When the list moves left onto a composite tile, its
        /// last sub-item is selected. "Left" here is resolved through IsLeft, so in right-to-left
        /// layouts the Right key plays that role.
        /// </summary>
        internal void MoveFocus(string direction)
        {
            // Every focus move re-arms the move timeout while a timed move is in progress.
            RestartMoveFinishTimerIfNeeded();
            // Running list animations are stopped before focus indices are read, so the indices
            // reflect the settled layout.
            LinearViewAnimationExtension.StopAllAnimation(listView);
            listView.GetFocusItemIndex(out var g, out var i);
            CompositeTileView cv = listView.GetLoadedItemView(g, i) as CompositeTileView;

            if (cv != null)
            {
                if (IsLeft(direction))
                {
                    // Example: with sub-item 1 focused, Left selects sub-item 0; with sub-item 0
                    // focused, the list itself moves to the previous item.
                    if (cv.FocusedSubItem - 1 >= 0)
                    {
                        cv.FocusedSubItem--;
                        SetFocusedCompositeTile(g, i, cv.FocusedSubItem);
                        ItemFocusInHandler(g, i);
                    }
                    else
                    {
                        listView.MoveFocus(direction);
                    }
                }
                else
                {
                    // The increment is compared with the value read back from the view. If
                    // FocusedSubItem did not accept the higher value, the last sub-item is already
                    // focused and the list moves on instead.
                    var subItem = cv.FocusedSubItem;
                    cv.FocusedSubItem++;
                    if (cv.FocusedSubItem == subItem)
                    {
                        listView.MoveFocus(direction);
                    }
                    else
                    {
                        SetFocusedCompositeTile(g, i, cv.FocusedSubItem);
                        ItemFocusInHandler(g, i);
                    }
                }
            }
            else
            {
                listView.MoveFocus(direction);
                // Focus has already moved in the list, so the indices are read again to find the
                // newly focused item.
                if (IsLeft(direction))
                {
                    listView.GetFocusItemIndex(out g, out i);
                    if (launcherVM.GetTileViewModel(g, i) is CompositeTileViewModel ctvm)
                    {
                        // When moving to left and the previous item is composite item,
                        // set the last tile of composite item as focus.
                        CompositeTileView ctv = listView.GetLoadedItemView(g, i) as CompositeTileView;
                        if (ctv == null)
                        {
                            Logger.Error("should be composite view, but it's not");
                            return;
                        }
                        // Selects the last sub-item, e.g. index 2 for a composite with 3 tiles, so
                        // moving left enters a composite from its far end.
                        ctv.FocusedSubItem = ctvm.Tiles.Count - 1;
                        SetFocusedCompositeTile(g, i, ctv.FocusedSubItem);
                        ItemFocusInHandler(g, i);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a key name to the logical "previous" direction. Under LTR the Left key is previous;
        /// under RTL the Right key is. Any other UI direction is logged and treated like LTR.
        /// </summary>
        private bool IsLeft(string direction)
        {
            switch (SystemProperty.Instance.UIDirection)
            {
                case UIDirection.LTR:
                    return direction == "Left";
                case UIDirection.RTL:
                    return direction == "Right";
            }

            Logger.Error($"unknown ui direction {SystemProperty.Instance.UIDirection}");
            return direction == "Left";
        }

        /// <summary>
        /// True only for RTL layouts. ItemFocusInHandler uses it to mirror the reported focus
        /// direction; unknown directions are logged and not mirrored.
        /// </summary>
        private bool NeedReverseDirection()
        {
            switch (SystemProperty.Instance.UIDirection)
            {
                case UIDirection.LTR:
                    return false;
                case UIDirection.RTL:
                    return true;
            }

            Logger.Error($"unknown ui direction {SystemProperty.Instance.UIDirection}");
            return false;
        }

        internal void OnEnlargeChanged()
        {
            if (listView != null)
            {
                ResetViews();
            }
        }

        /// <summary>
        /// When the list exists it is rebuilt so its items pick up the new mode. The background is
        /// then cleared and set to plain black with the image and shadow hidden in high contrast,
        /// or to the launcher background image with both shown otherwise.
        /// </summary>
        internal void OnHighContrastChanged()
        {
            if (listView != null)
            {
                ResetViews();
            }

            background.ClearBackground();

            if (GUIDef.HIGHCONTRAST_ON)
            {
                background.BackgroundColor = Color.Black;

                bg.Hide();
                bgShadow.Hide();
            }
            else
            {
                background.BackgroundImage = GUIDef.EDEN_LAUNCHER_BACKGROUND;

                bg.Show();
                bgShadow.Show();
            }
        }

        private void AppearFinished()
        {
            // Continue processing after appear animation has finished
            Singleton.Resolve<ViewController>().LauncherAppearFinished();
        }

        /// <summary>
        /// Stops and disposes timers and animations, detaches the menu, and unsubscribes from the
        /// tracker and list before disposing them. Fields are nulled, so any later call that
        /// touches these members will fail.
        /// </summary>
        internal void Destroy()
        {
            if (bgOpacityAnimation != null)
            {
                bgOpacityAnimation.Clear();
                bgOpacityAnimation.Dispose();
                bgOpacityAnimation = null;
            }

            appearAnimationTimer.Stop();
            appearAnimationTimer.Dispose();
            appearAnimationTimer = null;

            moveFinishTimer.Stop();
            moveFinishTimer.Dispose();
            moveFinishTimer = null;

            changeFocusViewAnimation.Clear();
            changeFocusViewAnimation.Dispose();

            menu?.Unparent();
            menu?.Dispose();
            menu = null;

            // Unsubscribing before Dispose keeps the tracker from calling back into this view
            // while it is being torn down.
            listVisibilityTracker.ItemVisibilityChanged -= TileVisibilityChanged;
            listVisibilityTracker.Dispose();
            listVisibilityTracker = null;

            listView.Hide();
            listView.KeyEvent -= OnListKeyEvent;
            listView.LinearViewEvent -= OnLinearEvent;
            listView.Dispose();
            listView = null;
        }

        /// <summary>
        /// Builds the list attributes, with tighter divider sizes and shorter animation durations
        /// when the lite flag is set. It creates the hidden list without a bridge, places it over
        /// the background, and starts tracking item visibility.
        /// </summary>
        private void CreateLauncherList()
        {
            LinearView.Attributes attributes = new LinearView.Attributes
            {
                ListLeftPadding = 30,
                ListRightPadding = 70,
                ItemSpacing = 2,
                GroupSpacing = 60,
                ItemTopPad = 38,
                PreloadFrontItemSize = 3,
                PreloadBackItemSize = 3,
                ClipOffset = 200,
                FloatingOffset = 15,
                ScrollAniDuration = 160,
                RemindTimerInterval = 5150,
                GroupDividerURL = GUIDef.EDEN_LAUNCHER_SCROLL_SHADOW,
                HighContrastGroupDividerURL = GUIDef.EDEN_LAUNCHER_SCROLL_SHADOW_HC,
            };

            // Group divider size and vertical position differ between regular and lite builds. The
            // item divider settings below are shared by both.
            if (!GUIDef.TIZEN_LITE_FLAG)
            {
                attributes.GroupDividerSize = new Size(20, 170, 0);
                attributes.GroupDividerPosY = 0;
            }
            else
            {
                attributes.GroupDividerSize = new Size(2, 112, 0);
                attributes.GroupDividerPosY = 29f;
            }

            attributes.HasFixArea = true;
            attributes.FixAreaItemSpace = 30;
            attributes.ItemDividerURL = GUIDef.EDEN_SYSTEM_DIVISION_LINE;
            attributes.HighContrastItemDividerURL = GUIDef.EDEN_SYSTEM_DIVISION_LINE_HC;
            attributes.ItemDividerSize = new Size(2, 170, 0);
            attributes.ItemDividerPosY = -38;

            // Lite builds use a shared shorter animation duration and set RemindTimerInterval to
            // 1000000 in place of the 5150 default above.
            if (GUIDef.TIZEN_LITE_FLAG)
            {
                attributes.ScrollAniDuration = GUIDef.TIZEN_LITE_ANIMATION_DURATION;
                attributes.ItemPosXAniDuration = GUIDef.TIZEN_LITE_ANIMATION_DURATION;
                attributes.JumpFocusAniDuration = GUIDef.TIZEN_LITE_ANIMATION_DURATION;
                attributes.RemindTimerInterval = 1000000;
            }

            attributes.LeftArrowURL = GUIDef.IMG_LEFT_ARROW;
            attributes.RightArrowURL = GUIDef.IMG_RIGHT_ARROW;
            attributes.HighContrastLeftArrowURL = GUIDef.IMG_LEFT_ARROW_HIGHCONTRAST;
            attributes.HighContrastRightArrowURL = GUIDef.IMG_RIGHT_ARROW_HIGHCONTRAST;

            // Created with a null bridge; Init attaches the real data later. The list is focusable
            // and keeps the focus position the same 170-high, bottom-left box as the background.
            listView = new FSLinearView(attributes, null)
            {
                Name = "LauncherView.List",
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.BottomLeft,
                PivotPoint = PivotPoint.BottomLeft,
                Position = new Position(0, 0),
                Size2D = new Size2D(GUIDef.WINDOW_WIDTH, 170),
                Focusable = true,
                SelectOnFocusLost = true
            };

            if (!GUIDef.TIZEN_LITE_FLAG)
            {
                // Bounce-back is enabled only for regular builds.
                listView.StateBounceBackEnable = true;
            }

            // Key events are subscribed on focus gain and removed on focus loss, so OnListKeyEvent
            // only runs while the list holds focus.
            listView.FocusGained += ListViewOnFocusGained;
            listView.FocusLost += ListViewOnFocusLost;
            listView.LinearViewEvent += OnLinearEvent;
            listView.Hide();

            // Added after the background, and raised to the top, so the list draws above the strip
            // and its shadow.
            parentObj.Add(listView);

            listView.RaiseToTop();

            // The tracker reports per-tile visibility changes from the list, and
            // TileVisibilityChanged forwards them to the tiles as Show and Hide.
            listVisibilityTracker = new ListVisibilityTracker(listView);
            listVisibilityTracker.ItemVisibilityChanged += TileVisibilityChanged;
        }

        private void ListViewOnFocusLost(object sender, EventArgs eventArgs)
        {
            // Pairs with the subscription in ListViewOnFocusGained, so each focus gain adds
            // exactly one handler.
            listView.KeyEvent -= OnListKeyEvent;
        }

        private void ListViewOnFocusGained(object o, EventArgs eventArgs)
        {
            Logger.Debug("Launcher list gained focus. Subscribe key event");
            listView.KeyEvent += OnListKeyEvent;

            // Tells the controller whether the focus arrived during a move, so it can choose the
            // matching launcher focus state.
            Singleton.Resolve<ViewController>().OnLauncherFocusGained(IsMovingMode());
        }

        /// <summary>
        /// Moves key focus to the list itself without choosing a tile. The list keeps its own
        /// current item.
        /// </summary>
        internal void TrySetFocus()
        {
            listView.FocusToSelf();
        }

        /// <summary>
        /// Null tiles are tolerated: the log uses null-conditional access and no Show or Hide is
        /// invoked.
        /// </summary>
        private void TileVisibilityChanged(Tile tile, bool tileVisible)
        {
            if (tileVisible)
            {
                Logger.Debug($"Launcher Tile.Show: {tile?.ID} ({tile?.CurrentElement?.Title})");
                tile?.InvokeShow();
            }
            else
            {
                Logger.Debug($"Launcher Tile.Hide: {tile?.ID} ({tile?.CurrentElement?.Title})");
                tile?.InvokeHide();
            }
        }

        /// <summary>
        /// Routes each view model change to the matching bridge update. DiffFinished is the point
        /// where the view is checked against the model as a whole, and a cancel request ends the
        /// move and re-applies focus. Unlisted event types are ignored.
        /// </summary>
        public override void OnNotify(FSViewModelEventArgs args)
        {
            Logger.Debug("Launcher Get Notified: " + args);
            switch (args.Type)
            {
                case FSEventArgs.FSEventType.ViewModelUpdateItem:
                    OnUpdateItem(args.GroupIndex, args.ItemIndex, args.Tile);
                    break;

                case FSEventArgs.FSEventType.ViewModelRemoveItem:
                    OnRemoveItem(args.GroupIndex, args.ItemIndex);
                    break;

                case FSEventArgs.FSEventType.ViewModelInsertItem:
                    OnInsertItem(args.GroupIndex, args.ItemIndex, args.Tile);
                    break;

                case FSEventArgs.FSEventType.ViewModelInsertGroup:
                    OnInsertGroup(args.GroupIndex, args.Tile);
                    break;

                case FSEventArgs.FSEventType.ViewModelRemoveGroup:
                    OnRemoveGroup(args.GroupIndex);
                    break;

                case FSEventArgs.FSEventType.ViewModelUpdateGroup:
                    OnUpdateGroup(args.GroupIndex, args.Tile);
                    break;

                case FSEventArgs.FSEventType.ViewModelDiffFinished:
                    VerifyViews();
                    // The tracker is told after VerifyViews, so visibility is recomputed on the
                    // final item layout, including a possible full reset.
                    listVisibilityTracker.NotifyDataChanged();
                    break;

                case FSEventArgs.FSEventType.ViewModelCancelMoveItem:
                    OnCancelRequestMove();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Prepares the background before the launcher appears. During a move it is shown fully
        /// opaque at once; with animation it fades from minimum opacity to 1 over 667 ms; otherwise
        /// it is set opaque directly.
        /// </summary>
        internal void OnPreResume(bool withAni)
        {
            // Selection is turned off and the bridge is told the next focus is the first, so the
            // list does not show an old selection when it reappears.
            listView.StateSelectEnable = false;
            dataBridge.FirstFocus = true;

            background.Show();
            if (launcherVM.IsMovingMode())
            {
                background.Opacity = 1.0f;
            }
            else if (withAni)
            {
                background.Opacity = backgroundMinOpacity;
                bgOpacityAnimation.Clear();
                bgOpacityAnimation.AnimationToExtension(background, "Opacity", 1, 0,
                        667, GUIDef.ALPHAFUNCTION_BASIC);
                bgOpacityAnimation.Play();
            }
            else
            {
                background.Opacity = 1.0f;
            }
        }

        /// <summary>
        /// Shows the list and marks it visible to the tracker. A move that was requested while
        /// hidden is started here. The appear timer is then armed for 1500 ms after the appear
        /// animation or 100 ms otherwise, and its tick calls LauncherAppearFinished.
        /// </summary>
        internal override void OnShow(bool withAni)
        {
            Logger.Debug($"LauncherView.OnShow, withAni = {withAni}");
            Logger.CheckTime("LauncherView.OnShow");
            listView.Show();
            listView.SelectOnFocusLost = true;
            listVisibilityTracker.SetListVisibility(true);
            if (launcherVM.IsMovingMode())
            {
                StartMoveMode();
                appearAnimationTimer.Interval = AppearNoAnimationLength;
            }
            else if (withAni)
            {
                isAppearAnimationPlaying = true;
                listView.PlayAppearAni();
                appearAnimationTimer.Interval = AppearAnimationLength;
            }
            else
            {
                appearAnimationTimer.Interval = AppearNoAnimationLength;
            }

            appearAnimationTimer.Start();
        }

        /// <summary>
        /// Only when the list is in Normal state but still holds focus: focus is cleared and set
        /// back to the list so the focus manager and list agree again.
        /// </summary>
        private void RestoreFocusedState()
        {
            if (listView.CurrentState == Tizen.TV.NUI.LinearView.States.Normal && listView.HasFocus())
            {
                Logger.Debug("RestoreFocusedState");
                Tizen.NUI.FocusManager.Instance.ClearFocus();
                Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(listView);
            }
        }

        /// <summary>
        /// Checks that the bridge has the same number of groups as the model and the same number of
        /// items in each group, and rebuilds the view on any mismatch. Example: model groups of 3
        /// and 5 items against bridge groups of 3 and 4 items triggers ResetViews. It then
        /// refocuses the moving tile if focus sits elsewhere.
        /// </summary>
        private void VerifyViews()
        {
            bool match = false;
            IReadOnlyList<IReadOnlyList<TileViewModel>> vmTiles = launcherVM.GetDataList();
            if (vmTiles.Count == dataBridge.GetGroupCount())
            {
                match = true;
                for (int i = 0; i < vmTiles.Count; ++i)
                {
                    if (dataBridge.GetItemCount(i) != vmTiles[i].Count)
                    {
                        match = false;
                    }
                }
            }
            if (!match)
            {
                Logger.Error("Found error in synchronizing viewmodel and view, resetting view, please check the logs");
                ResetViews();
            }

            Logger.Debug("Items in launcher: " + TileUtils.Describe(dataBridge.GetObjects()));
            Logger.Debug("Items in launcherVM: " + TileUtils.Describe(launcherVM.GetDataList()));

            // Request update focused item if the model's focused item doesn't match the view
            ListViewModel.Position pos = launcherVM.GetMovingPosition();
            // Outside a move the moving position is null and focus is left alone. Within a move,
            // focus is only set when it sits away from the moving tile.
            listView.GetFocusItemIndex(out var focusedGroup, out var focusedItem);
            // If in moving mode and moving tile is focused, then nothing to do
            if (pos != null && (pos.Group != focusedGroup || pos.Item != focusedItem))
            {
                SetFocus(pos.Group, pos.Item, -1, false);
            }

            RestoreFocusedState();
        }

        /// <summary>
        /// Stops the appear animation and its timer, so LauncherAppearFinished is not called for a
        /// launcher that is already hiding.
        /// </summary>
        internal override void OnHide()
        {
            Logger.Debug("LauncherView.OnHide");

            listView.StopAppearAni();

            appearAnimationTimer.Stop();
        }

        /// <summary>
        /// Restores the default after OnWindowUnfocused may have turned selection-on-focus-loss
        /// off.
        /// </summary>
        internal void OnWindowFocused()
        {
            listView.SelectOnFocusLost = true;
        }

        /// <summary>
        /// While the window loses focus, selection on focus loss is kept only when the focused item
        /// is a composite tile; plain tiles keep no selection. OnWindowFocused turns it back on.
        /// </summary>
        internal void OnWindowUnfocused()
        {
            if(listView.HasFocus())
            {
                listView.GetFocusItemIndex(out int g, out int i);
                listView.SelectOnFocusLost = listView.GetLoadedItemView(g, i) is CompositeTileView;
            }
        }

        /// <summary>
        /// Final hide step: any fade-in still running is cancelled rather than finished, the
        /// background returns to minimum opacity, both views hide, and the tracker learns the list
        /// is invisible so tiles get Hide calls.
        /// </summary>
        internal void OnHideAfterAnimation()
        {
            Logger.Debug("Laucnher.OnHideAfterAnimation");

            if (bgOpacityAnimation.State == Animation.States.Playing)
            {
                bgOpacityAnimation.Stop(Animation.EndActions.Cancel);
            }
            background.Opacity = backgroundMinOpacity;
            background.Hide();
            listView.Hide();
            listVisibilityTracker.SetListVisibility(false);
        }

        /// <summary>
        /// Returns the tile behind the list's focused position. For a composite item that is the
        /// view model's focused sub-tile; when none is set, it is taken from the view's focused
        /// sub-item index and stored back into the view model.
        /// </summary>
        internal override Tile GetFocusedTile()
        {
            listView.GetFocusItemIndex(out int groupIndex, out int itemIndex);

            // An empty list still reports position (0, 0), so that position together with a zero
            // total count is the empty case, and it yields null.
            if (groupIndex == 0 && itemIndex == 0 && launcherVM.GetTotalCount() == 0)
            {
                Logger.Error("Trying to get focused tile for empty launcher");
                return null;
            }

            TileViewModel vm = launcherVM.GetTileViewModel(groupIndex, itemIndex);

            if (vm.Type == "CompositeTileView")
            {
                Logger.Debug($"[{groupIndex}:{itemIndex}] is composite tile");

                CompositeTileViewModel ctvm = vm as CompositeTileViewModel;

                if (ctvm == null)
                {
                    Logger.Error("launcher focused tile is not composite tile");
                    return null;
                }

                Logger.Debug($"focused tile is {ctvm.FocusedTile?.Type ?? "null"}");

                if (ctvm.FocusedTile == null)
                {
                    CompositeTileView ctv = listView.GetLoadedItemView(groupIndex, itemIndex) as CompositeTileView;

                    // Example: with 3 sub-tiles, a view sub-item of 2 is accepted, while -1 or 3
                    // leads to the error and a null result.
                    if (ctv != null && ctv.FocusedSubItem >= 0 && ctv.FocusedSubItem < ctvm.Tiles.Count)
                    {
                        ctvm.FocusedTile = ctvm.Tiles[ctv.FocusedSubItem];
                        vm = ctvm.FocusedTile;
                    }
                    else
                    {
                        Logger.Error("composite tile doesn't have focused tile");
                        return null;
                    }
                }
                vm = ctvm.FocusedTile;
            }

            return vm?.Tile;
        }

        /// <summary>
        /// Ignored while the list is Moving, so callers that refocus during a move must clear the
        /// move state first, as FinishMoveMode does. Any sub-item other than -1 goes through the
        /// composite path, which does nothing when the item is not a loaded composite view.
        /// </summary>
        private void SetFocus(int groupIndex, int itemIndex, int subItemIndex, bool animate)
        {
            if (listView.CurrentState == Tizen.TV.NUI.LinearView.States.Moving)
            {
                return;
            }

            if (subItemIndex != -1)
            {
                ChangeFocusInCompositeTileView(groupIndex, itemIndex, subItemIndex, animate);
            }
            else
            {
                listView.ForceSetFocusTo(groupIndex, itemIndex, animate);
            }
        }

        /// <summary>
        /// Sets the sub-item on the view and the focused tile on the view model, reports the focus
        /// to the controller, and only then forces list focus onto the item.
        /// </summary>
        private void ChangeFocusInCompositeTileView(int groupIndex, int itemIndex, int subItemIndex, bool animate)
        {
            var view = listView.GetLoadedItemView(groupIndex, itemIndex) as CompositeTileView;
            if (view == null)
            {
                Logger.Debug($"this item[{groupIndex}:{itemIndex}] is not composite item");
                return;
            }

            if (subItemIndex != -1)
            {
                view.FocusedSubItem = subItemIndex;
                SetFocusedCompositeTile(groupIndex, itemIndex, subItemIndex);
                ItemFocusInHandler(groupIndex, itemIndex);
                listView.ForceSetFocusTo(groupIndex, itemIndex, animate);
            }
        }

        /// <summary>
        /// Succeeds only for a composite view model with an in-range sub-item. Example: 3 tiles
        /// accept sub-items 0 to 2, while 3 or -1 only log an error and return false.
        /// </summary>
        private bool SetFocusedCompositeTile(int group, int item, int subItem)
        {
            Logger.Debug($"Set focused composite tile [{group}:{item}:{subItem}]");
            if (launcherVM.GetTileViewModel(group, item) is CompositeTileViewModel compositeTile &&
                subItem >= 0 && subItem < compositeTile.Tiles.Count)
            {
                compositeTile.FocusedTile = compositeTile.Tiles[subItem];
                Logger.Debug($"Set focused composite tile sucessfully");
                return true;
            }

            Logger.Error($"Set focused composite tile [{group}:{item}:{subItem}] failed");
            return false;
        }

        /// <summary>
        /// Reacts to three list events: item drawing cancelled during a move re-dims around the
        /// moving item, focus arrival on an item reports it to the controller, and a reset of the
        /// scroll position marks the appear animation as over.
        /// </summary>
        private void OnLinearEvent(object sender, LinearView.ListEventArgs e)
        {
            using (new CheckTime("CT:OnLinearEvent:" + e.EventType))
            {
                Logger.Debug("LauncherView.OnLinearEvent [EventType] : " + e.EventType + " [State] : " + listView.CurrentState);

                switch (e.EventType)
                {
                    case LinearView.ListEventType.CancelDrawingItem:
                        if (listView.StateMoveEnable)
                        {
                            //Unable to execute dim/undim for the issue of black item, dimming time out when row by row StayAniamtion on the row being focused and moveItem at the same time
                            LinearViewExtension.DimListOnMove(listView, e.param[0], e.param[1]);
                        }
                        break;

                    case LinearView.ListEventType.ItemFocusInStart:
                        // param holds the group index first and the item index second.
                        int group = e.param[0];
                        int item = e.param[1];

                        Logger.Debug($"Enter Condition : ItemFocusInStart group={group} item={item}");
                        ItemFocusInHandler(group, item);
                        break;

                    case LinearView.ListEventType.ResetScrollPosition:
                        isAppearAnimationPlaying = false;
                        Logger.Debug("Not Enter Condition : Focused ");
                        break;

                    default:
                        Logger.Debug("Not Enter Condition : Focused ");
                        break;
                }
            }
        }

        /// <summary>
        /// Reports a newly focused item to the ViewController together with the direction relative
        /// to the previous report. Out-of-range indices and an active launcher focus blocker
        /// suppress the report, and the blocker case also leaves lastFocus unchanged.
        /// </summary>
        private void ItemFocusInHandler(int groupIndex, int itemIndex)
        {
            IReadOnlyList<IReadOnlyList<TileViewModel>> dataList = launcherVM.GetDataList();
            if (groupIndex >= dataList.Count || itemIndex >= dataList[groupIndex].Count)
            {
                // This can happen during animation touch is disabled, but focus is still updated resulting in
                // wrong focus events being processed - do nothing in such cases
                Logger.Error("Ignore focus event, index outside of allowed bounds");
                return;
            }
            if (FocusBlocker.IsActive(FocusBlocker.BlockType.Launcher))
            {
                return;
            }

            int itemIndexDetail;
            TileViewModel tileViewModel = launcherVM.GetTileViewModel(groupIndex, itemIndex);

            Tile tileDetail = null;

            // Plain tiles report themselves with sub-item -1. Composite items report their focused
            // sub-tile and the view's sub-item index, and both must exist or nothing is reported.
            if (tileViewModel.Type != "CompositeTileView")
            {
                tileDetail = tileViewModel.Tile;
                itemIndexDetail = -1;
            }
            else
            {
                TileViewModel tileDetailVM = (tileViewModel as CompositeTileViewModel)?.FocusedTile;
                CompositeTileView compositeTileView = listView.GetLoadedItemView(groupIndex, itemIndex) as CompositeTileView;
                if (tileDetailVM == null || compositeTileView == null)
                {
                    Logger.Error($"Shouldn't happen. tile is {tileViewModel}. composite view focused sub item is {compositeTileView?.FocusedSubItem}");
                    return;
                }
                tileDetail = tileDetailVM.Tile;
                itemIndexDetail = compositeTileView.FocusedSubItem;
            }

            // Positions are compared in order of group, item, then sub-item. Examples with
            // lastFocus (0, 2, -1): (0, 3, -1) is Right, (0, 1, -1) is Left, (0, 2, 1) is Right.
            // An identical position stays Left.
            ViewController.FocusMoveDirection direction = ViewController.FocusMoveDirection.Left;
            if (groupIndex > lastFocus.Item1 || (groupIndex == lastFocus.Item1 && itemIndex > lastFocus.Item2) ||
                (groupIndex == lastFocus.Item1 && itemIndex == lastFocus.Item2 && itemIndexDetail > lastFocus.Item3))
            {
                direction = ViewController.FocusMoveDirection.Right;
            }

            if (NeedReverseDirection())
            {
                // Mirrors the direction for RTL layouts by computing 1 minus the enum's integer
                // value.
                direction = (ViewController.FocusMoveDirection)(1 - (int)direction);
            }

            lastFocus = (groupIndex, itemIndex, itemIndexDetail);
            Singleton.Resolve<ViewController>().LauncherFocusChange(tileDetail, direction);
        }

        /// <summary>
        /// TrySetFocus also returns false when the tile was found only through its parent, so focus
        /// is put back on the list in that case too.
        /// </summary>
        internal void OnItemGainedFocus(Tile tile)
        {
            if (!TrySetFocus(tile, true))
            {
                // for example : An tile was poped up, focus moved to tile A of the stack but, tile A cannot be found on the launcher.
                // then focused to launcher, get focused tile --> tile A. So, change the launcher focus to other tile.
                listView.FocusToSelf();
            }
        }

        /// <summary>
        /// During a move with the app shown, the moving tile is first moved one step in the view
        /// model, unless the neighbour is fixed in place or the target index falls outside the
        /// group. Focus then moves in every case, so it follows the tile. When the neighbour is
        /// fixed, the method returns before MoveFocus and focus stays put.
        /// </summary>
        private void LauncherNavigation(string direction)
        {
            Logger.Debug("LauncherNavigation " + direction);

            if (IsMovingMode() &&
                (Singleton.Resolve<ViewController>()?.IsShown() ?? false))
            {
                var pos = launcherVM.GetMovingPosition();
                if (pos == null)
                {
                    Logger.Error("moving position is null");
                    return;
                }
                if (IsNextItemFixed(pos.Group, pos.Item, direction))
                {
                    Logger.Debug("Next item is fixed, don't move");
                    return;
                }
                // The view model computes the neighbour index. Example: an item at 4 in a 6-item
                // group may move to 3 or 5; a result of -1 or 6 is rejected and only focus moves.
                int nextItem = launcherVM.GetNextItemIndex(pos.Item, direction);
                if (nextItem >= 0 && nextItem < listView.GetItemCount(pos.Group))
                {
                    launcherVM.ItemMoved(pos.Group, pos.Item, nextItem);
                    LinearViewExtension.UpdateItemOpacityOnMove(listView, pos.Group, nextItem);
                }
            }

            // this code will change focused item, and ViewModel will be notified
            MoveFocus(direction);
        }

        /// <summary>
        /// True only when the neighbouring tile's current element is marked with a fixed position.
        /// A missing tile or element counts as not fixed.
        /// </summary>
        internal bool IsNextItemFixed(int groupIndex, int itemIndex, string direction)
        {
            Tile nextTile = launcherVM.GetNextTile(groupIndex, itemIndex, direction);
            return nextTile?.CurrentElement?.FixedPosition == true;
        }

        /// <summary>
        /// Only key-down events are handled. The method returns true, consuming the key, only for
        /// Back during a move; every other key is passed on even when it was acted on here.
        /// </summary>
        private bool OnListKeyEvent(object source, View.KeyEventArgs e)
        {
            if (e == null || e.Key?.State != Key.StateType.Down)
            {
                return false;
            }

            Logger.Debug(
                    $"LauncherView.OnLinearViewKeyEvent [KeyCode] : {e.Key.KeyCode} [KeyPressedName] : {e.Key.KeyPressedName} [KeyState] : {e.Key.State} [KeyTime] : {e.Key.Time}");

            using (new CheckTime($"CT:OnKeyEvent:{e.Key.State}/{e.Key.KeyPressedName}"))
            {
                // The remote type is recorded before any handling, so later code sees the device
                // that sent this key.
                RemoteUtil.SetLastInputRemoteType(e.Key.DeviceName);

                switch (e.Key.KeyPressedName)
                {
                    case "Left":
                    case "Right":
                        Logger.CheckTime("LauncherView OnKeyEvent Press " + e.Key.KeyPressedName);
                        // A navigation key cuts the appear animation short. The flag itself stays
                        // set until the list reports ResetScrollPosition.
                        if (isAppearAnimationPlaying)
                        {
                            listView.StopAppearAni();
                        }

                        Logger.CheckTime("LauncherView LauncherNavigation BEGIN");

                        LauncherNavigation(e.Key.KeyPressedName);

                        Logger.CheckTime("LauncherView LauncherNavigation END");

                        break;
                    case "Up":
                        // Up and Down act only in the Focused state, so they are ignored during
                        // moves or while the list is in another state.
                        if (listView.CurrentState == Tizen.TV.NUI.LinearView.States.Focused)
                        {
                            Singleton.Resolve<ViewController>().FocusToAccelerator(true);
                        }
                        break;
                    case "Down":
                        if (listView.CurrentState == Tizen.TV.NUI.LinearView.States.Focused)
                        {
                            ShowFocusedItemMenu();
                        }
                        break;
                    case "Return":
                        Logger.Debug("LauncherView.OnKeyEvent Press Return");
                        // The controller is told about the selection before OnItemClick either
                        // activates the item or, during a move, finishes it.
                        Singleton.Resolve<ViewController>().OnFocusedItemSelected();
                        OnItemClick();
                        break;
                    case "XF86Back":
                        if (listView.CurrentState == Tizen.TV.NUI.LinearView.States.Moving)
                        {
                            CancelMoveMode();
                            return true;
                        }

                        break;
                    case "XF86ListHome":
                        Logger.Debug("received XF86ListHome");
                        // Passes sub-item 0, so this takes the composite path. Focus only moves
                        // when the first item of the first group is a loaded composite tile.
                        SetFocus(0, 0, 0, true);
                        break;
                    default:
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// The overlay is created on first use as a 20 % black layer filling the background. Each
        /// call raises it above later children such as the menu.
        /// </summary>
        internal void ShowDisabler()
        {
            if (disablerView == null)
            {
                disablerView = new View();
                disablerView.BackgroundColor = new Color(0f, 0f, 0f, 0.2f);
                disablerView.WidthResizePolicy = ResizePolicyType.FillToParent;
                disablerView.HeightResizePolicy = ResizePolicyType.FillToParent;
                background.Add(disablerView);
            }

            disablerView.RaiseToTop();
            disablerView.Show();
        }

        /// <summary>
        /// The overlay is removed and disposed rather than hidden, so the next ShowDisabler builds
        /// a fresh one.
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

        internal bool ShowFocusedItemMenu()
        {
            listView.GetFocusItemIndex(out var group, out var item);

            return ShowMenu(group, item);
        }

        /// <summary>
        /// The menu's X is the horizontal centre of the item, measured relative to the parent view;
        /// Y is fixed just below the strip. Example: an item at X 400 that is 300 wide gives a menu
        /// X of 550. A missing item view fails the assertion and yields (0, 0).
        /// </summary>
        private Position2D CalculateMenuPosition(int groupIndex, int itemIndex)
        {
            // assume that parent has the same launcher View as bg size
            // parentList might need a launcherView overriding the method GetRelativePosition()

            TileView view = listView.GetLoadedItemView(groupIndex, itemIndex) as TileView;

            Logger.Debug($"LauncherView.CalculateMenuPositionX group index = {groupIndex}, item index = {itemIndex} class = {view?.GetTypeName() ?? "NULL"}");

            if (!Logger.Assert(view != null,
                $"Can not get item view from LinearView with group index = {groupIndex} and item index = {itemIndex}!"))
            {
                return new Position2D(0, 0);
            }

            Position2D launcherPosition = view.GetRelativePosition(parentObj);
            int menuPosX = (int)(launcherPosition.X + view.Size2D.Width / 2f);

            // The temporary position object is disposed once its X has been read, since only the
            // computed integer is kept.
            launcherPosition.Dispose();
            launcherPosition = null;

            return new Position2D(menuPosX, 170 + 6); // the width of underlying shadows is 6 px
        }

        /// <summary>
        /// Returns false, opening nothing, when the focused item has no menu entries. Otherwise any
        /// old menu is destroyed, and a new one is placed under the item, focused, shown and
        /// reported to the controller.
        /// </summary>
        private bool ShowMenu(int groupIndex, int itemIndex)
        {
            Logger.Debug("Enter");

            // Get Item Data to create Menu
            TileViewModel vm = dataBridge.GetDataItem(groupIndex, itemIndex);
            List<MenuItemData> menuData = vm?.CurrentElement?.MenuData;

            if (menuData == null || menuData.Count <= 0)
            {
                return false;
            }

            // Menu-related animation occurs independently of List-related animation, so when removing the menu,
            // it must be deleted immediately rather than after the animation is finished.
            if (menu != null)
            {
                menu.Unparent();
                menu.Dispose();
                menu = null;
            }

            Position2D launcherPosition = CalculateMenuPosition(groupIndex, itemIndex);

            // childobject of Linearview is clipped as size when offset > 0
            menu = new LauncherMenu(menuData, ContentItemView.GetMenuWidth());
            // Added to the background instead of the list, and positioned after being added, so
            // the position applies within the background's coordinate space.
            background.Add(menu);
            menu.Position2D = launcherPosition;

            // Leaving the menu hands focus back to whatever the controller had before it.
            menu.MenuReturned = () => Singleton.Resolve<ViewController>().PopFocus();
            menu.Destroyed = MenuOnDestroyed;

            menu.TrySetFocus();
            menu.ShowMenu();

            Singleton.Resolve<ViewController>().OnLauncherMenuFocusGained(vm.Tile);
            return true;
        }

        private void MenuOnDestroyed()
        {

        }

        /// <summary>
        /// Dimming without both indices dims the whole list; with them, the given item is passed
        /// along so it can be treated separately. Undimming is skipped during a move, where
        /// OnMoveModeFinished undims the list itself.
        /// </summary>
        internal void Dim(bool bDim, int groupIndex = -1, int itemIndex = -1)
        {
            if (bDim)
            {
                if (groupIndex == -1 || itemIndex == -1)
                {
                    LinearViewExtension.DimListOnShowMenu(listView, false, 0, 0);
                }
                else
                {
                    LinearViewExtension.DimListOnShowMenu(listView, true, groupIndex, itemIndex);
                }
            }
            else if (!IsMovingMode())
            {
                LinearViewExtension.UndimListOnHideMenu(listView);
            }
        }

        /// <summary>
        /// In the Focused state outside a move, the focused item is activated along with its
        /// composite sub-item, or -1 for plain tiles. In the Moving state a click confirms the
        /// move.
        /// </summary>
        private void OnItemClick()
        {
            using (new CheckDeadlock("OnItemClick"))
            {
                Logger.Debug("LauncherView.OnItemClick CurrentState = " + listView.CurrentState);
                if (listView.CurrentState == Tizen.TV.NUI.LinearView.States.Focused && !launcherVM.IsMovingMode())
                {
                    int groupIndex, itemIndex;

                    if (!launcherVM.IsMovingMode())
                    {
                        listView.GetFocusItemIndex(out groupIndex, out itemIndex);

                        CompositeTileView compositeTileView = listView.GetLoadedItemView(groupIndex, itemIndex) as CompositeTileView;
                        launcherVM.OnItemClick(groupIndex, itemIndex, compositeTileView?.FocusedSubItem ?? -1);
                    }
                }
                else if (listView.CurrentState == Tizen.TV.NUI.LinearView.States.Moving)
                {
                    FinishMoveMode();
                }
            }
        }

        /// <summary>
        /// Rebuilds the bridge from the model's current data and puts focus back where it was,
        /// clamped to the new layout. Any active move is finished first.
        /// </summary>
        private void ResetViews()
        {
            Logger.Debug("ResetViews");
            // Setting empty list as the bridge doesn't cause crash, but leads to invalid state due to signals
            // being sent and the state of launcher (like focused item) being reset before the signals are received.
            // OTOH this is necessary to properly catch all the move mode keys being sent, otherwise canceling
            // move mode wouldn't cancel move mode without moving focus (and therefore wouldn't trigger updating
            // move state)
            if (listView.StateMoveEnable)
            {
                FinishMoveMode();
            }

            // Store previously focused position and subitem index
            listView.GetFocusItemIndex(out int prevGroup, out int prevItem);
            Logger.Debug($"Previously focused to g={prevGroup} i={prevItem}");
            // The sub-item is read from the loaded view before the reset, because after Reset the
            // old view is gone.
            CompositeTileView ctv = listView.GetLoadedItemView(prevGroup, prevItem) as CompositeTileView;
            int prevSubIndex = ctv?.FocusedSubItem ?? -1;

            IReadOnlyList<IReadOnlyList<TileViewModel>> dataList = launcherVM.GetDataList();

            Logger.Debug("Resetting with " + TileUtils.Describe(dataList));
            dataBridge.Reset(dataList, null);

            // Clamping examples: a previous group 3 with only 2 groups becomes 1; a previous item
            // 5 in a 3-item group becomes 2. An empty list gives group -1 and no focus is set.
            if (prevGroup >= dataList.Count)
            {
                prevGroup = dataList.Count - 1;
            }

            if (prevGroup >= 0 && prevItem >= dataList[prevGroup].Count)
            {
                prevItem = dataList[prevGroup].Count - 1;
            }
            // The old sub-item is kept only when the item is still a composite with more tiles
            // than that index. Example: sub-item 2 with only 2 tiles falls back to -1, which
            // focuses the item as a whole.
            CompositeTileViewModel ctvm = (prevGroup >= 0 && prevItem >= 0) ? dataList[prevGroup][prevItem] as CompositeTileViewModel : null;
            if (ctvm == null || ctvm.Tiles.Count <= prevSubIndex)
            {
                prevSubIndex = -1;
            }
            // Not disposing the FocusHolder would keep the last selected item focused which is undesirable
            if (prevGroup >= 0 && prevItem >= 0)
            {
                Logger.Debug($"Setting focus to g={prevGroup} i={prevItem}");
                using (new FocusHolder())
                {
                    SetFocus(prevGroup, prevItem, prevSubIndex, false);
                }
            }
        }

        /// <summary>
        /// Inserting a group changes no focus, unlike group or item removal, which re-reports the
        /// focused tile.
        /// </summary>
        private void OnInsertGroup(int groupIndex, TileViewModel tile)
        {
            Logger.Debug($"OnUpdateGroup groupIndex={groupIndex} tile={tile}");
            dataBridge.InsertGroup(groupIndex, tile);
        }

        /// <summary>
        /// After removal the focused position may point at a different tile, so it is reported to
        /// the controller again.
        /// </summary>
        private void OnRemoveGroup(int groupIndex)
        {
            dataBridge.RemoveGroup(groupIndex);
            SetCurrentFocus();
        }

        private void OnUpdateGroup(int groupIndex, TileViewModel tile)
        {
            Logger.Debug($"OnUpdateGroup groupIndex={groupIndex} tile={tile}");
            dataBridge.UpdateGroup(groupIndex, tile);
        }

        /// <summary>
        /// For composite tiles, the old view's focused sub-item is carried over as the new view
        /// model's focused tile before the bridge is updated. If that index does not fit the new
        /// tile list, or the loaded view is not composite, the update is dropped.
        /// </summary>
        private void OnUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            Logger.Debug($"OnUpdateItem groupIndex={groupIndex} itemIndex={itemIndex} tile={tile}");
            if (tile.Type == "CompositeTileView")
            {
                CompositeTileView ctv = listView.GetLoadedItemView(groupIndex, itemIndex) as CompositeTileView;
                if (ctv == null)
                {
                    Logger.Error($"[{groupIndex}:{itemIndex}] is not composite item");
                    return;
                }

                // get focused subindex from existing CompositeTileView
                // either get it from the new view or from last completely valid previous view
                if (ctv.FocusedSubItem != -1)
                {
                    // Example: a view focused on sub-item 2 accepts a new composite of 3 tiles,
                    // but drops the update when the new composite has only 2.
                    if (!(tile is CompositeTileViewModel newCtvm && ctv.FocusedSubItem >= 0 && ctv.FocusedSubItem < newCtvm.Tiles.Count))
                    {
                        Logger.Error($"fail to set index [{ctv.FocusedSubItem}] as the focused tile of [{groupIndex}:{itemIndex}]");
                        return;
                    }
                    newCtvm.FocusedTile = newCtvm.Tiles[ctv.FocusedSubItem];
                }
            }

            dataBridge.Update(groupIndex, itemIndex, tile);
        }

        /// <summary>
        /// Removes the item from the bridge, passing whether the list is visible and not playing
        /// its appear animation. Afterwards it either re-places an open menu under the focused item
        /// or re-reports launcher focus.
        /// </summary>
        private void OnRemoveItem(int groupIndex, int itemIndex)
        {
            Logger.Debug($"OnRemoveItem groupIndex={groupIndex} itemIndex={itemIndex}");
            bool isVisibleAndNotAnimating = listView.Visibility && !isAppearAnimationPlaying;
            dataBridge.Remove(itemIndex, groupIndex, isVisibleAndNotAnimating);
            bool isMenuFocused = Singleton.Resolve<ViewController>().GetFocusViewType().Type == FocusType.LauncherMenu;

            if (isMenuFocused)
            {
                // If menu is currently focused, simply update its position
                if (menu != null && menu.FlagShow)
                {
                    listView.GetFocusItemIndex(out int g, out int i);
                    this.menu.PositionX = CalculateMenuPosition(g, i).X;
                }
            } else
            {
                // If menu isn't focused, set current focus to ensure that launcher has
                // some valid focus - this is important if the currently focused item was
                // removed, so launcher focus needs to be moved to some other item
                SetCurrentFocus();
            }
        }

        /// <summary>
        /// Only the menu's horizontal position is updated, since inserting items can shift the
        /// focused item sideways; focus itself is left unchanged.
        /// </summary>
        private void OnInsertItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            Logger.Debug($"OnInsertItem groupIndex={groupIndex} itemIndex={itemIndex} tile={tile}");
            dataBridge.InsertItem(groupIndex, itemIndex, tile);
            if (menu != null && menu.FlagShow)
            {
                listView.GetFocusItemIndex(out int g, out int i);
                this.menu.PositionX = CalculateMenuPosition(g, i).X;
            }
        }

        /// <summary>
        /// Reports the focused tile with no direction. Nothing is reported when the launcher is
        /// empty or the focused composite has no usable sub-tile.
        /// </summary>
        private void SetCurrentFocus()
        {
            Tile tile = GetFocusedTile();
            Logger.Debug($"SetCurrentFocus {tile?.ID}");
            if (tile != null)
            {
                Singleton.Resolve<ViewController>().LauncherFocusChange(tile, ViewController.FocusMoveDirection.None);
            }
        }

        /// <summary>
        /// False when the tile has no launcher position, as with tiles held inside a parent item.
        /// Otherwise the list decides from its on-screen geometry.
        /// </summary>
        internal bool IsOnScreen(Tile tile)
        {
            ListViewModel.Position pos = launcherVM.GetPosition(tile);
            // Don't ask for item visibility as screen visibility is decisive factor here
            bool onScreen = (pos != null && LinearViewExtension.IsOnScreen(listView, pos.Group, pos.Item, false));
            Logger.Debug($"LauncherView.IsOnScreen {tile?.ID} = {onScreen}");
            return onScreen;
        }

        /// <summary>
        /// The menu animations are created lazily, hence the null checks. Each one is stopped at
        /// its final values and cleared so the next transition can add fresh targets.
        /// </summary>
        private void StopAllAnimations()
        {
            showMenuAnimation?.Stop(Animation.EndActions.StopFinal);
            showMenuAnimation?.Clear();
            hideMenuAnimation?.Stop(Animation.EndActions.StopFinal);
            hideMenuAnimation?.Clear();
            LinearViewAnimationExtension.StopAllAnimation(listView);
            changeFocusViewAnimation?.Stop(Animation.EndActions.StopFinal);
            changeFocusViewAnimation?.Clear();
        }

        /// <summary>
        /// Resets vertical offsets for the launcher state: background and list sit at 0, or at -30
        /// during a move; the first group's divider returns to 0 and its item dividers to 38, the
        /// same value as ItemTopPad. The same targets are either animated together over 240 ms or
        /// set directly.
        /// </summary>
        private void FocusedToLauncher(bool moveState, bool animate)
        {
            StopAllAnimations();

            View groupDivider = listView.GetGroupDivider(0);

            if (animate)
            {
                Logger.Debug("Focus to launcher animate");
                changeFocusViewAnimation.AnimateTo(background, "PositionY", moveState ? -30 : 0);

                changeFocusViewAnimation.AnimateTo(listView, "PositionY", moveState ? -30 : 0);

                if (groupDivider != null)
                {
                    changeFocusViewAnimation.AnimateTo(groupDivider, "PositionY", 0);
                }

                // Only dividers of group 0 are adjusted. Items in other groups keep their divider
                // positions.
                for (int i = 0; i < listView.GetItemCount(0); i++)
                {
                    View itemDivider = listView.GetItemDivider(0, i);
                    if (itemDivider != null)
                    {
                        changeFocusViewAnimation.AnimateTo(itemDivider, "PositionY", 38);
                    }
                }
                changeFocusViewAnimation.Play();
            }
            else
            {
                background.PositionY = moveState ? -30 : 0;
                listView.PositionY = moveState ? -30 : 0;

                if (groupDivider != null)
                {
                    groupDivider.PositionY = 0;
                }

                for (int i = 0; i < listView.GetItemCount(0); i++)
                {
                    View itemDivider = listView.GetItemDivider(0, i);
                    if (itemDivider != null)
                    {
                        itemDivider.PositionY = 38;
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the strip down for the accelerator state: background to 48, list to 22, the first
        /// group's divider to 2 on lite builds or 22 otherwise, and its item dividers to 64. These
        /// are the counterparts of the values FocusedToLauncher restores.
        /// </summary>
        private void FocusedToAccelerator(bool animate)
        {
            StopAllAnimations();

            View groupDivider = listView.GetGroupDivider(0);

            if (animate)
            {
                changeFocusViewAnimation.AnimateTo(background, "PositionY", 48);

                changeFocusViewAnimation.AnimateTo(listView, "PositionY", 22);

                if (groupDivider != null)
                {
                    changeFocusViewAnimation.AnimateTo(groupDivider, "PositionY", GUIDef.TIZEN_LITE_FLAG ? 2 : 22);
                }

                for (int i = 0; i < listView.GetItemCount(0); i++)
                {
                    View itemDivider = listView.GetItemDivider(0, i);
                    if (itemDivider != null)
                    {
                        changeFocusViewAnimation.AnimateTo(itemDivider, "PositionY", 64);
                    }
                }
                changeFocusViewAnimation.Play();
            }
            else
            {
                background.PositionY = 48;
                listView.PositionY = 22;

                if (groupDivider != null)
                {
                    groupDivider.PositionY = GUIDef.TIZEN_LITE_FLAG ? 2 : 22;
                }

                for (int i = 0; i < listView.GetItemCount(0); i++)
                {
                    View itemDivider = listView.GetItemDivider(0, i);
                    if (itemDivider != null)
                    {
                        itemDivider.PositionY = 64;
                    }
                }
            }
        }

        private void FocusedFromMenu()
        {
            // In all cases unblock the list visually (although touch may be disabled)
            Dim(false);
        }

        /// <summary>
        /// Slides the background up to -175 between 250 and 750 ms. The list's own Y jumps to -175
        /// immediately, while the list animation helper moves its items over the same time window
        /// around the focused item.
        /// </summary>
        private void FocusedToLauncherMenu()
        {
            if (changeFocusViewAnimation.State == Animation.States.Playing)
            {
                changeFocusViewAnimation.Stop(Animation.EndActions.StopFinal);
            }

            // Created once and reused on later menu openings. Its Duration is set to 750 so the
            // whole 250 to 750 ms window fits.
            if (showMenuAnimation == null)
            {
                showMenuAnimation = new AnimationExtension(16);
                showMenuAnimation.Looping = false;
                showMenuAnimation.EndAction = Animation.EndActions.StopFinal;
                showMenuAnimation.Duration = 750;
                showMenuAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;
            }

            showMenuAnimation.AnimationToExtension(background, "PositionY", -175,
                250,
                750, null);

            listView.PositionY = -175;

            listView.GetFocusItemIndex(out int g, out int i);

            LinearViewAnimationParams lap = new LinearViewAnimationParams();
            lap.PositionY = -175;
            lap.StartTime = 250;
            lap.EndTime = 750;
            lap.Interval = 33;

            LinearViewAnimationExtension.LauncherListPositionYAnimation(listView, g, i, lap);

            showMenuAnimation.Play();
        }

        /// <summary>
        /// The whole list is dimmed without a chosen item while the accelerator menu has focus;
        /// FocusedFromMenu undims it when focus leaves either menu.
        /// </summary>
        private void FocusedToAcceleratorMenu()
        {
            Dim(true);
        }

        /// <summary>
        /// Only the Dim popup type adds the overlay. Other types leave the launcher undimmed.
        /// </summary>
        private void FocusedToPopup(DimType dimType)
        {
            // Popup is drawn right above launcher, so needs to be dimmed as well
            if (dimType == DimType.Dim)
            {
                ShowDisabler();
            }
        }

        private void FocusedFromPopup()
        {
            // Clean up dimming for launcher when transition happens to focus none.
            HideDisabler();
        }

        /// <summary>
        /// Freezes the strip where it is; no position is restored.
        /// </summary>
        private void FocusedToNone()
        {
            StopAllAnimations();
        }

        #region IFocusActor implementation

        /// <summary>
        /// The menu gets the transition first. Then any dimming tied to the old menu or popup is
        /// removed, and the layout for the new focus type is applied. A popup-to-popup change
        /// therefore hides the overlay and shows a new one when the new popup dims.
        /// </summary>
        public void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            menu?.OnFocusTransition(oldFocus, newFocus, animate);
            // On transition from accelerator menu to launcher, old menu state does not exist.
            // Also, when popup appears like 'incoming call', we need to restore Launcher settings
            // on transition from old popup to new popup
            if (oldFocus.Type == FocusType.AcceleratorMenu || oldFocus.Type == FocusType.LauncherMenu)
            {
                FocusedFromMenu();
            }

            if (oldFocus.Type == FocusType.Popup)
            {
                FocusedFromPopup();
            }

            if (newFocus.Type == FocusType.Launcher)
            {
                // A new state that is not a LauncherState counts as not moving, so the strip
                // returns to offset 0.
                FocusedToLauncher((newFocus as LauncherState)?.IsMoveMode ?? false, animate);
            }
            else if (newFocus.Type == FocusType.Accelerator)
            {
                FocusedToAccelerator(animate);
            }
            else if (newFocus.Type == FocusType.LauncherMenu)
            {
                FocusedToLauncherMenu();
            }
            else if (newFocus.Type == FocusType.AcceleratorMenu)
            {
                FocusedToAcceleratorMenu();
            }
            else if (newFocus.Type == FocusType.Popup)
            {
                // A popup state without a PopupState object is treated as dimming.
                FocusedToPopup((newFocus as PopupState)?.DimType ?? DimType.Dim);
            }
            else if (newFocus.Type == FocusType.None)
            {
                FocusedToNone();
            }
        }
        #endregion
    }
}
