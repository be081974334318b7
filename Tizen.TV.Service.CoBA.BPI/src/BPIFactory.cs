/*
 * Loads the UI back end at run time from an assembly inside a named package, and keeps the created
 * BPIBase in a static field for GetInstance. SetPackageName starts the package lookup on a
 * background task, which signals a semaphore when it finishes. AllocInstance then loads the DLL
 * through AssemblyLoader, which waits on that semaphore before it reads the package. Passing a
 * different package name to AllocInstance makes the loader repeat the lookup synchronously.
 */
using System;
using System.Reflection;
using System.Threading;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using System.Runtime.Loader;


namespace Tizen.TV.Service.CoBA.BPI
{
    public class BPIFactory
    {
        private static string PRESENTATION_PACKAGE_ID = "com.quavilor.tv.coba.edenview";
        private static BPIBase m_bpi = null;
        private static Package package = null;
        private static  bool retry = false;
        /// <summary>
        /// Created by SetPackageName with zero permits; the lookup task adds one once the package
        /// is known.
        /// </summary>
        private static Semaphore sem = null;

        public static void SetPackageName(string packageName)
        {
            if (! string.IsNullOrEmpty(packageName))
            {
                PRESENTATION_PACKAGE_ID = packageName;
            }

            sem = new Semaphore(0, 5);
            global::System.Threading.Tasks.Task.Run(() => {
                 package = PackageManager.GetPackage(PRESENTATION_PACKAGE_ID);
                 sem.Release();
            } );
        }

        /// <summary>
        /// Each call loads a fresh instance and replaces the one GetInstance returns; with no
        /// arguments it loads ImplNUI.dll from the current package.
        /// </summary>
        public static BPIBase AllocInstance(String bpiBaseDllName = null, string packageName = null)
        {
            if (! string.IsNullOrEmpty(packageName) && 
                !PRESENTATION_PACKAGE_ID.Equals(packageName))
            {
                PRESENTATION_PACKAGE_ID = packageName;
                retry = true;
            }

            if (string.IsNullOrEmpty(bpiBaseDllName)) 
            {
                bpiBaseDllName = "ImplNUI.dll";
            }

            m_bpi = AssemblyLoader.CreateByIface<BPIBase>(bpiBaseDllName);
            return m_bpi;
        }

        public static BPIBase GetInstance()
        {
            return m_bpi;
        }

        private class AssemblyLoader
        {
            public static T CreateByIface<T>(string dllName) where T : class
            {
                TypeInfo baseType = typeof(T).GetTypeInfo();

                // WaitOne takes the single permit and Release puts it back, so this load and every
                // later one pass straight through once the lookup has finished; if SetPackageName
                // never ran, sem is null and nothing waits.
                Semaphore lookupDone = sem;
                lookupDone?.WaitOne();
                lookupDone?.Release();
                if (retry == true)
                {
                    package = PackageManager.GetPackage(PRESENTATION_PACKAGE_ID);
                }

                // package must be set by this point, either by the background lookup or by the
                // retry branch.
                string loadPath = package.RootPath + "/shared/res/" + dllName;
                Assembly assembly = AssemblyLoadContext.Default.LoadFromAssemblyPath(loadPath);
                if (assembly != null)
                {
                    foreach (Type asType in assembly.ExportedTypes)
                    {
                        TypeInfo typeInfo = asType.GetTypeInfo();
                        FSLogger.Debug(". " + typeInfo.Name);

                        // The first exported type that implements T and has a public method named
                        // Alloc is used; Alloc is invoked with no target and no arguments, so it
                        // must be static and parameterless.
                        if (baseType.IsAssignableFrom(typeInfo))
                        {
                            MethodInfo info = typeInfo.GetMethod("Alloc");
                            if (info != null)
                            {
                                return (T)info.Invoke(null, null);
                            }
                        }
                    }
                }
                throw new Exception("Could not load type " + typeof(T).FullName + " from assembly " + dllName);
            }
        }
    }
}
