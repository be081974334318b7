/*
 * Loads .dll files from a directory or a list of paths into the default load context and finds
 * their public classes, optionally creating an instance of each one that derives from T. The
 * directory and file-list entry points resolve assemblies through GetAssemblies, then hand each
 * assembly to GetImplementedObjects. That method filters by base class, checks for a constructor
 * matching typeArr and creates instances with objArr. Load failures are logged rather than thrown:
 * the single-file overloads return null, while the GetAssemblies overloads return an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Tizen.TV.UB.Extension;

namespace Tizen.TV.UB.Extension
{
    public static class AssemblyUtility
    {

        /// <summary>
        /// Collects exported classes from every assembly in the directory; a directory that does
        /// not exist yields an empty result rather than null.
        /// </summary>
        public static IEnumerable<Type> GetImplementdTypesByDirectory<T>(string baseDirectory)
        {
            IList<Assembly> assemblies = GetAssemblies(baseDirectory);
            List<Type> result = new List<Type>();
            foreach(Assembly assem in assemblies)
            {
                result.AddRange(GetImplementdTypes<T>(assem));
            }
            return result;
        }

        /// <summary>
        /// Returns null both when the file is missing and when loading throws, so callers must
        /// check for null before enumerating.
        /// </summary>
        public static IEnumerable<Type> GetImplementdTypes<T>(string assemblyFile)
        {
            if (!File.Exists(assemblyFile))
            {
                return null;
            }
            try
            {
                return GetImplementdTypes<T>(AssemblyLoadContext.Default.LoadFromAssemblyPath(assemblyFile));
            }
            catch (Exception e)
            {
                UBFLogger.E("exception = " + e.Message);
                return null;
            }
 
        }

        public static IEnumerable<Type> GetImplementdTypes<T>(Assembly assembly)
        {
            if (assembly == null)
            {
                UBFLogger.E("assembly is null!");
                return null;
            }
 
            // Filters only on being a class; T plays no part here, so the result includes every
            // public class, abstract ones included, and the derivation check against T is left to
            // GetImplementedObjects.
            IEnumerable<Type> typelst = assembly.GetExportedTypes().Where<Type>(p => p.GetTypeInfo().IsClass);

           return typelst;
        }

        /// <summary>
        /// Instantiates T-derived classes from every .dll in the directory using their
        /// parameterless constructors; a directory that does not exist gives an empty list.
        /// </summary>
        public static IList<T> GetImplementedObjectsByDirectory<T>(string baseDirectory)
        {
            UBFLogger.Log("");
            IList<Assembly> assemblies = GetAssemblies(baseDirectory);
            UBFLogger.Log("assemblies.count = " + assemblies.Count);
            List<T> entities = new List<T>();

            foreach(Assembly assem in assemblies)
            {
                entities.AddRange(GetImplementedObjects<T>(assem));
            }
            UBFLogger.Log("entities.count = " + entities.Count);
        
            return entities;
        }

        /// <summary>
        /// typeArr and objArr are passed unchanged to every assembly, so each candidate class must
        /// expose a public constructor with exactly that signature and accept those argument
        /// values.
        /// </summary>
        public static IList<T> GetImplementedObjectsByFiles<T>(IList<string> assemblyFiles, Type[] typeArr, object[] objArr)
        {
            UBFLogger.Log("");
            IList<Assembly> assemblies = GetAssemblies(assemblyFiles);
            UBFLogger.Log("assemblies.count = " + assemblies.Count);
            List<T> entities = new List<T>();

            foreach (Assembly assem in assemblies)
            {
                UBFLogger.Log(" assembly.name = " + assem.FullName);

                entities.AddRange(GetImplementedObjects<T>(assem, typeArr, objArr));
            }
            UBFLogger.Log("entities.count = " + entities.Count);

            return entities;
        }

        /// <summary>
        /// Like the type overload, yields null for a missing file or a load failure, and otherwise
        /// uses the parameterless constructor.
        /// </summary>
        public static IList<T> GetImplementedObjects<T>(string assemblyFile)
        {
            if (!File.Exists(assemblyFile))
            {
                return null;
            }
            try
            {
                return GetImplementedObjects<T>(AssemblyLoadContext.Default.LoadFromAssemblyPath(assemblyFile));
            }
            catch (Exception e)
            {
                UBFLogger.E("exception = " + e.Message);
                return null;
            }
 
        }


        /// <summary>
        /// Returns null for a null assembly. typeArr selects the public constructor signature and
        /// objArr supplies its arguments, so their lengths and types must agree; when both are null
        /// the parameterless constructor is used.
        /// </summary>
        public static IList<T> GetImplementedObjects<T>(Assembly assembly, Type[] typeArr = null, object[] objArr = null)
        {
            if(assembly == null)
            {
                return null;
            }
          

            IEnumerable<Type> typeArray = GetImplementdTypes<T>(assembly);
            List<T> result = new List<T>();

            foreach (Type type in typeArray)
            {
                // IsSubclassOf requires T to be a base class somewhere up the inheritance chain; T
                // itself and classes that only implement T as an interface do not pass.
                if (!type.GetTypeInfo().IsSubclassOf(typeof(T)))
                {
                    continue;
                }


                if (typeArr == null)
                {
                    // The replacement is kept for later iterations; an empty Type array makes
                    // GetConstructor look for the public parameterless constructor.
                    typeArr = new Type[] { };
                }
                ConstructorInfo cons = type.GetConstructor(typeArr);
                // Classes without a public constructor of that signature are skipped instead of
                // failing; for example, with typeArr empty, a class whose only constructor takes a
                // string is passed over.
                if(cons == null)
                {
                    UBFLogger.Log(" constructor includes parameter, not fit this type. Skip");
                    continue;
                }

                object instance;
                if (objArr == null)
                {
                    // From here on objArr is the empty array, so the remaining classes go through
                    // the else branch with no arguments, which also targets the parameterless
                    // constructor.
                    objArr = new object[] { };
                    instance = Activator.CreateInstance(type);
                }
                else
                {
                    instance = Activator.CreateInstance(type, objArr);
                }
                
                UBFLogger.Log("instance.string = " + instance.ToString());                
                // The created object is added only if it is a T, which the subclass check above
                // already implies.
                if (instance is T)
                {
                    UBFLogger.Log(type.ToString() + " is a subclass of " + typeof(T).ToString() + ". Add");
                    result.Add((T)instance);
                }
            }
            return result;
        }

 

        public static IList<Assembly> GetAssemblies(string baseDirectory)
        {
            if (!Directory.Exists(baseDirectory))
            {
                UBFLogger.E("baseDir " + baseDirectory + " is not exist");
                return new List<Assembly>();
            }
            // The pattern matches only files directly in this directory that end in .dll;
            // subdirectories are not searched.
            string[] assemblyFiles = Directory.GetFiles(baseDirectory, "*.dll");
           
            return GetAssemblies(assemblyFiles);
        }

        /// <summary>
        /// A failure loading any one file discards all assemblies loaded so far and returns an
        /// empty list; missing or non-.dll paths are only logged and skipped.
        /// </summary>
        public static IList<Assembly> GetAssemblies(string[] assemblyFiles)
        {
            IList<Assembly> result = new List<Assembly>();

            try
            {
                foreach (string filename in assemblyFiles)
                {

                    // The extension check is case-insensitive, so a name ending in .DLL is
                    // accepted.
                    if (!File.Exists(filename) || !filename.EndsWith(".dll",StringComparison.OrdinalIgnoreCase))
                    {
                        UBFLogger.E(filename + " is not exist");
                        continue;
                    }
                    result.Add(AssemblyLoadContext.Default.LoadFromAssemblyPath(filename));

                }
            }
            catch (Exception e)
            {
                UBFLogger.E("Exception = " + e.Message);
                return new List<Assembly>();
            }
            return result;
        }

        /// <summary>
        /// Same rules as the array overload, applied to the caller-supplied path list used by
        /// GetImplementedObjectsByFiles.
        /// </summary>
        public static IList<Assembly> GetAssemblies(IList<string> assemblyFiles)
        {
            IList<Assembly> result = new List<Assembly>();

            try
            {
                foreach (string filename in assemblyFiles)
                {


                    if (!File.Exists(filename) || !filename.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                    {
                        UBFLogger.E(filename + " is not exist");
                        continue;
                    }

                    result.Add(AssemblyLoadContext.Default.LoadFromAssemblyPath(filename));

                }
            }
            catch (Exception e)
            {
                UBFLogger.E("Exception = " + e.Message);
                return new List<Assembly>();                
            }
            return result;
        }
    }
}
