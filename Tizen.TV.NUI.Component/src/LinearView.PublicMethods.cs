/*
 * Holds the public and override members of the partial LinearView control: cancelling item move
 * mode, looking up loaded views and dividers, playing and querying appear and disappear motions,
 * key handling, focus-in, and explicit disposal. They share the focus indices
 * (curFocusGroupIndex/curFocusItemIndex, their tag copies), the scroll offset kept in
 * itemGroupRect.X, the loaded item set, and many animation players declared in other parts of the
 * class. Most layout changes follow the same order: update the Item model (rect, itemView), sync
 * data through itemBridge, move the itemGroup view, reload items with UpdateLoadedItems, then
 * queue and play animations. Dispose must run explicitly to unhook handlers and release timers and
 * animations.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

using KeyDownEventArgs = Tizen.NUI.BaseComponents.View.KeyEventArgs;

namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        /// <summary>
        /// Puts the item being moved back at originalItemIndex and leaves move mode; it only runs
        /// while isMoveEnabled is set and only resets the state if it is still Moving.
        /// </summary>
        public void CancelMoveMode()
        {
            if (!isMoveEnabled)
            {
                TNLog.I($"[Name : {base.Name} Don't need cancel move mode When item is not moving.");
                return;
            }

            isMoveEnabled = false;
            RemoveMovingIndicator();
            StopFloatingAni();
            if (CurrentState == States.Moving)
            {
                CurrentState = States.Focused;
            }

            // Both indices are in the current group, so this only tells which way the item must
            // travel back: the left branch walks down from the current slot toward
            // originalItemIndex, the else branch walks up.
            bool isLeft = IsFocusToLeft(curFocusGroupIndex, curFocusItemIndex, curFocusGroupIndex, originalItemIndex);
            Group group = GetGroup(curFocusGroupIndex);
            // Settles the right-side item durations at the current slot before views are
            // reassigned below.
            ResetRightItemDuration(curFocusGroupIndex, curFocusItemIndex);
            if (isLeft)
            {
                // The moving item's view and width are held aside and its slot is emptied; if the
                // item is null the view stays null and the width stays 0, so the slot that gets
                // the view ends up with zero width.
                Item fromItem = GetItem(curFocusGroupIndex, curFocusItemIndex);
                View view = null;
                float width = 0;
                if (fromItem != null)
                {
                    view = fromItem.itemView;
                    width = fromItem.rect.W;
                    fromItem.itemView = null;
                    fromItem.IsScaled = false;
                }

                // Each slot from the current one down to originalItemIndex + 1 takes the view and
                // width of its left neighbour, so the views between the two positions shift one
                // place back toward where the moving item was dropped.
                for (int itemIndex = curFocusItemIndex; itemIndex > originalItemIndex; itemIndex--)
                {
                    Item item = group.GetItem(itemIndex);
                    Item preItem = group.GetItem(itemIndex - 1);
                    item.itemView = preItem.itemView;
                    // X moves by the width difference between the neighbour's view and the moving
                    // view; for example, a moving width of 200 and a neighbour width of 100 gives
                    // X - (100 - 200), so the slot moves 100 to the right.
                    item.rect.X = item.rect.X - (preItem.rect.W - width);
                    item.rect.W = preItem.rect.W;
                    if (item.itemView is Control c)
                    {
                        c.VoiceIndex.IndexOfYAxis = item.index;
                    }

                    // A slot that inherits no view is taken out of the loaded set so it is not
                    // treated as having a live view.
                    if (preItem.itemView == null)
                    {
                        loadedItemSet.Remove(item);
                    }

                    // The bridge data is swapped in step with each view move, so data order keeps
                    // matching view order when the loop ends.
                    itemBridge.SwapGroupData(curFocusGroupIndex, itemIndex, itemIndex - 1);
                }

                // The held view goes into the original slot, which stays scaled as the focus
                // target.
                Item toItem = group.GetItem(originalItemIndex);
                toItem.itemView = view;
                toItem.IsScaled = true;
                toItem.rect.W = width;
                if (toItem.itemView is Control c2)
                {
                    c2.VoiceIndex.IndexOfYAxis = toItem.index;
                }

                // The original slot is placed one itemSpace plus its own width to the left of its
                // right neighbour; when the indices are equal nothing moved, so the existing X is
                // kept.
                if (originalItemIndex != curFocusItemIndex)
                {
                    Item originalItem = group.GetItem(originalItemIndex + 1);
                    toItem.rect.X = originalItem.rect.X - width - itemSpace;
                }

                // Focus and the tag focus index both follow the item back to its original slot.
                SetCurFocusIndex(curFocusGroupIndex, originalItemIndex);
                tagFocusItemIndex = originalItemIndex;
            }
            else
            {
                Item fromItem = GetItem(curFocusGroupIndex, curFocusItemIndex);
                View view = null;
                float width = 0;
                if (fromItem != null)
                {
                    view = fromItem.itemView;
                    width = fromItem.rect.W;
                    fromItem.itemView = null;
                    fromItem.IsScaled = false;
                }

                // Mirror of the left branch: each slot from the current one up to
                // originalItemIndex - 1 takes the view and width of its right neighbour.
                for (int i = curFocusItemIndex; i < originalItemIndex; i++)
                {
                    Item item = group.GetItem(i);
                    Item nextItem = group.GetItem(i + 1);
                    item.itemView = nextItem.itemView;
                    item.rect.W = nextItem.rect.W;
                    // Unlike the left branch, X comes from the neighbour's X minus the moving
                    // item's width and itemSpace.
                    item.rect.X = nextItem.rect.X - width - itemSpace;
                    if (item.itemView is Control c)
                    {
                        c.VoiceIndex.IndexOfYAxis = item.index;
                    }

                    if (nextItem.itemView == null)
                    {
                        loadedItemSet.Remove(item);
                    }

                    itemBridge.SwapGroupData(curFocusGroupIndex, i, i + 1);
                }

                Item toItem = group.GetItem(originalItemIndex);
                toItem.itemView = view;
                toItem.IsScaled = true;
                toItem.rect.W = width;
                if (toItem.itemView is Control c2)
                {
                    c2.VoiceIndex.IndexOfYAxis = toItem.index;
                }

                // At index 0 there is no left neighbour to measure from, so the slot keeps its X.
                if (originalItemIndex > 0)
                {
                    if (originalItemIndex != curFocusItemIndex)
                    {
                        Item originalItem = group.GetItem(originalItemIndex - 1);
                        toItem.rect.X = originalItem.rect.X + originalItem.rect.W + itemSpace;
                    }
                }

                SetCurFocusIndex(curFocusGroupIndex, originalItemIndex);
                tagFocusItemIndex = originalItemIndex;
                // The loop bound reads curFocusItemIndex after SetCurFocusIndex has run, and every
                // item below it is reset to its resting position.
                for (int i = 0; i < curFocusItemIndex; i++)
                {
                    group.ItemList[i].ResetItemPosition(0, isAnimationEnable, IsRTL);
                }
            }

            Position outMove;
            // IsNeedScroll decides whether the restored slot is outside the visible area; if so,
            // the items for the new offset are loaded first and the group is animated to
            // outMove.X, otherwise it is animated back to the offset it already holds in
            // itemGroupRect.X.
            if (IsNeedScroll(isLeft, curFocusGroupIndex, originalItemIndex, out outMove))
            {
                UpdateLoadedItems(outMove);
                if (cancelMovingAni != null)
                {
                    cancelMovingAni?.AnimateTo(itemGroup, "PositionX", GetViewPositionX(itemGroup, outMove.X));
                }
            }
            else
            {
                if (cancelMovingAni != null)
                {
                    cancelMovingAni?.AnimateTo(itemGroup, "PositionX", GetViewPositionX(itemGroup, itemGroupRect.X));
                }
            }

            // Items right of the restored slot are pushed aside by the focus offset for that slot.
            MoveRightItems(curFocusGroupIndex, originalItemIndex, GetPositionMoveOffset(curFocusGroupIndex, originalItemIndex),
                            isAnimationEnable);

            // The PositionX targets above are only queued on cancelMovingAni; if that player is
            // null, the model changes stay but nothing is animated.
            if (cancelMovingAni != null)
            {
                cancelMovingAni?.Play();
            }
        }

        /// <summary>
        /// Validates the indices and throws ArgumentException when they are out of range; for a
        /// valid index it still returns null when the item or its view is not loaded.
        /// </summary>
        public object GetLoadedItemView(int groupIndex, int itemIndex)
        {
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                throw new ArgumentException("Group index or item index is invalid");
            }

            Item item = GetItem(groupIndex, itemIndex);

            return item?.itemView;
        }

        /// <summary>
        /// Throws ArgumentException for an invalid group index; the divider itself may be null.
        /// </summary>
        public View GetGroupDivider(int groupIndex)
        {
            if (!IsGroupIndexValid(groupIndex))
            {
                throw new ArgumentException("Group index is invalid");
            }

            Group group = GetGroup(groupIndex);

            return group.divider;
        }

        /// <summary>
        /// For Basic and Ambient this returns the flag that PlayAppearAni sets when it starts;
        /// Parallax asks the parallax player, and any other type falls back to the show animation.
        /// </summary>
        public bool IsAppearMotionPlaying()
        {
            bool isAppearMotionPlaying = false;
            switch (AppearAnimation)
            {
                case AppearAnimationType.Basic:
                case AppearAnimationType.Ambient:
                    isAppearMotionPlaying = isAppearAnimationPlayed;
                    break;
                case AppearAnimationType.Parallax:
                    isAppearMotionPlaying = IsParallaxMotionPlaying(ParallaxMotionType.Appear);
                    break;
                default:
                    isAppearMotionPlaying = IsShowAnimationPlaying();
                    break;
            }

            return isAppearMotionPlaying;
        }

        /// <summary>
        /// Basic and Ambient always report false here, matching PlayDisappearMotion, which plays
        /// nothing for those types.
        /// </summary>
        public bool IsDisappearMotionPlaying()
        {
            bool isDisappearMotionPlaying = false;
            switch (AppearAnimation)
            {
                case AppearAnimationType.Basic:
                case AppearAnimationType.Ambient:
                    break;
                case AppearAnimationType.Parallax:
                    isDisappearMotionPlaying = IsParallaxMotionPlaying(ParallaxMotionType.Disappear);
                    break;
                default:
                    isDisappearMotionPlaying = IsHideAnimationPlaying();
                    break;
            }

            return isDisappearMotionPlaying;
        }

        /// <summary>
        /// The offset is only passed on for Parallax; the default case calls ShowWithAnimation with
        /// fixed arguments.
        /// </summary>
        public void PlayAppearMotion(float offset = 0)
        {
            switch (AppearAnimation)
            {
                case AppearAnimationType.Basic:
                case AppearAnimationType.Ambient:
                    PlayAppearAni();
                    break;
                case AppearAnimationType.Parallax:
                    PlayParallaxMotion(ParallaxMotionType.Appear, offset);
                    break;
                default:
                    ShowWithAnimation("Basic", 0, 700, 0.5f, 1.0f, "Elastic", 0, 700, 0.98f, 1.0f);
                    break;
            }
        }

        /// <summary>
        /// Basic and Ambient have no disappear motion, so the call does nothing for them.
        /// </summary>
        public void PlayDisappearMotion(float offset = 0)
        {
            switch (AppearAnimation)
            {
                case AppearAnimationType.Basic:
                case AppearAnimationType.Ambient:
                    break;
                case AppearAnimationType.Parallax:
                    PlayParallaxMotion(ParallaxMotionType.Disappear, offset);
                    break;
                default:
                    HideWithAnimation("Basic", 0, 200, 1, 0, "Out", 0, 200, 1, 0.99f);
                    break;
            }
        }

        /// <summary>
        /// Runs at most once per isAppearAnimationPlayed cycle and never when animations are
        /// disabled.
        /// </summary>
        public virtual void PlayAppearAni()
        {
            TNLog.I($"[Name : {base.Name}] appear animation start {isAppearAnimationPlayed}.");
            if (!isAnimationEnable || isAppearAnimationPlayed)
            {
                return;
            }

            if (AppearAnimation == AppearAnimationType.Ambient)
            {
                // The viewport in content coordinates starts at the negated group offset, so this
                // range is the set of items currently on screen.
                Range range = GetNextLoadedRange(new Rect(-itemGroupRect.X, -itemGroupRect.Y,
                                scrollArea.SizeWidth, scrollArea.SizeHeight), true);
                for (int groupIndex = range.startGroupIndex; groupIndex <= range.endGroupIndex; groupIndex++)
                {
                    int startItemIndex = (groupIndex == range.startGroupIndex) ? range.startItemIndex : 0;
                    // For the last group the range end is used; for earlier groups the inner loop
                    // runs up to GetItemCount, and the null check below skips indices with no
                    // item.
                    int endItemIndex = (groupIndex == range.endGroupIndex) ? range.endItemIndex : GetItemCount(groupIndex);
                    for (int itemIndex = startItemIndex; itemIndex <= endItemIndex; itemIndex++)
                    {
                        Item item = GetItem(groupIndex, itemIndex);
                        if (item != null && item.itemView != null)
                        {
                            item.itemView.Opacity = 0.0f;
                            // Items whose left edge is in the left half of the control start
                            // shifted one way and the rest the other way, with the sign flipped in
                            // RTL, and all slide back to their layout X. With appearOffset 50 in
                            // LTR, a left-half item starts 50 further right.
                            if (item.rect.X + itemGroupRect.X < base.SizeWidth / 2)
                            {
                                item.itemView.PositionX = item.itemView.PositionX + (IsRTL ? -appearOffset : appearOffset);

                                float startPositionX = GetElementPositionX(item.itemView, item.rect.X);
                                ambientAppearAnimation.AnimateTo(item.itemView, "PositionX", startPositionX);
                            }
                            else
                            {
                                item.itemView.PositionX = item.itemView.PositionX - (IsRTL ? -appearOffset : appearOffset);

                                float startPositionX = GetElementPositionX(item.itemView, item.rect.X);
                                ambientAppearAnimation.AnimateTo(item.itemView, "PositionX", startPositionX);
                            }

                            ambientAppearAnimation.AnimateTo(item.itemView, "Opacity", 1.0f);
                        }
                    }
                }

                isAppearAnimationPlayed = true;
                ambientAppearAnimation.Play();
            }
            else if (AppearAnimation == AppearAnimationType.Basic)
            {
                // The Basic motion is built around the focused item, so without focus nothing is
                // played and the flag stays unset.
                if (!HasFocused())
                {
                    return;
                }

                Range showRange = GetNextLoadedRange(new Rect(-itemGroupRect.X, -itemGroupRect.Y,
                                                        scrollArea.SizeWidth, scrollArea.SizeHeight), true);
                // Items right of the focus are displaced by this offset, so the forward pass below
                // aims them at rect.X + posOffset instead of rect.X.
                float posOffset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
                int itemOffset = 0;
                // Walks backward from the focused item through earlier items and groups, so
                // itemOffset grows with distance from the focus and the stagger spreads out from
                // it.
                for (int groupIndex = curFocusGroupIndex; groupIndex >= 0; groupIndex--)
                {
                    // For earlier groups the walk starts at GetItemCount, one past the last index;
                    // that index is skipped by the null check.
                    int startItemIndex = (groupIndex == curFocusGroupIndex) ? curFocusItemIndex : GetItemCount(groupIndex);
                    for (int itemIndex = startItemIndex; itemIndex >= 0; itemIndex--)
                    {
                        Item item = GetItem(groupIndex, itemIndex);
                        if (item != null && item.itemView != null)
                        {
                            item.StopAllAni();

                            // Every item in this pass starts invisible and at zero scale; only the
                            // non-focused ones are also shifted by appearOffset.
                            item.itemView.Scale = new Vector3(0.0f, 0.0f, 1.0f);
                            item.itemView.Opacity = 0.0f;
                            if (!(curFocusGroupIndex == groupIndex && curFocusItemIndex == itemIndex))
                            {
                                item.itemView.PositionX = item.itemView.PositionX + (IsRTL ? -appearOffset : appearOffset);

                                float startPositionX = GetElementPositionX(item.itemView, item.rect.X);
                                // Each non-focused item starts at APPEAR_LEAD + APPEAR_DELAY *
                                // itemOffset; the third item from the focus (itemOffset 2) starts
                                // at APPEAR_LEAD + 2 * APPEAR_DELAY, and each property ends after
                                // its own duration.
                                appearAnimation.AnimateTo(item.itemView, "PositionX", startPositionX,
                                        APPEAR_LEAD + APPEAR_DELAY * itemOffset,
                                        APPEAR_LEAD + APPEAR_DELAY * itemOffset + APPEAR_POSITION_DURATION,
                                        AnimationCurve.AppearP);

                                appearAnimation.AnimateTo(item.itemView, "Opacity", 1.0f,
                                        (APPEAR_LEAD) + itemOffset * APPEAR_DELAY,
                                        ((APPEAR_LEAD) + itemOffset * APPEAR_DELAY + APPEAR_OPACITY_DURATION),
                                        AnimationCurve.Basic);

                                appearAnimation.AnimateTo(item.itemView, "Scale", new Vector3(1, 1, 1),
                                        (APPEAR_LEAD) + itemOffset * APPEAR_DELAY,
                                        ((APPEAR_LEAD) + itemOffset * APPEAR_DELAY + APPEAR_SCALE_DURATION),
                                        AnimationCurve.AppearS);
                                itemOffset++;
                            }
                            else
                            {
                                // The focused item starts at time 0, without the lead delay, and
                                // grows to its focus scale instead of 1.
                                appearAnimation.AnimateTo(item.itemView, "Scale", GetFocusScale(groupIndex, itemIndex),
                                            0,
                                            APPEAR_SCALE_DURATION,
                                            AnimationCurve.AppearS);
                                appearAnimation.AnimateTo(item.itemView, "Opacity", 1.0f,
                                            0,
                                            APPEAR_OPACITY_DURATION,
                                            AnimationCurve.Basic);
                            }
                        }
                    }

                    // The divider of the previous group fades in with the current itemOffset, so
                    // it follows the items already counted in this pass.
                    if (groupIndex > 0)
                    {
                        Group lastGroup = GetGroup(groupIndex - 1);
                        if (lastGroup?.divider != null)
                        {
                            lastGroup.divider.Opacity = 0.0f;
                            appearAnimation.AnimateTo(lastGroup.divider, "Opacity", 1.0f,
                                            (APPEAR_LEAD) + itemOffset * APPEAR_DELAY,
                                            ((APPEAR_LEAD) + itemOffset * APPEAR_DELAY + APPEAR_OPACITY_DURATION),
                                            AnimationCurve.Basic);
                        }
                    }
                }

                // The stagger restarts at 0 for the forward pass, so items on both sides of the
                // focus appear in step.
                itemOffset = 0;
                for (int groupIndex = curFocusGroupIndex; groupIndex < GetGroupCount(); groupIndex++)
                {
                    int startItemIndex = (groupIndex == curFocusGroupIndex) ? curFocusItemIndex + 1 : 0;
                    for (; startItemIndex < GetItemCount(groupIndex); startItemIndex++)
                    {
                        Item item = GetItem(groupIndex, startItemIndex);
                        if (item != null && item.itemView != null)
                        {
                            // Only items past the visible end in the range's last group are
                            // skipped; the check does not look at later groups.
                            if (groupIndex == showRange.endGroupIndex && startItemIndex > showRange.endItemIndex)
                            {
                                continue;
                            }

                            item.StopAllAni();

                            item.itemView.Opacity = 0.0f;
                            // Forward items start shifted the opposite way from the backward ones,
                            // so the two sides slide in from opposite directions.
                            item.itemView.PositionX -= (IsRTL ? -appearOffset : appearOffset);
                            item.itemView.Scale = new Vector3(0.0f, 0.0f, 1.0f);

                            float startPositionX = GetElementPositionX(item.itemView, item.rect.X + posOffset);
                            appearAnimation.AnimateTo(item.itemView, "Opacity", 1.0f,
                                            (APPEAR_LEAD) + itemOffset * APPEAR_DELAY,
                                            ((APPEAR_LEAD) + itemOffset * APPEAR_DELAY + APPEAR_OPACITY_DURATION),
                                            AnimationCurve.Basic);
                            appearAnimation.AnimateTo(item.itemView, "PositionX", startPositionX,
                                            APPEAR_LEAD + APPEAR_DELAY * itemOffset,
                                            APPEAR_LEAD + APPEAR_DELAY * itemOffset + APPEAR_POSITION_DURATION,
                                            AnimationCurve.AppearP);
                            appearAnimation.AnimateTo(item.itemView, "Scale", new Vector3(1, 1, 1),
                                            (APPEAR_LEAD) + itemOffset * APPEAR_DELAY,
                                            ((APPEAR_LEAD) + itemOffset * APPEAR_DELAY + APPEAR_SCALE_DURATION),
                                            AnimationCurve.AppearS);
                            itemOffset++;
                        }
                    }
                }

                isAppearAnimationPlayed = true;
                appearAnimation.Play();
            }
        }

        /// <summary>
        /// Each of the three players is stopped only while it is playing, using the StopFinal end
        /// action.
        /// </summary>
        public virtual void StopAppearAni()
        {
            if (appearAnimation != null && appearAnimation.State == AnimationPlayer.States.Playing)
            {
                appearAnimation.Stop(AnimationPlayer.EndActions.StopFinal);
            }

            if (ambientAppearAnimation != null && ambientAppearAnimation.State == AnimationPlayer.States.Playing)
            {
                ambientAppearAnimation.Stop(AnimationPlayer.EndActions.StopFinal);
            }

            if (parallaxAnimation != null && parallaxAnimation.State == AnimationPlayer.States.Playing)
            {
                parallaxAnimation.Stop(AnimationPlayer.EndActions.StopFinal);
            }
        }

        /// <summary>
        /// Jumps to the start without animation and resets all focus indices to (0, 0); it is
        /// refused while the list has focus, because moving focus is left to SetFocusTo.
        /// </summary>
        public void ShowFirst()
        {
            if (HasFocused())
            {
                TNLog.I($"[Name : " + base.Name + "] Don't support ResetLinearView when it has focus, please use SetFocusTo");
                return;
            }

            // The stored offset, the view position and the loaded items are updated together so
            // the model, the view and the loaded set agree.
            itemGroupRect.X = 0;
            itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
            UpdateLoadedItems(new Position(itemGroupRect.X, itemGroupRect.Y, 0));
            curFocusGroupIndex = 0;
            curFocusItemIndex = 0;
            tagFocusGroupIndex = 0;
            tagFocusItemIndex = 0;
        }

        /// <summary>
        /// Plays the press feedback, then reports ItemSelected for the current focus indices.
        /// </summary>
        public void Select()
        {
            PlayPressFeedbackAni();
            SendListEvent(ListEventType.ItemSelected, curFocusGroupIndex, curFocusItemIndex);
        }

        /// <summary>
        /// Returns false on every path, so the key is always reported to NUI as not consumed.
        /// </summary>
        public override bool OnKey(Key key)
        {
            // Releasing any key clears the bounce flag and the repeat counter used during key
            // presses.
            if (key.State == Key.StateType.Up)
            {
                isBouncePlaying = false;
                pressCount = 0;
            }
            else
            {
                // The select sound only plays in the Focused state, while Select below runs for
                // Return in any state.
                if (key.KeyPressedName == "Return" && CurrentState == States.Focused)
                {
                    AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
                }

                switch (key.KeyPressedName)
                {
                    case "XF86ListHome":
                        MoveToFirst();
                        break;
                    case "XF86ListEnd":
                        MoveToLast();
                        break;
                    case "XF86UpPage":
                        PageMove(false);
                        break;
                    case "XF86DownPage":
                        PageMove(true);
                        break;
                    case "Return":
                        Select();
                        break;
                }

                if (key.IsCtrlModifier())
                {
                    // KeyCodes 10 to 18 with Ctrl map to nth values 1 to 9; for example, KeyCode
                    // 12 gives nth 3, which GetNthItemIndex turns into group and item indices
                    // before focus is moved there.
                    if (key.KeyCode >= 10 && key.KeyCode <= 18)
                    {
                        int nth = key.KeyCode - 9;
                        GetNthItemIndex(nth, out int groupIndex, out int itemIndex);
                        SetFocusTo(groupIndex, itemIndex, true);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reports the first and last on-screen items using the same viewport rectangle as
        /// PlayAppearAni.
        /// </summary>
        public void GetOnScreenRange(out int startGroupIndex, out int startItemIndex, out int endGroupIndex, out int endItemIndex)
        {
            Range onScreenRange = GetNextLoadedRange(new Rect(-itemGroupRect.X, -itemGroupRect.Y,
                            scrollArea.SizeWidth, scrollArea.SizeHeight), true);

            startGroupIndex = onScreenRange.startGroupIndex;
            startItemIndex = onScreenRange.startItemIndex;
            endGroupIndex = onScreenRange.endGroupIndex;
            endItemIndex = onScreenRange.endItemIndex;
        }

        /// <summary>
        /// The base attributes are cast to this control's Attributes type with as, so a different
        /// type arrives as null.
        /// </summary>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            ApplyAttributes(attrs as Attributes);
        }

        /// <summary>
        /// Only explicit disposal releases resources; the implicit path goes straight to
        /// base.Dispose.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                TNLog.I($"[Name : {base.Name}] Initiative dispose.");
                // Second guard, so a repeated explicit call cannot unhook handlers or dispose
                // detectors a second time.
                if (isDisposed)
                {
                    return;
                }

                isDisposed = true;
                // Event handlers are removed before the detectors, timers and animations are
                // disposed, so none of this view's callbacks run on objects being torn down.
                base.FocusGained -= OnFocusGained;
                base.FocusLost -= OnFocusLost;
                base.UIDirectionChangedEvent -= OnUIDirectionChangedEvent;
                base.Relayout -= OnListRelayout;
                panGestureDetector.Detected -= OnPanGestureDetected;
                panGestureDetector.Detach(itemGroup);
                panGestureDetector.Dispose();
                itemTapDetector.Detected -= OnItemTapGestureDetected;
                itemTapDetector.Dispose();

                // Each timer and animation is unsubscribed, stopped or disposed, and then set to
                // null, so later code that checks for null treats it as gone.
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

                if (scrollBarTimer != null)
                {
                    scrollBarTimer.Stop();
                    scrollBarTimer.Dispose();
                    scrollBarTimer = null;
                }

                if (itemAni != null)
                {
                    itemAni.Finished -= OnItemAniFinished;

                    DisposeAnimation(itemAni);
                    itemAni = null;
                }

                if (remindAni != null)
                {
                    remindAni.Finished -= OnRemindAniFinished;

                    DisposeAnimation(remindAni);
                    remindAni = null;
                }

                if (bounceAni != null)
                {
                    bounceAni.Finished -= OnBounceAniFinished;

                    DisposeAnimation(bounceAni);
                    bounceAni = null;
                }

                if (leadFloatingAni != null)
                {
                    leadFloatingAni.Finished -= OnLeadFloatingAniFinished;

                    DisposeAnimation(leadFloatingAni);
                    leadFloatingAni = null;
                }

                if (floatingAni != null)
                {
                    floatingAni.Finished -= OnFloatingAniFinished;

                    DisposeAnimation(floatingAni);
                    floatingAni = null;
                }

                if (scrollBarOpacityAni != null)
                {
                    scrollBarOpacityAni.Finished -= OnScrollBarOpacityAniFinished;

                    DisposeAnimation(scrollBarOpacityAni);
                    scrollBarOpacityAni = null;
                }

                if (jumpFocusAni != null)
                {
                    jumpFocusAni.Finished -= OnJumpFocusAniFinished;

                    DisposeAnimation(jumpFocusAni);
                    jumpFocusAni = null;
                }

                if (appearAnimation != null)
                {
                    appearAnimation.Finished -= OnAppearAnimationFinished;

                    DisposeAnimation(appearAnimation);
                    appearAnimation = null;
                }

                if (parallaxAnimation != null)
                {
                    parallaxAnimation.Finished -= OnParallaxAnimationFinished;

                    DisposeAnimation(parallaxAnimation);
                    parallaxAnimation = null;
                }

                if (deleteAnimation != null)
                {
                    deleteAnimation.Finished -= OnDeleteAnimationFinished;

                    DisposeAnimation(deleteAnimation);
                    deleteAnimation = null;
                }

                if (addItemAnimation != null)
                {
                    DisposeAnimation(addItemAnimation);
                    addItemAnimation = null;
                }

                if (toHomeAnimation != null)
                {
                    toHomeAnimation.Finished -= OnToHomeAnimationFinished;

                    DisposeAnimation(toHomeAnimation);
                    toHomeAnimation = null;
                }

                if (ambientAppearAnimation != null)
                {
                    ambientAppearAnimation.Finished -= OnAppearAnimationFinished;

                    DisposeAnimation(ambientAppearAnimation);
                    ambientAppearAnimation = null;
                }

                if (pressFeedbackAni != null)
                {
                    DisposeAnimation(pressFeedbackAni);
                    pressFeedbackAni = null;
                }

                if (indicatorAni != null)
                {
                    DisposeAnimation(indicatorAni);
                    indicatorAni = null;
                }

                if (cancelMovingAni != null)
                {
                    cancelMovingAni.Finished -= OnCancelMovingAniFinished;

                    DisposeAnimation(cancelMovingAni);
                    cancelMovingAni = null;
                }

                if (scrollAni != null)
                {
                    scrollAni.Finished -= OnScrollAniFinished;

                    DisposeAnimation(scrollAni);
                    scrollAni = null;
                }

                // Unhooks data change notifications; the bridge itself is not disposed here.
                if (itemBridge != null)
                {
                    itemBridge.DataChangeEvent -= OnDataChange;
                }

                // Loaded items are unloaded before the queued animations and the scroll bar are
                // released.
                UnloadAllItem();
                foreach (var animation in animationQueue)
                {
                    animation.Dispose();
                }

                animationQueue.Clear();

                if (scrollBar != null)
                {
                    this.Remove(scrollBar);
                    scrollBar = null;
                }
            }

            // Runs for both dispose types once the disposed guard has passed.
            base.Dispose(type);
        }

        /// <summary>
        /// Restores focus at the saved focus indices: the group is scrolled into place without
        /// animation, items are spread around the focused one, and timers, indicator and scroll bar
        /// are refreshed.
        /// </summary>
        protected virtual void OnFocusGained(object sourceObj, EventArgs args)
        {
            TNLog.I($"[Name : {base.Name}] ++++++++++++++++On focus in+++++++++++++++++");
            // With no bridge or an invalid focus index, the list falls back to Normal and a
            // pending select animation is dropped.
            if (itemBridge == null || !IsItemIndexValid(curFocusGroupIndex, curFocusItemIndex))
            {
                TNLog.I($"[Name : {base.Name}] No data bind to this list.");
                CurrentState = States.Normal;
                StateSelectEnable = false;

                return;
            }

            // A second focus-in while Focused or Moving is ignored, so the layout is not rebuilt.
            if (CurrentState == States.Focused || CurrentState == States.Moving)
            {
                TNLog.I($"[Name : {base.Name}] Already focused in.");
                return;
            }

            Item focusItem = GetItem(curFocusGroupIndex, curFocusItemIndex);
            if (focusItem == null)
            {
                TNLog.I($"[Name : {base.Name}] Focus item is null, do nothing.");
                return;
            }

            if (curFocusGroupIndex == -1)
            {
                curFocusGroupIndex = 0;
                curFocusItemIndex = 0;
            }

            CurrentState = States.Focused;

            // The direction comes from the previous focus to the current one; the last item is
            // always treated as moving right, so scrolling keeps it toward the end.
            bool isLeft = IsFocusToLeft(oldFocusGroupIndex, oldFocusItemIndex, curFocusGroupIndex, curFocusItemIndex);
            if (isLeft && IsLast(curFocusGroupIndex, curFocusItemIndex))
            {
                isLeft = false;
            }

            Position outMove = null;
            if (IsNeedScroll(isLeft, curFocusGroupIndex, curFocusItemIndex, out outMove))
            {
                // The scroll jump here is immediate: the offset, the view position and the loaded
                // items are set directly, with no animation.
                itemGroupRect.X = outMove.X;
                itemGroup.PositionX = GetViewPositionX(itemGroup, outMove.X);
                UpdateLoadedItems(new Position(itemGroupRect.X, itemGroupRect.Y, 0));
            }

            // In move mode the layout is handled by OnMoveStateChange, so the left and right
            // spreading below is skipped.
            if (StateMoveEnable)
            {
                OnMoveStateChange();
            }
            else
            {
                if (focusItem != null && focusItem.itemPosXAni != null)
                {
                    // The focus-in timing is applied to the focused item's X animation unless the
                    // list has a fixed area and focus is in group 0.
                    if (!(hasFixArea && curFocusGroupIndex == 0))
                    {
                        focusItem.itemPosXAni.Duration = focusInDuration;
                        focusItem.itemPosXAni.DefaultAlphaFunction = focusInAlphaFunction;
                    }
                }

                // Items right of the focus open up by the focus offset, and items left of it use
                // offset 0.
                float moveOffset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
                MoveRightItems(curFocusGroupIndex, curFocusItemIndex, moveOffset, isAnimationEnable);
                MoveLeftItems(curFocusGroupIndex, curFocusItemIndex, 0, isAnimationEnable);
            }

            ScaleItem(curFocusGroupIndex, curFocusItemIndex, true, isAnimationEnable);
            SetCurFocusIndex(curFocusGroupIndex, curFocusItemIndex);
            tagFocusGroupIndex = curFocusGroupIndex;
            tagFocusItemIndex = curFocusItemIndex;
            ResetRemindTimer();
            UpdateMovingIndicator();
            // A pending select animation runs once on focus-in and is then cleared.
            if (StateSelectEnable)
            {
                PlaySelectAni(false);
                StateSelectEnable = false;
            }

            if (isFlagFocusInScrollBarEnable)
            {
                ShowScrollBar(true);
            }

            // The key repeat counter starts fresh for each focus-in.
            pressCount = 0;
        }
    }
}
