/*
 * Builds a BCIBase implementation at runtime by loading the ImplBciNUI assembly and scanning its
 * exported types for one assignable to BCIBase. That type's public Alloc method is called
 * statically with a single null argument, and its result is cast and returned.
 */
using System;
using System.Reflection;


namespace Tizen.Tv.App.FirstScreen.Presentation
{
    public class BCI
    {
        public static BCIBase AllocInstance(object rootView)
        {
            return AssemblyLoader.CreateByIface<BCIBase>("ImplBciNUI");
        }

        private class AssemblyLoader
        {
            public static T CreateByIface<T>(string dllName) where T : class
            {
                TypeInfo typeInfoBase = typeof(T).GetTypeInfo();
                AssemblyName assemblyName = new AssemblyName(dllName);
                Assembly assembly = Assembly.Load(assemblyName);

                if (assembly != null)
                {
                    // Types are checked in export order, and the first matching type that has an
                    // Alloc method wins.
                    foreach (var type in assembly.ExportedTypes)
                    {
                        TypeInfo typeInfo = type.GetTypeInfo();
                        if (typeInfoBase.IsAssignableFrom(typeInfo))
                        {
                            var method = typeInfo.GetMethod("Alloc");
                            if (method != null)
                            {
                                // Passing null as the target works only for a static Alloc.
                                return (T)method.Invoke(null, new object[] { null });
                            }
                        }
                    }
                }

                // Reached when no exported type both matches T and has an Alloc method.
                throw new Exception(string.Format("Could not load type {0} from assembly {1}", typeof(T).FullName, dllName));
            }
        }
    }
}
