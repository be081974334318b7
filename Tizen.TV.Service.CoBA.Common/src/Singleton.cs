using System;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Class for using container type in common. If another class inherits this class, the class can be used anywhere.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class Singleton<T> where T : class
    {
        /// <summary>
        /// Passing true makes creation thread-safe, so concurrent first calls produce exactly one
        /// instance.
        /// </summary>
        private static readonly Lazy<T> instance =
            new Lazy<T>(() => CreateInstanceOfT(), true);

        /// <summary>
        /// Create instance with private constructor.
        /// </summary>
        /// <typeparam name="T">Type of class that is being instantiated for internal use only.</typeparam>
        /// <returns>Instance value</returns>
        public static T GetInstance()
        {
            return instance.Value;
        }

        private static T CreateInstanceOfT()
        {
            // The nonPublic flag lets this reach a private or protected parameterless constructor;
            // a T without one fails on first access to Value.
            return Activator.CreateInstance(typeof(T), true) as T;
        }

        /// <summary>
        /// Default constructor prevents a default instance of the Singleton<T> class from being created.
        /// </summary>
        protected Singleton()
        {
        }
    }
}
