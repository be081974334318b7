/*
 * A settings accelerator element for the store demo card. It sets no menu here, and each Update
 * takes its UIJson from ResourceStoreDemo.Data().
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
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
