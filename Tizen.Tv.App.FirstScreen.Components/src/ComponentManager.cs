/*
 * Singleton registry that maps component class ids to factory delegates and creates components
 * from ids. Its constructor starts a thread that holds autolock while it registers the built-in
 * classes. That thread then loads every Comp*.dll under the bin directory, plus an optional plugin
 * directory taken from config, and lets each assembly's Factory.GetComponents add classes to the
 * shared ComponentVersionManager. Instance, AddComponent and RemoveComponent take the same lock,
 * so a call that reaches it during loading waits until loading finishes.
 */
using System;
using System.Reflection;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class ComponentManager : Singleton<ComponentManager>
    {
        /// <summary>
        /// Pairs AllocInstance with ReleaseInstance: a repeated call to either one is logged and
        /// ignored until the other has run.
        /// </summary>
        private static bool flagAllocInstance = false;
        private static readonly object autolock = new object();
        private static readonly string DLL_PATH = DB.PATH_ROOT + "bin/";
        private ComponentVersionManager cvm = new ComponentVersionManager();

        private ComponentManager()
        {
            using (CheckTime check_time = new CheckTime("ComponentManager", ".ctor"))
            {
                Thread tLoad = new Thread(new ParameterizedThreadStart(_ => LoadDllComponents()));
                tLoad.Start();
            }
        }

        ~ComponentManager()
        {
            Logger.Debug("Destructor");
        }

        /// <summary>
        /// Registers the seven built-in classes at version 1. ComponentVersionManager.Add replaces
        /// an entry only with a strictly higher version, so a DLL factory loaded later overrides a
        /// built-in only with version 2 or more.
        /// </summary>
        private static bool AllocInstance()
        {
            lock (autolock)
            {
                if (flagAllocInstance)
                {
                    Logger.Error("AllocInstance function is already invoked.");
                    return false;
                }
                flagAllocInstance = true;

                // Add OSF System Component
                GetInstance().cvm.Add(ComponentFirstScreen.CLASS_ID, new ComponentAgent(ComponentFirstScreen.Alloc, 1));
                GetInstance().cvm.Add(ComponentSystemLayer.CLASS_ID, new ComponentAgent(ComponentSystemLayer.Alloc, 1));
                GetInstance().cvm.Add(ComponentAppLayer.CLASS_ID, new ComponentAgent(ComponentAppLayer.Alloc, 1));
                GetInstance().cvm.Add(Web.CompWebApp.CLASS_ID, new ComponentAgent(Web.CompWebApp.Alloc, 1));
                GetInstance().cvm.Add(Web.CompWebAppLayer.CLASS_ID, new ComponentAgent(Web.CompWebAppLayer.Alloc, 1));
                GetInstance().cvm.Add(Web.CompWebAppTile.CLASS_ID, new ComponentAgent(Web.CompWebAppTile.Alloc, 1));
                GetInstance().cvm.Add(CompPackage.CLASS_ID, new ComponentAgent(CompPackage.Alloc, 1));
            }

            return true;
        }

        private static void ReleaseInstance()
        {
            Logger.Debug();
            lock (autolock)
            {
                if (!flagAllocInstance)
                {
                    Logger.Error("ReleaseInstance function is already invoked.");
                    return;
                }
                flagAllocInstance = false;

                GetInstance().cvm.Clear();
            }
        }

        /// <summary>
        /// Scans path for files matching Comp*.dll and skips names ending in ni.dll. Plugins are
        /// loaded from the file path, and other files by a simple assembly name taken from the file
        /// name. Each assembly must contain Tizen.Tv.App.FirstScreen.Components.Factory with a
        /// public GetComponents method; assemblies without them are skipped. Exceptions from the
        /// directory scan, factory construction or GetComponents are not caught here, so they end
        /// the scan in the caller.
        /// </summary>
        protected void LoadDllComponents(String path, bool isPlugin = false)
        {
            Logger.Debug("DIRECTORY:" + Directory.GetCurrentDirectory() + "        " + path);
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
                    assembly = Assembly.LoadFile(dll);
                }
                else
                {
                    // Splitting on slashes and dots takes the second-to-last piece: a path ending
                    // in bin/CompFoo.dll yields CompFoo.
                    string[] strs = dll.Split('\\', '/', '.');
                    string target = strs[strs.Length - 2];

                    try
                    {
                        AssemblyName assemblyName = new AssemblyName(target);
                        assembly = Assembly.Load(assemblyName);
                    }
                    catch (Exception e)
                    {
                        Logger.Error(string.Format("Can't Load {0} : {1}", target, e.Message));
                    }
                }

                if (assembly == null)
                {
                    continue;
                }

                Type type = assembly.GetType("Tizen.Tv.App.FirstScreen.Components.Factory");

                if (type == null)
                {
                    Logger.Debug("ERR");
                    continue;
                }

                object factory = Activator.CreateInstance(type);

                MethodInfo methodInfo = factory.GetType().GetTypeInfo().GetMethod("GetComponents");

                if (methodInfo == null)
                {
                    Logger.Debug("ERR");
                    continue;
                }
                else
                {
                    methodInfo.Invoke(factory, new Object[] { cvm });
                }
            }
            Logger.Debug("------- BEGIN : Loaded Dll Components : " + cvm.hashs.Count);

            string components = " - ID:";
            foreach (KeyValuePair<string, ComponentAgent> entry in cvm.hashs)
            {
                components += entry.Key + ", ";
            }

            Logger.Debug(components);
        }

        /// <summary>
        /// Thread entry. It registers the built-ins, then the bin directory, then the bin
        /// subdirectory named by the PluginPath config string, all under autolock. An exception is
        /// logged and ends loading, and whatever was registered by then is kept.
        /// </summary>
        protected void LoadDllComponents()
        {
            FSThread.SetName("ComponentManagerThread");

            lock (autolock)
            {
                AllocInstance();
                try
                {
                    LoadDllComponents(DLL_PATH);

                    // Plugin loading
                    string additionalDll = "";
                    ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.PluginPath, out additionalDll);

                    Logger.Debug(String.Format("additionalDll : {0}", additionalDll));
                    if (!string.IsNullOrEmpty(additionalDll))
                    {
                        LoadDllComponents(DLL_PATH + additionalDll + "/", true);
                    }
                    Logger.Debug("------- END");
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }
        }

        /// <summary>
        /// Splits the id into a class part and an instance part. It looks up the factory under the
        /// lock, then calls the factory outside the lock with the parent and the instance part. It
        /// returns null for an unknown class, a null factory, or any exception, including one
        /// thrown by the factory.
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
                    Logger.Debug(String.Format("Component.Instance classID:{0}, instanceID:{1}", classID, instanceID));

                    lock (autolock)
                    {
                        if (!cvm.hashs.ContainsKey(classID))
                        {
                            Logger.Debug("Can't find the key Component class:" + id + ", CNT:" + cvm.hashs.Count);
                            foreach (KeyValuePair<string, ComponentAgent> entry in cvm.hashs)
                            {
                                Logger.Debug("     => " + entry.Key);
                            }
                            return null;
                        }

                        callback = cvm.Data(classID);
                        if (callback == null)
                        {
                            Logger.Debug("Can't find the key Component class ");
                            return null;
                        }
                    }

                    component = callback(parent, instanceID);
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }

                return component;
            }
        }

        /// <summary>
        /// Returns false without changing anything when the id is already registered with an equal
        /// or higher version.
        /// </summary>
        public bool AddComponent(string id, DelegateFork callback, int version = 1)
        {
            lock (autolock)
            {
                return cvm.Add(id, new ComponentAgent(callback, version));
            }
        }

        /// <summary>
        /// Unknown ids are ignored.
        /// </summary>
        public void RemoveComponent(string id)
        {
            lock (autolock)
            {
                cvm.Remove(id);
            }
        }
    }
}
