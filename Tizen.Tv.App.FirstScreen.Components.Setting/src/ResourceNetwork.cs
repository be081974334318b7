/*
 * Maps a network connection state to localized strings and to a JSON preview for a settings tile.
 * Text returns resource strings for dialog and label types. Data always uses the network title and
 * the caller's dim flag. It then picks a subtitle, which says either connected or no access, and a
 * pair of focused and unfocused icon paths that reflect the link type and the Wi-Fi signal level.
 * The result is serialized with Newtonsoft.Json. Both methods are static and stateless.
 */
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Text;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
	public sealed class ResourceNetwork
	{
		/// <summary>
		/// The declaration order does not follow signal strength. ConnectedWifiMidium is 2 and
		/// ConnectedWifiVeryWeak is 5, so Data matches each member by name, and the numeric value
		/// must not be treated as a level.
		/// </summary>
		public enum EUIType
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

		public enum ETextType
		{
			NetworkSetting,
			NetworkStatus,
			Network,
			FunctionNotAvailable,
			Ok
		}

		/// <summary>
		/// Every declared ETextType has a case. Only an out-of-range cast value falls through to
		/// the log line and gets an empty string.
		/// </summary>
		public static string Text(ETextType type)
		{
			switch (type)
			{
				case ETextType.NetworkSetting:
					return Resources.COM_TV_SID_NETWORK_SETTINGS;
				case ETextType.NetworkStatus:
					return Resources.COM_TV_SID_NETWORK_STATUS;
				case ETextType.Network:
					return Resources.COM_SID_NETWORK;
				case ETextType.FunctionNotAvailable:
					return Resources.COM_TV_SID_THIS_FUNCTION_ISNT_AVAILABLE;
				case ETextType.Ok:
					return Resources.UID_OK;
			}
			Logger.Debug("Wrong type !!! : " + type.ToString());
			return "";
		}

		/// <summary>
		/// make json string
		/// </summary>
		public static string Data(EUIType type, bool flagDim)
		{
			var item = new ResourcePreview()
			{
				title = Resources.COM_SID_NETWORK,
			};
			// The title is fixed for every state, and the dim flag comes unchanged from the
			// caller. No case below overrides either.
			item.extension.dim = flagDim;

			switch (type)
			{
				// Every Connected state except ConnectedNoAccessWire gets the connected subtitle.
				// The cellular case uses the 3G dongle icons instead of a signal level.
				case EUIType.ConnectedCellular:
					item.subtitle = Resources.COM_SID_CONNECTED_FEMALEID;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Network/3G Dongle/3G_Dongle_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Network/Network_dongle_3G_n.png";
					break;
				// The Wi-Fi strength sets the icon level in both the LEVEL folder name and the
				// wifi_N file name: VeryWeak is 0, Weak is 1, Midium is 2, Strong is 3 and
				// VeryStrong is 4. For example, ConnectedWifiStrong gives LEVEL3 and
				// Network_connected_wifi_3_n.png.
				case EUIType.ConnectedWifiVeryWeak:
					item.subtitle = Resources.COM_SID_CONNECTED_FEMALEID;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Network/Connected NETWORK LEVEL0/Connected NETWORK LEVEL0_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Network/Network_connected_wifi_0_n.png";
					break;
				case EUIType.ConnectedWifiWeak:
					item.subtitle = Resources.COM_SID_CONNECTED_FEMALEID;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Network/Connected NETWORK LEVEL1/Connected NETWORK LEVEL1_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Network/Network_connected_wifi_1_n.png";
					break;
				case EUIType.ConnectedWifiMidium:
					item.subtitle = Resources.COM_SID_CONNECTED_FEMALEID;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Network/Connected NETWORK LEVEL2/Connected NETWORKLEVEL2_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Network/Network_connected_wifi_2_n.png";
					break;
				case EUIType.ConnectedWifiStrong:
					item.subtitle = Resources.COM_SID_CONNECTED_FEMALEID;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Network/Connected NETWORK LEVEL3/Connected NETWORK LEVEL3_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Network/Network_connected_wifi_3_n.png";
					break;
				case EUIType.ConnectedWifiVeryStrong:
					item.subtitle = Resources.COM_SID_CONNECTED_FEMALEID;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Network/Connected NETWORK LEVEL4/Connected NETWORK LEVEL4_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Network/Network_connected_wifi_4_n.png";
					break;
				case EUIType.ConnectedWire:
					item.subtitle = Resources.COM_SID_CONNECTED_FEMALEID;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Network/LAN Connected/On_LAN_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Network/Network_lan_connected.png";
					break;
				// A wired link without access gets the no-access subtitle and the LAN no-access
				// icons, which keeps it distinct from ConnectedWire.
				case EUIType.ConnectedNoAccessWire:
					item.subtitle = Resources.TV_SID_NO_ACCESS;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Network/LAN No Access/No Access_LAN_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Network/Network_lan_noaccess.png";
					break;
				// Checking shares one appearance with DisconnectedNormal and
				// DisconnectedWifiNoSignal. A check that is still running therefore shows as no
				// access, with the plain disconnected icon and no signal level.
				case EUIType.Checking:
				case EUIType.DisconnectedNormal:
				case EUIType.DisconnectedWifiNoSignal:
					item.subtitle = Resources.TV_SID_NO_ACCESS;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Network/Disconnected/No access_NETWORK_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Network/Network_Disconnected.png";
					break;
				// A disconnected Wi-Fi state keeps the same 0 to 4 level mapping as a connected
				// one, but uses the No access folders and the no-access subtitle. For example,
				// DisconnectedWifiWeak gives LEVEL1 and Network_no_access_wifi_1_n.png.
				case EUIType.DisconnectedWifiVeryWeak:
					item.subtitle = Resources.TV_SID_NO_ACCESS;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Network/No access NETWORK LEVEL0/No accessNETWORKLEVEL0_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Network/Network_no_access_wifi_0_n.png";
					break;
				case EUIType.DisconnectedWifiWeak:
					item.subtitle = Resources.TV_SID_NO_ACCESS;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Network/No access NETWORK LEVEL1/No accessNETWORKLEVEL1_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Network/Network_no_access_wifi_1_n.png";
					break;
				case EUIType.DisconnectedWifiMidium:
					item.subtitle = Resources.TV_SID_NO_ACCESS;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Network/No access NETWORK LEVEL2/No accessNETWORKLEVEL2_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Network/Network_no_access_wifi_2_n.png";
					break;
				case EUIType.DisconnectedWifiStrong:
					item.subtitle = Resources.TV_SID_NO_ACCESS;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Network/No access NETWORK LEVEL3/No accessNETWORKLEVEL3_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Network/Network_no_access_wifi_3_n.png";
					break;
				case EUIType.DisconnectedWifiVeryStrong:
					item.subtitle = Resources.TV_SID_NO_ACCESS;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Network/No access NETWORK LEVEL4/No access NETWORK LEVEL4_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Network/Network_no_access_wifi_4_n.png";
					break;
				// All 16 EUIType members have a case above, so only an out-of-range cast lands
				// here. It returns an empty string instead of JSON.
				default:
					Logger.Debug("Wrong type !!! : " + type.ToString());
					return "";
			}

			return JsonConvert.SerializeObject(item);
		}
	}
}
