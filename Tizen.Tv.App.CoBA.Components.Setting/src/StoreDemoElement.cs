/*
 * Accelerator element whose Update only replaces its UI JSON with the fixed store demo resource
 * data.
 */
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class StoreDemoElement : SettingAcceleratorElementBase
    {
        public StoreDemoElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            UIJson = ResourceStoreDemo.Data();
        }
    }
}
