/*
 * Maps the senior-mode state to localized strings and to a JSON preview for a settings tile. Data
 * uses the senior-mode title, an Off or On subtitle, a matching icon pair and the caller's dim
 * flag. Both methods are static and stateless.
 */
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Text;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
	public sealed class ResourceSeniorMode
	{
		public enum EUIType
		{
			Off,
			On
		}

		public enum ETextType
		{
			SeniorModeSetup,
			SeniorMode,
			FunctionNotAvailable,
			Ok
		}

		public static string Text(ETextType type)
		{
			switch (type)
			{
				// The setup text is the accessibility-shortcuts string, not a senior-mode-specific
				// one.
				case ETextType.SeniorModeSetup:
					return Resources.UID_ACCESSIBILITY_SHORTCUTS;
				case ETextType.SeniorMode:
					return Resources.COM_SID_MENU_SENIOR_MODE;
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
			var item = new ResourcePreview();
			item.title = Resources.COM_SID_MENU_SENIOR_MODE;
			item.extension.dim = flagDim;

			switch (type)
			{
				case EUIType.Off:
					// These subtitles use SID_OFF_KR_VOICE and SID_ON_KR_VOICE. They are not the
					// COM_SID_SECURITY off and on strings that the game-mode and PIP tiles use.
					item.subtitle = Resources.SID_OFF_KR_VOICE;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Senior Mode/Off SENIOR MODE/Off_SENIOR_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Senior Mode/senior_off.png";
					break;
				case EUIType.On:
					item.subtitle = Resources.SID_ON_KR_VOICE;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Senior Mode/On SENIOR MODE/On_SENIOR_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Senior Mode/senior_on.png";
					break;
				// Reached only by an out-of-range cast, which yields an empty string rather than
				// JSON.
				default:
					Logger.Debug("Wrong type !!! : " + type.ToString());
					return "";
			}

			return JsonConvert.SerializeObject(item);
		}
	}
}
