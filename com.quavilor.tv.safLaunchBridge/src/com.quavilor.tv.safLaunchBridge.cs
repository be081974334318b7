/*
 * Runs as a transparent-window Tizen NUI application that handles launch requests by showing a
 * modal popup, forwarding a deep link, or tuning a channel, and then exits. OnAppControlReceived
 * reads the request's extra data into the shared static launchBridgeModel. When a JSON payload is
 * present, it picks a deep-link or tune action and may first show a PIN prompt for rated content.
 * The action itself runs in OnSealReady, which needs the seal-ready flag set and no pending PIN
 * prompt, so it is reached from SealReadyEvent, from the request handler, or from an accepted PIN.
 * Popups report the chosen button, the back key or a 60-second timeout over the websocket
 * connection, and every path ends in ExitProgram, which stops the app and kills the process.
 */
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using Tizen.TV.UB.Extension;
using Tizen.Uix.Tts;
using LitJson;
using System;
using System.Diagnostics;
using System.Threading.Tasks;


/// <namespace>com.quavilor.tv.safLaunchBridge</namespace>
namespace com.quavilor.tv.safLaunchBridge
{
    internal class Program : SAFUIApplication
    {
        private static readonly int LANDCONTAINER_W = Window.Instance.Size.Width;
        private static readonly int LANDCONTAINER_H = Window.Instance.Size.Height;
        /// <summary>
        /// Auto-dismiss timer for the basic popup, created by StartTimer and cleared by StopTimer;
        /// when it ticks, the popup is hidden, TIMEOUT is reported and the process exits.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Exit timer armed after a deep-link launch request; StartTimerForExit stops any previous
        /// one, so at most one is live.
        /// </summary>
        private Timer timerForExit;
        private ToastPopup toastPopup;
        /// <summary>
        /// Transparent container centred in the window, created by RenderBackgroundView; it is the
        /// parent of the popup or toast and carries the OnKeyPressed handler.
        /// </summary>
        private View view = null;

        //  PIN
        private View PinView = null; // for use the result of check pin
        /// <summary>
        /// Stays null until RenderPopup runs and again after HideView, which is what ButtonAddTts
        /// checks before reading the focused button.
        /// </summary>
        private Popup popupCtr = null;
        private TextLabel textContent = null;
        /// <summary>
        /// Holds whatever view had focus at the moment RenderBackgroundView moved focus to the
        /// container.
        /// </summary>
        private View lastFocusWgt = null;

        /// <summary>
        /// Set by RenderButtons to the number of buttons on the popup for the chosen message type.
        /// </summary>
        private int btnCount = 0;
        /// <summary>
        /// Reset to true before each DefineMessageType call; only TOAST_POPUP clears it, so the
        /// toast replaces the basic popup instead of adding to it.
        /// </summary>
        private bool isNeedPopup = true;

        /// <summary>
        /// Shared popup description; a new one is built for every request that has extra data, and
        /// OnSealReady builds one if the tune path fails before any request set it.
        /// </summary>
        public static LaunchBridgeModel launchBridgeModel = null;

        /// <summary>
        /// Whole parsed payload, including its "values" member, which OnSealReady reads on the tune
        /// path; cleared after a successful tune.
        /// </summary>
        private JsonData tuneData = new JsonData();
        /// <summary>
        /// Chosen by DefineMessageType from popupDetail; it is not reset per request, and while it
        /// is None RenderButtons exits the program instead of drawing buttons.
        /// </summary>
        private CommonDefines.MsgBoxType msgType = CommonDefines.MsgBoxType.eMsgBoxTypeNone;

        /// <summary>
        /// ExitProgram calls Exit on this static instance and then kills the current process.
        /// </summary>
        public static Program myProgram = new Program();

        /// <summary>
        /// Nullable accessibility flags, filled from vconf only on the tune path of OnSealReady;
        /// RenderContentText compares them with true, so null counts as off.
        /// </summary>
        private bool? highContrast = null;
        private bool? enlarge = null;
        /// <summary>
        /// Last value delivered by SealReadyEvent; rendering and direct action calls wait for it to
        /// be true.
        /// </summary>
        bool isSealReady = false;

        //for pin
        bool isPinPopup = false;

        /// <summary>
        /// Chosen from the payload's DeepLink_Type: "Detail" gives deep link, any other payload
        /// gives tune, and a request without a payload gives None.
        /// </summary>
        CommonDefines.ActionType eActionType = CommonDefines.ActionType.eActionTypeNone;
        /// <summary>
        /// Content identifier taken from the payload's "Value" member and sent with the deep-link
        /// launch request.
        /// </summary>
        string contentID = "";

        /// <method>com.quavilor.tv.safLaunchBridge#Program</method>
        public Program() : base(true, false, NUIApplication.WindowMode.Transparent)
        {
            // Runs for both the static myProgram instance and the one Main creates, so these lines
            // are logged twice per process.
            LaunchBridgeLogger.Log("initalize !!!");
            LaunchBridgeLogger.Log("version : 0202.0");
        }

        /// <method>com.quavilor.tv.safLaunchBridge#OnCreate</method>
        protected override void OnCreate()
        {
            base.OnCreate();
            LaunchBridgeLogger.Log("start !!!");
            // Subscribed after the base class has been created; until the event fires, requests
            // only record their action and wait.
            base.SealReadyEvent += OnSealReady;
        }

