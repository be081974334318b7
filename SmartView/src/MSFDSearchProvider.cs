/*
 * Finds devices on the local network by multicast. Start binds one UDP socket to the discovery
 * port, joins the multicast group, and runs a DiscoverTask that sends a few discover requests and
 * a ListenerTask that reads the replies. Each reply carries a sid, a type and a ttl. An up or
 * alive reply for an unknown sid leads to a fetch of the service from its v2 uri, and the sid is
 * held in an expiry map shared by the listen loop, a reap timer and the fetch callback. Expired or
 * down services are removed and reported through the base SearchProvider. Stop halts both tasks
 * before closing the shared socket, and Start calls Stop first when a search is already running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace SmartView
{
    public class MSFDSearchProvider : SearchProvider
    {
        private static PrivilegeUtil privTest = new PrivilegeUtil();
        /// <summary>
        /// Holds a key and a value that XML serialization writes as attributes rather than as child
        /// elements.
        /// </summary>
        internal class Item
        {
            [XmlAttribute]
            public string Key;
            [XmlAttribute]
            public string Value;
        }

        private const string TAG = "MSFDSearchProvider";
        private const string LogTag = "smartviewsdk-api";

        private const long MAX_GET_SERVICE_INFO_WAIT_TIme = 15000L; /**<  How long wait to get service info - 15 secs */
        private const string MULTICAST_GROUP = "224.0.0.7"; /**< The multicast address for sending discovery messages */
        private const int MULTICAST_PORT = 8001; /**<  The port which the multicast address for sending discovery messages */
        /// <summary>
        /// Used both as the socket receive timeout and as the period of the reap timer, in
        /// milliseconds.
        /// </summary>
        private const int SOCKET_TImeOUT = 500; /**<  The timeout of socket for receiving messages */

        /* The initially delayed time until the discovery messages are sent in milliseconds */
        private const long DISCOVER_Start_DELAY = 100L;
        /* The time between discovery requests in milliseconds. */
        private const long DISCOVER_INTERVAL = 1000L;
        /* The maximum number of discovery requests. */
        private const int MAX_DISCOVER_NUM = 3;

        /// <summary>
        /// Passed to Service.GetByURI as its timeout when a newly seen service is fetched.
        /// </summary>
        private const int SERVICE_CHECK_TImeOUT = 2000;    /**<  The timer timeout for scanning services - 2 secs */

        private const string KEY_TYPE_STATE = "type";
        private const string KEY_TTL = "ttl";
        private const string KEY_SID = "sid";
        private const string KEY_DATA = "data";
        /// <summary>
        /// The listener reads data, then v2 inside it, then uri inside that; a reply lacking any of
        /// the three is not fetched.
        /// </summary>
        private const string KEY_VERSION_1 = "v1";
        private const string KEY_VERSION_2 = "v2";
        private const string KEY_URI = "uri";

        /// <summary>
        /// A reply whose type is discover is skipped, so discovery requests heard on the group are
        /// not taken as services.
        /// </summary>
        private const string TYPE_DISCOVER = "discover";
        private const string STATE_UP = "up";
        private const string STATE_DOWN = "down";
        private const string STATE_ALIVE = "alive";

        private DiscoverTask discoverTask;
        /// <summary>
        /// The one socket shared by both tasks: DiscoverTask sends on it and ListenerTask receives
        /// on it.
        /// </summary>
        public UdpClient udpClient;
        private ListenerTask listenerTask;

        public class ListenerTask
        {
            /// <summary>
            /// Loop flag for the listen task; Stop clears it so the loop ends after its current
            /// pass.
            /// </summary>
            public bool Receive { get; set; }
            private volatile UdpClient udpclient;
            private volatile MSFDSearchProvider searchProvider;
            private CancellationTokenSource cancellation;
            /// <summary>
            /// Returns an empty map for null input or on an InvalidCastException. A JSON text of
            /// null yields null, and other parse errors reach the caller, which catches them and
            /// skips the packet.
            /// </summary>
            public static Dictionary<string, object> ParseList(String data)
            {
                Dictionary<string, object> responseMap = new Dictionary<string, object>();
                if (data == null)
                {
                    return responseMap;
                }
                try
                {
                    responseMap = JsonConvert.DeserializeObject<Dictionary<string, object>>(data);
                }
                catch (InvalidCastException e)
                {
                    Tizen.Log.Fatal(LogTag, e.ToString());
                }

                return responseMap;
            }

            /// <summary>
            /// This maps sid to an expiry time in Unix milliseconds. It is used from the listener
            /// loop, the reap timer and the result callback below, always under a lock on the map.
            /// </summary>
            private volatile Dictionary<string, long> aliveMap = new Dictionary<string, long>();
            private volatile Task listenerTask = null;
            private System.Threading.Timer reapTimer;

            /// <summary>
            /// A sid is present from its first up or alive reply until it expires, goes down or its
            /// fetch fails.
            /// </summary>
            private bool IsAlive(string id)
            {
                lock (aliveMap)
                {
                    return aliveMap.ContainsKey(id);
                }
            }

            public ListenerTask(UdpClient client, MSFDSearchProvider provider)
            {
                this.searchProvider = provider;
                this.udpclient = client;
                this.Receive = false;
            }
            /// <summary>
            /// Removes every sid whose expiry is earlier than now and, for those that map to a
            /// known service, removes the service and notifies listeners. Example: a sid stored
            /// with expiry 1,005,000 stays while now is 1,005,000 and is reaped once now is
            /// 1,005,001.
            /// </summary>
            private void ReapServices()
            {
                System.Console.WriteLine("MSFDSearchProvider ReapServices ");
                // Reaping runs once per received packet and also on a periodic timer, so a quiet
                // network still expires services.
                long now = GetTime();
                // Listeners are told after the lock is released, so they never run under it.
                List<Service> expired = new List<Service>();
                lock (aliveMap)
                {
                    // Keys are copied first because removing from a Dictionary while enumerating
                    // its key collection throws.
                    string[] keys = new string[aliveMap.Keys.Count];
                    aliveMap.Keys.CopyTo(keys, 0);

                    for (int i = 0; i < keys.Length; i++)
                    {
                        string id = keys[i];
                        long expireTime = aliveMap[id];
                        Tizen.Log.Fatal(LogTag, "ReapServices check service " + id + " expires: " + expireTime);
                        if (expireTime < now)
                        {
                            Tizen.Log.Fatal(LogTag, " expires service " + id + " expires: " + expireTime + " now:  " + now);
                            Service service = searchProvider.GetServiceById(id);
                            aliveMap.Remove(id);
                            if (service != null)
                            {
                                expired.Add(service);
                            }
                        }
                    }
                }
                foreach (Service service in expired)
                {
                    searchProvider.RemoveServiceAndNotify(service);
                }
            }
            /// <summary>
            /// Sets the sid's expiry to now plus ttl, adding them as milliseconds. Dictionary.Add
            /// throws on a duplicate key, so an existing entry is removed first; e.g. now 1,000,000
            /// and ttl 5000 store 1,005,000, replacing any older expiry.
            /// </summary>
            private void UpdateAlive(string id, long ttl)
            {
                long now = GetTime();
                long timeout = now + ttl;
                lock (aliveMap)
                {
                    if (aliveMap.ContainsKey(id))
                    {
                        aliveMap.Remove(id);
                        Tizen.Log.Fatal(LogTag, " updated service " + id + " to " + timeout);
                    }
                    aliveMap.Add(id, timeout);
                }
            }
            /// <summary>
            /// Milliseconds since the Unix epoch in UTC, rounded to nearest by adding 0.5 before
            /// the cast truncates: 1234.6 becomes 1235, while 1234.4 stays 1234.
            /// </summary>
            public static long GetTime()
            {
                DateTime origintime = new DateTime(1970, 1, 1);
                var utc = (DateTime.Now.ToUniversalTime() - origintime).TotalMilliseconds + 0.5;
                return (long)utc;
            }
            /// <summary>
            /// Does nothing unless Listen has run. Cancels the token, clears Receive and drops the
            /// reap timer; the wait returns because the token was just cancelled, and the token
            /// source is then disposed. The socket itself is closed by the provider's Stop.
            /// </summary>
            public void Stop()
            {
                if (listenerTask != null && cancellation != null)
                {
                    // signal cancel
                    cancellation.Cancel();
                    Receive = false;
                    reapTimer?.Dispose();
                    reapTimer = null;
                    cancellation.Token.WaitHandle.WaitOne();
                    cancellation.Dispose();
                    cancellation = null;
                }
            }

            public void Listen()
            {
                // Clearing the map first means a restarted listener carries no expiries over from
                // an earlier search.
                this.aliveMap.Clear();
                this.Receive = true;
                cancellation = new CancellationTokenSource();
                // Reaping also runs every SOCKET_TImeOUT milliseconds on a timer thread; its
                // exceptions are logged so a failed pass does not escape into the timer.
                reapTimer = new System.Threading.Timer(_ =>
                {
                    try
                    {
                        this.ReapServices();
                    }
                    catch (Exception e)
                    {
                        Tizen.Log.Fatal(LogTag, " reap exception: " + e.ToString());
                    }
                }, null, SOCKET_TImeOUT, SOCKET_TImeOUT);

                // Each pass reaps, then waits for one datagram and handles it. A SocketException
                // ends the loop; any other exception is logged and the loop goes on.
                this.listenerTask = Task.Run(async () => {
                    while (Receive)
                    {
                        try
                        {
                            this.ReapServices();

                            UdpReceiveResult receivedResults = await udpclient.ReceiveAsync();

                            if (receivedResults.Buffer.Length == 0)
                            {
                                continue;
                            }

                            Dictionary<string, object> responseMap;
                            try
                            {
                                // Bytes are read as ASCII, so any non-ASCII byte becomes a
                                // question mark before parsing.
                                string response = Encoding.ASCII.GetString(receivedResults.Buffer);
                                responseMap = ParseList(response);
                            }
                            catch (Exception e)
                            {
                                Tizen.Log.Fatal(LogTag, " parse response exception: " + e.ToString());
                                continue;
                            }

                            object state = null;
                            // Skips a null or empty map and any discover request. state keeps the
                            // type value, which the checks below compare with up, alive and down;
                            // a reply with no type leaves state null and matches none of them.
                            if (!(responseMap != null && responseMap.Count() != 0) || (responseMap.TryGetValue(KEY_TYPE_STATE, out state) && TYPE_DISCOVER.Equals(state)))
                            {
                                continue;
                            }
                            Tizen.Log.Fatal(LogTag, " responseMap : " + responseMap.ToString());
                            object id = null;
                            // Replies without a sid are ignored.
                            if (responseMap.TryGetValue(KEY_SID, out id))
                            {
                                Service service = searchProvider.GetServiceById((string)id);
                                if (STATE_ALIVE.Equals(state) || STATE_UP.Equals(state))
                                {
                                    // A missing ttl leaves 0, so the sid expires on the first reap
                                    // after the clock moves on. The cast expects a whole JSON
                                    // number, which Json.NET stores as a long in an object map.
                                    long ttl = 0L;
                                    if (responseMap.ContainsKey(KEY_TTL))
                                    {
                                        ttl = (long)responseMap[KEY_TTL];
                                    }

                                    // Only a sid with no known service and no map entry starts a
                                    // fetch. The sid is recorded before the fetch, so further up
                                    // or alive replies arriving meanwhile take the else branch and
                                    // only refresh the expiry instead of starting a second fetch.
                                    if (service == null && !this.IsAlive((string)id))
                                    {
                                        this.UpdateAlive((string)id, ttl);

                                        if (responseMap.ContainsKey(KEY_DATA))
                                        {
                                            Dictionary<string, object> dataMap;
                                            try
                                            {
                                                dataMap = ParseList(responseMap[KEY_DATA].ToString());
                                            }
                                            catch (Exception e)
                                            {
                                                Tizen.Log.Fatal(LogTag, " parse response exception: " + e.ToString());
                                                continue;
                                            }
                                            if (dataMap.ContainsKey(KEY_VERSION_2))
                                            {

                                                Dictionary<string, object> endpointMap;
                                                try
                                                {
                                                    endpointMap = ParseList(dataMap[KEY_VERSION_2].ToString());
                                                }
                                                catch (Exception e)
                                                {
                                                    Tizen.Log.Fatal(LogTag, " parse response exception: " + e.ToString());
                                                    continue;
                                                }

                                                if (endpointMap.ContainsKey(KEY_URI))
                                                {
                                                    string url = (string)endpointMap[KEY_URI];
                                                    // A relative or malformed uri throws here; the
                                                    // loop's general handler logs it and the sid stays
                                                    // in the map until it expires.
                                                    System.Uri uri = new System.Uri(url);

                                                    // On success the expiry is stored under the fetched
                                                    // service's Id and the service is added; on error
                                                    // the sid's entry is removed, so a later up or alive
                                                    // reply can start a new fetch.
                                                    OnResultHandler<Service> handler = new OnResultHandler<Service>((Service result, Error er) =>
                                                    {
                                                        if (result != null)
                                                        {
                                                            this.UpdateAlive(result.Id, ttl);
                                                            searchProvider.AddService(result);
                                                        }

                                                        if (er != null)
                                                        {
                                                            lock (aliveMap) { aliveMap.Remove((string)id); }
                                                        }
                                                    });
                                                    Service.GetByURI(uri, SERVICE_CHECK_TImeOUT, handler);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A known service or a sid already pending only has its
                                        // expiry pushed forward by ttl.
                                        this.UpdateAlive((string)id, ttl);
                                    }
                                }
                                else if (service != null && STATE_DOWN.Equals(state))
                                {
                                    // A down reply drops the entry and the service at once instead
                                    // of waiting for the reap; a down reply for an unknown sid is
                                    // ignored.
                                    lock (aliveMap) { aliveMap.Remove((string)id); }
                                    searchProvider.RemoveServiceAndNotify(service);
                                }
                            }
                            state = null;
                        }
                        catch (SocketException se)
                        {
                            // Timeouts and other socket errors both end the loop; only the log
                            // text differs.
                            if (se.SocketErrorCode == SocketError.TimedOut)
                            {
                                Tizen.Log.Fatal(LogTag, " listen socket timeout exception: " + se.ToString());
                                break;
                            }
                            else
                            {
                                Tizen.Log.Fatal(LogTag, " listen socket exception: " + se.ToString());
                                break;
                            }
                        }
                        catch (Exception e)
                        {
                            Tizen.Log.Fatal(LogTag, " listen exception: " + e.Message + " " + e.StackTrace);
                        }
                    }
                }, cancellation.Token);
            }
        }

        // Discovery Probe Task
        public class DiscoverTask
        {
            /// <summary>
            /// Starts as a one-shot of DISCOVER_Start_DELAY, after which StartTask turns it into a
            /// repeating DISCOVER_INTERVAL timer that drives ExecuteTask.
            /// </summary>
            private readonly System.Timers.Timer taskTimer;
            private int numDiscover = 0;
            private UdpClient udpClient = null;
            private string discovermessage = null;
            private IPEndPoint ep = null;

            public DiscoverTask(UdpClient client)
            {
                taskTimer = new System.Timers.Timer
                {
                    AutoReset = false,
                    Interval = DISCOVER_Start_DELAY
                };
                taskTimer.Elapsed += StartTask;

                udpClient = client;
                ep = new IPEndPoint(IPAddress.Parse(MULTICAST_GROUP), MULTICAST_PORT);
                // The discover request is built once and reused for every send: an indented JSON
                // object whose type is discover.
                discovermessage = CreateDiscovermessage();
            }

            private String CreateDiscovermessage()
            {
                Dictionary<string, object> msgMap = new Dictionary<string, object>();
                msgMap.Add(MSFDSearchProvider.KEY_TYPE_STATE, MSFDSearchProvider.TYPE_DISCOVER);
                return JsonConvert.SerializeObject(msgMap, Formatting.Indented);
            }

            public void Start()
            {
                taskTimer.Start();
            }

            public void Stop()
            {
                taskTimer.Stop();
            }

            /// <summary>
            /// Runs after the first delay. The timer is stopped while its interval and AutoReset
            /// change, then restarted with ExecuteTask attached.
            /// </summary>
            private void StartTask(object sender, System.Timers.ElapsedEventArgs e)
            {
                taskTimer.Stop();
                taskTimer.Interval = MSFDSearchProvider.DISCOVER_INTERVAL;
                taskTimer.AutoReset = true;
                taskTimer.Elapsed += ExecuteTask;
                taskTimer.Start();
            }

            public void ExecuteTask(object sender, System.Timers.ElapsedEventArgs e)
            {
                try
                {
                    // numDiscover counts every call: calls that see 0, 1 or 2 send a request, and
                    // a call that sees MAX_DISCOVER_NUM or more stops the timer.
                    if (this.numDiscover++ < MSFDSearchProvider.MAX_DISCOVER_NUM)
                    {
                        byte[] sendbuf = Encoding.ASCII.GetBytes(discovermessage);

                        Tizen.Log.Fatal(LogTag, " send discovery packets send");
                        // A send error is logged and does not stop the timer.
                        udpClient.Send(sendbuf, sendbuf.Length, ep);
                    }
                    else
                    {
                        taskTimer.Stop();
                    }
                }
                catch (Exception ex)
                {
                    Tizen.Log.Fatal(LogTag, "discovery packets send exception: " + ex.ToString());
                }
            }
        }

        public static SearchProvider Create()
        {
            return new MSFDSearchProvider();
        }

        /// <summary>
        /// The privilege check runs before construction; a denied check surfaces as an Exception
        /// with the message Access Denied.
        /// </summary>
        public static SearchProvider Create(Search.ISearchListener searchListener)
        {
            try
            {
                privTest.PrivilegeChecker();
                return new MSFDSearchProvider(searchListener);
            }
            catch (MethodAccessException me)
            {
                throw new Exception("Access Denied", me);
            }
        }

        private MSFDSearchProvider() : base()
        {
        }

        private MSFDSearchProvider(Search.ISearchListener searchListener) : base(searchListener)
        {
        }

        /// <summary>
        /// Restarting tears down the old socket and tasks first and forgets known services, so a
        /// new search starts empty.
        /// </summary>
        public override void Start()
        {
            if (Searching)
            {
                this.Stop();
            }
            this.ClearServices();
            try
            {
                this.udpClient = new UdpClient(MULTICAST_PORT);
                // With this timeout set, synchronous receives on the socket give up after 500 ms.
                this.udpClient.Client.ReceiveTimeout = SOCKET_TImeOUT;

                IPAddress groupAddress = IPAddress.Parse(MULTICAST_GROUP);
                this.udpClient.JoinMulticastGroup(groupAddress);

                this.discoverTask = new DiscoverTask(this.udpClient);
                this.discoverTask.Start();
                // Searching becomes true only once the socket is open and discovery has started;
                // an earlier failure leaves it false, which the block below uses to close the
                // socket.
                Searching = true;
                this.listenerTask = new ListenerTask(this.udpClient, this);
                this.listenerTask.Listen();
            }
            catch (Exception e)
            {
                Tizen.Log.Fatal(LogTag, e.ToString());
            }
            if (!Searching)
            {
                if (this.udpClient != null)
                {
                    try
                    {
                        this.udpClient.Close();
                    }
                    catch (Exception e)
                    {
                        Tizen.Log.Fatal(LogTag, e.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when no search is running. Discovery and listening are stopped before the
        /// socket they share is closed.
        /// </summary>
        public override bool Stop()
        {
            if (!Searching)
            {
                return false;
            }
            Searching = false;

            if (this.discoverTask != null)
            {
                this.discoverTask.Stop();
            }

            if (this.listenerTask != null)
            {
                this.listenerTask.Stop();
            }

            if (this.udpClient != null)
            {
                // Close runs on a worker thread and is waited for. The client is captured first,
                // so a later Start cannot change which client is closed.
                UdpClient closingClient = this.udpClient;
                Task udpcloseTask = Task.Run(() =>
                {
                    try
                    {
                        Tizen.Log.Info(LogTag, "udpClient Close");
                        closingClient.Close();
                    }
                    catch (Exception e)
                    {
                        Tizen.Log.Fatal(LogTag, "discovery packets send exception: " + e.ToString());
                    }
                });
                // Waiting here means the socket is closed by the time Stop returns.
                udpcloseTask.Wait();
            }

            return true;
        }
    }
}
