using System;
using System.Collections;
using System.Collections.Generic;

namespace Tizen.TV.Service.IoT.Client
{
    /// <summary>
    /// A list whose every call takes one lock; enumeration walks a copy taken under the lock, so
    /// the list may change while a caller enumerates it.
    /// </summary>
    internal class ThreadSafeList<T> : IEnumerable<T>
    {
        private readonly List<T> _List = new List<T>();
        private readonly object _Sync = new object();

        public int Count
        {
            get
            {
                lock (_Sync)
                {
                    return _List.Count;
                }
            }
        }

        public void Add(T item)
        {
            lock (_Sync)
            {
                _List.Add(item);
            }
        }

        public void AddRange(IEnumerable<T> items)
        {
            lock (_Sync)
            {
                _List.AddRange(items);
            }
        }

        /// <summary>
        /// An index of -1 (no match from FindIndex) appends the item at the end.
        /// </summary>
        public void Insert(int index, T item)
        {
            lock (_Sync)
            {
                if (index < 0)
                {
                    _List.Add(item);
                }
                else
                {
                    _List.Insert(index, item);
                }
            }
        }

        public bool Remove(T item)
        {
            lock (_Sync)
            {
                return _List.Remove(item);
            }
        }

        public void Clear()
        {
            lock (_Sync)
            {
                _List.Clear();
            }
        }

        public bool Contains(T item)
        {
            lock (_Sync)
            {
                return _List.Contains(item);
            }
        }

        public T Find(Predicate<T> match)
        {
            lock (_Sync)
            {
                return _List.Find(match);
            }
        }

        public int FindIndex(Predicate<T> match)
        {
            lock (_Sync)
            {
                return _List.FindIndex(match);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (_Sync)
            {
                return new List<T>(_List).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Finds the insert position of an item with the given Index: the first item whose Index is
    /// greater, so items with equal Index keep the order they were added in.
    /// </summary>
    internal class BaseSearch
    {
        private readonly int _Index;

        public BaseSearch(int index)
        {
            _Index = index;
        }

        public bool Find(Base item)
        {
            return item.Index > _Index;
        }
    }
}
