/*
 * Builds the JSON for the store demo tile: a ResourcePreview with a retail-mode subtitle and
 * focused and unfocused icons, serialized on each call. Unlike the other preview builders here, it
 * sets no title.
 */
using Newtonsoft.Json;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class ResourceStoreDemo
    {
        public static string Data()
        {
            ResourcePreview resource = new ResourcePreview();
            resource.subtitle = Text.Resources.TV_SID_OOBE_RETAIL_MODE;
            resource.focused_icon = "Resource/settings/Quick Settings Sequence/Store Demo/Store Demo_STORE DEMO_0.png";
            resource.unfocused_icon = "Resource/settings/Quick Settings icons/Store Demo/Store Demo_n.png";

            return JsonConvert.SerializeObject(resource);
        }
    }
}
