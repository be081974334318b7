/*
 * Builds and drives the launcher strip: a horizontally scrolling FSLinearView of tiles over a
 * background bar, plus a tooltip bubble and a per-tile popup menu. LauncherViewModel owns the tile
 * data. Its change notices arrive through OnNotify and are copied into the list through
 * LauncherListBridge, and VerifyViews resets the list whenever group or item counts drift apart.
 * Key presses reach OnListKeyEvent only while the list holds focus; they move focus across plain
 * and composite tiles, reorder tiles in move mode, open menus and trigger spoken feedback.
 * ViewController, resolved as a singleton, receives focus, appear and move-mode notices and calls
 * OnFocusTransition to reposition the layers. CreateViews must run before Init, OnShow and the
 * focus handlers, because they all use the views it builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.NUI;
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class LauncherView : FSViewBase, IFocusActor
    {
        /// <summary>
        /// Outcome passed to OnMoveModeFinished, LauncherViewModel.FinishMoving and
        /// ViewController.MoveModeUpdated. Move is sent when a reorder starts, Finish when it is
        /// confirmed by Return or the timeout, and Cancel when Back aborts it. Finish and Cancel
        /// also choose which closing message is spoken.
        /// </summary>
        internal enum MoveMode { Move, Finish, Cancel };

        /// <summary>
        /// Source of tile data, positions, moving state and composite focus. Every (group, item)
        /// index this view passes around points into its data list.
        /// </summary>
        private readonly LauncherViewModel launcherVM = null;

        /// <summary>
        /// Host view given to CreateViews. Background, tooltip and list attach to it, or to the
        /// clipping container in wall mode, and CalculateMenuPosition measures tile positions
        /// relative to it.
        /// </summary>
        private Tizen.NUI.BaseComponents.View parentObj;
        /// <summary>
        /// Adapter between the view model's data list and listView. It is created in Init and
        /// receives every insert, remove, update and reset that OnNotify and ResetViews forward.
        /// </summary>
        private LauncherListBridge dataBridge;
        /// <summary>
        /// The tile list itself. Its CurrentState (Normal, Focused, Moving) and StateMoveEnable
        /// decide what keys, clicks and focus requests do.
        /// </summary>
        private FSLinearView listView;
        /// <summary>
        /// Reports tiles entering or leaving the visible part of the list to TileVisibilityChanged.
        /// It is switched on when the list is shown and off in OnHideAfterAnimation.
        /// </summary>
        private ListVisibilityTracker listVisibilityTracker;

        // analyze the focuseditem position in animation
        private LinearViewPositionChecker linearViewPositionChecker;

        // animation
        private AnimationExtension showMenuAnimation = null;
        private AnimationExtension hideMenuAnimation = null;
        private Tizen.NUI.BaseComponents.View background;
        private EdenImageView bg;
        private EdenImageView bgShadow;
        private LauncherMenu menu;
        /// <summary>
        /// A 240 ms animation that slides the background, list, focused tile and dividers when
        /// focus moves between the launcher and the accelerator. It is reused by FocusedToLauncher
        /// and FocusedToAccelerator after StopAllAnimations clears it.
        /// </summary>
        private AnimationExtension changeFocusViewAnimation;
        /// <summary>
        /// Exists only when THE_WALL_FLAG is set and preview-only style is off. It clips the
        /// background, tooltip and list to a 2320x660 box placed at (0, -490), so parallax motion
        /// draws nothing outside that box.
        /// </summary>
        private Tizen.NUI.BaseComponents.View clippingViewForParallaxMotion = null;
        /// <summary>
        /// Moves ViewController's middle guide line together with the launcher in wall mode. It
        /// runs for 667 ms with the out alpha function.
        /// </summary>
        private AnimationExtension wallGuideLineAnimation;

        /// <summary>
        /// Fades the background from backgroundMinOpacity up to 1 in OnPreResume.
        /// OnHideAfterAnimation cancels it if it is still playing.
        /// </summary>
        private AnimationExtension bgOpacityAnimation = null;

        /// <summary>
        /// Tooltip bubble. The wrapper mirrors it in right-to-left layout, and its inner Value view
        /// carries the scale and opacity that the tooltip animations change.
        /// </summary>
        private ReversableView<EdenImageView> tooltipView;
        private TextLabel tooltipText;
        private AnimationExtension tooltipScaleAnimation;
        private AnimationExtension tooltipOpacityAnimation;

        /// <summary>
        /// Opacity the background starts from when it fades in and returns to when it is hidden, so
        /// the 667 ms fade always runs from 0.05 to 1.
        /// </summary>
        private static readonly float backgroundMinOpacity = 0.05f;
        /// <summary>
        /// Dimming overlay shown over the background while a popup with background dim has focus.
        /// ShowDisabler creates it on first use and HideDisabler disposes it, so a later show
        /// builds a new one.
        /// </summary>
        private View disablerView = null;
        /// <summary>
        /// Waits 100 ms between OnShow and the start of the list's appear animation. Its tick shows
        /// the list and then starts appearAnimationTimer.
        /// </summary>
        private Timer delayAppearAnimationTimer = new Timer(100);
        /// <summary>
        /// Tells ViewController the appear sequence has ended. Static fields are initialised before
        /// any instance, so this starts with AppearAnimationLength (1500 ms); OnShow and the delay
        /// tick set the interval again before each start.
        /// </summary>
        private Timer appearAnimationTimer = new Timer(AppearAnimationLength);
        /// <summary>
        /// When a move was requested with a timeout, ends move mode after 3000 ms.
        /// RestartMoveFinishTimerIfNeeded starts it again on each navigation step.
        /// </summary>
        private Timer moveFinishTimer = new Timer(3000);
        /// <summary>
        /// Long-press window for the Down key. Its tick opens the focused tile's menu only if
        /// DownKeyPressed is still set and the list is in the Focused state.
        /// </summary>
        private Timer longPressTimer = new Timer(1000);
        private static readonly uint AppearAnimationLength = 1500;
        private static readonly uint AppearNoAnimationLength = 100;
        /// <summary>
        /// Time of the last handled Left or Right press, shared by all instances. It is used to
        /// space out rapid presses; 0 means no press has been handled yet.
        /// </summary>
        private static long lastKeyTime = 0;
        private bool DownKeyPressed = false;
        /// <summary>
        /// Set when the delayed appear animation starts and cleared when the list reports
        /// AppearFinished. While it is set, navigation keys stop the animation and OnRemoveItem
        /// does not ask the bridge to refresh the list at once.
        /// </summary>
        private bool isAppearAnimationPlaying = false;

        private bool isDisappearMotionPlaying = false;
        private bool isAppearMotionPlaying = false;
        /// <summary>
        /// True while a parallax appear or disappear motion runs. In wall mode OnListKeyEvent
        /// ignores all keys until ParallaxMotionFinishedHandler clears the matching flag.
        /// </summary>
        internal bool IsMotionPlaying { get { return isDisappearMotionPlaying || isAppearMotionPlaying; } }

        /// <summary>
        /// Set by RequestMove for the current move session. Only when it is true does move mode arm
        /// moveFinishTimer; OnMoveModeFinished clears it.
        /// </summary>
        private bool useMoveTimeout = false;

        /// <summary>
        /// Last focused (group, item, composite sub item) reported to ViewController, used to tell
        /// whether focus moved right or left. Starting at -1 makes the first focus event of any
        /// item count as a move to the right.
        /// </summary>
        private (int, int, int) lastFocus = (-1, -1, -1);
        /// <summary>
        /// Position of the most recently inserted item. StartMoveMode compares it with the moving
        /// position to choose the inserting message, and OnMoveModeFinished resets it to (-1, -1).
        /// </summary>
        private (int, int) insertedPosition = (-1, -1);

        /// <summary>
        /// Tooltip scale while hidden (90 percent). ShowTooltip grows it to SCALE_RATE_NORMAL and
        /// HideTooltip shrinks it back.
        /// </summary>
        private Vector3 SCALE_RATE_TEMP = new Vector3(0.9f, 0.9f, 1);
        private Vector3 SCALE_RATE_NORMAL = new Vector3(1, 1, 1);
        /// <summary>
        /// Offset given to PlayAppearMotion when the launcher is entered with the Down key in wall
        /// mode. DisappearOffset is the matching value for PlayDisappearMotion.
        /// </summary>
        private readonly float AppearOffset = 300.0f;
        private readonly float DisappearOffset = 700.0f;

        //magic key to generate exception
        private Tizen.NUI.Timer magicKeyTimer = null;
        /// <summary>
        /// Index into ExceptionMagicKeyValue of the next key expected in the develop-mode sequence.
        /// 0 means no sequence is in progress; StopExceptionMagicKey and TriggerException set it
        /// back to 0.
        /// </summary>
        private int exceptionMagicKeyCount = 0;
        /// <summary>
        /// Key order that, in develop mode and starting while sub item 0 of a composite tile is
        /// focused, ends in TriggerException logging an exception. Each matching press advances
        /// exceptionMagicKeyCount, and any other key resets it. The sequence must be completed
        /// before the 3000 ms timer started on the first key fires.
        /// </summary>
        private readonly List<string> ExceptionMagicKeyValue = new List<string> { "Up", "Down", "Up", "Up", "Down", "Down", "Left" };

        /// <summary>
        /// Static flag set when Down is pressed in wall mode and cleared at the start of every
        /// key-down. Callers read it through IsLastDownKey and clear it through ResetLastDownKey.
        /// </summary>
        private static bool lastDownKey = false;

        /// <summary>
        /// Wires the four timers. Each tick handler returns false, so the NUI timer stops after
        /// firing once and must be started again for the next use.
        /// </summary>
        public LauncherView(LauncherViewModel vm) : base()
        {
            this.launcherVM = vm;
            appearAnimationTimer.Tick += (object source, Timer.TickEventArgs args) =>
            {
                AppearFinished();
                return false;
            };
            moveFinishTimer.Tick += (object source, Timer.TickEventArgs args) =>
            {
                FSLogger.Debug("Tick in moveFinishTimer");
                FinishMoveMode();
                return false;
            };
            delayAppearAnimationTimer.Tick += (object source, Timer.TickEventArgs args) =>
            {
                FSLogger.Debug("Tick in delayAppearAnimationTimer");
                // Delayed appear steps: show the list, allow selection when focus is lost, mark
                // the list visible for the tracker, and flag the animation as running. Then play
                // the appear animation and arm appearAnimationTimer for the full 1500 ms, so
                // ViewController is told only after the animation has had time to run.
                listView.Show();
                listView.SelectOnFocusLost = true;
                listVisibilityTracker.SetListVisibility(true);
                isAppearAnimationPlaying = true;
                listView.PlayAppearAni();
                appearAnimationTimer.Interval = AppearAnimationLength;
                appearAnimationTimer.Start();

                return false;
            };
            longPressTimer.Tick += (object source, Timer.TickEventArgs args) =>
            {
                FSLogger.Debug("Tick in longPressTimer (Down key)");
                // The menu opens only if the key is still marked pressed and the list is focused.
                // Clearing the flag afterwards keeps a single press from opening the menu twice.
                if (DownKeyPressed == true && listView.CurrentState == LinearView.States.Focused)
                {
                    ShowFocusedItemMenu();
                    DownKeyPressed = false;
                }
                return false;
            };
        }

        /// <summary>
        /// Builds every view except the list's contents: the focus animations, the optional wall
        /// clipping container, the background bar with its images, the tooltip and the position
        /// checker, and finally the list itself. parentObject must be a NUI View; otherwise the
        /// method logs and returns without creating anything.
        /// </summary>
        internal override void CreateViews(object parentObject)
        {
            parentObj = parentObject as Tizen.NUI.BaseComponents.View;
            if (parentObj == null)
            {
                FSLogger.Error("parentObj is null");
                return;
            }

            changeFocusViewAnimation = new AnimationExtension(240);
            changeFocusViewAnimation.Looping = false;
            changeFocusViewAnimation.EndAction = Animation.EndActions.StopFinal;
            changeFocusViewAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;
            // Wall mode means THE_WALL_FLAG without preview-only style. The same condition decides
            // every parent choice below, as well as the teardown in Destroy and the guide-line
            // work in the focus transitions.
            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                wallGuideLineAnimation = new AnimationExtension(667);
                wallGuideLineAnimation.Looping = false;
                wallGuideLineAnimation.EndAction = Animation.EndActions.StopFinal;
                wallGuideLineAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_OUT;

                clippingViewForParallaxMotion = new Tizen.NUI.BaseComponents.View();
                clippingViewForParallaxMotion.Position2D = new Position2D(0, -490);
                clippingViewForParallaxMotion.Size2D = new Size2D(2320, 660);
                clippingViewForParallaxMotion.ClippingMode = Tizen.NUI.ClippingModeType.ClipToBoundingBox;

                parentObj.Add(clippingViewForParallaxMotion);
            }

            // Background bar, 170 high and as wide as the launcher window, anchored to the
            // parent's bottom-left corner. It starts hidden at minimum opacity until OnPreResume
            // shows it.
            background = new Tizen.NUI.BaseComponents.View();
            background.PositionUsesPivotPoint = true;
            background.ParentOrigin = ParentOrigin.BottomLeft;
            background.PivotPoint = PivotPoint.BottomLeft;
            background.Position = new Tizen.NUI.Position(0, 0, 0);
            background.Size2D = new Tizen.NUI.Size2D(GUIDef.WINDOW_WIDTH_LAUNCHER, 170);
            background.Hide();
            background.Opacity = backgroundMinOpacity;
            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                clippingViewForParallaxMotion.Add(background);
            }
            else
            {
                parentObj.Add(background);
            }
            bgOpacityAnimation = new AnimationExtension(667);
            bgOpacityAnimation.EndAction = Animation.EndActions.StopFinal;

            // background
            bg = new EdenImageView(GUIDef.EDEN_LAUNCHER_BG);
            bg.PositionUsesPivotPoint = true;
            bg.PivotPoint = PivotPoint.TopLeft;
            bg.Position = new Tizen.NUI.Position(0, 0, 0);
            bg.Size2D = new Tizen.NUI.Size2D(GUIDef.WINDOW_WIDTH_LAUNCHER, 170);
            // In wall mode the bar image and its shadow are still created but are never attached
            // to the background.
            if (!GUIDef.THE_WALL_FLAG)
            {
                this.background.Add(bg);
            }

            bgShadow = new EdenImageView(GUIDef.EDEN_LAUNCHER_BG_SHADOW);
            bgShadow.PositionUsesPivotPoint = true;
            bgShadow.PivotPoint = PivotPoint.BottomLeft;
            bgShadow.Position = new Tizen.NUI.Position(0, 0, 0);
            bgShadow.Size2D = new Tizen.NUI.Size2D(GUIDef.WINDOW_WIDTH_LAUNCHER, 30);
            if (!GUIDef.THE_WALL_FLAG)
            {
                this.background.Add(bgShadow);
            }

            // The tooltip image is chosen for the reading direction at creation;
            // OnUIDirectionChanged swaps it when the direction changes later.
            if (Tizen.TV.NUI.SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                tooltipView = new ReversableView<EdenImageView>(new EdenImageView(GUIDef.IMG_TOOLTIP_REVERSE));
            }
            else
            {
                tooltipView = new ReversableView<EdenImageView>(new EdenImageView(GUIDef.IMG_TOOLTIP));
            }
            tooltipView.Value.Size2D = new Size2D(900, 190);
            // The 900x190 bubble sits at (60, -190) in its parent. Starting at 90 percent scale
            // and zero opacity keeps it invisible until ShowTooltip animates it in.
            tooltipView.Position2D = new Position2D(60, -190);
            tooltipView.Value.Scale = SCALE_RATE_TEMP;
            tooltipView.Value.Opacity = 0.0f;
            tooltipView.EnableAutoReverse = true;

            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                clippingViewForParallaxMotion.Add(tooltipView.Value);
            }
            else
            {
                parentObj.Add(tooltipView.Value);
            }

            // Created with a nominal 16 ms duration. Each AnimateTo call in ShowTooltip and
            // HideTooltip passes its own start and end times, which set the real length.
            tooltipScaleAnimation = new AnimationExtension(16);
            tooltipScaleAnimation.Looping = false;
            tooltipScaleAnimation.EndAction = Animation.EndActions.StopFinal;
            tooltipScaleAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC_PRINCIPLE;

            tooltipOpacityAnimation = new AnimationExtension(16);
            tooltipOpacityAnimation.Looping = false;
            tooltipOpacityAnimation.EndAction = Animation.EndActions.StopFinal;
            tooltipOpacityAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_ELASTIC_PRINCIPLE;

            // The label lays its text out inside the bubble at (50, 38), multi-line and
            // left-aligned in reading order. ResetViews re-reads its point size after each list
            // reset.
            tooltipText = new TextLabel();
            tooltipText.Size2D = new Size2D(800, 108);
            tooltipText.Position2D = new Position2D(50, 38);
            tooltipText.MultiLine = true;
            tooltipText.FontFamily = "QuavilorOneUI_600";
            tooltipText.PointSize = GUIDef.FONT_SIZE_26;
            tooltipText.TextColor = Tizen.NUI.Color.White;
            tooltipText.HorizontalAlignment = HorizontalAlignment.Begin;
            tooltipText.VerticalAlignment = VerticalAlignment.Center;
            tooltipView.Value.Add(tooltipText);

            linearViewPositionChecker = new LinearViewPositionChecker();

            // These run before CreateLauncherList, so listView is still null and ResetViews is
            // skipped. OnHighContrastChanged still applies the background style; in preview-only
            // style both return at once.
            OnHighContrastChanged();
            OnEnlargeChanged();
            CreateLauncherList();
        }
        /// <summary>
        /// Re-applies sizes from the current GUIDef.WINDOW_WIDTH_LAUNCHER to the background, bar
        /// image, shadow and list, with heights of 170, 170, 30 and 170. It dereferences listView,
        /// so CreateViews must have run first.
        /// </summary>
        public void UpdateSizeOfViews()
        {
            background.Size2D.Dispose();
            background.Size2D = new Tizen.NUI.Size2D(GUIDef.WINDOW_WIDTH_LAUNCHER, 170);
            bg.Size2D.Dispose();
            bg.Size2D = new Tizen.NUI.Size2D(GUIDef.WINDOW_WIDTH_LAUNCHER, 170);
            bgShadow.Size2D.Dispose();
            bgShadow.Size2D = new Tizen.NUI.Size2D(GUIDef.WINDOW_WIDTH_LAUNCHER, 30);
            listView.Size2D.Dispose();
            listView.Size2D = new Tizen.NUI.Size2D(GUIDef.WINDOW_WIDTH_LAUNCHER, 170);
        }

        // called from ViewModel by eventhandler
        internal void RequestMove(Tile tile, bool useTimeout)
        {
            FSLogger.Debug("RequestMove tile = " + tile?.ID);
            // The timeout choice applies only to this move session. RestartMoveFinishTimerIfNeeded
            // reads it, and OnMoveModeFinished resets it.
            useMoveTimeout = useTimeout;
            launcherVM.AddMoveTile(tile);
            // When the app is hidden, the tile stays registered in the view model. OnShow starts
            // move mode later because IsMovingMode is then true.
            if (Singleton.Resolve<ViewController>().IsShown())
            {
                StartMoveMode();
            }
            else
            {
                FSLogger.Debug("App is not shown, don't start move mode now");
            }
        }

        // called from FSViewController, FromMove Timer , FSLinearView (ESC Event)
        internal void FinishMoveMode()
        {
            FSLogger.Debug("FinishMoveMode StateMoveEnable = " + listView.StateMoveEnable.ToString());
            // StateMoveEnable guards against finishing twice. The timer, the list's Escape event
            // and the controller may each call this, and only the first call acts.
            if (listView.StateMoveEnable)
            {
                listView.StateMoveEnable = false;
                var movingPos = launcherVM.GetMovingPosition();
                // If the moving tiles were removed in the meantime, the current list focus is used
                // as the drop position.
                if (movingPos == null)
                {
                    FSLogger.Debug("Moving tiles are all removed!");
                    listView.GetFocusItemIndex(out int group, out int item);
                    movingPos = new ListViewModel.Position(group, item);
                }
                OnMoveModeFinished(movingPos.Group, movingPos.Item, MoveMode.Finish);
            }
        }
        internal void CancelMoveMode()
        {
            FSLogger.Debug("CancelMoveMode StateMoveEnable = " + listView.StateMoveEnable.ToString());
            if (listView.StateMoveEnable)
            {
                // The list restores its own order first. The index focused afterwards is what
                // OnMoveModeFinished passes to the view model together with Cancel.
                listView.CancelMoveMode();
                listView.GetFocusItemIndex(out int group, out int item);
                OnMoveModeFinished(group, item, MoveMode.Cancel);
            }
        }
        /// <summary>
        /// Shared end of finishing and cancelling a move. The view model decides the final focus,
        /// and VerifyViews re-syncs the list, possibly resetting it. Then dimming is lifted, focus
        /// is set with animation, the tile view leaves its move look and ViewController is told.
        /// Finally the timeout and flags are cleared and the result is spoken with the tile's title
        /// appended.
        /// </summary>
        private void OnMoveModeFinished(int groupIndex, int itemIndex, MoveMode moveMode)
        {
            FSLogger.Debug($"LauncherView.OnMoveModeFinished group={groupIndex} item={itemIndex} mode={moveMode}");

            // might not be exactly the same as listView focus, due to CK-22421
            ListViewModel.Position newFocus = launcherVM.FinishMoving(groupIndex, itemIndex, moveMode);
            VerifyViews(); // might be reset here
            listView.UndimListOnHideMenu();
            // Focus is set only after VerifyViews, because a reset drops the list's items together
            // with its focus state.
            SetFocus(newFocus.Group, newFocus.Item, -1, true);
            ContentItemView contentItem = listView.GetLoadedItemView(newFocus.Group, newFocus.Item) as ContentItemView;
            if (contentItem != null)
            {
                contentItem.FinishMove();
            }
            Singleton.Resolve<ViewController>().MoveModeUpdated(moveMode);
            // Stopping the timer here covers every way in, including the timer's own tick.
            moveFinishTimer.Stop();
            useMoveTimeout = false;
            insertedPosition = (-1, -1);

            string text = (moveMode == MoveMode.Finish) ? ResourceTts.Text(ResourceTts.TextType.FinishMove) : ResourceTts.Text(ResourceTts.TextType.FinishMoveCancel);
            var tileView = launcherVM.GetTileViewModel(newFocus.Group, newFocus.Item);
            text += tileView.Tile?.CurrentElement?.Title;
            TtsWrapper.GetInstance().Play(text, TtsWrapper.ContentPosition.Total);
        }
        internal void OnCancelRequestMove()
        {
            FSLogger.Debug("LauncherView.OnCancelRequestMove");
            FinishMoveMode();
        }
        /// <summary>
        /// Needs a moving position from the view model; without one nothing changes. Focus is
        /// placed without animation before StateMoveEnable is set, and SetFocus itself returns
        /// early whenever the list reports the Moving state.
        /// </summary>
        private void StartMoveMode()
        {
            var movingPos = launcherVM.GetMovingPosition();
            if (movingPos == null)
            {
                FSLogger.Debug("Can't start move mode, moving item is empty");
                return;
            }
            FSLogger.Debug($"StartMoveMode at groupIndex={movingPos.Group} itemIndex={movingPos.Item}");
            Singleton.Resolve<ViewController>().MoveModeUpdated(MoveMode.Move);
            SetFocus(movingPos.Group, movingPos.Item, -1, false);
            listView.FocusToSelf();
            listView.StateMoveEnable = true;
            var contentItem = listView.GetLoadedItemView(movingPos.Group, movingPos.Item) as ContentItemView;
            if (contentItem != null)
            {
                contentItem.StartMove();
            }
            RestartMoveFinishTimerIfNeeded();
            var tileView = launcherVM.GetTileViewModel(movingPos.Group, movingPos.Item);
            string title = tileView.Tile?.CurrentElement?.Title;
            string text;
            // Example: after OnInsertItem(0, 4, tile), a move starting at group 0 item 4 is spoken
            // with the inserting message, with the title filled into both placeholders.
            if (insertedPosition.Item1 == movingPos.Group && insertedPosition.Item2 == movingPos.Item)
            { // only in this case, we're inserting a new item
                text = string.Format(ResourceTts.Text(ResourceTts.TextType.StartMoveInserting), title, title);
            }
            else
            { // otherwise, we're just moving an existing one
                text = string.Format(ResourceTts.Text(ResourceTts.TextType.StartMove), title);
            }
            TtsWrapper.GetInstance().Play(text, TtsWrapper.ContentPosition.Total);
        }
        /// <summary>
        /// Arms the auto-finish timer only during a move that was requested with a timeout.
        /// StartMoveMode and MoveFocus call it, so every navigation step starts the timer again.
        /// </summary>
        private void RestartMoveFinishTimerIfNeeded()
        {
            if (IsMovingMode() && useMoveTimeout)
            {
                FSLogger.Debug("Starting moveFinishTimer");
                moveFinishTimer.Start();
            }
        }
        internal bool IsMovingMode()
        {
            return launcherVM.IsMovingMode();
        }

        // called from FSViewController
        internal void Init()
        {
            // Binds the view model's data list to the list through a new bridge. This needs
            // listView, so CreateViews must run first, and it must run before OnNotify or
            // VerifyViews use dataBridge.
            var data = launcherVM.GetDataList();
            dataBridge = new LauncherListBridge(this, Singleton.Resolve<ViewController>().GetTileViewFactory(), data);

            listView.SetBridge(dataBridge);
            FSLogger.Debug("LauncherView OnFinishInitData, SetBridge returned!");
        }

        /* called from ViewController */
        internal List<Tile> GetNeighbourTiles(Tile tile, int sideCount)
        {
            return launcherVM.GetNeighbourTiles(tile, sideCount);
        }

        /**
         * This tries to change focus within launcher to specified focus tile.
         * The specified tile should always be in LauncherViewModel.
         * It might be inside a composite tile view, so we need to handle that too.
         * This may ultimately set focus on LinearView in Launcher, or within some CompositeTileView.
         * This focus change in LinearView will end up in OnLauncherFocusChanged callback (coincidentally).
         */
        internal bool TrySetFocus(Tile focusTile, bool animate)
        {
            // Takes one of two paths. If the tile itself is in the view model, focus moves there
            // without animation, into the composite sub item when the position carries one, and
            // the method returns true. Otherwise the parent position is looked up and focus
            // changes only when it differs or selection is disabled; this path returns false even
            // when it moves focus.
            var pos = launcherVM.GetPosition(focusTile);
            bool didChangeFocus = false;
            if (pos != null)
            {
                FSLogger.Debug($"Group #{pos.Group}, Item #{pos.Item}");
                // focused tile is at top level composite tile view
                SetFocus(pos.Group, pos.Item, (pos as LauncherViewModel.CompositePosition)?.SubItem ?? -1, false);
                didChangeFocus = true;
            }
            else
            {
                FSLogger.Debug("Focus may be in Accelerator, tile ID: " + focusTile.ID);
                pos = launcherVM.FindParentPosition(focusTile);
                if (pos != null)
                {
                    // focused tile is the Accelerator of CompositeTileView
                    listView.GetFocusItemIndex(out int oldGroupIndex, out int oldItemIndex);
                    // Focus must change if the target slot differs. When a composite is loaded at
                    // the current slot, it must also change if the sub item differs, or if the
                    // target position has no sub item. Example: current (0, 2) on sub item 1 and
                    // target (0, 2) on sub item 3 gives true.
                    bool needChangeFocus = (pos.Group != oldGroupIndex || pos.Item != oldItemIndex);
                    var compositeTile = listView.GetLoadedItemView(oldGroupIndex, oldItemIndex) as CompositeTileView;
                    if (compositeTile is CompositeTileView oldCompositeTile)
                    {
                        if (pos is LauncherViewModel.CompositePosition compositePos)
                        {
                            needChangeFocus |= compositePos.SubItem != oldCompositeTile.FocusedSubItem;
                        }
                        else
                        {
                            needChangeFocus = true;
                        }
                    }

                    // Item positions left over from earlier focus animations are reset before any
                    // new focus is applied.
                    linearViewPositionChecker.ResetLinearViewItemPosition(listView);
                    if (needChangeFocus || !listView.StateSelectEnable)
                    {
                        // If the list has focus, it animates the change itself. Without focus,
                        // focus is set under a FocusHolder and the raised position is applied by
                        // hand.
                        if (listView.HasFocus())
                        {
                            SetFocus(pos.Group, pos.Item, (pos as LauncherViewModel.CompositePosition)?.SubItem ?? -1, animate);
                            listView.StateSelectEnable = true;
                        }
                        else
                        {
                            using (new FocusHolder())
                            {
                                // focus change doesn't animate unless the linear view has focus
                                SetFocus(pos.Group, pos.Item, (pos as LauncherViewModel.CompositePosition)?.SubItem ?? -1, animate);
                                var newTileView = listView.GetLoadedItemView(pos.Group, pos.Item) as TileView;
                                if (newTileView == null)
                                {
                                    FSLogger.Exception(new Exception("Should be newTileView, but it is not"));
                                }
                                if (newTileView is CompositeTileView ctv)
                                {
                                    ctv.PlayFocusMoveAnimation(true, false);
                                }
                                else
                                {
                                    // A plain tile is lifted straight to the selected height, the
                                    // same height FocusedToAccelerator gives it.
                                    newTileView.PositionY = GUIDef.LAUNCHER_ITEM_Y_SELECTED;
                                }
                                // linear view item position does change on focus lost
                                linearViewPositionChecker.SetChangedItem(listView, pos.Group, pos.Item, (pos as LauncherViewModel.CompositePosition)?.SubItem ?? -1);
                                listView.StateSelectEnable = true;
                            }
                        }
                    }
                }

            }
            return didChangeFocus;
        }

        /// <summary>
        /// Moves focus one step, passing through the sub items of a composite tile before leaving
        /// it. Running list animations are stopped first, and the move timeout is restarted if it
        /// is armed.
        /// </summary>
        internal void MoveFocus(string direction)
        {
            RestartMoveFinishTimerIfNeeded();

            LinearViewAnimationExtension.StopAllAnimation(listView);
            listView.GetFocusItemIndex(out var focusedGroup, out var focusedItem);
            var currentFocus = listView.GetLoadedItemView(focusedGroup, focusedItem) as CompositeTileView;
            if (currentFocus != null)
            {
                if (IsLeft(direction))
                {
                    // At sub item 0, a backward move leaves the composite and the list takes over.
                    if (currentFocus.FocusedSubItem - 1 < 0)
                    {
                        // if current item is composite item and sub item is first one, move to last linearview item
                        listView.MoveFocus(direction);
                    }
                    else
                    {
                        // Otherwise the view and the view model's focused tile both step back, and
                        // the focus handler runs as it would for a list focus event.
                        currentFocus.FocusedSubItem -= 1;
                        SetFocusedCompositeTile(focusedGroup, focusedItem, currentFocus.FocusedSubItem);
                        ItemFocusInHandler(focusedGroup, focusedItem);
                    }
                }
                else
                {
                    int currentIndex = currentFocus.FocusedSubItem;
                    currentFocus.FocusedSubItem += 1;
                    // If adding one leaves FocusedSubItem unchanged, the last sub item was already
                    // focused and the composite is left. Example: with three sub items focused at
                    // 2, assigning 3 leaves 2, so the list moves on.
                    if (currentFocus.FocusedSubItem == currentIndex)
                    {
                        // if composite item and sub item is last item, move to front linearview item
                        listView.MoveFocus(direction);
                    }
                    else
                    {
                        SetFocusedCompositeTile(focusedGroup, focusedItem, currentFocus.FocusedSubItem);
                        ItemFocusInHandler(focusedGroup, focusedItem);
                    }
                }
            }
            else
            {
                listView.MoveFocus(direction);
                listView.GetFocusItemIndex(out focusedGroup, out focusedItem);
                // After a plain list move, entering a composite picks its edge sub item: the last
                // one when moving backward, the first when moving forward. Example: moving left
                // into a four-tile composite focuses index 3.
                var newFocus = launcherVM.GetTileViewModel(focusedGroup, focusedItem) as CompositeTileViewModel;
                if (newFocus != null)
                {
                    CompositeTileView newFocusView = listView.GetLoadedItemView(focusedGroup, focusedItem) as CompositeTileView;
                    if (newFocusView == null)
                    {
                        FSLogger.Error("should be composite view, but it's not");
                        return;
                    }
                    if (IsLeft(direction))
                    {
                        newFocusView.FocusedSubItem = newFocus.Tiles.Count - 1;
                    }
                    else
                    {
                        newFocusView.FocusedSubItem = 0;

                    }
                    SetFocusedCompositeTile(focusedGroup, focusedItem, newFocusView.FocusedSubItem);
                    ItemFocusInHandler(focusedGroup, focusedItem);
                }
            }
        }

        /// <summary>
        /// Tells whether a key name moves toward lower indexes: Left in left-to-right layout, Right
        /// in right-to-left layout. An unknown direction is logged and treated as left-to-right.
        /// </summary>
        private bool IsLeft(string direction)
        {
            switch (SystemProperty.Instance.UIDirection)
            {
                case UIDirection.LTR: return direction == "Left";
                case UIDirection.RTL: return direction == "Right";
            }
            FSLogger.Error($"unknown ui direction {SystemProperty.Instance.UIDirection}");
            return direction == "Left";
        }

        /// <summary>
        /// True in right-to-left layout, where ItemFocusInHandler mirrors the direction it reports.
        /// An unknown direction counts as left-to-right.
        /// </summary>
        private bool NeedReverseDirection()
        {
            switch (SystemProperty.Instance.UIDirection)
            {
                case UIDirection.LTR: return false;
                case UIDirection.RTL: return true;
            }
            FSLogger.Error($"unknown ui direction {SystemProperty.Instance.UIDirection}");
            return false;
        }

        /// <summary>
        /// Preview-only style never rebuilds. Otherwise, once the list exists, it is reset so its
        /// tiles are recreated under the changed setting.
        /// </summary>
        internal void OnEnlargeChanged()
        {
            // CK-13842: Launcher and all contents should be rendered with focus move animation disable
            // in case of STYLE_ONLY_PREVIEW
            if (GUIDef.STYLE_ONLY_PREVIEW)
            {
                return;
            }
            if (listView != null)
            {
                // NOTE this method tosses both LinearView and its elements
                // cheap fix would be just reset/flush the ListView elements
                ResetViews();
            }
        }

        internal void OnHighContrastChanged()
        {
            // CK-13842: Launcher and all contents should be rendered with focus move animation disable
            // in case of STYLE_ONLY_PREVIEW
            if (GUIDef.STYLE_ONLY_PREVIEW)
            {
                return;
            }
            if (listView != null)
            {
                // NOTE this method tosses both LinearView and its elements
                // cheap fix would be just reset/flush the ListVIew elements
                ResetViews();
            }

            // The background is restyled even before the list exists. Outside wall mode, high
            // contrast gives a plain black bar with both image layers hidden, while normal
            // contrast restores the background image and both layers. In wall mode the background
            // is only cleared.
            background.ClearBackground();
            if (!GUIDef.THE_WALL_FLAG)
            {
                if (GUIDef.HIGHCONTRAST_ON)
                {
                    background.BackgroundColor = Tizen.NUI.Color.Black;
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
        }

        /// <summary>
        /// Tells ViewController that the launcher has finished appearing. appearAnimationTimer
        /// reaches this, and so does OnShow directly in preview-only style.
        /// </summary>
        private void AppearFinished()
        {
            Singleton.Resolve<ViewController>().LauncherAppearFinished();
        }

        /// <summary>
        /// Tears everything down in order: the fade animation, the timers, the develop-mode key
        /// timer, the focus animations, the wall container, the tooltip animations, the menu, the
        /// visibility tracker, and finally the list with its handlers unhooked. Fields set to null
        /// here must not be used afterwards.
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
            StopExceptionMagicKey();

            changeFocusViewAnimation.Clear();
            changeFocusViewAnimation.Dispose();
            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                wallGuideLineAnimation.Clear();
                wallGuideLineAnimation.Dispose();

                // The list is detached from the container before the container is disposed; the
                // list is disposed on its own at the end.
                clippingViewForParallaxMotion.Remove(listView);
                clippingViewForParallaxMotion.Hide();

                parentObj.Remove(clippingViewForParallaxMotion);

                clippingViewForParallaxMotion.Dispose();
                clippingViewForParallaxMotion = null;

            }

            tooltipScaleAnimation.Clear();
            tooltipScaleAnimation.Dispose();
            tooltipScaleAnimation = null;

            tooltipOpacityAnimation.Clear();
            tooltipOpacityAnimation.Dispose();
            tooltipOpacityAnimation = null;

            menu?.Unparent();
            menu?.Dispose();
            menu = null;

            listVisibilityTracker.ItemVisibilityChanged -= this.TileVisibilityChanged;
            listVisibilityTracker.Dispose();
            listVisibilityTracker = null;

            listView.Hide();
            listView.KeyEvent -= OnListKeyEvent;
            listView.LinearViewEvent -= this.OnLinearEvent;
            listView.UIDirectionChangedEvent -= OnUIDirectionChanged;
            listView.Dispose();
            listView = null;
        }

        /// <summary>
        /// Configures and creates the list: paddings and spacing from GUIDef, three items preloaded
        /// on each side, group and item divider images for normal and high contrast, and a fixed
        /// area with 30 spacing. Under TIZEN_LITE_FLAG the scroll, item-position and jump-focus
        /// animations use the lite duration, and the remind interval rises from 5150 to 1000000.
        /// </summary>
        private void CreateLauncherList()
        {
            var attributes = new LinearView.Attributes();
            attributes.ListLeftPadding = GUIDef.LAUNCHER_LEFT_SPACING;
            attributes.ListRightPadding = 70;
            attributes.ItemSpacing = GUIDef.LAUNCHER_ITEM_SPACING;
            attributes.FocusOffset = GUIDef.LAUNCHER_FOCUS_SPACING; // CK-16457 Changing front&rear padding causes moving position of GroupDivider too.
            attributes.GroupSpacing = 60;
            attributes.ItemTopPad = 38;
            attributes.PreloadFrontItemSize = 3;
            attributes.PreloadBackItemSize = 3;
            attributes.ClipOffset = 600;
            attributes.FloatingOffset = 15.0f;
            attributes.ScrollAniDuration = 160;
            attributes.RemindTimerInterval = 5150;
            attributes.GroupDividerURL = GUIDef.EDEN_LAUNCHER_SCROLL_SHADOW;
            attributes.HighContrastGroupDividerURL = GUIDef.THE_WALL_FLAG ? GUIDef.EDEN_LAUNCHER_SCROLL_SHADOW : GUIDef.EDEN_LAUNCHER_SCROLL_SHADOW_HC;
            attributes.GroupDividerSize = new Tizen.NUI.Size(20,
                                                             170,
                                                             0);
            attributes.GroupDividerPosY = 0.0f;
            attributes.HasFixArea = true;
            attributes.FixAreaItemSpace = 30;
            attributes.ItemDividerURL = GUIDef.EDEN_SYSTEM_DIVISION_LINE;
            attributes.HighContrastItemDividerURL = GUIDef.EDEN_SYSTEM_DIVISION_LINE_HC;
            attributes.ItemDividerSize = new Tizen.NUI.Size(2, 170, 0);
            attributes.ItemDividerPosY = -38.0f;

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

            // The list is anchored like the background, bottom-left and 170 high, so both line up
            // and move together. It starts hidden and OnShow reveals it.
            listView = new FSLinearView(attributes);
            listView.Name = "LauncherView.List";
            listView.PositionUsesPivotPoint = true;
            listView.ParentOrigin = ParentOrigin.BottomLeft;
            listView.PivotPoint = PivotPoint.BottomLeft;
            listView.Position = new Tizen.NUI.Position(0, 0, 0);
            listView.Size2D = new Tizen.NUI.Size2D(GUIDef.WINDOW_WIDTH_LAUNCHER, 170);
            listView.Focusable = true;
            listView.SelectOnFocusLost = true;
            if (!GUIDef.TIZEN_LITE_FLAG)
            {
                listView.StateBounceBackEnable = true;
            }


            // The focus handlers control the key subscription. LinearViewEvent carries scroll,
            // focus, appear and move events to OnLinearEvent.
            listView.FocusGained += ListViewOnFocusGained;
            listView.FocusLost += ListViewOnFocusLost;
            listView.LinearViewEvent += OnLinearEvent;
            listView.UIDirectionChangedEvent += OnUIDirectionChanged;

            listView.Hide();
            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                clippingViewForParallaxMotion.Add(listView);
            }
            else
            {
                // NUI doesn't allow to add one child to two different parents,
                // so the listView will be detached from previous parentObj automatically
                parentObj.Add(listView);

            }
            // Raised so it draws above the background and tooltip that were added earlier to the
            // same parent.
            listView.RaiseToTop();

            // The tracker watches this list for the rest of its life. Destroy unhooks the handler
            // and disposes the tracker before the list.
            listVisibilityTracker = new ListVisibilityTracker(listView);
            listVisibilityTracker.ItemVisibilityChanged += this.TileVisibilityChanged;
        }

        /// <summary>
        /// Keeps the tooltip image matched to the parent's reading direction; the wrapper's
        /// auto-reverse takes care of the position.
        /// </summary>
        private void OnUIDirectionChanged(object sender, ControlBase.DirectionChangedEventArgs e)
        {
            if (e.ParentUIDirection == UIDirection.RTL)
            {
                tooltipView.Value.SetImage(GUIDef.IMG_TOOLTIP_REVERSE, null);
            }
            else
            {
                tooltipView.Value.SetImage(GUIDef.IMG_TOOLTIP, null);
            }
        }

        /// <summary>
        /// Without focus the list stops handling keys, and any visible tooltip fades out.
        /// </summary>
        private void ListViewOnFocusLost(object sender, EventArgs eventArgs)
        {
            listView.KeyEvent -= OnListKeyEvent;
            HideTooltip();
        }

        /// <summary>
        /// Removing the handler before adding it keeps exactly one subscription, because removing a
        /// handler that is not attached does nothing in C#. ViewController is then told whether
        /// focus arrived during a move.
        /// </summary>
        private void ListViewOnFocusGained(object o, EventArgs eventArgs)
        {
            FSLogger.Debug("Launcher list gained focus. Subscribe key event");
            // KeyEvent might be inheriting decreased event delegate counts
            // so decrease 1 event handler counter to clarify we have 1 eventhandler
            listView.KeyEvent -= OnListKeyEvent;
            listView.KeyEvent += OnListKeyEvent;
            Singleton.Resolve<ViewController>().OnLauncherFocusGained(IsMovingMode());
        }

        /// <summary>
        /// Requests focus on the list itself, with no index change; used when the window regains
        /// focus.
        /// </summary>
        internal void TrySetFocus()
        {
            // used by ViewController when EdenWindow got focus
            listView.FocusToSelf();
        }

        /// <summary>
        /// Forwards visibility changes to the tile as InvokeShow or InvokeHide. A null tile is
        /// skipped by the null-conditional calls.
        /// </summary>
        private void TileVisibilityChanged(Tile tile, bool tileVisible)
        {
            if (tileVisible)
            {
                FSLogger.Debug("Launcher Tile.Show: " + tile?.ID + " (" + tile?.CurrentElement?.Title + ")");
                tile?.InvokeShow();
            }
            else
            {
                FSLogger.Debug("Launcher Tile.Hide: " + tile?.ID + " (" + tile?.CurrentElement?.Title + ")");
                tile?.InvokeHide();
            }
        }

        #region FSViewBase
        /// <summary>
        /// Applies one view-model change to the list. Item and group events go through the bridge.
        /// DiffFinished closes a batch by checking that the list matches the view model and
        /// refreshing tile visibility. CancelMoveItem ends the move through the finish path, not
        /// the cancel path. Other event types are ignored.
        /// </summary>
        public override void OnNotify(FSViewModelEventArgs args)
        {
            FSLogger.Debug("Launcher Get Notified: " + args.ToString());
            switch (args.Type)
            { // big events that require changing lists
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
                    listVisibilityTracker.NotifyDataChanged();
                    break;
                case FSEventArgs.FSEventType.ViewModelCancelMoveItem:
                    OnCancelRequestMove();
                    break;
            }
        }

        /// <summary>
        /// Prepares the launcher before it is shown: selection is disabled and the bridge is told
        /// the next focus is the first one. These two steps run even in preview-only style; the
        /// background is shown only outside it.
        /// </summary>
        internal void OnPreResume(bool withAni)
        {
            listView.StateSelectEnable = false;
            dataBridge.FirstFocus = true;
            // CK-13842: Launcher and all contents should be rendered with focus move animation disable
            // in case of STYLE_ONLY_PREVIEW
            if (GUIDef.STYLE_ONLY_PREVIEW)
            {
                FSLogger.Debug("Don't show launcher view in the preview only mode.");
                return;
            }

            background.Show();

            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                clippingViewForParallaxMotion.Show();
            }

            // During a move the bar is fully opaque at once. With animation it fades from 0.05 to
            // 1 over 667 ms; without it, it is opaque immediately.
            if (launcherVM.IsMovingMode())
            {
                background.Opacity = 1.0f;
            }
            else if (withAni)
            {
                background.Opacity = backgroundMinOpacity;
                bgOpacityAnimation.Clear();
                bgOpacityAnimation.AnimationToExtension(background, "Opacity", 1, 0, 667, GUIDef.ALPHAFUNCTION_BASIC);
                bgOpacityAnimation.Play();
            }
            else
            {
                background.Opacity = 1.0f;
            }
        }

        /// <summary>
        /// Reveals the list in one of three ways, depending on preview style, move mode, the
        /// animation flag and wall mode. In preview-only style it only reports that the appear has
        /// finished.
        /// </summary>
        internal override void OnShow(bool withAni)
        {
            FSLogger.Debug($"LauncherView.OnShow, withAni = {withAni}");
            FSLogger.CheckTime("LauncherView.OnShow");
            // CK-13842: Launcher and all contents should be rendered with focus move animation disable
            // in case of STYLE_ONLY_PREVIEW
            if (GUIDef.STYLE_ONLY_PREVIEW)
            {
                FSLogger.Debug("Don't show launcher view in the preview only mode.");
                AppearFinished();
                return;
            }

            // Normal animated show: delayAppearAnimationTimer reveals the list 100 ms later, and
            // AppearFinished follows after another 1500 ms.
            if (!launcherVM.IsMovingMode() & withAni)
            {
                delayAppearAnimationTimer.Start();
            }
            else if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                // Wall mode without the delayed animation plays a parallax motion. Entered with
                // the Down key, the list rises from the 300 offset and keys stay blocked until the
                // appear finishes. Otherwise a pending move starts at once, or the motion plays
                // with no offset.
                listView.Show();
                listView.SelectOnFocusLost = true;
                listVisibilityTracker.SetListVisibility(true);

                listView.AppearAnimation = LinearView.AppearAnimationType.Motion;
                if (Singleton.Resolve<ViewController>().CheckSwitchByDownKey())
                {
                    listView.PlayAppearMotion(AppearOffset);
                    isAppearMotionPlaying = true;
                    FSLogger.Debug($"PlayAppearMotion AppearOffset={AppearOffset}");
                }
                else
                {
                    if (launcherVM.IsMovingMode())
                    {
                        StartMoveMode();
                    }
                    else
                    {
                        listView.PlayAppearMotion(0);
                    }
                }
            }
            else
            {
                // Shows without animation or during a move, outside wall mode: the list appears at
                // once, a pending move resumes, and AppearFinished is reported after 100 ms.
                listView.Show();
                listView.SelectOnFocusLost = true;
                listVisibilityTracker.SetListVisibility(true);

                if (launcherVM.IsMovingMode())
                {
                    StartMoveMode();
                }

                appearAnimationTimer.Interval = AppearNoAnimationLength;
                appearAnimationTimer.Start();
            }
        }

        /// <summary>
        /// Only when the list is in Normal state yet holds focus, focus is cleared and handed back
        /// to the list, so its focused state is rebuilt after a reset.
        /// </summary>
        private void RestoreFocusedState()
        {
            if (listView.CurrentState == LinearView.States.Normal && listView.HasFocus())
            {
                FSLogger.Debug("RestoreFocusedState");
                // NOTE resetting LinearView loses its items and focused state
                Tizen.NUI.FocusManager.Instance.ClearFocus();
                Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(listView);
            }
        }

        /// <summary>
        /// Checks the list against the view model and resets the list on any mismatch. Example:
        /// view model groups of 5 and 3 items against bridge counts of 5 and 2 trigger a reset.
        /// Afterwards the focus is moved onto the moving item if needed, and the focused state is
        /// restored.
        /// </summary>
        private void VerifyViews()
        {
            bool isSame = false;
            var mydata = launcherVM.GetDataList();
            if (mydata.Count == dataBridge.GetGroupCount())
            {
                isSame = true;
                for (int i = 0; i < mydata.Count; i++)
                {
                    if (dataBridge.GetItemCount(i) != mydata[i].Count)
                    {
                        isSame = false;
                    }
                }
            }
            if (!isSame)
            {
                FSLogger.Error("Found error in synchronizing viewmodel and view, resetting view, please check the logs");
                ResetViews();
            }
            FSLogger.Debug("Items in launcher: " + TileUtils.Describe(dataBridge.GetObjects()));
            FSLogger.Debug("Items in launcherVM: " + TileUtils.Describe(launcherVM.GetDataList()));

            // During a move, focus is put back on the moving item if a reset or diff moved it
            // elsewhere.
            ListViewModel.Position movingPosition = launcherVM.GetMovingPosition();

            listView.GetFocusItemIndex(out int focusedGroup, out int focusedItem);
            if (movingPosition != null && (movingPosition.Group != focusedGroup || movingPosition.Item != focusedItem))
            {
                SetFocus(movingPosition.Group, movingPosition.Item, -1, false);
            }

            RestoreFocusedState();
        }

        /// <summary>
        /// Stops a running or pending appear so a later OnShow starts from the beginning.
        /// </summary>
        internal override void OnHide()
        {
            FSLogger.Debug("LauncherView.OnHide");

            listView.StopAppearAni();
            delayAppearAnimationTimer.Stop();
            appearAnimationTimer.Stop();
        }

        internal void OnWindowFocused()
        {
            // before OnWindowUnfocused, the focus state was changed to none
            // this results in lastfocus item is being focused
            // listview has been focused, re-change focus of the fixed item to last one.
            listView.SelectOnFocusLost = true;
        }

        /// <summary>
        /// Plays the list's parallax exit from the 700 offset. The flag blocks keys in wall mode
        /// until the list reports AppearFinished with code 2.
        /// </summary>
        internal void HideWithParallaxMotion()
        {
            listView.AppearAnimation = LinearView.AppearAnimationType.Motion;
            listView.PlayDisappearMotion(DisappearOffset);
            isDisappearMotionPlaying = true;
            FSLogger.Debug($"PlayDisappearMotion DisappearOffset={DisappearOffset}");
        }

        internal void OnWindowUnfocused()
        {
            // if current selected item is composite tile view, focus restoring works like a charm
            // but if current selected item is not composite tile view, focused tile view will be changed to last composite tile view.
            // to avoid this behavior
            if (listView.HasFocus())
            {
                // SelectOnFocusLost stays on only when the focused item is a composite tile, so a
                // plain tile keeps its focus when the window comes back.
                listView.GetFocusItemIndex(out int groupIndex, out int itemIndex);
                listView.SelectOnFocusLost = listView.GetLoadedItemView(groupIndex, itemIndex) is CompositeTileView;
            }
        }

        /// <summary>
        /// Final step of hiding: cancel any background fade, reset the opacity to the fade's start
        /// value, then hide the background and list, stop visibility tracking and fade out the
        /// tooltip.
        /// </summary>
        internal void OnHideAfterAnimation()
        {
            FSLogger.Debug("Launcher.OnHideAfterAnimation");

            // CK-13842: Launcher and all contents should be rendered with focus move animation disable
            // in case of STYLE_ONLY_PREVIEW
            if (GUIDef.STYLE_ONLY_PREVIEW)
            {
                FSLogger.Debug("Don't need for launcher view in the preview only mode.");
                return;
            }

            if (bgOpacityAnimation.State == Animation.States.Playing)
            {
                bgOpacityAnimation.Stop(Animation.EndActions.Cancel);
            }
            background.Opacity = backgroundMinOpacity;
            background.Hide();

            listView.Hide();
            listVisibilityTracker.SetListVisibility(false);
            HideTooltip();

        }

        /// <summary>
        /// Returns the tile under focus, or the focused sub tile of a composite. It returns null
        /// for an empty launcher and for a composite whose focused sub tile cannot be found.
        /// </summary>
        internal override Tile GetFocusedTile()
        {
            listView.GetFocusItemIndex(out int groupIndex, out int itemIndex);
            // Focus at (0, 0) together with a total of 0 tiles is treated as an empty launcher.
            if (groupIndex == 0 && itemIndex == 0 && launcherVM.GetTotalCount() == 0)
            {
                FSLogger.Error("Trying to get focused tile for empty launcher");
                return null;
            }
            var tileView = launcherVM.GetTileViewModel(groupIndex, itemIndex);
            if (tileView.Type == "CompositeTileView")
            {
                FSLogger.Debug($"[{groupIndex}:{itemIndex}] is composite tile");
                CompositeTileViewModel compositeTile = tileView as CompositeTileViewModel;
                if (compositeTile == null)
                {
                    FSLogger.Error("launcher focused tile is not composite tile");
                    return null;
                }
                FSLogger.Debug("focused tile is " + (compositeTile.FocusedTile?.Type ?? "null"));
                if (compositeTile.FocusedTile == null)
                {
                    // If the view model has no focused sub tile yet, it is taken from the loaded
                    // view's FocusedSubItem when that index is in range, and stored back. Example:
                    // FocusedSubItem 2 in a five-tile composite makes Tiles[2] the focused tile.
                    var compositeItemView = listView.GetLoadedItemView(groupIndex, itemIndex) as CompositeTileView;
                    if (compositeItemView != null && compositeItemView.FocusedSubItem >= 0 && compositeItemView.FocusedSubItem < compositeTile.Tiles.Count)
                    {
                        compositeTile.FocusedTile = compositeTile.Tiles[compositeItemView.FocusedSubItem];
                        tileView = compositeTile.FocusedTile;
                    }
                    else
                    {
                        FSLogger.Error("composite tile doesn't have focused tile");
                        return null;
                    }
                }
                tileView = compositeTile.FocusedTile;
            }
            return tileView?.Tile;
        }

        /// <summary>
        /// Central focus setter. It is ignored while the list is in the Moving state. A
        /// subItemIndex of -1 targets the item itself; any other value goes through the composite
        /// path.
        /// </summary>
        private void SetFocus(int groupIndex, int itemIndex, int subItemIndex, bool animate)
        {
            if (listView.CurrentState == LinearView.States.Moving)
            {
                return;
            }
            /* 
             * NOTE using this method as SetKeyFocus because SetProperty can't be used on unrealized LinearView
             * NOTE we don't track LinearView current position information here, because the information can be broken after add/remove item.
             * NOTE Use LinearViewPositionChecker instead.
             */
            if (subItemIndex != -1)
            {
                ChangeFocusInCompositeTileView(groupIndex, itemIndex, subItemIndex, animate);
                return;
            }
            listView.ForceSetFocusTo(groupIndex, itemIndex, animate);
        }

        /// <summary>
        /// Requires a loaded composite view at the slot; otherwise it logs and changes nothing. The
        /// sub item is stored in both the view and the view model and reported through the focus
        /// handler before the list focus moves to the slot.
        /// </summary>
        private void ChangeFocusInCompositeTileView(int groupIndex, int itemIndex, int subItemIndex, bool animate)
        {
            var compositeTile = listView.GetLoadedItemView(groupIndex, itemIndex) as CompositeTileView;
            if (compositeTile == null)
            {
                FSLogger.Debug($"this item[{groupIndex}:{itemIndex}] is not composite item");
                return;
            }
            if (subItemIndex != -1)
            {
                compositeTile.FocusedSubItem = subItemIndex;
                SetFocusedCompositeTile(groupIndex, itemIndex, subItemIndex);
                ItemFocusInHandler(groupIndex, itemIndex);
                listView.ForceSetFocusTo(groupIndex, itemIndex, animate);
            }
        }

        /// <summary>
        /// Stores Tiles[subItem] as the composite's focused tile when the slot holds a composite
        /// and the index is in range. Example: two sub tiles and subItem 2 fail and return false.
        /// </summary>
        private bool SetFocusedCompositeTile(int group, int item, int subItem)
        {
            FSLogger.Debug($"Set focused composite tile [{group}:{item}:{subItem}]");
            var extTileView = launcherVM.GetTileViewModel(group, item);
            if (extTileView is CompositeTileViewModel compositeTile && subItem >= 0 && subItem < compositeTile.Tiles.Count)
            {
                compositeTile.FocusedTile = compositeTile.Tiles[subItem];
                FSLogger.Debug("Set focused composite tile sucessfully");
                return true;
            }
            else
            {
                FSLogger.Error($"Set focused composite tile [{group}:{item}:{subItem}] failed");
                return false;
            }
        }

        /// <summary>
        /// The list's AppearFinished event carries a motion code in its first parameter: 1 ends a
        /// parallax appear, 2 ends a disappear, and anything else is a plain appear animation. The
        /// matching playing flag is cleared only after ViewController has been told.
        /// </summary>
        private void ParallaxMotionFinishedHandler(int parallaxMotionFinishedArgs)
        {

            if (parallaxMotionFinishedArgs == 1)
            {
                FSLogger.Debug("Parallax Appear Finished");
                Singleton.Resolve<ViewController>().ParallaxMotionFinished(ViewController.ParallaxMotionFinishedArgs.Appear);

                isAppearMotionPlaying = false;
            }
            else if (parallaxMotionFinishedArgs == 2)
            {
                FSLogger.Debug("Parallax Disappear Finished");
                Singleton.Resolve<ViewController>().ParallaxMotionFinished(ViewController.ParallaxMotionFinishedArgs.Disappear);

                isDisappearMotionPlaying = false;
            }
            else
            {
                FSLogger.Debug("Regacy Appear");
            }
        }

        /// <summary>
        /// param[0] and param[1] hold the group and item index for most events. For AppearFinished,
        /// param[0] carries the motion code instead; for ItemMoved, param[2] holds the item's new
        /// index.
        /// </summary>
        private void OnLinearEvent(object sender, LinearView.ListEventArgs e)
        {
            using (new CheckTime("CT:OnLinearEvent:" + e.EventType))
            {
                var groupIndex = e.param[0];
                var itemIndex = e.param[1];

                FSLogger.Debug($"[EventType] : {e.EventType} [State] : {listView.CurrentState}, group={groupIndex} item={itemIndex}");
                switch (e.EventType)
                {
                    case LinearView.ListEventType.ScrollEnd:
                        // After a scroll during a move, the list re-dims around the moving item's
                        // slot.
                        if (listView.StateMoveEnable)
                        {
                            listView.DimListOnMove(e.param[0], e.param[1]);
                        }
                        return;

                    case LinearView.ListEventType.ItemFocusInStart:
                        // we can still get stale item focused event if we just removed a focused item
                        // ignore them, because can get click on composite item with index -1
                        ItemFocusInHandler(groupIndex, itemIndex);
                        return;

                    case LinearView.ListEventType.AppearFinished:
                        // Ends the key-blocking appear window for both the normal animation and
                        // the parallax motions.
                        isAppearAnimationPlaying = false;

                        int parallaxMotionFinishedArgs = groupIndex;
                        ParallaxMotionFinishedHandler(parallaxMotionFinishedArgs);

                        break;

                    case LinearView.ListEventType.ItemMoved:
                        int movedItem = e.param[2];
                        FSLogger.Debug($"movedItem={movedItem}");
                        var movedTile = launcherVM.GetTileViewModel(groupIndex, movedItem);
                        string movedTileTitle = movedTile.Tile?.CurrentElement?.Title;
                        // The move direction comes from the old and new index. Example: item 3
                        // moved to 4 is Right, item 4 moved to 3 is Left.
                        string direction = itemIndex < movedItem ? "Right" : "Left";
                        // The edge message is spoken when the next slot is fixed, lies at or past
                        // the item count, or lies below 0. Otherwise the spoken text names the
                        // tiles now on either side.
                        if (!(IsNextItemFixed(groupIndex, movedItem, direction) == false && launcherVM.GetNextItemIndex(movedItem, direction) < listView.GetItemCount(groupIndex))
                            || launcherVM.GetNextItemIndex(movedItem, direction) < 0 // index out of range case
                            )
                        {
                            string text = string.Format(ResourceTts.Text(direction == "Left" ? ResourceTts.TextType.HitEdgeLeft : ResourceTts.TextType.HitEdgeRight), movedTileTitle);
                            TtsWrapper.GetInstance().Play(text, TtsWrapper.ContentPosition.Total);
                        }
                        else
                        {
                            Tile leftneighbour = launcherVM.GetNextTile(groupIndex, movedItem, "Left");
                            string lefttileTitle = leftneighbour?.CurrentElement?.Title;
                            Tile rightneighbour = launcherVM.GetNextTile(groupIndex, movedItem, "Right");
                            string righttileTitle = rightneighbour?.CurrentElement?.Title;
                            string text = string.Format(ResourceTts.Text(ResourceTts.TextType.MovedBetween), movedTileTitle, lefttileTitle, righttileTitle);
                            TtsWrapper.GetInstance().Play(text, TtsWrapper.ContentPosition.Total);
                        }
                        break;
                }
                FSLogger.Debug($"Not Enter Condition : Focused ");
            }
        }

        /* called by LinearViewItemFocused delegate */
        private void ItemFocusInHandler(int groupIndex, int itemIndex)
        {
            // Reports a focus change to ViewController and updates the tooltip. It returns without
            // reporting for stale indexes, while the launcher focus blocker is active, or for a
            // composite with no focused sub tile or no loaded view.
            var compositeVM = launcherVM.GetDataList();
            // on LinearView reset with less items, we get focus event with the previous indexes
            if (groupIndex < 0 || itemIndex < 0 || groupIndex >= compositeVM.Count || itemIndex >= compositeVM[groupIndex].Count)
            {
                FSLogger.Error("Ignore focus event, index outside of allowed bounds");
                return;
            }

            // While the blocker is active, focus events are dropped entirely, and lastFocus keeps
            // its old value.
            if (FocusBlocker.IsActive(FocusBlocker.BlockType.Launcher))
            {
                return;
            }

            var tileView = launcherVM.GetTileViewModel(groupIndex, itemIndex);

            Tile tile = null;
            int compositeFocusedIndex;
            if (tileView.Type != "CompositeTileView")
            {
                tile = tileView.Tile;
                compositeFocusedIndex = -1;
            }
            else
            {
                var focusedTileView = (tileView as CompositeTileViewModel)?.FocusedTile;
                var compositeTile = listView.GetLoadedItemView(groupIndex, itemIndex) as CompositeTileView;
                if (focusedTileView == null || compositeTile == null)
                {
                    FSLogger.Error($"Shouldn't happen. tile is {tileView}. composite view focused sub item is {compositeTile?.FocusedSubItem}");
                    return;
                }
                tile = focusedTileView.Tile;
                compositeFocusedIndex = compositeTile.FocusedSubItem;
            }

            ViewController.FocusMoveDirection direction;
            // The order compares group, then item, then sub item. Example: last (0, 3, -1) and new
            // (0, 5, -1) gives Right; last (0, 3, 2) and new (0, 3, 1) gives Left.
            if (groupIndex > lastFocus.Item1 || (groupIndex == lastFocus.Item1 && itemIndex > lastFocus.Item2) ||
                (groupIndex == lastFocus.Item1 && itemIndex == lastFocus.Item2 && compositeFocusedIndex > lastFocus.Item3))
            {
                direction = ViewController.FocusMoveDirection.Right;
            }
            else
            {
                direction = ViewController.FocusMoveDirection.Left;
            }
            if (NeedReverseDirection())
            {
                // In right-to-left layout the reported direction is mirrored by mapping the enum's
                // integer value v to 1 - v.
                direction = (ViewController.FocusMoveDirection)(1 - (int)direction);
            }
            lastFocus = (groupIndex, itemIndex, compositeFocusedIndex);
            Singleton.Resolve<ViewController>().LauncherFocusChange(tile, direction);

            // A tile with a non-blank tooltip message shows the bubble; any other tile hides it.
            string tooltipMsg = tile.CurrentElement?.TooltipMsg;
            if (!string.IsNullOrWhiteSpace(tooltipMsg))
            {
                FSLogger.Debug("tooltip_msg : " + tooltipMsg);
                ShowTooltip(tooltipMsg);
            }
            else
            {
                HideTooltip();
            }
        }

        /// <summary>
        /// If TrySetFocus reports no change, the list is at least given focus so keys keep working.
        /// </summary>
        internal void OnItemGainedFocus(Tile tile)
        {
            if (TrySetFocus(tile, true) == false)
            {
                listView.FocusToSelf();
            }
        }

        /// <summary>
        /// Handles one navigation step. During a move while the app is shown, the moving tile is
        /// shifted first, blocked by fixed neighbours and by the list's ends, with spoken feedback.
        /// Then focus follows the direction in every case.
        /// </summary>
        private void LauncherNavigation(string direction)
        {
            FSLogger.Debug("LauncherNavigation " + direction);
            if (IsMovingMode() && Singleton.Resolve<ViewController>()?.IsShown() == true)
            {
                ListViewModel.Position movingPosition = launcherVM.GetMovingPosition();
                if (movingPosition == null)
                {
                    FSLogger.Error("moving position is null");
                    return;
                }
                var movingItem = launcherVM.GetTileViewModel(movingPosition.Group, movingPosition.Item);
                string movingtileTitle = movingItem.Tile?.CurrentElement?.Title;
                // A fixed neighbour stops the move entirely, and focus does not move either.
                if (IsNextItemFixed(movingPosition.Group, movingPosition.Item, direction))
                {
                    FSLogger.Debug("Next item is fixed, don't move");
                    string text = string.Format(ResourceTts.Text(direction == "Left" ? ResourceTts.TextType.HitEdgeLeft : ResourceTts.TextType.HitEdgeRight), movingtileTitle);
                    TtsWrapper.GetInstance().Play(text, TtsWrapper.ContentPosition.Total);
                    return;
                }

                // Example: moving item 5 of a seven-item group gives 6 to the right and 4 to the
                // left. A result of -1 or 7 only speaks the edge message.
                int nextIndex = launcherVM.GetNextItemIndex(movingPosition.Item, direction);
                FSLogger.Debug($"nextIndex = {nextIndex}");
                if (nextIndex < 0)
                {
                    string text = string.Format(ResourceTts.Text(ResourceTts.TextType.HitEdgeLeft), movingtileTitle);
                    TtsWrapper.GetInstance().Play(text, TtsWrapper.ContentPosition.Total);
                }
                if (nextIndex >= listView.GetItemCount(movingPosition.Group))
                {
                    string text = string.Format(ResourceTts.Text(ResourceTts.TextType.HitEdgeRight), movingtileTitle);
                    TtsWrapper.GetInstance().Play(text, TtsWrapper.ContentPosition.Total);
                }

                // The view model is updated first, and the list's opacity then follows the new
                // slot.
                if (nextIndex >= 0 && nextIndex < listView.GetItemCount(movingPosition.Group))
                {
                    launcherVM.ItemMoved(movingPosition.Group, movingPosition.Item, nextIndex);
                    listView.UpdateItemOpacityOnMove(movingPosition.Group, movingPosition.Item, nextIndex);
                }
            }
            MoveFocus(direction);
        }

        /// <summary>
        /// True only when the neighbour in that direction exists and its current element is marked
        /// FixedPosition.
        /// </summary>
        internal bool IsNextItemFixed(int groupIndex, int itemIndex, string direction)
        {
            Tile neighbourTile = launcherVM.GetNextTile(groupIndex, itemIndex, direction);
            return neighbourTile?.CurrentElement?.FixedPosition == true;
        }

        internal void ResetLastDownKey()
        {
            lastDownKey = false;
        }

        internal bool IsLastDownKey()
        {
            return lastDownKey;
        }

        /// <summary>
        /// Begins the develop-mode sequence only while sub item 0 of a composite is focused. The
        /// count then moves to 1 and a 3000 ms timer is started, reusing the existing timer if
        /// there is one; on any other focus the count stays 0.
        /// </summary>
        private void StartExceptionMagicKey()
        {
            FSLogger.Debug("StartExceptionMagicKey");

            listView.GetFocusItemIndex(out int groupIndex, out int itemIndex);
            var item = listView.GetLoadedItemView(groupIndex, itemIndex) as CompositeTileView;
            var subItemIndex = item?.FocusedSubItem ?? -1;

            if (subItemIndex == 0)
            {
                if (magicKeyTimer == null)
                {
                    magicKeyTimer = new Tizen.NUI.Timer(3000);
                    magicKeyTimer.Tick += (object source, Tizen.NUI.Timer.TickEventArgs e) =>
                    {
                        StopExceptionMagicKey();
                        return false;
                    };
                }

                exceptionMagicKeyCount = 1;
                FSLogger.Debug("Set exceptionMagicKeyCount == 1, Start Timer");
                magicKeyTimer.Start();
            }
            else
            {
                exceptionMagicKeyCount = 0;
            }
        }

        /// <summary>
        /// Resets the sequence and disposes its timer, so the next start creates a fresh one.
        /// </summary>
        private void StopExceptionMagicKey()
        {
            FSLogger.Debug("StopExceptionMagicKey");
            exceptionMagicKeyCount = 0;
            if (magicKeyTimer != null)
            {
                FSLogger.Debug("Set exceptionMagicKeyCount == 1, Stop Timer");
                magicKeyTimer.Stop();
                magicKeyTimer.Dispose();
                magicKeyTimer = null;
            }
        }

        /// <summary>
        /// Last step of the sequence. The exception is logged only if sub item 0 of a composite is
        /// still focused; the count is reset either way.
        /// </summary>
        private void TriggerException()
        {
            exceptionMagicKeyCount = 0;

            listView.GetFocusItemIndex(out int groupIndex, out int itemIndex);
            var item = listView.GetLoadedItemView(groupIndex, itemIndex) as CompositeTileView;
            var subItemIndex = item?.FocusedSubItem ?? -1;
            FSLogger.Debug($"groupIndex : {groupIndex} itemIndex : {itemIndex} subItemIndex : {subItemIndex}");

            if (subItemIndex == 0)
            {
                FSLogger.Exception(new Exception("Forced TriggerException !!!"));
            }
        }

        /// <summary>
        /// Handles key-down events while the list has focus. It returns false for every key except
        /// Back during a move, which leaves the event free to propagate.
        /// </summary>
        private bool OnListKeyEvent(object source, View.KeyEventArgs e)
        {
            // Keys are dropped while a parallax motion plays in wall mode.
            if (IsMotionPlaying && GUIDef.THE_WALL_FLAG)
            {
                return false;
            }

            if (e?.Key?.State == Key.StateType.Down)
            {
                FSLogger.Debug($"LauncherView.OnLinearViewKeyEvent [KeyCode] : {e.Key.KeyCode} [KeyPressedName] : {e.Key.KeyPressedName} [KeyState] : {e.Key.State} [KeyTime] : {e.Key.Time}");

                using (var checkTime = new CheckTime("CT:OnKeyEvent:" + e.Key.State + "/" + e.Key.KeyPressedName))
                {
                    RemoteUtil.SetLastInputRemoteType(e.Key.DeviceName);
                    // Any key-down clears the wall Down flag; only a Down press sets it again
                    // below.
                    lastDownKey = false;

                    switch (e.Key.KeyPressedName)
                    {
                        // Voice commands read the action and step count from vconf. The by-N
                        // actions call LauncherNavigation step times, so a step of 0 or less moves
                        // nothing.
                        case "XF86VoiceControl":
                            int step = 0;
                            string action = Vconf.GetString(GUIDef.VOICE_CONTROL_ACTION);
                            Vconf.GetInt(GUIDef.VOICE_CONTROL_NUMBER, out step);
                            FSLogger.Debug("action=" + action + ", step=" + step);
                            if (isAppearAnimationPlaying)
                            {
                                listView.StopAppearAni();
                            }

                            switch (action)
                            {
                                case GUIDef.VOICE_CONTROL_MOVE_LEFT_BY_N:
                                    for (int s = 0; s < step; s++)
                                    {
                                        LauncherNavigation("Left");
                                    }
                                    break;
                                case GUIDef.VOICE_CONTROL_MOVE_RIGHT_BY_N:
                                    for (int s = 0; s < step; s++)
                                    {
                                        LauncherNavigation("Right");
                                    }
                                    break;
                                case GUIDef.VOICE_CONTROL_PREVIOUS:
                                    LauncherNavigation("Left");
                                    break;
                                case GUIDef.VOICE_CONTROL_NEXT:
                                    LauncherNavigation("Right");
                                    break;
                            }
                            break;
                        case "Left":
                        case "Right":
                            FSLogger.CheckTime("LauncherView OnKeyEvent Press " + e.Key.KeyPressedName);
                            if (isAppearAnimationPlaying)
                            {
                                listView.StopAppearAni();
                            }
                            // CK-22198 LinearView::ScrollEnd during RemoveFromParent of the LinearView causes invalid memory access and crash.
                            // flush signals if there are any left on linear view items focused signal event handler.
                            checkTime.Check();
                            LauncherNavigation(e.Key.KeyPressedName);
                            // flush signals if there are any left on linear view items focused signal event handler.
                            checkTime.Check();
                            // Rapid Left and Right presses are spaced out: the elapsed value
                            // divided by 1000 is treated as milliseconds. Example: an elapsed
                            // 40000 sleeps 100 - 40 = 60 ms, while 100000 or more does not sleep.
                            if (lastKeyTime > 0)
                            {
                                var ncTime = FSLogger.CurrentTime() - lastKeyTime;
                                if (ncTime < 100000)
                                {
                                    System.Threading.Thread.Sleep((int)(100 - (ncTime / 1000)));
                                }
                            }
                            lastKeyTime = FSLogger.CurrentTime();
                            FSLogger.CheckTime("LauncherView OnKeyEvent Press END" + e.Key.KeyPressedName);
                            break;
                        // Up sends focus to the accelerator, but only while the list is in its
                        // Focused state.
                        case "Up":
                            if (listView.CurrentState == LinearView.States.Focused)
                            {
                                Singleton.Resolve<ViewController>().FocusToAccelerator(true);
                            }
                            break;
                        // In wall mode Down only records the press for the controller. Otherwise
                        // it opens the focused tile's menu when the list is Focused.
                        case "Down":
                            if (GUIDef.THE_WALL_FLAG)
                            {
                                lastDownKey = true;
                            }
                            else
                            {
                                if (listView.CurrentState == LinearView.States.Focused)
                                {
                                    ShowFocusedItemMenu();
                                }
                            }
                            break;
                        // ViewController is told of the selection before OnItemClick, which either
                        // launches the item or, during a move, finishes the move.
                        case "Return":
                            FSLogger.Debug("LauncherView.OnKeyEvent Press Return");
                            Singleton.Resolve<ViewController>().OnFocusedItemSelected();
                            OnItemClick();
                            break;
                        // Back during a move cancels it and consumes the key; in any other state
                        // Back is left to propagate.
                        case "XF86Back":
                            if (listView.CurrentState == LinearView.States.Moving)
                            {
                                CancelMoveMode();
                                return true;
                            }
                            break;
                        // Requests focus on the first item and its first sub item, with animation.
                        case "XF86ListHome":
                            // CK-11136 Support XF86ListHome key for moving to the focused first tile on Launcher List
                            FSLogger.Debug("received XF86ListHome");
                            SetFocus(0, 0, 0, true);
                            break;
                    }

                    // In develop mode each key also drives the sequence. Traced: Up starts it at
                    // 1; then Down 2, Up 3, Up 4, Down 5, Down 6, and Left at 6 triggers. Any
                    // wrong key resets the count to 0.
                    if (FSSystemProperty.IsDevelopMode)
                    { //Generate XXX exception
                        switch (e.Key.KeyPressedName)
                        {
                            case "Left":
                                // Left is expected only at the final position; anywhere else it
                                // ends the sequence.
                                if (ExceptionMagicKeyValue[exceptionMagicKeyCount] == "Left")
                                {
                                    TriggerException();
                                }
                                else
                                {
                                    StopExceptionMagicKey();
                                }

                                break;
                            case "Up":
                                // Up at position 0 starts a sequence through
                                // StartExceptionMagicKey; an Up at a later expected position
                                // advances it.
                                if (ExceptionMagicKeyValue[exceptionMagicKeyCount] == "Up")
                                {
                                    if (exceptionMagicKeyCount == 0)
                                    {
                                        StartExceptionMagicKey();
                                    }
                                    else
                                    {
                                        exceptionMagicKeyCount += 1;
                                    }
                                }
                                else
                                {
                                    StopExceptionMagicKey();
                                }

                                break;
                            case "Down":
                                if (ExceptionMagicKeyValue[exceptionMagicKeyCount] == "Down")
                                {
                                    exceptionMagicKeyCount += 1;
                                }
                                else
                                {
                                    StopExceptionMagicKey();
                                }

                                break;
                            default:
                                StopExceptionMagicKey();
                                break;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Shows a 20 percent black overlay filling the background bar. It is created once and
        /// raised above later children such as the menu.
        /// </summary>
        internal void ShowDisabler()
        {
            if (disablerView == null)
            {
                disablerView = new View();
                disablerView.BackgroundColor = new Tizen.NUI.Color(0f, 0f, 0f, 0.2f);
                disablerView.WidthResizePolicy = ResizePolicyType.FillToParent;
                disablerView.HeightResizePolicy = ResizePolicyType.FillToParent;
                background.Add(disablerView);
            }
            disablerView.RaiseToTop();
            disablerView.Show();
        }

        /// <summary>
        /// Removes and disposes the overlay, so it costs nothing while hidden.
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
        /**
         * Try to show menu for currently focused tile.
         * This is preferrable to call than ShowMenu because this checks the state of launcher first
         */
        internal bool ShowFocusedItemMenu()
        {
            // Opens the menu of whichever item the list currently reports as focused; returns
            // whether a menu was shown.
            listView.GetFocusItemIndex(out int groupIndex, out int itemIndex);
            return ShowMenu(groupIndex, itemIndex);
        }

        /// <summary>
        /// Menu anchor: horizontal centre of the tile measured relative to parentObj, at a fixed Y
        /// of 176. Example: a tile at X 400 and 300 wide gives (550, 176).
        /// </summary>
        private Position2D CalculateMenuPosition(int groupIndex, int itemIndex)
        {
            var view = listView.GetLoadedItemView(groupIndex, itemIndex) as TileView;
            FSLogger.Debug($"LauncherView.CalculateMenuPositionX group index = {groupIndex}, item index = {itemIndex} class = {view?.GetTypeName() ?? "NULL"}");
            if (view == null)
            {
                FSLogger.Exception(new Exception($"Can not get item view from LinearView with group index = {groupIndex} and item index = {itemIndex}!"));
            }

            using (Position2D viewAbsolutePos = ViewExtension.GetRelativePosition(view, parentObj))
            {
                return new Position2D((int)(viewAbsolutePos.X + view.Size2D.Width / 2f),
                                      176);
            }
        }

        /// <summary>
        /// Opens the menu for the given slot. It returns false if the element has no menu items.
        /// Otherwise it disposes any previous menu, positions the new one at the tile, and gives it
        /// focus.
        /// </summary>
        private bool ShowMenu(int groupIndex, int itemIndex)
        {
            FSLogger.Debug("Enter");
            var tileViewModel = dataBridge.GetDataItem(groupIndex, itemIndex);
            List<MenuItemData> menuData = tileViewModel?.CurrentElement?.MenuData;
            if (menuData == null || menuData.Count <= 0)
            {
                return false;
            }
            if (this.menu != null)
            {
                this.menu.Unparent();
                this.menu.Dispose();
                this.menu = null;
            }
            var pos = CalculateMenuPosition(groupIndex, itemIndex);
            menu = new LauncherMenu(menuData, ContentItemView.GetMenuWidth());
            background.Add(menu);
            menu.Position2D = pos;
            // Returning from the menu restores the previous focus through ViewController's focus
            // stack.
            menu.MenuReturned = () => Singleton.Resolve<ViewController>().PopFocus();
            menu.Destroyed = this.MenuOnDestroyed;
            menu.TrySetFocus();
            menu.ShowMenu();
            Singleton.Resolve<ViewController>().OnLauncherMenuFocusGained(tileViewModel.Tile);

            return true;
        }

        // when menu is destroyed by itself, not diposing explicitly e.g user quitting by buttonpress
        private void MenuOnDestroyed()
        {
        }

        /// <summary>
        /// With indexes of -1, dims the whole list without keeping any item highlighted; otherwise
        /// it keeps the given item bright. Undimming is skipped during a move, so the dimming
        /// applied by DimListOnMove stays.
        /// </summary>
        internal void Dim(bool bDim, int groupIndex = -1, int itemIndex = -1)
        {
            if (bDim)
            {
                if (groupIndex == -1 || itemIndex == -1)
                {
                    listView.DimListOnShowMenu(false, 0, 0);
                }
                else
                {
                    listView.DimListOnShowMenu(true, groupIndex, itemIndex);
                }
            }
            else if (!IsMovingMode())
            {
                listView.UndimListOnHideMenu();
            }
        }


        /// <summary>
        /// The click launches the focused item, passing the composite sub item or -1, only when the
        /// list is Focused and no move is active. In the Moving state the click completes the move.
        /// </summary>
        private void OnItemClick()
        {
            using (new CheckDeadlock("OnItemClick", "OnItemClick"))
            {
                FSLogger.Debug("LauncherView.OnItemClick CurrentState = " + listView.CurrentState);
                if (listView.CurrentState == LinearView.States.Focused
                    && !launcherVM.IsMovingMode())
                {
                    if (!launcherVM.IsMovingMode())
                    {
                        listView.GetFocusItemIndex(out int groupIndex, out int itemIndex);
                        var item = listView.GetLoadedItemView(groupIndex, itemIndex) as CompositeTileView;
                        launcherVM.OnItemClick(groupIndex, itemIndex, item?.FocusedSubItem ?? -1);
                    }
                }
                else if (listView.CurrentState == LinearView.States.Moving)
                {
                    FinishMoveMode();
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from the view model while keeping focus as close as possible to where
        /// it was. Any active move is finished first. The old focus is clamped into the new data,
        /// and the composite sub item is kept only if it still fits.
        /// </summary>
        private void ResetViews()
        {
            FSLogger.Debug("ResetViews");
            if (listView.StateMoveEnable)
            {
                FinishMoveMode();
            }
            listView.GetFocusItemIndex(out int prevFocusGroup, out int prevFocusItem);
            FSLogger.Debug($"Previously focused to g={prevFocusGroup} i={prevFocusItem}");
            var item = listView.GetLoadedItemView(prevFocusGroup, prevFocusItem) as CompositeTileView;
            var oldFocusedItemIndex = item?.FocusedSubItem ?? -1;

            // data is automagically shared by reference
            var newData = launcherVM.GetDataList();
            FSLogger.Debug("Resetting with " + TileUtils.Describe(newData));
            dataBridge.Reset(newData, null);
            // Example: focus at group 2 with two groups left becomes group 1, and item 5 in a
            // three-item group becomes item 2.
            if (prevFocusGroup >= newData.Count)
            {
                prevFocusGroup = newData.Count - 1;
            }
            if (prevFocusGroup >= 0 && prevFocusItem >= newData[prevFocusGroup].Count)
            {
                prevFocusItem = newData[prevFocusGroup].Count - 1;
            }
            var newMemberExtTileView = (prevFocusGroup >= 0 && prevFocusItem >= 0) ? newData[prevFocusGroup][prevFocusItem] as CompositeTileViewModel : null;
            // The old sub item is dropped if the new slot is not a composite or has too few tiles.
            // Example: sub item 3 with three tiles becomes -1.
            if (newMemberExtTileView == null || newMemberExtTileView.Tiles.Count <= oldFocusedItemIndex)
            {
                oldFocusedItemIndex = -1;
            }
            /* Stupid hack here to fix global focused tile visibility,
             * just forcesetkeyfocus the newly found previous key focus to current key */
            if (prevFocusGroup >= 0 && prevFocusItem >= 0)
            {
                FSLogger.Debug($"Setting focus to g={prevFocusGroup} i={prevFocusItem}");
                using (new FocusHolder())
                {
                    SetFocus(prevFocusGroup, prevFocusItem, oldFocusedItemIndex, false);
                }
            }
            // The tooltip's point size is applied again from GUIDef after each reset.
            tooltipText.PointSize = GUIDef.FONT_SIZE_26;
        }

        /// <summary>
        /// Inserts a new group into the list through the bridge; focus is left as it is.
        /// </summary>
        private void OnInsertGroup(int groupIndex, TileViewModel tile)
        {
            FSLogger.Debug($"OnUpdateGroup groupIndex={groupIndex} tile={tile}");
            dataBridge.InsertGroup(groupIndex, tile);
        }

        /// <summary>
        /// After a group disappears, ViewController is told again which tile now holds focus.
        /// </summary>
        private void OnRemoveGroup(int groupIndex)
        {
            dataBridge.RemoveGroup(groupIndex);
            SetCurrentFocus();
        }

        /// <summary>
        /// Replaces a group's contents through the bridge without touching focus.
        /// </summary>
        private void OnUpdateGroup(int groupIndex, TileViewModel tile)
        {
            FSLogger.Debug($"OnUpdateGroup groupIndex={groupIndex} tile={tile}");
            dataBridge.UpdateGroup(groupIndex, tile);
        }

        /// <summary>
        /// For a composite, the incoming view model inherits the loaded view's focused sub item
        /// before the bridge updates it, so focus inside the composite survives the update. It
        /// returns early if the slot is not a loaded composite or the index does not fit the new
        /// tiles.
        /// </summary>
        private void OnUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            FSLogger.Debug($"OnUpdateItem groupIndex={groupIndex} itemIndex={itemIndex} tile={tile}");
            if (tile.Type == "CompositeTileView")
            {
                CompositeTileView compositeView = listView.GetLoadedItemView(groupIndex, itemIndex) as CompositeTileView;
                if (compositeView == null)
                {
                    FSLogger.Error($"[{groupIndex}:{itemIndex}] is not composite item");
                    return;
                }
                if (compositeView.FocusedSubItem != -1)
                {
                    CompositeTileViewModel compositeTile = tile as CompositeTileViewModel;
                    if (compositeTile is null || compositeView.FocusedSubItem < 0 || compositeView.FocusedSubItem >= compositeTile.Tiles.Count)
                    {
                        FSLogger.Error($"fail to set index [{compositeView.FocusedSubItem}] as the focused tile of [{groupIndex}:{itemIndex}]");
                        return;
                    }
                    compositeTile.FocusedTile = compositeTile.Tiles[compositeView.FocusedSubItem];
                }
            }
            // NOTE whenever a child view does InvokeUpdate we'll get it here
            // i.e no need for OnItemUpdated delegate on TileList viewmodels
            dataBridge.Update(groupIndex, itemIndex, tile, true);
        }

        /// <summary>
        /// Removes the item from the list and from the position checker. The list refreshes at once
        /// only when it is visible and not in its appear animation. An open launcher menu is moved
        /// to the new focused tile; otherwise ViewController is told the current focus.
        /// </summary>
        private void OnRemoveItem(int groupIndex, int itemIndex)
        {
            FSLogger.Debug($"OnRemoveItem groupIndex={groupIndex} itemIndex={itemIndex}");
            bool showListNow = (isAppearAnimationPlaying == false && listView.Visibility == true);
            dataBridge.Remove(itemIndex, groupIndex, showListNow);
            linearViewPositionChecker.RemoveLinearViewItem(groupIndex, itemIndex);
            if (Singleton.Resolve<ViewController>().GetFocusViewType().Type == FocusType.LauncherMenu)
            {
                if (menu != null && menu.FlagShow)
                {
                    listView.GetFocusItemIndex(out int focusedGroup, out int focusedItem);
                    using (var position = CalculateMenuPosition(focusedGroup, focusedItem))
                    {
                        menu.PositionX = position.X;
                    }
                }
            }
            else
            {
                SetCurrentFocus();
            }
        }

        /// <summary>
        /// Records the slot so that a move starting there is announced as an insertion. The item is
        /// added to the list and the position checker, and an open menu follows the focused tile.
        /// </summary>
        private void OnInsertItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            FSLogger.Debug($"OnInsertItem groupIndex={groupIndex} itemIndex={itemIndex} tile={tile}");
            insertedPosition = (groupIndex, itemIndex);
            dataBridge.InsertItem(groupIndex, itemIndex, tile);
            linearViewPositionChecker.InsertLinearViewItem(groupIndex, itemIndex);
            if (menu != null && menu.FlagShow)
            {
                listView.GetFocusItemIndex(out int focusedGroup, out int focusedItem);
                using (var position = CalculateMenuPosition(focusedGroup, focusedItem))
                {
                    menu.PositionX = position.X;
                }
            }
        }

        /// <summary>
        /// Reports the current focus to ViewController with no direction. This is used after
        /// removals, where the focused tile may have changed without a key press.
        /// </summary>
        private void SetCurrentFocus()
        {
            var focusedTile = GetFocusedTile();
            FSLogger.Debug("SetCurrentFocus " + focusedTile?.ID);
            // if still exists, just blink the eye of animation
            if (focusedTile != null)
            {
                Singleton.Resolve<ViewController>().LauncherFocusChange(focusedTile, ViewController.FocusMoveDirection.None);
            }
        }

        /// <summary>
        /// True only if the tile has a direct position in the view model and the list reports that
        /// slot on screen. Tiles found only inside a composite return false.
        /// </summary>
        internal bool IsOnScreen(Tile tile)
        {
            var pos = launcherVM.GetPosition(tile);

            bool result = pos != null && listView.IsOnScreen(pos.Group, pos.Item);
            FSLogger.Debug($"LauncherView.IsOnScreen {tile?.ID} = {result}");
            return result;
        }

        /// <summary>
        /// Stops and clears every animation this view owns, including the focused composite's focus
        /// move animation. Each is left at its final values.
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
            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                wallGuideLineAnimation?.Stop(Animation.EndActions.StopFinal);
                wallGuideLineAnimation?.Clear();
            }
            listView.GetFocusItemIndex(out int groupIndex, out int itemIndex);
            var item = listView.GetLoadedItemView(groupIndex, itemIndex) as CompositeTileView;
            item?.StopFocusMoveAnimation();
            tooltipScaleAnimation?.Stop(Animation.EndActions.StopFinal);
            tooltipScaleAnimation?.Clear();
            tooltipOpacityAnimation?.Stop(Animation.EndActions.StopFinal);
            tooltipOpacityAnimation?.Clear();
        }

        /// <summary>
        /// Brings the launcher into focus. Background, list, focused tile, guide line and dividers
        /// move to their normal positions, animated or set directly, and the moveState flag selects
        /// the variant for move mode. The position checker is then updated and reset.
        /// </summary>
        private void FocusedToLauncher(bool moveState, bool animate)
        {
            FSLogger.Debug($"Focus to launcher animate={animate}");
            StopAllAnimations();

            // find some focusable view
            var groupDivider = listView.GetGroupDivider(0);
            listView.GetFocusItemIndex(out int focusedGroup, out int focusedItem);
            var focusedView = listView.GetLoadedItemView(focusedGroup, focusedItem) as TileView;
            int oldFocusedCompositeItem = -1;
            if (animate)
            {
                changeFocusViewAnimation.AnimateTo(background, "PositionY", GUIDef.LAUNCHER_BG_Y_NORMAL(moveState));
                changeFocusViewAnimation.AnimateTo(listView, "PositionY", GUIDef.LAUNCHER_ITEM_Y_NORMAL(moveState));

                if (focusedView is AmbientLauncherView)
                {
                    changeFocusViewAnimation.AnimateTo(focusedView, "PositionY", -(GUIDef.LAUNCHER_ITEM_Y_FOCUS_OFFSET * 2) - (GUIDef.LAUNCHER_ITEM_Y_SELECTED - GUIDef.LAUNCHER_ITEM_Y_UNFOCUSED));
                }
                else if (focusedView is CompositeTileView compositeView)
                {
                    compositeView.PlayFocusMoveAnimation(false, animate);
                    oldFocusedCompositeItem = compositeView.FocusedSubItem;
                }
                else
                {
                    changeFocusViewAnimation.AnimateTo(focusedView, "PositionY", GUIDef.LAUNCHER_ITEM_Y_FOCUSED);
                }
                if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
                {
                    wallGuideLineAnimation.AnimateTo(Singleton.Resolve<ViewController>().horizontalGuideLineMiddle, "PositionY", GUIDef.WALL_GUIDELINE_POSY_NORMAL);
                }
                // it is null for AmbientLauncherView
                if (groupDivider != null)
                {
                    changeFocusViewAnimation.AnimateTo(groupDivider, "PositionY", 0);
                }
                // Only dividers of group 0 are repositioned, both here and in
                // FocusedToAccelerator.
                for (int i = 0; i < listView.GetItemCount(0); i++)
                {
                    var itemDivider = listView.GetItemDivider(0, i);
                    if (itemDivider != null)
                    {
                        changeFocusViewAnimation.AnimateTo(itemDivider, "PositionY", GUIDef.LAUNCHER_ITEM_Y_UNFOCUSED + GUIDef.LAUNCHER_ITEM_DIVIDER_Y_SPACING);
                    }
                }
                changeFocusViewAnimation.Play();
                if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
                {
                    wallGuideLineAnimation.Play();
                }
            }
            else
            {
                background.PositionY = GUIDef.LAUNCHER_BG_Y_NORMAL(moveState);
                listView.PositionY = GUIDef.LAUNCHER_ITEM_Y_NORMAL(moveState);

                if (focusedView is CompositeTileView compositeView)
                {
                    compositeView.PlayFocusMoveAnimation(false, animate);
                    oldFocusedCompositeItem = compositeView.FocusedSubItem;
                }
                else
                {
                    focusedView.PositionY = GUIDef.LAUNCHER_ITEM_Y_FOCUSED;
                }
                if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
                {
                    Singleton.Resolve<ViewController>().horizontalGuideLineMiddle.PositionY = GUIDef.WALL_GUIDELINE_POSY_NORMAL;
                }
                // it is null for AmbientLauncherView
                if (groupDivider != null)
                {
                    groupDivider.PositionY = GUIDef.LINEARVIEW_GROUP_DIVIDER_POSY_NORMAL;
                }
                for (int i = 0; i < listView.GetItemCount(0); i++)
                {
                    var itemDivider = listView.GetItemDivider(0, i);
                    if (itemDivider != null)
                    {
                        itemDivider.PositionY = GUIDef.LAUNCHER_ITEM_Y_UNFOCUSED + GUIDef.LAUNCHER_ITEM_DIVIDER_Y_SPACING;
                    }
                }
            }
            // The composite's previous sub item is handed to the checker before the reset, or -1
            // for a plain tile.
            linearViewPositionChecker.CheckUpdateFlag(focusedGroup, focusedItem, oldFocusedCompositeItem);
            linearViewPositionChecker.ResetLinearViewItemPosition(listView);
        }

        /// <summary>
        /// Mirror of FocusedToLauncher for focus moving up to the accelerator. The launcher drops
        /// to its unfocused position while the focused tile stays raised at the selected height,
        /// and the checker records the changed item instead of resetting.
        /// </summary>
        private void FocusedToAccelerator(bool animate)
        {
            FSLogger.Debug($"Focus to accelerator animate={animate}");
            StopAllAnimations();

            // find some focusable view
            var groupDivider = listView.GetGroupDivider(0);
            listView.GetFocusItemIndex(out int focusedGroup, out int focusedItem);
            var focusedView = listView.GetLoadedItemView(focusedGroup, focusedItem) as TileView;
            int oldFocusedCompositeItem = -1;
            if (animate)
            {
                changeFocusViewAnimation.AnimateTo(background, "PositionY", GUIDef.LAUNCHER_BG_Y_UNFOCUSED);
                changeFocusViewAnimation.AnimateTo(listView, "PositionY", GUIDef.LAUNCHER_ITEM_Y_UNFOCUSED);
                if (focusedView is AmbientLauncherView)
                {
                    changeFocusViewAnimation.AnimateTo(focusedView, "PositionY", -(GUIDef.LAUNCHER_ITEM_Y_FOCUS_OFFSET));
                }
                else if (focusedView is CompositeTileView compositeView)
                {
                    compositeView.PlayFocusMoveAnimation(true, animate);
                    oldFocusedCompositeItem = compositeView.FocusedSubItem;
                }
                else
                {
                    changeFocusViewAnimation.AnimateTo(focusedView, "PositionY", GUIDef.LAUNCHER_ITEM_Y_SELECTED);
                }
                if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
                {
                    wallGuideLineAnimation.AnimateTo(Singleton.Resolve<ViewController>().horizontalGuideLineMiddle, "PositionY", GUIDef.WALL_GUIDELINE_POSY_UNFOCUSED + GUIDef.LAUNCHER_ITEM_Y_SELECTED - GUIDef.LAUNCHER_ITEM_Y_UNFOCUSED);
                }
                // it is null for AmbientLauncherView
                if (groupDivider != null)
                {
                    // Group divider height depends on the platform: 2 under TIZEN_LITE_FLAG, 22
                    // otherwise.
                    changeFocusViewAnimation.AnimateTo(groupDivider, "PositionY", GUIDef.TIZEN_LITE_FLAG ? 2 : 22);
                }
                for (int i = 0; i < listView.GetItemCount(0); i++)
                {
                    var itemDivider = listView.GetItemDivider(0, i);
                    if (itemDivider != null)
                    {
                        changeFocusViewAnimation.AnimateTo(itemDivider, "PositionY", GUIDef.LAUNCHER_ITEM_Y_UNFOCUSED + GUIDef.LAUNCHER_ITEM_Y_SELECTED - GUIDef.LAUNCHER_ITEM_Y_UNFOCUSED - 2);
                    }
                }
                changeFocusViewAnimation.Play();
                if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
                {
                    wallGuideLineAnimation.Play();
                }
            }
            else
            {
                background.PositionY = GUIDef.LAUNCHER_BG_Y_UNFOCUSED;
                listView.PositionY = GUIDef.LAUNCHER_ITEM_Y_UNFOCUSED;
                if (focusedView is CompositeTileView compositeView)
                {
                    compositeView.PlayFocusMoveAnimation(true, animate);
                    oldFocusedCompositeItem = compositeView.FocusedSubItem;
                }
                else
                {
                    focusedView.PositionY = GUIDef.LAUNCHER_ITEM_Y_SELECTED;
                }
                if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
                {
                    Singleton.Resolve<ViewController>().horizontalGuideLineMiddle.PositionY = GUIDef.WALL_GUIDELINE_POSY_UNFOCUSED + GUIDef.LAUNCHER_ITEM_Y_SELECTED - GUIDef.LAUNCHER_ITEM_Y_UNFOCUSED;
                }
                // it is null for AmbientLauncherView
                if (groupDivider != null)
                {
                    groupDivider.PositionY = GUIDef.TIZEN_LITE_FLAG ? 2 : 22;
                }
                for (int i = 0; i < listView.GetItemCount(0); i++)
                {
                    var itemDivider = listView.GetItemDivider(0, i);
                    if (itemDivider != null)
                    {
                        itemDivider.PositionY = GUIDef.LAUNCHER_ITEM_Y_UNFOCUSED + GUIDef.LAUNCHER_ITEM_Y_SELECTED - GUIDef.LAUNCHER_ITEM_Y_UNFOCUSED - 2;
                    }
                }
            }
            linearViewPositionChecker.SetChangedItem(listView, focusedGroup, focusedItem, oldFocusedCompositeItem);
        }

        private void FocusedFromMenu()
        {
            Dim(false);
        }

        /// <summary>
        /// Lifts the launcher to make room for its menu. Any focus slide is finished first, and the
        /// menu animation is created once and reused.
        /// </summary>
        private void FocusedToLauncherMenu()
        {
            if (changeFocusViewAnimation.State == Animation.States.Playing)
            {
                changeFocusViewAnimation.Stop(Animation.EndActions.StopFinal);
            }
            if (showMenuAnimation == null)
            {
                showMenuAnimation = new AnimationExtension(16);
                showMenuAnimation.Looping = false;
                showMenuAnimation.EndAction = Animation.EndActions.StopFinal;
                showMenuAnimation.Duration = 750;
                showMenuAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;
            }

            // The background slides to -175 between 250 and 750 ms. The list is set to -175 at
            // once, while its items follow through the helper animation with steps 33 ms apart.
            showMenuAnimation.AnimationToExtension(background, "PositionY", -175, 250, 750);
            listView.PositionY = -175; // force position
            listView.GetFocusItemIndex(out int focusedGroup, out int focusedItem);
            LinearViewAnimationParams animationParams = new LinearViewAnimationParams();
            animationParams.PositionY = -175;
            animationParams.StartTime = 250;
            animationParams.EndTime = 750;
            animationParams.Interval = 33;
            LinearViewAnimationExtension.LauncherListPositionYAnimation(listView, focusedGroup, focusedItem, animationParams);
            showMenuAnimation.Play();
        }

        private void FocusedToAcceleratorMenu()
        {
            Dim(true);
        }

        /// <summary>
        /// Only popups that dim the background show the overlay; other dim types leave the launcher
        /// as it is.
        /// </summary>
        private void FocusedToPopup(DimType dimType)
        {
            if (dimType == DimType.Bg)
            {
                ShowDisabler();
            }
        }

        private void FocusedFromPopup()
        {
            HideDisabler();
        }

        private void FocusedToNone()
        {
            StopAllAnimations();
        }

        /// <summary>
        /// Runs the effects of leaving the old state first: undim after a menu, remove the overlay
        /// after a popup. Then it applies the new state. The menu is always told, so an open menu
        /// can react to every transition.
        /// </summary>
        public void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            menu?.OnFocusTransition(oldFocus, newFocus, animate);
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
                // A launcher state that is not a LauncherState counts as not in move mode.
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
                FocusedToPopup((newFocus as PopupState)?.DimType ?? DimType.Bg);
            }
            else if (newFocus.Type == FocusType.None)
            {
                FocusedToNone();
            }
        }

        /// <summary>
        /// Removing before adding keeps the handler attached exactly once, whatever the previous
        /// subscription state.
        /// </summary>
        internal void SubscribeKeyEvent()
        {
            FSLogger.Debug("LauncherView SubscribeKeyEvent");
            listView.KeyEvent -= OnListKeyEvent;
            listView.KeyEvent += OnListKeyEvent;
        }

        internal void UnSubscribeKeyEvent()
        {
            FSLogger.Debug("LauncherView UnSubscribeKeyEvent");
            listView.KeyEvent -= OnListKeyEvent;
        }

        /// <summary>
        /// Sets the text, then restarts both animations from the current values: scale to full size
        /// in 600 ms with an elastic curve, and opacity to 1 in 250 ms.
        /// </summary>
        private void ShowTooltip(string tooltipMsg)
        {
            tooltipText.Text = tooltipMsg;
            tooltipScaleAnimation.Clear();
            tooltipOpacityAnimation.Clear();
            tooltipScaleAnimation.AnimateTo(tooltipView.Value, "Scale", SCALE_RATE_NORMAL, 0, 600, GUIDef.ALPHAFUNCTION_ELASTIC_PRINCIPLE);
            tooltipOpacityAnimation.AnimateTo(tooltipView.Value, "Opacity", 1, 0, 250, GUIDef.ALPHAFUNCTION_BASIC_PRINCIPLE);
            tooltipScaleAnimation.Play();
            tooltipOpacityAnimation.Play();
        }

        /// <summary>
        /// Fades only a visible bubble: scale back to 90 percent and opacity to 0, both over 1000
        /// ms.
        /// </summary>
        private void HideTooltip()
        {
            if (tooltipView.Value.Visibility)
            {
                tooltipScaleAnimation.Clear();
                tooltipOpacityAnimation.Clear();
                tooltipScaleAnimation.AnimateTo(tooltipView.Value, "Scale", SCALE_RATE_TEMP, 0, 1000, GUIDef.ALPHAFUNCTION_OUT);
                tooltipOpacityAnimation.AnimateTo(tooltipView.Value, "Opacity", 0, 0, 1000, GUIDef.ALPHAFUNCTION_OUT);
                tooltipScaleAnimation.Play();
                tooltipOpacityAnimation.Play();
            }
        }
        #endregion
    }
}
