/*
 * Maps each MBR activity mode to its icon set: a preview icon plus focused and unfocused launcher
 * icons, all under BASE_PATH. The table is keyed by the enum name as a string.
 * GetActivityModeResource returns the stored tuple for a mode, or null when no entry matches.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.Common;


namespace Tizen.Tv.App.CoBA.Components.Source
{
	public static partial class ResourceSource
	{
		public enum MbrActivityMode
		{
			STB,
			BD,
			HTSOut,
			HTSIn,
			STBHTS,
			BDHTS,
			OTT,
			OTTHTS
		}

		/// <summary>
		/// Tuple order matches editMenuResourceTable: preview icon, focused launcher icon,
		/// unfocused launcher icon. STB and BD share a preview icon, and HTSOut, HTSIn, STBHTS,
		/// BDHTS, OTT and OTTHTS share one full set.
		/// </summary>
		private static readonly Dictionary<string, Tuple<string, string, string>> activityModeResourceTable = new Dictionary<string, Tuple<string, string, string>>
		{
			{MbrActivityMode.STB.ToString(), new Tuple<string, string, string>(SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_stbitpu.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_stbip_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_stbip.png")},
			{MbrActivityMode.BD.ToString(), new Tuple<string, string, string>(SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_stbitpu.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_bdp_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_bdp.png")},
			{MbrActivityMode.HTSOut.ToString(), new Tuple<string, string, string>(SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_tvhometheater.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts.png")},
			{MbrActivityMode.HTSIn.ToString(), new Tuple<string, string, string>(SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_tvhometheater.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts.png")},
			{MbrActivityMode.STBHTS.ToString(), new Tuple<string, string, string>(SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_tvhometheater.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts.png")},
			{MbrActivityMode.BDHTS.ToString(), new Tuple<string, string, string>(SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_tvhometheater.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts.png")},
			{MbrActivityMode.OTT.ToString(), new Tuple<string, string, string>(SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_tvhometheater.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts.png")},
			{MbrActivityMode.OTTHTS.ToString(), new Tuple<string, string, string>(SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_tvhometheater.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts_f.png", BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts.png")}
		};

		/// <summary>
		/// Returns the tuple stored in the table; Tuple is immutable, so callers cannot alter the
		/// table through it. An integer cast outside the enum turns into a numeric string with no
		/// entry, and yields null after a debug log.
		/// </summary>
		public static void GetActivityModeResource(MbrActivityMode modeType, out Tuple<string, string, string> info)
		{
			try
			{
				info = activityModeResourceTable[modeType.ToString()];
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

	}
}
