/*
 * Supplies the setting layer's UI JSON from one resource, without the panel resolution lookup the
 * launcher element uses.
 */
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class SettingLayerElement : Element
    {
        public SettingLayerElement(Entity parent) : base(parent, null)
        {
        }

        public override void Update()
        {
            UIJson = ResourceSettingLayer.Data();
        }
    }
}
