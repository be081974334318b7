/*
 * Maps the TV menu language to a culture that the voice control service supports. The single
 * instance initializes the voice control client when needed and takes a snapshot of its supported
 * languages once. CurrentCultureInfo then reads the menu language on each call, trims it,
 * substitutes a fallback when the language is not in that snapshot, and converts the underscore
 * form into a CultureInfo name.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Uix.VoiceControl;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public sealed class VoiceLocale : Singleton<VoiceLocale>
    {
        /// <summary>
        /// Filled only in the constructor and never refreshed afterwards.
        /// </summary>
        private List<string> SupportedLanguageList = new List<string>();

        private VoiceLocale()
        {
            if (VoiceControlClient.State != State.Initialized && VoiceControlClient.State != State.Ready)
            {
                Logger.Debug("Voice Service isn't intialized. Try to init.");
                VoiceControlClient.Initialize();
            }

            foreach (string language in VoiceControlClient.GetSupportedLanguages())
            {
                Logger.Debug(string.Format("Voice Service Supported Language: {0}", language));
                this.SupportedLanguageList.Add(language);
            }

            Logger.Debug(string.Format("Voice Service Supported Language Count: {0}", this.SupportedLanguageList.Count));
        }

        public System.Globalization.CultureInfo CurrentCultureInfo()
        {
            string currentMenuLanguage;
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.MenuLanguage, out currentMenuLanguage);
            Logger.Debug(string.Format("Current Menu Lagnuage: {0}", currentMenuLanguage));

            // Cut off to xx_XX
            if(currentMenuLanguage.Length > 5)
            {
                currentMenuLanguage = currentMenuLanguage.Substring(0, 5);
            }

            // The fallbacks are fixed pairs and are not checked against the supported list; for
            // example, an unsupported fr_CA becomes fr_FR, and any other unsupported code becomes
            // en_US.
            if(this.SupportedLanguageList.Contains(currentMenuLanguage) == false)
            {
                Logger.Debug(string.Format("{0} is NOT supported in Voice Service.", currentMenuLanguage));
                if(currentMenuLanguage == "es_MX")
                {
                    currentMenuLanguage = "es_ES";
                }
                else if(currentMenuLanguage == "pt_PT")
                {
                    currentMenuLanguage = "pt_BR";
                }
                else if(currentMenuLanguage == "fr_CA")
                {
                    currentMenuLanguage = "fr_FR";
                }
                else
                {
                    currentMenuLanguage = "en_US";
                }
                Logger.Debug(string.Format("Voice Language is changing to {0}.", currentMenuLanguage));
            }
            else
            {
                Logger.Debug(string.Format("{0} is supported in Voice Service.", currentMenuLanguage));
            }

            // CultureInfo names use hyphens, so es_ES becomes es-ES here.
            return new System.Globalization.CultureInfo(currentMenuLanguage.Replace('_', '-'));
        }
    }
}
