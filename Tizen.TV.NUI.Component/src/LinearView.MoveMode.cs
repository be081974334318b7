/*
 * Runs the move mode of a horizontal list of grouped items, plus inserting items and shifting
 * items when the focus changes. Entering move mode sets the state to Moving, starts a floating
 * animation on the focused item's view and builds a moving indicator with two arrows inside the
 * item group. While in that mode, focus changes inside one group swap the item and its bridge data
 * instead of scaling. Leaving the mode tears the indicator down and repositions the items. Shared
 * fields such as curFocusGroupIndex, curFocusItemIndex, itemGroupRect, loadedItemSet and the
 * animation objects tie these methods to the rest of the class.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.System;
using BasicAnimation = Tizen.TV.NUI.AnimationPlayer;
using SysConfig = Tizen.TV.System.Config;

namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        /// <summary>
        /// Moves the focus straight to the given item and enters move mode with a longer lead,
        /// scrolling the item group first if the target lies outside the visible span.
        /// </summary>
        private void EnableToHomeMoving(int groupIndex, int itemIndex)
        {
            Position newPosition;
            bool isFocusToLeft = IsFocusToLeft(curFocusGroupIndex, curFocusItemIndex, groupIndex, itemIndex);
            // newPosition is filled even when no scroll is needed, because UpdateLoadedItems below
            // reads it either way.
            bool isNeedScroll = IsNeedScroll(isFocusToLeft, groupIndex, itemIndex, out newPosition, true);

            if (isNeedScroll)
            {
                // The model X is set before the animation starts, so loaded-item checks and later
                // layout see the target position rather than the in-flight one.
                itemGroupRect.X = newPosition.X;
                if (scrollAni.State == BasicAnimation.States.Playing)
                {
                    // A running scroll is cancelled and cleared so its old target cannot fight the
                    // new AnimateTo.
                    scrollAni.Stop(BasicAnimation.EndActions.Cancel);
                }
                scrollAni.Clear();
                scrollAni.Duration = BASIC_DURATION;
                scrollAni.AnimateTo(itemGroup, "PositionX", GetViewPositionX(itemGroup, newPosition.X), AnimationCurve.Basic);
                scrollAni.Play();
            }

            UpdateLoadedItems(newPosition, false, false);
            ScaleItem(groupIndex, itemIndex, true, false, false);
            // The FocusGained handler is detached while focus is set here, so OnFocusGained does
            // not run for this programmatic focus, then it is reattached.
            this.FocusGained -= OnFocusGained;
            if(isFakeFocusEnable)
            {
                StateFakeFocusEnable = true;
            }else{
                FocusManager.Instance.SetCurrentFocusView(this);
            }
            this.FocusGained += OnFocusGained;
            currentState = States.Focused;
            SetCurFocusIndex(groupIndex, itemIndex);
            // The tag indices are kept equal to the new focus so later code sees no pending tagged
            // target.
            tagFocusGroupIndex = curFocusGroupIndex;
            tagFocusItemIndex = curFocusItemIndex;

            LinearView.Item item = GetItem(groupIndex, itemIndex);
            if (item != null && item.itemView != null)
            {
                // The item's view starts at zero width and height scale before PlayToHomeAni runs.
                item.itemView.Scale = new Vector3(0, 0, 1);
            }
            isMoveEnabled = true;
            // The delay is twice TOHOME_LEAD, so the floating and arrow animations start after the
            // to-home entry.
            ConfigMovingMode(TOHOME_LEAD * 2);
            UpdateMovingIndicator();
            PlayToHomeAni();
        }

        /// <summary>
        /// Inserts a new item model at itemIndex, in the slot of the item that currently holds that
        /// index, and pushes that item and all later ones right by one item width plus spacing.
        /// </summary>
        private void CommonInsert(int groupIndex, int itemIndex)
        {
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                return;
            }

            Group group = GetGroup(groupIndex);
            Size size = itemBridge.GetNormalSize(groupIndex, itemIndex);
            Item newItem = new Item();
            // std is the item now at itemIndex; the new item takes its X and Y so it lands exactly
            // in the vacated slot.
            Item std = group.GetItem(itemIndex);

            newItem.rect.X = std.rect.X;
            newItem.rect.Y = std.rect.Y;
            newItem.rect.H = size.Height;
            newItem.rect.W = size.Width;
            newItem.groupIndex = groupIndex;
            newItem.index = itemIndex;
            // The handler lambdas capture newItem, so they read its index and groupIndex at the
            // time they fire, after any later inserts have renumbered it.
            newItem.scaleUpHandler = (object source, EventArgs e) =>
            {
                // Only the item that a jump targeted clears jumpToItem, then either continues move
                // handling or restarts the remind timer.
                if (newItem == jumpToItem)
                {
                    jumpToItem = null;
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
                TNLog.I($"[Name : {this.Name}] " + "newItemIndex : " + newItem.index + " jumpToItem : " + jumpToItem);
                // While a jump is pending, the group is hidden, items are reloaded at the model
                // position, and the group then fades back in.
                if (jumpToItem != null)
                {
                    itemGroup.Opacity = 0;
                    UpdateLoadedItems(new Position(itemGroupRect.X, itemGroupRect.Y), false, false);
                    // If the view is off the model X by more than EPSINON it is snapped there and
                    // the fade uses the full jump duration; otherwise the fade takes a duration of
                    // 1.
                    if (Math.Abs(itemGroup.PositionX - itemGroupRect.X) > EPSINON)
                    {
                        itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
                        jumpFocusAni.Duration = jumpFocusAniDuration;
                    }
                    else
                    {
                        jumpFocusAni.Duration = 1;
                    }
                    jumpFocusAni.AnimateTo(itemGroup, "Opacity", 1f);
                    jumpFocusAni.Play();
                }
                SendListEvent(ListEventType.ItemFocusOutEnd, newItem.groupIndex, newItem.index);
            };
            newItem.itemPosXHandler = (object source, EventArgs e) =>
            {
                // Restores the basic duration and curve, which HandleFocusChange may have replaced
                // with focus-in or focus-out settings.
                if (newItem.itemPosXAni != null)
                {
                    newItem.itemPosXAni.Duration = BASIC_DURATION;
                    newItem.itemPosXAni.DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);
                }
            };
            // Group 0 uses its own spacing when a fixed area exists; for example, a width of 300
            // with an itemSpace of 20 gives an eleOffset of 320.
            int offsetAdjustment = (hasFixArea && groupIndex == 0) ? fixAreaItemSpace : itemSpace;
            float eleOffset = size.Width + offsetAdjustment;

            // handle focus move
            if (groupIndex == curFocusGroupIndex)
            {
                // Inserting at or before the focused item pushes it one slot right; with the focus
                // at 3 and an insert at 2, the focus becomes 4, while an insert at 5 leaves it
                // unchanged.
                if (itemIndex <= curFocusItemIndex)
                {
                    curFocusItemIndex += 1;
                    tagFocusItemIndex = curFocusItemIndex;
                }
            }

            // handle item
            for (int i = itemIndex; i < group.ItemCount; ++i)
            {
                // Renumbering and shifting run before InsertItem, so the new item, which is not
                // yet in the group, is not shifted itself.
                Item item = group.GetItem(i);
                item.index += 1;
                item.rect.X += eleOffset;
                if (item.itemView != null)
                {
                    // Voice navigation indices follow the new positions; views that are not
                    // Control keep theirs.
                    if (item.itemView is Control control)
                    {
                        // add voice index
                        control.VoiceIndex.IndexOfYAxis += 1;
                    }
                }
            }

            // handle group
            group.rect.W += eleOffset;
            // Later groups move by the same amount, so their positions stay consistent with the
            // widened group.
            ShiftRightGroups(groupIndex, eleOffset);

            group.InsertItem(itemIndex, newItem);
        }

        /// <summary>
        /// Re-places every loaded item, title and divider relative to the current focus, optionally
        /// animated; items absent from loadedItemSet are skipped.
        /// </summary>
        private void AdjustElementsPosition(bool bAni)
        {
            TNLog.I($"[Name : {this.Name}] " + "Adjust elements position explicitly.");
            // One offset, taken from the focused item, is used for every shifted element in this
            // pass.
            float offset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
            for (int groupIndex = 0; groupIndex < groupList.Count; ++groupIndex)
            {
                Group group = GetGroup(groupIndex);
                for (int itemIndex = 0; itemIndex <= group.LastItemIndex; ++itemIndex)
                {
                    Item item = GetItem(groupIndex, itemIndex);
                    if (item == null || !loadedItemSet.Contains(item))
                    {
                        continue;
                    }
                    // IsFocusToLeft is called with the item first and the focus second; the items
                    // it matches take the full offset.
                    if (IsFocusToLeft(groupIndex, itemIndex, curFocusGroupIndex, curFocusItemIndex))
                    {
                        //left side to focus item
                        item.ResetItemPosition(offset, bAni, IsRTL);
                    }
                    else if ((groupIndex == curFocusGroupIndex) && (itemIndex == curFocusItemIndex))
                    {
                        // In the fixed-area group 0 with left-to-right layout, the focused item
                        // stays in place and only its divider moves by the offset.
                        if (hasFixArea && curFocusGroupIndex == 0 && !IsRTL)
                        {
                            item.ResetItemPosition(0, bAni, IsRTL);
                            item.ResetDividerPosition(offset, bAni, IsRTL);
                        }
                        else
                        {
                            item.ResetFocusItemPosition(offset, bAni, IsRTL, !itemBridge.IsNeedScale(item.groupIndex, item.index));
                        }
                    }
                    else
                    {
                        //right side to focus item
                        item.ResetItemPosition(0, bAni, IsRTL);
                    }
                }

                //handle group
                if (groupIndex < curFocusGroupIndex)
                {
                    group.ResetTitlePosition(0, bAni, IsRTL);
                    group.ResetDividerPosition(0, bAni, IsRTL);
                }
                else if (groupIndex == curFocusGroupIndex)
                {
                    group.ResetTitlePosition(0, bAni, IsRTL);
                    group.ResetDividerPosition(offset, bAni, IsRTL);
                }
                else
                {
                    group.ResetTitlePosition(offset, bAni, IsRTL);
                    group.ResetDividerPosition(offset, bAni, IsRTL);
                }
            }

            // update moving indicator's position
            if (CurrentState == States.Moving)
            {
                if (movingIndicator != null && curFocusItem != null)
                {
                    // In move mode the indicator follows the focused item's model X through
                    // itemAni.
                    float indicatorPosX = GetViewPositionX(movingIndicator, curFocusItem.rect.X);
                    itemAni.AnimateTo(movingIndicator, "PositionX", indicatorPosX, null);
                    itemAni.Play();
                }
            }
        }

        /// <summary>
        /// Widens a group by offset, moves its divider to the new right edge, and shifts all later
        /// groups by the same amount; a null group does nothing.
        /// </summary>
        private void AdjustGroupLayout(Group targetGroup, float offset)
        {
            if (targetGroup == null)
            {
                return;
            }
            targetGroup.rect.W += offset;
            if (targetGroup.divider != null)
            {
                float posX = targetGroup.rect.X + targetGroup.rect.W;
                targetGroup.divider.PositionX = GetElementPositionX(targetGroup.divider, posX);
            }
            ShiftRightGroups(targetGroup.index, offset);
        }

        /// <summary>
        /// Places the focused item and pushes the rest of its group and every later group by
        /// offset.
        /// </summary>
        private void MoveRightItems(int groupIndex, int itemIndex, float offset, bool bNeedAni = true, bool bCheckOffset = false)
        {
            TNLog.I(string.Format($"[Name : {this.Name}] groupIndex = {groupIndex} itemIndex = {itemIndex}  offset : {offset} bNeedAni : {bNeedAni}"));
            Group group = GetGroup(groupIndex);
            if (group != null)
            {
                Item item = group.GetItem(itemIndex);
                // In right-to-left layout, or when the item scales, the whole focused item is
                // shifted; otherwise the item stays at 0 and only its divider moves.
                if (IsRTL || itemBridge.IsNeedScale(groupIndex, itemIndex))
                {
                    // In the RTL state, all items will be affected.
                    item?.ResetFocusItemPosition(offset, bNeedAni, IsRTL, !itemBridge.IsNeedScale(groupIndex, itemIndex));
                }
                else
                {
                    item?.ResetItemPosition(0, bNeedAni, IsRTL, bCheckOffset);
                    item?.ResetDividerPosition(offset, bNeedAni, IsRTL);
                }
                group?.ResetItemsPosition(offset, bNeedAni, itemIndex, IsRTL, bCheckOffset);
                group?.ResetDividerPosition(offset, bNeedAni, IsRTL, bCheckOffset);
                group?.ResetTitlePosition(0, bNeedAni, IsRTL);
            }

            for (int i = groupIndex + 1; i < groupList.Count; ++i)
            {
                Group followingGroup = GetGroup(i);
                followingGroup?.ResetItemsPosition(offset, bNeedAni, -1, IsRTL, bCheckOffset);
                followingGroup?.ResetDividerPosition(offset, bNeedAni, IsRTL, bCheckOffset);
                followingGroup?.ResetTitlePosition(offset, bNeedAni, IsRTL);
            }
        }

        /// <summary>
        /// Moves the items before itemIndex in the same group, and all earlier groups, by offset;
        /// HandleFocusChange passes 0 to return them to rest.
        /// </summary>
        private void MoveLeftItems(int groupIndex, int itemIndex, float offset, bool bNeedAni = true, bool bCheckOffset = false)
        {
            TNLog.I(string.Format($"[Name : {this.Name}] groupIndex = {groupIndex} itemIndex = {itemIndex} offset : {offset} bNeedAni : {bNeedAni}"));
            Group group = GetGroup(groupIndex);
            if (group != null)
            {
                for (int i = 0; i < itemIndex; ++i)
                {
                    Item item = group.GetItem(i);
                    if (item != null)
                    {
                        item.ResetItemPosition(offset, bNeedAni, IsRTL, bCheckOffset);
                    }
                }
            }

            for (int i = 0; i < groupIndex; ++i)
            {
                Group followingGroup = GetGroup(i);
                followingGroup?.ResetItemsPosition(offset, bNeedAni, -1, IsRTL, bCheckOffset);
                followingGroup?.ResetDividerPosition(offset, bNeedAni, IsRTL, bCheckOffset);
                followingGroup?.ResetTitlePosition(offset, bNeedAni, IsRTL);
            }
        }

        /// <summary>
        /// Moves the focus from one item to another, either reordering in move mode or running the
        /// focus-out and focus-in animations, then reflows positions.
        /// </summary>
        private void HandleFocusChange(int fromGroupIndex, int fromItemIndex, int toGroupIndex, int toItemIndex)
        {
            TNLog.I(string.Format($"[Name : {this.Name}] fromGroupIndex = {fromGroupIndex} fromItemIndex = {fromItemIndex}  toGroupIndex = {toGroupIndex} toItemIndex = {toItemIndex}"));
            jumpToItem = null;    //可能存在悬空问题，删除该item
            Group toGroup = GetGroup(toGroupIndex);
            // from indices may point at no item, so fromItem is null-checked everywhere; a missing
            // target item ends the call after bounce animations stop.
            Item toItem = GetItem(toGroupIndex, toItemIndex);
            Group fromGroup = GetGroup(fromGroupIndex);
            Item fromItem = GetItem(fromGroupIndex, fromItemIndex);

            StopBounceAni();
            if (toItem == null)
            {
                return;
            }
            // handle move
            if (CurrentState == States.Moving && fromGroupIndex == toGroupIndex)
            {
                // The step distance is half the enlarged width plus MoveOffset; without animation
                // enabled, null is passed in place of itemAni.
                toGroup.MoveItem(fromItemIndex, toItemIndex, isAnimationEnable?itemAni:null,
                    GetEnlargeSize(toGroupIndex, toItemIndex).Width / 2 + MoveOffset, movingIndicator, IsRTL);
                itemBridge.SwapGroupData(fromGroupIndex, fromItemIndex, toItemIndex);

                SendListEvent(ListEventType.ItemMoved, fromGroupIndex, fromItemIndex, toItemIndex);
            }
            else
            {
                StopRemindAni();
                if (toItem.itemPosXAni != null)
                {
                    // The && binds first, so the basic curve is used when moving from group 0 into
                    // a later group, or when moving into group 0; for example from 0 to 1 or from
                    // 2 to 0, but not from 1 to 2.
                    if (hasFixArea && (fromGroupIndex < toGroupIndex && fromGroupIndex == 0 || toGroupIndex == 0))
                    {
                        toItem.itemPosXAni.Duration = BASIC_DURATION;
                        toItem.itemPosXAni.DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);
                    }
                    else
                    {
                        toItem.itemPosXAni.Duration = focusInDuration;
                        toItem.itemPosXAni.DefaultAlphaFunction = focusInAlphaFunction;
                    }
                }

                if (fromItem != null && fromItem.itemPosXAni != null)
                {
                    // The item left behind uses the basic curve only when the focus moves back
                    // into group 0 from a later group.
                    if (hasFixArea && (fromGroupIndex > toGroupIndex && toGroupIndex == 0))
                    {
                        fromItem.itemPosXAni.Duration = BASIC_DURATION;
                        fromItem.itemPosXAni.DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);
                    }
                    else
                    {
                        fromItem.itemPosXAni.Duration = focusOutDuration;
                        fromItem.itemPosXAni.DefaultAlphaFunction = focusOutAlphaFunction;
                    }
                }
            }

            float offset = GetPositionMoveOffset(toGroupIndex, toItemIndex);

            // handle other item's position
            if (!hasFixArea)
            {
                // With a fixed area, items before the focus are not reset here.
                MoveLeftItems(toGroupIndex, toItemIndex, 0, isAnimationEnable, true);
            }
            MoveRightItems(toGroupIndex, toItemIndex, offset, isAnimationEnable, true);
            bool isFocusToLeft = IsFocusToLeft(fromGroupIndex, fromItemIndex, toGroupIndex, toItemIndex);
            // When moving forward, the old item goes back to rest and every group from the old one
            // up to, but not including, the new one resets its title and divider.
            if (!isFocusToLeft)
            {
                if (CurrentState != States.Moving)
                {
                    fromItem?.ResetItemPosition(0, isAnimationEnable, IsRTL);
                }
                if (fromGroupIndex != toGroupIndex)
                {
                    for (int i = fromGroupIndex; i < toGroupIndex; ++i)
                    {
                        Group g = GetGroup(i);
                        g?.ResetDividerPosition(0, isAnimationEnable, IsRTL);
                        g?.ResetTitlePosition(0, isAnimationEnable, IsRTL);
                    }
                }
            }

            // The focus indices are updated only after the layout pass, which still needed the old
            // ones.
            SetCurFocusIndex(toGroupIndex, toItemIndex);
            SetScrollBar();

            // Move mode does not scale items: MoveItem and the shifts above have placed them.
            if (CurrentState != States.Moving)
            {
                // handle item scale
                ScaleItem(toGroupIndex, toItemIndex, true, isAnimationEnable);
                ScaleItem(fromGroupIndex, fromItemIndex, false, isAnimationEnable);
            }
            else
            {
                // In move mode the animations queued on itemAni by MoveItem and the shifts start
                // here.
                itemAni.Play();
            }

            ResetRemindTimer();
            // handle moving indicator
            UpdateMovingIndicator();
            // show scroll bar
            ShowScrollBar(true);
        }

        /// <summary>
        /// Packs up to four integer parameters and optional data into ListEventArgs; unused
        /// parameters stay 0.
        /// </summary>
        private void SendListEvent(ListEventType type, object data, int param0 = 0, int param1 = 0, int param2 = 0, int param3 = 0)
        {
            ListEventArgs args = new ListEventArgs()
            {
                EventType = type,
                EventData = data,
            };
            args.param[0] = param0;
            args.param[1] = param1;
            args.param[2] = param2;
            args.param[3] = param3;
            OnListEvent(args);
        }

        private void SendListEvent(ListEventType type, int param0 = 0, int param1 = 0, int param2 = 0, int param3 = 0)
        {
            SendListEvent(type, null, param0, param1, param2, param3);
        }

        /// <summary>
        /// Applies a change of isMoveEnabled: enabling from Focused enters move mode, and disabling
        /// leaves it.
        /// </summary>
        private void OnMoveStateChange()
        {
            TNLog.I(string.Format($"[Name : {this.Name}] CurrentState = {CurrentState}, isMoveEnabled = {isMoveEnabled}"));
            if (isMoveEnabled)
            {
                if (CurrentState == States.Focused)
                {
                    ConfigMovingMode();
                    float offset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
                    // After the state change, the items right of the focus are pushed out by the
                    // move offset.
                    MoveRightItems(curFocusGroupIndex, curFocusItemIndex, offset, isAnimationEnable);
                }
            }
            else
            {
                // The indicator is always removed when moving is disabled, whatever the state.
                RemoveMovingIndicator();
                if (CurrentState == States.Moving)
                {
                    StopFloatingAni();
                    CurrentState = States.Focused;
                    float offset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
                    MoveRightItems(curFocusGroupIndex, curFocusItemIndex, offset, isAnimationEnable);
                    ResetRemindTimer();
                    // MoveModeFinished is sent whether or not the view was in the Moving state.
                    SendListEvent(ListEventType.MoveModeFinished, curFocusGroupIndex, curFocusItemIndex);
                }
                else if(!isMoveEnabled)
                {
                    SendListEvent(ListEventType.MoveModeFinished, curFocusGroupIndex, curFocusItemIndex);
                }
            }
            UpdateMovingIndicator();
        }

        /// <summary>
        /// Switches to Moving, stops remind and delete effects, starts the floating animation and
        /// builds the indicator; curFocusItem must be non-null, since it is dereferenced without a
        /// check.
        /// </summary>
        private void ConfigMovingMode(int delay = 0)
        {
            CurrentState = States.Moving;
            StopRemindAni();
            StopRemindTimer();
            StopDeleteAni();
            ResetRightItemDuration(curFocusGroupIndex, curFocusItemIndex);

            // A bridge-supplied remind view floats around its own Y of 0; otherwise the item view
            // floats around the item's model Y.
            View remindView = itemBridge.GetRemindView(curFocusGroupIndex, curFocusItemIndex, curFocusItem.itemView);
            if (remindView != null)
            {
                remindViewPosY = 0;
            }
            else
            {
                remindViewPosY = curFocusItem.rect.Y;
            }

            TNLog.I(string.Format($"[Name : {this.Name}] remindViewPosY : {remindViewPosY}"));
            remindView = remindView ?? curFocusItem.itemView;

            SysConfig.SystemInfoPlatformTypeE type = (SysConfig.SystemInfoPlatformTypeE)SysConfig.system_info.GetInt(SysConfig.SystemInfoKeye.SystemInfoKeyPlatformTypeEntryPlusFullfn);
            TNLog.I(string.Format($"[Name : {this.Name}] type : {type}"));
            // The floating effect is skipped on the IntegratedTv platform type.
            if (remindView != null && type != SysConfig.SystemInfoPlatformTypeE.IntegratedTv)
            {
                // With a floatingAniDuration of 1000, time is 200: the lead goes to
                // +FloatingOffset over 200 after the delay, and the loop then goes down from 0 to
                // 400 and back up from 401 to 800.
                int time = this.floatingAniDuration / 5;
                StopFloatingAni();
                leadFloatingAni.Clear();
                leadFloatingAni.EndAction = BasicAnimation.EndActions.StopFinal;
                leadFloatingAni.AnimateTo(remindView, "PositionY", remindViewPosY + FloatingOffset, delay, delay + time);
                floatingAni.Clear();
                floatingAni.AnimateTo(remindView, "PositionY", remindViewPosY - FloatingOffset, 0, time * 2, AnimationCurve.Airy);
                floatingAni.AnimateTo(remindView, "PositionY", remindViewPosY + FloatingOffset, time * 2 + 1, time * 4, AnimationCurve.Airy);
                leadFloatingAni.Play();
            }

            CreateMovingIndicator(delay);

            // record item group's original x position
            originalItemGroupPosX = itemGroupRect.X;
            // record original focus item index
            originalGroupIndex = curFocusGroupIndex;
            originalItemIndex = curFocusItemIndex;
        }

        /// <summary>
        /// Builds the moving indicator as a child of itemGroup, covering the focused item plus the
        /// move offset, with a MoveOffset-wide container pinned to each edge holding a centred
        /// arrow.
        /// </summary>
        private void CreateMovingIndicator(int delay = 0)
        {
            Group group = GetGroup(curFocusGroupIndex);
            Item item = group.GetItem(curFocusItemIndex);
            float offset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);

            // main container
            movingIndicator = new View();
            itemGroup.Add(movingIndicator);
            movingIndicator.Size = new Size(item.rect.W + offset, item.rect.H, 0);
            float posX = GetViewPositionX(movingIndicator, item.rect.X);
            movingIndicator.Position = new Position(posX, item.rect.Y, 0f);

            // left container
            leftIndicator = new View();
            leftIndicator.Size = new Size(MoveOffset, item.rect.H, 0);
            leftIndicator.PositionUsesPivotPoint = true;
            leftIndicator.ParentOrigin = ParentOrigin.CenterLeft;
            leftIndicator.PivotPoint = PivotPoint.CenterLeft;
            leftIndicator.Position = new Position(0, 0, 0f);
            movingIndicator.Add(leftIndicator);

            // right container
            rightIndicator = new View();
            rightIndicator.Size = new Size(MoveOffset, item.rect.H, 0);
            rightIndicator.PositionUsesPivotPoint = true;
            rightIndicator.ParentOrigin = ParentOrigin.CenterRight;
            rightIndicator.PivotPoint = PivotPoint.CenterRight;
            rightIndicator.Position = new Position(0, 0, 0f);
            movingIndicator.Add(rightIndicator);

            // arrow in left component
            string url = (IsHighContrast && (highContrastLeftArrowURL != "")) ? highContrastLeftArrowURL : leftArrowURL;
            leftArrow = new ImageView(url);
            leftArrow.PositionUsesPivotPoint = true;
            leftArrow.ParentOrigin = ParentOrigin.Center;
            leftArrow.PivotPoint = PivotPoint.Center;
            leftArrow.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            leftArrow.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            leftIndicator.Add(leftArrow);

            // arrow in right component
            url = (IsHighContrast && (highContrastRightArrowURL != "")) ? highContrastRightArrowURL : rightArrowURL;
            rightArrow = new ImageView(url);
            rightArrow.PositionUsesPivotPoint = true;
            rightArrow.ParentOrigin = ParentOrigin.Center;
            rightArrow.PivotPoint = PivotPoint.Center;
            rightArrow.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            rightArrow.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            rightIndicator.Add(rightArrow);

            // animations
            if (indicatorAni != null)
            {
                // The animation is cleared only if it was playing; otherwise new AnimateTo calls
                // join whatever is already queued on it.
                if (indicatorAni.State == BasicAnimation.States.Playing)
                {
                    indicatorAni.Stop(BasicAnimation.EndActions.Cancel);
                    indicatorAni.Clear();
                }
                // Each arrow starts 22 units inward and fully transparent, then slides back to its
                // centred spot and fades in over BASIC_DURATION after the delay.
                leftArrow.PositionX += 22;
                rightArrow.PositionX -= 22;
                leftArrow.Opacity = 0f;
                rightArrow.Opacity = 0f;

                indicatorAni.AnimateTo(leftArrow, "PositionX", leftArrow.PositionX - 22, delay, delay + BASIC_DURATION);
                indicatorAni.AnimateTo(leftArrow, "Opacity", 1f, delay, delay + BASIC_DURATION);
                indicatorAni.AnimateTo(rightArrow, "PositionX", rightArrow.PositionX + 22, delay, delay + BASIC_DURATION);
                indicatorAni.AnimateTo(rightArrow, "Opacity", 1f, delay, delay + BASIC_DURATION);
                indicatorAni.Play();
            }
        }

        /// <summary>
        /// Stops and clears the item and indicator animations, then detaches and disposes the
        /// arrows and edge containers before detaching movingIndicator from its parent.
        /// </summary>
        private void RemoveMovingIndicator()
        {
            // configure animations
            if (itemAni != null)
            {
                if (itemAni.State == Animation.States.Playing)
                {
                    itemAni.Stop();
                }
                // Clearing itemAni also drops any move steps queued on it.
                itemAni.Clear();
            }

            if (indicatorAni != null)
            {
                if (indicatorAni.State == BasicAnimation.States.Playing)
                {
                    indicatorAni.Stop(BasicAnimation.EndActions.Cancel);
                }
                indicatorAni.Clear();
            }

            // remove all component
            if (leftIndicator != null)
            {
                if (leftArrow != null)
                {
                    // Each child is removed from its parent before it is disposed, and each field
                    // is nulled so a second call does nothing.
                    leftIndicator.Remove(leftArrow);
                    leftArrow.Dispose();
                    leftArrow = null;
                }
                movingIndicator?.Remove(leftIndicator);
                leftIndicator.Dispose();
                leftIndicator = null;
            }

            if (rightIndicator != null)
            {
                if (rightArrow != null)
                {
                    rightIndicator.Remove(rightArrow);
                    rightArrow.Dispose();
                    rightArrow = null;
                }
                movingIndicator?.Remove(rightIndicator);
                rightIndicator.Dispose();
                rightIndicator = null;
            }

            // remove from parent
            if (movingIndicator != null)
            {
                // movingIndicator is detached from its actual parent rather than from itemGroup by
                // name, and the field is then nulled.
                Container parent = movingIndicator.GetParent();
                parent?.Remove(movingIndicator);
                movingIndicator = null;
            }
        }
    }
}
