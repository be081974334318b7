/*
 * Shows one page of accelerator tiles as a horizontal FSLinearView, filled by an AcceleratorBridge
 * that mirrors the group and item lists of an AcceleratorPageViewModel. The view model pushes its
 * changes into OnNotify. OnNotify routes inserts, removals, updates and resets into the bridge,
 * then restores list focus or pulls focus back from an open menu. Showing and hiding go through
 * SwapIn and SwapOut, or a parallax motion when the wall flags are set. These animate the list's
 * opacity and X position, restart the preload timer, flip the page's visible flag and pass the new
 * visibility to the tracker and the bridge. CreateViews must run before any member that touches
 * the list or bridge, and Destroy releases the animations, the list, the clipping view, the bridge
 * and the timers, in that order. Remote keys reach OnKeyEvent, which is attached when the list
 * gains focus and detached when it loses focus or when UnSubscribeKeyEvent is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// Registers itself with its view model in the constructor, so every model change arrives
    /// through OnNotify; those handlers use linearView and bridge, which exist only after
    /// CreateViews has run with a real View parent.
    /// </summary>
    internal class AcceleratorPageView : FSViewBase
    {
        /// <summary>
        /// Selects how SwapIn and SwapOut move the list. Normal plays the short fade and slide (75
        /// ms delay, 575 ms). Delay plays the long one (400 ms delay, 1500 ms, with its own curve).
        /// None jumps straight to the final opacity and position. SwapOut treats Delay the same as
        /// Normal.
        /// </summary>
        public enum ShowAnimationMode
        {
            Normal = 0,
            Delay,
            None,
        }

        // tag for debugging
        private readonly string tag;

        // the accelerator view which owns the current page
        private AcceleratorView acceleratorView;

        // the view which holds this class
        private View parentView;


        // page height, used to calculate the size of LinearView
        private static readonly int PageHeight = 320;

        // timer intervals for preloading
        private static readonly uint onShowInterval = 15;
        /// <summary>
        /// onShowInterval is used when SwapIn starts the preload timer, and preloadInterval when
        /// SwapOut or ResetViewsWithFocusControl start it. Both are in milliseconds, as the Tizen
        /// NUI Timer expects.
        /// </summary>
        private static readonly uint preloadInterval = 30;

        // animation durations and delays
        private const int titleSwapDuration = 250;
        /// <summary>
        /// Only the construction duration of linearViewAnimation; the actual timing of each
        /// property comes from the per-property delays and durations passed to AnimationToExtension
        /// below.
        /// </summary>
        private const int linearViewAnimationDuration = 1000;
        private const int linearViewFadeIn_InitDelay1 = 75;
        private const int linearViewFadeIn_Duration1 = 575;
        private const int linearViewMoveIn_InitDelay1 = 75;
        private const int linearViewMoveIn_Duration1 = 575;
        private const int linearViewFadeIn_InitDelay2 = 400;
        private const int linearViewFadeIn_Duration2 = 1500;
        private const int linearViewMoveIn_InitDelay2 = 400;
        private const int linearViewMoveIn_Duration2 = 1500;
        /// <summary>
        /// End offset for a sideways SwapOut: the list finishes at +250 when focus moves Left and
        /// at -250 when it moves Right. SwapIn starts from the mirrored positions, -250 for Left
        /// and +250 for Right.
        /// </summary>
        private const int linearViewFadeOut_EndPosX = 250;
        private const int linearViewFadeOut_InitDelay = 0;
        private const int linearViewFadeOut_Duration = 250;
        private const int linearViewMoveOut_InitDelay = 0;
        private const int linearViewMoveOut_Duration = 667;

        // the list view for the list of items in all groups
        private FSLinearView linearView;

        // bridge for LinearView
        private AcceleratorBridge bridge;

        // clippingView for use of parallax motion
        private View clippingViewForParallaxMotion = null;

        // helper for list visibility
        private ListVisibilityTracker listVisibilityTracker;
        /// <summary>
        /// Set to true at the end of SwapIn and to false in SwapOut; IsVisible combines it with the
        /// owning AcceleratorView's visibility.
        /// </summary>
        private bool visible = false;

        // animation for show/hide title
        private Animation titleSwapInAni;
        /// <summary>
        /// Both title animations are reused: ShowOrHideGroupTitle clears one before pointing it at
        /// another title, so at most one fade-in and one fade-out run at a time.
        /// </summary>
        private Animation titleSwapOutAni;

        // animation for list
        private AnimationExtension linearViewAnimation;

        // flag to mark whether the accelerator page is on screen
        private bool lastPageOnScreenVisible = false;

        // timer for handling animation on timer out
        private Timer onShowTimer = new Timer(onShowInterval);

        /// The corresponding view model
        private AcceleratorPageViewModel vm;

        /// The recycler used to recycle TileViews
        private Recycler<AcceleratorBridge.AcceleratorType, TileView> viewRecycler;

        // Create menu delegate through AcceleratorView
        public AcceleratorView.CreateMenuDelegate CreateMenu { private get; set; }

        // used to reset focus to avoid g,m,e bar dead space
        private Timer resetFocusTimer = new Timer(667);


        // used to refocus to avoid automatic scroll disappear
        private Timer refocusTimer = new Timer(90);

        // used to delay Accelerator Item Click for InfoIcon animation
        private Timer InfoItemShowTimer = new Timer(600);
        /// <summary>
        /// Tile recorded by ShowMenuOrClickedInfoIcon when it starts InfoItemShowTimer; the timer's
        /// tick reads these 600 ms later to open that tile's first menu entry, even if focus has
        /// moved in between.
        /// </summary>
        private int groupIndexForIconInfo = 0;
        private int itemIndexForIconInfo = 0;

        // used to handle multiple key Events
        private long lastTimeStampOfSelectKey = 0;
        /// <summary>
        /// Milliseconds the last accepted Return press spent in OnFocusedItemSelected and
        /// ItemClick. A new Return is accepted only when its timestamp is at least this far past
        /// lastTimeStampOfSelectKey. Example: a press is accepted at 1000 and takes 120 ms; a
        /// repeat stamped 1080 is skipped (80 &lt; 120), and one stamped 1130 is accepted.
        /// </summary>
        private long lastGapTimeOfSelectKey = 0;

        /// <summary>
        /// The constructor of accelerator page view
        /// </summary>
        /// <param name="acceleratorView">the owner of the page</param>
        /// <param name="vm">the view model</param>
        public AcceleratorPageView(AcceleratorView acceleratorView, AcceleratorPageViewModel vm)
        {
            // The view model serial goes into the tag, so log lines and the list's Name tell
            // several pages apart.
            tag = string.Format("AcceleratorPageView[{0}]", vm.Serial);
            this.acceleratorView = acceleratorView;

            this.vm = vm;
            // From here on the view model can call OnNotify; the handlers dereference linearView
            // and bridge, so notifications must not arrive before CreateViews.
            this.vm.AddObserver(this);

            // Preload tick. It switches the bridge to animated tile creation. Returning true keeps
            // the timer firing while the accelerator is not shown, and returning false stops it
            // once AcceleratorShown reports true. SwapIn, SwapOut, ResetViews and
            // ResetViewsWithFocusControl stop it or restart it with their own interval.
            onShowTimer.Tick += (source, args) =>
            {
                FSLogger.Debug(tag + ".onShowTimer");
                bridge.AnimateCreate = true;

                if (!vm.AcceleratorShown())
                {
                    return true;
                }

                return false;
            };

            // One-shot tick, started by SwapOut: 667 ms after a hide it moves the list's focus
            // index back to the default position, with fromShow false. SwapIn and
            // OnHideAfterAnimation stop it before it fires.
            resetFocusTimer.Tick += (source, args) =>
            {
                ResetFocus(null, false);
                return false;
            };

            // One-shot tick, started by TrySetFocus(Tile) after it clears focus on the already
            // focused tile. 90 ms later it gives focus back to the list, but only if nothing else
            // took focus meanwhile. While it runs, TrySetFocus(bool) and OnFocused return at once.
            refocusTimer.Tick += (source, args) =>
            {
                if (FocusManager.Instance.GetCurrentFocusView() == null)
                {
                    FocusManager.Instance.SetCurrentFocusView(linearView);
                }

                return false;
            };

            // Fires once, 600 ms after ShowMenuOrClickedInfoIcon starts a tile's info-icon
            // animation. It selects the first menu entry of the recorded tile, which brings up
            // that tile's menu. It then turns list press feedback back on, which was turned off
            // when the timer started. The arrow keys and Return are ignored while this timer runs.
            InfoItemShowTimer.Tick += (source, args) =>
            {
                TileViewModel tileItemData = vm.GetTileViewModel(groupIndexForIconInfo, itemIndexForIconInfo);
                List<MenuItemData> menuItemDataList = tileItemData.CurrentElement?.MenuData;

                // call MenuView's selected tick to display menuView
                menuItemDataList[0]?.Selected();

                linearView.StatePressFeedbackEnable = true;

                return false;
            };
        }

        /// <summary>
        /// Set the recycler to use
        /// </summary>
        /// <param name="recycler">the recycler</param>
        public void SetViewRecycler(Recycler<AcceleratorBridge.AcceleratorType, TileView> recycler)
        {
            // Must be called before CreateViews: CreateViews hands this field to the new bridge,
            // and a later call reaches only the field, which OnEnlargeChanged and
            // OnHighContrastChanged clear.
            viewRecycler = recycler;
        }

        /// <summary>
        /// Builds the list from layout options, wires its focus, key and list events, gives it the
        /// bridge, adds it to its parent and binds the visibility tracker to it. It needs bridge
        /// and parentView set first, plus clippingViewForParallaxMotion when the wall flags are on.
        /// It is called only from CreateViews.
        /// </summary>
        private void CreateLinearView()
        {
            // Create option of linearView
            var options = new LinearView.Attributes();// Create the LinearView specific-attributes
            options.ListLeftPadding = GUIDef.ACCELERATOR_LEFT_SPACING;
            options.ListRightPadding = 40; // set right padding to 40 for 120p, when combined with the width of accelerator list. Immersive setting, don't change

            options.ItemSpacing = GUIDef.ACCELERATOR_ITEM_SPACING;
            options.GroupSpacing = GUIDef.ACCELERATOR_GROUP_SPACING;
            // ItemTopPad also feeds the item divider's Y position computed below.
            options.ItemTopPad = 70;
            options.PreloadFrontItemSize = GUIDef.PREVIEW_ITEM_CACHE_SIZE;
            options.PreloadBackItemSize = GUIDef.PREVIEW_ITEM_CACHE_SIZE;
            // Left at 5150 on normal builds; the Tizen lite branch below raises it to 1,000,000.
            options.RemindTimerInterval = 5150;
            options.ScrollAniDuration = 160;
            options.ClipOffset = 200;


            options.GroupDividerURL = GUIDef.IMG_GROUP_DIVIDER;                 // Because the Accelerator Divider image does not exist,
            options.HighContrastGroupDividerURL = GUIDef.IMG_GROUP_DIVIDER_HC;  // The Launcher Divider Image was added and changed to the size of the Accelerator.
            options.GroupDividerSize = new Size(2, 310, 0);     //Because the Launcher's divider is different in size from the Accelerator divider, include it under the option.
            options.GroupDividerPosY = 50;                                      //If the value of the divider image is different in the Launcher and accelerator, use the option.

            // Some helpers to improve smoothness #397777
            if (GUIDef.TIZEN_LITE_FLAG)
            {
                options.ScrollAniDuration = GUIDef.TIZEN_LITE_ANIMATION_DURATION;
                options.ItemPosXAniDuration = GUIDef.TIZEN_LITE_ANIMATION_DURATION;
                options.JumpFocusAniDuration = GUIDef.TIZEN_LITE_ANIMATION_DURATION;
                // On lite builds, scroll, item X and jump-focus animations all use the lite
                // duration. This overrides the ScrollAniDuration of 160 set above.
                options.RemindTimerInterval = 1000000;
            }


            // Because the Accelerator Divider image does not exist,
            // The image was added to Launcher Divider and changed to the size of Accelerator.
            options.ItemDividerURL = GUIDef.IMG_ITEM_DIVIDER;
            options.HighContrastItemDividerURL = GUIDef.IMG_ITEM_DIVIDER_HC;
            options.ItemDividerSize = new Size(2, 230, 0);
            // Worked value: 50 - 70 + 40 = 20, so moving ItemTopPad shifts the divider the
            // opposite way.
            options.ItemDividerPosY = 50 - options.ItemTopPad + 40;

            // Left Arrow URL
            options.LeftArrowURL = GUIDef.IMG_LEFT_ARROW;
            // Right Arrow URL
            options.RightArrowURL = GUIDef.IMG_RIGHT_ARROW;

            // The options are passed at construction. The Name combines the page tag with ".List"
            // so the view tree and logs identify this page's list.
            linearView = new FSLinearView(options);
            linearView.Name = tag + ".List";

            // set position, size and clip
            linearView.PositionUsesPivotPoint = true;
            linearView.PivotPoint = PivotPoint.TopLeft;
            linearView.Position = new Position(0, 0, 0);
            linearView.StateClipEnable = false;
            // Width comes from GUIDef and height is the fixed PageHeight of 320. UpdateSizeOfViews
            // reapplies the same pair after GUIDef values change.
            linearView.Size2D = new Size2D(GUIDef.WINDOW_WIDTH_ACCELERATOR, PageHeight);
            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                // Cancels the clipping view's -60 Y offset. The clipping view sits at (-10, -60)
                // in the parent and the list at (0, 60) inside it, so the list ends up at (-10, 0)
                // in parent coordinates.
                linearView.Position2D = new Position2D(0, 60);
            }

            linearView.Focusable = true;
            linearView.FocusRangeWidth = 40;

            if (!GUIDef.TIZEN_LITE_FLAG)
            {
                // if not tizen lite version, enable state bounce back
                // for tizen lite, bounce back costs time, make it unsmooth
                linearView.StateBounceBackEnable = true;
            }

            // focus gained and focus lost events
            linearView.FocusGained += LinearViewOnFocusGained;
            // FocusGained attaches OnKeyEvent and FocusLost detaches it, so keys reach this page
            // only while its list holds focus, unless SubscribeKeyEvent is called.
            linearView.FocusLost += LinearViewOnFocusLost;

            // linear event handler for LinearView
            linearView.LinearViewEvent += OnLinearEvent;

            // Set the list hide also to prevent linear view scroll when accelerator view initializing
            linearView.Opacity = 0;

            // Set Bridge
            linearView.SetBridge(bridge);

            // The list goes into the clipping view under the wall flags, otherwise straight into
            // the parent. DestroyLinearView and Destroy pick the parent with the same condition,
            // so the flags must keep their value between create and destroy.
            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                clippingViewForParallaxMotion.Add(linearView);
            }
            else
            {
                parentView.Add(linearView);
            }

            // bind list and visibility tracker
            listVisibilityTracker = new ListVisibilityTracker(linearView);
            // The tracker reports tiles that become partly visible (show/hide) and tiles that
            // become entirely visible or not (pause/resume).
            listVisibilityTracker.ItemVisibilityChanged += TileVisibilityChanged;
            listVisibilityTracker.ItemEntirelyVisibilityChanged += TileEntirelyVisibilityChanged;

            // list keyevent should be registered/unregistered on list focus gained/lost
        }

        /// <summary>
        /// Disposes the current Size2D object and assigns a new one, built from the current GUIDef
        /// width and PageHeight.
        /// </summary>
        public void UpdateSizeOfViews()
        {
            linearView.Size2D.Dispose();
            linearView.Size2D = new Size2D(GUIDef.WINDOW_WIDTH_ACCELERATOR, PageHeight);
        }

        /// <summary>
        /// Resets the bridge's FirstFocus flag and detaches the key handler, so keys pressed
        /// elsewhere no longer drive this list.
        /// </summary>
        private void LinearViewOnFocusLost(object sender, EventArgs eventArgs)
        {
            // Make First Focus true when PressFeedback does not overlap
            bridge.FirstFocus = true;
            linearView.KeyEvent -= OnKeyEvent;
        }


        private void LinearViewOnFocusGained(object o, EventArgs eventArgs)
        {
            // Removing before adding keeps a single subscription if FocusGained fires twice
            // without a FocusLost in between; removing a handler that is not attached does nothing
            // in C#.
            linearView.KeyEvent -= OnKeyEvent;
            linearView.KeyEvent += OnKeyEvent;
            Singleton.Resolve<ViewController>().OnAcceleratorFocusGained();
        }

        /// <summary>
        /// Undoes CreateLinearView. It detaches the tracker callbacks and disposes the tracker,
        /// detaches the key and list events, removes the list from the parent it was added to and
        /// disposes it.
        /// </summary>
        private void DestroyLinearView()
        {
            listVisibilityTracker.ItemVisibilityChanged -= TileVisibilityChanged;
            listVisibilityTracker.ItemEntirelyVisibilityChanged -= TileEntirelyVisibilityChanged;
            listVisibilityTracker.Dispose();
            listVisibilityTracker = null;

            linearView.KeyEvent -= OnKeyEvent;
            linearView.LinearViewEvent -= OnLinearEvent;
            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                clippingViewForParallaxMotion.Remove(linearView);
            }
            else
            {
                parentView.Remove(linearView);
            }
            linearView.Dispose();
            linearView = null;
        }

        /// <summary>
        /// Create the views owning to current page
        /// </summary>
        /// <param name="parentObj">the parent view when the accelerator view is added</param>
        internal override void CreateViews(object parentObj)
        {
            FSLogger.Debug(tag + ".CreateViews");

            // If parentObj is not a View, only an error is logged. No animations, bridge or list
            // are created, so every member that uses them fails until CreateViews succeeds.
            parentView = (parentObj as View);
            if (parentView == null)
            {
                FSLogger.Error("parent view is null");
            }
            else
            {
                if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
                {
                    // Clips the list to a 2020 × 570 box at (-10, -60), cutting off whatever the
                    // parallax appear and disappear motions move outside that box.
                    clippingViewForParallaxMotion = new View();
                    clippingViewForParallaxMotion.Size2D = new Size2D(2020, 570);
                    clippingViewForParallaxMotion.Position2D = new Position2D(-10, -60);
                    clippingViewForParallaxMotion.ClippingMode = ClippingModeType.ClipToBoundingBox;

                    parentView.Add(clippingViewForParallaxMotion);
                }

                // create the animation for triggering swap-in/swap-out of title
                titleSwapInAni = new AnimationExtension(titleSwapDuration);
                titleSwapOutAni = new AnimationExtension(titleSwapDuration);
                // With StopFinal, stopping or clearing a title fade leaves the title at its target
                // opacity rather than partway.
                titleSwapInAni.EndAction = Animation.EndActions.StopFinal;
                titleSwapOutAni.EndAction = Animation.EndActions.StopFinal;
                // An AnimationExtension, so SwapIn and SwapOut can give each property its own
                // delay and duration through AnimationToExtension.
                linearViewAnimation = new AnimationExtension(linearViewAnimationDuration);
                linearViewAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;

                // create the tile view factory for LinearView
                bridge = new AcceleratorBridge(this, Singleton.Resolve<ViewController>().GetTileViewFactory(), new List<IReadOnlyList<TileViewModel>>(), new List<TileViewModel>());
                // Passes on whatever recycler SetViewRecycler stored earlier, possibly none.
                bridge.SetViewRecycler(viewRecycler);

                // create the linear view
                CreateLinearView();
            }
        }

        /// <summary>
        /// Destory the accelerator page views
        /// </summary>
        public void Destroy()
        {
            // destroy animations
            if (titleSwapInAni != null)
            {
                // Each animation is cleared of its targets before disposal and then nulled, so the
                // null checks skip it on a second pass.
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

            // destory the linear view
            DestroyLinearView();
            // The clipping view is removed only after DestroyLinearView has taken the list out of
            // it and disposed it.
            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                parentView.Remove(clippingViewForParallaxMotion);
                clippingViewForParallaxMotion.Dispose();
                clippingViewForParallaxMotion = null;
            }

            if (bridge != null)
            {
                // The bridge goes after the list, since the list was using it as its bridge until
                // DestroyLinearView disposed it.
                bridge.Dispose();
                bridge = null;
            }
            // destory the timers
            if (onShowTimer != null)
            {
                // Timers are stopped before disposal, so their ticks, which use bridge, linearView
                // and vm, do not fire on released objects.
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

            if (InfoItemShowTimer != null)
            {
                InfoItemShowTimer.Stop();
                InfoItemShowTimer.Dispose();
                InfoItemShowTimer = null;
            }
        }

        // called when the items go entirely in or out window
        // resume: the visibility state

        private void TileEntirelyVisibilityChanged(int group, int item, bool resume)
        {
            // Ignores -1 indices and indices beyond the list's current counts, for example a
            // report about an item already removed. Only a loaded TileView is paused or resumed.
            if (group != -1 && item != -1 && linearView.GetGroupCount() > group && linearView.GetItemCount(group) > item)
            {
                var tileView = linearView.GetLoadedItemView(group, item) as TileView;
                if (tileView == null)
                {
                    return;
                }

                FSLogger.Debug(string.Format("{0} PauseAndResume ({1})", tag, resume));
                tileView.PauseAndResume(resume);
            }
        }

        // the call back when tile are horizontally visible in the screen
        // tile: the visible tile
        // tileVisible: visible or not
        void TileVisibilityChanged(Tile tile, bool tileVisible)
        {
            // The tile may be null; the null-conditional calls then only log and skip InvokeShow
            // or InvokeHide.
            if (tileVisible)
            {
                FSLogger.Debug(tag + " Tile.Show: " + tile?.ID + " (" + tile?.CurrentElement?.Title + ")");
                tile?.InvokeShow();
            }
            else
            {
                FSLogger.Debug(tag + " Tile.Hide: " + tile?.ID + " (" + tile?.CurrentElement?.Title + ")");
                tile?.InvokeHide();
            }
        }


        /// <summary>
        /// Returns true only when the focused tile has an element whose TileFocusable is false; a
        /// tile with no element counts as focusable. The index comes from the list's own focus
        /// index.
        /// </summary>
        private bool CheckUnfocusable()
        {
            int groupIndex, itemIndex;

            linearView.GetFocusItemIndex(out groupIndex, out itemIndex);
            TileViewModel tileViewModel = vm.GetTileViewModel(groupIndex, itemIndex);

            if (tileViewModel.CurrentElement?.TileFocusable == false)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handle KeyEvents
        /// </summary>
        /// <param name="source">The sender</param>
        /// <param name="args">The eventArgs</param>
        private bool OnKeyEvent(object source, View.KeyEventArgs args)
        {
            // Returning false leaves an incomplete event to other handlers.
            if (null == args || null == args.Key)
            {
                FSLogger.Debug("Received null key event");
                return false;
            }

            FSLogger.Debug(string.Format("{0}.KeyEventHandler [KeyCode] : {1} [KeyPressedName] : {2} [KeyState] : {3} [KeyTime] : {4}"
                ,tag, args.Key.KeyCode, args.Key.KeyPressedName, args.Key.State, args.Key.Time));

            // Only key-down events do anything; key-up and other states fall through to return
            // false.
            if (args.Key.State == Key.StateType.Down)
            {
                RemoteUtil.SetLastInputRemoteType(args.Key.DeviceName);
                // Focus moves go through the event source, which must be a LinearView; index
                // queries go through linearView.
                LinearView onAirGroupView = source as LinearView;
                if (onAirGroupView == null)
                {
                    FSLogger.Error("key source view is null");
                    return false;
                }

                int groupIndex, itemIndex;
                // This index is what Return acts on; Left and Right read it again after each move.
                linearView.GetFocusItemIndex(out groupIndex, out itemIndex);
                switch (args.Key.KeyPressedName)
                {
                    //keymapping
                    case "XF86VoiceControl":
                        {
                            int action = 0;
                            // The voice action name and step count come from two vconf keys. For
                            // MOVE_LEFT_BY_N or MOVE_RIGHT_BY_N with step 3, focus moves three
                            // tiles. Unlike the arrow keys, voice moves do not skip unfocusable
                            // tiles.
                            string strAction = Vconf.GetString("memory/voice-app/voice_control_action");
                            Vconf.GetInt("memory/voice-app/voice_control_number", out action);
                            FSLogger.Debug("action=" + strAction + ", step=" + action);

                            switch (strAction)
                            {
                                case "MOVE_LEFT_BY_N":
                                    for (var i = 0; i < action; i++)
                                    {
                                        onAirGroupView.MoveFocus("Left");
                                    }
                                    break;

                                case "MOVE_RIGHT_BY_N":
                                    for (var i = 0; i < action; i++)
                                    {
                                        onAirGroupView.MoveFocus("Right");
                                    }
                                    break;

                                case "PREVIOUS":
                                    onAirGroupView.MoveFocus("Left");
                                    break;

                                case "NEXT":
                                    onAirGroupView.MoveFocus("Right");
                                    break;

                                default:
                                    // Not handled intent_action
                                    // Not move focused for preventing not focusable views
                                    break;
                            }
                        }
                        break;
                    case "Left":
                        {
                            // when info icon animation is running, we don't let user press Left key
                            if (InfoItemShowTimer.IsRunning())
                            {
                                FSLogger.Debug("Skip AcceleratorView m_KeyEventHandler : InfoIcon animation is Running");
                                return false;
                            }

                            FSLogger.Debug("AcceleratorView m_KeyEventHandler Press Left");

                            // Moves left once. If the new tile is unfocusable, it keeps moving
                            // left until a focusable tile or the first item, counting moves in
                            // actionByN. Example: focus on item 3, items 2 and 1 unfocusable, item
                            // 0 focusable. Focus goes to 2, then 1, then 0 and stops with
                            // actionByN = 3. Had item 0 also been unfocusable, three Right moves
                            // would return focus to item 3.
                            onAirGroupView.MoveFocus(args.Key.KeyPressedName);
                            linearView.GetFocusItemIndex(out groupIndex, out itemIndex);
                            if (CheckUnfocusable())
                            {
                                // search forward focusable item
                                int actionByN = 1;
                                while (!linearView.IsFirst(groupIndex, itemIndex))
                                {
                                    onAirGroupView.MoveFocus(args.Key.KeyPressedName);
                                    linearView.GetFocusItemIndex(out groupIndex, out itemIndex);
                                    ++actionByN;

                                    if (!CheckUnfocusable())
                                    {
                                        break;
                                    }
                                }

                                // If there is not focusable tile, then rewind the focus
                                if (linearView.IsFirst(groupIndex, itemIndex) && CheckUnfocusable())
                                {
                                    for (int i = 0; i < actionByN; i++)
                                    {
                                        onAirGroupView.MoveFocus("Right");
                                    }
                                }
                            }
                        }
                        break;

                    case "Right":
                        {
                            // when info icon animation is running, we don't let user press Right key
                            if (InfoItemShowTimer.IsRunning())
                            {
                                FSLogger.Debug("Skip AcceleratorView m_KeyEventHandler : InfoIcon animation is Running");
                                return false;
                            }

                            FSLogger.Debug("AcceleratorView m_KeyEventHandler Press Right");

                            // Mirror of Left: it searches rightwards up to the last item and, if
                            // every tile on the way is unfocusable, moves Left actionByN times
                            // back to where it started.
                            onAirGroupView.MoveFocus(args.Key.KeyPressedName);
                            linearView.GetFocusItemIndex(out groupIndex, out itemIndex);
                            if (CheckUnfocusable())
                            {
                                // search forward focusable item
                                int actionByN = 1;
                                while (!linearView.IsLast(groupIndex, itemIndex))
                                {
                                    onAirGroupView.MoveFocus(args.Key.KeyPressedName);
                                    linearView.GetFocusItemIndex(out groupIndex, out itemIndex);
                                    ++actionByN;

                                    if (!CheckUnfocusable())
                                    {
                                        break;
                                    }
                                }

                                // If there is not focusable tile, then rewind the focus
                                if (linearView.IsLast(groupIndex, itemIndex) && CheckUnfocusable())
                                {
                                    for (int i = 0; i < actionByN; i++)
                                    {
                                        onAirGroupView.MoveFocus("Left");
                                    }
                                }
                            }
                        }
                        break;

                    case "Up":
                        {
                            // when info icon animation is running, we don't let user press Up key
                            if (InfoItemShowTimer.IsRunning())
                            {
                                FSLogger.Debug("Skip AcceleratorView m_KeyEventHandler : InfoIcon animation is Running");
                                return false;
                            }

                            FSLogger.Debug("AcceleratorView m_KeyEventHandler Press Up");

                            // open setting menu here
                            ShowFocusedItemMenu();
                        }
                        break;

                    case "Down":
                        {
                            // when info icon animation is running, we don't let user press Down key
                            if (InfoItemShowTimer.IsRunning())
                            {
                                FSLogger.Debug("Skip AcceleratorView m_KeyEventHandler : InfoIcon animation is Running");
                                return false;
                            }

                            FSLogger.Debug("AcceleratorView m_KeyEventHandler Press Down");

                            // Down hands focus to the launcher through the ViewController.
                            Singleton.Resolve<ViewController>().FocusToLauncher();
                        }
                        break;
                    case "Return":
                        {
                            // when info icon animation is running, we don't let user press Return key
                            if (InfoItemShowTimer.IsRunning())
                            {
                                FSLogger.Debug("Skip AcceleratorView m_KeyEventHandler : InfoIcon animation is Running");
                                return false;
                            }

                            FSLogger.Debug("AcceleratorView m_KeyEventHandler Press Return");

                            // solving multiple select key issue
                            // a single press may deliver several Return key events (about 4 - 7),
                            // so the Select event is controlled by the time gap between them

                            long keyEventTimestamp = args.Key.Time == 0 ? DateTimeOffset.Now.ToUnixTimeMilliseconds() : args.Key.Time;

                            // On the first press both stored values are 0, so any timestamp
                            // passes. Later presses must land at least lastGapTimeOfSelectKey ms
                            // after the last accepted one.
                            if (keyEventTimestamp - lastTimeStampOfSelectKey >= lastGapTimeOfSelectKey)
                            {
                                long currentGenTimestamp  = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                                lastTimeStampOfSelectKey = keyEventTimestamp;
                                Singleton.Resolve<ViewController>().OnFocusedItemSelected();
                                this.ItemClick(groupIndex, itemIndex);

                                // The gap is the time spent selecting. Repeats stamped while that
                                // work was running fall inside the window and are dropped.
                                lastGapTimeOfSelectKey = DateTimeOffset.Now.ToUnixTimeMilliseconds() - currentGenTimestamp ;
                            }
                            else
                            {
                                FSLogger.Debug("Skip Accelerator Item Click");
                            }

                        }
                        break;

                    default:
                        FSLogger.Debug("AcceleratorView m_KeyEventHandler Press Default " + args.Key.KeyPressedName);
                        break;
                }
            }

            // Every return in this handler is false, so the list never sees the key as consumed
            // here.
            return false;
        }

        // handle KeyEvent
        private void ItemClick(int groupIndex, int itemIndex)
        {
            // Needs a loaded TileView; a tile outside the loaded range is only logged. If the
            // tile's OnSelected returns true, the view model performs the click; otherwise the
            // tile has handled the selection itself.
            TileViewModel tileViewModel = vm.GetTileViewModel(groupIndex, itemIndex);
            TileView tile = linearView.GetLoadedItemView(groupIndex, itemIndex) as TileView;
            if (tile == null)
            {
                FSLogger.Debug("Tile view is null, maybe out of screen!");
                return;
            }

            if (tile.OnSelected(tileViewModel))
            {
                FSLogger.Debug("Invoke OnSelected event here");
                vm.OnItemClick(groupIndex, itemIndex);
            }
            else
            {
                FSLogger.Debug("Invoke OnSelected event in tileview");
            }
        }

        /// <summary>
        /// Show menu of current focused item
        /// </summary>
        internal bool ShowFocusedItemMenu()
        {
            int groupIndex, itemIndex;
            // Uses the list's current focus index; ShowMenuOrClickedInfoIcon can also be called
            // directly with any index.
            linearView.GetFocusItemIndex(out groupIndex, out itemIndex);

            return ShowMenuOrClickedInfoIcon(groupIndex, itemIndex);
        }

        internal bool ShowMenuOrClickedInfoIcon(int groupIndex, int itemIndex)
        {
            // Returns true only when a menu was created. There are two paths. When the tile's
            // UiExtension sets show_menu_on_focus, it plays the info-icon animation and lets
            // InfoItemShowTimer open the menu 600 ms later. Otherwise it opens the menu at once
            // above the tile. A tile without menu items returns false straight away.
            TileViewModel tileViewModel = vm.GetTileViewModel(groupIndex, itemIndex);

            // "hasShowMenu == false", we don't show the InfoIcon
            if (tileViewModel.HasMenuItem() == false)
            {
                return false;
            }

            var menuItemJObject = tileViewModel.CurrentElement.UiExtension;
            // A missing UiExtension or show_menu_on_focus flag counts as false and takes the
            // direct menu path.
            AcceleratorIndicatorView.IndicatorExtension menuProperty = menuItemJObject?.ToObject<AcceleratorIndicatorView.IndicatorExtension>();

            // If have focus and need Info Icon output
            bool isMenuShowOnFocus = menuProperty?.show_menu_on_focus ?? false;

            if (isMenuShowOnFocus == true)
            {
                // when Timer is running, we don't do anything.
                if (InfoItemShowTimer.IsRunning() == true)
                {
                    return false;
                }

                var tile = linearView.GetLoadedItemView(groupIndex, itemIndex) as TileView;
                if (tile != null)
                {
                    tile.ShowInfoIconAnimation();
                }

                // mark the current index for animation start event
                groupIndexForIconInfo = groupIndex;
                itemIndexForIconInfo = itemIndex;

                // Press feedback stays off until the timer tick turns it back on.
                linearView.StatePressFeedbackEnable = false;

                InfoItemShowTimer.Start();

                // Returns false even though a menu will appear once the timer fires.
                return false;
            }
            else // not need InfoIcon Output, Original Operation
            {
                var menuList = tileViewModel.CurrentElement?.MenuData;

                if (menuList == null || menuList.Count == 0)
                {
                    return false;
                }

                // A null position means the tile is not loaded; no menu is created and the method
                // returns false.
                Position2D pos = CalculateMenuPosition(groupIndex, itemIndex);

                if (pos != null)
                {
                    // StateSelectEnable is set before the menu is created. While it is set,
                    // StateChanged events do not fade group titles back in. CheckLinearViewState
                    // clears it again.
                    linearView.StateSelectEnable = true;
                    CreateMenu(tileViewModel, pos, bridge.GetMenuWidth(tileViewModel), null);
                    // The position object is disposed as soon as CreateMenu returns.
                    pos.Dispose();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// After a menu, the list may stay in the Select state. This refocuses the list and clears
        /// StateSelectEnable inside a FocusHolder. ResetViews and SwapOut call it.
        /// </summary>
        private void CheckLinearViewState()
        {
            FSLogger.Debug(string.Format("Reset {0}'s focus status after hide menu, StateSelectEnable = {1}, current state = {2}",
                tag, linearView.StateSelectEnable, linearView.CurrentState));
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
        /// Calculate the menu position
        /// </summary>
        /// <returns></returns>
        private Position2D CalculateMenuPosition(int groupIndex, int itemIndex)
        {
            // Returns null when the tile is not loaded. Otherwise it takes the tile's horizontal
            // centre and its top edge relative to parentView, raised by 23. Example: a tile at
            // (300, 100) with width 200 gives (400, 77).
            TileView tile = linearView.GetLoadedItemView(groupIndex, itemIndex) as TileView;
            FSLogger.Debug(string.Format("AcceleratorPageView.CalculateMenuPositionX group index = {0}, item index = {1} class = {2}",
                                         groupIndex, itemIndex, tile?.GetTypeName() ?? "NULL"));
            if (tile == null)
            {
                return null;
            }

            Position2D menuPos = tile.GetRelativePosition(parentView);
            int menuPosX = (int)(menuPos.X + tile.Size2D.Width / 2f);
            int menuPosY = menuPos.Y - 23;   // MenuView's ScreenShot is cut from shadow
            menuPos.Dispose();
            menuPos = null;
            return new Position2D(menuPosX, menuPosY);
        }

        /// <summary>
        /// Dim the list
        /// </summary>
        /// <param name="bDim">Whether to dim or undim</param>
        /// <param name="focusedTile">The highlight tile when dim (also group-type divider)</param>
        internal void Dim(bool bDim, Tile focusedTile = null)
        {
            if (bDim)
            {
                // A null tile, or one not found in this page, dims the whole list without a
                // highlight (false, 0, 0); otherwise the tile's group and item are kept bright.
                ListViewModel.Position focusedTilePos = focusedTile == null ? null : vm.GetPosition(focusedTile);
                if (focusedTilePos == null)
                {
                    linearView.DimListOnShowMenu(false, 0, 0);
                }
                else
                {
                    linearView.DimListOnShowMenu(true, focusedTilePos.Group, focusedTilePos.Item);
                }
            }
            else
            {
                linearView.UndimListOnHideMenu();
            }
        }

        /// <summary>
        /// Takes the finish kind that OnLinearEvent passes as param[0]. 1 ends a parallax appear
        /// and is only logged. 2 ends a parallax disappear (started by HideWithParallaxMotion) and
        /// completes the hide with an unanimated SwapOut. Any other value is only logged.
        /// </summary>
        void ParallaxMotionFinishedHandler(int parallaxMotionFinishedArgs)
        {
            if(parallaxMotionFinishedArgs == 1)
            {
                FSLogger.Debug("Parallax Appear Finished");
            }
            else if(parallaxMotionFinishedArgs == 2)
            {
                FSLogger.Debug("Parallax Disappear Finished");
                SwapOut(ViewController.FocusMoveDirection.None, ShowAnimationMode.None);
            }
            else
            {
                FSLogger.Debug("Regacy Appear");
            }
        }

        // handle event in LinearView
        private void OnLinearEvent(object sender, LinearView.ListEventArgs args)
        {
            FSLogger.Debug(string.Format("{0}.OnLinearEvent EventType = {1}", tag, args.EventType));
            // For focus and state events the two parameters are group and item; for
            // AppearAnimationFinished, param[0] is the finish kind.
            var group = args.param[0];
            var item = args.param[1];
            switch (args.EventType)
            {
                case LinearView.ListEventType.ItemFocused:
                    FSLogger.Debug(string.Format("CurrentState = {0}", linearView.CurrentState));
                    // Focus on item 0 of a group fades that group's title out, unless the list is
                    // in the Select state, as it is while a menu is open.
                    if (item == 0)
                    {
                        if (linearView.CurrentState != LinearView.States.Select)
                        {
                            ShowOrHideGroupTitle(group, false);
                        }
                    }
                    break;

                case LinearView.ListEventType.StateChanged:
                    FSLogger.Debug(string.Format("StateSelectEnable = {0}", linearView.StateSelectEnable));
                    // A state change reported for item 0 while StateSelectEnable is off fades that
                    // group's title back in.
                    if ((item == 0) && (linearView.StateSelectEnable == false))
                    {
                        ShowOrHideGroupTitle(group, true);
                    }
                    break;

                case LinearView.ListEventType.AppearAnimationFinished:
                    ParallaxMotionFinishedHandler(args.param[0]);
                    break;

                default:
                    break;
            }
        }

        private void ShowOrHideGroupTitle(int groupIndex, bool isShow)
        {
            FSLogger.Debug(string.Format("group = {0}, isShow = {1}", groupIndex, isShow));
            // The title must be a TextLabel; anything else, or no title, is logged and ignored.
            TextLabel curGrpTitle = linearView.GetGroupTitle(groupIndex) as TextLabel;
            if (curGrpTitle == null)
            {
                FSLogger.Debug("ShowOrHideGroupTitle error: title is null");
                return;
            }

            // The title fades in only while StateSelectEnable is off, and fades out whenever
            // isShow is false. A request to show a title while select is enabled does nothing.
            if (isShow && linearView.StateSelectEnable == false)
            {
                titleSwapInAni.Clear();
                titleSwapInAni.AnimateTo(curGrpTitle, "Opacity", 1);
                titleSwapInAni.Play();
                curGrpTitle.Text = curGrpTitle.Text;    // force refresh title string
            }
            else if (!isShow)
            {
                titleSwapOutAni.Clear();
                titleSwapOutAni.AnimateTo(curGrpTitle, "Opacity", 0);
                titleSwapOutAni.Play();
            }
        }

        /// <summary>
        /// Turns press feedback on or off directly; the info-icon path also changes this flag and
        /// restores it in its timer tick.
        /// </summary>
        internal void SetPressFeedbackEnable(bool enable)
        {
            linearView.StatePressFeedbackEnable = enable;
        }
        private void DestroyMenu()
        {
            // Destroy Menu if focused tile is changed
            if(Singleton.Resolve<ViewController>().GetFocusViewType().Type == FocusType.AcceleratorMenu && IsVisible())
            {
                linearView.FocusToSelf();
            }
        }

        /// <summary>
        /// Handle the notification from view model
        /// </summary>
        /// <param name="args">the event args</param>
        public override void OnNotify(FSViewModelEventArgs args)
        {
            FSLogger.Debug(tag + ".OnNotify " + args.ToString());

            // Every structural change except UpdateGroup and DiffFinished then takes focus back
            // from an open menu. UpdateItem does this only when the updated tile is the focused
            // one.
            switch (args.Type)
            {
                case FSEventArgs.FSEventType.ViewModelUpdateItem:
                    OnUpdateItem(args.GroupIndex, args.ItemIndex, args.Tile);

                    int focusedGroup, focusedItem;
                    linearView.GetFocusItemIndex(out focusedGroup, out focusedItem);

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

                case FSEventArgs.FSEventType.ViewModelDiffFinished:
                    // After a diff, tile creation stops animating, the bridge is told the diff is
                    // complete, and the tracker checks visibility again against the new layout.
                    bridge.AnimateCreate = false;
                    bridge.DiffFinished();
                    listVisibilityTracker.NotifyDataChanged();
                    break;

                case FSEventArgs.FSEventType.ViewModelReset:
                    // A full reset also decides where focus goes, since the focused tile may have
                    // disappeared.
                    ResetViewsWithFocusControl();
                    break;
            }
        }

        /// <summary>
        /// Set focus to the tile
        /// </summary>
        /// <param name="focusedTile">the target tile to focus on</param>
        /// <returns>Whether accelerator page can accept the new focused tile</returns>
        public bool TrySetFocus(Tile focusedTile)
        {
            // Returns false for a null tile or one not in this page, and true otherwise. If the
            // list already focuses that exact tile, focus is cleared under a FocusBlocker and
            // refocusTimer gives it back 90 ms later. Any other tile is focused through
            // SimulateSetFocusTo.
            FSLogger.Debug("AcceleratorPageView.TrySetFocus(Tile focusedTile)");

            if (focusedTile == null)
            {
                FSLogger.Debug("focusedTile == null");
                return false;
            }

            ListViewModel.Position position = vm.GetPosition(focusedTile);
            if (position == null)
            {
                FSLogger.Debug("position == null");
                return false;
            }

            FSLogger.Debug("Group: " + position.Group + " /Item: " + position.Item);

            int currentGroup, currentItem;

            linearView.GetFocusItemIndex(out currentGroup, out currentItem);

            if (linearView.HasFocus() && currentGroup == position.Group && currentItem == position.Item)
            {
                using (new FocusBlocker(FocusBlocker.BlockType.Accelerator))
                {
                    FocusManager.Instance.ClearFocus();
                }

                refocusTimer.Start();
                return true;
            }

            SimulateSetFocusTo(position.Group, position.Item);

            return true;
        }

        /// <summary>
        /// Set focus, the default focused will be passed if applicable
        /// </summary>
        /// <param name="withDefaultFocus">whether the default focused is set as the focused tile</param>
        public void TrySetFocus(bool withDefaultFocus = false)
        {
            // Skipped while refocusTimer is pending, so a restore already under way is not
            // overridden.
            FSLogger.Debug(string.Format("AcceleratorPageView.TrySetFocus(bool withDefaultFocus) withDefaultFocus = {0}", withDefaultFocus));

            if (refocusTimer.IsRunning())
            {
                FSLogger.Debug("refocusTimer running, ignore");

                // need to refocus, ignore this call simply
                return;
            }

            // The view model's forced position is used only when withDefaultFocus is true.
            ListViewModel.Position forcedFocus = withDefaultFocus ? vm.GetForcedFocusPosition() : null;
            if (forcedFocus != null)
            {
                FSLogger.Debug("SetInitialFocus forcedFocus = " + forcedFocus);
                SimulateSetFocusTo(forcedFocus.Group, forcedFocus.Item);
            }
            else
            {
                // If the tile at the list's focus index is unfocusable, the groups and their items
                // are scanned in order for the first tile whose TileFocusable is explicitly true.
                // Unlike CheckUnfocusable, an element-less tile does not qualify here.
                if (CheckUnfocusable())
                {
                    bool setFocus = false;
                    for (int groupIndex = 0; groupIndex < linearView.GetGroupCount(); groupIndex++)
                    {
                        for (int itemIndex = 0; itemIndex < linearView.GetItemCount(groupIndex); itemIndex++)
                        {
                            TileViewModel tileViewModel = vm.GetTileViewModel(groupIndex, itemIndex);
                            if (tileViewModel.CurrentElement?.TileFocusable == true)
                            {
                                FSLogger.Error(string.Format("found focusable item ({0}, {1})", groupIndex, itemIndex));
                                linearView.SetFocusTo(groupIndex, itemIndex);
                                setFocus = true;
                                FSLogger.Debug(string.Format("Find Focusable Tile item = [{0}][{1}]", groupIndex, itemIndex));
                                break;
                            }
                        }
                        if (setFocus) break;
                    }
                    if (setFocus == false)
                    {
                        // every tile of accelerator is not focusable type!
                        FSLogger.Error("all tiles of accelerator are unfocusable type !");
                        // Returns before the header state below is updated.
                        return;
                    }
                }
                else
                {
                    linearView.FocusToSelf();
                }
            }

            // HeaderEnableState is on exactly when item (0, 0) is explicitly unfocusable.
            TileViewModel item = vm.GetTileViewModel(0, 0);
            if (item.CurrentElement?.TileFocusable == false)
            {
                FSLogger.Debug(string.Format("first item is unfocusable - set HeaderEnableState"));
                linearView.HeaderEnableState = true;
            }
            else
            {
                linearView.HeaderEnableState = false;
            }
        }

        /// <summary>
        /// An on-screen target, measured at its focused width, gets a normal SetFocusTo. An
        /// off-screen one is focused without the scroll animation. If the list has focus, it drops
        /// focus and takes the new index. It then calls SetFocusTo with false, clears focus again
        /// with list animation off, and hands focus back to the list, all inside a FocusHolder.
        /// </summary>
        private void SimulateSetFocusTo(int groupIndex, int itemIndex)
        {
            FSLogger.Debug("Simulate SetFocusTo, aiming to avoid delay of list scroll");
            // The size returned by the bridge is disposed when the using block ends, on both the
            // early-return and fall-through paths.
            using (Size itemSize = bridge.GetFocusedSize(groupIndex, itemIndex))
            {
                if (linearView.IsOnScreen(groupIndex, itemIndex, true, itemSize.Width))
                {
                    linearView.SetFocusTo(groupIndex, itemIndex);
                    return;
                }
            }

            FSLogger.Debug("Next focus item is not on screen, need to remove animation of list scroll");
            // for performance, not call LinearView.SetFocusTo which will trigger much LinearEvent

            if (linearView.HasFocus())
            {
                FocusManager.Instance.ClearFocus();
                linearView.SetCurFocusIndex(groupIndex, itemIndex);
            }
            linearView.SetFocusTo(groupIndex, itemIndex, false);

            using (new FocusHolder())
            {
                // The previous animation flag is put back, so this method does not leave
                // animations disabled.
                bool originAniState = linearView.StateAnimationEnable;
                linearView.StateAnimationEnable = false;
                FocusManager.Instance.ClearFocus();
                linearView.StateAnimationEnable = originAniState;
                FocusManager.Instance.SetCurrentFocusView(linearView);
            }
        }

        /// <summary>
        /// Reset the views of accelerator view
        /// </summary>
        /// <param name="needDefaultFocus">need reset default-focus</param>
        /// <param name="defaultFocus">the item which should be the default focused</param>
        public void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null)
        {
            // Stops preloading, leaves any menu Select state and reloads the bridge with the view
            // model's current data and groups. It then updates group dividers and, by default,
            // resets focus as if coming from a show (fromShow true).
            FSLogger.Debug(tag + ".ResetViews data=" + TileUtils.Describe(vm.GetDataList()));

            onShowTimer.Stop();

            CheckLinearViewState();

            IReadOnlyList<IReadOnlyList<TileViewModel>> data = vm.GetDataList();
            IReadOnlyList<TileViewModel> group = vm.GetGroupList();

            bridge.Reset(data, group);

            UpdateGroupDividerVisibility();

            if (needDefaultFocus)
            {
                ResetFocus(defaultFocus, true);
            }

            FSLogger.Debug(tag + ".ResetViews done");
        }

        private void ResetViewsWithFocusControl()
        {
            FSLogger.Debug("$" + tag + ".ResetViewsWithFocusControl");

            // An empty bridge means there is no focused tile to keep, so the page is simply
            // rebuilt with default focus.
            if (bridge.GetTotalCount() == 0)
            {
                // [CoBA_M] There is no focused item(last item is deleted?), but accelerator is visible, set focus to first item
                ResetViews();
                return;
            }

            // check last focused tile is still valid
            int curGroupIndex, curItemIndex;
            linearView.GetFocusItemIndex(out curGroupIndex, out curItemIndex);

            // The focused tile is read from the bridge, which still holds the old data, and looked
            // up in the view model's new data.
            Tile focusedTile = bridge.GetDataItem(curGroupIndex, curItemIndex).Tile;
            ListViewModel.Position position = vm.FindChildPosition(focusedTile);
            // The focused tile is gone while the list holds focus. Focus is cleared without
            // events, the page is rebuilt without default focus, and focus moves to the next
            // focusable position after the removed tile, or to the launcher if there is none.
            if (position == null && linearView.HasFocus())
            {
                using (new FocusBlocker(FocusBlocker.BlockType.Accelerator))
                {
                    FocusManager.Instance.ClearFocus();
                }

                ResetViews(false);
                ListViewModel.Position nextFocusedPosition = vm.GetNextFocusablePosition(focusedTile);
                if (nextFocusedPosition == null)
                {
                    FSLogger.Error("No focusable item in current Accelerator page!");
                    Singleton.Resolve<ViewController>().FocusToLauncher();
                }
                else
                {
                    linearView.SetFocusTo(nextFocusedPosition.Group, nextFocusedPosition.Item);
                }
            }
            else
            {
                // Otherwise the page is rebuilt and keeps the old tile as the default focus only
                // if the accelerator is shown and the tile still exists. After that, preloading
                // restarts at preloadInterval if the view model has unloaded items.
                ResetViews(true, Singleton.Resolve<ViewController>().IsShown() && position != null ? vm.GetTileViewModel(position.Group, position.Item) : null);

                // hack: start preload to reduce delay when reset fullview
                onShowTimer.Stop();
                if (vm.HasUnloadItems)
                {
                    FSLogger.Debug(tag + ".onShowTimer(preloadInterval) Start");
                    onShowTimer.Interval = preloadInterval;
                    onShowTimer.Start();
                }
            }
        }
        //
        // view update control methods
        //
        private void OnInsertTile(int groupIndex, int itemIndex, TileViewModel tile)
        {
            bridge.InsertItem(groupIndex, itemIndex, tile);
            // After an insert, the list shows its start.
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

        private void OnUpdateGroup(int groupIndex, TileViewModel tile)
        {
            bridge.UpdateGroup(groupIndex, tile);

            // Updating group g rechecks divider g-1, which sits before it; group 0 has no earlier
            // divider.
            int beforeIndex = groupIndex - 1;
            if (beforeIndex >= 0)
            {
                UpdateGroupDividerVisibility(beforeIndex);
            }
        }

        private void UpdateGroupDividerVisibility()
        {
            // Runs i from 0 to group count - 2, because the last group has no divider after it.
            // With 0 or 1 groups the loop does not run.
            for (int i = 0; i < vm.GetGroupList().Count - 1; i++)
            {
                UpdateGroupDividerVisibility(i);
            }
        }

        private void UpdateGroupDividerVisibility(int groupIndex)
        {
            View divider = linearView.GetGroupDivider(groupIndex);
            if (divider == null)
            {
                FSLogger.Error(string.Format("Error: Group[{0}] does not have divider!", groupIndex));
                return;
            }

            // Whether a divider shows is decided by the bridge; this only applies the result.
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
            FSLogger.Debug(string.Format("{0}.Update item groupIndex={1} itemIndex={2}", tag, groupIndex, itemIndex));

            // Compares the loaded view's size with the size the new data needs. If they differ, or
            // nothing is loaded, the slot is first filled with an EmptyTileViewModel (without
            // animation) and then with the real data, which replaces the view. If the sizes match,
            // the tile is updated in place.
            View oldTileView = linearView.GetLoadedItemView(groupIndex, itemIndex) as View;
            Size2D sizeBefore = oldTileView?.Size2D;
            Size2D sizeAfter = bridge.GetNormalTileSize(tile);
            if (sizeBefore == null || sizeBefore.NotEqualTo(sizeAfter))
            {
                FSLogger.Debug("Tile size differ, need to replace");
                var emptyTileViewModel = new EmptyTileViewModel();
                bridge.Update(groupIndex, itemIndex, emptyTileViewModel, false);
                bridge.Update(groupIndex, itemIndex, tile, true);
            }
            else
            {
                bridge.Update(groupIndex, itemIndex, tile, true);
            }
            // Only the newly built size is disposed; sizeBefore belongs to the existing view.
            sizeAfter.Dispose();
            sizeAfter = null;

            FSLogger.Debug("Update item done");
        }

        internal void NeedUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            // Same update path as a model notification, without OnNotify's menu handling
            // afterwards.
            OnUpdateItem(groupIndex, itemIndex, tile);
        }

        internal bool IsPageFocusable()
        {
            return vm.IsPageFocusable();
        }

        private void OnRemoveItem(int groupIndex, int itemIndex)
        {
            // Adjust first focus index
            if (linearView.HasFocus())
            {
                // Focus is adjusted only while the list holds focus; otherwise the removal goes
                // ahead without touching the focus index.
                int curGroupIndex, curItemIndex;
                linearView.GetFocusItemIndex(out curGroupIndex, out curItemIndex);
                // When the focused item itself is removed, focus moves back to the item before it
                // (focus at index 0 is left alone). An item removed before the focus is left to the
                // list, whose delete moves the index back by one so the same tile keeps it.
                if (itemIndex == curItemIndex && curItemIndex > 0)
                {
                    // Prevent while removing last item, because in ViewModel ItemRemoved was called before FullViewReset
                    linearView.SetFocusTo(curGroupIndex, curItemIndex - 1);
                }
            }

            // With the delete motion: only its end lays the later tiles out anew (a remove without it leaves a gap).
            bridge.Remove(itemIndex, groupIndex, true);
        }

        internal override void OnShow(bool withAni)
        {
            FSLogger.Debug(string.Format("{0}.OnShow, withAni = {1}", tag, withAni));


            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                // Wall path: the list is made visible and swapped in without animation, then a
                // parallax appear plays. It starts 600 away when the switch came from a Down key
                // and at offset 0 otherwise.
                linearView.Show();
                SwapIn(ViewController.FocusMoveDirection.None, ShowAnimationMode.None);
                linearView.Opacity = 1;
                linearView.AppearAnimation = LinearView.AppearAnimationType.Parallax;
                if (Singleton.Resolve<ViewController>().CheckSwitchByDownKey())
                {
                    linearView.PlayAppearMotion(AppearOffset);
                    FSLogger.Debug(string.Format("PlayAppearMotion AppearOffset={0}", AppearOffset));
                }
                else
                {
                    linearView.PlayAppearMotion(0);
                    FSLogger.Debug("PlayAppearMotion AppearOffset=0");
                }
            }
            else
            {
                // Without the wall flags, a requested animation uses the long Delay mode;
                // otherwise the list appears at once.
                if (withAni)
                {
                    SwapIn(ViewController.FocusMoveDirection.None, ShowAnimationMode.Delay);
                }
                else
                {
                    SwapIn(ViewController.FocusMoveDirection.None, ShowAnimationMode.None);
                }
            }
        }

        /// <summary>
        /// Offsets for the parallax motions; SwapIn also adds DisappearOffset back to titles and
        /// tiles left above the top by a disappear motion.
        /// </summary>
        readonly float AppearOffset = 600;
        readonly float DisappearOffset = 600;

        internal void HideWithParallaxMotion()
        {
            // When this motion ends, the list raises AppearAnimationFinished with 2, and
            // ParallaxMotionFinishedHandler finishes the hide with SwapOut.
            linearView.AppearAnimation = LinearView.AppearAnimationType.Parallax;
            linearView.PlayDisappearMotion(DisappearOffset);
            FSLogger.Debug(string.Format("PlayDisappearMotion DisappearOffset={0}", DisappearOffset));
        }

        internal override void OnHide()
        {
            FSLogger.Debug(tag + ".OnHide");

            // The parallax hide is used only with the wall flag when the last Down key was on the
            // launcher; other hides swap out without animation.
            if (GUIDef.THE_WALL_FLAG && Singleton.Resolve<ViewController>().IsLastDownKeyOnLauncher())
            {
                HideWithParallaxMotion();
            }
            else
            {
                SwapOut(ViewController.FocusMoveDirection.None, ShowAnimationMode.None);
            }
        }

        internal void UpdateVideoArea(bool needVisible)
        {
            // Forwards the requested visibility to the bridge.
            bridge.OnAcceleratorVisibilityChanged(needVisible);
        }

        internal bool IsVideoPlaying()
        {
            // Checks every slot of every group; slots without a loaded VideoTileView are skipped,
            // and the first playing video returns true.
            for (int groupIndex = 0; groupIndex < linearView.GetGroupCount(); groupIndex++)
            {
                for (int itemIndex = 0; itemIndex < linearView.GetItemCount(groupIndex); itemIndex++)
                {
                    VideoTileView tile = linearView.GetLoadedItemView(groupIndex, itemIndex) as VideoTileView;
                    if (null != tile && tile.IsVideoPlaying())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        internal void OnHideAfterAnimation()
        {
            FSLogger.Debug(tag + ".OnHideAfterAnimation");

            // Ends the list animation, forces the list invisible and replaces the pending 667 ms
            // focus reset with an immediate one.
            linearViewAnimation.Clear();
            linearView.Opacity = 0;
            resetFocusTimer.Stop();

            ResetFocus(null, false);
        }

        internal void NotifyVisibilityChange()
        {
            // The stored flag holds the previous state; the tracker and the bridge are told only
            // when IsVisible gives a different answer.
            bool newVisibility = lastPageOnScreenVisible;
            lastPageOnScreenVisible = IsVisible();
            if (newVisibility == lastPageOnScreenVisible)
            {
                return;
            }

            // on visibility change, update video view
            listVisibilityTracker.SetListVisibility(lastPageOnScreenVisible);
            bridge.OnAcceleratorPageVisibilityChanged();
        }

        public void SwapIn(ViewController.FocusMoveDirection direction = ViewController.FocusMoveDirection.None,
                           ShowAnimationMode animationMode = ShowAnimationMode.Normal)
        {
            FSLogger.Debug(string.Format("{0}.SwapIn, animate mode = {1}", tag, animationMode));


            if (GUIDef.THE_WALL_FLAG && !GUIDef.STYLE_ONLY_PREVIEW)
            {
                // Wall path: titles and loaded tiles left above the top (negative Y) are moved
                // down by DisappearOffset, so one at -600 returns to 0. The group loop stops at
                // the first group whose title is not above the top, and that group's tiles are
                // skipped as well. Groups without a title are still processed.
                FSLogger.Debug(string.Format("groupCount = {0}", linearView.GetGroupCount()));
                for (int i = 0; i < linearView.GetGroupCount(); i++)
                {
                    View groupTitle = linearView.GetGroupTitle(i);
                    if (groupTitle != null)
                    {
                        if (groupTitle.PositionY < 0)
                        {
                            groupTitle.PositionY += DisappearOffset;
                        }
                        else
                        {
                            break;
                        }
                    }

                    for (int j = 0; j < linearView.GetItemCount(i); j++)
                    {
                        var tileView = linearView.GetLoadedItemView(i, j) as TileView;
                        if (tileView != null)
                        {
                            if (tileView.PositionY < 0)
                            {
                                tileView.PositionY += DisappearOffset;
                            }
                        }
                        else
                        {
                            FSLogger.Debug("no exist.");
                        }
                    }
                }
            }


            if (Singleton.Resolve<ViewController>().IsColdBooting())
            {
                // During cold boot the list always appears without animation.
                animationMode = ShowAnimationMode.None;
            }

            // Clear List animation
            linearViewAnimation.Clear();

            // Undims the list in case a menu had dimmed it.
            Dim(false);

            // Move position
            if (direction == ViewController.FocusMoveDirection.Left)
            {
                linearView.PositionX = -250;
            }
            else if (direction == ViewController.FocusMoveDirection.Right)
            {
                linearView.PositionX = +250;
            }
            else
            {
                linearView.PositionX = 0;
            }

            if (resetFocusTimer.IsRunning())
                resetFocusTimer.Stop();

            // Focus is reset with fromShow true before the animation starts.
            ResetFocus(null, true);

            if (animationMode == ShowAnimationMode.None)
            {
                linearView.Opacity = 1;
                linearView.PositionX = 0;
            }
            else if (animationMode == ShowAnimationMode.Normal)
            {
                linearViewAnimation.AnimationToExtension(linearView, "Opacity", 1f, linearViewFadeIn_InitDelay1,
                                                         linearViewFadeIn_Duration1, GUIDef.ALPHAFUNCTION_OUT);
                linearViewAnimation.AnimationToExtension(linearView, "PositionX", 0f, linearViewMoveIn_InitDelay1,
                                                         linearViewMoveIn_Duration1, null);
                linearViewAnimation.Play();
            }
            else
            {
                // Delay mode: after 400 ms the list fades in over 1500 ms along a cubic Bezier
                // curve with control points (0.37, 0.1) and (0.2, 1.0), and slides to X 0 with the
                // default curve.
                linearViewAnimation.AnimationToExtension(linearView, "Opacity", 1f, linearViewFadeIn_InitDelay2,
                                                         linearViewFadeIn_Duration2, new AlphaFunction(new Vector2(0.37f, 0.1f), new Vector2(0.2f, 1.0f)));
                linearViewAnimation.AnimationToExtension(linearView, "PositionX", 0f, linearViewMoveIn_InitDelay2,
                                                         linearViewMoveIn_Duration2, null);
                linearViewAnimation.Play();
            }

            // new view must be created after first animation execute
            bridge.AnimateCreate = false;

            // hack: start preload to reduce delay when reset fullview
            onShowTimer.Stop();
            // Preloading restarts at onShowInterval; its ticks switch tile creation back to
            // animated until the accelerator reports it is shown.
            if (vm.HasUnloadItems)
            {
                FSLogger.Debug(tag + ".onShowTimer(onShowInterval) Start");
                onShowTimer.Interval = onShowInterval;
                onShowTimer.Start();
            }


            // The flag is set before NotifyVisibilityChange, so the tracker and the bridge see the
            // page as visible.
            visible = true;
            NotifyVisibilityChange();

            FSLogger.CheckTime("show accelerator");
        }

        public void SwapOut(ViewController.FocusMoveDirection direction = ViewController.FocusMoveDirection.None,
                            ShowAnimationMode animationMode = ShowAnimationMode.Normal)
        {
            FSLogger.Debug(string.Format("{0}.SwapOut, animate mode = {1}", tag, animationMode));

            // Clear preload timer
            onShowTimer.Stop();
            // Preloading continues after a hide, at the slower preloadInterval, while the view
            // model still has unloaded items.
            if (vm.HasUnloadItems)
            {
                FSLogger.Debug(tag + ".onShowTimer(preloadInterval) Start");
                onShowTimer.Interval = preloadInterval;
                onShowTimer.Start();
            }

            if (Singleton.Resolve<ViewController>().IsColdBooting())
            {
                animationMode = ShowAnimationMode.None;
            }


            // Clear List animation
            if (linearViewAnimation != null)
            {
                linearViewAnimation.Clear();
            }

            // End X: +250 when focus leaves moving Left, -250 when moving Right, 0 with no
            // direction.
            int moveDistance = 0;
            // Move position
            if (direction == ViewController.FocusMoveDirection.Left)
            {
                moveDistance = linearViewFadeOut_EndPosX;
            }
            else if (direction == ViewController.FocusMoveDirection.Right)
            {
                moveDistance = -linearViewFadeOut_EndPosX;
            }
            else
            {
                moveDistance = 0;
            }
            if (animationMode == ShowAnimationMode.None)
            {
                linearView.Opacity = 0;
                linearView.PositionX = moveDistance;
            }
            else
            {
                /*Pageup Animation#395792*/
                if (direction == ViewController.FocusMoveDirection.None)
                {
                    // With no direction, only the opacity animates (from 234 ms to 484 ms), and X
                    // is set straight to 0.
                    linearViewAnimation.AnimationToExtension(linearView, "Opacity", 0, 234, 250, null);
                    linearView.PositionX = moveDistance;
                }
                else
                {
                    linearViewAnimation.AnimationToExtension(linearView, "Opacity", 0, linearViewFadeOut_InitDelay, linearViewFadeOut_Duration, null);
                    linearViewAnimation.AnimationToExtension(linearView, "PositionX", moveDistance, linearViewMoveOut_InitDelay, linearViewMoveOut_Duration, null);
                }

                linearViewAnimation.Play();
            }

            // 667 ms later the focus index returns to the default position; the view model is told
            // the accelerator is hidden.
            resetFocusTimer.Start();
            vm.AcceleratorHidden();

            visible = false;

            /*+Cold Booting Animation*/
            bridge.FirstFocus = true;
            /*$Cold Booting Animation*/

            NotifyVisibilityChange();

            // Any menu Select state is cleared after the page is hidden.
            CheckLinearViewState();
        }

        /// <summary>
        /// When focused, give the focus to the linear view
        /// </summary>
        public void OnFocused(bool sendEvent = true)
        {
            // Ignored while refocusTimer is pending. With sendEvent false, the list takes focus
            // inside a FocusBlocker for both directions, so focus change events are held back.
            if (refocusTimer.IsRunning())
            {
                return;
            }

            int groupIndex, itemIndex;
            linearView.GetFocusItemIndex(out groupIndex, out itemIndex);
            Tile focusedTile = vm.GetTileViewModel(groupIndex, itemIndex)?.Tile;
            FSLogger.Assert(focusedTile != null, "Focused tile can not be null!");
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
        /// Reset the focus-state in the accelerator page
        /// </summary>
        /// <param name="defaultFocus">default focus, if null, use the view's default</param>
        /// <param name="fromShow">whether the call comes from showing the page</param>
        public void ResetFocus(TileViewModel defaultFocus, bool fromShow)
        {
            // get the position - default focus & initial focus
            ListViewModel.Position defaultPos = (defaultFocus == null ? vm.GetDefaultFocusPosition() : vm.GetPosition(defaultFocus.Tile));
            // The default position comes from the given TileViewModel, or from the view model's
            // default when none is given; if that position is null, the initial focus position is
            // used.
            FSLogger.Debug(tag + ".ResetFocus defaultFocus = " + defaultPos);
            ListViewModel.Position initialFocus = (defaultPos != null ? defaultPos : vm.GetInitialFocusPosition());
            FSLogger.Debug(tag + ".ResetFocus initialFocus = " + initialFocus);

            // get the position - current focus
            int focusedGroup, focusedItem;
            linearView.GetFocusItemIndex(out focusedGroup, out focusedItem);

            if (initialFocus == null)
            {
                // With nothing focusable, a focused list hands focus to the launcher; an unfocused
                // one is left alone.
                FSLogger.Error("No focusable item in current Accelerator page!");

                if (linearView.HasFocus())
                {
                    FSLogger.Debug("FocusToLauncher");
                    Singleton.Resolve<ViewController>().FocusToLauncher();
                }
            }
            else if (Singleton.Resolve<ViewController>().IsShown() && linearView.HasFocus() && !IsVisible() && fromShow == false)
            {
                // Reached, for example, by the focus-reset timer after SwapOut. The accelerator is
                // shown and the list still has focus, but this page is not visible, so focus goes
                // to the launcher.
                FSLogger.Debug("FocusToLauncher");
                Singleton.Resolve<ViewController>().FocusToLauncher();
            }
            else if (initialFocus.Group != focusedGroup || initialFocus.Item != focusedItem || linearView.StateSelectEnable)
            {
                // Acts only when the target differs from the current index, or select is enabled,
                // and only while the list lacks focus. The list scrolls to its start. With an
                // explicit default position, the target index is also set without focus events;
                // with only an initial position, it just scrolls.
                if (linearView.HasFocus() == false)
                {
                    FSLogger.Debug("ShowFirst");
                    linearView.ShowFirst();
                    if (defaultPos != null)
                    {
                        using (new FocusHolder())
                        {
                            FSLogger.Debug("SetCurFocusIndex");
                            Tile tile = vm.GetTileViewModel(initialFocus.Group, initialFocus.Item)?.Tile;
                            FSLogger.Assert(tile != null, "Focused tile can not be null!");
                            linearView.SetCurFocusIndex(initialFocus.Group, initialFocus.Item);
                        }
                    }
                }
            }
        }

        internal override Tile GetFocusedTile()
        {
            int groupIndex, itemIndex;
            linearView.GetFocusItemIndex(out groupIndex, out itemIndex);
            // Returns null when no view model exists at the list's focus index.
            return vm.GetTileViewModel(groupIndex, itemIndex)?.Tile;
        }

        public void OnEnlargeChanged()
        {
            // Keeps the focused tile's model only if the accelerator is shown and this list has
            // focus. The bridge and the recycler are then emptied and the page is rebuilt around
            // that tile.
            TileViewModel tileViewModel = null;
            if (Singleton.Resolve<ViewController>().IsShown() && linearView.HasFocus())
            {
                int groupIndex, itemIndex;
                linearView.GetFocusItemIndex(out groupIndex, out itemIndex);
                tileViewModel = vm.GetTileViewModel(groupIndex, itemIndex);
            }

            bridge.Clear(true);
            viewRecycler.Clear();

            ResetViews(true, tileViewModel);
        }

        public void OnHighContrastChanged()
        {
            // Same rebuild as OnEnlargeChanged, so every tile is recreated after the contrast
            // change.
            TileViewModel tileViewModel = null;
            if (Singleton.Resolve<ViewController>().IsShown() && linearView.HasFocus())
            {
                int groupIndex, itemIndex;
                linearView.GetFocusItemIndex(out groupIndex, out itemIndex);
                tileViewModel = vm.GetTileViewModel(groupIndex, itemIndex);
            }

            bridge.Clear(true);
            viewRecycler.Clear();

            ResetViews(true, tileViewModel);
        }

        /// <summary>
        /// Check whether the target tile is on screen or not
        /// </summary>
        /// <param name="tile">tile</param>
        /// <returns>tile is on screen</returns>
        internal bool IsOnScreen(Tile tile)
        {
            ListViewModel.Position pos = vm.GetPosition(tile);
            // True only when the page is visible, the tile belongs to this page and the list
            // reports its position on screen, checked with an extra width of 0.
            bool onScreen = IsVisible() && (pos != null) && linearView.IsOnScreen(pos.Group, pos.Item, true, 0f);
            FSLogger.Debug(string.Format("AcceleratorView.IsOnScreen {0} = {1}", tile?.ID, onScreen));
            return onScreen;
        }

        internal void SpecialTileViewSelectHandler(bool isAfterSelect)
        {
            FSLogger.Debug(string.Format("Handle select event of SettingIconView, isAfterSelect = {0}", isAfterSelect));

            // Before the select, the remind timer stops and the focused item is clicked through
            // the view model; after the select, the timer starts again.
            if (isAfterSelect)
            {
                linearView.StartRemindTimer();
            }
            else
            {
                linearView.StopRemindTimer();
                int group, item;
                linearView.GetFocusItemIndex(out group, out item);
                vm.OnItemClick(group, item);
            }
        }

        internal void OnFocusedItemSelected()
        {
            bridge.OnFocusedItemSelected();
        }

        internal bool IsVisible()
        {
            // The page counts as visible only while both the owning AcceleratorView and this
            // page's own flag are visible.
            bool visible = acceleratorView.IsVisible() && this.visible;
            FSLogger.Debug(string.Format("{0}.IsVisible = {1}", tag, visible));
            return visible;
        }

        internal bool HasFocus()
        {
            return linearView.HasFocus();
        }

        internal int GetListWidth()
        {
            // Returns 0 when the list has not been created or has been destroyed.
            return linearView == null ? 0 : (int)linearView.SizeWidth;
        }

        internal void SubscribeKeyEvent()
        {
            FSLogger.Debug("AcceleratorPageView SubscribeKeyEvent");
            // Remove-then-add keeps exactly one subscription, whether or not FocusGained has
            // already attached the handler.
            linearView.KeyEvent -= OnKeyEvent;
            linearView.KeyEvent += OnKeyEvent;
        }

        internal void UnSubscribeKeyEvent()
        {
            FSLogger.Debug("AcceleratorPageView UnSubscribeKeyEvent");
            linearView.KeyEvent -= OnKeyEvent;
        }
    }
}
