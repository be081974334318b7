/*
 * Maintains one shared, all-static websocket connection through the native WebSockets interop and
 * routes JSON messages between it and registered handlers. init arms a 500 ms timer whose ticks
 * call RetryConnect until the native side reports success through OnInitCallback. OnInitCallback
 * then stops the timer, starts a wake-up loop and fires the "SetSealInitCallback" handler.
 * OnCloseCallback re-arms the timer after a drop, and Destroy tears everything down. SendSync
 * stamps an id into a request, sends it from a worker task and blocks the caller until
 * OnMessageCallback hands back the reply with that id, using one slot for the GUI thread and one
 * for all other threads. SendAsync replies and unsolicited messages are dispatched by id to
 * RegistedCallback or the one-shot AsyncCallback map, mostly on the scheduler given to
 * SetScheduler.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using LitJson;
using WebSockets = global::Interop.WebSockets;

namespace Tizen.TV.Service.Seal
{
    public class WebsocketConnection
    {
        /// <summary>
        /// Long-lived handlers keyed by name; incoming messages are looked up here by their "id"
        /// field, so a handler name must equal the id the peer sends, and OnInitCallback looks up
        /// "SetSealInitCallback".
        /// </summary>
        private static readonly ConcurrentDictionary<string, ReceiveDelegate> RegistedCallback = new ConcurrentDictionary<string, ReceiveDelegate>();
        /// <summary>
        /// One-shot handlers keyed by the id SendAsync generates; sendDataToMainThread removes an
        /// entry after calling it.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ReceiveDelegate> AsyncCallback = new ConcurrentDictionary<string, ReceiveDelegate>();
        private static readonly object wsMutex = new object();
        /// <summary>
        /// Monitor for the GUI-thread SendSync slot: the caller waits on it and OnMessageCallback
        /// pulses it after storing the reply in JObjectSyncModeRsp.
        /// </summary>
        private static readonly object SyncMutex = new object();
        /// <summary>
        /// True while a GUI-thread SendSync request is in flight; together with SyncModeID
        /// (generated id plus "Thread:" and the caller's thread number) it lets OnMessageCallback
        /// recognise the reply.
        /// </summary>
        private static bool bSyncMode = false;
        private static string SyncModeID = "";
        /// <summary>
        /// Reply slot for GUI-thread SendSync; OnMessageCallback swaps in the whole parsed message,
        /// SendSync reads its "rsp" member and clears it. It is created in init, so SendSync before
        /// init ends in its catch and returns "error".
        /// </summary>
        private static JsonData JObjectSyncModeRsp;
        /// <summary>
        /// Counterpart of the three GUI-thread fields for calls made on any thread other than
        /// GuiThread; all such threads share this single slot.
        /// </summary>
        private static readonly object SyncMutexA = new object();
        private static bool bSyncModeA = false;
        private static string SyncModeIDA = "";
        private static JsonData JObjectSyncModeRspA;
        /// <summary>
        /// Set by the first successful OnInitCallback and cleared only by Destroy; init does
        /// nothing while it is true.
        /// </summary>
        private static bool bConnected = false;
        /// <summary>
        /// Counts OnCloseCallback calls since the last OnInitCallback or Destroy; a value of 1 or
        /// more makes RetryConnect reconnect even while bConnected still reads true.
        /// </summary>
        private static int iRestartTime = 0;
        /// <summary>
        /// False until the first RetryConnect attempt, which skips CloseClient; every later attempt
        /// closes the previous client before StartConnect.
        /// </summary>
        private static bool bFirstTimeConnect = false;
        /// <summary>
        /// Handshake flags between a SendSync caller and its worker task: the caller sets the flag
        /// just before taking the lock, the task polls for it every 2 ms, clears it and only then
        /// sends.
        /// </summary>
        private static bool bSyncStart = false;
        private static bool bSyncStartA = false;
        /// <summary>
        /// Set by SetScheduler; the init handler and most message handlers are queued on scheduler,
        /// and SendSync compares the calling thread with GuiThread to pick a slot.
        /// </summary>
        private static TaskScheduler scheduler = null;
        private static Thread GuiThread = null;
        private static string strAppName = "";
        private static CancellationTokenSource cancelTokenSource = null;
        /// <summary>
        /// AutoResetEvent created by StartReceive; set once per incoming message and once by
        /// Destroy so the loop can observe cancellation.
        /// </summary>
        private static EventWaitHandle waitHandle;
        /// <summary>
        /// Connect-retry timer; disposed under timerMutex by OnInitCallback and without it by
        /// Destroy.
        /// </summary>
        private static System.Threading.Timer timer = null;
        /// <summary>
        /// Result of the last RetryConnect call. It is cleared before each call, so a tick arriving
        /// while a call is still running is skipped, and once RetryConnect returns false all later
        /// ticks are skipped too.
        /// </summary>
        private static bool bTimerCBResult = true;
        private static Mutex timerMutex = new Mutex();

        /// <summary>
        /// Handler signature for incoming messages; every call site in this class discards the
        /// returned string, and the init handler is called with null.
        /// </summary>
        public delegate string ReceiveDelegate(JsonData InValue);
        /// <summary>
        /// Created once in init and kept in static fields, so the same delegate instances stay
        /// reachable and are reused by every StartConnect the retry timer makes.
        /// </summary>
        private static WebSockets.WebCommandCallback _OnInitCallback;
        private static WebSockets.WebCommandCallback _ONMESSAGECallback;
        private static WebSockets.WebCommandCallback _ONERRORCallback;
        private static WebSockets.WebCommandCallback _OnCloseCallback;

        /// <summary>
        /// Must run before the connection comes up: OnInitCallback and sendDataToMainThread pass
        /// scheduler to ContinueWith, which throws on null, and SendSync reads GuiThread on every
        /// call.
        /// </summary>
        public static void SetScheduler(TaskScheduler Scheduler, Thread UIThread)
        {
            scheduler = Scheduler;
            GuiThread = UIThread;
        }

        /// <summary>
        /// Registers a named handler. An empty name is rejected, and because TryAdd never
        /// overwrites, registering an existing name again leaves the first handler in place.
        /// </summary>
        public static void SetCallback(string CallbackName, ReceiveDelegate CbFunc)
        {
            try
            {
                if (CallbackName == "")
                {
                    SealLogger.E("SetCallback - Input ModuleName to get Response!!!");
                    return;
                }

                SealLogger.E("SetCallback - Registe Callback + " + CallbackName);
                SealLogger.D("SetScheduler  RegistedCallback.Count = " + RegistedCallback.Count);
                RegistedCallback.TryAdd(CallbackName, CbFunc);
            }
            catch (Exception e)
            {
                SealLogger.E("SetCallback - Registe Callback error = " + e);
                RegistedCallback.TryAdd(CallbackName, CbFunc);
            }
        }

        /// <summary>
        /// Records AppName for the StartConnect calls made by RetryConnect and loads the native
        /// websocket library; it belongs before init.
        /// </summary>
        public static void LoadWebsocketSO(string AppName)
        {
            SealLogger.E("WebsocketConnection - LoadWebsocketSO sealayer version is : 20181123.2");
            SealLogger.E("WebsocketConnection - LoadWebsocketSO AppName = " + AppName);
            strAppName = AppName;
            WebSockets.LoadWebsocketSO();
            SealLogger.E("WebsocketConnection - LoadWebsocketSO OUT");
        }

        /// <summary>
        /// Once connected this only logs. Otherwise it creates both sync reply objects and the four
        /// native callback delegates, then starts the retry timer.
        /// </summary>
        public static void init()
        {
            if (!bConnected)
            {
                SealLogger.D("WebsocketConnection - init Start");
                JObjectSyncModeRsp = new JsonData();
                JObjectSyncModeRspA = new JsonData();
                _OnInitCallback = new WebSockets.WebCommandCallback(OnInitCallback);
                _ONMESSAGECallback = new WebSockets.WebCommandCallback(OnMessageCallback);
                _ONERRORCallback = new WebSockets.WebCommandCallback(OnErrorCallback);
                _OnCloseCallback = new WebSockets.WebCommandCallback(OnCloseCallback);

                SealLogger.E("WebsocketConnection - init Start Timer");
                // Due time 0 runs the first attempt at once on a thread-pool thread; ticks then
                // recur every 500 ms until OnInitCallback or Destroy disposes the timer.
                timer = new System.Threading.Timer(RetryConnect2, null, 0, 500);
            }
            else
            {
                SealLogger.E("WebsocketConnection - Already Connected");
            }
        }

        public static void RetryConnect2(Object state)
        {
            SealLogger.E("RetryConnect2 - IN");
            if (bTimerCBResult)
            {
                bTimerCBResult = false;
                bTimerCBResult = RetryConnect(state, null);
            }
            else
            {
                SealLogger.E("RetryConnect2 - bTimerCBResult == false");
            }
        }

        /// <summary>
        /// Returns true while another attempt is needed and false once connected with no close
        /// pending. Example: bConnected false and native status false starts a connect; bConnected
        /// true with iRestartTime 1 after one close also reconnects; bConnected true with
        /// iRestartTime 0 returns false. An exception is logged and counts as needing a retry.
        /// </summary>
        public static bool RetryConnect(object obj, EventArgs e)
        {
            try
            {
                SealLogger.E("RetryConnect - IN");
                bool bWebsocketConnected = WebSockets.GetWebsocketConnectStatus();
                SealLogger.D("RetryConnect - bWebsocketConnected = " + bWebsocketConnected);
                SealLogger.D("RetryConnect - bConnected = " + bConnected);
                // iRestartTime >= 1 means the socket closed after connecting. That forces a
                // reconnect even if the status flags still read connected.
                if (!(bConnected || bWebsocketConnected) || iRestartTime >= 1)
                {
                    
                    if (bFirstTimeConnect == false)//for some device make websocketwrapper crash issue
                    {
                        SealLogger.E("RetryConnect - don't call WebSockets.CloseClient in the first time connect to avoid WebsocketWrapper crash issue!!");
                        bFirstTimeConnect = true;
                    }
                    else
                    {
                        SealLogger.E("RetryConnect - CloseClient");
                        WebSockets.CloseClient();
                    }

                    SealLogger.E("RetryConnect - seal websocket connect fail,try to connect again!!!");
                    // Connecting is asynchronous: success arrives later through OnInitCallback,
                    // which stops this timer, not through the return value here.
                    WebSockets.StartConnect(strAppName, _OnInitCallback, _ONMESSAGECallback, _ONERRORCallback, _OnCloseCallback);
                    SealLogger.E("RetryConnect - StartConnect ...");
                }
                else//already connected,stop the timer
                {
                    SealLogger.E("RetryConnect - already connect success,stop the timer!");

                    // The timer is not disposed here; returning false only makes RetryConnect2
                    // skip the remaining ticks.
                    return false;
                }
            }
            catch (Exception ex)
            {
                SealLogger.E("RetryConnect - Exception = " + ex);
            }
            return true;
        }

        public static bool CheckSealInitStatus()
        {
            SealLogger.E("CheckSealInitStatus = " + bConnected);
            return bConnected;
        }

        /// <summary>
        /// Native success callback. After a reconnect, when bConnected is already true, it only
        /// stops the retry timer. On the first success it marks the connection up, stops the timer,
        /// starts the StartReceive loop and queues the "SetSealInitCallback" handler on scheduler.
        /// </summary>
        public static void OnInitCallback(string strResult)
        {
            try
            {
                // Reset first, so a reconnect forced by a close stops being forced once the native
                // side reports success again.
                iRestartTime = 0;
                SealLogger.E("OnInitCallback - IN bConnected = " + bConnected);
                if (bConnected)
                {
                    SealLogger.E("OnInitCallback - already Connected,don't send event again!");

                    // Guards the check, stop, dispose and null-out of timer against other holders
                    // of timerMutex.
                    timerMutex.WaitOne();
                    if (timer != null)
                    {
                        SealLogger.E("WebsocketConnection - Stop timer");
                        timer.Change(Timeout.Infinite, Timeout.Infinite);
                        SealLogger.D("WebsocketConnection - Dispose timer");
                        timer.Dispose();
                        timer = null;
                    }
                    timerMutex.ReleaseMutex();

                    return;
                }
                bConnected = true;

                timerMutex.WaitOne();
                if (timer != null)
                {
                    SealLogger.E("WebsocketConnection - Stop timer");
                    timer.Change(Timeout.Infinite, Timeout.Infinite);
                    SealLogger.D("WebsocketConnection - Dispose timer");
                    timer.Dispose();
                    timer = null;
                }
                timerMutex.ReleaseMutex();

                cancelTokenSource = new CancellationTokenSource();
                // StartReceive only waits on waitHandle until cancelTokenSource is cancelled; the
                // token given to StartNew only prevents a start that has not yet happened.
                Task.Factory.StartNew(new Func<Task>(StartReceive), cancelTokenSource.Token);

                //launch simple task to sendout event
                Task.Factory.StartNew(() =>
                {
                    SealLogger.D("seal init success");
                }).ContinueWith((task) =>
                {
                    SealLogger.E("send seal init callback");
                    // This runs as a continuation on scheduler, so the init handler is called on
                    // that scheduler's thread rather than the native callback thread; with no
                    // handler registered, nothing is signalled.
                    if (RegistedCallback.ContainsKey("SetSealInitCallback"))
                    {
                        SealLogger.E("send seal init callback");
                        RegistedCallback["SetSealInitCallback"](null);
                    }
                }, scheduler);
            }
            catch (Exception e)
            {
                SealLogger.E("OnInitCallback - Exception = " + e);
            }
        }

        public static void OnErrorCallback(string strResult)
        {
            SealLogger.D("OnErrorCallback - IN ");
        }

        /// <summary>
        /// Native close callback. Only the first close after a successful init re-arms the retry
        /// timer. Example: connected with iRestartTime 0, a close makes it 1 and starts a timer; a
        /// second close before OnInitCallback makes it 2 and is skipped; OnInitCallback or Destroy
        /// resets it to 0.
        /// </summary>
        public static void OnCloseCallback(string strResult)
        {
            iRestartTime += 1;
            SealLogger.D("OnCloseCallback - IN iRestartTime = " + iRestartTime);
            if (!bConnected || iRestartTime != 1)
            {
                SealLogger.D("OnCloseCallback already destroy,skip!");
                return;
            }
            Task.Factory.StartNew(() =>
            {
                SealLogger.D("reconnect websocket !!");
                // The new timer reuses RetryConnect2, where iRestartTime of 1 or more forces
                // CloseClient and a fresh StartConnect.
                timer = new System.Threading.Timer(RetryConnect2, null, 0, 500);
            });

        }

        /// <summary>
        /// Tears down the connection and returns the CloseClient result, or false when not
        /// connected or when an exception is logged. Afterwards bConnected is false, so init can
        /// connect again.
        /// </summary>
        public static Boolean Destroy()
        {
            iRestartTime = 0;
            bool ret = false;
            try
            {
                SealLogger.E("WebsocketConnection - Destroy IN ");
                if(timerMutex != null)
                {
                    // A fresh Mutex replaces the old one, so a later init and OnInitCallback use a
                    // new instance.
                    timerMutex.Dispose();
                    timerMutex = new Mutex();
                }
                
                if (bConnected)
                {
                    SealLogger.D("WebsocketConnection - Destroy receive task!!!");
                    bConnected = false;
                    // Cancelled before waitHandle is set, so the woken StartReceive loop sees the
                    // cancellation on its next check and ends.
                    cancelTokenSource.Cancel();
                    if (waitHandle!=null)
                        waitHandle.Set();
                    ret = WebSockets.CloseClient();
                }

                if (timer != null)
                {
                    SealLogger.D("WebsocketConnection - dispose timer");
                    timer.Change(Timeout.Infinite, Timeout.Infinite);
                    timer.Dispose();
                    timer = null;
                }

                SealLogger.D("WebsocketConnection - Destroy End \n");
            }
            catch (Exception e)
            {
                SealLogger.E("OnInitCallback - Exception = " + e);
            }
            return ret;
        }

        /// <summary>
        /// Builds a random hex id. Each step appends the hex of a random index below chars.Length,
        /// which may take several digits, so the loop stops at 8 or more characters. Example: a
        /// 20-character message gives indices 0 to 19, written "0" to "13", and ids of 8 or 9
        /// characters; nothing checks that an id is unused.
        /// </summary>
        static string GetUniqueId(string chars, int length =8)
        {
            Random rnd = new Random();
            StringBuilder builder = new StringBuilder();
            while (builder.Length < 8)
            {
                builder.Append(rnd.Next(chars.Length).ToString("X"));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Blocking request and reply. The result is "" when rsp is missing or the wait timed out,
        /// a number formatted with en-US "G", "True" or "False" for booleans, the text of rsp
        /// otherwise, and "error" on an exception. The GUI thread waits at most 8 seconds; other
        /// threads wait with no timeout.
        /// </summary>
        public static string SendSync(string SendMessage)
        {
            try
            {
                string Result = "";
                SealLogger.E("WebsocketConnection - SendSync SendMessage = " + SendMessage);
                int iCurThreadID = System.Threading.Thread.CurrentThread.ManagedThreadId;
                // The worker waits for the caller's start flag, so the slot is armed and the
                // message sent only once the caller is heading for the lock. A reply that arrives
                // before Monitor.Wait is then caught either by the ContainsKey check or by
                // OnMessageCallback blocking on the lock until Wait releases it.
                Task.Run(() =>
                {
                    SealLogger.D("WebsocketConnection - SendSync Start");
                    if (iCurThreadID == GuiThread.ManagedThreadId)
                    {
                        while (true)
                        {
                            System.Threading.Thread.Sleep(2);
                            SealLogger.E("WebsocketConnection - bSyncStart = " + bSyncStart);
                            if (bSyncStart == true)
                            {
                                SealLogger.E("WebsocketConnection - start to send message!");
                                bSyncStart = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        while (true)
                        {
                            System.Threading.Thread.Sleep(2);
                            SealLogger.E("WebsocketConnection - bSyncStartA = " + bSyncStartA);
                            if (bSyncStartA == true)
                            {
                                SealLogger.E("WebsocketConnection - start to send message!");
                                bSyncStartA = false;
                                break;
                            }
                        }
                    }


                    String strUniqId = GetUniqueId(SendMessage);
                    // Inserts the id as the first member and assumes SendMessage starts with '{'.
                    // Example: {"m":1} with id A1B2C3D4 on thread 1 becomes
                    // {"id":"A1B2C3D4Thread:1","m":1}.
                    String FinalSendMessage = SendMessage.Insert(1, "\"id\":\"" + strUniqId + "Thread:" + iCurThreadID + "\",");
                    SealLogger.E("WebsocketConnection - SendSync FinalSendMessage = " + FinalSendMessage);
                    if (iCurThreadID == GuiThread.ManagedThreadId)
                    {
                        SealLogger.E("WebsocketConnection - it's main thread sync call!");
                        // Flag and id are set before Send, so OnMessageCallback can match a reply
                        // however quickly it comes back.
                        bSyncMode = true;
                        SyncModeID = strUniqId + "Thread:" + iCurThreadID;
                    }
                    else
                    {
                        SealLogger.E("WebsocketConnection - it's another thread sync call!");
                        bSyncModeA = true;
                        SyncModeIDA = strUniqId + "Thread:" + iCurThreadID;
                    }

                    Send(FinalSendMessage);

                });

                SealLogger.D("WebsocketConnection - SendSync 111");
                // Picks the slot by the caller's thread; a null GuiThread throws here and the call
                // returns "error".
                if (iCurThreadID == GuiThread.ManagedThreadId)
                {
                    SealLogger.D("WebsocketConnection - Main thread SendSync 11111");
                    // Releases the worker task; from here the reply can arrive at any moment.
                    bSyncStart = true;//call Task after this
                    lock (SyncMutex)
                    {
                        SealLogger.E("WebsocketConnection -  Main thread SendSync 222");
                        // A reply stored before the caller got the lock is already in the slot,
                        // and its pulse was sent with nobody waiting, so waiting would only hit
                        // the timeout.
                        if (JObjectSyncModeRsp.ContainsKey("rsp"))
                        {
                            SealLogger.E("WebsocketConnection -  Main thread SendSync already get response,just return!!");
                        }
                        else
                        {
                            // Wait releases SyncMutex, letting OnMessageCallback take it, store
                            // the reply and pulse. On an 8 second timeout the slot is disarmed, so
                            // a late reply goes to sendDataToMainThread instead, and the empty
                            // slot yields "".
                            if (!Monitor.Wait(SyncMutex, 8000))
                            {
                                bSyncMode = false;
                                SyncModeID = "";
                            }
                            SealLogger.E("WebsocketConnection -  Main thread SendSync 333");
                        }
                        
                        // A null from GetValue maps to JsonType.None and an empty result.
                        JsonType Type = JObjectSyncModeRsp.GetValue("rsp")?.GetJsonType() ?? JsonType.None;

                        SealLogger.E("WebsocketConnection -  Main thread SendSync JsonType = " + Type);
                        if (Type == JsonType.None)
                        {
                            Result = "";
                        }
                        else if (Type == JsonType.Int)
                        {
                            int iRsp = (int)JObjectSyncModeRsp.GetValue("rsp");
                            SealLogger.D("WebsocketConnection -  Main thread SendSync int iRsp = " + iRsp);
                            // en-US "G" formatting keeps '.' as the decimal separator whatever the
                            // device culture: 3.5 gives "3.5", never "3,5".
                            Result = iRsp.ToString("G", new System.Globalization.CultureInfo("en-US"));
                        }
                        else if (Type == JsonType.Double)
                        {
                            double iRsp = (double)JObjectSyncModeRsp.GetValue("rsp");
                            SealLogger.D("WebsocketConnection -  Main thread SendSync Double iRsp = " + iRsp);
                            Result = iRsp.ToString("G", new System.Globalization.CultureInfo("en-US"));
                        }
                        else if (Type == JsonType.Long)
                        {
                            long iRsp = (long)JObjectSyncModeRsp.GetValue("rsp");
                            SealLogger.D("WebsocketConnection -  Main thread SendSync Long iRsp = " + iRsp);
                            Result = iRsp.ToString("G", new System.Globalization.CultureInfo("en-US"));
                        }
                        else if (Type == JsonType.Boolean)
                        {
                            bool bRsp = (bool)JObjectSyncModeRsp.GetValue("rsp");
                            SealLogger.D("WebsocketConnection -  Main thread SendSync bool bRsp = " + bRsp);
                            // bool.ToString gives "True" or "False" with a capital first letter.
                            Result = bRsp.ToString();
                        }
                        else
                        {
                            Result = ((object)JObjectSyncModeRsp.GetValue("rsp")).ToString();//if it's string,it'll contain ""
                        }
                        SealLogger.E("WebsocketConnection -  Main thread SendSync Ret = " + Result);
                        // The slot now holds the reply message object itself; clearing it makes
                        // the next call's ContainsKey check start false.
                        JObjectSyncModeRsp.Clear();
                    }
                }
                else
                {
                    SealLogger.D("WebsocketConnection - Other thread SendSync 11111");
                    // Same flow for non-GUI threads, except that the Monitor.Wait below has no
                    // timeout: the caller blocks until a matching reply or a "Not Support Module
                    // Name" reply arrives.
                    bSyncStartA = true;//call Task after this
                    lock (SyncMutexA)
                    {
                        SealLogger.E("WebsocketConnection - Other thread SendSync 222");
                        if (JObjectSyncModeRspA.ContainsKey("rsp"))
                        {
                            SealLogger.E("WebsocketConnection -  Other thread SendSync already get response,just return!!");
                        }
                        else
                        {
                            Monitor.Wait(SyncMutexA);
                            SealLogger.E("WebsocketConnection - Other thread SendSync 333");
                        }
                        

                        JsonType Type = JObjectSyncModeRspA.GetValue("rsp")?.GetJsonType() ?? JsonType.None;

                        SealLogger.E("WebsocketConnection -  Other thread SendSync JsonType = " + Type);
                        if (Type == JsonType.None)
                        {
                            Result = "";
                        }
                        else if (Type == JsonType.Int)
                        {
                            int iRsp = (int)JObjectSyncModeRspA.GetValue("rsp");
                            SealLogger.D("WebsocketConnection -  Other thread SendSync int iRsp = " + iRsp);
                            Result = iRsp.ToString("G", new System.Globalization.CultureInfo("en-US"));
                        }
                        else if (Type == JsonType.Double)
                        {
                            double iRsp = (double)JObjectSyncModeRspA.GetValue("rsp");
                            SealLogger.D("WebsocketConnection -  Other thread SendSync int iRsp = " + iRsp);
                            Result = iRsp.ToString("G", new System.Globalization.CultureInfo("en-US"));
                        }
                        else if (Type == JsonType.Long)
                        {
                            long iRsp = (long)JObjectSyncModeRspA.GetValue("rsp");
                            SealLogger.D("WebsocketConnection -  Other thread SendSync int iRsp = " + iRsp);
                            Result = iRsp.ToString("G", new System.Globalization.CultureInfo("en-US"));
                        }
                        else if (Type == JsonType.Boolean)
                        {
                            bool bRsp = (bool)JObjectSyncModeRspA.GetValue("rsp");
                            SealLogger.D("WebsocketConnection -  Other thread SendSync bool bRsp = " + bRsp);
                            Result = bRsp.ToString();
                        }
                        else
                        {
                            Result = ((object)JObjectSyncModeRspA.GetValue("rsp")).ToString();
                        }
                        SealLogger.E("WebsocketConnection -  Other thread SendSync Ret = " + Result);
                        JObjectSyncModeRspA.Clear();
                    }
                }

                SealLogger.E("WebsocketConnection - SendSync End \n");
                return Result;
            }
            catch (Exception ex)
            {
                SealLogger.E("WebsocketConnection - SendSync error = " + ex);
                // Exceptions in the caller's path, for example SendSync before init or
                // SetScheduler, come back as the string "error"; exceptions inside the worker task
                // are not observed here.
                return "error";
            }


        }

        //async call
        public async static void SendAsync(string SendMessage, ReceiveDelegate CbFunc)
        {
            // Fire-and-forget request. The id, with no thread suffix, is inserted as the first
            // member as in SendSync, and CbFunc, if given, is stored under it.
            // sendDataToMainThread calls it on scheduler when a reply with that id arrives, unless
            // RegistedCallback has the same name. A null CbFunc sends without tracking the reply.
            SealLogger.E("WebsocketConnection - SendAsync Start");
            String UniqId = GetUniqueId(SendMessage);
            String FinalSendMessage = SendMessage.Insert(1, "\"id\":\"" + UniqId + "\",");

            if (CbFunc != null)
            {
                // Indexer assignment replaces any entry that already has the same id.
                AsyncCallback[UniqId] = CbFunc;
            }

            Send(FinalSendMessage);
            SealLogger.D("WebsocketConnection - SendAsync End \n");
        }

        /// <summary>
        /// Passes the text straight to the native SendMessage; no delivery result is reported back.
        /// </summary>
        public static void Send(String SendMessage)
        {
            SealLogger.D("WebsocketConnection - Send Start \n");
            WebSockets.SendMessage(SendMessage);
            SealLogger.D("WebsocketConnection - Send End \n");
        }

        /// <summary>
        /// Loops once per signal on waitHandle and checks the cancellation token. Messages are
        /// handled in OnMessageCallback, so this loop only observes arrivals, and it ends after
        /// Destroy cancels and signals.
        /// </summary>
        static async Task StartReceive()
        {
            SealLogger.D("Start Receive ...");
            // Signals from OnMessageCallback that come before this assignment find waitHandle null
            // and are skipped.
            waitHandle = new System.Threading.AutoResetEvent(false);
            try
            {
                while (!cancelTokenSource.IsCancellationRequested)
                {
                    SealLogger.E("Start while ...");
                    waitHandle.WaitOne();
                    SealLogger.E("receive one message ");
                }
                SealLogger.E("app destroyed,this task will stop!!! cancelTokenSource.IsCancellationRequested = "+ cancelTokenSource.IsCancellationRequested);
            }
            catch (Exception ex)
            {
                SealLogger.E("StartReceive error = \n " + ex);
            }
        }

        /// <summary>
        /// Native message callback: wakes StartReceive, parses the text and routes it. A "Not
        /// Support Module Name" rsp settles whichever sync slot is armed, GUI first; a reply whose
        /// id equals an armed slot's id wakes that SendSync caller; anything else goes to
        /// sendDataToMainThread. Parse failures and exceptions are logged and dropped.
        /// </summary>
        public static void OnMessageCallback(string strResult)
        {
            SealLogger.E("OnMessageCallback - IN strResult = " + strResult);
            try
            {
                if (waitHandle != null)
                    waitHandle.Set();

                JsonData res2 = JsonHelper.ConvertJsonObject(strResult);
                if (res2 == null)
                {
                    SealLogger.E("ConvertJsonObject return null");
                    return;
                }
                SealLogger.E("OnMessageCallback - IN 111 res = " + res2.ToString());
                SealLogger.E("OnMessageCallback - IN 111 bSyncMode = " + bSyncMode);
                SealLogger.E("OnMessageCallback - IN 111 bSyncModeA = " + bSyncModeA);


                // Such an error reply is matched to a waiting SendSync without checking its id;
                // with no slot armed it is dropped and never reaches any handler.
                if ((res2.GetValue("rsp") != null) && res2["rsp"].ToString().Contains("Not Support Module Name"))//for some module like ext/telephony,it's not support sync mode
                {
                    if (bSyncMode == true)
                    {
                        lock (SyncMutex)
                        {
                            // The whole message replaces the slot, and the mode flag is cleared
                            // inside the lock before Pulse, so a second reply with the same id
                            // goes to sendDataToMainThread instead.
                            JObjectSyncModeRsp = res2;
                            SealLogger.D("WebsocketConnection - main thread Monitor.Pulse");
                            bSyncMode = false;
                            Monitor.Pulse(SyncMutex);
                        }
                    }
                    else if (bSyncModeA == true)
                    {
                        lock (SyncMutexA)
                        {
                            JObjectSyncModeRspA = res2;
                            SealLogger.D("WebsocketConnection - another thread Monitor.Pulse");
                            bSyncModeA = false;
                            Monitor.Pulse(SyncMutexA);
                        }
                    }
                    SealLogger.D("WebsocketConnection - call api fail!");
                    return;
                }
                else if (bSyncMode == true && res2.GetValue("id") != null && res2["id"].ToString() == SyncModeID)
                {
                    SealLogger.E("WebsocketConnection - Receive main thread SyncMode");
                    lock (SyncMutex)
                    {
                        JObjectSyncModeRsp = res2;
                        SealLogger.D("WebsocketConnection - main thread Monitor.Pulse");
                        bSyncMode = false;
                        Monitor.Pulse(SyncMutex);
                    }
                    SealLogger.E("WebsocketConnection - Receive SyncMode end");

                }
                else if (bSyncModeA == true && res2.GetValue("id") != null && res2["id"].ToString() == SyncModeIDA)
                {
                    SealLogger.E("WebsocketConnection - Receive another thread SyncMode");
                    lock (SyncMutexA)
                    {
                        JObjectSyncModeRspA = res2;
                        SealLogger.D("WebsocketConnection - another thread Monitor.Pulse");
                        bSyncModeA = false;
                        Monitor.Pulse(SyncMutexA);
                    }
                    SealLogger.E("WebsocketConnection - Receive SyncMode end");
                }
                else
                {
                    SealLogger.D("OnMessageCallback - IN 222");
                    // Covers replies to SendAsync, unsolicited messages and SendSync replies that
                    // arrive after a timeout.
                    sendDataToMainThread(res2);

                }
            }
            catch (Exception ex)
            {
                SealLogger.E("OnMessageCallback - error = " + ex);
            }

        }

        /// <summary>
        /// Dispatches a message by its "id". Messages with req "csfRequestList" or id
        /// "RestResponse" or "SearchHelperResponse" go to a thread-pool task and only to
        /// RegistedCallback. Everything else goes through a continuation on scheduler, which tries
        /// RegistedCallback first and then the one-shot AsyncCallback map.
        /// </summary>
        static private void sendDataToMainThread(JsonData response)
        {
            try
            {
                SealLogger.D("sendDataToMainThread 000");
                // These bypass scheduler, so their handlers run on a thread-pool thread, not on
                // the scheduler's thread.
                if ((response.ContainsKey("req") && (response["req"].ToString() == "csfRequestList")) ||
                    (response.ContainsKey("id") && response["id"].ToString() == "RestResponse") ||
                    (response.ContainsKey("id") && response["id"].ToString() == "SearchHelperResponse"))
                {
                    //launch simple task to read onMessage
                    Task.Factory.StartNew(() =>
                    {
                        SealLogger.E("WebsocketConnection - StartReceive received id = " + response.GetValue("id"));
                        // For a "csfRequestList" request the lookup still uses the message's id
                        // field.
                        if (RegistedCallback.ContainsKey(response.GetValue("id").ToString()))
                        {
                            SealLogger.D("StartReceive - RegistedCallback!");
                            RegistedCallback[response.GetValue("id").ToString()](response);
                        }
                        else
                        {
                            SealLogger.E("sendDataToMainThread - didn't find receive function \n");
                        }
                    });
                }
                else
                {
                    SealLogger.D("sendDataToMainThread 111");

                    //launch simple task to read onMessage
                    Task.Factory.StartNew(() =>
                    {
                        SealLogger.D("Start while unused task");
                        return response;
                    }).ContinueWith((task) =>
                    {
                        // The antecedent task only returns response; this continuation is the step
                        // that moves the message onto scheduler.
                        JsonData res2 = task.Result;
                        SealLogger.D("sendDataToMainThread res2 = " + res2.ToString());
                        SealLogger.E("WebsocketConnection - StartReceive received id = " + res2.GetValue("id"));
                        // A RegistedCallback name wins over an AsyncCallback entry with the same
                        // id, and that entry then stays in the map.
                        if (RegistedCallback.ContainsKey(res2.GetValue("id").ToString()))
                        {
                            SealLogger.D("StartReceive - RegistedCallback!");
                            RegistedCallback[res2.GetValue("id").ToString()](res2);
                        }
                        else if (AsyncCallback.ContainsKey(res2.GetValue("id").ToString()))
                        {
                            SealLogger.D("StartReceive - AsyncCallback!");
                            AsyncCallback[res2.GetValue("id").ToString()](res2);
                            SealLogger.D("StartReceive - AsyncCallback 00");
                            // Removed after the handler returns, so a later message with the same
                            // id no longer finds it.
                            AsyncCallback.TryRemove(res2.GetValue("id").ToString(), out _);
                            SealLogger.D("StartReceive - AsyncCallback end");
                        }
                        else
                        {
                            SealLogger.E("Receive - didn't find receive function \n");
                        }
                    }, scheduler);
                }
            }
            catch (Exception ex)
            {
                SealLogger.E("StartReceive error = " + ex);
            }

        }
    }
}
