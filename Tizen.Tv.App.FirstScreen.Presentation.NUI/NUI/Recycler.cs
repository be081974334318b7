/*
 * Pools reusable objects per key, limited to maxByKey objects per key and maxTotal objects
 * overall. Put stores a value, or hands it to DestroyValue if either limit would be passed. Obtain
 * raises ResetValue and then returns the value most recently put for a key, or returns null when
 * none is pooled. totalCount counts pooled objects across all keys and is kept in step by Put,
 * Obtain and Clear.
 */
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// Recycles objects grouped by a category key.
    /// </summary>
    /// <typeparam name="K">Category key type</typeparam>
    /// <typeparam name="V">Recycling object type</typeparam>
    internal class Recycler<K, V> where V : class
    {
        public delegate void DestroyValueDelegate(K key, V value);
        public event DestroyValueDelegate DestroyValue;
        public delegate void ResetValueDelegate(V value);
        public event ResetValueDelegate ResetValue;

        private readonly int maxTotal;
        private readonly int maxByKey;

        private Dictionary<K, LinkedList<V>> recycled = new Dictionary<K, LinkedList<V>>();
        /// <summary>
        /// Sum of the lengths of all lists in recycled.
        /// </summary>
        private int totalCount = 0;

        public Recycler(int maxTotal, int maxByKey)
        {
            this.maxTotal = maxTotal;
            this.maxByKey = maxByKey;
        }

        public void Put(K key, V value)
        {
            if (!recycled.ContainsKey(key))
            {
                recycled.Add(key, new LinkedList<V>());
            }

            var linkedList = recycled[key];
            // The per-key limit is tested first. Example: with maxByKey 3 and maxTotal 10, a key
            // already holding 3 objects gets its new one destroyed even if the total is only 5.
            if (linkedList.Count + 1 > maxByKey)
            {
                DestroyValue?.Invoke(key, value);
            }
            else
            {
                if (totalCount + 1 > maxTotal)
                {
                    DestroyValue?.Invoke(key, value);
                } 
                else
                {
                    linkedList.AddLast(value);
                    totalCount++;
                }
            }
        }

        public V Obtain(K key)
        {
            var linkedList = recycled.GetOrDefault(key);

            if (linkedList == null || linkedList.Count == 0)
            {
                return null;
            }

            var result = linkedList.Last.Value;
            // ResetValue runs while the value is still pooled; the value is removed right after.
            ResetValue?.Invoke(result);
            linkedList.RemoveLast();
            totalCount--;

            return result;
        }

        /// <summary>
        /// Destroys every pooled object, then drops all keys and resets the count.
        /// </summary>
        public void Clear()
        {
            foreach (var recycledObj in recycled)
            {
                foreach (var val in recycledObj.Value)
                {
                    DestroyValue?.Invoke(recycledObj.Key, val);
                }
            }

            this.recycled.Clear();
            this.totalCount = 0;
        }
    }
}
