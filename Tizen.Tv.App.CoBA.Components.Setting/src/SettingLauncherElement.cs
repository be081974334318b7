/*
 * Builds a setting launcher element's UI JSON by choosing a resource for the panel resolution and
 * adding an extension object that marks it as a composition item.
 */
using Newtonsoft.Json.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class SettingLauncherElement : Element
    {
        public SettingLauncherElement(Entity parent) : base(parent, null)
        {
        }

        public override void Update()
        {
            int resourceType;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.KEY_PANEL_RESOLUTION, out resourceType);
            UIJson = ResourceSettingLauncher.Data(resourceType);

            // JObject.Parse needs an object at the root, and JObject.Add throws if an "extension"
            // property already exists, so the resource must not define one.
            JObject uiJson = JObject.Parse(UIJson);
            var extension = new JObject();
            extension.Add("composition_item", true);
            uiJson.Add("extension", extension);
            UIJson = uiJson.ToString();
        }
    }
}
