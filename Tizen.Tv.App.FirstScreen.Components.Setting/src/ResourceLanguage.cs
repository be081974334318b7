/*
 * Maps a language enum value to the display name shown for it, which is usually a localized
 * Resources string. Text logs every call, and a single switch then returns the string for the
 * value. Every named member has its own case; two of them return fixed literals instead of
 * resources. Anything without a case is logged again and gets the same text as Undefined, so the
 * method never returns an empty string from its default branch. The class holds no state.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Text;
using Newtonsoft.Json;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class ResourceLanguage
    {
        #region Enumeration
        /// <summary>
        /// Members are numbered implicitly from Korean as 0, in declaration order. Inserting or
        /// reordering members changes the number of every later one, which matters wherever these
        /// values are stored or cast from integers.
        /// </summary>
        public enum ETextType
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
            Slovakian,
            Akan,
            Twi,
            Ewe,
            Kasem,
            /// <summary>
            /// Valsalin888 and Gos are the last two members, so a new member added after them keeps
            /// all existing numbers unchanged.
            /// </summary>
            Valsalin888,
            Gos
        }
        #endregion

        #region Text
        /// <summary>
        /// Every named member has a case below, so the default branch is reached only by integers
        /// cast to the enum outside its defined values.
        /// </summary>
        static public string Text(ETextType type)
        {
            // Runs on every call, so a value without a case is logged twice. For an undefined
            // value, ToString prints the number: a cast of 999 logs "ETextType : 999".
            Logger.Debug("ETextType : " + type.ToString());
            switch (type)
            {
                // Korean through Serbian all read SID_LANGUAGE_ keys, so a new language in that
                // family needs one enum member and one case pair here.
                case ETextType.Korean :
                    return Resources.SID_LANGUAGE_KOREAN;
                case ETextType.German :
                    return Resources.SID_LANGUAGE_GERMAN;
                case ETextType.English :
                    return Resources.SID_LANGUAGE_ENGLISH;
                case ETextType.Spanish :
                    return Resources.SID_LANGUAGE_SPANISH;
                case ETextType.French :
                    return Resources.SID_LANGUAGE_FRENCH;
                case ETextType.Japanese :
                    return Resources.SID_LANGUAGE_JAPANESE;
                // TChinese, Chinese and SChinese each read a different resource key, so the three
                // stay distinguishable in the UI.
                case ETextType.TChinese :
                    return Resources.SID_LANGUAGE_T_CHINESE;
                case ETextType.Chinese :
                    return Resources.SID_LANGUAGE_CHINESE;
                case ETextType.SChinese :
                    return Resources.SID_LANGUAGE_S_CHINESE;
                // Undefined shares its resource with the default branch. From the returned text
                // alone, a caller cannot tell Undefined apart from an out-of-range value.
                case ETextType.Undefined :
                    return Resources.SID_UNDEFINED_MALEID;
                case ETextType.Italian :
                    return Resources.SID_LANGUAGE_ITALIAN;
                case ETextType.Russian :
                    return Resources.SID_LANGUAGE_RUSSIAN;
                case ETextType.Dutch :
                    return Resources.SID_LANGUAGE_DUTCH;
                case ETextType.Portuguese :
                    return Resources.SID_LANGUAGE_PORTUGUESE;
                case ETextType.Swedish :
                    return Resources.SID_LANGUAGE_SWEDISH;
                case ETextType.Bulgarian :
                    return Resources.SID_LANGUAGE_BULGARIAN;
                case ETextType.Croatian :
                    return Resources.SID_LANGUAGE_CROATIAN;
                case ETextType.Czech :
                    return Resources.SID_LANGUAGE_CZECH;
                case ETextType.Greek :
                    return Resources.SID_LANGUAGE_GREEK;
                case ETextType.Hungarian :
                    return Resources.SID_LANGUAGE_HUNGARIAN;
                case ETextType.Polish :
                    return Resources.SID_LANGUAGE_POLISH;
                case ETextType.Romanian :
                    return Resources.SID_LANGUAGE_ROMANIAN;
                case ETextType.Turkish :
                    return Resources.SID_LANGUAGE_TURKISH;
                case ETextType.Danish :
                    return Resources.SID_LANGUAGE_DANISH;
                case ETextType.Finnish :
                    return Resources.SID_LANGUAGE_FINNISH;
                case ETextType.Norwegian :
                    return Resources.SID_LANGUAGE_NORWEGIAN;
                case ETextType.Serbian :
                    return Resources.SID_LANGUAGE_SERBIAN;
                case ETextType.Welsh :
                    return Resources.SID_LANGUAGE_WELSH;
                case ETextType.Gaelic :
                    return Resources.SID_LANGUAGE_GAELIC;
                case ETextType.Irish :
                    return Resources.SID_LANGUAGE_IRISH;
                // Slovakia reads COM_SID_LANGUAGE_SLOVAKIAN, while Slovakian further down reads
                // SID_LANGUAGE_SLOVAKIAN. The two members map to separate resource keys, so their
                // texts can differ.
                case ETextType.Slovakia :
                    return Resources.COM_SID_LANGUAGE_SLOVAKIAN;
                case ETextType.Maori :
                    return Resources.SID_LANGUAGE_MAORI;
                // Mandarin and Cantonese have keys of their own and do not share the Chinese keys
                // above.
                case ETextType.Mandarin :
                    return Resources.SID_LANGUAGE_MANDARIN;
                case ETextType.Cantonese :
                    return Resources.SID_LANGUAGE_CANTONESE;
                case ETextType.Hindi :
                    return Resources.SID_LANGUAGE_HINDI;
                // Qaa, Qab and Qac map to the first, second and third entries of the SID_VO_ keys,
                // and Ad maps to SID_AD_PREMIX, not to a language name.
                case ETextType.Qaa :
                    return Resources.SID_VO_1ST;
                case ETextType.Qab :
                    return Resources.SID_VO_2ND;
                case ETextType.Qac :
                    return Resources.SID_VO_3TH;
                case ETextType.Ad :
                    return Resources.SID_AD_PREMIX;
                case ETextType.Catalan :
                    return Resources.SID_LANGUAGE_CATALAN;
                case ETextType.Valenciano :
                    return Resources.SID_LANGUAGE_VALENCIANO;
                case ETextType.Galician :
                    return Resources.SID_LANGUAGE_GALICIAN;
                case ETextType.Basque :
                    return Resources.SID_LANGUAGE_BASQUE;
                case ETextType.Tamil :
                    return Resources.TV_SID_TAMIL;
                // Auto is labelled with SID_PREFERRED, not with a word built from its member name.
                case ETextType.Auto :
                    return Resources.SID_PREFERRED;
                case ETextType.Estonian :
                    return Resources.SID_ESTONIAN;
                case ETextType.Arabic :
                    return Resources.SID_ARABIC;
                case ETextType.Thai :
                    return Resources.SID_THAI;
                case ETextType.Hebrew :
                    return Resources.SID_HEBREW;
                case ETextType.Indonesian :
                    return Resources.SID_INDONESIAN;
                case ETextType.Vietnamese :
                    return Resources.SID_VIETNAMESE;
                // Afrikaans through Amharic, like Estonian through Vietnamese above, read bare
                // SID_ keys without the SID_LANGUAGE_ prefix.
                case ETextType.Afrikaans :
                    return Resources.SID_AFRIKAANS;
                case ETextType.Zulu :
                    return Resources.SID_ZULU;
                case ETextType.Xhosa :
                    return Resources.SID_XHOSA;
                case ETextType.Yoruba :
                    return Resources.SID_YORUBA;
                case ETextType.Igbo :
                    return Resources.SID_IGBO;
                case ETextType.Hausa :
                    return Resources.SID_HAUSA;
                case ETextType.Swahili :
                    return Resources.SID_SWAHILI;
                case ETextType.Amharic :
                    return Resources.SID_AMHARIC;
                case ETextType.Lithuanian :
                    return Resources.SID_LITHUANIAN;
                case ETextType.Latvian :
                    return Resources.SID_LATVIAN;
                // Malay and, further down, Persian take their text from COM_BDP_ prefixed keys,
                // the only keys from that group in this switch.
                case ETextType.Malay :
                    return Resources.COM_BDP_SID_LANGUAGE_MALAY;
                case ETextType.Ndebele :
                    return Resources.TV_SID_NDEBELE;
                case ETextType.SohoNorthern :
                    return Resources.TV_SID_SOTHO_NORTHERN;
                case ETextType.SohoSouthern :
                    return Resources.TV_SID_SOTHO_SOUTHERN;
                case ETextType.Swati :
                    return Resources.TV_SID_SWATI;
                case ETextType.Tsonga :
                    return Resources.TV_SID_TSONGA;
                case ETextType.Tswana :
                    return Resources.TV_SID_TSWANA;
                case ETextType.Venda :
                    return Resources.TV_SID_VENDA;
                // Multiple yields one shared label and does not list languages, since Text
                // receives a single enum value and has nothing else to list.
                case ETextType.Multiple :
                    return Resources.TV_SID_MULTIPLE_LANGUAGE;
                // Ukraine reads a country-name key, SID_COUNTRY_UKRAINE, and not a SID_LANGUAGE_
                // key.
                case ETextType.Ukraine :
                    return Resources.SID_COUNTRY_UKRAINE;
                case ETextType.Persian :
                    return Resources.COM_BDP_SID_LANGUAGE_PERSIAN;
                case ETextType.Gaa :
                    return Resources.TV_SID_LANGUAGE_GAA;
                case ETextType.Nzema :
                    return Resources.TV_SID_LANGUAGE_NZEMA;
                case ETextType.Dagbani :
                    return Resources.TV_SID_LANGUAGE_DAGBANI;
                // Bengali through Assmese share the TV_SID_LAN_ prefix; Malaylam maps to
                // TV_SID_LAN_MALAYALAM.
                case ETextType.Bengali :
                    return Resources.TV_SID_LAN_BENGALI;
                case ETextType.Telugu :
                    return Resources.TV_SID_LAN_TELUGU;
                case ETextType.Marathi :
                    return Resources.TV_SID_LAN_MARATHI;
                case ETextType.Konkani :
                    return Resources.TV_SID_LAN_KONKANI;
                case ETextType.Gujarati :
                    return Resources.TV_SID_LAN_GUJARATI;
                case ETextType.Kannada :
                    return Resources.TV_SID_LAN_KANNADA;
                case ETextType.Malaylam :
                    return Resources.TV_SID_LAN_MALAYALAM;
                case ETextType.Oriya :
                    return Resources.TV_SID_LAN_ORIYA;
                case ETextType.Punjabi :
                    return Resources.TV_SID_LAN_PUNJABI;
                case ETextType.Assmese :
                    return Resources.TV_SID_LAN_ASSMESE;
                case ETextType.Slovakian :
                    return Resources.SID_LANGUAGE_SLOVAKIAN;
                // Akan, Twi, Ewe and Kasem use TV_SID_LANGUAGE_ keys, the same group as Gaa, Nzema
                // and Dagbani above.
                case ETextType.Akan :
                    return Resources.TV_SID_LANGUAGE_AKAN;
                case ETextType.Twi :
                    return Resources.TV_SID_LANGUAGE_TWI;
                case ETextType.Ewe :
                    return Resources.TV_SID_LANGUAGE_EWE;
                case ETextType.Kasem :
                    return Resources.TV_SID_LANGUAGE_KASEM;
                // Valsalin888 and Gos return fixed literals that are never translated.
                case ETextType.Valsalin888 :
                    return "888";
                case ETextType.Gos :
                    return "GOS";
                // In the audio-language and caption tables the default returns an empty string;
                // here it returns the Undefined text, so callers get a displayable label.
                default :
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    return Resources.SID_UNDEFINED_MALEID;
            }
        }
        #endregion
    }
}
