// CoBA's component manager, built from FirstScreen's (001 ComponentManager.2.cs) in CoBA's namespace: it loads CoBA's plug-ins (Comp*.dll) from the program's bin/.
using System;
using System.Reflection;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Singleton registry that maps class ids to factory delegates, kept in cvm. Construction
    /// starts a thread that registers the built-in classes and then scans DLL_PATH for plug-in
    /// assemblies, all under autolock. Lookups and edits also take autolock, so they wait while
    /// loading runs, but a lookup that gets the lock before the thread does finds the registry
    /// empty.
    /// </summary>
    public class ComponentManager : Singleton<ComponentManager>
    {
        /// <summary>
        /// Guards the AllocInstance/ReleaseInstance pair so the built-ins are registered once, and
        /// cleared only after they were registered.
        /// </summary>
        private static bool flagAllocInstance = false;
        /// <summary>
        /// Static lock shared by every member. Monitor locks are reentrant, so AllocInstance can
        /// take it again inside LoadDllComponents without deadlock.
        /// </summary>
        private static readonly object autolock = new object();
        private static readonly string DLL_PATH = DB.PATH_ROOT + "bin/";
        private ComponentVersionManager cvm = new ComponentVersionManager();

        private ComponentManager()
        {
            using (CheckTime check_time = new CheckTime("ComponentManager", ".ctor"))
            {
                // The scan runs off the constructing thread, so CheckTime here measures only the
                // thread start, not the loading.
                Thread tLoad = new Thread(new ParameterizedThreadStart(_ => LoadDllComponents()));
                tLoad.Start();
            }
        }

        ~ComponentManager()
        {
            FSLogger.Debug("Destructor");
        }

        private static bool AllocInstance()
        {
            lock (autolock)
            {
                if (flagAllocInstance)
                {
                    FSLogger.Error("AllocInstance function is already invoked.");
                    return false;
                }
                // Built-ins are added at version 1 before any DLL is scanned, so a plug-in factory
                // that registers the same id with a higher version, such as
                // ComponentVersion.Version_2, replaces them in cvm.Add.
                flagAllocInstance = true;

                // Add OSF System Component
                GetInstance().cvm.Add(ComponentFirstScreen.CLASS_ID, new ComponentAgent(ComponentFirstScreen.Alloc, 1));
                GetInstance().cvm.Add(ComponentSystemLayer.CLASS_ID, new ComponentAgent(ComponentSystemLayer.Alloc, 1));
                GetInstance().cvm.Add(ComponentAppLayer.CLASS_ID, new ComponentAgent(ComponentAppLayer.Alloc, 1));
                GetInstance().cvm.Add(CompWebApp.CLASS_ID, new ComponentAgent(CompWebApp.Alloc, 1));
                GetInstance().cvm.Add(CompWebAppLayer.CLASS_ID, new ComponentAgent(CompWebAppLayer.Alloc, 1));
                GetInstance().cvm.Add(CompWebAppTile.CLASS_ID, new ComponentAgent(CompWebAppTile.Alloc, 1));
                GetInstance().cvm.Add(CompNativeApp.CLASS_ID, new ComponentAgent(CompNativeApp.Alloc, 1));
                GetInstance().cvm.Add(CompSetupLayer.CLASS_ID, new ComponentAgent(CompSetupLayer.Alloc, 1));
                GetInstance().cvm.Add(CompSetupPreview.CLASS_ID, new ComponentAgent(CompSetupPreview.Alloc, 1));
            }

            return true;
        }

        private static void ReleaseInstance()
        {
            FSLogger.Debug();
            lock (autolock)
            {
                if (!flagAllocInstance)
                {
                    FSLogger.Error("ReleaseInstance function is already invoked.");
                    return;
                }
                flagAllocInstance = false;

                // Drops every registration, the plug-in ones included, not only the built-ins.
                GetInstance().cvm.Clear();
            }
        }

        protected void LoadDllComponents(String path, bool isPlugin = false)
        {
            FSLogger.Debug("DIRECTORY:" + Directory.GetCurrentDirectory() + "        " + path);
            // Only the top directory is searched, for file names starting with "Comp".
            string[] dlls = Directory.GetFiles(path, "Comp*.dll");
            foreach (string dll in dlls)
            {
                Assembly assembly = null;

                if (dll.EndsWith("ni.dll"))
                {
                    continue;
                }

                if (isPlugin)
                {
                    // Plug-in assemblies are loaded from their full path rather than by name.
                    assembly = Assembly.LoadFile(dll);
                }
                else
                {
                    // The second-to-last segment is the file name without its extension. For
                    // example, "/a/bin/CompWeb.dll" splits into [..., "CompWeb", "dll"], and
                    // "CompWeb" is loaded by assembly name.
                    string[] strs = dll.Split('\\', '/', '.');
                    string target = strs[strs.Length - 2];

                    try
                    {
                        AssemblyName assemblyName = new AssemblyName(target);
                        assembly = Assembly.Load(assemblyName);
                    }
                    catch (Exception e)
                    {
                        // A load failure is only logged; assembly stays null and the file is
                        // skipped below.
                        FSLogger.Error(string.Format("Can't Load {0} : {1}", target, e.Message));
                    }
                }

                if (assembly == null)
                {
                    continue;
                }

                // Every component assembly must expose this exact type name; Activator then needs
                // a public parameterless constructor on it.
                Type type = assembly.GetType("Tizen.Tv.App.CoBA.Components.Factory");

                if (type == null)
                {
                    FSLogger.Debug("ERR");
                    continue;
                }

                object factory = Activator.CreateInstance(type);

                MethodInfo methodInfo = factory.GetType().GetTypeInfo().GetMethod("GetComponents");

                if (methodInfo == null)
                {
                    FSLogger.Debug("ERR");
                    continue;
                }
                else
                {
                    // The factory registers its own components straight into cvm, so its entries
                    // follow the same version rule as the built-ins.
                    methodInfo.Invoke(factory, new Object[] { cvm });
                }
            }
            FSLogger.Debug("------- BEGIN : Loaded Dll Components : " + cvm.hashs.Count);

            string components = " - ID:";
            foreach (KeyValuePair<string, ComponentAgent> entry in cvm.hashs)
            {
                components += entry.Key + ", ";
            }

            FSLogger.Debug(components);
        }

        protected void LoadDllComponents()
        {
            FSThread.SetName("ComponentManagerThread");

            // Holding autolock for the whole load makes Instance, AvailableClassID, AddComponent
            // and RemoveComponent wait until the scan ends.
            lock (autolock)
            {
                // The result is ignored. A second call only logs an error and skips the built-ins,
                // but the DLL scan below still runs.
                AllocInstance();
                try
                {
                    LoadDllComponents(DLL_PATH);

                    // Plugin loading
                    string additionalDll = "";
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.PluginPath, out additionalDll);

                    FSLogger.Debug(String.Format("additionalDll : {0}", additionalDll));
                    // A null or empty setting means there is no plug-in subfolder to scan.
                    if (!string.IsNullOrEmpty(additionalDll))
                    {
                        LoadDllComponents(DLL_PATH + additionalDll + "/", true);
                    }
                    FSLogger.Debug("------- END");
                }
                catch (Exception ex)
                {
                    // Any exception from either scan ends loading early, and whatever was
                    // registered before it stays registered.
                    FSLogger.Exception(ex);
                }
            }
        }

        /// <summary>
        /// Splits id into class and instance parts, finds the delegate by the class id alone, and
        /// calls it with parent and the instance part. Returns null when the class is unknown, when
        /// its delegate is null, or when the factory throws.
        /// </summary>
        public Component Instance(string id, Component parent)
        {
            using (CheckTime check_time = new CheckTime(string.Format("Instance:{0}", id), "Instance"))
            {
                Component component = null;
                try
                {
                    DelegateFork callback = null;
                    string classID, instanceID;

                    Component.SeperateComponentID(id, out classID, out instanceID);
                    FSLogger.Debug(String.Format("Component.Instance classID:{0}, instanceID:{1}", classID, instanceID));

                    lock (autolock)
                    {
                        if (!cvm.hashs.ContainsKey(classID))
                        {
                            FSLogger.Debug("Can't find the key Component class:" + id + ", CNT:" + cvm.hashs.Count);
                            foreach (KeyValuePair<string, ComponentAgent> entry in cvm.hashs)
                            {
                                FSLogger.Debug("     => " + entry.Key);
                            }
                            return null;
                        }

                        // Passing no instance id makes Data look up the bare class id, matching
                        // the key checked just above.
                        callback = cvm.Data(classID);
                        if (callback == null)
                        {
                            FSLogger.Debug("Can't find the key Component class ");
                            return null;
                        }
                    }

                    // The factory runs outside autolock, so a slow component constructor does not
                    // block other lookups or registrations.
                    component = callback(parent, instanceID);
                }
                catch (Exception ex)
                {
                    FSLogger.Exception(ex);
                }

                return component;
            }
        }

        /// <summary>
        /// Whether a class of this id has been registered (built in or by a plug-in).
        /// </summary>
        public bool AvailableClassID(string classID)
        {
            lock (autolock)
            {
                return cvm.hashs.ContainsKey(classID);
            }
        }

        /// <summary>
        /// Returns false when an agent with the same id and an equal or higher version is already
        /// present. With the default version 1, AddComponent(ComponentFirstScreen.CLASS_ID, cb)
        /// fails against the built-in, while the same call with version 2 replaces it.
        /// </summary>
        public bool AddComponent(string id, DelegateFork callback, int version = 1)
        {
            lock (autolock)
            {
                return cvm.Add(id, new ComponentAgent(callback, version));
            }
        }

        public void RemoveComponent(string id)
        {
            lock (autolock)
            {
                // Removing an id that is not registered does nothing.
                cvm.Remove(id);
            }
        }
    }
}
