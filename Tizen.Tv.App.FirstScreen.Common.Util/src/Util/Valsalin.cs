/*
 * Reads a config flag to see whether Valsalin VOD is running; if so, it asks the CA layer to
 * release and hides the window through BPI. IsRunning prefers the integer key and falls back to
 * the boolean key. ShowPopup gates ValsalinAskRelease on it.
 */
#pragma warning disable 1591

using Tizen.TV.Security.CA;
using Tizen.TV.System.Config;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public sealed class Valsalin
    {
        public static bool IsRunning()
        {
            int valsalinStatus;
            // The int key wins whenever it can be read, and the bool key is not consulted then;
            // any non-zero value means running.
            if (ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.ValsalinVodRunning, out valsalinStatus))
            {
                Logger.Info($"Valsalin IntKey {valsalinStatus != 0 }");
                return valsalinStatus != 0;
            }

            bool isValsalin;
            if (ConfigAdapter.GetInstance().GetConfigBool(ConfigAdapter.EBoolKey.ValsalinVodRunning, out isValsalin))
            {
                Logger.Info($"Valsalin BoolKey {isValsalin }");
                return isValsalin;
            }

            // When neither key can be read, Valsalin is treated as not running.
            Logger.Info("No Valsalin Key");

            return false;
        }

        /// <summary>
        /// True means the release was sent or an exception was caught here, and the window is
        /// hidden in both cases. False means not running, or ValsalinAskRelease failed.
        /// </summary>
        public static bool ShowPopup()
        {
            try
            {
                if (IsRunning() == false)
                {
                    return false;
                }

                int countryCode;
                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.Country, out countryCode);

                SystemInfoCountryE systemInfoCountry = (SystemInfoCountryE)countryCode;
                Logger.Debug("KEY_COUNTRY: " + countryCode + " /systemInfoCountry: " + systemInfoCountry);

                if (systemInfoCountry != SystemInfoCountryE.SYSTEM_INFO_COUNTRY_NL)
                {
                    Logger.Error($"Country {systemInfoCountry} is NOT Support Valsalin");
                }

                Logger.Info("Valsalin AskRelease");

                return ValsalinAskRelease();
            }
            catch (System.Exception e)
            {
                Logger.Error($"Failed to Valsalin AskRelease {e.Message}");

                BPI.GetInstance().SetWindowVisible(false, false);
                return true;
            }
        }

        public static bool ValsalinAskRelease()
        {
            try
            {
                General caGeneral = API.GetGeneral();

                if (caGeneral == null)
                {
                    Logger.Error("caGeneral is NULL");
                    return false;
                }

                caGeneral.SendAskRelease();

                // The window is hidden only after SendAskRelease returns without throwing; a
                // thrown exception leaves it visible and returns false.
                BPI.GetInstance().SetWindowVisible(false, false);
                Logger.Error("SendAskRelease OK");
                return true;
            }
            catch (System.Exception e)
            {
                Logger.Error($"Failed to CA API AskRelease {e.Message}");
            }

            return false;
        }
    }
}
