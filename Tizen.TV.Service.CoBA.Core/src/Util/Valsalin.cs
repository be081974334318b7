/*
 * Decides from configuration whether the CA head or SSM feature is present and, if so, sends an
 * ask-release request through the CA general API and then hides the window. ShowPopup checks
 * IsRunning first, reads the country setting only for logging, and hands off to
 * ValsalinAskRelease. IsRunning checks the integer key first and uses the boolean key only when
 * the integer key cannot be read.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Security.CA;
using Tizen.TV.System.Config;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    /// <summary>
    /// @brief Valsalin
    /// This class provides the Valsalin Country Id.
    /// </summary>
    public sealed class Valsalin
    {
        /// <summary>
        /// Shows the valsalin ask release popup
        /// </summary>
        /// <returns>Return TRUE success otherwise FALSE.</returns>
        public static bool ShowPopup()
        {
            try
            {
                // Returns false without any CA call when neither config key reports support.
                if (IsRunning() == false)
                {
                    return false;
                }

                int value;
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.Country, out value);
                SystemInfoCountryE systemInfoCountry = (SystemInfoCountryE)value;
                FSLogger.Debug("KEY_COUNTRY: " + value + " /systemInfoCountry: " + systemInfoCountry);

                // A country other than NL is only logged, and the ask-release request is still
                // sent.
                if (systemInfoCountry != SystemInfoCountryE.SYSTEM_INFO_COUNTRY_NL)
                {
                    FSLogger.Error(string.Format("Country {0} is NOT Support Valsalin", systemInfoCountry));
                }
                FSLogger.Info("Valsalin AskRelease");
                return ValsalinAskRelease();
            }
            catch (Exception e)
            {
                FSLogger.Error("Failed to Valsalin AskRelease " + e.Message);
                // An exception here still hides the window and returns true, the same result as a
                // successful request.
                BPIFactory.GetInstance().SetWindowVisible(false, false);
                return true;
            }
        }

        /// <summary>
        /// Check IsRunning, whether Valsalin CI Modle or not.
        /// </summary>
        /// <returns>Return TRUE, if Valsalin CI Modle otherwise FALSE.</returns>
        public static bool IsRunning()
        {
            int cahSupport;
            // The integer key decides alone whenever it can be read, so a value of 0 gives false
            // even if the boolean key is true.
            if (FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.INT_CA_HEAD_SUPPORT, out cahSupport) == true)
            {
                FSLogger.Info(string.Format("Valsalin IntKey {0}", cahSupport != 0));
                return cahSupport != 0;
            }

            bool ssmSupport = false;
            // This key is read only when reading the integer key fails.
            if (FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.KEY_CA_SSM_SUPPORT, out ssmSupport) == true)
            {
                FSLogger.Info(string.Format("Valsalin BoolKey {0}", ssmSupport));
                return ssmSupport;
            }

            FSLogger.Info("No Valsalin Key");
            return false;
        }

        /// <summary>
        /// Valsalin Ask Release Message
        /// </summary>
        /// <returns>Return TRUE success otherwise FALSE.</returns>
        private static bool ValsalinAskRelease()
        {
            try
            {
                General caGeneral = API.GetGeneral();
                // With a null general handle no request is sent and the window is left as it is.
                if (caGeneral == null)
                {
                    FSLogger.Error("caGeneral is NULL");
                    return false;
                }
                caGeneral.SendAskRelease();
                // The window is hidden only after SendAskRelease returns without throwing.
                BPIFactory.GetInstance().SetWindowVisible(false, false);
                FSLogger.Error("SendAskRelease OK");
                return true;
            }
            catch (Exception e)
            {
                // A throwing SendAskRelease falls through to false, and the window is not hidden.
                FSLogger.Error("Failed to CA API AskRelease " + e.Message);
            }
            return false;
        }
    }
}
