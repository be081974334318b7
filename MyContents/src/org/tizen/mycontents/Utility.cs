/*
 * One shared instance, built when the class is first used, reads the country code, first-screen
 * type and UI language from vconf once and keeps them for its lifetime. The other methods are
 * independent helpers: they format dates, byte sizes, durations and hex colors, and map channel
 * types and spoken ordinal words to labels and numbers. Others read hardware and product flags
 * from Config.system_info, or publish the app's active state as JSON to vconf. Most capability
 * checks log the raw value and reduce it to a bool, and the product-type checks catch lookup
 * errors instead of throwing.
 */
using System;
using System.Text;
using System.Globalization;
using Tizen;
using Tizen.NUI;
using Tizen.TV.System;
using LitJson;

using Tizen.Applications.MessagePort;

namespace org.tizen.mycontents
{
    using TextResources = global::TextResources.TextResources;

    public class Utility
    {
        /// <summary>
        /// Binary units: 1 KB = 1024 bytes, 1 MB = 1048576 and 1 GB = 1073741824. ConvertSizeToText
        /// uses them as both thresholds and divisors.
        /// </summary>
        const long KB = 1024;
        const long MB = KB * 1024;
        const long GB = MB * 1024;
        /// <summary>
        /// Returns the Utility instance.
        /// </summary>
        public static Utility GetInstance()
        {
            // Returns the object built by the static field at the end of the class. Instance field
            // initializers such as COUNTRY and sysLanguage run before the constructor body, so
            // they are already set there.
            return instance;
        }

        /// <summary>
        /// Country codes accepted from vconf. A code not in this list is replaced by US in the
        /// constructor.
        /// </summary>
        private string[] COUNTRY = new string[] { "AE", "AF", "AL", "AM", "AO", "AR", "AT", "AU", "AZ", "BD", "BE", "BF", "BG", "BH", "BI", "BJ", "BL", "BN", "BO", "BR", "BW", "BY", "CA", "CF", "CG", "CH", "CL", "CM", "CN", "CO", "CR", "CS", "CU", "CY", "CN", "DE", "DK", "DO", "DZ", "EC", "EE", "EG", "ES", "ET", "FI", "FJ", "FR", "GA", "GB", "GD", "GE", "GH", "GN", "GR", "GT", "HK", "HN", "HU", "ID", "IE", "IL", "IN", "IQ", "IR", "IS", "IT", "JM", "JO", "JP", "KG", "KH", "KP", "KR", "KT", "KW", "KZ", "LA", "LB", "LC", "LI", "LK", "LR", "LT", "LU", "LV", "LY", "MA", "MC", "MD", "MG", "ML", "MM", "MN", "MO", "MT", "MU", "MW", "MX", "MY", "MZ", "NA", "NE", "NG", "NI", "NL", "NO", "NP", "NZ", "OM", "PA", "PE", "PG", "PH", "PK", "PL", "PT", "PY", "QA", "RO", "RU", "SA", "SC", "SD", "SE", "SG", "SI", "SK", "SM", "SN", "SO", "SY", "SZ", "TD", "TG", "TH", "TJ", "TM", "TN", "TR", "TW", "TZ", "UA", "UG", "US", "UY", "UZ", "VC", "VE", "VN", "YE", "YU", "ZA", "ZM", "ZR", "ZW" };
        private string countrycode = "";
        public bool IsEnlarge = false;
        public float EnlargeRate = 1.2f;
        public bool Ishightcontrast = false;
        public string firstScreenPkgName = "";
        /// <summary>
        /// Read once when the instance is built, so GetDateText keeps using this value even if the
        /// vconf language changes later.
        /// </summary>
        private string sysLanguage = Vconf.GetString("db/menu_widget/language");
        private CultureInfo cultureInfo = new CultureInfo("en-US");

