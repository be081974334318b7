/*
 * Implements a horizontally scrolling, focusable list whose items are split into groups and
 * supplied by a LinearBridge. The bridge reports group counts, item types and item views.
 * SetBridge subscribes to the bridge's data-change event, then triggers layout, view-type setup
 * and the first load. Focus is tracked as a pair of group and item indices. Key moves and jumps
 * pass through guards that drop the request while certain animations run. Realized items are kept
 * in loadedItemSet, which the update methods walk to re-bind views through the bridge.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.NUI.Binding.Internals;

namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        /// <summary>
        /// Groups in display order; GetGroupCount, IsGroupIndexValid and IsLast all index into this
        /// list, and IsGroupIndexValid treats a null list as having no valid index.
        /// </summary>
        protected List<Group> groupList = null;
        /// <summary>
        /// Data source for groups and items; SetBridge swaps it and moves the DataChangeEvent
        /// subscription from the old bridge to the new one.
        /// </summary>
        protected LinearBridge itemBridge = null;

        protected View scrollArea;
        /// <summary>
        /// Container that scrolls inside scrollArea; group titles attached by AttachGroupTitle are
        /// added here, so they move with the items.
        /// </summary>
        protected View itemGroup;
        /// <summary>
        /// Bounds of itemGroup; GetItemScreenPosition adds its X and Y to an item's local rect and
        /// uses its width W to mirror positions in RTL.
        /// </summary>
        protected Rect itemGroupRect = null;

        protected int groupSpace = 0;
        protected int itemSpace = 0;
        protected int fixAreaItemSpace = 0;
        protected int itemTopPad = 0;
        protected int listLeftPadding = 0;
        protected int listRightPadding = 0;

        protected string groupDividerURL = null;
        protected string highContrastGroupDividerURL = null;
        protected Size groupDividerSize = null;
        protected float groupDividerPosY = 0.0f;

        protected string itemDividerURL = null;
        protected string highContrastItemDividerURL = null;
        protected Size itemDividerSize = null;
        protected float itemDividerPosY = 0.0f;

        protected int scrollAniDuration = 0;
        protected int itemAniDuration = 0;
        protected int bounceAniDelay = 0;
        protected int bounceAniDuration = 0;
        protected int floatingAniDuration = 0;

        protected uint remindTimerInterval = 0;
        protected int remindBreathOutDuration = 0;
        protected int remindBreathInDuration = 0;
        protected int remindIntervalDuration = 0;

        protected string leftArrowURL = null;
        protected string rightArrowURL = null;
        protected string highContrastLeftArrowURL = null;
        protected string highContrastRightArrowURL = null;
        protected ImageView leftArrow = null;
        protected ImageView rightArrow = null;

        protected View movingIndicator = null;

        /// <summary>
        /// Index pair of the item that currently holds focus; SetCurFocusIndex and
        /// HeaderEnableState rewrite it, and IsFocusInFirstItem reads it.
        /// </summary>
        protected int curFocusGroupIndex = 0;

        protected int curFocusItemIndex = 0;

        /// <summary>
        /// Index pair that MoveFocus(string) passes as the origin of a key move, instead of
        /// curFocusGroupIndex and curFocusItemIndex.
        /// </summary>
        protected int tagFocusGroupIndex = 0;

        protected int tagFocusItemIndex = 0;

        protected Item curFocusItem = null;
        /// <summary>
        /// Horizontal inset applied on both sides of scrollArea when the FocusRangeWidth setter
        /// builds scrollRange.
        /// </summary>
        protected float focusRangeWidth = 0;
        protected Rect scrollRange = null;
        protected float focusOffset = 0.0f;

        protected int clipOffset = 0;

        /// <summary>
        /// Items whose views are currently realized; UpdateItem and UpdateAllItems reach the bridge
        /// only through entries in this set.
        /// </summary>
        protected HashSet<Item> loadedItemSet = null;
        protected Range loadedItemsRange = null;
        /// <summary>
        /// Pools of reusable views, one list per item view type; viewTypeCount is set from the
        /// bridge's item type count during SetBridge.
        /// </summary>
        protected List<View>[] recycledViews = null;
        protected int viewTypeCount = 0;
        protected List<View> recycledDividers = null;

        protected float originalItemGroupPosX = 0;
        /// <summary>
        /// These start at -1 and hold the position captured before a change of position, which the
        /// shown code never updates.
        /// </summary>
        protected int originalGroupIndex = -1;
        protected int originalItemIndex = -1;

        private bool isLastItemdividerEnable = false;

        private bool isMoveEnabled = false;
        /// <summary>
        /// When true, group 0 is a fixed area: MoveToFirst jumps to group 1 instead, and MoveFocus
        /// ignores keys while the first column scroll plays.
        /// </summary>
        private bool hasFixArea = false;

        private bool isDisposed = false;

        /// <summary>
        /// Previous focus indices, saved by SetCurFocusIndex just before the current indices are
        /// overwritten.
        /// </summary>
        private int oldFocusGroupIndex = -1;
        private int oldFocusItemIndex = -1;

        /// <summary>
        /// Counts key presses that passed every guard in MoveFocus(string); requests that a guard
        /// blocks are not counted.
        /// </summary>
        private int pressCount = 0;

        private bool isFlagShoveItemEnable = true;

        private bool isFlagFocusInScrollBarEnable = false;

        private bool isBreathAniEnable = false;
        private bool isBounceAniEnable = false;

        private bool isAnimationEnable = true;

        private bool isBouncePlaying = false;

        private bool isHeaderEnable = false;

        private bool hasFakeFocus = false;
        private bool isFakeFocusEnable = true;

        private TitleAnimationType titleAnimationType = TitleAnimationType.FollowItemGroup;
        private bool isAppearAnimationPlayed = false;
        private float appearOffset = 0;

        private bool isClippingEnable = false;

        private View leftIndicator;

        private View rightIndicator;

        private AnimationPlayer scrollAni = null;
        private Animation itemAni = null;
        private AnimationPlayer bounceAni = null;
        private AnimationPlayer remindAni = null;

        private AnimationPlayer leadFloatingAni = null;
        private AnimationPlayer floatingAni = null;

        private AnimationPlayer scrollBarOpacityAni = null;
        private AnimationPlayer jumpFocusAni = null;

        private AnimationPlayer cancelMovingAni = null;

        private AnimationPlayer appearAnimation = null;
        private AnimationPlayer ambientAppearAnimation = null;

        private AnimationPlayer pressFeedbackAni = null;
        private AnimationPlayer indicatorAni = null;

        private AnimationPlayer deleteAnimation = null;

        private AnimationPlayer toHomeAnimation = null;

        private AnimationPlayer addItemAnimation = null;

        private AnimationPlayer parallaxAnimation = null;

        private ParallaxMotionType animationType = ParallaxMotionType.NONE;

        private int focusInDuration = 300;
        private int focusOutDuration = 300;
        /// <summary>
        /// The focus-in and focus-out curves are built from the same two standard control values,
        /// so both directions ease the same way.
        /// </summary>
        private AlphaFunction focusInAlphaFunction = new AlphaFunction(Constants.CURVE_STANDARD_V1,
                Constants.CURVE_STANDARD_V2);
        private AlphaFunction focusOutAlphaFunction = new AlphaFunction(Constants.CURVE_STANDARD_V1,
                Constants.CURVE_STANDARD_V2);

        private Queue<Animation> animationQueue = new Queue<Animation>();
        private uint scrollBarTimerInterval = 0;
        private int scrollBarOpacityAniDuration = 0;
        private ScrollBar scrollBar = null;

        private Timer scrollBarTimer = null;

        private int jumpFocusAniDuration = 0;
        private int cancelMovingAniDuration = 0;

        /// <summary>
        /// Start at -1, the same starting value used for originalGroupIndex and originalItemIndex.
        /// </summary>
        private int deleteNextGroupIndex = -1;
        private int deleteNextItemIndex = -1;
        private View deleteAniView = null;
        private int deleteViewType = -1;

        private EventHandler<ListEventArgs> LinearEventHandlers = null;

        private Timer remindTimer = null;
        private Timer loopRemindTimer = null;

        private States currentState = States.Normal;

        /// <summary>
        /// Non-null while a jump focus is under way; MoveFocus(string) then drops key presses, and
        /// StateMoveEnable skips OnMoveStateChange.
        /// </summary>
        private Item jumpToItem = null;

        private int itemCount = 0;

        private float remindViewPosY = 0;

        private PanGestureDetector panGestureDetector = null;
        private TapGestureDetector itemTapDetector = null;
        private Dictionary<View, Item> viewItemMap = null;

        public int PreloadFrontItemSize { get; set; } = 0;
        public int PreloadBackItemSize { get; set; } = 0;
        public bool StateLeftCircularEnable { get; set; } = false;
        public bool StateRightCircularEnable { get; set; } = false;

        public bool StateBounceBackEnable { get; set; } = false;

        /// <summary>
        /// Enable/Disable the last item of the group divider.
        /// <since_tizen> 5 </since_tizen>
        /// </summary>
        public bool StateLastItemDividerEnable
        {
            get
            {
                return isLastItemdividerEnable;
            }

            set
            {
                // The flag is stored before ToggleLastItemDivider runs, so the getter already
                // reports the new value while the divider is toggled.
                isLastItemdividerEnable = value;
                ToggleLastItemDivider(isLastItemdividerEnable);
            }
        }

        public float FocusRangeWidth
        {
            get
            {
                return focusRangeWidth;
            }

            set
            {
                focusRangeWidth = value;
                // Builds a rect inset by the width on the left and right and spanning the full
                // height, e.g. a scrollArea 1920 wide with a width of 100 gives Rect(100, 0, 1720,
                // height); scrollArea must already exist.
                scrollRange = new Rect(focusRangeWidth, 0, scrollArea.SizeWidth - focusRangeWidth * 2,
                        scrollArea.SizeHeight);
            }
        }

        public States CurrentState
        {
            get
            {
                return currentState;
            }

            internal set
            {
                // ListStateChanged is sent only on a real transition, carrying the current focus
                // indices, so assigning the same state again raises no event.
                if (currentState != value)
                {
                    currentState = value;
                    SendListEvent(ListEventType.ListStateChanged, curFocusGroupIndex, curFocusItemIndex, 0, 0);
                }
            }
        }

        public bool StateSelectEnable { get; set; } = false;

        public bool StateMoveEnable
        {
            get
            {
                return isMoveEnabled;
            }

            set
            {
                // The log runs on every assignment, including ones that change nothing.
                TNLog.I(string.Format("[Name : {0}] CurrentState = {1}, value = {2}", Name, CurrentState, value));
                if (isMoveEnabled != value)
                {
                    isMoveEnabled = value;
                    // When the jump focus is triggered, ignore the change of move state.
                    if (jumpToItem == null)
                    {
                        OnMoveStateChange();
                    }
                }
            }
        }
        public float BounceBackOffset { get; set; } = 0;
        public float MoveOffset { get; set; } = 0;
        public float FloatingOffset { get; set; } = 0;

        public bool StateFakeFocusEnable
        {
            get
            {
                return hasFakeFocus;
            }

            set
            {
                // OnFocusGained or OnFocusLost runs before hasFakeFocus is updated, so those
                // handlers still see the previous value of this flag.
                if (hasFakeFocus != value)
                {
                    if (value)
                    {
                        OnFocusGained(this, null);
                    }
                    else
                    {
                        OnFocusLost(this, null);
                    }

                    hasFakeFocus = value;
                }
            }
        }

        public bool StateAnimationEnable
        {
            get
            {
                return isAnimationEnable;
            }

            set
            {
                // Only stores the flag; nothing here stops or starts an animation that is already
                // running.
                if (isAnimationEnable != value)
                {
                    isAnimationEnable = value;
                }
            }
        }
        public bool StatePressFeedbackEnable { get; set; } = false;

        public bool StateClipEnable
        {
            get
            {
                return isClippingEnable;
            }

            set
            {
                if (value != isClippingEnable)
                {
                    isClippingEnable = value;

                    // Before scrollArea exists only the flag is kept; the clipping mode is applied
                    // to scrollArea here only when it is already present.
                    if (scrollArea != null)
                    {
                        scrollArea.ClippingMode = isClippingEnable ? ClippingModeType.ClipChildren
                                : ClippingModeType.Disabled;
                    }
                }
            }
        }

        public bool HeaderEnableState
        {
            get
            {
                return isHeaderEnable;
            }

            set
            {
                if (isHeaderEnable != value)
                {
                    isHeaderEnable = value;

                    //  change first item
                    if (value && curFocusGroupIndex == 0 && curFocusItemIndex == 0 && GetGroupCount() > 1)
                    {
                        curFocusGroupIndex = 1;
                    }
                }
            }
        }

        /// <summary>
        /// The animation effect when the items appear.
        /// <since_tizen> 5 </since_tizen>
        /// </summary>
        public AppearAnimationType AppearAnimation { get; set; } = AppearAnimationType.OFF;

        public LinearView() : base()
        {
            TNLog.I(string.Format("[Name : " + Name + "] ===================================="));
            // The parameterless constructor applies a default Attributes set, so Initialize always
            // runs with attributes in place.
            ApplyAttributes(new Attributes());
            Initialize();
        }

        public LinearView(Attributes attrs, string name = null) : base(attrs, name)
        {
            ApplyAttributes(attrs);
            Initialize();
        }

        public LinearView(Attributes attrs, LinearBridge bridge, string name = null) : base(attrs, name)
        {
            ApplyAttributes(attrs);
            Initialize();
            SetBridge(bridge);
        }

        public LinearView(string style, string name = null) : base(style, name)
        {
            // ApplyAttributes and Initialize run only when the style resolves to an Attributes
            // instance; any other style leaves the view unconfigured.
            if (StyleSet.GetAttribute(style, null) is Attributes att)
            {
                ApplyAttributes(att);
                Initialize();
            }
        }

        public void SetBridge(LinearBridge bridge)
        {
            TNLog.I(string.Format("[Name : {0}] bridge = {1}", Name, bridge));
            // The old bridge is unsubscribed and the view reset first, so OnDataChange stops
            // receiving the old source's events before the new one is attached.
            if (itemBridge != null)
            {
                itemBridge.DataChangeEvent -= OnDataChange;
                ResetLinearView();
            }

            itemBridge = bridge ?? throw new ArgumentNullException("[Invalid argument]Bridge is null.");
            itemBridge.DataChangeEvent += OnDataChange;

            // The new bridge is already subscribed at this point; with no attributes, or with no
            // groups below, the method returns before any layout or load happens.
            if (attrs == null)
            {
                TNLog.I(string.Format("[Name : " + Name + "] List not initialized"));
                return;
            }

            if (bridge.GetGroupCount() == 0)
            {
                return;
            }

            // Update parameters.
            RequestLayout();

            // Init LinearView.
            SetViewTypeCount(itemBridge.GetItemTypeCount());
            // Loading follows SetViewTypeCount because the recycled view pools are sized by the
            // bridge's item type count.
            InitLoad();

            // Reset position if LinearView order changed after setting new bridge when focused or moving state.
            if (CurrentState == States.Focused || CurrentState == States.Moving)
            {
                // Dropping to Normal raises ListStateChanged, and OnFocusGained then re-applies
                // focus on the newly loaded data.
                CurrentState = States.Normal;
                OnFocusGained(this, null);
            }
        }

        public LinearBridge GetBridge()
        {
            return itemBridge;
        }

        public void MoveFocus(string keyName)
        {
            TNLog.I(string.Format("[Name : {0}]  Key : {1} IsFocused : {2}", Name, keyName, HasFocused()));

            // If animation is playing, ignore the key down event.
            if (jumpToItem != null)
            {
                TNLog.I(string.Format("[Name : " + Name + "] Ignore move focus when jump focus animation."));
                return;
            }
            if (isAppearAnimationPlayed)
            {
                TNLog.I(string.Format("[Name : " + Name + "]Ignore move focus when appearAnimation."));
                return;
            }
            // The guards are checked in order and each returns early with a log, so a key press
            // during any of these animations is discarded rather than queued.
            if (parallaxAnimation.State == AnimationPlayer.States.Playing)
            {
                TNLog.I(string.Format("[Name : " + Name + "]Ignore move focus when parallaxAnimation."));
                return;
            }
            if (deleteAnimation.State == AnimationPlayer.States.Playing)
            {
                TNLog.I(string.Format("[Name : " + Name + "] Ignore move focus when deleteAnimation."));
                return;
            }
            if (toHomeAnimation.State == AnimationPlayer.States.Playing)
            {
                TNLog.I(string.Format("[Name : " + Name + "] Ignore move focus when toHomeAnimation."));
                return;
            }

            // Do NOT respond to event when 1st col is playing scrollAni.
            if (hasFixArea && scrollAni.State == AnimationPlayer.States.Playing && tagFocusGroupIndex == 1
                    && tagFocusItemIndex == 0)
            {
                TNLog.I(string.Format("[Name : {0}] hasFixArea : {1} scrollAni is playing : {2}", Name, hasFixArea, scrollAni.State));
                return;
            }

            pressCount++;

            // In RTL, Left and Right are swapped so that movement follows the logical item order;
            // Up, Down and every other key pass through unchanged.
            if (IsRTL)
            {
                if (keyName == "Left")
                {
                    keyName = "Right";
                }
                else if (keyName == "Right")
                {
                    keyName = "Left";
                }
            }

            // Keys are handled only while focused or moving; in any other state the press is only
            // logged, though pressCount was already increased.
            if (CurrentState == States.Focused || CurrentState == States.Moving)
            {
                MoveFocus(keyName, tagFocusGroupIndex, tagFocusItemIndex);
            }
            else
            {
                TNLog.I(string.Format("[Name : {0}] CurrentState : {1} IsFocused : {2}", Name, CurrentState, HasFocused()));
            }
        }

        /// <summary>
        /// Set the title of a group.
        /// <since_tizen> 5 </since_tizen>
        /// <param name="groupIndex">The group index.</param>
        /// <param name="title">The title of a group.</param>
        /// <exception cref="ArgumentException">Param groupIndex is not in LinearView.</exception>
        /// </summary>
        public void AttachGroupTitle(int groupIndex, View title)
        {
            // An invalid index throws, whereas a null title is only logged and ignored.
            if (!IsGroupIndexValid(groupIndex))
            {
                throw new ArgumentException("Invalid group index.");
            }

            if (title == null)
            {
                TNLog.I(string.Format("[Name : " + Name + "] group title view is null"));
                return;
            }

            Group group = GetGroup(groupIndex);
            if (group != null)
            {
                // Detaches the previous title from whatever parent it had, so the group never
                // keeps two titles in itemGroup.
                if (group.Title != null && group.Title.GetParent() != null)
                {
                    group.Title.GetParent().Remove(group.Title);
                }

                group.Title = title;
                title.PositionUsesPivotPoint = true; // Sync with RTL.
                itemGroup.Add(title);

                // Text titles follow the system language direction, which keeps their text
                // alignment consistent with the IsRTL mirroring used for positions.
                if (title != null && title is TextLabel)
                {
                    (title as TextLabel).MatchSystemLanguageDirection = true;
                }

                // Positions the title with a zero offset and no animation, mirrored when IsRTL is
                // true.
                group.ResetTitlePosition(0, false, IsRTL);
                // Each attach creates new title animations for the group, replacing any created by
                // an earlier attach.
                group.titlePosXAni = new Animation(BASIC_DURATION)
                {
                    DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2)
                };
                group.titleFocusAni = new Animation();
            }
        }

        /// <summary>
        /// Get the group title by a given index.
        /// <since_tizen> 5 </since_tizen>
        /// <param name="groupIndex">The group index.</param>
        /// <returns>Group title instance.</returns>
        /// </summary>
        public View GetGroupTitle(int groupIndex)
        {
            // Returns null when GetGroup finds no group for the index, and also when the group has
            // no title attached.
            View groupTitle = null;
            Group group = GetGroup(groupIndex);
            if (group != null)
            {
                groupTitle = group.Title;
            }
            return groupTitle;
        }

        /// <summary>
        /// Set a ScrollBar object. Only one ScrollBar can be attached to one List at the same time.
        /// <since_tizen> 5 </since_tizen>
        /// <param name="scrollBar">The ScrollBar instance.</param>
        /// </summary>
        public void AttachScrollBar(ScrollBar scrollBar)
        {
            this.scrollBar = scrollBar;

            // A new scroll bar starts with an empty range of 0 to 0; InitScrollBar still runs when
            // null is passed.
            if (scrollBar != null)
            {
                scrollBar.MinValue = 0;
                scrollBar.MaxValue = 0;
                scrollBar.CurrentValue = 0;
            }

            InitScrollBar();
        }

        /// <summary>
        ///  Gets the group count.
        /// <since_tizen> 5 </since_tizen>
        /// <returns>The group count.</returns>
        /// </summary>
        public int GetGroupCount()
        {
            // groupList must already be created; this reads Count directly, with no null check.
            return groupList.Count;
        }

        /// <summary>
        ///  Gets the item count of a group.
        /// <since_tizen> 5 </since_tizen>
        /// <param name="groupIndex">The group index.</param>
        /// <returns>The group item count.</returns>
        /// </summary>
        public int GetItemCount(int groupIndex = 0)
        {
            if (!IsGroupIndexValid(groupIndex))
            {
                // Returns INVALID_COUNT instead of throwing; the default index 0 asks for the
                // first group.
                return INVALID_COUNT;
            }

            Group group = GetGroup(groupIndex);
            return group.ItemCount;
        }

        /// <summary>
        /// Check whether the item is the first one of this LinearView.
        /// <since_tizen> 5 </since_tizen>
        /// <returns>true if the item is the first of the LinearView, false otherwise any other position.</returns>
        /// </summary>
        public bool IsFirst(int groupIndex, int itemIndex)
        {
            // A pure index test that looks at no group data, so (0, 0) counts as first even when a
            // header or fixed area occupies group 0.
            return groupIndex == 0 && itemIndex == 0;
        }

        /// <summary>
        /// Check whether the item is the last one in this LinearView.
        /// <since_tizen> 5 </since_tizen>
        /// <param name="groupIndex">The group index.</param>
        /// <param name="itemIndex">The item index.</param>
        /// <returns>true if the item is the last of the LinearView, false otherwise any other position.</returns>
        /// </summary>
        public bool IsLast(int groupIndex, int itemIndex)
        {
            int lastGroupIndex = groupList.Count - 1;
            // Takes the last group's LastItemIndex; e.g. with three groups, only group index 2
            // paired with that group's LastItemIndex returns true.
            int lastItemIndex = GetGroup(lastGroupIndex).LastItemIndex;
            return groupIndex == lastGroupIndex && itemIndex == lastItemIndex;
        }

        /// <summary>
        /// Set the focus index.
        /// <since_tizen> 5 </since_tizen>
        /// <param name="groupIndex">The group. index.</param>
        /// <param name="itemIndex">The item index.</param>
        /// <exception cref="ArgumentException">Param groupIndex or itemIndex is not in LinearView.</exception>
        /// </summary>
        public void SetCurFocusIndex(int groupIndex, int itemIndex)
        {
            TNLog.I(string.Format("[Name : {0}] groupIndex = {1}, ItemIndex = {2},curFocusGroup = {3}, curFocusItem = {4}", Name, groupIndex, itemIndex, curFocusGroupIndex, curFocusItemIndex));
            // Only the bookkeeping is updated; this method moves, scrolls or animates no views
            // itself.
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                throw new ArgumentException("Group index or item index is invalid");
            }

            oldFocusGroupIndex = curFocusGroupIndex;
            oldFocusItemIndex = curFocusItemIndex;
            curFocusGroupIndex = groupIndex;
            curFocusItemIndex = itemIndex;
            // Caches the Item object, so later code can use it without looking the indices up
            // again.
            curFocusItem = GetGroup(groupIndex).GetItem(itemIndex);
        }

        /// <summary>
        /// Gets the focused item index.
        /// <since_tizen> 5 </since_tizen>
        /// <param name="groupIndex">The group.</param>
        /// <param name="itemIndex">The item index.</param>
        /// </summary>
        public void GetFocusItemIndex(out int groupIndex, out int itemIndex)
        {
            groupIndex = curFocusGroupIndex;
            itemIndex = curFocusItemIndex;
        }

        /// <summary>
        /// Check the validation of a given group index.
        /// <since_tizen> 5 </since_tizen>
        /// <param name="groupIndex">The index of the group.</param>
        /// <returns>True if the index is valid.</returns>
        /// </summary>
        public bool IsGroupIndexValid(int groupIndex)
        {
            // The null check comes before Count is read, so a list that was never built gives
            // false instead of throwing.
            return groupIndex >= 0 && groupList != null && groupIndex < groupList.Count;
        }

        /// <summary>
        /// Check the validation of the given group/item indexes.
        /// <since_tizen> 5 </since_tizen>
        /// <param name="groupIndex">The group index.</param>
        /// <param name="itemIndex">The item index.</param>
        /// <returns>True if indexes are valid.</returns>
        /// </summary>
        public bool IsItemIndexValid(int groupIndex, int itemIndex)
        {
            if (!IsGroupIndexValid(groupIndex))
            {
                return false;
            }

            Group group = GetGroup(groupIndex);
            // Valid means 0 <= itemIndex < ItemCount, e.g. a group of 5 items accepts indices 0 to
            // 4.
            return itemIndex >= 0 && group.ItemList != null && itemIndex < group.ItemCount;
        }

        /// <summary>
        /// Check whether a item is in enlarge state.
        /// <since_tizen> 5 </since_tizen>
        /// <returns>True when in enlarged state.</returns>
        /// </summary>
        public bool IsEnlargeState()
        {
            // Any state other than Normal, such as Focused or Moving, counts as enlarged.
            return CurrentState != States.Normal;
        }

        /// <summary>
        /// Check whether the focused item is the first item in this LinearView.
        /// <since_tizen> 6 </since_tizen>
        /// <returns>true if the item is the first of the LinearView, false otherwise any other position.</returns>
        /// </summary>
        public bool IsFocusInFirstItem()
        {
            return (curFocusGroupIndex == 0 && curFocusItemIndex == 0);
        }


        /// <summary>
        /// Get the screen position coordinate of an item.
        /// <since_tizen> 5 </since_tizen>
        /// <param name="groupIndex">The group index.</param>
        /// <param name="itemIndex">The item index.</param>
        /// <returns>A Position2D object containing the screen coordinate of the item.</returns>
        /// <exception cref="ArgumentException">Param group index or item index don't exist in this LinearView.</exception>
        /// </summary>
        public Position2D GetItemScreenPosition(int groupIndex, int itemIndex)
        {
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                throw new ArgumentException("Group index or item index is invalid");
            }

            Item item = GetItem(groupIndex, itemIndex);
            if (item == null)
            {
                throw new ArgumentException("Current item doesn't exist!");
            }

            // Predicts where the item will sit once focus reaches it: start from the scroll
            // position focusing would cause, then add the shift caused by enlarging the focused
            // item.
            float offset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
            Position2D parentPos = new Position2D((int)scrollArea.ScreenPosition.X, (int)scrollArea.ScreenPosition.Y);
            TNLog.I(string.Format("[Name : {0}] groupIndex = {1}, ItemIndex = {2},ScreenPosition.X = {3}, ScreenPosition.Y = {4}", Name, groupIndex, itemIndex, ScreenPosition.X, ScreenPosition.Y));
            Position2D pos = new Position2D();
            float posX = itemGroupRect.X;

            // The direction of travel from the current focus to the target decides both the scroll
            // direction and whether the enlargement offset is added.
            bool bGoLeft = IsFocusToLeft(curFocusGroupIndex, curFocusItemIndex, groupIndex, itemIndex);
            if (HasFocused())
            {
                bool bScrollLeft = bGoLeft;
                if (curFocusGroupIndex == groupIndex && curFocusItemIndex == itemIndex)
                {
                    // If the target is the item already focused and its left edge lies left of the
                    // visible origin, the scroll is forced leftward so that the item is brought
                    // into view.
                    if (item.rect.X + itemGroupRect.X < EPSINON)
                    {
                        bScrollLeft = true;
                    }
                }

                Position scrollMove = new Position(0, 0, 0);
                // The last argument is false; only the resulting scroll target is used here.
                IsNeedScroll(bScrollLeft, groupIndex, itemIndex, out scrollMove, false);
                posX = scrollMove.X;
            }
            else
            {
                posX = itemGroupRect.X;
            }

            // The position returned by IsNeedScroll() will out of screen.
            posX = GetViewPositionX(itemGroup, posX);

            float itemOffset = 0.0f;
            // Moving right, the target receives half the offset when it is already focused and the
            // full offset otherwise; e.g. an offset of 40 gives 20 or 40, and moving left adds
            // nothing.
            if (!bGoLeft)
            {
                if (curFocusGroupIndex == groupIndex && curFocusItemIndex == itemIndex)
                {
                    itemOffset = offset / 2;
                }
                else
                {
                    itemOffset = offset;
                }
            }

            // RTL mirrors across the item group width: with W = 2000, an item of width 300 at X =
            // 100 and no offset, X becomes 2000 - 300 - 100 = 1600 before posX is added.
            pos.X = (int)((IsRTL ? (itemGroupRect.W - item.rect.W - (item.rect.X + itemOffset)) : item.rect.X + itemOffset) + posX);
            pos.Y = (int)(item.rect.Y + itemGroupRect.Y);
            // Adds the offset within the list to scrollArea's screen position, truncated to whole
            // pixels.
            return parentPos + pos;
        }

        /// <summary>
        /// Linear view event for UI event handling system.
        /// <since_tizen> 5 </since_tizen>
        /// </summary>
        public event EventHandler<ListEventArgs> LinearViewEvent
        {
            add
            {
                // The event's accessors add and remove handlers on the private LinearEventHandlers
                // delegate field.
                LinearEventHandlers += value;
            }
            remove
            {
                LinearEventHandlers -= value;
            }
        }

        public void SetFocusTo(int groupIndex, int itemIndex, bool bAni = true)
        {
            TNLog.I(string.Format("[Name : {0}] groupIndex = {1}, itemIndex = {2}.", Name, groupIndex, itemIndex));
            // Indices are checked before the animation guards, so an invalid jump throws even when
            // it would otherwise have been ignored.
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                throw new ArgumentException("Group index or item index is invalid");
            }

            // When the items appear.
            if (isAppearAnimationPlayed)
            {
                TNLog.I(string.Format("[Name : " + Name + "] Ignore move focus when appearAnimation."));
                return;
            }
            if (deleteAnimation.State == AnimationPlayer.States.Playing)
            {
                TNLog.I(string.Format("[Name : " + Name + "] Ignore move focus when deleteAnimation."));
                return;
            }
            if (toHomeAnimation.State == AnimationPlayer.States.Playing)
            {
                TNLog.I(string.Format("[Name : " + Name + "] Ignore move focus when toHomeAnimation."));
                return;
            }
            // A jump is refused while an item is being moved, which keeps a move in progress from
            // losing its position.
            if (CurrentState == States.Moving)
            {
                TNLog.I(string.Format("[Name : " + Name + "] Ignore jump focus when moving."));
                return;
            }
            MoveFocusTo(groupIndex, itemIndex, bAni);
        }

        /// <summary>
        /// Move focus to the right side by one page.
        /// <since_tizen> 5 </since_tizen>
        /// </summary>
        public void MoveRightPage()
        {
            PageMove(true);
        }

        /// <summary>
        /// Moves focus to the left side by one page.
        /// <since_tizen> 5 </since_tizen>
        /// </summary>
        public void MoveLeftPage()
        {
            PageMove(false);
        }

        /// <summary>
        /// Moves focus to the first item.
        /// <since_tizen> 5 </since_tizen>
        /// </summary>
        public void MoveToFirst()
        {
            // With a fixed area, group 0 is excluded from jumps: focus already inside it stays
            // put, and focus elsewhere goes to the first item of group 1.
            if (hasFixArea && curFocusGroupIndex == 0)
            {
                TNLog.I(string.Format("[Name : " + Name + "] Fixed area don't support jump focus."));
            }
            else if (hasFixArea)
            {
                SetFocusTo(1, 0);
            }
            else
            {
                SetFocusTo(0, 0);
            }
        }

        /// <summary>
        /// Moves focus to the last item.
        /// <since_tizen> 5 </since_tizen>
        /// </summary>
        public void MoveToLast()
        {
            // An empty list gives index -1 here, and the null check then skips the jump.
            Group group = GetGroup(GetGroupCount() - 1);
            if (group != null)
            {
                SetFocusTo(group.index, group.LastItemIndex);
            }
        }

        public void UpdateItem(int groupIndex, int itemIndex)
        {
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                throw new ArgumentException("Group index or item index is invalid");
            }

            Item curItem = GetItem(groupIndex, itemIndex);
            // Rebinds only when the item is currently loaded, passing its existing view to the
            // bridge; an item whose view is not realized is left alone.
            foreach (Item item in loadedItemSet)
            {
                if (curItem != null && item == curItem)
                {
                    itemBridge.UpdateItem(groupIndex, itemIndex, curItem.itemView);
                }
            }
        }

        public void UpdateAllItems()
        {
            // Does nothing without a bridge; otherwise every loaded item is rebound through the
            // bridge with its own group index, item index and view.
            if (itemBridge != null)
            {
                foreach (Item item in loadedItemSet)
                {
                    if (item != null)
                    {
                        itemBridge.UpdateItem(item.groupIndex, item.index, item.itemView);
                    }
                }
            }
        }
    }
} // Namespace Tizen.TV.NUI
