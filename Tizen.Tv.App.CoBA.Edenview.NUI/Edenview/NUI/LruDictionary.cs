/*
 * A key-value store limited to maxCount entries that keeps its keys in order of use, oldest first.
 * Get and Set move a key to the newest end. Set throws once the count passes maxCount, so callers
 * have to make room with RemoveOldest before they add. RemoveOldest and Clear raise DestroyValue
 * for each evicted pair so the owner can release the values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;


namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    //
    // Mix of LinkedList and Dictionary, with a certain capacity.
    //
    internal class LruDictionary<K, V>
    {
        private int maxCount;
        private Dictionary<K,V> values = new Dictionary<K, V>();
        /// <summary>
        /// Ordered from least recently used at First to most recently used at Last; it holds the
        /// same keys as values.
        /// </summary>
        private LinkedList<K> keys = new LinkedList<K>();

        public LruDictionary(int maxCount)
        {
            this.maxCount = maxCount;
        }

        /// <summary>
        /// A hit moves the key to the newest end; a miss leaves the order unchanged.
        /// </summary>
        public V Get(K key)
        {
            if(values.ContainsKey(key))
            {
                //relocate
                keys.Remove(key);
                keys.AddLast(key);
            }
            return values.GetOrDefault(key);
        }

        /// <summary>
        /// For a key that already exists, only its recency changes and the stored value is kept; a
        /// new key is added at the newest end.
        /// </summary>
        public void Set(K key, V value)
        {
            if(values.ContainsKey(key))
            {
                keys.Remove(key);
                keys.AddLast(key);
            } else
            {
                keys.AddLast(key);
                values.Add(key, value);
            }

            // The check runs after the insert, so the key that crosses the limit remains stored
            // when the exception is thrown.
            if(keys.Count > maxCount)
            {
                throw new Exception ("Count of keys can not be beyond max count!\n " + GetErrorInfo());
            }
        }

        public delegate void DestroyValueDelegate (K key, V value);
        public event DestroyValueDelegate DestroyValue;

        /// <summary>
        /// On an empty store, keys.First is null, and the resulting exception is caught and
        /// rethrown with the key dump.
        /// </summary>
        public void RemoveOldest()
        {
            try
            {
                K firstKey = keys.First.Value;
                V firstValue = values[firstKey];
                keys.RemoveFirst();
                values.Remove(firstKey);
                // DestroyValue runs after both collections have dropped the entry, so handlers see
                // the store without it.
                DestroyValue?.Invoke(firstKey, firstValue);
            } catch (Exception e)
            {
                throw new Exception ("Can not find oldestKey in Values!\n " + GetErrorInfo() + "\n " + e.GetType().Name + ": " + e.Message);
            }
        }

        /// <summary>
        /// Raises DestroyValue for every entry before emptying both collections.
        /// </summary>
        public void Clear() {
            foreach(KeyValuePair<K,V> kvp in values)
            {
                DestroyValue?.Invoke(kvp.Key, kvp.Value);
            }
            keys.Clear();
            values.Clear();
        }

        private string GetErrorInfo()
        {
            return "keys = [ " + string.Join(" | ", keys.Select(k => k.ToString()))
                + " ]\n values : [ " + string.Join(" | ", values.Keys.Select(vk => vk.ToString())) + " ]";
        }
    }
}
