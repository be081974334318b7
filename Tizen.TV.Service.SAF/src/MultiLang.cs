/*
 * Provides localized strings from per-language JSON files kept in one folder, through a single
 * shared instance. Init normalizes the locale, loads <folder>/<lang>.json and makes that language
 * the default. GetText looks up a string id in the default language or in a given one, loading and
 * caching a language file the first time it is asked for. TizenToDotnetLocale reads the TV menu
 * language from vconf and turns it into a .NET style culture name. Parsed files are kept in dict
 * by normalized language name, so a file is read again only when Init is called for it.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using LitJson;
using Tizen.TV.System;

namespace Tizen.TV.Service.SAF
{
    public class MultiLang
    {
        private MultiLang()
        {
            dict = new Dictionary<string, JsonData>();
            defaultLang = ""; 
        }
        
        /// <summary>
        /// Created once when the type is initialized; the private constructor keeps Instance the
        /// only object.
        /// </summary>
        private static MultiLang InstanceField = new MultiLang();

        private string defaultLang;
        private string filePath;
        private Dictionary<string, JsonData> dict;
        
        public static MultiLang Instance { 
            get{
                return InstanceField; 
            }
        }

        public int Init(string Lang, string FilePath){
            Lang = GetLang(Lang);
            SAFLogger.Log("MultiLang Lang = " + Lang + ", FilePath = " + FilePath);

            defaultLang = Lang;
            filePath = FilePath;
            // For example, Lang "en_US.UTF-8" and FilePath "/res" give "/res/en_US.json".
            string langFilePath = (filePath + "/" + Lang + ".json");
            JsonData jsonObject = null; 
            SAFLogger.Log("MultiLang langFilePath = " + langFilePath);
            int ret = readFile(langFilePath, out jsonObject);
            if (ret == 0 && jsonObject != null){
                // A language already cached is replaced, so a second Init with the same
                // language reloads it.
                dict[Lang] = jsonObject;
                SAFLogger.Log("MultiLan init success");
          
                return 0;
            }
            else{
                SAFLogger.Log("MultiLan init failed, ret=" + ret);
                return -1;
            }
        }

        /// <summary>
        /// Cuts off the encoding after the first '.' and then any modifier after '@', so
        /// "en_US.UTF-8" becomes "en_US" and "uz_UZ@cyrillic" becomes "uz_UZ".
        /// </summary>
        public string GetLang(string locale)
        {
            if (locale.Contains("."))
            {
                locale = locale.Substring(0, locale.IndexOf("."));
            }
            if (locale.Contains("@"))
            {
                locale = locale.Substring(0, locale.IndexOf("@"));
            }

            return locale;
        }

        public string GetText(string textSid, string lang = null)
        {
            // With no language given, only the default set by a successful Init is used, and no
            // file is loaded here.
            if (lang is null)
            {
                if (dict.ContainsKey(defaultLang)) {
                    return getTextStr(textSid, defaultLang);
                }
                else{
                    SAFLogger.Log("MultiLan not init ok!");
                    return "";
                }
            }
            else
            {
                lang = GetLang(lang);

                if (dict.ContainsKey(lang)){
                    return getTextStr(textSid, lang);
                }
                else{

                    // Uses the folder from the last Init, so this lazy load needs Init to have run
                    // first.
                    string langFileName = filePath + "/" + lang + ".json";
                    JsonData data = null;
                    int ret = readFile(langFileName, out data);
                    if(ret == 0){
                        // Stored under the normalized name, so later calls with "en_US.UTF-8" or
                        // "en_US" both find this entry.
                        dict.Add(lang, data);

                        return data[textSid].ToString();
                    }
                    else{
                        SAFLogger.Log("readFile failed!");
                        return "";
                    }
                }
            }
        }

        public string TizenToDotnetLocale(){
            string menuLang = Vconf.GetString("db/menu_widget/language");
            SAFLogger.Log("menuLang = " + menuLang);
            // Drops the encoding, so "en_US.UTF-8" becomes "en_US", but keeps any '@' modifier so
            // that "uz_UZ@cyrillic" can match below.
            if (menuLang.Contains("."))
            {
                menuLang = menuLang.Split('.')[0];
            }
            SAFLogger.Log("locale.split(.)[0] = " + menuLang);

            switch (menuLang)
            {
                case "az_AZ":
                    menuLang = "az-AZ";
                    break;
                case "bs_BA":
                    menuLang = "bs";
                    break;
                case "sr_RS":
                    menuLang = "sr";
                    break;
                case "uz_UZ":
                case "uz_UZ@cyrillic":
                    menuLang = "uz-Cyrl-UZ";
                    break;
                case "pa_PK":
                    menuLang = "pa-IN";
                    break;
            }
            // Names not matched above only have '_' turned into '-', so "en_US" becomes "en-US";
            // mapped names such as "bs" pass through unchanged.
            string newManuLang = menuLang.Replace('_','-');
            SAFLogger.E("TizenToDotnetLocale() = " + newManuLang);

            return newManuLang;
        }

        private string getTextStr(string textSid, string lang)
        {   
            JsonData jsonObject = dict[lang];
            if (jsonObject != null){
                return jsonObject[textSid].ToString();
            }
            else{
                SAFLogger.Log("jsonObject is null");
                return null;
            }
        }

        private int readFile(string fileName, out JsonData jsonObject)
        {   
            SAFLogger.Log("readFile IN");
            // A missing file returns -1 with a null object; an existing file is read in full.
            StreamReader sr = File.Exists(fileName) ? File.OpenText(fileName) : null;
            if(sr == null){
                SAFLogger.Log("open file failed,fileName:" +  fileName);
                jsonObject = null;
                sr?.Dispose();
                return -1;
            }
            else{
                StringBuilder sb = new StringBuilder();
                string reader = null;
                while ((reader = sr.ReadLine()) != null){
                    // Lines are joined without separators before parsing, which keeps the JSON
                    // valid because line breaks between JSON tokens are only whitespace.
                    sb.Append(reader);
                }

                sr.Dispose();
                string jsonStr = sb.ToString();
                // LitJson's JsonMapper.ToObject parses the text into a JsonData tree, which
                // getTextStr indexes by string id.
                jsonObject = JsonMapper.ToObject(jsonStr);

                return 0;
            }
        }
    }
}
