/*
 * Small comparison and lookup helpers over lists, dictionaries and linked lists. The two
 * common-length methods share one loop and differ only in the accessor they pass: the head version
 * reads index i directly, and the tail version reads the i-th entry counted from the end.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal static class GenericExtension
    {
        /// <summary>
        /// Counts equal pairs from the accessor's start until the first mismatch, capped at the
        /// shorter count, so an empty list gives 0.
        /// </summary>
        private static int FindCommonLengthImpl<T>(
            this IReadOnlyList<T> self,
            IReadOnlyList<T> that,
            Func<T, T, bool> equals,
            Func<IReadOnlyList<T>, int, T> listAccessor)
        {
            var commonLength = Math.Min(self.Count, that.Count);
            for (var i = 0; i < commonLength; ++i)
            {
                var selfEntry = listAccessor(self, i);
                var thatEntry = listAccessor(that, i);
                if (!equals(selfEntry, thatEntry))
                {
                    return i;
                }
            }
            return commonLength;
        }

        internal static int FindCommonHeadLength<T>(
            this IReadOnlyList<T> self,
            IReadOnlyList<T> that,
            Func<T, T, bool> equals
            )
        {
            return FindCommonLengthImpl(self, that, equals, (list, index) => list[index]);
        }

        internal static int FindCommonTailLength<T>(
            this IReadOnlyList<T> self,
            IReadOnlyList<T> that,
            Func<T, T, bool> equals
            )
        {
            // Example: the tails of [1,2,3] and [9,3] compare 3 with 3, then 2 with 9, giving 1.
            return FindCommonLengthImpl(self, that, equals, (list, index) => list[list.Count - index - 1]);
        }

        internal static int FindIndex<T>(this IReadOnlyList<T> self, Predicate<T> predicate)
        {
            for(var i = 0; i < self.Count; ++i)
            {
                if (predicate(self[i]))
                {
                    return i;
                }
            }
            // Returns -1 when no entry matches, including on an empty list.
            return -1;
        }

        internal static V GetOrDefault<K, V>(
            this Dictionary<K, V> dictionary, K key, V defaultValue = default(V))
        {
            V result;
            // A null key yields defaultValue rather than reaching TryGetValue, which throws on
            // null keys.
            return key != null && dictionary.TryGetValue(key, out result) ? result : defaultValue;
        }

        internal static LinkedListNode<T> Find<T>(this LinkedList<T> list, Predicate<T> predicate)
        {
            for(var node = list.First; node != null; node = node.Next)
            {
                if (predicate(node.Value))
                {
                    return node;
                }
            }
            return null;
        }
    }
}
