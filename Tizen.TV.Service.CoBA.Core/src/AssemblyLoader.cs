/*
 * Creates plugin objects from assemblies by reflection. CreateByName loads an assembly file and
 * creates an exported type, chosen by its simple name, with its parameterless constructor.
 * CreateByIface loads an assembly by name and calls a static Alloc factory on the first type
 * assignable to T. Both throw a generic Exception when they produce no object.
 */
using System;
using System.Linq;
using System.Reflection;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class AssemblyLoader
    {
        public static object CreateByName(string dllName, string className)
        {
            Assembly orginalAssembly = Assembly.LoadFile(dllName);
            if (null != orginalAssembly)
            {
                // Matches on Type.Name, not FullName, so the first exported type with that simple
                // name wins whatever its namespace.
                Type orginalType = orginalAssembly.ExportedTypes.FirstOrDefault(type => type.Name == className);
                Object obj = Activator.CreateInstance(orginalType);
                if (obj != null)
                {
                    return obj;
                }
            }

            throw new Exception("Could not load type " + className +  " from assembly " + dllName);
        }
        public static  T CreateByIface<T>(string dllName) where T : class
        {

            TypeInfo typeInfo = typeof(T).GetTypeInfo();
            AssemblyName asmName = new AssemblyName(dllName);
            Assembly orginalAssembly = Assembly.Load(asmName);
            if (null != orginalAssembly)
            {

                foreach (var TypeInfo in orginalAssembly.DefinedTypes)
                {
                    // Types are tried in DefinedTypes order, and T itself matches if this assembly
                    // defines it; a matching type without a public Alloc is skipped.
                    if (typeInfo.IsAssignableFrom(TypeInfo))
                    {
                        // Alloc must be a public static method with no parameters, because it is
                        // invoked with no target and no arguments; its result is cast to T.
                        MethodInfo Method = TypeInfo.GetMethod("Alloc");
                        if(null != Method)
                            return (T)Method.Invoke(null, null);
                    }
                }
            }

            throw new Exception("Could not load type " + typeof(T).FullName + " from assembly " + dllName);
        }
    }
}
