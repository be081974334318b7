using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// The cases in which a live TV tile's selection does not go ahead (source service not ready, the
    /// function's app already on screen, recording without PVR or USB device, the VOD service
    /// running), and the messages the tiles show for them.
    /// </summary>
    public static class ExceptionCase
    {
        /// <summary>
        /// Returns false when the selected action must not proceed; checks run in order and the
        /// first blocking one may show its own message.
        /// </summary>
        public static bool CheckSelectedAction(string classID, LiveTVParameter param)
        {
            // 1. SourceService
            if (param.Source == ParamSource.HDMI && !SourceManager.GetInstance().IsSourceServiceReady())
            {
                FSLogger.Error("SourceService is not ready yet. Show Info MsgBox.");
                ShowMsgSourceServiceNotReady();
                return false;
            }

            // 2. NoAvailableFunction: the guide, or the smart menu of the channel list and the
            // schedule manager, already on screen.
            if (classID == CompFunctionTvApp.CLASS_ID && (param.Source == ParamSource.RF || param.Source == ParamSource.TVPlus))
            {
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.GuideShow, out int isEPGShow);
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.VIS_SMARTMENU, out int isSmShow);
                FSLogger.Debug(string.Format("[Source] {0}, [Function] {1}, [isEPGShow] {2}, [isSmShow] {3}", param.Source, param.Function, isEPGShow, isSmShow));
                switch (param.Function)
                {
                    case ParamFunction.EPG:
                        if (isEPGShow == 1)
                            return false;
                        break;
                    case ParamFunction.ChannelList:
                    case ParamFunction.SchedManager:
                        if (isSmShow == 1)
                            return false;
                        break;
                }
            }

            // 3. Recording from the tuner needs PVR support and a connected USB device.
            if (classID == CompFunctionTvApp.CLASS_ID && param.Function == ParamFunction.Recording && param.Source == ParamSource.RF)
            {
                bool isPVRSupported = LiveTVUtil.IsPVRSupported();
                bool isUSBDeviceConnected = LiveTVUtil.IsUSBDeviceConnected();
                if (!isPVRSupported || !isUSBDeviceConnected)
                {
                    FSLogger.Error(string.Format("Recording function is not supported [Source] {0} [isPVRSupported] {1}, [isUSBDeviceConnected] {2}", param.Source, isPVRSupported, isUSBDeviceConnected));
                    ShowMsgRecordingNotSupported();
                    return false;
                }
            }

            // 4. ValsalinVODIsRunning
            if (Valsalin.IsRunning())
            {
                FSLogger.Debug("Valsalin VOD is currently running.");
                switch (classID)
                {
                    case CompFunctionTvApp.CLASS_ID:
                    case CompFunctionMbr.CLASS_ID:
                    case CompDefaultCh.CLASS_ID:
                    case CompPreviewChLiveTV.CLASS_ID:
                        if (param.Source == ParamSource.RF || param.Source == ParamSource.TVPlus)
                        {
                            FSLogger.Debug(string.Format("ClassID: {0}, Source :{1} => Show Toast (Not Available)", classID, param.Source));
                            new ToastPopup(ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_EDEN_FUNCTION_NOT_AVAIL_VALSALIN_VOD)).Show();
                            return false;
                        }
                        break;
                }
                if (Valsalin.ShowPopup())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// When the guide is on screen and the source is tuner-based, the action is forwarded to
        /// the guide app instead; returns true only in that case.
        /// </summary>
        public static bool LaunchViaEPG(ParamSource source, string command, string serviceID)
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.GuideShow, out int isEPGShow);
            if (isEPGShow != 0 && (source == ParamSource.RF || source == ParamSource.TVPlus))
            {
                FSLogger.Info(string.Format("EPG is shown on the screen. launch by EPG. [cmd : '{0}', svcid : '{1}']", command, serviceID));
                var extraData = new Dictionary<string, string> { { "called_app", DB.PACKAGE_NAME } };
                if (!string.IsNullOrEmpty(command)) extraData.Add("cmd", command);
                if (!string.IsNullOrEmpty(serviceID)) extraData.Add("svcid", serviceID);

                AppLauncher.LaunchApp("org.tizen.epg", extraData);
                return true;
            }
            return false;
        }

        private static void ShowMsgRecordingNotSupported()
        {
            new MessageBox(ResourceLiveTV.Text(ResourceLiveTV.TextType.COM_SID_NOT_AVAILABLE),
                ResourceLiveTV.Text(ResourceLiveTV.TextType.COM_SID_WATCH_RECORDED_TV_SHOWS_TV_TRY_AGAIN),
                new List<MessageBox.Button>() { new MessageBox.Button(ResourceLiveTV.Text(ResourceLiveTV.TextType.Ok)) }).Show();
        }

        public static void ShowMsgUseMbrRemote()
        {
            try
            {
                string messageString = string.Format(ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_EDEN_MIX_FUNCTION_NOT_AVAIL_USE),
                    ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_QUAVILOR_SMART_REMOTE));
                new MessageBox(ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_INCORRECT_REMOTE_CONTROL), messageString,
                    new List<MessageBox.Button>() { new MessageBox.Button(ResourceLiveTV.Text(ResourceLiveTV.TextType.Ok)) }).Show();
            }
            catch (System.Exception e)
            {
                FSLogger.Error(string.Format("Can't show message box {0}", e.Message));
            }
        }

        public static void ShowMsgSourceServiceNotReady()
        {
            new MessageBox(ResourceLiveTV.Text(ResourceLiveTV.TextType.Information),
                ResourceLiveTV.Text(ResourceLiveTV.TextType.UpdateingTryAgain),
                new List<MessageBox.Button>() { new MessageBox.Button(ResourceLiveTV.Text(ResourceLiveTV.TextType.Ok)) }).Show();
        }
    }
}
