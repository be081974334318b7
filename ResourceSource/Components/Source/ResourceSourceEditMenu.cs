/*
 * Builds the JSON for the source edit popup and supplies the icon sets for the device types a
 * source can be assigned. EditMenu combines the current source's values from the caller's payload,
 * localized fixed labels, and a list of the five selectable device types. Each list entry pairs an
 * EditMenuItem name with its title from editMenuResource and its preview icon from
 * editMenuResourceTable. Both tables are keyed by enum names as strings, so each EditMenuItem
 * other than None needs an entry under its name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Tizen.TV.Service.CoBA.Common;


namespace Tizen.Tv.App.CoBA.Components.Source
{
	public static partial class ResourceSource
	{
		/// <summary>
		/// Serialized by JsonConvert into the deviceDataList items, so its field names become the
		/// JSON keys.
		/// </summary>
		private class DeviceData
		{
			public string enumType;
	        public string name;
	        public string iconPath;

	        public DeviceData(string enumType, string name, string iconPath)
	        {
	        	this.enumType = enumType; this.name = name; this.iconPath = iconPath;
	        }
		}

		/// <summary>
		/// Holds the popup's fixed label ids and, under EditMenuItem names, the device type title
		/// ids.
		/// </summary>
		private static readonly Dictionary<string, string> editMenuResource = new Dictionary<string, string>
		{
			{"popupTitle", "TV_SID_EDIT_DEVICE_TYPE"},
			{"deviceIcon", "TV_SID_DEVICE_ICON"},
			{"editName", "COM_SID_EDIT_NAME"},
			{"ok", "COM_SID_OK"},
			{"mixItems", "COM_TV_SID_MIX_ITEMS"},

			{EditMenuItem.CABLE_BOX.ToString(), "TV_SID_SOURCE_CABLE_BOX"},
			{EditMenuItem.GAME_CONSOLE.ToString(), "TV_SID_GAME_CONSOLE"},
			{EditMenuItem.PC.ToString(), "COM_SID_PC"},
			{EditMenuItem.DISC_PLAYER.ToString(), "COM_TV_BLU_RAY_PLAYER"},
			{EditMenuItem.HOME_THEATER.ToString(), "TV_SID_HOME_THEATER_SYSTEM"}
		};

		/// <summary>
		/// Per device type, in order: preview icon, focused launcher icon, unfocused launcher icon.
		/// </summary>
		private static readonly Dictionary<string, Tuple<string, string, string>> editMenuResourceTable = new Dictionary<string, Tuple<string, string, string>>
		{
			{EditMenuItem.CABLE_BOX.ToString(), new Tuple<string, string, string>(SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_stbitpu.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_stbip_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_stbip.png")},
			{EditMenuItem.GAME_CONSOLE.ToString(), new Tuple<string, string, string>(SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_gamepad.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_gameconsole_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_gameconsole.png")},
			{EditMenuItem.PC.ToString(), new Tuple<string, string, string>(SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_pc.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_pc_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_pc.png")},
			{EditMenuItem.DISC_PLAYER.ToString(), new Tuple<string, string, string>(SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_discplayer.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_bdp_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_bdp.png")},
			{EditMenuItem.HOME_THEATER.ToString(), new Tuple<string, string, string>(SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_tvhometheater.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts.png")}
		};

		public enum EditMenuItem
		{
			/// <summary>
			/// None is -1, so the real types start at 0. It has no table entry and is handled
			/// separately in GetEditMenuResource.
			/// </summary>
			None = -1,
			CABLE_BOX,
			GAME_CONSOLE,
			PC,
			DISC_PLAYER,
			HOME_THEATER
		}

		/// <summary>
		/// payload must hold sourceId, sourceNumber, mbrIndex, deviceType, sourceName,
		/// sourceTypeName and sourceIcon. A missing key is caught and logged, and the method
		/// returns an empty string instead of JSON.
		/// </summary>
		public static string EditMenu(Dictionary<string, string> payload)
		{
			try
			{
				JObject jData = new JObject();

				// add editSourceInfo
	            JObject editSourceInfoData = new JObject();
	            editSourceInfoData.Add("sourceId", payload["sourceId"]);
	            editSourceInfoData.Add("sourceNumber", payload["sourceNumber"]);
	            editSourceInfoData.Add("mbrIndex", payload["mbrIndex"]);
	            // A deviceType of "none" is sent as an empty string; any other value is copied as
	            // is.
	            editSourceInfoData.Add("deviceType", (payload["deviceType"]=="none")?"":payload["deviceType"]);
	            editSourceInfoData.Add("sourceName", payload["sourceName"]);
	            JObject sourceDataItem = new JObject();
	            // The current source entry carries an empty enumType, unlike the list items below.
	            sourceDataItem.Add("enumType", "");
	            sourceDataItem.Add("name", payload["sourceTypeName"]);
	            sourceDataItem.Add("iconPath", payload["sourceIcon"]);
	            editSourceInfoData.Add("sourceData", sourceDataItem);
	            jData.Add("editSourceInfo", editSourceInfoData);

				// add fixedInfo
				var tempData = new JObject();
	            tempData.Add("popupTitle", ResourceHelper.Text(editMenuResource["popupTitle"]));
	            tempData.Add("deviceIcon", ResourceHelper.Text(editMenuResource["deviceIcon"]));
	            tempData.Add("editName", ResourceHelper.Text(editMenuResource["editName"]));
	            tempData.Add("ok", ResourceHelper.Text(editMenuResource["ok"]));
				tempData.Add("bgImage", sourcePreviewBG.Item2);
	            tempData.Add("mixItems", ResourceHelper.Text(editMenuResource["mixItems"]));
	            jData.Add("fixedInfo", tempData);

	            // add deviceDataList
				List<DeviceData> dList = new List<DeviceData>();
	            dList.Add(new DeviceData(EditMenuItem.CABLE_BOX.ToString(), ResourceHelper.Text(editMenuResource[EditMenuItem.CABLE_BOX.ToString()]), editMenuResourceTable[EditMenuItem.CABLE_BOX.ToString()].Item1));
	            dList.Add(new DeviceData(EditMenuItem.GAME_CONSOLE.ToString(), ResourceHelper.Text(editMenuResource[EditMenuItem.GAME_CONSOLE.ToString()]), editMenuResourceTable[EditMenuItem.GAME_CONSOLE.ToString()].Item1));
	            dList.Add(new DeviceData(EditMenuItem.PC.ToString(), ResourceHelper.Text(editMenuResource[EditMenuItem.PC.ToString()]), editMenuResourceTable[EditMenuItem.PC.ToString()].Item1));
	            dList.Add(new DeviceData(EditMenuItem.DISC_PLAYER.ToString(), ResourceHelper.Text(editMenuResource[EditMenuItem.DISC_PLAYER.ToString()]), editMenuResourceTable[EditMenuItem.DISC_PLAYER.ToString()].Item1));
	            dList.Add(new DeviceData(EditMenuItem.HOME_THEATER.ToString(), ResourceHelper.Text(editMenuResource[EditMenuItem.HOME_THEATER.ToString()]), editMenuResourceTable[EditMenuItem.HOME_THEATER.ToString()].Item1));

				// The list is serialized separately and added as a string value. deviceDataList
				// therefore holds JSON text that the reader must parse again, not a nested array.
				string dListStr = JsonConvert.SerializeObject(dList);
	            jData.Add("deviceDataList", dListStr);


	            return jData.ToString();
			}
			catch(KeyNotFoundException e)
			{
				FSLogger.Debug("KeyNotFoundException : " + e);
			}
			catch(Exception e)
			{
				FSLogger.Exception(e);
			}

			return "";
		}

		/// <summary>
		/// None yields no preview icon plus the common HDMI launcher icons. Other values return the
		/// stored tuple, and a value with no entry yields null.
		/// </summary>
		public static void GetEditMenuResource(EditMenuItem itemType, out Tuple<string, string, string> info)
		{
			try
			{
				if(itemType == EditMenuItem.None)
				{
					info = new Tuple<string, string, string>(null, commonSourceLauncherIcons.Item1, commonSourceLauncherIcons.Item2);
				}
				else
				{
					info = editMenuResourceTable[itemType.ToString()];
				}
			}
			catch(KeyNotFoundException e)
			{
				FSLogger.Debug("KeyNotFoundException : " + e);
				info = null;
			}
			catch(Exception e)
			{
				FSLogger.Exception(e);
				info = null;
			}
		}

		/// <summary>
		/// Nothing here catches a failed lookup: None, or any value without an entry, throws
		/// KeyNotFoundException to the caller.
		/// </summary>
		public static string EditMenuItemTitle(EditMenuItem itemType)
		{
			return ResourceHelper.Text(editMenuResource[itemType.ToString()]);
		}
	}
}
