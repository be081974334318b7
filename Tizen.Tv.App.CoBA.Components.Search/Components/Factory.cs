/*
 * Registers the four search component classes with the version manager, then loads the search
 * resource assemblies once per Factory instance. GetComponents adds each class id with an agent
 * built from that class's Alloc. A failed add is only logged, so the method returns true in every
 * case. Resource loading then pulls the logic and text DLLs into the default load context and runs
 * ResourceSearch.Prepare.
 */
using System;
using System.Runtime.Loader;

using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

using Tizen.Tv.App.CoBA.Components.Search;

namespace Tizen.Tv.App.CoBA.Components
{
    /// <summary>
    /// Factory class
    /// </summary>
    public sealed class Factory : IComponentFactory
    {
        /// <summary>
        /// Becomes true only after both assemblies load. A failed load leaves it false, so the next
        /// GetComponents call tries again.
        /// </summary>
        private bool flagLoadResource = false;

        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            if (!cvm.Add(CompSearch.CLASS_ID, new ComponentAgent(CompSearch.Alloc, 2)))
            {
                FSLogger.Error($"Add Search.CompSearch failed");
            }

            if (!cvm.Add(CompSearchLayer.CLASS_ID, new ComponentAgent(CompSearchLayer.Alloc, 2)))
            {
                FSLogger.Error($"Add Search.CompSearchLayer failed");
            }

            if (!cvm.Add(CompSearchEmpty.CLASS_ID, new ComponentAgent(CompSearchEmpty.Alloc, 2)))
            {
                FSLogger.Error($"Add Search.CompSearchEmpty failed");
            }

            if (!cvm.Add(CompSearchRecent.CLASS_ID, new ComponentAgent(CompSearchRecent.Alloc, 2)))
            {
                FSLogger.Error($"Add Search.CompSearchRecent failed");
            }

            // Runs after the registrations, so a resource failure never stops the components from
            // being registered.
            LoadResources();

            return true;
        }

        private void LoadResources()
        {
            if (flagLoadResource)
            {
                FSLogger.Debug($"Already loaded");
                return;
            }

            try
            {
                FSLogger.Debug($"LoadResources");

                string SHARED_LIB_PATH = Globals.SHARED_LIB_PATH;
                FSLogger.Debug($"Load dll path : {SHARED_LIB_PATH}");
                AssemblyLoadContext.Default.LoadFromAssemblyPath(SHARED_LIB_PATH + Globals.RESOURCE_LOGIC_DLL);

                FSLogger.Debug($"Load dll path : {SHARED_LIB_PATH}");
                AssemblyLoadContext.Default.LoadFromAssemblyPath(SHARED_LIB_PATH + Globals.TEXT_RESOURCE_DLL);

                // Set before Prepare runs, so if Prepare throws, the exception is logged and
                // Prepare is not retried on a later call.
                flagLoadResource = true;
                FSLogger.Debug($"resource load done");

                LoadResource();
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e.Message}");
            }
        }

        private void LoadResource()
        {
            try
            {
                ResourceSearch.Prepare();
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e.Message}");
            }
        }
    }
}