        /// <summary>
        /// Creates the Utility instance.
        /// </summary>
        private Utility()
        {
            Logger.E("Create global time format ");
            countrycode = Vconf.GetString("db/comss/countrycode");
            firstScreenPkgName = Vconf.GetString("db/first_screen/type");
            int i = 0;
            Logger.E(" [utility ]----countrycode  = " + countrycode);
            if (countrycode == "" || countrycode == null)
            {
                countrycode = "US";
            }
            Logger.E(" [utility ]  COUNTRY.CODE.length:" + COUNTRY.Length);
            // Linear search. When the loop ends without a match, i equals COUNTRY.Length and the
            // check below resets the code to US. A null or empty value was already turned into US
            // above.
            for (i = 0; i < COUNTRY.Length; i++)
            {
                if (countrycode == COUNTRY[i])
                {
                    Logger.E(" [utility ] find countrycode  i:" + i);
                    break;
                }
            }
            // can't find countrycode use default countrycode
            if (i >= COUNTRY.Length)
            {
                Logger.E(" [utility ] set countrycode  to default US");
                countrycode = "US";
            }
            // After validation two codes are remapped, DZ to AF and BG to GB, so GetCountryCode
            // never returns DZ or BG.
            if (countrycode == "DZ")
            {
                countrycode = "AF";
            }
            else if (countrycode == "BG")
            {
                countrycode = "GB";
            }
        }
        /// <summary>
        /// MM/dd/yyyy
        /// dd/MM/yyyy
        /// dd MM yyyy
        /// yyyy/MM/dd
        /// </summary>
        /// <returns>The date text.</returns>
        /// <param name="dt">Time.</param>
        public string GetDateText(System.DateTime dt)
        {
            string text = "";
            Logger.E("Utility GetDateText sysLanguage: " + sysLanguage);
            // Language values carry a .utf8 suffix, and with no language set the month-first order
            // is used. The four Korean and Chinese locales get year-first, en_US gets month-first,
            // and every other non-empty value gets day-first.
            if (string.IsNullOrEmpty(sysLanguage))
            {
                // In these custom formats "/" stands for the current culture's date separator, so
                // the separator shown depends on the culture the process runs under.
                text = string.Format("{0:MM/dd/yyyy}", dt);
            }
            // ko_KR, zh_CN, zh_HK, zh_TW
            else if (sysLanguage.Equals("ko_KR.utf8") || sysLanguage.Equals("zh_CN.utf8") || sysLanguage.Equals("zh_HK.utf8") || sysLanguage.Equals("zh_TW.utf8"))
            {
                text = string.Format("{0:yyyy/MM/dd}", dt);
            }
            else if (sysLanguage.Equals("en_US.utf8"))
            {
                text = string.Format("{0:MM/dd/yyyy}", dt);
            }
            else
            {
                text = string.Format("{0:dd/MM/yyyy}", dt);
            }
            return text;
        }
        public float[] GetColor(string value, int alpha)
        {
            float r = 0;
            float g = 0;
            float b = 0;
            float[] rgba = new float[4];
            // Expects "#RRGGBB": Substring(1, 2) skips the leading character, and Convert.ToInt32
            // with base 16 accepts the "0x" prefix. For "#FF8000" with alpha 128 the result is
            // {1.0, 0.502, 0.0, 0.502}. A string shorter than seven characters makes Substring
            // throw.
            r = Convert.ToInt32("0x" + value.Substring(1, 2), 16);
            g = Convert.ToInt32("0x" + value.Substring(3, 2), 16);
            b = Convert.ToInt32("0x" + value.Substring(5, 2), 16);

            rgba[0] = (float)(r / 255.0);
            rgba[1] = (float)(g / 255.0);
            rgba[2] = (float)(b / 255.0);
            rgba[3] = (float)(alpha / 255.0);

            return rgba;
        }
        public float[] GetHighContrast(string value, int alpha)
        {
            float r = 0;
            float g = 0;
            float b = 0;
            float a = 0;
            float[] rgba = new float[4];
            r = Convert.ToInt32("0x" + value.Substring(1, 2), 16);
            g = Convert.ToInt32("0x" + value.Substring(3, 2), 16);
            b = Convert.ToInt32("0x" + value.Substring(5, 2), 16);

            // Here alpha is a percentage. For example, 50 gives 255 * 50 / 100 = 127 by integer
            // division, then 127 / 255 ≈ 0.498. A value of 100 gives 1.0, and 0 leaves a at 0.
            if (alpha != 0)
            {
                a = int.Parse(((255 * alpha) / 100).ToString());
            }

            rgba[0] = (float)(r / 255.0);
            rgba[1] = (float)(g / 255.0);
            rgba[2] = (float)(b / 255.0);
            rgba[3] = (float)(a / 255.0);

            return rgba;
        }

