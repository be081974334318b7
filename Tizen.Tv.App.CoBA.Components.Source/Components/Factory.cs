/*
 * Registers allocation delegates for the source, layer and function components with the caller's
 * ComponentVersionManager, then loads two resource assemblies into the default load context. Every
 * entry is added before LoadResources runs, so registration happens even when loading fails. The
 * flagLoadResource field lets the assembly load succeed at most once per Factory instance, and a
 * failed attempt leaves it false so the next GetComponents call tries again.
 */
using System;
using System.Runtime.Loader;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.Tv.App.CoBA.Components.Source;

namespace Tizen.Tv.App.CoBA.Components
{
    public class Factory : IComponentFactory
    {
        /// <summary>
        /// This is set only after both assemblies load without throwing. As an instance field, it
        /// does not guard across separate Factory objects.
        /// </summary>
        private bool flagLoadResource = false;
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            FSLogger.Debug("Ver.2");

            // Each class ID maps to a ComponentAgent that wraps its static Alloc method. The
            // thirteen source entries pass 2 to the agent, and the last two entries pass 1.
            cvm.Add(CompSource.CLASS_ID, new ComponentAgent(new DelegateFork(CompSource.Alloc), 2));
            cvm.Add(CompSourceLayer.CLASS_ID, new ComponentAgent(new DelegateFork(CompSourceLayer.Alloc), 2));

            cvm.Add(CompSourceTV.CLASS_ID, new ComponentAgent(new DelegateFork(CompSourceTV.Alloc), 2));
            cvm.Add(CompSourceHdmi.CLASS_ID, new ComponentAgent(new DelegateFork(CompSourceHdmi.Alloc), 2));
            cvm.Add(CompSourceAV.CLASS_ID, new ComponentAgent(new DelegateFork(CompSourceAV.Alloc), 2));
            cvm.Add(CompSourceComponent.CLASS_ID, new ComponentAgent(new DelegateFork(CompSourceComponent.Alloc), 2));
            cvm.Add(CompSourceUsb.CLASS_ID, new ComponentAgent(new DelegateFork(CompSourceUsb.Alloc), 2));
            cvm.Add(CompSourcePtp.CLASS_ID, new ComponentAgent(new DelegateFork(CompSourcePtp.Alloc), 2));
            cvm.Add(CompSourceDlna.CLASS_ID, new ComponentAgent(new DelegateFork(CompSourceDlna.Alloc), 2));
            cvm.Add(CompSourceRvu.CLASS_ID, new ComponentAgent(new DelegateFork(CompSourceRvu.Alloc), 2));
            cvm.Add(CompSourceWIDI.CLASS_ID, new ComponentAgent(new DelegateFork(CompSourceWIDI.Alloc), 2));
            cvm.Add(CompSourceConnectionGuide.CLASS_ID, new ComponentAgent(new DelegateFork(CompSourceConnectionGuide.Alloc), 2));
            cvm.Add(CompSourceUniversalRemote.CLASS_ID, new ComponentAgent(new DelegateFork(CompSourceUniversalRemote.Alloc), 2));

            cvm.Add(CompSourceFuncLayer.CLASS_ID, new ComponentAgent(new DelegateFork(CompSourceFuncLayer.Alloc), 1));

            cvm.Add(CompSourceFunction.CLASS_ID, new ComponentAgent(new DelegateFork(CompSourceFunction.Alloc), 1));

            LoadResources();
            // This returns true even when LoadResources failed, because its exceptions are caught
            // and only logged.
            return true;
        }

        private void LoadResources()
        {
            if(flagLoadResource == true)
            {
                FSLogger.Debug("Already loaded");
                return;
            }
            try
            {
                FSLogger.Debug("LoadResources");
                string basepath = Globals.SHARED_LIB_PATH;

                FSLogger.Debug("Load dll path : " + basepath);
                // The path is a plain concatenation with no separator added, so SHARED_LIB_PATH
                // must end with one.
                AssemblyLoadContext.Default.LoadFromAssemblyPath(basepath + Globals.RESOURCE_LOGIC_DLL);

                FSLogger.Debug("Load dll path : " + basepath);
                AssemblyLoadContext.Default.LoadFromAssemblyPath(basepath + Globals.TEXT_RESOURCE_DLL);

                flagLoadResource = true;
                FSLogger.Debug("resource load done");

                // This runs after the flag is set, so a failure here does not trigger a later
                // retry of the assembly loads.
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
                FSLogger.Debug("ResourceSource BasePath:" + ResourceSource.BasePath());
            }
            catch (Exception e)
            {
                FSLogger.Error("Exception: " + e.Message);
            }
        }
    }
}
