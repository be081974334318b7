/*
 * Registers the ambient component's allocator with the component version manager and reports
 * success.
 */
using Tizen.Tv.App.FirstScreen.Components.Ambient;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class Factory : IComponentFactory
    {
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            cvm.Add(CompAmbient.CLASS_ID, new ComponentAgent(new DelegateFork(CompAmbient.Alloc),1));

            return true;
        }
    }
}
