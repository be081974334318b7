// Stands in for the TV platform: Tizen.Messaging.Push, the client of the push service. The push server is an outside
// service: here the client connects, reports itself unregistered, registers when asked (a new registration id) and
// reports Registered; no message ever arrives from a server, so there are no unread ones.
using System;
using System.Threading.Tasks;
using Tizen.StandIn;

namespace Tizen.Messaging.Push
{
    public class PushConnectionStateEventArgs : EventArgs
    {
        public enum PushState
        {
            Registered,
            Unregistered,
            StateError,
        }

        internal PushConnectionStateEventArgs(PushState state)
        {
            State = state;
        }

        public PushState State { get; }
    }

    public class PushMessageEventArgs : EventArgs
    {
        public string AppData { get; internal set; }
        public string Message { get; internal set; }
        public string Sender { get; internal set; }
        public string SessionInfo { get; internal set; }
        public string RequestId { get; internal set; }
        public DateTime ReceivedAt { get; internal set; }
        public int Type { get; internal set; }
    }

    public class ServerResponse
    {
        public enum Result
        {
            Success,
            Timeout,
            ServerError,
            SystemError,
        }

        public Result ServerResult { get; internal set; }
        public string ServerMessage { get; internal set; }
    }

    public static class PushClient
    {
        static string appId;
        static string registrationId;

        public static event EventHandler<PushMessageEventArgs> NotificationReceived;

        public static event EventHandler<PushConnectionStateEventArgs> StateChanged;

        public static void PushServiceConnect(string pushAppId)
        {
            if (string.IsNullOrEmpty(pushAppId))
                throw new ArgumentException("Invalid push app id");
            appId = pushAppId;
            Log.Info("Push", "connected: " + pushAppId);
            Raise(registrationId == null ? PushConnectionStateEventArgs.PushState.Unregistered : PushConnectionStateEventArgs.PushState.Registered);
        }

        public static void PushServiceDisconnect()
        {
            Log.Info("Push", "disconnected: " + appId);
            appId = null;
        }

        public static Task<ServerResponse> PushServerRegister()
        {
            if (appId == null)
                throw new InvalidOperationException("Not connected");
            registrationId = Guid.NewGuid().ToString("N");
            Log.Info("Push", "registered: " + appId);
            Raise(PushConnectionStateEventArgs.PushState.Registered);
            return Task.FromResult(new ServerResponse { ServerResult = ServerResponse.Result.Success, ServerMessage = "OK" });
        }

        public static Task<ServerResponse> PushServerUnregister()
        {
            registrationId = null;
            Log.Info("Push", "unregistered: " + appId);
            return Task.FromResult(new ServerResponse { ServerResult = ServerResponse.Result.Success, ServerMessage = "OK" });
        }

        public static string GetRegistrationId() => registrationId;

        /// <summary>Asks for the messages that came while the app did not run: no server sends any here.</summary>
        public static void GetUnreadNotifications()
        {
            if (appId == null)
                throw new InvalidOperationException("Not connected");
            Log.Info("Push", "no unread notifications");
        }

        static void Raise(PushConnectionStateEventArgs.PushState state)
        {
            MainLoop.Post(() => StateChanged?.Invoke(null, new PushConnectionStateEventArgs(state)));
        }

    }
}
