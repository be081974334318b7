/*
 * Watches remote key presses for a hidden key sequence and opens an information popup when one is
 * typed quickly enough. Init fills the sequence list and records the shortest and longest sequence
 * lengths. Before Init the list is empty, so nothing can match. ProcessKey keeps a static buffer
 * of key names pressed within 1000 keyTime units of each other. Once the buffer is long enough, it
 * searches for each sequence and passes the matching list index to HandleMagicKey. HandleMagicKey
 * builds a popup description and navigates to CommonPopupView through the Router.
 */
using org.tizen.mycontents;
using System.Collections.Generic;
using LitJson;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.Seal;
using Tizen.TV.Service.SAF;
using Tizen.TV.System;

namespace org.tizen.mycontents
{
    public static class MagicKey
    {
        /// <summary>
        /// SHOW_VERSION is 0, the list index of the first sequence. MAX is 1, and HandleMagicKey
        /// also handles it as a case.
        /// </summary>
        private enum MagicKeyIndex
        {
            NONE = -1,
            SHOW_VERSION,
            MAX
        }

        /// <summary>
        /// All state is static and carries over between ProcessKey calls until a match, a timeout
        /// or an overlong buffer resets it.
        /// </summary>
        static List<string> magicKeyList = new List<string>();
        static uint lastKeyTime = 0;
        static string keyBuff = "";
        /// <summary>
        /// Starting values of 100 and 0 make the first entry in addMagicKeyList overwrite both
        /// limits.
        /// </summary>
        static int nMinLen = 100;
        static int nMaxLen = 0;

        public static void Init()
        {
            Logger.E("MagicKey Init");

            addMagicKeyList();
        }

        /// <summary>
        /// With the single five-character entry, nMinLen and nMaxLen both become 5. Calling Init
        /// again adds a duplicate entry but leaves both lengths at 5.
        /// </summary>
        private static void addMagicKeyList()
        {
            magicKeyList.Add("12321");      // input magic key for showing version

            for (int i = 0; i < magicKeyList.Count; i++)
            {
                if (magicKeyList[i].Length < nMinLen)
                    nMinLen = magicKeyList[i].Length;
                if (magicKeyList[i].Length > nMaxLen)
                    nMaxLen = magicKeyList[i].Length;
            }
        }

        public static bool ProcessKey(string keyName, uint keyTime)
        {
            Logger.E("ProcessKey keyName: " + keyName + " keyTime: " + keyTime + " lastKeyTime: " + lastKeyTime);
            // A gap over 1000 starts a new buffer with this key. Because keyTime is uint, a time
            // earlier than lastKeyTime wraps to a large difference and also restarts.
            if (lastKeyTime == 0 || keyTime - lastKeyTime > 1000)
            {
                lastKeyTime = keyTime;
                keyBuff = keyName;
            }
            else
            {
                lastKeyTime = keyTime;
                keyBuff += keyName;

                // Buffers shorter than the shortest sequence are not searched yet.
                if (keyBuff.Length < nMinLen)
                {
                    Logger.E("keyBuff.Length :" + keyBuff.Length + " nMinLen: " + nMinLen);
                }
                else
                {
                    Logger.E("ProcessKey keyBuff = " + keyBuff);
                    for (int i = 0; i < magicKeyList.Count; i++)
                    {
                        Logger.E("i = " + i + ", magicKeyList[i] = " + magicKeyList[i]);
                        // IndexOf finds the sequence anywhere in the buffer, so stray keys typed
                        // before it still allow a match, as in "912321".
                        if (keyBuff.IndexOf(magicKeyList[i]) != -1)
                        {
                            HandleMagicKey(i);
                            lastKeyTime = 0;
                            keyBuff = "";
                            return true;
                        }
                    }

                    // Reset happens only after the search, so a buffer one key past nMaxLen is
                    // still tested once. For example, "91232" is kept at length 5, then "912321"
                    // matches. A non-matching six-character buffer is cleared, and the next key
                    // starts fresh.
                    if (keyBuff.Length > nMaxLen)
                    {
                        lastKeyTime = 0;
                        keyBuff = "";
                    }
                }
            }
            Logger.E("lastKeyTime = " + lastKeyTime + ", keyBuff = " + keyBuff);

            return false;
        }

