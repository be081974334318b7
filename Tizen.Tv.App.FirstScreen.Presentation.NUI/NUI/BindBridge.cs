using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// A LinearBridge over typed data. Every item's data resolves to a kind (a member of TType, one
    /// view type of the list per member), views are made per kind and bound to their data, and each
    /// group may carry data of its own for its title. The list asks by indexes; this bridge answers
    /// through the typed calls its subclasses implement.
    /// </summary>
    internal abstract class BindBridge<TData, TType, TView> : LinearBridge
        where TData : class
        where TView : View
    {
        private readonly List<TData> groups = new List<TData>();
        private readonly List<bool> firstFocusOnGroup = new List<bool>();
        private readonly Dictionary<int, View> groupTitleViews = new Dictionary<int, View>();

        protected BindBridge(IReadOnlyList<IReadOnlyList<TData>> objects, IReadOnlyList<TData> groups = null)
        {
            Fill(objects, groups);
        }

        private void Fill(IReadOnlyList<IReadOnlyList<TData>> objects, IReadOnlyList<TData> groupList)
        {
            var lists = base.GetObjects();
            lists.Clear();
            groups.Clear();
            groupTitleViews.Clear();
            firstFocusOnGroup.Clear();
            if (objects != null)
            {
                foreach (var list in objects)
                {
                    lists.Add(list == null ? new List<object>() : list.Cast<object>().ToList());
                    firstFocusOnGroup.Add(true);
                }
            }
            if (groupList != null)
            {
                groups.AddRange(groupList);
            }
        }

        /// <summary>
        /// The data of every group, in order.
        /// </summary>
        public new IReadOnlyList<IReadOnlyList<TData>> GetObjects()
        {
            return base.GetObjects().Select(list => (IReadOnlyList<TData>)list.Cast<TData>().ToList()).ToList();
        }

        /// <summary>
        /// The data of an item; null out of range.
        /// </summary>
        public TData GetDataItem(int groupIndex, int itemIndex)
        {
            return GetData(itemIndex, groupIndex) as TData;
        }

        /// <summary>
        /// The data of a group (its title); null when the group has none.
        /// </summary>
        public TData GetGroupItem(int groupIndex)
        {
            return (groupIndex >= 0 && groupIndex < groups.Count) ? groups[groupIndex] : null;
        }

        public bool GetFirstFocusOnGroup(int groupIndex)
        {
            return (groupIndex >= 0 && groupIndex < firstFocusOnGroup.Count) ? firstFocusOnGroup[groupIndex] : true;
        }

        public void SetFirstFocusOnGroup(int groupIndex, bool value)
        {
            if (groupIndex >= 0 && groupIndex < firstFocusOnGroup.Count)
            {
                firstFocusOnGroup[groupIndex] = value;
            }
        }

        public void ResetFirstFocusOnGroup()
        {
            for (int i = 0; i < firstFocusOnGroup.Count; i++)
            {
                firstFocusOnGroup[i] = true;
            }
        }

        /// <summary>
        /// Replaces all data. The list first unloads the views of the old data, then lays out the
        /// new data (an empty set leaves the list empty).
        /// </summary>
        public void Reset(IReadOnlyList<IReadOnlyList<TData>> objects, IReadOnlyList<TData> groupList)
        {
            Notify(DataChangeEventType.Clear, -1, -1, 0, 0);
            Fill(objects, groupList);
            if (GetGroupCount() > 0)
            {
                Notify(DataChangeEventType.Reset, 0, 0, 0, 0);
            }
        }

        public void InsertItem(int groupIndex, int itemIndex, TData data)
        {
            Insert(itemIndex, data, groupIndex);
        }

        /// <summary>
        /// Inserts an empty group; its items come with InsertItem.
        /// </summary>
        public void InsertGroup(int groupIndex, TData data)
        {
            base.GetObjects().Insert(groupIndex, new List<object>());
            firstFocusOnGroup.Insert(groupIndex, true);
            if (groupIndex <= groups.Count)
            {
                groups.Insert(groupIndex, data);
            }
            ShiftGroupTitles(groupIndex, 1);
            Notify(DataChangeEventType.Insert, groupIndex, 0, 1, 0);
        }

        /// <summary>
        /// The list removes the group's views while its data is still there, then the data goes.
        /// </summary>
        public void RemoveGroup(int groupIndex)
        {
            Notify(DataChangeEventType.Remove, groupIndex, -1, 0, 0);
            base.GetObjects().RemoveAt(groupIndex);
            firstFocusOnGroup.RemoveAt(groupIndex);
            if (groupIndex < groups.Count)
            {
                groups.RemoveAt(groupIndex);
            }
            groupTitleViews.Remove(groupIndex);
            ShiftGroupTitles(groupIndex + 1, -1);
        }

        /// <summary>
        /// Replaces a group's data and binds its title view again.
        /// </summary>
        public void UpdateGroup(int groupIndex, TData data)
        {
            while (groups.Count <= groupIndex)
            {
                groups.Add(null);
            }
            groups[groupIndex] = data;
            if (groupTitleViews.TryGetValue(groupIndex, out View title) && title != null)
            {
                BindGroupTitleView(title, data);
            }
        }

        /// <summary>
        /// Every made title spans its group: the normal widths of the group's items added up.
        /// </summary>
        protected void UpdateGroupTitleWidth()
        {
            foreach (var pair in groupTitleViews)
            {
                if (pair.Value == null || pair.Key >= GetGroupCount())
                {
                    continue;
                }
                float width = 0;
                for (int i = 0; i < GetItemCount(pair.Key); i++)
                {
                    width += GetNormalSize(pair.Key, i)?.Width ?? 0;
                }
                pair.Value.SizeWidth = width;
            }
        }

        private void ShiftGroupTitles(int fromGroupIndex, int delta)
        {
            var moved = groupTitleViews.Where(pair => pair.Key >= fromGroupIndex).ToList();
            foreach (var pair in moved)
            {
                groupTitleViews.Remove(pair.Key);
            }
            foreach (var pair in moved)
            {
                groupTitleViews[pair.Key + delta] = pair.Value;
            }
        }

        protected abstract TView CreateViewForType(TType type);

        protected abstract void BindData(TView view, TData data);

        protected abstract TType GetItemType(TData data);

        protected abstract Size2D GetNormalViewSize(TData data);

        protected virtual Size2D GetFocusedViewSize(TData data)
        {
            return GetNormalViewSize(data);
        }

        protected virtual Size2D GetSelectedViewSize(TData data)
        {
            return GetNormalViewSize(data);
        }

        protected virtual void FocusChange(TView view, TData data, int groupIndex, int itemIndex, bool focused, bool selected)
        {
        }

        protected virtual void ItemVisibleChange(TData data, TView view, ItemVisibleChangeType type)
        {
        }

        protected virtual View CreateGroupTitleView()
        {
            return null;
        }

        protected virtual void BindGroupTitleView(View view, TData data)
        {
        }

        internal virtual void DisposeItem(TView view)
        {
            view.Dispose();
        }

        public override int GetItemType(int groupIndex, int itemIndex)
        {
            var data = GetDataItem(groupIndex, itemIndex);
            return data == null ? 0 : Convert.ToInt32(GetItemType(data));
        }

        public override View GetItemView(int groupIndex, int itemIndex)
        {
            var data = GetDataItem(groupIndex, itemIndex);
            TView view = CreateViewForType(GetItemType(data));
            BindData(view, data);
            return view;
        }

        public override void UpdateItem(int groupIndex, int itemIndex, View view)
        {
            var data = GetDataItem(groupIndex, itemIndex);
            if (data != null && view is TView itemView)
            {
                BindData(itemView, data);
            }
        }

        public override void UnloadItem(int groupIndex, int itemIndex, View view)
        {
            if (view is TView itemView)
            {
                DisposeItem(itemView);
            }
        }

        public override void UnloadItemByViewType(int viewType, View view)
        {
            if (view is TView itemView)
            {
                DisposeItem(itemView);
            }
        }

        public override void FocusChange(int groupIndex, int itemIndex, View view, bool flagFocused, bool bSelected = false)
        {
            FocusChange(view as TView, GetDataItem(groupIndex, itemIndex), groupIndex, itemIndex, flagFocused, bSelected);
        }

        public override void ItemVisibleChange(int groupIndex, int itemIndex, View view, ItemVisibleChangeType type)
        {
            ItemVisibleChange(GetDataItem(groupIndex, itemIndex), view as TView, type);
        }

        public override Size GetNormalSize(int groupIndex, int itemIndex)
        {
            return ToSize(GetNormalViewSize(GetDataItem(groupIndex, itemIndex)));
        }

        public override Size GetFocusedSize(int groupIndex, int itemIndex)
        {
            return ToSize(GetFocusedViewSize(GetDataItem(groupIndex, itemIndex)));
        }

        public override Size GetSelectedSize(int groupIndex, int itemIndex)
        {
            return ToSize(GetSelectedViewSize(GetDataItem(groupIndex, itemIndex)));
        }

        private static Size ToSize(Size2D size)
        {
            return size == null ? null : new Size(size.Width, size.Height, 0);
        }

        /// <summary>
        /// A group with data gets a title view, made once and bound to the group's data.
        /// </summary>
        public override View GetGroupTitleView(int groupIndex)
        {
            var data = GetGroupItem(groupIndex);
            if (data == null)
            {
                return null;
            }
            if (!groupTitleViews.TryGetValue(groupIndex, out View title) || title == null)
            {
                title = CreateGroupTitleView();
                groupTitleViews[groupIndex] = title;
            }
            if (title != null)
            {
                BindGroupTitleView(title, data);
            }
            return title;
        }
    }
}
