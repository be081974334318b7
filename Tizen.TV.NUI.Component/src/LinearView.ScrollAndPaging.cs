/*
 * Keeps the TV linear list's focus, paging, scroll bar, move arrows and high-contrast images in
 * step with which item holds focus. MoveFocusTo is the core step. It unscales the old item and
 * decides whether the item group must scroll. Then it either animates the scroll and fade, or
 * jumps there, scales the new item and shifts the items to its right. PageMove works out a target
 * item one screen away from the visible range and hands it to MoveFocusTo with a forced group
 * offset. The scroll bar is created hidden, placed from the focused item's position, and faded out
 * by a one-shot timer after each show.
 */
using System;
using System.Dynamic;
using Tizen.NUI;
using Tizen.NUI.Accessibility;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        #region Private area

        #region list method

        /// <summary>
        /// Update the move-indicator
        /// </summary>
        private void UpdateMovingIndicator()
        {
            // The arrows are only shown in the Moving state; in every other state both are hidden
            // at the end of this method.
            if (CurrentState == States.Moving)
            {
                // Both flags default to true, so without an item bridge only the item's position
                // in its group decides which arrows appear.
                bool bLeftShow = true;
                bool bRightShow = true;
                if (itemBridge != null)
                    itemBridge.GetMovingArrowState(curFocusGroupIndex, curFocusItemIndex, out bLeftShow, out bRightShow);
                TNLog.I($"[Name : {Name}] curFocusGroupIndex: {curFocusGroupIndex}" +
                    $"  curFocusItemIndex : {curFocusItemIndex} bLeftShow : {bLeftShow} bRightShow : {bRightShow}");

                var group = GetGroup(curFocusGroupIndex);

                // In left-to-right layout the left arrow means "move toward index 0". In
                // right-to-left layout the two arrows swap roles: leftArrow follows bRightShow and
                // rightArrow follows bLeftShow.
                if (!IsRTL)
                {
                    // The first item can't move further back, so its back arrow is always hidden.
                    // The forward arrow also needs the item not to be the group's last, so a
                    // one-item group shows neither arrow.
                    if (curFocusItemIndex == 0)
                    {
                        if (leftArrow != null)
                            leftArrow.Hide();
                        if (rightArrow != null)
                        {
                            if (bRightShow == true && group.LastItemIndex != curFocusItemIndex)
                                rightArrow.Show();
                            else
                                rightArrow.Hide();
                        }
                    }
                    else if (group.LastItemIndex == curFocusItemIndex)
                    {
                        if (leftArrow != null)
                        {
                            if (bLeftShow == true)
                                leftArrow.Show();
                            else
                                leftArrow.Hide();
                        }
                        if (rightArrow != null)
                        {
                            rightArrow.Hide();
                        }
                    }
                    else
                    {
                        // For a middle item each arrow simply follows its bridge flag. For
                        // example, bLeftShow true and bRightShow false shows only the left arrow.
                        if (bLeftShow == true)
                        {
                            if (leftArrow != null)
                                leftArrow.Show();
                        }
                        else
                        {
                            if (leftArrow != null)
                                leftArrow.Hide();
                        }

                        if (bRightShow == true)
                        {
                            if (rightArrow != null)
                                rightArrow.Show();
                        }
                        else
                        {
                            if (rightArrow != null)
                                rightArrow.Hide();
                        }
                    }
                }
                else
                {
                    // Mirror of the left-to-right branch. At index 0 the forward direction is
                    // drawn by leftArrow, gated by bRightShow and by the item not being the
                    // group's last.
                    if (curFocusItemIndex == 0)
                    {
                        if (leftArrow != null)
                        {
                            if (bRightShow == true && group.LastItemIndex != curFocusItemIndex)
                                leftArrow.Show();
                            else
                                leftArrow.Hide();
                        }
                        if (rightArrow != null)
                            rightArrow.Hide();
                    }
                    else if (group.LastItemIndex == curFocusItemIndex)
                    {
                        if (leftArrow != null)
                            leftArrow.Hide();
                        if (rightArrow != null)
                        {
                            if (bLeftShow == true)
                                rightArrow.Show();
                            else
                                rightArrow.Hide();
                        }
                    }
                    else
                    {
                        if (bRightShow == true)
                        {
                            if (leftArrow != null)
                                leftArrow.Show();
                        }
                        else
                        {
                            if (leftArrow != null)
                                leftArrow.Hide();
                        }

                        if (bLeftShow == true)
                        {
                            if (rightArrow != null)
                                rightArrow.Show();
                        }
                        else
                        {
                            if (rightArrow != null)
                                rightArrow.Hide();
                        }
                    }
                }
            }
            else
            {
                if (leftArrow != null)
                    leftArrow.Hide();
                if (rightArrow != null)
                    rightArrow.Hide();
            }
        }

        /// <summary>
        /// Initialize the scroll bar
        /// </summary>
        private void InitScrollBar()
        {
            if (scrollBar != null)
            {
                // The bar is hidden first, so it stays hidden when the content fits within the
                // view.
                scrollBar.Hide();
                float lastItemOffset = 0f;
                // The last group's last item is measured at its enlarged size, because a focused
                // item grows and would otherwise overflow past the plain content width.
                var group = GetGroup(GetGroupCount() - 1);
                if (group != null)
                {
                    lastItemOffset = GetEnlargeSize(group.index, group.LastItemIndex).Width;
                }
                // Worked example for the thumb size: content width 1500, enlarged last item 300,
                // bar width 300. Since 1800 exceeds the view width, the thumb becomes 300*300/1800
                // = 50, the bar's share of the total content length.
                if ((itemGroupRect.W + lastItemOffset) > SizeWidth)
                {
                    TNLog.I($"[Name : " + Name + "] InitScrollBar");
                    scrollBar.ThumbSize = new Size((scrollBar.SizeWidth * scrollBar.SizeWidth) / (itemGroupRect.W + lastItemOffset), scrollBar.SizeHeight, 0);
                    scrollBar.MinValue = 0;
                    // The value range is set equal to the bar's pixel width, so CurrentValue reads
                    // as a pixel offset along the bar.
                    scrollBar.MaxValue = (uint)scrollBar.SizeWidth;
                    scrollBar.CurrentValue = 0;
                    // The bar is added at zero opacity; it only becomes visible through
                    // ShowScrollBar.
                    scrollBar.Opacity = 0;
                    Add(scrollBar);
                    scrollBar.Show();
                }
            }
        }

        /// <summary>
        /// Adjust the relative position of the scroll bar
        /// </summary>
        private void SetScrollBar()
        {
            if (scrollBar == null)
            {
                TNLog.I($"[Name : " + Name + "] No scroll attached to linear view");
                return;
            }
            float ratio = 0;
            // With a header enabled, the header occupies overall index 0. The item range is then
            // shifted by one and the span shrinks by one. Example: itemCount 10 and focused
            // overall index 5 give (5-1)/8 = 0.5.
            if (HeaderEnableState)
            {
                if (itemCount > 2)
                {
                    ratio = (float)(GetIndexOfItem(curFocusGroupIndex, curFocusItemIndex) - 1) / (float)(itemCount - 2);
                }
            }
            else
            {
                // Without a header, index 0 maps to 0 and the last of itemCount items maps to 1.
                // Example: index 3 of 7 items gives 3/6 = 0.5. With one item or none, ratio stays
                // 0.
                if (itemCount > 1)
                {
                    ratio = (float)GetIndexOfItem(curFocusGroupIndex, curFocusItemIndex) / (float)(itemCount - 1);
                }
            }
            TNLog.I($"[Name : {Name}] curFocusGroupIndex = {curFocusGroupIndex}" +
                $"  curFocusItemIndex : {curFocusItemIndex} itemCount: {itemCount} ratio = {ratio}");
            // Clamps the ratio into [0, 1]; a header-case focus on index 0 gives a negative ratio,
            // which becomes 0.
            ratio = ratio < EPSINON ? 0 : ratio;
            ratio = ratio > 1 ? 1 : ratio;
            // Converts the ratio into the bar's value range. Example: MaxValue 300, MinValue 0 and
            // ratio 0.5 give CurrentValue 150.
            scrollBar.CurrentValue = (uint)((scrollBar.MaxValue - scrollBar.MinValue) * ratio);
        }

        /// <summary>
        /// Start the scroll bar timer
        /// </summary>
        private void StartScrollBarAlphaOutTimer()
        {
            // Does nothing if a timer already exists, so callers must stop it first to restart the
            // countdown; ShowScrollBar does this.
            if (scrollBarTimer == null)
            {
                scrollBarTimer = new Timer(scrollBarTimerInterval);
                scrollBarTimer.Tick += ScrollBarTimeOut;
                scrollBarTimer.Start();
            }
        }

        /// <summary>
        /// Stop the scroll bar timer
        /// </summary>
        private void StopScrollBarAlphaOutTimer()
        {
            if (scrollBarTimer != null)
            {
                // The timer is stopped, disposed and set to null, so the next start creates a
                // fresh one.
                scrollBarTimer.Stop();
                scrollBarTimer.Dispose();
                scrollBarTimer = null;
            }
        }

        /// <summary>
        /// Detect the scroll bar timer
        /// </summary>
        /// <param name="source"> current object </param>
        /// <param name="e"> event handler </param>
        /// <since_tizen> 10 </since_tizen>
        /// <returns> False, so that the timer stops after the scroll bar is hidden </returns>
        private bool ScrollBarTimeOut(object source, Timer.TickEventArgs e)
        {
            // Fades the bar out with animation once the interval passes. Returning false stops the
            // timer from ticking again, though the Timer object stays assigned until
            // StopScrollBarAlphaOutTimer runs.
            HideScrollBar(true);
            return false;
        }

        /// <summary>
        /// Handle the scroll bar display animation.
        /// </summary>
        /// <param name="bAni">Whether to with animation</param>
        /// <since_tizen> 6 </since_tizen>
        private void ShowScrollBar(bool bAni)
        {
            TNLog.I($"[Name : " + Name + "] ShowScrollBar");
            if (scrollBar != null)
            {
                // Stops and recreates the fade-out timer around the opacity change, so each show
                // restarts the full hide countdown.
                StopScrollBarAlphaOutTimer();
                if (!bAni)
                {
                    scrollBar.Opacity = 1.0f;
                }
                else
                {
                    // scrollBarOpacityAni is shared with HideScrollBar; whichever call plays it
                    // last sets the target opacity.
                    scrollBarOpacityAni.AnimateTo(scrollBar, "Opacity", 1.0f);
                    scrollBarOpacityAni.Play();
                }
                StartScrollBarAlphaOutTimer();
            }
        }

        /// <summary>
        /// Handle the scroll bar hide animation.
        /// </summary>
        /// <param name="bAni">Whether to with animation</param>
        /// <since_tizen> 6 </since_tizen>
        private void HideScrollBar(bool bAni)
        {
            if (scrollBar != null)
            {
                // Without animation the bar vanishes at once; the timer is left alone here.
                if (!bAni)
                {
                    scrollBar.Opacity = 0;
                }
                else
                {
                    scrollBarOpacityAni.AnimateTo(scrollBar, "Opacity", 0.0f);
                    scrollBarOpacityAni.Play();
                }
            }
        }

        /// <summary>
        /// Perform the focus inside the list based on the index of groups and items.
        /// </summary>
        /// <param name="groupIndex">The group index item that needs focus</param>
        /// <param name="itemIndex">The item index that needs focus within group</param>
        /// <param name="bAni">Whether to show animation</param>
        /// <param name="itemGroupPosX">item group position X</param>
        /// <since_tizen> 6 </since_tizen>
        private void MoveFocusTo(int groupIndex, int itemIndex, bool bAni = true, float itemGroupPosX = 1)
        {
            // Any pending jump target from an earlier call is dropped, and the idle reminder
            // animation and timer are stopped before focus moves.
            jumpToItem = null;
            StopRemindAni();
            StopRemindTimer();
            // Asks whether the target item lies outside the visible area when moving in the given
            // direction. If so, posScroll holds the group offset that brings it into view.
            var bScroll = IsNeedScroll(IsFocusToLeft(curFocusGroupIndex, curFocusItemIndex, groupIndex, itemIndex), groupIndex, itemIndex, out var posScroll, true);
            TNLog.I(string.Format($"[Name : {Name}] bScroll : {bScroll}"));
            if (bScroll)
                itemGroupRect.X = posScroll.X;

            // The default itemGroupPosX of 1 never passes this test. Only a caller-supplied offset
            // of zero or less, such as PageMove's -visibleArea.X, overrides the computed position.
            // It also forces a scroll when that offset differs from the current one.
            if (itemGroupPosX < EPSINON && Math.Abs(itemGroupPosX - itemGroupRect.X) > EPSINON)
            {
                itemGroupRect.X = itemGroupPosX;//page move 조건
                bScroll = true;
            }

            // Items from the current focus onward get the basic duration and curve first. The
            // focused item itself is then switched to the focus-out timing, so it leaves
            // differently from the items it pushes.
            ResetRightItemDuration(curFocusGroupIndex, curFocusItemIndex);
            if ((curFocusItem != null) && (curFocusItem.itemPosXAni != null))
            {
                curFocusItem.itemPosXAni.Duration = focusOutDuration;
                curFocusItem.itemPosXAni.DefaultAlphaFunction = focusOutAlphaFunction;
            }
            // When focus actually changes, the items right of the old focus return to offset 0 and
            // the old item is unscaled before the index moves. Calling again with the same indices
            // skips this step.
            if (groupIndex != curFocusGroupIndex || itemIndex != curFocusItemIndex)
            {
                MoveRightItems(curFocusGroupIndex, curFocusItemIndex, 0, bAni, false);
                ScaleItem(curFocusGroupIndex, curFocusItemIndex, false, bAni, true);
                SetCurFocusIndex(groupIndex, itemIndex);
            }

            // isAnimationEnable is saved so the non-animated branch can switch it off for the
            // focus request below and restore it at the end.
            bool oldIsAnimationEnable = isAnimationEnable;
            if (bAni)
            {
                if (bScroll)
                {
                    var item = GetItem(groupIndex, itemIndex);
                    if (item != null)
                    {
                        // While this view holds focus, the target is only recorded in jumpToItem
                        // and the scroll isn't played here. In that case the new item isn't scaled
                        // or shifted in this method either.
                        if (HasFocused())
                        {
                            jumpToItem = GetItem(groupIndex, itemIndex);
                        }
                        else
                        {
                            if (item.itemView != null)
                            {
                                TNLog.I($"[Name : " + Name + "] played scrolled animation");
                                // Items for the new offset are loaded before the scroll, so they
                                // exist when they slide into view.
                                UpdateLoadedItems(new Position(itemGroupRect.X, itemGroupRect.Y), false, false);
                                if (scrollAni.State == AnimationPlayer.States.Playing)
                                {
                                    scrollAni.Stop();
                                }
                                // The scroll player is stopped and cleared before reuse, so an
                                // earlier scroll's targets don't stack with the new one.
                                scrollAni.Clear();
                                scrollAni.Duration = scrollAniDuration;
                                scrollAni.DefaultAnimationCurve = AnimationCurve.Basic;
                                scrollAni.AnimateTo(itemGroup, "PositionX", GetViewPositionX(itemGroup, itemGroupRect.X));
                                scrollAni.Play();
                            }
                            else
                            {
                                // The target item has no view yet, so the group is hidden, jumped
                                // straight to the new offset and faded back in instead of
                                // scrolling.
                                itemGroup.Opacity = 0.0f;
                                UpdateLoadedItems(new Position(itemGroupRect.X, itemGroupRect.Y), false, false);
                                itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
                                jumpFocusAni.Duration = jumpFocusAniDuration;
                                if (jumpFocusAni.State == AnimationPlayer.States.Playing)
                                {
                                    jumpFocusAni.Stop();
                                }
                                jumpFocusAni.Clear();
                                jumpFocusAni.AnimateTo(itemGroup, "Opacity", 1.0f);
                                jumpFocusAni.Play();
                            }
                        }
                    }
                }
                else
                {
                    // Without a scroll, the new item is scaled up and the items to its right are
                    // pushed by its growth offset, both animated, and the reminder timer restarts.
                    MoveRightItems(groupIndex, itemIndex, GetPositionMoveOffset(groupIndex, itemIndex), true, false);
                    ScaleItem(groupIndex, itemIndex, true, true, false);
                    ResetRemindTimer();
                }
            }
            else
            {
                if (bScroll)
                {
                    // Non-animated path: the group jumps to the new offset, loads items there and
                    // updates the scroll bar. Then it moves and scales the new item without
                    // animation, whether or not it scrolled.
                    itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
                    UpdateLoadedItems(new Position(itemGroupRect.X, itemGroupRect.Y), false, false);
                    SetScrollBar();
                }
                MoveRightItems(groupIndex, itemIndex, GetPositionMoveOffset(groupIndex, itemIndex), false, false);
                ScaleItem(groupIndex, itemIndex, true, false, false);
                ResetRemindTimer();
                isAnimationEnable = false;
            }

            // If the view already has focus, only the tag indices are updated. Otherwise focus is
            // claimed, either as fake focus or through the focus manager.
            if (HasFocused())
            {
                tagFocusGroupIndex = groupIndex;
                tagFocusItemIndex = itemIndex;
            }
            else
            {
                if (isFakeFocusEnable)
                    StateFakeFocusEnable = true;
                else
                    FocusManager.Instance.SetCurrentFocusView(this);
            }
            isAnimationEnable = oldIsAnimationEnable;
        }

        /// <summary>
        /// One screen scrolling
        /// </summary>
        /// <param name="bRight">Whether to use right</param>
        /// <since_tizen> 6 </since_tizen>
        private void PageMove(bool bRight)
        {
            // Paging is refused while the appear, delete or to-home animations run, and unless the
            // view is Focused.
            if (isAppearAnimationPlayed)
            {
                TNLog.I($"[Name : " + Name + "] Ignore move focus when appearAnimation.");
                return;
            }
            if (deleteAnimation.State == AnimationPlayer.States.Playing)
            {
                TNLog.I($"[Name : " + Name + "] Ignore move focus when deleteAnimation.");
                return;
            }
            if (toHomeAnimation.State == AnimationPlayer.States.Playing)
            {
                TNLog.I($"[Name : " + Name + "] Ignore move focus when toHomeAnimation.");
                return;
            }

            TNLog.I($"[Name : {Name}] bRight = {bRight}");
            if (CurrentState != States.Focused)
            {
                TNLog.I($"[Name : {Name}] Currentstate : {CurrentState} Don't support Page move");
                return;
            }
            // With a fixed area, group 0 is that area and paging from it is refused.
            if (hasFixArea && curFocusGroupIndex == 0)
            {
                TNLog.I($"[Name : " + Name + "] Don't allow page move at fix area");
                return;
            }
            // visibleArea is expressed in content coordinates. Its X is the negated group offset,
            // so a group at X = -400 shows content from 400.
            Rect visibleArea = new Rect(-itemGroupRect.X, itemGroupRect.Y, scrollArea.SizeWidth, scrollArea.SizeHeight);
            Range visibleRange = GetNextLoadedRange(visibleArea, true);
            // Get the next screen item
            Item nextPageItem = GetNextPageItem(bRight, visibleRange);
            if (nextPageItem == null)
            {
                TNLog.E($"[Name : " + Name + "] Get next page item failed.");
                return;
            }
            // posXToMove is the centre of that item in view coordinates: the group offset plus its
            // content X plus half its width.
            float posXToMove = itemGroupRect.X + nextPageItem.rect.X + nextPageItem.rect.W / 2;
            if (bRight)
            {
                // Paging right moves the left edge of the view to that item's centre. Example: W
                // 2000, view width 1000, padding 50, centre at 1500. Only 500 of content would
                // remain, less than 950, so X is clamped to 2000-1000+50 = 1050.
                visibleArea.X += posXToMove - 0;

                if (-visibleArea.X + itemGroupRect.W < (SizeWidth - listRightPadding))
                {
                    visibleArea.X = itemGroupRect.W - SizeWidth + listRightPadding;
                }
            }
            else
            {
                // Paging left moves the view so the item's centre lands on its right edge. An
                // offset that would go below zero is clamped to 0.
                visibleArea.X -= SizeWidth - posXToMove;
                if (EPSINON > visibleArea.X)
                {
                    visibleArea.X = 0;
                }
            }
            // If the content fits within the scroll area, or the new offset equals the current
            // one, nothing moves. A PageToEnd event is sent with direction 1 for right or -1 for
            // left.
            if (itemGroupRect.W <= scrollArea.SizeWidth || Math.Abs(visibleArea.X + itemGroupRect.X) <= EPSINON)//ignore move condition
            {
                TNLog.I($"[Name : {Name}] Don't need move : visibleArea.X = {visibleArea.X}" +
                    $" itemGroupRect.X = {itemGroupRect.X} itemGroupRect.W : {itemGroupRect.W}");
                SendListEvent(ListEventType.PageToEnd, curFocusGroupIndex, curFocusItemIndex, bRight ? 1 : -1, 0);
                return;
            }
            // The focused item's position among the currently visible items is carried over to the
            // next page, so focus keeps roughly the same place on screen.
            int visibleIndex = GetVisibleIndex(visibleRange, curFocusGroupIndex, curFocusItemIndex);
            visibleRange = GetNextLoadedRange(visibleArea, true);
            GetDestItemByVisibleIndex(visibleRange, visibleIndex, out int destGroupIndex, out int destItemIndex);
            TNLog.I($"[Name : {Name}] destGroupIndex = {destGroupIndex} destItemIndex = {destItemIndex}" +
                $" rangeG = {visibleRange.endGroupIndex} rangeI = {visibleRange.endItemIndex}");
            // If that position lands on the new range's last item, which may be only partly
            // visible, focus steps back one item. At index 0 it moves to the previous group's last
            // item. The very last item of the list is the exception.
            if ((destGroupIndex == visibleRange.endGroupIndex && destItemIndex == visibleRange.endItemIndex) && !(destGroupIndex == GetGroupCount() - 1 && destItemIndex == GetGroup(destGroupIndex).LastItemIndex))
            {
                if (destItemIndex > 0)
                    destItemIndex--;
                else if (destGroupIndex > 0)
                {
                    destGroupIndex--;
                    destItemIndex = GetGroup(destGroupIndex).LastItemIndex;
                }
            }
            // If the mapping would leave focus where it is, focus jumps to the list's end when
            // paging right, or its start when paging left.
            if (destGroupIndex == curFocusGroupIndex && destItemIndex == curFocusItemIndex)
            {
                if (bRight)
                {
                    destGroupIndex = GetGroupCount() - 1;
                    destItemIndex = GetGroup(destGroupIndex).LastItemIndex;
                }
                else
                {
                    destGroupIndex = 0;
                    destItemIndex = 0;
                }
            }

            // Passes -visibleArea.X as the forced group offset, so the list lands exactly on the
            // computed page and not on MoveFocusTo's own scroll position.
            MoveFocusTo(destGroupIndex, destItemIndex, isAnimationEnable, -visibleArea.X);

            SendListEvent(ListEventType.PageMoveSuccess, curFocusGroupIndex, curFocusItemIndex, bRight ? 1 : -1, 0);
        }

        /// <summary>
        /// Return the next screen item according to the direction, item of bottom of list is the default item
        /// </summary>
        /// <param name="bRight">screen paging direction, whether right </param>
        /// <param name="range">visible area include partial visible area </param>
        /// <since_tizen> 6 </since_tizen>
        /// <returns>The next screen item</returns>
        private Item GetNextPageItem(bool bRight, Range range)
        {
            int nextGroupIndex;
            int nextItemIndex;
            if (bRight)
            {
                // range.end is the last item at least partly visible. Stepping back one item picks
                // the last item on this page, crossing to the previous group's last item at index
                // 0. At item 0 of group 0 it stays put.
                nextGroupIndex = range.endGroupIndex;
                nextItemIndex = range.endItemIndex;

                if (nextItemIndex > 0)
                    nextItemIndex--;
                else if (nextGroupIndex > 0)
                {
                    nextGroupIndex--;
                    nextItemIndex = GetItemCount(nextGroupIndex) - 1;
                }
            }
            else
            {
                // Mirror of the right case: step forward from the first visible item, crossing
                // into the next group's item 0. At the last item of the last group it stays put.
                nextGroupIndex = range.startGroupIndex;
                nextItemIndex = range.startItemIndex;
                if (nextItemIndex != GetItemCount(nextGroupIndex) - 1)
                    nextItemIndex++;
                else if (nextGroupIndex != GetGroupCount() - 1)
                {
                    nextGroupIndex++;
                    nextItemIndex = 0;
                }
            }

            return GetItem(nextGroupIndex, nextItemIndex);
        }

        /// <summary>
        /// Calculate the visible index according to the specified visible item set and attribution group item index, return -1 if index is not found
        /// </summary>
        /// <param name="range">item range</param>
        /// <param name="groupIndex">group index of item</param>
        /// <param name="itemIndex">item index of item</param>
        /// <since_tizen> 6 </since_tizen>
        /// <returns>System.Int32</returns>
        private int GetVisibleIndex(Range range, int groupIndex, int itemIndex)
        {
            int idx = 0;
            // Walks the range in list order, counting items across group boundaries. The first
            // group starts at range.startItemIndex, the last ends at range.endItemIndex, and any
            // groups between count in full.
            for (int i = range.startGroupIndex; i <= range.endGroupIndex; ++i)
            {
                int itemStart = (i == range.startGroupIndex) ? range.startItemIndex : 0;
                int itemEnd = (i == range.endGroupIndex) ? range.endItemIndex : GetGroup(i).ItemCount - 1;

                for (int j = itemStart; j <= itemEnd; ++j)
                {
                    // The count is zero-based, but position 0 is reported as 1, so the first and
                    // second visible items both map to 1. An item outside the range yields -1.
                    if (i == groupIndex && j == itemIndex)
                        return (idx == 0) ? 1 : idx;

                    ++idx;
                }
            }
            return -1;
        }

        /// <summary>
        /// Calculate the destination group and item index based on partial visible index
        /// </summary>
        /// <param name="range">item range</param>
        /// <param name="index">partial visible index</param>
        /// <param name="groupIndex">group index of foccused item</param>
        /// <param name="itemIndex">item index of foccused item</param>
        /// <since_tizen> 6 </since_tizen>
        private void GetDestItemByVisibleIndex(Range range, int index, out int groupIndex, out int itemIndex)
        {
            // Defaults to the range's last item, so an index of -1 or one past the range's length
            // resolves there.
            groupIndex = range.endGroupIndex;
            itemIndex = range.endItemIndex;

            int currentIndex = 0;
            bool isfind = false;

            // Uses the same walking order as GetVisibleIndex, so an index from one range maps to
            // the item at the same position in another. Example: index 2 in a range starting at
            // group 1, item 4 gives group 1, item 6 if that group has at least seven items.
            for (int i = range.startGroupIndex; i <= range.endGroupIndex; ++i)
            {
                int itemStart = (i == range.startGroupIndex) ? range.startItemIndex : 0;
                int itemEnd = (i == range.endGroupIndex) ? range.endItemIndex : GetGroup(i).ItemCount - 1;

                for (int j = itemStart; j <= itemEnd; ++j)
                {
                    if (currentIndex == index)
                    {
                        groupIndex = i;
                        itemIndex = j;
                        isfind = true;
                        break;
                    }

                    ++currentIndex;
                }

                if (isfind)
                    break;
            }
        }

        /// <summary>
        /// Dispose animation
        /// </summary>
        /// <param name="ani">animation object</param>
        /// <since_tizen> 6 </since_tizen>
        private void DisposeAnimation(Tizen.NUI.Animation ani)
        {
            // A null animation is ignored; otherwise it is stopped and cleared before being
            // disposed.
            if (ani != null)
            {
                ani.Stop();
                ani.Clear();
                ani.Dispose();
            }
        }

        /// <summary>
        /// Dispose animation
        /// </summary>
        /// <param name="ani">animation player object</param>
        /// <since_tizen> 6 </since_tizen>
        private void DisposeAnimation(AnimationPlayer ani)
        {
            if (ani != null)
            {
                ani.Stop();
                ani.Clear();
                ani.Dispose();
            }
        }
        /// <summary>
        /// Dispose animation
        /// </summary>
        /// <param name="ani">animation player object</param>
        /// <since_tizen> 6 </since_tizen>
        private void DisposeAnimation(PhysicsAnimation ani)
        {
            if (ani != null)
            {
                ani.Stop();
                ani.Clear();
                ani.Dispose();
            }
        }

        /// <summary>
        /// Reset the content of the list
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        private void ResetLinearView()
        {
            // Unloads all item views and returns focus, tag indices and geometry to their zero
            // state, with the item group shrunk to size 0.
            StopRemindTimer();
            UnloadAllItem();
            isMoveEnabled = false;
            tagFocusGroupIndex = 0;
            tagFocusItemIndex = 0;
            curFocusGroupIndex = 0;
            curFocusItemIndex = 0;
            itemGroupRect = new Rect(0, 0, 0, 0);
            itemGroup.Size = new Size(0, 0, 0);
            curFocusItem = null;
        }

        /// <summary>
        /// Reset the right animation time of specified group and item index.
        /// </summary>
        /// <param name="groupIndex">item group index</param>
        /// <param name="itemIndex">item index</param>
        /// <since_tizen> 6 </since_tizen>
        private void ResetRightItemDuration(int groupIndex, int itemIndex)
        {
            // Walks from the given item to the end of the list across all later groups. Only items
            // with a loaded view and a position animation are reset.
            for (int i = groupIndex; i < groupList.Count; ++i)
            {
                Group group = GetGroup(i);
                int start = (i == groupIndex) ? itemIndex : 0;
                for (int j = start; j < group.ItemCount; ++j)
                {
                    Item item = group.GetItem(j);
                    if ((item.itemView != null) && (item.itemPosXAni != null))
                    {
                        item.itemPosXAni.Duration = BASIC_DURATION;
                        // A new AlphaFunction is built for each item on every call.
                        item.itemPosXAni.DefaultAlphaFunction = new Tizen.NUI.AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);
                    }
                }
            }
        }

        /// <summary>
        /// The flag to check whether IsRTL is current UI direction.
        /// </summary>
        private bool IsRTL
        {
            get;
            set;
        }

        private bool IsHighContrast
        {
            get;
            set;
        }

        /// <summary>
        /// Handle the UI direction changed event.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The direction changed event argument</param>
        /// <since_tizen> 6 </since_tizen>
        private void OnUIDirectionChangedEvent(object sender, DirectionChangedEventArgs e)
        {
            TNLog.I($"[Name : " + Name + "]");
            // Re-lays the contents for the parent's direction, then refreshes the high-contrast
            // images if the system setting no longer matches the cached one.
            LayoutContents(e.ParentUIDirection == UIDirection.RTL);

            TNLog.I($"[Name : {Name} IsHighContrast : {IsHighContrast}" +
                $"  IsHighConstrastEnable : {SystemProperty.Instance.HighContrast}]");
            if (IsHighContrast != SystemProperty.Instance.HighContrast)
            {
                HighContrastChanged();
            }
        }

        /// <summary>
        /// This is called when the high contrast configuration has changed in the system.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        private void HighContrastChanged()
        {
            TNLog.I($"[Name : {Name} IsHighConstrastEnable : {SystemProperty.Instance.HighContrast}]");
            // The system value is cached in IsHighContrast, which OnUIDirectionChangedEvent
            // compares against later.
            IsHighContrast = SystemProperty.Instance.HighContrast;

            if (leftArrow != null)
            {
                // An empty high-contrast arrow URL falls back to the normal arrow image.
                leftArrow.ResourceUrl = ((IsHighContrast == true) && (highContrastLeftArrowURL != "")) ?
                highContrastLeftArrowURL : leftArrowURL;
            }
            if (rightArrow != null)
            {
                rightArrow.ResourceUrl = ((IsHighContrast == true) && (highContrastRightArrowURL != "")) ?
                highContrastRightArrowURL : rightArrowURL;
            }
            // Group dividers are checked against null, not against an empty string.
            foreach (var group in groupList)
            {
                if (group != null && group.dividerContent != null)
                {
                    group.dividerContent.ResourceUrl = ((IsHighContrast == true) && (highContrastGroupDividerURL != null)) ?
                    highContrastGroupDividerURL : groupDividerURL;
                }
            }
            // Only dividers of items in loadedItemSet are refreshed here.
            foreach (var item in loadedItemSet)
            {
                if (item != null && item.dividerContent != null)
                {
                    item.dividerContent.ResourceUrl = ((IsHighContrast == true) && (highContrastItemDividerURL != null)) ?
                    highContrastItemDividerURL : itemDividerURL;
                }
            }
        }
        #endregion list method

        #endregion Private area
    }
}
