/*
 * Decides which items of a horizontally laid-out list have live views, based on the part of the
 * item group that is scrolled into view. Load first sizes the item group from the last item's
 * right edge and resizes the scroll area, then clamps the group's X offset, then calls
 * UpdateLoadedItems. UpdateLoadedItems widens the visible window by the preload counts, compares
 * it with loadedItemSet, and loads or unloads the difference. Loaded items get a view from the
 * recycle bin or from itemBridge and are registered in viewItemMap so taps can be mapped back to a
 * group and item index. Group 0 in a fixed area is parented to the control itself and is never
 * unloaded by scrolling, while every other group lives in itemGroup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Items in LinearView are arranged at the same line.
    /// It can be applied to the contents with paging property, LinearView is laid out horizontally.
    /// </summary>
    public partial class LinearView : Control
    {
        /// <summary>
        /// Creates a group's divider once, placed at the group's right edge (rect.X + rect.W) with
        /// width groupSpace. The width is halved for fixed group 0 when its divider sits on the
        /// right. Nothing happens if no divider image is configured or the bridge says this group
        /// needs none, so group.rect must already be final when this runs.
        /// </summary>
        private void AddGroupDivider(Group group)
        {
            if (groupDividerURL == null || itemBridge.IsNeedGroupDivider(group.index) == false)
            {
                return;
            }

            // An existing divider is kept as it is, so a later call does not reapply its size or
            // position from a changed group.rect.
            if (group.divider == null)
            {
                //divider
                group.divider = new View
                {
                    Size = new Size((hasFixArea && group.index == 0 && IsGroupDividerRight(0)) ? groupSpace / 2 : groupSpace, group.rect.H),
                    Position = new Position(group.rect.X + group.rect.W, group.rect.Y),
                    ParentOrigin = IsRTL ? ParentOrigin.TopRight : ParentOrigin.TopLeft,
                };
                //dividerImage
                group.dividerContent = new ImageView
                {
                    PositionUsesPivotPoint = true,
                    PositionY = groupDividerPosY,
                    Size = groupDividerSize,
                };
                // The high-contrast image is used only when high contrast is on and its URL is
                // set; otherwise the normal divider image is used.
                group.dividerContent.SetImage((IsHighContrast && highContrastGroupDividerURL != null) ? highContrastGroupDividerURL : groupDividerURL);

                // The image's top-left is pinned to the divider box's top-right at X 0, so the
                // image starts just past the box's right edge instead of inside it.
                if (IsGroupDividerRight(group.index))
                {
                    group.dividerContent.ParentOrigin = ParentOrigin.TopRight;
                    group.dividerContent.PivotPoint = PivotPoint.TopLeft;
                    group.dividerContent.PositionX = 0;

                    if (IsRTL)
                    {
                        // In right-to-left layout the whole divider is flipped 180 degrees about
                        // the Y axis, which mirrors the image to the box's left side.
                        group.divider.Orientation = new Rotation(new Radian(new Degree(180)), new Vector3(0.0f, 1.0f, 0.0f));
                    }
                }
                else
                {
                    // In every other case the image is centred horizontally inside the divider
                    // box.
                    group.dividerContent.ParentOrigin = ParentOrigin.TopCenter;
                    group.dividerContent.PivotPoint = PivotPoint.TopCenter;
                }

                group.divider.Add(group.dividerContent);

                // Fixed group 0 is added to the control rather than to itemGroup, so moving
                // itemGroup to scroll does not carry it along. Items and item dividers follow the
                // same rule below.
                if (hasFixArea && group.index == 0)
                {
                    Add(group.divider);
                }
                else
                {
                    itemGroup.Add(group.divider);
                }

                // The position animation is only created here with the standard duration and
                // curve; nothing in this method plays it.
                group.dividerPosXAni = new Animation(BASIC_DURATION) { DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2) };
            }
        }

        /// <summary>
        /// The order matters: AdjustItemGroupPosition reads the scroll area width that
        /// SetItemGroupSize sets, and UpdateLoadedItems reads the X offset that
        /// AdjustItemGroupPosition settles.
        /// </summary>
        private void Load()
        {
            SetItemGroupSize();
            AdjustItemGroupPosition();
            UpdateLoadedItems();
        }

        /// <summary>
        /// After loading, group dividers and titles lying after the focused item are shifted by the
        /// offset the focused item causes. With focus in group 2, group 2's divider gets posOffset
        /// but its title gets 0, because titles use &lt;= and dividers use &lt;. Only titles of
        /// groups 3 and later move.
        /// </summary>
        private void InitLoad()
        {
            Load();
            float posOffset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);

            foreach (var group in groupList)
            {
                if (group != null)
                {
                    if (group.divider != null)
                    {
                        group.ResetDividerPosition((group.index < curFocusGroupIndex) ? 0 : posOffset, false, IsRTL, false);
                    }

                    if (group.Title != null)
                    {
                        group.ResetTitlePosition((group.index <= curFocusGroupIndex) ? 0 : posOffset, false, IsRTL);
                    }
                }
            }
        }

        /// <summary>
        /// The width is the last item's right edge plus listRightPadding. For example, last item X
        /// 1800 and W 200 with padding 60 gives 2060. groupList must not be empty, because
        /// Enumerable.Last throws on an empty sequence.
        /// </summary>
        private void SetItemGroupSize()
        {
            Group lastGroup = groupList.Last();
            int index = lastGroup.LastItemIndex;
            // An empty last group returns here, which leaves the scroll area, scrollRange, the
            // scroll bar and itemCount as they were before.
            if (index < 0)
            {
                return;
            }
            Item lastItem = lastGroup.GetItem(index);

            float w = lastItem.rect.X + lastItem.rect.W + listRightPadding;
            float h = SizeHeight;

            itemGroupRect.W = w;
            itemGroupRect.H = h;

            itemGroup.SizeWidth = itemGroupRect.W;
            itemGroup.SizeHeight = itemGroupRect.H;

            TNLog.I(TNLog.Format($"[Name : {Name}] X = {itemGroupRect.X} , Y = {itemGroupRect.Y}, W = {itemGroupRect.W}, H = {itemGroupRect.H}"));

            foreach (var group in groupList)
            {
                // Every group is stretched to the full control height, whatever its items' heights
                // are.
                group.rect.H = h;
            }
            // With a fixed area, the scroll area starts after group 0 and its divider gap. For
            // example, SizeWidth 1920, group 0 EndPos 400 and groupSpace 80 with the divider on
            // the right give width 1920 - 400 - 40 = 1480, placed at X 440. The height gains
            // clipOffset above and below.
            scrollArea.Size = hasFixArea ? new Size(SizeWidth - GetGroup(0).EndPos - (IsGroupDividerRight(0) ? groupSpace / 2 : groupSpace), SizeHeight + 2 * clipOffset) : new Size(SizeWidth, SizeHeight + 2 * clipOffset);
            scrollArea.Position = hasFixArea ? new Position(GetViewPositionX(scrollArea, GetGroup(0).EndPos + (IsGroupDividerRight(0) ? groupSpace / 2 : groupSpace)), 0) : new Position(GetViewPositionX(scrollArea, 0), 0);
            // The focus range is the scroll area inset by FocusRangeWidth on each side. For
            // example, width 1480 with FocusRangeWidth 100 gives X 100 and W 1280.
            scrollRange = new Rect(FocusRangeWidth, 0, scrollArea.SizeWidth - FocusRangeWidth * 2, scrollArea.SizeHeight);
            InitScrollBar();
            itemCount = GetCount();
        }

        /// <summary>
        /// itemGroupRect.X is 0 or negative, since scrolling shifts content left. A positive X is
        /// reset to 0. Content at least as wide as the scroll area whose right end falls short is
        /// pulled right so its end meets the edge, but only in Normal state. For example, width
        /// 1480, content 2060 and X -700 end at 1360, so X becomes -580. Narrower content that
        /// falls short is reset to 0.
        /// </summary>
        private void AdjustItemGroupPosition()
        {
            if (itemGroupRect.X > 1e-06f)
            {
                itemGroupRect.X = 0;
            }
            else
            {
                if ((itemGroupRect.W >= scrollArea.SizeWidth) && (itemGroupRect.X + itemGroupRect.W < scrollArea.SizeWidth))
                {
                    if (CurrentState == States.Normal)
                    {
                        itemGroupRect.X = scrollArea.SizeWidth - itemGroupRect.W;
                    }
                }
                else if (itemGroupRect.X + itemGroupRect.W < scrollArea.SizeWidth)
                {
                    itemGroupRect.X = 0;
                }
            }
            // The logical X is passed through GetViewPositionX before it is applied to the view;
            // itemGroupRect keeps the logical value.
            itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
            TNLog.I(TNLog.Format($"[Name : {Name}] itemGroupRect.X = {itemGroupRect.X}"));
        }

        /// <summary>
        /// The visible area, in item-group coordinates, is the negated group offset with the scroll
        /// area's size. For example, X -580 and width 1480 cover 580 to 2060. A given itemGroupPos
        /// overrides this, and only its X is stored back into itemGroupRect. bLoad true skips
        /// unloading, and bDelete is passed on to UnloadItem.
        /// </summary>
        private void UpdateLoadedItems(Position itemGroupPos = null, bool bLoad = false, bool bDelete = false)
        {
            TNLog.I(TNLog.Format($"[Name : {Name}] itemGroupPos.X = {itemGroupPos?.X}"));

            Rect curVisibleArea = null;
            if (itemGroupPos == null)
            {
                curVisibleArea = new Rect(-itemGroupRect.X, -itemGroupRect.Y, scrollArea.SizeWidth, scrollArea.SizeHeight);
            }
            else
            {
                curVisibleArea = (new Rect(-itemGroupPos.X, -itemGroupPos.Y, scrollArea.SizeWidth, scrollArea.SizeHeight));
                itemGroupRect.X = itemGroupPos.X;
            }

            TNLog.I(TNLog.Format($"[Name : {Name}] X = {curVisibleArea.X} , Y = {curVisibleArea.Y}, W = {curVisibleArea.W}, H = {curVisibleArea.H}"));

            List<Item> loadItem = new List<Item>();
            List<Item> unloadItem = new List<Item>();
            // When GetChangedItems returns early, both lists stay empty and nothing is loaded or
            // unloaded.
            GetChangedItems(curVisibleArea, ref loadItem, ref unloadItem);

            if (!bLoad)
            {
                foreach (var item in unloadItem)
                {
                    // Items of fixed group 0 stay loaded even though they are outside the computed
                    // range.
                    if (hasFixArea == false || item.groupIndex != 0)//fix area not delete
                    {
                        UnloadItem(item, bDelete);
                    }
                }
            }

            foreach (var item in loadItem)
            {
                LoadItem(item);
            }
            TNLog.I(TNLog.Format("[Name : " + Name + "] UpdateLoadedItems finished."));
        }

        /// <summary>
        /// Without a fixed area, a near-zero visible width means nothing to compute, so the current
        /// loaded set is left untouched. Otherwise the new range is stored in loadedItemsRange.
        /// This method does not change loadedItemSet itself; LoadItem and UnloadItem keep it up to
        /// date.
        /// </summary>
        private void GetChangedItems(Rect curVisibleArea, ref List<Item> loadItem, ref List<Item> unloadItem)
        {
            if (hasFixArea == false && curVisibleArea.W <= EPSINON)
            {
                TNLog.I(TNLog.Format($"[Name : {Name}] Visible area is null"));
                return;
            }

            var newLoadedItemSet = new HashSet<Item>();
            loadedItemsRange = GetNextLoadedRange(curVisibleArea);
            GetItemsInRange(loadedItemsRange, ref newLoadedItemSet);

            // Items in the new set but not yet loaded are loaded, and loaded items missing from
            // the new set are unloaded. Items in both are left alone, so their views are not
            // rebuilt.
            loadItem = newLoadedItemSet.Except(loadedItemSet).ToList();
            unloadItem = loadedItemSet.Except(newLoadedItemSet).ToList();
        }

        /// <summary>
        /// The start is found by scanning each group that crosses startPos backward for an item
        /// whose X is below startPos. The end is found by scanning each group that crosses endPos
        /// forward for an item whose right edge passes endPos. The group loops do not stop at a
        /// match, so a later crossing group overrides an earlier one. Fixed group 0 is never chosen
        /// here. Unless bInArea is set, the range is then widened by the preload counts.
        /// </summary>
        private Range GetNextLoadedRange(Rect visibleAreaOfItemGroup, bool bInArea = false)
        {
            TNLog.I(TNLog.Format($"[Name : {Name}] X = {visibleAreaOfItemGroup.X} , Y = {visibleAreaOfItemGroup.Y}, W = {visibleAreaOfItemGroup.W}, H = {visibleAreaOfItemGroup.H}"));

            float startPos = visibleAreaOfItemGroup.X;
            float endPos = visibleAreaOfItemGroup.X + visibleAreaOfItemGroup.W;

            bool bRet = false;

            var tempRange = new Range();
            foreach (var group in groupList)
            {
                if (hasFixArea && group.index == 0)//fix area
                {
                    continue;
                }
                if (group.IsPosXCrossGroup(startPos))
                {
                    for (int j = group.LastItemIndex; j >= 0; j--)
                    {
                        // The comparison is strict, so an item starting exactly at startPos is not
                        // picked; the item before it is. For example, with items at X 0, 220 and
                        // 440 and startPos 440, index 1 is chosen.
                        if (group.GetItem(j).rect.X < startPos)
                        {
                            tempRange.startGroupIndex = group.index;
                            tempRange.startItemIndex = j;
                            bRet = true;
                            break;
                        }
                    }
                }
            }
            if (!bRet)
            {
                // With no match, the range starts at group 0, item 0.
                tempRange.startGroupIndex = 0;
                tempRange.startItemIndex = 0;
            }

            bRet = false;
            foreach (var group in groupList)
            {
                if (hasFixArea && group.index == 0)//fix area
                {
                    continue;
                }

                if (group.IsPosXCrossGroup(endPos))
                {
                    for (int j = 0; j < group.ItemCount; j++)
                    {
                        Item item = group.GetItem(j);
                        if (item.rect.X + item.rect.W > endPos)
                        {
                            tempRange.endGroupIndex = group.index;
                            tempRange.endItemIndex = j;
                            bRet = true;
                            break;
                        }
                    }
                }
            }
            if (!bRet)
            {
                // With no match, the range ends at the last item of the last group.
                tempRange.endGroupIndex = GetGroupCount() - 1;
                tempRange.endItemIndex = GetGroup(tempRange.endGroupIndex).LastItemIndex;
            }

            if (!bInArea)
            {
                int frontItemCount = PreloadFrontItemSize;
                // Each step moves back one item, crossing into the previous group's last item at a
                // group's start. For example, start (2,0) with two front items becomes (1,last)
                // and then (1,last-1). It stops early at (0,0).
                while (frontItemCount > 0)
                {
                    if (tempRange.startItemIndex > 0)
                    {
                        tempRange.startItemIndex -= 1;
                    }
                    else if (tempRange.startGroupIndex > 0)
                    {
                        tempRange.startGroupIndex -= 1;
                        tempRange.startItemIndex = GetGroup(tempRange.startGroupIndex).LastItemIndex;
                    }
                    else
                    {
                        break;
                    }
                    frontItemCount--;
                }

                int backItemCount = PreloadBackItemSize;

                // Each step moves forward one item, crossing to item 0 of the next group at a
                // group's end. It stops early at the last item of the last group.
                while (backItemCount > 0)
                {
                    if (tempRange.endItemIndex < GetGroup(tempRange.endGroupIndex).LastItemIndex)
                    {
                        tempRange.endItemIndex += 1;
                    }
                    else
                    {
                        if (tempRange.endGroupIndex < groupList.Count - 1)
                        {
                            tempRange.endGroupIndex += 1;
                            tempRange.endItemIndex = 0;
                        }
                        else
                        {
                            break;
                        }
                    }
                    backItemCount--;
                }
            }

            return tempRange;
        }

        /// <summary>
        /// The items of fixed group 0 are added whatever the range is. Then every item from the
        /// start to the end is added, both ends included. Because the set is a HashSet, items that
        /// are added twice are counted once.
        /// </summary>
        private void GetItemsInRange(Range range, ref HashSet<Item> itemSet)
        {
            TNLog.I(TNLog.Format($"[Name : {Name}] curFocusGroup : {curFocusGroupIndex} curFocusItem : {curFocusItemIndex}"));

            if (hasFixArea)
            {
                var group = GetGroup(0);
                foreach (var item in group.itemList)
                {
                    itemSet.Add(item);
                }
            }

            for (int gIndex = range.startGroupIndex; gIndex <= range.endGroupIndex; ++gIndex)
            {
                var group = GetGroup(gIndex);
                // Only the first and last groups of the range are partial; groups between them
                // contribute all their items.
                int startItemIndex = (gIndex == range.startGroupIndex) ? range.startItemIndex : 0;
                int endItemIndex = (gIndex == range.endGroupIndex) ? range.endItemIndex : group.LastItemIndex;
                if (group.ItemCount == 0)
                {
                    TNLog.I(TNLog.Format($"[Name : {Name}] there is no item in group : {gIndex}"));
                    continue;
                }
                for (int iIndex = startItemIndex; iIndex <= endItemIndex; ++iIndex)
                {
                    itemSet.Add(group.GetItem(iIndex));
                }
            }
        }

        /// <summary>
        /// Without isDelete, the view and divider go to the recycle bins for reuse. With isDelete,
        /// the view is either detached and returned to the bridge now, or with bDeleteAni kept as
        /// deleteAniView for a delete animation, and the divider is disposed. In all cases the
        /// item's view fields are cleared and it leaves loadedItemSet.
        /// </summary>
        private void UnloadItem(Item item, bool isDelete = false, bool bDeleteAni = false)
        {
            if (item == null)
            {
                TNLog.E(TNLog.Format("[Name : " + Name + "] item is null"));
                return;
            }
            TNLog.I(TNLog.Format($"[Name : {Name}] group = { item.groupIndex}  item = {item.index} isDelete = {isDelete} bDeleteAni : {bDeleteAni}"));

            DeleteItemAnimation(item);

            item.StopAllAni();

            if (item.itemView != null)
            {
                // The mapping is dropped in both modes, so a tap on a recycled or pending view
                // finds no item until LoadItem registers it again.
                viewItemMap.Remove(item.itemView);
            }

            if (isDelete)
            {
                //Stop
                StopBounceAni();
                StopAppearAni();
                //Delete
                Group group = GetGroup(item.groupIndex);
                if (item.itemView != null)
                {
                    if (viewItemMap.ContainsKey(item.itemView))
                    {
                        viewItemMap.Remove(item.itemView);
                    }
                    if (bDeleteAni == false)
                    {
                        if (hasFixArea && item.groupIndex == 0)
                        {
                            Remove(item.itemView);
                        }
                        else
                        {
                            itemGroup.Remove(item.itemView);
                        }
                        itemBridge.UnloadItem(item.groupIndex, item.index, item.itemView);
                    }
                    else
                    {
                        // A delete whose animation was stopped before its Finished came still holds its view.
                        if (deleteAniView != null)
                        {
                            // Only one pending delete view is held at a time: the previous one is
                            // detached from its parent and returned by its stored type before it
                            // is replaced.
                            deleteAniView.GetParent()?.Remove(deleteAniView);
                            itemBridge.UnloadItemByViewType(deleteViewType, deleteAniView);
                        }
                        // The view type is read while the item's indices still identify it and is
                        // stored with the view, so that UnloadItemByViewType can return the view
                        // later without the item.
                        deleteViewType = itemBridge.GetItemType(item.groupIndex, item.index);
                        deleteAniView = item.itemView;
                    }
                }
                if (item.divider != null)
                {
                    if (item.dividerContent != null)
                    {
                        item.divider.Remove(item.dividerContent);
                        item.dividerContent.Dispose();
                        item.dividerContent = null;
                    }
                    if (hasFixArea && item.groupIndex == 0)
                    {
                        Remove(item.divider);
                    }
                    else
                    {
                        itemGroup.Remove(item.divider);
                    }
                    item.divider.Dispose();
                    item.divider = null;
                }
            }
            else
            {
                // The view is offered to the recycle bin by the item's indices, and the divider to
                // the divider bin, before detaching. LoadItem and AddItemDivider take views from
                // these bins.
                AddRecycleView(item.groupIndex, item.index, item.itemView);
                AddRecycleDivider(item.divider);
                if (item.itemView != null && item.itemView.GetParent() != null)
                {
                    item.itemView.GetParent().Remove(item.itemView);
                }
            }
            //Reset
            item.itemView = null;
            item.divider = null;
            item.dividerContent = null;
            item.IsScaled = false;
            loadedItemSet.Remove(item);
        }

        /// <summary>
        /// Tears down everything. Finished handlers are unhooked first, then animations are
        /// stopped, then group dividers and titles are removed and groups disposed. After that,
        /// loaded item views are returned to the bridge rather than recycled, and the bins and maps
        /// are emptied.
        /// </summary>
        private void UnloadAllItem()
        {
            foreach (var group in groupList)
            {
                foreach (var item in group.itemList)
                {
                    if (item.scaleUpAni != null)
                    {
                        item.scaleUpAni.Finished -= item.scaleUpHandler;
                        item.scaleUpHandler = null;
                    }
                    if (item.scaleDnAni != null)
                    {
                        item.scaleDnAni.Finished -= item.scaleDnHandler;
                        item.scaleDnHandler = null;
                    }
                    if (item.itemPosXAni != null)
                    {
                        item.itemPosXAni.Finished -= item.itemPosXHandler;
                        item.itemPosXHandler = null;
                    }
                }
            }
            //Clear all animation.
            StopBounceAni();
            StopAppearAni();
            StopDeleteAni();
            this.StopAnimation(257);

            foreach (var group in groupList)
            {
                if (group != null)
                {
                    if (group.divider != null)
                    {
                        if (hasFixArea && group.index == 0)
                        {
                            Remove(group.divider);
                        }
                        else
                        {
                            itemGroup.Remove(group.divider);
                        }
                    }
                    if (group.Title != null)
                    {
                        if (hasFixArea && group.index == 0)
                        {
                            Remove(group.title);
                        }
                        else
                        {
                            itemGroup.Remove(group.title);
                        }
                    }
                    // After this groupList is empty, so SetItemGroupSize and GetNextLoadedRange
                    // need groups to be rebuilt before they are called again.
                    group.Dispose();
                }
            }
            groupList.Clear();

            // loadedItemSet still holds its items after their groups are gone, so their views and
            // dividers can be detached here.
            foreach (var item in loadedItemSet)
            {
                if (item != null)
                {
                    if (item.itemView != null)
                    {
                        if (viewItemMap.ContainsKey(item.itemView))
                        {
                            viewItemMap.Remove(item.itemView);
                        }
                        if (hasFixArea && item.groupIndex == 0)
                        {
                            Remove(item.itemView);
                        }
                        else
                        {
                            itemGroup.Remove(item.itemView);
                        }
                        itemBridge.UnloadItem(item.groupIndex, item.index, item.itemView);
                        item.itemView = null;
                    }
                    if (item.divider != null)
                    {
                        if (hasFixArea && item.groupIndex == 0)
                        {
                            Remove(item.divider);
                        }
                        else
                        {
                            itemGroup.Remove(item.divider);
                        }
                        item.divider.Dispose();
                        item.divider = null;
                    }
                }
            }
            ClearRecycleBin();
            loadedItemSet.Clear();
            viewItemMap.Clear();
        }

        /// <summary>
        /// The item is marked loaded before its view exists. A view it already has is kept
        /// untouched. Otherwise a recycled view is rebound through UpdateItem, or a new one is
        /// taken from the bridge, and only new views get the tap detector attached. The view is
        /// then placed, given a divider if the group needs one, and laid out.
        /// </summary>
        private void LoadItem(Item item)
        {
            if (item == null)
            {
                return;
            }

            TNLog.I(TNLog.Format($"[Name : {Name}] groupIndex : {item.groupIndex} itemIndex : {item.index}"));

            loadedItemSet.Add(item);

            Group group = GetGroup(item.groupIndex);

            //Create Item Animation
            CreateItemAnimation(item);

            if (item.itemView != null)
            {
                TNLog.I(TNLog.Format("[Name : " + Name + "] LoadItem item view is not null"));
            }
            else
            {
                View recycleView = GetRecycleView(item.groupIndex, item.index);
                if (recycleView != null)
                {
                    itemBridge.UpdateItem(item.groupIndex, item.index, recycleView);
                    item.itemView = recycleView;
                }
                else
                {
                    item.itemView = itemBridge.GetItemView(item.groupIndex, item.index);
                    itemTapDetector.Attach(item.itemView);
                    viewItemMap.Add(item.itemView, item);
                }

                // A recycled view reaches here without an entry, and a new one already has one;
                // either way the entry ends up pointing at this item.
                if (viewItemMap.ContainsKey(item.itemView))
                {
                    viewItemMap[item.itemView] = item;
                }
                else
                {
                    viewItemMap.Add(item.itemView, item);
                }

                if (item.itemView == null)
                {
                    TNLog.I(TNLog.Format("[Name : " + Name + "] Item view is null"));
                    return;
                }

                // For voice control the item's group index is used as the X axis and its item
                // index as the Y axis.
                if (item.itemView is Control control)
                {
                    control.VoiceIndex.TargetControl = this;
                    control.VoiceIndex.IndexOfXAxis = item.groupIndex;
                    control.VoiceIndex.IndexOfYAxis = item.index;
                }
                else
                {
                    TNLog.I(TNLog.Format("[Name : " + Name + "] Item view is not Control class"));
                }

                item.itemView.PivotPoint = PivotPoint.Center;

                float itemPosOffset = GetItemPositionOffset(item);

                if (hasFixArea && item.groupIndex == 0)
                {
                    Add(item.itemView);
                }
                else
                {
                    itemGroup.Add(item.itemView);
                }
                // The item view is sent to the bottom of its parent's child order, below views
                // added before it.
                item.itemView.LowerToBottom();

                if (itemBridge.IsNeedItemDivider(item.groupIndex))
                {
                    AddItemDivider(item);
                }

                //Set TouchArea, Scale, Position
                item.RelayoutItemView(itemPosOffset, IsRTL);

                // An item that enters view while the control has focus and is the focused item
                // gets its focus scale again, and the items to its right are pushed out. This does
                // not happen while a jump to an item is pending.
                if (CurrentState != States.Normal && item.groupIndex == curFocusGroupIndex && item.index == curFocusItemIndex && jumpToItem == null)
                {
                    ScaleItem(curFocusGroupIndex, curFocusItemIndex, true, false, false);
                    itemPosOffset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
                    MoveRightItems(curFocusGroupIndex, curFocusItemIndex, itemPosOffset, false, false);
                }

                TNLog.I(TNLog.Format("[Name : " + Name + "] LoadItem item end."));
            }
        }

        /// <summary>
        /// Taps are resolved through viewItemMap, so views that are not registered, including ones
        /// held in the recycle bin, are ignored.
        /// </summary>
        private void OnItemTapGestureDetected(object source, TapGestureDetector.DetectedEventArgs e)
        {
            if (e == null || e.View == null)
            {
                TNLog.E(TNLog.Format("[Name : " + Name + "] param is null."));
                return;
            }

            if (viewItemMap != null && viewItemMap.ContainsKey(e.View))
            {
                Item item = viewItemMap[e.View];
                if (item != null)
                {
                    TouchFocusManager.Instance.SetFocus(this, item.groupIndex, item.index);
                    SendListEvent(ListEventType.ItemClicked, item.groupIndex, item.index);
                }
            }
        }

        /// <summary>
        /// With no item spacing there are no dividers. Every item except a group's last one gets
        /// one. A group's last item gets one only when isLastItemdividerEnable is set and the group
        /// is the last group. For example, the last item of group 1 out of 3 never gets one.
        /// </summary>
        private bool IsNeedItemDivider(int groupIndex, int itemIndex)
        {
            if (itemSpace == 0)
            {
                return false;
            }
            else
            {
                Group group = GetGroup(groupIndex);
                if (group == null)
                {
                    return false;
                }
                if (itemIndex == group.LastItemIndex)
                {
                    if (isLastItemdividerEnable == false)
                    {
                        return false;
                    }
                    else if (groupList.Last() != group)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// A recycled divider is reused if one is available, and its first child is taken as the
        /// image if it is an ImageView. A recycled divider keeps its earlier size; only its image,
        /// origin and position are refreshed. The divider is placed at the item's right edge plus
        /// the item's position offset.
        /// </summary>
        private void AddItemDivider(Item item)
        {
            if (itemDividerURL == null)
            {
                return;
            }

            item.divider = GetRecycleDivider();
            float itemPosOffset = GetItemPositionOffset(item);
            if (item.divider == null)
            {
                item.divider = new View
                {
                    Size = new Size((hasFixArea && item.groupIndex == 0) ? fixAreaItemSpace : itemSpace, item.rect.H),
                };
                item.dividerContent = new ImageView
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    Position = new Position(0, itemDividerPosY),
                    Size = new Size(itemDividerSize.Width, itemDividerSize.Height)
                };
                item.dividerContent.SetImage((IsHighContrast && highContrastItemDividerURL != null) ? highContrastItemDividerURL : itemDividerURL);
                item.divider.Add(item.dividerContent);
            }
            else
            {
                if (item.divider.GetChildCount() != 0)
                {
                    item.dividerContent = item.divider.GetChildAt(0) as ImageView;
                }
                if (item.dividerContent != null)
                {
                    item.dividerContent.SetImage((IsHighContrast && highContrastItemDividerURL != null) ? highContrastItemDividerURL : itemDividerURL);
                }
            }
            item.divider.ParentOrigin = IsRTL ? ParentOrigin.TopRight : ParentOrigin.TopLeft;
            item.divider.Position = new Position(GetElementPositionX(item.divider, item.rect.X + item.rect.W + itemPosOffset), item.rect.Y);

            //add
            if (hasFixArea && item.groupIndex == 0)
            {
                Add(item.divider);
            }
            else
            {
                itemGroup.Add(item.divider);
            }

            // A new position animation replaces any earlier one on each call.
            item.dividerPosXAni = new Animation(BASIC_DURATION) { DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2) };

            // The divider is always created and attached; IsNeedItemDivider only decides whether
            // it is shown or hidden.
            if (IsNeedItemDivider(item.groupIndex, item.index))
            {
                item.ShowDivider();
            }
            else
            {
                item.HideDivider();
            }

            TNLog.I(TNLog.Format($"[Name : {Name}] item.rect.X = {item.rect.X} item.rect.W = {item.rect.W}"));
        }

        /// <summary>
        /// Replaces the recycle bin with one empty list per view type. A count below 1 is ignored
        /// and leaves the current bin in place. Views held in the previous lists are no longer
        /// reachable through recycledViews.
        /// </summary>
        private void SetViewTypeCount(int typeCount)
        {
            TNLog.I(TNLog.Format($"[Name : {Name}] typeCount = {typeCount}"));
            if (typeCount < 1)
            {
                TNLog.I(TNLog.Format("[Name : " + Name + "] SetViewTypeCount type count less than 1."));
                return;
            }
            viewTypeCount = typeCount;
            var Temp = new List<View>[viewTypeCount];
            for (int i = 0; i < viewTypeCount; ++i)
            {
                Temp[i] = new List<View>();
            }
            recycledViews = Temp;
        }
    }
}
