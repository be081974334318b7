/*
 * Answers quick-setting requests sent by the editor app over a local message port named
 * QuickSettingMessagePort. StartSettingMessagePort must run before StopSettingMessagePort, which
 * clears the port so a second stop throws. Each received message is filtered by sender app id and
 * then by its externalRequest value. The reply goes back to the editor on the same port name, with
 * the externalRequest value changed from Get/Save to Send/Saved and the data put under "responce".
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Hotel.Common;
using Tizen.Applications;
using Tizen.Applications.Messages;

namespace Tizen.Tv.App.FirstScreen.Hotel.Components.Setting
{
    class SettingMessagePortHandler
    {
        public void StartSettingMessagePort()
        {
            // A second call replaces the port without unregistering the handler on the previous
            // one.
            this.messagePort = new FSMessagePort(SettingPortName);

            messagePort.RegisterOnMessageReceived(OnMessageReceived);
        }

        public void StopSettingMessagePort()
        {
            if (this.messagePort == null)
            {
                // Stopping without a prior start, or stopping twice, throws here;
                // CompHotelSetting.OnExit catches it.
                throw new global::System.Exception("Check StopSettingMessagePort");
            }
            
            messagePort.UnregisterOnMessageReceived(OnMessageReceived);
            
            this.messagePort = null;
        }

        #region MessageReceive
        private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            Logger.Debug(string.Format("OnMessageReceived: {0}", e.Remote.AppId));
            // Messages from any other app are ignored, and so are messages without an
            // externalRequest item or with an unknown request.
            if (e.Remote.AppId.Equals("com.quavilor.ep.hotel-quicksetting-editor") == true)
            {
                string request;
                if (e.Message.TryGetItem("externalRequest", out request) == true)
                {
                    switch (request)
                    {
                        case "GetDefaultSettingList":
                            string[] array;
                            // The default list is sent even when it is null; the log prints its
                            // length only when the array exists.
                            SettingUtil.GetDefaultSettingItems(out array);
                            Logger.Debug(string.Format("strRequestType: {0} items.Length: {1}", request, array?.Length));

                            Bundle sendDefaultSettingList = new Bundle();
                            sendDefaultSettingList.AddItem("externalRequest", "SendDefaultSettingList");
                            sendDefaultSettingList.AddItem("responce", array);
                            messagePort.SendMessage(sendDefaultSettingList, "com.quavilor.ep.hotel-quicksetting-editor", SettingPortName);
                            break;
                        case "GetCurrentSettingList":
                            // Reply mirrors the default-list case, but it carries the items
                            // currently in effect, which are also what CompHotelSettingLayerList
                            // shows.
                            SettingUtil.GetCurrentSettingItems(out string[] strItems);

                            Bundle sendCurrentSettingList = new Bundle();
                            sendCurrentSettingList.AddItem("externalRequest", "SendCurrentSettingList");
                            sendCurrentSettingList.AddItem("responce", strItems);
                            messagePort.SendMessage(sendCurrentSettingList, "com.quavilor.ep.hotel-quicksetting-editor", SettingPortName);
                            break;
                        case "SaveCurrentSettingList":
                            string strExtraData;
                            e.Message.TryGetItem("ExtraData", out strExtraData);

                            Bundle savedCurrentSettingList = new Bundle();

                            savedCurrentSettingList.AddItem("externalRequest", "SavedCurrentSettingList");
                            Logger.Debug(string.Format("strRequestType: {0} strExtraData: {1}", request, strExtraData));
                            // The save result becomes the string "success" or "failed", so the
                            // editor always gets a reply, whatever the result.
                            if (SettingUtil.SaveCurrentSettingItems(strExtraData) == true)
                            {
                                savedCurrentSettingList.AddItem("responce", "success");
                            }
                            else
                            {
                                savedCurrentSettingList.AddItem("responce", "failed");
                            }
                            messagePort.SendMessage(savedCurrentSettingList, "com.quavilor.ep.hotel-quicksetting-editor", SettingPortName);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        #endregion

        private FSMessagePort messagePort;

        private const string SettingPortName = "QuickSettingMessagePort";

    }
}
