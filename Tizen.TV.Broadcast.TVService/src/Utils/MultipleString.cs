/*
 * Maps a packed three-character language code to a LanguageCode by lowering its letters and
 * searching a fixed table of alias rows. ISO639LanguageCode supplies the packed values, with the
 * first character in bits 16 to 23, the second in bits 8 to 15 and the third in bits 0 to 7. In
 * MTSSIGroup, column 0 of each row is the result and the later columns are the inputs that map to
 * it, with -1 padding. A row whose column 0 is -1 ends the table. MultipleSound checks the
 * privilege, normalises the input with LowerLangCode, scans rows top to bottom and returns the
 * first match, or LanguageCode.Unknown.
 */
using System;

using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.Utils
{
    /// <summary>
    /// This provides utilities for handling MultipleString.
    /// </summary>
    /// <since_tizen> 2.3 </since_tizen>
    public class MultipleString
    {
        /// <summary>
        /// The constructor is internal and every public member is static, so callers outside the
        /// assembly use the class without creating instances.
        /// </summary>
        internal MultipleString()
        {
        }

        /// <summary>
        /// Lowers only the letters of a packed code and keeps every byte in its place, so codes
        /// given in upper case match the lower-case values in the table.
        /// </summary>
        private static uint LowerLangCode(uint langCode)
        {
            // Each of the three low bytes becomes one char, from 0 to 255, so char methods can
            // test and convert it.
            char[] code = new char[3];
            // The masks take bits 16 to 23, 8 to 15 and 0 to 7, in the same layout the enum values
            // use.
            code[0] = (char)((langCode & 0x00ff0000) >> 16);
            code[1] = (char)((langCode & 0x0000ff00) >> 8);
            code[2] = (char)(langCode & 0x000000ff);
            // If both upper bytes are zero, the value is returned untouched, including any bits
            // above 24. Small inputs such as 18 or 25, which some table rows list next to the
            // packed codes, therefore reach the search exactly as given.
            if (code[0] == 0 && code[1] == 0)
                return langCode;
            // The result is rebuilt from scratch, so any bits above 24 in the input are dropped on
            // this path, unlike the early return.
            uint val = 0;
            // i walks the three chars while j steps the shift through 16, 8 and 0, putting each
            // char back in the byte it came from.
            for (int i = 0, j = 16; i < 3; i++, j = j - 8)
            {
                // Only letters change. Digits, zero bytes and other bytes pass through, so a
                // two-character code with a zero low byte keeps that zero. An ASCII 'A' (0x41)
                // becomes 'a' (0x61).
                if (true == char.IsLetter(code[i]))
                    code[i] = char.ToLowerInvariant(code[i]);
                // The char is widened to uint before shifting, so its bits land in the same byte
                // position that the mask took them from.
                val |= ((uint)code[i]) << j;
            }
            return val;
        }

        /// <summary>
        /// Enumeration for ISO 639 language code.
        /// </summary>
        public enum ISO639LanguageCode
        {
            /// <summary>
            /// Values are packed lower-case codes in LowerLangCode's byte layout. The table casts
            /// them to int, and MultipleSound compares them with the normalised input.
            /// </summary>
            ENG                 = 0x656e67,   // English
            ENM                 = 0x656e6d,   // English for MTS
            ANG                 = 0x616e67,   // English, Old (ca. 1500-1800)
            /// <summary>
            /// Members whose low byte is zero, which the comments mark as 2B, are the two-character
            /// forms. LowerLangCode keeps that zero byte, so they match only two-character input.
            /// </summary>
            EN0                 = 0x656e00,   // English 2B

            SPA                 = 0x737061,   // Spanish

            ESL                 = 0x65736c,   // Spanish M-Style
            ES0                 = 0x657300,   // Spanish M-Style 2B

            FRE                 = 0x667265,   // French
            FRA                 = 0x667261,   // French
            FRM                 = 0x66726d,   // French, Middle (1400-1800)
            FRO                 = 0x66726f,   // French
            FR0                 = 0x667200,   // French 2B

            KOR                 = 0x6b6f72,   // Korean
            KO0                 = 0x6b6f00,   // Korean 2B

            JPN                 = 0x6a706e,   // Japanese
            JA0                 = 0x6a6100,   // Japanese 2 Byte

            CHI                 = 0x636869,   // Chinese
            ZHO                 = 0x7a686f,   // Chinese (Rep. of China)
            ZH0                 = 0x7a6800,   // Chinese (Rep. of China) 2B
            CHS                 = 0x636873,   // Chinese (Rep. of China)
            CON                 = 0x636f6e,   // TeleText 2B

            GER                 = 0x676572,   // German
            DEU                 = 0x646575,   // German
            GMH                 = 0x676d68,   // German, Middle High (ca. 1050-1500)
            GOH                 = 0x676f68,   // German, Old High (ca. 750-1050)
            GEM                 = 0x67656d,   // Germanic (generic)
            DE0                 = 0x646500,   // German 2B

            ITA                 = 0x697461,   // Italian
            IT0                 = 0x697400,   // Italian 2B

            POR                 = 0x706f72,   // Portuguese
            PT0                 = 0x707400,   // Portugal 2B
            BRA                 = 0x627261,   // Portuguese

            RUS                 = 0x727573,   // Russian
            RU0                 = 0x727500,   // Russian 2B

            DUT                 = 0x647574,   //dat   //Main:dut   //sub//Fleming
            NLA                 = 0x6e6c61,   //sub//Fleming
            NLD                 = 0x6e6c64,   //sub//Fleming
            NL0                 = 0x6e6c00,   //Fleming_DutchBelgium

            SWE                 = 0x737765,   // Swedish
            SVE                 = 0x737665,   //dat
            SV0                 = 0x737600,   // Swedish 2B

            BUL                 = 0x62756c,   // Bulgarian
            BG0                 = 0x626700,   // Bulgarian 2B

            SCR                 = 0x736372,   // Croatian
            HRV                 = 0x687276,   //dat//Croatian
            HR0                 = 0x687200,   //Croatian_2B

            CZE                 = 0x637a65,   // Czech
            CES                 = 0x636573,   //dat//Czech//Invesion
            CS0                 = 0x637300,   // Czech 2B

            GRE                 = 0x677265,   // Greek
            ELL                 = 0x656c6c,   //dat//Greek
            GRC                 = 0x677263,   //dat//Greek
            EL0                 = 0x656c00,   // Greek 2B

            HUN                 = 0x68756e,   // Hungarian
            HU0                 = 0x687500,   // Hungarian 2B

            POL                 = 0x706f6c,   // Polish
            PL0                 = 0x706c00,   // Polish 2B

            RUM                 = 0x72756d,   //Romanian
            RON                 = 0x726f6e,   //dat//Romanian
            RO0                 = 0x726f00,   //Romainan_2B

            TUR                 = 0x747572,   // Turkish
            OTA                 = 0x6f7461,   //Ottoman (1500-1928)
            TR0                 = 0x747200,   // Turkish 2B

            DAN                 = 0x64616e,   // Danish
            DA0                 = 0x646100,   // Danish 2B

            FIN                 = 0x66696e,   // Finnish
            FI0                 = 0x666900,   // Finnish 2B

            NOR                 = 0x6e6f72,   //Norwegian
            NNO                 = 0x6e6e6f,   //dat
            NOB                 = 0x6e6f62,   //dat
            NO0                 = 0x6e6f00,   //Norway_2B

            SRP                 = 0x737270,   // Serbian
            SCC                 = 0x736363,   // Serbian
            SR0                 = 0x737200,   // Serbian 2B

            CYM                 = 0x63796d,   // Welsh
            WEL                 = 0x77656c,   // Welsh
            CY0                 = 0x637900,   // Welsh 2B

            GDH                 = 0x676468,   // Scottish Gaelic
            GLA                 = 0x676c61,   // Scottish Gaelic
            GAE                 = 0x676165,   //dat
            GD0                 = 0x676400,   // Scottish Gaelic 2B


            IRI                 = 0x697269,   //dat
            GAI                 = 0x676169,   //dat
            MGA                 = 0x6d6761,   //dat
            SGA                 = 0x736761,   //dat
            GLE                 = 0x676c65,   // Irish
            GA0                 = 0x676100,   // Irish 2B

            SLK                 = 0x736c6b,   // Slovak
            SLO                 = 0x736c6f,   // Slovenian
            MAO                 = 0x6d616f,   // Maori
            MRI                 = 0x6d7269,   // Maori
            MI0                 = 0x6d6900,   // Maori 2B
            CMN                 = 0x636d6e,   //Chinese_Mandarin
            YUE                 = 0x797565,   //Chinese_Cantonese
            HIN                 = 0x68696e,   //Hindi
            HI0                 = 0x686900,   //Hindi_2B

            /// <summary>
            /// Each of these three heads its own row. QAA's row also accepts VO, ORY and ORG, so
            /// those inputs return QAA as well.
            /// </summary>
            QAA                 = 0x716161,   // Muti-Sound Reserved
            QAB                 = 0x716162,   // Muti-Sound Reserved
            QAC                 = 0x716163,   // Muti-Sound Reserved

            VO                  = 0x762e6f,   //Vocal.UI(Korea)
            ORY                 = 0x6f7279,   //Original Language
            ORG                 = 0x6f7267,   //Original Language

            AD                  = 0x616420,   //Audio Description
            AD0                 = 0x616400,   //Audio Description

            CAT                 = 0x636174,   //CAT
            VAL                 = 0x76616c,   //VAL
            GLG                 = 0x676c67,   //GLG
            GL0                 = 0x676c00,   //GLG
            EUS                 = 0x657573,   //EUS
            EU0                 = 0x657500,   //EU0

            TAM                 = 0x74616d,   //TAM

            EST                 = 0x657374,   //EST

            ARA                 = 0x617261,   // Arabic
            PER                 = 0x706572,   // Persian
            PEO                 = 0x70656f,   //dat// Persian
            FAS                 = 0x666173,   // Persian

            THA                 = 0x746861,   // Thai
            HEB                 = 0x686562,   // Hebrew
            IND                 = 0x696e64,   // Indonesian
            VIE                 = 0x766965,   // Vietnamiese
            URD                 = 0x757264,   // Urdo

            AFR                 = 0x616672,   // Afrikaans
            ZUL                 = 0x7a756c,   // Zulu
            XHO                 = 0x78686f,   // Xhosa
            YOR                 = 0x796f72,   // Yoruba
            IGB                 = 0x696762,   // Igbo
            IBO                 = 0x69626f,   //Igbo//dat
            HAU                 = 0x686175,   // Hausa
            SWA                 = 0x737761,   // Swahili
            AMH                 = 0x616d68,    // Amharic
            IRA                 = 0x697261,    //dat
            FIL                 = 0x66696c,    //dat//Filipino

            /// <summary>
            /// Has a row of its own in which it maps to itself, so an input of this value returns
            /// this value rather than LanguageCode.Unknown.
            /// </summary>
            UND                 = 0x756e64,    // Undefined

            LIT                 = 0x6c6974,    // Lithuanian
            LAV                 = 0x6c6176,    // Latvian

            SLV                 = 0x736c76,    // Slovenian
            ALB                 = 0x616c62,    // Albanian
            SQI                 = 0x737169,    //dat
            UKR                 = 0x756b72,    // Ukrainian
            KAZ                 = 0x6b617a,    // Kazakh
            MKD                 = 0x6d6b64,    // Macedonia
            MAC                 = 0x6d6163,    //dat
            MAY                 = 0x6d6179,    // Malay
            MSA                 = 0x6d7361,    //dat

            AKA                 = 0x616b61,    // Akan
            AK0                 = 0x616b00,

            TWI                 = 0x747769,    // Twi
            TW0                 = 0x747700,    // TW0

            EWE                 = 0x657765,    // Ewe
            EE0                 = 0x656500,    // EE0

            GAA                 = 0x676161,    // GA language, GAA
            NZI                 = 0x6e7a69,    // Nzima, NZI

            NBL                 = 0x6e626c,    // South Ndebele , NBL

            NSO                 = 0x6e736f,    // Northern Sotho, NSO
            SOT                 = 0x736f74,    // Southern Sotho, SOT
            ST0                 = 0x737400,    // Southern Sotho, ST0
            SSW                 = 0x737377,    // Swati, SSW
            TSO                 = 0x74736f,    // Tsonga, TSO
            TS0                 = 0x747300,    // Tsonga, TS0
            TSN                 = 0x74736e,    // Tswana, TSN
            TN0                 = 0x746e00,    // Tswana, TN0
            VEN                 = 0x76656e,    // Venda, VEN

            /// <summary>
            /// Sits in column 1 of its own row with no small number before it, so it maps only to
            /// itself.
            /// </summary>
            MUL                 = 0x6d756c,    // Multiple Languages

            UZB                 = 0x757a62,    // Uzbek,  UZ mapping to ISO639:UZB,      UZ0
            UZ0                 = 0x757a00,    // Uzbek,  UZ mapping to ISO639:UZB,      UZ0
            AZE                 = 0x617a65,    // Azerbaijani, AZ mapping to ISO639:AZE, AZ0
            AZ0                 = 0x617a00,    // Azerbaijani, AZ mapping to ISO639:AZE, AZ0
            MON                 = 0x6d6f6e,    // Mongolian, MN mapping to ISO639:MON,   MN0
            MN0                 = 0x6d6e00,    // Mongolian, MN mapping to ISO639:MON,   MN0
            BOS                 = 0x626f73,    // Bosnian, BS mapping to ISO639:BOS,     BS0
            BS0                 = 0x627300,    // Bosnian, BS mapping to ISO639:BOS,     BS0
            BEN                 = 0x62656e,    // Bengali, BN mapping to ISO639:BEN,     BN0
            BN0                 = 0x626e00,    // Bengali, BN mapping to ISO639:BEN,     BN0
            TEL                 = 0x74656c,    // Telugu, TE mapping to ISO639:TEL,      TE0
            TE0                 = 0x746500,    // Telugu, TE mapping to ISO639:TEL,      TE0
            MAR                 = 0x6d6172,    // Marathi, MR mapping to ISO639:MAR,     MR0
            MR0                 = 0x6d7200,    // Marathi, MR mapping to ISO639:MAR,     MR0
            KOK                 = 0x6b6f6b,    // Konkani, KOK mapping to ISO639:KOK,    KOK
            GUJ                 = 0x67756a,    // Gujarati, GU mapping to ISO639:GUJ,    GU0
            GU0                 = 0x677500,    // Gujarati, GU mapping to ISO639:GUJ,    GU0
            KAN                 = 0x6b616e,    // Kannada, KN mapping to ISO639:KAN,     KN0
            KN0                 = 0x6b6e00,    // Kannada, KN mapping to ISO639:KAN,     KN0
            MAL                 = 0x6d616c,    // Malayalam, ML mapping to ISO639:MAL,   ML0
            ML0                 = 0x6d6c00,    // Malayalam, ML mapping to ISO639:MAL,   ML0
            ORI                 = 0x6f7269,    // Oriya, OR mapping to ISO639:ORI,       OR0
            OR0                 = 0x6f7200,    // Oriya, OR mapping to ISO639:ORI,       OR0
            PAN                 = 0x70616e,    // Panjabi, PA mapping to ISO639:PAN,     PA0
            PA0                 = 0x706100,    // Panjabi, PA mapping to ISO639:PAN,     PA0
            ASM                 = 0x61736d,    // Assamese, AS mapping to ISO639:ASM,    AS0
            AS0                 = 0x617300,    // Assamese, AS mapping to ISO639:ASM,    AS0

            DAG                 = 0x646167,    // Dagbani, DAG mapping to ISO639:DAG,    DAG
            XSM                 = 0x78736d,    // Kasem, XSM mapping to ISO639:XSM,      XSM

            N888                = 0x383838,    // 888 code 0x383838
            GOS                 = 0x676f73,  // Dutch, Low Saxon
        };


        /// <summary>
        /// This provides multiple sound set to ISO639 language conformance
        /// </summary>
        /// <since_tizen> 2.3 </since_tizen>
        /// <param name="iso639LanguageCode">code of a language.</param>
        /// <returns> the LanguageCode or LanguageCode.Unknown value on failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.tvservice </privilege>
        /// <exception cref="System.UnauthorizedAccessException">Thrown when failed because of a permission problem.</exception>
        public static LanguageCode MultipleSound(uint iso639LanguageCode)
        {
            // The check runs before the input is read, so a failed check produces no lookup. Per
            // the doc comment, a permission failure surfaces as UnauthorizedAccessException.
            Privilege p = new Privilege();
            p.Check();
            int i;
            // j starts at -1 because the loop increments before reading, so row 0 is the first row
            // examined.
            int j = -1;
            // The input is normalised once, outside both loops, rather than once per table cell.
            uint tempLang = LowerLangCode(iso639LanguageCode);

            // Ends only on the sentinel row or a match. The sentinel must stay last: without it, j
            // would run past the last row and indexing would throw IndexOutOfRangeException.
            while(true)
            {
                // Moves to the next row before any test, so the row the earlier pass stopped on is
                // never read twice.
                j ++;
                // Only the sentinel row has -1 in column 0, so this is how an unmatched search
                // stops.
                if( MTSSIGroup[j,0] == -1 )
                    break;

                // Column 0 holds the result and is not searched. The rows repeat their column 0
                // value among the inputs so that a code maps to itself. The bound is the row
                // width, so a row with no -1 stops after column 8.
                for( i =1 ; i < COUNT_O_MTSSIGROUP ; i++)
                {
                    // The first -1 ends the row, and any values after it are ignored.
                    if(MTSSIGroup[j,i] == -1 )
                        break;

                    // Comparing a uint with an int widens both to long, so the -1 padding can
                    // never equal an input. For example, input 18 skips lowering because its upper
                    // bytes are zero, matches column 1 of the first row, and the row's column 0 is
                    // returned as a LanguageCode. Rows are searched top to bottom, so if a value
                    // appears in two rows, the earlier row wins.
                    if( tempLang == MTSSIGroup[j,i])
                        return ( LanguageCode ) ( MTSSIGroup[j,0] );
                }
            }

            // Reached when no row holds the normalised value. Input 0 ends here, because no row
            // lists 0.
            return LanguageCode.Unknown;
        }

        /// <summary>
        /// Rectangular table, so every row must have exactly COUNT_O_MTSSIGROUP entries, padded
        /// with -1. Column 0 is the returned value. Later columns mix packed codes with small
        /// numbers; the Spanish row, for instance, accepts both 3 and 25. Some rows, such as CYM,
        /// GDH and MUL, list the packed code in column 1 with no small number. The Swahili row
        /// returns LanguageCode.Sca, not an enum value from this class, and accepts both SWA and
        /// that value. Adding a ninth accepted input means widening every row and raising the
        /// constant. The last row, all -1, is the sentinel that stops the search.
        /// </summary>
        private static int[,] MTSSIGroup = new int[,]
        {
            {(int)MultipleString.ISO639LanguageCode.ENG, 18, (int)MultipleString.ISO639LanguageCode.ENG, (int)MultipleString.ISO639LanguageCode.ENM, (int)MultipleString.ISO639LanguageCode.ANG, (int)MultipleString.ISO639LanguageCode.EN0, -1, -1, -1 },//English_6647399,
            {(int)MultipleString.ISO639LanguageCode.SPA, 3, 25, (int)MultipleString.ISO639LanguageCode.SPA, (int)MultipleString.ISO639LanguageCode.ESL, (int)MultipleString.ISO639LanguageCode.ES0, -1, -1, -1 },//Spanish_7565409,
            {(int)MultipleString.ISO639LanguageCode.FRE, 12, 4, (int)MultipleString.ISO639LanguageCode.FRE, (int)MultipleString.ISO639LanguageCode.FRA, (int)MultipleString.ISO639LanguageCode.FRM, (int)MultipleString.ISO639LanguageCode.FRO, (int)MultipleString.ISO639LanguageCode.FR0, -1 },//French_6713957,
            {(int)MultipleString.ISO639LanguageCode.KOR, 1, (int)MultipleString.ISO639LanguageCode.KOR, (int)MultipleString.ISO639LanguageCode.KO0, -1, -1, -1, -1, -1 },//Korean_7040882,
            {(int)MultipleString.ISO639LanguageCode.JPN, 31, (int)MultipleString.ISO639LanguageCode.JPN, (int)MultipleString.ISO639LanguageCode.JA0, -1, -1, -1, -1, -1 },//Japanese_6975598,
            {(int)MultipleString.ISO639LanguageCode.CHI, 28, 29, 30, (int)MultipleString.ISO639LanguageCode.CHI, (int)MultipleString.ISO639LanguageCode.CON, (int)MultipleString.ISO639LanguageCode.ZHO, (int)MultipleString.ISO639LanguageCode.ZH0, -1 },//Chinese_6514793,
            {(int)MultipleString.ISO639LanguageCode.GER, 13, (int)MultipleString.ISO639LanguageCode.GER, (int)MultipleString.ISO639LanguageCode.DEU, (int)MultipleString.ISO639LanguageCode.GMH, (int)MultipleString.ISO639LanguageCode.GOH, (int)MultipleString.ISO639LanguageCode.GEM, (int)MultipleString.ISO639LanguageCode.DE0, -1 },//German_6776178,
            {(int)MultipleString.ISO639LanguageCode.ITA, 16, (int)MultipleString.ISO639LanguageCode.ITA, (int)MultipleString.ISO639LanguageCode.IT0, -1, -1, -1, -1, -1 },//Italian_6911073,
            {(int)MultipleString.ISO639LanguageCode.RUS, 22, (int)MultipleString.ISO639LanguageCode.RUS, (int)MultipleString.ISO639LanguageCode.RU0, -1, -1, -1, -1, -1 },//Russian_7501171,
            {(int)MultipleString.ISO639LanguageCode.DUT, 10, (int)MultipleString.ISO639LanguageCode.DUT, (int)MultipleString.ISO639LanguageCode.NLA, (int)MultipleString.ISO639LanguageCode.NLD, (int)MultipleString.ISO639LanguageCode.NL0, -1, -1, -1 },//Dutch_6583668
            {(int)MultipleString.ISO639LanguageCode.POR, 5, 20, (int)MultipleString.ISO639LanguageCode.POR, (int)MultipleString.ISO639LanguageCode.PT0, (int)MultipleString.ISO639LanguageCode.BRA, -1, -1, -1 },//Portuguese_7368562,
            {(int)MultipleString.ISO639LanguageCode.SWE, 26, (int)MultipleString.ISO639LanguageCode.SWE, (int)MultipleString.ISO639LanguageCode.SVE, (int)MultipleString.ISO639LanguageCode.SV0, -1, -1, -1, -1 },//Swedish_7567205
            {(int)MultipleString.ISO639LanguageCode.BUL, 6, (int)MultipleString.ISO639LanguageCode.BUL, (int)MultipleString.ISO639LanguageCode.BG0, -1, -1, -1, -1, -1 },//Bulgarian
            {(int)MultipleString.ISO639LanguageCode.HRV, 7, (int)MultipleString.ISO639LanguageCode.SCR, (int)MultipleString.ISO639LanguageCode.HRV, (int)MultipleString.ISO639LanguageCode.HR0, -1, -1, -1, -1 },//Croatian_ISO639_LANG_CODE_HRV_6845046
            {(int)MultipleString.ISO639LanguageCode.CZE, 8, (int)MultipleString.ISO639LanguageCode.CZE, (int)MultipleString.ISO639LanguageCode.CES, (int)MultipleString.ISO639LanguageCode.CS0, -1, -1, -1, -1 },//Czech_6519397
            {(int)MultipleString.ISO639LanguageCode.GRE, 14, (int)MultipleString.ISO639LanguageCode.GRE, (int)MultipleString.ISO639LanguageCode.ELL, (int)MultipleString.ISO639LanguageCode.GRC, (int)MultipleString.ISO639LanguageCode.EL0, -1, -1, -1 },//Greek_ISO639_LANG_CODE_GRE_6779493
            {(int)MultipleString.ISO639LanguageCode.HUN, 15, (int)MultipleString.ISO639LanguageCode.HUN, (int)MultipleString.ISO639LanguageCode.HU0, -1, -1, -1, -1, -1 },//Hungarian_6845806
            {(int)MultipleString.ISO639LanguageCode.POL, 19, (int)MultipleString.ISO639LanguageCode.POL, (int)MultipleString.ISO639LanguageCode.PL0, -1, -1, -1, -1, -1 },//Polish_7368556
            {(int)MultipleString.ISO639LanguageCode.RUM, 21, (int)MultipleString.ISO639LanguageCode.RUM, (int)MultipleString.ISO639LanguageCode.RON, (int)MultipleString.ISO639LanguageCode.RO0, -1, -1, -1, -1 },//Romanian_ISO639_LANG_CODE_RON_7499630///Romanian_7501165
            {(int)MultipleString.ISO639LanguageCode.TUR, 27, (int)MultipleString.ISO639LanguageCode.TUR, (int)MultipleString.ISO639LanguageCode.OTA, (int)MultipleString.ISO639LanguageCode.TR0, -1, -1, -1, -1 },//Turkish_7632242,
            {(int)MultipleString.ISO639LanguageCode.DAN, 9, (int)MultipleString.ISO639LanguageCode.DAN, (int)MultipleString.ISO639LanguageCode.DA0, -1, -1, -1, -1, -1 },//Danish_6578542,
            {(int)MultipleString.ISO639LanguageCode.FIN, 11, (int)MultipleString.ISO639LanguageCode.FIN, (int)MultipleString.ISO639LanguageCode.FI0, -1, -1, -1, -1, -1 },//Finnish_6711662,
            {(int)MultipleString.ISO639LanguageCode.NOR, 17, (int)MultipleString.ISO639LanguageCode.NOR, (int)MultipleString.ISO639LanguageCode.NNO, (int)MultipleString.ISO639LanguageCode.NOB, (int)MultipleString.ISO639LanguageCode.NO0, -1, -1, -1 },//Norwegian_ISO639_LANG_CODE_NOB_7237474///Norwegian_7237490
            {(int)MultipleString.ISO639LanguageCode.SRP, 23, (int)MultipleString.ISO639LanguageCode.SRP, (int)MultipleString.ISO639LanguageCode.SCC, (int)MultipleString.ISO639LanguageCode.SR0, -1, -1, -1, -1 },//Serbian_7565936,
            {(int)MultipleString.ISO639LanguageCode.CYM, (int)MultipleString.ISO639LanguageCode.CYM, (int)MultipleString.ISO639LanguageCode.WEL, (int)MultipleString.ISO639LanguageCode.CY0, -1, -1, -1, -1, -1 },//Welsh_6519149
            {(int)MultipleString.ISO639LanguageCode.GDH, (int)MultipleString.ISO639LanguageCode.GDH, (int)MultipleString.ISO639LanguageCode.GLA, (int)MultipleString.ISO639LanguageCode.GAE, (int)MultipleString.ISO639LanguageCode.GD0, -1, -1, -1, -1 },//Scottish_Gaelic_ISO639_LANG_CODE_GAE_6775141///Scottish_Gaelic_6775912
            {(int)MultipleString.ISO639LanguageCode.IRI, (int)MultipleString.ISO639LanguageCode.IRI, (int)MultipleString.ISO639LanguageCode.GAI, (int)MultipleString.ISO639LanguageCode.MGA, (int)MultipleString.ISO639LanguageCode.SGA, (int)MultipleString.ISO639LanguageCode.GLE, (int)MultipleString.ISO639LanguageCode.GA0, -1, -1 },//Irish_ISO639_LANG_CODE_GLE_6777957///Irish_6910569
            {(int)MultipleString.ISO639LanguageCode.SLK, 24, (int)MultipleString.ISO639LanguageCode.SLK, (int)MultipleString.ISO639LanguageCode.SLO, -1, -1, -1, -1, -1 },//Slovenian_ISO639_LANG_CODE_SLK_7564395///Slovenian_7564399
            {(int)MultipleString.ISO639LanguageCode.MAO, 32, (int)MultipleString.ISO639LanguageCode.MAO, (int)MultipleString.ISO639LanguageCode.MRI, (int)MultipleString.ISO639LanguageCode.MI0, -1, -1, -1, -1 },//Maori_7168367
            {(int)MultipleString.ISO639LanguageCode.CMN, 33, (int)MultipleString.ISO639LanguageCode.CMN, -1, -1, -1, -1, -1, -1 },//Chinese_Mandarin_6516078
            {(int)MultipleString.ISO639LanguageCode.YUE, 34, (int)MultipleString.ISO639LanguageCode.YUE, -1, -1, -1, -1, -1, -1 },//Chinese_Cantonese_7959909
            {(int)MultipleString.ISO639LanguageCode.HIN, 35, (int)MultipleString.ISO639LanguageCode.HIN, (int)MultipleString.ISO639LanguageCode.HI0, -1, -1, -1, -1, -1 },//Hindi_6842734
            {(int)MultipleString.ISO639LanguageCode.QAA, 41, (int)MultipleString.ISO639LanguageCode.QAA, (int)MultipleString.ISO639LanguageCode.VO, (int)MultipleString.ISO639LanguageCode.ORY, (int)MultipleString.ISO639LanguageCode.ORG, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.QAB, 100, (int)MultipleString.ISO639LanguageCode.QAB, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.QAC, 101, (int)MultipleString.ISO639LanguageCode.QAC, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.AD, 42, (int)MultipleString.ISO639LanguageCode.AD, (int)MultipleString.ISO639LanguageCode.AD0, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.CAT, 43, (int)MultipleString.ISO639LanguageCode.CAT, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.VAL, 44, (int)MultipleString.ISO639LanguageCode.VAL, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.CHS, (int)MultipleString.ISO639LanguageCode.CHS, -1, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.GLG, (int)MultipleString.ISO639LanguageCode.GLG, (int)MultipleString.ISO639LanguageCode.GL0, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.EUS, (int)MultipleString.ISO639LanguageCode.EUS, (int)MultipleString.ISO639LanguageCode.EU0, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.TAM, 58, (int)MultipleString.ISO639LanguageCode.TAM, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.EST, 36, (int)MultipleString.ISO639LanguageCode.EST, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.ARA, 39, (int)MultipleString.ISO639LanguageCode.ARA, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.PER, 40, (int)MultipleString.ISO639LanguageCode.PER, (int)MultipleString.ISO639LanguageCode.FAS, (int)MultipleString.ISO639LanguageCode.PEO, -1, -1, -1, -1 },//Persian_ISO639_LANG_CODE_FAS_6709619///Persian_7366002
            {(int)MultipleString.ISO639LanguageCode.THA, 45, (int)MultipleString.ISO639LanguageCode.THA, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.HEB, 46, (int)MultipleString.ISO639LanguageCode.HEB, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.IND, 47, (int)MultipleString.ISO639LanguageCode.IND, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.VIE, 48, (int)MultipleString.ISO639LanguageCode.VIE, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.URD, 49, (int)MultipleString.ISO639LanguageCode.URD, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.AFR, 50, (int)MultipleString.ISO639LanguageCode.AFR, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.ZUL, 51, (int)MultipleString.ISO639LanguageCode.ZUL, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.XHO, 52, (int)MultipleString.ISO639LanguageCode.XHO, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.YOR, 53, (int)MultipleString.ISO639LanguageCode.YOR, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.IGB, 54, (int)MultipleString.ISO639LanguageCode.IGB, (int)MultipleString.ISO639LanguageCode.IBO, -1, -1, -1, -1, -1 },//Igbo_ISO639_LANG_CODE_IBO_6906479///Igbo_6907746
            {(int)MultipleString.ISO639LanguageCode.HAU, 55, (int)MultipleString.ISO639LanguageCode.HAU, -1, -1, -1, -1, -1, -1 },
            {(int)LanguageCode.Sca, 56, (int)MultipleString.ISO639LanguageCode.SWA, (int)LanguageCode.Sca, -1, -1, -1, -1, -1 },//Swahili_ISO639_LANG_CODE_SWA_7567201///Swahili_7562081
            {(int)MultipleString.ISO639LanguageCode.AMH, 57, (int)MultipleString.ISO639LanguageCode.AMH, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.IRA, 59, (int)MultipleString.ISO639LanguageCode.IRA, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.FIL, 60, (int)MultipleString.ISO639LanguageCode.FIL, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.LIT, 61, (int)MultipleString.ISO639LanguageCode.LIT, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.LAV, 62, (int)MultipleString.ISO639LanguageCode.LAV, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.SLV, 63, (int)MultipleString.ISO639LanguageCode.SLV, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.ALB, 64, (int)MultipleString.ISO639LanguageCode.ALB, (int)MultipleString.ISO639LanguageCode.SQI, -1, -1, -1, -1, -1 },//Albanian_6384738///Albanian_ISO639_LANG_CODE_SQI_7565673
            {(int)MultipleString.ISO639LanguageCode.UKR, 65, (int)MultipleString.ISO639LanguageCode.UKR, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.KAZ, 66, (int)MultipleString.ISO639LanguageCode.KAZ, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.MKD, 67, (int)MultipleString.ISO639LanguageCode.MKD, (int)MultipleString.ISO639LanguageCode.MAC, -1, -1, -1, -1, -1 },//Macedonian_7170916
            {(int)MultipleString.ISO639LanguageCode.MAY, 68, (int)MultipleString.ISO639LanguageCode.MAY, -1, -1, -1, -1, -1, -1 },//Malay_ISO639_LANG_CODE_MAY_7168377
            {(int)MultipleString.ISO639LanguageCode.MSA, 102, (int)MultipleString.ISO639LanguageCode.MSA, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.AKA, 72, (int)MultipleString.ISO639LanguageCode.AKA, (int)MultipleString.ISO639LanguageCode.AK0, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.TWI, 73, (int)MultipleString.ISO639LanguageCode.TWI, (int)MultipleString.ISO639LanguageCode.TW0, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.EWE, 74, (int)MultipleString.ISO639LanguageCode.EWE, (int)MultipleString.ISO639LanguageCode.EE0, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.GAA, 75, (int)MultipleString.ISO639LanguageCode.GAA, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.NZI, 76, (int)MultipleString.ISO639LanguageCode.NZI, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.NBL, 77, (int)MultipleString.ISO639LanguageCode.NBL, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.NSO, 78, (int)MultipleString.ISO639LanguageCode.NSO, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.SOT, 79, (int)MultipleString.ISO639LanguageCode.SOT, (int)MultipleString.ISO639LanguageCode.ST0, -1, -1, -1, -1, -1 },//Southern_Sotho_ISO639_LANG_CODE_ST0_7566336
            {(int)MultipleString.ISO639LanguageCode.SSW, 80, (int)MultipleString.ISO639LanguageCode.SSW, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.TSO, 81, (int)MultipleString.ISO639LanguageCode.TSO, (int)MultipleString.ISO639LanguageCode.TS0, -1, -1, -1, -1, -1 },//Tsonga_ISO639_LANG_CODE_TS0_7631616
            {(int)MultipleString.ISO639LanguageCode.TSN, 82, (int)MultipleString.ISO639LanguageCode.TSN, (int)MultipleString.ISO639LanguageCode.TN0, -1, -1, -1, -1, -1 },//Tswana_ISO639_LANG_CODE_TN0_7630336
            {(int)MultipleString.ISO639LanguageCode.VEN, 83, (int)MultipleString.ISO639LanguageCode.VEN, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.MUL, (int)MultipleString.ISO639LanguageCode.MUL, -1, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.UZB, 84, (int)MultipleString.ISO639LanguageCode.UZB, (int)MultipleString.ISO639LanguageCode.UZ0, -1, -1, -1, -1, -1 },//Uzbek_UZ0_7698944, UZB_7699042
            {(int)MultipleString.ISO639LanguageCode.AZE, 85, (int)MultipleString.ISO639LanguageCode.AZE, (int)MultipleString.ISO639LanguageCode.AZ0, -1, -1, -1, -1, -1 },//Azerbaijani_AZ0_6388224, AZE_6388325
            {(int)MultipleString.ISO639LanguageCode.MON, 86, (int)MultipleString.ISO639LanguageCode.MON, (int)MultipleString.ISO639LanguageCode.MN0, -1, -1, -1, -1, -1 },//Mongolian_MON_7171950
            {(int)MultipleString.ISO639LanguageCode.BOS, 87, (int)MultipleString.ISO639LanguageCode.BOS, (int)MultipleString.ISO639LanguageCode.BS0, -1, -1, -1, -1, -1 },//Bosnian_BOS_6451059, BS0_6451968
            {(int)MultipleString.ISO639LanguageCode.BEN, 88, (int)MultipleString.ISO639LanguageCode.BEN, (int)MultipleString.ISO639LanguageCode.BN0, -1, -1, -1, -1, -1 },//Bengali_BN0_6450688, BEN_6448494
            {(int)MultipleString.ISO639LanguageCode.TEL, 89, (int)MultipleString.ISO639LanguageCode.TEL, (int)MultipleString.ISO639LanguageCode.TE0, -1, -1, -1, -1, -1 },//Telugu_TE0_7628032, TEL_7628140
            {(int)MultipleString.ISO639LanguageCode.MAR, 90, (int)MultipleString.ISO639LanguageCode.MAR, (int)MultipleString.ISO639LanguageCode.MR0, -1, -1, -1, -1, -1 },//Marathi_MR0_7172608
            {(int)MultipleString.ISO639LanguageCode.KOK, 91, (int)MultipleString.ISO639LanguageCode.KOK, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.GUJ, 92, (int)MultipleString.ISO639LanguageCode.GUJ, (int)MultipleString.ISO639LanguageCode.GU0, -1, -1, -1, -1, -1 },//Gujarati_GU0_6780160
            {(int)MultipleString.ISO639LanguageCode.KAN, 93, (int)MultipleString.ISO639LanguageCode.KAN, (int)MultipleString.ISO639LanguageCode.KN0, -1, -1, -1, -1, -1 },//Kannada_KN0_7040512
            {(int)MultipleString.ISO639LanguageCode.MAL, 94, (int)MultipleString.ISO639LanguageCode.MAL, (int)MultipleString.ISO639LanguageCode.ML0, -1, -1, -1, -1, -1 },//Malayalam_ML0_7171072
            {(int)MultipleString.ISO639LanguageCode.ORI, 95, (int)MultipleString.ISO639LanguageCode.ORI, (int)MultipleString.ISO639LanguageCode.OR0, -1, -1, -1, -1, -1 },//Oriya_OR0_7303680
            {(int)MultipleString.ISO639LanguageCode.PAN, 96, (int)MultipleString.ISO639LanguageCode.PAN, (int)MultipleString.ISO639LanguageCode.PA0, -1, -1, -1, -1, -1 },//Panjabi_PA0_7364864
            {(int)MultipleString.ISO639LanguageCode.ASM, 97, (int)MultipleString.ISO639LanguageCode.ASM, (int)MultipleString.ISO639LanguageCode.AS0, -1, -1, -1, -1, -1 },//Assamese_AS0_6386432, ASM_6386541
            {(int)MultipleString.ISO639LanguageCode.DAG, 98, (int)MultipleString.ISO639LanguageCode.DAG, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.XSM, 99, (int)MultipleString.ISO639LanguageCode.XSM, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.UND, (int)MultipleString.ISO639LanguageCode.UND, -1, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.N888, (int)MultipleString.ISO639LanguageCode.N888, -1, -1, -1, -1, -1, -1, -1 },
            {(int)MultipleString.ISO639LanguageCode.GOS, (int)MultipleString.ISO639LanguageCode.GOS, -1, -1, -1, -1, -1, -1, -1 },
            {-1, -1, -1, -1, -1, -1, -1, -1, -1 },
        };

        /// <summary>
        /// Must equal the table's second dimension. A larger value would index past the row and
        /// throw, and a smaller one would leave trailing columns unsearched.
        /// </summary>
        private const int COUNT_O_MTSSIGROUP = 9;
    };
}
