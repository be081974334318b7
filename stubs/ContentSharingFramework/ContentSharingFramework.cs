// Stands in for the TV platform: the content-sharing framework (app com.quavilor.tv.csfw, port csfw-service), the
// program 089's ContentResolver talks to. It keeps everything in memory. A provider is registered by an app-control
// request naming its assembly (provider=PATH): the framework asks the assembly's IContentProviderFactory types for
// their providers. A client's Connect is answered Connected and with the providers' list; its user configuration
// makes the provider it names ready (one provider instance a session) or is answered NotReadyToUse; its statements
// go to that provider, whose answer goes back as the request's done event. Each step is logged (I/CSFW: …).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Tizen;
using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.TV.Service.ContentSharing;
using Tizen.TV.Service.ContentSharing.Provider;
using Tizen.TV.Service.ContentSharing.Resolver;

namespace StandIn.ContentSharingFramework
{
    class Framework : ServiceApplication, IContentProviderVersionManager
    {
        const string Tag = "CSFW";
        readonly Dictionary<string, ContentProviderAgent> agents = new Dictionary<string, ContentProviderAgent>();
        // A client's session (its app and port) and the provider its configuration named.
        readonly Dictionary<(string, string), IContentProvider> sessions = new Dictionary<(string, string), IContentProvider>();
        MessagePort port;

        public bool Add(string id, ContentProviderAgent agent)
        {
            agents[id] = agent;
            Log.Info(Tag, "registered " + id + " (" + agent.info?.Name + ")");
            return true;
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            port = new MessagePort("csfw-service", false);
            port.MessageReceived += (s, e) => Handle(e.Remote.AppId, e.Remote.PortName, e.Message);
            port.Listen();
        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            base.OnAppControlReceived(e);
            if (!e.ReceivedAppControl.ExtraData.TryGet("provider", out string path))
                return;
            var assembly = Assembly.LoadFrom(Path.GetFullPath(path));
            foreach (var type in assembly.GetTypes().Where(t => typeof(IContentProviderFactory).IsAssignableFrom(t) && !t.IsAbstract))
            {
                IContentProviderVersionManager manager = this;
                ((IContentProviderFactory)Activator.CreateInstance(type)).GetContentProvider(ref manager);
            }
        }

        void Handle(string appId, string portName, Bundle message)
        {
            message.TryGetItem("command", out string command);
            message.TryGetItem("requestID", out string requestId);
            message.TryGetItem("data", out string data);
            Log.Info(Tag, appId + "/" + portName + ": " + command + (requestId != null ? " " + requestId : "") + (data != null ? " " + data : ""));
            var session = (appId, portName);
            switch (command)
            {
                case "Connect":
                    Reply(session, "ContentProviderEvent", new ContentProviderEventArgs { EventType = ContentProviderEventType.Connected });
                    var list = Reply(session, "ContentSharingFrameworkEvent", agents.Values.Select(a => a.info).ToList());
                    list.AddItem("eventtype", "AllContentProviderInfo");
                    list.AddItem("version", "1");
                    Send(session, list);
                    break;
                case "UserConfiguration":
                    var user = JsonConvert.DeserializeObject<UserConfigurationInfo>(data);
                    if (user.ContentProviderID == null || !agents.TryGetValue(user.ContentProviderID, out var agent))
                    {
                        Reply(session, "ContentProviderEvent", new ContentProviderEventArgs { ID = user.ContentProviderID, EventType = ContentProviderEventType.NotReadyToUse });
                        break;
                    }
                    var provider = agent.function(new ProviderHelper { Basic = new ProviderHelper.BasicHelper { DataPath = Current.DirectoryInfo.Data } });
                    provider.SetUserConfigurationInfo(user);
                    sessions[session] = provider;
                    Reply(session, "ContentProviderEvent", new ContentProviderEventArgs { ID = user.ContentProviderID, EventType = ContentProviderEventType.ReadyToUse });
                    break;
                case "Insert":
                case "Query":
                case "Update":
                case "Delete":
                case "Refresh":
                    if (!sessions.TryGetValue(session, out var target))
                        break;
                    var done = new Done(this, session, requestId);
                    if (command == "Insert")
                        target.Insert(JsonConvert.DeserializeObject<SqlInsert>(data), done, null);
                    else if (command == "Query")
                        target.Query(JsonConvert.DeserializeObject<SqlQuery>(data), done, null);
                    else if (command == "Update")
                        target.Update(JsonConvert.DeserializeObject<SqlUpdate>(data), done, null);
                    else if (command == "Delete")
                        target.Delete(JsonConvert.DeserializeObject<SqlDelete>(data), done, null);
                    else
                        target.Refresh(JsonConvert.DeserializeObject<SqlRefresh>(data), done, null);
                    break;
                case "Disconnect":
                    sessions.Remove(session);
                    break;
            }
        }

        // A message of the given type carrying args as JSON, sent to the session; returned for more items.
        Bundle Reply((string, string) session, string messageType, object args)
        {
            var bundle = new Bundle();
            bundle.AddItem("messagetype", messageType);
            bundle.AddItem("done-args", JsonConvert.SerializeObject(args));
            if (messageType != "ContentSharingFrameworkEvent")
                Send(session, bundle);
            return bundle;
        }

        void Send((string AppId, string Port) session, Bundle bundle) => port.Send(bundle, session.AppId, session.Port);

        /// <summary>A provider's answer to one request, sent back as the request's done event.</summary>
        class Done : IRequestCallback
        {
            readonly Framework framework;
            readonly (string, string) session;
            readonly string requestId;

            public Done(Framework framework, (string, string) session, string requestId)
            {
                this.framework = framework;
                this.session = session;
                this.requestId = requestId;
            }

            public bool OnRequestDone(RequestDoneEventArgs e, object userData)
            {
                e.RequestID = requestId;
                framework.Reply(session, "Request", e);
                return true;
            }
        }

        static void Main(string[] args) => new Framework().Run(args);
    }
}