        public string GetFirstScreenPkgName()
        {
            return firstScreenPkgName;
        }
        public string GetCountryCode()
        {
            return countrycode;
        }
        public bool Gethightcontrast()
        {
            return Ishightcontrast;
        }
        public bool GetEnlarge()
        {
            return IsEnlarge;
        }
        public string ConvertSizeToText(long size)
        {
            string strTemp = "";
            double temp = 0;
            Logger.E("convertSizeToText size:" + size);
            // Under 1024 bytes the raw count is printed with two decimals, so 512 gives "512.00B".
            // This branch formats with the current culture, while the others use en-US and so
            // always print a dot as the decimal point.
            if (size < KB)
            {
                strTemp = size.ToString("F2") + "B";
            }
            else if (size / MB < 1)
            {
                temp = size / (double)KB;
                Logger.E("convertSizeToText KB size:" + temp);
                strTemp = temp.ToString("F2", cultureInfo) + "KB";
            }
            else if (size / GB < 1)
            {
                temp = size / (double)MB;
                Logger.E("convertSizeToText MB size:" + temp);
                strTemp = temp.ToString("F2", cultureInfo) + "MB";
            }
            else
            {
                // Everything from 1 GB up stays in GB, so 5 TB would show as "5120.00GB".
                temp = size / (double)GB;
                Logger.E("convertSizeToText GB size:" + temp);
                strTemp = temp.ToString("F2", cultureInfo) + "GB";
            }
            Logger.E("ConvertSizeToText:" + strTemp);
            return strTemp;

        }
        public string GetTimeString(long duration, bool isUhd)
        {
            long t_value = 0;
            // When isUhd is true the duration is taken as seconds. Otherwise it is taken as
            // milliseconds and divided down, dropping any fraction of a second.
            if (isUhd)
            {
                t_value = duration;
            }
            else
            {
                t_value = duration / 1000;
            }
            long hour = t_value / 3600;
            long min = (t_value % 3600) / 60;
            long sec = t_value % 60;
            string s = sec > 9 ? sec.ToString() : "0" + sec.ToString();
            string m = min > 9 ? min.ToString() : "0" + min.ToString();
            // Minutes and seconds are zero-padded but hours are not, and the hour part appears
            // only when non-zero. For example, 3725000 ms with isUhd false gives 3725 s, shown as
            // "1:02:05", and 65000 ms gives "01:05".
            string time_ = hour == 0 ? m + ":" + s : hour.ToString() + ":" + m + ":" + s;
            return time_;
        }
        public string GetDateString(int date)
        {
            return "";
        }
        public bool GetTizenLiteFlag()
        {
            int iValue = Config.system_info.GetInt(Config.SystemInfoKeye.KEY_PLATFORM_SMART_TYPE);
            Logger.E("[Utility]GetTizenLiteFlag platformSmartType:" + iValue);
            // Only a platform smart type of exactly 1 returns true.
            if (iValue == 1)
            {
                return true;
            }
            return false;
        }
        public bool GetCopySupportFlag()
        {
            bool ret = false;

            if (Config.system_info.GetBoolean(Config.SystemInfoKeye.IS_COPYRIGHT_SUPPORT))
            {
                ret = true;
            }

            Logger.E("GetCopySupportFlag ret:" + ret);
            return ret;
        }

