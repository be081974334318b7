/*
 * Registers the advertisement component classes with the version manager, each under its class ID
 * with an allocation delegate and the value 2. It then loads the resource assemblies into the
 * default load context. A failed registration is only logged, so GetComponents returns true
 * regardless. Once loading succeeds, it does not run again for the same Factory instance.
 */
using System;
using System.Runtime.Loader;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Tv.App.CoBA.Components.Advertise;

namespace Tizen.Tv.App.CoBA.Components
{
    public sealed class Factory : IComponentFactory
    {
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            // Advertise
            if (!cvm.Add(CompAdvertise.CLASS_ID, new ComponentAgent(new DelegateFork(CompAdvertise.Alloc), 2)))
                FSLogger.Error("Add Advertise.CompAds failed");

            if (!cvm.Add(CompAdvertiseLayer.CLASS_ID, new ComponentAgent(new DelegateFork(CompAdvertiseLayer.Alloc), 2)))
                FSLogger.Error("Add Advertise.CompAdsLayer failed");

            if (!cvm.Add(CompAppsAdvertiseLayer.CLASS_ID, new ComponentAgent(new DelegateFork(CompAppsAdvertiseLayer.Alloc), 2)))
                FSLogger.Error("Add Advertise.CompAppsAdsLayer failed");

            if (!cvm.Add(CompUgAdvertiseLayer.CLASS_ID, new ComponentAgent(new DelegateFork(CompUgAdvertiseLayer.Alloc), 2)))
                FSLogger.Error("Add Advertise.CompUgAdvertiseLayer failed");

            if (!cvm.Add(CompAdvertisePreview.CLASS_ID, new ComponentAgent(new DelegateFork(CompAdvertisePreview.Alloc), 2)))
                FSLogger.Error("Add Advertise.CompAdsPreview failed");

            LoadResources();

            return true;
        }

        /// <summary>
        /// Set only after both assemblies load, so an exception leaves it false and the next
        /// GetComponents call tries again.
        /// </summary>
        private bool flagLoadResource = false;
        private void LoadResources()
        {
            if (flagLoadResource)
            {
                FSLogger.Debug("Already loaded");
                return;
            }

            try
            {
                FSLogger.Debug("LoadResources");

                string loadDllPath = Globals.SHARED_LIB_PATH;
                FSLogger.Debug("Load dll path : " + loadDllPath);
                // The logic assembly loads before the text assembly; if it throws, the text
                // assembly is not attempted.
                AssemblyLoadContext.Default.LoadFromAssemblyPath(loadDllPath + Globals.RESOURCE_LOGIC_DLL);

                FSLogger.Debug("Load dll path : " + loadDllPath);
                AssemblyLoadContext.Default.LoadFromAssemblyPath(loadDllPath + Globals.TEXT_RESOURCE_DLL);
                flagLoadResource = true;

                FSLogger.Debug("resource load done");
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so a load failure does not stop
                // GetComponents from reporting success.
                FSLogger.Error("Exception: " + e.Message);
            }
        }
    }
}
