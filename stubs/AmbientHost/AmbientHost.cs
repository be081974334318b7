// Stands in for the TV platform: the ambient mode program (org.tizen.ambientapp), the host of the ambient content
// apps that derive 084's NUIContentAppBase. It shows no content: it listens on its port AmbientMessage and logs each
// message a content app sends, `I/AmbientApp: <sender>: Key=Value …`. Run it with TV_APP_ID=org.tizen.ambientapp.
using System;
using System.Linq;
using Tizen;
using Tizen.Applications;
using Tizen.Applications.Messages;

namespace StandIn.AmbientHost
{
    class AmbientHost : ServiceApplication
    {
        MessagePort port;

        protected override void OnCreate()
        {
            base.OnCreate();
            port = new MessagePort("AmbientMessage", false);
            port.MessageReceived += (s, e) =>
                Log.Info("AmbientApp", e.Remote.AppId + ": " + string.Join(" ", e.Message.Keys.Select(k => k + "=" + e.Message.GetItem(k))));
            port.Listen();
        }

        protected override void OnTerminate()
        {
            port.Dispose();
            base.OnTerminate();
        }

        static void Main(string[] args) => new AmbientHost().Run(args);
    }
}
