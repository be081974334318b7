/*
 * Answers cloning requests that arrive over a Tizen message port, backing up or restoring data and
 * replying with the outcome. StartCloneMessagePort creates the port and hooks OnMessageReceived,
 * and StopCloneMessagePort unhooks it, so Start must run before Stop. Each incoming message passes
 * a sender check, then its "externalRequest" item picks backup or restore through
 * HotelCloneManager. The "response_clone" result goes back to the sending app on the same port
 * name.
 */
using System;
using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Hotel
{
    /// <summary>
    /// Handle message port for Cloning things.
    /// </summary>
    class CloneMessagePortHandler
    {
        /// <summary>
        /// Null until StartCloneMessagePort runs and again after StopCloneMessagePort, which is how
        /// Stop detects a port that is not running.
        /// </summary>
        private FSMessagePort messagePort = null;

        // port name
        private const string ClonePortName = "CSFSCloneMessagePort";

        /// <summary>
        /// Create and start message port for cloning
        /// </summary>
        public void StartCloneMessagePort()
        {
            messagePort = new FSMessagePort(ClonePortName);
            messagePort.RegisterOnMessageReceived(OnMessageReceived);
        }

        /// <summary>
        /// Release message port for cloning
        /// </summary>
        public void StopCloneMessagePort()
        {
            // Calling Stop twice, or before Start, reaches this throw; HotelBPIMain.OnTerminate
            // catches it.
            if (messagePort == null)
            {
                throw new Exception("Check CSFSCloneMessagePort");
            }

            // The handler is unhooked before the reference is dropped, so no further messages
            // reach OnMessageReceived.
            messagePort.UnregisterOnMessageReceived(OnMessageReceived);
            messagePort = null;
        }

        /// <summary>
        /// Trigger event when message port receives message
        /// </summary>
        /// <param name="sender">sender info</param>
        /// <param name="e">event arguments</param>
        private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            Logger.Debug($"OnMessageReceived: {e.Remote.AppId}");
            // Only the two listed app IDs get through; any other sender is logged and gets no
            // reply.
            if (!e.Remote.AppId.Equals("org.tizen.ephotel-cloning") && !e.Remote.AppId.Equals("org.tizen.wizard"))
            {
                Logger.Debug("Cloning request sent by unsupported package.");
                return;
            }

            string externalRequest;
            // A message without an "externalRequest" item is dropped silently, with no reply.
            if (!e.Message.TryGetItem("externalRequest", out externalRequest))
            {
                return;
            }
            Logger.Debug($"externalRequest: {externalRequest}");
            switch (externalRequest)
            {
                case "request_clone_backup":
                    {
                        string sharedPath;
                        // The TryGetItem result is not checked, so sharedPath is whatever the call
                        // leaves when the item is absent.
                        e.Message.TryGetItem("path", out sharedPath);
                        Logger.Debug($"path: {sharedPath}");

                        // do backup and send result by message port
                        string result = "failed";
                        // The reply carries "success" only when HotelCloneManager.Backup returns
                        // true; otherwise it carries "failed".
                        if (HotelCloneManager.Backup(sharedPath))
                            result = "success";

                        Bundle bundle = new Bundle();
                        bundle.AddItem("response_clone", result);
                        // The reply goes to the requesting app's port that has the same name as
                        // this one.
                        messagePort.SendMessage(bundle, e.Remote.AppId, ClonePortName);
                    }
                    break;

                case "request_clone_restore":
                    {
                        string sharedPath;
                        e.Message.TryGetItem("path", out sharedPath);
                        Logger.Debug($"path: {sharedPath}");

                        // do restore and send result by message port
                        string result = "failed";
                        // This mirrors the backup branch, using Restore on the same shared path.
                        if (HotelCloneManager.Restore(sharedPath))
                            result = "success";

                        Bundle bundle = new Bundle();
                        bundle.AddItem("response_clone", result);
                        messagePort.SendMessage(bundle, e.Remote.AppId, ClonePortName);
                    }
                    break;

                // Unknown request values get no reply.
                default:
                    break;
            }
        }
    }
}
