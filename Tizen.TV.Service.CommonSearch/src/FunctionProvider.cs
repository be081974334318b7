/*
 * Bundles helper routines for the search service. Gatekeeping checks (TV sync, installed app,
 * network, terms agreement, adult lock) return false when they fail, and most of them also raise a
 * localized popup through PopupManager. Text utilities cover placeholders, markup cleanup and
 * text-to-speech, alongside path, version and layout-direction lookups and chunked logging.
 * Callers reach it through the static Instance, and the only mutable state is the
 * isFullSearchViewPincodeRight flag on that object, which CheckAdultLock reads. VoiceGuide depends
 * on EscapeHtml, IsOSDReversed depends on GetUIDirection, and platform failures are mostly caught,
 * logged through both loggers and turned into false or empty results.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using SearchTextResources.TextResources;
using Tizen.Applications;
using Tizen.TV.NUI;
using Tizen.TV.NUI.Components;

using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using Tizen.TV.System;

using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.TV.Service.CommonSearch
{
    /// <summary>
    /// FunctionProvider supplied all kinds of common functions ,
    /// only two pubic variables and all functions can be called from instance
    /// </summary>
    class FunctionProvider
    {
        /// <summary>
        /// Created once at type initialization; the public constructor still allows separate
        /// instances, each with its own pincode flag, so that flag is only shared when every caller
        /// goes through Instance.
        /// </summary>
        private static readonly FunctionProvider instance = new FunctionProvider();

        public FunctionProvider()
        {
        }

        /// <summary>
        /// full search view pincode right
        /// </summary>
        public bool isFullSearchViewPincodeRight = false;

        /// <summary>
        /// Instance of FunctionProviders
        /// </summary>
        public static FunctionProvider Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Judge TV VD complete or not
        /// </summary>
        public bool TvSyncIsComplete()
        {
            int appSyncValue = 0;
            try
            {
                appSyncValue = SealWas.GetTVSyncState();
            }
            catch (Exception e)
            {
                SearchLogger.Log("-----error[" + e.Message + "]");
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                return false;
            }

            // Any sync state other than 2 counts as not finished and shows a popup, while the
            // exception path above returns false without one.
            if (appSyncValue == 2)
            {
                SearchLogger.Log("-----App sync complete");
                return true;
            }
            else
            {
                SearchLogger.Log("-----App sync now , please wait...");
                // PopupManager receives msgType, msgTitle, msgContent, msgBtn1 and msgBtn2; here
                // msgBtn2 is left empty, while the other popups in this class fill both buttons.
                JsonData data = new JsonData
                {
                    ["msgType"] = "app_sync_not_completed",
                    ["msgTitle"] = TextResources.Resources.COM_SID_INFORMATION_M_INFO,
                    ["msgContent"] = TextResources.Resources.COM_TV_SID_SMART_HUB_UPDATED_TRY_AGAIN_LATER_KR_SMARTHUB,
                    ["msgBtn1"] = TextResources.Resources.COM_SID_OK,
                    ["msgBtn2"] = ""
                };

                PopupManager.Instance.CreatePopup(data);
                return false;
            }
        }

        /// <summary>
        /// Check if app id installed
        /// </summary>
        /// <returns>if app installed</returns>
        /// <param name="appID">App I.</param>
        public bool AppIsInstalled(string appID)
        {
            JsonData appData = null;
            try
            {
                // A thrown lookup and a null result both end as "not installed" with a false
                // result.
                appData = SealWas.GetAppInfo(appID);
            }
            catch (Exception e)
            {
                SearchLogger.Log("-----error[" + e.Message + "]");
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                return false;
            }

            if (appData == null)
            {
                SearchLogger.Log("-----Data of AppId[" + appID + "] is empty!!!");
                return false;
            }

            // Only an installState whose string form is exactly "3" counts as installed; any other
            // value returns false.
            if (appData["installState"].ToString() == "3")
            {
                SearchLogger.Log("-----App[" + appID + "] has been installed");
                return true;
            }
            else
            {
                SearchLogger.Log("-----App[" + appID + "] has not been installed");
                return false;
            }
        }

        /// <summary>
        /// Checks Network
        /// </summary>
        public bool CheckNetwork()
        {
            SearchLogger.Log("-----");
            bool network_flag = SealNetwork.CheckNetworkStatus();
            // When the network check fails, a troubleshoot/cancel popup is offered, and the method
            // returns false even if building or showing that popup throws, so callers can stop
            // their flow either way.
            if (!network_flag)
            {
                try
                {
                    JsonData data = new JsonData
                    {
                        ["msgType"] = "ask_check_network_setting",
                        ["msgTitle"] = TextResources.Resources.COM_SID_ERROR_KR_ERROR,
                        ["msgContent"] = TextResources.Resources.COM_SID_NOT_CONNECTED_INTERNET_FEATURE_NETWROK,
                        ["msgBtn1"] = TextResources.Resources.COM_TV_SID_TROUBLESHOOT,
                        ["msgBtn2"] = TextResources.Resources.COM_TV_SID_CANCEL
                    };

                    PopupManager.Instance.CreatePopup(data);
                }
                catch (Exception e)
                {
                    SearchLogger.Log("-----error[" + e.Message + "]");
                    Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                }

                return false;
            }

            return true;
        }


        /// <summary>
        /// Check SmartHub
        /// </summary>
        public bool CheckSmartHub()
        {
            SearchLogger.Log("-----");
            int ret = 0;

            // If reading the key throws, ret keeps its initial 0 and is handled like a missing
            // agreement, so the setup popup is still shown.
            try
            {
                // Checking Smart Hub Terms And Conditions
                Tizen.TV.System.Vconf.GetInt("db/menu/smart_hub/homedatacontrol/defaultdisclaimeragree",
                                               out ret);
            }
            catch (Exception e)
            {
                SearchLogger.Log("-----error [" + e.Message + "]");
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
            }

            // Only the value 1 counts as agreed; 0, an unread key or any other value leads to the
            // terms popup and a false result.
            if (ret != 1)
            {
                //the scene have not got tnc agreement

                try
                {
                    JsonData data = new JsonData
                    {
                        ["msgType"] = "check_pnp_setting",
                        ["msgTitle"] = TextResources.Resources.COM_TV_TERMS_AND_CONDITIONS,
                        ["msgContent"] = TextResources.Resources.TV_SID_AGREE_TERMS_CONDITIONS_FEATURE_NOW,
                        ["msgBtn1"] = TextResources.Resources.COM_STR_SETUP,
                        ["msgBtn2"] = TextResources.Resources.COM_TV_SID_CANCEL
                    };

                    PopupManager.Instance.CreatePopup(data);
                    return false;
                }
                catch (Exception e)
                {
                    SearchLogger.Log("-----error[" + e.Message + "]");
                    Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                    return false;
                }
            }

            return true;
        }

        /*
         * Checks Adult Lock
         */
        public bool CheckAdultLock(bool adult_flag)
        {
            SearchLogger.Log("begin");
            // Once the full search view has accepted the pincode, this returns false (not locked)
            // before any lock setting is read, so the user is not asked again; this method only
            // reads the flag, so whoever sets it decides when checks resume.
            if (isFullSearchViewPincodeRight)
            {
                // fix bug when enter pincode correct , no need to check again when cancel popup
                SearchLogger.Log("full search view pipcode is right, no need check again");
                return false;
            }

            bool ret = false;
            // Content not flagged as adult is never reported as locked; ret stays false.
            if (adult_flag)
            {
                // For "KOR" the channel lock setting decides; elsewhere the program lock is used,
                // as a numeric level when the DTV type is 1 and as a boolean otherwise.
                if (TVStatusGetter.Instance.GetLocalSet() == "KOR")
                {
                    //kor use ch_lock
                    ret = TVStatusGetter.Instance.GetCHLock();
                }
                else
                {
                    //use program lock
                    if (TVStatusGetter.Instance.GetDTVType() == 1)
                    {
                        int level = TVStatusGetter.Instance.GetProgramLockDVB();
                        // With a DVB level, content counts as locked when the level is below 14,
                        // e.g. level 12 gives true and level 14 or higher gives false.
                        ret = level < 14;
                    }
                    else
                    {
                        ret = TVStatusGetter.Instance.GetProgramLock();
                    }
                }

                SearchLogger.Log("return lock flag = " + ret);
                return ret;
            }
            else
            {
                SearchLogger.Log("return lock flag = " + ret);
                return ret;
            }
        }


        /// <summary>
        /// generaet uuid
        /// </summary>
        public string GenerateUUID()
        {
            // Returns a fresh random GUID in its default hyphenated 36-character form on every
            // call.
            string uuid = global::System.Guid.NewGuid().ToString();
            SearchLogger.Log("uuid = " + uuid);
            return uuid;
        }

        /// <summary>
        ///transfer MultiLanguage text "{0},{1},{2}" to real text
        /// </summary>
        public string TransferMultiLanguage(string multiText, JsonData data)
        {
            string curText = "";
            // Only {0} and {1} are replaced, in that order, with {1} replaced in the result of the
            // first step. curText starts empty, so when data["0"] is null the method returns an
            // empty string rather than multiText. Example: "{0} of {1}" with 0 = "3" and 1 = "5"
            // gives "3 of 5".
            if (data["0"] != null)
            {
                curText = multiText.Replace("{0}", data["0"].ToString());
            }

            if (data.GetValue("1") != null)
            {
                curText = curText.Replace("{1}", data["1"].ToString());
                SearchLogger.Log("data[1] = " + curText);
            }

            return curText;
        }

        /// <summary>
        /// Speaks text through TtsWrapper after EscapeHtml cleanup, and returns at once when TTS is
        /// unsupported. Long text is split into pieces of at most 1900 characters at the last
        /// space, and isNeedQueue is passed unchanged to every Play call.
        /// </summary>
        public void VoiceGuide(string text, bool isNeedQueue)
        {
            SearchLogger.Log("begin");
            if (!TVStatusGetter.Instance.GetTtsSupport())
            {
                SearchLogger.Log("does not support tts");
                return;
            }

            string escapeText = EscapeHtml(text);

            SearchLogger.Log("escapeText = " + escapeText);

            int textLength = escapeText.Length;
            int splitLength = 1900; //for http max length  2000  little smaller
            SearchLogger.Log("textLength = " + textLength);
            try
            {
                // Text of 1900 characters or fewer goes out in one Play call; longer text is
                // chunked in order, and each piece is played before the next one is cut.
                if (textLength > splitLength)
                {
                    string cutText = "";
                    string readText = "";
                    string leftText = "";

                    List<string> originalText = new List<string>();
                    // Each pass takes the first 1900 characters of what remains. Example: for 2500
                    // characters whose first window has its last space at 1850, characters 0–1849
                    // are played. That leaves 650 characters starting with the space, and since
                    // 650 < 1900 they are played and the loop ends after two Play calls.
                    for (int i = 0; ; i++)
                    {
                        SearchLogger.Log("i = " + i);
                        if (i == 0)
                        {
                            cutText = escapeText.Substring(0, splitLength);
                        }
                        else
                        {
                            escapeText = leftText;
                            cutText = escapeText.Substring(0, splitLength);
                        }

                        int indexOfLastSpace = cutText.LastIndexOf(" ");
                        SearchLogger.Log("cutText = " + cutText);
                        SearchLogger.Log("indexOfLastSpace = " + indexOfLastSpace);
                        // A space at index 0 is handled like no space, because cutting there would
                        // give an empty piece and make no progress.
                        if (indexOfLastSpace > 0)
                        {
                            readText = cutText.Substring(0, indexOfLastSpace);
                            SearchLogger.Log("readText = " + readText);

                            TtsWrapper.GetInstance().Play(readText, isNeedQueue);

                            originalText.Add(readText);
                            // leftText keeps the space as its first character, so the next piece
                            // starts with a space.
                            leftText = escapeText.Substring(indexOfLastSpace);
                            SearchLogger.Log("leftText = " + leftText);
                        }
                        else
                        {
                            //no space just cutText's length
                            SearchLogger.Log("no Space");
                            // Without any space the window is cut hard at 1900 characters,
                            // possibly in the middle of a word.
                            readText = cutText;
                            TtsWrapper.GetInstance().Play(readText, isNeedQueue);
                            originalText.Add(readText);
                            leftText = escapeText.Substring(splitLength);
                        }


                        // The loop ends only when the remainder is shorter than 1900 characters; a
                        // remainder of 1900 or more runs another pass, so the final Play always
                        // gets fewer than 1900 characters.
                        if (leftText.Length < splitLength)
                        {
                            SearchLogger.Log("leftText.Length < MaxTtsReadLength  readText=  " + leftText);
                            TtsWrapper.GetInstance().Play(leftText, isNeedQueue);

                            originalText.Add(leftText);
                            break;
                        }

                        SearchLogger.Log("go to next loop");
                    }

                    string ttsString = "";
                    string[] textArray = originalText.ToArray();
                    for (int i = 0; i < textArray.Length; i++)
                    {
                        if (i == textArray.Length - 1)
                        {
                            SearchLogger.Log("ttsString =  " + (ttsString += textArray[textArray.Length - 1]));
                        }
                        else
                        {
                            ttsString = ttsString + textArray[i];
                        }
                    }
                }
                else
                {
                    SearchLogger.Log("originalText.Length < MaxTtsReadLength ");
                    TtsWrapper.GetInstance().Play(escapeText, isNeedQueue);
                }
            }
            catch (Exception e)
            {
                // An exception in any Play or Substring call ends the method after logging, and
                // later pieces are not sent.
                SearchLogger.Log("got exception error : " + e.Message);
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
            }
        }

        /// <summary>
        /// Escape Html
        /// </summary>
        /// <param name="descriptionText">text need to transfer.</param>
        public string EscapeHtml(string descriptionText)
        {
            SearchLogger.Log("in");
            string escapeText = "";
            // Null or empty input returns an empty string.
            if (descriptionText != null && descriptionText != "")
            {
                // Line breaks and tabs become spaces first, so the final whitespace collapse can
                // merge them. Example: "a\n\tb<p>c" ends as "a b c" after the collapse and Trim.
                string text1 = Regex.Replace(descriptionText, "\n", " ");
                string text2 = Regex.Replace(text1, "\t", " ");
                string text3 = Regex.Replace(text2, "\r", " ");
                // These patterns need at least one whitespace character before ">", so "<br >" and
                // "<p >" are replaced but a plain "<br>" is left as it is; "<p>" is handled on its
                // own below.
                string text4 = Regex.Replace(text3, @"<br\s+>", " ");
                string text5 = Regex.Replace(text4, @"<p\s+>", " ");
                string text6 = Regex.Replace(text5, "<p>", " ");
                // Runs of whitespace, including those created by the earlier replacements, shrink
                // to one space before Trim strips the ends.
                string text7 = Regex.Replace(text6, @"\s{1,}", " ");

                escapeText = text7.Trim();
            }

            return escapeText;
        }

        /// <summary>
        /// get install path
        /// </summary>
        public string GetAppInstallPath()
        {
            Assembly executingAssembly = Assembly.GetEntryAssembly();
            string exeDir = global::System.IO.Path.GetDirectoryName(executingAssembly.Location);

            SearchLogger.Log("entry dir = " + exeDir);

            string result = "";
            // Cuts at the first "bin" found anywhere in the directory path and keeps the separator
            // before it, so "<root>/bin" gives "<root>/". With no "bin" the result is an empty
            // string.
            int index = exeDir.IndexOf("bin");
            if (index != -1)
            {
                result = exeDir.Substring(0, index);
            }

            SearchLogger.Log("install path = " + result);
            return result;
        }

        /// <summary>
        /// get the ver of CommonSearch
        /// </summary>
        public string GetCommonSearchVer()
        {
            // The package is looked up by the application's PackageId and the version comes from
            // that package; the ApplicationInfo is disposed only after the version has been read.
            ApplicationInfo appInfo = new ApplicationInfo("com.quavilor.tv.commonsearch");
            string appID = appInfo.PackageId;
            Package package = PackageManager.GetPackage(appID);

            string ver = package.Version;

            SearchLogger.Log("commonsearch version : " + ver);

            if (appInfo != null)
            {
                appInfo.Dispose();
                appInfo = null;
            }

            return ver;
        }

        /// <summary>
        /// get policy resource path.(common search)
        /// </summary>
        public string GetCommonSearchPath()
        {
            // This default is kept when the executable path contains no "bin"; otherwise
            // everything before the first "bin" is returned, as in GetAppInstallPath, e.g.
            // "<root>/bin/app" gives "<root>/".
            string result = "/usr/apps/com.quavilor.tv.commonsearch/";
            ApplicationInfo commonSearchInfo = new ApplicationInfo("com.quavilor.tv.commonsearch");
            string exutablePath = commonSearchInfo.ExecutablePath;

            SearchLogger.Log("ExecutablePath dir = " + exutablePath);

            int index = exutablePath.IndexOf("bin");
            if (index != -1)
            {
                result = exutablePath.Substring(0, index);
            }

            SearchLogger.Log("common search path = " + result);

            if (commonSearchInfo != null)
            {
                commonSearchInfo.Dispose();
                commonSearchInfo = null;
            }

            return result;
        }

        /// <summary>
        /// True when the current UI language is right-to-left according to GetUIDirection.
        /// </summary>
        public bool IsOSDReversed()
        {
            UIDirection direction = GetUIDirection(TVStatusGetter.Instance.GetLanguage());
            if (direction == UIDirection.RTL)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches on the language prefix including the underscore, so "ar_AE" is RTL while
        /// "en_US", or a bare "ar" without an underscore, is LTR.
        /// </summary>
        public UIDirection GetUIDirection(string language)
        {
            if (language.StartsWith("ur_") ||
                language.StartsWith("fa_") ||
                language.StartsWith("ar_") ||
                language.StartsWith("he_") ||
                language.StartsWith("ckb_"))
            {
                return UIDirection.RTL;
            }

            return UIDirection.LTR;
        }

        /// <summary>
        /// Splits long strings into 400-character log entries numbered from 0, wrapped between a
        /// start line that carries the length and an end marker line.
        /// </summary>
        public void PrintFullLog(string str)
        {
            SearchLogger.Log("*************************** Length " + str.Length);

            try
            {
                if (str.Length <= 400)
                {
                    SearchLogger.Log("[0] : " + str);
                }
                else
                {
                    // count is length / 400 + 1. Example: 1000 characters give count 3 and log
                    // 0–399, 400–799 and 800–999; an exact multiple such as 800 also gives 3, and
                    // the last piece is then empty.
                    int count = ((str.Length / 400) + 1);
                    SearchLogger.Log("count = " + count);

                    for (int i = 0; i < count; i++)
                    {
                        int startNum = 0;
                        int endNum = 400;

                        if (i == 0)
                        {
                            SearchLogger.Log("[" + i + "] : " + str.Substring(startNum, endNum));
                        }
                        else if (i == (count - 1))
                        {
                            // The last piece takes everything from i * 400 to the end, however
                            // long that is.
                            SearchLogger.Log("[" + i + "] : " + str.Substring(i * endNum));
                        }
                        else if (i != 0 && i != (count - 1))
                        {
                            SearchLogger.Log("[" + i + "] : " + str.Substring(i * endNum, endNum));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SearchLogger.Log("Exception " + e);
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);

            }

            SearchLogger.Log("*************************** end");
        }

        /// <summary>
        /// Treats a string as a URL purely by its ending, compared after ToLowerInvariant: one of
        /// the listed two-letter suffixes, or .com, .org or .net. No scheme or other structure is
        /// checked.
        /// </summary>
        public bool IsUrl(string str)
        {
            bool ret = false;
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }

            if (str.Length <= 0)
            {
                return false;
            }

            String lowerStr = str.ToLowerInvariant();
            SearchLogger.I("-----lowerStr : " + lowerStr);
            // The string must be longer than three characters, so "a.in" qualifies but ".in" alone
            // returns false.
            if (lowerStr.Length > 3)
            {
                String regExpression = "";
                regExpression = lowerStr.Substring(lowerStr.Length - 3, 3);

                if (regExpression == ".in" || regExpression == ".jp"
                || regExpression == ".cn" || regExpression == ".ru"
                || regExpression == ".de" || regExpression == ".hk"
                || regExpression == ".uk" || regExpression == ".fr"
                || regExpression == ".br" || regExpression == ".it"
                || regExpression == ".es" || regExpression == ".mx"
                || regExpression == ".ca" || regExpression == ".co"
                || regExpression == ".id" || regExpression == ".se"
                || regExpression == ".ly" || regExpression == ".tr"
                || regExpression == ".au" || regExpression == ".pl")
                {
                    SearchLogger.I("-----" + str + " is an url");
                    return true;
                }

                // Four-character suffixes are tried only after the three-character list fails.
                // Example: "shop.net" ends in "net", which is not listed, then ".net" matches and
                // it returns true.
                if (lowerStr.Length > 4)
                {
                    regExpression = lowerStr.Substring(lowerStr.Length - 4, 4);
                    if (regExpression == ".com" || regExpression == ".org" || regExpression == ".net")
                    {
                        SearchLogger.I("-----" + str + " is an url");
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                return false;
            }

            return ret;
        }

        /// <summary>
        /// Looks up the property on the runtime type of instance with GetProperty, which by default
        /// finds only public properties, instance or static. A null instance or an empty name
        /// returns false.
        /// </summary>
        public bool ContainProperty(object instance, string propertyName)
        {
            if (instance != null && !string.IsNullOrEmpty(propertyName))
            {
                PropertyInfo property = instance.GetType().GetProperty(propertyName);
                // This message is logged whether or not the property exists; only the return value
                // tells which.
                SearchLogger.Log(propertyName + " exited");
                return property != null;
            }
            else
            {
                SearchLogger.Log(propertyName + " not exited");
                return false;
            }
        }
    }
}
