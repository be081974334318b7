using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The data adapter of a ListView: one group of data objects, addressed by item index alone.
    /// A subclass makes each item's view (GetItemView), tells its height (GetItemHeight), refreshes
    /// a loaded view from its data (UpdateItem), shows or clears its focus look (FocusChange) and
    /// releases it when the list no longer needs it (UnloadItem).
    /// </summary>
    public class ListBridge : LinearBridge
    {
        public ListBridge() : base(new List<object>())
        {
        }

        public ListBridge(List<object> objects) : base(objects)
        {
        }

        /// <summary>
        /// The data objects of the items, in item order.
        /// </summary>
        public List<object> listData => GetObjects()[0];

        /// <summary>
        /// The number of items.
        /// </summary>
        public int GetCount()
        {
            return GetItemCount(0);
        }

        /// <summary>
        /// Makes the view of the item.
        /// </summary>
        public virtual View GetItemView(int index)
        {
            return null;
        }

        /// <summary>
        /// The height of the item's row.
        /// </summary>
        public virtual int GetItemHeight(int index)
        {
            return 0;
        }

        /// <summary>
        /// Refreshes a loaded view from the item's data.
        /// </summary>
        public virtual void UpdateItem(int index, View view)
        {
        }

        /// <summary>
        /// Shows (flagFocused) or clears the focus look of the item's view.
        /// </summary>
        public virtual void FocusChange(int index, View view, bool flagFocused)
        {
        }

        /// <summary>
        /// Releases the view of an item the list has unloaded.
        /// </summary>
        public virtual void UnloadItem(int index, View view)
        {
        }

        /// <summary>
        /// Removes count items from index on; the list is told once.
        /// </summary>
        public void Remove(int index, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Remove(index, 0, false, false);
            }
            Notify(DataChangeEventType.Remove, 0, index, count, 0);
        }
    }
}
