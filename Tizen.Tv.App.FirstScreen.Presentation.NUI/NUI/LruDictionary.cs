/*
 * Keeps key-value pairs in recency order: values holds the data, and keys lists the keys from
 * least to most recently used. Get and Set move a key that is already present to the end. The
 * caller must evict with RemoveOldest before the count would pass maxCount, because Set throws
 * once it is passed. Values that are evicted or cleared go to the DestroyValue event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{

    /// <summary>
    /// LRU Dictionary
    /// 
    /// </summary>
    internal class LruDictionary<K, V>
    {
        public delegate void DestroyValueDelegate(K key, V value);
        /// <summary>
        /// Raised for each pair removed by RemoveOldest or Clear; RemoveOldest raises it after the
        /// pair is removed.
        /// </summary>
        public event DestroyValueDelegate DestroyValue;

        private int maxCount;
        private Dictionary<K, V> values = new Dictionary<K, V>();
        private LinkedList<K> keys = new LinkedList<K>();

        public LruDictionary(int maxCount)
        {
            this.maxCount = maxCount;
        }

        /// <summary>
        /// Reading a present key marks it most recently used. A missing key leaves the order
        /// unchanged, and the result comes from GetOrDefault.
        /// </summary>
        public V Get(K key)
        {
            if(values.ContainsKey(key))
            {
                keys.Remove(key);
                keys.AddLast(key);
            }

            return values.GetOrDefault(key);
        }

        public void Set(K key, V value)
        {
            if (values.ContainsKey(key))
            {
                keys.Remove(key);
                keys.AddLast(key);
            }
            else
            {
                keys.AddLast(key);
                values.Add(key, value);
            }

            // The check runs after the insert, so the new entry is already stored when the
            // exception is thrown. Example: with maxCount 2 and keys a and b, Set(c) throws with c
            // present.
            if (keys.Count > maxCount)
            {
                throw new Exception($"Count of keys can not be beyond max count!\n {GetErrorInfo()}");
            }
        }

        public void RemoveOldest()
        {
            try { 
                // With no keys, First is null, and the resulting exception is rethrown with the
                // keys and values listed by GetErrorInfo.
                K oldestKey = keys.First.Value;
                V oldestValue = values[oldestKey];
                keys.RemoveFirst();
                values.Remove(oldestKey);
                DestroyValue?.Invoke(oldestKey, oldestValue);
            }
            catch(Exception e)
            {
                throw new Exception($"Can not find oldestKey in Values!\n {GetErrorInfo()}\n {e.GetType().Name}: {e.Message}");
            }
        }

        /// <summary>
        /// DestroyValue fires for every stored pair before both collections are emptied.
        /// </summary>
        public void Clear()
        {
            foreach (var kv in values)
            {
                DestroyValue?.Invoke(kv.Key, kv.Value);
            }

            keys.Clear();
            values.Clear();
        }

        private string GetErrorInfo()
        {
            return $"keys = [ {string.Join(" | ", keys.Select(k => k.ToString()))} ]\n" +
                $" values : [ {string.Join(" | ", this.values.Keys.Select(vk => vk.ToString()))} ]";
        }
    }
}
