/*
 * Adds a Get extension to WeakReference<T> that returns the target while it is still alive, or
 * null once it has been collected.
 */
using System;


namespace Tizen.Tv.App.FirstScreen.Common
{
    public static class Ext
    {
        public static T Get<T>(this WeakReference<T> reference) where T : class
        {
            T referenced;
            if (reference.TryGetTarget(out referenced))
            {
                return referenced;
            }
            else
            {
                return null;
            }
        }
    }

}
