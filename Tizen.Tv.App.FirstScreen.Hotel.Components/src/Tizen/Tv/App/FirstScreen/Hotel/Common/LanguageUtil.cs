/*
 * Turns a locale identifier such as "ko_KR.utf8" into the language's display name, taken from the
 * localized strings in Resources. The single static method has no shared state and returns its
 * answer through an out parameter. Matching is an exact switch over the whole identifier, so any
 * locale not in the table gives an empty string. Several locales that differ only by region map to
 * the same name, so the mapping cannot be reversed to recover the region.
 */
using Tizen.TV.ContextAware;
using Tizen.TV.System;
using Tizen.Tv.App.FirstScreen.HotelText;

namespace Tizen.Tv.App.FirstScreen.Hotel.Common
{
    /// <summary>
    /// Holds no fields or instance state; its only member is static, so callers never need an
    /// instance.
    /// </summary>
    public class LanguageUtil
    {
        /// <summary>
        /// Compares the whole input, ordinally and case-sensitively, against each case label,
        /// including the ".utf8" suffix. "ko_KR" or "ko_KR.UTF-8" therefore matches nothing and
        /// yields an empty string. A null input also matches no label, since there is no null case,
        /// and gives the empty result without throwing. The out parameter is always assigned, so
        /// callers can test it with string.IsNullOrEmpty to choose a fallback.
        /// </summary>
        public static void GetLanguageNameFromLocale(string strLanguageLocale, out string strLaunguage)
        {
            // Setting the empty value before the switch gives every path a definite assignment,
            // which C# requires for an out parameter. It is also the result for any identifier
            // that no case matches, because the switch has no default branch.
            strLaunguage = string.Empty;
            // Every label is distinct, since C# rejects duplicate case labels, so at most one
            // branch runs and the order of the cases does not change the result.
            switch (strLanguageLocale)
            {
                case "ko_KR.utf8":
                    // Example trace: "ko_KR.utf8" hits this case, the Korean resource string is
                    // assigned, and the break leaves the switch with that value as the result.
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_KOREAN;
                    break;
                case "en_US.utf8":
                    // The "en_GB.utf8" case further down assigns this same resource, so both
                    // regions produce one identical English name.
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_ENGLISH;
                    break;
                case "es_MX.utf8":
                    // Shares its resource with "es_ES.utf8", so Mexican and Spanish locales show
                    // the same Spanish name.
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_SPANISH;
                    break;
                case "fr_CA.utf8":
                    // Shares its resource with "fr_FR.utf8", so Canadian and French locales
                    // display identically.
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_FRENCH;
                    break;
                case "pt_BR.utf8":
                    // Shares its resource with "pt_PT.utf8", so both Portuguese regions give one
                    // name.
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_PORTUGUESE;
                    break;
                case "bg_BG.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_BULGARIAN;
                    break;
                case "hr_HR.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_CROATIAN;
                    break;
                case "cs_CZ.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_CZECH;
                    break;
                case "da_DK.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_DANISH;
                    break;
                case "nl_NL.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_DUTCH;
                    break;
                case "fi_FI.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_FINNISH;
                    break;
                case "fr_FR.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_FRENCH;
                    break;
                case "de_DE.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_GERMAN;
                    break;
                case "el_GR.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_GREEK;
                    break;
                case "hu_HU.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_HUNGARIAN;
                    break;
                case "it_IT.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_ITALIAN;
                    break;
                case "nn_NO.utf8":
                    // Only the "nn_NO" language code is listed for Norwegian; any other Norwegian
                    // code leaves the empty string.
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_NORWEGIAN;
                    break;
                case "en_GB.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_ENGLISH;
                    break;
                case "pl_PL.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_POLISH;
                    break;
                case "pt_PT.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_PORTUGUESE;
                    break;
                case "ro_RO.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_ROMANIAN;
                    break;
                case "ru_RU.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_RUSSIAN;
                    break;
                case "sr_RS.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_SERBIAN;
                    break;
                case "sk_SK.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_SLOVAK;
                    break;
                case "es_ES.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_SPANISH;
                    break;
                case "sv_SE.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_SWEDISH;
                    break;
                case "tr_TR.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_TURKISH;
                    break;
                case "zh_CN.utf8":
                    // The three Chinese locales each use a different resource key, so, unlike the
                    // English, Spanish, French and Portuguese pairs, the region does change the
                    // displayed name here.
                    strLaunguage = Resources.IDS_TXT_SIMPLECHINESE;
                    break;
                case "zh_HK.utf8":
                    strLaunguage = Resources.IDS_TXT_TRADITIONALCHINESE;
                    break;
                case "zh_TW.utf8":
                    // Completes the three Chinese variants; a Chinese locale with any other region
                    // code gets no name.
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_CHI;
                    break;
                case "ja_JP.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_JAPANESE;
                    break;
                case "hi_IN.utf8":
                    strLaunguage = Resources.SID_LANGUAGE_HINDI;
                    break;
                case "et_EE.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_ESTONIAN;
                    break;
                case "lv_LV.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_LATVIAN;
                    break;
                case "lt_LT.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_LITHUANIAN;
                    break;
                case "ar_AE.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_ARABIC;
                    break;
                case "fa_IR.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_FARSI;
                    break;
                case "th_TH.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_THA;
                    break;
                case "he_IL.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_HEB;
                    break;
                case "id_ID.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_INDONESIAN;
                    break;
                case "vi_VN.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_VIETNAMESE;
                    break;
                case "ur_PK.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_URDU;
                    break;
                case "af_ZA.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_AFRIKAANS;
                    break;
                case "zu_ZA.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_ZULU;
                    break;
                case "xh_ZA.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_XHOSA;
                    break;
                case "yo_NG.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_YORUBA;
                    break;
                case "ig_NG.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_IGBO;
                    break;
                case "ha_NG.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_HAUSA;
                    break;
                case "sw_KE.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_SWAHILI;
                    break;
                case "am_ET.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_AMHARIC;
                    break;
                case "ta_IN.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_TAMIL;
                    break;
                case "sl_SI.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_SLOVENIAN;
                    break;
                case "sq_AL.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_ALBANIAN;
                    break;
                case "uk_UA.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_UKRAINIAN;
                    break;
                case "kk_KZ.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_KAZAKH;
                    break;
                case "mk_MK.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_MACEDONIAN;
                    break;
                case "ms_MY.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_MALAY;
                    break;
                // This is the only label with text after ".utf8"; plain "uz_UZ.utf8" without the
                // "@cyrillic" modifier matches nothing and gives the empty string.
                case "uz_UZ.utf8@cyrillic":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_UZBEK;
                    break;
                case "az_AZ.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_AZERBAIJAN;
                    break;
                case "mn_MN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_MONGOLIA;
                    break;
                case "bs_BA.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_BOSNIAN;
                    break;
                case "bn_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_BENGALI;
                    break;
                case "te_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_TELUGU;
                    break;
                case "mr_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_MARATHI;
                    break;
                // Three-letter language codes such as this one need no special handling, since the
                // comparison covers the whole string rather than a fixed-width prefix.
                case "kok_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_KONKANI;
                    break;
                case "gu_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_GUJARATI;
                    break;
                case "kn_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_KANNADA;
                    break;
                case "ml_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_MALAYALAM;
                    break;
                case "or_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_ORIYA;
                    break;
                // The region here is PK, so an IN-region identifier for this language would not
                // match and would return empty.
                case "pa_PK.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_PUNJABI;
                    break;
                case "as_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_ASSMESE;
                    break;
                case "my_MM.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_BURMESE;
                    break;
                case "km_KH.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_KHMER;
                    break;
                // Another three-letter code; like the others it must match the whole identifier,
                // suffix included.
                case "ckb_IQ.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_SORANI;
                    break;
                case "ku_TR.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_KURMANJI;
                    break;
                // Labels can use a different resource key prefix from their neighbours; the only
                // effect is which string the resource lookup returns.
                case "mai_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_MAITHILI;
                    break;
                case "sat_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_SANTALI;
                    break;
                case "ks_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_KASHMIRI;
                    break;
                case "ne_NP.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_NEPALI;
                    break;
                case "sd_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_SINDHI;
                    break;
                case "mni_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_MANIPURI;
                    break;
                case "sa_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_SANSKRIT;
                    break;
                case "bh_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_BHILODI;
                    break;
                // Matched like every other label, as one whole, case-sensitive string.
                case "tu_IN.utf8":
                    strLaunguage = Resources.COM_SID_SETUP_LANGUAGES_TULU;
                    break;
                case "ka_GE.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_GEORGIAN;
                    break;
                // Last entry in the table. A new locale needs its own case with a break, so
                // control cannot fall through into another case. Without a matching resource entry
                // the code will not compile.
                case "hy_AM.utf8":
                    strLaunguage = Resources.SID_SETUP_LANGUAGE_ARMENIAN;
                    // If no case up to here matches, control leaves the switch with the initial
                    // empty string still in the out parameter.
                    break;
            }
        }
    }
}
