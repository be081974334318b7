/*
 * Registers the search components with the version manager. Each CLASS_ID maps to a ComponentAgent
 * that wraps that class's static Alloc method, so instances can be created later by id. The method
 * always returns true.
 */
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Components.Search;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public sealed class Factory : IComponentFactory
    {
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            cvm.Add(CompSearch.CLASS_ID, new ComponentAgent(new DelegateFork(CompSearch.Alloc),1));
            cvm.Add(CompSearchLayer.CLASS_ID, new ComponentAgent(new DelegateFork(CompSearchLayer.Alloc),1));
            cvm.Add(CompSearchEmpty.CLASS_ID, new ComponentAgent(new DelegateFork(CompSearchEmpty.Alloc),1));
            cvm.Add(CompSearchRecent.CLASS_ID, new ComponentAgent(new DelegateFork(CompSearchRecent.Alloc),1));
            return true;
        }
    }
}
