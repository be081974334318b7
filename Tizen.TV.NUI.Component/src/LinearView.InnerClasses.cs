/*
 * Extends LinearView with a staggered vertical parallax motion, a scroll-state notifier, animation
 * timing constants and the nested types that hold list layout and configuration.
 * PlayParallaxMotion first snaps the loaded group titles, dividers and item views to a start Y. It
 * then queues one shared animation in which each view starts ANIMATION_DELAY later than the one
 * before. Attributes carries the list's spacing, divider, timer and animation settings, with
 * defaults in one constructor and a field-by-field copy in the other. Rect stores a layout box,
 * and Item and Group pair each box with its views and per-view animations. Item's reset methods
 * move the views horizontally by an offset and mirror the X position when RTL is requested.
 */
#define TV_NUI_INFO

using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI
{
    ///
    /// @addtogroup tv_components
    /// @{
    ///
    public partial class LinearView : Control
    {
        #region Protected member field
        /// @cond internal
        /// @internal
        /// @brief LinearView invalid count
        protected static readonly int INVALID_COUNT = -1;
        /// @internal
        /// @brief LinearView Epsilon
        protected static readonly float EPSINON = 0.00001f;
        /// @endcond

        private void PlayParallaxMotion(ParallaxMotionType motionType, float offset)
        {
            // The parallax animation is shared, so a call made while it plays is dropped rather
            // than restarting it. The motion in progress finishes, and the new motionType and
            // offset are ignored.
            if (parallaxAnimation.State == AnimationPlayer.States.Playing)
            {
                TNLog.I("parallax animation is playing");
                return;
            }
            // Each animated view runs for ANIMATION_INTERVAL and the n-th queued view starts n *
            // ANIMATION_DELAY later. For example, the third view (delay 2) animates from 20 to 20
            // + ANIMATION_INTERVAL.
            int ANIMATION_INTERVAL = Constants.DURATION_PARALLAX_MOTION;
            int ANIMATION_DELAY = 10;
            // Clearing drops the targets queued by the previous run, so Play below runs only the
            // entries added in this call.
            parallaxAnimation.Clear();

            // Recorded before any view moves, so other members of LinearView can tell which motion
            // is in flight.
            animationType = motionType;

            // The visible window is expressed in content coordinates by negating itemGroupRect's X
            // and Y and using the scroll area's size. The returned range bounds the groups and
            // items that the loops below touch.
            Range loadedRange = GetNextLoadedRange(new Rect(-itemGroupRect.X, -itemGroupRect.Y, scrollArea.SizeWidth, scrollArea.SizeHeight), true);

            // Start and end positions are chosen so that, with offset 40, Appear moves views from
            // rect.Y + 40 to rect.Y, and any other type moves them from rect.Y to rect.Y - 40.
            float startValue = 0;
            if (motionType == ParallaxMotionType.Appear)
            {
                startValue = offset;
            }
            else
            {
                startValue = 0;
            }

            // First pass: every loaded title, divider and item view is placed at its start
            // position, so the animation begins from a known Y even if an earlier run left views
            // elsewhere.
            for (int j = loadedRange.startGroupIndex; j <= loadedRange.endGroupIndex; j++)
            {
                var group = GetGroup(j);
                if (group?.Title != null)
                {
                    group.Title.PositionY = startValue;
                }
                if (group?.divider != null)
                {
                    group.divider.PositionY = group.rect.Y + startValue;
                }

                // Only the first and last loaded groups are partial. Groups between them use the
                // item range from 0 up to GetItemCount(j).
                int first = j == loadedRange.startGroupIndex ? loadedRange.startItemIndex : 0;
                int last = j == loadedRange.endGroupIndex ? loadedRange.endItemIndex : GetItemCount(j);

                for (int k = first; k <= last; k++)
                {
                    var item = GetItem(j, k);
                    if (item?.itemView != null)
                    {
                        item.itemView.PositionY = item.rect.Y + startValue;
                    }
                }
            }

            // offset now holds the target displacement. For Appear it becomes 0, so views return
            // to their layout Y. For any other type it becomes the negated input, for example 40
            // becomes -40.
            offset = startValue - offset;

            // Titles use their own delay counter, so the title cascade runs alongside the item
            // cascade instead of after it.
            int delay = 0;
            for (int j = loadedRange.startGroupIndex; j <= loadedRange.endGroupIndex; j++)
            {
                var group = GetGroup(j);
                if (group?.Title != null)
                {
                    // Titles were placed at startValue without rect.Y, so their target is offset
                    // alone, not rect.Y + offset.
                    parallaxAnimation.AnimateTo(group.Title, "PositionY", offset, delay * ANIMATION_DELAY, delay * ANIMATION_DELAY + ANIMATION_INTERVAL, AnimationCurve.EaseInOUt);
                }
                delay++;
            }

            // With focus, the cascade spreads outward from the focused item. Items before it are
            // walked backward and items after it forward, so the views nearest the focus move
            // first.
            if (HasFocus())
            {
                delay = 0;
                // The backward sweep runs from the focused item to group 0, item 0, and is not
                // limited by loadedRange. Items without a view are skipped and do not use up a
                // delay slot.
                for (int j = curFocusGroupIndex; j >= 0; --j)
                {
                    int last = j == curFocusGroupIndex ? curFocusItemIndex : GetItemCount(j);
                    for (int k = last; k >= 0; --k)
                    {
                        var item = GetItem(j, k);
                        float tempOffset = offset;
                        if (j == curFocusGroupIndex && k == curFocusItemIndex)
                        {
                            // The focused item travels 20% farther than its neighbours, for
                            // example an offset of -40 becomes -48. For Appear the offset is 0, so
                            // this has no effect.
                            tempOffset *= 1.2f;
                        }
                        if (item?.itemView != null)
                        {
                            parallaxAnimation.AnimateTo(item.itemView, "PositionY", item.rect.Y + tempOffset, delay * ANIMATION_DELAY, delay * ANIMATION_DELAY + ANIMATION_INTERVAL, AnimationCurve.EaseInOUt);
                            delay++;
                        }
                    }

                    // The divider of group j - 1 lies between that group and group j, so the
                    // backward sweep animates it after group j's items. Group 0 has no divider
                    // before it.
                    if (j > 0)
                    {

                        var group = GetGroup(j - 1);
                        if (group?.divider != null)
                        {
                            parallaxAnimation.AnimateTo(group.divider, "PositionY", group.rect.Y + offset, delay * ANIMATION_DELAY, delay * ANIMATION_DELAY + ANIMATION_INTERVAL, AnimationCurve.EaseInOUt);
                            delay++;
                        }
                    }
                }

                // The forward sweep restarts at 1, so the item just after the focus starts at the
                // same time as the item just before it, and the motion spreads evenly both ways.
                delay = 1;
                for (int j = curFocusGroupIndex; j <= loadedRange.endGroupIndex; j++)
                {
                    // The focused item was already queued by the backward sweep, so the forward
                    // sweep starts one past it. Later groups are walked over their full item count
                    // up to loadedRange.endGroupIndex.
                    int first = j == curFocusGroupIndex ? curFocusItemIndex + 1 : 0;
                    for (int k = first; k < GetItemCount(j); k++)
                    {
                        var item = GetItem(j, k);
                        if (item?.itemView != null)
                        {
                            parallaxAnimation.AnimateTo(item.itemView, "PositionY", item.rect.Y + offset, delay * ANIMATION_DELAY, delay * ANIMATION_DELAY + ANIMATION_INTERVAL, AnimationCurve.EaseInOUt);
                            delay++;
                        }
                    }

                    // Each group's own divider is queued after that group's items, continuing the
                    // same delay count.
                    var group = GetGroup(j);
                    if (group?.divider != null)
                    {
                        parallaxAnimation.AnimateTo(group.divider, "PositionY", group.rect.Y + offset, delay * ANIMATION_DELAY, delay * ANIMATION_DELAY + ANIMATION_INTERVAL, AnimationCurve.EaseInOUt);
                        delay++;
                    }
                }
            }
            else
            {
                // Without focus, loaded items and dividers cascade in display order from the first
                // loaded item. Titles keep the separate timing queued above.
                for (int j = loadedRange.startGroupIndex; j <= loadedRange.endGroupIndex; j++)
                {
                    var group = GetGroup(j);
                    int first = j == loadedRange.startGroupIndex ? loadedRange.startItemIndex : 0;
                    int last = j == loadedRange.endGroupIndex ? loadedRange.endItemIndex : GetItemCount(j);
                    for (int k = first; k <= last; k++)
                    {
                        var item = GetItem(j, k);
                        if (item?.itemView != null)
                        {
                            parallaxAnimation.AnimateTo(item.itemView, "PositionY", item.rect.Y + offset, delay * ANIMATION_DELAY, delay * ANIMATION_DELAY + ANIMATION_INTERVAL, AnimationCurve.EaseInOUt);
                            delay++;
                        }
                    }
                    if (group?.divider != null)
                    {
                        parallaxAnimation.AnimateTo(group.divider, "PositionY", group.rect.Y + offset, delay * ANIMATION_DELAY, delay * ANIMATION_DELAY + ANIMATION_INTERVAL, AnimationCurve.EaseInOUt);
                        delay++;
                    }
                }
            }
            // One Play call starts every queued entry. Each view waits for its own start time
            // within the shared animation.
            parallaxAnimation.Play();
        }

        /// <summary>
        /// Reports a ListScrolled event when the content offset reaches or leaves zero. A
        /// destination X of about 0 sends the event with no extra data. Otherwise, a current X of
        /// about 0 (leaving zero) sends it with 1. Any other pair of values sends nothing, and the
        /// 0.000001 tolerance absorbs float rounding.
        /// </summary>
        private void NotifyScrollState(float itemGroupDestX)
        {
            TNLog.I($"itemGroupDestX {itemGroupDestX}, itemGroupRectX {itemGroupRect.X} ");
            float difRectX = Math.Abs(itemGroupDestX);
            float curRectX = Math.Abs(itemGroupRect.X);
            if (difRectX < 0.000001f)
            {
                //send list scroll state event
                SendListEvent(ListEventType.ListScrolled);
            }
            else if (curRectX < 0.000001f)
            {
                SendListEvent(ListEventType.ListScrolled, 1);
            }
        }

        /// <summary>
        /// Evaluates to 15000, three times the default RemindTimerInterval of 5000 set in
        /// Attributes.
        /// </summary>
        private static readonly uint RemindLeadTime = (uint)(5000 * 3);
        #endregion Protected member field

        #region Private animation number
        /// <summary>
        /// Fixed timings for the basic, appear, delete and to-home animations. They are shared by
        /// all instances and, unlike the Attributes values, cannot be changed per list.
        /// </summary>
        private static readonly int BASIC_DURATION = 333;
        private static readonly int APPEAR_SCALE_DURATION = 1500;
        private static readonly int APPEAR_OPACITY_DURATION = 500;
        private static readonly int APPEAR_POSITION_DURATION = 1500;
        private static readonly int APPEAR_DELAY = 33;
        private static readonly int APPEAR_LEAD = 100;
        private static readonly int DELETE_DURATION = 500;
        private static readonly int DELETE_INTERVAL = 80;
        private static readonly int DELETE_DELAY = 33;
        private static readonly int DELETE_LEAD = 80;
        private static readonly int TOHOME_DURATION = 1400;
        private static readonly int TOHOME_DELAY = 17;
        private static readonly int TOHOME_LEAD = 167;
        #endregion Private animation number

        #region Public inner class
        /// @cond internal
        /// @internal
        /// @brief LinearView event arg
        public class ListEventArgs : EventArgs
        {
            /// @internal
            /// @brief Class LinearView event type
            private ListEventType eventType;
            /// @internal
            /// @brief Class LinearView event data
            private object eventData;

            /// @internal
            /// @brief LinearView event data
            public object EventData
            {
                get
                {
                    return this.eventData;
                }
                set
                {
                    this.eventData = value;
                }
            }

            /// @internal
            /// @brief LinearView event type
            public ListEventType EventType
            {
                get
                {
                    return this.eventType;
                }
                set
                {
                    this.eventType = value;
                }
            }

            /// <summary>
            /// A fixed four-element integer payload allocated with every instance, alongside
            /// EventData. It is never null, but all its values start at 0.
            /// </summary>
            public int[] param = new int[4];
        }

        /// @internal
        /// @brief description for linearview attributes
        public class Attributes : Control.Attributes
        {
            /// @brief The Padding position to left
            public int ListLeftPadding;
            /// @brief The Padding position to right
            public int ListRightPadding;
            /// @brief Group interval
            public int GroupSpacing;
            /// @brief Item interval
            public int ItemSpacing;
            /// @brief The pad of top to item.
            public int ItemTopPad;
            /// @brief URL for the group divider image
            public string GroupDividerURL = null;
            /// @brief URL for the high contrast mode group divider image
            public string HighContrastGroupDividerURL = null;
            /// @brief Size for the group divider image
            public Size GroupDividerSize;
            /// @brief Position y for the group divider
            public float GroupDividerPosY;
            /// @brief URL  for the item divider image
            public string ItemDividerURL = null;
            /// @brief URL for the high contrast mode item divider image
            public string HighContrastItemDividerURL = null;
            /// @brief Size for the item divider image
            public Size ItemDividerSize;
            /// @brief Position y for the item divider
            public float ItemDividerPosY;
            /// @brief Count of nonmovable items in front
            public int PreloadFrontItemSize;
            /// @brief Count of nonmovable items in the back
            public int PreloadBackItemSize;
            /// @brief Delay Time of Interval Move Animation
            public int ScrollAniDuration;
            /// @brief Enable of Last Divider
            public bool StateLastItemDividerEnable = false;
            /// @brief Delay Time Interval of Remind Timer
            public uint RemindTimerInterval;
            /// @brief Delay Time Interval of RemindBreath Animation
            public int RemindBreathOutDuration;
            /// <summary>
            /// Duration of the breath-in phase of the remind animation, paired with
            /// RemindBreathOutDuration.
            /// </summary>
            public int RemindBreathInDuration;
            /// @brief Delay Time Interval of RemindBreath Animation
            public int RemindIntervalDuration;
            /// @brief Recover Animation Duration Of Item X Length
            public int ItemPosXAniDuration;
            /// @brief Bounce Back Animation Delay
            public int BounceBackAniDelay;
            /// @brief Bounce Back Animation Duration                                 
            public int BounceBackAniDuration;
            /// @brief Floating Animation Duration
            public int FloatingAniDuration;
            /// @brief Move Offset For Bounce Back Animation
            public float BounceBackOffset;
            /// @brief Move Offset For Move Item or Second Last Item during Interval Animation
            public float MoveOffset;
            /// @brief Move Offset For Move Item or Second Last Item During Floating Animation
            public float FloatingOffset;
            /// @brief Move Offset  For Focus Item During Focus Change Animation(Only can be applid when can't scroll)
            public float FocusOffset;
            /// <summary>
            /// The arrow image URLs default to an empty string, whereas the divider URLs above
            /// default to null.
            /// </summary>
            public string LeftArrowURL = "";
            public string RightArrowURL = "";
            public string HighContrastLeftArrowURL = "";
            public string HighContrastRightArrowURL = "";
            /// <summary>
            /// Duration of the scroll bar opacity animation, with the timer interval on the next
            /// line.
            /// </summary>
            public int ScrollBarOpacityAniDuration;
            public uint ScrollBarTimerInterval;
            /// @brief The duration of jump focus animation
            public int JumpFocusAniDuration;
            /// @brief the duration of cancel jump animation
            public int CancelMovingAniDuration;

            /// @brief menu list move scrollBar left ok,right
            public bool HasFixArea;
            /// <summary>
            /// Spacing used for items when HasFixArea is set. The default is 10.
            /// </summary>
            public int FixAreaItemSpace;

            /// @brief The flag to check whether forked and floated item or not
            public bool FlagShoveItemEnable;
            /// @brief The length of out of range in clipping area
            public int ClipOffset;
            /// @brief process scroll bar by focus move enable flag
            public bool FlagFocusInScrollBarEnable;
            /// @brief To enable errorplayanimation
            public bool BreathAniEnable;
            /// @brief To enable errorplayanimation
            public bool BounceAniEnable;
            /// @brief To enable animation
            public bool AnimationEnable;
            /// @brief The flag for faking item focus by the item width which is  focused now.
            public bool FakeFocusEnable;
            /// @brief Type The appearance animation of title item
            public TitleAnimationType TitleAnimationType;
            /// @brief In animation offset value
            public float AppearOffset;
            /// @brief Type  Animation type(one of the Elastic and Parallax)
            public FocusAnimationType FocusAnimationType;

            #region Attributes creator/destructor
            /// @brief constructor
            public Attributes() : base()
            {
                // Default configuration. A list built without explicit attributes uses these
                // values, and the copy constructor replaces every one of them.
                ListLeftPadding = 40;
                ListRightPadding = 40;

                GroupSpacing = 40;
                ItemSpacing = 2;
                ItemTopPad = 70;

                PreloadFrontItemSize = 3;
                PreloadBackItemSize = 3;
                ScrollAniDuration = 500;

                RemindTimerInterval = (uint)5000;
                RemindBreathOutDuration = 500;
                // The breath-in phase defaults to 668, which is 168 longer than the 500 used for
                // breath-out.
                RemindBreathInDuration = 500 + 168;
                RemindIntervalDuration = 83;

                ItemPosXAniDuration = 200;
                BounceBackAniDelay = 50;
                BounceBackAniDuration = 1000;
                FloatingAniDuration = 2500;

                BounceBackOffset = 1.0f;
                MoveOffset = 50.0f;
                FloatingOffset = 30.0f;
                FocusOffset = 0.0f;

                ScrollBarOpacityAniDuration = 200;
                ScrollBarTimerInterval = (uint)1000;

                JumpFocusAniDuration = 300;
                CancelMovingAniDuration = 200;

                HasFixArea = false;
                FixAreaItemSpace = 10;

                FlagShoveItemEnable = true;
                // ClipOffset is copied from ItemTopPad once, here, giving 70. Changing ItemTopPad
                // later does not update ClipOffset.
                ClipOffset = ItemTopPad;
                FlagFocusInScrollBarEnable = true;
                BreathAniEnable = true;
                BounceAniEnable = true;
                AnimationEnable = true;
                FakeFocusEnable = false;
                TitleAnimationType = TitleAnimationType.None;
                AppearOffset = 40;
                FocusAnimationType = FocusAnimationType.Elastic;
            }

            /// @brief constructor
            /// @param attrs      Owner for LinearView attributes.
            public Attributes(Attributes attrs) : base(attrs)
            {
                // With null attrs, every field keeps only its field initializer: divider URLs stay
                // null, arrow URLs stay empty, and numeric and boolean fields stay 0 or false.
                // This differs from the defaults of the parameterless constructor.
                if (attrs == null)
                {
                    return;
                }
                // Every field is taken from attrs, so the copy matches the source regardless of
                // the source's defaults.
                ListLeftPadding = attrs.ListLeftPadding;
                ListRightPadding = attrs.ListRightPadding;

                GroupSpacing = attrs.GroupSpacing;
                ItemSpacing = attrs.ItemSpacing;
                ItemTopPad = attrs.ItemTopPad;

                GroupDividerURL = attrs.GroupDividerURL;
                HighContrastGroupDividerURL = attrs.HighContrastGroupDividerURL;
                GroupDividerSize = attrs.GroupDividerSize;
                GroupDividerPosY = attrs.GroupDividerPosY;
                ItemDividerURL = attrs.ItemDividerURL;
                HighContrastItemDividerURL = attrs.HighContrastItemDividerURL;
                ItemDividerSize = attrs.ItemDividerSize;
                ItemDividerPosY = attrs.ItemDividerPosY;

                PreloadFrontItemSize = attrs.PreloadFrontItemSize;
                PreloadBackItemSize = attrs.PreloadBackItemSize;
                ScrollAniDuration = attrs.ScrollAniDuration;
                StateLastItemDividerEnable = attrs.StateLastItemDividerEnable;

                RemindTimerInterval = attrs.RemindTimerInterval;
                RemindBreathOutDuration = attrs.RemindBreathOutDuration;
                RemindBreathInDuration = attrs.RemindBreathInDuration;
                RemindIntervalDuration = attrs.RemindIntervalDuration;

                ItemPosXAniDuration = attrs.ItemPosXAniDuration;
                BounceBackAniDelay = attrs.BounceBackAniDelay;
                BounceBackAniDuration = attrs.BounceBackAniDuration;
                FloatingAniDuration = attrs.FloatingAniDuration;
                BounceBackOffset = attrs.BounceBackOffset;
                MoveOffset = attrs.MoveOffset;
                FloatingOffset = attrs.FloatingOffset;
                FocusOffset = attrs.FocusOffset;

                ScrollBarOpacityAniDuration = attrs.ScrollBarOpacityAniDuration;
                ScrollBarTimerInterval = attrs.ScrollBarTimerInterval;

                JumpFocusAniDuration = attrs.JumpFocusAniDuration;
                CancelMovingAniDuration = attrs.CancelMovingAniDuration;

                LeftArrowURL = attrs.LeftArrowURL;
                RightArrowURL = attrs.RightArrowURL;
                HighContrastLeftArrowURL = attrs.HighContrastLeftArrowURL;
                HighContrastRightArrowURL = attrs.HighContrastRightArrowURL;

                HasFixArea = attrs.HasFixArea;
                FixAreaItemSpace = attrs.FixAreaItemSpace;
                FlagShoveItemEnable = attrs.FlagShoveItemEnable;
                ClipOffset = attrs.ClipOffset;
                FlagFocusInScrollBarEnable = attrs.FlagFocusInScrollBarEnable;
                BreathAniEnable = attrs.BreathAniEnable;
                BounceAniEnable = attrs.BounceAniEnable;
                AnimationEnable = attrs.AnimationEnable;
                FakeFocusEnable = attrs.FakeFocusEnable;
                TitleAnimationType = attrs.TitleAnimationType;
                AppearOffset = attrs.AppearOffset;
                FocusAnimationType = attrs.FocusAnimationType;
            }
            #endregion Attributes creator/destructor

            #region Attributes method
            /// <summary>
            /// Returns a LinearView.Attributes built by the copy constructor, typed as the base
            /// class, so callers that clone through Control.Attributes keep every list-specific
            /// field.
            /// </summary>
            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
            #endregion Attributes method
        }
        #endregion Public inner class

        #region Protected inner class
        /// @internal
        /// @brief Rectangle Information
        protected class Rect
        {
            /// @brief Create Rect
            /// @param x    x position of rectangle
            /// @param y    y position of rectangle
            /// @param w    width of rectangle
            /// @param h    height of rectangle
            public Rect()
            {
              X = 0;
              Y = 0;
              W = 0;
              H = 0;
            }

            /// <summary>
            /// Stores the four values as given, with no check on sign. A negative W or H is kept as
            /// is.
            /// </summary>
            public Rect(float x, float y, float w, float h)
            {
                X = x;
                Y = y;
                W = w;
                H = h;
            }

            public float X
            {
                get;
                set;
            }

            public float Y
            {
                get;
                set;
            }

            public float W
            {
                get;
                set;
            }

            public float H
            {
                get;
                set;
            }

            /// <summary>
            /// Returns an independent Rect, so changing the clone leaves the source unchanged.
            /// </summary>
            public Rect Clone()
            {
                Rect rect = new Rect()
                {
                    X = X,
                    Y = Y,
                    W = W,
                    H = H
                };
                return rect;
            }

            /// <summary>
            /// Compares all four components with exact float equality and no EPSINON tolerance. Any
            /// object that is not a Rect, including null, is unequal.
            /// </summary>
            public override bool Equals(object obj)
            {
                Rect cur = this;
                Rect rect = obj as Rect;
                if (rect == null)
                {
                    return false;
                }

                return (cur.X == rect.X) && (cur.Y == rect.Y) && (cur.W == rect.W) && (cur.H == rect.H);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        /// @internal
        protected class Item
        {
            /// <summary>
            /// Position of the item in the list, held as its group index and its index within that
            /// group. IsFirst relies on these.
            /// </summary>
            public int groupIndex;

            public int index;

            /// <summary>
            /// The item's layout box. The reset methods add a horizontal offset to rect.X and never
            /// change rect itself.
            /// </summary>
            public Rect rect;

            public bool IsScaled
            {
                get;
                internal set;
            }

            public View divider;

            public ImageView dividerContent;

            public View itemView;

            public Animation scaleUpAni;

            public Animation scaleDnAni;

            public Animation itemPosXAni;

            public Animation dividerPosXAni;

            internal EventHandler scaleUpHandler;

            internal EventHandler scaleDnHandler;

            internal EventHandler itemPosXHandler;

            /// <summary>
            /// The last offset applied to the view. ResetItemPosition compares against it when
            /// bCheckOffset is set.
            /// </summary>
            private float posOffset;

            /// <summary>
            /// Views, animations and handlers start as null and are assigned later. Each method
            /// below checks them for null before use.
            /// </summary>
            public Item()
            {
                rect = new Rect(0, 0, 0, 0);
                IsScaled = false;
                posOffset = 0;
            }

            /// @brief Relayout the item view based on offset.
            /// @param[in] offset The offset value of rect x.
            /// @param[in] bRTL The flag for RTL check
            public void RelayoutItemView(float offset, bool bRTL = false)
            {
                // Running animations are stopped first so none of them overwrites the position and
                // size set directly below.
                StopAllAni();
                if (itemView != null)
                {
                    // In RTL the view is anchored to the parent's top-right and X is mirrored.
                    // With rect.X 100, W 200 and offset 10, LTR gives X = 110 and RTL gives -200 -
                    // 110 = -310, measured from the right edge.
                    itemView.ParentOrigin = bRTL ? Tizen.NUI.ParentOrigin.TopRight : Tizen.NUI.ParentOrigin.TopLeft;
                    itemView.PositionX = bRTL ? (-rect.W - (rect.X + offset)) : (rect.X + offset);
                    itemView.PositionY = rect.Y;
                    itemView.Size = new Size(rect.W, rect.H, 0);
                    // Records the applied offset, so a later ResetItemPosition with bCheckOffset
                    // can skip an unchanged offset.
                    posOffset = offset;
                }
            }

            /// @brief Reset item view position based on offset.
            /// @param[in] offset The offset value of rect x.
            /// @param[in] bAni The flag for animation
            /// @param[in] bRTL The flag for RTL check
            /// @param[in] bCheckOffset The flag for posoffset check
            public void ResetItemPosition(float offset, bool bAni = true, bool bRTL = false, bool bCheckOffset = false)
            {
                if (itemView != null)
                {
                    itemView.ParentOrigin = bRTL ? Tizen.NUI.ParentOrigin.TopRight : Tizen.NUI.ParentOrigin.TopLeft;
                    float destX = bRTL ? (-rect.W - (rect.X + offset)) : (rect.X + offset);
                    TNLog.I("group : " + groupIndex + " itemIndex : " + index + " cur : " + itemView.PositionX + " position : " + destX);
                    // With bCheckOffset set, an offset within EPSINON of the last one applied is
                    // skipped, and so is the divider update. Without the flag the item is always
                    // repositioned.
                    if ((bCheckOffset == false) || (Math.Abs(posOffset - offset) > EPSINON))
                    {
                        // The previous horizontal animation is stopped before a new target is set
                        // or the position is written, so the two cannot fight.
                        LinearView.StopAnimation(itemPosXAni);
                        if (bAni)
                        {
                            // When bAni is set but itemPosXAni is null, the view is not moved, yet
                            // posOffset below is still updated to the new offset.
                            if (itemPosXAni != null)
                            {
                                itemPosXAni.Clear();
                                itemPosXAni.AnimateTo(itemView, "PositionX", destX);
                                itemPosXAni.Play();
                            }
                        }
                        else
                        {
                            itemView.PositionX = destX;
                        }

                        // posOffset is updated to the new offset, and the divider is then moved by
                        // the same offset so it stays at the item's right edge.
                        posOffset = offset;
                        ResetDividerPosition(offset, bAni, bRTL);
                    }
                }
            }

            /// @brief Reset item divider position based on offset.
            /// @param[in] offset The offset value of rect x.
            public void ResetDividerPosition(float offset, bool bAni, bool bRTL = false)
            {
                if (divider != null)
                {
                    divider.ParentOrigin = bRTL ? Tizen.NUI.ParentOrigin.TopRight : Tizen.NUI.ParentOrigin.TopLeft;
                    // The divider sits at the item's right edge, at rect.X + rect.W + offset. With
                    // 100, 200 and 10 that is 310 in LTR, or -dividerWidth - 310 in RTL.
                    float destX = bRTL ? (-divider.SizeWidth - (rect.X + rect.W + offset)) : (rect.X + rect.W + offset);

                    LinearView.StopAnimation(dividerPosXAni);
                    if (bAni)
                    {
                        if (dividerPosXAni != null)
                        {
                            dividerPosXAni.Clear();
                            dividerPosXAni.AnimateTo(divider, "PositionX", destX);
                            dividerPosXAni.Play();
                        }

                    }
                    else
                    {
                        divider.PositionX = destX;
                    }
                }
            }

            /// @brief Reset the item view position based on offset.
            /// @param[in] offset The offset value of rect x.
            /// @param[in] bAni The flag for animation
            /// @param[in] bRTL The flag for RTL check
            /// @param[in] bFixed The flag for fixed checking
            public void ResetFocusItemPosition(float offset, bool bAni = true, bool bRTL = false, bool bFixed = false)
            {
                float destX = 0.0f;
                if (itemView != null)
                {
                    itemView.ParentOrigin = bRTL ? Tizen.NUI.ParentOrigin.TopRight : Tizen.NUI.ParentOrigin.TopLeft;
                    // The focused item shifts by only half the offset, for example 40 becomes 20.
                    // The exception is RTL with bFixed on group 0, where it shifts by the full
                    // offset. The stored posOffset holds that halved value.
                    if (bRTL && (bFixed != false) && (groupIndex == 0))
                    {
                        posOffset = offset;
                    }
                    else
                    {
                        posOffset = offset / 2;
                    }
                    destX = bRTL ? (-rect.W - (rect.X + posOffset)) : (rect.X + posOffset);
                    TNLog.I("group : " + groupIndex + " itemIndex : " + index + " cur : "
                      + itemView.PositionX + " position : " + destX + " posOffset : " + posOffset + " offset : " + offset);

                    LinearView.StopAnimation(itemPosXAni);
                    if (bAni)
                    {
                        if (itemPosXAni != null)
                        {
                            itemPosXAni.Clear();
                            itemPosXAni.AnimateTo(itemView, "PositionX", destX);
                            itemPosXAni.Play();
                        }
                    }
                    else
                    {
                        itemView.PositionX = destX;
                    }
                }
                // The divider is moved by the full offset, not the halved one, and is moved even
                // when itemView is null.
                ResetDividerPosition(offset, bAni, bRTL);
            }

            public bool IsFirst
            {
                get
                {
                    // True only for the first item of group 0, judged by the stored indices alone.
                    return (groupIndex == 0 && index == 0) ? true : false;
                }
            }

            public void ShowDivider()
            {
                if (divider != null)
                {
                    divider.Show();
                }
            }

            public void HideDivider()
            {
                if (divider != null)
                {
                    divider.Hide();
                }
            }

            /// @brief Play the animation for scaling.
            /// @param[in] bScaleUp To know whether to scale up or not
            /// @param[in] scale Vector values between 0 and 1
            public void PlayScaleAni(bool bScaleUp, Vector3 scale)
            {
                // If the chosen animation is null, the method returns without stopping the other
                // scale animation. IsScaled is not changed here.
                Animation scaleAni = bScaleUp ? scaleUpAni : scaleDnAni;
                if (scaleAni == null)
                {
                    return;
                }
                // Both scale animations are stopped, so scaling up cancels a running scale-down
                // and the reverse.
                StopScaleAni();

                scaleAni.Clear();
                scaleAni.AnimateTo(itemView, "Scale", scale);
                scaleAni.Play();
            }

            /// @brief Stop the animation for scaling.
            public void StopScaleAni()
            {
                LinearView.StopAnimation(scaleUpAni);
                LinearView.StopAnimation(scaleDnAni);
            }

            /// @brief Stop all the animations that Item contains.
            /// @param[in] action Action Animation::EndAction
            public void StopAllAni(Animation.EndActions action = Animation.EndActions.Cancel)
            {
                // Each of the four animations that exists is stopped with the given end action.
                // Null ones are skipped.
                if (scaleUpAni != null)
                {
                    scaleUpAni.Stop(action);
                }

                if (scaleDnAni != null)
                {
                    scaleDnAni.Stop(action);
                }

                if (itemPosXAni != null)
                {
                    itemPosXAni.Stop(action);
                }

                if (dividerPosXAni != null)
                {
                    dividerPosXAni.Stop(action);
                }
            }

            /// @brief Dispose the Item
            public void Dispose()
            {
                // Animations are stopped before they are cleared and disposed, and each reference
                // is set to null, so a second Dispose call does nothing for them.
                StopAllAni();

                if (scaleDnAni != null)
                {
                    scaleDnAni.Clear();
                    scaleDnAni.Dispose();
                    scaleDnAni = null;
                }

                if (scaleUpAni != null)
                {
                    scaleUpAni.Clear();
                    scaleUpAni.Dispose();
                    scaleUpAni = null;
                }

                if (itemPosXAni != null)
                {
                    itemPosXAni.Clear();
                    itemPosXAni.Dispose();
                    itemPosXAni = null;
                }

                if (dividerPosXAni != null)
                {
                    dividerPosXAni.Clear();
                    dividerPosXAni.Dispose();
                    dividerPosXAni = null;
                }

                if (dividerContent != null)
                {
                    if (dividerContent.GetParent() != null)
                    {
                        dividerContent.GetParent().Remove(dividerContent);
                    }
                    dividerContent.Dispose();
                    dividerContent = null;
                }

                // The item view is only removed from its parent and is not disposed, unlike the
                // divider views below.
                if (itemView != null)
                {
                    if (itemView.GetParent() != null)
                    {
                        itemView.GetParent().Remove(itemView);
                    }
                }

                // The divider view is detached, disposed and set to null after its content has
                // been released.
                if (divider != null)
                {
                    if (divider.GetParent() != null)
                    {
                        divider.GetParent().Remove(divider);
                    }
                    divider.Dispose();
                    divider = null;
                }
            }
        }

        /// @internal
        protected partial class Group
        {
            /// <summary>
            /// Position of the group in the list and its layout box, used by the parallax and
            /// divider positioning above.
            /// </summary>
            public int index;

            public Rect rect;

            public View divider;

            public ImageView dividerContent;

            /// <summary>
            /// Items in display order. FirstItem and LastItem read this list directly.
            /// </summary>
            public List<Item> itemList;

            public View title;

            public HorizontalAlignment horizontalAlignment;

            public Animation dividerPosXAni;

            public Animation titlePosXAni;

            public Animation titleFocusAni;

            private float posOffset;

            public Group()
            {
                rect = new Rect(0, 0, 0, 0);
                itemList = new List<Item>();
                posOffset = 0;
            }
            public List<Item> ItemList
            {
                get { return itemList; }
            }

            public Item FirstItem
            {
                get
                {
                    // An empty or null item list gives null rather than throwing, so callers must
                    // check for null.
                    if (itemList == null || itemList.Count == 0)
                        return null;

                    return itemList.ElementAt(0);
                }
            }

            public Item LastItem
            {
                get
                {
                    if (itemList == null || itemList.Count == 0)
                        return null;

                    return itemList.ElementAt(itemList.Count - 1);
                }
            }

            /// @brief a item to the last of itemList.
            /// @param[in] item The item to add
            public void AddItem(Item item)
            {
                // Adding the same Item instance twice leaves a single entry. Item does not
                // override Equals, so the check is by reference.
                if (!itemList.Contains(item))
                {
                    itemList.Add(item);
                }
            }
            /// @brief Insert a item to the position set
            /// @param[in] index Index The position to add
            /// @param[in] item The item to insert
            public void InsertItem(int index, Item item)
            {
                // Unlike AddItem, this does not check for duplicates. The index must be between 0
                // and Count, or List.Insert throws.
                itemList.Insert(index, item);
            }
            /// @brief Remove a item from itemList
            /// @param[in] item The item to remove
            public void RemoveItem(Item item)
            {
                // Removes the first matching entry. If the item is absent, the list is unchanged.
                itemList.Remove(item);
            }

            /// @brief Remove a item from itemList
            /// @param[in] itemIndex The index of item to remove.
            public void RemoveItem(int itemIndex)
            {
                // Removes whatever GetItem returns for the index. If that value is not in the
                // list, the list is unchanged.
                itemList.Remove(GetItem(itemIndex));
            }
        }
        #endregion Protected insert Class
    }
    /// @}
}
