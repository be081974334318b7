/*
 * Reads integer system settings for adapter int keys through a table that maps each key to a
 * SystemSettingsKey. Only CountrySetting is mapped, to the locale country.
 */
using Tizen.TV.System.Information;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Common.Wrapper.Config
{
    public sealed class SettingConfig
    {
        private Dictionary<ConfigAdapter.EIntKey, SystemSettingsKey> settingIntKey = null;

        public SettingConfig()
        {
            InitializeIntKey();
        }

        public bool GetConfigInt(ConfigAdapter.EIntKey key, out int value)
        {
            // Set to 0 before any check, so an unmapped key returns false with 0.
            value = 0;

            if (!settingIntKey.ContainsKey(key))
            {
                Logger.Debug("Can't find the settingIntKey: " + key.ToString());
                return false;
            }

            int ret = Tizen.TV.System.Information.SystemSettings.GetValueInt(settingIntKey[key], out value);

            // A nonzero return code from GetValueInt counts as failure, and value is left as the
            // call set it.
            if (ret != 0)
            {
                Logger.Debug("Settings.GetValueInt is failed: " + ret.ToString());
                return false;
            }

            Logger.Debug("GetConfigInt key: " + settingIntKey[key].ToString() + " / value: " + value.ToString());
            return true;
        }

        private void InitializeIntKey()
        {
            // The guard makes a repeated call a no-op, so the table built by the constructor is
            // kept.
            if (settingIntKey != null)
            {
                return;
            }

            settingIntKey = new Dictionary<ConfigAdapter.EIntKey, SystemSettingsKey>();
            settingIntKey.Add(ConfigAdapter.EIntKey.CountrySetting, SystemSettingsKey.LocaleCountry);
        }
    };
}
