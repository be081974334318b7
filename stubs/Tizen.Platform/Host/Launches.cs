// Stands in for the TV platform: a launch reaches the program of the app it names when that program runs on this
// machine, in its own process. Each program's host listens on a message port of the stand-in ("standin.launch", see
// Applications.Messages/MessagePort.cs); a launch of another app whose program listens there is sent to it, and that
// program's host hands it to OnAppControlReceived on its main loop, from the launching app (its caller).
using System.Collections.Generic;
using System.IO;
using Tizen.Applications;
using Tizen.Applications.Messages;

namespace Tizen.StandIn
{
    static class Launches
    {
        const string Port = "standin.launch";
        const string OperationKey = "standin.operation", UriKey = "standin.uri";
        static MessagePort port;

        /// <summary>Takes the launches of this program's app from now on (any left by an earlier run are dropped).</summary>
        internal static void Listen(CoreApplication app)
        {
            string folder = MessagePort.Folder(Application.SelfId, Port, false);
            if (Directory.Exists(folder))
                foreach (string file in Directory.GetFiles(folder, "*.msg"))
                    File.Delete(file);
            port = new MessagePort(Port, false);
            port.MessageReceived += (sender, e) =>
            {
                var data = new Dictionary<string, object>();
                foreach (string key in e.Message.Keys)
                    if (key != OperationKey && key != UriKey)
                        data[key] = e.Message.GetItem(key);
                var request = new ReceivedAppControl(e.Message.GetItem<string>(OperationKey), data, e.Remote.AppId);
                if (e.Message.Contains(UriKey))
                    request.Uri = e.Message.GetItem<string>(UriKey);
                app.HostAppControl(request);
            };
            port.Listen();
        }

        internal static void Stop() => port?.Dispose();

        /// <summary>Sends the request to the program of the app it names, when that program runs here.</summary>
        internal static void Send(AppControl request)
        {
            string appId = request.ApplicationId;
            if (appId == null || appId == Application.SelfId || !MessagePort.IsListening(appId, Port, false))
                return;
            var message = new Bundle();
            message.AddItem(OperationKey, request.Operation ?? AppControlOperations.Default);
            if (request.Uri != null)
                message.AddItem(UriKey, request.Uri);
            foreach (var item in request.ExtraData.Items)
            {
                if (item.Value is string[] values)
                    message.AddItem(item.Key, values);
                else
                    message.AddItem(item.Key, item.Value.ToString());
            }
            new MessagePort(Port, false).Send(message, appId, Port);
            Log.Info("AppManager", $"the request goes to the running program of {appId}");
        }
    }
}
