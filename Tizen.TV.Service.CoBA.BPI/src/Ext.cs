/*
 * Adds a Get extension to WeakReference that returns the target, or null once the target has been
 * collected.
 */
using System;

namespace Tizen.TV.Service.CoBA.BPI
{
    static class Ext
    {
        public static T Get<T>(this WeakReference<T> reference) where T : class
        {
            T obj;
            obj = null;
            if (reference.TryGetTarget(out obj))
            {
                return obj;
            }
            return null;
        }

    }
}