        /// <summary>
        /// Carries out the pending action: deep link, tune, or the plain popup. It stores the ready
        /// flag first so later requests can act at once. The deep-link branch does not check
        /// isSealReady itself; callers gate on it.
        /// </summary>
        private void OnSealReady(object sender, bool isReady)
        {
            LaunchBridgeLogger.Log("OnSealReady!");
            isSealReady = isReady;
            LaunchBridgeLogger.Log("isSealready = "+ isSealReady.ToString());
            // A PIN prompt owns the screen; the action is resumed by OnPinPopupEvent once the PIN
            // is accepted.
            if (isPinPopup) {
                LaunchBridgeLogger.Log("pinpopup show need return");
                return;
            }

            if (eActionType == CommonDefines.ActionType.eActionTypeDeepLink) {
                LaunchBridgeLogger.Log("OnSealReady deeplink");
                // Builds a launch request for the target application with a "Detail" deep link to
                // contentID, naming this application as the caller.
                AppControl appControl = new AppControl();
                appControl.ApplicationId = "com.quavilor.tv.UniversalBrowse";
                appControl.ExtraData.Add("DeepLink_Type", "Detail");
                appControl.ExtraData.Add("CallerId", "com.quavilor.tv.safLaunchBridge");
                appControl.ExtraData.Add("Value", contentID);
                LaunchBridgeLogger.Log("AppControl.SendLaunchRequest Value : " + contentID);
                try {
                    LaunchBridgeLogger.Log("OnSealReady send launch request!");
                    AppControl.SendLaunchRequest(appControl);
                    LaunchBridgeLogger.Log("OnSealReady StartTimerForExit(10 * 1000) ");
                    // The process stays alive for 10 * 1000 = 10000 ms (10 seconds) after the
                    // launch request and then exits through TimerTickForExit. If SendLaunchRequest
                    // throws, the catch only logs and no exit timer is armed.
                    StartTimerForExit(10 * 1000);
                } catch (Exception error) {
                    LaunchBridgeLogger.Log(error.Message);
                }
            } else if (eActionType == CommonDefines.ActionType.eActionTypeTune) {
                LaunchBridgeLogger.Log("OnSealReady-Tune");
                // Only payloads with a "values" member are tuned; setTune gets that member and
                // reports whether a tune request was issued.
                if (tuneData != null && tuneData.ContainsKey("values"))
                {
                    LaunchBridgeLogger.Log("It's From EdenPreview!!");
                    try
                    {
                        LaunchBridgeLogger.Log("OnAppControlReceived, tuneData = " + tuneData.ToString());

                        if (tuneData.ContainsKey("values"))
                        {
                            // On success the payload is dropped and the process exits, so no popup
                            // is shown.
                            if (setTune(tuneData.GetValue("values")))
                            {
                                tuneData.Clear();
                                ExitProgram();
                                return;
                            }

                            // Failure path: the model is filled with the localized error title and
                            // a two-line description, and popupDetail TVPLUS_ERROR makes
                            // DefineMessageType pick the single-OK-button message type.
                            if (launchBridgeModel == null)
                                launchBridgeModel = new LaunchBridgeModel();
                            launchBridgeModel.popupDetail = "TVPLUS_ERROR";
                            launchBridgeModel.titleText = TextResources.TextResources.Resources.COM_SID_ERROR_KR_ERROR;
                            launchBridgeModel.descText = TextResources.TextResources.Resources.COM_TV_SID_CANNOT_CHANGE_CHANNEL + "\n" + TextResources.TextResources.Resources.COM_TV_SID_NO_STORED_CHANNELS;

                            LaunchBridgeLogger.Log("after get keys, aulEventArgs :" + launchBridgeModel + ",aulEventArgs.popupdetail :" + launchBridgeModel.popupDetail);

                            //default
                            isNeedPopup = true;
                            DefineMessageType();
                        }
                    }
                    catch
                    {
                        LaunchBridgeLogger.Log("PAYLOAD has error");
                    }
                }

                // GetVconfInt returns an int; Convert.ToBoolean maps 0 to false and any other
                // value to true.
                highContrast = Convert.ToBoolean(SealVconf.GetVconfInt(VconfKey.DB_MENU_SYSTEM_ACCESSIBILITY_HIGHCONTRAST));
                enlarge = Convert.ToBoolean(SealVconf.GetVconfInt(VconfKey.DB_MENU_SYSTEM_ACCESSIBILITY_FOCUSZOOM));

                // Shows the error popup only if it was not replaced by a toast, seal is ready and
                // no PIN prompt is pending.
                if (isNeedPopup && isSealReady && !isPinPopup) {
                    RenderBackgroundView();
                    RenderPopup();
                }
            } else if (eActionType == CommonDefines.ActionType.eActionTypeNone && launchBridgeModel != null && isNeedPopup && isSealReady) {
                RenderBackgroundView();
                RenderPopup();
            }
        }

        /// <method>com.quavilor.tv.safLaunchBridge#OnAppControlReceived</method>
        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            // Entry point for every launch request, including repeated ones while the process is
            // running.
            LaunchBridgeLogger.Log("OnAppControlReceived");
            // A new request cancels the pending-PIN state of an earlier one, so it cannot block
            // this request's action.
            isPinPopup = false;

            AppControl.ExtraDataCollection ec = e.ReceivedAppControl.ExtraData;
            var keys = ec.GetKeys();
            LaunchBridgeLogger.Log("OnAppControlReceived, key.num = "+ec.Count());

