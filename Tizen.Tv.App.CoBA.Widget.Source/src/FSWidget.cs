/*
 * Registers two UI commands with the service layer and opens the matching popup when one arrives.
 * Load registers each command name with ServiceManager, along with a description of its "uiJson"
 * payload and this object as handler, and keeps the returned handles; the finalizer passes them
 * back to UnregisterCommand. OnCommand routes by command name to EditSourcePopupView or
 * USBDetailInfoView, and logs any other name as an error.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    public class FSWidget : Singleton<FSWidget>, IHandleService
    {
        private static readonly string EDIT_SOURCE_POPUP_CMD = "launch_edit_source_popup";
        private static readonly string EDIT_SOURCE_POPUP_DOXYGEN = "key: uiJson, value: {{editSourceInfo: {sourceId, sourceNumber, mbrIndex, deviceType, sourceName, sourceData}}, " +
                                                                                        "{fixedInfo: {popupTitle, deviceIcon, editName, ok, bgImage, mixItems}} " +
                                                                                        "{deviceDataList}}";
        /// <summary>
        /// Handle from RegisterCommand for the edit-source command; null until Load runs, and the
        /// value the finalizer unregisters.
        /// </summary>
        private object commandEditSourcePopup = null;
        private static readonly string USB_DETAIL_INFO_CMD = "launch_usb_detail_info";
        private static readonly string USB_DETAIL_INFO_DOXYGEN = "key: uiJson, value: {title, ok, device_type, name, picture_mode, space, icons}";
        private object commandUsbDetailInfo = null;

        /*
        * @brief Constructor
        */
        public FSWidget()
        {
        }

        /*
        * @brief Destructor
        */
        ~FSWidget()
        {
            FSLogger.Debug("Finalize");
            ServiceManager.GetInstance().UnregisterCommand(commandEditSourcePopup);
            ServiceManager.GetInstance().UnregisterCommand(commandUsbDetailInfo);
        }

        /*
        * @brief init callback function of parsing module
        */
        public void Load()
        {
            FSLogger.Debug("Load");
            // Commands only reach OnCommand after this registration, because this object is passed
            // as their handler.
            commandEditSourcePopup = ServiceManager.GetInstance().RegisterCommand(EDIT_SOURCE_POPUP_CMD, EDIT_SOURCE_POPUP_DOXYGEN, this);
            commandUsbDetailInfo = ServiceManager.GetInstance().RegisterCommand(USB_DETAIL_INFO_CMD, USB_DETAIL_INFO_DOXYGEN, this);
        }

        /*
        * @brief Callback function called when command is received
        */
        public void OnCommand(string command, Dictionary<string, string> values, ServiceManager.ReplyCallback callback)
        {
            FSLogger.Debug("Command : " + command);

            // Matching is case-sensitive, and only the edit-source branch forwards the reply
            // callback, so only that popup can answer the sender.
            if (string.Compare(command, EDIT_SOURCE_POPUP_CMD) == 0)
            {
                FSLogger.Debug(values["uiJson"] ?? "");
                EditSourcePopupView.Show(values["uiJson"], callback);
            }
            else if (string.Compare(command, USB_DETAIL_INFO_CMD) == 0)
            {
                FSLogger.Debug(values["uiJson"] ?? "");
                // The USB popup gets no callback; it closes on its own and sends nothing back.
                USBDetailInfoView.Show(values["uiJson"]);
            }
            else
            {
                FSLogger.Error("Unknown Command:" + command);
                return;
            }
        }
    }
}
