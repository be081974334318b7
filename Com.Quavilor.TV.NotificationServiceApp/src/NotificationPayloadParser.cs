/*
 * Turns a raw JSON notification message into a NotificationInfo, or into side effects such as
 * registering, deleting or removing services and notifications. ParseMessage parses the text with
 * LitJson and reads three markers: a data field, a code field, and a message type inside the data.
 * A lookup table picks IoT, Service or Invalid from those markers. IoT messages go through the
 * allow checks and ParseIotMessage. Service messages branch into an action message or a
 * notification payload, and those feed the service, button and action parsers that fill AppControl
 * objects for later launch. Every field read goes through GetValueFromJsonData, so a missing field
 * gives false rather than an exception.
 */
using System;
using System.Collections;
using System.IO;
using LitJson;
using Tizen.Applications;
using TextResources;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    internal class NotificationPayloadParser
    {
        /// <summary>
        /// Payload kind chosen by ParseMessage; Invalid makes ParseMessage return null.
        /// </summary>
        private enum NotificationPayloadType
        {
            Invalid = 0,
            Service = 1,
            IoT = 2
        }

        /// <summary>
        /// Lookup indexed as [hasData, hasMessageType, hasCode], each 0 or 1, so every combination
        /// of the three markers maps to exactly one payload kind.
        /// </summary>
        private static readonly NotificationPayloadType[,,] payloadTypeTable;

        /// <summary>
        /// Fills all eight cells. A present code gives IoT unless both data and message type are
        /// present, which gives Service. Without a code, only data plus message type is Service.
        /// For example, data and code with no message type is [1,0,1], which is IoT.
        /// </summary>
        static NotificationPayloadParser()
        {
            payloadTypeTable = new NotificationPayloadType[2, 2, 2];

            payloadTypeTable[0, 0, 0] = NotificationPayloadType.Invalid;
            payloadTypeTable[0, 0, 1] = NotificationPayloadType.IoT;
            payloadTypeTable[0, 1, 0] = NotificationPayloadType.Invalid;
            payloadTypeTable[0, 1, 1] = NotificationPayloadType.Invalid;
            payloadTypeTable[1, 0, 0] = NotificationPayloadType.Invalid;
            payloadTypeTable[1, 0, 1] = NotificationPayloadType.IoT;
            payloadTypeTable[1, 1, 0] = NotificationPayloadType.Service;
            payloadTypeTable[1, 1, 1] = NotificationPayloadType.Service;
        }

        /// <summary>
        /// Fills a ServiceInfo from a service_info object. For register and delete action messages
        /// it also updates the service database. Without a service_id it returns the empty object
        /// right away, so no database call happens and no icon is fetched.
        /// </summary>
        private static ServiceInfo ParseServiceInfo(JsonData jsServiceInfo, string serviceType = "None")
        {
            var serviceInfo = new ServiceInfo();
            JsonData temp;

            if (GetValueFromJsonData(jsServiceInfo, "service_id", out temp))
            {
                serviceInfo.service_id = temp.ToString();
                ComUtil.LOGI("ServiceId:" + serviceInfo.service_id);
            }
            else
            {
                ComUtil.LOGE("service id is null");
                return serviceInfo;
            }

            if (GetValueFromJsonData(jsServiceInfo, "service_name", out temp))
            {
                serviceInfo.service_name = temp.ToString();
                ComUtil.LOGI("ServiceName:" + serviceInfo.service_name);
            }
            else
            {
                // A missing name still leaves a displayable value, while service_name_sid stays
                // unset.
                serviceInfo.service_name = "Unknown";
            }

            if (GetValueFromJsonData(jsServiceInfo, "service_name_sid", out temp))
            {
                serviceInfo.service_name_sid = temp.ToString();
                ComUtil.LOGI("ServiceNameSID:" + serviceInfo.service_name_sid);
            }

            if (GetValueFromJsonData(jsServiceInfo, "service_icon", out temp))
            {
                var imageUrl = temp.ToString();
                ComUtil.LOGI("ServiceIcon:" + imageUrl);

                // Any value containing "http" counts as remote. It is downloaded under a file name
                // prefixed with the service id, so icons from different services don't collide.
                // Any other value is kept as a local path.
                if (imageUrl.Contains("http"))
                {
                    // Example: service id "svc1" and url ending "a/b/icon.png" give the file name
                    // "svc1icon.png".
                    var fileName = ToFileName(serviceInfo.service_id + ParseImageName(imageUrl));
                    serviceInfo.service_icon = DataRequester.DownloadImage(imageUrl, fileName);
                }
                else
                {
                    serviceInfo.service_icon = imageUrl;
                }
            }

            if (GetValueFromJsonData(jsServiceInfo, "service_default_option", out temp))
            {
                serviceInfo.service_default_option = ServiceManager.StringToBoolean(temp.ToString());
                ComUtil.LOGI(string.Format("default option:{0}", serviceInfo.service_default_option));
            }

            if (GetValueFromJsonData(jsServiceInfo, "service_show_popup", out temp))
            {
                serviceInfo.service_show_popup = ServiceManager.StringToBoolean(temp.ToString());
                ComUtil.LOGI(string.Format("popup option:{0}", serviceInfo.service_show_popup));
            }

            // This check comes after service_show_popup on purpose. A popup with no app name to
            // show is turned off even when the payload asked for it.
            if (GetValueFromJsonData(jsServiceInfo, "service_popup_name", out temp))
            {
                serviceInfo.service_popup_name = temp.ToString();
                ComUtil.LOGI("managed app name:" + serviceInfo.service_popup_name);
            }
            else
            {
                serviceInfo.service_show_popup = false;
                ComUtil.LOGI("managed app name is null");
            }

            // Only the action-message path passes a type. The notification path uses the default,
            // which skips the database.
            switch (serviceType)
            {
                case "service_register":
                    ServiceController.AddServiceToDB(serviceInfo);
                    break;
                case "service_delete":
                    ServiceController.DeleteServiceFromDB(serviceInfo.service_id);
                    break;
                default: break;
            }

            return serviceInfo;
        }

        /// <summary>
        /// Adds antenna tuning values to the AppControl extra data. Each value is added only if
        /// present, and tune_sourceid is stored under the ServiceId key.
        /// </summary>
        private static void ParseActionTuneAntenna(JsonData jsAction, AppControl appControl)
        {
            appControl.ExtraData.Add("tune_type", "antenna");
            JsonData temp;

            if (GetValueFromJsonData(jsAction, "tune_major", out temp))
            {
                var name = temp.ToString();
                appControl.ExtraData.Add("Major", name);
                ComUtil.LOGI("Major:" + name);
            }

            if (GetValueFromJsonData(jsAction, "tune_minor", out temp))
            {
                var name = temp.ToString();
                appControl.ExtraData.Add("Minor", name);
                ComUtil.LOGI("Minor:" + name);
            }

            if (GetValueFromJsonData(jsAction, "tune_sourceid", out temp))
            {
                var name = temp.ToString();
                appControl.ExtraData.Add("ServiceId", name);
                ComUtil.LOGI("SourceId:" + name);
            }
        }

        /// <summary>
        /// Same as the antenna case but for the mbr tune type; the source value is stored under
        /// Source.
        /// </summary>
        private static void ParseActionTuneMBR(JsonData jsAction, AppControl appControl)
        {
            appControl.ExtraData.Add("tune_type", "mbr");
            JsonData temp;

            if (GetValueFromJsonData(jsAction, "tune_major", out temp))
            {
                var name = temp.ToString();
                appControl.ExtraData.Add("Major", name);
                ComUtil.LOGI("Major:" + name);
            }

            if (GetValueFromJsonData(jsAction, "tune_minor", out temp))
            {
                var name = temp.ToString();
                appControl.ExtraData.Add("Minor", name);
                ComUtil.LOGI("Minor:" + name);
            }

            if (GetValueFromJsonData(jsAction, "tune_source", out temp))
            {
                var name = temp.ToString();
                appControl.ExtraData.Add("Source", name);
                ComUtil.LOGI("MBR source:" + name);
            }
        }

        /// <summary>
        /// The rvu tune type carries only a channel number, stored under Channel.
        /// </summary>
        private static void ParseActionTuneRVU(JsonData jsAction, AppControl appControl)
        {
            appControl.ExtraData.Add("tune_type", "rvu");
            JsonData temp;

            if (GetValueFromJsonData(jsAction, "tune_chnum", out temp))
            {
                var name = temp.ToString();
                appControl.ExtraData.Add("Channel", name);
                ComUtil.LOGI("RVU channel num:" + name);
            }
        }

        /// <summary>
        /// The mvpd tune type carries only a URL, stored under URL.
        /// </summary>
        private static void ParseActionTuneMVPD(JsonData jsAction, AppControl appControl)
        {
            appControl.ExtraData.Add("tune_type", "mvpd");
            JsonData temp;

            if (GetValueFromJsonData(jsAction, "tune_url", out temp))
            {
                var name = temp.ToString();
                appControl.ExtraData.Add("URL", name);
                ComUtil.LOGI("MVPD URL:" + name);
            }
        }

        /// <summary>
        /// Points the AppControl back at this service app with the Tune event, then adds the
        /// type-specific extra data. Without tune_type the AppControl is left untouched.
        /// </summary>
        private static void ParseActionTune(JsonData jsAction, AppControl appControl)
        {
            JsonData tuneType;

            if (!GetValueFromJsonData(jsAction, "tune_type", out tuneType))
            {
                ComUtil.LOGE("tuneType is null");
                return;
            }

            appControl.ApplicationId = "com.quavilor.tv.notification-serviceapp";
            appControl.ExtraData.Add(NotificationPayloadData.EventKey, "Tune");
            ComUtil.LOGI("tuneType:" + tuneType.ToString());

            switch (tuneType.ToString())
            {
                case "antenna":
                    ParseActionTuneAntenna(jsAction, appControl);
                    break;
                case "mbr":
                    ParseActionTuneMBR(jsAction, appControl);
                    break;
                case "rvu":
                    ParseActionTuneRVU(jsAction, appControl);
                    break;
                case "mvpd":
                    ParseActionTuneMVPD(jsAction, appControl);
                    break;
                // An unknown tune type still keeps the app id and Tune event already set above,
                // but adds no tune_type extra.
                default: break;
            }
        }

        /// <summary>
        /// Copies each {key, value} pair of the array into extra data as strings. An entry missing
        /// either part is skipped without stopping the loop.
        /// </summary>
        private static void ParseActionArgs(JsonData jsArgArr, AppControl appControl)
        {
            foreach (JsonData jsArg in (IEnumerable)jsArgArr)
            {
                JsonData key, value;

                if (GetValueFromJsonData(jsArg, "key", out key) &&
                    GetValueFromJsonData(jsArg, "value", out value))
                {
                    var argKey = key.ToString();
                    var argValue = value.ToString();

                    appControl.ExtraData.Add(argKey, argValue);
                    ComUtil.LOGI("key:" + argKey + ", value:" + argValue);
                }
            }
        }

        /// <summary>
        /// Builds a direct launch of another app. Both launch_appid and launch_params must exist
        /// before anything is written, so a partial action leaves the AppControl empty.
        /// </summary>
        private static void ParseActionLaunch(JsonData jsAction, AppControl appControl)
        {
            JsonData appId;

            if (!GetValueFromJsonData(jsAction, "launch_appid", out appId))
            {
                ComUtil.LOGI("appid is null");
                return;
            }

            JsonData launchParams;

            if (!GetValueFromJsonData(jsAction, "launch_params", out launchParams))
            {
                ComUtil.LOGI("params is null");
                return;
            }

            appControl.ApplicationId = appId.ToString();
            ComUtil.LOGI("appid:" + appControl.ApplicationId);

            JsonData uri;

            // The URI and args are read from launch_params here, while the deep link path reads
            // its args directly from the launch object.
            if (GetValueFromJsonData(launchParams, "launch_uri", out uri))
            {
                appControl.Uri = uri.ToString();
                ComUtil.LOGI("Uri:" + appControl.Uri);
            }

            JsonData jsArgArr;

            if (GetValueFromJsonData(launchParams, "launch_args", out jsArgArr))
            {
                ComUtil.LOGI("arg count:" + jsArgArr.Count);
                ParseActionArgs(jsArgArr, appControl);
            }
        }

        /// <summary>
        /// Routes a store deep link through this service app. The target app id and optional
        /// content id travel as extra data alongside the Deeplink event.
        /// </summary>
        private static void ParseActionDeepLink(JsonData jsAction, AppControl appControl)
        {
            JsonData appId;

            if (!GetValueFromJsonData(jsAction, "launch_store_appid", out appId))
            {
                ComUtil.LOGE("appid is null");
                return;
            }

            appControl.ApplicationId = "com.quavilor.tv.notification-serviceapp";
            appControl.ExtraData.Add(NotificationPayloadData.EventKey, "Deeplink");
            appControl.ExtraData.Add("Appld", appId.ToString());
            ComUtil.LOGI("appid:" + appId.ToString());

            JsonData contentId;

            if (GetValueFromJsonData(jsAction, "launch_contentid", out contentId))
            {
                appControl.ExtraData.Add("ContentId", contentId.ToString());
                ComUtil.LOGI("content id:" + contentId.ToString());
            }

            JsonData jsArgArr;

            if (GetValueFromJsonData(jsAction, "launch_args", out jsArgArr))
            {
                ComUtil.LOGI("arg count:" + jsArgArr.Count);
                ParseActionArgs(jsArgArr, appControl);
            }
        }

        /// <summary>
        /// Dispatches one action object by action_type and records the kind on notiInfo. Because
        /// notiInfo.ActionType is shared, when several buttons carry actions the last recognized
        /// one decides the value.
        /// </summary>
        private static void ParseAction(JsonData jsAction, NotificationInfo notiInfo, AppControl appControl)
        {
            JsonData actionType;

            if (!GetValueFromJsonData(jsAction, "action_type", out actionType))
            {
                ComUtil.LOGE("action type is null");
                return;
            }

            ComUtil.LOGI("action type:" + actionType.ToString());

            switch (actionType.ToString())
            {
                case "tune":
                    JsonData jsTuneAction;

                    // ActionType is set only when tune_info exists, so a tune action without it
                    // leaves the earlier ActionType as it was.
                    if (GetValueFromJsonData(jsAction, "tune_info", out jsTuneAction))
                    {
                        notiInfo.ActionType = NotificationPayloadData.ActionType.Tune;
                        ParseActionTune(jsTuneAction, appControl);
                    }

                    break;
                case "launch":
                    JsonData jsLaunchAction;

                    if (GetValueFromJsonData(jsAction, "launch_info", out jsLaunchAction))
                    {
                        JsonData appId;
                        JsonData storeAppId;

                        // launch_appid takes priority. The store app id is tried only when
                        // launch_appid is absent, so the kind is set before the nested parser runs
                        // and stays set even if that parser returns early.
                        if (GetValueFromJsonData(jsLaunchAction, "launch_appid", out appId))
                        {
                            notiInfo.ActionType = NotificationPayloadData.ActionType.Launch;
                            ParseActionLaunch(jsLaunchAction, appControl);
                        }
                        else if (GetValueFromJsonData(jsLaunchAction, "launch_store_appid", out storeAppId))
                        {
                            notiInfo.ActionType = NotificationPayloadData.ActionType.Deeplink;
                            ParseActionDeepLink(jsLaunchAction, appControl);
                        }
                    }

                    break;
                // Any other action type clears the kind to None.
                default:
                    notiInfo.ActionType = NotificationPayloadData.ActionType.None;
                    break;
            }
        }

        /// <summary>
        /// Adds one ButtonInfo per array element. The label is resolved from string resources by
        /// its SID, with the OK string as fallback. Each action gets its own AppControl, so buttons
        /// never share launch data.
        /// </summary>
        public static void ParseButton(JsonData jsButtonArr, NotificationInfo notiInfo)
        {
            foreach (JsonData jsButton in (IEnumerable)jsButtonArr)
            {
                var notiButton = new NotificationInfo.ButtonInfo();
                JsonData text;

                if (GetValueFromJsonData(jsButton, "text_sid", out text))
                {
                    notiButton.name = Resources.ResourceManager.GetString(text.ToString(), Resources.Culture);
                    ComUtil.LOGI("button name:" + notiButton.name);
                }
                else
                {
                    notiButton.name = Resources.COM_SID_OK;
                    ComUtil.LOGE("button name is null, set default");
                }

                JsonData jsAction;

                if (GetValueFromJsonData(jsButton, "action", out jsAction))
                {
                    notiButton.appControl = new AppControl();
                    ParseAction(jsAction, notiInfo, notiButton.appControl);
                }

                notiInfo.SetButtonInfo(notiButton);
            }
        }

        /// <summary>
        /// Removes notifications named by a noti_delete action. A message id is combined with the
        /// service id the same way ParseNotificationPayloadData builds Tag, so it deletes the exact
        /// notification. With only a service id, all of that service's notifications go; with
        /// neither, nothing happens.
        /// </summary>
        public static void ParsNotiDeleteInfo(JsonData jsDeleteInfo)
        {
            string serviceId = null;

            JsonData temp;

            if (GetValueFromJsonData(jsDeleteInfo, "service_id", out temp))
            {
                serviceId = temp.ToString();
                ComUtil.LOGI("service id:" + serviceId);
            }
            else
            {
                ComUtil.LOGE("service id is null");
            }

            if (GetValueFromJsonData(jsDeleteInfo, "message_id", out temp))
            {
                ComUtil.LOGI("remove notificaiton by messageId:" + temp.ToString());
                var messageId = temp.ToString();

                if (!string.IsNullOrEmpty(serviceId))
                {
                    // Example: service "svc1" and message "42" target the tag "svc142".
                    messageId = serviceId + temp.ToString();
                }
                
                NotificationController.DeleteNotification(messageId);
            }
            else
            {
                if (!string.IsNullOrEmpty(serviceId))
                {
                    ComUtil.LOGI("remove notificaiton by service id");
                    NotificationController.DeleteNotificationByServiceId(serviceId);
                }
            }
        }

        /// <summary>
        /// Handles a message whose type is action. Service register and delete update ServiceInfo
        /// and the database, noti_delete removes notifications, and tune or launch build
        /// notiInfo.Action. Other types leave notiInfo unchanged.
        /// </summary>
        public static void ParseActionMessage(JsonData jsActionMessage, NotificationInfo notiInfo)
        {
            JsonData actionType;

            if (!GetValueFromJsonData(jsActionMessage, "action_type", out actionType))
            {
                ComUtil.LOGE("action type is null");
                return;
            }

            ComUtil.LOGI("action type:" + actionType.ToString());

            switch (actionType.ToString())
            {
                case "service_register":
                case "service_delete":
                    JsonData jsServiceInfo;

                    if (GetValueFromJsonData(jsActionMessage, "service_info", out jsServiceInfo))
                    {
                        notiInfo.ServiceInfo = ParseServiceInfo(jsServiceInfo, actionType.ToString());
                    }

                    break;
                case "noti_delete":
                    JsonData jsDeleteInfo;

                    if (GetValueFromJsonData(jsActionMessage, "noti_info", out jsDeleteInfo))
                    {
                        ParsNotiDeleteInfo(jsDeleteInfo);
                    }

                    break;
                case "tune":
                case "launch":
                    notiInfo.Action = new AppControl();
                    ParseAction(jsActionMessage, notiInfo, notiInfo.Action);

                    break;
                default: break;
            }
        }

        /// <summary>
        /// Fills notiInfo from a notification payload. ServiceInfo is parsed first because Tag is
        /// prefixed with its service id. Tag is set before the images because it becomes part of
        /// their downloaded file names.
        /// </summary>
        public static void ParseNotificationPayloadData(JsonData jsNotiData, NotificationInfo notiInfo)
        {
            JsonData jsServiceInfo;

            if (GetValueFromJsonData(jsNotiData, "service_info", out jsServiceInfo))
            {
                notiInfo.ServiceInfo = ParseServiceInfo(jsServiceInfo);
            }

            JsonData temp;

            if (GetValueFromJsonData(jsNotiData, "message_id", out temp))
            {
                if (notiInfo.ServiceInfo != null
                    && !string.IsNullOrEmpty(notiInfo.ServiceInfo.service_id))
                {
                    // Example: service id "svc1" and message_id "42" give Tag "svc142".
                    notiInfo.Tag = notiInfo.ServiceInfo.service_id + temp.ToString();
                }
                else
                {
                    notiInfo.Tag = temp.ToString();
                }

                ComUtil.LOGI("message id:" + notiInfo.Tag);
            }

            if (GetValueFromJsonData(jsNotiData, "type", out temp))
            {
                notiInfo.NotiType = temp.ToString();
                ComUtil.LOGI("noti type:" + notiInfo.NotiType);
            }
            else
            {
                notiInfo.NotiType = "user_requested";
                ComUtil.LOGI("noti type is null, set default");
            }

            if (GetValueFromJsonData(jsNotiData, "layout_type", out temp))
            {
                ComUtil.LOGI("layout type:" + temp.ToString());
            }

            if (GetValueFromJsonData(jsNotiData, "main_image", out temp))
            {
                var imageUrl = temp.ToString();
                ComUtil.LOGI("icon:" + imageUrl);

                if (imageUrl.Contains("http"))
                {
                    // When no message_id was given, Tag is null and the file name falls back to
                    // the image name alone.
                    var fileName = ToFileName(notiInfo.Tag + ParseImageName(imageUrl));
                    notiInfo.IconPath = DataRequester.DownloadImage(imageUrl, fileName);
                    ComUtil.LOGI("icon path:" + notiInfo.IconPath);
                }
                else
                {
                    notiInfo.IconPath = imageUrl;
                }
            }

            if (GetValueFromJsonData(jsNotiData, "large_image", out temp))
            {
                var imageUrl = temp.ToString();
                ComUtil.LOGI("thumbnail:" + imageUrl);

                if (imageUrl.Contains("http"))
                {
                    var fileName = ToFileName(notiInfo.Tag + ParseImageName(imageUrl));
                    notiInfo.ThumbnailPath = DataRequester.DownloadImage(imageUrl, fileName);
                    ComUtil.LOGI("thumbnail path:" + notiInfo.ThumbnailPath);
                }
                else
                {
                    notiInfo.ThumbnailPath = imageUrl;
                }
            }

            if (GetValueFromJsonData(jsNotiData, "title", out temp))
            {
                notiInfo.Title = temp.ToString();
                ComUtil.LOGI("title:" + notiInfo.Title);
            }

            // Content text taken from the top-level message by CreateDefaultNotificationInfo wins
            // over the payload's message.
            if (GetValueFromJsonData(jsNotiData, "message", out temp))
            {
                if (!notiInfo.HasContentTextFromIot)
                {
                    notiInfo.ContentText = temp.ToString();
                    ComUtil.LOGI("message:" + notiInfo.ContentText);
                }
                else
                {
                    ComUtil.LOGI("ignore tvnoti content text");
                }
            }

            if (GetValueFromJsonData(jsNotiData, "message_sid", out temp))
            {
                notiInfo.ContentTextSID = temp.ToString();
                ComUtil.LOGI("message SID:" + notiInfo.ContentTextSID);
            }

            if (GetValueFromJsonData(jsNotiData, "hide_timeout", out temp))
            {
                // int.Parse needs plain integer text here; a fractional or non-numeric value
                // throws.
                notiInfo.HideTimeOut = int.Parse(temp.ToString());
                ComUtil.LOGI("hide timeout:" + notiInfo.HideTimeOut);
            }

            if (GetValueFromJsonData(jsNotiData, "delete_timeout", out temp))
            {
                notiInfo.DeleteTimeOut = int.Parse(temp.ToString());
                ComUtil.LOGI("delete timeout:" + notiInfo.DeleteTimeOut);
            }

            JsonData jsButtonArr;

            if (GetValueFromJsonData(jsNotiData, "buttons", out jsButtonArr))
            {
                ComUtil.LOGI("button count:" + jsButtonArr.Count);
                ParseButton(jsButtonArr, notiInfo);
            }
        }

        /// <summary>
        /// Returns false only when the data carries a skip-filter value that the IoT helper
        /// rejects. Missing data or a missing filter means the message is allowed.
        /// </summary>
        private static bool IsAllowedDevice(JsonData jsData)
        {
            JsonData temp;

            if (jsData == null || !GetValueFromJsonData(jsData, "x.com.quavilor.tv.skip_filter", out temp))
            {
                return true;
            }

            ComUtil.LOGI("Skip Filter:" + temp.ToString());

            if (!SmartThingsNotification.IsAllowedDevice(temp.ToString()))
            {
                ComUtil.LOGI("Skip this message");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The code check runs first, so a rejected code never reaches the device filter.
        /// </summary>
        private static bool IsAllowedIotMessage(string msgCode, JsonData jsData)
        {
            if (!SmartThingsNotification.IsAllowedCode(msgCode))
            {
                ComUtil.LOGI("this code is not allowed");
                return false;
            }

            return IsAllowedDevice(jsData);
        }

        /// <summary>
        /// Builds an IoT notification from the top-level fields. When the title is empty it falls
        /// back to the device name from the data, then to the service name. The device type selects
        /// the icon. It always adds one button with a resource-resolved label and no AppControl.
        /// </summary>
        private static NotificationInfo ParseIotMessage(JsonData jsMessage, JsonData jsData)
        {
            var notiInfo = CreateDefaultNotificationInfo(jsMessage);

            if (jsData != null)
            {
                if (string.IsNullOrEmpty(notiInfo.Title))
                {
                    JsonData temp;

                    if (GetValueFromJsonData(jsData, "dname", out temp))
                    {
                        notiInfo.Title = temp.ToString();
                        ComUtil.LOGI("Title:" + notiInfo.Title);
                    }
                    else
                    {
                        notiInfo.Title = SmartThingsNotification.GetServiceName();
                    }
                }

                JsonData jsDeviceType;

                if (GetValueFromJsonData(jsData, "dt", out jsDeviceType))
                {
                    ComUtil.LOGI("Device type:" + jsDeviceType.ToString());
                    notiInfo.IconPath = SmartThingsNotification.GetDeviceIconPath(jsDeviceType.ToString());
                    ComUtil.LOGI("icon path:" + notiInfo.IconPath);
                }
            }

            notiInfo.NotiType = "app";
            var notiButton = new NotificationInfo.ButtonInfo()
            {
                name = Resources.ResourceManager.GetString(SmartThingsNotification.GetButtonName(), Resources.Culture)
            };

            notiInfo.SetButtonInfo(notiButton);

            return notiInfo;
        }

        /// <summary>
        /// Entry point. Returns null for null text, text that fails JSON parsing, invalid marker
        /// combinations, and messages that fail the allow checks. Otherwise it returns a filled
        /// NotificationInfo.
        /// </summary>
        public static NotificationInfo ParseMessage(string message)
        {
            if (message == null)
            {
                ComUtil.LOGE("message is null");
                return null;
            }

            NotificationInfo notiInfo = null;
            JsonData jsMessage = null;

            try
            {
                jsMessage = JsonMapper.ToObject(message);
            }
            catch (JsonException e)
            {
                ComUtil.LOGE(e.Message);
                return null;
            }

            JsonData jsData;
            // Only the data and code markers are read from the top level; the message type is read
            // from inside the data.
            var hasDataField = GetValueFromJsonData(jsMessage, "x.com.quavilor.data", out jsData);
            JsonData jsMsgCode;
            var hasMsgCode = GetValueFromJsonData(jsMessage, "x.com.quavilor.code", out jsMsgCode);
            JsonData jsRep;

            // When the data wraps its content in rep, the inner object replaces it. From then on
            // the message type, filters and IoT fields all come from the inner object, while
            // hasDataField stays true.
            if (GetValueFromJsonData(jsData, "rep", out jsRep))
            {
                ComUtil.LOGI("has a 'rep'");
                jsData = jsRep;
            }

            JsonData jsMessageType;
            // With no data field jsData is null, so this is false. That makes the [0,1,*] table
            // cells unreachable in practice.
            var hasMessageType = GetValueFromJsonData(jsData, "x.com.quavilor.tv.message_type", out jsMessageType);

            var type = GetNotificationPayloadType(hasDataField, hasMessageType, hasMsgCode);

            switch (type)
            {
                case NotificationPayloadType.IoT:
                    ComUtil.LOGI("IoT notification");
                    // jsMsgCode is non-null here, because the IoT cells all require hasCode.
                    var msgCode = jsMsgCode.ToString();
                    ComUtil.LOGI("msg code:" + msgCode);

                    if (!IsAllowedIotMessage(msgCode, jsData))
                    {
                        break;
                    }

                    notiInfo = ParseIotMessage(jsMessage, jsData);
                    notiInfo.ServiceInfo = SmartThingsNotification.RegisterIotService(msgCode);
                    // The IoT tag overrides any earlier one with service id plus code, so a
                    // repeated code maps to the same tag.
                    notiInfo.Tag = notiInfo.ServiceInfo.service_id + msgCode;

                    ComUtil.LOGI("service id:" + notiInfo.ServiceInfo.service_id);
                    ComUtil.LOGI("tag:" + notiInfo.Tag);

                    break;
                case NotificationPayloadType.Service:
                    ComUtil.LOGI("service notification");
                    // jsMessageType is non-null here, because Service cells require
                    // hasMessageType.
                    ComUtil.LOGI("message type is " + jsMessageType.ToString());

                    if (!IsAllowedDevice(jsData))
                    {
                        break;
                    }

                    notiInfo = CreateDefaultNotificationInfo(jsMessage);

                    // A message type other than action or notification still returns the default
                    // NotificationInfo with only top-level fields filled.
                    if (jsMessageType.ToString() == "action")
                    {
                        JsonData jsActionMsg;

                        if (GetValueFromJsonData(jsData, "x.com.quavilor.tv.action", out jsActionMsg))
                        {
                            notiInfo.MessageType = NotificationPayloadData.MessageType.Action;
                            ParseActionMessage(jsActionMsg, notiInfo);
                        }
                    }
                    else if (jsMessageType.ToString() == "notification")
                    {
                        JsonData jsNotiData;

                        if (GetValueFromJsonData(jsData, "x.com.quavilor.tv.notification", out jsNotiData))
                        {
                            notiInfo.MessageType = NotificationPayloadData.MessageType.None;
                            ParseNotificationPayloadData(jsNotiData, notiInfo);
                        }
                    }
                    break;
                default:
                    ComUtil.LOGE("Invaild message");
                    break;
            }

            return notiInfo;
        }

        /// <summary>
        /// Safe field lookup. It returns false with a null value for null input, a missing key, or
        /// a LitJson exception. Callers treat false as "absent", including for optional fields,
        /// which still log an error.
        /// </summary>
        private static bool GetValueFromJsonData(JsonData jsData, string fieldName, out JsonData value)
        {
            try
            {
                if (jsData != null && jsData.ContainsKey(fieldName))
                {
                    value = jsData.GetValue(fieldName);
                    return true;
                }
            }
            catch (JsonException e)
            {
                ComUtil.LOGE(e.Message);
            }

            ComUtil.LOGE("field name is null: " + fieldName);
            value = null;
            return false;
        }

        /// <summary>
        /// Turns a name into a file name by replacing path separators and platform-invalid
        /// characters with underscores. Both slashes are listed explicitly because the invalid set
        /// on Linux-based systems such as Tizen omits the backslash.
        /// </summary>
        private static string ToFileName(string name)
        {
            var chars = name.ToCharArray();
            var invalid = Path.GetInvalidFileNameChars();

            for (var i = 0; i < chars.Length; i++)
            {
                if (chars[i] == '/' || chars[i] == '\\' || Array.IndexOf(invalid, chars[i]) >= 0)
                {
                    chars[i] = '_';
                }
            }

            var result = new string(chars);
            // A result made only of dots, such as ".." becoming "__", is rewritten so it cannot
            // name the current or parent directory. An empty input stays empty.
            return result.Trim('.').Length == 0 ? result.Replace('.', '_') : result;
        }

        /// <summary>
        /// Returns the text after the last slash, or the whole string when there is no slash. For
        /// example, "a/b/icon.png" gives "icon.png".
        /// </summary>
        private static string ParseImageName(string url)
        {
            var lastIndex = url.LastIndexOf('/') + 1;
            return url.Substring(lastIndex, url.Length - lastIndex);
        }

        /// <summary>
        /// Starts every non-invalid NotificationInfo from top-level fields: request id, title and
        /// content text. It marks content text from this source so later payload text cannot
        /// replace it.
        /// </summary>
        private static NotificationInfo CreateDefaultNotificationInfo(JsonData jsMessage)
        {
            var notiInfo = new NotificationInfo();
            JsonData temp;

            if (GetValueFromJsonData(jsMessage, "x.org.iotivity.ns.providerid", out temp))
            {
                notiInfo.RequestId = temp.ToString();
                ComUtil.LOGI("ID:" + notiInfo.RequestId);
            }

            if (GetValueFromJsonData(jsMessage, "x.org.iotivity.ns.title", out temp))
            {
                notiInfo.Title = temp.ToString();
                ComUtil.LOGI("Title:" + notiInfo.Title);
            }

            if (GetValueFromJsonData(jsMessage, "x.org.iotivity.ns.contenttext", out temp))
            {
                notiInfo.ContentText = temp.ToString();
                notiInfo.HasContentTextFromIot = true;
                ComUtil.LOGI("Content:" + notiInfo.ContentText);
            }

            return notiInfo;
        }

        /// <summary>
        /// Maps the three marker flags to indices into payloadTypeTable. Each index must be 0 or 1,
        /// since every dimension has length 2.
        /// </summary>
        private static NotificationPayloadType GetNotificationPayloadType(bool hasData, bool hasMessageType,
            bool hasCode)
        {
            return payloadTypeTable[ComUtil.ToInt(hasData), ComUtil.ToInt(hasMessageType), ComUtil.ToInt(hasCode)];
        }
    }
}
