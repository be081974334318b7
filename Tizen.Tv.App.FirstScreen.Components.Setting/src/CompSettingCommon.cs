/*
 * Helpers for the settings component, with no state between calls. Both LaunchSettingApp overloads
 * start the "org.tizen.menu" app through AppLauncher: one with no parameters, the other with a
 * small parameter dictionary built from the relocate type. LanguageCodeText turns a broadcast
 * LanguageCode into a display name from ResourceLanguage. It reads the country setting from
 * ConfigAdapter first, because the two Chinese codes depend on the country.
 */
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.System.Config;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    /// <summary>
    /// Holds only static methods and a nested enum and declares no fields, so callers never need an
    /// instance and calls can happen in any order.
    /// </summary>
    public sealed class CompSettingCommon
    {
        /// <summary>
        /// Picks which parameters the second LaunchSettingApp overload sends to the menu app; only
        /// Below gets its own handling there.
        /// </summary>
        public enum ERelocateType
        {
            /// <summary>
            /// Sends the value under "type" and adds a relocate entry carrying this package's name.
            /// </summary>
            Below,
            /// <summary>
            /// Has no case of its own, so it takes the switch's default path and sends the value as
            /// a "menuitem" entry.
            /// </summary>
            None
        };

        /// <summary>
        /// Opens the menu app with no extra data, so it starts with no particular item chosen by
        /// this caller.
        /// </summary>
        public static void LaunchSettingApp()
        {
            // Passing null instead of an empty dictionary is how this overload says there are no
            // launch parameters.
            AppLauncher.LaunchApp("org.tizen.menu", null);
        }

        /// <summary>
        /// Opens the menu app pointed at one entry. For example, ("picturemode", None) sends
        /// {"menuitem": "picturemode"}, while ("x", Below) sends {"type": "x",
        /// "__K_RELOCATE_BELOW": DB.PACKAGE_NAME}.
        /// </summary>
        public static void LaunchSettingApp(string value, ERelocateType relocateType)
        {
            // A new dictionary is made on each call, so the Add calls below can never hit a
            // duplicate-key exception.
            var param = new Dictionary<string, string>();
            switch (relocateType)
            {
                // Below is the only case that sends two entries, and it sends the value under
                // "type" rather than "menuitem".
                case ERelocateType.Below:
                    param.Add("type", value);
                    param.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
                    break;
                // Covers None and any other value cast into ERelocateType, so an unknown relocate
                // type still launches with a "menuitem" entry.
                default:
                    param.Add("menuitem", value);
                    break;
            }

            // Uses the same app id as the overload with no parameters; only the parameters differ.
            AppLauncher.LaunchApp("org.tizen.menu", param);
        }

        /// <summary>
        /// Turns a LanguageCode into localized display text through ResourceLanguage.Text, using
        /// one switch. Several codes share a name, and the two Chinese codes also depend on the
        /// country. Any code not listed logs and returns the Undefined text, so the method never
        /// returns without a string.
        /// </summary>
        public static string LanguageCodeText(LanguageCode code)
        {
            Logger.Debug("LanguageCode : " + code.ToString());
            // The country is read on every call, before the switch, even though only the Chi and
            // Chs cases use it.
            var dtvSettingKey = ConfigAdapter.EIntKey.Country;
            ConfigAdapter.GetInstance().GetConfigInt(dtvSettingKey, out var dtvSetting);
            // The raw integer setting is cast straight to SystemInfoCountryE, so it must use the
            // same numbering as that enum for the Tw and Kr checks below to match.
            var systemInfoCountry = (SystemInfoCountryE)dtvSetting;
            Logger.Debug("KEY_COUNTRY_SETTING: " + dtvSetting + " /systemInfoCountry: " + systemInfoCountry);
            // Each case returns at once, so there is no fall-through past a return. Stacked labels
            // give alias codes the same text.
            switch (code)
            {
                case LanguageCode.Kor:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Korean);
                // Deu and Ger are two codes for the same language, and both return the German
                // text.
                case LanguageCode.Deu:
                case LanguageCode.Ger:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.German);
                case LanguageCode.Eng:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.English);
                case LanguageCode.Spa:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Spanish);
                // Fra and Fre likewise both return the French text.
                case LanguageCode.Fra:
                case LanguageCode.Fre:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.French);
                case LanguageCode.Jpn:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Japanese);
                // Chi is shown as traditional Chinese when the country is Tw and as plain Chinese
                // in every other country.
                case LanguageCode.Chi:
                    if (systemInfoCountry == SystemInfoCountryE.Tw)
                        return ResourceLanguage.Text(ResourceLanguage.ETextType.TChinese);
                    else
                        return ResourceLanguage.Text(ResourceLanguage.ETextType.Chinese);
                // Chs depends on the country in three ways: Tw gives the simplified Chinese text,
                // Kr gives Undefined, and any other country gives plain Chinese. For example, Chs
                // with the country set to Kr shows the same text as an unknown code.
                case LanguageCode.Chs:
                    if (systemInfoCountry == SystemInfoCountryE.Tw)
                        return ResourceLanguage.Text(ResourceLanguage.ETextType.SChinese);
                    else if (systemInfoCountry == SystemInfoCountryE.Kr)
                        return ResourceLanguage.Text(ResourceLanguage.ETextType.Undefined);
                    else
                        return ResourceLanguage.Text(ResourceLanguage.ETextType.Chinese);
                case LanguageCode.Ita:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Italian);
                case LanguageCode.Rus:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Russian);
                case LanguageCode.Dut:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Dutch);
                case LanguageCode.Por:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Portuguese);
                case LanguageCode.Swe:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Swedish);
                case LanguageCode.Bul:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Bulgarian);
                // Hrv and Scr both return the Croatian text.
                case LanguageCode.Hrv:
                case LanguageCode.Scr:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Croatian);
                case LanguageCode.Cze:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Czech);
                case LanguageCode.Gre:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Greek);
                case LanguageCode.Hun:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Hungarian);
                case LanguageCode.Pol:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Polish);
                case LanguageCode.Rum:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Romanian);
                case LanguageCode.Tur:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Turkish);
                case LanguageCode.Dan:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Danish);
                case LanguageCode.Fin:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Finnish);
                case LanguageCode.Nor:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Norwegian);
                case LanguageCode.Srp:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Serbian);
                case LanguageCode.Cym:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Welsh);
                case LanguageCode.Gdh:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Gaelic);
                case LanguageCode.Iri:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Irish);
                case LanguageCode.Slk:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Slovakian);
                case LanguageCode.Mao:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Maori);
                case LanguageCode.Cmn:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Mandarin);
                case LanguageCode.Yue:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Cantonese);
                case LanguageCode.Hin:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Hindi);
                // Qaa, Qab, Qac and Ad map to ETextType members of the same name, not to a
                // language name.
                case LanguageCode.Qaa:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Qaa);
                case LanguageCode.Qab:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Qab);
                case LanguageCode.Qac:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Qac);
                case LanguageCode.Ad:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Ad);
                case LanguageCode.Cat:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Catalan);
                case LanguageCode.Val:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Valenciano);
                case LanguageCode.Glg:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Galician);
                case LanguageCode.Eus:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Basque);
                case LanguageCode.Tam:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Tamil);
                // Yyy returns the Auto text rather than a language name.
                case LanguageCode.Yyy:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Auto);
                case LanguageCode.Est:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Estonian);
                case LanguageCode.Ara:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Arabic);
                case LanguageCode.Tha:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Thai);
                case LanguageCode.Heb:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Hebrew);
                case LanguageCode.Ind:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Indonesian);
                case LanguageCode.Vie:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Vietnamese);
                case LanguageCode.Afr:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Afrikaans);
                case LanguageCode.Zul:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Zulu);
                case LanguageCode.Xho:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Xhosa);
                case LanguageCode.Yor:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Yoruba);
                case LanguageCode.Igb:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Igbo);
                case LanguageCode.Hau:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Hausa);
                case LanguageCode.Sca:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Swahili);
                case LanguageCode.Amh:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Amharic);
                case LanguageCode.Lit:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Lithuanian);
                case LanguageCode.Lav:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Latvian);
                case LanguageCode.Nbl:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Ndebele);
                case LanguageCode.Nso:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.SohoNorthern);
                case LanguageCode.Sot:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.SohoSouthern);
                case LanguageCode.Ssw:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Swati);
                case LanguageCode.Tso:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Tsonga);
                case LanguageCode.Tsn:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Tswana);
                case LanguageCode.Ven:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Venda);
                case LanguageCode.Mul:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Multiple);
                case LanguageCode.Ukr:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Ukraine);
                case LanguageCode.Per:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Persian);
                case LanguageCode.Gaa:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Gaa);
                case LanguageCode.Nzi:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Nzema);
                case LanguageCode.Dag:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Dagbani);
                case LanguageCode.Ben:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Bengali);
                case LanguageCode.Tel:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Telugu);
                case LanguageCode.Mar:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Marathi);
                case LanguageCode.Kok:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Konkani);
                case LanguageCode.Guj:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Gujarati);
                case LanguageCode.Kan:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Kannada);
                case LanguageCode.Mal:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Malaylam);
                case LanguageCode.Ori:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Oriya);
                case LanguageCode.Pan:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Punjabi);
                case LanguageCode.Asm:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Assmese);
                case LanguageCode.Slv:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Slovakia);
                case LanguageCode.Aka:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Akan);
                case LanguageCode.Twi:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Twi);
                case LanguageCode.Ewe:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Ewe);
                case LanguageCode.Xsm:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Kasem);
                // Zho always gives plain Chinese and, unlike Chi and Chs, does not check the
                // country.
                case LanguageCode.Zho:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Chinese);
                // May and Msa are two codes that both return the Malay text.
                case LanguageCode.May:
                case LanguageCode.Msa:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Malay);
                // Code888 and Gos each map to an entry of their own in ResourceLanguage.
                case LanguageCode.Code888:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Valsalin888);
                case LanguageCode.Gos:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Gos);
                // This catches codes that have no case above, including values cast from raw
                // integers. It logs the code and then returns the Undefined text instead of
                // throwing.
                default:
                    Logger.Debug("Undefiend Code or Wrong type !!!: " + code.ToString());
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Undefined);
            }
        }
    }
}