            // A request without extra data has nothing to show or do, so the process exits
            // straight away.
            int count = ec.Count();
            if (count > 0)
            {

                // A fresh model per request keeps titles and button texts from an earlier request
                // from carrying over.
                launchBridgeModel = new LaunchBridgeModel();

                string keyDeviceType = string.Empty;
                // Keys not listed in the switch are ignored; KeyDeviceType is only kept for
                // logging.
                foreach (string key in keys)
                {
                    string value;
                    ec.TryGet(key, out value);
                    LaunchBridgeLogger.Log("OnAppControlReceived, key = " + key + ",value = " + value);
                    switch (key)
                    {
                        case "popup_detail":
                            LaunchBridgeLogger.Log("popupdetail value = " + value);
                            launchBridgeModel.popupDetail = value;
                            break;
                        case "title":
                            LaunchBridgeLogger.Log("title value = " + value);
                            launchBridgeModel.titleText = value;
                            break;
                        case "desc":
                            LaunchBridgeLogger.Log("desc value = " + value);
                            launchBridgeModel.descText = value;
                            break;
                        case "button1":
                            LaunchBridgeLogger.Log("button1 value = " + value);
                            launchBridgeModel.button1Text = value;
                            break;
                        case "button2":
                            LaunchBridgeLogger.Log("button2 value = " + value);
                            launchBridgeModel.button2Text = value;
                            break;
                        case "button3":
                            LaunchBridgeLogger.Log("button3 value = " + value);
                            launchBridgeModel.button3Text = value;
                            break;
                        case "KeyDeviceType":
                            keyDeviceType = value;
                            break;
                    }
                }

                string key1 = "PayLoad";
                string previewPayload;
                // A non-empty PayLoad marks a deep-link or tune request. Its "values" member is
                // serialised and parsed again to get an independent object. For example,
                // {"values":{"DeepLink_Type":"Detail","Value":"abc"}} gives a deep link with
                // contentID "abc".
                if (ec.TryGet(key1, out previewPayload) && !string.IsNullOrEmpty(previewPayload))
                {
                    LaunchBridgeLogger.Log("It's From EdenPreview!!");
                    LaunchBridgeLogger.Log(" keyDeviceType === " + keyDeviceType);
 
                    JsonData tmpData = JsonMapper.ToObject(previewPayload);
                    JsonData jData = new JsonData();
                    jData = tmpData.GetValue("values");
                    LaunchBridgeLogger.Log("jData === " +jData);
                    JsonData previewpayloadData = JsonMapper.ToObject(jData.ToString());
                    LaunchBridgeLogger.Log("previewPayload === "+previewpayloadData);

                    string actionType = string.Empty;
                    // The null-conditional and null-coalescing operators turn a null member into
                    // an empty string, which then selects the tune action.
                    actionType = previewpayloadData["DeepLink_Type"]?.ToString() ?? "";

                    string contentRating = string.Empty;
                    contentRating = previewpayloadData["content_rating"]?.ToString() ?? "";

                    LaunchBridgeLogger.Log("actionType === " + actionType);
                    LaunchBridgeLogger.Log("contentRating = " + contentRating);

                    if (actionType == "Detail") {
                        eActionType = CommonDefines.ActionType.eActionTypeDeepLink;
                        contentID = previewpayloadData["Value"]?.ToString() ?? "";
                        LaunchBridgeLogger.Log("contentID = " + contentID);
                    } else {
                        eActionType = CommonDefines.ActionType.eActionTypeTune;
                    }

                    try
                    {
                        // tuneData keeps the full payload for OnSealReady; if parsing throws, the
                        // error is logged and tuneData stays empty, so the tune branch does
                        // nothing.
                        tuneData.Clear();
                        tuneData = JsonMapper.ToObject(previewPayload);
                    }
                    catch
                    {
                        LaunchBridgeLogger.Log("PAYLOAD has error");
                    }

                    // Tune requests ask for the PIN only when the device says adult lock applies
                    // to tuning and the rating is locked; deep links need only the rating check.
                    // The flag is set before the prompt so that a SealReadyEvent arriving
                    // meanwhile returns early.
                    if (eActionType == CommonDefines.ActionType.eActionTypeTune && DeviceInfo.Instance.NeedToShowAdultLockPopUpWhenTune() && DeviceInfo.Instance.CheckAdultLock(contentRating)) {
                        isPinPopup = true;
                        RenderPinPopupView();
                        ShowAdultLockPinPopup();
                    } else if (eActionType == CommonDefines.ActionType.eActionTypeDeepLink &&  DeviceInfo.Instance.CheckAdultLock(contentRating)) {
                        isPinPopup = true;
                        RenderPinPopupView();
                        ShowAdultLockPinPopup();
                    } else {
                        // Without a PIN, the action runs now if seal is ready; otherwise
                        // SealReadyEvent runs it later through the same handler.
                        if (isSealReady) {
                            OnSealReady("com.quavilor.tv.safLaunchBridge", isSealReady);
                            // Deep links keep the process alive for the 10-second exit timer armed
                            // in OnSealReady; every other action exits as soon as OnSealReady
                            // returns.
                            if (eActionType != CommonDefines.ActionType.eActionTypeDeepLink) {
                                ExitProgram();
                            }
                        } else {
                            LaunchBridgeLogger.Log("wait seal ready!");
                        }
                    }

                }
                else
                {
                    // No payload: a plain popup request. DefineMessageType may exit (EXIT_POPUP)
                    // or show a toast, and the basic popup is drawn now only if seal is ready;
                    // otherwise the None branch of OnSealReady draws it.
                    eActionType = CommonDefines.ActionType.eActionTypeNone;
                    LaunchBridgeLogger.Log("after get keys, aulEventArgs :" + launchBridgeModel + ",aulEventArgs.popupdetail :" + launchBridgeModel.popupDetail);

                    //default
                    isNeedPopup = true;
                    DefineMessageType();

                    LaunchBridgeLogger.Log(isPinPopup.ToString());
                    if (isNeedPopup && isSealReady && !isPinPopup)
                    {
                        RenderBackgroundView();
                        RenderPopup();
                    }
                }
            }
            else{
                LaunchBridgeLogger.Log("count is 0 exit program");
                ExitProgram();
            }
        }

        /// <summary>
        /// Needs RenderPinPopupView to have created PinView first. The content line tells the user
        /// about the default PIN when the device still uses it. OnPinPopupEvent is subscribed right
        /// after Show.
        /// </summary>
        private void ShowAdultLockPinPopup()
        {
            LaunchBridgeLogger.Log("");
            SAFPinPopup.PinPopupParam param = new SAFPinPopup.PinPopupParam();
            param.title = TextResources.TextResources.Resources.COM_SID_PIN;
            if (DeviceInfo.Instance.IsDefaultPinCode()) {
                param.contentText = TextResources.TextResources.Resources.COM_SID_ENTER_YOUR_PIN_DEFAULT_0000;
            } else {
                param.contentText = TextResources.TextResources.Resources.COM_ENTER_YOUR_PIN;
            }
            param.buttonText = TextResources.TextResources.Resources.UID_CANCEL;
            param.inPutErrorText = TextResources.TextResources.Resources.COM_TV_SID_NAGSAM_PIN_ENTERED_INCORRECT_TRY_AGAIN;
            UBPinPopupEx.Instance.Show(PinView, SAFFocusMgr.GetInstance().GetFocus(), param);
            UBPinPopupEx.Instance.UBPinpopupEvent += OnPinPopupEvent;
        }

        /// <summary>
        /// Only acceptance is handled. A rejected entry leaves isPinPopup set, so this request's
        /// action never runs unless a new request clears the flag.
        /// </summary>
        private void OnPinPopupEvent(bool bAccepted, View.KeyEventArgs keyEv)
        {
            LaunchBridgeLogger.Log("OnPinPopupEvent - accepted : " + bAccepted.ToString());
            if (bAccepted)
            {
                // The flag is cleared before OnSealReady is called; otherwise its early-return
                // guard would skip the action.
                isPinPopup = false;
                OnSealReady("com.quavilor.tv.safLaunchBridge", isSealReady);

                if (eActionType != CommonDefines.ActionType.eActionTypeDeepLink) {
                    ExitProgram();
                }
            }
        }

