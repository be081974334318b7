/*
 * Drives a horizontally scrolling list of items split into groups: it scales the focused item up
 * or down, shifts the items after it, and plays a two-cycle "breathing" remind motion on the
 * focused item. All size and scale values come from the item bridge's normal, focused and selected
 * sizes for each item. Focus moves between adjacent items within a group and across group
 * boundaries. Animations are stopped together through a bit-flag helper. Initialize builds the
 * clipped scroll area holding the item group, creates every animation player and subscribes the
 * event handlers. A horizontal pan on the item group drags it and then flings it within the
 * content bounds.
 */
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using System;
using System.Linq;
using System.Collections.Generic;
using Tizen.TV.Application.Utility;
using System.Runtime.CompilerServices;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Creates LinearView component.
    /// </summary>
    /// <since_tizen>4</since_tizen>
    public partial class LinearView : Control {

        /// <summary>
        /// Runs when the list loses focus and takes the focused item out of its focus look. A
        /// Normal or Select state means this already happened, so it returns at once. It stops the
        /// running scroll and item animations, then either restores the item layout and goes to
        /// Normal, or keeps a select look and goes to Select. Last, it saves the item that lost
        /// focus as the old focus.
        /// </summary>
        protected virtual void OnFocusLost(object sourceObj, EventArgs args)
        {
            TNLog.I($"[Name : {Name}] ----------------On focus out------------------");
            if (CurrentState == States.Normal || CurrentState == States.Select)
            {
                TNLog.I($"[Name : {Name}] Already focused out.");
                return;
            }

            // Stops an in-progress scroll with the StopFinal end action before the focused item is
            // looked up and shrunk.
            if (scrollAni.State == AnimationPlayer.States.Playing)
            {
                scrollAni.Stop(AnimationPlayer.EndActions.StopFinal);
            }

            // If the focus indices no longer point to a loaded item, the state still becomes
            // Normal so the list is not left looking focused.
            Item curFocusedItem = GetItem(curFocusGroupIndex, curFocusItemIndex);
            if (null == curFocusedItem)
            {
                TNLog.I($"[Name : {Name}] Focus item is null, do nothing.");
                CurrentState = States.Normal;
                return;
            }

            //stop all
            StopFloatingAni();
            StopBounceAni();
            StopPressFeedbackAni();
            StopDeleteAni();
            StopRemindAni();
            StopRemindTimer();

            // Without select mode, the items to the right are moved back and the state goes to
            // Normal. With select mode, the item keeps a select look and the state becomes Select.
            if (!StateSelectEnable)
            {
                // Restore item position of LMT
                if (curFocusedItem.itemPosXAni != null)
                {
                    // Sets the focus-out timing on the item's X animation before MoveRightItems
                    // runs, so any move through itemPosXAni uses focus-out timing instead of
                    // focus-in timing.
                    curFocusedItem.itemPosXAni.Duration = focusOutDuration;
                    curFocusedItem.itemPosXAni.DefaultAlphaFunction = focusOutAlphaFunction;
                }

                // While the parallax animation is playing, the right-hand items are not moved back
                // here.
                if (!(parallaxAnimation.State == AnimationPlayer.States.Playing))
                {
                    MoveRightItems(curFocusGroupIndex, curFocusItemIndex, 0, isAnimationEnable, false);
                }
                CurrentState = States.Normal;
            }
            else
            {
                CurrentState = States.Select;
                PlaySelectAni(true);
            }

            if (!(parallaxAnimation.State == AnimationPlayer.States.Playing))
            {
                // Skipped while parallax plays, like the move above. Otherwise the item is shrunk
                // to scale 1, or to the select scale in select mode.
                ScaleItem(curFocusGroupIndex, curFocusItemIndex, false, isAnimationEnable);
            }
            RemoveMovingIndicator();


            // Records the item that just lost focus as the previous focus position.
            oldFocusGroupIndex = curFocusGroupIndex;
            oldFocusItemIndex = curFocusItemIndex;

        }

        /// <summary>
        /// Puts one item into its focused look (bScaleUp true) or unfocused look. When the bridge
        /// says the item needs scaling, or select mode is on, the view's Scale property is
        /// animated. Otherwise the view is resized to the bridge's size and moved vertically
        /// instead. Focus-in and focus-out start events are sent, the first item of a group also
        /// runs the title animation, and the bridge is told about the change last.
        /// </summary>
        protected virtual void ScaleItem(int groupIndex, int itemIndex, bool bScaleUp, bool bAni = true, bool bJumpFocus = false)
        {
            TNLog.I(string.Format($"[Name : {Name}] Scale bUp: {bScaleUp}, group : {groupIndex}, item : {itemIndex}, bAni : {bAni}, bJumpFocus : {bJumpFocus}"));
            Item item = GetItem(groupIndex, itemIndex);

            if (null == item || null == item.itemView)
            {
                TNLog.E($"[Name : {Name}] invalid item");
                return;
            }

            if (null == itemBridge)
            {
                TNLog.E($"[Name : {Name}] itemBridge = null");
                return;
            }

            // Only a repeated scale-up is ignored. A scale-down always runs, even on an item
            // already at normal size.
            if (bScaleUp && item.IsScaled == bScaleUp)
            {
                TNLog.I(string.Format($"[Name : {Name}] scale state : {bScaleUp}, ignore it."));
                return;
            }

            StopPressFeedbackAni();

            // The default target is scale 1. Scale-down uses it unless it is replaced by the
            // select scale.
            Vector3 targetScale = new Vector3(1.0f, 1.0f, 1);

            if (bScaleUp)
            {
                AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);
                SendListEvent(ListEventType.ItemFocusInStart, groupIndex, itemIndex, 0, 0);
                // Scaling branch: the target is the focused/normal size ratio. With no animation,
                // the scale is applied at once and the focus-in end event is sent right away. With
                // animation, that event is not sent here.
                if (itemBridge.IsNeedScale(groupIndex, itemIndex) || StateSelectEnable)
                {
                    targetScale = GetFocusScale(groupIndex, itemIndex);
                    if (bAni)
                    {
                        item.PlayScaleAni(bScaleUp, targetScale);
                    }
                    else
                    {
                        item.StopScaleAni();
                        item.itemView.Scale = targetScale;
                        SendListEvent(ListEventType.ItemFocusInEnd, groupIndex, itemIndex, 0, 0);
                    }
                }
                else
                {
                    // Resize branch: the view takes the focused size and moves up by half the
                    // extra height. Example: rect.Y 100, normal height 200, focused height 260
                    // gives an enlarge height of 60, so PositionY becomes 70.
                    item.itemView.Size = itemBridge.GetFocusedSize(groupIndex, itemIndex);
                    item.itemView.PositionY = item.rect.Y - GetEnlargeSize(groupIndex, itemIndex).Height / 2.0f;
                    // In the resize branch the scale animation targets scale 1, because the size
                    // change already enlarges the item.
                    item.PlayScaleAni(bScaleUp, targetScale);
                }
                // Raises the enlarged item above its siblings so it is not covered by its
                // neighbours.
                item.itemView.RaiseToTop();
            }
            else
            {
                SendListEvent(ListEventType.ItemFocusOutStart, groupIndex, itemIndex, 0, 0);
                if (itemBridge.IsNeedScale(groupIndex, itemIndex) || StateSelectEnable)
                {
                    // When scaling down in select mode and not jumping focus, the item shrinks
                    // only to the select scale. In every other scaling case it returns to scale 1.
                    if (!bJumpFocus)
                    {
                        if (StateSelectEnable)
                        {
                            targetScale = GetSelectScale(groupIndex, itemIndex);
                        }
                    }
                }
                else
                {
                    // Resize branch: restores the bridge's normal size and the item's layout Y
                    // position.
                    item.itemView.Size = itemBridge.GetNormalSize(groupIndex, itemIndex);
                    item.itemView.PositionY = item.rect.Y;
                }

                // A focus jump in select mode ends select mode. It restores the normal size and
                // clears StateSelectEnable, so the bridge call below gets false.
                if (bJumpFocus)
                {
                    if (StateSelectEnable)
                    {
                        item.itemView.Size = itemBridge.GetNormalSize(groupIndex, itemIndex);
                        StateSelectEnable = false;
                    }
                }

                if (bAni)
                {
                    item.PlayScaleAni(bScaleUp, targetScale);
                }
                else
                {
                    item.StopScaleAni();
                    item.itemView.Scale = targetScale;
                }
            }

            //if item is first item, do title animation
            if ((0 == itemIndex) && (TitleAnimationType.None != titleAnimationType))
            {
                // Only the first item of a group drives the title animation, in the same direction
                // as the item.
                PlayTitleAnimation(groupIndex, bScaleUp);
            }
            // The flag is updated only after the scale work, so the duplicate check above sees the
            // previous state during this call.
            item.IsScaled = bScaleUp;
            // Tells the bridge about the change after all view changes, passing the select flag as
            // it stands at this point.
            itemBridge.FocusChange(groupIndex, itemIndex, item.itemView, bScaleUp, StateSelectEnable);
        }
        /// <summary>
        /// Queues two breathing cycles on remindAni and plays them: each cycle breathes out to the
        /// select scale, then breathes back in to the focus scale. It returns early when there are
        /// no groups, or when the item, its index or its view is missing.
        /// </summary>
        protected virtual void PlayRemindAni(Item item)
        {
            TNLog.I($"[Name : {Name}] Play remind motion");

            if (null == itemBridge || 0 == itemBridge.GetGroupCount())
            {
                return;
            }

            if (item == null || !IsItemIndexValid(item.groupIndex, item.index) || item?.itemView == null)
            {
                TNLog.I($"[Name : {Name}] Item or item view is null");
                return;
            }

            // The bridge may give a separate view for the motion. If it returns null, the item's
            // own view is used.
            View remindView = itemBridge.GetRemindView(item.groupIndex, item.index, item.itemView) ?? item.itemView;
            Vector3 targetScale = GetFocusScale(item.groupIndex, item.index);
            Vector3 selectScale = GetSelectScale(item.groupIndex, item.index);
            // A separate remind view sits on top of an item view that is already scaled. Its focus
            // target is therefore 1, and its select target is the inverse of the select scale.
            // Example: a select scale of 0.8 becomes 1.25.
            if (remindView != item.itemView)
            {
                // If remind view is shown on overlay container
                // Calculate relative scale value
                targetScale = new Vector3(1.0f, 1.0f, 1.0f);
                selectScale = new Vector3(1 / selectScale[0], 1 / selectScale[1], 1);
            }

            int offset = 0;
            // breath out
            remindAni?.AnimateTo(remindView, "Scale", selectScale, offset, offset + remindBreathOutDuration, AnimationCurve.BreathOut);
            // breath in -> focus
            offset += remindBreathOutDuration + 1;
            remindAni?.AnimateTo(remindView, "Scale", targetScale, offset, offset + remindBreathInDuration, AnimationCurve.BreathIn);

            // pause
            offset += remindBreathOutDuration + remindIntervalDuration;
            // breath out
            remindAni?.AnimateTo(remindView, "Scale", selectScale, offset, offset + remindBreathOutDuration, AnimationCurve.BreathOut);
            // breath in -> focus
            offset += remindBreathOutDuration + 1;
            remindAni?.AnimateTo(remindView, "Scale", targetScale, offset, offset + remindBreathInDuration, AnimationCurve.BreathIn);

            remindAni?.Play();

            // Once the motion has started, the remind timer is stopped so it does not fire again
            // during the motion.
            if (remindTimer != null)
            {
                remindTimer.Stop();
            }
        }
        /// <summary>
        /// Stops the remind motion with the Cancel end action. It uses Discard instead when the
        /// focused item has a remind view from the bridge, which is the case where the motion ran
        /// on a separate view.
        /// </summary>
        protected virtual void StopRemindAni()
        {
            AnimationPlayer.EndActions endAction = AnimationPlayer.EndActions.Cancel;
            if (HasFocused() && curFocusItem?.itemView != null)
            {
                View remindView = itemBridge.GetRemindView(curFocusGroupIndex, curFocusItemIndex, curFocusItem.itemView);
                if (remindView != null)
                {
                    endAction = AnimationPlayer.EndActions.Discard;
                }
            }
            remindAni.Stop(endAction);
        }
        /// <summary>
        /// Has an empty body in this class. OnFocusLost calls it with true when it enters the
        /// Select state.
        /// </summary>
        protected virtual void PlaySelectAni(bool bSelected)
        {
        }

        /// <summary>
        /// Has an empty body in this class, like PlaySelectAni.
        /// </summary>
        protected virtual void StopSelectAni()
        {
        }

        /// <summary>
        /// Raises LinearEventHandlers for the given event. With no subscribers nothing happens.
        /// </summary>
        protected void OnListEvent(ListEventArgs e)
        {
            LinearEventHandlers?.Invoke(this, e);
        }
        /// <summary>
        /// get previous item of current index
        /// there are two pathes to get previous item. one is in the same group, the other is come to one group previous
        /// </summary>
        /// <param name="curGroupIndex">the group index of currnet item</param>
        /// <param name="curItemIndex">the item index of current item</param>
        protected Item GetPrevItem(int curGroupIndex, int curItemIndex)
        {
            // Result when there is no previous item: an invalid index, the very first item, or a
            // group boundary that may not be crossed.
            Item prevItem = null;
            if (!IsItemIndexValid(curGroupIndex, curItemIndex) || IsFirst(curGroupIndex, curItemIndex))
            {
                return null;
            }

            Group curGroup = GetGroup(curGroupIndex);
            // to find the previous item of current
            if (curItemIndex > 0)
            {
                // Inside a group, the previous item is the one just before it.
                prevItem = curGroup.GetItem(curItemIndex - 1);
            }
            else
            {
                // At the start of a group, the search steps into the previous group's last item.
                // With a fixed area, group 0 is never entered. Example: group 1, item 0 with
                // hasFixArea gives null; without a fixed area it gives group 0's last item.
                if ((hasFixArea && curGroupIndex > 1) || (!hasFixArea && curGroupIndex > 0))
                {
                    prevItem = GetGroup(curGroupIndex - 1).LastItem;
                }
            }
            return prevItem;
        }

        /// <summary>
        /// Mirrors GetPrevItem. It returns the item after the given one, crossing into the next
        /// group's first item at the end of a group. It returns null on an invalid index, on the
        /// last item, or past the last group.
        /// </summary>
        protected Item GetNextItem(int curGroupIndex, int curItemIndex)
        {
            Item nextItem = null;
            if (!IsItemIndexValid(curGroupIndex, curItemIndex) || IsLast(curGroupIndex, curItemIndex))
            {
                return null;
            }

            Group curGroup = GetGroup(curGroupIndex);
            // Before the group's last item, the next item is the neighbour in the same group.
            if (curItemIndex != curGroup.LastItemIndex)
            {
                //not reaching last item in the group, so can swap with item next to
                nextItem = curGroup.GetItem(curItemIndex + 1);
            }
            else
            {
                // At the end of a group, it moves to the first item of the next group if one
                // exists.
                if (curGroupIndex < groupList.Count - 1)
                {
                    nextItem = GetGroup(curGroupIndex + 1).FirstItem;
                }
            }
            return nextItem;
        }

        /// <summary>
        /// Gives the horizontal shift for an item. Only items after the focused item in the same
        /// group are shifted, and only when the state is not Normal. All other items get 0.
        /// </summary>
        protected float GetItemPositionOffset(Item item)
        {
            float offset = 0.0f;
            if (States.Normal != CurrentState)
            {
                if (curFocusGroupIndex == item.groupIndex && curFocusItemIndex < item.index)
                {
                    offset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
                }
            }
            return offset;
        }

        /// <summary>
        /// Returns the extra size an item gains when focused, computed as focused size minus normal
        /// size. Example: normal 300x200 and focused 360x240 give 60x40. An invalid index, a
        /// missing bridge or a null size gives zero.
        /// </summary>
        protected Size GetEnlargeSize(int groupIndex, int itemIndex)
        {
            if (!IsGroupIndexValid(groupIndex) || !IsItemIndexValid(groupIndex, itemIndex))
            {
                TNLog.E(string.Format($"[Name : {Name}] Invalid index : {groupIndex},{itemIndex}"));
                return Size.Zero;
            }

            if (null == itemBridge)
            {
                TNLog.E($"[Name : {Name}] itemBridge = null");
                return Size.Zero;
            }

            Size normalSize = itemBridge.GetNormalSize(groupIndex, itemIndex);
            Size focusSize = itemBridge.GetFocusedSize(groupIndex, itemIndex);
            float width = 0;
            float height = 0;
            if (null != normalSize && null != focusSize)
            {
                width = focusSize.Width - normalSize.Width;
                height = focusSize.Height - normalSize.Height;
            }
            return new Size(width, height);
        }
        /// <summary>
        /// Returns how far the items after a focused item are shoved. It is non-zero only when
        /// shoving is enabled and the state is not Normal. In the Moving state the value is the
        /// width gain plus 2*MoveOffset. In other non-Normal states it is the width gain minus
        /// 2*focusOffset. Example: a width gain of 60 with focusOffset 10 gives 40.
        /// </summary>
        protected float GetPositionMoveOffset(int groupIndex, int itemIndex)
        {
            float offset = 0.0f;
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                TNLog.I($"[Name : {Name}] Index is invalid");
                return offset;
            }

            Size size = GetEnlargeSize(groupIndex, itemIndex);
            if (isFlagShoveItemEnable && States.Normal != CurrentState && null != size)
            {
                float width = size.Width;
                if (States.Moving == CurrentState)
                {
                    offset = width + 2 * MoveOffset;
                }
                else
                {
                    offset = width - 2 * focusOffset;
                }
            }
            return offset;
        }
        /// <summary>
        /// return true if focus move to direction of left
        /// </summary>
        protected bool IsFocusToLeft(int fromGroupIndex, int fromItemIndex, int toGroupIndex, int toItemIndex)
        {
            // The value is set in every branch below.
            bool bIsLeft = false;
            if (toGroupIndex == fromGroupIndex)
            {
                if (toItemIndex < fromItemIndex)
                {
                    bIsLeft = true;
                }
                else
                {
                    bIsLeft = false;
                }
            }
            else if (toGroupIndex < fromGroupIndex)
            {
                bIsLeft = true;
            }
            else
            {
                bIsLeft = false;
            }
            return bIsLeft;
        }
        /// <summary>
        /// Returns the focused/normal size ratio as an X/Y scale, with Z fixed at 1. Example:
        /// widths 360 and 300 give scaleX 1.2. Items that do not need scaling, or that have a null
        /// size, get 1,1,1.
        /// </summary>
        protected Vector3 GetFocusScale(int groupIndex, int itemIndex)
        {
            Size normalSize = itemBridge.GetNormalSize(groupIndex, itemIndex);
            Size focusSize = itemBridge.GetFocusedSize(groupIndex, itemIndex);
            float scaleX = 1.0f;
            float scaleY = 1.0f;

            if (itemBridge.IsNeedScale(groupIndex, itemIndex) && null != normalSize && null != focusSize)
            {
                scaleX = focusSize.Width / normalSize.Width;
                scaleY = focusSize.Height / normalSize.Height;
            }

            return new Vector3(scaleX, scaleY, 1);
        }

        /// <summary>
        /// For scaled items, the select scale is selected/normal. For items that are resized
        /// instead of scaled, it is selected/focused, because ScaleItem has already resized such an
        /// item to the focused size when it gains focus. With a null size, the result is 1,1,1.
        /// </summary>
        protected Vector3 GetSelectScale(int groupIndex, int itemIndex)
        {
            Size normalSize = itemBridge.GetNormalSize(groupIndex, itemIndex);
            Size selectSize = itemBridge.GetSelectedSize(groupIndex, itemIndex);
            Size focusSize = itemBridge.GetFocusedSize(groupIndex, itemIndex);
            float scaleX = 1.0f;
            float scaleY = 1.0f;
            if (itemBridge.IsNeedScale(groupIndex, itemIndex) && null != normalSize && null != selectSize)
            {
                scaleX = selectSize.Width / normalSize.Width;
                scaleY = selectSize.Height / normalSize.Height;
            }
            else if (!itemBridge.IsNeedScale(groupIndex, itemIndex) && null != focusSize && null != selectSize)
            {
                scaleX = selectSize.Width / focusSize.Width;
                scaleY = selectSize.Height / focusSize.Height;
            }

            return new Vector3(scaleX, scaleY, 1);
        }

        /// <summary>
        /// Returns null and logs for an out-of-range index. Otherwise it indexes groupList by
        /// position.
        /// </summary>
        protected Group GetGroup(int groupIndex)
        {
            if (IsGroupIndexValid(groupIndex))
            {
                return groupList.ElementAt(groupIndex);
            }
            TNLog.I($"[Name : {Name}] Invalid group index");
            return null;
        }

        /// <summary>
        /// Validates both indices before looking up the item, so any invalid pair returns null.
        /// </summary>
        protected Item GetItem(int groupIndex, int itemIndex)
        {
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                TNLog.I($"[Name : {Name}] Invalid index");
                return null;
            }
            Group group = GetGroup(groupIndex);

            return group?.GetItem(itemIndex);
        }

        /// <summary>
        /// Stops animations chosen by OR-ing the flags below into aniType. For each flag, the
        /// matching player is stopped only if it exists and is playing. The item flag stops every
        /// group and every loaded item unconditionally, and the floating flag calls StopFloatingAni
        /// without the action.
        /// </summary>
        protected void StopAnimation(int aniType, Animation.EndActions action = Animation.EndActions.Cancel)
        {
            // These local constants share names with the scrollAni and remindAni fields, so the
            // fields are reached through this.
            const int scrollAni = 1;
            const int itemoAni = 2;
            const int remindAni = 8;
            const int floatingAni = 16;
            const int titleAni = 32;
            const int jumpAni = 64;
            const int cancelMovingAniFlag = 128;
            const int pressFeedbackAniFlag = 256;
            // allFlag leaves out floatingAni and bounceAniFlag, and sums to 491.
            const int allFlag = scrollAni | itemoAni | remindAni | titleAni | jumpAni | cancelMovingAniFlag | pressFeedbackAniFlag;
            const int bounceAniFlag = 512;
            const int ignoreFlag = scrollAni | bounceAniFlag;

            // The special value 513 (scroll plus bounce) is widened to 491|512 = 1003. That value
            // stops every player here except the floating animation.
            if (aniType == ignoreFlag)
            {
                aniType = allFlag | bounceAniFlag;
            }

            if ((scrollAni & aniType) != 0 && (null != this.scrollAni) && (this.scrollAni.State == AnimationPlayer.States.Playing))
            {
                this.scrollAni.Stop(action);
            }

            // The item flag covers group-level and item-level animations, stopped with the given
            // action.
            if ((itemoAni & aniType) != 0)
            {
                foreach (Group group in groupList)
                {
                    group?.StopAllAni(action);
                }

                foreach (Item item in loadedItemSet)
                {
                    item?.StopAllAni(action);
                }
            }

            if ((floatingAni & aniType) != 0)
            {
                StopFloatingAni();
            }

            if ((remindAni & aniType) != 0 && (null != this.remindAni) && (this.remindAni.State == AnimationPlayer.States.Playing))
            {
                this.remindAni.Stop(action);
            }

            if ((jumpAni & aniType) != 0 && (null != jumpFocusAni) && (jumpFocusAni.State == AnimationPlayer.States.Playing))
            {
                jumpFocusAni.Stop(action);
            }

            // The title flag controls the scroll bar opacity player.
            if ((titleAni & aniType) != 0 && (null != scrollBarOpacityAni) && (scrollBarOpacityAni.State == AnimationPlayer.States.Playing))
            {
                scrollBarOpacityAni.Stop(action);
            }

            if ((cancelMovingAniFlag & aniType) != 0 && (null != cancelMovingAni) && (cancelMovingAni.State == AnimationPlayer.States.Playing))
            {
                cancelMovingAni.Stop(action);
            }

            if ((pressFeedbackAniFlag & aniType) != 0 && (null != pressFeedbackAni) && (pressFeedbackAni.State == AnimationPlayer.States.Playing))
            {
                pressFeedbackAni.Stop(action);
            }

            if ((bounceAniFlag & aniType) != 0 && (null != bounceAni) && (bounceAni.State == AnimationPlayer.States.Playing))
            {
                TNLog.I($"[Name : {Name}] StopBounceAni!!");
                // aniType 1 : ignore bounce ani to stop
                // aniType 512 : ignore scrollAni to stop
                bounceAni.Stop(action);
                if (aniType == allFlag)
                {
                    bounceAni.Stop(action);
                }
            }
        }

        /// <summary>
        /// Restarts the idle countdown that leads to the remind motion. It does nothing while
        /// moving an item, when animations or breathing are disabled, or without focus. The timer
        /// is created once, with its tick handler attached, on first use.
        /// </summary>
        protected void ResetRemindTimer()
        {
            TNLog.I($"[Name : {Name}]isAnimationEnable : {isAnimationEnable}  isBreathAniEnable : {isBreathAniEnable}");
            if ((CurrentState == States.Moving || !isAnimationEnable) || !isBreathAniEnable)
            {
                return;
            }

            if (!HasFocused())
            {
                TNLog.E($"[Name : {Name}] don't have focus, ignore!!");
                return;
            }

            if (null == remindTimer)
            {
                remindTimer = new Timer(remindTimerInterval);
                remindTimer.Tick += OnReminderTimer;
            }
            // Stops both timers, then starts the remind timer again so the interval counts from
            // this call.
            StopRemindTimer();
            if (null != remindTimer)
            {
                remindTimer.Start();
            }
        }

        /// <summary>
        /// Stops the remind timer and the looping remind timer. Either one may still be null.
        /// </summary>
        protected void StopRemindTimer()
        {
            if (null != remindTimer)
            {
                remindTimer.Stop();
            }
            if (null != loopRemindTimer)
            {
                loopRemindTimer.Stop();
            }
        }

        /// <summary>
        /// Static helper for a plain Animation. It is a no-op for null or for an animation that is
        /// not playing.
        /// </summary>
        internal static void StopAnimation(Animation animation, Animation.EndActions action = Animation.EndActions.Cancel)
        {
            if ((null != animation) && (animation.State == Animation.States.Playing))
            {
                animation.Stop(action);
            }
        }

        /// <summary>
        /// Sets the direction and contrast flags, builds the clipped scroll area containing the
        /// item group, and creates the collections and every animation player with its Finished
        /// handler. It then resets the focus indices, subscribes to focus, relayout and direction
        /// events, sets up gestures and initialises the remind timer.
        /// </summary>
        private void Initialize()
        {
            //TV controls are located with RTL/LTR layout since 4.0
            IsRTL = SystemProperty.Instance.UIDirection == UIDirection.RTL;

            IsHighContrast = SystemProperty.Instance.HighContrast;


            //Appear animation type 
            AppearAnimation = AppearAnimationType.FirstScreen;

            //Skin structure
            scrollArea = new View { PositionUsesPivotPoint = true, ParentOrigin = ParentOrigin.CenterLeft, PivotPoint = PivotPoint.CenterLeft, ClippingMode = ClippingModeType.ClipToBoundingBox };
            // Scrolling moves itemGroup inside this clipped area, so items outside the area's
            // bounds are not drawn.
            this.Add(scrollArea);

            //If there is no child renderable, ClippingMode.ClipChildren is not work
            focusRangeWidth = 0.0f;
            // With focusRangeWidth 0, the scroll range spans the full width as it stands now: x 0,
            // width SizeWidth.
            scrollRange = new Rect(focusRangeWidth, 0.0f, SizeWidth - focusRangeWidth * 2.0f, SizeHeight);

            //Group
            groupList = new List<Group>();

            // The pan handler moves this view's PositionX to scroll.
            itemGroup = new View { PositionUsesPivotPoint = true, ParentOrigin = ParentOrigin.CenterLeft, PivotPoint = PivotPoint.CenterLeft };
            scrollArea.Add(itemGroup);

            itemGroupRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);

            // ItemView
            loadedItemSet = new HashSet<Item>();
            // All -1 values mean that no items are loaded yet.
            loadedItemsRange = new Range(-1, -1, -1, -1);
            recycledDividers = new List<View>();

            // ScrollBar
            scrollBar = null;

            // Animation
            animationQueue = new Queue<Animation>();

            scrollAni = new AnimationPlayer(scrollAniDuration, AnimatorType.NUIAnimator);
            scrollAni.Finished += OnScrollAniFinished;

            itemAni = new Animation(BASIC_DURATION);
            itemAni.DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);
            itemAni.Finished += OnItemAniFinished;

            bounceAni = new AnimationPlayer(AnimatorType.PhysicsAnimator);
            // The bounce curve is picked from hasFixArea as it is when Initialize runs.
            bounceAni.DefaultAnimationCurve = (AnimationCurve)(hasFixArea ? Constants.BOUNCE_MIDDLE : Constants.BOUNCE_OUT);
            bounceAni.Finished += OnBounceAniFinished;

            // Covers the whole remind timeline, up to the end of the second breath-in.
            remindAni = new AnimationPlayer(3 * remindBreathOutDuration + remindIntervalDuration + remindBreathInDuration + 2, AnimatorType.NUIAnimator);
            remindAni.Finished += OnRemindAniFinished;

            // The floating duration is split into a one-fifth lead-in and a four-fifths looping
            // part. Example: 1000 gives 200 and 800.
            leadFloatingAni = new AnimationPlayer(floatingAniDuration / 5, AnimatorType.NUIAnimator);
            leadFloatingAni.DefaultAnimationCurve = AnimationCurve.Airy;
            leadFloatingAni.Finished += OnLeadFloatingAniFinished;

            floatingAni = new AnimationPlayer(floatingAniDuration * 4 / 5, AnimatorType.NUIAnimator);
            floatingAni.Looping = true;
            floatingAni.Finished += OnFloatingAniFinished;

            scrollBarOpacityAni = new AnimationPlayer(scrollBarOpacityAniDuration, AnimatorType.NUIAnimator);
            scrollBarOpacityAni.Finished += OnScrollBarOpacityAniFinished;

            jumpFocusAni = new AnimationPlayer(jumpFocusAniDuration, AnimatorType.NUIAnimator);
            jumpFocusAni.DefaultAnimationCurve = AnimationCurve.Basic;
            jumpFocusAni.Finished += OnJumpFocusAniFinished;

            appearAnimation = new AnimationPlayer(AnimatorType.PhysicsAnimator);
            appearAnimation.Finished += OnAppearAnimationFinished;

            // Shares OnAppearAnimationFinished with the physics-based appear animation.
            ambientAppearAnimation = new AnimationPlayer(1000, AnimatorType.NUIAnimator);
            ambientAppearAnimation.DefaultAnimationCurve = AnimationCurve.SinInOut;
            ambientAppearAnimation.Finished += OnAppearAnimationFinished;

            cancelMovingAni = new AnimationPlayer(cancelMovingAniDuration, AnimatorType.NUIAnimator);
            cancelMovingAni.Finished += OnCancelMovingAniFinished;

            // No Finished handler is attached to this player.
            pressFeedbackAni = new AnimationPlayer(584, AnimatorType.NUIAnimator);
            pressFeedbackAni.DefaultAnimationCurve = AnimationCurve.Basic;

            // This player also has no Finished handler.
            indicatorAni = new AnimationPlayer(BASIC_DURATION, AnimatorType.NUIAnimator);

            deleteAnimation = new AnimationPlayer(DELETE_DURATION, AnimatorType.NUIAnimator);
            deleteAnimation.Finished += OnDeleteAnimationFinished;

            toHomeAnimation = new AnimationPlayer(TOHOME_DURATION, AnimatorType.NUIAnimator);
            toHomeAnimation.Finished += OnToHomeAnimationFinished;

            parallaxAnimation = new AnimationPlayer(AnimatorType.NUIAnimator);
            parallaxAnimation.Finished += OnParallaxAnimationFinished;

            // Focus starts at group 0, item 0, and the old focus is set to the same position.
            curFocusGroupIndex = 0;
            curFocusItemIndex = 0;
            oldFocusGroupIndex = 0;
            oldFocusItemIndex = 0;
            pressCount = 0;

            isDisposed = false;

            jumpToItem = null;

            this.FocusGained += OnFocusGained;
            // Connects OnFocusLost above to the view's focus-lost event.
            this.FocusLost += OnFocusLost;
            this.Relayout += OnListRelayout;

            //4.0: setting default direction wich deviceInfo
            this.UIDirectionChangedEvent += OnUIDirectionChangedEvent;

            // Gesture
            panGestureDetector = new PanGestureDetector();
            panGestureDetector.AddDirection(PanGestureDetector.DirectionHorizontal);
            // Only horizontal pans on the item group are detected.
            panGestureDetector.Attach(this.itemGroup);
            panGestureDetector.Detected += OnPanGestureDetected;

            // The tap detector is created and given its handler here without being attached to a
            // view. viewItemMap starts empty.
            itemTapDetector = new TapGestureDetector();
            itemTapDetector.Detected += OnItemTapGestureDetected;
            viewItemMap = new Dictionary<View, Item>();
            InitRemindTimer(remindTimerInterval);
        }

        /// <summary>
        /// Drags and flings itemGroup horizontally. Started stops and clears any scroll animation.
        /// Continuing follows the finger. Finished projects a fling from the velocity and animates
        /// to it. In both movement phases the X offset is kept within [scrollArea width - content
        /// width, 0], and loaded items are updated before the group moves.
        /// </summary>
        private void OnPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
        {
            if (e.PanGesture.State == Gesture.StateType.Started)
            {
                if(scrollAni.State == AnimationPlayer.States.Playing)
                {       
                    // Stops the running scroll with StopFinal and clears its queued targets, so
                    // the drag starts from a settled position.
                    scrollAni.Stop(AnimationPlayer.EndActions.StopFinal);
                }
                scrollAni.Clear();
            }
            else if (e.PanGesture.State == Gesture.StateType.Continuing)
            {
                // Dragging applies only when the content is wider than the visible area.
                if(itemGroupRect.W > scrollArea.SizeWidth)
                {
                    itemGroupRect.X += e.PanGesture.Displacement.X;
                    // Clamp example: area 1920 and content 3000 limit X to the range [-1080, 0]. A
                    // value just above 0, within EPSINON, is left as it is.
                    if(itemGroupRect.X > EPSINON)
                    {
                        itemGroupRect.X = 0;
                    }
                    else if(itemGroupRect.X < (scrollArea.SizeWidth - itemGroupRect.W))
                    {
                        itemGroupRect.X = scrollArea.SizeWidth - itemGroupRect.W;
                    }

                    // Loaded items are refreshed for the new offset before the group is moved
                    // there. Nothing happens if the offset did not change.
                    if(!itemGroup.PositionX.Equals(itemGroupRect.X))
                    {
                        UpdateLoadedItems(new Position(itemGroupRect.X, itemGroupRect.Y, 0), false, true);
                        itemGroup.PositionX = itemGroupRect.X;
                    }
                }
            }
            else if(e.PanGesture.State == Gesture.StateType.Finished)
            {
                Console.WriteLine($"===={itemGroupRect.X}, {e.PanGesture.Velocity.X}");
                // Content that is not wider than the area cannot scroll, so a fling is ignored.
                if ((itemGroupRect.W - scrollArea.SizeWidth) < 0.000001f)
                {
                    return;
                }

                // The fling distance is velocity times 300. Example: a velocity of -2 adds -600
                // before clamping.
                itemGroupRect.X += e.PanGesture.Velocity.X * 300;
                if (itemGroupRect.X > EPSINON)
                {
                    itemGroupRect.X = 0;
                }
                else if (itemGroupRect.X < (scrollArea.SizeWidth - itemGroupRect.W))
                {
                    itemGroupRect.X = scrollArea.SizeWidth - itemGroupRect.W;
                }

                bool bAni = false;
                if (!itemGroup.PositionX.Equals(itemGroupRect.X))
                {
                    UpdateLoadedItems(new Position(itemGroupRect.X, itemGroupRect.Y, 0), true, false);
                    // Animates PositionX to the clamped target over the 0-to-300 range, matching
                    // the 300 factor used for the fling.
                    scrollAni.AnimateTo(itemGroup, "PositionX", itemGroupRect.X, 0, 300);
                    bAni = true;
                }

                // Plays only when a target was queued, meaning the target differs from the current
                // position.
                if(bAni)
                {
                    scrollAni.Play();
                }
            }
        }
    }
}
