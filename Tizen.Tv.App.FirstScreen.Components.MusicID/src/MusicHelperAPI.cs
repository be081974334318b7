using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net.WebSockets;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
    /// <summary>
    /// Per-request state shared by RequestMusicHelper and its background lambda; client and task
    /// are replaced with new ones on each reconnect, while request holds the serialized JSON.
    /// </summary>
    public class DetectionThreadParam
    {
        public ClientWebSocket client;
        public Task task;
        public string request;
        public string response;
    }

    /// <summary>
    /// Serialized by JsonConvert, so the fields become JSON properties of the same names, e.g.
    /// {"id":"FSShazamPreviewDetectMusic","module":"MusicHelper","func":"detectMusic"}.
    /// </summary>
    class RequestDetect
    {
        public string id;
        public string module;
        public string func;
    }

    class MusicHelperAPI
    {
        static string AppID = DB.PACKAGE_NAME;
        public delegate void DetectFinish(string result);

        /// <summary>
        /// Static, so a single handler serves every detectMusic request; it receives the raw reply
        /// text through taskSchedulerUI.
        /// </summary>
        public static DetectFinish OnDetectFinish = null;

        public delegate void GetResultFinish(string result);
        public static GetResultFinish OnGetLastMusicFinish = null;

        public static void RequestMusicHelper(RequestDetect requestDetect, TaskScheduler taskSchedulerUI)
        {
            DetectionThreadParam param = new DetectionThreadParam();
            param.request = JsonConvert.SerializeObject(requestDetect);
            param.client = new ClientWebSocket();
            // The sub-protocol string carries the app ID, the device's access token and "async", joined by '|'.
            param.client.Options.AddSubProtocol(AppID + "|" + AccessToken() + "|async");
            Logger.Error("Before AsyncConnect.");
            // The first connect is started here and not awaited; the background task below polls
            // its state and waits on it.
            param.task = param.client.ConnectAsync(new Uri("ws://localhost:9012"), CancellationToken.None);
            Logger.Error("After  AsyncConnect.");

            string resultMessage = "";
            Task task = null;
            // Because the lambda is async, StartNew's outer task finishes at the lambda's first
            // pending await, not when the reply arrives; RequestMusicHelper itself returns at
            // once.
            task = Task.Factory.StartNew(async () =>
            {
                Logger.Error("parseCotnent finish");
                Logger.Error("in thread function");
                if (param != null)
                {
                    Logger.Error(String.Format("before wait with param.client.State = {0}", param.client.State));
                    // Loops until the socket is Open. A Connecting socket gets up to 3000 ms on
                    // its connect task; any other state, or a connect still pending after that
                    // wait, leads to a 1 s pause and a fresh socket with a newly read token.
                    while (param.client.State != WebSocketState.Open)
                    {
                        if (param.client.State == WebSocketState.Connecting)
                        {
                            Logger.Error("Before wait.");
                            try
                            {
                                // Wait rethrows a faulted connect as an AggregateException, which
                                // is logged; the state check below then decides whether to retry.
                                param.task.Wait(3000);
                            }
                            catch (Exception e)
                            {
                                Logger.Error(String.Format("Exception happen while waiting for connection: [{0}]", e.Message));
                            }
                            Logger.Error("After  wait.");
                        }

                        if (param.client.State != WebSocketState.Open)
                        {
                            Logger.Error("connection abort, wati 1s and make reconnect.");
                            Thread.Sleep(1000);
                            // The old socket is disposed before it is replaced, so each retry
                            // holds only one live ClientWebSocket.
                            param.client.Dispose();
                            param.client = null;
                            param.client = new ClientWebSocket();
                            param.client.Options.AddSubProtocol(MusicHelperAPI.AppID + "|" + AccessToken() + "|async");
                            try
                            {
                                param.task = param.client.ConnectAsync(new Uri("ws://localhost:9012"), CancellationToken.None);
                            }
                            catch (Exception e)
                            {
                                Logger.Error(e.ToString());
                            }
                        }
                    }
                    Logger.Error(String.Format("after  wait param.client.State = {0}", param.client.State));
                    if (param.client.State != WebSocketState.Open)
                    {
                        Logger.Error("connect not finish.");
                    }
                    Logger.Error("connect to seal finish.");
                    ArraySegment<byte> arraySend = new ArraySegment<byte>(Encoding.UTF8.GetBytes(param.request));
                    // The whole JSON request is sent as a single text message, with endOfMessage
                    // set to true.
                    await param.client.SendAsync(arraySend, WebSocketMessageType.Text, true, CancellationToken.None);
                    Logger.Error("send request finish");
                    resultMessage = "";
                    // Reads in 4096-byte chunks and appends each decoded text chunk to
                    // resultMessage until a frame marks EndOfMessage; frames of other types are
                    // skipped without leaving the loop.
                    while (true)
                    {
                        byte[] arrayReceive = new byte[4096];
                        WebSocketReceiveResult result = await param.client.ReceiveAsync(new ArraySegment<byte>(arrayReceive), CancellationToken.None);
                        if (result.MessageType == WebSocketMessageType.Text)
                        {
                            String msg = Encoding.UTF8.GetString(arrayReceive, 0, result.Count);
                            resultMessage += msg;
                            if(result.EndOfMessage)
                            {
                                break;
                            }
                        }
                    }
                    // Closes with an empty status and reason once the full reply is held, then
                    // releases the socket.
                    await param.client.CloseAsync(WebSocketCloseStatus.Empty, "", CancellationToken.None);
                    param.client.Dispose();
                    Logger.Error("Get response: " + resultMessage);
                    if (task != null)
                    {
                        // Routes the reply by requestDetect.func on taskSchedulerUI: "detectMusic"
                        // goes to OnDetectFinish and "getLastDetectHistory" to
                        // OnGetLastMusicFinish. Any other value is dropped, as is a reply whose
                        // delegate is null.
                        await task.ContinueWith(t => 
                        {
                            switch(requestDetect.func)
                            {
                                case "detectMusic":
                                {
                                    if (OnDetectFinish != null)
                                        OnDetectFinish.Invoke(resultMessage);
                                }
                                break;
                                case "getLastDetectHistory":
                                {
                                    if (OnGetLastMusicFinish != null)
                                        OnGetLastMusicFinish.Invoke(resultMessage);
                                }   
                                break;
                                default:
                                    break;
                            }
}, taskSchedulerUI);
                    }
                }
            });
        }

        /// <summary>
        /// Reads the Atoken string from config on every call, so each reconnect picks up the value
        /// current at that moment.
        /// </summary>
        static string AccessToken()
        {
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.Atoken, out string token);
            return token;
        }

        /// <summary>
        /// Returns immediately; the detection result arrives later through OnDetectFinish.
        /// </summary>
        public static void DetectMusic(TaskScheduler taskSchedulerUI)
        {
            Logger.Error("Now DetectMusic");
            RequestDetect requestDetect = new RequestDetect();
            requestDetect.id = "FSShazamPreviewDetectMusic";
            requestDetect.module = "MusicHelper";
            requestDetect.func = "detectMusic";
            RequestMusicHelper(requestDetect, taskSchedulerUI);
        }

        /// <summary>
        /// Returns immediately; the history result arrives later through OnGetLastMusicFinish.
        /// </summary>
        public static void GetLastDetectedMusic(TaskScheduler taskSchedulerUI)
        {
            Logger.Error("Now GetLastDetected");
            RequestDetect requestDetect = new RequestDetect();
            requestDetect.id = "FSShazamPreviewGetLastMusic";
            requestDetect.module = "MusicHelper";
            requestDetect.func = "getLastDetectHistory";
            RequestMusicHelper(requestDetect, taskSchedulerUI);
        }
    }
}
