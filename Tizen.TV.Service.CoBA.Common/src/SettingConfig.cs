/*
 * Reads integer system settings for IntKey values in FSConfigAdapter's SystemSetting range. A
 * table built once in the constructor maps each supported IntKey to a SystemSettingsKey, and
 * GetConfigInt looks the key up and asks SystemSettings for the value.
 */
using System.Collections.Generic;
using Tizen.TV.System.Information;
using static Tizen.TV.Service.CoBA.Common.FSConfigAdapter;

namespace Tizen.TV.Service.CoBA.Common
{
    internal sealed class SettingConfig
    {
        private Dictionary<IntKey, SystemSettingsKey> settingIntKey = null;

        public SettingConfig()
        {
            InitializeIntKey();
        }

        public bool GetConfigInt(IntKey key, out int value)
        {
            value = 0;

            if (settingIntKey.ContainsKey(key) == false)
            {
                FSLogger.Debug(string.Format("Can't find the settingIntKey: {0}", key));
                return false;
            }

            var result = SystemSettings.GetValueInt(settingIntKey[key], out value);
            // Any nonzero result counts as failure, so the caller gets false.
            if (result != 0)
            {
                FSLogger.Debug(string.Format("Settings.GetValueInt is failed: {0}", result));
                return false;
            }

            FSLogger.Debug(string.Format("GetConfigInt key: {0} / value: {1}", settingIntKey[key], value));
            return true;
        }

        private void InitializeIntKey()
        {
            if (settingIntKey != null)
                return;

            settingIntKey = new Dictionary<IntKey, SystemSettingsKey>();

            // The SystemSetting range is only 4002 (above 4001, below 4003), so CountrySetting is
            // the one key the adapter ever routes here.
            settingIntKey.Add(IntKey.CountrySetting, SystemSettingsKey.LocaleCountry);
        }
    }
}