        public bool GetHDSupportFlag()
        {
            bool ret = false;

            if (Config.system_info.GetBoolean(Config.SystemInfoKeye.IS_HD_SUPPORTED))
            {
                ret = true;
            }

            Logger.E("GetHDSupportFlag ret:" + ret);
            return ret;
        }
        public bool GetRecordSupportFlag()
        {
            int ret = 0;
            Logger.E("GetRecordSupportFlag ");
            ret = Config.system_info.GetInt(Config.SystemInfoKeye.KEY_PLATFORM_RECORD_SUPPORT);
            Logger.E("GetRecordSupportFlag: ret = " + ret);


            // Any non-zero record support value counts as supported.
            return ret == 0 ? false : true;
        }
        public string GetLocalSet()
        {
            string strLocalSet = "";
            strLocalSet = Config.system_info.GetString(Config.SystemInfoKeye.KEY_PRODUCT_LOCAL);
            Logger.E("GetLocalSet: ret = " + strLocalSet);
            return strLocalSet;
        }
        public string GetBoardType()
        {
            string strVer = "";
            string strTemp = "";
            Logger.E("GetBoardType");
            strVer = Config.system_info.GetString(Config.SystemInfoKeye.KEY_BOARD_TYPE);
            Logger.E("GetBoardType:" + strVer);

            // A null board type yields an empty string. Otherwise everything from the last hyphen
            // onward is dropped.
            if (null != strVer)
            {
                int index = strVer.LastIndexOf("-");
                strVer = strVer.Substring(0, index);//"T-OFORTUNA13-1010"->"T-OFORTUNA13"
                strTemp = strVer;
            }
            return strTemp;
        }
        public bool IsBdDevice()
        {

            bool isBd = false;
            try
            {
                int type = Config.system_info.GetInt(Config.SystemInfoKeye.KEY_PRODUCT_TYPE);
                Logger.E("IsBdDevice ret:" + type);
                // Product type 2 marks the device as BD. If the system_info read throws, the
                // fallback below checks whether the vconf device name contains "UBD".
                if (type == 2)
                {
                    Logger.E("Device is BD");
                    isBd = true;
                }
                else
                {
                    isBd = false;
                }
            }
            catch (Exception e)
            {
                Logger.E("IsBdDevice getIntValue(SystemInfo.KEY_PRODUCT_TYPE) e:" + e.Message);
                String name = Vconf.GetString("db/menu/network/devicename/tv_name");
                Logger.E("IsBdDevice device_name " + name);
                if (name.IndexOf("UBD") != -1)
                {
                    Logger.E("Device is BD");
                    isBd = true;
                }
                else
                {
                    isBd = false;
                }
            }
            return isBd;
        }
        public bool IsHtvDevice()
        {
            bool isHtv = false;
            try
            {
                int iValue = Config.system_info.GetInt(Config.SystemInfoKeye.KEY_PRODUCT_TYPE);
                Logger.E("IsHtvDevice ret:" + iValue);
                // Product type 8 marks an HTV device. Unlike IsBdDevice there is no fallback, so a
                // failed read returns false.
                if (iValue == 8)
                {
                    Logger.E("Device is Htv");
                    isHtv = true;
                }
                else
                {
                    isHtv = false;
                }
            }
            catch (Exception e)
            {
                Logger.E("IsHtvDevice getIntValue(SystemInfo.KEY_PRODUCT_TYPE) error: " + e.Message);
            }
            return isHtv;
        }

