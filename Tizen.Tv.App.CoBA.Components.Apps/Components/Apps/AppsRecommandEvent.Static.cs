using System;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    /// <summary>
    /// Extension for reading a weak reference in one call.
    /// </summary>
    internal static class Ext
    {
        /// <summary>
        ///  weakreference를 내부에 있는 변수를 가져온다.
        /// </summary>
        /// <typeparam name="T">타입</typeparam>
        /// <param name="reference">weakreference 참조</param>
        /// <returns>참조가 살아있는경우 해당 객체를 반환 return null 이면 그전에 반환이됨.</returns>
        public static T Get<T>(this WeakReference<T> reference) where T : class
        {
            // Returns null when the target has been collected, so callers compare against null.
            T obj = default(T);
            if (reference.TryGetTarget(out obj))
            {
                return obj;
            }
            return default(T);
        }
    }
}
