/*
 * Bridges app code to a native websocket client: it sends JSON text and routes JSON replies to
 * handlers by their "id" field. LoadWebsocketSO stores the app name and loads the native library.
 * init then starts a background connect that passes static delegates to the native side, and the
 * init callback marks the link connected and runs the "SetSealInitCallback" handler on the stored
 * scheduler. Outgoing messages get a random id spliced in after their first character. SendAsync
 * files its handler under that id, while SendSync blocks its caller on a monitor until a shared
 * response object holds the "rsp" value. All state is static, and SetScheduler must run before
 * SendSync, which reads GuiThread.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Tizen;
using Tizen.Applications;
using Tizen.TV.NUI;
using LitJson;
namespace com.quavilor.tv.safLaunchBridge
{
    public class WebsocketConnection
    {
        /// <summary>
        /// Handlers receive the parsed JSON reply; the dispatch code here ignores the string they
        /// return.
        /// </summary>
        public delegate string ReceiveDelegate(JsonData InValue);
        /// <summary>
        /// Long-lived handlers keyed by name. A reply goes to one when its "id" equals the name,
        /// and these are checked before AsyncCallback.
        /// </summary>
        private static Dictionary<string, ReceiveDelegate> RegistedCallback = new Dictionary<string, ReceiveDelegate>();
        /// <summary>
        /// One-shot handlers keyed by the id that SendAsync generates, removed after their first
        /// matching reply.
        /// </summary>
        private static Dictionary<string, ReceiveDelegate> AsyncCallback = new Dictionary<string, ReceiveDelegate>();
        /// <summary>
        /// Guards bSyncStart and the sync-mode flags and ids shared between SendSync's caller and
        /// its sending task.
        /// </summary>
        private static readonly object wsMutex = new object();
        /// <summary>
        /// Monitor that a GUI-thread SendSync waits on; the reply is read from JObjectSyncModeRsp,
        /// which is cleared after its "rsp" is taken.
        /// </summary>
        private static readonly object SyncMutex = new object();
        private static bool bSyncMode= false;
        private static string SyncModeID = "";
        private static JsonData JObjectSyncModeRsp;

        /// <summary>
        /// The "A" fields mirror the GUI-thread set for sync calls made from any other thread.
        /// </summary>
        private static readonly object SyncMutexA = new object();
        private static readonly object SyncCallMutexA = new object();
        private static bool bSyncModeA = false;
        private static string SyncModeIDA = "";
        private static JsonData JObjectSyncModeRspA;

        /// <summary>
        /// Set by OnInitCallback and cleared by Destroy; init and Destroy branch on it.
        /// </summary>
        private static bool bConnected = false;
        /// <summary>
        /// Handshake flag: SendSync's caller sets it, and the sending task spins until it is true,
        /// then resets it.
        /// </summary>
        private static bool bSyncStart = false;
        private static System.Threading.Tasks.TaskScheduler scheduler = null;
        private static System.Threading.Thread GuiThread = null;
        private static EventWaitHandle waitHandle;
        private static string strAppName ="";

        
        public static void  SetScheduler(System.Threading.Tasks.TaskScheduler Scheduler, System.Threading.Thread UIThread)
        { 
           scheduler=Scheduler;
           GuiThread=UIThread;
        }      
        
        /// <summary>
        /// An empty name is only logged. Registering an existing name replaces its handler.
        /// </summary>
        public static void  SetCallback(string CallbackName, ReceiveDelegate CbFunc)
        { 
            if(CallbackName=="")
            {
                LaunchBridgeLogger.Log("SetCallback - Input ModuleName to get Response!!!");
            }
            else
            {
                LaunchBridgeLogger.Log("SetCallback - Registe Callback + "+CallbackName);
                RegistedCallback[CallbackName]=CbFunc;
            }
        }      

        /// <summary>
        /// Must run before init, because StartConnect receives strAppName.
        /// </summary>
        public static void LoadWebsocketSO(string AppName)
        {
            LaunchBridgeLogger.Log("WebsocketConnection - LoadWebsocketSO IN");
            strAppName=AppName;
            Interop.WebSockets.LoadWebsocketSO();
        }

        /// <summary>
        /// bConnected turns true only in OnInitCallback, so a second call before then starts
        /// another StartReceive.
        /// </summary>
        public static void init()
        {
            LaunchBridgeLogger.Log("init in !!!!!");
            if (bConnected == false) {
                LaunchBridgeLogger.Log("WebsocketConnection - init Start");
                System.Threading.Tasks.Task.Run(() => StartReceive());
            } else {
                LaunchBridgeLogger.Log("WebsocketConnection - Already Connected");
            }
        }

        /// <summary>
        /// Held in static fields so the delegates stay reachable while native code may call them; a
        /// delegate referenced only by native code can be garbage collected.
        /// </summary>
        private static Interop.WebSockets.WebCommandCallback _OnInitCallback;
        private static Interop.WebSockets.WebCommandCallback _ONERRORCallback;
        private static Interop.WebSockets.WebCommandCallback _OnCloseCallback;

        public static void OnInitCallback(string strResult)
        {
            LaunchBridgeLogger.Log("OnInitCallback - IN ");
            bConnected=true;
            // The first task only logs. The handler runs in the continuation on the stored
            // scheduler and receives null.
            Task.Factory.StartNew(() =>{
                LaunchBridgeLogger.Log("seal init success");
                
            }).ContinueWith((System.Threading.Tasks.Task task) =>
            {
                LaunchBridgeLogger.Log("send seal init callback");
                if(RegistedCallback.ContainsKey("SetSealInitCallback"))
                {
                    LaunchBridgeLogger.Log("send seal init callback");
                    RegistedCallback["SetSealInitCallback"](null); 
                }
            }, scheduler);

        }
        public static void OnErrorCallback(string strResult)
        {
            LaunchBridgeLogger.Log("OnErrorCallback - IN ");
        }
        
        public static void OnCloseCallback(string strResult)
        {

            LaunchBridgeLogger.Log("OnCloseCallback - IN ");
        }


        /// <summary>
        /// Returns the native CloseClient result when connected, and false otherwise; the flag is
        /// cleared whatever CloseClient returns.
        /// </summary>
        public static bool Destroy()
        {
            LaunchBridgeLogger.Log("WebsocketConnection - Destroy IN ");
            bool ret = false;
            if (bConnected == true)
            {
                ret = Interop.WebSockets.CloseClient();
                bConnected=false;
            }
            LaunchBridgeLogger.Log("WebsocketConnection - Destroy End \n");
            return ret;
        }

        /// <summary>
        /// Only chars.Length is used, as the bound for each random value, which is appended in hex
        /// until at least length characters exist. For a 20-character message each value is 0 to
        /// 19, giving "0" to "13", so the id ends up 8 or 9 characters long; a 1-character message
        /// yields all zeros.
        /// </summary>
        static string GetUniqueId(string chars, int length = 8) {
            var random = new Random();
            var sb = new StringBuilder();
            while (sb.Length < length) {
                sb.Append(random.Next(chars.Length).ToString("X"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// The message must start with one character, such as "{", before its first field, because
        /// the id is inserted at index 1. An empty string makes Insert throw.
        /// </summary>
        public static string SendSync(string SendMessage)
        {
            string strBodyMessage = "";
            int currentThreadId=System.Threading.Thread.CurrentThread.ManagedThreadId;
            // Sync calls from non-GUI threads share the "A" slot, so they run one at a time.
            bool bLockA = currentThreadId!=GuiThread.ManagedThreadId;
            if(bLockA) System.Threading.Monitor.Enter(SyncCallMutexA);
            try {
            // Sending runs on a pool thread, while this thread goes on to wait on the monitor.
            Task.Run(() =>
            {
                LaunchBridgeLogger.Log("WebsocketConnection - SendSync Start");
                // Holds the send back until the caller has set bSyncStart just before waiting. A
                // Monitor pulse that arrives before Wait begins is not seen.
                while(true)
                {
                    LaunchBridgeLogger.Log("WebsocketConnection - bSyncStart = "+bSyncStart);
                        lock (wsMutex)
                        {
                            if (bSyncStart == true)
                            {
                                LaunchBridgeLogger.Log("WebsocketConnection - start to send message!");
                                bSyncStart=false;
                                break;                                
                            }
                        }
                        System.Threading.Thread.Sleep(2);
                }
  
                string uuid = GetUniqueId(SendMessage, 8);
                // For uuid "1A0F3B2C" on thread 5, {"req":"x"} becomes
                // {"id":"1A0F3B2CThread:5","req":"x"}. The same id string is stored as SyncModeID
                // or SyncModeIDA below.
                string FinalSendMessage = SendMessage.Insert(1, "\"id\":\"" + uuid + "Thread:"+ currentThreadId +"\",");    
                LaunchBridgeLogger.Log("WebsocketConnection - SendSync FinalSendMessage = "+FinalSendMessage);

                if(currentThreadId==GuiThread.ManagedThreadId)
                {
                    lock (wsMutex)
                    {
                        LaunchBridgeLogger.Log("WebsocketConnection - it's main thread sync call!");
                        bSyncMode=true;
                        SyncModeID=uuid + "Thread:"+ currentThreadId;
                    }
                }
                else
                {
                    lock (wsMutex)
                    {
                        LaunchBridgeLogger.Log("WebsocketConnection - it's another thread sync call!");
                        bSyncModeA=true;
                        SyncModeIDA=uuid + "Thread:"+ currentThreadId;
                    }                
                }
                
                Send(FinalSendMessage);
            });

            LaunchBridgeLogger.Log("WebsocketConnection - SendSync 111");
            if(currentThreadId==GuiThread.ManagedThreadId)
            {
                lock (wsMutex)
                {
                    bSyncStart=true;
                }
                lock (SyncMutex)
                {
                    LaunchBridgeLogger.Log("WebsocketConnection - SendSync 222");
                    // Wait releases SyncMutex and blocks, with no timeout, until another thread
                    // pulses it. The reply is then expected in JObjectSyncModeRsp.
                    System.Threading.Monitor.Wait(SyncMutex);
                    LaunchBridgeLogger.Log("WebsocketConnection - SendSync 333");                
                    strBodyMessage = JObjectSyncModeRsp.GetValue("rsp").ToString();
                    JObjectSyncModeRsp.Clear();
                }
            }
            else
            {
                lock (wsMutex)
                {
                    bSyncStart=true;
                }
                lock (SyncMutexA)
                {
                    LaunchBridgeLogger.Log("WebsocketConnection - SendSync 222");
                    System.Threading.Monitor.Wait(SyncMutexA);
                    LaunchBridgeLogger.Log("WebsocketConnection - SendSync 333");                
                    strBodyMessage = JObjectSyncModeRspA.GetValue("rsp").ToString();
                    LaunchBridgeLogger.Log("WebsocketConnection - SendSync 444");
                    JObjectSyncModeRspA.Clear();
                    LaunchBridgeLogger.Log("WebsocketConnection - SendSync 555");
                }                
            }

            LaunchBridgeLogger.Log("WebsocketConnection - SendSync End \n");
            } finally {
                if(bLockA) System.Threading.Monitor.Exit(SyncCallMutexA);
            }
            return strBodyMessage;
        }



        /// <summary>
        /// No await occurs, so the method runs synchronously. The handler is stored before sending
        /// so that a quick reply finds it. A null CbFunc still sends, and any reply is then
        /// unmatched unless RegistedCallback has that id.
        /// </summary>
        public static async void SendAsync(string SendMessage, ReceiveDelegate CbFunc)
        {
            LaunchBridgeLogger.Log("WebsocketConnection - SendAsync Start");
            string uuid = GetUniqueId(SendMessage, 8);
            // Unlike SendSync, no thread suffix is added, so the reply id equals the AsyncCallback
            // key.
            string FinalSendMessage = SendMessage.Insert(1, "\"id\":\"" + uuid + "\",");
            if(CbFunc!=null)
            {
                AsyncCallback[uuid]=CbFunc;
            }
            Send(FinalSendMessage);
            LaunchBridgeLogger.Log("WebsocketConnection - SendAsync End \n");     
        }




        /// <summary>
        /// Passes the text to the native client as it is, with no id added.
        /// </summary>
        public static void Send(string SendMessage)
        {
            LaunchBridgeLogger.Log("WebsocketConnection - Send Start \n");
            Interop.WebSockets.SendMessage(SendMessage);
            LaunchBridgeLogger.Log("WebsocketConnection - Send End \n");
        }

        

 

        /// <summary>
        /// Runs on a pool thread from init.
        /// </summary>
        private static async Task StartReceive()
        {
            LaunchBridgeLogger.Log("Start Receive ...");
            waitHandle = new AutoResetEvent(false);
            LaunchBridgeLogger.Log("Start Receive 111");

            _OnInitCallback = new Interop.WebSockets.WebCommandCallback(OnInitCallback);           
            _ONERRORCallback = new Interop.WebSockets.WebCommandCallback(OnErrorCallback);
            _OnCloseCallback = new Interop.WebSockets.WebCommandCallback(OnCloseCallback);

            Interop.WebSockets.StartConnect(strAppName, _OnInitCallback, null, _ONERRORCallback, _OnCloseCallback);
            try {
                // Each signal of waitHandle logs one message. The loop ends only through an
                // exception.
                while (true) {
                    LaunchBridgeLogger.Log("Start while ...");
                    waitHandle.WaitOne();
                    LaunchBridgeLogger.Log("receive one message ");
                }
            } catch (Exception e) {
                LaunchBridgeLogger.Log("StartReceive error = \n " + e);
            }
        }

        /// <summary>
        /// Routes one parsed reply to its handler by "id".
        /// </summary>
        private static void sendDataToMainThread(JsonData response)
        {
            try {
                LaunchBridgeLogger.Log("sendDataToMainThread 000");
                // && binds tighter than ||, so this branch is taken when "req" equals
                // "csfRequestList", or when "id" equals "RestResponse" whatever "req" holds.
                if (response.ContainsKey("req") && response["req"].ToString() == "csfRequestList" || response["id"].ToString() == "RestResponse")
                {
                    // Started without the stored scheduler, so these handlers run off the GUI
                    // scheduler, and only RegistedCallback is searched.
                    Task.Factory.StartNew(() =>{
                        LaunchBridgeLogger.Log("WebsocketConnection - StartReceive received id = " + response.GetValue("id"));
                        if (RegistedCallback.ContainsKey(response.GetValue("id").ToString()) == true){
                            LaunchBridgeLogger.Log("StartReceive - RegistedCallback!");
                            RegistedCallback[response.GetValue("id").ToString()](response);
                        } else {
                            LaunchBridgeLogger.Log("sendDataToMainThread - didn't find receive function \n");
                        }
                    });
                } else {
                    LaunchBridgeLogger.Log("sendDataToMainThread 111");

                    // The pass-through task exists so that the lookup runs as a continuation on
                    // the stored scheduler.
                    Task.Factory.StartNew(() => {
                        LaunchBridgeLogger.Log("Start while unused task");
                        JsonData res2=response;
                        return res2;
                    }).ContinueWith((Task<JsonData> task) => {
                        JsonData output = task.Result;
                        LaunchBridgeLogger.Log("sendDataToMainThread res2 = "+output);
                        LaunchBridgeLogger.Log("WebsocketConnection - StartReceive received id = " + output.GetValue("id"));

                        // A name in RegistedCallback wins over an AsyncCallback entry with the
                        // same id.
                        if (RegistedCallback.ContainsKey(output.GetValue("id").ToString()) == true) {
                            LaunchBridgeLogger.Log("StartReceive - RegistedCallback!");
                            RegistedCallback[output.GetValue("id").ToString()](output);
                        } else if (AsyncCallback.ContainsKey(output.GetValue("id").ToString()) == true) {
                            LaunchBridgeLogger.Log("StartReceive - AsyncCallback!");
                            AsyncCallback[output.GetValue("id").ToString()](output);
                            AsyncCallback.Remove(output.GetValue("id").ToString());
                        } else {
                            LaunchBridgeLogger.Log("Receive - didn't find receive function \n");
                        }
                    }, scheduler);
                }
            } catch (Exception e) {
                LaunchBridgeLogger.Log("StartReceive error = \n " + e);
            }
        }

    }
}
