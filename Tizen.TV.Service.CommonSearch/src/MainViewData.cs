/*
 * Holds the launch parameters of one search request. CookData copies the extra data of a received
 * app control into the public fields by key, and sets flags from the operation and from certain
 * values. ClearCookedData puts every field back to its initial value. CookData only overwrites
 * fields whose keys are present and only ever sets flags to true, so values carry over between
 * requests unless ClearCookedData runs in between.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Tizen.TV.Service.SAF;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Effects;
using Tizen.NUI.Binding;
//using static Tizen.TV.NUI.Component.Focusable_Layout;
using Tizen.Applications;
using Tizen.TV.NUI.Component;
using Tizen.TV.Service.Seal;
using LitJson;
using System.Web;
using SearchTextResources;

namespace Tizen.TV.Service.CommonSearch
{
    class MainViewData
    {
        public string enterPoint = "all";
        public string strKeyWords = "";
        public string strJson = "";
        public string callapi = "";
        public string deeplinktest = "";
        public string inputText = "";
        public string noResultsText = "";
        public string domain = "all";
        public string caller = "";
        public bool preloading = false;
        public bool launchFromEden = false;
        public bool launchFromBixby = false;

        public void CookData(object o)
        {
            // Anything other than AppControlReceivedEventArgs, including null, is logged and
            // ignored, and every field stays unchanged.
            AppControlReceivedEventArgs e = o as AppControlReceivedEventArgs;
            if(e == null)
            {
                SearchLogger.Log("AppControlReceivedEventArgs error");
                return;
            }

            AppControl.ExtraDataCollection datacollection = e.ReceivedAppControl.ExtraData;
            // The Bixby flag depends only on the operation, not on the extra data.
            if(e.ReceivedAppControl.Operation == "http://quavilor.com/appcontrol/operation/bixby")
            {
                SearchLogger.Log("bixby launch search");
                launchFromBixby = true;
            }
            SearchLogger.Log("datacollection.Count() = " + datacollection.Count());

            if (datacollection.Count() > 0)
            {
                IEnumerable<string> keyList = datacollection.GetKeys();
                foreach (string key in keyList)
                {
                    string data;
                    datacollection.TryGet(key, out data);
                    SearchLogger.Log(" * * * key[" + key + "]"+": "+data);

                    // Keys not listed here are only logged.
                    switch (key)
                    {
                        case "guide_text":
                            inputText = data;
                            break;
                        case "result_text":
                            noResultsText = data;
                            break;
                        case "domain":
                            domain = data;
                            break;
                        case "keywords":
                            strKeyWords = data;
                            break;
                        case "data":
                            strJson = data;
                            break;
                        case "callapi":
                            callapi = data;
                            break;
                        // Both caller_id and enter_point write enterPoint, so when both are
                        // present the key that GetKeys yields later wins.
                        case "caller_id":
                            caller = data;
                            if (data == "org.tizen.voice-app")
                            {
                                enterPoint = "voice";
                            }
                            break;
                        case "enter_point":
                            enterPoint = data;
                            // enterPoint keeps the raw value; the two first-screen values also set
                            // launchFromEden.
                            if (data == "firstscreen" || data == "firstscreen_recent")
                            {
                                launchFromEden = true;
                            }
                            break;
                        case "deeplinktest":
                            deeplinktest = data;
                            break;
                        case "preloading":
                            // Only the exact string "true" turns preloading on; any other value
                            // leaves the field as it was.
                            if ("true" == data)
                            {
                                preloading = true;
                            }
                            break;
                    }
                }
            }
            SearchLogger.Log("enterPoint : " + enterPoint);
        }

        /// <summary>
        /// Resets to the same defaults the field initializers use: "all" for enterPoint and domain,
        /// empty strings elsewhere, and false flags.
        /// </summary>
        public void ClearCookedData()
        {
            SearchLogger.Log("begin");
            enterPoint = "all";
            strKeyWords = "";
            strJson = "";
            callapi = "";
            deeplinktest = "";
            inputText = "";
            noResultsText = "";
            domain = "all";
            caller = "";
            preloading = false;
            launchFromEden = false;
            launchFromBixby = false;
        }
    }
}
