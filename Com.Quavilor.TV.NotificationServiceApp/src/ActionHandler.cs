/*
 * Turns an AppControl that carries a notification action into the matching system request.
 * RequestAction branches on the action type. Launch goes straight to AppControl.SendLaunchRequest.
 * Tune and deeplink read their parameters from the AppControl's ExtraData as strings and pass them
 * to SealHelper, after first calling SealHelper.ConnectWebSocket. Tune requests are routed twice:
 * the extras are scanned once to pick the tune kind, and again by the chosen Tune method to read
 * its own keys.
 */
using System;
using Tizen.Applications;
using Tizen.Applications.Notification;
using System.Collections.Generic;
using LitJson;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    internal class ActionHandler
    {
        /// <summary>
        /// Dispatches on actionType; any value other than Tune, Launch or Deeplink is ignored
        /// without a log. This null check is the only one on the tune and deeplink paths, so
        /// callers that reach those methods directly must pass a non-null AppControl.
        /// </summary>
        public static void RequestAction(NotificationPayloadData.ActionType actionType, AppControl appControl)
        {
            if (appControl == null)
            {
                ComUtil.LOGE("appControl is null");
                return;
            }

            switch (actionType)
            {
            case NotificationPayloadData.ActionType.Tune:
                TuneChannelRequest(appControl);
                break;
            case NotificationPayloadData.ActionType.Launch:
                LaunchRequest(appControl);
                break;
            case NotificationPayloadData.ActionType.Deeplink:
                SealRequest(appControl);
                break;
            default:
                break;
            }
        }

        public static void LaunchRequest(AppControl appControl)
        {
            if (appControl == null)
            {
                ComUtil.LOGE("appControl is null");
                return;
            }

            // Only ArgumentNullException, InvalidOperationException and TimeoutException are
            // caught and logged; any other exception from the launch request reaches the caller.
            try
            {
                AppControl.SendLaunchRequest(appControl);
            }
            catch (ArgumentNullException e)
            {
                ComUtil.LOGE("failed to launch:" + e.Message);
            }
            catch (InvalidOperationException e)
            {
                ComUtil.LOGE("failed to launch:" + e.Message);
            }
            catch (TimeoutException e)
            {
                ComUtil.LOGE("failed to launch:" + e.Message);
            }
        }

        /// <summary>
        /// Sorts the extras into an app id (key "Appld"), a content id (key "ContentId") and a JSON
        /// object that holds every other extra under its own key, then asks SealHelper to launch.
        /// seal_args stays null when no other key is present, so LaunchApp may receive null for it.
        /// </summary>
        public static void SealRequest(AppControl appControl)
        {
            string seal_appid = null;
            string seal_contentid = null;
            string seal_storeurl = null;
            string seal_type = null;
            JsonData seal_args = null;

            IEnumerable<string> keys = appControl.ExtraData.GetKeys();
            foreach (string key in keys)
            {
                if (key == "Appld")
                {
                    seal_appid = appControl.ExtraData.Get(key) as string;
                    ComUtil.LOGE("Key: " + key + ", Value: " + seal_appid);
                }
                else if (key == "ContentId")
                {
                    seal_contentid = appControl.ExtraData.Get(key) as string;
                    ComUtil.LOGE("Key: " + key + ", Value: " + seal_contentid);
                }
                else
                {
                    if (seal_args == null)
                    {
                        seal_args = new JsonData();
                    }
                    // Extras that are not strings become null through the as cast and are still
                    // added to seal_args under their key.
                    string value = appControl.ExtraData.Get(key) as string;
                    seal_args.Add(key, value);
                    ComUtil.LOGE("Key: " + key + ", Value: " + value);
                }
            }

            // The WebSocket connect call comes before every SealHelper request in this class.
            SealHelper.ConnectWebSocket();
            SealHelper.LaunchApp(
                seal_appid,
                seal_contentid,
                seal_storeurl,
                seal_type,
                seal_args
            );
        }

        /// <summary>
        /// Missing Major or Minor keys leave 0, and a missing ServiceId leaves an empty string; for
        /// example, extras Major "10" and Minor "1" alone give TuneAntenna(10, 1, "").
        /// </summary>
        public static void TuneAntenna(AppControl appControl)
        {
            int major = 0;
            int minor = 0;
            string serviceId = "";

            IEnumerable<string> keys = appControl.ExtraData.GetKeys();
            foreach (string key in keys)
            {
                string value = appControl.ExtraData.Get(key) as string;
                if (key == "Major") {
                    // int.Parse throws on a null or non-numeric value, and the exception leaves
                    // the method before any tune request is sent.
                    major = int.Parse(value);
                } else if (key == "Minor") {
                    minor = int.Parse(value);
                } else if (key == "ServiceId") {
                    serviceId = value;
                }
            }
            ComUtil.LOGI("major: " + major + ", minor: " + minor + ", id: " + serviceId);

            SealHelper.ConnectWebSocket();
            SealHelper.TuneAntenna(major, minor, serviceId);
        }

        /// <summary>
        /// Same scan as TuneAntenna, but the third value is the integer Source key, which stays 0
        /// when absent.
        /// </summary>
        public static void TuneMBR(AppControl appControl)
        {
            int major = 0;
            int minor = 0;
            int source = 0;

            IEnumerable<string> keys = appControl.ExtraData.GetKeys();
            foreach (string key in keys)
            {
                string value = appControl.ExtraData.Get(key) as string;
                if (key == "Major") {
                    major = int.Parse(value);
                } else if (key == "Minor") {
                    minor = int.Parse(value);
                } else if (key == "Source") {
                    source = int.Parse(value);
                }
            }
            ComUtil.LOGI("major: " + major + ", minor: " + minor + ", source: " + source);

            SealHelper.ConnectWebSocket();
            SealHelper.TuneMBR(major, minor, source);
        }

        /// <summary>
        /// Only the URL extra is read; without it an empty string is passed on.
        /// </summary>
        public static void TuneMVPD(AppControl appControl)
        {
            string url = "";

            IEnumerable<string> keys = appControl.ExtraData.GetKeys();
            foreach (string key in keys)
            {
                string value = appControl.ExtraData.Get(key) as string;
                if (key == "URL") {
                    url = value;
                }
            }
            ComUtil.LOGI("url: " + url);

            SealHelper.ConnectWebSocket();
            SealHelper.TuneMVPD(url);
        }

        /// <summary>
        /// Only the Channel extra is read and passed on as a string; without it the channel is
        /// empty.
        /// </summary>
        public static void TuneRVU(AppControl appControl)
        {
            string channel = "";

            IEnumerable<string> keys = appControl.ExtraData.GetKeys();
            foreach (string key in keys)
            {
                string value = appControl.ExtraData.Get(key) as string;
                if (key == "Channel") {
                    channel = value;
                }
            }
            ComUtil.LOGI("channel: " + channel);

            SealHelper.ConnectWebSocket();
            SealHelper.TuneRVU(channel);
        }

        /// <summary>
        /// Reads only tune_type and stops at the first match; the chosen Tune method then rescans
        /// the same extras for its parameters. A missing or unknown tune_type, or one in different
        /// case such as "Antenna", matches no case and nothing is tuned.
        /// </summary>
        public static void TuneChannelRequest(AppControl appControl)
        {
            string tune_type = "";

            IEnumerable<string> keys = appControl.ExtraData.GetKeys();
            foreach (string key in keys)
            {
                if (key == "tune_type") {
                    // A non-string value becomes null, and a switch on a null string falls to
                    // default.
                    tune_type = appControl.ExtraData.Get(key) as string;
                    break;
                }
            }
            switch (tune_type)
            {
            case "antenna":
                TuneAntenna(appControl);
                break;
            case "mbr":
                TuneMBR(appControl);
                break;
            case "rvu":
                TuneRVU(appControl);
                break;
            case "mvpd":
                TuneMVPD(appControl);
                break;
            default:
                break;
            }
        }
    }
}