        /// <summary>
        /// Maps the model's provider_id and service_id to a service id through SealOntv and writes
        /// the reply's TCServiceId into the caller's object. Returns false when the service answers
        /// "error" or when the reply cannot be parsed or lacks TCServiceId.
        /// </summary>
        public static bool GetTCServiceIdForVC(ref JsonData model) 
        {
            LaunchBridgeLogger.Log("in");

            string service_id = model["service_id"].ToString();
            string provider_id = model["provider_id"].ToString();

            JsonData inputData = new JsonData();
            inputData["onTvProviderId"] = provider_id;
            inputData["onTvServiceId"] = service_id;

            LaunchBridgeLogger.Log("GetServiceIdFromOnTVProviderAndService inputData: " + JsonHelper.Convert2Json(inputData));

            string tc_service_id = SealOntv.GetServiceIdFromOnTVProviderAndService(JsonHelper.Convert2Json(inputData));
            LaunchBridgeLogger.Log("GetServiceIdFromOnTVProviderAndService output: " + tc_service_id);
            if (tc_service_id == "error")
                return false;
            else
            {
                try
                {
                    JsonData dataBundle = JsonHelper.ParseJson(tc_service_id);
                    string svcid = dataBundle["TCServiceId"].ToString();
                    model["TCServiceId"] = svcid;
                }
                catch (Exception e)
                {
                    LaunchBridgeLogger.Log("error: " + e);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Same lookup as GetTCServiceIdForVC but returns the id string. The sentinel "error"
        /// covers both a service error and a bad reply, and callers compare against it.
        /// </summary>
        public static string GetTCServiceId(string provider_id, string service_id)
        {
            JsonData inputData = new JsonData();
            inputData["onTvProviderId"] = provider_id;
            inputData["onTvServiceId"] = service_id;

            LaunchBridgeLogger.Log("GetServiceIdFromOnTVProviderAndService inputData: " + JsonHelper.Convert2Json(inputData));

            string outputStr = SealOntv.GetServiceIdFromOnTVProviderAndService(JsonHelper.Convert2Json(inputData));
            LaunchBridgeLogger.Log("GetServiceIdFromOnTVProviderAndService output: " + outputStr);

            if (outputStr == "error") {
                LaunchBridgeLogger.Log("GetTCServiceId outputStr is error");
                return "error";
            }
            else {
                try {
                    JsonData dataBundle = JsonHelper.ParseJson(outputStr);
                    outputStr = dataBundle["TCServiceId"].ToString();
                }
                catch (Exception e) {
                    LaunchBridgeLogger.Log("error: " + e);
                    return "error";
                }

                return outputStr;
            }
        }

        /// <summary>
        /// Turns the payload's "values" object into a tune request. It returns true once a request
        /// has been sent, without waiting for the result, and false only when the service-id
        /// lookups in the deep-link branch fail. Parse exceptions propagate to OnSealReady.
        /// </summary>
        bool setTune(JsonData jData)
        {
            JsonData previewpayloadData = JsonMapper.ToObject(jData.ToString());
            LaunchBridgeLogger.Log("setTune : " + previewpayloadData.ToString());

            string strAction = previewpayloadData["action"]?.ToString() ?? String.Empty;
            string strActionType = previewpayloadData["actionType"]?.ToString() ?? String.Empty;
            string strChannelNum = previewpayloadData["channelNum"]?.ToString() ?? string.Empty;
            string strProgramSourceId = previewpayloadData["programSourceId"]?.ToString() ?? string.Empty;
            string strSource = previewpayloadData["source"]?.ToString() ?? string.Empty;
            string strCallerid = previewpayloadData["callerid"]?.ToString() ?? string.Empty;
            string deepLinkType = previewpayloadData["DeepLink_Type"]?.ToString() ?? string.Empty;

            LaunchBridgeLogger.Log("strAction : " + strAction);
            LaunchBridgeLogger.Log("strActionTypen : " + strActionType);
            LaunchBridgeLogger.Log("strChannelNum : " + strChannelNum);
            LaunchBridgeLogger.Log("strSource : " + strSource);
            LaunchBridgeLogger.Log("strCallerid : " + strCallerid);
            LaunchBridgeLogger.Log("deepLinkType : " + deepLinkType);
            int nSliveTVSource = 0;

            // An empty source falls back to config.source from the mso_config vconf JSON; if that
            // member is absent, the source stays empty.
            if (strSource == null || strSource.Length == 0)
            {
                JsonData config_data = JsonMapper.ToObject(SealVconf.GetVconfString("db/mw/mso_config"));
                if (config_data.ContainsKey("config") && (config_data.GetValue("config").ContainsKey("source")))
                {
                    strSource = config_data.GetValue("config").GetValue("source").ToString();
                    LaunchBridgeLogger.Log("source!!!  :" + strSource);
                }
            }

            JsonData dataBundle = new JsonData();
            JsonData paramData = new JsonData();

            LaunchBridgeLogger.Log("strSource : " + strSource);

            dataBundle["module"] = "TUNE";

            string strfunc = "";
            int major = 0;
            int minor = 0;
            // "0", "-" and "." count as no channel number and leave major and minor at 0. Split on
            // '-' or '.': "7-2" gives major 7 and minor 2, "11.1" gives 11 and 1, "9" gives 9 and
            // 0. An empty part, as in "7-", makes Int32.Parse throw.
            if (strChannelNum != null && strChannelNum.Length > 0 &&
                strChannelNum != "0" && strChannelNum != "-" && strChannelNum != ".")
            {

                char[] charsToTrim = { '-', '.' };
                string[] resultStr = strChannelNum.Split(charsToTrim);
                if (resultStr != null && resultStr.Length > 1)
                {
                    major = Int32.Parse(resultStr[0]);
                }
                else
                {
                    major = Int32.Parse(strChannelNum);
                }
                if(resultStr != null && resultStr.Length > 1)
                {
                    minor = Int32.Parse(resultStr[1]);
                }
            }
            else
            {
                LaunchBridgeLogger.Log("major/minor is 0. Use strProgramSourceId !! : " + strProgramSourceId);
            }

            LaunchBridgeLogger.Log("Channel Number - major(" + major + "), minor(" + minor + "), source(" + strSource + ")");

            // A non-numeric source name is logged and leaves nSliveTVSource at 0.
            if (strSource != null && strSource.Length != 0)
            {
                try
                {
                    nSliveTVSource = Int32.Parse(strSource);

                    LaunchBridgeLogger.Log("TV source, Tune to " + major + "-" + minor + "/source:" + nSliveTVSource);
                }
                catch (Exception e)
                {
                    LaunchBridgeLogger.Log("Exception message : " + e.Message);
                    LaunchBridgeLogger.Log("strSource is not INT Type!!");
                }
            }



            dataBundle["module"] = "TUNE";
            // For this deep-link type the service id is looked up twice with the same provider and
            // service ids. The viewer is then launched with the resulting svcid, and the deep link
            // is registered with the plain lookup's id. The method returns true even if LaunchApp
            // reports false.
            if (deepLinkType == "tvplus_detail")
            {
                LaunchBridgeLogger.Info("It's TVPlus Item!!");
                String program_id = previewpayloadData["program_id"]?.ToString() ?? string.Empty;
                String link_type = previewpayloadData["link_type"]?.ToString() ?? string.Empty;
                String provider_id = previewpayloadData["provider_id"]?.ToString() ?? string.Empty;
                String service_id = previewpayloadData["service_id"]?.ToString() ?? string.Empty;

                LaunchBridgeLogger.Log("programId : " + program_id);
                LaunchBridgeLogger.Log("linkType : " + link_type);
                LaunchBridgeLogger.Log("providerId : " + provider_id);
                LaunchBridgeLogger.Log("serviceId : " + service_id);

                string tc_service_id = GetTCServiceId(provider_id, service_id);
                if (tc_service_id == "error")
                {
                    LaunchBridgeLogger.Fatal("GetTCServiceId Error");
                    return false;
                }

                JsonData dataBundle_ = new JsonData();
                dataBundle_["link_type"] = link_type;
                dataBundle_["provider_id"] = provider_id;
                dataBundle_["service_id"] = service_id;
                dataBundle_["program_id"] = program_id;

                bool gotVCTCSVCID = GetTCServiceIdForVC(ref dataBundle_);
                if (!gotVCTCSVCID)
                {
                    LaunchBridgeLogger.Fatal("Invalid Service Id!!. Failed to TVPlus Tune.");
                    return false;
                }
                else
                {
                    JsonData paramData_ = new JsonData();
                    paramData_["svcid"] = dataBundle_["TCServiceId"].ToString();

                    bool ret = SealAul.LaunchApp("org.tizen.tv-viewer", paramData_);
                    LaunchBridgeLogger.Log("vc tuning ret: " + ret.ToString());

                    JsonData tvod_param = new JsonData()
                    {
                        ["TCServiceId"] = tc_service_id,
                        ["cert_flag"] = "",
                        ["link_type"] = link_type,
                        ["program_id"] = program_id,
                        ["provider_id"] = provider_id,
                        ["service_id"] = service_id,
                        ["title"] = "tvplus"
                    };

                    LaunchBridgeLogger.Log("SealOntv.SetDeepLink tvodParam: " + tvod_param.ToString());
                    string deepLinkResult = SealOntv.SetDeepLink(JsonHelper.Convert2Json(tvod_param));
                    LaunchBridgeLogger.Log("deepLinkResult" + deepLinkResult);
                    // The caller vconf string is written only when SealOntv reports "success".
                    if (deepLinkResult == "success")
                    {
                        LaunchBridgeLogger.Log("set vconf string memory/applications/setservice_caller");
                        SealVconf.SetVconfString("memory/applications/setservice_caller", "universal_guide_preview");
                    }

                    return true;
                }
            }
            else
            {
                // TUNER_REQUEST tunes by number. With major 0 and a program source id, the module
                // switches to TuneHelper and a channel object is added. For example, channelNum
                // "0" and programSourceId "p1" give params {major 0, minor 0, channel {major 0,
                // minor 0, programId "p1"}, tuneType "Antenna"}.
                if (strActionType == "TUNER_REQUEST")
                {
                    strfunc = "setChannel";
                    paramData["major"] = major;
                    paramData["minor"] = minor;
                    if (major == 0 && strProgramSourceId != null && strProgramSourceId.Length > 0)
                    {
                        dataBundle["module"] = "TuneHelper";
                        JsonData channel = new JsonData();
                        channel.SetJsonType(JsonType.Object);
                        channel.Add("major", major);
                        channel.Add("minor", minor);
                        channel.Add("programId", strProgramSourceId);
                        paramData["channel"] = channel;
                        paramData["tuneType"] = "Antenna";
                    }
                }
                else if (strActionType == "RVU_REQUEST")
                {
                    // RVU requests pass the raw channel string instead of the parsed numbers.
                    LaunchBridgeLogger.Log("rvu source");
                    strfunc = "setRVUChannel";
                    paramData["chnum"] = strChannelNum;
                }
                else if (strActionType == "HTTP_REQUEST")
                {
                    // Maps the source name to a path segment; an unrecognised name leaves it null,
                    // which concatenates as an empty segment. The source is then re-read from
                    // mso_config, overwriting strSource, and the TV source is set before the
                    // channel URL is sent.
                    LaunchBridgeLogger.Log("Is Ipcontrol");
                    string strIpMVPDSource = null;
                    if (strSource == "livetv_directv")
                    {
                        LaunchBridgeLogger.Log("directv");
                        strIpMVPDSource = "directv";
                    }
                    else if (strSource == "livetv_dish")
                    {
                        LaunchBridgeLogger.Log("dish");
                        strIpMVPDSource = "dish";
                    }
                    else if (strSource == "livetv_twc")
                    {
                        LaunchBridgeLogger.Log("twc");
                        strIpMVPDSource = "twc";
                    }
                    JsonData config_data = JsonMapper.ToObject(SealVconf.GetVconfString("db/mw/mso_config"));
                    if (config_data.ContainsKey("config") && (config_data.GetValue("config").ContainsKey("source")))
                    {
                        strSource = config_data.GetValue("config").GetValue("source").ToString();
                        LaunchBridgeLogger.Log("source!!!  :" + strSource);
                        try
                        {
                            nSliveTVSource = Int32.Parse(strSource);
                            LaunchBridgeLogger.Log("TV source, Tune to " + major + "-" + minor + "/source:" + nSliveTVSource);
                        }
                        catch (Exception e)
                        {
                            LaunchBridgeLogger.Log("Exception message : " + e.Message);
                            LaunchBridgeLogger.Log("strSource is not INT Type!!");
                        }
                    }


                    // The local tune URL ends in the major number only; minor is not included.
                    string strIpUrl = "http://localhost:4000" + "/api/v1/" +
                                                strIpMVPDSource + "/tune/" + major;
                    LaunchBridgeLogger.Fatal("SetSource : " + nSliveTVSource);
                    LaunchBridgeLogger.Fatal("MVPD Full URL : " + strIpUrl);
                    SealTvs.SetSource("com.quavilor.tv.UniversalBrowse", nSliveTVSource);
                    strfunc = "setMVPDChannel";
                    paramData["churl"] = strIpUrl;
                }
                else if (strActionType == "MBR_REQUEST")
                {
                    // MBR requests send the parsed numbers together with the numeric source.
                    LaunchBridgeLogger.Log("nSliveTVSource : " + nSliveTVSource + "==> 13 ~ 16 (HDMI 1~4)");
                    LaunchBridgeLogger.Log("MBR source, Tune to " + major + "-" + minor + "/source:" + nSliveTVSource);
                    strfunc = "setChannelNumberInfo";
                    paramData["major"] = major;
                    paramData["minor"] = minor;
                    paramData["source"] = nSliveTVSource;
                }
                // For an unrecognised actionType, func stays "" and params stay empty, but the
                // bundle is still sent and the viewer is still launched.
                dataBundle["func"] = strfunc;
                dataBundle["params"] = paramData;

                // Fire-and-forget send; the viewer launch that follows does not wait for a reply,
                // and a launch failure is only logged.
                WebsocketConnection.SendAsync(dataBundle.ToJson(), null);

                AppControl appControl = new AppControl();
                appControl.ApplicationId = "org.tizen.tv-viewer";
                try { AppControl.SendLaunchRequest(appControl); } catch (Exception error) { LaunchBridgeLogger.Log(error.Message); }

                return true;
            }
        }

        /// <summary>
        /// Render base popup
        /// </summary>
        private void RenderPopup()
        {
            // Needs RenderBackgroundView (for view) and DefineMessageType (for msgType) to have
            // run first. A new popup is created on every call and added to the container.
            popupCtr = new Popup("C_PopupBasic_WhiteBottom");
            view.Add(popupCtr);
            popupCtr.Focusable = true;
            popupCtr.ParentOrigin = ParentOrigin.TopLeft;
            popupCtr.PivotPoint = PivotPoint.Center;
            (popupCtr as View).Size2D = new Size2D(966, 440);
            (popupCtr as View).Position = new Position(0, -20, 0);

            popupCtr.TitleText = launchBridgeModel.titleText;

            popupCtr.ShowWithAnimation("Basic", 0, 700, 0.5f, 1f, "Elastic", 0, 700, 0.98f, 1f);

            // RenderButtons exits the program when msgType is not recognised, so the content text
            // and timer are reached only for known types.
            RenderButtons();
            RenderContentText();

            // 60000 ms is 60 seconds; if no key closes the popup first, TimerTick hides it,
            // reports TIMEOUT and exits.
            StartTimer(60000);

            // Title, description and first button text are joined without separators into one
            // spoken string.
            TtsWrapper.GetInstance().Play(launchBridgeModel.titleText + launchBridgeModel.descText + launchBridgeModel.button1Text, false);
            FocusManager.Instance.SetCurrentFocusView(popupCtr);
        }


        /// <summary>
        /// Render PIN Popup 
        /// </summary>
        private void RenderPinPopupView()
        {
            // Unlike the centred popup container, the PIN container is anchored at the top-left of
            // the default layer.
            PinView = new View();
            PinView.BackgroundColor = Color.Transparent;
            PinView.Focusable = true;
            PinView.PositionUsesPivotPoint = true;
            PinView.ParentOrigin = ParentOrigin.TopLeft;
            PinView.PivotPoint = PivotPoint.TopLeft;
            PinView.Size2D = new Size2D(980, 400);

            Window.Instance.BackgroundColor = Color.Transparent;
            Window.Instance.GetDefaultLayer().Add(PinView);
        }

        /// <summary>
        /// Render base view
        /// </summary>
        private void RenderBackgroundView()
        {
            // Builds the transparent, focusable container the popup or toast is drawn into;
            // OnKeyPressed is attached here, and HideView removes it again.
            view = new View();
            view.BackgroundColor = Color.Transparent;
            view.Focusable = true;
            view.PositionUsesPivotPoint = true;
            view.ParentOrigin = ParentOrigin.Center;
            view.PivotPoint = PivotPoint.Center;
            view.Size2D = new Size2D(980, 400);
            view.KeyEvent += OnKeyPressed;
            
            Window.Instance.BackgroundColor = Color.Transparent;
            Window.Instance.GetDefaultLayer().Add(view);

            // The previous focus view is saved before focus moves to the container.
            lastFocusWgt = FocusManager.Instance.GetCurrentFocusView();
            FocusManager.Instance.SetCurrentFocusView(view);
        }

        /// <summary>
        /// Render content textlabel
        /// </summary>
        private void RenderContentText()
        {
            // Multi-line description placed inside the popup; the colour follows highContrast
            // (white, else black) and the size follows enlarge (35 pt, else 25 pt).
            textContent = new TextLabel();
            textContent.PositionUsesPivotPoint = false;
            textContent.ParentOrigin = ParentOrigin.TopLeft;
            textContent.PivotPoint = PivotPoint.TopLeft;
            textContent.Position = new Position(70, 120, 0);
            textContent.Size2D = new Size2D(800, 180);
            textContent.MultiLine = true;
            textContent.Text = launchBridgeModel.descText;
            if (highContrast == true)
            {
                LaunchBridgeLogger.Log("HighContrast !!!");
                textContent.TextColor = Color.White;
            }
            else
            {
                LaunchBridgeLogger.Log("Not HighContrast !!!");
                textContent.TextColor = Color.Black;
            }

            if (enlarge == true)
            {
                LaunchBridgeLogger.Log("enlarge !!!");
                textContent.PointSize = 35;
            }
            else
            {
                LaunchBridgeLogger.Log("Not enlarge !!!");
                textContent.PointSize = 25;
            }
            textContent.BackgroundColor = Color.Transparent;
            textContent.VerticalAlignment = VerticalAlignment.Center;
            textContent.HorizontalAlignment = HorizontalAlignment.Center;

            popupCtr.Add(textContent);
        }

        /// <summary>
        /// Render button by count
        /// </summary>
        private void RenderButtons()
        {
            // Button count follows the message type. The remote and error types use the localized
            // OK text instead of the model's button1, and FocusedButtonIndex 0 focuses the first
            // button.
            switch (msgType)
            {
                case CommonDefines.MsgBoxType.eMsgBoxTypeAuthenticate:
                    btnCount = 2;
                    popupCtr.ButtonCount = btnCount;
                    popupCtr.SetButtonText(0, launchBridgeModel.button1Text);
                    popupCtr.SetButtonText(1, launchBridgeModel.button2Text);
                    popupCtr.FocusedButtonIndex = 0;
                    break;

                case CommonDefines.MsgBoxType.eMsgBoxTypeCertificate:
                    btnCount = 1;
                    popupCtr.ButtonCount = btnCount;
                    popupCtr.SetButtonText(0, launchBridgeModel.button1Text);
                    popupCtr.FocusedButtonIndex = 0;
                    break;

                case CommonDefines.MsgBoxType.eMsgBoxTypeGamepad:
                    btnCount = 3;
                    popupCtr.ButtonCount = btnCount;
                    popupCtr.SetButtonText(0, launchBridgeModel.button1Text);
                    popupCtr.SetButtonText(1, launchBridgeModel.button2Text);
                    popupCtr.SetButtonText(2, launchBridgeModel.button3Text);
                    popupCtr.FocusedButtonIndex = 0;
                    break;

                case CommonDefines.MsgBoxType.eMsgBoxTypeLogin:
                    btnCount = 2;
                    popupCtr.ButtonCount = btnCount;
                    popupCtr.SetButtonText(0, launchBridgeModel.button1Text);
                    popupCtr.SetButtonText(1, launchBridgeModel.button2Text);
                    popupCtr.FocusedButtonIndex = 0;
                    break;
                case CommonDefines.MsgBoxType.eMsgBoxTypeTerminate:
                    btnCount = 2;
                    popupCtr.ButtonCount = btnCount;
                    popupCtr.SetButtonText(0, launchBridgeModel.button1Text);
                    popupCtr.SetButtonText(1, launchBridgeModel.button2Text);
                    popupCtr.FocusedButtonIndex = 0;
                    break;
                case CommonDefines.MsgBoxType.eMsgBoxTypeUpdate:
                    btnCount = 2;
                    popupCtr.ButtonCount = btnCount;
                    popupCtr.SetButtonText(0, launchBridgeModel.button1Text);
                    popupCtr.SetButtonText(1, launchBridgeModel.button2Text);
                    popupCtr.FocusedButtonIndex = 0;
                    break;
                case CommonDefines.MsgBoxType.eMsgBoxTypeRemote:
                    btnCount = 1;
                    popupCtr.ButtonCount = btnCount;
                    popupCtr.SetButtonText(0, TextResources.TextResources.Resources.UID_OK);
                    popupCtr.FocusedButtonIndex = 0;
                    break;
                case CommonDefines.MsgBoxType.eMsgBoxTypeTvplusTune:
                    btnCount = 1;
                    popupCtr.ButtonCount = btnCount;
                    popupCtr.SetButtonText(0, TextResources.TextResources.Resources.UID_OK);
                    popupCtr.FocusedButtonIndex = 0;
                    break;
                // None, or any type without a case, means nothing to draw, so the process exits
                // here.
                default:
                    LaunchBridgeLogger.Log("There is not such msgType: " + msgType);
                    ExitProgram();
                    break;
            }
        }

        /// <summary>
        /// define message type as case
        /// </summary>
        private void DefineMessageType()
        {
            // EXIT_POPUP exits at once, and TOAST_POPUP replaces the basic popup with a toast that
            // also exits. Any other unlisted or null popupDetail leaves msgType unchanged.
            LaunchBridgeLogger.Log("launchBridgeModel.popupDetail = " + launchBridgeModel.popupDetail);
            switch(launchBridgeModel.popupDetail)
            {
                case ("AUTHENTICATE"):
                    msgType = CommonDefines.MsgBoxType.eMsgBoxTypeAuthenticate;
                    break;

                case ("CERTIFICATE"):
                    msgType = CommonDefines.MsgBoxType.eMsgBoxTypeCertificate;
                    break;

                case ("UPDATE"):
                    msgType = CommonDefines.MsgBoxType.eMsgBoxTypeUpdate;
                    break;

                case ("LOGIN"):
                    msgType = CommonDefines.MsgBoxType.eMsgBoxTypeLogin;
                    break;

                case ("TERMINATE"):
                    msgType = CommonDefines.MsgBoxType.eMsgBoxTypeTerminate;
                    break;

                case ("GAMEPAD"):
                    msgType = CommonDefines.MsgBoxType.eMsgBoxTypeGamepad;
                    break;

                case ("EXIT_POPUP"):
                    ExitProgram();
                    break;

                case ("TOAST_POPUP"):
                    isNeedPopup = false;
                    RenderToastPopup();
                    break;

                case ("MBRREMOTE"):
                    msgType = CommonDefines.MsgBoxType.eMsgBoxTypeRemote;
                    break;

                case ("TVPLUS_ERROR"):
                    msgType = CommonDefines.MsgBoxType.eMsgBoxTypeTvplusTune;
                    break;
            }
        }

        /// <summary>
        /// Render toast popup
        /// </summary>
        private void RenderToastPopup()
        {
            // The toast is built inside a new background container. ExitProgram follows Show
            // directly, without waiting for the toast's 3000 ms.
            string ResId = string.Empty;

            RenderBackgroundView();

            toastPopup = new ToastPopup("C_PopupToast_White");
            toastPopup.ParentOrigin = ParentOrigin.TopLeft;
            toastPopup.PivotPoint = PivotPoint.TopLeft;
            toastPopup.Text = ResId;
            toastPopup.Size2D = new Size2D(500, 100);
            toastPopup.Position = new Position(250, 150, 0);
            toastPopup.RaiseToTop();

            view.Add(toastPopup);

            toastPopup.Show(3000, true);

            ExitProgram();
        }

        /// <summary>
        /// define key check
        /// </summary>
        private bool OnKeyPressed(object source, View.KeyEventArgs e)
        {
            // Only key-down events act. Back reports RETURN and exits; Return reports the focused
            // button and hides the popup.
            LaunchBridgeLogger.Log("keypress : " + e.Key.KeyPressedName.ToString());
            LaunchBridgeLogger.Log("Key State : " + e.Key.State.ToString());
            if (e.Key.State == Key.StateType.Down)
            {
                if (e.Key.KeyPressedName.Equals("XF86Back"))
                {
                    LaunchBridgeLogger.Log("back key pressed");

                    string strSend = "{\"module\": \"LaunchHelper\",\"popup\": \"RETURN\"}";
                    WebsocketConnection.SendAsync(strSend, null);

                    ExitProgram();
                }
                else if (e.Key.KeyPressedName.Equals("Return"))
                {
                    LaunchBridgeLogger.Log("Return !!!!!!!");

                    // The reported index is 1-based. For example, a LOGIN popup with its second
                    // button focused sends {"module":"LaunchHelper","popup":"LOGIN","button":2}.
                    int btnIndex = popupCtr.FocusedButtonIndex + 1;
                    LaunchBridgeLogger.Log("button index = " + btnIndex);

                    JsonData sendData = new JsonData();
                    sendData["module"] = "LaunchHelper";
                    sendData["popup"] = launchBridgeModel.popupDetail ?? "";
                    sendData["button"] = btnIndex;
                    string strSend = JsonHelper.Convert2Json(sendData);
                    LaunchBridgeLogger.Log(strSend);
                    WebsocketConnection.SendAsync(strSend, null);

                    HideView();

                    // Only GAMEPAD exits after a button press; for other types the process keeps
                    // running after the popup is hidden, since HideView also stops the timeout
                    // timer.
                    if(launchBridgeModel.popupDetail == "GAMEPAD")
                    {
                        ExitProgram();
                    }
                }
               
            }

            // Runs after every key event, including key-up, to speak the focused button label. It
            // returns false, so the event is not consumed.
            ButtonAddTts();
            return false;
        }

        private void ButtonAddTts() {
            LaunchBridgeLogger.Log("");
            // After HideView, popupCtr is null, so nothing is spoken.
            if (popupCtr == null) return;
            if (popupCtr.FocusedButtonIndex == 0) {
                TtsWrapper.GetInstance().Play(launchBridgeModel.button1Text, false);
            } else if (popupCtr.FocusedButtonIndex == 1) {
                TtsWrapper.GetInstance().Play(launchBridgeModel.button2Text, false);
            } else if (popupCtr.FocusedButtonIndex == 2) {
                TtsWrapper.GetInstance().Play(launchBridgeModel.button3Text, false);
            }
        }

        /// <summary>
        /// exit program
        /// </summary>
        private static void ExitProgram()
        {
            // Static, so it can be called from any handler. Kill ends the process, so code after
            // any ExitProgram call does not run.
            LaunchBridgeLogger.Log("ExitProgram");
            if (myProgram != null) {
                myProgram.Exit();
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Method to hide view
        /// </summary>
        public void HideView()
        {
            LaunchBridgeLogger.Log("");
            // The timer is stopped first so TimerTick cannot fire on views that are being
            // disposed.
            StopTimer();

            // Uses NUI's boolean conversion of a view handle to test that the popup and label
            // still exist.
            if (popupCtr)
            {
                if (textContent)
                {
                    disposeView(textContent);
                }
            }

            // Dereferences view without a null check, so RenderBackgroundView must have run before
            // HideView is called.
            view.KeyEvent -= OnKeyPressed;
            disposeView(popupCtr);
            popupCtr = null;
            disposeView(view);
        }

        /// <summary>
        /// Dispose view
        /// </summary>
        /// <param name="view"></param>
        private void disposeView(View view)
        {
            // Removes the view from its parent, if any, then hides and disposes it.
            if (view)
            {
                Container layer = view.GetParent();

                if (layer != null)
                    layer.Remove(view);

                view.Hide();
                view.Dispose();
                view = null;
            }
            else
            {
                LaunchBridgeLogger.Log("");
            }
        }

        /// <method>com.quavilor.tv.safLaunchBridge#OnPause</method>
        protected override void OnPause()
        {
            base.OnPause();
        }

        /// <method>com.quavilor.tv.safLaunchBridge#OnResume</method>
        protected override void OnResume()
        {
            base.OnResume();
        }

        /// <method>com.quavilor.tv.safLaunchBridge#OnTerminate</method>
        protected override void OnTerminate()
        {
            base.OnTerminate();
        }

        /// <method>com.quavilor.tv.safLaunchBridge#OnLowMemory</method>
        protected override void OnLowMemory(LowMemoryEventArgs e)
        {
            base.OnLowMemory(e);
        }

        /// <method>com.quavilor.tv.safLaunchBridge#OnLocaleChanged</method>
        protected override void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            base.OnLocaleChanged(e);
        }

        private static string SetSealInitCallback(JsonData InValue)
        {
            LaunchBridgeLogger.Log("SetSealInitCallback IN");
            return "";
        }


        private void StartTimerForExit(uint millisecond = 60000)
        {
            // Any running exit timer is replaced; the default is 60000 ms, but the deep-link path
            // passes 10000.
            StopTimerForExit();
            LaunchBridgeLogger.Log("CreateTimer! ");
            timerForExit = new Timer(millisecond);
            timerForExit.Tick += TimerTickForExit;

            timerForExit.Start();
        }

        private void StopTimerForExit()
        {
            if (timerForExit != null)
            {
                timerForExit.Stop();

                timerForExit.Tick -= TimerTickForExit;
                timerForExit.Dispose();
                timerForExit = null;
            }
        }

        /// <summary>
        /// Returning false makes the NUI timer fire only once.
        /// </summary>
        private bool TimerTickForExit(object source, EventArgs e)
        {
            LaunchBridgeLogger.Log("");

            ExitProgram();
            return false;
        }

        /// <summary>
        /// Method to start timer
        /// </summary>
        private void StartTimer(uint millisecond = 60000)
        {
            // Restarting replaces the previous popup timer, so only one timeout is ever pending.
            StopTimer();
            LaunchBridgeLogger.Log("CreateTimer! ");
            timer = new Timer(millisecond);
            timer.Tick += TimerTick;

            timer.Start();
        }

        /// <summary>
        /// Method to stop timer
        /// </summary>
        private void StopTimer()
        {
            if (timer != null)
            {
                // Unsubscribes before disposing and sets the field to null, so repeated calls do
                // nothing.
                timer.Stop();

                timer.Tick -= TimerTick;
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Method of timer tick
        /// </summary>
        private bool TimerTick(object source, EventArgs e)
        {
            LaunchBridgeLogger.Log("");
            // Hides the popup before reporting TIMEOUT and exiting; returning false stops the
            // timer from repeating.
            HideView();

            string strSend = "{\"module\": \"LaunchHelper\",\"popup\": \"TIMEOUT\"}";
            WebsocketConnection.SendAsync(strSend, null);

            ExitProgram();
            return false;
        }

        /// <method>com.quavilor.tv.safLaunchBridge#Main</method>
        private static void Main(string[] args)
        {
            // The websocket library is loaded on a background task while Run enters the
            // application main loop, so startup is not held up by the load.
            Program launchbridge = new Program();

            Task.Factory.StartNew(() =>
            {
                LaunchBridgeLogger.Log("Performance Test : LoadWebsocketSO IN");
                WebsocketConnection.LoadWebsocketSO("com.quavilor.tv.UniversalBrowser");
                LaunchBridgeLogger.Log("Performance Test : LoadWebsocketSO OUT");
            });

            launchbridge.Run(args);
        }
    }
}
