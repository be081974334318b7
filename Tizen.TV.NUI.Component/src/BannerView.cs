/*
 * Lays out item views supplied by a BannerBridge in one horizontal row inside a clipped container
 * and scrolls that container with animation as focus moves between items by key, timer or index.
 * SetBridge builds one BannerItem record per bridge item, and OnUpdate stores the first attributes
 * it receives. Whichever of the two comes second lays out and loads the views, so the items appear
 * only once both exist. Focus moves go through SetFocus, which shifts itemGroup and calls
 * ChangeFocus to scale items, notify the bridge and raise BannerEvent. Remind timers play a
 * breathing scale animation on a focused item left idle, and bridge data-change events add, insert
 * or remove items.
 */
namespace Tizen.TV.NUI
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Linq;
    using Tizen.NUI;
    using Tizen.NUI.BaseComponents;


    /// <summary>
    /// Please do not use! This will be deprecated! Please use Banner instead!
    /// </summary>
    [Obsolete("Please do not use! This will be deprecated! Please use Banner instead!"), EditorBrowsable(EditorBrowsableState.Never)]
    public class BannerView : Control
    {
        /// <summary>
        /// Container that holds every item view. Scrolling animates this view's PositionX and
        /// leaves each item's own position unchanged.
        /// </summary>
        private View itemGroup;
        private EventHandler<BannerEventArgs> bannerEventHandlers;
        /// <summary>
        /// Created on the first Select and reused afterwards. Select treats its Playing state as
        /// "already selected" and ignores the key press.
        /// </summary>
        private AnimationPlayer selectedAni;
        /// <summary>
        /// One-shot countdown, because OnReminderTimer returns false. ChangeFocus restarts it on
        /// each focus move so the reminder plays only after the user stays idle on an item.
        /// </summary>
        private Timer remindTimer;
        /// <summary>
        /// Repeating timer, because OnLoopReminderTimer returns true. It is created after the first
        /// remind animation finishes and is stopped by ResetRemindTimer and OnFocusLost.
        /// </summary>
        private Timer loopRemindTimer;
        private AnimationPlayer remindAni;
        /// <summary>
        /// Left, top, right and bottom insets from the attributes. margin[0] is the X the item
        /// group returns to after a full ResetItemsPosX.
        /// </summary>
        private Vector4 margin = Vector4.Zero;
        private int spacing = 0;
        /// <summary>
        /// Target geometry of itemGroup. X is the logical scroll offset, which SetFocus accumulates
        /// and ResetItemsPosX resets. It is negated when applied in RTL.
        /// </summary>
        private Rect itemGroupRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
        private BannerBridge bridge = null;
        /// <summary>
        /// Ordered like the bridge's data. Each BannerItem.index is kept equal to its list
        /// position, and DeleteItem and InsertItem renumber the items after a change.
        /// </summary>
        private List<BannerItem> itemList = new List<BannerItem>();
        /// <summary>
        /// Committed by ChangeFocus after the focus event is raised. While no attributes are
        /// stored, it also holds an index requested before layout is possible.
        /// </summary>
        private int focusedItemIndex = 0;
        /// <summary>
        /// Destination of the latest SetFocus call. MoveFocus steps from this value, so quick
        /// repeated presses advance from the pending target rather than from the item still
        /// animating.
        /// </summary>
        private int toFocusItemIndex = 0;
        private int itemGroupScrollDuration = 500;
        private AnimationPlayer itemGroupScrollAni = null;
        private Timer scrollTimer = null;
        /// <summary>
        /// When true, focus wraps past either end and ResetItemsPosX arranges items as a ring
        /// around the focused one.
        /// </summary>
        private bool flagLoop = true;
        /// <summary>
        /// Gates starting the auto-scroll timer in Load and SetFocus. EnableAutoScroll also starts
        /// or stops an existing timer directly.
        /// </summary>
        private bool flagAutoScroll = true;

        /// <summary>
        /// Event arguments that passed via the BannerEvent signal.
        /// </summary>
        public class BannerEventArgs : EventArgs
        {
            /// <summary>
            /// The event type
            /// </summary>
            public BannerEventType EventType { get; set; }

            /// <summary>
            /// The array of the event parameters
            /// </summary>
            public int[] param = new int[4];
        }

        /// <summary>
        /// The event type of the BannerEventHandler
        /// </summary>
        public enum BannerEventType
        {
            /// <summary>
            /// Focus in/out event
            /// </summary>
            FocusChange,
            /// <summary>
            /// Item selected event
            /// </summary>
            ItemSelected
        }

        /// <summary>
        /// Attributes for the BannerView
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// Costructor
            /// </summary>
            public Attributes() : base()
            {
                // Defaults: the first reminder comes after 15000 ms of idle focus and repeats
                // every 5000 ms. Each breath shrinks over 500 ms and grows back over 668 ms, with
                // an 83 ms pause between the two breaths.
                RemindTimerInterval = 15000;
                LoopRemindTimerInterval = 5000;
                RemindBreathInDuration = 500;
                RemindBreathOutDuration = 668;
                RemindIntervalDuration = 83;
            }

            /// <summary>
            /// Costructor
            /// </summary>
            /// <param name="attrs">Attributes to be cloned</param>
            public Attributes(Attributes attrs) : base(attrs)
            {
                // With null input only the base copy runs. Every remind value then stays 0, and a
                // RemindTimerInterval of 0 disables the reminder in ResetRemindTimer.
                if (attrs == null)
                {
                    return;
                }

                if (attrs.Margin != null)
                {
                    // Builds a new Vector4 from the components, so the copy does not share the
                    // source's margin object.
                    Margin = new Vector4(attrs.Margin[0], attrs.Margin[1], attrs.Margin[2], attrs.Margin[3]);
                }

                // Nullable fields (ItemSpacing and Loop) are copied as they are, so an unset value
                // stays unset and OnUpdate keeps its own default.
                ItemSpacing = attrs.ItemSpacing;
                ScrollTimeInterval = attrs.ScrollTimeInterval;
                Loop = attrs.Loop;
                FocusInScaleFactor = attrs.FocusInScaleFactor;
                if (attrs.ScrollAnimationAttrs != null)
                {
                    // The copy gets its own animation attributes object instead of sharing the
                    // source's reference.
                    ScrollAnimationAttrs = attrs.ScrollAnimationAttrs.Clone();
                }

                if (attrs.FocusInScaleAnimationAttrs != null)
                {
                    FocusInScaleAnimationAttrs = attrs.FocusInScaleAnimationAttrs.Clone();
                    // A copied focus-in animation with no curve defaults to Elastic, and a
                    // focus-out animation defaults to Out. These defaults are filled in only here,
                    // that is, through Clone.
                    if (!FocusInScaleAnimationAttrs.CurveType.HasValue)
                    {
                        FocusInScaleAnimationAttrs.CurveType = AnimationCurve.Elastic;
                    }
                }

                if (attrs.FocusOutScaleAnimationAttrs != null)
                {
                    FocusOutScaleAnimationAttrs = attrs.FocusOutScaleAnimationAttrs.Clone();
                    if (!FocusOutScaleAnimationAttrs.CurveType.HasValue)
                    {
                        FocusOutScaleAnimationAttrs.CurveType = AnimationCurve.Out;
                    }
                }

                // The remind settings are copied unconditionally, including zeros, and a zero
                // interval turns the reminder off.
                RemindTimerInterval = attrs.RemindTimerInterval;
                LoopRemindTimerInterval = attrs.LoopRemindTimerInterval;
                RemindBreathOutDuration = attrs.RemindBreathOutDuration;
                RemindBreathInDuration = attrs.RemindBreathInDuration;
                RemindIntervalDuration = attrs.RemindIntervalDuration;
            }

            /// <summary>
            /// Set the Space of display area to show items.   
            /// It defines the distance from the region where items are displayed to parent’s left, top, right and bottom.
            /// None negative value.
            /// </summary>
            public Vector4 Margin;

            /// <summary>
            /// Sets gap between items.
            /// None negative value.
            /// </summary>
            public int? ItemSpacing;

            /// <summary>
            /// Sets the scroll period (milliseconds) of the timer which controls scroll forward.
            /// None negative value. 0 means no timer.
            /// </summary>
            public uint ScrollTimeInterval;

            /// <summary>
            /// Sets whether to play loop menu.
            /// </summary>
            public bool? Loop;

            /// <summary>
            /// Sets the duration of the scroll animation.
            /// </summary>
            public AnimationAttributes ScrollAnimationAttrs;

            /// <summary>
            /// The Scale to be applied when a banner item has FocusIn.
            /// Applied on both the x and y axis. Value greater than or equal to 1.
            /// </summary>
            public float FocusInScaleFactor;

            /// <summary>
            /// Sets the scale animation's attributes of a banner item when it has FocusIn.
            /// </summary>
            public AnimationAttributes FocusInScaleAnimationAttrs;

            /// <summary>
            /// Sets the scale animation's attributes of a banner item when it has FocusOut. 
            /// ONly used CurveType in this case.
            /// </summary>
            public AnimationAttributes FocusOutScaleAnimationAttrs;

            /// <summary>
            /// Sets remind timer's period.
            /// </summary>
            public uint RemindTimerInterval;

            /// <summary>
            /// Sets remind loop timer's period.
            /// </summary>
            public uint LoopRemindTimerInterval;

            /// <summary>
            /// Sets breathing phase out period of remind animation.
            /// </summary>
            public int RemindBreathOutDuration;

            /// <summary>
            /// Sets breathing phase in period of remind animation.
            /// </summary>
            public int RemindBreathInDuration;

            /// <summary>
            /// Sets remind animation's interval duration.
            /// </summary>
            public int RemindIntervalDuration;

            /// <summary>
            /// The overridden Clone method which returns the Banner-Menu-specific clone of the attributes
            /// </summary>
            public override Control.Attributes Clone()
            {
                // Routes through the copy constructor, so clones get deep-copied margins and
                // animation attributes plus the default curves.
                return new BannerView.Attributes(this);
            }
        } // class Attributes

        /// <summary>
        /// Constructor with attributes.
        /// </summary>
        /// <param name="attrs">Attributes to be applied on construction</param>
        public BannerView(BannerView.Attributes attrs = null) : base(attrs, "BannerView")
        {
            // Builds only the container and the scroll animation. No item exists until SetBridge
            // runs, and nothing is laid out until OnUpdate has stored attributes.
            this.Initialize();
        }

        /// <summary>
        /// Constructor with themeId.
        /// </summary>
        /// <param name="style">The style of the control</param>
        public BannerView(string style) : base(style, "BannerView")
        {
            this.Initialize();
        }

        /// <summary>
        /// Sets/Gets the focused item's index.
        /// none negative Integer
        /// </summary>
        public int FocusItemIndex
        {
            get
            {
                return focusedItemIndex;
            }
            set
            {
                // An index outside the item list is ignored. When focused, SetFocus without a
                // direction re-lays out the row around the new index with no scroll animation.
                // When not focused, only the index is stored, and OnFocusGained applies it later.
                TNLog.I($"[{this.Name}] Set focus from {focusedItemIndex} to {value}");

                if (!IsValidItemIndex(value))
                {
                    return;
                }

                if (IsFocused)
                {
                    this.SetFocus(value);
                }
                else
                {
                    focusedItemIndex = value;
                }
            }
        }

        /// <summary>
        /// Set current focused item to selected state.
        /// Play select animation and emit "BannerEvent" signal with "ItemSelected" type.
        /// </summary>
        public void Select()
        {
            // Requires that the control is focused, that the index is valid and that no select
            // animation is running. Each failed check logs a warning and returns without raising
            // an event.
            TNLog.I($"[{this.Name}] itemIndex: {focusedItemIndex}");

            if (!IsFocused)
            {
                TNLog.W("The BannerView is not current focused view.");
                return;
            }

            if (!IsValidItemIndex(focusedItemIndex))
            {
                TNLog.W("Current focused index is invalid!");
                return;
            }


            if (selectedAni != null && selectedAni.State == AnimationPlayer.States.Playing)
            {
                TNLog.W("Already selected");
                return;
            }

            BannerItem item = itemList.ElementAt(focusedItemIndex);
            if (item.itemView != null)
            {
                // Stops any running focus-in scale and snaps the view to the full focus factor, so
                // the press effect always starts from the focused size.
                item.StopScaleAni();

                AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);

                // Stays 1.0 when the stored attributes are not BannerView attributes, and the
                // animation then dips around normal size.
                float factor = 1.0f;
                Attributes atv = attrs as Attributes;
                if (atv != null)
                {
                    factor = atv.FocusInScaleFactor;
                }
                item.itemView.Scale = new Vector3(factor, factor, 1);
                if (selectedAni == null)
                {
                    // Total length is 581 ms. The views dip to opacity 0.8 and to 93% of the focus
                    // scale over the first 167 ms, then recover by 581 ms. For example, a factor
                    // of 1.1 dips to 1.023.
                    selectedAni = new AnimationPlayer(581, AnimatorType.NUIAnimator)
                    {
                        DefaultAnimationCurve = AnimationCurve.Basic
                    };
                }
                // Clear drops the animators from the previous selection, which may target a
                // different item view.
                selectedAni.Clear();
                selectedAni.AnimateTo(item.itemView, "Opacity", 0.8f, 0, 167);
                selectedAni.AnimateTo(item.itemView, "Scale", new Vector3(factor * 0.93f, factor * 0.93f, 1.0f), 0, 167);
                selectedAni.AnimateTo(item.itemView, "Opacity", 1.0f, 167, 581);
                selectedAni.AnimateTo(item.itemView, "Scale", new Vector3(factor, factor, 1.0f), 167, 581);
                selectedAni.Play();

                // Raised right after the animation starts and only when the item view is loaded.
                // Handlers read the selected index from param[0].
                BannerEventArgs e = new BannerEventArgs()
                {
                    EventType = BannerEventType.ItemSelected
                };
                e.param[0] = focusedItemIndex;
                bannerEventHandlers?.Invoke(this, e);
            }
        }

        /// <summary>
        /// Gets item count
        /// </summary>
        public int NumOfItem
        {
            get
            {
                return itemList.Count;
            }
        }

        /// <summary>
        /// Call the Bridge's UpdateItem method to update item's view.
        /// </summary>
        /// <param name="itemIndex"> Item's view index to be updated</param>
        public void UpdateItem(int itemIndex)
        {
            TNLog.I($"Update {itemIndex}");
            // Only a loaded item, one with a non-null view, is forwarded to the bridge, together
            // with its existing view to refill.
            if (!IsValidItemIndex(itemIndex))
            {
                TNLog.W($"Index {itemIndex} out of range, item count: {itemList.Count}");
                return;
            }

            BannerItem item = itemList[itemIndex];
            if (item.itemView != null)
            {
                bridge.UpdateItem(itemIndex, item.itemView);
            }
        }

        /// <summary>
        /// If focused item is changed, or, it's in focus and it has been selected, 
        /// BannerEvent is emitted to notify the signal type, and there is some event information packaged in the paramter e.
        /// </summary>
        public event EventHandler<BannerEventArgs> BannerEvent
        {
            add
            {
                bannerEventHandlers += value;
            }
            remove
            {
                bannerEventHandlers -= value;
            }
        }

        /// <summary>
        /// Set a bridge that manages the banner's data and view.
        /// Banner's data and view are managed by outer by using bridges.
        /// Bridge acts a middle layer between outer source and Banner View class.
        /// </summary>
        /// <param name="bridge">Must be an instance of BannerBridge. This is defined to be put into a BannerView</param>
        public void SetBridge(BannerBridge bridge)
        {
            // A null bridge is ignored and any previous bridge stays set.
            if (bridge == null)
            {
                return;
            }
            this.bridge = bridge;

            int itemCount = bridge.GetCount();
            BannerItem item = null;
            TNLog.I($"[{this.Name}] BannerItem Count: {itemCount}");
            // Creates one record per bridge item at Y 0 with the bridge's normal size. X stays 0
            // until ResetItemsPosX computes it.
            for (int index = 0; index < itemCount; index++)
            {
                item = new BannerItem();
                itemList.Add(item);
                item.index = index;
                item.rect.Y = 0;

                Size size = bridge.GetNormalSize(index);
                item.rect.Width = size.Width;
                item.rect.Height = size.Height;
            }

            // If OnUpdate already stored attributes, lay out and load now. Otherwise OnUpdate does
            // so when attributes arrive, so either call order works.
            if (attrs != null)
            {
                ResetItemsPosX(focusedItemIndex);
                Load();
            }

            // Subscribed after the initial records are built, so only later changes arrive through
            // OnDataChange.
            bridge.DataChangeEvent += OnDataChange;
        }

        /// <summary>
        /// Get bridge of banner view.
        /// </summary>
        public BannerBridge GetBridge()
        {
            return bridge;
        }

        /// <summary>
        /// Move system focus forward or backward, Items will rolling ahead or back.
        /// </summary>
        /// <param name="direction">
        /// Direction.Left  means view system focus will be forward.
        /// Direction.Right means view system focus will be backward
        /// </param>
        public void MoveFocus(Direction direction)
        {
            // Zero or one item leaves nothing to move to.
            if (NumOfItem <= 1)
            {
                return;
            }

            // In LTR, Left means the previous index and Right the next. At an end, focus wraps to
            // the other end only when flagLoop is set. For example, with 5 items and target 4,
            // Right goes to SetFocus(0, Right).
            if (!(SystemProperty.Instance.UIDirection == UIDirection.RTL))
            {

                if (Direction.Left == direction)
                {
                    if (IsValidItemIndex(toFocusItemIndex - 1))
                    {
                        SetFocus(toFocusItemIndex - 1, direction);
                    }
                    else if (flagLoop)
                    {
                        SetFocus(itemList.Count - 1, direction);
                    }
                }
                else if (Direction.Right == direction)
                {
                    if (IsValidItemIndex(toFocusItemIndex + 1))
                    {
                        SetFocus(toFocusItemIndex + 1, direction);
                    }
                    else if (flagLoop)
                    {
                        SetFocus(0, direction);
                    }
                }
            }
            else
            {
                // In RTL the keys are mirrored. Left goes to the next index and Right to the
                // previous one, and the direction passed to SetFocus is flipped because SetFocus
                // works in index order.
                if (Direction.Left == direction)
                {
                    if (IsValidItemIndex(toFocusItemIndex + 1))
                    {
                        SetFocus(toFocusItemIndex + 1, Direction.Right);
                    }
                    else if (flagLoop)
                    {
                        SetFocus(0, Direction.Right);
                    }
                }
                else if (direction == Direction.Right)
                {
                    if (IsValidItemIndex(toFocusItemIndex - 1))
                    {
                        SetFocus(toFocusItemIndex - 1, Direction.Left);
                    }
                    else if (flagLoop)
                    {
                        SetFocus(itemList.Count - 1, Direction.Left);
                    }
                }

            }
        }

        /// <summary>
        /// Sets/Gets auto scroll flag.
        /// </summary>
        public bool EnableAutoScroll
        {
            get
            {
                return flagAutoScroll;
            }
            set
            {
                // Stored even when no timer exists. The scroll timer exists only after OnUpdate
                // saw a nonzero ScrollTimeInterval.
                flagAutoScroll = value;
                TNLog.I($"[{this.Name}] value: {value}");
                if (scrollTimer != null)
                {
                    if (value)
                    {
                        scrollTimer.Start();
                    }
                    else
                    {
                        scrollTimer.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Gets focus
        /// </summary>
        public override void OnFocusGained()
        {
            TNLog.I($">>>>>>>>> [{this.Name}] focusItemIndex: {focusedItemIndex}");
            // Clamps a negative stored index to 0. SetFocus without a direction then re-centres
            // the row and applies the focus-in scale.
            int focusIndex = focusedItemIndex < 0 ? 0 : focusedItemIndex;
            this.SetFocus(focusIndex);
        }

        /// <summary>
        /// Lost focus
        /// </summary>
        public override void OnFocusLost()
        {
            TNLog.I($"[{this.Name}] <<<<<<<<<");
            // Stops every reminder and cancels running remind and select animations.
            // focusedItemIndex is kept, so focus returns to the same item.
            if (remindTimer != null)
            {
                remindTimer.Stop();
            }
            if (loopRemindTimer != null)
            {
                loopRemindTimer.Stop();
            }
            if (remindAni != null && remindAni.State == AnimationPlayer.States.Playing)
            {
                remindAni.Stop(AnimationPlayer.EndActions.Cancel);
            }
            if (selectedAni != null && selectedAni.State == AnimationPlayer.States.Playing)
            {
                selectedAni.Stop(AnimationPlayer.EndActions.Cancel);
            }

            if (IsValidItemIndex(focusedItemIndex))
            {
                Attributes atv = attrs as Attributes;
                BannerItem item = itemList[focusedItemIndex];
                // Shrinks back to scale 1 using the focus-out animation. ScaleItem does nothing
                // when those attributes are null, so without them the view keeps its focused
                // scale.
                item.ScaleItem(new Vector3(1.0f, 1.0f, 1.0f), atv == null ? null : atv.FocusOutScaleAnimationAttrs);
                bridge.FocusChange(focusedItemIndex, item.itemView, false);
            }
        }



        /// <summary>
        /// Dispose
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            // Managed cleanup runs only for explicit disposal. Each timer and animation has its
            // handler detached before it is stopped and disposed, so it no longer calls back into
            // this control.
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                if (bridge != null)
                {
                    bridge.DataChangeEvent -= OnDataChange;
                }
                this.UIDirectionChangedEvent -= OnUIDirectionChagned;

                //Release your own managed resources here.
                //You should release all of your own disposable objects here.

                if (loopRemindTimer != null)
                {
                    loopRemindTimer.Tick -= OnLoopReminderTimer;
                    loopRemindTimer.Stop();
                    loopRemindTimer.Dispose();
                    loopRemindTimer = null;
                }
                if (remindTimer != null)
                {
                    remindTimer.Tick -= OnReminderTimer;
                    remindTimer.Stop();
                    remindTimer.Dispose();
                    remindTimer = null;
                }
                if (remindAni != null)
                {
                    remindAni.Finished -= OnRemindAniFinished;
                    remindAni.Stop();
                    remindAni.Dispose();
                    remindAni = null;
                }
                if (scrollTimer != null)
                {
                    scrollTimer.Tick -= OnScrollTimerTick;
                    scrollTimer.Stop();
                    scrollTimer.Dispose();
                    scrollTimer = null;
                }

                if (itemGroupScrollAni != null)
                {
                    itemGroupScrollAni.Finished -= OnFocusMoveAniFinished;
                    itemGroupScrollAni.Stop();
                    itemGroupScrollAni.Dispose();
                    itemGroupScrollAni = null;
                }

                // Each loaded view is removed from itemGroup and handed back through
                // bridge.UnloadItem before the container itself is disposed.
                foreach (BannerItem item in this.itemList)
                {
                    UnloadItem(item);
                }

                if (itemGroup != null)
                {
                    this.Remove(itemGroup);
                    itemGroup.Dispose();
                    itemGroup = null;
                }
            }

            base.Dispose(type);
        }

        /// <summary>
        /// Update the control with new values.
        /// Client can call it to change some values.
        /// All of the changed values specified in the attributes will be used in the control.
        /// Values that are not specified in the attributes will not changed.
        /// For example, if client just changed the text speicifed in the LabelElement attributes,
        /// the control will not change the position and size, and color.
        /// </summary>
        /// <param name="attrs">Attributes used for update.</param>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.D($"[{this.Name}] Width: {this.SizeWidth} Height: {this.SizeHeight}");

            // Acts only while no attributes are stored yet. Once stored, later calls change
            // nothing in this method.
            if (this.attrs == null)
            {
                this.attrs = attrs;
                Attributes atv;
                if ((atv = (attrs as Attributes)) != null)
                {
                    if (atv.Margin != null)
                    {
                        // The group rectangle is the control size minus the margins. For example,
                        // a width of 1920 with margins (60, 0, 60, 0) gives X 60 and width 1800.
                        this.margin = atv.Margin;
                        itemGroupRect = new Rect(margin[0], margin[1],
                        (this.SizeWidth - margin[0] - margin[2]), (this.SizeHeight - margin[1] - margin[3]));
                        itemGroup.PositionX = itemGroupRect.X;
                        itemGroup.PositionY = itemGroupRect.Y;
                        itemGroup.SizeWidth = itemGroupRect.Width;
                        itemGroup.SizeHeight = itemGroupRect.Height;
                    }
                    TNLog.D($"...margin:{this.margin[0]}, {this.margin[1]}, {this.margin[2]}, {this.margin[3]}");
                    if (atv.ItemSpacing != null)
                    {
                        this.spacing = atv.ItemSpacing.Value;
                    }
                    // Created once and only for a nonzero interval. It is started in Load,
                    // SetFocus or EnableAutoScroll, not here.
                    if (scrollTimer == null && atv.ScrollTimeInterval != 0)
                    {
                        scrollTimer = new Timer(atv.ScrollTimeInterval);
                        scrollTimer.Tick += OnScrollTimerTick;
                    }
                    if (atv.ScrollAnimationAttrs != null)
                    {
                        itemGroupScrollDuration = atv.ScrollAnimationAttrs.Duration;
                    }
                    if (atv.Loop != null)
                    {
                        flagLoop = atv.Loop.Value;
                    }

                    // If the bridge arrived first, lay out and load now. Otherwise SetBridge does
                    // it when the bridge is set.
                    if (bridge != null)
                    {
                        ResetItemsPosX(focusedItemIndex);
                        Load();
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the control
        /// </summary>
        private void Initialize()
        {
            // Clipping hides the items scrolled beyond the control's bounds.
            ClippingMode = ClippingModeType.ClipToBoundingBox;
            itemGroup = new View()
            {
                Name = "ItemGroup",
                PositionUsesPivotPoint = true,
            };

            // In RTL the group is anchored to the top-right edge, and every X written to it or its
            // items is negated to mirror the LTR layout.
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                itemGroup.ParentOrigin = ParentOrigin.TopRight;
                itemGroup.PivotPoint = PivotPoint.TopRight;
            }
            else
            {
                itemGroup.ParentOrigin = ParentOrigin.TopLeft;
                itemGroup.PivotPoint = PivotPoint.TopLeft;
            }
            Add(itemGroup);

            // A single scroll animation is reused for every focus move. Its Finished handler
            // re-lays out the ring in loop mode.
            itemGroupScrollAni = new AnimationPlayer(AnimatorType.NUIAnimator);
            itemGroupScrollAni.Finished += OnFocusMoveAniFinished;

            this.UIDirectionChangedEvent += OnUIDirectionChagned;
        }

        /// <summary>
        /// Called when a key is Pressed
        /// </summary>
        /// <param name="key">A key that has event</param>
        /// <returns>True if consume the event, otherwise False</returns>
        public override bool OnKey(Key key)
        {
            // Only key-down events are handled. The method always returns false, so the key
            // continues to other handlers even after it acted here.
            if (key.State != Key.StateType.Down)
            {
                return false;
            }

            switch (key.KeyPressedName)
            {
                case "XF86ListHome":
                    this.FocusItemIndex = 0;
                    break;

                case "XF86ListEnd":
                    // With an empty list this passes -1, which the FocusItemIndex setter rejects.
                    this.FocusItemIndex = itemList.Count - 1;
                    break;

                // Page up and page down are recognised but do nothing.
                case "XF86UpPage":
                    break;

                case "XF86DownPage":
                    break;

                case "Return":
                    this.Select();
                    break;

                default:
                    break;
            }

            // With Ctrl held, key code k in 10..18 focuses item k - 10. For example, code 12
            // focuses item 2, and out-of-range items are rejected by the setter.
            if (key.IsCtrlModifier())
            {
                if (key.KeyCode >= 10 && key.KeyCode <= 18)
                {
                    int menuIndex = key.KeyCode - 10;
                    this.FocusItemIndex = menuIndex;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks whether index is a valid index of items.
        /// </summary>
        /// <param name="index">item index</param>
        /// <returns></returns>
        private bool IsValidItemIndex(int index)
        {
            // Any negative index and any index at or beyond Count are invalid, so on an empty list
            // every index is invalid.
            return index >= 0 && index < itemList.Count;
        }

        /// <summary>
        /// Loads and positions every item view, then either applies focus or starts auto-scrolling.
        /// It needs both attributes and a non-empty bridge.
        /// </summary>
        private void Load()
        {
            if (attrs == null)
            {
                return;
            }

            if (bridge.GetCount() == 0)
            {
                return;
            }

            for (int itemIndex = 0; itemIndex < itemList.Count; itemIndex++)
            {
                LoadItem(itemList[itemIndex]);
            }

            // When focused, SetFocus re-centres the row on the focused item and applies the
            // focus-in scale. Otherwise only the auto-scroll timer starts.
            if (IsFocused)
            {
                SetFocus(focusedItemIndex);
            }
            else if (flagAutoScroll)
            {
                if (scrollTimer != null)
                {
                    scrollTimer.Start();
                }
            }
        }

        /// <summary>
        /// Asks the bridge for a view only while the record has none, so repeated calls just
        /// reposition and resize an existing view from rect.
        /// </summary>
        private void LoadItem(BannerItem item)
        {
            TNLog.D($"[{this.Name}] item.index: {item.index}");

            if (item.itemView == null)
            {
                item.itemView = bridge.GetItemView(item.index);
                Control layout = item.itemView as Control;
                if (layout != null)
                {
                    // A Control view gets this banner as its voice target, with the item index as
                    // its X-axis index.
                    layout.VoiceIndex.TargetControl = this;
                    layout.VoiceIndex.IndexOfXAxis = item.index;
                }
                else
                {
                    TNLog.I($"[Name : {this.Name}] Item view is not Control class");
                }
                this.itemGroup.Add(item.itemView);
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    item.itemView.ParentOrigin = ParentOrigin.TopRight;
                }
                else
                {
                    item.itemView.ParentOrigin = ParentOrigin.TopLeft;
                }
                // A center pivot with PositionUsesPivotPoint false makes Position the view's
                // top-left corner while scaling stays centred on the item.
                item.itemView.PivotPoint = PivotPoint.Center;
                item.itemView.PositionUsesPivotPoint = false;
            }

            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                // In RTL the view is anchored to the top-right, so its X is -(width + rect.X). For
                // example, width 300 and rect.X 100 give -400, which puts the item's right edge
                // 100 in from the right.
                item.itemView.Position = new Position(-item.rect.Width - item.rect.X, item.rect.Y, 0);
            }
            else
            {
                item.itemView.Position = new Position(item.rect.X, item.rect.Y, 0);
            }

            item.itemView.Size = new Size(item.rect.Width, item.rect.Height, 0);
        }

        /// <summary>
        /// Hands the view back to the bridge and clears the reference, so a later LoadItem would
        /// request a fresh view.
        /// </summary>
        private void UnloadItem(BannerItem item)
        {
            TNLog.D($"[{this.Name}] item.index: {item.index}");

            if (item.itemView == null)
            {
                return;
            }

            if (itemGroup != null)
            {
                itemGroup.Remove(item.itemView);
            }

            bridge.UnloadItem(item.index, item.itemView);

            item.itemView = null;
        }

        /// <summary>
        /// Moves the visual focus state from focusedItemIndex to itemIndex and raises FocusChange.
        /// It does nothing without BannerView attributes.
        /// </summary>
        private void ChangeFocus(int itemIndex)
        {
            Attributes atv = attrs as Attributes;
            if (atv == null)
            {
                return;
            }

            if (IsFocused)
            {
                // Moving to the same index skips the unfocus step, so the item is not shrunk and
                // re-grown.
                if (IsValidItemIndex(focusedItemIndex) && focusedItemIndex != itemIndex)
                {
                    BannerItem item = itemList[focusedItemIndex];
                    if (item.itemView != null)
                    {
                        item.ScaleItem(new Vector3(1.0f, 1.0f, 1.0f), atv.FocusOutScaleAnimationAttrs);
                        bridge.FocusChange(focusedItemIndex, item.itemView, false);
                    }
                }

                if (IsValidItemIndex(itemIndex))
                {
                    BannerItem item = itemList[itemIndex];
                    if (item.itemView != null)
                    {
                        // The navigation sound plays only when the target view is loaded.
                        AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);

                        item.ScaleItem(new Vector3(atv.FocusInScaleFactor, atv.FocusInScaleFactor, 1), atv.FocusInScaleAnimationAttrs);
                        this.ResetRemindTimer();
                        bridge.FocusChange(itemIndex, item.itemView, true);
                        // Raising the view keeps the enlarged item drawn over its neighbours.
                        item.itemView.RaiseToTop();
                    }
                }
            }

            TNLog.D($"[{this.Name}] Notify focus changed. from:{focusedItemIndex} to: {itemIndex}");
            // Raised whether or not the control is focused. The field is updated afterwards, so
            // during the event FocusItemIndex still returns the old index, the same value as
            // param[0].
            BannerEventArgs e = new BannerEventArgs()
            {
                EventType = BannerEventType.FocusChange
            };
            e.param[0] = focusedItemIndex;
            e.param[1] = itemIndex;
            bannerEventHandlers?.Invoke(this, e);

            focusedItemIndex = itemIndex;
        }

        /// <summary>
        /// Sets focus to an item.
        /// </summary>
        /// <param name="itemIndex">Item index need to set focus. </param>
        /// <param name="direction">When loop = true, it decides the direction to fill the empty gap created by moving the items.</param>
        private void SetFocus(int itemIndex, Direction? direction = null, bool flagResetTimer = true)
        {
            // Moves focus to itemIndex. With a direction it scrolls by one item width. Without one
            // it re-centres the row immediately. ChangeFocus runs right away, before any scroll
            // animation ends.
            TNLog.D($"[{this.Name}] Set focus from {focusedItemIndex} to {itemIndex}, direction: {direction} flagResetTimer: {flagResetTimer}");
            Attributes atv = attrs as Attributes;
            if (atv == null)
            {
                // Without attributes no layout exists yet, so only the index is stored, even an
                // invalid one.
                this.focusedItemIndex = itemIndex;
                return;
            }

            if (!IsValidItemIndex(itemIndex))
            {
                return;
            }

            // Starts the auto-scroll timer on each move when flagResetTimer is set, including
            // moves made by the timer itself.
            if (flagAutoScroll && flagResetTimer)
            {
                TNLog.D("Start/Reset scrollTimer.. ");
                if (scrollTimer != null)
                {
                    scrollTimer.Start();
                }
            }

            toFocusItemIndex = itemIndex;
            if (direction != null)
            {
                if (Direction.Right == direction)
                {
                    // Going right, if the item after the target lies left of the current focus
                    // because it was wrapped around, re-lay out the ring around the current focus
                    // with a Right hint and keep the group still. For example, with 4 items
                    // focused at 2, item 0 sits on the left, and moving to 3 puts 0 to the right
                    // of 3 first.
                    if (flagLoop && itemList[(itemIndex + 1) % itemList.Count].rect.X < itemList[focusedItemIndex].rect.X)
                    {
                        this.ResetItemsPosX(focusedItemIndex, direction, false);
                    }
                    // The group moves left by the target's width plus spacing. For example, width
                    // 400 and spacing 20 shift it by 420.
                    itemGroupRect.X -= (itemList[itemIndex].rect.Width + spacing);
                }
                else
                {
                    // Mirrors the right case: the item before the target is brought to the left
                    // side if it was wrapped to the right.
                    if (flagLoop && itemList[(itemIndex - 1 + itemList.Count) % itemList.Count].rect.X > itemList[focusedItemIndex].rect.X)
                    {
                        this.ResetItemsPosX(focusedItemIndex, direction, false);
                    }
                    itemGroupRect.X += (itemList[itemIndex].rect.Width + spacing);
                }

                TNLog.D($"** itemGroupDest itemGroupRect.X: {itemGroupRect.X} itemGroup.PositionX: {itemGroup.PositionX}");

                // If a scroll is still running from an earlier press, it is cancelled and the new
                // one runs in 105 ms with a linear curve to catch up. Otherwise the scroll takes
                // 500 ms on the Basic curve.
                bool bPlaying = false;
                if (itemGroupScrollAni.State == AnimationPlayer.States.Playing)
                {
                    bPlaying = true;
                    itemGroupScrollAni.Stop(AnimationPlayer.EndActions.Cancel);
                }
                itemGroupScrollAni.Clear();

                TNLog.D($"============================== bPlaying: {bPlaying}");
                if (bPlaying)
                {
                    itemGroupScrollAni.Duration = 100 + 5;
                    itemGroupScrollAni.DefaultAnimationCurve = AnimationCurve.Linear;
                }
                else
                {
                    itemGroupScrollAni.Duration = 500;
                    itemGroupScrollAni.DefaultAnimationCurve = AnimationCurve.Basic;
                }
                
                // Animates to the absolute accumulated target, so the group reaches the right
                // place even when an earlier scroll was cut short.
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    itemGroupScrollAni.AnimateTo(itemGroup, "PositionX", -itemGroupRect.X);
                }
                else
                {
                    itemGroupScrollAni.AnimateTo(itemGroup, "PositionX", itemGroupRect.X);
                }
                itemGroupScrollAni.Play();


                this.ChangeFocus(itemIndex);
            }
            else
            {
                // A jump without a direction first stops any scroll at its final position, then
                // re-centres the row on the new index.
                if (itemGroupScrollAni.State == AnimationPlayer.States.Playing)
                {
                    this.StopScrollAni();
                }
                this.ResetItemsPosX(itemIndex);
                this.ChangeFocus(itemIndex);
            }
        }

        /// <summary>
        /// Stops a running scroll and snaps the group to its target X, so later layout math starts
        /// from the settled position.
        /// </summary>
        private void StopScrollAni()
        {
            if (itemGroupScrollAni == null || itemGroupScrollAni.State != AnimationPlayer.States.Playing)
            {
                return;
            }

            itemGroupScrollAni.Stop(AnimationPlayer.EndActions.StopFinal);
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                itemGroup.PositionX = -itemGroupRect.X;
            }
            else
            {
                itemGroup.PositionX = itemGroupRect.X;
            }
        }

        /// <summary>
        /// Applies a logical X with RTL mirroring, the same way LoadItem does. An unloaded view is
        /// skipped, but the caller has already stored the X in rect.
        /// </summary>
        private void SetPosX(View view, float x)
        {
            if (view == null)
                return;

            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                view.PositionX = (-view.SizeWidth - x);
            }
            else
            {
                view.PositionX = x;
            }
        }
        /// <summary>
        /// Computes rect.X for each item relative to focusIndex and moves the loaded views there.
        /// Without attributes or with an invalid index nothing changes.
        /// </summary>
        private void ResetItemsPosX(int focusIndex, Direction? hintDir = null, bool resetItemGroup = true)
        {
            if (!IsValidItemIndex(focusIndex))
            {
                return;
            }

            if (attrs == null)
            {
                return;
            }

            TNLog.D($"[{this.Name}] resetItemGroup: {resetItemGroup} focusIndex: {focusIndex} itemGroup.PositionX: {itemGroup.PositionX} itemGroupRect.X: {itemGroupRect.X} flagLoop: {flagLoop}");

            BannerItem focusItem = itemList[focusIndex];
            if (resetItemGroup)
            {
                // A full reset returns the group to margin[0] and centres the focused item in the
                // control. For example, width 1920 and item width 400 give X 760.
                itemGroupRect.X = margin[0];
                itemGroup.PositionX = itemGroupRect.X;

                focusItem.rect.X = (this.SizeWidth - focusItem.rect.Width) / 2;
                SetPosX(focusItem.itemView, focusItem.rect.X);
            }
            // With resetItemGroup false, the focus item keeps its current X and only the others
            // are arranged around it.
            TNLog.D($"item {focusIndex} x position : {focusItem.rect.X}");
            int num = itemList.Count;
            float rightRectX = focusItem.rect.X;
            float leftRectX = focusItem.rect.X;
            BannerItem rightItem = focusItem;
            BannerItem leftItem = focusItem;
            // Without looping, lower indices run leftward and higher ones rightward in index
            // order, each separated by spacing. leftRectX tracks the X of the leftmost slot placed
            // so far.
            if (!flagLoop)
            {
                for (int offset = focusIndex - 1; offset >= 0; offset--)
                {
                    rightItem = itemList[offset];
                    leftRectX -= (spacing + rightItem.rect.Width);
                    rightItem.rect.X = leftRectX;
                    TNLog.D($"item {offset} x position : {rightItem.rect.X}");
                    SetPosX(rightItem.itemView, rightItem.rect.X);
                }
                for (int offset = focusIndex + 1; offset < num; offset++)
                {
                    // rightRectX plus the width of the last item placed on the right, which is
                    // held in leftItem, gives the next slot on the right.
                    rightRectX = rightRectX + leftItem.rect.Width + spacing;
                    leftItem = itemList[offset];
                    leftItem.rect.X = rightRectX;
                    TNLog.D($"item {offset} x position : {leftItem.rect.X}");
                    SetPosX(leftItem.itemView, leftItem.rect.X);
                }
            }
            else
            {
                // With looping, items are placed alternately on both sides, up to (num - 1) / 2
                // per side. For example, 5 items focused at 0 put 4 and 3 on the left and 1 and 2
                // on the right.
                for (int offset = 1; offset <= (num - 1) / 2; offset++)
                {
                    int index = (focusIndex - offset + num) % num;
                    rightItem = itemList[index];
                    leftRectX -= (spacing + rightItem.rect.Width);
                    rightItem.rect.X = leftRectX;
                    TNLog.D($"item {index} x position : {rightItem.rect.X}");
                    SetPosX(rightItem.itemView, rightItem.rect.X);

                    rightRectX = rightRectX + leftItem.rect.Width + spacing;
                    int indexRight = (focusIndex + offset) % num;
                    leftItem = itemList[indexRight];
                    leftItem.rect.X = rightRectX;
                    TNLog.D($"item {indexRight} x position : {leftItem.rect.X}");
                    SetPosX(leftItem.itemView, leftItem.rect.X);
                }

                // With an even count, the single item opposite the focus is still unplaced. Take 4
                // items focused at 1: offset 1 places 0 and 2, leaving item 3.
                if (num > 0 && num % 2 == 0)
                {
                    int index = (focusIndex + num / 2) % num;
                    focusItem = itemList[index];

                    bool rightLargerThanLeft = true;
                    // The hint decides the side of that opposite item: Left places it on the left,
                    // anything else on the right. With no hint, an index below focusIndex goes
                    // left. For example, item 3 against focus 1 goes right.
                    if (hintDir != null)
                    {
                        if (Direction.Left == hintDir)
                        {
                            rightLargerThanLeft = false;
                        }
                    }
                    else if (index < focusIndex)
                    {
                        rightLargerThanLeft = false;
                    }

                    if (rightLargerThanLeft)
                    {
                        rightRectX = rightRectX + leftItem.rect.Width + spacing;
                        focusItem.rect.X = rightRectX;

                    }
                    else
                    {
                        leftRectX -= (spacing + focusItem.rect.Width);
                        focusItem.rect.X = leftRectX;
                    }

                    TNLog.D($"item {index} x position : {focusItem.rect.X}");
                    SetPosX(focusItem.itemView, focusItem.rect.X);
                }
            }
        }

        /// <summary>
        /// Runs when a scroll ends.
        /// </summary>
        private void OnFocusMoveAniFinished(object source, EventArgs e)
        {
            //Animation finished, reset the position of particular items
            //in order to fill any gap created by the movement.

            TNLog.D($"------------- {toFocusItemIndex} ------------------");

            // In loop mode this re-centres the target and resets the group to margin[0]. This
            // rebuilds the ring so wrapped items fill the gap and resets the accumulated scroll
            // offset, which otherwise keeps growing.
            if (flagLoop)
            {
                this.ResetItemsPosX(toFocusItemIndex);
            }
        }

        /// <summary>
        /// Advances to the next index: Right in LTR, or Left in RTL, which MoveFocus maps back to
        /// the next index.
        /// </summary>
        private bool OnScrollTimerTick(object source, EventArgs e)
        {
            TNLog.D($"[{this.Name}] ------------- {focusedItemIndex} ------------------");

            if (IsValidItemIndex(focusedItemIndex + 1) || flagLoop)
            {
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    this.MoveFocus(Direction.Left);
                }
                else
                {
                    this.MoveFocus(Direction.Right);
                }
                // Returning true keeps the timer repeating. Without looping, at the last item it
                // returns false and auto-scroll stops.
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Re-anchors the group and every item to the mirrored edge using the stored rects, so no
        /// relayout is needed. It needs attributes and expects every item to have a loaded view.
        /// </summary>
        private void OnUIDirectionChagned(object sender, ControlBase.DirectionChangedEventArgs e)
        {
            TNLog.D($"[{this.Name}] e.ParentUIDirection: {e.ParentUIDirection} e.OwnUIDirection: {e.OwnUIDirection}");

            if (attrs == null)
            {
                return;
            }

            if (e.ParentUIDirection == UIDirection.RTL)
            {
                itemGroup.ParentOrigin = ParentOrigin.TopRight;
                itemGroup.PivotPoint = PivotPoint.TopRight;
                itemGroup.PositionX = -itemGroupRect.X;
                foreach (BannerItem bannerItem in itemList)
                {
                    bannerItem.itemView.ParentOrigin = ParentOrigin.TopRight;
                    bannerItem.itemView.Position = new Position(-bannerItem.rect.Width - bannerItem.rect.X, bannerItem.rect.Y, 0);
                }
            }
            else if (e.ParentUIDirection == UIDirection.LTR)
            {
                itemGroup.ParentOrigin = ParentOrigin.TopLeft;
                itemGroup.PivotPoint = PivotPoint.TopLeft;
                itemGroup.PositionX = itemGroupRect.X;
                foreach (BannerItem bannerItem in itemList)
                {
                    bannerItem.itemView.ParentOrigin = ParentOrigin.TopLeft;
                    bannerItem.itemView.Position = new Position(bannerItem.rect.X, bannerItem.rect.Y, 0);
                }
            }

        }

        /// <summary>
        /// Appends a record for the bridge's newest item, sizes it from the bridge and loads it if
        /// attributes are present. The running scroll is stopped first, so layout starts from a
        /// settled group.
        /// </summary>
        private void AddItem(bool resetPos = true)
        {
            this.StopScrollAni();
            TNLog.D($"[{this.Name}] ...itemList.Count: {itemList.Count}");
            BannerItem item = new BannerItem()
            {
                index = itemList.Count
            };
            itemList.Add(item);
            item.rect.Y = 0;

            Size size = bridge.GetNormalSize(item.index);
            item.rect.Width = size.Width;
            item.rect.Height = size.Height;

            Attributes atv;
            if ((atv = attrs as Attributes) != null)
            {
                LoadItem(item);
                // resetPos false lets AddAll lay out only once after adding every item.
                if (resetPos)
                {
                    ResetItemsPosX(focusedItemIndex);
                }
            }
        }

        /// <summary>
        /// Adds count items with one relayout at the end. count comes from the size of the list
        /// carried by the AddAll event.
        /// </summary>
        private void AddAll(int count)
        {
            TNLog.D($"[{this.Name}] count: {count} focusedItemIndex: {focusedItemIndex}");
            for (int index = 0; index < count; index++)
            {
                this.AddItem(false);
            }
            this.ResetItemsPosX(focusedItemIndex);
        }

        /// <summary>
        /// Removes deleteItemNum records starting at fromItemIndex, unloading their views first.
        /// Ranges that do not fit inside the list are rejected.
        /// </summary>
        private void DeleteItem(int fromItemIndex, int deleteItemNum)
        {
            TNLog.D($"[{this.Name}] fromItemIndex: {fromItemIndex} deleteItemNum: {deleteItemNum} itemList.Count: {itemList.Count}");
            if (fromItemIndex < 0 || fromItemIndex + deleteItemNum > itemList.Count)
            {
                return;
            }
            this.StopScrollAni();

            int endIndex = fromItemIndex + deleteItemNum - 1;
            for (int index = fromItemIndex; index <= endIndex; index++)
            {
                BannerItem item = itemList[index];
                UnloadItem(item);
            }
            itemList.RemoveRange(fromItemIndex, deleteItemNum);
            // Renumbers the following items, so each index matches its new list position.
            for (int index = fromItemIndex; index < itemList.Count; index++)
            {
                itemList[index].index = index;
            }

            // Focus after the deleted range shifts down. Focus inside the range stays on the same
            // position unless that position passed the new end. For example, 6 items focused at 4
            // minus items 1..2 gives 2, and focus 5 minus items 4..5 gives 3.
            if (focusedItemIndex > endIndex)
            {
                focusedItemIndex -= deleteItemNum;
            }
            else if (focusedItemIndex >= itemList.Count)
            {
                focusedItemIndex = itemList.Count - 1;
            }
            // An emptied list gives -1 here, which is clamped to 0. ResetItemsPosX then returns at
            // its index check.
            if (focusedItemIndex < 0)
            {
                focusedItemIndex = 0;
            }

            this.ResetItemsPosX(focusedItemIndex);
        }

        /// <summary>
        /// Inserts a record at index and renumbers everything after it. Size and view are fetched
        /// only when attributes are present.
        /// </summary>
        private void InsertItem(int index)
        {
            TNLog.D($"[{this.Name}] index:{index} / {itemList.Count}");
            this.StopScrollAni();

            BannerItem item = new BannerItem()
            {
                index = index
            };
            itemList.Insert(index, item);
            for (int i = index + 1; i < itemList.Count; i++)
            {
                itemList[i].index = i;
            }

            Attributes atv;
            if ((atv = attrs as Attributes) != null)
            {
                item.rect.Y = 0;

                Size size = bridge.GetNormalSize(item.index);
                item.rect.Width = size.Width;
                item.rect.Height = size.Height;
                LoadItem(item);
                this.ResetItemsPosX(focusedItemIndex);
            }
        }

        /// <summary>
        /// Restarts the one-shot idle countdown and stops the repeating one. A RemindTimerInterval
        /// of 0 disables reminders entirely.
        /// </summary>
        private void ResetRemindTimer()
        {
            TNLog.D($"[{this.Name}] Reset remind timer !");
            Attributes atv = attrs as Attributes;
            if (atv == null || atv.RemindTimerInterval == 0)
            {
                return;
            }

            if (loopRemindTimer != null)
            {
                loopRemindTimer.Stop();
            }

            if (remindTimer == null)
            {
                remindTimer = new Timer(atv.RemindTimerInterval);
                remindTimer.Tick += OnReminderTimer;
            }
            remindTimer.Start();
        }

        /// <summary>
        /// Plays only while the control is still focused. Returning false makes this a single shot,
        /// and the loop timer takes over when the animation finishes.
        /// </summary>
        private bool OnReminderTimer(object obj, Timer.TickEventArgs e)
        {
            TNLog.D($"[{this.Name}] Remind timer time out !");
            if (this.IsFocused && IsValidItemIndex(focusedItemIndex))
            {
                this.PlayRemindAni(itemList.ElementAt(focusedItemIndex));
            }

            return false;
        }

        /// <summary>
        /// Returns true to repeat every LoopRemindTimerInterval until ResetRemindTimer or
        /// OnFocusLost stops it.
        /// </summary>
        private bool OnLoopReminderTimer(object obj, Timer.TickEventArgs e)
        {
            if (this.IsFocused && IsValidItemIndex(focusedItemIndex))
            {
                this.PlayRemindAni(itemList.ElementAt(focusedItemIndex));
            }

            return true;
        }

        /// <summary>
        /// Starts the repeating reminder after each remind animation, creating it from the
        /// attributes on first use, but only while focused.
        /// </summary>
        private void OnRemindAniFinished(object source, EventArgs e)
        {
            remindAni.Clear();
            if (this.IsFocused)
            {
                if (loopRemindTimer == null)
                {
                    Attributes atv;
                    if ((atv = attrs as Attributes) != null)
                    {
                        loopRemindTimer = new Timer(atv.LoopRemindTimerInterval);
                        loopRemindTimer.Tick += OnLoopReminderTimer;
                    }
                }
                if (loopRemindTimer != null)
                {
                    loopRemindTimer.Start();
                }
            }
        }

        /// <summary>
        /// Two breaths on the focused item: scale down to 95% of the focus factor, back up, pause,
        /// then repeat. With the defaults the steps run 0-500, 500-1168, 1251-1751 and 1751-2419
        /// ms, and a factor of 1.1 dips to 1.045.
        /// </summary>
        private void PlayRemindAni(BannerItem item)
        {
            if (item == null || item.itemView == null)
            {
                TNLog.W($"[{this.Name}] Item or item view is null");
                return;
            }

            if (remindAni == null)
            {
                remindAni = new AnimationPlayer(AnimatorType.NUIAnimator);
                remindAni.Finished += OnRemindAniFinished;
            }
            // Clear removes the animators of the previous run, which may target another item.
            remindAni.Clear();

            Attributes atv;
            if ((atv = attrs as Attributes) != null)
            {
                Vector3 focusInFactor = new Vector3(atv.FocusInScaleFactor, atv.FocusInScaleFactor, 1.0f);
                Vector3 focusInFactorMore = new Vector3(atv.FocusInScaleFactor * 0.95f, atv.FocusInScaleFactor * 0.95f, 1.0f);
                int startTime = 0;
                remindAni.AnimateTo(item.itemView, "Scale", focusInFactorMore, startTime, startTime + atv.RemindBreathInDuration);
                startTime += atv.RemindBreathInDuration;
                remindAni.AnimateTo(item.itemView, "Scale", focusInFactor, startTime, startTime + atv.RemindBreathOutDuration);
                startTime += atv.RemindBreathOutDuration + atv.RemindIntervalDuration;
                remindAni.AnimateTo(item.itemView, "Scale", focusInFactorMore, startTime, startTime + atv.RemindBreathInDuration);
                startTime += atv.RemindBreathInDuration;
                remindAni.AnimateTo(item.itemView, "Scale", focusInFactor, startTime, startTime + atv.RemindBreathOutDuration);

                remindAni.Play();
            }
        }

        /// <summary>
        /// Maps bridge changes to list edits. Insert reads param[0] as the index, and Remove reads
        /// param[0] as the start and param[1] as the count. Load is accepted and changes nothing.
        /// </summary>
        private void OnDataChange(object o, BannerBridge.DataChangeEventArgs e)
        {
            switch (e.ChangeType)
            {
                case BannerBridge.DataChangeEventType.Add:
                    {
                        this.AddItem();
                    }
                    break;

                case BannerBridge.DataChangeEventType.AddAll:
                    {
                        List<object> array;
                        // AddAll is ignored unless the event data is a List<object>.
                        if ((array = e.data as List<object>) != null)
                        {
                            this.AddAll(array.Count);
                        }
                    }
                    break;

                case BannerBridge.DataChangeEventType.Insert:
                    {
                        this.InsertItem(e.param[0]);
                    }
                    break;

                case BannerBridge.DataChangeEventType.Remove:
                    {
                        this.DeleteItem(e.param[0], e.param[1]);
                    }
                    break;

                case BannerBridge.DataChangeEventType.Load:
                    {

                    }
                    break;
            }
        }


        /// <summary>
        /// Class for banner item that packages item data, items's view and the rectangle area the item occupies
        /// </summary>
        private class BannerItem
        {
            /// <summary>
            /// index
            /// </summary>
            public int index;
            /// <summary>
            /// View of the item
            /// </summary>
            public View itemView;
            /// <summary>
            /// Rectangle of target area to fill item view
            /// </summary>
            public Rect rect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
            /// <summary>
            /// Created on first ScaleItem and reused for every later focus-in or focus-out scale of
            /// this item.
            /// </summary>
            private AnimationPlayer scaleAni = null;

            /// <summary>
            /// Dispose
            /// </summary>
            public void Dispose()
            {
                // Releases only the scale animation. The view itself is managed by the banner and
                // the bridge.
                if (scaleAni != null)
                {
                    scaleAni.Stop();
                    scaleAni.Dispose();
                    scaleAni = null;
                }
            }

            /// <summary>
            /// Set animation information to view and start the animation
            /// </summary>
            /// <param name="scaleFactor">Scale value</param>
            /// <param name="aniAttrs">Animation parameters</param>
            public void ScaleItem(Vector3 scaleFactor, AnimationAttributes aniAttrs)
            {
                // Without a view, target or animation attributes, nothing animates and the view
                // keeps its current scale.
                if (itemView == null || scaleFactor == null || aniAttrs == null)
                {
                    return;
                }

                if (scaleAni == null)
                {
                    scaleAni = new AnimationPlayer(AnimatorType.NUIAnimator);
                }
                // A running scale is stopped at its final value before the new one is built, so
                // the new animation starts from a defined scale.
                if (scaleAni.State == AnimationPlayer.States.Playing)
                {
                    scaleAni.Stop(AnimationPlayer.EndActions.StopFinal);
                }
                scaleAni.Clear();

                // An unset StartTime means 0, and an unset EndTime means StartTime plus Duration.
                // For example, StartTime null with Duration 300 gives 0..300.
                int startTime = aniAttrs.StartTime == null ? 0 : aniAttrs.StartTime.Value;
                int endTime = aniAttrs.EndTime == null ? startTime + aniAttrs.Duration : aniAttrs.EndTime.Value;
                // The curve is overwritten only when given. Otherwise the player keeps the curve
                // from an earlier call.
                if (aniAttrs.CurveType != null)
                {
                    scaleAni.DefaultAnimationCurve = aniAttrs.CurveType.Value;
                }
                scaleAni.AnimateTo(itemView, "Scale", scaleFactor, startTime, endTime);
                scaleAni.Play();

            }

            /// <summary>
            /// Called to stop scale animation on the item.
            /// </summary>
            /// <param name="action">Action to set at the end of the animation</param>
            public void StopScaleAni(AnimationPlayer.EndActions action = AnimationPlayer.EndActions.Cancel)
            {
                // Stops only a running animation. The default Cancel action is the one Select
                // relies on before it sets Scale itself.
                if (scaleAni != null)
                {
                    if (scaleAni.State == AnimationPlayer.States.Playing)
                    {
                        scaleAni.Stop(action);
                    }
                }
            }
        }
    }
}
