/*
 * Holds shared string constants and an extension method that compares two dictionaries by their
 * contents rather than by reference.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    public static class Globals
    {
        public static readonly string HOTPLUG_POSTFIX = "++hotplug";
        public static readonly string EMPTY = "";

        /// <summary>
        /// Returns true when both refer to the same object, including both being null. Otherwise
        /// the counts must match and each left key must map in right to a value that the default
        /// comparer finds equal, so {a:1} against {a:2} gives false.
        /// </summary>
        public static bool DictionaryEquals<TKey, TValue>(this Dictionary<TKey, TValue> left, Dictionary<TKey, TValue> right)
        {
            if (left == right)
                return true;
            if (left == null || right == null)
                return false;
            if (left.Count != right.Count)
                return false;

            var comparer = EqualityComparer<TValue>.Default;
            foreach (var pair in left)
            {
                TValue value;
                if (!right.TryGetValue(pair.Key, out value) || !comparer.Equals(pair.Value, value))
                    return false;
            }
            return true;
        }

    }
}
