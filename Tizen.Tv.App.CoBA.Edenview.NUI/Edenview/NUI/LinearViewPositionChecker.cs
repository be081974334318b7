/*
 * Keeps track of a single tile at (group, item, subItem) whose position was changed, plus an
 * update flag meaning that a reset of that tile is still pending. Recording a different tile first
 * resets the tile recorded before it, so at most one tile is left displaced. Insert and remove
 * notifications shift the stored item index so that it keeps pointing at the same tile. A pending
 * reset puts a composite tile's sub-items back, or moves a plain tile to the focused Y position.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class LinearViewPositionChecker
    {
        private int changedGroupIndex;
        private int changedItemIndex;
        private int changedSubItemIndex;
        /// <summary>
        /// True while the recorded tile may still be out of place; ResetLinearViewItemPosition does
        /// nothing while it is false.
        /// </summary>
        private bool update;

        private bool IsSameItem(int groupIndex, int itemIndex, int subItem)
        {
            return groupIndex == changedGroupIndex && itemIndex == changedItemIndex && subItem == changedSubItemIndex;
        }

        /// <summary>
        /// The -1 indices mean no tile is recorded yet, so IsSameItem cannot match a real position.
        /// </summary>
        public LinearViewPositionChecker()
        {
            changedGroupIndex = -1;
            changedItemIndex = -1;
            changedSubItemIndex = -1;
            update = false;
        }

        public void SetChangedItem(FSLinearView listView, int groupIndex, int itemIndex, int subItem)
        {
            // Choosing the same tile again does not reset it; it only refreshes the record.
            if(IsSameItem(groupIndex, itemIndex, subItem) == false)
            {
                if (update)
                {
                    ResetLinearViewItemPosition(listView);
                }
            }

            changedGroupIndex = groupIndex;
            changedItemIndex = itemIndex;
            changedSubItemIndex = subItem;
            update = true;
            FSLogger.Debug($"SetChangedItem update : {update}, " +
                    $"changedGroupIndex : {changedGroupIndex}, changedItemIndex : {changedItemIndex}, changedSubItemIndex : {changedSubItemIndex}");
        }

        /// <summary>
        /// Removing an item before the tracked one moves the tracked index down, so tracked 5 with
        /// removal at 2 becomes 4. Removing the tracked item itself drops the pending reset,
        /// because there is no tile left to restore.
        /// </summary>
        public void RemoveLinearViewItem(int groupIndex, int itemIndex)
        {
            if(groupIndex == changedGroupIndex)
            {
                if(itemIndex < changedItemIndex)
                {
                    changedItemIndex--;
                }
                else if(itemIndex == changedItemIndex)
                {
                    update = false;
                }
            }
        }

        /// <summary>
        /// Inserting at or before the tracked index moves it up, so an insert at 5 with tracked 5
        /// makes it 6; inserts after it change nothing.
        /// </summary>
        public void InsertLinearViewItem(int groupIndex, int itemIndex)
        {
            if (groupIndex == changedGroupIndex)
            {
                if (itemIndex <= changedItemIndex)
                {
                    changedItemIndex++;
                }
            }
        }

        /// <summary>
        /// Clears the pending flag for the recorded tile without moving anything.
        /// </summary>
        public void CheckUpdateFlag(int groupIndex, int itemIndex, int subItem)
        {
            if (IsSameItem(groupIndex, itemIndex, subItem))
            {
                update = false;
            }
        }

        public void ResetLinearViewItemPosition(FSLinearView listView)
        {
            if (update)
            {
                FSLogger.Debug($"ResetLinearViewItemPositionY changedGroupIndex : {changedGroupIndex}, changedItemIndex : {changedItemIndex}, changedSubItemIndex : {changedSubItemIndex}");

                var tileView = listView.GetLoadedItemView(changedGroupIndex, changedItemIndex) as TileView;
                // If the tile is not loaded, the method returns with update still true, so a later
                // call can try the reset again.
                if (tileView == null)
                {
                    return;
                }
                //cmpTile does not have shadow.
                var compositeView = tileView as CompositeTileView;
                if (compositeView != null)
                {
                    compositeView.ResetSubItemPosition();
                }
                else
                {
                    tileView.PositionY = GUIDef.LAUNCHER_ITEM_Y_FOCUSED;
                }

                // Cleared only after a successful reset, so each recorded change is reset at most
                // once.
                update = false;
            }
        }
    }
}
