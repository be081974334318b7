/*
 * Registers the five Apps component class IDs with their Alloc factories as Version_2 agents, then
 * loads resources. A failed Add is logged and registration moves on to the next class, and
 * GetComponents returns true in every case. Resource loading pulls two assemblies from the shared
 * library path into the default load context, then prepares ResourceApps.
 */
using System;

using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Tv.App.CoBA.Components.Apps;
using Tizen.TV.DownloadableApplications;
using System.Runtime.Loader;

namespace Tizen.Tv.App.CoBA.Components
{
    public sealed class Factory : IComponentFactory
    {
        /// <summary>
        /// Becomes true only after both assemblies load. If either load throws, the flag stays
        /// false and the next GetComponents call tries both again.
        /// </summary>
        private bool flagLoadResource = false;

        
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            if (!cvm.Add(Apps.CompApps.CLASS_ID, new ComponentAgent(Apps.CompApps.Alloc, ComponentVersion.Version_2)))
            {
                FSLogger.Error("Add Apps.CompApps failed");
            }
            if (!cvm.Add(Apps.CompAppsRecentLayer.CLASS_ID, new ComponentAgent(Apps.CompAppsRecentLayer.Alloc, ComponentVersion.Version_2)))
            {
                FSLogger.Error("Add Apps.CompAppsRecentLayer failed");
            }
            if (!cvm.Add(Apps.CompAppsRecommendLayer.CLASS_ID, new ComponentAgent(Apps.CompAppsRecommendLayer.Alloc, ComponentVersion.Version_2)))
            {
                FSLogger.Error("Add Apps.CompAppsRecommendLayer failed");
            }
            if (!cvm.Add(Apps.CompAppsRecent.CLASS_ID, new ComponentAgent(Apps.CompAppsRecent.Alloc, ComponentVersion.Version_2)))
            {
                FSLogger.Error("Add Apps.CompAppsRecent failed");
            }
            if (!cvm.Add(Apps.CompAppsRecommend.CLASS_ID, new ComponentAgent(Apps.CompAppsRecommend.Alloc, ComponentVersion.Version_2)))
            {
                FSLogger.Error("Add Apps.CompAppsRecommend failed");
            }
            LoadResources();
            return true;
        }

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

                string path = Globals.SHARED_LIB_PATH;
                FSLogger.Debug("Load dll path : " + path);
                // The logic assembly is loaded before the text assembly. Both are loaded before
                // ResourceApps.Prepare is called.
                AssemblyLoadContext.Default.LoadFromAssemblyPath(path + Globals.RESOURCE_LOGIC_DLL);
                FSLogger.Debug("Load dll path : " + path);
                AssemblyLoadContext.Default.LoadFromAssemblyPath(path + Globals.TEXT_RESOURCE_DLL);
                flagLoadResource = true;
                FSLogger.Debug("resource load done");

                LoadResource();
            }
            catch (Exception e)
            {
                FSLogger.Error("Exception: " + e.Message);
            }
        }

        /// <summary>
        /// Prepare errors are caught here, separately from the loads, so the flag stays true and
        /// Prepare is not retried on later calls.
        /// </summary>
        private void LoadResource()
        {
            try
            {
                ResourceApps.Prepare();
            }
            catch (Exception e)
            {
                FSLogger.Error("Exception: " + e.Message);
            }
        }
    }
}
