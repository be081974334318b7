/*
 * Gives each instance its own local message port, asks the preview provider application to send
 * preview-change notices to that port, and turns each received bundle into ContentDBEventArgs for
 * the handlers added to this instance. The constructor creates the port and hooks it. Listen
 * starts the port and sends a subscribe request. StopListening sends an unsubscribe request and
 * then stops the port, and isListening turns repeated calls into no-ops. One static lock is shared
 * by every instance and guards the name counter, handler list changes and handler calls.
 */
using System;
using Tizen.Applications;
using Tizen.Applications.Messages;

namespace Tizen.TV.Service.ContentService
{
    /// <summary>
    /// Subscribes to preview changes by sending requests to the provider's port. Incoming notices
    /// are relayed to this instance's handler list.
    /// </summary>
    public class ContentDBMessagePort : IDisposable
    {
        private MessagePort dbMessagePort;

        /// <summary>
        /// Base of the local port name; the constructor appends the counter, giving names such as
        /// preview_refresh_port0.
        /// </summary>
        private const string updatePreviewPortName = "preview_refresh_port";
        /// <summary>
        /// Request subscribe of the Port
        /// </summary>
        private const string requestCommand = "request_type";
        /// <summary>
        /// Values sent under requestCommand to the provider port; Listen sends the first and
        /// StopListening the second.
        /// </summary>
        private const string subscribingRequest = "SubscribePreviewEvent";
        private const string unsubscribingRequest = "UnsubscribePreviewEvent";

        /// <summary>
        /// Port information of tile preview updating Event receiver
        /// </summary>
        private const string previewPortAppID = "org.tizen.content-tiles-provider";
        /// <summary>
        /// Remote port on previewPortAppID that receives the subscribe and unsubscribe bundles.
        /// </summary>
        private const string previewPortName = "preview-event-receiver";

        /// <summary>
        /// Information of updated preview tile
        /// </summary>
        private const string keyAppPkgName = "app_pkg_name";
        private const string keySectionID = "section_id";
        private const string keyOperation = "OPERATION";

        /// <summary>
        /// Counter used to make message port names unique
        /// </summary>
        private static uint portCount = 0;
        /// <summary>
        /// Static lock guarding both portCount and the handler lists.
        /// </summary>
        private static readonly Object mLock = new Object();
        /// <summary>
        /// Set only after the subscribe request is sent and cleared only after the port has
        /// stopped, so a failed call keeps the earlier state.
        /// </summary>
        private bool isListening = false;
        /// <summary>
        /// Per-instance handler list, changed through AddCallback and RemoveCallback and invoked by
        /// ContentDBMessageCallback.
        /// </summary>
        private event EventHandler<ContentDBEventArgs> dbEventHandler;

        public ContentDBMessagePort()
        {
            lock (mLock)
            {
                // The counter wraps at 1024: the instance created when portCount is 1023 gets
                // suffix 1023 and resets the counter to 0, so the 1025th instance gets the same
                // name as the first.
                dbMessagePort = new MessagePort(updatePreviewPortName + portCount.ToString(), false);
                portCount++;
                portCount = portCount % 1024;
            }

            dbMessagePort.MessageReceived += ContentDBMessageCallback;
        }

        ~ContentDBMessagePort()
        {
            Dispose(false);
        }

        public void Listen()
        {
           
            // Repeated calls return early, so the provider gets one subscribe request per
            // Listen/StopListening cycle.
            if (isListening == true)
            {
                Log.Info(ContentDBAPI.LOGTAG, "Already listen");
                return;
            }

            try
            {
                // If the local port fails to start, the failure is only logged and the subscribe
                // request is still sent.
                dbMessagePort.Listen();
            }
            catch
            {
                Log.Info(ContentDBAPI.LOGTAG, "Listen Exception");
            }

            Log.Info(ContentDBAPI.LOGTAG, "Start to listen");

            using (Bundle bundle = new Bundle())
            {
                bundle.AddItem(requestCommand, subscribingRequest);
                try
                {
                    dbMessagePort.Send(bundle, previewPortAppID, previewPortName);
                    Log.Info(ContentDBAPI.LOGTAG, "Sent subscribing event ");
                    // Reached only when Send returns. If Send throws, the flag stays false and the
                    // caller gets an InvalidOperationException with the same message.
                    isListening = true;

                }
                catch (Exception e)
                {
                    throw new InvalidOperationException(e.Message);
                }
            }
        }

