/*
 * Reads platform facts from the config adapter and the filesystem: whether the platform type is
 * Tizen Lite, whether the SDK emulator flag is 1, and whether the device runs in develop mode.
 * Only IsDevelopMode caches its config value; the other two properties query the config on every
 * access.
 */
using System;
using System.IO;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public static class SystemProperty
    {
        /// <summary>
        /// Cached emulator flag for IsDevelopMode; -1 means not read yet, so a read that leaves the
        /// value at -1 is repeated on the next access.
        /// </summary>
        private static int sdkEmulator = -1;

        public static bool IsTizenLite
        {
            get
            {
                int platformSmartType;
                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.PlatformSmartType, out platformSmartType);

                // The raw integer is cast to the enum without a range check; any value other than
                // TIZENLITE_TYPE gives false.
                SystemInfoPlatformTypeE platformType = (SystemInfoPlatformTypeE)platformSmartType;
                Logger.Debug(string.Format("PlatformSmartType: ({0}) {1}", platformSmartType, platformType.ToString()));

                return (platformType == SystemInfoPlatformTypeE.TIZENLITE_TYPE);
            }
        }

        public static bool IsSdkEmulator
        {
            get
            {
                // This local shadows the static cache, so this property always queries the config
                // and never fills the cache.
                int sdkEmulator;
                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SdkEmulator, out sdkEmulator);

                Logger.Debug(string.Format("sdkEmulator: {0}", sdkEmulator));

                return (sdkEmulator == 1) ? true : false;
            }
        }

        public static bool IsDevelopMode
        {
            get
            {
                if (sdkEmulator == -1)
                {
                    ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SdkEmulator, out sdkEmulator);
                    if (sdkEmulator == 1)
                        return false;
                }
                else
                {
                    if (sdkEmulator == 1)
                        return false;
                }

                // Outside the emulator, develop mode means /etc/release is absent: an existing
                // file returns false and a missing one returns true.
                try
                {
                    FileInfo isRelease = new FileInfo("/etc/release");
                    Logger.Debug(string.Format("Release Mode?: {0}", isRelease.Exists));
                    return !isRelease.Exists;
                }
                catch (Exception e)
                {
                    // A failed file check falls through to the default of true.
                    Logger.Info(string.Format("Exception: {0}", e.Message));
                }

                // default
                return true;
            }
        }
    }
}
