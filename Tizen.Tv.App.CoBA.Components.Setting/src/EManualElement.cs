/*
 * The single e-manual tile element; Update fills its UIJson from ResourceEManual and keeps no
 * state of its own.
 */
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class EManualElement : SettingAcceleratorElementBase
    {
        public EManualElement(Entity parent)
        : base(parent)
        {
        }

        public override void Update()
        {
            UIJson = ResourceEManual.Data();
        }
    }
}
