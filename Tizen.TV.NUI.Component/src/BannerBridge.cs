using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The data adapter of a BannerView: one list of data objects, addressed by index. A subclass
    /// makes each item's view and tells its size; the banner view is told of every change of the
    /// data through DataChangeEvent.
    /// </summary>
    public class BannerBridge
    {
        public enum DataChangeEventType
        {
            Add,
            AddAll,
            Insert,
            Remove,
            Load
        }

        /// <summary>
        /// The change: for Insert param[0] is the index; for Remove param[0] and param[1] are the
        /// first index and the count; for AddAll data is the list added.
        /// </summary>
        public class DataChangeEventArgs : EventArgs
        {
            public DataChangeEventType ChangeType;
            public int[] param = new int[4];
            public object data;
        }

        private readonly List<object> objects;

        public event EventHandler<DataChangeEventArgs> DataChangeEvent;

        public BannerBridge()
        {
            objects = new List<object>();
        }

        public BannerBridge(List<object> objects)
        {
            this.objects = objects ?? new List<object>();
        }

        public int GetCount()
        {
            return objects.Count;
        }

        public object GetData(int index)
        {
            return (index < 0 || index >= objects.Count) ? null : objects[index];
        }

        public virtual View GetItemView(int index)
        {
            return null;
        }

        public virtual Size GetNormalSize(int index)
        {
            return new Size(0, 0);
        }

        public virtual void UpdateItem(int index, View view)
        {
        }

        public virtual void UnloadItem(int index, View view)
        {
        }

        public virtual void FocusChange(int index, View view, bool flagFocused)
        {
        }

        public void Add(object data)
        {
            objects.Add(data);
            Notify(DataChangeEventType.Add, null, objects.Count - 1, 0);
        }

        public void AddAll(List<object> datas)
        {
            objects.AddRange(datas);
            Notify(DataChangeEventType.AddAll, datas, 0, 0);
        }

        public void Insert(int index, object data)
        {
            objects.Insert(index, data);
            Notify(DataChangeEventType.Insert, null, index, 0);
        }

        /// <summary>
        /// Removes count items from index on.
        /// </summary>
        public void Remove(int index, int count = 1)
        {
            objects.RemoveRange(index, count);
            Notify(DataChangeEventType.Remove, null, index, count);
        }

        private void Notify(DataChangeEventType type, object data, int param0, int param1)
        {
            DataChangeEventArgs e = new DataChangeEventArgs();
            e.ChangeType = type;
            e.data = data;
            e.param[0] = param0;
            e.param[1] = param1;
            DataChangeEvent?.Invoke(this, e);
        }
    }
}
