/*
 * Exposes platform and device facts, read on first use from FSConfigAdapter keys or from whether
 * marker files exist. Each value is cached in a static field, so later reads skip the lookup. A
 * null field, or -1 for IsDevelopMode, means the value has not been read yet. Where a getter
 * catches an exception, it returns a fixed fallback without caching it, so the lookup runs again
 * on the next access. IsTizenLite and IsSdkEmulator have no catch and let exceptions reach the
 * caller uncached.
 */
using Tizen.TV.System.Config;
using System;
using static Tizen.TV.Service.CoBA.Common.FSConfigAdapter;

namespace Tizen.TV.Service.CoBA.Common
{
    public static class FSSystemProperty
    {
        private static bool? isTizenLite = null;
        public static bool IsTizenLite
        {
            get
            {
                if (!isTizenLite.HasValue)
                {
                    int ret;

                    FSConfigAdapter.GetInstance().GetConfigInt(
                        FSConfigAdapter.IntKey.PlatformSmartType, out ret);

                    // The config integer is cast onto SystemInfoPlatformTypeE, and only
                    // TIZENLITE_TYPE yields true.
                    SystemInfoPlatformTypeE type = (SystemInfoPlatformTypeE)ret;

                    FSLogger.Debug($"PlatformSmartType: ({(int)type}) {type}");
                    isTizenLite = (type == SystemInfoPlatformTypeE.TIZENLITE_TYPE);
                }
                return isTizenLite.Value;
            }
        }

        private static bool? isSdkEmulator = null;
        public static bool IsSdkEmulator
        {
            get
            {
                if (!isSdkEmulator.HasValue)
                {
                    int ret;
                    FSConfigAdapter.GetInstance().GetConfigInt(
                        FSConfigAdapter.IntKey.SdkEmulator, out ret);

                    FSLogger.Debug($"sdkEmulator: {ret}");
                    // Only the value 1 means emulator; any other number caches false.
                    isSdkEmulator = (ret == 1);
                }
                return isSdkEmulator.Value;
            }
        }

        /// <summary>
        /// Tri-state cache for IsDevelopMode: -1 means not yet computed, 0 means false and 1 means
        /// true.
        /// </summary>
        private static int isDevelopMode = -1;
        /// <summary>
        /// Filled as a side effect of the IsDevelopMode lookup, and kept apart from the
        /// isSdkEmulator cache.
        /// </summary>
        private static int sdkEmulator = -1;
        public static bool IsDevelopMode
        {
            get
            {
                // bigdata config is ignored
                if (isDevelopMode == -1)
                {
                    FSConfigAdapter.GetInstance().GetConfigInt(
                        FSConfigAdapter.IntKey.SdkEmulator, out sdkEmulator);
                    // An emulator is never treated as develop mode, whatever the file system
                    // holds.
                    if (sdkEmulator == 1)
                    {
                        isDevelopMode = 0;
                        return false;
                    }

                    try
                    {
                        // Whether /etc/release exists decides the result: present gives 0 and
                        // false, absent gives 1 and true.
                        var file = new global::System.IO.FileInfo("/etc/release");
                        isDevelopMode = file.Exists ? 0 : 1;
                        return !file.Exists;
                    }
                    catch (Exception e)
                    {
                        FSLogger.Info($"Exception: {e.Message}");
                    }
                    {
                        // Reached only when the file check throws, since the try returns on every
                        // other path; a failed check caches develop mode as true.
                        isDevelopMode = 1;
                        return true;
                    }
                }
                return isDevelopMode == 1 ? true : false;
            }
        }

        private static bool? isTheWall = null;
        public static bool IsTheWall
        {
            get
            {
                try
                {
                    if (!isTheWall.HasValue)
                    {
                        FSConfigAdapter.GetInstance().GetConfigBool(
                            FSConfigAdapter.BoolKey.TheWallSupport, out bool ret);
                        FSLogger.Debug($"TheWall?: {ret}");
                        isTheWall = ret;
                    }
                    return isTheWall.Value;
                }
                catch (Exception e)
                {
                    FSLogger.Info($"Exception: {e.Message}");
                    return false;
                }
            }
        }

        private static bool? isPerfMode = null;
        public static bool IsPerfMode
        {
            get
            {
                try
                {
                    if (isPerfMode == null)
                    {
                        // Only whether /etc/perf exists matters; its content is not read.
                        isPerfMode = global::System.IO.File.Exists("/etc/perf");
                    }
                    return isPerfMode.Value;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        private static float? tizenVersion = null;
        public static float TizenVersion
        {
            get
            {
                try
                {
                    if (!tizenVersion.HasValue)
                    {
                        FSConfigAdapter.GetInstance().GetConfigStr(
                            FSConfigAdapter.StrKey.TizenVersion, out string versionString);
                        FSLogger.Debug($"versionString: {versionString}");
                        // Cloning gives a writable copy, so the thread's current culture stays
                        // unchanged. NumberStyles.Any includes the currency style, under which the
                        // currency decimal separator is accepted. As a result "6.5" parses as 6.5
                        // even in a culture that writes decimals with a comma.
                        var cloned_ci = (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.CurrentCulture.Clone();
                        cloned_ci.NumberFormat.CurrencyDecimalSeparator = ".";
                        tizenVersion = float.Parse(versionString,
                            global::System.Globalization.NumberStyles.Any,
                            cloned_ci);
                        FSLogger.Debug($"tizenVersion: {tizenVersion}");
                    }
                    return tizenVersion.Value;
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    // A missing or unparsable version string falls back to 4.0, and that fallback
                    // is not cached.
                    return 4.0f;
                }
            }
        }

        private static string tizenYear = null;
        public static string TizenYear
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(tizenYear))
                    {
                        FSConfigAdapter.GetInstance().GetConfigInt(
                            FSConfigAdapter.IntKey.TizenYear, out int year);
                        FSLogger.Debug($"systemInfoKeyTvYear:{year}");
                        // The cached year is the decimal text of the config integer; on failure
                        // the catch returns "18" without caching it.
                        tizenYear = year.ToString();
                    }
                    return tizenYear;
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                    return "18";
                }
            }
        }

        private static int? numberOfTuner = null;
        public static int NumberOfTuner
        {
            get
            {
                try
                {
                    if (!numberOfTuner.HasValue)
                    {
                        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NumberOfTuner, out int num);
                        // The tuner count is cached as reported; the catch returns 0 without
                        // caching.
                        numberOfTuner = num;

                        FSLogger.Debug($"numberOfTuner: {numberOfTuner}");
                    }
                    return numberOfTuner.Value;
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    return 0;
                }
            }
        }

        private static bool? is8Kmodel = null;
        public static bool Is8KModel
        {
            get
            {
                try
                {
                    if (is8Kmodel == null)
                    {
                        // The existence of this device-tree node alone marks an 8K model; the file
                        // is not read.
                        is8Kmodel = global::System.IO.File.Exists("/proc/device-tree/model8k");
                    }
                    return is8Kmodel.Value;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
