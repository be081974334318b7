/*
 * Adds a Get extension to WeakReference that returns the referenced object, or null once it has
 * been collected.
 */
using System;

namespace Tizen.Tv.App.FirstScreen.Components
{
    internal static class Ext
    {

        public static T Get<T>(this WeakReference<T> reference) where T : class
        {
            T target;

            if (reference.TryGetTarget(out target))
            {
                return target;
            }

            return default(T);
        }

    }
}
