/*
 * Keeps the horizontal list's groups and items in step with its data bridge. OnDataChange receives
 * each change event, stops any delete animation, and dispatches by change type to add, insert,
 * delete, update, reload or reset routines. Those routines edit the shared groupList and each
 * Item's rect, shift everything to the right by the width gained or lost, and correct the focus
 * and saved original indices. Most of them then call Load and AdjustElementsPosition. Views and
 * dividers leaving the list are parked in recycle lists, with item views kept per bridge item
 * type. AddToHome and InsertToHome add an item the same way and then start moving mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;


namespace Tizen.TV.NUI
{
    /// <summary>
    /// LinearView arranges its children only on a single dimension only horizontally.
    /// </summary>
    public partial class LinearView : Control
    {
        /// <summary>
        /// Parks a view that leaves the list in the recycle list for its bridge item type. Hide is
        /// wrapped between BeforeHide and AfterHide notices, so the bridge can react on both sides
        /// of the change.
        /// </summary>
        private void AddRecycleView(int groupIndex, int itemIndex, View view)
        {
            TNLog.I(string.Format("[Name : " + Name + "] delete item and add it to recycle bin"));

            if (null == itemBridge)
            {
                TNLog.E(string.Format("[Name : " + Name + "] itemBridge is null."));

                return;
            }

            // Types index into recycledViews, so a type at or above viewTypeCount has no list.
            // Such a view is not kept, and only the log reports it.
            int type = itemBridge.GetItemType(groupIndex, itemIndex);

            if (type >= viewTypeCount)
            {
                TNLog.I(string.Format("[Name : " + Name + "] AddRecycleView viewType larger than viewTypeCount"));

                return;
            }

            if (view != null)
            {
                itemBridge.ItemVisibleChange(groupIndex, itemIndex, view, LinearBridge.ItemVisibleChangeType.BeforeHide);
                view.Hide();
                itemBridge.ItemVisibleChange(groupIndex, itemIndex, view, LinearBridge.ItemVisibleChangeType.AfterHide);

                // Scale is reset to 1, so a view that was scaled while in use comes back at normal
                // size when GetRecycleView hands it out.
                view.Scale = new Vector3(1F, 1F, 1F);
                recycledViews[type].Add(view);
            }
        }

        /// <summary>
        /// Returns the most recently parked view for the item's bridge type, shown between
        /// BeforeShow and AfterShow notices. It returns null when the bridge is missing, the type
        /// is out of range, or that type's bin is empty.
        /// </summary>
        private View GetRecycleView(int groupIndex, int itemIndex)
        {
            if (null == itemBridge)
            {
                TNLog.E(string.Format("[Name : " + Name + "] itemBridge is null"));

                return null;
            }

            int type = itemBridge.GetItemType(groupIndex, itemIndex);

            if (type >= viewTypeCount)
            {
                TNLog.I(string.Format("[Name : " + Name + "] AddRecycleView viewType larger than viewTypeCount"));

                return null;
            }

            View resultView = null;
            int recycledCount = recycledViews[type].Count;

            if (0 != recycledCount)
            {
                // Taking the last entry makes each bin a stack: with three views of one type
                // parked, the third one parked is the first reused.
                resultView = recycledViews[type][recycledCount - 1];
                recycledViews[type].Remove(resultView);
            }

            if (null != resultView)
            {
                itemBridge.ItemVisibleChange(groupIndex, itemIndex, resultView, LinearBridge.ItemVisibleChangeType.BeforeShow);
                resultView.Show();
                itemBridge.ItemVisibleChange(groupIndex, itemIndex, resultView, LinearBridge.ItemVisibleChangeType.AfterShow);
            }

            return resultView;
        }

        /// <summary>
        /// Empties every bin. Item views go back to the bridge through UnloadItemByViewType with
        /// the type they were parked under, and parked dividers are disposed here.
        /// </summary>
        private void ClearRecycleBin()
        {
            for (var type = 0; type < viewTypeCount; type++)
            {
                for (int i = 0; i < recycledViews[type].Count; ++i)
                {
                    UnloadRecycledView(type, recycledViews[type][i]);
                }

                // The per-type list is cleared only after the loop, so the indices stay stable
                // while its views are unloaded.
                recycledViews[type].Clear();
            }

            foreach (var view in recycledDividers)
            {
                if (view != null)
                {
                    view.Dispose();
                }
            }

            recycledDividers.Clear();
        }

        /// <summary>
        /// Relies on itemBridge being set when it is called.
        /// </summary>
        private void UnloadRecycledView(int viewType, View view)
        {
            itemBridge.UnloadItemByViewType(viewType, view);
        }

        /// <summary>
        /// Null dividers are ignored. A kept divider is hidden but not detached here, so reusing it
        /// only needs Show.
        /// </summary>
        private void AddRecycleDivider(View divider)
        {
            if (divider == null)
            {
                return;
            }

            if (recycledDividers != null)
            {
                divider.Hide();
                recycledDividers.Add(divider);
            }
        }

        /// <summary>
        /// Hands back the last parked divider, shown again and taken out of the list. Returns null
        /// when no divider is parked.
        /// </summary>
        private View GetRecycleDivider()
        {
            View returnView = null;
            if (recycledDividers != null)
            {
                if (recycledDividers.Count != 0)
                {
                    returnView = recycledDividers.ElementAt(recycledDividers.Count - 1);
                    returnView.Show();
                    recycledDividers.Remove(returnView);
                }
            }
            return returnView;
        }

        /// <summary>
        /// Adds or removes the divider of the very last item in the whole list. Returns early if
        /// there is no group or no item. It also returns early if the divider is already in the
        /// requested state, so calling it twice with the same flag changes nothing more.
        /// </summary>
        private void ToggleLastItemDivider(bool isShow)
        {
            Group lastGroup = groupList.LastOrDefault<Group>();
            if (lastGroup == null || groupList.Count <= 0)
            {
                TNLog.I(string.Format("[Name : " + Name + "] Error! Last group is null."));
                return;
            }
            Item lastItem = lastGroup.LastItem;

            if (lastItem == null || lastGroup.ItemCount <= 0)
            {
                TNLog.I(string.Format("[Name : " + Name + "] Error! Last item is null."));
                return;
            }

            if (isShow)
            {
                if (lastItem.divider != null)
                {
                    TNLog.I(string.Format("[Name : " + Name + " There is already divider in item."));
                    return;
                }
                AddItemDivider(lastItem);
            }
            else
            {
                if (lastItem.divider == null)
                {
                    TNLog.I(string.Format("[Name : " + Name + "] There is no divider in item."));
                    return;
                }
                // The divider is detached from itemGroup and the item's reference is dropped, so a
                // later call with true builds a fresh one through AddItemDivider.
                itemGroup.Remove(lastItem.divider);
                lastItem.divider = null;
            }
        }

        /// <summary>
        /// Asks the group's last item to hide its divider rather than remove it. A null group or a
        /// group with no last item is skipped.
        /// </summary>
        private void HideLastItemDivider(Group targetGroup)
        {
            if (targetGroup?.LastItem != null)
            {
                targetGroup.LastItem.HideDivider();
            }
        }

        /// <summary>
        /// When size changed, this callback is called.
        /// </summary>
        private void OnListRelayout(object source, EventArgs e)
        {
            TNLog.I(string.Format("[Name : " + Name + "] View OnRelayout EVENT callback...."));

            // The scroll range is the view's width minus a focus margin on each side. With width
            // 1920 and FocusRangeWidth 100, X is 100 and W is 1720.
            scrollRange.X = FocusRangeWidth;
            scrollRange.Y = 0;
            scrollRange.W = SizeWidth - FocusRangeWidth * 2;
            scrollRange.H = SizeHeight;

            foreach (Group group in groupList)
            {
                // Every group takes the list's height, and each group divider is stretched to that
                // height while keeping its own width.
                group.rect.H = SizeHeight;
                if (group.divider)
                {
                    group.divider.Size = new Size(group.divider.SizeWidth, SizeHeight, 0);
                }
            }

            TNLog.I(string.Format("[Name : " + $"{Name}" + "] " + string.Format("width = {0} height = {1}", SizeWidth, SizeHeight)));

            // Layout is rebuilt only once the bridge reports groups. If the list holds focus,
            // OnFocusGained runs again against the new layout.
            if (itemBridge != null && itemBridge.GetGroupCount() != 0)
            {
                InitLoad();

                if (HasFocus())
                {
                    OnFocusGained(this, null);
                }
            }
        }

        /// <summary>
        /// The log line reads param 0 to 3 before the switch, so each event must carry at least
        /// four entries. Their meaning depends on ChangeType, as decoded in each case below.
        /// </summary>
        private void OnDataChange(object o, LinearBridge.DataChangeEventArgs e)
        {
            TNLog.I(string.Format("[Name : " + $"{Name}" + "] " + string.Format("OnDataChange" + " - " + e.ChangeType.ToString() + " para[0] : " + e.param[0] + " para[1] : " + e.param[1] + " para[2] : " + e.param[2] + " para[3] : " + e.param[3])));

            // Any delete animation is stopped before the layout is edited, because the handlers
            // below move and unload items it may be acting on.
            StopDeleteAni();

            switch (e.ChangeType)
            {
                case LinearBridge.DataChangeEventType.Add:
                    AddItem(e.param[0]);
                    break;
                case LinearBridge.DataChangeEventType.Remove:
                    // param[1] == -1 means you remove whole group.
                    if (e.param[1] == -1)
                    {
                        // param[3] of 1 is passed on as the group's animation flag, and any other
                        // value passes false.
                        DeleteGroup(e.param[0], e.param[3] == 1 ? true : false);
                    }
                    else
                    {
                        // For an item range, param holds the group, the first item, the number of
                        // items and the animation flag, in that order.
                        DeleteItem(e.param[0], e.param[1], e.param[2], e.param[3]);
                    }
                    break;
                case LinearBridge.DataChangeEventType.Insert:
                    // param[2] == 0 means you insert item.

                    if (e.param[2] == 0)
                    {
                        // Plain inserts pass false for animation. InsertToHome events with the
                        // flag off use this same method with true.
                        InsertItem(e.param[0], e.param[1], false);
                    }
                    else
                    {
                        // For a group insert, param[0] is the group index and param[1] of 1 turns
                        // on the scale and fade in.
                        InsertGroup(e.param[0], e.param[1] == 1 ? true : false);
                    }
                    break;
                case LinearBridge.DataChangeEventType.Clear:
                    ResetLinearView();
                    break;
                case LinearBridge.DataChangeEventType.Load:
                    {
                        // no matter group, no matter item, load all item each unit.
                        if (itemBridge.GetTotalCount() == 0)
                        {
                            // no data scenario including group, empty.
                            break;
                        }
                        // After Load, param[3] goes to AdjustElementsPosition as a boolean, with
                        // any nonzero value meaning true.
                        Load();
                        var bSaveScroll = e.param[3] == 0 ? false : true;

                        AdjustElementsPosition(bSaveScroll);

                        // param[1] of -1 means no item needs refreshing. Otherwise each already
                        // created item from param[1] to the end of group param[0] gets UpdateItem
                        // with its current view.
                        if (e.param[1] != -1)
                        {
                            // after load call, update loaded item with new size
                            var updateGroupIndex = e.param[0];
                            var updateItemIndex = e.param[1];
                            var targetGroup = GetGroup(updateGroupIndex);
                            // Example: the bridge reports 5 items, the group holds 3, and param[1]
                            // is 1. Items 1 and 2 are updated, and 3 and 4 are skipped by the
                            // check below because the group does not hold them yet.
                            for (var itemIndex = updateItemIndex; itemIndex < itemBridge.GetItemCount(updateGroupIndex); itemIndex++)
                            {
                                if (itemIndex >= targetGroup.ItemCount)
                                {
                                    continue;
                                }

                                var item = targetGroup.GetItem(itemIndex);
                                if (item != null && (item.itemView != null))
                                {
                                    // data set is changed after item load, so let onupdate call
                                    itemBridge.UpdateItem(updateGroupIndex, itemIndex, item.itemView);
                                }
                            }
                        }

                        // CurrentState is set to Normal before OnFocusGained is called again, so
                        // the handler starts from a non-focused state.
                        if (CurrentState == States.Focused)
                        {
                            CurrentState = States.Normal;
                            OnFocusGained(this, null);
                        }
                        break;
                    }
                case LinearBridge.DataChangeEventType.Reset:
                    RequestLayout();
                    // The item type count is reread from the bridge before InitLoad, so the types
                    // checked by the recycle bins match the current data.
                    SetViewTypeCount(itemBridge.GetItemTypeCount());
                    InitLoad();
                    // Unlike Load, Reset also leaves Moving state and refocuses.
                    if (CurrentState == States.Focused || CurrentState == States.Moving)
                    {
                        CurrentState = States.Normal;
                        OnFocusGained(this, null);
                    }
                    break;
                case LinearBridge.DataChangeEventType.Update:
                    {
                        var groupIndex = e.param[0];
                        var itemIndex = e.param[1];
                        // param[2] chooses the kind of update: 0 refreshes the item, 1 unloads it,
                        // and 2 resizes it to the bridge's new normal width.
                        switch (e.param[2])
                        {
                            case 0:
                                UpdateItem(groupIndex, itemIndex);
                                break;
                            case 1:
                                UnloadItem(GetItem(groupIndex, itemIndex));
                                break;
                            case 2:
                                {
                                    var item = GetItem(groupIndex, itemIndex);
                                    var newSize = itemBridge.GetNormalSize(groupIndex, itemIndex);
                                    // moveWidth is the old width minus the new width, which is how
                                    // far everything to the right moves left. With no Item found,
                                    // it starts at minus the new width. Example: an item shrinking
                                    // from 300 to 200 gives moveWidth 100, so each later item,
                                    // each later group and the group width lose 100.
                                    var moveWidth = -newSize.Width;
                                    if (item != null)
                                    {
                                        moveWidth = item.rect.W - newSize.Width;
                                        item.rect.W = newSize.Width;
                                    }
                                    var group = GetGroup(groupIndex);
                                    // Only later items in the same group move; earlier items keep
                                    // their X.
                                    for (var nextItemIndex = itemIndex + 1; nextItemIndex < group.ItemCount; nextItemIndex++)
                                    {
                                        var nextItem = group.GetItem(nextItemIndex);
                                        nextItem.rect.X -= moveWidth;
                                    }
                                    group.rect.W -= moveWidth;
                                    // Later groups and all their items move by the same amount, so
                                    // the gaps between groups are kept.
                                    for (var nextGroupIndex = groupIndex + 1; nextGroupIndex < groupList.Count; nextGroupIndex++)
                                    {
                                        var nextGroup = GetGroup(nextGroupIndex);
                                        nextGroup.rect.X -= moveWidth;
                                        foreach (var nextItem in nextGroup.ItemList)
                                        {
                                            nextItem.rect.X -= moveWidth;
                                        }
                                    }
                                    // itemGroupRect and the real itemGroup width change together,
                                    // so the layout rect and the container view stay in step.
                                    itemGroupRect.W -= moveWidth;
                                    itemGroup.SizeWidth -= moveWidth;
                                    LoadItem(item);
                                    // In right-to-left layout, PositionX is recomputed from
                                    // itemGroupRect.X through GetViewPositionX after the width
                                    // change.
                                    if (IsRTL)
                                    {
                                        itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
                                    }

                                    AdjustElementsPosition(false);
                                    break;
                                }
                            default:
                                break;
                        }
                        break;
                    }
                case LinearBridge.DataChangeEventType.AddToHome:
                    {
                        // param[1] of 1 adds the item and enters moving mode. Any other value is
                        // an ordinary add.
                        if (e.param[1] == 1) // boolean to int
                        {
                            AddToHome(e.param[0]);
                        }
                        else
                        {
                            AddItem(e.param[0]);
                        }
                        break;
                    }
                case LinearBridge.DataChangeEventType.InsertToHome:
                    {
                        // param[2] of 1 inserts and enters moving mode. Otherwise the item is
                        // inserted with animation on.
                        if (e.param[2] == 1) // boolean to int
                        {
                            InsertToHome(e.param[0], e.param[1]);
                        }
                        else
                        {
                            InsertItem(e.param[0], e.param[1], true);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Appends at most one item per call: the first item the bridge has but the group does not
        /// hold yet, sized from the bridge. Example: a bridge count of 4 and a list count of 3 add
        /// the item at index 3. When the counts match, nothing is appended, but Load and the
        /// position update still run.
        /// </summary>
        private void AddItem(int groupIndex = 0)
        {
            int dataCount = itemBridge.GetItemCount(groupIndex);
            int addedCount = GetItemCount(groupIndex);

            if (dataCount > addedCount)
            {
                var lastItem = itemBridge.GetNormalSize(groupIndex, addedCount);
                AddItemToLast(lastItem.Width, lastItem.Height, groupIndex, false);
            }

            // The former last item gets its divider shown, since it is no longer last once an item
            // is appended. It is skipped when that item has no view.
            if (addedCount > 0)
            {
                //Find previous item which has divider.
                var lastAddedItem = GetGroup(groupIndex)?.GetItem(addedCount - 1);
                if (null != (lastAddedItem?.itemView))
                {
                    lastAddedItem.ShowDivider();
                }
            }

            Load();
            AdjustElementsPosition(true);

            // With a fixed area, adds to group 0 ask IsNeedScroll about the current focus. When it
            // reports true, itemGroup jumps at once to the returned X.
            if (hasFixArea == true && groupIndex == 0)
            {
                Position resultPos;
                if (IsNeedScroll(false, curFocusGroupIndex, curFocusItemIndex, out resultPos, true) == true)
                {
                    itemGroupRect.X = resultPos.X;
                    itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
                }
            }
        }

        /// <summary>
        /// Removes deleteItemNum items starting at deleteItemIndex, then shifts later items and
        /// groups left and fixes indices and focus. Finally it moves itemGroupRect by the change in
        /// the focused item's X, so the focused item keeps its place.
        /// </summary>
        private void DeleteItem(int groupIndex, int deleteItemIndex, int deleteItemNum, int withAni)
        {
            TNLog.I(string.Format("[Name : {0}] groupIndex = {1} fromItemIndex = {2} deleteItemNum = {3}", Name, groupIndex, deleteItemIndex, deleteItemNum));
            if (!IsItemIndexValid(groupIndex, deleteItemIndex))
            {
                return;
            }

            Group group = GetGroup(groupIndex);
            Item deleteItem = null;
            // deleteItemEndIndex is exclusive. A range running past the group's end is rejected
            // before anything changes.
            var deleteItemEndIndex = deleteItemIndex + deleteItemNum;

            if (deleteItemEndIndex > group.ItemCount)
            {
                TNLog.I(string.Format("[Name : " + Name + "] Error!!! Delete Index is Bigger than item count in list."));
                return;
            }

            // The focused item's X before the delete is saved, so the scroll correction can be
            // computed afterwards.
            float originFocusWidthX = 0;
            var item = GetItem(curFocusGroupIndex, curFocusItemIndex);
            if (null != item)
            {
                originFocusWidthX = item.rect.X;
            }

            var requireBounceItem = false;
            float deltaWidth = 0;
            // Group 0 uses fixAreaItemSpace when a fixed area is present, so the removed width
            // counts the gap actually used there.
            var gap = ((hasFixArea == true) && (groupIndex == 0)) ? fixAreaItemSpace : itemSpace;

            for (var index = deleteItemIndex; index < deleteItemEndIndex; ++index)
            {
                TNLog.I(string.Format("[Name : {0}] DeleteItem delete item = {1}", Name, index));
                // Sizes are read from the bridge at the original indices, since it still holds the
                // removed items during this event. Example: two items of width 200 with a gap of
                // 20 give deltaWidth 440.
                deltaWidth += itemBridge.GetNormalSize(groupIndex, index).Width + gap;

                // The same index is read on each pass because RemoveItem below closes the gap,
                // which brings the next item down to deleteItemIndex.
                deleteItem = group.GetItem(deleteItemIndex);
                if (loadedItemSet.Contains(deleteItem))
                {
                    // Only a single animated delete that is not the last item unloads with the
                    // animation flag. It also records the next item's position for the bounce
                    // played at the end.
                    if (1 == withAni && deleteItemNum == 1 && IsLast(groupIndex, deleteItemIndex) == false)
                    {
                        UnloadItem(deleteItem, true, true);
                        requireBounceItem = true;

                        if (GetGroup(groupIndex).LastItemIndex >= deleteItemIndex)
                        {
                            // next item in the same group
                            deleteNextGroupIndex = groupIndex;
                            deleteNextItemIndex = deleteItemIndex;
                        }
                        else if (groupIndex != groupList.Count - 1)
                        {
                            // otherwise, focus next group
                            deleteNextGroupIndex++;
                            deleteNextItemIndex = 0;
                        }
                        else
                        {
                            // last item in last group
                            deleteNextGroupIndex = -1;
                            deleteNextItemIndex = -1;
                        }
                    }
                    else
                    {
                        UnloadItem(deleteItem, true, false);
                    }
                }

                group.RemoveItem(deleteItem);

                // The saved original position moves back one place for each removed index at or
                // before it.
                if (groupIndex == originalGroupIndex && index <= originalItemIndex)
                {
                    --originalItemIndex;
                }
            }

            // The group's new last item hides its divider, since nothing follows it now.
            HideLastItemDivider(group);

            // Each item after the gap takes an index reduced by the count removed and moves left
            // by deltaWidth. For Control views, the voice index shifts by the same count.
            for (var updateIndex = deleteItemIndex; updateIndex < group.ItemCount; ++updateIndex)
            {
                deleteItem = group.GetItem(updateIndex);
                deleteItem.index -= deleteItemNum;
                deleteItem.rect.X -= deltaWidth;

                if (deleteItem.itemView != null && deleteItem.itemView as Control != null)
                    ((Control)(deleteItem.itemView)).VoiceIndex.IndexOfYAxis -= deleteItemNum;
            }

            // Adjust current focus
            if (curFocusGroupIndex == groupIndex)
            {
                // If focus was inside the removed range, it goes, in order of preference, to the
                // item now at deleteItemIndex, the first item of the next group, the new last item
                // of this group, or the last item of the previous group. When none of these
                // exists, focus stays as it is.
                if (curFocusItemIndex >= deleteItemIndex && curFocusItemIndex < deleteItemEndIndex)
                {
                    if (GetGroup(groupIndex).LastItemIndex >= deleteItemIndex)
                    {
                        // focus on the item that moved into the deleted place
                        curFocusItemIndex = deleteItemIndex;
                    }
                    else if (groupIndex != groupList.Count - 1)
                    {
                        // otherwise, focus next group
                        curFocusGroupIndex++;
                        curFocusItemIndex = 0;
                    }
                    else if (GetGroup(groupIndex).ItemCount > 0)
                    {
                        // if last group has item, focus on last item in last group
                        curFocusItemIndex = deleteItemIndex - 1;
                    }
                    else if (groupIndex != 0)
                    {
                        // otherwise, focus last item in previous group
                        curFocusGroupIndex--;
                        curFocusItemIndex = GetGroup(curFocusGroupIndex).LastItemIndex;
                    }
                    // all items delete, keep the focus
                }
                else if (curFocusItemIndex >= deleteItemEndIndex)
                {
                    // Focus after the range slides back by the number of items removed.
                    curFocusItemIndex -= deleteItemNum;
                }
            }
            tagFocusGroupIndex = curFocusGroupIndex;
            tagFocusItemIndex = curFocusItemIndex;

            //Decrease group width to right
            group.rect.W -= deltaWidth;
            // Later groups move left by the removed width, matching the narrower group.
            ShiftRightGroups(groupIndex, -deltaWidth);

            //Calculate offset
            float targetFocusWidthX = 0;
            var selected = GetItem(curFocusGroupIndex, curFocusItemIndex);
            if (selected != null)
            {
                targetFocusWidthX = selected.rect.X;
            }

            // Example: the focus was at X 900 before and is at 460 after, giving offsetX -440.
            // itemGroupRect.X then grows by 440, and the focused item keeps its place on screen.
            // Differences under EPSINON are ignored.
            var offsetX = targetFocusWidthX - originFocusWidthX;
            if (Math.Abs(offsetX) >= EPSINON)
            {
                itemGroupRect.X = itemGroupRect.X - offsetX;
            }

            if (requireBounceItem)
            {
                // The bridge lets the removed item go only after telling the list (LinearBridge.Remove),
                // so in its data the focused item is still at its index from before the delete.
                PlayDeleteAnimation(curFocusGroupIndex == groupIndex && curFocusItemIndex >= deleteItemIndex ? curFocusItemIndex + deleteItemNum : curFocusItemIndex);
            }
        }

        /// <summary>
        /// Inserting at the current count is an append and goes through AddItem. Any other index
        /// must pass IsItemIndexValid.
        /// </summary>
        private void InsertItem(int groupIndex, int itemIndex, bool bAni = false)
        {
            TNLog.I(string.Format("[Name : {0}] groupIndex = {1} itemIndex = {2}", Name, groupIndex, itemIndex));
            if (itemIndex == GetItemCount(groupIndex))
            {
                AddItem(groupIndex);
                return;
            }

            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                return;
            }

            int backupfocusItemIndex = curFocusItemIndex;
            var insertedSize = itemBridge.GetNormalSize(groupIndex, itemIndex);

            // CommonInsert updates the layout for the new item before Load runs. The focus index
            // saved just before shows whether that step moved focus.
            CommonInsert(groupIndex, itemIndex);
            Load();

            // bSaveScroll is false only when the insert is at or after the focused group and the
            // focus index did not change. In that case the caller's animation flag is used;
            // otherwise positions are set without animation.
            bool bSaveScroll = (groupIndex >= curFocusGroupIndex) && (backupfocusItemIndex == curFocusItemIndex) ? false : true;
            if (bSaveScroll)
            {
                AdjustElementsPosition(false);
            }
            else
            {
                AdjustElementsPosition(bAni);
            }

            if (hasFixArea == true && groupIndex == 0)
            {
                Position resultPos;
                if (IsNeedScroll(false, curFocusGroupIndex, curFocusItemIndex, out resultPos, true) == true)
                {
                    itemGroupRect.X = resultPos.X;
                    itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
                }
            }
            else
            {
                // When focus moved and the content now runs past the scroll area, the content
                // shifts left by the new item's width plus itemSpace.
                if (bSaveScroll && itemGroupRect.X + itemGroupRect.W > scrollArea.SizeWidth)
                {
                    itemGroupRect.X = itemGroupRect.X - insertedSize.Width - itemSpace;
                    itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
                }
            }

            // An insert at or before the saved original item pushes that item one place right.
            if (groupIndex == originalGroupIndex && itemIndex <= originalItemIndex)
            {
                ++originalItemIndex;
            }
        }

        /// <summary>
        /// An index at or past the end appends a group and reloads everything. Otherwise the new
        /// group adds groupSpace, and every later group and item moves right by it and is
        /// renumbered.
        /// </summary>
        private void InsertGroup(int groupIndex, bool bWithAni)
        {
            TNLog.I(string.Format("[Name : {0}] {1} {2}", Name, groupIndex, bWithAni));
            var groupCount = GetGroupCount();
            if (groupIndex >= groupCount)
            {
                AddItemListGroup(groupCount);
                InitLoad();
                return;
            }

            AddItemListGroup(groupIndex);
            float addedWidth = groupSpace;

            //Update group attributes after insert
            for (var updateGroupIndex = groupIndex + 1; updateGroupIndex < groupCount + 1; ++updateGroupIndex)
            {
                // groupCount was taken before the insert, so groupCount is now the last valid
                // index, and the loop bound of groupCount + 1 includes it.
                var group = GetGroup(updateGroupIndex);
                group.index = updateGroupIndex;
                group.rect.X += addedWidth;

                for (var updateItemIndex = 0; updateItemIndex <= group.LastItemIndex; ++updateItemIndex)
                {
                    var item = group.GetItem(updateItemIndex);
                    item.groupIndex = updateGroupIndex;
                    item.rect.X += addedWidth;
                }
            }

            SetItemGroupSize();
            AdjustItemGroupPosition();

            var insertedGroup = GetGroup(groupIndex);
            if (HasFocused())
            {
                // A group inserted at or before the focused group pushes focus right, so the focus
                // and original group indices are raised. If the content then overflows the scroll
                // area, it scrolls left by the new group's width plus groupSpace.
                bool bSaveScroll = groupIndex > curFocusGroupIndex ? false : true;
                if (bSaveScroll && itemGroupRect.X + itemGroupRect.W > scrollArea.SizeWidth)
                {
                    itemGroupRect.X = itemGroupRect.X - insertedGroup.rect.W - groupSpace;
                    itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
                }

                if (bSaveScroll)
                {
                    curFocusGroupIndex++;
                    originalGroupIndex++;
                }
            }

            UpdateLoadedItems(null, false, false);

            // A playing animation is stopped at its final values and cleared before new targets
            // are added. Each item view grows from scale 0 and fades in, and its dividers, the
            // group divider and the title fade in. The delays and durations are passed as given.
            if (bWithAni)
            {
                if (addItemAnimation == null)
                {
                    addItemAnimation = new AnimationPlayer(600, AnimatorType.PhysicsAnimator);
                }

                if (addItemAnimation.State == AnimationPlayer.States.Playing)
                {
                    addItemAnimation.Stop(AnimationPlayer.EndActions.StopFinal);
                }
                addItemAnimation.Clear();

                foreach (var item in insertedGroup.itemList)
                {
                    if (item.itemView != null)
                    {
                        item.itemView.Scale = new Vector3(0, 0, 1);
                        item.itemView.Opacity = 0;
                        addItemAnimation.AnimateTo(item.itemView, "Scale", new Vector3(1, 1, 1), 153, 600, AnimationCurve.AppearS);
                        addItemAnimation.AnimateTo(item.itemView, "Opacity", 1, 153, 300, AnimationCurve.Basic);
                    }

                    if (item.divider != null)
                    {
                        item.divider.Opacity = 0;
                        addItemAnimation.AnimateTo(item.divider, "Opacity", 1, 153, 300, AnimationCurve.Basic);
                    }
                }

                if (insertedGroup.divider != null)
                {
                    insertedGroup.divider.Opacity = 0;
                    addItemAnimation.AnimateTo(insertedGroup.divider, "Opacity", 1, 153, 300, AnimationCurve.Basic);
                }

                if (insertedGroup.title != null)
                {
                    insertedGroup.title.Opacity = 0;
                    addItemAnimation.AnimateTo(insertedGroup.title, "Opacity", 1, 153, 300, AnimationCurve.Basic);
                }

                addItemAnimation.Play();
            }

            AdjustElementsPosition(bWithAni);
        }

        private void DeleteGroup(int groupIndex, bool bWithAni)
        {
            var groupCount = GetGroupCount();
            var group = GetGroup(groupIndex);
            // Later groups move left by this group's width plus groupSpace before any renumbering
            // happens.
            ShiftRightGroups(groupIndex, -group.rect.W - groupSpace);

            // groupCount was read before the removal, so every later group is renumbered down by
            // one, and its items take the new group index.
            for (var updateGroupIndex = groupIndex + 1; updateGroupIndex < groupCount; ++updateGroupIndex)
            {
                var updateGroup = GetGroup(updateGroupIndex);
                --updateGroup.index;

                foreach (var item in updateGroup.itemList)
                {
                    item.groupIndex = updateGroup.index;
                }
            }

            foreach (LinearView.Item item in group.itemList)
            {
                UnloadItem(item);
            }

            if (null != group.divider)
            {
                // For group 0 with a fixed area, the divider and title are held on the LinearView
                // itself rather than in itemGroup, so they are removed from there.
                if (hasFixArea == true && group.index == 0)
                {
                    Remove(group.divider);
                }
                else
                {
                    itemGroup.Remove(group.divider);
                }
            }

            if (null != group.Title)
            {
                if (hasFixArea == true && group.index == 0)
                {
                    Remove(group.title);
                }
                else
                {
                    itemGroup.Remove(group.title);
                }
            }

            group.Dispose();
            groupList.Remove(group);

            // If the focus was in the deleted group, it and the original position reset to the
            // first item of group 0. If the focus was in a later group, both group indices drop by
            // one, and the item index falls to 0 if it no longer fits.
            if (curFocusGroupIndex == groupIndex)
            {
                curFocusGroupIndex = 0;
                curFocusItemIndex = 0;
                originalGroupIndex = 0;
                originalItemIndex = 0;
            }
            else if (curFocusGroupIndex > groupIndex)
            {
                curFocusGroupIndex--;
                originalGroupIndex--;
                if (GetItemCount(curFocusGroupIndex) <= curFocusItemIndex)
                {
                    curFocusItemIndex = 0;
                }
            }
        }

        /// <summary>
        /// Appends one item like AddItem but is refused in Moving state or for an invalid group.
        /// After clearing select state and calling ScaleItem on the focused item, it sizes and
        /// positions itemGroup and starts moving mode.
        /// </summary>
        private void AddToHome(int groupIndex)
        {
            TNLog.I(string.Format("[Name : " + Name + "] Add item to linearView and start moving mode."));
            if (!IsGroupIndexValid(groupIndex))
            {
                TNLog.E(string.Format("[Name : " + Name + "] Invalid group index."));
                return;
            }

            if (CurrentState == States.Moving)
            {
                TNLog.E(string.Format("[Name : {0}] Don't support Insert to home operation in state {1}", Name, CurrentState));
                return;
            }

            StopBounceAni();

            int dataCount = itemBridge.GetItemCount(groupIndex);
            int addedCount = GetItemCount(groupIndex);

            if (dataCount > addedCount)
            {
                var lastItem = itemBridge.GetNormalSize(groupIndex, addedCount);
                AddItemToLast(lastItem.Width, lastItem.Height, groupIndex, false);
            }

            if (addedCount > 0)
            {
                //Find previous item which has divider.
                var lastAddedItem = GetGroup(groupIndex)?.GetItem(addedCount - 1);
                if (null != (lastAddedItem?.itemView))
                {
                    lastAddedItem.ShowDivider();
                }
            }

            // Hide focused item
            if (CurrentState == States.Select || CurrentState == States.Focused)
            {
                StateSelectEnable = false;
                ScaleItem(curFocusGroupIndex, curFocusItemIndex, false, true, false);
            }
            SetItemGroupSize();
            AdjustItemGroupPosition();

            // addedCount was the count before the append, so it is the new item's index.
            EnableToHomeMoving(groupIndex, addedCount);
        }

        /// <summary>
        /// Works like AddToHome, but inserts at a valid index through CommonInsert and starts
        /// moving mode on that index.
        /// </summary>
        private void InsertToHome(int groupIndex, int itemIndex)
        {
            TNLog.I(string.Format("[Name : " + Name + "] Insert item to linearView and start moving mode."));
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                TNLog.E(string.Format("[Name : " + Name + "] Invalid item index."));
                return;
            }

            if (CurrentState == States.Moving)
            {
                TNLog.E(string.Format("[Name : {0}] Don't support Insert to home operation in state {1}", Name, CurrentState));
                return;
            }

            StopBounceAni();

            CommonInsert(groupIndex, itemIndex);

            // Hide focused item
            if (CurrentState == States.Select || CurrentState == States.Focused)
            {
                StateSelectEnable = false;
                ScaleItem(curFocusGroupIndex, curFocusItemIndex, false, true, false);
            }
            SetItemGroupSize();
            AdjustItemGroupPosition();

            EnableToHomeMoving(groupIndex, itemIndex);
        }
    }
}
