/*
 * Watches incoming key names for fixed key sequences and opens a popup when one is entered.
 * ProcessKey appends each key to a buffer while keys arrive within 1000 keyTime units of each
 * other. Once the buffer is at least as long as the shortest registered sequence, it scans the
 * buffer and calls HandleQuickKey with the index of the first sequence found. The buffer and the
 * last key time are shared state, cleared on a match, when the buffer outgrows every sequence, and
 * by Close.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CommonSearch.Constant;
using SearchLoggerSource = Tizen.TV.Service.CommonSearch.SearchLogger;
using LitJson;

namespace Tizen.TV.Service.CommonSearch
{
    public class QuickKeyController
    {
        /// <summary>
        /// Shared instance; its construction fills the sequence list and the length bounds before
        /// any key is processed.
        /// </summary>
        static readonly QuickKeyController instance = new QuickKeyController();

        List<string> quickKeyList = new List<string>();
        uint lastKeyTime = 0;
        string keyBuff = "";
        /// <summary>
        /// These start as sentinels, 100 and 0, that AddQuickKeyList replaces with the shortest and
        /// longest sequence lengths, which are both 5 for the two registered sequences.
        /// </summary>
        int nMinLen = 100;
        int nMaxLen = 0;

        public static QuickKeyController Instance
        {
            get { return instance; }
        }

        public QuickKeyController()
        {
            SearchLogger.I("start");

            AddQuickKeyList();

            SearchLogger.I("end");
        }

        /// <summary>
        /// Zeroing lastKeyTime makes the next key start a new buffer regardless of its time.
        /// </summary>
        public void Close()
        {
            SearchLogger.Log("");

            lastKeyTime = 0;
            keyBuff = "";
        }

        /// <summary>
        /// A first key, or a gap over 1000, starts a new buffer. Because the subtraction is
        /// unsigned, a keyTime below lastKeyTime wraps to a huge gap and also starts over. Matching
        /// uses IndexOf, so a sequence can sit anywhere in the buffer: keys 9,1,2,3,2,1 build
        /// "912321", which contains "12321" and returns true. Lengths count characters, so a
        /// multi-character key name counts for several.
        /// </summary>
        public bool ProcessKey(string keyName, uint keyTime)
        {
            SearchLogger.Log(" ");

            if (1000 < (keyTime - lastKeyTime) || lastKeyTime == 0)
            {/* Key time is a new time*/
                lastKeyTime = keyTime;
                keyBuff = keyName;
            }
            else
            {/* key count isn't a new time */
                lastKeyTime = keyTime;
                keyBuff += keyName;

                if (nMinLen <= keyBuff.Length)
                {
                    SearchLogger.Log("keyBuff = " + keyBuff);

                    for (int i = 0; i < quickKeyList.Count; i++)
                    {
                        SearchLogger.Log("i = " + i + ", quickKeyList[i] = " + quickKeyList[i]);

                        if (-1 != keyBuff.IndexOf(quickKeyList[i]))
                        {/* Find a quick key */
                            HandleQuickKey(i);/* Handle the quick key */
                            lastKeyTime = 0;
                            keyBuff = "";
                            return true;
                        }/* Find a quick key */
                    }/* Check key buffer whether it's a quick key or not*/
                    // With no match and a buffer longer than every sequence, the buffer is
                    // dropped. For example, "123221" has 6 > 5 characters, so it is cleared and
                    // the next key starts fresh.
                    if (nMaxLen < keyBuff.Length)
                    {
                        lastKeyTime = 0;
                        keyBuff = "";
                    }
                }
            }
            SearchLogger.Log("lastKeyTime = " + lastKeyTime + ", keyBuff = " + keyBuff);
            return false;
        }

        /// <summary>
        /// The order of sequences in the list defines the index that HandleQuickKey switches on.
        /// </summary>
        void AddQuickKeyList()
        {
            SearchLogger.Log("begian");
            quickKeyList.Add("12321");
            quickKeyList.Add("32123");

            for (int i = 0; i < quickKeyList.Count; i++)
            {
                if (nMinLen > quickKeyList[i].Length)
                {
                    nMinLen = quickKeyList[i].Length;
                }
                if (nMaxLen < quickKeyList[i].Length)
                {
                    nMaxLen = quickKeyList[i].Length;
                }
            }
        }

        /// <summary>
        /// Index 0 opens the "search_version_popup" and index 1 the "bix_params_popup". Each popup
        /// has empty content and a single OK button; any other index does nothing.
        /// </summary>
        void HandleQuickKey(int index)
        {
            SearchLogger.Log("index = " + index);
            switch (index)
            {
                case 0:
                    {
                        JsonData popupParams = new JsonData();
                        popupParams["msgType"] = "search_version_popup";
                        popupParams["msgTitle"] = "Search Version";
                        popupParams["msgContent"] = "";
                        popupParams["msgBtn1"] = SearchTextResources.TextResources.Resources.COM_SID_OK;
                        popupParams["msgBtn2"] = "";
                        PopupManager.Instance.CreatePopup(popupParams);
                        break;
                    }
                case 1:
                    {
                        JsonData popupParams = new JsonData();
                        popupParams["msgType"] = "bix_params_popup";
                        popupParams["msgTitle"] = "Bixby Parameters";
                        popupParams["msgContent"] = "";
                        popupParams["msgBtn1"] = SearchTextResources.TextResources.Resources.COM_SID_OK;
                        popupParams["msgBtn2"] = "";
                        PopupManager.Instance.CreatePopup(popupParams);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
    }
}
