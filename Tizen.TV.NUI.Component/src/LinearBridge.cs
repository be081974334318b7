using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The data of a LinearView, in groups of items, and the views made for them. A list asks the
    /// bridge for counts, sizes and views; the bridge tells the list of every change of its data
    /// through DataChangeEvent, with the indexes in param.
    /// </summary>
    public class LinearBridge
    {
        public enum DataChangeEventType
        {
            Add,
            Remove,
            Insert,
            Clear,
            Load,
            Reset,
            Update,
            AddToHome,
            InsertToHome
        }

        public enum ItemVisibleChangeType
        {
            BeforeShow,
            AfterShow,
            BeforeHide,
            AfterHide,
            ContentChangeInvisible
        }

        public enum GroupDividerPosition
        {
            Left,
            Right,
            Bottom,
            Middle
        }

        /// <summary>
        /// param[0] is the group, param[1] the item (-1 for a whole group), param[2] and param[3] the
        /// change's flags.
        /// </summary>
        public class DataChangeEventArgs : EventArgs
        {
            public DataChangeEventType ChangeType;
            public int[] param = new int[4];
        }

        private List<List<object>> objects;

        public event EventHandler<DataChangeEventArgs> DataChangeEvent;

        public LinearBridge()
        {
            objects = new List<List<object>>();
        }

        public LinearBridge(List<List<object>> objects)
        {
            this.objects = objects ?? new List<List<object>>();
        }

        public LinearBridge(List<object> objects)
        {
            this.objects = new List<List<object>>();
            this.objects.Add(objects ?? new List<object>());
        }

        public List<List<object>> GetObjects()
        {
            return objects;
        }

        public virtual int GetGroupCount()
        {
            return objects.Count;
        }

        public virtual int GetItemCount(int groupIndex)
        {
            if (groupIndex < 0 || groupIndex >= objects.Count)
            {
                return 0;
            }
            return objects[groupIndex].Count;
        }

        public virtual int GetTotalCount()
        {
            int count = 0;
            foreach (List<object> group in objects)
            {
                count += group.Count;
            }
            return count;
        }

        /// <summary>
        /// The data of an item; null out of range.
        /// </summary>
        public virtual object GetData(int itemIndex, int groupIndex = 0)
        {
            if (groupIndex < 0 || groupIndex >= objects.Count || itemIndex < 0 || itemIndex >= objects[groupIndex].Count)
            {
                return null;
            }
            return objects[groupIndex][itemIndex];
        }

        public virtual View GetItemView(int groupIndex, int itemIndex)
        {
            return null;
        }

        public virtual void UpdateItem(int groupIndex, int itemIndex, View view)
        {
        }

        public virtual void UnloadItem(int groupIndex, int itemIndex, View view)
        {
        }

        public virtual void UnloadItemByViewType(int viewType, View view)
        {
        }

        public virtual void FocusChange(int groupIndex, int itemIndex, View view, bool flagFocused, bool bSelected = false)
        {
        }

        public virtual void ItemVisibleChange(int groupIndex, int itemIndex, View view, ItemVisibleChangeType type)
        {
        }

        public virtual Size GetNormalSize(int groupIndex, int itemIndex)
        {
            return new Size(0, 0, 0);
        }

        public virtual Size GetFocusedSize(int groupIndex, int itemIndex)
        {
            return GetNormalSize(groupIndex, itemIndex);
        }

        public virtual Size GetSelectedSize(int groupIndex, int itemIndex)
        {
            return GetNormalSize(groupIndex, itemIndex);
        }

        public virtual int GetItemTypeCount()
        {
            return 1;
        }

        public virtual int GetItemType(int groupIndex, int itemIndex)
        {
            return 0;
        }

        public virtual bool IsNeedScale(int groupIndex, int itemIndex)
        {
            return true;
        }

        public virtual bool IsItemEnabled(int groupIndex, int itemIndex)
        {
            return true;
        }

        public virtual View GetRemindView(int groupIndex, int itemIndex, View itemView)
        {
            return null;
        }

        public virtual View GetGroupTitleView(int groupIndex)
        {
            return null;
        }

        /// <summary>
        /// The list releases the title view GetGroupTitleView made for the group.
        /// </summary>
        public virtual void RemoveGroupTitleView(int groupIndex, View groupTitle)
        {
        }

        public virtual GroupDividerPosition GetGroupDividerPosition(int groupIndex)
        {
            return GroupDividerPosition.Left;
        }

        public virtual bool IsNeedGroupDivider(int groupIndex)
        {
            return true;
        }

        public virtual bool IsNeedItemDivider(int groupIndex)
        {
            return false;
        }

        public virtual bool IsGroupTitleNeedBounce(int groupIndex)
        {
            return false;
        }

        public virtual bool IsGroupDividerNeedBounce(int groupIndex)
        {
            return false;
        }

        public virtual bool IsItemDividerNeedBounce(int groupIndex, int itemIndex)
        {
            return false;
        }

        public virtual void GetMovingArrowState(int groupIndex, int itemIndex, out bool leftShow, out bool rightShow)
        {
            leftShow = itemIndex > 0;
            rightShow = itemIndex < GetItemCount(groupIndex) - 1;
        }

        /// <summary>
        /// Swaps two items of a group, as a move of an item in the list does.
        /// </summary>
        public virtual void SwapGroupData(int groupIndex, int fromItemIndex, int toItemIndex)
        {
            List<object> group = objects[groupIndex];
            object data = group[fromItemIndex];
            group[fromItemIndex] = group[toItemIndex];
            group[toItemIndex] = data;
        }

        /// <summary>
        /// Adds an item at the end of a group (a new group when it is the next one).
        /// </summary>
        public void Add(object data, int groupIndex = 0, bool notify = true)
        {
            while (objects.Count <= groupIndex)
            {
                objects.Add(new List<object>());
            }
            objects[groupIndex].Add(data);
            if (notify)
            {
                Notify(DataChangeEventType.Add, groupIndex, objects[groupIndex].Count - 1, 0, 0);
            }
        }

        public void AddAll(List<object> datas, int groupIndex = 0)
        {
            foreach (object data in datas)
            {
                Add(data, groupIndex, false);
            }
            Notify(DataChangeEventType.Load, groupIndex, -1, 0, 0);
        }

        /// <summary>
        /// Inserts an item before itemIndex in a group.
        /// </summary>
        public void Insert(int itemIndex, object data, int groupIndex = 0, bool notify = true)
        {
            objects[groupIndex].Insert(itemIndex, data);
            if (notify)
            {
                Notify(DataChangeEventType.Insert, groupIndex, itemIndex, 0, 0);
            }
        }

        /// <summary>
        /// Removes an item; with animation the list plays its delete motion. The list is told
        /// first (one item, param[2]), while the item still answers its size, then the data goes.
        /// </summary>
        public void Remove(int itemIndex, int groupIndex = 0, bool animation = false, bool notify = true)
        {
            if (notify)
            {
                Notify(DataChangeEventType.Remove, groupIndex, itemIndex, 1, animation ? 1 : 0);
            }
            objects[groupIndex].RemoveAt(itemIndex);
        }

        /// <summary>
        /// Replaces the data of an item; the list updates the item's view. Data of another view type
        /// or size than the data the view shows (the data before the first of the updates that did
        /// not notify) replaces the view: the list unloads it while that data is in place, then
        /// loads the item anew at its new size.
        /// </summary>
        public void Update(int groupIndex, int itemIndex, object data, bool notify = true)
        {
            object shown = objects[groupIndex][itemIndex];
            if (unnotified.TryGetValue((groupIndex, itemIndex), out object before))
            {
                shown = before;
            }
            objects[groupIndex][itemIndex] = data;
            if (!notify)
            {
                unnotified.TryAdd((groupIndex, itemIndex), shown);
                return;
            }
            unnotified.Remove((groupIndex, itemIndex));
            int type = GetItemType(groupIndex, itemIndex);
            Size size = GetNormalSize(groupIndex, itemIndex);
            objects[groupIndex][itemIndex] = shown;
            if (GetItemType(groupIndex, itemIndex) == type && GetNormalSize(groupIndex, itemIndex).Width == size.Width)
            {
                objects[groupIndex][itemIndex] = data;
                Notify(DataChangeEventType.Update, groupIndex, itemIndex, 0, 0);
                return;
            }
            Notify(DataChangeEventType.Update, groupIndex, itemIndex, 1, 0);
            objects[groupIndex][itemIndex] = data;
            Notify(DataChangeEventType.Update, groupIndex, itemIndex, 2, 0);
        }

        private readonly Dictionary<(int, int), object> unnotified = new Dictionary<(int, int), object>();

        /// <summary>
        /// Puts new data in place of all the data (one group); the list drops its groups and items
        /// (while the old data is in place), then loads its items anew.
        /// </summary>
        public void Reset(List<object> datas, bool notify = true)
        {
            Reset(new List<List<object>> { datas }, notify);
        }

        public void Reset(List<List<object>> datas, bool notify = true)
        {
            if (notify)
            {
                Notify(DataChangeEventType.Clear, -1, -1, 0, 0);
            }
            objects = datas ?? new List<List<object>>();
            if (notify)
            {
                Notify(DataChangeEventType.Reset, -1, -1, 0, 0);
            }
        }

        public void Clear(bool notify = true)
        {
            objects.Clear();
            if (notify)
            {
                Notify(DataChangeEventType.Clear, -1, -1, 0, 0);
            }
        }

        protected void Notify(DataChangeEventType type, int param0, int param1, int param2, int param3)
        {
            DataChangeEventArgs e = new DataChangeEventArgs();
            e.ChangeType = type;
            e.param[0] = param0;
            e.param[1] = param1;
            e.param[2] = param2;
            e.param[3] = param3;
            DataChangeEvent?.Invoke(this, e);
        }
    }
}
