/*
 * Turns MusicID text and UI kinds into localized strings and JSON payloads. Text maps each
 * ETextType to a resource string, and Data sends each EUIType to one of three builders. Each
 * builder serializes a plain object with Newtonsoft.Json, so the public fields become the JSON
 * keys. The icon and item objects build image paths from the resource package path plus
 * "Resource/musicID/" and pick their title from a UI type string.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Text;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
	public sealed class ResourceMusicID
	{
		public enum ETextType
		{
			NetworkError = 0,
			NoMusicIdentified,
			IdentyfingDot,
			Shazam,
			DiscoverMusic,
		}

		/// <summary>
		/// A value outside the five named members, such as (ETextType)5, is logged and yields an
		/// empty string, not an exception.
		/// </summary>
		public static string Text(ETextType type)
		{
			switch (type)
			{
			case ETextType.NetworkError:
				return Resources.SID_NETWORK_ERROR;
			case ETextType.NoMusicIdentified:
				return Resources.TV_SID_MUSIC_NO_MUSIC_IDENTIFIED;
			case ETextType.IdentyfingDot:
				return Resources.TV_SID_MUSIC_IDENTYFING_DOT;
			case ETextType.Shazam:
				return Resources.TV_SID_MUSIC_SHAZAM;
			case ETextType.DiscoverMusic:
				return Resources.TV_SID_MUSIC_DISCOVER_MUSIC;
			default:
				Logger.Debug("Wrong type !!! : " + type.ToString());
				return "";
			}
		}

		public enum EUIType
		{
			MusicIDLayer = 0,
			MusicIDIcon,
			MusicIDItem
		}

		/// <summary>
		/// An undefined EUIType is logged and gives an empty string instead of JSON.
		/// </summary>
		public static string Data(EUIType type, int highContrast = 0)
		{
			switch (type)
			{
			case EUIType.MusicIDLayer:
				return MusicIDLayerData();
			case EUIType.MusicIDIcon:
				return MusicIDIcon();
			case EUIType.MusicIDItem:
				return MusicIDItem();
			default:
				Logger.Debug("Wrong type !!! : " + type.ToString());
				return "";
			}
		}

		/// <summary>
		/// Only type and title are set, so the other common fields serialize as null and
		/// item_separator as false.
		/// </summary>
		public static string MusicIDLayerData()
		{
			ResourceMusicCommon data = new ResourceMusicCommon();

			data.type = "Layer";
			data.title = ResourceMusicID.Text(ETextType.DiscoverMusic);

			return Newtonsoft.Json.JsonConvert.SerializeObject(data);
		}

		public static string MusicIDIcon()
		{
			// "None" is not "Detecting", so the payload carries the Shazam title with animation
			// turned off.
			return Newtonsoft.Json.JsonConvert.SerializeObject(new ResourceMusicIDIconData("None"));
		}

		public static string MusicIDItem()
		{
			// MUSICID_ITEM_TYPE_NONE is "Default", which reaches the constructor's default branch:
			// contain_data becomes "true" and title stays null.
			return Newtonsoft.Json.JsonConvert.SerializeObject(new ResourceMusicIDItemData(ResourceMusicIDItemData.MUSICID_ITEM_TYPE_NONE));
		}
	}

	public class ResourceMusicCommon
	{
		public string title              = null;
		public string subtitle           = null;
		public string focused_icon       = null;
		public string unfocused_icon     = null;
		public string focused_bg_icon    = null;
		public string unfocused_bg_icon  = null;
		public string type               = null;
		public bool   item_separator     = false;
	}

	public sealed class ResourceMusicIDIconData : ResourceMusicCommon
	{
		public static readonly string MUSICID_ICON_TYPE_DETECTING = "Detecting";
		public static readonly string MUSICID_ICON_TYPE_NONE = "None";

		/// <summary>
		/// The defaults of count 29, start 1 and end 29 match the frame files numbered 1 to 29 that
		/// the constructor lists.
		/// </summary>
		public class MusicIDIconExtention
		{
			public bool flag_animation = false;
			public int focused_icon_animation_count = 29;
			public int focused_icon_animation_start_index = 1;
			public int focused_icon_animation_end_index = 29;
			public string[] animation_images = null;
		}

		public MusicIDIconExtention extension = null;
		/// <summary>
		/// ResPrefix is a public field, so the package path prefix is also written into the JSON.
		/// </summary>
		public string ResPrefix = "";

		public ResourceMusicIDIconData(string uiType = "None")
		{
			type = "MusicIDIcon";
			ResPrefix = CSFSResourceManager.GetInstance().GetResourcePkgPath() + "Resource/musicID/";
			focused_icon = ResPrefix + "icon_music_id_normal.png";
			focused_bg_icon = ResPrefix + "eden_funtion_icon_bg_f.png";
			unfocused_icon = ResPrefix + "icon_music_id_normal.png";
			unfocused_bg_icon = ResPrefix + "eden_funtion_icon_bg_n.png";

			extension = new MusicIDIconExtention();

			// Any other string, including null, gets the Shazam title and a non-animated icon.
			if (uiType == MUSICID_ICON_TYPE_DETECTING)
			{
				title = ResourceMusicID.Text(ResourceMusicID.ETextType.IdentyfingDot);
				extension.flag_animation = true;
			}
			else
			{
				title = ResourceMusicID.Text(ResourceMusicID.ETextType.Shazam);
				extension.flag_animation = false;
			}

			// Frame files are numbered from 1, so index i holds frame i + 1: animation_images[0]
			// is shazam_quavilor_1.png and [28] is shazam_quavilor_29.png. The list is filled even
			// when flag_animation is false.
			extension.animation_images = new string[extension.focused_icon_animation_count];
			for (int i = 0; i < extension.focused_icon_animation_count; ++i)
			{
				extension.animation_images[i] = ResPrefix + "eden_loading/shazam_quavilor_" + (i + 1).ToString() + ".png";
			}
		}
	}

	/// <summary>
	/// This class does not derive from ResourceMusicCommon. Its JSON holds only the fields declared
	/// here, with no subtitle, background icons or item_separator.
	/// </summary>
	public sealed class ResourceMusicIDItemData
	{
		public static readonly string MUSICID_ITEM_TYPE_DETECTING_FAIL = "DetectingFail";
		public static readonly string MUSICID_ITEM_TYPE_DETECTING_NETWORK_ERROR = "DetectingNetworkError";
		public static readonly string MUSICID_ITEM_TYPE_NONE = "Default";

		public class MusicIDItemExtention
		{
			public string contain_data;
		}

		public string ResPrefix;
		public MusicIDItemExtention extension = null;
		public string title              = null;
		public string focused_icon       = null;
		public string unfocused_icon     = null;
		public string type               = null;

		public ResourceMusicIDItemData(string uiType = "Default")
		{
			type = "MusicIDItem";
			ResPrefix = CSFSResourceManager.GetInstance().GetResourcePkgPath() + "Resource/musicID/";

			focused_icon = ResPrefix + "enhanced_default_icon_music_1.png";
			unfocused_icon = ResPrefix + "enhanced_default_icon_music_1.png";

			extension = new MusicIDItemExtention();
			// contain_data is the string "false" or "true", not a bool. Only the two error types
			// keep "false" and get a title. Any other input gives "true" and a null title.
			extension.contain_data = "false";

			// The case labels are literals equal to the DETECTING_NETWORK_ERROR and DETECTING_FAIL
			// constants above, so the two must stay in step.
			switch (uiType)
			{
			case "DetectingNetworkError":
				title = ResourceMusicID.Text(ResourceMusicID.ETextType.NetworkError);
				break;
			case "DetectingFail":
				title = ResourceMusicID.Text(ResourceMusicID.ETextType.NoMusicIdentified);
				break;
			default:
				extension.contain_data = "true";
				break;
			}
		}
	}
}
