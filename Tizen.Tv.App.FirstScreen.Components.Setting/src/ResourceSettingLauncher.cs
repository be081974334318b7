/*
 * Builds the JSON for the settings launcher tile. Data picks the unfocused icon by contrast mode
 * and serializes a ResourceCommon, while VoiceName gives the fixed voice ID for the same tile.
 */
using Newtonsoft.Json;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class ResourceSettingLauncher
    {
        public static string VoiceName()
        {
            return "COM_TV_SID_SETTINGS";
        }

        public static string Data(int highContrast)
        {
            ResourceCommon resource = new ResourceCommon();
            resource.type = "System";
            resource.title = Text.Resources.COM_TV_SID_SETTINGS;
            resource.focused_icon = "Resource/apps/settings/focused.png";

            // Only exactly 0 selects the normal icon; any other value, including a negative one,
            // selects the white variant.
            if (highContrast == 0)
            {
                resource.unfocused_icon = "Resource/apps/settings/normal.png";
            }
            else
            {
                resource.unfocused_icon = "Resource/apps/settings/white.png";
            }

            return JsonConvert.SerializeObject(resource);
        }
    }
}
