/*
 * Drives one application on a remote service over the channel it extends: a start or stop request
 * is sent as a JSON message over the WebSocket, and the reply is matched back to its callback by
 * message id. Whether the target is a web application or an installed one is fixed at construction
 * and chooses the method names, the parameter key and the REST path. Connect opens the base
 * channel and then starts the application. Disconnect stops it before closing, unless other
 * clients remain. The IsStopping and IsHostDisconnected flags are shared between the disconnect
 * path and the client-disconnect handler so that a host leaving during a stop closes the channel
 * only once, after the stop finishes. ApplicationInfo turns a reply dictionary into a typed
 * record.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using Tizen;

namespace SmartView
{
    /// <summary>
    /// A Channel bound to one application, identified by Uri, with start and stop layered over the
    /// base connection lifecycle.
    /// </summary>
    public class Application : Channel
    {
        private const string LogTag = "smartviewsdk-api";
        private const string TAG = "Application";
        public const string ROUTE_APPLICATION = "applications";
        public const string ROUTE_WebAppLICATION = "webapplication";
        public const string PROPERTY_VALUE_LIBRARY = "Windows SDK";
        /// <summary>
        /// True from the moment a stop request is sent until its reply arrives; while set, a host
        /// disconnect leaves the close to the stop callback.
        /// </summary>
        bool IsStopping = false;
        /// <summary>
        /// Set when a client flagged as Host leaves, and cleared after a successful Connect and
        /// start; it makes IsConnected report false.
        /// </summary>
        bool IsHostDisconnected = false;
        /// <summary>
        /// Optional arguments sent as the "data" parameter on start; null means no "data" key is
        /// added.
        /// </summary>
        private Dictionary<string, object> StartArgs;

        /// <summary>
        /// Chooses the ms.webapplication.* or ms.application.* method names, the "url" or "id"
        /// parameter key, and the REST path used by GetInfo and Install.
        /// </summary>
        private bool WebApp { get; }

        public string Uri { get; }

        /// <summary>
        /// The privilege check runs first; a MethodAccessException from it is rethrown as a generic
        /// "Access Denied" exception that wraps the original.
        /// </summary>
        private Application(Service service, string uri, string id, Dictionary<string, object> startArgs) : base(service, id)
        {
            try
            {
                privTest.PrivilegeChecker();
                
                // A uri that System.Uri parses and that has a scheme marks a web application; one
                // that fails to parse is logged and left as an installed application.
                bool webApp = false;
                try
                {
                    Uri uricheck = new Uri(uri);
                    if (!uricheck.Scheme.Equals(""))
                    {
                        webApp = true;
                    }
                }
                catch (Exception)
                {
                    Log.Fatal(LogTag, "application is not web");
                }

                // This one id is treated as a web application whatever its uri is.
                if (id.Equals("quavilor.default.media.player"))
                {
                    webApp = true;
                }


                this.Uri = uri;
                this.WebApp = webApp;
                this.StartArgs = startArgs;
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Denied", e);
            }
        }

        /// <summary>
        /// Derives the channel id from the uri: when the uri has a scheme, the host part becomes
        /// the id; otherwise the whole uri string is used. No start arguments are kept.
        /// </summary>
        public static Application Create(Service service, System.Uri uri)
        {
            if (service == null || uri == null)
            {
                throw new NullReferenceException();
            }
            // The full uri text is always passed as Uri, so only the channel id is shortened to
            // the host.
            string uriid = uri.ToString();
            if (!uri.Scheme.Equals(""))
            {
                uriid = uri.Host;
            }
            Application application = new Application(service, uri.ToString(), uriid, null);
            

            return application;
        }
        /// <summary>
        /// The caller supplies the channel id separately here, and startArgs may be null.
        /// </summary>
        public static Application Create(Service service, string uri, string id, Dictionary<string, object> startArgs)
        {
            if (service == null || uri == null || id == null)
            {
                throw new NullReferenceException();
            }
            Application application = new Application(service, uri, id, startArgs);            

            return application;
        }

        private Dictionary<string, object> GetStartArgs()
        {
            return this.StartArgs;
        }

        /// <summary>
        /// All three must hold: the base channel is connected, the Connected flag is set, and the
        /// host has not left.
        /// </summary>
        public override bool IsConnected()
        {
            return (base.IsConnected() && Connected && (!IsHostDisconnected));
        }



        /// <summary>
        /// Fetches application details over HTTP GET and reports them through result on the HTTP
        /// thread.
        /// </summary>
        public void GetInfo(OnResultHandler<ApplicationInfo> result)
        {
            UriBuilder uriBuilder = new UriBuilder(Service.Uri);

            // For a web application the path does not include Uri; for an installed one it becomes
            // applications/{Uri}/ under the service path.
            if (this.WebApp)
            {
                uriBuilder.Path += "webapplication/" ;
                
            }
            else
            {
                uriBuilder.Path = uriBuilder.Path + "applications/" + Uri.ToString() + "/" ;
            }

            // Data and exception are checked separately, so a response with both null, such as an
            // empty body, produces no call to result.
            HttpCallbackEventHandler httpCallback = ((Dictionary<string, object> data, Exception ex) =>
            {
                if (data != null)
                {
                    result(ApplicationInfo.Create(data), null);
                }
                Error error = null;
                if (ex != null)
                {
                    result(null, Error.Create(ex));
                }
            });


            HttpUtil.ExecuteJSONRequest(uriBuilder.Uri, HttpUtil.METHOD_GET, httpCallback);
        }

        /// <summary>
        /// Returns a fresh dictionary with a single entry whose value is Uri; callers add their own
        /// keys to it.
        /// </summary>
        private Dictionary<string, object> GetParams()
        {
            string idtag = "id";
            string id = Uri;
            if (this.WebApp)
            {
                idtag = "url";
            }


            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add(idtag, id);

            return parameters;
        }

        /// <summary>
        /// Sent only from Connect after the base connection succeeds; the reply's error, or null,
        /// is forwarded to onError.
        /// </summary>
        private void Start(OnErrorHandler onError)
        {
            Dictionary<string, object> parameters = GetParams();
            parameters.Add("os", "TIZEN");
            parameters.Add("library", PROPERTY_VALUE_LIBRARY);

            // Start arguments are nested as one dictionary under "data" rather than merged into
            // the top-level parameters.
            if (StartArgs != null)
            {
                parameters.Add("data", StartArgs);
            }

            // The result value of the start reply is dropped; only the error reaches onError.
            OnResultHandler<Object> onResult = ((object result, Error er) =>
            {
                onError(er);
            });

            this.Invokemethod(this.WebApp ? "ms.webapplication.start" : "ms.application.start", parameters, onResult);

        }

        /// <summary>
        /// Sends the stop method with the same id or url parameter that start used; the outcome is
        /// reported through onError with null meaning success.
        /// </summary>
        public void Stop(OnErrorHandler onError)
        {
            Dictionary<string, object> parameters = GetParams();

            OnResultHandler<Object> onResult = ((object result, Error er) =>
            {
                onError(er);
            });

            this.Invokemethod(this.WebApp ? "ms.webapplication.stop" : "ms.application.stop", parameters, onResult);


        }

        /// <summary>
        /// Allocates a fresh message id per call and registers the callback before sending, so a
        /// reply that arrives quickly can still find it.
        /// </summary>
        private void Invokemethod(string method, Dictionary<string, object> parameters, OnResultHandler<Object> callback)
        {
            string messageId = GetUID();

            RegisterCallback(messageId, callback);


            this.Invokemethod(method, parameters, messageId, callback);
        }

        /// <summary>
        /// Builds the wire message {"method", "id", "params"} as compact JSON and sends it on the
        /// WebSocket.
        /// </summary>
        private void Invokemethod(string method, Dictionary<string, object> parameters, string messageId, OnResultHandler<Object> callback)
        {
            if (this.Debug)
            {
                Log.Info(LogTag, "method: " + method + ", params: " + parameters.ToString());
            }


            // Only the base connection is checked here, not IsHostDisconnected; when it is down
            // the callback receives a "Not Connected" error and nothing is sent.
            if (!base.IsConnected())
            {
                HandleError(callback, Error.Create("Not Connected"));
            }
            else
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add("method", method);
                dict.Add("id", messageId);
                dict.Add("params", parameters);

                string message = Newtonsoft.Json.JsonConvert.SerializeObject(dict, Newtonsoft.Json.Formatting.None);
                this.WebSocket.Send(message);

            }

        }


        /// <summary>
        /// Installs an installed application by HTTP PUT to applications/{Uri}/; web applications
        /// report "Unsupported method" instead.
        /// </summary>
        public void Install(OnErrorHandler onError)
        {
            if (this.WebApp)
            {

                // Forwards only non-null errors, so onError sees the "Unsupported method" error
                // once.
                OnResultHandler<object> onInvoke = ((object result, Error er) =>
                {
                    if (er != null)
                    {
                        onError(er);
                    }
                });
                HandleError(onInvoke, Error.Create("Unsupported method"));
            }
            else
            {

                // Same path shape that GetInfo uses for installed applications.
                UriBuilder uriBuilder = new UriBuilder(Service.Uri);
                uriBuilder.Path = uriBuilder.Path + "applications/" + this.Uri + "/";


                Uri uri = uriBuilder.Uri;

                // Success is signalled as onError(null) whatever body came back.
                HttpCallbackEventHandler httpCallback = ((Dictionary<string, object> data, Exception ex) =>
                {
                    if (ex != null)
                    {
                        onError(Error.Create(ex));
                    }
                    else
                    {
                        onError(null);
                    }

                });

                HttpUtil.ExecuteJSONRequest(uri, HttpUtil.METHOD_PUT, httpCallback);
            }


        }

        private void ConnectToPlay(Dictionary<string, string> attributes, OnResultHandler<Client> result)
        {
            base.Connect(attributes, result);

        }

        /// <summary>
        /// Both overloads stop the application before closing the channel, when the client-count
        /// rule allows it.
        /// </summary>
        public override void Disconnect()
        {
            Disconnect(true, null);
        }

        public override void Disconnect(OnResultHandler<Client> result)
        {
            Disconnect(true, result);
        }

       


        /// <summary>
        /// Connection counts as finished only after the application has started: the base connect
        /// result is wrapped so that Start runs first, and a start failure closes the socket and is
        /// reported as a connect error.
        /// </summary>
        public override void Connect(Dictionary<string, string> attributes, OnResultHandler<Client> result)
        {
            OnResultHandler<Client> connectFinish = ((Client client, Error error) =>
            {
                if (client != null)
                {
                    OnErrorHandler onStart = ((Error er) =>
                    {
                        if (er != null)
                        {
                            // Closes the WebSocket opened by the base connect so that a failed
                            // start leaves no open socket.
                            CloseConnection();
                            result(null, er);
                        }
                        else
                        {
                            if (result != null)
                            {
                                result(client, null);
                            }
                            // A successful start on a fresh connection clears any earlier host
                            // disconnect, so IsConnected can return true again.
                            IsHostDisconnected = false;
                        }

                    });
                    this.Start(onStart);

                }
                if (error != null)
                {
                    result(null, error);
                }
            });
            base.Connect(attributes, connectFinish);
        }

        /// <summary>
        /// Closes the socket only if it is in the Open state; any other state leaves it as it is.
        /// </summary>
        private void CloseConnection()
        {
            var ws = this.WebSocket;
            if (ws != null)
            {
                if (this.WebSocket.State.Equals(WebSocket4Net.WebSocketState.Open))
                {
                    this.WebSocket.Close();
                }

            }
        }


        /// <summary>
        /// When stopOnDisconnect is true, sends a stop first and closes the channel from the stop
        /// callback or later; otherwise it closes at once. Example: three clients including this
        /// one skips the stop and closes directly.
        /// </summary>
        public void Disconnect(bool stopOnDisconnect, OnResultHandler<Client> result)
        {
            if (stopOnDisconnect)
            {
                Clients clients = Clientlist;
                int numClients = clients.Size();
                Client me = clients.Me();

                Log.Info(LogTag, "Application Disconnect numClients: " + numClients);
                Log.Info(LogTag, "Application Disconnect me: " + me);
                Log.Info(LogTag, "Application Disconnect clients.GetHost(): " + clients.GetHost());
                // Stops only when this client is one of at most two, or when no clients are
                // listed; with more clients the application is left running.
                if ((numClients == 2 && me != null) || (numClients == 1 && me != null)
                        || numClients == 0)
                {
                    // Clears IsStopping on either outcome. On success it closes the channel only
                    // if the host already left during the stop; otherwise it reports this client
                    // through result and leaves the channel open.
                    OnErrorHandler onStopFinish = ((Error er) =>
                    {
                        if (er != null)
                        {
                            IsStopping = false;

                            if (result != null)
                            {
                                result(null, er);
                            }
                        }
                        else
                        {
                            IsStopping = false;
                            // The host leaving during the stop skipped its own close in
                            // HandleClientDisconnectmessage, so the close happens here instead.
                            if (IsHostDisconnected)
                            {
                                RealDisconnect(result);
                            }
                            else
                            {
                                if (result != null)
                                {
                                    result(me, null);
                                }
                            }
                        }

                    });




                    // IsStopping is set after the stop is sent and the method returns, so the
                    // close waits for the stop reply.
                    this.Stop(onStopFinish);
                    IsStopping = true;
                    return;
                }
            }

            this.RealDisconnect(result);
        }
        private void RealDisconnect(OnResultHandler<Client> result)
        {
            base.Disconnect(result);
        }

        /// <summary>
        /// Incoming messages that carry an "event" value go to the base channel; any others are
        /// treated as replies to method calls.
        /// </summary>
        protected override void HandleMessage(OnResultHandler<Client> callback, Dictionary<string, object> message, byte[] payload)
        {
            object eventObject;
            bool V = message.TryGetValue("event", out eventObject);
            
            if (eventObject != null)
            {
                // if message is not about application, just invoke parent method
                base.HandleMessage(callback, message, payload); ;
            }
            else
            {
                this.HandleApplicatiOnMessage(message);
            }
        } //end of message handler



        /// <summary>
        /// Looks up the callback registered under the reply's id and dispatches the reply to it;
        /// any exception is logged and not rethrown.
        /// </summary>
        private void HandleApplicatiOnMessage(Dictionary<string, object> message)
        {
            if (this.Debug)
            {
                Log.Info(LogTag, "message: " + message.ToString());
            }

            // Reads "id" before the try block, so a reply without an id or with a non-string id
            // throws to the caller.
            string messageId = (string) message["id"];

            try
            {
                OnResultHandler<Object> callback = GetCallback(messageId);
                if (callback != null)
                {

                    DoApplicationCallback(callback, message);
                }
            }
            catch (Exception e)
            {
                Log.Fatal(LogTag, "handle application message exception: " + e.StackTrace);
            }

        } //end of application message handler

        /// <summary>
        /// The "data" field is parsed from its JSON text to find the client id, and the client is
        /// looked up before the base handler runs.
        /// </summary>
        protected override void HandleClientDisconnectmessage(Dictionary<string, object> message)
        {
            Dictionary<string, object> dataObj = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(message["data"].ToString());
                     
            object disconnectedClient = null;

            if (dataObj != null)
            {
                string id = (string)dataObj["id"];
                Clients clientlist = this.Clientlist;
                // Looked up before the base handler removes it from the client list.
                disconnectedClient = clientlist.Get(id);
            }

            base.HandleClientDisconnectmessage(message);

            // Recorded whether or not a stop is in progress, so the stop callback can see that the
            // host has left.
            if (disconnectedClient != null && ((Client)disconnectedClient).Host == true)
            {
                this.IsHostDisconnected = true;
            }

            // Closes at once only when no stop is pending; during a stop, onStopFinish closes the
            // channel once the stop reply arrives.
            if (!this.IsStopping && disconnectedClient != null && ((Client)disconnectedClient).Host == true)
            {
                this.RealDisconnect(null);
            }

        } //end of client disconnect message handler

        /// <summary>
        /// Splits a reply into its error or result and invokes the callback on a thread-pool task,
        /// so callbacks never run on the receiving thread.
        /// </summary>
        private void DoApplicationCallback(OnResultHandler<Object> result, Dictionary<string, object> message)
        {
            object resultObj = null;
            message.TryGetValue("result", out resultObj);
            object error = null;
            message.TryGetValue("error", out error);
            // Reply values are read before the task starts; the callback receives them after the
            // handler has returned.
            Task.Run(() =>
            {
                if (error != null)
                {
                    Dictionary<string, object> parsedError = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(error.ToString());

                    // Stays -1 when the code is neither a string nor an Int32 or Int64, or when
                    // the lookup or conversion throws; a string code "12" becomes 12.
                    long errorCode = -1;
                    try
                    {
                        object code = parsedError["code"];
                        if (code.GetType() == typeof(string))
                        {
                            errorCode = Convert.ToInt64((string)code);
                        }
                        else if (code.GetType() == typeof(Int32))
                        {
                            errorCode = Convert.ToInt64((Int32)code);
                        }
                        else if (code.GetType() == typeof(Int64))
                        {
                            errorCode = Convert.ToInt64((Int64)code);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Fatal(LogTag, "doApplicationCallback exception: " + e.StackTrace);
                    }

                    result(null, Error.Create(errorCode, parsedError));
                }
                else
                {
                    // An error-free reply reaches result as an ApplicationInfo if it converts,
                    // otherwise as the raw result object.
                    ApplicationInfo resultvalue = null;
                    if (resultObj != null && resultObj.GetType() == typeof(System.Collections.IDictionary))
                    {
                        try
                        {
                            resultvalue = ApplicationInfo.Create((Dictionary<string, object>)resultObj);
                            result(resultvalue, null);
                        }
                        catch (NullReferenceException e)
                        {
                            result(null, Error.Create("Unexpected response: " + resultObj.ToString()));
                            Log.Fatal(LogTag, "doApplicationCallback exception: " + e.StackTrace);
                        }
                    }
                    else
                    {
                        // The raw result object is passed through unchanged and may be null.
                        result(resultObj, null);
                    }
                }

            });

        } //end of do callback
        private static PrivilegeUtil privTest = new PrivilegeUtil();
    }//end of class
    /// <summary>
    /// Read-only snapshot of an application's id, running flag, name and version as returned by the
    /// service.
    /// </summary>
    public class ApplicationInfo
    {
        private const string LogTag = "smartviewsdk-api";

        private const string PROPERTY_ID = "id";
        private const string PROPERTY_STATE = "running";
        private const string PROPERTY_NAme = "name";
        private const string PROPERTY_VERSION = "version";

        private string id;
        private bool running;
        private string name;
        private string version;
        private static PrivilegeUtil privTest = new PrivilegeUtil();

        private ApplicationInfo(string id, bool running, string name, string version)
        {
            try
            {
                privTest.PrivilegeChecker();
                this.id = id;
                this.running = running;
                this.name = name;
                this.version = version;
            }
            catch (MethodAccessException e)
            {
                throw new Exception("Access Denied", e);
            }
        }

        /// <summary>
        /// Each key must be present with the matching type: a missing key throws
        /// KeyNotFoundException, and a value of another type throws InvalidCastException, for
        /// example "running" must be a boxed bool.
        /// </summary>
        public static ApplicationInfo Create(Dictionary<string, object> info)
        {
            string id = (string)info[PROPERTY_ID];
            bool running = (bool)info[PROPERTY_STATE];
            string name = (string)info[PROPERTY_NAme];
            string version = (string)info[PROPERTY_VERSION];

            return new ApplicationInfo(id, running, name, version);
        }

        public override string ToString()
        {
            return "id: " + id +
                    "\nis running: " + running.ToString() + "\nname: " + name + "\nversion: " + version;
        }
    }//end of ApplicationInfo class
}