        /// <summary>
        /// Index 0 shows a one-button version popup. Indexes 1 and 4 show a two-button popup with
        /// debug information. Any other index does nothing.
        /// </summary>
        private static void HandleMagicKey(int index)
        {
            Logger.E("HandleMagicKey index = " + index);
            switch (index)
            {
                case (int)MagicKeyIndex.SHOW_VERSION:
                    Logger.E("[MagicKey]HandleMagicKey case 0");

                    // Closes any open popup before the new one is navigated to.
                    EventMediator.Trigger("HidePopup");

                    ViewInfo v = new ViewInfo();

                    // The focused view name is stored as focusWidgetID, with "Options" used when
                    // nothing has focus.
                    View tmpView = SAFFocusMgr.GetInstance().GetFocus();
                    string str = "Options";
                    if (tmpView != null)
                        str = tmpView.Name;

                    v.currentViewInfo.focusWidgetID = str;
                    v.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                    v.navigateViewInfo.ViewType = ViewType.CONTENT_VIEW;
                    v.navigateViewInfo.IsDestroyView = true;

                    SubListInfo popupInfoH = new SubListInfo();
                    popupInfoH.msgStyle = "oneButton";
                    popupInfoH.msgTitle = TextResources.TextResources.Resources.COM_TEXT_INFORMATION_P;
                    popupInfoH.msgContentText = "18.04261 - 201804261116";
                    popupInfoH.msgDescription = "Magic key for showing app version";
                    popupInfoH.btn1Text = TextResources.TextResources.Resources.COM_SID_OK;

                    v.navigateViewInfo.Parameter = popupInfoH;
                    Router.GetInstance().Navigate("CommonPopupView", v);
                    break;
                case (int)MagicKeyIndex.MAX:
                case 4:
                    Logger.E("-------------- [MagicKey]HandleQuickKey case 1 show smart hub infor");

                    string infoText = "";
                    // A null result falls back to a fixed error message in the popup body.
                    JsonData debugInfo = SealWrap.GetDebugInfo();
                    if (debugInfo != null)
                    {
                        infoText = "[1] apps_db_status : " + debugInfo["apps_db_status"]
                            + "\n[2] category_type : " + debugInfo["category_type"]
                            + "\n[3] chip_info : " + debugInfo["chip_info"]
                            + "\n[4] country : " + debugInfo["country"]
                            + "\n[5] duid : " + SealVconf.GetVconfString("db/comss/countrycode")
                            + "\n[6] hwduid : " + SealVconf.GetVconfString("db/comss/hwduid")
                            + "\n[7] firmware_version : " + debugInfo["firmware_version"]
                            + "\n[8] hubsite_status : " + debugInfo["hubsite_status"]
                            + "\n[9] lineup_model : " + debugInfo["lineup_model"]
                            + "\n[10] local_set : " + debugInfo["local_set"]
                            + "\n[11] local_time : " + debugInfo["local_time"]
                            + "\n[12] mac_addr : " + debugInfo["mac_addr"]
                            + "\n[13] model_id : " + debugInfo["model_id"]
                            + "\n[14] product_type : " + debugInfo["product_type"]
                            + "\n[15] server_type : " + debugInfo["server_type"]
                            + "\n[16] sync_status : " + debugInfo["sync_status"]
                            + "\n[17] webapp_launchfail : " + debugInfo["webapp_launchfail"]
                            + "\n[18] sw_version : " + Tizen.TV.System.Config.system_info.GetInt(Tizen.TV.System.Config.SystemInfoKeye.SYSTEM_INFO_KEY_SW_VERSION);
                    }
                    else
                    {
                        infoText = "Seal API GetDebugInfo exception.";
                    }

                    ViewInfo infoView = new ViewInfo();
                    infoView.currentViewInfo.focusWidgetID = "Options";
                    infoView.navigateViewInfo.ParentView = Global.GetInstance().MainViewInstance;
                    infoView.navigateViewInfo.ViewType = ViewType.CONTENT_VIEW;
                    infoView.navigateViewInfo.IsDestroyView = true;

                    SubListInfo popupInfo = new SubListInfo();
                    popupInfo.msgStyle = "twoButton";
                    popupInfo.msgTitle = TextResources.TextResources.Resources.COM_TEXT_INFORMATION_P;
                    popupInfo.msgContentText = infoText;
                    popupInfo.msgDescription = "Magic key for showing smart hub infor";
                    popupInfo.btn1Text = TextResources.TextResources.Resources.COM_SID_OK;
                    popupInfo.btn1Text = TextResources.TextResources.Resources.COM_SID_CANCEL;

                    infoView.navigateViewInfo.Parameter = popupInfo;
                    Router.GetInstance().Navigate("CommonPopupView", infoView);
                    break;
                default:
                    break;
            }
        }
    }
}
