/*
 * Shows one page of accelerator tiles as a horizontal focusable list that an AcceleratorBridge
 * fills from an AcceleratorPageViewModel. The page observes the view model and turns its
 * notifications into bridge insert, update, remove and reset calls. CreateViews must succeed
 * before anything else, because it builds the animations, the bridge and the list under the parent
 * view, and most methods dereference them; Destroy tears them down. While the list holds focus,
 * key presses become focus moves, menu display, item selection or a hand-off to the launcher
 * through the ViewController singleton. SwapIn and SwapOut fade and slide the list, start the
 * deferred-load and focus-reset timers, and drive the visibility tracker that tells tiles when
 * they are shown or hidden.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.NUI;
using Tizen.TV.System;
using Tizen.TV.System.Framework;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using View = Tizen.NUI.BaseComponents.View;
using Key = Tizen.NUI.Key;
using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;
using Vconf = Tizen.TV.System.Vconf;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class AcceleratorPageView : FSViewBase
    {
        /// <summary>
        /// Chooses how SwapIn reveals the list. None sets opacity at once; Normal fades and slides
        /// with timings 75 and 575; Delay uses timings 400 and 1500 with its own curve. SwapOut
        /// treats Normal and Delay alike.
        /// </summary>
        public enum ShowAnimationMode
        {
            Normal,
            Delay,
            None
        }

        /// <summary>
        /// Height of the list in pixels; its width is the full window width.
        /// </summary>
        private static readonly int PageHeight = 320;

        private readonly string tag;
        private AcceleratorView acceleratorView;

        private View parentView;
        private FSLinearView linearView;
        private AcceleratorBridge bridge;
        public AcceleratorView.CreateMenuDelegate CreateMenu { private get; set; }
        /// <summary>
        /// Set by SwapIn and cleared by SwapOut; IsVisible also requires the parent accelerator
        /// view to be visible.
        /// </summary>
        private bool visible = false;
        /// <summary>
        /// Last visibility value pushed to the tracker and bridge, so NotifyVisibilityChange acts
        /// only when the value flips.
        /// </summary>
        private bool lastPageOnScreenVisible = false;
        private readonly LoggingPerfStopwatch onShowPerfStopwatch = null;
        /// <summary>
        /// One-shot deferred load: SwapIn starts it only when the view model has unloaded items,
        /// and SwapOut stops it.
        /// </summary>
        private Timer onShowTimer = new Timer(100); //VALUE_TIMER_FOR_LOAD_VIEW
        /// <summary>
        /// Started by SwapOut. If SwapIn comes before it fires, SwapIn stops it and resets focus at
        /// once; OnHideAfterAnimation does the same.
        /// </summary>
        private Timer resetFocusTimer = new Timer(667);
        /// <summary>
        /// Started by TrySetFocus(Tile) after focus is cleared. While it runs, TrySetFocus(bool)
        /// and OnFocused return early so they do not fight the pending refocus.
        /// </summary>
        private Timer refocusTimer = new Timer(90);
        private ListVisibilityTracker listVisibilityTracker;

        private Animation titleSwapInAni;
        private Animation titleSwapOutAni;

        /// <summary>
        /// Together with the next field, this debounces Return. A press is accepted only if the
        /// time since the last accepted press is at least the time the last accepted press took to
        /// handle. Example: handling took 300 ms, so a press 200 ms later is skipped and one 350 ms
        /// later is accepted.
        /// </summary>
        private long lastTimeStampOfSelectKey = 0;
        private long lastGapTimeOfSelectKey = 0;

        private AnimationExtension linearViewAnimation;
        private AcceleratorPageViewModel vm;
        private Recycler<AcceleratorBridge.AcceleratorType, TileView> viewRecycler;


        /// <summary>
        /// Registers this page as an observer of the view model so OnNotify receives its changes.
        /// Each timer handler returns false, so every Start produces a single tick.
        /// </summary>
        public AcceleratorPageView(AcceleratorView acceleratorView, AcceleratorPageViewModel vm)
        {
            this.tag = $"AcceleratorPageView[{vm.Serial}]";
            this.acceleratorView = acceleratorView;
            this.vm = vm;
            this.vm.AddObserver(this);

            // Turns on creation animation before AcceleratorShown, so items the view model loads
            // in response animate in. The DiffFinished notification turns it off again.
            onShowTimer.Tick += (object source, Timer.TickEventArgs args) =>
            {
                bridge.AnimateCreate = true;
                onShowPerfStopwatch?.Start();
                vm.AcceleratorShown();
                onShowPerfStopwatch?.StopAndPrintLast();

                return false;
            };

            resetFocusTimer.Tick += (object source, Timer.TickEventArgs args) =>
            {
                ResetFocus();
                return false;
            };

            refocusTimer.Tick += (object source, Timer.TickEventArgs args) =>
            {
                // Restores focus to the list only if nothing else took focus during the 90 ms
                // after TrySetFocus cleared it.
                if (FocusManager.Instance.GetCurrentFocusView() == null)
                {
                    FocusManager.Instance.SetCurrentFocusView(linearView);
                }
                return false;
            };
        }

        /// <summary>
        /// Must be called before CreateViews, which hands the recycler to the bridge.
        /// OnEnlargeChanged and OnHighContrastChanged also clear it.
        /// </summary>
        public void SetViewRecycler(Recycler<AcceleratorBridge.AcceleratorType, TileView> recycler)
        {
            viewRecycler = recycler;
        }

        /// <summary>
        /// Needs bridge and parentView already set, so CreateViews calls it only after both exist.
        /// </summary>
        private void CreateLinearView()
        {
            var attr = new LinearView.Attributes()
            {
                ListLeftPadding = 40,
                ListRightPadding = 40,
                ItemSpacing = 2,
                GroupSpacing = 40,
                ItemTopPad = 70,
                PreloadFrontItemSize = GUIDef.PREVIEW_ITEM_CACHE_SIZE,
                PreloadBackItemSize = GUIDef.PREVIEW_ITEM_CACHE_SIZE,
                RemindTimerInterval = 5150,
                ScrollAniDuration = 160,
                ClipOffset = 50, //BOUNDING_OFFSET for itemCanvas

                GroupDividerURL = GUIDef.IMG_GROUP_DIVIDER,
                HighContrastGroupDividerURL = GUIDef.IMG_GROUP_DIVIDER_HC,
                GroupDividerSize = new Size(2, 310, 0),
                GroupDividerPosY = 50, //GROUP_TITLE_H

                ItemDividerURL = GUIDef.IMG_ITEM_DIVIDER,
                HighContrastItemDividerURL = GUIDef.IMG_ITEM_DIVIDER_HC,
                ItemDividerSize = new Size(2, 230, 0),

                LeftArrowURL = GUIDef.IMG_LEFT_ARROW,
                RightArrowURL = GUIDef.IMG_RIGHT_ARROW,
            };
            
            // Lite mode shortens the scroll, item-position and jump-focus animations to a shared
            // duration. It also raises the remind timer interval from 5150 to 1000000.
            if (GUIDef.TIZEN_LITE_FLAG)
            {
                attr.ScrollAniDuration = GUIDef.TIZEN_LITE_ANIMATION_DURATION;
                attr.ItemPosXAniDuration = GUIDef.TIZEN_LITE_ANIMATION_DURATION;
                attr.JumpFocusAniDuration = GUIDef.TIZEN_LITE_ANIMATION_DURATION;
                attr.RemindTimerInterval = 1000000;
            }

            // Places item dividers relative to the top pad. With the default pad of 70 this gives
            // 50 - 70 + 40 = 20.
            attr.ItemDividerPosY = 50 - attr.ItemTopPad + 40;

            linearView = new FSLinearView(attr);
            linearView.Name = $"{tag}.List";
            linearView.PositionUsesPivotPoint = true;
            linearView.PivotPoint = PivotPoint.TopLeft;
            linearView.Position = new Position(0, 0, 0);
            linearView.Size2D = new Size2D(GUIDef.WINDOW_WIDTH, PageHeight);
            linearView.Focusable = true;
            linearView.FocusRangeWidth = 40;

            if (!GUIDef.TIZEN_LITE_FLAG)
            {
                //bounce element if move focus when there is no other focusable element
                linearView.StateBounceBackEnable = true;
            }

            // Key events are hooked only while the list holds focus: focus gained subscribes
            // OnKeyEvent and focus lost unsubscribes it.
            linearView.FocusGained += LinearViewOnFocusGained;
            linearView.FocusLost += LinearViewOnFocusLost;
            linearView.LinearViewEvent += OnLinearEvent;
            // Starts fully transparent; the list stays invisible until SwapIn raises the opacity.
            linearView.Opacity = 0;
            linearView.SetBridge(bridge);

            parentView.Add(linearView);

            // The tracker reports each tile's on-screen change to TileVisibilityChanged.
            // SetListVisibility and NotifyDataChanged feed it page visibility and data changes.
            listVisibilityTracker = new ListVisibilityTracker(linearView);
            listVisibilityTracker.ItemVisibilityChanged += TileVisibilityChanged;
        }

        private void LinearViewOnFocusLost(object sender, EventArgs eventArgs)
        {
            // Marks the bridge so the next focus entry counts as a first focus; SwapOut sets the
            // same flag.
            bridge.FirstFocus = true;
            linearView.KeyEvent -= OnKeyEvent;
        }

        private void LinearViewOnFocusGained(object o, EventArgs eventArgs)
        {
            linearView.KeyEvent += OnKeyEvent;
            // Tells the controller that focus is now in the accelerator, after the key handler is
            // attached.
            Singleton.Resolve<ViewController>().OnAcceleratorFocusGained();
        }

        private void DestroyLinearView()
        {
            // Expects the tracker and list created by CreateViews, since neither is null-checked
            // here.
            listVisibilityTracker.ItemVisibilityChanged -= TileVisibilityChanged;
            listVisibilityTracker.Dispose();
            listVisibilityTracker = null;
            linearView.KeyEvent -= OnKeyEvent;
            linearView.LinearViewEvent -= OnLinearEvent;
            parentView.Remove(linearView);
            linearView.Dispose();
            linearView = null;
        }

        internal override void CreateViews(object parentObj)
        {
            Logger.Debug($"{tag}.CreateViews");

            // When the parent is not a View, the method returns before creating animations, bridge
            // or list, so those fields stay null.
            parentView = parentObj as View;
            if (parentView == null)
            {
                Logger.Error("parent view is null");
                return;
            }

            // Title fade animations run 250 ms and stop on their final value; the list animation
            // defaults to 1000 ms and is given per-property timings in SwapIn and SwapOut.
            titleSwapInAni = new AnimationExtension(250);
            titleSwapOutAni = new AnimationExtension(250);

            titleSwapInAni.EndAction = Animation.EndActions.StopFinal;
            titleSwapOutAni.EndAction = Animation.EndActions.StopFinal;

            linearViewAnimation = new AnimationExtension(1000);
            linearViewAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;

            var tileViewFactory = Singleton.Resolve<ViewController>().GetTileViewFactory();
            // The bridge starts with empty group and item lists; real data arrives through
            // ResetViews and the view-model notifications.
            bridge = new AcceleratorBridge(this, tileViewFactory, new List<IReadOnlyList<TileViewModel>>(), new List<TileViewModel>());
            bridge.SetViewRecycler(viewRecycler);
            CreateLinearView();
        }

        /// <summary>
        /// Releases the animations, the list, the bridge and the three timers in that order. Each
        /// animation is cleared and each timer stopped before disposal, and every field is set to
        /// null.
        /// </summary>
        public void Destroy()
        {
            if (titleSwapInAni != null)
            {
                titleSwapInAni.Clear();
                titleSwapInAni.Dispose();
                titleSwapInAni = null;
            }

            if (titleSwapOutAni != null)
            {
                titleSwapOutAni.Clear();
                titleSwapOutAni.Dispose();
                titleSwapOutAni = null;
            }

            if (linearViewAnimation != null)
            {
                linearViewAnimation.Clear();
                linearViewAnimation.Dispose();
                linearViewAnimation = null;
            }

            DestroyLinearView();
            bridge?.Dispose();
            bridge = null;

            if (onShowTimer != null)
            {
                onShowTimer.Stop();
                onShowTimer.Dispose();
                onShowTimer = null;
            }

            if (resetFocusTimer != null)
            {
                resetFocusTimer.Stop();
                resetFocusTimer.Dispose();
                resetFocusTimer = null;
            }

            if (refocusTimer != null)
            {
                refocusTimer.Stop();
                refocusTimer.Dispose();
                refocusTimer = null;
            }
        }

        /// <summary>
        /// Forwards tracker visibility changes to the tile as show or hide calls; a null tile only
        /// produces a log line.
        /// </summary>
        private void TileVisibilityChanged(Tile tile, bool tileVisible)
        {
            if (tileVisible)
            {
                Logger.Debug($"{tag} Tile.Show: {tile?.ID} ({tile?.CurrentElement?.Title})");
                tile?.InvokeShow();
            }
            else
            {
                Logger.Debug($"{tag} Tile.Hide: {tile?.ID} ({tile?.CurrentElement?.Title})");
                tile?.InvokeHide();
            }
        }

        /// <summary>
        /// Handles key-down events only. It returns true only for Back, so every other key, handled
        /// or not, still propagates to other handlers.
        /// </summary>
        private bool OnKeyEvent(object source, View.KeyEventArgs args)
        {
            if (args == null || args.Key == null)
            {
                Logger.Debug("Received null key event");
                return false;
            }

            Logger.Debug($"{tag}.KeyEventHandler [KeyCode] : {args.Key.KeyCode} [KeyPressedName] : {args.Key.KeyPressedName} " +
                               $"[KeyState] : {args.Key.State} [KeyTime] : {args.Key.Time}");

            if (args.Key.State != Key.StateType.Down)
            {
                return false;
            }
            RemoteUtil.SetLastInputRemoteType(args.Key.DeviceName);

            var view = source as global::Tizen.TV.NUI.LinearView;
            if (view == null)
            {
                Logger.Error("key source view is null");
                return false;
            }

            // The focused position is read before the switch because Return uses it to select the
            // item.
            linearView.GetFocusItemIndex(out var groupIndex, out var itemIndex);

            switch (args.Key.KeyPressedName)
            {
                case "XF86VoiceControl":
                    var number = 0;
                    // Voice control reads the requested action and step count from vconf and
                    // repeats a one-step focus move that many times. Actions other than the two
                    // listed are ignored.
                    var actionString = Vconf.GetString("memory/voice-app/voice_control_action");
                    Vconf.GetInt("memory/voice-app/voice_control_number", out number);
                    Logger.Debug($"action={actionString}, step={number}");

                    switch (actionString)
                    {
                        case "MOVE_RIGHT_BY_N":
                            for (var i = 0; i < number; i++)
                            {
                                view.MoveFocus("Right");
                            }
                            break;

                        case "MOVE_LEFT_BY_N":
                            for (var i = 0; i < number; i++)
                            {
                                view.MoveFocus("Left");
                            }
                            break;
                    }
                    break;

                case "Left":
                    Logger.Debug("AcceleratorView m_KeyEventHandler Press Left");
                    view.MoveFocus(args.Key.KeyPressedName);
                    break;

                case "Right":
                    Logger.Debug("AcceleratorView m_KeyEventHandler Press Right");
                    view.MoveFocus(args.Key.KeyPressedName);
                    break;

                case "Up":
                    Logger.Debug("AcceleratorView m_KeyEventHandler Press Up");
                    // Up opens the context menu of the focused tile, if it has one.
                    this.ShowFocusedItemMenu();
                    break;

                case "Down":
                    Logger.Debug("AcceleratorView m_KeyEventHandler Press Down");
                    Singleton.Resolve<ViewController>().FocusToLauncher();
                    break;

                case "Return":
                    Logger.Debug("AcceleratorView m_KeyEventHandler Press Return");
                    // Uses the key's own timestamp, or the current time when the key carries none,
                    // as the press time for the debounce.
                    var now = args.Key.Time != 0 ? args.Key.Time : DateTimeOffset.Now.ToUnixTimeMilliseconds();
                    if (now - lastTimeStampOfSelectKey >= lastGapTimeOfSelectKey)
                    {
                        // Times only the selection handling, so the next accepted press must wait
                        // at least as long as this one took.
                        var t2 = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                        lastTimeStampOfSelectKey = args.Key.Time;
                        Singleton.Resolve<ViewController>().OnFocusedItemSelected();
                        ItemClick(groupIndex, itemIndex);
                        lastGapTimeOfSelectKey = DateTimeOffset.Now.ToUnixTimeMilliseconds() - t2;
                    }
                    else
                    {
                        Logger.Debug("Skip Accelerator Item Click");
                    }
                    break;

                // Back returns focus to the launcher and consumes the key.
                case "XF86Back":
                    Singleton.Resolve<ViewController>().FocusToLauncher();
                    return true;

                default:
                    Logger.Debug("AcceleratorView m_KeyEventHandler Press Default " + args.Key.KeyPressedName);
                    break;
            }

            return false;   //For browser app to get the keyevent, return false.
        }

        /// <summary>
        /// Selection needs the loaded tile view, so an unloaded (off-screen) item does nothing.
        /// When the tile's OnSelected returns true, the page forwards the click to the view model;
        /// otherwise the tile view has dealt with it.
        /// </summary>
        private void ItemClick(int groupIndex, int itemIndex)
        {
            TileViewModel model = vm.GetTileViewModel(groupIndex, itemIndex);
            var itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as TileView;
            if (itemView == null)
            {
                Logger.Debug($"Tile view is null, maybe out of screen!");
                return;
            }

            bool handled = itemView.OnSelected(model);
            if (handled)
            {
                Logger.Debug($"Invoke OnSelected event here");
                vm.OnItemClick(groupIndex, itemIndex);
            }
            else
            {
                Logger.Debug($"Invoke OnSelected event in tileview");
            }
        }

        /// <summary>
        /// Opens the menu for whatever item the list currently reports as focused.
        /// </summary>
        internal bool ShowFocusedItemMenu()
        {
            linearView.GetFocusItemIndex(out var groupIndex, out var itemIndex);
            return ShowMenu(groupIndex, itemIndex);
        }

        /// <summary>
        /// Returns true only when the model has a menu item, its menu data is non-empty and the
        /// tile view is loaded, so a position can be computed. CreateMenu must be assigned before
        /// this runs.
        /// </summary>
        internal bool ShowMenu(int groupIndex, int itemIndex)
        {
            TileViewModel model = vm.GetTileViewModel(groupIndex, itemIndex);
            if (!model.HasMenuItem())
            {
                return false;
            }

            // Get the menu items
            var menudata = model.CurrentElement?.MenuData;

            if (menudata != null && menudata.Count > 0)
            {
                Position2D position = CalculateMenuPosition(groupIndex, itemIndex);
                if (position != null)
                {
                    // Puts the list into select mode before the menu is created;
                    // CheckLinearViewState later leaves it when the list is reset or swapped out.
                    linearView.StateSelectEnable = true;
                    CreateMenu(model, position, bridge.GetMenuWidth(model), null);
                    // The computed position is disposed right after the menu call returns.
                    position.Dispose();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Leaves select mode left by a menu: if the list is in the Select state, focus returns to
        /// the list itself and select mode is turned off. FocusHolder wraps both steps. ResetViews
        /// and SwapOut call this.
        /// </summary>
        private void CheckLinearViewState()
        {
            Logger.Debug($"Reset {tag}'s focus status after hide menu, StateSelectEnable = {linearView.StateSelectEnable}, current state = {linearView.CurrentState}");
            if (linearView.CurrentState == LinearView.States.Select)
            {
                using (new FocusHolder())
                {
                    linearView.FocusToSelf();
                    linearView.StateSelectEnable = false;
                }
            }
        }

        /// <summary>
        /// Anchors the menu at the horizontal center of the tile, 23 pixels above its top, in
        /// parent-view coordinates. Example: a tile at (100, 40) with width 300 yields (250, 17).
        /// Returns null when the tile view is not loaded.
        /// </summary>
        private Position2D CalculateMenuPosition(int groupIndex, int itemIndex)
        {
            var itemView = linearView.GetLoadedItemView(groupIndex, itemIndex) as TileView;
            Logger.Debug($"AcceleratorPageView.CalculateMenuPositionX group index = {groupIndex}, item index = {itemIndex} class = {itemView?.GetTypeName() ?? "NULL"}");

            if (itemView == null)
            {
                return null;
            }

            Position2D posView = itemView.GetRelativePosition(parentView);
            int x = (int)(posView.X + itemView.Size2D.Width / 2f);
            int y = posView.Y - 23;
            posView.Dispose();
            posView = null;

            return new Position2D(x, y);
        }

        /// <summary>
        /// With a tile found in this page, dims the list and passes that tile's group and item.
        /// With no tile, or a tile not on this page, passes false and 0, 0. Undimming ignores the
        /// tile.
        /// </summary>
        internal void Dim(bool bDim, Tile focusedTile = null)
        {
            if (bDim)
            {
                ListViewModel.Position position = (focusedTile == null) ? null : vm.GetPosition(focusedTile);
                if (position == null)
                {
                    LinearViewExtension.DimListOnShowMenu(linearView, false, 0, 0);
                }
                else
                {
                    LinearViewExtension.DimListOnShowMenu(linearView, true, position.Group, position.Item);
                }
            }
            else
            {
                LinearViewExtension.UndimListOnHideMenu(linearView);
            }
        }

        private void OnLinearEvent(object sender, LinearView.ListEventArgs args)
        {
            Logger.Debug($"{tag}.OnLinearEvent EventType = {args.EventType}");
            // The event carries the group index in the first slot and the item index in the
            // second.
            var groupIndex = args.param[0];
            var itemIndex = args.param[1];

            switch (args.EventType)
            {
                case LinearView.ListEventType.FocusMoveEnd:
                    Logger.Debug($"CurrentState = {linearView.CurrentState}");
                    OnFocusAnimationStart(groupIndex, itemIndex);
                    // When focus settles on the first item of a group, the group title fades out
                    // unless the list is in the Select state.
                    if (itemIndex == 0 && linearView.CurrentState != LinearView.States.Select)
                    {
                        ShowOrHideGroupTitle(groupIndex, false);
                    }

                    break;

                case LinearView.ListEventType.ItemFocusIn:
                    Logger.Debug($"StateSelectEnable = {linearView.StateSelectEnable}");
                    OnFocusAnimationStart(groupIndex, itemIndex);
                    // When focus enters the first item of a group, the title fades in unless
                    // select mode is enabled. This branch checks the select flag, while the
                    // move-end branch checks the current state.
                    if (itemIndex == 0 && !linearView.StateSelectEnable)
                    {
                        ShowOrHideGroupTitle(groupIndex, true);
                    }

                    break;
            }
        }

        /// <summary>
        /// Only video tiles react to focus changes; every other tile type is ignored.
        /// </summary>
        private void OnFocusAnimationStart(int groupIndex, int itemIndex)
        {
            var view = linearView.GetLoadedItemView(groupIndex, itemIndex);
            VideoTileView videoView = null;
            if ((videoView = view as VideoTileView) != null)
            {
                videoView.UpdateCanvasOnFocusChange();
            }
        }

        /// <summary>
        /// Fades a group title to opacity 1 or 0 over 250 ms. Each animation is cleared first, so a
        /// new request replaces a running one. Showing is suppressed while select mode is on.
        /// </summary>
        private void ShowOrHideGroupTitle(int groupIndex, bool isShow)
        {
            Logger.Debug($"group = {groupIndex}, isShow = {isShow}");

            var groupTitle = linearView.GetGroupTitle(groupIndex) as TextLabel;
            if (groupTitle == null)
            {
                Logger.Debug($"ShowOrHideGroupTitle error: title is null");
                return;
            }

            if (isShow && !linearView.StateSelectEnable)
            {
                titleSwapInAni.Clear();
                titleSwapInAni.AnimateTo(groupTitle, "Opacity", 1);
                titleSwapInAni.Play();
                groupTitle.Text = groupTitle.Text;
            }
            else if (!isShow)
            {
                titleSwapOutAni.Clear();
                titleSwapOutAni.AnimateTo(groupTitle, "Opacity", 0);
                titleSwapOutAni.Play();
            }
        }

        internal void SetPressFeedbackEnable(bool enable)
        {
            linearView.StatePressFeedbackEnable = enable;
        }

        /// <summary>
        /// Pulls focus back to the list only when the controller reports that the accelerator menu
        /// holds focus.
        /// </summary>
        private void DestroyMenu()
        {
            if (Singleton.Resolve<ViewController>().GetFocusViewType().Type == FocusType.AcceleratorMenu)
            {
                linearView.FocusToSelf();
            }
        }

        public override void OnNotify(FSViewModelEventArgs args)
        {
            Logger.Debug($"{tag}.OnNotify " + args.ToString());
            switch (args.Type)
            {
                // An item update closes the menu only when the updated item is the focused one.
                // Insertions and removals of items or groups always close it, because the focused
                // index may have shifted.
                case FSEventArgs.FSEventType.ViewModelUpdateItem:
                    OnUpdateItem(args.GroupIndex, args.ItemIndex, args.Tile);
                    linearView.GetFocusItemIndex(out var focusedGroup, out var focusedItem);
                    if (focusedGroup == args.GroupIndex && focusedItem == args.ItemIndex)
                    {
                        DestroyMenu();
                    }
                    break;

                case FSEventArgs.FSEventType.ViewModelRemoveItem:
                    OnRemoveItem(args.GroupIndex, args.ItemIndex);
                    DestroyMenu();
                    break;

                case FSEventArgs.FSEventType.ViewModelInsertItem:
                    OnInsertTile(args.GroupIndex, args.ItemIndex, args.Tile);
                    DestroyMenu();
                    break;

                case FSEventArgs.FSEventType.ViewModelInsertGroup:
                    OnInsertGroup(args.GroupIndex, args.Tile);
                    DestroyMenu();
                    break;

                case FSEventArgs.FSEventType.ViewModelRemoveGroup:
                    OnRemoveGroup(args.GroupIndex);
                    DestroyMenu();
                    break;

                case FSEventArgs.FSEventType.ViewModelUpdateGroup:
                    OnUpdateGroup(args.GroupIndex, args.Tile);
                    break;

                // Ends creation animation for items, lets the bridge finish the diff, then has the
                // tracker re-evaluate which tiles are on screen against the new data.
                case FSEventArgs.FSEventType.ViewModelDiffFinished:
                    bridge.AnimateCreate = false;
                    bridge.DiffFinished();
                    listVisibilityTracker.NotifyDataChanged();
                    break;

                case FSEventArgs.FSEventType.ViewModelReset:
                    ResetViewsWithFocusControl();
                    break;
            }
        }

        /// <summary>
        /// Returns false for a null tile or one that is not in this page, leaving focus to the
        /// launcher. Otherwise it always returns true, whether focus is moved directly or deferred
        /// to the refocus timer.
        /// </summary>
        public bool TrySetFocus(Tile focusedTile)
        {
            Logger.Debug("AcceleratorPageView.TrySetFocus(Tile focusedTile)");
            if (focusedTile == null)
            {
                Logger.Debug("focusedTile == null");
                return false;
            }

            var position = vm.GetPosition(focusedTile);
            if (position == null)
            {
                /** Focus shouldn't be set to accelerator, launcher has processed focus change*/
                Logger.Debug($"position == null");
                return false;
            }

            Logger.Debug($"Group: {position.Group} /Item: {position.Item}");


            /** Issue: Cannot focus on title of accelerator, after trigger focus event on focused item
             * Issue cause: FocusManager helps set focus to focused tile's top window after changing focused view.
             * Method: Call ClearFocus before SetFocus, just the same as when focus manager process removal of a focused element.
             */
            linearView.GetFocusItemIndex(out var curFocusedGroup, out var curFocusedItem);
            // If the list already focuses this exact item, focus is cleared under a blocker, and
            // the refocus timer puts it back 90 ms later. This makes the focus event fire again.
            if (linearView.HasFocus() && curFocusedGroup == position.Group && curFocusedItem == position.Item)
            {
                using (new FocusBlocker(FocusBlocker.BlockType.Accelerator))
                {
                    FocusManager.Instance.ClearFocus();
                }

                refocusTimer.Start();
            }
            else
            {
                SimulateSetFocusTo(position.Group, position.Item);
            }


            return true;
        }

        /// <summary>
        /// Ignored while a refocus is pending. The view model's forced focus position is consulted
        /// only when withDefaultFocus is true; otherwise the list takes focus itself.
        /// </summary>
        public void TrySetFocus(bool withDefaultFocus = false)
        {
            Logger.Debug($"AcceleratorPageView.TrySetFocus(bool withDefaultFocus) withDefaultFocus = {withDefaultFocus}");

            if (refocusTimer.IsRunning())
            {
                Logger.Debug($"refocusTimer running, ignore");
                return;
            }

            ListViewModel.Position forcedFocus = withDefaultFocus ? vm.GetForcedFocusPosition() : null;
            if (forcedFocus != null)
            {
                Logger.Debug($"SetInitialFocus forcedFocus = " + forcedFocus);
                SimulateSetFocusTo(forcedFocus.Group, forcedFocus.Item);
            }
            else
            {
                linearView.FocusToSelf();   // linear view gains focus and trigger fcous move to next or last item, set focus to itemview there.
            }
        }

        /// <summary>
        /// Moves focus to an item. When the item is on screen (measured with its focused width), an
        /// animated move is enough. When it is off screen, the list jumps there without animation
        /// to avoid waiting for the scroll.
        /// </summary>
        private void SimulateSetFocusTo(int groupIndex, int itemIndex)
        {
            Logger.Debug($"Simulate SetFocusTo, aiming to avoid delay of list scroll");

            if (LinearViewExtension.IsOnScreen(linearView, groupIndex, itemIndex, true, bridge.GetFocusedSize(groupIndex, itemIndex).Width))
            {
                linearView.SetFocusTo(groupIndex, itemIndex, true);
            }
            else
            {
                /* Remove animation of list scroll when the next focus item
                 * is not on screen, to avoid waiting for the animation to finish */

                Logger.Debug($"Next focus item is not on screen, need to remove animation of list scroll");

                // When the list already holds focus, focus is cleared and the index set directly,
                // so the following SetFocusTo starts from the target rather than scrolling from
                // the old item.
                if (linearView.HasFocus())
                {
                    FocusManager.Instance.ClearFocus();
                    linearView.SetCurFocusIndex(groupIndex, itemIndex);
                }
                linearView.SetFocusTo(groupIndex, itemIndex, false);

                using (new FocusHolder())
                {
                    // Clears focus with list animations turned off and restores the previous flag
                    // before focus is handed back to the list. The FocusHolder keeps focus from
                    // going elsewhere in between.
                    bool backup = linearView.StateAnimationEnable;
                    linearView.StateAnimationEnable = false;
                    FocusManager.Instance.ClearFocus();
                    linearView.StateAnimationEnable = backup;
                    // MAKE SURE we don't set focus to removed model
                    FocusManager.Instance.SetCurrentFocusView(linearView);
                }

            }
        }

        /// <summary>
        /// Leaves any select state first, then reloads the bridge with the view model's current
        /// groups and items and refreshes divider visibility. When needDefaultFocus is true, focus
        /// goes to defaultFocus, or to the view model's initial position if that tile is not
        /// present.
        /// </summary>
        public void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null)
        {
            Logger.Debug($"{tag}.ResetViews data={TileUtils.Describe(vm.GetDataList())}");

            CheckLinearViewState();
            IReadOnlyList<IReadOnlyList<TileViewModel>> dataList = vm.GetDataList();
            IReadOnlyList<TileViewModel> groupList = vm.GetGroupList();

            bridge.Reset(dataList, groupList);
            UpdateGroupDividerVisibility();
            if (needDefaultFocus)
            {
                ResetFocus(defaultFocus);
            }
            Logger.Debug($"{tag}.ResetViews done");
        }

        /// <summary>
        /// Resets while trying to keep focus on the same tile. An empty bridge gets a plain reset.
        /// Otherwise the tile at the current focus index is looked up in the view model's new data.
        /// </summary>
        private void ResetViewsWithFocusControl()
        {
            Logger.Debug($"${tag}.ResetViewsWithFocusControl");

            if (bridge.GetTotalCount() == 0)
            {
                ResetViews();
                return;
            }

            linearView.GetFocusItemIndex(out var focusedGroup, out var focusedItem);
            Tile focusedTile = (bridge.GetDataItem(focusedGroup, focusedItem)).Tile;
            ListViewModel.Position position = vm.FindChildPosition(focusedTile);

            // If the focused tile is gone and the list holds focus, focus is cleared under a
            // blocker, and the views are reset without default focus. Focus then moves to the next
            // focusable position after that tile, or to the launcher when none exists.
            if (position == null && linearView != null && linearView.HasFocus())
            {
                using (new FocusBlocker(FocusBlocker.BlockType.Accelerator))
                {
                    FocusManager.Instance.ClearFocus();
                }

                ResetViews(false);

                ListViewModel.Position nextPosition = vm.GetNextFocusablePosition(focusedTile);
                if (nextPosition == null)
                {
                    Logger.Error("No focusable item in current Accelerator page!");
                    Singleton.Resolve<ViewController>().FocusToLauncher();
                }
                else
                {
                    linearView.SetFocusTo(nextPosition.Group, nextPosition.Item, true);
                }
            }
            else
            {
                // Otherwise focus is restored to the same tile only when the controller is shown
                // and the tile was found; in any other case ResetFocus picks the initial position.
                ResetViews(true, Singleton.Resolve<ViewController>().IsShown() && position != null ? vm.GetTileViewModel(position.Group, position.Item) : null);
            }
        }

        private void OnInsertTile(int groupIndex, int itemIndex, TileViewModel tile)
        {
            // After inserting, ShowFirst is called on the list.
            bridge.InsertItem(groupIndex, itemIndex, tile);
            linearView.ShowFirst();
        }

        private void OnInsertGroup(int groupIndex, TileViewModel tile)
        {
            bridge.InsertGroup(groupIndex, tile);
        }

        private void OnRemoveGroup(int groupIndex)
        {
            bridge.RemoveGroup(groupIndex);
        }


        /// <summary>
        /// Updating a group also refreshes the divider indexed by the preceding group, since its
        /// visibility may depend on this group's content. Example: updating group 2 refreshes
        /// divider 1; group 0 has no preceding divider.
        /// </summary>
        private void OnUpdateGroup(int groupIndex, TileViewModel tile)
        {
            bridge.UpdateGroup(groupIndex, tile);
            var lastIndex = groupIndex - 1;
            if (lastIndex >= 0)
            {
                UpdateGroupDividerVisibility(lastIndex);
            }
        }

        /// <summary>
        /// Dividers are indexed by the group before them, so n groups give dividers 0 to n-2.
        /// Example: 3 groups refresh dividers 0 and 1; 0 or 1 group refreshes none.
        /// </summary>
        private void UpdateGroupDividerVisibility()
        {
            var groupCount = vm.GetGroupList().Count;
            for (var i = 0; i < groupCount - 1; i++)
            {
                UpdateGroupDividerVisibility(i);
            }
        }

        /// <summary>
        /// The bridge decides whether each divider shows. A missing divider is logged and skipped.
        /// </summary>
        private void UpdateGroupDividerVisibility(int groupIndex)
        {
            var divider = linearView.GetGroupDivider(groupIndex);
            if (divider == null)
            {
                Logger.Error($"Error: Group[{groupIndex}] does not have divider!");
                return;
            }

            if (bridge.IsGroupDividerVisible(groupIndex))
            {
                divider.Show();
            }
            else
            {
                divider.Hide();
            }
        }

        private void OnUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            Logger.Debug($"{tag}.Update item groupIndex={groupIndex} itemIndex={itemIndex}");

            // The current size comes from the loaded view, if any. When the item is not loaded, no
            // size comparison happens and a single update is made.
            View curView = linearView.GetLoadedItemView(groupIndex, itemIndex) as View;
            Size2D curSize = curView?.Size2D;
            Size2D newSize = bridge.GetNormalTileSize(tile);
            
            if (curSize != null && curSize.NotEqualTo(newSize))
            {
                //Has to remove and re-insert TileView if their size defined in adapter differ,
                //since accelerator rely on view size to calculate the whether they are overlaped.
                Logger.Debug("Tile size differ, need to replace");
                var model = new EmptyTileViewModel();
                // The empty placeholder is applied without notifying, so the list sees only the
                // second update and rebuilds the view at its new size.
                bridge.Update(groupIndex, itemIndex, model, notify: false);
                bridge.Update(groupIndex, itemIndex, tile, notify: true);
            }
            else
            {
                bridge.Update(groupIndex, itemIndex, tile, notify: true);
            }

            // The size from the bridge is disposed here once the comparison is done.
            newSize.Dispose();
            newSize = null;
            Logger.Debug("Update item done");
        }

        internal void NeedUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            OnUpdateItem(groupIndex, itemIndex, tile);
        }

        internal bool IsFocusable()
        {
            return vm.IsFocusable();
        }

        private void OnRemoveItem(int groupIndex, int itemIndex)
        {
            if (linearView.HasFocus())
            {
                linearView.GetFocusItemIndex(out var focusedGroup, out var focusedItem);
                // When the focused item itself is removed, focus moves back to the item before it
                // (focus at 0 is never moved below 0). An item removed before the focus is left to
                // the list, whose delete moves the index back by one so the same tile keeps it.
                // Only the item index is compared, not the group.
                if (itemIndex == focusedItem && focusedItem > 0)
                {
                    linearView.SetFocusTo(focusedGroup, focusedItem - 1, true);
                }
            }
            // The bridge takes the item index before the group index.
            bridge.Remove(itemIndex, groupIndex, true, true);
        }

        /// <summary>
        /// An animated show uses the Delay mode and a non-animated one shows at once; neither
        /// slides, because the direction is None.
        /// </summary>
        internal override void OnShow(bool withAni)
        {
            Logger.Debug($"{tag}.OnShow, withAni = {withAni}");
            if (withAni)
            {
                SwapIn(ViewController.FocusMoveDirection.None, ShowAnimationMode.Delay);
            }
            else
            {
                SwapIn(ViewController.FocusMoveDirection.None, ShowAnimationMode.None);
            }
        }

        internal override void OnHide()
        {
            Logger.Debug($"{tag}.OnHide");
            SwapOut(ViewController.FocusMoveDirection.None, ShowAnimationMode.None);
        }

        /// <summary>
        /// Checks only views that are currently loaded; an unloaded video tile counts as not
        /// playing.
        /// </summary>
        internal bool IsVideoPlaying()
        {
            var groupCount = linearView.GetGroupCount();
            for (var i = 0; i < groupCount; i++)
            {
                var itemCount = linearView.GetItemCount(i);
                for (var j = 0; j < itemCount; j++)
                {
                    var view = linearView.GetLoadedItemView(i, j) as VideoTileView;
                    if (view == null)
                        continue;
                    if (view.IsVideoPlaying())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Ends the hide: stops any running list animation, forces opacity to 0 and runs the
        /// pending focus reset now instead of waiting for its timer.
        /// </summary>
        internal void OnHideAfterAnimation()
        {
            Logger.Debug($"{tag}.OnHideAfterAnimation");
            linearViewAnimation.Clear();
            linearView.Opacity = 0;
            resetFocusTimer.Stop();
            ResetFocus();
        }

        /// <summary>
        /// Pushes page visibility to the tracker and the bridge only when it actually changes,
        /// using the stored last value as the baseline.
        /// </summary>
        internal void NotifyVisibilityChange()
        {
            var wasVisible = lastPageOnScreenVisible;
            lastPageOnScreenVisible = IsVisible();
            if (wasVisible == lastPageOnScreenVisible)
            {
                return;
            }
            listVisibilityTracker.SetListVisibility(lastPageOnScreenVisible);
            bridge.AcceleratorVisibilityChanged();
        }

        /// <summary>
        /// Cold boot forces the None mode. The start position depends on the direction: Left starts
        /// at -250, Right at +250 and None at 0. Both animated modes then bring opacity to 1 and
        /// PositionX to 0.
        /// </summary>
        public void SwapIn(ViewController.FocusMoveDirection direction = ViewController.FocusMoveDirection.None, ShowAnimationMode animationMode = ShowAnimationMode.Normal)
        {
            Logger.Debug($"{tag}.SwapIn, animate mode = {animationMode}");

            //Cancel animation of SwapIn in ColdBoot progress
            if (Singleton.Resolve<ViewController>().IsColdBooting())
            {
                animationMode = ShowAnimationMode.None;
            }

            linearViewAnimation.Clear();
            Dim(false);

            if (direction == ViewController.FocusMoveDirection.Left)
            {
                linearView.PositionX = -250;
            }
            else if (direction == ViewController.FocusMoveDirection.Right)
            {
                linearView.PositionX = 250;
            }
            else
            {
                linearView.PositionX = 0;
            }

            if (animationMode == ShowAnimationMode.None)
            {
                // In None mode only opacity is set, so PositionX keeps the start value chosen
                // above.
                linearView.Opacity = 1;
            }
            else if (animationMode == ShowAnimationMode.Normal)
            {
                linearViewAnimation.AnimationToExtension(linearView, "Opacity", 1f,
                    75, 575, GUIDef.ALPHAFUNCTION_OUT);
                linearViewAnimation.AnimationToExtension(linearView, "PositionX", 0f,
                    75, 575);
                linearViewAnimation.Play();
            }
            else
            {
                linearViewAnimation.AnimationToExtension(linearView, "Opacity", 1f,
                    400, 1500, new AlphaFunction(new Vector2(0.37f, 0.1f), new Vector2(0.2f, 1f)));
                linearViewAnimation.AnimationToExtension(linearView, "PositionX", 0f,
                    400, 1500);
                linearViewAnimation.Play();
            }

            bridge.AnimateCreate = false;

            // A focus reset still pending from a recent SwapOut is run now, so the page shows with
            // its initial focus.
            if (resetFocusTimer.IsRunning())
            {
                resetFocusTimer.Stop();
                ResetFocus();
            }

            // Unloaded items are requested through the one-shot load timer 100 ms later, not
            // during the show itself.
            if (vm.HasUnloadItems)
            {
                onShowTimer.Start();
            }
            visible = true;

            NotifyVisibilityChange();

            Logger.CheckTime("show accelerator");
        }

        /// <summary>
        /// Slides in the opposite direction to SwapIn: Left moves to +250 and Right to -250. With
        /// no direction and an animated mode, only opacity fades (timings 234 to 250) and PositionX
        /// jumps to 0.
        /// </summary>
        public void SwapOut(ViewController.FocusMoveDirection direction = ViewController.FocusMoveDirection.None, ShowAnimationMode animationMode = ShowAnimationMode.Normal)
        {
            Logger.Debug($"{tag}.SwapOut, animate mode = {animationMode}");

            //Cancel animation of SwapOut in ColdBoot progress
            if (Singleton.Resolve<ViewController>().IsColdBooting())
            {
                animationMode = ShowAnimationMode.None;
            }

            linearViewAnimation.Clear();

            var posX = 0;

            if (direction == ViewController.FocusMoveDirection.Left)
            {
                posX = 250;
            }
            else if (direction == ViewController.FocusMoveDirection.Right)
            {
                posX = -250;
            }
            else
            {
                posX = 0;
            }

            if (animationMode == ShowAnimationMode.None)
            {
                linearView.Opacity = 0;
                linearView.PositionX = posX;
            }
            else
            {
                if (direction == ViewController.FocusMoveDirection.None)
                {
                    linearViewAnimation.AnimationToExtension(linearView, "Opacity", 0, 234, 250);
                    linearView.PositionX = posX;
                }
                else
                {
                    linearViewAnimation.AnimationToExtension(linearView, "Opacity", 0, 0, 250);
                    linearViewAnimation.AnimationToExtension(linearView, "PositionX", posX, 0, 667);
                }

                linearViewAnimation.Play();
            }

            // Cancels any pending deferred load, schedules the focus reset 667 ms later, and tells
            // the view model the page is hidden. Then it clears visibility, marks first focus and
            // leaves select state.
            onShowTimer.Stop();
            resetFocusTimer.Start();
            vm.AcceleratorHidden();

            visible = false;
            bridge.FirstFocus = true;

            NotifyVisibilityChange();
            CheckLinearViewState();
        }

        /// <summary>
        /// Ignored while a refocus is pending. With sendEvent false, the list takes focus inside a
        /// blocker of type Both, so the usual focus events are blocked.
        /// </summary>
        public void OnFocused(bool sendEvent = true)
        {
            if (refocusTimer.IsRunning())
            {
                return;
            }
            linearView.GetFocusItemIndex(out var curGroup, out var curItem);
            var tile = vm.GetTileViewModel(curGroup, curItem)?.Tile;
            Logger.Assert(tile != null, "Focused tile can not be null!");

            if (sendEvent)
            {
                linearView.FocusToSelf();
            }
            else
            {
                using (new FocusBlocker(FocusBlocker.BlockType.Both))
                {
                    linearView.FocusToSelf();
                }
            }
        }

        public void OnUnfocused()
        {
        }

        /// <summary>
        /// The target is the position of defaultFocus's tile when it is on this page, otherwise the
        /// view model's initial position. With no target and the list focused, focus goes to the
        /// launcher; when the list already sits on the target outside select mode, nothing changes.
        /// </summary>
        public void ResetFocus(TileViewModel defaultFocus = null)
        {
            ListViewModel.Position initialFocus = null;
            if (defaultFocus == null)
            {
                initialFocus = vm.GetInitialFocusPosition();
            }
            else
            {
                var defaultFocusPosition = vm.GetPosition(defaultFocus.Tile);
                initialFocus = (defaultFocusPosition != null) ? defaultFocusPosition : vm.GetInitialFocusPosition();
            }

            Logger.Debug($"ResetFocus initialFocus = " + initialFocus);

            linearView.GetFocusItemIndex(out var curGroup, out var curItem);
            if (initialFocus == null)
            {
                Logger.Error("No focusable item in current Accelerator page!");
                if (linearView.HasFocus())
                {
                    Singleton.Resolve<ViewController>().FocusToLauncher();
                }
                return;
            }
            else if (initialFocus.Group == curGroup && initialFocus.Item == curItem && !linearView.StateSelectEnable)
            {
                // Already focused on the initial item and not in select state.
                return;
            }

            // When the list lacks focus and the target is the very first item, ShowFirst is used
            // instead of an explicit focus move.
            if (!linearView.HasFocus() && initialFocus.Group == 0 && initialFocus.Item == 0)
            {
                //to avoid 0 => -1 => 0 when linearview doesn't have focus
                linearView.ShowFirst();
            }
            else
            {
                /** Prevent to divide focus on launcher and accelerator when set delayed focus */
                using (new FocusHolder())
                {
                    var focusedTile = vm.GetTileViewModel(initialFocus.Group, initialFocus.Item)?.Tile;
                    Logger.Assert(focusedTile != null, "Focused tile can not be null!");

                    // Moves focus without animation. The FocusHolder around this step keeps focus
                    // from landing on the launcher and the list at the same time.
                    linearView.SetFocusTo(initialFocus.Group, initialFocus.Item, false);
                }
            }
        }

        /// <summary>
        /// Returns null when no view model exists at the current focus index.
        /// </summary>
        internal override Tile GetFocusedTile()
        {
            linearView.GetFocusItemIndex(out var group, out var item);
            return (vm.GetTileViewModel(group, item))?.Tile;
        }

        /// <summary>
        /// Records the focused tile only when the controller is shown and the list holds focus. It
        /// then drops all built tile views and recycled views, so every tile is rebuilt at the new
        /// size. Focus returns to the recorded tile if it is still present.
        /// </summary>
        public void OnEnlargeChanged()
        {
            TileViewModel oldFocusTileViewModel = null;
            if (Singleton.Resolve<ViewController>().IsShown() && linearView.HasFocus())
            {
                linearView.GetFocusItemIndex(out var focusedGroup, out var focusedItem);
                oldFocusTileViewModel = vm.GetTileViewModel(focusedGroup, focusedItem);
            }

            bridge.Clear(true);
            viewRecycler.Clear();
            ResetViews(true, oldFocusTileViewModel);
        }

        /// <summary>
        /// Same rebuild as for an enlarge change, so tiles are recreated with the new contrast
        /// assets while focus stays on the same tile.
        /// </summary>
        public void OnHighContrastChanged()
        {
            TileViewModel oldFocusTileViewModel = null;
            if (Singleton.Resolve<ViewController>().IsShown() && linearView.HasFocus())
            {
                linearView.GetFocusItemIndex(out var focusedGroup, out var focusedItem);
                oldFocusTileViewModel = vm.GetTileViewModel(focusedGroup, focusedItem);
            }

            bridge.Clear(true);
            viewRecycler.Clear();
            ResetViews(true, oldFocusTileViewModel);
        }

        /// <summary>
        /// False when the page is not visible or the tile is not on this page. Otherwise the list
        /// extension decides from the tile's group and item.
        /// </summary>
        internal bool IsOnScreen(Tile tile)
        {
            ListViewModel.Position position = vm.GetPosition(tile);
            bool isOnScreen = IsVisible() && position != null && LinearViewExtension.IsOnScreen(linearView, position.Group, position.Item, false, 0f);
            Logger.Debug($"AcceleratorView.IsOnScreen {tile?.ID} = {isOnScreen}");
            return isOnScreen;
        }

        /// <summary>
        /// Before the select action, the remind timer stops and the focused item's click goes to
        /// the view model. After it, the remind timer restarts.
        /// </summary>
        internal void SpecialTileViewSelectHandler(bool isAfterSelect)
        {
            Logger.Debug($"Handle select event of SettingIconView, isAfterSelect = {isAfterSelect}");
            if (isAfterSelect)
            {
                LinearViewExtension.StartRemindTimer(linearView);
            }
            else
            {
                LinearViewExtension.StopRemindTimer(linearView);
                linearView.GetFocusItemIndex(out var groupIndex, out var itemIndex);
                vm.OnItemClick(groupIndex, itemIndex);
            }
        }

        internal void OnFocusedItemSelected()
        {
            bridge.OnFocusedItemSelected();
        }

        /// <summary>
        /// The page counts as visible only when it is swapped in and its parent accelerator view is
        /// visible too.
        /// </summary>
        internal bool IsVisible()
        {
            bool isVisible = acceleratorView.IsVisible() && visible;
            Logger.Debug($"{tag}.IsVisible = {isVisible}");

            return isVisible;
        }

        internal bool HasFocus()
        {
            return linearView.HasFocus();
        }

        internal int GetListWidth()
        {
            // The list's float width is truncated to an int.
            return (int)linearView.SizeWidth;
        }
    }
}