        public void StopListening()
        {

            // Returns early when Listen never completed, so no unsubscribe request is sent for a
            // port that never subscribed.
            if (isListening == false)
            {
                Log.Info(ContentDBAPI.LOGTAG, "Already stopped listen");
                return;
            }

            using (Bundle bundle = new Bundle())
            {
                bundle.AddItem(requestCommand, unsubscribingRequest);
                try
                {
                    // The unsubscribe request is sent before the port stops. If sending throws,
                    // the port keeps listening and isListening stays true.
                    dbMessagePort.Send(bundle, previewPortAppID, previewPortName);
                    Log.Info(ContentDBAPI.LOGTAG, "Sent unsubscribing event ");
                }
                catch (Exception e)
                {
                    throw new InvalidOperationException(e.Message);
                }
            }

            Log.Info(ContentDBAPI.LOGTAG, "Stop listening ");

            try
            {
                dbMessagePort.StopListening();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(e.Message);
            }

            isListening = false;
        }

        /// <summary>
        /// Handles messages from this instance's port. The sender is the MessagePort that
        /// received the message.
        /// </summary>
        private void ContentDBMessageCallback(object sender, MessageReceivedEventArgs e)
        {
            Log.Info(ContentDBAPI.LOGTAG, "Preview updated Message Received ");

            try
            {
                if (e.Message != null)
                {
                    String pkgName;
                    String secID;
                    String op;
                    ContentDBOperationType opType = ContentDBOperationType.Undefined;
                    e.Message.TryGetItem(keyAppPkgName, out pkgName);
                    e.Message.TryGetItem(keySectionID, out secID);
                    e.Message.TryGetItem(keyOperation, out op);

                    // Notices without a package name are dropped before any handler runs.
                    if (String.IsNullOrEmpty(pkgName))
                    {
                        Log.Error(ContentDBAPI.LOGTAG, "PackageID is NULL or EMPTY. Wrong event is come. SKIP callback");
                        return;
                    }

                    // The checks run in this order. OPERATION equal to MODIFY gives Modify,
                    // whatever section_id holds. Otherwise an empty section_id gives InsertAll,
                    // and section_id "delete" gives DeleteAll with an empty ID. Any other
                    // section_id, such as "section_1", leaves the type Undefined and is passed on
                    // as the ID.
                    if (op == "MODIFY")
                    {
                        opType = ContentDBOperationType.Modify;
                    }
                    else if (String.IsNullOrEmpty(secID))
                    {
                        opType = ContentDBOperationType.InsertAll;
                    }
                    else if (secID == "delete")
                    {
                        opType = ContentDBOperationType.DeleteAll;
                        secID = String.Empty;
                    }

                    Log.Info(ContentDBAPI.LOGTAG, "app_pkg_name : {" + pkgName + "}");
                    Log.Info(ContentDBAPI.LOGTAG, "OPERATION : {" + opType + "}");
                    Log.Info(ContentDBAPI.LOGTAG, "section_id : {" + secID + "}");

                    /// Event Arguments
                    ContentDBEventArgs eventArgs = new ContentDBEventArgs(pkgName, opType, secID);

                    // Handlers run under the shared static lock, so AddCallback, RemoveCallback
                    // and notice handling on every instance wait until the handlers return. An
                    // exception from a handler is caught and logged below.
                    lock (mLock)
                    {
                        if (dbEventHandler != null)
                        {
                            dbEventHandler(sender, eventArgs);
                        }
                        else
                        {
                            Log.Warn(ContentDBAPI.LOGTAG, "EventHandler is not registered");
                        }
                    }
                }
                else
                {
                    Log.Error(ContentDBAPI.LOGTAG, "e.Message is empty");
                }
            }
            catch (Exception exp)
            {
                Log.Error(ContentDBAPI.LOGTAG, "Exception was occurred at ContentDBMessageCallback() : " + exp.Message);
            }
        }

        /// <summary>
        /// Adding the same handler twice makes it run twice per notice.
        /// </summary>
        public void AddCallback(EventHandler<ContentDBEventArgs> handler)
        {
            lock (mLock)
            {
                dbEventHandler += handler;
            }
        }

        public void RemoveCallback(EventHandler<ContentDBEventArgs> handler)
        {
            lock (mLock)
            {
                dbEventHandler -= handler;
            }
        }

        public string GetPortName()
        {
            return dbMessagePort.PortName;
        }

        /// <summary>
        /// Both the finalizer, with disposing false, and Dispose go through here. Errors from
        /// StopListening are logged as warnings instead of thrown.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (isListening)
            {
                try
                {
                    StopListening();
                }
                catch (Exception e)
                {
                    Log.Warn(GetType().Namespace, "Exception in Dispose :" + e.Message);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
