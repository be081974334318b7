/*
 * Gives each type T one shared instance, built on the first GetInstance call through a thread-safe
 * Lazy. Activator is called with nonPublic true, so T's parameterless constructor may be private.
 */
using System;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public abstract class Singleton<T> where T : class
    {
        private static readonly Lazy<T> instance = new Lazy<T>(() => CreateInstanceOfT(), true);

        public static T GetInstance()
        {
            return instance.Value;
        }
        private static T CreateInstanceOfT()
        {
            return Activator.CreateInstance(typeof(T), true) as T;
        }
    }
}
