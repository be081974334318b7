/*
 * Keeps a WebSocket connection to one named channel on a remote service and exchanges JSON events
 * over it. Outgoing events are wrapped in an "ms.channel.emit" request and sent as text, or as a
 * length-prefixed binary frame when a payload is attached. Incoming text frames are parsed and
 * routed by their "event" field: the connect reply fills the client list and fires the connect
 * callbacks, client join and leave events update that list, and any other event becomes a Message
 * for the listeners registered under its name. The nested connection handler records when data
 * last arrived and, once started, checks every five seconds whether to send a ping. Connect has to
 * come before Publish, because publishing on a socket that is not open only raises a "Not
 * Connected" error. The listener dictionaries and delegates have no locking, while callbacks run
 * on socket, pool or dedicated threads.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Timers;
using WebSocket4Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using System.Net;
using System.Threading.Tasks;
using Timer = System.Timers.Timer;
using ErrorEventArgs = SuperSocket.ClientEngine.ErrorEventArgs;
using Tizen.TV.Security;


namespace SmartView
{
    public class Channel
    {
        /// <summary>
        /// Receives the client an event is about: the own client for connect and disconnect, and
        /// the joining or leaving client for the client events.
        /// </summary>
        public delegate void OnClientResultListener(Client result);

        public delegate void OnMessageListener(Message message);

        private const string LogTag = "smartviewsdk-api";
        private const string TAG = "Channel";

        private const string ROUTE = "channels";
        /// <summary>
        /// The five names from here down are matched case-insensitively in HandleMessage, while
        /// CONNECT_EVENT and READY_EVENT are matched exactly in WebsocketMessageReceived.
        /// </summary>
        private const string ERROR_EVENT = "ms.error";
        private const string CONNECT_EVENT = "ms.channel.connect";
        private const string DISCONNECT_EVENT = "ms.channel.disconnect";
        private const string CLIENT_CONNECT_EVENT = "ms.channel.clientConnect";
        private const string CLIENT_DISCONNECT_EVENT = "ms.channel.clientDisconnect";
        private const string READY_EVENT = "ms.channel.ready";

        private const string MULTICAST_PORT = "8001";
        private const string SECURE_PORT = "8002";

        private const string HTTP_PROTOCOL = "ws:";
        private const string HTTPS_PROTOCOL = "wss:";

        private const string TLS_PROTOCOL = "TLS";

        /// <summary>
        /// These are multicast delegates: the SetOn...Listener methods append to them, and passing
        /// null strips every subscriber.
        /// </summary>
        public OnClientResultListener OnConnect;
        public OnClientResultListener OnDisconnect;
        public OnClientResultListener OnClientConnect;
        public OnClientResultListener OnClientDisconnect;
        public OnErrorHandler OnError;

        /// <summary>
        /// Becomes true when the connect reply lists a host client or when any client joins, and
        /// false when the host leaves. IsConnected does not read it and checks only the socket
        /// state.
        /// </summary>
        protected bool Connected;
        protected bool Notify { get; set; } = true;
        /// <summary>
        /// When true, selected log lines are written a second time at debug level.
        /// </summary>
        public bool Debug { get; set; } = false;
        /// <summary>
        /// Set for the span of a Disconnect call, so a nested call reports "Already Disconnecting".
        /// </summary>
        private bool Disconnecting = false;
        /// <summary>
        /// GetChannelUri and Connect read it, so a change only takes effect on the next Connect.
        /// </summary>
        private bool SecurityMode = false;

        /// <summary>
        /// Created once in the constructor and kept across reconnects, so ping statistics and the
        /// last-received time belong to the channel, not to a single socket.
        /// </summary>
        private ChannelConnectionHandler ConnectionHandler;

        /// <summary>
        /// Keyed by exact event name with the default ordinal comparer, and each list keeps
        /// registration order. Emit reads it for every incoming application message.
        /// </summary>
        private Dictionary<string, List<OnMessageListener>> messageListeners = new Dictionary<string, List<OnMessageListener>>();

        /// <summary>
        /// Pending result handlers keyed by GUID strings from GetUID. Each entry is removed the
        /// first time it is fetched.
        /// </summary>
        private Dictionary<string, OnResultHandler<object>> callbacks = new Dictionary<string, OnResultHandler<object>>();

        /// <summary>
        /// One-shot retry timer armed two seconds after each Connect and disposed once the socket
        /// reports it is open.
        /// </summary>
        private System.Threading.Timer Ctimer;
        /// <summary>
        /// A new instance replaces this on every Connect, and Disconnect sets it to null.
        /// </summary>
        public WebSocket WebSocket { get; set; }

        public Service Service { get; }

        /// <summary>
        /// Becomes the last path segment of the channel URI.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Members of the channel as last reported by the server. The connect reply rebuilds it,
        /// and client join and leave events edit it.
        /// </summary>
        public Clients Clientlist { get; }

        /// <summary>
        /// A non-null listener is appended, and the same delegate added twice is called twice. Null
        /// removes every subscriber.
        /// </summary>
        public void SetOnConnectListener(OnClientResultListener onConnectListener)
        {
            if (onConnectListener != null)
            {
                OnConnect += onConnectListener;
            }
            else if (OnConnect != null)
            {
                // GetInvocationList returns an array snapshot, so removing entries from the
                // delegate inside this loop does not disturb the iteration.
                foreach (Delegate clientResult in OnConnect.GetInvocationList())
                {
                    OnConnect -= (OnClientResultListener)clientResult;
                }
            }
            
        }

        /// <summary>
        /// Follows the same add-or-clear rule as SetOnConnectListener.
        /// </summary>
        public void SetOnDisconnectListener(OnClientResultListener onDisconnectListener)
        {
            if (onDisconnectListener != null)
            {
                OnDisconnect += onDisconnectListener;
            }
            else if (OnDisconnect != null)
            {
                foreach (Delegate clientResult in OnDisconnect.GetInvocationList())
                {
                    OnDisconnect -= (OnClientResultListener)clientResult;
                }
            }
            
        }

        /// <summary>
        /// Follows the same add-or-clear rule as SetOnConnectListener, for clients joining the
        /// channel.
        /// </summary>
        public void SetOnClientConnectListener(OnClientResultListener onClientConnectListener)
        {
            if(onClientConnectListener != null)
            {
                OnClientConnect += onClientConnectListener;
            }
            else if (OnClientConnect != null)
            {
                foreach (Delegate clientResult in OnClientConnect.GetInvocationList())
                {
                    OnClientConnect -= (OnClientResultListener)clientResult;
                }
            } 
        }

        /// <summary>
        /// Follows the same add-or-clear rule as SetOnConnectListener, for clients leaving the
        /// channel.
        /// </summary>
        public void SetOnClientDisconnectListener(OnClientResultListener onClientDisconnectListener)
        {
            if(onClientDisconnectListener != null)
            {
                OnClientDisconnect += onClientDisconnectListener;
            }
            else if (OnClientDisconnect != null)
            {
                foreach (Delegate clientResult in OnClientDisconnect.GetInvocationList())
                {
                    OnClientDisconnect -= (OnClientResultListener)clientResult;
                }
            }                   
        }

        /// <summary>
        /// Follows the same add-or-clear rule as SetOnConnectListener, for errors raised through
        /// HandleError.
        /// </summary>
        public void SetOnErrorListener(OnErrorHandler onErrorListener)
        {
            if(onErrorListener != null)
            {
                OnError += onErrorListener;
            }
            else if (OnError != null)
            {
                foreach (Delegate errorHandler in OnError.GetInvocationList())
                {
                    OnError -= (OnErrorHandler)errorHandler;
                }
            }

        }

        /// <summary>
        /// Shared by all instances. Its check runs at the start of every constructor call.
        /// </summary>
        private static PrivilegeUtil privTest = new PrivilegeUtil();

        /// <summary>
        /// The privilege check runs first, so when it throws MethodAccessException no field is
        /// assigned and the caller gets a plain Exception with "Access Denied" wrapping the
        /// original.
        /// </summary>
        public Channel(Service service, string id)
        {
            try
            {
                privTest.PrivilegeChecker();
                this.Service = service;
                this.Id = id;
                this.ConnectionHandler = new ChannelConnectionHandler(this);
                this.Clientlist = new Clients(this);
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Denied", e);
            }
        }

        /// <summary>
        /// A null service or uri throws NullReferenceException rather than ArgumentNullException.
        /// The uri string becomes the channel Id unchanged.
        /// </summary>
        public static Channel Create(Service service, string uri)
        {
            if (service == null || uri == null)
            {
                throw new NullReferenceException();
            }

            return new Channel(service, uri);

        }

        /// <summary>
        /// Returns true only when a socket exists and its state is exactly Open. Connecting,
        /// Closing and Closed all count as not open.
        /// </summary>
        protected bool IsWebSocketOpen()
        {
            Tizen.Log.Info(LogTag, "IsWebSocketOpen called");
            if (WebSocket != null && WebSocket.State == WebSocketState.Open)
            {
                Tizen.Log.Info(LogTag, "IsWebSocketOpen: returning true End");
                return true;

            }
            Tizen.Log.Info(LogTag, "IsWebSocketOpen : returning false end");
            return false;
        }

        public virtual bool IsConnected()
        {
            return IsWebSocketOpen();
        }

        protected Uri GetChannelUri(Dictionary<string, string> queryParams)
        {
            Tizen.Log.Info(LogTag, "GetChannelUri called");

            UriBuilder builder = new UriBuilder(Service.Uri);

            builder.Scheme = builder.Scheme.Equals("http") ? "ws" : "wss";
            // The route is appended directly to the existing path, so the service path needs its
            // trailing slash for the segments to stay separate.
            builder.Path = builder.Path + ROUTE + "/" + Id;

            if (queryParams != null)
            {
                foreach (var i in queryParams.Keys)
                {
                    string temp = builder.Query;
                    // UriBuilder.Query is empty or starts with "?", so a length above one means a
                    // pair is already present and an "&" separator is needed.
                    if (temp != null && temp.Length > 1)
                    {
                        temp += "&";
                    }
                    temp = temp + i + "=" + queryParams[i];
                    builder.Query = temp;
                }
            }

            // Secure mode overrides the scheme and port taken from the service URI, whatever they
            // were.
            if (SecurityMode)
            {
                Tizen.Log.Info(LogTag, "Secure mode enable");
                builder.Scheme = HTTPS_PROTOCOL;
                builder.Port = 8002;
            }

            Tizen.Log.Info(LogTag, "GetChannelUri End");

            return builder.Uri;
        }

        public void Connect()
        {
            Connect(null);
        }

        /// <summary>
        /// Both shorter overloads end in the full Connect with null for what they omit.
        /// </summary>
        public void Connect(OnResultHandler<Client> handler)
        {
            Connect(null, handler);
        }

        /// <summary>
        /// Returns a fresh random GUID string on each call, used as a callbacks key.
        /// </summary>
        protected string GetUID()
        {
            return Guid.NewGuid().ToString();
        }


        /// <summary>
        /// Removes the handler as it returns it, so each uid is answered at most once. A null uid
        /// returns null, and an unknown uid throws KeyNotFoundException from the indexer.
        /// </summary>
        protected OnResultHandler<object> GetCallback(string uid)
        {
            if (uid != null)
            {
                OnResultHandler<object> callback = callbacks[uid];
                callbacks.Remove(uid);
                return callback;
            }
            return null;

        }

        /// <summary>
        /// A null uid or callback is silently ignored. A uid already registered makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        protected void RegisterCallback(string uid, OnResultHandler<object> callback)
        {
            if (uid != null && callback != null)
            {
                callbacks.Add(uid, callback);
            }
        }

        /// <summary>
        /// The callback and OnError each run on their own pool task, so they run in no fixed order
        /// relative to each other or to the caller, and this method returns before either runs.
        /// </summary>
        protected void HandleError(OnResultHandler<object> callback, Error error)
        {
            Task.Run(() =>
            {
                if (callback != null)
                {
                    callback(null, error);
                }
            });

            if (OnError != null)
            {
                Task.Run(() =>
                {
                    // OnError is read again when the task runs, so listeners cleared in the
                    // meantime are not called.
                    if (OnError != null)
                    {
                        OnError(error);
                    }
                });
            }

        }

        /// <summary>
        /// The result handler is not called on return. It is called later, when the server's
        /// connect reply arrives or when an error is raised. A second Connect while the socket is
        /// open only reports "Already Connected".
        /// </summary>
        public virtual void Connect(Dictionary<string, string> attributes, OnResultHandler<Client> result)
        {

            Uri uri = GetChannelUri(attributes);
            Tizen.Log.Info(LogTag, " Connect with secure url " + uri);

            if (Debug)
            {
                Tizen.Log.Debug(LogTag, " Connect with secure url " + uri);
            }

            if (IsWebSocketOpen())
            {
                Tizen.Log.Error(LogTag, "Channel already Open");
                // Wraps the Client-typed handler as an object-typed one by casting the result back
                // to Client, which is null on this error path.
                HandleError(result == null ? null : new OnResultHandler<object>((r, err) => result((Client)r, err)), Error.Create("Already Connected"));
                return;
            }

            if (SecurityMode)
            {
                ServicePointManager.ServerCertificateValidationCallback += (sender, cert, chain, sslPolicyErrors) =>
                {
                    Tizen.Log.Info(LogTag, " ServerCertificateValidationCallback to client + server");
                    return sslPolicyErrors == SslPolicyErrors.None;
                };
            }
            

            try
            {
                WebSocket = new WebSocket(uri.ToString(), "", null, null, "", "", WebSocketVersion.None, null, SslProtocols.None, 0);

                if (SecurityMode)
                {
                    WebSocket.Security.AllowUnstrustedCertificate = true;
                    WebSocket.Security.AllowCertificateChainErrors = true;
                    WebSocket.Security.AllowNameMismatchCertificate = true;
                }
                WebSocket.Opened += WebsocketOpened;
                WebSocket.Error += WebsocketError;
                // Both receive handlers capture this call's result handler, so the connect reply
                // and error events on this socket answer the caller that opened it.
                WebSocket.MessageReceived += (sender, e) =>
                    WebsocketMessageReceived(sender, e, result);
                WebSocket.DataReceived += (sender, e) =>
                    WebsocketDataReceived(sender, e, result);
                WebSocket.EnableAutoSendPing = true;
                WebSocket.AutoSendPingInterval = ConnectionHandler.PingTimeout;
                // Open returns before the handshake finishes, and success surfaces through the
                // Opened and MessageReceived events.
                WebSocket.Open();
                Tizen.Log.Info(LogTag, " webSocket.Open");

                _ =Task.Run(() =>
                {
                    
                    // Due time 2000 ms with period 0 makes it fire once. timerCallback then either
                    // settles the connection or starts another attempt.
                    Ctimer = new System.Threading.Timer(timerCallback, this, 2000, 0);
                });
            }
            catch (Exception e)
            {
                // Exceptions from building or opening the socket are passed to the caller's
                // handler and to OnError through HandleError.
                Tizen.Log.Info(LogTag, "Exception: {0}" + e);
                if (e != null)
                {
                    HandleError(result == null ? null : new OnResultHandler<object>((r, err) => result((Client)r, err)), Error.Create(e));
                    return;
                }
            }
        }

        /// <summary>
        /// State is the channel itself. If the socket is open, the timer is released. Otherwise the
        /// socket is closed and the parameterless Connect is called, which uses no attributes and
        /// no result handler and arms a new two-second timer, so attempts repeat about every two
        /// seconds until the socket opens.
        /// </summary>
        private static void timerCallback(object state)
        {
            if (((Channel)state).IsWebSocketOpen() == true) {
                Tizen.Log.Info(LogTag, " websocet open");
                ((Channel)state).Ctimer.Dispose();
            }
            else {
                Tizen.Log.Info(LogTag, " Re Open");
                ((Channel)state).WebSocket.Close();
                ((Channel)state).Connect();
            }
        }
        /// <summary>
        /// Stops the ping timer, drops the socket reference and clears the client list, so the next
        /// Connect starts from an empty state.
        /// </summary>
        protected void HandleSocketClosed()
        {
            Tizen.Log.Info(LogTag, "HandleSocketClosed called");

            ConnectionHandler.StopPing();

            WebSocket = null;
            Connected = false;
            Clientlist.Reset();
            if (Disconnecting)
            {
                Disconnecting = false;
            }
        }

        private void HandleSocketClosedAndNotify()
        {
            HandleSocketClosed();

            Tizen.Log.Info(LogTag, "HandleSocketClosedAndNotify called");

            if (OnDisconnect != null && Notify)
            {
                Task.Run(() =>
                {
                    if (OnDisconnect != null)
                    {
                        Client host = Clientlist.Me();
                        OnDisconnect(host);
                    }
                });
            }
        }

        /// <summary>
        /// Shorthand for Disconnect with no result handler.
        /// </summary>
        public virtual void Disconnect()
        {
            Disconnect(null);
        }

        /// <summary>
        /// Fails with "Already Disconnected" when the socket is not open, or with "Already
        /// Disconnecting" during a nested call. The second check runs later and overwrites the
        /// first message. Otherwise it closes and disposes the socket and reports the own client.
        /// </summary>
        public virtual void Disconnect(OnResultHandler<Client> result)
        {
            Tizen.Log.Info(LogTag, "Disconnect called");

            string UID = GetUID();
            String disconnectResult = null;

            if (!IsWebSocketOpen())
            {
                Tizen.Log.Info(LogTag, "Already Disconnected");
                disconnectResult = "Already Disconnected";
            }

            if (Disconnecting)
            {
                disconnectResult = "Already Disconnecting";
                Tizen.Log.Info(LogTag, "Already Disconnected");
            }

            if (disconnectResult != null)
            {
                // Unlike HandleError, this reports synchronously on the calling thread and does
                // not reach OnError.
                result?.Invoke(null, Error.Create(disconnectResult));
                return;
            }
            Disconnecting = true;

            if (WebSocket != null)
            {
                WebSocket.Close();
                WebSocket.Dispose();
                WebSocket = null;
                Tizen.Log.Info(LogTag, "Websocket Disconnected");
            }

            Tizen.Log.Info(LogTag, "WebSocket closed.");
            WebSocket = null;
            Disconnecting = false;

            if (result != null)
            {
                // The client list is not reset here, so Me returns the own client from the last
                // connect reply.
                result(Clientlist.Me(), null);
            }
        }


        /// <summary>
        /// With no target given, the event is addressed to "host".
        /// </summary>
        public void Publish(string eventName, object data)
        {
            PublishMessage(eventName, data, "host", null);
        }

        public void Publish(string eventName, object data, byte[] payload)
        {
            PublishMessage(eventName, data, "host", payload);
        }


        /// <summary>
        /// The target string is placed in "to" exactly as given.
        /// </summary>
        public void Publish(string eventName, object data, string target)
        {
            PublishMessage(eventName, data, target, null);
        }


        public void Publish(string eventName, object data, string target, byte[] payload)
        {
            PublishMessage(eventName, data, target, payload);
        }


        /// <summary>
        /// Addresses one client by its Id. A null client throws NullReferenceException before
        /// anything is sent.
        /// </summary>
        public void Publish(string eventName, object data, Client client)
        {
            PublishMessage(eventName, data, client.Id, null);
        }


        public void Publish(string eventName, object data, Client client, byte[] payload)
        {
            PublishMessage(eventName, data, client.Id, payload);
        }


        public void Publish(string eventName, object data, List<Client> clients)
        {
            Publish(eventName, data, clients, null);
        }


        /// <summary>
        /// The Ids are collected in list order and serialized as a JSON array in "to", for example
        /// ["a","b"]. An empty list sends an empty array.
        /// </summary>
        public void Publish(string eventName, object data, List<Client> clients, byte[] payload)
        {
            List<string> ids = new List<string>();
            foreach(Client i in clients)
            {
                ids.Add(i.Id);
            }
            
            PublishMessage(eventName, data, ids, payload);
        }



        /// <summary>
        /// Only stores the flag. It takes effect when the next Connect builds its URI and socket.
        /// </summary>
        public void SetSecurityMode(bool value)
        {
            Tizen.Log.Info(LogTag, "Secure Mode API called");
            SecurityMode = value;
        }

        /// <summary>
        /// Sends the data with no "to" key in the request.
        /// </summary>
        public void Publish(string method, string eventName, Dictionary<string, object> data)
        {
            PublishMessage(eventName, data, null, null);
        }

        /// <summary>
        /// Example: Publish("say", "hi") sends
        /// {"method":"ms.channel.emit","params":{"event":"say","data":"hi","to":"host"}}, indented.
        /// A null eventName throws at the Length check, and an empty one leaves out the "event"
        /// key.
        /// </summary>
        private void PublishMessage(string eventName, object data, object to, byte[] payload)
        {
            Tizen.Log.Info(LogTag, " event: " + eventName + ", data: " + data + ", to: " + to + ", payload size: " + (payload != null ? payload.Length : 0));
            if (Debug)
            {
                Tizen.Log.Debug(LogTag, " event: " + eventName + ", data: " + data + ", to: " + to + ", payload size: " + (payload != null ? payload.Length : 0));
            }

            if (!IsWebSocketOpen())
            {
                Tizen.Log.Info(LogTag, "Not Connected");
                if (Debug)
                {
                    Tizen.Log.Debug(LogTag, "Not Connected");
                }
                // With a null callback, only the OnError listeners hear about this failure, and
                // the method returns without sending.
                HandleError(null, Error.Create("Not Connected"));
                return;
            }


            Dictionary<string, object> message = new Dictionary<string, object>();

            if (eventName.Length > 0)
            {
                message.Add("event", eventName);
                Tizen.Log.Info(LogTag, message.Values.ToString());
            }

            if (data != null)
            {
                message.Add("data", data);
            }

            if (to != null)
            {
                message.Add("to", to);

            }

            Tizen.Log.Info(LogTag, message.Values.ToString());
            Dictionary<string, object> payloadMap = new Dictionary<string, object>();

            payloadMap.Add("method", "ms.channel.emit");
            payloadMap.Add("params", message);

            string result = JsonConvert.SerializeObject(payloadMap, Newtonsoft.Json.Formatting.Indented);

            Tizen.Log.Info(LogTag, result);

            // With a payload, one binary frame carries the JSON followed by the raw bytes. Without
            // one, the JSON goes as a text frame.
            if (payload != null)
            {
                byte[] json = CreateBinaryMessage(result, payload);
                WebSocket.Send(json, 0, json.Length);
            }
            else
            {
                WebSocket.Send(result);
            }
        }

        /// <summary>
        /// Disposing the retry timer here keeps timerCallback from reconnecting an already open
        /// socket, if the socket opens before the timer fires.
        /// </summary>
        private void WebsocketOpened(object sender, EventArgs e)
        {
            Ctimer?.Dispose();
            Tizen.Log.Info(LogTag, "Socket opened");
        }

        /// <summary>
        /// Binary frames only refresh the last-received time used by the ping check.
        /// </summary>
        private void WebsocketDataReceived(object sender, DataReceivedEventArgs e, OnResultHandler<Client> result)
        {
            Tizen.Log.Info(LogTag, "Data Received. Server answered: " + e.Data);

            ConnectionHandler.ResetLastPingReceived();
            try
            {
            }
            catch (ArgumentException l)
            {
                Tizen.Log.Error(LogTag, "Connect error: " + l.StackTrace);
            }
            catch (Exception j)
            {
                Tizen.Log.Fatal(LogTag, "handleBinarymessage error: " + j.StackTrace);
            }
        }


        /// <summary>
        /// Every text frame counts as liveness for the ping check. Nested JSON values come back as
        /// JObject, which is why the handlers call ToString on "data" and parse it again.
        /// </summary>
        private void WebsocketMessageReceived(object sender, MessageReceivedEventArgs e, OnResultHandler<Client> result)
        {
            Tizen.Log.Info(LogTag, "message Received. Server answered: " + e.Message);

            ConnectionHandler.ResetLastPingReceived();
            try
            {
                Dictionary<string, object> message = JsonConvert.DeserializeObject<Dictionary<string, object>>(e.Message);

                object eventName;
                var v = message.TryGetValue("event", out eventName);
                // A missing "event" key leaves eventName null, so neither comparison matches and
                // the frame goes to HandleMessage.
                if (CONNECT_EVENT.Equals(eventName))
                {
                    HandleConnectmessage(message, result);
                }
                else if (READY_EVENT.Equals(eventName))
                {
                    // The ready event is only logged and never reaches message listeners.
                    Tizen.Log.Error(LogTag, "ms.channel.ready consumed");
                }
                else
                {
                    HandleMessage(result, message, null);
                }
            }
            catch (ArgumentException m)
            {
                Tizen.Log.Error(LogTag, "Connect error: " + m.StackTrace);
            }
            catch (Exception n)
            {
                Tizen.Log.Fatal(LogTag, "handleBinarymessage error: " + n.StackTrace);
            }


        }

        /// <summary>
        /// Socket errors are only logged. They do not reach OnError or the Connect result handler.
        /// </summary>
        private void WebsocketError(object sender, ErrorEventArgs e)
        {
            Tizen.Log.Error(LogTag, e.Exception.GetType() + ": " + e.Exception.Message + Environment.NewLine + e.Exception.StackTrace);

            if (e.Exception.InnerException != null)
            {
                Tizen.Log.Fatal(LogTag, e.Exception.InnerException.GetType().ToString());
            }
        }


        /// <summary>
        /// Layout: two-byte little-endian length of the UTF-8 JSON, then the JSON bytes, then the
        /// payload. Example: 100 JSON bytes and a 10-byte payload give 112 bytes starting 0x64
        /// 0x00. The prefix holds lengths up to 32767, and larger lengths keep only their low 16
        /// bits.
        /// </summary>
        private byte[] CreateBinaryMessage(string json, byte[] payload)
        {
            byte[] jSONBytes = Encoding.UTF8.GetBytes(json);
            int jSONLen = jSONBytes.Length;
            MemoryStream ms = new MemoryStream();
            byte[] result;
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                writer.Write((Int16)jSONLen);
                writer.Write(jSONBytes);
                writer.Write(payload);
            }
            // MemoryStream.ToArray still works after the writer has closed the stream, so reading
            // the bytes after the using block is valid.
            result = ms.ToArray();
            return result;
        }

        private void HandleMessage(Dictionary<string, object> message, byte[] payload)
        {
            HandleMessage(null, message, payload);
        }

        /// <summary>
        /// "event" is read with the indexer, so a message without it throws KeyNotFoundException,
        /// which the caller catches. The branches are tried in order, and unmatched names fall
        /// through to application delivery.
        /// </summary>
        protected virtual void HandleMessage(OnResultHandler<Client> errorHandler, Dictionary<string, object> message, byte[] payload)
        {
            string eventName = (string)message["event"];

            Tizen.Log.Info(LogTag, "event: " + eventName + ", message: " + (message.ContainsKey("data") ? message["data"] : null) + ", payload size: " + (payload != null ? payload.Length : 0));
            if (Debug)
            {
                Tizen.Log.Info(LogTag, "event: " + eventName + ", message: " + message.ToString() + ", payload size: " + (payload != null ? payload.Length : 0));
            }

            if (eventName == null)
            {

            }
            else if (ERROR_EVENT.Equals(eventName, StringComparison.OrdinalIgnoreCase))
            {
                // Server errors go to the handler of the Connect that opened this socket, as well
                // as to OnError.
                HandleErrormessage(errorHandler, message);
            }
            else if (CLIENT_CONNECT_EVENT.Equals(eventName, StringComparison.OrdinalIgnoreCase))
            {
                HandleClientConnectmessage(message);
            }
            else if (CLIENT_DISCONNECT_EVENT.Equals(eventName, StringComparison.OrdinalIgnoreCase))
            {
                HandleClientDisconnectmessage(message);
            }
            else if (DISCONNECT_EVENT.Equals(eventName, StringComparison.OrdinalIgnoreCase))
            {
                // When the server announces a channel disconnect, the local socket is closed
                // through the normal Disconnect path.
                Disconnect();
            }
            else
            {
                HandleClientmessage(message, payload);
            }
        }

        /// <summary>
        /// "data" must hold a JSON object with a "message" string. A missing key throws and is
        /// caught by the caller.
        /// </summary>
        private void HandleErrormessage(OnResultHandler<Client> handler, Dictionary<string, object> message)
        {
            var errorPayload = JsonConvert.DeserializeObject<Dictionary<string, object>>(message["data"].ToString());
            string errormessage = (string)errorPayload["message"];

            HandleError(handler == null ? null : new OnResultHandler<object>((r, err) => handler((Client)r, err)), Error.Create(errormessage));
        }


        /// <summary>
        /// The reply's data holds "id", the own client's id, and "clients", the member list. The
        /// list is reset, then filled, then told the own id, so Me in HandleConnect resolves
        /// against the new members.
        /// </summary>
        private void HandleConnectmessage(Dictionary<string, object> message, OnResultHandler<Client> resultHandler)
        {
            Dictionary<string, object> data = JsonConvert.DeserializeObject<Dictionary<string, object>>(message["data"].ToString());

            string id = (string)data["id"];

            var clients = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(data["clients"].ToString());


            List<Client> Clients = new List<Client>();
            foreach (Dictionary<string, object> clientJson in clients)
            {
                Client client = Client.Create(this, clientJson);
                Clients.Add(client);
                // Accumulates with OR, so one client with Host set makes Connected true. This loop
                // never sets it back to false.
                Connected = Connected || client.Host;
            }

            Clientlist.Reset();
            Clientlist.Add(Clients);
            Clientlist.SetMyClientId(id);
            if (IsWebSocketOpen())
            {
            }
            HandleConnect(resultHandler);
        }

        /// <summary>
        /// OnConnect runs first and synchronously on the socket's receive thread, and the Connect
        /// result handler runs after it. Both receive the own client.
        /// </summary>
        private void HandleConnect(OnResultHandler<Client> resultHandler)
        {
            if (OnConnect != null)
            {
                OnConnect(Clientlist.Me());
            }

            if (resultHandler != null)
            {
                resultHandler(Clientlist.Me(), null);
            }
        }

        /// <summary>
        /// Any joining client sets Connected to true. OnClientConnect runs synchronously on the
        /// receive thread.
        /// </summary>
        private void HandleClientConnectmessage(Dictionary<string, object> message)
        {
            var data = JsonConvert.DeserializeObject<Dictionary<string, object>>(message["data"].ToString());
            Client client = Client.Create(this, data);
            Connected = true;
            Clientlist.Add(client);
            if (OnClientConnect != null)
            {
                OnClientConnect(client);
            }
        }

        /// <summary>
        /// Does nothing when "data" parses to null or names a client not in the list. Only a
        /// departing host clears Connected.
        /// </summary>
        protected virtual void HandleClientDisconnectmessage(Dictionary<string, object> message)
        {
            Dictionary<string, object> data = JsonConvert.DeserializeObject<Dictionary<string, object>>(message["data"].ToString());
            if (data == null)
            {
                return;
            }

            var id = (string)data["id"];
            object client = Clientlist.Get(id);
            if (client == null)
            {
                return;
            }
            if (((Client)client).Host)
            {
                Connected = false;
            }
            Clientlist.Remove((Client)client);
            if (OnClientDisconnect != null)
            {
                Thread thr = new Thread(() =>
                {
                    OnClientDisconnect((Client)client);
                });
                // A foreground thread keeps the process alive until the callback returns, and it
                // keeps a slow listener off the socket's receive thread.
                thr.IsBackground = false;
                thr.Start();
            }
        }

        /// <summary>
        /// "from" is required and a missing key throws. "data" is optional and becomes null when
        /// absent. The sender is looked up in the client list by id.
        /// </summary>
        protected void HandleClientmessage(Dictionary<string, object> message, byte[] payload)
        {
            var eventName = (string)message["event"];
            message.TryGetValue("data", out var data);
            var from = (string)message["from"];
            var client = Clientlist.Get(from);

            var response = new Message(this, eventName, data, client, payload);

            Emit(response);
        }

        /// <summary>
        /// Creates the list for an event name on first use. The same listener added twice receives
        /// each message twice.
        /// </summary>
        public void AddOnMessageListener(string eventName, OnMessageListener onMessageListener)
        {
            if (eventName == null || onMessageListener == null)
            {
                throw new NullReferenceException();
            }

            List<OnMessageListener> listeners;
            bool found = messageListeners.TryGetValue(eventName, out listeners);
            if (!found)
            {
                listeners = new List<OnMessageListener>();
                messageListeners.Add(eventName, listeners);
            }

            listeners.Add(onMessageListener);
        }

        /// <summary>
        /// An event name never registered throws KeyNotFoundException. The list is emptied but its
        /// key stays in the dictionary.
        /// </summary>
        public void RemoveOnMessageListeners(string eventName)
        {
            if (eventName == null)
            {
                throw new NullReferenceException();
            }

            var listeners = messageListeners[eventName];
            listeners.Clear();
        }

        /// <summary>
        /// Removes only the first matching occurrence. An unknown event name is ignored.
        /// </summary>
        public void RemoveOnMessageListener(string eventName, OnMessageListener onMessageListener)
        {
            if (eventName == null || onMessageListener == null)
            {
                throw new NullReferenceException();
            }

            List<OnMessageListener> listeners;
            messageListeners.TryGetValue(eventName, out listeners);
            if (listeners != null)
            {
                listeners.Remove(onMessageListener);
            }
        }

        public void RemoveOnMessageListeners()
        {
            messageListeners.Clear();
        }

        /// <summary>
        /// Clears the five event delegates and every message listener, but leaves the connection
        /// open.
        /// </summary>
        public void RemoveAllListeners()
        {
            SetOnConnectListener(null);
            SetOnDisconnectListener(null);
            SetOnClientConnectListener(null);
            SetOnClientDisconnectListener(null);
            SetOnErrorListener(null);
            RemoveOnMessageListeners();
        }

        /// <summary>
        /// Negative values throw, and zero stops pinging. A positive value is stored and pinging
        /// starts if the socket is open. A value set before Connect also sets the socket's
        /// auto-ping interval on the next Connect.
        /// </summary>
        public void SetConnectionTimeout(int timeout)
        {
            if (timeout < 0)
            {
                throw new ArgumentException("timeout < 0");
            }

            if (timeout == 0)
            { // disable ping function
                ConnectionHandler.StopPing();
                return;
            }

            ConnectionHandler.PingTimeout = timeout;
            if (IsWebSocketOpen())
            {
                // StartPing returns at once if already running. The new timeout still applies,
                // because PingCheck reads PingTimeout on every tick.
                ConnectionHandler.StartPing();
            }
        }


        /// <summary>
        /// Tracks traffic on behalf of its channel and drives a periodic ping. Every received frame
        /// resets the last-received time, and PingCheck reads it on each timer tick.
        /// </summary>
        class ChannelConnectionHandler
        {
            private const string PING = "channel.ping";
            private const string PONG = "pong";
            private const string LIBVERSION_CHECK = "msfVersion2";
            private Channel channel;
            /// <summary>
            /// Window in milliseconds since the last received frame during which PingCheck still
            /// sends pings.
            /// </summary>
            public int PingTimeout { get; set; } = 15000;
            private Timer taskTimer;

            private int numPings; //number of pings sent

            private long StartTime;
            private long pingSent;
            /// <summary>
            /// Epoch milliseconds from GetTime. It stays 0 until the first frame arrives.
            /// </summary>
            private long lastPingReceived = 0;
            private double average;
            private long longestRT;
            private bool Running { get; set; } = false;
            public ChannelConnectionHandler(Channel channel)
            {
                this.channel = channel;
            }

            /// <summary>
            /// Example: last receipt at 1000, PingTimeout 15000 and now 17000 gives 17000 &gt;
            /// 16000, so no ping is sent on this tick. Otherwise a ping is published to the own
            /// client and its send time recorded.
            /// </summary>
            private void PingCheck(Object sender, ElapsedEventArgs e)
            {
                long now = GetTime();
                Tizen.Log.Info(LogTag, "ResetLastPingReceived: " + lastPingReceived);
                Tizen.Log.Info(LogTag, "now: " + now);
                Tizen.Log.Info(LogTag, "handshaned: " + channel.WebSocket.Handshaked);


                if (now > lastPingReceived + PingTimeout)
                {
                    Tizen.Log.Info(LogTag, "Ping not received in " + PingTimeout + " ms");
                    return;
                }

                channel.Publish(PING, PONG, channel.Clientlist.Me());
                pingSent = GetTime();
            }

            /// <summary>
            /// Milliseconds since the Unix epoch in UTC. Adding 0.5 before the truncating cast
            /// rounds to the nearest millisecond, so 1234.6 becomes 1235.
            /// </summary>
            public static long GetTime()
            {
                DateTime Jan1st1970 = new DateTime(1970, 1, 1);
                return (long)((DateTime.Now.ToUniversalTime() - Jan1st1970).TotalMilliseconds + 0.5);
            }

            /// <summary>
            /// Called for every text and binary frame, so any traffic, not only pong replies, keeps
            /// the ping check satisfied.
            /// </summary>
            public void ResetLastPingReceived()
            {
                lastPingReceived = GetTime();
                Tizen.Log.Info(LogTag, "ResetLastPingReceived: " + lastPingReceived);
            }

            private void CalculateAverageRT()
            {
                long roundtrip = lastPingReceived - pingSent;
                if (roundtrip > longestRT)
                {
                    longestRT = roundtrip;
                }
                average = (numPings++ * average + roundtrip) / numPings;
                Tizen.Log.Debug(LogTag, "num pings: " + numPings + ", average round-trip: " + average + ", last round-trip: " + roundtrip + ", longest round-trip: " + longestRT);
            }

            /// <summary>
            /// Drops the timer and clears Running, so a later StartPing sets everything up again.
            /// </summary>
            public void StopPing()
            {
                if (taskTimer != null)
                {
                    taskTimer.Stop();
                    taskTimer = null;
                }
                Running = false;
            }

            /// <summary>
            /// Returns at once while running. Otherwise it resets the statistics, publishes a
            /// version check and a first ping to the own client, and starts the repeating timer.
            /// </summary>
            public void StartPing()
            {
                // Check interval in milliseconds, independent of PingTimeout.
                int PING_EXEC_TIME = 5000;
                if (Running)
                {
                    return;
                }

                StopPing();

                Running = true;
                numPings = 0;
                average = 0;
                longestRT = 0;


                channel.Publish(LIBVERSION_CHECK, LIBVERSION_CHECK, channel.Clientlist.Me());
                Task.Delay(300);

                channel.Publish(PING, PONG, channel.Clientlist.Me());

                StartTime = GetTime();
                pingSent = StartTime;

                // AutoReset makes Elapsed fire every interval until StopPing stops the timer.
                taskTimer = new Timer
                {
                    AutoReset = true,
                    Interval = PING_EXEC_TIME
                };

                taskTimer.Elapsed += PingCheck;
                taskTimer.Start();
            }
        }

        /// <summary>
        /// A null message throws. Listeners are looked up by exact event name, and an unregistered
        /// name delivers nothing.
        /// </summary>
        private void Emit(Message message)
        {
            if (message == null)
            {
                throw new NullReferenceException();
            }

            List<OnMessageListener> listeners;
            messageListeners.TryGetValue(message.EventName, out listeners);
            if (listeners != null)
            {
                foreach (OnMessageListener messagelistener in listeners)
                {
                    // Each listener runs on its own pool task after a 5 ms delay, so listeners run
                    // in no fixed order and an exception in one stays inside its task instead of
                    // reaching the receive thread.
                    Task.Run(async() =>
                    {
                        await Task.Delay(5);
                        messagelistener(message);
                    });
                }
            }
        }
    }
}
