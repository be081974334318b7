/*
 * Lays out the horizontal grouped list for left-to-right or right-to-left text and runs its
 * animations: mirroring positions in RTL, reacting when each animation finishes, pooling per-item
 * animations and working out which item a key press or a number should move focus to. Most methods
 * read the shared focus position (curFocusGroupIndex, curFocusItemIndex), the IsRTL flag and the
 * item group's rectangle, then shift items through MoveRightItems and MoveLeftItems. Finished
 * handlers usually clear their animation so the same player can be refilled later, and some then
 * restart timers, send list events or start a follow-up animation.
 */
#undef TV_NUI_ERROR
#undef TV_NUI_DEBUG
#undef TV_NUI_INFO
#define TV_NUI_ERROR
#define TV_NUI_DEBUG
#define TV_NUI_INFO

using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// LinearView is a component that provide horizontal linear data views with groups.
    /// If you want to use it, you should be implement bridge interface first.
    /// </summary>
    public partial class LinearView : Control
    {
        /// <summary>
        /// Layout the UI contents according to RTL.
        /// </summary>
        /// <param name="isRTL">Indication that the system language is RTL or not</param>
        private void LayoutContents(bool isRTL)
        {
            TNLog.I(string.Format($"[Name : {Name}] isRTL : {isRTL} orginal :{IsRTL}"));
            // The layout is rebuilt only when the direction changes. IsRTL keeps the old value
            // until the groups have been reset, and only then is it updated.
            if (isRTL == IsRTL) return;

            // This is the gap between the fixed area and the scroll area: half of groupSpace when
            // the first group's divider sits on its right, otherwise the full groupSpace. For
            // example, groupSpace 40 gives 20 or 40.
            float scrollAreaX = hasFixArea && IsGroupDividerRight(0) ? groupSpace / 2f :  groupSpace;
            // In LTR the scroll area starts just after the first group's end plus the gap. In RTL
            // that is mirrored from the right edge: with SizeWidth 1920, scroll width 1500, EndPos
            // 300 and gap 20, X is 320 in LTR and 1920-1500-300-20 = 100 in RTL. With no fixed
            // area, X is 0 in LTR or is right-aligned in RTL.
            scrollArea.PositionX = hasFixArea ? (isRTL ? SizeWidth - scrollArea.SizeWidth - GetGroup(0).EndPos - scrollAreaX : GetGroup(0).EndPos + scrollAreaX) : (isRTL ? SizeWidth - scrollArea.SizeWidth - 0 : 0);
            // The item group is mirrored inside the scroll area: with scroll width 1500, W 3000
            // and X -200, RTL gives 1500-3000+200 = -1300.
            itemGroup.PositionX = isRTL ? (scrollArea.SizeWidth - itemGroupRect.W - itemGroupRect.X) : itemGroupRect.X;

            // Layout the table which have items
            foreach (Group group in groupList)
            {
                // Every group's divider, title and items are placed again for the new direction,
                // starting from a zero offset.
                group.ResetDividerPosition(0f, false, isRTL);
                group.ResetTitlePosition(0f, false, isRTL);
                group.ResetItemsPosition(0f, false, -1, isRTL);
            }

            // Layout the group divider which attached item group
            Group firstGroup = GetGroup(0);
            // A right-side divider of the first group in the fixed area is turned 180 degrees
            // about the Y axis in RTL, so its content faces the other way. It is turned back to 0
            // degrees in LTR.
            if (hasFixArea && firstGroup?.dividerContent != null && IsGroupDividerRight(0))
            {
                firstGroup.divider.Orientation = isRTL ? new Rotation(new Radian(new Degree(180)), new Vector3(0.0f, 1.0f, 0.0f)) : new Rotation(new Radian(new Degree(0)), new Vector3(0.0f, 1.0f, 0.0f));
            }

            // This must be set before the calls below, because MoveRightItems and GetViewPositionX
            // read IsRTL to mirror positions.
            IsRTL = isRTL;

            // The spacing that the focused item opens for the items on its right is applied again,
            // now in the new direction.
            MoveRightItems(curFocusGroupIndex, curFocusItemIndex, GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex), false, false);
            // In move mode the moving indicator follows the focused item, so its X is converted
            // from the item's LTR position into the current direction.
            if (CurrentState == States.Moving && movingIndicator != null)
            {
                Item item = GetItem(curFocusGroupIndex, curFocusItemIndex);
                if (item != null)
                {
                    movingIndicator.PositionX = GetViewPositionX(movingIndicator, item.rect.X);
                }
            }
            UpdateMovingIndicator();
        }

        /// <summary>
        /// Convert the view's position
        /// </summary>
        /// <param name="view">View to be set</param>
        /// <param name="posX">X position to be calculated</param>
        /// <returns></returns>
        private float GetViewPositionX(View view, float posX)
        {
            float ret = 0;

            // In LTR the position is returned unchanged. In RTL it is mirrored inside the parent:
            // parent width 1000, view width 200 and posX 100 give 1000-200-100 = 700.
            if (!IsRTL)
            {
                ret = posX;
            }
            else
            {
                if (view != null && view.GetParent() as View != null)
                {
                    ret = (view.GetParent() as View).SizeWidth - view.SizeWidth - posX;
                }
                else
                {
                    // In RTL the result stays 0 when the view or its parent is missing, and the
                    // case is logged.
                    TNLog.E(string.Format($"[Name : " + Name + "] parent or view is null"));
                }

            }

            return ret;
        }

        /// <summary>
        /// Convert the view's position according to the anchor
        /// </summary>
        /// <param name="view">View to be set</param>
        /// <param name="posX">X position to be calculated</param>
        /// <returns></returns>
        private float GetElementPositionX(View view, float posX)
        {
            float ret = 0;

            // Rather than mirroring by the parent's width, this moves the view's ParentOrigin to
            // the matching top corner, so the returned X is measured from that edge. The
            // ParentOrigin is changed as a side effect even in LTR.
            if (!IsRTL)
            {
                if (view != null)
                {
                    view.ParentOrigin = ParentOrigin.TopLeft;
                }
                ret = posX;
            }
            else
            {
                if (view != null)
                {
                    view.ParentOrigin = ParentOrigin.TopRight;
                    // X is taken from the parent's right edge: width 200 and posX 100 give -300.
                    // With a null view the result is 0 in RTL, but in LTR posX is still returned.
                    ret = -view.SizeWidth - posX;
                }
                else
                {
                    TNLog.E(string.Format($"[Name : " + Name + "] parent or view is null"));
                }
            }

            return ret;
        }

        private bool OnReminderTimer(object obj, Timer.TickEventArgs e)
        {
            PlayRemindAni(curFocusItem);
            // Returning false stops this timer after one tick, so the reminder plays once. The
            // loop timer below returns true and keeps ticking.
            return false;
        }

        private void OnScrollAniFinished(object source, EventArgs e)
        {
            TNLog.I(string.Format($"[Name : {Name}] X = {itemGroupRect.X} , Y = {itemGroupRect.Y}, W = {itemGroupRect.W}, H = {itemGroupRect.H}"));
        }

        private void OnItemAniFinished(object source, EventArgs e)
        {
            TNLog.I(string.Format("[Name : " + Name + "] item ani finished."));
            itemAni.Clear();
        }

        private void OnBounceAniFinished(object source, EventArgs e)
        {
            // The remind timer is rearmed only while the list has real or fake focus, so reminders
            // stop once focus has left.
            if (HasFocused())
            {
                ResetRemindTimer();
            }
            bounceAni.Clear();
        }

        private bool OnLoopReminderTimer(object obj, Timer.TickEventArgs e)
        {
            PlayRemindAni(curFocusItem);
            return true;
        }

        private void OnRemindAniFinished(object source, EventArgs e)
        {
            remindAni.Clear();

            // While the list stays in the Focused state, each finished reminder starts the loop
            // timer again, so the reminder repeats.
            if (CurrentState == States.Focused)
            {
                loopRemindTimer.Start();
            }
        }

        private void OnLeadFloatingAniFinished(object source, EventArgs e)
        {
            TNLog.I(string.Format("[Name : " + Name + "] Lead floating animation finished"));

            // The lead floating motion hands over to the looping floating animation only while the
            // view has real focus. Fake focus does not count here, unlike HasFocused.
            if (HasFocus())
            {
                if (floatingAni != null)
                {
                    floatingAni.Play();
                    TNLog.I(string.Format("[Name : " + Name + "] ==============="));
                }
            }
            leadFloatingAni.Clear();
        }

        private void OnFloatingAniFinished(object source, EventArgs e)
        {
            floatingAni.Clear();
        }

        private void OnScrollBarOpacityAniFinished(object source, EventArgs e)
        {
            scrollBarOpacityAni.Clear();
        }

        private void OnJumpFocusAniFinished(object source, EventArgs e)
        {
            TNLog.I(string.Format($"[Name : " + Name + "] Move focus to opacity animation finished."));
            jumpFocusAni.Clear();

            // Check whether HasFocused
            if (HasFocused())
            {
                ScaleItem(curFocusGroupIndex, curFocusItemIndex, true, isAnimationEnable);
                MoveRightItems(curFocusGroupIndex, curFocusItemIndex, GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex), isAnimationEnable);
            }
            else
            {
                jumpToItem = null;
            }
        }

        private void OnAppearAnimationFinished(object source, EventArgs e)
        {
            TNLog.I(string.Format($"[Name : {Name}] appear animation finished {isAppearAnimationPlayed}."));
            // The AppearFinished event is sent at most once for each appear animation that was
            // flagged as played, because the flag is cleared right away.
            if (isAppearAnimationPlayed)
            {
                SendListEvent(ListEventType.AppearFinished);
                isAppearAnimationPlayed = false;
            }
            appearAnimation?.Clear();
            if (ambientAppearAnimation != null)
            {
                ambientAppearAnimation.Clear();
            }
        }

        private void OnCancelMovingAniFinished(object source, EventArgs e)
        {
            cancelMovingAni.Clear();
            SendListEvent(ListEventType.MoveModeCanceled, curFocusGroupIndex, curFocusItemIndex);
        }

        private void OnDeleteAnimationFinished(object source, EventArgs e)
        {
            // A Load change for the current group is made up and passed to OnDataChange, so the
            // list reloads that group's data after the fake deletion. Only param[0] (group) and
            // param[3] are filled in.
            LinearBridge.DataChangeEventArgs args = new LinearBridge.DataChangeEventArgs();
            args.param[0] = curFocusGroupIndex;
            args.param[3] = 0;
            args.ChangeType = LinearBridge.DataChangeEventType.Load;
            OnDataChange(this, args);  // just virtual event, event data must use only param[0], param[3].
            deleteAnimation.Clear();

            // The temporary view that shrank away is taken off its parent and handed back to the
            // bridge under the view type it was loaded with.
            if (deleteAniView != null)
            {
                Container parent = deleteAniView.GetParent();
                if (parent != null)
                {
                    parent.Remove(deleteAniView);
                }
                itemBridge?.UnloadItemByViewType(deleteViewType, deleteAniView);
            }
            deleteAniView = null;
        }

        private void OnToHomeAnimationFinished(object source, EventArgs e)
        {
        }

        private void OnParallaxAnimationFinished(object source, EventArgs e)
        {
            TNLog.I(string.Format($"[Name : {Name}], parallax animation {animationType} finished"));
            // After a disappear motion, an item that has lost focus goes back to normal scale and
            // the gap to its right closes. AppearFinished is then sent with 2, or with 1 after an
            // appear motion.
            if (animationType == ParallaxMotionType.Disappear)
            {
                if (!HasFocused())
                {
                    ScaleItem(curFocusGroupIndex, curFocusItemIndex, false, false);
                    MoveRightItems(curFocusGroupIndex, curFocusItemIndex, 0.0f);
                }

                SendListEvent(ListEventType.AppearFinished, 2);
            }
            else
            {
                SendListEvent(ListEventType.AppearFinished, 1);
            }

        }        

        private bool IsGroupDividerRight(int groupIndex)
        {
            // Compares the bridge's answer for this group with Right. Any other divider position
            // returns false.
            return itemBridge.GetGroupDividerPosition(groupIndex) == LinearBridge.GroupDividerPosition.Right;
        }

        private void CreateItemAnimation(Item item)
        {
            if (item == null)
                return;

            // Animations are taken from the shared pool first and created only when the pool is
            // empty. For example, with two pooled animations, scale-up and scale-down are reused
            // and the X animation is new.
            if (animationQueue.Count != 0)
            {
                item.scaleUpAni = animationQueue.Dequeue();
            }
            else
            {
                item.scaleUpAni = new Animation(focusInDuration);
            }
            // Duration and curve are set again each time, because a pooled animation may still
            // carry settings from its last owner.
            item.scaleUpAni.Duration = focusInDuration;
            item.scaleUpAni.DefaultAlphaFunction = focusInAlphaFunction;
            // The handlers added here are removed again in DeleteItemAnimation before the
            // animations go back to the pool. Otherwise a reused animation would also call an
            // earlier item's handler.
            item.scaleUpAni.Finished += item.scaleUpHandler;

            if (animationQueue.Count != 0)
            {
                item.scaleDnAni = animationQueue.Dequeue();
            }
            else
            {
                item.scaleDnAni = new Animation(focusOutDuration);
            }
            item.scaleDnAni.Duration = focusOutDuration;
            item.scaleDnAni.DefaultAlphaFunction = focusOutAlphaFunction;
            item.scaleDnAni.Finished += item.scaleDnHandler;

            if (animationQueue.Count != 0)
            {
                item.itemPosXAni = animationQueue.Dequeue();
            }
            else
            {
                item.itemPosXAni = new Animation(BASIC_DURATION);
            }
            item.itemPosXAni.Duration = BASIC_DURATION;
            item.itemPosXAni.DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);
            item.itemPosXAni.Finished += item.itemPosXHandler;
        }

        private void DeleteItemAnimation(Item item)
        {
            if (item == null)
                return;

            // Each animation is detached from its handler, stopped, cleared of targets and
            // returned to the pool, and the item's reference is set to null so the item can't
            // drive a pooled animation.
            if (item.itemPosXAni != null)
            {
                if (item.itemPosXHandler != null)
                {
                    item.itemPosXAni.Finished -= item.itemPosXHandler;
                }
                // StopFinal leaves the position at its end value. The scale-up animation below is
                // stopped with Cancel instead.
                item.itemPosXAni.Stop(Animation.EndActions.StopFinal);
                item.itemPosXAni.Clear();
                animationQueue.Enqueue(item.itemPosXAni);
                item.itemPosXAni = null;
            }

            if (item.scaleUpAni != null)
            {
                if (item.scaleUpHandler != null)
                {
                    item.scaleUpAni.Finished -= item.scaleUpHandler;
                }
                item.scaleUpAni.Stop(Animation.EndActions.Cancel);
                item.scaleUpAni.Clear();
                animationQueue.Enqueue(item.scaleUpAni);
                item.scaleUpAni = null;
            }

            if (item.scaleDnAni != null)
            {
                if (item.scaleDnHandler != null)
                {
                    item.scaleDnAni.Finished -= item.scaleDnHandler;
                }
                item.scaleDnAni.Stop(Animation.EndActions.StopFinal);
                item.scaleDnAni.Clear();
                animationQueue.Enqueue(item.scaleDnAni);
                item.scaleDnAni = null;
            }
        }

        private void PlayPressFeedbackAni()
        {
            // Press feedback runs only when it is enabled, the list is not in move mode, and the
            // focused item has a view and a valid index.
            if (StatePressFeedbackEnable && !StateMoveEnable && curFocusItem != null && curFocusItem.itemView != null && IsItemIndexValid(curFocusItem.groupIndex, curFocusItem.index))
            {
                // The reminder and the item's own scale animations are stopped first, because they
                // animate the same Scale property.
                StopRemindAni();
                curFocusItem.StopScaleAni();

                // A press that comes while the feedback is still playing is ignored, so the pulse
                // is not restarted halfway.
                if (pressFeedbackAni.State != AnimationPlayer.States.Playing)
                {
                    pressFeedbackAni.Clear();
                    // The item first reaches its select scale during 0–167, then returns to its
                    // focus scale during 168–584.
                    pressFeedbackAni.AnimateTo(curFocusItem.itemView, "Scale", GetSelectScale(curFocusItem.groupIndex, curFocusItem.index), 0, 167);
                    pressFeedbackAni.AnimateTo(curFocusItem.itemView, "Scale", GetFocusScale(curFocusItem.groupIndex, curFocusItem.index), 168, 584);
                    pressFeedbackAni.Play();
                }
            }
        }

        private void StopPressFeedbackAni()
        {
            // Only a running feedback is cancelled, leaving the scale as it was when stopped.
            if (pressFeedbackAni.State == AnimationPlayer.States.Playing)
            {
                pressFeedbackAni.Stop(AnimationPlayer.EndActions.Cancel);
                pressFeedbackAni.Clear();
            }
        }
        /// <summary>
        /// Get Next item index for key input.
        /// if direction is set to Direction.Right and RTL layout, get left item.
        /// and vice versa.
        /// </summary>
        /// <param name="direction">Direction to move</param>
        /// <param name="number">Item distance to move</param>
        /// <param name="destGroupIndex">Group index after move</param>
        /// <param name="destItemIndex">Item index after move</param>
        private void GetNextItemIndex(Direction direction, int number, out int destGroupIndex, out int destItemIndex)
        {
            destGroupIndex = curFocusGroupIndex;
            destItemIndex = curFocusItemIndex;

            // In RTL, Left and Right are swapped, so each key moves toward the item that is on
            // that side of the screen. Any direction other than Left after the swap walks forward
            // through the indices.
            if (IsRTL)
            {
                if (Direction.Left == direction)
                {
                    direction = Direction.Right;
                }
                else if (Direction.Right == direction)
                {
                    direction = Direction.Left;
                }
            }

            // Counting starts at the current item, where number is still whole, and crosses group
            // boundaries. Right from (0,3) with 5 items in group 0 and number 3 visits (0,3),
            // (0,4) and (1,0), then stops at (1,1). If the list ends first, the destination stays
            // at the current focus.
            if (direction == Direction.Left)
            {
                for (int groupIndex = curFocusGroupIndex; groupIndex >= 0; groupIndex--)
                {
                    int startItemIndex = (groupIndex == curFocusGroupIndex ? curFocusItemIndex : (GetItemCount(groupIndex) - 1));
                    for (int itemIndex = startItemIndex; itemIndex >= 0; itemIndex--)
                    {
                        if (number == 0)
                        {
                            destGroupIndex = groupIndex;
                            destItemIndex = itemIndex;

                            return;
                        }
                        number--;
                    }
                }
            }
            else
            {
                for (int groupIndex = curFocusGroupIndex; groupIndex <= GetGroupCount() - 1; groupIndex++)
                {
                    int startItemIndex = (groupIndex == curFocusGroupIndex ? curFocusItemIndex : 0);
                    for (int itemIndex = startItemIndex; itemIndex < GetItemCount(groupIndex); itemIndex++)
                    {
                        if (number == 0)
                        {
                            destGroupIndex = groupIndex;
                            destItemIndex = itemIndex;

                            return;
                        }

                        number--;
                    }
                }
            }
            TNLog.D(string.Format($"[Name : {Name}] item ani finished {destGroupIndex}, {destItemIndex}"));
        }

        private void GetNthItemIndex(int number, out int destGroupIndex, out int destItemIndex)
        {
            int curNth = 1;
            destGroupIndex = curFocusGroupIndex;
            destItemIndex = curFocusItemIndex;

            // The visible window is the scroll area's size placed at the negated item group
            // offset, so only items currently in view are counted.
            Range range = GetNextLoadedRange(new Rect(-itemGroupRect.X, -itemGroupRect.Y, scrollArea.SizeWidth, scrollArea.SizeHeight));
            TNLog.I(string.Format($"[Name : {Name}] item ani finished {range.startGroupIndex}, {range.startItemIndex}, {range.endGroupIndex}, {range.endItemIndex}"));

            for (int groupIndex = range.startGroupIndex; groupIndex <= range.endGroupIndex; groupIndex++)
            {
                Group group = GetGroup(groupIndex);
                int startItemIndex = (groupIndex == range.startGroupIndex ? range.startItemIndex : 0);
                int endItemIndex = (groupIndex == range.endGroupIndex ? range.endItemIndex : (GetItemCount(groupIndex) - 1));
                for (int itemIndex = startItemIndex; itemIndex <= endItemIndex; itemIndex++)
                {
                    // Counting is 1-based from the first visible item: number 1 picks that item. A
                    // number below 1 or beyond the visible count leaves focus where it is.
                    if (curNth == number)
                    {
                        destGroupIndex = groupIndex;
                        destItemIndex = itemIndex;

                        return;
                    }
                    curNth++;
                }
            }
        }

        private bool HasFocused()
        {
            // Fake focus counts as focus here, so animations behave as if the list were focused
            // even when it does not hold real focus.
            return hasFakeFocus || HasFocus();
        }

        private void PlayTitleAnimation(int groupIndex, bool bFocused)
        {
            Group group = GetGroup(groupIndex);
            if (group != null && group.Title != null)
            {
                // In opacity mode the title fades out when its group gains focus and back in when
                // it loses focus. Any running fade is stopped before the shared animation is
                // refilled.
                if (titleAnimationType == TitleAnimationType.Opacity)
                {
                    if (group.titleFocusAni.State == Animation.States.Playing)
                    {
                        group.titleFocusAni.Stop();
                    }

                    group.titleFocusAni.Duration = BASIC_DURATION;
                    group.titleFocusAni.Clear();
                    group.titleFocusAni.AnimateTo(group.Title, "Opacity", bFocused ? 0.0f : 1.0f, new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2));
                }
                else
                {
                    // Otherwise the title moves up by half the enlarged height of the group's
                    // first item: a height of 60 gives PositionY -30. The same duration is used
                    // both ways, but the curve depends on the direction.
                    float titleTranslate = GetEnlargeSize(groupIndex, 0).Height / 2;

                    group.titleFocusAni.Duration = focusOutDuration;
                    group.titleFocusAni.Clear();
                    group.titleFocusAni.AnimateTo(group.Title, "PositionY", bFocused ? -titleTranslate : 0.0f, bFocused ? focusInAlphaFunction : focusOutAlphaFunction);
                }

                group.titleFocusAni.Play();
            }
        }

        private int GetCount()
        {
            int count = 0;
            foreach (Group group in groupList)
            {
                // The total is the sum of item counts over every group in groupList.
                count += GetItemCount(group.index);
            }
            return count;
        }

        private int GetIndexOfItem(int groupIndex, int itemIndex)
        {
            if (groupIndex == 0)
            {
                return itemIndex;
            }

            // The flat index is the item index plus the item counts of all earlier groups. With
            // counts 4 and 6, item 1 of group 2 gives 1+4+6 = 11.
            int index = itemIndex;
            for (int i = 0;i < groupIndex;i++)
            {
                index += GetItemCount(i);
            }
            return index;
        }


        private void StopFloatingAni()
        {
            TNLog.I(string.Format("[Name : " + Name + "]++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++"));
            if (leadFloatingAni != null)
            {
                // A cancelled floating motion leaves the remind view partway through its bob. Its
                // Y is put back to remindViewPosY on the bridge's remind view, or on the item view
                // when the bridge returns null.
                if (leadFloatingAni.State == AnimationPlayer.States.Playing)
                {
                    leadFloatingAni.Stop(AnimationPlayer.EndActions.Cancel);
                    leadFloatingAni.Clear();

                    Item item = GetItem(curFocusGroupIndex, curFocusItemIndex);
                    if (item != null && item.itemView != null)
                    {
                        View remindView = itemBridge.GetRemindView(curFocusGroupIndex, curFocusItemIndex, item.itemView);
                        remindView = remindView ?? item.itemView;
                        remindView.PositionY = remindViewPosY;
                        TNLog.I(string.Format($"[Name : {Name}]remindView : {remindView.PositionY} "));
                    }
                }
            }

            // The looping floating animation is undone in the same way. It is cleared only after
            // the position has been restored.
            if (floatingAni != null)
            {
                if (floatingAni.State == AnimationPlayer.States.Playing)
                {
                    floatingAni.Stop(AnimationPlayer.EndActions.Cancel);
                    Item item = GetItem(curFocusGroupIndex, curFocusItemIndex);
                    if (item != null && item.itemView != null)
                    {
                        View remindView = itemBridge.GetRemindView(curFocusGroupIndex, curFocusItemIndex, item.itemView);
                        remindView = remindView ?? item.itemView;
                        remindView.PositionY = remindViewPosY;
                        TNLog.I(string.Format($"[Name : {Name}]remindView : {remindView.PositionY} "));
                    }
                    floatingAni.Clear();
                }
            }
        }

        /// <summary>
        /// Virtual delete animation.
        /// No duel about deleting item is delete from source.
        /// This Animation is making virtual delete like actually delete.
        /// Make quiver all the item after delete item.
        /// Focused item is anchor of Animation.
        /// </summary>
        private void PlayDeleteAnimation(int bridgeFocusItemIndex)
        {
            TNLog.I(string.Format("[Name : " + Name + "]Play delete item animation."));
            // A delete animation that is still running jumps to its end state before new targets
            // are added.
            StopDeleteAni();

            if (deleteAniView != null)
            {
                // After DELETE_LEAD, the deleted view shrinks to zero scale and fades out. The
                // fade uses the basic duration.
                deleteAnimation.AnimateTo(deleteAniView, "Scale", new Vector3(0.0f, 0.0f, 0.0f), DELETE_LEAD, DELETE_LEAD + DELETE_DURATION, AnimationCurve.Out);
                deleteAnimation.AnimateTo(deleteAniView, "Opacity", 0.0f, DELETE_LEAD, DELETE_LEAD + BASIC_DURATION, AnimationCurve.Basic);

                Item item = GetItem(curFocusGroupIndex, curFocusItemIndex);
                float moveOffset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);

                if (item != null && item.itemView != null)
                {
                    // The focused item springs back to its focus scale only when the list has
                    // focus.
                    if (HasFocused())
                    {
                        // The focused item springs back to its focus scale, and the bridge is told
                        // it has focus again, both by its index in the bridge's data.
                        deleteAnimation.AnimateTo(item.itemView, "Scale", GetFocusScale(curFocusGroupIndex, bridgeFocusItemIndex), DELETE_INTERVAL, DELETE_INTERVAL + DELETE_DURATION, AnimationCurve.Elastic);
                        itemBridge.FocusChange(curFocusGroupIndex, bridgeFocusItemIndex, item.itemView, true);
                    }
                }

                Range range = GetNextLoadedRange(new Rect(-itemGroupRect.X, -itemGroupRect.Y, scrollArea.SizeWidth, scrollArea.SizeHeight));
                int nowAnim = 1;
                // Items from the one after the deleted item onward slide into place. Each slide
                // starts DELETE_DELAY later than the one before: the first at DELETE_INTERVAL +
                // DELETE_DELAY, the second at DELETE_INTERVAL + 2×DELETE_DELAY, and so on.
                for (int groupIndex = deleteNextGroupIndex; groupIndex < GetGroupCount(); groupIndex++)
                {
                    int startItemIndex = groupIndex == deleteNextGroupIndex ? deleteNextItemIndex : 0;
                    for (int itemIndex = startItemIndex; itemIndex < GetItemCount(groupIndex); itemIndex++)
                    {
                        Item ani_item = GetItem(groupIndex, itemIndex);
                        if (ani_item != null && ani_item.itemView != null)
                        {
                            // In the last visible group, items past the visible end are skipped.
                            // Items without a view are skipped too and do not take up a delay
                            // slot.
                            if (groupIndex == range.endGroupIndex && itemIndex > range.endItemIndex)
                                continue;

                            // All item is not move. 
                            // focused item is current focused item position / 2 then focused item is same position as current position. and focused item is not move delete aniamtion during all animation push back.
                            // item is greater focused item, then move focused item position and jump for focused item.
                            // item is less focused item, is not move.
                            float itemOffset = 0.0f;
                            // The focused item moves by half the focus offset and items after it
                            // by the full offset. Items before it get no offset and go back to
                            // their plain rect X.
                            if (groupIndex == curFocusGroupIndex && itemIndex == curFocusItemIndex)
                            {
                                itemOffset = moveOffset / 2;
                            }
                            else
                            {
                                if (groupIndex > curFocusGroupIndex || (groupIndex == curFocusGroupIndex && itemIndex > curFocusItemIndex))
                                {
                                    itemOffset = moveOffset;
                                }
                            }

                            // Any running item animation is first brought to its final values, so
                            // it does not fight the slide over PositionX.
                            ani_item.StopAllAni(Animation.EndActions.StopFinal);
                            // The target X is converted for RTL, which also resets the item's
                            // ParentOrigin to match the direction.
                            float posX = GetElementPositionX(ani_item.itemView, ani_item.rect.X + itemOffset);
                            deleteAnimation.AnimateTo(ani_item.itemView, "PositionX", posX, DELETE_INTERVAL + DELETE_DELAY * nowAnim, DELETE_INTERVAL + DELETE_DELAY * nowAnim + DELETE_DURATION, AnimationCurve.Basic);

                            nowAnim++;
                        }
                    }
                }

                deleteAnimation.Play();
            }
        }

        /// <summary>
        ///  Stop all delete animtaion and view is set a final items position.
        /// </summary>
        private void StopDeleteAni()
        {
            TNLog.I(string.Format("[Name : " + Name + "]Stop delete item animation."));
            if (deleteAnimation != null)
            {
                if (deleteAnimation.State == AnimationPlayer.States.Playing)
                {
                    deleteAnimation.Stop(AnimationPlayer.EndActions.StopFinal);
                }
            }
        }

        private void PlayToHomeAni()
        {

            // The shared player is stopped at its end values and emptied before being refilled, so
            // targets from an earlier run do not stay in it.
            if (toHomeAnimation.State == AnimationPlayer.States.Playing)
            {
                toHomeAnimation.Stop(AnimationPlayer.EndActions.StopFinal);
            }
            toHomeAnimation.Clear();

            Item item = GetItem(curFocusGroupIndex, curFocusItemIndex);
            if (item != null && item.itemView != null)
            {
                // After TOHOME_DELAY, the focused item scales back to its focus scale.
                toHomeAnimation.AnimateTo(item.itemView, "Scale", GetFocusScale(curFocusGroupIndex, curFocusItemIndex), TOHOME_DELAY, TOHOME_DELAY + TOHOME_DURATION, AnimationCurve.AppearS);
            }

            float moveOffset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
            // Items right of focus are pushed by the focus offset and items on the left get a zero
            // offset, with the last argument true in both calls.
            MoveRightItems(curFocusGroupIndex, curFocusItemIndex, moveOffset, true);
            MoveLeftItems(curFocusGroupIndex, curFocusItemIndex, 0.0f, true);
            toHomeAnimation.Play();
        }
        private void StopToHomeAni()
        {
            TNLog.I(string.Format("[Name : " + Name + "]Stop to home animation."));
            if (toHomeAnimation != null)
            {
                // Stopping with StopFinal leaves the focused item at its end scale.
                if (toHomeAnimation.State == AnimationPlayer.States.Playing)
                {
                    toHomeAnimation.Stop(AnimationPlayer.EndActions.StopFinal);
                }
            }

        }

        /// <summary>
        /// Whether the parallax motion is playing or not.
        /// </summary>
        /// <param name="motionType">The type of parallax motion</param>
        /// <return>True if parallax animation is playing.</return>
        private bool IsParallaxMotionPlaying(ParallaxMotionType motionType)
        {
            bool ret = false;
            // appear or disappear
            if (motionType == ParallaxMotionType.Appear)
            {
                if (animationType == ParallaxMotionType.Appear && parallaxAnimation.State == AnimationPlayer.States.Playing)
                {
                    ret = true;
                }
            }
            else
            {
                if (animationType == ParallaxMotionType.Disappear && parallaxAnimation.State == AnimationPlayer.States.Playing)
                {
                    ret = true;
                }
            }

            return ret;
        }

    }
}
