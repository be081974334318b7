/*
 * A pool of spare objects grouped by key, limited both per key and in total. Put keeps a value
 * only while both limits allow it; otherwise it hands the value straight to DestroyValue. Obtain
 * returns the most recently pooled value for a key after passing it to ResetValue, or null when
 * the key has none. Clear destroys everything that is pooled.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class Recycler<K, V> where V : class
    {
        public delegate void DestroyValueDelegate(K key, V value);

        public delegate void ResetValueDelegate(V value);

        readonly private int maxTotal;
        readonly private int maxByKey;
        private Dictionary<K, LinkedList<V>> recycled = new Dictionary<K, LinkedList<V>>();
        private int totalCount = 0;

        public event DestroyValueDelegate DestroyValue;
        public event ResetValueDelegate ResetValue;

        public Recycler(int maxTotal, int maxByKey)
        {
            this.maxTotal = maxTotal;
            this.maxByKey = maxByKey;
        }

        /// <summary>
        /// With maxByKey 2, a third Put under the same key destroys the incoming value and keeps
        /// the two already pooled; the total limit is checked only after the per-key limit passes.
        /// </summary>
        public void Put(K key, V value)
        {
            if (!recycled.ContainsKey(key))
            {
                recycled.Add(key, new LinkedList<V>());
            }
            LinkedList<V> list = recycled[key];
            if (list.Count + 1 > maxByKey)
            {
                //over max count of this key. destroy the coming one.
                DestroyValue?.Invoke(key, value);
            }
            else if (totalCount + 1 > maxTotal)
            {
                //over total max count. destroy the coming one.
                DestroyValue?.Invoke(key, value);
            }
            else
            {
                list.AddLast(value);
                totalCount++;
            }
        }

        /// <summary>
        /// Last in, first out: the newest value for the key is reset, removed and returned, and
        /// totalCount drops by one.
        /// </summary>
        public V Obtain(K key)
        {
            LinkedList<V> list = recycled.GetOrDefault(key);
            if (list == null || list.Count == 0)
            {
                return default(V);
            }
            else
            {
                V obtain = list.Last.Value;
                ResetValue?.Invoke(obtain);
                list.RemoveLast();
                totalCount--;
                return obtain;
            }

        }

        /// <summary>
        /// Raises DestroyValue for each pooled value under its key, then empties the pool and sets
        /// the count back to zero.
        /// </summary>
        public void Clear()
        {
            foreach (var key in recycled)
                foreach (V value in key.Value)
                    DestroyValue?.Invoke(key.Key, value);
            recycled.Clear();
            totalCount = 0;
        }
    }
}
