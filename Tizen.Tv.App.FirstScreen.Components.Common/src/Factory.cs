/*
 * Registers the two setup components with the version manager, mapping each class ID to its Alloc
 * method with the value 1, and always reports success.
 */
using Tizen.Tv.App.FirstScreen.Components.Common;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class Factory : IComponentFactory
    {
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            cvm.Add(CompSetupLayer.CLASS_ID, new ComponentAgent(CompSetupLayer.Alloc, 1)); // s/setup.layer
            cvm.Add(CompSetupPreview.CLASS_ID, new ComponentAgent(CompSetupPreview.Alloc, 1)); // s/setup.layer.preview

            return true;
        }
    }
}
