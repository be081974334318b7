/*
 * Checks run before a Live TV layer action, each showing its own message box or toast when it
 * blocks, plus a helper that hands RF and TV Plus launches to the guide app while the guide is on
 * screen. CheckSelectedAction tests source service readiness, hidden functions, recording
 * prerequisites and a running Valsalin VOD in that order, stopping at the first check that blocks.
 * Message boxes and toasts take their text from ResourceLiveTV or ResourceCommon strings.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV {
    public static class ExceptionCase {
        /// <summary>
        /// Returns true only when every check passes; false tells the caller not to continue. Step
        /// 2 blocks without showing anything, while steps 1 and 3 and the class ID case of step 4
        /// show a message first.
        /// </summary>
        public static bool CheckSelectedAction(string classID, LiveTVParameter param) {
            // 1. SourceService
            if (param.Source == EParamSource.HDMI && !SourceManager.GetInstance().IsSourceServiceReady()) {
                // Only HDMI sources depend on the source service here; other sources skip this
                // check.
                Logger.Error("SourceService is not ready yet. Show Info MsgBox.");
                ShowMsgSourceServiceNotReady();
                return false;
            }

            // 2. NoAvailableFunction
            if (classID == "s/livetv.func.tv_app") {
                // Only tuner and TV Plus sources are filtered: a GuideShow value of 1 hides the
                // EPG function, and a VIS_SMARTMENU value of 1 hides both channel list and
                // schedule manager, so selecting them just returns false. Recording and other
                // functions pass through this step.
                if (param.Source == EParamSource.RF || param.Source == EParamSource.TVPlus) {
                    ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.GuideShow, out int isEPGShow);
                    ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.VIS_SMARTMENU, out int isSmShow);
                    Logger.Debug(string.Format("[Source] {0}, [Function] {1}, [isEPGShow] {2}, [isSmShow] {3}", param.Source, param.Function, isEPGShow, isSmShow));

                    switch (param.Function) {
                        case EParamFunction.EPG:
                            if (isEPGShow == 1) {
                                return false;
                            }
                            break;
                        case EParamFunction.ChannelList:
                        case EParamFunction.SchedManager:
                            if (isSmShow == 1) {
                                return false;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            // 3. USB Device is not connected
            if (classID == "s/livetv.func.tv_app") {
                // Only RF recording is checked; recording on TV Plus moves on to the next step.
                // Example: PVR supported but no USB device connected gives false and shows the
                // recording message.
                if (param.Function == EParamFunction.Recording && param.Source == EParamSource.RF) {
                    bool isPVRSupported = LiveTVUtil.IsPVRSupported();
                    bool isUSBDeviceConnected = LiveTVUtil.IsUSBDeviceConnected();
                    if (!isPVRSupported || !isUSBDeviceConnected) {
                        Logger.Error(string.Format("Recording function is not supported [Source] {0} [isPVRSupported] {1}, [isUSBDeviceConnected] {2}", param.Source, isPVRSupported, isUSBDeviceConnected));
                        ShowMsgRecordingNotSupported();
                        return false;
                    }
                }
            }

            // 4. ValsalinVODIsRunning
            if (Tizen.Tv.App.FirstScreen.Common.Util.Valsalin.IsRunning()) {
                Logger.Debug("Valsalin VOD is currently running.");
                // While Valsalin VOD runs, the four listed class IDs are refused with a toast for
                // RF and TV Plus sources; other class IDs or sources fall through to ShowPopup,
                // whose true result also blocks the action.
                switch (classID) {
                    case "s/livetv.func.tv_app":    // FunctionLayer
                    case "s/livetv.func.mbr":
                    case "s/livetv.default_ch":
                    case "s/livetv.preview_ch.livetv":
                        if (param.Source == EParamSource.RF || param.Source == EParamSource.TVPlus) {
                            Logger.Debug(string.Format("ClassID: {0}, Source :{1} => Show Toast (Not Available)", classID, param.Source));
                            ShowToastValsalinNotAvailable();
                            return false;
                        }

                        break;
                    default:
                        break;
                }
                if (Tizen.Tv.App.FirstScreen.Common.Util.Valsalin.ShowPopup()) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true only when it launched the guide app, which needs a nonzero GuideShow (any
        /// nonzero value, unlike the == 1 test in CheckSelectedAction) and an RF or TV Plus source.
        /// The extras always carry called_app; cmd and svcid are added only when non-empty, so
        /// command "" with serviceID "12" sends called_app and svcid. On false nothing is launched.
        /// </summary>
        public static bool LaunchViaEPG(EParamSource source, string command, string serviceID) {
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.GuideShow, out int isEPGShow);
            if (isEPGShow != 0 && (source == EParamSource.RF || source == EParamSource.TVPlus)) {
                Logger.Info(string.Format("EPG is shown on the screen. launch by EPG. [cmd : '{0}', svcid : '{1}']", command, serviceID));
                var extraData = new Dictionary<string, string> { { "called_app", DB.PACKAGE_NAME } };
                if (!string.IsNullOrEmpty(command)) extraData.Add("cmd", command);
                if (!string.IsNullOrEmpty(serviceID)) extraData.Add("svcid", serviceID);

                AppLauncher.LaunchApp("org.tizen.epg", extraData);
                return true;
            }
            return false;
        }

        #region Show MessageBox & ToastPopup
        static private void ShowMsgRecordingNotSupported() {
            new MessageBox(ResourceLiveTV.Text(ResourceLiveTV.ETextType.COM_SID_NOT_AVAILABLE),
                ResourceLiveTV.Text(ResourceLiveTV.ETextType.COM_SID_WATCH_RECORDED_TV_SHOWS_TV_TRY_AGAIN),
                new List<MessageBox.Button>() { new MessageBox.Button(ResourceLiveTV.Text(ResourceLiveTV.ETextType.UID_OK), null) }, 0).Show();
        }

        /// <summary>
        /// The message resource is a format string whose placeholder is filled with the smart
        /// remote name; any failure while building or showing the box, such as a format mismatch,
        /// is only logged.
        /// </summary>
        static public void ShowMsgUseMbrRemote() {
            try {
                string titleString = ResourceLiveTV.Text(ResourceLiveTV.ETextType.TV_SID_INCORRECT_REMOTE_CONTROL);
                string messageString = ResourceLiveTV.Text(ResourceLiveTV.ETextType.TV_SID_EDEN_MIX_FUNCTION_NOT_AVAIL_USE);

                messageString = string.Format(messageString, ResourceLiveTV.Text(ResourceLiveTV.ETextType.TV_SID_QUAVILOR_SMART_REMOTE));
                new MessageBox(titleString, messageString,
                    new List<MessageBox.Button>() { new MessageBox.Button(ResourceLiveTV.Text(ResourceLiveTV.ETextType.UID_OK), null) }, 0).Show();
            } catch (System.Exception e) {
                Logger.Error(string.Format("Can't show message box {0}", e.Message));
            }
        }

        static private void ShowToastNotAvailable() {
            new ToastPopup(ResourceLiveTV.Text(ResourceLiveTV.ETextType.COM_SID_NOT_AVAILABLE)).Show();
        }

        static private void ShowToastValsalinNotAvailable() {
            new ToastPopup(ResourceLiveTV.Text(ResourceLiveTV.ETextType.TV_SID_EDEN_FUNCTION_NOT_AVAIL_VALSALIN_VOD)).Show();
        }

        /// <summary>
        /// Unlike the other message boxes, this one has a single button labelled from the common No
        /// string and is built without the trailing 0 argument.
        /// </summary>
        static public void ShowMsgSourceServiceNotReady() {
            var buttons = new List<Tizen.Tv.App.FirstScreen.Presentation.MessageBox.Button>() {
                new Tizen.Tv.App.FirstScreen.Presentation.MessageBox.Button(ResourceCommon.Text(ResourceCommon.ETextType.No), null)
            };
            string title = ResourceCommon.Text(ResourceCommon.ETextType.SOURCE_MENU);
            string msg = ResourceCommon.Text(ResourceCommon.ETextType.UI_NOT_AVAILABLE);
            Tizen.Tv.App.FirstScreen.Presentation.MessageBox msgBox = new Tizen.Tv.App.FirstScreen.Presentation.MessageBox(title, msg, buttons);
            msgBox.Show();
        }
        #endregion Show MessageBox & ToastPopup
    }
}
