using System;
using System.Linq;
using System.Reflection;

namespace Tizen.Tv.App.FirstScreen.Common
{
    /// <summary>
    /// Assembly load helper class.
    /// </summary>
    public class AssemblyLoader
    {
        /// <summary>
        /// Specified assembly and create one by name if specified assembly contains specified class.
        /// </summary>
        /// <param name="dllName">DLL name to find.</param>
        /// <param name="className">Class name in assembly.</param>
        /// <returns>Created class object</returns>
        public static object CreateByName(string dllName, string className)
        {
            // LoadFile takes a path rather than an assembly name, and it throws instead of
            // returning null when the file cannot be loaded.
            Assembly assembly = Assembly.LoadFile(dllName);
            if (assembly != null)
            {
                // Matching is on the simple name only, so the first exported type with that name
                // wins whatever its namespace.
                Type type = assembly.ExportedTypes.FirstOrDefault((t) => t.Name == className);
                // CreateInstance needs a public parameterless constructor; a missing type falls
                // through to the exception below.
                object obj = type != null ? Activator.CreateInstance(type) : null;
                if (obj != null)
                {
                    return obj;
                }
            }

            throw new Exception(string.Format("Could not load type {0} from assembly {1}", className, dllName));
        }

        /// <summary>
        /// Specified assembly and create one by interface if specified assembly contains specified class.
        /// </summary>
        /// <typeparam name="T">Interface type which constructed class has to implement.</typeparam>
        /// <param name="dllName">DLL name to find.</param>
        /// <returns>Constructed object implementing T interface.</returns>
        public static T CreateByIface<T>(string dllName) where T : class
        {
            TypeInfo t = typeof(T).GetTypeInfo();
            var assemblyName = new AssemblyName(dllName);
            // Unlike CreateByName, this resolves by assembly name through the normal load context
            // instead of a file path.
            Assembly assembly = Assembly.Load(assemblyName);
            if (assembly != null)
            {
                var exportedTypes = assembly.DefinedTypes;
                foreach (var ti in exportedTypes)
                {
                    // Only types that implement or derive from T are considered; the first one
                    // with a public Alloc is used.
                    if (t.IsAssignableFrom(ti))
                    {
                        var methodInfo = ti.GetMethod("Alloc");
                        if (methodInfo != null)
                        {
                            // Alloc is invoked as a static method with no arguments, and its
                            // result is cast to T.
                            return (T)methodInfo.Invoke(null, null);
                        }
                    }
                }
            }

            throw new Exception(string.Format("Could not load type {0} from assembly {1}", typeof(T).FullName, dllName));
        }
    }
}
