/*
 * Turns a game-mode state into the strings and preview data that a settings tile shows. Text maps
 * each ETextType to a localized resource string. Data fills a ResourcePreview with the game-mode
 * title, an Off, On or Auto subtitle, a focused and an unfocused icon path and the caller's dim
 * flag, then serializes it to JSON with Newtonsoft.Json. Both methods are static and keep no
 * state, so they can be called in any order.
 */
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Text;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
	public sealed class ResourceGameMode
	{
		public enum EUIType
		{
			Off,
			On,
			Auto
		}

		public enum ETextType
		{
			GameMode,
			NotAvailable,
			FunctionIsNotReady,
			GotoGameModeSetting,
			GotoInputDeviceManager,
			Ok
		}

		/// <summary>
		/// Every declared ETextType member has a case. Only a value cast from an integer outside
		/// the enum reaches the log line and gets an empty string.
		/// </summary>
		public static string Text(ETextType type)
		{
			switch (type)
			{
				case ETextType.GameMode:
					return Resources.COM_SID_GAME_MODE;
				case ETextType.NotAvailable:
					return Resources.TV_SID_QUICKSETTINGS_GAME_MODE_ONLY_AVAIL_SOURCE_CONNECT_HDMI;
				case ETextType.FunctionIsNotReady:
					return Resources.COM_SID_NOT_AVAILABLE;
				case ETextType.GotoGameModeSetting:
					return Resources.TV_SID_QUICKSETTINGS_GO_TO_GAMEMODE_SETTINGS;
				case ETextType.GotoInputDeviceManager:
					return Resources.TV_SID_QUICKSETTINGS_GO_INPUT_DEVICE_MANAGER;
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
			var item = new ResourcePreview();
			item.title = Resources.COM_SID_GAME_MODE;
			// The caller's dim flag is copied before the switch, and no case here changes it.
			item.extension.dim = flagDim;

			switch (type)
			{
				case EUIType.Off:
					item.subtitle = Resources.COM_SID_SECURITY_OFF_NEUTRALID;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Game Mode/Off/Off_GAMEMODE_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Game Mode/Game_PICTURE-MODE_off_n.png";
					break;
				case EUIType.On:
					item.subtitle = Resources.COM_SID_SECURITY_ON_NEUTRALID;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Game Mode/On/On_GAMEMODE_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Game Mode/Game_PICTURE MODE_n.png";
					break;
				case EUIType.Auto:
					item.subtitle = Resources.COM_SID_AUTO;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Game Mode/Auto/Auto_GAMEMODE_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Game Mode/Game_PICTURE-MODE_auto_n.png";
					break;
				// Reached only by an EUIType cast from an out-of-range integer. The caller then
				// gets an empty string instead of JSON and must check for it before parsing.
				default:
					Logger.Debug("Wrong type !!! : " + type.ToString());
					return "";
			}

			return JsonConvert.SerializeObject(item);
		}
	}
}
