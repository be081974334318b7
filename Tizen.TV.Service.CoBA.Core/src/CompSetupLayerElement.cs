/*
 * Element whose UI json comes entirely from ResourceSetup.GenerateUIJsonLayer each time Update
 * runs.
 */
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
    class CompSetupLayerElement : Element
    {
        public CompSetupLayerElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            UIJson = ResourceSetup.GenerateUIJsonLayer();
        }
    }
}
