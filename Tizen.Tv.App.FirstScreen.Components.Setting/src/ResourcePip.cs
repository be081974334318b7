/*
 * Maps the picture-in-picture state to localized strings and to a JSON preview for a settings
 * tile. Data uses the PIP title, an Off or On subtitle, a matching pair of icons and the caller's
 * dim flag. Both methods are static and stateless.
 */
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Text;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
	public sealed class ResourcePip
	{
		public enum EUIType
		{
			Off,
			On
		}

		public enum ETextType
		{
			PipSetup,
			Pip,
			PipIsNotAvaliable,
			Ok
		}

		/// <summary>
		/// Every declared ETextType has a case. Only an out-of-range cast logs and returns an empty
		/// string.
		/// </summary>
		public static string Text(ETextType type)
		{
			switch (type)
			{
				case ETextType.PipSetup:
					return Resources.TV_SID_PIP_SETUP;
				case ETextType.Pip:
					return Resources.COM_SID_PIP;
				case ETextType.PipIsNotAvaliable:
					return Resources.TV_SID_PIP_IS_NOT_AVAILABLE;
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
			item.title = Resources.COM_SID_PIP;
			item.extension.dim = flagDim;

			switch (type)
			{
				case EUIType.Off:
					item.subtitle = Resources.COM_SID_SECURITY_OFF_NEUTRALID;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/PIP/Off PIP/Off PIP CANPTION_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/PIP/Off_PIP_n.png";
					break;
				case EUIType.On:
					item.subtitle = Resources.COM_SID_SECURITY_ON_NEUTRALID;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/PIP/On PIP/On_PIP_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/PIP/On_PIP_n.png";
					break;
				// Off and On are the only members, so only an out-of-range cast reaches here. It
				// returns an empty string instead of JSON, and callers must check for it.
				default:
					Logger.Debug("Wrong type !!! : " + type.ToString());
					return "";
			}

			return JsonConvert.SerializeObject(item);
		}
	}
}
