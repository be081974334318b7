/*
 * Gathers static helpers for the setting components. It reads the active sound profile and the
 * current service id from TVService, shows a "function not available" toast, launches the settings
 * menu app with or without arguments, and turns a LanguageCode into localized display text.
 * CurrentSoundProfie returns a Profile, which is the type CurrentServiceId takes as input, so a
 * caller can pass the first result straight into the second. The class holds no fields. Every call
 * reads config values and services fresh, so no call order is required.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.Broadcast.TVService;
using FS = Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Holds only static members and keeps no state between calls, so each method can be called
    /// from anywhere and in any order.
    /// </summary>
    public sealed class CompSettingCommon
    {
        /// <summary>
        /// Get current sound profile
        /// </summary>
        /// <returns>Profile ID</returns>
        public static Profile CurrentSoundProfie()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.MasterAudioValue, out int masterType);
            // Main is the default result. Only the single TV branch below replaces it, so every
            // path that does not reach that branch returns Main.
            Profile soundProfile = Profile.Main;

            // Only a master audio setting of 1 consults TVService; every other value, and a failed
            // config read that leaves it 0, yields Profile.Main.
            if (masterType == 1)
            {
                // A new util object is created on each call to ask TVService which profile
                // currently has master audio.
                IUtil adapter = TVServiceAPI.Instance().CreateUtil();
                // These starting values go in by ref. If GetMasterAudio leaves them as they are,
                // the profile stays Main and the method returns Main.
                Profile masterAudioProfile = Profile.Main;
                int masterAudioServiceId = -1;
                adapter.GetMasterAudio(ref masterAudioProfile, ref masterAudioServiceId);
                FSLogger.Debug($"masterAudioProfile: {masterAudioProfile}");

                // Only a reported TV profile changes the result. Any other reported profile keeps
                // Main. For example, a setting of 1 with TV reported returns TV, a setting of 1
                // with Main reported returns Main, and a setting of 2 returns Main without
                // querying TVService.
                if (masterAudioProfile == Profile.TV)
                {
                    soundProfile = Profile.TV;
                }
            }

            FSLogger.Debug($"soundProfile: {soundProfile}");

            return soundProfile;
        }

        /// <summary>
        /// Get current service ID
        /// </summary>
        /// <param name="profile">Profile ID</param>
        /// <returns>Service ID of input profile</returns>
        public static ulong CurrentServiceId(Profile profile)
        {
            FSLogger.Debug($"profile: {profile}");
            // 0 is what the method returns whenever the lookup or the id read throws. A successful
            // read replaces it.
            ulong currentServiceId = 0;

            try
            {
                // The using block disposes the ServiceData once its id has been read, and it does
                // so even if GetServiceId throws.
                using (ServiceData serviceData = Singleton<TVServiceManager>.GetInstance().GetCurrentServiceData(profile))
                {
                    currentServiceId = serviceData.GetServiceId();
                }
            }
            catch (Exception e)
            {
                // Every exception is caught here. Only its message is logged, and the method then
                // falls through to return the current value, which is still 0 if the id was never
                // read.
                FSLogger.Error("Can't get service ID from TVService " + e.Message);
            }

            FSLogger.Debug($"currentServiceId: {currentServiceId}");
            return currentServiceId;
        }

        /// <summary>
        /// Fetches the localized "function not available" text and hands it to the BPI factory as a
        /// toast popup. The method returns nothing and does not wait for the popup.
        /// </summary>
        public static void ShowDisableMessage()
        {
            FS.BPIFactory.GetInstance().ShowToastPopup(
                new FS.ToastPopup(ResourceMessage.Text(ResourceMessage.TextType.FunctionNotAvailable)));
        }

        /// <summary>
        /// Launches the menu app with no argument dictionary. The overload below is the one that
        /// passes a target item.
        /// </summary>
        public static void LaunchSettingApp()
        {
            AppLauncher.LaunchApp("org.tizen.menu", null, false);
        }

        /// <summary>
        /// Selects which argument keys the LaunchSettingApp overload sends to the menu app.
        /// </summary>
        public enum RelocateType
        {
            Below,
            None
        }

        /// <summary>
        /// Builds a new argument dictionary on each call, so the Add calls below cannot hit a
        /// duplicate key. Below sends the value under "type" plus a relocation key set to this
        /// package's name. Any other RelocateType sends the value under "menuitem" only. For
        /// example, ("X", Below) gives {type: X, __K_RELOCATE_BELOW: DB.PACKAGE_NAME}, while ("X",
        /// None) gives {menuitem: X}.
        /// </summary>
        public static void LaunchSettingApp(string value, RelocateType relocateType)
        {
            Dictionary<string, string> arg = new Dictionary<string, string>();
            if (RelocateType.Below == relocateType)
            {
                arg.Add("type", value);
                arg.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
            }
            else
            {
                arg.Add("menuitem", value);
            }
            AppLauncher.LaunchApp("org.tizen.menu", arg, false);
        }

        public static string LanguageCodeText(LanguageCode code)
        {
            FSLogger.Debug($"LanguageCode : {code.ToString()}");

            // The country setting is read for every code, but only the Chi and Chs cases below use
            // it.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CountrySetting, out int settingCountry);
            // The raw int is cast to the enum with no range check. A value that matches no named
            // member simply fails the Kr and hu comparisons below and takes the default Chinese
            // branches.
            Tizen.TV.System.Config.SystemInfoCountryE systemInfoCountry = (Tizen.TV.System.Config.SystemInfoCountryE)settingCountry;
            FSLogger.Debug($"KEY_COUNTRY_SETTING: {settingCountry.ToString()} /systemInfoCountry: {systemInfoCountry.ToString()}");

            // Each case returns the resource text directly, so there is no fall-through between
            // languages. Some codes share one text: Deu/Ger give German, Fra/Fre give French,
            // Hrv/Scr give Croatian, and May/Msa give Malay.
            switch (code)
            {
                case LanguageCode.Kor:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Korean);
                case LanguageCode.Deu:
                case LanguageCode.Ger:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.German);
                case LanguageCode.Eng:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.English);
                case LanguageCode.Spa:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Spanish);
                case LanguageCode.Fra:
                case LanguageCode.Fre:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.French);
                case LanguageCode.Jpn:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Japanese);
                case LanguageCode.Chi:
                    // Chi depends on the country. With the country set to Kr it returns TChinese
                    // text; for any other country it returns Chinese text.
                    return systemInfoCountry == Tizen.TV.System.Config.SystemInfoCountryE.Kr ? ResourceLanguage.Text(ResourceLanguage.TextType.TChinese) : ResourceLanguage.Text(ResourceLanguage.TextType.Chinese);
                case LanguageCode.Chs:
                    // Chs has three outcomes. Kr gives SChinese, hu gives the Undefined text (the
                    // same text the default case returns), and every other country gives Chinese.
                    if (systemInfoCountry == Tizen.TV.System.Config.SystemInfoCountryE.Kr)
                    {
                        return ResourceLanguage.Text(ResourceLanguage.TextType.SChinese);
                    }
                    else if (systemInfoCountry == Tizen.TV.System.Config.SystemInfoCountryE.hu)
                    {
                        return ResourceLanguage.Text(ResourceLanguage.TextType.Undefined);
                    }
                    else
                    {
                        return ResourceLanguage.Text(ResourceLanguage.TextType.Chinese);
                    }
                case LanguageCode.Ita:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Italian);
                case LanguageCode.Rus:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Russian);
                case LanguageCode.Dut:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Dutch);
                case LanguageCode.Por:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Portuguese);
                case LanguageCode.Swe:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Swedish);
                case LanguageCode.Bul:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Bulgarian);
                case LanguageCode.Hrv:
                case LanguageCode.Scr:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Croatian);
                case LanguageCode.Cze:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Czech);
                case LanguageCode.Gre:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Greek);
                case LanguageCode.Hun:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Hungarian);
                case LanguageCode.Pol:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Polish);
                case LanguageCode.Rum:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Romanian);
                case LanguageCode.Tur:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Turkish);
                case LanguageCode.Dan:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Danish);
                case LanguageCode.Fin:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Finnish);
                case LanguageCode.Nor:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Norwegian);
                case LanguageCode.Srp:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Serbian);
                case LanguageCode.Cym:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Welsh);
                case LanguageCode.Gdh:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Gaelic);
                case LanguageCode.Iri:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Irish);
                case LanguageCode.Slk:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Slovakia);
                case LanguageCode.Mao:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Maori);
                case LanguageCode.Cmn:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Mandarin);
                case LanguageCode.Yue:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Cantonese);
                case LanguageCode.Hin:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Hindi);
                // Qaa, Qab, Qac and Ad each map to the resource entry with the same name, not to a
                // language name.
                case LanguageCode.Qaa:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Qaa);
                case LanguageCode.Qab:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Qab);
                case LanguageCode.Qac:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Qac);
                case LanguageCode.Ad:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Ad);
                case LanguageCode.Cat:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Catalan);
                case LanguageCode.Val:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Valenciano);
                case LanguageCode.Glg:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Galician);
                case LanguageCode.Eus:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Basque);
                case LanguageCode.Tam:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Tamil);
                // Yyy maps to the Auto text rather than to a named language.
                case LanguageCode.Yyy:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Auto);
                case LanguageCode.Est:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Estonian);
                case LanguageCode.Ara:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Arabic);
                case LanguageCode.Tha:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Thai);
                case LanguageCode.Heb:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Hebrew);
                case LanguageCode.Ind:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Indonesian);
                case LanguageCode.Vie:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Vietnamese);
                case LanguageCode.Afr:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Afrikaans);
                case LanguageCode.Zul:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Zulu);
                case LanguageCode.Xho:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Xhosa);
                case LanguageCode.Yor:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Yoruba);
                case LanguageCode.Igb:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Igbo);
                case LanguageCode.Hau:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Hausa);
                case LanguageCode.Sca:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Swahili);
                case LanguageCode.Amh:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Amharic);
                case LanguageCode.Lit:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Lithuanian);
                case LanguageCode.Lav:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Latvian);
                case LanguageCode.Nbl:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Ndebele);
                case LanguageCode.Nso:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.SohoNorthern);
                case LanguageCode.Sot:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.SohoSouthern);
                case LanguageCode.Ssw:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Swati);
                case LanguageCode.Tso:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Tsonga);
                case LanguageCode.Tsn:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Tswana);
                case LanguageCode.Ven:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Venda);
                // Mul maps to the Multiple text.
                case LanguageCode.Mul:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Multiple);
                case LanguageCode.Ukr:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Ukraine);
                case LanguageCode.Per:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Persian);
                case LanguageCode.Gaa:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Gaa);
                case LanguageCode.Nzi:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Nzema);
                case LanguageCode.Dag:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Dagbani);
                case LanguageCode.Ben:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Bengali);
                case LanguageCode.Tel:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Telugu);
                case LanguageCode.Mar:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Marathi);
                case LanguageCode.Kok:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Konkani);
                case LanguageCode.Guj:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Gujarati);
                case LanguageCode.Kan:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Kannada);
                case LanguageCode.Mal:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Malaylam);
                case LanguageCode.Ori:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Oriya);
                case LanguageCode.Pan:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Punjabi);
                case LanguageCode.Asm:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Assmese);
                case LanguageCode.Slv:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Slovenian);
                case LanguageCode.Aka:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Akan);
                case LanguageCode.Twi:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Twi);
                case LanguageCode.Ewe:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Ewe);
                case LanguageCode.Xsm:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Kasem);
                // Zho always maps to Chinese, whatever the country setting is. Only Chi and Chs
                // depend on the country.
                case LanguageCode.Zho:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Chinese);
                case LanguageCode.May:
                case LanguageCode.Msa:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Malay);
                // Code888 and Gos map to their own named resource entries.
                case LanguageCode.Code888:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Valsalin888);
                case LanguageCode.Gos:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Gos);
                case LanguageCode.Alb:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Albanian);
                case LanguageCode.Mkd:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Macedonian);
                case LanguageCode.Bos:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Bosnian);

                // Any code not listed above is logged and gets the Undefined text, so the method
                // never returns without a string.
                default:
                    FSLogger.Debug($"Undefiend Code or Wrong type !!!: {code.ToString()}");
                    return ResourceLanguage.Text(ResourceLanguage.TextType.Undefined);
            }
        }
    }
}
