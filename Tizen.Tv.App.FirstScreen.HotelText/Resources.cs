// The hotel texts, read through the resource manager from Resources.resx (English, from the names).
namespace Tizen.Tv.App.FirstScreen.HotelText
{
    using System.Globalization;
    using System.Resources;

    public class Resources
    {
        static ResourceManager resourceMan;

        public static ResourceManager ResourceManager => resourceMan ??= new ResourceManager("Tizen.Tv.App.FirstScreen.HotelText.Resources", typeof(Resources).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string COM_SID_CHECK_ANTENNA_CABLE_BOX_CONNECTED => ResourceManager.GetString("COM_SID_CHECK_ANTENNA_CABLE_BOX_CONNECTED", Culture);
        public static string COM_SID_SETUP_LANGUAGES_ASSMESE => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_ASSMESE", Culture);
        public static string COM_SID_SETUP_LANGUAGES_AZERBAIJAN => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_AZERBAIJAN", Culture);
        public static string COM_SID_SETUP_LANGUAGES_BENGALI => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_BENGALI", Culture);
        public static string COM_SID_SETUP_LANGUAGES_BHILODI => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_BHILODI", Culture);
        public static string COM_SID_SETUP_LANGUAGES_BOSNIAN => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_BOSNIAN", Culture);
        public static string COM_SID_SETUP_LANGUAGES_GUJARATI => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_GUJARATI", Culture);
        public static string COM_SID_SETUP_LANGUAGES_KANNADA => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_KANNADA", Culture);
        public static string COM_SID_SETUP_LANGUAGES_KASHMIRI => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_KASHMIRI", Culture);
        public static string COM_SID_SETUP_LANGUAGES_KONKANI => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_KONKANI", Culture);
        public static string COM_SID_SETUP_LANGUAGES_MAITHILI => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_MAITHILI", Culture);
        public static string COM_SID_SETUP_LANGUAGES_MALAYALAM => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_MALAYALAM", Culture);
        public static string COM_SID_SETUP_LANGUAGES_MANIPURI => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_MANIPURI", Culture);
        public static string COM_SID_SETUP_LANGUAGES_MARATHI => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_MARATHI", Culture);
        public static string COM_SID_SETUP_LANGUAGES_MONGOLIA => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_MONGOLIA", Culture);
        public static string COM_SID_SETUP_LANGUAGES_NEPALI => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_NEPALI", Culture);
        public static string COM_SID_SETUP_LANGUAGES_ORIYA => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_ORIYA", Culture);
        public static string COM_SID_SETUP_LANGUAGES_PUNJABI => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_PUNJABI", Culture);
        public static string COM_SID_SETUP_LANGUAGES_SANSKRIT => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_SANSKRIT", Culture);
        public static string COM_SID_SETUP_LANGUAGES_SANTALI => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_SANTALI", Culture);
        public static string COM_SID_SETUP_LANGUAGES_SINDHI => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_SINDHI", Culture);
        public static string COM_SID_SETUP_LANGUAGES_TELUGU => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_TELUGU", Culture);
        public static string COM_SID_SETUP_LANGUAGES_TULU => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_TULU", Culture);
        public static string COM_SID_SETUP_LANGUAGES_UZBEK => ResourceManager.GetString("COM_SID_SETUP_LANGUAGES_UZBEK", Culture);
        public static string IDS_TXT_SIMPLECHINESE => ResourceManager.GetString("IDS_TXT_SIMPLECHINESE", Culture);
        public static string IDS_TXT_TRADITIONALCHINESE => ResourceManager.GetString("IDS_TXT_TRADITIONALCHINESE", Culture);
        public static string SID_LANGUAGE => ResourceManager.GetString("SID_LANGUAGE", Culture);
        public static string SID_LANGUAGE_HINDI => ResourceManager.GetString("SID_LANGUAGE_HINDI", Culture);
        public static string SID_SETTINGS => ResourceManager.GetString("SID_SETTINGS", Culture);
        public static string SID_SETUP_LANGUAGE_AFRIKAANS => ResourceManager.GetString("SID_SETUP_LANGUAGE_AFRIKAANS", Culture);
        public static string SID_SETUP_LANGUAGE_ALBANIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_ALBANIAN", Culture);
        public static string SID_SETUP_LANGUAGE_AMHARIC => ResourceManager.GetString("SID_SETUP_LANGUAGE_AMHARIC", Culture);
        public static string SID_SETUP_LANGUAGE_ARABIC => ResourceManager.GetString("SID_SETUP_LANGUAGE_ARABIC", Culture);
        public static string SID_SETUP_LANGUAGE_ARMENIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_ARMENIAN", Culture);
        public static string SID_SETUP_LANGUAGE_BULGARIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_BULGARIAN", Culture);
        public static string SID_SETUP_LANGUAGE_BURMESE => ResourceManager.GetString("SID_SETUP_LANGUAGE_BURMESE", Culture);
        public static string SID_SETUP_LANGUAGE_CHI => ResourceManager.GetString("SID_SETUP_LANGUAGE_CHI", Culture);
        public static string SID_SETUP_LANGUAGE_CROATIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_CROATIAN", Culture);
        public static string SID_SETUP_LANGUAGE_CZECH => ResourceManager.GetString("SID_SETUP_LANGUAGE_CZECH", Culture);
        public static string SID_SETUP_LANGUAGE_DANISH => ResourceManager.GetString("SID_SETUP_LANGUAGE_DANISH", Culture);
        public static string SID_SETUP_LANGUAGE_DUTCH => ResourceManager.GetString("SID_SETUP_LANGUAGE_DUTCH", Culture);
        public static string SID_SETUP_LANGUAGE_ENGLISH => ResourceManager.GetString("SID_SETUP_LANGUAGE_ENGLISH", Culture);
        public static string SID_SETUP_LANGUAGE_ESTONIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_ESTONIAN", Culture);
        public static string SID_SETUP_LANGUAGE_FARSI => ResourceManager.GetString("SID_SETUP_LANGUAGE_FARSI", Culture);
        public static string SID_SETUP_LANGUAGE_FINNISH => ResourceManager.GetString("SID_SETUP_LANGUAGE_FINNISH", Culture);
        public static string SID_SETUP_LANGUAGE_FRENCH => ResourceManager.GetString("SID_SETUP_LANGUAGE_FRENCH", Culture);
        public static string SID_SETUP_LANGUAGE_GEORGIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_GEORGIAN", Culture);
        public static string SID_SETUP_LANGUAGE_GERMAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_GERMAN", Culture);
        public static string SID_SETUP_LANGUAGE_GREEK => ResourceManager.GetString("SID_SETUP_LANGUAGE_GREEK", Culture);
        public static string SID_SETUP_LANGUAGE_HAUSA => ResourceManager.GetString("SID_SETUP_LANGUAGE_HAUSA", Culture);
        public static string SID_SETUP_LANGUAGE_HEB => ResourceManager.GetString("SID_SETUP_LANGUAGE_HEB", Culture);
        public static string SID_SETUP_LANGUAGE_HUNGARIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_HUNGARIAN", Culture);
        public static string SID_SETUP_LANGUAGE_IGBO => ResourceManager.GetString("SID_SETUP_LANGUAGE_IGBO", Culture);
        public static string SID_SETUP_LANGUAGE_INDONESIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_INDONESIAN", Culture);
        public static string SID_SETUP_LANGUAGE_ITALIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_ITALIAN", Culture);
        public static string SID_SETUP_LANGUAGE_JAPANESE => ResourceManager.GetString("SID_SETUP_LANGUAGE_JAPANESE", Culture);
        public static string SID_SETUP_LANGUAGE_KAZAKH => ResourceManager.GetString("SID_SETUP_LANGUAGE_KAZAKH", Culture);
        public static string SID_SETUP_LANGUAGE_KHMER => ResourceManager.GetString("SID_SETUP_LANGUAGE_KHMER", Culture);
        public static string SID_SETUP_LANGUAGE_KOREAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_KOREAN", Culture);
        public static string SID_SETUP_LANGUAGE_KURMANJI => ResourceManager.GetString("SID_SETUP_LANGUAGE_KURMANJI", Culture);
        public static string SID_SETUP_LANGUAGE_LATVIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_LATVIAN", Culture);
        public static string SID_SETUP_LANGUAGE_LITHUANIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_LITHUANIAN", Culture);
        public static string SID_SETUP_LANGUAGE_MACEDONIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_MACEDONIAN", Culture);
        public static string SID_SETUP_LANGUAGE_MALAY => ResourceManager.GetString("SID_SETUP_LANGUAGE_MALAY", Culture);
        public static string SID_SETUP_LANGUAGE_NORWEGIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_NORWEGIAN", Culture);
        public static string SID_SETUP_LANGUAGE_POLISH => ResourceManager.GetString("SID_SETUP_LANGUAGE_POLISH", Culture);
        public static string SID_SETUP_LANGUAGE_PORTUGUESE => ResourceManager.GetString("SID_SETUP_LANGUAGE_PORTUGUESE", Culture);
        public static string SID_SETUP_LANGUAGE_ROMANIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_ROMANIAN", Culture);
        public static string SID_SETUP_LANGUAGE_RUSSIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_RUSSIAN", Culture);
        public static string SID_SETUP_LANGUAGE_SERBIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_SERBIAN", Culture);
        public static string SID_SETUP_LANGUAGE_SLOVAK => ResourceManager.GetString("SID_SETUP_LANGUAGE_SLOVAK", Culture);
        public static string SID_SETUP_LANGUAGE_SLOVENIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_SLOVENIAN", Culture);
        public static string SID_SETUP_LANGUAGE_SORANI => ResourceManager.GetString("SID_SETUP_LANGUAGE_SORANI", Culture);
        public static string SID_SETUP_LANGUAGE_SPANISH => ResourceManager.GetString("SID_SETUP_LANGUAGE_SPANISH", Culture);
        public static string SID_SETUP_LANGUAGE_SWAHILI => ResourceManager.GetString("SID_SETUP_LANGUAGE_SWAHILI", Culture);
        public static string SID_SETUP_LANGUAGE_SWEDISH => ResourceManager.GetString("SID_SETUP_LANGUAGE_SWEDISH", Culture);
        public static string SID_SETUP_LANGUAGE_TAMIL => ResourceManager.GetString("SID_SETUP_LANGUAGE_TAMIL", Culture);
        public static string SID_SETUP_LANGUAGE_THA => ResourceManager.GetString("SID_SETUP_LANGUAGE_THA", Culture);
        public static string SID_SETUP_LANGUAGE_TURKISH => ResourceManager.GetString("SID_SETUP_LANGUAGE_TURKISH", Culture);
        public static string SID_SETUP_LANGUAGE_UKRAINIAN => ResourceManager.GetString("SID_SETUP_LANGUAGE_UKRAINIAN", Culture);
        public static string SID_SETUP_LANGUAGE_URDU => ResourceManager.GetString("SID_SETUP_LANGUAGE_URDU", Culture);
        public static string SID_SETUP_LANGUAGE_VIETNAMESE => ResourceManager.GetString("SID_SETUP_LANGUAGE_VIETNAMESE", Culture);
        public static string SID_SETUP_LANGUAGE_XHOSA => ResourceManager.GetString("SID_SETUP_LANGUAGE_XHOSA", Culture);
        public static string SID_SETUP_LANGUAGE_YORUBA => ResourceManager.GetString("SID_SETUP_LANGUAGE_YORUBA", Culture);
        public static string SID_SETUP_LANGUAGE_ZULU => ResourceManager.GetString("SID_SETUP_LANGUAGE_ZULU", Culture);
        public static string TV_SID_AGREE_TERMS_CONDITIONS_FEATURE_NOW => ResourceManager.GetString("TV_SID_AGREE_TERMS_CONDITIONS_FEATURE_NOW", Culture);
        public static string TV_SID_EDEN_HOME_SETUP_TV_ENJOY_BETTER_VIEWING_EX => ResourceManager.GetString("TV_SID_EDEN_HOME_SETUP_TV_ENJOY_BETTER_VIEWING_EX", Culture);
        public static string TV_SID_EDEN_TERMS_AND_POLISH_SETUP => ResourceManager.GetString("TV_SID_EDEN_TERMS_AND_POLISH_SETUP", Culture);
        public static string TV_SID_SET_UP_TV => ResourceManager.GetString("TV_SID_SET_UP_TV", Culture);
    }
}
