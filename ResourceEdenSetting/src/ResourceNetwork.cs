/*
 * Builds the localized strings and the JSON preview tile for the network entry of the settings
 * screen. Text maps a TextType to a string looked up through ResourceSettingHelper.Text. Data
 * fills a ResourcePreview with a title, a subtitle and an animated icon path chosen by connection
 * state, then serializes it with Newtonsoft.Json. Both methods are static and share no state, so
 * they can be called in any order. An enum value outside the declared members makes either one log
 * through FSLogger and return an empty string.
 */
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /** EDEN UI: Settings > Network **/
    public sealed class ResourceNetwork
    {
        /// <summary>
        /// Selects which fixed label Text returns; each member maps to exactly one resource key.
        /// </summary>
        public enum TextType
        {
            NetworkSetting,
            NetworkStatus,
        }
        /// <summary>
        /// Returns the text looked up for the key matched to type. Only a value outside the two
        /// declared members, such as (TextType)5 cast from an int, reaches the debug log after the
        /// switch, and the caller then gets an empty string rather than null.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.NetworkSetting:
                    return ResourceSettingHelper.Text("COM_TV_SID_NETWORK_SETTINGS");
                case TextType.NetworkStatus:
                    return ResourceSettingHelper.Text("COM_TV_SID_NETWORK_STATUS");
            }
            FSLogger.Debug("Wrong type !!! : " + type.ToString());
            return "";
        }


        /// <summary>
        /// Connection states the tile can show. Data draws Checking exactly like a disconnected
        /// state.
        /// </summary>
        public enum UIType
        {
            Checking,
            ConnectedCellular,
            ConnectedWifiMidium,
            ConnectedWifiStrong,
            ConnectedWifiVeryStrong,
            ConnectedWifiVeryWeak,
            ConnectedWifiWeak,
            ConnectedWire,
            ConnectedNoAccessWire,
            DisconnectedNormal,
            DisconnectedWifiMidium,
            DisconnectedWifiNoSignal,
            DisconnectedWifiStrong,
            DisconnectedWifiVeryStrong,
            DisconnectedWifiVeryWeak,
            DisconnectedWifiWeak,
        }
        /// <summary>
        /// Returns the preview tile as a JSON string, or an empty string for an undeclared type.
        /// flagDim is copied straight into extension.dim, and no state here overrides it.
        /// </summary>
        public static string Data(UIType type, bool flagDim)
        {
            var res = new ResourcePreview();
            res.title = ResourceSettingHelper.Text("COM_SID_NETWORK");
            res.extension.dim = flagDim;
            // The animation settings match the picture mode, picture size and PIP tiles: frames 1
            // through 60 counted inclusively make 60, which equals focused_icon_animation_count.
            res.extension.unfocused_icon_index = 0;
            res.extension.focused_icon_animation_count = 60;
            res.extension.focused_icon_animation_start_index = 1;
            res.extension.focused_icon_animation_end_index = 60;
            // Both icon paths start at the shared base, and each case below appends the same
            // relative file to both, so the focused and unfocused icons always end up identical.
            // The relative part is joined with no separator added in between.
            res.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            res.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;

            switch (type)
            {
                // Every Connected state except ConnectedNoAccessWire gets the connected subtitle,
                // and only the icon file differs. Wi-Fi strength from VeryWeak to VeryStrong picks
                // the Level0 to Level4 file.
                case UIType.ConnectedCellular:
                    res.subtitle = ResourceSettingHelper.Text("COM_SID_CONNECTED_FEMALEID");
                    res.focused_icon += "Resource/Eden QuickSetting/42_network_3G Dongle.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/42_network_3G Dongle.json";
                    break;
                case UIType.ConnectedWifiVeryWeak:
                    res.subtitle = ResourceSettingHelper.Text("COM_SID_CONNECTED_FEMALEID");
                    res.focused_icon += "Resource/Eden QuickSetting/31_network_Connected Level0.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/31_network_Connected Level0.json";
                    break;
                case UIType.ConnectedWifiWeak:
                    res.subtitle = ResourceSettingHelper.Text("COM_SID_CONNECTED_FEMALEID");
                    res.focused_icon += "Resource/Eden QuickSetting/32_network_Connected Level1.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/32_network_Connected Level1.json";
                    break;
                case UIType.ConnectedWifiMidium:
                    res.subtitle = ResourceSettingHelper.Text("COM_SID_CONNECTED_FEMALEID");
                    res.focused_icon += "Resource/Eden QuickSetting/33_network_Connected Level2.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/33_network_Connected Level2.json";
                    break;
                case UIType.ConnectedWifiStrong:
                    res.subtitle = ResourceSettingHelper.Text("COM_SID_CONNECTED_FEMALEID");
                    res.focused_icon += "Resource/Eden QuickSetting/34_network_Connected Level3.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/34_network_Connected Level3.json";
                    break;
                case UIType.ConnectedWifiVeryStrong:
                    res.subtitle = ResourceSettingHelper.Text("COM_SID_CONNECTED_FEMALEID");
                    res.focused_icon += "Resource/Eden QuickSetting/35_network_Connected Level4.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/35_network_Connected Level4.json";
                    break;
                case UIType.ConnectedWire:
                    res.subtitle = ResourceSettingHelper.Text("COM_SID_CONNECTED_FEMALEID");
                    res.focused_icon += "Resource/Eden QuickSetting/43_lan_Connected.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/43_lan_Connected.json";
                    break;
                // A wired link without access keeps a LAN icon of its own but shares the no-access
                // subtitle with the disconnected states.
                case UIType.ConnectedNoAccessWire:
                    res.subtitle = ResourceSettingHelper.Text("TV_SID_NO_ACCESS");
                    res.focused_icon += "Resource/Eden QuickSetting/44_lan_No Access.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/44_lan_No Access.json";
                    break;
                // Checking and a Wi-Fi with no signal both get the plain disconnected icon instead
                // of a level icon.
                case UIType.Checking:
                case UIType.DisconnectedNormal:
                case UIType.DisconnectedWifiNoSignal:
                    res.subtitle = ResourceSettingHelper.Text("TV_SID_NO_ACCESS");
                    res.focused_icon += "Resource/Eden QuickSetting/36_network_Disconnected.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/36_network_Disconnected.json";
                    break;
                // Disconnected Wi-Fi levels mirror the connected ones: VeryWeak to VeryStrong pick
                // the no-access Level0 to Level4 files, all under the no-access subtitle.
                case UIType.DisconnectedWifiVeryWeak:
                    res.subtitle = ResourceSettingHelper.Text("TV_SID_NO_ACCESS");
                    res.focused_icon += "Resource/Eden QuickSetting/37_network_NoAccss Level0.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/37_network_NoAccss Level0.json";
                    break;
                case UIType.DisconnectedWifiWeak:
                    res.subtitle = ResourceSettingHelper.Text("TV_SID_NO_ACCESS");
                    res.focused_icon += "Resource/Eden QuickSetting/38_network_NoAccess Level1.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/38_network_NoAccess Level1.json";
                    break;
                case UIType.DisconnectedWifiMidium:
                    res.subtitle = ResourceSettingHelper.Text("TV_SID_NO_ACCESS");
                    res.focused_icon += "Resource/Eden QuickSetting/39_network_NoAccess Level2.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/39_network_NoAccess Level2.json";
                    break;
                case UIType.DisconnectedWifiStrong:
                    res.subtitle = ResourceSettingHelper.Text("TV_SID_NO_ACCESS");
                    res.focused_icon += "Resource/Eden QuickSetting/40_network_NoAccess Level3.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/40_network_NoAccess Level3.json";
                    break;
                case UIType.DisconnectedWifiVeryStrong:
                    res.subtitle = ResourceSettingHelper.Text("TV_SID_NO_ACCESS");
                    res.focused_icon += "Resource/Eden QuickSetting/41_network_NoAccess Level4.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/41_network_NoAccess Level4.json";
                    break;
                // Every declared member has a case above, so only an int cast to UIType outside
                // that range lands here. Returning early skips serialization, so the caller gets
                // an empty string instead of JSON.
                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
            // Serializes with default Json.NET settings, so the shape of the JSON follows the
            // public members of ResourcePreview.
            return JsonConvert.SerializeObject(res);
        }
    }
}
