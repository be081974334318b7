/*
 * Extension helpers: Get returns a weak reference's target, or null once it has been collected,
 * and FormatEx calls string.Format with the receiver string as the format.
 */
using System;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal static class Ext
    {
        public static T Get<T>(this WeakReference<T> reference) where T : class
        {
            T t;
            if (reference.TryGetTarget(out t))
            {
                return t;
            }
            return null;
        }

        public static string FormatEx(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