        public void WriteMycontentStatus(string status)
        {
            string strTemp = "";
            // "on" is the only status written as active "yes"; any other string, including null,
            // gives "no".
            if (status == "on")
                strTemp = "yes";
            else
                strTemp = "no";
            // The payload nests four fields under "browser", with source type and device name
            // taken from LaunchParamters. A failed vconf write is logged and not rethrown.
            JsonData data = new JsonData();
            data["browser"] = new JsonData();
            data["browser"]["app_name"] = "My Content Browser";
            data["browser"]["source_type"] = LaunchParamters.GetInstance().DeviceTypeValue;
            data["browser"]["device_name"] = LaunchParamters.GetInstance().DeviceName;
            data["browser"]["active"] = strTemp;
            strTemp = data.ToString();
            Logger.E("WriteMycontentStatus set  content_playing_info strValue:" + strTemp);
            try
            {
                Int32 ret = Vconf.SetString("memory/iot/thing/content_playing_info", strTemp);

            }
            catch (Exception e)
            {
                Logger.E("WriteMycontentStatus set  content_playing_info error:" + e.Message);
            }
        }
        public void WriteMycontentStatusBD()
        {
            // On a BD device this writes "MULTIMEDIA" to the oled_text key; on other devices it
            // only logs. IsBdDevice's device-name fallback applies here too.
            if (IsBdDevice())
            {
                Logger.E("WriteMycontentStatusBD It is BD device write oled_text");
                Vconf.SetString("memory/system/oled_text", "MULTIMEDIA");
            }
            else
            {
                Logger.E("writeMycontentStatusBD It is not BD device");
            }

        }
        public string GetSignalType(int channelType)
        {
            string typeStr = "";
            // Channel types 1 and 2 map to air, and 3 and 4 to cable. Together with getTvMode, 1
            // is air ATV, 2 air DTV, 3 cable ATV and 4 cable DTV. Any other value gives an empty
            // string.
            switch (channelType)
            {
                case 1:
                case 2:
                    typeStr = TextResources.Resources.COM_SID_AIR;
                    break;
                case 3:
                case 4:
                    typeStr = TextResources.Resources.COM_SID_CABLE;
                    break;
                default:
                    break;
            }

            return typeStr;
        }
        public string getTvMode(int chanelType)
        {
            string modeStr = "";
            // Odd types are analog (ATV) and even types digital. Values outside 1 to 4 give an
            // empty string.
            switch (chanelType)
            {
                case 1:
                case 3:
                    modeStr = "ATV";
                    break;
                case 2:
                case 4:
                    modeStr = TextResources.Resources.COM_SID_DTV;
                    break;
                default:
                    break;
            }

            return modeStr;
        }
        public int GetNumberFromText(string text)
        {
            int number = 1;
            Logger.E("utiliy  getNumberFromText : " + text);
            // Matches the localized ordinal words tenth through eighteenth, the same strings
            // VoiceControl registers as commands, to 10 through 18. Null, empty or any other text
            // gives 1.
            if (string.IsNullOrEmpty(text))
                return number;
            if (text.Equals(TextResources.Resources.UID_TENTH))
            {
                number = 10;
            }
            else if (text.Equals(TextResources.Resources.UID_ELEVENTH))
            {
                number = 11;
            }
            else if (text.Equals(TextResources.Resources.UID_TWELFTH))
            {
                number = 12;
            }
            else if (text.Equals(TextResources.Resources.UID_THIRTEENTH))
            {
                number = 13;
            }
            else if (text.Equals(TextResources.Resources.UID_FOURTEENTH))
            {
                number = 14;
            }
            else if (text.Equals(TextResources.Resources.UID_FIFTEENTH))
            {
                number = 15;
            }
            else if (text.Equals(TextResources.Resources.UID_SIXTEENTH))
            {
                number = 16;
            }
            else if (text.Equals(TextResources.Resources.UID_SEVENTEENTH))
            {
                number = 17;
            }
            else if (text.Equals(TextResources.Resources.UID_EIGHTEENTH))
            {
                number = 18;
            }
            return number;
        }
        public static bool IsServerTypeDevelopment()
        {
            Logger.E("[Utility] IsServerTypeDevelopment");
            JsonData debugInfo = null;
            debugInfo = SealWrap.GetDebugInfo();
            if (debugInfo != null)
            {
                // Key presence is checked through IDictionary before the indexer is used, so debug
                // info without server_type falls through to false.
                if (((System.Collections.IDictionary)debugInfo).Contains("server_type") && debugInfo["server_type"] != null)
                {
                    Logger.E("[Utility] IsServerTypeDevelopment Server Type is: " + debugInfo["server_type"].ToString());
                    // "development" and "developing" are the only values that return true. Null
                    // debug info also returns false.
                    if (debugInfo["server_type"].ToString() == "development" || debugInfo["server_type"].ToString() == "developing")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Created once, and every GetInstance call returns this same object, so public flags such
        /// as IsEnlarge and Ishightcontrast are shared by all callers.
        /// </summary>
        private static Utility instance = new Utility();
    }
}
