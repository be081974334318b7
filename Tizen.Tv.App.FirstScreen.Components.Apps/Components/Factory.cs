/*
 * Registers the apps components with the version manager. Each class ID maps to a ComponentAgent
 * that wraps that class's Alloc method, all with the value 1. The method always returns true.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components.Apps;
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class Factory : IComponentFactory
    {
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            // apps layer
            cvm.Add(CompApps.CLASS_ID, new ComponentAgent(CompApps.Alloc, 1));
            // The recent and recommend layers are registered under the same CLASS_ID values that
            // CompAppsList returns as children.
            cvm.Add(CompAppsRecentLayer.CLASS_ID, new ComponentAgent(CompAppsRecentLayer.Alloc, 1));
            cvm.Add(CompAppsRecommendLayer.CLASS_ID, new ComponentAgent(CompAppsRecommendLayer.Alloc, 1));
            cvm.Add(CompAppsRecent.CLASS_ID, new ComponentAgent(CompAppsRecent.Alloc, 1));
            cvm.Add(CompAppsRecommend.CLASS_ID, new ComponentAgent(CompAppsRecommend.Alloc, 1));

            return true;
        }
    }
}
