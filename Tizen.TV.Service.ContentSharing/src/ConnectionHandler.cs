/*
 * Keeps one session's message-port link to a remote service and tracks its connection state. The
 * constructor registers OnRequestSend with SendManager and starts a thread that opens a local port
 * named by the session ID, listens on it and sends Connect. Outgoing requests from Send and
 * PacketSend are first stored in MessagePool by request ID. OnRequestSend sends them only in the
 * Ready state and removes each one after it is sent, stopping at the first failure. Incoming
 * bundles that carry a unique ID go to MessageConcatenator, which is given this instance as its
 * IMessagePoolListener; all other bundles go straight to the weakly held listener. autolock guards
 * every read or change of stateMachine, and Dispose tears down the links in a fixed order.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications.Messages;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ContentSharing.Resolver;

namespace Tizen.TV.Service.ContentSharing
{
    /// <summary>
    /// Content Share Framework(CSFW) Port handler Class
    /// </summary>
    internal partial class ConnectionHandler : IMessagePoolListener, IDisposable
    {
        /// <summary>
        /// Together with the port name below, this is the remote application ID. Every send and the
        /// readiness check address this remote port.
        /// </summary>
        static private readonly string CSFW_PACKAGENAME           = "com.quavilor.tv.csfw";
        static private readonly string CSFW_REMOTE_MESSAGE_PORT   = "csfw-service";
        /// <summary>
        /// Length of each chunk, in string characters, that PacketSend cuts a request into.
        /// </summary>
        static        public   readonly int    MAX_MESSAGE_SIZE           = 4096;
        /// <summary>
        /// Wait in ms between passes of the retry loops; the wall-clock limit on those loops is
        /// requestTimeout.
        /// </summary>
        static private readonly int    STATE_HANDLER_THREAD_SLEEP = 5000;

        /// <summary>
        /// Retry threads started by the state handlers. They are joined on every state change and
        /// in Dispose.
        /// </summary>
        private System.Threading.Thread     retryConnectThread       = null;
        private System.Threading.Thread     retrySetUserThread       = null;
        private Applications.Messages.MessagePort messagePort              = null;
        /// <summary>
        /// Held weakly, so this handler does not keep the listener alive. It stays null until
        /// SetListener is called, and Dispose sets it back to null.
        /// </summary>
        private WeakReference<IMessageListener> messageListener            = null;

        /// <summary>
        /// Outgoing messages that are waiting, keyed by request ID, until OnRequestSend sends them.
        /// </summary>
        private          MessagePool       messagePool              = null;
        private          String            sessionID                = null;
              
        private          bool              disposed                 = false;
        private          UserConfigurationInfo userInfo             = null;
        private          StateMachine      stateMachine             = null;
        /// <summary>
        /// In ms. The default is used until SendUserConfiguration replaces it with the user's
        /// RequestTimeout.
        /// </summary>
        private          int               requestTimeout           = 30000;
        /// <summary>
        /// Guards stateMachine and the retry thread fields. Dispose sets it to null.
        /// </summary>
        private          object            autolock                 = null;

        /// <summary>
        /// Counts OnRequestSend calls, so that only every 500th one is logged.
        /// </summary>
        private          int               logFlagValue             = 0;

        /// <summary>
        /// Read by the retry loops without a lock; clearing a flag is how those loops are told to
        /// stop.
        /// </summary>
        private          bool              workingRetryConnect      = false;
        private          bool              workingRetrySetUserInfo  = false;

        /// <summary>
        /// Creates the lock before any state exists and starts in SMStart. OnRequestSend is
        /// registered before the port exists, which causes no sends because it does nothing outside
        /// Ready. The port is set up on a separate thread, so the constructor returns before
        /// messagePort is assigned.
        /// </summary>
        public ConnectionHandler(string sessionID)
        {
            this.sessionID = sessionID;

            FSLogger.Debug("ConnectionHandler: " + this.sessionID);

            autolock = new object();
            
            stateMachine = new SMStart(null);

            messagePool = new MessagePool();
            Singleton<SendManager>.GetInstance().AddHandler(sessionID, OnRequestSend);

            new System.Threading.Thread(InitializingThread).Start();
        }

        /// <summary>
        /// Runs only when Dispose was never called. With false, Dispose(bool) only sets the
        /// disposed flag.
        /// </summary>
        ~ConnectionHandler()
        {
            FSLogger.Debug("");
            Dispose(false);
        }

        /// <summary>
        /// Add Message to message pool
        /// </summary>
        /// <param name="messageToSend"></param>
        public void Send(Dictionary<string, string> messageToSend)
        {
            // A message must be non-empty and carry a non-empty request ID, because the pool
            // stores it under that ID. Either check failing gives an ArgumentException, which is
            // logged and rethrown.
            if (messageToSend == null || messageToSend.Count == 0)
            {
                throw new ArgumentException("messageToSend is null or empty");
            }

            try
            {
                string requestId = null;

                if (messageToSend.TryGetValue(Globals.RequestKey.CSFW_RESERVED_REQUEST_ID, out requestId) && !String.IsNullOrEmpty(requestId))
                {
                    // Only queued here. The actual send happens on a later OnRequestSend pass once
                    // the state is Ready.
                    this.messagePool.Add(requestId, messageToSend);
                }
                else
                {
                    throw new ArgumentException();
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(string.Format("Exception: [{0}]", e));
                throw e;
            }
        }

        /// <summary>
        /// Send Line<Dictionary> to CSFW
        /// </summary>
        /// <param name="messageToSend"></param>
        public void SendCommand(Dictionary<string, string> messageToSend)
        {
            // Public form: send errors are logged and reported but never thrown.
            SendCommand(messageToSend, false);
        }

        /// <summary>
        /// Only OnRequestSend passes true, so that a failed send stops it from removing the message
        /// from the pool.
        /// </summary>
        private void SendCommand(Dictionary<string, string> messageToSend, bool throwOnError)
        {
            if (messageToSend == null || messageToSend.Count == 0)
            {
                throw new ArgumentException("messageToSend is null or empty");
            }

            lock (autolock)
            {
                // After disposal starts, sends are dropped quietly with no error.
                if (stateMachine.CurrentState == ConnectionStateType.Disposing)
                {
                    FSLogger.Debug("Disposing State");
                    return;
                }
            }

            using (new CheckTime("Send Message to CSFW"))
            {
                try
                {
                    // Every key/value pair is copied into a Bundle, which is the form the message
                    // port sends.
                    Applications.Bundle bundleToSend = new Applications.Bundle();
                    foreach(KeyValuePair<string,string> item in messageToSend)
                    {
                        bundleToSend.AddItem(item.Key, item.Value);
                    }

                    this.messagePort.Send(bundleToSend, CSFW_PACKAGENAME, CSFW_REMOTE_MESSAGE_PORT);

                    string reqID = null;

                    // The request ID is optional here. Commands such as Connect or
                    // UserConfiguration carry none and are simply not traced.
                    messageToSend.TryGetValue(Globals.RequestKey.CSFW_RESERVED_REQUEST_ID, out reqID);

                    if (!string.IsNullOrEmpty(reqID))
                    {
                        FSLogger.Debug("REQFLOW[" + reqID + "] - Send to CSFW");
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(string.Format("Exception: [{0}]", e));
                    // A failed send is reported as a NotConnected event, and only if the remote
                    // port is not running. Port errors reach only the pool send cycle, which keeps the message.
                    if (!IsContentSharingFrameworkReady())
                    {
                        lock (autolock)
                        {
                            // No repeat event while already NotConnected, and none once disposing.
                            // This only raises the event; it does not change the state.
                            if (stateMachine?.CurrentState != ConnectionStateType.NotConnected && stateMachine?.CurrentState != ConnectionStateType.Disposing)
                            {
                                SendNotConnectedEvent();
                            }
                        }
                    }
                    if (throwOnError)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Send Device / User Provider Information to CSFW
        /// </summary>
        /// <param name="userInfo"></param>
        public void SendUserConfiguration(UserConfigurationInfo userInfo)
        {
            // Sends the user configuration to the remote service as a UserConfiguration command
            // carrying its JSON.
            FSLogger.Debug("");
            // The info and timeouts are stored before the state check, so OnConnected and the
            // retry loop can use them even when nothing is sent now.
            this.userInfo = userInfo;
            this.requestTimeout = userInfo.RequestTimeout;
            this.messagePool.RequestTimeout = userInfo.RequestTimeout;

            lock (this.autolock)
            {
                // Before a connection exists nothing is sent. OnConnected sends the stored info
                // once the state becomes Connected.
                if (stateMachine.CurrentState == ConnectionStateType.NotConnected || stateMachine.CurrentState == ConnectionStateType.Start)
                {
                    return;
                }
            }

            string userConfigJson = Serializer.Serialize(userInfo);

            try
            {
                this.SendCommand(new Dictionary<string, string>() {
                    { Globals.RequestKey.CSFW_RESERVED_COMMAND , "UserConfiguration"},
                    { Globals.RequestKey.CSFW_RESERVED_DATA,userConfigJson}
                });
            }
            catch (Exception e)
            {
                FSLogger.Error(string.Format("Exception: {0}", e));
            }
        }

        /// <summary>
        /// Callback registered with SendManager under this session ID. Each call tries to flush the
        /// whole pool.
        /// </summary>
        private void OnRequestSend()
        {
            // Throttles the log. With a call count of 500, 1000 and so on the log line is written;
            // other calls are silent.
            if (++logFlagValue % 500 == 0)
            {
                FSLogger.Debug("");
            }

            lock (this.autolock)
            {
                // Messages stay pooled until the state is Ready.
                if (stateMachine.CurrentState != ConnectionStateType.Ready)
                {
                    return;
                }
            }

            // Works on the list returned by the pool, so messages added during this pass wait for
            // the next one.
            List<Dictionary<string, string>> messages = this.messagePool.GetMessageList();

            if (messages.Count <= 0)
            {
                return;
            }

            using (new CheckTime("Send all message to CSFW"))
            {
                foreach (Dictionary<string, string> message in messages)
                {
                    string requestID;
                    message.TryGetValue(Globals.RequestKey.CSFW_RESERVED_REQUEST_ID, out requestID);

                    try
                    {
                        // On the first failure the pass ends. That message and all later ones stay
                        // pooled and are tried again on the next call.
                        this.SendCommand(message, true);
                    }
                    catch
                    {
                        FSLogger.Error("REQFLOW[" + requestID + "] - Fail to send request");
                        return;
                    }
                    // Removal happens only after a successful send and only when the message has a
                    // request ID.
                    if (!string.IsNullOrEmpty(requestID))
                    {
                        FSLogger.Debug("REQFLOW[" + requestID + "] - Seccess send request");
                        this.messagePool.Remove(requestID);
                    }
                }
            }
        }

        /// <summary>
        /// Set Listener for Response Message
        /// </summary>
        /// <param name="listener"></param>
        public void SetListener(IMessageListener listener)
        {
            // Replaces any earlier listener; only a weak reference is kept.
            this.messageListener = new WeakReference<IMessageListener>(listener);
        }

        // MessagePort 생성, 메시지도착 이벤트 핸들러 설정 후 Connect
        private void InitializingThread()
        {
            try
            {
                // The local port is named after the session ID.
                this.messagePort = new Applications.Messages.MessagePort(this.sessionID, false);
                this.messagePort.MessageReceived += MessageReceivedCallback;
                // Listening starts before Connect is sent, so a reply to Connect can be received.
                this.messagePort.Listen();
                this.Connect();
            }
            catch (Exception e)
            {
                FSLogger.Error(string.Format("Exception: {0}", e));
            }
        }

        /// <summary>
        /// Asks the remote service for a connection. Errors are logged, and because the public
        /// SendCommand is used, nothing is thrown.
        /// </summary>
        private void Connect()
        {
            FSLogger.Debug("");

            try
            {
                this.SendCommand(new Dictionary<string, string>() {
                    { Globals.RequestKey.CSFW_RESERVED_COMMAND , "Connect"}
                });
            }
            catch (Exception e)
            {
                FSLogger.Error(string.Format("Exception: {0}", e));
            }
        }

        /// <summary>
        /// Sent straight through the port, bypassing SendCommand's Disposing check, so it still
        /// works during Dispose. The NO_REPLY key is sent with an empty value. Errors, including a
        /// port that was never created, are logged.
        /// </summary>
        private void Disconnect()
        {
            FSLogger.Debug("");
            try
            {
                Applications.Bundle bundleToSend = new Applications.Bundle();
                bundleToSend.AddItem(Globals.RequestKey.CSFW_RESERVED_COMMAND, "Disconnect");
                bundleToSend.AddItem(Globals.RequestKey.CSFW_RESERVED_NO_REPLY, "");
                this.messagePort.Send(bundleToSend, CSFW_PACKAGENAME, CSFW_REMOTE_MESSAGE_PORT);
            }
            catch (Exception e)
            {
                FSLogger.Error(string.Format("Exception: {0}", e));
            }
        }

        /// <summary>
        /// OnMessageReceive Event callback
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MessageReceivedCallback(object sender, MessageReceivedEventArgs e)
        {
            //This method is called when a message is received from a remote application
            FSLogger.Debug("Message from : [" + e.Remote.AppId + "|" + e.Remote.PortName + "]");

            // Messages that arrive after disposal starts are ignored.
            lock (autolock)
            {
                if (stateMachine.CurrentState == ConnectionStateType.Disposing)
                {
                    FSLogger.Debug("Disposing State");
                    return;
                }
            }


            // Logs every key and value of the incoming bundle.
            foreach (string key in e.Message.Keys)
            {
                FSLogger.Debug(string.Format("    - [{0}|{1}", key, e.Message.GetItem(key)));
            }

            try
            {
                string uniqueID = null;
                // A unique ID marks one part of a multi-part message. Those parts are handed to
                // MessageConcatenator together with this instance instead of being delivered one
                // by one.
                e.Message.TryGetItem(Globals.MessageKey.CSFW_RESERVED_UNIQUEID, out uniqueID);

                if (uniqueID != null && !string.IsNullOrEmpty(uniqueID))
                {
                    // Concatenate Message
                    Singleton<MessageConcatenator>.GetInstance().Add(e.Message, this);
                }
                else
                {
                    // With no listener set, or a listener that has been collected, single messages
                    // are dropped.
                    if (this.messageListener == null)
                    {
                        return;
                    }

                    IMessageListener listener;
                    messageListener.TryGetTarget(out listener);
                    if (listener == null)
                    {
                        return;
                    }

                    listener.OnMessageReceived(e.Message);
                }
            }
            catch(Exception ex)
            {
                FSLogger.Error("Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Check that the Content Share Framework is active or not.
        /// </summary>
        /// <returns></returns>
        static public bool IsContentSharingFrameworkReady()
        {
            bool value = false;

            using (RemotePort port = new RemotePort(CSFW_PACKAGENAME, CSFW_REMOTE_MESSAGE_PORT, false))
            {
                value = port.IsRunning();
            }

            FSLogger.Debug("Rmote:[" + CSFW_PACKAGENAME + "|" + CSFW_REMOTE_MESSAGE_PORT + "]");

            if (value)
            {
                FSLogger.Debug("Ready to use....");
            }
            return value;
        }

        /// <summary>
        /// Receives a finished message type and text for this session and passes them to the
        /// listener's string overload. It does nothing when no listener is set or the listener has
        /// been collected.
        /// </summary>
        void IMessagePoolListener.MessageReceivedDoneHandler(string messageType, string uniqueID, string message)
        {
            FSLogger.Debug("");

            if (this.messageListener == null)
            {
                return;
            }

            IMessageListener listener;
            messageListener.TryGetTarget(out listener);
            if (listener == null)
            {
                return;
            }
            
            listener.OnMessageReceived(messageType, message);
        }

        /// <summary>
        /// Splits sql into chunks of MAX_MESSAGE_SIZE characters and queues each one under the same
        /// request ID, with the total count and a 1-based order. It returns false if any step
        /// throws; chunks queued before the failure stay queued.
        /// </summary>
        public bool PacketSend(RequestType type, string requestID, string sql)
        {
            int messageByteSize = sql.Length;
            // Example: a length of 9000 gives 9000/4096 = 2, plus 1, so 3 chunks: characters
            // 0–4095, 4096–8191, and the last 808. A length of 8192 also gives 3, with an empty
            // last chunk, and an empty sql gives one empty chunk.
            int totalMessageCount = (messageByteSize / MAX_MESSAGE_SIZE) + 1;
            int currSize = 0;

            try
            {
                for (int i = 1; i <= totalMessageCount; i++)
                {
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    dic.Add(Globals.RequestKey.CSFW_RESERVED_REQUEST_ID, requestID);
                    dic.Add(Globals.RequestKey.CSFW_RESERVED_COMMAND, type.ToString());
                    dic.Add(Globals.MessageKey.CSFW_RESERVED_TOTAL_PACKET_NUMBER, totalMessageCount.ToString());
                    dic.Add(Globals.MessageKey.CSFW_RESERVED_ORDER, i.ToString());
                    
                    string data = null;

                    // The last chunk takes whatever is left; earlier chunks take exactly
                    // MAX_MESSAGE_SIZE characters.
                    if (i == totalMessageCount)
                    {
                        data = sql.Substring(currSize);
                    }
                    else
                    {
                        data = sql.Substring(currSize, MAX_MESSAGE_SIZE);
                    }
                    
                    dic.Add(Globals.RequestKey.CSFW_RESERVED_DATA, data);

                    this.messagePool.Add(requestID, dic);
                    currSize = currSize + MAX_MESSAGE_SIZE;
                }
                return true;
            }
            catch (Exception e)
            {
                FSLogger.Error(string.Format("Exception: {0}", e));
            }

            return false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(true) runs in a fixed order. It stops the retry loops, sends Disconnect while
        /// the port still exists, unregisters from SendManager, drops the pool, joins the retry
        /// threads, closes the port and finally exits the state. A second call returns at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            FSLogger.Debug("");

            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                // Cleared before the joins below, so each retry loop ends after its current pass.
                this.workingRetryConnect = false;
                this.workingRetrySetUserInfo = false;
                this.messageListener = null;

                try
                {
                    this.Disconnect();
                }
                catch(Exception e)
                {
                    FSLogger.Error(string.Format("Exception:{0}", e));
                }
                // The SendManager registration is removed before the pool is disposed and set to
                // null.
                Singleton<SendManager>.GetInstance().Remove(this.sessionID);
                this.messagePool.Dispose();
                this.messagePool = null;
                this.retryConnectThread?.Join();
                this.retrySetUserThread?.Join();
                this.retryConnectThread = null;
                this.retrySetUserThread = null;
                this.userInfo = null;

                // Listening is stopped and the handler detached before the port is disposed;
                // errors from StopListening are logged so the rest of the teardown still runs.
                if (this.messagePort != null)
                {
                    if (this.messagePort.Listening)
                    {
                        try
                        {
                            this.messagePort.StopListening();
                        }
                        catch (Exception e)
                        {
                            FSLogger.Error(string.Format("Exception:{0}", e));
                        }
                    }
                    this.messagePort.MessageReceived -= this.MessageReceivedCallback;
                    this.messagePort.Dispose();
                    this.messagePort = null;
                }

                this.stateMachine?.StateExit();
                this.stateMachine = null;

                //managed object dispose.
                this.autolock = null;

                FSLogger.Debug("Dispose Done");
            }
            //no unmanaged object

            this.disposed = true;
        }

        /// <summary>
        /// Builds a ContentProviderEvent bundle with a NotConnected event and hands it to the
        /// listener's bundle overload. The app therefore receives it in the same form as a message
        /// from the remote service. The event has no ID set.
        /// </summary>
        public void SendNotConnectedEvent()
        {
            FSLogger.Debug("");

            if (messageListener != null)
            {
                ContentProviderEventArgs eventArgs = new ContentProviderEventArgs();
                eventArgs.EventType = ContentProviderEventType.NotConnected;

                Applications.Bundle eventBundle = new Applications.Bundle();
                eventBundle.AddItem(Globals.MessageKey.CSFW_RESERVED_MESSAGETYPE, "ContentProviderEvent");
                eventBundle.AddItem(Globals.MessageKey.CSFW_RESERVED_MESSAGE, Serializer.Serialize(eventArgs));

                IMessageListener listener;
                messageListener.TryGetTarget(out listener);
                if (listener == null)
                {
                    return;
                }

                listener.OnMessageReceived(eventBundle);
            }
        }
    }
}
