/*
 * Registers the five Internet components with the version manager, then loads the shared resource
 * assemblies and prepares the Internet resources. Each component is added as a ComponentAgent that
 * wraps its Alloc method as a DelegateFork, all at Version_2. A failed Add is only logged, and the
 * remaining components are still registered. Resource loading runs after the registrations, and
 * the flag lets it succeed only once per Factory instance.
 */
using System;
using System.Runtime.Loader;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.Tv.App.CoBA.Components.Internet;


namespace Tizen.Tv.App.CoBA.Components
{
    public class Factory : IComponentFactory
    {
        /**
         * @brief GetComponents
         * @param cvm ComponentVersionManager
         */
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            FSLogger.Debug("Ver2");
            // A false result from Add is logged, but registration continues with the next
            // component.
            if (!cvm.Add(CompInternet.CLASS_ID, new ComponentAgent(new DelegateFork(CompInternet.Alloc),
                         ComponentVersion.Version_2)))
            {
                FSLogger.Error("Add Internet.CompInternet failed");
            }
            if (!cvm.Add(CompInternetRecent.CLASS_ID, new ComponentAgent(new DelegateFork(CompInternetRecent.Alloc),
                         ComponentVersion.Version_2)))
            {
                FSLogger.Error("Add Internet.CompInternetRecent failed");
            }
            if (!cvm.Add(CompInternetRecentLayer.CLASS_ID, new ComponentAgent(new DelegateFork(CompInternetRecentLayer.Alloc),
                         ComponentVersion.Version_2)))
            {
                FSLogger.Error("Add Internet.CompInternetRecentLayer failed");
            }
            if (!cvm.Add(CompInternetRecommend.CLASS_ID, new ComponentAgent(new DelegateFork(CompInternetRecommend.Alloc),
                         ComponentVersion.Version_2)))
            {
                FSLogger.Error("Add Internet.CompInternetRecommend failed");
            }
            if (!cvm.Add(CompInternetRecommendLayer.CLASS_ID, new ComponentAgent(new DelegateFork(CompInternetRecommendLayer.Alloc),
                         ComponentVersion.Version_2)))
            {
                FSLogger.Error("Add Internet.CompInternetRecommendLayer failed");
            }
            LoadResources();
            // Returns true whatever happened, even if every Add or the resource loading failed.
            return true;
        }
        /// <summary>
        /// Set only after both assemblies load, so a failed load is tried again on the next
        /// GetComponents call.
        /// </summary>
        private bool flagLoadResource = false;
        private void LoadResources()
        {
            if (flagLoadResource == true)
            {
                FSLogger.Debug("Already loaded");
                return;
            }
            try
            {
                FSLogger.Debug("LoadResources");
                string resourcePath = Globals.SHARED_LIB_PATH;
                FSLogger.Debug("Load dll path : " + resourcePath);

                // SHARED_LIB_PATH ends with "/", so this yields
                // "<base>/shared/res/ResourceInternet.dll".
                AssemblyLoadContext.Default.LoadFromAssemblyPath(resourcePath + Globals.RESOURCE_LOGIC_DLL);
                FSLogger.Debug("Load dll path : " + resourcePath);
                AssemblyLoadContext.Default.LoadFromAssemblyPath(resourcePath + Globals.TEXT_RESOURCE_DLL);

                // Set before Prepare runs, so a Prepare failure does not cause the assemblies to
                // be loaded again.
                flagLoadResource = true;
                FSLogger.Debug("resource load done");
                LoadResource();
            }
            catch (Exception e)
            {
                // Load errors are swallowed here and do not reach the caller.
                FSLogger.Error("Exception: " + e.Message);
            }
        }
        private void LoadResource()
        {
            try
            {
                // Has its own catch, so a Prepare failure is logged without reaching the
                // assembly-loading handler.
                ResourceInternet.Prepare();
            }
            catch (Exception e)
            {
                FSLogger.Error("Exception: " + e.Message);
            }
        }
    }
}
