/*
 * Builds the JSON descriptions that the source UI components render. Each public builder takes a
 * component type string from componentTypeList and looks up a title resource id and icon paths in
 * resourceTable by (component type, source key). Caller-supplied SourceCommonData values override
 * the table, and ids are localized through ResourceHelper.Text before serialization. Table icon
 * paths are all rooted at BASE_PATH, which is read from the package manager on first use and
 * cached in basePath. Most builders catch lookup failures, log them and still return JSON holding
 * whatever was filled before the failure, so a missing entry shows as null fields.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

using Newtonsoft.Json.Linq;


namespace Tizen.Tv.App.CoBA.Components.Source
{

	public static partial class ResourceSource
	{
		//--------------------------------------------------
		// Definitions
		//--------------------------------------------------
		public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.source";
		/// <summary>
		/// Cache behind BASE_PATH: null until the property is first read, then holding the resolved
		/// directory; nothing sets it back to null afterwards.
		/// </summary>
		private static string basePath = null;
		private static string BASE_PATH
		{
			get
			{
				if( null == basePath )
				{
					// Example: if the package manager reports path P for PACKAGE_ID, every
					// resource below resolves under P + "/shared/res/", such as
					// P/shared/res/Resource/apps/sources/focused.png.
					basePath = FSPackageManagerAgent.GetInstance().Path(PACKAGE_ID) + "/shared/res/";
					FSLogger.Debug("["+PACKAGE_ID+"] Resource Base Path : ["+basePath+"]");
				}

				// Every later read returns the cached string without calling the package manager
				// again.
				return basePath;
			}
		}

		/// <summary>
		/// Holds the same string as BASE_PATH, captured once during static initialization; table
		/// entries use the two names interchangeably.
		/// </summary>
		private static readonly string SHARED_BASE_PATH = BASE_PATH;
		/// <summary>
		/// Suffix appended to an HDMI source key to reach the alternate rows with per-port titles.
		/// For example, "HDMI2" + NON_MBR_FLAG gives the key "HDMI2_NON_MBR_". SourceLauncher and
		/// SourceRawTitle strip it again to get the base name for their switch.
		/// </summary>
		public static readonly string NON_MBR_FLAG = "_NON_MBR_";


		/// <summary>
		/// JSON shape shared by the builders. Newtonsoft serializes every public field under its
		/// own name, so the lower-case field names are the keys the UI reads.
		/// </summary>
		private class UIJsonData
		{
			public string title;
			public string subtitle;
			public string focused_icon;
			public string unfocused_icon;
			public string focused_bg_icon;
			public string unfocused_bg_icon;
			public string type;
			public bool item_separator;
			public SourceCommonExtension extension;

			/// <summary>
			/// type is the component type string from componentTypeList. extension stays null
			/// unless withExtension is true, so any builder that writes to extension must pass
			/// true.
			/// </summary>
			public UIJsonData(string uiJsonType, bool withExtension=false)
			{
				type = uiJsonType;
				title = null;
				subtitle = null;
				focused_icon = null;
				unfocused_icon = null;
				focused_bg_icon = null;
				unfocused_bg_icon = null;
				item_separator = false;
				extension = null;

				if(withExtension)
				{
					extension = new SourceCommonExtension();
				}
			}

			/// <summary>
			/// Uses Newtonsoft defaults, so unset fields are written as JSON null rather than left
			/// out.
			/// </summary>
			public string ToJson()
			{
				return Newtonsoft.Json.JsonConvert.SerializeObject(this);
			}
		}

		/// <summary>
		/// Block nested under "extension". SourcePreview fills the flags, and SourceLauncherMovable
		/// clears both icon paths.
		/// </summary>
		private class SourceCommonExtension
		{
			public bool icon_downscale;
			public bool current_source;
			public int power_state;

			/// <summary>
			/// Instance initializers, so each new extension starts with both icon paths set under
			/// BASE_PATH.
			/// </summary>
			public string check_icon = BASE_PATH + "Resource/source/eden_funtion_icon_check.png";
			public string power_off_icon = BASE_PATH + "Resource/source/source_funtion_icon_power.png";
			public string text;
		}

		/// <summary>
		/// Caller input to the builders. source is the resourceTable key, such as "HDMI1" or
		/// "HDMI1" + NON_MBR_FLAG. A non-null title or icon here replaces the table default in the
		/// builders that fall back with ??.
		/// </summary>
		public class SourceCommonData
		{
			//	common.
			public string source;
			public string title;
			public string subtitle;

			public string focused_icon; //  Square(Normal): PreviewWindow / Launcher
			public string unfocused_icon;   //  Square(Normal): PreviewWindow / Launcher

			//	PreviewWindow only
			public string focused_bg_icon;  //  Circle(Small): PreviewWindow
			public string unfocused_bg_icon;//  Circle(Small): PreviewWindow

			public bool current_source; //  Current Source : PreviewWindow (default: false)
			public int power_state; //  Power State:  PreviewWindow (default: 0)

			//	launcher movable only
			public bool from_hotplug;

			//	PreviewWindow only
			public bool icon_downscale;
		}

		/// <summary>
		/// Values shown by UsbDetailInfoResource. Each property is copied unchanged into the JSON,
		/// and only DeviceType has a default.
		/// </summary>
		public class UsbDetailInfo
		{
			public string DeviceType { get; set; } = "USB";
			public string Name {get; set;}
			public string PictureMode {get; set;}
			public string TotalSize {get; set;}
			public string UsedSize {get; set;}
		}

		public enum MenuItem
		{
			AddToHome,
			AnynetPlus,
			Edit,
			UniversalRemote,
			ViewInformation,
			SetUpTV
		}

		/// <summary>
		/// Maps each MenuItem to the text resource id that MenuTitle localizes.
		/// </summary>
		private static readonly Dictionary<MenuItem, string> menuItemList = new Dictionary<MenuItem, string>
		{
			{MenuItem.AddToHome, "TV_SID_ADD_TO_HOME"},
			{MenuItem.AnynetPlus, "SID_ANYNETPLUS_HDMI_CEC"},
			{MenuItem.Edit, "COM_SID_EDIT"},
			{MenuItem.UniversalRemote, "TV_SID_UNIVERSAL_REMOTE"},
			{MenuItem.ViewInformation, "SID_INFORMATION"},
			{MenuItem.SetUpTV, "TV_SID_SET_UP_TV"}
		};

		/// <summary>
		/// Each value needs an entry in componentTypeList. The builders index that dictionary when
		/// constructing UIJsonData, outside their try blocks, so a missing entry would reach the
		/// caller as an exception.
		/// </summary>
		public enum ComponentType
		{
			System,
			SourcePreviewLayer,
			SourcePreview,
			SourceLauncher,
			SourceLauncherMovable,
			SourceLauncherText,
			SourceLauncherIcon,
			SourceLauncherPreviewLayer,
			SourceLauncherPreview
		}
		/// <summary>
		/// Strings written to the JSON "type" field. Several values share a string: SourceLauncher
		/// and SourceLauncherText both give "IconTitleLauncher", and both layer types give "Layer".
		/// </summary>
		private static readonly Dictionary<ComponentType, string> componentTypeList = new Dictionary<ComponentType, string>
		{
			{ComponentType.System, "System"},
			{ComponentType.SourcePreviewLayer, "Layer"},
			{ComponentType.SourcePreview, "SourcePreview"},
			{ComponentType.SourceLauncher, "IconTitleLauncher"},
			{ComponentType.SourceLauncherMovable, "SourceLauncherMovable"},
			{ComponentType.SourceLauncherText, "IconTitleLauncher"},
			{ComponentType.SourceLauncherIcon, "SourceLauncherIcon"},
			{ComponentType.SourceLauncherPreviewLayer, "Layer"},
			{ComponentType.SourceLauncherPreview, "SourceLauncherPreview"}
		};

		/// <summary>
		/// Default focused and unfocused circle backgrounds for preview items, used when the caller
		/// gives none. Item2 is also the background in the USB detail and edit menu JSON.
		/// </summary>
		private static readonly Tuple<string, string> sourcePreviewBG = new Tuple<string, string>(
			BASE_PATH + "Resource/source/accelerator/default/eden_funtion_icon_bg_f.png",
			BASE_PATH + "Resource/source/accelerator/default/icon_circle_bg.png"
		);

		/// <summary>
		/// Launcher background pair used for AV, component and USB launchers, and for HDMI
		/// launchers that carry a caller title.
		/// </summary>
		private static readonly Tuple<string, string> sourceLauncherBG = new Tuple<string, string>(
			BASE_PATH + "Resource/source/launcher/source_launcherBG_f.png",
			BASE_PATH + "Resource/source/launcher/source_launcherBG_n.png"
		);

		/// <summary>
		/// Fallback launcher set, in order focused icon, unfocused icon, focused background,
		/// unfocused background. It is used for PTP, DLNA and RVU, whose rows have no icons, and
		/// for EditMenuItem.None.
		/// </summary>
		private static readonly Tuple<string, string, string, string> commonSourceLauncherIcons = new Tuple<string, string, string, string>(
			BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_hdmi_f.png",
			BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_hdmi.png",
			BASE_PATH + "Resource/source/launcher/source_launcherBG_f.png",
			BASE_PATH + "Resource/source/launcher/source_launcherBG_n.png"
		);


		/*
		Table : Source Type/key, title resId, focused icon, unfocused icon
		*/
		private static readonly Dictionary<Tuple<ComponentType, string>, Tuple<string, string, string, string, string>> resourceTable = new Dictionary<Tuple<ComponentType, string>, Tuple<string, string, string, string, string>>
		{
    		//  Key : source type, key
    		//  Value : title resource id
    		//          image - focused (for PreviewWindow focused, Launcher normal)
    		//          image - unfocused (for PreviewWindow unfocused_icon, Launcher focused)
			//			image - focused bg (for launcher focused)
			//			image - unfocused bg (for launcher unfocused)
            /*
    		//	System : used on source entry
    		*/
			{new Tuple<ComponentType, string>(ComponentType.System, null), new Tuple<string, string, string, string, string>("UID_SOURCE", BASE_PATH + "Resource/apps/sources/focused.png", BASE_PATH + "Resource/apps/sources/normal.png", null, null)},

    		/*
    		Source Preview Layer
    		*/
			{new Tuple<ComponentType, string>(ComponentType.SourcePreviewLayer, null), new Tuple<string, string, string, string, string>("TV_SID_EDEN_SOURCES", null, null, null, null)},

            /*
    		Source Preview
    		*/
            	// tv
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "TV"),
				new Tuple<string, string, string, string, string>("COM_SID_TV", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_tv.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "TVPlus"),
				new Tuple<string, string, string, string, string>("COM_SID_TV", SHARED_BASE_PATH + "Resource/source/accelerator/default/source_icon_tv_plus.png", null, null, null)},
            	// av - hidden
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "AV1"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_AV", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_av.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "AV2"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_AV", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_av.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "AV3"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_AV", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_av.png", null, null, null)},
            	// comp - hidden
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "COMP1"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_COMPONENT", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_component.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "COMP2"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_COMPONENT", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_component.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "COMP3"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_COMPONENT", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_component.png", null, null, null)},
            	// hdmi1
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "HDMI1"),
				new Tuple<string, string, string, string, string>("SID_UNKNOWN", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_hdmi1.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "HDMI2"),
				new Tuple<string, string, string, string, string>("SID_UNKNOWN", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_hdmi2.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "HDMI3"),
				new Tuple<string, string, string, string, string>("SID_UNKNOWN", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_hdmi3.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "HDMI4"),
				new Tuple<string, string, string, string, string>("SID_UNKNOWN", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_hdmi4.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "HDMI1" + NON_MBR_FLAG),
				new Tuple<string, string, string, string, string>("TV_SID_SOURCE_HDMI_1", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_hdmi1.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "HDMI2" + NON_MBR_FLAG),
				new Tuple<string, string, string, string, string>("TV_SID_SOURCE_HDMI_2", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_hdmi2.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "HDMI3" + NON_MBR_FLAG),
				new Tuple<string, string, string, string, string>("TV_SID_SOURCE_HDMI_3", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_hdmi3.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "HDMI4" + NON_MBR_FLAG),
				new Tuple<string, string, string, string, string>("TV_SID_SOURCE_HDMI_4", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_hdmi4.png", null, null, null)},

            	//	device source - hidden
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "USB"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_USB", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_usb.png", null, null, null)},

			// convergence
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "PTP"),
				new Tuple<string, string, string, string, string>("COM_SID_PTP", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_camera.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "DLNA"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_NETWORK", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_convergence_l_accessory.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "RVU"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_RVU", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_rvu.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "WIDI"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_SCREEN_MIRRORING", SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_screenmirroring.png", null, null, null)},

			// static apps
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "CONNECTION_GUIDE"),
				new Tuple<string, string, string, string, string>("COM_CONNECTION_GUIDE_ABBR_EDEN", SHARED_BASE_PATH + "Resource/source/accelerator/default/source_icon_connectionguide.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "CONNECTION_GUIDE_EN"),
				new Tuple<string, string, string, string, string>("TV_SID_EDENHOME_CONNECTION", SHARED_BASE_PATH + "Resource/source/accelerator/default/source_icon_connectionguide.png", null, null, "TV_SID_EDENHOME_GUIDE")},


			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "UNIVERSAL_REMOTE"),
				new Tuple<string, string, string, string, string>("COM_UNIVERSAL_REMOTE_SETUP", SHARED_BASE_PATH + "Resource/source/accelerator/default/source_icon_universalremote.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourcePreview, "UNIVERSAL_REMOTE_EN"),
				new Tuple<string, string, string, string, string>("TV_SID_EDENHOME_UNIVERSAL", SHARED_BASE_PATH + "Resource/source/accelerator/default/source_icon_universalremote.png", null, null, "TV_SID_EDENHOME_REMOTE")},

		    //  tv - hidden
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "TV"),
				new Tuple<string, string, string, string, string>(null, BASE_PATH+"Resource/livetv/launcher/lau1.jpg", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "TVPlus"),
				new Tuple<string, string, string, string, string>(null, BASE_PATH + "Resource/livetv/launcher/tv_plus_focused_org.png", null, null, null)},
            	// av - hidden
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "AV1"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_AV", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_av_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_av.png", null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "AV2"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_AV", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_av_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_av.png", null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "AV3"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_AV", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_av_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_av.png", null, null)},
            	// comp - hidden
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "COMP1"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_COMPONENT", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_component_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_component.png", null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "COMP2"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_COMPONENT", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_component_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_component.png", null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "COMP3"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_COMPONENT", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_component_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_component.png", null, null)},
            	// hdmi1
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "HDMI1"),
				new Tuple<string, string, string, string, string>("SID_UNKNOWN", BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi1_f.png", BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi1_n.png", null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "HDMI2"),
				new Tuple<string, string, string, string, string>("SID_UNKNOWN", BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi2_f.png", BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi2_n.png", null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "HDMI3"),
				new Tuple<string, string, string, string, string>("SID_UNKNOWN", BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi3_f.png", BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi3_n.png", null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "HDMI4"),
				new Tuple<string, string, string, string, string>("SID_UNKNOWN", BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi4_f.png", BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi4_n.png", null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "HDMI1" + NON_MBR_FLAG),
				new Tuple<string, string, string, string, string>("TV_SID_SOURCE_HDMI_1", BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi1_f.png", BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi1_n.png", null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "HDMI2" + NON_MBR_FLAG),
				new Tuple<string, string, string, string, string>("TV_SID_SOURCE_HDMI_2", BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi2_f.png", BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi2_n.png", null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "HDMI3" + NON_MBR_FLAG),
				new Tuple<string, string, string, string, string>("TV_SID_SOURCE_HDMI_3", BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi3_f.png", BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi3_n.png", null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "HDMI4" + NON_MBR_FLAG),
				new Tuple<string, string, string, string, string>("TV_SID_SOURCE_HDMI_4", BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi4_f.png", BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi4_n.png", null, null)},
            
            	//	device source - hidden
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "USB"),
               	//  title resource id, focused icon, unfocused icon
				new Tuple<string, string, string, string, string>("UID_SOURCE_USB", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_usb_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_usb.png", null, null)},

			// convergence
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "PTP"),
				new Tuple<string, string, string, string, string>("COM_SID_PTP", null, null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "DLNA"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_NETWORK", null, null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "RVU"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_RVU", null, null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncher, "WIDI"),
				new Tuple<string, string, string, string, string>("UID_SOURCE_SCREEN_MIRRORING", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_sm_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_sm.png", null, null)},

            /*
    		Source Launcher Preview : uhd bd
    		*/
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreviewLayer, "FUNCLAYER_UHDBD"),
				new Tuple<string, string, string, string, string>("COM_BDP_SID_UHD_BLURAY_MENU", null, null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreview, "FUNC_UHDBDPlayDisc"),
				new Tuple<string, string, string, string, string>("COM_BDP_SID_HOME_PLAY_DISC_TEXT_KR_MTK", BASE_PATH + "Resource/source/accelerator/bd/bd_functions_menu_play_disc.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreview, "FUNC_UHDBDDiscMenu"),
				new Tuple<string, string, string, string, string>("COM_STR_DISC_MENU", BASE_PATH + "Resource/source/accelerator/bd/bd_functions_menu_disc_menu.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreview, "FUNC_UHDBDTitleMenu"),
				new Tuple<string, string, string, string, string>("COM_SID_TITLE_MENU", BASE_PATH + "Resource/source/accelerator/bd/bd_functions_menu_title_menu.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreview, "FUNC_UHDBDTools"),
				new Tuple<string, string, string, string, string>("COM_SID_TOOLS", BASE_PATH + "Resource/source/accelerator/bd/bd_functions_menu_tools.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreview, "FUNC_UHDBDSettings"),
				new Tuple<string, string, string, string, string>("SID_SETTINGS", BASE_PATH + "Resource/source/accelerator/bd/bd_functions_menu_settings.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreview, "FUNC_UHDBDConnectedDevice"),
				new Tuple<string, string, string, string, string>("SID_SELECT_DEVICE", BASE_PATH + "Resource/source/accelerator/bd/bd_functions_menu_connected_device.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreview, "FUNC_UHDBDOpenCloseTray"),
				new Tuple<string, string, string, string, string>("COM_BDP_SID_OPEN_CLOSE_RAY", BASE_PATH + "Resource/source/accelerator/bd/bd_functions_menu_open_tray.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreview, "FUNC_UHDBDPower"),
				new Tuple<string, string, string, string, string>("COM_SID_POWER", BASE_PATH + "Resource/source/accelerator/bd/bd_functions_menu_power.png", null, null, null)},

			{new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreview, "FUNC_Record"),
				new Tuple<string, string, string, string, string>("UID_RECORD", BASE_PATH + "Resource/source/accelerator/function/bd_functions_menu_power.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreview, "FUNC_Source"),
				new Tuple<string, string, string, string, string>("TV_SID_ONSCREEN_REMOTE_HOME_THEATER_SOURCE", BASE_PATH + "Resource/source/accelerator/function/op_icon_hts_source_n.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreview, "FUNC_SoundMode"),
				new Tuple<string, string, string, string, string>("SID_SOUND_MODE", BASE_PATH + "Resource/source/accelerator/function/op_icon_sound_mode_n.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreview, "FUNC_DiskTray"),
				new Tuple<string, string, string, string, string>("COM_BDP_SID_OPEN_CLOSE_RAY", BASE_PATH + "Resource/source/accelerator/function/op_icon_disk_tray_n.png", null, null, null)},
			{new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreview, "FUNC_Tools"),
				new Tuple<string, string, string, string, string>("COM_SID_TOOLS", BASE_PATH + "Resource/source/accelerator/function/op_icon_tools_n.png", null, null, null)},
		};


		/// <summary>
		/// Text resource ids for the labels in the USB detail JSON; every DetailInfoItem value has
		/// an entry.
		/// </summary>
		private static readonly Dictionary<DetailInfoItem, string> usbDetailInfoResourceTable = new Dictionary<DetailInfoItem, string>
		{
			{DetailInfoItem.Title, "SID_INFORMATION"},
			{DetailInfoItem.DeviceType, "SID_DEVICE_TYPE"},
			{DetailInfoItem.Name, "SID_NAME"},
			{DetailInfoItem.PictureMode, "SID_PICTURE_MODE"},
			{DetailInfoItem.Space, "TV_SID_USED_SPACE"},
			{DetailInfoItem.OK, "COM_SID_OK"}
		};

		//--------------------------------------------------
		// Common API
		//--------------------------------------------------
		public static string MenuTitle(MenuItem type)
		{
			// Nothing here catches a lookup failure, so a MenuItem without an entry would throw to
			// the caller; every declared value has one.
			return ResourceHelper.Text(menuItemList[type]);
		}

		/// <summary>
		/// Builds the sources entry item. Because the return sits inside the try, any failure
		/// yields null rather than partial JSON.
		/// </summary>
		public static string SystemLayer(int highContrast)
		{
			try
			{
				// resourceTable keys are Tuple instances, which compare by value, so a new tuple
				// with the same component type and key (null here) finds the stored entry.
				var key = new Tuple<ComponentType, string>(ComponentType.System, null);

				var uiInfo = new JObject();
				uiInfo.Add("type", componentTypeList[ComponentType.System]);
				uiInfo.Add("title", ResourceHelper.Text(resourceTable[key].Item1));

				uiInfo.Add("focused_icon", resourceTable[key].Item2);
				// A non-zero highContrast, or FSSystemProperty.IsTheWall being true, swaps the
				// unfocused icon for white.png; otherwise Item3 of the System row is used.
				uiInfo.Add("unfocused_icon", (highContrast != 0 || FSSystemProperty.IsTheWall) ? BASE_PATH + "Resource/apps/sources/white.png" : resourceTable[key].Item3);

				var ext = new JObject();
				// composition_item is built as a raw JObject because UIJsonData has no such field.
				ext.Add("composition_item", true);

				uiInfo.Add("extension", ext);


				return uiInfo.ToString();
			}
			catch(KeyNotFoundException e)
			{
				FSLogger.Debug("KeyNotFoundException : " + e);
			}
			catch (Exception e)
			{
				FSLogger.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Header item for the preview list. When FSSystemProperty.IsTheWall is true, the title
		/// comes from a dedicated text id instead of the SourcePreviewLayer row.
		/// </summary>
		public static string SourcePreviewLayer()
		{
			var uiInfo = new UIJsonData(componentTypeList[ComponentType.SourcePreviewLayer]);
			try
			{
				if (FSSystemProperty.IsTheWall == true)
				{
					uiInfo.title = ResourceHelper.Text("TV_SID_EDEN_SOURCES_KR_SHORCUT");
				}
				else
				{
					var key = new Tuple<ComponentType, string>(ComponentType.SourcePreviewLayer, null);
					uiInfo.title = ResourceHelper.Text(resourceTable[key].Item1);
				}

				// Set after the title lookup, so if that lookup throws, the header is serialized
				// with item_separator false.
				uiInfo.item_separator = true;
			}
			catch(KeyNotFoundException e)
			{
				FSLogger.Exception(e);
			}
			catch(Exception e)
			{
				FSLogger.Exception(e);
			}

			return uiInfo.ToJson();
		}

		/// <summary>
		/// Builds one preview tile. The key uses previewData.source as given, so a NON_MBR source
		/// reads the rows with per-port titles. For example, "HDMI2" + NON_MBR_FLAG yields
		/// TV_SID_SOURCE_HDMI_2, while plain "HDMI2" yields SID_UNKNOWN.
		/// </summary>
		public static string SourcePreview(SourceCommonData previewData)
		{
			// Passing true creates the extension block that the last assignments in the try write
			// to.
			var uiInfo = new UIJsonData(componentTypeList[ComponentType.SourcePreview], true);

			try
			{
				var key = new Tuple<ComponentType, string>(ComponentType.SourcePreview, previewData.source);

				// When a caller value is non-null, ?? never evaluates the table lookup. An unknown
				// source therefore throws only at the first field the caller left null, and every
				// field after it, including the extension values, stays unset.
				uiInfo.title = previewData.title ?? ResourceHelper.Text(resourceTable[key].Item1);
				uiInfo.subtitle = previewData.subtitle;

				uiInfo.focused_icon = previewData.focused_icon ?? resourceTable[key].Item2;
				// No SourcePreview row carries an unfocused icon, so without a caller value this
				// stays null.
				uiInfo.unfocused_icon = previewData.unfocused_icon ?? resourceTable[key].Item3;
				uiInfo.focused_bg_icon = previewData.focused_bg_icon ?? sourcePreviewBG.Item1;
				uiInfo.unfocused_bg_icon = previewData.unfocused_bg_icon ?? sourcePreviewBG.Item2;

				// extension
				uiInfo.extension.icon_downscale = previewData.icon_downscale;
				uiInfo.extension.current_source = previewData.current_source;
				uiInfo.extension.power_state = previewData.power_state;
			}
			catch(KeyNotFoundException e)
			{
				FSLogger.Debug("KeyNotFoundException : " + e);
			}
			catch(Exception e)
			{
				FSLogger.Exception(e);
			}

		return uiInfo.ToJson();
		}

		/// <summary>
		/// Builds a plain preview item for a static app key, with no extension block. For an "en_"
		/// menu language it reads the key + "_EN" row and joins two localized ids with a newline.
		/// For example, "CONNECTION_GUIDE" becomes the text of TV_SID_EDENHOME_CONNECTION, a line
		/// break, then the text of TV_SID_EDENHOME_GUIDE.
		/// </summary>
		public static string SourcePreviewWithoutExtension(string key)
		{
			var uiInfo = new UIJsonData(componentTypeList[ComponentType.SourcePreview], false);

			try
			{
				string language;
				// The && keeps StartsWith from running when the config read fails; that case takes
				// the non-English branch.
				if(FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MenuLanguage, out language) && language.StartsWith("en_"))
				{
					Tuple<ComponentType, string> keyEN = new Tuple<ComponentType, string>(ComponentType.SourcePreview, key + "_EN");
					// Item5 is read here as a second text resource id. Only the
					// CONNECTION_GUIDE_EN and UNIVERSAL_REMOTE_EN rows fill it. Any other key
					// under an English language throws KeyNotFoundException and leaves title and
					// icon null.
					uiInfo.title =  
						ResourceHelper.Text(resourceTable[keyEN].Item1) + "\n" + 
						ResourceHelper.Text(resourceTable[keyEN].Item5);
					uiInfo.focused_icon = resourceTable[keyEN].Item2;
				}
				else
				{
					// keyEN here is the plain key; "UNIVERSAL_REMOTE", for instance, gives the
					// COM_UNIVERSAL_REMOTE_SETUP title.
					Tuple<ComponentType, string> keyEN = new Tuple<ComponentType, string>(ComponentType.SourcePreview, key);
					uiInfo.title =  
						ResourceHelper.Text(resourceTable[keyEN].Item1);
					uiInfo.focused_icon = resourceTable[keyEN].Item2;
				}
			}
			catch(KeyNotFoundException e)
			{
				FSLogger.Debug("KeyNotFoundException : " + e);
			}
			catch(Exception e)
			{
				FSLogger.Exception(e);
			}

		return uiInfo.ToJson();
		}

		/// <summary>
		/// Builds a launcher tile. The table key keeps any NON_MBR suffix, while the switch uses
		/// the name before it. So "HDMI3" + NON_MBR_FLAG takes the HDMI branch but reads the
		/// TV_SID_SOURCE_HDMI_3 row. The lookup uses the SourceLauncher rows whatever componentType
		/// is; componentType only affects the HDMI backgrounds and the final type.
		/// </summary>
		public static string SourceLauncher(SourceCommonData launcherData, ComponentType componentType=ComponentType.SourceLauncher)
		{
			// The type starts as the SourceLauncher string and is replaced at the end of the try;
			// if a lookup throws first, the tile keeps this type.
			var uiInfo = new UIJsonData(componentTypeList[ComponentType.SourceLauncher], false);

			try
			{
				var key = new Tuple<ComponentType, string>(ComponentType.SourceLauncher, launcherData.source);
				string orgSrcName = launcherData.source;
				// A null source throws here. The general catch logs it, and the method returns
				// JSON with only the starting type set.
				if( launcherData.source.Contains(NON_MBR_FLAG) )
				{
					// Keeps the text before the first occurrence of the flag, so "HDMI1_NON_MBR_"
					// becomes "HDMI1".
					orgSrcName = launcherData.source.Substring(0, launcherData.source.IndexOf(NON_MBR_FLAG));
					FSLogger.Debug("Input:"+launcherData.source+"   Org:"+orgSrcName);
				}

				switch(orgSrcName)
				{
				case "TV":
				case "TVPlus":
					// The TV rows hold a null title id, and ResourceHelper.Text returns null for
					// null, so these tiles carry only a focused image.
					uiInfo.title = ResourceHelper.Text(resourceTable[key].Item1);
					uiInfo.focused_icon = resourceTable[key].Item2;
					break;

				case "AV1":
				case "AV2":
				case "AV3":
				case "COMP1":
				case "COMP2":
				case "COMP3":
					// Caller values win for the title and both icons; the background pair is
					// fixed.
					uiInfo.title = launcherData.title ?? ResourceHelper.Text(resourceTable[key].Item1);
					uiInfo.focused_icon = launcherData.focused_icon ?? resourceTable[key].Item2;
					uiInfo.unfocused_icon = launcherData.unfocused_icon ?? resourceTable[key].Item3;
					uiInfo.focused_bg_icon = sourceLauncherBG.Item1;
					uiInfo.unfocused_bg_icon = sourceLauncherBG.Item2;
					break;

				case "HDMI1":
				case "HDMI2":
				case "HDMI3":
				case "HDMI4":
					uiInfo.title = launcherData.title ?? ResourceHelper.Text(resourceTable[key].Item1);
					// With no caller title, an HDMI tile takes the table's tile images and gets no
					// background. With a caller title, it drops the table images and gets the
					// launcher backgrounds, unless componentType is SourceLauncherIcon. Example:
					// title null gives focused_icon eden_launcher_tile_hdmi1_f.png and
					// focused_bg_icon null, which later selects the icon-only type.
					uiInfo.focused_icon = launcherData.focused_icon ?? (launcherData.title==null? resourceTable[key].Item2: null);
					uiInfo.unfocused_icon = launcherData.unfocused_icon ?? (launcherData.title==null? resourceTable[key].Item3: null);
					uiInfo.focused_bg_icon = launcherData.focused_bg_icon ?? ((componentType!=ComponentType.SourceLauncherIcon && launcherData.title!=null)? sourceLauncherBG.Item1: null);
					uiInfo.unfocused_bg_icon = launcherData.unfocused_bg_icon ?? ((componentType!=ComponentType.SourceLauncherIcon && launcherData.title!=null)? sourceLauncherBG.Item2: null);
					break;

				case "USB":
					uiInfo.title = launcherData.title ?? ResourceHelper.Text(resourceTable[key].Item1);
					// USB ignores caller icons and uses the table pair.
					uiInfo.focused_icon = resourceTable[key].Item2;
					uiInfo.unfocused_icon = resourceTable[key].Item3;
					uiInfo.focused_bg_icon = sourceLauncherBG.Item1;
					uiInfo.unfocused_bg_icon = sourceLauncherBG.Item2;
					break;

				case "PTP":
				case "DLNA":
				case "RVU":
				case "WIDI":
					uiInfo.title = launcherData.title ?? ResourceHelper.Text(resourceTable[key].Item1);
					// PTP, DLNA and RVU rows have no icons, so they fall back to
					// commonSourceLauncherIcons; WIDI has its own pair.
					uiInfo.focused_icon = resourceTable[key].Item2 ?? commonSourceLauncherIcons.Item1;
					uiInfo.unfocused_icon = resourceTable[key].Item3 ?? commonSourceLauncherIcons.Item2;
					uiInfo.focused_bg_icon = commonSourceLauncherIcons.Item3;
					uiInfo.unfocused_bg_icon = commonSourceLauncherIcons.Item4;
					break;
				}

				// These checks read the caller's title, not uiInfo.title. An HDMI tile with no
				// caller title still gets a localized table title, yet is typed icon-only. A
				// caller title with no focused icon gives the text type, whose string equals
				// SourceLauncher's. A source outside the switch with no caller title also becomes
				// icon-only, since no background was set.
				if(launcherData.title != null && uiInfo.focused_icon == null)
				{
					FSLogger.Debug("Text Only Launcher Source!!!");
					uiInfo.type = componentTypeList[ComponentType.SourceLauncherText];
				}
				else if(launcherData.title == null && uiInfo.focused_bg_icon == null)
				{
					FSLogger.Debug("Icon Only Launcher Source!!!");
					uiInfo.type = componentTypeList[ComponentType.SourceLauncherIcon];
				}
				else
				{
					// Only here does the componentType argument set the type. AV1 with no caller
					// title, for example, has backgrounds and lands here.
					uiInfo.type = componentTypeList[componentType];
				}
			}
			catch(KeyNotFoundException e)
			{
				FSLogger.Debug("KeyNotFoundException : " + e);
			}
			catch(Exception e)
			{
				FSLogger.Exception(e);
			}

		return uiInfo.ToJson();
		}

		/// <summary>
		/// Returns the unlocalized title resource id, or the caller's title, for a source. Unlike
		/// SourceLauncher, the key uses componentType, so passing SourcePreview reads the preview
		/// rows. Sources outside the switch, and failed lookups, give null.
		/// </summary>
		public static string SourceRawTitle(SourceCommonData commonData, ComponentType componentType=ComponentType.SourceLauncher)
		{
			string title = null;

			try
			{
				var key = new Tuple<ComponentType, string>(componentType, commonData.source);
				string orgSrcName = commonData.source;
				if( commonData.source.Contains(NON_MBR_FLAG) )
				{
					orgSrcName = commonData.source.Substring(0, commonData.source.IndexOf(NON_MBR_FLAG));
					FSLogger.Debug("Input:"+commonData.source+"   Org:"+orgSrcName);
				}

				switch(orgSrcName)
				{
				case "TV":
				case "TVPlus":
					// TV sources ignore any caller title. Their SourceLauncher rows hold null,
					// while their SourcePreview rows hold COM_SID_TV.
					title = resourceTable[key].Item1;
					break;

				case "AV1":
				case "AV2":
				case "AV3":
				case "COMP1":
				case "COMP2":
				case "COMP3":
				case "HDMI1":
				case "HDMI2":
				case "HDMI3":
				case "HDMI4":
				case "USB":
				case "PTP":
				case "DLNA":
				case "RVU":
				case "WIDI":
					// A caller title is returned as is without evaluating the table lookup, so an
					// unknown key fails only when title is null.
					title = commonData.title ?? resourceTable[key].Item1;
					break;
				}
			}
			catch(KeyNotFoundException e)
			{
				FSLogger.Debug("KeyNotFoundException : " + e);
			}
			catch(Exception e)
			{
				FSLogger.Exception(e);
			}

			return title;
		}


		/// <summary>
		/// Builds the tile shown while a tile is being moved. The extension block exists only for a
		/// hotplug or downscaled tile; there both extension icons are cleared, then hotplug adds a
		/// hint text, otherwise the downscale flag is set. With neither flag, extension is
		/// serialized as null.
		/// </summary>
		public static string SourceLauncherMovable(SourceCommonData previewData)
		{
			bool checkIconDownscale = previewData.from_hotplug || previewData.icon_downscale;
			
			var uiInfo = new UIJsonData(componentTypeList[ComponentType.SourceLauncherMovable], checkIconDownscale);

			try
			{
				// Reads the SourcePreview rows rather than the SourceLauncher ones, so the moving
				// tile shows the preview item's title and large icon for that source.
				var key = new Tuple<ComponentType, string>(ComponentType.SourcePreview, previewData.source);

				uiInfo.title = previewData.title ?? ResourceHelper.Text(resourceTable[key].Item1);
				uiInfo.subtitle = previewData.subtitle;

				uiInfo.focused_icon = previewData.focused_icon ?? resourceTable[key].Item2;
				uiInfo.unfocused_icon = previewData.unfocused_icon ?? resourceTable[key].Item3;
				uiInfo.focused_bg_icon = previewData.focused_bg_icon ?? sourcePreviewBG.Item1;
				uiInfo.unfocused_bg_icon = previewData.unfocused_bg_icon ?? sourcePreviewBG.Item2;

				// extension
				if(checkIconDownscale == true)
				{
					// Must stay inside this check, because extension is null when
					// checkIconDownscale is false.
					uiInfo.extension.check_icon = null;
					uiInfo.extension.power_off_icon = null;
				}


				// from_hotplug wins when both flags are set, so a hotplug tile never reports
				// icon_downscale true.
				if(previewData.from_hotplug == true)
				{
					uiInfo.extension.text = ResourceHelper.Text("TV_SID_MOVE_TILE_LOCATION_PRESS_SELECT_BUTTON");
				}
				else if(previewData.icon_downscale == true)
				{
					uiInfo.extension.icon_downscale = true;
				}
			}
			catch(KeyNotFoundException e)
			{
				FSLogger.Debug("KeyNotFoundException : " + e);
			}
			catch(Exception e)
			{
				FSLogger.Exception(e);
			}

		return uiInfo.ToJson();
		}

		/// <summary>
		/// Header for a launcher's function list; key "FUNCLAYER_UHDBD" gives the localized
		/// COM_BDP_SID_UHD_BLURAY_MENU title. Any other key throws inside the try, leaving the
		/// title null and item_separator false.
		/// </summary>
		public static string SourceLauncherPreviewLayer(string key)
		{
			var uiInfo = new UIJsonData(componentTypeList[ComponentType.SourceLauncherPreviewLayer], false);
		
			try
			{
				var layerKey = new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreviewLayer, key);
				uiInfo.title = ResourceHelper.Text(resourceTable[layerKey].Item1);
				uiInfo.item_separator = true;
			}
			catch(KeyNotFoundException e)
			{
				FSLogger.Debug("KeyNotFoundException : " + e);
			}
			catch(Exception e)
			{
				FSLogger.Exception(e);
			}
		
		return uiInfo.ToJson();
		}

		/// <summary>
		/// One function item, keyed like "FUNC_UHDBDPower" or "FUNC_Tools". It uses the preview
		/// background pair and has no unfocused icon.
		/// </summary>
		public static string SourceLauncherPreview(string key)
		{
			var uiInfo = new UIJsonData(componentTypeList[ComponentType.SourceLauncherPreview], false);

			try
			{
				var previewKey = new Tuple<ComponentType, string>(ComponentType.SourceLauncherPreview, key);
				uiInfo.title = ResourceHelper.Text(resourceTable[previewKey].Item1);
				uiInfo.focused_icon = resourceTable[previewKey].Item2;

				uiInfo.focused_bg_icon = sourcePreviewBG.Item1;
				uiInfo.unfocused_bg_icon = sourcePreviewBG.Item2;
			}
			catch(KeyNotFoundException e)
			{
				FSLogger.Debug("KeyNotFoundException : " + e);
			}
			catch(Exception e)
			{
				FSLogger.Exception(e);
			}

		return uiInfo.ToJson();
		}
		/// <summary>
		/// Returns a localized copy of a table row: only Item1 goes through ResourceHelper.Text,
		/// and the rest are copied as stored. A missing key throws KeyNotFoundException to the
		/// caller, because the indexer throws before the null check and nothing catches it; the
		/// null branch covers only a row stored as null.
		/// </summary>
		public static void GetResourceInfo(ComponentType type, string key, out Tuple<string, string, string, string, string> info)
		{
			Tuple<ComponentType, string> componentKey = new Tuple<ComponentType, string>(type, key);
			Tuple<string, string, string, string, string> orgInfo = resourceTable[componentKey];
			if(orgInfo != null)
			{
				info = new Tuple<string, string, string, string, string>(
					ResourceHelper.Text(orgInfo.Item1),
					orgInfo.Item2,
					orgInfo.Item3,
					orgInfo.Item4,
					orgInfo.Item5);
			}
			else
			{
				info = null;
			}
		}
		/// <summary>
		/// Produces the same tuple as GetResourceInfo. Each conditional returns the stored value
		/// whether or not it is null, so paths come out exactly as the table holds them.
		/// </summary>
		public static void GetResourceInfoWithFullPath(ComponentType type, string key, out Tuple<string, string, string, string, string> info)
		{
			Tuple<ComponentType, string> componentKey = new Tuple<ComponentType, string>(type, key);
			Tuple<string, string, string, string, string> orgInfo = resourceTable[componentKey];
			if(orgInfo != null)
			{
				info = new Tuple<string, string, string, string, string>(
					ResourceHelper.Text(orgInfo.Item1),
					(orgInfo.Item2!=null)? orgInfo.Item2: null,
					(orgInfo.Item3!=null)? orgInfo.Item3: null,
					(orgInfo.Item4!=null)? orgInfo.Item4: null,
					(orgInfo.Item5!=null)? orgInfo.Item5: null
					);
			}
			else
			{
				info = null;
			}
		}
		public static string SharedBasePath()
		{
			return "";
		}

		public static string BasePath()
		{
			FSLogger.Debug(BASE_PATH);
			return "";
		}

		//--------------------------------------------------
		// Specific API
		//--------------------------------------------------
		public static string UsbDetailInfoResource(UsbDetailInfo detailInfo)
		{
			// The USB icon comes from the SourcePreview row, the same image the USB preview tile
			// shows.
			var sourceKey = new Tuple<ComponentType, string>(ComponentType.SourcePreview, "USB");

			// Nothing in this method catches exceptions, so a failed lookup propagates to the
			// caller.
			JObject usbInfo = new JObject();
			usbInfo.Add("title", ResourceHelper.Text(usbDetailInfoResourceTable[DetailInfoItem.Title]));
			usbInfo.Add("ok", ResourceHelper.Text(usbDetailInfoResourceTable[DetailInfoItem.OK]));
			usbInfo.Add("device_type", new JObject{
					{"label", ResourceHelper.Text(usbDetailInfoResourceTable[DetailInfoItem.DeviceType])},
					{"value", detailInfo.DeviceType}
                });
	        usbInfo.Add("name", new JObject{
					{"label", ResourceHelper.Text(usbDetailInfoResourceTable[DetailInfoItem.Name])},
					{"value", detailInfo.Name}
                });
	        usbInfo.Add("picture_mode", new JObject{
					{"label", ResourceHelper.Text(usbDetailInfoResourceTable[DetailInfoItem.PictureMode])},
					{"value", detailInfo.PictureMode}
                });
	        // Both sizes are the caller's strings, passed through with no unit or arithmetic
	        // applied.
	        usbInfo.Add("space", new JObject{
					{"label", ResourceHelper.Text(usbDetailInfoResourceTable[DetailInfoItem.Space])},
					{"total_size", detailInfo.TotalSize},
					{"used_size", detailInfo.UsedSize}
                });
	        usbInfo.Add("icons", new JObject{
					{"usb_icon", resourceTable[sourceKey].Item2},
					{"bg_icon", sourcePreviewBG.Item2}
                });

			return usbInfo.ToString();
		}

		public enum DetailInfoItem
		{
			Title,
			DeviceType,
			Name,
			PictureMode,
			Space,
			OK
		}

		public enum CommonTextType
		{
			Information,
			Ok,
			UpdateingTryAgain
		}
		/// <summary>
		/// Maps each CommonTextType to localized text. The default branch is reached only by an
		/// integer cast outside the enum, and it returns a readable marker instead of throwing.
		/// </summary>
		public static string CommonText(CommonTextType type)
		{
			switch(type)
			{
				case CommonTextType.Information:
					return ResourceHelper.Text("TV_SID_EDEN_INFORMATION");

				case CommonTextType.Ok:
					return ResourceHelper.Text("COM_SID_OK");

				case CommonTextType.UpdateingTryAgain:
					return ResourceHelper.Text("COM_TV_SID_SMART_HUB_UPDATED_TRY_AGAIN_LATER_KR_SMARTHUB");

				default:
					return "Wrong Type:" + type.ToString();
			}
		}
	}
}
