/*
 * A singleton that makes sure the voice control client is initialized and caches its supported
 * languages once, at construction. CurrentCultureInfo reads the menu language from configuration
 * and keeps its first five characters. If the voice service does not support that language, it is
 * mapped to a regional fallback or to en_US, and the underscore form is turned into a CultureInfo
 * name.
 */
using System.Collections.Generic;
using Tizen.Uix.VoiceControl;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// VoiceLocale is a singleton pattern class that has current culture information and supported language list.
    /// </summary>
    public sealed class VoiceLocale : Singleton<VoiceLocale>
    {
        /// <summary>
        /// Voice service supported language list.
        /// </summary>
        private List<string> SupportedLanguageList = new List<string>();

        /// <summary>
        /// Constructor of VoiceLocale.
        /// </summary>
        private VoiceLocale()
        {
            // Initialize is called only when the client is in neither the Initialized nor the
            // Ready state.
            if (VoiceControlClient.State != State.Initialized && VoiceControlClient.State != State.Ready)
            {
                FSLogger.Debug("Voice Service isn't intialized. Try to init.");
                VoiceControlClient.Initialize();
            }

            // The list is filled once; languages added to the service later are not picked up.
            foreach (string language in VoiceControlClient.GetSupportedLanguages())
            {
                FSLogger.Debug("Voice Service Supported Language: " + language);
                SupportedLanguageList.Add(language);
            }

            FSLogger.Debug(string.Format("Voice Service Supported Language Count: {0}", SupportedLanguageList.Count));
        }

        /// <summary>
        /// Get current culture information.
        /// </summary>
        /// <returns>Current culture information</returns>
        public global::System.Globalization.CultureInfo CurrentCultureInfo()
        {
            string language;

            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MenuLanguage, out language);

            FSLogger.Debug("Current Menu Lagnuage: " + language);

            // Keeps the "ll_CC" part, e.g. "de_DE.UTF-8" becomes "de_DE".
            if (language.Length > 5)
            {
                language = language.Substring(0, 5);
            }

            if (SupportedLanguageList.Contains(language) == false)
            {
                FSLogger.Debug(language + " is NOT supported in Voice Service.");

                // The fallback language is not checked against SupportedLanguageList.
                if (language == "es_MX")
                {
                    language = "es_ES";
                }
                else if (language == "pt_PT")
                {
                    language = "pt_BR";
                }
                else if (language == "fr_CA")
                {
                    language = "fr_FR";
                }
                else
                {
                    language = "en_US";
                }

                FSLogger.Debug("Voice Language is changing to " + language + ".");
            }
            else
            {
                FSLogger.Debug(language + " is supported in Voice Service.");
            }

            // E.g. unsupported "fr_CA" becomes "fr_FR" and then CultureInfo("fr-FR").
            return new global::System.Globalization.CultureInfo(language.Replace('_', '-'));
        }
    }
}
