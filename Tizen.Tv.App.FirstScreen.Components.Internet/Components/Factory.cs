/*
 * Registers the five Internet components with the version manager, each under its class ID. Each
 * entry is a ComponentAgent whose DelegateFork calls that class's Alloc method, and all five pass
 * 1 as the agent's second argument. GetComponents returns true in every case.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components.Internet;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class Factory : IComponentFactory
    {
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            cvm.Add(CompInternet.CLASS_ID, new ComponentAgent(new DelegateFork(CompInternet.Alloc), 1));
            cvm.Add(CompInternetRecent.CLASS_ID, new ComponentAgent(new DelegateFork(CompInternetRecent.Alloc), 1));
            cvm.Add(CompInternetRecentLayer.CLASS_ID, new ComponentAgent(new DelegateFork(CompInternetRecentLayer.Alloc), 1));
            cvm.Add(CompInternetRecommend.CLASS_ID, new ComponentAgent(new DelegateFork(CompInternetRecommend.Alloc), 1));
            cvm.Add(CompInternetRecommendLayer.CLASS_ID, new ComponentAgent(new DelegateFork(CompInternetRecommendLayer.Alloc), 1));
            return true;
        }
    }
}
