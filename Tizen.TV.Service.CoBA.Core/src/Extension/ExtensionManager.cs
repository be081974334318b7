/*
 * Discovers extension assemblies shipped by installed packages, records each extension's factory
 * delegate and version, and creates extension instances by id on request. At construction it loads
 * the persisted version cache, scans installed applications whose metadata marks them as
 * extensions, loads their assemblies, then compares the registered versions against the cache. It
 * also subscribes to package install and update progress, so a completed TPK operation on an
 * extension package loads its assemblies at runtime. The shared registry evm is guarded by
 * lock(this) both when extensions are merged in and when Instance looks up a factory.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Linq;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI.Extension;

namespace Tizen.TV.Service.CoBA.Core.Extension
{

    public sealed class ExtensionManager : Singleton<ExtensionManager>
    {
        /// <summary>
        /// Metadata key whose value must be "true" for an application to count as an extension
        /// provider; it is checked both in the startup scan and on install events.
        /// </summary>
        static readonly string EXTENSION_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-coba-extension";
        /// <summary>
        /// Privilege a package must hold before any of its assemblies are loaded; packages without
        /// it are rejected in LoadExtDllExtension.
        /// </summary>
        static readonly string PLATFORM_PRIVILEGE_NAME = "http://tizen.org/privilege/internal/default/platform";

        /// <summary>
        /// Registry from extension id to factory delegate and version, filled by every assembly
        /// load and read by Instance.
        /// </summary>
        private ExtensionVersionManager evm = new ExtensionVersionManager();
        /// <summary>
        /// Ids and versions persisted by an earlier run, compared against evm once the startup scan
        /// has finished.
        /// </summary>
        private ExtensionManagerCache extensionCache = new ExtensionManagerCache();
        /// <summary>
        /// Kept in a field so the same delegate instance can be detached from both PackageManager
        /// events in the finalizer.
        /// </summary>
        private EventHandler<PackageManagerEventArgs> packageEventHandler = null;

        private ExtensionManager()
        {
            // The initial scan runs before the event subscription, so install events raised during
            // the scan are not delivered to this handler.
            LoadDllExtension();

            packageEventHandler = new EventHandler<PackageManagerEventArgs>(sm_CbProgessChanged);
            PackageManager.InstallProgressChanged += packageEventHandler;
            // One handler serves both installs and updates; it filters by package type and
            // completion state itself.
            PackageManager.UpdateProgressChanged += packageEventHandler;
        }

        ~ExtensionManager()
        {
            PackageManager.InstallProgressChanged -= packageEventHandler;
            PackageManager.UpdateProgressChanged -= packageEventHandler;
            packageEventHandler = null;
        }

        /// <summary>
        /// Returns a new extension object for id by calling its registered factory with that same
        /// id. Returns null when the id is unknown, when it has no delegate, or when the factory
        /// throws, in which case the exception is logged.
        /// </summary>
        public IViewExtension Instance(string id)
        {
            using (new CheckTime("Instance:" + id))
            {

                IViewExtension ext = null;

                try
                {
                    DelegateFork f = null;

                    // Only the lookup is locked; the factory call below runs outside the lock, so
                    // a slow extension constructor does not block concurrent loads or lookups.
                    lock (this)
                    {
                        if (!evm.hashs.ContainsKey(id))
                        {
                            FSLogger.Debug("Can't find the key Extention class:" + id + ", CNT:" + evm.hashs.Count);
                            return null;
                        }
                        f = evm.Data(id);
                        if (f == null)
                        {
                            FSLogger.Debug("Can't find the key Component class " );
                            return (null);
                        }
                    }
                    ext = f(id);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                return ext;
            }
        }

        /// <summary>
        /// Startup scan: the cache is loaded first so it reflects the previous run, then every
        /// extension package is loaded, then evm is compared with the cache.
        /// </summary>
        internal void LoadDllExtension()
        {

            lock (this)
            {
                extensionCache.Load();

                try
                {
                    using (new CheckTime("Loading External Components"))
                    {
                        try
                        {
                            // ISV Free APPs
                            var filter = new ApplicationInfoMetadataFilter();
                            filter.Filter.Add(EXTENSION_METADATA_KEY, "true");
                            // Taking Result blocks on the async query, so this method does not
                            // continue until the installed-application list is known.
                            IEnumerable<ApplicationInfo> appInfoList = Task.Run(() => ApplicationManager.GetInstalledApplicationsAsync(filter)).Result;
                            foreach (ApplicationInfo appinfo in appInfoList)
                            {
                                // A failing package is logged inside LoadExtDllExtension and does
                                // not stop the loop.
                                LoadExtDllExtension(appinfo.PackageId);
                            }
                        }
                        catch (Exception e)
                        {
                            FSLogger.Error($"Exception: {e}");
                        }
                    }

                    // With no cache, either on a first run or when the file could not be read, the
                    // current versions are simply recorded.
                    if (extensionCache.IsEmpty())
                    {
                        extensionCache.Set(evm);
                    }
                    else
                    {
                        // On any mismatch the cache is overwritten with the current versions
                        // before throwing, so the next run compares against these. The throw is
                        // caught below and only logged, and the loaded extensions stay registered.
                        if (!extensionCache.CheckVersion(evm))
                        {
                            extensionCache.Set(evm);
                            throw new Exception("Extension version mismatch !!! Please restart C#FS");
                        }
                    }
                    FSLogger.Debug("------- END");
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        ///<summary>
        ///This function loads/reloads the extended components
        ///</summary>
        ///<remarks>
        ///It can be used when an extended component is installed
        ///You need to send a request to C#FS to call this fanction
        ///</remarks>
        internal void LoadExtDllExtension(string packageId)
        {
            using (new CheckTime("LoadExtDllExtension - " + packageId))
            {
                try
                {
                    Package package = PackageManager.GetPackage(packageId);

                    // A null package or privilege list is turned into an exception so the catch
                    // below logs it and nothing is loaded.
                    if (package == null || package.Privileges == null)
                    {
                        throw new Exception("[" + packageId + "] package is null or package.Privileges is null!!!");
                    }
                    // Before rejecting, every privilege the package does hold is logged for
                    // diagnosis.
                    if (!package.Privileges.Contains(PLATFORM_PRIVILEGE_NAME))
                    {
                        foreach (string privilege in package.Privileges)
                        {
                            FSLogger.Debug("  [" + privilege + "]");
                        }
                        throw new Exception("[" + packageId + "] is not signed as Platform Level!!!");
                    }
                    // Assemblies are searched only in the shared/res folder directly under the
                    // package root.
                    string extensionAssemblyPath = package.RootPath + "/shared/res/";

                    LoadDllExtension(packageId, extensionAssemblyPath);
                }
                catch (Exception e)
                {
                    FSLogger.Error($"Exception: {e}");
                }
            }
        }

        /// <summary>
        /// Loads every Extension*.dll in path. For each one it creates the Factory type, found by
        /// exact full name through its parameterless constructor, and calls GetExtensions with a
        /// fresh ExtensionVersionManager that the factory fills. The entries are then tagged with
        /// packageId and merged into evm. Exceptions from GetFiles, loading or invoking are not
        /// caught here and end the loop; the callers catch and log them.
        /// </summary>
        internal void LoadDllExtension(string packageId, string path)
        {
            //Assembies are not unloaded
            FSLogger.Debug("DIRECTORY:" + global::System.IO.Directory.GetCurrentDirectory() + "        " + path);
            string[] files = global::System.IO.Directory.GetFiles(path, "Extension*.dll");

            foreach (string file in files)
            {
                if (file.EndsWith("ni.dll"))
                {
                    // niExtensionxxx.dll is ignored.
                    continue;
                }
                Assembly asm = Assembly.LoadFile(file);
                if (asm == null) continue;

                Type type = asm.GetType("Tizen.TV.Service.CoBA.Extension.Factory");
                if (type == null)
                {
                    FSLogger.Debug("Tizen.TV.Service.CoBA.Extension.Factory class does not exist");
                    continue;
                }

                var instance = Activator.CreateInstance(type);
                MethodInfo mInfo = instance.GetType().GetTypeInfo().GetMethod("GetExtensions");
                if (mInfo == null)
                {
                    FSLogger.Debug("GetExtensions method does not exist");
                    continue;
                }

                // The factory registers into a separate manager so its entries can be stamped with
                // packageId before merging; evm itself is never handed to extension code.
                var e = new ExtensionVersionManager();
                mInfo.Invoke(instance, new object[] { e });
                // The merge goes through evm.Add, so if two packages register the same id the
                // higher version wins and an equal or lower one is dropped.
                lock (this)
                {
                    foreach (var i in e.hashs)
                    {
                        // packageId is set even on agents that Add then rejects.
                        i.Value.packageId = packageId;
                        evm.Add(i.Key, i.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on completed TPK operations; other package types are logged and ignored, and
        /// progress states other than Completed are ignored.
        /// </summary>
        private void sm_CbProgessChanged(object sender, PackageManagerEventArgs e)
        {
            if (e.PackageType != PackageType.Tpk)
            {
                FSLogger.Debug($"Non-TPK package : [{e.PackageType}|{e.PackageId}|{e.Progress}]");
                return;
            }

            // enum PackageEventState InstallSuccessed is not applicable for update
            if (e.State == PackageEventState.Completed)
            {
                FSLogger.Debug(e.PackageId + " installed");

                ApplicationInfo appInfo = ApplicationManager.GetInstalledApplication(e.PackageId);
                if (appInfo == null)
                {
                    FSLogger.Error("appInfo is null pkgID: [" + e.PackageId + "]");
                    return;
                }
                if (appInfo.ExecutablePath.StartsWith("/usr/apps"))
                {
                    // Invalid Install path for platform level applications
                    FSLogger.Debug("Invalid install path : [" + appInfo.ExecutablePath + "]");
                    return;
                }

                // If the key is absent, TryGetValue sets isExtComp to null, which the
                // null-conditional comparison treats as not an extension. The value is lowercased,
                // so "True" or "TRUE" also match.
                string isExtComp = "";
                appInfo?.Metadata.TryGetValue(EXTENSION_METADATA_KEY, out isExtComp);
                if(isExtComp?.ToLowerInvariant() == "true")
                {
                    FSLogger.Debug("A New External Component has been installed : " + e.PackageId);

                    // The package's entry in FSPackageManagerAgent is removed before its
                    // assemblies are loaded.
                    FSPackageManagerAgent.GetInstance().Remove(e.PackageId);
                    LoadExtDllExtension(e.PackageId);
                }
            }
        }
    }

}
