namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// This class provides converting WeakReference value to Class value.
    /// </summary>
    internal static class Ext
    {
        /// <summary>
        /// This method returns the target of a WeakReference value using generic.
        /// </summary>
        /// <param name="reference">WeakReference class value</param>
        /// <typeparam name="T">Class type</typeparam>
        /// <returns>Class value</returns>
        public static T Get<T>(this global::System.WeakReference<T> reference) where T : class
        {
            T item;
            item = null;
            // Returns null both when the target was collected and when none was set, so callers
            // must check for null.
            if (reference.TryGetTarget(out item))
            {
                return item;
            }
            else
            {
                return null;
            }
        }
    }
}
