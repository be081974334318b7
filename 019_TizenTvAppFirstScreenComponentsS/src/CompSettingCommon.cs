using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.System.Config;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class CompSettingCommon
    {
        public enum ERelocateType
        {
            Below,
            None
        };

        /// <summary>
        /// Opens the settings app at its default screen, because no launch parameters are passed.
        /// </summary>
        public static void LaunchSettingApp()
        {
            AppLauncher.LaunchApp("org.tizen.menu", null);
        }

        /// <summary>
        /// Opens the settings app at a given menu. With Below, the value is sent under "type" along
        /// with this package's name under the relocate key. Every other type, including None, sends
        /// the value as "menuitem" only.
        /// </summary>
        public static void LaunchSettingApp(string value, ERelocateType relocateType)
        {
            var param = new Dictionary<string, string>();
            switch (relocateType)
            {
                case ERelocateType.Below:
                    param.Add("type", value);
                    // The package name is what the settings app receives under this key. Below is
                    // the only case that sends it.
                    param.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
                    break;
                // None and any future enum value fall through to here, so they launch by menu
                // item.
                default:
                    param.Add("menuitem", value);
                    break;
            }

            AppLauncher.LaunchApp("org.tizen.menu", param);
        }

        /// <summary>
        /// Maps a broadcast language code to its localized display name. The country is read from
        /// config on every call because the Chinese codes resolve differently per country. Codes
        /// with no case of their own log a message and return the Unknown text.
        /// </summary>
        public static string LanguageCodeText(LanguageCode code)
        {
            Logger.Debug("LanguageCode : " + code.ToString());
            var dtvSettingKey = ConfigAdapter.EIntKey.DTV_SETTING;
            // The return value of GetConfigInt is ignored, so whatever is left in dtvSetting is
            // used as the country.
            ConfigAdapter.GetInstance().GetConfigInt(dtvSettingKey, out var dtvSetting);
            // This is a plain integer cast. A value with no matching enum member still compares
            // unequal to Tw and Kr, so the Chinese codes take their default branches.
            var systemInfoCountry = (SystemInfoCountryE)dtvSetting;
            Logger.Debug("KEY_COUNTRY_SETTING: " + dtvSetting + " /systemInfoCountry: " + systemInfoCountry);
            switch (code)
            {
                case LanguageCode.Kor:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Ko);
                case LanguageCode.Deu:
                // Deu and Ger name the same language and share one text. Fra/Fre, Hrv/Scr and
                // May/Msa below are paired the same way.
                case LanguageCode.Ger:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.De);
                case LanguageCode.Eng:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.En);
                case LanguageCode.Spa:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Es);
                case LanguageCode.Fra:
                case LanguageCode.Fre:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Fr);
                case LanguageCode.Jpn:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Jp);
                case LanguageCode.Chi:
                    // For Chi, Taiwan gets the Traditional TW text and every other country gets
                    // Zh_CN.
                    if (systemInfoCountry == SystemInfoCountryE.Tw)
                        return ResourceLanguage.Text(ResourceLanguage.ETextType.ZhHant_TW);
                    else
                        return ResourceLanguage.Text(ResourceLanguage.ETextType.Zh_CN);
                case LanguageCode.Chs:
                    // For Chs, Taiwan gets the Simplified TW text and Korea gets the Unknown text.
                    // All other countries get Zh_CN.
                    if (systemInfoCountry == SystemInfoCountryE.Tw)
                        return ResourceLanguage.Text(ResourceLanguage.ETextType.ZhHans_TW);
                    else if (systemInfoCountry == SystemInfoCountryE.Kr)
                        return ResourceLanguage.Text(ResourceLanguage.ETextType.Unknown);
                    else
                        return ResourceLanguage.Text(ResourceLanguage.ETextType.Zh_CN);
                case LanguageCode.Ita:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.It);
                case LanguageCode.Rus:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Ru);
                case LanguageCode.Dut:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Nl);
                case LanguageCode.Por:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Pt);
                case LanguageCode.Swe:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Sv);
                case LanguageCode.Bul:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Bul);
                case LanguageCode.Hrv:
                case LanguageCode.Scr:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Hr);
                case LanguageCode.Cze:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Cs);
                case LanguageCode.Gre:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.El);
                case LanguageCode.Hun:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Hu);
                case LanguageCode.Pol:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Pl);
                case LanguageCode.Rum:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Ro);
                case LanguageCode.Tur:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Tur);
                case LanguageCode.Dan:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Dan);
                case LanguageCode.Fin:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Fi);
                case LanguageCode.Nor:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Nb);
                case LanguageCode.Srp:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Srp);
                case LanguageCode.Cym:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Cym);
                case LanguageCode.Gdh:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Gdh);
                case LanguageCode.Iri:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Iri);
                case LanguageCode.Slk:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Sk);
                case LanguageCode.Mao:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Mao);
                case LanguageCode.Cmn:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Cmn);
                case LanguageCode.Yue:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Yue);
                case LanguageCode.Hin:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Hi);
                case LanguageCode.Qaa:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Qaa);
                case LanguageCode.Qab:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Qab);
                case LanguageCode.Qac:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Qac);
                case LanguageCode.Ad:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Ad);
                case LanguageCode.Cat:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Cat);
                case LanguageCode.Val:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Val);
                case LanguageCode.Glg:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Glg);
                case LanguageCode.Eus:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Eus);
                case LanguageCode.Tam:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Tam);
                case LanguageCode.Yyy:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Yyy);
                case LanguageCode.Est:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Est);
                case LanguageCode.Ara:
                    // The language code and the text key are spelled differently here (Ara and
                    // Arb). Mul and MisMul below differ in the same way.
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Arb);
                case LanguageCode.Tha:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Tha);
                case LanguageCode.Heb:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Heb);
                case LanguageCode.Ind:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.In);
                case LanguageCode.Vie:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Vi);
                case LanguageCode.Afr:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Afr);
                case LanguageCode.Zul:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Zul);
                case LanguageCode.Xho:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Xho);
                case LanguageCode.Yor:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Yor);
                case LanguageCode.Igb:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Igb);
                case LanguageCode.Hau:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Hau);
                case LanguageCode.Sca:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Sca);
                case LanguageCode.Amh:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Amh);
                case LanguageCode.Lit:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Lt);
                case LanguageCode.Lav:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Lav);
                case LanguageCode.Nbl:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Nbl);
                case LanguageCode.Nso:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Nso);
                case LanguageCode.Sot:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Sot);
                case LanguageCode.Ssw:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Ssw);
                case LanguageCode.Tso:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Tso);
                case LanguageCode.Tsn:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Tsn);
                case LanguageCode.Ven:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Ven);
                case LanguageCode.Mul:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.MisMul);
                case LanguageCode.Ukr:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Uk);
                case LanguageCode.Per:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Per);
                case LanguageCode.Gaa:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Gaa);
                case LanguageCode.Nzi:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Nzi);
                case LanguageCode.Dag:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Dag);
                case LanguageCode.Ben:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Ben);
                case LanguageCode.Tel:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Tel);
                case LanguageCode.Mar:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Mar);
                case LanguageCode.Kok:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Kok);
                case LanguageCode.Guj:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Guj);
                case LanguageCode.Kan:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Kan);
                case LanguageCode.Mal:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Mal);
                case LanguageCode.Ori:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Ori);
                case LanguageCode.Pan:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Pan);
                case LanguageCode.Asm:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Asm);
                case LanguageCode.Slv:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Slv);
                case LanguageCode.Aka:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Aka);
                case LanguageCode.Twi:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Twi);
                case LanguageCode.Ewe:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Ewe);
                case LanguageCode.Xsm:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Xsm);
                case LanguageCode.Zho:
                    // Unlike Chi and Chs, Zho ignores the country and always shows Zh_CN.
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Zh_CN);
                case LanguageCode.May:
                case LanguageCode.Msa:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.May);
                case LanguageCode.Code888:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Code888);
                case LanguageCode.Gos:
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Gos);
                // Any code not listed above lands here, so a newly added LanguageCode shows as
                // Unknown until it gets its own case.
                default:
                    Logger.Debug("Undefiend Code or Wrong type !!!: " + code.ToString());
                    return ResourceLanguage.Text(ResourceLanguage.ETextType.Unknown);
            }
        }
    }
}
