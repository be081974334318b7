/*
 * Hooks into Message so that a network-disabled message box request is answered with this app's
 * own dimmed error box, shown only while the network is not connected.
 */
using Tizen.Applications;
using Tizen.Applications.Messages;
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Hotel
{
    public sealed class HotelMessage
    {
        /// <summary>
        /// Kept in a static field so the same delegate instance is passed to both
        /// RegisterEventHandler and UnregisterEventHandler.
        /// </summary>
        private static Message.DiscardMsgBoxHandler handler = HotelDiscardMsgBoxHandler;

        /// <summary>
        /// Returns true only for NetworkDisable when a box was actually shown; every other type
        /// returns false.
        /// </summary>
        private static bool HotelDiscardMsgBoxHandler(Message.EType msgBoxType)
        {
            FirstScreen.Common.Logger.Info("msgBoxType:" + msgBoxType);
            if (msgBoxType == Message.EType.NetworkDisable)
            {
                return ShowNetworkDisableMessage();
            }
            return false;
        }

        private static bool ShowNetworkDisableMessage()
        {
            
            // When the network is reported connected, nothing is shown and false is returned.
            if (NetworkUtil.FlagNetworkConnected())
            {
                return false;
            }
                
            // The single OK button is created with null as its second argument.
            List<Presentation.MessageBox.Button> Buttons = new List<Presentation.MessageBox.Button>
                {
                    new Presentation.MessageBox.Button(
                        ResourceCommon.Text(ResourceCommon.ETextType.Ok), null)
                };
            String title = ResourceCommon.Text(ResourceCommon.ETextType.Error);
            String message = ResourceCommon.Text(ResourceCommon.ETextType.NetworkWarning);
            Presentation.MessageBox hotel_messgae_box = new Presentation.MessageBox(title, message, Buttons,0, Presentation.MessageBox.DimType.Dim);
            hotel_messgae_box.Show();
            return true;
        }

        public static void RegisterHotelMessage()
        {
            Message.RegisterEventHandler(handler);
        }

        public static void UnregisterHotelMessage()
        {
            Message.UnregisterEventHandler(handler);
        }   
    } 

} /*namespace Tizen.Tv.App.FirstScreen.Hotel */
