/*
 * Turns a language choice into the label shown for it. Callers pass a TextType member, and Text
 * returns the localized string that ResourceSettingHelper.Text looks up for the matching key, or a
 * fixed literal for the two members that have no key. Nothing here keeps state, so calls may come
 * in any order. Every declared member has its own case, so the closing default branch is reached
 * only by a value cast from an integer outside the declared members.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Holds no fields. Text is its only method, and it reads nothing but its argument and the
    /// shared ResourceSettingHelper lookup.
    /// </summary>
    public sealed class ResourceLanguage
    {
        #region text type define
        /// <summary>
        /// Members have no explicit values, so C# numbers them from 0 in declaration order: Korean
        /// is 0, Undefined 9, Auto 44, Kasem 90 and Bosnian 95. If a caller stores or casts these
        /// as integers, inserting a member anywhere but the end shifts every later value by one and
        /// changes what those stored numbers mean.
        /// </summary>
        public enum TextType
        {
            Korean,
            German,
            English,
            Spanish,
            French,
            Japanese,
            TChinese,
            Chinese,
            SChinese,
            /// <summary>
            /// Undefined is looked up with SID_UNDEFINED_MALEID, the same key the default branch of
            /// Text falls back to, so an unknown value and Undefined display identical text.
            /// </summary>
            Undefined,
            Italian,
            Russian,
            Dutch,
            Portuguese,
            Swedish,
            Bulgarian,
            Croatian,
            Czech,
            Greek,
            Hungarian,
            Polish,
            Romanian,
            Turkish,
            Danish,
            Finnish,
            Norwegian,
            Serbian,
            Welsh,
            Gaelic,
            Irish,
            /// <summary>
            /// Slovakia (value 30) and Slovakian (value 86) are separate members with different
            /// keys, COM_SID_LANGUAGE_SLOVAKIAN and SID_LANGUAGE_SLOVAKIAN, so their labels come
            /// from separate translation entries and may differ.
            /// </summary>
            Slovakia,
            Maori,
            Mandarin,
            Cantonese,
            Hindi,
            Qaa,
            Qab,
            Qac,
            Ad,
            Catalan,
            Valenciano,
            Galician,
            Basque,
            Tamil,
            /// <summary>
            /// Auto sits between Tamil and Estonian with value 44. Text shows it with the
            /// SID_PREFERRED key rather than a language name.
            /// </summary>
            Auto,
            Estonian,
            Arabic,
            Thai,
            Hebrew,
            Indonesian,
            Vietnamese,
            Afrikaans,
            Zulu,
            Xhosa,
            Yoruba,
            Igbo,
            Hausa,
            Swahili,
            Amharic,
            Lithuanian,
            Latvian,
            Malay,
            Ndebele,
            SohoNorthern,
            SohoSouthern,
            Swati,
            Tsonga,
            Tswana,
            Venda,
            Multiple,
            /// <summary>
            /// Text labels Ukraine with the country key SID_COUNTRY_UKRAINE, not a SID_LANGUAGE_
            /// key, so its text is whatever that country entry holds.
            /// </summary>
            Ukraine,
            Persian,
            Gaa,
            Nzema,
            Dagbani,
            Bengali,
            Telugu,
            Marathi,
            Konkani,
            Gujarati,
            Kannada,
            Malaylam,
            Oriya,
            Punjabi,
            Assmese,
            /// <summary>
            /// Slovenian is declared here with value 85, but its case in Text sits among the early
            /// European languages. Switch cases match by value, so their order inside the switch
            /// has no effect on the result.
            /// </summary>
            Slovenian,
            Slovakian,
            Akan,
            Twi,
            Ewe,
            Kasem,
            /// <summary>
            /// Valsalin888 and Gos are not localized; their labels are fixed literals.
            /// </summary>
            Valsalin888,
            Gos,
            Albanian,
            Macedonian,
            Bosnian,
        };
        #endregion

        /// <summary>
        /// Each case returns at once, so each call looks up exactly one key. Keys come from several
        /// prefix families, such as SID_LANGUAGE_, SID_, TV_SID_, TV_SID_LAN_, COM_TV_SID_ and
        /// COM_BDP_SID_. A lookup depends only on the key string, so renaming a member leaves its
        /// label unchanged but editing a key changes it.
        /// </summary>
        public static string Text(TextType type)
        {
            // Logs the member name on every call, before any lookup, so the log shows each
            // requested value even when the default branch supplies the label.
            FSLogger.Debug("ETextType : " + type.ToString());
            switch (type)
            {
                case TextType.Korean:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_KOREAN");
                case TextType.German:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_GERMAN");
                case TextType.English:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_ENGLISH");
                case TextType.Spanish:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_SPANISH");
                case TextType.French:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_FRENCH");
                case TextType.Japanese:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_JAPANESE");
                // TChinese, Chinese and SChinese each have their own key, so the three labels can
                // differ from one translation table to another.
                case TextType.TChinese:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_T_CHINESE");
                case TextType.Chinese:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_CHINESE");
                case TextType.SChinese:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_S_CHINESE");
                case TextType.Undefined:
                    return ResourceSettingHelper.Text("SID_UNDEFINED_MALEID");
                case TextType.Italian:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_ITALIAN");
                case TextType.Russian:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_RUSSIAN");
                case TextType.Dutch:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_DUTCH");
                case TextType.Portuguese:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_PORTUGUESE");
                case TextType.Swedish:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_SWEDISH");
                case TextType.Bulgarian:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_BULGARIAN");
                case TextType.Croatian:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_CROATIAN");
                case TextType.Czech:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_CZECH");
                case TextType.Greek:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_GREEK");
                case TextType.Hungarian:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_HUNGARIAN");
                case TextType.Polish:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_POLISH");
                case TextType.Romanian:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_ROMANIAN");
                case TextType.Turkish:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_TURKISH");
                case TextType.Danish:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_DANISH");
                case TextType.Finnish:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_FINNISH");
                case TextType.Norwegian:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_NORWEGIAN");
                case TextType.Serbian:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_SERBIAN");
                case TextType.Welsh:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_WELSH");
                case TextType.Gaelic:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_GAELIC");
                case TextType.Irish:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_IRISH");
                case TextType.Slovenian:
                    return ResourceSettingHelper.Text("COM_TV_SID_SLOVENIAN");
                case TextType.Slovakia:
                    return ResourceSettingHelper.Text("COM_SID_LANGUAGE_SLOVAKIAN");
                case TextType.Maori:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_MAORI");
                case TextType.Mandarin:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_MANDARIN");
                case TextType.Cantonese:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_CANTONESE");
                case TextType.Hindi:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_HINDI");
                // Qaa, Qab and Qac map to the ordinal keys SID_VO_1ST, SID_VO_2ND and SID_VO_3TH,
                // and Ad maps to SID_AD_PREMIX, not to language-name keys.
                case TextType.Qaa:
                    return ResourceSettingHelper.Text("SID_VO_1ST");
                case TextType.Qab:
                    return ResourceSettingHelper.Text("SID_VO_2ND");
                case TextType.Qac:
                    return ResourceSettingHelper.Text("SID_VO_3TH");
                case TextType.Ad:
                    return ResourceSettingHelper.Text("SID_AD_PREMIX");
                case TextType.Catalan:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_CATALAN");
                case TextType.Valenciano:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_VALENCIANO");
                case TextType.Galician:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_GALICIAN");
                case TextType.Basque:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_BASQUE");
                case TextType.Tamil:
                    return ResourceSettingHelper.Text("TV_SID_TAMIL");
                case TextType.Auto:
                    return ResourceSettingHelper.Text("SID_PREFERRED");
                case TextType.Estonian:
                    return ResourceSettingHelper.Text("SID_ESTONIAN");
                case TextType.Arabic:
                    return ResourceSettingHelper.Text("SID_ARABIC");
                case TextType.Thai:
                    return ResourceSettingHelper.Text("SID_THAI");
                case TextType.Hebrew:
                    return ResourceSettingHelper.Text("SID_HEBREW");
                case TextType.Indonesian:
                    return ResourceSettingHelper.Text("SID_INDONESIAN");
                case TextType.Vietnamese:
                    return ResourceSettingHelper.Text("SID_VIETNAMESE");
                case TextType.Afrikaans:
                    return ResourceSettingHelper.Text("SID_AFRIKAANS");
                case TextType.Zulu:
                    return ResourceSettingHelper.Text("SID_ZULU");
                case TextType.Xhosa:
                    return ResourceSettingHelper.Text("SID_XHOSA");
                case TextType.Yoruba:
                    return ResourceSettingHelper.Text("SID_YORUBA");
                case TextType.Igbo:
                    return ResourceSettingHelper.Text("SID_IGBO");
                case TextType.Hausa:
                    return ResourceSettingHelper.Text("SID_HAUSA");
                case TextType.Swahili:
                    return ResourceSettingHelper.Text("SID_SWAHILI");
                case TextType.Amharic:
                    return ResourceSettingHelper.Text("SID_AMHARIC");
                case TextType.Lithuanian:
                    return ResourceSettingHelper.Text("SID_LITHUANIAN");
                case TextType.Latvian:
                    return ResourceSettingHelper.Text("SID_LATVIAN");
                case TextType.Malay:
                    return ResourceSettingHelper.Text("COM_BDP_SID_LANGUAGE_MALAY");
                case TextType.Ndebele:
                    return ResourceSettingHelper.Text("TV_SID_NDEBELE");
                // SohoNorthern and SohoSouthern look up TV_SID_SOTHO_NORTHERN and
                // TV_SID_SOTHO_SOUTHERN. Member name and key are spelled differently here, so
                // search by the key when tracing where a label comes from.
                case TextType.SohoNorthern:
                    return ResourceSettingHelper.Text("TV_SID_SOTHO_NORTHERN");
                case TextType.SohoSouthern:
                    return ResourceSettingHelper.Text("TV_SID_SOTHO_SOUTHERN");
                case TextType.Swati:
                    return ResourceSettingHelper.Text("TV_SID_SWATI");
                case TextType.Tsonga:
                    return ResourceSettingHelper.Text("TV_SID_TSONGA");
                case TextType.Tswana:
                    return ResourceSettingHelper.Text("TV_SID_TSWANA");
                case TextType.Venda:
                    return ResourceSettingHelper.Text("TV_SID_VENDA");
                // Multiple is labelled through TV_SID_MULTIPLE_LANGUAGE, and Ukraine through a
                // country key, so not every member resolves to a single language name.
                case TextType.Multiple:
                    return ResourceSettingHelper.Text("TV_SID_MULTIPLE_LANGUAGE");
                case TextType.Ukraine:
                    return ResourceSettingHelper.Text("SID_COUNTRY_UKRAINE");
                case TextType.Persian:
                    return ResourceSettingHelper.Text("COM_BDP_SID_LANGUAGE_PERSIAN");
                // Gaa, Nzema, Dagbani, Akan, Twi, Ewe and Kasem all use the TV_SID_LANGUAGE_
                // prefix, unlike Ndebele through Venda, which use TV_SID_ alone.
                case TextType.Gaa:
                    return ResourceSettingHelper.Text("TV_SID_LANGUAGE_GAA");
                case TextType.Nzema:
                    return ResourceSettingHelper.Text("TV_SID_LANGUAGE_NZEMA");
                case TextType.Dagbani:
                    return ResourceSettingHelper.Text("TV_SID_LANGUAGE_DAGBANI");
                // Bengali through Assmese share the TV_SID_LAN_ prefix. Malaylam looks up
                // TV_SID_LAN_MALAYALAM, so its key and member name are not spelled the same.
                case TextType.Bengali:
                    return ResourceSettingHelper.Text("TV_SID_LAN_BENGALI");
                case TextType.Telugu:
                    return ResourceSettingHelper.Text("TV_SID_LAN_TELUGU");
                case TextType.Marathi:
                    return ResourceSettingHelper.Text("TV_SID_LAN_MARATHI");
                case TextType.Konkani:
                    return ResourceSettingHelper.Text("TV_SID_LAN_KONKANI");
                case TextType.Gujarati:
                    return ResourceSettingHelper.Text("TV_SID_LAN_GUJARATI");
                case TextType.Kannada:
                    return ResourceSettingHelper.Text("TV_SID_LAN_KANNADA");
                case TextType.Malaylam:
                    return ResourceSettingHelper.Text("TV_SID_LAN_MALAYALAM");
                case TextType.Oriya:
                    return ResourceSettingHelper.Text("TV_SID_LAN_ORIYA");
                case TextType.Punjabi:
                    return ResourceSettingHelper.Text("TV_SID_LAN_PUNJABI");
                case TextType.Assmese:
                    return ResourceSettingHelper.Text("TV_SID_LAN_ASSMESE");
                case TextType.Slovakian:
                    return ResourceSettingHelper.Text("SID_LANGUAGE_SLOVAKIAN");
                case TextType.Akan:
                    return ResourceSettingHelper.Text("TV_SID_LANGUAGE_AKAN");
                case TextType.Twi:
                    return ResourceSettingHelper.Text("TV_SID_LANGUAGE_TWI");
                case TextType.Ewe:
                    return ResourceSettingHelper.Text("TV_SID_LANGUAGE_EWE");
                case TextType.Kasem:
                    return ResourceSettingHelper.Text("TV_SID_LANGUAGE_KASEM");
                case TextType.Valsalin888:
                    return "888";
                case TextType.Gos:
                    return "GOS";
                // Albanian, Macedonian and Bosnian follow the two literal members, with values 93
                // to 95. Bosnian takes its label from a TV_SID_HOTEL_LANGUAGE_ key.
                case TextType.Albanian:
                    return ResourceSettingHelper.Text("COM_TV_SID_ALBANIAN");
                case TextType.Macedonian:
                    return ResourceSettingHelper.Text("COM_TV_SID_MACEDONIAN");
                case TextType.Bosnian:
                    return ResourceSettingHelper.Text("TV_SID_HOTEL_LANGUAGE_BOSNIAN");
                // Unlike the defaults in ResourceMessage and ResourceGameMode, which return an
                // empty string, this one returns the same label as TextType.Undefined after
                // logging the value, so callers still get displayable text.
                default:
                    FSLogger.Debug("Wrong type !!! : " + type.ToString());
                    return ResourceSettingHelper.Text("SID_UNDEFINED_MALEID");
            }
        }
    }
}
