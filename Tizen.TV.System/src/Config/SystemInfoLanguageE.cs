namespace Tizen.TV.System.Config
{
    /// <summary>
    /// The values index the interface languages. Values 0 to 114 are contiguous and the sentinel
    /// marks the end.
    /// </summary>
    public enum SystemInfoLanguageE : uint   /**< System settings for available languages. */
    {
        /// <summary>
        /// Both Min and Kor are 0. Iterating from Min therefore starts at Korean, and reversing the
        /// number to a name may return either of the two.
        /// </summary>
        SystemInfoLanguageMin = 0,
        SystemInfoLanguageKor = 0,
        SystemInfoLanguageEngUs = 1,
        SystemInfoLanguageSpaUs = 2,  /**< Spanish for Latin American */
        SystemInfoLanguageFraUs = 3,    /**< French for Canadian French */
        SystemInfoLanguagePorUs = 4,    /**< Portuguese for Latin American Portuguese */
        SystemInfoLanguageBul = 5,
        SystemInfoLanguageCro = 6,
        SystemInfoLanguageCze = 7,
        SystemInfoLanguageDan = 8,
        SystemInfoLanguageDut = 9,
        SystemInfoLanguageFin = 10,
        SystemInfoLanguageFra = 11,
        SystemInfoLanguageDeu = 12,
        SystemInfoLanguageGre = 13,
        SystemInfoLanguageHun = 14,
        SystemInfoLanguageIta = 15,
        SystemInfoLanguageNor = 16,
        SystemInfoLanguageEng = 17,
        SystemInfoLanguagePol = 18,
        SystemInfoLanguagePor = 19,
        SystemInfoLanguageRom = 20,
        SystemInfoLanguageRus = 21,
        SystemInfoLanguageSer = 22,
        SystemInfoLanguageSlk = 23,
        SystemInfoLanguageSpa = 24,
        SystemInfoLanguageSwe = 25,
        SystemInfoLanguageTur = 26,
        /// <summary>
        /// This entry and the next two are kept only so existing stored values still decode. Their
        /// numbers must stay fixed.
        /// </summary>
        SystemInfoLanguageChi = 27,  /** < Simplified Chinese for Europe, Remains for backward compatibility */
        SystemInfoLanguageHkg = 28,    /** < Traditional Chinese for HK, Remains for backward compatibility*/
        SystemInfoLanguageTpe = 29,  /** < Taiwanese for Taiwan, Remains for backward compatibility*/
        SystemInfoLanguageJpn = 30,   /** < Japanese*/
        SystemInfoLanguageMao = 31,
        SystemInfoLanguageCmn = 32,
        SystemInfoLanguageYue = 33,
        SystemInfoLanguageHin = 34,
        SystemInfoLanguageEst = 35,
        SystemInfoLanguageLat = 36,
        SystemInfoLanguageLtu = 37,
        SystemInfoLanguageAra = 38,   /** < new Arabic multi language*/
        SystemInfoLanguagePer = 39,   /** < Persian (Iran) Farsi*/
        SystemInfoLanguageQaa = 40,  /** < The language code for the Undefined. Android only*/
        SystemInfoLanguageAd = 41,    /** < Andorran language Tizen only.*/
        SystemInfoLanguageCat = 42,   /** < Catalan language Tizen only.*/
        SystemInfoLanguageVal = 43,   /** < Valencian language Tizen only.*/
        SystemInfoLanguageTha = 44,   /** < Tai language */
        SystemInfoLanguageHeb = 45,   /** < Hebrew */
        SystemInfoLanguageInd = 46,    /** < Indonesian */
        SystemInfoLanguageVie = 47,   /** < Vietnamese */
        SystemInfoLanguageUrd = 48,   /** < Urdu pakistan*/
        SystemInfoLanguageAfr = 49,   /** < Afrikaans*/
        SystemInfoLanguageZul = 50,   /** < Zulu*/
        SystemInfoLanguageXho = 51,    /** < Xhosa*/
        SystemInfoLanguageYor = 52,   /** < Yoruba*/
        SystemInfoLanguageIgb = 53,    /** < Igbo Language*/
        SystemInfoLanguageHau = 54,   /** < Hausa Language*/
        SystemInfoLanguageSwa = 55,   /** < Swahili Language*/
        SystemInfoLanguageAmh = 56,    /** < Amharic Language*/
        SystemInfoLanguageTam = 57,   /** < Tamil India Language*/
        SystemInfoLanguageIra = 58,   /** < Farsi - Persian Iran Language*/
        SystemInfoLanguageFil = 59,   /** < Filipino Language*/
        SystemInfoLanguageLit = 60,   /** < Lithuanian language */
        SystemInfoLanguageLav = 61,   /** < Latvian language */
        SystemInfoLanguageSlv = 62,   /** < Slovenian language */
        SystemInfoLanguageAlb = 63,   /** < Albanian language */
        SystemInfoLanguageUkr = 64,   /** < Ukrainian language */
        SystemInfoLanguageKaz = 65,   /** < Kazakh language */
        SystemInfoLanguageMkd = 66,   /** < Macedonian (FYROM) language */
        SystemInfoLanguageMay = 67,   /** < Malay language */
        SystemInfoLanguageWel = 68,   /** < Welsh language */
        SystemInfoLanguageGla = 69,   /** < Scottish - Gaelic Language */
        SystemInfoLanguageIri = 70,   /** < Irish gaelic language */
        /**< 71 ~ 83 SA specific languages*/
        SystemInfoLanguageAka = 71,    /** < Akan language */
        SystemInfoLanguageTwi = 72,   /** < Twi language */
        SystemInfoLanguageEwe = 73,   /** < Ewe language */
        SystemInfoLanguageGaa = 74,   /** < Ga language */
        SystemInfoLanguageNzi = 75,   /** < Nzima langauge */
        SystemInfoLanguageNbl = 76,    /** < South Nedbele Language*/
        SystemInfoLanguageNso = 77,   /** < Pedi (Northern Soto) Language*/
        SystemInfoLanguageSot = 78,   /** < South Sotho Language*/
        SystemInfoLanguageSsw = 79,   /** < Siswati Language*/
        SystemInfoLanguageTso = 80,   /** < Xitsonga Language*/
        SystemInfoLanguageTsn = 81,   /** < Setswana Language*/
        SystemInfoLanguageVen = 82,   /** < Venda langauge*/
        SystemInfoLanguageOther = 83,  /** < Other language*/
        SystemInfoLanguageUzb = 84,       /**< Uzbek language*/
        SystemInfoLanguageAze = 85,       /**< Azerbaijani language*/
        SystemInfoLanguageMon = 86,       /**< Mongolian language*/
        SystemInfoLanguageBos = 87,       /**< Bosnian language for SA*/
        SystemInfoLanguageBen = 88,       /**< Bengali for SA*/
        SystemInfoLanguageTel = 89,       /**< Telugu for SA*/
        SystemInfoLanguageMar = 90,       /**< Marathi for SA*/
        SystemInfoLanguageKok = 91,       /**< Konkani for SA*/
        SystemInfoLanguageGuj = 92,       /**< Gujarati for SA*/
        SystemInfoLanguageKan = 93,       /**< Kannada for SA*/
        SystemInfoLanguageMal = 94,       /**< Malayalam for SA*/
        SystemInfoLanguageOri = 95,       /**< Oriya for SA*/
        SystemInfoLanguagePan = 96,       /**< Punjabi for SA*/
        SystemInfoLanguageAsm = 97,       /**< Assamese for SA*/
        SystemInfoLanguageMya = 98,       /**< Burmese(language of Myanmar) */
        SystemInfoLanguageCam = 99,       /**< Central Khmer (Cambodian language Khmer )*/
        SystemInfoLanguageSor = 100,            /**< Central Kurdish */
        SystemInfoLanguageKur = 101,            /**< Kurdish (kurdish, Northern language )*/
        SystemInfoLanguageMai = 102,            /**< Maithili */
        SystemInfoLanguageSan = 103,            /**< Sanskrit (Samskrta) */
        SystemInfoLanguageKas = 104,        /**< Kashmiri (Nepal) Language*/
        SystemInfoLanguageNep = 105,        /**< Nepali (Nepal) Language*/
        SystemInfoLanguageSin = 106,        /**< Sinhala (Sri Lanka) Language*/
        SystemInfoLanguageMan = 107,       /**< Manipuri (Nepal) Language*/
        SystemInfoLanguageSkr = 108,       /**< Seraiki (Pakistan) Language*/
        SystemInfoLanguageBhi = 109,       /**< Bhili (India) Language*/
        SystemInfoLanguageTul = 110,       /**< Tulu (India) Language*/
        SystemInfoLanguageGeo = 111,       /**< Georgian */
        SystemInfoLanguageArm = 112,       /**< Armenian */
        SystemInfoLanguageArb = 113,       /**< standard arabic for TVs */
        SystemInfoLanguageFsi = 114,       /**< farsi persian for TVs */
        /// <summary>
        /// This member has no explicit value, so it becomes 114 + 1 = 115, which is the count of
        /// language values. A loop over Min &lt;= x &lt; Max visits 115 values, and adding a
        /// language before Max raises it automatically.
        /// </summary>
        SystemInfoLanguageMax	/**< max number of language enum */
    }
}
