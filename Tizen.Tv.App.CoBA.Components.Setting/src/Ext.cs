/*
 * Adds Get to WeakReference<T>, returning the target while it is still alive and null once it is
 * collected.
 */
using System;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal static class Ext
    {
        public static T Get<T>(this WeakReference<T> reference) where T : class
        {
            T obj;
            obj = default;
            if (reference.TryGetTarget(out obj))
                return obj;
            else
                return default(T);
        }
    }
}
