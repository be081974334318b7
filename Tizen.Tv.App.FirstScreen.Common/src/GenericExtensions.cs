using System;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Common
{
    /// <summary>
    /// Extension to lists and dictionaries.
    /// </summary>
    public static class GenericExtensions
    {
        /// <summary>
        /// Returns value from dictionary.
        /// </summary>
        /// <typeparam name="K">Key type.</typeparam>
        /// <typeparam name="V">Value type.</typeparam>
        /// <param name="dictionary">Dictionary.</param>
        /// <param name="key">Key.</param>
        /// <param name="defaultValue">Default value if key not found.</param>
        public static V GetOrDefault<K, V>(this Dictionary<K, V> dictionary, K key, V defaultValue = default)
        {
            V value;
            // A null key returns the default without a lookup, which would otherwise throw
            // ArgumentNullException.
            return key != null && dictionary.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Retuns linked list node with given value.
        /// </summary>
        /// <typeparam name="T">Value type.</typeparam>
        /// <param name="list">Linked list.</param>
        /// <param name="predicate">Searching condition.</param>
        public static LinkedListNode<T> Find<T>(this LinkedList<T> list, Predicate<T> predicate)
        {
            // The search runs from head to tail and returns the first matching node, so it is
            // O(n).
            LinkedListNode<T> current = list.First;
            while (current != null)
            {
                if (predicate(current.Value))
                    return current;
                current = current.Next;
            }
            // An empty list or no match gives null rather than throwing.
            return null;
        }
    }
}
