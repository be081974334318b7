/*
 * Reads configuration integers through the ConfigAdapter singleton: IsRunning checks the
 * VOD-running flag, and ShowPopup calls it first, then reads and logs the country setting only
 * when that flag is set.
 */
#define FS_DEBUG
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.TV.System;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
	public sealed class Valsalin
	{
		public static bool IsRunning()
		{
			int msgValue;
			ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.ValsalinVodRunning, out msgValue);

			// Any nonzero value counts as running, not only 1.
			return (msgValue != 0);
		}

		public static bool ShowPopup()
		{
			if (IsRunning() == false)
			{
				return false;
			}

			int country;
			ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.CountrySetting, out country);
			// The stored integer is cast straight to the enum, so an unknown value still passes
			// through and is logged.
			SystemInfoCountryE systemInfoCountry = (SystemInfoCountryE)country;
			Logger.Debug($"KEY_COUNTRY_SETTING: {country} /systemInfoCountry: {systemInfoCountry}");

			if (systemInfoCountry != SystemInfoCountryE.NetherlandsDutch)
			{
				return false;
			}
			return false;
		}
	}
}
