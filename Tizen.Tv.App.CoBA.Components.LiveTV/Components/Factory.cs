/*
 * Registers the LiveTV component classes with a component version manager and then loads two
 * resource assemblies. GetComponents adds one ComponentAgent per class, each pairing the class's
 * static Alloc method (wrapped in a DelegateFork) with the number 2. It then calls LoadResources,
 * which loads both assemblies into the default load context and, only after both loads succeed,
 * calls ResourceLiveTV.Prepare. A per-instance flag stops the assemblies from being loaded twice
 * by the same factory. Load and prepare failures are only logged, so GetComponents returns true
 * either way.
 */
using System;
using System.Runtime.Loader;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components
{
    public class Factory : IComponentFactory
    {
        /// <summary>
        /// Set only after both assemblies load without throwing, so a failed attempt is retried in
        /// full on the next call.
        /// </summary>
        private bool flagLoadResource = false;
        /// <summary>
        /// Each CLASS_ID key pairs with the Alloc of the same class; the manager later calls that
        /// Alloc to build instances for a matching class ID.
        /// </summary>
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            FSLogger.Debug("LiveTV Ver2");

            cvm.Add(LiveTV.CompLiveTV.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompLiveTV.Alloc), 2));
            cvm.Add(LiveTV.CompFuncLayerTvApp.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompFuncLayerTvApp.Alloc), 2));
            cvm.Add(LiveTV.CompFuncLayerTvKey.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompFuncLayerTvKey.Alloc), 2));
            cvm.Add(LiveTV.CompFuncLayerMbr.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompFuncLayerMbr.Alloc), 2));
            cvm.Add(LiveTV.CompFuncLayerHttp.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompFuncLayerHttp.Alloc), 2));
            cvm.Add(LiveTV.CompFuncLayerRvu.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompFuncLayerRvu.Alloc), 2));

            cvm.Add(LiveTV.CompChLayerPDBLiveTV.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompChLayerPDBLiveTV.Alloc), 2));
            cvm.Add(LiveTV.CompChLayerPDBTVPlus.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompChLayerPDBTVPlus.Alloc), 2));
            cvm.Add(LiveTV.CompChLayerContextAware.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompChLayerContextAware.Alloc), 2));

            cvm.Add(LiveTV.CompFunctionTvApp.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompFunctionTvApp.Alloc), 2));
            cvm.Add(LiveTV.CompFunctionTvKey.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompFunctionTvKey.Alloc), 2));
            cvm.Add(LiveTV.CompFunctionMbr.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompFunctionMbr.Alloc), 2));
            cvm.Add(LiveTV.CompFunctionHttp.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompFunctionHttp.Alloc), 2));
            cvm.Add(LiveTV.CompFunctionRvu.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompFunctionRvu.Alloc), 2));
            cvm.Add(LiveTV.CompFunctionWebApp.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompFunctionWebApp.Alloc), 2));

            cvm.Add(LiveTV.CompPreviewChLiveTV.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompPreviewChLiveTV.Alloc), 2));
            cvm.Add(LiveTV.CompPreviewChTVPlus.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompPreviewChTVPlus.Alloc), 2));

            cvm.Add(LiveTV.CompDefaultCh.CLASS_ID, new ComponentAgent(new DelegateFork(LiveTV.CompDefaultCh.Alloc), 2));
            // Called after all the registrations, so a resource failure never stops the components
            // from being registered.
            LoadResources();

            return true;
        }

        private void LoadResources()
        {
            // Guards against loading the same assemblies into the default context a second time
            // from this instance.
            if (flagLoadResource == true)
            {
                FSLogger.Debug("Already loaded");
                return;
            }
            try
            {
                FSLogger.Debug("LoadResources");
                String directory = LiveTV.Globals.SHARED_LIB_PATH;
                FSLogger.Debug("Load dll path : " + directory);
                // Each path is the shared library directory joined directly to a file name, so
                // SHARED_LIB_PATH must end with a separator.
                AssemblyLoadContext.Default.LoadFromAssemblyPath(directory + LiveTV.Globals.RESOURCE_LOGIC_DLL);

                FSLogger.Debug("Load dll path : " + directory);
                AssemblyLoadContext.Default.LoadFromAssemblyPath(directory + LiveTV.Globals.TEXT_RESOURCE_DLL);
                // If the second load throws, the flag stays false and the catch below logs the
                // error; the first assembly is then loaded again on the next call.
                flagLoadResource = true;
                FSLogger.Debug("resource load done");
                // Runs only once both loads have succeeded; it has its own catch, so a Prepare
                // failure leaves the flag set and Prepare is not retried.
                LoadResource();
            }
            catch (Exception e)
            {
                FSLogger.Error("Exception: " + e.Message);
            }
        }
        private void LoadResource()
        {
            try
            {
                LiveTV.ResourceLiveTV.Prepare();
            }
            catch (Exception e)
            {
                FSLogger.Error("Exception: " + e.Message);
            }
        }
    }
}
