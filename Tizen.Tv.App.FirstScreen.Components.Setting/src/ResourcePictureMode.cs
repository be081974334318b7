/*
 * Maps a picture mode to localized strings and to a JSON preview for a settings tile. Text returns
 * resource strings for labels and dialogs. Data sets the picture-mode title and the caller's dim
 * flag, then chooses a subtitle and a focused and unfocused icon pair for the mode. For five modes
 * flagHdr swaps in HDR icons, and several modes force the tile to dim whatever the caller passed.
 * The object is serialized with Newtonsoft.Json. Both methods are static and keep no state.
 */
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Text;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
	public sealed class ResourcePictureMode
	{
		public enum EUIType
		{
			Dynamic,
			Movie,
			Natural,
			Standard,
			CalNight,
			CalDay,
			Senior,
			Game,
			GameHdr,
			HdrPlus,
			SeeColors,
			SdrPlus,
		}

		public enum ETextType
		{
			PictureSetup,
			PictureMode,
			FunctionNotAvailable,
			ChangeMode,
			Game,
			Senior,
			Hdr,
			SeeColors,
			Settings,
			QuickSettings,
			Picture,
			ExpertSettings,
			General,
			ExternalDeviceManager,
			Ok,
			Custom,
			GameModeNonEditable,
			MENU_AI,
			MENU_MODE_SOUND_BITSTREAM,
			MENU_VIVID_SDR,
			MESSAGE_FORMAT_PICTURE_MODE,
			MESSAGE_PICTURE_MODE_GUIDE,
			MODE_AI,
		}

		public static string Text(ETextType type)
		{
			switch (type)
			{
				case ETextType.PictureSetup:
					return Resources.TV_SID_PICTURE_SETUP;
				case ETextType.PictureMode:
					return Resources.SID_PICTURE_MODE;
				case ETextType.FunctionNotAvailable:
					return Resources.COM_TV_SID_THIS_FUNCTION_ISNT_AVAILABLE;
				case ETextType.ChangeMode:
					return Resources.TV_SID_MIX_CHANGE_MODE_TURN_OFF_MODE_GOING_PATH;
				case ETextType.Game:
					return Resources.COM_SID_GAME_MODE;
				case ETextType.Senior:
					return Resources.COM_SID_MENU_SENIOR_MODE;
				case ETextType.Hdr:
					return Resources.TV_SID_HDR_PLUS;
				case ETextType.SeeColors:
					// This is returned as a literal rather than a Resources entry, so it reads the
					// same in every language. Data uses the same literal as its subtitle.
					return "SeeColors";
				case ETextType.Settings:
					return Resources.COM_SID_SETTINGS;
				case ETextType.QuickSettings:
					return Resources.TV_SID_EDEN_QUICK_SETTINGS;
				case ETextType.Picture:
					return Resources.COM_IDS_TXT_PICTURE;
				case ETextType.ExpertSettings:
					return Resources.TV_SID_EXPERT_SETTINGS;
				case ETextType.General:
					return Resources.TV_SID_GENERAL;
				case ETextType.ExternalDeviceManager:
					return Resources.TV_SID_SYSTEM_42683_EXTERNAL_DEVICE_MANAGER;
				case ETextType.Ok:
					return Resources.UID_OK;
			}
			// Besides out-of-range casts, the ETextType members with no case above also reach this
			// line and get an empty string. They are Custom, GameModeNonEditable, MENU_AI,
			// MENU_MODE_SOUND_BITSTREAM, MENU_VIVID_SDR, MESSAGE_FORMAT_PICTURE_MODE,
			// MESSAGE_PICTURE_MODE_GUIDE and MODE_AI.
			Logger.Debug("Wrong type !!! : " + type.ToString());
			return "";
		}

		/// <summary>
		/// make json string
		/// </summary>
		public static string Data(EUIType type, bool flagHdr, bool flagDim)
		{
			var item = new ResourcePreview()
			{
				title = Resources.SID_PICTURE_MODE,
			};
			// The dim flag is set before the switch so that the cases which assign true afterwards
			// win. For example, Data(Senior, false, false) still serializes dim as true.
			item.extension.dim = flagDim;
			Logger.Debug("flagHdr: " + flagHdr.ToString() + " /flagDim: " + flagDim.ToString());

			switch (type)
			{
				case EUIType.Dynamic:
					item.subtitle = Resources.COM_SID_DYNAMIC;
					// For Dynamic, Movie, Natural, Standard and Game, flagHdr only chooses between
					// two icon pairs, and the subtitle stays the same either way.
					if (flagHdr)
					{
						item.focused_icon = "Resource/settings/Quick Settings Sequence/Picture Mode/Dynamic HDR PICTUREMDOE HDR/Dynamic HDR_PICTUREMODE HDR_0.png";
						item.unfocused_icon = "Resource/settings/Quick Settings icons/Picture Mode/HDR_Dynamic_PICTURE MODE_n.png";
					}
					else
					{
						item.focused_icon = "Resource/settings/Quick Settings Sequence/Picture Mode/Dynamic PICTUREMODE/Dynamic_PICTURE MODE_0.png";
						item.unfocused_icon = "Resource/settings/Quick Settings icons/Picture Mode/Dynamic_PICTURE MODE_n.png";
					}
					break;
				case EUIType.Movie:
					item.subtitle = Resources.COM_SID_MOVIE;
					if (flagHdr)
					{
						item.focused_icon = "Resource/settings/Quick Settings Sequence/Picture Mode/Movie PICTUREMODE HDR/Movie_PICTUREMODE HDR_0.png";
						item.unfocused_icon = "Resource/settings/Quick Settings icons/Picture Mode/Movie_hdr_PICTURE MODE_n.png";
					}
					else
					{
						item.focused_icon = "Resource/settings/Quick Settings Sequence/Picture Mode/Movie PICTUREMODE/Movie PICTURE MODE_0.png";
						item.unfocused_icon = "Resource/settings/Quick Settings icons/Picture Mode/Movie_PICTURE MODE_n.png";
					}
					break;
				case EUIType.Natural:
					item.subtitle = Resources.COM_SID_NATURAL;
					if (flagHdr)
					{
						item.focused_icon = "Resource/settings/Quick Settings Sequence/Picture Mode/Natural HDR PICTUREMODE HDR/Natural HDR_PICTUREMODE HDR_0.png";
						item.unfocused_icon = "Resource/settings/Quick Settings icons/Picture Mode/HDR_Natural_PICTURE MODE_n.png";
					}
					else
					{
						item.focused_icon = "Resource/settings/Quick Settings Sequence/Picture Mode/Natural PICTURE MODE/Natural_PICTURE MODE_0.png";
						item.unfocused_icon = "Resource/settings/Quick Settings icons/Picture Mode/Natural_PICTURE MODE_n.png";
					}
					break;
				case EUIType.Standard:
					item.subtitle = Resources.COM_SID_STANDARD_KR_PICTURE_MALEID;
					if (flagHdr)
					{
						item.focused_icon = "Resource/settings/Quick Settings Sequence/Picture Mode/Standard PICTUREMODE HDR/Standard PICTUREMODE HDR_0.png";
						item.unfocused_icon = "Resource/settings/Quick Settings icons/Picture Mode/Standard_hdr_PICTURE MODE_n.png";
					}
					else
					{
						item.focused_icon = "Resource/settings/Quick Settings Sequence/Picture Mode/Standard PICTUREMODE/Standard_PICTURE MODE_0.png";
						item.unfocused_icon = "Resource/settings/Quick Settings icons/Picture Mode/Standard_PICTURE MODE_n.png";
					}
					break;
				// CalNight and CalDay ignore flagHdr and keep the caller's dim flag.
				case EUIType.CalNight:
					item.subtitle = Resources.SID_CAL_NIGHT;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Picture Mode/Night PICTUREMODE/Night_PICTUREMODE_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Picture Mode/Night_PICTURE MODE_n.png";
					break;
				case EUIType.CalDay:
					item.subtitle = Resources.SID_CAL_DAY;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Picture Mode/Day PICTUREMODE/Day PICTUREMODE_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Picture Mode/Day_PICTURE MODE_n.png";
					break;
				case EUIType.Senior:
					// Senior mode always dims the tile, overriding flagDim.
					item.extension.dim = true;
					item.subtitle = Resources.COM_SID_MENU_SENIOR_MODE;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Picture Mode/Senior PICTUREMODE/Senior_PICTURE MODE_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Picture Mode/Senior_PICTURE MODE_n.png";
					break;
				case EUIType.Game:
					// Game dims the tile even when flagDim is false. Its subtitle is COM_SID_GAME,
					// while Text(ETextType.Game) returns COM_SID_GAME_MODE.
					item.extension.dim = true;
					item.subtitle = Resources.COM_SID_GAME;
					if (flagHdr)
					{
						item.focused_icon = "Resource/settings/Quick Settings Sequence/Picture Mode/Game PICTUREMODE HDR/Game HDR_PICTURE MODE_0.png";
						item.unfocused_icon = "Resource/settings/Quick Settings icons/Picture Mode/HDR_Game_PICTURE MODE_n.png";
					}
					else
					{
						item.focused_icon = "Resource/settings/Quick Settings Sequence/Picture Mode/Game PICTUREMODE/Game_PICTURE MODE_0.png";
						item.unfocused_icon = "Resource/settings/Quick Settings icons/Picture Mode/Game_PICTURE MODE_n.png";
					}
					break;
				// GameHdr always uses the HDR game icons, so Data(GameHdr, false, d) produces the
				// same preview as Data(Game, true, d).
				case EUIType.GameHdr:
					item.extension.dim = true;
					item.subtitle = Resources.COM_SID_GAME;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Picture Mode/Game PICTUREMODE HDR/Game HDR_PICTURE MODE_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Picture Mode/HDR_Game_PICTURE MODE_n.png";
					break;
				// HdrPlus forces dim and ignores flagHdr. Its subtitle is the same string that
				// Text(ETextType.Hdr) returns.
				case EUIType.HdrPlus:
					item.extension.dim = true;
					item.subtitle = Resources.TV_SID_HDR_PLUS;
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Picture Mode/HDR PICTUREMODE/HDR PICTURE MODE_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Picture Mode/HDR_PICTURE MODE_n.png";
					break;
				case EUIType.SeeColors:
					item.extension.dim = true;
					item.subtitle = "SeeColors";
					item.focused_icon = "Resource/settings/Quick Settings Sequence/Picture Mode/SeeColors PICTUREMODE/SeeColors_PICTUREMODE_0.png";
					item.unfocused_icon = "Resource/settings/Quick Settings icons/Picture Mode/Seecolors_PICTURE-MODE_n.png";
					break;
				// SdrPlus has no case above, so it lands here together with out-of-range casts.
				// The caller gets an empty string rather than JSON.
				default:
					Logger.Debug("Wrong type !!! : " + type.ToString());
					return "";
			}

			return JsonConvert.SerializeObject(item);
		}
	}
}
