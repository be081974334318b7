/*
 * Implements focus movement, scrolling and group/item layout for a horizontal list whose groups
 * and items are positioned in content coordinates inside `itemGroup`. Arrow keys enter through
 * `MoveFocus`, which picks the target group and item, skips disabled items and either plays an
 * edge bounce or calls `SetFocus`. `SetFocus` asks `IsNeedScroll` for a destination X, animates
 * `itemGroup` there and hands over to `HandleFocusChange`. Layout is built group by group from
 * `itemBridge`: each group's X depends on the previous group's `EndPos`, so groups must be added
 * in index order. The once-only attribute snapshot from `ApplyAttributes` provides the spacings,
 * paddings and durations all these methods read.
 */
using System;
using System.Linq;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;

namespace Tizen.TV.NUI
{
    /**
     * @brief A container class for a linear list.
     *
     * This class provides an interface to manage a horizontally scrolling list of items.
     *
     * @since_tizen 6
     */
    public partial class LinearView : Control
    {
        #region Property
        /// <summary>
        /// Copies the style values into fields and resets the runtime state flags, but only on the
        /// first call with a non-null argument. After that, every later call is ignored, so
        /// changing attributes needs the stored `attrs` cleared first.
        /// </summary>
        private void ApplyAttributes(Attributes attrs)
        {
            if (this.attrs != null || attrs == null)
            {
                return;
            }

            this.attrs = attrs;

            groupSpace = attrs.GroupSpacing;
            itemSpace = attrs.ItemSpacing;
            fixAreaItemSpace = attrs.FixAreaItemSpace;
            itemTopPad = attrs.ItemTopPad;
            listLeftPadding = attrs.ListLeftPadding;
            listRightPadding = attrs.ListRightPadding;
            groupDividerURL = attrs.GroupDividerURL;
            highContrastGroupDividerURL = attrs.HighContrastGroupDividerURL;
            groupDividerSize = attrs.GroupDividerSize;
            groupDividerPosY = attrs.GroupDividerPosY;
            itemDividerURL = attrs.ItemDividerURL;
            highContrastItemDividerURL = attrs.HighContrastItemDividerURL;
            itemDividerSize = attrs.ItemDividerSize;
            itemDividerPosY = attrs.ItemDividerPosY;
            scrollAniDuration = attrs.ScrollAniDuration;
            itemAniDuration = attrs.ItemPosXAniDuration;
            bounceAniDelay = attrs.BounceBackAniDelay;
            bounceAniDuration = attrs.BounceBackAniDuration;
            floatingAniDuration = attrs.FloatingAniDuration;
            remindTimerInterval = attrs.RemindTimerInterval;
            remindBreathOutDuration = attrs.RemindBreathOutDuration;
            remindBreathInDuration = attrs.RemindBreathInDuration;
            remindIntervalDuration = attrs.RemindIntervalDuration;
            isLastItemdividerEnable = attrs.StateLastItemDividerEnable;

            leftArrowURL = attrs.LeftArrowURL;
            rightArrowURL = attrs.RightArrowURL;
            highContrastLeftArrowURL = attrs.HighContrastLeftArrowURL;
            highContrastRightArrowURL = attrs.HighContrastRightArrowURL;
            // The configured focus offset is widened by one item gap. For example, `FocusOffset`
            // 10 with `itemSpace` 20 stores 30.
            focusOffset = attrs.FocusOffset + itemSpace;
            scrollBarOpacityAniDuration = attrs.ScrollBarOpacityAniDuration;
            scrollBarTimerInterval = attrs.ScrollBarTimerInterval;
            jumpFocusAniDuration = attrs.JumpFocusAniDuration;
            cancelMovingAniDuration = attrs.CancelMovingAniDuration;
            PreloadFrontItemSize = attrs.PreloadFrontItemSize;
            PreloadBackItemSize = attrs.PreloadBackItemSize;
            BounceBackOffset = attrs.BounceBackOffset;
            MoveOffset = attrs.MoveOffset;
            FloatingOffset = attrs.FloatingOffset;

            hasFixArea = attrs.HasFixArea;
            isFlagShoveItemEnable = attrs.FlagShoveItemEnable;
            isFlagFocusInScrollBarEnable = attrs.FlagFocusInScrollBarEnable;
            isBreathAniEnable = attrs.BreathAniEnable;
            isBounceAniEnable = attrs.BounceAniEnable;
            isAnimationEnable = attrs.AnimationEnable;
            isBouncePlaying = false;
            clipOffset = attrs.ClipOffset;
            hasFakeFocus = false;
            isFakeFocusEnable = attrs.FakeFocusEnable;
            isAppearAnimationPlayed = false;
            isClippingEnable = true;

            titleAnimationType = attrs.TitleAnimationType;
            StateLeftCircularEnable = false;
            StateRightCircularEnable = false;
            StateBounceBackEnable = false;
            CurrentState = States.Normal;
            StateSelectEnable = false;
            StateMoveEnable = false;
            StatePressFeedbackEnable = true;
            appearOffset = attrs.AppearOffset;

            // Elastic focus uses the separate elastic and out curves with their own durations. Any
            // other type uses the basic curve and `BASIC_DURATION` for both focus in and focus
            // out.
            if (attrs.FocusAnimationType == FocusAnimationType.Elastic)
            {
                focusInDuration = Constants.DURATION_FOCUS_IN;
                focusInAlphaFunction = new AlphaFunction(Constants.CURVE_ELASTIC_V1, Constants.CURVE_ELASTIC_V2);
                focusOutDuration = Constants.DURATION_FOCUS_OUT;
                focusOutAlphaFunction = new AlphaFunction(Constants.CURVE_OUT_V1, Constants.CURVE_OUT_V2);
            }
            else
            {
                focusInDuration = BASIC_DURATION;
                focusInAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);
                focusOutDuration = BASIC_DURATION;
                focusOutAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);
            }
        }
        #endregion Property

        #region Internal Methods
        /// <summary>
        /// Resolves one key press into a target (group, item) and then bounces, recurses or moves
        /// focus. Left and Right walk across group boundaries and optionally wrap. Up and Down only
        /// tell listeners that focus is leaving the list, passing 1 or -1 as the direction
        /// argument.
        /// </summary>
        private void MoveFocus(string keyName, int fromGroupIndex, int fromItemIndex)
        {
            TNLog.I($"[Name : {Name}] groupIndex = {fromGroupIndex} itemIndex = {fromItemIndex}, keyName = {keyName}.");

            int toGroupIndex = fromGroupIndex;
            int toItemIndex = fromItemIndex;
            switch (keyName)
            {
                case "Left":
                    // move to previous item, if not reach first item
                    if (fromItemIndex > 0)
                    {
                        toGroupIndex = fromGroupIndex;
                        toItemIndex = fromItemIndex - 1;
                    }
                    // move to prevous group's last item, if group is not empty
                    else if (fromGroupIndex > 0 && GetItemCount(fromGroupIndex - 1) > 0)
                    {
                        toGroupIndex = fromGroupIndex - 1;
                        toItemIndex = GetGroup(toGroupIndex).LastItemIndex;
                    }
                    // circular to last group's last item
                    else
                    {
                        if (StateLeftCircularEnable)
                        {
                            // Wrapping left lands on the last group's last item. If wrapping is
                            // disabled the target stays equal to the source, and this is later
                            // treated as an edge hit.
                            toGroupIndex = groupList.Count - 1;
                            toItemIndex = GetGroup(toGroupIndex).LastItemIndex;
                        }
                    }
                    break;

                case "Right":
                    // These are computed for the source group before the checks. Example: with 3
                    // groups and the source on item 4 of a 5-item group, the source is on its last
                    // item, so focus tries group+1, item 0.
                    int lastItemIndex = GetGroup(fromGroupIndex).LastItemIndex;
                    int lastGroupIndex = groupList.Count - 1;

                    // move to next item, if not reach last item
                    if (fromItemIndex < lastItemIndex)
                    {
                        toGroupIndex = fromGroupIndex;
                        toItemIndex = fromItemIndex + 1;
                    }
                    // move to next group's first item, if group is not empty
                    else if ((fromGroupIndex < lastGroupIndex) && (GetItemCount(fromGroupIndex + 1) > 0))
                    {
                        toGroupIndex = fromGroupIndex + 1;
                        toItemIndex = 0;
                    }
                    // circular to first group's first item
                    else if (StateRightCircularEnable)
                    {
                        toGroupIndex = 0;
                        toItemIndex = 0;
                    }
                    break;
                case "Up":
                    SendListEvent(ListEventType.ListFocusOut, curFocusGroupIndex, curFocusItemIndex, 1, 0);
                    return;
                case "Down":
                    SendListEvent(ListEventType.ListFocusOut, curFocusGroupIndex, curFocusItemIndex, -1, 0);
                    return;
                default:
                    break;
            }


            // Two cases count as hitting the edge. Either the target did not change, or Left lands
            // on (0,0) while the header is enabled, so the header slot is never focused this way.
            // Without bounce enabled the key press does nothing.
            if (toItemIndex == fromItemIndex && toGroupIndex == fromGroupIndex
                || (keyName == "Left" && HeaderEnableState && toGroupIndex == 0 && toItemIndex == 0))
            {
                if (!StateBounceBackEnable)
                {
                    return;
                }

                // The bounce direction follows the edge: a Left press that reaches (0,0) bounces
                // toward the left, and every other edge case bounces toward the right.
                if (toGroupIndex == 0 && toItemIndex == 0 && keyName == "Left")
                {
                    PlayBounceBackAni(true);
                }
                else
                {
                    PlayBounceBackAni(false);
                }
            }
            else if (!itemBridge.IsItemEnabled(toGroupIndex, toItemIndex))
            {
                MoveFocus(keyName, toGroupIndex, toItemIndex);
            }
            else
            {
                // While an item is being moved, focus may only travel inside its own group, so a
                // key that would cross a group boundary is dropped.
                if (CurrentState == States.Moving && fromGroupIndex != toGroupIndex)
                {
                    TNLog.I($"[Name : {Name}] Don't support move item in different group.");
                    return;
                }
                // The previous tagged focus is saved before the tag is overwritten. `SetFocus`
                // receives that tag as its source, not the indices passed into this method.
                int tgi = tagFocusGroupIndex;
                int tii = tagFocusItemIndex;

                tagFocusGroupIndex = toGroupIndex;
                tagFocusItemIndex = toItemIndex;

                SetFocus(tgi, tii, toGroupIndex, toItemIndex);
            }
        }

        /// <summary>
        /// Scrolls if needed and then transfers focus. The scroll direction comes from comparing
        /// the source and target positions, and any scroll is started before `HandleFocusChange` so
        /// the focus change runs alongside the group movement.
        /// </summary>
        private void SetFocus(int fromGroupIndex, int fromItemIndex, int toGroupIndex, int toItemIndex)
        {
            TNLog.I($"[Name : {Name}] Set focus groupIndex : {toGroupIndex} itemIndex : {toItemIndex}");

            bool bLeft = IsFocusToLeft(fromGroupIndex, fromItemIndex, toGroupIndex, toItemIndex);

            if (IsNeedScroll(bLeft, toGroupIndex, toItemIndex, out Position destGroupPos))
            {
                bool isRestart = false;
                // An animation still in flight is cancelled and marked as a restart. The new
                // scroll then starts from wherever `itemGroup` currently is instead of queuing
                // behind the old one.
                if (scrollAni.State == AnimationPlayer.States.Playing)
                {
                    scrollAni.Stop(AnimationPlayer.EndActions.Cancel);
                    isRestart = true;
                }
                scrollAni.Clear();

                // Items around the destination are loaded before the animation starts, so views
                // that scroll into sight already exist.
                UpdateLoadedItems(destGroupPos, false, false);

                // Repeated key presses, or a cancelled scroll, use a short fixed linear duration.
                // This lets consecutive scrolls chain without easing pauses. A single press uses
                // the configured duration with the basic curve.
                if (pressCount > 1 || isRestart)
                {
                    scrollAni.Duration = 105;
                    scrollAni.DefaultAnimationCurve = AnimationCurve.Linear;
                }
                else
                {
                    scrollAni.Duration = scrollAniDuration;
                    scrollAni.DefaultAnimationCurve = AnimationCurve.Basic;
                }

                // `destGroupPos.X` is in content coordinates. `GetViewPositionX` converts it into
                // the actual property value written to `itemGroup`.
                scrollAni.AnimateTo(itemGroup, "PositionX", GetViewPositionX(itemGroup, destGroupPos.X));
                scrollAni.Play();
            }

            HandleFocusChange(fromGroupIndex, fromItemIndex, toGroupIndex, toItemIndex);
        }

        /// <summary>
        /// Calculate needed destination position of item group.
        /// </summary>
        /// <param name="bLeft">If true then focus to left.</param>
        /// <param name="groupIndex">Focus moving target group index.</param>
        /// <param name="itemIndex">Focus moving target item index.</param>
        /// <param name="destGroupPos">Output position of item group.</param>
        /// <param name="bNotifyScroll">Whether to notify listeners of scroll state.</param>
        /// <returns>Whether scroll is needed</returns>
        private bool IsNeedScroll(bool bLeft, int groupIndex, int itemIndex, out Position destGroupPos, bool bNotifyScroll = true)
        {
            // The destination starts as the current `itemGroupRect` position, so returning false
            // leaves a position equal to the present one.
            TNLog.I($"[Name : {Name}] bLeft : {bLeft} , groupIndex : {groupIndex} itemIndex : {itemIndex}");

            destGroupPos = new Position(itemGroupRect.X, itemGroupRect.Y, 0f);

            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                return false;
            }

            // With a fixed area, any target in group 0 scrolls the list fully back to X = 0. It
            // returns false when the list is already within `EPSINON` of 0.
            if (hasFixArea && groupIndex == 0)
            {
                if (Math.Abs(itemGroupRect.X) > EPSINON)
                {
                    destGroupPos.X = 0;
                    if (bNotifyScroll)
                    {
                        NotifyScrollState(destGroupPos.X);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }


            bool bNeedScroll = false;
            float dstPosX = 0;
            Group group = GetGroup(groupIndex);
            Item item = GetItem(groupIndex, itemIndex);
            // The item's effective width includes the shift other items make around it and, in
            // Normal state, its enlarged width when focused. This way, visibility is judged on the
            // item's focused size rather than its resting size.
            float moveOffset = GetPositionMoveOffset(groupIndex, itemIndex);
            if (CurrentState == States.Normal)
            {
                moveOffset += GetEnlargeSize(groupIndex, itemIndex).Width;
            }

            var itemStartPos = 0f;
            var itemEndPos = 0f;
            // Item bounds are converted to view space by adding the group offset. Example: an item
            // at content X 1200, width 300, with the group at -400, spans 800 to 1100 plus
            // `moveOffset`.
            if (item != null)
            {
                itemStartPos = item.rect.X + itemGroupRect.X;
                itemEndPos = itemStartPos + item.rect.W + moveOffset;
            }

            // Moving left checks the left edge first and moving right checks the right edge first.
            // When an item overflows both edges, the direction of travel decides which edge it is
            // aligned to.
            if (bLeft)
            {
                //move item is intersect with scroll range at left
                if (itemStartPos < scrollRange.X && itemGroupRect.X < 0)
                {
                    Item prevItem = GetPrevItem(groupIndex, itemIndex);

                    bNeedScroll = true;
                    if (prevItem != null)
                    {
                        // This places the previous item's right edge at half its width from the
                        // left. Example: previous item at X 400, width 200, group at -600: endPos
                        // is 0, so dstPosX is 100 and half of the previous item becomes visible.
                        float prevItemMoveOffset = prevItem.rect.W / 2;
                        float endPos = prevItem.rect.X + prevItem.rect.W + itemGroupRect.X;
                        dstPosX = prevItemMoveOffset - endPos;
                    }
                    else
                    {
                        // With no previous item, the target is the group's first item. It is
                        // aligned to the left padding, or, beside a fixed area, to half the group
                        // spacing when group 0's divider sits on the right.
                        if (hasFixArea)
                        {
                            dstPosX = (IsGroupDividerRight(0) ? groupSpace / 2 : 0) - itemStartPos;
                        }
                        else
                        {
                            dstPosX = listLeftPadding - itemStartPos;
                        }
                    }
                }
                else if (itemEndPos > scrollRange.X + scrollRange.W && itemEndPos - itemGroupRect.X > scrollArea.SizeWidth)
                {
                    Item nextItem = GetNextItem(groupIndex, itemIndex);

                    bNeedScroll = true;
                    if (nextItem != null)
                    {
                        // The next item's midpoint is aligned to the area's right edge, so half of
                        // the next item peeks in. `moveOffset` is added because the focused item
                        // pushes it further right.
                        float endPos = nextItem.rect.X + nextItem.rect.W / 2 + itemGroupRect.X + moveOffset;
                        dstPosX = scrollArea.SizeWidth - endPos;
                    }
                    else
                    {
                        // For the last item, its end is aligned to the right padding. Example:
                        // area width 1000, padding 50, item end 1100 gives dstPosX -150, so the
                        // group shifts left by 150.
                        float posX = scrollArea.SizeWidth - listRightPadding;
                        dstPosX = posX - itemEndPos;
                    }
                }
            }
            else
            {
                // This mirrors the left branch with the right edge tested first. The alignment
                // formulas are the same as above.
                if (itemEndPos > scrollRange.X + scrollRange.W && itemEndPos - itemGroupRect.X > scrollArea.SizeWidth)
                {
                    Item nextItem = GetNextItem(groupIndex, itemIndex);

                    bNeedScroll = true;
                    if (nextItem != null)
                    {
                        float endPos = nextItem.rect.X + nextItem.rect.W / 2 + itemGroupRect.X + moveOffset;
                        dstPosX = scrollArea.SizeWidth - endPos;
                    }
                    else
                    {
                        float posX = scrollArea.SizeWidth - listRightPadding;
                        dstPosX = posX - itemEndPos;
                    }
                }
                //move item is intersect with scroll range at left
                else if (itemStartPos < scrollRange.X && itemGroupRect.X < 0)
                {
                    Item prevItem = GetPrevItem(groupIndex, itemIndex);

                    bNeedScroll = true;
                    if (prevItem != null)
                    {
                        float prevItemMoveOffset = prevItem.rect.W / 2;
                        float endPos = prevItem.rect.X + prevItem.rect.W + itemGroupRect.X;
                        dstPosX = prevItemMoveOffset - endPos;
                    }
                    else
                    {
                        if (hasFixArea)
                        {
                            dstPosX = (IsGroupDividerRight(0) ? groupSpace / 2 : 0) - itemStartPos;
                        }
                        else
                        {
                            dstPosX = listLeftPadding - itemStartPos;
                        }
                    }
                }
            }

            if (bNeedScroll)
            {
                // Only the X axis is adjusted. Y always stays at the current group Y.
                destGroupPos.X += dstPosX;
            }

            // The fixed-area group 0 case has already returned above, so in practice this applies
            // when the header is enabled: a left move onto group 1's first item snaps the list
            // fully back to 0 whenever it is scrolled.
            if (hasFixArea && groupIndex == 0
                || (HeaderEnableState && (groupIndex == 1 && itemIndex == 0)) && bLeft
                && Math.Abs(itemGroupRect.X) > EPSINON)
            {
                bNeedScroll = true;
                destGroupPos.X = 0;
            }

            TNLog.I($"bNotifyScroll {bNotifyScroll} bNeedScroll {bNeedScroll}");

            // Listeners hear only about real scrolls. Callers that only want the destination can
            // pass false to suppress the notification.
            if (bNotifyScroll && bNeedScroll)
            {
                NotifyScrollState(destGroupPos.X);
            }

            TNLog.I($"[Name : {Name}] bNeedScroll : {bNeedScroll} , destGroupPos.X : {destGroupPos.X}");

            return bNeedScroll;
        }

        /// <summary>
        /// Plays a staggered elastic nudge of the loaded items when focus hits an end of the list.
        /// The left bounce pushes content right and the right bounce pulls it left, and listeners
        /// get a focus-out event with direction 2 or 3.
        /// </summary>
        private void PlayBounceBackAni(bool bLeft)
        {
            TNLog.I($"[Name : {Name}] bounce back");

            // A bounce never starts during another bounce, while moving an item, with animations
            // off, or while a scroll is playing. This keeps it from fighting other position
            // animations on the same views.
            if (!isBounceAniEnable || isBouncePlaying)
            {
                return;
            }

            if (CurrentState == States.Moving || !isAnimationEnable)
            {
                return;
            }

            if (scrollAni.State == AnimationPlayer.States.Playing)
            {
                return;
            }

            // The playing flag is set before any animation is built, so re-entrant key presses are
            // rejected by the guard above.
            isBouncePlaying = true;
            SendListEvent(ListEventType.ListFocusOut, curFocusGroupIndex, curFocusItemIndex, bLeft ? 2 : 3, 0);

            StopBounceAni();
            this.StopAnimation(257, Animation.EndActions.StopFinal);

            int itemCount = loadedItemSet.Count;
            // Each loaded item starts one delay after the previous one, so the whole animation
            // spans one full bounce plus the delays. Example: duration 300, delay 30, 5 loaded
            // items gives 300 + 4×30 = 420.
            bounceAni.Duration = bounceAniDuration + (itemCount - 1) * bounceAniDelay;

            int count = 0;
            if (bLeft)
            {
                // The offset is the shift caused by the currently focused item. Elements to its
                // right already sit pushed by it, so their bounce targets include it.
                var offset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);

                // Groups are walked front to back, and `count` advances once per loaded item. The
                // stagger therefore ripples outward from the left end and stops after as many
                // items as are loaded.
                foreach (Group group in groupList)
                {
                    if (count >= itemCount)
                    {
                        break;
                    }

                    if (HeaderEnableState && group.index == 0)
                        continue;

                    if (group.Title != null && itemBridge.IsGroupTitleNeedBounce(group.index))
                    {
                        // Group 0's title bounces from its own rect, while other titles also take
                        // the focus offset. In RTL the X is negated to match the mirrored layout.
                        var dstGroupX = group.index == 0 ? 0 : offset;
                        //The group Title is fixed to the group containing the item having the item focus.
                        var x = IsRTL ? -(group.rect.X + dstGroupX + BounceBackOffset) : group.rect.X + dstGroupX + BounceBackOffset;

                        bounceAni.AnimateTo(
                            group.Title,
                            "PositionX",
                            x,
                            bounceAniDelay * count,
                            bounceAniDelay * count + bounceAniDuration);
                    }

                    foreach (Item item in group.ItemList)
                    {
                        if (!loadedItemSet.Contains(item))
                        {
                            continue;
                        }

                        if (item.itemView != null)
                        {
                            float dstPosX = 0f;
                            // The very first item sits left of the focused item's shift, so it
                            // uses no offset beside a fixed area and half the offset otherwise.
                            // Every other item takes the full offset plus the bounce distance.
                            if (hasFixArea)
                            {
                                if (group.index == 0 && item.index == 0)
                                {
                                    dstPosX = GetElementPositionX(item.itemView, item.rect.X + BounceBackOffset);
                                }
                                else
                                {
                                    dstPosX = GetElementPositionX(item.itemView, item.rect.X + offset + BounceBackOffset);
                                }
                            }
                            else
                            {
                                if (group.index == 0 && item.index == 0)
                                {
                                    dstPosX = GetElementPositionX(item.itemView, item.rect.X + offset / 2 + BounceBackOffset);
                                }
                                else
                                {
                                    dstPosX = GetElementPositionX(item.itemView, item.rect.X + offset + BounceBackOffset);
                                }
                            }

                            bounceAni.AnimateTo(
                                item.itemView,
                                "PositionX",
                                dstPosX,
                                bounceAniDelay * count,
                                bounceAniDelay * count + bounceAniDuration);
                        }

                        if (item.divider != null && itemBridge.IsItemDividerNeedBounce(item.groupIndex, item.index))
                        {
                            float dstPosX = GetElementPositionX(item.divider, item.rect.X + item.rect.W + offset + BounceBackOffset);
                            bounceAni.AnimateTo(
                                item.divider,
                                "PositionX",
                                dstPosX,
                                 bounceAniDelay * count,
                                 bounceAniDelay * count + bounceAniDuration);
                        }

                        count++;

                        if (count >= itemCount)
                        {
                            break;
                        }
                    }

                    // A group divider is timed with the last item counted in its group (`count -
                    // 1`), so it moves together with the item just before it.
                    if (group.divider != null && itemBridge.IsGroupDividerNeedBounce(group.index))
                    {
                        float dstPosX = GetElementPositionX(group.divider, group.rect.X + group.rect.W + offset + BounceBackOffset);
                        bounceAni.AnimateTo(
                            group.divider,
                            "PositionX",
                            dstPosX,
                            bounceAniDelay * (count - 1),
                            bounceAniDelay * (count - 1) + bounceAniDuration);
                    }
                }
            }
            else
            {
                // The right bounce walks groups and items from the end backward, so the stagger
                // ripples from the right end. Each element is pulled left by `BounceBackOffset`.
                var offset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
                var end = GetGroupCount();

                for (int groupIndex = end - 1; groupIndex >= 0; groupIndex--)
                {
                    if (count >= itemCount)
                    {
                        break;
                    }

                    Group group = GetGroup(groupIndex);
                    if (group != null)
                    {
                        if (group.divider != null && itemBridge.IsGroupDividerNeedBounce(group.index))
                        {
                            float dstPosX = GetElementPositionX(group.divider, group.rect.X + group.rect.W - BounceBackOffset);
                            bounceAni.AnimateTo(
                                group.divider,
                                "PositionX",
                                dstPosX,
                                bounceAniDelay * count,
                                bounceAniDelay * count + bounceAniDuration);
                        }

                        var groupItemCount = group.ItemCount;
                        for (var itemIndex = groupItemCount - 1; itemIndex >= 0; itemIndex--)
                        {
                            Item item = group.GetItem(itemIndex);
                            if (!loadedItemSet.Contains(item))
                            {
                                continue;
                            }

                            if (item.itemView != null)
                            {
                                float dstPosX = 0f;
                                // Only the focused item keeps half its shift offset. The others
                                // are just pulled back from their rect positions.
                                if (curFocusGroupIndex == groupIndex && curFocusItemIndex == itemIndex)
                                {
                                    dstPosX = GetElementPositionX(item.itemView, item.rect.X + offset / 2 - BounceBackOffset);
                                }
                                else
                                {
                                    dstPosX = GetElementPositionX(item.itemView, item.rect.X - BounceBackOffset);
                                }

                                bounceAni.AnimateTo(
                                    item.itemView,
                                    "PositionX",
                                    dstPosX,
                                    bounceAniDelay * count,
                                    bounceAniDelay * count + bounceAniDuration);
                            }

                            if (item.divider != null && itemBridge.IsItemDividerNeedBounce(item.groupIndex, item.index))
                            {
                                float dstPosX = GetElementPositionX(item.divider, item.rect.X + item.rect.W - BounceBackOffset);
                                bounceAni.AnimateTo(
                                    item.divider,
                                    "PositionX",
                                    dstPosX,
                                    bounceAniDelay * count,
                                    bounceAniDelay * count + bounceAniDuration);
                            }

                            count++;

                            if (count >= itemCount)
                            {
                                break;
                            }
                        }

                        // Titles are handled after their group's items, so in reverse order a
                        // title shares the timing of the leftmost item counted in its group.
                        if (group.Title != null && itemBridge.IsGroupTitleNeedBounce(group.index))
                        {
                            var x = IsRTL ? -(group.rect.X - BounceBackOffset) : group.rect.X - BounceBackOffset;

                            bounceAni.AnimateTo(
                                group.Title,
                                "PositionX",
                                x,
                                bounceAniDelay * (count - 1),
                                bounceAniDelay * (count - 1) + bounceAniDuration);
                        }
                    }
                }
            }

            bounceAni.Play();
            // The breathing reminder is stopped so it does not overlap the bounce on the focused
            // item.
            StopRemindTimer();
        }

        /// <summary>
        /// Discarding resets the animated properties instead of keeping the partial bounce
        /// positions.
        /// </summary>
        private void StopBounceAni()
        {
            if (bounceAni != null && bounceAni.State == AnimationPlayer.States.Playing)
            {
                bounceAni.Stop(AnimationPlayer.EndActions.Discard);
            }
        }

        /// <summary>
        /// Creates the two reminder timers lazily, only when both animations and breathing are
        /// enabled. Repeated calls keep existing timers, so a changed interval is not applied to a
        /// timer that already exists.
        /// </summary>
        private void InitRemindTimer(uint milliSec)
        {
            TNLog.I($"[Name : {Name}]isAnimationEnable : {isAnimationEnable}  isBreathAniEnable : {isBreathAniEnable}");

            if (remindTimer == null && isAnimationEnable && isBreathAniEnable)
            {
                // The first timer fires after the fixed lead time, and the loop timer repeats at
                // the given interval.
                remindTimer = new Timer(RemindLeadTime);
                remindTimer.Tick += OnReminderTimer;
            }

            if (loopRemindTimer == null && isAnimationEnable && isBreathAniEnable)
            {
                loopRemindTimer = new Timer(milliSec);
                loopRemindTimer.Tick += OnLoopReminderTimer;
            }
        }

        /// <summary>
        /// Builds groups strictly in index order, because each group's X is taken from the previous
        /// group's end.
        /// </summary>
        private void RequestLayout()
        {
            for (int i = 0; i < itemBridge.GetGroupCount(); i++)
            {
                AddItemListGroup(i);
            }
        }

        /// <summary>
        /// Take all the item datas of the given group from IItemProvider,
        /// and create group layout along with item views and dividers.
        /// </summary>
        /// <param name="groupIndex">Index of the group</param>
        private void AddItemListGroup(int groupIndex)
        {
            TNLog.I($"[Name : {Name}] groupIndex = {groupIndex}");

            if (itemBridge == null)
            {
                TNLog.E($"[Name : {Name}] itemBridge is null.");
                return;
            }

            // The group is created before its items because `AddItemToLast` looks up the group by
            // index and silently skips invalid ones.
            int itemCount = itemBridge.GetItemCount(groupIndex);
            AddGroup(groupIndex);

            for (int i = 0; i < itemCount; i++)
            {
                var normalSize = itemBridge.GetNormalSize(groupIndex, i);

                AddItemToLast(normalSize.Width, normalSize.Height, groupIndex, true);
            }

            var groupCount = GetGroupCount();
            if (groupIndex == groupCount - 1)
            {
                if (groupIndex != 0)
                {
                    var prevGroup = GetGroup(groupIndex - 1);

                    AddGroupDivider(prevGroup);
                }
            }
            else
            {
                var curGroup = GetGroup(groupIndex);

                AddGroupDivider(curGroup);
            }

            // The title is attached last, once the group rect has its final width from all its
            // items.
            AttachGroupTitle(groupIndex, itemBridge.GetGroupTitleView(groupIndex));
        }

        /// <summary>
        /// Add a new group to the required index.
        /// </summary>
        private void AddGroup(int groupIndex)
        {
            TNLog.I($"[Name : {Name}] AddGroup groupCount = {groupIndex}");

            Group group = new Group
            {
                index = groupIndex
            };

            // Set group rect.
            int index = group.index;
            // Group 0 starts at the left padding. Group 1 beside a fixed area starts at 0, or at
            // half the group spacing when group 0's divider is on the right. Any other group
            // starts one spacing after the previous group's end, for example EndPos 500 with
            // spacing 40 gives 540.
            float posX = index == 0
                ? listLeftPadding
                : (hasFixArea && index == 1
                    ? (IsGroupDividerRight(0)
                        ? groupSpace / 2
                        : 0)
                    : groupSpace + groupList.ElementAt(groupIndex - 1).EndPos);

            group.rect.X = posX;
            group.rect.Y = 0;
            group.rect.W = 0;
            // Width starts at 0 and grows as items are added. Height follows the list's own
            // height.
            group.rect.H = base.SizeHeight;

            groupList.Insert(groupIndex, group);
        }

        /// <summary>
        /// Add a new item to the end of the group.
        /// </summary>
        private void AddItemToLast(float itemWidth, float itemHeight, int groupIndex = 0, bool isInitialAdd = true)
        {
            if (!IsGroupIndexValid(groupIndex))
                return;

            var group = GetGroup(groupIndex);
            int itemCount = group.ItemCount;
            // Items in a fixed-area group 0 use their own gap. All other groups use `itemSpace`.
            int itemdist = hasFixArea && groupIndex == 0 ? fixAreaItemSpace : itemSpace;

            var newItem = new Item();
            // The first item adds only its width, and each later item adds its width plus one gap.
            // Example: widths 200 and 300 with gap 20 grow the group to 200, then 520.
            float groupWidthOffset = itemCount == 0 ? itemWidth : itemWidth + itemdist;

            if (group.ItemCount > 0)
            {
                Item lastItem = group.LastItem;

                if (lastItem == null)
                {
                    TNLog.I($"[Name : {Name}] Last item is null. Can not add item.");
                    return;
                }

                // The new item follows the last one with one gap. Example: last item at X 100,
                // width 200, gap 20 puts the new item at 320.
                newItem.rect.X = lastItem.rect.X + lastItem.rect.W + itemdist;
            }
            else
            {
                newItem.rect.X = group.rect.X;
            }

            newItem.rect.Y = itemTopPad;
            newItem.rect.H = itemHeight;
            newItem.rect.W = itemWidth;
            newItem.groupIndex = groupIndex;
            // The item's index equals its position at append time, so indices stay 0-based and
            // contiguous as long as items are only appended.
            newItem.index = (itemCount);

            group.AddItem(newItem);

            AdjustGroupLayout(group, groupWidthOffset);

            // Runs when this item's focus-in scale finishes. If it was the pending jump target,
            // the jump is done, and then either move state is entered or the reminder timer
            // restarts.
            newItem.scaleUpHandler = (object source, EventArgs e) =>
            {
                TNLog.I($"[Name : {Name}] " + "newItemIndex : " + newItem.index + " jumpToItem : " + jumpToItem);

                if (newItem == jumpToItem)
                {
                    jumpToItem = null;

                    // Whether to apply animation to the focus item
                    if (StateMoveEnable)
                    {
                        OnMoveStateChange();
                    }
                    else
                    {
                        ResetRemindTimer();
                    }
                }

                SendListEvent(ListEventType.ItemFocusInEnd, newItem.groupIndex, newItem.index);
            };

            newItem.scaleDnHandler = (object source, EventArgs e) =>
            {
                TNLog.I($"[Name : {Name}] " + "newItemIndex : " + newItem.index + " jumpToItem : " + jumpToItem);

                // A pending jump means focus left this item for a distant target. The group is
                // hidden, items around the already updated rect are loaded, the view snaps to the
                // rect and then fades back in.
                if (jumpToItem != null)
                {
                    itemGroup.Opacity = 0f;

                    UpdateLoadedItems(new Position(itemGroupRect.X, itemGroupRect.Y, 0f));

                    if (Math.Abs(itemGroup.PositionX - itemGroupRect.X) > EPSINON)
                    {
                        itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
                        jumpFocusAni.Duration = jumpFocusAniDuration;
                    }
                    else
                    {
                        // When the view is already in place, only a near-instant fade is needed,
                        // so the long jump duration is used only after an actual position change.
                        jumpFocusAni.Duration = 1;
                    }

                    jumpFocusAni.AnimateTo(itemGroup, "Opacity", 1f);
                    jumpFocusAni.Play();
                }

                SendListEvent(ListEventType.ItemFocusOutEnd, newItem.groupIndex, newItem.index);
            };

            // Resets this item's position animation to the basic duration and curve whenever the
            // handler fires, undoing any other timing set on it.
            newItem.itemPosXHandler = (object source, EventArgs e) =>
            {
                if (newItem.itemPosXAni != null)
                {
                    newItem.itemPosXAni.Duration = BASIC_DURATION;
                    newItem.itemPosXAni.DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);
                }
            };

        }

        /// <summary>
        /// Shifts all groups whose index is greater than the provided group index to the right
        /// </summary>
        /// <param name="groupIndex">The group index after which groups are shifted</param>
        /// <param name="offset">The offset shift amount</param>
        private void ShiftRightGroups(int groupIndex, float offset)
        {
            // Shifts below `EPSINON` are ignored to avoid walking all groups for a change of zero.
            if (Math.Abs(offset) < EPSINON)
                return;

            // A fixed area does not push the groups after it, so changes to group 0 leave the
            // scrolling groups in place.
            if (hasFixArea && groupIndex == 0)
                return;

            for (int i = groupIndex + 1; i < groupList.Count; i++)
            {
                var group = GetGroup(i);
                // Both the group rect and each item rect are shifted, so item positions stay in
                // the same content coordinate space as their group.
                group.rect.X += offset;

                foreach (var item in group.ItemList)
                {
                    item.rect.X += offset;
                }
            }
        }

        #endregion Internal Methods
    }
}
