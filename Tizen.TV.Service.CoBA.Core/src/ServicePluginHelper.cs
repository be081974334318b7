/*
 * Finds the service plugin DLL that an installed app names in its metadata under the package's
 * shared/res folder, and loads a class named ServicePlugin from it. The static GetPluginFileTime
 * reports that DLL's creation time as a file-time long without loading it. An instance checks the
 * metadata and loads the assembly in its constructor, recording public methods by name; Load then
 * calls the plugin's Load method through reflection. Failures are logged, leaving HasServicePlugin
 * false or making Load do nothing.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using System.IO;
using System.Reflection;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ServicePluginHelper
    {
        private static readonly string SERVICE_PLUGIN_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-service-plugin";
        private static readonly string DLL_NAME_PREFIX = "/shared/res/";

        /// <summary>
        /// Returns false with filetime 0 when the app is unknown, has no plugin metadata or the DLL
        /// is missing; otherwise filetime comes from ToFileTime, 100-nanosecond ticks since 1601
        /// UTC.
        /// </summary>
        public static bool GetPluginFileTime(string storeId, out long filetime)
        {
            filetime = 0;

            ApplicationInfo info = WebAppCommon.GetInstance().GetInstalledApplicationByStoreId(storeId);
            string metadataValue = null;
            // For an unknown app the null-conditional skips the lookup, leaving metadataValue null
            // so the check below fails.
            info?.Metadata.TryGetValue(SERVICE_PLUGIN_METADATA_KEY, out metadataValue);
            FSLogger.Debug("metadataValue : " + metadataValue);

            if (string.IsNullOrEmpty(metadataValue))
            {
                FSLogger.Error($"{storeId} do not have service plugin metadata");
                return false;
            }

            Package package = PackageManager.GetPackage(info.PackageId);
            // Package root plus /shared/res/ plus the metadata value, e.g. root R and value p.dll
            // give R/shared/res/p.dll.
            string dllFile = package.RootPath + DLL_NAME_PREFIX + metadataValue;
            FSLogger.Debug($"Plugin File for {storeId} is {dllFile}");

            var xpkFile = new FileInfo(dllFile);
            if (!xpkFile.Exists)
            {
                FSLogger.Error($"{dllFile} not exist");
                return false;
            }

            filetime = File.GetCreationTime(dllFile).ToFileTime();
            return true;
        }

        public bool HasServicePlugin { get; private set; } = false;

        private string storeId;
        private string metadataValue = null;
        private string servicePluginPkgRootPath = null;

        private readonly string CLASSNAME = "ServicePlugin";
        private readonly string METHOD_LOAD = "Load";

        /// <summary>
        /// Default path, replaced by the metadata value when the app declares one; LoadComponent
        /// only proceeds in that case.
        /// </summary>
        private string DLL_NAME = DLL_NAME_PREFIX + "FSServicePlugin.dll";

        private Dictionary<string, MethodInfo> methods = null;
        private object realObject = null;

        /// <summary>
        /// The metadata check must come first because LoadComponent needs the path and flag it
        /// sets; HasServicePlugin ends true only if the assembly loads.
        /// </summary>
        public ServicePluginHelper(string id)
        {
            using (var ct = new CheckTime("ServicePluginHelper:" + id))
            {
                storeId = id;
                CheckComponentMetadata(storeId);

                HasServicePlugin = LoadComponent();
            }
        }

        ~ServicePluginHelper()
        {
            FSLogger.Debug("");
        }

        private void CheckComponentMetadata(string storeId)
        {
            try
            {
                ApplicationInfo info = WebAppCommon.GetInstance().GetInstalledApplicationByStoreId(storeId);
                // If the indexer throws for an absent key, the catch logs it and the instance
                // stays without a plugin.
                metadataValue = info?.Metadata[SERVICE_PLUGIN_METADATA_KEY];
                FSLogger.Debug("metadataValue : " + metadataValue);

                if (!string.IsNullOrEmpty(metadataValue))
                {
                    DLL_NAME = DLL_NAME_PREFIX + metadataValue;
                    HasServicePlugin = true;
                    FSLogger.Debug("[" + storeId + "] includes [" + metadataValue + "]");

                    servicePluginPkgRootPath = FSPackageManagerAgent.GetInstance().Path(info.PackageId);
                    FSLogger.Debug("ROOT path: " + servicePluginPkgRootPath);
                }
            }
            catch (Exception e)
            {
                FSLogger.Debug("no data this service " + storeId + ": " + e.Message);
            }
        }

        // xpk file time
        public DateTime PluginFileTime { get; private set; }

        private bool LoadComponent()
        {
            if (!HasServicePlugin || string.IsNullOrEmpty(metadataValue)
                || string.IsNullOrEmpty(servicePluginPkgRootPath))
                return false;

            try
            {
                string componentdllPath = servicePluginPkgRootPath + DLL_NAME;
                methods = new Dictionary<string, MethodInfo>();

                realObject = AssemblyLoader.CreateByName(componentdllPath, CLASSNAME);
                // Method names become dictionary keys, so two public methods sharing a name make
                // Add throw and the load fails through the catch.
                var mis = realObject.GetType().GetMethods();
                foreach (var mi in mis)
                {
                    methods.Add(mi.Name, mi);
                }

                // A DateTime here, unlike the file-time long GetPluginFileTime returns.
                PluginFileTime = File.GetCreationTime(componentdllPath);

                FSLogger.Error(componentdllPath + " loaded");
                return true;
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception  {storeId}: {e}");
                // Both are reset so a later Load finds methods null and only logs.
                methods = null;
                realObject = null;
                return false;
            }
        }

        /// <summary>
        /// Needs a successful LoadComponent; a missing Load method or an exception from the plugin
        /// is caught and logged, not rethrown.
        /// </summary>
        public void Load()
        {
            try
            {
                if (methods == null)
                {
                    throw new NullReferenceException("  " + this.storeId + " no method info");
                }

                FSLogger.Error(METHOD_LOAD + " : " + this.storeId);

                methods[METHOD_LOAD].Invoke(realObject, null); // call method without parameter
            }
            catch (Exception e)
            {
                FSLogger.Error("MESSAGE  " + this.storeId + ":" + e.Message);
            }
        }
    }
}
