/*
 * Registers every LiveTV component class with the shared ComponentVersionManager. Each entry maps
 * a class ID string to a ComponentAgent that wraps the class's static Alloc method and the number
 * 1, so the manager can later create an instance from a class ID and an instance ID. The calls are
 * grouped by the kind of tile they build: program information, function layers, channel layers,
 * selection functions, preview channels and default channels.
 */
using Tizen.Tv.App.FirstScreen.Common.Util;
using SComponent = Tizen.Tv.App.FirstScreen.Components.LiveTV;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class Factory : IComponentFactory
    {
        /// <summary>
        /// Adds one entry per component class and leaves the manager to build instances on demand.
        /// The ref parameter only lets the callee replace the caller's variable, and this method
        /// never assigns it, so the registrations land in the caller's existing manager.
        /// </summary>
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            // LiveTV TV Program Information
            cvm.Add(SComponent.CompLiveTV.CLASS_ID, new ComponentAgent(SComponent.CompLiveTV.Alloc, 1));

            // LiveTV Function Layer
            cvm.Add(SComponent.CompFuncLayerTvApp.CLASS_ID,  new ComponentAgent(SComponent.CompFuncLayerTvApp.Alloc, 1));
            cvm.Add(SComponent.CompFuncLayerTvKey.CLASS_ID,  new ComponentAgent(SComponent.CompFuncLayerTvKey.Alloc, 1));
            cvm.Add(SComponent.CompFuncLayerMbr.CLASS_ID,    new ComponentAgent(SComponent.CompFuncLayerMbr.Alloc,   1));
            cvm.Add(SComponent.CompFuncLayerHttp.CLASS_ID,   new ComponentAgent(SComponent.CompFuncLayerHttp.Alloc,  1));
            cvm.Add(SComponent.CompFuncLayerRvu.CLASS_ID,    new ComponentAgent(SComponent.CompFuncLayerRvu.Alloc,   1));
            
            // LiveTV Channel Layer
            cvm.Add(SComponent.CompChLayerPDBLiveTV.CLASS_ID,    new ComponentAgent(SComponent.CompChLayerPDBLiveTV.Alloc,    1));
            cvm.Add(SComponent.CompChLayerPDBTVPlus.CLASS_ID,    new ComponentAgent(SComponent.CompChLayerPDBTVPlus.Alloc,    1));
            cvm.Add(SComponent.CompChLayerContextAware.CLASS_ID, new ComponentAgent(SComponent.CompChLayerContextAware.Alloc, 1));

            // LiveTV Functions: Selection Actions
            cvm.Add(SComponent.CompFunctionTvApp.CLASS_ID,  new ComponentAgent(SComponent.CompFunctionTvApp.Alloc,  1));
            cvm.Add(SComponent.CompFunctionTvKey.CLASS_ID,  new ComponentAgent(SComponent.CompFunctionTvKey.Alloc,  1));
            cvm.Add(SComponent.CompFunctionMbr.CLASS_ID,    new ComponentAgent(SComponent.CompFunctionMbr.Alloc,    1));
            cvm.Add(SComponent.CompFunctionHttp.CLASS_ID,   new ComponentAgent(SComponent.CompFunctionHttp.Alloc,   1));
            cvm.Add(SComponent.CompFunctionRvu.CLASS_ID,    new ComponentAgent(SComponent.CompFunctionRvu.Alloc,    1));
            cvm.Add(SComponent.CompFunctionWebApp.CLASS_ID, new ComponentAgent(SComponent.CompFunctionWebApp.Alloc, 1));

            // LiveTV Preview Channels
            cvm.Add(SComponent.CompPreviewChLiveTV.CLASS_ID,       new ComponentAgent(SComponent.CompPreviewChLiveTV.Alloc,       1));
            cvm.Add(SComponent.CompPreviewChTVPlus.CLASS_ID,       new ComponentAgent(SComponent.CompPreviewChTVPlus.Alloc,       1));
            
            // LiveTV Default Channels
            cvm.Add(SComponent.CompDefaultCh.CLASS_ID,      new ComponentAgent(SComponent.CompDefaultCh.Alloc,      1));

            // No single add is checked, so the result is true whenever all the adds complete
            // without throwing.
            return true;
        }
    }
}
