/*
 * The setting layer's single element, whose Update refreshes UIJson from
 * ResourceSettingLayer.Data.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    sealed class SettingLayerElement : Element
    {
        public SettingLayerElement(Entity parent): base(parent, null) { }
                
        public override void Update()
        {
            this.UIJson = ResourceSettingLayer.Data();
        }
    }
}
